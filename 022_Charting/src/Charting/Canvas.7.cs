/*
 * Keeps a packed pixel array where an entry whose top nine bits are all set (0xFF800000) is a
 * handle to sub-pixel coverage data rather than a colour, and provides the fills, text and blits
 * that draw into it. Bit 22 of a handle picks the pool: clear means a compact node in nodeData
 * (base colour, overlay colour, 16-bit cell mask), set means a full entry of 16 colours in
 * nodeColors, with the pool index in the low 22 bits. Each pool pairs with a stack of free indices
 * (colBuffer/bufferCursor, colOffsets/freeEntryCount) whose cursor counts the slots in use. Edge
 * code builds handles with AllocateNode and MergeNodes, and Flush later averages every handle back
 * into a plain colour.
 */
using System;

namespace Charting
{
    internal partial class Canvas
    {
        internal void Flush()
        {
            // Both cursors at zero means no handle is live, so the scan over every pixel can be
            // skipped.
            if (bufferCursor == 0 && freeEntryCount == 0)
                return;
            for (int i = Pixels.Length, j = 0; j < i; j++)
            {
                // Only pixels matching the handle tag are resolved; ReduceNode also returns the
                // slot to its free stack.
                if ((Pixels[j] & -8388608) == -8388608)
                    Pixels[j] = ReduceNode(Pixels[j]);
            }
        }

        private double ComputeWeight(double value)
        {
            // For example, a value of 1 or -1 gives 0.252, and 0 gives -0.124.
            return (0.376 * Math.Abs(value) - 0.124);
        }

        /// <summary>
        /// Samples the value at four points spaced step/4 apart, starting 1.5 quarter-steps above
        /// it, and turns each sample into a 4-bit thermometer code (0000, 0001, 0011, 0111 or 1111
        /// by threshold) placed in nibbles 0 to 3. For value 0 and step 0.4 the samples are 0.15,
        /// 0.05, -0.05 and -0.15, giving 7 | 48 | 768 | 4096 = 4919, a 16-cell mask with 8 bits
        /// set.
        /// </summary>
        private int ComputeRegionCode(double value, double step)
        {
            step /= 4;
            value += 1.5 * step;
            int i;
            if (value > 0.375)
                i = 15;
            else if (value < -0.375)
                i = 0;
            else if (value > 0.125)
                i = 7;
            else if (value < -0.125)
                i = 1;
            else
                i = 3;
            value -= step;
            if (value > 0.375)
                i |= 240;
            else if (value < -0.375)
                i |= 0;
            else if (value > 0.125)
                i |= 112;
            else if (value < -0.125)
                i |= 16;
            else
                i |= 48;
            value -= step;
            if (value > 0.375)
                i |= 3840;
            else if (value < -0.375)
                i |= 0;
            else if (value > 0.125)
                i |= 1792;
            else if (value < -0.125)
                i |= 256;
            else
                i |= 768;
            value -= step;
            if (value > 0.375)
                return i | 61440;
            if (value < -0.375)
                return i;
            if (value > 0.125)
                return i | 28672;
            if (value < -0.125)
                return i | 4096;
            return i | 12288;
        }

        private int AllocateNode(int baseColor, int color, int mask)
        {
            if (nodeData == null)
            {
                // The first use sizes the pool at one slot per 20 pixels, with at least 100, and
                // fills the free stack with indices 0 to n-1.
                int i = Math.Max(100, Width * Height / 20);
                colBuffer = new int[i];
                nodeData = new int[i * 3];
                for (int j = 0; j < i; j++)
                    colBuffer[j] = j;
            }
            // When the stack is exhausted the pool doubles, and the new slots get fresh indices
            // from the old length upward.
            if (bufferCursor == colBuffer.Length)
            {
                int k = colBuffer.Length * 2;
                nodeData = ImageMath.Resize(nodeData, k * 3);
                colBuffer = ImageMath.Resize(colBuffer, k);
                for (int m = bufferCursor; m < k; m++)
                    colBuffer[m] = m;
            }
            // A colour with a nonzero alpha byte is partly transparent, so it is blended over the
            // base before being stored.
            if ((color & -16777216) != 0)
                color = BlendColors(color, baseColor);
            int h;
            // Takes the next free index from the stack and advances the in-use count.
            bufferCursor = (h = bufferCursor) + 1;
            int n = colBuffer[h];
            int i1 = n * 3;
            nodeData[i1] = baseColor;
            nodeData[++i1] = color;
            nodeData[++i1] = mask;
            // Bit 22 stays clear, which marks the handle as a compact node.
            return -8388608 | n;
        }

        private int AllocateEntry(int baseColor, int color, int mask)
        {
            if (nodeColors == null)
            {
                // Full entries are costlier at 16 ints each, so the first pool holds one slot per
                // 50 pixels, with at least 100.
                int i = Math.Max(100, Width * Height / 50);
                colOffsets = new int[i];
                nodeColors = new int[i * 16];
                for (int j = 0; j < i; j++)
                    colOffsets[j] = j;
            }
            if (freeEntryCount == colOffsets.Length)
            {
                int k = colOffsets.Length * 2;
                nodeColors = ImageMath.Resize(nodeColors, k * 16);
                colOffsets = ImageMath.Resize(colOffsets, k);
                for (int m = freeEntryCount; m < k; m++)
                    colOffsets[m] = m;
            }
            int h;
            freeEntryCount = (h = freeEntryCount) + 1;
            int n = colOffsets[h];
            int i1 = n << 4;
            // Expands the mask into 16 cells: bit i chooses color for cell i, and a clear bit
            // chooses baseColor.
            for (int j1 = i1 + 16; i1 < j1; i1++)
            {
                nodeColors[i1] = ((mask & 1) == 0) ? baseColor : color;
                mask >>= 1;
            }
            // Bit 22 is set here, which marks the handle as a full entry.
            return -4194304 | n;
        }

        /// <summary>
        /// Pushes the index back onto its pool's free stack, so slots are reused last-in first-out;
        /// the stored data remains readable until the slot is handed out again.
        /// </summary>
        private void ReleaseNode(int node)
        {
            if ((node & 4194304) == 0)
            {
                int i = bufferCursor - 1;
                bufferCursor = i;
                colBuffer[i] = node & 4194303;
            }
            else
            {
                int i = freeEntryCount - 1;
                freeEntryCount = i;
                colOffsets[i] = node & 4194303;
            }
        }

        /// <summary>
        /// Paints color into the cells of mask inside an existing handle and returns the handle, a
        /// replacement handle, or a plain colour once the pixel collapses to one colour.
        /// </summary>
        private int MergeNodes(int node, int color, int mask)
        {
            if ((node & 4194304) == 0)
            {
                int h = (node & 4194303) * 3;
                int baseColor = nodeData[h];
                int overlay = nodeData[++h];
                int current = nodeData[++h];
                // The same cells are repainted, so only the overlay colour changes.
                if (current == mask)
                {
                    if ((color & -16777216) != 0)
                        color = BlendColors(color, overlay);
                    h--;
                    nodeData[h] = color;
                    return node;
                }
                // The new colour covers exactly the base cells; it then becomes the overlay, and
                // the old overlay moves into the base slot.
                if (current == (65535 & ~mask))
                {
                    if ((color & -16777216) != 0)
                        color = BlendColors(color, baseColor);
                    if (overlay == color)
                    {
                        ReleaseNode(node);
                        // Every cell now holds one colour, so the node is freed and the pixel
                        // becomes that colour.
                        return overlay;
                    }
                    if (ColorsAreClose(overlay, color))
                    {
                        ReleaseNode(node);
                        // Near-equal colours are merged into one colour weighted by how many cells
                        // the old overlay covered.
                        int bits = CountSetBits(current);
                        return MixColorsFast(overlay, bits, color);
                    }
                    nodeData[h] = mask;
                    h--;
                    nodeData[h] = color;
                    h--;
                    nodeData[h] = overlay;
                    return node;
                }
                // The new cells lie only in base cells, so they can join the overlay when the
                // colours match or nearly match, and the mixed overlay is weighted by both cell
                // counts.
                if ((current & mask) == 0)
                {
                    if ((color & -16777216) != 0)
                        color = BlendColors(color, baseColor);
                    if (overlay == color)
                    {
                        nodeData[h] = current | mask;
                        return node;
                    }
                    if (ColorsAreClose(overlay, color))
                    {
                        nodeData[h] = current | mask;
                        h--;
                        nodeData[h] = MixColors(overlay, CountSetBits(current), color, CountSetBits(mask));
                        return node;
                    }
                }
                // No compact form fits, so the three values are expanded into a full entry that
                // the loop below paints cell by cell.
                ReleaseNode(node);
                node = AllocateEntry(baseColor, overlay, current);
            }
            int n = (node & 4194303) << 4;
            int v = n + 16;
            if ((color & -16777216) != 0)
            {
                while (n < v)
                {
                    if ((mask & 1) != 0)
                        nodeColors[n] = BlendColors(color, nodeColors[n]);
                    n++;
                    mask >>= 1;
                }
            }
            else
            {
                while (n < v)
                {
                    if ((mask & 1) != 0)
                        nodeColors[n] = color;
                    n++;
                    mask >>= 1;
                }
            }
            return node;
        }

        private int ReduceNode(int node)
        {
            // Releasing first is harmless, as the slot's data is read right after and nothing
            // allocates in between.
            ReleaseNode(node);
            if ((node & 4194304) == 0)
            {
                node = (node & 4194303) * 3;
                int i = nodeData[node];
                int j = nodeData[++node];
                int k = CountSetBits(nodeData[++node]);
                // The compact node is reduced to a mix of its two colours weighted by the overlay
                // cell count.
                return MixColorsFast(j, k, i);
            }
            else
            {
                int i = 0, j = 0;
                node = (node & 4194303) << 4;
                for (int k = node + 16; node < k; node++)
                {
                    int l = nodeColors[node];
                    // The high and low channel pairs are summed in separate 16-bit lanes; 16 × 255
                    // = 4080 cannot overflow a lane.
                    i += l >> 8 & 16711935;
                    j += l & 16711935;
                }
                int l1;
                // Adding 8 per lane rounds, the 0x0FF00FF0 mask divides each sum by 16, and the
                // shifts put the channels back in place. Eight cells of 0x00FF0000 and eight of 0
                // give (2040 + 8) / 16 = 128, i.e. 0x00800000. A fully transparent result is
                // normalised to -16777216.
                return ((l1 = (i + 524296 & 267390960) << 4 | (j + 524296 & 267390960) >> 4) & -16777216) == -16777216 ? -16777216 : l1;
            }
        }

        /// <summary>
        /// Blends color over the stored colours but leaves the mask alone, so the coverage layout
        /// is kept.
        /// </summary>
        private void RemapNodeChildren(int node, int color)
        {
            if ((node & 4194304) == 0)
            {
                node = (node & 4194303) * 3;
                nodeData[node] = BlendColors(color, nodeData[node]);
                node++;
                nodeData[node] = BlendColors(color, nodeData[node]);
            }
            else
            {
                node = (node & 4194303) << 4;
                for (int i = node + 16; node < i; node++)
                    nodeColors[node] = BlendColors(color, nodeColors[node]);
            }
        }

        private int CountSetBits(int value)
        {
            // Counts bits in parallel by pairs, nibbles and then bytes, and the multiply adds the
            // four byte counts into the top byte; 4919 gives 8.
            uint i = (uint)value;
            i -= (i >> 1) & 1431655765U;
            i = ((i & 858993459U) + ((i >> 2) & 858993459U));
            i = (i + (i >> 4)) & 252645135U;
            return (int)((i * 16843009U) >> 24);
        }

        internal void SetPixel(int x, int y, int color, int border)
        {
            int i = y * Width + x;
            // Short-circuit order means Pixels[i] is read only after the point passes the clip
            // test; a fully transparent colour, or a seed that is already the fill or border
            // colour, starts no fill.
            if (y >= clipTop && y <= clipBottom && x >= clipLeft && x <= clipRight && color != -16777216 && Pixels[i] != color && Pixels[i] != border)
                BoundaryFill(x, y, color, border);
        }

        internal void BlendPixel2(int x, int y, int color)
        {
            int i = y * Width + x;
            // The seed's present colour is passed as the one the flood fill replaces.
            if (y >= clipTop && y <= clipBottom && x >= clipLeft && x <= clipRight && color != -16777216 && Pixels[i] != color)
                FloodFill(x, y, color, Pixels[i]);
        }

        internal void DrawText(string fontName, double size, int style, int color, int x, int y, string text)
        {
            if (text == null || text.Length == 0 || color == -16777216)
                return;
            if (fontName == null)
                fontName = StringTable.GetMessage(21130);
            if ((style & 1) != 0)
                fontName += StringTable.GetMessage(21231);
            if ((style & 2) != 0)
                fontName += StringTable.GetMessage(21242);
            // Pixel size is converted to points at 72 per 96 pixels, so 16 pixels opens a 12-point
            // font.
            ResourceNode font = ResourceLoader.Open(fontName, 0, size * 72d / 96d, size * 72d / 96d, 0d);

            int i = GetGlyphMode();
            int j = 0;
            double a = 0;
            while (j < text.Length)
            {
                // Text is walked in text elements; an element that ImageMath marks as complex is
                // cut back to its first char, and the rest of it is taken on later passes.
                string str = System.Globalization.StringInfo.GetNextTextElement(text, j);
                if (ImageMath.IsComplexElement(str))
                {
                    char value = text[j];
                    j++;
                    str = value.ToString();
                }
                else
                {
                    j += str.Length;
                    if (j < text.Length && text[j] == 3635)
                        str += text[j++];
                    // A run of characters in the range 1424 to 2303 is gathered into one string,
                    // so the font looks it up as a whole.
                    if (ImageMath.InRange(1424, str[str.Length - 1], 2303))
                    {
                        while (j < text.Length && ImageMath.InRange(1424, text[j], 2303))
                            str += text[j++];
                    }
                }
                ResourceEntry glyph = font.Find(str, i);
                int k = color >> 24 & 255;
                if (glyph != null)
                {
                    int m = ((int)ImageMath.Round(a) + glyph.Stride);
                    int n = -glyph.FrameCount;
                    // Checksum 5 glyphs store three coverage bytes per pixel, and the others store
                    // one.
                    int o = (glyph.Checksum == 5) ? 3 : 1;
                    for (int p = 0; p < glyph.Version; p++)
                    {
                        // The index starts one step before the row, because it is advanced before
                        // each read.
                        int l1 = (p * glyph.Flags - 1) * o;
                        for (int q = 0; q < glyph.Flags; q++)
                        {
                            int i2 = x + q + m;
                            int j2 = y + p + n;
                            l1 += o;
                            int k2 = glyph.Payload[l1] & 255;
                            if (o == 3)
                                k2 = k2 << 16 | (glyph.Payload[l1 + 1] & 255) << 8 | glyph.Payload[l1 + 2] & 255;
                            switch (k2)
                            {
                                case 0:
                                    continue;
                                // Full coverage is plotted directly; for three-byte coverage this
                                // is done only when the colour's alpha byte is zero.
                                case 255:
                                    PlotPixel(i2, j2, color);
                                    continue;
                                case 16777215:
                                    if (k == 0)
                                    {
                                        PlotPixel(i2, j2, color);
                                        continue;
                                    }
                                    break;
                            }
                            switch (glyph.Checksum)
                            {
                                case 4:
                                    BlendCoverage(i2, j2, color, k2 << 16 | k2 << 8 | k2);
                                    continue;
                                case 5:
                                    BlendCoverage(i2, j2, color, k2);
                                    continue;
                            }
                            // Other glyphs get coverage cut to eight levels: 100 becomes 95, and
                            // 10 becomes -1, which is clamped to 0.
                            k2 = (k2 + 1) / 32 * 32 - 1;
                            if (k2 < 0)
                                k2 = 0;
                            int num = ResolveColor(color, i2, j2);
                            // Combines the pixel colour's transparency with coverage; an alpha of
                            // 0 at coverage 95 gives (65025 - 255 × 95) / 255 = 160, and a result
                            // of 255 or more draws nothing.
                            int num2 = (65025 - (255 - (num >> 24 & 255)) * k2) / 255;
                            if (num2 < 255)
                                PlotPixel(i2, j2, num2 << 24 | (num & 16777215));
                        }
                    }
                    // The pen advances only for glyphs that were found, and its fractional
                    // position is rounded only when a glyph is placed.
                    a += glyph.OffsetX;
                }
            }
        }

        internal void DrawCanvas(Canvas source, int x, int y, int width, int height, int alpha)
        {
            // An alpha of 255 or more is fully transparent, so nothing is drawn.
            if (source == null || alpha >= 255)
                return;
            // Equal sizes are copied directly, while other sizes are resampled into a clear
            // canvas first, so both are blended with alpha.
            if (source.Width == width && source.Height == height)
                BlitPixels(source.Pixels, source.Width, x, y, alpha);
            else
            {
                Canvas scaled = new Canvas(pixelConverter, null);
                // The scaled copy starts fully transparent, so pixels the resampling doesn't reach
                // add nothing.
                scaled.SetSize(width, height, -16777216);
                source.ApplyKernel(scaled, 0, 0, width, height, 1, 1d);
                BlitPixels(scaled.Pixels, scaled.Width, x, y, alpha);
            }
        }

        internal void DrawPixels(int[] pixels, int width, int x, int y)
        {
            // Alpha 0 copies the pixels at full strength.
            BlitPixels(pixels, width, x, y, 0);
        }

        /// <summary>
        /// The drawing is left to the source, which places itself on this canvas at the given
        /// offset and scale.
        /// </summary>
        internal void BlitCanvas(Canvas source, double x, double y, double scale)
        {
            if (source != null)
                source.DrawOnto(this, x, y, scale);
        }
    }
}
