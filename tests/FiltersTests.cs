using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Analysis.BasicTraceProcessing;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using TAControlLibrary;
using TAControlLibrary.FilterControls;
using Xunit;

namespace SpeedTrace.Tests
{
    /// <summary>
    /// The filter editors of the control library: the entries and ranges they edit, the filter file
    /// they save, and the profile data they look functions up in. (Their VirtualTreeEx trees can't
    /// be created: see the README on the control library's hidden image names.)
    /// </summary>
    public class FiltersTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "filters-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>The sample trace analysed as TraceProcessorX.LoadOutputData does it behind its licence check.</summary>
        private AnalyzedData Analyze(TraceMaker trace)
        {
            SpeedTraceConfiguration.TraceProcessionClockTimeType = "Time";
            string path = trace.Write(_dir, "trace.speedtrace");
            MainClass.GetTrace = true;
            TraceOutput output = OutputConverter.LoadOutput(path);
            TraceProfilersInfo.InfoMain = TraceProcessorX.GetTpi(path, output);
            TraceProfilersInfo.InfoReference = new TraceProfileInfo(path) { MethodTable = new Pelreza.SpeedTrace.TraceProcessing.MethodInfo() };
            MainClass.TraceOutput = output;
            return (AnalyzedData)typeof(TraceProcessorX).GetMethod("DoAnalysis", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new TraceProcessorX(), new object[] { path, output.TraceItems.StartHighTime, output.TraceItems.StartThreadID });
        }

        [Fact]
        public void TheCallstackFilterIsSavedInTheProfileFilterSchema()
        {
            // Entries as the filter's cells set them from typed texts (milliseconds, percent).
            var work = new ProfileFilterEntry { FunctionPattern = "App.Program::Work(int)", Included = true, IsRecursiveFunction = ProfileFilterEntry.FunctionType.Public };
            work.OwnTime = ProfileFilterEntry.RangeOwnTime.Parse("2.5;", 0.001);
            work.OwnTimeDivRuntime = ProfileFilterEntry.RangePercentage.Parse("1;50", 100.0);
            work.NumberOfCalls = ProfileFilterEntry.RangeNumberOfCalls.Parse("2;20");
            var helper = new ProfileFilterEntry { FunctionPattern = "*Helper*", Excluded = true, Eliminated = true, Thread = 2 };
            var filter = new CallstackFilter();
            FieldInfo entries = typeof(CallstackFilter).GetField("callstackFilters", BindingFlags.NonPublic | BindingFlags.Instance);
            entries.SetValue(filter, new List<ProfileFilterEntry> { work, helper });
            Directory.CreateDirectory(_dir);
            string path = Path.Combine(_dir, "calls.filter");

            filter.saveFilter(path);

            var saved = ProfileFilterConverter.LoadOutput(path);
            Assert.Equal(2, saved.ProfileFilterEntry.Length);
            var first = saved.ProfileFilterEntry[0];
            Assert.Equal("App.Program::Work(int)", first.FunctionPattern);
            Assert.Equal(0.0025, first.RangeSUMOwnTime.Minimum, 9);
            Assert.Equal(-1, first.RangeSUMOwnTime.Maximum);
            Assert.Equal(0.01, first.RangeOwnTimeDivRuntime.Minimum, 9);
            Assert.Equal(0.5, first.RangeOwnTimeDivRuntime.Maximum, 9);
            Assert.Equal(-1, first.RangeOwnTimeDivTotalTime.Minimum);
            Assert.Equal(2, first.RangeNumberOfCalls.Minimum);
            Assert.Equal(20, first.RangeNumberOfCalls.Maximum);
            Assert.Equal("Public", first.IsRecursiveFunction);
            Assert.Equal(uint.MaxValue, first.Thread);
            Assert.Equal("Black", first.ColorDisplay);
            var second = saved.ProfileFilterEntry[1];
            Assert.True(second.Excluded && second.Eliminate);
            Assert.Equal(2ul, second.Thread);

            // With no entries the file is taken away.
            entries.SetValue(filter, new List<ProfileFilterEntry>());
            filter.saveFilter(path);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void TheTextsOfTheRangeCellsReadBackInTheirEditors()
        {
            var entry = new ProfileFilterEntry();
            entry.OwnTimeDivTotalTime = ProfileFilterEntry.RangePercentage.Parse("25;", 100.0);
            string shown = entry.OwnTimeDivTotalTime.ToString(100.0);
            // The percentage editor reads the cell's text in percent.
            var percent = FilterEntry.RangeOwnDivTotal.Parse(shown, 0.01);
            Assert.Equal(0.25, percent.Minimum, 9);
            Assert.False(percent.HasMaximum);

            entry.OwnTime = ProfileFilterEntry.RangeOwnTime.Parse("2.5;10", 0.001);
            var duration = FilterEntry.RangeTotalTime.Parse(entry.OwnTime.ToString(0.001), 0.001);
            Assert.Equal(0.0025, duration.Minimum, 9);
            Assert.Equal(0.01, duration.Maximum, 9);

            Assert.Equal("2;20", ProfileFilterEntry.RangeNumberOfCalls.Parse(" 2 ; 20 ").ToString());
            // A text without ';' is refused (the filter shows the message as an input error).
            Assert.Throws<ArgumentException>(() => ProfileFilterEntry.RangeNumberOfCalls.Parse("5"));
        }

        [Fact]
        public void ADurationBoundWithoutAUnitIsReadAsSeconds()
        {
            // The auto unit (0) reads each bound's own suffix; a plain number is seconds.
            var range = FilterEntry.RangeTotalTime.Parse("2;5 ms", 0);
            Assert.Equal(2.0, range.Minimum, 9);
            Assert.Equal(0.005, range.Maximum, 9);
        }

        [Fact]
        public void TheHotListRowStaysLastWithItsOwnThresholdThroughTheFilterList()
        {
            var user = new ProfileFilterEntry { FunctionPattern = "*Work*", Included = true };
            var hot = new ReadOnlyItemHotList();
            var rows = new List<ProfileFilterEntry> { new ReadOnlyItem(), hot, user };
            rows.Sort(new ProfileFilterEntryComparer());
            Assert.Same(user, rows[0]);
            Assert.Same(hot, rows[1]);

            // As the CallstackFilter takes a list in: through a FilterList and its clone.
            var copy = FilterList<ProfileFilterEntry>.Create(new List<ProfileFilterEntry> { user, hot }).Clone();

            var hotCopy = Assert.IsType<ReadOnlyItemHotList>(copy.Values.Last());
            Assert.True(hotCopy.Included);
            Assert.True(hotCopy.OwnTimeDivRuntime.HasMinimum);
            Assert.Equal("1.000;", hotCopy.OwnTimeDivRuntime.ToString(100.0));
            hotCopy.OwnTimeDivRuntime.Minimum = 0.5;
            Assert.Equal(ReadOnlyItemHotList.OwnTimeThreshold, hot.OwnTimeDivRuntime.Minimum);
            Assert.Equal("*Work*", copy.Values.First().FunctionPattern);
        }

        [Fact]
        public void TheCallstackBuilderShowsTheProfilesFunctionOfEachFrame()
        {
            // Methods as the recorder names them: namespace/class/name/parameters/result/token/module/visibility.
            AnalyzedData data = Analyze(new TraceMaker()
                .Method(1, "App/Program/Main//void/6000001/app.exe/Public")
                .Method(2, "App/Program/Work/int/void/6000002/app.exe/Private")
                .Call(1, 10, 1).Call(1, 20, 2).Return(1, 50).Return(1, 90));
            CallTreeNode main = data.FunctionsAllThreads.Children.Single(f => f.RawData.MethodId == 1);
            using (var builder = new CallstackBuilderControl())
            {
                builder.FunctionList = data.FunctionsAllThreads;
                string pattern = "{" + main.Name + "}{App.Program.Nothing()}";
                builder.Selection = pattern;

                VirtualTree tree = builder.Controls.OfType<VirtualTree>().Single();
                Column name = tree.Columns.Cast<Column>().Single(c => c.Name == "uxFunctionName");
                var cells = Enumerable.Range(0, tree.RootRow.NumChildren).Select(i => tree.RootRow.ChildRowByIndex(i))
                    .ToDictionary(row => ((StackItem)row.Item).Value, row => tree.GetCellDataForCell(row, name));
                Assert.True(cells[main.Name].IsRichTextFormat);
                Assert.Equal(main.FunctionInfo.AsShortDisplayText, cells[main.Name].ToolTip);
                Assert.False(cells["App.Program.Nothing()"].IsRichTextFormat);
                Assert.Equal(pattern, builder.Selection);
            }
        }

        [Fact]
        public void TheTraceRootCountsTheCallsThatTheTraceFilterOffers()
        {
            Analyze(TraceMaker.Sample());
            TraceNode root = TraceProfilersInfo.InfoMain.ourTraceRoot;
            // Below the root: two threads and the six calls of the sample.
            Assert.Equal(8u, root.CallsInBranch);
            TraceNode mainThread = root.Children.Cast<TraceNode>().Single(t => t.RawData.ThreadID == 1);
            Assert.Equal(5u, mainThread.CallsInBranch);
        }
    }
}
