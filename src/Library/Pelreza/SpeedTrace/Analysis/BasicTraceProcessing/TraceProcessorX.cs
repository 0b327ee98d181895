/*
 * Loads a recorded trace and turns it into AnalyzedData. It reads the trace output description and
 * fills the shared TraceProfilersInfo.InfoMain with the method table, thread names and timing. It
 * then either reloads a saved .Profile call tree or runs a full analysis over the .rawdata file; a
 * full, unrestricted analysis writes its tree back to MainClass.FileName plus .Profile so later
 * loads can use the cache. When MainClass.CompareToReference names a second trace, that trace is
 * loaded into InfoReference and diff-merged into the main call tree. Much state is static and
 * shared through MainClass, TraceProfilersInfo and TraceProcessor, so MainClass.TraceOutput must
 * be set before the format, consistency or analysis steps read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.LicenseManager64;
using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
using System.IO;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using System.Data;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.Engine;
using System.Diagnostics;
using System.Threading;
using Pelreza.Common;
using Pelreza.SpeedTrace.Analysis.Jobs;

namespace Pelreza.SpeedTrace.Analysis.BasicTraceProcessing
{
    class TraceProcessorX : IDisposable
    {
        /// <summary>
        /// Runs once, before the type is first used, so every method name shown from this point on
        /// includes its namespace and signature.
        /// </summary>
        static TraceProcessorX()
        {
            MemberFunctionInfo.DisplayAttributes.ShowNamespace = true;
            MemberFunctionInfo.DisplayAttributes.ShowSignature = true;
        }
        readonly ILicenseManager _lm;
        /// <summary>
        /// Creates the license manager for the analyzer. If that manager raises ApplicationExit,
        /// the handler ends the whole process at once.
        /// </summary>
        public TraceProcessorX()
        {
            _lm = new LicenseManager64.LicenseManager(
                null,
                SpeedTraceConfiguration.LicenseFile,
                "",
                "",
                "stpAnalyzer",
                VersionInfo.VersionWithoutBuild,
                true);

            _lm.ApplicationExit += _lm_Application_Exit;
        }
        /// <summary>
        /// Stays null when construction in LoadOutputData fails, because those failures are
        /// swallowed there.
        /// </summary>
        public CallHistoryBlockManager CallHistoryBlockManager { get; private set; }
        /// <summary>
        /// Reads and writes a field of whatever TraceProfilersInfo.InfoMain is at that moment, so
        /// setting it only makes sense after InfoMain has been replaced for the current trace.
        /// </summary>
        public static long ClockSpeed
        {
            get { return TraceProfilersInfo.InfoMain.ourClockSpeedLong; }
            private set { TraceProfilersInfo.InfoMain.ourClockSpeedLong = value; }
        }
        /// <summary>
        /// Kills the current process outright instead of returning to the caller, so no finally
        /// blocks or cleanup of this class run afterwards.
        /// </summary>
        private void _lm_Application_Exit(object sender, bool allowCancel)
        {
            Process.GetCurrentProcess().Kill();
        }

        public event ProgressDelegate LoadProgress;
        public event EventHandler LoadCompleted;

        /// <summary>
        /// Entry point for one load. It checks the files, parses the trace output, builds InfoMain,
        /// prepares the call history manager, and then takes the cache path or the full analysis
        /// path. After a full analysis it waits for license rights before it hands back the result.
        /// The finally block raises LoadCompleted on every exit, including thrown exceptions.
        /// </summary>
        public AnalyzedData LoadOutputData(string fileName)
        {
            try
            {
                // The aggregation level comes from configuration and must be set before any method
                // table is filled.
                MethodInfo.AggregationLevel = (TraceProcessor.AggregationType)SpeedTraceConfiguration.AggregationLevel;
                ProgressInfo progressArgs = new ProgressInfo {
                    Progress = 0.0, 
                    Text = "Loading trace ..." };
                if (LoadProgress != null)
                    LoadProgress(this, progressArgs);

                TraceOutput tOut;
                // Throws when the trace file is missing. It also throws when the .rawdata file is
                // needed but missing or empty, so a bad input fails before any shared state is
                // replaced.
                string fileProfileName = CheckOutputConsistence(fileName);

                tOut = OutputConverter.LoadOutput(fileName);

                {// Basic log information
                    // InfoMain and InfoReference are replaced for each load, so the method tables
                    // and thread names of an earlier trace do not carry over. TraceStartTime keeps
                    // the bits of StartHighTime above the lowest four and moves them into the
                    // upper 32 bits: for example 0x35 becomes 3, which becomes 0x300000000.
                    TraceProfilersInfo.InfoMain = new TraceProfileInfo(fileName)
                    {
                        TraceStartTime = (long)((tOut.TraceItems.StartHighTime >> 4) << 32),
                        SynchroTimePair = new TimePair
                        {
                            Time = tOut.SynchroTime.Time.value,
                            CPUTicks = tOut.SynchroTime.Ticks.count
                        },
                        ProfilerOverheadTimes = new ProfilerOverhead(
                        tOut.ProfilerOverhead.TimeBlackBoxed,
                        tOut.ProfilerOverhead.TimeWithoutChildren),
                        MethodTable = new MethodInfo()
                    };
                    TraceProfilersInfo.InfoReference = new TraceProfileInfo(fileName) {MethodTable = new MethodInfo() };
                    // Must follow the assignment of InfoMain above, because ClockSpeed writes into
                    // the current InfoMain.
                    ClockSpeed = tOut.TraceItems.ClockSpeed;
                    MemberFunctionInfo.SimplifyFilter = GetSimplifyFilter();
                }

                // Methods and EmptyMethods go into the same table through the same Add call, with
                // the ID narrowed to UInt32. Either array may be null, and a null array is
                // skipped.
                if (tOut.Methods != null)
                    for (int i = 0; i < tOut.Methods.Length; i++)
                        TraceProfilersInfo.InfoMain.MethodTable.Add((UInt32)tOut.Methods[i].ID, tOut.Methods[i].Name, 
                            true, tOut.Methods[i].NumberOfCalls, 
                            tOut.Methods[i].LengthOfDataTrace, tOut.Methods[i].ILSize);

                if (tOut.Threads != null)
                    for (int i = 0; i < tOut.Threads.Length; i++)
                    {
                        Int64 id = tOut.Threads[i].ID;
                        string name = tOut.Threads[i].Name;
                        // When a thread ID appears more than once, the later entry's name
                        // overwrites the earlier one, so the last name wins.
                        if (!TraceProfilersInfo.InfoMain.Thread2Name.ContainsKey(id))
                            TraceProfilersInfo.InfoMain.Thread2Name.Add(id, name);
                        else
                            TraceProfilersInfo.InfoMain.Thread2Name[id] = name;
                    }

                if(tOut.EmptyMethods != null)
                    for (int i = 0; i < tOut.EmptyMethods.Length; i++)
                        TraceProfilersInfo.InfoMain.MethodTable.Add((UInt32)tOut.EmptyMethods[i].ID, tOut.EmptyMethods[i].Name,
                            true, tOut.EmptyMethods[i].NumberOfCalls,
                            tOut.EmptyMethods[i].LengthOfDataTrace, tOut.EmptyMethods[i].ILSize);
                
                // From here on GetTraceFormat, CheckConsistence, DoAnalysisInternal and
                // compareToReference_LoadWithoutCache read this trace output through MainClass.
                MainClass.TraceOutput = tOut;
                
                try
                {
                    // Setting null first means a failed construction leaves the property null. The
                    // check after DoAnalysis then tries again.
                    CallHistoryBlockManager = null;
                    CallHistoryBlockManager = new CallHistoryBlockManager(GetTpi(fileName, tOut));
                    int loadedVersion;
                    // GetTraceFormat parses MainClass.TraceOutput.ProductVersion. If that parse
                    // throws here, the empty catch leaves CallHistoryBlockManager either null or
                    // without its event handlers.
                    CallHistoryBlockManager.FormatOfTrace = GetTraceFormat(out loadedVersion);
                    CallHistoryBlockManager.LoadProgress += new ProgressDelegate(_LoadProgress);
                    CallHistoryBlockManager.WasCanceled += new WasCanceledDelegate(_WasCanceled);
                }
                catch
                {
                }

                // let's load the file
                if (LoadProgress != null)
                {
                    progressArgs = new ProgressInfo {
                        Progress = 0.0, 
                        Text = "Analyzing trace data ..."};
                    LoadProgress(this, progressArgs);
                }

                // Any value other than long.MaxValue switches off trace output and throws
                // ArgumentException. Only the finally block runs after that.
                if (MainClass.CallHistory != long.MaxValue)
                {
                    MainClass.GetTrace = false;
                    throw new ArgumentException();
                }

                AnalyzedData data;
                // The cache is used only when no trace output is requested, the .Profile file
                // exists and caching is enabled. Any exception on this path is swallowed, and the
                // method falls through to the full analysis below.
                if (MainClass.GetTrace == false && File.Exists(fileProfileName) && MainClass.GetCache)
                {
                    try
                    {
                        CallTreeNode root = new CallTreeNode
                        {
                            TraceProfilerInfo = TraceProfilersInfo.InfoMain
                        };

                        data = LoadProfileCache(root, fileProfileName);
                        data.TraceOutput = tOut;
                        // The start thread comes from MainClass.TraceOutput, which was set to tOut
                        // above, so it matches the loaded trace.
                        data.StartThread = MainClass.TraceOutput.TraceItems.StartThreadID;

                        if (LoadCompleted != null)
                            LoadCompleted(this, null);

                        // if the comparison file is not empty, analyze it
                        if (MainClass.CompareToReference != null)
                            CompareToReference(data, MainClass.CompareToReference);
                        data.TraceProfilerInfo = TraceProfilersInfo.InfoMain.Clone();//Copy the TraceProfilerInfo here
                        return data;
                    }
                    catch
                    {
                    }
                }
                // Full analysis of the .rawdata file, from StartHighTime and StartThreadID of the
                // trace output.
                data = DoAnalysis(fileName, tOut.TraceItems.StartHighTime, tOut.TraceItems.StartThreadID);
                data.TraceOutput = tOut;
                if (CallHistoryBlockManager == null)
                {
                    try
                    {
                        CallHistoryBlockManager = new CallHistoryBlockManager(GetTpi(fileName, tOut));
                        int loadedVersion;
                        CallHistoryBlockManager.FormatOfTrace = GetTraceFormat(out loadedVersion);
                        CallHistoryBlockManager.LoadProgress += new ProgressDelegate(_LoadProgress);
                        CallHistoryBlockManager.WasCanceled += new WasCanceledDelegate(_WasCanceled);
                    }
                    catch
                    {
                    }
                }
                // if the comparison file is not empty, analyze it
                if (MainClass.CompareToReference != null)
                    CompareToReference(data, MainClass.CompareToReference);
                // Polls the license rights up to 50 times, 100 ms apart, so it waits about five
                // seconds at most. The check after the loop decides whether data is returned or
                // the load fails.
                for (int i = 0; i < 50; i++)
                {
                    if (_lm.HasStandardRights(true))
                        break;
                    Thread.Sleep(100);
                }
                if (_lm.HasStandardRights(true))
                {
                    data.TraceProfilerInfo = TraceProfilersInfo.InfoMain.Clone();//Copy the TraceProfilerInfo here
                    return data;
                }
                throw new Exception("Cannot get license...");
            }
            finally
            {
                if (LoadCompleted != null)
                    LoadCompleted(this, null);
            }
        }
        /// <summary>
        /// Builds a standalone TraceProfileInfo from a trace output. Unlike the InfoMain setup, it
        /// also sets the CPU time overhead, the clock speed and HasNewBlackBoxFormat, and it adds
        /// two pseudo-methods. As a side effect it sets the static TraceProcessor.HasCpuTime, so
        /// calling it for a reference trace overwrites the value derived from the last trace that
        /// was loaded.
        /// </summary>
        internal static TraceProfileInfo GetTpi(string fileName, TraceOutput traceOutput)
        {
            // HasNewBlackBoxFormat compares the part of ProductVersion before the first space with
            // 4.0.32. For example, "4.0.32 x" gives true and "4.0.31" gives false. That leading
            // part must parse as a Version, or the constructor throws.
            TraceProfileInfo info = new TraceProfileInfo(fileName)
            {
                TraceStartTime = (long)((traceOutput.TraceItems.StartHighTime >> 4) << 32),
                SynchroTimePair = new TimePair
                {
                    Time = traceOutput.SynchroTime.Time.value,
                    CPUTicks = traceOutput.SynchroTime.Ticks.count
                },
                ProfilerOverheadTimes = new ProfilerOverhead(
                traceOutput.ProfilerOverhead.TimeBlackBoxed,
                traceOutput.ProfilerOverhead.TimeWithoutChildren)
                { GetCPUTimeOverhead = traceOutput.ProfilerOverhead.GetCPUTime },
                ourClockSpeedLong = traceOutput.TraceItems.ClockSpeed,
                HasNewBlackBoxFormat = new Version(traceOutput.ProductVersion.Split(' ')[0]) >= new Version(4, 0, 32),
                MethodTable = new MethodInfo()
            };
            if (traceOutput.Methods != null)
                for (int i = 0; i < traceOutput.Methods.Length; i++)
                {
                    // An entry whose Add throws is skipped, and the rest of the table is still
                    // filled.
                    try
                    {
                        info.MethodTable.Add((UInt32)traceOutput.Methods[i].ID, traceOutput.Methods[i].Name,
                            true, traceOutput.Methods[i].NumberOfCalls,
                            traceOutput.Methods[i].LengthOfDataTrace, traceOutput.Methods[i].ILSize);
                    }
                    catch
                    {
                    }
                }

            uint u = UInt32.MaxValue;
            u--;   // 0xfffffffe is the 'Save to disk' marker
            // UInt32.MaxValue is added with the display name "<...>" and zero counts, next to the
            // save marker, so both IDs resolve to a name when they appear in the trace data.
            info.MethodTable.Add(UInt32.MaxValue, "<...>", true, 0, 0, 0);
            info.MethodTable.Add(u, "<Save to disk>", true, 0, 0, 0);

            if (traceOutput.Threads != null)
                for (int i = 0; i < traceOutput.Threads.Length; i++)
                {
                    Int64 id = traceOutput.Threads[i].ID;
                    string name = traceOutput.Threads[i].Name;
                    if (!info.Thread2Name.ContainsKey(id))
                        info.Thread2Name.Add(id, name);
                    else
                        info.Thread2Name[id] = name;
                }

            if (traceOutput.EmptyMethods != null)
                for (int i = 0; i < traceOutput.EmptyMethods.Length; i++)
                    try
                    {
                        info.MethodTable.Add((UInt32)traceOutput.EmptyMethods[i].ID, traceOutput.EmptyMethods[i].Name,
                            true, traceOutput.EmptyMethods[i].NumberOfCalls,
                            traceOutput.EmptyMethods[i].LengthOfDataTrace, traceOutput.EmptyMethods[i].ILSize);
                    }
                    catch
                    {
                    }

            // Only the first target computer and its first target process are read, so both arrays
            // must hold at least one element.
            var process = traceOutput.Project.TargetComputer[0].TargetProcess[0];
            // The CPU trace type stays at its default when RecordCPUTimes is absent.
            if(process.Advanced.RecordCPUTimes != null)
                info.CpuTraceType = (TraceProfileInfo.CPUInfoType)process.Advanced.RecordCPUTimes.Type;
            ProjectTargetComputerTargetProcessAdvancedRecordCPUTimes advanced = process.Advanced.RecordCPUTimes;
            // HasCpuTime is true only when RecordCPUTimes exists, its Enabled value was actually
            // specified, and that value is true.
            if ((advanced != null) && advanced.EnabledSpecified && advanced.Enabled)
                TraceProcessor.HasCpuTime = true;
            else
                TraceProcessor.HasCpuTime = false;

            return info;
        }
        /// <summary>
        /// Works out the cache file name, which is the trace name plus ".Profile". It throws when
        /// the trace file is missing. When a full analysis will be needed (trace output requested,
        /// no cache file, or caching off), it also throws when the .rawdata file is missing or
        /// empty. A null name skips every check and returns just ".Profile".
        /// </summary>
        static string CheckOutputConsistence(string fileName)
        {
            string fileProfileName = fileName + ".Profile";
        // check the tracefiles existence
            if (fileName == null)
                return fileProfileName;
            if (!File.Exists(fileName))
                throw new ArgumentException("File not found:'" + fileName + "'");

            if (MainClass.GetTrace || !File.Exists(fileProfileName) || !MainClass.GetCache)
            {
                string tmpFileName = fileName + ".rawdata";
                if (!File.Exists(tmpFileName))
                    throw new ArgumentException("File not found:'" + tmpFileName + "'");


                FileInfo tmpFI = new FileInfo(tmpFileName);
                if (tmpFI.Length == 0)
                    throw new ArgumentException("Trace file '" + tmpFileName + "'\n is empty !");
            }
            return fileProfileName;
        }

        /// <summary>
        /// Rebuilds an AnalyzedData from a saved call tree. It computes the merged all-threads
        /// tree, the caller/callee lists and function lists for both views, and a thread table. The
        /// "without focus" fields start out as the same objects as their focused counterparts.
        /// </summary>
        private AnalyzedData LoadProfileCache(CallTreeNode root, string fileProfileName)
        {
            UInt32 numberOfCalls;
            // The tree actually used is the one returned by LoadTree, which replaces the node
            // passed in. The call count read from the file is applied to that tree's root at the
            // end.
            root = root.LoadTree(fileProfileName, out numberOfCalls);
            CallTreeNode.LoadProgress -= new ProgressDelegate(_LoadProgress);
            CallTreeNode.LoadProgress -= _LoadProgress;
            CallTreeNode.LoadProgress += new ProgressDelegate(_LoadProgress);
            CallTreeNode.LoadProgress += _LoadProgress;

            AnalyzedData data = new AnalyzedData
            {
                CallTree = root,
                CallTreeWithoutFocus = root,
            };

            CallTreeNode treeAllThreads;
            try
            {
                // Merging all threads can run out of memory on large traces. In that case the
                // all-threads views stay null, a collection is forced, and the per-thread data is
                // still returned.
                treeAllThreads = root.CalculateMergedThreadData();
            }
            catch (OutOfMemoryException)
            {
                treeAllThreads = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            data.CallTreeAllThreads = treeAllThreads;
            data.CallTreeAllThreadsWithoutFocus = treeAllThreads;
            (data.CallTree as CallTreeNode).SetRecursiveRootsAndBranchInfo();
            treeAllThreads?.SetRecursiveRootsAndBranchInfo();

            // The counter passed by reference is not used afterwards. It is reset before the
            // second call so both calls start from zero.
            int dummy = 0;
            data.CallerCallee = root.CalculateCallerCalleeList(ref dummy, false);
            data.CallerCalleeWithoutFocus = data.CallerCallee;
            data.Functions = data.CallerCallee.GetFunctionList();
            if (treeAllThreads != null)
            {
                dummy = 0;
                data.CallerCalleeAllThreads = treeAllThreads.CalculateCallerCalleeList(ref dummy, true);
                data.CallerCalleeAllThreadsWithoutFocus = data.CallerCalleeAllThreads;
                data.FunctionsAllThreads = data.CallerCalleeAllThreads.GetFunctionList();
            }
            // Both columns together form the primary key, so a row must be unique across the ID
            // and OS_ID pair.
            DataColumn idColumn = new DataColumn("ID", Type.GetType("System.String"));
            DataColumn osIdColumn = new DataColumn("OS_ID", Type.GetType("System.String"));

            data.Threads = new DataTable();
            data.Threads.Columns.Add(idColumn);
            data.Threads.Columns.Add(osIdColumn);
            // Create an array for DataColumn objects.
            DataColumn[] columns = new DataColumn[2];
            columns[0] = idColumn;
            columns[1] = osIdColumn;
            data.Threads.PrimaryKey = columns;
            data.Threads.Clear();
            // The sorted list removes duplicate thread IDs, one child of the function list per
            // thread, and yields them in ascending order. Each row stores the same value as ID and
            // OS_ID.
            SortedList<UInt32, object> threadIDList = new SortedList<UInt32, object>();
            foreach (CallTreeNode node in (data.Functions as CallTreeNode).Children)
            {
                var osThreadID = node.RawData.ThreadID;
                threadIDList[node.RawData.ThreadID] = osThreadID;
            }
            foreach (var key in threadIDList.Keys)
            {
                var osThreadID = threadIDList[key];
                DataRow row = data.Threads.NewRow();
                row["ID"] = key;
                row["OS_ID"] = osThreadID;
                data.Threads.Rows.Add(row);
            }
            Hashtable modulesHashtable = new Hashtable();
            foreach (uint id in TraceProfilersInfo.InfoMain.MethodTable.Keys)
            {
                MemberFunctionInfo func = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(id);
                if (!string.IsNullOrEmpty(func.ModulePath))
                {
                    if (!modulesHashtable.ContainsKey(func.ModulePath))
                        modulesHashtable[func.ModulePath] = true;
                }
            }
            root.RawData.Calls = numberOfCalls;
            return data;
        }
        /// <summary>
        /// Loads the reference trace, from its .Profile cache when possible and otherwise from its
        /// .rawdata file. It diff-merges that trace into data.CallTree, then recomputes the merged
        /// all-threads tree, the caller/callee lists and the function lists from the merged tree.
        /// The reference name is stored back into MainClass.CompareToReference.
        /// </summary>
        private void CompareToReference(AnalyzedData data, string referenceFileName)
        {
            string tmpFileName = referenceFileName + ".rawdata";
            // This runs the same file checks as for the main trace, so a missing reference file or
            // unusable raw data already throws inside this call.
            string compareFileProfileName = CheckOutputConsistence(referenceFileName);
            if (File.Exists(referenceFileName) == false)
                throw new FileNotFoundException("reference file not found", referenceFileName);

            if (File.Exists(compareFileProfileName) == false && File.Exists(tmpFileName) == false)
                throw new FileNotFoundException("reference file not found", tmpFileName);

            ProgressInfo progressArgs = new ProgressInfo {
                Progress = 0.0, 
                Text = "Analyzing trace data (reference trace)..." };
            if (LoadProgress != null)
                LoadProgress(this, progressArgs);

            TraceOutput refTraceOutput = OutputConverter.LoadOutput(referenceFileName);
            // InfoReference is rebuilt from the reference trace output, and this also resets the
            // static HasCpuTime to the reference trace's setting.
            TraceProfilersInfo.InfoReference = GetTpi(referenceFileName, refTraceOutput);

            AnalyzedData analyzedDataWithoutFocus;
            // Unlike the main load, this does not check MainClass.GetCache. If reading the cache
            // fails, the thread list is cleared and the raw data is analyzed instead.
            if (!MainClass.GetTrace && File.Exists(compareFileProfileName))
            {
                try
                {
                    CallTreeNode root = new CallTreeNode
                    {
                        TraceProfilerInfo = TraceProfilersInfo.InfoReference
                    };
                    analyzedDataWithoutFocus = LoadProfileCache(root, compareFileProfileName);
                    TraceProfilersInfo.InfoReference = analyzedDataWithoutFocus.CallTree.TraceProfilerInfo;
                }
                catch
                {
                    TraceProfilersInfo.InfoReference.ThreadList.Clear();
                    analyzedDataWithoutFocus = compareToReference_LoadWithoutCache(tmpFileName, refTraceOutput);
                }
                finally
                {
                    if (LoadCompleted != null)
                        LoadCompleted(this, null);
                }
            }
            else
            {
                TraceProfilersInfo.InfoReference.ThreadList.Clear();
                analyzedDataWithoutFocus = compareToReference_LoadWithoutCache(tmpFileName, refTraceOutput);
            }

            // InfoReference is taken from the reference tree that was actually loaded, so the
            // profile info matches the data that gets merged.
            TraceProfilersInfo.InfoReference = analyzedDataWithoutFocus.CallTree.TraceProfilerInfo;

            data.CallTree.DiffMerge(analyzedDataWithoutFocus.CallTree, data.Functions, analyzedDataWithoutFocus.Functions);
            // The merge changes the tree shape, so branch info and TotalItems are recomputed
            // before the all-threads tree and the lists are derived from it.
            data.CallTree.UpdateBranchInfo(false);
            data.CallTree.TraceProfilerInfo.TotalItems = data.CallTree.NodeEntriesInBranch;
            data.CallTreeAllThreads = data.CallTree.CalculateMergedThreadData();

            int dummy = 0;
            data.CallerCallee = data.CallTree.CalculateCallerCalleeList(ref dummy, false);
            data.CallerCalleeAllThreads = data.CallTreeAllThreads.CalculateCallerCalleeList(ref dummy, true);
            data.Functions = data.CallerCallee.GetFunctionList();
            data.FunctionsAllThreads = data.CallerCalleeAllThreads.GetFunctionList();
            MainClass.CompareToReference = referenceFileName;
            if (LoadProgress != null)
                LoadProgress(this, ProgressInfo.Complete);
        }
        /// <summary>
        /// Analyzes a reference .rawdata file over its whole range, 0 to long.MaxValue, with no
        /// memory filter, using InfoReference as the profile info. The list is disposed with true
        /// only after a successful analysis, and exceptions pass on unchanged.
        /// </summary>
        AnalyzedData compareToReference_LoadWithoutCache(string rawDataFileName, TraceOutput traceOutput)
        {
            // The string length limit defaults to 256. An override comes from the main trace's
            // project settings in MainClass.TraceOutput, not from the traceOutput argument.
            long maxTraceStringLength = 256;
            ProjectTargetComputerTargetProcess targetProcess = MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0];
            if (targetProcess.CallbackAPI.CallbackAPIParameters.MaxTraceStringLength != null)
                maxTraceStringLength = targetProcess.CallbackAPI.CallbackAPIParameters.MaxTraceStringLength.Value;
            VirtualTraceEntryList vtel = new VirtualTraceEntryList(rawDataFileName, MainClass.GetArgs,
                traceOutput.TraceItems.StartHighTime,
                traceOutput.TraceItems.StartThreadID, maxTraceStringLength);
            // Sets the reading format on the list and records the loaded version in InfoReference
            // before any entry is read.
            SetTraceFormat(TraceProfilersInfo.InfoReference, vtel, traceOutput);

            AnalyzedData data = null;

            TraceProcessor tp = new TraceProcessor();

            // This sets the aggregation level on the static TraceProcessor, which affects every
            // processor in the process and not only this one.
            TraceProcessor.AggregationLevel = (TraceProcessor.AggregationType)SpeedTraceConfiguration.AggregationLevel;

            tp.TscDrift += new EventHandler<TscEventArgs>(processor_TSCDrift);
            tp.OverheadTooHigh += new EventHandler<OverheadTooHighEventArgs>(processor_OverheadTooHigh);
            try
            {
                TraceProfileInfo tmp = TraceProfilersInfo.InfoReference;
                tp.TraceProfilerInfo = tmp;
                tp.TraceFrom = 0;
                tp.TraceTill = long.MaxValue;
                tp.UseMemoryFilter = false;
                data = tp.AnalyzeTraceData(false, vtel, LoadProgress, new WasCanceledDelegate(_WasCanceled));
                vtel.Dispose(true);
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            return data;
        }

        /// <summary>
        /// Ignores overhead warnings, so an analysis goes on regardless of the reported overhead.
        /// </summary>
        void processor_OverheadTooHigh(object sender, OverheadTooHighEventArgs e)
        {
            return;
        }
        /// <summary>
        /// Ignores TSC drift notifications in the same way.
        /// </summary>
        void processor_TSCDrift(object sender, TscEventArgs e)
        {
        }
        /// <summary>
        /// Packs the path, start time and start thread into an AnalyzerJob for DoAnalysisInternal.
        /// </summary>
        private AnalyzedData DoAnalysis(string path, long startHighTime, UInt32 startThreadId)
        {
            var job = new AnalyzerJob
            {
                path = path,
                startHighTime = startHighTime,
                startThreadID = startThreadId
            };
            return DoAnalysisInternal(job);
        }
        /// <summary>
        /// Runs the full analysis of one .rawdata file. It sets up the history and sync writers,
        /// reads the format, and checks the auto-save consistency. It then picks the entry range
        /// from MainClass.From and MainClass.Till, analyzes, and saves a .Profile cache only for an
        /// unrestricted range. Progress ends at Complete and LoadCompleted is raised in the finally
        /// block, whatever the outcome.
        /// </summary>
        private AnalyzedData DoAnalysisInternal(AnalyzerJob job)
        {
            bool isPartial = false;
            AnalyzedData data = null;

            string path = job.path;
            long startHighTime = job.startHighTime;
            uint startThreadId = job.startThreadID;

            var progressArgs = new ProgressInfo();

            try
            {
                progressArgs.Progress = 0.0;
                progressArgs.Text = "Analyzing trace data (Building trace tree) ...";
                if (LoadProgress != null)
                    LoadProgress(this, progressArgs);

                // For example, path "run.trace" gives "run.trace.rawdata", and the writers below
                // use "run.trace.rawdata.history" and "run.trace.rawdata.sync".
                string rawDataFileName = path + ".rawdata";
                long maxTraceStringLength = 256;
                if (MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.MaxTraceStringLength != null)
                    maxTraceStringLength = MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.MaxTraceStringLength.Value;

                // The writers are static on TraceProcessor, so each analysis replaces those of the
                // one before.
                TraceProcessor.CallHistoryWriter = new CallHistoryWriter(rawDataFileName + ".history");
                TraceProcessor.SyncPointWriter = new SyncPointWriter(rawDataFileName + ".sync");

                VirtualTraceEntryList vtel = new VirtualTraceEntryList(
                    rawDataFileName, MainClass.GetArgs,
                    startHighTime, startThreadId, maxTraceStringLength);
                int loadedVersion = SetTraceFormat(TraceProfilersInfo.InfoMain, vtel, MainClass.TraceOutput);

                long dummyLong1 = 0;
                long dummyLong2 = 0;
                // The two counters receive the expected and actually found save-to-disk counts. A
                // result of 1 means every one is missing. Any other positive result reports
                // expected minus found: for example, 10 expected and 7 found gives "Missing 3 of
                // 10".
                int result = CheckConsistence(path, vtel, loadedVersion, ref dummyLong1, ref dummyLong2);
                if (result > 0)
                {
                    if (LoadCompleted != null)
                        LoadCompleted(this, null);

                    if (result == 1)
                        throw new Exception("Missing Perf Data: Missing all SaveToDisk-Events, performance data cannot be corrected by SaveToDisk-Events.\n" +
                            "The most likely reason is application termination before stopping the trace session.");
                    else
                        throw new Exception(String.Format("Missing Data: Missing {0} of {1} SaveToDisk-Events, " +
                            "not all performance data cannot be corrected by SaveToDisk-Events.\n" +
                            "The most likely reason is application termination before stopping the trace session.", dummyLong1 - dummyLong2, dummyLong1));
                }

                // A From or Till value above zero overrides the start or end entry, and either
                // override marks the run as partial. For example, From=1000 analyzes from entry
                // 1000 up to vtel.Count and skips SaveProfile.
                long posBegin = 0;
                long posEnd = vtel.Count;
                if (MainClass.From > 0)
                    posBegin = MainClass.From;
                if (MainClass.Till > 0)
                    posEnd = MainClass.Till;

                bool useMemoryFilter = false;
                if (MainClass.From > 0)
                {
                    isPartial = true;
                }
                if (MainClass.Till > 0)
                {
                    isPartial = true;
                }

                var jobConcrete = new ConcreteAnalyzerJob
                {
                    IncludeTrace = MainClass.GetTrace,
                    RawDataFileName = rawDataFileName,
                    UseMemoryFilter = useMemoryFilter,
                    StartPosition = posBegin,
                    EndPosition = posEnd,
                    traceData = vtel,

                    LoadProgress = LoadProgress,
                    WasCancelled = new WasCanceledDelegate(_WasCanceled),
                    wrongOverheadHandler = new EventHandler<OverheadTooHighEventArgs>(processor_OverheadTooHigh),
                    TSCDriftHandler = new EventHandler<TscEventArgs>(processor_TSCDrift),
                    TraceProfileInfo = TraceProfilersInfo.InfoMain,
                };

                try
                {
                    // Both branches run the same analysis. Only the second one sets StartThread,
                    // and it is taken when no trace output is requested, more than one processor
                    // is present, no memory filter is used and the full range is analyzed.
                    if (MainClass.GetTrace || Environment.ProcessorCount == 1 || useMemoryFilter || posBegin != 0 || posEnd != vtel.Count)
                    {
                        {
                            data = TraceData.AnalyzeTraceData(jobConcrete);
                        }
                    }
                    else // == enough cores and only data needed
                    {
                        {
                            data = TraceData.AnalyzeTraceData(jobConcrete);
                        }
                        data.StartThread = MainClass.TraceOutput.TraceItems.StartThreadID;
                    }

                    // KeepAlive is cleared before the full dispose. The finally block below calls
                    // Dispose(false) in every case, including after an exception.
                    vtel.KeepAlive = false;
                    vtel.Dispose(true);
                }
                catch (ArgumentException exc)
                {
                    // An empty trace is reported as its own error. Any other ArgumentException is
                    // passed on as it is.
                    if (exc.ParamName == "EMPTY_TRACE")
                        throw new Exception("Trace is empty");
                    throw;
                }
                finally
                {
                    vtel.Dispose(false);
                }

                // save the profile data in its own file
                if (!isPartial)
                    SaveProfile(data);
                // These are static events, so the handlers stay attached to all nodes after this
                // load returns.
                TraceNode.WasCanceled += _WasCanceled;

                CallTreeNode.WasCanceled += _WasCanceled;
                CallTreeNode.LoadProgress += LoadProgress;
                CallTreeNode.WasCanceled += _WasCanceled;
                progressArgs.Progress = 0.99;
                progressArgs.Text = "Displaying Data ...";
                if (LoadProgress != null)
                    LoadProgress(this, progressArgs);

                return data;
            }
            finally
            {
                if (LoadProgress != null)
                    LoadProgress(this, ProgressInfo.Complete);
                if (LoadCompleted != null)
                    LoadCompleted(this, null);
            }
        }
        /// <summary>
        /// Returns 0 with no check for traces older than version 30301 or without auto-save to
        /// disk. Otherwise SavePointManager compares the save points in the .rawdata file against
        /// the configured cache size and fills both counters.
        /// </summary>
        static int CheckConsistence(string path, VirtualTraceEntryList vtel, int loadedVersion,
ref long expectedNumberOfSuspendEntries, ref long realEntries)
        {
            if (loadedVersion < 30301)
                return 0;

            if (!MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveToDisk)
                return 0;

            string raw = path + ".rawdata";
            long cacheSize = MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveCacheSize;
            return SavePointManager.CheckConsistency(raw, cacheSize, ref expectedNumberOfSuspendEntries, ref realEntries);
        }
        /// <summary>
        /// Writes the call tree to MainClass.FileName plus ".Profile", not to the analyzed path,
        /// and replaces any existing file. It does nothing when MainClass.FileName is null or
        /// empty.
        /// </summary>
        private static void SaveProfile(AnalyzedData data)
        {
            if (string.IsNullOrEmpty(MainClass.FileName))
                return;

            string fileProfileName = MainClass.FileName + ".Profile";
            if (File.Exists(fileProfileName))
                File.Delete(fileProfileName);

            data.CallTree.SaveTree(fileProfileName, false);
        }
        /// <summary>
        /// Picks the format for the call history manager from MainClass.TraceOutput. Auto-save
        /// traces start as AutoSave and others as OldReverted, and newer versions override that.
        /// The version is read from the first three dot-separated parts of ProductVersion, each
        /// weighted by 100: "3.4.6" gives 30406.
        /// </summary>
        private static VirtualTraceEntryList.TraceFormat GetTraceFormat(out int loadedVersion)
        {
            {
                VirtualTraceEntryList.TraceFormat tf = MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveToDisk ?
                    VirtualTraceEntryList.TraceFormat.AutoSave : VirtualTraceEntryList.TraceFormat.OldReverted;

                string[] version = MainClass.TraceOutput.ProductVersion.Split('.');
                // Each of the first three parts must parse as an integer and at least three parts
                // must exist, or this throws.
                loadedVersion = Convert.ToInt32(version[0]) * 100 * 100 + Convert.ToInt32(version[1]) * 100 + Convert.ToInt32(version[2]);
                // The checks run in ascending order so the newest matching format wins: 30109 to
                // 30405 gives CommonFormat2, and 30406 and above gives CommonFormat3.
                if (loadedVersion > 30108)
                    tf = VirtualTraceEntryList.TraceFormat.CommonFormat2;
                if (loadedVersion > 30405)
                    tf = VirtualTraceEntryList.TraceFormat.CommonFormat3;

                return tf;
            }
        }
        /// <summary>
        /// Sets the format the given trace output was recorded in. Also records the version in the
        /// profile info, because CheckConsistence needs the returned value.
        /// </summary>
        int SetTraceFormat(TraceProfileInfo traceProfileInfo, VirtualTraceEntryList vtel, TraceOutput traceOutput)
        {
            vtel.FormatOfTrace = TraceProcessor.GetTraceFormat(traceOutput, out int loadedVersion);
            traceProfileInfo.StaticProfileInfo.LoadedTraceProcessorVersion = loadedVersion;

            return loadedVersion;
        }
        /// <summary>
        /// Builds a filter string from the simplify filter file. An included entry adds
        /// "pattern=group;" and an excluded entry adds "pattern=0;". For example, an included "A*"
        /// in group 2 and an excluded "B*" give "A*=2;B*=0;". It returns null when no file is set
        /// or no entry is included or excluded.
        /// </summary>
        private static string GetSimplifyFilter()
        {
            string filter = null;
            if (MainClass.SimplifyFilterFileName != null)
            {
                ProfileFilter simplifyFilter = ProfileFilterConverter.LoadOutput(MainClass.SimplifyFilterFileName);
                for (int i = 0; i < simplifyFilter.ProfileFilterEntry.Length; i++)
                {
                    ProfileFilterProfileFilterEntry entry = simplifyFilter.ProfileFilterEntry[i];
                    if (entry.Included == true)
                        filter += entry.FunctionPattern + "=" + entry.Group.ToString() + ";";
                    else if (entry.Excluded == true)
                        filter += entry.FunctionPattern + "=0;";
                }
            }
            return filter;
        }
        /// <summary>
        /// Receives progress from the call history manager and the call tree nodes, and does
        /// nothing with it.
        /// </summary>
        void _LoadProgress(object sender, ProgressInfo args)
        {
        }
        /// <summary>
        /// Always reports "not canceled", so none of the analyses wired to it can be stopped
        /// through this class.
        /// </summary>
        private bool _WasCanceled(object sender)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }
}
