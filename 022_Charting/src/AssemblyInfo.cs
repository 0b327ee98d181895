using System.Reflection;

[assembly: AssemblyFileVersion("4.8.8.0")]
