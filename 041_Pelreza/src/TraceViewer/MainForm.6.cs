/*
 * Opens a trace file into the viewer's shared TraceData and handles the menus and dialogs around
 * that load. The open-file menu calls ShowDataFile and then ReadSymbolData. ShowDataFile sets list
 * and blackbox filters from the first target process of Program.MainOutput, checks the input
 * files, and either reads a buffered trace or rebuilds one through LoadOnTheFlyTrace. It then
 * merges the result into the context and rebuilds the inverted profile, both call trees and the
 * summaries. During the rebuild, CpuTimeSupport raises two events whose handlers ask the user
 * through modal dialogs whether to continue. OnFilterChanged compares configuration flags with
 * stored copies to choose which hotspot-filter refresh to run.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using TAControlLibrary.FilterControls;
namespace TraceViewer
{
	public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Processes the trace outputs named by the three flags, then refreshes every view.
        /// Processing comes first so the refresh shows the processed data.
        /// </summary>
        private void ReadSymbolData(
            TraceData context,
            bool rebuildProfile,
            bool rebuildTrace,
            bool rebuildSummary)
        {
            ProcessTraceOutputs(
                context,
                rebuildProfile,
                rebuildTrace,
                rebuildSummary);
            RefreshAllViews();
        }

        /// <summary>
        /// Nothing happens unless the dialog returns OK. Exceptions from ShowDataFile, such as a
        /// missing file, are not caught here and leave this handler; ReadSymbolData is then
        /// skipped.
        /// </summary>
        private void OnMenuOpenFile(object iSender, System.EventArgs iArgs)
        {
            System.Windows.Forms.OpenFileDialog openFileDlg;

            openFileDlg = new System.Windows.Forms.OpenFileDialog();
            openFileDlg.Filter = StringTable.ReadString(103039);
            openFileDlg.FileName="";
            openFileDlg.CheckPathExists= true;
            // With CheckFileExists set, the dialog only returns OK for a path that exists on disk.
            openFileDlg.CheckFileExists =true;

            if (openFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // ShowDataFile changes this FilterState object in place, and the same object is
                // handed to ReadSymbolData. Only the profile flag is set for that call.
                TraceData context = FilterState.CurrentData;
            
                ShowDataFile(
                    context,
                    openFileDlg.FileName);

                ReadSymbolData(
                    context,
                    true,
                    false,
                    false);
            }
        }

        /// <summary>
        /// Loads traceFile and merges it into context, which the caller owns and which is changed
        /// in place. Requires Program.MainOutput to have at least one target computer with at least
        /// one target process, because index 0 is read without a check.
        /// </summary>
        private void ShowDataFile(
            TraceData context,
            string traceFile)
        {
            // The summary path is the trace path plus a suffix from the string table. It is used
            // when no buffered trace is reused.
            string traceFileSummary = traceFile + 
                StringTable.ReadString(24839);
            string fileNameBufferedTrace = ResolveSpeedTraceFile(traceFile);

            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessFilter traceFilter = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].Filter;

            // The list filter is applied only when filterChanged is set and the configured list is
            // enabled.
            if (filterChanged
                && traceFilter != null && traceFilter.List.Enabled)
                ApplyListFilter(Program.MainOutput);

            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessBlackboxFilter blackboxFilter = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].BlackboxFilter;

            // BlackboxFilterList is static on FunctionDescriptor. It is reset to null unless the
            // flag is set and the list is enabled, so a list from an earlier load does not carry
            // over.
            if (blackboxFilterChanged
                && blackboxFilter != null && blackboxFilter.List.Enabled)
            {
                FunctionDescriptor.BlackboxFilterList = BuildBlackboxFilter(blackboxFilter);
            }
            else
                FunctionDescriptor.BlackboxFilterList = null;

            // The filters above are already set when these checks run. The trace file must exist,
            // and at least one of the buffered trace and the summary file must exist. If both are
            // missing, the exception names the summary path. No progress notice has been sent yet.
            if (!File.Exists(traceFile))
            {
                throw new System.IO.FileNotFoundException(
                        StringTable.ReadString(103090),
                        traceFile);
            }

            if (!File.Exists(fileNameBufferedTrace))
            {
                if (!File.Exists(traceFileSummary))
                {
                    throw new System.IO.FileNotFoundException(
                        StringTable.ReadString(103090),
                        traceFileSummary);
                }
            }

            // Stage 0 opens the progress display. The matching Completed notice is sent only when
            // loading returns without throwing.
            ProgressEventArgs busyForm = 
                new ProgressEventArgs();
            busyForm.Stage = 0d;
            busyForm.StageLabel = StringTable.ReadString(103139);
            if (progressHandler != null)
                progressHandler(this, busyForm);

            // lastOpenedFile keeps the Infos of the output just loaded.
            TraceOutput traceInput = OutputConverter.LoadOutput(traceFile);
            lastOpenedFile = traceInput.Infos;

            // The new process info becomes the session's current info right away and is registered
            // with Program together with the path and the output.
            TraceProcessInfo processInfo = TraceSession2.CurrentInfo = CreateTraceInfo(traceFile, traceInput);
            Program.RegisterOutput(traceFile, traceInput, processInfo);

            TraceData loadedContext = null;
            bool reuseBufferedTrace;
            // A buffered trace is reused only when dialogs are off, the buffered file exists and
            // ForceRun is true. For example, with ShowDialogs true the trace is always rebuilt,
            // even when a buffered file is present.
            if (!Program.ShowDialogs && File.Exists(fileNameBufferedTrace))
                reuseBufferedTrace = Program.ForceRun;
            else
                reuseBufferedTrace = false;

            if (reuseBufferedTrace)
            {
                try
                {
                    CallNode2 loadParameters =
                        new CallNode2();
                    loadParameters.ProcessInfo = processInfo;
                    loadedContext = ReadTraceData(
                        loadParameters,
                        fileNameBufferedTrace);
                    // After a successful read, the session's current info switches to the info
                    // that came back with the loaded profile.
                    TraceSession2.CurrentInfo = loadedContext.Profile.ProcessInfo;
                }
                catch
                {
                    // If reading the buffered file fails in any way, the entries are cleared and
                    // the data is rebuilt from the summary path. The finally block calls
                    // closedHandler, with null arguments, on both the success path and the
                    // fallback path.
                    processInfo.Entries.Clear();

                    loadedContext = LoadOnTheFlyTrace(
                            traceFileSummary,
                            traceInput,
                            processInfo);
                }
                finally
                {
                    if (closedHandler != null)
                        closedHandler(this, null);
                }
            }
            else
            {
                // The entries are cleared so that the rebuild starts from an empty list.
                processInfo.Entries.Clear();

                // The summary path is passed as LoadOnTheFlyTrace's traceFile argument, so the
                // intermediate and writer files it deletes and creates are named from that path.
                loadedContext = LoadOnTheFlyTrace(
                        traceFileSummary,
                        traceInput,
                        processInfo);
            }

            // A null result means the rebuild failed and the error was swallowed. The progress
            // display is closed and context is left unchanged.
            if (loadedContext == null)
            {
                if (progressHandler != null)
                    progressHandler(this, ProgressEventArgs.Completed);
                return;
            }

            TraceSession2.CurrentInfo = loadedContext.Profile.ProcessInfo;
            // Order matters here: merge, filter, copy the timers, invert, build the trees, then
            // summarize. The inverted profile and both summaries are derived from the filtered,
            // merged profile.
            context.Profile.MergeFrom(loadedContext.Profile, context.Summary, loadedContext.Summary);
            CallNode2.FilterResult filterResult = context.Profile.ApplyFilter(false);
            context.Profile.ProcessInfo.Timers = context.Profile.Timers;
            context.InvertedProfile = context.Profile.Invert();
            // The same counter is passed by ref to both BuildCallTree calls, so the inverted tree
            // starts from whatever value the normal tree leaves behind.
            int nodeIndex = 0;
            context.CallTree = context.Profile.BuildCallTree(ref nodeIndex, false);
            context.InvertedCallTree = context.InvertedProfile.BuildCallTree(ref nodeIndex, true);
            context.Summary = context.CallTree.Summarize();
            context.InvertedSummary = context.InvertedCallTree.Summarize();
            // The loaded path becomes Program.CompareFile, and only then is the Completed notice
            // sent.
            Program.CompareFile = traceFile;
            if (progressHandler != null)
                progressHandler(this, ProgressEventArgs.Completed);
        }

        /// <summary>
        /// Rebuilds TraceData from the raw entries of traceFile. Returns null if processing throws
        /// before context is assigned. If WriteTraceOutput throws after that, the assigned context
        /// is still returned. The entry buffer and the clock-time manager are released in every
        /// case.
        /// </summary>
        private TraceData LoadOnTheFlyTrace(
            string traceFile,
            TraceOutput traceInput,
            TraceProcessInfo processInfo)
        {
            DeleteIntermediateFiles(traceFile);

            // 256 is used when there is no callback API or it sets no MaxTraceStringLength.
            long maxTraceStringLength = 256L;

            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.
                ProjectTargetComputerTargetProcess
                targetProcess = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0];
            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.
                ProjectTargetComputerTargetProcessCallbackAPI
                callbackAPI = targetProcess.CallbackAPI;
            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.
                ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength
                requestedLength = (callbackAPI == null) ?
                null : callbackAPI.CallbackAPIParameters.MaxTraceStringLength;
            if (requestedLength != null)
            {
                maxTraceStringLength =
                    targetProcess.CallbackAPI.CallbackAPIParameters.MaxTraceStringLength.Value;
            }

            VirtualTraceEntryList entryBuffer = new VirtualTraceEntryList(
                traceFile,
                Program.ShowMessages,
                traceInput.TraceItems.StartHighTime,
                traceInput.TraceItems.StartThreadID,
                maxTraceStringLength);

            int compatibility = CheckVersionCompatibility(processInfo, entryBuffer);

            TraceData context = null;

            AnalysisOptions options = new AnalysisOptions();
            options.TraceProfileInfo = processInfo;
            options.TraceFileName = traceFile;

            string enabledTimerList, enabledTimerMask, enabledTimerNames;
            CpuTimeSupport tpc = new CpuTimeSupport();
            TimeFormatter.Initialize(options,
                                     tpc,
                                     out enabledTimerMask,
                                     out enabledTimerList,
                                     out enabledTimerNames);

            // Ring-buffer positions are set only for the Buffer trace kind and only when an end
            // index is recorded. Both values are divided by 4; for example, a TraceEndIndex of
            // 4000 gives a start position of 1000.
            if (targetProcess.TraceBuffer.Kind ==
                Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTraceBufferKind.Buffer)
            {
                if (traceInput.TraceItems.TraceEndIndexSpecified)
                {
                    options.RingBufferStartPosition = traceInput.TraceItems.TraceEndIndex / 4;
                    options.RingBufferEndPosition =
                        traceInput.TraceItems.RingBufferEndPosition / 4;
                }
            }

            // AggregationLevel is static, so the configured level applies to every CpuTimeSupport
            // user from this point on.
            CpuTimeSupport.AggregationLevel =
                (CpuTimeSupport.AggregationType)
                Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AggregationLevel;
            // These handlers are attached to this local tpc only. They answer by setting
            // e.userResult, which the processing code reads.
            tpc.TscEventRequired +=
                new EventHandler<FrameEventArgs>(TraceProcessionObjects_TscEvent);
            tpc.TscResultEventRequired +=
                new EventHandler<StatusEventArgs>(TraceProcessionObjects_TscResultEvent);
            try
            {
                try
                {
                    tpc.ProcessInfo = 
                        processInfo;
                    // The whole time range is processed, with no start or end cut-off and no
                    // memory filter.
                    tpc.TraceFrom = 0;
                    tpc.TraceTill = long.MaxValue;
                    tpc.UseMemoryFilter = false;

                    // The writers are static and named from traceFile plus suffixes. The GC event
                    // suffix matches one that DeleteIntermediateFiles removes, so that file is
                    // deleted before each rebuild.
                    CpuTimeSupport.CallHistoryWriter = 
                        new CallHistoryWriter(traceFile + StringTable.ReadString(101179));
                    CpuTimeSupport.SyncPointWriter = 
                        new SyncPointWriter(traceFile + StringTable.ReadString(101196));
                    CpuTimeSupport.GcEventWriter = 
                        new GcEventWriter(traceFile + StringTable.ReadString(101207));

                    // The conversion reports through progressHandler and polls IsCancelRequested
                    // to allow cancellation.
                    context = tpc.VirtualTraceEntryListToDataContext(
                        false,
                        entryBuffer, progressHandler,
                        new WasCanceledHandler(IsCancelRequested));

                    // The rebuilt data is written to a sibling path of traceFile, which is
                    // separate from the intermediate files.
                    string traceFileSummary = GetSiblingPath(traceFile);
                    WriteTraceOutput(traceFileSummary, context, traceInput);
                }
                catch (ArgumentException aex)
                {
                    // Only an ArgumentException with this parameter name shows an error and exits
                    // the application. Exit does not stop this method: cleanup still runs and it
                    // still returns. Any other exception is swallowed, and context stays null.
                    if (aex.ParamName == StringTable.ReadString(102073))
                    {
                        MessageService.ShowError(
                            StringTable.ReadString(102096),
                            StringTable.ReadString(102125));
                        Application.Exit();
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // Cleanup errors are swallowed so that they never replace the result or an earlier
                // exception. The buffer is unloaded before the clock-time manager is disposed.
                try
                {
                    entryBuffer.UnloadEntryBuffer(true);

                    tpc.ClockTimeEventManager.Dispose();
                }
                catch { };
            };
            return context;
        }

        /// <summary>
        /// Deletes leftover intermediate files before a rebuild. All errors are swallowed.
        /// </summary>
        private static void DeleteIntermediateFiles(string traceFile)
        {
            try
            {
                // With sampling or a thread limit active, existing files are kept and nothing is
                // deleted.
                if (Program.SampleRate > 0L || Program.ThreadLimit > 0L)
                    return;

                string intermediateFile1 = traceFile + StringTable.ReadString(103222);
                string intermediateFile2 = traceFile + StringTable.ReadString(103247);
                string intermediateFile3 = traceFile + StringTable.ReadString(103274);
                string intermediateFile4 = traceFile + StringTable.ReadString(103311);
                string gcEventFile = traceFile + StringTable.ReadString(101207);
                // Each delete has its own try, so a failure on one file does not stop the rest.
                // File.Delete does not throw when the file is missing.
                try
                {
                    File.Delete(intermediateFile1);
                }
                catch
                {
                }
                try
                {
                    File.Delete(intermediateFile2);
                }
                catch
                {
                }
                try
                {
                    File.Delete(intermediateFile4);
                }
                catch
                {
                }
                try
                {
                    File.Delete(intermediateFile3);
                }
                catch
                {
                }
                try
                {
                    File.Delete(gcEventFile);
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Asks the user how to proceed when CpuTimeSupport raises its TSC event. If
        /// profiler-overhead validation is disabled, it returns at once and e.userResult is left
        /// unchanged.
        /// </summary>
        private void TraceProcessionObjects_TscEvent(object sender, 
            FrameEventArgs e)
        {
            MainForm.ClosureA profilerOverheadValidationEvent =
                new MainForm.ClosureA();
            profilerOverheadValidationEvent.Owner = this;

            if (!Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.TraceProcessionEnableProfilerOverheadValidation)
                return;

            FileSizeDialog strategyWindow =
                new FileSizeDialog()
                    {
                       FileSize = e.FileSize,
                       ShowInTaskbar = true,
                       TopMost = true
                    };
            strategyWindow.BringToFront();
            strategyWindow.Count = e.Count;
            strategyWindow.MessageRaised +=
                new TopicHelpEventHandler(TcsResultWindow_FormActionInvoked_Handler);
            profilerOverheadValidationEvent.IsBusy = false;
            profilerOverheadValidationEvent.IsConfirmed = false;

            bool threadSuccess;
            // The closure's work item runs on the thread pool and sets IsConfirmed. Meanwhile this
            // UI-thread loop pumps messages once per second.
            threadSuccess = ThreadPool.QueueUserWorkItem(
                    new  WaitCallback(
                    profilerOverheadValidationEvent.TimeConsumingWorkForDialog));

            while (!profilerOverheadValidationEvent.IsConfirmed)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(1000);
                // If initialized is set while waiting, the handler returns without showing the
                // dialog, and e.userResult is left unchanged.
                if (initialized)
                    return;
            }

            System.Windows.Forms.DialogResult dr =
                strategyWindow.ShowDialog(this);

            // Ignore, OK and Cancel map to Ignore, Continue and Stop. Any other dialog result
            // leaves e.userResult unchanged.
            if (dr == System.Windows.Forms.DialogResult.Ignore)
            {
                e.userResult = FrameEventArgs.TscEventResultType.Ignore;
            }
            else if (dr == System.Windows.Forms.DialogResult.OK)
            {
                e.userResult = FrameEventArgs.TscEventResultType.Continue;
            }
            else if (dr == System.Windows.Forms.DialogResult.Cancel)
            {
                e.userResult = FrameEventArgs.TscEventResultType.Stop;
            }
        }

        /// <summary>
        /// Follows the same wait-then-ask pattern as the TSC event handler. Here there is no
        /// configuration gate, the polling interval is 100 ms, and OK maps to ContinueAnyway.
        /// </summary>
        private void TraceProcessionObjects_TscResultEvent(object sender,
            StatusEventArgs e)
        {
            MainForm.ClosureB
                tscResultValidationEvent =
                new MainForm.ClosureB();
            tscResultValidationEvent.Owner =
                this;

            ConfirmDialog tscResultReportWindow =
                new ConfirmDialog()
                    {
                        Threshold = e.Threshold
                    };

            tscResultReportWindow.MessageRaised +=
                new TopicHelpEventHandler(TcsResultWindow_FormActionInvoked_Handler);
            tscResultReportWindow.ShowInTaskbar = true;
            tscResultReportWindow.TopMost = true;

            tscResultReportWindow.BringToFront();
            // Threshold and Count come from the event, so the dialog reports the values that
            // CpuTimeSupport raised.
            tscResultReportWindow.Count = e.Count;

            tscResultValidationEvent.IsBusy = false;
            tscResultValidationEvent.IsConfirmed = false;

            bool threadSuccess;
            threadSuccess = ThreadPool.QueueUserWorkItem(
                    new WaitCallback(
                    tscResultValidationEvent.TimeConsumingWorkForDialog));

            while (!tscResultValidationEvent.IsConfirmed)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
                if (initialized)
                    return;
            }

            System.Windows.Forms.DialogResult dr =
                tscResultReportWindow.ShowDialog(this);

            if (dr == System.Windows.Forms.DialogResult.Ignore)
            {
                e.userResult = StatusEventArgs.TscResultEventResultType.Ignore;
            }
            else if (dr == System.Windows.Forms.DialogResult.OK)
            {
                e.userResult = StatusEventArgs.TscResultEventResultType.ContinueAnyway;
            }
            else if (dr == System.Windows.Forms.DialogResult.Cancel)
            {
                e.userResult = StatusEventArgs.TscResultEventResultType.Stop;
            }
        }

        private void TcsResultWindow_FormActionInvoked_Handler(object sender, string e)
        {
            // Both recognised action strings start a new analyzer copy. Any other string shows a
            // message box.
            if (e == StringTable.ReadString(6904))
            {
                StartNewAnalyzerCopy();
            }
            else if (e == StringTable.ReadString(7725))
            {
                StartNewAnalyzerCopy();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(
                    StringTable.ReadString(103332));
            }
        }

        /// <summary>
        /// Runs each time the menu opens, so menuEntry08 is enabled only while the session clock
        /// exists and has a profile lookup.
        /// </summary>
        private void OnAnalysisMenuOpening(object sender, System.EventArgs e)
        {
            if (TraceSession2.Clock != null && TraceSession2.Clock.ProfileLookup != null)
            {
                menuEntry08.Enabled = true;
            }
            else
            {
                menuEntry08.Enabled = false;
            }
        }

        private void OnCallTreeHotspotDefaultThresholdClick(object iSender, System.EventArgs iArgs)
        {
            // The dialog gets its statistics through GetRecordingFilterForDialog.
            SettingsForm dlg = new SettingsForm();
            dlg.StatisticsRequested += 
                new InclusionFilterDelegate(
                GetRecordingFilterForDialog);

            // define an initial value
            Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.HotspotDefaultThreshold = 
                        ReadOnlyItemHotList.HotListMaxSize;
            // The threshold is reset to HotListMaxSize before the dialog opens, even if the user
            // cancels. Only OK refreshes the filters, through OnFilterChanged(false).
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                OnFilterChanged(false);
            }
        }

        private InclusionFilter GetRecordingFilterForDialog(
            LicenseMode mode, InclusionExclusionType inclusionType)
        {
            // Forwards the request to summaryView's recording-filter entries.
            return summaryView.GetRecordingFilterEntries(mode, inclusionType);
        }

        /// <summary>
        /// isReloading holds the last ProfileActivateHotspotFilter value seen and isClosing holds
        /// the last ProfileShowFilteredAncestors value. Comparing them with the current
        /// configuration decides which refresh runs.
        /// </summary>
        private void OnFilterChanged(bool iInitControlsFromConfig)
        {
            bool advancedEventsAvailable = HasAdvancedEvents();
            
            // The entry is checked when no advanced events are present. ToggleLayoutViews then
            // runs with null arguments.
            this.menuEntry21.Checked =
                !advancedEventsAvailable;

            ToggleLayoutViews(null, null);

            bool userMarksAvailable = HasUserMarksOrCounters();
            
            this.menuEntry22.Checked =
                !userMarksAvailable;

            ToggleSearchResults(null, null);

            LoadMenuSettings();

            if (iInitControlsFromConfig)
            {   // remember to be able to compare later
                // Seeding the stored copies first makes both change flags false on an initial
                // load.
                this.isReloading = 
                    Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileActivateHotspotFilter;
                this.isClosing = 
                    Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileShowFilteredAncestors;
            }

            bool showAncestorsCheckedChanged =
                    (Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileShowFilteredAncestors !=
                     this.isClosing) ?
                    true : false;
            bool hotSpotFilterCheckedChanged =
                    (Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileActivateHotspotFilter !=
                     this.isReloading) ?
                    true : false;

            this.isReloading = 
                Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileActivateHotspotFilter;
            this.isClosing = 
                Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileShowFilteredAncestors;

            if (!iInitControlsFromConfig)
            {
                // A change in the hotspot setting runs the full refresh, which makes the
                // ancestors-only refresh unnecessary. For example, if only the ancestors setting
                // changes from true to false, this branch is skipped and the refresh below runs
                // instead.
                if (hotSpotFilterCheckedChanged)
                {
                    EnableTreeHotspotFiltersFromMenu(
                        Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileActivateHotspotFilter,
                        true, true, true,
                        true, true, true, true);
                    showAncestorsCheckedChanged = false;
                }
            }
            else
            {
                bool applyFiltersOnLoad =
                    Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ApplyFiltersOnLoad;
                // On an initial load the full refresh always runs, and ApplyFiltersOnLoad decides
                // whether filters are applied. Since the change flags are false here, the
                // ancestors-only refresh never runs on an initial load.
                EnableTreeHotspotFiltersFromMenu(
                    Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileActivateHotspotFilter,
                    applyFiltersOnLoad,
                    true, true,
                    true, true, true, true);
                if (applyFiltersOnLoad)
                    showAncestorsCheckedChanged = false;
            }

            if (showAncestorsCheckedChanged)
            {
                EnableTreeHotspotFiltersFromMenu(
                    Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileActivateHotspotFilter,
                    true, false, false,
                    true, true, false, false);
            }

            // A call tree view that is not ready only gets its units applied. A ready view saves
            // its settings, except on an initial load with ApplyFiltersOnLoad off. The trace view
            // re-applies its configuration in every case.
            if (!callTreeView.IsReady)
                ApplyUnitToViews();
            else if (iInitControlsFromConfig)
            {
                if (Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ApplyFiltersOnLoad)
                    callTreeView.SaveSettings();
            }
            else
            {
                callTreeView.SaveSettings();
            }
            
            traceView.ApplyTraceConfiguration();
        }
	}
}
