/*
 * Holds an unsigned offset and an unsigned length, which the constructor sets together.
 */
namespace Metadata
{
    internal struct MemoryRegion
    {
        public uint Offset;
        public uint Length;

        public MemoryRegion(uint offset, uint length)
        {
            Offset = offset;
            Length = length;
        }
    }
}
