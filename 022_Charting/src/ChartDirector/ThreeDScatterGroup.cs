using System;


namespace ChartDirector
{
    /// <summary>
    /// One named point series of a ThreeDScatterChart. It holds the symbol, the pixel offset, the
    /// drop line and the legend icon settings.
    /// </summary>
    public class ThreeDScatterGroup
    {
        private int m_GroupNo;
        internal string Name;
        internal double[] XData;
        internal double[] YData;
        internal double[] ZData;
        private ThreeDScatterChart m_chart;
        private int m_xOffset;
        private int m_yOffset;
        private int m_dropLineWidth;
        private Charting.ShapeRenderer m_symbol = new Charting.ShapeRenderer();
        private int m_fillColor = Chart.Transparent;
        private int m_edgeColor = Chart.LineColor;
        private int m_dropLineColor = Chart.Transparent;
        /// <summary>
        /// A value of -1 means unset. Width -1 uses the symbol itself as the legend icon, height -1
        /// copies the width, and colour -1 follows the colour axis.
        /// </summary>
        private int m_legendWidth = -1;
        private int m_legendHeight = -1;
        private int m_legendColor = -1;

        internal ThreeDScatterGroup(ThreeDScatterChart c, int groupNo, string name)
        {
            m_chart = c;
            m_GroupNo = groupNo;
            Name = name;
            m_xOffset = 0;
            m_yOffset = 0;
        }

        internal void SetData(double[] xData, double[] yData, double[] zData)
        {
            // Each array is cloned before FillInvalidValues runs, so the caller's array is never
            // altered. A null array stays null.
            XData = (xData == null) ? null :
                Charting.MathUtil.FillInvalidValues((double[])xData.Clone(), Chart.NoValue);
            YData = (yData == null) ? null :
                Charting.MathUtil.FillInvalidValues((double[])yData.Clone(), Chart.NoValue);
            ZData = (zData == null) ? null :
                Charting.MathUtil.FillInvalidValues((double[])zData.Clone(), Chart.NoValue);
        }

        internal void UpdateLegend()
        {
            // This runs before the legend checks, so the symbol is initialised even when no legend
            // entry is added.
            m_symbol.Initialize(m_chart.Canvas);

            if (m_chart.getLegend() != null)
            {
                //If Name is empty or null, do not add to legend
                if (!Charting.MathUtil.IsNullOrEmpty(Name))
                {
                    int w = m_legendWidth;
                    int h = m_legendHeight;

                    // A zero width or height keeps the group out of the legend.
                    if ((h == 0) || (w == 0))
                        return;

                    // A negative width uses the symbol's own DrawArea as the icon. Otherwise the
                    // icon is w by h, and a negative h copies w, so setLegendIcon(12) gives 12x12.
                    if (w < 0)
                        m_chart.getLegend().AddEntry(
                            GetLegendId(), new GroupLabelFormatter(this),
                            Chart.Transparent, 0, m_symbol.GetTarget());
                    else
                        m_chart.getLegend().AddEntry(
                            GetLegendId(), new GroupLabelFormatter(this),
                            Chart.Transparent, 0, new Charting.ScatterSymbolDrawer(this, w, (h < 0) ? w : h));
                }
            }
        }

        private void ApplySymbolColor()
        {
            // The legend color follows the color axis unless a certain color is specified by
            // calling setLegendIcon on this object.
            int legendColor = m_legendColor;
            if (legendColor == -1)
            {
                ColorAxis colorAxis = m_chart.colorAxis();
                double value = 0;
                if (colorAxis.IsDateAxis())
                {
                    // On this branch the middle value is the geometric mean. For min 1 and max 100
                    // it is 10; for min -100 and max -1 it is -10. A range crossing zero gives a
                    // negative product, and 1 is used instead. A zero end gives 0.
                    value = colorAxis.getMaxValue() * colorAxis.getMinValue();
                    value = (value < 0) ? 1 : Math.Sqrt(value) * Charting.MathUtil.Sign(
                        colorAxis.getMinValue());
                }
                else
                    value = (colorAxis.getMaxValue() + colorAxis.getMinValue()) / 2;

                SetColorForValue(value);
            }
            else
                m_chart.Canvas.SetMainColors(legendColor, Chart.SameAsMainColor);
        }

        internal void Draw()
        {
            // The edge colour -1 falls back to LineColor here.
            ApplySymbolColor();
            m_symbol.ApplyColors(m_chart.Canvas, m_fillColor,
                (m_edgeColor != -1) ? m_edgeColor : Chart.LineColor);
        }

        internal void DrawSymbol(DrawArea d, int x, int y, int width, int height)
        {
            ApplySymbolColor();
            m_symbol.DrawAt(d, x + width / 2, y + height / 2, width, height);
        }

        internal int[] GetSymbolBounds(double x, double y)
        {
            // The centre is rounded first and then offset. The result is [left, top, right,
            // bottom], and right minus left always equals width. For example, width 5 at ix=10
            // gives 8..13, and width 4 gives 8..12.
            int ix = (int)Math.Round(x) + m_xOffset;
            int iy = (int)Math.Round(y) + m_yOffset;
            DrawArea m = m_symbol.GetTarget();
            int width = m.getWidth();
            int height = m.getHeight();
            int[] ret = new int[4];
            ret[0] = ix - width / 2;
            ret[1] = iy - height / 2;
            ret[2] = ix + (width + 1) / 2;
            ret[3] = iy + (height + 1) / 2;
            return ret;
        }

        private void SetColorForValue(double z)
        {
            // Only a fill of SameAsMainColor takes its colour from the colour axis at z. Any other
            // fill ignores z.
            m_chart.Canvas.SetMainColors((m_fillColor == Chart.SameAsMainColor) ?
                m_chart.colorAxis().getColor(z) : m_fillColor, Chart.SameAsMainColor);
        }

        internal void DrawColoredSymbol(double x, double y, double z)
        {
            SetColorForValue(z);
            DrawArea m = m_symbol.GetTarget();
            m_symbol.DrawAt(m_chart.Canvas,
                (int)Charting.MathUtil.Round(x) + m_xOffset,
                (int)Charting.MathUtil.Round(y) + m_yOffset,
                m.getWidth(), m.getHeight());
        }

        internal bool HasDropLine()
        {
            // A drop line is drawn only when it has both a visible colour and a positive width.
            return (m_dropLineColor != Chart.Transparent) && (m_dropLineWidth > 0);
        }

        internal void DrawDropLine(double x0, double y0, double x1, double y1, double z)
        {
            // Sets the canvas main colour for z before drawing, the same step DrawColoredSymbol
            // takes.
            SetColorForValue(z);
            // Both ends get the symbol offset, so the line stays attached to the shifted symbol.
            m_chart.Canvas.line(
                x0 + m_xOffset, y0 + m_yOffset,
                x1 + m_xOffset, y1 + m_yOffset,
                m_dropLineColor, m_dropLineWidth);
        }

        private int GetLegendId()
        {
            // Ids are spaced 10000 apart and start at 10000: group 0 gives 10000 and group 2 gives
            // 30000.
            return (m_GroupNo + 1) * 10000;
        }

        private int ResolveColor(int color)
        {
            // Only SameAsMainColor passes through to the layout; any other colour becomes -1. The
            // concrete colours stay in m_fillColor and m_edgeColor and are applied in Draw.
            return (color == Chart.SameAsMainColor) ? color : -1;
        }

        /// <summary>
        /// Sets the data symbol to use to represent data points.
        /// </summary>
        ///
        /// <param name="symbol">the symbol to use. If you want to use a custom symbol,
        /// you can call <see cref="setDataSymbol(int[], int, int, int)"/>.</param>
        /// <param name="size">the symbol size in pixels.</param>
        /// <param name="fillColor">the symbol's fill color.</param>
        /// <param name="edgeColor">the symbol's border color.</param>
        /// <param name="lineWidth">the symbol's border width in pixels.</param>
        public virtual void setDataSymbol(int symbol, int size, int fillColor, int edgeColor, int lineWidth)
        {
            // A fill of -1 becomes a per-group default colour: group 2 gets DataColor + 2. The
            // edge keeps -1, and Draw turns it into LineColor.
            m_fillColor = (fillColor != -1) ? fillColor : Chart.DataColor + m_GroupNo;
            m_edgeColor = edgeColor;
            m_symbol.ConfigureLayout(symbol, size, ResolveColor(fillColor), ResolveColor(edgeColor), lineWidth);
        }

        /// <summary>
        /// Sets the data symbol to use to represent data points.
        /// </summary>
        ///
        /// <param name="symbol">the symbol to use. If you want to use a custom symbol,
        /// you can call <see cref="setDataSymbol(int[], int, int, int)"/>.</param>
        /// <param name="size">the symbol size in pixels.</param>
        /// <param name="fillColor">the symbol's fill color.</param>
        /// <param name="edgeColor">the symbol's border color.</param>
        public virtual void setDataSymbol(int symbol, int size, int fillColor, int edgeColor)
        {
            setDataSymbol(symbol, size, fillColor, edgeColor, 1);
        }

        /// <summary>
        /// Sets the data symbol to use to represent data points.
        /// </summary>
        ///
        /// <param name="symbol">the symbol to use. If you want to use a custom symbol,
        /// you can call <see cref="setDataSymbol(int[], int, int, int)"/>.</param>
        /// <param name="size">the symbol size in pixels.</param>
        /// <param name="fillColor">the symbol's fill color.</param>
        public virtual void setDataSymbol(int symbol, int size, int fillColor)
        {
            setDataSymbol(symbol, size, fillColor, -1, 1);
        }

        /// <summary>
        /// Sets the data symbol to use to represent data points.
        /// </summary>
        ///
        /// <param name="symbol">the symbol to use. If you want to use a custom symbol,
        /// you can call <see cref="setDataSymbol(int[], int, int, int)"/>.</param>
        /// <param name="size">the symbol size in pixels.</param>
        public virtual void setDataSymbol(int symbol, int size)
        {
            setDataSymbol(symbol, size, -1, -1, 1);
        }

        /// <summary>
        /// Sets the data symbol to use to represent data points.
        /// </summary>
        ///
        /// <param name="symbol">the symbol to use. If you want to use a custom symbol,
        /// you can call <see cref="setDataSymbol(int[], int, int, int)"/>.</param>
        public virtual void setDataSymbol(int symbol)
        {
            // The default size for built-in symbols is 5 pixels, while the polygon overloads
            // default to 11.
            setDataSymbol(symbol, 5, -1, -1, 1);
        }

        public virtual void setDataSymbol(string image)
        {
            // Image symbols use a transparent fill, so SetColorForValue never applies colour-axis
            // colours to them.
            m_fillColor = Chart.Transparent;
            m_edgeColor = Chart.LineColor;
            m_symbol.SetSource(image);
        }
        public virtual void setDataSymbol2(string image) { setDataSymbol(image); }

        public virtual void setDataSymbol(DrawArea image)
        {
            m_fillColor = Chart.Transparent;
            m_edgeColor = Chart.LineColor;
            m_symbol.SetTarget(image);
        }
        public virtual void setDataSymbol3(DrawArea image) { setDataSymbol(image); }

        /// <summary>
        /// Sets the data symbol to use a custom polygon shape.
        /// </summary>
        ///
        /// <param name="polygon">the vertex x and y coordinates of the polygon.</param>
        /// <param name="size">the symbol size in pixels.</param>
        /// <param name="fillColor">the symbol's fill color.</param>
        /// <param name="edgeColor">the symbol's border color.</param>
        public virtual void setDataSymbol(int[] polygon, int size, int fillColor, int edgeColor)
        {
            // Here a fill of -1 is stored unchanged, with no per-group default.
            m_fillColor = fillColor;
            m_edgeColor = edgeColor;
            m_symbol.ConfigureLayout(polygon, size, ResolveColor(fillColor), ResolveColor(edgeColor));
        }

        /// <summary>
        /// Sets the data symbol to use a custom polygon shape.
        /// </summary>
        ///
        /// <param name="polygon">the vertex x and y coordinates of the polygon.</param>
        /// <param name="size">the symbol size in pixels.</param>
        /// <param name="fillColor">the symbol's fill color.</param>
        public virtual void setDataSymbol(int[] polygon, int size, int fillColor)
        {
            setDataSymbol(polygon, size, fillColor, -1);
        }

        /// <summary>
        /// Sets the data symbol to use a custom polygon shape.
        /// </summary>
        ///
        /// <param name="polygon">the vertex x and y coordinates of the polygon.</param>
        /// <param name="size">the symbol size in pixels.</param>
        public virtual void setDataSymbol(int[] polygon, int size)
        {
            setDataSymbol(polygon, size, -1, -1);
        }

        /// <summary>
        /// Sets the data symbol to use a custom polygon shape.
        /// </summary>
        ///
        /// <param name="polygon">the vertex x and y coordinates of the polygon.</param>
        public virtual void setDataSymbol(int[] polygon)
        {
            setDataSymbol(polygon, 11, -1, -1);
        }

        /// <summary>
        /// Sets the data symbol to use a custom polygon shape.
        /// </summary>
        ///
        /// <param name="polygon">the vertex x and y coordinates of the polygon.</param>
        /// <param name="size">the symbol size in pixels.</param>
        /// <param name="fillColor">the symbol's fill color.</param>
        /// <param name="edgeColor">the symbol's border color.</param>
        public virtual void setDataSymbol4(int[] polygon, int size, int fillColor, int edgeColor)
        {
            setDataSymbol(polygon, size, fillColor, edgeColor);
        }

        /// <summary>
        /// Sets the data symbol to use a custom polygon shape.
        /// </summary>
        ///
        /// <param name="polygon">the vertex x and y coordinates of the polygon.</param>
        /// <param name="size">the symbol size in pixels.</param>
        /// <param name="fillColor">the symbol's fill color.</param>
        public virtual void setDataSymbol4(int[] polygon, int size, int fillColor)
        {
            setDataSymbol(polygon, size, fillColor, -1);
        }

        /// <summary>
        /// Sets the data symbol to use a custom polygon shape.
        /// </summary>
        ///
        /// <param name="polygon">the vertex x and y coordinates of the polygon.</param>
        /// <param name="size">the symbol size in pixels.</param>
        public virtual void setDataSymbol4(int[] polygon, int size)
        {
            setDataSymbol(polygon, size, -1, -1);
        }

        /// <summary>
        /// Sets the data symbol to use a custom polygon shape.
        /// </summary>
        ///
        /// <param name="polygon">the vertex x and y coordinates of the polygon.</param>
        public virtual void setDataSymbol4(int[] polygon)
        {
            setDataSymbol(polygon, 11, -1, -1);
        }

        /// <summary>
        /// Sets the data symbol offset.
        /// </summary>
        ///
        /// <param name="xOffset">the horizontal symbol offset in pixels</param>
        /// <param name="yOffset">the vertical symbol offset in pixels</param>
        public virtual void setSymbolOffset(int xOffset, int yOffset)
        {
            m_xOffset = xOffset;
            m_yOffset = yOffset;
        }

        /// <summary>
        /// Sets the dropline to use to link the data symbol to the x-z plane.
        /// </summary>
        ///
        /// <param name="dropLineColor">the dropline color. Set to Transparent to not
        /// draw the dropline.</param>
        /// <param name="dropLineWidth">the dropline width in pixels</param>
        public virtual void setDropLine(int dropLineColor, int dropLineWidth)
        {
            m_dropLineColor = dropLineColor;
            m_dropLineWidth = dropLineWidth;
        }

        /// <summary>
        /// Sets the dropline to use to link the data symbol to the x-z plane.
        /// </summary>
        ///
        /// <param name="dropLineColor">the dropline color. Set to Transparent to not
        /// draw the dropline.</param>
        public virtual void setDropLine(int dropLineColor)
        {
            setDropLine(dropLineColor, 1);
        }

        /// <summary>
        /// Set the dropline to use the default parameter - line color, 1 pixel wide.
        /// </summary>
        public virtual void setDropLine()
        {
            setDropLine(Chart.LineColor, 1);
        }

        /// <summary>
        /// Sets the legend icon to use for this group.
        /// </summary>
        ///
        /// <param name="width">the icon width.</param>
        /// <param name="height">the icon height.</param>
        /// <param name="color">the icon color. If not specified, the color will depend on
        /// the color axis.</param>
        public virtual void setLegendIcon(int width, int height, int color)
        {
            m_legendWidth = width;
            m_legendHeight = height;
            // A colour of -1 makes the legend icon follow the colour axis midpoint, as computed in
            // ApplySymbolColor.
            m_legendColor = color;
        }

        /// <summary>
        /// Sets the legend icon to use for this group.
        /// </summary>
        ///
        /// <param name="width">the icon width.</param>
        /// <param name="height">the icon height.</param>
        public virtual void setLegendIcon(int width, int height)
        {
            setLegendIcon(width, height, -1);
        }

        /// <summary>
        /// Sets the legend icon to use for this group.
        /// </summary>
        ///
        /// <param name="width">the icon width.</param>
        public virtual void setLegendIcon(int width)
        {
            setLegendIcon(width, -1, -1);
        }

        /// <summary>
        /// Formats legend text through the chart with this group's number, so templates resolve
        /// against this group.
        /// </summary>
        private class GroupLabelFormatter : Charting.TextFormatter
        {
            private ThreeDScatterGroup m_group;

            internal GroupLabelFormatter(ThreeDScatterGroup threeDScatterGroup)
            {
                m_group = threeDScatterGroup;
            }
            internal override string Format(string formatStr, int fosMode)
            {
                return m_group.m_chart.FormatLabel(new Charting.TemplateParser(formatStr, fosMode), m_group.m_GroupNo);
            }
        }
    }
}
