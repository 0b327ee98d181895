/*
 * Classifies where a source value comes from, such as a local or field.
 */
namespace Metadata
{
    public enum SourceKind : int
    {
        Unknown = 0,
        Local = 1,
        Global = 2,
        Parameter = 3,
        Field = 4
    }
}
