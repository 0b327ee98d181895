/*
 * Combines several child charts into one image, each placed at an x/y offset inside this chart.
 * Each child is kept as a ChartBinding whose Row holds the x offset and Column the y offset.
 * Layout, legend layout, image maps, the JS model and drawing each walk the children in the order
 * they were added. PrepareDrawing renders every child and merges it onto this chart's canvas at
 * its offset. Offsets of nested multi-charts are summed up through ParentChart, and plot metrics
 * can be taken from a chosen main chart.
 */
using System;
using System.Collections;
using System.Text;
using Charting;

namespace ChartDirector
{
	public class MultiChart : BaseChart
	{
		private BaseChart m_mainChart;
		private ArrayList m_charts = new ArrayList();
		private bool m_inOffset;

		public MultiChart(int width, int height, int bgColor, int edgeColor, int raisedEffect)
		{
			setSize(width, height);
			setBackground(bgColor, edgeColor, raisedEffect);
		}

		public MultiChart(int width, int height, int bgColor, int edgeColor) : this(width, height, bgColor, edgeColor, 0)
		{
		}

		public MultiChart(int width, int height, int bgColor) : this(width, height, bgColor, - 16777216, 0)
		{
		}

		public MultiChart(int width, int height) : this(width, height, - 65536, - 16777216, 0)
		{
		}

		/// <summary>
		/// A null chart is ignored. Adding the same chart twice stores two bindings. SetParentChart
		/// links the child back so its offsets can be resolved through this chart.
		/// </summary>
		public virtual void  addChart(int x, int y, BaseChart c)
		{
			if (c != null)
			{
				m_charts.Add(new ChartBinding(x, y, c));
				c.SetParentChart(this);
			}
		}

		public virtual BaseChart getChart()
		{
			return getChart(0);
		}

		/// <summary>
		/// Index -1 returns the main chart; any other index outside the list returns null.
		/// </summary>
		public virtual BaseChart getChart(int i)
		{
			if (i == - 1)
				return m_mainChart;
			else if (i >= 0 && i < m_charts.Count)
				return ((ChartBinding) m_charts[i]).Chart;
			else
				return null;
		}

		public virtual int getChartCount()
		{
			return m_charts.Count;
		}

		public virtual void  setMainChart(BaseChart c)
		{
			this.m_mainChart = c;
		}

        /// <summary>
        /// Returns -1 for this chart itself, the position of the first binding holding the same
        /// instance, or -2 when the chart is not a child. The object casts force reference
        /// comparison.
        /// </summary>
        private int IndexOfChart(BaseChart c)
        {
            if ((object)c == (object)this)
                return -1;

            for (int i = 0; i < m_charts.Count; ++i)
            {
                ChartBinding info = (ChartBinding)m_charts[i];
                if ((object)info.Chart == (object)c)
                    return i;
            }
            return -2;
        }

        /// <summary>
        /// Row and Column accumulate x and y, starting from zero for charts that are not children.
        /// For a child at (10, 20) in this chart, which sits at (100, 50) in its parent, the result
        /// is (110, 70). m_inOffset makes a re-entrant call return (0, 0) instead of recursing
        /// again.
        /// </summary>
        private ChartBinding GetChartOffset(BaseChart c)
        {
            ChartBinding offset = new ChartBinding(0, 0, c);

            if (!this.m_inOffset)
            {
                this.m_inOffset = true;
                int itemNo = IndexOfChart(c);

                if (itemNo >= 0)
                {
                    ChartBinding tmpOffset = (ChartBinding)m_charts[itemNo];
                    offset.Row += tmpOffset.Row;
                    offset.Column += tmpOffset.Column;

                    if (ParentChart != null)
                    {
                        tmpOffset = ParentChart.GetChartOffset(this);
                        offset.Row += tmpOffset.Row;
                        offset.Column += tmpOffset.Column;
                    }
                }
                this.m_inOffset = false;
            }

            return offset;
        }

        internal int GetChartOffsetX(BaseChart c)
        {
            return GetChartOffset(c).Row;
        }

		internal int GetChartOffsetY(BaseChart c)
		{
			return GetChartOffset(c).Column;
		}

		internal override double GetPlotMetric(int point)
		{
			// Only metric codes of the form 0x02nn are redirected; the low byte selects the mode.
			if ((point & 0xffffff00) == 0x0200)
			{
				if (m_mainChart != null)
				{
					int index = IndexOfChart(m_mainChart);
					if (index >= 0)
					{
						ChartBinding info = (ChartBinding)m_charts[index];
						int m = point & 0x000000ff;
						// Modes 8 and 2 add the main chart's y offset, all other modes its x
						// offset.
						return m_mainChart.GetPlotMetric(point) + ((m == 8 || m == 2) ? info.Column : info.Row);
					}
					else if ((object)this == (object)m_mainChart)
					{
						if (m_charts.Count == 0)
							return base.GetPlotMetric(point);

						int currMode = point & 0x000000ff;
						// Modes 8 and 4 keep the smallest offset-adjusted child value, the others
						// the largest. With children at y 0 and 100 reporting 30 and 20 in mode 8,
						// the values are 30 and 120, so 30 is returned.
						bool isMaxMode = (currMode == 8 || currMode == 4);
						bool isOppositeAxis = (currMode == 4 || currMode == 6);

						double val2 = (isMaxMode) ? 1e308 : - 1e308;
						for (int i = 0; i < m_charts.Count; ++i)
						{
							ChartBinding info = (ChartBinding) m_charts[i];
							double val1 = info.Chart.GetPlotMetric(point) + (isOppositeAxis ? info.Row : info.Column);
							val2 = isMaxMode ? Math.Min(val2, val1) : Math.Max(val2, val1);
						}
						return val2;
					}
					else
						return m_mainChart.GetPlotMetric(point);
				}
			}
			return base.GetPlotMetric(point);
		}

		internal override System.String BuildImageMap(System.String imageMapHandler, System.String extraParams, System.String extraDynUrlParams, int imgCoorX, int imgCoorY)
		{
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			int i = 0;
			while (i < m_charts.Count)
			{
                ChartBinding offset = (ChartBinding)m_charts[i];

                // Each child's map is shifted by that child's own binding offset; empty results
                // are dropped.
                String tmp = offset.Chart.getHTMLImageMap(imageMapHandler, extraParams, extraDynUrlParams, imgCoorX + offset.Row, imgCoorY + offset.Column);
                if (!MathUtil.IsEmpty(tmp))
                    buffer.Append(tmp);
                
				++i;
			}
			return buffer.ToString();
		}

        internal override void PopulateJsModel(JsonWriter writer)
        {
            base.PopulateJsModel(writer);
            writer.WritePropertyName(StringTable.GetMessage(36084)).BeginArray();

            int i = 0;
			while (i < m_charts.Count)
			{
                // GetChartOffset also adds the offsets of enclosing multi-charts, so the written
                // position is measured from the outermost chart.
                ChartBinding info = GetChartOffset(((ChartBinding)m_charts[i]).Chart);
                writer.BeginObject().WriteProperty(StringTable.GetMessage(21454), info.Row).WriteProperty(StringTable.GetMessage(25637), info.Column)
                    .WritePropertyName(StringTable.GetMessage(36097)).BeginObject();

                info.Chart.PopulateJsModel(writer);
                writer.EndObject().EndObject();
				++i;
			}

            writer.EndArray();
        }

        internal override void LayoutLegendContent() {
            int i = 0;
            while (i < m_charts.Count) {
                ((ChartBinding) m_charts[i]).Chart.layoutLegend();
                ++i;
            }
        }

        internal override void LayoutElements() {
            int i = 0;
            while (i < m_charts.Count) {
                ((ChartBinding) m_charts[i]).Chart.layout();
                ++i;
            }
        }


		internal override void PrepareDrawing()
		{
			int i = 0;
			while (i < m_charts.Count)
			{
				ChartBinding info = (ChartBinding)m_charts[i];
                DrawArea c = info.Chart.makeChart();
                Canvas.merge(c, info.Row, info.Column, 7, 0);
				++i;
			}

		}
	}
}
