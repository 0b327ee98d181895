using System;
using System.IO;
using System.Xml;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// What the trace view's code reads and neither copy of the view declares: the names of its
    /// columns (as its cell code compares them), the clock, and the IAnalysisView members that load
    /// the trace into the tree, as the other copy of the view (041 TraceView.4, ShowTrace) does.
    /// </summary>
    public partial class TraceView
    {
        // The names the cell code compares a column's name with. The views take their columns' names
        // from the hidden string table, so with its blank placeholder no column carries these names.
        /// <summary>
        /// The number formats of the grids' time cells (the function view sets them by sign): plain, with a plus sign
        /// for positive differences, and with the minus sign for negative ones.
        /// </summary>
        public const string gridFormatStringTimeSpan = "#,##0.###";
        public const string gridFormatStringTimeSpanColored = "+#,##0.###;-#,##0.###;0";
        public const string gridFormatStringTimeSpanColoredNeg = "#,##0.###;-#,##0.###;0";

        private const string c_sFunction = "Function";
        private const string c_sProperties = "Properties";
        private const string c_sColumnAbsStartTime = "AbsStartTime";
        private const string c_sColumnAbsEndTime = "AbsEndTime";
        private const string c_sColumnRelStartTime = "RelStartTime";
        private const string c_sColumnRelEndTime = "RelEndTime";
        private const string c_sStartID = "StartID";
        private const string c_sDuration = "Duration";
        private const string c_sCPUTime = "CPUTime";
        private const string c_sSelfTime = "SelfTime";
        private const string c_sColumnThreadID = "ThreadID";
        private const string c_sColumnModule = "Module";
        private const string c_sColumnUniqueTime = "UniqueTime";
        private const string c_sAccumulatedCPUTime = "AccumulatedCPUTime";

        /// <summary>The clock speed of the trace, in ticks per second.</summary>
        private static long tictsPerSecond
        {
            get { return TraceProfilersInfo.InfoMain == null ? 0 : TraceProfilersInfo.InfoMain.ourClockSpeedLong; }
        }

        private static long TraceTime
        {
            get { return tictsPerSecond; }
        }

        /// <summary>The call that the measurement commands of the context menu take: the selected one.</summary>
        private TraceNode SelectedMeasurement
        {
            get { return traceTree.SelectedItem as TraceNode; }
        }

        /// <summary>Shows the trace of the data: its calls by thread, from the top.</summary>
        public void SetOutputData(AnalyzedData data, bool doEverything)
        {
            try
            {
                analyzedData = data;
                navigationStack.Clear();
                rootNode = data?.TraceProfilerInfo?.TraceRoot ?? data?.TraceByThread;
                if (rootNode != null)
                {
                    rootNode.UpdateBranchInfo(true);
                    navigationStack.Push(rootNode);
                }
                traceTree.DataSource = rootNode;
                traceTree.UpdateRows();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        public void CleanUp(bool all)
        {
            navigationStack.Clear();
            rootNode = null;
            if (all)
                analyzedData = null;
            traceTree.DataSource = null;
            traceTree.UpdateRows();
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
            traceTree.UpdateRows();
        }

        /// <summary>Shows the times in the unit: seconds times the multiplicator.</summary>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            timeUnitScale = multiplicator;
            traceTree.UpdateRows();
        }

        /// <summary>Writes the tree's column layout into the settings folder (as 041's SaveUiSettings).</summary>
        public void SaveUiSettings(string appDir)
        {
            try
            {
                Directory.CreateDirectory(appDir);
                using (XmlTextWriter writer = new XmlTextWriter(Path.Combine(appDir, "TraceView.xml"), System.Text.Encoding.UTF8))
                    traceTree.WriteXml(writer, "TraceView");
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
            foreach (Column column in traceTree.Columns)
                column.AutoSizePolicy = policy;
        }
    }
}

namespace VirtualColumnExtension.Header
{
    /// <summary>The caption that marks the tree column of a view, whose cells an export indents.</summary>
    public static class Constants
    {
        public const string TreeColumn = "Tree";
    }
}
