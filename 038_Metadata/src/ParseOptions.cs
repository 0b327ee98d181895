/*
 * Combinable int flags: Trim | Verbatim gives 3, and None is 0.
 */
namespace Metadata
{
    [System.Flags]
    public enum ParseOptions : int { None = 0, Trim = 1, Verbatim = 2 }
}
