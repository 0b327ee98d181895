/*
 * Produces per-pixel colors for filled shapes: linear, radial, elliptical and conical gradients,
 * plus an affine mapping into another color source of the canvas. The classes are Canvas.CacheSlot
 * types, and those shown with a Sample override return a packed 32-bit color for a pixel (x, y).
 * Gradient colors come from tables precomputed from a stops array of alternating offset and color
 * entries, whose last offset is taken as the full range. ClampedOperation.BuildTable fills tables
 * of any length and is reused by the elliptical and conical classes, while TableGradient builds a
 * fixed 256-entry table for its subclasses. Pixel coordinates are turned into table indices with
 * fixed-point arithmetic, and a repeat flag chooses between wrapping the index and clamping to the
 * end colors.
 */
using System;

namespace Charting
{
    internal partial class Canvas
    {
        #region decorator instances
        private partial class AffineGradient : Canvas.CacheSlot
        {
            /// <summary>
            /// Stores the source id and a 2x3 affine matrix whose coefficients carry 12 fractional
            /// bits; the fields keep their names even though they hold the matrix terms.
            /// </summary>
            internal AffineGradient(Canvas canvas, int source, int xx, int xy, int xOffset, int yx, int yy, int yOffset)
            {
                owner = canvas; baseX = source; sourceWidth = xx; offsetX2 = xy; offsetX = xOffset; gridWidth = yx; gridHeight = yy; gridStep = yOffset;
            }
            internal override int Sample(int x, int y)
            {
                // Each output coordinate is a dot product plus offset, shifted right by 12 to drop
                // the fraction; with xx = 4096 and the other terms 0, the first coordinate equals
                // x.
                return owner.ResolveColor(baseX, (sourceWidth * x + offsetX2 * y + offsetX) >> 12, (gridWidth * x + gridHeight * y + gridStep) >> 12);
            }
        }
        /// <summary>
        /// Linear gradient with a table sized to the gradient length, using 16-bit fixed-point
        /// projection onto the gradient axis.
        /// </summary>
        private class ClampedOperation : Canvas.CacheSlot
        {
            #region fields
            private const int PrecisionBits = 16;
            private long focusScale, gradientX, gradientOffset;
            private bool isRepeating;
            private int tableLength, lastColor, firstColor;
            private int[] table;
            #endregion
            internal ClampedOperation(int x1, int y1, int x2, int y2, int[] stops, bool repeat)
            {
                // Axis-aligned gradients use their pixel length as the table size, with the bounds
                // 2 and 16384 passed to Clamp; diagonal ones use twice the summed axis distances,
                // with bounds 256 and 8192.
                if (x2 == x1) tableLength = MathUtil.Clamp(2, System.Math.Abs(y2 - y1), 16384);
                else if (y2 == y1)
                    tableLength = MathUtil.Clamp(2, System.Math.Abs(x2 - x1), 16384);
                else
                    tableLength = MathUtil.Clamp(256, (System.Math.Abs(x2 - x1) + System.Math.Abs(y2 - y1)) * 2, 8192);
                BuildTable(stops, table = new int[tableLength]);
                // The first and last color entries of stops are kept for the non-repeating case
                // outside the table.
                firstColor = stops[1]; lastColor = stops[stops.Length - 1];
                {
                    // The difference is widened to long before squaring so large coordinates do
                    // not overflow.
                    long lengthSquared = (x2 - (long)x1) * (x2 - x1) + (y2 - (long)y1) * (y2 - y1);
                    // Scaling by tableLength / lengthSquared makes the projection land on a table
                    // index; e.g. (0,0) to (100,0) gives tableLength 100, lengthSquared 10000 and
                    // focusScale 65536, so one pixel step along x moves one table entry.
                    focusScale = (long)MathUtil.Round((x2 - x1) * 65536d * tableLength / lengthSquared);
                    gradientX = (long)MathUtil.Round((y2 - y1) * 65536d * tableLength / lengthSquared);
                    // The 32768 term is half a unit in 16-bit fixed point, so the later shift
                    // rounds to nearest; in the example above x = 50 gives (50*65536 + 32768) >>
                    // 16 = 50.
                    gradientOffset = -focusScale * x1 - gradientX * y1 + 32768;
                    isRepeating = repeat;
                }
            }
            internal override int Sample(int x, int y)
            {
                long position = (x * focusScale + y * gradientX + gradientOffset) >> 16;
                if (position < 0)
                {
                    // The remainder in C# keeps the sign of the dividend, so a negative remainder
                    // is lifted by tableLength to give a valid index when repeating.
                    if ((position %= tableLength) < 0) position += tableLength;
                    return !isRepeating ? firstColor : table[position];
                }
                else if (position >= tableLength)
                    return !isRepeating ? lastColor : table[position % tableLength];
                return table[(int)position];
            }
            /// <summary>複数スレッドで実行しても問題ない</summary>
            internal static void BuildTable(int[] stops, int[] destination)
            {
                // bandEnd starts at -1 so the first index immediately loads the first band; with
                // fewer than four stops entries no band is loaded and both end colors stay 0.
                int stop = 0, bandStart = 0, bandEnd = -1, bandWidth = 1;
                long startColor = 0L, endColor = 0L;
                int total = stops.Length > 1 ? stops[stops.Length - 2] : 256;
                if (total <= 0) total = 256;
                // Offsets in stops are in units of the last offset, so scale maps them onto
                // destination indices.
                double scale = (double)destination.Length / total;
                for (int index = 0; index < destination.Length; index++)
                {
                    // A while loop lets several narrow bands be skipped for one index, so a band
                    // shorter than one table entry does not hold up later bands.
                    while (index >= bandEnd && stop + 4 <= stops.Length)
                    {
                        stop += 2; bandStart = (int)MathUtil.Round(stops[stop - 2] * scale);
                        bandEnd = (int)MathUtil.Round(stops[stop] * scale); bandWidth = System.Math.Max(1, bandEnd - bandStart);
                        int from = stops[stop - 1], to = stops[stop + 1];
                        // A color equal to -16777216 takes its low 24 bits from the opposite end,
                        // so only the top byte changes across that band.
                        if (from == -16777216) from = -16777216 | (to & 16777215);
                        if (to == -16777216) to = -16777216 | from & 16777215;
                        startColor = ToWideColor(from); endColor = ToWideColor(to);
                    }
                    // The weight is the position within the band scaled to 0..256 with rounding,
                    // and 128 is added as a half-step offset before dividing.
                    destination[index] = ClampColor(Blend(startColor, endColor, ((index - bandStart << 8) + 128 + (bandWidth >> 1)) / bandWidth));
                }
            }
            private static int ClampColor(int color)
            {
                // Any color whose top 8 bits are all set collapses to exactly -16777216.
                if ((color & -16777216) == -16777216) return -16777216;
                return color;
            }
            private static long ToWideColor(int color)
            {
                // Spreads the four 8-bit channels into separate 16-bit lanes of a long so each can
                // be multiplied by up to 256 without spilling into its neighbour.
                return ((long)color << 24 | (uint)color) & 71777214294589695;
            }
            private static int Blend(long from, long to, int weight)
            {
                // Weighted sum of both colors per lane, with a constant added before the shift by
                // 8 divides by 256; the mask drops the bits that fell below each lane.
                long mixed = (from * (256 - weight) + to * weight + 36029346783166592) >> 8 & 71777214294589695;
                // Folds the two halves of the lane layout back into one 32-bit packed color.
                return (int)(mixed >> 24 | (mixed & 16711935));
            }
        }
        /// <summary>
        /// Base for gradients that index a fixed 256-entry table; subclasses set stepX and stepY
        /// with 12 fractional bits and map (x, y) to an index from 0 to 255.
        /// </summary>
        private abstract class TableGradient : Canvas.CacheSlot
        {///<summary>
         ///Many decorators, such as "shading," are conceptually similar and change base colors depending on base colors.
         ///These are performed mostly the same processing, so the part is made into a base class and the subclass expresses each feature.
         ///</summary>
         #region field
            internal int stepX, stepY, originX, originY;
            internal bool isRepeating;
            internal int[] colorTable = new int[256];
            #endregion
            internal TableGradient(int x, int y, int[] stops, bool repeat)
            {
                originX = x; originY = y; isRepeating = repeat;
                // The table is built in the base constructor, before the subclass constructor sets
                // the step fields.
                BuildTable(stops);
            }
            /// <summary>Instead of complicated processing such as intpl(new, itpl, r, 256), a table is prepared.</summary>
            private void BuildTable(int[] stops)
            {
                // Same band walk as ClampedOperation.BuildTable but for 256 entries; here the band
                // advances at most once per index and only after index passes bandEnd.
                int stop = 0, bandStart = 0, bandEnd = -1, bandWidth = 1;
                long startColor = 0L, endColor = 0L;
                int total = stops.Length > 1 ? stops[stops.Length - 2] : 256;
                if (total <= 0) total = 256;
                double scale = 1d / total;       //100% is this value (correspond to the remained part divided by 256self)
                for (int index = 0; index < 256; index++)
                {
                    if (index > bandEnd && stop + 4 <= stops.Length)   //After surpassing the endpoint of band.
                    {
                        stop += 2; bandStart = (int)MathUtil.Round(stops[stop - 2] * scale * 256d);
                        bandEnd = (int)MathUtil.Round(stops[stop] * scale * 256d); bandWidth = System.Math.Max(1, bandEnd - bandStart);
                        int from = stops[stop - 1], to = stops[stop + 1];
                        if (from == -16777216) from = -16777216 | (to & 16777215);  //A bit off while changing the color only band.
                        if (to == -16777216) to = -16777216 | from & 16777215;
                        startColor = ToWideColor(from); endColor = ToWideColor(to);
                    }
                    // No 128 offset is added here; e.g. stops {0, A, 256, B} give one band of
                    // width 256, and index 128 yields weight (32768 + 128) / 256 = 128, an even
                    // mix.
                    colorTable[index] = ClampColor(Blend(startColor, endColor, ((index - bandStart << 8) + (bandWidth >> 1)) / bandWidth));
                }
            }
            private int ClampColor(int color)
            {
                if ((color & -16777216) == -16777216) return -16777216; else return color;
            }
            private long ToWideColor(int color)
            {
                return ((long)color << 24 | (uint)color) & 71777214294589695;
            }
            private int Blend(long from, long to, int weight)
            {
                long mixed = (from * (256 - weight) + to * weight + 36029346783166592) >> 8 & 71777214294589695;
                return (int)(mixed >> 24 | (mixed & 16711935));
            }
        }
        private class LinearGradient : TableGradient
        {///<summary>Linear gradation.</summary>
            internal LinearGradient(int x1, int y1, int x2, int y2, int[] stops, bool repeat) : base(x1, y1, stops, repeat)
            {
                ComputeCoefficients(x1, y1, x2, y2, repeat);
            }
            private void ComputeCoefficients(int x1, int y1, int x2, int y2, bool repeat)
            {
                int lengthSquared = (x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1);
                // The factor 255 / lengthSquared makes the far end land on index 255; from (0,0)
                // to (255,0) stepX is 4096, so x = 128 gives index 128.
                stepX = (int)MathUtil.Round((x2 - x1) * 4096d * 255 / lengthSquared);  //“Original X coordinate” of correspondence at coordinate (1,0) so far.
                stepY = (int)MathUtil.Round((y2 - y1) * 4096d * 255 / lengthSquared);  //The Y coordinate of the "original coordinates" of itpl in (0,1).
            }
            internal override int Sample(int x, int y)
            {
                int position = ((x - originX) * stepX + (y - originY) * stepY) >> 12;
                // Repeating wraps the index with & 255, otherwise it is clamped to 0..255.
                return isRepeating ? colorTable[position & 255] : colorTable[position < 0 ? 0 : (position > 255 ? 255 : position)];
            }
            internal override void FillRow(Canvas canvas, int start, int end, int y, int[] pixels, int offset)
            {
                if (start >= end) return;
                // The running position keeps its 12 fractional bits so it can be advanced by stepX
                // per pixel instead of recomputed.
                int position = (start - originX) * stepX + (y - originY) * stepY;
                // With stepX zero the position is the same for every pixel of the row, so one
                // color fills the whole span.
                if (stepX == 0)
                {  //If you draw in only one line.
                    int index = position >> 12, color = isRepeating ? colorTable[index & 255] : colorTable[index < 0 ? 0 : (index > 255 ? 255 : index)];
                    MathUtil.Fill(pixels, offset, offset + end - start, color);
                    return;
                }
                // Writes end - start pixels starting at offset.
                while (start++ < end)
                {
                    int index = position >> 12;
                    pixels[offset++] = isRepeating ? colorTable[index & 255] : colorTable[index < 0 ? 0 : (index > 255 ? 255 : index)];
                    position += stepX;
                }
            }
        }
        private class KernelOperation : TableGradient
        {///<summary>Radial.</summary>
            internal KernelOperation(int[] stops, int centerX, int centerY, int radiusX, int radiusY, bool repeat) : base(centerX, centerY, stops, repeat)
            {
                SetScale(radiusX, radiusY);
            }
            private void SetScale(int radiusX, int radiusY)
            {
                // A distance of radiusX pixels scales to about 255; for radiusX 100 stepX is
                // 10445, and x - originX = 100 gives 100*10445 >> 12 = 255.
                stepX = (int)MathUtil.Round(255 * 4096d / radiusX);  //“Elliptical corresponding coefficient” of horizontal radius at (1,0).
                stepY = (int)MathUtil.Round(255 * 4096d / radiusY);  //“Elliptical corresponding coefficient” of 鉛直radius at (0,1).
            }
            internal override int Sample(int x, int y)
            {
                int dx = (x - originX) * stepX >> 12, dy = (y - originY) * stepY >> 12, distanceSquared = dx * dx + dy * dy;
                // Below the threshold the rounded distance indexes the table directly; at or past
                // it, non-repeating returns the last entry and repeating wraps the rounded
                // distance with & 255.
                return distanceSquared >= 64960 ? colorTable[isRepeating ? (int)System.Math.Round(System.Math.Sqrt(distanceSquared)) & 255 : 255] : colorTable[(int)System.Math.Round(System.Math.Sqrt(distanceSquared))];
            }
        }
        private class BorderOperation : Canvas.CacheSlot
        {///<summary>Elliptical.</summary>
            #region fields
            private const int PrecisionBits = 16;
            private int centerX, centerY;
            private long scaleX, scaleY;
            private bool isRepeating;
            private int[] table;
            private int tableSize, radiusSquared;
            #endregion
            internal BorderOperation(int[] stops, int x, int y, int radiusX, int radiusY, bool repeat)
            {
                // One table entry per half pixel of the larger radius, with bounds 2 and 8192
                // passed to Clamp.
                tableSize = MathUtil.Clamp(2, System.Math.Max(radiusX, radiusY) * 2, 8192);
                // Squared index of the last table entry, the limit beyond which Sample leaves the
                // table.
                radiusSquared = (tableSize - 1) * (tableSize - 1);
                ClampedOperation.BuildTable(stops, table = new int[tableSize]);
                // A distance of one radius scales to tableSize; for radius 50, tableSize is 100
                // and scale is 131072, so a point 25 pixels right of center gives dx = 50, the
                // middle entry.
                centerX = x; centerY = y; scaleX = (long)MathUtil.Round((tableSize * 65536d) / radiusX); scaleY = (long)MathUtil.Round((tableSize * 65536d) / radiusY);
                isRepeating = repeat;
            }
            /// <summary>Easy to conduct relative coordinates by multiplying approximate value made from integer part of scale factor.</summary>
            internal override int Sample(int x, int y)
            {
                // The offset is multiplied by a long scale, so the product does not overflow
                // before the 16-bit shift.
                long dx = ((x - centerX) * scaleX) >> 16, dy = ((y - centerY) * scaleY) >> 16, distanceSquared = dx * dx + dy * dy;
                // Inside the limit the rounded distance is the index; outside, repeating wraps it
                // modulo tableSize and non-repeating uses the last entry.
                return distanceSquared >= radiusSquared ? table[isRepeating ? (int)System.Math.Round(System.Math.Sqrt(distanceSquared)) % tableSize : tableSize - 1] : table[(int)System.Math.Round(System.Math.Sqrt(distanceSquared))];
            }
        }
        private partial class AngularGradient : Canvas.CacheSlot
        {///<summary>Conical.</summary>
            #region fields
            private const int AngleScale2 = 1000;
            private const int FixedShift = 16;
            private double CenterX, CenterY;
            private int AngleOffset, TableLimit, MidAngle, Scale;
            private int[] Palette;
            /// <summary>
            /// Converts radians to thousandths of a degree, the unit used by the other angle
            /// fields.
            /// </summary>
            private static double AngleScale = 57295.77951308232; //180 / π * 1000
            #endregion
            #region method
            internal AngularGradient(int[] stops, double centerX, double centerY, double startAngle, double endAngle)
            {
                CenterX = centerX; CenterY = centerY;
                // The palette has 1000 entries regardless of the angle span.
                ClampedOperation.BuildTable(stops, Palette = new int[1000]);
                //Angle: polar coordinate angle * absolute value (measure range): integers so far are held in thousandths.
                TableLimit = System.Math.Max(1, (int)System.Math.Round(System.Math.Min(360d, System.Math.Abs(endAngle - startAngle)) * AngleScale2));
                if (startAngle > endAngle)
                {   //Swap so that the start value is begins from less than the end.
                    System.Array.Reverse(Palette);
                    startAngle = endAngle;
                }   //Start corresponding value subtraction: at present position, base 0 every 360 degree: reduce the start value to the distance from it to the present position.
                // The start angle is reduced modulo 360 and shifted down by 720 degrees in
                // thousandths; e.g. start 0 gives -720000.
                AngleOffset = (int)System.Math.Round((startAngle % 360d) * AngleScale2) - 2 * 360000;   //The value becomes negative.
                // For a 0 to 90 degree span TableLimit is 90000, so MidAngle is 180000 + 45000 =
                // 225000.
                MidAngle = 180000 + TableLimit / 2;
                // Reciprocal of the span in 16-bit fixed point, scaled by 1000; for TableLimit
                // 90000 it is 728.
                Scale = 65536000 / TableLimit; //Prepare division (* the angle range is 360 degrees).
            }
            #endregion
        }
        #endregion
    }
}
