using System;

namespace Charting
{
    /// <summary>
    /// Decodes one-bit-per-pixel rows into ints of 0x000000 or 0xffffff. The width and height are
    /// valid only after ReadPixels.
    /// </summary>
    internal class BitmapMaskReader
    {
        private int m_width;
        private int m_height;

        public BitmapMaskReader() { }

        /// <summary>
        /// Reads an encoded integer.
        /// </summary>
        /// <param name="x">The stream to read from.</param>
        /// <returns>The integer value.</returns>
        private static int ReadVarInt(System.IO.Stream x)
        {
            int ret = 0;
            while (true)
            {
                int b = x.ReadByte();
                if (b < 0)
                {
                    throw new System.IO.IOException(StringTable.GetMessage(34918));
                }

                // Each byte adds 7 bits, most significant first, and a set high bit means more
                // bytes follow: 0x81 0x00 decodes to 128. Long sequences shift bits out and can
                // yield negative values.
                ret = (ret << 7) | (b & 0x7f);
                if ((b & 0x80) == 0)
                {
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Decodes the input stream to an integer array.
        /// </summary>
        /// <param name="x">The input stream for the image.</param>
        /// <returns>An integer array with colors for the decoded image.</returns>
        internal int[] ReadPixels(System.IO.Stream x)
        {
            //the format flag must be zero
            int flag = x.ReadByte();
            if (flag != 0)
            {
                throw new System.IO.IOException(StringTable.GetMessage(34991) + flag + StringTable.GetMessage(35062));
            }

            //skip one value, then decode the image width and height
            flag = ReadVarInt(x);
            // Negative decoded sizes are clamped to 0, which yields an empty image.
            m_width = Math.Max(0, ReadVarInt(x));
            m_height = Math.Max(0, ReadVarInt(x));

            //the bytes per row and the size of the source buffer
            int width = (int)(((long)m_width + 7) / 8);
            long dataLength = (long)width * m_height;
            // The long arithmetic catches totals above int.MaxValue. A seekable stream too short
            // for the data is rejected before any allocation.
            if (((long)m_width * m_height > int.MaxValue) || (dataLength > int.MaxValue) ||
                (x.CanSeek && (dataLength > x.Length - x.Position)))
            {
                throw new System.IO.IOException(StringTable.GetMessage(34918));
            }

            //the destination array
            int[] ret = new int[m_width * m_height];
            // A zero dimension returns an empty array without reading pixel data.
            if ((m_width == 0) || (m_height == 0))
            {
                return ret;
            }

            //the source buffer
            byte[] y = new byte[(int)dataLength];
            // Reads repeat until the whole buffer is filled; an early end of stream throws.
            int filled = 0;
            while (filled < y.Length)
            {
                int count = x.Read(y, filled, y.Length - filled);
                if (count <= 0)
                {
                    throw new System.IO.IOException(StringTable.GetMessage(34918));
                }

                filled += count;
            }

            //convert the source buffer to the destination array
            int p = 0;
            for (int j = 0; j < m_height; ++j)
            {
                int py = j * width;
                for (int i = 0; i < width; ++i)
                {
                    int bits = y[py + i];
                    // The last byte of a row holds only the remaining pixels and its padding bits
                    // are skipped: with width 10, the second byte supplies 2 pixels.
                    int test = Math.Min(8, m_width - i * 8);
                    for (int n = 0; n < test; ++n)
                    {
                        // Pixels are read most significant bit first; a 0 bit gives black and a 1
                        // bit gives white.
                        ret[p++] = (((bits >> (7 - n)) & 1) == 0) ? 0x000000 : 0xffffff;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the width of the image.
        /// </summary>
        /// <returns>The image width.</returns>
        internal int GetWidth()
        {
            return m_width;
        }

        /// <summary>
        /// Gets the height of the image.
        /// </summary>
        /// <returns>The image height.</returns>
        internal int GetHeight()
        {
            return m_height;
        }
    }
}
