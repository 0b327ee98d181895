/*
 * Reads a length-prefixed UTF-16 string from a blob heap at an offset relative to the reader's
 * base, throwing BadImageFormatException when the data falls outside the heap.
 */
namespace Metadata
{
    internal sealed class StringBlobReader : BlobReaderBase
    {
        public StringBlobReader(BlobSource source, uint start, uint size) : base(source, start, size)
        {
        }
        protected override string ReadStringAt(uint offset)
        {
            byte[] heap = BlobHeap.Data;
            int position = ((int)(offset + BaseOffset));
            if (position < 0 || position >= heap.Length)
            {
                throw new System.BadImageFormatException();
            }
            // Clearing the low bit makes the byte count even, so each pair forms one char; for
            // example, a count of 7 becomes 6.
            uint length = ((uint)(CompatibilityChecks.ReadCompressedUInt32(heap, ref position) & 18446744073709551614UL));
            if (!(length >= 1U))
            {
                return string.Empty;
            }
            // Ensures all length bytes remain after the compressed prefix.
            if (position < 0 || position > heap.Length || (long)length > (long)heap.Length - position)
            {
                throw new System.BadImageFormatException();
            }
            char[] chars = new char[((long)(length / 2U))];
            int index = position;
            for (int charIndex = 0; index < (position + ((long)length)); charIndex++)
            {
                // Bytes are combined little-endian: the low byte comes first and the high byte is
                // shifted by 8.
                chars[charIndex] = (char)(heap[index] | (heap[index + 1] << 8));
                index += 2;
            }
            return new string(chars);
        }
    }
}
