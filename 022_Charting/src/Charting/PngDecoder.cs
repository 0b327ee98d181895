/*
 * Decodes a PNG image from a stream into an int array of packed 32-bit pixels, one per pixel in
 * row-major order. Decode checks the signature, then reads chunks one at a time through ReadChunk
 * until a chunk of one fixed type has been read; the header chunk must come first because it sizes
 * the pixel array, and palette images need their palette before image data. Every read of chunk
 * contents goes through ReadBytes, which shares one buffer and feeds the running CRC that
 * FinishChunk checks at each chunk's end. Image data is inflated through the nested IdatStream,
 * which can pull compressed bytes across consecutive image-data chunks, and ReadPass unfilters
 * each row and converts it to pixels, once per interlace pass. Pixels keep alpha inverted in the
 * top byte, so zero there means opaque.
 */
using System;
using System.IO;


namespace Charting
{

    internal class PngDecoder
    {
        private Stream stream;

        /// <summary>
        /// Shared scratch buffer for every chunk read; ReadBytes swaps in a larger one when a read
        /// needs more, and values read into it must be taken out before the next read overwrites
        /// them.
        /// </summary>
        private byte[] buffer = new byte[32768];

        /// <summary>
        /// Running CRC over each chunk's type and data; StartChunk resets it and FinishChunk
        /// compares it.
        /// </summary>
        private Crc32 crc = new Crc32();

        private int width;

        private int height;

        private int bitDepth;

        private int colorType;

        private bool interlaced;

        /// <summary>
        /// Decoded output of width*height entries, allocated by ReadHeader; ReadChunk also treats
        /// null here as "no header read yet".
        /// </summary>
        private int[] pixels;

        /// <summary>
        /// Set after the first image-data chunk so later ones are skipped whole; the first one's
        /// IdatStream reads on into following image-data chunks as it needs them.
        /// </summary>
        private bool imageDone;

        /// <summary>
        /// 256 entries so any 8-bit index is in range; entries the palette chunk does not give stay
        /// 0.
        /// </summary>
        private int[] palette;

        /// <summary>
        /// Gray or packed 8-bit RGB value marked transparent; the default is negative and samples
        /// never are, so nothing matches until a transparency chunk sets it.
        /// </summary>
        private int transparentColor = -16777216;

        /// <summary>
        /// Per-channel 16-bit values used only for 16-bit RGB transparency; -1 matches no sample.
        /// </summary>
        private int transparentRed = -1;

        private int transparentBlue = -1;

        private int transparentGreen = -1;

        internal PngDecoder(Stream source)
        {

            stream = source;

        }

        private void ReadSignature()
        {

            // Raw reads keep the signature out of the CRC; both words must match the fixed values,
            // in order.
            if (ReadRawInt() != -1991225785 || ReadRawInt() != 218765834)
            {

                throw new IOException(StringTable.GetMessage(24472));

            }

        }

        /// <summary>
        /// Returns 13 so that FinishChunk skips any bytes beyond the fixed header fields.
        /// </summary>
        private int ReadHeader(int length)
        {

            if (length < 13)
            {

                throw new IOException(StringTable.GetMessage(24553));

            }

            width = this.ReadInt();

            height = this.ReadInt();

            bitDepth = ReadByte();

            colorType = ReadByte();

            // The compression and filter method bytes are read to keep the stream position and CRC
            // in step, though their values are not checked.
            int compressionMethod = ReadByte();

            int filterMethod = ReadByte();

            interlaced = !(ReadByte() == 0);

            // Keeps width*height within int for the pixel array, and width times 8 bytes (16-bit
            // RGBA, the widest pixel) plus the filter byte within int for a row.
            if (width <= 0 || height <= 0 || (long)width * height > int.MaxValue || (long)width * 8 + 1 > int.MaxValue)
            {

                throw new IOException(StringTable.GetMessage(24553));

            }

            if (!IsValidFormat(colorType, bitDepth))
            {

                throw new IOException(StringTable.GetMessage(24553));

            }

            pixels = new int[width * height];

            return 13;

        }

        /// <summary>
        /// Gray allows 1 to 16 bits including sub-byte depths, palette up to 8, and RGB, gray-alpha
        /// and RGBA only 8 or 16; any other type fails.
        /// </summary>
        private static bool IsValidFormat(int type, int depth)
        {

            switch (type)
            {

                case 0:

                    return depth == 1 || depth == 2 || depth == 4 || depth == 8 || depth == 16;

                case 3:

                    return depth == 1 || depth == 2 || depth == 4 || depth == 8;

                case 2:
                case 4:
                case 6:

                    return depth == 8 || depth == 16;

            }

            return false;

        }

        /// <summary>
        /// For non-palette images returns 0 so FinishChunk skips the whole chunk. Entries are 3
        /// bytes each, at most 256; e.g. length 13 gives 4 colors and the trailing byte is ignored.
        /// </summary>
        private int ReadPalette(int length)
        {

            if (colorType != 3)
            {

                return 0;

            }

            ReadBytes(length);

            int count = Math.Min(256, length / 3);

            palette = new int[256];

            for (int i = 0; i < count; i++)
            {

                int offset = i * 3;

                // Packs red, green and blue into the low 24 bits with a zero top byte, which under
                // the inverted alpha means opaque.
                palette[i] = buffer[offset] << 16 | buffer[offset + 1] << 8 | buffer[offset + 2];

            }

            return length;

        }

        /// <summary>
        /// Returns the bytes consumed; 0 makes FinishChunk skip the chunk, as happens for a wrong
        /// length and for gray-alpha and RGBA, which carry alpha in the pixels.
        /// </summary>
        private int ReadTransparency(int length)
        {

            int type = colorType;

            switch (type)

            {

                case 3:

                    // A palette transparency chunk that arrives before the palette is skipped.
                    if (palette == null)
                    {

                        return 0;
                    }

                    ReadBytes(length);

                    int i = 0;

                    // Changes only as many entries as both the chunk and the palette array hold.
                    while (i < Math.Min(length, palette.Length))
                    {

                        // Input alpha 255 becomes 0, leaving the color opaque; input alpha 0
                        // becomes 255 and the entry is replaced by -16777216, the value fully
                        // transparent pixels get everywhere else.
                        int alpha = buffer[i] ^ 255;

                        if (alpha == 255)

                            palette[i] = -16777216;

                        else

                            palette[i] |= alpha << 24;

                        i++;

                    }

                    return length;

                case 0:

                    if (length != 2)
                    {

                        return 0;
                    }

                    // One 16-bit gray value, compared directly with gray samples in ReadPass.
                    transparentColor = ReadShort();

                    return 2;

                case 2:

                    if (length != 6)
                    {

                        return 0;
                    }

                    if (bitDepth == 8)
                    {

                        // Keeps only the low byte of each 16-bit sample and packs the three like
                        // an 8-bit pixel, so ReadPass tests a pixel in one comparison; e.g.
                        // 0x00FF, 0x0080, 0x0000 gives 0xFF8000.
                        transparentColor = (ReadShort() << 16 & 16711680 | ReadShort() << 8 & 65280 | (ReadShort() & 255));
                        return 6;

                    }

                    transparentRed = ReadShort();

                    transparentGreen = ReadShort();

                    transparentBlue = ReadShort();

                    return 6;

            }

            return 0;

        }

        /// <summary>
        /// Entry point; on return width, height and pixels hold the image. A truncated stream
        /// surfaces as an IOException from ReadBytes.
        /// </summary>
        internal void Decode()
        {

            ReadSignature();

            int type;

            do
            {

                type = this.ReadChunk();
            }

            while (type != 1229278788);

        }

        /// <summary>
        /// Big-endian 32-bit read that bypasses the CRC, used for the signature, chunk lengths and
        /// stored CRCs; it loops because Stream.Read may return fewer bytes than asked.
        /// </summary>
        private int ReadRawInt()
        {

            int filled = 0;
            int read;
            while (filled < 4 && (read = stream.Read(buffer, filled, 4 - filled)) > 0)
                filled += read;
            return buffer[0] << 24 | buffer[1] << 16 | buffer[2] << 8 | buffer[3];

        }

        /// <summary>
        /// Clears the CRC before the type is read, so the CRC covers type and data but not the
        /// length returned here.
        /// </summary>
        private int StartChunk()
        {

            crc.Reset();
            return ReadRawInt();

        }

        /// <summary>
        /// Reads exactly count bytes, throwing if the stream ends first, and adds them to the CRC.
        /// </summary>
        private void ReadBytes(int count)
        {

            if (buffer.Length < count)
            {

                buffer = new byte[count];

            }

            for (int filled = 0, read; filled < count; filled += read)
            {

                if ((read = stream.Read(buffer, filled, count - filled)) <= 0)
                {

                    throw new IOException(StringTable.GetMessage(24628));

                }

            }

            crc.Update(buffer, 0, count);

        }

        private int ReadByte()
        {

            ReadBytes(1);
            return buffer[0];

        }

        private int ReadShort()
        {

            ReadBytes(2);
            return buffer[0] << 8 | buffer[1];

        }

        private int ReadInt()
        {

            ReadBytes(4);
            return buffer[0] << 24 | buffer[1] << 16 | buffer[2] << 8 | buffer[3];

        }

        /// <summary>
        /// Discards in buffer-sized reads so skipped bytes still enter the CRC; zero or negative
        /// counts do nothing.
        /// </summary>
        private void Skip(int count)
        {

            while (count > 0)
            {

                ReadBytes(Math.Min(count, buffer.Length));
                count -= buffer.Length;

            }

        }

        /// <summary>
        /// Skips the unread rest of the chunk, then compares the CRC of type and data with the raw
        /// stored value.
        /// </summary>
        private void FinishChunk(int remaining)
        {

            Skip(remaining);

            if (crc.GetValue() != (uint)ReadRawInt())
            {

                throw new IOException(StringTable.GetMessage(24657));

            }

        }

        /// <summary>
        /// Handlers return how many data bytes they consumed and FinishChunk skips the rest, so
        /// unrecognised types fall to the default with 0 consumed and are skipped but still
        /// CRC-checked.
        /// </summary>
        private int ReadChunk()
        {

            int length = StartChunk();

            int type = this.ReadInt();

            // Until ReadHeader has allocated pixels only the header type is accepted, so image
            // data never arrives before the size is known.
            if (pixels == null)
            {

                if (type != 1229472850)
                {

                    throw new IOException(StringTable.GetMessage(24718));

                }

            }

            int chunkType = type;

            int consumed;

            switch (chunkType)

            {

                case 1229472850:

                    consumed = ReadHeader(length);

                    break;

                case 1229209940:

                    // Palette images need the palette first because ReadPass indexes it directly.
                    if (colorType == 3 && palette == null)
                    {

                        throw new IOException(StringTable.GetMessage(24779));

                    }

                    consumed = imageDone ? 0 : this.ReadImageData(length);

                    imageDone = true;

                    break;

                case 1347179589:

                    consumed = ReadPalette(length);

                    break;

                case 1951551059:

                    consumed = ReadTransparency(length);

                    break;

                default:

                    consumed = 0;

                    break;

            }

            FinishChunk(length - consumed);

            return type;

        }

        /// <summary>
        /// Adds the byte one pixel to the left; the first bytesPerPixel bytes have no left
        /// neighbour and stay as they are. Casts wrap sums mod 256.
        /// </summary>
        private static void UnfilterSub(byte[] row, int bytesPerPixel)
        {

            for (int i = bytesPerPixel; i < row.Length; i++)
            {

                row[i] = (byte)(row[i] + row[i - bytesPerPixel]);

            }

        }

        private static void UnfilterUp(byte[] row, byte[] previousRow)
        {

            for (int i = 0; i < row.Length; i++)
            {

                row[i] = (byte)(row[i] + previousRow[i]);

            }

        }

        /// <summary>
        /// The mean is taken in int before wrapping, so above 200 and left 100 give 150 without
        /// overflow; the first pixel has no left and uses half of above.
        /// </summary>
        private static void UnfilterAverage(byte[] row, byte[] previousRow, int bytesPerPixel)
        {

            for (int i = 0; i < bytesPerPixel; i++)
            {

                row[i] = (byte)(row[i] + previousRow[i] / 2);

            }

            for (int j = bytesPerPixel; j < row.Length; j++)
            {

                row[j] = (byte)(row[j] + (previousRow[j] + row[j - bytesPerPixel]) / 2);

            }

        }

        private static int Abs(int value)
        {

            return value >= 0 ? value : -value;

        }

        /// <summary>
        /// Returns the neighbour closest to left+above-upperLeft, ties going to left, then above.
        /// E.g. left 10, above 20, upper-left 15: estimate 15, distances 5, 5, 0, so upper-left
        /// wins.
        /// </summary>
        private static int Paeth(int left, int above, int upperLeft)
        {

            int estimate = left + above - upperLeft;

            int distLeft = Abs(estimate - left);

            int distAbove = Abs(estimate - above);

            int distUpperLeft = Abs(estimate - upperLeft);

            if (distLeft <= distAbove && distLeft <= distUpperLeft)
            {

                return left;

            }

            if (distAbove <= distUpperLeft)
            {

                return above;

            }

            return upperLeft;

        }

        /// <summary>
        /// For the first pixel left and upper-left count as zero, so the predictor reduces to the
        /// byte above.
        /// </summary>
        private static void UnfilterPaeth(byte[] row, byte[] previousRow, int bytesPerPixel)
        {

            for (int i = 0; i < bytesPerPixel; i++)
            {

                row[i] = (byte)(row[i] + previousRow[i]);

            }

            for (int j = bytesPerPixel; j < row.Length; j++)
            {

                row[j] = (byte)(row[j] + Paeth(row[j - bytesPerPixel], previousRow[j], previousRow[j - bytesPerPixel]));

            }

        }

        /// <summary>
        /// Called after the chunk type is read; passes run in stored order: seven Adam7 passes for
        /// interlaced images, one full pass otherwise.
        /// </summary>
        private int ReadImageData(int length)
        {

            IdatStream data = new IdatStream(this, length);

            if (interlaced)
            {

                for (int pass = 0; pass < 7; pass++)
                {

                    this.ReadPass(data, Adam7.StartX[pass], Adam7.StartY[pass], Adam7.StepX[pass], Adam7.StepY[pass]);

                }

            }

            else

            {

                this.ReadPass(data, 0, 0, 1, 1);

            }

            return length - data.Remaining();

        }

        /// <summary>
        /// Covers rows from startY by stepY and, in each, columns from startX by stepX; a pass
        /// starting beyond the image holds no data and returns at once.
        /// </summary>
        private void ReadPass(IdatStream data, int startX, int startY, int stepX, int stepY)
        {

            if (startX >= width || startY >= height)
            {

                return;

            }

            // Ceiling division; e.g. width 10, startX 4, stepX 8 gives (10-4+7)/8 = 1 column.
            int columns = (width - startX + stepX - 1) / stepX;

            int rowBytes = columns;

            int pixelsPerByte;

            if (bitDepth < 8)
            {

                pixelsPerByte = 8 / bitDepth;

                // Several pixels share a byte, rounded up per row; e.g. 10 pixels at 2 bits is 4
                // per byte, so 3 bytes.
                rowBytes = (columns + pixelsPerByte - 1) / pixelsPerByte;

            }

            else

            {

                // Bytes per sample times channels; e.g. 16-bit RGBA is 2*4 = 8 bytes per pixel.
                rowBytes *= bitDepth / 8;

                switch (colorType)

                {

                    case 2:

                        rowBytes *= 3;

                        break;

                    case 6:

                        rowBytes *= 4;

                        break;

                    case 4:

                        rowBytes *= 2;

                        break;

                }

            }

            byte[] row = new byte[rowBytes];

            // Starts zeroed, serving as the row above the first row of the pass, as the filters
            // require.
            byte[] previousRow = new byte[rowBytes];

            for (int i = 0; i < rowBytes; i++)

                row[i] = 0;

            // Filter distance in bytes; sub-byte depths give 1, and 30 bytes over 10 RGB columns
            // give 3.
            int bytesPerPixel = Math.Max(1, rowBytes / columns);

            for (int y = startY; y < height; y += stepY)
            {

                // The swap keeps the last decoded row in previousRow and reuses the other array
                // for the new row.
                byte[] swap = row;

                row = previousRow;

                previousRow = swap;

                // The filter byte lands in row[0] and is then overwritten by the row data; filter
                // 0 and unknown values leave bytes unchanged.
                data.Read(row, 0, 1);

                int filter = row[0];

                data.Read(row, 0, row.Length);

                switch (filter)

                {

                    case 1:

                        UnfilterSub(row, bytesPerPixel);

                        break;

                    case 2:

                        UnfilterUp(row, previousRow);

                        break;

                    case 3:

                        UnfilterAverage(row, previousRow, bytesPerPixel);

                        break;

                    case 4:

                        UnfilterPaeth(row, previousRow, bytesPerPixel);

                        break;

                }

                // This row's pixels go from y*width+startX by stepX up to the end of the image
                // row.
                int start = y * width + startX;

                int end = y * width + width;

                int pos = 0;

                switch (colorType)

                {

                    case 2:

                        if (bitDepth == 8)

                            for (int x = start; x < end; x += stepX)
                            {

                                int rgb = row[pos++] << 16;

                                rgb |= row[pos++] << 8;

                                rgb |= row[pos++];

                                // transparentColor was packed the same 24-bit way, so one
                                // comparison tests all three channels.
                                if (rgb == transparentColor)

                                    pixels[x] = -16777216;

                                else

                                    pixels[x] = rgb;

                            }

                        else

                            for (int x = start; x < end; x += stepX)
                            {

                                // Transparency is tested on the full 16-bit values, but only each
                                // channel's high byte is kept; e.g. red 0x1234 gives 0x12 in the
                                // red byte.
                                int red = row[pos++] << 8 | row[pos++];

                                int green = row[pos++] << 8 | row[pos++];

                                int blue = row[pos++] << 8 | row[pos++];

                                if (red == transparentRed && green == transparentGreen && blue == transparentBlue)

                                    pixels[x] = -16777216;

                                else

                                    pixels[x] = (red << 8 & 16711680 | (green & 65280) | (blue >> 8 & 255));

                            }

                        break;

                    case 6:

                        if (bitDepth == 8)

                            for (int x = start; x < end; x += stepX)
                            {

                                // Zero alpha becomes -16777216 whatever the color; otherwise alpha
                                // is inverted into the top byte, so 255 gives 0.
                                if (row[pos + 3] == 0)
                                {

                                    pixels[x] = -16777216;

                                    pos += 4;

                                    continue;
                                }

                                int argb = row[pos++] << 16;

                                argb |= row[pos++] << 8;

                                argb |= row[pos++];

                                argb |= ((row[pos++] ^ 255) << 24);

                                pixels[x] = argb;

                            }

                        else

                            for (int x = start; x < end; x += stepX)
                            {

                                // High bytes sit at even offsets and low bytes are skipped; offset
                                // 6 is alpha's high byte.
                                if (row[pos + 6] == 0)
                                {

                                    pixels[x] = -16777216;

                                    pos += 8;

                                    continue;
                                }

                                int argb = row[pos++] << 16;

                                pos++;

                                argb |= row[pos++] << 8;

                                pos++;

                                argb |= row[pos++];

                                pos++;

                                argb |= ((row[pos++] ^ 255) << 24);

                                pos++;

                                pixels[x] = argb;

                            }

                        break;

                    case 4:

                        if (bitDepth == 8)

                            for (int x = start; x < end; x += stepX)
                            {

                                if (row[pos + 1] == 0)
                                {

                                    pixels[x] = -16777216;

                                    pos += 2;

                                    continue;

                                }

                                int gray = row[pos++];

                                // Copies gray into all three color bytes.
                                gray |= gray << 16 | gray << 8;

                                gray |= ((row[pos++] ^ 255) << 24);

                                pixels[x] = gray;

                            }

                        else

                            for (int x = start; x < end; x += stepX)
                            {

                                // Gray's high byte is at pos and alpha's high byte at pos+2.
                                if (row[pos + 2] == 0)
                                {

                                    pixels[x] = -16777216;

                                    pos += 4;

                                    continue;

                                }

                                int gray = row[pos++];

                                pos++;

                                gray |= gray << 16 | gray << 8;

                                gray |= ((row[pos++] ^ 255) << 24);

                                pos++;

                                pixels[x] = gray;

                            }

                        break;

                    case 0:

                        {

                            int depth = bitDepth;

                            if (depth == 8)
                            {

                                for (int x = start; x < end; x += stepX)
                                {

                                    int gray = row[pos++];

                                    if (gray == transparentColor)

                                        pixels[x] = -16777216;

                                    else

                                        pixels[x] = (gray << 16 | gray << 8 | gray);

                                }

                            }

                            else if (depth == 16)
                            {

                                for (int x = start; x < end; x += stepX)
                                {

                                    int gray = row[pos++] << 8 | row[pos++];

                                    // Compared as 16 bits, then the high byte fills each channel;
                                    // e.g. 0x1234 gives 0x121212.
                                    if (gray == transparentColor)

                                        pixels[x] = -16777216;

                                    else

                                        pixels[x] = (gray << 8 & 16711680 | (gray & 65280) | (gray >> 8 & 255));

                                }

                            }

                            else
                            {

                                // Samples unpack from the high bits down; shift starts at 0 so the
                                // first pixel loads a byte, e.g. at 2 bits the shifts run 6, 4, 2,
                                // 0 before the next byte. These reset per row, so each row starts
                                // on a fresh byte.
                                int mask = (1 << bitDepth) - 1;

                                int shift = 0;

                                byte current = 0;

                                for (int x = start; x < end; x += stepX)
                                {

                                    if (shift <= 0)
                                    {

                                        current = row[pos++];

                                        shift = 8 - bitDepth;

                                    }

                                    else

                                        shift -= bitDepth;

                                    int gray = current >> shift & mask;

                                    if (gray == transparentColor)

                                        pixels[x] = -16777216;

                                    else
                                    {

                                        // Repeats the bits until 8 are filled so the top value
                                        // maps to 255; a 2-bit value 2 goes 2, 10, 42, 170.
                                        int bits = bitDepth;

                                        while (bits < 8)
                                        {

                                            gray |= gray << bitDepth;

                                            bits += bitDepth;

                                        }

                                        pixels[x] = (gray << 16 | gray << 8 | gray);

                                    }

                                }

                            }

                            break;

                        }

                    case 3:

                        // Indexes the 256-entry palette directly with each byte.
                        if (bitDepth == 8)

                            for (int x = start; x < end; x += stepX)

                                pixels[x] = palette[row[pos++]];

                        else
                        {

                            int mask = (1 << bitDepth) - 1;

                            int shift = 0;

                            byte current = 0;

                            for (int x = start; x < end; x += stepX)
                            {

                                if (shift <= 0)
                                {

                                    current = row[pos++];

                                    shift = 8 - bitDepth;

                                }

                                else

                                    shift -= bitDepth;

                                pixels[x] = palette[current >> shift & mask];

                            }

                        }

                        break;

                }

            }

        }

        internal int GetWidth()
        {

            return width;

        }

        internal int GetHeight()
        {

            return height;

        }

        /// <summary>
        /// Returns the internal array itself, null until a header has been decoded.
        /// </summary>
        internal int[] GetPixels()
        {

            return pixels;

        }

        /// <summary>
        /// Presents compressed data split over consecutive image-data chunks as one stream for the
        /// inflater, reading through the owner so CRC checks still happen.
        /// </summary>
        private class IdatStream
        {
            internal PngDecoder owner;

            /// <summary>
            /// Data bytes of the current image-data chunk not yet fed to the inflater.
            /// </summary>
            private int remaining;

            private Inflater inflater;

            internal IdatStream(PngDecoder decoder, int length)
            {
                owner = decoder;

                inflater = new Inflater();

                remaining = length;

            }

            /// <summary>
            /// Fills exactly count bytes or throws. When the inflater yields nothing more input is
            /// fed; at a chunk's end its CRC is checked and the next chunk must also be image data,
            /// and the inner loop passes over empty chunks.
            /// </summary>
            internal void Read(byte[] data, int offset, int count)
            {

                try

                {

                    while (count > 0)
                    {

                        int read = inflater.Inflate(data, offset, count);

                        if (read <= 0)
                        {

                            while (remaining == 0)
                            {

                                owner.FinishChunk(0);

                                remaining = owner.StartChunk();

                                if (owner.ReadInt() != 1229209940)
                                {

                                    throw new IOException(StringTable.GetMessage(95423));

                                }

                            }

                            // Feeds at most one buffer of compressed data at a time.
                            int chunkBytes = Math.Min(remaining, owner.buffer.Length);

                            owner.ReadBytes(chunkBytes);

                            remaining -= chunkBytes;

                            inflater.SetInput(owner.buffer, 0, chunkBytes);

                        }

                        else

                        {

                            offset += read;

                            count -= read;

                        }

                    }

                }

                catch (MapParseException)
                {

                    // A MapParseException raised during inflation is rethrown as IOException, so
                    // callers only need to handle IOException.
                    throw new IOException(StringTable.GetMessage(95510));

                }

            }

            internal int Remaining()
            {

                return remaining;

            }
        }

    }

}
