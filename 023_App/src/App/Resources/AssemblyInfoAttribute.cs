/*
 * Defines an internal attribute whose single string argument is accepted but never stored.
 */
using System;

namespace App.Resources
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str) { }
    }
}
