/*
 * Reads one length-prefixed byte chunk from a shared byte heap, at a position relative to this
 * reader's offset.
 */
using System;

namespace Metadata
{
    internal sealed class ChunkReader : ChunkReaderBase
    {
        public ChunkReader(BlobSource source, uint offset, uint size)
               : base(source, offset, size)
        {
        }

        public byte[] ReadChunk(uint index)
        {
            // Index zero and any index at or past Size give the shared empty array rather than an
            // error.
            if (index == 0u || index > Size - 1u)
            {
                return EmptyArray<byte>.Empty;
            }

            byte[] data = BlobHeap.Bytes;
            int position = (int)(index + Offset);
            // Reading the length prefix advances position, so the copy starts just after the
            // prefix.
            int length = (int)CompatibilityChecks.ReadCompressedLength(data, ref position);
            byte[] chunk = new byte[length];
            Buffer.BlockCopy(data, position, chunk, 0, length);
            return chunk;
        }
    }
}
