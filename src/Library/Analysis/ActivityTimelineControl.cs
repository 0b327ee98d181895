/*
 * Shows one selected call-tree node as a time series of profiler samples, both as a sortable table
 * and as a stacked ChartDirector chart of CPU and waiting time. SetSnapshots stores a list of
 * per-snapshot dictionaries. SetSelectedItem then runs CalculateResults on a pool task, which
 * picks the node's sample from each snapshot and builds the sorted timestamp list;
 * WaitForTaskAndUpdateDataTable puts the result in the tree and redraws. DrawChart reads the
 * tree's data source and sampleTimestamps, places each sample in a timestamp bucket, divides its
 * time by the interval length to get a core or thread count, and draws only the viewport range. If
 * the control is hidden when a calculation starts, the task is stored and finished on the next
 * OnVisibleChanged.
 */
using ChartDirector;
using System.ComponentModel;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Analysis
{
    /// <summary>
    /// ActivityTimelineControl.
    /// </summary>
    internal sealed class ActivityTimelineControl : CallTreeControlBase
    {
        /// <summary>
        /// One dictionary per snapshot, keyed by thread and function. SetSnapshots sets it and
        /// CalculateResults reads it. While it is null, SetSelectedItem clears the view instead of
        /// calculating.
        /// </summary>
        private List<Dictionary<ThreadFunctionInfo, ProfilerSample>> performanceCallTrees;
        /// <summary>
        /// Times highlighted by the previous selection. HighlightSelectedSamples passes them to
        /// HighlightRanges before replacing them; the field is null until the first selection.
        /// </summary>
        private List<DateTime> highlightedTimes;
        /// <summary>
        /// Plot rectangle rebuilt on each DrawChart. Its width decides whether points are
        /// aggregated and whether a bar or an area layer is used.
        /// </summary>
        private Rectangle chartPlotArea;
        /// <summary>
        /// A calculation started while the control was hidden, kept until OnVisibleChanged waits
        /// for it and clears the field.
        /// </summary>
        private Task<List<ProfilerSample>> task;
        /// <summary>
        /// Distinct sample timestamps in ascending order, taken from every snapshot within the time
        /// restriction. DrawChart uses them as bucket starts. CalculateResults replaces the list on
        /// a pool thread.
        /// </summary>
        private List<ulong> sampleTimestamps = new List<ulong>();

        private System.Windows.Forms.CustomTabControl customTabControl1;
        private System.Windows.Forms.TabPage tabPageTable;
        private System.Windows.Forms.TabPage tabPageChart;
        private Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx virtualTreeEx1;
        private Infralution.Controls.VirtualTree.Column columnTimelineTime;
        private Infralution.Controls.VirtualTree.Column columnTimelineCpu;
        private Infralution.Controls.VirtualTree.Column columnTimelineClock;
        private Infralution.Controls.VirtualTree.Column columnTimelineSampleCount;
        private Infralution.Controls.VirtualTree.Column columnTimelineClockOwn;
        private Infralution.Controls.VirtualTree.Column columnTimelineCpuOwn;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.Panel panelChart;
        private ChartDirector.WinChartViewer winChartViewer1;
        private System.Windows.Forms.HScrollBar hScrollBar1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton pointerPB;
        private System.Windows.Forms.ToolStripButton zoomInPB;
        private System.Windows.Forms.ToolStripButton zoomOutPB;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton exportButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxCiv;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxFactType;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// ctor.
        /// </summary>
        public ActivityTimelineControl()
        {
            // Parameterless constructor: it builds the controls but wires no tree handlers and
            // leaves the series dictionaries empty, so DrawChart returns at once.
            InitializeComponent();
        }

        /// <summary>
        /// ctor.
        /// </summary>
        public ActivityTimelineControl(IAnalysisContext model) : base(model)
        {
            InitializeComponent();

            virtualTreeEx1.ContextMenuStrip = ResultActivityControlContextMenuStrip;
            // OnTableData is both stored as CellDataHandler and subscribed to GetCellData.
            virtualTreeEx1.CellDataHandler = new GetCellDataHandler(OnTableData);
            virtualTreeEx1.GetCellData += OnTableData;
            virtualTreeEx1.GetChildren += OnGetTableChildren;
            virtualTreeEx1.SortColumnChanged += OnSortColumnChanged;
            virtualTreeEx1.SelectionChanged += OnSelectionChanged;
            virtualTreeEx1.ShowRootRow = false;
            // A placeholder object rather than a list, so OnGetTableChildren and
            // OnSortColumnChanged find no List<ProfilerSample> and show no rows until a result is
            // assigned.
            virtualTreeEx1.DataSource = new object();
            tabPageTable.Controls.Add(virtualTreeEx1);
            virtualTreeEx1.Dock = DockStyle.Fill;

            // CIV starts at the configured snapshot rate. DrawChart treats it as the shortest
            // interval in milliseconds, and OnCivTextBox_Validating never lets it drop below this
            // rate.
            CIV = TraceSession.Options.PerformanceProfilerInternalSnapshotRate;
            toolStripTextBoxCiv.Text = TraceSession.Options.PerformanceProfilerInternalSnapshotRate.ToString("N0");

            // initalize 2nd layer
            Series2Values["CPU Time"] = new List<double>();
            Series2Values["Waiting Time"] = new List<double>();

            // The top byte is zero, so ToArgb gives 0x00RRGGBB, which ChartDirector reads as an
            // opaque colour.
            Series2Color["CPU Time"] = Color.FromArgb(0x00, 0xB7, 0xD0, 0x76);
            Series2Color["Waiting Time"] = Color.FromArgb(0x00, 0xfd, 0xfd, 0x96);

            YAxisTitle = "# used cores / threads";

            // Selecting index 0 (Total Time) raises SelectedIndexChanged, whose handler calls
            // DrawChart.
            toolStripComboBoxFactType.SelectedIndex = 0;

            customTabControl1.SelectedIndexChanged += OnTabControlSelectedIndexChanged;
            winChartViewer1.ViewPortChanged += OnChartViewPortChanged;
            // Sets the scroll bar from the initial full viewport, which leaves it disabled while
            // ViewPortWidth is 1.
            DisplayScrollBarUpdate(winChartViewer1);
        }

        /// <summary>
        /// ClearChart - clears the call tree data, the highlighted times and the chart.
        /// </summary>
        public void ClearChart()
        {
            // Both fields can still be null here, hence the null-conditional calls.
            performanceCallTrees?.Clear();
            highlightedTimes?.Clear();

            // Left 0 and width 1 select the whole x range again.
            winChartViewer1.ViewPortLeft = 0;
            winChartViewer1.ViewPortWidth = 1;

            // An empty chart the size of the viewer replaces the drawn one.
            winChartViewer1.Chart = new XYChart(winChartViewer1.Width, winChartViewer1.Height);
        }

        /// <summary>
        /// ClearState.
        /// </summary>
        public override void ClearState()
        {
            // ResetState runs before base.ClearState, so local data is gone before the base clears
            // its own state.
            ResetState();
            base.ClearState();
        }

        /// <summary>
        /// OnTabControlSelectedIndexChanged.
        /// </summary>
        private void OnTabControlSelectedIndexChanged(object sender, EventArgs e)
        {
            // Entering the chart tab goes through the size handler, which redraws the chart at the
            // viewer's current size.
            if (customTabControl1.SelectedTab == tabPageChart)
            {
                OnSizeChanged(null);
            }
        }

        /// <summary>
        /// Y values.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, List<double>> Series2Values { get; set; } = new Dictionary<string, List<double>>();

        /// <summary>
        /// Y colors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, Color> Series2Color { get; set; } = new Dictionary<string, Color>();
        /// <summary>
        /// Timestamps.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DateTime> TimeStamps
        {
            get
            {
                // A new DateTime list on each read, in the same ascending order as
                // sampleTimestamps. Callers that read it several times convert the whole list each
                // time.
                var ts = new List<DateTime>();
                ts.AddRange(sampleTimestamps.Select(t => TraceSession.ToDateTime((long)t)));
                return ts;
            }
        }

        /// <summary>
        /// SelectionColor.
        /// </summary>
        protected override Color SelectionColor => Color.FromArgb(0, Color.Fuchsia);

        /// <summary>
        /// ExportCompleteInfo.
        /// </summary>
        protected override void ExportCompleteInfo(VirtualTreeEx vt, List<Column> columnsForHiding, GetCellDataHandler cellDataHandler)
            => CommonTools.ExportCompleteInfoToAscii<ProfilerSample>(vt, new List<Column>(), cellDataHandler);

        /// <summary>
        /// CopySelectedRow.
        /// </summary>
        protected override void CopySelectedRow(VirtualTreeEx vt, List<Column> columnsForHiding, GetCellDataHandler cellDataHandler)
            => CommonTools.ExportSelectedInfoToAscii<ProfilerSample>(vt.SelectedRow, new List<Column>(), cellDataHandler);

        /// <summary>
        /// CopyLocatorToClipboard.
        /// </summary>
        protected override void CopyLocatorToClipboard(VirtualTreeEx vt)
        {
            // Only needed for the ref parameter; its value is not checked afterwards.
            var succeeded = false;
            // Uses the node's locator, not the selected row, so every row copies the same
            // location; SelectedItem must be set.
            Clipboard.SetText(CommonTools.GetSourceLocation(ref succeeded, null, SelectedItem.LocatorInfo, true));
        }

        /// <summary>
        /// OnSortColumnChanged.
        /// </summary>
        private void OnSortColumnChanged(object sender, EventArgs e)
        {
            // The data source may be the placeholder object or null; then there is nothing to
            // sort.
            var items = virtualTreeEx1.DataSource as List<ProfilerSample>;

            if (items != null)
                SortItems(items);
        }

        /// <summary>
        /// SortItems.
        /// </summary>
        private void SortItems(List<ProfilerSample> items)
        {
            // With no sort column chosen, the table falls back to time order.
            if (virtualTreeEx1.SortColumn == null)
            {
                virtualTreeEx1.SortColumn = columnTimelineTime;
            }

            // A sign of -1 turns every comparer below into a descending one.
            var sign = virtualTreeEx1.SortColumn.SortDirection != ListSortDirection.Ascending ? -1 : 1;
            // Matches on the column Name. An unknown name leaves the list order unchanged.
            switch (virtualTreeEx1.SortColumn.Name)
            {
                case "columnTimelineTime":
                    // Timestamps are ulong, so subtracting them directly would wrap when t1 is
                    // earlier; subtracting as double keeps the sign.
                    items.Sort((t1, t2) => Math.Sign((double)t1.Timestamp - (double)t2.Timestamp) * sign);
                    break;
                case "columnTimelineClock":
                    items.Sort((t1, t2) => Math.Sign(t1.ClockTotalTime - t2.ClockTotalTime) * sign);
                    break;
                case "columnTimelineClockOwn":
                    items.Sort((t1, t2) => Math.Sign(t1.ClockOwnTime - t2.ClockOwnTime) * sign);
                    break;
                case "columnTimelineCpu":
                    items.Sort((t1, t2) => Math.Sign(t1.CpuTotalTime - t2.CpuTotalTime) * sign);
                    break;
                case "columnTimelineCpuOwn":
                    items.Sort((t1, t2) => Math.Sign(t1.CpuOwnTime - t2.CpuOwnTime) * sign);
                    break;
                case "columnTimelineSampleCount":
                    items.Sort((t1, t2) => Math.Sign(t1.SampleCount - t2.SampleCount) * sign);
                    break;
            }
        }

        /// <summary>
        /// OnSelectionChanged - called by virtual tree
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Runs on a pool thread so the selection event returns at once. The work itself is
            // sent back to the UI thread through UiHelper.InvokeSynchronously.
            ThreadPool.QueueUserWorkItem(UpdateDetailsPanel);
        }

        /// <summary>
        /// UpdateDetailsPanel.
        /// </summary>
        private void UpdateDetailsPanel(object state)
        {
            // Any exception from that call is swallowed, because an unhandled exception on a pool
            // thread would end the process.
            try
            {
                UiHelper.InvokeSynchronously(this, HighlightSelectedSamples);
            }
            catch
            {
            }
        }

        /// <summary>
        /// HighlightSelectedSamples - marks the times of the selected rows.
        /// </summary>
        private void HighlightSelectedSamples()
        {
            // Holds the session's chart lock so highlight changes do not interleave with other
            // code that takes the same lock.
            lock (TraceSession.ChartSyncObject)
            {
                // Only ProfilerSample rows count. Each timestamp is converted the same way as in
                // the Time column.
                var selectedTimes = virtualTreeEx1.SelectedItems.OfType<ProfilerSample>().
                    Select(t => TraceSession.ToDateTime((long)t.Timestamp)).
                    ToList();
                // Passes the previous set back before the new set is stored and highlighted. On
                // the first selection, null is passed.
                TraceSession.HighlightRanges(highlightedTimes, SelectionColor);
                highlightedTimes = selectedTimes;
                TraceSession.HighlightTimes(selectedTimes, SelectionColor);
            }
        }

        /// <summary>
        /// OnSizeChanged.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Size changes can arrive before InitializeComponent has created the viewer.
            if (winChartViewer1 == null)
                return;

            DrawChart(winChartViewer1);
        }

        /// <summary>
        /// OnChartViewPortChanged.
        /// </summary>
        private void OnChartViewPortChanged(object sender, ChartDirector.WinViewPortEventArgs e)
        {
            // zoom
            int zoom = 2;

            // The mode passed to updateFullRangeH is 2 while the viewport's right edge sits within
            // 0.001 of the full range's end, and 1 otherwise.
            if (winChartViewer1.ViewPortLeft + winChartViewer1.ViewPortWidth < 0.999)
                zoom = 1;

            // first update the other chart
            if (TimeStamps.Count > 0)
                winChartViewer1.updateFullRangeH("x", TimeStamps[0],
                    TimeStamps[TimeStamps.Count - 1], zoom);

            // update viewport
            winChartViewer1.ZoomInWidthLimit = 1.0 / (winChartViewer1.getValueAtViewPort("x", 1) -
                           winChartViewer1.getValueAtViewPort("x", 0));

            DisplayScrollBarUpdate(winChartViewer1);

            // The viewer reports whether the chart must be redrawn; a scroll alone may not need
            // it.
            if (e.NeedUpdateChart)
            {
                this.DrawChart(winChartViewer1);
            }
        }

        /// <summary>
        /// DisplayScrollBarUpdate.
        /// </summary>
        private void DisplayScrollBarUpdate(WinChartViewer viewer)
        {
            // viewport
            hScrollBar1.Enabled = 1 > viewer.ViewPortWidth;
            // Maps the 0..1 viewport onto the scroll range. Example: Maximum 1,000,000,000, width
            // 0.25 and left 0.5 give LargeChange 250,000,000, SmallChange 25,000,000 and Value
            // 500,000,000. The bar is enabled only while zoomed in.
            hScrollBar1.LargeChange =
                (int)Math.Ceiling(
                    viewer.ViewPortWidth * (hScrollBar1.Maximum - hScrollBar1.Minimum));
            hScrollBar1.SmallChange =
                (int)Math.Ceiling(hScrollBar1.LargeChange * .10);
            // Setting Value raises ValueChanged. OnScroolBar_ValueChanged ignores it while the
            // viewer is inside its viewport event.
            hScrollBar1.Value =
                (int)Math.Round(viewer.ViewPortLeft * (hScrollBar1.Maximum - hScrollBar1.Minimum)) + hScrollBar1.Minimum;
        }

        /// <summary>
        /// DrawChart.
        /// </summary>
        private void DrawChart(WinChartViewer viewer)
        {
            // Empty only after the parameterless constructor. The indexers below throw if either
            // key is missing.
            if (0 == Series2Values.Count) { return; }

            var cpudata = Series2Values["CPU Time"];
            var waitdata = Series2Values["Waiting Time"];

            // clear
            cpudata.Clear();
            waitdata.Clear();

            var civTime = TraceSession.ToDateTime(TraceSession.AttachTime);
            // Samples later than the session's current time are skipped below.
            var nowTime = TraceSession.ToDateTime(TraceSession.NowTime);

            if (sampleTimestamps == null)
                return;

            // make y
            var totalCount = sampleTimestamps.Count;
            // The <= bound makes Count + 1 zero slots, so an empty timestamp list still gives one
            // slot.
            for (var i = 0; i <= totalCount; i++)
            {
                cpudata.Add(0);
                waitdata.Add(0);
            }

            // update yvalues
            var maxY = 0d;
            // The chart is built from the table's current data source. With the placeholder or
            // null, both series stay at zero.
            var list = virtualTreeEx1.DataSource as List<ProfilerSample>;
            if (list != null)
            {
                // 0 is Total Time and 1 is Own Time, matching the combo box item order.
                var type = toolStripComboBoxFactType.SelectedIndex;
                ProfilerSample previousCTNode = null;
                // Samples are taken in time order, whatever the table's sort, because each
                // interval depends on the previous counted sample.
                foreach (var d in list.OrderBy(s => s.Timestamp))
                {
                    if (TraceSession.ToDateTime((long)d.Timestamp) > nowTime)
                        continue;

                    // sampleTimestamps must be sorted ascending for BinarySearch to be valid;
                    // CalculateResults sorts it after collecting it from a HashSet. A miss yields the complement of the
                    // next larger timestamp, so a sample falls into the bucket that starts at or
                    // after it; a sample past the last timestamp is dropped.
                    var index = sampleTimestamps.BinarySearch(d.Timestamp);
                    if (index < 0)
                    {
                        index = ~index;
                        if (index == sampleTimestamps.Count)
                            continue;
                    }

                    // CIV milliseconds converted to clock ticks. ClockSpeed/1000 is the
                    // ticks-per-ms divisor that the table columns also use. Example: CIV 100 and
                    // ClockSpeed 10,000,000 give 1,000,000 ticks.
                    double totalms = (ulong)CIV;
                    totalms *= TraceSession.ClockSpeed / 1000d;
                    double delta = 0;
                    // After the first counted sample, the interval runs from the previous counted
                    // sample to this bucket's start. Example with a 1,000,000-tick minimum:
                    // previous at 5,000,000 and bucket at 5,600,000 give 600,000, so the sample is
                    // skipped. A bucket at 6,500,000 gives 1,500,000, which becomes the divisor.
                    if (previousCTNode != null)
                    {
                        var timeStamp = previousCTNode.Timestamp;
                        delta = (sampleTimestamps[index] - timeStamp);
                        if (delta < totalms)
                            continue;
                        totalms = delta;
                        if (previousCTNode != null)
                        {
                            if (previousCTNode.Timestamp != timeStamp)
                                previousCTNode = d;
                        }
                    }
                    else
                    {
                        // For the first counted sample, the interval is the gap to the next
                        // bucket, if that gap is at least the minimum. In the last bucket the CIV
                        // minimum stays as the divisor.
                        if (index < sampleTimestamps.Count - 1)
                        {
                            delta = (sampleTimestamps[index + 1] - sampleTimestamps[index]);
                            if (delta < totalms)
                                continue;
                            totalms = delta;
                        }
                    }
                    // Only counted samples become the reference point, so skipped samples do not
                    // shorten the next interval.
                    previousCTNode = d;

                    // Time divided by interval gives the average number of busy cores. Example:
                    // 3,000,000 CPU ticks over a 1,500,000-tick interval add 2.0 to the bucket.
                    if (type == 0)
                    {
                        var dd = d.CpuTotalTime / totalms;
                        cpudata[index] += dd;
                    }
                    else
                    {
                        var dd = d.CpuOwnTime / totalms;
                        cpudata[index] += dd;
                    }

                    // Waiting time is clock time minus CPU time over the same interval. Zero or
                    // negative results are not added.
                    double yv;
                    if (type == 0)
                        yv = (d.ClockTotalTime - d.CpuTotalTime) / totalms;
                    else
                        yv = (d.ClockOwnTime - d.CpuOwnTime) / totalms;

                    if (yv > 0)
                        waitdata[index] += yv;

                    // maxY tracks the tallest stacked bucket, which sets the y-axis scale later.
                    var total = waitdata[index] + cpudata[index];
                    if (total > maxY)
                        maxY = total;
                }
            }

            var c = new XYChart(winChartViewer1.Width, winChartViewer1.Height);
            var shadowColor = Color.Transparent;
            // The plot starts 30 px from the top, or 50 px when ChartTitle is set.
            var plotheight = string.IsNullOrEmpty(ChartTitle) ? 30 : 50;
            // Leaves 55 px on the left for y labels, 30 px on the right and 30 px below. Example:
            // a 696×250 viewer without a title gives a plot at (55, 30) of 611×190.
            chartPlotArea = new Rectangle(55, plotheight, c.getWidth() - 65 - 20,
                c.getHeight() - plotheight - 30);

            var plotAreaObj = c.setPlotArea(chartPlotArea.Left, chartPlotArea.Top,
                chartPlotArea.Width, chartPlotArea.Height, shadowColor.ToArgb(),
                -1, Chart.Transparent, Chart.Transparent, Chart.Transparent);

            // setClipping
            c.setClipping();

            // axis
            if (string.IsNullOrEmpty(ChartTitle))
            {
                c.xAxis().setColors(0x000000);
                c.yAxis().setColors(0x000000);
            }
            else
            {
                c.xAxis().setColors(0x000000);
                c.yAxis().setColors(0x000000);
            }

            var font = c.xAxis().setLabelStyle("Arial", 8);
            var font2 = c.yAxis().setLabelStyle("Arial", 8);
            c.yAxis().setTitle(YAxisTitle, "Arial Bold", 8);

            // add lines entered  to chart
            Layer layer = null;

            // get visible data only
            int? ifrom = null;
            int? ito = null;

            // display range
            var startDate = Chart.NTime(viewer.getValueAtViewPort("x", viewer.ViewPortLeft));
            var endDate = Chart.NTime(viewer.getValueAtViewPort("x", viewer.ViewPortLeft + viewer.ViewPortWidth));

            // make sure there is at least one point
            var data = TimeStamps;
            if (data.Count > 0)
            {
                if (startDate == DateTime.MinValue)
                    startDate = data[0];

                if (endDate == DateTime.MinValue)
                    endDate = data[data.Count - 1];
            }

            ArrayMath m = null;
            if (data.Count > 0)
            {

                DateTime[] timeStamps;
                try
                {
                    // If the copy fails, timeStamps is null and no layer is added.
                    timeStamps = data.ToArray();
                }
                catch
                {
                    timeStamps = null;
                }

                if (timeStamps != null)
                {
                    // bSearch2 returns a fractional index. Flooring the start and ceiling the end
                    // keeps points that are only partly inside the viewport. Example: 3.4 and 9.2
                    // give 3 and 10, so ito is 8 elements.
                    ifrom = (int)Math.Floor(Chart.bSearch2(timeStamps, 0, data.Count, startDate));
                    var j = (int)Math.Ceiling(Chart.bSearch2(timeStamps, 0, data.Count, endDate));
                    // A zero end index is replaced by the last index.
                    if (j == 0) j = data.Count - 1;

                    ito = j - ifrom + 1;

                    var all = (DateTime[])Chart.arraySlice(timeStamps, ifrom.Value, ito.Value);

                    // Aggregates only when there are at least as many points as plot pixels,
                    // leaving about two points per two pixels. Example: 5,000 points and width 611
                    // give 611/2 = 305, then 5,000/305 = 16 per group, about 313 points.
                    if (all.Length >= chartPlotArea.Width)
                    {
                        if (chartPlotArea.Width > 0)
                        {
                            var longValues = all.ToArray();
                            m = new ArrayMath(longValues);

                            // This is integer division. The divisor is kept at least 1, so a plot
                            // narrower than 2 pixels still divides safely.
                            var firstD = longValues.Length/Math.Max(1, chartPlotArea.Width/2 );
                            // The same ArrayMath goes to AddToChart, so series values are grouped
                            // on the same boundaries as the timestamps.
                            m.selectRegularSpacing(firstD);
                            all = m.aggregate(longValues, 7);
                            
                        }
                    }

                    // Sparse data is drawn as bars and dense data as an area. Example: with width
                    // 611, fewer than 76 points gives a bar layer.
                    if (all.Length < chartPlotArea.Width / 8)
                    {
                        layer = c.addBarLayer2(1);
                        ((BarLayer)layer).setBarGap(-1.7E-100);
                    }
                    else
                        layer = c.addAreaLayer(1);

                    layer.setLineWidth(1);
                    // The x data is the sliced and possibly aggregated timestamp window.
                    // AddToChart slices each series with the same start and length so the lengths
                    // match.
                    layer.setXData(all);
                }
            }

            if (layer != null)
            {
                // One data set per series name. An exception from one series is swallowed, so the
                // other series is still drawn.
                foreach (var layerdata in Series2Values.Keys)
                {
                    try
                    {
                        AddToChart(c, m, layer, ifrom.Value, ito.Value, layerdata);
                    }
                    catch { }
                }
            }

            if (data.Count > 0)
            {
                // set time scale
                c.xAxis().setDateScale(startDate, endDate);
            }
            // Minimum spacing between ticks, in pixels, on each axis.
            c.xAxis().setTickDensity(75);
            c.yAxis().setTickDensity(30);

            // Each align condition applies the formats that follow it when the ticks fall on
            // multiples of that many seconds. The conditions go from years down to minutes, and
            // "else" shows seconds for finer ticks.
            c.xAxis().setFormatCondition("align", 360 * 24 * 3600);
            c.xAxis().setLabelFormat("{value|yyyy}");
            c.xAxis().setFormatCondition("align", 30 * 24 * 3600);
            c.xAxis().setMultiFormat(Chart.StartOfYearFilter(),
                "<*font=bold*>{value|mmm yyyy}", Chart.AllPassFilter(), "{value|mmm}");
            c.xAxis().setFormatCondition("align", 24 * 3600);
            c.xAxis().setMultiFormat(Chart.StartOfYearFilter(),
                "<*block,halign=left*><*font=bold*>{value|mmm dd<*br*>yyyy}",
                Chart.StartOfMonthFilter(), "<*font=bold*>{value|mmm dd}");
            c.xAxis().setMultiFormat2(Chart.AllPassFilter(), "{value|dd}");
            c.xAxis().setFormatCondition("align", 3600);
            c.xAxis().setMultiFormat(Chart.StartOfDayFilter(), "<*font=bold*>" +
                "{value|hh:nn<*br*>mmm dd}", Chart.AllPassFilter(), "{value|hh:nn}");
            c.xAxis().setFormatCondition("align", 60);
            c.xAxis().setLabelFormat("{value|hh:nn}");
            c.xAxis().setFormatCondition("else");
            c.xAxis().setLabelFormat("{value|hh:nn:ss}");
            // Tick steps are never smaller than one second.
            c.xAxis().setMinTickInc(1);

            // set y value
            var max = Math.Max(1, maxY);
            // min required for axis not "fumbling" when showing traces with only one step.
            c.yAxis().setLinearScale(0, max);

            // Assigning the chart displays it in the viewer.
            viewer.Chart = c;
        }

        /// <summary>
        /// AddToChart.
        /// </summary>
        private void AddToChart(XYChart c, ArrayMath aggregator, Layer layer, int from, int to, string layerName)
        {
            // set line color
            var orgLayerColor = Series2Values[layerName].ToArray();
            // Takes the same window as the x data. The third argument is a length, not an end
            // index.
            orgLayerColor = (double[])Chart.arraySlice(orgLayerColor, from, to);

            if (aggregator != null)
            {
                // Groups the values by the boundaries built from the timestamps; the method
                // differs from the one used for the x data.
                orgLayerColor = aggregator.aggregate(orgLayerColor, 1);
            }

            // Zeros become gaps only for line layers. The bar and area layers created in DrawChart
            // keep their zeros.
            if (layer is LineLayer)
            {
                // gaps in the line?, change 0 values
                for (var i = 0; i < orgLayerColor.Length; ++i)
                    if (orgLayerColor[i] == 0)
                        orgLayerColor[i] = Chart.NoValue;  // gap (no line is drawn for no value)
            }
            // A legend is added on each call, placed at the plot's left edge at the top of the
            // chart.
            var legendBox = c.addLegend(55, 0, false, "Arial Bold", 9);
            legendBox.setBackground(Chart.Transparent);
            legendBox.setLineStyleKey();

            // Throws if Series2Color has no entry for this series; the catch in DrawChart then
            // skips the series.
            var arbg = Series2Color[layerName].ToArgb();
            var dataSet = layer.addDataSet(orgLayerColor,arbg,layerName);

        }


        /// <summary>
        /// ResetState.
        /// </summary>
        public override void ResetState()
        {
            // Drops the timestamps and the snapshots, so a later SetSelectedItem clears the view
            // until SetSnapshots runs again.
            sampleTimestamps?.Clear();
            performanceCallTrees = null;

            // BeginInit/EndInit bracket the data source swap so the tree rebuilds once.
            virtualTreeEx1.BeginInit();
            virtualTreeEx1.DataSource = new object();
            virtualTreeEx1.EndInit();

            // Raises CheckedChanged, which sets default mouse usage and unchecks both zoom
            // buttons.
            pointerPB.Checked = true;

            winChartViewer1.ViewPortLeft = 0;
            winChartViewer1.ViewPortWidth = 1;

            // With the viewport back to full width, this disables the scroll bar.
            DisplayScrollBarUpdate(winChartViewer1);

            base.ResetState();

            // Draws an empty chart with a 0..1 y axis.
            DrawChart(winChartViewer1);
        }

        /// <summary>
        /// SetSelectedItem.
        /// </summary>
        public void SetSelectedItem(CallTreeNode4 selectedItem)
        {
            SelectedItem = selectedItem;
            // With no node or no snapshots, the table and chart are cleared straight away, without
            // a task.
            if (SelectedItem == null || performanceCallTrees == null)
            {
                virtualTreeEx1.BeginInit();
                virtualTreeEx1.SelectedItem = null;
                virtualTreeEx1.DataSource = null;
                virtualTreeEx1.EndInit();

                sampleTimestamps.Clear();

                DrawChart(winChartViewer1);

                return;
            }

            // Paired with EndWait in WaitForTaskAndUpdateDataTable. For a hidden control it stays
            // open until the control is shown.
            TraceSession?.ProgressIndicator?.BeginWait(this);

            // CalculateResults reads SelectedItem and performanceCallTrees on a pool thread and
            // replaces sampleTimestamps there.
            var result = Task<List<ProfilerSample>>.Factory.StartNew(() =>
                {
                    return CalculateResults();
                });

            // While hidden, only the latest task is kept; a later call replaces a stored one.
            if (!Visible)
            {
                task = result;
                return;
            }

            // Blocks this call while pumping messages until the task ends.
            WaitForTaskAndUpdateDataTable(result);

        }

        /// <summary>
        /// OnVisibleChanged.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Hiding returns before base.OnVisibleChanged runs.
            if (!Visible)
                return;

            if (task != null)
            {
                // The field is cleared before waiting, because DoEvents inside the wait can
                // re-enter this method, which must not process the same task twice.
                var t = task;
                task = null;
                WaitForTaskAndUpdateDataTable(t);
            }

            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// CalculateResults.
        /// </summary>
        private List<ProfilerSample> CalculateResults()
        {
            try
            {
                // One entry per snapshot: the sample for the node's thread and function. Snapshots
                // without that key give null, which the filter drops. Example: a node present in
                // two of three snapshots gives two rows.
                var ret = performanceCallTrees.
                    Select(t =>
                    {
                        var key = new ThreadFunctionInfo(SelectedItem.ThreadId, SelectedItem.LocatorInfo?.FunctionInfo);
                        return t.TryGetValue(key, out var sample) ? sample : null;
                    }).
                    Where(FilterByTimeRestriction).
                    ToList();

                // Timestamps come from every sample in every snapshot, not just the selected
                // node's. The chart therefore has a bucket at each snapshot time, even where the
                // node has no sample.
                var timestampSet = new HashSet<ulong>();
                performanceCallTrees.ForEach(t => t.Values.ToList().ForEach(s =>
                {
                    if (CurrentTimeRestriction != null && !CurrentTimeRestriction.IsEmpty)
                    {
                        var time = TraceSession.ToDateTime((long)s.Timestamp);
                        if (time < CurrentTimeRestriction.StartTime)
                            return;
                        if (time > CurrentTimeRestriction.StartTime.AddMilliseconds(CurrentTimeRestriction.DurationMs))
                            return;
                    }

                    timestampSet.Add(s.Timestamp);
                }));
                // Sorted ascending, as DrawChart's BinarySearch requires.
                sampleTimestamps = timestampSet.OrderBy(s => s).ToList();

                return ret;
            }
            catch
            {
                // Any failure yields null, which WaitForTaskAndUpdateDataTable assigns as the
                // tree's data source, leaving the table empty.
                return null;
            }
        }

        /// <summary>
        /// FilterByTimeRestriction.
        /// </summary>
        private bool FilterByTimeRestriction(ProfilerSample sample)
        {
            // Snapshots without the node's key produce null entries here.
            if (sample == null)
                return false;

            // The window includes both ends. Example: start 10:00:00 and duration 500 ms keep
            // 10:00:00.500 and drop 10:00:00.501.
            if (CurrentTimeRestriction != null && !CurrentTimeRestriction.IsEmpty)
            {
                var time = TraceSession.ToDateTime((long)sample.Timestamp);
                if (time < CurrentTimeRestriction.StartTime)
                    return false;
                if (time > CurrentTimeRestriction.StartTime.AddMilliseconds(CurrentTimeRestriction.DurationMs))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// WaitForTaskAndUpdateDataTable.
        /// </summary>
        private void WaitForTaskAndUpdateDataTable(Task<List<ProfilerSample>> t)
        {
            // Polls rather than blocking, and pumps messages when on the UI thread so the window
            // stays responsive.
            while (!t.IsCompleted)
            {
                // Leaves the loop early on shutdown or disposal. t.Result below then still blocks
                // until the task finishes.
                if (RtaConnector.IsShuttingDown || TraceSession.WasDisposed)
                {
                    break;
                }

                if (!InvokeRequired)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                // Sleeps between polls so the wait does not spin.
                System.Threading.Thread.Sleep(UiHelper.UISleepCheckRate);
            }

            // Update UI
            UiHelper.InvokeSynchronously(this, () =>
            {
                // Update TabTable
                virtualTreeEx1.BeginInit();
                // Selection is cleared before the source changes, so no row from the old list
                // stays selected.
                virtualTreeEx1.SelectedItem = null;
                virtualTreeEx1.DataSource = t.Result;
                virtualTreeEx1.EndInit();

                DrawChart(winChartViewer1);
                // Closes the wait opened in SetSelectedItem.
                TraceSession?.ProgressIndicator?.EndWait(this);
            });
        }

        /// <summary>
        /// SelectedItem.
        /// </summary>
        private CallTreeNode4 SelectedItem { get; set; }

        /// <summary>
        /// ChartTitle.
        /// </summary>
        public string ChartTitle
        {
            get;
            private set;
        }

        /// <summary>
        /// YAxisMaximum.
        /// </summary>
        public int YAxisMaximum
        {
            get;
            private set;
        }

        /// <summary>
        /// YAxisTitle.
        /// </summary>
        public string YAxisTitle
        {
            get;
            private set;
        }

        /// <summary>
        /// CIV.
        /// </summary>
        public int CIV { get; private set; }

        #region Events

        /// <summary>
        /// Receive data from computation thread
        /// </summary>
        /// <param name="data"></param>
        internal void SetSnapshots(List<Dictionary<ThreadFunctionInfo, ProfilerSample>> data)
        {
            // Only stores the list. The view changes on the next SetSelectedItem call.
            performanceCallTrees = data;
            // Sets a control's text, so this must run on the UI thread.
            toolStripTextBoxCiv.Text = TraceSession.Options.PerformanceProfilerInternalSnapshotRate.ToString("N0");
        }

        /// <summary>
        /// OnGetTableChildren.
        /// </summary>
        private void OnGetTableChildren(object sender, GetChildrenEventArgs e)
        {
            // Only the hidden root row has children. The list is re-sorted by the current column
            // each time they are requested.
            if (e.Row.Level == 0)
            {
                var l = virtualTreeEx1.DataSource as List<ProfilerSample>;
                if (l != null)
                {
                    SortItems(l);
                    e.Children = l;
                }

                return;
            }
        }

        /// <summary>
        /// OnTableData.
        /// </summary>
        private void OnTableData(object Sender, GetCellDataEventArgs e)
        {
            // The root row is not shown, so it gets no cell data.
            if (e.Row.Level == 0)
            {
                return;
            }

            var data = e.Row.Item as ProfilerSample;
            if (data == null)
            {
                return;
            }

            bool succeeded = false;
            string fktName = string.Empty;

            switch (e.Column.Name)
            {
                case "columnTimelineTime":
                    // The value stays a DateTime; the format string shows seven fractional digits
                    // of the second.
                    e.CellData.Format = "{0:HH:mm:ss.fffffff}";
                    e.CellData.Value = TraceSession.ToDateTime((long)data.Timestamp);
                    break;
                case "columnTimelineClock":
                    // Converts ticks to milliseconds. Example: 25,000,000 ticks at a ClockSpeed of
                    // 10,000,000 show as 2,500.00.
                    e.CellData.Value = (data.ClockTotalTime / ((double)TraceSession.ClockSpeed / 1000)).ToString("N2");
                    break;
                case "columnTimelineCpu":
                    e.CellData.Value = (data.CpuTotalTime / ((double)TraceSession.ClockSpeed / 1000)).ToString("N2");
                    break;
                case "columnTimelineClockOwn":
                    e.CellData.Value = (data.ClockOwnTime / ((double)TraceSession.ClockSpeed / 1000)).ToString("N2");
                    break;
                case "columnTimelineCpuOwn":
                    e.CellData.Value = (data.CpuOwnTime / ((double)TraceSession.ClockSpeed / 1000)).ToString("N2");
                    break;
                case "columnTimelineFunction":
                    fktName = CommonTools.GetSourceLocation(ref succeeded, null, SelectedItem.LocatorInfo, true);
                    e.CellData.Value = fktName;

                    if (SelectedItem?.LocatorInfo?.FunctionInfo != null)
                        TraceSession.CommonTools.UpdateLinkColor(e, SelectedItem.LocatorInfo.FunctionInfo);

                    break;
                case "columnTimelineSampleCount":
                    e.CellData.Value = data.SampleCount.ToString("N0");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// OnCivTextBox_Validating.
        /// </summary>
        private void OnCivTextBox_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Parsed as a double and then truncated, so "150.7" becomes 150. Values below the
                // configured rate, or text that fails to parse, cancel validation and leave CIV
                // unchanged.
                var newCiv = (int)Double.Parse(toolStripTextBoxCiv.Text);
                if (newCiv < TraceSession.Options.PerformanceProfilerInternalSnapshotRate)
                {
                    e.Cancel = true;
                    return;
                }

                CIV = newCiv;
                // Redraws straight away with the new shortest interval.
                DrawChart(winChartViewer1);
                e.Cancel = false;
            }
            catch
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// OnCivTextBox_Leave.
        /// </summary>
        private void OnCivTextBox_Leave(object sender, EventArgs e)
        {
            // Runs the same validation with a fresh argument object whose Cancel is not read, so
            // on leaving, invalid text simply leaves CIV as it was.
            OnCivTextBox_Validating(sender, new CancelEventArgs());
        }

        /// <summary>
        /// OnCivTextBox_Validated.
        /// </summary>
        private void OnCivTextBox_Validated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// OnPointerPB_CheckedChanged.
        /// </summary>
        private void OnPointerPB_CheckedChanged(object sender, EventArgs e)
        {
            // The three mode buttons act as a radio group: checking one sets the viewer's mouse
            // usage and unchecks the other two. Unchecking does nothing.
            if (((ToolStripButton)sender)?.Checked == true)
            {
                winChartViewer1.MouseUsage = WinChartMouseUsage.Default;
                zoomInPB.Checked = false;
                zoomOutPB.Checked = false;
            }
        }

        /// <summary>
        /// pointerPB_Click.
        /// </summary>
        private void pointerPB_Click(object sender, EventArgs e)
        {
                pointerPB.Checked = true;
        }

        /// <summary>
        /// zoomOutPB_Click.
        /// </summary>
        private void zoomOutPB_Click(object sender, EventArgs e)
        {
                zoomOutPB.Checked = true;
        }
        /// <summary>
        /// zoomInPB_Click.
        /// </summary>
        private void zoomInPB_Click(object sender, EventArgs e)
        {
                zoomInPB.Checked = true;
        }
        /// <summary>
        /// zoomInPB_CheckedChanged.
        /// </summary>
        private void zoomInPB_CheckedChanged(object sender, EventArgs e)
        {
            if (((ToolStripButton)sender)?.Checked == true)
            {
                winChartViewer1.MouseUsage = WinChartMouseUsage.ZoomIn;
                pointerPB.Checked = false;
                zoomOutPB.Checked = false;
            }
        }

        /// <summary>
        /// zoomOutPB_CheckedChanged.
        /// </summary>
        private void zoomOutPB_CheckedChanged(object sender, EventArgs e)
        {
            if (((ToolStripButton)sender)?.Checked == true)
            {
                winChartViewer1.MouseUsage = WinChartMouseUsage.ZoomOut;
                zoomInPB.Checked = false;
                pointerPB.Checked = false;
            }
        }

        /// <summary>
        /// OnToolStripComboBoxFactType_SelectedIndexChanged.
        /// </summary>
        private void OnToolStripComboBoxFactType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching between Total and Own time redraws from the current data without
            // recalculating.
            DrawChart(winChartViewer1);
        }

        /// <summary>
        /// exportButton_Click.
        /// </summary>
        private void exportButton_Click(object sender, EventArgs e)
        {
            // save file
            var fd = new SaveFileDialog
            {
                Filter = "PNG (*.png)|*.png|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|BMP (*.bmp)|*.bmp|SVG (*.svg)|*.svg|PDF (*.pdf)|*.pdf"
            };
            // A cancelled dialog exports nothing.
            if (fd.ShowDialog() != DialogResult.OK)
                return;

            // ChartDirector picks the output format from the file extension. With no chart set,
            // nothing is written.
            winChartViewer1.Chart?.makeChart(fd.FileName);
        }

        /// <summary>
        /// OnScroolBar_ValueChanged.
        /// </summary>
        private void OnScroolBar_ValueChanged(object sender, EventArgs e)
        {
            // Skips changes made by DisplayScrollBarUpdate during a viewport event, which would
            // otherwise feed back into the viewport.
            if (!winChartViewer1.IsInViewPortChangedEvent)
            {
                // Maps the bar position back to a 0..1 viewport. Example: 250,000,000 of
                // 1,000,000,000 gives a left edge of 0.25.
                winChartViewer1.ViewPortLeft = (double)(hScrollBar1.Value - hScrollBar1.Minimum) /
                    (hScrollBar1.Maximum - hScrollBar1.Minimum);
                // Raises ViewPortChanged with a chart update requested and no image map update.
                winChartViewer1.updateViewPort(true, false);
            }
        }

        #endregion

        /// <summary>
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Designer components are disposed only on explicit disposal.
                if (components != null)
                {
                    components.Dispose();
                }
            }

            try
            {
                // Unsubscribing and the base dispose are wrapped together, so any exception from
                // them is swallowed.
                customTabControl1.SelectedIndexChanged -= OnTabControlSelectedIndexChanged;
                winChartViewer1.ViewPortChanged -= OnChartViewPortChanged;
                base.Dispose(disposing);
            }
            catch
            {
            }
        }

        /// <summary>
        /// InitializeComponent.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityTimelineControl));
            this.customTabControl1 = new System.Windows.Forms.CustomTabControl();
            this.tabPageChart = new System.Windows.Forms.TabPage();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.panelChart = new System.Windows.Forms.Panel();
            this.winChartViewer1 = new ChartDirector.WinChartViewer();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.pointerPB = new System.Windows.Forms.ToolStripButton();
            this.zoomInPB = new System.Windows.Forms.ToolStripButton();
            this.zoomOutPB = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exportButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxFactType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxCiv = new System.Windows.Forms.ToolStripTextBox();
            this.tabPageTable = new System.Windows.Forms.TabPage();
            this.virtualTreeEx1 = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
            this.columnTimelineTime = new Infralution.Controls.VirtualTree.Column();
            this.columnTimelineClock = new Infralution.Controls.VirtualTree.Column();
            this.columnTimelineClockOwn = new Infralution.Controls.VirtualTree.Column();
            this.columnTimelineCpu = new Infralution.Controls.VirtualTree.Column();
            this.columnTimelineCpuOwn = new Infralution.Controls.VirtualTree.Column();
            this.columnTimelineSampleCount = new Infralution.Controls.VirtualTree.Column();
            this.customTabControl1.SuspendLayout();
            this.tabPageChart.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.panelChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeEx1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "");
            this.imageList1.Images.SetKeyName(8, "");
            this.imageList1.Images.SetKeyName(9, "");
            this.imageList1.Images.SetKeyName(10, "");
            this.imageList1.Images.SetKeyName(11, "");
            this.imageList1.Images.SetKeyName(12, "");
            this.imageList1.Images.SetKeyName(13, "");
            this.imageList1.Images.SetKeyName(14, "");
            this.imageList1.Images.SetKeyName(15, "");
            this.imageList1.Images.SetKeyName(16, "");
            this.imageList1.Images.SetKeyName(17, "");
            this.imageList1.Images.SetKeyName(18, "");
            // 
            // customTabControl1
            // 
            this.customTabControl1.Controls.Add(this.tabPageChart);
            this.customTabControl1.Controls.Add(this.tabPageTable);
            this.customTabControl1.DisplayStyle = System.Windows.Forms.TabStyle.Chrome;
            this.customTabControl1.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.customTabControl1.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            this.customTabControl1.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.customTabControl1.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.customTabControl1.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
            this.customTabControl1.DisplayStyleProvider.FocusTrack = false;
            this.customTabControl1.DisplayStyleProvider.HotTrack = true;
            this.customTabControl1.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.customTabControl1.DisplayStyleProvider.Opacity = 1F;
            this.customTabControl1.DisplayStyleProvider.Overlap = 16;
            this.customTabControl1.DisplayStyleProvider.Padding = new System.Drawing.Point(7, 5);
            this.customTabControl1.DisplayStyleProvider.Radius = 16;
            this.customTabControl1.DisplayStyleProvider.ShowTabCloser = false;
            this.customTabControl1.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            this.customTabControl1.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.customTabControl1.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.customTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customTabControl1.HotTrack = true;
            this.customTabControl1.Location = new System.Drawing.Point(0, 0);
            this.customTabControl1.Name = "customTabControl1";
            this.customTabControl1.SelectedIndex = 0;
            this.customTabControl1.Size = new System.Drawing.Size(710, 328);
            this.customTabControl1.TabIndex = 0;
            // 
            // tabPageChart
            // 
            this.tabPageChart.Controls.Add(this.toolStripContainer1);
            this.tabPageChart.Location = new System.Drawing.Point(4, 27);
            this.tabPageChart.Name = "tabPageChart";
            this.tabPageChart.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageChart.Size = new System.Drawing.Size(702, 297);
            this.tabPageChart.TabIndex = 1;
            this.tabPageChart.Text = "Chart          ";
            this.tabPageChart.UseVisualStyleBackColor = true;
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.panelChart);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.hScrollBar1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(696, 266);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(3, 3);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(696, 291);
            this.toolStripContainer1.TabIndex = 31;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // panelChart
            // 
            this.panelChart.BackColor = System.Drawing.Color.White;
            this.panelChart.Controls.Add(this.winChartViewer1);
            this.panelChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChart.Location = new System.Drawing.Point(0, 0);
            this.panelChart.Name = "panelChart";
            this.panelChart.Size = new System.Drawing.Size(696, 250);
            this.panelChart.TabIndex = 28;
            // 
            // winChartViewer1
            // 
            this.winChartViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.winChartViewer1.Location = new System.Drawing.Point(0, 0);
            this.winChartViewer1.Name = "winChartViewer1";
            this.winChartViewer1.Size = new System.Drawing.Size(696, 250);
            this.winChartViewer1.TabIndex = 27;
            this.winChartViewer1.TabStop = false;
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.BackColor = System.Drawing.Color.White;
            this.hScrollBar1.Cursor = System.Windows.Forms.Cursors.Default;
            this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hScrollBar1.Location = new System.Drawing.Point(0, 250);
            this.hScrollBar1.Maximum = 1000000000;
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(696, 16);
            this.hScrollBar1.TabIndex = 5;
            this.hScrollBar1.ValueChanged += new System.EventHandler(this.OnScroolBar_ValueChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pointerPB,
            this.zoomInPB,
            this.zoomOutPB,
            this.toolStripSeparator2,
            this.exportButton,
            this.toolStripSeparator1,
            this.toolStripLabel2,
            this.toolStripComboBoxFactType,
            this.toolStripLabel1,
            this.toolStripTextBoxCiv});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(279, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // pointerPB
            // 
            this.pointerPB.Checked = true;
            this.pointerPB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pointerPB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pointerPB.Image = ImageResources.pointer;
            this.pointerPB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pointerPB.Name = "pointerPB";
            this.pointerPB.Size = new System.Drawing.Size(23, 22);
            this.pointerPB.Text = "Pointer";
            this.pointerPB.CheckedChanged += new System.EventHandler(this.OnPointerPB_CheckedChanged);
            this.pointerPB.Click += new System.EventHandler(this.pointerPB_Click);
            // 
            // zoomInPB
            // 
            this.zoomInPB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomInPB.Image = ImageResources.RTA_4_6_Zoomin;
            this.zoomInPB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomInPB.Name = "zoomInPB";
            this.zoomInPB.Size = new System.Drawing.Size(23, 22);
            this.zoomInPB.Text = "Zoom In";
            this.zoomInPB.CheckedChanged += new System.EventHandler(this.zoomInPB_CheckedChanged);
            this.zoomInPB.Click += new System.EventHandler(this.zoomInPB_Click);
            // 
            // zoomOutPB
            // 
            this.zoomOutPB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomOutPB.Image = ImageResources.RTA_4_6_Zoomout;
            this.zoomOutPB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomOutPB.Name = "zoomOutPB";
            this.zoomOutPB.Size = new System.Drawing.Size(23, 22);
            this.zoomOutPB.Text = "Zoom Out";
            this.zoomOutPB.CheckedChanged += new System.EventHandler(this.zoomOutPB_CheckedChanged);
            this.zoomOutPB.Click += new System.EventHandler(this.zoomOutPB_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // exportButton
            // 
            this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportButton.Image = ImageResources.SaveToDisk;
            this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(23, 22);
            this.exportButton.Text = "Export Chart";
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(61, 22);
            this.toolStripLabel2.Text = "Fact Type:";
            this.toolStripLabel2.ToolTipText = "Specifies wheter children should be included (Total Time) or excluded (Own Time)";
            // 
            // toolStripComboBoxFactType
            // 
            this.toolStripComboBoxFactType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxFactType.Items.AddRange(new object[] {
            "Total Time",
            "Own Time"});
            this.toolStripComboBoxFactType.Name = "toolStripComboBoxFactType";
            this.toolStripComboBoxFactType.Size = new System.Drawing.Size(90, 25);
            this.toolStripComboBoxFactType.SelectedIndexChanged += new System.EventHandler(this.OnToolStripComboBoxFactType_SelectedIndexChanged);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(55, 22);
            this.toolStripLabel1.Text = "CIV [ms]:";
            this.toolStripLabel1.Visible = false;
            // 
            // toolStripTextBoxCiv
            // 
            this.toolStripTextBoxCiv.Name = "toolStripTextBoxCiv";
            this.toolStripTextBoxCiv.Size = new System.Drawing.Size(50, 25);
            this.toolStripTextBoxCiv.Visible = false;
            this.toolStripTextBoxCiv.Leave += new System.EventHandler(this.OnCivTextBox_Leave);
            this.toolStripTextBoxCiv.Validating += new System.ComponentModel.CancelEventHandler(this.OnCivTextBox_Validating);
            this.toolStripTextBoxCiv.Validated += new System.EventHandler(this.OnCivTextBox_Validated);
            // 
            // tabPageTable
            // 
            this.tabPageTable.Location = new System.Drawing.Point(4, 27);
            this.tabPageTable.Name = "tabPageTable";
            this.tabPageTable.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTable.Size = new System.Drawing.Size(702, 297);
            this.tabPageTable.TabIndex = 0;
            this.tabPageTable.Text = "Data Table         ";
            this.tabPageTable.UseVisualStyleBackColor = true;
            // 
            // virtualTreeEx1
            // 
            this.virtualTreeEx1.AllowAutoScrollMainColumn = true;
            this.virtualTreeEx1.CellDataHandler = null;
            this.virtualTreeEx1.ColumnCustomizeFormTitle = "Customize Columns";
            this.virtualTreeEx1.Columns.Add(this.columnTimelineTime);
            this.virtualTreeEx1.Columns.Add(this.columnTimelineClock);
            this.virtualTreeEx1.Columns.Add(this.columnTimelineClockOwn);
            this.virtualTreeEx1.Columns.Add(this.columnTimelineCpu);
            this.virtualTreeEx1.Columns.Add(this.columnTimelineCpuOwn);
            this.virtualTreeEx1.Columns.Add(this.columnTimelineSampleCount);
            this.virtualTreeEx1.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTreeEx1.DefaultRowStyle = null;
            this.virtualTreeEx1.EnableIndentIndication = true;
            this.virtualTreeEx1.ExpandOnDoubleClick = false;
            this.virtualTreeEx1.HighlightText = null;
            this.virtualTreeEx1.IsHighlightingActive = true;
            this.virtualTreeEx1.KeepSelection = true;
            this.virtualTreeEx1.Location = new System.Drawing.Point(0, 0);
            this.virtualTreeEx1.MinLevel = 0;
            this.virtualTreeEx1.Name = "virtualTreeEx1";
            this.virtualTreeEx1.RowEvenStyleBackup = null;
            this.virtualTreeEx1.RowOddStyleBackup = null;
            this.virtualTreeEx1.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))));
            this.virtualTreeEx1.ShowIndentIndication = false;
            this.virtualTreeEx1.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Simple;
            this.virtualTreeEx1.TabIndex = 0;
            this.virtualTreeEx1.TurnOffIndentationIndication = false;
            this.virtualTreeEx1.UseHierachicSelection = false;
            // 
            // columnTimelineTime
            // 
            this.columnTimelineTime.Caption = "Time";
            this.columnTimelineTime.Name = "columnTimelineTime";
            // 
            // columnTimelineClock
            // 
            this.columnTimelineClock.Caption = "Clock Time [ms]";
            this.columnTimelineClock.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnTimelineClock.Image = ((System.Drawing.Image)(resources.GetObject("columnTimelineClock.Image")));
            this.columnTimelineClock.Name = "columnTimelineClock";
            this.columnTimelineClock.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnTimelineClockOwn
            // 
            this.columnTimelineClockOwn.Caption = "Own Clock Time [ms]";
            this.columnTimelineClockOwn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnTimelineClockOwn.Image = ((System.Drawing.Image)(resources.GetObject("columnTimelineClockOwn.Image")));
            this.columnTimelineClockOwn.Name = "columnTimelineClockOwn";
            this.columnTimelineClockOwn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnTimelineCpu
            // 
            this.columnTimelineCpu.Caption = "CPU Time [ms]";
            this.columnTimelineCpu.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnTimelineCpu.Image = ((System.Drawing.Image)(resources.GetObject("columnTimelineCpu.Image")));
            this.columnTimelineCpu.Name = "columnTimelineCpu";
            this.columnTimelineCpu.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnTimelineCpuOwn
            // 
            this.columnTimelineCpuOwn.Caption = "Own CPU Time [ms]";
            this.columnTimelineCpuOwn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnTimelineCpuOwn.Image = ((System.Drawing.Image)(resources.GetObject("columnTimelineCpuOwn.Image")));
            this.columnTimelineCpuOwn.Name = "columnTimelineCpuOwn";
            this.columnTimelineCpuOwn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnTimelineSampleCount
            // 
            this.columnTimelineSampleCount.Active = false;
            this.columnTimelineSampleCount.Caption = "Sample Count";
            this.columnTimelineSampleCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnTimelineSampleCount.Name = "columnTimelineSampleCount";
            this.columnTimelineSampleCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.columnTimelineSampleCount.Width = 80;
            // 
            // ActivityTimelineControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.customTabControl1);
            this.Name = "ActivityTimelineControl";
            this.Size = new System.Drawing.Size(710, 328);
            this.Controls.SetChildIndex(this.customTabControl1, 0);
            this.customTabControl1.ResumeLayout(false);
            this.tabPageChart.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.panelChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeEx1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
