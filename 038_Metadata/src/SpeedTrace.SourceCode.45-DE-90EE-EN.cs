/*
 * File access pattern, from sequential to mapped.
 */
namespace Metadata
{
    public enum ReadMode : int
    {
        Sequential = 0,
        Random = 1,
        Buffered = 2,
        Mapped = 3
    }
}
