/*
 * Hosts the analysis views as a WinForms user control and holds the session state they share:
 * options, the connector, timers, progress data and maps from numeric ids to function, locator and
 * call-tree entries. Zoom is one factor, PercentageZoom. Ctrl+wheel, the zoom buttons and the
 * track bar all change it, each path refreshes the label and pushes the value to the result view,
 * and the track bar is kept in step with it. Changing the application type replaces the result
 * view and, when needed, the timeline page. Unsaved work shows as a single trailing "*" on Text.
 * Construction queues connector setup on the thread pool, so the connector is not ready when the
 * constructor returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;

using Pelreza.Common;
using Pelreza.Shared.Deobfuscation;

using Forms = Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis {

    internal sealed partial class AnalysisControl : UserControl, IAnalysisContext, IProgressContext, INotifyPropertyChanged, IAnalyzerCommands, IRtaConnectorClient, IRtaConnectorClientBase, IRefreshable {


        private string snapshotToLoadGuid;
        private Pelreza.Shared.Deobfuscation.IDeobfuscation obfuscatorTool;
        private static double baseZoomLevel;
        /// <summary>
        /// Static, so it is shared by every instance. The constructor fills it once, from the
        /// folder of the assembly that holds Program.
        /// </summary>
        private static string executableDirectory;

        private Options activeOptions;
        private UserControl activeApplicationView;
        private Forms.ApplicationTypes currentApplicationTypes;
        private bool hasUnsavedChanges;
        private bool isLoaded;
        private bool isBusy;
        private bool isDragging;
        private double cpuTotal;
        private double cpuLoad;
        private double gcLoad;
        private int processedCount;
        private int totalCount;

        private System.Timers.Timer refreshTimer;
        private System.Timers.Timer autoSaveTimer;
        private int selectedIndex;

        private SyncTimePair synchroPair;
        public event System.EventHandler SynchroTimeChanged;
        private RtaTraceJobCreatorControl traceJobCreator;
        private Forms.IJobDispatcher dispatcher;
        private IToolStripHost controller = null;
        private IAnalyzerView2 resultView;
        private RtaConnector connectorInstance;
        private string zipPath;
        private ITimelineControl timelineView;

        private long startTicks;
        private System.Diagnostics.Process runningProcess;
        private long loadedBytes;
        private long totalBytes;
        private long elapsedTicks;
        private CommonTools commonTools;
        private bool isCompareMode = false;
        private Options pendingOptions;

        private readonly UserEventMarksProvider userMarksProvider;
        private ILicenseManager licenseManager;
        private readonly DateTime createdAt;
        private static string appDataFolder;
        private bool isUpdatingLayout = false;
        private WeifenLuo.WinFormsUI.Docking.DockState dockState;
        private static bool isFirstRun = false;
        private bool isNoDelMode = false;

        private object lastSelectedItem;
        private bool isSynchronized = false;
        private string lastSearchText;
        private string statusMessage = null;
        private bool isRefreshPending = false;
        private ThreadSummaryNode2 pendingRequest;
        private SelectionState currentSelection = null;
        private string lastFilePath = null;
        private bool isExporting = false;
        private int pageIndex = 0;
        private IList<Forms.AsyncTasktEventInfo> asyncTaskEvents;

        private Dictionary<int, ThreadTraceLoader.InstrumentationSite> sitesByIndex;

        private int hoverRow;
        private string snapshotToLoadGuid2;
        private bool isAutoScroll;
        private string compareFilePath;
        private string activeFilter;
        private bool isZoomAnimating;
        private string exportPath;
        private Forms.TraceJob activeTraceJob;

        private IContainer components;
        private Panel contentPanel;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel recordsLabel;
        private ToolStripStatusLabel memoryLabel;
        private ToolStripStatusLabel timeLabel;
        private ToolStripStatusLabel eventLabel;
        private ToolStripStatusLabel threadLabel;
        private ToolStripStatusLabel samplesLabel;
        private ToolStripStatusLabel cpuLabel;
        private ToolStripStatusLabel gcLabel;
        private ToolStripStatusLabel exceptionLabel;
        private ToolStripStatusLabel jitLabel;
        private Panel toolbarPanel;
        private ToolTip zoomToolTip;
        private ToolTip helpToolTip;
        private StyledTabControl timelineLayout;
        private BufferedStatusStrip navigationState;
        private TrackBar zoomTrackBar;
        private Label zoomLabel;
        private ToolStripStatusLabel progressLabel;
        private ToolStripStatusLabel progressPercentLabel;
        private ToolStripStatusLabel progressTextLabel;
        private ToolStripProgressBar progressBar;
        private ToolStripStatusLabel progressEtaLabel;
        private ToolStripStatusLabel progressSpeedLabel;
        private PropertyChangedEventHandler propertyChangedHandlers;
        private Panel mainPanel;

        /// <summary>
        /// Binds the native ntdll routine that resumes the threads of a suspended process, given a
        /// handle to that process.
        /// </summary>
        [DllImport("ntdll.dll", EntryPoint = "NtResumeProcess")]
        private static extern IntPtr NtResumeProcess(IntPtr processHandle);

        /// <summary>
        /// 1.0 means 100%. The zoom buttons and Ctrl+wheel clamp it to the range 0.5 to 2.0; the
        /// setter itself does no clamping.
        /// </summary>
        private double percentageZoom = 1d;
        private object chartSyncObject = new object();
        /// <summary>
        /// Any entry here is enough for HasCompareFunction to report true in Performance or Memory
        /// mode.
        /// </summary>
        private readonly Dictionary<string, byte[]> blobCache = new Dictionary<string, byte[]>();
        private DateTime loadStartedAt = DateTime.Now;
        private DateTime lastProgressTime = DateTime.MinValue;
        private DateTime lastStatusTime = DateTime.MinValue;
        private ProgressIndicatorSupport progressIndicator = new ProgressIndicatorSupport();
        private IList<RtaProgressInfo> progressInfos = new List<RtaProgressInfo>();

        private readonly Dictionary<long, FunctionInfo> functionInfoMap = new Dictionary<long, FunctionInfo>();

        private readonly Dictionary<long, LocatorInfo> locatorInfoMap = new Dictionary<long, LocatorInfo>();
        private Dictionary<long, LocatorInfo> pendingLocatorInfos = new Dictionary<long, LocatorInfo>();

        private readonly Dictionary<long, long> functionIdMap = new Dictionary<long, long>();
        private readonly Dictionary<long, long> moduleIdMap = new Dictionary<long, long>();

        private Dictionary<uint, Forms.SiteInfo> siteInfos = new Dictionary<uint, Forms.SiteInfo>();
        private readonly List<string> pendingLines = new List<string>();

        private DateTime lastJobTime = DateTime.MinValue;
        private System.Timers.Timer updateTimer = new System.Timers.Timer();

        private Dictionary<string, FunctionInfo> nativeFunctionMap = new Dictionary<string, FunctionInfo>();
        private HashSet<long> visibleFunctionIds;
        private Dictionary<long, CallTreeNode2> callTreeNodes = new Dictionary<long, CallTreeNode2>();

        private DateTime lastRefreshTime = DateTime.MinValue;

        private readonly Dictionary<string, bool> knownModules = new Dictionary<string, bool>();


        private OnlineInfos onlineInfos;


        /// <summary>
        /// The "/nodel" test is a substring match on the whole command line, so any argument that
        /// contains that text turns on isNoDelMode.
        /// </summary>
        public AnalysisControl(Options options = null)
        {
            if (Environment.CommandLine.Contains("/nodel"))
            {
                isNoDelMode = true;
            }
            this.Options = options;
            if (executableDirectory == null)
            {
                executableDirectory
                    = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            }
            // Removing the handler before adding it keeps at most one OnHostClosing subscription
            // for this instance, even if this code runs again.
            Application.ApplicationExit -= OnHostClosing;
            Application.ApplicationExit += OnHostClosing;
            CommonTools = new CommonTools(this);
            // InitializeConnector runs later on a pool thread. The bool result of queuing the work
            // item is stored but never checked.
            bool x = System.Threading.ThreadPool.QueueUserWorkItem(InitializeConnector);

            userMarksProvider = new UserEventMarksProvider();
        }

        public double PercentageZoom
        {
            get
            {
                return percentageZoom;
            }
            set
            {
                percentageZoom = value;
            }
        }

        public string SnapshotToLoadGuid {
            get {
                return snapshotToLoadGuid;
            }
            internal set {
                snapshotToLoadGuid = value;
            }
        }

        /// <summary>
        /// Setting the tool copies it into each FunctionInfo in FunctionInfoMap. The ToList
        /// snapshot means the loop walks a copy of the values, not the live collection.
        /// UpdateZoomDisplay then re-applies the current zoom to the result view.
        /// </summary>
        public IDeobfuscation ObfuscatorTool {
            get {
                return obfuscatorTool;
            }
            set {
                obfuscatorTool = value;
                foreach (FunctionInfo info in FunctionInfoMap.Values.ToList()) {
                    info.ObfuscatorTool = obfuscatorTool;
                }
                UpdateZoomDisplay();
            }
        }

        /// <summary>
        /// Without Ctrl held, the base class handles the wheel as usual. With Ctrl, a negative
        /// Delta (wheel turned toward the user) zooms out and any other value zooms in, one 0.1
        /// step per event.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Control) == 0)
            {
                base.OnMouseWheel(e);
                return;
            }
            if (e.Delta < 0)
            {
                ZoomOut(null, null);
                return;
            }
            ZoomIn(null, null);
        }

        /// <summary>
        /// Steps down by 0.1 with a floor of 0.5. For example, 0.55 becomes 0.45 and is then
        /// clamped to 0.5.
        /// </summary>
        private void ZoomOut(object sender, EventArgs e)
        {
            this.PercentageZoom -= 0.1;
            this.PercentageZoom = Math.Max(0.5, this.PercentageZoom);
            UpdateZoomDisplay();
            SyncZoomTrackBar();
        }

        /// <summary>
        /// Steps up by 0.1 with a ceiling of 2.0. For example, 1.95 becomes 2.05 and is then
        /// clamped to 2.0.
        /// </summary>
        private void ZoomIn(object sender, EventArgs e) {
            PercentageZoom += 0.1;
            PercentageZoom = Math.Min(2.0, PercentageZoom);
            UpdateZoomDisplay();
            SyncZoomTrackBar();
        }

        /// <summary>
        /// Maps the zoom factor onto a 0–100 track where 50 means 100%. Below 1.0 the formula is x
        /// = 100z − 50, so 0.8 gives 30 and 0.5 gives 0. From 1.0 up it is x = 50 + 50(z − 1), so
        /// 1.5 gives 75 and 2.0 gives 100.
        /// </summary>
        void SyncZoomTrackBar() {
            if (this.zoomTrackBar.Maximum != 100) {
                this.zoomTrackBar.Maximum = 100;
            }
            
            double x = 0;
            double p = this.PercentageZoom;
            if (this.PercentageZoom < 1.0) {
                x = 100 * this.PercentageZoom - 50;
            } else {
                x = 50 + (100 * this.PercentageZoom - 100) / 100 * 50;
            }
            // The ValueChanged handler is detached while Value is set, so that OnZoomTrackChanged
            // does not read back the truncated integer and overwrite the exact zoom factor. The
            // (int) cast truncates, so a factor such as 0.7999 lands on 29.
            this.zoomTrackBar.ValueChanged -= this.OnZoomTrackChanged;
            this.zoomTrackBar.Value = (int)x;
            this.zoomTrackBar.ValueChanged += this.OnZoomTrackChanged;
        }

        /// <summary>
        /// The inverse of SyncZoomTrackBar. Below 50 the factor is (50 + x)/100, so 30 gives 0.8.
        /// From 50 up it is (100 + (x − 50)·2)/100, so 75 gives 1.5. The track bar is not re-synced
        /// here because it is already the source of the value.
        /// </summary>
        private void OnZoomTrackChanged(object sender, EventArgs e) {
            double x = this.zoomTrackBar.Value;
            if (x < 50) {
                this.PercentageZoom = (50 + x) / 100.0;
            } else {
                this.PercentageZoom = (100 + (x - 50) / 50 * 100) / 100.0;
            }
            UpdateZoomDisplay();
        }

        void UpdateZoomDisplay() {
            // N0 rounds to a whole percent, so a factor of 1.5 shows as "150%".
            this.zoomLabel.Text = (PercentageZoom * 100.0).ToString("N0") + "%";
            ApplyZoom();
        }

        private void ApplyZoom() {
            this.ApplyZoom(PercentageZoom);
        }

        /// <summary>
        /// Does nothing when there is no result view yet. Any exception the view throws is
        /// swallowed, so a failed zoom never escapes into the mouse, button or track-bar handler
        /// that started it.
        /// </summary>
        private void ApplyZoom(double zoom)
        {
            try
            {
                IAnalyzerView2 resultControl = ResultControl;
                if (resultControl != null)
                {
                    resultControl.SetZoom(zoom);
                }
            }
            catch
            {
            }
        }

        internal void ForwardCellData(Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            CommonTools.ForwardCellData(e);
        }

        /// <summary>
        /// Every row starts with no special binding. Only FunctionRowItem rows that have at least
        /// one child get the light-gray binding. Its height scales with zoom: a 15-pixel font at
        /// zoom 1.2 gives 4 + 18 = 22. Any failure leaves the row with the binding it has at that
        /// point.
        /// </summary>
        private void HandleGetBinding(object sender, Infralution.Controls.VirtualTree.GetBindingEventArgs e)
        {
            try
            {
                e.RowBinding = null;
                if (e.Row.Item is FunctionRowItem)
                {
                    IList chiildItems = e.Row.ChildItems;
                    if (chiildItems != null && chiildItems.Count >= 1)
                    {
                        double height = 4 + Options.PresentationFont.Height * PercentageZoom;
                        e.RowBinding = (Infralution.Controls.VirtualTree.RowBinding)CommonTools.LightGrayBinding;
                        e.RowBinding.Height = (int)height;
                    }
                }
            }
            catch
            {

            }
        }

        internal void LoadObfuscationMap(string cmdlineFile)
        {
            this.ObfuscatorTool = Pelreza.Shared.Deobfuscation.Deobfuscator.Create(new FileInfo(cmdlineFile));
        }

        

        private SyncTimePair SynchroTimePair { get => synchroPair; set => synchroPair = value; }

        /// <summary>
        /// Resolves to the parent control when one has been assigned, and to this instance
        /// otherwise.
        /// </summary>
        public AnalysisControl This {
            get { return parentView ?? this;  }
            set { parentView = value; }
        }
        private AnalysisControl parentView;

        public object ChartSyncObject { get => this.chartSyncObject; }

        /// <summary>
        /// Comparison applies only when Performance or Memory is among the application-type flags.
        /// Inside those modes, any one source is enough: a cached blob, a compare file path, or a
        /// non-empty ZipFileName.
        /// </summary>
        public bool HasCompareFunction
        {
            get
            {
                if ((Options.ApplicationTypes & (Forms.ApplicationTypes.Performance | Forms.ApplicationTypes.Memory)) > 0)
                {
                    if (blobCache.Any())
                    {
                        return true;
                    }

                    if (!string.IsNullOrEmpty(compareFilePath))
                    {
                        return true;
                    }

                    return !string.IsNullOrEmpty(ZipFileName);
                }
                return false;
            }
        }

        public RtaTraceJobCreatorControl TraceJobControl {
            get { return traceJobCreator; }
            set { traceJobCreator = value; }
        }

        public Forms.IJobDispatcher JobDispatcher
        {
            get { return dispatcher; }
            set { dispatcher = value; }
        }

        internal IToolStripHost UiController {
            get { return controller; }
            set { controller = value; }
        }


        public IAnalyzerView2 ResultControl
        {
            get { return resultView; }
            private set { resultView = value; }
        }

        public ProgressIndicatorSupport ProgressIndicator {
            get { return progressIndicator; }
            set { progressIndicator = value; }
        }

        private Forms.ApplicationTypes ApplicationTypes {
            get { return currentApplicationTypes; }
            // Setting the current value again returns at once, so neither the view nor Options is
            // touched.
            set {
                if (value == currentApplicationTypes)
                {
                    return;
                }

                // Options is updated first because the factory calls below read the type from
                // Options.ApplicationTypes, not from value.
                this.Options.ApplicationTypes = value;
                UserControl userControl = ApplicationViewFactory.CreateView(this.Options.ApplicationTypes, this);
                userControl.Dock = DockStyle.Fill;

                // The timeline page is rebuilt only when none exists or its type differs. The old
                // page is disposed, and the new one is handed to the trace-job context so that
                // context points at the live timeline.
                if (TimelineControl == null || TimelineControl.ApplicationType != Options.ApplicationTypes) {
                    ((UserControl)TimelineControl)?.Dispose();
                    TimelineControl = ApplicationViewFactory.CreatePage(Options.ApplicationTypes, this);
                    if (TimelineControl != null) {
                        if (this.TraceJobControl != null) {
                            this.TraceJobControl.Context.Timeline = this.TimelineControl;
                        }
                    }
                }



                // The new view replaces everything in the content panel. If the panel does not
                // exist yet, the view is created but never shown.
                if (contentPanel != null) {
                    this.contentPanel.Controls.Clear();
                    this.contentPanel.Controls.Add(userControl);
                }
                // The field is recorded only after the new view has been built, so the equality
                // check above compares against the last type that was fully applied.
                currentApplicationTypes = value;
                ResultControl = userControl as IAnalyzerView2;
                ResultControl.ClearFilters();
                activeApplicationView = userControl;
            }
        }

        /// <summary>
        /// Reports true either for this control's own flag or for user marks that the timeline has
        /// modified, even while the flag itself is false.
        /// </summary>
        public bool HasUnsavedData {
            get {
                if (this.hasUnsavedChanges)
                {
                    return true;
                }
                if (TimelineControl != null) {
                    return TimelineControl.HasModifiedUserMarks;
                } else {
                    return false;
                }
            }
            // Acts only when the value actually changes. All trailing asterisks are stripped
            // first; when marking unsaved, exactly one is added back, so the title never ends in
            // more than one "*".
            private set {
                if (value == this.hasUnsavedChanges) {
                    return;
                }
                this.hasUnsavedChanges = value;
                if (!value) {
                    this.Text = this.Text.TrimEnd(new char[] { '*' });
                    return;
                }
                Text = Text.TrimEnd(new char[] { '*' }) + "*";
            }
        }

        public RtaConnector Connector {
            get { return connectorInstance; }
            set { connectorInstance = value; }
        }
    }
}
