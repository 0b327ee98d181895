/*
 * Event handlers behind the trace tree view's toolbar and context menu, plus the sorting helpers
 * they rely on. The handlers clear bookmarks and step through them, pin and compare nodes, and
 * drill into or back out of subtrees through navigationStack. Others hand the selected node to the
 * main form's other views, and expand or collapse rows with progress and cancel callbacks. The
 * bookmarks list, bookmarkComparer, rootNode and traceTree are shared: ApplySort sets the
 * comparer's column and direction from the tree's sort column before sorting bookmarks and
 * relinking nodes. That way, bookmark navigation and node prev/next links follow the order shown
 * on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Stack = System.Collections.Stack;
using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.RuntimeAnalyzer.Search;


namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class TraceView : DockContent, IAnalysisView,ISearchCaller
    {
        /// <summary>
        /// Unmarks every bookmarked node, empties the list and repaints, then refreshes the main
        /// form's bookmark trace and sets the bookmark buttons to match the list.
        /// </summary>
        private void OnClearBookmarksClicked(object sender,System.EventArgs e)
        {
            try
            {
                if (bookmarks.Count == 0)
                {
                    // This return leaves the whole method, so the button states below are not
                    // touched when there was nothing to clear.
                    return;
                }
                foreach (TraceNode node in bookmarks)
                {
                    node.IsBookMarked = false;
                }
                bookmarks.Clear();

                // UpdateRows repaints the rows so the bookmark markers disappear at once.
                traceTree.UpdateRows();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }

            try
            {
                ArrayList usedNodes = new ArrayList();
                // An empty list is handed to the main form's bookmark trace display, matching the
                // now empty bookmark list.
                MainClass.FormMain.ShowBookmarksTrace(usedNodes);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }

            // Normally the list is empty here, so the buttons are disabled; they stay enabled only
            // if an exception hit before Clear ran.
            if (bookmarks.Count == 0)
            {// disable related items

                clearBookmarksButton.Enabled = false;
                exportButton.Enabled = false;
                navigateForwardButton.Enabled = false;
            }
            else
            {
                clearBookmarksButton.Enabled = true;
                exportButton.Enabled = true;
                navigateForwardButton.Enabled = true;
            }
        }
        /// <summary>
        /// Moves the selection to the nearest usable bookmark before the selected node, wrapping to
        /// the last bookmark when the selection is the first bookmark or is not bookmarked.
        /// </summary>
        private void SelectPreviousBookmark(object sender,System.EventArgs e)
        {
            int index;
            try
            {
                if (bookmarks.Count == 0)
                {
                    return;
                }
                TraceNode selectedNode = null;
                Row selectedRow = traceTree.SelectedRow;
                // A selected row whose item is not a TraceNode is resolved by climbing at most two
                // parent rows; a missing parent throws and lands in the catch.
                if (selectedRow != null)
                {
                    selectedNode = selectedRow.Item as TraceNode;
                    if (selectedNode == null)
                    {
                        selectedNode = selectedRow.ParentRow.Item as TraceNode;
                        if (selectedNode == null)
                        {
                            selectedNode = selectedRow.ParentRow.ParentRow.Item as TraceNode;
                        }
                    }
                }
                index = bookmarks.Count - 1;
                if (selectedNode != null)
                {
                    // IndexOf returns -1 for a non-bookmarked node, which falls into the else
                    // branch and starts from the end. Example with 5 bookmarks: selected at index
                    // 3 starts at 2; selected at index 0 starts at 4.
                    int currentIndex = bookmarks.IndexOf(selectedNode);
                    if (currentIndex > 0)
                    {
                        index = currentIndex - 1;
                    }
                    else
                    {
                        index = bookmarks.Count - 1;
                    }
                }
                // Scans downward, skipping hidden bookmarks and those with no path in the current
                // tree; it does not wrap past index 0, so if none qualifies the selection is left
                // unchanged.
                for (; index >= 0; index--)
                {
                    TraceNode bookmarkNode = bookmarks[index] as TraceNode;
                    ArrayList bookmarkNodePath = GetPathForNode(bookmarkNode);
                    if (bookmarkNode.IsVisible && bookmarkNodePath != null)
                    {
                        Row row = traceTree.FindRow(bookmarkNodePath);
                        if (row != null)
                        {
                            row.ExpandAncestors();
                            row.EnsureVisible();
                        }
                        // This runs even when FindRow returned null, in which case the selection
                        // is cleared.
                        traceTree.SelectedRow = row;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        /// <summary>
        /// Mirror of SelectPreviousBookmark: moves to the next usable bookmark after the selected
        /// node, starting from the first bookmark when nothing is selected.
        /// </summary>
        private void SelectNextBookmark(object sender,System.EventArgs e)
        {
            try
            {
                if (bookmarks.Count == 0)
                {
                    return;
                }
                ;
                TraceNode selectedNode = null;
                Row selectedRow = traceTree.SelectedRow;
                if (selectedRow != null)
                {
                    selectedNode = selectedRow.Item as TraceNode;
                    if (selectedNode == null)
                    {
                        selectedNode = selectedRow.ParentRow.Item as TraceNode;
                        if (selectedNode == null)
                        {
                            selectedNode = selectedRow.ParentRow.ParentRow.Item as TraceNode;
                        }
                    }
                }

                int index = 0;
                if (selectedNode != null)
                {
                    // With 5 bookmarks: selected at index 4 wraps to 0, selected at index 1 starts
                    // at 2, and a non-bookmarked node (-1) starts at 0.
                    int currentIndex = bookmarks.IndexOf(selectedNode);
                    if (currentIndex < bookmarks.Count - 1)
                    {
                        index = currentIndex + 1;
                    }
                    else
                    {
                        index = 0;
                    }
                }
                // Scans upward to the last bookmark only, without wrapping, so if no later
                // bookmark is visible and reachable the selection stays put.
                for (int i = index; i <= bookmarks.Count - 1; i++)
                {
                    {
                        TraceNode bookmarkNode = bookmarks[i] as TraceNode;
                        ArrayList bookmarkNodePath = GetPathForNode(bookmarkNode);
                        if (bookmarkNode.IsVisible && bookmarkNodePath != null)
                        {
                            Row row = traceTree.FindRow(bookmarkNodePath);
                            if (row != null)
                            {
                                row.ExpandAncestors();
                                row.EnsureVisible();
                            }
                            traceTree.SelectedRow = row;
                            break;
                        }
                    }
                    ;
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        /// <summary>
        /// Stores the selected node in the selectedNode field and repaints so the rows can draw the
        /// pin; a non-TraceNode selection leaves the previous pin in place.
        /// </summary>
        private void PinSelectedNode(object sender,EventArgs e)
        {
            try
            {
                TraceNode node = traceTree.SelectedItem as TraceNode;
                if (node != null)
                {
                    selectedNode = node;
                    traceTree.UpdateRows();
                }

            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        /// <summary>
        /// Acts only when exactly two items are selected and both are TraceNodes; any other
        /// selection does nothing.
        /// </summary>
        private void CompareSelectedNodes(object sender,EventArgs e)
        {
            try
            {
                if ((traceTree.SelectedItems.Count == 2))
                {
                    TraceNode Node1 = traceTree.SelectedItems[0] as TraceNode;
                    TraceNode Node2 = traceTree.SelectedItems[1] as TraceNode;
                    if (Node1 != null)
                    {
                        if (Node2 != null)
                        {
                            ShowTimeDifference(Node1,Node2);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        /// <summary>
        /// Shows the absolute gap between the two nodes' relative start timestamps, so selection
        /// order does not matter. Example: 1500 and 1200 give 300, which GetTimeSpanString formats
        /// using TraceTime.
        /// </summary>
        private void ShowTimeDifference(TraceNode node1,TraceNode node2)
        {
            long Diff = Math.Max(node1.RawData.RelativeStartTimeStamp,node2.RawData.RelativeStartTimeStamp) - Math.Min(node1.RawData.RelativeStartTimeStamp,node2.RawData.RelativeStartTimeStamp);
            MessageBox.Show(this,"Delta between selected Nodes: " + TraceData.GetTimeSpanString(Diff,TraceTime));
        }
        /// <summary>
        /// Makes the selected node the tree's data source and pushes it on navigationStack so
        /// NavigateBack can return. The buffer, export, refresh and view controls are reset first,
        /// even when the drill-in does not happen.
        /// </summary>
        private void DrillIntoSelectedNode(object sender,EventArgs e)
        {
            selectedNodeBuffer.Clear();
            exportButton2.Enabled = false;
            refreshButton.Enabled = false;
            viewDropDownButton.Enabled = false;
            viewDropDownButton.DropDownItems.Clear();
            try
            {
                // rootNode is overwritten before the null check, so a non-TraceNode selection sets
                // it to null while the tree keeps its old data source.
                rootNode = traceTree.SelectedItem as TraceNode;
                if ((rootNode != null))
                {
                    TabText = @"View: " + rootNode.Name;
                    navigationStack.Push(rootNode);
                    traceTree.DataSource = rootNode;
                    traceTree.UpdateRows();
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        /// <summary>
        /// Returns to the previous drill-down level and reselects the node that was drilled into.
        /// </summary>
        private void NavigateBack(object sender,EventArgs e)
        {
            selectedNodeBuffer.Clear();
            exportButton2.Enabled = false;
            refreshButton.Enabled = false;
            viewDropDownButton.Enabled = false;
            viewDropDownButton.DropDownItems.Clear();
            try
            {
                // restore node of parent node
                TraceNode selectedItem = (TraceNode)navigationStack.Pop();
                rootNode = (TraceNode)navigationStack.Peek();

                traceTree.DataSource = rootNode;
                // The tab title shows "Root" only when the restored level is the profiler's trace
                // root; otherwise it shows the node name.
                if (rootNode == rootNode.TraceProfilerInfo.TraceRoot)
                { // reset node to root nodes
                    TabText = "View: Root";
                }
                else
                {
                    TabText = @"View: " + rootNode.Name;
                }
                traceTree.UpdateRows();
                // The selection is set after UpdateRows so the row for the node we came back from
                // exists to be selected.
                traceTree.SelectedItem = selectedItem;
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        private void OpenSourceView(object sender,EventArgs e)
        {
            try
            {
                // Only shows the main form's source view; nothing from the selection is passed to
                // it.
                FormMainInstance.FormMain.SourceView.Show();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        /// <summary>
        /// Opens the all-callstack view for the selected node; a non-TraceNode selection does
        /// nothing.
        /// </summary>
        private void OpenAllCallstackView(object sender,EventArgs e)
        {
            try
            {
                TraceNode node = traceTree.SelectedItem as TraceNode;
                if (node == null)
                {
                    return;
                }

                MainClass.FormMain.ShowAllCallstackView(node);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        private void OpenCallerCalleeView(object sender,EventArgs e)
        {
            try
            {
                TraceNode node = traceTree.SelectedItem as TraceNode;
                if (node == null)
                {
                    return;
                }
                // The caller/callee view is keyed by the node's thread ID and method ID rather
                // than the node itself.
                MainClass.FormMain.ShowCallerCalleeView(node.RawData.ThreadID,node.RawData.MethodID);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        private void OpenFunctionView(object sender,EventArgs e)
        {
            try
            {
                TraceNode node = traceTree.SelectedItem as TraceNode;
                if (node == null)
                {
                    return;
                }
                // The function view receives only the method ID, so it is not tied to this
                // particular call instance.
                MainClass.FormMain.ShowFunctionView(node.RawData.MethodID);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        private void OpenCallHistoryView(object sender,EventArgs e)
        {
            try
            {
                TraceNode node = traceTree.SelectedItem as TraceNode;
                if ((node != null))
                {
                    // The call history view receives the node's FunctionInfo, not the node.
                    MainClass.FormMain.ShowCallHistoryView(node.FunctionInfo);
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        private void OpenCallstackHistoryView(object sender,EventArgs e)
        {
            try
            {
                TraceNode node = traceTree.SelectedItem as TraceNode;
                if ((node != null))
                {
                    // The callstack history view takes a list of call tree nodes, so the single
                    // linked node is wrapped in a one-item list.
                    List<CallTreeNode> list = new List<CallTreeNode>();
                    list.Add(node.CallTreeNodeLink);
                    MainClass.FormMain.ShowCallstackHistoryView(list);
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        /// <summary>
        /// Moves the selection to the deepest last descendant, repeatedly following the last child.
        /// Example: A with children B and C, where C has child D, selects D.
        /// </summary>
        private void SelectDeepestLastChild(object sender,System.EventArgs e)
        {
            Infralution.Controls.VirtualTree.Row row;

            try
            {
                // When helpButton is checked, the walk uses the tree's rows; with no selected row
                // the first access throws and goes to HandleException.
                if ((helpButton.Checked))
                {
                    {
                        row = traceTree.SelectedRow;
                        while (row.NumChildren > 0)
                        {
                            row = row.ChildRowByIndex(row.NumChildren - 1);
                        }
                        traceTree.SelectedRow = row;
                    }
                }
                else
                {
                    TraceNode n;
                    n = (traceTree.SelectedItem as TraceNode);
                    if ((n != null))
                    {
                        // The node walk stops early if the last child is not a TraceNode (the
                        // selection then becomes null) or has a null Children collection.
                        while (n.Children.Count > 0)
                        {
                            n = n.Children[n.Children.Count - 1] as TraceNode;
                            if ((n == null) || (n.Children == null))
                            {
                                break;
                            }
                        }
                        traceTree.SelectedItem = n;
                    }
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Fully expands every selected row, adding each expanded branch's call count to
        /// pendingRowCount and polling cancelCheck after each row, then reports completion through
        /// progressHandler.
        /// </summary>
        private void ExpandSelectedRows(object sender,System.EventArgs e)
        {
            TraceNode Node;
            /// change call back during expansion
            try
            {
                SuspendLayout();
                // For a multi-row selection, the ExpandProgress handler is swapped from
                // CanRowMatch to IsRowFiltered. The branch totals go into emptyNode.CallsInBranch,
                // and pendingRowCount is reset only in this case. Example: branches of 100 and 40
                // calls give a total of 140.
                if ((traceTree.SelectedRows.Count > 1))
                {
                    traceTree.ExpandProgress -= CanRowMatch;
                    traceTree.ExpandProgress += IsRowFiltered;

                    emptyNode.CallsInBranch = 0;
                    pendingRowCount = 0;
                    foreach (Row row in traceTree.SelectedRows)
                    {
                        Node = row.Item as TraceNode;
                        if ((Node != null))
                        {
                            emptyNode.CallsInBranch = emptyNode.CallsInBranch + Node.CallsInBranch;
                        }
                    }
                }

                foreach (Row row in traceTree.SelectedRows)
                {
                    Node = row.Item as TraceNode;
                    if ((Node != null))
                    {
                        row.ExpandChildren(true);
                        row.Expanded = true;
                        // Convert.ToInt32 throws OverflowException for a value outside the int
                        // range, which ends in the catch below.
                        pendingRowCount = pendingRowCount + Convert.ToInt32(Node.CallsInBranch);

                        if (cancelCheck != null)
                        {
                            if (cancelCheck(this) == true)
                            {
                                break;
                            }
                        }

                    }
                }
                if (progressHandler != null)
                {
                    progressHandler(this,Pelreza.SpeedTrace.TraceProcessing.ProgressInfo.Complete);
                }
                ResumeLayout(true);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
                // Completion is reported here as well, so a progress display is not left running
                // after a failure.
                if (progressHandler != null)
                {
                    progressHandler(this,Pelreza.SpeedTrace.TraceProcessing.ProgressInfo.Complete);
                }
            }
            finally
            {
                // Removing both handlers before re-adding CanRowMatch restores a single
                // CanRowMatch subscription whether or not the multi-row branch swapped it out;
                // removing a handler that is not attached does nothing.
                traceTree.ExpandProgress -= IsRowFiltered;
                traceTree.ExpandProgress -= CanRowMatch;
                traceTree.ExpandProgress += CanRowMatch;
            }
        }

        /// <summary>
        /// Recursively collapses every selected row and its descendants.
        /// </summary>
        private void CollapseSelectedRows(object sender,System.EventArgs e)
        {
            try
            {
                foreach (Row row in traceTree.SelectedRows)
                {
                    row.CollapseChildren(true);
                    row.Expanded = false;
                }

            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Syncs bookmarkComparer with the tree's sort column and direction. It then reorders
        /// bookmarks and relinks node prev/next pointers, so bookmark navigation follows the
        /// displayed order, and picks the background style.
        /// </summary>
        private void ApplySort(object sender,System.EventArgs e)
        {
            try
            {
                findPreviousMenuItem.Enabled = true;
                findNextMenuItem.Enabled = true;
                if (traceTree.SortColumn != null)
                {
                    bookmarkComparer.SortColumn = traceTree.SortColumn.Name;
                    // Descending maps to -1 and any other direction to 1, which the comparer uses
                    // as a multiplier on the order.
                    bookmarkComparer.SortDirection = traceTree.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Descending ? -1 : 1;
                }
                bookmarks.Sort(bookmarkComparer);
                ArrayList usedNodes;
                usedNodes = GetSortedTraceNodes();
                LinkTraceNodes();
                if (bookmarkComparer.SortColumn != null)
                {
                    bool resetBlue = false;
                    // Only an ascending sort on the start, comment or type column clears the
                    // background image and makes rows opaque; every other sorted state shows the
                    // default background with rows alpha-blended at 155.
                    if (((bookmarkComparer.SortColumn == startColumn.Name) ||
                        (bookmarkComparer.SortColumn == commentColumn.Name) ||
                        (bookmarkComparer.SortColumn == typeColumn.Name)))
                    {
                        if (bookmarkComparer.SortDirection == 1)
                        {
                            resetBlue = true;
                        }
                    }
                    if (!resetBlue)
                    {
                        traceTree.BackgroundImage = defaultBackground;
                        traceTree.RowStyle.AlphaBlend = (byte)155;
                    }
                    else
                    {
                        traceTree.BackgroundImage = null;
                        traceTree.RowStyle.AlphaBlend = (byte)255;
                    }
                }
                else
                {
                    traceTree.BackgroundImage = null;
                    traceTree.RowStyle.AlphaBlend = (byte)255;
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Rebuilds the PrevNode/NextNode links between trace nodes.
        /// </summary>
        void LinkTraceNodes()
        {
            // When helpButton is checked, the trace root sets the links itself using the current
            // comparer.
            if (helpButton.Checked == true)
            {
                if (rootNode != null)
                {
                    if (rootNode.TraceProfilerInfo.TraceRoot != null)
                    {
                        rootNode.TraceProfilerInfo.TraceRoot.SetPrevNextInfo(bookmarkComparer,false);
                    }
                }
            }
            else
            {
                // Otherwise, links neighbours in analyzedData.Trace order. The first node's
                // PrevNode and the last node's NextNode are not assigned, and a neighbour that is
                // not a TraceNode becomes null.
                for (int i = 0; i < analyzedData.Trace.Count; i++)
                {
                    TraceNode Node = analyzedData.Trace[i] as TraceNode;
                    if ((Node != null))
                    {
                        if ((i > 0))
                        {
                            Node.PrevNode = analyzedData.Trace[i - 1] as TraceNode;
                        }
                        if ((i < analyzedData.Trace.Count - 1))
                        {
                            Node.NextNode = analyzedData.Trace[i + 1] as TraceNode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns nodeEnumerator's items sorted by bookmarkComparer, or null when there is no
        /// enumerator; the ArrayList constructor needs nodeEnumerator to be a collection.
        /// </summary>
        ArrayList GetSortedTraceNodes()
        {
            if (nodeEnumerator == null)
            {
                return null;
            }
            else
            {
                return OptimizedArrayListSort(new ArrayList(nodeEnumerator),bookmarkComparer);
            }
        }

        /// <summary>
        /// Copies the items into a typed List so the TraceNodeComparer can be used by List.Sort,
        /// then copies them back. The input list is left unchanged and a null input yields an empty
        /// list. A non-TraceNode element throws InvalidCastException, and List.Sort is unstable, so
        /// equal nodes may swap places.
        /// </summary>
        public static ArrayList OptimizedArrayListSort(ArrayList toSort,Pelreza.SpeedTrace.TraceProcessing.Tracing.TraceNodeComparer comparer)
        {
            if (toSort == null)
            {
                return new ArrayList();
            }
            List<TraceNode> list = new List<TraceNode>(toSort.Count);
            foreach (TraceNode node in toSort)
            {
                list.Add(node);
            }
            list.Sort(comparer);
            ArrayList result = new ArrayList(list.Count);
            foreach (TraceNode node in list)
            {
                result.Add(node);
            }
            return result;
        }

        /// <summary>
        /// Same copy, sort and copy-back pattern as OptimizedArrayListSort, for CPUTimeEvent items
        /// with a CPUTimeEventComparer.
        /// </summary>
        internal static ArrayList SortCpuTimeEvents(ArrayList toSort,CPUTimeEventComparer comparer)
        {
            if (toSort == null)
            {
                return new ArrayList();
            }
            List<CPUTimeEvent> list = new List<CPUTimeEvent>(toSort.Count);
            foreach (CPUTimeEvent CPUEvent in toSort)
            {
                list.Add(CPUEvent);
            }
            list.Sort(comparer);
            ArrayList result = new ArrayList(list.Count);
            foreach (CPUTimeEvent CPUEvent in list)
            {
                result.Add(CPUEvent);
            }
            return result;
        }

        /// <summary>
        /// Opens the search window; any failure goes to the shared exception handler.
        /// </summary>
        private void OnTraceActionClicked(object sender,EventArgs e)
        {
            try
            {
                ShowSearchWindow();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
    }
}
