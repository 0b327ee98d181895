/*
 * Plots sampled numeric series against time, with a checkbox list of series on the left, a
 * toolbar, a context menu and a horizontal scroll bar. TimeStamps and one list per SeriesData key
 * are preallocated parallel lists, and CurrentIndex counts how many leading slots hold real
 * samples. While a process is attached, a background thread calls the virtual CollectSample every
 * UpdateRate ms, which is the hook derived classes use to add samples. A UI timer calls
 * UpdateButtonClicked to extend the viewer's full x range; the resulting viewport change queues a
 * rebuild of the chart image on the thread pool, with downsampled data, marks, time zones and the
 * current selection. The pause button, the context menu and batch loading gate the timer through
 * mUpdatesPaused and isBatchUpdating, and SetYAxisTitle and SetChartTitle write and read the
 * recording as a text file.
 */
namespace Analysis {
    using ChartDirector;
    using Infralution.Controls.VirtualTree;
    using Pelreza.RuntimeAnalyzer;
    using Pelreza.RuntimeAnalyzer.Controls;
    using Pelreza.RuntimeAnalyzer.Forms;
    using Pelreza.RuntimeAnalyzer.Timelines;
    using Pelreza.SpeedTrace.TraceAnalyzer;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Both constructors are protected, so only derived classes are created; they feed data through
    /// CollectSample and the public data properties.
    /// </summary>
    internal class RealTimeChartControl : UserControl, ITimelineControl
    {
        /// <summary>
        /// When true, UpdateFullChart skips CalibrateChartAxisToLimits and the y axis scales to the
        /// data; SetLegendVisible sets it back to false.
        /// </summary>
        protected bool isYAxisLimitDisabled;
        /// <summary>
        /// Set by ResetChart and cleared by RedrawChart. While it is true, timer ticks skip
        /// UpdateButtonClicked, the minimum visible span is not enforced, and RemoveTimeZones
        /// redraws at once.
        /// </summary>
        protected bool isBatchUpdating;

        /// <summary>
        /// Background thread running TickTask. It is aborted and replaced each time AttachedProcess
        /// changes.
        /// </summary>
        private Thread tickThread;
        private Process attachedProcess;
        /// <summary>
        /// Smallest visible x width in seconds. UpdateButtonClicked divides it by the full range to
        /// get the viewer's fractional ZoomInWidthLimit.
        /// </summary>
        private readonly double zoomInWidthLimit;
        /// <summary>
        /// Shortest full x range in seconds. A live recording shorter than this is stretched to it,
        /// so a few samples do not spread across the whole width.
        /// </summary>
        private readonly int minimumTimeSpanSecondsInChart;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.SplitContainer splitContainerDataFilter;
        private System.Windows.Forms.Panel panelDataFilter;
        private System.Windows.Forms.Panel panelChart;
        private ChartDirector.WinChartViewer winChartViewer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem resetZoomMenuItem;
        private System.Windows.Forms.ToolStripSeparator sepaMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem clearSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator sepaMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem clearMarkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearAllMarksToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator sepaMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem addMarkMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMarkToolStripMenuItem;
        private System.Windows.Forms.HScrollBar hScrollBar1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton pointerPB;
        private System.Windows.Forms.ToolStripButton zoomInPB;
        private System.Windows.Forms.ToolStripButton zoomOutPB;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton exportButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton pauseButton;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.Timer timer;
        private Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx virtualTreeEx1;
        private Infralution.Controls.VirtualTree.Column columnCheckbox;
        private Infralution.Controls.VirtualTree.Column columnName;

        /// <summary>
        /// Plot rectangle in pixels, recomputed by every chart build and read by GetValueAtPlotX,
        /// the downsampling step and label fitting. It stays empty until the first chart is built,
        /// and the x-data methods set no data while its width is 0.
        /// </summary>
        private Rectangle plotArea;
        /// <summary>
        /// Pause button state saved when the context menu opens or a drag selection starts, and
        /// restored when they end.
        /// </summary>
        private bool mWasChecked;
        /// <summary>
        /// Selected time range in chart seconds (the Chart.CTime scale), kept with begin &lt;= end.
        /// Both values being 0.0 means there is no selection.
        /// </summary>
        private double mLastSelectedRangeBegin;
        private double mLastSelectedRangeEnd;

        /// <summary>
        /// Time zones grouped by color, each drawn as a 1 ms zone. The HashSet per color drops
        /// duplicate dates.
        /// </summary>
        private readonly Dictionary<Color, HashSet<DateTime>> markDict = new Dictionary<Color, HashSet<DateTime>>();
        /// <summary>
        /// Entries added with AddMark. They are always drawn 800 ms wide, whatever their Duration.
        /// </summary>
        private readonly List<UserMark> userEvents = new List<UserMark>();
        /// <summary>
        /// Marks with their own Duration, created by AddUserMark or the Add Mark menu item. Only
        /// these are removed by Remove Mark and Remove All Marks.
        /// </summary>
        private readonly List<UserMark> userMarks = new List<UserMark>();
        /// <summary>
        /// Starts true, so timer ticks do nothing until the pause button is unchecked or
        /// SaveUserMarks runs.
        /// </summary>
        private bool mUpdatesPaused = true;
        /// <summary>
        /// One checkbox control is shared as the editor of every row's checkbox cell.
        /// </summary>
        private CheckBox checkBoxEditor = new CheckBox();
        private bool autoHideScrollbar = true;
        /// <summary>
        /// Maps a series name to its display color. Its keys, trimmed, become the rows of the
        /// series list, and each drawn series looks up its color here.
        /// </summary>
        private Dictionary<String, Color> series2Color = new Dictionary<String, Color>();
        /// <summary>
        /// Visible flag per series name. RefreshSeriesRows fills it with true, and the series list
        /// toggles it.
        /// </summary>
        private readonly Dictionary<String, bool> enableSeries = new Dictionary<String, bool>();
        private int updateRate = 250;
        /// <summary>
        /// Start of a drag in plot pixels; (-1, -1) means no drag is in progress.
        /// </summary>
        private Point selectionStartPoint = new Point(-1, -1);
        private bool selectionEnabled = true;
        /// <summary>
        /// A light grey with alpha 0x40, used both for the live drag rectangle and for the stored
        /// selection zone.
        /// </summary>
        private Color mSelectionColor = Color.FromArgb(0x40CCCCCC);
        /// <summary>
        /// Cache of GetInstanceName results, keyed by instance key.
        /// </summary>
        private readonly Dictionary<string, InstanceNameCacheEntry> instanceNameCache = new Dictionary<string, InstanceNameCacheEntry>();
        /// <summary>
        /// One value list per series, indexed in step with TimeStamps: index i of every list
        /// belongs to TimeStamps[i].
        /// </summary>
        private Dictionary<String, List<Double>> dataSeriesDictionary = new Dictionary<String, List<Double>>();
        /// <summary>
        /// Number of leading slots in TimeStamps and the series lists that hold real samples; later
        /// slots are filler. Binary searches and saving read only the range [0, CurrentIndex).
        /// </summary>
        private int currentIndex;
        private Process dummyProcessPlaceholder;

        /// <summary>
        /// Uses a zoom limit of 0.1 s and a minimum span of 120 s.
        /// </summary>
        protected RealTimeChartControl() : this(0.1, 120) { }
        protected RealTimeChartControl(double zoomInWidthLimit = 0.01, int minimumTimeSpanSecondsInChart = 120)
        {
            this.zoomInWidthLimit = zoomInWidthLimit;
            this.minimumTimeSpanSecondsInChart = minimumTimeSpanSecondsInChart;

            string licenseCode = Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");

            // The designer-created controls must exist before the lines below configure the tree,
            // the menu and the timer.
            InitializeComponent();

            this.panelDataFilter.BackColor = Color.White;
            this.panelDataFilter.Padding = new Padding(0, 7, 0, 0);

            this.virtualTreeEx1.BorderStyle = BorderStyle.None;
            this.virtualTreeEx1.SelectionChanged += new EventHandler(OnColumnItemSelectionChanged);
            this.virtualTreeEx1.ShowRootRow = false;
            this.virtualTreeEx1.IndentWidth = 0;
            this.virtualTreeEx1.MainColumn = null;
            this.virtualTreeEx1.ShowColumnHeaders = false;
            this.virtualTreeEx1.Dock = DockStyle.Fill;
            // The tree holds no data of its own. It asks OnGetChannels for rows and OnGetCellData
            // for cell content, and it reports checkbox edits through OnSetCellValue.
            this.virtualTreeEx1.GetChildren += new GetChildrenHandler(OnGetChannels);
            this.virtualTreeEx1.SetCellValue += new SetCellValueHandler(OnSetCellValue);
            this.virtualTreeEx1.GetCellData += new GetCellDataHandler(OnGetCellData);
            // A DataSource gives the tree a root row. ShowRootRow is false, so only the children
            // from OnGetChannels appear.
            this.virtualTreeEx1.DataSource = new List<String>();

            this.panelDataFilter.Dock = DockStyle.Fill;
            // Fixing Panel1 keeps the series list at its width when the control resizes; only the
            // chart grows.
            splitContainerDataFilter.FixedPanel = FixedPanel.Panel1;
            this.panelDataFilter.Controls.Add(this.virtualTreeEx1);

            this.contextMenuStrip1.Opening += new CancelEventHandler(OnContextMenuStrip1Opening);
            this.contextMenuStrip1.Closed += new ToolStripDropDownClosedEventHandler(OnContextMenuStrip1Closed);

            this.Load += new EventHandler(OnRealTimeChartControlLoad);

            // The timer starts at 250 ms here; OnRealTimeChartControlLoad lowers the interval to
            // 100 ms.
            this.timer.Enabled = true;
            this.timer.Interval = 250;
            this.timer.Tick += new EventHandler(OnTimerTick);
            winChartViewer1.ViewPortChanged += new WinViewPortEventHandler(OnChartViewPortChanged);
            winChartViewer1.MouseMovePlotArea += new MouseEventHandler(OnWinChartMouseMovePlotArea);

            // The list is preallocated to LENGTH slots so samples can be written by index. The
            // list itself is the lock that saving, loading and SetLegendVisible take.
            this.TimeStamps = new List<DateTime>(LENGTH);
            lock (this.TimeStamps)
            {
                for (int i = 0; i < LENGTH; i++)
                {
                    this.TimeStamps.Add(DateTime.MinValue);
                }
            }
        }

        /// <summary>
        /// When true, the scroll bar is hidden at load and whenever the view shows the full range.
        /// </summary>
        private bool AutoHideScrollbar
        {
            get { return this.autoHideScrollbar; }
            set { this.autoHideScrollbar = value; }
        }

        /// <summary>
        /// Milliseconds a cached instance name stays valid in GetInstanceName; 2000 by default.
        /// </summary>
        public int InstanceNameUpdateRate
        {
            get { return this.instanceNameUpdateRate; }
            set { this.instanceNameUpdateRate = value; }
        }
        private int instanceNameUpdateRate = 2000;

        /// <summary>
        /// Selecting a row flips the visible flag of its series and rebuilds the chart, so clicking
        /// a name works like clicking its checkbox.
        /// </summary>
        private void OnColumnItemSelectionChanged(object sender, EventArgs e)
        {
            var selectedRow = this.virtualTreeEx1.SelectedItem as string;
            if (selectedRow == null)
            {
                return;
            }
            Series2Active[selectedRow] = !Series2Active[selectedRow];

            UpdateFullChart();

        }

        /// <summary>
        /// Hides the scroll bar before the first layout; CalibrateScrollBar shows it again once the
        /// chart is zoomed.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {


            if (AutoHideScrollbar)
            {
                this.hScrollBar1.Visible = false;
            }

            base.OnLoad(e);
        }

        /// <summary>
        /// Runs when the checkbox editor commits a change. The new checked value becomes the
        /// series' visible flag and the chart is rebuilt.
        /// </summary>
        private void OnSetCellValue(object sender, SetCellValueEventArgs e)
        {
            var item = e.Row.Item as string;
            Series2Active[item] = (Boolean)e.NewValue;
            UpdateFullChart();
        }

        /// <summary>
        /// Rows form a flat list. Only the root (level 0) gets children, one per Series2Color key
        /// with surrounding spaces trimmed, and deeper rows get none.
        /// </summary>
        private void OnGetChannels(object sender, GetChildrenEventArgs e)
        {
            if (e.Row.Level >= 1)
            {
                return;
            }
            
            List<string> propNamesList = Series2Color.Keys.Select(x => x.Trim()).ToList();
            e.Children = propNamesList;

        }

        /// <summary>
        /// Fills cells by column name. The checkbox column shows the row's Series2Active flag with
        /// the shared editor always visible and no text, and the name column shows the series name.
        /// Any exception is swallowed, so a failed lookup leaves that cell without data instead of
        /// propagating.
        /// </summary>
        private void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                var item = e.Row.Item as string;
                var column = e.Column.Name;
                switch (column)
                {

                    case "columnCheckbox":
                        e.CellData.Editor = new CellEditor()
                        {
                            Control = this.checkBoxEditor,
                            DisplayMode = CellEditorDisplayMode.Always,
                            EnsureVisibleOnFocus = true
                        };

                        e.CellData.Value = this.Series2Active[item];
                        e.CellData.ShowText = false;
                        break;
                    case "columnName":
                        e.CellData.Value = item;
                        break;
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Restores the pause state saved in OnContextMenuStrip1Opening, which resumes plotting if
        /// it was running before the menu opened.
        /// </summary>
        private void OnContextMenuStrip1Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            pauseButton.Checked = mWasChecked;
        }

        /// <summary>
        /// Raised with the chosen range when a drag selection ends, and with DateTime.MinValue to
        /// DateTime.MaxValue when the selection is cleared.
        /// </summary>
        public event EventHandler<TimeRangeEventArgs> TimeRangeChanged;

        public IAnalysisContext Context { get; set; }

        /// <summary>
        /// Fixed slot count for TimeStamps and for each series list: 350000 entries.
        /// </summary>
        protected int LENGTH
        {
            get { return 350000; }
        }

        /// <summary>
        /// Plain field access with no range check. The value must stay within the list lengths,
        /// because the x-data methods search up to it and UpdateButtonClicked indexes CurrentIndex
        /// - 1.
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                return this.currentIndex;
            }
            set
            {
                this.currentIndex = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<String, List<Double>> SeriesData
        {
            get
            {
                return this.dataSeriesDictionary;
            }
            set
            {
                this.dataSeriesDictionary = value;
                RefreshSeriesRows();
            }
        }

        /// <summary>
        /// Sets every SeriesData key active. With exactly one series the filter panel is collapsed,
        /// because there is nothing to choose. UpdateRows makes the tree call OnGetChannels again,
        /// which reads Series2Color, so that dictionary needs its keys by now for the rows to
        /// appear.
        /// </summary>
        protected void RefreshSeriesRows()
        {
            this.SeriesData.Keys.ToList().ForEach(x => Series2Active[x] = true);
            if (this.SeriesData.Count == 1)
            {
                splitContainerDataFilter.Panel1Collapsed = true;
            }
            this.virtualTreeEx1.UpdateRows();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public Dictionary<String, Color> Series2Color
        {
            get { return this.series2Color;  }
            set { this.series2Color = value;  }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        private Dictionary<String, bool> Series2Active { get { return this.enableSeries;  } }


        /// <summary>
        /// The X data of the chart.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public List<DateTime> TimeStamps
        {
            get
            {
                return this.timeStamps;
            }
            set
            {
                this.timeStamps = value;
            }
        }
        /// <summary>
        /// Allocated in the constructor with LENGTH entries. SetChartTitle replaces the contents
        /// with exactly the loaded timestamps.
        /// </summary>
        private List<DateTime> timeStamps;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public List<double> RecordTimes
        {
            get { return this.recordTimes; }
            set
            {
                this.recordTimes = value;
                if (value != null)
                {
                    // In this use case, hide unneccessary buttons.
                    toolStripSeparator3.Visible = false;
                    pauseButton.Visible = false;
                }
            }
        }
        private List<double> recordTimes;

        public string ChartTitle { get; set; }
        public string YAxisTitle { get; set; }
        public string XAxisTitle { get; set; }
        /// <summary>
        /// A value above 0 fixes the y axis at 0 to YAxisMaximum; 0 or less lets the axis scale to
        /// the data.
        /// </summary>
        public int YAxisMaximum { get; set; }

        public bool HasData
        {
            // True once at least one sample slot is filled.
            get { return CurrentIndex > 0; }
        }

        /// <summary>
        /// Live while a process is attached; SetChartTitle loads a recording without one.
        /// </summary>
        public bool IsLiveSession => AttachedProcess != null;

        public void SetWait(bool wait)
        {
            UseWaitCursor = wait;
        }


        public ApplicationTypes ApplicationType { get; set; }

        /// <summary>
        /// Milliseconds that TickTask sleeps between CollectSample calls; 250 by default.
        /// </summary>
        public int UpdateRate
        {
            get { return this.updateRate; }
            set { this.updateRate = value; }
        }

        public Process AttachedProcess
        {
            get { return this.attachedProcess; }
            // Setting the same process does nothing. Otherwise SetLegendVisible wipes all samples
            // and marks, the old tick thread is aborted, and a new TickTask thread starts with the
            // new value. For null that thread ends at once, because its loop needs a process.
            set
            {
                if (value == this.attachedProcess) return;

                this.SetLegendVisible(false);

                if (this.tickThread != null)
                {
                    this.attachedProcess = null;
                    this.tickThread.Abort();
                }
                this.attachedProcess = value;

                // Clears isBatchUpdating, so timer ticks start extending the range again.
                this.RedrawChart();

                this.tickThread = new Thread(TickTask) { Priority = ThreadPriority.Highest };
                this.tickThread.Start(this.AttachedProcess);

            }
        }

        /// <summary>
        /// Called on the tick thread, not the UI thread, every UpdateRate ms; the base version does
        /// nothing. Saving and resetting lock TimeStamps and each series list while they read or
        /// refill them.
        /// </summary>
        protected virtual void CollectSample()
        {
        }

        /// <summary>
        /// Writes the recording as text. One "Timestamps=" line holds DateTime ticks separated by
        /// spaces, then each series gets a "&lt;name&gt;=" line of invariant-culture values,
        /// followed by a UserEvents line and a UserMarks line. Only the first CurrentIndex slots
        /// are written, and HasModifiedUserMarks is cleared afterwards.
        /// </summary>
        public void SetYAxisTitle(string fileName)
        {
            // The extension is always replaced, so "run.dat" and "run" both become "run.drttl".
            fileName = Path.ChangeExtension(fileName, this.Extension_TTL_File);
            var sb = new StringBuilder();
            sb.Append("Timestamps=");

            // TimeStamps stays locked while the series lines are written too, so SetLegendVisible
            // cannot refill the lists between the two steps.
            lock (this.TimeStamps)
            {
                for (int i = 0; i < this.CurrentIndex; i++)
                {
                    DateTime timestamp = this.TimeStamps[i];

                    sb.Append($"{timestamp.Ticks} ");
                }

                sb.AppendLine();

                foreach (var series in SeriesData.Keys)
                {
                    var builder = sb.Append(series + "=");

                    var seriesValues = SeriesData[series];

                    // Each series list is also locked on its own while it is read.
                    lock (seriesValues)
                    {
                        for (int i = 0; i < this.CurrentIndex; i++)
                        {
                            var sample = seriesValues[i];
                            var valueBuilder = builder.Append(string.Format(CultureInfo.InvariantCulture, "{0} ", sample));
                        }
                    }

                    var lineBreakBuilder = sb.AppendLine();
                }
            }



            sb.Append("UserEvents=");
            this.userEvents.ForEach(
                (s) =>
                {
                    // Each event is written as "comment,ticks,backArgb,foreArgb;". The comment is
                    // percent-escaped with "%" replaced first, so the escapes added after it are
                    // not escaped again. For example, "a,b" is written as "a%2Cb", which keeps the
                    // "=", ";" and "," splits in SetChartTitle intact; Uri.UnescapeDataString
                    // undoes the escaping there.
                    var builder = sb.Append($"{(s.Comment ?? string.Empty).Replace("%", "%25").Replace(",", "%2C").Replace(";", "%3B").Replace("=", "%3D")},{s.Time.Ticks},{s.PresentationBackColor.ToArgb()},{s.PresentationColor.ToArgb()};");
                });

            sb.AppendLine();

            sb.Append("UserMarks=");
            this.userMarks.
                ForEach(
                s =>
                {
                    // Marks get a fifth field, the duration in milliseconds in invariant culture;
                    // a 2500 ms mark ends with ",2500;".
                    var builder = sb.Append((s.Comment ?? string.Empty).Replace("%", "%25").Replace(",", "%2C").Replace(";", "%3B").Replace("=", "%3D") + "," +
                        $"{s.Time.Ticks},"
                        + $"{s.PresentationBackColor.ToArgb()},"
                        + $"{s.PresentationColor.ToArgb()},"
                        + s.Duration.ToString(CultureInfo.InvariantCulture) + ";");

                });


            sb.AppendLine();

            // Any existing file is overwritten.
            File.WriteAllText(fileName, sb.ToString());
            HasModifiedUserMarks = false;
        }

        /// <summary>
        /// Always true, so SetChartTitle keeps timestamps later than the context's current time.
        /// </summary>
        public bool IncludeFutureTimestamps
        {
            get { return true; }
        }

        public void SetChartTitle(string fileName)
        {
            // Loads a file written by SetYAxisTitle. YAxisMaximum and CurrentIndex are reset to 0,
            // and ResetChart sets the batch flag so timer ticks stay idle while lines are parsed
            // by key. Any exception, such as a missing file or a malformed number, ends parsing
            // silently, keeping whatever was read so far. Loaded events and marks are appended to
            // the existing lists.
            YAxisMaximum = 0;

            fileName = Path.ChangeExtension(fileName, this.Extension_TTL_File);
            ResetChart();
            CurrentIndex = 0;
            try
            {
                using (var read = new StreamReader(fileName))
                {
                    String line;

                    while ((line = read.ReadLine()) != null)
                    {
                        if (string.IsNullOrEmpty(line))
                        {
                            // Reading stops at the first empty line. Lines written by
                            // SetYAxisTitle are never empty.
                            break;
                        }

                        // The key is the text before the first "=" and the value is the text after
                        // it. An "=" inside a comment is escaped as %3D, so it does not shift this
                        // split.
                        var dataloader = line.Split('=');
                        var key = dataloader[0];
                        var lineValues = dataloader[1];

                        // Empty tokens are dropped, so the trailing space after the last value
                        // adds nothing.
                        var tokens = lineValues.Split(new[]
                        {
                        ' '
                        }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (key == "Timestamps")
                        {
                            lock (TimeStamps)
                            {
                                var now = Context.ToDateTime(Context.NowTime);

                                TimeStamps.Clear();

                                foreach (var item in tokens)
                                {
                                    long ticks = long.Parse(item);
                                    DateTime timeStamp = new DateTime(ticks);

                                    if (timeStamp > now)
                                    {
                                        if (!IncludeFutureTimestamps) continue;
                                    }

                                    // Every token is kept, but only non-zero ticks count toward
                                    // CurrentIndex. A file saved with three samples gives
                                    // CurrentIndex 3 and a TimeStamps list of exactly three
                                    // entries instead of LENGTH.
                                    TimeStamps.Add(timeStamp);

                                    if (ticks != 0)
                                    {
                                        CurrentIndex++;
                                    }

                                }

                                // If LastClearTime is 0 or still equals AttachTime, and no loaded
                                // stamp is earlier than it, it moves to the earliest loaded stamp.
                                if (TimeStamps.Count > 0)
                                {
                                    if (this.Context.LastClearTime == this.Context.AttachTime || this.Context.LastClearTime == 0)
                                    {
                                        if (this.TimeStamps.Min(x => x.Ticks) >= this.Context.LastClearTime)
                                        {
                                            this.Context.LastClearTime = this.Context.ToTicks(this.TimeStamps.Min());

                                        }

                                    }
                                }


                            }
                        }
                        else if (key == "UserEvents" || key == "UserMarks")
                        {
                            // Entries are split on ";" and fields on ",". The trailing ";" leaves
                            // an empty entry, which is skipped.
                            var walk = lineValues.Split(';');

                            foreach (var item in walk)
                            {
                                if (!string.IsNullOrEmpty(item))
                                {
                                    var subWalk = item.Split(',');

                                    // Entries with only two fields get Beige and Black with alpha
                                    // 0, the same alpha AddUserMark uses. A fourth field overrides
                                    // both colors and a fifth sets Duration.
                                    var timeMark = new UserMark()
                                    {
                                        Comment = Uri.UnescapeDataString(subWalk[0]),
                                        Time = new DateTime(long.Parse(subWalk[1])),
                                        PresentationBackColor = Color.FromArgb(0, Color.Beige),
                                        PresentationColor = Color.FromArgb(0, Color.Black)
                                    };

                                    if (key == "UserEvents")
                                    {
                                        this.userEvents.Add(timeMark);
                                    }
                                    else
                                    {
                                        this.userMarks.Add(timeMark);
                                    }

                                    // The entry is already in its list at this point, so a color
                                    // or duration that fails to parse leaves it there with its
                                    // defaults, and loading ends.
                                    if (subWalk.Length > 3)
                                    {
                                        timeMark.PresentationBackColor = Color.FromArgb(int.Parse(subWalk[2]));
                                        timeMark.PresentationColor = Color.FromArgb(int.Parse(subWalk[3]));

                                        if (subWalk.Length > 4)
                                        {
                                            timeMark.Duration = double.Parse(subWalk[4], CultureInfo.InvariantCulture);
                                        }

                                    }
                                }

                            }
                        }

                        else
                        {
                            // Any other key is a series. A new list holding exactly the file's
                            // values replaces that series entry, and the key is added if it is
                            // new.
                            var dataList = (this.SeriesData[key] = new List<Double>());

                            dataList.Clear();
                            foreach (var item in tokens)
                            {

                                double seriesValue = double.Parse(item, CultureInfo.InvariantCulture);
                                dataList.Add(seriesValue);
                            }
                        }

                    }


                }



            }
            catch (Exception)
            {
            }
            // A null sender skips the pause and batch checks in OnTimerTick, so the x range is set
            // once from the loaded timestamps. ResetChart then keeps isBatchUpdating set, so later
            // ticks leave that range alone.
            this.OnTimerTick(null, null);
            ResetChart();
        }

        private String Extension_TTL_File
        {
            get { return ".drttl"; }
        }

        public virtual void SetLegendVisible(bool blockChartUpdate)
        {
            // Clears the recording. Zoom, selection, marks, events, time zones and cached names
            // are dropped, TimeStamps and every series list are refilled with LENGTH zero entries,
            // CurrentIndex becomes 0 and the view returns to full width. Passing true also calls
            // SaveUserMarks after the pause button is unchecked, which resumes updates. The method
            // ends with RedrawChart, so isBatchUpdating is false afterwards.
            isYAxisLimitDisabled = false;
            SetMarksVisible(false);

            UiHelper.InvokeSynchronously(this.hScrollBar1, () =>
            {
                pauseButton.Checked = false;
                Application.DoEvents();
            });
            if (blockChartUpdate)
            {
                SaveUserMarks();
            }

            Application.DoEvents();
            this.instanceNameCache.Clear();
            this.markDict.Clear();
            this.userEvents.Clear();
            this.userMarks.Clear();

            // The batch flag stays set while the lists are rebuilt, so timer ticks skip;
            // RedrawChart at the end clears it.
            ResetChart();
            try
            {
                lock (this.TimeStamps)
                {
                    this.TimeStamps.Clear();

                    for (int i = 0; i < this.LENGTH; i++)
                    {
                        // new DateTime(0L) equals DateTime.MinValue, the same filler the
                        // constructor uses.
                        this.TimeStamps.Add(new DateTime(0L));
                    }

                    foreach (var items in this.SeriesData.Keys)
                    {
                        var seriesValues = this.SeriesData[items];

                        lock (seriesValues)
                        {
                            seriesValues.Clear();

                            for (int i = 0; i < this.LENGTH; i++)
                            {
                                seriesValues.Add(0.0);
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            try
            {

                // Puts the scroll bar at Minimum and the viewport at left 0, width 1 and height 1,
                // which shows the full range. Exceptions in this step are ignored.
                CurrentIndex = 0;
                this.hScrollBar1.Value = this.hScrollBar1.Minimum;
                this.winChartViewer1.ViewPortLeft = 0.0;
                this.winChartViewer1.ViewPortWidth = 1.0;
                this.winChartViewer1.ViewPortHeight = 1.0;
                this.CalibrateScrollBar(winChartViewer1);
                winChartViewer1.updateViewPort(true, true);
            }
            catch
            {

            }
            RedrawChart();

        }


        public void SetMarksVisible(bool doUpdateChart = false)
        {
            // Resets zoom to the full range, and OnResetTimeSpan clears any selection. With
            // doUpdateChart true, the full x range is first set to 0..0.
            this.winChartViewer1.ViewPortLeft = 0.0;
            this.winChartViewer1.ViewPortWidth = 1.0;

            if (doUpdateChart)
            {
                bool dummy = this.winChartViewer1.updateFullRangeH("x", 0.0, 0.0, 1);
            }

            this.winChartViewer1.updateViewPort(true, true);
            OnResetTimeSpan();
        }

        public void ResetChart()
        {
            // Only sets the batch flag; no data is cleared here. RedrawChart clears the flag
            // again.
            isBatchUpdating = true;
        }

        public void RedrawChart()
        {
            // Only clears the batch flag. The chart is rebuilt by the next timer tick or viewport
            // change.
            isBatchUpdating = false;
        }

        public bool HasSelection()
        {
            // Pauses timer-driven updates and returns whether they were already paused. The pause
            // button calls it when it becomes checked.
            var prevValue = mUpdatesPaused;
            mUpdatesPaused = true;
            return prevValue;
        }
        public void SaveUserMarks()
        {
            // Copies the paused flag from the pause button, so an unchecked button resumes
            // updates, and runs one range update right away.
            mUpdatesPaused = pauseButton.Checked;
            UpdateButtonClicked();
        }

        public UserMark AddUserMark(String comment, DateTime dateTime, double duration = 800.0)
        {
            // A DateTime.MinValue time is replaced by DateTime.Now. The new mark gets Gold and
            // Black with alpha 0 and is returned so the caller can edit it, as
            // AddMarkToMouseUsageDLine does through the dialog.
            if (dateTime == DateTime.MinValue) dateTime = DateTime.Now;
            UserMark mark = new UserMark()
            {
                Comment = comment,
                Time = dateTime,
                Duration = duration,
                PresentationBackColor = Color.FromArgb(0, Color.Gold),
                PresentationColor = Color.FromArgb(0, Color.Black)
            };
            this.userMarks.Add(mark);
            return mark;
        }
        public void AddMark(String comment, DateTime dateTime)
        {
            // Uses the same DateTime.MinValue rule, but both colors stay at their default value
            // and Duration is not set.
            if (dateTime == DateTime.MinValue) dateTime = DateTime.Now;
            this.userEvents.Add(new UserMark()
            {
                Comment = comment,
                Time = dateTime
            });
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            // The plot area is derived from the control size, so a resize rebuilds the chart.
            base.OnSizeChanged(e);
            UpdateFullChart();
        }

        private void OnContextMenuStrip1Opening(object sender, CancelEventArgs e)
        {
            // When RecordTimes is set, every mark and selection item and its separators are
            // hidden, leaving only Reset Zoom.
            if (this.RecordTimes != null)
            {
                addMarkMenuItem.Visible = false;
                editMarkToolStripMenuItem.Visible = false;
                clearMarkToolStripMenuItem.Visible = false;
                clearAllMarksToolStripMenuItem.Visible = false;
                clearSelectionToolStripMenuItem.Visible = false;
                sepaMenuItem1.Visible = false;
                sepaMenuItem2.Visible = false;
                sepaMenuItem3.Visible = false;
            }
            // Automatically pause plotting when context menu pops up.

            mWasChecked = pauseButton.Checked;
            // Plotting stays paused while the menu is open; the previous state is kept in
            // mWasChecked for the Closed handler.
            pauseButton.Checked = true;

            if (this.userMarks.Count + this.userEvents.Count == 0)
            {
                clearAllMarksToolStripMenuItem.Enabled = false;
                clearMarkToolStripMenuItem.Enabled = false;
            }
            else
            {
                // Edit Mark and Remove Mark are enabled only when a mark or event spans the time
                // under the click point.
                var clickPoint = GetClickPoint(sender);
                var showEnabled = this.GetProxyAbsoluteMarks(clickPoint, true).Any();
                clearAllMarksToolStripMenuItem.Enabled = true;
                editMarkToolStripMenuItem.Enabled = showEnabled;
                clearMarkToolStripMenuItem.Enabled = showEnabled;
            }

            // Reset Zoom needs a zoomed view, and Clear Selection needs a stored range.
            resetZoomMenuItem.Enabled = winChartViewer1.ViewPortWidth < 1.0;
            clearSelectionToolStripMenuItem.Enabled = mLastSelectedRangeBegin != 0.0 || mLastSelectedRangeEnd != 0.0;

        }

        private void OnRealTimeChartControlLoad(object sender, EventArgs e)
        {

            // Sets the mouse-wheel zoom ratio to 1.1 and pointer mode, then speeds the timer up to
            // 100 ms.
            UpdateControlStateFromWinChartMouseUsage(this.winChartViewer1);
            this.timer.Interval = 100;
            this.timer.Start();
        }
        private void UpdateControlStateFromWinChartMouseUsage(WinChartViewer viewer)
        {
            viewer.MouseWheelZoomRatio = 1.1;
            this.pointerPB.Checked = true;
        }

        private void OnTimerTick(Object sender, EventArgs e)
        {
            // Ticks from the timer (non-null sender) do nothing while paused or batch updating.
            // Direct calls with a null sender always run the update.
            if (sender != null)
            {
                if (mUpdatesPaused || isBatchUpdating) return;
            }
            UpdateButtonClicked();
        }

        private void UpdateButtonClicked()
        {
            // Sets the viewer's full x range from TimeStamps[0] to the last filled stamp, and
            // queues a redraw when that range changed or is short. Nothing happens before the
            // first sample.
            WinChartViewer viewer = winChartViewer1;

            if (CurrentIndex >= 1)
            {
                // Set the full x range to be the duration since last update.
                DateTime startTime = TimeStamps[0];
                DateTime endTime = TimeStamps[CurrentIndex - 1];
                double xRangeViewPort = endTime.Subtract(startTime).TotalSeconds;

                // With the first and last samples 30 s apart and the default 120 s minimum,
                // endTime becomes start + 120 s, so the data fills the left quarter. This is
                // skipped while batch updating, so a loaded file keeps its true range.
                if (xRangeViewPort < this.minimumTimeSpanSecondsInChart && !isBatchUpdating)
                {
                    endTime = startTime.AddSeconds(this.minimumTimeSpanSecondsInChart);
                }

                // If the viewer is zoomed prior to update, keep the visible range.
                // If it is not zoomed prior to update, just update the view port.
                int scrollTimes = 2;
                // For example, ViewPortLeft 0.5 plus width 0.4 is 0.9, below 0.999, so 1 is
                // passed; a view reaching 1.0 passes 2.
                if (viewer.ViewPortLeft + viewer.ViewPortWidth < 0.999)
                {
                    scrollTimes = 1;
                }

                // Returns whether the full range changed. The next statement turns the
                // zoomInWidthLimit seconds into a fraction of the full range: 0.1 s over a 120 s
                // range gives about 0.00083.
                bool hasChanged = viewer.updateFullRangeH("x", startTime, endTime, scrollTimes);

                //Set zoom setting to not be able to zoom in too far
                viewer.ZoomInWidthLimit = this.zoomInWidthLimit
                    / (viewer.getValueAtViewPort("x", 1.0) - viewer.getValueAtViewPort("x", 0.0));

                // The viewport update runs on the thread pool and raises ViewPortChanged, whose
                // handler rebuilds the chart. While the data is shorter than the minimum span and
                // the pause button is enabled, the width is forced back to 1.0, so the whole
                // stretched range stays in view. Exceptions are ignored.
                if (hasChanged || xRangeViewPort < this.minimumTimeSpanSecondsInChart)
                {
                    bool dummy = ThreadPool.QueueUserWorkItem(param =>
                    {
                        try
                        {
                            viewer.updateViewPort(true, false);

                            if (xRangeViewPort < this.minimumTimeSpanSecondsInChart)
                            {
                                if (this.pauseButton.Enabled)
                                {
                                    viewer.ViewPortWidth = 1.0;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
            }
        }

        private void OnChartViewPortChanged(object sender, WinViewPortEventArgs e)
        {
            // Passed to UiHelper.InvokeSynchronously with the scroll bar as target, because this
            // event also follows updateViewPort calls made from thread-pool work items in this
            // class.
            UiHelper.InvokeSynchronously(this.hScrollBar1, CalibrateScrollBarAction);
            if (e.NeedUpdateChart)
            {
                UpdateFullChart();
            }
        }

        private void CalibrateScrollBar(WinChartViewer viewer)
        {
            // The scroll bar is visible whenever the chart is zoomed, or always when
            // AutoHideScrollbar is false, and it is enabled only while zoomed. With Maximum
            // 1,000,000,000 and Minimum 0, a width of 0.25 and a left of 0.5 give LargeChange
            // 250,000,000, SmallChange 25,000,000 and Value 500,000,000.
            hScrollBar1.Visible = viewer.ViewPortWidth != 1.0 || !AutoHideScrollbar;
            hScrollBar1.Enabled = viewer.ViewPortWidth < 1.0;
            hScrollBar1.LargeChange = (int)Math.Ceiling(viewer.ViewPortWidth * (hScrollBar1.Maximum - hScrollBar1.Minimum));
            hScrollBar1.SmallChange = (int)Math.Ceiling(hScrollBar1.LargeChange * 0.1);
            hScrollBar1.Value = (int)Math.Round(viewer.ViewPortLeft * (hScrollBar1.Maximum - hScrollBar1.Minimum)) + hScrollBar1.Minimum;
        }

        protected void FitViewToXValues()
        {
            // Sets the full range from the first to the last RecordTimes value, or to 0..0 when
            // there are none, then queues a redraw.
            if (RecordTimes != null && RecordTimes.Any())
            {
                bool hasChanged = winChartViewer1.updateFullRangeH("x", RecordTimes.First(), RecordTimes.Last(), 1);
            }
            else
            {
                winChartViewer1.updateFullRangeH("x", 0.0, 0.0, 1);
            }
            UpdateFullChart();
        }

        private void UpdateFullChart()
        {
            // Queues RefreshUserMarks on the thread pool, which runs the overload below. Every
            // redraw request goes through here, except the synchronous one in RemoveTimeZones.
            bool dummy = ThreadPool.QueueUserWorkItem(RefreshUserMarks);
        }

        void UpdateFullChart(WinChartViewer winChartViewer)
        {
            // Builds a new XYChart on the calling thread, usually a pool thread, sized to
            // winChartViewer1, and hands the image to the viewer. The visible window comes from
            // the parameter, and all callers pass winChartViewer1.
            XYChart xYChart = new XYChart(winChartViewer1.Width, winChartViewer1.Height);
            int plotAreaBackColor = System.Drawing.Color.Transparent.ToArgb();
            // With a 1786 x 210 viewer, no title, no x-axis title and a hidden scroll bar, the
            // plot area is 1786 - 55 - 30 = 1701 wide and 210 - 25 - 0 - 20 - 0 - 5 = 160 high,
            // starting at (55, 25).
            int topMargin = String.IsNullOrEmpty(ChartTitle) ? 25 : 50;
            int xAxisTitleHeight = String.IsNullOrEmpty(XAxisTitle) ? 0 : 10;
            int xLabelSpaceHeight = hScrollBar1.Visible ? hScrollBar1.Height : 0;
            plotArea = new Rectangle(55, topMargin, xYChart.getWidth() - 55 - 30,
                xYChart.getHeight() - topMargin - xLabelSpaceHeight - 20 - xAxisTitleHeight - 5);
            xYChart.setPlotArea(this.plotArea.Left, this.plotArea.Top,
                this.plotArea.Width, this.plotArea.Height, plotAreaBackColor, -1, Chart.Transparent,
                Chart.Transparent, Chart.Transparent);
            xYChart.setClipping();

            // Add a title to the chart using 18 pts Arial font

            if (!String.IsNullOrEmpty(ChartTitle))
                xYChart.addTitle(ChartTitle, "Arial", 18);

            // new Int32() is 0, which is passed as the color of both axes.
            Int32 color = new Int32();
            xYChart.xAxis().setColors(color);
            xYChart.yAxis().setColors(color);
            ChartDirector.TextBox xLabelFont = xYChart.xAxis().setLabelStyle("Arial", 8);
            xYChart.yAxis().setLabelStyle("Arial", 8);
            ChartDirector.TextBox yAxisTitle = xYChart.yAxis().setTitle(this.YAxisTitle, "Arial Bold", 8);
            ChartDirector.TextBox xAxisTitle = xYChart.xAxis().setTitle(this.XAxisTitle, "Arial Bold", 8);

            // Now we add the data series to a stacked area layer
            Layer areaLayer = xYChart.addAreaLayer2(Chart.Stack);
            // Chart.Stack places each visible series on top of the ones before it, so the upper
            // edge shows their sum at each x.
            areaLayer.setLineWidth(1);

            // The x-data methods fill firstIndex, lastIndex (a count) and arrayMath, and the same
            // values are reused for every series so each y slice lines up with the x slice.
            int firstIndex = 0;
            int lastIndex = 0;

            ArrayMath arrayMath = null;
            if (CurrentIndex > 0)
            {
                // Edges of the visible window as DateTimes. If the x-data method rejects them, it
                // runs UpdateButtonClicked and this drawing is abandoned.
                var startDate = Chart.NTime(winChartViewer.getValueAtViewPort("x", winChartViewer.ViewPortLeft));
                var endDate = Chart.NTime(winChartViewer.getValueAtViewPort("x", winChartViewer.ViewPortLeft + winChartViewer.ViewPortWidth));
                if (!AdaptTimeStampToLayerAndGetIndexRange(startDate, endDate, areaLayer,
                    ref arrayMath, ref firstIndex, ref lastIndex))
                {
                    return;
                }

                if (CurrentIndex > 0)
                    xYChart.xAxis().setDateScale(startDate, endDate);

                // The y axis is fixed by YAxisMaximum unless isYAxisLimitDisabled is set.
                if (!isYAxisLimitDisabled)
                {
                    CalibrateChartAxisToLimits(xYChart);
                }

            }
            else // No attach time, no data
            {
                // With no samples, a line layer replaces the area layer. When RecordTimes has
                // values, the x data and a linear axis come from it instead of dates.
                areaLayer = xYChart.addLineLayer2();
                areaLayer.setLineWidth(1);
                if (!isYAxisLimitDisabled)
                {
                    CalibrateChartAxisToLimits(xYChart);
                }


                if (RecordTimes != null)
                {
                    if (RecordTimes.Count != 0)
                    {
                        double startDate = winChartViewer.getValueAtViewPort("x", winChartViewer.ViewPortLeft);
                        double endDate = winChartViewer.getValueAtViewPort("x", winChartViewer.ViewPortLeft + winChartViewer.ViewPortWidth);

                        if (AdaptGraphTimeUnitPointsToLayerAndGetIndexRange(startDate, endDate, areaLayer,
                            ref arrayMath, ref firstIndex, ref lastIndex))
                        {
                            xYChart.xAxis().setLinearScale(startDate, endDate);
                        }
                    }


                }
            }

            // Draws the data series with area or line plot
            List<string> seriesParamList = new List<string>(SeriesData.Keys);
            // Series without a true visible flag are skipped. An exception for one series, such as
            // a name missing from Series2Color, is swallowed so the rest still draw.
            if (seriesParamList.Any())
                foreach (string series in seriesParamList)
                {
                    try
                    {
                        if (!Series2Active.TryGetValue(series, out var isSeriesActive) || !isSeriesActive)
                        {
                            continue;
                        }
                        AddDataSeriesToLayerEx(xYChart, arrayMath,
                            areaLayer, firstIndex, lastIndex, series);
                    }
                    catch
                    { }
                }

            // For the automatic axis labels, set the minimum spacing to 75 pixels.
            xYChart.xAxis().setTickDensity(75);
            // Ticks are kept at least 75 px apart on x and 30 px apart on y.
            xYChart.yAxis().setTickDensity(30);

            // Setup the x-axis to automatically adjust to the time range using the customized label formats

            if (RecordTimes == null)
            {
                // Applies only to the date axis. The conditions are checked in order from the
                // largest given step down to 60 s, and each applies its format when the tick step
                // is a whole multiple of that many seconds. Steps below a minute use hh:nn:ss, and
                // bold labels mark the start of a new year, month or day.
                xYChart.xAxis().setFormatCondition("align", 31104000);
                xYChart.xAxis().setLabelFormat("{value|yyyy}");

                xYChart.xAxis().setFormatCondition("align", 2592000);
                xYChart.xAxis().setMultiFormat(Chart.StartOfYearFilter(),
                    "<*font=bold*>{value|mmm yyyy}", Chart.AllPassFilter(), "{value|mmm}");

                xYChart.xAxis().setFormatCondition("align", 86400);
                xYChart.xAxis().setMultiFormat(Chart.StartOfYearFilter(),
                    "<*block,halign=left*><*font=bold*>{value|mmm dd<*br*>yyyy}",
                    Chart.StartOfMonthFilter(), "<*font=bold*>{value|mmm dd}");
                xYChart.xAxis().setMultiFormat2(Chart.AllPassFilter(), "{value|dd}");

                xYChart.xAxis().setFormatCondition("align", 3600);
                xYChart.xAxis().setMultiFormat(Chart.StartOfDayFilter(),
                    "<*font=bold*>{value|hh:nn<*br*>mmm dd}", Chart.AllPassFilter(), "{value|hh:nn}");

                xYChart.xAxis().setFormatCondition("align", 60);
                xYChart.xAxis().setLabelFormat("{value|hh:nn}");

                xYChart.xAxis().setFormatCondition("else");
                xYChart.xAxis().setLabelFormat("{value|hh:nn:ss}");
            }

            // The tick step never goes below 1 unit, which is one second on the date axis. Marks,
            // time zones and the selection are added after the series.
            xYChart.xAxis().setMinTickInc(1);
            AddAbsoluteUserMarksToXChart(xYChart);
            AddComparisonLineToXChart(xYChart);

            // Set the chart image to the WinChartViewer

            nextImageMap = xYChart.makeImage();
            // The image and the chart object are set in the same synchronous call, so the viewer's
            // Chart always matches its image. DrawSelectionRectangle,
            // LabelCharactersFittingForSpanWidth and the export button all read viewer.Chart.
            void setImage() { winChartViewer.Image = nextImageMap; winChartViewer.Chart = xYChart; }
            UiHelper.InvokeSynchronously(winChartViewer, setImage);
        }


        private void CalibrateChartAxisToLimits(XYChart c)
        {

            // YAxisMaximum 100 gives a 0 to 100 axis with major and minor ticks every 10;
            // YAxisMaximum 50 gives 0 to 50 with automatic ticks; 0 leaves the axis untouched.
            if (this.YAxisMaximum > 0)
            {
                if (this.YAxisMaximum >= 100)
                {
                    c.yAxis().setLinearScale(0, this.YAxisMaximum, 10, 10);
                }
                else
                {
                    c.yAxis().setLinearScale(0, this.YAxisMaximum);
                }


            }
        }

        /// <summary>
        /// Last image made by the chart build, read by its local setImage function.
        /// </summary>
        private Image nextImageMap;

        /// <summary>
        /// RecordTimes version of the x-data method. It searches the whole list rather than only
        /// CurrentIndex slots, and its bounds are plain numbers.
        /// </summary>
        private bool AdaptGraphTimeUnitPointsToLayerAndGetIndexRange(double startDate, double endDate, Layer areaLayer, ref ArrayMath arrayMath, ref int firstIndex, ref int lastIndex)
        {
            double[] energy;
            try
            {
                energy = RecordTimes.ToArray();
            }
            catch
            {
                energy = null;
            }

            if (energy != null)
            {
                if (plotArea.Width > 0)
                {
                    // A bound equal to double.MinValue makes it run UpdateButtonClicked and return
                    // false, so the caller abandons the drawing.
                    if (startDate == double.MinValue || endDate == double.MinValue)
                    {
                        UpdateButtonClicked();
                        return false;
                    }
                    // Set the x axis to show the data range
                    firstIndex = (int)Math.Floor(Chart.bSearch2(energy, 0, energy.Length, startDate));
                    // bSearch2 returns a fractional index. A start between items 10 and 11 gives
                    // 10.x, floored to 10; an end at 20.3 rounds up to 21. lastIndex then becomes
                    // the count 21 - 10 + 1 = 12 passed to arraySlice.
                    var lastIndexExcl = (int)Math.Ceiling(Chart.bSearch2(energy, 0, energy.Length, endDate));
                    lastIndex = lastIndexExcl - firstIndex + 1;


                    double[] timeList = (double[])Chart.arraySlice(energy, firstIndex, lastIndex);
                    // Downsamples when there are at least as many points as plot pixels. For
                    // example, 12000 points on a 1701 px plot give 12000 / 850 = 14, so every 14th
                    // point starts a bucket. x keeps each bucket's first value, and
                    // AddDataSeriesToLayerEx averages y over the same buckets.
                    if (timeList.Length >= plotArea.Width)
                    {
                        double[] timeIntervals = timeList.ToArray();

                        arrayMath = new ArrayMath(timeIntervals);
                        var selectTimeStampsEveryN = timeIntervals.Length / Math.Max(1, this.plotArea.Width / 2);
                        arrayMath.selectRegularSpacing(selectTimeStampsEveryN);
                        timeList = arrayMath.aggregate(timeIntervals, Chart.AggregateFirst);

                    }
                    areaLayer.setXData(timeList);
                }

            }


            return true;
        }

        /// <summary>
        /// Same steps as the RecordTimes version, but the search covers only the filled slots [0,
        /// CurrentIndex) of a copy of TimeStamps.
        /// </summary>
        private bool AdaptTimeStampToLayerAndGetIndexRange(DateTime startDate, DateTime endDate,
            Layer layer, ref ArrayMath arrayMath, ref int firstIndex, ref int lastIndex)
        {
            DateTime[] timestamps;
            try
            {
                // Any exception while copying leaves timestamps null, and then no x data is set.
                timestamps = TimeStamps.ToArray();
            }
            catch
            {
                timestamps = null;
            }

            if (timestamps != null && this.plotArea.Width > 0)
            {
                if (startDate == DateTime.MinValue || endDate == DateTime.MinValue)
                {
                    UpdateButtonClicked();
                    return false;
                }
                // Set the x axis to show the data range
                firstIndex = (int)Math.Floor(Chart.bSearch2(timestamps, 0, this.CurrentIndex, startDate));

                var lastIndexExcl = (int)Math.Ceiling(Chart.bSearch2(timestamps, 0, this.CurrentIndex, endDate));
                lastIndex = lastIndexExcl - firstIndex + 1;


                DateTime[] timeList = (DateTime[])Chart.arraySlice(timestamps, firstIndex, lastIndex);
                if (timeList.Length >= plotArea.Width)
                {
                    var timeStamps = timeList.ToArray();

                    arrayMath = new ArrayMath(timeStamps);
                    var selectTimeStampsEveryN = timeStamps.Length / Math.Max(1, plotArea.Width / 2);
                    arrayMath.selectRegularSpacing(selectTimeStampsEveryN);
                    timeList = arrayMath.aggregate(timeStamps, Chart.AggregateFirst);

                }
                layer.setXData(timeList);
            }
            return true;
        }

        /// <summary>
        /// Adds data to the plot area created through a previous call of addDataSetLayer.
        /// </summary>
        /// <param name="timeUnitLayer">The layer of new data (which is to contain already earlier added data).</param>
        /// <param name="firstIndex">The actually affected area's first index.</param>
        /// <param name="lastIndex">The actually affected area's size.</param>
        /// <param name="series">The key for the data in the dictionary of data.</param>
        private void AddDataSeriesToLayerEx(XYChart xyChart, ArrayMath ycourseAsMath, Layer timeUnitLayer, int firstIndex, int lastIndex, string series)
        {
            // Takes the same start and count as the x slice, and when downsampling averages over
            // the same buckets, so x and y have equal lengths. The series name becomes the legend
            // text, and its color comes from Series2Color.
            var yCourse = (double[])Chart.arraySlice(SeriesData[series].ToArray(), firstIndex, lastIndex);
            if (ycourseAsMath != null)
            {
                yCourse = ycourseAsMath.aggregate(yCourse, Chart.AggregateAvg);
            }

            // Add a legend box at (55, 0) (top of the chart plot area) with horizontal layout. Use 10 pts Arial
            // Bold font. Set the background to Transparent.
            var legendBox = xyChart.addLegend(55, 0, false, "Arial Bold", 10);
            legendBox.setBackground(Chart.Transparent);
            legendBox.setLineStyleKey();
            var rgb = Series2Color[series].ToArgb();

            var test = timeUnitLayer.addDataSet(yCourse, rgb, series);
        }

        private void AddComparisonLineToXChart(XYChart t)
        {
            // Draws the stored selection as a zone in mSelectionColor with dark edge lines. With
            // no selection, both bounds are 0.
            AddAbsoluteThresholdToXChart(t, mLastSelectedRangeBegin, mLastSelectedRangeEnd, string.Empty, mSelectionColor,
                System.Drawing.Color.FromArgb(0x40111111));
        }

        /// <summary>  
        /// Adds the user events and user marks as zones with their colors, followed by the time zones.  
        /// </summary>  
        /// <param name="t">The chart to add the zones to.</param>  
        private void AddAbsoluteUserMarksToXChart(XYChart t)
        {
            // Events use a fixed 800 ms width, and their comment is shown only when
            // LabelCharactersFittingForSpanWidth returns at least 9. Marks below use their own
            // Duration, and the stored time zones come last.
            foreach (var user in this.userEvents)
            {
                var backColor = user.PresentationBackColor;
                var frontColor = user.PresentationColor;

                var width = 800;

                var startTimeInMS = TimeStampToSecondsWithFractions(user.Time);
                var endTimeInMS = TimeStampToSecondsWithFractions(user.Time.AddMilliseconds(width));
                var fittingLabelChars = LabelCharactersFittingForSpanWidth(width);
                var comment = user.Comment;
                if (fittingLabelChars < 9)
                {
                    comment = string.Empty;
                }
                AddAbsoluteThresholdToXChart(t, startTimeInMS, endTimeInMS, comment, backColor, frontColor);
            }
            foreach (var userMark in this.userMarks)
            {
                var backColor = userMark.PresentationBackColor;
                var frontColor = userMark.PresentationColor;

                var width = userMark.Duration;
                var startTimeInMS = TimeStampToSecondsWithFractions(userMark.Time);
                var endTimeInMS = TimeStampToSecondsWithFractions(userMark.Time.AddMilliseconds(width));
                var fittingLabelChars = LabelCharactersFittingForSpanWidth(width);
                var comment = userMark.Comment;
                if (fittingLabelChars < 9)
                {
                    comment = string.Empty;
                }
                AddAbsoluteThresholdToXChart(t, startTimeInMS, endTimeInMS, comment, backColor, frontColor);
            }

            AdaptXChartGridLinesToShowAbsoluteUserMarks(t);
        }

        private void AdaptXChartGridLinesToShowAbsoluteUserMarks(XYChart t)
        {
            // Each stored date becomes a 1 ms zone in the color of its group.
            if (this.markDict != null)
            {
                foreach (var userMarkColor in this.markDict.Keys)
                {
                    var userMarks = this.markDict[userMarkColor];
                    foreach (var mark in userMarks)
                    {
                        AddTimeZoneToXChart(t, mark, userMarkColor);
                    }
                }
            }

        }

        private void AddTimeZoneToXChart(XYChart t, DateTime mark, Color userMarkColor)
        {
            var markTimeInSecs = TimeStampToSecondsWithFractions(mark);
            // The zone is 0.001 chart seconds, which is 1 ms, wide.
            t.xAxis().addZone(markTimeInSecs, markTimeInSecs + 0.001, userMarkColor.ToArgb());
        }

        /// <summary>
        /// Transforms a datetime time stamp into the chart time representation.
        /// </summary>
        /// <param name="time">A date time stamp.</param>
        /// <returns>the total seconds, as seconds with the attached fraction of the date.</returns>
        private double TimeStampToSecondsWithFractions(DateTime time)
        {
            // Chart time counts seconds with fractions, the unit every zone and mark on the x axis
            // uses.
            return Chart.CTime(time);
        }

        private static void AddAbsoluteThresholdToXChart(XYChart t, double startTimeInMS, double endTImeInMS, string comment, Color backColor, Color frontColor)
        {

            // Both bounds are Chart.CTime seconds. With a comment, the start line carries the text
            // rotated 90 degrees, right-aligned, in 7 pt Arial, and the end line has no text;
            // without one, both edges are plain lines.
            t.xAxis().addZone(startTimeInMS, endTImeInMS, backColor.ToArgb());
            if (!String.IsNullOrEmpty(comment))
            {

                var startMark = t.xAxis().addMark(startTimeInMS, frontColor.ToArgb(), comment,
                    "Arial", 7);
                startMark.setLineWidth(1);
                startMark.setAlignment(Chart.Right);
                startMark.setFontAngle(90);

                t.xAxis().addMark(endTImeInMS, frontColor.ToArgb(), string.Empty).setLineWidth(1);
            }
            else
            {
                t.xAxis().addMark(startTimeInMS, frontColor.ToArgb()).setLineWidth(1);
                t.xAxis().addMark(endTImeInMS, frontColor.ToArgb()).setLineWidth(1);
            }


        }

        /// <summary>   
        /// Consumes a possible span in time, estimates the width a label with comment can take and maps that to a number in letters.  
        /// </summary>  
        /// <param name="markWidth">The timespan at hand.</param>  
        /// <returns>The amount of label charaters that could fit.</returns>  
        private int LabelCharactersFittingForSpanWidth(double markWidth)
        {
            // Returns 0 before the first chart exists, so no labels are drawn. Otherwise it scales
            // the plot width by the span's share of the visible window: 1701 px with 120 s visible
            // and an 800 ms span give 1701 x 800 / 120000, about 11, so the label is drawn; with
            // 600 s visible the result is 2 and the label is dropped.
            if (!(winChartViewer1.Chart is XYChart))
            {
                return 0;
            }
            var closeToRightInXAxisCoordinates = winChartViewer1.getValueAtViewPort("x", winChartViewer1.ViewPortLeft + winChartViewer1.ViewPortWidth);
            var closeToLeftInXAxisCoordinates = winChartViewer1.getValueAtViewPort("x", winChartViewer1.ViewPortLeft);

            var msAvailableInWidth = (Chart.NTime(closeToRightInXAxisCoordinates)
                - Chart.NTime(closeToLeftInXAxisCoordinates)).TotalMilliseconds;

            return (int)(plotArea.Width * (markWidth / msAvailableInWidth));
        }


        /// <summary>
        /// Returns the instance name for a key, cached for InstanceNameUpdateRate milliseconds.
        /// </summary>
        /// <param name="key">The instance key.</param>
        /// <param name="annotatedProxyHash">Hash</param>
        /// <returns>The instance name.</returns>
        protected string GetInstanceName(string key, int annotatedProxyHash)
        {

            InstanceNameCacheEntry value = null;

            // A cached label is reused only when the hash matches and it is younger than
            // InstanceNameUpdateRate. An entry stored at 0 ms with the default 2000 ms is returned
            // at 1500 ms but fetched again at 2100 ms, and a different hash refetches at once.
            if (instanceNameCache.TryGetValue(key, out value))
                if (value.annotatedProxyHash == annotatedProxyHash)
                    if ((DateTime.Now - value.now).TotalMilliseconds < this.InstanceNameUpdateRate)
                        return value.label;

            value = new InstanceNameCacheEntry();

            // The new label replaces the cache entry together with its hash and fetch time.
            string newLabel = AdminChecker.GetInstanceName(key, annotatedProxyHash);
            value.annotatedProxyHash = annotatedProxyHash;
            value.label = newLabel;
            value.now = DateTime.Now;
            this.instanceNameCache[key] = value;

            return newLabel;

        }

        private void hScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // Maps the scroll position to the viewport: Value 250,000,000 of 1,000,000,000 gives
            // ViewPortLeft 0.25. This is skipped while the viewer is inside its own
            // ViewPortChanged, where CalibrateScrollBar sets Value, so the two do not feed each
            // other. The redraw is queued on the thread pool.
            if (!winChartViewer1.IsInViewPortChangedEvent)
            {
                winChartViewer1.ViewPortLeft = (double)(hScrollBar1.Value - hScrollBar1.Minimum) / (double)(hScrollBar1.Maximum - hScrollBar1.Minimum);
                bool dummy = ThreadPool.QueueUserWorkItem(PerformChartUpdate);
            }
        }

        private void OnWinChartMouseMovePlotArea(object sender, MouseEventArgs e)
        {
            WinChartViewer viewer = (WinChartViewer)sender;
            // A left-button drag in pointer mode draws a selection. The first mouse move with no
            // button pressed after a drag ends it.
            if (e.Button == MouseButtons.Left)
            {
                if (pointerPB.Checked)
                {
                    if (!SelectionEnabled)
                    {
                        return;
                    }
                    // The drag starts at its first move, but only when selection is enabled, the
                    // context reports a current time, and the start is not later than that time.
                    // Plotting is paused and the prior pause state saved.
                    if (selectionStartPoint == new Point(-1, -1))
                    {
                        Point startPoint = new Point(viewer.PlotAreaMouseX, viewer.PlotAreaMouseY);
                        double startValue = GetValueAtPlotX(startPoint.X);
                        DateTime now = Context.ToDateTime(Context.NowTime);
                        if (now == DateTime.MinValue)
                        {
                            return;
                        }
                        double nowValue = Chart.CTime(now);
                        if (startValue > nowValue)
                        {
                            return;
                        }
                        mWasChecked = pauseButton.Checked;
                        pauseButton.Checked = true;
                        selectionStartPoint = startPoint;
                    }
                    if (selectionStartPoint != new Point(-1, -1))
                    {
                        // The rectangle is drawn on the chart's dynamic layer. updateDisplay runs
                        // only when one was drawn, that is once the drag is at least 10 px wide.
                        if (DrawSelectionRectangle(viewer.Chart as XYChart, selectionStartPoint, new Point(viewer.PlotAreaMouseX, viewer.PlotAreaMouseY)) != null)
                        {
                            viewer.updateDisplay();
                        }
                        return;
                    }
                }
            }
            else if (e.Button == MouseButtons.None)
            {
                // The saved pause state is restored only while the pause button is enabled. The
                // sentinel is reset before the range is stored, and the viewport update is queued
                // on the thread pool.
                if (pointerPB.Checked && selectionStartPoint != new Point(-1, -1))
                {
                    if (pauseButton.Enabled)
                    {
                        pauseButton.Checked = mWasChecked;
                    }
                    Point startPoint = selectionStartPoint;
                    selectionStartPoint = new Point(-1, -1);
                    SetSelectedRange(startPoint, new Point(viewer.PlotAreaMouseX, viewer.PlotAreaMouseY));
                    bool dummy = ThreadPool.QueueUserWorkItem(RefreshAbsoluteChart);
                }
                viewer.updateDisplay();
            }
        }

        protected bool SelectionEnabled
        {
            // When false, left drags in pointer mode draw no selection.
            get { return this.selectionEnabled; }
            set { this.selectionEnabled = value; }
        }

        private void SetSelectedRange(Point startPoint, Point endPoint)
        {
            // The end is clipped to the current time, and the ends are swapped if needed. With now
            // at 200 s, a drag from 105 s back to 100 s stores 100..105, and a drag from 150 s to
            // 250 s stores 150..200.
            double now = Chart.CTime(Context.ToDateTime(Context.NowTime));
            mLastSelectedRangeBegin = GetValueAtPlotX(startPoint.X);
            mLastSelectedRangeEnd = Math.Min(now, GetValueAtPlotX(endPoint.X));
            double begin = mLastSelectedRangeBegin;
            double end = mLastSelectedRangeEnd;
            if (end < begin)
            {
                double swap = begin;
                begin = end;
                end = swap;
            }
            mLastSelectedRangeBegin = begin;
            mLastSelectedRangeEnd = end;
            var args = new TimeRangeEventArgs()
            {
                StartTime = Chart.NTime(begin),
                EndTime = Chart.NTime(end)
            };
            TimeRangeChanged?.Invoke(this, args);
        }

        private void clearSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Menu handler for Clear Selection.
            OnResetTimeSpan();
        }

        private void OnResetTimeSpan()
        {
            // Does nothing when there is no selection. Otherwise it clears the range and any drag
            // start, redraws through a viewport update, and reports the whole time range to
            // TimeRangeChanged listeners.
            if (mLastSelectedRangeBegin == 0.0 && mLastSelectedRangeEnd == 0.0)
            {
                return;
            }
            mLastSelectedRangeBegin = mLastSelectedRangeEnd = 0.0;
            selectionStartPoint = new Point(-1, -1);
            var args = new TimeRangeEventArgs()
            {
                StartTime = DateTime.MinValue,
                EndTime = DateTime.MaxValue
            };
            winChartViewer1.updateViewPort(true, false);
            TimeRangeChanged?.Invoke(this, args);
        }

        private DrawArea DrawSelectionRectangle(XYChart chart, Point startPoint, Point endPoint)
        {
            // Returns null, so no redraw happens, when the drag is under 10 px wide, starts left
            // of the plot, starts after the current time, or ends right of the plot. The ends are
            // put in left-to-right order, and an end past the current time is clipped to it.
            if (Math.Abs(endPoint.X - startPoint.X) < 10)
            {
                return null;
            }
            DrawArea drawArea = chart.initDynamicLayer();
            PlotArea chartPlotArea = chart.getPlotArea();
            if (endPoint.X < startPoint.X)
            {
                Point swap = endPoint;
                endPoint = startPoint;
                startPoint = swap;
            }
            double startValue = GetValueAtPlotX(startPoint.X);
            int startX = chart.getXCoor(startValue);
            if (startX < chartPlotArea.getLeftX())
            {
                return null;
            }
            double now = Chart.CTime(Context.ToDateTime(Context.NowTime));
            if (startValue > now)
            {
                return null;
            }
            double endValue = GetValueAtPlotX(endPoint.X);
            int endX = chart.getXCoor(endValue);
            if (endX > chartPlotArea.getRightX())
            {
                return null;
            }
            if (endValue > now)
            {
                endValue = now;
                endX = chart.getXCoor(endValue);
            }
            drawArea.rect(startX, chartPlotArea.getTopY(), endX, chartPlotArea.getBottomY(), 0, mSelectionColor.ToArgb());
            return drawArea;
        }

        private double GetValueAtPlotX(int x)
        {
            // Maps a plot pixel to an x value through the viewport. With left 55, width 1701,
            // ViewPortLeft 0.2 and ViewPortWidth 0.5, x = 905 gives position 0.2 + 0.5 x 850 /
            // 1701, about 0.45.
            int left = plotArea.Left;
            double viewPortPosition = winChartViewer1.ViewPortLeft + winChartViewer1.ViewPortWidth * (x - left) / plotArea.Width;
            return winChartViewer1.getValueAtViewPort("x", viewPortPosition);
        }

        private void XAxisPointerPB_Click(object sender, EventArgs e)
        {
            // Clicking a mode button only checks it. The CheckedChanged handlers below then
            // uncheck the other two buttons and set the viewer's MouseUsage, so exactly one mode
            // stays checked.
            this.pointerPB.Checked = true;
        }
        private void XAxisZoomInPB_Click(object sender, EventArgs e)
        {
            this.zoomInPB.Checked = true;
        }
        private void XAxisZoomOutPB_Click(object sender, EventArgs e)
        {
            this.zoomOutPB.Checked = true;
        }
        private void pointerPB_CheckedChanged(object sender, EventArgs e)
        {
            // Pointer mode uses the viewer's default mouse usage, and left drags there make
            // selections.
            if (((ToolStripButton)sender).Checked)
            {
                winChartViewer1.MouseUsage = WinChartMouseUsage.Default;
                this.zoomInPB.Checked = false;
                zoomOutPB.Checked = false;
            }
        }
        private void zoomInPB_CheckedChanged(object sender, EventArgs e)
        {
            if (((ToolStripButton)sender).Checked)
            {
                winChartViewer1.MouseUsage = WinChartMouseUsage.ZoomIn;
                this.pointerPB.Checked = false;
                this.zoomOutPB.Checked = false;
            }
        }
        private void zoomOutPB_CheckedChanged(object sender, EventArgs e)
        {
            if (((ToolStripButton)sender).Checked)
            {
                winChartViewer1.MouseUsage = WinChartMouseUsage.ZoomOut;
                this.zoomInPB.Checked = false;
                this.pointerPB.Checked = false;
            }
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            // makeChart writes the current chart in the format given by the chosen file's
            // extension. SessionFileName is the suggested name, and nothing is written when no
            // chart has been built.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "PNG (*.png)|*.png" + "|JPG (*.jpg)|*.jpg" + "|GIF (*.gif)|*.gif" + "|BMP (*.bmp)|*.bmp" + "|SVG (*.svg)|*.svg" + "|PDF (*.pdf)|*.pdf";
            saveFileDialog.FileName = SessionFileName;
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }


            var c = winChartViewer1.Chart;
            if (c == null)
            {
                return;
            }
            bool dummy = c.makeChart(saveFileDialog.FileName);
        }

        public string SessionFileName { get; set; }
        /// <summary>
        /// Set to true by adding, editing or removing marks, and back to false by SetYAxisTitle.
        /// </summary>
        public bool HasModifiedUserMarks { get; private set; }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // These hidden buttons save and load "test.drttl" relative to the current directory,
            // because the extension is replaced.
            SetYAxisTitle("test.txt");
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            SetChartTitle("test.txt");
        }

        private void pauseButton_CheckedChanged(object sender, EventArgs e)
        {
            // Changes are ignored while the button is disabled. Checking it pauses updates through
            // HasSelection; unchecking resumes them and runs an update through SaveUserMarks.
            if (!pauseButton.Enabled)
            {
                return;
            }
            if (pauseButton.Checked)
            {
                HasSelection();
                return;
            }
            SaveUserMarks();
        }

        public void SetGridVisible(bool enabled)
        {
            // A disabled pause button makes pauseButton_CheckedChanged, ClearUserMarks and
            // FitToData leave the paused state alone, and it keeps the full-width reset in
            // UpdateButtonClicked from running.
            pauseButton.Enabled = enabled;
        }

        public void AddTimeZones(IList<DateTime> dates, Color color)
        {
            // Null or empty input does nothing. Dates are added to the set for their color,
            // creating the set on first use, and duplicates are ignored.
            if (dates == null || dates.Count == 0)
                return;

            HashSet<DateTime> toBeAdded;
            if (!this.markDict.TryGetValue(color, out toBeAdded))
            {
                toBeAdded = new HashSet<DateTime>();
                this.markDict[color] = toBeAdded;
            }
            dates.ToList().ForEach(x => toBeAdded.Add(x));
            UpdateFullChart();
        }

        public void RemoveTimeZones(IList<DateTime> dates, Color color)
        {
            if (dates == null || dates.Count == 0)
                return;
            if (this.markDict != null)
            {
                if (!this.markDict.TryGetValue(color, out var toBeRemoved))
                {
                    return;
                }
                // When dates.Count equals the size of the color's set, the whole set is cleared
                // rather than removing dates one by one. The chart is redrawn on this thread only
                // while batch updating or paused; otherwise no redraw is requested here.
                if (dates.Count == toBeRemoved.Count)
                    toBeRemoved.Clear();
                else
                {
                    dates.ToList().ForEach(x => toBeRemoved.Remove(x));
                }
            }
            if (isBatchUpdating || mUpdatesPaused)
            {
                UpdateFullChart(this.winChartViewer1);
            }


        }

        private void ClearViewToDefault(object sender, EventArgs e)
        {
            // Reset Zoom handler: the viewport returns to the full range and the chart is redrawn.
            this.winChartViewer1.ViewPortLeft = 0.0;
            this.winChartViewer1.ViewPortWidth = 1.0;
            this.winChartViewer1.updateViewPort(true, true);
        }

        private void ClearAllMarks(object sender, EventArgs e)
        {
            // Only userMarks are cleared; userEvents stay.
            userMarks.Clear();
            HasModifiedUserMarks = true;
            winChartViewer1.updateViewPort(true, false);
        }

        private void ClearMark(object sender, EventArgs e)
        {
            // Removes only userMarks that span the time under the click point; events are not
            // searched.
            Point p = GetClickPoint(sender);
            GetProxyAbsoluteMarks(p, false).
                ForEach(mark => userMarks.Remove(mark));
            HasModifiedUserMarks = true;
            UpdateFullChart();
        }

        private void AddMarkToMouseUsageDLine(object sender, EventArgs e)
        {
            // From the menu, the menu's location in client coordinates minus the filter panel and
            // splitter widths gives the chart x.
            Point p = new Point(winChartViewer1.ChartMouseX, winChartViewer1.ChartMouseY);

            int selectedX = p.X;
            if (sender is ToolStripItem mnu)
            {
                p = this.PointToClient(mnu.Owner.Location);
                var horizontalOffset = splitContainerDataFilter.SplitterDistance
                    + splitContainerDataFilter.SplitterWidth;
                selectedX = p.X - horizontalOffset;

            }

            double seconds = this.GetValueAtPlotX(selectedX);

            bool isSelectedAreaTimestamp = false;
            if (this.mLastSelectedRangeBegin > 0 || this.mLastSelectedRangeEnd > 0)
            {
                // A click inside the selection places the mark at the selection start, with the
                // selection length as its duration: 100.0 to 102.5 s gives 2500 ms. Other clicks
                // get 800 ms.
                if (seconds >= this.mLastSelectedRangeBegin && seconds <= this.mLastSelectedRangeEnd)
                {
                    seconds = this.mLastSelectedRangeBegin;
                    isSelectedAreaTimestamp = true;
                }
            }

            DateTime markTime = Chart.NTime(seconds);

            if (markTime == DateTime.MinValue)
                return;

            double markTimeSpan = 800.0;
            if (isSelectedAreaTimestamp)
            {
                markTimeSpan = (this.mLastSelectedRangeEnd - this.mLastSelectedRangeBegin) * 1000;
            }
            // The mark is added before the dialog opens, so it stays even when the dialog is
            // cancelled; only OK triggers a redraw.
            UserMark mark = this.AddUserMark(string.Empty, markTime, markTimeSpan);

            var dialogResult = ShowMarkDialog(mark, p);
            HasModifiedUserMarks = true;
            if (dialogResult == DialogResult.OK)
            {
                this.UpdateFullChart();
            }
        }

        private void EditMark(object sender, EventArgs e)
        {

            bool hasChanged = false;
            Point p = new Point(winChartViewer1.ChartMouseX, winChartViewer1.ChartMouseY);
            if (sender is ToolStripItem mnu)
            {
                p = this.PointToClient(mnu.Owner.Location);

            }
            // Opens the dialog for each mark or event under the point, userEvents first, and stops
            // at the first dialog that does not return OK.
            foreach (var mark in this.GetProxyAbsoluteMarks(p, true))
            {
                var dialogResult = ShowMarkDialog(mark, p);

                if (dialogResult != DialogResult.OK) break;

                hasChanged = true;

            }
            HasModifiedUserMarks = true;
            if (hasChanged)
                UpdateFullChart();
        }

        private Point GetClickPoint(object sender)
        {
            // A menu item's owner location, or the context menu's location, is converted to client
            // coordinates; otherwise the chart mouse position is used. The result is shifted 3 px
            // to the left.
            var point = new Point(winChartViewer1.ChartMouseX, winChartViewer1.ChartMouseY);
            if (sender is ToolStripItem mnu)
            {
                point = this.PointToClient(mnu.Owner.Location);
            }
            else if (sender is ContextMenuStrip cms)
            {
                point = this.PointToClient(cms.Location);
            }
            return new Point(point.X - 3, point.Y);
        }

        private List<UserMark> GetProxyAbsoluteMarks(Point point, bool all = false)
        {
            // Converts the point to plot x by subtracting the filter panel and splitter widths. A
            // mark matches when the time lies in [Time, Time + Duration]. With all set to true,
            // userEvents are searched too, before userMarks.
            int selectedX = point.X - splitContainerDataFilter.SplitterDistance - splitContainerDataFilter.SplitterWidth;

            var timeStamp = Chart.NTime(GetValueAtPlotX(selectedX));

            List<UserMark> retList = new List<UserMark>();

            List<UserMark> source = new List<UserMark>();
            if (all)
            {
                source.AddRange(this.userEvents);
            }
            source.AddRange(this.userMarks);

            foreach (var mark in source)
            {
                if (mark.Time <= timeStamp)
                    if (timeStamp <= mark.Time.AddMilliseconds(mark.Duration))
                    {
                        retList.Add(mark);
                    }
            }

            return retList;
        }

        public DialogResult ShowMarkDialog(UserMark mark, Point p)
        {

            // The dialog shows the start in milliseconds after AttachTime: attached at 12:00:00
            // with a mark at 12:00:05.250 gives 5250. On OK the time is rebuilt from that offset,
            // and the colors are shown with alpha 255 but stored back with alpha 0.
            var now = this.Context.ToDateTime(this.Context.AttachTime);
            var dialogChild = new TimeLineMarkDialog()
            {
                StartTime = (mark.Time - now).TotalMilliseconds,
                Duration = mark.Duration,
                Comment = mark.Comment,
                StartPosition = FormStartPosition.Manual,
                Location = p,
                BackColor = Color.FromArgb(255, mark.PresentationBackColor),
                ForeColor = Color.FromArgb(255, mark.PresentationColor),
            };

            DialogResult result = dialogChild.ShowDialog();
            if (result == DialogResult.OK)
            {
                mark.Time = now.AddMilliseconds(dialogChild.StartTime);
                mark.Duration = dialogChild.Duration;
                mark.Comment = dialogChild.Comment;
                mark.PresentationBackColor
                    = Color.FromArgb(0, dialogChild.BackColor);
                mark.PresentationColor
                    = Color.FromArgb(0, dialogChild.ForeColor);

            }
            return result;
        }

        public void ClearUserMarks()
        {
            // Checks the pause button, which pauses updates through pauseButton_CheckedChanged;
            // nothing happens while the button is disabled.
            UiHelper.InvokeSynchronously(this, () =>
            {
                if (pauseButton.Enabled)
                {
                    pauseButton.Checked = true;
                }
            });
        }

        public void FitToData()
        {
            // Unchecks the pause button, which resumes updates through pauseButton_CheckedChanged;
            // nothing happens while the button is disabled.
            UiHelper.InvokeSynchronously(this, () =>
            {
                if (pauseButton.Enabled)
                {
                    pauseButton.Checked = false;
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The timer is unhooked and disposed first, so no tick runs against a disposed
                // control. Any exception during disposal is swallowed.
                if (this.timer != null)
                {
                    this.timer.Tick -= new EventHandler(OnTimerTick);
                    this.timer?.Dispose();
                    this.timer = null;
                }
                if (disposing && (this.components != null))
                {
                    this.components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch
            {

            }
        }

        private void TickTask(object param)
        {
            var process = param as Process;
            // Runs until shutdown, process exit or disposal of the control, calling CollectSample
            // and then sleeping UpdateRate ms. ThreadAbortException, raised when AttachedProcess
            // replaces the thread, ends the loop; other exceptions are ignored.
            while (!RtaConnector.IsShuttingDown && process != null && !process.HasExited)
            {
                try
                {
                    if (this.IsDisposed) break;

                    CollectSample();

                    Thread.Sleep(UpdateRate);

                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception)
                {
                }
            }

        }

        /// <summary>
        /// Parameterless form of CalibrateScrollBar for UiHelper.InvokeSynchronously.
        /// </summary>
        void CalibrateScrollBarAction() => CalibrateScrollBar(winChartViewer1);

        private void PerformChartUpdate(object param)
        {

            // Thread-pool item queued by the scroll bar; the viewport update raises
            // ViewPortChanged, which rebuilds the chart. Exceptions are ignored.
            try
            {
                winChartViewer1.updateViewPort(true, false);
            }
            catch (Exception)
            {
            }
        }

        private void RefreshAbsoluteChart(object param)
        {
            // Thread-pool item queued when a drag selection ends, so the stored range appears on
            // the rebuilt chart.
            try
            {
                winChartViewer1.updateViewPort(true, false);
            }
            catch
            {
            }
        }

        private void RefreshUserMarks(object param)
        {
            // Thread-pool item for UpdateFullChart(); any exception while building the chart is
            // ignored.
            try
            {
                UpdateFullChart(winChartViewer1);
            }
            catch (Exception)
            {


            }

        }

        /// <summary>
        /// Designer layout. The scroll bar's Maximum of 1,000,000,000 gives CalibrateScrollBar fine
        /// steps for mapping the 0 to 1 viewport, the two test buttons are hidden, and the timer
        /// starts enabled at 250 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitContainerDataFilter = new System.Windows.Forms.SplitContainer();
            this.panelDataFilter = new System.Windows.Forms.Panel();
            this.panelChart = new System.Windows.Forms.Panel();
            this.winChartViewer1 = new ChartDirector.WinChartViewer();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resetZoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sepaMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.clearSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sepaMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.clearMarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllMarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sepaMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.addMarkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.pointerPB = new System.Windows.Forms.ToolStripButton();
            this.zoomInPB = new System.Windows.Forms.ToolStripButton();
            this.zoomOutPB = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exportButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.pauseButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.virtualTreeEx1 = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
            this.columnCheckbox = new Infralution.Controls.VirtualTree.Column();
            this.columnName = new Infralution.Controls.VirtualTree.Column();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerDataFilter)).BeginInit();
            this.splitContainerDataFilter.Panel1.SuspendLayout();
            this.splitContainerDataFilter.Panel2.SuspendLayout();
            this.splitContainerDataFilter.SuspendLayout();
            this.panelChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeEx1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainerDataFilter);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.hScrollBar1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1900, 226);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(1900, 251);
            this.toolStripContainer1.TabIndex = 30;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // splitContainerDataFilter
            // 
            this.splitContainerDataFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerDataFilter.Location = new System.Drawing.Point(0, 0);
            this.splitContainerDataFilter.Name = "splitContainerDataFilter";
            // 
            // splitContainerDataFilter.Panel1
            // 
            this.splitContainerDataFilter.Panel1.Controls.Add(this.panelDataFilter);
            this.splitContainerDataFilter.Panel1MinSize = 80;
            // 
            // splitContainerDataFilter.Panel2
            // 
            this.splitContainerDataFilter.Panel2.Controls.Add(this.panelChart);
            this.splitContainerDataFilter.Size = new System.Drawing.Size(1900, 210);
            this.splitContainerDataFilter.SplitterDistance = 110;
            this.splitContainerDataFilter.TabIndex = 28;
            // 
            // panelDataFilter
            // 
            this.panelDataFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDataFilter.Location = new System.Drawing.Point(0, 0);
            this.panelDataFilter.Name = "panelDataFilter";
            this.panelDataFilter.Size = new System.Drawing.Size(110, 210);
            this.panelDataFilter.TabIndex = 0;
            // 
            // panelChart
            // 
            this.panelChart.BackColor = System.Drawing.Color.White;
            this.panelChart.Controls.Add(this.winChartViewer1);
            this.panelChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChart.Location = new System.Drawing.Point(0, 0);
            this.panelChart.Name = "panelChart";
            this.panelChart.Size = new System.Drawing.Size(1786, 210);
            this.panelChart.TabIndex = 28;
            // 
            // winChartViewer1
            // 
            this.winChartViewer1.ContextMenuStrip = this.contextMenuStrip1;
            this.winChartViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.winChartViewer1.Location = new System.Drawing.Point(0, 0);
            this.winChartViewer1.Name = "winChartViewer1";
            this.winChartViewer1.Size = new System.Drawing.Size(1786, 210);
            this.winChartViewer1.TabIndex = 27;
            this.winChartViewer1.TabStop = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetZoomMenuItem,
            this.sepaMenuItem1,
            this.clearSelectionToolStripMenuItem,
            this.sepaMenuItem2,
            this.clearMarkToolStripMenuItem,
            this.clearAllMarksToolStripMenuItem,
            this.sepaMenuItem3,
            this.addMarkMenuItem,
            this.editMarkToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(170, 176);
            // 
            // resetZoomMenuItem
            // 
            this.resetZoomMenuItem.Name = "resetZoomMenuItem";
            this.resetZoomMenuItem.Size = new System.Drawing.Size(169, 22);
            this.resetZoomMenuItem.Text = "Reset Zoom";
            this.resetZoomMenuItem.Click += new System.EventHandler(this.ClearViewToDefault);
            // 
            // sepaMenuItem1
            // 
            this.sepaMenuItem1.Name = "sepaMenuItem1";
            this.sepaMenuItem1.Size = new System.Drawing.Size(166, 6);
            // 
            // clearSelectionToolStripMenuItem
            // 
            this.clearSelectionToolStripMenuItem.Image = ImageResources.RTA_4_6_ClearSelection;
            this.clearSelectionToolStripMenuItem.Name = "clearSelectionToolStripMenuItem";
            this.clearSelectionToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.clearSelectionToolStripMenuItem.Text = "Clear Selection";
            this.clearSelectionToolStripMenuItem.Click += new System.EventHandler(this.clearSelectionToolStripMenuItem_Click);
            // 
            // sepaMenuItem2
            // 
            this.sepaMenuItem2.Name = "sepaMenuItem2";
            this.sepaMenuItem2.Size = new System.Drawing.Size(166, 6);
            // 
            // clearMarkToolStripMenuItem
            // 
            this.clearMarkToolStripMenuItem.Name = "clearMarkToolStripMenuItem";
            this.clearMarkToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.clearMarkToolStripMenuItem.Text = "Remove Mark";
            this.clearMarkToolStripMenuItem.Click += new System.EventHandler(this.ClearMark);
            // 
            // clearAllMarksToolStripMenuItem
            // 
            this.clearAllMarksToolStripMenuItem.Name = "clearAllMarksToolStripMenuItem";
            this.clearAllMarksToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.clearAllMarksToolStripMenuItem.Text = "Remove All Marks";
            this.clearAllMarksToolStripMenuItem.Click += new System.EventHandler(this.ClearAllMarks);
            // 
            // sepaMenuItem3
            // 
            this.sepaMenuItem3.Name = "sepaMenuItem3";
            this.sepaMenuItem3.Size = new System.Drawing.Size(166, 6);
            // 
            // addMarkMenuItem
            // 
            this.addMarkMenuItem.Name = "addMarkMenuItem";
            this.addMarkMenuItem.Size = new System.Drawing.Size(169, 22);
            this.addMarkMenuItem.Text = "Add Mark";
            this.addMarkMenuItem.Click += new System.EventHandler(this.AddMarkToMouseUsageDLine);
            // 
            // editMarkToolStripMenuItem
            // 
            this.editMarkToolStripMenuItem.Name = "editMarkToolStripMenuItem";
            this.editMarkToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.editMarkToolStripMenuItem.Text = "Edit Mark";
            this.editMarkToolStripMenuItem.Click += new System.EventHandler(this.EditMark);
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.BackColor = System.Drawing.Color.White;
            this.hScrollBar1.Cursor = System.Windows.Forms.Cursors.Default;
            this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hScrollBar1.Location = new System.Drawing.Point(0, 210);
            this.hScrollBar1.Maximum = 1000000000;
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(1900, 16);
            this.hScrollBar1.TabIndex = 5;
            this.hScrollBar1.ValueChanged += new System.EventHandler(this.hScrollBar1_ValueChanged);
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
            this.toolStripSeparator3,
            this.pauseButton,
            this.toolStripButton1,
            this.toolStripButton2});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(164, 25);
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
            this.pointerPB.CheckedChanged += new System.EventHandler(this.pointerPB_CheckedChanged);
            this.pointerPB.Click += new System.EventHandler(this.XAxisPointerPB_Click);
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
            this.zoomInPB.Click += new System.EventHandler(this.XAxisZoomInPB_Click);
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
            this.zoomOutPB.Click += new System.EventHandler(this.XAxisZoomOutPB_Click);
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
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // pauseButton
            // 
            this.pauseButton.CheckOnClick = true;
            this.pauseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pauseButton.Image = ImageResources.RTA_4_6_Pause;
            this.pauseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pauseButton.Margin = new System.Windows.Forms.Padding(15, 1, 0, 2);
            this.pauseButton.Name = "pauseButton";
            this.pauseButton.Size = new System.Drawing.Size(23, 22);
            this.pauseButton.Text = "Pause";
            this.pauseButton.CheckedChanged += new System.EventHandler(this.pauseButton_CheckedChanged);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "testSaveButton";
            this.toolStripButton1.Visible = false;
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "testLoadButton";
            this.toolStripButton2.Visible = false;
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 250;
            // 
            // virtualTreeEx1
            // 
            this.virtualTreeEx1.AllowAutoScrollMainColumn = true;
            this.virtualTreeEx1.CellDataHandler = null;
            this.virtualTreeEx1.ColumnCustomizeFormTitle = "Customize Columns";
            this.virtualTreeEx1.Columns.Add(this.columnCheckbox);
            this.virtualTreeEx1.Columns.Add(this.columnName);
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
            this.virtualTreeEx1.PrefixColumn = this.columnCheckbox;
            this.virtualTreeEx1.RowEvenStyleBackup = null;
            this.virtualTreeEx1.RowOddStyleBackup = null;
            this.virtualTreeEx1.RowSelectedStyle.BorderColor = System.Drawing.Color.White;
            this.virtualTreeEx1.RowSelectedStyle.GradientColor = System.Drawing.Color.White;
            this.virtualTreeEx1.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.FromArgb(0, 228, 228, 228);
            this.virtualTreeEx1.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.FullRow;
            this.virtualTreeEx1.ShowIndentIndication = false;
            this.virtualTreeEx1.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Vista;
            this.virtualTreeEx1.TabIndex = 0;
            this.virtualTreeEx1.UseHierachicSelection = false;
            // 
            // columnCheckbox
            // 
            this.columnCheckbox.Caption = null;
            this.columnCheckbox.MinWidth = 20;
            this.columnCheckbox.Name = "columnCheckbox";
            this.columnCheckbox.Width = 20;
            // 
            // columnName
            // 
            this.columnName.AutoSizePolicy = Infralution.Controls.VirtualTree.ColumnAutoSizePolicy.AutoSize;
            this.columnName.Caption = null;
            this.columnName.Name = "columnName";
            this.columnName.Sortable = false;
            // 
            // RealTimeChartControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "RealTimeChartControl";
            this.Size = new System.Drawing.Size(1900, 251);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainerDataFilter.Panel1.ResumeLayout(false);
            this.splitContainerDataFilter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerDataFilter)).EndInit();
            this.splitContainerDataFilter.ResumeLayout(false);
            this.panelChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeEx1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Cache entry for GetInstanceName: the fetch time, the hash it was fetched with, and the
        /// label returned.
        /// </summary>
        private sealed class InstanceNameCacheEntry
        {
            public DateTime now;
            public int annotatedProxyHash;
            public string label;
        }
    }
}
