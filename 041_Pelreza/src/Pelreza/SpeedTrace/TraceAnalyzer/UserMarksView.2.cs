/*
 * Handles mouse and menu actions on a ChartDirector chart of trace samples and user marks, and
 * feeds new sample data into that chart. The context-menu handlers find the marks under the mouse,
 * then edit, delete or clear them, reload the visible data and relay the change to other views
 * through MainForm.Instance. Samples arrive through SetTraceData and are stored. In mark-set
 * loading mode they are bucketed per description into columnCache over TickIntervalSeconds,
 * averaged, and listed in rangeComboBox. Range selection turns chart times into trace ticks
 * through a ChartExporter opened on FilePath and asks MainForm to analyse thread activity for that
 * range.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

using ChartDirector;

using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// User Marks View. 
    /// </summary>
    public partial class UserMarksView : DockContent, ITraceView, IClearable
    {
        /// <summary>
        /// Helper method to cut the name off at the marker
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        string TrimAfterMarker(string name)
        {

            // Only a marker found after the first character cuts the name. IndexOf returns -1 when
            // the marker is absent and 0 when the name starts with it, and both leave the name
            // whole. For example, a marker starting at index 6 keeps the first six characters, and
            // trailing whitespace is then trimmed in every case.
            int index;

            index = name.IndexOf(StringTable.ReadString(31646));
            if (index > 0)
                name = name.Substring(0, index);

            return name.TrimEnd(); 
        }

        private void UpdateTitle()
        {
            Text = DefaultTitle;
        }

        private void OnSelectRangeClick(object sender, EventArgs e)
        {
            // Both bounds start at the opposite extremes and receive their real values from
            // ComputeTickRange through the ref parameters.
            long startTime = Int64.MaxValue;
            long endTime = Int64.MinValue;

            // The wait cursor is set before the trace file is opened for the conversion and
            // restored before the analysis request is made.
            TextMatcher.SuspendCursor(this);

            if (!ComputeTickRange(dataMin, dataMax, ref startTime, ref endTime))
            {
                return;
            }

            TextMatcher.ResumeCursor(this);

            // The converted tick range and the trace file are handed to MainForm to load and
            // analyse thread activity.
            MainForm.LoadAndAnalyzeThreadActivity(startTime, endTime, null, FilePath);
        }

        /// <summary>
        /// Converts the start and end time given in seconds into trace ticks
        /// </summary>
        /// <param name="chartStartTime"></param>
        /// <param name="chartEndTime"></param>
        /// <returns></returns>
        bool ComputeTickRange(double chartStartTime, double chartEndTime, ref long startTime, ref long endTime)
        {
            // Chart times are scaled by TraceClockSpeed / 1000 and truncated toward zero. For
            // example, with TraceClockSpeed 2,000,000 a chart time of 1.5 becomes 3000.
            long startTimeMSeconds = (long)(chartStartTime * TraceClockSpeed / 1000.0);
            long endTimeMSeconds = (long)(chartEndTime * TraceClockSpeed / 1000.0);

            // A ChartExporter is opened on the trace file for the duration of the query and closed
            // straight after it.
            ChartExporter lp1 = new ChartExporter(FilePath);
            // ShiftStartAndEndTime adjusts the scaled values against the trace file and writes the
            // results into the caller's startTime and endTime.
            ChartDataQuery.ShiftStartAndEndTime(lp1, startTimeMSeconds, endTimeMSeconds, ref startTime, ref endTime);
            lp1.Close();

            return true; 
        }

        /// <summary>
        /// Create the chart and display it 
        /// </summary>
        private void RenderChart(object sender, EventArgs e)
        {
            // The axis spans from the time taken from traceOutput to that time plus
            // currentRangeLength milliseconds.
            DateTime startdt = ConvertToTime(traceOutput);
            DateTime enddt = startdt.AddMilliseconds(currentRangeLength);

            // The cast uses as, so a chart that is not an XYChart yields null here.
            XYChart fisha = chartViewer.Chart as XYChart;
            ConfigureDateAxis(startdt, enddt, fisha);

            // The image is built on the calling thread. Only the viewer update is passed to
            // TextMatcher.InvokeOnControl for chartViewer.
            Image chartImage = fisha.makeImage();
            TextMatcher.InvokeOnControl(chartViewer, new Action<object>(delegate(object state)
            {
                // Load the image to the viewer
                chartViewer.Image = chartImage;
                // The image map is set before updateDisplay so hot spots line up with the newly
                // loaded image.
                SetMapToChartViewer(chartViewer);

                chartViewer.updateDisplay();
            }), Array.Empty<object>());
        }

        /// <summary>
        /// Helper Method; Get the current User Marks for this WinChartViewer
        /// </summary>
        /// <returns></returns>
        private List<ChartPoint> GetMarksAtMouse()
        {
            var list = new List<ChartPoint>();

            // The mouse position is made relative to the plot area's left edge. A position left of
            // the plot area returns an empty list.
            int x0 = chartViewer.PlotAreaMouseX - plotArea.Left;

            if (x0 < 0)
                return list;

            XYChart xychart = chartViewer.Chart as XYChart;

            // The pixel offset is mapped linearly onto the x-axis range. For example, with a plot
            // area 400 wide, an axis from 10 to 30 and x0 = 100, the result is 10 + 0.25 * 20 =
            // 15.
            double pointData = xychart.xAxis().getMinValue() + x0 / (double)plotArea.Width * (xychart.xAxis().getMaxValue() - xychart.xAxis().getMinValue());
            foreach (ChartPoint item in MarkEntries)
            {
                // A mark matches when the point lies in its closed interval from timestamp to
                // timestamp plus duration. Overlapping marks are all returned, in MarkEntries
                // order, and a zero-duration mark matches only its exact time.
                if (item.TimeStampInSeconds <= pointData && pointData <= (item.TimeStampInSeconds + item.DurationInSeconds))
                {
                    list.Add(item);
                }
            }

            return list;
        }

        void OnItemCheckQueued(object sender, ItemCheckEventArgs e)
        {
            // GetMetricsValues is queued on the thread pool, so this handler returns before the
            // metrics are computed.
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetMetricsValues));
        }

        void OnNoOpClick(object sender, EventArgs e)
        {
        }

        #region Private GUI Event Handlers

        void OnRefreshClick(object sender, EventArgs e)
        {
            LoadVisibleData(chartViewer);
        }

        void OnEditMarksClick(object sender, EventArgs e)
        {
            bool wasChanged = false;
            // A dialog is shown for each mark under the cursor in turn. The first result other
            // than OK stops the loop, so later marks are not offered, while marks already accepted
            // keep their edits.
            List<ChartPoint> marks = GetMarksAtMouse();

            foreach (ChartPoint item in marks)
            {
                DialogResult result = ShowMarkEditDialog(item);
                if (result == DialogResult.OK)
                {
                    wasChanged = true;
                    continue;
                }

                break;
            }

            // The reload and the relay to other views happen only when at least one dialog was
            // accepted.
            if (wasChanged)
            {
                LoadVisibleData(chartViewer);
                NotifyMarksChanged(true);
            }
            
        }
        /// <summary>
        /// Add a prompt for editing the markers context 
        /// </summary>
        /// <param name="userMark"></param>
        /// <returns></returns>
        private DialogResult ShowMarkEditDialog(ChartPoint userMark)
        {
            // The dialog opens at the chart mouse position with Manual start placement and is
            // preloaded with the mark's current values.
            var frm_pfud = new ItemEditDialog()
            {
                TimeStampInSeconds = userMark.TimeStampInSeconds,
                DurationInSeconds = userMark.DurationInSeconds,
                Description = userMark.Description,
                StartPosition = FormStartPosition.Manual,
                Location = new Point(chartViewer.ChartMouseX, chartViewer.ChartMouseY),
                HighLightColor = userMark.HighLightColor,
                TextColor = userMark.TextColor
            };

            DialogResult dialogResult = frm_pfud.ShowDialog();

            // The edited values are written back to userMark only on OK. Any other result leaves
            // the mark's fields untouched.
            if (dialogResult == DialogResult.OK)
            {
                userMark.TimeStampInSeconds = frm_pfud.TimeStampInSeconds;
                userMark.DurationInSeconds = frm_pfud.DurationInSeconds;
                userMark.Description = frm_pfud.Description;
                userMark.HighLightColor = frm_pfud.HighLightColor;
                userMark.TextColor = frm_pfud.TextColor;
            }
            return dialogResult;
        }


        void OnDeleteMarksClick(object sender, EventArgs e)
        {
            // Every mark under the cursor is removed. List.Remove drops the first equal entry for
            // each one.
            List<ChartPoint> marks = GetMarksAtMouse();

            foreach (ChartPoint item in marks)
            {
                MarkEntries.Remove(item);
            }
            LoadVisibleData(chartViewer);
            NotifyMarksChanged(true);
        }

        void OnClearMarksClick(object sender, EventArgs e)
        {
            // All marks are removed, not just those under the cursor, before the chart is reloaded
            // and other views are notified.
            MarkEntries.Clear();
            LoadVisibleData(chartViewer);
            NotifyMarksChanged(true);
        }

        private void NotifyMarksChanged(bool bApplyColours)
        {
            // Both values are viewport fractions multiplied by currentRangeLength. For example,
            // ViewPortLeft 0.25, ViewPortWidth 0.5 and a length of 8000 give 2000 and 4000.
            double startTime = chartViewer.ViewPortLeft * currentRangeLength;
            double endTime = chartViewer.ViewPortWidth * currentRangeLength;
            MainForm.Instance.RelayToOtherViews(this, FilePath, startTime, endTime, bApplyColours);
        }

        private void UpdateButtonStates(object sender, EventArgs e)
        {
            List<ChartPoint> list = GetMarksAtMouse();
            // Copy and zoom-in are enabled only while at least one mark lies under the mouse.
            copyMenuItem.Enabled = list.Count > 0;
            zoomInMenuItem.Enabled = list.Count > 0;
        }

        void UpdateTickInterval()
        {
            double stepSize, totalSeconds;

            // When maxViewWidth is still zero, GetViewPortStart is called first; its stepSize
            // output is not used here.
            if (maxViewWidth == 0)
            {
                GetViewPortStart(out stepSize);
            }
            if (tickInterval == 0)
            {
                // The zoom choices are populated only once, when the menu has no items yet.
                if (helpMenuItem.DropDownItems.Count == 0)
                {
                    PopulateChoices();
                }

                double val = maxViewWidth; 

                // Include some factor 
                double _factor = Math.Max(1, (val / 1000.0));
                // The factor is maxViewWidth / 1000, at least 1, rounded down to a multiple of
                // 500, 100 or 10 by size. For example, 1,234,000 gives 1000, 250,000 gives 200,
                // 47,000 gives 40, and 5,000 stays 5.
                if (_factor > 500)
                    _factor = ((int)_factor / 500) * 500;
                else if (_factor > 100)
                    _factor = ((int)_factor / 100) * 100;
                else if (_factor > 10)
                    _factor = ((int)_factor / 10) * 10;

                TickIntervalSeconds = _factor;
            }
            // BuildTickValues receives TraceClockSpeed / 1000, and its result becomes
            // lastRefreshTime, which FillSampleList uses as the base of bucket offsets.
            totalSeconds = TraceClockSpeed / 1000.0;
            lastRefreshTime = BuildTickValues(totalSeconds);
        }

        /// <summary>
        /// Called when we have new trace data 
        /// </summary>
        /// <param name="inMarkers"></param>
        internal void SetTraceData(List<SampleRecord> inMarkers)
        {
            LoadTraceData(inMarkers);

            // The chart is rendered and the visible data reloaded only while cachedTicks is null.
            if (cachedTicks == null)
            {
                RenderChart(overviewViewer, false);
                LoadVisibleData(chartViewer);
            }
        }

        /// <summary>
        /// Save the incoming values for Future local use 
        /// </summary>
        /// <param name="samples"></param>
        private void LoadTraceData(List<SampleRecord> samples)
        {
            // The samples are stored even when the rest of the method is skipped.
            this.markList = samples;

            // Bucketing continues only in mark-set loading mode, with a non-null list and a
            // nonzero dataMax.
            if (!(isMarkSetLoading && samples != null) || dataMax == 0)
            {
                return;
            }

            // bCheck is true only for an empty combo box and a non-empty sample list. The combo
            // box is refilled only in that case.
            bool bCheck = (rangeComboBox.Items.Count == 0 && samples.Count > 0); 
            if (bCheck && samples?.Count > 0) 
            {
                rangeComboBox.Items.Clear();
            }

            // The tick interval is updated first because FillSampleList divides by
            // TickIntervalSeconds and offsets from lastRefreshTime.
            UpdateTickInterval();

            // Show the combo box values
            FillSampleList(samples, bCheck);
        }

        /// <summary>
        /// Clear the cached values and add the calculated values to the combo box 
        /// </summary>
        /// <param name="inMarkers"></param>
        private void FillSampleList(List<SampleRecord> inMarkers, bool bCheck)
        {
            // With j at 0, each sample's Value is summed and counted per bucket, and the sums are
            // averaged below.
            int j = 0;

            columnCache.Clear();
            double unitOfMeasure = TraceClockSpeed / 1000.0;

            Dictionary<string, int[]> dd = new Dictionary<string, int[]>();

            // The visible window comes from viewport fractions of currentRangeLength, with the
            // start shifted by rangeOffset.
            double chartDuration = chartViewer.ViewPortWidth * currentRangeLength;
            double chartStart = chartViewer.ViewPortLeft * currentRangeLength + rangeOffset;

            foreach (SampleRecord item in inMarkers)
            {
                // Set the relative display here because we need it for the offset 
                double relative = item.RelativeTime / unitOfMeasure;
                // A sample is kept when chartStart <= relative <= chartStart + chartDuration; both
                // ends are inclusive.
                if (!(relative > (chartDuration + chartStart)))
                {
                    if (relative < chartStart)
                        continue; 
                
                    // Samples with an empty description, or with the description read from the
                    // string table, are skipped.
                    if (item.Description.Length == 0 || item.Description == StringTable.ReadString(20860))
                        continue;

                    // Only infinite values are skipped. NaN passes this test because its absolute
                    // value is not positive infinity.
                    if (Math.Abs(item.Value) == Double.PositiveInfinity)
                        continue;

                    double[] buckets = null;
                    int[] vals = null;
                    // Each description gets a sum array in columnCache and a parallel count array
                    // in dd, both sized to originalTimes.Length.
                    if (columnCache.ContainsKey(item.Description))
                    {
                        buckets = columnCache[item.Description];
                        vals = dd[item.Description];
                    }
                    else
                    {
                        vals = new int[originalTimes.Length];
                        buckets = new double[originalTimes.Length];
                        columnCache[item.Description] = buckets;
                        dd[item.Description] = vals;
                    }
                    double offset = relative - lastRefreshTime;

                    // The bucket index is the offset truncated to whole tick intervals. For
                    // example, relative 12.7, lastRefreshTime 10 and an interval of 0.5 give index
                    // 5. The offset must fall within the originalTimes buckets, or the array
                    // access throws.
                    int bucketIndex = (int)(offset / TickIntervalSeconds);

                    switch (j)
                    {
                        case 0:
                            buckets[bucketIndex] += item.Value;
                            vals[bucketIndex] += 1;
                            break;
                        case 1:
                            buckets[bucketIndex] += 1;
                            break;
                    }
                }
            }

            //Get the average values 
            if (j == 0)
            {
                foreach (String key in columnCache.Keys)
                {
                    double[] values = columnCache[key];
                    int[] v = dd[key];
                    for (int i = 0; i < originalTimes.Length; i++)
                    {
                        // Each bucket becomes sum divided by count, so a sum of 9 over 3 samples
                        // gives 3. Empty buckets stay 0, which avoids a division by zero.
                        values[i] = v[i] == 0 ? 0 : values[i] / v[i];
                    }
                }
            }

            //Sort the names and fill the combo box 
            List<string> methodNames = new List<string>(columnCache.Keys);
            // The descriptions are sorted with the default string comparer before being listed.
            methodNames.Sort();
            if (bCheck)
            {
                foreach (string key in methodNames)
                {
                    rangeComboBox.Items.Add(key);
                }
                if (rangeComboBox.Items.Count > 0)
                {
                    // The first description is selected once the list is filled.
                    rangeComboBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// The resize, layout, scroll and paint handlers below all simply reload the visible data
        /// of chartViewer.
        /// </summary>
        private void OnPlotAreaResized(object sender, EventArgs e)
        {
            LoadVisibleData(chartViewer);
        }
        private void OnChartLayoutChanged(object sender, EventArgs e)
        {
            LoadVisibleData(chartViewer);
        }
        private void OnScrollBarChanged(object sender, EventArgs e)
        {
            LoadVisibleData(chartViewer);
        }
        private void OnChartPaintRefresh(object sender, EventArgs e)
        {
            LoadVisibleData(chartViewer);
        }

        private void OnRescaleClick(object sender, EventArgs e)
        {
            // The pending interval input is committed, and the TickIntervalSeconds value from
            // before the refresh is restored after RefreshOnBackgroundThread returns.
            CommitIntervalInput(null, null);
            double tempThres = TickIntervalSeconds;
            RefreshOnBackgroundThread(null);
            TickIntervalSeconds = tempThres;

            LoadVisibleData(chartViewer);
        }

        private void RecalculateTickStep()
        {
            // This repeats the tick rebuild from the end of UpdateTickInterval without recomputing
            // the interval.
            double totalSeconds = TraceClockSpeed / 1000.0;
            lastRefreshTime = BuildTickValues(totalSeconds);
        }

        #endregion

        private void OnZoomModeChanged(object sender, EventArgs e)
        {
            // Only with auto refresh checked is the current viewport saved and the mouse switched
            // to zoom-in mode.
            if (autoRefreshButton.Checked)
            {
                savedViewPortLeft = chartViewer.ViewPortLeft;
                savedViewPortWidth = chartViewer.ViewPortWidth;
                chartViewer.MouseUsage = WinChartMouseUsage.ZoomIn;
            }
        }

        void OnResetZoomClick(object sender, EventArgs e)
        {
            // After the threshold handler runs, the viewport is set to the full range on both axes
            // and updated so the chart redraws.
            OnClickMenuItemThreshold(null, null);
            chartViewer.ViewPortTop = 0;
            chartViewer.ViewPortHeight = 1;
            chartViewer.ViewPortLeft = 0;
            chartViewer.ViewPortWidth = 1;
            chartViewer.updateViewPort(true, true);
        }

        private void RefreshLayoutAndViewport()
        {
            try
            {
                SuspendLayout();
                overviewViewer.SuspendLayout();
                chartViewer.SuspendLayout();

                // Clearing both caches makes the next render rebuild its ticks and series.
                cachedTicks = null;
                seriesCache = null;

                double viewPortLeft = chartViewer.ViewPortLeft;
                double viewPortWidth = chartViewer.ViewPortWidth;

                // When zoomed in, the viewport is reset to full width so the overview renders the
                // whole range, then the saved viewport is restored. HandleViewPortChanged is
                // detached for this, so the two updateViewPort calls do not reach it.
                if (viewPortWidth < 1)
                {
                    chartViewer.ViewPortChanged -= new WinViewPortEventHandler(HandleViewPortChanged);
                    chartViewer.ViewPortLeft = 0;
                    chartViewer.ViewPortWidth = 1;
                    chartViewer.updateViewPort(true, true);

                    double viewPortStart;
                    GetViewPortStart(out viewPortStart);
                    UpdateScrollRange();
                    RenderChart(overviewViewer, true);

                    chartViewer.ViewPortLeft = viewPortLeft;
                    chartViewer.ViewPortWidth = viewPortWidth;
                    chartViewer.updateViewPort(true, true);

                    GetViewPortStart(out viewPortStart);
                    UpdateScrollRange();
                    chartViewer.ViewPortChanged += new WinViewPortEventHandler(HandleViewPortChanged);

                    RefreshViewport(null, null);
                    LoadVisibleData(chartViewer);
                }
                else
                {
                    RenderChart(overviewViewer, false);
                    LoadVisibleData(chartViewer);
                }

                overviewViewer.ResumeLayout();
                chartViewer.ResumeLayout();
                ResumeLayout();
            }
            catch (Exception)
            {
            }
        }

        private void OnZoomMenuItemClick(object sender, EventArgs e)
        {
            // Zeroing tickInterval makes the next UpdateTickInterval recompute TickIntervalSeconds
            // from maxViewWidth.
            tickInterval = 0;
            // A sender that is not a menu item gives null, and then SelectZoomMenuItem only
            // unchecks every choice.
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            SelectZoomMenuItem(menuItem);
            UpdateZoomState(true);
            OnResetZoomClick(null, null);
            MainForm.Instance.HideViewsExcept(this);
        }

        private void SelectZoomMenuItem(ToolStripMenuItem menuItem)
        {
            // Every drop-down item is cast to ToolStripMenuItem, so the menu must contain only
            // such items.
            foreach (ToolStripMenuItem item in helpMenuItem.DropDownItems)
            {
                item.Checked = false;
            }

            if (menuItem != null)
            {
                menuItem.Checked = true;
                // The chosen item's Tag is copied to the parent menu item, so the current choice
                // can be read from helpMenuItem.
                helpMenuItem.Tag = menuItem.Tag;
            }
        }

        private void OnExportChartClick(object sender, EventArgs e)
        {
            // The filter, title and file name prefix come from the string table, and the trace
            // file's name without its extension is appended.
            SaveFileDialog saveDialog = new SaveFileDialog()
            {
                Filter = StringTable.ReadString(1336),
                Title = StringTable.ReadString(1443),
                FileName = StringTable.ReadString(1474) + Path.GetFileNameWithoutExtension(FilePath)
            };

            // The chart is written only when the user confirms and a chart exists.
            if (saveDialog.ShowDialog() == DialogResult.OK && chartViewer.Chart != null)
            {
                chartViewer.Chart.makeChart(saveDialog.FileName);
            }
        }

        /// <summary>
        /// Refreshes the chart with the current marks 
        /// </summary>
        /// <param name="inMarkers"></param>
        internal void RefreshMarks(List<ChartPoint> inMarkers)
        {
            LoadVisibleData(chartViewer);
        }

        /// <summary>
        /// Set the mark times 
        /// </summary>
        /// <param name="inMarkers"></param>
        internal void SetMarkTimes(List<double> inMarkers, bool bUpdate)
        {
            // The offsets are stored unconditionally, while the reload happens only when bUpdate
            // is set, so callers can defer redrawing.
            this.SelectedOffsets = inMarkers;
            if (bUpdate)
                this.LoadVisibleData(chartViewer);
        }
    }
}
