/*
 * Drives the analysis control's status bar, progress bar and live statistic labels, and runs the
 * lifecycle of one traced process: starting it with runtime profiling turned on, completing the
 * attach, and stopping and cleaning up. Calls that may arrive off the UI thread are moved onto it
 * through Invoke or UiHelper before any control is touched. StartAnalysis stops any earlier
 * session, registers a trace job and launches the process. OnAfterAttach resets per-session state
 * and runs CompleteAttach, which starts a 500 ms statistics timer; StopTracing and ResetSession
 * undo this. The options dialog decides which statistic labels are visible, and many failures are
 * swallowed so that UI and shutdown paths keep going.
 */
#define TRACE

using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Analysis {
    internal sealed partial class AnalysisControl : System.Windows.Forms.UserControl, IAnalysisContext, Pelreza.RuntimeAnalyzer.IProgressContext, System.ComponentModel.INotifyPropertyChanged, IAnalyzerCommands, Pelreza.RuntimeAnalyzer.IRtaConnectorClient, Pelreza.RuntimeAnalyzer.IRtaConnectorClientBase, IRefreshable {
        /// <summary>
        /// Makes the toolbar and progress bar visible before showing any text. An empty or null
        /// text hides the ETA label instead of leaving an empty label visible.
        /// </summary>
        private void SetStatusText(string text) {
            if (!progressBar.Visible) {
                if (!toolbarPanel.Visible) {
                    toolbarPanel.Visible = true;
                }
                progressBar.Visible = true;
            }
            if (string.IsNullOrEmpty(text)) {
                progressEtaLabel.Visible = false;
            }
            else {
                progressEtaLabel.Visible = true;
            }
            // Assigns only when the text differs, so repeated identical status updates leave the
            // label untouched.
            if (progressEtaLabel.Text != text) {
                progressEtaLabel.Text = text;
            }
        }

        private void ResetProgress() {
            // Re-enters itself on the UI thread; an Invoke failure, for example when the handle is
            // gone during shutdown, is ignored.
            if (this.InvokeRequired) {
                try {
                    this.Invoke(new System.Windows.Forms.MethodInvoker(ResetProgress));
                }
                catch {
                }
            }
            else {
                totalCount++;
                // An empty string hides the ETA label through SetStatusText.
                SetStatusText(string.Empty);
                totalCount = 0;
                progressBar.Value = 0;
                RestartBusyTimer();
            }
        }

        /// <summary>
        /// Clamps progress to 0..1 and converts it to a whole percent, e.g. 0.537 becomes 53. The
        /// update is dropped when that percent equals selectedIndex and is non-zero.
        /// </summary>
        private void SetProgress(double progress) {
            CpuTimeUpdater update = new CpuTimeUpdater();
            update.Owner = this;
            if (progress < 0d) {
                progress = 0d;
            }
            if (progress > 1d) {
                progress = 1d;
            }
            update.NewValue = (int)(progress * 100d);
            if (update.NewValue == selectedIndex && update.NewValue != 0) {
                return;
            }
            // Throttles intermediate values to one per 250 ms after lastProgressUpdate. Exactly 0
            // and exactly 1 skip this check, so start and completion are always applied unless the
            // equality check above already returned.
            if ((System.DateTime.Now - lastProgressUpdate).TotalMilliseconds < 250d && progress < 1d && progress > 0d) {
                return;
            }
            System.Action action = new System.Action(update.ApplyCpuTime);
            // ApplyCpuTime runs on the UI thread and waits for completion, since CpuTimeUpdater
            // carries NewValue and Owner there.
            UiHelper.InvokeSynchronously(This, action);
        }

        private void ShowMessage(string message) {
            StatusUpdate update = new StatusUpdate();
            update.Owner = this;
            update.Message = message;
            // Off the UI thread the same StatusUpdate is replayed through ReportMessage; any
            // exception from Invoke is dropped.
            if (this.InvokeRequired) {
                try {
                    this.Invoke(new System.Windows.Forms.MethodInvoker(update.ReportMessage));
                }
                catch (System.Exception) {
                }
            }
            else {
                StatusLog.Write(update.Message);
                // The null checks let this run before the controls or the refresh timer exist.
                if (toolbarPanel != null) {
                    toolbarPanel.Visible = true;
                }
                // A running refreshTimer is stopped, disposed and cleared, then the busy timer
                // restarts, so a message replaces the periodic refresh.
                if (refreshTimer != null) {
                    refreshTimer.Stop();
                    refreshTimer.Dispose();
                    refreshTimer = null;
                    RestartBusyTimer();
                }
                if (progressEtaLabel != null) {
                    progressEtaLabel.Text = update.Message;
                }
            }
        }

        private void OnStatusChanged(object sender, System.EventArgs args) {
            // The sender carries the status text; a sender that is not a string reaches
            // JoinTraceLines as null.
            progressEtaLabel.Text = JoinTraceLines(sender as string);
        }

        /// <summary>
        /// Chooses between two UI-thread actions. When the result control's thread view already has
        /// thread items, it enters the wait state, sets Busy and runs
        /// HideProgressAndStatusForFetchingObjectGraph. Otherwise it runs
        /// ShowProgressAndStatusForFetchingObjectGraph.
        /// </summary>
        private void FinishBusy() {
            System.Action action;
            if (ResultControl != null) {
                // The null-conditional chain turns a missing view or list into null, which
                // compares as not greater than 0 and falls through to the second branch.
                if (ResultControl.ThreadView?.ThreadItems?.Count > 0) {
                    ProgressIndicator.BeginWait((System.Windows.Forms.Control)This);
                    Busy = true;
                    System.Action showGraph = new System.Action(HideProgressAndStatusForFetchingObjectGraph);
                    UiHelper.InvokeSynchronously(This, showGraph);
                    return;
                }
            }
            action = new System.Action(ShowProgressAndStatusForFetchingObjectGraph);
            UiHelper.InvokeSynchronously(This, action);
        }

        private void UpdateStatistics(Pelreza.RuntimeAnalyzer.OnlineInfos infos) {
            OnlineInfosUpdate update = new OnlineInfosUpdate();
            update.Owner = this;
            update.OnlineInfoSnapshot = infos;
            // Within 500 ms of lastJobTime a snapshot is skipped when its exception count equals
            // the one stored in onlineInfos. Because OnAfterAttach sets lastJobTime to MinValue
            // and onlineInfos to null, the first update after attach always passes.
            if ((System.DateTime.Now - lastJobTime).TotalMilliseconds < 500d) {
                if (onlineInfos != null && update.OnlineInfoSnapshot.exceptions == onlineInfos.exceptions) {
                    return;
                }
            }
            // Copies each counter out of the snapshot, so RefreshStatistics reads only the update
            // object.
            update.AllocationCount = update.OnlineInfoSnapshot.allocs;
            update.GcCount = update.OnlineInfoSnapshot.gCs;
            update.ExceptionCount = update.OnlineInfoSnapshot.exceptions;
            update.JitCount = update.OnlineInfoSnapshot.jit;
            update.IoCount = update.OnlineInfoSnapshot.io;
            update.SocketCount = update.OnlineInfoSnapshot.socket;
            update.RegistryCount = update.OnlineInfoSnapshot.registry;
            update.DebugCount = update.OnlineInfoSnapshot.debug;
            update.StackCount = update.OnlineInfoSnapshot.stacks;
            update.ElapsedMilliseconds = update.OnlineInfoSnapshot.cpuTime;
            update.LockCount = update.OnlineInfoSnapshot.locks;
            long managedBytes = 0L;
            if (Process != null) {
                // Left at 0 when no process is attached, so the label then shows 0 MB.
                managedBytes = AdminChecker.GetMemoryUsage(Process);
            }
            // Bytes to megabytes by dividing twice by 1024, e.g. 52,428,800 bytes gives 50.0.
            update.ManagedMegabytes = managedBytes / 1024d / 1024d;
            System.Action action = new System.Action(update.RefreshStatistics);
            // Posted without waiting, so the caller, which may be a timer thread, is not blocked
            // by the UI.
            UiHelper.InvokeAsync(This, action);
        }

        /// <summary>
        /// Writes preformatted strings into fixed labels, e.g. allocs to recordsLabel, gcs to
        /// progressLabel, jits to cpuLabel and locks to progressPercentLabel. ApplyOptionsToLabels
        /// toggles visibility on the same labels, so any change to this mapping must be made in
        /// both places.
        /// </summary>
        private void UpdateStatistics(string allocs, string gcs, string exceptions, string jits, string ios, string sockets, string registry, string debugs, string stacks, string cpuTime, string locks, string threads, string managedBytes) {
            // Returns while the label controls do not exist yet.
            if (jitLabel == null) {
                return;
            }
            // Only the thread and managed-memory strings are trimmed at the end before display.
            jitLabel.Text = threads.TrimEnd();
            recordsLabel.Text = allocs;
            progressLabel.Text = gcs;
            memoryLabel.Text = exceptions;
            cpuLabel.Text = jits;
            timeLabel.Text = ios;
            eventLabel.Text = sockets;
            threadLabel.Text = registry;
            samplesLabel.Text = debugs;
            gcLabel.Text = stacks;
            exceptionLabel.Text = cpuTime;
            progressPercentLabel.Text = locks;
            progressSpeedLabel.Text = managedBytes.TrimEnd();
        }

        /// <summary>
        /// Recomputes CPU figures for the attached process. isDragging acts as a reentrancy flag
        /// here: a second call while one is running returns at once, and every path clears it
        /// again.
        /// </summary>
        private void UpdateCpuTime(long elapsedTicks) {
            try {
                if (isDragging) {
                    return;
                }
                isDragging = true;
                if (Process != null) {
                    try {
                        try {
                            Process.Refresh();
                            if (Process.HasExited) {
                                return;
                            }
                            if (elapsedTicks != 0L) {
                                // elapsedTicks are TimeSpan ticks of 100 ns, so dividing by 10,000
                                // gives milliseconds, e.g. 25,000,000 ticks give 2,500 ms. A zero
                                // value keeps the previous cpuLoad.
                                cpuLoad = elapsedTicks / 10000d;
                                // isUpdatingLayout is set by ClearTrace, so the first load
                                // measured after a clear is saved once in gcLoad as a baseline.
                                if (isUpdatingLayout) {
                                    gcLoad = cpuLoad;
                                    isUpdatingLayout = false;
                                }
                            }
                            double processorTime = Process.TotalProcessorTime.TotalMilliseconds;
                            Connector.GetTargetProcessInfo(Process.Id, false);
                            double load = cpuLoad;
                            // cpuTotal is the process's total processor time minus cpuLoad. For
                            // example, 4,000 ms of processor time and a cpuLoad of 2,500 give
                            // 1,500.
                            double difference = processorTime - load;
                            cpuTotal = difference;
                            // The thread count is reduced by a fixed 3 before being stored.
                            processedCount = Process.Threads.Count - 3;
                        }
                        catch (System.Exception ex) {
                            // Errors while reading the process, such as one that exits mid-read,
                            // are only traced. The finally block still clears the reentrancy flag.
                            System.Diagnostics.Trace.WriteLine(ex.ToString());
                        }
                    }
                    finally {
                        isDragging = false;
                    }
                }
                else {
                    // Without a process and before the handle exists, Invoke would throw, so it
                    // returns early.
                    if (!this.Created) {
                        isDragging = false;
                        return;
                    }
                    try {
                        this.Invoke(new System.Windows.Forms.MethodInvoker(UpdatePerformanceTicker));
                    }
                    catch (System.Exception) {
                    }
                }
                isDragging = false;
            }
            catch {
            }
        }

        /// <summary>
        /// Setting isUpdatingLayout makes the next UpdateCpuTime record a fresh gcLoad baseline.
        /// The connector is told to clear before the local session state and timelines are reset,
        /// and the legend is hidden only when a timeline control exists.
        /// </summary>
        public void ClearTrace() {
            isUpdatingLayout = true;
            Connector?.SendClear();
            ResetSessionState();
            ResetTimelines();
            ITimelineControl timeline = TimelineControl;
            if (timeline == null) {
                return;
            }
            timeline.SetLegendVisible(false);
        }

        private void SetLabelVisible(bool visible, System.Windows.Forms.ToolStripStatusLabel label) {
            if (label == null) {
                return;
            }
            label.Visible = visible;
        }

        public void RefreshOptions() {
            // Shows the options dialog with a null sender. ApplicationTypes is then copied from
            // Options whether the dialog was accepted or not.
            OnOptionsClick(null, null);
            ApplicationTypes = Options.ApplicationTypes;
        }

        private void OnOptionsClick(object sender, System.EventArgs args) {
            // The type may be switched only when a connector exists and has no tracees, no compare
            // file is set, nothing is loaded and the control is not in use. A missing connector
            // therefore also forbids switching. This flag is written to the copy kept from the
            // last opening.
            if (activeOptions != null) {
                Pelreza.RuntimeAnalyzer.Options options = activeOptions;
                Pelreza.RuntimeAnalyzer.RtaConnector connector = Connector;
                bool noTracees;
                if (connector == null) {
                    noTracees = false;
                }
                else {
                    noTracees = connector.TraceeCount == 0;
                }
                bool canSwitchType;
                if (noTracees && (string.IsNullOrEmpty(compareFilePath) && !isLoaded)) {
                    canSwitchType = !IsInUse;
                }
                else {
                    canSwitchType = false;
                }
                options.CanSwitchType = canSwitchType;
            }
            RtaSessionContent content = (object)this.FindForm() as RtaSessionContent;
            System.Windows.Forms.DialogResult result;
            // Takes a fresh clone when there is no kept copy, when Options is dirty, or when the
            // hosting content's dock state changed since the last clone. Otherwise the kept copy
            // is shown again, so edits made in a cancelled dialog reappear.
            if (activeOptions == null || (Options.IsDirty || (object)content != null && content.DockState != dockState)) {
                activeOptions = Options.Clone(true);
                activeOptions.IsDirty = false;
                result = activeOptions.ShowDialog((System.Windows.Forms.IWin32Window)this);
                if ((object)content != null) {
                    dockState = content.DockState;
                }
            }
            else {
                result = activeOptions.ShowDialog((System.Windows.Forms.IWin32Window)this);
            }
            if (result == System.Windows.Forms.DialogResult.OK) {
                try {
                    // On OK the edited copy becomes Options and is sent to the tracee. Any send
                    // error is ignored, and the loaded flag and label visibility are still
                    // updated.
                    Options = activeOptions;
                    Connector.SendConfigToTracee(Process, false);
                }
                catch {
                }
                isLoaded = false;
                ApplyOptionsToLabels(Options);
            }
        }

        /// <summary>
        /// The view receives Options, and visibility depends on Options.ApplicationTypes, while the
        /// capture flags come from the parameter. OnOptionsClick passes Options itself, so both are
        /// the same object there.
        /// </summary>
        private void ApplyOptionsToLabels(Pelreza.RuntimeAnalyzer.Options options) {
            IAnalyzerView2 view = ResultControl;
            if (view != null) {
                view.ApplyOptions(Options);
            }
            // In System mode the records label is hidden and each other label follows its capture
            // flag, e.g. CaptureIo controls timeLabel.
            if (Options.ApplicationTypes == Pelreza.RuntimeAnalyzer.Forms.ApplicationTypes.System) {
                SetLabelVisible(false, recordsLabel);
                SetLabelVisible(options.CaptureGc, progressLabel);
                SetLabelVisible(options.CaptureLocks, progressPercentLabel);
                SetLabelVisible(options.CaptureJitInfo, cpuLabel);
                SetLabelVisible(options.CaptureIo, timeLabel);
                SetLabelVisible(options.CaptureSockets, eventLabel);
                SetLabelVisible(options.CaptureRegistry, threadLabel);
                SetLabelVisible(options.CaptureDebugOutput, samplesLabel);
                return;
            }
            // Performance and Exceptions modes hide all eight statistic labels.
            if (Options.ApplicationTypes == Pelreza.RuntimeAnalyzer.Forms.ApplicationTypes.Performance || Options.ApplicationTypes == Pelreza.RuntimeAnalyzer.Forms.ApplicationTypes.Exceptions) {
                SetLabelVisible(false, recordsLabel);
                SetLabelVisible(false, progressLabel);
                SetLabelVisible(false, progressPercentLabel);
                SetLabelVisible(false, cpuLabel);
                SetLabelVisible(false, timeLabel);
                SetLabelVisible(false, eventLabel);
                SetLabelVisible(false, threadLabel);
                SetLabelVisible(false, samplesLabel);
                return;
            }
            // Memory mode shows only the allocation and GC labels. Application types not tested
            // above leave visibility unchanged.
            if (Options.ApplicationTypes == Pelreza.RuntimeAnalyzer.Forms.ApplicationTypes.Memory) {
                SetLabelVisible(true, recordsLabel);
                SetLabelVisible(true, progressLabel);
                SetLabelVisible(false, progressPercentLabel);
                SetLabelVisible(false, cpuLabel);
                SetLabelVisible(false, timeLabel);
                SetLabelVisible(false, eventLabel);
                SetLabelVisible(false, threadLabel);
                SetLabelVisible(false, samplesLabel);
            }
        }

        private void OnControlLoad(object sender, System.EventArgs args) {
            UpdateButtons();
            // The background-services thread is started only while isFirstRun is false. Status
            // refresh runs on a thread-pool task so loading does not wait for it.
            if (!isFirstRun) {
                System.Threading.Thread serviceThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(StartBackgroundServices));
                serviceThread.Start();
                isFirstRun = false;
            }
            System.Threading.Tasks.Task.Factory.StartNew(new System.Action(RefreshStatus));
            Pelreza.Common.ControlUtilities.SetDoubleBuffered(this);
            Pelreza.Common.ControlUtilities.SetDoubleBuffered((System.Windows.Forms.Control)timelineLayout);
            // The panel and the control share the same dark blue background, RGB 43, 60, 89.
            contentPanel.BackColor = System.Drawing.Color.FromArgb(43, 60, 89);
            this.BackColor = System.Drawing.Color.FromArgb(43, 60, 89);
            SyncZoomTrackBar();
            try {
                // ApplyOptions must run on the UI thread. Errors from it and from Invoke are
                // swallowed so loading still completes.
                System.Windows.Forms.MethodInvoker applyOptions = new System.Windows.Forms.MethodInvoker(ApplyOptions);
                if (this.InvokeRequired) {
                    try {
                        this.Invoke(applyOptions);
                    }
                    catch {
                    }
                }
                else {
                    applyOptions.Invoke();
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Backed by isSynchronized. OnAfterAttach polls it to stop waiting for the control's
        /// handle during shutdown.
        /// </summary>
        public bool IsShuttingDown {
            get {
                return isSynchronized;
            }
            set {
                isSynchronized = value;
            }
        }

        private void OnHostClosing(object sender, System.EventArgs args) {
            // The connector's static shutdown flag is set before anything else, even when no
            // process is attached.
            Pelreza.RuntimeAnalyzer.RtaConnector.IsShuttingDown = true;
            if (Process == null) {
                return;
            }
            try {
                Process.CloseMainWindow();
                Reload(false);
                if (!this.InvokeRequired) {
                    // Pumps pending messages only on the UI thread, where DoEvents is valid.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch {
            }
        }

        protected override void OnSizeChanged(System.EventArgs e) {
            base.OnSizeChanged(e);
        }

        private string ApplicationToExecute {
            get {
                return TraceJobControl.ApplicationToExecute;
            }
        }

        /// <summary>
        /// Starts a new traced session. The launch parameters are stored as config entries, with
        /// the bool and int as text such as "True" and "2". The previous session is stopped and a
        /// trace job is registered before the process starts.
        /// </summary>
        public void StartAnalysis(string toExecute, string startArguments, string workingDirectory, string targetProcessName, string targetProcessArguments, bool targetIs32Bit, int numberOfProcesses) {
            Options.AddOrReplaceConfigParam("ToExecute", toExecute);
            Options.AddOrReplaceConfigParam("StartArguments", startArguments);
            Options.AddOrReplaceConfigParam("WorkingDirectory", workingDirectory);
            Options.AddOrReplaceConfigParam("TargetProcessName", targetProcessName);
            Options.AddOrReplaceConfigParam("TargetProcessArguments", targetProcessArguments);
            Options.AddOrReplaceConfigParam("TargetProcessIs32Bit", targetIs32Bit.ToString());
            Options.AddOrReplaceConfigParam("NumberOfProcesses", numberOfProcesses.ToString());
            // loadStartedAt is also the timestamp passed to GetOutputDirectory below.
            loadStartedAt = System.DateTime.Now;
            StopTracing();
            PrepareNewSession();
            UiController.StopButton.Enabled = true;
            // The job matches the target name trimmed and lowercased; when it is empty, the
            // executable's file name is used instead. For example, C:\Apps\Tool.exe gives
            // tool.exe. activeTraceJob is null when there is no connector.
            activeTraceJob = Connector?.AddTraceJob(!string.IsNullOrEmpty(targetProcessName) ? targetProcessName.Trim().ToLower() : System.IO.Path.GetFileName(ApplicationToExecute)?.Trim().ToLower(), targetProcessArguments?.ToLower(), numberOfProcesses);
            try {
                ProgressIndicator.BeginWait((System.Windows.Forms.Control)This);
                Busy = true;
                UiController.RecordButton.Enabled = UiController.ZoomInButton.Enabled = false;
                string outputDirectory = PathUtils.GetOutputDirectory(true, loadStartedAt);
                string directory = workingDirectory;
                // An empty working directory falls back to the executable's own directory.
                if (string.IsNullOrEmpty(directory)) {
                    directory = System.IO.Path.GetDirectoryName(ApplicationToExecute);
                }
                // UseShellExecute must be false for the EnvironmentVariables set below to be
                // applied to the child process.
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo() { UseShellExecute = false, FileName = ApplicationToExecute };
                if (directory != null) {
                    startInfo.WorkingDirectory = directory;
                }
                // These variables turn on CLR profiling for both .NET Framework (COR_*) and .NET
                // Core (CORECLR_*). They load the profiler whose id comes from ProfilerSetup and
                // give it the output directory through STPRUNTIME_OUTPUTDIR.
                startInfo.EnvironmentVariables["Cor_Enable_Profiling"] = "0x1";
                startInfo.EnvironmentVariables["COR_ENABLE_PROFILING"] = "1";
                startInfo.EnvironmentVariables["CORECLR_ENABLE_PROFILING"] = "1";
                startInfo.EnvironmentVariables["COR_PROFILER"] = ProfilerSetup.ProfilerGuid;
                startInfo.EnvironmentVariables["CORECLR_PROFILER"] = ProfilerSetup.ProfilerGuid;
                startInfo.EnvironmentVariables["STPRUNTIME_OUTPUTDIR"] = outputDirectory;
                startInfo.Arguments = startArguments;
                ConfigureBitness(startInfo, targetIs32Bit);
                // When the executable path contains the target name, the started process is the
                // one traced and becomes Process. An empty or null name always matches, because
                // every string contains the empty string. Otherwise the started process is not
                // kept, and the trace job registered above carries the target name.
                if (PathContainsName(ApplicationToExecute, targetProcessName)) {
                    Process process = System.Diagnostics.Process.Start(startInfo);
                    Process = process;
                }
                else {
                    System.Diagnostics.Process.Start(startInfo);
                }
            }
            catch {
                // Any launch failure stops tracing again. The finally block still ends the wait
                // state and updates the busy display.
                StopTracing();
            }
            finally {
                ProgressIndicator.EndWait((System.Windows.Forms.Control)This);
                FinishBusy();
            }
        }

        /// <summary>
        /// Compares lowercased strings, so the match ignores case.
        /// </summary>
        private static bool PathContainsName(string path, string name) {
            string s = path.ToLower();
            string p = (name ?? string.Empty).ToLower();
            return s.Contains(p);
        }

        internal void OnTraceJobAdded(Pelreza.RuntimeAnalyzer.Forms.TraceJob job) {
        }

        /// <summary>
        /// Resets per-session state and the time bases for a newly attached process. LoadTimeOffset
        /// and NowTime return to 0, and AttachTime is taken from the current time.
        /// </summary>
        public void OnAfterAttach(System.Diagnostics.Process process, bool isExternActivation) {
            DeleteTempFiles();
            IsHeapDetailsReady = false;
            activeFilter = null;
            compareFilePath = null;
            isLoaded = false;
            hoverRow = 0;
            onlineInfos = null;
            lastJobTime = System.DateTime.MinValue;
            Process = process;
            if (TimelineControl != null) {
                TimelineControl.AttachedProcess = process;
            }
            LoadTimeOffset = 0L;
            SynchroTimePair = new SyncTimePair(true);
            AttachTime = ToTicks(System.DateTime.Now);
            NowTime = 0L;
            CommonTools.Reset(null);
            // For internal activation it polls every 100 ms until the handle exists, since Invoke
            // needs one, or until shutdown begins. It then runs CompleteAttach synchronously and
            // feeds an empty OnlineInfos so the display starts from zero.
            if (!isExternActivation) {
                while (!this.Created && !IsShuttingDown) {
                    System.Threading.Thread.Sleep(100);
                }
                try {
                    this.Invoke(new System.EventHandler(CompleteAttach));
                    RefreshOnlineInfos(null, new Pelreza.RuntimeAnalyzer.OnlineInfos());
                }
                catch (System.Exception) {
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. It switches the UI into the attached state, zeroes the statistics
        /// and starts polling.
        /// </summary>
        private void CompleteAttach(object sender, System.EventArgs args) {
            TraceJobControl.DisableWaitForStartupButtons();
            ProgressIndicator.EndWait((System.Windows.Forms.Control)This);
            UpdateButtons();
            TraceJobControl.ReadOnly = true;
            UiController.RecordButton.Enabled = UiController.ZoomInButton.Enabled = true;
            ResetSessionState();
            ResetTimelines();
            UpdateStatistics(new Pelreza.RuntimeAnalyzer.OnlineInfos());
            ITimelineControl timeline = TimelineControl;
            if (timeline != null) {
                timeline.SetLegendVisible(true);
            }
            UiController.ExportButton.Enabled = true;
            if (Options.DoRestrictToOneCore) {
                // Affinity mask 1 limits the process to the first logical processor.
                Process.ProcessorAffinity = new System.IntPtr(1);
            }
            // A System.Timers.Timer raises Elapsed on a thread-pool thread, so its handler must
            // marshal before touching controls. Each call creates a new timer.
            statisticsTimer = new System.Timers.Timer() { Interval = 500d, Enabled = true };
            statisticsTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnStatisticsTimerElapsed);
            statisticsTimer.Start();
        }

        /// <summary>
        /// Process exit is raised off the UI thread. StopSnapshot runs synchronously on the UI
        /// thread, with the exiting sender passed through ProcessExitHandler.
        /// </summary>
        private void OnProcessExited(object sender, System.EventArgs args) {
            System.Action action = new System.Action(new ProcessExitHandler() { Owner = this, ProcessInfo = sender }.StopSnapshot);
            UiHelper.InvokeSynchronously(This, action);
        }

        /// <summary>
        /// Errors from StopTracing are swallowed, so the wait indicator is still ended and
        /// FinishBusy still runs.
        /// </summary>
        public void ResetSession() {
            ITimelineControl timeline = TimelineControl;
            if (timeline != null) {
                timeline.ResetChart();
            }
            ProgressIndicator?.BeginWait((System.Windows.Forms.Control)This);
            Busy = true;
            try {
                StopTracing();
            }
            catch {
            }
            try {
                ProgressIndicator?.EndWait((System.Windows.Forms.Control)This);
                FinishBusy();
            }
            catch {
            }
        }

        /// <summary>
        /// Defaults to the current Process when none is given. The whole sequence is inside one
        /// catch-all, so a failure partway through skips every later step, including temp-file
        /// cleanup.
        /// </summary>
        private void StopTracing(System.Diagnostics.Process process = null) {
            try {
                ITimelineControl timeline = TimelineControl;
                if (timeline != null) {
                    timeline.ResetChart();
                }
                SetAttachedProcess(null, true);
                cpuTotal = 0.0;
                StartBackgroundRefresh();
                if (process == null) {
                    process = Process;
                }
                if (process != null) {
                    // Removing a new delegate for the same method on the same instance detaches
                    // the handler added earlier, since delegate equality compares target and
                    // method.
                    process.Exited -= new System.EventHandler(OnProcessExited);
                }
                if (Connector != null) {
                    Connector.ProcessExited -= new System.EventHandler(OnProcessExited);
                    Connector.DetachProcess(process, true);
                }
                ProgressIndicator?.EndWait((System.Windows.Forms.Control)This);
                cpuLoad = gcLoad = cpuTotal = 0.0;
                System.Action action = new System.Action(ApplicationIdling);
                UiHelper.InvokeSynchronously(This, action);
                // Temporary files are kept while there is unsaved data.
                if (!HasUnsavedData) {
                    DeleteTempFiles();
                }
                IsHeapDetailsReady = true;
                // Resets the shared last-job time on TraceJob to MinValue.
                Pelreza.RuntimeAnalyzer.Forms.TraceJob.LastJobTime = System.DateTime.MinValue;
                ProgressIndicator?.EndWait((System.Windows.Forms.Control)This);
            }
            catch {
            }
        }

        /// <summary>
        /// Locks on FilesToDelete itself. Each file is deleted in its own try, so one failure does
        /// not stop the rest.
        /// </summary>
        private void DeleteTempFiles() {
            lock (FilesToDelete) {
                foreach (string file in FilesToDelete) {
                    try {
                        if (!isNoDelMode) {
                            System.IO.File.Delete(file);
                        }
                    }
                    catch {
                    }
                }
                // The list is cleared even when isNoDelMode kept the files, so those files are no
                // longer tracked.
                FilesToDelete.Clear();
            }
        }
    }
}
