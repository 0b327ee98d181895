/*
 * A docked WinForms view that charts per-layer timing samples of a trace with ChartDirector and
 * passes grouped rows to a shared details pane. The constructor attaches toolbar, menu, chart
 * viewer and chart model handlers, loads a layer configuration file and registers a profile
 * filter. Hover text comes from a timer that is recreated on every cursor move, plus an
 * owner-drawn tooltip that maps the cursor's x position to an axis time and lists the chart points
 * covering it. Setting Position clamps the visible duration, updates the range box and redraws.
 * Samples are loaded on a thread-pool worker while the UI thread keeps pumping messages.
 */
using ChartDirector;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.LayerBreakDown;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class LayerBreakDownView : DockContent, IClearable,
        ITraceView, ISegmentInfo
    {
        List<GroupNode3> layerSamples;
        /// <summary>
        /// Backing value for Position. A value of zero stops the setter before the range box and
        /// chart are touched.
        /// </summary>
        double visibleDuration;
        double currentLayerOffset;
        string selectedLayerName;
        double layerTop, layerBottom;
        double rangeStart, rangeEnd;
        Rectangle plotArea;
        List<FunctionNode> columnRecords;
        bool isDataLoaded;

        private System.Windows.Forms.ToolStripMenuItem resetViewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomOutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportMenuItem;

        private System.Windows.Forms.ContextMenuStrip chartContextMenu;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveImageMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printMenuItem;

        private System.Windows.Forms.ToolStripSeparator menuSeparator1;
        private System.Windows.Forms.ToolStripSeparator menuSeparator2;
        private System.Windows.Forms.ToolStripSeparator menuSeparator3;
        private System.Windows.Forms.ToolTip helpToolTip;
        private System.Windows.Forms.ToolStripMenuItem layerSelectMenu;
        private System.Windows.Forms.ToolStripMenuItem hideAllMenuItem;

        private System.Windows.Forms.ToolStripSeparator menuSeparator4;
        private System.Windows.Forms.ToolStripMenuItem sortByNameMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortByTimeMenuItem;

        private System.Windows.Forms.ToolStripSeparator menuSeparator5;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.ToolStripButton zoomInButton;
        private System.Windows.Forms.ToolStripButton zoomOutButton;
        private System.Windows.Forms.ToolStripButton resetButton;
        private System.Windows.Forms.ToolStripButton autoScaleButton;
        private System.Windows.Forms.ToolStripSeparator toolSeparator1;
        private System.Windows.Forms.ToolStripButton refreshButton;
        private System.Windows.Forms.ToolStripSeparator toolSeparator2;
        private System.Windows.Forms.ToolStripButton helpButton;
        private System.Windows.Forms.ToolStripSeparator toolSeparator3;
        private System.Windows.Forms.ToolStripLabel unitLabel;
        private System.Windows.Forms.ToolStripComboBox unitComboBox;
        private System.Windows.Forms.ToolStripLabel valueLabel;
        private System.Windows.Forms.ToolStripComboBox rangeComboBox;

        private System.Windows.Forms.ToolStripMenuItem fileModeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupByLayerMenuItem;
        private System.Windows.Forms.ToolStripButton resetViewButton;
        private System.Windows.Forms.ToolStripMenuItem autoRefreshMenuItem;
        private System.Windows.Forms.ToolStripSeparator menuSeparator6;
        private WinViewPortControl chartViewPort;
        private System.Windows.Forms.ToolTip detailToolTip;
        private Point lastCursorPosition;

        private List<GroupNode3> selectedSamples;
        private double[] layerValues;
        private double chartScale;
        private double maxTimeValue;
        private double totalDuration;
        private bool isRefreshing;
        private ErrorProvider validationProvider;
        private Panel chartHost;
        private WinChartViewer chartViewer;
        private SplitContainer mainSplitContainer;
        private ChartModel chartModel;
        private System.ComponentModel.IContainer components;
        private int layerIndex;
        private ChartDirector.Layer chartLayer;
        private TraceProcessInfo layerProvider;
        private TraceData profileFilter;
        private double lastStartTime;
        private double lastEndTime;

        private System.Windows.Forms.Timer hoverTimer = null;
        private double minimumStep = 0.001f;
        private readonly Dictionary<string, double[]> valueCache = new Dictionary<string, double[]>();
        private readonly double baseOffset = 0d;
        /// <summary>
        /// Upper bound that Position clamps to. A zero or negative value turns the cap off.
        /// </summary>
        private double maxDurationSeconds = 3.1104e+07;
        /// <summary>
        /// Receives the old Position each time the setter runs, before the new value is stored.
        /// </summary>
        private double previousZoom = 1d;
        private System.Windows.Forms.Timer resizeTimer = new System.Windows.Forms.Timer();
        private bool isUpdating = false;
        private int chartWidth = 520;
        private int chartHeight = 192;
        private readonly int decimalPlaces = 2;
        private double[] cachedValues = null;
        private Dictionary<string, double[]> layerCache = new Dictionary<string, double[]>();

        /// <summary>
        /// Handlers are attached only after InitializeComponent has created the controls they
        /// reference. Configuration loading and filter registration follow, and tooltip setup comes
        /// last.
        /// </summary>
        public LayerBreakDownView()
        {
            this.InitializeComponent();

            // The range list is rebuilt each time the drop-down opens, so its entries are scaled
            // by the time unit current at that moment.
            this.rangeComboBox.DropDown += PopulateRangeItems;

            ApplyMouseUsage();
            this.chartViewer.ContextMenuStrip = chartContextMenu;

            unitComboBox.Text = StringTable.ReadString(54273);
            // This handler is attached after the initial text has been assigned.
            unitComboBox.SelectedIndexChanged += new EventHandler(OnViewChanged);
            rangeComboBox.SelectedIndexChanged += new EventHandler(OnScaleTextLeave);

            this.chartViewer.MouseClick += OnChartMouseClick;
            this.Layout += new LayoutEventHandler(OnLayoutResized);

            // The model is initialized before its events are subscribed.
            this.chartModel.Initialize();
            this.chartModel.HeaderMenuStateChanged += new EventHandler(ToggleSplitterFixed);
            this.chartModel.FilterMenuSummaryChanged += new EventHandler(OnChartModelUpdated);


            this.chartViewer.ViewPortChanged += new WinViewPortEventHandler(OnViewPortChanged);
            this.chartViewer.ClickHotSpot += new WinHotSpotEventHandler(OnHotSpotClick);
            this.chartViewer.MouseEnter += new EventHandler(OnResetViewClicked);

            this.zoomInButton.Click += new System.EventHandler(OnSelectModeClicked);
            this.zoomOutButton.Click += new EventHandler(OnZoomModeClicked);
            this.resetButton.Click += OnScrollModeClicked;
            this.autoScaleButton.Click += OnScrollModeClick;
            WireUpEvents();

            this.chartHost.SizeChanged += StartResizeTimer;

            UpdateTitle();


            // The ChartDirector license code is read from the string table and registered before
            // any chart is built.
            string licenseCode = Chart.setLicenseCode(StringTable.ReadString(4529));
            // The default configuration path sits under the application directory.
            // Program.LayerDefinitionFile replaces it only when that path is set and the file
            // exists.
            string configFile = Path.Combine(SpeedTraceConfiguration.AppDir, StringTable.ReadString(54955));
            string gridConfigFile = configFile;

            if (Program.LayerDefinitionFile != null && File.Exists(Program.LayerDefinitionFile))
            {
                gridConfigFile = Program.LayerDefinitionFile;
            }


            // When neither file exists, nothing is loaded and the model keeps the state Initialize
            // gave it.
            if (File.Exists(gridConfigFile))
            {
                chartModel.LoadConfiguration(gridConfigFile, false);
            }

            // The field has no initializer and is not assigned earlier, so every new instance
            // creates and registers a filter here.
            if (profileFilter == null)
            {
                var str = this.chartModel.CreateProfileFilter();
                ProfileFilterRegistry.Register(str);
                profileFilter = new TraceData();
            }
            InitializeToolTips();
        }
        static bool isDefaultConfigured = true;

        /// <summary>
        /// Adds the five fixed durations, 500 to 30000, each multiplied by GetTimeUnitScale and
        /// formatted, then one extra string-table entry. For example, if the scale returned 0.001,
        /// the list would start at 0.5.
        /// </summary>
        private void PopulateRangeItems(object sender, EventArgs e)
        {
            this.rangeComboBox.Items.Clear();
            double[] list = new[] { 500d, 1000d, 5000d, 10000d, 30000d };
            foreach (double d in list)
            {
                var stepDuration = d * GetTimeUnitScale();
                int i = this.rangeComboBox.Items.Add(stepDuration.ToString(StringTable.ReadString(6921)));
            }
            int p = this.rangeComboBox.Items.Add(StringTable.ReadString(53850));
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // When the details view is docked in a different pane, it is activated too, so it
            // appears alongside this view.
            if (this.DetailsView.Pane != this.Pane)
            {
                this.DetailsView.Activate();
            }
        }

        private LayerBreakDownDetailsView DetailsView
        {
            get
            {
                // Resolved through the main form on every access, not cached.
                return MainForm.Instance.LayerBreakDownDetails;
            }
        }

        private void OnChartModelUpdated(object sender, EventArgs e)
        {
            ReloadLayers(sender, e);
        }

        private void InitializeToolTips()
        {
            this.chartViewer.MouseMove += new MouseEventHandler(OnChartMouseMove);
            // With zero delays the tip appears at once. OwnerDraw routes painting to
            // OnToolTipDraw, and Popup sizes the tip first.
            detailToolTip = new ToolTip() { AutoPopDelay = 0, InitialDelay = 0, ReshowDelay = 0, OwnerDraw = true, ShowAlways = true };
            detailToolTip.Popup += new PopupEventHandler(OnToolTipPopup);
            detailToolTip.Draw += new DrawToolTipEventHandler(OnToolTipDraw);
        }

        private void OnChartMouseMove(object sender, EventArgs e)
        {
            // Mouse-move events that arrive without a real change in cursor position are ignored,
            // so they do not restart the hover timer.
            if (Cursor.Position == lastCursorPosition) return;

            lastCursorPosition = Cursor.Position;
            // The earlier timer is stopped and disposed, so only the most recent movement leads to
            // a hover tick 250 ms later.
            if (hoverTimer != null)
            {
                hoverTimer.Stop();
                hoverTimer.Dispose();
            }
            hoverTimer = new System.Windows.Forms.Timer() { Interval = 250, Enabled = true };
            hoverTimer.Tick += new EventHandler(OnHoverTimerTick);
            hoverTimer.Start();
        }

        private void OnToolTipDraw(object sender, DrawToolTipEventArgs e)
        {
            e.Graphics.FillRectangle(SystemBrushes.Info, e.Bounds);
            e.DrawBorder();
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                format.FormatFlags = StringFormatFlags.NoWrap;
                // The text is computed again at draw time from the current cursor, separately from
                // the size measured in OnToolTipPopup.
                string text = GetHoverTextAt(this.chartViewer.PointToClient(Cursor.Position));
                using (Font font = new Font(StringTable.ReadString(4903), 9f))
                {
                    e.Graphics.DrawString(text, font, SystemBrushes.InfoText, e.Bounds, format);
                }
            }
        }

        private void OnToolTipPopup(object sender, PopupEventArgs e)
        {
            string text = GetHoverTextAt(this.chartViewer.PointToClient(Cursor.Position));
            // Measuring with the same font face and size as the draw step keeps the painted text
            // inside the tip's bounds.
            using (Font font = new Font(StringTable.ReadString(4903), 9f))
            {
                e.ToolTipSize = TextRenderer.MeasureText(text, font);
            }
        }

        /// <summary>
        /// Maps the cursor's x offset inside the plot area linearly onto the x-axis range. Example:
        /// plot left 50, PlotAreaMouseX 150, width 400 and axis 0 to 2 give offset 100 and time 0 +
        /// 100/400 × 2 = 0.5. Every chart point whose start-to-end span contains 0.5, ends
        /// included, adds its label on its own line.
        /// </summary>
        private string GetHoverTextAt(Point location)
        {
            try
            {
                // The offset comes from the viewer's PlotAreaMouseX, not from the location
                // argument.
                int offset = chartViewer.PlotAreaMouseX - plotArea.Left;
                // A cursor left of the plot area yields an empty string.
                if (offset < 0) return string.Empty;

                XYChart chart = chartViewer.Chart as XYChart;
                double time = chart.xAxis().getMinValue() + (double)offset / (double)plotArea.Width * (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());

                StringBuilder text = new StringBuilder();
                foreach (ChartPoint entry in LayerEntries)
                {
                    if (entry.Start <= time && time <= entry.Start + entry.Duration)
                    {
                        text.AppendLine(entry.Label);
                    }
                }
                return text.ToString();
            }
            catch (Exception)
            {
                // If the chart is not an XYChart, chart is null and the axis call throws. Any
                // exception lands here and returns null.
                return null;
            }
        }

        public ChartModel Metadata
        {
            get
            {
                return chartModel;
            }
        }

        public double Position
        {
            get
            {
                return this.visibleDuration;
            }
            set
            {
                // Values above a positive maximum are cut down to that maximum.
                if (value > this.maxDurationSeconds && maxDurationSeconds > 0)
                {
                    value = this.maxDurationSeconds;
                }

                // Small positive values are raised to the configured minimum. Zero and negative
                // values pass through unchanged.
                if (value > 0 && value < SpeedTraceConfiguration.TraceProcessionClockTimeEventCIV)
                {
                    value = SpeedTraceConfiguration.TraceProcessionClockTimeEventCIV;
                }

                previousZoom = Position;
                visibleDuration = value;



                if (visibleDuration == 0) return;

                // The box is compared with the raw value, but when it differs it is rewritten with
                // the value scaled by GetTimeUnitScale. The label gets the time-unit suffix at the
                // same time.
                if (rangeComboBox.Text != value.ToString())
                {
                    var s = Position * GetTimeUnitScale();
                    rangeComboBox.Text = s.ToString(StringTable.ReadString(6921));
                    valueLabel.Text = AppendTimeUnit(StringTable.ReadString(53131));
                }


                // Grid lines are regenerated from the sample count divided by 1000 before the
                // chart is redrawn.
                double gridOrigin = GenerateGridLines(SampleCount / 1000d);
                this.RefreshChart(null, null);
            }
        }

        public TraceProcessInfo Source
        {
            get
            {
                return layerProvider;
            }
        }

        public void Activate()
        {
            chartModel.Activate();
        }

        public void Deactivate()
        {
            // Rows are regrouped and pushed to the details view only when it reports at least one
            // group-by column. Otherwise the details view keeps its current rows.
            List<ColumnDefinitions.ColumnType> l = DetailsView.GetGroupByColumns();
            if (l != null && l.Count > 0)
            {
                List<GroupNode3> t = FilterByColumns(columnRecords, l);
                DetailsView.SetRootItems(t);
            }
        }

        LayerGroupingMode LayerViewMode
        {
            get
            {
                // A checked menu item selects the default grouping. An unchecked one selects the
                // alternate grouping.
                if (groupByLayerMenuItem.Checked)
                {
                    return LayerGroupingMode.Default;
                }

                return LayerGroupingMode.Alternate;
            }
        }

        List<ChartPoint> LayerEntries
        {
            get
            {
                // Read through CurrentProfilerInfo on every access, so hover text always follows
                // the current profiler data.
                return this.CurrentProfilerInfo.ChartPoints;
            }
        }

        /// <summary>
        /// Queues LoadLayers on the thread pool and blocks the caller until the worker sets Layers
        /// to a non-null list, then returns that list.
        /// </summary>
        private List<GroupNode3> QueryLayerSamples(double startTime, double endTime, double interval)
        {
            LayerDataContext s = new LayerDataContext();
            s.Owner = this;
            s.startTime = startTime;
            s.endTime = endTime;
            s.interval = interval;
            // Layers starts at null because the wait loop below treats a non-null Layers as the
            // completion signal.
            s.Layers = null;
            bool queued = ThreadPool.QueueUserWorkItem(new WaitCallback(s.LoadLayers), null);

            while (s.Layers == null)
            {
                // DoEvents keeps the window responsive during the wait, but other UI handlers,
                // including ones that reach this method again, can run before it returns.
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }

            return s.Layers;
        }
    }
}
