using System;
using System.Reflection;
using System.Reflection.Emit;

//
// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
//

[assembly: AssemblyTitle("Pelreza.SpeedTrace.Client")]
[assembly: AssemblyDescription("Trace Analyzer user interface")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Pelreza")]
#if (CONFIGURATION_Debug)
[assembly: AssemblyProduct("SpeedTrace Trace Analyzer Debug build")]
#else
[assembly: AssemblyProduct("SpeedTrace Trace Analyzer")]
#endif
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]		
[assembly: AssemblyVersion("9.0.25.1")]

namespace App
{
    class AssemblyInfoAttribute: System.Attribute
    {
        public AssemblyInfoAttribute(string str) { }
    }
}
