/*
 * Marker attribute whose constructor accepts one string and ignores it.
 */
using System;

namespace PelrezaInc.Attributes
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
