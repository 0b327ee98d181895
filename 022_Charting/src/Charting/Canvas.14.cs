/*
 * Splits elliptical arcs into curve segments, keeps a palette of up to 256 colors behind a hash
 * index, and draws pixel spans and anti-aliased lines onto a Canvas. AddArc cuts an arc where it
 * crosses 180 degrees or wraps past zero, and DrawArcSpans passes the collected segments to the
 * canvas. ColorTable maps 24-bit colors to small indices and writes each new color into an array
 * its caller supplies. LineSpan and AntialiasedLine work in major/minor coordinates and swap them
 * to x/y when flagged. Each pixel goes through Canvas.ResolveColor and then Canvas.BlendPixel.
 */
using System.Collections.Generic;

namespace Charting
{
    internal partial class Canvas
    {
        internal partial class ArcBuilder
        {
            /// <summary>
            /// Appends one to three CurveSegments. The split points are (0, -radiusY) at the
            /// 180-degree crossing and (0, radiusY) where the arc wraps past zero. When startAngle
            /// &gt; endAngle, the arc is treated as running through zero.
            /// </summary>
            private void AddArc(List<Segment> segments,
                int centerX, int centerY, int radiusX,
                int radiusY, double startAngle, double endAngle,
                double startX, double startY, double endX,
                double endY, int color, bool fill)
            {
                // The arc is increasing and stays on one side of 180, so one segment covers it,
                // for example 30 to 150.
                if ((startAngle <= endAngle
                    && (endAngle <= 180d || startAngle >= 180d)))
                {
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, startX, startY,
                        endX, endY, color,
                        fill));
                }
                else if ((startAngle <= endAngle))
                {
                    // The arc is increasing and crosses 180, for example 90 to 270, so it is split
                    // at (0, -radiusY).
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, startX, startY,
                        0d, -radiusY, color, fill));
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, 0d, -radiusY, endX,
                        endY, color, fill));
                }
                else if ((startAngle < 180d))
                {
                    // The arc wraps with its start below 180, for example 120 to 60. It runs from
                    // the start to (0, -radiusY), across to (0, radiusY), then on to the end.
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, startX, startY,
                        0d, -radiusY, color, fill));
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, 0d, -radiusY, 0d, radiusY,
                        color, fill));
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, 0d, radiusY, endX,
                        endY, color, fill));
                }
                else if ((endAngle > 180d))
                {
                    // The arc wraps with both angles above 180, for example 300 to 200. It runs
                    // through (0, radiusY) first, then (0, -radiusY).
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, startX, startY,
                        0d, radiusY, color, fill));
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, 0d, radiusY, 0d, -radiusY,
                        color, fill));
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, 0d, -radiusY, endX,
                        endY, color, fill));
                }
                else if ((endAngle > 0d))
                {
                    // The arc wraps from at least 180 to an end between 0 and 180, for example 300
                    // to 60, so it is split once at (0, radiusY).
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, startX, startY,
                        0d, radiusY, color, fill));
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, 0d, radiusY, endX,
                        endY, color, fill));
                }
                else
                {
                    // Any remaining case has endAngle at or below zero and gets a single segment
                    // ending at (0, radiusY); endX and endY are not used here.
                    segments.Add(new CurveSegment(
                        centerX, centerY, radiusX,
                        radiusY, startX, startY,
                        0d, radiusY, color, fill));
                }
            }
            /// <summary>
            /// Copies the points list into an array and passes it, its length, the color and both
            /// flags unchanged to Canvas.QuantizeBoxes.
            /// </summary>
            internal void DrawArcSpans(
                Canvas canvas, int color,
                bool first, bool second)
            {
                Segment[] array = points.ToArray();

                canvas.QuantizeBoxes(
                    array, array.Length, color, first, second);
            }
        }
        private class SourceImage
        {
            internal int[] Indices;
            internal int Count;
            internal byte[] Bytes;
            internal int Version;
        }
        /// <summary>
        /// Palette of at most 256 colors with an open-addressed hash index over 24-bit RGB; the
        /// alpha byte is ignored.
        /// </summary>
        private class ColorTable
        {
            private int[] storage;
            private int nextId;
            /// <summary>
            /// Each slot holds index &lt;&lt; 24 | rgb, and 0 marks an empty slot. Hashes reach
            /// 4095 at most, and the 256 extra slots take linear probing past that end. At most 256
            /// colors are stored, so a probe stops by slot 4350.
            /// </summary>
            private int[] buckets = new int[4352];
            /// <summary>
            /// Black is kept apart from the buckets because its packed value at index 0 would read
            /// as an empty slot.
            /// </summary>
            private int zeroIndex = -1;

            /// <summary>
            /// The array is written at indices 0 to 255, so it needs at least 256 elements.
            /// </summary>
            internal ColorTable(int[] entries)
            {
                this.storage = entries;
            }
            internal int CountEntries()
            {
                return this.nextId;
            }
            /// <summary>
            /// Returns the palette index of the color, adding it if it is new. Once 256 indices are
            /// used, an unknown color returns 256.
            /// </summary>
            internal int GetOrAddIndex(int color)
            {
                // Strips the alpha byte before the lookup. Black then takes its own index the
                // first time it is seen.
                if ((color = color & 16777215) == 0)
                {
                    if (this.zeroIndex < 0)
                    {
                        if (this.nextId >= 256) return this.nextId;
                        this.zeroIndex = this.nextId++;
                        this.storage[this.zeroIndex] = 0;
                    }
                    return this.zeroIndex;
                }
                // Addition binds tighter than &, so the hash is ((color >> 12) + color) & 4095.
                // For 0x123456: 0x123 + 0x123456 = 0x123579, and masking gives 0x579.
                int num = (color >> 12) + color & 4095;
                int num2;
                // Linear probing moves forward until it finds the matching RGB or an empty slot.
                while ((num2 = this.buckets[num]) != 0)
                {
                    if ((num2 & 16777215) == color)
                    {
                        return num2 >> 24 & 255;
                    }
                    num++;
                }
                if (this.nextId >= 256)
                {
                    return this.nextId;
                }
                int num3 = this.nextId;
                // Stores the index in the top byte so that a hit can return it through num2 >> 24.
                this.buckets[num] = (num3 << 24 | color);
                int[] array = this.storage;
                int num4 = this.nextId++;
                array[num4] = color;
                return num3;
            }
        }
        /// <summary>
        /// Horizontal or vertical run of pixels centred on a point and drawn in one resolved color.
        /// </summary>
        private class LineSpan
        {
            private int leftExtent;
            private int rightExtent;
            private bool swapAxes;

            internal LineSpan(int left,
                int right, bool swap)
            {
                this.leftExtent = left;
                this.rightExtent = right;
                this.swapAxes = swap;
            }
            /// <summary>
            /// Resolves the color once at (major, minor), in x/y order after any swap. It then
            /// blends every pixel from minor - leftExtent to minor + rightExtent on the minor axis.
            /// </summary>
            internal void FillSpan(
                Canvas canvas,
                int major, int minor, int color)
            {
                if (this.swapAxes)
                {
                    color = canvas.ResolveColor(
                        color, minor, major);
                }
                else
                {
                    color = canvas.ResolveColor(
                        color, major, minor);
                }
                // The range includes both ends, so left 1 and right 2 give four pixels: minor-1
                // through minor+2.
                for (int i = -this.leftExtent; i <= this.rightExtent; i++)
                {
                    if (this.swapAxes)
                    {
                        canvas.BlendPixel(
                            minor + i, major, color);
                    }
                    else
                    {
                        canvas.BlendPixel(
                            major, minor + i, color);
                    }
                }
            }
        }
        /// <summary>
        /// Draws one major-axis step of an anti-aliased line: a solid core, two partially covered
        /// ends, and one faded pixel beyond each end.
        /// </summary>
        private class AntialiasedLine
        {
            private int origin;
            private int length;
            private readonly bool steep;
            private readonly double width;

            internal AntialiasedLine(int start,
                int extent, bool isSteep, double lineWidth)
            {
                this.origin = start;
                this.length = extent;
                this.steep = isSteep;
                this.width = lineWidth;
            }

            /// <summary>
            /// Coverage of 1 - k/16 for a subpixel distance of k/16.
            /// </summary>
            private static readonly double[] coverageTable = new double[]
            {
                1.0, 0.9375, 0.875, 0.8125, 0.75, 0.6875, 0.625, 0.5625,
                0.5, 0.4375, 0.375, 0.3125, 0.25, 0.1875, 0.125, 0.0625
            };

            /// <summary>
            /// Blends a pixel, swapping to (minor, major) for steep lines.
            /// </summary>
            private void BlendCoverage(Canvas canvas,
                int major, int minor,
                int color, bool gammaCorrect)
            {
                if (gammaCorrect)
                {
                    // Replaces the top byte with 16 * sqrt(byte): 64 becomes 128, and 255 stays
                    // 255. The RGB part is unchanged.
                    color = ((int)(16.0
                        * System.Math.Sqrt((double)(color >> 24 & 255))) << 24 | (color & 16777215));
                }
                if (this.steep)
                {
                    canvas.BlendPixel(
                        minor, major, color);
                }
                else
                {
                    canvas.BlendPixel(
                        major, minor, color);
                }
            }

            /// <summary>
            /// Blends one edge pixel whose coverage comes from the subpixel distance in offset.
            /// </summary>
            private void PlotSubpixel(Canvas canvas,
                int major, int minor, double offset,
                int color, int direction, bool gammaCorrect)
            {
                // A distance of 1 or more gives an index past 15, so nothing is drawn.
                int num = (int)ImageMath.Floor(System.Math.Abs(offset) * 16.0);
                if (num < 0 || num >= coverageTable.Length)
                {
                    return;
                }
                double num2 = coverageTable[num];
                if (direction != 0)
                {
                    num += 16;
                    double num3 = (num >= coverageTable.Length) ? 0.0
                        : coverageTable[num];
                    if (direction > 0)
                    {
                        num2 += num3;
                    }
                    else
                    {
                        num2 = 1 - num3;
                    }
                }
                // Scales the gap between the top byte and 255 by coverage. Byte 0 at coverage 0.5
                // gives 127, and zero coverage gives 255, which is skipped.
                int num4 = (int)(255.0 - ((255 - (color >> 24 & 255)) * num2));
                if (num4 < 255)
                {
                    this.BlendCoverage(canvas, major,
                        minor, num4 << 24 | (color & 16777215),
                        gammaCorrect);
                }
            }

            internal void DrawLine(
                Canvas canvas, int major,
                int minor, int color, double offset)
            {
                this.DrawLineRange(
                    canvas, major, minor,
                    color, offset, false);
            }

            /// <summary>
            /// Resolves the color at the line position and fills the minor range from minor -
            /// origin to minor + length.
            /// </summary>
            internal void DrawLineRange(
                Canvas canvas, int major,
                int minor, int color,
                double offset, bool gammaCorrect)
            {
                if (this.steep)
                {
                    color = canvas.ResolveColor(
                        color, minor, major);
                }
                else
                {
                    color = canvas.ResolveColor(
                        color, major, minor);
                }
                int num = minor - this.origin;
                int num2 = minor + this.length;
                // A zero-length range is a single partially covered pixel.
                if (num == num2)
                {
                    this.PlotSubpixel(canvas, major, num,
                        offset, color, 0, gammaCorrect);
                }
                else
                {
                    // A zero product counts as positive. The two end pixels get opposite
                    // directions.
                    int num3 = this.width * offset >= 0.0 ? 1 : -1;
                    this.PlotSubpixel(
                        canvas, major, num,
                        offset, color,
                        num3, gammaCorrect);
                    this.PlotSubpixel(
                        canvas, major, num2,
                        offset, color,
                        -num3, gammaCorrect);
                    // Pixels strictly between the ends get the full resolved color.
                    for (int i = num + 1; i < num2; i++)
                    {
                        this.BlendCoverage(canvas, major, i,
                            color, gammaCorrect);
                    }
                }
                // Fades one pixel beyond each end. It is skipped when width plus or minus offset
                // reaches 1 in magnitude.
                this.PlotSubpixel(
                    canvas, major, num - 1,
                    this.width + offset, color,
                    0, gammaCorrect);
                this.PlotSubpixel(
                    canvas, major, num2 + 1,
                    this.width - offset, color,
                    0, gammaCorrect);
            }
        }
        /// <summary>
        /// ReadPixel takes separate red, green and blue values, while ReadIndex takes one packed
        /// color.
        /// </summary>
        internal interface IColorSink
        {
            int[] GetBuffer();

            int GetCount();

            int ReadPixel(int red, int green, int blue);

            int ReadIndex(int color);
        }
    }
}
