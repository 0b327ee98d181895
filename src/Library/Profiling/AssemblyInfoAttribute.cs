/*
 * An attribute whose constructor takes one string and ignores it.
 */
using System;

namespace Profiling
{
    class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
