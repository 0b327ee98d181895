using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// What the call tree view's InitializeComponent and code wire and neither copy of the view
    /// holds: the tree's cells and bindings, its search (ISearchCaller), bookmarks, comments, focus
    /// and the menu and button handlers, written over the view's own tree, filter and navigation.
    /// </summary>
    public partial class CallTreeView
    {
        private SearchEventArgs lastSearch;
        private readonly ArrayList recentSearches = new ArrayList();

        #region The tree's cells

        private void oCallstackTree_GetBinding(object sender, GetBindingEventArgs e)
        {
            e.RowBinding = e.Row.Level == 0 && headerRowBinding != null ? (RowBinding)headerRowBinding : rowBinding;
        }

        /// <summary>The values of a call of the tree: its method, its times in the view's unit, its calls and its notes.</summary>
        private void oCallstackTree_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                CallTreeNode node = e.Row.Item as CallTreeNode;
                if (node == null)
                    return;
                bool recursive = false;
                long calls = node.RawData.Calls;
                if (e.Column == autoSizeColumn || e.Column == nameColumn)
                {
                    FormMain.SetRichFormatText(e, node);
                    if (node.RawData.MethodId == 0)
                        e.CellData.Value = FormMain.GetTraceInfo(node.RawData.ThreadID);
                }
                else if (e.Column == inclusiveTimeColumn)
                    e.CellData.Value = FormMain.GetTimeSpanValueByTicks(node.GetTotal(ref recursive), ourClockSpeed, 0);
                else if (e.Column == exclusiveTimeColumn || e.Column == selfTimeColumn)
                    e.CellData.Value = FormMain.GetTimeSpanValueByTicks(node.GetOwn(ref recursive), ourClockSpeed, 0);
                else if (e.Column == callCountColumn || e.Column == callCountColumn2 || e.Column == hitCountColumn)
                    e.CellData.Value = calls;
                else if (e.Column == averageTimeColumn)
                    e.CellData.Value = calls == 0 ? "" : FormMain.GetTimeSpanValueByTicks(node.RawData.MethodTime_Value / calls, ourClockSpeed, 0);
                else if (e.Column == averageTimeColumn2)
                    e.CellData.Value = calls == 0 ? "" : FormMain.GetTimeSpanValueByTicks(node.RawData.OwnTime_Value / calls, ourClockSpeed, 0);
                else if (e.Column == maxTimeColumn)
                    e.CellData.Value = FormMain.GetTimeSpanValueByTicks(node.RawData.MethodTime_MaxValue, ourClockSpeed, 0);
                else if (e.Column == selfPercentColumn)
                {
                    long parentTotal = node.Parent == null ? 0 : node.Parent.RawData.MethodTime_Value;
                    e.CellData.Value = parentTotal == 0 ? "" : (100.0 * node.RawData.MethodTime_Value / parentTotal).ToString("0.0");
                }
                else if (e.Column == threadColumn)
                    e.CellData.Value = FormMain.GetTraceInfo(node.RawData.ThreadID);
                else if (e.Column == moduleColumn || e.Column == moduleNameColumn)
                    e.CellData.Value = node.FunctionInfo?.Module;
                else if (e.Column == levelColumn || e.Column == depthColumn)
                    e.CellData.Value = node.Level;
                else if (e.Column == idColumn)
                    e.CellData.Value = node.ID;
                else if (e.Column == childCountColumn)
                    e.CellData.Value = node.Count;
                else if (e.Column == notesColumn)
                    e.CellData.Value = node.UserComment;
                if (node.IsBookMarked)
                {
                    StyleDelta bold = new StyleDelta { Font = new Font(Font, FontStyle.Bold) };
                    e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, bold);
                    e.CellData.OddStyle = new Style(e.CellData.OddStyle, bold);
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>An edit of the notes column is the node's comment.</summary>
        private void oCallstackTree_SetCellValue(object sender, SetCellValueEventArgs e)
        {
            CallTreeNode node = e.Row.Item as CallTreeNode;
            if (node != null && e.Column == notesColumn)
                node.UserComment = e.NewValue?.ToString();
        }

        private void oCallstackTree_SelectionChanged(object sender, EventArgs e)
        {
            selectedNode = callstackTree.SelectedItem as CallTreeNode;
            selectionChangedHandler?.Invoke(this, e);
            UpdateToolbarState(sender, e);
        }

        private void oCallstackTree_SortColumnChanged(object sender, EventArgs e)
        {
            callstackTree.UpdateRows();
        }

        private void oTACallstackTree_ContextMenu_Reset(object sender, EventArgs e)
        {
            FormMain.LoadHeaderSettings(callstackTree, System.IO.Path.Combine(FormMain.DefaultConfigDir, Name + ".xml"));
        }

        private void OTASystemControlCallstackTree_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>Lets a recursive expansion of the tree run to its end.</summary>
        private bool oTASystemControlCallstackTree_ExpandProgress(Row row, object item, int count)
        {
            return false;
        }

        private void TACallTreeView_Layout(object sender, LayoutEventArgs e)
        {
        }

        private void TACallTreeView_SizeChanged(object sender, EventArgs e)
        {
            callstackTree.Invalidate();
        }

        private void CallTreeView_Closing(object sender, CancelEventArgs e)
        {
            SaveUiSettings(FormMain.DefaultConfigDir);
        }

        private string GetControlText()
        {
            return TabText;
        }

        #endregion

        #region Filter

        private void OnFilterListChanged()
        {
            SetFilter(callstackFilter.ItemList, true);
        }

        private void cCallStackFilter1_ApplyClick(object sender, EventArgs e)
        {
            OnFilterListChanged();
        }

        private void cCallStackFilter1_FunctionChanged(object sender, EventArgs e)
        {
            isDirty = true;
        }

        private void cCallStackFilter1_ShowHelpClick(object sender, EventArgs e)
        {
            FormMain.Instance.ShowFilterHelp();
        }

        private void ctlCallStackFilter1_CollapseExpand(object sender, EventArgs e)
        {
            PerformLayout();
        }

        /// <summary>Shows the tree down to the depth of the spinner.</summary>
        private void nudTimeBusyMachines_ValueChanged(object sender, EventArgs e)
        {
            selectedDepth = (int)depthSpinner.Value;
            callstackTree.UpdateRows();
        }

        #endregion

        #region Search (ISearchCaller)

        /// <summary>
        /// The calls of the tree whose method name matches the search; without whole-word matching
        /// the text is wrapped in wildcards, as the other views do, so it is found inside names.
        /// </summary>
        private List<CallTreeNode> FindInstancesForToolStrip(SearchEventArgs e, bool visibleOnly)
        {
            List<CallTreeNode> found = new List<CallTreeNode>();
            Enumerator<CallTreeNode> results = null;
            string pattern = e._matchWholeWorldSearch ? e._searchstring : TraceView.WrapWithWildcards(e._searchstring);
            if (analysisData?.CallTree != null && analysisData.CallTree.SearchCallstack(pattern, e._caseSensitive, -1, ref results))
                foreach (CallTreeNode node in results)
                    if (!visibleOnly || node.IsVisible)
                        found.Add(node);
            return found;
        }

        public bool FindAll(SearchEventArgs e)
        {
            lastSearch = e;
            List<CallTreeNode> found = FindInstancesForToolStrip(e, true);
            if (found.Count == 0)
                return false;
            FormMain.Instance.ShowFindResults(new ArrayList(found));
            return true;
        }

        /// <summary>Bookmarks every match.</summary>
        public bool MarkAll(SearchEventArgs e)
        {
            lastSearch = e;
            List<CallTreeNode> found = FindInstancesForToolStrip(e, true);
            foreach (CallTreeNode node in found)
                SetBookmark(node, true);
            callstackTree.UpdateRows();
            return found.Count > 0;
        }

        public bool MarkFirst(SearchEventArgs e)
        {
            lastSearch = e;
            nodeEnumerator = new Enumerator<CallTreeNode>(FindInstancesForToolStrip(e, true));
            return MarkNext(e);
        }

        public bool MarkNext(SearchEventArgs e)
        {
            if (nodeEnumerator == null || lastSearch == null || lastSearch._searchstring != e._searchstring)
                return MarkFirst(e);
            if (!nodeEnumerator.MoveNext())
                return false;
            ShowNode((CallTreeNode)nodeEnumerator.Current);
            return true;
        }

        public bool MarkPrevious(SearchEventArgs e)
        {
            if (nodeEnumerator == null || nodeEnumerator.Count == 0 || selectedNode == null)
                return MarkFirst(e);
            int index = nodeEnumerator.IndexOf(selectedNode);
            if (index <= 0)
                return false;
            ShowNode(nodeEnumerator[index - 1]);
            return true;
        }

        public void StoreRecentSettings(ArrayList settings)
        {
            recentSearches.Clear();
            recentSearches.AddRange(settings);
        }

        private void SearchNext(object sender, EventArgs e)
        {
            if (lastSearch != null)
                MarkNext(lastSearch);
        }

        private void SearchPrevious(object sender, EventArgs e)
        {
            if (lastSearch != null)
                MarkPrevious(lastSearch);
        }

        private void FindAllMatches(object sender, EventArgs e)
        {
            if (lastSearch != null)
                FindAll(lastSearch);
        }

        private void MarkNextButton_Click(object sender, EventArgs e)
        {
            SearchNext(sender, e);
        }

        private void MarkPrevButton_Click(object sender, EventArgs e)
        {
            SearchPrevious(sender, e);
        }

        private void OnFindNextClick(object sender, EventArgs e)
        {
            SearchNext(sender, e);
        }

        private void OnFindPreviousClick(object sender, EventArgs e)
        {
            SearchPrevious(sender, e);
        }

        private void OnSearchFunctionClick(object sender, EventArgs e)
        {
            if (callTreeState == null)
                return;
            if (selectedNode != null)
                callTreeState.SetTextToSearch(selectedNode.Name);
            if (!callTreeState.Visible)
                callTreeState.Show(this);
            callTreeState.Activate();
        }

        #endregion

        #region Bookmarks and comments

        private void SetBookmark(CallTreeNode node, bool on)
        {
            node.IsBookMarked = on;
            if (on && !matchingNodes.Contains(node))
                matchingNodes.Add(node);
            if (!on)
                matchingNodes.Remove(node);
        }

        private void AddBookmark(object sender, EventArgs e)
        {
            foreach (object item in callstackTree.SelectedItems)
                if (item is CallTreeNode)
                    SetBookmark((CallTreeNode)item, true);
            callstackTree.UpdateRows();
        }

        private void RemoveBookmark(object sender, EventArgs e)
        {
            foreach (object item in callstackTree.SelectedItems)
                if (item is CallTreeNode)
                    SetBookmark((CallTreeNode)item, false);
            callstackTree.UpdateRows();
        }

        private void OnAddBookmarkClick(object sender, EventArgs e)
        {
            AddBookmark(sender, e);
        }

        private void OnRemoveBookmarkClick(object sender, EventArgs e)
        {
            RemoveBookmark(sender, e);
        }

        private void OnClearBookmarksClick(object sender, EventArgs e)
        {
            foreach (CallTreeNode node in new List<CallTreeNode>(matchingNodes))
                SetBookmark(node, false);
            callstackTree.UpdateRows();
        }

        private void OnNextBookmarkClick(object sender, EventArgs e)
        {
            StepBookmark(1);
        }

        private void OnPreviousBookmarkClick(object sender, EventArgs e)
        {
            StepBookmark(-1);
        }

        private void StepBookmark(int step)
        {
            if (matchingNodes.Count == 0)
                return;
            int index = selectedNode == null ? -1 : matchingNodes.IndexOf(selectedNode);
            index = (index + step + matchingNodes.Count) % matchingNodes.Count;
            ShowNode(matchingNodes[index]);
        }

        private void OnEditCommentClick(object sender, EventArgs e)
        {
            callstackTree.EditFirstCellInFocusRow();
        }

        private void OnRenameClick(object sender, EventArgs e)
        {
            callstackTree.EditFirstCellInFocusRow();
        }

        #endregion

        #region Views, focus and layout

        /// <summary>The name of the selected method, which the timeline and callers/callees commands open.</summary>
        private string TargetMethodName
        {
            get { return selectedNode?.Name; }
        }

        /// <summary>Brings the menu entries in line with the selected call before the context menu opens.</summary>
        private void HandleRightMouseEvent(object sender, EventArgs e)
        {
            UpdateToolbarState(sender, e);
        }

        /// <summary>Opens the selected call's details (its source).</summary>
        private void OnNodeActionClick(object sender, EventArgs e)
        {
            OpenNodeDetails(selectedNode);
        }

        /// <summary>Brings the hotspot buttons in line with the filter just set.</summary>
        private void interestingMethodsToolStripMenuItem_ShowDropDown()
        {
            UpdateToolbarState(this, EventArgs.Empty);
        }

        /// <summary>Every call of the method on the thread (all threads for 0) in the call tree.</summary>
        private List<CallTreeNode> GetGroupingNodes(MemberFunctionInfo function, uint threadId)
        {
            List<CallTreeNode> nodes = new List<CallTreeNode>();
            if (function == null || analysisData?.CallTree == null)
                return nodes;
            IEnumerator all = analysisData.CallTree.GetDepthFirstEnumerator();
            while (all.MoveNext())
            {
                CallTreeNode node = (CallTreeNode)all.Current;
                if (node.FunctionInfo == function && (threadId == 0 || node.RawData.ThreadID == threadId))
                    nodes.Add(node);
            }
            return nodes;
        }

        /// <summary>Hides the calls from the tree.</summary>
        private void OpenMarkHiddenDialog(List<CallTreeNode> nodes)
        {
            foreach (CallTreeNode node in nodes)
                node.IsVisible = false;
            callstackTree.UpdateRows();
        }

        private void OpenNodeDetails(CallTreeNode node)
        {
            if (node != null)
                FormMain.Instance.OpenDocumentFromCallTreeNodes(new List<CallTreeNode> { node });
        }

        private void OnShowHiddenClick(object sender, EventArgs e)
        {
            if (analysisData?.CallTree == null)
                return;
            IEnumerator all = analysisData.CallTree.GetDepthFirstEnumerator();
            while (all.MoveNext())
                ((CallTreeNode)all.Current).IsVisible = true;
            callstackTree.UpdateRows();
        }

        private void OnFunctionButtonClick(object sender, EventArgs e)
        {
            if (selectedNode != null)
                FormMain.Instance.ShowFunctionView(selectedNode.RawData.MethodId);
        }

        private void OnShowFunctionClick(object sender, EventArgs e)
        {
            OnFunctionButtonClick(sender, e);
        }

        private void OnCallerCalleeButtonClick(object sender, EventArgs e)
        {
            if (selectedNode != null)
                FormMain.Instance.ShowCallerCalleeView(selectedNode.RawData.ThreadID, selectedNode.RawData.MethodId);
        }

        private void OnShowCallersCalleesClick(object sender, EventArgs e)
        {
            OnCallerCalleeButtonClick(sender, e);
        }

        private void OnCallStackViewButtonClick(object sender, EventArgs e)
        {
            if (selectedNode != null)
                ShowMethodWithinStack(selectedNode, true);
        }

        private void OnTraceHistoryClick(object sender, EventArgs e)
        {
            if (selectedNode?.FunctionInfo != null)
                FormMain.Instance.ShowCallHistoryView(selectedNode.FunctionInfo);
        }

        private void OnViewSourceCodeClick(object sender, EventArgs e)
        {
            OpenNodeDetails(selectedNode);
        }

        private void OnTreeContextMenuOpening(object sender, CancelEventArgs e)
        {
            UpdateToolbarState(sender, e);
        }

        private void OnCustomizeDataColumnsClick(object sender, EventArgs e)
        {
            callstackTree.ShowColumnCustomizeForm();
        }

        private void OnResetColumnsClick(object sender, EventArgs e)
        {
            oTACallstackTree_ContextMenu_Reset(sender, e);
        }

        private void OnToggleIndentClick(object sender, EventArgs e)
        {
            callstackTree.ShowIndentIndication = !callstackTree.ShowIndentIndication;
            callstackTree.Invalidate();
        }

        private void OnSortMenuClick(object sender, EventArgs e)
        {
            callstackTree.UpdateRows();
        }

        private void OnGroupMenuClick(object sender, EventArgs e)
        {
            ShowByThread(true);
        }

        private void OnUngroupClick(object sender, EventArgs e)
        {
            ShowByThread(false);
        }

        private void OnExpandAllClick(object sender, EventArgs e)
        {
            callstackTree.RootRow?.ExpandChildren(true);
        }

        private void OnCollapseAllClick(object sender, EventArgs e)
        {
            callstackTree.RootRow?.CollapseChildren(true);
        }

        /// <summary>Shows only the calls of the selected method's branch: the tree with the focus on it.</summary>
        private void OnFocusOnBranchClick(object sender, EventArgs e)
        {
            if (selectedNode == null || analysisData?.CallTreeWithoutFocus == null)
                return;
            callstackTree.DataSource = analysisData.CallTreeWithoutFocus.CloneWithFocus(selectedNode.Name);
            callstackTree.UpdateRows();
        }

        private void OnLeaveFocusClick(object sender, EventArgs e)
        {
            if (analysisData != null)
                callstackTree.DataSource = analysisData.CallTree;
            callstackTree.UpdateRows();
        }

        private void OnAboutMenuClick(object sender, EventArgs e)
        {
            FormMain.Instance.OpenHelp();
        }

        private void OnCloseMenuClick(object sender, EventArgs e)
        {
            Hide();
        }

        private void OnCloseAllClick(object sender, EventArgs e)
        {
            Hide();
        }

        #endregion

        /// <summary>
        /// Fills the cells of the reference-comparison columns a call tree grid adds (the find results' profile view
        /// calls it for every column it does not fill itself): the difference of the node's calls, total and own
        /// time to the reference trace, or that difference relative to the reference. The column is told by its
        /// name ("DeltaCalls", "DeltaTotalTime", "DeltaOwnTime", with "DivCalls", "DivTotalTime", "DivOwnTime" for
        /// the relative ones); the product's names are hidden texts, so cells of blank-named columns stay empty.
        /// </summary>
        public static void myCallTree_GetCellData_ComparisonColumns(GetCellDataEventArgs e, CallTreeNode ctn, long clockSpeed, double viewUnit)
        {
            MethodProfileShort reference = ctn == null ? null : ctn.RawData.RawDataReference;
            string name = e.Column == null ? null : e.Column.Name;
            if (reference == null || string.IsNullOrEmpty(name))
                return;
            bool relative = name.IndexOf("Div", StringComparison.Ordinal) > 0;
            double now, before;
            bool isTime = true;
            if (name.StartsWith("DeltaCalls", StringComparison.Ordinal))
            {
                now = ctn.RawData.Calls;
                before = reference.Calls;
                isTime = false;
            }
            else if (name.StartsWith("DeltaTotalTime", StringComparison.Ordinal))
            {
                now = ctn.RawData.MethodTime_Value;
                before = reference.MethodTime;
            }
            else if (name.StartsWith("DeltaOwnTime", StringComparison.Ordinal))
            {
                now = ctn.RawData.OwnTime_Value;
                before = reference.OwnTime;
            }
            else
                return;
            double delta = now - before;
            if (relative)
                e.CellData.Value = before == 0 ? (object)"" : delta / before;
            else if (isTime)
                e.CellData.Value = FormMain.GetTimeSpanValueByTicks((long)delta, clockSpeed, viewUnit);
            else
                e.CellData.Value = (long)delta;
        }
    }
}
