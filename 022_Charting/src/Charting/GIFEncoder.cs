/*
 * Holds two stream helpers. CheckedCompressionStream wraps DeflateWrapper: its constructor writes
 * a 10-byte header, each Write updates a checksum before compressing, and Finish appends an 8-byte
 * little-endian trailer. GifDecoder walks the blocks of a GIF stream and LZW-decodes only the
 * requested image into an array of packed colors. NextCode and ReadCode share bit-buffer and
 * dictionary state, which InitDecoder resets before each image.
 */
using System;

namespace Charting
{
    internal class CheckedCompressionStream : DeflateWrapper
    {
        public CheckedCompressionStream(System.IO.Stream baseStream) : this(baseStream, 4096)
        {
        }

        /// <summary>
        /// Receives every byte given to Write before compression, so the trailer checksum covers
        /// the data as passed in.
        /// </summary>
        protected Crc32 checksum = new Crc32();

        public CheckedCompressionStream(System.IO.Stream baseStream, int bufferSize) : base(baseStream, new CompressionOptions(CompressionOptions.hb, true), bufferSize)
        {
            WriteHeader();
        }

        private void WriteHeader()
        {
            System.DateTime now = System.DateTime.Now;
            // Ticks are 100-nanosecond units, so this gives milliseconds; the int cast keeps only
            // the low 32 bits, which are stored little-endian in header bytes 4 to 7.
            int time = (int)(now.Ticks / 10000L);
            byte[] header = new byte[10] { (byte)(HeaderValues.c1c3b58d6ccd86a0cc76175eec489a39e >> 8), (byte)HeaderValues.c1c3b58d6ccd86a0cc76175eec489a39e,
                (byte)CompressionOptions.hd, 0, (byte)time, (byte)(time >> 8), (byte)(time >> 16), (byte)(time >> 24), 0, 255 };
            // The header goes straight to hm, bypassing both compression and the checksum.
            hm.Write(header, 0, header.Length);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            checksum.c4e5250df778f2dfbe3087eac75f56a35(buffer, offset, count);
            base.Write(buffer, offset, count);
        }

        public override void Close()
        {
            // Finish runs first so that the trailer is written before hm is closed.
            Finish();
            hm.Close();
        }

        public void SetCodeSize(int value)
        {
            if (value < CompressionOptions.ha)
                throw new System.ArgumentOutOfRangeException(StringTable.GetMessage(23567));
            hl.c4e5250df778f2dfbe3087eac75f56a35(value);
        }

        public int GetBitCount()
        {
            return hl.cc3454d9ceda9d3ac2c8de244fa2a2d1b();
        }

        public override void Finish()
        {
            base.Finish();
            // The value from hl and the checksum are each stored as four little-endian bytes after
            // the compressed data.
            int totalIn = hl.c4e5250df778f2dfbe3087eac75f56a35();
            int crc = (int)(checksum.cc3454d9ceda9d3ac2c8de244fa2a2d1b() & 0xffffffff);
            byte[] trailer = new byte[8] { (byte)crc, (byte)(crc >> 8), (byte)(crc >> 16), (byte)(crc >> 24),
                (byte)totalIn, (byte)(totalIn >> 8), (byte)(totalIn >> 16), (byte)(totalIn >> 24) };
            hm.Write(trailer, 0, trailer.Length);
        }
    }

    /// <summary>
    /// Decodes one chosen image of a GIF stream: earlier images are skipped, the chosen one is
    /// decompressed into pixels, and reading stops after it.
    /// </summary>
    internal class GifDecoder
    {
        /// <summary>
        /// Sizes the dictionary and stack tables; it matches the 12-bit code limit of GIF LZW.
        /// </summary>
        private const int MaxStackSize = 4096;
        private System.IO.Stream stream;
        private int[] pixels;
        private int width;
        private int height;
        private int blockIndex;
        private int blockSize;
        private int bitBuffer;
        private int bitCount;
        private int dataSize;
        private int codeSize;
        private int codeLimit;
        private int clearCode;
        private int endCode;
        private int firstChar;
        private int oldCode;
        private int available;
        private int stackTop;
        /// <summary>
        /// Holds the bytes of the most recent ReadBytes call; a sub-block is at most 255 bytes.
        /// </summary>
        private byte[] block = new byte[256];
        /// <summary>
        /// Dictionary entry n stands for the string of entry prefix[n] followed by the single byte
        /// suffix[n].
        /// </summary>
        private int[] suffix = new int[MaxStackSize];
        private int[] prefix = new int[MaxStackSize];
        /// <summary>
        /// Holds one decoded string in reverse order; NextCode pops one color index from it per
        /// call.
        /// </summary>
        private int[] pixelStack = new int[MaxStackSize];

        internal GifDecoder(System.IO.Stream input)
        {
            stream = input;
        }

        /// <summary>
        /// frameCount is 1-based. Images before number frameCount are parsed but not decoded,
        /// because pixels stays null until the counter reaches zero, and the loop ends after that
        /// image. With frameCount &lt;= 0, only the header and the global table are read.
        /// </summary>
        internal void ReadFrames(int frameCount)
        {
            int[] globalTable = new int[256];
            int[] localTable = new int[256];
            ReadBytes(6);
            if (block[0] != 0x47 || block[1] != 0x49 || block[2] != 0x46)
                throw new System.IO.IOException(StringTable.GetMessage(35724));
            if (block[3] != 0x38 || (block[4] != 0x37 && block[4] != 0x39))
                throw new System.IO.IOException(StringTable.GetMessage(35795));
            if (block[5] != 0x61)
                throw new System.IO.IOException(StringTable.GetMessage(35795));
            // In the logical screen descriptor, the top bit of flags byte 4 announces a global
            // table of 2 << (flags & 7) entries. For example, low bits 7 give 256 entries, the
            // size of these arrays.
            ReadBytes(7);
            if ((block[4] & 0x80) != 0)
                ReadColorTable(globalTable, 2 << (block[4] & 7));
            // Kept for all later images until another graphic control extension changes it.
            int transparentIndex = -1;
            while (frameCount > 0)
            {
                int blockType = ReadByte();
                switch (blockType)
                {
                    case 0x21:
                        if (ReadByte() == 0xf9)
                        {
                            ReadBlock();
                            if ((block[0] & 1) != 0)
                                transparentIndex = block[3];
                        }
                        // Skips the remaining sub-blocks of any extension, up to the zero-length
                        // terminator.
                        int size;
                        do
                        {
                            size = ReadBlock();
                        } while (size != 0);
                        break;
                    case 0x3b:
                        return;
                    case 0x2c:
                        // In the image descriptor, width and height are little-endian at bytes 4-5
                        // and 6-7, and byte 8 flags a local color table (0x80) and interlacing
                        // (0x40).
                        ReadBytes(9);
                        width = (block[5] << 8) | (block[4]);
                        height = (block[7] << 8) | (block[6]);
                        // Only the target image gets a buffer; width and height keep the values of
                        // the last descriptor read, which is that image.
                        if (--frameCount == 0)
                            pixels = new int[width * height];
                        if ((block[8] & 0x80) != 0)
                        {
                            ReadColorTable(localTable, 2 << (block[8] & 7));
                            DecodeImage(localTable, (block[8] & 0x40) != 0, transparentIndex);
                        }
                        else
                            DecodeImage(globalTable, (block[8] & 0x40) != 0, transparentIndex);
                        break;
                }
            }
        }

        // gets the decoded image
        internal int[] GetPixels()
        {
            return pixels;
        }

        // gets the width of the image in pixels
        internal int GetWidth()
        {
            return width;
        }

        // gets the height of the image in pixels
        internal int GetHeight()
        {
            return height;
        }

        private int ReadByte()
        {
            int value = stream.ReadByte();
            if (value < 0)
                throw new System.IO.IOException(StringTable.GetMessage(35874));
            return value;
        }

        private int ReadBytes(int count)
        {
            int read = 0;
            // Stream.Read may return fewer bytes than asked, so this loops until count bytes are
            // in block.
            for (int got; read < count; read += got)
                if ((got = stream.Read(block, read, count - read)) <= 0)
                    throw new System.IO.IOException(StringTable.GetMessage(35874));
            return read;
        }

        private void ReadColorTable(int[] table, int colorCount)
        {
            for (int index = 0; index < colorCount; index++)
            {
                // C# evaluates operands left to right, so the three bytes become 0xRRGGBB with a
                // zero top byte.
                table[index] = (ReadByte() << 16) | (ReadByte() << 8) | (ReadByte() << 0);
            }
        }

        private int ReadBlock()
        {
            int size = ReadByte();
            if (size > 0)
                ReadBytes(size);
            return size;
        }

        private void ResetBits()
        {
            blockIndex = 0;
            blockSize = 0;
            bitCount = 0;
        }

        private int NextByte()
        {
            // blockIndex is pre-incremented, so after ResetBits the first call loads a sub-block
            // and returns its byte 0. A zero-length sub-block yields -1, which ends the image
            // data.
            if (++blockIndex >= blockSize)
            {
                if ((blockSize = ReadBlock()) == 0)
                    return -1;
                blockIndex = 0;
            }
            return block[blockIndex];
        }

        /// <summary>
        /// Extracts codes least-significant bit first. For example, with bits = 12 and 2 bits
        /// buffered, one whole byte brings the total to 10 bits; then the low 2 bits of the next
        /// byte go in at position 10, and its other 6 bits stay buffered.
        /// </summary>
        private int ReadCode(int bits)
        {
            int code;
            if (bitCount >= bits)
            {
                code = bitBuffer & ((1 << bits) - 1);
                bitBuffer >>= bits;
                bitCount -= bits;
                return code;
            }
            code = bitBuffer;
            int remaining = bits - bitCount;
            if (remaining >= 8)
            {
                if ((bitBuffer = NextByte()) < 0)
                    return -1;
                code |= (bitBuffer << bitCount);
                bitCount += 8;
                remaining -= 8;
            }
            if (remaining > 0)
            {
                if ((bitBuffer = NextByte()) < 0)
                    return -1;
                code |= ((bitBuffer & ((1 << remaining) - 1)) << bitCount);
                bitBuffer >>= remaining;
                bitCount = 8 - remaining;
            }
            else
            {
                // The byte was used up exactly, so nothing stays buffered.
                bitBuffer = 0;
                bitCount = 0;
            }
            return code;
        }

        /// <summary>
        /// For example, minCodeSize 2 gives clear code 4, end code 5 and 3-bit codes. stackTop -1
        /// makes the first NextCode reset the dictionary as if it had read a clear code.
        /// </summary>
        private void InitDecoder(int minCodeSize)
        {
            ResetBits();
            dataSize = minCodeSize;
            codeSize = minCodeSize + 1;
            clearCode = 1 << minCodeSize;
            endCode = clearCode + 1;
            stackTop = -1;
        }

        private int NextCode()
        {
            // Hands out the rest of a decoded string before reading a new code; stackTop 0 means
            // the stack is empty.
            if (stackTop > 0)
                return pixelStack[--stackTop];
            int code = ReadCode(codeSize);
            if (code < 0)
                return -1;
            if (stackTop < 0 || code == clearCode)
            {
                codeSize = dataSize + 1;
                codeLimit = 1 << codeSize;
                available = clearCode + 2;
                stackTop = 0;
                while (code == clearCode)
                    code = ReadCode(codeSize);
                if (code < 0)
                    return -1;
                // The first code after a reset must be a literal; anything above clearCode drains
                // the sub-blocks and ends the image.
                if (code > clearCode)
                {
                    do
                    {
                    } while (ReadBlock() != 0);
                    return -1;
                }
                return firstChar = oldCode = code;
            }
            if (code == endCode)
            {
                do
                {
                } while (ReadBlock() != 0);
                return -1;
            }
            int current = code;
            // This code is not in the dictionary yet, so its string is the previous string plus
            // that string's first byte; firstChar is pushed first so it ends up last.
            if (current >= available)
            {
                pixelStack[stackTop++] = firstChar;
                current = oldCode;
            }
            // Pushes suffixes along the prefix chain until a literal below clearCode remains,
            // which is the string's first byte.
            while (current >= clearCode)
            {
                pixelStack[stackTop++] = suffix[current];
                current = prefix[current];
            }
            pixelStack[stackTop++] = current;
            // Adds the previous string plus this string's first byte. When available reaches
            // codeLimit, codes grow by one bit, stopping at 12 bits.
            if (available < 4096 && clearCode < available && oldCode < available)
            {
                prefix[available] = oldCode;
                suffix[available] = current;
                if (++available >= codeLimit && codeLimit < 4096)
                {
                    codeSize++;
                    codeLimit = 1 << codeSize;
                }
            }
            oldCode = code;
            return firstChar = pixelStack[--stackTop];
        }

        private void DecodeImage(int[] colorTable, bool interlaced, int transparentIndex)
        {
            // For a non-target image, this reads the code-size byte and skips the data sub-blocks.
            if (pixels == null)
            {
                ReadByte();
                do
                {
                } while (ReadBlock() != 0);
                return;
            }
            int minCodeSize = ReadByte();
            // Above 8, the clear code would exceed 256 and literals could index past the 256-entry
            // color tables.
            if (minCodeSize > 8)
                throw new System.IO.IOException(StringTable.GetMessage(35724));
            InitDecoder(minCodeSize);
            int line = 0;
            int pass = 0;
            int pixel = 0; // Current pixel
            int lineEnd = width;
            int code;
            while ((code = NextCode()) >= 0)
            {
                // No table color has a nonzero top byte, so 0xff000000 stays distinct from every
                // color-table entry.
                if (code == transparentIndex)
                    pixels[pixel] = unchecked((int)0xff000000);
                else
                    pixels[pixel] = colorTable[code];
                if (++pixel == lineEnd)
                {
                    if (interlaced)
                    {
                        // Interlaced rows come in four passes: start 0 step 8, start 4 step 8,
                        // start 2 step 4, start 1 step 2. When a pass runs past the bottom, line
                        // becomes 8 >> pass, and it becomes 0 after the last pass. For example,
                        // height 10 gives rows 0, 8; then 4; then 2, 6; then 1, 3, 5, 7, 9.
                        switch (pass)
                        {
                            case 0:
                            case 1:
                                line += 8;
                                break;
                            case 2:
                                line += 4;
                                break;
                            case 3:
                                line += 2;
                                break;
                        }
                        if (line >= height && (line = 8 >> ++pass) == 0)
                            break; // Done
                    }
                    else
                        ++line; // Jump to next line
                    pixel = line * width;
                    lineEnd = pixel + width;
                }
                if (line >= height)
                    break; // All done
            }
            // A non-negative code means the loop stopped on the row count, not on the end code, so
            // sub-blocks remain unread; draining them leaves the stream at the next block.
            if (code >= 0)
            {
                // Consume remaining data
                do
                {
                } while (ReadBlock() != 0);
            }
        }
    }
}
