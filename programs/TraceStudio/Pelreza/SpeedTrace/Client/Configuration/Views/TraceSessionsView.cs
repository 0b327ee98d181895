/*
 * Shows the processes of every active trace session in a dockable tree and manages each session
 * from activation to removal. Activating a project document starts a worker thread that builds a
 * TraceSession, registers it in two maps (one keyed by project guid, one by session), then
 * forwards finished trace outputs until shutdown or disposal. A separate refresh thread polls the
 * registered sessions at the chosen rate, rebuilds the row cache, updates the tree on the UI
 * thread and raises a counter update. Collector callbacks turn trace states into message events
 * and unregister sessions when they end, while the filter box and context menu act on the cached
 * rows.
 */
using App;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Recording;
using TraceOutput = Pelreza.SpeedTrace.Recording.TraceOutput;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.Client.Configuration.Views
{
    /// <summary>
    /// A docking window whose events are raised from worker, refresh and collector threads as well
    /// as the UI thread, so subscribers cannot assume they run on the UI thread.
    /// </summary>
    public class TraceSessionsView : DockContent
    {
        /// <summary>
        /// Raised by NotifyTraceSessionEvent, which attaches a fresh counter over all cached rows
        /// to each event.
        /// </summary>
        public event SessionEventHandler TraceSessionEvent;
        /// <summary>
        /// Raised on a session's worker thread once per trace output; an exception from a
        /// subscriber is reported as an error event and the drain loop goes on to the next output.
        /// </summary>
        public event TraceNodeArchiveHandler TraceOutputReceivedEvent;

        public event SessionCountHandler GetTraceSessionCounter;

        /// <summary>
        /// Background thread running _refreshTimer_Tick for the life of the view; it is started in
        /// the constructor, before the window handle exists.
        /// </summary>
        private Thread _refreshTimer;
        /// <summary>
        /// Poll interval in milliseconds for the refresh thread, default 1000; it is read anew on
        /// each loop pass and replaced from the refresh rate combo box.
        /// </summary>
        private int _refreshRate = 1000;

        /// <summary>
        /// Maps a project's ProjectConfigurationGuid to its session; both maps are written together
        /// under the lock on _traceSession2ProjectNode so they stay in step.
        /// </summary>
        private readonly Dictionary<Guid, TraceSession> _project2TraceSession = new Dictionary<Guid, TraceSession>();
        /// <summary>
        /// Maps each live session to its project node; this dictionary is also the lock object for
        /// both maps and the tree's data source.
        /// </summary>
        private readonly Dictionary<TraceSession, ProjectNode> _traceSession2ProjectNode = new Dictionary<TraceSession, ProjectNode>();
        /// <summary>
        /// Wakes the refresh thread early; it starts signaled so the first wait returns at once,
        /// and being auto-reset each Set releases a single wait.
        /// </summary>
        private AutoResetEvent _timer = new AutoResetEvent(true);
        /// <summary>
        /// Rows from the latest refresh, minus rows in state "Invalid"; null until the first
        /// refresh completes. The refresh thread swaps in a new list rather than editing the old
        /// one, and readers lock whichever list they picked up.
        /// </summary>
        List<SingleSessionInfo> _dataCache;
        /// <summary>
        /// Set once in OnClosing; the refresh loop and every worker loop exit when they see it.
        /// </summary>
        private bool isShuttingDown;
        /// <summary>
        /// Time of the last applied filter, used to limit filter applies while typing to one per
        /// 250 ms.
        /// </summary>
        private DateTime myLastUpdate = DateTime.Now;
        /// <summary>
        /// Pipe-delimited lower-case filter, "|" when empty; typing " Web " gives "|web|".
        /// </summary>
        private string _filter = "|";

        #region Construction
        public TraceSessionsView() {
            this.InitializeComponent();

            myTree.Dock = DockStyle.Fill;
            myTree.GetChildren += myTree_GetChildren;
            myTree.GetCellData += myTree_GetCellData;
            myTree.ShowRootRow = false;
            myTree.ContextMenuStrip = this.contextMenuStripSingleSession;

            // The text is set before the change handlers are attached, so this first assignment
            // does not run refreshRate_TextChanged.
            this.refreshRate.Text = _refreshRate.ToString();
            this.refreshRate.TextChanged += this.refreshRate_TextChanged;
            this.refreshRate.Validated += this.refreshRate_TextChanged;
            this.refreshRate.SelectedIndexChanged += this.refreshRate_TextChanged;

            // Started before the window is shown; _refreshTimer_Tick checks myTree.Created before
            // marshalling to the UI, so early passes only fill the cache.
            _refreshTimer = new Thread(this._refreshTimer_Tick);
            _refreshTimer.Start();

            // Activating a project document adds a session and deactivating it removes the
            // session; the other document events route to recording, messaging, the workspace
            // explorer and the counter query.
            TraceDocuments.DocumentActivated += PropertyPagesManager_PPV_ActivateProject;
            TraceDocuments.DocumentDeactivated += PropertyPagesManager_PPV_DeactivateProject;

            // Any saved document starts recording on every session and any renamed document stops
            // recording on every session, not only the sender's.
            TraceDocuments.DocumentSaved += this.PropertyPagesManager_PPV_StartRecording;
            TraceDocuments.DocumentRenamed += this.PropertyPagesManager_PPV_StopRecording;
            TraceDocuments.DocumentStatusChanged += PropertyPagesManager_PPV_MessageThrown;
            TraceDocuments.DocumentNotified += this.PropertyPagesManager_PPV_WasModified;
            TraceDocuments.StatisticsRequested += this.PropertyPagesManager_PPV_GetTraceSessionCounter;

            this.Init();
        }

        /// <summary>
        /// Allows docking on the four edges only (no floating or document area), and closing hides
        /// the window instead of disposing it.
        /// </summary>
        private void Init() {
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            HideOnClose = true;
        }

        private void PropertyPagesManager_PPV_WasModified(IProjectDocument sender, bool wasModified) {
            MainForm.WorkspaceExplorerView.OnProjectModified(sender.ProjectNode, sender.ParentProject, wasModified);
        }

        /// <summary>
        /// The preliminary tests category becomes an info event, the postmortem category a warning,
        /// and any other category an error.
        /// </summary>
        private void PropertyPagesManager_PPV_MessageThrown(IProjectDocument sender, ProjectNode projectNode, string category, string msg) {
            if (category == PelrezaConstants.PRELIMINARI_TESTS_NAME) {
                MainForm.MessageView.AddEvent(category, EventType.E_ProjectConfiguration_Info, projectNode, null, msg);
            } else if (category == PelrezaConstants.POSTMORTEM_TERST_NAME) {
                MainForm.MessageView.AddEvent(category, EventType.E_ProjectConfiguration_Warning, projectNode, null, msg);
            } else {
                MainForm.MessageView.AddEvent(category, EventType.E_ProjectConfiguration_Error, projectNode, null, msg);
            }
        }

        private void PropertyPagesManager_PPV_StopRecording(IProjectDocument sender, ProjectNode projectNode) {
            this.StopRecording();
        }

        private void PropertyPagesManager_PPV_StartRecording(IProjectDocument sender, ProjectNode projectNode) {
            this.StartRecording();
        }

        /// <summary>
        /// An ArgumentException from RemoveTraceSession clears the node's active flag and is then
        /// rethrown to whoever raised the document event.
        /// </summary>
        private void PropertyPagesManager_PPV_DeactivateProject(IProjectDocument sender, ProjectNode projectNode) {
            try {
                this.RemoveTraceSession(projectNode);
            } catch (ArgumentException) {
                projectNode.IsActive = false;
                throw;
            }
        }

        private void PropertyPagesManager_PPV_ActivateProject(IProjectDocument sender, ProjectNode projectNode) {
            this.AddTraceSession(projectNode);
        }

        /// <summary>
        /// Copies getSessionCounter(projectGuid) into the out values: FirstValue to stopped,
        /// SecondValue to started, ThirdValue to stopping. A project without a session, or a view
        /// with no refreshed rows yet, gives the CounterSet defaults.
        /// </summary>
        private void PropertyPagesManager_PPV_GetTraceSessionCounter(Guid projectGuid, ref int stoppedSingleSessions, ref int startedSingleSessions, ref int stoppingSingleSessions) {
            CounterSet cnt = this.getSessionCounter(projectGuid);
            stoppedSingleSessions = cnt.FirstValue;
            startedSingleSessions = cnt.SecondValue;
            stoppingSingleSessions = cnt.ThirdValue;
        }
        #endregion
        #region event handler
        /// <summary>
        /// Shared by TextChanged, Validated and SelectedIndexChanged; the combo box is a drop-down
        /// list of numeric strings, so the value lies between 100 and 5000 ms and applies from the
        /// refresh thread's next wait.
        /// </summary>
        private void refreshRate_TextChanged(Object sender, EventArgs e) {
            _refreshRate = int.Parse(refreshRate.SelectedItem.ToString());
        }

        /// <summary>
        /// Also reached through BeginInvoke from newSession_CollectorEventOccurred; setting _timer
        /// ends the refresh thread's wait at once, so the tree is rebuilt without waiting out the
        /// interval.
        /// </summary>
        private void refreshRate_Validated(Object sender, EventArgs e) {
            int r = int.Parse(refreshRate.SelectedItem.ToString());

            bool ok = _timer.Set();
        }
        #endregion
        #region TraceSession
        /// <summary>
        /// Called on project activation. When a session already exists, another one needs
        /// multi-process rights; without them the call posts a license event and returns without
        /// creating anything.
        /// </summary>
        public void AddTraceSession(ProjectNode node) {
            if (_traceSession2ProjectNode.Count > 0) {
                if (!this.checkRightsForMultipleProcesses(node))
                    return;
            }
            string targetMachine = getTargetMachine(node);

            IProjectDocument view = TraceDocuments.GetDocument(node);

            // For a recording document, the document is shown if disabled and reset unless
            // read-only, then opened. If TryOpen fails or throws ArgumentException, activation
            // stops here without a message.
            if (view.IsRecording) {
                if (!view.IsEnabled) {
                    TraceDocuments.ShowDocument(node, this.DockPanel);
                }

                if (!view.IsReadOnly) {
                    view.Reset();
                }

                try {
                    bool ok = view.TryOpen(false);
                    if (!ok)
                        throw new ArgumentException();
                } catch (ArgumentException) {
                    return;
                }
            }
            MainForm.MessageView.AddAction(ActionType.A_Activate_Project, node, null, null);

            // Each project gets its own thread to build and watch its session, so AddTraceSession
            // returns before the session is in the maps.
            Thread worker = new Thread(this.workerThreadTraceSession);
            worker.Name = "SpeedTrace Client: Thread for trace session '" + node.DisplayName;
            worker.Start(node);

            // Root rows are supplied by myTree_GetChildren from _dataCache, not enumerated from
            // this dictionary.
            myTree.DataSource = _traceSession2ProjectNode;
        }

        /// <summary>
        /// Posts a license event against the given node, which may be null, every time the check
        /// fails.
        /// </summary>
        private bool checkRightsForMultipleProcesses(ProjectNode node) {
            if (!MainForm.Instance.HasMultiprocessesTraceRights()) {
                MainForm.MessageView.AddEvent(PelrezaConstants.CONFIG_ERROR_MULTIPLE_TRACE_RIGHTS_NAME, EventType.E_NoLicenseRights, node, null, "Trace of multiple processes is not licensed: WcfGenericService cannot trace!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Worker thread body, one per activated project. A failure while building the session is
        /// reported as a TS_INVALID activation failure and ends the thread before anything is
        /// registered; any later exception is reported and also ends it.
        /// </summary>
        private void workerThreadTraceSession(Object project) {

            ProjectNode projectNode = project as ProjectNode;

            try {
                string projectPath = projectNode.FullPath;

                // The session name is the project file name without its extension plus the current
                // tick count. For example "web.stp" gives "web_" followed by the tick digits, so
                // repeated activations get distinct names.
                string sessionName = Path.GetFileNameWithoutExtension(projectPath) + "_" + System.DateTime.Now.Ticks.ToString();
                string targetMachine = getTargetMachine(projectNode);

                TraceSession newSession = null;
                string exMessage = null;
                Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project prj = null;
                try {
                    prj = TraceDocuments.GetDocument(projectNode).ParentProject;
                    prj.Name = projectNode.FullPath; // the project node may have been renamed since last saved
                    newSession = new TraceSession(prj, sessionName, null, targetMachine, this.newSession_CollectorEventOccurred, null);
                } catch (Exception ex) {
                    exMessage = ex.Message ?? "";
                    NotifyTraceSessionEvent(projectNode, null, TraceState.TS_INVALID, EventType.E_Project_Activation_Failure, exMessage);
                    return;
                }

                // Both maps change under one lock, so getCopiedSessions and the collector callback
                // see the pair together; a guid that is already present is overwritten.
                lock (_traceSession2ProjectNode) {
                    _traceSession2ProjectNode[newSession] = projectNode;
                    _project2TraceSession[projectNode.ProjectConfigurationGuid] = newSession;
                }

                projectNode.IsActive = true;

                TraceState state = TraceState.TS_DETACHED;
                exMessage = null;
                NotifyTraceSessionEvent(projectNode, null, state, EventType.E_Project_Activated, exMessage);

                string website = "";
                // For an IIS Express project whose arguments name a site, posts an info message,
                // waits 5 seconds and then passes the site string to Process.Start.
                if (isIISProject(prj, ref website) && website.Length > 0) {

                    exMessage = "Start trace collection and trigger the iis request (maximum wait time is 5s)";
                    NotifyTraceSessionEvent(projectNode, null, TraceState.TS_DETACHED, EventType.E_ProjectConfiguration_Info, exMessage);

                    System.Threading.Thread.Sleep(5000);
                    Process proc = Process.Start(website);
                }

                // Waits in one-second slices, so shutdown and session disposal are noticed within
                // about a second.
                while (!isShuttingDown) {
                    if (newSession.IsDisposed)
                        break;

                    // After a saved-file signal, outputs are fetched again and again until
                    // GetTraceOutputs returns an empty list, so outputs queued while handlers ran
                    // are delivered in the same pass.
                    if (newSession.WaitForAnyTraceFileSaved(1000)) {

                        List<TraceOutput> tos = newSession.GetTraceOutputs();
                        do {

                            foreach (TraceOutput to in tos) {
                                try {
                                    TraceOutputReceivedEvent?.Invoke(projectNode, to, null);
                                } catch (Exception ex) {
                                    this.NotifyTraceSessionEventException(projectNode, null, ex);
                                }
                            }
                            tos = newSession.GetTraceOutputs();
                        }
                        while (tos.Count > 0);
                    }
                }
            } catch (Exception ex) {
                this.NotifyTraceSessionEventException(projectNode, null, ex);
            }
        }

        /// <summary>
        /// Checks the first target process of the first target computer. Its location must start
        /// with "rundll32.exe", end with "System.Web.dll,PerformDefaultAction" and contain
        /// "iisexpress.exe" in any case. A null project gives false.
        /// </summary>
        private static bool isIISProject(Project traceProject, ref string website) {
            if (null == traceProject)
                return false;

            ProjectTargetComputerTargetProcess ttp = traceProject.TargetComputer[0].TargetProcess[0];
            string path = ttp.StartCommand.Location;
            bool isIISWorkerProc = path.StartsWith("rundll32.exe") && path.EndsWith("System.Web.dll,PerformDefaultAction");
            if (!isIISWorkerProc)
                return false;

            bool processStarter = path.ToLower().Contains("iisexpress.exe");
            if (!processStarter)
                return false;

            // The site is the text after the first double quote: arguments a "site" b split into
            // "a ", "site" and " b", giving "site". With no quote, website keeps its value and the
            // method still returns true.
            string args = ttp.StartCommand.Arguments;
            string[] items = args.Split('\"');
            if (items != null && items.Length != 0) {
                if (items.Length > 1) {
                    website = items[1];
                }
            }

            return true;
        }

        /// <summary>
        /// Uses only the first target computer of the document's parent project.
        /// </summary>
        private string getTargetMachine(ProjectNode projectNode) {
            string path = projectNode.FullPath;
            IProjectDocument view = TraceDocuments.GetDocument(projectNode);
            return view.ParentProject.TargetComputer[0].Name;
        }

        /// <summary>
        /// Collector callback for one single trace session, which arrives as the sender. It looks
        /// up the owning project node under the map lock (null once the session is unregistered),
        /// reports the state and queues a tree refresh on the UI thread.
        /// </summary>
        private void newSession_CollectorEventOccurred(Object sender, TraceState e, string message) {

            SingleTraceSession singleSession = sender as SingleTraceSession;

            ProjectNode projectNode = null;
            lock (_traceSession2ProjectNode) {
                if (_traceSession2ProjectNode.ContainsKey(singleSession.TraceSession)) {
                    projectNode = _traceSession2ProjectNode[singleSession.TraceSession];
                }
            }

            if (e == TraceState.TS_INVALID) {
                // A single session without a target machine takes the machine name of its parent
                // session.
                if ((null != singleSession) && (null == singleSession.TargetMachine)) {
                    singleSession.TargetMachine = singleSession.TraceSession.MachineName;
                }

                // invalid project guid: set project as corrupt
                if (null == projectNode) {
                    // Takes the text after the marker up to the next space, semicolon or period:
                    // "... Project Guid = X; retry" yields "X". With no terminator the rest of the
                    // message is used. The marker must come after position 0, and text that is not
                    // a guid makes the Guid constructor throw.
                    string strg = "Project Guid = ";
                    int pos = message.IndexOf(strg);
                    if (pos > 0) {
                        string guidStr;
                        int guidEnd = message.IndexOfAny(new char[] { ' ', ';', '.' }, pos + strg.Length);
                        if (guidEnd > 0) {
                            int tlength = guidEnd - pos - strg.Length;
                            guidStr = message.Substring(pos + strg.Length, tlength);
                        } else
                            guidStr = message.Substring(pos + strg.Length);

                        Guid name = new Guid(guidStr);
                        MainForm.WorkspaceExplorerView.ShowError(name, message);
                    }
                }

                // An invalid state is reported as a target machine error and then handed to
                // removeTraceSession, with or without an owning node.
                NotifyTraceSessionEvent(projectNode, singleSession, e, EventType.E_TraceAgent_TargetMachine_Error, message);
                removeTraceSession(singleSession, projectNode);
            } else {
                // States without a case keep E_Update. TS_PAUSED is reported with the recording
                // event type. TS_DETACHED is rewritten to TS_DONE, so both reach
                // removeTraceSession and are reported as TS_DONE.
                EventType evt = EventType.E_Update;
                switch (e) {
                    case TraceState.TS_ATTACHED: { evt = EventType.E_Trace_Info; } break;
                    case TraceState.TS_ATTACHING: { evt = EventType.E_Process_Attached; } break;
                    case TraceState.TS_RECORDING: { evt = EventType.E_Trace_Recording; } break;
                    case TraceState.TS_STOPPED: { evt = EventType.E_Trace_Stopped; } break;
                    case TraceState.TS_STOPPING: { evt = EventType.E_Trace_Stopping; } break;
                    case TraceState.TS_STARTING: { evt = EventType.E_Trace_Waiting; } break;
                    case TraceState.TS_PAUSED: { evt = EventType.E_Trace_Recording; } break;
                    case TraceState.TS_DONE: { evt = EventType.E_Process_Detached; } break;
                    case TraceState.TS_INSTRUMENTING_DLL: { evt = EventType.E_Module_Instrumentation; } break;
                    case TraceState.TS_DETACHED: { e = TraceState.TS_DONE; evt = EventType.E_Process_Detached; } break;
                }

                if (e == TraceState.TS_DONE) {
                    removeTraceSession(singleSession, projectNode);
                }

                NotifyTraceSessionEvent(projectNode, singleSession, e, evt, message);
            }

            // BeginInvoke queues the call on the UI thread without waiting for it to run.
            base.BeginInvoke(new EventHandler(this.refreshRate_Validated), new Object[] { sender, null });   // this ends up as "updateTree()" !!!
        }

        /// <summary>
        /// Runs on each terminal state of a single session. While the parent session still lists
        /// single sessions, this one is removed from that list and nothing else happens. The maps
        /// are cleared only by a call that finds the list already empty and no pending jobs. With
        /// two single sessions, the first two calls empty the list and a third call clears the
        /// maps.
        /// </summary>
        private void removeTraceSession(SingleTraceSession session, ProjectNode projectNode) {
            if (session.TraceSession.SingleTraceSessions.Count > 0) {
                session.TraceSession.SingleTraceSessions.Remove(session);
                return;
            }

            // Pending jobs keep the session in both maps.
            if (session.TraceSession.JobQueueCount > 0)
                return;

            bool hadError = false;
            lock (_traceSession2ProjectNode) {
                bool removed = _traceSession2ProjectNode.Remove(session.TraceSession);
                if ((projectNode != null) && (!hadError))
                    removed = _project2TraceSession.Remove(projectNode.ProjectConfigurationGuid);
            }

            // A null projectNode reaches here as well; deactivateProjectNode treats it as a no-op.
            deactivateProjectNode(projectNode);
        }

        /// <summary>
        /// Clears the node's active flag and swallows every exception, so cleanup never throws to
        /// its caller.
        /// </summary>
        private static void deactivateProjectNode(ProjectNode projectNode) {
            try {
                if (null == projectNode)
                    return;
                if (null == projectNode.TraceProject) {
                    projectNode.IsActive = false;
                    return;
                }

                ProjectTargetComputerTargetProcess process = projectNode.TraceProject.TargetComputer[0].TargetProcess[0];
                projectNode.IsActive = false;
            } catch { }
        }

        /// <summary>
        /// Counts the cached rows whose session name matches this project's session. FirstValue
        /// counts "Attached". SecondValue counts Detached, Done, Stopped, Error, NotLicensed and
        /// Invalid. ThirdValue counts Waiting, Starting, Stopping, AttachingDLL, InstrumentingDLL
        /// and Recording. Other states are not counted, so rows Recording, Done and Attached give
        /// 1, 1, 1.
        /// </summary>
        private CounterSet getSessionCounter(Guid projectGuid) {
            CounterSet cnt = new CounterSet();

            if (!_project2TraceSession.ContainsKey(projectGuid))
                return cnt;

            TraceSession session = _project2TraceSession[projectGuid];

            int stoppped = 0;
            int started = 0;
            int stopping = 0;

            if (_dataCache == null)
                return cnt;
            // Locks the list instance it read; the refresh thread assigns new lists instead of
            // changing this one, so the loop sees a fixed set of rows.
            lock (_dataCache) {
                List<SingleSessionInfo> dataCache_ = _dataCache;
                foreach (SingleSessionInfo proc in dataCache_) {

                    if (proc.TraceSession.SessionName != session.SessionName)
                        continue;

                    string traceState = proc.TraceState;
                    switch (traceState) {
                        case "Detached":
                        case "Done":
                        case "Stopped":
                        case "Error":
                        case "NotLicensed":
                        case "Invalid": {
                                started++;
                            }
                            break;

                        case "Waiting":
                        case "Starting":
                        case "Stopping":
                        case "AttachingDLL":
                        case "InstrumentingDLL":
                        case "Recording": {
                                stopping++;
                            }
                            break;

                        case "Attached": {
                                stoppped++;
                            }
                            break;
                    }
                }
            }
            cnt.FirstValue = stoppped;
            cnt.SecondValue = started;
            cnt.ThirdValue = stopping;

            return cnt;
        }

        /// <summary>
        /// Counts over all cached rows: FirstValue for Done, Stopped, NotLicensed and Invalid,
        /// SecondValue for every other state, and ThirdValue keeps its default. Rows Recording,
        /// Stopped and Detached give 1 and 2.
        /// </summary>
        private CounterSet getSessionCounter() {
            CounterSet cnt = new CounterSet();

            if (_dataCache == null)
                return cnt;

            int stoppped = 0;
            int inwork = 0;
            lock (_dataCache) {
                List<SingleSessionInfo> dataCache_ = _dataCache;
                foreach (SingleSessionInfo proc in dataCache_) {
                    string traceState = proc.TraceState;
                    switch (traceState) {
                        case "Done":
                        case "Stopped":
                        case "NotLicensed":
                        case "Invalid": {
                                stoppped++;
                            }
                            break;

                        default: {
                            inwork++;
                        }
                        break;
                    }
                }
            }
            cnt.SecondValue = inwork;
            cnt.FirstValue = stoppped;

            return cnt;
        }

        /// <summary>
        /// Logs the removal and tears the session down. When the project's guid has no session, the
        /// ArgumentException is absorbed and the project's document is deactivated instead.
        /// </summary>
        internal void RemoveTraceSession(ProjectNode projectNode) {
            string targetMachine = getTargetMachine(projectNode);
            string msg = "Removing TraceSession for ProjectNode '" + projectNode.DisplayName + "' and target machine '" + targetMachine + "'";
            MainForm.MessageView.Messaging("Session initialization", msg);

            try {
                Guid guid = projectNode.ProjectConfigurationGuid;
                this.removeTraceSessionCore(guid);
            } catch (ArgumentException) {
                IProjectDocument view = TraceDocuments.GetDocument(projectNode);
                if (view != null) view.Deactivate(false);
            }
        }

        /// <summary>
        /// Runs under the map lock. It stops recording (errors ignored) and detaches, then
        /// deactivates the node, reports the deactivation and deactivates the document. It disposes
        /// the session and drops both map entries only when the job queue is empty; otherwise both
        /// entries stay. A guid without a session throws ArgumentException.
        /// </summary>
        private void removeTraceSessionCore(System.Guid guid) {

            bool hadError = false;
            lock (_traceSession2ProjectNode) {

                if (_project2TraceSession.ContainsKey(guid)) {

                    TraceSession tSession = _project2TraceSession[guid];
                    try { tSession.StopRecording(); } catch { }
                    try {

                        tSession.Detach();
                        if (_traceSession2ProjectNode.ContainsKey(tSession) && (!hadError)) {
                            ProjectNode projectNode = _traceSession2ProjectNode[tSession];

                            deactivateProjectNode(projectNode);

                            string ee = "ProjectNode \"" + projectNode.DisplayName + "\" deactivated (machine '" + tSession.MachineName + "')";
                            TraceState stt = TraceState.TS_DONE;
                            NotifyTraceSessionEvent(projectNode, null, stt, EventType.E_Project_Deactivated, ee);

                            IProjectDocument view = TraceDocuments.GetDocument(projectNode);
                            if (view != null) {
                                view.Deactivate(false);
                            }
                        }

                        hadError = tSession.JobQueueCount > 0;
                        if (!hadError)
                            tSession.Dispose();
                    } catch (ArgumentException) {
                        throw;
                    } catch (Exception ex) {
                        // Other exceptions are reported against the session's node, and the method
                        // carries on to the removal check.
                        this.NotifyTraceSessionEventException(_traceSession2ProjectNode[tSession], null, ex);
                    }

                    if (!hadError) {
                        _traceSession2ProjectNode.Remove(tSession);
                        bool removed = _project2TraceSession.Remove(guid);
                    }
                } else {
                    throw new ArgumentException("There is no TraceSession for project");
                }
            }
        }

        /// <summary>
        /// Reports any exception as TS_INVALID with E_UnknownError and the exception message.
        /// </summary>
        private void NotifyTraceSessionEventException(ProjectNode projectNode, SingleTraceSession session, Exception ex) {
            this.NotifyTraceSessionEvent(projectNode, session, TraceState.TS_INVALID, EventType.E_UnknownError, ex.Message);
        }

        /// <summary>
        /// The all-session counter is computed only when there is a subscriber, and is attached to
        /// every event.
        /// </summary>
        private void NotifyTraceSessionEvent(ProjectNode projectNode, SingleTraceSession session, TraceState state, EventType eventType, string msg) {

            if (TraceSessionEvent != null) {
                CounterSet cnt = this.getSessionCounter();
                TraceSessionEvent(projectNode, session, state, eventType, msg, cnt);
            }
        }
        #endregion
        #region Filter
        /// <summary>
        /// Supplies root rows only; deeper rows get no children, and a null cache leaves the
        /// children unset. Each cached row passes through the text filter. From the second row on,
        /// multi-process rights are checked for every row, so without them at most two rows are
        /// considered and one license event is posted per request.
        /// </summary>
        private void myTree_GetChildren(object sender, GetChildrenEventArgs e) {
            if (e.Row.Level > 0)
                return;

            List<SingleSessionInfo> filteredData_ = new List<SingleSessionInfo>();
            if (_dataCache == null)
                return;

            lock (_dataCache) {
                List<SingleSessionInfo> infos = _dataCache;
                int counter = 0;
                foreach (SingleSessionInfo info in infos) {
                    if (isNodeVisible(_filter, info)) {
                        filteredData_.Add(info);
                    }
                    counter++;
                    if (counter > 1) {
                        if (!this.checkRightsForMultipleProcesses(null))
                            break;
                    }
                }
                e.Children = filteredData_;
            }
        }

        /// <summary>
        /// Fills one cell from the row's SingleSessionInfo, chosen by column name. Rows holding
        /// other items, unknown columns and any exception leave the cell unset. getFormattedString
        /// also calls this with a detached row.
        /// </summary>
        private void myTree_GetCellData(object sender, GetCellDataEventArgs e) {
            try {
                SingleSessionInfo singleSessionInfo = e.Row.Item as SingleSessionInfo;
                if (null == singleSessionInfo)
                    return;

                switch (e.Column.Name) {
                    case "columnDeltaCPUTime":
                        e.CellData.Value = singleSessionInfo.DeltaCPUTime;
                        break;

                    case "columnPrivPrivBytes":
                        e.CellData.Value = singleSessionInfo.PrivPrivateBytes;
                        break;

                    case "columnPID":
                        e.CellData.Value = singleSessionInfo.PID;
                        break;

                    case "columnPlatform":
                        e.CellData.Value = singleSessionInfo.Platform;
                        break;

                    case "columnProcessName":
                        e.CellData.Value = singleSessionInfo.ProcessName;
                        break;

                    case "columnProcessStartArguments":
                        e.CellData.Value = singleSessionInfo.ProcessStartArguments;
                        break;

                    case "columnTraceState":
                        e.CellData.Value = singleSessionInfo.TraceState;
                        break;

                    case "columnTargetMachine":
                        if (null != singleSessionInfo.TraceSession) {
                            e.CellData.Value = singleSessionInfo.TraceSession.MachineName;
                        }
                        break;

                    case "columnCurrentTraceFileName":
                        e.CellData.Value = singleSessionInfo.CurrentTraceFileName;
                        break;
                }
            } catch {
            }
        }
        #endregion
        /// <summary>
        /// Each pass waits for the interval or a signal on _timer and takes a snapshot of the
        /// sessions. It gathers their rows except "Invalid" ones, replaces _dataCache, updates the
        /// tree on the UI thread once the tree exists, and raises an E_Update event. A session that
        /// throws is reported against its node and skipped; any other failure drops only that pass.
        /// </summary>
        private void _refreshTimer_Tick(Object sender) {

            while (!isShuttingDown) {
                _timer.WaitOne(_refreshRate, false);
                if (isShuttingDown) {
                    break;
                } else {
                    try {
                        List<TraceSession> sessions = getCopiedSessions();

                        List<SingleSessionInfo> filteredData_ = new List<SingleSessionInfo>();
                        foreach (TraceSession session in sessions) {
                            try {
                                string info = session.GetSessionInfo();
                                List<SingleSessionInfo> textLines = SessionInfoConverter.GetSessionInfoList(info, session);
                                foreach (SingleSessionInfo singleInfo in textLines) {
                                    SingleSessionInfo st = singleInfo;
                                    if (st.TraceState != "Invalid") {
                                        filteredData_.Add(st);
                                    }
                                }
                            } catch (Exception ex) {
                                NotifyTraceSessionEventException(_traceSession2ProjectNode[session], null, ex);
                            }
                        }
                        _dataCache = filteredData_;

                        if (myTree.Created) {
                            // Invoke blocks this thread until updateTree has run on the UI thread.
                            object ret = myTree.Invoke(new EventHandler(this.updateTree));
                        }

                        NotifyTraceSessionEvent(null, null, TraceState.TS_DETACHED, EventType.E_Update, null);
                    } catch { }
                }
            }
        }

        /// <summary>
        /// Redraws the rows from the new cache and asks the documents to refresh their statistics.
        /// </summary>
        private void updateTree(Object sender, System.EventArgs e) {
            myTree.UpdateRows();
            TraceDocuments.RefreshStatistics();
        }

        private void updateTreeData(Object sender, System.EventArgs e) {
            myTree.UpdateRowData();
        }

        /// <summary>
        /// Enter applies the filter with a null sender, so the root's children are collapsed too.
        /// </summary>
        private void toolStripTextBoxFilter_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                toolStripButtonApplyFilter_Click(null, null);
            }
        }

        /// <summary>
        /// Setting the property also writes the text box; when the text changes, its TextChanged
        /// handler rebuilds _filter in the pipe form, replacing the raw value stored here.
        /// </summary>
        public string Filter {
            get { return _filter; }

            set {
                _filter = value;
                this.toolStripTextBoxFilter.Text = value;
            }
        }

        /// <summary>
        /// Rebuilds _filter on every keystroke. If more than 250 ms have passed since the last
        /// apply, the filter applies at once. Otherwise a new 250 ms timer starts, and each such
        /// timer keeps ticking until it manages to apply.
        /// </summary>
        private void toolStrip_filter_TextChanged(object sender, EventArgs e) {
            _filter = "|";

            _filter = _filter + this.toolStripTextBoxFilter.Text.Trim().ToLower() + "|";

            TimeSpan ts = (DateTime.Now - myLastUpdate);
            if (ts.TotalMilliseconds > 250) {
                toolStripButtonApplyFilter_Click(null, null);
                myLastUpdate = System.DateTime.Now;
                return;
            }

            System.Windows.Forms.Timer filterTimer = new System.Windows.Forms.Timer();
            filterTimer.Interval = 250;
            filterTimer.Tick += new EventHandler(this.t1_Tick);
            filterTimer.Start();
        }

        /// <summary>
        /// Applies only while the cursor is the arrow, which toolStripButtonApplyFilter_Click
        /// restores when it finishes, then stops the timer that ticked.
        /// </summary>
        private void t1_Tick(object sender, EventArgs e) {
            if (this.Cursor == Cursors.Arrow) {
                this.toolStripButtonApplyFilter_Click(null, null);
                myLastUpdate = DateTime.Now;
                System.Windows.Forms.Timer timer = sender as System.Windows.Forms.Timer;
                if (null != timer)
                    timer.Stop();
            }
        }

        /// <summary>
        /// Refreshes the tree rows against the current _filter. A null sender (Enter key or typing)
        /// also collapses the root's children, and the cursor goes back to the arrow even on
        /// failure.
        /// </summary>
        private void toolStripButtonApplyFilter_Click(object sender, EventArgs e) {
            try {
                this.Cursor = Cursors.WaitCursor;

                myTree.UpdateRows();

                string text = toolStripTextBoxFilter.Text.Trim();
                if (text.Length == 0) {
                    text = null;
                }

                if (null == sender) {
                    myTree.RootRow.CollapseChildren(true);
                }

                this.Cursor = Cursors.Arrow;
            } catch {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Lower-cases the row's text from getFormattedString and leaves the match decision to
        /// PathHelper.IsStringInFilter.
        /// </summary>
        private bool isNodeVisible(string filter, SingleSessionInfo info) {
            string formattedInfo = this.getFormattedString(info);
            formattedInfo = formattedInfo.ToLower();

            return PathHelper.IsStringInFilter(filter, formattedInfo);
        }

        /// <summary>
        /// Builds a row's searchable text as Caption=value per active column that has a value,
        /// using myTree_GetCellData on a row bound to a throwaway tree; a PID of 42 yields
        /// "PID=42". On failure, whatever text was built so far is returned.
        /// </summary>
        private string getFormattedString(SingleSessionInfo info) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            try {
                VirtualTree dummyTree = new VirtualTree();
                RowEx dummyRow = new RowEx(dummyTree, info);

                VirtualTree t = this.myTree;
                for (int i = 0; i < t.Columns.Count; i++) {
                    Column col = t.Columns[i];
                    if (col.Active) {
                        CellData data = new CellData(col);
                        this.myTree_GetCellData(dummyRow, new GetCellDataEventArgs(dummyRow, col, data));
                        if (data.Value != null) {
                            sb.Append(col.Caption).Append("=");
                            sb.AppendFormat(data.Format, data.Value);
                        }
                        if (i < t.Columns.Count - 1)
                            sb.Append(Environment.NewLine);
                    }
                }

                dummyTree.Dispose();
                dummyTree = null;
                dummyRow = null;
            } catch {
            }

            return sb.ToString();
        }


        #region TraceSessionsCntxt
        /// <summary>
        /// Starts recording for each selected row's process id; a row whose PID does not parse, or
        /// whose call throws, is skipped silently.
        /// </summary>
        private void startToolStripMenuItem_Click(object sender, EventArgs e) {

            MainForm.MessageView.AddAction(ActionType.A_Start_Recording_Trace, null, null, null);

            foreach (SingleSessionInfo item in myTree.SelectedItems) {
                try {
                    int pid = int.Parse(item.PID);
                    item.TraceSession.StartRecording(pid);
                } catch { }
            }
        }

        /// <summary>
        /// Uses the same per-row pattern as start, stopping recording for each selected process.
        /// </summary>
        private void stopToolStripMenuItem_Click(object sender, EventArgs e) {

            MainForm.MessageView.AddAction(ActionType.A_Stop_Recording_Trace, null, null, null);

            foreach (SingleSessionInfo item in myTree.SelectedItems) {
                try {
                    int pid = int.Parse(item.PID);
                    item.TraceSession.StopRecording(pid);
                } catch { }
            }

        }

        /// <summary>
        /// Detaches each selected process by its PID, skipping rows that fail.
        /// </summary>
        private void detachToolStripMenuItem_Click(object sender, EventArgs e) {

            MainForm.MessageView.AddAction(ActionType.A_Detach_from_Process, null, null, null);

            foreach (SingleSessionInfo item in myTree.SelectedItems) {
                try {
                    int pid = int.Parse(item.PID);
                    item.TraceSession.Detach(pid);
                } catch { }
            }
        }

        /// <summary>
        /// Passes each selected row's current trace file name to Process.Start; failures are
        /// ignored.
        /// </summary>
        private void toolStripMenuItemOpenTrace_Click(object sender, EventArgs e) {
            foreach (SingleSessionInfo item in myTree.SelectedItems) {
                try {
                    ProcessStartInfo si = new ProcessStartInfo(item.CurrentTraceFileName);
                    Process proc = Process.Start(si);
                } catch { }
            }
        }


        /// <summary>
        /// For one selected row, the state decides: Waiting, Recording and AttachingDLL enable
        /// stop; Done, Stopped and Error enable start and open trace; other states enable neither.
        /// Several rows enable start, stop and detach without checking states. With no selection,
        /// the open trace item keeps its earlier setting.
        /// </summary>
        private void contextMenuStripSingleSession_Opening(object sender, CancelEventArgs e) {
            if (myTree.SelectedItems.Count == 0) {
                this.startToolStripMenuItem.Enabled = false;
                this.stopToolStripMenuItem.Enabled = false;
                this.detachToolStripMenuItem.Enabled = false;
            } else if (myTree.SelectedItems.Count == 1) {
                this.detachToolStripMenuItem.Enabled = true;

                SingleSessionInfo info = myTree.SelectedItem as SingleSessionInfo;
                if (null != info) {
                    switch (info.TraceState) {
                        case "Waiting":
                        case "Recording":
                        case "AttachingDLL": {
                                this.stopToolStripMenuItem.Enabled = true;
                                this.startToolStripMenuItem.Enabled = false;
                                this.toolStripMenuItemOpenTrace.Enabled = false;
                            }
                            break;

                        case "Done":
                        case "Stopped":
                        case "Error": {
                                this.stopToolStripMenuItem.Enabled = false;
                                this.startToolStripMenuItem.Enabled = true;
                                this.toolStripMenuItemOpenTrace.Enabled = true;
                            }
                            break;

                        default: {
                                this.stopToolStripMenuItem.Enabled = false;
                                this.startToolStripMenuItem.Enabled = false;
                                this.toolStripMenuItemOpenTrace.Enabled = false;
                            }
                            break;
                    }
                } else {
                    this.stopToolStripMenuItem.Enabled = false;
                    this.startToolStripMenuItem.Enabled = false;
                    this.detachToolStripMenuItem.Enabled = false;
                    this.toolStripMenuItemOpenTrace.Enabled = false;
                }
            } else {
                this.startToolStripMenuItem.Enabled = true;
                this.stopToolStripMenuItem.Enabled = true;
                this.detachToolStripMenuItem.Enabled = true;
                this.toolStripMenuItemOpenTrace.Enabled = false;
            }
        }

        #endregion

        #region StartStopRecording
        /// <summary>
        /// Starts recording on every registered session. A session removed after the snapshot makes
        /// the node lookup throw and is skipped, as is any session whose start fails.
        /// </summary>
        internal void StartRecording() {

            List<TraceSession> sessions = this.getCopiedSessions();
            foreach (TraceSession session in sessions) {
                try {
                    ProjectNode node = _traceSession2ProjectNode[session];
                    session.StartRecording();
                } catch { }
            }
        }

        internal void StopRecording() {
            List<TraceSession> sessions = this.getCopiedSessions();
            foreach (TraceSession session in sessions) {
                try {
                    ProjectNode node = _traceSession2ProjectNode[session];
                    session.StopRecording();
                } catch { }
            }
        }

        /// <summary>
        /// Acts only on the project's own session; a project without one is ignored and no action
        /// is logged.
        /// </summary>
        internal void StartRecording(ProjectNode projectNode) {
            TraceSession session = this.getTraceSession(projectNode.ProjectConfigurationGuid);
            if (null == session)
                return;

            MainForm.MessageView.AddAction(ActionType.A_Start_Recording_Trace, projectNode, null, null);
            session.StartRecording();
        }

        internal void StopRecording(ProjectNode projectNode) {
            TraceSession session = this.getTraceSession(projectNode.ProjectConfigurationGuid);
            if (null == session)
                return;

            MainForm.MessageView.AddAction(ActionType.A_Stop_Recording_Trace, projectNode, null, null);
            session.StopRecording();
        }
        #endregion

        /// <summary>
        /// The flag stops the refresh and worker loops, and setting _timer ends the refresh
        /// thread's wait at once instead of after up to one interval.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            base.OnClosing(e);

            _refreshTimer = null;

            isShuttingDown = true;
            _timer.Set();
        }

        /// <summary>
        /// Returns null when the guid has no session; reads the map without taking its lock.
        /// </summary>
        private TraceSession getTraceSession(System.Guid guid) {
            TraceSession session = null;
            if (_project2TraceSession.ContainsKey(guid))
                session = _project2TraceSession[guid];

            return session;
        }

        /// <summary>
        /// Copies the keys under the map lock, so callers can iterate while worker and collector
        /// threads add or remove sessions.
        /// </summary>
        private List<TraceSession> getCopiedSessions() {
            List<TraceSession> sessions = new List<TraceSession>();
            lock (_traceSession2ProjectNode) {
                foreach (TraceSession session in _traceSession2ProjectNode.Keys) {
                    sessions.Add(session);
                }
            }
            return sessions;
        }

        /// <summary>
        /// Stops and detaches every session, ignoring each failed call; the entries stay in the
        /// maps and nothing is disposed.
        /// </summary>
        internal void TerminateSessions() {

            List<TraceSession> sessions = this.getCopiedSessions();
            List<SingleSessionInfo> filteredData_ = new List<SingleSessionInfo>();

            foreach (TraceSession session in sessions) {
                try { session.StopRecording(); } catch { }
                try { session.Detach(); } catch { }
            }
        }
        #region Designer controls

        #region Disposing
        // overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing) {
            // Only the designer components are disposed here; the refresh thread and the sessions
            // are left alone.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Designer layout of the tree, the filter and refresh rate tool strips and the context
        /// menu; each column's Name must match a case in myTree_GetCellData for its cells to be
        /// filled.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceSessionsView));
            this.myTree = new FilterableTree();
            this.columnTargetMachine = new Infralution.Controls.VirtualTree.Column();
            this.columnProcessName = new Infralution.Controls.VirtualTree.Column();
            this.columnPlatform = new Infralution.Controls.VirtualTree.Column();
            this.columnPID = new Infralution.Controls.VirtualTree.Column();
            this.columnProcessStartArguments = new Infralution.Controls.VirtualTree.Column();
            this.columnTraceState = new Infralution.Controls.VirtualTree.Column();
            this.columnDeltaCPUTime = new Infralution.Controls.VirtualTree.Column();
            this.columnCurrentTraceFileName = new Infralution.Controls.VirtualTree.Column();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxFilter = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonApplyFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.refreshRate = new System.Windows.Forms.ToolStripComboBox();
            this.contextMenuStripSingleSession = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.detachToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemOpenTrace = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.myTree)).BeginInit();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.contextMenuStripSingleSession.SuspendLayout();
            this.SuspendLayout();
            //
            // myTree
            //
            this.myTree.AllowAutoScrollMainColumn = false;
            this.myTree.CustomGetCellData = null;
            this.myTree.ColumnCustomizeFormTitle = "Customize Columns";
            this.myTree.Columns.Add(this.columnTargetMachine);
            this.myTree.Columns.Add(this.columnProcessName);
            this.myTree.Columns.Add(this.columnPlatform);
            this.myTree.Columns.Add(this.columnPID);
            this.myTree.Columns.Add(this.columnProcessStartArguments);
            this.myTree.Columns.Add(this.columnTraceState);
            this.myTree.Columns.Add(this.columnDeltaCPUTime);
            this.myTree.Columns.Add(this.columnCurrentTraceFileName);
            this.myTree.ContextMenuResetToDefaultsEnabled = true;
            this.myTree.HighlightStyle = null;
            this.myTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myTree.EnableIndentIndication = true;
            this.myTree.ExpandOnDoubleClick = false;
            this.myTree.HighlightText = null;
            this.myTree.IsHighlightingActive = true;
            this.myTree.KeepSelection = true;
            this.myTree.Location = new System.Drawing.Point(6, 6);
            this.myTree.MinimumFilterLength = 0;
            this.myTree.Name = "myTree";
            this.myTree.RowEvenStyleBackup = null;
            this.myTree.RowOddStyleBackup = null;
            this.myTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.myTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.myTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.myTree.AutoFitColumns = false;
            this.myTree.Size = new System.Drawing.Size(629, 308);
            this.myTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2007;
            this.myTree.TabIndex = 0;
            this.myTree.UseHierachicSelection = false;
            //
            // columnTargetMachine
            //
            this.columnTargetMachine.Caption = "Target Machine";
            this.columnTargetMachine.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnTargetMachine.Name = "columnTargetMachine";
            //
            // columnProcessName
            //
            this.columnProcessName.Caption = "Process Name";
            this.columnProcessName.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnProcessName.Name = "columnProcessName";
            //
            // columnPlatform
            //
            this.columnPlatform.Caption = "Platform";
            this.columnPlatform.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnPlatform.Name = "columnPlatform";
            //
            // columnPID
            //
            this.columnPID.Caption = "PID";
            this.columnPID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnPID.Name = "columnPID";
            this.columnPID.Width = 50;
            //
            // columnProcessStartArguments
            //
            this.columnProcessStartArguments.Caption = "Process Start Arguments";
            this.columnProcessStartArguments.Name = "columnProcessStartArguments";
            this.columnProcessStartArguments.Width = 200;
            //
            // columnTraceState
            //
            this.columnTraceState.Caption = "Trace State";
            this.columnTraceState.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnTraceState.Name = "columnTraceState";
            //
            // columnDeltaCPUTime
            //
            this.columnDeltaCPUTime.Caption = "Delta CPU Time";
            this.columnDeltaCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnDeltaCPUTime.Image = ((System.Drawing.Image)(resources.GetObject("columnDeltaCPUTime.Image")));
            this.columnDeltaCPUTime.Name = "columnDeltaCPUTime";
            this.columnDeltaCPUTime.Pinned = true;
            //
            // columnCurrentTraceFileName
            //
            this.columnCurrentTraceFileName.Caption = "Current Trace File";
            this.columnCurrentTraceFileName.Name = "columnCurrentTraceFileName";
            this.columnCurrentTraceFileName.Width = 300;
            //
            // toolStripContainer1
            //
            this.toolStripContainer1.ContentPanel.Controls.Add(this.myTree);
            this.toolStripContainer1.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(641, 320);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(641, 345);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip2);
            //
            // toolStrip1
            //
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripLabel1,
                this.toolStripTextBoxFilter,
                this.toolStripButtonApplyFilter});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(213, 25);
            this.toolStrip1.TabIndex = 2;
            //
            // toolStripLabel1
            //
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel1.Text = "Filter";
            //
            // toolStripTextBoxFilter
            //
            this.toolStripTextBoxFilter.Name = "toolStripTextBoxFilter";
            this.toolStripTextBoxFilter.Size = new System.Drawing.Size(140, 25);
            this.toolStripTextBoxFilter.ToolTipText = "Filter";
            this.toolStripTextBoxFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBoxFilter_KeyDown);
            this.toolStripTextBoxFilter.TextChanged += new System.EventHandler(this.toolStrip_filter_TextChanged);
            //
            // toolStripButtonApplyFilter
            //
            this.toolStripButtonApplyFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonApplyFilter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonApplyFilter.Image")));
            this.toolStripButtonApplyFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonApplyFilter.Name = "toolStripButtonApplyFilter";
            this.toolStripButtonApplyFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonApplyFilter.Text = "Apply filter";
            this.toolStripButtonApplyFilter.Click += new System.EventHandler(this.toolStripButtonApplyFilter_Click);
            //
            // toolStrip2
            //
            this.toolStrip2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripLabel2,
                this.refreshRate});
            this.toolStrip2.Location = new System.Drawing.Point(224, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(191, 25);
            this.toolStrip2.TabIndex = 3;
            //
            // toolStripLabel2
            //
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(102, 22);
            this.toolStripLabel2.Text = "Refresh rate [ms]:";
            //
            // refreshRate
            //
            this.refreshRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.refreshRate.DropDownWidth = 40;
            this.refreshRate.Items.AddRange(new object[] {
                "100",
                "250",
                "500",
                "1000",
                "2000",
                "5000"});
            this.refreshRate.Name = "refreshRate";
            this.refreshRate.Size = new System.Drawing.Size(75, 25);
            this.refreshRate.Validated += new System.EventHandler(this.refreshRate_Validated);
            //
            // contextMenuStripSingleSession
            //
            this.contextMenuStripSingleSession.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.startToolStripMenuItem,
                this.stopToolStripMenuItem,
                this.toolStripMenuItem1,
                this.detachToolStripMenuItem,
                this.toolStripSeparator1,
                this.toolStripMenuItemOpenTrace});
            this.contextMenuStripSingleSession.Name = "contextMenuStripSingleSession";
            this.contextMenuStripSingleSession.Size = new System.Drawing.Size(136, 104);
            this.contextMenuStripSingleSession.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripSingleSession_Opening);
            //
            // startToolStripMenuItem
            //
            this.startToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("startToolStripMenuItem.Image")));
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.startToolStripMenuItem.Text = "Start";
            this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
            //
            // stopToolStripMenuItem
            //
            this.stopToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("stopToolStripMenuItem.Image")));
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.stopToolStripMenuItem.Text = "Stop";
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            //
            // toolStripMenuItem1
            //
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(132, 6);
            //
            // detachToolStripMenuItem
            //
            this.detachToolStripMenuItem.Name = "detachToolStripMenuItem";
            this.detachToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.detachToolStripMenuItem.Text = "Detach";
            this.detachToolStripMenuItem.Click += new System.EventHandler(this.detachToolStripMenuItem_Click);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(132, 6);
            //
            // toolStripMenuItemOpenTrace
            //
            this.toolStripMenuItemOpenTrace.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemOpenTrace.Image")));
            this.toolStripMenuItemOpenTrace.Name = "toolStripMenuItemOpenTrace";
            this.toolStripMenuItemOpenTrace.Size = new System.Drawing.Size(135, 22);
            this.toolStripMenuItemOpenTrace.Text = "Open trace";
            this.toolStripMenuItemOpenTrace.Click += new System.EventHandler(this.toolStripMenuItemOpenTrace_Click);
            //
            // TraceSessionsView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(641, 345);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TraceSessionsView";
            this.TabText = "Trace Sessions";
            this.Text = "Trace Sessions";
            ((System.ComponentModel.ISupportInitialize)(this.myTree)).EndInit();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.contextMenuStripSingleSession.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Infrastucture
        /// <summary>
        /// Root-level row bound to any item, which lets getFormattedString request cell data
        /// without adding the item to a tree.
        /// </summary>
        public class RowEx : Row {

            /// <summary>
            /// Creates a new Row instance
            /// </summary>
            /// <param name="tree">Tree that the row belongs to</param>
            /// <param name="item">Underlying item or Row being displayed</param>
            public RowEx(VirtualTree tree, object item) : base(tree, item, null, 0, 0) {
            }
        }
        #endregion
        #endregion

        System.ComponentModel.IContainer components;
        /// <summary>
        /// Tree showing the cached rows; its columns come from InitializeComponent and its
        /// callbacks and context menu from the constructor.
        /// </summary>
        private FilterableTree myTree;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private Infralution.Controls.VirtualTree.Column columnProcessName;
        private Infralution.Controls.VirtualTree.Column columnPID;
        private Infralution.Controls.VirtualTree.Column columnProcessStartArguments;
        private Infralution.Controls.VirtualTree.Column columnDeltaCPUTime;
        private Infralution.Controls.VirtualTree.Column columnTraceState;
        private Infralution.Controls.VirtualTree.Column columnTargetMachine;
        private Infralution.Controls.VirtualTree.Column columnPlatform;
        private Infralution.Controls.VirtualTree.Column columnCurrentTraceFileName;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        /// <summary>
        /// Drop-down list of refresh intervals in milliseconds, parsed by the refreshRate handlers.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox refreshRate;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        /// <summary>
        /// Filter text box; its TextChanged and KeyDown handlers decide when the filter is applied.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxFilter;
        private System.Windows.Forms.ToolStripButton toolStripButtonApplyFilter;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSingleSession;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem detachToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenTrace;
    }
}
