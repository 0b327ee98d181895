/*
 * Loads a saved trace archive and prepares this control either for a new trace job or for
 * attaching to running processes. LoadTraceFile resets session and timeline state and runs the
 * archive extraction on a thread-pool thread. Meanwhile the calling thread pumps messages and
 * sleeps until a captured flag shows the extraction has ended. AddFilter and ExportReport blank
 * the launch-related configuration parameters before writing their own, then hand off to
 * CreateTraceJob or to the attach path. On that path AttachToProcess resolves a process id,
 * AttachProfilerWorker attaches on a pool thread, and HandleAttachResult updates the UI on the
 * control's thread. IsAnalysisRunning uses the same wait-and-pump pattern for a merge of thread
 * call trees, and GetSessionPaths picks the archive path and snapshot GUID for the current
 * session.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis {

  internal sealed partial class AnalysisControl : UserControl, IAnalysisContext, IProgressContext, INotifyPropertyChanged, IAnalyzerCommands, IRtaConnectorClient, IRtaConnectorClientBase, IRefreshable {

    private void LoadTraceFile(string pFileName) {
      try {
        isAutoScroll = true;
        // The extraction work item reads activeFilter, so it must be set here before the item is
        // queued.
        activeFilter = pFileName;
        compareFilePath = Path.GetFileNameWithoutExtension(pFileName);
        Text = compareFilePath;
        // FindForm gives null when the control is not hosted in an RtaSessionContent, and then the
        // full-screen step is skipped.
        RtaSessionContent helperForm = FindForm() as RtaSessionContent;
        if (helperForm != null) {
          helperForm.SetFullScreen(TimelineControl.HasData);
        }
        // Both resets run before loadStartedAt is taken, so the recorded start time does not
        // include them.
        ResetSessionState();
        ResetTimelines();
        loadStartedAt = DateTime.Now;
        IsHeapDetailsReady = true;
        // The wait indicator and Busy flag set here are cleared by FinishBusy after the wait loop.
        ProgressIndicator.BeginWait(This);
        Busy = true;
        // The returned progress id is handed to the extraction tracker so extraction progress is
        // reported against this same entry.
        var lProgressId = ((IAnalysisContext)this).UpdateProgressStart("Uncompressing snapshot...");
        // DoEvents runs only on the UI thread, letting the progress message paint before the work
        // starts.
        if (!this.InvokeRequired) {
          Application.DoEvents();
        }
        bool lUncompressReady = false;
        var lCopyResult = false;
        // lCopyResult becomes true only if the extraction returns normally. lUncompressReady is
        // set in finally, so it also becomes true when that call throws.
        ThreadPool.QueueUserWorkItem(pState => {
          try {
            new SnapshotLoader { tracker = new ExtractProgressTracker { owner = this, archivePath = activeFilter, bytesPerEntry = new Dictionary<string, long>(), progress = lProgressId } }.ExtractArchive(null);
            lCopyResult = true;
          } finally {
            lUncompressReady = true;
          }
        });

        FinishChartingButDoNotPreserveResults();
        // InvokeRequired is true off the UI thread, and the loop then skips DoEvents, which only
        // pumps the current thread's message queue.
        bool lIAmOnATimer = InvokeRequired;
        // The loop keeps waiting until the preparation has finished, whether or not it succeeded.
        while (!lUncompressReady) {
          // The loop also exits early on application shutdown or disposal without waiting for the
          // worker; FinishBusy and the finally block still run.
          if (RtaConnector.IsShuttingDown) {
            break;
          }
          if (WasDisposed) {
            break;
          }
          if (!lIAmOnATimer) {
            Application.DoEvents();
          }
          // Each pass sleeps for UiHelper.UISleepCheckRate, so that value sets how soon completion
          // is noticed.
          Thread.Sleep(UiHelper.UISleepCheckRate);
        }
        FinishBusy();
      } finally {
        // Runs even if a reset or the wait throws, so auto-scroll is switched off and progress
        // reporting ends in every case.
        isAutoScroll = false;
        ((IAnalysisContext)this).UpdateProgressEnd(null);
      }
    }

    private void ResetTimelines() {
      if (TimelineControl != null) {
        TimelineControl.SetMarksVisible(false);
      }
      ResultControl?.ExportData();
      ResultControl?.RefreshChart();
      // ResetSessionState zeroes the same three times, so calling either method leaves them at
      // zero.
      LoadTimeOffset = 0;
      AttachTime = 0;
      NowTime = 0;
    }

    /// <summary>
    /// LocatorInfoMap is given a new dictionary rather than cleared, so any code still holding the
    /// old instance keeps its entries.
    /// </summary>
    private void ResetSessionState() {
      FunctionString2FunctionInfo.Clear();
      blobCache.Clear();
      exportPath = null;
      if (isLoaded) {
        isLoaded = false;
      }
      ResultControl?.ExportData();
      cpuTotal = 0;
      processedCount = 0;
      cpuLoad = 0;
      gcLoad = 0;
      onlineInfos = null;
      // DateTime.MinValue serves as the "no job yet" value, the same one SetTraceJobUiState
      // assigns to TraceJob.LastJobTime.
      lastJobTime = DateTime.MinValue;
      LoadTimeOffset = 0;
      AttachTime = 0;
      NowTime = 0;
      snapshotToLoadGuid2 = string.Empty;
      appDataFolder = string.Empty;
      EnableLiveButtons(true);
      blobCache.Clear();
      LocatorInfoMap = new Dictionary<long, LocatorInfo>();
    }

    /// <summary>
    /// One flag drives isZoomAnimating, the result control's live mode and the timeline grid; the
    /// null-conditional calls skip any control not yet created.
    /// </summary>
    public void EnableLiveButtons(bool isEnabled) {
      isZoomAnimating = isEnabled;
      ResultControl?.SetLiveMode(isEnabled);
      TimelineControl?.SetGridVisible(isEnabled);
    }

    /// <summary>
    /// Queues ClearDumpFolder and returns without waiting for it.
    /// </summary>
    private void StartBackgroundRefresh() {
      ThreadPool.QueueUserWorkItem(ClearDumpFolder);
    }

    /// <summary>
    /// Sets up a job that waits for pWaitNumberOfProcesses instances of pToExecute. Without
    /// administrator rights it only shows a warning and changes nothing.
    /// </summary>
    public void AddFilter(string pToExecute, string pStartArguments, int pWaitNumberOfProcesses) {
      if (!AdminChecker.IsAdministrator()) {
        var iResult = MessageBox.Show(this, "You must be administrator to update the global profiling environment.", "dotNET Runtime Analyzer - Missing Admin Rights", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      // Launch and attach parameters are blanked so only the wait-for-process settings stay set
      // for this job.
      Options.AddOrReplaceConfigParam("ToExecute", string.Empty);
      Options.AddOrReplaceConfigParam("StartArguments", string.Empty);
      Options.AddOrReplaceConfigParam("WorkingDirectory", string.Empty);
      Options.AddOrReplaceConfigParam("TargetProcessName", string.Empty);
      Options.AddOrReplaceConfigParam("TargetProcessArguments", string.Empty);
      Options.AddOrReplaceConfigParam("AttachToProcessName", string.Empty);
      Options.AddOrReplaceConfigParam("WaitForProcessName", pToExecute);
      Options.AddOrReplaceConfigParam("WaitForStartArguments", pStartArguments);
      Options.AddOrReplaceConfigParam("WaitNumberOfProcesses", pWaitNumberOfProcesses.ToString());

      // The job editor stays read-only while the environment is checked; here it is unlocked again
      // only if the user declines the iisreset.
      TraceJobControl.ReadOnly = true;
      ShowUpdateProgressThread();
      try {
        if (AdminChecker.IsAdministrator()) {
          // Names containing "w3wp", in any case, are handled as IIS workers; the check uses the
          // first running w3wp process, or svchost if no w3wp is running.
          if (pToExecute.ToLower().Contains("w3wp")) {
            Process[] lWorkerProcess = Process.GetProcessesByName("w3wp");
            if (lWorkerProcess.Length == 0)
              lWorkerProcess = Process.GetProcessesByName("svchost");
            if (lWorkerProcess.Length > 0) {
              Process lProcess = lWorkerProcess[0];
              ShowMessage("Checking/updating global profiling environment...");
              // If the profiler is not yet installed in that process, the user must agree to an
              // iisreset, or the method returns without creating a job.
              bool lFirst = RtaConnector.DetermineIfProcessAlreadyHasProfilerInstalled(lProcess);
              FinishBusy();
              if (!lFirst) {
                if (MessageBox.Show(this, "iisreset must be carried out to update profiling environment. Perform iisreset?", "dotNET Runtime Analyzer - Update profiling environment", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                  ShowMessage("Performing iisreset...");
                  ProfilerSetup.PerformIISReset();
                  FinishBusy();
                } else {
                  CloseUpdateProgressShowThread();
                  TraceJobControl.ReadOnly = false;
                  return;
                }
              }
            }
          } else {
            // Any other executable gets the global profiler environment installed without a
            // prompt.
            ShowMessage("Updating global profiling environment...");
            ProfilerSetup.InstallProfilerEnvironment();
            FinishBusy();
          }
        }
      } catch {
      }

      // Also reached when the environment step threw, because that catch is empty; the snapshot
      // GUID and events are cleared before the job is added.
      SetSnapshotToLoadGuid(null);
      ClearEvents();
      CloseUpdateProgressShowThread();

      CreateTraceJob(pToExecute, pStartArguments, pWaitNumberOfProcesses);
    }

    private void CreateTraceJob(string pToExecute, string pStartArguments, int pWaitNumberOfProcesses = 1) {
      // The executable name is trimmed before the connector registers it, and the returned job
      // becomes activeTraceJob.
      activeTraceJob = Connector.AddTraceJob(pToExecute.Trim(), pStartArguments, pWaitNumberOfProcesses);
      SetTraceJobUiState();
    }

    /// <summary>
    /// Locks the job editor, disables Record and enables Open while a job is active.
    /// </summary>
    internal void SetTraceJobUiState() {
      EnableLiveButtons(true);
      TraceJob.LastJobTime = DateTime.MinValue;
      TraceJobControl.ReadOnly = true;
      UiController.RecordButton.Enabled = false;
      UiController.OpenButton.Enabled = true;
    }

    public void ExportReport(string pProcessesToAttach) {
      // With PerformanceType 2 and the Performance application type, the type drops to 1;
      // ApplicationTypes is set to None before Performance, so the last assignment is a change
      // from None.
      if (Options.PerformanceType == 2) {
        if (Options.ApplicationTypes == ApplicationTypes.Performance) {
          activeOptions = null;
          Options.PerformanceType = 1;
          ApplicationTypes = ApplicationTypes.None;
          ApplicationTypes = ApplicationTypes.Performance;
          Options.ApplicationTypes = ApplicationTypes.Performance;
        }
      }
      Options.AddOrReplaceConfigParam("ToExecute", string.Empty);
      Options.AddOrReplaceConfigParam("StartArguments", string.Empty);
      Options.AddOrReplaceConfigParam("WorkingDirectory", string.Empty);
      Options.AddOrReplaceConfigParam("TargetProcessName", string.Empty);
      Options.AddOrReplaceConfigParam("TargetProcessArguments", string.Empty);
      Options.AddOrReplaceConfigParam("AttachToProcessName", string.Empty);
      // Names are split on semicolons with empty entries dropped, so "a.exe;;b.exe" yields two
      // names.
      var lProcesses = pProcessesToAttach.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

      RtaConnectorKernel.SetProcessSelection(lProcesses.ToList());

      // Several names, or a control already in use, go through JobDispatcher; one name on an idle
      // control is attached here without a progress indicator. An empty list gives null, and
      // AttachToProcess then only clears the attach settings.
      if (lProcesses.Count() > 1 || IsInUse) {
        JobDispatcher.AttachProcesses(lProcesses.ToList());
      } else {
        Options.AddOrReplaceConfigParam("ProcessesToAttach", pProcessesToAttach);
        AttachToProcess(lProcesses.FirstOrDefault(), false);
      }
    }

    /// <summary>
    /// Stores pHost as the attach target even when it is null or empty, which then ends the call.
    /// The process is resolved on the calling thread, and the attach itself runs on a pool thread.
    /// </summary>
    private void AttachToProcess(string pHost, bool pShowProgress = true) {
      TraceJobControl.ProcessesToAttach = pHost;
      Options.AddOrReplaceConfigParam("AttachToProcessName", pHost);
      if (string.IsNullOrEmpty(pHost)) {
        return;
      }
      if (pShowProgress) {
        ProgressIndicator.BeginWait(This);
        Busy = true;
      }
      int lAttachToProcessId;
      try {
        Process lProcess = RtaConnectorKernel.GetProcess(pHost);
        lAttachToProcessId = lProcess.Id;
        // An exited process is reported and then thrown into the catch below, so the user also
        // sees the browse prompt.
        if (lProcess.HasExited) {
          var iResult = MessageBox.Show("Selected process terminated", "Invalid Process Selection", MessageBoxButtons.OK, MessageBoxIcon.Stop);
          throw new ArgumentException();
        }
      } catch {
        // The wait indicator is ended here only when this call started it.
        if (pShowProgress) {
          ProgressIndicator.EndWait(This);
        }
        var iResult = MessageBox.Show("Please browse for a valid process.", "Invalid Process Selection", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }
      ClearEvents();
      // The process id travels as the work-item state and is unboxed by AttachProfilerWorker.
      ThreadPool.QueueUserWorkItem(AttachProfilerWorker, lAttachToProcessId);
    }

    /// <summary>
    /// Records the target Process, asks the connector to attach and reports the result. An
    /// ArgumentException, as GetProcessById throws for a process that no longer runs, is swallowed;
    /// the finally still ends the wait indicator and busy state.
    /// </summary>
    private void AttachProfilerWorker(object pAttachToProcessId) {
      try {
        int lProcessId = (int)pAttachToProcessId;
        Process = Process.GetProcessById(lProcessId);
        bool lAttachProfiler = Connector.AttachProfiler(lProcessId);
        OnAttachCompleted(lAttachProfiler);
      }
      catch (ArgumentException) {
      }
      finally {
        ProgressIndicator.EndWait(This);
        FinishBusy();
      }
    }

    /// <summary>
    /// Uses Invoke to reach the control's thread when required and otherwise handles the result
    /// directly; exceptions from either path are discarded.
    /// </summary>
    private void OnAttachCompleted(bool pAttachProfiler) {
      if (Pelreza.Common.Utility.InvokeRequired(this)) {
        try {
          var lResult = this.Invoke(new EventHandler(HandleAttachResult), pAttachProfiler);
        } catch {
        }
      } else {
        try {
          HandleAttachResult(pAttachProfiler, null);
        } catch {
        }
      }
    }

    /// <summary>
    /// A failed attach detaches the process and re-enables attach controls; a successful one clears
    /// events. If the connector then has no tracees, attach controls are enabled, otherwise the
    /// user event history restarts with one "Attach" mark.
    /// </summary>
    private void HandleAttachResult(object pAttachProfiler, EventArgs e) {
      if ((bool)pAttachProfiler == false) {
        Connector?.DetachProcess(Process, false);
        EnableAllAttachOperations();
      } else {
        ClearEvents();
      }
      ProgressIndicator.EndWait(This);
      FinishBusy();
      if (Connector.TraceeCount == 0) {
        EnableAllAttachOperations();
      } else {
        UserEventMarksProvider.ClearHistory();
        UserEventMarksProvider.AddEvent("Attach");
      }
    }

    /// <summary>
    /// Returns false when no thread has a root with child nodes. Otherwise it starts
    /// ExportState.Merge into a fresh ThreadSummaryNode2 on a pool thread and returns true once
    /// waiting ends, whether IsDone was set or the 1200 polls ran out.
    /// </summary>
    public bool IsAnalysisRunning() {
      var lState = new ExportState();
      lState.View = this;
      var lThreadInfos = ResultControl?.ThreadView?.ThreadItems;
      if (lThreadInfos == null || !lThreadInfos.Any()) {
        return false;
      }

      lState.Threads = lThreadInfos.Where(HasThreadRoot).Select(GetThreadRoot).Where(HasChildNodes);
      // ItemCount is the sum of GetNodeTotal over the threads that passed the two filters.
      lState.ItemCount = lState.Threads.Sum(GetNodeTotal);

      if (!lState.Threads.Any()) {
        return false;
      }

      lState.IsDone = false;
      lState.Root = new ThreadSummaryNode2(0);
      ThreadPool.QueueUserWorkItem(lState.Merge);
      bool lIAmOnATimer = InvokeRequired;
      for (int lTry = 0; lTry < 1200; lTry++) {
        if (lState.IsDone) {
          break;
        }
        if (!lIAmOnATimer) {
          Application.DoEvents();
        }
        Thread.Sleep(UiHelper.UISleepCheckRate);
      }
      return true;
    }

    public void OpenSession2(string pSessionGuid) {
    }

    /// <returns>SnapshotFileName, SnapshotToLoadGuid</returns>
    public Tuple<string, string> GetSessionPaths() {

      // The active archive is used when its file still exists, paired with the current
      // SnapshotToLoadGuid.
      if (!String.IsNullOrEmpty(activeFilter)) {
        if (File.Exists(activeFilter)) {
          return new Tuple<string, string>(activeFilter, SnapshotToLoadGuid);
        }
      }

      // Otherwise ZipFileName under PathUtils.LocalDir is used, with its GUID read from the
      // sibling .prf project when present and left null when it is not.
      var lProjectFileName = Path.Combine(PathUtils.LocalDir, ZipFileName);
      if (!String.IsNullOrEmpty(ZipFileName) && File.Exists(lProjectFileName)) {
        string lSnapshotToLoadGuid = null;
        // The suffix test ignores case because the path is lowercased first.
        if (lProjectFileName.ToLower().EndsWith(".prf.rttr")) {
          // For "x.prf.rttr" this gives "x.prf" in the same directory as the archive.
          var lProjectFileNamePrf = Path.Combine(Path.GetDirectoryName(lProjectFileName), Path.GetFileNameWithoutExtension(lProjectFileName));
          if (File.Exists(lProjectFileNamePrf)) {
            lSnapshotToLoadGuid = Pelreza.SpeedTrace.Migration.ProjectConverter.LoadProject(lProjectFileNamePrf).GUID;
          }
        }
        
        return new Tuple<string, string>(lProjectFileName, lSnapshotToLoadGuid);
      }
      // With neither file found, both parts are null.
      return new Tuple<string, string>(null, null);
    }

  }
}
