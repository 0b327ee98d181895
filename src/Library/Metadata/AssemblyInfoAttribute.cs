/*
 * Declares an internal attribute whose constructor takes one string and stores nothing.
 */
namespace Metadata 
{
    using System;
	internal class AssemblyInfoAttribute : Attribute
    {
		  public AssemblyInfoAttribute( string str){}
	}
}
