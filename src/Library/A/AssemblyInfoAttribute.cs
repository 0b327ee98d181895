/*
 * Declares an attribute that takes one string argument, which its constructor ignores.
 */
namespace A
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str) { }
    }
}
