/*
 * Composites pixels on a canvas whose ints carry RGB in the low 24 bits and, in the top byte, a
 * transparency level where 0 is opaque and 255 is skipped. BlitPixels and CopyRotatedTo move
 * pixels between arrays and canvases. The Draw methods turn a transform into a projection object
 * and hand it to ResampleRegion with the same color, mode and opacity. ToBitmap exports Pixels as
 * an image. Colors whose top nine bits are all set act as references into a slot table that
 * RegisterSlot fills and FindNode and ResolveColor read, with lookups falling back to a parent
 * canvas.
 */
using System;
using System.IO;
using System.Drawing;

namespace Charting
{
    internal partial class Canvas
    {
        /// <summary>
        /// Draws a row-major source array at (x, y), keeping only pixels inside the inclusive clip
        /// rectangle; the top byte of each pixel chooses between skipping, a direct write or a
        /// blend.
        /// </summary>
        private void BlitPixels(
            int[] source,
            int sourceWidth,
            int x,
            int y,
            int transparency)
        {
            // A source shorter than one row or a non-positive width draws nothing.
            if (MathUtil.GetLength(source) < sourceWidth ||
                sourceWidth <= 0)
            {
                return;
            }
            // Integer division drops any trailing partial row.
            int sourceHeight = source.Length / sourceWidth;
            // The loop bounds are clipped in source coordinates, and clipRight and clipBottom are
            // inclusive. With x=5, clipLeft=0, clipRight=9 and sourceWidth=10, the columns run
            // from 0 to 4 and land on targets 5 to 9.
            int startX = Math.Max(clipLeft - x, 0);
            int startY = Math.Max(clipTop - y, 0);
            int endX = Math.Min(sourceWidth, clipRight - x + 1);
            int endY = Math.Min(sourceHeight, clipBottom - y + 1);
            for (int row = startY; row < endY; row++)
            {
                int sourceOffset = row * sourceWidth;
                int targetOffset = (y + row) * Width + x;
                for (int column = startX; column < endX; column++)
                {
                    int color = source[sourceOffset + column];
                    // Transparency combines with the pixel's own level as 255-(255-a)*(255-t)/255.
                    // With a=0 and t=128 this gives 255-255*127/255=128.
                    if (transparency > 0)
                    {
                        var colorAlpha = color >> 24 & 255;
                        colorAlpha = 255 - (255 - colorAlpha) * (255 - transparency) / 255;
                        color = color & 16777215 | colorAlpha << 24;
                    }
                    int alphaBits = color & -16777216;
                    // A top byte of 255 means fully transparent, so the pixel is skipped.
                    if (alphaBits != -16777216)
                    {
                        if (alphaBits == 0)
                        {
                            Pixels[targetOffset + column] = color;
                        }
                        else
                        {
                            // A partly transparent pixel is blended with the existing target
                            // pixel, and the blend receives the absolute target coordinates.
                            Pixels[targetOffset + column] = this.BlendColors(Pixels[targetOffset + column], color, x + column, y + row);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws this canvas onto target rotated by angle about (x, y). Angles within 0.1 of a
        /// right angle use exact integer loops, and any other angle samples the source per target
        /// pixel.
        /// </summary>
        private void CopyRotatedTo(
            Canvas target,
            double x,
            double y,
            double angle)
        {
            // Use the fast path for multiples of 90 degrees
            angle = MathUtil.Modulo(angle, 360);
            if (Math.Abs(angle - 0) < 0.1)
            {
                // In each fast path the start and end bounds keep every written target coordinate
                // between 0 and the target size minus 1, so SetPixel never gets an out-of-range
                // pixel.
                int offsetX = (int)MathUtil.Round(x);
                int offsetY = (int)MathUtil.Round(y);
                int startX = Math.Max(0, -offsetX);
                int endX = Math.Min(Width, target.GetWidth() - offsetX);
                int startY = Math.Max(0, -offsetY);
                int endY = Math.Min(Height, target.GetHeight() - offsetY);
                for (int row = startY; row < endY; row++)
                {
                    int rowOffset = row * Width;
                    for (int column = startX; column < endX; column++)
                    {
                        target.SetPixel(offsetX + column, offsetY + row, Pixels[rowOffset + column]);
                    }
                }
            }
            else if (Math.Abs(angle - 180) < 0.1)
            {
                int offsetX = (int)MathUtil.Round(x);
                int offsetY = (int)MathUtil.Round(y);
                // For 180 degrees the source pixel (column, row) goes to (offsetX-column,
                // offsetY-row). The start bound stops the target x from exceeding targetWidth-1,
                // and the end bound stops it from going below 0.
                int startX = Math.Max(0, offsetX - target.GetWidth() + 1);
                int endX = Math.Min(Width, offsetX + 1);
                int startY = Math.Max(0, offsetY - target.GetHeight() + 1);
                int endY = Math.Min(Height, offsetY + 1);
                for (int row = startY; row < endY; row++)
                {
                    int rowOffset = row * Width;
                    for (int column = startX; column < endX; column++)
                    {
                        target.SetPixel(offsetX - column, offsetY - row, Pixels[rowOffset + column]);
                    }
                }
            }
            else if (Math.Abs(angle - 90) < 0.1)
            {
                int offsetX = (int)MathUtil.Round(x);
                int offsetY = (int)MathUtil.Round(y);
                // For 90 degrees the source pixel (column, row) goes to (offsetX+row,
                // offsetY-column), so the column range is limited by the target height and the row
                // range by the target width.
                int startX = Math.Max(0, offsetY - target.GetHeight() + 1);
                int endX = Math.Min(Width, offsetY + 1);
                int startY = Math.Max(0, -offsetX);
                int endY = Math.Min(Height, target.GetWidth() - offsetX);
                for (int row = startY; row < endY; row++)
                {
                    int rowOffset = row * Width;
                    for (int column = startX; column < endX; column++)
                    {
                        target.SetPixel(offsetX + row, offsetY - column, Pixels[rowOffset + column]);
                    }
                }
            }
            else if (Math.Abs(angle - 270) < 0.1)
            {
                int offsetX = (int)MathUtil.Round(x);
                int offsetY = (int)MathUtil.Round(y);
                // For 270 degrees the source pixel (column, row) goes to (offsetX-row,
                // offsetY+column), which is the mirror of the 90 degree case.
                int startX = Math.Max(0, -offsetY);
                int endX = Math.Min(Width, target.GetHeight() - offsetY);
                int startY = Math.Max(0, offsetX - target.GetWidth() + 1);
                int endY = Math.Min(Height, offsetX + 1);
                for (int row = startY; row < endY; row++)
                {
                    int rowOffset = row * Width;
                    for (int column = startX; column < endX; column++)
                    {
                        target.SetPixel(offsetX - row, offsetY + column, Pixels[rowOffset + column]);
                    }
                }
            }
            else
            {
                double radians = MathUtil.ToRadians(angle); // Convert to radian
                double cos = Math.Cos(radians);
                double sin = Math.Sin(radians);
                double originX = x;
                double originY = y;
                double left, top;

                // Picks the top-left corner of the rotated image's bounding box, and the formula
                // for it depends on which quadrant the angle lies in.
                if (angle <= 90)
                {
                    left = originX;
                    top = originY - this.Width * sin;
                }
                else if (angle <= 180)
                {
                    left = originX + this.Width * cos;
                    top = originY - this.Width * sin + this.Height * cos;
                }
                else if (angle <= 270)
                {
                    left = originX + this.Width * cos + this.Height * sin;
                    top = originY + this.Height * cos;
                }
                else
                {
                    left = originX + this.Height * sin;
                    top = originY;
                }

                // Inverse rotation maps each target pixel back to the source:
                // sourceX=cos(tx-x)-sin(ty-y) and sourceY=sin(tx-x)+cos(ty-y).
                double m00 = cos;
                double m01 = -sin;
                double m02 = -originX * cos + originY * sin;
                double m10 = sin;
                double m11 = cos;
                double m12 = -originX * sin - originY * cos;

                int minX = (int)MathUtil.Round(left);
                int minY = (int)MathUtil.Round(top);
                // The bounding box extent is |W cos|+|H sin| wide. At 45 degrees with W=H=10 that
                // is ceil(14.14)=15 pixels. The box is clamped only at the target's right and
                // bottom edges.
                int maxX = Math.Min(minX + (int)Math.Ceiling(Math.Abs(Width * cos) + Math.Abs(Height * sin)), target.GetWidth() - 1);
                for (int maxY = Math.Min(minY + (int)Math.Ceiling(Math.Abs(Height * cos) + Math.Abs(Width * sin)), target.GetHeight() - 1), targetY = minY; targetY <= maxY; targetY++)
                {
                    for (int targetX = minX; targetX <= maxX; targetX++)
                    {
                        double sourceX = m00 * targetX + m01 * targetY + m02;
                        double sourceY = m10 * targetX + m11 * targetY + m12;
                        target.SetPixel(targetX, targetY, this.SamplePixel(sourceX, sourceY, 1, 1, 1));
                    }
                }
            }
        }

        private void DrawRotatedRectangle(
            double m00,
            double m01,
            double m02,
            double m10,
            double m11,
            double m12,
            int color,
            int mode,
            double opacity)
        {
            // Takes an inverse mapping from target to source, which DrawAffine computes.
            this.ResampleRegion(new AffineProjection(m00, m01, m02, m10, m11, m12), color, mode, opacity);
        }

        /// <summary>
        /// Applies the forward map x'=scaleX*x+shearY*y+offsetX, y'=shearX*x+scaleY*y+offsetY.
        /// Recognized translations, flips and right-angle rotations take dedicated routes, and
        /// every other map is inverted and resampled.
        /// </summary>
        internal void DrawAffine(double scaleX, double shearY, double offsetX, double shearX, double scaleY, double offsetY, int color, int mode, double opacity)
        {
            // Rounding makes nearly exact coefficients match the special cases. The determinant
            // and the inverse still use the unrounded values.
            double roundedScaleX = Math.Round(scaleX, 6);
            double roundedShearY = Math.Round(shearY, 6);
            double roundedOffsetX = Math.Round(offsetX, 3);
            double roundedShearX = Math.Round(shearX, 6);
            double roundedScaleY = Math.Round(scaleY, 6);
            double roundedOffsetY = Math.Round(offsetY, 3);
            if (roundedShearY == 0)
            {
                if (roundedShearX == 0)
                {
                    if (roundedScaleX == 1 && roundedScaleY == 1)
                    {
                        // A pure translation is passed to DrawTranslated with the x offset
                        // negated.
                        this.DrawTranslated(-roundedOffsetX, roundedOffsetY,
                            color, mode, opacity);
                        return;
                    }
                    else if (roundedScaleX == -1 && roundedScaleY == -1)
                    {
                        // Scaling by -1 on both axes is a half turn, and its pivot is half of each
                        // offset.
                        this.DrawRotated(
                            180,
                            color,
                            offsetX / 2,
                            offsetY / 2,
                            mode,
                            opacity);
                        return;
                    }
                    else if (roundedScaleX == -1 && roundedScaleY == 1 &&
                        offsetX == Width - 1 && offsetY == 0)
                    { // Basic flip
                        this.FlipHorizontal();
                        return;
                    }
                    else if (roundedScaleX == 1 && roundedScaleY == -1 &&
                        offsetX == 0 && offsetY == Height - 1)
                    { // Basic flip
                        this.FlipVertical();
                        return;
                    }
                }
            }
            if (roundedScaleX == 0 && roundedScaleY == 0)
            {
                if (roundedShearY == 1 && roundedShearX == -1)
                { // 90 degree
                    // With no scale and shears of +1 and -1, the map is a quarter turn, and the
                    // pivot is derived from the sum and difference of the offsets.
                    this.DrawRotated(90, color,
                        (offsetY + offsetX) / 2,
                        (offsetY - offsetX) / 2,
                        mode, opacity);
                    return;
                }
                else if (roundedShearY == -1 && roundedShearX == 1)
                { // 270 degree
                    this.DrawRotated(270, color,
                        (offsetX - offsetY) / 2,
                        (offsetX + offsetY) / 2,
                        mode, opacity);
                    return;
                }
            }

            // Check for divide by 0
            double determinant = scaleX * scaleY - shearY * shearX;
            // A singular map cannot be inverted, so nothing is drawn.
            if (determinant == 0)
            {
                return;
            }

            // This is the inverse of the 2x2 part, with translation -inverse*offset. For
            // scaleX=scaleY=2 and no shear, the determinant is 4, inverse00 is 0.5 and inverse02
            // is -offsetX/2.
            double inverse00 = scaleY / determinant,
                inverse01 = -shearY / determinant,
                inverse02 = (offsetY * shearY - offsetX * scaleY) / determinant,
                inverse10 = -shearX / determinant,
                inverse11 = scaleX / determinant,
                inverse12 = (offsetX * shearX - offsetY * scaleX) / determinant;

            this.DrawRotatedRectangle(inverse00, inverse01, inverse02, inverse10, inverse11, inverse12, color, mode, opacity);
        }

        internal void DrawRectangle(int centerX, int centerY, int color, int mode, double opacity)
        {
            // DrawRectangle and the following line, triangle and arc methods differ only in the
            // projection they build for ResampleRegion.
            this.ResampleRegion(new ConicProjection(centerX, centerY, Width, Height), color, mode, opacity);
        }

        internal void DrawVerticalLine(
            int position,
            int color,
            int mode,
            double opacity)
        {
            this.ResampleRegion(new AzimuthalProjection(position, Height),
                color, mode, opacity);
        }

        internal void DrawHorizontalLine(
            int position,
            int color,
            int mode,
            double opacity)
        {
            this.ResampleRegion(new TableProjection(position, Width),
                color, mode, opacity);
        }

        internal void DrawTriangle(
            int position,
            int color,
            int mode,
            double opacity)
        {
            this.ResampleRegion(new LinearProjection(
                position, Width, Height),
                color, mode, opacity);
        }

        internal void DrawArc(
            int position,
            int color,
            int mode,
            double opacity)
        {
            this.ResampleRegion(new LinearTransposedProjection(
                position, Width, Height),
                color, mode, opacity);
        }

        /// <summary>
        /// Builds per-index displacement arrays along a direction and resamples through a
        /// WarpTransform. count must be non-negative because it sizes the arrays.
        /// </summary>
        internal void DrawPolygon(
            int count,
            double amplitude,
            double direction,
            double phase,
            bool diamond,
            int color,
            int mode,
            double opacity)
        {
            double[] offsetsX = new double[count],
                offsetsY = new double[count];
            double sin = Math.Sin(MathUtil.ToRadians(direction)),
                cos = Math.Cos(MathUtil.ToRadians(direction));

            if (diamond)
            { // Swap axis for diamond
                double swap = sin;
                sin = cos;
                cos = swap;
            }

            for (int index = 0; index < count; index++)
            {
                double value;
                if (diamond)
                { // diamond?
                    // Diamond mode is a triangle wave with one period over count. For count=8 and
                    // amplitude=4 the indices give 0, 2, 4, 2, 0, -2, -4, -2.
                    if (index < count / 4)
                    {
                        value = (4 * index * amplitude) / count;
                    }
                    else if (index < (count * 3) / 4)
                    {
                        value = amplitude * (2 - (4 * index) / (double)count);
                    }
                    else
                    {
                        value = amplitude * ((4 * index) / (double)count - 4);
                    }
                }
                else
                {
                    // Otherwise the displacement is one full sine period over count, shifted by
                    // phase in degrees.
                    value = amplitude * Math.Sin(MathUtil.ToRadians(phase + (index * 360d) / count));
                }

                // Each displacement is split into x and y parts along the direction.
                offsetsX[index] = sin * value;
                offsetsY[index] = cos * value;
            }

            this.ResampleRegion(new WarpTransform(offsetsX, offsetsY, diamond), color, mode, opacity);
        }

        internal Bitmap ToBitmap(bool transparent)
        {
            if (transparent)
            { // supports transparency
                // When the export is transparent and forcePalette is set or transparentIndex is
                // -1, the frame is encoded with WriteFrame. The buffer starts at about 1.1 times
                // the raw RGBA size plus slack.
                if (forcePalette || transparentIndex == -1)
                {
                    MemoryStream stream = new MemoryStream(Width * Height * 4 * 11 / 10 + 10000);
                    this.WriteFrame(stream, 0);
                    return new Bitmap(stream);
                }
            }

            // .bmp 24 bpp
            int length = (int)(((Width + 3) * Height * 3) + 140 + 14);
            MemoryStream bitmapStream = new MemoryStream(length);
            BmpWriter writer = new BmpWriter(bitmapStream);
            if (Pixels == null || Width == 0)
            {
                writer.WritePixels(new int[] {16777215}, 1, false); // Single white pixel when there is nothing to draw
            }
            else
            {
                writer.WritePixels(Pixels, Width, false);
            }
            return new Bitmap(bitmapStream);
        }

        internal void SetRepeatCount(int value)
        {
            // Stores the value in compressionMode.
            compressionMode = value;
        }

        internal void SetBackgroundIndex(int value)
        {
            backgroundIndex = value;
        }

        internal void SetTransparentIndex(int value)
        {
            transparentIndex = value;
        }

        private bool HasTransparentIndex()
        {
            // Both -1 and -16777216 count as no transparent index.
            return transparentIndex != -1 && transparentIndex != -16777216;
        }

        internal void SetAnimation(bool value, int delay)
        {
            animated = value;
            frameDelay = delay;
        }

        internal void SetInterlaced(bool value)
        {
            interlace = value;
        }

        /// <summary>
        /// Follows reference colors through their slots until a plain color appears, sampling each
        /// slot at (x, y).
        /// </summary>
        internal int ResolveColor(int color, int x, int y)
        {
            // The depth limit of 20 bounds chains of references and cycles. If the limit is
            // reached, the last value is returned even if it is still a reference.
            for (int depth = 0; depth < 20; depth++)
            {
                if ((color & -8388608) != -8388608)
                {
                    return color;
                }
                CacheSlot slot = FindNode(color);
                if (slot == null)
                {
                    // An unknown reference resolves to -16777216, a top byte of 255 that
                    // BlitPixels skips as fully transparent.
                    return -16777216;
                }
                color = slot.Sample(x, y);
            }
            return color;
        }

        internal CacheSlot FindNode(int id)
        {
            // Only ids whose upper 16 bits equal -131072 are slot ids, and their low 16 bits are
            // the index.
            if ((id & -65536) != -131072)
            {
                return null;
            }

            // Local?
            CacheSlot slot = null;
            int index = id & 65535;
            if (index < bufferLength)
            {
                slot = cacheSlots[index];
            }
            // A local slot wins. Only a dirty canvas with a parent delegates a miss upward.
            if (slot != null || !isDirty || parent == null)
            {
                return slot;
            }

            return parent.FindNode(id);
        }

        private int RegisterSlot(int id, CacheSlot slot)
        {
            // Add local
            int index = id & 65535;
            // Grows the table to at least index+100 or double its size, capped at 65536, which
            // always covers any 16-bit index.
            if (index >= cacheSlots.Length)
            {
                // Expand
                CacheSlot[] expanded = new CacheSlot[Math.Min(65536, Math.Max(index + 100, cacheSlots.Length * 2))];
                Array.Copy(cacheSlots, expanded, cacheSlots.Length);
                cacheSlots = expanded;
            }
            if (index < cacheSlots.Length)
            {
                // bufferLength tracks the highest used index plus 1, and FindNode bounds its
                // lookup by it. A repeated id overwrites the earlier slot.
                bufferLength = Math.Max(bufferLength, index + 1);
                cacheSlots[index] = slot;
            }
            // Returning the id unchanged lets callers use it directly as a color that ResolveColor
            // later resolves.
            return id;
        }

        internal int BlendColor(int id, int color, double amount)
        {
            // The amount is stored as fixed point in 1024ths, so 0.5 becomes 512.
            return RegisterSlot(id,
                new BlendSampler(this, color, (int)MathUtil.Round(amount * 1024)));
        }
    }

}
