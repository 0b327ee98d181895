/*
 * Code for a docked ChartDirector view that plots user marks and trace series over a time range.
 * The viewer's ViewPortLeft and ViewPortWidth are fractions from 0 to 1, and they become times
 * when multiplied by fullRangeLength. LoadVisibleData binary-searches originalTimes for the
 * visible span and copies the matching slice of each selected series from columnCache. When there
 * are more samples than chart pixels it aggregates them before calling UpdateChart. Viewport
 * events pass through RefreshView, which redraws, creates a mark through an edit dialog, or
 * refreshes mark details from metrics that MainForm has cached for the visible tick range.
 */
namespace Pelreza.SpeedTrace.TraceAnalyzer {
    using ChartDirector;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;
    using TraceViewer;
    using WeifenLuo.WinFormsUI.Docking;

    public partial class UserMarksView : DockContent, ITraceView, IClearable {

        /// <summary>
        /// Clock speed of the loaded trace items, or a fixed fallback constant when traceOutput is
        /// null. LoadVisibleData divides it by 1000 to get the step it passes to BuildTickValues.
        /// </summary>
        public long TraceClockSpeed
        {
            get
            {
                if (this.traceOutput != null)
                {
                    return traceOutput.TraceItems.ClockSpeed;
                } else
                {
                    return 2666000000;
                }
            }
        }

        /// <summary>
        /// Adapts a plain EventArgs event to the LinkLabel handler signature and passes null for
        /// the link arguments.
        /// </summary>
        private void RaiseLinkLabelClicked(object sender, EventArgs e) {
            HandleLinkLabelClicked(sender, null);
        }
        private void HandleLinkLabelClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        }
        /// <summary>
        /// Acts only on a left click while autoFitButton is checked. It maps the pixel offset
        /// inside the plot area linearly onto the x-axis range. For example, with an axis of
        /// 0..1000, a plot width of 500 and mouseX of 125, the result is 0 + 125/500*1000 = 250.
        /// </summary>
        private void HandlePlotAreaMouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && autoFitButton.Checked)
            {
                int mouseX = chartViewer.PlotAreaMouseX - plotArea.Left;
                // A click left of the plot area gives a negative offset and is ignored.
                if (mouseX < 0) return;
                XYChart chart = chartViewer.Chart as XYChart;
                double selectedTime = chart.xAxis().getMinValue() + (double)mouseX / (double)plotArea.Width * (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());
                SelectedOffset = selectedTime;
                // A single clicked time replaces any earlier multi-selection.
                if (SelectedOffsets.Count != 0)
                {
                    SelectedOffsets.Clear();
                }
                // Exceptions from the docked view, the scale update or the reload are swallowed,
                // so a failed click leaves the chart as it was.
                try
                {
                    // The cast drops the fractional part of the selected time.
                    SetSelectedTime((long)selectedTime);
                    MainForm.Instance.SetScaleFactor(selectedTime);
                    LoadVisibleData(chartViewer);
                } catch { }
            }
        }
        private void SetSelectedTime(long time) {
            MainForm.Instance.ShowDockedView(time, activeMarks);
        }
        /// <summary>
        /// Passes on the event's update flags, always requests the axis-view branch, and
        /// synchronizes only while autoRefreshButton is checked.
        /// </summary>
        private void HandleViewPortChanged(object sender, WinViewPortEventArgs e) {
            RefreshView(e.NeedUpdateChart, e.NeedUpdateImageMap, true, autoRefreshButton.Checked);
        }
        private void RefreshView(bool needToUpdateChart, bool needToUpdateImageMap, bool needTopUpdateWinAxisView, bool synchronizeViews) {
            // Refresh and sort are available only when zoomed in, that is, when the viewport
            // covers less than the full range.
            refreshButton.Enabled = chartViewer.ViewPortWidth < 1.0;
            sortMenuItem.Enabled = chartViewer.ViewPortWidth < 1.0;
            try
            {
                isInitialized = false;
                if (isInitialized)
                {
                    return;
                }
                isInitialized = true;

                double absoluteTimeZoomStart;
                // GetViewPortStart also writes viewLeft and maxViewWidth, so the next two lines
                // read the values just computed. With fullRangeLength 1000, left 0.2 and width
                // 0.5, it returns 200, sets the out value to 500, and the end becomes 700.
                double zoomWidthInNanoSeconds = GetViewPortStart(out absoluteTimeZoomStart);
                double previousLeftMouseSec = viewLeft;
                double previousWidthMouseSec = maxViewWidth;
                double absoluteTimeZoomEnd = previousLeftMouseSec + previousWidthMouseSec;

                if (synchronizeViews)
                {
                    // Without an axis update, the synchronized path only redraws and then stops.
                    if (!needTopUpdateWinAxisView)
                    {
                        if (needToUpdateChart)
                        {
                            RedrawChartSafely();
                        }
                        if (needToUpdateImageMap)
                        {
                            RedrawChart();
                        }
                        return;
                    }

                    double oldViewPortWidth = chartViewer.ViewPortWidth;

                    // The chart returns to the saved viewport. The span just selected, already
                    // captured in the locals, becomes a new mark instead.
                    chartViewer.ViewPortLeft = savedViewPortLeft;
                    chartViewer.ViewPortWidth = savedViewPortWidth;

                    // Math.Round uses banker's rounding, so these two checks return for old widths
                    // above 0.25 and below 1.5. A width of 0.3 gives Round(0.6) = 1 and returns; a
                    // width of 0.2 gives 0 in both checks and goes on to create a mark.
                    if (Math.Round(2 * oldViewPortWidth) == 1D)
                    {
                        return;
                    }
                    if (Math.Round(oldViewPortWidth) == 1D)
                    {
                        return;
                    }

                    // Left holds the zoom start time and Width holds the zoom width time. The
                    // width comes from the out parameter, whatever its name says.
                    ChartPoint previousW = new ChartPoint() { Left = zoomWidthInNanoSeconds, Width = absoluteTimeZoomStart };
                    MarkEntries.Add(previousW);
                    // The mark is added before the dialog opens and removed again on Cancel, which
                    // leaves MarkEntries as it was.
                    if (ShowMarkEditDialog(previousW) == DialogResult.Cancel)
                    {
                        bool ignore = MarkEntries.Remove(previousW);
                        return;
                    }

                    NotifyMarksChanged(synchronizeViews);

                    try
                    {
                        LoadVisibleData(this.chartViewer);
                    } catch { }
                    return;
                }
                if (needTopUpdateWinAxisView)
                {
                    NotifyMarksChanged(synchronizeViews);
                }
                // The mark details are reloaded only when the visible range or the tick interval
                // differs from the stored data range. The reload runs synchronously here, not
                // through the thread pool.
                if (!IsSameRange(previousLeftMouseSec, absoluteTimeZoomEnd))
                {
                    RefreshOnBackgroundThread(null);
                }
                if (needToUpdateChart)
                {
                    RedrawChartSafely();
                }
                if (needToUpdateImageMap)
                {
                    RedrawChart();
                }
            } catch { } finally { isInitialized = false; }
        }
        /// <summary>
        /// Returns the left edge of the viewport as a time and sets the out value to its width as a
        /// time. It also stores both in viewLeft and maxViewWidth for later reads.
        /// </summary>
        private double GetViewPortStart(out double absoluteTimeZoomStart)
        {
            currentRangeLength = fullRangeLength;
            double zoomLeftInNanoSeconds = chartViewer.ViewPortLeft * currentRangeLength;
            absoluteTimeZoomStart = chartViewer.ViewPortWidth * currentRangeLength;
            double zoomLeftTime = chartViewer.ViewPortLeft * currentRangeLength;
            double zoomLeftTimeNanoSec = zoomLeftTime * GetTimeUnitScale();
            maxViewWidth = chartViewer.ViewPortWidth * currentRangeLength;
            viewLeft = chartViewer.ViewPortLeft * currentRangeLength;
            double lastZoomWidthFlooredInNs = maxViewWidth * GetTimeUnitScale();
            return zoomLeftInNanoSeconds;
        }
        /// <summary>
        /// Uses exact double equality, so any small difference in the bounds or in the tick
        /// interval counts as a new range.
        /// </summary>
        private bool IsSameRange(double zoomStart, double zoomEnd)
        {
            bool isSame = (dataMax == zoomEnd && dataMin == zoomStart) && (initialOffset == TickIntervalSeconds);
            return isSame;
        }
        /// <summary>
        /// Debounces layout work: each call disposes the pending timer, so only the last call
        /// within 500 ms ever ticks.
        /// </summary>
        private void StartResizeTimer(object sender, EventArgs e) {
            if (clockTimer != null) {
                clockTimer.Dispose();
            }
            clockTimer = new System.Windows.Forms.Timer() {
                Interval = 500
            };
            clockTimer.Start();
            clockTimer.Tick += new EventHandler(HandleResizeTimerTick);
        }
        /// <summary>
        /// Fires once, because it unsubscribes, stops and disposes its timer first. It skips layout
        /// when the form is at its minimum size or has zero width.
        /// </summary>
        private void HandleResizeTimerTick(object sender, EventArgs e) {
            clockTimer.Tick -= new EventHandler(HandleResizeTimerTick);
            clockTimer.Stop();
            clockTimer.Dispose();
            if (this.Size == MinimumSize) {
            } else {
                if (Size.Width == 0) {
                    return;
                }
                chartPanel.SuspendLayout();
                // The overview strip is shown only when the panel is taller than 220 px. For
                // example, with a panel height of 400 and an overview height of 100, the overview
                // top is 298, the chart viewer height is 290, chartHeight is 180, and no legend is
                // shown because that needs more than 180.
                bool axisVisible = chartPanel.Height > 220;
                overviewViewer.Visible = axisVisible;
                int wsHeight = axisVisible ? overviewViewer.Height : 0;
                overviewViewer.Top = chartPanel.Height - 2 - wsHeight;
                overviewViewer.Left = chartPanel.Left;
                overviewViewer.Width = chartPanel.Width;

                if (chartViewer.Width != chartPanel.Width) {
                    chartViewer.Width = chartPanel.Width;
                }
                int wchartHeight = chartPanel.Height - wsHeight - 10;
                if (chartViewer.Height != wchartHeight) {
                    chartViewer.Height = wchartHeight;
                }

                // The plot width never drops below 200 px, however narrow the panel is.
                chartWidth = Math.Max(200, chartPanel.Right - 80 - 10);
                chartHeight = chartViewer.Height - 110;
                if (chartHeight > 180) {
                    hasLegend = true;
                } else {
                    hasLegend = false;
                }
                RefreshLayoutAndViewport();
                chartPanel.ResumeLayout();
            }
        }
        /// <summary>
        /// Resets the viewer to the full range and reloads the visible data. When asked, it also
        /// schedules the deferred layout pass. The width is set to 1 again at the end because the
        /// calls in between may change it.
        /// </summary>
        private void ResetViewPort(bool initializeView) {
            chartViewer.ViewPortLeft = 0;
            chartViewer.ViewPortWidth = 1;
            chartViewer.updateViewPort(true, true);
            double newTimeStep = TraceClockSpeed / 1000d;
            GetOutputInfo();
            try
            {
                LoadVisibleData(this.chartViewer);
            } catch { }
            if (initializeView)
            {
                StartResizeTimer(null, null);
            }
            chartViewer.ViewPortWidth = 1;
        }
        /// <summary>
        /// The checks run in sequence, so when several buttons are checked the last matching one
        /// wins: panButton's ZoomOut overrides zoomModeButton, which overrides autoFitButton.
        /// </summary>
        private void ApplyMouseUsage() {
            if (autoFitButton.Checked) {
                chartViewer.MouseUsage = WinChartMouseUsage.ScrollOnDrag;
            }

            if (zoomModeButton.Checked) {
                chartViewer.MouseUsage = WinChartMouseUsage.ZoomIn;
                chartViewer.ZoomDirection = WinChartDirection.Horizontal;
                chartViewer.ScrollDirection = WinChartDirection.Horizontal;
            }

            if (panButton.Checked) {
                chartViewer.MouseUsage = WinChartMouseUsage.ZoomOut;
            }
        }
        private void HandleModeButtonClick(object sender, EventArgs e) {
            try {
                ApplyMouseUsage();
            } catch { }
        }
        private void HandleModeMenuClick(object sender, EventArgs e) {
            try {
                ApplyMouseUsage();
            } catch { }
        }

        /// <summary>
        /// Updates only while a mark set is loading. It asks for a chart update but not an
        /// image-map update.
        /// </summary>
        private void HandleViewPortRefresh(object sender, EventArgs e) {
            try
            {
                if (isMarkSetLoading)
                {
                    chartViewer.updateViewPort(true, false);
                }
            } catch { }
        }

        private void HandleChartRedraw(object sender, EventArgs e) {
            try
            {
                UpdateImageMap(chartViewer);
            } catch { }
        }

        private void HandleHotSpotClick(object sender, WinHotSpotEventArgs e) {
        }

        /// <summary>
        /// The width argument is treated as the end of the range, and the span is width minus left.
        /// The fractions are measured from timeOrigin: with origin 0, a range of 1000, left 200 and
        /// width 700, this gives a width of 0.5 and a left of 0.2.
        /// </summary>
        internal void ZoomToRange(double left, double width)
        {
            maxViewWidth = width - left;

            currentRangeLength = fullRangeLength;
            double new_width = maxViewWidth / currentRangeLength;
            double new_left = ((left) - timeOrigin) / currentRangeLength;

            if (new_width < chartViewer.ViewPortWidth)
            {
                chartViewer.ViewPortWidth = new_width;
            }
            if (new_left < chartViewer.ViewPortLeft)
            {
                chartViewer.ViewPortLeft = new_left;
            }

            double newZoomLeftNanoSec = maxViewWidth * GetTimeUnitScale();
            double zoomLeftNanoSec = (left) * GetTimeUnitScale();
            chartViewer.ViewPortWidth = new_width;
            chartViewer.ViewPortLeft = new_left;
            chartViewer.updateViewPort(true, true);
            RefreshViewport(null, null);
        }

        /// <summary>
        /// For a new file, it clears the view, finds the menu item whose TracePathItem path
        /// matches, selects it and stores it in helpMenuItem.Tag. It returns early if no item
        /// matches. Then it turns left and width into viewport fractions.
        /// </summary>
        internal void LoadMarkSet(string file, double left, double width, bool noZoom)
        {
            bool loadNewItemsKey = false;
            double start, end;
            if (this.FilePath != file)
            {
                loadNewItemsKey = true;
                CleanUp(false);

                TracePathItem userMark = null;
                for (int i = 0; i < helpMenuItem.DropDownItems.Count; i++)
                {
                    ToolStripItem t = helpMenuItem.DropDownItems[i];
                    TracePathItem tUserMark = t?.Tag as TracePathItem;

                    if (tUserMark != null && tUserMark.FullPath == file)
                    {
                        userMark = tUserMark;
                        SelectZoomMenuItem(t as ToolStripMenuItem);
                        break;
                    }
                }

                helpMenuItem.Tag = userMark;

                if (userMark == null)
                {
                    return;
                }

                this.isMarkSetLoading = true;
                UpdateMarkDetails(null, null);
            }

            currentRangeLength = fullRangeLength;
            start = left / currentRangeLength;
            // Out-of-range values are clamped. With a range of 1000 and left 1500, start would be
            // 1.5 and becomes 0.99, so some of the range stays visible.
            if (start > 1) { start = 0.99; }
            end = width / currentRangeLength;
            if (end > 1) { end = 1; }

            // A newly loaded file always starts fully zoomed out.
            if (loadNewItemsKey) {
                start = 0;
                end = 1;
            }

            // When the viewport already matches and zooming is allowed, there is nothing to do.
            // With noZoom set, it refreshes anyway.
            if (chartViewer.ViewPortLeft == start && chartViewer.ViewPortWidth == end) {
                if (!noZoom) {
                    return;
                }
            }
            if (!noZoom) {
                chartViewer.ViewPortLeft = start;
                chartViewer.ViewPortWidth = end;
            }
            RefreshView(true, true, false, noZoom);
            // Detaching the handler keeps this viewport update from re-entering
            // HandleViewPortChanged and RefreshView.
            chartViewer.ViewPortChanged -= new WinViewPortEventHandler(HandleViewPortChanged);
            chartViewer.updateViewPort(true, true);
            chartViewer.ViewPortChanged += new WinViewPortEventHandler(HandleViewPortChanged);
        }

        private void RedrawChartSafely() {
            try
            {
                LoadVisibleData(chartViewer);
            } catch { }
        }

        private void RedrawChart() {
            UpdateImageMap(chartViewer);
        }

        /// <summary>
        /// Runs RefreshOnBackgroundThread on a thread-pool thread.
        /// </summary>
        private void QueueRefresh() {
            ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshOnBackgroundThread));
        }

        /// <summary>
        /// Marshals UpdateMarkDetails onto the UI thread when called from another thread. It stops
        /// quietly if the window handle never appears, and swallows all exceptions.
        /// </summary>
        private void RefreshOnBackgroundThread(object notused) {
            try {
                if (!WaitForHandleCreated()) {
                    return;
                }

                if (this.InvokeRequired)
                {
                    object o = this.Invoke(new EventHandler(UpdateMarkDetails));
                }
                else
                {
                    UpdateMarkDetails(null, null);
                }
            } catch (Exception) {
            }
        }
        /// <summary>
        /// A hidden control counts as ready at once. Otherwise it polls Created up to 10 times, 50
        /// ms apart, and pumps messages in between, so it waits about 500 ms before giving up with
        /// false.
        /// </summary>
        private bool WaitForHandleCreated()
        {
            if (!this.Visible) return true;
            for (int i = 0; i < 10; i++)
            {
                if (Created) { return true; }
                Application.DoEvents();
                Thread.Sleep(50);
            }
            if (!Created) return false;
            return true;
        }

        /// <summary>
        /// Runs the auto-zoom tick handler first. Then, only while a mark set is loading, it
        /// fetches cached metrics for the visible span in ticks and shows their markers.
        /// </summary>
        private void UpdateMarkDetails(object sender, EventArgs e) {
            tmrDelayedUpdateForAutoZoom_Tick(null, null);

            if (this.isMarkSetLoading) {
                // The visible start is shifted by rangeOffset, and end is the span length, so
                // start + end is the absolute end.
                double start = (chartViewer.ViewPortLeft * currentRangeLength) + rangeOffset;
                double end = chartViewer.ViewPortWidth * currentRangeLength;

                MainForm.AnalysisData new_point = MainForm.Instance.GetCachedMetrics(FilePath, ToTicks(start), ToTicks(start + end));
                SetTraceData(new_point.Markers);
            }
        }

        /// <summary>
        /// Multiplies by activeMarks.ClockSpeed, truncates to long, then divides by 1000 as
        /// integers. For example, 2.5 * 1,000,000 = 2,500,000, which gives 2500.
        /// </summary>
        private long ToTicks(double line) {
            var value = (long)(line * activeMarks.ClockSpeed) / 1000;
            return value;
        }

        private void LoadVisibleData(WinChartViewer viewer)
        {

            try
            {
                double zoomWidth = fullRangeLength;
                double zoomWidthInMicroSeconds = TraceClockSpeed / 1000d;
                // Stores the result of BuildTickValues in lastRefreshTime. Without originalTimes
                // there is nothing to slice.
                lastRefreshTime = BuildTickValues(zoomWidthInMicroSeconds);
                if (originalTimes == null)
                {
                    return;
                }

                double zoomLeftInNanoSeconds = viewer.ViewPortLeft * zoomWidth;
                double zoomWidthInNanoSeconds = zoomLeftInNanoSeconds + viewer.ViewPortWidth * zoomWidth;
                // A miss takes the sample just before the insertion point, so the point left of
                // the view is still drawn. For times [0,10,20,30] and a view from 12 to 25, start
                // is 1.
                int startIndex = Array.BinarySearch<double>(originalTimes, zoomLeftInNanoSeconds);
                if (startIndex < 0) startIndex = ~startIndex - 1;
                int endIndex = Array.BinarySearch<double>(originalTimes, zoomWidthInNanoSeconds);
                // A miss takes the insertion point itself, clamped to the last index. In the
                // example above, 25 gives 3, so the samples 10, 20 and 30 are shown.
                if (endIndex < 0) endIndex = ~endIndex < originalTimes.Length ? ~endIndex : originalTimes.Length - 1;
                // A view that starts before the first sample gives -1, and that is clamped to 0.
                if (startIndex < 0)
                {
                    startIndex = 0;
                }
                if (endIndex < 0)
                {
                    endIndex = 0;
                }
                int samplesToDisplay = (int)(endIndex - startIndex + 1);
                if (!(samplesToDisplay > 0)) return;
                double[] newData = new double[samplesToDisplay];
                Dictionary<string, double[]> newDetail = new Dictionary<string, double[]>();
                if (originalTimes.Length != 0)
                {
                    Array.Copy(originalTimes, startIndex, newData, 0, samplesToDisplay);
                }
                // Only selected series are copied. A series shorter than the time array leaves
                // zeros at the end of its slice because of Math.Min.
                foreach (var key in columnCache.Keys)
                {
                    if (!IsSeriesSelected(key))
                    {
                        continue;
                    }
                    if (columnCache.ContainsKey(key))
                    {
                        double[] thisDetail = columnCache[key];
                        double[] newThisDetail = new double[samplesToDisplay];
                        Array.Copy(thisDetail, startIndex, newThisDetail, 0, Math.Min(samplesToDisplay, thisDetail.Length - startIndex));
                        newDetail[key] = newThisDetail;
                    }
                }
                // selectRegularSpacing groups the samples into runs of newData.Length /
                // (chartWidth / aggregationFactor). For example, 4000 samples, a chartWidth of 800
                // and a factor of 2 give runs of 10. The times and each selected series are then
                // reduced group by group, with method 7 for times and method 1 for values.
                if (newData.Length >= chartWidth)
                {
                    ArrayMath arrayMath = new ArrayMath(newData);
                    ArrayMath testSelect = arrayMath.selectRegularSpacing(newData.Length / (chartWidth / this.aggregationFactor));
                    newData = arrayMath.aggregate(newData, 7);
                    foreach (var key in columnCache.Keys)
                    {
                        if (!IsSeriesSelected(key))
                        {
                            continue;
                        }
                        double[] trendData = newDetail[key];
                        trendData = arrayMath.aggregate(trendData, 1);
                        newDetail[key] = trendData;
                    }
                }
                // The fourth argument is the end time of the view, left plus width, not the width.
                UpdateChart(viewer, zoomLeftInNanoSeconds, zoomWidthInNanoSeconds, newData, newDetail);
            } catch { }
        }
    }
}
