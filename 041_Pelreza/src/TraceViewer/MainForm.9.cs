/*
 * Loads trace output files into the viewer. For a single file it clears the previous state, loads
 * the main output and any outputs merged into it, and can compare filter settings against a
 * comparison file. It then registers each output with its lookup info and either reuses a cached
 * analysis or starts a fresh one. For several files, each one is loaded or analyzed on its own,
 * and its call tree, marks, annotations, methods and threads are merged into one TraceData. The
 * combined trees are then rebuilt and saved. The compare methods share the filterChanged and
 * blackboxFilterChanged fields and clear Program.ForceRun when settings differ, which blocks
 * cached-analysis reuse in LoadTraceFile.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.MDUtilities;
using WeifenLuo.WinFormsUI.Docking;
using System.IO;
using System.Collections.Generic;
using Pelreza.SpeedTrace.Analysis;
using Pelreza.Extern.Controls;

namespace TraceViewer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs the whole load of one trace file, from cleanup through registration to analysis, or
        /// takes one of two early exits: the single-method log window or cached analysis data.
        /// </summary>
        private void LoadTraceFile(string fileName)
        {
            // The finally block raises closedHandler on every exit, including both early returns
            // and any exception that leaves the method.
            try
            {
                // Remove the cost side files of a previously merged output
                string baseFolder = Path.GetDirectoryName(Program.InputFile);
                // This is the same path that LoadFiles later writes through SaveMergedOutput, so
                // side files left by an earlier merge are removed before anything new is loaded.
                string mergedFile = Path.Combine(baseFolder, StringTable.ReadString(103962));
                DeleteMergedFiles(mergedFile);

                if (Program.MergeFileNames != null)
                {
                    // The count includes the main input plus each merge file. For example, two
                    // merge files give 3, so the first message reads [0/3].
                    int MergeCount = 1 + Program.MergeFileNames.Length;
                    ProgressEventArgs ProgressEvent = new ProgressEventArgs() { ProgressState = (float)0.00, ProgressMessage = string.Format("Loading {0}[{1}/{2}] Please wait...", Path.GetFileName(Program.InputFile), 0, MergeCount) };
                    cancelHandler?.Invoke(this, ProgressEvent);

                }

                // Both change flags are reset here because the compare methods further down only
                // ever set them to true.
                filterChanged = false;
                blackboxFilterChanged = false;

                // we are starting a new load process, initialize the AggregationLevel that was remembered (saved in the config file)
                TraceMessageSettings.AggregationType = (CpuTimeSupport.AggregationType)SpeedTraceConfiguration.AggregationLevel;
                // Old data is cleaned up and the session is reset before any new output is
                // registered, so lookups from a previous file cannot mix with this one.
                CleanUpAll();

                TraceSession.Reset();

                // Inform listeners that the loading process has started
                ProgressEventArgs PE = new ProgressEventArgs() { ProgressState = (float)0.00, ProgressMessage = "Loading. Please wait..." };
                progressHandler?.Invoke(this, PE);

                // The returned path is only used later as the cached analysis file: its existence
                // is checked and it is read by ReadTraceData.
                string sGUID = ResolveSpeedTraceFile(fileName);
                TraceOutput loadedOutput = OutputConverter.LoadOutput(fileName);

                // Outputs merged into this file are registered under their own paths, so each has
                // its own lookup info before the main file is registered.
                if (loadedOutput.MergedOutputs != null)
                {
                    foreach (TraceOutput mo in loadedOutput.MergedOutputs)
                    {
                        TraceProcessInfo TLookup = CreateTraceInfo(mo.Path, mo);
                        Program.RegisterOutput(mo.Path, mo, TLookup);
                    }
                }
                // In comparison mode the list filters must be compared first, because
                // CompareBlackboxFilters also reacts to the filterChanged value that
                // CompareListFilters sets.
                if (Program.CompareFile != null)
                {
                    TraceOutput loadedDiffOutput = OutputConverter.LoadOutput(Program.CompareFile);
                    CompareListFilters(loadedOutput, loadedDiffOutput);
                    CompareBlackboxFilters(loadedOutput, loadedDiffOutput);
                }

                // MainOutput is set here and is read later for the startup thread id and the
                // project GUID.
                Program.MainOutput = loadedOutput;

                // A non-empty message is shown to the user and the application is asked to exit.
                string sChangeIndentMessage = Program.GetFocusTarget(null);
                if (!string.IsNullOrEmpty(sChangeIndentMessage))
                {
                    DialogResult OK = MessageService.ShowMessage(sChangeIndentMessage, "Notification");
                    Application.Exit();
                }

                // Only the first target computer and its first target process are read, as
                // everywhere else in this file.
                ProjectTargetComputerTargetProcessCallbackAPI TemporaryConfigCallAPI = loadedOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI;

                // When the output has no callback API, a new one with an empty parameter set is
                // used so the flag updates below have an object to work on.
                if (TemporaryConfigCallAPI == null)
                {
                    TemporaryConfigCallAPI = new ProjectTargetComputerTargetProcessCallbackAPI();
                    TemporaryConfigCallAPI.CallbackAPIParameters = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters();
                }
                ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters APIParamsMDC = TemporaryConfigCallAPI.CallbackAPIParameters;

                // The argument and return value flags can only be switched on here, never off.
                // Each stays true if it was already enabled or if UserTrace is enabled.
                if (loadedOutput.Project.TargetComputer[0].TargetProcess[0].Advanced.UserTrace != null)
                {
                    // Update log configuration data for Method argument and return value logging based on
                    // presence and configuration of UserTrace information in the output file.
                    APIParamsMDC.AccessArguments.Enabled = APIParamsMDC.AccessArguments.Enabled || loadedOutput.Project.TargetComputer[0].TargetProcess[0].Advanced.UserTrace.Enabled;
                    APIParamsMDC.AccessReturnValue.Enabled = APIParamsMDC.AccessReturnValue.Enabled || loadedOutput.Project.TargetComputer[0].TargetProcess[0].Advanced.UserTrace.Enabled;
                }

                // A negative version check result is passed to FormatElapsedAndExit, and its
                // return value replaces the result.
                int FileVersionCheckResult = VersionInfo.DoVersionCheck(loadedOutput);
                if (FileVersionCheckResult < 0)
                {
                    FileVersionCheckResult = FormatElapsedAndExit(FileVersionCheckResult);
                }


                // The main file is registered after its merged outputs, and its lookup becomes
                // TraceSession2.Clock, which the ByteLimit branch below reads.
                TraceProcessInfo MainFilerLookUp = CreateTraceInfo(fileName, loadedOutput);
                Program.RegisterOutput(fileName, loadedOutput, MainFilerLookUp);
                TraceSession2.Clock = MainFilerLookUp;



                PE = new ProgressEventArgs() { ProgressState = (float)0.00, ProgressMessage = "Loading global data. Please wait..." };
                progressHandler?.Invoke(this, PE);

                // A ByteLimit other than long.MaxValue is cast to uint and used as a method id.
                // For example, 42 shows the log window for method 42 with dialogs turned off, and
                // analysis is skipped.
                if (Program.ByteLimit != long.MaxValue)
                {
                    Program.ShowDialogs = false;
                    FunctionDescriptor tac = TraceSession2.Clock.ProfileLookup.GetMethod((uint)Program.ByteLimit);
                    ShowLogWindow(tac);
                    return;
                }

                // Cached data is reused only when dialogs are off, the cache file exists and
                // ForceRun is still set. Any exception while reading falls through to a full
                // analysis because the catch is empty.
                if (!Program.ShowDialogs && File.Exists(sGUID) && Program.ForceRun)
                {
                    try
                    {
                        // The CallNode2 passed in only carries the lookup info that ReadTraceData
                        // needs for this file.
                        CallNode2 loadOptions = new CallNode2() { CpuTimeInfo = MainFilerLookUp };
                        TraceData cachedData = ReadTraceData(loadOptions, sGUID);
                        Program.AnalyzedMainData = cachedData;
                        RefreshAnalysisData(cachedData, true, true, true);
                        // The startup thread id is copied from the main output after the refresh.
                        cachedData.StartupThreadId = Program.MainOutput.TraceItems.StartThreadID;
                        closedHandler?.Invoke(this, null);
                        return;
                    }
                    catch
                    { }
                }

                // This path runs when neither early exit was taken or when reading the cache
                // failed.
                StartAnalysis(fileName, loadedOutput, MainFilerLookUp);

                if (SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHint)
                {
                    InclusionFilter optimizationResult = summaryView.GetRecordingFilterEntries((LicenseMode)SpeedTraceConfiguration.RecordingFilterGenerationType, (InclusionExclusionType)SpeedTraceConfiguration.RecordingFilterInclusionExclusionType);
                    // For example, 200 qualifying methods out of 1000 give 100 * (1 - 0.2) = 80.
                    // With a total of zero the division yields NaN or negative infinity, neither
                    // of which passes the threshold test, so no dialog is shown.
                    var reducePercentage = 100d * (1d - (double)optimizationResult.QualifyingMethodsCount / (double)optimizationResult.TotalMethodsCount);

                    if (reducePercentage > (double)SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHintThreshold)
                    {
                        // Adding a recording filter can drastically reduce the overall cost: we should tell the user
                        RecordingFilterDialog recordingFilterOptimizationDialog = new RecordingFilterDialog
                        {
                            OptimizationResult = optimizationResult,
                            TraceProjectGuid = new Guid(Program.MainOutput.Project.GUID),
                        };
                        // The hint dialog is docked at the top of the main dock panel rather than
                        // shown modally.
                        recordingFilterOptimizationDialog.Show(dockPanel, DockState.DockTop);
                    }
                }
            }
            finally
            {
                closedHandler?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Side files are matched by the base name without extension plus "Cost*.dat" in the same
        /// directory. For example, out.xml matches outCost1.dat. A failed delete is ignored per
        /// file, so one locked file does not stop the others.
        /// </summary>
        private static void DeleteMergedFiles(string fileName)
        {
            var fi = new FileInfo(fileName);
            var dir = fi.DirectoryName;
            string sCacheSideCarFiles = Path.GetFileNameWithoutExtension(fileName) + "Cost" + "*.dat";
            string[] fileArray = Directory.GetFiles(dir, sCacheSideCarFiles);
            foreach (string temp in fileArray)
            {
                try
                {
                    File.Delete(temp);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Compares the list filters of both outputs in three stages: the enabled flag, then the
        /// entry count, then each entry's Value, Included and Excluded in position order. On any
        /// difference it sets filterChanged, installs the comparison output's list filter and
        /// clears ForceRun.
        /// </summary>
        private void CompareListFilters(TraceOutput curOutput, TraceOutput diffOutput)
        {
            ProjectTargetComputerTargetProcessFilter curFilter = diffOutput.Project.TargetComputer[0].TargetProcess[0].Filter;
            ProjectTargetComputerTargetProcessFilter diffFilter = curOutput.Project.TargetComputer[0].TargetProcess[0].Filter;

            if (diffFilter.List.Enabled != curFilter.List.Enabled)
            {
                filterChanged = true;
                ApplyListFilter(diffOutput);
                // we have loaded an already converted data.
                Program.ForceRun = false;
            }
            else
            {
                // Checking the lengths first keeps the pairwise loop below within the bounds of
                // both arrays.
                if (diffFilter.List.ListEntry.Length != curFilter.List.ListEntry.Length)
                {
                    filterChanged = true;
                    ApplyListFilter(diffOutput);
                    // we have loaded an already converted data.
                    Program.ForceRun = false;
                }
                else
                {
                    // Entries are compared by position, so the same entries in a different order
                    // count as a change. The loop stops at the first difference found.
                    for (int listEntryIndex = 0; listEntryIndex < diffFilter.List.ListEntry.Length; listEntryIndex++)
                    {
                        ListEntry diffListEntry = diffFilter.List.ListEntry[listEntryIndex];
                        ListEntry curListEntry = curFilter.List.ListEntry[listEntryIndex];
                        if (diffListEntry.Value != curListEntry.Value)
                        {
                            filterChanged = true;
                            break;
                        }
                        if (diffListEntry.Included != curListEntry.Included)
                        {
                            filterChanged = true;
                            break;
                        }
                        if (diffListEntry.Excluded != curListEntry.Excluded)
                        {
                            filterChanged = true;
                            break;
                        }
                    }
                    if (filterChanged)
                    {
                        Program.ForceRun = false;
                        ApplyListFilter(diffOutput);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the static list filter shared by all FunctionDescriptor instances. A list that is
        /// enabled but has no entries is treated the same as a disabled one and clears the filter
        /// to null.
        /// </summary>
        static void ApplyListFilter(TraceOutput output)
        {
            ProjectTargetComputerTargetProcessFilterList filterList = output.Project.TargetComputer[0].TargetProcess[0].Filter.List;
            if (filterList.Enabled && filterList.ListEntry.Length > 0)
            {
                FunctionDescriptor.TheListFilter = filterList.ListEntry;
            }
            else
            {
                FunctionDescriptor.TheListFilter = null;
            }
        }
        /// <summary>
        /// Reduces each output's blackbox filter to a string, or to null when it is missing or
        /// disabled. The comparison output's string is installed when the two differ or when the
        /// list filter already changed.
        /// </summary>
        private void CompareBlackboxFilters(TraceOutput curOutput, TraceOutput diffOutput)
        {
            string curFilters = null;
            string diffFilters = null;

            ProjectTargetComputerTargetProcessBlackboxFilter filter = diffOutput.Project.TargetComputer[0].TargetProcess[0].BlackboxFilter;
            if (filter != null && filter.List.Enabled)
            {
                diffFilters = BuildBlackboxFilter(filter);
            }
            else
            {
                diffFilters = null;
            }

            filter = curOutput.Project.TargetComputer[0].TargetProcess[0].BlackboxFilter;
            if (filter != null && filter.List.Enabled)
            {
                curFilters = BuildBlackboxFilter(filter);
            }
            else
            {
                curFilters = null;
            }

            // The string != operator compares contents, so two separately built but equal strings
            // count as unchanged. Two nulls are also equal.
            if (curFilters != diffFilters || filterChanged)
            {
                FunctionDescriptor.BlackBoxFilterFromCommandLine = diffFilters;
                blackboxFilterChanged = true;
                Program.ForceRun = false;
            }
        }

        /// <summary>
        /// Loads and merges several files into one TraceData, then rebuilds its derived trees and
        /// saves the result to the merged output path.
        /// </summary>
        private void LoadFiles(TraceData data, ICollection<string> fileList)
        {
            int FileCounter = 1;
            int MergeCount = 1 + fileList.Count;
            foreach (var fileName in fileList)
            {
                // The denominator is one more than the file count. For example, three files report
                // 1/4, 2/4 and 3/4, so progress never reaches 1 before Completed is sent.
                ProgressEventArgs ProgressEvent = new ProgressEventArgs() { ProgressState = (double)FileCounter / (double)MergeCount, ProgressMessage = string.Format("Loading {0}[{1}/{2}] Please wait...", Path.GetFileName(fileName), FileCounter, MergeCount) };
                cancelHandler?.Invoke(this, ProgressEvent);
                LoadSingleFile(data, fileName);
                FileCounter++;
            }
            cancelHandler?.Invoke(this, ProgressEventArgs.Completed);

            // The filter is applied to the merged call tree before the callee tree and the
            // aggregated trees are built from it.
            CallNode2.FilterResult filterResult = data.CallTree.ApplyFilter(false);
            data.CallTree.CpuTimeInfo.TotalTime = data.CallTree.Duration;
            data.CalleeTree = data.CallTree.BuildCalleeTree();
            int depth = 0;
            // The same depth variable is passed by ref to both Aggregate calls, so the second call
            // starts from whatever value the first left behind.
            data.MethodTree = data.CallTree.Aggregate(ref depth, false);
            data.CalleeMethodTree = data.CalleeTree.Aggregate(ref depth, true);
            data.MethodList = data.MethodTree.Flatten();
            data.CalleeMethodList = data.CalleeMethodTree.Flatten();
            DataColumn timeColumn = CpuTimeSupport.CreateTimeColumn(data);

            string baseFolder = Path.GetDirectoryName(Program.InputFile);
            string mergedFile = Path.Combine(baseFolder, StringTable.ReadString(103962));
            // Writing the merged output here is what makes the side-file cleanup at the start of
            // LoadTraceFile necessary.
            SaveMergedOutput(data, mergedFile);
        }

        /// <summary>
        /// Loads or analyzes one file and merges its call tree, marks, annotations, method sources,
        /// methods and threads into target.
        /// </summary>
        private void LoadSingleFile(TraceData target, string fileName)
        {
            // The cache and cost file paths are formed by appending suffixes to the full file
            // name, extension included.
            string sCachedAnalysisFile = fileName + SpeedTraceConfiguration.SpeedTraceAnalysisFileExtension;
            string sCachedAnalysisCostFile = fileName + "Cost" + SpeedTraceConfiguration.ConvertedFileExtension; ;

            // A missing file throws before any progress is reported or any output is registered.
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(string.Format("Analysis file not found. \n\rThe file you loaded \n\r{0}\n\r could not be found", fileName),fileName);
            }

            ProgressEventArgs PE = new ProgressEventArgs() { ProgressState = (float)0.00, ProgressMessage = "Loading " + Path.GetFileName(fileName) + " Please wait..." };
            progressHandler?.Invoke(this, PE);

            TraceOutput loadedOutput = OutputConverter.LoadOutput(fileName);
            TraceProcessInfo TLookup = CreateTraceInfo(fileName, loadedOutput);
            Program.RegisterOutput(fileName, loadedOutput, TLookup);


            TraceData myAnalysisData = null;
            // When the cached analysis cannot be read, or its user marks fail to load, the method
            // cache is cleared and the trace is analyzed again from the cost file. closedHandler
            // is raised only on this cached path.
            if (!Program.ShowDialogs && File.Exists(sCachedAnalysisFile))
            {
                try
                {
                    try
                    {
                        CallNode2 loadOptions = new CallNode2() { CpuTimeInfo = TLookup };
                        myAnalysisData = ReadTraceData(loadOptions, sCachedAnalysisFile);
                        myAnalysisData.UserMarks.Load(sCachedAnalysisFile, (List<FunctionEntry>)null);
                    }
                    catch
                    {
                        // The method cache is cleared so the re-analysis starts from an empty
                        // cache after the failed read.
                        TLookup.MethodCache.Clear();
                        myAnalysisData = AnalyzeTrace(sCachedAnalysisCostFile, loadedOutput, TLookup);
                        myAnalysisData.UserMarks.SetSourceFile(fileName);
                        myAnalysisData.Annotations.SetSourceFile(fileName);
                    }
                }
                finally
                {
                    closedHandler?.Invoke(this, null);
                }
            }
            else
            {
                // Without a usable cache, the trace is analyzed directly from the cost file and
                // the user marks are tied to the source file.
                myAnalysisData = AnalyzeTrace(sCachedAnalysisCostFile, loadedOutput, TLookup);
                myAnalysisData.UserMarks.SetSourceFile(fileName);
            }

            // The file's own lookup is attached to its call tree, and its thread info is shared
            // back into the lookup.
            myAnalysisData.CallTree.CpuTimeInfo = TLookup;
            myAnalysisData.CallTree.Filter = myAnalysisData.CallTree.Filter;
            TLookup.Thread2Info = myAnalysisData.Thread2Info;
            int depth = 0;
            // The aggregated method tree is flattened into a list whose children are iterated
            // below, one node per method.
            myAnalysisData.MethodTree = myAnalysisData.CallTree.Aggregate(ref depth, false);
            myAnalysisData.MethodList = myAnalysisData.MethodTree.Flatten();

            // The SortedList is used as a set: indexer assignment tolerates duplicate ids, where
            // Add would throw.
            SortedList<uint, uint> usedMethodIds = new SortedList<uint, uint>();
            foreach (CallNode2 methodNode in ((CallNode2)myAnalysisData.MethodList).Children)
            {
                uint methodId = methodNode.Function.Id;
                usedMethodIds[methodId] = methodId;
            }
            // The first loaded file that contains a method id is kept as its source. Later files
            // in the list never overwrite it.
            foreach (uint methodId in usedMethodIds.Keys)
            {
                if (!target.MethodSources.ContainsKey(methodId))
                    target.MethodSources[methodId] = fileName;
            }

            // Marks, annotations and the call tree are merged into the shared target after the
            // method sources are recorded.
            target.UserMarks.Merge(myAnalysisData.UserMarks);
            target.Annotations.Merge(myAnalysisData.Annotations);
            target.CallTree.Merge(myAnalysisData.CallTree);

            // merge in the methods
            int methodCounter = 0;
            // Null method entries are skipped. Methods the lookup does not yet know are added with
            // their name, call count, data trace length and IL size, and the result of AddMethod
            // is ignored.
            while (methodCounter < loadedOutput.Methods.Length)
            {
                if (loadedOutput.Methods[methodCounter] == null)
                {
                    methodCounter++;
                    continue;
                }

                FunctionDescriptor foundTD = TLookup.ProfileLookup.GetMethod((uint)loadedOutput.Methods[methodCounter].ID);
                if (foundTD == null)
                {
                    bool tempDoesNotMatterUseReferenceAsReturnValue = TLookup.ProfileLookup.AddMethod((uint)loadedOutput.Methods[methodCounter].ID, loadedOutput.Methods[methodCounter].Name, true, loadedOutput.Methods[methodCounter].NumberOfCalls, loadedOutput.Methods[methodCounter].LengthOfDataTrace, loadedOutput.Methods[methodCounter].ILSize);
                }

                // Under a ByteLimit, only methods the lookup already knew are marked as not loaded
                // when their id differs. Newly added ones keep their state because foundTD stays
                // null. For example, with a limit of 42, a known method 7 gets IsLoaded set to
                // false.
                if (Program.ByteLimit != long.MaxValue && Program.ByteLimit != (uint)loadedOutput.Methods[methodCounter].ID)
                {
                    if (foundTD != null)
                        foundTD.IsLoaded = false;
                }
                methodCounter++;
            }

            // A thread id not yet in the lookup is added, and an existing one gets its name
            // replaced by the name from this output.
            if (loadedOutput.Threads != null)
            {
                for (int threadIndex = 0; threadIndex < loadedOutput.Threads.Length; threadIndex++)
                {
                    long ThreadId = loadedOutput.Threads[threadIndex].ID;
                    string name = loadedOutput.Threads[threadIndex].Name;
                    if (!TLookup.ThreadLookup.ContainsKey(ThreadId))
                        TLookup.ThreadLookup.Add(ThreadId, name);
                    else
                    {
                        TLookup.ThreadLookup[ThreadId] = name;
                    }

                }
            }

            // Empty methods follow the same add-and-mark rule as the regular methods above.
            if (loadedOutput.EmptyMethods != null)
            {
                for (int emptyMethodCounter = 0; emptyMethodCounter < loadedOutput.EmptyMethods.Length; emptyMethodCounter++)
                {

                    FunctionDescriptor foundTD = TLookup.ProfileLookup.GetMethod((uint)loadedOutput.EmptyMethods[emptyMethodCounter].ID);
                    if (foundTD == null)
                    {
                        bool tempDoesNotMatterUseReferenceAsReturnValue = TLookup.ProfileLookup.AddMethod((uint)loadedOutput.EmptyMethods[emptyMethodCounter].ID, loadedOutput.EmptyMethods[emptyMethodCounter].Name, true, loadedOutput.EmptyMethods[emptyMethodCounter].NumberOfCalls, loadedOutput.EmptyMethods[emptyMethodCounter].LengthOfDataTrace, loadedOutput.EmptyMethods[emptyMethodCounter].ILSize);
                    }
                    if (Program.ByteLimit != long.MaxValue && Program.ByteLimit != (uint)loadedOutput.EmptyMethods[emptyMethodCounter].ID)
                    {
                        if (foundTD != null)
                            foundTD.IsLoaded = false;
                    }
                }
            }


            // Outputs merged into this file are registered under their own paths, just as
            // LoadTraceFile does for the main file.
            if (loadedOutput.MergedOutputs != null)
            {
                foreach (TraceOutput mo in loadedOutput.MergedOutputs)
                {
                    TraceProcessInfo MergedFilerLookUp = CreateTraceInfo(mo.Path, mo);
                    Program.RegisterOutput(mo.Path, mo, MergedFilerLookUp);
                }
            }
            // Completion is reported once this file's merge is finished. LoadFiles sends its own
            // Completed event through cancelHandler after the whole list.
            progressHandler?.Invoke(this, ProgressEventArgs.Completed);
        }
    }
}
