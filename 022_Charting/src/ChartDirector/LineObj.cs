/*
 * Draws a data series as straight segments through a Layer.ClipRegion, with the y value at each
 * integer x step coming from a LineObj subclass. The private DrawLine walks adjacent index pairs
 * and drops unusable segments. It groups consecutive segments of one color into a run and passes
 * each run to DrawPolyline, which thins the points before drawing each piece. The two-line
 * overloads forward straight to the region.
 */
namespace ChartDirector
{
    public abstract class LineObj
    {
        /// <summary>
        /// Its value is read straight after GetValue(index) and before GetValue(index + 1), so it
        /// picks the color of the segment that starts at index.
        /// </summary>
        internal bool UseAltColor;

        /// <summary>
        /// Returns the y value at an x index, before yOffset is added; a result of 1.7e+308 means
        /// no value and breaks the line there.
        /// </summary>
        internal abstract double GetValue(double index);

        protected LineObj()
        {
        }

        internal static void DrawLine(Layer.ClipRegion region, LineObj line, int color, int lineWidth, int xOffset, int yOffset, int count, int height)
        {
            // Passing the color twice makes the alternate color the same as the main one, so
            // UseAltColor has no visible effect.
            DrawLine(region, line, color, color, lineWidth, xOffset, yOffset, count, height);
        }

        private static void DrawLine(Layer.ClipRegion region, LineObj line, int color, int altColor, int lineWidth, int xOffset, int yOffset, int count, int height)
        {
            // Nothing is drawn for a negative width, or when both colors equal -16777216, the
            // value this code treats as a color to skip.
            if (lineWidth < 0 || color == -16777216 && altColor == -16777216)
            {
                return;
            }
            // The array returned here is passed back to the same region method at the end, after
            // all runs are drawn.
            int[] savedClip = region.c4e5250df778f2dfbe3087eac75f56a35(xOffset, yOffset, count, height);
            // count - 1 segments yield at most count points, so the run can always fit in these
            // buffers.
            double[] xs = new double[count];
            double[] ys = new double[count];
            int pointCount = 0;
            int segmentColor = -16777216;
            region.c4e5250df778f2dfbe3087eac75f56a35();
            for (int index = 0; index < count - 1; index++)
            {
                double value = line.GetValue(index);
                bool useAlt = line.UseAltColor;
                double nextValue = line.GetValue(index + 1);
                int lineColor = useAlt ? altColor : color;
                // A segment is skipped if either end is missing, if its color is -16777216, if
                // both ends are below 1, or if both ends are past height - 1.
                if (value != 1.7e+308 && nextValue != 1.7e+308 && lineColor != -16777216)
                {
                    if (!(value < 1d) || !(nextValue < 1d))
                    {
                        if (!(value > height - 1) || !(nextValue > height - 1))
                        {
                            if (pointCount > 0)
                            {
                                // The open run is flushed when the color changes or when this
                                // segment does not start at the run's last x. For example,
                                // segments 2 and 3 give x 2, 3, 4; if segment 4 is skipped,
                                // segment 5 starts at 5 rather than 4, so a new run begins.
                                if (lineColor != segmentColor || xs[pointCount - 1] != index + xOffset)
                                {
                                    DrawPolyline(region, xs, ys, pointCount, segmentColor, lineWidth);
                                    // This extra region call happens only for a gap in x, not for
                                    // a pure color change.
                                    if (xs[pointCount - 1] != index + xOffset)
                                    {
                                        region.c4e5250df778f2dfbe3087eac75f56a35();
                                    }
                                    pointCount = 0;
                                }
                            }
                            if (pointCount == 0)
                            {
                                // A new run starts with the segment's left end; after that, each
                                // segment appends only its right end.
                                xs[0] = index + xOffset;
                                ys[0] = value + yOffset;
                                pointCount = 1;
                                segmentColor = lineColor;
                            }
                            xs[pointCount] = index + xOffset + 1;
                            ys[pointCount] = nextValue + yOffset;
                            pointCount++;
                        }
                    }
                }
            }
            // Flushes the last open run.
            if (pointCount > 0)
            {
                DrawPolyline(region, xs, ys, pointCount, segmentColor, lineWidth);
            }
            region.c4e5250df778f2dfbe3087eac75f56a35(savedClip);
        }

        private static void DrawPolyline(Layer.ClipRegion region, double[] xs, double[] ys, int pointCount, int color, int lineWidth)
        {
            // Both helpers rewrite xs and ys in place, and pointCount becomes the number of points
            // left after removal.
            Charting.GeoHelpers.SimplifyPolyline(xs, ys, 0, pointCount - 1, 0.3);
            pointCount = Charting.GeoHelpers.RemoveMarkedPoints(xs, ys, 0, pointCount - 1);
            for (int index = 1; index < pointCount; index++)
            {
                region.c4e5250df778f2dfbe3087eac75f56a35(xs[index - 1], ys[index - 1], xs[index], ys[index], color, lineWidth);
            }
        }

        internal static void DrawLine(Layer.ClipRegion region, LineObj firstLine, LineObj secondLine, int color, int lineWidth, int xOffset, int yOffset, int count, int height)
        {
            DrawLine(region, firstLine, secondLine, color, lineWidth, color, lineWidth, xOffset, yOffset, count, height);
        }

        internal static void DrawLine(Layer.ClipRegion region, LineObj firstLine, LineObj secondLine, int firstColor, int firstWidth, int secondColor, int secondWidth, int xOffset, int yOffset, int count, int height)
        {
            region.c4e5250df778f2dfbe3087eac75f56a35(firstLine, secondLine, firstColor, firstWidth, secondColor, secondWidth, xOffset, yOffset, count, height);
        }
    }
}
