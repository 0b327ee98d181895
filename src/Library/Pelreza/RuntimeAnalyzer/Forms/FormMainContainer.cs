using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Microsoft.Win32;

using Pelreza.Common;
using Pelreza.Common.FormState;

using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer;
using ContactEmail = Pelreza.Common.ContactEmail;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceAnalyzer;

using Analysis;
using ProgressIndicatorSupport = Analysis.ProgressIndicatorSupport;
using ProcessHelper = Analysis.ProcessHelper;

namespace Pelreza.RuntimeAnalyzer.Forms
{
    /// <summary>
    /// Main form that hosts the docked analysis sessions and the stack and source windows.
    /// </summary>
    public class FormMainContainer : Form, IJobDispatcher
    {
        /// <summary>
        /// Win32 message ids handled in WndProc: WM_COPYDATA carries a command line from another
        /// instance, WM_CLOSE runs the unsaved-data prompt before the window closes.
        /// </summary>
        private const int WmCopyData = 0x004A;
        private const int WmClose = 0x0010;

        private readonly FormState m_formState;

        private SourceView m_sourceView;
        private HexView m_hexView;

        private OptimizationHint m_optimizationHint;

        private static FormMainContainer m_instance;

        private bool m_allThreadsFinished;
        private ILicenseManager m_license;
        private int m_counter;
        private RtaSessionContent m_mainContent;
        private StackViewerContent m_overviewControl;

        private IContainer components;
        private DockPanel dockPanel1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem restartAsAdministratorToolStripMenuItem;
        private ToolStripSeparator toolStripSeparatorRestartAdminSeparator;
        private ToolStripMenuItem openSnapshotToolStripMenuItem;
        private ToolStripMenuItem openCrashDumpToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator36;
        private ToolStripMenuItem saveSnapshotToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem startApplicationToolStripMenuItem;
        private ToolStripMenuItem startApplicationToolStripMenuItem1;
        private ToolStripMenuItem attachUpcomingProcessToolStripMenuItem;
        private ToolStripMenuItem attachRunningProcessToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripMenuItem stayOnTopToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem nativeSymbolsInfoToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem attachToProcessToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem contentsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem contactSupoortToolStripMenuItem;
        private ToolStripMenuItem reportABugToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem saveAllToolStripMenuItem;
        private ToolStripMenuItem windowsToolStripMenuItem;
        private ToolStripMenuItem stackExplorerToolStripMenuItem;
        private ToolStripMenuItem sourceViewerToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem addTimelineMarkToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem getReultsToolStripMenuItem;
        private ToolStripMenuItem clearAllToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem detachAllToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem licenseConfigurationToolStripMenuItem;
        private ToolStripMenuItem instrumentationManagerToolStripMenuItem;
        private ToolStripSeparator toolStripSeparatorInstrumentationManager;
        private ToolStripMenuItem optimizeRecordingFilterToolStripMenuItem;
        private ToolStripMenuItem exportToSpeedTraceToolStripMenuItem;
        private ToolStripMenuItem updateToolStripMenuItem;
        private ToolStripMenuItem compareWithToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem compareInfoToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem configureDeObfuscationToolStripMenuItem;

        private readonly ProgressIndicatorSupport pis = new ProgressIndicatorSupport();

        private readonly DateTime dateInit = DateTime.Now;
        private readonly VisualStudioToolStripExtender vsToolStripExtender = new VisualStudioToolStripExtender();
        private string m_initialFolder = string.Empty;

        private readonly System.Windows.Forms.Timer m_fadeInTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer m_fadeOutTimer = new System.Windows.Forms.Timer();
        #region Form initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="FormMainContainer"/> class.
        /// </summary>
        public FormMainContainer()
        {
            // Restoring the profiler environment variables is started on a worker thread so the
            // constructor does not block on it. Nothing waits for this task to finish.
            Task.Run(() =>
            {
                ProfilerSetup.RestoreProfilerEnvironmentVariables();
            });
            // The static Instance is set before any other setup, so code reached during
            // construction can already find this form.
            m_instance = this;
            // dateInit is set here again, after the field initializer. DelayedStart2 measures its
            // 2500 ms start-up delay from this moment.
            dateInit = DateTime.Now;
            InputBlocker.Initialize();

            // InputBlocker.Window is made owned by this form so it stays above the main window and
            // closes with it.
            if (InputBlocker.Window != null)
            {
                UiHelper.InvokeSynchronously(this, () => InputBlocker.Window.Owner = this);
            }

            Application.ApplicationExit += this.Current_ApplicationExit;
            // Initialize builds dockPanel1 and all menu items. Every line after this uses those
            // fields, so it must run first.
            this.Initialize();
            
            // Makes the form an MDI container.
            IsMdiContainer = true;

            this.SetDockingTheme(VisualStudioToolStripExtender.VsVersion.Vs2015, new VS2015LightTheme());

            this.dockPanel1.DefaultFloatWindowSize = new Size(900, 800);
            // The form starts fully transparent. It is made visible later by DelayedStart3 or
            // HandleInitialActivateCall, which hides the layout being built at start-up.
            this.Opacity = 0;
            
            // Window position and size are stored under the product registry path using the
            // "dotNetRuntimeAnalyzer" key. Load reads them back through SetFormState.
            this.m_formState = new FormState(this, SpeedTraceConfiguration.RegistryPath, "dotNetRuntimeAnalyzer", false);

            this.Move += FormMainContainer_Move;

            this.Load += this.FormMainContainer_Load;

            // These handlers are hooked after Initialize has set the designer's default Checked
            // values, so those defaults do not fire tab rebuilds during construction.
            this.startApplicationToolStripMenuItem1.CheckedChanged += this.StartApplicationToolStripMenuItem_CheckedChanged;
            this.attachUpcomingProcessToolStripMenuItem.CheckedChanged += this.AttachUpcomingProcessToolStripMenuItem_CheckedChanged;
            this.attachRunningProcessToolStripMenuItem.CheckedChanged += this.AttachRunningProcessToolStripMenuItem_CheckedChanged;

            // Opacity is set to 0 again so that nothing between the first assignment and here
            // leaves the form visible.
            this.Opacity = 0;

            // The "(Administrator)" suffix tells the user whether the restart-as-admin menu item
            // means anything.
            if (!AdminChecker.IsAdministrator())
            {
                this.Text = ProductName;
            }
            else
            {
                this.Text = ProductName + " (Administrator)";
            }
        }

        public static FormMainContainer Instance
        {
            get { return m_instance; }
        }


        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (!this.Visible)
            {
                return;
            }
            // A snapshot passed on the command line is opened only once the form becomes visible,
            // so the dock panel and the active document already exist. The method returns early
            // when there is no active job or no path.
            if (string.IsNullOrEmpty(this.CoreControl?.SnapshotToLoad))
            {
                return;
            }

            // ParseArguments returns, in order: snapshot path, compare path, symbol path and
            // compare symbol path. The order matches the parameters of OpenContext.
            Tuple<string, string, string, string> parameters = Program.ParseArguments(this.CoreControl.SnapshotToLoad);
            this.OpenContext(parameters.Item1, parameters.Item2, parameters.Item3, parameters.Item4);
            
        }
        
        private void HandleSourceViewVisibilityChange(object pSender, EventArgs pE)
        {
            if (this.m_sourceView == null)
            {
                return;
            }

            // Keeps the View > Windows check mark in step when the source view is closed or hidden
            // from its own caption instead of the menu.
            this.sourceViewerToolStripMenuItem.Checked = !this.m_sourceView.IsHidden;
            
        }

        private void HandleStackViewerVisibilityChange(object pSender, EventArgs pE)
        {
            if (this.m_overviewControl == null)
            {
                return;
            }

            // Keeps the Stack Explorer check mark in step with the pane's own close button.
            this.stackExplorerToolStripMenuItem.Checked = !this.m_overviewControl.IsHidden;
        }


        /// <summary>
        /// Applies the skin to the DockPanel component.
        /// <para>Overwrites any skin changes applied by the skin dropdown control.</para>
        /// </summary>
        private void SetDockingTheme(VisualStudioToolStripExtender.VsVersion pVsVersion, ThemeBase pTheme)
        {
            this.vsToolStripExtender.SetStyle(this.MainMenuStrip, pVsVersion, pTheme);
        }

        private void CleanupOldFolder()
        {
            // The temp folder is cleaned on a pool thread so that exiting is not held up by file
            // I/O.
            ThreadPool.QueueUserWorkItem(this.DeleteOldTempDir);
        }

        private void FormMainContainer_Move(object sender, EventArgs e)
        {
        }

        private void FormMainContainer_Load(object sender, EventArgs e)
        {
            // Without a license manager the license separator and menu item are hidden, so the
            // menu has no entry that does nothing.
            if (this.LicenseManager == null)
            {
                this.toolStripMenuItem5.Visible = false;
                this.licenseConfigurationToolStripMenuItem.Visible = false;
            }

            this.m_sourceView = new SourceView();
            // The stack viewer starts with no stack info. ShowStackAndSource fills it in later.
            this.m_overviewControl = new StackViewerContent((IStackInfo)null, this.m_sourceView, this.Options);

            // The overview is docked first so that its Pane exists. The source view is then split
            // into the bottom half of that pane (ratio 0.5).
            this.m_overviewControl.Show(this.dockPanel1, DockState.DockRight);

            DockPane overviewPane = this.m_overviewControl.Pane;

            if (this.sourceViewerToolStripMenuItem.Checked)
            {
                this.m_sourceView.Show(overviewPane, DockAlignment.Bottom, 0.5);
            }

            // Both tool windows are created and docked, then hidden right away. This keeps their
            // layout for the first ShowStackAndSource call without showing empty panes.
            this.m_overviewControl.Hide();
            this.m_sourceView.Hide();

            // The visibility handlers are attached after the initial Hide calls, so those calls do
            // not clear the menu check marks.
            this.m_overviewControl.VisibleChanged += this.HandleStackViewerVisibilityChange;
            this.m_sourceView.VisibleChanged += this.HandleSourceViewVisibilityChange;

            // In a terminal-services session the input blocker is released at once instead of
            // after the fade-in.
            if (Utility.IsTsSession())
            {
                InputBlocker.Release();
            }

            if (!AdminChecker.IsAdministrator())
            {
                this.restartAsAdministratorToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.restartAsAdministratorToolStripMenuItem.Enabled = false;
            }

            if (this.m_formState != null)
            {
                // When no saved form state is restored, activation is done from a pool thread
                // through DelayedStart.
                if (!this.m_formState.SetFormState())
                {
                    bool pr = ThreadPool.QueueUserWorkItem(this.DelayedStart, this);
                }
            }

            this.dockPanel1.ActivePaneChanged += this.HandleActivePaneChanged;
            this.dockPanel1.ActiveDocumentChanged += this.dockPanel1_ActiveDocumentChanged;

            // The handler removes itself on the first call, so the first temp-folder cleanup runs
            // only once, when jobs are first attached.
            this.MainContent.CoreControl.AttachedJobsChanged += AttachedJobsChangedCodePath;

            // The main content must be shown after the ActiveDocumentChanged handler is attached.
            // The handler starts a new job tab whenever the document count falls to zero.
            this.MainContent.Show(this.dockPanel1, DockState.Document);

            // Applies the menu's attach-type check marks to the document tabs that already exist.
            this.UpdateAttachTabDisplayGui();

	        foreach (string args in Environment.GetCommandLineArgs())
            {
                // Matches "/selectedjob=" without regard to case. The value is lowercased too, and
                // both branches set the same tab.
                if (args.ToLowerInvariant().Contains("/selectedjob="))
                {
                    string selectedTab = args.ToLowerInvariant().Replace("/selectedjob=", "");
                    if (selectedTab != "AttachRunning")
                    {
                        this.MainContent.JobControl.SelectedTab = selectedTab;
                    }
                    else
                    {
                        this.MainContent.JobControl.SelectedTab = selectedTab;
                    }
                }
            }
        }

        private void dockPanel1_ActiveDocumentChanged(object pSender, EventArgs pE)
        {
            // When the last document closes, a fresh job tab is opened, so the panel always has at
            // least one session.
            if (this.dockPanel1.DocumentsCount == 0)
            {
                this.HandleStartNewJobEvent(null, null);
            }
        }

        private void AttachedJobsChangedCodePath(object pSender, EventArgs pE)
        {
            // Unsubscribes before queuing the cleanup, so later attach changes do not queue it
            // again.
            this.MainContent.CoreControl.AttachedJobsChanged -= this.AttachedJobsChangedCodePath;
            bool queued = ThreadPool.QueueUserWorkItem(this.FirstCleanup);
        }

        private void HandleActivePaneChanged(object pSender, EventArgs pE)
        {
            if (this.dockPanel1.ActiveDocumentPane != null)
            {
                // The "+" tab button (UseAddDocumentTabButton, AddDocumentTabButtonClick) belongs to a
                // DockPanelSuite build the served 3.1.1 package isn't; new jobs start from the menu.
            }
        }

        private void HandleStartNewJobEvent(object pSender, EventArgs pE)
        {
            this.CreateNewJobTab(true);
        }

        /// <summary>
        /// Creates a job control whose options come from the active job. It builds and shows a tab
        /// only when pShow is true. Any exception gives null, so callers that use the result
        /// without a check can fail.
        /// </summary>
        private AnalysisControl CreateNewJobTab(bool pShow)
        {
            try
            {
                AnalysisControl previousControl = this.CoreControl;

                Options options = null;

                if (previousControl != null)
                {
                    Options previousOptions = previousControl.Options;

                    // If the previous job was capturing, its options are cloned and the
                    // instrumentation defaults are applied. Otherwise the main content's options
                    // are used.
                    if (previousOptions.RadioCapturePerformance || previousOptions.RadioCaptureMemory || previousOptions.RadioCaptureSystemEvents)
                    {
                        options = previousControl.Options.Clone(true);
                        options.ApplyInstrumentationDefaults();
                    }
                    else
                    {
                        // Can leave options null when the main content has no control or options.
                        options = this.m_mainContent.CoreControl?.Options?.Clone(true);
                    }
                }
                else
                {
                    // With no active job, the main content's options are the template. This reads
                    // MainContent, so that property must already be set.
                    options = this.Options.Clone(true);
                }

                // JobDispatcher is set so the new control can call back DispatchJob and
                // ShowStackAndSource.
                AnalysisControl sourceObject = new AnalysisControl(options)
                {
                    JobDispatcher = this
                };

                if (pShow)
                {
                    sourceObject.InitializeLayout();
                    RtaSessionContent stackViewer =
                        new RtaSessionContent(sourceObject);

                    // Each tab registers both close paths. HandleFormClosing unregisters them when
                    // the tab closes.
                    stackViewer.FormClosing += this.HandleFormClosing;
                    stackViewer.BeforeClose += this.HandleBeforeClose;

                    stackViewer.JobControl.RebuildAttachTypeTabs(
                        this.startApplicationToolStripMenuItem1.Checked,
                        this.attachUpcomingProcessToolStripMenuItem.Checked,
                        this.attachRunningProcessToolStripMenuItem.Checked);

                    // Show makes the new tab the active document, so CoreControl refers to the new
                    // job from here on. Callers like OpenSnapshot depend on this.
                    stackViewer.Show(this.dockPanel1);


                    stackViewer.Activate();

                    if (previousControl != null)
                    {
                        // The new tab keeps the attach tab that was selected in the previous job.
                        sourceObject.TraceJobControl.SelectedTab = previousControl.TraceJobControl?.SelectedTab;
                    }
                }

                return sourceObject;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A single tab being closed goes through the same unsaved-data prompt as a close of the
        /// whole panel.
        /// </summary>
        private void HandleFormClosing(object pSender, FormClosingEventArgs pE)
        {
            BeforeCloseEventArgs e = new BeforeCloseEventArgs();
            RtaSessionContent form = pSender as RtaSessionContent;
            // form is null if the sender is not an RtaSessionContent. In that case the unsubscribe
            // at the end throws.
            e.ContentsToClose.Add(form);
            this.HandleBeforeClose(pSender, e);
            pE.Cancel = e.Cancel;
            if (!pE.Cancel)
            {
                try
                {
                    // The license is checked in for every tab that closes, not only the last one.
                    // Failures are ignored so the close is never blocked.
                    this.LicenseManager?.CheckinLicense();
                }
                catch
                {

                }
            }

            // Handlers are removed even when the close was cancelled. A cancelled tab therefore no
            // longer gets these prompts when it is closed again.
            form.FormClosing -= this.HandleFormClosing;
            form.BeforeClose -= this.HandleBeforeClose;
        }
        /// <summary>
        /// Asks whether documents with unsaved data that are about to close should be saved.
        /// </summary>
        /// <param name="sender">The sender object for the corresponding event.</param>
        /// <param name="m">The event objects.</param>
        private void HandleBeforeClose(object sender, BeforeCloseEventArgs m)
        {
            try
            {
                // Deferred LINQ query: it is evaluated again on every enumeration and rereads
                // HasUnsavedData each time.
                IEnumerable<RtaSessionContent> docsToClose =
                    m.ContentsToClose.OfType<RtaSessionContent>().Where(form => form.CoreControl.HasUnsavedData);

                if (!docsToClose.Any())
                {
                    return;
                }

                StringBuilder sb = new StringBuilder();

                foreach (RtaSessionContent doc in docsToClose)
                {
                    // Each name gets exactly one trailing '*'. For example, "Job1*" and "Job1"
                    // both show as "Job1*".
                    sb.AppendLine(doc.TabText.TrimEnd('*') + "*");
                }

                UnsavedDocumentsConfirmationForm unsavedDataForm = new UnsavedDocumentsConfirmationForm(sb.ToString());
                DialogResult dr = unsavedDataForm.ShowDialog();
                switch (dr)
                {
                    case DialogResult.Cancel:
                        m.Cancel = true;
                        break;
                    case DialogResult.Yes:
                        // The active document is remembered so that focus returns to it after each
                        // tab has been activated to save it.
                        DockContent docToActivate = this.dockPanel1.ActiveDocument as DockContent;

                        // docsToClose is evaluated again here. A tab that stops reporting unsaved
                        // data after an earlier save is not visited again.
                        foreach (RtaSessionContent doc in docsToClose)
                        {
                            doc.Activate();
                            // Passing null to OnSaveDataToZip saves to the job's existing file
                            // name without asking for a path.
                            doc.CoreControl.OnSaveDataToZip(null);
                            doc.CoreControl.OnCloseFormClick();
                            doc.Close();
                        }

                        docToActivate?.Activate();
                        m.Cancel = false;
                        break;
                    case DialogResult.No:
                        DockContent docToActivate2 = this.dockPanel1.ActiveDocument as DockContent;

                        foreach (RtaSessionContent doc in docsToClose)
                        {
                            // Each cleanup step is tried on its own, so one failing tab does not
                            // leave the rest unreleased.
                            try
                            {
                                doc.CoreControl.ReleaseBlockerWindow();
                            }
                            catch
                            {
                            }
                            try
                            {
                                doc.CoreControl.OnCloseFormClick();
                            }
                            catch
                            {
                            }
                        }
                        docToActivate2?.Activate();
                        m.Cancel = false;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on a pool thread when no saved form state was restored.
        /// </summary>
        private void DelayedStart(object st)
        {
            try
            {
                // As soon as the window handle exists it returns without doing anything. Invoke is
                // reached only before creation.
                if (this.Created)
                {
                    return;
                }
                this.Invoke(new EventHandler(this.HandleInitialActivateCall));
            }
            catch
            {
            }
        }

        private void HandleInitialActivateCall(object pSender, EventArgs pE)
        {
            this.Opacity = 1;
            // TopMost is set briefly and DoActivate clears it again. This brings the window to the
            // front above other applications.
            this.TopMost = true;
            this.DoActivate();
        }

        private void DoActivate()
        {
            this.TopMost = false;
            // Uses the process's main window handle, not this.Handle. They are normally the same
            // window.
            IntPtr myAppWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
            ProcessHelper.SetForegroundWindow(myAppWindowHandle);
            ProcessHelper.ActivateWindow(myAppWindowHandle);
            // Detaches the no-op Move handler after the first activation.
            this.Move -= this.FormMainContainer_Move;
        }

        /// <summary>
        /// Gets or sets the main session content.
        /// </summary>
        internal RtaSessionContent MainContent
        {
            get
            {
                return this.m_mainContent;
            }

            set
            {
                // Setting the same instance again is a no-op, so BeforeClose is not subscribed
                // twice.
                if (ReferenceEquals(value, this.m_mainContent))
                {
                    return;
                }

                this.m_mainContent = value;

                if (this.m_mainContent != null)
                {
                    // Removing the handler before adding it keeps exactly one BeforeClose
                    // subscription.
                    this.MainContent.BeforeClose -= this.HandleBeforeClose;
                    this.MainContent.BeforeClose += this.HandleBeforeClose;
                    // The main content's control sends dispatched jobs back to this form.
                    this.MainContent.CoreControl.JobDispatcher = this;
                }
            }
        }

        #endregion

        private void FormMainContainer_Paint(object sender, PaintEventArgs e)
        {
        }

        #region Windows menu events

        /// <summary>
        /// Sets the form for form on top behavior by changing the value of the <see cref="Form"/> variable TopMost.
        /// </summary>
        /// <param name="sender">The sender object for the corresponding event.</param>
        /// <param name="m">The event objects.</param>
        private void stayOnTopToolStripMenuItem_Click(object sender, EventArgs m)
        {
            this.TopMost = this.stayOnTopToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Closes the application when exitToolStripMenuItem is clicked.
        /// </summary>
        /// <param name="sender">The sender object for the corresponding event.</param>
        /// <param name="m">The event objects.</param>
        private void exitToolStripMenuItem_Click(object sender, EventArgs m)
        {
            this.Close();
        }

        #endregion

        private void nativeSymbolsInfoToolStripMenuItem_Click(object sender, EventArgs m)
        {
            if (this.CoreControl == null)
            {
                return;
            }

            SymbolInfoForm symbolInfoForm = new SymbolInfoForm();
            symbolInfoForm.SymbolInfoFileContent = this.CoreControl?.SymbolInfoFileContent;
            DialogResult dr = symbolInfoForm.ShowDialog();
        }

        private void OnRestartAsAdministratorToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            if (!AdminChecker.IsAdministrator())
            {
                try
                {
                    // The same executable is started again with the "runas" verb, which shows the
                    // UAC prompt. The current attach tab is passed on so the elevated instance
                    // selects it again.
                    ProcessStartInfo processStartInfo = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName);
                    processStartInfo.Arguments = "/selectedjob=" + this.MainContent.JobControl.SelectedTab;

                    processStartInfo.Verb = "runas";
                    Process.Start(processStartInfo);
                    // The current process is killed right after the elevated one starts, so no
                    // close prompts or cleanup run. If the user declines UAC, Process.Start throws
                    // and the catch keeps this instance running.
                    Process.GetCurrentProcess().Kill();
                }
                catch
                {
                    return;
                }
            }
        }

        private void StartApplicationToolStripMenuItem_CheckedChanged(object pSender, EventArgs pE)
        {
            this.UpdateAttachTabDisplayGui();
            // Checking an attach type selects that tab in every open job. Unchecking it only
            // rebuilds the tabs.
            if (this.startApplicationToolStripMenuItem1.Checked)
            {
                foreach (RtaSessionContent job in this.dockPanel1.Documents.OfType<RtaSessionContent>())
                {
                    job.JobControl.SelectedTab = "StartApplication";
                }
            }
        }

        private void AttachUpcomingProcessToolStripMenuItem_CheckedChanged(object pSender, EventArgs pE)
        {
            this.UpdateAttachTabDisplayGui();
            if (this.attachUpcomingProcessToolStripMenuItem.Checked)
            {
                foreach (RtaSessionContent job in this.dockPanel1.Documents.OfType<RtaSessionContent>())
                {
                    job.JobControl.SelectedTab = "AttachUpcoming";
                }
            }
        }

        private void AttachRunningProcessToolStripMenuItem_CheckedChanged(object pSender, EventArgs pE)
        {
            this.UpdateAttachTabDisplayGui();

            if (this.attachRunningProcessToolStripMenuItem.Checked)
            {
                foreach (RtaSessionContent job in this.dockPanel1.Documents.OfType<RtaSessionContent>())
                {
                    job.JobControl.SelectedTab = "AttachRunning";
                }
            }
        }

        private void UpdateAttachTabDisplayGui()
        {
            foreach (RtaSessionContent job in this.dockPanel1.Documents.OfType<RtaSessionContent>())
            {
                job.JobControl.RebuildAttachTypeTabs(
                    this.startApplicationToolStripMenuItem1.Checked,
                    this.attachUpcomingProcessToolStripMenuItem.Checked,
                    this.attachRunningProcessToolStripMenuItem.Checked);
            }
        }

        #region Get Options interface

        /// <summary>
        /// Gets the options of the main session content.
        /// </summary>
        public Options Options
        {
            // Reads MainContent, so this throws before Load has assigned a main content.
            get { return this.MainContent.Options; }
        }

        #endregion

        #region Menu management

        private void HandleFileDropDownOpening(object pSender, EventArgs pE)
        {
            if (this.dockPanel1.ActiveDocument == null)
            {
                this.saveSnapshotToolStripMenuItem.Enabled = false;
            }
            else
            {
                // The active document can be a non-session content, so CoreControl may be null
                // here.
                AnalysisControl traceJob = this.CoreControl;


                if (traceJob != null)
                {
                    this.saveSnapshotToolStripMenuItem.Enabled = traceJob.HasAnythingToDisplay();
                }
                else
                {
                    this.saveSnapshotToolStripMenuItem.Enabled = false;
                }

                // Save All is enabled when any tab, not only the active one, has unsaved data.
                IEnumerable<RtaSessionContent> unsavedDocs =
                    this.dockPanel1.Documents.OfType<RtaSessionContent>().Where(d => d.CoreControl.HasUnsavedData);

                this.saveAllToolStripMenuItem.Enabled = unsavedDocs.Any();

                // Compare is disabled while the job is busy. Compare Info is enabled only after a
                // comparison file is set.
                this.compareWithToolStripMenuItem.Enabled = traceJob != null && traceJob.HasCompareFunction && !traceJob.Busy;
                this.compareInfoToolStripMenuItem.Enabled = traceJob != null && traceJob.CompareWithFileName != null;
            }
        }

        private RtaSessionContent ActiveJob
        {
            get { return this.dockPanel1.ActiveDocument as RtaSessionContent; }
        }

        private AnalysisControl CoreControl
        {
            get { return this.ActiveJob?.CoreControl; }
        }

        private string LastUsedFolder
        {
            // An empty folder means nothing has been chosen yet, so the local data directory is
            // used.
            get { return this.m_initialFolder == string.Empty ? PathUtils.LocalDir : this.m_initialFolder; }

            set { this.m_initialFolder = value; }
        }


        private void OpenCrashDumpToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Crash Dump Files (*.dmp)| *.dmp";
            ofd.FileName = "";
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.InitialDirectory = this.LastUsedFolder;
            ofd.Title = "Open Crash Dump...";
            ofd.Multiselect = true;

            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
		
            // With multiselect, FileName is the first selected file. All of them share its
            // directory.
            this.LastUsedFolder = Path.GetDirectoryName(ofd.FileName);
            foreach (string fileName in ofd.FileNames)
            {
                // Each dump opens in its own new tab. CoreControl refers to that tab right after
                // creation.
                this.HandleStartNewJobEvent(null, null);
                this.ActiveJob.SetFullScreen(false);
                try
                {
                    // InvalidOperationException from one dump is swallowed, so the remaining files
                    // still open. The tab stays open, empty.
                    this.CoreControl.OpenCrashDump(fileName);
                }
                catch (InvalidOperationException)
                {
                }
            }

            
        }

        /// <summary>
        /// Opens a snapshot.
        /// </summary>
        /// <param name="pSender">The sender object for the corresponding event.</param>
        /// <param name="pE">The event objects.</param>
        private void OpenSnapshotToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            // Returns early without an active job, even though each file opens in a new tab.
            if (this.CoreControl == null)
            {
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Snapshot Files | *.rttr";
            ofd.FileName = "";
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.InitialDirectory = this.LastUsedFolder;
            ofd.Title = "Open Snapshot...";
            ofd.Multiselect = true;

            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            this.LastUsedFolder = Path.GetDirectoryName(ofd.FileName);
            foreach (string fileName in ofd.FileNames)
            {
                this.HandleStartNewJobEvent(null, null);
                this.CoreControl.OpenTraceFile(fileName, null);
            }


        }

        private void SaveSnapshotToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            AnalysisControl traceJob = this.CoreControl;
            if (traceJob == null)
            {
                return;
            }

            if (!traceJob.HasAnythingToDisplay())
            {
                return;
            }

            SaveFileDialog fileSaveDialog = new SaveFileDialog
            {
                InitialDirectory = this.LastUsedFolder,
                RestoreDirectory = false,
                Filter = "Snapshot Files | *.rttr",
                Title = "Save File As",
                FileName = Path.GetFileName(this.CoreControl.ZipFileName),
                CheckPathExists = true
            };

            if (fileSaveDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            this.LastUsedFolder = Path.GetDirectoryName(fileSaveDialog.FileName);

            traceJob.OnSaveDataToZip(fileSaveDialog.FileName);

        }

        /// <summary>
        /// Saves all Job Tabs.
        /// </summary>
        /// <param name="pSender">The sender object for the corresponding event.</param>
        /// <param name="pE">The event objects.</param>
        private void SaveAllToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            foreach (RtaSessionContent stackViewer in this.dockPanel1.Documents.OfType<RtaSessionContent>())
            {
                AnalysisControl traceJob = stackViewer.CoreControl;

                if (traceJob.HasUnsavedData)
                {
                    // null saves each job to its existing file without a dialog.
                    traceJob.OnSaveDataToZip(null);
                }
            }
        }

        private void CompareWithToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
                        OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Snapshot Files | *.rttr";
            ofd.FileName = "";
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.InitialDirectory = this.LastUsedFolder;
            ofd.Title = "Compare with snapshot...";
            ofd.Multiselect = false;

            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string rttrFilename = ofd.FileName;

            // An empty compare symbol path is passed. The menu enable logic makes sure CoreControl
            // exists, but this handler does not check it.
            this.CoreControl.CompareWith(rttrFilename, string.Empty);
        }
        private void CompareInfoToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            this.CoreControl.DisplayCompareInfo();
        }

        private void ConfigureDeObfuscationToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            if (this.CoreControl == null)
            {
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Obfuscation Map Files|*.*";
            ofd.Title = "Browse for the obfuscation map file...";
            ofd.InitialDirectory = this.LastUsedFolder;
            ofd.FileName = "";
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.SupportMultiDottedExtensions = true;
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Checked again after OK, although CheckFileExists already requires a file.
            if (string.IsNullOrEmpty(ofd.FileName))
            {
                return;
            }

            this.CoreControl.LoadObfuscationMap(ofd.FileName);
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void Initialize()
        {
            // Skin objects for the dock panel. Some gradients are set up but not assigned to any
            // skin.
            DockPanelSkin dockPanelSkin1 = new DockPanelSkin();
            AutoHideStripSkin autoHideStripSkin1 = new AutoHideStripSkin();
            DockPanelGradient dockPanelGradient3 = new DockPanelGradient();
            TabGradient tabGradient5 = new TabGradient();
            DockPaneStripSkin dockPaneStripSkin1 = new DockPaneStripSkin();
            DockPaneStripGradient dockPaneStripGradient3 = new DockPaneStripGradient();
            TabGradient tabGradient6 = new TabGradient();
            DockPanelGradient dockPanelGradient4 = new DockPanelGradient();
            TabGradient tabGradient7 = new TabGradient();
            TabGradient tabGradient8 = new TabGradient();
            TabGradient tabGradient9 = new TabGradient();
            DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new DockPaneStripToolWindowGradient();
            TabGradient tabGradient10 = new TabGradient();
            TabGradient tabGradient11 = new TabGradient();
            DockPanelGradient dockPanelGradient6 = new DockPanelGradient();
            TabGradient tabGradient12 = new TabGradient();
            TabGradient tabGradient15 = new TabGradient();
            TabGradient tabGradient16 = new TabGradient();
            TabGradient tabGradient17 = new TabGradient();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMainContainer));
            this.dockPanel1 = new DockPanel();
            // The VS2015 light theme is set on the dock panel before any content is added.
            // DockPanel Suite requires this.
            this.dockPanel1.Theme = new VS2015LightTheme();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.restartAsAdministratorToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparatorRestartAdminSeparator = new ToolStripSeparator();
            this.openSnapshotToolStripMenuItem = new ToolStripMenuItem();
            this.openCrashDumpToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator36 = new ToolStripSeparator();
            this.saveSnapshotToolStripMenuItem = new ToolStripMenuItem();
            this.saveAllToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem7 = new ToolStripSeparator();
            this.compareWithToolStripMenuItem = new ToolStripMenuItem();
            this.compareInfoToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem6 = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.editToolStripMenuItem = new ToolStripMenuItem();
            this.addTimelineMarkToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.getReultsToolStripMenuItem = new ToolStripMenuItem();
            this.clearAllToolStripMenuItem = new ToolStripMenuItem();

            this.toolStripMenuItem4 = new ToolStripSeparator();

            this.detachAllToolStripMenuItem = new ToolStripMenuItem();




            this.viewToolStripMenuItem = new ToolStripMenuItem();
            this.windowsToolStripMenuItem = new ToolStripMenuItem();
            this.stackExplorerToolStripMenuItem = new ToolStripMenuItem();
            this.sourceViewerToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.startApplicationToolStripMenuItem = new ToolStripMenuItem();
            this.startApplicationToolStripMenuItem1 = new ToolStripMenuItem();
            this.attachUpcomingProcessToolStripMenuItem = new ToolStripMenuItem();
            this.attachRunningProcessToolStripMenuItem = new ToolStripMenuItem();

            this.toolStripMenuItem15 = new ToolStripSeparator();
            this.stayOnTopToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem8 = new ToolStripSeparator();
            this.nativeSymbolsInfoToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem5 = new ToolStripSeparator();
            this.licenseConfigurationToolStripMenuItem = new ToolStripMenuItem();
            this.toolsToolStripMenuItem = new ToolStripMenuItem();
            this.attachToProcessToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem10 = new ToolStripSeparator();
            this.instrumentationManagerToolStripMenuItem = new ToolStripMenuItem();
            this.optimizeRecordingFilterToolStripMenuItem = new ToolStripMenuItem();
            this.updateToolStripMenuItem = new ToolStripMenuItem();
            this.exportToSpeedTraceToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparatorInstrumentationManager = new ToolStripSeparator();
            this.optionsToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.contentsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.contactSupoortToolStripMenuItem = new ToolStripMenuItem();

            this.reportABugToolStripMenuItem1 = new ToolStripMenuItem();

            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.checkForUpdatesToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem16 = new ToolStripSeparator();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();

            this.toolStripMenuItem9 = new ToolStripSeparator();

            this.configureDeObfuscationToolStripMenuItem = new ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dockPanel1
            // 
            this.dockPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dockPanel1.BackColor = Color.FromArgb(238, 238, 242);
            this.dockPanel1.DockBackColor = Color.FromArgb(238, 238, 242);
            this.dockPanel1.Location = new System.Drawing.Point(0, 23);
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.Padding = new Padding(6);
            this.dockPanel1.ShowAutoHideContentOnHover = false;
            this.dockPanel1.Size = new System.Drawing.Size(919, 850);
            dockPanelGradient3.EndColor = Color.FromArgb(238, 238, 242);
            dockPanelGradient3.StartColor = Color.FromArgb(0, 122, 204);
            autoHideStripSkin1.DockStripGradient = dockPanelGradient3;
            tabGradient5.EndColor = SystemColors.Control;
            tabGradient5.StartColor = SystemColors.Control;
            tabGradient5.TextColor = SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient5;
            autoHideStripSkin1.TextFont = new Font("Segoe UI", 9F);
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient6.EndColor = Color.FromArgb(0, 122, 204);
            tabGradient6.StartColor = Color.FromArgb(0, 122, 204);
            tabGradient6.TextColor = Color.White;
            dockPaneStripGradient3.ActiveTabGradient = tabGradient6;
            dockPanelGradient4.EndColor = Color.FromArgb(238, 238, 242);
            dockPanelGradient4.StartColor = Color.FromArgb(238, 238, 242);
            dockPaneStripGradient3.DockStripGradient = dockPanelGradient4;
            tabGradient7.EndColor = Color.FromArgb(238, 238, 242);
            tabGradient7.StartColor = Color.FromArgb(238, 238, 242);
            tabGradient7.TextColor = Color.Black;
            dockPaneStripGradient3.InactiveTabGradient = tabGradient7;
            tabGradient8.EndColor = Color.FromArgb(204, 206, 219);
            tabGradient8.StartColor = Color.FromArgb(204, 206, 219);
            tabGradient8.TextColor = Color.FromArgb(113, 113, 113);
            tabGradient9.EndColor = Color.FromArgb(28, 151, 234);
            tabGradient9.StartColor = Color.FromArgb(28, 151, 234);
            tabGradient9.TextColor = Color.White;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient3;
            dockPaneStripSkin1.TextFont = new Font("Segoe UI", 9F);
            tabGradient10.EndColor = Color.FromArgb(80, 170, 220);
            tabGradient10.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient10.StartColor = Color.FromArgb(0, 122, 204);
            tabGradient10.TextColor = Color.White;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient10;
            tabGradient11.EndColor = SystemColors.ControlLightLight;
            tabGradient11.StartColor = SystemColors.ControlLightLight;
            tabGradient11.TextColor = Color.FromArgb(0, 122, 204);
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient11;
            dockPanelGradient6.EndColor = Color.FromArgb(238, 238, 242);
            dockPanelGradient6.StartColor = Color.FromArgb(238, 238, 242);
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient6;
            tabGradient12.EndColor = Color.FromArgb(238, 238, 242);
            tabGradient12.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient12.StartColor = Color.FromArgb(238, 238, 242);
            tabGradient12.TextColor = Color.FromArgb(68, 68, 68);
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient12;
            tabGradient15.EndColor = Color.FromArgb(238, 238, 242);
            tabGradient15.StartColor = Color.FromArgb(238, 238, 242);
            tabGradient15.TextColor = Color.FromArgb(68, 68, 68);
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient15;
            tabGradient16.EndColor = SystemColors.Control;
            tabGradient16.StartColor = SystemColors.Control;
            tabGradient16.TextColor = SystemColors.ControlText;
            tabGradient17.EndColor = Color.FromArgb(201, 222, 245);
            tabGradient17.StartColor = Color.FromArgb(201, 222, 245);
            tabGradient17.TextColor = Color.FromArgb(68, 68, 68);
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this.dockPanel1.TabIndex = 1;
            // Handlers are wired here, so the constructor can rely on them existing after
            // Initialize.
            this.dockPanel1.ActiveContentChanged += this.dockPanel1_ActiveContentChanged;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.editToolStripMenuItem, this.viewToolStripMenuItem, this.toolsToolStripMenuItem, this.helpToolStripMenuItem });
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new Padding(8, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(919, 24);
            this.menuStrip1.TabIndex = 8;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.restartAsAdministratorToolStripMenuItem, this.toolStripSeparatorRestartAdminSeparator, this.openSnapshotToolStripMenuItem, this.openCrashDumpToolStripMenuItem, this.toolStripSeparator36, this.saveSnapshotToolStripMenuItem, this.saveAllToolStripMenuItem, this.toolStripMenuItem7, this.compareWithToolStripMenuItem, this.compareInfoToolStripMenuItem, this.toolStripMenuItem6, this.exitToolStripMenuItem });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            this.fileToolStripMenuItem.DropDownOpening += this.HandleFileDropDownOpening;
            // 
            // restartAsAdministratorToolStripMenuItem
            // 
            this.restartAsAdministratorToolStripMenuItem.Name = "restartAsAdministratorToolStripMenuItem";
            this.restartAsAdministratorToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.restartAsAdministratorToolStripMenuItem.Text = "Restart as Administrator";
            this.restartAsAdministratorToolStripMenuItem.Click += this.OnRestartAsAdministratorToolStripMenuItem_Click;
            // 
            // toolStripSeparatorRestartAdminSeparator
            // 
            this.toolStripSeparatorRestartAdminSeparator.Name = "toolStripSeparatorRestartAdminSeparator";
            this.toolStripSeparatorRestartAdminSeparator.Size = new System.Drawing.Size(209, 6);
            // 
            // openSnapshotToolStripMenuItem
            // 
            this.openSnapshotToolStripMenuItem.Image = ImageResources.OpenFile;
            this.openSnapshotToolStripMenuItem.ImageTransparentColor = Color.White;
            this.openSnapshotToolStripMenuItem.Name = "openSnapshotToolStripMenuItem";
            this.openSnapshotToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.O;
            this.openSnapshotToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.openSnapshotToolStripMenuItem.Text = "Open Snapshot...";
            this.openSnapshotToolStripMenuItem.Click += this.OpenSnapshotToolStripMenuItem_Click;
            // 
            // openCrashDumpToolStripMenuItem
            // 
            this.openCrashDumpToolStripMenuItem.Name = "openCrashDumpToolStripMenuItem";
            this.openCrashDumpToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.openCrashDumpToolStripMenuItem.Text = "Open Crash Dump";
            this.openCrashDumpToolStripMenuItem.Click += this.OpenCrashDumpToolStripMenuItem_Click;
            // 
            // toolStripSeparator36
            // 
            this.toolStripSeparator36.Name = "toolStripSeparator36";
            this.toolStripSeparator36.Size = new System.Drawing.Size(209, 6);
            // 
            // saveSnapshotToolStripMenuItem
            // 
            this.saveSnapshotToolStripMenuItem.Image = ImageResources.SaveToDisk;
            this.saveSnapshotToolStripMenuItem.ImageTransparentColor = Color.White;
            this.saveSnapshotToolStripMenuItem.Name = "saveSnapshotToolStripMenuItem";
            this.saveSnapshotToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.S;
            this.saveSnapshotToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.saveSnapshotToolStripMenuItem.Text = "Save Snapshot...";
            this.saveSnapshotToolStripMenuItem.Click += this.SaveSnapshotToolStripMenuItem_Click;
            // 
            // saveAllToolStripMenuItem
            // 
            this.saveAllToolStripMenuItem.Name = "saveAllToolStripMenuItem";
            this.saveAllToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
            this.saveAllToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.saveAllToolStripMenuItem.Text = "Save All";
            this.saveAllToolStripMenuItem.Click += this.SaveAllToolStripMenuItem_Click;
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(209, 6);
            // 
            // compareWithToolStripMenuItem
            // 
            this.compareWithToolStripMenuItem.Name = "compareWithToolStripMenuItem";
            this.compareWithToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.compareWithToolStripMenuItem.Text = "Compare Snapshot With...";
            this.compareWithToolStripMenuItem.Click += this.CompareWithToolStripMenuItem_Click;
            // 
            // compareInfoToolStripMenuItem
            // 
            this.compareInfoToolStripMenuItem.Name = "compareInfoToolStripMenuItem";
            this.compareInfoToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.compareInfoToolStripMenuItem.Text = "Compare Info";
            this.compareInfoToolStripMenuItem.Click += this.CompareInfoToolStripMenuItem_Click;
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(209, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ImageResources.CloseApp;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += this.exitToolStripMenuItem_Click;
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.addTimelineMarkToolStripMenuItem,
            this.toolStripMenuItem1,

            this.getReultsToolStripMenuItem,

            this.clearAllToolStripMenuItem,

            this.toolStripMenuItem4,
            this.detachAllToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "Edit";
            this.editToolStripMenuItem.DropDownOpening += this.HandleEditDropDownOpening;
            // 
            // addTimelineMarkToolStripMenuItem
            // 
            this.addTimelineMarkToolStripMenuItem.Enabled = false;
            this.addTimelineMarkToolStripMenuItem.Name = "addTimelineMarkToolStripMenuItem";
            this.addTimelineMarkToolStripMenuItem.ShortcutKeys = Keys.F9;
            this.addTimelineMarkToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.addTimelineMarkToolStripMenuItem.Text = "Add Timeline Mark";
            this.addTimelineMarkToolStripMenuItem.Click += this.HandleAddTimelineMarkToolStripMenuItemClick;
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(191, 6);
            // 
            // getReultsToolStripMenuItem
            // 
            this.getReultsToolStripMenuItem.Enabled = false;
            this.getReultsToolStripMenuItem.Image = ImageResources.getresults;
            this.getReultsToolStripMenuItem.Name = "getReultsToolStripMenuItem";
            this.getReultsToolStripMenuItem.ShortcutKeys = Keys.F5;
            this.getReultsToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.getReultsToolStripMenuItem.Text = "Get All Results";
            this.getReultsToolStripMenuItem.Click += this.GetAllResults;
            // 
            // clearAllToolStripMenuItem
            // 
            this.clearAllToolStripMenuItem.Enabled = false;
            this.clearAllToolStripMenuItem.Image = ImageResources.clear;
            this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
            this.clearAllToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.clearAllToolStripMenuItem.Text = "Clear All";
            this.clearAllToolStripMenuItem.Click += this.ClearAllToolStripMenuItem_Click;
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(191, 6);
            // 
            // detachAllToolStripMenuItem
            // 
            this.detachAllToolStripMenuItem.Enabled = false;
            this.detachAllToolStripMenuItem.Name = "detachAllToolStripMenuItem";
            this.detachAllToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.detachAllToolStripMenuItem.Text = "Detach All";
            this.detachAllToolStripMenuItem.Click += this.DetachAllToolStripMenuItem_Click;
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.windowsToolStripMenuItem, this.toolStripSeparator1, this.startApplicationToolStripMenuItem, this.toolStripMenuItem15, this.stayOnTopToolStripMenuItem, this.toolStripMenuItem8, this.nativeSymbolsInfoToolStripMenuItem, this.toolStripMenuItem5, this.licenseConfigurationToolStripMenuItem });
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // windowsToolStripMenuItem
            // 
            this.windowsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.stackExplorerToolStripMenuItem, this.sourceViewerToolStripMenuItem });
            this.windowsToolStripMenuItem.Name = "windowsToolStripMenuItem";
            this.windowsToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.windowsToolStripMenuItem.Text = "Windows";
            this.windowsToolStripMenuItem.DropDownOpening += this.WindowsToolStripMenuItem_DropDownOpening;
            // 
            // stackExplorerToolStripMenuItem
            // 
            this.stackExplorerToolStripMenuItem.Checked = true;
            this.stackExplorerToolStripMenuItem.CheckOnClick = true;
            this.stackExplorerToolStripMenuItem.CheckState = CheckState.Checked;
            this.stackExplorerToolStripMenuItem.Name = "stackExplorerToolStripMenuItem";
            this.stackExplorerToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.stackExplorerToolStripMenuItem.Text = "Stack Explorer";
            this.stackExplorerToolStripMenuItem.Click += this.HandleStackViewerToolStripMenuItemClick;
            // 
            // sourceViewerToolStripMenuItem
            // 
            this.sourceViewerToolStripMenuItem.Checked = true;
            this.sourceViewerToolStripMenuItem.CheckOnClick = true;
            this.sourceViewerToolStripMenuItem.CheckState = CheckState.Checked;
            this.sourceViewerToolStripMenuItem.Name = "sourceViewerToolStripMenuItem";
            this.sourceViewerToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.sourceViewerToolStripMenuItem.Text = "Source Viewer";
            this.sourceViewerToolStripMenuItem.Click += this.HandleSourceViewerToolStripMenuItemClick;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(196, 6);
            // 
            // startApplicationToolStripMenuItem
            // 
            this.startApplicationToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.startApplicationToolStripMenuItem1, this.attachUpcomingProcessToolStripMenuItem, this.attachRunningProcessToolStripMenuItem });
            this.startApplicationToolStripMenuItem.Name = "startApplicationToolStripMenuItem";
            this.startApplicationToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.startApplicationToolStripMenuItem.Text = "Attach Type";
            // 
            // startApplicationToolStripMenuItem1
            // 
            this.startApplicationToolStripMenuItem1.Checked = true;
            this.startApplicationToolStripMenuItem1.CheckOnClick = true;
            this.startApplicationToolStripMenuItem1.CheckState = CheckState.Checked;
            this.startApplicationToolStripMenuItem1.Name = "startApplicationToolStripMenuItem1";
            this.startApplicationToolStripMenuItem1.Size = new System.Drawing.Size(211, 22);
            this.startApplicationToolStripMenuItem1.Text = "Start Application";
            // 
            // attachUpcomingProcessToolStripMenuItem
            // 
            this.attachUpcomingProcessToolStripMenuItem.CheckOnClick = true;
            this.attachUpcomingProcessToolStripMenuItem.Name = "attachUpcomingProcessToolStripMenuItem";
            this.attachUpcomingProcessToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.attachUpcomingProcessToolStripMenuItem.Text = "Attach Upcoming Process";
            // 
            // attachRunningProcessToolStripMenuItem
            // 
            this.attachRunningProcessToolStripMenuItem.Checked = true;
            this.attachRunningProcessToolStripMenuItem.CheckOnClick = true;
            this.attachRunningProcessToolStripMenuItem.CheckState = CheckState.Checked;
            this.attachRunningProcessToolStripMenuItem.Name = "attachRunningProcessToolStripMenuItem";
            this.attachRunningProcessToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.attachRunningProcessToolStripMenuItem.Text = "Attach Running Process";
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(196, 6);
            // 
            // stayOnTopToolStripMenuItem
            // 
            this.stayOnTopToolStripMenuItem.CheckOnClick = true;
            this.stayOnTopToolStripMenuItem.Name = "stayOnTopToolStripMenuItem";
            this.stayOnTopToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.stayOnTopToolStripMenuItem.Text = "Stay on Top";
            this.stayOnTopToolStripMenuItem.Click += this.stayOnTopToolStripMenuItem_Click;
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(196, 6);
            // 
            // nativeSymbolsInfoToolStripMenuItem
            // 
            this.nativeSymbolsInfoToolStripMenuItem.Name = "nativeSymbolsInfoToolStripMenuItem";
            this.nativeSymbolsInfoToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.nativeSymbolsInfoToolStripMenuItem.Text = "Native Symbols Info...";
            this.nativeSymbolsInfoToolStripMenuItem.Click += this.nativeSymbolsInfoToolStripMenuItem_Click;
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(196, 6);
            // 
            // licenseConfigurationToolStripMenuItem
            // 
            this.licenseConfigurationToolStripMenuItem.Name = "licenseConfigurationToolStripMenuItem";
            this.licenseConfigurationToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.licenseConfigurationToolStripMenuItem.Text = "License Configuration...";
            this.licenseConfigurationToolStripMenuItem.Click += this.licenseConfigurationToolStripMenuItem_Click;
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.attachToProcessToolStripMenuItem,
            this.toolStripMenuItem10,
            this.instrumentationManagerToolStripMenuItem,
            this.optimizeRecordingFilterToolStripMenuItem,
            this.configureDeObfuscationToolStripMenuItem,
            this.toolStripSeparatorInstrumentationManager,
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            this.toolsToolStripMenuItem.DropDownOpening += this.HandleToolsDropDownOpening;
            // 
            // attachToProcessToolStripMenuItem
            // 
            this.attachToProcessToolStripMenuItem.Image = ImageResources.attachtoprocess;
            this.attachToProcessToolStripMenuItem.Name = "attachToProcessToolStripMenuItem";
            this.attachToProcessToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Alt | Keys.P;
            this.attachToProcessToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.attachToProcessToolStripMenuItem.Text = "Attach To Process";
            this.attachToProcessToolStripMenuItem.Click += this.AttachToProcessToolStripMenuItem_Click;
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(283, 6);
            // 
            // instrumentationManagerToolStripMenuItem
            // 
            this.instrumentationManagerToolStripMenuItem.Image = ImageResources.JIT;
            this.instrumentationManagerToolStripMenuItem.Name = "instrumentationManagerToolStripMenuItem";
            this.instrumentationManagerToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.instrumentationManagerToolStripMenuItem.Text = "Instrumentation Manager";
            this.instrumentationManagerToolStripMenuItem.Click += this.instrumentationManagerToolStripMenuItem_Click;
            // 
            // optimizeRecordingFilterToolStripMenuItem
            //
            this.optimizeRecordingFilterToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.updateToolStripMenuItem, this.exportToSpeedTraceToolStripMenuItem });
            this.optimizeRecordingFilterToolStripMenuItem.Name = "optimizeRecordingFilterToolStripMenuItem";
            this.optimizeRecordingFilterToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.optimizeRecordingFilterToolStripMenuItem.Text = "Optimize Recording Filter (Instr. Profiler)";
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.updateToolStripMenuItem.Text = "Update";
            this.updateToolStripMenuItem.Click += this.SaveUpdatedFilterToolStripMenuItem_Click;
            // 
            // exportToSpeedTraceToolStripMenuItem
            // 
            this.exportToSpeedTraceToolStripMenuItem.Name = "exportToSpeedTraceToolStripMenuItem";
            this.exportToSpeedTraceToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.exportToSpeedTraceToolStripMenuItem.Text = "Export To SpeedTrace...";
            this.exportToSpeedTraceToolStripMenuItem.Click += this.ExportInstrumentationProfilerFilterToSpeedTraceToolStripMenuItem_Click;
            // 
            // toolStripSeparatorInstrumentationManager
            // 
            this.toolStripSeparatorInstrumentationManager.Name = "toolStripSeparatorInstrumentationManager";
            this.toolStripSeparatorInstrumentationManager.Size = new System.Drawing.Size(283, 6);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.optionsToolStripMenuItem.Text = "Options...";
            this.optionsToolStripMenuItem.Click += this.optionsToolStripMenuItem_Click;
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.contentsToolStripMenuItem, this.toolStripMenuItem2, this.contactSupoortToolStripMenuItem, this.reportABugToolStripMenuItem1, this.toolStripMenuItem3, this.checkForUpdatesToolStripMenuItem, this.toolStripMenuItem16, this.aboutToolStripMenuItem });
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Image = ImageResources.Contents;
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.contentsToolStripMenuItem.Text = "Contents";
            this.contentsToolStripMenuItem.Click += this.contentsToolStripMenuItem_Click;
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(275, 6);
            // 
            // contactSupoortToolStripMenuItem
            // 
            this.contactSupoortToolStripMenuItem.Image = (Image)(resources.GetObject("contactSupoortToolStripMenuItem.Image"));
            this.contactSupoortToolStripMenuItem.ImageTransparentColor = Color.White;
            this.contactSupoortToolStripMenuItem.Name = "contactSupoortToolStripMenuItem";
            this.contactSupoortToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.contactSupoortToolStripMenuItem.Text = "Contact Support...";
            this.contactSupoortToolStripMenuItem.Click += this.contactSupoortToolStripMenuItem_Click;
            // 
            // reportABugToolStripMenuItem1
            // 
            this.reportABugToolStripMenuItem1.Name = "reportABugToolStripMenuItem1";
            this.reportABugToolStripMenuItem1.Size = new System.Drawing.Size(278, 22);
            this.reportABugToolStripMenuItem1.Text = "Report a Bug...";
            this.reportABugToolStripMenuItem1.Click += this.reportABugToolStripMenuItem1_Click;
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(275, 6);
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "Check for Updates...";
            this.checkForUpdatesToolStripMenuItem.Click += this.checkForUpdatesToolStripMenuItem_Click;
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(275, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.aboutToolStripMenuItem.Text = "About Pelreza .NET Runtime Analyzer";
            this.aboutToolStripMenuItem.Click += this.aboutToolStripMenuItem_Click;
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(283, 6);
            // 
            // configureDeObfuscationToolStripMenuItem
            // 
            this.configureDeObfuscationToolStripMenuItem.Name = "configureDeObfuscationToolStripMenuItem";
            this.configureDeObfuscationToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.configureDeObfuscationToolStripMenuItem.Text = "De-Obfuscation - Browse Map File";
            this.configureDeObfuscationToolStripMenuItem.Click +=
                this.ConfigureDeObfuscationToolStripMenuItem_Click;

            // 
            // FormMainContainer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(919, 873);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.dockPanel1);
            this.Icon = (Icon)(resources.GetObject("$this.Icon"));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(800, 768);
            this.Name = "FormMainContainer";
            this.Text = ".NET Runtime Analyzer 7.0";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private void dockPanel1_ActiveContentChanged(object pSender, EventArgs pE)
        {
        }

        private void Current_ApplicationExit(object pSender, EventArgs pE)
        {
            try
            {
                // Only jobs with attached tracees are detached before exit.
                IEnumerable<RtaSessionContent> docsToClose = this.dockPanel1.Documents.OfType<RtaSessionContent>().Where(doc => doc.CoreControl.Connector.TraceeCount > 0);
                this.DetachJobs(docsToClose);

                // Cleanup is queued before the kill, so it may not finish before the process ends.
                this.CleanupOldFolder();
                RtaConnector.DisposeAll();
                // The process is killed, so no further exit handlers or finalizers run after this
                // one.
                Process.GetCurrentProcess().Kill();
            }
            catch
            {
            }
        }
        
        private void DeleteOldTempDir(object state)
        {
            try
            {
                foreach (string dir in Directory.GetDirectories(PathUtils.TempDir))
                {
                    // Directory names containing "debug" in any case are kept.
                    if (dir.ToLower().Contains("debug"))
                    {
                        continue;
                    }
                    try
                    {
                        // m_allThreadsFinished is never set in this class, so the check always
                        // passes and each directory is deleted.
                        if (!this.m_allThreadsFinished)
                        {
                            // Files are removed first because Directory.Delete without recursion
                            // fails on a non-empty directory. Subdirectories make the delete
                            // throw, and that directory is skipped.
                            new List<string>(Directory.GetFiles(dir)).ForEach(File.Delete);
                            Directory.Delete(dir);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {
            }
        }

        private void FirstCleanup(object pSender)
        {
            try
            {
                this.DelayedStart2(null);
            }
            catch
            {
            }
        }
        private void DelayedStart2(object state)
        {
            int delay = 2500;
            // On a pool thread it just sleeps the full 2500 ms, not the time left since
            // construction.
            if (this.InvokeRequired)
            {
                Thread.Sleep(delay);
            }
            else
            {
                // The check above already showed InvokeRequired is false here, so uiThread is
                // always false and DoEvents always runs.
                bool uiThread = this.InvokeRequired;
                // On the UI thread it waits until 2500 ms after dateInit and keeps pumping
                // messages so the UI stays responsive.
                while ((DateTime.Now - this.dateInit).TotalMilliseconds < delay)
                {
                    Thread.Sleep(UiHelper.UISleepCheckRate);
                    if (!uiThread)
                    {
                        Application.DoEvents();
                    }
                }
            }

            try
            {
                this.DelayedStart3(null, null);
            }
            catch
            {
            }
        }

        private void DelayedStart3(object pSender, EventArgs pE)
        {
            // Input is released before the form becomes visible, so the user can interact with it
            // as soon as it appears.
            InputBlocker.Release();
            UiHelper.InvokeSynchronously(this, () =>
            {
                this.Opacity = 1;
                this.fadeIn(pSender, pE);
            });
        }

        private void fadeIn(object pSender, EventArgs pE)
        {
            this.m_fadeInTimer.Tick += this.fadeInTimer_Tick;
            this.m_fadeInTimer.Start();
            // The interval is set after Start. The timer takes on the new interval of 500 ms.
            this.m_fadeInTimer.Interval = 500;
        }

        private void fadeInTimer_Tick(object pSender, EventArgs pE)
        {

            // The first two ticks activate the form, about 1 s in all. The third tick stops the
            // timer and starts the second phase.
            this.m_counter++;
            if (this.m_counter <= 2)
            {
                this.FindForm().Activate();
                this.FindForm().Activate();
            }

            if (this.m_counter >= 3)
            {
                this.m_fadeInTimer.Enabled = false;

                this.m_fadeInTimer.Stop();

                this.startFadeOut();
            }
        }

        private void startFadeOut()
        {

            this.m_fadeOutTimer.Tick += this.fadeOutTimer_Tick;
            this.m_fadeOutTimer.Interval = 10;
            this.m_fadeOutTimer.Start();
        }
        private void fadeOutTimer_Tick(object pSender, EventArgs pE)
        {

            // Opacity jumps from 1 up to 1 or more on the first tick, so this phase ends after a
            // single tick with a final Activate.
            this.Opacity += 1;
            if (this.Opacity >= 1)
            {
                this.m_fadeOutTimer.Enabled = false;
                this.m_fadeOutTimer.Stop();
                this.m_fadeOutTimer.Dispose();
                // The timer is disposed and cleared. If this path is entered a second time,
                // startFadeOut throws on the null timer.
                this.m_fadeOutTimer = null;
                this.FindForm().Activate();
            }
        }
        /// <summary>
        /// Attaches trace jobs to processes.
        /// </summary>
        /// <param name="processesWithPids">List of processes to attach to.</param>
        public void AttachProcesses(IList<string> processesWithPids)
        {
            Dictionary<string, AnalysisControl> newTabs = new Dictionary<string, AnalysisControl>();
            bool uiThread = this.InvokeRequired;
            foreach (string processToAttach in processesWithPids)
            {
                if (string.IsNullOrEmpty(processToAttach))
                {
                    continue;
                }

                // Only entries that contain '#' are attached. Other entries are skipped without
                // any message.
                if (processToAttach.Contains('#'))
                {
                    // Each entry gets a new tab. CoreControl is read right after, because the new
                    // tab is now active.
                    this.HandleStartNewJobEvent(null, null);

                    AnalysisControl core = this.CoreControl;
                    core.TraceJobControl.SelectedTab = "AttachRunning";
                    // Maps each entry to its job. The map is not used after the loop.
                    newTabs[processToAttach] = core;
                    core.ExportReport(processToAttach);
                    if (!uiThread)
                    {
                        Application.DoEvents();
                    }
                }
            }

        }

        /// <summary>
        /// Method to show the source in the source viewer.
        /// </summary>
        /// <param name="item">The IStackInfo whose SourceContext is to be shown.</param>
        /// <param name="highlightText">Optional text to be highlighted in the Source.</param>
        /// <param name="options">The Options object containing the settings in the Options DockPanel.</param>
        public void ShowStackAndSource(IStackInfo item, string highlightText, Options options, string title = null, LocatorInfo locatorInfo = null)
        {
            if (item == null)
            {
                return;
            }

            DockContent oldContent = this.dockPanel1.ActiveContent as DockContent;

            this.m_overviewControl.Initialize(item, this.m_sourceView, options, locatorInfo);

            if (!string.IsNullOrEmpty(title))
            {
                this.m_overviewControl.TabText = title;
            }

            if (this.m_overviewControl.IsHidden && this.stackExplorerToolStripMenuItem.Checked)
            {
                this.m_overviewControl.Show();
            }

            if (this.m_sourceView.IsHidden && this.sourceViewerToolStripMenuItem.Checked)
            {
                this.m_sourceView.Show();
            }
            if (oldContent != null)
            {
                if (oldContent != this.dockPanel1.ActiveContent)
                {
                    oldContent.Activate();
                }
            }
        }

        /// <summary>
        /// Method to show a List of sources in the source viewer.
        /// </summary>
        /// <param name="items">A List of IStackInfo whose SourceContext's are to be shown.</param>
        /// <param name="highlightText">Optional text to be highlighted in the Source.</param>
        /// <param name="options">The Options object containing the settings in the Options DockPanel.</param>
        public void ShowStackAndSource(List<IStackInfo> items, string highlightText, Options options, string title = null, LocatorInfo locatorInfo = null)
        {
            if (items == null)
            {
                return;
            }

            IDockContent oldContent = this.dockPanel1.ActiveContent;

            this.m_overviewControl.Initialize(items, this.m_sourceView, options);

            if (!string.IsNullOrEmpty(title))
            {
                this.m_overviewControl.TabText = title;
            }

            if (this.m_overviewControl.IsHidden && this.stackExplorerToolStripMenuItem.Checked)
            {
                this.m_overviewControl.Show();
            }

            if (this.m_sourceView.IsHidden && this.sourceViewerToolStripMenuItem.Checked)
            {
                this.m_sourceView.Show();
            }

            (oldContent as DockContent)?.Activate();
        }

        /// <summary>
        /// Creates a trace job with the options given.
        /// </summary>
        /// <param name="options">The options of the new job.</param>
        /// <param name="traceJobAdd">The trace job to attach in the new tab.</param>
        public void DispatchJob(Options options, ExtendedTraceJob traceJobAdd)
        {
            bool pr = ThreadPool.QueueUserWorkItem(
                st =>
                {
                    Action action = () => this.BuildNewJob(options, traceJobAdd);
                    UiHelper.InvokeAsync(this, action);
                });
            
        }

        private void BuildNewJob(Options options, ExtendedTraceJob traceJobAdd)
        {
            AnalysisControl core = this.CreateNewJobTab(false);
            // Options are cloned so that later changes in the dispatching job do not reach this
            // tab.
            core.Options = options.Clone(true);
            core.InitializeOnDispatch(traceJobAdd);

            // The active job is read before the new tab is shown, so the new tab can copy its
            // selected attach tab.
            AnalysisControl previousCore = this.CoreControl;
            core.InitializeLayout();

            // Throws ArgumentException if the process has already exited. The tab is then never
            // shown.
            Process process = Process.GetProcessById(traceJobAdd.Pid);
            RtaSessionContent stackViewerForm = new RtaSessionContent(core);

            stackViewerForm.JobControl.RebuildAttachTypeTabs(
                this.startApplicationToolStripMenuItem1.Checked,
                this.attachUpcomingProcessToolStripMenuItem.Checked,
                this.attachRunningProcessToolStripMenuItem.Checked);

            core.SetTraceJobUiState();

            bool uiThread = this.InvokeRequired;

            // Waits up to 100 × 20 ms = 2 s for the connector to appear. If it is still null, the
            // job is dropped and no tab is shown.
            for (int t = 0; t < 100; t++)
            {
                if (core.Connector != null)
                {
                    break;
                }

                if (!uiThread)
                {
                    Application.DoEvents();
                }

                Thread.Sleep(20);
            }

            if (core.Connector != null)
            {
                bool queued = ThreadPool.QueueUserWorkItem(
                        s =>
                        {
                            // The collector is added on a pool thread so the UI thread is not
                            // blocked while it attaches.
                            core.Connector.AddCollector(traceJobAdd, false, process);
                        });

                stackViewerForm.Show(this.dockPanel1);
                if (previousCore != null)
                {
                    core.TraceJobControl.SelectedTab = previousCore.TraceJobControl.SelectedTab;
                }

                stackViewerForm.ResetLayout();

                if (!uiThread)
                {
                    Application.DoEvents();
                }
            }
        }

        #region Event handling

        private void HandleStackViewerToolStripMenuItemClick(object pSender, EventArgs pE)
        {
            if (!this.stackExplorerToolStripMenuItem.Checked)
            {
                this.m_overviewControl?.Hide();
                return;
            }

            this.m_overviewControl?.Show();
        }

        private void HandleSourceViewerToolStripMenuItemClick(object pSender, EventArgs pE)
        {
            if (!this.sourceViewerToolStripMenuItem.Checked)
            {
                this.m_sourceView?.Hide();
                return;
            }

            this.m_sourceView?.Show();
        }

        private void WindowsToolStripMenuItem_DropDownOpening(object pSender, EventArgs pE)
        {
            if (this.m_overviewControl != null)
            {
                this.stackExplorerToolStripMenuItem.Checked = !this.m_overviewControl.IsHidden;
            }
            else
            {
                this.stackExplorerToolStripMenuItem.Checked = false;
            }
            if (this.m_sourceView != null)
            {
                this.sourceViewerToolStripMenuItem.Checked = !this.m_sourceView.IsHidden;
            }
            else
            {
                this.sourceViewerToolStripMenuItem.Checked = false;
            }
        }

        private void HandleAddTimelineMarkToolStripMenuItemClick(object pSender, EventArgs pE)
        {
            AddTimeLineMarkDialog dialog = new AddTimeLineMarkDialog();

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            foreach (RtaSessionContent doc in this.dockPanel1.Documents.OfType<RtaSessionContent>())
            {
                ITimelineControl tc = doc.Timeline;
                if (tc == null)
                {
                    continue;
                }

                // The user mark is added to every session with a timeline. The value 800 is passed
                // unchanged.
                Pelreza.RuntimeAnalyzer.Controls.UserMark mark = tc.AddUserMark(
                    dialog.Comment,
                    dialog.Time,
                    800);
            }
        }

        private void GetAllResults(object pSender, EventArgs pE)
        {
            // Deferred query: it is evaluated again for the count and the loops, so the set can
            // change between them.
            IEnumerable<RtaSessionContent> cores =
                this.dockPanel1.Documents.OfType<RtaSessionContent>().Where(job => job.CoreControl.Connector.TraceeCount > 0 && job.CoreControl.TimelineControl != null);

            this.pis.BeginWait(this);

            List<ITimelineControl> evaluatedFlags = new List<ITimelineControl>();

            foreach (RtaSessionContent job in cores)
            {
                // Timelines without a selection are remembered, and their user marks are saved
                // after the reload.
                if (!job.Timeline.HasSelection())
                {
                    evaluatedFlags.Add(job.Timeline);
                }
            }

            // A one-element array lets the thread lambdas decrement a shared counter with
            // Interlocked.
            int[] threadsRunning = { cores.Count() };
            List<Thread> ts = new List<Thread>();

            foreach (RtaSessionContent c in cores)
            {
                Thread thread = new Thread(
                    () =>
                    {
                        c.CoreControl.Reload(true);
                        int left = Interlocked.Decrement(ref threadsRunning[0]);
                        List<Thread> lockObj = ts;
                        lock (lockObj)
                        {
                            ts.Remove(Thread.CurrentThread);
                        }
                    });

                // Reload runs on STA threads because it may touch COM or UI components.
                thread.SetApartmentState(ApartmentState.STA);
                lock (ts)
                {
                    ts.Add(thread);
                }

                thread.Start();
            }

            bool uiThread = this.InvokeRequired;
            // The UI thread polls every 50 ms and pumps messages until every reload has finished.
            while (threadsRunning[0] > 0)
            {
                if (this.CoreControl != null)
                {
                    // On shutdown the remaining threads are aborted and the wait loop ends. The
                    // finally-style steps below still run.
                    if (this.CoreControl.IsShuttingDown)
                    {
                        foreach (Thread t in ts)
                        {
                            try
                            {
                                t.Abort();
                            }
                            catch
                            {
                            }
                        }

                        break;
                    }
                }

                if (!uiThread)
                {
                    Application.DoEvents();
                }

                Thread.Sleep(UiHelper.UISleepCheckRate);
            }

            foreach (ITimelineControl tc in evaluatedFlags)
            {
                tc.SaveUserMarks();
            }

            this.pis.EndWait(this);
        }

        private void ClearAllToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            IEnumerable<RtaSessionContent> traceJobs =
                this.dockPanel1.Documents.OfType<RtaSessionContent>().Where(job => job.CoreControl.Connector.TraceeCount > 0);

            foreach (RtaSessionContent traceJob in traceJobs)
            {
                traceJob.CoreControl.ClearTrace();
            }
        }

        private void DetachAllToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            IEnumerable<RtaSessionContent> srcs =
                this.dockPanel1.Documents.OfType<RtaSessionContent>().Where(job => job.CoreControl.Connector.TraceeCount > 0);

            this.DetachJobs(srcs);
        }

        private void DetachJobs(IEnumerable<RtaSessionContent> jobs)
        {
            // The list is taken once, so the count, threads and final save all use the same jobs.
            List<RtaSessionContent> jobList = jobs.ToList();

            this.pis.BeginWait(this);

            foreach (RtaSessionContent job in jobList)
            {
                ITimelineControl timeline = job.Timeline;
                if (timeline != null)
                {
                    // The result is ignored. The call is kept only for whatever side effect it
                    // has.
                    timeline.HasSelection();
                }
            }

            int[] threadsRunning = { jobList.Count };
            List<Thread> ts = new List<Thread>();

            foreach (RtaSessionContent job in jobList)
            {
                Thread thread = new Thread(
                    () =>
                    {
                        job.CoreControl.ResetSession();
                        int left = Interlocked.Decrement(ref threadsRunning[0]);
                        lock (ts)
                        {
                            ts.Remove(Thread.CurrentThread);
                        }
                    });

                thread.SetApartmentState(ApartmentState.STA);
                lock (ts)
                {
                    ts.Add(thread);
                }

                thread.Start();
            }

            bool uiThread = this.InvokeRequired;
            while (threadsRunning[0] > 0)
            {
                if (this.CoreControl != null)
                {
                    if (this.CoreControl.IsShuttingDown)
                    {
                        foreach (Thread t in ts)
                        {
                            try
                            {
                                t.Abort();
                            }
                            catch
                            {
                            }
                        }

                        break;
                    }
                }

                if (!uiThread)
                {
                    Application.DoEvents();
                }

                Thread.Sleep(UiHelper.UISleepCheckRate);
            }

            foreach (RtaSessionContent job in jobList)
            {
                job.Timeline?.SaveUserMarks();
            }

            this.pis.EndWait(this);
        }

        private void HandleEditDropDownOpening(object pSender, EventArgs pE)
        {
            // All four Edit actions need at least one job with attached tracees.
            int count = this.dockPanel1.Documents.OfType<RtaSessionContent>().Count(job => job.CoreControl.Connector.TraceeCount > 0);

            this.getReultsToolStripMenuItem.Enabled = count > 0;
            this.clearAllToolStripMenuItem.Enabled = count > 0;
            this.addTimelineMarkToolStripMenuItem.Enabled = count > 0;
            this.detachAllToolStripMenuItem.Enabled = count > 0;
        }

        private void AttachToProcessToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            AnalysisControl job = this.CoreControl;

            if (job == null)
            {
                return;
            }

            // A job that is in use keeps its session, and the process browser opens in a new tab.
            if (job.IsInUse)
            {
                this.HandleStartNewJobEvent(null, null);
            }
            job = this.CoreControl;

            if (job == null)
            {
                return;
            }

            job.TraceJobControl.ShowProcessBrowser();
        }

        private void optionsToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            AnalysisControl job = this.CoreControl;

            if (job == null)
            {
                return;
            }

            job.RefreshOptions();
        }

        private void licenseConfigurationToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            if (this.LicenseManager != null)
            {
                // Marks the license dialog as open for LicenseGuard. This flag is never cleared
                // here.
                LicenseGuard.LicenseDialogOpen = true;
                Pelreza.LicenseManager64.LicenceConfig lcf = new Pelreza.LicenseManager64.LicenceConfig(this.LicenseManager, Pelreza.LicenseManager64.LicenceConfig.ButtonState.NoLicense);
                DialogResult dr = lcf.ShowDialog();
            }
        }

        private void instrumentationManagerToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            try
            {
                // Starts the instrumentation manager from the "etc" folder next to the assembly
                // and brings its main window to the front. Failures are ignored.
                bool broughtToFront = ProcessHelper.BringToFront(Process.Start(Path.Combine(this.assemblyFile, "etc\\Pelreza.Shared.InstrumentationManager.exe")).MainWindowHandle);
            }
            catch
            {
            }
        }

        private void HandleToolsDropDownOpening(object pSender, EventArgs pE)
        {
            bool useInstrumentationProfiler = false;
            RtaSessionContent doc = this.dockPanel1.ActiveDocument as RtaSessionContent;
            // Filter and instrumentation items appear only for jobs using the instrumentation
            // profiler.
            if (doc != null && doc.Options.UseInstrumentationProfiler)
            {
                useInstrumentationProfiler = true;
            }

            this.optimizeRecordingFilterToolStripMenuItem.Visible = useInstrumentationProfiler;
            this.toolStripSeparatorInstrumentationManager.Visible = useInstrumentationProfiler;
            this.instrumentationManagerToolStripMenuItem.Visible = useInstrumentationProfiler;
        }

        private void SaveUpdatedFilterToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            this.UpdateRecordingFilter(pSender, pE);
        }

        private void UpdateRecordingFilter(object pSender, EventArgs pE)
        {
            RtaSessionContent doc = this.dockPanel1.ActiveDocument as RtaSessionContent;
            if (doc == null)
            {
                return;
            }

            if (!doc.Options.UseInstrumentationProfiler)
            {
                return;
            }

            doc?.CoreControl?.ResultControl?.StartTrace("PerformanceInstrumentationControlPage", "OptimizeRecordingFilter", null);
        }

        private void ExportInstrumentationProfilerFilterToSpeedTraceToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            this.ExportRecordingFilter(pSender, pE);
        }

        private void ExportRecordingFilter(object pSender, EventArgs pE)
        {
            RtaSessionContent doc = this.dockPanel1.ActiveDocument as RtaSessionContent;
            if (doc == null)
            {
                return;
            }

            if (!doc.Options.UseInstrumentationProfiler)
            {
                return;
            }

            // Suggests the snapshot name with a .profilefilter extension.
            string filterFileName = Path.ChangeExtension(doc.CoreControl.ZipFileName, ".profilefilter");
            SaveFileDialog fileSaveDialog = new SaveFileDialog
            {
                InitialDirectory = PathUtils.LocalDir,
                RestoreDirectory = false,
                Filter = "SpeedTrace Profile Filter (*.profilefilter)| *.profilefilter",
                Title = "Save File As",
                FileName = filterFileName,
                CheckPathExists = true
            };

            if (fileSaveDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The export is forwarded as a named command to the instrumentation result page, with
            // the chosen path as argument.
            doc?.CoreControl?.ResultControl?.StartTrace("PerformanceInstrumentationControlPage", "OptimizeRecordingFilter.ExportToSpeedTrace", fileSaveDialog.FileName);
        }

        /// <summary>
        /// Shows binary data in the hex view.
        /// </summary>
        /// <param name="title">The tab text of the hex view.</param>
        /// <param name="data">The data to show.</param>
        /// <param name="forceShow">Whether the hex view is brought to the front.</param>
        public void ShowHexView(string title, byte[] data, bool forceShow)
        {
            // A single hex view is reused while it exists. Disposing it makes the next call create
            // a new one.
            if (this.m_hexView != null && !this.m_hexView.IsDisposed)
            {
                this.m_hexView.Data = data;
                this.m_hexView.TabText = title;
                if (forceShow)
                {
                    this.m_hexView.Activate();
                }

                return;
            }

            HexView hexView = new HexView { Data = data };
            this.m_hexView = hexView;
            this.m_hexView.TabText = title;
            hexView.Show(this.dockPanel1);
            // A new hex view takes focus when shown, so without forceShow the source view is
            // activated again.
            if (!forceShow)
            {
                this.m_sourceView.Activate();
            }
        }

        /// <summary>
        /// Shows the hint that the recording filter can be optimized.
        /// </summary>
        /// <param name="info">The result of the filter optimization.</param>
        /// <param name="optimizeRecordingFilterFunction">The action that optimizes the recording filter.</param>
        /// <param name="postUIAction">The action run after the hint was confirmed.</param>
        public void ShowOptimizationHint(OptimizedFilterResult info, Action optimizeRecordingFilterFunction, Action postUIAction)
        {
            if (!this.Options.PerformanceShowRecordingOptimizationWarning)
            {
                return;
            }

            // A single hint window is reused. Its callbacks are replaced so the latest filter
            // result and actions apply.
            if (this.m_optimizationHint != null && !this.m_optimizationHint.IsDisposed)
            {
                this.m_optimizationHint.OptimizationResult = info;
                this.m_optimizationHint.OptimizeRecordingFilterFunction = optimizeRecordingFilterFunction;
                this.m_optimizationHint.PostOnOKAction = () =>
                {
                    postUIAction();
                    // Confirming or ignoring the hint saves the "show again" choice into the
                    // options.
                    this.Options.PerformanceShowRecordingOptimizationWarning = this.m_optimizationHint.ShowAgain;
                };
                this.m_optimizationHint.PostOnIgnoreAction = () =>
                {
                    this.Options.PerformanceShowRecordingOptimizationWarning = this.m_optimizationHint.ShowAgain;
                };
                this.m_optimizationHint.Show();
                return;
            }

            OptimizationHint hint = new OptimizationHint
            {
                OptimizationResult = info,
                OptimizeRecordingFilterFunction = optimizeRecordingFilterFunction
            };
            hint.PostOnOKAction = () =>
            {
                postUIAction();
                this.Options.PerformanceShowRecordingOptimizationWarning = hint.ShowAgain;
            };
            hint.PostOnIgnoreAction = () =>
            {
                this.Options.PerformanceShowRecordingOptimizationWarning = hint.ShowAgain;
            };
            this.m_optimizationHint = hint;
            hint.Show(this.dockPanel1);
        }

        private void contentsToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            string exeFile = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]);
            if (exeFile == null)
            {
                return;
            }

            // Paths are quoted so that spaces in the install path survive when passed as
            // arguments.
            string pdf = "\"" + Path.Combine(exeFile, "dotNET-Runtime-Analyzer.pdf") + "\"";
            string chm = "\"" + Path.Combine(exeFile, "dotNET-Runtime-Analyzer.chm") + "\"";

            // DefaultIsOn is always false, so help always opens the CHM file.
            if (DefaultIsOn)
            {
                if (AcroReaderIsInstalled)
                {
                    Process pdfReader;

                    try
                    {
                        pdfReader = Process.Start(new ProcessStartInfo() { FileName = pdf });
                    }
                    catch
                    {
                    }
                }
                else if (ChromeIsInstalled)
                {
                    ProcessStartInfo pinfo = new ProcessStartInfo { FileName = "chrome.exe" };
                    try
                    {
                        pinfo.Arguments = pdf;
                        Process pdfReader = Process.Start(pinfo);
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                // Starting a quoted path uses shell execute to open the CHM with its registered
                // viewer. Errors here are not caught.
                Process pdfReader = Process.Start(chm);
            }
        }

        private static bool DefaultIsOn
        {
            get
            {
                return false;
            }
        }

        private string assemblyFile
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        private void checkForUpdatesToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            try
            {
                string directoryName = this.assemblyFile;
                if (directoryName == null)
                {
                    return;
                }

                // The updater is started with "/checknow". Only the local Process handle is
                // closed, and the updater keeps running.
                Process.Start(Path.Combine(directoryName, "rtaupdater.exe"), "/checknow")?.Close();
            }
            catch
            {
            }
        }

        private void aboutToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            new AboutForm(this.LicenseManager)
            {
                TrialDaysRemaining = ApplicationChooserForm.EvalDaysLeft
            }.ShowDialog(this);
        }

        private void contactSupoortToolStripMenuItem_Click(object pSender, EventArgs pE)
        {
            this.OnContactSupport();
        }
        private void reportABugToolStripMenuItem1_Click(object pSender, EventArgs pE)
        {
            this.OnReportABug();
        }
        private void OnContactSupport()
        {
            ContactSupportForm qf = new ContactSupportForm();

            if (qf.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            this.SendContactSupportEmail(qf.Topic, qf.Details);
        }

        private void OnReportABug()
        {
            BugReportForm brf = new BugReportForm();

            if (brf.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            this.ReportABug(brf.Topic, brf.Priority, brf.Details);
        }

        internal void SendContactSupportEmail(string title, string details)
        {
            // The support subject includes the user's topic. The version string is passed
            // separately.
            string subject = this.ProductName + " question/suggestion regarding " + title;

            string body = "Hi " + this.ProductName + " support team," + Environment.NewLine + Environment.NewLine
                          + details + Environment.NewLine + Environment.NewLine;

            string log = ContactEmail.SendEmail(
                subject,
                body,
                AdminChecker.Product + " " + VersionInfo.GetProductVersion());
        }

        private void ReportABug(string summary, string priority, string description)
        {
            string subject = this.ProductName + " Bug Report";

            string body =
                "Hi " + this.ProductName + " support team," + Environment.NewLine + Environment.NewLine
                + "I want to report the following problem:" + Environment.NewLine + Environment.NewLine
                + "Summary:" + summary + Environment.NewLine + Environment.NewLine
                + "Priority:" + priority + Environment.NewLine + Environment.NewLine
                + "Description:" + description + Environment.NewLine + Environment.NewLine;

            string log = ContactEmail.SendEmail(
                subject,
                body,
                AdminChecker.Product + " " + VersionInfo.GetProductVersion());
        }

        private static bool AcroReaderIsInstalled
        {
            get
            {
                // Registry keys are not disposed here. Looks under Software\Adobe first, then
                // Software\Policies\Adobe.
                RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey("Software");

                if (softwareKey == null)
                {
                    return false;
                }

                RegistryKey adobeKey = softwareKey.OpenSubKey("Adobe");

                if (adobeKey == null)
                {
                    RegistryKey policyKey = softwareKey.OpenSubKey("Policies");

                    if (policyKey == null)
                    {
                        return false;
                    }

                    adobeKey = policyKey.OpenSubKey("Adobe");
                }

                if (adobeKey != null)
                {
                    RegistryKey acrobatReaderKey = adobeKey.OpenSubKey("Acrobat Reader");
                    if (acrobatReaderKey != null)
                    {
                        // Any Acrobat Reader key counts as installed, whatever version subkeys it
                        // has.
                        string[] versions = acrobatReaderKey.GetSubKeyNames();


                         return true;
                    }
                }
                else
                {
                    return false;
                }

                return false;
            }
        }

        private static bool ChromeIsInstalled
        {
            get
            {
                try
                {
                    // Chrome counts as installed when its App Paths entry exists.
                    return Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\App Paths\\chrome.exe", false) != null;
                }
                catch
                {
                    return false;
                }
            }
        }

        #endregion

        #region License Utils

        /// <summary>
        /// Gets or sets the license manager.
        /// </summary>
        public ILicenseManager LicenseManager
        {
            get { return this.m_license; }
            internal set { this.m_license = value; }
        }

        #endregion

        #region Window Message Interaction

        protected override void WndProc(ref Message m)
        {
            CopyDataStruct cds;

            switch (m.Msg)
            {
                case WmCopyData:
                    // The sender's COPYDATASTRUCT is only valid while this message is being
                    // handled, so lpData is marshalled into a managed string right away. lpData is
                    // marshalled as an ANSI string, so the sender must send single-byte text.
                    cds = (CopyDataStruct)Marshal.PtrToStructure(m.LParam, typeof(CopyDataStruct));
                    // The copied string has the same format as a command line, so it goes through
                    // the same parser used for SnapshotToLoad at start-up.
                    Tuple<string, string, string, string> parameters = Program.ParseArguments(cds.lpData);
                    this.OpenContext(parameters.Item1, parameters.Item2, parameters.Item3, parameters.Item4);
                    // Returns without calling base.WndProc, so the default WM_COPYDATA handling
                    // never runs for this window.
                    return;
                case WmClose:
                    // Collects every session content, docked or floating, so one confirmation
                    // dialog covers all unsaved sessions at once.
                    BeforeCloseEventArgs e = new BeforeCloseEventArgs();
                    foreach (RtaSessionContent form in this.dockPanel1.Contents.OfType<RtaSessionContent>())
                    {
                        e.ContentsToClose.Add(form);
                    }

                    // The sender is null here. HandleBeforeClose only reads the event args, so
                    // this does not matter.
                    this.HandleBeforeClose(null, e);

                    // Cancelling the dialog returns before base.WndProc, so the window stays open
                    // and no connector or license cleanup runs.
                    if (e.Cancel)
                    {
                        return;
                    }

                    try
                    {
                        // Connectors are disposed before the window is hidden and the environment
                        // is restored, so nothing profiled is still attached when the variables
                        // are put back.
                        RtaConnector.DisposeAll();

                        this.Hide();
                        ProfilerSetup.RestoreProfilerEnvironmentVariables();

                        try
                        {
                            // LicenseManager can be null (FormMainContainer_Load hides the license
                            // menu in that case). The NullReferenceException is swallowed here, so
                            // close still goes on.
                            this.LicenseManager.CheckinLicense();
                        }
                        catch
                        {
                        }


                        // A null LicenseManager or one that is not IDisposable throws here, and
                        // the catch swallows it.
                        try
                        {
                            ((IDisposable)this.LicenseManager).Dispose();
                        }
                        catch
                        {

                        }

                    }
                    catch
                    {

                    }

                    // Breaks instead of returning, so base.WndProc still performs the real close.
                    break;
            }

            base.WndProc(ref m);
        }

        private void OpenContext(string snapshotPath, string comparePath, string symbolPath, string compareSymbolPath)
        {
            AnalysisControl job = this.CoreControl;

            if (!string.IsNullOrEmpty(snapshotPath))
            {
                // A snapshot whose file name already matches an open job's Text activates that job
                // instead of opening the file again.
                RtaSessionContent doc = this.dockPanel1.Documents.OfType<RtaSessionContent>().FirstOrDefault(d => d.CoreControl.Text.Equals(Path.GetFileNameWithoutExtension(snapshotPath)));
                if (doc != null)
                {
                    doc.Activate();
                    job = doc.CoreControl;
                }
                else
                {
                    // A job that already has content is left alone and the snapshot opens in a new
                    // tab. An empty job is reused. job can be null here if there is no active job.
                    if (!string.IsNullOrEmpty(job.Text))
                    {
                        job = this.CreateNewJobTab(true);
                    }

                    job.OpenTraceFile(snapshotPath, symbolPath);
                }
            }

            // The comparison applies to whichever job was chosen above, or to the active job if no
            // snapshot was given.
            if (!string.IsNullOrEmpty(comparePath))
            {
                job.CompareWith(comparePath, compareSymbolPath);
            }
        }
        /// <summary>
        /// Attempts to close the form.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The window is hidden before the base closing logic runs, so cleanup that takes a
            // while is not visible on screen.
            this.Hide();

            base.OnClosing(e);

        }

        #endregion

        /// <summary>
        /// The field layout matches Win32 COPYDATASTRUCT, so the order of the fields must not
        /// change.
        /// </summary>
        public struct CopyDataStruct
        {
            public int cbData;
            public IntPtr dwData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
    }
}
