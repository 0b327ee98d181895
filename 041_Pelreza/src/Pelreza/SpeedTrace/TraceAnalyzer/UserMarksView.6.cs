/*
 * Draws the user-marks charts with ChartDirector. RenderChart builds a compact chart for the
 * viewport control from cached series, thinning points when there are more ticks than pixels.
 * UpdateChart builds the main chart: it picks a date-axis format, ties the y range to the viewer's
 * viewport, and overlays GC and CPU zones, mark bands and marker lines. A series' colour and
 * whether it is selected both depend on its position in rangeComboBox. UpdateChart stores plotArea
 * for GetPixelOffset and keeps the full y range in offsetValue and unitFactor between calls, while
 * cachedTicks and seriesCache are filled once from originalTimes and columnCache.
 */
using ChartDirector;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class UserMarksView : DockContent, ITraceView, IClearable
    {
        private void RenderChart(WinViewPortControl viewPortControl, bool cpuMarksModified = false)
        {
            // When the marks change, the markers are reloaded for the visible window. The start is
            // the viewport's left fraction of currentRangeLength shifted by rangeOffset, and the
            // end adds the viewport's width fraction of that length.
            if (cpuMarksModified)
            {
                double startTime = (chartViewer.ViewPortLeft * currentRangeLength) + rangeOffset;
                double endTime = chartViewer.ViewPortWidth * currentRangeLength;

                MainForm.AnalysisData analysisData = MainForm.Instance.GetCachedMetrics(FilePath, ToTicks(startTime), ToTicks(startTime + endTime));
                LoadTraceData(analysisData.Markers);
            }

            if (columnCache == null || columnCache.Count == 0)
            {
                return;
            }

            // Built only on the first render with data. seriesCache gets the same array references
            // as columnCache, not copies, so later renders reuse these arrays.
            if (cachedTicks == null)
            {
                cachedTicks = originalTimes;
                seriesCache = new Dictionary<string, double[]>();

                foreach (KeyValuePair<string, double[]> keyValuePair in columnCache)
                {
                    seriesCache[keyValuePair.Key] = keyValuePair.Value;
                }
            }

            XYChart chart = new XYChart(chartWidth + 80, viewPortControl.Height, 15790335, 0, 1);

            Rectangle rectangle = new Rectangle(60, 0, chartWidth, viewPortControl.Height);

            chart.setRoundedFrame(Chart.CColor(BackColor));
            chart.setBorder(Chart.CColor(BackColor));

            // Masking with 0xFFFFFF keeps only the RGB bytes. The .NET alpha byte is 0xFF for
            // opaque colours, and ChartDirector reads the top byte as transparency.
            int value = Color.White.ToArgb() & 16777215;
            int value2 = Color.White.ToArgb() & 16777215;

            PlotArea plotArea = chart.setPlotArea(rectangle.X, rectangle.Y + 1, rectangle.Width, viewPortControl.Height - 4, 16777215, -1, value2, value, value);
            chart.setClipping();
            chart.xAxis().setColors(-16777216);
            chart.yAxis().setColors(-16777216, -16777216);
            Layer layer = null;

            if (ViewMode == DetailLevel.None)
            {
                BarLayer barLayer = chart.addBarLayer2(1);
                barLayer.setBarGap(-1.7E-100);
                // With a single tick, the one bar is widened to the full plot width so it stays
                // visible.
                if (cachedTicks.Length == 1)
                {
                    barLayer.setBarWidth(chartWidth);
                }

                layer = barLayer;
            }
            else
            {
                layer = chart.addAreaLayer2(1);
            }

            double num = double.MaxValue;
            double num2 = 0.0;
            double[] array = cachedTicks;
            ArrayMath arrayMath = null;

            // Thins the data when there are at least as many ticks as pixels. The step is ticks /
            // (chartWidth / aggregationFactor), using integer division. For example, 4000 ticks
            // with chartWidth 800 and aggregationFactor 2 target 400 bins, so every 10 ticks are
            // aggregated into one point.
            if (array.Length >= chartWidth)
            {
                arrayMath = new ArrayMath(cachedTicks);
                arrayMath.selectRegularSpacing(cachedTicks.Length / (chartWidth / aggregationFactor));
                array = arrayMath.aggregate(cachedTicks, 7);
                layer.setXData(array);
            }

            layer.setXData(array);
            // IsSeriesSelected matches a series only when its first combo index equals
            // SelectedIndex, so at most one series is drawn.
            foreach (string item in seriesCache.Keys)
            {
                if (IsSeriesSelected(item))
                {
                    int color = GetSeriesColor(item) & 16777215;
                    double[] array2 = seriesCache[item];
                    string name = string.Format(CultureInfo.InvariantCulture, SpeedTraceCaptions.RoundTime, item);
                    double[] source = array2;
                    // Each series is aggregated with the same spacing as the x data, so the y
                    // values line up with the thinned ticks.
                    if (arrayMath != null)
                    {
                        source = arrayMath.aggregate(source, 1);
                    }

                    layer.addDataSet(source, color, name).setDataSymbol(1, 7);
                    // The maximum is taken from the raw, unaggregated values. Because it starts at
                    // 0, the y scale never has a negative top.
                    for (int i = 0; i < array2.Length; i++)
                    {
                        double num3 = array2[i];
                        if (num3 < num)
                        {
                            num = num3;
                        }

                        if (num3 > num2)
                        {
                            num2 = num3;
                        }
                    }
                }
            }

            chart.xAxis().setDateScale(0.0, fullRangeLength);
            chart.yAxis().setLinearScale(0.0, num2, 1.7E+308);
            chart.xAxis().setTickDensity(0);
            chart.yAxis().setRounding(round0Min: false, round0Max: false);
            // The image is made before the chart is assigned, so the control only ever receives a
            // finished chart.
            chart.makeImage();
            Action<object> applyChart = state => viewPortControl.Chart = chart;
            TextMatcher.InvokeOnControl(chartViewer, applyChart, Array.Empty<object>());
        }


        private void UpdateChart(WinChartViewer viewer, double min, double max, double[] dateTimes, Dictionary<string, double[]> nameToSeriesData)
        {
            // A zero or NaN maximum leaves the current chart in place.
            if (max == 0.0 || double.IsNaN(max))
                return;
            XYChart chart;

            if (hasLegend)
            {
                chart = new XYChart(chartWidth + 80, chartHeight + 108, 15790335, 0, 1);
                chart.setRoundedFrame(Chart.CColor(BackColor));
                chart.setBorder(Chart.CColor(BackColor));
                int height = 3;

                // Add a legend box near the top of the chart. Set the background and
                // border color to Transparent.
                chart.addLegend(50, height, false, SpeedTraceCaptions.Segoe, 9).setBackground(-16777216, -16777216);
                // Both layouts put the plot bottom at chartHeight + 60. For chartHeight 300, the
                // legend layout plots 305 px from y 55, and the plain layout plots 330 px from y
                // 30. Both end at 360 on a canvas 408 px high.
                plotArea = new Rectangle(60, 55, chartWidth, chartHeight + 25 - 20);
                chart.setPlotArea(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height, 16777215, -1, -1, 13421772, 13421772);
                chart.setClipping();
            }
            else
            {
                chart = new XYChart(chartWidth + 80, chartHeight + 108, 15790335, 0, 1);
                chart.setRoundedFrame(Chart.CColor(BackColor));
                chart.setBorder(Chart.CColor(BackColor));
                plotArea = new Rectangle(60, 30, chartWidth, chartHeight - 20 + 50);
                chart.setPlotArea(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height, 16777215, -1, -1, 13421772, 13421772);
                chart.setClipping();
            }

            chart.yAxis().setWidth(aggregationFactor);
            chart.xAxis().setWidth(aggregationFactor);

            chart.xAxis().setTitle(AppendTimeUnit("Time"));
            comboLabel.Text = AppendTimeUnit("Time") + " (Bins Total=";

            Layer layer = null;
            DateTime dateTime = GetStartTime(traceOutput).AddMilliseconds(min);
            DateTime dateTime2 = GetStartTime(traceOutput).AddMilliseconds(max);

            TimeSpan duration = dateTime2 - dateTime;
            // A bar layer is used only in the default detail level while max is at least min. High
            // detail uses lines, and every other case, including a default-mode span with max
            // below min, uses an area layer.
            if (this.ViewMode == default(DetailLevel) && duration.TotalSeconds >= 0)
            {
                BarLayer barLayer = chart.addBarLayer2(1);
                barLayer.setBarGap(-1.7E-100);
                if (originalTimes.Length == 1)
                {
                    barLayer.setBarWidth(chartWidth);
                }

                layer = barLayer;
            }
            else if (ViewMode == DetailLevel.High)
            {
                layer = chart.addLineLayer2();
            }
            else
            {
                layer = chart.addAreaLayer2(1);
            }

            chartLayer = layer;
            layer.setXData(dateTimes);

            #region Mark Existing Plot Points

            // Unlike RenderChart, every series passed in is plotted here, not just the selected
            // one.
            foreach (var markName in nameToSeriesData.Keys)
            {
                int markColor = GetSeriesColor(markName) & 16777215;
                double[] dataRow = nameToSeriesData[markName];
                string markName2 = markName ?? "";
                layer.addDataSet(dataRow, markColor, markName2).setDataSymbol(1, 7);
            }

            #endregion

            // ConfigureDateAxis returns its end argument unchanged, so max keeps its value here.
            max = ConfigureDateAxis(min, max, chart);
            DateTime newDateTime = GetStartTime(traceOutput).AddMilliseconds(min);
            DateTime newDateTime2 = GetStartTime(traceOutput).AddMilliseconds(max);
            DateTime newDateTime3 = ConfigureDateAxis(newDateTime, newDateTime2, chart);
            // The full y range is measured again after a horizontal zoom, or while offsetValue
            // still equals unitFactor. In those cases layout lets ChartDirector auto-scale and the
            // resulting axis limits are saved.
            bool resetYScale = viewer.ZoomDirection == WinChartDirection.Horizontal || offsetValue == unitFactor;
            if (resetYScale)
            {
                chart.layout();
                offsetValue = chart.yAxis().getMinValue();
                unitFactor = chart.yAxis().getMaxValue();
            }
            else
            {
                // The viewport is measured from the top, while y grows upward, so the top fraction
                // maps down from the maximum. For a full range of 0..100 with ViewPortTop 0.25 and
                // height 0.5, the code gives min 100 - 100*0.75 = 25 and max 100 - 100*0.25 = 75.
                double newMinValue = unitFactor - (unitFactor - offsetValue) * (viewer.ViewPortTop + viewer.ViewPortHeight);
                double newMaxValue = unitFactor - (unitFactor - offsetValue) * viewer.ViewPortTop;
                chart.yAxis().setLinearScale(newMinValue, newMaxValue);
                chart.yAxis().setRounding(round0Min: false, round0Max: false);
            }

            // The CPU overlay is added only while the track button is checked. The zones and
            // markers use plotArea, which was just assigned above.
            DrawCpuLines(chart);
            if (IsTrackButtonChecked)
            {
                DrawCpuOverlay(chart);
            }
            DrawZones(chart);
            DrawMarkers(chart);
            // Makes the x axis follow the viewer's horizontal viewport before the image is made.
            viewer.syncDateAxisWithViewPort(SpeedTraceCaptions.VerBarX, chart.xAxis());
            chart.makeImage();
            Action<object> applyChart = state => viewer.Chart = chart;
            TextMatcher.InvokeOnControl(viewer, applyChart, Array.Empty<object>());
        }


        /// <summary>
        /// A series not found in the combo (-1), or at index 3 and above, falls back to gray.
        /// Callers mask off the alpha byte.
        /// </summary>
        private int GetSeriesColor(string name)
        {
            int num = FindSeriesIndex(name);

            switch (num)
            {
                case 0:
                    return Color.Yellow.ToArgb();
                case 1:
                    return Color.Green.ToArgb();
                case 2:
                    return Color.Brown.ToArgb();
            }

            return Color.Gray.ToArgb();
        }

        /// <summary>
        /// A name missing from the combo is never selected, even when SelectedIndex is -1.
        /// </summary>
        private bool IsSeriesSelected(string name)
        {
            int userMarkIndex = FindSeriesIndex(name);
            if (userMarkIndex == -1)
            {
                return false;
            }

            return rangeComboBox.SelectedIndex == userMarkIndex;
        }

        /// <summary>
        /// Compares each item's ToString with ordinal string equality and returns the first match.
        /// </summary>
        private int FindSeriesIndex(string name)
        {
            for (int i = 0; i < rangeComboBox.Items.Count; i++)
            {
                if (!(rangeComboBox.Items[i].ToString() != name))
                {
                    return i;
                }
            }

            return -1;
        }

        private void DrawMarkers(XYChart c)
        {
            // Each offset in SelectedOffsets gets a red line. SelectedOffset then always gets a
            // blue line, even when nothing is selected, as long as activeMarks is set.
            if (SelectedOffsets != null && SelectedOffsets.Count > 0)
            {
                Color markColor = Color.Red;
                foreach (double offset in SelectedOffsets)
                {
                    double position = offset;
                    DrawMarkerLine(c, position, markColor);
                }
            }

            Color selectedColor = Color.Blue;


            DrawMarkerLine(c, SelectedOffset, selectedColor);

        }

        private void DrawMarkerLine(XYChart c, double position, Color marcColor)
        {
            // Without loaded marks there is no start timestamp to measure from, so nothing is
            // drawn.
            if (activeMarks == null)
            {
                return;
            }

            long startOffset = activeMarks.StartTimestamp;

            // Division runs before subtraction, so the start timestamp is converted from clock
            // ticks to milliseconds and then subtracted. With 10,000,000 ticks per second and a
            // start of 50,000,000 ticks, the start is 5000 ms, so a position of 5250 becomes 250.
            double num = position - startOffset / (activeMarks.ClockTicksPerSecond / 1000.0);
            int num2 = (int)Math.Round(num);

            // The rounded position becomes a zone one axis unit wide, which draws as a thin line.
            c.xAxis().addZone(num2, num2 + 1, marcColor.ToArgb() & 16777215);
        }

        /// <summary>
        /// Converts an axis-unit span into pixels using plotArea.Width and the x range of the chart
        /// currently shown in chartViewer. For 800 px over 0..4000, a span of 50 gives 10 px. It
        /// returns 0 when no XYChart is shown and truncates any fraction.
        /// </summary>
        private int GetPixelOffset(double width)
        {
            XYChart xyChart = chartViewer.Chart as XYChart;

            if (xyChart == null)
            {
                return 0;
            }

            double result = plotArea.Width * (width / (xyChart.xAxis().getMaxValue() - xyChart.xAxis().getMinValue()));
            return (int)result;
        }

        private void DrawZones(XYChart chart)
        {
            // Bands are drawn only while the markers menu item is checked, and only for entries
            // with a non-zero duration.
            if (!markersMenuItem.Checked)
            {
                return;
            }
            foreach (ChartPoint performanceMark in MarkEntries)
            {

                try
                {
                    if (performanceMark.Duration != 0)
                    {
                        Color color = performanceMark.BackgroundColor;
                        // The width is measured on the chart already on screen, not the one being
                        // built.
                        int textLength = GetPixelOffset(performanceMark.Duration);
                        string label = performanceMark.DisplayText;
                        // A label is dropped when its text is empty or the band is under 10 px
                        // wide. In that case the edge lines take ForegroundColor instead of
                        // BackgroundColor.
                        if (String.IsNullOrEmpty(performanceMark.DisplayText) || textLength < 10)
                        {
                            color = performanceMark.ForegroundColor;
                            label = null;
                        }
                        DrawZoneBand(chart,
                            performanceMark.StartTime,
                            performanceMark.StartTime + performanceMark.Duration,
                            label, performanceMark.ForegroundColor, color);
                    }
                }
                catch
                {
                }
            }
        }

        private void DrawZoneBand(XYChart chart, double startTime, double endTime, string name,
            Color textColor, Color markColor)
        {
            // The band is filled with the textColor argument. The start edge carries the label,
            // written vertically at 90 degrees, and the end edge has none.
            chart.xAxis().addZone(startTime, endTime, textColor.ToArgb() & 16777215);

            Mark mark = chart.xAxis().addMark(startTime, markColor.ToArgb() & 16777215, name);
            mark.setLineWidth(1);
            mark.setAlignment(6);
            mark.setFontAngle(90.0);


            Mark mark2 = chart.xAxis().addMark(endTime, markColor.ToArgb() & 16777215, "");
            mark2.setLineWidth(1);
            mark2.setAlignment(4);
            mark2.setFontAngle(90.0);
        }
        private void DrawCpuOverlay(XYChart chart)
        {
            CpuUsageView.DrawZones(chart, activeMarks);
        }
        private void DrawCpuLines(XYChart chart)
        {
            CpuUsageView.DrawGcZones(chart, activeMarks);
        }

        private double GetTimeUnitScale()
        {
            // Uses the same thresholds on fullRangeLength as AppendTimeUnit, so the scale factor
            // and the unit caption always agree. For example, 90000 falls in the middle band and
            // gives 1/1000.
            if (fullRangeLength < 60000)
            {
                return 1.0;
            }

            if (fullRangeLength < 3600000)
            {
                return 1.0 / 1000.0;
            }

            return 1.0 / 60000.0;
        }

        private string AppendTimeUnit(string commonPart)
        {
            if (fullRangeLength < 60000)
            {
                return commonPart + SpeedTraceCaptions.MillisecondsTitleShort;
            }

            if (fullRangeLength < 3600000)
            {
                return commonPart + SpeedTraceCaptions.Seconds;
            }

            return commonPart + SpeedTraceCaptions.Minutes;
        }

        /// <summary>
        /// The label format depends on currentRangeLength, the visible span, not on the start and
        /// end passed in. Every span below 60000 uses the same millisecond format, spans below
        /// 3600000 show seconds, and longer spans show minutes. The end value is returned
        /// unchanged.
        /// </summary>
        private double ConfigureDateAxis(double startTime, double endTime, XYChart chart)
        {
            Axis axis = chart.xAxis();
            axis.setDateScale(startTime, endTime);
            axis.setFormatCondition(SpeedTraceCaptions.Days);
            if (currentRangeLength < 500.0)
            {
                axis.setLabelFormat(SpeedTraceCaptions.DateLayoutMonthDayHoursMinutesSecondsMilliseconds);
            }
            else if (currentRangeLength < 5000.0)
            {
                axis.setLabelFormat(SpeedTraceCaptions.DateLayoutMonthDayHoursMinutesSecondsMilliseconds);
            }
            else if (currentRangeLength < 30000.0)
            {
                axis.setLabelFormat(SpeedTraceCaptions.DateLayoutMonthDayHoursMinutesSecondsMilliseconds);
            }
            else if (currentRangeLength < 60000.0)
            {
                axis.setLabelFormat(SpeedTraceCaptions.DateLayoutMonthDayHoursMinutesSecondsMilliseconds);
            }
            else if (currentRangeLength < 3600000.0)
            {
                axis.setLabelFormat(SpeedTraceCaptions.MonthDayHoursMinutesandSeconds);
            }
            else
            {
                axis.setLabelFormat(SpeedTraceCaptions.monthDayHoursMinutes);
            }

            axis.setDateScale(startTime, endTime);
            return endTime;
        }
    }
}
