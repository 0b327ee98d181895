/*
 * Internal record pairing a name with an offset and flag bits.
 */
namespace Support
{
    internal class DataRecord
    {
        public string Name;
        public long Offset;
        public uint Flags;
    }
}
