/*
 * Turns a writer's drawing state into its final byte output. Pixel grids become image objects, and
 * byte arrays, strings and colour styles are interned into pools held by the root writer: any
 * writer with a parent forwards these calls to it. The Intern methods return an index into their
 * pool rather than an object id. AppendList later writes each index, with a prefix, next to its
 * object id, so that prefixed index is the name that content refers to. Render has to come after
 * all drawing, because that is when the pools become the resource list, followed by the page
 * objects, every block and a table of their byte offsets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Charting
{
    internal partial class PathWriter
    {
        /// <summary>
        /// Draws the ARGB grid as an image placed at (x, y), writing one content line. It does
        /// nothing if the width is not positive, if the data is shorter than one row, or if
        /// encoding fails. The image's object id is interned, so the line names the image by its
        /// pool index.
        /// </summary>
        internal void WriteGrid(int[] data, int width, int x, int y)
        {
            if (MathUtil.GetLength(data) < width || width <= 0)
            {
                return;
            }

            int imageId = EncodeMatrix(data, width);
            if (imageId == -1)
            {
                return;
            }

            imageId = InternInt(imageId);
            // Integer division, so a partial last row does not count. For example, 8 values at
            // width 4 give height 2, and the y passed on is y + 2, which puts the image's far edge
            // through NegateNumber.
            int height = data.Length / width;
            TextBuilder sb = new TextBuilder();
            sb.Begin()
                .Append(StringTable.GetMessage(32190))
                .AppendSeparated(FormatNumber((double)x))
                .AppendSeparated(NegateNumber((double)(y + height)))
                .Append(StringTable.GetMessage(32160))
                .Append(RoundNumber((double)width))
                .Append(StringTable.GetMessage(32165))
                .Append(CopyNumber((double)height))
                .Append(StringTable.GetMessage(32172))
                .Append(string.Concat(StringTable.GetMessage(32185), imageId))
                .Append(StringTable.GetMessage(32131));
            WriteLine(sb.ToString());
        }

        /// <summary>
        /// Splits each ARGB value into three RGB bytes and one mask byte. It returns the image's
        /// object id, or -1 for a zero width or empty data.
        /// </summary>
        private int EncodeMatrix(int[] data, int width)
        {
            if (width == 0 || MathUtil.IsNullOrEmpty(data))
            {
                return -1;
            }

            int height = data.Length / width;
            byte[] rgb = new byte[data.Length * 3];
            byte[] alpha = new byte[data.Length];
            bool hasAlpha = false;
            for (int i = 0; i < data.Length; i++)
            {
                int argb = data[i];
                int pos = i * 3;
                // The top byte is treated as transparency and inverted for the mask. For example,
                // 0x80FF0000 gives mask 127 and RGB FF 00 00, while a top byte of 0 gives 255.
                int transparency = argb >> 24 & 255;
                alpha[i] = (byte)(transparency ^ 255);
                // One pixel with a non-zero top byte is enough to make the whole image carry a
                // mask.
                hasAlpha = hasAlpha || transparency != 0;
                rgb[pos++] = (byte)(argb >> 16 & 255);
                rgb[pos++] = (byte)(argb >> 8 & 255);
                rgb[pos] = (byte)(argb & 255);
            }

            string header = string.Concat(StringTable.GetMessage(32209), width, StringTable.GetMessage(32252), height, StringTable.GetMessage(32269));
            // The mask is added as its own object first, so that its id can be written into the
            // image header before the image is added.
            if (hasAlpha)
            {
                string maskHeader = string.Concat(StringTable.GetMessage(32209), width, StringTable.GetMessage(32252), height, StringTable.GetMessage(32384));
                int maskId = AddObject(maskHeader, alpha);
                header = string.Concat(header, StringTable.GetMessage(32501), maskId, StringTable.GetMessage(32516));
            }

            return AddObject(header, rgb);
        }

        /// <summary>
        /// The root writer keeps the pool. The value returned is the new entry's pool index, and
        /// nothing is deduplicated here.
        /// </summary>
        private int InternBlob(string s, byte[] b)
        {
            if (parent != null)
            {
                return parent.InternBlob(s, b);
            }

            binaryPool.Add(AddObject(s, b));
            return binaryPool.Count - 1;
        }

        private int InternLabel(string s)
        {
            return InternBlob(s, null);
        }

        /// <summary>
        /// Adds the string as an object in the root writer and records its id in kidIds. Each call
        /// adds a new entry, even for a string already seen.
        /// </summary>
        private int InternString(string s)
        {
            if (parent != null)
            {
                return parent.InternString(s);
            }

            kidIds.Add(AddStringObject(s));
            return kidIds.Count - 1;
        }

        /// <summary>
        /// Byte arrays shorter than 8 are deduplicated through objectOffsets. Longer ones always
        /// become a new object.
        /// </summary>
        private int InternBytes(byte[] b)
        {
            if (b.Length < 8)
            {
                // The length seeds the key, so {} and {0} stay distinct. At most 7 bytes plus the
                // length fit in the long. For example, {1, 2} gives 2, then 0x201, then 0x20102.
                long squished = b.Length;
                /*
                 * pack the data bytes together for an unique
                 * identifer.
                 */
                for (int loop = 0; loop < b.Length; loop++) // put the bytes together
                {
                    squished = squished << 8 | (uint)(b[loop] & 255);
                }
                int objNum;
                if (objectOffsets.TryGetValue(squished, out objNum))
                {
                    return objNum;
                }
                else
                {
                    return objectOffsets[squished] = EncodeBlob(b); // make a new one
                }
            }
            return EncodeBlob(b);
        }

        /// <summary>
        /// Writes a header that carries the byte count, then stores the bytes as a new object and
        /// returns its id.
        /// </summary>
        private int EncodeBlob(byte[] b)
        {
            TextBuilder sb = new TextBuilder();
            sb.Append(StringTable.GetMessage(32525))
                .Append(StringTable.GetMessage(32556))
                .Append(StringTable.GetMessage(32581))
                .Append(StringTable.GetMessage(32604))
                .AppendSeparated(b.Length)
                .Append(StringTable.GetMessage(19902))
                .Append(StringTable.GetMessage(32617));
            return AddObject(sb.ToString(), b);
        }

        /// <summary>
        /// Returns a cached style reference for a grey level, used for fill, stroke or both. It
        /// returns an empty string when neither is requested.
        /// </summary>
        private string BuildColorStyle(int value, bool fill, bool stroke)
        {
            if (parent != null)
            {
                return parent.BuildColorStyle(value, fill, stroke);
            }

            if (!fill && !stroke)
            {
                return "";
            }

            // The key packs the low 8 bits of the value with fill in bit 8 and stroke in bit 9.
            // For example, value 51 with fill only gives key 307.
            int key = value & 255 | (fill ? 256 : 0) | (stroke ? 512 : 0);
            string cached;
            if (!glyphNames.TryGetValue(key, out cached))
            {
                // Higher values give a smaller number. For example, 51 gives 1 - 0.2 = 0.8, and 0
                // gives 1.
                string c = MathUtil.FormatDouble(1d - value / 255d);
                if (fill && stroke)
                {
                    c = StringTable.GetMessage(32650) + c + StringTable.GetMessage(32659) + c;
                }
                else if (fill)
                {
                    c = StringTable.GetMessage(32670) + c;
                }
                else
                {
                    c = StringTable.GetMessage(32650) + c;
                }

                // The style text is interned once per key and cached, so repeated calls reuse the
                // same pool index.
                return glyphNames[key] = string.Format(StringTable.GetMessage(32679), InternString(c));
            }

            return cached;
        }

        private int InternHashed(string s, byte[] b)
        {
            return InternInt(AddObject(s, b));
        }

        /// <summary>
        /// Appends the value and returns its position. Callers use that position as the resource
        /// name and never as the object id itself.
        /// </summary>
        private int InternInt(int value)
        {
            if (parent != null)
            {
                return parent.InternInt(value);
            }

            intPool.Add(value);
            return intPool.Count - 1;
        }

        /// <summary>
        /// Returns the offset at which the object starts, or 0 when the slot holds no block. Render
        /// writes a different table line for those 0 entries.
        /// </summary>
        private int WriteBlock(ObjectWriter writer, int objNum)
        {
            ContentBlock block = blocks[objNum];
            if (block == null)
            {
                return 0;
            }

            int offset = writer.GetOffset();
            writer.Write(StringTable.GetMessage(32698), objNum);
            block.WriteTo(writer);
            writer.Write(StringTable.GetMessage(32719));
            return offset;
        }

        /// <summary>
        /// Writes one entry per pool slot, joining prefix and index to the stored id, with single
        /// spaces between entries.
        /// </summary>
        private void AppendList(StringBuilder sb, List<int> ids, string prefix)
        {
            sb.Append(StringTable.GetMessage(32734));
            for (var i = 0; i < ids.Count; i++)
            {
                if (i > 0)
                    sb.Append(' ');
                sb.AppendFormat(StringTable.GetMessage(32739), prefix, i, ids[i]);
            }

            sb.Append(StringTable.GetMessage(7863));
        }

        internal bool Render(Stream output)
        {
            // Every setting falls back to a default when fontMetrics has no value. The offsets
            // default to centring the drawing on the page: for example, width 800 on a 1000-wide
            // page gives offsetX 100.
            double width = fontMetrics.GetPositiveDouble(StringTable.GetMessage(25640), (double)Width);
            double height = fontMetrics.GetPositiveDouble(StringTable.GetMessage(25651), (double)Height);
            double pageWidth = fontMetrics.GetPositiveDouble(StringTable.GetMessage(32770), width);
            double pageHeight = fontMetrics.GetPositiveDouble(StringTable.GetMessage(32789), height);
            double offsetX = fontMetrics.GetDouble(StringTable.GetMessage(32810), (pageWidth - width) / 2d);
            double offsetY = fontMetrics.GetDouble(StringTable.GetMessage(32821), (pageHeight - height) / 2d);
            // Converts units at the given resolution to 72 per inch. The default of 96 gives a
            // scale of 0.75.
            double scale = 72d / fontMetrics.GetPositiveDouble(StringTable.GetMessage(32830), 96d);
            int contentId = FormatNumber();

            StringBuilder resources = new StringBuilder();
            resources.Append(StringTable.GetMessage(32837));
            resources.Append(StringTable.GetMessage(32910));
            AppendList(resources, intPool, StringTable.GetMessage(32927));
            resources.Append(StringTable.GetMessage(32930));
            AppendList(resources, kidIds, StringTable.GetMessage(32951));
            resources.Append(StringTable.GetMessage(32954));
            AppendList(resources, binaryPool, StringTable.GetMessage(4788));

            // Each format's GetFormatNumber must be a distinct index below fileCache.Count,
            // because the ids are stored by that index.
            int[] fontIds = new int[fileCache.Count];
            foreach (CmapFormat format in fileCache.Values)
            {
                fontIds[format.GetFormatNumber()] = format.ParseFrom(this);
            }

            resources.Append(StringTable.GetMessage(32971));
            AppendList(resources, new List<int>(fontIds), StringTable.GetMessage(32982));

            // Slot 1 is expected to exist already; the resources text takes over whatever it held.
            int resourcesIndex = 1;
            blocks[resourcesIndex] = new ContentBlock(resources.ToString(), null);

            // Min and Max below put the page corners in order, whatever signs these conversions
            // produce. shift is added to the vertical values.
            double left = FormatNumber(0d);
            double top = NegateNumber(0d);
            double right = FormatNumber(pageWidth * scale);
            double bottom = NegateNumber(pageHeight * scale);
            double shift = 0d;

            TextBuilder transform = new TextBuilder();
            // Scales the drawing from its own size to the requested size and then to output units.
            // It then offsets the drawing and refers to the content object by id.
            transform.Append(RoundNumber(width / Width) * scale)
                .Append(StringTable.GetMessage(32165))
                .Append(CopyNumber(height / Height) * scale)
                .AppendSeparated(RoundNumber(offsetX * scale))
                .AppendSeparated(CopyNumber(-offsetY) * scale + shift)
                .Append(StringTable.GetMessage(32160))
                .Append(string.Concat(StringTable.GetMessage(32185), contentId, StringTable.GetMessage(32985)));
            int contentsId = AddTextObject(null, transform.ToString());

            string info = string.Format(CultureInfo.InvariantCulture, StringTable.GetMessage(32992), DateTime.Now);
            int infoId = AddStringObject(info);

            // The page is expected to land in the next free slot and the pages object in the one
            // after. Both numbers go into the text before the objects are added, so no other
            // object may be added between these calls.
            int pageId = blocks.Count;
            string page = string.Format(CultureInfo.InvariantCulture, StringTable.GetMessage(33117),
                Math.Min(left, right),
                Math.Min(top, bottom) + shift,
                Math.Max(left, right),
                Math.Max(top, bottom) + shift,
                pageId + 1,
                resourcesIndex,
                contentsId);
            AddStringObject(page);

            string pages = string.Format(CultureInfo.InvariantCulture, StringTable.GetMessage(33381), pageId);
            AddStringObject(pages);

            string catalog = string.Format(CultureInfo.InvariantCulture, StringTable.GetMessage(33448), pageId + 1, pageId);
            int catalogId = AddStringObject(catalog);

            ObjectWriter writer = new ObjectWriter(output);
            writer.Write(StringTable.GetMessage(33565));
            // A fixed byte line follows the header and comes before any object.
            writer.Write(new byte[] { 37, 226, 227, 207, 211, 10 });

            // Each block is written in slot order, recording where it starts. A 0 offset marks an
            // empty slot.
            int[] offsets = new int[blocks.Count];
            for (int a = 0; a < blocks.Count; a++)
            {
                offsets[a] = WriteBlock(writer, a);
            }

            // This position is recorded before the table is written, because the closing lines
            // point back to it.
            int xrefOffset = writer.GetOffset();
            writer.Write(StringTable.GetMessage(33584));
            writer.Write(StringTable.GetMessage(33595), offsets.Length);
            for (int loop = 0; loop < offsets.Length; loop++)
            {
                if (offsets[loop] == 0)
                {
                    writer.Write(StringTable.GetMessage(33608));
                }
                else
                {
                    writer.Write(StringTable.GetMessage(33649), offsets[loop]);
                }
            }

            writer.Write(StringTable.GetMessage(33684));
            writer.Write(StringTable.GetMessage(33707), offsets.Length);
            writer.Write(StringTable.GetMessage(33728), catalogId);
            // The info reference is written only when its id is non-zero.
            if (infoId != 0)
            {
                writer.Write(StringTable.GetMessage(33757), infoId);
            }
            writer.Write(StringTable.GetMessage(33786));
            writer.Write(xrefOffset);
            writer.Write(StringTable.GetMessage(33813));
            // Always returns true. Failures while writing the stream are not caught here.
            return true;
        }
    }
}
