using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Pelreza.SpeedTrace.Analysis.BasicTraceProcessing;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Xunit;

namespace SpeedTrace.Tests
{
    /// <summary>
    /// Writes small recorded traces as the project's readers read them: the trace output (XML of
    /// TraceOutputV1_3, as OutputConverter loads it) and its ".rawdata" entries (32-bit words, as
    /// VirtualTraceEntryList decodes them: tag in the low four bits of the first word, time above it).
    /// </summary>
    internal class TraceMaker
    {
        public const long ClockSpeed = 1000000;
        private readonly List<uint> _words = new List<uint>();
        private readonly Dictionary<uint, string> _methods = new Dictionary<uint, string>();

        public TraceMaker Method(uint id, string name)
        {
            _methods[id] = name;
            return this;
        }

        /// <summary>
        /// A call on the thread at the time in ticks (entry tag 2: time, method, thread).
        /// </summary>
        public TraceMaker Call(uint thread, long ticks, uint method)
        {
            _words.Add((uint)(ticks << 4) | 2);
            _words.Add(method);
            _words.Add(thread);
            return this;
        }

        /// <summary>
        /// A return on the thread at the time in ticks (entry tag 6: time, thread).
        /// </summary>
        public TraceMaker Return(uint thread, long ticks)
        {
            _words.Add((uint)(ticks << 4) | 6);
            _words.Add(thread);
            return this;
        }

        public string Write(string directory, string name)
        {
            Directory.CreateDirectory(directory);
            string path = Path.Combine(directory, name);
            using (var writer = new BinaryWriter(File.Create(path + ".rawdata")))
                foreach (uint word in _words)
                    writer.Write(word);

            var process = new ProjectTargetComputerTargetProcess
            {
                Name = "app.exe",
                StartArguments = "/run",
                TraceBuffer = new ProjectTargetComputerTargetProcessTraceBuffer(),
                CallbackAPI = new ProjectTargetComputerTargetProcessCallbackAPI
                {
                    CallbackAPIParameters = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters()
                },
                Advanced = new ProjectTargetComputerTargetProcessAdvanced()
            };
            var output = new TraceOutput
            {
                SchemaVersion = VersionInfo.SchemaVersionOutput_V1_3,
                ProductVersion = "4.0.32",
                GUID = Guid.NewGuid().ToString(),
                TraceItems = new TraceOutputTraceItems { PID = "4711", ClockSpeed = ClockSpeed, StartHighTime = 0, StartThreadID = 1 },
                SynchroTime = new TraceOutputSynchroTime
                {
                    Time = new TraceOutputSynchroTimeTime { value = new DateTime(2024, 1, 2, 3, 4, 5) },
                    Ticks = new TraceOutputSynchroTimeTicks { count = 0 }
                },
                ProfilerOverhead = new TraceOutputProfilerOverhead(),
                Methods = _methods.Select(m => new TraceOutputMethod { ID = m.Key, Name = m.Value, NumberOfCalls = 1 }).ToArray(),
                Threads = new[] { new TraceOutputThread { ID = 1, Name = "main" }, new TraceOutputThread { ID = 2, Name = "worker" } },
                Project = new Project
                {
                    TargetComputer = new[] { new ProjectTargetComputer { Name = "host", TargetProcess = new[] { process } } }
                }
            };
            using (var stream = File.Create(path))
                new XmlSerializer(typeof(TraceOutput)).Serialize(stream, output);
            return path;
        }

        /// <summary>
        /// Thread 1: Main calls Work twice, then Helper, which calls Work; thread 2 runs Work once.
        /// </summary>
        public static TraceMaker Sample()
        {
            return new TraceMaker()
                .Method(1, "App.Program::Main()")
                .Method(2, "App.Program::Work(int)")
                .Method(3, "App.Program::Helper()")
                .Call(1, 10, 1)
                .Call(1, 20, 2).Return(1, 50)
                .Call(2, 60, 2)
                .Call(1, 90, 2).Return(1, 130)
                .Return(2, 150)
                .Call(1, 180, 3)
                .Call(1, 185, 2).Return(1, 205)
                .Return(1, 210)
                .Return(1, 270);
        }
    }

    public class AnalysisTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "analysis-tests-" + Guid.NewGuid().ToString("N"));

        public AnalysisTests()
        {
            // A setting of this machine: the clock timeline kind the loader parses by name.
            SpeedTraceConfiguration.TraceProcessionClockTimeType = "Time";
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// What TraceProcessorX.LoadOutputData does before its licence check: the trace's method
        /// table and threads, then the analysis (its private DoAnalysis), with the same options.
        /// </summary>
        private static AnalyzedData Analyze(string path, bool withTrace = false)
        {
            MainClass.GetTrace = withTrace;
            TraceOutput output = OutputConverter.LoadOutput(path);
            TraceProfilersInfo.InfoMain = TraceProcessorX.GetTpi(path, output);
            TraceProfilersInfo.InfoReference = new TraceProfileInfo(path) { MethodTable = new Pelreza.SpeedTrace.TraceProcessing.MethodInfo() };
            MainClass.TraceOutput = output;
            var loader = new TraceProcessorX();
            var doAnalysis = typeof(TraceProcessorX).GetMethod("DoAnalysis", BindingFlags.NonPublic | BindingFlags.Instance);
            var data = (AnalyzedData)doAnalysis.Invoke(loader, new object[] { path, output.TraceItems.StartHighTime, output.TraceItems.StartThreadID });
            data.TraceOutput = output;
            data.TraceProfilerInfo = TraceProfilersInfo.InfoMain;
            return data;
        }

        private static CallTreeNode Function(AnalyzedData data, uint thread, uint method)
        {
            return data.Functions.Children.Single(f => f.RawData.ThreadID == thread && f.RawData.MethodId == method);
        }

        [Fact]
        public void ProfileOfATraceHasEachFunctionsCallsAndTimesPerThread()
        {
            AnalyzedData data = Analyze(TraceMaker.Sample().Write(_dir, "sample.speedtrace"));

            CallTreeNode main = Function(data, 1, 1);
            Assert.Equal(1u, main.RawData.Calls);
            Assert.Equal(260, main.RawData.MethodTime_Value);
            Assert.Equal(260 - 30 - 40 - 30, main.RawData.OwnTime_Value);
            CallTreeNode work = Function(data, 1, 2);
            Assert.Equal(3u, work.RawData.Calls);
            Assert.Equal(30 + 40 + 20, work.RawData.MethodTime_Value);
            Assert.Equal(20, work.RawData.MethodTime_MinValue);
            Assert.Equal(40, work.RawData.MethodTime_MaxValue);
            CallTreeNode helper = Function(data, 1, 3);
            Assert.Equal(30, helper.RawData.MethodTime_Value);
            Assert.Equal(10, helper.RawData.OwnTime_Value);
            Assert.Equal(90, Function(data, 2, 2).RawData.MethodTime_Value);
            Assert.Equal(4, data.Functions.Children.Count());

            // All threads together: Work's four calls.
            CallTreeNode allWork = data.FunctionsAllThreads.Children.Single(f => f.RawData.MethodId == 2);
            Assert.Equal(4u, allWork.RawData.Calls);
            Assert.Equal(180, allWork.RawData.MethodTime_Value);
        }

        [Fact]
        public void ComparedWithAReferenceEachFunctionCarriesTheReferenceValues()
        {
            string reference = new TraceMaker()
                .Method(1, "App.Program::Main()")
                .Method(2, "App.Program::Work(int)")
                .Call(1, 10, 1)
                .Call(1, 20, 2).Return(1, 40)
                .Return(1, 100)
                .Write(_dir, "reference.speedtrace");
            AnalyzedData data = Analyze(TraceMaker.Sample().Write(_dir, "main.speedtrace"));

            // What LoadOutputData does when the trace is compared (TraceResult.CompareProfiles).
            typeof(TraceProcessorX).GetMethod("CompareToReference", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new TraceProcessorX(), new object[] { data, reference });

            Assert.Equal(reference, MainClass.CompareToReference);
            CallTreeNode work = Function(data, 1, 2);
            Assert.Equal(3u, work.RawData.Calls);
            Assert.Equal(1u, work.RawData.RawDataReference.Calls);
            Assert.Equal(20, work.RawData.RawDataReference.MethodTime);
            CallTreeNode main = Function(data, 1, 1);
            Assert.Equal(90, main.RawData.RawDataReference.MethodTime);
            Assert.Equal(70, main.RawData.RawDataReference.OwnTime);
            // Helper ran in the main trace only; thread 2 is matched to no reference thread.
            Assert.Null(Function(data, 1, 3).RawData.RawDataReference);
            Assert.Null(Function(data, 2, 2).RawData.RawDataReference);
        }

        [Fact]
        public void AReferenceRecordedByAnOlderVersionIsReadInItsOwnFormat()
        {
            // Version 3.4.5 wrote each entry's thread as a step from the one before: Main runs on
            // thread 1, Work on thread 2 (step 1), and Main returns on thread 1 (step 2^32 - 1).
            string reference = new TraceMaker()
                .Method(1, "App.Program::Main()")
                .Method(2, "App.Program::Work(int)")
                .Call(0, 10, 1)
                .Call(1, 20, 2).Return(0, 40)
                .Return(uint.MaxValue, 100)
                .Write(_dir, "reference.speedtrace");
            File.WriteAllText(reference, File.ReadAllText(reference).Replace("4.0.32", "3.4.5"));
            AnalyzedData data = Analyze(TraceMaker.Sample().Write(_dir, "main.speedtrace"));

            try
            {
                typeof(TraceProcessorX).GetMethod("CompareToReference", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(new TraceProcessorX(), new object[] { data, reference });
            }
            finally
            {
                MainClass.CompareToReference = null;
            }

            Assert.Equal(90, Function(data, 1, 1).RawData.RawDataReference.MethodTime);
            Assert.Null(Function(data, 1, 2).RawData.RawDataReference);
        }

        [Fact]
        public void AFailureWhileTheReferenceIsAnalysedIsPassedOn()
        {
            string reference = new TraceMaker().Method(1, "App.Program::Main()").Call(1, 10, 1).Return(1, 100).Write(_dir, "reference.speedtrace");
            AnalyzedData data = Analyze(TraceMaker.Sample().Write(_dir, "main.speedtrace"));
            var loader = new TraceProcessorX();
            // The progress window fails once the reference's analysis reports it is complete.
            loader.LoadProgress += (sender, progress) => { if (progress == ProgressInfo.Complete) throw new InvalidOperationException("window closed"); };

            var error = Assert.Throws<TargetInvocationException>(() => typeof(TraceProcessorX)
                .GetMethod("CompareToReference", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(loader, new object[] { data, reference }));
            Assert.IsType<InvalidOperationException>(error.InnerException);
        }

        [Fact]
        public void AProfileSavedBesideTheTraceLoadsBackWithTheSameFunctions()
        {
            string path = TraceMaker.Sample().Write(_dir, "cached.speedtrace");
            MainClass.FileName = path;
            try
            {
                AnalyzedData analysed = Analyze(path);
                Assert.True(File.Exists(path + ".Profile"));

                // The profile-only open of a trace reads that file instead of the raw entries.
                var root = new CallTreeNode { TraceProfilerInfo = TraceProfilersInfo.InfoMain };
                var cached = (AnalyzedData)typeof(TraceProcessorX).GetMethod("LoadProfileCache", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(new TraceProcessorX(), new object[] { root, path + ".Profile" });

                Assert.Equal(analysed.CallTree.RawData.Calls, cached.CallTree.RawData.Calls);
                foreach (CallTreeNode function in analysed.Functions.Children)
                {
                    CallTreeNode loaded = Function(cached, function.RawData.ThreadID, function.RawData.MethodId);
                    Assert.Equal(function.RawData.Calls, loaded.RawData.Calls);
                    Assert.Equal(function.RawData.MethodTime_Value, loaded.RawData.MethodTime_Value);
                    Assert.Equal(function.RawData.OwnTime_MinValue, loaded.RawData.OwnTime_MinValue);
                }
                Assert.Equal(2, cached.Threads.Rows.Count);
            }
            finally
            {
                MainClass.FileName = null;
            }
        }

        [Fact]
        public void TheTraceListsEachCallWithItsPlaceInTheRawTrace()
        {
            AnalyzedData data = Analyze(TraceMaker.Sample().Write(_dir, "trace.speedtrace"), withTrace: true);

            List<TraceNode> calls = data.Trace.Cast<TraceNode>().Where(n => n != n.TraceProfilerInfo.TraceRoot).ToList();
            Assert.Equal(6, calls.Count);
            TraceNode main = calls[0];
            Assert.Equal(1u, main.RawData.MethodID);
            Assert.Equal(0, main.IDStart);
            Assert.Equal(0, main.RawData.RelativeStartTimeStamp);
            Assert.Equal(260, main.RawData.RelativeEndTimeStamp);
            TraceNode firstWork = calls[1];
            Assert.Same(main, firstWork.Parent);
            // Each call entry is 3 words, each return 2: Work starts at word 3 and returns at word 6.
            Assert.Equal(3, firstWork.IDStart);
            Assert.Equal(6, firstWork.IDEnd);
            Assert.Equal("App.Program::Helper()", calls.Single(c => c.RawData.MethodID == 3).Name);
            Assert.Equal(2u, calls[2].RawData.ThreadID);
        }

        [Fact]
        public void TheSimplifyFilterSetBeforeTheTracesProfileInfoIsBuiltStays()
        {
            // LoadOutputData sets the filter from the filter file, then builds the profile info.
            string path = TraceMaker.Sample().Write(_dir, "simplify.speedtrace");
            Pelreza.SpeedTrace.Engine.MemberFunctionInfo.SimplifyFilter = "App.Program::Work*=2;";
            try
            {
                TraceProcessorX.GetTpi(path, OutputConverter.LoadOutput(path));
                Assert.Equal("App.Program::Work*=2;", Pelreza.SpeedTrace.Engine.MemberFunctionInfo.SimplifyFilter);
            }
            finally
            {
                Pelreza.SpeedTrace.Engine.MemberFunctionInfo.SimplifyFilter = null;
            }
        }

        [Fact]
        public void AProfileOfATimeWindowLeavesLaterOpensOfTheWholeTrace()
        {
            // The load fails here (no such trace) after its retries; the window must not outlast the call.
            Assert.ThrowsAny<Exception>(() => Pelreza.SpeedTrace.Analysis.TraceResult.OpenProfile(Path.Combine(_dir, "none.speedtrace"), 10, 20));
            Assert.Equal(-1, MainClass.From);
            Assert.Equal(-1, MainClass.Till);
        }

        [Fact]
        public void AProfileOpenedAfterAComparisonIsNotComparedWithItsReference()
        {
            // Both loads fail here (no such traces) after their retries; the reference must not outlast the comparison.
            string missing = Path.Combine(_dir, "none.speedtrace");
            Assert.ThrowsAny<Exception>(() => Pelreza.SpeedTrace.Analysis.TraceResult.CompareProfiles(missing, Path.Combine(_dir, "reference.speedtrace")));
            Assert.ThrowsAny<Exception>(() => Pelreza.SpeedTrace.Analysis.TraceResult.OpenProfile(missing));
            Assert.Null(MainClass.CompareToReference);
        }

        [Fact]
        public void AUserTraceMessageEndMethodIsAnEndMethodNotAStart()
        {
            var table = new Pelreza.SpeedTrace.TraceProcessing.MethodInfo();
            table.Add(1, "Pelreza.SpeedTrace.Instrumentation/Tracer/MemberFunctionTraceMessageEnd/string/void/6000001", true, 1, 0, 0);
            Assert.True(table.GetInfo(1).IsInternalTraceEndMethod);
            Assert.False(table.GetInfo(1).IsInternalTraceStartMethod);
        }

        [Fact]
        public void AnArgumentAfterAnInt64ArgumentIsReadAfterItsEightBytes()
        {
            // An argument entry (tag 9, 5 words): type codes 25 (Int64) and 8 (Int32), the 0 that
            // ends them, then the values.
            var bytes = new byte[1024];
            BitConverter.GetBytes((4u << 8) | 9).CopyTo(bytes, 0);
            bytes[4] = 25;
            bytes[5] = 8;
            BitConverter.GetBytes(5000000000L).CopyTo(bytes, 7);
            BitConverter.GetBytes(7).CopyTo(bytes, 15);

            var entry = (VirtualTraceEntryArgumentInfo)VirtualTraceEntryBase.CreateTraceEntry(bytes);

            Assert.Equal(new object[] { 5000000000L, 7 }, entry.DecodeStream(256, VirtualTraceEntryList.TraceFormat.CommonFormat3));
        }

        [Fact]
        public void SuspendTimeSinceTheLastChildIsNotChargedToTheEnclosingCall()
        {
            // Thread 1 was suspended from CPU time 150 to 250 (".dbg" entry: thread, wall start and
            // end, CPU start and end); the caller's last child ended at 100, the next call opens at 300.
            Directory.CreateDirectory(_dir);
            string suspends = Path.Combine(_dir, "run.dbg");
            using (var writer = new BinaryWriter(File.Create(suspends)))
            {
                writer.Write(1u); writer.Write(0L); writer.Write(0L); writer.Write(150L); writer.Write(250L);
            }
            var saved = TraceItem.SavePointManagerEx;
            TraceItem.SavePointManagerEx = new Pelreza.SpeedTrace.TraceProcessing.Tracing.SavePointManagerEx(suspends);
            try
            {
                var info = new TraceProfileInfo(suspends) { CpuTraceType = TraceProfileInfo.CPUInfoType.Tracing, ProfilerOverheadTimes = new ProfilerOverhead(0, 0) };
                var caller = new CallTreeCPUNode { TraceProfilerInfo = info, LastCPUTime = 50, LastCPUChildEndTime = 100 };
                var callee = new CallTreeCPUNode { TraceProfilerInfo = info, Parent = caller };
                callee.OpenCall(new TraceItem { threadId = 1, CPUTime = 300 }, null, null);
                Assert.Equal(300 - 100 - 100, caller.OwnCPUTime);
            }
            finally
            {
                TraceItem.SavePointManagerEx = saved;
            }
        }

        [Fact]
        public void AnUnreadableEntryInTheTraceIsReportedNotLeftAsNoResult()
        {
            string path = TraceMaker.Sample().Write(_dir, "unreadable.speedtrace");
            // After the calls, an entry of no known type (first byte 0xFF).
            using (var raw = new FileStream(path + ".rawdata", FileMode.Append))
                raw.Write(BitConverter.GetBytes(0xFFu), 0, 4);

            var error = Assert.Throws<TargetInvocationException>(() => Analyze(path));
            Assert.IsType<ArgumentException>(error.InnerException);
        }

        [Fact]
        public void TheBlackBoxFormatFollowsTheVersionNumbersNotTheirText()
        {
            string path = TraceMaker.Sample().Write(_dir, "version.speedtrace");
            TraceOutput output = OutputConverter.LoadOutput(path);
            output.ProductVersion = "4.0.4";
            Assert.False(TraceProcessorX.GetTpi(path, output).HasNewBlackBoxFormat);
            output.ProductVersion = "10.0.0";
            Assert.True(TraceProcessorX.GetTpi(path, output).HasNewBlackBoxFormat);
        }

        [Fact]
        public void ACallHistoryManagerMadeFromATraceOutputGetsTheTracesProfileInfo()
        {
            string path = TraceMaker.Sample().Write(_dir, "history.speedtrace");
            File.WriteAllBytes(path + ".methods.positions", new byte[0]);
            TraceOutput output = OutputConverter.LoadOutput(path);
            output.ProductVersion = VersionInfo.VersionWithoutBuild + ".0"; // a trace of this version
            var manager = new Pelreza.SpeedTrace.TraceProcessing.Tracing.CallHistoryBlockManager(path, output);
            Assert.Equal(path, manager.TraceProfilerInfo.TraceFileFullPath);
        }

        [Fact]
        public void ClockTimeEventsHandedOverWithoutAPathAreStoredUnderTheNextFileName()
        {
            var set = new ClockTimeEventSet();
            var events = new List<Pelreza.SpeedTrace.TraceProcessing.Profiling.BlockInfoClockInfoEntry>();
            set.AddItem(null, events);
            set.UpdateLastItem(Path.Combine(_dir, "clock.speedtrace"));
            Assert.Same(events, set.GetItem("clock.speedtrace"));
        }

        [Fact]
        public void TheLoaderRefusesWithoutALicence()
        {
            string path = TraceMaker.Sample().Write(_dir, "licence.speedtrace");
            MainClass.GetTrace = false;
            MainClass.GetCache = true;
            var error = Assert.Throws<Exception>(() => new TraceProcessorX().LoadOutputData(path));
            Assert.Equal("Cannot get license...", error.Message);
        }
    }
}
