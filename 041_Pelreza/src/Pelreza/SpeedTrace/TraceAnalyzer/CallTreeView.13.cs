/*
 * Handles the call tree's selection and command events. On a selection change it enables or
 * disables toolbar buttons and menu items, records the chosen node in a breadcrumb drop-down, and
 * posts a deferred update of the source view through BeginInvoke. A group of handlers maintains
 * allNodes, the list of marked nodes, keeping each node's MarkedAsImportant flag in step with list
 * membership and stepping through the list with wrap-around. Other handlers copy node text to the
 * clipboard, pass the selected nodes to Program.Host, or forward to layout and column helpers.
 * Most handlers pass exceptions to MainForm.LogException so they do not escape the UI event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

using Infralution.Controls.VirtualTree;

using Pelreza.Controls.TreeListEditor;

using Pelreza.LicenseManager;

using Pelreza.SpeedTrace.About;
using Pelreza.SpeedTrace.Analysis;
using Pelreza.SpeedTrace.Communicator;
using Pelreza.SpeedTrace.MDUtilities;
using Pelreza.SpeedTrace.Migration.Configuration;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using Pelreza.SpeedTrace.TraceProcessing;

using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallTreeView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Walks ctn and its whole ChildCTNs subtree depth-first. A node flagged IsCurrentCYP and
        /// ExpandToHighlightMatch whose key finds a row has that row revealed. Nodes that are not
        /// revealed still have their children visited.
        /// </summary>
        private void RevealNodeRecursive(CallNode2 ctn)
        {
            if (ctn.IsCurrentCYP)
            {
                ArrayList rowDataList = GetNodeKey(ctn);

                if (ctn.ExpandToHighlightMatch && rowDataList != null)
                {
                    // GetNodeKey's key path is looked up among the tree's rows; a null result
                    // means no row matches, and nothing is expanded.
                    Row x = callTree.FindRow(rowDataList);

                    if (x != null)
                    {
                        // Ancestors are expanded first so that the row is actually displayed when
                        // EnsureVisible scrolls to it.
                        x.ExpandAncestors();
                        x.EnsureVisible();
                    }
                }
            }

            foreach (CallNode2 child in ctn.ChildCTNs)
            {
                RevealNodeRecursive(child);
            }
        }

        #region Treeview UI Events

        /// <summary>
        /// Unlike the other handlers, errors from refreshing command states are swallowed without
        /// being logged.
        /// </summary>
        private void HandleSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateCommandStates();
            }
            catch
            {
                // ignore error
            }
        }


        /// <summary>
        /// Derives every command's enabled state from the current selection and the selected row's
        /// position among its siblings.
        /// </summary>
        private void UpdateCommandStates()
        {
            if (callTree.SelectedItem == null)
            {
                pinButton.Enabled = false;
            }
            // Most commands need exactly one selected item. With zero or several, this group is
            // disabled and the rest of the method is skipped, so the breadcrumb, mark and
            // row-position controls keep their previous state; pinButton also keeps its state when
            // several items are selected.
            if (callTree.SelectedItem == null || callTree.SelectedItems.Count != 1)
            {
                columnsButton.Enabled = false;
                settingsButton.Enabled = false;
                pageSetupButton.Enabled = false;
                closeMenuItem.Enabled = false;
                helpButton.Enabled = false;
                collapseButton.Enabled = false;
            }
            else
            {
                collapseButton.Enabled = true;
                closeMenuItem.Enabled = true;
                helpButton.Enabled = true;
                columnsButton.Enabled = true;
                settingsButton.Enabled = true;
                pageSetupButton.Enabled = true;



                pinButton.Enabled = MainForm.Instance.CallHistoryAvailable || Program.ShowDialogs;

                // The source-view sync is posted to the message queue rather than run here, so it
                // happens after this selection event has finished.
                QueueDeferredUpdate(null);
                // Breadcrumb menu
                if (!isDetailsVisible)
                {
                    var cTNode = (CallNode2)callTree.SelectedItem;

                    if (cTNode != null)
                    {
                        string guid = cTNode.CallTreeNodeGuid.ToString();

                        // Entries after IndexLastRead are dropped first, then the oldest entries,
                        // until one more fits under MaxHistorySize. Example: with 5 items and
                        // IndexLastRead 2, items 4 and 3 go; if MaxHistorySize were 3, item 0
                        // would also go, leaving 2 before the new entry is added.
                        while (viewDropDownButton.DropDownItems.Count > expandedNodes.IndexLastRead + 1)
                        {
                            viewDropDownButton.DropDownItems.RemoveAt(viewDropDownButton.DropDownItems.Count - 1);
                        }
                        while (viewDropDownButton.DropDownItems.Count >= NavigationHistory.MaxHistorySize)
                        {
                            viewDropDownButton.DropDownItems.RemoveAt(0);
                        }

                        expandedNodes.Record(cTNode);

                        // The second expand button is enabled only when the history position after
                        // recording is past the first entry.
                        expandButton2.Enabled = expandedNodes.IndexLastRead > 0;

                        viewDropDownButton.Enabled = true;
                        backButton.Enabled = false;

                        // Shortens the node text to its last dotted name plus the argument part.
                        // Example: "Ns.Type.Method(int x)" splits on '(' into "Ns.Type.Method" and
                        // "int x)", and the dotted part yields "Method". Only the text between the
                        // first and second '(' is appended.
                        string data = cTNode.CallTreeElementData;

                        // Truncate Tooltip from method-signature-part
                        string[] dataSplit = data.Split('(');
                        string[] stringsplit = dataSplit[0].Split('.');
                        int lastElement = stringsplit.GetUpperBound(0);
                        data = stringsplit[lastElement];
                        // When the element text equals this string-table entry, the full text is
                        // used instead of the shortened name.
                        if (StringTable.ReadString(74743) == cTNode.CallTreeElementData) data = cTNode.CallTreeElementData;

                        if (dataSplit.GetUpperBound(0) > 0)
                        {
                            data = data + StringTable.ReadString(74754) + dataSplit[1];
                        }

                        // The item text begins with the node's GUID, and nodesByName maps that
                        // same GUID string back to the node, so the node can be found again from
                        // the entry.
                        ToolStripItem tsi = viewDropDownButton.DropDownItems.Add(guid + StringTable.ReadString(74757) + data);
                        nodesByName[guid] = cTNode;
                    }
                }
                else
                {
                    // While isDetailsVisible is set, this selection records no breadcrumb and
                    // resets the flag, so only the one following selection is skipped.
                    isDetailsVisible = false;
                }

                // Marks menu
                if (allNodes.Count > 0)
                {
                    // Next and clear are only switched on here when marks exist; they are not
                    // switched off here when the list is empty.
                    nextButton.Enabled = true;
                    clearButton.Enabled = true;
                }

                // Get selected item
                var cTNode2 = callTree.SelectedItem as CallNode2;

                // If item is a CTN...
                if (cTNode2 != null)
                {
                    detailsButton.Enabled = true;
                    // ...is it marked as important?
                    if (cTNode2.MarkedAsImportant)
                    {
                        // The two menu items are complementary: ungroup is offered for a marked
                        // node and expand for an unmarked one.
                        ungroupMenuItem.Enabled = true;
                        expandMenuItem.Enabled = false;
                    }
                    else
                    {
                        ungroupMenuItem.Enabled = false;
                        expandMenuItem.Enabled = true;
                    }
                }
                else
                {
                    detailsButton.Enabled = false;
                    expandMenuItem.Enabled = false;
                    ungroupMenuItem.Enabled = false;
                }

                // The remaining buttons depend on where the row sits. Copy and open need child
                // rows, refresh and collapse need a previous sibling, zoom out and expand need a
                // grandparent row, and zoom in and columns need a following sibling. Example: the
                // third of five children (ChildIndex 2) has both siblings (2 > 0 and 2 < 4).
                Row row = callTree.SelectedRow;
                if (row?.ChildItems != null && row.ChildItems.Count > 0)
                {
                    copyButton.Enabled = true;
                    openMenuItem.Enabled = true;
                }
                else
                {
                    copyButton.Enabled = false;
                    openMenuItem.Enabled = false;
                }

                // With no selected row, the lifted comparison on null yields false, so these
                // controls are disabled.
                if (row?.ChildIndex > 0)
                {
                    refreshButton.Enabled = true;
                    toolbarCollapseMenuItem.Enabled = true;
                }
                else
                {
                    refreshButton.Enabled = false;
                    toolbarCollapseMenuItem.Enabled = false;
                }

                if (row?.ParentRow?.ParentRow != null)
                {
                    zoomOutButton.Enabled = true;
                    toolbarExpandMenuItem.Enabled = true;
                }
                else
                {
                    zoomOutButton.Enabled = false;
                    toolbarExpandMenuItem.Enabled = false;
                }

                if (row?.ParentRow != null && (row.ChildIndex < row.ParentRow.ChildItems.Count - 1))
                {
                    zoomInButton.Enabled = true;
                    toolbarColumnsMenuItem.Enabled = true;
                }
                else
                {
                    zoomInButton.Enabled = false;
                    toolbarColumnsMenuItem.Enabled = false;
                }
            }
        }

        private void QueueDeferredUpdate(object state)
        {
            // The state argument is not used; the handler runs later on the control's own thread.
            this.BeginInvoke(new EventHandler(NavigateToSourceLocation));
        }

        private void NavigateToSourceLocation(object sender, EventArgs ea)
        {
            try
            {
                CallNode2 cTNode = callTree.SelectedItem as CallNode2;

                if (cTNode == null)
                {
                    return;
                }

                // The node's MethodId is resolved to a method GUID, and that GUID becomes the
                // source view's current node.
                Settings.FormMain.SourceView.CurrentCallTreeNodeGuid = TraceSession2.Clock.ProfileLookup.FindMethodGuid(cTNode.MethodData.MethodId);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void CopyItemText(object sender, EventArgs e)
        {
            try
            {
                CallNode2 cTNode = callTree.SelectedItem as CallNode2;

                if (cTNode == null) return;

                // Copies the node's display text; CopyItemDetails below copies its CallTreeNodeId
                // instead.
                Clipboard.SetText(cTNode.CallTreeElementData);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void CopyItemDetails(object sender, EventArgs e)
        {
            try
            {
                CallNode2 cTNode = callTree.SelectedItem as CallNode2;

                if (cTNode == null) { return; }

                Clipboard.SetText(cTNode.CallTreeNodeId);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void CopySelectedItems(object sender, EventArgs e)
        {
            try
            {
                CallNode2 cTNode = callTree.SelectedItem as CallNode2;

                if (cTNode == null) { return; }

                // Builds one string by concatenation. A separator string goes before any node
                // whose ParentCTN is not the previously copied node. Example: a parent P followed
                // by its child C gives a separator before P only; two siblings A and B each get
                // one, because B's parent is not A.
                string copied = String.Empty;
                CallNode2 before = null;

                // Each selected item is cast to CallNode2, so a selected item of another type
                // throws and the exception is logged.
                foreach (CallNode2 ctn in callTree.SelectedItems)
                {
                    if (ctn.ParentCTN != before)//different callerinstance
                    {
                        copied += StringTable.ReadString(19328);
                    }

                    copied += StringTable.ReadString(57763) + ctn.CallTreeElementData + StringTable.ReadString(34812);
                    before = ctn;
                }
                Clipboard.SetText(copied);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void MarkSelectedItems(object sender, EventArgs e)
        {
            try
            {
                // A node that is already in the list is not added to it again.
                foreach (CallNode2 ctn in callTree.SelectedItems)
                {
                    ctn.MarkedAsImportant = true;
                    if (!allNodes.Contains(ctn))
                    {
                        allNodes.Add(ctn);
                    }
                }

                allNodes = SortNodes(allNodes, nodeFilter);

                // The rows are redrawn so that the changed mark flags show.
                callTree.UpdateRows();

            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }

            // This runs outside the try, so the buttons follow the list's count even when marking
            // failed partway.
            if (allNodes.Count == 0)
            {
                expandButton.Enabled = false;
                nextButton.Enabled = false;
                clearButton.Enabled = false;
            }
            else
            {
                expandButton.Enabled = true;
                nextButton.Enabled = true;
                clearButton.Enabled = true;
            }
        }

        private void UnmarkSelectedItems(object sender, EventArgs e)
        {
            try
            {
                // Returning early here also skips the button update below.
                if (allNodes.Count == 0)
                {
                    return;
                }

                foreach (CallNode2 ctn in callTree.SelectedItems)
                {
                    ctn.MarkedAsImportant = false;
                    // Each selected node loses its flag and is taken out of the marks list.
                    allNodes.Remove(ctn);
                }

                callTree.UpdateRows();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }

            if (allNodes.Count == 0)
            {
                expandButton.Enabled = false;
                nextButton.Enabled = false;
                clearButton.Enabled = false;
            }
            else
            {
                expandButton.Enabled = true;
                nextButton.Enabled = true;
                clearButton.Enabled = true;
            }
        }

        private void ClearMarkedItems(object sender, EventArgs e)
        {
            try
            {
                if (allNodes.Count == 0)
                {
                    return;
                }

                // Every flag is cleared before the list is emptied, so no node stays flagged
                // without being in the list.
                foreach (CallNode2 ctn in allNodes)
                {
                    ctn.MarkedAsImportant = false;
                }

                allNodes.Clear();

                callTree.UpdateRows();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }

            // The count is zero here unless an exception occurred before Clear.
            if (allNodes.Count == 0)
            {
                expandButton.Enabled = false;
                nextButton.Enabled = false;
                clearButton.Enabled = false;
            }
            else
            {
                expandButton.Enabled = true;
                nextButton.Enabled = true;
                clearButton.Enabled = true;
            }
        }

        private void SelectNextMarked(object sender, EventArgs e)
        {
            try
            {
                // The same wrap-around rule is used in SelectPreviousMarked, in the opposite
                // direction.
                if (allNodes.Count == 0)
                {
                    return;
                }

                // Get selected item
                CallNode2 cTNodeCurrent = callTree.SelectedItem as CallNode2;

                // Where is selected item in Marks-list?
                int index;

                // IndexOf gives -1 when the selection is not marked, and no selection also gives
                // -1, so the next mark is then index 0.
                if (cTNodeCurrent != null)
                {
                    index = allNodes.IndexOf(cTNodeCurrent);
                }
                else
                {
                    index = -1;
                }

                // The next...
                if (index < allNodes.Count - 1)
                {
                    index++;
                }
                else index = 0;

                CallNode2 cTNodeMarked = allNodes[index];

                // If is CTN and has RowData...
                ArrayList arrayList = GetNodeKey(cTNodeMarked);
                // When the target cannot be shown, the method returns without changing the
                // selection.
                if (cTNodeMarked == null || !cTNodeMarked.ExpandToHighlightMatch || arrayList == null) return;

                Row r = callTree.FindRow(arrayList);
                // When no row matches, r stays null and the selection is still set to it.
                if (r != null)
                {
                    r.ExpandAncestors();
                    r.EnsureVisible();
                }

                // Select item
                callTree.SelectedRow = r;
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void SelectPreviousMarked(object sender, EventArgs e)
        {
            try
            {
                if (allNodes.Count == 0)
                {
                    return;
                }

                // Get selected item
                CallNode2 cTNodeCurrent = callTree.SelectedItem as CallNode2;

                // Where is selected item in Marks-list?
                int index = callTree.SelectedItem != null ? allNodes.IndexOf(cTNodeCurrent) : allNodes.Count;

                // The previous...
                if (index > 0)
                {
                    index--;
                }
                else index = allNodes.Count - 1;

                CallNode2 cTNodeMarked = allNodes[index];

                // If is CTN and has RowData...
                ArrayList arrayList = GetNodeKey(cTNodeMarked);
                if (!cTNodeMarked.ExpandToHighlightMatch || arrayList == null) return;

                Row r = callTree.FindRow(arrayList);
                if (r != null)
                {
                    r.ExpandAncestors();
                    r.EnsureVisible();
                }

                // Select item
                callTree.SelectedRow = r;
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void ShowSourceView(object sender, EventArgs e)
        {
            try
            {
                Settings.FormMain.SourceView.Show();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void OpenItemSource(object sender, EventArgs e)
        {
            try
            {
                // A null selection returns, but a selected item of another type makes this cast
                // throw, and the exception is logged.
                CallNode2 cTNode = (CallNode2)callTree.SelectedItem;

                if (cTNode == null)
                {
                    return;
                }

                Program.Host.OpenSourceCodeInEditor(cTNode.MethodData.ModuleName, cTNode.MethodData.MethodId);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void OpenItemLocation(object sender, EventArgs e)
        {
            try
            {
                CallNode2 cTNode = (CallNode2)callTree.SelectedItem;

                if (cTNode == null)
                {
                    return;
                }

                Program.Host.LocateMethodUsageInCallTree(cTNode.MethodData.MethodId, cTNode.MethodData.ModuleName);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void ProcessSelectedItems(object sender, EventArgs e)
        {
            try
            {
                List<CallNode2> ctns = new List<CallNode2>();

                // Only CallNode2 items are passed on; the list handed to the host may be empty.
                foreach (object item in callTree.SelectedItems)
                {
                    if (item is CallNode2 node)
                    {
                        ctns.Add(node);
                    }
                }

                Program.Host.ShowCallstackEntries(ctns);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void SaveLayoutConfig(object sender, EventArgs e)
        {
            try
            {
                // The path is DefaultConfigDir joined with a file name taken from the string
                // table.
                MainForm.LoadTreeXml(callTree, Path.Combine(MainForm.DefaultConfigDir, StringTable.ReadString(81802)));
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void ShowColumnCustomizer(object sender, EventArgs e)
        {
            callTree.ShowColumnCustomizeForm();
        }

        private void RestoreLayoutConfig(object sender, EventArgs e)
        {
            bool success = LoadUiSettings(MainForm.DefaultConfigDir);
        }

        private void HandlePaintEvent(object sender, PaintEventArgs e)
        {

        }

        private void ApplyRowHeightChange(object sender, EventArgs e)
        {
            // Convert.ToInt32 rounds the spinner's decimal to the nearest integer, with ties going
            // to the even one. Example: 2.5 gives 2 and 3.5 gives 4. UpdateRowData then refreshes
            // the rows with the new value.
            callTree.TextHighlightAccuracy = Convert.ToInt32(depthSpinner.Value);
            callTree.UpdateRowData();
        }

        private void RefreshCallTree(object sender, EventArgs e)
        {
            // The same sender and arguments are forwarded to both steps: the selection path is
            // restored first, then the columns are refreshed.
            RestoreSelectionPath(sender, e);
            RefreshCallTreeColumns(sender, e);
        }

        #endregion
    }
}
