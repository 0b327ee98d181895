/*
 * Renders the system-event series as two ChartDirector charts: a detail chart for the main
 * viewer's visible window and an overview chart covering the whole trace. UpdateVisibleRange maps
 * the viewport onto tickPositions, slices each visible series out of seriesCache, thins long
 * slices with ArrayMath and passes the result to DrawDetailChart. DrawOverviewChart builds a
 * full-range snapshot in cachedSamples and cachedSeriesByName once and reuses it on later calls.
 * Both charts hand their finished image to the target control through TextMatcher.InvokeOnControl.
 * GetSeriesColorArgb and IsSeriesHidden tie the same four series names to colors and toolbar
 * toggles, and the marker methods overlay x-axis zones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ChartDirector;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class SystemEventsView : DockContent, ITraceView, IClearable
	{
		/// <summary>
		/// Any exception is caught and discarded, so a failed pass simply draws nothing new.
		/// </summary>
		private void UpdateVisibleRange(WinChartViewer viewer)
		{
			try
			{
				// Declare storage for drawing chart
				double timebase = traceDuration;
				int index = unitComboBox.SelectedIndex;
				double numSeconds = CpuClockHz / 1000d;
				// tickPositions is checked right after this call; if it is still null there is
				// nothing to draw.
				elapsedSeconds = ComputeTickPositions(numSeconds);

				if (tickPositions == null)
					return;

                // Data values are the same as the timestamps, so we just use binary
                // search in the timestamp array to find the indexes corresponding to
                // the current view port.
                double viewPortStartTime = viewer.ViewPortLeft * timebase;
                // Viewport values are fractions of the trace. For example, ViewPortLeft 0.25,
                // ViewPortWidth 0.5 and traceDuration 1000 give a window from 250 to 750.
                double viewPortEndTime = viewPortStartTime + viewer.ViewPortWidth * timebase;

                int startIndex = Array.BinarySearch<double>(tickPositions, viewPortStartTime);
                // A miss returns the complement of the insertion point, and subtracting one picks
                // the last tick before the window start, so a partly visible first bar is kept.
                // With ticks {0,10,20} and start 15 the insertion point is 2, so startIndex is 1.
                // A start before the first tick gives -1, which is clamped to 0 below.
                if (startIndex < 0) startIndex = ~startIndex - 1;

                int endIndex = Array.BinarySearch<double>(tickPositions, viewPortEndTime);
                // A miss takes the first tick after the window end, or the last tick when the end
                // lies past all ticks. With ticks {0,10,20}, end 15 gives 2, and end 25 gives
                // insertion point 3, which equals Length, so the index becomes 2.
                if (endIndex < 0) endIndex = (~endIndex < tickPositions.Length) ? ~endIndex : tickPositions.Length - 1;

				// In case data points are missing in region of interest, use point as closest
				// available.
				if (startIndex < 0) 
				{
					startIndex = 0;
				}
				if (endIndex < 0) 
				{
                    endIndex = 0 ;
				}
                // The count includes both ends, so indexes 1 to 2 give 2 points. With an empty
                // tick array both indexes clamp to 0, index1 is 1 and timestamps stays a single
                // zero entry.
                int index1 = endIndex - startIndex + 1;
				if (index1 <= 0)
					return;

				// Store the required data series in the data arrays		
				double[] timestamps = new double[ index1 ];
				Dictionary<string, double[]> stackDataSets = new Dictionary<string, double[]>();
                
                if (tickPositions.Length > 0 )
                    Array.Copy( tickPositions, startIndex , timestamps, 0, index1);
                
                // These four names are the same ones matched in GetSeriesColorArgb and
                // IsSeriesHidden; a series outside this list is never sliced here.
                string[] valueNames = new string[] {
														StringTable.GetString2(55026),
														StringTable.GetString2(55043),
														StringTable.GetString2(18602),
														StringTable.GetString2(55058)
				};

				foreach (string valueName in valueNames)
				{
					// We check first that the data is available.
					if (!seriesCache.ContainsKey(valueName))
						continue;

					if (IsSeriesHidden(valueName))
						continue;

					if (seriesCache.ContainsKey(valueName))
					{
						double[] tmpData = seriesCache[valueName];

						// Make the arrays exactly the same size
						index1 = Math.Min(tmpData.Length - startIndex, index1);
						double[] newValues = new double[index1];
						Array.Copy(tmpData, startIndex, newValues, 0, index1);
						stackDataSets[valueName] = newValues;
					}
				}

                // When the slice holds at least one point per chart pixel, it is thinned. With
                // 2000 points, chartWidth 800 and barSpacing 2, the spacing argument is 2000 /
                // (800 / 2) = 5. Timestamps and every visible series are reduced through the same
                // ArrayMath so they stay aligned.
                if (timestamps.Length >= chartWidth )
                {

                    ArrayMath m = new ArrayMath( timestamps );
                    ArrayMath a = m.selectRegularSpacing(timestamps.Length / (chartWidth / barSpacing)); 

                    timestamps = m.aggregate(timestamps, 7);
					// Walks every cached key, but stackDataSets holds only series that passed both
					// checks in the slicing loop.
					foreach(string valueName in seriesCache.Keys)
					{
						if (IsSeriesHidden(valueName))
							continue;

						double[] dataArray = stackDataSets[valueName];

                        dataArray = m.aggregate(dataArray, 1);

						stackDataSets[valueName] = dataArray;
					}
                }
                DrawDetailChart(viewer, viewPortStartTime, viewPortEndTime, timestamps, stackDataSets);
            }
            catch { }
            finally { }

		}

		/// <summary>
		/// Draws the navigation chart for the whole trace into the viewport control; the
		/// ChartRenderContext carries the viewport, chart and image to the final apply step.
		/// </summary>
		private void DrawOverviewChart(WinViewPortControl viewport)
		{
			ChartRenderContext context = new ChartRenderContext();
			context.ViewPort = viewport;
			context.Owner = this;

			// No data to draw
			if (seriesCache?.Count == 0)
				return;

			// The snapshot is built only while cachedSamples is null; once set, later calls reuse
			// it and skip the fetching and binning.
			if (cachedSamples == null)
			{
				// When the main viewer is zoomed, metrics for DataOffset to DataOffset + dataScale
				// are fetched. The viewport is then widened to the full range while ticks are
				// recomputed and the four Bin methods run, so the snapshot covers the whole trace
				// rather than the zoomed window.
				if (chartViewer.ViewPortLeft > 0 || chartViewer.ViewPortWidth < 1)
				{
					double t = DataOffset;
					double v = 1d * dataScale;
					MainForm.AnalysisData tmp = MainForm.Instance.GetCachedMetrics(SourceName, ToTraceTicks(t), ToTraceTicks(t + v));

					double tmpViewPortLeft = chartViewer.ViewPortLeft;
					double tmpViewPortWidth = chartViewer.ViewPortWidth;

					chartViewer.ViewPortLeft = 0;
					chartViewer.ViewPortWidth = 1;

					double numSeconds = CpuClockHz / 1000d;
					elapsedSeconds = ComputeTickPositions(numSeconds);

					cachedSamples = tickPositions;

					BinEvents(tmp.Modules);
					BinMessages(tmp.Callstacks);
					BinRegistryRecords(tmp.Functions);
					BinTextRecords(tmp.Threads);

					// Restores the user's zoom so the detail chart keeps its window after the
					// snapshot is taken.
					chartViewer.ViewPortWidth = tmpViewPortWidth;
					chartViewer.ViewPortLeft = tmpViewPortLeft;
				}
				else
					cachedSamples = tickPositions;

				// Create a copy of the dictionary in case it gets changed during computation.
				cachedSeriesByName = new Dictionary<string, double[]>();
				// Only the dictionary is new; the arrays are shared references, so later key
				// changes in seriesCache do not affect the snapshot, but in-place edits to an
				// array would.
				foreach (var kvp in seriesCache)
				{
					cachedSeriesByName[kvp.Key] = kvp.Value;
				}
			}

			context.Chart = new XYChart(chartWidth + 80, context.ViewPort.Height, 0xf0f0ff, 0x000000, 1);
			Rectangle pa = new Rectangle(60, 0, chartWidth, context.ViewPort.Height);
			context.Chart.setRoundedFrame(Chart.CColor(BackColor));
			context.Chart.setBorder(Chart.CColor(BackColor));
			// Color.ToArgb sets the alpha byte to 0xFF, and ChartDirector reads a nonzero top byte
			// as transparency, so the mask keeps just the opaque RGB part.
			int gridColor = Color.White.ToArgb() & 0xffffff;
			int edgeColor = Color.White.ToArgb() & 0xffffff;
			// The width comes from the plotArea field, which DrawDetailChart sets, so both charts
			// line up horizontally.
			context.Chart.setPlotArea(pa.X, pa.Y + 1, plotArea.Width, context.ViewPort.Height - 4, 0xffffff, -1, edgeColor, gridColor, gridColor);
			context.Chart.setClipping();
			context.Chart.xAxis().setColors(Chart.Transparent);
			context.Chart.yAxis().setColors(Chart.Transparent, Chart.Transparent);

            Layer dataLayer = null;
            if (DisplayMode == ChartType.Primary)
            {
                BarLayer b = context.Chart.addBarLayer2(1);
                b.setBarGap(Chart.TouchBar);
                // With a single sample, the bar is widened to the full chart so it fills the plot
                // instead of showing as a thin sliver.
                if (cachedSamples != null && cachedSamples.Length == 1)
                {
                    b.setBarWidth(chartWidth);
                }
                dataLayer = b;
            }
            else
            {
                dataLayer = context.Chart.addAreaLayer2(1);
            }
            // maxValue starts at 0, so the y scale never tops out below zero even when all totals
            // are negative.
            double minValue = Double.MaxValue, maxValue = 0;

			// The layer is already created here; returning skips the image, so the viewport keeps
			// whatever it showed before.
			if (cachedSamples == null)
				return;

			double[] timestamps = cachedSamples;
			ArrayMath m = null;
			
			// m stays null when no thinning is needed, which leaves each series untouched in the
			// loop below.
			if (timestamps.Length >= chartWidth)
			{
				m = new ArrayMath(cachedSamples);
				m.selectRegularSpacing(cachedSamples.Length / (chartWidth / barSpacing));
				timestamps = m.aggregate(cachedSamples, 7);
				dataLayer.setXData(timestamps);
			}
			dataLayer.setXData(timestamps);

            // Sums the visible series point by point so the y-axis maximum covers their combined
            // height at the tallest point.
            double[] totalValue = new double[timestamps.Length];
			foreach (string value in cachedSeriesByName.Keys)
			{
				if (IsSeriesHidden(value))
					continue;

				int color = GetSeriesColorArgb(value) & 0xffffff;
				double[] dataArray = cachedSeriesByName[value];
				double[] newDataArray = dataArray;

				if (m != null)
					newDataArray = m.aggregate(newDataArray, 1);

				string valueNameLabel = value ?? "";
				dataLayer.addDataSet(newDataArray, color, valueNameLabel).setDataSymbol(1, 7);

				for (int x = 0; x < newDataArray.Length; x++)
				{
					double data = newDataArray[x];
					totalValue[x] += data;
				}

			}

			for (int i = 0; i < totalValue.Length; i++)
			{
				double data = totalValue[i];
				if (data > maxValue)
					maxValue = data;

				if (data < minValue)
					minValue = data;
			}

            // The x-axis spans the whole trace, and rounding is off so the y top equals the peak
            // total exactly.
            context.Chart.xAxis().setDateScale(0, traceDuration);
            context.Chart.yAxis().setLinearScale(0, maxValue, Chart.NoValue);
            context.Chart.xAxis().setTickDensity(0);
            context.Chart.yAxis().setRounding(false, false);

            context.Image = context.Chart.makeImage();

            // ApplyChartToViewPort is run through TextMatcher.InvokeOnControl with the viewport as
            // the target control.
            Action<object> method = new Action<object>(context.ApplyChartToViewPort);
            TextMatcher.InvokeOnControl(context.ViewPort, method, Array.Empty<object>());
        }

	    /// <summary>
	    /// Builds the zoomed chart from already-sliced data. A zero or NaN end time means there is
	    /// no window yet, so nothing is drawn.
	    /// </summary>
	    private void DrawDetailChart(WinChartViewer viewer, double startTime, double endTime, double[] timestamps, Dictionary<string, double[]> seriesData)
        {
            ChartViewerUpdater updater = new ChartViewerUpdater();
            updater.Viewer = viewer;
            if (endTime == 0 || double.IsNaN(endTime))
                return;

            XYChart c = null;
            int legendTop = 0;

            // The tall layout adds a header and a legend at the top, and its plot starts at y 55
            // with height chartHeight + 5. The compact layout starts at y 30 with height
            // chartHeight + 30.
            if (isTallLayout)
            {
                c = new XYChart( chartWidth + 80, chartHeight + 108, 0xf0f0ff, 0x000000, 1);
                c.setRoundedFrame(Chart.CColor(BackColor));
                c.setBorder(Chart.CColor(BackColor));
                ApplyChartHeader(c, null);

                legendTop = 3;

                c.addLegend( 50, legendTop, false, StringTable.GetString2(4672), 9 ).setBackground( Chart.Transparent, Chart.Transparent );

			    // plotArea is a field, and DrawOverviewChart reads its width, so the overview
			    // tracks whichever layout was last drawn here.
			    plotArea = new Rectangle( 60, 55, chartWidth, chartHeight + 25 - 20 );
    		    c.setPlotArea(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);
    		    c.setClipping();
            }
            else
            {
                c = new XYChart( chartWidth + 80, chartHeight + 108, 0xf0f0ff, 0x000000, 1);
                c.setRoundedFrame(Chart.CColor(BackColor));

                plotArea = new Rectangle(60, 30, chartWidth, chartHeight - 20 + 50);
			    c.setPlotArea(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);
			    c.setClipping();
            }
            updater.Chart = c;

            c.yAxis().setWidth(barSpacing);
            c.xAxis().setWidth(barSpacing);
            ChartDirector.TextBox TimeBarTitle = c.xAxis().setTitle(Localize(StringTable.GetString2(4693)));
            rangeLabel.Text = Localize(StringTable.GetString2(53131)) + StringTable.GetString2(31472);

            // Set yAxis title
            int unitIndex = unitComboBox.SelectedIndex;
            // The y title follows the unit combo index; any index other than 0, 1 or 2 leaves the
            // axis untitled.
            if (unitIndex == 0)
            {
                c.yAxis().setTitle(StringTable.GetString2(54823), StringTable.GetString2(4672), 9);
            }
            else if (unitIndex == 1)
            {
                c.yAxis().setTitle(StringTable.GetString2(56053), StringTable.GetString2(4672), 9);
            }
            else if (unitIndex == 2)
            {
                c.yAxis().setTitle(StringTable.GetString2(56088), StringTable.GetString2(4672), 9);
            }

            double timeScale = GetTimeScale();
            Layer dataLayer = null;
            DateTime startDate = GetTraceStartTime(LoadedTrace).AddMilliseconds(startTime);
            DateTime endDate = GetTraceStartTime(LoadedTrace).AddMilliseconds(endTime);
            TimeSpan range = endDate - startDate;

            // Bars are used in Primary mode whenever the end date is not earlier than the start
            // date; other modes draw an area layer.
            if (DisplayMode == ChartType.Primary && range.TotalSeconds >= 0.0)
            {
                BarLayer b = c.addBarLayer2(1);
                b.setBarGap(Chart.TouchBar);
                // This checks the full tickPositions array rather than the sliced timestamps, so
                // only a one-tick trace gets a full-width bar.
                if (tickPositions.Length == 1)
                {
                    b.setBarWidth(chartWidth);
                }
                dataLayer = b;
            }
            else
            {
                dataLayer = c.addAreaLayer2(1);
            }

            dataLayer.setXData(timestamps);

            foreach (string value in seriesData.Keys)
            {
                int color = GetSeriesColorArgb(value) & 0xffffff;

                double[] dataArray = seriesData[value];
                String valueName = String.Format(StringTable.GetString2(1313), value);

                dataLayer.addDataSet(dataArray, color, valueName).setDataSymbol(1, 7);
            }

            // The numeric overload may adjust the end time, so the dates are recomputed from the
            // returned value before the date overload runs.
            endTime = SetupTimeAxis(startTime, endTime, c);
            startDate = GetTraceStartTime(LoadedTrace).AddMilliseconds(startTime);
            endDate = GetTraceStartTime(LoadedTrace).AddMilliseconds(endTime);
            SetupTimeAxis(startDate, endDate, c);

            // On horizontal zoom, or when no y range is stored yet, the chart auto-scales and the
            // range is remembered. Otherwise the vertical viewport maps onto the stored range:
            // with offset 0, scale 100, ViewPortTop 0.2 and height 0.5, the axis runs from 30 to
            // 80.
            if (updater.Viewer.ZoomDirection == WinChartDirection.Horizontal || lastOffset == lastScale)
            {
                c.layout();
                lastOffset = c.yAxis().getMinValue();
                lastScale = c.yAxis().getMaxValue();
            }
            else
            {
                double minY = lastScale - (lastScale - lastOffset) * (updater.Viewer.ViewPortTop + updater.Viewer.ViewPortHeight);
                double maxY = lastScale - (lastScale - lastOffset) * updater.Viewer.ViewPortTop;
                c.yAxis().setLinearScale(minY, maxY);
                c.yAxis().setRounding(false, false);
            }

            // The overlays are added after the y scale is fixed, so their zones and ranges use the
            // final axis.
            DrawSelection(c);
            if (toolbarButton2.Checked)
            {
                DrawAuxiliaryLayer(c);
            }
            DrawTraceMarkers(c);
            DrawMarkers(c);

            updater.Viewer.syncDateAxisWithViewPort(StringTable.GetString2(4646), c.xAxis());
            updater.Image = c.makeImage();

            Action<object> setupImage = new Action<object>(updater.ApplyChartToViewer);
            TextMatcher.InvokeOnControl(updater.Viewer, setupImage, Array.Empty<object>());
        }

        /// <summary>
        /// Returns 0 for any unknown name; after the 0xffffff mask, such a series would be drawn
        /// black.
        /// </summary>
        private int GetSeriesColorArgb(string layerName)
        {
            if (layerName == StringTable.GetString2(55026))
                return Color.Blue.ToArgb();
            if (layerName == StringTable.GetString2(55043))
                return Color.Yellow.ToArgb();
            if (layerName == StringTable.GetString2(18602))
                return Color.Green.ToArgb();
            if (layerName == StringTable.GetString2(55058))
                return Color.Brown.ToArgb();

            return 0;
        }

        /// <summary>
        /// Unknown names count as hidden, so a cached key outside the four is skipped by both
        /// charts.
        /// </summary>
        private bool IsSeriesHidden(string layerName)
        {
            if (layerName == StringTable.GetString2(55026))
                return (!toolbarButton3.Checked);
            if (layerName == StringTable.GetString2(55043))
                return (!toolbarButton4.Checked);
            if (layerName == StringTable.GetString2(18602))
                return (!toolbarButton5.Checked);
            if (layerName == StringTable.GetString2(55058))
                return (!toolbarButton7.Checked);

            return true;
        }

        /// <summary>
        /// Draws a red zone for each stored offset and always draws a blue zone at ViewerZoom.
        /// </summary>
        private void DrawMarkers(XYChart chart)
        {
            if (ViewerOffsets != null && ViewerOffsets.Count > 0)
            {
                Color offsetColor = Color.Red;
                foreach (double offset in ViewerOffsets)
                {
                    AddMarkerZone(chart, offset, offsetColor);
                }
            }
            Color zoomColor = Color.Blue;
            AddMarkerZone(chart, ViewerZoom, zoomColor);
        }

        private void AddMarkerZone(XYChart chart, double timeStamp, Color color)
        {
            if (ViewModel == null) return;
            long CpuTimestampIndex = ViewModel.TimestampIndex;
			long CpuFirstRecord = ViewModel.FirstRecord;
			// Converts the timestamp index from ticks to milliseconds and subtracts it. With
			// Frequency 2,000,000 and TimestampIndex 4,000,000 the base is 2000, so timeStamp
			// 2500.4 gives a zone from 500 to 501.
			double rel = timeStamp - CpuTimestampIndex / (ViewModel.Frequency / 1000d);
			int pos = (int)Math.Round( rel);
			chart.xAxis().addZone(pos,pos+1, color.ToArgb() & 0xffffff);
		}

		/// <summary>
		/// Runs only when logMenuItem is checked, skips zero-length events and swallows per-item
		/// errors so one bad point does not stop the rest.
		/// </summary>
		private void DrawTraceMarkers(XYChart chart)
		{
			if ( !logMenuItem.Checked ) return;

			foreach( ChartPoint b in TraceEvents )
			{
				ChartPoint item = b;
				try
				{
					if ( item.ElapsedTime != 0 )
					{
						System.Drawing.Color color	= item.Color;
						int nZoom = GetZoom( item.ElapsedTime );
						string text = item.Text;
						// Below zoom level 10, or when an event has no text, the label is dropped
						// and the graph color is used for both colors.
						if ( string.IsNullOrEmpty(item.Text) || nZoom < 10 )
						{
							color = item.GraphColor;
							text = null;
						}
						DrawEventRange(chart, item.TimeStamp,item.TimeStamp+item.ElapsedTime, text, item.GraphColor, color  );
					}
				}
				catch
				{
				}
			}
		}

    }
}
