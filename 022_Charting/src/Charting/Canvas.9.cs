/*
 * Draws into a canvas's pixel array. Most fill methods pack their arguments into a sampler or
 * operation object and pass it with the target to ApplySampler, converting coordinates to fixed
 * point first where noted. Quantize reduces the pixels to a palette of at most 256 colors.
 * SaveSnapshot and ToggleSnapshot keep a second pixel buffer in sampleRow, with its width and
 * height in sampleEnd and sampleStep. The private helpers treat the top byte of a color as
 * transparency, 0 opaque and 0xff clear. They blend colors, with gamma tables cached per GetGamma
 * value, and fill polygons from edge segments.
 */
namespace Charting
{
    using System;

    internal partial class Canvas
    {
        internal int ApplyTint(int target, int firstColor, int secondColor)
        {
            return this.ApplySampler(target, new PatternSampler(firstColor, secondColor));
        }

        internal void ApplyOperationToArray(int target, int[] pattern, int tileWidth, int tileHeight, int offsetX, int offsetY)
        {
            this.ApplySampler(target, new GradientOperation(pattern, tileWidth, tileHeight, offsetX, offsetY));
        }

        internal void ApplyOperationToFile(int target, string source, int offsetX, int offsetY)
        {
            int width;
            // ParsePattern returns the pixels and reports the row width through the out parameter.
            int[] pattern = this.pixelConverter.ParsePattern(source, out width);
            int height;
            // Height is derived by integer division, e.g. 12 pixels at width 4 gives height 3. A
            // null pattern or zero width gives height 0, which avoids dividing by zero.
            if (pattern != null && width > 0)
            {
                height = pattern.Length / width;
            }
            else
            {
                height = 0;
            }
            this.ApplyOperationToArray(target, pattern, width, height, offsetX, offsetY);
        }

        internal int ApplyBoolOperation(int target, bool invert, int threshold, int firstValue, int secondValue)
        {
            return this.ApplySampler(target, new ShadeOperation(invert, threshold, firstValue, secondValue));
        }

        private int ApplyIndexedOperation(int target, int startX, int startY, int endX, int endY, int startColor, int endColor, bool repeat)
        {
            // Stops are (position, color) pairs. Positions 0 and 0x100 stretch the two colors
            // across the full range.
            int[] stops = new int[] { 0, startColor, 0x100, endColor };
            this.ApplyGradient(target, startX, startY, endX, endY, stops, repeat);
            return target;
        }

        internal void ApplyGradient(int target, double startX, double startY, double endX, double endY, int[] stops, bool repeat)
        {
            // Coordinates are converted with ImageMath.ToFixed and truncated to int before the
            // gradient objects receive them.
            int fixedStartX = (int) ImageMath.ToFixed(startX);
            int fixedStartY = (int) ImageMath.ToFixed(startY);
            int fixedEndX = (int) ImageMath.ToFixed(endX);
            int fixedEndY = (int) ImageMath.ToFixed(endY);
            // With more than two stops and a last position past 0x100, ClampedOperation is used.
            // For {0,c1, 0x80,c2, 0x200,c3}, length 6 and stops[4] = 0x200 select it, while
            // two-stop arrays always go to LinearGradient.
            if ((stops.Length > 4) && (stops[stops.Length - 2] > 0x100))
            {
                this.ApplySampler(target, new ClampedOperation(fixedStartX, fixedStartY, fixedEndX, fixedEndY, stops, repeat));
            }
            else
            {
                this.ApplySampler(target, new LinearGradient(fixedStartX, fixedStartY, fixedEndX, fixedEndY, stops, repeat));
            }
        }

        internal void ApplyRadialGradient(int target, int centerX, int centerY, int radiusX, int radiusY, int[] stops, bool repeat)
        {
            // Same stop rule as ApplyGradient: more than two stops ending beyond 0x100 selects
            // BorderOperation, otherwise KernelOperation.
            if ((stops.Length > 4) && (stops[stops.Length - 2] > 0x100))
            {
                this.ApplySampler(target, new BorderOperation(stops, centerX, centerY, radiusX, radiusY, repeat));
            }
            else
            {
                this.ApplySampler(target, new KernelOperation(stops, centerX, centerY, radiusX, radiusY, repeat));
            }
        }

        internal void ApplyShade(int target, double centerX, double centerY, double startAngle, double endAngle, double extentX, double extentY, int[] palette)
        {
            int result = this.ApplySampler(target, new AngularGradient(palette, centerX, centerY, startAngle, endAngle));
        }

        internal void ApplyCompositeArray(int target, int[] source, int sourceWidth, double scaleX, double scaleY, double originX, double originY, bool smooth)
        {
            int fixedOriginX = (int) ImageMath.ToFixed(originX);
            int fixedOriginY = (int) ImageMath.ToFixed(originY);
            // The canvas passes itself so the operation can read its pixels. The scale stays a
            // double while the origin is fixed point.
            this.ApplySampler(target, new SubdivideOperation(this, source, null, sourceWidth, scaleX, scaleY, fixedOriginX, fixedOriginY));
        }

        internal void ApplyCompositeOperation(int target, int[] source, int sourceWidth, double left, double top, double right, double bottom, bool smooth)
        {
            int fixedLeft = (int) ImageMath.ToFixed(left);
            int fixedTop = (int) ImageMath.ToFixed(top);
            int fixedRight = (int) ImageMath.ToFixed(right);
            int fixedBottom = (int) ImageMath.ToFixed(bottom);
            int result = this.ApplySampler(target, new SubdivideOperation(this, source, null, sourceWidth, fixedLeft, fixedTop, fixedRight, fixedBottom, false));
        }

        internal void ApplyMaskedOperation(int target, int[] source, int sourceWidth, int sourceHeight, int offsetX, int offsetY, int mode)
        {
            this.ApplySampler(target, new CompositeOperation(this, source, null, sourceWidth, sourceHeight, offsetX, offsetY, mode));
        }

        internal void ApplyBlendOperation(int target, int radius, int strength)
        {
            int result = this.ApplySampler(target, new BlendOperation(this, radius, strength));
        }

        internal int Quantize(int colorCount, bool grayscale)
        {
            // ImageMath.Clamp bounds the count with 2 and 0x100, because the palette has 256
            // entries and each index is stored in a byte.
            colorCount = ImageMath.Clamp(2, colorCount, 0x100);
            int index;
            int value;
            if (grayscale)
            {
                for (index = 0; index < (this.Width * this.Height); index++)
                {
                    value = this.Pixels[index];
                    // Averages red, green and blue and drops the top byte. For 0x00306090,
                    // (0x30+0x60+0x90)/3 = 0x60, so the pixel becomes 0x606060.
                    value = (((value >> 0x10) & 0xff) + ((value >> 8) & 0xff) + (value & 0xff)) / 3;
                    this.Pixels[index] = ((value << 0x10) + (value << 8)) + value;
                }
            }
            // Every pixel is added to the octree before any mapping, so the palette reflects the
            // whole image.
            OctreeQuantizer quantizer = new OctreeQuantizer(colorCount, 0);
            for (int pixel = 0; pixel < (this.Width * this.Height); pixel++)
            {
                quantizer.AddColor(this.Pixels[pixel]);
            }
            int[] palette = new int[0x100];
            byte[] indices = new byte[this.Width * this.Height];
            // MapToPalette fills the palette and one index per pixel. Its returned count of used
            // entries is Quantize's result.
            int used = this.MapToPalette(quantizer, palette, indices, -1);
            int total = this.Width * this.Height;
            for (int pixel = 0; pixel < total; pixel++)
            {
                this.Pixels[pixel] = palette[indices[pixel] & 0xff];
            }
            return used;
        }

        internal void SaveSnapshot()
        {
            // The backup array is reused when its length matches, avoiding a new allocation. It is
            // cloned only when it is missing or a different size.
            if (this.Pixels == null)
            {
                this.sampleRow = null;
            }
            else if ((this.sampleRow == null) || (this.Pixels.Length != this.sampleRow.Length))
            {
                this.sampleRow = (int[]) this.Pixels.Clone();
            }
            else
            {
                this.Pixels.CopyTo(this.sampleRow, 0);
            }
            // sampleEnd and sampleStep hold the saved width and height, and ToggleSnapshot reads
            // them back.
            this.sampleEnd = this.Width;
            this.sampleStep = this.Height;
            this.SetRegion(0, 0, this.Width - 1, this.Height - 1);
        }

        internal void ToggleSnapshot(bool restore)
        {
            // Restoring copies the backup into Pixels and leaves it intact, so the same snapshot
            // can be restored repeatedly.
            if (restore)
            {
                if (this.sampleRow == null)
                {
                    this.Pixels = null;
                }
                else if ((this.Pixels == null) || (this.Pixels.Length != this.sampleRow.Length))
                {
                    this.Pixels = (int[]) this.sampleRow.Clone();
                }
                else
                {
                    this.sampleRow.CopyTo(this.Pixels, 0);
                }
                this.Width = this.sampleEnd;
                this.Height = this.sampleStep;
            }
            else
            {
                // The non-restoring branch exchanges the buffers and sizes by reference, so two
                // calls in a row return to the starting state.
                ImageMath.Swap(ref this.Width, ref this.sampleEnd);
                ImageMath.Swap(ref this.Height, ref this.sampleStep);
                int[] current = this.Pixels;
                this.Pixels = this.sampleRow;
                this.sampleRow = current;
            }
            this.SetRegion(0, 0, this.Width - 1, this.Height - 1);
        }

        private int BlendColors(int background, int color, int x, int y)
        {
            // The color is resolved for this pixel position before the alpha tests, so they see
            // the resolved value.
            color = this.ResolveColor(color, x, y);
            int backgroundAlpha = (background >> 0x18) & 0xff;
            int colorAlpha = (color >> 0x18) & 0xff;
            // A fully opaque new color, or a fully transparent background, yields the new color
            // unchanged. A fully transparent new color keeps the background.
            if ((colorAlpha == 0) || (backgroundAlpha == 0xff))
            {
                return color;
            }
            if (colorAlpha == 0xff)
            {
                return background;
            }
            if (backgroundAlpha == 0)
            {
                // Raising alphas of 0x80 and above moves the weights toward a 0..256 scale, so the
                // >> 8 below divides exactly. For example, 0x80 becomes 0x81, weighting the color
                // 0x7f and the background 0x81.
                if (colorAlpha >= 0x80)
                {
                    colorAlpha++;
                }
                int redBlue = ((0x100 - colorAlpha) * (color & 0xff00ff)) + (colorAlpha * (background & 0xff00ff));
                int green = ((0x100 - colorAlpha) * (color & 0xff00)) + (colorAlpha * (background & 0xff00));
                // Red and blue are mixed together in one packed int. Adding 0x800080 rounds both
                // halves before the shift, and the result has a zero top byte, meaning opaque.
                return ((((redBlue + 0x800080) >> 8) & 0xff00ff) | (((green + 0x8000) >> 8) & 0xff00));
            }
            int colorWeight = 0xff * (0xff - colorAlpha);
            int backgroundWeight = (0xff - backgroundAlpha) * colorAlpha;
            int combined = colorAlpha * backgroundAlpha;
            // 0xfe01 is 255*255, and 255*(255-ca) + (255-ba)*ca expands to 65025 - ca*ba, so the
            // divisor is the sum of both weights. It cannot be zero because ca == 0xff has already
            // returned.
            int divisor = 0xfe01 - combined;
            return ((combined / 0xff) << 0x18)
                | ((((((background >> 0x10) & 0xff) * backgroundWeight) + (((color >> 0x10) & 0xff) * colorWeight)) / divisor) << 0x10)
                | ((((((background >> 8) & 0xff) * backgroundWeight) + (((color >> 8) & 0xff) * colorWeight)) / divisor) << 8)
                | ((((background & 0xff) * backgroundWeight) + ((color & 0xff) * colorWeight)) / divisor);
        }

        private int BlendWithAlpha(int background, int color, int mask)
        {
            // maskAlpha is the color's opacity, 255 minus its top byte. It scales the per-channel
            // mask values below.
            int maskAlpha = 0xff - ((color >> 0x18) & 0xff);
            int red = (mask >> 0x10) & 0xff;
            int green = (mask >> 8) & 0xff;
            int blue = mask & 0xff;
            if (maskAlpha != 0xff)
            {
                red = (maskAlpha * red) / 0xff;
                green = (maskAlpha * green) / 0xff;
                blue = (maskAlpha * blue) / 0xff;
            }
            // Green counts twice and +2 rounds the divide by 4. A full 0xffffff mask with an
            // opaque color gives 255 - 1022/4 = 0, meaning fully opaque.
            int coverage = 0xff - (((red + (green * 2)) + blue + 2) / 4);
            int backgroundOpacity = 0xff - ((background >> 0x18) & 0xff);
            // A background opacity of 0 means a fully transparent background. If the mask also
            // covers nothing, the result is -16777216 (0xFF000000), fully transparent.
            if ((backgroundOpacity == 0) || (coverage == 0))
            {
                if (coverage != 0xff)
                {
                    return ((coverage << 0x18) | (color & 0xffffff));
                }
                return -16777216;
            }
            // Over an opaque background each channel is mixed by its own mask value, and the
            // result's top byte is 0, meaning opaque.
            if (backgroundOpacity == 0xff)
            {
                int opaqueRed = this.InterpolateGamma((background >> 0x10) & 0xff, (color >> 0x10) & 0xff, 0xff - red, red);
                int opaqueGreen = this.InterpolateGamma((background >> 8) & 0xff, (color >> 8) & 0xff, 0xff - green, green);
                int opaqueBlue = this.InterpolateGamma(background & 0xff, color & 0xff, 0xff - blue, blue);
                return ((((opaqueRed << 0x10) | (opaqueGreen << 8)) | opaqueBlue));
            }
            // The result's transparency is the background's transparency scaled by the uncovered
            // part.
            int alpha = ((0xff - backgroundOpacity) * coverage) / 0xff;
            if (alpha == 0xff)
            {
                return -16777216;
            }
            // The background weight includes its opacity, and both weights cannot be zero here,
            // since backgroundOpacity is above 0.
            int resultRed = this.InterpolateGamma((background >> 0x10) & 0xff, (color >> 0x10) & 0xff, backgroundOpacity * (0xff - red), 0xff * red);
            int resultGreen = this.InterpolateGamma((background >> 8) & 0xff, (color >> 8) & 0xff, backgroundOpacity * (0xff - green), 0xff * green);
            int resultBlue = this.InterpolateGamma(background & 0xff, color & 0xff, backgroundOpacity * (0xff - blue), 0xff * blue);
            return (((((alpha << 0x18) | (resultRed << 0x10)) | (resultGreen << 8)) | resultBlue));
        }

        private int InterpolateGamma(int first, int second, int firstWeight, int secondWeight)
        {
            this.EnsureGammaTables();
            byte[] forward = this.gammaTable;
            byte[] inverse = this.inverseGammaTable;
            // Inputs must be 0..255. Both values are moved to linear light, averaged by weight,
            // then mapped back, so the weights must not sum to zero.
            return inverse[((forward[first] * firstWeight) + (forward[second] * secondWeight)) / (firstWeight + secondWeight)];
        }

        private void EnsureGammaTables()
        {
            int gamma = this.GetGamma();
            // Tables are rebuilt only when GetGamma changes. A value of 220 gives exponent 2.2
            // forward and 1/2.2 inverse.
            if ((this.gammaTable == null) || (this.cacheLimit != gamma))
            {
                this.cacheLimit = gamma;
                this.gammaTable = this.BuildGammaTable(this.cacheLimit / 100.0);
                this.inverseGammaTable = this.BuildGammaTable(100.0 / this.cacheLimit);
            }
        }

        private byte[] BuildGammaTable(double exponent)
        {
            byte[] table = new byte[0x100];
            for (int index = 0; index < 0x100; index++)
            {
                // The endpoints stay at 0 and 255. With exponent 2.2, index 128 gives
                // round(0.502^2.2*255) = 56.
                table[index] = (byte) Math.Round((Math.Pow(index / 255.0, exponent) * 255));
            }
            return table;
        }

        private void QuantizeBoxes(Segment[] segments, int count, int color, bool skipFirstRow, bool keepOutline)
        {
            // More than 20 segments go to FillSegments. Smaller sets use the scanline loop below.
            if (count > 20)
            {
                this.FillSegments(segments, count, color, skipFirstRow, keepOutline);
            }
            else
            {
                // 0xFF000000 is fully transparent in this convention, so the fill is skipped and
                // only the outline step may run.
                if (color != -16777216)
                {
                    int top = (int) segments[0].MinY();
                    int bottom = (int) segments[0].MaxY();
                    for (int index = 1; index < count; index++)
                    {
                        // Rows come from the segments' extents. The first segment's range is
                        // truncated, while the others use ceiling and floor to stay inside their
                        // spans.
                        top = Math.Min(top, (int) Math.Ceiling(segments[index].MinY()));
                        bottom = Math.Max(bottom, (int) Math.Floor(segments[index].MaxY()));
                    }
                    // The rows are clipped to clipTop and clipBottom. skipFirstRow starts one row
                    // lower.
                    top = Math.Max(this.clipTop, top + (skipFirstRow ? 1 : 0));
                    bottom = Math.Min(this.clipBottom, bottom);
                    // Each segment crosses a row at most once, so count entries are always enough.
                    Segment.ColorEntry[] crossings = new Segment.ColorEntry[count];
                    for (int y = top; y <= bottom; y++)
                    {
                        int found = 0;
                        for (int index = 0; index < count; index++)
                        {
                            if (segments[index].CoversY(y))
                            {
                                crossings[found++] = segments[index].Intersect(y);
                            }
                        }
                        // Sorted crossings are filled in consecutive pairs, an even-odd rule where
                        // the first and second are inside, the third and fourth are inside, and so
                        // on.
                        Array.Sort<Segment.ColorEntry>(crossings, 0, found);
                        for (int index = 1; index < found; index += 2)
                        {
                            this.FillBetween(y, crossings[index - 1], crossings[index], color, skipFirstRow);
                        }
                    }
                }
                // Unless the outline is kept, each segment is also drawn onto the canvas after the
                // fill.
                if (!keepOutline)
                {
                    for (int index = 0; index < count; index++)
                    {
                        segments[index].Rasterize(this);
                    }
                }
            }
        }
    }
}
