/*
 * Writes images as uncompressed BMP data to a stream the caller supplies. WriteIndexed writes an
 * 8-bit palette image, and WritePixels writes a 24-bit or 32-bit image from packed ints. Both
 * derive the height from the array length, call WriteHeader, then write rows from last to first,
 * each padded to a multiple of four bytes. WriteInt16 and WriteInt32 write every multi-byte value
 * in little-endian order.
 */
namespace Charting
{
    internal class BmpWriter
    {
        internal BmpWriter(System.IO.Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// colorCount picks the format. -1 gives 32 bits per pixel with a 108-byte info header and
        /// channel masks, 0 gives 24 bits, and a positive count gives 8 bits plus that many
        /// four-byte palette entries. The stride is the row length in bytes rounded up to a
        /// multiple of four: width 5 at 24 bits gives 15 + 3 = 18, which the mask turns into 16.
        /// </summary>
        private void WriteHeader(int width, int height, int colorCount)
        {
            bool hasAlpha = colorCount == -1;
            int infoSize = hasAlpha ? 108 : 40;
            int bitsPerPixel = hasAlpha ? 32 : colorCount == 0 ? 24 : 8;
            int stride = width * (bitsPerPixel >> 3) + 3 & ~3;
            int paletteSize = System.Math.Max(0, colorCount) * 4;
            this.WriteInt16(0x4d42);
            // The total file size is the 14-byte file header plus the info header, the palette and
            // all pixel rows.
            this.WriteInt32(14 + infoSize + paletteSize + stride * height);
            this.WriteInt32(0);
            // Offset from the start of the file to the first pixel byte.
            this.WriteInt32(14 + infoSize + paletteSize);
            this.WriteInt32(infoSize);
            this.WriteInt32(width);
            this.WriteInt32(height);
            this.WriteInt16(1);
            this.WriteInt16(bitsPerPixel);
            // Compression 3 (bit fields) goes with the masks written below; 0 means plain RGB.
            this.WriteInt32(hasAlpha ? 3 : 0);
            this.WriteInt32(stride * height);
            this.WriteInt32(0);
            this.WriteInt32(0);
            this.WriteInt32(System.Math.Max(0, colorCount));
            this.WriteInt32(System.Math.Max(0, colorCount));
            // The masks place red, green, blue and alpha in a little-endian 0xAARRGGBB word, which
            // is the byte order WritePixels produces.
            if (infoSize > 40)
            {
                this.WriteInt32(0xff0000);
                this.WriteInt32(0xff00);
                this.WriteInt32(0xff);
                this.WriteInt32(unchecked((int)0xff000000));
            }
            // The rest of the 108-byte header is the color-space type followed by twelve zeroed
            // endpoint and gamma fields.
            if (infoSize > 56)
            {
                this.WriteInt32(0x73524742);
                this.WriteInt32(0);
                this.WriteInt32(0);
                this.WriteInt32(0);
                this.WriteInt32(0);
                this.WriteInt32(0);
                this.WriteInt32(0);
                this.WriteInt32(0);
                this.WriteInt32(0);
                this.WriteInt32(0);
                this.WriteInt32(0);
                this.WriteInt32(0);
                this.WriteInt32(0);
            }
        }

        private void Write(byte[] buffer, int offset, int count)
        {
            this.stream.Write(buffer, offset, count);
        }

        private void WriteInt32(int value)
        {
            this.stream.WriteByte((byte)value);
            this.stream.WriteByte((byte)(value >> 8));
            this.stream.WriteByte((byte)(value >> 16));
            this.stream.WriteByte((byte)(value >> 24));
        }

        private void WriteInt16(int value)
        {
            this.stream.WriteByte((byte)value);
            this.stream.WriteByte((byte)(value >> 8));
        }

        internal void WriteIndexed(int[] palette, int paletteCount, byte[] pixels, int width)
        {
            // A zero width gives zero height, so no division by zero occurs and no rows are
            // written; a partial last row in pixels is dropped.
            int height = width == 0 ? 0 : pixels.Length / width;
            this.WriteHeader(width, height, paletteCount);
            for (int i = 0; i < paletteCount; i++)
            {
                // A palette int 0x00RRGGBB written little-endian lands as blue, green, red, zero.
                this.WriteInt32(palette[i]);
            }
            // This is the same rounding as in WriteHeader at one byte per pixel: width 10 gives
            // stride 12 and two padding bytes.
            int stride = (width + 3) / 4 * 4;
            byte[] padding = new byte[4];
            // A positive height in the header means rows are stored bottom-up, so the last row of
            // pixels goes out first.
            for (int row = height - 1; row >= 0; row--)
            {
                this.Write(pixels, row * width, width);
                if (stride > width)
                {
                    this.Write(padding, 0, stride - width);
                }
            }
        }

        internal void WritePixels(int[] pixels, int width, bool alpha)
        {
            // Unlike WriteIndexed, null input or zero width writes nothing, not even a header.
            if (pixels == null || width == 0)
            {
                return;
            }
            int height = pixels.Length / width;
            this.WriteHeader(width, height, alpha ? -1 : 0);
            int stride = width * (alpha ? 4 : 3) + 3 & ~3;
            byte[] buffer = new byte[stride];
            // The buffer is zeroed once. Each row overwrites only its first width × 3 or × 4
            // bytes, so the trailing padding stays zero in every row.
            MathUtil.Fill(buffer, (byte)0);
            for (int row = height - 1; row >= 0; row--)
            {
                int start = row * width;
                int pos = 0;
                for (int i = start; i < start + width; i++)
                {
                    int pixel = pixels[i];
                    buffer[pos++] = (byte)pixel;
                    buffer[pos++] = (byte)(pixel >> 8);
                    buffer[pos++] = (byte)(pixel >> 16);
                    if (alpha)
                    {
                        // The top byte is inverted: an input top byte of 0 is stored as alpha 255,
                        // and 255 is stored as 0.
                        buffer[pos++] = (byte)(pixel >> 24 ^ 0xff);
                    }
                }
                this.Write(buffer, 0, stride);
            }
        }

        private System.IO.Stream stream;
    }
}
