using System;

namespace ChartDirector
{
    /// <summary>
    /// RadialAxis represents the radial axis of PolarChart or RadarChart.
    /// </summary>
    public class RadialAxis : Axis
    {
        /// <summary>
        /// Labels are centred and drawn in a box filled with the background colour and edged with
        /// the line colour; marks added through addMark get the same box.
        /// </summary>
        internal RadialAxis(BaseChart chart, DrawArea d, Charting.ValueFormatter formatter) : base(chart, d, formatter)
        {
            setLabelGap(0);

            TextBox labels = setLabelStyle();
            labels.setAlignment(Chart.Center);
            labels.setBackground(Chart.BackgroundColor, Chart.LineColor);

            setAutoScale(0, 0, 1);
        }

        /// <summary>
        /// Add a mark (grid line) on the radial axis.
        /// </summary>
        /// <param name="pos">pos - The position of the mark on the radial axis.</param>
        /// <param name="lineColor">lineColor - The color to use for drawing the line.</param>
        /// <param name="text">text - The text to display on the grid line.</param>
        /// <param name="font">font - The font for the text.</param>
        /// <param name="fontSize">fontSize - The font size for the text.</param>
        /// <returns>The Mark object representing the mark.</returns>
        public override Mark addMark(double pos, int lineColor, string text, string font, double fontSize)
        {
            Mark m = base.addMark(pos, lineColor, text, font, fontSize);

            m.setBackground(Chart.BackgroundColor, Chart.LineColor);
            return m;
        }

        /// <summary>
        /// Determine whether the angle list holds too few entries to form line segments.
        /// </summary>
        /// <param name="p">p - The angles.</param>
        /// <returns>True if the list holds two entries or fewer, or false otherwise.</returns>
        static bool needFlatColor(double[] p)
        {
            // With two angles or fewer, the points cannot enclose the centre, so callers draw a
            // full circle or ring instead of segments.
            return Charting.MathUtil.GetLength(p) <= 2;
        }

        /// <summary>
        /// Draw a circle, or a closed polyline through the given angles, at the given radius.
        /// </summary>
        /// <param name="d">d - The destination DrawArea to draw the lines.</param>
        /// <param name="xCenter">xCenter - The x coordinate of the center.</param>
        /// <param name="yCenter">yCenter - The y coordinate of the center.</param>
        /// <param name="cx">cx - The radius.</param>
        /// <param name="p">p - The angles of the polyline points.</param>
        /// <param name="cLineColor">cLineColor - The line color. Chart.Transparent draws nothing.</param>
        /// <param name="lineWidth">lineWidth - The line width in pixels.</param>
        internal static void StrokeRadialArc(DrawArea d, int xCenter, int yCenter, int cx, double[] p, int cLineColor, int lineWidth)
        {
            if ((cLineColor == Chart.Transparent) || (lineWidth <= 0))
            {
                return;
            }
            else if (needFlatColor(p))
            {
                //Too few angles to form segments, so a full circle is drawn instead.
                if (lineWidth == 1)
                    d.circle(xCenter, yCenter, cx, cx, cLineColor, Chart.Transparent);
                else
                {
                    // Centres a ring of lineWidth pixels on radius cx. For cx=50 and lineWidth=3,
                    // r2=49 and the ring spans 49..51; for lineWidth=4 it spans 48..51.
                    int r2 = cx - (lineWidth / 2);
                    d.DrawRing(xCenter, yCenter, r2, r2, r2 + lineWidth - 1, r2 + lineWidth - 1, cLineColor, cLineColor);
                }
            }
            else
            {
                // Starts from the last angle so the first segment joins the last point to the
                // first and the polyline closes. Angle 0 points straight up, and angles grow
                // clockwise in screen coordinates (y grows downward).
                double lastA = Charting.MathUtil.ToRadians(p[p.Length - 1]);
                double lastX = xCenter + cx * Math.Sin(lastA);
                double lastY = yCenter - cx * Math.Cos(lastA);
                for (int i = 0; i < p.Length; ++i)
                {
                    double a = Charting.MathUtil.ToRadians(p[i]);
                    double x = xCenter + cx * Math.Sin(a);
                    double y = yCenter - cx * Math.Cos(a);
                    d.line(lastX, lastY, x, y, cLineColor, lineWidth);
                    lastX = x;
                    lastY = y;
                }
            }
        }

        /// <summary>
        /// Fill the band between two radii, as a ring or as polygons through the given angles.
        /// </summary>
        /// <param name="d">d - The destination DrawArea to draw the polygon.</param>
        /// <param name="xCenter">xCenter - The x coordinate of the center.</param>
        /// <param name="yCenter">yCenter - The y coordinate of the center.</param>
        /// <param name="r1">r1 - The first radius.</param>
        /// <param name="r2">r2 - The second radius.</param>
        /// <param name="p">p - The angles of the polygon points.</param>
        /// <param name="cFillColor">cFillColor - The fill color. Chart.Transparent draws nothing.</param>
        internal static void FillRadialBand(DrawArea d, int xCenter, int yCenter, int r1, int r2, double[] p, int cFillColor)
        {
            // A transparent fill draws nothing, not even the fallback ring.
            if (cFillColor == Chart.Transparent)
            {
                return;
            }
            else if (needFlatColor(p))
            {
                //Too few angles to form segments, so a full ring is drawn instead.
                d.DrawRing(xCenter, yCenter, r1, r1, r2, r2, cFillColor, cFillColor);
            }
            else
            {
                // Each quad's points 0 and 1 lie on the previous angle (inner, outer) and points 2
                // and 3 on the current angle (outer, inner). This order keeps the polygon from
                // crossing itself.
                double[] x = new double[4];
                double[] y = new double[4];

                double ma = Charting.MathUtil.ToRadians(p[p.Length - 1]);
                double mSin = Math.Sin(ma);
                double mCos = Math.Cos(ma);

                x[0] = xCenter + r1 * mSin;
                y[0] = yCenter - r1 * mCos;
                x[1] = xCenter + r2 * mSin;
                y[1] = yCenter - r2 * mCos;

                for (int i = 0; i < p.Length; ++i)
                {
                    double a = Charting.MathUtil.ToRadians(p[i]);
                    double sinX = Math.Sin(a);
                    double cosX = Math.Cos(a);

                    x[3] = xCenter + r1 * sinX;
                    y[3] = yCenter - r1 * cosX;
                    x[2] = xCenter + r2 * sinX;
                    y[2] = yCenter - r2 * cosX;

                    d.polygon(x, y, cFillColor, cFillColor);

                    // The current edge becomes the previous edge of the next quad, so neighbouring
                    // quads share an edge with no gap.
                    x[0] = x[3];
                    y[0] = y[3];
                    x[1] = x[2];
                    y[1] = y[2];
                }
            }
        }
    }
}
