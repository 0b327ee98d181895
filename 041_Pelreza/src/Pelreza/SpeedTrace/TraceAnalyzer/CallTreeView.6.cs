/*
 * Handles the call tree view's toolbar, menu and tree events. Most handlers read the tree
 * control's selected row or item, act on it through shared state, and then update which buttons
 * are enabled. The navigation history in expandedNodes is moved forward, back or to a chosen
 * entry, and the expand and back buttons are re-enabled from the leaf and root flags that each
 * move reports. Filter and grouping changes go into profileState and then either reload the whole
 * tree or only update the model's filter. Selecting a node by key or id works the same way in both
 * places: find the row, expand its ancestors, scroll it into view, then select it.
 */
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;

#endregion Using Directives

#region CallTreeView

public partial class CallTreeView

#endregion CallTreeView

    {
        #region CallTreeView Event Handlers

        private void OnSelectNextSibling(object sender, System.EventArgs e)
        {
            // Assumes the selected row has a parent row; with no selection the handler returns.
            if (null == callTree.SelectedRow) return;
            int childIndex = callTree.SelectedRow.ChildIndex;
            Row parentRow = callTree.SelectedRow.ParentRow;
            // The next sibling is at ChildIndex + 1 under the same parent, and it must be below
            // the parent's NumChildren. For example, the third of three children (index 2) gives
            // 3, which is not below 3, so the last sibling stays selected.
            int parentChildIndex = childIndex + 1;
            if ((parentChildIndex < 0) || (parentRow.NumChildren <= parentChildIndex)) return;
            Row nextRow = parentRow.ChildRowByIndex(parentChildIndex);
            if (null != nextRow)
            {
                callTree.SelectedRow = nextRow;
            }
        }

        private void OnSelectPreviousSibling(object sender, System.EventArgs e)
        {
            if (null == callTree.SelectedRow) return;
            int childIndex = callTree.SelectedRow.ChildIndex;
            Row parentRow = callTree.SelectedRow.ParentRow;
            // Subtracting 1 from the first child's index 0 gives -1, which fails the lower bound,
            // so the first sibling stays selected.
            int parentChildIndex = childIndex - 1;
            if ((parentChildIndex < 0) || (parentRow.NumChildren <= parentChildIndex)) return;
            Row previousRow = parentRow.ChildRowByIndex(parentChildIndex);
            if (null != previousRow)
            {
                callTree.SelectedRow = previousRow;
            }
        }

        /// <summary>
        /// Steps forward in the expandedNodes history and expands the tree down to the node that is
        /// returned. Forward sets leafNode when no later entry exists, and expandButton2 is
        /// disabled in that case. Once a step succeeds there is an entry behind it, so backButton
        /// is enabled.
        /// </summary>
        private void OnOpenProfile(object sender, System.EventArgs e)
        {
            bool leafNode = false;
            CallNode2 selectedNode = expandedNodes.Forward(ref leafNode);
            if (null != selectedNode)
            {
                isDetailsVisible = true;
                this.ExpandToNode(selectedNode);
                backButton.Enabled = true;
            }
            expandButton2.Enabled = !leafNode;
        }

        /// <summary>
        /// The clicked item's text is split on ';', and its first part is the symbol name looked up
        /// in nodesByName. The item's position in the drop-down is then passed to
        /// expandedNodes.SelectEntry as the entry index, so the drop-down order is what ties a menu
        /// item to a history entry.
        /// </summary>
        private void OnRecentProfileClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string sel = e.ClickedItem.Text;
            string[] symbolStringParts = sel.Split(';');
            string symbolname = symbolStringParts[0];

            CallNode2 item = nodesByName[symbolname];
            if (null == item) return;

            isDetailsVisible = true;
            this.ExpandToNode(item);

            bool leafNode = false;
            bool rootNode = false;
            int choice = viewDropDownButton.DropDown.Items.IndexOf(e.ClickedItem);
            expandedNodes.SelectEntry(choice, ref leafNode, ref rootNode);

            // SelectEntry reports whether the chosen entry is the last (leaf) or first (root) in
            // the history, and these flags decide whether forward and back stay available.
            expandButton2.Enabled = !leafNode;
            backButton.Enabled = !rootNode;

        }

        /// <summary>
        /// Moves back in the expandedNodes history. After a successful step back, a forward entry
        /// exists, so expandButton2 is enabled. backButton is disabled once Back reports the root
        /// entry.
        /// </summary>
        private void OnOpenLatestProfile(object sender, System.EventArgs e)
        {
            bool rootNode = false;
            CallNode2 item = expandedNodes.Back(ref rootNode);
            if (null != item)
            {
                isDetailsVisible = true;
                this.ExpandToNode(item);
                expandButton2.Enabled = true;
            }
            backButton.Enabled = !rootNode;
        }

        private void UpdateToolbarState(object sender, System.EventArgs e)
        {
            // When the main form cannot close, the left panel is collapsed to zero width and the
            // splitter is locked. Panel1MinSize is lowered first because SplitContainer rejects a
            // SplitterDistance below Panel1MinSize.
            if (!MainForm.Instance.CanClose())
            {
                splitContainer.Panel1MinSize = 0;
                splitContainer.SplitterDistance = 0;
                splitContainer.IsSplitterFixed = true;
            }

            backButton.Enabled = false;
            expandButton2.Enabled = false;
            viewDropDownButton.Enabled = false;
            detailsButton.Enabled = false;
            // Only the expand, next and clear buttons depend on the data: they are enabled exactly
            // when allNodes holds at least one node. The other buttons and menu items listed here
            // are always disabled.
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
            copyButton.Enabled = false;
            refreshButton.Enabled = false;
            zoomOutButton.Enabled = false;
            zoomInButton.Enabled = false;
            toolbarColumnsMenuItem.Enabled = false;
            toolbarExpandMenuItem.Enabled = false;
            toolbarCollapseMenuItem.Enabled = false;
            openMenuItem.Enabled = false;

            // This method only ever hides filterButton; nothing here makes it visible again.
            if (false == MainForm.Instance.CanSave())
            {
                filterButton.Visible = false;
            }
        }

        /// <summary>
        /// Always stores the list in profileState. By default it reloads the whole tree; with
        /// refreshEntireTree false it only passes the list to CallTreeModel2.SetFilter, so rows
        /// already built are kept.
        /// </summary>
        public void SetFilterEntries(List<ProfileFilterEntry> filterList, bool refreshEntireTree = true)
        {
            profileState.Entries = filterList;

            if (refreshEntireTree)
            {
                ReloadFromFilter();
            }
            else
            {
                CallTreeModel2.SetFilter(filterList);
            }
        }

        /// <summary>
        /// With refreshEntireTree false, the grouping flag is only recorded in profileState and
        /// nothing is pushed to the model or the tree.
        /// </summary>
        public void SetGroupingEnabled(bool enabled, bool refreshEntireTree)
        {
            profileState.SetGrouping(enabled);
     
            if (refreshEntireTree)
            {
                ReloadFromFilter();
            }
        }

        /// <summary>
        /// Activation toggles marking. The choice between unmark and mark comes from the single
        /// SelectedItem's IsMarked, even when several items are selected.
        /// </summary>
        private void OnSelectedItemActivated(object sender, System.EventArgs e)
        {
            CallNode2 selectedItem = callTree.SelectedItem as CallNode2;

            if (null == selectedItem) return;

            if (selectedItem.IsMarked)
            {
                UnmarkSelectedItems(this, null);
            }
            else
            {
                MarkSelectedItems(this, null);
            }
        }

        private void OnExpandAll(object sender, System.EventArgs e)
        {
            SelectPreviousMarked(this, null);
        }

        private void OnCollapseAll(object sender, System.EventArgs e)
        {
            SelectNextMarked(this, null);
        }

        private void OnExpandSelected(object sender, System.EventArgs e)
        {
            ClearMarkedItems(this, null);
        }

        private void OnCollapseSelected(object sender, System.EventArgs e)
        {
            OnSelectionChanged(this, null);
        }

        private void OnSelectLastDescendantClicked(object sender, EventArgs e)
        {
            SelectLastDescendant(this, null);
        }

        /// <summary>
        /// Walks down from the selected row by always taking the last child until it reaches a row
        /// with no children. For example, if the selected row has children A and B, and B has
        /// children C and D, it ends on D. Any exception during the walk, including one caused by
        /// having no selection, is logged rather than passed on.
        /// </summary>
        private void SelectLastDescendant( object sender, EventArgs e )
        {
            try
            {
                Row lastRow = callTree.SelectedRow;

                while (0 < lastRow.NumChildren)
                {
                    lastRow = lastRow.ChildRowByIndex(lastRow.NumChildren - 1);
                }
                callTree.SelectedRow = lastRow;
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void OnSelectPreviousSiblingClicked( object sender, EventArgs e )
        {
            OnSelectPreviousSibling(this, null);
        }

        private void OnSelectNextSiblingClicked( object sender, EventArgs e )
        {
            OnSelectNextSibling(this, null);
        }

        private void OnOpenHelpPageOne(object sender, EventArgs e)
        {
            MainForm.ApplyMenuDisplayStyle(themeMenuItem);
        }

        private void OnOpenHelpPageTwo(object sender, EventArgs e)
        {
            MainForm.ApplyMenuDisplayStyle(maxDepthMenuItem);
        }

        private void OnClearFilter(object sender, EventArgs e)
        {
            profileState.Clear();
        }

        private void OnApplyDefaultFilter(object sender, EventArgs e)
        {
            SearchCriteria criteria = new SearchCriteria()
            {
                IsExclude = true,
                IsFilter = true,
                Enabled = true,
                SearchText = StringTable.ReadString(81584)
            };
            CanCopy(criteria);
        }

        public void OnDisableSelected(object sender, EventArgs e)
        {
            SetSelectedItemsEnabled(false);
        }

        public void OnEnableSelected(object sender, EventArgs e)
        {
            SetSelectedItemsEnabled(true);
        }

        /// <summary>
        /// BeginUpdate and EndUpdate bracket every SetEnabled call, and the finally block makes
        /// EndUpdate run even if SetEnabled throws partway through. Selected objects that are not
        /// CallNode2 are skipped. Each change is keyed by the node's FilterKey.
        /// </summary>
        private void SetSelectedItemsEnabled(bool enabled)
        {
            profileState.BeginUpdate();
            try
            {
                foreach (object o in callTree.SelectedItems)
                {
                    CallNode2 selectedItem = o as CallNode2;
                    if (null != selectedItem)
                    {
                        profileState.SetEnabled(selectedItem.FilterKey, enabled);
                    }
                }
            }
            finally
            {
                profileState.EndUpdate();
            }
        }

        private void OnIncludeSelectedItems( object sender, System.EventArgs e )
        {
            CallNode2 item = callTree.SelectedItem as CallNode2;

            if (null == item) return;

            // A plain node is included on its own, with the flag set to true. A group node is
            // first expanded into the nodes that FindNodesByFunction returns for its function and
            // alias id, and those members are included instead.
            if (!item.CallNodeItem.IsGroupNode)
            {
                MainForm.Instance.IncludeNodes(item, true);
            }
            else
            {
                var groupmembers = FindNodesByFunction(item.CallNodeItem, item.AliasInfo.AliasId);
                MainForm.Instance.IncludeNodes(groupmembers);
            }
        }

        private void OnInspectSelectedItem( object sender, System.EventArgs e )
        {
            CallNode2 item = callTree.SelectedItem as CallNode2;

            if (null == item) return;
            MainForm.Instance.InspectNode(item);
        }

        /// <summary>
        /// The new list puts the additional entries first and then the existing ones, with no
        /// duplicates removed. For example, existing [A, B] plus additional [C] gives [C, A, B].
        /// Only the model filter is updated, not the whole tree.
        /// </summary>
        internal void AppendFilterEntries(List<ProfileFilterEntry> additionalFilters)
        {
            var newFilter = new List<ProfileFilterEntry>();
            newFilter.AddRange(additionalFilters);
            newFilter.AddRange(profileState.Entries);
            SetFilterEntries(newFilter, false);
        }

        private void SelectItemRow( object sender, System.EventArgs e )
        {
            CallNode2 item = callTree.SelectedItem as CallNode2;

            if (null == item) return;
            // The row key is built from the item's TargetNode, not from the item itself.
            ArrayList filterList = GetNodeKey(item.TargetNode);
         
            // If the item is not a source, or no key can be built, the selection is cleared. If
            // FindRow returns null, SelectedRow is also set to null.
            if (item.IsSource && null != filterList)
            {
                Row row = this.callTree.FindRow(filterList);
                if (null != row)
                {
                    // Ancestors are expanded before EnsureVisible so that the row is part of the
                    // visible tree when it is scrolled into view.
                    row.ExpandAncestors();
                    row.EnsureVisible();
                }
                this.callTree.SelectedRow = row;
            }
            else this.callTree.SelectedRow = null;
        }

        /// <summary>
        /// Collects every row from the selected one up to, but not including, the root row. It then
        /// clears the selection and re-selects the rows from the top down, so the whole path ends
        /// up selected. For example, if C is under B, which is under A under the root, the stack
        /// holds C, B, A and the rows are selected in the order A, B, C.
        /// </summary>
        private void RestoreSelectionPath( object sender, System.EventArgs e )
        {
            Stack<Row> rows = new Stack<Row>();
            Row selectedRow = callTree.SelectedRow;
            if (null != selectedRow)
            {
                for (; selectedRow != callTree.RootRow && null != selectedRow; selectedRow = selectedRow.ParentRow)
                {
                    rows.Push(selectedRow);
                }
            }
            callTree.SelectedRow = null;
            
            while (0 < rows.Count)
            {
                rows.Pop().Selected = true;
            }
        }

        private void OnShowSelectedItemInfo( object sender, System.EventArgs e )
        {
            CallNode2 item = callTree.SelectedItem as CallNode2;

            if (null == item) return;
            CopyNodes(item);
        }

        private void OnExportSelectedNodes( object sender, System.EventArgs e )
        {
            try
            {
                // The method returns early when nothing is selected. Otherwise it passes the
                // CallNodeItem of every selected CallNode2 to the host in one list. Exceptions are
                // logged.
                if (null == callTree.SelectedItem) return;

                var parmList = new List<FunctionDescriptor>();
                foreach (object o in callTree.SelectedItems)
                {
                    CallNode2 selectedItem = o as CallNode2;
                    if (null != selectedItem)
                    {
                        parmList.Add(selectedItem.CallNodeItem);
                    }
                }

                Program.Host.ExportFunctions(parmList);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);  
            }
        }

        private void OnDecrementLevel(object sender, EventArgs e)
        {
            // Decrementing stops at zero, so the depth never goes negative from this handler.
            if (this.depthSpinner.Value > 0)
            {
                depthSpinner.Value--;
            }
        }

        private void OnIncrementLevel(object sender, EventArgs e)
        {
            depthSpinner.Value++;
        }

        private void OnRefreshRows(object sender, EventArgs e)
        {
            callTree.UpdateRows();
        }

        private void OnRefreshTreeCommand(object sender, EventArgs e)
        {
            OpenItemLocation(null, null);
        }

        private void OnSelectAllCommand(object sender, EventArgs e)
        {
            OpenItemSource(null, null);
        }

        private void OnIncludeSelectedCommand(object sender, EventArgs e)
        {
            OnIncludeSelectedItems(null, null);
        }

        /// <summary>
        /// The dialog starts at the selected node's CallNodeId, or at 0 when no CallNode2 is
        /// selected. The tree selection only changes if the user confirms with OK.
        /// </summary>
        private void OnGoToItemCommand( object sender, EventArgs e )
        {
            long currentBase = 0;
            CallNode2 callItem = callTree.SelectedItem as CallNode2;
            if (null != callItem)
            {
                currentBase = callItem.CallNodeId;
            }
            GoToItemDialog baseNodeDialog = new GoToItemDialog()
            {
                BaseId = currentBase
            };
            if (DialogResult.OK != baseNodeDialog.ShowDialog()) return;
            SelectItemById(baseNodeDialog.BaseId);
        }

        /// <summary>
        /// Looks up the id under currentNode, which gives three outcomes. If nothing is found, an
        /// error box is shown. If the node is found but is not a source, or has no row key, an
        /// information box is shown. Otherwise the row is revealed and selected, as in
        /// SelectItemRow, but the key comes from the found item itself rather than from its
        /// TargetNode.
        /// </summary>
        private void SelectItemById(long baseId)
        {
            CallNode2 item = currentNode.FindById(baseId);
            if (null != item)
            {
                ArrayList bv = this.GetNodeKey(item);
                if (item.IsSource && null != bv)
                {
                    Row row = this.callTree.FindRow(bv);
                    if (null != row)
                    {
                        row.ExpandAncestors();
                        row.EnsureVisible();
                    }
                    this.callTree.SelectedRow = row;
                }
                else
                {
                    DialogResult res = MessageBox.Show( this, StringTable.ReadString(56937), StringTable.ReadString(72856), MessageBoxButtons.OK, MessageBoxIcon.Information );
                }
            }
            else
            {
                DialogResult res = MessageBox.Show( this, StringTable.ReadString(81621), StringTable.ReadString(72856), MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        private void OnOpenSourceLocation( object sender, EventArgs e )
        {
            MainForm.Instance.OpenSourceLocation(SelectedNode);
        }

        private void OnCopyItemDetails( object sender, EventArgs e )
        {
            MainForm.Instance.CopyItemDetails(SelectedNode);
        }

        private void OnFilterByDurationRange( object sender, EventArgs e )
        {
            // The range runs from 0 to double.MaxValue, so every non-negative duration passes.
            MainForm.Instance.FilterByDuration(SelectedNode, 0, double.MaxValue);
        }

        private void OnFilterChangedHandler( object sender, EventArgs e )
        {
            HandleNodeSelected( sender, e );
        }

        private void BeginEditFocusedRow( object sender, EventArgs e )
        {
            // The editable column is activated before the selection is checked, so it stays active
            // even when there is no row to edit.
            editableColumn.Active = true;
            Row renameRow = callTree.SelectedRow;
            if(null == renameRow) return;
            bool editResult = callTree.EditFirstCellInFocusRow();
        }

        private void OnBeginEdit( object sender, EventArgs e )
        {
            BeginEditFocusedRow( sender, e );
        }

        /// <summary>
        /// Forwards to OnRefreshTreeCommand, which drops the sender and arguments and calls
        /// OpenItemLocation with nulls.
        /// </summary>
        private void OnRefreshTreeMenu( object sender, EventArgs e )
        {
            OnRefreshTreeCommand( sender, e );
        }

        private void OnSelectAllMenu( object sender, EventArgs e )
        {
            OnSelectAllCommand( sender, e );
        }

        private void OnIncludeSelectedMenu( object sender, EventArgs e )
        {
            ProcessSelectedItems( sender, e );
        }
        #endregion CallTreeView Event Handlers
    }
}
