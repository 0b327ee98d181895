/*
 * Draws filled chart shapes: slanted depth faces, pie sectors, cylinder sides and elliptical ring
 * segments. Sector and DrawEllipticalArc both reduce to DrawArcRing, which wraps the angles,
 * resolves the colors, skips shapes lying off the canvas, and collects a boundary in an
 * ArcRenderer through DrawArcOutline before one Render call. For edge widths above 1 it also
 * traces a band inset by the edge width and renders it in the outer edge color. Arcs and lines are
 * added to a renderer in order around the boundary, and Render runs only after the boundary is
 * complete.
 */
using System;
using Charting;

namespace ChartDirector
{
    public partial class DrawArea
    {
        /// <summary>
        /// Builds a quadrilateral from the segment (x1,y1)-(x2,y2) and the same segment moved by
        /// (depthX, -depthY); for example (0,10)-(0,0) with depth 5,3 gives the corners (0,10),
        /// (5,7), (5,-3), (0,0).
        /// </summary>
        internal void DrawDepthFace(double x1, double y1, double x2, double y2, int depthX, int depthY, int edgeColor, int fillColor, bool scaleToDepth)
        {
            double[] array = new double[4];
            double[] array2 = new double[4];
            array[0] = x1;
            array2[0] = y1;
            array[1] = x1 + depthX;
            array2[1] = y1 - depthY;
            array[2] = x2 + depthX;
            array2[2] = y2 - depthY;
            array[3] = x2;
            array2[3] = y2;
            edgeColor = getARGBColor(edgeColor);
            fillColor = getARGBColor(fillColor);
            int edge;
            int fill;
            // A segment steeper than 45 degrees uses the first set of AllocateColor arguments.
            // With scaleToDepth set, num becomes depthY*LineScale/depthX in integer arithmetic, so
            // depthX 4 and depthY 2 give LineScale/2.
            if (Math.Abs(y1 - y2) > Math.Abs(x1 - x2))
            {
                int num = (scaleToDepth && depthX != 0) ? (depthY * LineScale / depthX) : LineScale;
                edge = AllocateColor(edgeColor, LineScale, 0, 0, num, LineScale, -(int)(num * x1));
                // When the two colors match, the fill reuses the edge allocation, so only one
                // allocation happens.
                fill = (edgeColor == fillColor) ? edge : AllocateColor(fillColor, LineScale, 0, 0, num, LineScale, -(int)(num * x1));
            }
            else
            {
                int num2 = (scaleToDepth && depthY != 0) ? (depthX * LineScale / depthY) : LineScale;
                edge = AllocateColor(edgeColor, LineScale, num2, -(int)(num2 * y1), 0, LineScale, 0);
                fill = (edgeColor == fillColor) ? edge : AllocateColor(fillColor, LineScale, num2, -(int)(num2 * y1), 0, LineScale, 0);
            }
            polygon(array, array2, edge, fill);
            // Frees only values that differ from the colors passed in; a fill that is shared with
            // the edge is skipped here and freed once by the edge check below.
            if (fill != fillColor && fill != edge)
                FreeColor(fill);
            if (edge != edgeColor)
                FreeColor(edge);
        }

        /// <summary>
        /// A pie slice is an arc ring with zero inner radii.
        /// </summary>
        public virtual void sector(int cx, int cy, int rx, int ry, double a1, double a2, int edgeColor, int fillColor)
        {
            DrawEllipticalArc(cx, cy, rx, ry, 0, 0, a1, a2, edgeColor, fillColor);
        }

        public virtual void cylinder(int cx, int cy, int rx, int ry, double a1, double a2, int depthX, int depthY, int edgeColor, int fillColor)
        {
            edgeColor = getARGBColor(edgeColor);
            fillColor = getARGBColor(fillColor);
            // Only the top ellipse's bounding box is tested against the canvas; the call also
            // returns when both colors equal -16777216.
            if (cx + rx < 0 || cy + ry < 0 || cx - rx >= Width || cy - ry >= Height || (edgeColor == -16777216 && fillColor == -16777216))
                return;
            a1 = MathUtil.Mod(a1, 360.0);
            a2 = MathUtil.Mod(a2, 360.0);
            // Points are measured from the vertical, with x = r·sin and y = r·cos subtracted from
            // cy. At 90 degrees, for example, the point is (cx+rx, cy).
            double a3 = MathUtil.ToRadians(a1);
            double a4 = MathUtil.ToRadians(a2);
            double num = rx * Math.Sin(a3);
            double num2 = ry * Math.Cos(a3);
            double num3 = rx * Math.Sin(a4);
            double num4 = ry * Math.Cos(a4);
            // Values under 0.01 become 0, so rounding residue such as cos of 90 degrees gives no
            // stray offset.
            num = ((Math.Abs(num) < 0.01) ? 0.0 : num);
            num2 = ((Math.Abs(num2) < 0.01) ? 0.0 : num2);
            num3 = ((Math.Abs(num3) < 0.01) ? 0.0 : num3);
            num4 = ((Math.Abs(num4) < 0.01) ? 0.0 : num4);
            ArcRenderer renderer = ArcRenderer.Create(this);
            // The outline runs along the top arc, down the end-angle side, along the arc shifted
            // by the depth, and back up the start-angle side. Only the first piece passes false as
            // the last argument.
            renderer.AddArc(cx, cy, rx, ry, a1, a2, num, num2, num3, num4, edgeColor, false);
            renderer.AddLine(cx + num3, cy - num4, cx + num3 + depthX, cy - num4 + depthY, edgeColor, true);
            renderer.AddArc(cx + depthX, cy + depthY, rx, ry, a1, a2, num, num2, num3, num4, edgeColor, true);
            renderer.AddLine(cx + num + depthX, cy - num2 + depthY, cx + num, cy - num2, edgeColor, true);
            renderer.Render(fillColor, false, false);
        }

        internal void DrawEllipticalArc(int cx, int cy, int outerRx, int outerRy, int innerRx, int innerRy, double startAngle, double endAngle, int edgeColor, int fillColor)
        {
            DrawArcRing(cx, cy, outerRx, outerRy, innerRx, innerRy, startAngle, endAngle, edgeColor, edgeColor, edgeColor, edgeColor, 1, fillColor);
        }

        internal void DrawArcRing(int cx, int cy, int outerRx, int outerRy, int innerRx, int innerRy, double startAngle, double endAngle, int startEdgeColor, int endEdgeColor, int outerEdgeColor, int innerEdgeColor, int edgeWidth, int fillColor)
        {
            // Both angles are wrapped by MathUtil.Mod before any trigonometry or sweep
            // calculation.
            startAngle = MathUtil.Mod(startAngle, 360.0);
            endAngle = MathUtil.Mod(endAngle, 360.0);
            fillColor = getARGBColor(fillColor);
            // An edge width below 1 sets every edge color to the fill, so the outline blends into
            // the shape.
            startEdgeColor = ((edgeWidth < 1) ? fillColor : getARGBColor(startEdgeColor));
            endEdgeColor = ((edgeWidth < 1) ? fillColor : getARGBColor(endEdgeColor));
            outerEdgeColor = ((edgeWidth < 1) ? fillColor : getARGBColor(outerEdgeColor));
            innerEdgeColor = ((edgeWidth < 1) ? fillColor : getARGBColor(innerEdgeColor));
            // Each axis is swapped on its own, so outer radii are never smaller than inner ones.
            if (outerRx < innerRx)
                MathUtil.Swap(ref outerRx, ref innerRx);
            if (outerRy < innerRy)
                MathUtil.Swap(ref outerRy, ref innerRy);
            // Returns when both the outer and the inner bounding boxes are off the canvas, or when
            // all five colors equal -16777216.
            if ((cx + outerRx < 0 || cy + outerRy < 0 || cx - outerRx >= Width || cy - outerRy >= Height) && (cx + innerRx < 0 || cy + innerRy < 0 || cx - innerRx >= Width || cy - innerRy >= Height) || (startEdgeColor == -16777216 && endEdgeColor == -16777216 && outerEdgeColor == -16777216 && innerEdgeColor == -16777216 && fillColor == -16777216))
                return;
            ArcRenderer renderer;
            if (edgeWidth <= 1)
            {
                renderer = ArcRenderer.Create(this);
                DrawArcOutline(renderer, cx, cy, outerRx, outerRy, innerRx, innerRy, startAngle, endAngle, startEdgeColor, endEdgeColor, outerEdgeColor, innerEdgeColor);
                renderer.Render(fillColor, false, false);
                return;
            }
            int num = outerEdgeColor;
            // For a non-pattern edge color, the whole ring is filled first by recursing with edge
            // width 1 and fillColor for every color; pattern edges are filled later instead.
            if (!IsPatternColor(num))
            {
                DrawEllipticalArc(cx, cy, outerRx, outerRy, innerRx, innerRy, startAngle, endAngle, fillColor, fillColor);
            }
            ArcRenderer renderer2 = ArcRenderer.Create(this);
            double a = MathUtil.ToRadians(startAngle);
            double a2 = MathUtil.ToRadians(endAngle);
            double num2 = Math.Sin(a);
            double num3 = Math.Cos(a);
            double num4 = Math.Sin(a2);
            double num5 = Math.Cos(a2);
            double num6 = MathUtil.Mod(endAngle - startAngle, 360.0);
            double num7 = GeoHelpers.MidAngle(a, a2);
            // num8 is edgeWidth / sin(num7 - a), where num7 comes from MidAngle. When that angle
            // is 30 degrees and edgeWidth is 4, num8 is 8. Equal start and end angles use outerRx
            // instead.
            double num8 = (a == a2) ? outerRx : (edgeWidth / Math.Sin(num7 - a));
            // A band too thin for two edges, or a sweep of 180 degrees or less whose num8 reaches
            // the outer inset, is drawn solid in the edge color. For example, outerRx 20, innerRx
            // 12 and width 4 give 8 ≤ 8.
            if (outerRx - innerRx <= edgeWidth * 2 || (num6 <= 180.0 && num8 + edgeWidth >= outerRx))
            {
                DrawArcOutline(renderer2, cx, cy, outerRx, outerRy, innerRx, innerRy, startAngle, endAngle, num, num, num, num);
                renderer2.Render(num, false, false);
                return;
            }
            // The inset outer ellipse shrinks rx by edgeWidth and ry by edgeWidth·ry/rx, rounded
            // and clamped at 0. For example, rx 100, ry 50 and width 4 give (200+50)/100 = 2, so
            // ry is 48 and rx is 96.
            int num9 = Math.Max(0, outerRy - (edgeWidth * outerRy + outerRx / 2) / outerRx);
            int num10 = outerRx - edgeWidth;
            double num11 = (double)num9 / (double)num10;
            // num12 is sqrt(num10² − edgeWidth²), about 95.92 for 96 and 4. Combining it with the
            // start and end sines and cosines puts the inset arc's end points edgeWidth inside
            // both straight edges, with y scaled by num11.
            double num12 = Math.Sqrt((double)(num10 * num10 - edgeWidth * edgeWidth));
            double num13 = num12 * num2 + edgeWidth * num3;
            double num14 = (num12 * num3 - edgeWidth * num2) * num11;
            double num15 = num12 * num4 - edgeWidth * num5;
            double num16 = (num12 * num5 + edgeWidth * num4) * num11;
            renderer2.AddArc(cx, cy, num10, num9, MathUtil.ToAngle(num13, num14), MathUtil.ToAngle(num15, num16), num13, num14, num15, num16, num, false);
            // The inset edges meet at the point num8 along num7 in two cases: for a ring with a
            // sweep under 180 degrees whose meeting point clears the inner inset, or for a pie
            // with a sweep up to 300 degrees whose meeting point lies inside the outer radius.
            // Otherwise an inset inner arc closes the band.
            if ((innerRx > 0 && num6 < 180.0 && num8 >= innerRx + edgeWidth) || (innerRx == 0 && num6 <= 300.0 && num8 < outerRx))
            {
                double num17 = num8 * Math.Sin(num7);
                double num18 = num8 * num11 * Math.Cos(num7);
                renderer2.AddLine(cx + num15, cy - num16, cx + num17, cy - num18, num, true);
                renderer2.AddLine(cx + num17, cy - num18, cx + num13, cy - num14, num, true);
            }
            else
            {
                // The inner inset grows ry by edgeWidth times the inner aspect ratio, or times the
                // outer ratio num11 when innerRx is 0.
                int num19 = innerRy + (int)MathUtil.Round(edgeWidth * ((innerRx == 0) ? num11 : ((double)innerRy / (double)innerRx)));
                int num20 = innerRx + edgeWidth;
                double num21 = (double)num19 / (double)num20;
                double num22 = Math.Sqrt((double)(num20 * num20 - edgeWidth * edgeWidth));
                double num23 = num22 * num2 + edgeWidth * num3;
                double num24 = (num22 * num3 - edgeWidth * num2) * num21;
                double num25 = num22 * num4 - edgeWidth * num5;
                double num26 = (num22 * num5 + edgeWidth * num4) * num21;
                renderer2.AddLine(cx + num15, cy - num16, cx + num25, cy - num26, num, true);
                renderer2.AddArc(cx, cy, num20, num19, MathUtil.ToAngle(num23, num24), MathUtil.ToAngle(num25, num26), num23, num24, num25, num26, num, true);
                renderer2.AddLine(cx + num23, cy - num24, cx + num13, cy - num14, num, true);
            }
            // A pattern edge skipped the pre-fill, so the collected inset path is rendered with
            // fillColor, with the third Render argument true.
            if (IsPatternColor(num))
            {
                renderer2.Render(fillColor, false, true);
            }
            // The full outline is appended to the renderer that already holds the inset path, and
            // one Render in the edge color covers both contours.
            DrawArcOutline(renderer2, cx, cy, outerRx, outerRy, innerRx, innerRy, startAngle, endAngle, num, num, num, num);
            renderer2.Render(num, false, false);
        }

        /// <summary>
        /// Adds a boundary without rendering it: the outer arc from start to end, a line to the
        /// inner end point, the inner arc, and a line back to the outer start. When both inner
        /// radii are 0, the inner arc is skipped and the lines meet at the center.
        /// </summary>
        private void DrawArcOutline(ArcRenderer renderer, int cx, int cy, int outerRx, int outerRy, int innerRx, int innerRy, double startAngle, double endAngle, int startEdgeColor, int endEdgeColor, int outerEdgeColor, int innerEdgeColor)
        {
            double a = MathUtil.ToRadians(startAngle);
            double a2 = MathUtil.ToRadians(endAngle);
            double num = Math.Sin(a);
            double num2 = Math.Cos(a);
            double num3 = Math.Sin(a2);
            double num4 = Math.Cos(a2);
            double num5 = outerRx * num;
            double num6 = outerRy * num2;
            double num7 = outerRx * num3;
            double num8 = outerRy * num4;
            double num9 = innerRx * num;
            double num10 = innerRy * num2;
            double num11 = innerRx * num3;
            double num12 = innerRy * num4;
            // Near-zero offsets are snapped to 0 here as well, for the same reason as in cylinder.
            num5 = ((Math.Abs(num5) < 0.01) ? 0.0 : num5);
            num6 = ((Math.Abs(num6) < 0.01) ? 0.0 : num6);
            num7 = ((Math.Abs(num7) < 0.01) ? 0.0 : num7);
            num8 = ((Math.Abs(num8) < 0.01) ? 0.0 : num8);
            num9 = ((Math.Abs(num9) < 0.01) ? 0.0 : num9);
            num10 = ((Math.Abs(num10) < 0.01) ? 0.0 : num10);
            num11 = ((Math.Abs(num11) < 0.01) ? 0.0 : num11);
            num12 = ((Math.Abs(num12) < 0.01) ? 0.0 : num12);
            renderer.AddArc(cx, cy, outerRx, outerRy, startAngle, endAngle, num5, num6, num7, num8, outerEdgeColor, false);
            renderer.AddLine(cx + num7, cy - num8, cx + num11, cy - num12, endEdgeColor, true);
            if (innerRx != 0 || innerRy != 0)
            {
                renderer.AddArc(cx, cy, innerRx, innerRy, startAngle, endAngle, num9, num10, num11, num12, innerEdgeColor, true);
            }
            renderer.AddLine(cx + num9, cy - num10, cx + num5, cy - num6, startEdgeColor, true);
        }
    }
}
