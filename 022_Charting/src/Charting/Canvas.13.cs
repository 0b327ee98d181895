/*
 * Models the edges of a shape as segments that can be ordered by their top row, tested against an
 * integer row, turned into a per-row crossing record, or drawn through Canvas.DrawLineCore.
 * Straight edges keep an x-per-y slope and intercept. Curved edges are pieces of an ellipse around
 * an integer centre, walked one row at a time. ArcBuilder collects both kinds in one list in the
 * order they are added. Segments compare by Parameter and crossing records by X, both through
 * IComparable.
 */
using System;
using System.Collections.Generic;

namespace Charting
{
    internal partial class Canvas
    {
        /// <summary>
        /// In both subclasses Parameter returns the top of the y range and MaxY the bottom. CoversY
        /// tests the half-open range [top, bottom), so a row equal to the bottom is not covered.
        /// </summary>
        private abstract class Segment : IComparable<Segment>
        {
            internal abstract double Parameter();
            internal abstract double MaxY();
            internal abstract bool CoversY(int y);
            internal abstract Canvas.Segment.ColorEntry ScanEvent(int y);
            internal abstract void Rasterize(Canvas canvas);
            protected Segment() {}

            /// <summary>
            /// Sorts ascending by Parameter. Equal values give 0, and so does any comparison
            /// involving NaN, since both tests are false then.
            /// </summary>
            public virtual int CompareTo(Segment obj)
            {
                double parm = Parameter();
                double objparm = obj.Parameter();
                if (parm < objparm) {
                    return -1;
                }
                if (parm > objparm) {
                    return 1;
                }
                return 0;
            }
            /// <summary>
            /// Crossing of one row. X is where the edge meets the row, and gradient is
            /// 1/sqrt(1+slope²) with slope in x per y. YMin and YMax receive the segment's x extent
            /// despite their names. Records compare by X alone.
            /// </summary>
            internal class ColorEntry : IComparable<Canvas.Segment.ColorEntry>
            {
                internal double X, gradient;
                internal double YMin;
                internal double YMax;
                internal ColorEntry(double x, double gradient, double yMin, double yMax)
                {
                    this.X = x;
                    this.gradient = gradient;
                    this.YMin = yMin;
                    this.YMax = yMax;
                }
                public virtual int CompareTo(Canvas.Segment.ColorEntry obj)
                {
                    if (X < obj.X) {
                        return -1;
                    }
                    if (X > obj.X) {
                        return 1;
                    }
                    return 0;
                }
            }
        }
        private class LineSegment : Segment
        {
            /// <summary>
            /// Passed unchanged to DrawLineCore as its last argument.
            /// </summary>
            private int winding;

            /// <summary>
            /// Endpoints exactly as given. The snapping below only changes the parameter copies, so
            /// Rasterize draws these values while the bounds, slope and intercept come from the
            /// snapped ones.
            /// </summary>
            private double x0, y0, x1, y1;

            private double minX, maxX;
            private double minY, maxY;
            private double cosine;
            private double slope, intercept;


            internal LineSegment(double x0, double y0, double x1, double y1, int winding, bool ignore_jitter)
            {
                this.winding = winding;
                this.x0 = x0;
                this.y0 = y0;
                this.x1 = x1;
                this.y1 = y1;
        
                // Each coordinate goes through ImageMath.Snap with step 0.001. Endpoints within
                // 0.001 in y, or in x, are then made exactly horizontal or vertical, so a
                // near-flat edge takes the y0 == y1 path below.
                if (!ignore_jitter) {
                    x0 = ImageMath.Snap(x0, 0.001);
                    y0 = ImageMath.Snap(y0, 0.001);
                    x1 = ImageMath.Snap(x1, 0.001);
                    y1 = ImageMath.Snap(y1, 0.001);

                    if (Math.Abs(y1 - y0) <= 0.001) {
                        y1 = y0;
                    }
                    if (Math.Abs(x1 - x0) <= 0.001) {
                        x1 = x0;
                    }
                }

                minX = Math.Min(x0, x1);
                maxX = Math.Max(x0, x1);
                
                minY = Math.Min(y0, y1);
                maxY = Math.Max(y0, y1);

                // Horizontal edge: minY equals maxY, so CoversY never holds for it. slope stays 0
                // and intercept holds y0, not an x value.
                if (y0 == y1) {
                    intercept = y0;
                    this.cosine = 0;
                    return;
                }

                // Example: (0,0) to (2,4) gives slope 0.5, intercept 0 and cosine 1/sqrt(1.25) ≈
                // 0.894.
                slope = (x0 - x1) / (y0 - y1);
                intercept = x0 - slope * y0;
                this.cosine = 1/Math.Sqrt(1 + slope * slope);
            }

            internal override double Parameter()
            {
                return minY;
            }

            internal override double MaxY()
            {
                return maxY;
            }

            internal override bool CoversY(int y)
            {
                return minY <= y && maxY > y;
            }

            /// <summary>
            /// cosine is positive for every non-horizontal edge, so the first branch serves only
            /// horizontal ones.
            /// </summary>
            internal override Canvas.Segment.ColorEntry ScanEvent(int y)
            {
                if (cosine <= 0) {
                    return new Segment.ColorEntry(intercept, cosine, minX, maxX);
                }
                // Example: slope 0.5, intercept 0 and y 3 give x 1.5, snapped again with step
                // 0.001.
                return new Segment.ColorEntry(ImageMath.Snap(slope * y + intercept, 0.001), cosine, minX, maxX);
            }

            internal override void Rasterize(Canvas canvas)
            {
                canvas.DrawLineCore(x0, y0, x1, y1, winding);
            }
        }
        /// <summary>
        /// Piece of an ellipse centred at x = Center, y = CenterX, with horizontal semi-axis
        /// HalfHeight and vertical semi-axis Extent. MinX and MaxX hold its y range, and ReachAlt
        /// and Reach hold the x of its endpoints on those rows.
        /// </summary>
        private class CurveSegment : Segment
        {
            private int Color;
            private int Center;
            private int CenterX;
            private int HalfHeight;
            private int Extent;
            /// <summary>
            /// Selects the half left of Center instead of the right.
            /// </summary>
            private bool Reversed;
            private double MinX;
            private double MaxX;
            private double ReachAlt;
            private double Reach;
            /// <summary>
            /// Chooses whether Rasterize walks rows from MaxX down or from MinX up.
            /// </summary>
            private bool Flipped;
            private int SquaredRange;
            private double Scale;
            private double ScaleSquared;

            /// <summary>
            /// Leaves every field zero until CreateCurve is called.
            /// </summary>
            internal CurveSegment()
            {
            }

            internal CurveSegment(int center, int centerX, int halfHeight, int extent, double dx0, double dy0, double dx1, double dy1, int color, bool flip)
            {
                CreateCurve(center, centerX, halfHeight, extent, dx0, dy0, dx1, dy1, color, flip);
            }

            /// <summary>
            /// Replaces one chord with two. The break point's x is halfway, while its y is weighted
            /// by ratio toward y0. For y0 = 10, y1 = 9 and ratio 0.667, the break lands at y ≈
            /// 9.667.
            /// </summary>
            private void SubdivideCurve(Canvas canvas, double x0, double y0, double x1, double y1, int color, double ratio)
            {
                double midX = (x0 + x1) * 0.5;
                double midY = y0 * ratio + y1 * (1 - ratio);
                canvas.DrawLineCore(x0, y0, midX, midY, color);
                canvas.DrawLineCore(midX, midY, x1, y1, color);
            }

            /// <summary>
            /// Returns this, so the parameterless constructor can be followed by a chained call.
            /// </summary>
            internal Segment CreateCurve(int center, int centerX, int halfHeight, int extent, double dx0, double dy0, double dx1, double dy1, int color, bool flip)
            {
                Color = color;
                Center = center;
                CenterX = centerX;
                HalfHeight = halfHeight;
                Extent = extent;
                // Example: halfHeight 10 and extent 5 give Scale 4. The offset from Center on row
                // CenterX+3 is sqrt(100 - 9·4) = 8.
                SquaredRange = halfHeight * halfHeight;
                if (extent != 0) {
                    Scale = (double)SquaredRange / (double)(extent * extent);
                }
                else {
                    // Avoids dividing by zero. With this Scale only the row y == CenterX keeps a
                    // non-negative radicand.
                    Scale = 1e+100;
                }
                ScaleSquared = Scale * Scale;
                Reversed = dx0 < 0 || dx1 < 0 || dx0 == 0 && dx1 == 0 && dy1 > dy0;
                // The endpoints are (Reach, MaxX) and (ReachAlt, MinX), built from the offsets dx
                // and dy.
                MaxX = centerX - dy0;
                Reach = center + dx0;
                MinX = centerX - dy1;
                ReachAlt = center + dx1;
                // Flipped records whether the endpoints arrived top-last. Swapping keeps MinX <=
                // MaxX, with each x staying with its row.
                Flipped = MaxX >= MinX;
                if (!Flipped) {
                    double temp = MinX;
                    MinX = MaxX;
                    MaxX = temp;
                    temp = Reach;
                    Reach = ReachAlt;
                    ReachAlt = temp;
                }
                if (flip) {
                    Flipped = !Flipped;
                }
                return this;
            }

            /// <summary>
            /// The top row, so curves and lines sort together by top.
            /// </summary>
            internal override double Parameter()
            {
                return MinX;
            }

            internal override double MaxY()
            {
                return MaxX;
            }

            internal override bool CoversY(int y)
            {
                return MinX <= y && MaxX > y;
            }

            internal override Canvas.Segment.ColorEntry ScanEvent(int y)
            {
                // At or above the top row, the endpoint x is reported with gradient 1 and the full
                // span Center ± HalfHeight.
                if (y <= Parameter()) {
                    return new Segment.ColorEntry(ReachAlt, 1, Center - HalfHeight, Center + HalfHeight);
                }
                
                // sqrt is the x offset from Center. sqrt2 is 1/sqrt(1+slope²) of the ellipse
                // tangent, the same measure LineSegment uses. With Scale 4 and offset 3, temp is
                // 64, giving sqrt 8 and sqrt2 = sqrt(64/208) ≈ 0.555.
                int dy = (y - CenterX) * (y - CenterX);
                double temp = SquaredRange - dy * Scale;
                double sqrt = Math.Sqrt(temp);
                double sqrt2 = Math.Sqrt(temp / (temp + dy * ScaleSquared));
                if (Reversed) {
                    return new Segment.ColorEntry(Center - sqrt, sqrt2, Center - HalfHeight, Center);
                }
                return new Segment.ColorEntry(Center + sqrt, sqrt2, Center, Center + HalfHeight);
            }

            internal override void Rasterize(Canvas canvas)
            {
                // Segments with this colour value draw nothing.
                if (Color == -16777216) {
                    return;
                }
                                
                double temprowmin, temprowmax;
                int y;
                double x;
                // Walks down from (Reach, MaxX) through each integer row strictly inside the
                // range, ending at (ReachAlt, MinX). For MaxX 10.5 and MinX 7.2, it uses rows 10,
                // 9 and 8.
                if (Flipped) {
                    temprowmin = MaxX;
                    temprowmax = Reach;
                    for (y = (int)Math.Ceiling(MaxX - 1); y > MinX; y--) {
                        x = Math.Sqrt(SquaredRange - (y - CenterX) * (y - CenterX) * Scale);
                        if (Reversed) {
                            x = Center - x;
                        }
                        else {
                            x = Center + x;
                        }
                        // The chord leaving the ellipse's extreme row is split with its break
                        // point nearer that row.
                        if (temprowmin == CenterX + Extent) {
                            SubdivideCurve(canvas, temprowmax, temprowmin, x, y, Color, 0.667);
                        }
                        else {
                            canvas.DrawLineCore(temprowmax, temprowmin, x, y, Color);
                        }
                        temprowmin = y;
                        temprowmax = x;
                    }
                    // The last chord is split the same way when it reaches the opposite extreme
                    // row.
                    if (MinX == CenterX - Extent) {
                        SubdivideCurve(canvas, temprowmax, temprowmin, ReachAlt, MinX, Color, 0.333);
                        return;
                    }
                    canvas.DrawLineCore(temprowmax, temprowmin, ReachAlt, MinX, Color);
                    return;
                }

                // Walks up from (ReachAlt, MinX). For MinX 7.2 it starts at row 8, and for MinX 7
                // also at 8, since the start point already lies on row 7.
                temprowmin = MinX;
                temprowmax = ReachAlt;
                for (y = (int)Math.Floor(MinX + 1); y < MaxX; y++) {
                    x = Math.Sqrt(SquaredRange - (y - CenterX) * (y - CenterX) * Scale);
                    if (Reversed) {
                        x = Center - x;
                    }
                    else {
                        x = Center + x;
                    }
                    if (temprowmin == CenterX - Extent) {
                        SubdivideCurve(canvas, temprowmax, temprowmin, x, y, Color, 0.667);
                    }
                    else {
                        canvas.DrawLineCore(temprowmax, temprowmin, x, y, Color);
                    }
                    temprowmin = y;
                    temprowmax = x;
                }
                if (MaxX == CenterX + Extent) {
                    SubdivideCurve(canvas, temprowmax, temprowmin, Reach, MaxX, Color, 0.333);
                    return;
                }
                canvas.DrawLineCore(temprowmax, temprowmin, Reach, MaxX, Color);
            }
        }

        internal partial class ArcBuilder
        {
            /// <summary>
            /// Holds segments in the order added; nothing here sorts them.
            /// </summary>
            private List<Segment> points;
            internal ArcBuilder()
            {
                points = new List<Segment>();
            }

            internal void Clear()
            {
                points.Clear();
            }

            internal void AddLine(double x0, double y0, double x1, double y1, int winding, bool ignore_jitter)
            {
                points.Add(new LineSegment(x0, y0, x1, y1, winding, ignore_jitter));
            }

            internal void AddCurve(double center, double centerX, int halfHeight, int extent, double dx0, double dy0, double dx1, double dy1, int color)
            {
                // CurveSegment takes an integer centre, so both coordinates are rounded with
                // ImageMath.Round first. The flip argument is always false here.
                int xx0 = (int)ImageMath.Round(center);
                int xx1 = (int)ImageMath.Round(centerX);
                points.Add(new CurveSegment(xx0, xx1, halfHeight, extent, dx0, dy0, dx1, dy1, color, false));
            }

            internal void AddCurveSubdivided(double center, double centerX, int halfHeight, int extent, double dx0, double dy0, double dx1, double dy1, double dx2, double dy2, int color, bool inner)
            {
                int xx0 = (int)ImageMath.Round(center);
                int xx1 = (int)ImageMath.Round(centerX);
                // Passes the rounded centre and this builder's list to AddArc.
                AddArc(points, xx0, xx1, halfHeight, extent, dx0, dy0, dx1, dy1, dx2, dy2, color, inner);
            }
        }
    }
}
