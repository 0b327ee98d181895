using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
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

        /// <summary>What the loader does behind its licence check (as AnalysisTests does): the analysis itself.</summary>
        private static AnalyzedData Analyze(string path)
        {
            MainClass.GetTrace = true;
            TraceOutput output = OutputConverter.LoadOutput(path);
            TraceProfilersInfo.InfoMain = TraceProcessorX.GetTpi(path, output);
            TraceProfilersInfo.InfoReference = new TraceProfileInfo(path) { MethodTable = new Pelreza.SpeedTrace.TraceProcessing.MethodInfo() };
            MainClass.TraceOutput = output;
            MainClass.TraceOutput2TracePath[output] = path;
            MainClass.TraceOutput2TPI[output] = TraceProfilersInfo.InfoMain;
            var doAnalysis = typeof(TraceProcessorX).GetMethod("DoAnalysis", BindingFlags.NonPublic | BindingFlags.Instance);
            var data = (AnalyzedData)doAnalysis.Invoke(new TraceProcessorX(), new object[] { path, output.TraceItems.StartHighTime, output.TraceItems.StartThreadID });
            data.TraceOutput = output;
            data.TraceProfilerInfo = TraceProfilersInfo.InfoMain;
            MainClass.AnalyzedMainData = data;
            return data;
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>The rows a tree shows, as the texts of their first cells.</summary>
        private static List<string> Shown(VirtualTree tree)
        {
            Application.DoEvents();
            var rows = new List<string>();
            foreach (PanelWidget panel in tree.Widgets)
            {
                foreach (RowWidget row in panel.ChildWidgets.OfType<RowWidget>())
                {
                    CellWidget cell = row.ChildWidgets.OfType<CellWidget>().FirstOrDefault();
                    rows.Add(cell == null ? "" : cell.CellData.GetText());
                }
            }
            return rows;
        }

        private static bool WaitFor(Func<bool> condition, int timeoutMs = 60000)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.ElapsedMilliseconds > timeoutMs)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        [Fact]
        public void TheMainWindowOpensFromTheStartWithItsViewsAndTheLoaderRefusesWithoutALicence()
        {
            string path = TraceMaker.Sample().Write(_dir, "start.speedtrace");
            MainClass.AnalyzedMainData = null;

            // The start as the program's Main runs it, with a switch so no output-type dialog is asked first.
            Assert.Equal(0, MainClass.Show(new List<string> { path, "-skippreprocessing" }, false));
            Assert.True(WaitFor(() => MainClass.FormMain != null && MainClass.FormMain.IsHandleCreated), "no main window");
            FormMain form = MainClass.FormMain;
            try
            {
                // The loader refuses on this machine and the window says so (its error message box).
                Assert.True(WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => !(f is FormMain) && !(f is WeifenLuo.WinFormsUI.Docking.DockContent) && f.Visible)), "no refusal shown");
                Assert.Null(MainClass.AnalyzedMainData);

                int views = (int)form.Invoke(new Func<int>(() => Field<WeifenLuo.WinFormsUI.Docking.DockPanel>(form, "dockPanel").Contents.Count));
                Assert.True(views >= 20, views + " views docked");
                Assert.NotNull(Field<CallTreeView>(form, "m_callTreeView"));
                Assert.NotNull(Field<SourceView>(form, "m_sourceView"));
            }
            finally
            {
                form.BeginInvoke(new MethodInvoker(() =>
                {
                    foreach (Form other in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                        other.Close();
                    form.Close();
                }));
                WaitFor(() => form.IsDisposed, 20000);
            }
        }

        [Fact]
        public void TheCallTreeFilledFromATraceBehindTheLicenceCheckShowsItsThreads()
        {
            AnalyzedData data = Analyze(TraceMaker.Sample().Write(_dir, "calltree.speedtrace"));
            using (var view = new CallTreeView())
            {
                view.Show();
                view.SetOutputData(data, true);
                List<string> rows = Shown(Field<CallstackVirtualTree>(view, "callstackTree"));
                Assert.True(rows.Count >= 2, string.Join("|", rows));
            }
        }

        [Fact]
        public void TheFunctionsViewFilledFromATraceBehindTheLicenceCheckShowsItsFunctions()
        {
            AnalyzedData data = Analyze(TraceMaker.Sample().Write(_dir, "functions.speedtrace"));
            using (var view = new FunctionView())
            {
                view.Show();
                view.SetOutputData(data, true);
                List<string> rows = Shown(Field<VirtualTreeEx>(view, "treeView"));
                Assert.True(rows.Count >= 3, string.Join("|", rows));
            }
        }
    }
}
