using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Analysis;
using Xunit;

namespace SpeedTrace.Tests
{
    public class RuntimeAnalyzerTests
    {
        /// <summary>
        /// The start's first window, the application chooser, holds the Runtime Analyzer's licence (product "rta",
        /// or the suite's "stpAnalyzer" beside the studio); on this machine the licence is refused. (The start itself
        /// goes on to the options, whose filter list is a VirtualTreeEx, and stops there: see the README.)
        /// </summary>
        [Fact]
        public void TheStartsChooserHoldsTheAnalyzersLicenceWhichIsRefusedHere()
        {
            OnStaThread("chooser", () =>
            {
                using (var chooser = new ApplicationChooserForm())
                {
                    var licence = chooser.LicenseManager;
                    Assert.Equal(LicenseGuard.IsBundle ? "stpAnalyzer" : "rta", licence.Produkt);
                    Assert.False(licence.IsRegistered);
                }
            });
        }

        /// <summary>Runs a window's code on an STA thread, as the programs do, and rethrows what it threw.</summary>
        private static void OnStaThread(string what, System.Action action)
        {
            System.Exception failure = null;
            var thread = new System.Threading.Thread(() =>
            {
                try
                {
                    action();
                }
                catch (System.Exception ex)
                {
                    failure = ex;
                }
            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                throw new System.Exception(what + " failed", failure);
            }
        }

        /// <summary>The recent programs of the "Start Application" job: saved, read back newest first, one entry a path.</summary>
        [Fact]
        public void RecentProgramsSurviveSaveAndLoad()
        {
            string file = Path.Combine(Path.GetTempPath(), "rta-history-" + System.Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                var store = HistoryStore.Load(file);
                store.AddOrUpdate("/usr/bin/old", "-a", "", "old", "", 1, false);
                System.Threading.Thread.Sleep(20);
                store.AddOrUpdate("/usr/bin/new", "-b c", "/tmp", "new", "-x", 2, true);
                store.AddOrUpdate("/usr/bin/old", "-z", "", "old", "", 3, false);
                store.Save();
                File.AppendAllText(file, "not a date\t/broken\n");

                var loaded = HistoryStore.Load(file);
                Assert.Equal(new[] { "/usr/bin/old", "/usr/bin/new" }, loaded.RecentFilePaths.ToArray());
                var item = loaded.FindByPath("/usr/bin/new");
                Assert.Equal("-b c", item.Args);
                Assert.Equal("/tmp", item.WorkingDirectory);
                Assert.Equal(2, item.NumberOfProcesses);
                Assert.True(item.Is32BitTargetProcess);
                var updated = loaded.FindByPath("/usr/bin/old");
                Assert.Equal("-z", updated.Args);
                Assert.Equal("/usr/bin", updated.WorkingDirectory);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>The session the trace job panel joins (or a view's analysis context): only its options are asked for here, and the progress it starts is kept.</summary>
        private sealed class Session : RealProxy
        {
            private readonly Pelreza.RuntimeAnalyzer.Options options;
            public readonly List<Pelreza.RuntimeAnalyzer.RtaProgressInfo> Progress = new List<Pelreza.RuntimeAnalyzer.RtaProgressInfo>();

            public Session(Pelreza.RuntimeAnalyzer.Options options, System.Type type = null) : base(type ?? typeof(IMainWindow))
            {
                this.options = options;
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var type = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                object result = call.MethodName == "get_Options" ? options : type.IsValueType && type != typeof(void) ? System.Activator.CreateInstance(type) : null;
                if (call.MethodName == "UpdateProgressStart")
                {
                    Progress.Add((Pelreza.RuntimeAnalyzer.RtaProgressInfo)(result = new Pelreza.RuntimeAnalyzer.RtaProgressInfo(null, (string)call.InArgs[0])));
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>The launch settings kept in the options (the program to start, the process to wait for) stay when the trace job panel joins its session.</summary>
        [Fact]
        public void StoredLaunchSettingsStayWhenTheJobPanelJoinsItsSession()
        {
            var options = new Pelreza.RuntimeAnalyzer.Options(new Dictionary<string, string> { { "ToExecute", "/usr/bin/app" }, { "WaitForProcessName", "app" } });
            OnStaThread("job panel", () =>
            {
                using (var panel = new Pelreza.RuntimeAnalyzer.Controls.RtaTraceJobCreatorControl())
                {
                    panel.Context = (IMainWindow)new Session(options).GetTransparentProxy();
                }
            });
            Assert.Equal("/usr/bin/app", options.GetConfigParamValue("ToExecute"));
            Assert.Equal("app", options.GetConfigParamValue("WaitForProcessName"));
            Assert.Equal(string.Empty, options.GetConfigParamValue("StartArguments"));
        }

        /// <summary>
        /// The registry events file is read record by record as the page does, also while the collector still writes
        /// it: a last record whose path bytes are not all written yet is not listed (its path padded with NULs).
        /// </summary>
        [Fact]
        public void ARegistryRecordCutShortAtTheEndOfTheFileIsNotListed()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            foreach (var path in new[] { @"HKCU\Software\A", @"HKCU\Software\Bb" })
            {
                byte[] text = System.Text.Encoding.Unicode.GetBytes(path);
                writer.Write(100L); writer.Write(5L); writer.Write(8); writer.Write(text.Length); writer.Write(0);
                writer.Write(0u); writer.Write(0u); writer.Write(0u);
                writer.Write(text);
            }
            writer.Flush();
            stream.SetLength(stream.Length - 6);
            stream.Position = 0;

            var reader = new BinaryReader(stream);
            var events = new System.Collections.Generic.List<RegistryEvent>();
            RegistryEvent e;
            while ((e = RegistryEvent.ReadRegistryEvent(reader)) != null)
            {
                events.Add(e);
            }

            Assert.Equal(new[] { @"HKCU\Software\A" }, events.Select(x => x.RegPath).ToArray());
        }

        /// <summary>
        /// The allocation stacks view folds each allocation's stack into its root (AddPath) and shows the selected
        /// site's stack from it (BuildStack): every frame down to the outermost caller, which has no caller itself.
        /// </summary>
        [Fact]
        public void AnAllocationStackKeepsItsOutermostFrame()
        {
            var root = new CallTreeNode3();
            var path = new System.Collections.Generic.Stack<long>();
            path.Push(3);
            path.Push(2);
            path.Push(1);
            root.AddPath(64, path);
            var names = new System.Collections.Generic.Dictionary<long, Pelreza.RuntimeAnalyzer.FunctionInfo>
            {
                { 1, new Pelreza.RuntimeAnalyzer.FunctionInfo("App.Cache.Allocate") },
                { 2, new Pelreza.RuntimeAnalyzer.FunctionInfo("App.Cache.Fill") },
                { 3, new Pelreza.RuntimeAnalyzer.FunctionInfo("App.Program.Main") },
            };

            var stack = root.ParentTriggers[1].BuildStack(names);

            Assert.Equal(new[] { "App.Cache.Allocate", "App.Cache.Fill", "App.Program.Main" },
                stack.Stack.Select(f => f.MethodNameWithoutArgs).ToArray());
        }

        /// <summary>
        /// A comparison copies the reference run's focus tree (root, thread, functions) with a deep Clone; the copy
        /// keeps the functions and their calls.
        /// </summary>
        [Fact]
        public void ADeepCloneOfAFocusTreeKeepsItsFunctions()
        {
            CallTreeNode Function(long id, string name, long calls) => new CallTreeNode
            {
                ThreadId = 7,
                NumberOfCalls = calls,
                LocatorInfo = new Pelreza.RuntimeAnalyzer.LocatorInfo(id, "0") { FunctionInfo = new Pelreza.RuntimeAnalyzer.FunctionInfo(name) },
            };
            var root = new CallTreeNode();
            var thread = new CallTreeNode { ThreadId = 7 };
            root.LocatorInfo2ChildNodes.Add(7L, thread);
            thread.AddChild(Function(1, "App.Program.Main", 1));
            thread.AddChild(Function(2, "App.Cache.Fill", 3));

            var copy = root.Clone(true);

            var calls = new System.Collections.Generic.Dictionary<string, long>();
            void Collect(CallTreeNode node)
            {
                foreach (var child in node.ChildNodes)
                {
                    if (child.LocatorInfo != null)
                        calls[child.LocatorInfo.FunctionInfo.MethodNameWithoutArgs] = child.NumberOfCalls;
                    Collect(child);
                }
            }
            Collect(copy);
            Assert.Equal(1, calls["App.Program.Main"]);
            Assert.Equal(3, calls["App.Cache.Fill"]);
        }

        /// <summary>The GC events page lists each generation a collection's mask names, from its own bit (Gen0 1, Gen1 2, Gen2 4).</summary>
        [Fact]
        public void AGcEventListsTheGenerationsOfItsMask()
        {
            Assert.Equal("Gen0, Gen1", new GcEvent { Generations = 3 }.GenerationsText);
            Assert.Equal("Gen0, Gen1, Gen2", new GcEvent { Generations = 7 }.GenerationsText);
        }

        /// <summary>
        /// A heap capture run without GC roots takes no display depth, so it leaves none behind (the roots loading
        /// ends its wait only at zero). The view is made without its constructor: its trees can't be made here (README).
        /// </summary>
        [Fact]
        public void ACaptureWithoutRootsLeavesTheDisplayDepthAtZero()
        {
            var options = new Pelreza.RuntimeAnalyzer.Options(new Dictionary<string, string> { { "GetGCRoots", "False" } });
            Assert.Equal(0, RunCapture(options, System.Diagnostics.Process.GetCurrentProcess()).DisplayDepth);
        }

        /// <summary>A roots capture whose heap-details command throws (its process object names no process) gives its display depth back.</summary>
        [Fact]
        public void ARootsCaptureWhoseCommandThrowsLeavesTheDisplayDepthAtZero()
        {
            Pelreza.RuntimeAnalyzer.Options.HasMemory = true;
            var options = new Pelreza.RuntimeAnalyzer.Options(new Dictionary<string, string> { { "CaptureMask", "2" }, { "GetGCRoots", "True" } });
            Assert.Equal(0, RunCapture(options, new System.Diagnostics.Process()).DisplayDepth);
        }

        /// <summary>A capture whose file loading throws (here its output paths are not set) ends the progress it started.</summary>
        [Fact]
        public void ACaptureWhoseLoadingThrowsEndsItsProgress()
        {
            var options = new Pelreza.RuntimeAnalyzer.Options(new Dictionary<string, string> { { "GetGCRoots", "False" } });
            var session = new Session(options, typeof(IAnalysisContext));
            RunCapture(options, System.Diagnostics.Process.GetCurrentProcess(), session);
            Assert.NotEmpty(session.Progress);
            Assert.All(session.Progress, progress => Assert.True(progress.IsEnded, progress.Text));
        }

        /// <summary>Runs a heap capture of the allocation stacks view for the process, as CaptureRoots queues it.</summary>
        private static AllocationStacksView RunCapture(Pelreza.RuntimeAnalyzer.Options options, System.Diagnostics.Process process, Session session = null)
        {
            var view = (AllocationStacksView)FormatterServices.GetUninitializedObject(typeof(AllocationStacksView));
            System.GC.SuppressFinalize(view);
            typeof(ResultControlBase).GetField("host", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, (session ?? new Session(options, typeof(IAnalysisContext))).GetTransparentProxy());
            var type = typeof(AllocationStacksView).GetNestedType("CaptureClosure", BindingFlags.NonPublic);
            object capture = System.Activator.CreateInstance(type);
            type.GetField("Owner").SetValue(capture, view);
            type.GetField("Options").SetValue(capture, options);
            type.GetField("CaptureProcess").SetValue(capture, process);
            type.GetMethod("RunCapture", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(capture, new object[] { null });
            return view;
        }

        /// <summary>
        /// The contributors' time share of a row is 0, not a large negative number, while the selected method has no
        /// callee time to share (its own time is all its time). The view is made without its constructor (README).
        /// </summary>
        [Fact]
        public void AContributorsTimeShareIsZeroWhenTheSelectionHasNoCalleeTime()
        {
            var view = (ContributorsControl2)FormatterServices.GetUninitializedObject(typeof(ContributorsControl2));
            System.GC.SuppressFinalize(view);
            var selected = new CallTreeNode4 { ClockTime = 1000, ClockTotalTime = 1000 };
            typeof(ContributorsControl2).GetField("selectedItem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, selected);
            typeof(ContributorsControl2).GetField("contributorInfoParentWhenLastUpdatedSearchFilter", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, selected);
            var column = new Infralution.Controls.VirtualTree.Column { Name = "columnClockTime2Runtime" };
            var cell = new Infralution.Controls.VirtualTree.CellData(column);
            var row = new Infralution.Controls.VirtualTree.Row(null, new CallTreeNode4 { OwnClockTime = 250 }, null, 0, 0);
            typeof(ContributorsControl2).GetMethod("GetPerformanceContributorRowData", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { null, new Infralution.Controls.VirtualTree.GetCellDataEventArgs(row, column, cell) });
            Assert.Equal(0, cell.Value);
        }

        /// <summary>
        /// The focus view's contributors show a share of 0 when the focus node spent no time in its callees.
        /// </summary>
        [Fact]
        public void AFocusContributorsTimeShareIsZeroWhenTheFocusHasNoCalleeTime()
        {
            var view = (ContributorsControl)FormatterServices.GetUninitializedObject(typeof(ContributorsControl));
            System.GC.SuppressFinalize(view);
            view.FocusNode = new CallTreeNode2(1) { totalTime = 1000, ownTime = 1000 };
            var column = new Infralution.Controls.VirtualTree.Column { Name = "columnClockTime2Runtime" };
            var cell = new Infralution.Controls.VirtualTree.CellData(column);
            var row = new Infralution.Controls.VirtualTree.Row(null, new CallTreeNode2(2) { ownTime = 250 }, null, 0, 0);
            typeof(ContributorsControl).GetMethod("virtualTreeExPerformanceContributors_GetCellData", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { null, new Infralution.Controls.VirtualTree.GetCellDataEventArgs(row, column, cell) });
            Assert.Equal(0, cell.Value);
        }

        /// <summary>
        /// Opening the focus view's details by thread with no call tree row selected shows no details and throws nothing.
        /// The view is made without its constructor: its trees can't be made here (README).
        /// </summary>
        [Fact]
        public void TheFocusDetailsOpenByThreadWithNoRowSelected()
        {
            var view = (FocusedTraceControl)FormatterServices.GetUninitializedObject(typeof(FocusedTraceControl));
            System.GC.SuppressFinalize(view);
            view.SetShowByThread(true);
            var cache = new RootThreadNode { ChildList = new List<CallTreeNode2> { new CallTreeNode2(1) } };
            typeof(FocusedTraceControl).GetField("byThreadRootCache", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, cache);
            typeof(FocusedTraceControl).GetMethod("RefreshDetails", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null });
        }

        /// <summary>
        /// With call stack search on, the file I/O page keeps an event whose stack holds the typed text anywhere, in any
        /// case. The page is made without its constructor: its trees can't be made here (README).
        /// </summary>
        [Fact]
        public void TheFileIoCallStackSearchFindsPartOfAStackInAnyCase()
        {
            var context = (AnalysisControl)FormatterServices.GetUninitializedObject(typeof(AnalysisControl));
            var page = (FileIoEventsPage)FormatterServices.GetUninitializedObject(typeof(FileIoEventsPage));
            System.GC.SuppressFinalize(context);
            System.GC.SuppressFinalize(page);
            typeof(AnalysisControl).GetField("commonTools", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(context, new Pelreza.RuntimeAnalyzer.Controls.CommonTools(context));
            typeof(ResultControlBase).GetField("host", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, context);
            foreach (var name in new[] { "toolStripButtonIOInstantFilter", "searchDataToolStripButton", "toolStripButtonSearchCallstacks" })
                typeof(FileIoEventsPage).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, new System.Windows.Forms.ToolStripButton { Checked = name == "toolStripButtonSearchCallstacks" });
            var frame = new Pelreza.RuntimeAnalyzer.LocatorInfo(1, "0") { FunctionInfo = new Pelreza.RuntimeAnalyzer.FunctionInfo("App.Storage.SaveReport") };
            var record = new FileEventRecord { StackSite = new Pelreza.RuntimeAnalyzer.Forms.SiteInfo { IPStack = new List<Pelreza.RuntimeAnalyzer.LocatorInfo> { frame } } };

            Assert.Equal(true, typeof(FileIoEventsPage).GetMethod("FilterOut", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { record, "savereport" }));
        }
    }
}
