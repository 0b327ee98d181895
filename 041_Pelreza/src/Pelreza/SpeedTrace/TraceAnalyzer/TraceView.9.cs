/*
 * Handles the trace tree's menu and toolbar actions: copying the selected node's name or method
 * text, sending its call stack to the host, jumping to the deepest last descendant, expanding or
 * collapsing selected rows, re-sorting and relinking siblings, and showing a properties dialog or
 * an information message. Most handlers read traceTree.SelectedItem as a TraceNode and ignore any
 * other selection. Each event handler passes exceptions to MainForm.LogException instead of
 * letting them reach the UI. Sorting copies the tree's sort column and direction into the shared
 * sortState, which is then used both to sort allItems and to link siblings. Multi-row expansion
 * swaps the ExpandProgress handler and uses rootUnit.TraceCount and columnIndex as shared progress
 * counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;

using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class TraceView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Copies the selected node's group name through the host's global clipboard; a null
        /// selection or one that is not a TraceNode returns early.
        /// </summary>
        private void CopySelectedName(Object sender, EventArgs e)
        {
            try
            {
                TraceNode row = traceTree.SelectedItem as TraceNode;
                if (row == null) return;
                Program.Host.CopyToGlobalClipboard(row.GroupIdName.Name);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Unlike CopySelectedName, this copies the MethodName text and goes through
        /// CopyTextToClipboard.
        /// </summary>
        private void CopySelectedValue(Object sender, EventArgs e)
        {
            try
            {
                TraceNode row = traceTree.SelectedItem as TraceNode;
                if (row != null)
                {
                    Program.Host.CopyTextToClipboard(row.MethodName);
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }


        private void SendSelectedItem(Object sender, EventArgs e)
        {
            try
            {
                TraceNode row = traceTree.SelectedItem as TraceNode;
                if (row == null) return;
                // The host call takes a list, so the single selected stack is wrapped in a
                // one-element list.
                List<CallNode2> stacks = new List<CallNode2> { row.Stack };
                Program.Host.ShowCallstackEntries(stacks);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }
       
        /// <summary>
        /// Moves the selection down by always taking the last child until a node has none; for
        /// example, a root with children A and B, where B has children C and D, ends on D.
        /// </summary>
        private void NavigateToDeepestRow(Object sender, EventArgs e)
        {
            try
            {
                // In hierarchy mode the walk uses the control's Row objects; otherwise it follows
                // the TraceNode.Children data directly.
                if (hierarchyButton.Checked)
                {
                    Row parent = traceTree.SelectedRow;
                    while (parent.NumChildren > 0)
                    {
                        Row lastChild = parent.ChildRowByIndex(parent.NumChildren - 1);
                        parent = lastChild;
                    }
                    traceTree.SelectedRow = parent;
                }
                else
                {
                    TraceNode row = traceTree.SelectedItem as TraceNode;
                    if (row != null)
                    {
                        while (row.Children.Count > 0)
                        {
                            TraceNode lastChild = row.Children[row.Children.Count - 1] as TraceNode;
                            row = lastChild;
                            // Stops the walk when the last child is not a TraceNode (row becomes
                            // null) or has no Children collection.
                            if (row?.Children == null)
                            {
                                break;
                            }
                        }
                        traceTree.SelectedItem = row;
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }
        /// <summary>
        /// Expands every selected row together with all its descendants, with layout suspended
        /// while it runs.
        /// </summary>
        private void ExpandSelectedRows(Object sender, EventArgs e)
        {
            try
            {
                this.SuspendLayout();
                // Only a multi-row selection swaps in ExpandRowsProgress and sets
                // rootUnit.TraceCount to the summed TraceCount of the selected nodes; for example,
                // rows with counts 40 and 60 give a total of 100.
                if (traceTree.SelectedRows.Count > 1)
                {
                    traceTree.ExpandProgress -= OnExpandProgress;
                    traceTree.ExpandProgress += ExpandRowsProgress;
                    rootUnit.TraceCount = 0u;
                    columnIndex = 0;
                    foreach (Row row in traceTree.SelectedRows)
                    {
                        TraceNode dataGridRow = row.Item as TraceNode;
                        if (dataGridRow == null) continue;
                        rootUnit.TraceCount += dataGridRow.TraceCount;
                    }
                }
                foreach (Row row in traceTree.SelectedRows)
                {
                    TraceNode dataGridRow = row.Item as TraceNode;
                    if (dataGridRow == null) continue;
                    row.ExpandChildren(true);
                    row.Expanded = true;
                    // Accumulates the expanded trace count after each row, so with counts 40 and
                    // 60 it reads 40 after the first row and 100 after the second.
                    columnIndex += Convert.ToInt32(dataGridRow.TraceCount);
                    // cancelCheck, when set, is polled after each row, so cancelling stops between
                    // rows and rows already expanded stay expanded.
                    if (cancelCheck != null && cancelCheck(this))
                    {
                        break;
                    }
                }

                // Completion is raised here and again in the catch block, so listeners hear of it
                // after an exception too.
                if (expandCompleted != null) expandCompleted(this, ProgressEventArgs.Completed);
                this.ResumeLayout(true);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
                if (expandCompleted != null) expandCompleted(this, ProgressEventArgs.Completed);
            }
            finally
            {
                // The finally block always restores OnExpandProgress, even for a single-row
                // expansion where it was never removed; removing it first keeps it subscribed
                // once.
                traceTree.ExpandProgress -= ExpandRowsProgress;
                traceTree.ExpandProgress -= OnExpandProgress;
                traceTree.ExpandProgress += OnExpandProgress;
            }
        }

        /// <summary>
        /// Collapses each selected row's descendants and then the row itself, with no progress
        /// reporting or cancellation.
        /// </summary>
        private void CollapseSelectedRows(Object sender, EventArgs e)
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
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Re-enables the expand and collapse items, records the tree's sort column in sortState
        /// (Descending maps to -1, any other direction to 1), sorts allItems and relinks siblings.
        /// </summary>
        private void RefreshSortedView(object sender, EventArgs e)
        {
            try
            {
                collapseMenuItem3.Enabled = true;
                expandMenuItem2.Enabled = true;
                if (traceTree.SortColumn != null)
                {
                    sortState.ColumnName = traceTree.SortColumn.Name;
                    sortState.SortDirection = traceTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
                }
                allItems.Sort(sortState);
                ArrayList sortedRows = GetSortedItems();
                LinkSiblingItems();
                if (sortState.ColumnName != null)
                {
                    bool displayBackgroundImage = false;
                    // The background image is hidden and rows drawn opaque only for a
                    // non-descending sort on the default, count or percent column; any other
                    // recorded sort shows backgroundImage behind rows blended at 155.
                    if (
                        sortState.ColumnName == defaultSortColumn.Name
                        || sortState.ColumnName == countColumn2.Name
                        || sortState.ColumnName == percentColumn.Name
                        )
                    {
                        if (sortState.SortDirection == 1)
                        {
                            displayBackgroundImage = true;
                        }
                    }
                    if (!displayBackgroundImage)
                    {
                        traceTree.BackgroundImage = backgroundImage;
                        traceTree.RowStyle.AlphaBlend = 155;
                    }
                    else
                    {
                        traceTree.BackgroundImage = null;
                        traceTree.RowStyle.AlphaBlend = 255;
                    }
                }
                else
                {
                    // With no sort column recorded the image is hidden as well.
                    traceTree.BackgroundImage = null;
                    traceTree.RowStyle.AlphaBlend = 255;
                } 
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// In hierarchy mode linking is delegated to the handler of currentItem's owner with the
        /// current sortState, and is skipped when currentItem or that handler is null.
        /// </summary>
        private void LinkSiblingItems()
        {
            if (hierarchyButton.Checked)
            {
                TraceNode root = currentItem;
                root?.Owner.Handler?.LinkSiblingItems(sortState, false);
            }
            else
            {
                // In flat mode each node in CurrentNodes is linked to its neighbours; for nodes A,
                // B and C, B gets A above and C below, while A's upper and C's lower links are
                // left as they were.
                for (int i = 0; i < currentSource.CurrentNodes.Count; ++i)
                {
                    TraceNode row = currentSource.CurrentNodes[i] as TraceNode;
                    // Entries that are not TraceNodes get no links, and a neighbour that is not
                    // one is stored as null by the as-cast.
                    if (row == null)
                    {
                        continue;
                    }
                    if (i > 0)
                    {
                        row.UpperSibling = currentSource.CurrentNodes[i - 1] as TraceNode;
                    }
                    if (i < currentSource.CurrentNodes.Count - 1)
                    {
                        row.LowerSibling = currentSource.CurrentNodes[i + 1] as TraceNode;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when itemCache is null, otherwise a new sorted ArrayList built from a copy,
        /// so itemCache keeps its order.
        /// </summary>
        private ArrayList GetSortedItems()
        {
            return itemCache == null ? null : SortItems(new ArrayList((ICollection)itemCache), sortState);
        }

        /// <summary>
        /// Copies the untyped list into a typed List so the comparer can drive List.Sort, then
        /// copies the result into a new ArrayList; the input list is left as it was, a null input
        /// yields an empty list, and an element that is not a TraceNode makes the foreach cast
        /// throw.
        /// </summary>
        public static ArrayList SortItems(ArrayList theDataRows, TraceNodeComparer comparer)
        {
            if (theDataRows == null) return new ArrayList();
            List<TraceNode> sortedRows = new List<TraceNode>(theDataRows.Count);
            foreach (TraceNode rowView in theDataRows)
            {
                sortedRows.Add(rowView);
            }
            sortedRows.Sort(comparer);

            ArrayList rows = new ArrayList(sortedRows.Count);
            foreach (TraceNode rowView in sortedRows)
            {
                rows.Add(rowView);
            }
            return rows;
        }

        /// <summary>
        /// Same copy, sort and copy-back as the TraceNode overload, for FunctionEntry items with an
        /// ArrayComparer.
        /// </summary>
        internal static ArrayList SortItems(ArrayList theDataRows, ArrayComparer comparer)
        {
            if (theDataRows == null) return new ArrayList();
            List<FunctionEntry> sortedRows = new List<FunctionEntry>(theDataRows.Count);
            foreach (FunctionEntry rowView in theDataRows)
            {
                sortedRows.Add(rowView);
            }
            sortedRows.Sort(comparer);

            ArrayList rows = new ArrayList(sortedRows.Count);
            foreach (FunctionEntry rowView in sortedRows)
            {
                rows.Add(rowView);
            }
            return rows;
        }

        private void OnRefreshClick2(Object sender, EventArgs e)
        {
            try
            {
                ShowProperties();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Points commentDialog at the selected node's entry, keeping whatever it showed before
        /// when nothing is selected, turns on AutoRefresh, and either shows it owned by this view
        /// or activates it when already open.
        /// </summary>
        private void ShowProperties()
        {
            commentDialog.Caption = loader.GridCaption;
            TraceNode row = traceTree.SelectedItem as TraceNode;
            if (row != null)
            {
                commentDialog.ShowEntry(row.Entry);
            }
            commentDialog.AutoRefresh = true;
            if (!commentDialog.Visible)
            {
                commentDialog.Show(this);
            }
            else
            {
                commentDialog.Activate();
            }
            commentDialog.BringToFront();
        }

        /// <summary>
        /// Shows an information box only when CanPrint rejects the loader; the box is owned by this
        /// view while commentDialog is visible, otherwise by Parent.
        /// </summary>
        private void ShowSelectionError(Object sender, EventArgs e)
        {
            try
            {
                bool ret = CanPrint(loader);
                if (!ret)
                {
                    if (commentDialog.Visible)
                    {
                        _ = MessageHelper.ShowMessage(this, "There is no running query for grid " + loader.GridCaption + ".", @"Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageHelper.ShowMessage(Parent, "There is no running query for grid " + loader.GridCaption + ".", @"Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Same message and owner choice as ShowSelectionError, but driven by CanSelect.
        /// </summary>
        private void ShowSelectionErrorDetails(Object sender, EventArgs e)
        {
            try
            {
                bool ret = CanSelect(loader);
                if (!ret)
                {
                    if (commentDialog.Visible)
                    {
                        _ = MessageHelper.ShowMessage(this, "There is no running query for grid " + loader.GridCaption + ".", @"Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        _ = MessageHelper.ShowMessage(Parent, "There is no running query for grid " + loader.GridCaption + ".", @"Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Makes the text start and end with "*": "Foo" and "*Foo" both become "*Foo*", "*Foo*" is
        /// unchanged, and an empty string becomes "*" because the added prefix also satisfies the
        /// suffix check.
        /// </summary>
        internal static string WrapWithSeparator(string stack)
        {
            if (!stack.StartsWith("*")) stack = "*" + stack;
            if (!stack.EndsWith("*"))
            {
                stack += "*";
            }
            return stack;
        }

        /// <summary>
        /// Returns true when CountMatches finds at least one match for the criteria, after enabling
        /// the expand and collapse items and refreshing and focusing the tree.
        /// </summary>
        public bool CanExport(SearchCriteria criteria)
        {
            string traceName = criteria.GridCaption;
            if (!criteria.mHWSnapshot)
            {
                traceName = WrapWithSeparator(traceName);
            }
            bool abortMenuItemsEnabled = CountMatches(criteria) > 0;
            if (abortMenuItemsEnabled)
            {
                expandMenuItem2.Enabled = true;
                collapseMenuItem3.Enabled = true;
            }
            else
            {
                expandMenuItem2.Enabled = true;
                collapseMenuItem3.Enabled = true;
            }
            traceTree.Refresh();
            traceTree.Focus();
            return abortMenuItemsEnabled;
        }
    }
}
