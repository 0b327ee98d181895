/*
 * Hosts the main trace studio window. It builds a docking layout around three tool windows
 * (workspace explorer, trace sessions, messages), sends menu commands to the workspace explorer,
 * and publishes itself on an IPC remoting channel so that outside clients can drive tracing
 * through the ISTPRoom2 methods. Startup runs in stages: the constructor starts a migration thread
 * that creates the license guard, Load restores the dock layout and opens a workspace or project,
 * and a startup thread waits out two seconds before the splash closes and the window is activated
 * and faded in. The three views live in static properties that the layout loader hands back when
 * it rebuilds panes. Closing saves the workspace, writes the dock layout and terminates trace
 * sessions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Client.Configuration;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceAgentSecurityV1_0;
using Pelreza.SpeedTrace.Recording;
using SpeedTraceConfiguration = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration;
using Pelreza.SystemBase;
using WeifenLuo.WinFormsUI.Docking;
using Process = System.Diagnostics.Process;
using Timer = System.Windows.Forms.Timer;

namespace App
{

	/// <summary>
	/// Main window of the trace studio
	/// </summary>
	public partial class MainForm : Form, ISTPRoom2
	{
		// ---
		#region Initialization

		/// <summary>
		/// 
		/// </summary>
		public MainForm()
		{
			// On process exit, the handler kills the current process outright when
			// LicenseDialog.ForceAgentShutdownOnClose is set. ForceAgentShutdown runs whenever
			// AppDirectoryProvider raises its shutdown request.
			AppDomain.CurrentDomain.ProcessExit += ensureAgentShutDownDelegate;
			AppDirectoryProvider.ShutdownRequested += ForceAgentShutdown;

			// Instance is set before the migration thread starts, so MainForm.Instance is already
			// non-null for anything that thread or later static code reads.
			Instance = this;
            // The migration thread creates m_licenseGuard and starts an external program. Until it
            // has done so, the Agent property returns null, which is why the Load handler checks
            // Agent before subscribing to its events.
            Thread v412MigrationThread = new Thread(ThreadV412Migration);
			v412MigrationThread.Start();
			swizzleNameSpace.swizzleGUISettings();

            // When the swizzle form exists, its Owner is set to this window through
            // PathHelper.InvokeOnControl, so WinForms keeps it above the main window and minimizes
            // it with it.
            if (swizzleNameSpace.g_frmSwizzle != null)
            {
                PathHelper.InvokeOnControl((Control)swizzleNameSpace.g_frmSwizzle, new Action<object>(delegate (object o) {
                    ((Form)swizzleNameSpace.g_frmSwizzle).Owner = this;
                }), Array.Empty<object>());
            }

			// StartupThread measures from this moment and waits until two seconds have passed
			// before it closes the splash screen.
			m_lastTimeOpened = DateTime.Now;
			SuspendLayout();
			// Opacity 0 keeps the window invisible while the layout is built. FadeInTimer_Tick
			// brings it to full opacity once startup has completed.
			Opacity = 0.0d;
            swizzleNameSpace.LogStep("Updating GUI");
            InitializeComponent();
			// Colors are applied after InitializeComponent so that the designer's child controls
			// already exist and get the same background.
			SetColorsOnControl(this);
			InitializeLayout(m_dockPanel);
			IsMdiContainer = true;
            // The three tool-window views are created once here and stored in static properties.
            // GetContentFromPersistString returns these same instances when a saved layout is
            // loaded.
            TraceSessionView = new TraceSessionsView();
			TraceSessionView.TraceSessionEvent += TraceSessionView_TraceSessionEvent;
			// The explorer receives the recent-workspaces submenu's item collection so that it can
			// fill that menu itself.
			WorkspaceExplorerView = new WorkspaceExplorerView
										{
											RecentDropDownItems = m_recentProjectsToolStripMenuItem.DropDownItems 
										};

            MessageView = new MessagesView();
			ResumeLayout(true);

			// The order matters here. The messages view is docked into the trace sessions view's
			// pane, which exists only after TraceSessionView.Show has run, and takes the right
			// half of it.
			WorkspaceExplorerView.Show(m_dockPanel, DockState.DockLeft);
			TraceSessionView.Show(m_dockPanel, DockState.DockBottom);
			MessageView.Show(TraceSessionView.Pane, DockAlignment.Right, 0.5d);

			// ---
			Load += SpeedTraceMainFrm_Load;

			RegisterJumpToCodeTool jumpToCodeTool = new RegisterJumpToCodeTool(this, SpeedTraceConfiguration.RegistryPath, "ids-appaseropackage");
        }
        #endregion Initialization
        // ---
        #region Implementation
        private static int ServerPort = 33334;
		/// <summary>
		/// Process.Kill on the current process ends it at once, so any exit handlers that have not
		/// yet run are skipped.
		/// </summary>
		private void ensureAgentShutDownDelegate(object sender, EventArgs e)
		{
			if (!LicenseDialog.ForceAgentShutdownOnClose)
			{
				return;
			}
			Process.GetCurrentProcess().Kill();
		}

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Reports the bitness of the running process from pointer size: 8 bytes gives "x64" and
        /// anything else gives "x86". AgentName returns the same value, and it is passed to the
        /// license guard.
        /// </summary>
        string ApplicationPlatform
        {
            get
            {
                if (IntPtr.Size == 8)
                {
                    return "x64";
                }
                else
                {
                    return "x86";
                }
            }
        }

        string AgentName
        {
           get
           {
               return ApplicationPlatform;
           }
        }

		/// <summary>
		/// The getter has a side effect. Whenever the command line contains /terminateagent in any
		/// letter case, the flag is forced to true, so setting it to false is undone on the next
		/// read in that case.
		/// </summary>
		internal bool IsCommandLineFlagSet
		{
			get
			{
			    if (Environment.CommandLine.ToLower().Contains("/terminateagent"))
			    {
			        m_terminateAgentAtTheEndOfSession = true;
			    }
			    
                return m_terminateAgentAtTheEndOfSession;
			}
			set { m_terminateAgentAtTheEndOfSession = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ForceAgentShutdown(Object sender, EventArgs e)
		{
			// Asks the agent to shut down, then polls for processes named tracecore every 200 ms.
			// It polls up to 10 times (about 2 s), then up to 5 more times (about 1 s), so the
			// method returns after roughly 3 s at most even if the process stays alive.
			TraceSession.ShutdownAgent();            
			int n = 0;
            while (Process.GetProcessesByName("tracecore").Length > 0)
            {
                System.Threading.Thread.Sleep(200);
                n++;
                if (n >= 10)
                {
                    break;
                }
            }

            n = 0;
            while (Process.GetProcessesByName("tracecore").Length > 0)
            {
                System.Threading.Thread.Sleep(200);
                n++;
                if (n >= 5)
                {
                    break;
                }
            }

		}
		#region InitializeLayout

		/// <summary>
		/// 
		/// </summary>
		/// <param name="dockPanel"></param>
		private void InitializeLayout(DockPanel dockPanel)
		{
			// The dock panel takes the theme field, while the menu strip is styled through the
			// tool-strip extender with a separate VS2015 light theme instance.
			dockPanel.Theme = m_vS2015LightTheme;
			dockPanel.ShowDocumentIcon = false;

			VS2015LightTheme theme;
			theme = new VS2015LightTheme();
			SetVisualStudioStrip(WeifenLuo.WinFormsUI.Docking.VisualStudioToolStripExtender.VsVersion.Vs2015, theme);		
		}

		private void SetVisualStudioStrip(WeifenLuo.WinFormsUI.Docking.VisualStudioToolStripExtender.VsVersion vsVersion, WeifenLuo.WinFormsUI.Docking.ThemeBase theme)
		{
			this.m_vS2015ToolStripExtender.SetStyle(this.m_mainMenu, vsVersion, theme);
		}

		/// <summary>
		/// Recursively gives the control and every descendant the light gray (238, 238, 242)
		/// background and the system control-text color, matching the dock panel's designer colors.
		/// </summary>
		private void SetColorsOnControl(Control control)
		{
			control.BackColor = Color.FromArgb(238, 238, 242);
			control.ForeColor = SystemColors.ControlText;

			if (control.HasChildren)
			{
				foreach (Control innerControl in control.Controls)
				{
					SetColorsOnControl(innerControl);
				}
			}
		}

		#endregion
		#endregion Implementation
		// ---
		#region Properties
		private readonly DateTime m_lastTimeOpened;
		/// <summary>
		/// Set by the /terminateagent command-line switch or through the IsCommandLineFlagSet
		/// setter.
		/// </summary>
		private bool m_terminateAgentAtTheEndOfSession;
		/// <summary>
		/// Holds the title that Agent_StatusChanged saved before appending a status, so that a
		/// later status change can put it back.
		/// </summary>
		private string m_savedTitle;
		/// <summary>
		/// Assigned on the migration thread. It stays null until that thread has run, or if the
		/// guard's construction threw.
		/// </summary>
		private TraceLicenseGuard m_licenseGuard;
		private static Tracer s_appTracer;
		private static MainForm s_instance;
		private static MessagesView s_messageView;
		private static TraceSessionsView s_traceSessionView;
		private static WorkspaceExplorerView s_workspaceExplorerView;
		/// <summary>
		/// Makes InitializeServerPort do its lookup only until it has once completed.
		/// </summary>
		private static bool s_serverPortInitialized;
		private Thread m_startupThread;
		/// <summary>
		/// Counts activation timer ticks. The third tick ends activation and starts the fade-in.
		/// </summary>
		private int m_nCount;
		private static string m_projectToLoad;
		private readonly VS2015LightTheme m_vS2015LightTheme = new VS2015LightTheme();
		private readonly WeifenLuo.WinFormsUI.Docking.VisualStudioToolStripExtender m_vS2015ToolStripExtender = new WeifenLuo.WinFormsUI.Docking.VisualStudioToolStripExtender();
		/// <summary>
		/// Object URI under which StartServiceToAllowClientEvents publishes this form on the IPC
		/// channel.
		/// </summary>
		private string m_serviceName = StringResources.DecodeString(52746);
		/// <summary>
		/// Activation timer, started from OnStartupCompleted with a 100 ms interval.
		/// </summary>
		private readonly Timer timer = new Timer();
        /// <summary>
        /// Fade-in timer. FadeInTimer_Tick disposes it and sets it to null once opacity reaches 1,
        /// so StartFadeIn can only run once.
        /// </summary>
        private System.Windows.Forms.Timer timer2 = new System.Windows.Forms.Timer();

		/// <summary>
		/// Help file passed to every Help.ShowHelp call in this form.
		/// </summary>
		private readonly string HelpFileName = "STHelpBase.chm";

		/// <summary>
		/// Returns the license guard's session and reconnects lazily: if the guard exists and its
		/// session reports not connected, CheckLicense runs first. Returns null while the migration
		/// thread has not yet set m_licenseGuard.
		/// </summary>
		public AgentConnection Agent
		{
			get
			{
				if (m_licenseGuard != null && !m_licenseGuard.Session.IsConnected(false))
				{
					m_licenseGuard.CheckLicense();
				}
				return m_licenseGuard?.Session;
			}
		}

		/// <summary>
		/// Creates the application tracer on first use, rooted in a subfolder of the configuration
		/// data root, and caches it in s_appTracer for later reads.
		/// </summary>
		public static Tracer AppTracer
		{
			get
			{
				Tracer tracer = s_appTracer;
				if (tracer == null)
				{
					tracer = new Tracer(StringResources.DecodeString(43705));
					tracer.Root = Path.Combine(SpeedTraceConfiguration.DataRoot, StringResources.DecodeString(43716));
					s_appTracer = tracer;
				}
				return tracer;
			}
		}

		public static MainForm Instance
		{
			get { return s_instance; }
			set { s_instance = value; }
		}

		/// <summary>
		/// Computed on every read from the data root. SaveDockLayout and the Load handler create
		/// the folder when it is missing.
		/// </summary>
		public static string UserDataDir
		{
			get
			{
				return Path.Combine(SpeedTraceConfiguration.DataRoot, StringResources.DecodeString(43725));
			}
		}

		/// <summary>
		/// Config folder next to the application. It holds the layout template used when no user
		/// layout exists.
		/// </summary>
		public static string InstallTemplateDir
		{
			get { return Path.Combine(SpeedTraceConfiguration.AppDir, "Config"); }
		}

		public static MessagesView MessageView
		{
			get { return s_messageView; }
			set { s_messageView = value; }
		}

		public static TraceSessionsView TraceSessionView
		{
			get { return s_traceSessionView; }
			set { s_traceSessionView = value; }
		}

		public static WorkspaceExplorerView WorkspaceExplorerView
		{
			get { return s_workspaceExplorerView; }
			set { s_workspaceExplorerView = value; }
		}

		/// <summary>
		/// Shared server port, 33334 by default. InitializeServerPort overrides it from the agent
		/// configuration and the command line, then copies the result to TraceSession.ServerPort.
		/// </summary>
		public static int ServerPort32
		{
			get { return ServerPort; }
			set { ServerPort = value; }
		}

		/// <summary>
		/// Project path to open at startup. When it is null, the Load handler opens the first
		/// recent workspace instead.
		/// </summary>
		public static string ProjectToLoad
		{
			get { return m_projectToLoad; }
			set { m_projectToLoad = value; }
		}

		public DockPanel DockingArea
		{
			get { return m_dockPanel; }
			set { m_dockPanel = value; }
		}
		#endregion Properties

		// ---
		#region Designer
		private System.ComponentModel.IContainer components = null;
		private WeifenLuo.WinFormsUI.Docking.DockPanel m_dockPanel;
		private System.Windows.Forms.MenuStrip m_mainMenu;
		private System.Windows.Forms.ToolStripMenuItem m_fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_openToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_openAppToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_newToolStripMenuItem1;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem m_addNewItemToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_newFolderToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem17;
		private System.Windows.Forms.ToolStripMenuItem m_existingProjectToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_addExistingArchiveToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem m_importAndExportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_newWorkspaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_importWorkspaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem18;
		private System.Windows.Forms.ToolStripMenuItem m_exportWorkspaceAndArchivesToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem m_saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_saveAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
		private System.Windows.Forms.ToolStripMenuItem m_recentProjectsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
		private System.Windows.Forms.ToolStripMenuItem m_exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_resetLayoutToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem m_solutionExplorerToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_messagesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_traceSessionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem m_optionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_traceProjectsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem activateAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deactivateAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
		private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_startDocumentsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
		private System.Windows.Forms.ToolStripMenuItem backupExportedSettingsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
		private System.Windows.Forms.ToolStripMenuItem m_settingsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_launchToolToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem onlineHelpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpSearchToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem websiteToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
		private System.Windows.Forms.ToolStripMenuItem m_requestLicenseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_requestQuoteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_scheduleMeetingToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator secondSeparator;
		private System.Windows.Forms.ToolStripMenuItem m_launchToolHelpToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem19;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem16;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
		private System.Windows.Forms.ToolStripMenuItem m_newProjectToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_addViewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_addViewToolStripMenuItem1;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem14;
		private System.Windows.Forms.ToolStripMenuItem m_addViewToolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem m_addViewToolStripMenuItem3;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
		private System.Windows.Forms.ToolStripMenuItem m_addViewToolStripMenuItem4;
		private System.Windows.Forms.ToolStripSeparator firstSeparator;
		private System.Windows.Forms.ToolStripMenuItem m_addViewToolStripMenuItem5;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only when disposing is true; the base form then
			// releases its own resources.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			DockPanelSkin dockPanelSkin1 = new DockPanelSkin();
			AutoHideStripSkin autoHideStripSkin1 = new AutoHideStripSkin();
			DockPanelGradient dockPanelGradient1 = new DockPanelGradient();
			TabGradient tabGradient1 = new TabGradient();
			DockPaneStripSkin dockPaneStripSkin1 = new DockPaneStripSkin();
			DockPaneStripGradient dockPaneStripGradient1 = new DockPaneStripGradient();
			TabGradient tabGradient4 = new TabGradient();
			DockPanelGradient dockPanelGradient4 = new DockPanelGradient();
			TabGradient tabGradient5 = new TabGradient();
			TabGradient tabGradient6 = new TabGradient();
			TabGradient tabGradient7 = new TabGradient();
			DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new DockPaneStripToolWindowGradient();
			TabGradient tabGradient8 = new TabGradient();
			TabGradient tabGradient9 = new TabGradient();
			DockPanelGradient dockPanelGradient5 = new DockPanelGradient();
			TabGradient tabGradient10 = new TabGradient();
			TabGradient tabGradient11 = new TabGradient();
			TabGradient tabGradient12 = new TabGradient();
			TabGradient tabGradient13 = new TabGradient();
			this.m_mainMenu = new System.Windows.Forms.MenuStrip();
			this.m_fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_openAppToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_newToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.m_addNewItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_newProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_addViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_addViewToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
			this.m_addViewToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.m_addViewToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
			this.m_addViewToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.m_addViewToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
			this.m_newFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();
			this.m_existingProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_addExistingArchiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.m_importAndExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_newWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_importWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
			this.m_exportWorkspaceAndArchivesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.m_saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.m_recentProjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
			this.m_exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_resetLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.m_solutionExplorerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_traceSessionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_messagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.m_optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_traceProjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.activateAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deactivateAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
			this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_startDocumentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
			this.backupExportedSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
			this.m_settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_launchToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.onlineHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
			this.m_requestLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_requestQuoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_scheduleMeetingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
			this.websiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.m_launchToolHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
			this.m_dockPanel.Theme = new WeifenLuo.WinFormsUI.Docking.VS2015LightTheme();
			this.m_mainMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_mainMenu
			// 
			this.m_mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_fileToolStripMenuItem,
            this.m_viewToolStripMenuItem,
            this.m_traceProjectsToolStripMenuItem,
            this.m_toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.m_mainMenu.Location = new System.Drawing.Point(0, 0);
			this.m_mainMenu.Name = "m_mainMenu";
            this.m_mainMenu.Size = new System.Drawing.Size(1264, 24);
			this.m_mainMenu.TabIndex = 2;
			this.m_mainMenu.Text = "menuStrip1";
			// 
			// m_fileToolStripMenuItem
			// 
			this.m_fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_openToolStripMenuItem,
            this.toolStripMenuItem2,
            this.m_addNewItemToolStripMenuItem,
            this.toolStripMenuItem5,
            this.m_importAndExportToolStripMenuItem,
            this.toolStripMenuItem6,
            this.m_saveToolStripMenuItem,
            this.m_saveAsToolStripMenuItem,
            this.m_saveAllToolStripMenuItem,
            this.toolStripMenuItem7,
            this.m_recentProjectsToolStripMenuItem,
            this.toolStripMenuItem10,
            this.m_exitToolStripMenuItem});
			this.m_fileToolStripMenuItem.Name = "m_fileToolStripMenuItem";
			this.m_fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.m_fileToolStripMenuItem.Text = "&File";
			this.m_fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.FileToolStripMenuItemDropDownOpening);
			// 
			// m_openToolStripMenuItem
			// 
			this.m_openToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_openAppToolStripMenuItem,
            this.m_newToolStripMenuItem1});
			this.m_openToolStripMenuItem.Name = "m_openToolStripMenuItem";
			this.m_openToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
			this.m_openToolStripMenuItem.Text = "&Open";
			// 
			// m_openAppToolStripMenuItem
			// 
			this.m_openAppToolStripMenuItem.Name = "m_openAppToolStripMenuItem";
            this.m_openAppToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
			this.m_openAppToolStripMenuItem.Text = "&Project...";
			this.m_openAppToolStripMenuItem.Click += new System.EventHandler(this.M_openToolStripMenuItem_Click);
			// 
			// m_newToolStripMenuItem1
			// 
			this.m_newToolStripMenuItem1.Name = "m_newToolStripMenuItem1";
            this.m_newToolStripMenuItem1.Size = new System.Drawing.Size(141, 22);
			this.m_newToolStripMenuItem1.Text = "W&orkspace...";
			this.m_newToolStripMenuItem1.Click += new System.EventHandler(this.M_newToolStripMenuItem_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(184, 6);
			// 
			// m_addNewItemToolStripMenuItem
			// 
			this.m_addNewItemToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_newProjectToolStripMenuItem,
            this.m_addViewToolStripMenuItem,
            this.toolStripMenuItem16,
            this.m_newFolderToolStripMenuItem,
            this.toolStripMenuItem17,
            this.m_existingProjectToolStripMenuItem,
            this.m_addExistingArchiveToolStripMenuItem});
			this.m_addNewItemToolStripMenuItem.Name = "m_addNewItemToolStripMenuItem";
			this.m_addNewItemToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
			this.m_addNewItemToolStripMenuItem.Text = "Add New I&tem";
			this.m_addNewItemToolStripMenuItem.DropDownOpening += new System.EventHandler(this.AddNewItemToolStripMenuItem_DropDownOpening);
			// 
			// m_newProjectToolStripMenuItem
			// 
			this.m_newProjectToolStripMenuItem.Image = ImageResources.newproj_design2;
			this.m_newProjectToolStripMenuItem.Name = "m_newProjectToolStripMenuItem";
			this.m_newProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.m_newProjectToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.m_newProjectToolStripMenuItem.Text = "&Project...";
			this.m_newProjectToolStripMenuItem.Click += new System.EventHandler(this.NewProjectToolStripMenuItemClick);
			// 
			// m_addViewToolStripMenuItem
			// 
			this.m_addViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_addViewToolStripMenuItem1,
            this.toolStripMenuItem14,
            this.m_addViewToolStripMenuItem2,
            this.m_addViewToolStripMenuItem3,
            this.toolStripMenuItem15,
            this.m_addViewToolStripMenuItem4,
            this.firstSeparator,
            this.m_addViewToolStripMenuItem5});
			this.m_addViewToolStripMenuItem.Name = "m_addViewToolStripMenuItem";
			this.m_addViewToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.m_addViewToolStripMenuItem.Text = StringResources.DecodeString(46194);
			this.m_addViewToolStripMenuItem.Visible = false;
			// 
			// m_addViewToolStripMenuItem1
			// 
			this.m_addViewToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(46235))));
			this.m_addViewToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.Teal;
			this.m_addViewToolStripMenuItem1.Name = "m_addViewToolStripMenuItem1";
			this.m_addViewToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.G)));
			this.m_addViewToolStripMenuItem1.Size = new System.Drawing.Size(316, 22);
			this.m_addViewToolStripMenuItem1.Text = StringResources.DecodeString(46385);
			// 
			// toolStripMenuItem14
			// 
			this.toolStripMenuItem14.Name = "toolStripMenuItem14";
			this.toolStripMenuItem14.Size = new System.Drawing.Size(313, 6);
			// 
			// m_addViewToolStripMenuItem2
			// 
			this.m_addViewToolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(46469))));
			this.m_addViewToolStripMenuItem2.ImageTransparentColor = System.Drawing.Color.Teal;
			this.m_addViewToolStripMenuItem2.Name = "m_addViewToolStripMenuItem2";
			this.m_addViewToolStripMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.I)));
			this.m_addViewToolStripMenuItem2.Size = new System.Drawing.Size(316, 22);
			this.m_addViewToolStripMenuItem2.Text = StringResources.DecodeString(46615);
			// 
			// m_addViewToolStripMenuItem3
			// 
			this.m_addViewToolStripMenuItem3.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(46668))));
			this.m_addViewToolStripMenuItem3.Name = "m_addViewToolStripMenuItem3";
			this.m_addViewToolStripMenuItem3.Size = new System.Drawing.Size(316, 22);
			this.m_addViewToolStripMenuItem3.Text = StringResources.DecodeString(46874);
			// 
			// toolStripMenuItem15
			// 
			this.toolStripMenuItem15.Name = "toolStripMenuItem15";
			this.toolStripMenuItem15.Size = new System.Drawing.Size(313, 6);
			// 
			// m_addViewToolStripMenuItem4
			// 
			this.m_addViewToolStripMenuItem4.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(46996))));
			this.m_addViewToolStripMenuItem4.ImageTransparentColor = System.Drawing.Color.Teal;
			this.m_addViewToolStripMenuItem4.Name = "m_addViewToolStripMenuItem4";
			this.m_addViewToolStripMenuItem4.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.W)));
			this.m_addViewToolStripMenuItem4.Size = new System.Drawing.Size(316, 22);
			this.m_addViewToolStripMenuItem4.Text = StringResources.DecodeString(47174);
			// 
			// firstSeparator
			// 
			this.firstSeparator.Name = "firstSeparator";
			this.firstSeparator.Size = new System.Drawing.Size(313, 6);
			// 
			// m_addViewToolStripMenuItem5
			// 
			this.m_addViewToolStripMenuItem5.Name = "m_addViewToolStripMenuItem5";
			this.m_addViewToolStripMenuItem5.Size = new System.Drawing.Size(316, 22);
			this.m_addViewToolStripMenuItem5.Text = StringResources.DecodeString(47308);
			// 
			// toolStripMenuItem16
			// 
			this.toolStripMenuItem16.Name = "toolStripMenuItem16";
			this.toolStripMenuItem16.Size = new System.Drawing.Size(203, 6);
			// 
			// m_newFolderToolStripMenuItem
			// 
			this.m_newFolderToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(47361))));
			this.m_newFolderToolStripMenuItem.Name = "m_newFolderToolStripMenuItem";
			this.m_newFolderToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.F)));
            this.m_newFolderToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.m_newFolderToolStripMenuItem.Text = "&Folder";
			this.m_newFolderToolStripMenuItem.Click += new System.EventHandler(this.M_NewFolderToolStripMenuItem_Click);
			// 
			// toolStripMenuItem17
			// 
			this.toolStripMenuItem17.Name = "toolStripMenuItem17";
			this.toolStripMenuItem17.Size = new System.Drawing.Size(203, 6);
			// 
			// m_existingProjectToolStripMenuItem
			// 
			this.m_existingProjectToolStripMenuItem.Name = "m_existingProjectToolStripMenuItem";
            this.m_existingProjectToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.m_existingProjectToolStripMenuItem.Text = "&Project...";
			this.m_existingProjectToolStripMenuItem.Click += new System.EventHandler(this.M_ExistingProjectToolStripMenuItem_Click);
			// 
			// m_addExistingArchiveToolStripMenuItem
			// 
            this.m_addExistingArchiveToolStripMenuItem.Name = "m_addExistingArchiveToolStripMenuItem";
            this.m_addExistingArchiveToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.m_addExistingArchiveToolStripMenuItem.Text = "&Archive...";
			this.m_addExistingArchiveToolStripMenuItem.Click += new System.EventHandler(this.M_addExistingArchiveToolStripMenuItem_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(184, 6);
            // 
            // m_importAndExportToolStripMenuItem
            // 
            this.m_importAndExportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_newWorkspaceToolStripMenuItem,
            this.m_importWorkspaceToolStripMenuItem,
            this.toolStripMenuItem18,
            this.m_exportWorkspaceAndArchivesToolStripMenuItem});
            this.m_importAndExportToolStripMenuItem.Name = "m_importAndExportToolStripMenuItem";
            this.m_importAndExportToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.m_importAndExportToolStripMenuItem.Text = "Import and Export Workspace and Archives";
            // 
            // m_newWorkspaceToolStripMenuItem
            // 
            this.m_newWorkspaceToolStripMenuItem.Name = "m_newWorkspaceToolStripMenuItem";
            this.m_newWorkspaceToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.m_newWorkspaceToolStripMenuItem.Text = StringResources.DecodeString(47896);
            this.m_newWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.M_NewWorkspaceToolStripMenuItem_Click);
            // 
            // m_importWorkspaceToolStripMenuItem
            // 
            this.m_importWorkspaceToolStripMenuItem.Name = "m_importWorkspaceToolStripMenuItem";
            this.m_importWorkspaceToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.m_importWorkspaceToolStripMenuItem.Text = StringResources.DecodeString(47992);
            this.m_importWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.M_ImportWorkspaceToolStripMenuItem_Click);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(242, 6);
            // 
            // m_exportWorkspaceAndArchivesToolStripMenuItem
            // 
            this.m_exportWorkspaceAndArchivesToolStripMenuItem.Name = "m_exportWorkspaceAndArchivesToolStripMenuItem";
            this.m_exportWorkspaceAndArchivesToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.m_exportWorkspaceAndArchivesToolStripMenuItem.Text = "Export Workspace and Archives";
            this.m_exportWorkspaceAndArchivesToolStripMenuItem.Click += new System.EventHandler(this.ExportWorkspaceAndProjectsToolStripMenuItemClick);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(184, 6);
			// 
			// m_saveToolStripMenuItem
			// 
			this.m_saveToolStripMenuItem.Name = "m_saveToolStripMenuItem";
			this.m_saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.m_saveToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
			this.m_saveToolStripMenuItem.Text = "&Save";
			this.m_saveToolStripMenuItem.Click += new System.EventHandler(this.M_SaveToolStripMenuItem_Click);
            // 
            // m_saveAsToolStripMenuItem
            // 
            this.m_saveAsToolStripMenuItem.Name = "m_saveAsToolStripMenuItem";
			this.m_saveAsToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
			this.m_saveAsToolStripMenuItem.Text = "Save &As...";
			this.m_saveAsToolStripMenuItem.Click += new System.EventHandler(this.M_SaveAsToolStripMenuItem_Click);
			// 
			// m_saveAllToolStripMenuItem
			// 
			this.m_saveAllToolStripMenuItem.Name = "m_saveAllToolStripMenuItem";
			this.m_saveAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.S)));
			this.m_saveAllToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
			this.m_saveAllToolStripMenuItem.Text = "Sav&e All";
			this.m_saveAllToolStripMenuItem.Click += new System.EventHandler(this.M_SaveAllToolStripMenuItem_Click);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(184, 6);
			// 
			// m_recentProjectsToolStripMenuItem
			// 
			this.m_recentProjectsToolStripMenuItem.Name = "m_recentProjectsToolStripMenuItem";
			this.m_recentProjectsToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
			this.m_recentProjectsToolStripMenuItem.Text = "&Recent Workspaces";
			// 
			// toolStripMenuItem10
			// 
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			this.toolStripMenuItem10.Size = new System.Drawing.Size(184, 6);
			// 
			// m_exitToolStripMenuItem
			// 
			this.m_exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(48616))));
			this.m_exitToolStripMenuItem.Name = "m_exitToolStripMenuItem";
			this.m_exitToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
			this.m_exitToolStripMenuItem.Text = "E&xit";
			this.m_exitToolStripMenuItem.Click += new System.EventHandler(this._Exit_Click);
			// 
			// m_viewToolStripMenuItem
			// 
			this.m_viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_resetLayoutToolStripMenuItem,
            this.toolStripMenuItem3,
            this.m_solutionExplorerToolStripMenuItem,
            this.m_traceSessionsToolStripMenuItem,
            this.m_messagesToolStripMenuItem,
            this.toolStripMenuItem4,
            this.m_optionsToolStripMenuItem});
			this.m_viewToolStripMenuItem.Name = "m_viewToolStripMenuItem";
			this.m_viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.m_viewToolStripMenuItem.Text = "&View";
			this.m_viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.WindowToolStripMenuItem_DropDownOpening);
			// 
			// m_resetLayoutToolStripMenuItem
			// 
			this.m_resetLayoutToolStripMenuItem.Name = "m_resetLayoutToolStripMenuItem";
			this.m_resetLayoutToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
			this.m_resetLayoutToolStripMenuItem.Text = StringResources.DecodeString(48854);
			this.m_resetLayoutToolStripMenuItem.Click += new System.EventHandler(this.M_resetLayoutToolStripMenuItem_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(196, 6);
			// 
			// m_solutionExplorerToolStripMenuItem
			// 
			this.m_solutionExplorerToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_solutionExplorerToolStripMenuItem.Image")));
			this.m_solutionExplorerToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
			this.m_solutionExplorerToolStripMenuItem.Name = "m_solutionExplorerToolStripMenuItem";
			this.m_solutionExplorerToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
			this.m_solutionExplorerToolStripMenuItem.Text = "S&olution Explorer";
			this.m_solutionExplorerToolStripMenuItem.Click += new System.EventHandler(this.SolutionExplorerToolStripMenuItem_Click);
			// 
			// m_traceSessionsToolStripMenuItem
			// 
			this.m_traceSessionsToolStripMenuItem.Image = ImageResources.tracesessions;
			this.m_traceSessionsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
			this.m_traceSessionsToolStripMenuItem.Name = "m_traceSessionsToolStripMenuItem";
			this.m_traceSessionsToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
			this.m_traceSessionsToolStripMenuItem.Text = "&Trace Sessions";
			this.m_traceSessionsToolStripMenuItem.Click += new System.EventHandler(this.TraceSessionsToolStripMenuItem_Click);
			// 
			// m_messagesToolStripMenuItem
			// 
            this.m_messagesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_messagesToolStripMenuItem.Image")));
            this.m_messagesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
			this.m_messagesToolStripMenuItem.Name = "m_messagesToolStripMenuItem";
			this.m_messagesToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
			this.m_messagesToolStripMenuItem.Text = "&Messages";
			this.m_messagesToolStripMenuItem.Click += new System.EventHandler(this.m_messagesToolStripMenuItem_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(196, 6);
			// 
			// m_optionsToolStripMenuItem
			// 
			this.m_optionsToolStripMenuItem.Name = "m_optionsToolStripMenuItem";
			this.m_optionsToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
			this.m_optionsToolStripMenuItem.Text = "Options";
			this.m_optionsToolStripMenuItem.Click += new System.EventHandler(this.M_OptionsToolStripMenuItem_Click);
			// 
			// m_traceProjectsToolStripMenuItem
			// 
			this.m_traceProjectsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.activateAllToolStripMenuItem,
            this.deactivateAllToolStripMenuItem,
            this.toolStripMenuItem12,
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem});
			this.m_traceProjectsToolStripMenuItem.Name = "m_traceProjectsToolStripMenuItem";
			this.m_traceProjectsToolStripMenuItem.Size = new System.Drawing.Size(91, 20);
			this.m_traceProjectsToolStripMenuItem.Text = "Trace";
			this.m_traceProjectsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.m_traceProjectsToolStripMenuItem_DropDownOpening);
			// 
			// activateAllToolStripMenuItem
			// 
			this.activateAllToolStripMenuItem.Enabled = false;
			this.activateAllToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("activateAllToolStripMenuItem.Image")));
			this.activateAllToolStripMenuItem.Name = "activateAllToolStripMenuItem";
			this.activateAllToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.activateAllToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
			this.activateAllToolStripMenuItem.Text = "Activate All Trace Projects";
			this.activateAllToolStripMenuItem.Click += new System.EventHandler(this.ActivateAllToolStripMenuItemClick);
			// 
			// deactivateAllToolStripMenuItem
			// 
			this.deactivateAllToolStripMenuItem.Enabled = false;
			this.deactivateAllToolStripMenuItem.Name = "deactivateAllToolStripMenuItem";
			this.deactivateAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F5 | System.Windows.Forms.Keys.Shift)));
			this.deactivateAllToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
			this.deactivateAllToolStripMenuItem.Text = "Deactivate All Trace Projects";
			this.deactivateAllToolStripMenuItem.Click += new System.EventHandler(this.deactivateAllToolStripMenuItem_Click);
			// 
			// toolStripMenuItem12
			// 
			this.toolStripMenuItem12.Name = "toolStripMenuItem12";
			this.toolStripMenuItem12.Size = new System.Drawing.Size(249, 6);
			// 
			// startToolStripMenuItem
			// 
			this.startToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("startToolStripMenuItem.Image")));
			this.startToolStripMenuItem.Name = "startToolStripMenuItem";
			this.startToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
			this.startToolStripMenuItem.Text = "&Start Recording";
			this.startToolStripMenuItem.Click += new System.EventHandler(this.StartToolStripMenuItemClick);
			// 
			// stopToolStripMenuItem
			// 
			this.stopToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("stopToolStripMenuItem.Image")));
			this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
			this.stopToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
			this.stopToolStripMenuItem.Text = "S&top Recording";
			this.stopToolStripMenuItem.Click += new System.EventHandler(this.StopToolStripMenuItemClick);
			// 
			// m_toolsToolStripMenuItem
			// 
			this.m_toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_startDocumentsToolStripMenuItem,
            this.toolStripMenuItem8,
            this.backupExportedSettingsToolStripMenuItem,
            this.toolStripMenuItem9,
            this.m_settingsToolStripMenuItem,
            this.m_launchToolToolStripMenuItem});
			this.m_toolsToolStripMenuItem.Name = "m_toolsToolStripMenuItem";
			this.m_toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
			this.m_toolsToolStripMenuItem.Text = "&Tools";
			// 
			// m_startDocumentsToolStripMenuItem
			// 
			this.m_startDocumentsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(50303))));
			this.m_startDocumentsToolStripMenuItem.Name = "m_startDocumentsToolStripMenuItem";
			this.m_startDocumentsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.B)));
			this.m_startDocumentsToolStripMenuItem.Size = new System.Drawing.Size(337, 22);
			this.m_startDocumentsToolStripMenuItem.Text = StringResources.DecodeString(50465);
			this.m_startDocumentsToolStripMenuItem.Click += new System.EventHandler(this.StartDocumentsToolStripMenuItemClick);
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			this.toolStripMenuItem8.Size = new System.Drawing.Size(334, 6);
			// 
			// backupExportedSettingsToolStripMenuItem
			// 
			this.backupExportedSettingsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(50579))));
			this.backupExportedSettingsToolStripMenuItem.Name = "backupExportedSettingsToolStripMenuItem";
            this.backupExportedSettingsToolStripMenuItem.Size = new System.Drawing.Size(337, 22);
			this.backupExportedSettingsToolStripMenuItem.Text = "Backup Settings";
			this.backupExportedSettingsToolStripMenuItem.Click += new System.EventHandler(this.backupSettingsToolStripMenuItem_Click);
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			this.toolStripMenuItem9.Size = new System.Drawing.Size(334, 6);
			// 
			// m_settingsToolStripMenuItem
			// 
			this.m_settingsToolStripMenuItem.Name = "m_settingsToolStripMenuItem";
			this.m_settingsToolStripMenuItem.Size = new System.Drawing.Size(337, 22);
			this.m_settingsToolStripMenuItem.Text = StringResources.DecodeString(50894);
			this.m_settingsToolStripMenuItem.Click += new System.EventHandler(this.M_SettingsToolStripMenuItem_Click);
			// 
			// m_launchToolToolStripMenuItem
			// 
			this.m_launchToolToolStripMenuItem.Name = "m_launchToolToolStripMenuItem";
			this.m_launchToolToolStripMenuItem.Size = new System.Drawing.Size(337, 22);
			this.m_launchToolToolStripMenuItem.Text = StringResources.DecodeString(50974);
			this.m_launchToolToolStripMenuItem.Click += new System.EventHandler(this.M_LaunchToolToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onlineHelpToolStripMenuItem,
            this.helpSearchToolStripMenuItem,
            this.toolStripMenuItem13,
            this.m_requestLicenseToolStripMenuItem,
            this.m_requestQuoteToolStripMenuItem,
            this.m_scheduleMeetingToolStripMenuItem,
            this.toolStripMenuItem11,
            this.websiteToolStripMenuItem,
            this.secondSeparator,
            this.m_launchToolHelpToolStripMenuItem,
            this.toolStripMenuItem19,
            this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "Help";
			this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
			// 
			// onlineHelpToolStripMenuItem
			// 
			this.onlineHelpToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("onlineHelpToolStripMenuItem.Image")));
			this.onlineHelpToolStripMenuItem.Name = "onlineHelpToolStripMenuItem";
			this.onlineHelpToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.onlineHelpToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
			this.onlineHelpToolStripMenuItem.Text = "&Index";
			this.onlineHelpToolStripMenuItem.Click += new System.EventHandler(this.ShowHelpTopic);
			// 
			// helpSearchToolStripMenuItem
			// 
			this.helpSearchToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("helpSearchToolStripMenuItem.Image")));
			this.helpSearchToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
			this.helpSearchToolStripMenuItem.Name = "helpSearchToolStripMenuItem";
			this.helpSearchToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
			this.helpSearchToolStripMenuItem.Text = "Search";
			this.helpSearchToolStripMenuItem.Click += new System.EventHandler(this.HelpSearchToolStripMenuItemClick);
			// 
			// toolStripMenuItem13
			// 
			this.toolStripMenuItem13.Name = "toolStripMenuItem13";
			this.toolStripMenuItem13.Size = new System.Drawing.Size(287, 6);
			// 
			// m_requestLicenseToolStripMenuItem
			// 
			this.m_requestLicenseToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(51377))));
			this.m_requestLicenseToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
			this.m_requestLicenseToolStripMenuItem.Name = "m_requestLicenseToolStripMenuItem";
			this.m_requestLicenseToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
			this.m_requestLicenseToolStripMenuItem.Text = StringResources.DecodeString(51515);
			this.m_requestLicenseToolStripMenuItem.Click += new System.EventHandler(this.RequestLicenseToolStripMenuItemClick);
			// 
			// m_requestQuoteToolStripMenuItem
			// 
			this.m_requestQuoteToolStripMenuItem.Name = "m_requestQuoteToolStripMenuItem";
			this.m_requestQuoteToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
			this.m_requestQuoteToolStripMenuItem.Text = StringResources.DecodeString(51609);
			this.m_requestQuoteToolStripMenuItem.Click += new System.EventHandler(this.RequestQuoteToolStripMenuItemClick);
			// 
			// m_scheduleMeetingToolStripMenuItem
			// 
			this.m_scheduleMeetingToolStripMenuItem.Name = "m_scheduleMeetingToolStripMenuItem";
			this.m_scheduleMeetingToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
			this.m_scheduleMeetingToolStripMenuItem.Text = StringResources.DecodeString(51705);
			this.m_scheduleMeetingToolStripMenuItem.Click += new System.EventHandler(this.ScheduleMeetingToolStripMenuItemClick);
			// 
			// toolStripMenuItem11
			// 
			this.toolStripMenuItem11.Name = "toolStripMenuItem11";
			this.toolStripMenuItem11.Size = new System.Drawing.Size(287, 6);
			// 
			// websiteToolStripMenuItem
			// 
			this.websiteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(51781))));
            this.websiteToolStripMenuItem.Name = "websiteToolStripMenuItem";
            this.websiteToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
			this.websiteToolStripMenuItem.Text = "&Website / Release Notes";
			this.websiteToolStripMenuItem.Click += new System.EventHandler(this.WebsiteToolStripMenuItemClick);
			// 
			// secondSeparator
			// 
			this.secondSeparator.Name = "secondSeparator";
			this.secondSeparator.Size = new System.Drawing.Size(287, 6);
			// 
			// m_launchToolHelpToolStripMenuItem
			// 
			this.m_launchToolHelpToolStripMenuItem.Name = "m_launchToolHelpToolStripMenuItem";
			this.m_launchToolHelpToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
			this.m_launchToolHelpToolStripMenuItem.Text = StringResources.DecodeString(52051);
			this.m_launchToolHelpToolStripMenuItem.Click += new System.EventHandler(this.M_LaunchToolHelpToolStripMenuItem_Click);
			// 
			// toolStripMenuItem19
			// 
			this.toolStripMenuItem19.Name = "toolStripMenuItem19";
			this.toolStripMenuItem19.Size = new System.Drawing.Size(287, 6);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
			this.aboutToolStripMenuItem.Text = "About Trace Studio";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// m_dockPanel
			// 
			this.m_dockPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_dockPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			this.m_dockPanel.DockBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			this.m_dockPanel.Location = new System.Drawing.Point(0, 27);
			this.m_dockPanel.Name = "m_dockPanel";
			this.m_dockPanel.ShowAutoHideContentOnHover = false;
			this.m_dockPanel.Size = new System.Drawing.Size(1264, 734);
			dockPanelGradient1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			dockPanelGradient1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
			autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
			tabGradient1.EndColor = System.Drawing.SystemColors.Control;
			tabGradient1.StartColor = System.Drawing.SystemColors.Control;
			tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
			autoHideStripSkin1.TabGradient = tabGradient1;
			autoHideStripSkin1.TextFont = new System.Drawing.Font("Segoe UI", 9F);
			dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
			tabGradient4.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
			tabGradient4.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
			tabGradient4.TextColor = System.Drawing.Color.White;
			dockPaneStripGradient1.ActiveTabGradient = tabGradient4;
			dockPanelGradient4.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			dockPanelGradient4.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			dockPaneStripGradient1.DockStripGradient = dockPanelGradient4;
			tabGradient5.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			tabGradient5.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			tabGradient5.TextColor = System.Drawing.Color.Black;
			dockPaneStripGradient1.InactiveTabGradient = tabGradient5;
			tabGradient6.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(206)))), ((int)(((byte)(219)))));
			tabGradient6.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(206)))), ((int)(((byte)(219)))));
			tabGradient6.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(113)))), ((int)(((byte)(113)))));
			tabGradient7.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(151)))), ((int)(((byte)(234)))));
			tabGradient7.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(151)))), ((int)(((byte)(234)))));
			tabGradient7.TextColor = System.Drawing.Color.White;
			dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
			dockPaneStripSkin1.TextFont = new System.Drawing.Font("Segoe UI", 9F);
			tabGradient8.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(170)))), ((int)(((byte)(220)))));
			tabGradient8.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			tabGradient8.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
			tabGradient8.TextColor = System.Drawing.Color.White;
			dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient8;
			tabGradient9.EndColor = System.Drawing.SystemColors.ControlLightLight;
			tabGradient9.StartColor = System.Drawing.SystemColors.ControlLightLight;
			tabGradient9.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
			dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient9;
			dockPanelGradient5.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			dockPanelGradient5.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient5;
			tabGradient10.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			tabGradient10.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			tabGradient10.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			tabGradient10.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient10;
			tabGradient11.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			tabGradient11.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
			tabGradient11.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient11;
			tabGradient12.EndColor = System.Drawing.SystemColors.Control;
			tabGradient12.StartColor = System.Drawing.SystemColors.Control;
			tabGradient12.TextColor = System.Drawing.SystemColors.ControlText;
			tabGradient13.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(222)))), ((int)(((byte)(245)))));
			tabGradient13.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(222)))), ((int)(((byte)(245)))));
			tabGradient13.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
			dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
			this.m_dockPanel.TabIndex = 0;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1264, 761);
			this.Controls.Add(this.m_mainMenu);
			this.Controls.Add(this.m_dockPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SpeedTraceMainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Trace Studio";
			this.m_mainMenu.ResumeLayout(false);
			this.m_mainMenu.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		#endregion Designer
		// ---
		#region private members

		private void Agent_StatusChanged(object state)
		{
			// Called by the agent with the status text as state. During an evaluation with days
			// left, the title shows the evaluation text and the status is ignored. Otherwise the
			// title update is run on the UI thread with Invoke, which blocks the calling thread
			// until it finishes.
			string status = (string)state;
			if (TraceLicenseGuard.EvalDaysLeft > 0)
			{
				if (Agent.IsEvaluation)
				{
					Action<object> showEvaluation = delegate (object obj)
					{
						Text = string.Format(StringResources.DecodeString(95427), VersionInfo.ProductNameAndVersion, TraceLicenseGuard.EvalDaysLeft);
					};
					// Invoke runs the delegate on the UI thread. The one-element array fills the
					// delegate's single parameter.
					object evaluationResult = this.Invoke(showEvaluation, new object[1]);
					return;
				}
			}

			// The title moves between three states. An empty status sets the plain product title.
			// A title that contains the decoded marker anywhere after its first character is
			// restored from m_savedTitle. Otherwise the current title is saved and the status is
			// appended between two decoded fragments.
			Action<object> showStatus = delegate (object obj)
			{
				if (string.IsNullOrEmpty(status))
				{
					Text = StringResources.DecodeString(90250) + VersionInfo.ProductNameAndVersion;
					return;
				}
				if (Text.IndexOf(StringResources.DecodeString(95502)) > 0)
				{
					Text = m_savedTitle;
					return;
				}
				m_savedTitle = Text;
				Text = StringResources.DecodeString(90250) + VersionInfo.ProductNameAndVersion + StringResources.DecodeString(95535) + status + StringResources.DecodeString(15935);
			};
			object result = this.Invoke(showStatus, new object[1]);
		}

		/// <summary>
		/// Reconnect and Connect both go through the Agent property, which refreshes the license
		/// first when the session is disconnected.
		/// </summary>
		public bool Reconnect()
		{
			return Agent.Reconnect(true);
		}

		public bool Connect()
		{
			return Agent.Connect(true);
		}

        /// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SpeedTraceMainFrm_Load(object sender, EventArgs e)
		{
			// Agent is null if the migration thread has not yet created the license guard, and
			// then neither event is subscribed here.
			if (Agent != null)
			{
				Agent.ShutdownRequested += Agent_ShutdownRequested;
				Agent.StatusChanged += Agent_StatusChanged;
			}
			// The server port is settled before any workspace or trace session is opened below.
			InitializeServerPort();
			swizzleNameSpace.LogStep("Updating GUI");
			SuspendLayout();
			try
			{
				bool layoutLoaded;
				try
				{
					// If the user data folder did not exist, it is created and the layout is read
					// from the install template folder instead, since the new folder holds no
					// saved layout yet.
					string layoutPath = UserDataDir;
					if (!Directory.Exists(layoutPath))
					{
						Directory.CreateDirectory(layoutPath);
						layoutPath = InstallTemplateDir;
					}
					// SaveLayout loads the dock layout from the folder. It returns true only when
					// the workspace explorer is part of the result; false, or any exception, falls
					// back to the default layout.
					layoutLoaded = SaveLayout(layoutPath);
				}
				catch
				{
					layoutLoaded = false;
				}
				if (!layoutLoaded)
				{
					RestoreDefaultLayout();
				}
			}
			catch (Exception ex)
			{
				// A failure while restoring the default layout closes the window and then reports
				// the error.
				Close();
				ReportError(ex);
			}

            swizzleNameSpace.LogStep("Updating GUI");
			// With no startup project, the first recent workspace is loaded together with its
			// layout. A project path goes through OpenProjectFile, and if that throws, the recent
			// workspace is opened instead.
			if (ProjectToLoad == null)
			{
				OpenWorkspace(null, true, false);
			}
			else
			{
				try
				{
					var projectName = OpenProjectFile(ProjectToLoad);
				}
				catch
				{
					OpenWorkspace(null, true, false);
				}
			}
            swizzleNameSpace.LogStep("Updating GUI");

            ResumeLayout();
			// StartupThread waits out the two-second splash period in the background, then
			// continues startup on the UI thread.
			m_startupThread = new Thread(StartupThread);
			m_startupThread.Start();

			WorkspaceExplorerView.Activate();
			// CheckSingleInstance runs on a pool thread, off the UI thread. It kills this process
			// when the agent cannot be connected and another instance of either checked process
			// name is running.
			ThreadPool.QueueUserWorkItem(CheckSingleInstance);
			StartServiceToAllowClientEvents();
		}

		private string ServiceName { set { m_serviceName = value; } get { return m_serviceName; } }

		private void StartServiceToAllowClientEvents()
		{
			// This fixed number is used only to build the IPC port name, which becomes
			// TraceStudioChannel_8085.
			int port = 8085;
			// Any failure while opening the channel or publishing the form is swallowed, and the
			// form is then simply not reachable from outside.
			try
			{
				OpenChannel(port);
                // Publishing this form under ServiceName lets out-of-process clients call the
                // ISTPRoom2 methods below. A null name is replaced by an empty string.
                RemotingServices.Marshal(this, ServiceName ?? "");
			}
			catch
			{
			}
		}

		private static void OpenChannel(int p)
		{
			// Channel settings: the pipe name comes from p, access is limited to a group named
			// after the current Windows user, and exclusiveAddressUse keeps another channel from
			// claiming the same name.
			Hashtable properties = new Hashtable();
			properties["portName"] = string.Format("TraceStudioChannel_{0}", p);
			using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
			{
				properties["authorizedGroup"] = identity.Name;
			}
			properties["exclusiveAddressUse"] = true;
			IpcChannel channel = new IpcChannel(properties, null, null);
			ChannelServices.RegisterChannel(channel, false);
		}

		/// <summary>
		/// Returns the configured license file path. When none is set, it resolves SpeedTrace.slip3
		/// through GetBestPath and stores the result back in the configuration, so later reads
		/// return it directly.
		/// </summary>
		private string ApplicationPath
        {
            get
            {
                string path = SpeedTraceConfiguration.LicenseFile;
                if (!string.IsNullOrEmpty(path))
                {
                    return path;
                }

                string pathAppData = SpeedTraceConfiguration.GetBestPath("SpeedTrace.slip3");
                SpeedTraceConfiguration.LicenseFile = pathAppData;
                return pathAppData;
            }
        }

		/// <summary>
		/// Ensure that shutdown is always executed on the GUI thread
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="force"></param>
		private void Agent_ShutdownRequested(Object sender, bool force)
		{
			// When called from another thread, the handler re-enters itself through Invoke. The
			// save-and-close steps below then always run on the GUI thread.
			if (InvokeRequired)
			{
				Invoke(new AgentShutdownHandler(Agent_ShutdownRequested), sender, force);
				return;
			}

            // Everything is saved before closing. OnClosing still asks the explorer to close the
            // workspace, and that step can cancel the close.
            M_SaveAllToolStripMenuItem_Click(null, null);
			Close();
		}

		/// <summary>
		/// Runs on the thread started by the constructor. It sets the copy-deployment flag from
		/// whether this is an installed version, creates the license guard with the version and
		/// platform name, then starts a program from the application folder with the argument
		/// callerClient. Any exception ends the thread quietly, and m_licenseGuard stays null if it
		/// had not yet been assigned.
		/// </summary>
		private void ThreadV412Migration()
		{
			try
			{
                string entryPath = SpeedTraceConfiguration.AppDir;
				string path = Path.Combine(entryPath, StringResources.DecodeString(43648));
				TraceLicenseGuard.IsXCopyVersion = !SpeedTraceConfiguration.IsInstalledVersion;
				m_licenseGuard = new TraceLicenseGuard(this, StringResources.DecodeString(43671), VersionInfo.VersionWithoutBuild, AgentName);
				Process p = Process.Start(path, "callerClient");
				// Close releases only the process handle; the started program keeps running and is
				// not waited for.
				p?.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// The port is resolved in this order: default 33334, then the agent configuration file,
		/// then every command-line argument that starts with the decoded prefix, with the last
		/// parsable one winning. For example, that prefix followed by 40000 sets the port to 40000;
		/// a non-numeric remainder is ignored.
		/// </summary>
		private static void InitializeServerPort()
		{
			try
			{
				if (s_serverPortInitialized)
				{
					return;
				}
				try
				{
					// If the configuration cannot be loaded, the method below returns null,
					// reading Port then throws, and this empty catch keeps the current port.
					TraceAgentConfiguration tracingData = LoadCurrentTraceAgentConfiguration();
					ServerPort32 = tracingData.Port;
				}
				catch
				{
				}
				foreach (string arg in Environment.GetCommandLineArgs())
				{
					// Arguments are lowered before matching, so the prefix matches in any letter
					// case.
					string lowerArg = arg.ToLower();
					if (lowerArg.StartsWith(StringResources.DecodeString(43869)))
					{
						lowerArg = lowerArg.Replace(StringResources.DecodeString(43869), "");
						int port;
						if (int.TryParse(lowerArg, out port))
						{
							ServerPort32 = port;
						}
					}
				}
				// The flag is set and the port handed to TraceSession only after all overrides. An
				// exception before this point leaves the flag unset, so a later call tries again.
				s_serverPortInitialized = true;
				TraceSession.ServerPort = ServerPort32;
			}
			catch (Exception ex)
			{
				ReportError(ex);
			}
		}

		private static TraceAgentConfiguration LoadCurrentTraceAgentConfiguration()
		{
			// Finds the agent configuration file through GetBestPath. A missing file is turned
			// into a FileNotFoundException so it takes the same path as a parse failure: the full
			// exception text is shown in the diagnostic log dialog and null is returned.
			string configFile = SpeedTraceConfiguration.GetBestPath(StringResources.DecodeString(43894));
			try
			{
				if (!File.Exists(configFile))
				{
					throw new FileNotFoundException(StringResources.DecodeString(43949), configFile);
				}
				return TraceAgentConfigurationConverter.LoadTraceAgentConfiguration(configFile);
			}
			catch (Exception ex)
			{
				DialogResult rt = DiagnosticLog.Show(ex.ToString(), StringResources.DecodeString(44044));
				return null;
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// The base call comes first, so Closing event handlers run before the workspace is
			// closed.
			base.OnClosing(e);
			// If CloseWorkspace returns false, closing is cancelled and the layout and sessions
			// are left untouched.
			if (!WorkspaceExplorerView.CloseWorkspace(true))
			{
				e.Cancel = true;
				return;
			}
			WorkspaceExplorerView.UpdateWorkspaceRecentList();
			// The layout is saved even when a Closing handler has already cancelled; only session
			// termination is skipped in that case.
			SaveDockLayout();
			if (e.Cancel)
			{
				return;
			}
			try
			{
				// Terminating sessions and closing the sessions view are best effort. Failures are
				// ignored so the window still closes.
				TraceSessionView.TerminateSessions();
				TraceSessionView.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes layoutTraceStudio_v9_0.xml into the user data folder. First it closes every
		/// content that is not one of the three tool windows, so the saved file only describes
		/// those tool windows.
		/// </summary>
		private void SaveDockLayout()
		{
			if (!Directory.Exists(UserDataDir))
			{
				Directory.CreateDirectory(UserDataDir);
			}
			string fileName = Path.Combine(UserDataDir, "layoutTraceStudio_v9_0.xml");
			for (int i = 0; i < m_dockPanel.Panes.Count; i++)
			{
				// Documents are collected first and closed afterwards, because closing them
				// changes pane.Contents while it is being indexed.
				List<IDockContent> documents = new List<IDockContent>();
				DockPane pane = m_dockPanel.Panes[i];
				for (int j = 0; j < pane.Contents.Count; j++)
				{
					IDockContent content = pane.Contents[j];
					if (!(content is WorkspaceExplorerView) && !(content is TraceSessionsView) && !(content is MessagesView))
					{
						documents.Add(content);
					}
				}
				foreach (IDockContent content in documents)
				{
					pane.DockPanel.RemoveContent(content);
					content.DockHandler.Close();
					IProjectDocument document = content as IProjectDocument;
					if (document != null)
					{
						// After closing, each project document is unbound from its control.
						document.BindToControl(null);
					}
				}
			}
			m_dockPanel.SaveAsXml(fileName);
		}

		private void StartupThread(object data)
		{
			// Runs off the UI thread and polls every 10 ms until 2000 ms have passed since the
			// constructor recorded m_lastTimeOpened. If this thread starts 500 ms after
			// construction, it waits roughly another 1.5 s.
			while ((DateTime.Now - m_lastTimeOpened).TotalMilliseconds < 2000d)
			{
				Thread.Sleep(10);
				Application.DoEvents();
			}
			try
			{
				CloseSplashScreen(null, null);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Closes the splash, then runs OnStartupCompleted on the UI thread through Invoke. Any
		/// failure is swallowed, so startup does not stop here.
		/// </summary>
		private void CloseSplashScreen(object sender, EventArgs e)
		{
			try
			{
				swizzleNameSpace.CloseSplash();
				object result = Invoke(new EventHandler(OnStartupCompleted), sender, e);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Queues the license and evaluation check to a pool thread and starts the activation timer
		/// with a 100 ms interval.
		/// </summary>
		private void OnStartupCompleted(object sender, EventArgs e)
		{
			ThreadPool.QueueUserWorkItem(CheckNewImage_Actual);
			timer.Tick += ActivationTimer_Tick;
			timer.Start();
			timer.Interval = 100;
		}

		/// <summary>
		/// Ticks 1 and 2 bring the main window and the explorer to the front. Tick 3 stops the
		/// timer and starts the fade-in, about 300 ms after startup completed.
		/// </summary>
		private void ActivationTimer_Tick(object sender, EventArgs e)
		{
			m_nCount++;
			if (m_nCount <= 2)
			{
				Activate();
				WorkspaceExplorerView.Activate();
			}
			if (m_nCount >= 3)
			{
				timer.Enabled = false;
				timer.Stop();
				StartFadeIn();
			}
		}

		private void StartFadeIn()
		{
			timer2.Tick += FadeInTimer_Tick;
			timer2.Interval = 10;
			timer2.Start();
		}

		private void FadeInTimer_Tick(object sender, EventArgs e)
		{
			// Each tick adds 1.0 to Opacity, so starting from 0 the window is fully opaque on the
			// first tick. The timer is then released, and the explorer may create a project and
			// takes focus.
			Opacity = Opacity + 1d;
			if (Opacity >= 1d)
			{
				timer2.Enabled = false;
				timer2.Stop();
				timer2.Dispose();
				timer2 = null;
				WorkspaceExplorerView.CreateProjectIfNeeded();
				WorkspaceExplorerView.Activate();
			}
		}

		/// <summary>
		/// Called for every trace session event, possibly from another thread, and only the
		/// counters are used. BeginInvoke posts the menu update to the UI thread without blocking
		/// the caller, passing the counters in the sender slot. The Created check skips events that
		/// arrive before the form has a window handle.
		/// </summary>
		private void TraceSessionView_TraceSessionEvent(ProjectNode node, SingleTraceSession session, TraceState traceState, EventType eventType, string message, CounterSet counters)
		{
			try
			{
				if (!this.Created)
				{
					return;
				}
				IAsyncResult result = BeginInvoke(new EventHandler(UpdateRecordingMenuItems), counters, null);
			}
			catch
			{
			}
		}

		private void UpdateRecordingMenuItems(object sender, EventArgs e)
		{
			// FirstValue drives Start Recording and SecondValue drives Stop Recording. A positive
			// value enables the item and puts the count in its text; anything else, or missing
			// counters, disables the item and sets its default text. For FirstValue 3 and
			// SecondValue 0, Start is enabled showing 3 and Stop is disabled.
			CounterSet counters = sender as CounterSet;
			if (counters != null && counters.FirstValue > 0)
			{
				startToolStripMenuItem.Enabled = true;
				startToolStripMenuItem.Text = string.Format(StringResources.DecodeString(44146), counters.FirstValue);
			}
			else
			{
				startToolStripMenuItem.Enabled = false;
				startToolStripMenuItem.Text = StringResources.DecodeString(900);
			}

			if (counters != null && counters.SecondValue > 0)
			{
				stopToolStripMenuItem.Enabled = true;
				stopToolStripMenuItem.Text = string.Format(StringResources.DecodeString(44209), counters.SecondValue);
				return;
			}
			stopToolStripMenuItem.Enabled = false;
			stopToolStripMenuItem.Text = StringResources.DecodeString(931);
		}

		private void M_openToolStripMenuItem_Click(Object sender, EventArgs e)
		{
		    // This handler and the following menu handlers forward to the workspace explorer
		    // without checks of their own.
		    WorkspaceExplorerView.OpenWorkspace();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void M_newToolStripMenuItem_Click(Object sender, EventArgs e)
		{
		    WorkspaceExplorerView.OpenProjectAndCreateWorkspace();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void NewProjectToolStripMenuItemClick(Object sender, EventArgs e)
		{
		    WorkspaceExplorerView.AddNewProject();
		}

		private void M_NewFolderToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			WorkspaceExplorerView.AddNewFolder();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void M_ExistingProjectToolStripMenuItem_Click(Object sender, EventArgs e)
		{
            WorkspaceExplorerView.AddExistingProject();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void M_addExistingArchiveToolStripMenuItem_Click(Object sender, EventArgs e)
		{
            WorkspaceExplorerView.AddExistingArchive();
		}

		private void M_ImportWorkspaceToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			// Import reuses the open-workspace command.
			M_openToolStripMenuItem_Click(sender, e);
		}

		private void helpToolStripMenuItem_Click(Object sender, EventArgs e)
		{
		}

        /// <summary>
        /// Asks for the location of a new workspace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_NewWorkspaceToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            ProjectPathForm projectPathForm = new ProjectPathForm();
            // The proposed file name is a decoded prefix followed by the current time, formatted
            // with a decoded pattern. The folder defaults to the configured project directory.
            projectPathForm.FileName = StringResources.DecodeString(44270) + DateTime.Now.ToString(StringResources.DecodeString(44291));
            projectPathForm.DirectoryPath = SpeedTraceConfiguration.ProjectDir;
            // The chosen path arrives through PathSelected, which opens it through
            // OnNewProjectCreated; the dialog result itself is not used.
            projectPathForm.PathSelected += new ProjectPathForm.PathSelectedHandler(OnNewProjectCreated);
            DialogResult rt = projectPathForm.ShowDialog();
        }

		public void OnNewProjectCreated(string path)
		{
			// Opens the chosen path as a workspace together with its layout, creating the
			// workspace when it does not exist.
			OpenWorkspace(path, true, true);
		}

		private void OpenWorkspace(string workspaceName, bool bloadLayout, bool bcreateIfNotExist)
		{
			// A null name selects the first entry of the semicolon-separated WorkspaceFiles list.
			// Split always returns at least one element, so for "a;b" the name becomes "a".
			if (workspaceName == null)
			{
				string workspaceFiles = SpeedTraceConfiguration.WorkspaceFiles;
				string[] files = workspaceFiles.Split(';');
				if (files.Length != 0)
				{
					workspaceName = files[0];
				}
			}
			// bcreateIfNotExist is passed for both of the last two parameters.
			WorkspaceExplorerView.LoadWorkspace(workspaceName, bloadLayout, bcreateIfNotExist, bcreateIfNotExist);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="projectName"></param>
		/// <returns></returns>
		public string OpenProjectFile(string projectName)
		{
			// A null or empty name returns null without a dialog. A missing file shows a
			// diagnostic message and returns null.
			if (String.IsNullOrEmpty(projectName))
			{
				return null;
			}

			if (!File.Exists(projectName))
			{
				string strError = "Could Not find the Project " + projectName;
				DialogResult rt = DiagnosticLog.Show(strError, "Trace Studio");
				return null;
			}

			// The workspace path is derived from the project path by replacing one decoded
			// substring with another. An existing workspace at that path is loaded; otherwise a
			// new one is created from the project.
			string workspaceName = projectName.Replace(StringResources.DecodeString(44428), StringResources.DecodeString(44437));
			try
			{
				if (File.Exists(workspaceName))
				{
					string errorMsg = WorkspaceExplorerView.LoadWorkspace(workspaceName, true, true, false);

				}
				else
				{
					WorkspaceExplorerView.NewWorkspaceFromProject(workspaceName, projectName);
				}
				// Errors while loading or selecting are swallowed, and the project path is still
				// returned.
				WorkspaceExplorerView.SelectProject(projectName);
			}
			catch
			{
			}

			return projectName;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ExportWorkspaceAndProjectsToolStripMenuItemClick(Object sender, EventArgs e)
		{
            WorkspaceExplorerView.ExportWorkspaceAndProjects();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void M_SaveToolStripMenuItem_Click(Object sender, EventArgs e)
		{
		    WorkspaceExplorerView.Save();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void M_SaveAsToolStripMenuItem_Click(Object sender, EventArgs e)
		{
		    WorkspaceExplorerView.SaveAs();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void M_SaveAllToolStripMenuItem_Click(Object sender, EventArgs e)
		{
		    WorkspaceExplorerView.SaveAll();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _Exit_Click(Object sender, EventArgs e)
		{
			Close();
		}
		#endregion

		#region LayoutTraceStudio
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void M_resetLayoutToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			RestoreDefaultLayout();
		}

		/// <summary>
		/// Loads the layout delivered with the installation
		/// </summary>
		private void RestoreDefaultLayout()
		{
			// Loads the layout from the install template folder. If that does not yield the
			// workspace explorer, the view toggles are called instead: the solution explorer
			// toggle twice and the messages toggle once. Each call flips the item's check mark and
			// shows or hides its view to match.
			try
			{
				if (!SaveLayout(InstallTemplateDir))
				{
					SolutionExplorerToolStripMenuItem_Click(null, null);
					SolutionExplorerToolStripMenuItem_Click(null, null);
					m_messagesToolStripMenuItem_Click(null, null);
				}
			}
			catch (Exception x)
			{
				ReportError(x);
			}
		}

		/// <summary>
		/// Writes the full exception text to the application tracer, then posts the message to the
		/// messages view as an unknown error. A failure while posting, such as a null MessageView,
		/// is ignored.
		/// </summary>
		public static void ReportError(Exception x)
		{
			AppTracer.WriteError(x.ToString());
			try
			{
				MessageView.AddEvent("TraceStudio", EventType.E_UnknownError, null, null, x.Message);
			}
			catch
			{
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private bool SaveLayout(string path)
		{
		    // Loads the dock layout from path. The tool windows and all other contents are
		    // detached so that LoadFromXml can place them again. Hidden contents are shown first
		    // and remembered so they are not shown again afterwards. Returns true only when the
		    // loaded layout contains the workspace explorer.
		    ArrayList altab = new ArrayList();
			ArrayList aHiddenTabs = new ArrayList();
			try
			{
				// Check if the view is Hidden, Taboed ...
				// if yes, shows it before the layout is loaded
				for (int i = 0; i < m_dockPanel.Contents.Count; i++)
				{
					DockContent content = m_dockPanel.Contents[i] as DockContent;

					if (content is WorkspaceExplorerView || content is MessagesView || content is TraceSessionsView)
					{
						altab.Add(content);
						continue;
					}
					else
					{
						if ((content != null) && content.IsHidden)
						{
							content.Show();
							aHiddenTabs.Add(content);
						}
						if (content != null)
						{
							altab.Add(content);
						}
					}
				}

				foreach (DockContent d in altab)
				{
					// Setting DockPanel to null detaches each content from the panel before the
					// layout is read.
					d.DockPanel = null;
				}

                string fileName = Path.Combine(path, "layoutTraceStudio_v9_0.xml");
				// A missing layout file is first copied from the Config folder under the
				// application directory. If that copy throws, the catch below detaches everything
				// and returns false.
				if (!File.Exists(fileName))
				{
					string entryPath = SpeedTraceConfiguration.AppDir;
					string factoryPath = Path.Combine(entryPath, "Config");


                    File.Copy(Path.Combine(factoryPath, "layoutTraceStudio_v9_0.xml"), fileName);
				}
				bool found = false;
				if (File.Exists(fileName))
				{
					// GetContentFromPersistString maps each saved entry to an existing view
					// instance.
					m_dockPanel.LoadFromXml(fileName, GetContentFromPersistString);

					foreach (DockContent content in m_dockPanel.Contents)
					{
						if (content is WorkspaceExplorerView)
						{
							// The explorer is forced visible, and finding it is what makes this
							// method return true.
							if (!content.Visible)
							{
								content.Visible = true;
							}
							found = true;
						}
					}
				}

				foreach (DockContent  d in altab)
				{
					// All collected contents are reattached. Those that were hidden before loading
					// are not shown again.
					d.DockPanel = m_dockPanel;

					if (!aHiddenTabs.Contains(d))
					{
						d.DockHandler.Show();
					}
				}

				if (!WorkspaceExplorerView.IsHidden)
				{
					WorkspaceExplorerView.Activate();
				}

				return found;
			}
			catch (Exception x)
			{
				// On failure, every collected content is removed from whatever panel holds it and
				// detached, the error is reported, and false is returned so that callers fall back
				// to the default layout.
				foreach (DockContent d in altab)
				{
					d.DockHandler.DockPanel?.RemoveContent(d);
					d.DockPanel = null;

				}
				ReportError(x);
				return false;
			}
		}

		/// <summary>
		/// Callback for LoadFromXml. A persist string equal to the full type name of one of the
		/// three tool windows returns the existing static instance, so loading reuses those views
		/// instead of creating new ones; a string matching no branch yields null.
		/// </summary>
		private DockContent GetContentFromPersistString(string persiststring)
		{
			if (persiststring == typeof (MessagesView).ToString())
			{
                return MessageView;
			}
			if (persiststring == typeof (TraceSessionsView).ToString())
			{
                return TraceSessionView;
			}
			if (persiststring == typeof(WorkspaceExplorerView).ToString())
			{
                return WorkspaceExplorerView;
			}
			if (persiststring == typeof(TraceConfigurationForm).ToString())
			{
				string[] parsedStrings = persiststring.Split(',');
				if (parsedStrings.Length != 2)
				{
					return null;
				}
				if (parsedStrings[0] != typeof(TraceConfigurationForm).ToString())
				{
					return null;
				}
				if (parsedStrings[1] == string.Empty)
				{
					return null;
				}

				ProjectNode projectNode = new ProjectNode { Key = new Guid(parsedStrings[1]) };
				if (parsedStrings[2] != string.Empty)
				{
					return TraceDocuments.GetDocument(projectNode) as DockContent;
				}
			}
			if (persiststring == typeof(OptionsForm).ToString())
			{
				string[] parsedStrings = persiststring.Split(',');
				if (parsedStrings.Length != 2)
				{
					return null;
				}
				if (parsedStrings[0] != typeof(OptionsForm).ToString())
				{
					return null;
				}
				if (parsedStrings[1] == string.Empty)
				{
					return null;
				}

				ProjectNode projectNode = new ProjectNode { Key = new Guid(parsedStrings[1]) };
				if (parsedStrings[2] != string.Empty)
				{
					return TraceDocuments.GetDocument(projectNode) as DockContent;
				}
			}
			return null;
		}

		private void SolutionExplorerToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			// Flips the menu check and shows or hides the explorer to match. A view without a
			// window handle yet is first docked on the left; otherwise it is shown where it was.
			m_solutionExplorerToolStripMenuItem.Checked = !m_solutionExplorerToolStripMenuItem.Checked;
			if (m_solutionExplorerToolStripMenuItem.Checked)
			{
				if (!WorkspaceExplorerView.Created)
				{
                    WorkspaceExplorerView.Show(m_dockPanel, DockState.DockLeft);
				}
				else
				{
                    WorkspaceExplorerView.Show();
				}
			}
			else
			{
                WorkspaceExplorerView.Hide();
			}
		}

		private void TraceSessionsToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			// Same toggle for the trace sessions view, which is docked at the bottom when it has
			// no window handle yet.
			m_traceSessionsToolStripMenuItem.Checked = !m_traceSessionsToolStripMenuItem.Checked;
			if (m_traceSessionsToolStripMenuItem.Checked)
			{
				if (!TraceSessionView.Created)
				{
                    TraceSessionView.Show(m_dockPanel, DockState.DockBottom);
				}
				else
				{
                    TraceSessionView.Show();
				}
			}
			else
			{
				TraceSessionView.Hide();
			}
		}

		private void m_messagesToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			// Same toggle for the messages view, also docked at the bottom when it has no window
			// handle yet.
			m_messagesToolStripMenuItem.Checked = !m_messagesToolStripMenuItem.Checked;
			if (m_messagesToolStripMenuItem.Checked)
			{
				if (!MessageView.Created)
				{
                    MessageView.Show(m_dockPanel, DockState.DockBottom);
				}
				else
				{
                    MessageView.Show();
				}
			}
			else
			{
				MessageView.Hide();
			}
		}

		private void M_OptionsToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			// IsStandalone is a static flag that is set before the dialog and left set afterwards.
			TraceLicenseGuard.IsStandalone = true;
            AgentOptionsDialog agentOptionsDialog = new AgentOptionsDialog(Agent, AgentOptionsDialog.OptionsPage.General);
			DialogResult rt = agentOptionsDialog.ShowDialog();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ActivateAllToolStripMenuItemClick(Object sender, EventArgs e)
		{
			// The activation and recording commands forward to the explorer unchanged.
			WorkspaceExplorerView.ActivateProjects();
		}

		/// <summary>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void deactivateAllToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			WorkspaceExplorerView.DeactivateProjects();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void StartToolStripMenuItemClick(Object sender, EventArgs e)
		{
			WorkspaceExplorerView.StartRecording();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void StopToolStripMenuItemClick(Object sender, EventArgs e)
		{
			WorkspaceExplorerView.StopRecording();
		}

		/// <summary>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void StartDocumentsToolStripMenuItemClick(Object sender, EventArgs e)
		{
			// Starts every open document that implements IProjectDocument; other documents are
			// skipped.
			foreach (DockContent dc in m_dockPanel.Documents)
			{
				IProjectDocument document = dc as IProjectDocument;

				if (document != null)
				{
					document.Start();
				}
			}
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backupSettingsToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            try
            {
                // Starts the settings backup program from the application folder and brings its
                // main window forward. Any failure, including a missing file, is ignored.
                string exe = SpeedTraceConfiguration.AppDir;
                String file = Path.Combine(exe, "saveappsettings.exe");
                Process p = Process.Start(file);
                bool shown = WindowHelper.ShowWindowNative(p.MainWindowHandle);
            }
            catch { }
        }

        /// <summary>
		/// </summary>
		/// <returns></returns>
		private bool IsAdministrator()
		{
            // Checks the current Windows identity for the built-in Administrators role. A null
            // identity is treated as an administrator.
            WindowsIdentity id = WindowsIdentity.GetCurrent();

            if (id != null)
            {
                WindowsPrincipal principal = new WindowsPrincipal(id);
                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            else
            {
                return true;
            }
        }

		/// <summary>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void M_SettingsToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			// Whatever the settings dialog returns, every open project document is stopped after
			// it closes.
			SettingsForm settingsForm = new SettingsForm();
			DialogResult rt = settingsForm.ShowDialog();
			StopOpenDocuments();
		}

		private void StopOpenDocuments()
		{
			foreach (DockContent dc in m_dockPanel.Documents)
			{
				IProjectDocument document = dc as IProjectDocument;
				if (document != null)
				{
					document.Stop();
				}
			}
        }

		private void M_LaunchToolToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			try
			{
				// Starts a program from the application folder with a decoded argument and
				// releases the handle without waiting; failures are ignored. The help item below
				// starts the same program with a different argument.
				string entryPath = SpeedTraceConfiguration.AppDir;
				string path = Path.Combine(entryPath, StringResources.DecodeString(44553));
				Process p = Process.Start(path, StringResources.DecodeString(44598));
				p?.Close();
			}
			catch
			{
			}
		}

        public void ShowHelpTopic(Object sender, EventArgs e)
        {
            try
            {
                // The help view is chosen from the sender's string form: "Index" opens the index,
                // "Search" the search tab, anything else the file's default page. Errors are
                // logged and also shown to the user.
                if (sender.ToString() == "Index")
                {
                    Help.ShowHelp(this, HelpFileName, HelpNavigator.Index, "");
                }
                else if (sender.ToString() == "Search")
                {
                    Help.ShowHelp(this, HelpFileName, HelpNavigator.Find, "");
                }
                else
                {
                    Help.ShowHelp(this, HelpFileName, String.Empty);
                }
            }
            catch (Exception ex)
            {
                ReportError(ex);
                ErrorDisplay.Show(this, ex.Message);
            }
        }

        private void HelpSearchToolStripMenuItemClick(Object sender, EventArgs e)
        {
            try
            {
                // Uses the same selection as ShowHelpTopic.
                if (sender.ToString() == "Index")
                {
                    Help.ShowHelp(this, HelpFileName, HelpNavigator.Index, "");
                }
                else if (sender.ToString() == "Search")
                {
                    Help.ShowHelp(this, HelpFileName, HelpNavigator.Find, "");
                }
                else
                {
                    Help.ShowHelp(this, HelpFileName, String.Empty);
                }
            }
            catch (Exception ex)
            {
                ReportError(ex);
                ErrorDisplay.Show(this, ex.Message);
            }
        }

        private void WebsiteToolStripMenuItemClick(Object sender, EventArgs e)
        {
            // Starts a decoded target through the shell; the returned process is not used.
            Process p = Process.Start(StringResources.DecodeString(44647));
        }

        private void RequestLicenseToolStripMenuItemClick(Object sender, EventArgs e)
        {
            RequestLicense();
        }

        private void RequestQuoteToolStripMenuItemClick(Object sender, EventArgs e)
        {
            RequestQuote();
        }

        private void ScheduleMeetingToolStripMenuItemClick(Object sender, EventArgs e)
        {
            ScheduleMeeting();
        }

        private void M_LaunchToolHelpToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            try
            {
                string entryPath = SpeedTraceConfiguration.AppDir;
                string path = Path.Combine(entryPath, StringResources.DecodeString(44553));
                Process p = Process.Start(path, StringResources.DecodeString(44710));
                p?.Close();
            }
            catch
            {
            }
        }

		/// <summary>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void aboutToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			SettingsDialog settingsDialog = new SettingsDialog(Agent);
			DialogResult rt = settingsDialog.ShowDialog();
		}

        public void RequestLicense()
        {
            // Each request helper shows a modal input dialog and returns without sending anything
            // unless the user confirms with OK. The entered values are then mailed through
            // LogWriter.SendMail.
            TextInputDialog2 inputDialog = new TextInputDialog2();
            if (inputDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            RequestLicense(inputDialog.EnteredName, inputDialog.EnteredValue);
        }

        public void RequestQuote()
        {
            TypedInputDialog inputDialog = new TypedInputDialog();
            if (inputDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            RequestQuote(inputDialog.EnteredName, inputDialog.SelectedType, inputDialog.EnteredValue);
        }

        public void ScheduleMeeting()
        {
            DateNoteDialog dateDialog = new DateNoteDialog();
            if (dateDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            ScheduleMeeting(dateDialog.SelectedDate);
        }

        public void ScheduleMeeting(DateTime date)
        {
            // The meeting date is converted to UTC before it is written into the mail body.
            LogWriter.SendMail(StringResources.DecodeString(44729),
                StringResources.DecodeString(44782) + System.Environment.NewLine + System.Environment.NewLine +
                StringResources.DecodeString(44841) + System.Environment.NewLine + System.Environment.NewLine +
                StringResources.DecodeString(44971) + date.ToUniversalTime().ToString() + StringResources.DecodeString(45012) + System.Environment.NewLine + System.Environment.NewLine);
        }

        internal void RequestLicense(string selectedProject, string sLicenseKey)
        {
            // The recipient is a decoded prefix with the selected project appended. The body holds
            // the license key between blank lines.
            string to = StringResources.DecodeString(45021) + selectedProject;
            string body = "License Key:" + System.Environment.NewLine + System.Environment.NewLine + sLicenseKey + System.Environment.NewLine + System.Environment.NewLine;
            LogWriter.SendMail(to, body);            
        }

        internal void RequestQuote(string name, string type, string value)
        {
            string to = StringResources.DecodeString(45159);
            // The body lists name, type and value, each after its own decoded label and followed
            // by a blank line.
            string body = "License Key:" + System.Environment.NewLine + System.Environment.NewLine +
                          StringResources.DecodeString(45202) + System.Environment.NewLine + System.Environment.NewLine +
                          StringResources.DecodeString(45281) + name + System.Environment.NewLine + System.Environment.NewLine +
                          StringResources.DecodeString(45298) + type + System.Environment.NewLine + System.Environment.NewLine +
                          StringResources.DecodeString(45317) + value + System.Environment.NewLine + System.Environment.NewLine;
            LogWriter.SendMail(to, body);
        }

        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileToolStripMenuItemDropDownOpening(Object sender, EventArgs e)
        {
            // Runs each time the File menu opens. Save follows the workspace-update flag, Save As
            // the changed-on-disk flag and Save All the document-update flag, all filled in by the
            // explorer.
            bool hasWorkspaceUpdate = false;
            bool hasDocumentUpdate = false;
            bool hasChangedOnDisk = false;
            WorkspaceExplorerView.GetSaveStates(ref hasWorkspaceUpdate, ref hasDocumentUpdate, ref hasChangedOnDisk);

            // When the explorer is not the active view and a project document is active, Save As
            // is enabled and Save follows whether that document can close.
            if (!WorkspaceExplorerView.IsActivated)
            {
                IProjectDocument document = m_dockPanel.ActiveDocument as IProjectDocument;
                
                if (document != null)
                {
                    hasChangedOnDisk = true;
                    hasWorkspaceUpdate = document.CanClose();
                }
            }
            m_saveToolStripMenuItem.Enabled = hasWorkspaceUpdate;
            m_saveAsToolStripMenuItem.Enabled = hasChangedOnDisk;
            m_saveAllToolStripMenuItem.Enabled = hasDocumentUpdate;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_traceProjectsToolStripMenuItem_DropDownOpening(Object sender, EventArgs e)	
        {
            // Lets the explorer enable or disable the two activation items from its project state
            // each time the Trace menu opens.
            WorkspaceExplorerView.UpdateActivateDeactivateButtons(activateAllToolStripMenuItem, deactivateAllToolStripMenuItem);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowToolStripMenuItem_DropDownOpening(Object sender, EventArgs e)
        {
            // Syncs the check marks with the views' actual visibility, so the toggle handlers
            // start from the real state.
            m_solutionExplorerToolStripMenuItem.Checked = !WorkspaceExplorerView.IsHidden;
            m_messagesToolStripMenuItem.Checked = !MessageView.IsHidden;
            m_traceSessionsToolStripMenuItem.Checked = !TraceSessionView.IsHidden;
        }

        private void AddNewItemToolStripMenuItem_DropDownOpening(Object sender, EventArgs e)
        {
        }

        private void CheckSingleInstance(Object data)
        {
            // Runs on a pool thread. When the agent is missing or Connect(false) does not return
            // true, two process names are checked. More than one running process under either name
            // writes a trace message and kills this process.
            if (Agent?.Connect(false) != true)
            {
                string message = StringResources.DecodeString(52363);
                Process[] processes = Process.GetProcessesByName(StringResources.DecodeString(52567));
                if (processes.Length > 1)
                {
                    System.Diagnostics.Trace.WriteLine(message);
                    Process.GetCurrentProcess().Kill();
                }
                processes = Process.GetProcessesByName(StringResources.DecodeString(52630));
                if (processes.Length > 1)
                {
                    System.Diagnostics.Trace.WriteLine(message);
                    Process.GetCurrentProcess().Kill();
                }
            }
        }

        private void CheckNewImage_Actual(Object data)
        {
            // Runs on a pool thread after startup. It makes sure the trace agent is running,
            // re-checks the license, and during an evaluation with days left appends the remaining
            // days to the title on the UI thread. It relies on the migration thread having set
            // m_licenseGuard first.
            TraceSession.EnsureTraceAgentRunning();
            m_licenseGuard.CheckLicense();

            if (TraceLicenseGuard.EvalDaysLeft > 0)
            {
                if (Agent.IsEvaluation)
                {
                    Action<object> updateControl = delegate (object obj)
                    {
                        Text = Text + string.Format(" || {0} day(s) Remaining for AC Trace v9.0 Trial  ||", TraceLicenseGuard.EvalDaysLeft);
                    };

                    object result = this.Invoke(updateControl, new object[1]);
                }
            }
        }

        #region ISTPRoom2

        public event TraceEventHandler TraceEventHandler;

        /// <summary>
        /// ISTPRoom2 members are what remote clients call through the published form. They forward
        /// to the workspace explorer on the calling thread, with no Invoke to the UI thread here.
        /// </summary>
        public void AttachClient(ISTPClient client)
        {
            WorkspaceExplorerView.AttachClient(client);
        }

        public void DetachClient(ISTPClient client)
        {
            WorkspaceExplorerView.DetachClient(client);
        }

        public void TraceExe(string startProgram, string startUrl, string startPage, string workingDirectory, string commandLineArguments, string fullProjectPath, string path, string outputPath, string profilerType)
        {
            WorkspaceExplorerView.TraceExe(startProgram, startUrl, startPage, workingDirectory, commandLineArguments, fullProjectPath, path, outputPath, profilerType);
        }

        public void TraceExe2(string startProgram, string startUrl, string startPage, string workingDirectory, string commandLineArguments, string fullProjectPath, string path, string outputPath, string profilerType, string activeDebugProfile)
        {
            WorkspaceExplorerView.TraceExe2(startProgram, startUrl, startPage, workingDirectory, commandLineArguments, fullProjectPath, path, outputPath, profilerType, activeDebugProfile);
        }

        public void TraceASPNET(string startPage, int portNumber, string physicalPath, string virtualPath, string profilerType)
        {
            WorkspaceExplorerView.TraceASPNET(startPage, portNumber, physicalPath, virtualPath, profilerType);
        }

        public bool OptimizeTraceProjectsRecordingFilter(Guid projectGuid, string traceProjectFilterFilePath)
        {
            // The filter file is deleted after the explorer has used it, whether the result was
            // true or false. A failed delete is ignored; any other exception is written to the
            // trace and reported as false.
            try
            {
                bool success = WorkspaceExplorerView.OptimizeTraceProjectsRecordingFilter(projectGuid, traceProjectFilterFilePath);
                if (File.Exists(traceProjectFilterFilePath))
                {
                    try
                    {
                        File.Delete(traceProjectFilterFilePath);
                    }
                    catch
                    {
                    }
                }
                return success;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return false;
            }
        }

        public bool OptimizeTraceProjectsRecordingFilter2(Guid projectGuid, string snapshotFilePath, string filterFilePath)
        {
            // Same handling as above, but only the filter file is deleted; the snapshot file is
            // left in place.
            try
            {
                bool success = WorkspaceExplorerView.OptimizeTraceProjectsRecordingFilter2(projectGuid, snapshotFilePath, filterFilePath);
                if (File.Exists(filterFilePath))
                {
                    try
                    {
                        File.Delete(filterFilePath);
                    }
                    catch
                    {
                    }
                }
                return success;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return false;
            }
        }

        public bool Test()
        {
            // Returns true and does nothing else, so a successful remote call only confirms that
            // the published object answered.
            return true;
        }

        #endregion
	}
}
