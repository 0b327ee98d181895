/*
 * Declares an attribute that takes one string argument and discards it.
 */
using System;

namespace EmbeddedResources
{
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
