using System;

namespace Charting
{
    /// <summary>
    /// Subclasses build a formatted string from text and an int value. The meaning of value is left
    /// to each subclass.
    /// </summary>
    internal abstract class TextFormatter
    {
        /// <summary>
        /// Formats a string.
        /// </summary>
        /// <param name="text">The string to format.</param>
        /// <param name="value">The formatting value.</param>
        internal abstract string Format(string text, int value);
    }

    /// <summary>
    /// A fixed-size byte buffer that never grows, so writing past its length throws
    /// IndexOutOfRangeException. Bytes from pointer up to writePtr are unread. Bits are packed
    /// least significant first into bitBuffer and are written out 16 at a time.
    /// </summary>
    internal class PendingBuffer
    {
        protected byte[] buffer;

        private int pointer;
        private int writePtr;
        private uint bitBuffer;
        private int bits;

        public PendingBuffer() : this(4096)
        {
        }

        /// <summary>
        /// Create new buffer with initial size.
        /// </summary>
        /// <param name="bufferSize">The default size of the internal buffer.</param>
        public PendingBuffer(int bufferSize)
        {
            buffer = new byte[bufferSize];
        }

        /// <summary>
        /// Reset builder.
        /// </summary>
        public void Reset()
        {
            pointer = writePtr = bits = 0;
        }

        /// <summary>
        /// Write byte (1 byte).
        /// </summary>
        /// <param name="value">Byte value.</param>
        public void WriteByte(int value)
        {
            buffer[writePtr++] = (byte)value;
        }

        /// <summary>
        /// Write word (2 bytes).
        /// </summary>
        /// <param name="value">Word value.</param>
        public void WriteShort(int value)
        {
            // Little-endian: the low byte is written first.
            buffer[writePtr++] = (byte)value;
            buffer[writePtr++] = (byte)(value >> 8);
        }

        /// <summary>
        /// Write int (4 bytes).
        /// </summary>
        /// <param name="value">Int value.</param>
        public void WriteInt(int value)
        {
            buffer[writePtr++] = (byte)value;
            buffer[writePtr++] = (byte)(value >> 8);
            buffer[writePtr++] = (byte)(value >> 16);
            buffer[writePtr++] = (byte)(value >> 24);
        }

        /// <summary>
        /// Append buffer.
        /// </summary>
        /// <param name="buffer">Byte buffer.</param>
        /// <param name="offset">Offset to start reading from buffer.</param>
        /// <param name="size">Number of bytes from buffer to write.</param>
        public void WriteBlock(byte[] buffer, int offset, int size)
        {
            Array.Copy(buffer, offset, this.buffer, writePtr, size);
            writePtr += size;
        }

        /// <summary>
        /// Returns number of pending bits.
        /// </summary>
        /// <returns>The number of pending bits.</returns>
        public int BitCount()
        {
            return bits;
        }

        /// <summary>
        /// Finishes the last bits with zero.
        /// </summary>
        public void FlushBits()
        {
            if (bits > 0)
            {
                // bits is at most 15 here, so one or two bytes hold them. The unused high bits are
                // written as zero.
                buffer[writePtr++] = (byte)bitBuffer;
                if (bits > 8)
                    buffer[writePtr++] = (byte)(bitBuffer >> 8);
            }
            bitBuffer = 0;
            bits = 0;
        }

        /// <summary>
        /// Writes bits.
        /// </summary>
        /// <param name="num">The number.</param>
        /// <param name="bitOffset">The bit offset.</param>
        public void WriteBits(int num, int bitOffset)
        {
            // num must have no bits set at or above bitOffset. bitOffset must be at most 16,
            // because one call writes out at most 16 bits. Example: with 12 bits pending, writing
            // 7 bits makes 19, so two bytes go out and 3 bits remain.
            bitBuffer |= (uint)(num << bits);
            bits += bitOffset;
            if (bits >= 16)
            {
                buffer[writePtr++] = (byte)bitBuffer;
                buffer[writePtr++] = (byte)(bitBuffer >> 8);
                bitBuffer >>= 16;
                bits -= 16;
            }
        }

        /// <summary>
        /// Write word (2 bytes) in big endian format.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public void WriteShortBigEndian(int value)
        {
            buffer[writePtr++] = (byte)(value >> 8);
            buffer[writePtr++] = (byte)value;
        }

        /// <summary>
        /// Returns whether the buffer is emptied.
        /// </summary>
        /// <returns>Whether the buffer is emptied.</returns>
        public bool IsEmpty()
        {
            // Pending bits held in bitBuffer are not counted.
            return writePtr == 0;
        }

        /// <summary>
        /// The bytes of the buffer are copied to given byte array.
        /// </summary>
        /// <param name="buffer">Byte array.</param>
        /// <param name="offset">Offset where writing will begin.</param>
        /// <param name="maxSize">Maximum size of data that will be copied to array.</param>
        /// <returns>The number of written bytes.</returns>
        public int ReadBytes(byte[] buffer, int offset, int maxSize)
        {
            // One whole pending byte moves into the buffer first, leaving fewer than 8 bits
            // behind.
            if (bits >= 8)
            {
                this.buffer[writePtr++] = (byte)bitBuffer;
                bitBuffer >>= 8;
                bits -= 8;
            }

            // When the request covers all unread bytes, both positions reset so the buffer is
            // reused from the start.
            if (maxSize > writePtr - pointer)
            {
                maxSize = writePtr - pointer;
                Array.Copy(this.buffer, pointer, buffer, offset, maxSize);
                pointer = 0;
                writePtr = 0;
            }
            else
            {
                Array.Copy(this.buffer, pointer, buffer, offset, maxSize);
                pointer += maxSize;
            }
            return maxSize;
        }

        /// <summary>
        /// Return bytes from buffer.
        /// </summary>
        /// <returns>Byte array.</returns>
        public byte[] TakeBytes()
        {
            // Pending bits stay in bitBuffer and are not part of the result.
            byte[] result = new byte[writePtr - pointer];
            Array.Copy(buffer, pointer, result, 0, result.Length);
            pointer = 0;
            writePtr = 0;
            return result;
        }
    }
}
