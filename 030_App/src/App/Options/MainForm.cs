/*
 * Hosts the application's main window: a docking layout with a workspace explorer, a
 * trace-sessions view and a messages view, plus menus that mostly forward to the explorer. Startup
 * runs in stages. The constructor builds and docks the three views while the form is fully
 * transparent. The Load handler sets up licensing, the server port, the saved layout and the first
 * workspace or project, then a background thread waits about two seconds before UI-thread timers
 * activate the window and make it opaque. The views, logger, server port and form instance are
 * static, so other code reaches them through MainForm, and the form is also published over an IPC
 * remoting channel for the ISTPRoom members.
 */
#define TRACE

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SystemBase;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceAgentSecurityV1_0;
using Pelreza.SpeedTrace.Recording;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Client.Configuration;

namespace App.Options
{
	/// <summary>
	/// Main form showing projects, recording state, session output and messages
	/// </summary>
	public class MainForm : System.Windows.Forms.Form, ISTPRoom
	{
		/// <summary>
		/// Taken in the constructor; DelayedStartup waits until 2000 ms have passed since this
		/// moment before finishing startup.
		/// </summary>
		private readonly DateTime startTime;
		/// <summary>
		/// Backing value for IsTraceMode; the getter can force it to true from the command line.
		/// </summary>
		private bool traceMode;
		/// <summary>
		/// Title saved by UpdateTitleStatus before it appends a project name, so the next call can
		/// restore it.
		/// </summary>
		private string baseTitle;
		private ConfigurationHost licenseHost;
		/// <summary>
		/// Created on the first read of Log2 and reused afterwards.
		/// </summary>
		private static Tracer tracer;
		private static MainForm instance;
		private static MessagesView messageView;
		private static TraceSessionsView traceSessionView;
		private static WorkspaceExplorerView workspaceView;
		/// <summary>
		/// Set once ResolveServerPort has finished, so later calls return without re-reading the
		/// configuration or the arguments.
		/// </summary>
		private static bool portResolved;
		private System.Threading.Thread warmupThread;
		/// <summary>
		/// Counts startup timer ticks; OnStartupTick acts on ticks 1 to 3.
		/// </summary>
		private int pulseCount;
		/// <summary>
		/// Path set before the form loads; when set, OnFormLoad opens that project instead of the
		/// last workspace.
		/// </summary>
		private static string projectToLoadPath;
		private System.ComponentModel.IContainer components;
		private DockPanel dockPanel;
		private MenuStrip mainMenu;
		private ToolStripMenuItem fileMenu;
		private ToolStripMenuItem openMenu;
		private ToolStripMenuItem openWorkspaceItem;
		private ToolStripMenuItem openProjectItem;
		private ToolStripSeparator openSeparator;
		private ToolStripMenuItem projectMenu;
		private ToolStripMenuItem addFolderItem;
		private ToolStripSeparator projectSeparator2;
		private ToolStripMenuItem addExistingProjectItem;
		private ToolStripMenuItem addExistingArchiveItem;
		private ToolStripSeparator fileSeparator;
		private ToolStripMenuItem workspaceMenu;
		private ToolStripMenuItem newWorkspaceItem;
		private ToolStripMenuItem openWorkspaceMenuItem;
		private ToolStripSeparator workspaceSeparator;
		private ToolStripMenuItem exportWorkspaceItem;
		private ToolStripSeparator workspaceSeparator2;
		private ToolStripMenuItem saveItem;
		private ToolStripMenuItem saveAsItem;
		private ToolStripMenuItem saveAllItem;
		private ToolStripSeparator fileSeparator2;
		private ToolStripMenuItem recentFilesMenu;
		private ToolStripSeparator fileSeparator3;
		private ToolStripMenuItem exitItem;
		private ToolStripMenuItem viewMenu;
		private ToolStripMenuItem resetLayoutItem;
		private ToolStripSeparator viewSeparator1;
		private ToolStripMenuItem workspaceExplorerItem;
		private ToolStripMenuItem messagesItem;
		private ToolStripMenuItem traceSessionsItem;
		private ToolStripSeparator viewSeparator2;
		private ToolStripMenuItem optionsItem;
		private ToolStripMenuItem debugMenu;
		private ToolStripMenuItem activateProjectsItem;
		private ToolStripMenuItem deactivateProjectsItem;
		private ToolStripSeparator debugSeparator;
		private ToolStripMenuItem startRecordingItem;
		private ToolStripMenuItem stopRecordingItem;
		private ToolStripMenuItem toolsMenu;
		private ToolStripMenuItem refreshFiltersItem;
		private ToolStripSeparator toolsSeparator1;
		private ToolStripMenuItem launchToolItem;
		private ToolStripSeparator toolsSeparator2;
		private ToolStripMenuItem aboutItem;
		private ToolStripMenuItem openLogItem;
		private ToolStripMenuItem helpMenu;
		private ToolStripMenuItem helpContentsItem;
		private ToolStripMenuItem helpFindItem;
		private ToolStripMenuItem visitWebsiteItem;
		private ToolStripSeparator helpSeparator1;
		private ToolStripMenuItem reportProblemItem;
		private ToolStripMenuItem sendFeedbackItem;
		private ToolStripMenuItem licenseRequestItem;
		private ToolStripSeparator helpSeparator3;
		private ToolStripMenuItem checkForUpdatesItem;
		private ToolStripSeparator helpSeparator4;
		private ToolStripMenuItem licenseInfoItem;
		private ToolStripSeparator projectSeparator1;
		private ToolStripSeparator helpSeparator2;
		private ToolStripMenuItem newProjectItem;
		private ToolStripMenuItem addItemMenu;
		private ToolStripMenuItem addNewItemItem;
		private ToolStripSeparator addItemSeparator1;
		private ToolStripMenuItem addExistingItemItem;
		private ToolStripMenuItem addNewFolderItem;
		private ToolStripSeparator addItemSeparator2;
		private ToolStripMenuItem addExistingFolderItem;
		private ToolStripSeparator addItemSeparator3;
		private ToolStripMenuItem addReferenceItem;
		private readonly VS2015LightTheme lightTheme = new VS2015LightTheme();
		private readonly VisualStudioToolStripExtender toolStripExtender = new VisualStudioToolStripExtender();
		/// <summary>
		/// Name under which ReInitiateObjRef marshals the form.
		/// </summary>
		private string serviceName = StringTable.GetString(48994);
		/// <summary>
		/// Drives the short activation sequence after startup; StartTimerOnUiThread starts it on
		/// the UI thread.
		/// </summary>
		private readonly System.Windows.Forms.Timer startupTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Drives the opacity change; it is disposed and set to null once the form is opaque, so it
		/// runs only once.
		/// </summary>
		private System.Windows.Forms.Timer fadeTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Help file opened by both help handlers.
		/// </summary>
		private readonly string helpFilePath = StringTable.GetString(49037);

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public MainForm()
		{
			// Subscribes OnShutdown to the application's shutdown request and publishes this form
			// as the static Instance.
			AppDirectoryPath.ShutdownRequested += new EventHandler(OnShutdown);
			Instance = this;

			// Starts the startup monitor; its splash form, when present, is owned by this form so
			// it stays above it.
			StartupMonitor.Begin();
			if (StartupMonitor.SplashForm != null)
			{
				StartupMonitor.SplashForm.Owner = this;
			}

			startTime = DateTime.Now;
			this.SuspendLayout();
			// Keeps the window invisible; OnFadeTick raises Opacity to 1 only at the end of the
			// delayed startup sequence.
			Opacity = 0;

			StartupMonitor.UpdateStatusText(StringTable.GetString(49054));

			// The designer code creates dockPanel and mainMenu, so it has to run before
			// ResetColor, InitializeDockPanel and the recentFilesMenu hand-off below.
			InitializeComponent();

			ResetColor(this);
			InitializeDockPanel(dockPanel);

			IsMdiContainer = true;

			// The three views are stored in static properties; session events from this view drive
			// the recording menu items through OnTraceSessionEvent.
			TraceSessionView = new TraceSessionsView();
			TraceSessionView.TraceSessionEvent += new TraceEventHandler2(OnTraceSessionEvent);

			// The explorer receives the Recent Files submenu's item collection to fill.
			WorkspaceExplorerView = new WorkspaceExplorerView() { RecentDropDownItems = recentFilesMenu.DropDownItems };

			MessageView = new MessagesView();
			this.ResumeLayout(true);

			// The splash executable is started on its own thread, so the constructor continues
			// without waiting for the process start.
			System.Threading.Thread splashThread = new System.Threading.Thread(new System.Threading.ThreadStart(LaunchSplash));
			splashThread.Start();

			// Default docking: explorer on the left, sessions at the bottom, and messages
			// splitting the sessions pane to take its right half (0.5).
			WorkspaceExplorerView.Show(dockPanel, DockState.DockLeft);
			TraceSessionView.Show(dockPanel, DockState.DockBottom);
			MessageView.Show(TraceSessionView.Pane, DockAlignment.Right, 0.5);

			// Licensing, port, layout and workspace setup wait until the form's Load event.
			Load += new System.EventHandler(OnFormLoad);

			// Constructed with this form and a registry path; the instance isn't kept in a field.
			new RegistryMigrator(this, SpeedTraceConfiguration.RegistryPath, StringTable.GetString(49093));
		}

		/// <summary>
		/// Port used when neither the agent configuration nor a command-line argument supplies one.
		/// </summary>
		private static int defaultServerPort = 33334;

		/// <summary>
		/// Reads as true once set, or whenever the process command line contains a particular
		/// switch text. In that case the getter stores true again on every read, so setting false
		/// has no lasting effect.
		/// </summary>
		internal bool IsTraceMode
		{
			get
			{
				if (System.Environment.CommandLine.ToLower().Contains(StringTable.GetString(39935)))
				{
					traceMode = true;
				}
				return traceMode;
			}

			set
			{
				traceMode = value;
			}
		}

		#endregion

		/// <summary>
		/// Asks the agent to shut down, then polls for processes with the agent's name: up to 10
		/// checks 200 ms apart, then up to 5 more. At most about 3 seconds pass before it returns,
		/// whether or not those processes exited.
		/// </summary>
		void OnShutdown(object sender, EventArgs e)
		{
			TraceSession.ShutdownAgent();
			int i = 0;
			while (Process.GetProcessesByName(StringTable.GetString(39944)).Length != 0)
			{
				System.Threading.Thread.Sleep(200);
				i++;
				if (i >= 10) break;
			}
			i = 0;
			while (Process.GetProcessesByName(StringTable.GetString(39944)).Length != 0)
			{
				System.Threading.Thread.Sleep(200);
				i++;
				if (i >= 5) break;
			}
		}

		/// <summary>
		/// Applies the panel theme, then styles the main menu through the tool strip extender with
		/// a separate VS2015 light theme instance.
		/// </summary>
		private void InitializeDockPanel(DockPanel panel)
		{
			panel.Theme = lightTheme;
			panel.ShowDocumentIcon = false;
			VS2015LightTheme menuTheme = new VS2015LightTheme();
			SetMenuStyle(VisualStudioToolStripExtender.VsVersion.Vs2015, menuTheme);
		}

		private void SetMenuStyle(VisualStudioToolStripExtender.VsVersion version, ThemeBase theme)
		{
			toolStripExtender.SetStyle(mainMenu, version, theme);
		}

		/// <summary>
		/// Recursively gives every control in the tree the same light gray (238, 238, 242) the dock
		/// panel uses, with the system text color.
		/// </summary>
		void ResetColor(Control control)
		{
			control.BackColor = Color.FromArgb(238, 238, 242);
			control.ForeColor = SystemColors.ControlText;

			if (control.HasChildren)
			{
				foreach (Control c in control.Controls)
					ResetColor(c);
			}
		}

		#region Workspace
		/// <summary>
		/// Called by the license manager with the project name boxed as an object; empty names are
		/// ignored. If the title contains the marker text at a position past 0, the saved base
		/// title is restored. Otherwise the current title is saved and replaced with product name,
		/// version and project name, so successive calls alternate between the two titles.
		/// </summary>
		private void UpdateTitleStatus(object conciseProjectName)
		{
			string cpName = (string)conciseProjectName;

			if (string.IsNullOrEmpty(cpName)) return;

			if (this.Text.IndexOf(StringTable.GetString(40011)) > 0)
			{
				this.Text = baseTitle;
				return;
			}

			baseTitle = this.Text;
			this.Text = StringTable.GetString(40044) + VersionInfo.ProductNameAndVersion + StringTable.GetString(40065) + cpName + StringTable.GetString(12806);
		}

		/// <summary>
		/// License is assigned in OnFormLoad, so this and IsProfessional are meaningful only after
		/// the form has loaded.
		/// </summary>
		public bool IsActivated()
		{
			return License.IsActivated();
		}

		public bool IsProfessional()
		{
			return License.IsProfessional();
		}

		/// <summary>
		/// Runs the Load-time startup in order: license manager, server port, dock layout,
		/// workspace or project, then the background warmup thread, the single-instance check and
		/// remoting registration.
		/// </summary>
		private void OnFormLoad(object sender, EventArgs e)
		{
			string inputLicenseServiceAddress = GetLicenseFile();
			// The manager's ProcessStarted event closes the form through OnLicenseInvalid, and its
			// name-change event updates the title.
			License = new LicenseManager(this, inputLicenseServiceAddress, "", "", VersionInfo.ProductName, VersionInfo.VersionWithoutBuild, false);
			License.ProcessStarted += new LicenseEventHandler(OnLicenseInvalid);
			License.ConciseProjectNameChanged += new System.Threading.WaitCallback(UpdateTitleStatus);

			ResolveServerPort();

			StartupMonitor.UpdateStatusText(StringTable.GetString(40136));

			this.SuspendLayout();

			try
			{
				bool currentConfigurationLoaded = false;

				try
				{
					// On first run the data directory doesn't exist yet; it is created, and the
					// layout shipped in the application directory is read instead.
					string directory = DataDirectory;

					if (!Directory.Exists(directory))
					{
						Directory.CreateDirectory(directory);
						directory = AppLayoutPath;
					}

					// True only when a layout file was found and it contained the workspace
					// explorer.
					currentConfigurationLoaded = LoadDockState(directory);
				}
				catch
				{
					currentConfigurationLoaded = false;
				}

				// A missing layout or any failure falls back to the default layout.
				if (!currentConfigurationLoaded)
				{
					EnsureDefaultLocations();
				}
			}
			catch (Exception exception)
			{
				// An unexpected failure closes the form and records the exception.
				Close();
				ReportException(exception);
			}
			StartupMonitor.UpdateStatusText(StringTable.GetString(40177));

			// project/solution
			if (ProjectToLoad == null)
				LoadWorkspace(null, true, false);
			else
			{
				try
				{
					// Opens the requested project; if that throws, the last workspace is loaded
					// instead.
					string reopenedprojectFileName = LoadProject(ProjectToLoad);
				}
				catch
				{
					LoadWorkspace(null, true, false); //workspace/solution
				}
			}

			StartupMonitor.UpdateStatusText(StringTable.GetString(40220));

			this.ResumeLayout();

			// Background thread that waits out the first two seconds, then finishes startup on the
			// UI thread.
			warmupThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(DelayedStartup));
			warmupThread.Start();

			WorkspaceExplorerView.Activate();

			// Without a professional license, the current process ends itself when more than one
			// process exists under either of two names.
			if (!IsProfessional())
			{
				if (System.Diagnostics.Process.GetProcessesByName(StringTable.GetString(40253)).Length > 1)
				{
					System.Diagnostics.Process.GetCurrentProcess().Kill();
				}

				if (System.Diagnostics.Process.GetProcessesByName(StringTable.GetString(40316)).Length > 1)
				{
					System.Diagnostics.Process.GetCurrentProcess().Kill();
				}
			}

			// Publishes the form over remoting as the last Load step.
			ReInitiateObjRef();
		}

		private string ServiceName
		{
			get { return serviceName; }
			set { serviceName = value; }
		}

		/// <summary>
		/// Registers an IPC channel whose port name is formatted from the number 8085, then
		/// marshals this form under ServiceName, or an empty name if that is null. Any failure,
		/// such as a channel that is already registered, is swallowed, and remoting is then
		/// unavailable.
		/// </summary>
		private void ReInitiateObjRef()
		{
			int portToApache = 8085;

			try
			{
				RegisterUsefulTCPChannel(portToApache);
				ObjRef rf = RemotingServices.Marshal(this, ServiceName ?? "");
			}
			catch { }
		}

		/// <summary>
		/// The authorizedGroup property is set to the current Windows user's account name, which
		/// limits who may connect to the channel.
		/// </summary>
		static void RegisterUsefulTCPChannel(int port)
		{
			IDictionary properties = new Hashtable();
			properties["portName"] = String.Format(StringTable.GetString(40383), port);
			properties["authorizedGroup"] = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
			IpcChannel serverChannel = new IpcChannel(properties, null, null);

			ChannelServices.RegisterChannel(serverChannel, false);
		}

		#region guides

		/// <summary>
		/// Returns the configured license file path. When none is set, it picks the best path for a
		/// default file name and stores it in the configuration, so later calls return it directly.
		/// </summary>
		private string GetLicenseFile()
		{
			string filePath = SpeedTraceConfiguration.LicenseFile;
			if (!string.IsNullOrEmpty(filePath))
			{
				return filePath;
			}
			string newLicenseServicePath = SpeedTraceConfiguration.GetBestPath(StringTable.GetString(40416));
			SpeedTraceConfiguration.LicenseFile = newLicenseServicePath;
			return newLicenseServicePath;
		}

		/// <summary>
		/// Can be raised off the UI thread, so it first re-invokes itself through Invoke; it then
		/// saves all open items and closes the form.
		/// </summary>
		private void OnLicenseInvalid(object sender, bool backonline)
		{
			if (ControlHelper.IsInvokeRequired(this))
			{
				Invoke(new LicenseEventHandler(OnLicenseInvalid), new object[] { sender, backonline });
				return;
			}
			OnSaveAll(null, null);
			this.Close();
		}

		/// <summary>
		/// Runs on the splash thread. It starts the splash executable from the application
		/// directory with one argument and releases the Process handle without waiting, which
		/// leaves the process running. Start failures are ignored.
		/// </summary>
		private static void LaunchSplash()
		{
			try
			{
				Process p = Process.Start(Path.Combine(SpeedTraceConfiguration.AppDir, StringTable.GetString(40439)), StringTable.GetString(40462));
				if (p != null)
				{
					p.Close();
				}
			}
			catch { }
		}

		private void OnOpenWorkspaceFromMenu(object sender, EventArgs e)
		{
			OnOpenWorkspace(sender, e);
		}

		private void OnEmptyItemClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Assigned in OnFormLoad; null before the form loads.
		/// </summary>
		public ConfigurationHost License
		{
			get { return licenseHost; }
			set { licenseHost = value; }
		}

		/// <summary>
		/// Created lazily with its root folder under the data root, then cached in the static
		/// field.
		/// </summary>
		public static Tracer Log2
		{
			get
			{
				Tracer current = tracer;
				if (current == null)
				{
					current = new Tracer(StringTable.GetString(40477));
					current.Root = Path.Combine(SpeedTraceConfiguration.DataRoot, StringTable.GetString(40488));
					tracer = current;
				}
				return current;
			}
		}

		/// <summary>
		/// Assigned by the constructor.
		/// </summary>
		public static MainForm Instance
		{
			get { return instance; }
			set { instance = value; }
		}

		/// <summary>
		/// Folder under the data root that SaveDockState writes the layout file into.
		/// </summary>
		public static string DataDirectory
		{
			get { return Path.Combine(SpeedTraceConfiguration.DataRoot, StringTable.GetString(40497)); }
		}

		/// <summary>
		/// Folder in the application directory whose layout file OnFormLoad and
		/// EnsureDefaultLocations load as the default.
		/// </summary>
		public static string AppLayoutPath
		{
			get { return Path.Combine(SpeedTraceConfiguration.AppDir, StringTable.GetString(40560)); }
		}

		public static MessagesView MessageView
		{
			get { return messageView; }
			set { messageView = value; }
		}

		public static TraceSessionsView TraceSessionView
		{
			get { return traceSessionView; }
			set { traceSessionView = value; }
		}

		public static WorkspaceExplorerView WorkspaceExplorerView
		{
			get { return workspaceView; }
			set { workspaceView = value; }
		}

		/// <summary>
		/// Resolves the port once per process: first the configuration value, then command-line
		/// arguments that start with the port prefix, where the last parseable one wins. For
		/// example, the prefix followed by 40000 sets 40000, while a non-numeric suffix is skipped.
		/// The result is copied to TraceSession.ServerPort.
		/// </summary>
		private static void ResolveServerPort()
		{
			try
			{
				if (portResolved)
					return;

				try
				{
					// LoadAgentConfiguration returns null on failure, so reading Port throws here;
					// the empty catch then keeps the previous port (33334 by default).
					ServerPort32 = LoadAgentConfiguration().Port;
				}
				catch
				{
				}

				foreach (string argument in Environment.GetCommandLineArgs())
				{
					// Arguments are lowercased before the prefix is matched and removed.
					string lowered = argument.ToLower();
					if (lowered.StartsWith(StringTable.GetString(40641)))
					{
						lowered = lowered.Replace(StringTable.GetString(40641), "");
						int port;
						if (int.TryParse(lowered, out port))
						{
							ServerPort32 = port;
						}
					}
				}

				portResolved = true;
				TraceSession.ServerPort = ServerPort32;
			}
			catch (Exception ex)
			{
				ReportException(ex);
			}
		}

		/// <summary>
		/// Loads the agent configuration from the best path for its file name. A missing file or a
		/// load error is shown in a message box, and null is returned.
		/// </summary>
		private static TraceAgentConfiguration LoadAgentConfiguration()
		{
			string configurationPath = SpeedTraceConfiguration.GetBestPath(StringTable.GetString(40666));
			try
			{
				if (!File.Exists(configurationPath))
				{
					throw new FileNotFoundException(StringTable.GetString(40721), configurationPath);
				}
				return TraceAgentConfigurationConverter.LoadTraceAgentConfiguration(configurationPath);
			}
			catch (Exception ex)
			{
				DialogResult result = MessageBoxHelper.Show(ex.ToString(), StringTable.GetString(40816));
				return null;
			}
		}

		/// <summary>
		/// Backed by defaultServerPort and written by ResolveServerPort.
		/// </summary>
		public static int ServerPort32
		{
			get { return defaultServerPort; }
			set { defaultServerPort = value; }
		}

		#endregion

		#endregion

		#region Form infrastructure

		/// <summary>
		/// Closing is cancelled when the explorer refuses to close the workspace. Otherwise the
		/// recent list and dock layout are saved and all trace sessions are terminated; errors
		/// while ending sessions are ignored so they can't block closing.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			if (!WorkspaceExplorerView.CloseWorkspace(true))
			{
				e.Cancel = true;

				return;
			}

			WorkspaceExplorerView.UpdateWorkspaceRecentList();

			SaveDockState();

			// Picks up a cancellation set by Closing event handlers during base.OnClosing; by then
			// the workspace has already been closed and the layout saved.
			if (e.Cancel)
				return;

			try
			{
				TraceSessionView.TerminateSessions();
				TraceSessionView.Close();
			}
			catch
			{}
		}

		/// <summary>
		/// Saves only the three tool views' layout. Every other content in every pane is first
		/// removed from the panel and closed, and project contents are detached from their
		/// controls. Contents are gathered into a list before removal, so each pane's collection
		/// isn't changed while it is being walked.
		/// </summary>
		private void SaveDockState()
		{
			if (!Directory.Exists(DataDirectory))
				Directory.CreateDirectory(DataDirectory);

			string dockConfig = Path.Combine(DataDirectory, StringTable.GetString(40881));

			for (int i = 0; i < dockPanel.Panes.Count; ++i)
			{
				List<IDockContent> contentsToRemove = new List<IDockContent>();
				DockPane pane = dockPanel.Panes[i];

				for (int j = 0; j < pane.Contents.Count; ++j)
				{
					IDockContent content = pane.Contents[j];
					if (!(content is WorkspaceExplorerView) && !(content is TraceSessionsView) && !(content is MessagesView))
						contentsToRemove.Add(content);
				}

				foreach (IDockContent content in contentsToRemove)
				{
					pane.DockPanel.RemoveContent(content);
					content.DockHandler.Close();
					if (content is IProjectDockContent)
						(content as IProjectDockContent).AttachControl(null);
				}
			}

			dockPanel.SaveAsXml(dockConfig);
		}

		/// <summary>
		/// Runs on warmupThread. It polls in 10 ms steps until 2000 ms have passed since startTime,
		/// then finishes startup; any exception is swallowed.
		/// </summary>
		private void DelayedStartup(object state)
		{
			while ((DateTime.Now - startTime).TotalMilliseconds < 2000)
			{
				System.Threading.Thread.Sleep(10);
				Application.DoEvents();
			}

			try
			{
				CompleteStartup(null, null);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Ends the startup monitor, then uses Invoke to start the timer on the UI thread, whose
		/// message loop delivers its ticks.
		/// </summary>
		private void CompleteStartup(object sender, System.EventArgs e)
		{
			try
			{
				StartupMonitor.End();

				object result = Invoke(new EventHandler(StartTimerOnUiThread), new object[] { sender, e });
			}
			catch {}
		}

		/// <summary>
		/// Ticks every 100 ms; the interval is assigned right after Start.
		/// </summary>
		private void StartTimerOnUiThread(object sender, EventArgs e)
		{
			startupTimer.Tick += new EventHandler(OnStartupTick);
			startupTimer.Start();
			startupTimer.Interval = 100;
		}

		/// <summary>
		/// Ticks 1 and 2 bring the form and the explorer to the front, so activation happens twice
		/// about 100 ms apart. Tick 3 stops this timer and starts the fade.
		/// </summary>
		private void OnStartupTick(object sender, EventArgs e)
		{
			pulseCount++;

			if (pulseCount <= 2)
			{
				Activate();
				WorkspaceExplorerView.Activate();
			}

			if (pulseCount >= 3)
			{
				startupTimer.Enabled = false;
				startupTimer.Stop();

				StartFadeInTimer();
			}
		}

		private void StartFadeInTimer()
		{
			fadeTimer.Tick += new EventHandler(OnFadeTick);
			fadeTimer.Interval = 10;
			fadeTimer.Start();
		}

		/// <summary>
		/// Opacity starts at 0 and is raised by 1, so the first tick already reaches full opacity.
		/// The timer is then stopped and disposed, the explorer creates a project if it needs one,
		/// and it is activated.
		/// </summary>
		private void OnFadeTick(object sender, EventArgs e)
		{
			Opacity += 1;
			if (Opacity >= 1)
			{
				fadeTimer.Enabled = false;
				fadeTimer.Stop();

				fadeTimer.Dispose();
				fadeTimer = null;

				WorkspaceExplorerView.CreateProjectIfNeeded();

				WorkspaceExplorerView.Activate();
			}
		}

		/// <summary>
		/// Raised for trace session changes, possibly from a non-UI thread, and ignored until the
		/// window handle exists. Otherwise the counters are posted to UpdateRecordingMenus through
		/// BeginInvoke, carried in the sender slot; exceptions are swallowed.
		/// </summary>
		private void OnTraceSessionEvent(ProjectNode node, SingleTraceSession session, TraceState state, EventType eventType, string message, ClientCounters counters)
		{
			try
			{
				if (!this.Created) return;

				this.BeginInvoke(new EventHandler(UpdateRecordingMenus), new object[] { counters, null });
			}
			catch
			{
			}
		}

		/// <summary>
		/// Each item is enabled only while its counter is positive, and its text then shows that
		/// counter. With RetryCount 3, the start item is enabled and its format string is filled
		/// with 3. Null counters or zero values disable the item and restore its fixed text.
		/// </summary>
		void UpdateRecordingMenus(object sender, EventArgs e)
		{
			ClientCounters counters = sender as ClientCounters;

			if (counters != null && counters.RetryCount > 0)
			{
				startRecordingItem.Enabled = true;
				startRecordingItem.Text = string.Format(StringTable.GetString(40918), counters.RetryCount);
			}
			else
			{
				startRecordingItem.Enabled = false;
				startRecordingItem.Text = StringTable.GetString(897);
			}

			if (counters != null && counters.TimeoutSeconds > 0)
			{
				stopRecordingItem.Enabled = true;
				stopRecordingItem.Text = string.Format(StringTable.GetString(40981), counters.TimeoutSeconds);
			}
			else
			{
				stopRecordingItem.Enabled = false;
				stopRecordingItem.Text = StringTable.GetString(928);
			}
		}

		#endregion

		#region File

		private void OnOpenWorkspace(object sender, EventArgs e)
		{
			WorkspaceExplorerView.OpenWorkspace();
		}

		private void OnOpenProjectAndCreateWorkspace(object sender, EventArgs e)
		{
			WorkspaceExplorerView.OpenProjectAndCreateWorkspace();
		}

		private void OnAddNewProject(object sender, EventArgs e)
		{
			WorkspaceExplorerView.AddNewProject();
		}

		private void OnAddNewFolder(object sender, EventArgs e)
		{
			WorkspaceExplorerView.AddNewFolder();
		}

		private void OnAddExistingProject(object sender, EventArgs e)
		{
			WorkspaceExplorerView.AddExistingProject();
		}

		private void OnAddExistingArchive(object sender, EventArgs e)
		{
			WorkspaceExplorerView.AddExistingArchive();
		}

		/// <summary>
		/// Suggests a name built from a prefix and the current time in a fixed format, placed in
		/// the configured project directory. The dialog reports the created workspace to
		/// OnWorkspaceCreated, which loads it as new.
		/// </summary>
		private void OnNewWorkspace(object sender, EventArgs e)
		{
			NewProjectDialog dialog = new NewProjectDialog();
			dialog.ProjectName = StringTable.GetString(41042) + DateTime.Now.ToString(StringTable.GetString(41063));
			dialog.ProjectDirectory = SpeedTraceConfiguration.ProjectDir;
			dialog.WorkspaceCreated += new NewProjectDialog.WorkspaceCreatedHandler(OnWorkspaceCreated);
			DialogResult result = dialog.ShowDialog();
		}

		public void OnWorkspaceCreated(string workspacePath)
		{
			LoadWorkspace(workspacePath, true, true);
		}

		/// <summary>
		/// With no path, uses the first entry of the semicolon-separated workspace list. Split
		/// always returns at least one element, so an empty list yields an empty path.
		/// isNewWorkspace is passed for both of the explorer's last two flags.
		/// </summary>
		private void LoadWorkspace(string workspacePath, bool openProjects, bool isNewWorkspace)
		{
			if (workspacePath == null)
			{
				string[] workspaceFiles = SpeedTraceConfiguration.WorkspaceFiles.Split(new char[] { ';' });
				if (workspaceFiles.Length != 0)
				{
					workspacePath = workspaceFiles[0];
				}
			}
			string loadedWorkspace = WorkspaceExplorerView.LoadWorkspace(workspacePath, openProjects, isNewWorkspace, isNewWorkspace);
		}

		/// <summary>
		/// Returns null for an empty path, or for a missing file after a message box. The workspace
		/// path is the project path with one text replaced by another. An existing workspace there
		/// is loaded, otherwise a new one is created around the project, and the project is then
		/// selected. Errors in that step are swallowed, and the input path is still returned.
		/// </summary>
		public string LoadProject(string projectPath)
		{
			if (string.IsNullOrEmpty(projectPath))
			{
				return null;
			}

			if (!File.Exists(projectPath))
			{
				DialogResult result = MessageBoxHelper.Show(StringTable.GetString(41094) + projectPath, StringTable.GetString(41131));
				return null;
			}

			string workspacePath = projectPath.Replace(StringTable.GetString(39064), StringTable.GetString(41200));
			try
			{
				if (File.Exists(workspacePath))
				{
					string loadedWorkspace = WorkspaceExplorerView.LoadWorkspace(workspacePath, true, true, false);
				}
				else
				{
					WorkspaceExplorerView.NewWorkspaceFromProject(workspacePath, projectPath);
				}
				WorkspaceExplorerView.SelectProject(projectPath);
			}
			catch
			{
			}
			return projectPath;
		}

		private void OnExportWorkspace(object sender, EventArgs e)
		{
			WorkspaceExplorerView.ExportWorkspaceAndProjects();
		}

		private void OnSave(object sender, EventArgs e)
		{
			WorkspaceExplorerView.Save();
		}

		private void OnSaveAs(object sender, EventArgs e)
		{
			WorkspaceExplorerView.SaveAs();
		}

		private void OnSaveAll(object sender, EventArgs e)
		{
			WorkspaceExplorerView.SaveAll();
		}

		private void OnExit(object sender, EventArgs e)
		{
			Close();
		}

		#endregion

		#region Windows

		private void OnResetLayout(object sender, EventArgs e)
		{
			EnsureDefaultLocations();
		}

		/// <summary>
		/// Loads the layout shipped in the application directory. When it is missing or lacks the
		/// explorer, the explorer is toggled twice and messages once. Two toggles return the
		/// explorer's check to its starting value, leaving the view shown if it started checked and
		/// hidden otherwise, while messages flips state.
		/// </summary>
		private void EnsureDefaultLocations()
		{
			try
			{
				if (!LoadDockState(AppLayoutPath))
				{
					OnToggleWorkspaceExplorer(null, null);
					OnToggleWorkspaceExplorer(null, null);
					OnToggleMessages(null, null);
				}
			}
			catch (Exception ex)
			{
				ReportException(ex);
			}
		}

		/// <summary>
		/// Writes the full exception text to the log first, then tries to add the message to the
		/// messages view. Failures in that second step are ignored, so reporting still logs even
		/// before the view exists.
		/// </summary>
		public static void ReportException(Exception ex)
		{
			Log2.Write(ex.ToString());

			try
			{
				MessageView.AddEvent(StringTable.GetString(4173), EventType.E_UnknownError, null, null, ex.Message);
			}
			catch {}
		}

		/// <summary>
		/// Detaches every content from the panel before loading the XML, then reattaches them.
		/// Hidden contents other than the three tool views are shown first and remembered, so they
		/// aren't shown again at the end. Returns true only when the file exists and the loaded
		/// layout contains the explorer, which is forced visible; any exception is reported and
		/// yields false.
		/// </summary>
		private bool LoadDockState(string directory)
		{
			try
			{
				ArrayList hiddenContents = new ArrayList();
				ArrayList contents = new ArrayList();

				for (int i = 0; i < dockPanel.Contents.Count; i++)
				{
					DockContent content = dockPanel.Contents[i] as DockContent;

					if (content is WorkspaceExplorerView || content is MessagesView || content is TraceSessionsView)
					{
						contents.Add(content);
						continue;
					}

					if (content != null && content.IsHidden)
					{
						content.Show();
						hiddenContents.Add(content);
					}

					if (content != null)
						contents.Add(content);
				}

				foreach (DockContent content in contents)
				{
					content.DockHandler.DockPanel.RemoveContent(content);
					content.DockPanel = null;
				}

				string dockConfig = Path.Combine(directory, StringTable.GetString(40881));
				bool loaded = false;

				if (File.Exists(dockConfig))
				{
					dockPanel.LoadFromXml(dockConfig, new DeserializeDockContent(ResolveDockContent));

					foreach (IDockContent dockContent in dockPanel.Contents)
					{
						DockContent content = (DockContent)dockContent;
						if (content is WorkspaceExplorerView)
						{
							if (!content.Visible)
								content.Visible = true;
							loaded = true;
						}
					}
				}

				foreach (DockContent content in contents)
				{
					content.DockPanel = dockPanel;
					if (!hiddenContents.Contains(content))
						content.DockHandler.Show();
				}

				if (!WorkspaceExplorerView.IsHidden)
					WorkspaceExplorerView.Activate();

				return loaded;
			}
			catch (Exception ex)
			{
				ReportException(ex);
				return false;
			}
		}

		/// <summary>
		/// Maps each persisted type name to the single static view instance, so loading a layout
		/// reuses the existing views rather than creating new ones. Strings matching none of the
		/// three view types don't map to those views.
		/// </summary>
		private DockContent ResolveDockContent(string persistString)
		{
			if (persistString == typeof(MessagesView).ToString())
				return MessageView;

			if (persistString == typeof(TraceSessionsView).ToString())
				return TraceSessionView;

			if (persistString == typeof(WorkspaceExplorerView).ToString())
				return WorkspaceExplorerView;

			if (persistString == typeof(TraceSettingsPanel).ToString())
			{
				string[] parts = persistString.Split(new char[] { ',' });
				if (parts.Length != 2)
					return null;
				if (parts[0] != typeof(TraceSettingsPanel).ToString())
					return null;
				if (parts[1] == string.Empty)
					return null;

				ProjectNode node = new ProjectNode() { ProjectGuid = new Guid(parts[1]) };
				if (parts[2] != string.Empty)
					return ViewManager.GetOrLoadView(node) as DockContent;
			}

			if (persistString == typeof(TraceSettingsPanel2).ToString())
			{
				string[] parts = persistString.Split(new char[] { ',' });
				if (parts.Length != 2)
					return null;
				if (parts[0] != typeof(TraceSettingsPanel2).ToString())
					return null;
				if (parts[1] == string.Empty)
					return null;

				ProjectNode node = new ProjectNode() { ProjectGuid = new Guid(parts[1]) };
				if (parts[2] != string.Empty)
					return ViewManager.GetOrLoadView(node) as DockContent;
			}

			return null;
		}

		/// <summary>
		/// Flips the menu check, then shows or hides the explorer to match. A view not yet created
		/// is docked on the left first.
		/// </summary>
		private void OnToggleWorkspaceExplorer(object sender, System.EventArgs e)
		{
			workspaceExplorerItem.Checked = !workspaceExplorerItem.Checked;

			if (workspaceExplorerItem.Checked)
			{
				if (!WorkspaceExplorerView.Created)
					WorkspaceExplorerView.Show(dockPanel, DockState.DockLeft);
				else
					WorkspaceExplorerView.Show();
			}
			else
				WorkspaceExplorerView.Hide();
		}

		/// <summary>
		/// Same pattern for the sessions view, which is docked at the bottom when first created.
		/// </summary>
		private void OnToggleTraceSessions(object sender, System.EventArgs e)
		{
			traceSessionsItem.Checked = !traceSessionsItem.Checked;

			if (traceSessionsItem.Checked)
			{
				if (!TraceSessionView.Created)
					TraceSessionView.Show(dockPanel, DockState.DockBottom);
				else
					TraceSessionView.Show();
			}
			else
				TraceSessionView.Hide();
		}

		/// <summary>
		/// Same pattern for the messages view. When first created here, it docks at the bottom as
		/// its own pane rather than beside the sessions view as in the constructor.
		/// </summary>
		private void OnToggleMessages(object sender, System.EventArgs e)
		{
			messagesItem.Checked = !messagesItem.Checked;

			if (messagesItem.Checked)
			{
				if (!MessageView.Created)
					MessageView.Show(dockPanel, DockState.DockBottom);
				else
					MessageView.Show();
			}
			else
				MessageView.Hide();
		}

		#endregion

		#region Options

		/// <summary>
		/// Opens the options dialog on its general page, bound to the license manager.
		/// </summary>
		private void OnShowOptions(object sender, System.EventArgs e)
		{
			OptionsDialog options = new OptionsDialog(License, OptionsDialog.OptionsPage.General);
			DialogResult result = options.ShowDialog();
		}

		#endregion

		#region Record

		private void OnActivateProjects(object sender, System.EventArgs e)
		{
			WorkspaceExplorerView.ActivateProjects();
		}

		private void OnDeactivateProjects(object sender, System.EventArgs e)
		{
			WorkspaceExplorerView.DeactivateProjects();
		}

		private void OnStartRecording(object sender, System.EventArgs e)
		{
			WorkspaceExplorerView.StartRecording();
		}

		private void OnStopRecording(object sender, System.EventArgs e)
		{
			WorkspaceExplorerView.StopRecording();
		}

		#endregion

		#region Tools

		/// <summary>
		/// Calls Stop on every open document that is project content; other documents are skipped.
		/// </summary>
		private void OnRefreshFilters(object sender, System.EventArgs e)
		{
			foreach (DockContent document in dockPanel.Documents)
			{
				IProjectDockContent projectContent = document as IProjectDockContent;

				if (projectContent != null)
				{
					projectContent.Stop();
				}
			}
		}

		/// <summary>
		/// Starts a tool from the application directory and brings its main window to the front;
		/// any failure, including a failed start, is ignored.
		/// </summary>
		void OnLaunchTool(object sender, EventArgs e)
		{
			try
			{
				bool b = OperatingSystem.SetForegroundWindow(Process.Start(Path.Combine(SpeedTraceConfiguration.AppDir, StringTable.GetString(41221))).MainWindowHandle);
			}
			catch { }
		}

		/// <summary>
		/// True when the current Windows identity is in the built-in Administrators role, and also
		/// true when no identity is returned.
		/// </summary>
		private bool CheckForAdmintoRun()
		{
			System.Security.Principal.WindowsIdentity current = System.Security.Principal.WindowsIdentity.GetCurrent();
			if (current != null)
			{
				return new System.Security.Principal.WindowsPrincipal(current).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
			}
			return true;
		}

		/// <summary>
		/// After the About box closes, UpdateTranslation resets every open project document.
		/// </summary>
		private void OnShowAbout(object sender, EventArgs e)
		{
			AboutBox about = new AboutBox();
			about.ShowDialog();
			var updateLanguage = about.UpdateLanguage;
			UpdateTranslation();
		}

		private void UpdateTranslation()
		{
			foreach (DockContent document in dockPanel.Documents)
			{
				(document as IProjectDockContent)?.Reset();
			}
		}

		/// <summary>
		/// Starts a helper executable from the application directory with one argument;
		/// OnCheckForUpdates starts the same executable with a different argument.
		/// </summary>
		private void OnOpenLog(object sender, EventArgs e)
		{
			try
			{
				Process p = Process.Start(Path.Combine(SpeedTraceConfiguration.AppDir, StringTable.GetString(41316)), StringTable.GetString(41361));
				if (p != null)
				{
					p.Close();
				}
			}
			catch { }
		}

		#endregion

		#region Help

		/// <summary>
		/// Chooses the help view by the sender's text, since a menu item's ToString returns its
		/// Text: one text opens the index, another opens search, and anything else opens the
		/// contents. Errors are logged and shown in a dialog.
		/// </summary>
		public void OnShowHelpContents(object sender, System.EventArgs e)
		{
			try
			{
				if (sender.ToString() == StringTable.GetString(41382))
					Help.ShowHelp(this, helpFilePath, HelpNavigator.Index, "");
				else if (sender.ToString() == StringTable.GetString(41395))
					Help.ShowHelp(this, helpFilePath, HelpNavigator.Find, "");
				else Help.ShowHelp(this, helpFilePath, "");
			}
			catch (System.Exception ex)
			{
				ReportException(ex);
				MessageDialogs.Show(this, ex.Message);
			}
		}

		/// <summary>
		/// Same logic as OnShowHelpContents. The Find item's Text comes from the same table entry
		/// as the second comparison, so clicking it opens the search view.
		/// </summary>
		private void OnShowHelpFind(object sender, System.EventArgs e)
		{
			try
			{
				if (sender.ToString() == StringTable.GetString(41382))
					Help.ShowHelp(this, helpFilePath, HelpNavigator.Index, "");
				else if (sender.ToString() == StringTable.GetString(41395))
					Help.ShowHelp(this, helpFilePath, HelpNavigator.Find, "");
				else Help.ShowHelp(this, helpFilePath, "");
			}
			catch (System.Exception ex)
			{
				ReportException(ex);
				MessageDialogs.Show(this, ex.Message);
			}
		}

		/// <summary>
		/// Passes a string from the table straight to the shell to open.
		/// </summary>
		private void OnVisitWebsite(object sender, System.EventArgs e)
		{
			Process theProc = Process.Start(StringTable.GetString(41410));
		}

		private void OnReportProblem(object sender, EventArgs e)
		{
			ReportProblem();
		}

		private void OnSendFeedback(object sender, EventArgs e)
		{
			SendFeedback();
		}

		private void OnSendLicenseRequest(object sender, EventArgs e)
		{
			SendLicenseRequest();
		}

		/// <summary>
		/// Same executable as OnOpenLog, started with a different argument; failures are ignored.
		/// </summary>
		private void OnCheckForUpdates(object sender, EventArgs e)
		{
			try
			{
				Process p = Process.Start(Path.Combine(SpeedTraceConfiguration.AppDir, StringTable.GetString(41316)), StringTable.GetString(41459));
				if (p != null)
				{
					p.Close();
				}
			}
			catch { }
		}

		private void OnShowLicenseInfo(object sender, EventArgs e)
		{
			LicenseInfoDialog dialog = new LicenseInfoDialog(License);
			DialogResult result = dialog.ShowDialog();
		}

		/// <summary>
		/// Nothing is written unless the dialog returns OK; SendFeedback and SendLicenseRequest
		/// follow the same rule.
		/// </summary>
		public void ReportProblem()
		{
			TextInputDialog dialog = new TextInputDialog();
			if (dialog.ShowDialog() != DialogResult.OK)
				return;

			ReportProblem(dialog.FirstInput, dialog.SecondInput);
		}

		public void SendFeedback()
		{
			ChoiceInputDialog dialog = new ChoiceInputDialog();
			if (dialog.ShowDialog() != DialogResult.OK)
				return;

			SendFeedback(dialog.FirstInput, dialog.SelectedChoice, dialog.SecondInput);
		}

		public void SendLicenseRequest()
		{
			DatePickerDialog dialog = new DatePickerDialog();
			if (dialog.ShowDialog() != DialogResult.OK)
				return;

			SendLicenseRequest(dialog.SelectedDate);
		}

		/// <summary>
		/// Builds a message from table texts and the chosen expiry date converted to UTC, separated
		/// by blank lines, and passes it with a subject to LogWriter.Write.
		/// </summary>
		public void SendLicenseRequest(DateTime expiryDate)
		{
			LogWriter.Write(StringTable.GetString(41478), string.Concat(new object[]
			{
				StringTable.GetString(41531), Environment.NewLine, Environment.NewLine,
				StringTable.GetString(41590), Environment.NewLine, Environment.NewLine,
				StringTable.GetString(41720), expiryDate.ToUniversalTime(), StringTable.GetString(41761), Environment.NewLine, Environment.NewLine
			}));
		}

		/// <summary>
		/// Subject is a table prefix plus the summary; the body is a fixed heading, a blank line
		/// and the description.
		/// </summary>
		internal void ReportProblem(string summary, string description)
		{
			string subject = StringTable.GetString(41770) + summary;
			string body = StringTable.GetString(41853) + Environment.NewLine + Environment.NewLine + description + Environment.NewLine + Environment.NewLine;
			LogWriter.Write(subject, body);
		}

		/// <summary>
		/// Body lists the three answers, each under its own label with blank lines between, after
		/// the same heading ReportProblem uses.
		/// </summary>
		internal void SendFeedback(string firstInput, string choice, string secondInput)
		{
			string subject = StringTable.GetString(41908);
			string body = StringTable.GetString(41853) + Environment.NewLine + Environment.NewLine
				+ StringTable.GetString(41951) + Environment.NewLine + Environment.NewLine
				+ StringTable.GetString(42030) + firstInput + Environment.NewLine + Environment.NewLine
				+ StringTable.GetString(42047) + choice + Environment.NewLine + Environment.NewLine
				+ StringTable.GetString(42066) + secondInput + Environment.NewLine + Environment.NewLine;
			LogWriter.Write(subject, body);
		}

		#endregion

		#region Menu state

		/// <summary>
		/// Runs as the File menu opens and starts from the explorer's save states. When the
		/// explorer isn't activated and the active document is project content, Save As is enabled
		/// and Save follows that document's CanClose.
		/// </summary>
		private void UpdateEditMenu(object sender, EventArgs e)
		{
			bool canSave = false;
			bool canSaveAll = false;
			bool canSaveAs = false;

			WorkspaceExplorerView.GetSaveStates(ref canSave, ref canSaveAll, ref canSaveAs);

			if (!WorkspaceExplorerView.IsActivated)
			{
				IProjectDockContent activeContent = dockPanel.ActiveDocument as IProjectDockContent;
				if (activeContent != null)
				{
					canSaveAs = true;
					canSave = activeContent.CanClose();
				}
			}

			saveItem.Enabled = canSave;
			saveAsItem.Enabled = canSaveAs;
			saveAllItem.Enabled = canSaveAll;
		}

		/// <summary>
		/// Runs as the Debug menu opens; the explorer enables or disables both project items
		/// itself.
		/// </summary>
		private void UpdateDebugMenu(object sender, EventArgs e)
		{
			int activeCount = WorkspaceExplorerView.UpdateActivateDeactivateButtons(activateProjectsItem, deactivateProjectsItem);
		}

		/// <summary>
		/// Runs as the View menu opens, so the checks match the views' actual visibility before a
		/// toggle handler flips them.
		/// </summary>
		private void UpdateViewMenu(object sender, EventArgs e)
		{
			workspaceExplorerItem.Checked = !WorkspaceExplorerView.IsHidden;
			messagesItem.Checked = !MessageView.IsHidden;
			traceSessionsItem.Checked = !TraceSessionView.IsHidden;
		}

		private void OnEmptyDropDownOpening(object sender, EventArgs e)
		{
		}

		#endregion

		#region ControlFromOutSide (Exported and COM)

		/// <summary>
		/// ISTPRoom member, do not use directly
		/// </summary>
		public event TraceEventHandler TraceEventHandler;

		/// <summary>
		/// Does nothing with the client; DetachClient is likewise empty.
		/// </summary>
		public void AttachClient(ISTPClient client)
		{
		}

		public void DetachClient(ISTPClient handler)
		{
		}

		/// <summary>
		/// Add a SpeedTrace trace project based on start program information and request
		/// SpeedTrace to start to record the system.
		/// </summary>
		/// <param name="startProgram">name of the start program file</param>
		/// <param name="workingDirectory">path to the executable program file</param>
		/// <param name="commandLineArguments">command line argument that should be passed to the traced application</param>
		public void TraceExe(string startProgram, string startUrl, string startPage, string workingDirectory, string commandLineArguments, string fullProjectPath, string path, string outputPath)
		{
			WorkspaceExplorerView.TraceExe(startProgram, startUrl, startPage, workingDirectory, commandLineArguments, fullProjectPath, path, outputPath);
		}

		/// <summary>
		/// Add a SpeedTrace trace project based on start web site information and request
		/// SpeedTrace to start to record the system.
		/// </summary>
		/// <param name="startPage">starting page of the web site</param>
		/// <param name="portNumber">port number for the web server</param>
		/// <param name="physicalPath">physical root of the traced web site. Optional</param>
		/// <param name="virtualPath">virtual root of the traced web site. Optional</param>
		public void TraceASPNET(string startPage, int portNumber, string physicalPath, string virtualPath)
		{
			WorkspaceExplorerView.TraceASPNET(startPage, portNumber, physicalPath, virtualPath);
		}

		/// <summary>
		/// Optimize Recording filter
		/// </summary>
		public bool OptimizeTraceProjectsRecordingFilter(Guid projectGuid, string traceProjectFilterFilePath)
		{
			// The result from the explorer is returned. An exception also makes this return
			// false.
			bool success;
			try
			{
				success = WorkspaceExplorerView.OptimizeTraceProjectsRecordingFilter(projectGuid, traceProjectFilterFilePath);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
				return false;
			}
			return success;
		}

		/// <summary>
		/// Always returns true and touches no state.
		/// </summary>
		public bool Test()
		{
			return true;
		}

		/// <summary>
		/// Static, so it can be set before the form exists; OnFormLoad reads it once.
		/// </summary>
		public static string ProjectToLoad
		{
			get { return projectToLoadPath; }
			set { projectToLoadPath = value; }
		}
		#endregion

		#region Designer

		/// <summary>
		/// Disposes the designer's component container together with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the designer layout. It creates the five top menus and their items, with each
		/// click wired to a handler in this class, and reads menu names and texts from the string
		/// table. It also sets the dock panel skin colors. The File, View and Debug menus refresh
		/// their item states on DropDownOpening.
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
			TabGradient tabGradient2 = new TabGradient();
			DockPanelGradient dockPanelGradient2 = new DockPanelGradient();
			TabGradient tabGradient3 = new TabGradient();
			TabGradient tabGradient4 = new TabGradient();
			TabGradient tabGradient5 = new TabGradient();
			DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new DockPaneStripToolWindowGradient();
			TabGradient tabGradient6 = new TabGradient();
			TabGradient tabGradient7 = new TabGradient();
			DockPanelGradient dockPanelGradient3 = new DockPanelGradient();
			TabGradient tabGradient8 = new TabGradient();
			TabGradient tabGradient9 = new TabGradient();
			TabGradient tabGradient10 = new TabGradient();
			TabGradient tabGradient11 = new TabGradient();
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.openMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.openWorkspaceItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openProjectItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.projectMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.newProjectItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addItemMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.addNewItemItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addItemSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.addExistingItemItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addNewFolderItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addItemSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.addExistingFolderItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addItemSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.addReferenceItem = new System.Windows.Forms.ToolStripMenuItem();
			this.projectSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.addFolderItem = new System.Windows.Forms.ToolStripMenuItem();
			this.projectSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.addExistingProjectItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addExistingArchiveItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.workspaceMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.newWorkspaceItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openWorkspaceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.workspaceSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.exportWorkspaceItem = new System.Windows.Forms.ToolStripMenuItem();
			this.workspaceSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.saveItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAllItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.recentFilesMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.exitItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.resetLayoutItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.workspaceExplorerItem = new System.Windows.Forms.ToolStripMenuItem();
			this.traceSessionsItem = new System.Windows.Forms.ToolStripMenuItem();
			this.messagesItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.optionsItem = new System.Windows.Forms.ToolStripMenuItem();
			this.debugMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.activateProjectsItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deactivateProjectsItem = new System.Windows.Forms.ToolStripMenuItem();
			this.debugSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.startRecordingItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stopRecordingItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.refreshFiltersItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.launchToolItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openLogItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.helpContentsItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpFindItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.reportProblemItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sendFeedbackItem = new System.Windows.Forms.ToolStripMenuItem();
			this.licenseRequestItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.visitWebsiteItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.checkForUpdatesItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.licenseInfoItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dockPanel = new DockPanel();
			this.dockPanel.Theme = new VS2015LightTheme();
			this.mainMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileMenu,
			this.viewMenu,
			this.debugMenu,
			this.toolsMenu,
			this.helpMenu});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = StringTable.GetString(42243);
			this.mainMenu.Size = new System.Drawing.Size(1264, 24);
			this.mainMenu.TabIndex = 2;
			this.mainMenu.Text = StringTable.GetString(42270);
			// 
			// fileMenu
			// 
			this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.openMenu,
			this.openSeparator,
			this.projectMenu,
			this.fileSeparator,
			this.workspaceMenu,
			this.workspaceSeparator2,
			this.saveItem,
			this.saveAsItem,
			this.saveAllItem,
			this.fileSeparator2,
			this.recentFilesMenu,
			this.fileSeparator3,
			this.exitItem});
			this.fileMenu.Name = StringTable.GetString(42291);
			this.fileMenu.Size = new System.Drawing.Size(37, 20);
			this.fileMenu.Text = StringTable.GetString(42334);
			this.fileMenu.DropDownOpening += new System.EventHandler(this.UpdateEditMenu);
			// 
			// openMenu
			// 
			this.openMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.openWorkspaceItem,
			this.openProjectItem});
			this.openMenu.Name = StringTable.GetString(42345);
			this.openMenu.Size = new System.Drawing.Size(187, 22);
			this.openMenu.Text = StringTable.GetString(42388);
			// 
			// openWorkspaceItem
			// 
			this.openWorkspaceItem.Name = StringTable.GetString(42397);
			this.openWorkspaceItem.Size = new System.Drawing.Size(141, 22);
			this.openWorkspaceItem.Text = StringTable.GetString(42476);
			this.openWorkspaceItem.Click += new System.EventHandler(this.OnOpenWorkspace);
			// 
			// openProjectItem
			// 
			this.openProjectItem.Name = StringTable.GetString(42501);
			this.openProjectItem.Size = new System.Drawing.Size(141, 22);
			this.openProjectItem.Text = StringTable.GetString(42572);
			this.openProjectItem.Click += new System.EventHandler(this.OnOpenProjectAndCreateWorkspace);
			// 
			// openSeparator
			// 
			this.openSeparator.Name = StringTable.GetString(42593);
			this.openSeparator.Size = new System.Drawing.Size(184, 6);
			// 
			// projectMenu
			// 
			this.projectMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.newProjectItem,
			this.addItemMenu,
			this.projectSeparator1,
			this.addFolderItem,
			this.projectSeparator2,
			this.addExistingProjectItem,
			this.addExistingArchiveItem});
			this.projectMenu.Name = StringTable.GetString(42632);
			this.projectMenu.Size = new System.Drawing.Size(187, 22);
			this.projectMenu.Text = StringTable.GetString(42673);
			this.projectMenu.DropDownOpening += new System.EventHandler(this.OnEmptyDropDownOpening);
			// 
			// newProjectItem
			// 
			this.newProjectItem.Image = Resources2.newproj_design2;
			this.newProjectItem.Name = StringTable.GetString(42682);
			this.newProjectItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
			this.newProjectItem.Size = new System.Drawing.Size(206, 22);
			this.newProjectItem.Text = StringTable.GetString(42737);
			this.newProjectItem.Click += new System.EventHandler(this.OnAddNewProject);
			// 
			// addItemMenu
			// 
			this.addItemMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.addNewItemItem,
			this.addItemSeparator1,
			this.addExistingItemItem,
			this.addNewFolderItem,
			this.addItemSeparator2,
			this.addExistingFolderItem,
			this.addItemSeparator3,
			this.addReferenceItem});
			this.addItemMenu.Name = StringTable.GetString(42760);
			this.addItemMenu.Size = new System.Drawing.Size(206, 22);
			this.addItemMenu.Text = StringTable.GetString(42831);
			this.addItemMenu.Visible = false;
			// 
			// addNewItemItem
			// 
			this.addNewItemItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(42872));
			this.addNewItemItem.ImageTransparentColor = System.Drawing.Color.Teal;
			this.addNewItemItem.Name = StringTable.GetString(42953);
			this.addNewItemItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.G;
			this.addNewItemItem.Size = new System.Drawing.Size(316, 22);
			this.addNewItemItem.Text = StringTable.GetString(43022);
			// 
			// addItemSeparator1
			// 
			this.addItemSeparator1.Name = StringTable.GetString(43069);
			this.addItemSeparator1.Size = new System.Drawing.Size(313, 6);
			// 
			// addExistingItemItem
			// 
			this.addExistingItemItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(43106));
			this.addExistingItemItem.ImageTransparentColor = System.Drawing.Color.Teal;
			this.addExistingItemItem.Name = StringTable.GetString(43185);
			this.addExistingItemItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.I;
			this.addExistingItemItem.Size = new System.Drawing.Size(316, 22);
			this.addExistingItemItem.Text = StringTable.GetString(43252);
			// 
			// addNewFolderItem
			// 
			this.addNewFolderItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(43305));
			this.addNewFolderItem.Name = StringTable.GetString(43414);
			this.addNewFolderItem.Size = new System.Drawing.Size(316, 22);
			this.addNewFolderItem.Text = StringTable.GetString(43511);
			// 
			// addItemSeparator2
			// 
			this.addItemSeparator2.Name = StringTable.GetString(43596);
			this.addItemSeparator2.Size = new System.Drawing.Size(313, 6);
			// 
			// addExistingFolderItem
			// 
			this.addExistingFolderItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(43633));
			this.addExistingFolderItem.ImageTransparentColor = System.Drawing.Color.Teal;
			this.addExistingFolderItem.Name = StringTable.GetString(43728);
			this.addExistingFolderItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.W;
			this.addExistingFolderItem.Size = new System.Drawing.Size(316, 22);
			this.addExistingFolderItem.Text = StringTable.GetString(43811);
			// 
			// addItemSeparator3
			// 
			this.addItemSeparator3.Name = StringTable.GetString(12094);
			this.addItemSeparator3.Size = new System.Drawing.Size(313, 6);
			// 
			// addReferenceItem
			// 
			this.addReferenceItem.Name = StringTable.GetString(43874);
			this.addReferenceItem.Size = new System.Drawing.Size(316, 22);
			this.addReferenceItem.Text = StringTable.GetString(43945);
			// 
			// projectSeparator1
			// 
			this.projectSeparator1.Name = StringTable.GetString(14223);
			this.projectSeparator1.Size = new System.Drawing.Size(203, 6);
			// 
			// addFolderItem
			// 
			this.addFolderItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(43998));
			this.addFolderItem.Name = StringTable.GetString(44063);
			this.addFolderItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F;
			this.addFolderItem.Size = new System.Drawing.Size(206, 22);
			this.addFolderItem.Text = StringTable.GetString(44116);
			this.addFolderItem.Click += new System.EventHandler(this.OnAddNewFolder);
			// 
			// projectSeparator2
			// 
			this.projectSeparator2.Name = StringTable.GetString(44137);
			this.projectSeparator2.Size = new System.Drawing.Size(203, 6);
			// 
			// addExistingProjectItem
			// 
			this.addExistingProjectItem.Name = StringTable.GetString(44174);
			this.addExistingProjectItem.Size = new System.Drawing.Size(206, 22);
			this.addExistingProjectItem.Text = StringTable.GetString(44245);
			this.addExistingProjectItem.Click += new System.EventHandler(this.OnAddExistingProject);
			// 
			// addExistingArchiveItem
			// 
			this.addExistingArchiveItem.Name = StringTable.GetString(44290);
			this.addExistingArchiveItem.Size = new System.Drawing.Size(206, 22);
			this.addExistingArchiveItem.Text = StringTable.GetString(44357);
			this.addExistingArchiveItem.Click += new System.EventHandler(this.OnAddExistingArchive);
			// 
			// fileSeparator
			// 
			this.fileSeparator.Name = StringTable.GetString(13449);
			this.fileSeparator.Size = new System.Drawing.Size(184, 6);
			// 
			// workspaceMenu
			// 
			this.workspaceMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.newWorkspaceItem,
			this.openWorkspaceMenuItem,
			this.workspaceSeparator,
			this.exportWorkspaceItem});
			this.workspaceMenu.Name = StringTable.GetString(44402);
			this.workspaceMenu.Size = new System.Drawing.Size(187, 22);
			this.workspaceMenu.Text = StringTable.GetString(44455);
			// 
			// newWorkspaceItem
			// 
			this.newWorkspaceItem.Name = StringTable.GetString(44474);
			this.newWorkspaceItem.Size = new System.Drawing.Size(245, 22);
			this.newWorkspaceItem.Text = StringTable.GetString(44533);
			this.newWorkspaceItem.Click += new System.EventHandler(this.OnNewWorkspace);
			// 
			// openWorkspaceMenuItem
			// 
			this.openWorkspaceMenuItem.Name = StringTable.GetString(44568);
			this.openWorkspaceMenuItem.Size = new System.Drawing.Size(245, 22);
			this.openWorkspaceMenuItem.Text = StringTable.GetString(44629);
			this.openWorkspaceMenuItem.Click += new System.EventHandler(this.OnOpenWorkspaceFromMenu);
			// 
			// workspaceSeparator
			// 
			this.workspaceSeparator.Name = StringTable.GetString(44666);
			this.workspaceSeparator.Size = new System.Drawing.Size(242, 6);
			// 
			// exportWorkspaceItem
			// 
			this.exportWorkspaceItem.Name = StringTable.GetString(44705);
			this.exportWorkspaceItem.Size = new System.Drawing.Size(245, 22);
			this.exportWorkspaceItem.Text = StringTable.GetString(44792);
			this.exportWorkspaceItem.Click += new System.EventHandler(this.OnExportWorkspace);
			// 
			// workspaceSeparator2
			// 
			this.workspaceSeparator2.Name = StringTable.GetString(44857);
			this.workspaceSeparator2.Size = new System.Drawing.Size(184, 6);
			// 
			// saveItem
			// 
			this.saveItem.Name = StringTable.GetString(44896);
			this.saveItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
			this.saveItem.Size = new System.Drawing.Size(187, 22);
			this.saveItem.Text = StringTable.GetString(39724);
			this.saveItem.Click += new System.EventHandler(this.OnSave);
			// 
			// saveAsItem
			// 
			this.saveAsItem.Name = StringTable.GetString(44939);
			this.saveAsItem.Size = new System.Drawing.Size(187, 22);
			this.saveAsItem.Text = StringTable.GetString(44986);
			this.saveAsItem.Click += new System.EventHandler(this.OnSaveAs);
			// 
			// saveAllItem
			// 
			this.saveAllItem.Name = StringTable.GetString(45009);
			this.saveAllItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.S;
			this.saveAllItem.Size = new System.Drawing.Size(187, 22);
			this.saveAllItem.Text = StringTable.GetString(45058);
			this.saveAllItem.Click += new System.EventHandler(this.OnSaveAll);
			// 
			// fileSeparator2
			// 
			this.fileSeparator2.Name = StringTable.GetString(45075);
			this.fileSeparator2.Size = new System.Drawing.Size(184, 6);
			// 
			// recentFilesMenu
			// 
			this.recentFilesMenu.Name = StringTable.GetString(45112);
			this.recentFilesMenu.Size = new System.Drawing.Size(187, 22);
			this.recentFilesMenu.Text = StringTable.GetString(45179);
			// 
			// fileSeparator3
			// 
			this.fileSeparator3.Name = StringTable.GetString(45214);
			this.fileSeparator3.Size = new System.Drawing.Size(184, 6);
			// 
			// exitItem
			// 
			this.exitItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(45253));
			this.exitItem.Name = StringTable.GetString(45308);
			this.exitItem.Size = new System.Drawing.Size(187, 22);
			this.exitItem.Text = StringTable.GetString(45351);
			this.exitItem.Click += new System.EventHandler(this.OnExit);
			// 
			// viewMenu
			// 
			this.viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.resetLayoutItem,
			this.viewSeparator1,
			this.workspaceExplorerItem,
			this.traceSessionsItem,
			this.messagesItem,
			this.viewSeparator2,
			this.optionsItem});
			this.viewMenu.Name = StringTable.GetString(45362);
			this.viewMenu.Size = new System.Drawing.Size(44, 20);
			this.viewMenu.Text = StringTable.GetString(45405);
			this.viewMenu.DropDownOpening += new System.EventHandler(this.UpdateViewMenu);
			// 
			// resetLayoutItem
			// 
			this.resetLayoutItem.Name = StringTable.GetString(45416);
			this.resetLayoutItem.Size = new System.Drawing.Size(199, 22);
			this.resetLayoutItem.Text = StringTable.GetString(45491);
			this.resetLayoutItem.Click += new System.EventHandler(this.OnResetLayout);
			// 
			// viewSeparator1
			// 
			this.viewSeparator1.Name = StringTable.GetString(45540);
			this.viewSeparator1.Size = new System.Drawing.Size(196, 6);
			// 
			// workspaceExplorerItem
			// 
			this.workspaceExplorerItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(45577));
			this.workspaceExplorerItem.ImageTransparentColor = System.Drawing.Color.Teal;
			this.workspaceExplorerItem.Name = StringTable.GetString(45658);
			this.workspaceExplorerItem.Size = new System.Drawing.Size(199, 22);
			this.workspaceExplorerItem.Text = StringTable.GetString(45727);
			this.workspaceExplorerItem.Click += new System.EventHandler(this.OnToggleWorkspaceExplorer);
			// 
			// traceSessionsItem
			// 
			this.traceSessionsItem.Image = Resources2.tracesessions;
			this.traceSessionsItem.ImageTransparentColor = System.Drawing.Color.Teal;
			this.traceSessionsItem.Name = StringTable.GetString(45766);
			this.traceSessionsItem.Size = new System.Drawing.Size(199, 22);
			this.traceSessionsItem.Text = StringTable.GetString(45839);
			this.traceSessionsItem.Click += new System.EventHandler(this.OnToggleTraceSessions);
			// 
			// messagesItem
			// 
			this.messagesItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(45884));
			this.messagesItem.ImageTransparentColor = System.Drawing.Color.Teal;
			this.messagesItem.Name = StringTable.GetString(45959);
			this.messagesItem.Size = new System.Drawing.Size(199, 22);
			this.messagesItem.Text = StringTable.GetString(46022);
			this.messagesItem.Click += new System.EventHandler(this.OnToggleMessages);
			// 
			// viewSeparator2
			// 
			this.viewSeparator2.Name = StringTable.GetString(46041);
			this.viewSeparator2.Size = new System.Drawing.Size(196, 6);
			// 
			// optionsItem
			// 
			this.optionsItem.Name = StringTable.GetString(46080);
			this.optionsItem.Size = new System.Drawing.Size(199, 22);
			this.optionsItem.Text = StringTable.GetString(46131);
			this.optionsItem.Click += new System.EventHandler(this.OnShowOptions);
			// 
			// debugMenu
			// 
			this.debugMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.activateProjectsItem,
			this.deactivateProjectsItem,
			this.debugSeparator,
			this.startRecordingItem,
			this.stopRecordingItem});
			this.debugMenu.Name = StringTable.GetString(46150);
			this.debugMenu.Size = new System.Drawing.Size(91, 20);
			this.debugMenu.Text = StringTable.GetString(46195);
			this.debugMenu.DropDownOpening += new System.EventHandler(this.UpdateDebugMenu);
			// 
			// activateProjectsItem
			// 
			this.activateProjectsItem.Enabled = false;
			this.activateProjectsItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(46224));
			this.activateProjectsItem.Name = StringTable.GetString(46301);
			this.activateProjectsItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.activateProjectsItem.Size = new System.Drawing.Size(252, 22);
			this.activateProjectsItem.Text = StringTable.GetString(46366);
			this.activateProjectsItem.Click += new System.EventHandler(this.OnActivateProjects);
			// 
			// deactivateProjectsItem
			// 
			this.deactivateProjectsItem.Enabled = false;
			this.deactivateProjectsItem.Name = StringTable.GetString(46401);
			this.deactivateProjectsItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F5;
			this.deactivateProjectsItem.Size = new System.Drawing.Size(252, 22);
			this.deactivateProjectsItem.Text = StringTable.GetString(46470);
			this.deactivateProjectsItem.Click += new System.EventHandler(this.OnDeactivateProjects);
			// 
			// debugSeparator
			// 
			this.debugSeparator.Name = StringTable.GetString(46509);
			this.debugSeparator.Size = new System.Drawing.Size(249, 6);
			// 
			// startRecordingItem
			// 
			this.startRecordingItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(46546));
			this.startRecordingItem.Name = StringTable.GetString(46621);
			this.startRecordingItem.Size = new System.Drawing.Size(252, 22);
			this.startRecordingItem.Text = StringTable.GetString(46684);
			this.startRecordingItem.Click += new System.EventHandler(this.OnStartRecording);
			// 
			// stopRecordingItem
			// 
			this.stopRecordingItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(46717));
			this.stopRecordingItem.Name = StringTable.GetString(46790);
			this.stopRecordingItem.Size = new System.Drawing.Size(252, 22);
			this.stopRecordingItem.Text = StringTable.GetString(46851);
			this.stopRecordingItem.Click += new System.EventHandler(this.OnStopRecording);
			// 
			// toolsMenu
			// 
			this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.refreshFiltersItem,
			this.toolsSeparator1,
			this.launchToolItem,
			this.toolsSeparator2,
			this.aboutItem,
			this.openLogItem});
			this.toolsMenu.Name = StringTable.GetString(46882);
			this.toolsMenu.Size = new System.Drawing.Size(48, 20);
			this.toolsMenu.Text = StringTable.GetString(46927);
			// 
			// refreshFiltersItem
			// 
			this.refreshFiltersItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(46940));
			this.refreshFiltersItem.Name = StringTable.GetString(47027);
			this.refreshFiltersItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.B;
			this.refreshFiltersItem.Size = new System.Drawing.Size(337, 22);
			this.refreshFiltersItem.Text = StringTable.GetString(47102);
			this.refreshFiltersItem.Click += new System.EventHandler(this.OnRefreshFilters);
			// 
			// toolsSeparator1
			// 
			this.toolsSeparator1.Name = StringTable.GetString(47179);
			this.toolsSeparator1.Size = new System.Drawing.Size(334, 6);
			// 
			// launchToolItem
			// 
			this.launchToolItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(47216));
			this.launchToolItem.Name = StringTable.GetString(47309);
			this.launchToolItem.Size = new System.Drawing.Size(337, 22);
			this.launchToolItem.Text = StringTable.GetString(47390);
			this.launchToolItem.Click += new System.EventHandler(this.OnLaunchTool);
			// 
			// toolsSeparator2
			// 
			this.toolsSeparator2.Name = StringTable.GetString(47443);
			this.toolsSeparator2.Size = new System.Drawing.Size(334, 6);
			// 
			// aboutItem
			// 
			this.aboutItem.Name = StringTable.GetString(47482);
			this.aboutItem.Size = new System.Drawing.Size(337, 22);
			this.aboutItem.Text = StringTable.GetString(47531);
			this.aboutItem.Click += new System.EventHandler(this.OnShowAbout);
			// 
			// openLogItem
			// 
			this.openLogItem.Name = StringTable.GetString(47554);
			this.openLogItem.Size = new System.Drawing.Size(337, 22);
			this.openLogItem.Text = StringTable.GetString(47611);
			this.openLogItem.Click += new System.EventHandler(this.OnOpenLog);
			// 
			// helpMenu
			// 
			this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.helpContentsItem,
			this.helpFindItem,
			this.helpSeparator1,
			this.reportProblemItem,
			this.sendFeedbackItem,
			this.licenseRequestItem,
			this.helpSeparator2,
			this.visitWebsiteItem,
			this.helpSeparator3,
			this.checkForUpdatesItem,
			this.helpSeparator4,
			this.licenseInfoItem});
			this.helpMenu.Name = StringTable.GetString(47642);
			this.helpMenu.Size = new System.Drawing.Size(44, 20);
			this.helpMenu.Text = StringTable.GetString(47685);
			this.helpMenu.Click += new System.EventHandler(this.OnEmptyItemClick);
			// 
			// helpContentsItem
			// 
			this.helpContentsItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(47696));
			this.helpContentsItem.Name = StringTable.GetString(47769);
			this.helpContentsItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.helpContentsItem.Size = new System.Drawing.Size(290, 22);
			this.helpContentsItem.Text = StringTable.GetString(47830);
			this.helpContentsItem.Click += new System.EventHandler(this.OnShowHelpContents);
			// 
			// helpFindItem
			// 
			this.helpFindItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(47849));
			this.helpFindItem.ImageTransparentColor = System.Drawing.Color.Black;
			this.helpFindItem.Name = StringTable.GetString(47918);
			this.helpFindItem.Size = new System.Drawing.Size(290, 22);
			this.helpFindItem.Text = StringTable.GetString(41395);
			this.helpFindItem.Click += new System.EventHandler(this.OnShowHelpFind);
			// 
			// helpSeparator1
			// 
			this.helpSeparator1.Name = StringTable.GetString(47975);
			this.helpSeparator1.Size = new System.Drawing.Size(287, 6);
			// 
			// reportProblemItem
			// 
			this.reportProblemItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(48014));
			this.reportProblemItem.ImageTransparentColor = System.Drawing.Color.White;
			this.reportProblemItem.Name = StringTable.GetString(48089);
			this.reportProblemItem.Size = new System.Drawing.Size(290, 22);
			this.reportProblemItem.Text = StringTable.GetString(48152);
			this.reportProblemItem.Click += new System.EventHandler(this.OnReportProblem);
			// 
			// sendFeedbackItem
			// 
			this.sendFeedbackItem.Name = StringTable.GetString(48189);
			this.sendFeedbackItem.Size = new System.Drawing.Size(290, 22);
			this.sendFeedbackItem.Text = StringTable.GetString(48246);
			this.sendFeedbackItem.Click += new System.EventHandler(this.OnSendFeedback);
			// 
			// licenseRequestItem
			// 
			this.licenseRequestItem.Name = StringTable.GetString(48277);
			this.licenseRequestItem.Size = new System.Drawing.Size(290, 22);
			this.licenseRequestItem.Text = StringTable.GetString(48342);
			this.licenseRequestItem.Click += new System.EventHandler(this.OnSendLicenseRequest);
			// 
			// helpSeparator2
			// 
			this.helpSeparator2.Name = StringTable.GetString(48379);
			this.helpSeparator2.Size = new System.Drawing.Size(287, 6);
			// 
			// visitWebsiteItem
			// 
			this.visitWebsiteItem.Image = (System.Drawing.Image)resources.GetObject(StringTable.GetString(48418));
			this.visitWebsiteItem.Name = StringTable.GetString(48487);
			this.visitWebsiteItem.Size = new System.Drawing.Size(290, 22);
			this.visitWebsiteItem.Text = StringTable.GetString(48544);
			this.visitWebsiteItem.Click += new System.EventHandler(this.OnVisitWebsite);
			// 
			// helpSeparator3
			// 
			this.helpSeparator3.Name = StringTable.GetString(12310);
			this.helpSeparator3.Size = new System.Drawing.Size(287, 6);
			// 
			// checkForUpdatesItem
			// 
			this.checkForUpdatesItem.Name = StringTable.GetString(48617);
			this.checkForUpdatesItem.Size = new System.Drawing.Size(290, 22);
			this.checkForUpdatesItem.Text = StringTable.GetString(48682);
			this.checkForUpdatesItem.Click += new System.EventHandler(this.OnCheckForUpdates);
			// 
			// helpSeparator4
			// 
			this.helpSeparator4.Name = StringTable.GetString(48723);
			this.helpSeparator4.Size = new System.Drawing.Size(287, 6);
			// 
			// licenseInfoItem
			// 
			this.licenseInfoItem.Name = StringTable.GetString(48762);
			this.licenseInfoItem.Size = new System.Drawing.Size(290, 22);
			this.licenseInfoItem.Text = StringTable.GetString(48809);
			this.licenseInfoItem.Click += new System.EventHandler(this.OnShowLicenseInfo);
			// 
			// dockPanel
			// 
			this.dockPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.dockPanel.BackColor = System.Drawing.Color.FromArgb(238, 238, 242);
			this.dockPanel.DockBackColor = System.Drawing.Color.FromArgb(238, 238, 242);
			this.dockPanel.Location = new System.Drawing.Point(0, 27);
			this.dockPanel.Name = StringTable.GetString(48878);
			this.dockPanel.ShowAutoHideContentOnHover = false;
			this.dockPanel.Size = new System.Drawing.Size(1264, 734);
			dockPanelGradient1.EndColor = System.Drawing.Color.FromArgb(238, 238, 242);
			dockPanelGradient1.StartColor = System.Drawing.Color.FromArgb(0, 122, 204);
			autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
			tabGradient1.EndColor = System.Drawing.SystemColors.Control;
			tabGradient1.StartColor = System.Drawing.SystemColors.Control;
			tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
			autoHideStripSkin1.TabGradient = tabGradient1;
			autoHideStripSkin1.TextFont = new System.Drawing.Font(StringTable.GetString(48899), 9F);
			dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
			tabGradient2.EndColor = System.Drawing.Color.FromArgb(0, 122, 204);
			tabGradient2.StartColor = System.Drawing.Color.FromArgb(0, 122, 204);
			tabGradient2.TextColor = System.Drawing.Color.White;
			dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
			dockPanelGradient2.EndColor = System.Drawing.Color.FromArgb(238, 238, 242);
			dockPanelGradient2.StartColor = System.Drawing.Color.FromArgb(238, 238, 242);
			dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
			tabGradient3.EndColor = System.Drawing.Color.FromArgb(238, 238, 242);
			tabGradient3.StartColor = System.Drawing.Color.FromArgb(238, 238, 242);
			tabGradient3.TextColor = System.Drawing.Color.Black;
			dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
			tabGradient4.EndColor = System.Drawing.Color.FromArgb(204, 206, 219);
			tabGradient4.StartColor = System.Drawing.Color.FromArgb(204, 206, 219);
			tabGradient4.TextColor = System.Drawing.Color.FromArgb(113, 113, 113);
			tabGradient5.EndColor = System.Drawing.Color.FromArgb(28, 151, 234);
			tabGradient5.StartColor = System.Drawing.Color.FromArgb(28, 151, 234);
			tabGradient5.TextColor = System.Drawing.Color.White;
			dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
			dockPaneStripSkin1.TextFont = new System.Drawing.Font(StringTable.GetString(48899), 9F);
			tabGradient6.EndColor = System.Drawing.Color.FromArgb(80, 170, 220);
			tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			tabGradient6.StartColor = System.Drawing.Color.FromArgb(0, 122, 204);
			tabGradient6.TextColor = System.Drawing.Color.White;
			dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient6;
			tabGradient7.EndColor = System.Drawing.SystemColors.ControlLightLight;
			tabGradient7.StartColor = System.Drawing.SystemColors.ControlLightLight;
			tabGradient7.TextColor = System.Drawing.Color.FromArgb(0, 122, 204);
			dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient7;
			dockPanelGradient3.EndColor = System.Drawing.Color.FromArgb(238, 238, 242);
			dockPanelGradient3.StartColor = System.Drawing.Color.FromArgb(238, 238, 242);
			dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
			tabGradient8.EndColor = System.Drawing.Color.FromArgb(238, 238, 242);
			tabGradient8.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			tabGradient8.StartColor = System.Drawing.Color.FromArgb(238, 238, 242);
			tabGradient8.TextColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient8;
			tabGradient9.EndColor = System.Drawing.Color.FromArgb(238, 238, 242);
			tabGradient9.StartColor = System.Drawing.Color.FromArgb(238, 238, 242);
			tabGradient9.TextColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient9;
			tabGradient10.EndColor = System.Drawing.SystemColors.Control;
			tabGradient10.StartColor = System.Drawing.SystemColors.Control;
			tabGradient10.TextColor = System.Drawing.SystemColors.ControlText;
			tabGradient11.EndColor = System.Drawing.Color.FromArgb(201, 222, 245);
			tabGradient11.StartColor = System.Drawing.Color.FromArgb(201, 222, 245);
			tabGradient11.TextColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
			dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
			this.dockPanel.TabIndex = 0;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1264, 761);
			this.Controls.Add(this.mainMenu);
			this.Controls.Add(this.dockPanel);
			this.Icon = (System.Drawing.Icon)resources.GetObject(StringTable.GetString(15355));
			this.Name = StringTable.GetString(48916);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = StringTable.GetString(48933);
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The setter only replaces the field; the panel already added to the form's controls and
		/// the views docked in it stay where they are.
		/// </summary>
		public DockPanel DockArea
		{
			get { return dockPanel; }
			set { dockPanel = value; }
		}
		#endregion
	}
}
