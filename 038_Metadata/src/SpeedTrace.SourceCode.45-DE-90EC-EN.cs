/*
 * Load strategy selector. Zero is the default.
 */
namespace Metadata
{
    public enum LoadMode3 : int
    {
        Default = 0,
        Eager = 1,
        Lazy = 2,
        Cached = 3,
        Streamed = 4
    }
}
