/*
 * Holds the main trace-analysis window's fields and startup wiring: its menu items, toolbars,
 * docked views, progress forms and the paths and names it remembers. The constructor publishes the
 * form through the static Instance, hooks process, application, closing and load-completed events,
 * makes sure the data root directory exists, derives the two configuration directories from it,
 * then starts two worker threads before applying the initial layout. Static properties build
 * column-header captions from localized resource pieces and choose the grid selection mode from
 * configuration. Two theme helpers style the dock panel and the main menu strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.Common.FormState;
using Pelreza.LicenseManager64;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing;
using static Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.CPUUsage;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.LayerBreakDown;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents;
using Pelreza.SpeedTracePro.TraceAnalyzer.Properties;
using Thread = System.Threading.Thread;
using SelectionMode = Infralution.Controls.VirtualTree.SelectionMode;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Static, so the tracer and its attached flag are shared by every FormMain in the process
        /// rather than held per window.
        /// </summary>
        private static Pelreza.SystemBase.Tracer _tracer;
        private static bool _isTracerAttached;
        /// <summary>
        /// Cache behind TheHeaderFont; it stays null until that property is first read.
        /// </summary>
        private static Font _theHeaderFont = null;

        private FormState _formState;
        private bool _inBeginReadStdOut;
        private bool _fillingCommonFilter;
        private bool _hitBreakpoint;
        private bool _isExiting;
        private ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private ToolStripMenuItem mDUtilitiesToolStripMenuItem;
        private ToolStripMenuItem examineTraceFileToolStripMenuItem;
        private ToolStripMenuItem simpleConfigureToolStripMenuItem;
        private ToolStripMenuItem advancedConfigureToolStripMenuItem;
        private ToolStripMenuItem closeCurrentSolutionToolStripMenuItem;
        private ToolStripMenuItem liveViewToolStripMenuItem;
        private ToolStripMenuItem viewLiveProgressToolStripMenuItem;
        private ToolStripMenuItem hideAllProgressInfoToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private Label LBCommonFilter;
        private ToolStripMenuItem showToolStripMenuItem;
        private ToolStripMenuItem preferencesToolStripMenuItem;
        private Icon _iconWithOutMultipleSegment;
        private Icon _iconWithMultipleSegment;
        private ToolStripMenuItem sTCWindowToolStripMenuItem;
        private ToolStripMenuItem configurationsToolStripMenuItem;
        private ToolStripMenuItem configureTracingToolStripMenuItem;
        private Panel pnlBottomRight;
        private ToolStripMenuItem enableFileAccessTracingToolStripMenuItem;
        private ToolStripMenuItem enableRegistryAccessTracingToolStripMenuItem;
        private ToolStripMenuItem enableDebugOutputTracingToolStripMenuItem;
        private ToolStripMenuItem configureSamplingToolStripMenuItem;
        private ToolStripMenuItem restoreSettingsToAdvancedToolStripMenuItem;
        private ToolStripMenuItem restoreSettingsToSimpleToolStripMenuItem;
        private ToolStripButton toolStripButton1;
        private ToolStripDropDownButton TSDBtnBookmarks;
        private ToolStripLabel toolStripLabel3;
        private ToolStripLabel toolStripLabel4;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem functionsToolStripMenuItem;
        private ToolStripMenuItem callersCalleesToolStripMenuItem;
        private ToolStripMenuItem callTreeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStrip tsFilter;
        private ToolStripProgressBar tsPBarProgress;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripSplitButton tsSplitMarkSelectBrowse;
        private TrackBar tbarSpeed;
        private ToolStripMenuItem tstripBookmark;
        private ToolStripMenuItem tstripBrowseUserMarks;
        private ToolStripSeparator toolStripSeparator15;
        /// <summary>
        /// Backing field for Instance, written only through its private setter.
        /// </summary>
        private static FormMain instance;
        private ProgressDelegate m_progressDel;
        private ProgressDelegate m_progressDel2;
        private EventHandler m_LoadCompletedHandlers;
        private LayoutState m_layoutState;
        private SessionState m_sessionState;
        // m_analysisSession (AnalysisSession) dropped: nothing in 044 reads it, and 041's AnalysisSession is the
        // detail window of 041's own model, which stays out.
        private HistogramView m_histogramView;
        private IOEventsView m_ioEventsView;
        private AsyncTasksView m_asyncTasksView;
        private RegistryEventsView m_registryEventsView;
        private NetworkEventsView m_networkEventsView;
        private DebugOutputEventsView m_debugOutputEventsView;
        private UserMarkEventsView m_userMarkEventsView;
        private LayerBreakDownDetailsView m_layerBreakDownDetailsView;
        private CpuUsageDetailsView m_cpuUsageDetailsView;
        private CallHistoryView m_callHistoryView;
        private CallstackHistoryView m_callstackHistoryView;
        private FindResultsTraceView m_findResultsTraceView;
        private CpuUsageView m_cpuUsageView;
        private LayerBreakDownView m_layerBreakDownView;
        private SystemEventsView m_systemEventsView;
        private UserMarksView m_userMarksView;
        private ShowMethodPairs m_showMethodPairs;
        private FindResultsFunctionView m_findResultsFunctionView;
        private FindResultsFunctionView.FindResultsCallstackView m_findResultsCallstackView;
        private FindResultsFunctionView.FindResultsCallerCalleeView m_findResultsCallerCalleeView;
        private ShowBookmarksTrace m_showBookmarksTrace;
        /// <summary>
        /// Static progress forms are shared by every FormMain instance, unlike the per-instance
        /// ProgressInfo objects further down.
        /// </summary>
        private static ProgressForm s_progressForm;
        private static ProgressForm s_progressForm2;
        /// <summary>
        /// Both thread fields are assigned and started in the constructor; each is checked for null
        /// before one is created there.
        /// </summary>
        private Thread m_startupThread;
        private Thread m_secondaryThread;
        private TraceView m_traceView;
        private CallTreeView m_callTreeView;
        private CallerCalleeView m_callerCalleeView;
        private FunctionView m_functionView;
        private SummaryView m_summaryView;
        private ThreadStackViewer m_threadStackViewer;
        private HexView m_hexView;
        private string m_currentLayoutFile;
        private DockPanel dockPanel;
        private IContainer components;
        private MenuStrip menuStripMain;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripMenuItem reportIssueToolStripMenuItem;
        private ToolStripMenuItem createBugReportToolStripMenuItem;
        private ToolStripMenuItem checkMeIfAdministratorRightsAreNeededToolStripMenuItem;
        private ToolStripMenuItem showThreadInformationToolStripMenuItem;
        private ToolStripMenuItem callStackViewToolStripMenuItem;
        private ToolStripMenuItem callHistoryToolStripMenuItem;
        private ToolStripMenuItem callstackHistoryToolStripMenuItem;
        private ToolStripMenuItem showMethodPairsToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem toolStripMenuItem11;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripMenuItem toolStripMenuItem14;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripMenuItem toolStripMenuItem15;
        private ToolStripMenuItem toolStripMenuItem16;
        private ToolStripMenuItem toolStripMenuItem17;
        private ToolStripMenuItem toolStripMenuItem18;
        private ToolStripMenuItem toolStripMenuItem19;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripMenuItem toolStripMenuItem20;
        private ToolStripMenuItem toolStripMenuItem21;
        private ToolStripSeparator toolStripSeparator20;
        private ToolStripMenuItem toolStripMenuItem22;
        private ToolStripMenuItem toolStripMenuItem23;
        private ToolStripMenuItem toolStripMenuItem24;
        private ToolStripSeparator toolStripSeparator21;
        private ToolStripMenuItem toolStripMenuItem25;
        private ToolStripMenuItem toolStripMenuItem26;
        private ToolStripMenuItem toolStripMenuItem27;
        private ToolStripMenuItem toolStripMenuItem28;
        private ToolStripSeparator toolStripSeparator22;
        private ToolStripMenuItem toolStripMenuItem29;
        private ToolStripSeparator toolStripSeparator23;
        private ToolStripMenuItem toolStripMenuItem30;
        private ToolStripMenuItem toolStripMenuItem31;
        private ToolStripMenuItem toolStripMenuItem32;
        private ToolStripMenuItem toolStripMenuItem33;
        private ToolStripMenuItem toolStripMenuItem34;
        private ToolStripSeparator toolStripSeparator24;
        private ToolStripMenuItem toolStripMenuItem35;
        private ToolStrip tsMain;
        private ToolStripLabel toolStripLabel1;
        private ToolStripComboBox toolStripComboBox1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ToolStripMenuItem toolStripMenuItem36;
        private ToolStripMenuItem toolStripMenuItem37;
        private ToolStripSeparator toolStripSeparator25;
        private ToolStripSeparator toolStripSeparator26;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolStripMenuItem38;
        private ToolStripMenuItem toolStripMenuItem39;
        private ToolStripMenuItem toolStripMenuItem40;
        private ToolStripSeparator toolStripSeparator27;
        /// <summary>
        /// Static, so the last directory, pattern and file name chosen survive when a FormMain is
        /// closed and a new one is created in the same process.
        /// </summary>
        private static string s_lastDirectory;
        private static string s_lastPattern;
        private static string s_lastFileName;
        private SourceView m_sourceView;
        private bool m_traceLoaded;
        private bool m_closeRequested;
        private string m_lastTraceFile;
        private bool m_firstShown;
        /// <summary>
        /// Two renderers are kept: one from the App.Resources namespace, and a stock
        /// ToolStripProfessionalRenderer for the caption variant.
        /// </summary>
        private readonly System.Windows.Forms.ToolStripRenderer _mainToolStripRenderer = new App.Resources.DefaultRenderer(); // VS2012ToolStripRenderer: 042's flat BaseRenderer default
        private readonly ToolStripRenderer _mainToolStripRendererVisualStudioCaption = new ToolStripProfessionalRenderer();
        /// <summary>
        /// Holds a file name that LastSavedFileName joins to the application directory; it starts
        /// from the resource default.
        /// </summary>
        private string m_userMarksFileName = Resources.THE_USER_MARKS_FILE;
        /// <summary>
        /// The same theme instance is assigned to the dock panel in
        /// ApplyThemesWithTransparentMenuBar, while the menu gets a separate new VS2015LightTheme.
        /// </summary>
        private readonly VS2015LightTheme themeExtender = new VS2015LightTheme();
        private readonly VisualStudioToolStripExtender myToolStripExtender = new VisualStudioToolStripExtender();
        /// <summary>
        /// Starts at 1.0; only this class can change it, through the private setter of
        /// PercentageZoom.
        /// </summary>
        private double perCentageZoom = 1.000;
        private readonly ProgressInfo _progressInfo = new ProgressInfo();
        private readonly ProgressInfo _progressInfo2 = new ProgressInfo();
        /// <summary>
        /// Starts empty; a LinkedList keeps its DockContent entries in insertion order.
        /// </summary>
        private readonly LinkedList<DockContent> _dockContents = new LinkedList<DockContent>();

        /// <summary>
        /// Loaded from resources once, when the type is initialized, so every reader shares the
        /// same Bitmap object.
        /// </summary>
        public static Bitmap OurTickIcon = Resources.TickIcon;

        /// <summary>
        /// Follows the bitness of the running process, not of the operating system: a 32-bit build
        /// on 64-bit Windows yields the Windows_x86 resource string.
        /// </summary>
        private string Platform => Environment.Is64BitProcess
            ? Resources.Windows_x64
            : Resources.Windows_x86;

        private static bool EFormMain = true;

        public FormMain()
        {
            // ProcessExit is a static event, so this subscription keeps the form reachable for as
            // long as the process runs.
            AppDomain.CurrentDomain.ProcessExit += HandleAppDomainProcessExit;
            // Set before any other event wiring, so any handler that reaches the form through
            // FormMain.Instance finds this window; constructing a second FormMain would replace
            // it.
            Instance = this;

            Application.ApplicationExit += OnApplicationExit;

            FormClosing += OnMainFormClosing;
            LoadCompleted += OnLoadCompleted;
            // The data root must be known before ConfigDir is derived from it below.
            ConfigDataRootDirectory = SpeedTraceConfiguration.DataRoot;
            try
            {
                // CreateDirectory also builds any missing parent folders; it does nothing if the
                // folder already exists.
                if (!Directory.Exists(ConfigDataRootDirectory))
                {
                    var Di = Directory.CreateDirectory(ConfigDataRootDirectory);
                }
            }
            catch
            {
            }

            // Two locations are derived: ConfigDir under the writable data root, and
            // DefaultConfigDir under the application directory for the global app config.
            ConfigDir = Path.Combine(ConfigDataRootDirectory, Resources.CONFIG);
            DefaultConfigDir = Path.Combine(SpeedTraceConfiguration.AppDir, Resources.GLOBAL_APPCONFIG);
            if (m_startupThread == null)
            {
                // The two workers start before ApplyInitialLayout, so their work runs concurrently
                // with the layout step rather than after it.
                m_startupThread = new Thread(RunStartupWorker);
                m_startupThread.Start();
            }

            if (m_secondaryThread == null)
            {
                m_secondaryThread = new Thread(RunSecondaryWorker);
                m_secondaryThread.Start();
            }

            ApplyInitialLayout();
        }

        /// <summary>
        /// Win32 imports for reading and changing window long values. user32 exports
        /// SetWindowLongPtr only in its 64-bit build, while SetWindowLong is the entry point that
        /// takes an int-sized value.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Lets code reset the calling thread's last-error value before a Win32 call, so that a
        /// code read afterwards belongs to that call alone.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern void SetLastError(int dwErrCode);

        private string Platform32Or64 => Platform;

        /// <summary>
        /// Runs while the process is shutting down; when the license manager's trial flag is true
        /// it kills the current process at once instead of letting the normal exit finish.
        /// </summary>
        private void HandleAppDomainProcessExit(object sender, EventArgs e)
        {
            if (LicenseManager64.LicenseManager.UseAdvancedInstallerTrial)
            {
                Process.GetCurrentProcess().Kill();
            }
        }

        public static FormMain Instance
        {
            get
            {
                return instance;
            }

            private set
            {
                instance = value;
            }
        }

        /// <summary>
        /// The getter joins the application directory with the stored name; the setter stores the
        /// raw value. For example, "marks.xml" reads back as AppDir\marks.xml, while a rooted value
        /// such as C:\data\marks.xml comes back unchanged, because Path.Combine drops the first
        /// part when the second is rooted.
        /// </summary>
        private string LastSavedFileName
        {
            get
            {
                return Path.Combine(SpeedTraceConfiguration.AppDir, m_userMarksFileName);
            }

            set
            {
                m_userMarksFileName = value;
            }
        }

        /// <summary>
        /// Start and end both go through InfoMain.GetAbsoluteTime, so the two absolute times share
        /// the same reference point.
        /// </summary>
        private DateTime TraceStartTime => InfoMain.GetAbsoluteTime(InfoMain.RelativeTraceStartTime);

        private DateTime TraceEndTime => InfoMain.GetAbsoluteTime(InfoMain.RelativeTraceEndTime);

        /// <summary>
        /// Reads straight from the call-history view, so it throws a NullReferenceException if read
        /// before m_callHistoryView is assigned.
        /// </summary>
        public bool IsCallHistoryAvailable => m_callHistoryView.IsCallHistoryAvailable;

        /// <summary>
        /// Each caption is concatenated anew on every read as a label, then a unit between the
        /// OPENING and CLOSING resources. Own-time, for example, is OWN + OPENING + TIME + CLOSING,
        /// and the CPU variant swaps TIME for CPU.
        /// </summary>
        public static string ClockSumOwnTime => Resources.OWN + Resources.OPENING + Resources.TIME + Resources.CLOSING;

        public static string CpuSumOwn => Resources.OWN + Resources.OPENING + Resources.CPU + Resources.CLOSING;

        public static string ClockSumTotalTime => Resources.TOTAL + Resources.OPENING + Resources.TIME + Resources.CLOSING;

        public static string CpuSumTotalTime => Resources.TOTAL + Resources.OPENING + Resources.CPU + Resources.CLOSING;

        public static string ClockSumTotalTimeNet => Resources.TOTAL + Resources.OPENING + Resources.NET + Resources.TIME + Resources.CLOSING;

        /// <summary>
        /// The "since trace start" variants put TIME, SINCE and TRACE_START together inside one
        /// OPENING/CLOSING pair.
        /// </summary>
        public static string ClockSumTotal2Runtime => Resources.TOTAL + Resources.OPENING + Resources.TIME + Resources.SINCE + Resources.TRACE_START + Resources.CLOSING;

        public static string ClockSumOwn2Runtime => Resources.OWN + Resources.OPENING + Resources.TIME + Resources.SINCE + Resources.TRACE_START + Resources.CLOSING;

        /// <summary>
        /// Nests brackets: an outer OPENING/CLOSING pair wraps the own-time caption, a
        /// FORWARD_SLASH, and the total-time caption, each of which has its own inner pair.
        /// </summary>
        public static string ClockRatioSumOwn2SumTotal => Resources.OPENING + Resources.OWN + Resources.OPENING + Resources.TIME + Resources.CLOSING + Resources.FORWARD_SLASH + Resources.TOTAL + Resources.OPENING + Resources.TIME + Resources.CLOSING + Resources.CLOSING;

        /// <summary>
        /// Puts the total-time caption and PARENT_TOTAL inside one outer OPENING/CLOSING pair,
        /// joined by FORWARD_SLASH.
        /// </summary>
        public static string ClockRatioSumTotal2SumParentTotal => Resources.OPENING + Resources.TOTAL + Resources.OPENING + Resources.TIME + Resources.CLOSING + Resources.FORWARD_SLASH + Resources.PARENT_TOTAL + Resources.CLOSING;

        /// <summary>
        /// Built on first read as a bold 9-point font from the ARIAL resource, then cached in the
        /// static field and returned on later reads.
        /// </summary>
        private static Font TheHeaderFont
        {
            get
            {
                if (_theHeaderFont != null) return _theHeaderFont;

                _theHeaderFont = new Font(Resources.ARIAL, 9, FontStyle.Bold);

                return _theHeaderFont;
            }
        }

        /// <summary>
        /// Reads the configuration on every access, so a change to UseFullRowSelection takes effect
        /// on the next read: true gives FullRow, false gives CellBlock.
        /// </summary>
        public static SelectionMode SelectionMode => SpeedTraceConfiguration.UseFullRowSelection
                    ? SelectionMode.FullRow
                    : SelectionMode.CellBlock;

        public double PercentageZoom
        {
            get => perCentageZoom;
            private set => perCentageZoom = value;
        }

        /// <summary>
        /// The parameter shadows the dockPanel field, so the theme goes to whichever panel is
        /// passed in. The menu is then styled for Vs2015 with a separate new VS2015LightTheme
        /// instance rather than themeExtender.
        /// </summary>
        private void ApplyThemesWithTransparentMenuBar(DockPanel dockPanel)
        {
            dockPanel.Theme = themeExtender;
            dockPanel.ShowDocumentIcon = true;
            ApplyThemeToMenu(VisualStudioToolStripExtender.VsVersion.Vs2015, new VS2015LightTheme());
        }

        /// <summary>
        /// Styles the form's MainMenuStrip property, so it affects only whichever strip is assigned
        /// there when this runs.
        /// </summary>
        private void ApplyThemeToMenu(VisualStudioToolStripExtender.VsVersion vsVersion, ThemeBase theme)
        {
            myToolStripExtender.SetStyle(MainMenuStrip, vsVersion, theme);
        }
    }
}
