/*
 * Charts system activity against trace time in a docked view that uses a ChartDirector viewer. It
 * handles zoom and viewport changes, finds user chart points under the mouse so they can be edited
 * or removed, and relays the visible range to the other views. It also bins four kinds of trace
 * records into per-tick buckets, which it stores in seriesCache under string-table keys. The
 * methods share several fields: dataScale converts viewport fractions to milliseconds,
 * tickPositions sets the bucket count, SavedViewPortLeft is the bucket width and elapsedSeconds is
 * the origin of the first bucket. UpdateBinSize must fill these fields before any Bin* method can
 * produce output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing;
using System.Drawing;
using ChartDirector;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.UserMarks;
using TraceViewer;

#pragma warning disable 1591

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class SystemEventsView : DockContent, ITraceView, IClearable
    {
        /// <summary>
        /// Sizes the viewer's zoom limits in viewport fractions of the whole trace, then forces
        /// select mode, refreshes the viewport and redraws the overview. The finally block restores
        /// the cursor on every path, including the early returns for a missing trace or missing
        /// ticks.
        /// </summary>
        void ApplyChartZoom(object sender, EventArgs e)
        {
            try
            {

                if (LoadedTrace == null)
                {
                    return;
                }

                TextMatcher.SetWaitCursor(this);

                dataScale = traceDuration;
                // A zero trace duration falls back to 10, so the divisions below and the
                // millisecond conversions elsewhere never divide by zero.
                if (dataScale == 0)
                {
                    dataScale = 10;
                }

                if (chartViewer.Chart != null)
                {
                    if (chartViewer.Chart is XYChart)
                    {
                        UpdateVisibleRange(chartViewer);
                    }
                }

                // Without tick positions there is no bin layout, so the zoom limits are left as
                // they were.
                if (tickPositions == null)
                {
                    TextMatcher.ResetCursor(this);
                    return;
                }
                if (tickPositions.Length < 1)
                {
                    TextMatcher.ResetCursor(this);
                    return;
                }

                // For example, with dataScale 2000 and maxTimeRange 500, the viewport width
                // becomes 0.25, a quarter of the trace.
                chartViewer.ZoomInWidthLimit = previousTimeRange / dataScale;
                chartViewer.ViewPortWidth = maxTimeRange / dataScale;

                if (!selectModeButton.Checked) selectModeButton.Checked = true;
                
                // The view is marked ready before the viewport refresh and the overview redraw
                // that follow.
                isInitialized = true;
                chartViewer.updateViewPort(true, true);
                
                DrawOverviewChart(viewPortControl);
            }
            catch
            {
            }
            finally
            {
                TextMatcher.ResetCursor(this);
            }
        }
        
        /// <summary>
        /// Cuts the text at the first occurrence of the string-table marker and trims trailing
        /// whitespace. A marker at index 0, or no marker at all, leaves the text whole apart from
        /// the trim.
        /// </summary>
        private String StripTrailingText(String inValue)
        {
            int length = inValue.IndexOf(StringTable.ReadString(31646));
            if (length > 0)
            {
                inValue = inValue.Substring(0, length);
            }

            return inValue.TrimEnd();
        }
        private void SetTitle()
        {
            this.Text = DefaultText;
        }


        private void HandleReservedEvent(object sender, EventArgs e)
        {

        }

        void HandleUnusedEvent(object sender, EventArgs e)
        {
           

        }

        /// <summary>
        /// Converts the millisecond start and end into CPU ticks, asks ChartDataQuery for the
        /// matching timestamps through the ref parameters, and then flushes the exporter's
        /// dictionary state. It returns true whatever the query finds.
        /// </summary>
        public bool TryQueryTimeRange(double start, double time, ref long startTimeStamp, ref long endTimeStamp)
        {

            // For example, with CpuClockHz of 3,000,000,000 a start of 2 ms becomes 6,000,000
            // ticks.
            long a = (long)(start * CpuClockHz/1000d);
            long b = (long)(time * CpuClockHz/1000d);

            ChartExporter startTransition = new ChartExporter(SourceName);
            ChartDataQuery.GetTimeStamps(startTransition, a, b, ref startTimeStamp, ref endTimeStamp);

            startTransition.FlushDictionaryState();


            return true;
        }

        /// <summary>
        /// Builds tooltip state holding an image of the current chart. The refresh is posted
        /// through BeginInvokeIfRequired so that it runs on the viewer's thread.
        /// </summary>
        void ShowChartPreview(object sender, EventArgs e)
        {   
            ChartTooltipState state = new ChartTooltipState();
            state.Owner = this;
            DateTime baseTime = GetBaseTime(LoadedTrace);
            DateTime startDate = baseTime.AddMilliseconds(dataScale);

            state.Chart = chartViewer.Chart as XYChart;
            DateTime end = GetTimeForPosition(baseTime, startDate, state.Chart);

            state.Image = ((BaseChart)state.Chart).makeImage();
            Action<object> refresh = new Action<object>(state.RefreshViewer);
            TextMatcher.BeginInvokeIfRequired(chartViewer, refresh, Array.Empty<object>());
        }

        /// <summary>
        /// Converts the mouse x position into an x-axis value by linear interpolation across the
        /// plot area. It returns every item whose span, from time through time plus length
        /// inclusive, contains that value. The result is never null; a position left of the plot
        /// gives an empty list.
        /// </summary>
        List<ChartPoint> GetItemsAtMouse()
        {
            List<ChartPoint> inSelectionBounds = new List<ChartPoint>();
            int mouseXPosInPlotArea = chartViewer.PlotAreaMouseX - plotArea.Left;
            
            if (mouseXPosInPlotArea < 0)
            {
                return inSelectionBounds;
            }

            XYChart c = chartViewer.Chart as XYChart;
            // For example, with a plot 400 px wide, the mouse 100 px in and an axis from 0 to
            // 2000, the value is 0 + 0.25 × 2000 = 500.
            double currentSelectionStart = (c.xAxis().getMinValue()) + ((mouseXPosInPlotArea / (double)plotArea.Width) * (c.xAxis().getMaxValue() - c.xAxis().getMinValue()));
            
            foreach (ChartPoint item in TraceEvents)
            {
                if (currentSelectionStart >= item.time && currentSelectionStart <= (item.time + item.length))
                {
                    inSelectionBounds.Add(item);
                }
            }
            
            return inSelectionBounds;
        }

        internal void OnZoomChanged(double timeLengthMs)
        {
        }

        void RedrawChartOnClick(object sender, EventArgs e)
        {
            UpdateVisibleRange(chartViewer);
        }

        internal void SetItemsAndRedraw(List<ChartPoint> param1)
        {
            UpdateVisibleRange(chartViewer);
        }

        /// <summary>
        /// Stores the offsets and redraws only when update is true, so callers can batch several
        /// changes before one redraw.
        /// </summary>
        internal void SetSeriesData(List<double> param1, bool update)
        {
            ViewerOffsets = param1;
            if (update)
            {
                UpdateVisibleRange(chartViewer);
            }
        }

        /// <summary>
        /// In pick mode, the current viewport left and width are saved before the mouse switches to
        /// zoom-in, so the prior view remains recorded.
        /// </summary>
        void SaveViewPortAndEnableZoom(object sender, EventArgs e)
        {
            if (pickModeButton.Checked)
            {
                minimumValue = chartViewer.ViewPortLeft;
                maximumValue = chartViewer.ViewPortWidth;
                chartViewer.MouseUsage = WinChartMouseUsage.ZoomIn;
            }
        }

        /// <summary>
        /// Switches back to select mode and then shows the full extent, 0 to 1 on both axes.
        /// </summary>
        private void ResetViewPort(object sender, EventArgs e)
        {
            OnSelectModeClicked(null, null);
            chartViewer.ViewPortTop = 0;
            chartViewer.ViewPortHeight = 1;
            chartViewer.ViewPortLeft = 0;
            chartViewer.ViewPortWidth = 1;
            chartViewer.updateViewPort(true, true);
        }

        /// <summary>
        /// Opens an edit dialog for each item under the mouse in turn. The first dialog that is not
        /// OK stops the rest, but edits already confirmed stay applied and still trigger the redraw
        /// and relay.
        /// </summary>
        void EditItemsInteractively(object sender, EventArgs e)
        {
            bool ok = false;
            List<ChartPoint> rsv = GetItemsAtMouse();
            foreach (ChartPoint item in rsv)
            {
                var result = ShowItemEditDialog(item);
                if (result == DialogResult.OK)
                {
                    ok = true;
                }
                else
                {
                    break;
                }
            }

            if (ok)
            {
                UpdateVisibleRange(chartViewer);
                NotifyViewChanged(true);
            }
        }

        /// <summary>
        /// The dialog opens at the mouse's chart coordinates. Values are copied back to the item
        /// only on OK, so cancelling leaves the item unchanged.
        /// </summary>
        DialogResult ShowItemEditDialog(ChartPoint rg)
        {
            ItemEditDialog rgf = new ItemEditDialog()
            {
                time = rg.time,
                length = rg.length,
                value = rg.value,
                StartPosition = FormStartPosition.Manual,
                Location = new Point(chartViewer.ChartMouseX, chartViewer.ChartMouseY),
                ColorVariable = rg.ColorVariable,
                UserRegionSourceType = rg.UserRegionSourceType, 
            };

            DialogResult result = rgf.ShowDialog();
            if (result == DialogResult.OK)
            {
                rg.time = rgf.time;
                rg.length = rgf.length;
                rg.value = rgf.value;
                rg.ColorVariable = rgf.ColorVariable;
                rg.UserRegionSourceType = rgf.UserRegionSourceType;
            }

            return result; 
        }


        /// <summary>
        /// Removes each item under the mouse from TraceEvents, then redraws and relays the range to
        /// the other views.
        /// </summary>
        private void RemoveItemsAtMouse(object sender, EventArgs e)
        {
            List<ChartPoint> currentSelectedHighlightRegions = GetItemsAtMouse();
            foreach (ChartPoint item in currentSelectedHighlightRegions)
            {
                bool found = TraceEvents.Remove(item);
            }
            UpdateVisibleRange(chartViewer);
            NotifyViewChanged(true);

        }

        void ClearItems(object sender, EventArgs e)
        {
            TraceEvents.Clear();
            UpdateVisibleRange(chartViewer);

            NotifyViewChanged(true);
        }

        /// <summary>
        /// Converts the viewport fractions into milliseconds for the other views. For example, a
        /// left of 0.25 and a width of 0.5 with dataScale 2000 give start 500 and range 1000.
        /// </summary>
        void NotifyViewChanged(bool raiseEvents)
        {
            double start = chartViewer.ViewPortLeft * dataScale;
            double range = chartViewer.ViewPortWidth * dataScale;
            MainForm.Instance.RelayToOtherViews(this, SourceName, start, range, raiseEvents);
        }

        /// <summary>
        /// Both context menu items are enabled only when at least one item lies under the mouse.
        /// </summary>
        void UpdateButtonStates(object sender, EventArgs e)
        {
            List<ChartPoint> currentSelectedHighlightRegions = GetItemsAtMouse();
            expandAllMenuItem.Enabled = currentSelectedHighlightRegions.Count > 0;
            copyChartMenuItem.Enabled = currentSelectedHighlightRegions.Count > 0;

        }

        /// <summary>
        /// Does nothing while lastEnd is zero. Otherwise it refreshes the bin size and ticks first,
        /// so the binning uses the current layout.
        /// </summary>
        internal void SetEventsData(List<TraceEvent> events)
        {
            if (events == null || lastEnd == 0)
            {
                return;
            }
            UpdateBinSize();
            BinEvents(events);
        }

        /// <summary>
        /// Keeps the list so it can be binned again later. Only events inside the visible window,
        /// shifted by DataOffset with both ends inclusive, are counted.
        /// </summary>
        void BinEvents(List<TraceEvent> events)
        {
            eventSeries = events;
            if (tickPositions == null)
            {
                return;
            }

            double start = chartViewer.ViewPortLeft * dataScale + DataOffset;
            double range = chartViewer.ViewPortWidth * dataScale;
            int unit = unitComboBox.SelectedIndex;
            double[] bins = new double[tickPositions.Length];
            double ticksPerMs = CpuClockHz / 1000d;

            foreach (TraceEvent item in events)
            {
                // RelativeTime is in CPU ticks; dividing by ticks per millisecond gives
                // milliseconds on the chart's time base.
                double time = item.RelativeTime / ticksPerMs;
                if (time > start + range || time < start)
                {
                    continue;
                }

                // The bucket index is the time since the first tick divided by the bucket width,
                // truncated. For example, with elapsedSeconds 100 and a width of 50, a time of 260
                // falls in bucket 3.
                int bin = (int)((time - elapsedSeconds) / SavedViewPortLeft);
                // Unit 0 sums durations in milliseconds, unit 1 sums lengths and unit 2 counts
                // items. Any other selection leaves every bucket at zero.
                switch (unit)
                {
                    case 0:
                        bins[bin] += item.Duration / ticksPerMs;
                        break;
                    case 1:
                        bins[bin] += item.Length;
                        break;
                    case 2:
                        bins[bin]++;
                        break;
                }
            }

            // Each call replaces the whole cached series for this key instead of adding to it.
            seriesCache[StringTable.ReadString(55026)] = bins;
        }

        internal void SetMessagesData(List<TraceRecord> records)
        {
            if (records == null || lastEnd == 0)
            {
                return;
            }
            UpdateBinSize();
            BinMessages(records);
        }

        /// <summary>
        /// Uses the same windowing and bucketing as BinEvents, applied to trace records and stored
        /// under its own cache key.
        /// </summary>
        void BinMessages(List<TraceRecord> records)
        {
            counterSeries = records;
            if (tickPositions == null)
            {
                return;
            }

            double range = chartViewer.ViewPortWidth * dataScale;
            double start = chartViewer.ViewPortLeft * dataScale + DataOffset;
            int unit = unitComboBox.SelectedIndex;
            double[] bins = new double[tickPositions.Length];
            double ticksPerMs = CpuClockHz / 1000d;

            foreach (TraceRecord item in records)
            {
                double time = item.RelativeTime / ticksPerMs;
                if (time > start + range || time < start)
                {
                    continue;
                }

                int bin = (int)((time - elapsedSeconds) / SavedViewPortLeft);
                switch (unit)
                {
                    case 0:
                        bins[bin] += item.Duration / ticksPerMs;
                        break;
                    case 1:
                        bins[bin] += item.Length;
                        break;
                    case 2:
                        bins[bin]++;
                        break;
                }
            }

            seriesCache[StringTable.ReadString(55043)] = bins;
        }

        internal void SetRegistryData(List<RegistryTraceEvent> records)
        {
            if (records == null || lastEnd == 0)
            {
                return;
            }
            UpdateBinSize();
            BinRegistryRecords(records);
        }

        /// <summary>
        /// Uses the same scheme for registry events; unit 1 sums RegDataLength instead of a generic
        /// length.
        /// </summary>
        void BinRegistryRecords(List<RegistryTraceEvent> records)
        {
            memorySeries = records;
            if (tickPositions == null)
            {
                return;
            }

            double range = chartViewer.ViewPortWidth * dataScale;
            double start = chartViewer.ViewPortLeft * dataScale + DataOffset;
            int unit = unitComboBox.SelectedIndex;
            double[] bins = new double[tickPositions.Length];
            double ticksPerMs = CpuClockHz / 1000d;

            foreach (RegistryTraceEvent item in records)
            {
                double time = item.RelativeTime / ticksPerMs;
                if (time > start + range || time < start)
                {
                    continue;
                }

                int bin = (int)((time - elapsedSeconds) / SavedViewPortLeft);
                switch (unit)
                {
                    case 0:
                        bins[bin] += item.Duration / ticksPerMs;
                        break;
                    case 1:
                        bins[bin] += item.RegDataLength;
                        break;
                    case 2:
                        bins[bin]++;
                        break;
                }
            }

            seriesCache[StringTable.ReadString(18602)] = bins;
        }

        internal void SetTextData(List<TraceSample> samples)
        {
            if (samples == null || lastEnd == 0)
            {
                return;
            }
            BinTextRecords(samples);
        }

        /// <summary>
        /// Uses the same scheme for text samples; unit 1 sums the message length in characters.
        /// </summary>
        void BinTextRecords(List<TraceSample> samples)
        {
            lockSeries = samples;
            // Unlike the other Bin* methods, the bin size is refreshed here rather than in the
            // Set* caller, before the tick check, so the first text data computes the ticks.
            UpdateBinSize();
            if (tickPositions == null)
            {
                return;
            }

            double range = chartViewer.ViewPortWidth * dataScale;
            double start = chartViewer.ViewPortLeft * dataScale + DataOffset;
            int unit = unitComboBox.SelectedIndex;
            double[] bins = new double[tickPositions.Length];
            double ticksPerMs = CpuClockHz / 1000d;

            foreach (TraceSample item in samples)
            {
                double time = item.RelativeTime / ticksPerMs;
                if (time > start + range || time < start)
                {
                    continue;
                }

                int bin = (int)((time - elapsedSeconds) / SavedViewPortLeft);
                switch (unit)
                {
                    case 0:
                        bins[bin] += item.Duration / ticksPerMs;
                        break;
                    case 1:
                        bins[bin] += item.Message.Length;
                        break;
                    case 2:
                        bins[bin]++;
                        break;
                }
            }

            seriesCache[StringTable.ReadString(55058)] = bins;
        }

        /// <summary>
        /// Works out the bucket width once, then recomputes the tick positions and the first-tick
        /// origin on every call. GetViewRange is called for its effect, since its out value is not
        /// read here.
        /// </summary>
        void UpdateBinSize()
        {
            if (maxTimeRange == 0)
            {
                double viewRange;
                GetViewRange(out viewRange);
            }

            // The width is derived only while it is unset, meaning zero or NaN, so later calls
            // keep the same bucket size across rebinning.
            if (SavedViewPortLeft == 0 || double.IsNaN(SavedViewPortLeft))
            {
                // The export menu is filled only once, the first time it is found empty.
                if (exportMenuItem.DropDownItems.Count == 0)
                {
                    PopulateExportMenu();
                }

                // The width is one hundredth of the range, at least 1, rounded down to a multiple
                // of 500, 100 or 10. For example, 73,000 gives 730 and then 500, 25,000 gives 250
                // and then 200, 1,500 gives 15 and then 10, and 50 gives the floor of 1.
                double range = maxTimeRange;
                SavedViewPortLeft = Math.Max(1d, range / 100d);
                if (SavedViewPortLeft > 500)
                {
                    SavedViewPortLeft = (int)SavedViewPortLeft / 500 * 500;
                }
                else if (SavedViewPortLeft > 100)
                {
                    SavedViewPortLeft = (int)SavedViewPortLeft / 100 * 100;
                }
                else if (SavedViewPortLeft > 10)
                {
                    SavedViewPortLeft = (int)SavedViewPortLeft / 10 * 10;
                }
            }

            double ticksPerMs = CpuClockHz / 1000d;
            // The return value becomes the origin that every Bin* method subtracts before dividing
            // by the bucket width.
            elapsedSeconds = ComputeTickPositions(ticksPerMs);
        }

        internal void OnSampleDataChanged(List<SampleRecord> samples)
        {
        }
    }
}
