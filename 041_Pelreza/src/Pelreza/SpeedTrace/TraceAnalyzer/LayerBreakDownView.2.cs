/*
 * Holds the range querying, thread filtering, event wiring and view-range handling of the docked
 * layer breakdown chart. GetEventsInRange turns chart positions into sample timestamps. It either
 * reuses the records cached from its last query or asks ChartDataQuery for new ones through a
 * ChartExporter. It keeps records whose rule evaluates to 0 and then groups them by column through
 * ColumnDefinitions. The cache fields (columnRecords, selectedLayerName, lastStartTime,
 * lastEndTime, currentLayerOffset) and layerTop/layerBottom are shared with OnSelectRangeClick.
 * The UI handlers parse the range box into Position and redraw through RefreshVisibleData and
 * DrawBreakdownChart, and thread visibility comes from SelectionDialog2.SavedChecks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ChartDirector;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class LayerBreakDownView : DockContent, IClearable, ITraceView, ISegmentInfo
    {
        /// <summary>
        /// Returns the grouped records for a chart span, or an empty list when no trace file
        /// resolves or the session is gone. It returns null when DetailsView has no column types
        /// selected, so callers must handle both an empty list and null.
        /// </summary>
        private List<GroupNode3> GetEventsInRange(double leftX, double rightX, double barLength)
        {
            List<FunctionNode> res = null;

            // Each position is truncated to long before scaling. With barLength 20.7 and
            // SampleCount 5000, (long)20.7 = 20 gives 20*5000/1000 = 100, and the end timestamp
            // gets half of that (50) added as padding.
            double initialEndTimestamp = (long) barLength * (double) SampleCount / 1000.0;
            double initialStartTimestamp = (long) leftX * (double) SampleCount / 1000.0;
            double segmentEndTimestamp = (long) rightX * (double) SampleCount / 1000.0 + initialEndTimestamp / 2.0;

            ClockTimeLineEventManagerType eventManagerType = default(ClockTimeLineEventManagerType);
            string path = ChartExporter.ResolveTraceFile(LayerName, ref eventManagerType, false);

            if (path == null)
                return new List<GroupNode3>();

            // The cache is reused only for the same resolved path, a span inside the last queried
            // span, and an unchanged barLength; anything else falls through to a fresh query.
            if (path == selectedLayerName && leftX >= lastStartTime && rightX <= lastEndTime && currentLayerOffset == barLength) // reuse
            {
                res = new List<FunctionNode>();
                foreach (var prop in columnRecords)
                {
                    if (IsHiddenThread(prop.ThreadID)) continue;
                    // check against range
                    if (prop.BlockInfo.XTraceTimeStamp >= initialStartTimestamp &&
                        prop.BlockInfo.XTraceTimeStamp <= segmentEndTimestamp)
                    {

                        // Rule -1 marks a record not yet evaluated; it is evaluated once here and
                        // the outcome is stored on the record, so later passes only test for 0
                        // (kept) or anything else (dropped).
                        if (prop.BlockInfo.Rule == -1)
                        {
                            // re-evaluate
                            double start = prop.BlockInfo.XTraceTimeStamp + initialEndTimestamp / 2.0;
                            // end works out back to the record's own timestamp, so the window is
                            // [timestamp, timestamp + half bar]; for timestamp 200 and
                            // initialEndTimestamp 100 that is ActiveSet(200, 250).
                            double end = start - initialEndTimestamp / 2.0;
                            // using the save point manager
                            CurrentProfilerInfo._savePointManager.MoveToNearestPositionToTimestamp();
                            long count = CurrentProfilerInfo._savePointManager.ActiveSet((long) end, (long) start);

                            // A record is kept only when no active set falls in its window;
                            // otherwise it is marked 1 so that it is skipped without a new query
                            // next time.
                            if (count == 0)
                            {
                                prop.BlockInfo.Rule = 0;
                                res.Add(prop);
                            }
                            else
                                prop.BlockInfo.Rule = 1;
                        }
                        else if (prop.BlockInfo.Rule == 0)
                            res.Add(prop);
                    }
                }

                // layerTop/layerBottom record the span last shown; OnSelectRangeClick converts
                // them into the capture area.
                layerBottom = rightX;
                layerTop = leftX;
            }
            else
            {
                ChartExporter tut = new ChartExporter(LayerName);

                if (ProfileFilterRegistry.TraceProfilerInfo == null)
                {
                    //In case some one close the Session.
                    return new List<GroupNode3>();
                }

                // The query uses SelectedProfilerInfo, while rule evaluation below uses
                // CurrentProfilerInfo's save point manager.
                List<FunctionNode> ca = ChartDataQuery.calculateMemoryBlockColorPacket(SelectedProfilerInfo, tut, (long) initialStartTimestamp, (long) segmentEndTimestamp, (long) initialEndTimestamp);
                
                // The exporter is closed once the records are read, because the records are kept
                // in columnRecords and not re-read from it.
                tut.Close();
                
                // start reuse
                columnRecords = ca;
                // These fields are the cache keys that the reuse test above compares on the next
                // call.
                selectedLayerName = path;
                layerTop = leftX;
                layerBottom = rightX;
                currentLayerOffset = barLength;
                lastStartTime = leftX;
                lastEndTime = rightX;
                // end reuse
                
                res = new List<FunctionNode>();

                // do filtering
                foreach (var prop in columnRecords)
                {
                    if (IsHiddenThread(prop.ThreadID)) continue;

                    // This is the same lazy rule evaluation as in the reuse branch, run over the
                    // freshly loaded records.
                    if (prop.BlockInfo.Rule == -1)
                    {
                        // re-evaluate
                        double start = prop.BlockInfo.XTraceTimeStamp + initialEndTimestamp / 2.0;
                        double end = start - initialEndTimestamp / 2.0;
                        // using the save point manager
                        CurrentProfilerInfo._savePointManager.MoveToNearestPositionToTimestamp();
                        long count = CurrentProfilerInfo._savePointManager.ActiveSet((long) end, (long) start);

                        if (count == 0)
                        {
                            prop.BlockInfo.Rule = 0;
                            res.Add(prop);
                        }
                        else
                            prop.BlockInfo.Rule = 1;
                    }
                    else if (prop.BlockInfo.Rule == 0)
                        res.Add(prop);
                }
            }

            // layerSamples is always regrouped by the default Execute/DLL columns, whether or not
            // the user has chosen columns.
            layerSamples = FilterByDefaultColumns(res);

            List<ColumnDefinitions.ColumnType> ct = DetailsView.GetColumnType();
            if (ct != null && ct.Count > 0)
            {
                return FilterByColumns(res, ct);
            }
            return null;

        }

        /// <summary>
        /// Groups the records by the given column types and passes IsHiddenThread so that
        /// ColumnDefinitions can leave out deselected threads.
        /// </summary>
        private List<GroupNode3> FilterByColumns(List<FunctionNode> data, List<ColumnDefinitions.ColumnType> columns)
        {
            ColumnDefinitions ctmxp = new ColumnDefinitions(data);
            return ctmxp.GetHypercubesFromColourAssignment(columns, new IsThreadFilteredDelegate(IsHiddenThread));
        }

        /// <summary>
        /// Builds the fixed Execute and DLL grouping that GetEventsInRange stores in layerSamples.
        /// </summary>
        private List<GroupNode3> FilterByDefaultColumns(List<FunctionNode> data)
        {
            List<ColumnDefinitions.ColumnType> enumValues = new List<ColumnDefinitions.ColumnType>()
            {
                ColumnDefinitions.ColumnType.Execute,
                ColumnDefinitions.ColumnType.DLL
            };

            ColumnDefinitions ctmxp = new ColumnDefinitions(data);
            return ctmxp.GetHypercubesFromColourAssignment(enumValues, new IsThreadFilteredDelegate(IsHiddenThread));
        }

        private void OnViewChanged(object sender, EventArgs e)
        {
            RefreshChart(sender, e);
        }

        /// <summary>
        /// Hooks the activation, range box and grouping menu events, then sets the docking options:
        /// the view can dock on any side or as a document, opens as a document, and HideOnClose
        /// hides it on close so it can be shown again.
        /// </summary>
        private void WireUpEvents()
        {
            Activated += HandleActivated;
            rangeComboBox.Validating += OnScaleTextValidating;
            rangeComboBox.Leave += OnScaleTextLeave;
            fileModeMenuItem.Click += OnScaleMenuClick;
            groupByLayerMenuItem.Click += OnScaleMenuClick;
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            ShowHint = DockState.Document;
            HideOnClose = true;
        }

        /// <summary>
        /// On leaving the range box, the typed value is applied and cachedValues is cleared so
        /// RecomputeLayerBreakDown rebuilds it for the new Position.
        /// </summary>
        private void OnScaleTextLeave(object sender, EventArgs e)
        {
            ApplyScaleText(null, null);
            cachedValues = null;
            RecomputeLayerBreakDown();
        }

        private void OnScaleMenuClick(object sender, EventArgs e)
        {
            // Both grouping items are cleared before the clicked one is checked, so the two behave
            // as a single choice.
            fileModeMenuItem.Checked = groupByLayerMenuItem.Checked = false;
            ((ToolStripMenuItem) sender).Checked = true;
            RefreshChart(sender, e);
        }

        private void HandleActivated(object sender, EventArgs e)
        {
            // The profiler info is rebuilt on activation only while Position is still 0.0.
            if (Position == 0.0)
            {
                RebuildProfilerInfo(true);
            }
        }

        private void OnScaleTextChanged(object sender, EventArgs e)
        {
            ApplyScaleText(sender, e);
        }

        private void OnScaleTextValidating(object sender, CancelEventArgs e)
        {
            try
            {
                // The typed number is divided by the unit scale; if GetTimeUnitScale returned
                // 1000, typing 250 would set Position to 0.25.
                Position = double.Parse(rangeComboBox.Text) / GetTimeUnitScale();
            }
            catch
            {
                // Text that fails to parse is accepted only when it equals string table entry
                // 53850, which selects maxDurationSeconds; any other text cancels validation and
                // keeps focus in the box.
                if (rangeComboBox.Text == StringTable.ReadString(53850))
                    Position = maxDurationSeconds;
                else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Same parsing as OnScaleTextValidating but never cancels, so unparsable text other than
        /// entry 53850 leaves Position unchanged.
        /// </summary>
        private void ApplyScaleText(object sender, EventArgs e)
        {
            try
            {
                Position = double.Parse(rangeComboBox.Text) / GetTimeUnitScale();
            }
            catch
            {
                if (rangeComboBox.Text == StringTable.ReadString(53850))
                    Position = maxDurationSeconds;
            }
        }

        private void OnLayoutResized(object sender, LayoutEventArgs e)
        {
            try
            {
                // The flag is cleared first, so the splitter setup runs on the first layout event
                // only and later resizes skip it.
                if (isDefaultConfigured)
                {
                    isDefaultConfigured = false;
                    if (MainForm.Instance != null && MainForm.Instance.CanClose())
                    {
                        // When MainForm allows closing, the old splitter distance is saved in
                        // layerIndex and the first panel is pinned at SummaryView.MarkingWidth;
                        // otherwise both minimums and the distance drop to 0.
                        layerIndex = mainSplitContainer.SplitterDistance;
                        mainSplitContainer.Panel1MinSize = SummaryView.MarkingWidth;
                        mainSplitContainer.SplitterDistance = SummaryView.MarkingWidth;
                        mainSplitContainer.IsSplitterFixed = true;
                        if (profileFilter != null)
                            StartResizeTimer(null, null);
                    }
                    else
                    {
                        mainSplitContainer.Panel1MinSize = 0;
                        mainSplitContainer.Panel2MinSize = 0;
                        mainSplitContainer.SplitterDistance = 0;
                        mainSplitContainer.IsSplitterFixed = true;
                    }
                }
            }
            catch
            {
            }
        }

        private bool IsRuleActive(FunctionEntry memProp)
        {
            return memProp.Rule > 0;
        }

        /// <summary>
        /// Data counts as valid only when both selectedSamples and layerValues exist and hold the
        /// same number of entries.
        /// </summary>
        private bool HasValidData()
        {
            if (selectedSamples == null || layerValues == null)
            {
                return false;
            }
            else
            {
                if (selectedSamples.Count == layerValues.Length)
                {
                    return true;
                }
            }

            return false;
        }

        private void RefreshChart(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    TextMatcher.ShowWaitMouse(this);

                    XYChart chart = chartViewer.Chart as XYChart;

                    // Visible data is recomputed before the checks, since layerValues is what
                    // decides whether there is anything to draw.
                    RefreshVisibleData(chartViewer);

                    if (layerValues == null)
                    {
                        TextMatcher.RevertMouseCursor(this);
                        return;
                    }
                    if (layerValues.Length < 1)
                    {
                        TextMatcher.RevertMouseCursor(this);
                        return;
                    }

                    chartScale = PixelsPerUnit;
                    // A zero PixelsPerUnit falls back to 10, so the divisions below never divide
                    // by zero; with maxDurationSeconds 50 that gives a viewport width of 5.
                    if (chartScale == 0)
                    {
                        chartScale = 10;
                    }

                    chartViewer.ZoomInWidthLimit = previousZoom / chartScale;
                    chartViewer.ViewPortWidth = maxDurationSeconds / chartScale;

                    if (!zoomInButton.Checked)
                        zoomInButton.Checked = true;

                    chartViewer.updateViewPort(true, true);

                    isRefreshing = true;

                    // Drawing errors are swallowed; the finally block still restores the cursor.
                    DrawBreakdownChart(chartViewPort, chartViewer);
                }
                catch
                {
                }
            }
            finally
            {
                TextMatcher.RevertMouseCursor(this);
            }
        }

        private string StripSuffix(string traceName)
        {
            // The name is cut at the first occurrence of string entry 31646 only when it appears
            // after index 0; a match at the very start leaves the name whole. Trailing whitespace
            // is trimmed either way.
            int rindex = traceName.IndexOf(StringTable.ReadString(31646), StringComparison.Ordinal);
            if (rindex > 0)
                traceName = traceName.Substring(0, rindex);

            return traceName.TrimEnd();
        }


        private void UpdateTitle()
        {
            Text = DisplayTitle;
        }

        /// <summary>
        /// Converts a time span into viewport units. With start 12, end 20, baseOffset 2 and
        /// chartScale 4, maxDurationSeconds becomes 8, the width 8/4 = 2 and the left edge (12-2)/4
        /// = 2.5.
        /// </summary>
        internal void SetViewRange(double startTime, double endTime)
        {
            maxDurationSeconds = endTime - startTime;
            chartScale = PixelsPerUnit;
            double viewLength = maxDurationSeconds / chartScale;
            double viewLeft = (startTime - baseOffset) / chartScale;

            if (viewLength < chartViewer.ViewPortWidth)
            {
                chartViewer.ViewPortWidth = viewLength;
            }

            if (viewLeft < chartViewer.ViewPortLeft)
            {
                chartViewer.ViewPortLeft = viewLeft;
            }

            double totalTime = maxDurationSeconds * GetTimeUnitScale();
            double applicationStrartTime = startTime * GetTimeUnitScale();

            // The width and left edge are then set unconditionally, so the viewport always ends up
            // at the computed span.
            chartViewer.ViewPortWidth = viewLength;
            chartViewer.ViewPortLeft = viewLeft;

            chartViewer.updateViewPort(true, true);
        }

        private void OnSelectRangeClick(object sender, EventArgs e)
        {
            // The bounds start at the long extremes and are overwritten by TryGetTimeBounds
            // through ref.
            long startTime = long.MaxValue;
            long endTime = long.MinValue;
            TextMatcher.ShowWaitMouse(this);
            bool valid = TryGetTimeBounds(layerTop, layerBottom, ref startTime, ref endTime);

            if (valid == false)
            {
                TextMatcher.RevertMouseCursor(this);
                return; // failed
            }

            TextMatcher.RevertMouseCursor(this);

            // The converted bounds, taken from the span last queried in GetEventsInRange, become
            // the main form's logical capture area for this layer.
            MainForm.SetLogicalCaptureArea(startTime, endTime, null, LayerName);
        }


        // input are physical tiemstamp defined by span model
        //
        public bool TryGetTimeBounds(double physicalBeginTimeStamp,
            double physicalEndTimeStamp, ref long virtualTimeOfBeginTimeStamp, ref long virtualTimeOfEndTimeStamp)
        {
            // Here the cast comes after scaling, unlike GetEventsInRange: 3.9 with SampleCount
            // 5000 gives (long)19.5 = 19 here, but (long)3.9*5 = 15 there.
            long beginTimeStamp = (long) (physicalBeginTimeStamp * SampleCount / 1000.0);
            long endTimeStamp = (long) (physicalEndTimeStamp * SampleCount / 1000.0);

            ChartExporter tulu = new ChartExporter(LayerName);

            // The data model writes the virtual begin and end times straight into the caller's ref
            // arguments before the exporter is closed.
            ChartDataQuery.ShowMillisecondMemoryBlockDataModel(tulu,
                beginTimeStamp, endTimeStamp, ref virtualTimeOfBeginTimeStamp,
                ref virtualTimeOfEndTimeStamp);

            tulu.Close();

            return true; // success
        }

        /// <summary>
        /// A null name returns null and leaves eventManagerType untouched. When the file for suffix
        /// 53883 exists, its path and the Extended type are returned; otherwise the suffix 53926
        /// path is returned without an existence check and the type stays default.
        /// </summary>
        private string ResolveTraceFile(string traceName, ref ClockTimeLineEventManagerType eventManagerType)
        {
            if (traceName == null)
                return null;

            eventManagerType = default(ClockTimeLineEventManagerType);
            string path = traceName + StringTable.ReadString(53883);
            if (!File.Exists(path))
            {
                path = traceName + StringTable.ReadString(53926);
            }
            else
            {
                eventManagerType = ClockTimeLineEventManagerType.Extended;
            }
            return path;
        }

        private void ExportChartAsImage(object sender, EventArgs e)
        {
            ChartRefreshContext context = new ChartRefreshContext();
            context.Owner = this;
            DateTime start = GetStartTime(SelectedTraceOutput);
            // The exported axis spans chartScale milliseconds from the trace start time.
            DateTime end = start.AddMilliseconds(chartScale);
            context.Chart = chartViewer.Chart as XYChart;
            ConfigureTimeAxis(start, end, context.Chart);
            context.ChartImage = context.Chart.makeImage();
            // The rendered image is applied to the viewer through ApplyChart, passed to
            // TextMatcher.InvokeOnControl with chartViewer as the target control.
            TextMatcher.InvokeOnControl(chartViewer, new Action<object>(context.ApplyChart));
        }

        private void ShowSettingsDialog(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SelectionDialog2 dlg = new SelectionDialog2(minimumStep);
            dlg.Load(CurrentProfilerInfo, profileFilter);

            // The chart and visible data are refreshed only when the dialog closes with OK; a
            // cancelled dialog leaves the view unchanged.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                RefreshChart();
                RefreshVisibleData(chartViewer);
            }
        }

        private bool IsHiddenThread(uint threadID)
        {
            // A thread is hidden only when it has a saved entry set to false; threads with no
            // entry stay visible.
            if (SelectionDialog2.SavedChecks.ContainsKey(threadID))
            {
                if (SelectionDialog2.SavedChecks[threadID] == false)
                {
                    return true; // thread
                }
            }
            return false;
        }

        private List<ChartPoint> GetItemsUnderMouse()
        {

            List<ChartPoint> res = new List<ChartPoint>();

            // get left and right x value based
            int leftPixelPosition = chartViewer.PlotAreaMouseX - plotArea.Left; // to be the left position
            // A mouse position left of the plot area returns an empty list, and so does a chart
            // that is not an XYChart.
            if (leftPixelPosition < 0) return res;

            XYChart chart = chartViewer.Chart as XYChart;
            if (chart != null)
            {
                // The pixel offset is mapped linearly onto the axis range: on an axis from 0 to
                // 100 with a 400-pixel plot, pixel 100 gives 25.
                double valueX = chart.xAxis().getMinValue() +
                                (double) leftPixelPosition / plotArea.Width *
                                (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());

                // Entries match when the value lies in [timelinePosition, timelinePosition +
                // width], with both ends included, so adjacent entries can both match at a shared
                // edge.
                res = (from mark in LayerEntries
                       where mark.timelinePosition <=
                             valueX && valueX <= mark.timelinePosition + mark.width
                       select mark).ToList();
            }

            return res;
        }

        internal void SetMarkers(List<double> marks)
        {
            // The markers are stored before the refresh so that RefreshVisibleData draws them.
            DataPoints = marks;
            RefreshVisibleData(chartViewer);
        }

        internal void SetHighlightedItems(List<ChartPoint> marks)
        {
            RefreshVisibleData(chartViewer);
        }
    }
}
