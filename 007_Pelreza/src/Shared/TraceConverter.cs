/*
 * Turns a recorded trace into AnalysisData. LoadTrace reads the trace output and fills the shared
 * Clocks.CurrentProfile with methods and thread names. It publishes the output through
 * TraceState.CurrentTrace, then either reloads a saved extended call tree or parses the entries
 * file through ProcessRequest and TraceLoader. A full, unrestricted parse writes its call tree
 * back as the extended file, which later loads pick up instead of parsing. When
 * TraceState.ExportTemplate names a second trace, ApplyExportTemplate loads it the same way into
 * Clocks.ComparisonProfile and compares the two call trees. Much of the state is static (Clocks,
 * TraceState, ProfileTableBuilder), so call order matters, and Progress and Completed report each
 * stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
namespace Shared
{
    /// <summary>
    /// One instance can load several traces in turn. Each LoadTrace call replaces the shared
    /// profiles and the call history block manager, so results from an earlier call keep only the
    /// objects they were handed.
    /// </summary>
    internal class TraceConverter : IDisposable
    {
        /// <summary>
        /// Created once per instance. LoadTrace polls it before returning a parsed result, and its
        /// failure event ends the whole process.
        /// </summary>
        private readonly LicenseChecker licenseChecker;
        /// <summary>
        /// Rebuilt by every LoadTrace call. It stays null when the CallHistoryBlocks construction
        /// throws, because that exception is swallowed.
        /// </summary>
        private CallHistoryBlocks callHistoryBlockManager;
        /// <summary>
        /// Runs once before the first instance or static member is used, so every MethodInfo
        /// created by later loads sees the same name options.
        /// </summary>
        static TraceConverter()
        {
            MethodInfo.Options.CompactNames = true;
            MethodInfo.Options.ResolveNames = true;
        }
        public TraceConverter()
        {
            // The validator gets no owner form, so any failure is handled only by the
            // LicenseFailed subscription on the next line, not by a dialog parented to a window.
            licenseChecker = new LicenseValidator((Form)null, SpeedTraceConfiguration.LicenseFile, "", "", ResourceStrings.ReadString(2791), VersionInfo.VersionWithoutBuild, true);
            licenseChecker.LicenseFailed += new LicenseEventHandler(OnLicenseFailed);
        }
        public CallHistoryBlocks CallHistoryBlockManager
        {
            get
            {
                return callHistoryBlockManager;
            }
            private set
            {
                callHistoryBlockManager = value;
            }
        }
        /// <summary>
        /// Forwards to Clocks.CurrentProfile, so it is only meaningful after LoadTrace has assigned
        /// a profile. Reading it before that depends on whatever profile Clocks holds.
        /// </summary>
        public static long ClockSpeed
        {
            get
            {
                return Clocks.CurrentProfile.ClockSpeed;
            }
            private set
            {
                Clocks.CurrentProfile.ClockSpeed = value;
            }
        }
        /// <summary>
        /// Ends the current process at once, whatever the failed flag says. No Completed event or
        /// cleanup runs after this.
        /// </summary>
        private void OnLicenseFailed(object sender, bool failed)
        {
            Process.GetCurrentProcess().Kill();
        }
        public event ProgressEventHandler Progress;
        public event EventHandler Completed;
        /// <summary>
        /// Returns the parsed trace, or throws when the paths fail validation, the minimum-time
        /// check trips, or the license never passes. Completed is raised from the finally block on
        /// every exit, including exceptions.
        /// </summary>
        public AnalysisData LoadTrace(string tracePath)
        {
            try
            {
                // The aggregation level is copied into MethodRegistry before any method is
                // registered below, so every registration in this load uses the same setting.
                MethodRegistry.Aggregation = (ProfileTableBuilder.AggregationType)SpeedTraceConfiguration.AggregationLevel;
                AnalysisData analysisData;
                ProgressInfo progressInfo = new ProgressInfo
                {
                    Value = 0.0,
                    Message = ResourceStrings.ReadString(1348)
                };
                Progress?.Invoke(this, progressInfo);
                // Called before the output is read, so a missing trace file, or a missing or
                // zero-length entries file without a usable extended file, fails here with an
                // ArgumentException.
                string extendedPath = GetExtendedTracePath(tracePath);
                TraceOutput traceOutput = OutputConverter.LoadOutput(tracePath);
                // StartTime drops the low four bits of StartHighTime and moves the rest into the
                // upper 32 bits. For example, 53 >> 4 gives 3, and 3 << 32 gives 12884901888.
                Clocks.CurrentProfile = new ProfileInfo2(tracePath)
                {
                    StartTime = traceOutput.TraceItems.StartHighTime >> 4 << 32,
                    SyncTime = new TimePair
                    {
                        Time = traceOutput.SynchroTime.Time.value,
                        CPUTicks = traceOutput.SynchroTime.Ticks.count
                    },
                    Overhead = new ProfilerOverhead(traceOutput.ProfilerOverhead.TimeBlackBoxed, traceOutput.ProfilerOverhead.TimeWithoutChildren),
                    Methods = new MethodRegistry()
                };
                // The comparison profile is reset to an empty registry for the same path, so
                // leftovers from an earlier template comparison do not mix into this load.
                Clocks.ComparisonProfile = new ProfileInfo2(tracePath)
                {
                    Methods = new MethodRegistry()
                };
                // This must follow the CurrentProfile assignment above, because the setter writes
                // into Clocks.CurrentProfile.
                ClockSpeed = traceOutput.TraceItems.ClockSpeed;
                // The filter pattern is installed before methods are registered, so the
                // registrations below happen with the current profile filter in place.
                MethodInfo.FilterPattern = BuildFilterPattern();
                if (traceOutput.Methods != null)
                {
                    for (int i = 0; i < traceOutput.Methods.Length; i++)
                    {
                        Clocks.CurrentProfile.Methods.Register((uint)traceOutput.Methods[i].ID, traceOutput.Methods[i].Name, true, traceOutput.Methods[i].NumberOfCalls, traceOutput.Methods[i].LengthOfDataTrace, traceOutput.Methods[i].ILSize);
                    }
                }
                if (traceOutput.Threads != null)
                {
                    for (int j = 0; j < traceOutput.Threads.Length; j++)
                    {
                        // A thread ID that appears more than once keeps the name from its last
                        // entry in the array.
                        long id = traceOutput.Threads[j].ID;
                        string value = traceOutput.Threads[j].Name;
                        if (!Clocks.CurrentProfile.ThreadNames.ContainsKey(id))
                        {
                            Clocks.CurrentProfile.ThreadNames.Add(id, value);
                        }
                        else
                        {
                            Clocks.CurrentProfile.ThreadNames[id] = value;
                        }
                    }
                }
                if (traceOutput.EmptyMethods != null)
                {
                    for (int k = 0; k < traceOutput.EmptyMethods.Length; k++)
                    {
                        Clocks.CurrentProfile.Methods.Register((uint)traceOutput.EmptyMethods[k].ID, traceOutput.EmptyMethods[k].Name, true, traceOutput.EmptyMethods[k].NumberOfCalls, traceOutput.EmptyMethods[k].LengthOfDataTrace, traceOutput.EmptyMethods[k].ILSize);
                    }
                }
                // This has to happen before CallHistoryBlocks is built. GetTraceFormat,
                // CheckAutoSave and LoadVirtualTrace all read the project settings and product
                // version from TraceState.CurrentTrace.
                TraceState.CurrentTrace = traceOutput;
                try
                {
                    // The property is cleared first, so a failed construction below leaves null
                    // rather than the previous trace's manager. The null check after LoadTraceData
                    // then tries once more.
                    CallHistoryBlockManager = null;
                    CallHistoryBlockManager = new CallHistoryBlocks(BuildTraceContext(tracePath, traceOutput));
                    int version;
                    CallHistoryBlockManager.TraceFormat = GetTraceFormat(out version);
                    CallHistoryBlockManager.Progress += new ProgressEventHandler(OnBlockProgress);
                    CallHistoryBlockManager.CheckCancel += new CancelCheck(IsCancelled);
                }
                catch
                {
                }
                progressInfo = new ProgressInfo
                {
                    Value = 0.0,
                    Message = ResourceStrings.ReadString(1383)
                };
                Progress?.Invoke(this, progressInfo);
                // Any recorded minimum time other than long.MaxValue aborts the load. Internal
                // tracing is switched off and an ArgumentException leaves, while the finally block
                // still raises Completed.
                if (TraceState.MinimumTime != long.MaxValue)
                {
                    TraceState.InternalTraceEnabled = false;
                    throw new ArgumentException();
                }
                // The saved call tree is used only when internal tracing is off, the extended file
                // exists and extended export is on. Any exception while loading it is swallowed,
                // and the code falls through to a full parse.
                if (!TraceState.InternalTraceEnabled && File.Exists(extendedPath))
                {
                    if (TraceState.ExtendedExportEnabled)
                    {
                        try
                        {
                            CallNodeRecord record = new CallNodeRecord
                            {
                                Profile = Clocks.CurrentProfile
                            };
                            AnalysisData extendedData = LoadExtendedTrace(record, extendedPath);
                            extendedData.TraceOutput = traceOutput;
                            extendedData.StartThreadId = TraceState.CurrentTrace.TraceItems.StartThreadID;
                            // On this path Completed fires here and again from the finally block.
                            // This return also skips the license polling that the parse path does.
                            Completed?.Invoke(this, null);
                            if (TraceState.ExportTemplate != null)
                            {
                                ApplyExportTemplate(extendedData, TraceState.ExportTemplate);
                            }
                            // Profiler info is taken after the optional template comparison, so it
                            // reflects the profile state that the comparison leaves behind.
                            extendedData.TraceProfilerInfo = Clocks.CurrentProfile.GetProfilerInfo();
                            return extendedData;
                        }
                        catch
                        {
                        }
                    }
                }
                // StartHighTime is passed unshifted here, unlike the shifted StartTime stored in
                // the profile above.
                analysisData = LoadTraceData(tracePath, traceOutput.TraceItems.StartHighTime, traceOutput.TraceItems.StartThreadID);
                analysisData.TraceOutput = traceOutput;
                if (CallHistoryBlockManager == null)
                {
                    try
                    {
                        CallHistoryBlockManager = new CallHistoryBlocks(BuildTraceContext(tracePath, traceOutput));
                        int version;
                        CallHistoryBlockManager.TraceFormat = GetTraceFormat(out version);
                        CallHistoryBlockManager.Progress += new ProgressEventHandler(OnBlockProgress);
                        CallHistoryBlockManager.CheckCancel += new CancelCheck(IsCancelled);
                    }
                    catch
                    {
                    }
                }
                if (TraceState.ExportTemplate != null)
                {
                    ApplyExportTemplate(analysisData, TraceState.ExportTemplate);
                }
                // The license is polled up to 50 times, 100 ms apart, which is about five seconds
                // at most. A further check below decides between returning the data and throwing.
                for (int attempt = 0; attempt < 50; attempt++)
                {
                    if (licenseChecker.CheckLicense(true))
                    {
                        break;
                    }
                    Thread.Sleep(100);
                }
                if (licenseChecker.CheckLicense(true))
                {
                    analysisData.TraceProfilerInfo = Clocks.CurrentProfile.GetProfilerInfo();
                    return analysisData;
                }
                // Reached when the license still fails after polling. The parsed data is dropped,
                // and only the resource message reaches the caller.
                throw new Exception(ResourceStrings.ReadString(1432));
            }
            finally
            {
                Completed?.Invoke(this, null);
            }
        }
        /// <summary>
        /// Builds a standalone profile from a trace output. LoadTrace uses it for the call history
        /// blocks, and ApplyExportTemplate uses it for the comparison trace. HasNewBlackBoxFormat
        /// compares only the part of ProductVersion before the first space.
        /// </summary>
        internal static ProfileInfo2 BuildTraceContext(string tracePath, TraceOutput traceOutput)
        {
            ProfileInfo2 profile = new ProfileInfo2(tracePath)
            {
                StartTime = traceOutput.TraceItems.StartHighTime >> 4 << 32,
                SyncTime = new TimePair
                {
                    Time = traceOutput.SynchroTime.Time.value,
                    CPUTicks = traceOutput.SynchroTime.Ticks.count
                },
                Overhead = new ProfilerOverhead(traceOutput.ProfilerOverhead.TimeBlackBoxed, traceOutput.ProfilerOverhead.TimeWithoutChildren)
                {
                    GetCPUTimeOverhead = traceOutput.ProfilerOverhead.GetCPUTime
                },
                ClockSpeed = traceOutput.TraceItems.ClockSpeed,
                HasNewBlackBoxFormat = new Version(traceOutput.ProductVersion.Split(' ')[0]) >= new Version(ResourceStrings.ReadString(1475)),
                Methods = new MethodRegistry()
            };
            // Unlike LoadTrace, each registration here is wrapped, so a method that fails to
            // register is skipped and the rest still load.
            if (traceOutput.Methods != null)
            {
                for (int num = 0; num < traceOutput.Methods.Length; num++)
                {
                    try
                    {
                        profile.Methods.Register((uint)traceOutput.Methods[num].ID, traceOutput.Methods[num].Name, true, traceOutput.Methods[num].NumberOfCalls, traceOutput.Methods[num].LengthOfDataTrace, traceOutput.Methods[num].ILSize);
                    }
                    catch
                    {
                    }
                }
            }
            // The two highest IDs, 4294967295 and 4294967294, are reserved for two synthetic
            // entries named from resources. Trace method IDs that use them would collide.
            uint num2 = uint.MaxValue;
            num2--;
            profile.Methods.Register(uint.MaxValue, ResourceStrings.ReadString(1488), true, 0L, 0L, 0);
            profile.Methods.Register(num2, ResourceStrings.ReadString(1499), true, 0L, 0L, 0);
            if (traceOutput.Threads != null)
            {
                for (int num = 0; num < traceOutput.Threads.Length; num++)
                {
                    long id = traceOutput.Threads[num].ID;
                    string value = traceOutput.Threads[num].Name;
                    if (!profile.ThreadNames.ContainsKey(id))
                    {
                        profile.ThreadNames.Add(id, value);
                    }
                    else
                    {
                        profile.ThreadNames[id] = value;
                    }
                }
            }
            if (traceOutput.EmptyMethods != null)
            {
                for (int num = 0; num < traceOutput.EmptyMethods.Length; num++)
                {
                    try
                    {
                        profile.Methods.Register((uint)traceOutput.EmptyMethods[num].ID, traceOutput.EmptyMethods[num].Name, true, traceOutput.EmptyMethods[num].NumberOfCalls, traceOutput.EmptyMethods[num].LengthOfDataTrace, traceOutput.EmptyMethods[num].ILSize);
                    }
                    catch
                    {
                    }
                }
            }
            // Only the first target computer and its first target process are read. An output
            // without either throws here.
            ProjectTargetComputerTargetProcess targetProcess = traceOutput.Project.TargetComputer[0].TargetProcess[0];
            if (targetProcess.Advanced.RecordCPUTimes != null)
            {
                // The CPU time type is copied whenever the setting exists, even when recording is
                // disabled. HasCpuTime below depends on the enabled flag as well.
                profile.CpuTraceType = (ProfileInfo2.CpuTimeType)targetProcess.Advanced.RecordCPUTimes.Type;
            }
            ProjectTargetComputerTargetProcessAdvancedRecordCPUTimes recordCPUTimes = targetProcess.Advanced.RecordCPUTimes;
            // HasCpuTime is static, so the last context built decides it. A template comparison
            // therefore overrides the value set for the main trace.
            if (recordCPUTimes != null && recordCPUTimes.EnabledSpecified && recordCPUTimes.Enabled)
            {
                ProfileTableBuilder.HasCpuTime = true;
            }
            else
            {
                ProfileTableBuilder.HasCpuTime = false;
            }
            return profile;
        }
        /// <summary>
        /// Returns the extended-file path, which is the trace path plus a resource suffix. Along
        /// the way it checks that the trace itself can be loaded and throws ArgumentException when
        /// it cannot.
        /// </summary>
        private static string GetExtendedTracePath(string tracePath)
        {
            string text = tracePath + ResourceStrings.ReadString(1528);
            // A null path skips every check, and the concatenation above yields just the suffix.
            if (tracePath == null)
            {
                return text;
            }
            if (!File.Exists(tracePath))
            {
                throw new ArgumentException(ResourceStrings.ReadString(1545) + tracePath + ResourceStrings.ReadString(1578));
            }
            // When a usable extended file exists, the entries file is not needed and is not
            // checked.
            if (!TraceState.InternalTraceEnabled && File.Exists(text) && TraceState.ExtendedExportEnabled)
            {
                return text;
            }
            // The entries file sits next to the trace with its own suffix. It must exist and be
            // non-empty for a full parse.
            string path = tracePath + ResourceStrings.ReadString(1331);
            if (!File.Exists(path))
            {
                throw new ArgumentException(ResourceStrings.ReadString(1545) + path + ResourceStrings.ReadString(1578));
            }
            if (new FileInfo(path).Length == 0L)
            {
                throw new ArgumentException(ResourceStrings.ReadString(1581) + path + ResourceStrings.ReadString(1606));
            }
            return text;
        }
        /// <summary>
        /// Loads a saved call tree and derives the forward and reverse trees, their tables and a
        /// thread table. The returned data keeps the loaded tree as both the current and the
        /// original tree.
        /// </summary>
        private AnalysisData LoadExtendedTrace(CallNodeRecord record, string extendedPath)
        {
            uint startThreadId;
            // Load returns a new record that replaces the passed-in one. The passed record only
            // carries the profile into the load.
            record = record.Load(extendedPath, out startThreadId);
            // Removing the handler twice and adding it twice keeps exactly two subscriptions after
            // each call, provided two or fewer were present before. Repeated loads therefore do
            // not pile up handlers.
            CallNodeRecord.Progress -= new ProgressEventHandler(OnBlockProgress);
            CallNodeRecord.Progress -= new ProgressEventHandler(OnBlockProgress);
            CallNodeRecord.Progress += new ProgressEventHandler(OnBlockProgress);
            CallNodeRecord.Progress += new ProgressEventHandler(OnBlockProgress);
            int num = 0;
            AnalysisData analysisData = new AnalysisData
            {
                CallTree = record,
                OriginalCallTree = record
            };
            CallNodeRecord reverseTree;
            // When building the reverse tree runs out of memory, the load continues without it. A
            // collection is forced to reclaim the partial tree, and the reverse table and root
            // stay null.
            try
            {
                reverseTree = record.CreateReverse();
            }
            catch (OutOfMemoryException)
            {
                reverseTree = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            analysisData.ReverseCallTree = reverseTree;
            analysisData.OriginalReverseCallTree = reverseTree;
            analysisData.CallTree.Initialize();
            reverseTree?.Initialize();
            // The counter passed by reference numbers table rows. It is reset before the reverse
            // table, so both tables start from zero.
            analysisData.CallTable = record.BuildTable(ref num, false);
            analysisData.OriginalCallTable = analysisData.CallTable;
            analysisData.CallRoot = analysisData.CallTable.GetRoot();
            if (reverseTree != null)
            {
                num = 0;
                analysisData.ReverseCallTable = reverseTree.BuildTable(ref num, true);
                analysisData.OriginalReverseCallTable = analysisData.ReverseCallTable;
                analysisData.ReverseCallRoot = analysisData.ReverseCallTable.GetRoot();
            }
            // Both columns are strings and form a composite primary key, so each thread ID can
            // appear only once.
            DataColumn column = new DataColumn(ResourceStrings.ReadString(1633), typeof(string));
            DataColumn column2 = new DataColumn(ResourceStrings.ReadString(1125), typeof(string));
            analysisData.ThreadTable = new DataTable();
            analysisData.ThreadTable.Columns.Add(column);
            analysisData.ThreadTable.Columns.Add(column2);
            analysisData.ThreadTable.PrimaryKey = new DataColumn[2] { column, column2 };
            analysisData.ThreadTable.Clear();
            // A sorted list keyed by thread ID removes duplicates among the root's children and
            // orders the rows by ascending ID. Both columns end up holding the same thread ID.
            SortedList<uint, object> sortedList = new SortedList<uint, object>();
            foreach (CallNodeRecord item in ((CallNodeRecord)analysisData.CallRoot).Children)
            {
                CallNodeRecord child = item;
                object obj = child.Header.ThreadId;
                sortedList[child.Header.ThreadId] = obj;
            }
            foreach (uint key in sortedList.Keys)
            {
                object obj = sortedList[key];
                DataRow dataRow = analysisData.ThreadTable.NewRow();
                dataRow[ResourceStrings.ReadString(1633)] = key;
                dataRow[ResourceStrings.ReadString(1125)] = obj;
                analysisData.ThreadTable.Rows.Add(dataRow);
            }
            Hashtable hashtable = new Hashtable();
            foreach (uint methodId in Clocks.CurrentProfile.Methods.Ids)
            {
                MethodInfo methodInfo = Clocks.CurrentProfile.Methods.GetMethod(methodId);
                if (!string.IsNullOrEmpty(methodInfo.Group) && !hashtable.ContainsKey(methodInfo.Group))
                {
                    hashtable[methodInfo.Group] = true;
                }
            }
            // The start thread ID from the file is written into the header last, after the tables
            // have been built.
            record.Header.StartThreadId = startThreadId;
            return analysisData;
        }
        /// <summary>
        /// Loads a second trace from templatePath as a comparison and compares its call tree with
        /// data's. It then rebuilds data's reverse tree, tables and roots from the compared tree.
        /// </summary>
        private void ApplyExportTemplate(AnalysisData data, string templatePath)
        {
            string entriesPath = templatePath + ResourceStrings.ReadString(1331);
            // Validating through GetExtendedTracePath can throw ArgumentException before the
            // FileNotFoundException checks below are reached.
            string extendedPath = GetExtendedTracePath(templatePath);
            if (!File.Exists(templatePath))
            {
                throw new FileNotFoundException(ResourceStrings.ReadString(1638), templatePath);
            }
            // One of the two sources must exist, either the saved extended tree or the entries
            // file for a full parse.
            if (!File.Exists(extendedPath) && !File.Exists(entriesPath))
            {
                throw new FileNotFoundException(ResourceStrings.ReadString(1638), entriesPath);
            }
            ProgressInfo progressInfo = new ProgressInfo
            {
                Value = 0.0,
                Message = ResourceStrings.ReadString(1687)
            };
            Progress?.Invoke(this, progressInfo);
            TraceOutput traceOutput = OutputConverter.LoadOutput(templatePath);
            // Building the context also overwrites the static HasCpuTime flag with the template's
            // setting.
            Clocks.ComparisonProfile = BuildTraceContext(templatePath, traceOutput);
            AnalysisData comparisonData;
            // A failed extended load clears the comparison profile's records before the virtual
            // trace parse. That way, partial records from the failed attempt do not remain.
            if (!TraceState.InternalTraceEnabled && File.Exists(extendedPath))
            {
                try
                {
                    CallNodeRecord record = new CallNodeRecord
                    {
                        Profile = Clocks.ComparisonProfile
                    };
                    comparisonData = LoadExtendedTrace(record, extendedPath);
                    Clocks.ComparisonProfile = comparisonData.CallTree.Profile;
                }
                catch
                {
                    Clocks.ComparisonProfile.Records.Clear();
                    comparisonData = LoadVirtualTrace(entriesPath, traceOutput);
                }
                finally
                {
                    Completed?.Invoke(this, null);
                }
            }
            else
            {
                Clocks.ComparisonProfile.Records.Clear();
                comparisonData = LoadVirtualTrace(entriesPath, traceOutput);
            }
            // The comparison profile is taken from the loaded tree, so it is the profile object
            // actually attached to the comparison data.
            Clocks.ComparisonProfile = comparisonData.CallTree.Profile;
            bool compared = data.CallTree.Compare(comparisonData.CallTree, data.CallRoot, comparisonData.CallRoot);
            CallNodeRecord.ComparisonResult comparisonResult = data.CallTree.GetComparisonResult(false);
            // The node chosen by the comparison becomes the profile's reference node before the
            // reverse tree is rebuilt from the compared tree.
            data.CallTree.Profile.ReferenceNode = data.CallTree.ComparisonNode;
            data.ReverseCallTree = data.CallTree.CreateReverse();
            int num = 0;
            data.CallTable = data.CallTree.BuildTable(ref num, false);
            // The row counter is not reset here, so reverse table numbering continues from the
            // forward table's last value.
            data.ReverseCallTable = data.ReverseCallTree.BuildTable(ref num, true);
            data.CallRoot = data.CallTable.GetRoot();
            data.ReverseCallRoot = data.ReverseCallTable.GetRoot();
            // Stored after a successful comparison. LoadTrace checks this field to decide whether
            // to apply a template.
            TraceState.ExportTemplate = templatePath;
            Progress?.Invoke(this, ProgressInfo.Done);
        }
        /// <summary>
        /// Parses an entries file into analysis data against Clocks.ComparisonProfile. It returns
        /// null when the builder throws anything other than ArgumentException.
        /// </summary>
        private AnalysisData LoadVirtualTrace(string entriesPath, TraceOutput traceOutput)
        {
            // A maximum trace string length of 256 is used unless the current trace's callback
            // settings give one. The limit comes from the current trace, not from the template's
            // output.
            long num = 256L;
            ProjectTargetComputerTargetProcess targetProcess = TraceState.CurrentTrace.Project.TargetComputer[0].TargetProcess[0];
            if (targetProcess.CallbackAPI.CallbackAPIParameters.MaxTraceStringLength != null)
            {
                num = targetProcess.CallbackAPI.CallbackAPIParameters.MaxTraceStringLength.Value;
            }
            VirtualTraceEntryList virtualTraceEntryList = new VirtualTraceEntryList(entriesPath, TraceState.AnyTraceMessagesEnabled, traceOutput.TraceItems.StartHighTime, traceOutput.TraceItems.StartThreadID, num);
            // The format and version come from TraceState.CurrentTrace as well, and the version is
            // recorded on the comparison profile.
            ApplyTraceFormat(Clocks.ComparisonProfile, virtualTraceEntryList);
            AnalysisData analysisData = null;
            ProfileTableBuilder builder = new ProfileTableBuilder();
            ProfileTableBuilder.AggregationLevel = (ProfileTableBuilder.AggregationType)SpeedTraceConfiguration.AggregationLevel;
            builder.ProgressChanged += new EventHandler<TraceProgressEventArgs>(OnTraceProgress);
            builder.MessageReceived += new EventHandler<TraceMessageEventArgs>(OnTraceMessage);
            try
            {
                builder.Profile = Clocks.ComparisonProfile;
                builder.TraceFrom = 0L;
                builder.TraceTill = long.MaxValue;
                builder.UseMemoryFilter = false;
                analysisData = builder.Build(false, virtualTraceEntryList, Progress, new CancelCheck(IsCancelled));
                virtualTraceEntryList.Close(true);
            }
            catch (ArgumentException)
            {
                // ArgumentException is rethrown to the caller, and every other failure is
                // swallowed. In that case the entry list is not closed, and null is returned.
                throw;
            }
            catch
            {
            }
            return analysisData;
        }
        /// <summary>
        /// Trace messages from the builder are ignored.
        /// </summary>
        private void OnTraceMessage(object sender, TraceMessageEventArgs e)
        {
        }
        /// <summary>
        /// Fine-grained builder progress is ignored. Progress reaches callers through the Progress
        /// delegate passed to the builder instead.
        /// </summary>
        private void OnTraceProgress(object sender, TraceProgressEventArgs e)
        {
        }
        private AnalysisData LoadTraceData(string tracePath, long startTime, uint startThreadId)
        {
            TraceRequest request = new TraceRequest
            {
                Path = tracePath,
                StartTime = startTime,
                ThreadId = startThreadId
            };
            return ProcessRequest(request);
        }
        /// <summary>
        /// Runs the full parse of the entries file into Clocks.CurrentProfile. It reports progress,
        /// rejects incomplete auto-saved traces and saves the extended tree when the whole range
        /// was loaded.
        /// </summary>
        private AnalysisData ProcessRequest(TraceRequest request)
        {
            // This flag is set when a first or last timestamp restricts the range. A restricted
            // result is never written as the extended file.
            bool flag = false;
            AnalysisData analysisData = null;
            string path = request.Path;
            long startTime = request.StartTime;
            uint startThreadId = request.ThreadId;
            ProgressInfo progressInfo = new ProgressInfo();
            try
            {
                progressInfo.Value = 0.0;
                progressInfo.Message = ResourceStrings.ReadString(1770);
                Progress?.Invoke(this, progressInfo);
                string entriesPath = path + ResourceStrings.ReadString(1331);
                long maxTraceStringLength = 256L;
                if (TraceState.CurrentTrace.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.MaxTraceStringLength != null)
                {
                    maxTraceStringLength = TraceState.CurrentTrace.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.MaxTraceStringLength.Value;
                }
                // The history and sync point writers are static on ProfileTableBuilder and write
                // files named from the entries path plus resource suffixes.
                ProfileTableBuilder.CallHistoryWriter = new CallHistoryWriter(entriesPath + ResourceStrings.ReadString(1863));
                ProfileTableBuilder.SyncPointWriter = new SyncPointWriter(entriesPath + ResourceStrings.ReadString(1880));
                VirtualTraceEntryList virtualTraceEntryList = new VirtualTraceEntryList(entriesPath, TraceState.AnyTraceMessagesEnabled, startTime, startThreadId, maxTraceStringLength);
                int version = ApplyTraceFormat(Clocks.CurrentProfile, virtualTraceEntryList);
                long foundCount = 0L;
                long expectedCount = 0L;
                // A result of 0 means no check or no problem. A result of 1 and any other positive
                // value give two different messages, and the second reports how many entries are
                // missing. For example, 100 expected and 97 found reports 3 of 100.
                int autoSaveResult = CheckAutoSave(path, virtualTraceEntryList, version, ref expectedCount, ref foundCount);
                if (autoSaveResult > 0)
                {
                    Completed?.Invoke(this, null);
                    if (autoSaveResult == 1)
                    {
                        throw new Exception(ResourceStrings.ReadString(1891));
                    }
                    throw new Exception(string.Format(ResourceStrings.ReadString(2279), expectedCount - foundCount, expectedCount));
                }
                // The range covers every entry by default, from 0 to Count. A positive first or
                // last timestamp replaces the matching bound.
                long num = 0L;
                long num2 = virtualTraceEntryList.Count;
                if (TraceState.FirstTimestamp > 0)
                {
                    num = TraceState.FirstTimestamp;
                }
                if (TraceState.LastTimestamp > 0)
                {
                    num2 = TraceState.LastTimestamp;
                }
                bool flag2 = false;
                if (TraceState.FirstTimestamp > 0)
                {
                    flag = true;
                }
                if (TraceState.LastTimestamp > 0)
                {
                    flag = true;
                }
                TraceLoadOptions options = new TraceLoadOptions
                {
                    InternalTrace = TraceState.InternalTraceEnabled,
                    TracePath = entriesPath,
                    UseMemoryFilter = false,
                    FirstEntry = num,
                    LastEntry = num2,
                    Entries = virtualTraceEntryList,
                    Progress = Progress,
                    Cancel = new CancelCheck(IsCancelled),
                    MessageHandler = new EventHandler<TraceMessageEventArgs>(OnTraceMessage),
                    ProgressHandler = new EventHandler<TraceProgressEventArgs>(OnTraceProgress),
                    TraceProfileInfo = Clocks.CurrentProfile
                };
                try
                {
                    // The first branch is taken for internal traces, single-processor machines or
                    // a restricted range. Otherwise the build is the same, but the start thread ID
                    // is also copied from the current trace.
                    if ((TraceState.InternalTraceEnabled || Environment.ProcessorCount == 1) | flag2 || num != 0L || num2 != virtualTraceEntryList.Count)
                    {
                        analysisData = TraceLoader.Build(options);
                    }
                    else
                    {
                        analysisData = TraceLoader.Build(options);
                        analysisData.StartThreadId = TraceState.CurrentTrace.TraceItems.StartThreadID;
                    }
                    // The list is closed with true after a successful build, and the finally block
                    // closes it again with false on every path, failures included.
                    virtualTraceEntryList.KeepAlive = false;
                    virtualTraceEntryList.Close(true);
                }
                catch (ArgumentException ex)
                {
                    // Only an ArgumentException carrying the parameter name in resource 2791's
                    // neighbour 2687 is turned into a new exception. Any other ArgumentException
                    // is passed on as it is.
                    if (ex.ParamName == ResourceStrings.ReadString(2687))
                    {
                        throw new Exception(ResourceStrings.ReadString(2710));
                    }
                    throw;
                }
                finally
                {
                    virtualTraceEntryList.Close(false);
                }
                // Only a load of the full range writes the extended file.
                if (!flag)
                {
                    SaveExtendedTrace(analysisData);
                }
                // These static events gain one more subscription on every call, and
                // CallNodeRecord.CheckCancel gains two.
                CallHistoryEntry.CheckCancel += new CancelCheck(IsCancelled);
                CallNodeRecord.CheckCancel += new CancelCheck(IsCancelled);
                CallNodeRecord.Progress += Progress;
                CallNodeRecord.CheckCancel += new CancelCheck(IsCancelled);
                // 0.99 marks the final stage. ProgressInfo.Done follows from the finally block.
                progressInfo.Value = 0.99;
                progressInfo.Message = ResourceStrings.ReadString(2739);
                Progress?.Invoke(this, progressInfo);
                return analysisData;
            }
            finally
            {
                // Both events fire on every exit, including the exception paths, so Completed can
                // fire more than once for a single request.
                Progress?.Invoke(this, ProgressInfo.Done);
                Completed?.Invoke(this, null);
            }
        }
        /// <summary>
        /// Returns 0 when the version is below 30301 or auto-save is off. Otherwise the validator's
        /// result decides, and it also fills the expected and found counts.
        /// </summary>
        private static int CheckAutoSave(string tracePath, VirtualTraceEntryList entries, int version, ref long expectedCount, ref long foundCount)
        {
            if (version < 30301)
            {
                return 0;
            }
            if (!TraceState.CurrentTrace.Project.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveToDisk)
            {
                return 0;
            }
            string entriesPath = tracePath + ResourceStrings.ReadString(1331);
            long cacheSize = TraceState.CurrentTrace.Project.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveCacheSize;
            return AutoSaveValidator.Check(entriesPath, cacheSize, ref expectedCount, ref foundCount);
        }
        /// <summary>
        /// Writes the call tree as the extended file next to TraceState.TraceFilePath rather than
        /// the request path. It does nothing when that path is null or empty.
        /// </summary>
        private static void SaveExtendedTrace(AnalysisData data)
        {
            if (!string.IsNullOrEmpty(TraceState.TraceFilePath))
            {
                string extendedPath = TraceState.TraceFilePath + ResourceStrings.ReadString(1528);
                // An existing file is deleted before saving, so the new tree replaces it.
                if (File.Exists(extendedPath))
                {
                    File.Delete(extendedPath);
                }
                data.CallTree.Save(extendedPath, false);
            }
        }
        private static Pelreza.SpeedTrace.TraceProcessing.VirtualTraceEntryList.TraceFormat GetTraceFormat(out int version)
        {
            // The auto-save setting picks TraceJar or Normal. A high enough version overrides it
            // either way.
            Pelreza.SpeedTrace.TraceProcessing.VirtualTraceEntryList.TraceFormat traceFormat = TraceState.CurrentTrace.Project.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveToDisk ? Pelreza.SpeedTrace.TraceProcessing.VirtualTraceEntryList.TraceFormat.TraceJar : Pelreza.SpeedTrace.TraceProcessing.VirtualTraceEntryList.TraceFormat.Normal;
            string[] array = TraceState.CurrentTrace.ProductVersion.Split('.');
            // The first three dot-separated parts are packed as major*10000 + minor*100 + patch.
            // For example, 3.4.6 gives (3*100+4)*100+6 = 30406, which is above 30405 and selects
            // ExtendedV40, while 3.1.9 gives 30109 and selects NormalV31.
            version = (Convert.ToInt32(array[0]) * 100 + Convert.ToInt32(array[1])) * 100 + Convert.ToInt32(array[2]);
            if (version > 30108)
            {
                traceFormat = Pelreza.SpeedTrace.TraceProcessing.VirtualTraceEntryList.TraceFormat.NormalV31;
            }
            if (version > 30405)
            {
                traceFormat = Pelreza.SpeedTrace.TraceProcessing.VirtualTraceEntryList.TraceFormat.ExtendedV40;
            }
            return traceFormat;
        }
        /// <summary>
        /// Sets the entry list's format and records the packed version on the given profile. The
        /// version is returned for the auto-save check.
        /// </summary>
        private int ApplyTraceFormat(ProfileInfo2 profile, VirtualTraceEntryList entries)
        {
            entries.FormatOfTrace = GetTraceFormat(out var version);
            profile.TraceInfo.VersionNumber = version;
            return version;
        }
        /// <summary>
        /// Concatenates one fragment per filter entry loaded from TraceState.TraceTitle. It returns
        /// null when there is no title or when no entry is included or excluded.
        /// </summary>
        private static string BuildFilterPattern()
        {
            string text = null;
            if (TraceState.TraceTitle != null)
            {
                ProfileFilter profileFilter = ProfileFilterConverter.LoadOutput(TraceState.TraceTitle);
                for (int i = 0; i < profileFilter.ProfileFilterEntry.Length; i++)
                {
                    ProfileFilterProfileFilterEntry profileFilterProfileFilterEntry = profileFilter.ProfileFilterEntry[i];
                    // Included entries add the pattern followed by the group, wrapped in resource
                    // separators. Excluded entries add the pattern and a different marker. Entries
                    // that are neither are skipped.
                    if (profileFilterProfileFilterEntry.Included)
                    {
                        text = text + profileFilterProfileFilterEntry.FunctionPattern + ResourceStrings.ReadString(2778) + profileFilterProfileFilterEntry.Group + ResourceStrings.ReadString(2781);
                    }
                    else if (profileFilterProfileFilterEntry.Excluded)
                    {
                        text = text + profileFilterProfileFilterEntry.FunctionPattern + ResourceStrings.ReadString(2784);
                    }
                }
            }
            return text;
        }
        /// <summary>
        /// Progress from block loading is ignored.
        /// </summary>
        private void OnBlockProgress(object sender, ProgressInfo progressInfo)
        {
        }
        /// <summary>
        /// Always returns false, so no load that polls this callback is ever cancelled.
        /// </summary>
        private bool IsCancelled(object sender)
        {
            return false;
        }
        /// <summary>
        /// Releases nothing. Files opened during a load are closed inside the load methods
        /// themselves.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
