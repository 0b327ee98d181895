/*
 * Supplies the cell text and values for the summary call trees and drives the tree's search and
 * navigation commands. Four cell-data handlers fill the name, formatted time and percentage
 * columns, each from a different timing field of the row's CallTreeNode. Selection changes toggle
 * toolbar and menu items and post a source-view refresh to the UI thread. MarkFirst normalises the
 * pattern and hands it to CountMatches, which caches a sorted result list under a key built from
 * the pattern and its flags. MarkNext and MarkPrevious instead walk rows in tree order from the
 * current selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Timer = System.Windows.Forms.Timer;

using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.Engine;
using Infralution.Controls.VirtualTree;
using System.ComponentModel;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class SummaryView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView, ISearchCaller
    {
        /// <summary>
        /// Fills one cell of the own-CPU tree. The name column gets filter styling and the method
        /// name. The value column gets OwnCPUTime as formatted text, and the percent column gets
        /// its share of ownCpuBase.
        /// </summary>
        private void GetOwnCpuCellData(GetCellDataEventArgs e)
        {
            CallTreeNode ctnode = (CallTreeNode)e.Row.Item;
            // With no filters active, any leftover Rule from an earlier filter is cleared, so the
            // Rule check below skips ApplyFilterStyle and stale highlighting disappears.
            if (ActiveFilters.Count == 0)
            {
                ctnode.Rule = 0x0;
            }
            if (e.Column == NameColumn)
            {
                if (ctnode.Rule != 0)
                {
                    ApplyFilterStyle(e, ctnode);
                }
                
                // The name is resolved only once a method table is loaded; until then the name
                // cell's value is left untouched.
                if (TraceProfilersInfo.InfoMain.MethodTable != null)
                {
                    FormMain.SetRichFormatText(e, ctnode);
                    e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetName(ctnode.RawData.MethodId, FormMain.ShowNamespaces, FormMain.ShowSignatures);
                }
            }
            else if (e.Column == ValueColumn)
            {
                string timeText = FormMain.GetTimeSpanValueByTicks(ctnode.OwnCPUTime, ClockSpeed, TimeBase);
                e.CellData.Value = timeText;
            }
            else if (e.Column == PercentColumn)
            {
                long ownCPUTime = ctnode.OwnCPUTime;
                // Percent is 100 × own time / ownCpuBase, rounded to a whole number. For example,
                // 250 ticks of a 1000-tick base gives 25.0, so 25. Math.Round rounds halves to
                // even, so 12.5 becomes 12.
                double d = Math.Round((double)(((100.0 * ownCPUTime) / ((double)ownCpuBase))), 0);
                e.CellData.Value = (int)d;
                // Only the integer value is stored; the percent text itself is not shown in the
                // cell.
                e.CellData.ShowText = false;
            }
        }
        /// <summary>
        /// Same cell logic as the own-CPU handler, but it reads TotalCPUTime and divides by
        /// totalCpuBase.
        /// </summary>
        private void GetTotalCpuCellData(GetCellDataEventArgs e)
        {
            CallTreeNode ctnode = (CallTreeNode)e.Row.Item;

            if (ActiveFilters.Count == 0)
            {
                ctnode.Rule = 0;
            }
                   
            if (e.Column == NameColumn)
            {
                if (ctnode.Rule != 0)
                {
                    ApplyFilterStyle(e, ctnode);
                }
               
                if (TraceProfilersInfo.InfoMain.MethodTable != null)
                {
                    FormMain.SetRichFormatText(e, ctnode);
                    e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetName(ctnode.RawData.MethodId, FormMain.ShowNamespaces, FormMain.ShowSignatures);
                }
            }
            else if (e.Column == ValueColumn)
            {
               string timeText = FormMain.GetTimeSpanValueByTicks(ctnode.TotalCPUTime, ClockSpeed, TimeBase);
                e.CellData.Value = timeText;
            }
            else if (e.Column == PercentColumn)
            {
                long totalCPUTime = ctnode.TotalCPUTime;
                double d = Math.Round((double)(((100.0 * totalCPUTime) / ((double)totalCpuBase))), 0);
                e.CellData.Value = (int)d;
                e.CellData.ShowText = false;
            }
        }
        /// <summary>
        /// Same cell logic, reading OwnWaitingTime with ownWaitingBase as the percentage divisor.
        /// </summary>
        private void GetOwnWaitingCellData(GetCellDataEventArgs e)
        {
            CallTreeNode ctnode = (CallTreeNode)e.Row.Item;
            if (ActiveFilters.Count == 0)
            {
                ctnode.Rule = 0x0;
            }
            if (e.Column == NameColumn)
            {
                if (ctnode.Rule != 0)
                {
                    ApplyFilterStyle(e, ctnode);
                }
                
                if (TraceProfilersInfo.InfoMain.MethodTable != null)
                {
                    FormMain.SetRichFormatText(e, ctnode);
                    e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetName(ctnode.RawData.MethodId, FormMain.ShowNamespaces, FormMain.ShowSignatures);
                }
            }
            else if (e.Column == ValueColumn)
            {
                string timeText = FormMain.GetTimeSpanValueByTicks(ctnode.OwnWaitingTime, ClockSpeed, TimeBase);
                e.CellData.Value = timeText;
            }
            else if (e.Column == PercentColumn)
            {
                long ownWaitingTime = ctnode.OwnWaitingTime;
                double d = Math.Round((double)(((100.0 * ownWaitingTime) / ((double)ownWaitingBase))), 0);
                e.CellData.Value = (int)d;
                e.CellData.ShowText = false;
            }
        }
        /// <summary>
        /// Same cell logic for total waiting time; the percentage divisor here is
        /// totalCpuBaseWaiting.
        /// </summary>
        private void GetTotalWaitingCellData(GetCellDataEventArgs e)
        {
            CallTreeNode ctnode = (CallTreeNode)e.Row.Item;
            if (ActiveFilters.Count == 0)
            {
                ctnode.Rule = 0x0;
            }
            
            if (e.Column == NameColumn)
            {
                if (ctnode.Rule != 0)
                {
                    ApplyFilterStyle(e, ctnode);
                }
               
                if (TraceProfilersInfo.InfoMain.MethodTable != null)
                {
                    FormMain.SetRichFormatText(e, ctnode);
                    e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetName(ctnode.RawData.MethodId, FormMain.ShowNamespaces, FormMain.ShowSignatures);
                }
            }
            else if (e.Column == ValueColumn)
            {
                string timeText = FormMain.GetTimeSpanValueByTicks(ctnode.TotalWaitingTime, ClockSpeed, TimeBase);
                e.CellData.Value = timeText;
            }
            else if (e.Column == PercentColumn)
            {
                long totalWaitingTime = ctnode.TotalWaitingTime;
                double d = Math.Round((double)(((100.0 * totalWaitingTime) / ((double)totalCpuBaseWaiting))), 0);
                e.CellData.Value = (int)d;
                e.CellData.ShowText = false;
            }
        }
        /// <summary>
        /// Recomputes which toolbar buttons apply to the current selection and triggers a
        /// source-view refresh when exactly one call-tree node is selected.
        /// </summary>
        private void UpdateButtonStates(object sender, EventArgs e)
        {
            if (treeView.SelectedItem == null)
            {
                callHistoryButton.Enabled = false;
            }

            // Source, caller/callee and function views need exactly one method. With several rows
            // selected, the call-history button keeps its earlier state, and OnCallHistoryClick
            // then gathers every selected node.
            if ((treeView.SelectedItem == null) || (treeView.SelectedItems.Count != 1))
            {
                sourceViewButton.Enabled = false;
                callerCalleeButton.Enabled = false;
                functionViewButton.Enabled = false;
            }
            else if (!(treeView.SelectedItem is CallTreeNode))
            {
                sourceViewButton.Enabled = false;
                callerCalleeButton.Enabled = false;
                functionViewButton.Enabled = false;
                callHistoryButton.Enabled = false;
            }
            else
            {
                sourceViewButton.Enabled = true;
                callerCalleeButton.Enabled = true;
                functionViewButton.Enabled = true;
                // Call history is offered only when the main form reports history as available or
                // MainClass.GetTrace is set.
                callHistoryButton.Enabled = FormMain.Instance.IsCallHistoryAvailable || MainClass.GetTrace;
                RefreshSourceViewAsync(null);
            }
        }

        /// <summary>
        /// BeginInvoke queues the update on the UI thread, so it runs after the current selection
        /// event finishes. The Created check avoids calling BeginInvoke before the window handle
        /// exists, which would throw.
        /// </summary>
        private void RefreshSourceViewAsync(object o)
        {
            if (!this.Created) return;
            this.BeginInvoke(new EventHandler(UpdateSourceViewMethod));
        }


        private void UpdateSourceViewMethod(object sender, EventArgs e)
        {
            try
            {
                // The selection is checked again because it may have changed between posting the
                // update and running it.
                if (!(treeView.SelectedItem is CallTreeNode))
                    return;

                CallTreeNode ctnode = (CallTreeNode)treeView.SelectedItem;
                // Points the shared source view at the method info for the selected node's
                // MethodId; errors go to the common exception handler.
                FormMainInstance.FormMain.SourceView.Method = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(ctnode.RawData.MethodId);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Enables node-specific context menu items only when the right-click selection is a
        /// CallTreeNode.
        /// </summary>
        private void ContextMenuOpening(object sender, CancelEventArgs e)
        {
            if (treeView.SelectedItem is CallTreeNode)
            {
                detailsMenuItem.Enabled = true;
                functionViewMenuItem.Enabled = true;
                sourceViewMenuItem.Enabled = true;
                callHistoryMenuItem.Enabled = true;
                callerCalleeMenuItem.Enabled = true;
                // Uses the same availability condition as the call-history toolbar button.
                historyAvailableMenuItem.Enabled = MainClass.GetTrace || FormMain.Instance.IsCallHistoryAvailable;
            }
            else
            {
                functionViewMenuItem.Enabled = false;
                sourceViewMenuItem.Enabled = false;
                callHistoryMenuItem.Enabled = false;
                historyAvailableMenuItem.Enabled = false;
                callerCalleeMenuItem.Enabled = false;
            }
        }
        private void OnSourceViewClick(object sender, EventArgs e)
        {
            try
            {
                FormMainInstance.FormMain.SourceView.Show();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        void OnCallerCalleeClick(object sender, EventArgs e)
        {
            try
            {
                // Ignores the click when the selection is not a call-tree node, for example when
                // nothing is selected.
                if (!(treeView.SelectedItem is CallTreeNode))
                    return;

                CallTreeNode ctnode = (CallTreeNode)treeView.SelectedItem;
                // The caller/callee view is opened for the node's thread and method together, so
                // it is scoped to that thread.
                MainClass.FormMain.ShowCallerCalleeView(ctnode.RawData.ThreadID, ctnode.RawData.MethodId);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        private void OnFunctionViewClick(object sender, EventArgs e)
        {
            try
            {
                if (!(treeView.SelectedItem is CallTreeNode))
                    return;

                CallTreeNode ctnode = (CallTreeNode)treeView.SelectedItem;
                MainClass.FormMain.ShowFunctionView(ctnode.RawData.MethodId);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        void OnExportColumnClick(object sender, EventArgs e)
        {
            // Copies the tree rows as text with a column list holding only PercentColumn.
            // OnGetCellData is passed as the source of each cell's value.
            VirtualTreeEx tree = treeView;
            List<Column> columns = new List<Column>() { PercentColumn };
            TraceView.CopyRowsAsText<CallTreeNode>(tree, columns, progressHandler, null, new GetCellDataHandler(OnGetCellData), false);
        }

        void OnCallHistoryClick(object sender, EventArgs e)
        {
            try
            {
                if (treeView.SelectedItem == null)
                {
                    return;
                }

                List<MemberFunctionInfo> selectedCTNodes = new List<MemberFunctionInfo>();
                // Items that are not CallTreeNode fail the as-cast and are skipped. If none
                // qualify, an empty list is still passed to ShowCallHistoryView.
                foreach (var ctNode in treeView.SelectedItems)
                {
                    CallTreeNode ctn = ctNode as CallTreeNode;
                    if (ctn != null)
                        selectedCTNodes.Add(ctn.FunctionInfo);
                }
                MainClass.FormMain.ShowCallHistoryView(selectedCTNodes);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }


        /// <summary>
        /// Starts a new search. Unless whole-word matching is requested, the pattern is wrapped in
        /// wildcards so it matches anywhere in a name. The pattern is written back into e so
        /// CountMatches searches and caches the wrapped form.
        /// </summary>
        public bool MarkFirst(SearchEventArgs e)
        {
            string searchch = e._searchstring;
            if (e._matchWholeWorldSearch == false)
                searchch = TraceView.WrapWithWildcards(searchch);
            e._searchstring = searchch;

            // Next and previous are enabled on both outcomes; the return value alone tells the
            // caller whether at least one match exists.
            bool bMarkSucceeded = CountMatches(e) > 0 ? true : false;

            if (bMarkSucceeded)
            {
                nextMenuItem.Enabled = true;
                previousMenuItem.Enabled = true;
                return bMarkSucceeded;
            }
            else
            {
                nextMenuItem.Enabled = true;
                previousMenuItem.Enabled = true;
                return bMarkSucceeded;
            }
        }

        /// <summary>
        /// Runs the function search once per distinct query and selects the first hit. It returns
        /// the number of matching nodes, or 0 when there are none.
        /// </summary>
        private int CountMatches(SearchEventArgs e)
        {
            Enumerator<CallTreeNode> list;
            do
            {
                string searchch = e._searchstring, searchstr;
                bool bCasesensitive = e._caseSensitive;
                bool bMatchWholeWorldSearch = e._matchWholeWorldSearch, bUseAutoFSL = e._useAutoFSL;

                // The cache key combines the pattern with the case, whole-word and auto-FSL flags,
                // so changing any of them forces a new search.
                searchstr = String.Format(Localization.StringPool.GetString(98822), searchch, bCasesensitive, bMatchWholeWorldSearch, bUseAutoFSL);
                if (null != searchResults)
                {
                    // For a repeated query the cached list is rewound and its count returned
                    // without searching again.
                    if (searchstr == lastSearchKey)
                    {
                        searchResults.Reset();
                        return ((List<CallTreeNode>)searchResults).Count;
                    }
                }
                searchResults = null;
                lastSearchKey = searchstr;
                list = new Enumerator<CallTreeNode>();
                try
                {
                    currentSearch = e;
                    FunctionList myselectedfunctionslist = CallTreeFunctions;

                    // SearchFunction fills list through the ref parameter; its boolean result is
                    // not used.
                    bool bcondition = myselectedfunctionslist.SearchFunction(searchch, bCasesensitive, -1, ref list);

                    searchResults = list;
                    // Results are ordered with nodeComparer, so the first node selected is the
                    // first in that ordering.
                    searchResults?.Sort(nodeComparer);

                }
                catch (Exception ex)
                {
                    // After a failure the progress display is told the work is complete, and
                    // whatever the list holds so far becomes the result.
                    FormMain.HandleException(ex);
                    progressHandler?.Invoke(this, ProgressInfo.Complete);
                    searchResults = list;
                }
                if (null != searchResults && searchResults.Count == 0)
                    return 0;

                if (null != searchResults)
                {
                    searchResults.Reset();
                    CallTreeNode selectednode = (CallTreeNode)searchResults.Current;
                    // Selects the tree row for the enumerator's current node after the rewind. If
                    // FindRow yields no row, the loop repeats; on that pass the key matches
                    // lastSearchKey and the cached count is returned.
                    treeView.SelectedRow = treeView.FindRow(selectednode);
                }
            }
            while (null == treeView.SelectedRow);

            return ((List<CallTreeNode>)list).Count;
        }
        /// <summary>
        /// Finds the next match after the selection, walking rows in depth-first pre-order. The
        /// selected row itself is skipped because the walk starts at its successor.
        /// </summary>
        public bool MarkNext(SearchEventArgs e)
        {
            currentSearch = e;
            string searchch = e._searchstring;
            bool bCasesensitive = e._caseSensitive,
                       bMatchWholeWorldSearch = e._matchWholeWorldSearch, bUseAutoFSL = e._useAutoFSL;

            if (e._matchWholeWorldSearch == false)
                searchch = TraceView.WrapWithWildcards(searchch);

            // When matching ignores case, both the pattern and each name are lowercased before
            // Utility.IsMatch compares them.
            if (bCasesensitive == false)
                searchch = searchch.ToLower();

            Row rowstart = treeView.SelectedRow, rowend = treeView.RootRow;

            // With nothing selected the walk starts from the root, so the first row tested is the
            // root's first child.
            if (rowstart == null)
                rowstart = rowend;

            Row currentrow = GetNextRowDepthFirst(rowstart);
            while (null != currentrow)
            {
                string sItemName;
                CallTreeNode ctnode = currentrow.Item as CallTreeNode;
                // The text to match comes from CallTreeNode.Name; otherwise a string item is used
                // as-is, and any other item uses ToString().
                if (ctnode != null)
                    sItemName = ctnode.Name;
                else if (currentrow.Item is String)
                    sItemName = (string)currentrow.Item;
                else
                    sItemName = currentrow.Item.ToString();
                if (bCasesensitive == false)
                    sItemName = sItemName.ToLower();

                if (Utility.IsMatch(searchch, sItemName))
                {
                    previousMenuItem.Enabled = true;
                    nextMenuItem.Enabled = true;
                    treeView.SelectedRow = currentrow;
                    treeView.Refresh();
                    return true;
                }

                currentrow = GetNextRowDepthFirst(currentrow);
            }
            // No later match: the selection is left unchanged and false is returned.
            nextMenuItem.Enabled = true;
            treeView.Refresh();
            return false;
        }
        /// <summary>
        /// Returns the pre-order successor: the first child if there is one, otherwise the next
        /// sibling of this row or of its nearest ancestor. For root R with children A (child A1)
        /// and B: from A1 the result is B, and from B it is null.
        /// </summary>
        private static Row GetNextRowDepthFirst(Row currow)
        {
            if (currow.ChildItems.Count > 0)
                return currow.ChildRowByIndex(0);
            return GetNextSiblingRow(currow);
        }

        /// <summary>
        /// Climbs ancestors until one has a following sibling. It returns null once it reaches a
        /// row without a parent, which ends the forward walk.
        /// </summary>
        private static Row GetNextSiblingRow(Row currow)
        {
            int index = currow.ChildIndex;
            Row parentrow = currow.ParentRow;
            if (null == parentrow)
                return null;
            ++index;
            if (parentrow.ChildItems.Count > index)
                return parentrow.ChildRowByIndex(index);
            return GetNextSiblingRow(parentrow);
        }

        /// <summary>
        /// Mirrors MarkNext in reverse pre-order. With nothing selected it starts from the last
        /// leaf of the tree.
        /// </summary>
        public bool MarkPrevious(SearchEventArgs e)
        {
            currentSearch = e;
            string searchch = e._searchstring;
            bool bCasesensitive = e._caseSensitive,
                       bMatchWholeWorldSearch = e._matchWholeWorldSearch, bUseAutoFSL = e._useAutoFSL;

            if (e._matchWholeWorldSearch == false)
                searchch = TraceView.WrapWithWildcards(searchch);

            if (bCasesensitive == false)
                searchch = searchch.ToLower();

            Row rowstart = treeView.SelectedRow;
            if (null == rowstart)
            {
                rowstart = GetLastLeafRow(treeView.RootRow);
            }

            Row currentrow = GetPreviousRow(rowstart);
            while (null != currentrow)
            {
                // A row with no item ends the backward search with false.
                if (currentrow.Item == null)
                {
                    previousMenuItem.Enabled = true;
                    return false;
                }
                string sItemName;
                CallTreeNode ctnode = currentrow.Item as CallTreeNode;
                if (ctnode != null)
                    sItemName = ctnode.Name;
                else if (currentrow.Item is String)
                    sItemName = (string)currentrow.Item;
                else
                    sItemName = currentrow.Item.ToString();
                if (bCasesensitive == false)
                    sItemName = sItemName.ToLower();

                if (Utility.IsMatch(searchch, sItemName))
                {
                    previousMenuItem.Enabled = true;
                    nextMenuItem.Enabled = true;
                    treeView.SelectedRow = currentrow;
                    treeView.Refresh();
                    return true;
                }

                currentrow = GetPreviousRow(currentrow);
            }
            previousMenuItem.Enabled = true;
            treeView.Refresh();
            // Gives the tree keyboard focus again after an unsuccessful backward search.
            treeView.Focus();
            return false;
        }

        /// <summary>
        /// Follows the last child repeatedly down to a leaf; this is the last row of the tree in
        /// pre-order.
        /// </summary>
        private static Row GetLastLeafRow(Row currow)
        {
            for (; currow.ChildItems.Count > 0;)
                currow = currow.ChildRowByIndex(currow.ChildItems.Count - 1);
            return currow;
        }

        /// <summary>
        /// Returns the pre-order predecessor: the deepest last descendant of the previous sibling,
        /// or the parent when this row is the first child. For R with children A (child A1) and B:
        /// from B the result is A1, and from A it is R.
        /// </summary>
        private static Row GetPreviousRow(Row currow)
        {
            int index = currow.ChildIndex;
            Row parentrow = currow.ParentRow;
            if (null == parentrow)
                return null;
            --index;
            if (0 > index)
                return parentrow;
            return GetLastDescendantRow(parentrow.ChildRowByIndex(index));
        }

        /// <summary>
        /// A recursive form of GetLastLeafRow, used for the subtree just before the current row.
        /// </summary>
        static Row GetLastDescendantRow(Row node)
        {
            if (node.ChildItems.Count > 0)
                return GetLastDescendantRow(node.ChildRowByIndex(node.ChildItems.Count - 1));
            else
                return node;
        }


        /// <summary>
        /// This view marks no matches in bulk and reports false.
        /// </summary>
        public bool MarkAll(SearchEventArgs e)
        {
            return false;
        }

        public bool FindAll(SearchEventArgs e)
        {
            return false;
        }
        /// <summary>
        /// No recent search settings are stored for this view.
        /// </summary>
        public void StoreRecentSettings(ArrayList v)
        {
        }
    }

}
