/*
 * An attribute that takes one string argument, which the constructor ignores and keeps nowhere.
 */
using System;
namespace Shared
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
            return;
        }
    }
}
