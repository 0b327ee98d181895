/*
 * Uint bit flags that combine with OR, so Static | Sealed gives 257; None is 0.
 */
namespace Metadata
{
    [System.Flags]
    public enum Flags2 : uint { Static = 1u, None = 0u, Sealed = 256u, Virtual = 512u, Internal = 16384u, Extern = 32768u };
}
