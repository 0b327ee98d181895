/*
 * Writes binary records through BinaryWriter. Each named method fixes the width of the value it
 * writes, so a call site never depends on which Write overload the compiler picks; BinaryWriter
 * stores multi-byte values little-endian.
 */
using System.IO;

#pragma warning disable 1591 // disable missing documentation warning

namespace Metadata
{
    internal class BinaryRecordWriter : BinaryWriter
    {
        public BinaryRecordWriter(Stream stream) : 
            base(stream)
        {
        }

        public void WriteByte(byte value)
        {
            base.Write(value);
        }

        public void WriteUInt16(ushort value)
        {
            base.Write(value);
        }

        public void WriteInt16(short value)
        {
            base.Write(value);
        }

        public void WriteUInt32(uint value)
        {
            base.Write(value);            
        }

        public void WriteInt32(int value)
        {
            base.Write(value);
        }

        public void WriteUInt64(ulong value)
        {
            base.Write(value);

        }

        public void WriteBytes(byte[] buffer)
        {
            base.Write(buffer);

        }

        /// <summary>
        /// The high half is written before the low half, so any reader of this pair must read the
        /// two 64-bit halves in the same order.
        /// </summary>
        public void WritePair(AddressRange range)
        {
            base.Write(range.ulongMSB);
            base.Write(range.ulongLSB);
        }

        /// <summary>
        /// Only the first length bytes of the value array are written, so the array may be longer
        /// than the data it holds.
        /// </summary>
        public void WriteSegment(CRC32 value)
        {
            base.Write(value.value, 0, value.length);
        }

        /// <summary>
        /// Moves the position forward by chunkSize bytes without writing them. This needs a
        /// seekable stream, and a negative size moves backwards.
        /// </summary>
        protected void SkipBytes(int chunkSize)
        {
            base.BaseStream.Seek (chunkSize, SeekOrigin.Current);
        }
    }
}
