using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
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
    /// The Trace Analyzer (044's start and main window, the views of 044 with the members written from their
    /// callers) over a trace made here in the format the engine reads (AnalysisTests' TraceMaker).
    /// </summary>
    public class TraceAnalyzerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "analyzer-tests-" + Guid.NewGuid().ToString("N"));

        public TraceAnalyzerTests()
        {
            // A setting of this machine: the clock timeline kind the loader parses by name.
            SpeedTraceConfiguration.TraceProcessionClockTimeType = "Time";
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void FromItsStartWithATraceTheProgramAsksTheOutputTypeFirstAndEndsWhenCancelled()
        {
            // 044's start (MainClass.Main hands its arguments to Show) with a trace and no switch: before any
            // window it asks whether to load the profile or trace and profile (DlgChooseOutputType); cancelled, it
            // ends with 0 and opens nothing. (Past the question the main window can't be made here: its views are
            // built on 042's VirtualTreeEx, whose image names are hidden texts; see the README.)
            string path = TraceMaker.Sample().Write(_dir, "start.speedtrace");
            string asked = null;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<Pelreza.SpeedTrace.Client.Views.DlgChooseOutputType>().FirstOrDefault();
                if (dialog == null)
                    return;
                timer.Stop();
                asked = dialog.OutputType.ToString();
                dialog.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            // Show sets the start's statics; the other tests' analyses read them, so they are put back.
            string fileName = MainClass.FileName;
            bool getTrace = MainClass.GetTrace, getCache = MainClass.GetCache, getSource = MainClass.GetSource;
            int result;
            string opened;
            try
            {
                result = MainClass.Show(new List<string> { path }, false);
                opened = MainClass.FileName;
            }
            finally
            {
                timer.Dispose();
                MainClass.FileName = fileName;
                MainClass.GetTrace = getTrace;
                MainClass.GetCache = getCache;
                MainClass.GetSource = getSource;
            }
            Assert.Equal(0, result);
            Assert.Equal("Profile", asked);
            Assert.Equal(path, opened);
            Assert.Null(MainClass.FormMain);
        }

        [Fact]
        public void TheSourceViewShowsTheSourceOfAMethodFromItsModulesSymbols()
        {
            // The function as a trace's method table gives it: module, token and names (the tests' own helper).
            System.Reflection.MethodInfo method = typeof(Programs).GetMethod(nameof(Programs.WaitUntil), BindingFlags.NonPublic | BindingFlags.Static);
            var info = new Pelreza.SpeedTrace.Engine.MemberFunctionInfo
            {
                ModulePath = typeof(Programs).Assembly.Location,
                MetadataToken = method.MetadataToken,
                Namespace = "SpeedTrace.Tests",
                ClassName = nameof(Programs),
                FunctionName = nameof(Programs.WaitUntil),
            };
            using (var host = new Form())
            {
                var panel = new WeifenLuo.WinFormsUI.Docking.DockPanel { Dock = DockStyle.Fill, Theme = new WeifenLuo.WinFormsUI.Docking.VS2015LightTheme() };
                host.Controls.Add(panel);
                host.Show();
                var view = new SourceView();
                view.Show(panel, WeifenLuo.WinFormsUI.Docking.DockState.Document);
                view.Method = info;
                var editor = Field<VelneNo.Editor.SyntaxEdit>(view, "workarea");
                Programs.WaitUntil(() =>
                {
                    Application.DoEvents();
                    return (editor.Text ?? "").Contains("internal static void WaitUntil(");
                }, "the source view showing the method's source");
                host.Close();
            }
        }

        [Fact]
        public void TheSourceViewsFolderSubstitutionRewritesOnlyAWholeLeadingFolder()
        {
            // A mapping of <dir>/src to <dir>/code: a file below src moves, a file in the sibling folder srcold stays.
            string from = Path.Combine(_dir, "src"), to = Path.Combine(_dir, "code");
            using (var substitution = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.FolderSubstitution())
            {
                substitution.AddItem(new Pelreza.SpeedTracePro.TraceAnalyzer.Common.FolderSubstitutionEntry { Source = from, Destination = to });
                Assert.Equal(Path.Combine(to, "a.cs"), substitution.TranslatePath(Path.Combine(from, "a.cs")));
                Assert.Equal(Path.Combine(_dir, "srcold", "a.cs"), substitution.TranslatePath(Path.Combine(_dir, "srcold", "a.cs")));
            }
        }

        [Fact]
        public void AFolderPairWithoutItsDestinationYetLeavesPathsAlone()
        {
            // A row added with the add button and given its source folder, its destination not yet entered.
            string from = Path.Combine(_dir, "src");
            using (var substitution = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.FolderSubstitution())
            {
                Field<ToolStripButton>(substitution, "toolStripButtonAddFolder").PerformClick();
                var row = (Pelreza.SpeedTracePro.TraceAnalyzer.Common.FolderSubstitutionEntry)Field<System.Collections.ArrayList>(substitution, "myFolders")[0];
                row.Source = from;
                Assert.Equal(Path.Combine(from, "a.cs"), substitution.TranslatePath(Path.Combine(from, "a.cs")));
            }
        }

        [Fact]
        public void StepForwardInAnEmptyHistoryGivesNoEntry()
        {
            bool atEnd = false;
            Assert.Null(new BufferCallStackSelectedNodes<CallTreeNode>().NavigateForward(ref atEnd));
            Assert.Null(new BufferCallerCalleeSelectedNodes().NavigateForward(ref atEnd));
            Assert.Null(new BufferTraceViewSelectedNodes().NavigateForward(ref atEnd));
            Assert.True(atEnd);
        }

        [Fact]
        public void ABackwardCallerCalleeSearchWithNoSelectionStartsAtTheLastLeaf()
        {
            // MarkPrevious with no selected row starts from the deepest last row; a leaf row has no child list.
            using (var tree = new VirtualTree { DataSource = new ArrayList { "a", "b" } })
            {
                var last = (Row)typeof(CallerCalleeView).GetMethod("GetLastDescendantRow", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { tree.RootRow });
                Assert.Equal("b", last.Item);
            }
        }

        [Fact]
        public void TheOutputTypeQuestionStaysOpenWhenItsHelpIsOpened()
        {
            using (var dialog = new Pelreza.SpeedTrace.Client.Views.DlgChooseOutputType(null))
            {
                dialog.Show();
                Field<Button>(dialog, "licenseActivationHelpButton").PerformClick();
                Assert.Equal(DialogResult.None, dialog.DialogResult);
            }
        }

        [Fact]
        public void DebugOutputMessagesThatComeFirstAfterACleanUpAreCountedInTheSystemEventsChart()
        {
            // A trace of 1 s (a clock of 10^6 Hz) shown in the view, which is then cleaned up; the debug output
            // messages (one at 500 ms) come before any other series.
            var output = new TraceOutput { TraceItems = new TraceOutputTraceItems { ClockSpeed = 1000000 } };
            var info = new TraceProfileInfo("run.speedtrace") { ourClockSpeedLong = 1000000, RelativeTraceEndTime = 1000000, SynchroTimePair = new TimePair() };
            MainClass.RegisterOutput("run.speedtrace", output, info);
            try
            {
                using (var view = new SystemEventsView())
                {
                    view.SetOutputData(null, true);
                    view.CleanUp(false);
                    view.UpdateMessageEvents(new List<Localization.TraceEvent> { new Localization.TraceEvent { RelativeTime = 500000, Message = "hello" } });
                    Assert.Single(Field<Dictionary<string, double[]>>(view, "seriesData"));
                }
            }
            finally
            {
                MainClass.TraceOutput2TracePath.Remove(output);
                MainClass.TraceOutput2TPI.Remove(output);
            }
        }

        [Fact]
        public void CopiedRowsGiveTheOffsetsOfTheirHtmlAndOfTheirRowsInTheHeader()
        {
            // One row as the views' copy commands write it; a program reading the HTML format takes the rows at
            // the header's offsets.
            var writer = new HtmlExportWriter("run1.speedtrace");
            writer.BeginNewRow();
            writer.NewCell("Main");
            writer.EndNewRow();
            string text = (string)typeof(HtmlExportWriter).GetMethod("GetClip32Text", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(writer, null);
            Func<string, int> offset = name => int.Parse(System.Text.RegularExpressions.Regex.Match(text, name + ":(\\d+)").Groups[1].Value);
            Assert.StartsWith("<!DOCTYPE", text.Substring(offset("StartHTML")));
            Assert.Equal(text.Length, offset("EndHTML"));
            string rows = text.Substring(offset("StartFragment"), offset("EndFragment") - offset("StartFragment")).Trim();
            Assert.StartsWith("<tr", rows);
            Assert.EndsWith("</tr>", rows);
        }

        [Fact]
        public void ACopiedCellShowsTheMarkupCharactersOfItsTextAsText()
        {
            var writer = new HtmlExportWriter("run1.speedtrace");
            writer.NewCell("<Main>b__0");
            Assert.Contains("<td>&lt;Main&gt;b__0</td>", Field<System.Text.StringBuilder>(writer, "m_builder").ToString());
        }

        [Fact]
        public void TheCheckboxOfAThreadRowThatIsNotSelectedStoresItsNewState()
        {
            using (var form = new ThreadFilterForm())
            {
                TraceProfilersInfo.InfoMain = new TraceProfileInfo(Path.Combine(_dir, "run1")) { ourClockSpeedLong = 1000000 };
                form.LoadProfile(TraceProfilersInfo.InfoMain, new Dictionary<uint, double> { { 7, 0 } });
                var tree = Field<VirtualTree>(form, "threadTree");
                var click = new SetCellValueEventArgs(tree.RootRow.ChildRowByIndex(0), Field<Column>(form, "checkedColumn"), true, false);
                typeof(VirtualTree).GetMethod("OnSetCellValue", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { click });
                Assert.False(Field<Dictionary<long, bool>>(form, "m_threadId2Usage")[7]);
            }
        }

        [Fact]
        public void ACallerSearchFindsAMethodTypedByItsShortName()
        {
            // Names shown with their namespace; the user types the method as Class.Method.
            var table = new Pelreza.SpeedTrace.TraceProcessing.MethodInfo();
            uint id = table.Create(new Pelreza.SpeedTrace.Engine.MemberFunctionInfo { MetadataToken = 1, Namespace = "Ns", ClassName = "Cls", FunctionName = "Run" });
            TraceProfilersInfo.InfoMain = new TraceProfileInfo(Path.Combine(_dir, "run1")) { MethodTable = table };
            var attributes = Pelreza.SpeedTrace.Engine.MemberFunctionInfo.DisplayAttributes;
            bool showNamespace = attributes.ShowNamespace, showSignature = attributes.ShowSignature;
            attributes.ShowNamespace = true;
            attributes.ShowSignature = false;
            try
            {
                object view = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(CallerCalleeView));
                Assert.Equal(id, typeof(CallerCalleeView).GetMethod("GetMethodIdByName", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { "Cls.Run" }));
            }
            finally
            {
                attributes.ShowNamespace = showNamespace;
                attributes.ShowSignature = showSignature;
            }
        }

        [Fact]
        public void TheThreadFilterShowsTimesInTheUnitItIsGiven()
        {
            // Seconds: a thread of 2 s CPU time (2,000,000 ticks at 10^6 Hz).
            using (var form = new ThreadFilterForm(1.0))
            {
                TraceProfilersInfo.InfoMain = new TraceProfileInfo(Path.Combine(_dir, "run1")) { ourClockSpeedLong = 1000000 };
                form.LoadProfile(TraceProfilersInfo.InfoMain, new Dictionary<uint, double> { { 7, 2000000 } });
                var tree = Field<VirtualTree>(form, "threadTree");
                Assert.Equal(2.0.ToString("N3"), tree.GetCellDataForCell(tree.RootRow.ChildRowByIndex(0), Field<Column>(form, "state")).Value);
            }
        }

        [Fact]
        public void TheAsyncTasksFilterShowsTheTaskItNamesAndTakesBracketsAsTyped()
        {
            // The view is made without its window (its tree, a VirtualTreeEx, can't be made here: see the README),
            // with the show-everything toggle off.
            var entry = new AsyncTaskEntry { TraceNode = new TraceNode { IDStart = 42 } };
            Type type = typeof(Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.AsyncTasksView);
            object view = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            type.GetField("m_ShowEverything", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, new ToolStripButton());
            Func<string, object> shown = filter => type.GetMethod("ShouldElementBeDisplayed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { entry, filter });
            Assert.Equal(true, shown("42"));
            Assert.Equal(false, shown("(42"));
        }

        [Fact]
        public void AnSslRecordWhosePayloadIsCutOffIsNotRead()
        {
            // The 52-byte header of an SSL buffer record announcing 10 payload bytes, of which only 4 were written.
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(0u); writer.Write(1000L); writer.Write(0); writer.Write(0u); writer.Write(10);
            writer.Write(5L); writer.Write(0u); writer.Write(10); writer.Write(0); writer.Write(7L);
            writer.Write(new byte[] { 1, 2, 3, 4 });
            stream.Position = 0;
            Assert.Null(Localization.SslTraceRecord.Read(new BinaryReader(stream)));
        }
    }
}
