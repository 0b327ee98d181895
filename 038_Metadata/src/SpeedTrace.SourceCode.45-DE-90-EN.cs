/*
 * Seek origin for reads. End uses -1, not the next value.
 */
namespace Metadata
{
    public enum ReadDirection : int
    {
        Begin = 0,
        Current = 1,
        End = -1
    }
}
