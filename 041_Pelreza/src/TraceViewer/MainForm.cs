/*
 * Main window of the viewer. It holds the docking panel, the menus and toolbars, a tray icon and
 * one field for each analysis view that docks into the panel. Construction runs in a fixed order:
 * exit and closing handlers are attached, the form is published through the static Instance
 * property, and the configuration data root is created if it is missing. Two background threads
 * are then started, and only after that is InitializeMainForm called on the constructing thread.
 * Static members such as the tracer, the bold font and the tick bitmap are shared by every
 * instance, while the StringResource properties fetch text from StringTable by numeric key on each
 * read.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;
using System.Threading;
#endregion

namespace TraceViewer
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Attributes

        #region Processing

        /// <summary>
        /// Static, so the tracer, the initialized flag and the bold font belong to the type and are
        /// shared by every MainForm instance rather than owned by one form.
        /// </summary>
        private static Pelreza.SystemBase.Tracer traceLog;
        private static bool initialized;
        private static Font boldFont;
        private RegistryLayoutStore layoutStore;
        private bool isReloading;
        private bool isClosing;
        private bool isBusy;
        private bool isDirty;

        private ToolStripMenuItem menuEntry01;
        private ToolStripMenuItem menuEntry02;
        private ToolStripMenuItem menuEntry03;
        private ToolStripMenuItem menuEntry04;
        private ToolStripMenuItem menuEntry05;
        private ToolStripMenuItem menuEntry06;
        private ToolStripMenuItem menuEntry07;
        private ToolStripMenuItem menuEntry08;
        private ToolStripMenuItem menuEntry09;
        private ToolStripMenuItem cyclesMenuItem;
        private ToolStripMenuItem menuEntry11;
        private ToolStripMenuItem menuEntry12;
        private ToolStripMenuItem menuEntry13;
        private Label statusLabel;
        private ToolStripMenuItem menuEntry14;
        private ToolStripMenuItem menuEntry15;
        private ToolStripMenuItem menuEntry16;
        private Icon busyIcon;
        private Icon alertIcon;
        private ToolStripMenuItem menuEntry17;
        private ToolStripMenuItem menuEntry18;
        private Panel contentPanel;
        private ToolStripMenuItem menuEntry19;
        private ToolStripMenuItem menuEntry20;
        private ToolStripMenuItem menuEntry21;
        private ToolStripMenuItem menuEntry22;
        private ToolStripMenuItem menuEntry23;
        private ToolStripMenuItem menuEntry24;
        private ToolStripButton actionButton;
        private ToolStripDropDownButton dropDownButton;
        private ToolStripLabel toolbarLabel01;
        private ToolStripLabel toolbarLabel02;
        private ToolStripSeparator separator01;
        private ToolStripSeparator separator02;
        private ToolStripSeparator separator03;
        private ToolStripMenuItem menuEntry25;
        private ToolStripMenuItem menuEntry26;
        private ToolStripMenuItem menuEntry27;
        private ToolStripSeparator separator04;
        private ToolStripSeparator separator05;
        private ToolStripSeparator separator06;
        private ToolStrip mainToolStrip2;
        private ToolStripProgressBar progressBar;
        private ToolStripSeparator separator07;
        private ToolStripSeparator separator08;
        private ToolStripSeparator separator09;
        private ToolStripSplitButton splitButton;
        private TrackBar zoomTrackBar;
        private ToolStripMenuItem menuEntry28;
        private ToolStripMenuItem menuEntry29;
        private ToolStripSeparator separator10;
        /// <summary>
        /// Backing field for Instance; being static, it holds whichever form was constructed most
        /// recently.
        /// </summary>
        private static MainForm instance;
        private LoadProgressHandler progressHandler;
        private LoadProgressHandler cancelHandler;
        private EventHandler closedHandler;
        private MainForm.LookupKey viewState;
        private MainForm.AnalysisData layoutState;
        private LicenseGuard workspaceState;
        private Pelreza.SpeedTrace.TraceAnalyzer.HistogramView histogramView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.IOEventsView ioEventsView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.AsyncTasksView asyncTasksView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.RegistryEventsView registryEventsView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.NetworkEventsView networkEventsView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.DebugOutputEventsView debugOutputEventsView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.UserMarkEventsView userMarkEventsView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.LayerBreakDown.LayerBreakDownDetailsView layerBreakDownDetailsView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.CPUUsage.CpuUsageDetailsView cpuUsageDetailsView;
        private Pelreza.SpeedTrace.TraceAnalyzer.CallHistoryView callHistoryView;
        private Pelreza.SpeedTrace.TraceAnalyzer.CallstackHistoryView callstackHistoryView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Common.FindResultsTraceView findResultsTraceView;
        private Pelreza.SpeedTrace.TraceAnalyzer.CpuUsageView cpuUsageView;
        private Pelreza.SpeedTrace.TraceAnalyzer.LayerBreakDownView layerBreakDownView;
        private Pelreza.SpeedTrace.TraceAnalyzer.SystemEventsView systemEventsView;
        private Pelreza.SpeedTrace.TraceAnalyzer.UserMarksView userMarksView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Common.ShowMethodPairs showMethodPairs;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Common.FindResultsFunctionView findResultsFunctionView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Common.FindResultsFunctionView.FindResultsCallstackView findResultsCallstackView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Common.FindResultsFunctionView.FindResultsCallerCalleeView findResultsCallerCalleeView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Common.ShowBookmarksTrace showBookmarksTrace;
        /// <summary>
        /// Both progress dialogs are static, so every form shares the same two dialog references.
        /// </summary>
        private static Infralution.Controls.ProgressForm loadProgressForm;
        private static Infralution.Controls.ProgressForm saveProgressForm;
        /// <summary>
        /// Each thread is created and started once in the constructor, and the fields keep the
        /// references after the threads start.
        /// </summary>
        private Thread loadThread;
        private Thread initThread;
        private Pelreza.SpeedTrace.TraceAnalyzer.TraceView traceView;
        private Pelreza.SpeedTrace.TraceAnalyzer.CallTreeView callTreeView;
        private Pelreza.SpeedTrace.TraceAnalyzer.CallerCalleeView callerCalleeView;
        private Pelreza.SpeedTrace.TraceAnalyzer.FunctionView functionView;
        private Pelreza.SpeedTrace.TraceAnalyzer.SummaryView summaryView;
        private Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.ThreadStackViewer threadStackViewer;
        private string lastOpenedFile;
        private DockPanel dockPanel;
        private System.ComponentModel.IContainer components;
        private MenuStrip mainMenuStrip;
        private ToolStripMenuItem menuEntry30;
        private ToolStripMenuItem menuEntry31;
        private ToolStripMenuItem menuEntry32;
        private ToolStripSeparator separator11;
        private ToolStripMenuItem menuEntry33;
        private ToolStripMenuItem menuEntry34;
        private ToolStripMenuItem menuEntry35;
        private ToolStripMenuItem menuEntry36;
        private ToolStripMenuItem menuEntry37;
        private ToolStripMenuItem menuEntry38;
        private ToolStripMenuItem menuEntry39;
        private ToolStripMenuItem menuEntry40;
        private ToolStripMenuItem menuEntry41;
        private ToolStripMenuItem menuEntry42;
        private ToolStripMenuItem menuEntry43;
        private ToolStripSeparator separator12;
        private ToolStripMenuItem menuEntry44;
        private ToolStripMenuItem layoutMenuItem;
        private ToolStripMenuItem menuEntry46;
        private ToolStripMenuItem menuEntry47;
        private ToolStripSeparator separator13;
        private ToolStripMenuItem menuEntry48;
        private ToolStripMenuItem menuEntry49;
        private ToolStripMenuItem menuEntry50;
        private ToolStripMenuItem menuEntry51;
        private ToolStripMenuItem menuEntry52;
        private ToolStripSeparator separator14;
        private ToolStripMenuItem menuEntry53;
        private ToolStripMenuItem menuEntry54;
        private ToolStripSeparator separator15;
        private ToolStripMenuItem menuEntry55;
        private ToolStripMenuItem menuEntry56;
        private ToolStripMenuItem menuEntry57;
        private ToolStripSeparator separator16;
        private ToolStripMenuItem menuEntry58;
        private ToolStripMenuItem menuEntry59;
        private ToolStripMenuItem menuEntry60;
        private ToolStripMenuItem menuEntry61;
        private ToolStripSeparator separator17;
        private ToolStripMenuItem menuEntry62;
        private ToolStripSeparator separator18;
        private ToolStripMenuItem menuEntry63;
        private ToolStripMenuItem menuEntry64;
        private ToolStripMenuItem menuEntry65;
        private ToolStripMenuItem menuEntry66;
        private ToolStripMenuItem menuEntry67;
        private ToolStripSeparator separator19;
        private ToolStripMenuItem menuEntry68;
        private ToolStrip mainToolStrip;
        private ToolStripLabel toolbarLabel03;
        private ToolStripComboBox searchComboBox;
        private ToolStripButton namespaceButton;
        private ToolStripButton signaturesButton;
        private ToolStripButton filterToolButton;
        private ToolStripMenuItem menuEntry69;
        private ToolStripMenuItem menuEntry70;
        private ToolStripSeparator separator20;
        private ToolStripSeparator separator21;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip trayContextMenu;
        private ToolStripMenuItem menuEntry71;
        private ToolStripMenuItem menuEntry72;
        private ToolStripMenuItem menuEntry73;
        private ToolStripSeparator separator22;
        private static string textResourceOne;
        private static string textResourceTwo;
        private static string textResourceThree;
        private Pelreza.SpeedTrace.TraceAnalyzer.SourceView sourceView;
        private bool blackboxFilterChanged;
        private bool filterChanged;
        private string currentFilePath;
        private bool isRestoring;
        #endregion
        #region Bitmaps

        /// <summary>
        /// Public, static and writable: it is loaded from Icons.TickIcon when the type is
        /// initialized, and any code can replace the shared bitmap for all forms.
        /// </summary>
        public static Bitmap tickBitmap = Icons.TickIcon;
        /// <summary>
        /// Static, so it starts true once per process rather than once per form.
        /// </summary>
        private static bool isFirstRun = true;

        #endregion

        #endregion

        private string PlatformSuffix
        {
            get
            {
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the suffix
                // follows the bitness the process runs under, not the operating system; a 32-bit
                // process on 64-bit Windows takes the second branch.
                if (IntPtr.Size == 8)
                {
                    return StringTable.ReadString(100169);
                }
                else
                {
                    return StringTable.ReadString(100311);
                }
            }
        }

        /// <summary>
        /// Alias that performs the same StringTable lookup as PlatformSuffix on every read.
        /// </summary>
        private string PlatformTag { get => PlatformSuffix; }


        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MainForm()
        {
                    // Registered before any other step, so the exit hook is already attached if a
                    // later construction step throws.
                    AppDomain.CurrentDomain.ProcessExit += new EventHandler(OnProcessExit);
                    // Published before the worker threads start and before InitializeMainForm
                    // runs, so from this point any access through Instance returns this form, even
                    // while it is only partly initialized.
                    Instance = this;
                    // Cleanup is attached to two separate events: DisposeTraceSession runs on
                    // application exit and ReleaseResources runs when this form begins closing, so
                    // both shutdown paths reach cleanup code.
                    Application.ApplicationExit += new EventHandler(this.DisposeTraceSession);
                    this.FormClosing += new FormClosingEventHandler(this.ReleaseResources);
                    this.StatusChanged += new EventHandler(this.RaiseBusyChanged);

                    ConfigDataRootDirectory = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.DataRoot;

                    // Any exception while checking or creating the directory is swallowed, so
                    // construction continues and ConfigDir below is still computed from the root
                    // even if the directory could not be created.
                    try
                    {
                        if (!Directory.Exists(ConfigDataRootDirectory))
                        {
                            Directory.CreateDirectory(ConfigDataRootDirectory);
                        }
                    }
                    catch { }

                    // Both paths are built with Path.Combine, but from different bases: ConfigDir
                    // lies under the data root ensured above, and DefaultConfigDir lies under the
                    // application directory.
                    ConfigDir = Path.Combine(ConfigDataRootDirectory, StringTable.ReadString(115237));
                    DefaultConfigDir = Path.Combine(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir, StringTable.ReadString(115296));

                    // On a newly constructed form both thread fields are null, so both threads
                    // start here. StartApplication and RunSecondaryProgress then run concurrently
                    // with InitializeMainForm below and with each other.
                    if (this.loadThread == null)
                    {
                        this.loadThread = new Thread(new ThreadStart(this.StartApplication));
                        this.loadThread.Start();
                    }

                    if (this.initThread == null)
                    {
                        this.initThread = new Thread(new ThreadStart(this.RunSecondaryProgress));
                        this.initThread.Start();
                    }

                    // Runs on the constructing thread after both workers have started. Field
                    // initializers are already complete by now, but how far the workers have
                    // progressed is not fixed.
                    this.InitializeMainForm();
        }
        #endregion

        #region Toolstrip renderers

        /// <summary>
        /// Field initializers run before the constructor body, so both renderers, the theme, the
        /// extender and configFileName already exist before the constructor starts threads or calls
        /// InitializeMainForm.
        /// </summary>
        private readonly ToolStripRenderer toolStripRenderer = new CustomToolStripRenderer();
        private readonly ToolStripRenderer professionalRenderer = new ToolStripProfessionalRenderer();

        #endregion
        /// <summary>
        /// Holds a file name read from StringTable; ConfigFilePath combines it with the application
        /// directory on every read.
        /// </summary>
        private string configFileName = StringTable.ReadString(48203);

        /// <summary>
        /// Both dates are parsed from strings kept on TraceSession2.Clock, and each read calls
        /// GetDateFromString again with no caching.
        /// </summary>
        private DateTime CreatedDate
        {
            get => TraceSession2.Clock.GetDateFromString(TraceSession2.Clock.ProcessingStartedTime);
        }
        private DateTime ModifiedDate
        {
            get => TraceSession2.Clock.GetDateFromString(TraceSession2.Clock.ProcessingStopped);
        }

        private readonly VS2015LightTheme lightTheme = new VS2015LightTheme();
        private readonly VisualStudioToolStripExtender toolStripExtender = new VisualStudioToolStripExtender();

        /// <summary>
        /// When ApplicationState.SuspendExit is set, the process kills itself from inside
        /// ProcessExit. Process.Kill ends it at once, so ProcessExit handlers that have not yet run
        /// and pending finalizers do not execute. When the flag is clear, normal shutdown
        /// continues.
        /// </summary>
        private void OnProcessExit(object sender, EventArgs e)
        {
		if (ApplicationState.SuspendExit) { 
            System.Diagnostics.Process.GetCurrentProcess().Kill();
		}
        }

        /// <summary>
        /// Delegates to callHistoryView, so reading it before that view has been assigned throws
        /// NullReferenceException.
        /// </summary>
        public bool CallHistoryAvailable { get => callHistoryView.IsCallHistoryAvailable; }

        /// <summary>
        /// Window-long imports from user32. SetWindowLongPtr is exported only by 64-bit user32,
        /// while 32-bit user32 exports SetWindowLong, so the two setter imports cover the two
        /// process bitnesses.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr2(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// With SetLastError = true on the setters, failures can be read through
        /// Marshal.GetLastWin32Error. Because a previous value of zero is also a valid return, this
        /// import lets the error code be cleared to zero before a call so the two cases can be told
        /// apart.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "SetLastError")]
        private static extern void SetLastError(int dwErrorCode);
	   
	/// <summary>
	/// Static accessor for the form stored by the constructor. The setter is private, so only
	/// construction changes it, and each new MainForm replaces the previous value.
	/// </summary>
	public static MainForm Instance
        {
            get => MainForm.instance;
            private set => MainForm.instance = value;
        }
        /// <summary>
        /// Worked example: if configFileName holds a bare name such as layout.cfg, the getter
        /// returns that name inside AppDir. If the setter stored a rooted path, Path.Combine
        /// discards AppDir and returns the stored path unchanged.
        /// </summary>
        private string ConfigFilePath
        {
            get
            {
                string flName = Path.Combine(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir, this.configFileName);

                return flName;
            }

            // Stores the value as given, with no checks. An empty string makes the getter return
            // AppDir itself, and null makes the next read throw ArgumentNullException from
            // Path.Combine.
            set
            {
                this.configFileName = value;
            }
        }

        private double zoomFactor = 1.0;

        /// <summary>
        /// Both progress argument objects are created once per form; readonly fixes the references,
        /// but their contents can still change.
        /// </summary>
        private readonly ProgressEventArgs traceStatsA = new ProgressEventArgs();
        private readonly ProgressEventArgs traceStatsB = new ProgressEventArgs();
        private Pelreza.SpeedTrace.TraceAnalyzer.HexView hexView = null;
        /// <summary>
        /// The list object is created once and never replaced; only its entries can change.
        /// </summary>
        private readonly LinkedList<DockContent> recentDocuments = new LinkedList<DockContent>();

        /// <summary>
        /// Each getter goes to StringTable with a fixed numeric key on every access and stores
        /// nothing in the static textResource fields, so repeated reads repeat the lookup.
        /// </summary>
        public static string StringResourceOne
        {
            get
            {
                return StringTable.ReadString(64007);
            }
        }

        public static string StringResourceTwo
        {
            get
            {
                return StringTable.ReadString(65941);
            }
        }

        public static string StringResourceThree
        {
            get
            {
                return StringTable.ReadString(63669);
            }
        }

        /// <summary>
        /// Same pattern as the getters above: a fresh lookup by fixed key on every read.
        /// </summary>
        public static string StringResourceFour
        {
            get
            {
                return StringTable.ReadString(100453);
            }
        }
        public static string StringResourceFive
        {
            get
            {
                return StringTable.ReadString(63822);
            }
        }

        /// <summary>
        /// Also uncached; each read returns whatever StringTable yields for its key at that moment.
        /// </summary>
        public static string StringResourceSix
        {
            get
            {
                return StringTable.ReadString(79675);
            }
        }
        public static string StringResourceSeven
        {
            get
            {
                return StringTable.ReadString(80717);
            }
        }
        public static string StringResourceEight
        {
            get
            {
                return StringTable.ReadString(81057);
            }
        }
        /// <summary>
        /// Last of the uncached StringTable getters, following the same fixed-key lookup as the
        /// others.
        /// </summary>
        public static string StringResourceNine
        {
            get
            {
                return StringTable.ReadString(79454);
            }
        }
    }
}
