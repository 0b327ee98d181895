using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    /// <summary>
    /// The session's files: the data files a profiled process (or a crash dump) writes into the session's
    /// output directory under one base name (functions .drtm, locators .drtl, stack sites .drtgs, threads
    /// .drtt, managed objects .drtmo, the settings of the recording .ini), loaded into the session and its
    /// pages; a snapshot (.rttr) is those files zipped. Also the session's live state: statistics,
    /// buttons, status line.
    /// </summary>
    internal sealed partial class AnalysisControl
    {
        private const string SessionBaseName = "session";
        private AnalysisControl compareSession;
        private string symbolPath;

        /// <summary>Raised when processes were attached to the session.</summary>
        public event EventHandler AttachedJobsChanged;

        /// <summary>The snapshot named on the command line, opened when the main window shows.</summary>
        public string SnapshotToLoad { get; set; }

        /// <summary>The snapshot the session is compared with (null: none).</summary>
        public string CompareWithFileName { get; private set; }

        public RtaConnector RtaConnector => Connector;

        private string OutputDirectory => PathUtils.GetOutputDirectory(true, loadStartedAt);

        /// <summary>The symbol server's log of the session, with times in milliseconds.</summary>
        public string SymbolInfoFileContent => FormatSymbolLog(Path.Combine(OutputDirectory, SessionBaseName + ".dbghelp.log"));

        private static long StringToLong(string text) => CommonTools.StringToLong(text);

        /// <summary>The module that holds the code address (a hexadecimal text), else "".</summary>
        private string LookUpModulePathConvert(string hexAddress)
        {
            return FindModuleByAddress(StringToLong(hexAddress))?.ModulePath ?? string.Empty;
        }

        #region options, buttons, statistics

        private void ApplyOptions()
        {
            ApplyOptions(Options);
        }

        private void ApplyOptions(Options options)
        {
            if (options == null)
            {
                return;
            }
            ApplyOptionsToLabels(options);
            if (options.PresentationFont != null && toolbarPanel != null)
            {
                Font = options.PresentationFont;
            }
        }

        private void HookEventHandlers(Options options)
        {
            ApplyOptions(options);
            if (Process != null)
            {
                try
                {
                    Process.EnableRaisingEvents = true;
                    Process.Exited -= OnProcessExited;
                    Process.Exited += OnProcessExited;
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>The tool bar offers what the session's state allows.</summary>
        private void UpdateButtons()
        {
            IToolStripHost host = UiController;
            if (host == null)
            {
                return;
            }
            bool live = Process != null;
            host.RecordButton.Enabled = !live;
            host.ZoomInButton.Enabled = !live;
            host.StopButton.Enabled = live;
            host.ExportButton.Enabled = live;
            host.AttachSplitButton.Enabled = live || HasAnythingToDisplay();
            host.ZoomOutButton.Enabled = live;
        }

        private void RefreshStatus()
        {
            UpdateStatistics(onlineInfos ?? new OnlineInfos());
        }

        private void SetOnlineInfos(OnlineInfos infos)
        {
            onlineInfos = infos;
            UpdateStatistics(infos);
        }

        /// <summary>A report of the profiler's counters: the status line follows them.</summary>
        private void ProcessingOnlineInformation(OnlineInfos infos)
        {
            UpdateStatistics(infos);
            onlineInfos = infos;
            lastJobTime = DateTime.Now;
        }

        private void OnStatisticsTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            UpdateCpuTime(0L);
        }

        public void SetAttachedProcess(Process process, bool stopStatistics)
        {
            Process = process;
            if (TimelineControl != null)
            {
                TimelineControl.AttachedProcess = process;
            }
            if (stopStatistics && statisticsTimer != null)
            {
                statisticsTimer.Stop();
                statisticsTimer.Dispose();
                statisticsTimer = null;
            }
        }

        private void ShowUpdateProgressThread()
        {
            ProgressIndicator?.BeginWait(This);
            Busy = true;
        }

        private void CloseUpdateProgressShowThread()
        {
            ProgressIndicator?.EndWait(This);
            Busy = false;
        }

        private void SetSnapshotToLoadGuid(string guid)
        {
            SnapshotToLoadGuid = guid;
        }

        /// <summary>The session's marks and the pages' filters start again.</summary>
        private void ClearEvents()
        {
            UserEventMarksProvider.ClearHistory();
            ResultControl?.ClearFilters();
            TimelineControl?.ResetChart();
        }

        /// <summary>The live chart stops; what it shows stays.</summary>
        private void FinishChartingButDoNotPreserveResults()
        {
            EnableLiveButtons(false);
        }

        private void PrepareNewSession()
        {
            ResetSessionState();
            ResetTimelines();
            ClearEvents();
            zipPath = null;
            isLoaded = false;
        }

        /// <summary>A 32-bit target loads the 32-bit collector, a 64-bit one the 64-bit collector.</summary>
        private static void ConfigureBitness(ProcessStartInfo startInfo, bool targetIs32Bit)
        {
            string collector = targetIs32Bit || !Environment.Is64BitOperatingSystem ? PathUtils.GetProfilerFullPath32() : PathUtils.GetProfilerFullPath64();
            startInfo.EnvironmentVariables["COR_PROFILER_PATH"] = collector;
            startInfo.EnvironmentVariables["CORECLR_PROFILER_PATH"] = collector;
        }

        private static bool HasThreadRoot(ThreadInfo thread) => thread.ThreadPerformanceRoot != null;

        private static CallTreeNode2 GetThreadRoot(ThreadInfo thread) => thread.ThreadPerformanceRoot;

        private static bool HasChildNodes(CallTreeNode2 node) => node.Children != null && node.Children.Count > 0;

        private static long GetNodeTotal(CallTreeNode2 node) => node.CountNodes();

        /// <summary>The recording filter was changed: the profiler of the process gets the settings again.</summary>
        public void StartStopRemoteInstrumentationProfiling(object state)
        {
            if (Process != null && Connector != null)
            {
                Connector.SendConfigToTracee(Process, false);
            }
        }

        /// <summary>A process handed on from another session's job.</summary>
        public void InitializeOnDispatch(ExtendedTraceJob job)
        {
            activeTraceJob = job;
            loadStartedAt = DateTime.Now;
            PrepareNewSession();
            AttachedJobsChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region loading the session's files

        /// <summary>
        /// "Get Results": the profiled process writes its data into the session's output directory and
        /// the session loads it (switchResultView: the view of the options' application type first).
        /// </summary>
        public void Reload(bool switchResultView)
        {
            if (switchResultView && Options != null)
            {
                ApplicationTypes = Options.ApplicationTypes;
            }
            string methodsFile = Path.Combine(OutputDirectory, SessionBaseName + ".drtm");
            if (Process != null && !Process.HasExited && Connector != null)
            {
                Connector.SendCommand("getresults " + Path.Combine(OutputDirectory, SessionBaseName), Process);
            }
            if (File.Exists(methodsFile))
            {
                LoadSnapshot(methodsFile, false);
            }
        }

        /// <summary>Functions of the session: one "id (hex)&lt;tab&gt;function text" line each.</summary>
        private Dictionary<long, FunctionInfo> LoadFunctionInfos(string fileName)
        {
            Dictionary<long, FunctionInfo> functions = new Dictionary<long, FunctionInfo>();
            foreach (string line in CommonTools.ReadAllLinesShareOption(fileName, 0, 0).Split('\n'))
            {
                string[] fields = line.TrimEnd('\r').Split(new[] { '\t' }, 2);
                if (fields.Length < 2)
                {
                    continue;
                }
                long id = StringToLong(fields[0]);
                FunctionInfo function = new FunctionInfo(fields[1]) { FunctionId = id, ObfuscatorTool = ObfuscatorTool };
                functions[id] = function;
            }
            return functions;
        }

        /// <summary>Code locations: "locator id&lt;tab&gt;function id&lt;tab&gt;IL offset&lt;tab&gt;line" (hex).</summary>
        private Dictionary<long, LocatorInfo> LoadLocatorInfos(string fileName)
        {
            Dictionary<long, LocatorInfo> locators = new Dictionary<long, LocatorInfo>();
            foreach (string line in CommonTools.ReadAllLinesShareOption(fileName, 0, 0).Split('\n'))
            {
                string[] fields = line.TrimEnd('\r').Split('\t');
                if (fields.Length < 3)
                {
                    continue;
                }
                long functionId = StringToLong(fields[1]);
                FunctionInfo function;
                FunctionInfoMap.TryGetValue(functionId, out function);
                locators[StringToLong(fields[0])] = new LocatorInfo(functionId, fields[2])
                {
                    FunctionInfo = function,
                    LineNumber = fields.Length > 3 ? StringToLong(fields[3]) : 0L
                };
            }
            return locators;
        }

        /// <summary>The settings the recording ran with ("key=value" lines beside the data files).</summary>
        private static Dictionary<string, string> LoadRecordingSettings(string fileName)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            if (!File.Exists(fileName))
            {
                return settings;
            }
            foreach (string line in File.ReadAllLines(fileName))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    settings[line.Substring(0, equals).Trim()] = line.Substring(equals + 1);
                }
            }
            return settings;
        }

        /// <summary>
        /// Loads the session's files that lie beside the functions file: functions, locators and stack
        /// sites, then the recording's settings (the user's view settings stay), then each page loads
        /// its own files.
        /// </summary>
        internal void LoadSnapshot(string methodsFile, bool isCompare)
        {
            if (string.IsNullOrEmpty(methodsFile))
            {
                return;
            }
            string basePath = Path.Combine(Path.GetDirectoryName(methodsFile) ?? string.Empty, Path.GetFileNameWithoutExtension(methodsFile));
            DataLoader loader = new DataLoader
            {
                Owner = this,
                CurrentName = methodsFile,
                SecondaryPath = basePath + ".drtl",
                HeapPath = basePath + ".drtgs",
                PendingCounter = new[] { 0 },
                ProgressInfo = ((IAnalysisContext)this).UpdateProgressStart("Loading session data..."),
                KeepFiles = Options?.PerformanceHideTinyMethods ?? false,
                StartTimeMs = Options?.PerformanceThresholdCycles4AvgExecTime ?? 0d,
                IsStarted = Options?.PerformanceShowRecordingOptimizationWarning ?? false,
                EndTimeMs = Options?.PerformanceThresholdOptimizationWarningPercent ?? 0d,
                LastPath = zipPath ?? methodsFile,
                IsCancelled = isCompare
            };
            loader.ProgressInfo.TotalCount = 4;
            loader.LoadInBackground(null);
            OptionsApplier applier = new OptionsApplier { settings = LoadRecordingSettings(basePath + ".ini"), loader = loader };
            if (applier.settings.Count > 0)
            {
                UiHelper.InvokeSynchronously(This, applier.ApplyOptions);
            }
            loader.ProgressInfo.End();
            int[] pending = { 0 };
            UiHelper.InvokeSynchronously(This, () => ResultControl?.SetSiteFilter(basePath, pending));
            isLoaded = true;
            HasUnsavedData = false;
            UiHelper.InvokeAsync(This, UpdateButtons);
        }

        /// <summary>Opens a snapshot: its files are unzipped into a new output directory and loaded.</summary>
        public void OpenTraceFile(string snapshotPath, string snapshotSymbolPath)
        {
            if (string.IsNullOrEmpty(snapshotPath) || !File.Exists(snapshotPath))
            {
                return;
            }
            symbolPath = snapshotSymbolPath;
            if (!string.IsNullOrEmpty(symbolPath) && File.Exists(symbolPath))
            {
                LoadObfuscationMap(symbolPath);
            }
            loadStartedAt = DateTime.Now;
            PrepareNewSession();
            zipPath = snapshotPath;
            Text = Path.GetFileNameWithoutExtension(snapshotPath);
            ExtractProgressTracker tracker = new ExtractProgressTracker
            {
                owner = this,
                archivePath = snapshotPath,
                bytesPerEntry = new Dictionary<string, long>(),
                progress = ((IAnalysisContext)this).UpdateProgressStart("Uncompressing snapshot...")
            };
            SnapshotLoader loader = new SnapshotLoader { tracker = tracker };
            ProgressIndicator?.BeginWait(This);
            ThreadPool.QueueUserWorkItem(loader.ExtractArchive);
            WaitFor(() => loader.finished || loader.extractDone && !Busy);
            zipPath = snapshotPath;
            HasUnsavedData = false;
        }

        private void WaitFor(Func<bool> done)
        {
            bool pump = !InvokeRequired;
            while (!done() && !RtaConnector.IsShuttingDown && !WasDisposed)
            {
                if (pump)
                {
                    Application.DoEvents();
                }
                Thread.Sleep(UiHelper.UISleepCheckRate);
            }
        }

        /// <summary>Compares the session with a snapshot: the pages show each value's change against it.</summary>
        public void CompareWith(string snapshotPath, string snapshotSymbolPath)
        {
            if (string.IsNullOrEmpty(snapshotPath) || !File.Exists(snapshotPath) || ResultControl == null)
            {
                return;
            }
            compareSession?.Dispose();
            compareSession = new AnalysisControl(Options?.Clone(true)) { parentView = this };
            compareSession.ApplicationTypes = ApplicationTypes;
            compareSession.OpenTraceFile(snapshotPath, snapshotSymbolPath);
            if (compareSession.ResultControl != null)
            {
                ResultControl.Synchronize(compareSession.ResultControl);
            }
            CompareWithFileName = snapshotPath;
        }

        public void DisplayCompareInfo()
        {
            if (CompareWithFileName == null)
            {
                return;
            }
            MessageBox.Show(this, "Compared with: " + CompareWithFileName + Environment.NewLine + "Snapshot: " + (zipPath ?? Text),
                "Compare Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public bool HasAnythingToDisplay()
        {
            lock (blobCache)
            {
                if (blobCache.Count > 0)
                {
                    return true;
                }
            }
            return isLoaded || (Connector?.TraceeCount ?? 0) > 0;
        }

        /// <summary>Saves the session's files as a snapshot (null: under its current name, where it has one).</summary>
        public void OnSaveDataToZip(string fileName)
        {
            string target = fileName ?? zipPath;
            if (string.IsNullOrEmpty(target))
            {
                return;
            }
            TimelineControl?.SaveUserMarks();
            exportPath = TimelineControl?.SessionFileName;
            ZipSaver saver = new ZipSaver { owner = this, zipPath = target };
            ProgressIndicator?.BeginWait(This);
            try
            {
                ThreadPool.QueueUserWorkItem(saver.SaveZip);
                WaitFor(() => saver.saveDone);
            }
            finally
            {
                ProgressIndicator?.EndWait(This);
            }
            zipPath = target;
            HasUnsavedData = false;
        }

        /// <summary>Asks to save unsaved data before the session closes; Cancel keeps it open.</summary>
        public void HandleClosing(CancelEventArgs e)
        {
            if (!HasUnsavedData)
            {
                return;
            }
            DialogResult answer = MessageBox.Show(this, "Save the session's data before closing?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            if (answer == DialogResult.Yes)
            {
                if (string.IsNullOrEmpty(zipPath))
                {
                    using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Snapshot Files | *.rttr", Title = "Save File As" })
                    {
                        if (dialog.ShowDialog(this) != DialogResult.OK)
                        {
                            e.Cancel = true;
                            return;
                        }
                        zipPath = dialog.FileName;
                    }
                }
                OnSaveDataToZip(zipPath);
            }
        }

        /// <summary>The session ends: tracing stops, the connector and the temporary files go.</summary>
        public void OnCloseFormClick()
        {
            try
            {
                StopTracing();
            }
            catch
            {
            }
            statisticsTimer?.Dispose();
            statisticsTimer = null;
            Connector?.Dispose();
            DeleteTempFiles();
            compareSession?.Dispose();
            compareSession = null;
        }

        /// <summary>Ends the waits the session shows (the window is usable again).</summary>
        public void ReleaseBlockerWindow()
        {
            ProgressIndicator?.EndWait(This);
            Busy = false;
            UseWaitCursor = false;
        }

        #endregion

        #region crash dumps

        /// <summary>
        /// Opens a crash dump: the instrumentation tool writes the dump's objects, functions, threads
        /// and stack sites as session files, which the session then loads.
        /// </summary>
        public void OpenCrashDump(string fileName)
        {
            loadStartedAt = DateTime.Now;
            PrepareNewSession();
            Text = Path.GetFileName(fileName);
            DumpFileWriter writer = new DumpFileWriter
            {
                owner = this,
                dumpId = fileName,
                outputFolder = OutputDirectory,
                fileBaseName = SessionBaseName,
                pendingCounter = new[] { 4 }
            };
            writer.ReadPlatform(null);
            if (writer.lastError != null)
            {
                throw new InvalidOperationException(writer.lastError.Message, writer.lastError);
            }
            ThreadPool.QueueUserWorkItem(writer.WriteDumpFiles);
            WaitFor(() => writer.pendingCounter[0] == 0 || writer.lastError != null);
            if (writer.lastError != null)
            {
                throw new InvalidOperationException(writer.lastError.Message, writer.lastError);
            }
            LoadSnapshot(Path.Combine(writer.outputFolder, writer.fileBaseName + ".drtm"), false);
        }

        private void SaveDumpFile(string dumpId, string sessionKey, string kind, string file)
        {
            if (!Connector.SendCommand(dumpId, ref sessionKey, "save" + kind + " \"" + dumpId + "\" \"" + file + "\"", 0, this) || !File.Exists(file))
            {
                throw new InvalidOperationException("The crash dump's " + kind + " could not be written.");
            }
            FilesToDelete.Add(file);
        }

        private void SaveDrtmoFile(string dumpId, string sessionKey, string file) => SaveDumpFile(dumpId, sessionKey, "objects", file);

        private void SaveDrtmFile(string dumpId, string sessionKey, string file) => SaveDumpFile(dumpId, sessionKey, "methods", file);

        private void SaveDrttFile(string dumpId, string sessionKey, string file) => SaveDumpFile(dumpId, sessionKey, "threads", file);

        private void SaveDrtgsFile(string dumpId, string sessionKey, string file) => SaveDumpFile(dumpId, sessionKey, "sites", file);

        /// <summary>Asks for the objects of one heap of the dump in detail; gives the dump's session key.</summary>
        private string QueryHeapDetails(string dumpId, string sessionKey, string heapName, int detailLevel)
        {
            string key = sessionKey;
            Connector?.SendCommand(dumpId, ref key, "heapdetails \"" + heapName + "\" " + detailLevel.ToString(CultureInfo.InvariantCulture), 0, this);
            return key;
        }

        #endregion

        #region the workers the partial classes hand work to

        private sealed partial class DataLoader
        {
            public AnalysisControl Owner;
            public int[] PendingCounter;
            public string CurrentName;
            public string SecondaryPath;
            public string HeapPath;
            public Dictionary<long, FunctionInfo> FunctionsById = new Dictionary<long, FunctionInfo>();
            public Dictionary<uint, SiteInfo> SitesById;
            public bool HasHeapDump;
            public bool IsBusy;
            public RtaProgressInfo ProgressInfo;
            public bool KeepFiles;
            public double StartTimeMs;
            public bool IsStarted;
            public double EndTimeMs;
            public bool IsCancelled;
            public string LastPath;
        }

        /// <summary>Moves the progress bar (on the control's thread).</summary>
        private sealed class CpuTimeUpdater
        {
            public AnalysisControl Owner;
            public int NewValue;

            internal void ApplyCpuTime()
            {
                Owner.selectedIndex = NewValue;
                Owner.lastProgressUpdate = DateTime.Now;
                if (Owner.progressBar == null)
                {
                    return;
                }
                Owner.progressBar.Visible = true;
                Owner.progressBar.Value = Math.Max(Owner.progressBar.Minimum, Math.Min(Owner.progressBar.Maximum, NewValue));
            }
        }

        /// <summary>Shows a status message (on the control's thread).</summary>
        private sealed class StatusUpdate
        {
            public AnalysisControl Owner;
            public string Message;

            internal void ReportMessage()
            {
                Owner.ShowMessage(Message);
            }
        }

        /// <summary>Writes a report of the profiler's counters into the status line (on the control's thread).</summary>
        private sealed class OnlineInfosUpdate
        {
            public AnalysisControl Owner;
            public OnlineInfos OnlineInfoSnapshot;
            public long AllocationCount;
            public long GcCount;
            public long ExceptionCount;
            public long JitCount;
            public long IoCount;
            public long SocketCount;
            public long RegistryCount;
            public long DebugCount;
            public long StackCount;
            public long ElapsedMilliseconds;
            public long LockCount;
            public double ManagedMegabytes;

            internal void RefreshStatistics()
            {
                int threads = 0;
                try
                {
                    threads = Owner.Process?.Threads.Count ?? 0;
                }
                catch
                {
                }
                Owner.UpdateStatistics(
                    "Allocations: " + AllocationCount.ToString("N0"),
                    "GCs: " + GcCount.ToString("N0"),
                    "Exceptions: " + ExceptionCount.ToString("N0"),
                    "JIT: " + JitCount.ToString("N0"),
                    "I/O: " + IoCount.ToString("N0"),
                    "Sockets: " + SocketCount.ToString("N0"),
                    "Registry: " + RegistryCount.ToString("N0"),
                    "Debug: " + DebugCount.ToString("N0"),
                    "Stacks: " + StackCount.ToString("N0"),
                    "CPU [ms]: " + ElapsedMilliseconds.ToString("N0"),
                    "Locks: " + LockCount.ToString("N0"),
                    "Threads: " + threads.ToString("N0"),
                    "Managed [MB]: " + ManagedMegabytes.ToString("N1"));
                Owner.onlineInfos = OnlineInfoSnapshot;
                Owner.lastJobTime = DateTime.Now;
            }
        }

        /// <summary>The profiled process ended: tracing stops and what it recorded is fetched.</summary>
        private sealed class ProcessExitHandler
        {
            public AnalysisControl Owner;
            public object ProcessInfo;

            internal void StopSnapshot()
            {
                Process process = ProcessInfo as Process;
                Owner.StopTracing(process);
                Owner.UserEventMarksProvider.AddEvent("Exit");
                Owner.UpdateButtons();
            }
        }

        #endregion
    }

    /// <summary>The analyzer's log of status messages (kept in memory, written to the trace listeners).</summary>
    internal sealed class StatusLog
    {
        private static readonly List<string> Lines = new List<string>();

        /// <summary>The log window where one is open (none is).</summary>
        public static StatusLog Instance { get; private set; }

        public bool Visible { get; private set; }

        public static IList<string> Messages
        {
            get
            {
                lock (Lines)
                {
                    return Lines.ToList();
                }
            }
        }

        public static void SetMessage(string message) => Write(message);

        public static void Write(string message)
        {
            lock (Lines)
            {
                Lines.Add(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + message);
            }
            Trace.WriteLine(message);
        }

        public void UpdateProgressFinished(string message, double fraction) => Write(message);
    }
}
