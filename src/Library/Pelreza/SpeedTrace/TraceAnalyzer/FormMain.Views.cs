using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The part of the main window that shows its views and hands a view's request on to another
    /// view: what the views call on FormMain.Instance. The way each view is brought up is the one of
    /// the other copy of this window (041 MainForm.13, ShowNodesInMethodPairs and its siblings).
    /// </summary>
    public partial class FormMain
    {
        /// <summary>Shows the content in the dock panel (again, if it was closed) and activates it.</summary>
        private void ShowContent(DockContent content)
        {
            if (content == null)
                return;
            if (content.DockPanel != null)
            {
                if (content.Pane == null)
                    content.DockState = DockState.Unknown;
                content.Show();
            }
            else
            {
                content.Show(dockPanel);
            }
            content.Activate();
        }

        public void ShowTraceView(TraceNode node)
        {
            ShowContent(m_traceView);
            if (node != null)
                m_traceView.ShowNode(node);
        }

        public void ShowTraceView(object node)
        {
            ShowContent(m_traceView);
            if (node != null)
                m_traceView.ShowNode(node);
        }

        public void ShowCpuUsageView()
        {
            ShowContent(m_cpuUsageView);
        }

        public void ShowLayerBreakDownView()
        {
            ShowContent(m_layerBreakDownView);
        }

        public void ShowNodeInTree(CallTreeNode node)
        {
            ShowContent(m_callTreeView);
            if (node != null)
                m_callTreeView.ShowNode(node);
        }

        /// <summary>Shows the call tree node of the trace's call.</summary>
        public void ShowNodeInTree(TraceNode node)
        {
            ShowNodeInTree(node?.CallTreeNodeLink);
        }

        public void ShowAllCallstackView(TraceNode node)
        {
            ShowAllCallstackView(node?.CallTreeNodeLink, true);
        }

        public void FindInCallTreeByThread(CallTreeNode node)
        {
            ShowContent(m_callTreeView);
            m_callTreeView.ShowByThread(true);
            if (node != null)
                m_callTreeView.ShowMethodWithinStack(node, true);
        }

        public void ShowSummaryViewByThread(CallTreeNode node)
        {
            ShowContent(m_summaryView);
        }

        public void ShowFunctionView(uint methodId)
        {
            ShowContent(m_functionView);
            m_functionView.ShowMethod(methodId, 0);
        }

        public void ShowCallerCalleeView(uint threadId, uint methodId)
        {
            ShowContent(m_callerCalleeView);
            m_callerCalleeView.ShowMethod(threadId, methodId);
        }

        public void ShowCallerCalleeView(CallTreeNode node)
        {
            ShowContent(m_callerCalleeView);
            if (node != null)
                m_callerCalleeView.ShowNode(node);
        }

        public void ShowCallerCallee(CallTreeNode node)
        {
            ShowCallerCalleeView(node);
        }

        public void ShowCalleeCallerView(List<CallTreeNode> nodes)
        {
            ShowContent(m_callerCalleeView);
            m_callerCalleeView.ShowGroupNodes(nodes);
        }

        public void OpenCallerCalleeViewForMethod(string methodName)
        {
            uint methodId = FindMethodId(methodName);
            if (methodId != 0)
                ShowCallerCalleeView(0, methodId);
        }

        public void OpenBacktraceViewForMethod(string methodName)
        {
            OpenCallerCalleeViewForMethod(methodName);
        }

        /// <summary>The ID of the method of the main trace with this name; 0 when none has it.</summary>
        private static uint FindMethodId(string methodName)
        {
            MethodInfo table = TraceProfilersInfo.InfoMain?.MethodTable;
            if (table == null || string.IsNullOrEmpty(methodName))
                return 0;
            return table.GetIDByName(methodName);
        }

        public void ShowCallHistoryView(MemberFunctionInfo info)
        {
            ShowContent(m_callHistoryView);
            if (info != null)
                m_callHistoryView.ShowHistoryOf(new List<MemberFunctionInfo> { info });
        }

        public void ShowCallHistoryView(List<MemberFunctionInfo> infos)
        {
            ShowContent(m_callHistoryView);
            m_callHistoryView.ShowHistoryOf(infos);
        }

        public void ShowCallstackHistoryView(List<CallTreeNode> nodes)
        {
            ShowContent(m_callstackHistoryView);
            m_callstackHistoryView.SetCallstacks(nodes);
        }

        public void ShowAllCallstackView(CallTreeNode node, bool search)
        {
            ShowContent(m_callTreeView);
            if (node != null)
                m_callTreeView.ShowMethodWithinStack(node, search);
        }

        public void ShowAllCallstackView(string path)
        {
            ShowContent(m_callTreeView);
        }

        /// <summary>Shows the call tree at the first of the calls (the selected one when given).</summary>
        public void ShowAllCallstackView(List<CallTreeNode> nodes, CallTreeNode selection = null)
        {
            ShowAllCallstackView(selection ?? (nodes != null && nodes.Count > 0 ? nodes[0] : null), true);
        }

        public void ShowAllCallstackView(CallTreeNode node, CallTreeNode selection)
        {
            ShowAllCallstackView(selection ?? node, true);
        }

        /// <summary>Shows the call tree at the call made from the caller (the caller's profile picks nothing more).</summary>
        public void ShowAllCallstackView(MethodProfile caller, CallTreeNode node)
        {
            ShowAllCallstackView(node, true);
        }

        public void ShowAllCallstackView(MethodProfile caller, List<CallTreeNode> nodes)
        {
            ShowAllCallstackView(nodes);
        }

        public void ShowCallstackView(CallTreeNode node)
        {
            ShowNodeInTree(node);
        }

        public void ShowBookmarksTrace(ArrayList nodes)
        {
            ShowContent(m_showBookmarksTrace);
            ShowContent(m_traceView);
            m_showBookmarksTrace.ShowListNodes(nodes);
        }

        public void ShowFindResults(ArrayList nodes)
        {
            ShowContent(m_findResultsTraceView);
            m_findResultsTraceView.ShowListNodes(nodes);
        }

        public void ShowFindResultsFunction(ArrayList nodes)
        {
            ShowContent(m_findResultsFunctionView);
            m_findResultsFunctionView.ShowListNodes(nodes);
        }

        public void ShowFindResultsCallerCallee(ArrayList nodes)
        {
            ShowContent(m_findResultsCallerCalleeView);
            m_findResultsCallerCalleeView.ShowListNodes(nodes);
        }

        /// <summary>Shows the bytes in the hex view under the title (041 MainForm.ShowHexView).</summary>
        public void ShowHexView(string title, byte[] data, bool bringToFront)
        {
            m_hexView.Data = data;
            m_hexView.TabText = title;
            ShowContent(m_hexView);
        }

        public void SetSource(string title, byte[] data, bool bringToFront)
        {
            ShowHexView(title, data, bringToFront);
        }

        /// <summary>The views of the trace view's selected call: its callers and callees, its place in the trace, its history.</summary>
        public void CompareMeasurement(TraceNode node)
        {
            if (node?.CallTreeNodeLink != null)
                ShowCallerCalleeView(node.CallTreeNodeLink);
        }

        public void HighlightMeasurement(TraceNode node)
        {
            ShowTraceView(node);
        }

        public void FilterMeasurementByDuration(TraceNode node, double minimum, double maximum)
        {
            if (node?.FunctionInfo != null)
                ShowCallHistoryView(node.FunctionInfo);
        }

        public void GoToTimeLineTreeNode(CallTreeNode node)
        {
            ShowNodeInTree(node);
        }

        public void ActivateFileIoEvents()
        {
            if (m_ioEventsView.Pane != m_systemEventsView.Pane)
                m_ioEventsView.Activate();
        }

        public void ActivateUseMmarksDetails()
        {
            if (m_userMarkEventsView.Pane != m_userMarksView.Pane)
                m_userMarkEventsView.Activate();
        }

        public void SetStackViewerMarkPoint(double markPoint)
        {
            if (m_threadStackViewer != null && TraceProfilersInfo.InfoMain != null)
                m_threadStackViewer.SetDataSource(markPoint, TraceProfilersInfo.InfoMain);
        }

        public void ShowStackAt(double time, TraceProfileInfo info)
        {
            ShowContent(m_threadStackViewer);
            m_threadStackViewer.SetDataSource(time, info);
        }

        public void SyncStackViewer(double offset, TraceProfileInfo info)
        {
            if (m_threadStackViewer != null && !m_threadStackViewer.IsHidden)
                m_threadStackViewer.SetDataSource(offset, info);
        }

        public void SetCurrentStackData(double time)
        {
            SetStackViewerMarkPoint(time);
        }

        /// <summary>True when the views are to open on an analysis view (the call tree) rather than on the trace.</summary>
        public bool isShowAnalysisView()
        {
            return !MainClass.GetTrace;
        }

        public bool HasDocuments()
        {
            return dockPanel != null && dockPanel.DocumentsCount > 0;
        }

        public bool IsTraceLoaded()
        {
            return m_traceLoaded;
        }

        public bool IsNetTrace()
        {
            return MainClass.TraceOutput != null;
        }
    }
}
