using System;

namespace ChartDirector
{
    /// <summary>
    ///  A DrawArea is a surface to draw on.
    /// </summary>
    public partial class DrawArea
    {
        /// <summary>
        /// Draws the bevel of a region, applying a linear lighting effect to the fill color.
        /// </summary>

        private void DrawBevelFill(int x1, int y1, int x2, int y2, int corner1, int corner2, int corner3, int corner4,
        int edgeColor, int fillColor, int lighting)
        {
            // -16777216 is 0xff000000, the Transparent value named in the polygon docs. With
            // nothing visible on either edge or fill, nothing is drawn.
            if ((edgeColor == -16777216) && (fillColor == -16777216))
                return;

            if (fillColor != -16777216)
            {
                int lightingType = Chart.GetLightingType(lighting);
                // Type 4 makes the fill vary along y and type 8 along x. Any other type is
                // replaced by a choice from the shape: a region wider than it is tall gets 4, and
                // a taller one gets 8.
                switch (lightingType)
                {
                    case 4:
                        break;
                    case 8:
                        break;
                    default:
                        lightingType = (x2 - x1 >= y2 - y1) ? 4 : 8;
                        break;
                }

                if (lightingType == 4)
                {
                    // The ramp covers half the height plus one. For a region with y1 = 10 and y2 =
                    // 30, it gets 20 / 2 + 1 = 11 entries.
                    int[] ramp = Chart.BuildPhongRamp(lighting, (y2 - y1) / 2 + 1, 0);
                    fillColor = linearLightingColor(ramp, null, fillColor, 0, y1, 0, y2);
                }
                else
                {
                    int[] ramp = Chart.BuildPhongRamp(lighting, (x2 - x1) / 2 + 1, 0);
                    fillColor = linearLightingColor(ramp, null, fillColor, x1, 0, x2, 0);
                }
            }

            DrawBevelPass(x1, y1, x2, y2, corner1, corner2, corner3, corner4, edgeColor, fillColor);
        }

        /// <summary>
        /// Draws the bevel along one side of a rectangle using a semi-transparent white gradient.
        /// </summary>

        private void DrawBevel(int x1, int y1, int x2, int y2, int radius1, int radius2, bool isThin, int alpha,
        int sizePercent, int direction)
        {
            int span = y2 - y1;
            int length = x2 - x1;
            int temp;
            // Cases 4 and 6 draw the left and right sides. Swapping here means span is always the
            // thickness axis and length always runs along the drawn side.
            if (direction == 4 || direction == 6)
            {
                // Swap width and height
                temp = span;
                span = length;
                length = temp;
            }

            int minSize = System.Math.Min(span, length);
            // The size term grows with the smaller dimension. For minSize 30 it is (30 + 5) / 10 =
            // 3, and for minSize 100 it is 100 / 20 + 2 = 7.
            int margin = ChartInternals.MathUtil.cf6a88dd008dbeacb4b62f8c43a48fe1d(
            isThin ? 1 : 2, minSize <= 40 ? (minSize + 5) /
            10 : minSize / 20 + 2, System.Math.Min(radius1, radius2) / 5 + 2);
            // The bevel is never thinner than 2. For span 100, sizePercent 10 and margin 7, the
            // formula gives 10 - 7 = 3.
            int thickness = System.Math.Max(2, span * sizePercent / 100 - margin);
            int sideSize1;
            int topSize1;
            int inset1 = ComputeBevelInset(margin,
            thickness, length, radius1, out sideSize1,
            out topSize1);
            int sideSize2;
            int topSize2;
            int inset2 = ComputeBevelInset(margin,
            thickness, length, radius2, out sideSize2,
            out topSize2);
            // When the two end insets do not fit along the side, no bevel is drawn.
            if (length < inset1 + inset2)
                return;
            // White is combined with an alpha in the top byte. The later entry is at least 128
            // opaque: alpha 40 gives 128, and alpha 100 gives 164.
            int[] colors = new int[] { 0, (alpha << 24) | 0xffffff,
            GradientMidpoint, (System.Math.Max(128, alpha + 64) <<
            24) | 0xffffff };
            switch (direction)
            {
                case 4:
                    {
                        int leftColor = gradientColor(colors, 270, thickness / 255.0,
                        x1 + margin, 0);
                        // The corner sizes and insets are passed in a different order for each
                        // side, so each end of the bevel meets the corner whose radius produced
                        // it.
                        DrawBevelPass(x1 + margin,
                        y1 + inset2, x1 + margin + thickness, y2 -
                        inset1, sideSize2, topSize2, topSize1, sideSize1, leftColor, leftColor);
                        break;
                    }
                case 2:
                    {
                        int bottomColor = gradientColor(colors, 180d, thickness / 255.0, 0,
                        y2 - margin);
                        DrawBevelPass(x1 + inset2,
                        y2 - margin - thickness, x2 -
                        inset1, y2 - margin,
                        topSize2, topSize1, sideSize1,
                        sideSize2, bottomColor, bottomColor);
                        break;
                    }
                case 6:
                    {
                        int rightColor = gradientColor(colors, 90, thickness / 255.0,
                        x2 - margin, 0);
                        DrawBevelPass(x2 - margin - thickness,
                        y1 + inset1, x2 - margin,
                        y2 - inset2, topSize1, sideSize1, sideSize2,
                        topSize2, rightColor, rightColor);
                        break;
                    }
                default:
                    {
                        int topColor = gradientColor(colors, 0, thickness / 255.0, 0,
                        y1 + margin);
                        DrawBevelPass(x1 + inset1, y1 + margin,
                        x2 - inset2, y1 + margin +
                        thickness, sideSize1, sideSize2, topSize1,
                        topSize2, topColor, topColor);
                        break;
                    }
            }
        }

        /// <summary>
        /// Computes the inset of a bevel end and the sizes of its side and top parts.
        /// </summary>
        /// <param name="margin">The margin of the bevel.</param>
        /// <param name="thickness">The thickness of the bevel.</param>
        /// <param name="length">The length of the side the bevel is drawn along.</param>
        /// <param name="radius">The corner radius at this end.</param>
        /// <param name="sideSize">Returns the size of the side part.</param>
        /// <param name="topSize">Returns the size of the top part.</param>
        /// <returns>The inset of the bevel end.</returns>

        private int ComputeBevelInset(int margin, int thickness,
            int length, int radius, out int sideSize, out int topSize)
        {
            // Corners with a radius above 3 push the bevel end in by one more pixel.
            int inset = margin + ((radius <= 3) ? 0 : 1);

            // A part may use at most half of the length left after both insets, and no more than
            // the thickness. It never goes below 0.
            int maxSize = System.Math.Max(0, System.Math.Min((length - inset * 2) / 2,
                thickness));

            int minSide = System.Math.Min(3, radius);
            // The side part is at least min(3, radius) and never exceeds maxSize.
            int side = System.Math.Min(maxSize, System.Math.Max(minSide, radius - margin));

            int top = System.Math.Min(System.Math.Max(0, thickness - side),
                System.Math.Max(minSide, side / 2));

            // Slack is 1 or 2. Because of short-circuit evaluation, it only counts down while side
            // stays at 5 or more.
            int slack = inset - margin + 1;
            // Pixels move from the side part to the top part until top reaches 3 or side falls to
            // 3. Example: margin 2, thickness 4, length 100, radius 10 starts at inset 3, side 4,
            // top 0. One step leaves side 3, top 1 and inset 4.
            while ((top < 3) && (side > 3))
            {
                top++;
                if ((--side < 5) || (--slack < 0))
                    inset++;
            }

            sideSize = side;
            topSize = top;
            return inset;
        }

        /// <summary>
        /// Draws a region using the same edge color on all sides.
        /// </summary>

        private void DrawBevelPass(int x1,
        int y1, int x2, int y2,
        int corner1, int corner2, int corner3,
        int corner4, int edgeColor, int fillColor)
        {
            DrawRegion(x1, y1, x2, y2,
            corner1, corner2, corner3, corner4, edgeColor,
            edgeColor, edgeColor, edgeColor, fillColor);
        }

        /// <summary>
        /// Draws a region with the given corner sizes, edge colors and fill color. Negative corner sizes
        /// are treated as zero.
        /// </summary>

        private void DrawRegion(int x1, int y1,
        int x2, int y2, int corner1,
        int corner2, int corner3, int corner4,
        int edgeColor1, int edgeColor2, int edgeColor3, int edgeColor4, int fillColor)
        {
            // Negative corner sizes are treated as square corners.
            corner1 = System.Math.Max(corner1, 0);
            corner2 = System.Math.Max(corner2, 0);
            corner3 = System.Math.Max(corner3, 0);
            corner4 = System.Math.Max(corner4, 0);
            Renderer.c4e5250df778f2dfbe3087eac75f56a35((double)x1, (double)y1,
            (double)x2, (double)y2, corner1,
            corner2, corner3, corner4, edgeColor1, edgeColor2, edgeColor3, edgeColor4, fillColor);
        }

        /// <summary>
        /// Records the given bounds, with negative coordinates raised to zero, and passes them on to the renderer.
        /// </summary>
        /// <param name="x1">The left coordinate.</param>
        /// <param name="y1">The top coordinate.</param>
        /// <param name="x2">The right coordinate.</param>
        /// <param name="y2">The bottom coordinate.</param>
        /// <param name="color">The color.</param>

        internal void SetClipBounds(int x1, int y1, int x2,
        int y2, int color)
        {
            // Normalize the color
            color = getARGBColor(color);

            // The x and y coordinates should not be negative
            clipLeft = x1 = System.Math.Max(0, x1);
            // The clip fields keep the raised values even when the renderer is not called below.
            clipTop = y1 = System.Math.Max(0, y1);
            clipRight2 = x2 = System.Math.Max(0, x2);
            clipBottom = y2 = System.Math.Max(0, y2);

            if (x1 == 0 && y1 == 0 && x2 == 0 &&
            y2 == 0)
            {
                // Nothing to pass on if all coordinates are zero
                return;
            }

            Renderer.c4e5250df778f2dfbe3087eac75f56a35(x1, y1,
            x2, y2, color);
        }

        /// <summary>
        /// Draws a frame and enlarges the size of the DrawArea to make room for it.
        /// </summary>

        internal void DrawFrame(int frameColor,
        int offsetX, int offsetY, int extent,
        int options)
        {
            Renderer.cc3454d9ceda9d3ac2c8de244fa2a2d1b(frameColor, offsetX, offsetY,
            extent, options);

            int width = getWidth();
            int height = getHeight();
            // The frame grows each side by the extent, shifted by the offset. Extent 5 with
            // offsetX 3 adds 2 on the left and 8 on the right, so the width grows by 10.
            int growLeft = System.Math.Max(0, extent - offsetX);
            int growTop = System.Math.Max(0, extent - offsetY);
            int growRight = System.Math.Max(0, extent + offsetX);
            int growBottom = System.Math.Max(0, extent + offsetY);

            int newWidth = width + growLeft + growRight;
            int newHeight = height + growTop + growBottom;
            // The size is changed after the renderer call, and the new area uses the transparent
            // value.
            SetClampedSize(newWidth, newHeight, -16777216);
        }

        /// <summary>
        ///  Draw a polygon outline on a DrawArea.
        /// </summary>
        /// <param name="points">The x and y coordinates of the polygon vertices.</param>
        /// <param name="edgeColor">The color of the outline.</param>
        /// <param name="fillColor">
        /// The color to fill the polygon. Set to Transparent (0xff000000) if the polygon 
        /// should not be filled.
        /// </param>

        public virtual void polygon(object[] points, int edgeColor, int fillColor)
        {
            if (points == null)
                return;
            int pointCount = points.Length;
            if (pointCount == 0)
                return;

            int[] xCoor = new int[pointCount];
            int[] yCoor = new int[pointCount];
            for (int i = 0; i < pointCount; ++i)
            {
                // Every element must be an int[] with at least two entries. Otherwise the cast or
                // the indexing throws.
                int[] coor = (int[])(points[i]);
                xCoor[i] = coor[0];
                yCoor[i] = coor[1];
            }

            polygon(xCoor, yCoor, edgeColor, fillColor);
        }

        /// <summary>
        ///  Draw a polygon outline on a DrawArea.
        /// </summary>
        /// <param name="x">The x coordinates of the polygon vertices.</param>
        /// <param name="y">The y coordinates of the polygon vertices.</param>
        /// <param name="edgeColor">The color of the outline.</param>
        /// <param name="fillColor">
        /// The color to fill the polygon. Set to Transparent (0xff000000) if the polygon 
        /// should not be filled.
        /// </param>

        public virtual void polygon(int[] x, int[] y, int edgeColor, int fillColor)
        {
            if ((x == null) || (y == null))
                return;

            // The arrays may differ in length; the double overload uses only the shorter count.
            double[] dx = new double[x.Length];
            for (int i = 0; i < x.Length; ++i)
                dx[i] = x[i];

            double[] dy = new double[y.Length];
            for (int i = 0; i < y.Length; ++i)
                dy[i] = y[i];

            polygon(dx, dy, edgeColor, fillColor);
        }

        /// <summary>
        ///  Draws a polygon given as consecutive x and y coordinates, after scaling, rotating and
        /// moving it to the given center.
        /// </summary>
        /// <param name="coords">The x and y coordinates of the vertices, stored consecutively.</param>
        /// <param name="cx">The x coordinate of the center.</param>
        /// <param name="cy">The y coordinate of the center.</param>
        /// <param name="angle">The rotation angle, in degrees.</param>
        /// <param name="xScale">The scale factor in the x direction.</param>
        /// <param name="yScale">The scale factor in the y direction.</param>
        /// <param name="edgeColor">The color of the outline.</param>
        /// <param name="fillColor">The color to fill the polygon.</param>

        internal void DrawRotatedPolygon(int[] coords,
        double cx,
        double cy,
        double angle,
        double xScale,
        double yScale,
        int edgeColor, int fillColor)
        {
            // Pre-conditions

            if (coords == null)
                return;

            // Inputs

            double[] xCoor = new double[coords.Length / 2];
            // An odd trailing value in coords is ignored.
            double[] yCoor = new
            double[xCoor.Length];
            // angle is documented in degrees, while Math.Cos and Math.Sin take radians.
            angle = ChartInternals.MathUtil.c6acaea20459b0659be6dee31b5d7abda(
            angle);
            double cosA = System.Math.Cos(angle);
            double sinA = System.Math.Sin(angle);
            for (int i = 0; i < xCoor.Length; ++i)
            {
                double px = coords[i * 2] *
                xScale;
                double py = coords[i *
                2 + 1] * yScale;
                // The y term is subtracted, so a positive y in coords moves the point up. At angle
                // 0, (px, py) lands at (cx + px, cy - py).
                xCoor[i] =
                ChartInternals.MathUtil.cd6f708ac2c3b9c378be50e7eb840a002(cx +
                cosA * px + sinA *
                py, 0.1);
                yCoor[i] =
                ChartInternals.MathUtil.cd6f708ac2c3b9c378be50e7eb840a002(cy +
                sinA * px - cosA *
                py, 0.1);
            }

            // Draw the polygon

            polygon(xCoor, yCoor, edgeColor,
            fillColor);
        }

        /// <summary>
        ///  Draw a polygon outline on a DrawArea.
        /// </summary>
        /// <param name="x">The x coordinates of the polygon vertices.</param>
        /// <param name="y">The y coordinates of the polygon vertices.</param>
        /// <param name="edgeColor">The color of the outline.</param>
        /// <param name="fillColor">
        /// The color to fill the polygon. Set to Transparent (0xff000000) if the polygon 
        /// should not be filled.
        /// </param>

        public virtual void polygon(double[] x, double[] y, int edgeColor, int fillColor)
        {
            // if polygon not defined, just return without drawing anything

            if ((x == null) || (y == null))
                return;

            edgeColor = getARGBColor(edgeColor);
            fillColor = getARGBColor(fillColor);

            // Extra entries in the longer array are ignored. Fewer than 3 vertices cannot enclose
            // an area.
            int pointCount = System.Math.Min(x.Length, y.Length);
            if ((pointCount < 3) || ((edgeColor == -16777216) && (fillColor == -16777216)))
                return;

            DrawArea.ArcRenderer polygon = DrawArea.ArcRenderer.c4e5250df778f2dfbe3087eac75f56a35(this);
            // Starting from the last vertex makes the first edge run from the last point to the
            // first, which closes the outline.
            double startX = x[pointCount - 1];
            double startY = y[pointCount - 1];
            for (int i = 0; i < pointCount; ++i)
            {
                polygon.c4e5250df778f2dfbe3087eac75f56a35(startX, startY, x[i], y[i], edgeColor, false);
                startX = x[i];
                startY = y[i];
            }

            // The fill is applied once, after every edge has been added.
            polygon.c4e5250df778f2dfbe3087eac75f56a35(fillColor, false, false);
        }

        /// <summary>
        ///  Draw a filled polygon using the given vertices.
        /// </summary>
        /// <param name="points">
        /// A List  of   double  where the x and y coordinates of the
        /// polygon vertices (x[0], y[0], x[1], y[1], x[2], y[2], ...) are consecutively stored.
        /// </param>
        /// <param name="edgeColor">The color of the outline.</param>
        /// <param name="fillColor">The color to fill the polygon.</param>

        internal void DrawPolygon(System.Collections.Generic.List<double> points, int edgeColor, int fillColor)
        {
            // Extract the x and y coordinates of the polygon

            if (points == null || points.Count <= 0)
                return;
            // An odd trailing value is ignored. A single value yields empty arrays, which polygon
            // rejects.
            double[] xCoor = new double[points.Count / 2];
            double[] yCoor = new double[xCoor.Length];
            for (int i = 0; i < xCoor.Length; ++i)
            {
                xCoor[i] = points[i * 2];
                yCoor[i] = points[i * 2 + 1];
            }

            // Use the polygon method to draw the polygon.

            polygon(xCoor, yCoor, edgeColor, fillColor);
        }

        /// <summary>
        /// Adds the points of a smooth curve through the given control points to the output list.
        /// </summary>

        internal void DrawCurve(System.Collections.Generic.List<double> output,
        System.Collections.Generic.List<double> controlPoints)
        {
            int i = 0;
            // controlPoints holds x,y pairs. Each pass reads a window of four points (8 values)
            // and then moves on by one point (2 values), so n points give n - 3 segments.
            while (i < controlPoints.Count - 7)
            {
                AddCurvePoints(output, controlPoints[i], controlPoints[i + 1],
                controlPoints[i + 2], controlPoints[i + 3],
                controlPoints[i + 4], controlPoints[i + 5],
                controlPoints[i + 6], controlPoints[i + 7]);
                i = i + 2;
            }

            // Add the last point to make sure the curve ends at the destination point.
            if ((controlPoints.Count > 7) && (output.Count > 1))
            {
                // Each segment adds only its start points, so the curve's end, the second-to-last
                // control point, is appended unless it is already the last output point. The first
                // and last control points only shape the end tangents.
                if ((controlPoints[controlPoints.Count - 4] != output[output.Count
                - 2]) || (controlPoints[controlPoints.Count - 3] !=
                output[output.Count - 1]))
                {
                    output.Add(controlPoints[controlPoints.Count - 4]);
                    output.Add(controlPoints[controlPoints.Count - 3]);
                }
            }
        }

        /// <summary>
        /// Adds the points of the curve segment between the second and third of four control points.
        /// </summary>

        private void AddCurvePoints(System.Collections.Generic.List<double> output,
        double x0, double y0,
        double x1, double y1,
        double x2, double y2,
        double x3, double y3)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
            double len = System.Math.Sqrt(dx *
            dx + dy * dy);

            // Don't add segments of zero length
            if (len == 0)
                return;

            double dx0 = x1 - x0;
            double dy0 = y1 - y0;
            double dx2 = x3 - x2;
            double dy2 = y3 - y2;
            double len0 =
            System.Math.Sqrt(dx0 * dx0 + dy0 * dy0);
            double len2 =
            System.Math.Sqrt(dx2 * dx2 + dy2 * dy2);
            // Each tangent blends the neighbouring chords, each weighted by the other chord's
            // length. With (dx0, dy0) = (10, 0) and (dx, dy) = (0, 10), both lengths are 10, so
            // the tangent is (5, 5). len > 0 keeps the divisors nonzero.
            double tx1 = (dx0 * len + dx * len0) /
            (len0 + len);
            double ty1 = (dy0 * len + dy * len0) /
            (len0 + len);
            double tx2 = (dx2 * len + dx * len2) /
            (len + len2);
            double ty2 = (dy2 * len + dy * len2) /
            (len + len2);

            // Draw cubic spline
            AddCurveSegments(output, x1, y1, tx1, ty1, x2, y2, tx2, ty2, 10);
        }

        /// <summary>
        /// Recursively subdivides a cubic segment given by its end points and tangents, adding the
        /// resulting points to the output list.
        /// </summary>

        private void AddCurveSegments(System.Collections.Generic.List<double> output,
        double x1, double y1,
        double tx1, double ty1,
        double x2, double y2,
        double tx2, double ty2, int depth)
        {
            if (depth <= 0)
                return;

            double dx = x2 - x1;
            double devX1 = dx - tx1;
            double devX2 = dx - tx2;
            double dy = y2 - y1;
            double devY1 = dy -
            ty1;
            double devY2 = dy -
            ty2;

            // The segment counts as flat when both tangents stay within about sqrt(2) of the
            // chord. Only its start point is emitted; the end point comes from the next piece.
            if ((depth <= 0) || (System.Math.Max(devX1 * devX1, devX2 *
            devX2) + System.Math.Max(devY1 * devY1, devY2 *
            devY2) <= 2))
            {
                output.Add(x1);
                output.Add(y1);
                return;
            }

            // These are the point and tangent at the parameter midpoint of the cubic: (p1 + p2) /
            // 2 + (t1 - t2) / 8, and 1.5 (p2 - p1) - (t1 + t2) / 4.
            double midX = (tx1 - tx2 + 4 *
            (x2 + x1)) / 8;
            double midTx = (-tx1 - tx2 + 6 *
            (x2 - x1)) / 4;
            double midY = (ty1 - ty2 + 4 * (y2 +
            y1)) / 8;
            double midTy = (-ty1 - ty2 + 6 * (y2 -
            y1)) / 4;

            // Recursions
            AddCurveSegments(output, x1, y1, tx1 /
            2, ty1 / 2, midX, midY, midTx / 2, midTy /
            2, depth - 1);
            // Each half covers half the parameter range, so every tangent is halved before
            // recursing.
            AddCurveSegments(output, midX, midY, midTx / 2, midTy /
            2, x2, y2, tx2 / 2, ty2 /
            2, depth - 1);
        }

        /// <summary>
        ///  Passes a polygon given by its x and y coordinates to the renderer, unless the color is transparent.
        /// </summary>
        /// <param name="x">The x coordinates.</param>
        /// <param name="y">The y coordinates.</param>
        /// <param name="color">The color.</param>

        internal void DrawPolygonArrays(double[] x, double[] y, int color)
        {
            color = getARGBColor(color);
            // A transparent color sends nothing to the renderer.
            if (color == -16777216)
                return;
            Renderer.c4e5250df778f2dfbe3087eac75f56a35(x,
            y, color);
        }

        /// <summary>
        ///  Passes the given coordinates to the renderer, unless the color is transparent.
        /// </summary>

        internal void DrawPolygonCoords(double value1, double value2,
        double value3, double value4, double value5,
        double value6, double value7, double value8, double value9, int color)
        {
            color = getARGBColor(color);
            // A transparent color sends nothing to the renderer.
            if (color == -16777216)
                return;
            Renderer.c4e5250df778f2dfbe3087eac75f56a35(value1, value2,
            value3, value4, value5,
            value6, value7, value8,
            value9, color);
        }

        /// <summary>
        ///  Draws a 3D surface with the given depth, edge color and fill color.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the surface.</param>
        /// <param name="y1">The y coordinate of the first corner of the surface.</param>
        /// <param name="x2">The x coordinate of the second corner of the surface.</param>
        /// <param name="y2">The y coordinate of the second corner of the surface.</param>
        /// <param name="depthX">The depth of the surface in the x direction.</param>
        /// <param name="depthY">The depth of the surface in the y direction.</param>
        /// <param name="edgeColor">The color for the edge around the surface.</param>
        /// <param name="fillColor">The fill color for the surface.</param>

        public virtual void surface(double x1, double y1, double x2, double y2, int depthX, int depthY,
        int edgeColor, int fillColor)
        {
            DrawBarFace(x1, y1, x2, y2, depthX, depthY, edgeColor, fillColor, false);
        }
    }
}
