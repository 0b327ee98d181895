/*
 * Renders the call history of a trace as a ChartDirector image. It plots a total-time series per
 * thread and method key, plus an own-time series when HasOwnTime() holds, against milliseconds
 * since the trace start. DrawChart cuts the stored series (_timeStamps, _thread2SeriesTotalTime,
 * _thread2SeriesOwnTime) to the viewer's viewport and downsamples them when there are more points
 * than the chart is wide. It then overlays comment zones and selection marks. DrawFullChartPreview
 * draws the whole range into the viewport control, and both methods write the finished image to
 * the shared _image field before handing it to their control through Utility.SafeInvoke. The
 * toolbar handlers switch the viewer's mouse mode between scrolling, zooming and commenting, and
 * the export handler saves the shown chart to a file.
 */
using ChartDirector;
using Pelreza.Common;
using Pelreza.SpeedTrace.Analysis;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.TraceProcessing;


namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallHistoryView : DockContent, IAnalysisView
	{

		/// <summary>
		/// Builds the tooltip image map on a thread-pool thread; any exception it throws is
		/// swallowed, so a failure only leaves the chart without tooltips.
		/// </summary>
		private void AsyncUpdateImageMap()
		{
			ThreadPool.QueueUserWorkItem(_ =>
			{
				try
				{
					this.UpdateImageMap(winChartViewer1);
				}
				catch
				{

				}
			});
		}

		#region DrawChart

		/// <summary>
		/// Draws the visible part of the chart into viewer. The viewport fractions become
		/// milliseconds, the matching index range is found by binary search, and the series are
		/// copied out so that the later aggregation and zero-to-gap edits never touch the stored
		/// arrays.
		/// </summary>
		private void DrawChart(WinChartViewer viewer)
		{
			// Get the start date and end date that are visible on the chart.
			double viewPortStartDate = DateRangeMs * viewer.ViewPortLeft;
			// ViewPortLeft and ViewPortWidth are fractions of the full range; with DateRangeMs
			// 10000, left 0.2 and width 0.1 the visible span is 2000 to 3000 ms.
			double viewPortEndDate = viewPortStartDate + viewer.ViewPortWidth * DateRangeMs;

			// Get the data values that are visible on the chart.
			double clockSpeed = ClockSpeed / 1000d;
			double timeStamp = UpdateTimeStamps(clockSpeed);
			// Nothing is drawn while no time stamps exist after UpdateTimeStamps.
			if (_timeStamps == null) return;
			int startIndex = Array.BinarySearch(_timeStamps, viewPortStartDate);
			// When the start is not an exact stamp, BinarySearch returns the complement of the
			// first larger index, and stepping one back keeps the point just left of the viewport.
			// With stamps 0, 10, 20, 30 and a start of 15 it returns ~2, so startIndex becomes 1
			// (stamp 10).
			if (startIndex < 0) startIndex = ~startIndex - 1;

			int endIndex = Array.BinarySearch(_timeStamps, viewPortEndDate);
			// For the end the insertion point itself is kept, which is the first point past the
			// viewport: with an end of 25 that is index 3 (stamp 30). An end beyond the last stamp
			// gives an insertion point equal to Length, which is clamped to the last index.
			if (endIndex < 0) endIndex = ~endIndex < _timeStamps.Length ? ~endIndex : _timeStamps.Length - 1;
			// A start before the first stamp yields -1 above, so both indices are clamped to 0.
			if (startIndex < 0) startIndex = 0;
			if (endIndex < 0) endIndex = 0;
			int noOfPoints = endIndex - startIndex + 1;
			if (noOfPoints <= 0) return;

			// Extract the part of the data arrays that are visible.
			double[] viewPortTimeStamps = new double[noOfPoints];
			// Visible total-time and own-time slices per key; an own-time entry exists only for
			// keys that also have an own-time series.
			Dictionary<ThreadMethod, double[]> viewPortMLine = new Dictionary<ThreadMethod, double[]>();
			Dictionary<ThreadMethod, double[]> viewPortMLine1 = new Dictionary<ThreadMethod, double[]>();

			Array.Copy(_timeStamps, startIndex, viewPortTimeStamps, 0, noOfPoints);

			foreach (ThreadMethod thread in this._thread2SeriesTotalTime.Keys)
			{
				if (this._thread2SeriesTotalTime.ContainsKey(thread))
				{
					double[] src = this._thread2SeriesTotalTime[thread];
					double[] viewPortMLine_ = new double[noOfPoints];
					Array.Copy(src, startIndex, viewPortMLine_, 0, noOfPoints);
					viewPortMLine[thread] = viewPortMLine_;
				}
				if (HasOwnTime())
				{

					if (this._thread2SeriesOwnTime.ContainsKey(thread))
					{
						double[] src = this._thread2SeriesOwnTime[thread];
						double[] viewPortMLine_ = new double[noOfPoints];
						Array.Copy(src, startIndex, viewPortMLine_, 0, noOfPoints);
						viewPortMLine1[thread] = viewPortMLine_;
					}
				}
			}


			// Downsampling runs only when the slice holds at least as many points as the chart is
			// wide in pixels.
			if (viewPortTimeStamps.Length >= _chartWidth)
			{

				ArrayMath m = new ArrayMath(viewPortTimeStamps);

				var width = _chartWidth / _pixelSize;
				// spacing is the number of raw points folded into one plotted point, in integer
				// division: 3000 points with _chartWidth 1000 and _pixelSize 2 give width 500 and
				// spacing 6.
				var spacing = viewPortTimeStamps.Length/ width;

				// selectRegularSpacing changes m, and the m.aggregate calls below group the series
				// by it; the stamps themselves are thinned separately by AggregateTimeStamps.
				ArrayMath m1 = m.selectRegularSpacing(spacing);
				viewPortTimeStamps = AggregateTimeStamps(viewPortTimeStamps, spacing);
				foreach (ThreadMethod thread in this._thread2SeriesTotalTime.Keys)
				{
					double[] viewPortKeyValues = viewPortMLine[thread];

					// The combo box text, compared in lower case, picks how each group of
					// total-time values is combined; "min" uses Chart.AggregateMin, while "max"
					// and every other text use their own method codes.
					switch (this.toolStripComboBoxAggregationType.Text.ToLower())
					{
						case "min":
							viewPortKeyValues = m.aggregate(viewPortKeyValues, Chart.AggregateMin);
							break;

						case "max":
							viewPortKeyValues = m.aggregate(viewPortKeyValues, 5);
							break;

						default:
							viewPortKeyValues = m.aggregate(viewPortKeyValues, 1);
							break;
					}
					viewPortMLine[thread] = viewPortKeyValues;

					if (HasOwnTime())
					{
						if (viewPortMLine1.ContainsKey(thread))
						{
							double[] viewPortKeyValues1 = viewPortMLine1[thread];
							// Own-time series always use the default method, whatever the combo
							// box shows.
							viewPortKeyValues1 = m.aggregate(viewPortKeyValues1, 1);
							viewPortMLine1[thread] = viewPortKeyValues1;
						}
					}
				}
			}

			// Zeros become Chart.NoValue so that spans without calls show as gaps instead of
			// dropping to the axis; this runs after aggregation, so a group whose result is zero
			// is hidden too.
			foreach (ThreadMethod thread in this._thread2SeriesTotalTime.Keys)
			{
				double[] viewPortKeyValues = viewPortMLine[thread];
				for (int i = 0; i < viewPortKeyValues.Length; i++)
					if (viewPortKeyValues[i] == 0) viewPortKeyValues[i] = Chart.NoValue;

				if (HasOwnTime())
				{
					if (viewPortMLine1.ContainsKey(thread))
					{
						double[] viewPortKeyValues1 = viewPortMLine1[thread];
						for (int i = 0; i < viewPortKeyValues1.Length; i++)
							if (viewPortKeyValues1[i] == 0) viewPortKeyValues1[i] = Chart.NoValue;
					}
				}
			}


			#region Create a XYChart containing the plot area

			XYChart c;

			// Both layouts use the same image size. With a legend, the plot area starts 35 pixels
			// down, below the legend at y 3, and is 25 pixels taller than without one.
			if (_showLegend)
			{
				c = new XYChart(_chartWidth + 80, _chartHeight + 108, 0xf0f0ff, 0, 1);
				c.setRoundedFrame(Chart.CColor(this.BackColor));
				c.setBorder(Chart.CColor(this.BackColor));

				int legendY = 3;
				LegendBox legendBox = c.addLegend(50, legendY, false, "Arial Bold", 9);
				legendBox.setBackground(Chart.Transparent, Chart.Transparent);
				// _plotArea is kept in a field because GetPixelWidthFromDuration and
				// DrawFullChartPreview read its width.
				_plotArea = new Rectangle(60, 35, _chartWidth, _chartHeight + 45);
				PlotArea p = c.setPlotArea(_plotArea.X, _plotArea.Y, _plotArea.Width, _plotArea.Height, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);
				c.setClipping();

			}
			else
			{
				c = new XYChart(_chartWidth + 80, _chartHeight + 108, 0xf0f0ff, 0, 1);
				c.setRoundedFrame(Chart.CColor(this.BackColor));
				c.setBorder(Chart.CColor(this.BackColor));
				_plotArea = new Rectangle(60, 10, _chartWidth, _chartHeight + 20);
				PlotArea p = c.setPlotArea(_plotArea.X, _plotArea.Y, _plotArea.Width, _plotArea.Height, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);
				c.setClipping();

			}
			#endregion

			c.yAxis().setWidth(_pixelSize);
			c.xAxis().setWidth(_pixelSize);

			ChartDirector.TextBox xAxisTitle = c.yAxis().setTitle("Average   Time (µs)", "Arial Bold", 9);

			#region Add a data layer to the chart
			Layer layer = null;

			if (ChartType == ChartTypes.BarChart)
			{
				BarLayer layer1 = c.addBarLayer2(1);

				// A tiny negative bar gap lets neighbouring bars touch; when the whole trace has a
				// single stamp, that bar is made as wide as the chart.
				layer1.setBarGap(-1.7E-100);
				if (this._timeStamps.Length == 1)
				{

					layer1.setBarWidth(_chartWidth);
				}
				layer = layer1;

			}
			else if (this.ChartType == ChartTypes.Line)
			{

				layer = c.addLineLayer2();
			}
			else
			{

				layer = c.addAreaLayer2(1);
			}

			layer.setLineWidth(0);
			// These x values, sliced and possibly thinned, are shared by every data set added
			// below.
			layer.setXData(viewPortTimeStamps);
			Color[] iColors = GetColors();
			uint iColorindex = 0;

			foreach (ThreadMethod thread in viewPortMLine.Keys)
			{

				// A key whose profiling entry is null is labelled "<transition>".
				TraceProfileInfo tpi = this._threadMethod2ProfilingInfo[thread];
				string methodName = "<transition>";
				if (tpi != null)
				{
					methodName = tpi.MethodTable.GetName(thread.MethodId, false, false);
				}

				// ToArgb() & 0xffffff drops the alpha byte, leaving the 0xRRGGBB value used as an
				// opaque ChartDirector color.
				int colorOfMethod = iColors[iColorindex].ToArgb() & 0xffffff;
				double[] seriesData = viewPortMLine[thread];

				// Names get the "Total: " prefix only when own-time series exist, and a nonzero
				// ThreadId is appended, e.g. "Total: Foo   (Thread: 7)".
				string dataSetName = HasOwnTime() ? "Total: " + methodName : methodName ?? "";
				if (thread.ThreadId != 0) dataSetName += "   " + string.Format("(Thread: {0})", thread.ThreadId);
				layer.addDataSet(
					seriesData,
					colorOfMethod,
					dataSetName).setDataSymbol(Chart.SquareSymbol, 7);

				if (HasOwnTime())
				{
					if (viewPortMLine1.ContainsKey(thread))
					{
						double[] seriesData1 = viewPortMLine1[thread];
						string dataSetName1 = "Own: " + methodName;
						if (thread.ThreadId != 0) dataSetName1 += "   " + string.Format("(Thread: {0})", thread.ThreadId);
					
						// Own time reuses the total series' color and is told apart by a diamond
						// symbol instead of a square.
						layer.addDataSet(
						seriesData1,
						colorOfMethod, dataSetName1).setDataSymbol(Chart.DiamondSymbol, 9);
					}
				}
				// Colors cycle through the first 20 entries of GetColors, so the 21st series gets
				// the first series' color again.
				iColorindex = (iColorindex + 1) % 20;

			}

			#endregion

			System.DateTime viewPortStartDateAsDateTime = this.GetAbsoluteStartTime(CurrentTraceOutput).AddMilliseconds(viewPortStartDate);
			System.DateTime viewPortEndDateAsDateTime = this.GetAbsoluteStartTime(CurrentTraceOutput).AddMilliseconds(viewPortEndDate);

			// Set up the x-axis and y-axis
			double nextStart = SetupXAxis(viewPortStartDate, viewPortEndDate, c);

			// When zooming is horizontal, or the stored y range is empty (_minValue equals
			// _maxValue), the y axis is auto-scaled. c.layout() settles that scale so it can be
			// read back into _minValue and _maxValue and pinned.
			if (viewer.ZoomDirection == WinChartDirection.Horizontal || _minValue == _maxValue)
			{

				c.layout();
				_minValue = c.yAxis().getMinValue();
				_maxValue = c.yAxis().getMaxValue();
				c.yAxis().setLinearScale(_minValue, _maxValue, Chart.NoValue);
			}
			else
			{
				// Otherwise the vertical viewport picks a slice of the stored y range, with
				// ViewPortTop measured from the top. For 0..100, top 0.25 and height 0.5 this
				// gives 25..75, and rounding is switched off so the axis keeps exactly these
				// limits.
				double minValue = _maxValue - (_maxValue - _minValue) * (viewer.ViewPortTop + viewer.ViewPortHeight);
				double maxValue = _maxValue - (_maxValue - _minValue) * viewer.ViewPortTop;

				c.yAxis().setLinearScale(minValue, maxValue);
				c.yAxis().setRounding(false, false);
			}

			AddUsermarks(c);
			AddSelectionMarks(c);
			this._image = c.makeImage();

			// The delegate reads the _image field when SafeInvoke runs it, not a value captured
			// here.
			Action<object> result = _ =>
			{
				viewer.Image = _image;
			};

			Pelreza.Common.Utility.SafeInvoke(viewer, result);
		}

		/// <summary>
		/// Bar wins over line when both menu items are checked; with neither checked the chart is
		/// an area chart.
		/// </summary>
		private ChartTypes ChartType
		{
			get
			{
				if (barToolStripMenuItem.Checked) return ChartTypes.BarChart;
				else if (lineToolStripMenuItem.Checked) return ChartTypes.Line;
				return ChartTypes.AreaChart;
			}
		}


		/// <summary>
		/// Draws each comment range with a nonzero duration as a shaded x-axis zone; nothing is
		/// drawn while the show-comments menu item is unchecked.
		/// </summary>
		private void AddUsermarks(XYChart c)
		{
			if (!showCommentsToolStripMenuItem.Checked)
				return;

			foreach (CommentRange commentRange in CurrentCommentRanges)
			{
				// A range that throws is skipped so that the remaining ranges are still drawn.
				try
				{

					if (commentRange.Duration != 0)
					{
						Color textColor = commentRange.ForeColor;
						int pixelWidth = GetPixelWidthFromDuration(commentRange.Duration);
						string commentText = commentRange.Comment;
						// The text is dropped for empty comments and for zones narrower than 10
						// pixels, and the edge marks then take the zone's background color so they
						// blend into it.
						if (string.IsNullOrEmpty(commentRange.Comment) || pixelWidth < 10)
						{
							textColor = commentRange.BackColor;
							commentText = null;
						}
						AddZoneWithComment(c, commentRange.StartTime, commentRange.StartTime + commentRange.Duration, commentText, commentRange.BackColor, textColor);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Shades xStart..xEnd and draws a mark of width 1 at each edge; the start mark carries the
		/// text, rotated 90 degrees and right-aligned, while the end mark has none.
		/// </summary>
		private void AddZoneWithComment(XYChart c, double xStart, double xEnd, string markText, Color backColor, Color foreColor)
		{
			c.xAxis().addZone(xStart, xEnd, backColor.ToArgb() & 0xffffff);
			Mark startMark = c.xAxis().addMark(xStart, foreColor.ToArgb() & 0xffffff, markText);
			startMark.setLineWidth(1);
			startMark.setAlignment(Chart.Right);
			startMark.setFontAngle(90);
			Mark endMark = c.xAxis().addMark(xEnd, foreColor.ToArgb() & 0xffffff, "");
			endMark.setLineWidth(1);
			endMark.setAlignment(Chart.Left);
			endMark.setFontAngle(90);
		}

		/// <summary>
		/// Converts a duration in ms to pixels, using the plot width and the x range of the chart
		/// already shown in winChartViewer1, not the one being built. A width of 1000 over an axis
		/// of 0..5000 ms turns 40 ms into 8 pixels. Returns 0 when no XYChart is shown.
		/// </summary>
		private int GetPixelWidthFromDuration(double msValue)
		{
			if (!(this.winChartViewer1.Chart is XYChart xyChart))
				return 0;
			return (int)(_plotArea.Width * (msValue / (xyChart.xAxis().getMaxValue() - xyChart.xAxis().getMinValue())));
		}

		/// <summary>
		/// Sets up the x-axis as a millisecond scale for the visible data range.
		/// </summary>
		/// <param name="viewPortStartDate">Start of the visible data range.</param>
		/// <param name="viewPortEndDate">End of the visible data range.</param>
		/// <param name="c">The chart to set up.</param>
		private double SetupXAxis(double viewPortStartDate, double viewPortEndDate, XYChart c)
		{
			Axis xAxis = c.xAxis();
			// The scale is set, the labels are formatted by the full range _dateRange, and the
			// scale is set again. The return value is always viewPortEndDate unchanged.
			xAxis.setDateScale(viewPortStartDate, viewPortEndDate);


			xAxis.setFormatCondition("minute");
			// Ranges below 60000 share one label format; up to 3600000 the value is printed as a
			// grouped whole number, and above that with a " sec" suffix.
			if (_dateRange < 500)
				xAxis.setLabelFormat("{value|0,}.{/}{value|000}");
			else if (_dateRange < 5000)
				xAxis.setLabelFormat("{value|0,}.{/}{value|000}");
			else if (_dateRange < 30000)
				xAxis.setLabelFormat("{value|0,}.{/}{value|000}");
			else if (_dateRange < 60000)
				xAxis.setLabelFormat("{value|0,}.{/}{value|000}");
			else if (_dateRange < 3600000)
				xAxis.setLabelFormat("{value|0,}");
			else
				xAxis.setLabelFormat("{value|0,} sec");
			xAxis.setDateScale(viewPortStartDate, viewPortEndDate);
			return viewPortEndDate;

		}

		/// <summary>
		/// Sets up the x-axis as a date/time scale for the visible data range, using multi-level axis labels.
		/// </summary>
		/// <param name="viewPortStartDate">Start date of the visible data range.</param>
		/// <param name="viewPortEndDate">End date of the visible data range.</param>
		/// <param name="c">The chart to set up.</param>
		private static DateTime SetupXAxis(DateTime viewPortStartDate, DateTime viewPortEndDate, XYChart c)
		{
			// Make sure end date is later than start date
			if ((viewPortEndDate - viewPortStartDate).TotalSeconds < 1)
				viewPortEndDate = viewPortEndDate.AddSeconds(1);

			c.xAxis().setDateScale(viewPortStartDate, viewPortEndDate);

			// Set multi-level axis label format
			c.xAxis().setFormatCondition("seconds", 360 * 86400);
			c.xAxis().setLabelFormat("{value|m:ss}");
			c.xAxis().setFormatCondition("seconds", 30 * 86400);

			c.xAxis().setMultiFormat(Chart.StartOfYearFilter(), "<*font=bold*>{value|m:ss}", Chart.AllPassFilter(), "{value|m:ss}");

			c.xAxis().setFormatCondition("seconds", 86400);
			c.xAxis().setMultiFormat(Chart.StartOfYearFilter(), "<*font=bold*>{value|mmm dd}", Chart.StartOfMonthFilter(), "<*font=bold*>{value|mmm dd}");

			c.xAxis().setMultiFormat2(Chart.AllPassFilter(), "{value|m:ss}");
			c.xAxis().setFormatCondition("aggregate");
			c.xAxis().setMultiFormat2(Chart.AllPassFilter(), "{value|yyyy}");

			// Layout the axis in order to get the tick positions of the new axis
			c.layout();

			// Replace the labels that carry the last format by custom formatted labels.
			double[] majorTicks = c.xAxis().getTicks();
			// prevLabelPos starts at 0, so a tick whose whole part is 0 always takes the longer
			// label form.
			double prevLabelPos = 0;
			for (int i = 0; i < majorTicks.Length; ++i)
			{
				string label = c.xAxis().getLabel(majorTicks[i]);
				if ((!string.IsNullOrEmpty(label)) && (label == "{value|yyyy}"))
				{
					double label_pos = Math.Floor(majorTicks[i]);
					double precise_label_pos = Math.Round(majorTicks[i], 4);
					// diff is the tick's fractional part rounded to 4 decimals: a tick at 12.34567
					// gives label_pos 12, precise_label_pos 12.3457 and diff about 0.3457, and
					// yearLabel formats about 12.
					double diff = precise_label_pos - label_pos;
					string yearLabel = c.formatValue(precise_label_pos - diff, "{value|yyyy}");
					string formattedLabel;
					// The first tick at a given whole value gets the plain year label unless it
					// has a fraction. Later ticks sharing that whole value always get the longer
					// label with diff * 10000, e.g. about 3457.
					if (label_pos != prevLabelPos)
					{
						if (diff > 0)
						{
							formattedLabel = string.Format("{0}/{1}/{1}/{1}/{1}/{1}/{1}/{1}/{2}&nbsp;&nbsp;*&*<*offset=-50%, font=<*italic*>*&*.{2}", yearLabel, diff * 10000);
						}
						else
						{
							formattedLabel = string.Format("{0}", yearLabel);
						}
						prevLabelPos = label_pos;
					}
					else
					{
						formattedLabel = string.Format("{0}/{1}/{1}/{1}/{1}/{1}/{1}/{1}/{2}&nbsp;&nbsp;*&*<*offset=-50%, font=<*italic*>*&*.{2}", yearLabel, diff * 10000);
					}

					c.xAxis().addLabel(majorTicks[i], formattedLabel);
				}
			}
			return viewPortEndDate;
		}

		/// <summary>
		/// Returns DateTime.MinValue when there is no output or no profiling entry for it;
		/// otherwise converts the trace's relative start time through GetAbsoluteTime.
		/// </summary>
		private DateTime GetAbsoluteStartTime(TraceOutput output)
		{
			if (output == null)
				return DateTime.MinValue;

			TraceProfileInfo tpi = MainClass.TraceOutput2TPI[output];
			if (tpi == null)
				return DateTime.MinValue;

			return tpi.GetAbsoluteTime(tpi.RelativeTraceStartTime);
		}

		#region DrawFullChartPreview

		/// <summary>
		/// Draws the whole trace into the viewport control as one line layer with transparent axes.
		/// Unlike DrawChart there is no slicing, the x range is fixed to 0..DateRangeMs and the y
		/// range to 0 up to the largest plotted value.
		/// </summary>
		private void DrawFullChartPreview(WinViewPortControl vpc, WinChartViewer viewer)
		{
			XYChart chart = new XYChart(_chartWidth + 80, vpc.Height, 0xf0f0ff, 0, 1);

			Rectangle r = new Rectangle(60, 0, _chartWidth, _chartHeight - 20);

			chart.setRoundedFrame(Chart.CColor(this.BackColor));

			chart.setBorder(Chart.CColor(this.BackColor));

			int backgroundColor = 0xffffff;
			int borderColor = 0xffffff;
			// The plot width comes from _plotArea, which DrawChart sets.
			PlotArea p1 = chart.setPlotArea(r.X, r.Y + 1, _plotArea.Width, vpc.Height - 4, backgroundColor,
			  -1, borderColor, 0xffffff, 0xffffff);
			chart.setClipping();


			chart.xAxis().setColors(Chart.Transparent);
			chart.yAxis().setColors(Chart.Transparent, Chart.Transparent);

			#region Add the data line
			LineLayer lineLayer1 = chart.addLineLayer2();
			lineLayer1.setLineWidth(0);


			double minValue = double.MaxValue;
			double maxValue = 0;

			// A missing stamp array is replaced by an empty one so that the rest of the method
			// runs on empty data.
			if (this._timeStamps == null)
				this._timeStamps = new double[0];

			double[] viewPortTimeStamps = this._timeStamps;

			ArrayMath m = null;
			if (viewPortTimeStamps.Length >= _chartWidth)
			{

				m = new ArrayMath(this._timeStamps);
				// Same downsampling rule as DrawChart, applied to the whole trace: 10000 stamps
				// with _chartWidth 1000 and _pixelSize 2 put 20 stamps into each group. Here the
				// stamps are aggregated through m rather than thinned.
				ArrayMath m1 = m.selectRegularSpacing(_timeStamps.Length / (_chartWidth / _pixelSize));
				viewPortTimeStamps = m.aggregate(this._timeStamps, 7);

				lineLayer1.setXData(viewPortTimeStamps);
			}

			lineLayer1.setXData(viewPortTimeStamps);

			uint iColorindex = 0;
			// draw thread total
			Color[] iColors = GetColors();

			foreach (ThreadMethod thread in this._thread2SeriesTotalTime.Keys)
			{

				TraceProfileInfo tpi = this._threadMethod2ProfilingInfo[thread];
				string methodName = "<transition>";
				if (tpi != null)
				{
					methodName = tpi.MethodTable.GetName(thread.MethodId, false, false);
				}




				int colorOfMethod = iColors[iColorindex].ToArgb() & 0xffffff;

				// The series is copied so that writing Chart.NoValue below cannot change the
				// stored _thread2SeriesTotalTime array.
				double[] seriesData = new List<double>(_thread2SeriesTotalTime[thread]).ToArray();
				if (m != null)
				{
					switch (this.toolStripComboBoxAggregationType.Text.ToLower())
					{
						case "min":
							seriesData = m.aggregate(seriesData, Chart.AggregateMin);
							break;

						case "max":
							seriesData = m.aggregate(seriesData, 5);
							break;

						default:
							seriesData = m.aggregate(seriesData, 1);
							break;
					}
				}
				// The extremes are taken before zeros become NoValue, so maxValue is the largest
				// real value. It sets the top of the y scale and stays 0 when every value is 0 or
				// there are no series.
				for (int i = 0; i < seriesData.Length; i++)
				{
					double a = seriesData[i];
					if (a < minValue) minValue = a;
					if (a > maxValue) maxValue = a;

					if (a == 0) seriesData[i] = Chart.NoValue;
				}



				string dataSetName = HasOwnTime() ? "Total: " + methodName : methodName ?? "";
				if (thread.ThreadId != 0) dataSetName += "   " + string.Format("(Thread: {0})", thread.ThreadId);

				lineLayer1.addDataSet(
					seriesData,
					colorOfMethod,
					dataSetName).setDataSymbol(Chart.SquareSymbol, 7);

				if (HasOwnTime())
				{
					if (this._thread2SeriesOwnTime.ContainsKey(thread))
					{

						double[] seriesOwnData = new List<double>(this._thread2SeriesOwnTime[thread]).ToArray();
						if (m != null)
							seriesOwnData = m.aggregate(seriesOwnData, 1);
						string a = "Own: " + methodName ;
						if (thread.ThreadId != 0) a += "   " + string.Format("(Thread: {0})", thread.ThreadId);

						for (int i = 0; i < seriesOwnData.Length; i++)
						{
							double d = seriesOwnData[i];
							if (d < minValue) minValue = d;
							if (d > maxValue) maxValue = d;

							if (d == 0) seriesOwnData[i] = Chart.NoValue;
						}
					

						lineLayer1.addDataSet(
						seriesOwnData,
						colorOfMethod, a).setDataSymbol(Chart.DiamondSymbol, 9);
					}
				}
				iColorindex = (iColorindex + 1) % 20;
			}

			#endregion

			// Set up the x-axis to show the whole date range
			chart.xAxis().setDateScale(0, DateRangeMs);

			chart.yAxis().setLinearScale(0, maxValue, Chart.NoValue);
			chart.xAxis().setTickDensity(0);
			chart.yAxis().setRounding(false, false);

			this._image = chart.makeImage();

			Action<object> result = _ =>
			{
				vpc.Image = _image;
			};
			Pelreza.Common.Utility.SafeInvoke(vpc, result);
		}


		#endregion
		#endregion



		/// <summary>
		/// Every selected stack-viewer offset is marked in red and the current stack-viewer mark
		/// point in blue; the blue mark is added even when nothing is selected.
		/// </summary>
		private void AddSelectionMarks(XYChart c)
		{
			if (CurrentSelectedStackViewerOffsets != null)
			{
				if (CurrentSelectedStackViewerOffsets.Count > 0)
				{
					Color color = Color.Red;
					foreach (double offset in CurrentSelectedStackViewerOffsets)
					{
						AddTimeLineMark(c, offset, color);
					}
				}
			}
			Color color1 = Color.Blue;
			AddTimeLineMark(c, CurrentStackViewerMarkPoint, color1);

		}

		/// <summary>
		/// Turns a time in ms into the chart's x position by subtracting the trace start, divided
		/// by ourClockSpeedLong / 1000. With a start of 5,000,000 and ourClockSpeedLong
		/// 1,000,000,000 that start is 5, so time 125.4 lands at x 120, and the mark is a zone one
		/// unit wide. Nothing is drawn without a current profiling entry.
		/// </summary>
		private void AddTimeLineMark(XYChart c, double time, Color markColor)
		{
			if (CurrentTpi == null)
				return;

			long traceStartTime = CurrentTpi.RelativeTraceStartTime;
			long traceStartTimeTick = CurrentTpi.TraceStartTime;
			int x = (int)Math.Round(time - (traceStartTime / (CurrentTpi.ourClockSpeedLong / 1000.0)));


			c.xAxis().addZone(x, x + 1, markColor.ToArgb() & 0xffffff);
		}

		/// <summary>
		/// Returns a new array of 21 fixed colors on each call.
		/// </summary>
		private static Color[] GetColors()
		{
			return new Color[] { Color.FromArgb(60, 100, 148), Color.FromArgb(150, 61, 59), Color.FromArgb(121, 146, 68),
					Color.FromArgb(99, 77, 126), Color.FromArgb(57, 134, 155), Color.FromArgb(194, 117, 53),
					Color.FromArgb(73, 120, 177), Color.FromArgb(179, 74, 71), Color.FromArgb(119, 93, 151),
					Color.FromArgb(145, 175, 83), Color.FromArgb(70, 161, 185), Color.FromArgb(231, 140, 65),
					Color.FromArgb(126, 155, 200), Color.FromArgb(202, 126, 125), Color.FromArgb(174, 198, 131),
					Color.FromArgb(155, 137, 179), Color.FromArgb(124, 187, 207), Color.FromArgb(248, 170, 121),
					Color.FromArgb(182, 195, 220), Color.FromArgb(221, 182, 181), Color.FromArgb(192, 192, 192) };

		}


		/// <summary>
		/// Keeps every spacing-th stamp starting at index 0: 3000 stamps with spacing 6 give
		/// indices 0, 6, ..., 2994, which is 500 stamps. A final partial group still adds its first
		/// stamp, so 3001 stamps give 501.
		/// </summary>
		private double[] AggregateTimeStamps(double[] viewPortTimeStamps, int spacing)
		{

			List<double> stamps = new List<double>();
			stamps.Capacity = viewPortTimeStamps.Length / spacing;

			for (int j = 0; j < viewPortTimeStamps.Length; j += spacing)
			{
				stamps.Add(viewPortTimeStamps[j]);
			}

			return stamps.ToArray();
		}

		/// <summary>
		/// Builds the tooltip image map of winChartViewer1 only when none is set yet, from the
		/// chart currently shown. Errors, such as having no chart shown, are swallowed.
		/// </summary>
		private void UpdateImageMap(WinChartViewer viewer)
		{
			// Include tool tip for the chart
			if (winChartViewer1.ImageMap == null)
			{
				try
				{
					winChartViewer1.ImageMap = winChartViewer1.Chart.getHTMLImageMap("",
						"", "title='Equity: {dataSetName}: ${value}K on {xLabel}<br>Index: {dataSetName} = {value}<br>Exposure: {dataSetName} = {size|0.#}%'");
				}
				catch
				{
				}
			}
		}

		#region Event Handlers
		/// <summary>
		/// This method updates the zoom and scroll setting when the pointer tool is selected.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event arguments.</param>



		private void _pointerPb_Click(object sender, EventArgs e)
		{
			// The four tool buttons act as one exclusive group: each handler checks its own
			// button, clears the other three and lets OnUpdateZoom set the mouse mode.
			_pointerPb.Checked = true;
			_zoomInPb.Checked = false;
			_zoomOutPb.Checked = false;
			_toolStripButtonComment.Checked = false;
			OnUpdateZoom();
		}



		/// <summary>
		/// This method updates the zoom and scroll setting when the zoom in tool is selected. When the zoom
		/// in tool is selected, the user can drag on the chart to zoom into the range specified by the mouse drag.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event arguments.</param>

		private void _zoomInPb_Click(object sender, EventArgs e)
		{
			_pointerPb.Checked = false;
			_zoomInPb.Checked = true;
			_zoomOutPb.Checked = false;
			_toolStripButtonComment.Checked = false;
			OnUpdateZoom();
		}

		/// <summary>
		/// This method updates the zoom and scroll setting when the zoom out tool is selected. When the zoom
		/// out tool is selected, you can click on a chart to zoom out.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event arguments.</param>

		private void _zoomOutPb_Click(object sender, EventArgs e)
		{
			_pointerPb.Checked = false;
			_zoomInPb.Checked = false;
			_zoomOutPb.Checked = true;
			_toolStripButtonComment.Checked = false;
			OnUpdateZoom();
		}


		/// <summary>
		/// This method selects the comment tool.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event arguments.</param>
		private void _toolStripButtonComment_Click(object sender, EventArgs e)
		{
			_pointerPb.Checked = false;
			_zoomInPb.Checked = false;
			_zoomOutPb.Checked = false;
			_toolStripButtonComment.Checked = true;
			OnUpdateZoom();
			// OnUpdateZoom changes nothing while only the comment button is checked, so this call
			// is what records the viewport and puts the viewer into zoom-in mode.
			this.radioButtonComment_CheckedChanged(sender, e);
		}


		private void radioButtonComment_CheckedChanged(object sender, EventArgs e)
		{
			if (_toolStripButtonComment.Checked)
			{
				// The viewport before the comment drag is kept in _oldViewPortLeft and
				// _oldViewPortWidth; the mouse then selects a range as in zoom-in mode.
				_oldViewPortLeft = winChartViewer1.ViewPortLeft;
				_oldViewPortWidth = winChartViewer1.ViewPortWidth;

				winChartViewer1.MouseUsage = WinChartMouseUsage.ZoomIn;
			}
		}


		/// <summary>
		/// Save chart button event handler.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event arguments.</param>
		private void _exportButton_Click(object sender, EventArgs e)
		{
			// Same action as the menu's save command.
			saveChartToolStripMenuItem_Click(sender, e);
		}

		private void saveChartToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveFileDialog fileChooser = new SaveFileDialog();
			fileChooser.Filter = "PNG (*.png)|*.png|PDF (*.pdf)|*.pdf|SVG (*.svg)|*.svg";
			fileChooser.Title = "Export Chart to File ...";
			// The suggested name is "CallHistory-" plus the trace file name without its extension.
			fileChooser.FileName = "CallHistory-" + Path.GetFileNameWithoutExtension(this.CurrentTraceOutputFullPath);

			if (DialogResult.OK == fileChooser.ShowDialog())
			{
				if (this.winChartViewer1.Chart != null)
				{
					// makeChart picks the output format from the chosen file's extension; nothing
					// is written when no chart is shown.
					bool result = this.winChartViewer1.Chart.makeChart(fileChooser.FileName);

				}
			}
		}

		/// <summary>
		/// This method updates the zoom and scroll setting based on the tool button that is currently pressed.
		/// </summary>
		private void OnUpdateZoom()
		{
			// Only the zoom-in tool sets zooming and scrolling to horizontal. Because of that,
			// DrawChart re-reads the y range from an auto-scaled layout on every draw.
			if (_pointerPb.Checked)
				winChartViewer1.MouseUsage = WinChartMouseUsage.ScrollOnDrag;
			if (_zoomInPb.Checked)
			{
				winChartViewer1.MouseUsage = WinChartMouseUsage.ZoomIn;
				winChartViewer1.ZoomDirection = WinChartDirection.Horizontal;
				winChartViewer1.ScrollDirection = WinChartDirection.Horizontal;
			}
			if (_zoomOutPb.Checked)
				winChartViewer1.MouseUsage = WinChartMouseUsage.ZoomOut;
		}



		private void toolStripComboBoxAggregtationType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Changing the aggregation method redraws through RefreshChart, since both chart
			// methods read the combo box text when they draw.
			this.RefreshChart(sender, e);

		}
		#endregion

	}
}
