/*
 * Serializes a monochrome pixel buffer into a compact stream: two zero bytes, the width and row
 * count as variable-length integers, then each row packed one bit per pixel. WriteBitPacked drives
 * the output and calls WriteVarInt for the two header numbers.
 */
namespace Charting {
    internal class PackedStreamWriter {
        public PackedStreamWriter() {
        }
        private static void WriteVarInt(System.IO.Stream stream, int value) {
            int byteCount;
            // Each test checks one 7-bit group from the top down, so the byte count is set by the
            // highest nonzero group; a negative value always takes 5 bytes.
            if ((value & -268435456) != 0) {
                byteCount = 5;
            } else if ((value & 266338304) != 0) {
                byteCount = 4;
            } else if ((value & 2080768) != 0) {
                byteCount = 3;
            } else if ((value & 16256) != 0) {
                byteCount = 2;
            } else {
                byteCount = 1;
            }
            // Groups go out most significant first, and every byte but the last has bit 7 set; 300
            // becomes 0x82 then 0x2C.
            if (byteCount >= 5) {
                stream.WriteByte((byte)(value >> 28 & 15 | 128));
            }
            if (byteCount >= 4) {
                stream.WriteByte((byte)(value >> 21 & 127 | 128));
            }
            if (byteCount >= 3) {
                stream.WriteByte((byte)(value >> 14 & 127 | 128));
            }
            if (byteCount >= 2) {
                stream.WriteByte((byte)(value >> 7 & 127 | 128));
            }
            stream.WriteByte((byte)(value & 127));
        }
        internal static void WriteBitPacked(System.IO.Stream stream, byte[] pixels, int width) {
            stream.WriteByte((byte)0);
            stream.WriteByte((byte)0);
            WriteVarInt(stream, width);
            // Integer division drops trailing pixels that do not fill a whole row.
            int rowCount = width == 0 ? 0 : pixels.Length / width;
            WriteVarInt(stream, rowCount);
            for (int row = 0; row < rowCount; row++) {
                int rowStart = row * width;
                int bitCount = 0;
                byte current = 0;
                for (int i = rowStart; i < rowStart + width; i++) {
                    current <<= 1;
                    // Only bit 0 of each pixel is kept, packed most significant bit first.
                    current |= (byte)(pixels[i] & 1);
                    if ((bitCount = bitCount + 1) >= 8) {
                        stream.WriteByte(current);
                        current = 0;
                        bitCount = 0;
                    }
                }
                if (bitCount > 0) {
                    // A partial last byte is left-aligned and zero-padded, so width 10 gives two
                    // bytes per row, with the second carrying 2 bits shifted left by 6.
                    current <<= 8 - bitCount;
                    stream.WriteByte(current);
                }
            }
        }
    }
}
