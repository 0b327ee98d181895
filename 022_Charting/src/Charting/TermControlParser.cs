/*
 * Several RenderNode subclasses build markup for a Canvas2 through HtmlWriter, alongside a decoder
 * that turns BMP bytes into packed RGB pixels. The palette, gradient and truecolor blocks do their
 * heavy work in the constructor: they write a definition stamped with the node's creation ticks
 * and hand it to canvas.AddDefinition. Their Render methods later emit an element that names that
 * definition, so the definition only exists if the constructor's guards passed.
 * PaletteBlock.WriteAttributes and GradientBlock.WriteStops are static so TruecolorBlock can
 * combine them. BitmapDecoder holds the last decoded image, which its getters read back after a
 * successful Decode.
 */
namespace Charting
{
    using System;

    internal class PaletteBlock : RenderNode
    {

        /// <summary>
        /// Nothing is registered when there are no points or either height is not positive. This
        /// also keeps WriteAttributes from dividing by a zero height.
        /// </summary>
        internal PaletteBlock(Canvas2 canvas, int[] points, int x, int width, int height, int targetHeight, bool smooth)
        {
            if (((MathUtil.GetLength((Array)points) != 0) && (targetHeight > 0)) && (height > 0))
            {
                HtmlWriter bs = new HtmlWriter();
                WriteAttributes(bs, this.GetCreationTicks(), x, width, height, targetHeight, smooth);
                PolygonShape2.WriteIntPoints(bs, points);
                canvas.AddDefinition(bs);
            }
        }

        /// <summary>
        /// Scale is targetHeight over height, and the written width is divided by it. For example,
        /// height 50 with targetHeight 100 gives a scale of 2, so a width of 80 is written as 40.
        /// </summary>
        internal static void WriteAttributes(HtmlWriter writer, long ticks, int x, int width, int height, int targetHeight, bool smooth)
        {
            double scale = ((double)targetHeight) / ((double)height);
            HtmlWriter bs = writer.AppendAttribute(StringTable.GetMessage(28163), ticks).AppendRaw(StringTable.GetMessage(28192), x).AppendRaw(StringTable.GetMessage(28197), ((double)width) / scale).AppendAttribute(StringTable.GetMessage(28202), height);
            HtmlWriter gr = writer;
            string mg = StringTable.GetMessage(27988);
            string ga;
            // The smooth flag only chooses which of two string-table values goes under the same
            // attribute name.
            if (!smooth)
            {

                ga = StringTable.GetMessage(28013);
            }
            else
            {
                ga = StringTable.GetMessage(28020);
            }
            gr.AppendAttribute(mg, ga);
            writer.AppendAttribute(StringTable.GetMessage(28033), StringTable.GetMessage(27882));
            // The scale fragment is written only when scaling actually happens. It uses six
            // digits, so a scale of exactly 1.0 adds nothing.
            if (1.0 != scale)
            {
                HtmlWriter z = writer.AppendRaw(StringTable.GetMessage(28205)).AppendDouble(scale, 6).AppendRaw(StringTable.GetMessage(26065));
            }
        }

        internal override void Render(Canvas2 canvas, HtmlWriter writer, long ticks, string id)
        {
            this.RenderElement(canvas, writer, ticks, id, StringTable.GetMessage(28163), StringTable.GetMessage(28128));
        }
    }

    internal class GradientBlock : RenderNode
    {
        private int color = 0;

        /// <summary>
        /// The color is kept even when stops is empty. Render writes it either way, although the
        /// definition is only added for a non-empty stops array.
        /// </summary>
        internal GradientBlock(Canvas2 canvas, int[] stops, int color, double x, double y, double width, double height, bool flag)
        {
            this.color = color;
            if (MathUtil.GetLength((Array)stops) > 0)
            {
                canvas.AddDefinition(BuildGradient(this.GetCreationTicks(), x, y, width, height, stops, flag));
            }
        }

        internal static string BuildGradient(long ticks, double x, double y, double width, double height, int[] stops, bool flag)
        {
            HtmlWriter gr = new HtmlWriter();
            PolygonShape2.WritePath(gr, ticks, x, y, width, height, flag);
            WriteStops(gr, stops);
            return gr.ToString();
        }

        /// <summary>
        /// Stops come in pairs of position and value, so the array length must be even or stops[i +
        /// 1] goes out of range. A position is divided by 2.56, so 128 becomes 50. A value of 1024
        /// is neutral and maps to a factor of 1.0.
        /// </summary>
        internal static void WriteStops(HtmlWriter writer, int[] stops)
        {
            for (int i = 0; i < stops.Length; i += 2)
            {
                int num2 = stops[i + 1];
                // A neutral stop is not written as itself. Instead, up to two stops are written
                // just around it, each taking the side of its neighbouring pair. A value above
                // 1024 maps to 1.001 and a value below maps to 0.999, so the color flips sharply
                // at the neutral point instead of fading through it.
                if (num2 == 0x400)
                {
                    // i > 1 means a previous pair exists, and stops[i - 1] is that pair's value.
                    if (i > 1)
                    {
                        int num3 = stops[i - 1];
                        if (num3 > 0x400)
                        {
                            WriteStop(writer, ((double)stops[i]) / 2.56, 1.001);
                        }
                        if (num3 < 0x400)
                        {
                            WriteStop(writer, ((double)stops[i]) / 2.56, 0.999);
                        }
                    }
                    // stops[i + 3] is the next pair's value. Its stop sits 0.001 past the neutral
                    // position so it sorts after the one for the previous pair.
                    if ((i + 3) < stops.Length)
                    {
                        int num4 = stops[i + 3];
                        if (num4 > 0x400)
                        {
                            WriteStop(writer, (((double)stops[i]) / 2.56) + 0.001, 1.001);
                        }
                        if (num4 < 0x400)
                        {
                            WriteStop(writer, (((double)stops[i]) / 2.56) + 0.001, 0.999);
                        }
                    }
                }
                else
                {
                    WriteStop(writer, ((double)stops[i]) / 2.56, ((double)num2) / 1024.0);
                }
            }
        }

        /// <summary>
        /// A factor above 1 becomes white with opacity 1 - 1/factor, so 2.0 gives white at 0.5. A
        /// factor below 1 becomes black with opacity 1 - factor, so 0.5 gives black at 0.5. Exactly
        /// 1.0 gives black at opacity 0, and 1.001 or 0.999 give a tint of about 0.001.
        /// </summary>
        private static void WriteStop(HtmlWriter writer, double offset, double factor)
        {
            PolygonShape2.WriteGradientStop(writer, offset, (factor > 1.0) ? 0xffffff : 0, (factor >= 1.0) ? (1.0 - (1.0 / factor)) : (1.0 - factor));
        }

        internal override void Render(Canvas2 canvas, HtmlWriter writer, long ticks, string id)
        {
            canvas.WriteColor(writer, ticks, this.color, id, 0);
            this.RenderElement(canvas, writer, ticks, id, StringTable.GetMessage(27959), StringTable.GetMessage(28128));
        }
    }

    internal class TruecolorBlock : RenderNode
    {
        private int color = 0;

        /// <summary>
        /// The definition combines PaletteBlock's scaled attributes, with smoothing off, and
        /// GradientBlock's stop list. The guards match PaletteBlock's, so the scale never divides
        /// by zero.
        /// </summary>
        internal TruecolorBlock(Canvas2 canvas, int[] stops, int color, int x, int width, int height, int targetHeight)
        {
            this.color = color;
            if (((MathUtil.GetLength((Array)stops) > 0) && (targetHeight > 0)) && (height > 0))
            {
                HtmlWriter bs = new HtmlWriter();
                PaletteBlock.WriteAttributes(bs, this.GetCreationTicks(), x, width, height, targetHeight, false);
                GradientBlock.WriteStops(bs, stops);
                canvas.AddDefinition(bs);
            }
        }

        internal override void Render(Canvas2 canvas, HtmlWriter writer, long ticks, string id)
        {
            canvas.WriteColor(writer, ticks, this.color, id, 0);
            RenderElement(canvas, writer, ticks, id, StringTable.GetMessage(28163), StringTable.GetMessage(28128));
        }
    }

    internal class BarBlock : RenderNode
    {
        /// <summary>
        /// When splitVertically is true, the split is a row that divides top from bottom. Otherwise
        /// it is a column that divides left from right.
        /// </summary>
        private bool splitVertically;
        private int splitPosition;
        private int firstColor;
        private int secondColor;

        internal BarBlock(bool splitVertically, int splitPosition, int firstColor, int secondColor)
        {
            this.splitVertically = splitVertically;
            this.splitPosition = splitPosition;
            this.firstColor = firstColor;
            this.secondColor = secondColor;
        }

        /// <summary>
        /// Two elements are built, each wrapping one rectangle and carrying an id made from a
        /// message plus the creation ticks. The first covers 0 to splitPosition and the second
        /// covers the rest. For example, a vertical split at 30 on a 100-high canvas gives
        /// (0,0,w,30) and (0,30,w,70). Max clamps the first extent and the remainder at zero, but
        /// not the second rectangle's start.
        /// </summary>
        internal override string GetCacheKey(Canvas2 canvas)
        {
            int num = canvas.GetWidth();
            int num2 = canvas.GetHeight();
            HtmlWriter z = new HtmlWriter();
            HtmlWriter bs = z.AppendRaw(StringTable.GetMessage(25673), StringTable.GetMessage(28262) + this.GetCreationTicks());
            if (this.splitVertically)
            {
                HtmlWriter ma = z.BeginElement(StringTable.GetMessage(25664)).AppendBounds(0.0, 0.0, (double)num, (double)Math.Max(0, this.splitPosition)).EndElement();
            }
            else
            {
                z.BeginElement(StringTable.GetMessage(25664)).AppendBounds(0.0, 0.0, (double)Math.Max(0, this.splitPosition), (double)num2).EndElement();
            }
            z.EndElement();
            HtmlWriter bs1 = z.AppendRaw(StringTable.GetMessage(25673), StringTable.GetMessage(28269) + this.GetCreationTicks());
            if (this.splitVertically)
            {
                HtmlWriter dt = z.BeginElement(StringTable.GetMessage(25664)).AppendBounds(0.0, (double)this.splitPosition, (double)num, (double)Math.Max(0, num2 - this.splitPosition)).EndElement();
            }
            else
            {
                z.BeginElement(StringTable.GetMessage(25664)).AppendBounds((double)this.splitPosition, 0.0, (double)Math.Max(0, num - this.splitPosition), (double)num2).EndElement();
            }
            HtmlWriter gr = z.EndElement();
            return z.ToString();
        }

        /// <summary>
        /// Two elements are emitted, each pointing at one half by a ticks-based id and carrying
        /// firstColor and secondColor respectively. Their ids are built from different messages
        /// than the ones used in GetCacheKey.
        /// </summary>
        internal override void Render(Canvas2 canvas, HtmlWriter writer, long ticks, string id)
        {
            int index = canvas.NextIndex(0);
            int num2 = canvas.NextIndex(index);
            HtmlWriter bs = writer.BeginElement(StringTable.GetMessage(17671)).AppendWrappedAttribute(StringTable.GetMessage(25690), StringTable.GetMessage(28276) + this.GetCreationTicks());
            canvas.WriteColor(writer, ticks, this.firstColor, id, 0);
            HtmlWriter ma = writer.EndElement();
            int num3 = canvas.NextIndex(index);
            HtmlWriter gr = writer.BeginElement(StringTable.GetMessage(17671)).AppendWrappedAttribute(StringTable.GetMessage(25690), StringTable.GetMessage(28285) + this.GetCreationTicks());
            canvas.WriteColor(writer, ticks, this.secondColor, id, 0);
            HtmlWriter bs1 = writer.EndElement();
        }
    }

    internal class PlainBlock : RenderNode
    {
        private int color;

        internal PlainBlock(int color, int unused)
        {
            this.color = color;
        }

        /// <summary>
        /// Only the fill color is written, with no element or definition of its own.
        /// </summary>
        internal override void Render(Canvas2 canvas, HtmlWriter writer, long ticks, string id)
        {
            canvas.WriteColor(writer, ticks, this.color, id, 0);
        }
    }

    internal class BitmapDecoder
    {
        private int width;
        private int height;
        private int[] pixels;

        internal BitmapDecoder()
        {
            this.width = 0;
            this.height = 0;
            this.pixels = null;
        }

        /// <summary>
        /// The byte offsets follow the BMP file and info header layout. The header is read as data
        /// offset at 10, header size at 14, width at 18, height at 22, bit count at 28 and used
        /// colors at 46. Inputs shorter than 50 bytes are rejected before any of these reads.
        /// </summary>
        internal bool Decode(byte[] data, bool withAlpha)
        {
            if ((data == null) || (data.Length < 0x32))
            {
                return false;
            }
            int dataOffset = ((data[10] | (data[11] << 8)) | (data[12] << 0x10)) | (data[13] << 0x18);
            // The color table starts right after the 14-byte file header and the info header,
            // whose size is stored at 14.
            long paletteOffset = ((long)(((data[14] | (data[15] << 8)) | (data[16] << 0x10)) | (data[17] << 0x18))) + 14;
            int imageWidth = ((data[18] | (data[19] << 8)) | (data[20] << 0x10)) | (data[21] << 0x18);
            int imageHeight = ((data[0x16] | (data[0x17] << 8)) | (data[0x18] << 0x10)) | (data[0x19] << 0x18);
            int bitsPerPixel = data[0x1c] | (data[0x1d] << 8);
            int colorCount = ((data[0x2e] | (data[0x2f] << 8)) | (data[0x30] << 0x10)) | (data[0x31] << 0x18);
            // Both dimensions must be between 1 and 1,000,000 and their product at most 1e9.
            // Negative heights, which BMP uses for top-down rows, are therefore rejected.
            if ((!MathUtil.IsInRange(1, imageWidth, 1000000) || !MathUtil.IsInRange(1, imageHeight, 1000000)) || (((long)imageWidth * (long)imageHeight) > 1000000000L))
            {
                return false;
            }
            // Rows are padded to 4 bytes. For example, width 3 at 24 bits is 9 bytes, padded to a
            // stride of 12. The last row only needs rowBytes, not a full stride, so the bounds
            // check counts (height - 1) strides plus rowBytes.
            long rowBytes = (((long)imageWidth * (long)bitsPerPixel) + 7) / 8;
            long longStride = ((rowBytes + 3) / 4) * 4;
            if ((dataOffset < 0) || ((((long)dataOffset) + (longStride * (imageHeight - 1)) + rowBytes) > data.Length))
            {
                return false;
            }
            int stride = (int)longStride;
            // A colorCount of zero means no palette. That is only acceptable for 16, 24 and 32
            // bits, since the indexed cases below fail without one.
            if ((colorCount < 0) || ((colorCount > 0) && ((paletteOffset < 0) || ((paletteOffset + (4L * colorCount)) > data.Length))))
            {
                return false;
            }
            int[] palette = null;
            if (colorCount > 0)
            {
                palette = new int[colorCount];
                for (int i = 0; i < colorCount; i++)
                {
                    int entry = (int)paletteOffset + (4 * i);
                    // Each 4-byte palette entry is blue, green, red, reserved. It is packed as
                    // 0xRRGGBB, with the fourth byte dropped.
                    palette[i] = (data[entry] | (data[entry + 1] << 8)) | (data[entry + 2] << 0x10);
                }
            }
            this.width = imageWidth;
            this.height = imageHeight;
            // The pixel buffer is reused and only grows. After a smaller image, GetPixels returns
            // an array longer than width * height. A failure after this point leaves width and
            // height set to the new image.
            int length = this.width * this.height;
            if ((this.pixels == null) || (length > this.pixels.Length))
            {
                this.pixels = new int[length];
            }
            for (int row = 0; row < this.height; row++)
            {
                int index = row * this.width;
                // BMP stores rows bottom-up, so output row 0 reads the last stored row.
                int offset = ((this.height - row) - 1) * stride;
                offset += dataOffset;
                switch (bitsPerPixel)
                {
                    case 1:
                    case 2:
                    case 4:
                        {
                            // Pixels are taken from the most significant bits first. On the first
                            // column shift is 0, so a byte is read and shift becomes 8 - bits. For
                            // 4 bits this gives the high nibble at shift 4, then the low nibble at
                            // shift 0, then a new byte.
                            int mask = (1 << bitsPerPixel) - 1;
                            int shift = 0;
                            byte current = 0;
                            for (int col = 0; col < this.width; col++)
                            {
                                if (shift <= 0)
                                {
                                    current = data[offset++];
                                    shift = 8 - bitsPerPixel;
                                }
                                else
                                {
                                    shift -= bitsPerPixel;
                                }
                                int paletteIndex = (current >> shift) & mask;
                                // An index beyond the palette fails the whole decode rather than
                                // skipping the pixel.
                                if ((palette == null) || (paletteIndex >= palette.Length))
                                {
                                    return false;
                                }
                                this.pixels[index++] = palette[paletteIndex];
                            }
                            break;
                        }

                    case 8:
                        for (int col = 0; col < this.width; col++)
                        {
                            int paletteIndex = data[offset++];
                            if ((palette == null) || (paletteIndex >= palette.Length))
                            {
                                return false;
                            }
                            this.pixels[index++] = palette[paletteIndex];
                        }
                        break;

                    case 0x18:
                        for (int col = 0; col < this.width; col++)
                        {
                            int value = data[offset++];
                            value |= data[offset++] << 8;
                            value |= data[offset++] << 0x10;
                            this.pixels[index++] = value;
                        }
                        break;

                    // Pixels are 5-5-5 with blue in the low bits. Each channel is widened to 8
                    // bits by repeating its top bits, so 31 becomes 248 | 7 = 255 and 0 stays 0.
                    case 0x10:
                        for (int col = 0; col < this.width; col++)
                        {
                            int value = data[offset++] | (data[offset++] << 8);
                            int blue = value & 0x1f;
                            blue = (blue << 3) | (blue >> 2);
                            int green = (value >> 5) & 0x1f;
                            green = (green << 3) | (green >> 2);
                            int red = (value >> 10) & 0x1f;
                            red = (red << 3) | (red >> 2);
                            this.pixels[index++] = ((red << 16) | (green << 8)) | blue;
                        }
                        break;

                    case 0x20:
                        for (int col = 0; col < this.width; col++)
                        {
                            int value = data[offset++];
                            value |= data[offset++] << 8;
                            value |= data[offset++] << 0x10;
                            if (withAlpha)
                            {
                                // When alpha is kept, the fourth byte is inverted into the top
                                // byte, so 255 is stored as 0 and 0 as 255. Otherwise it is
                                // skipped so the next pixel stays aligned.
                                value |= (data[offset++] ^ 0xff) << 0x18;
                            }
                            else
                            {
                                offset++;
                            }
                            this.pixels[index++] = value;
                        }
                        break;

                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The returned array is the decoder's own buffer, and a later Decode overwrites it.
        /// </summary>
        internal int[] GetPixels()
        {
            return this.pixels;
        }

        internal int GetWidth()
        {
            return this.width;
        }

        internal int GetHeight()
        {
            return this.height;
        }
    }
}
