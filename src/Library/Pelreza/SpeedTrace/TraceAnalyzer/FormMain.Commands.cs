using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The commands that the views pass to the main window: filters for several views at once,
    /// per-thread display, source, help and the options the views ask for.
    /// </summary>
    public partial class FormMain
    {
        /// <summary>The entry of the profile lists that stands for all loaded traces together.</summary>
        public static readonly string Str_AllProfilesText = "*";

        /// <summary>Applies the filter entries to the views that the flags name.</summary>
        public void SetFilter(List<ProfileFilterEntry> entries, bool summaries, bool callerCallee, bool origin, bool callStack, bool hotspots, bool cpuUsage)
        {
            if (summaries)
                Try(() => m_functionView.SetFilter(entries, true));
            if (callerCallee)
                Try(() => m_callerCalleeView.SetFilter(entries, true));
            if (origin)
                Try(() => m_traceView.SetFilter(entries, true));
            if (callStack)
                Try(() => m_callTreeView.SetFilter(entries, true));
        }

        /// <summary>Applies the views' own filters again (with or without the hotspots) to the views that the flags name.</summary>
        public void UpdateFilter(bool showHotspots, bool doApply, bool summaries, bool callerCallee, bool origin, bool callStack, bool hotspots, bool cpuUsage)
        {
            if (summaries)
                Try(() => m_functionView.UpdateFilter(showHotspots, doApply));
            if (callerCallee)
                Try(() => m_callerCalleeView.UpdateFilter(showHotspots, doApply));
            if (callStack)
                Try(() => m_callTreeView.UpdateFilter(showHotspots, doApply));
        }

        public void ShowByThread(bool byThread)
        {
            Try(() => m_callTreeView.ShowByThread(byThread));
            Try(() => m_functionView.ShowByThread(byThread));
        }

        public void ShowPercentages(ArrayList items, string type)
        {
            ShowContent(m_histogramView);
            m_histogramView.ShowHistory(items, type);
        }

        /// <summary>Shows the call history of the named method over the time range.</summary>
        public void TimelineOpenView(string methodName, double start, double end)
        {
            uint methodId = FindMethodId(methodName);
            if (methodId != 0)
                ShowCallHistoryView(TraceProfilersInfo.InfoMain.MethodTable.GetInfo(methodId));
        }

        public void ShowInstanceOverview(string methodName, double start, double end)
        {
            TimelineOpenView(methodName, start, end);
        }

        public void ShowChartOfAllCallers(string methodName)
        {
            OpenCallerCalleeViewForMethod(methodName);
        }

        public void ShowChartOfAllCallees(string methodName)
        {
            OpenCallerCalleeViewForMethod(methodName);
        }

        /// <summary>Shows the source of the node's method.</summary>
        public void ShowFunctionDetails(TraceNode node)
        {
            if (node == null || node.FunctionInfo == null)
                return;
            m_sourceView.Method = node.FunctionInfo;
            ShowContent(m_sourceView);
        }

        public void OpenDocumentFromCallTreeNodes(List<CallTreeNode> nodes)
        {
            if (nodes == null || nodes.Count == 0 || nodes[0].FunctionInfo == null)
                return;
            m_sourceView.Method = nodes[0].FunctionInfo;
            ShowContent(m_sourceView);
        }

        /// <summary>Shows in the trace view the first call that starts at or after the trace entry.</summary>
        public void GetNextTraceNodeAfterPosition(long position, TraceProfileInfo info)
        {
            TraceNode root = info?.TraceRoot;
            if (root == null)
                return;
            TraceNode found = null;
            for (long id = position; found == null && id <= position + 1000; id++)
                found = root.SearchFrom(id);
            if (found != null)
                ShowTraceView(found);
        }

        /// <summary>The sender applied the focus on the function to its data: the other views show it again.</summary>
        public void ApplyFocusFilter(object sender, string functionName)
        {
            UpdateViews(sender);
        }

        public static void ShowSimulateMethodOptimization(AnalyzedData data)
        {
            if (data?.CallTree == null)
                return;
            using (SimulateMethodOptimization form = new SimulateMethodOptimization(data.CallTree, data))
                form.ShowDialog(Instance);
        }

        /// <summary>True when the licence allows the analysis of exceptions (professional rights).</summary>
        public bool IsExceptionAnalysisAllowed()
        {
            return Lm != null && Lm.HasProfessionalRights(true);
        }

        public bool getErrorsExceptionsVisibility()
        {
            return false;
        }

        public bool IsFilterControlCollapsed()
        {
            return false;
        }

        /// <summary>True when the loaded trace holds the text of the calls (a trace, not only a profile).</summary>
        public bool HasTextTicks()
        {
            return MainClass.GetTrace;
        }

        public bool ShowPolynomHistories()
        {
            return false;
        }

        public bool c5916340645e19b5622e01f647e78821e()
        {
            return true;
        }

        public bool c64b6b1f438c0bd9a8b3d2f1396d075b4()
        {
            return true;
        }

        /// <summary>Shows the call stack histories of the nodes, under the names given.</summary>
        public void ShowCallstackHistories(List<string> names, List<CallTreeNode> nodes)
        {
            ShowContent(m_callstackHistoryView);
            m_callstackHistoryView.ShowFilteredFileHistory(names, nodes);
        }

        public void backButtonToolStripMenuItem_Click()
        {
            ShowContent(m_traceView);
        }

        /// <summary>Opens the help of the filters (MainClass.FilterHelp).</summary>
        public void ShowFilterHelp()
        {
            OpenDocument(MainClass.FilterHelp);
        }

        public void OpenHelp()
        {
            OpenDocument(MainClass.FilterHelp);
        }

        private static void OpenDocument(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            try
            {
                Process.Start(path);
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }
    }
}
