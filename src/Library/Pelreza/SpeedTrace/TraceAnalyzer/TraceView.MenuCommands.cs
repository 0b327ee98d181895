/*
 * Handles menu, toolbar and context-menu commands for a docked trace tree view. It finds and
 * selects rows for trace nodes, toggles and moves between bookmarks, enables context items to
 * match the current selection, applies view settings, builds filters, jumps to a node by ID and
 * loads saved column headers. A node or path becomes a Row through GetPathForNode and
 * traceTree.FindRow; the Row is expanded into view and made the tree's selected row. The Set*
 * methods write a button's Checked state first, derive tree or column settings from it, and end
 * with UpdateRows so the tree redraws.
 */
using Pelreza.RuntimeAnalyzer.Search;
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using Infralution.Controls.VirtualTree;
    using Pelreza.SpeedTrace.Migration;
    using Pelreza.SpeedTrace.TraceProcessing;
    using Pelreza.SpeedTrace.TraceProcessing.Common;
    using WeifenLuo.WinFormsUI.Docking;
    using Localization;

    public partial class TraceView : DockContent, IAnalysisView, ISearchCaller
    {
        /// <summary>
        /// Resolves a row for a path list taken from the related-path buffer. It tries the whole
        /// list first. After that it looks back through the last three entries and uses only the
        /// first one that is a TraceNode, rebuilding that node's path and returning FindRow's
        /// result even when it is null. Example: for [a, b, n] where n is a TraceNode and the full
        /// lookup fails, the result is FindRow(GetPathForNode(n)). If none of those three entries
        /// is a TraceNode, the result is null.
        /// </summary>
        private Row FindRowForPath(ArrayList pathIDs)
        {
            Row row = this.traceTree.FindRow(pathIDs);
            if (row != null)
            {
                return row;
            }
            TraceNode lastOrDefault = pathIDs[pathIDs.Count - 1] as TraceNode;
            if (lastOrDefault != null)
            {
                ArrayList namesPath = this.GetPathForNode(lastOrDefault);
                row = this.traceTree.FindRow(namesPath);
                return row;
            }
            // Stops a one-element list before it is indexed at Count - 2; the check further down
            // does the same for Count - 3.
            if (pathIDs.Count <= 1)
            {
                return (Row)null;
            }
            lastOrDefault = pathIDs[pathIDs.Count - 2] as TraceNode;
            if (lastOrDefault != null)
            {
                ArrayList namesPath = this.GetPathForNode(lastOrDefault);
                row = this.traceTree.FindRow(namesPath);
                return row;
            }
            if (pathIDs.Count <= 2)
            {
                return (Row)null;
            }
            lastOrDefault = pathIDs[pathIDs.Count - 3] as TraceNode;
            if (lastOrDefault == null)
            {
                return (Row)null;
            }
            ArrayList namesPath_1 = this.GetPathForNode(lastOrDefault);
            row = this.traceTree.FindRow(namesPath_1);
            return row;
        }

        /// <summary>
        /// Handles a click in the view drop-down's related-path list and ignores items whose Tag is
        /// not a Row. The clicked item's position in the drop-down becomes the index passed to
        /// GetRelPathIndex. That call returns the path and sets two ref flags saying whether this
        /// is the last or the first entry. Those flags then disable exportButton2 and
        /// refreshButton. isUpdating is set to true here and is not reset in this method.
        /// </summary>
        private void OnRelatedPathItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            Row row = e.ClickedItem.Tag as Row;
            if (row == null)
            {
                return;
            }
            this.isUpdating = true;
            bool isLast = false;
            bool isFirst = false;
            // IndexOf returns -1 when the item is not in the drop-down's collection.
            int index = this.viewDropDownButton.DropDown.Items.IndexOf(e.ClickedItem);
            ArrayList pathIDs = this.selectedNodeBuffer.GetRelPathIndex(index, ref isLast, ref isFirst);
            Row nextRow = this.FindRowForPath(pathIDs);
            if (nextRow != null)
            {
                nextRow.ExpandAncestors();
                nextRow.EnsureVisible();
            }
            // Assigned even when no row was found, so the tree's selection always follows the
            // lookup result.
            this.traceTree.SelectedRow = nextRow;
            this.traceTree.Refresh();
            this.traceTree.Focus();
            if (isLast)
            {
                this.exportButton2.Enabled = false;
            }
            else
            {
                this.exportButton2.Enabled = true;
            }
            if (isFirst)
            {
                this.refreshButton.Enabled = false;
                return;
            }
            this.refreshButton.Enabled = true;
        }

        /// <summary>
        /// Does nothing unless the selected item is a TraceNode; otherwise it flips the bookmark
        /// according to IsBookMarked.
        /// </summary>
        private void OnBookmarkToggleClick(object sender, EventArgs e)
        {
            TraceNode selectedItem = this.traceTree.SelectedItem as TraceNode;
            if (selectedItem != null)
            {
                if (selectedItem.IsBookMarked)
                {
                    this.UnbookmarkSelected(this, null);
                }
                else
                {
                    this.BookmarkSelected(this, null);
                }
            }
        }

        /// <summary>
        /// These short handlers forward to other members of the class with this and null as
        /// arguments, so their effect is that of the called method: this one runs
        /// SelectPreviousBookmark and the next one runs SelectNextBookmark.
        /// </summary>
        private void OnNextBookmarkClick(object sender, EventArgs e)
        {
            this.SelectPreviousBookmark(this, null);
        }

        private void OnPreviousBookmarkClick(object sender, EventArgs e)
        {
            this.SelectNextBookmark(this, null);
        }

        private void OnClearBookmarksClick(object sender, EventArgs e)
        {
            this.OnClearBookmarksClicked(this, null);
        }

        private void OnExpandAllClick(object sender, EventArgs e)
        {
            this.OnNavigateParentClicked(this, null);
        }

        private void OnCollapseAllClick(object sender, EventArgs e)
        {
            this.SelectDeepestLastChild(this, null);
        }

        private void OnCopyClick(object sender, EventArgs e)
        {
            this.OnPreviousNodeClicked(this, null);
        }

        private void OnPasteClick(object sender, EventArgs e)
        {
            this.OnNextNodeClicked(this, null);
        }

        /// <summary>
        /// Disables every item in a fixed list first, then re-enables items according to the
        /// bookmark count, whether something is selected, whether a root node is loaded, and the
        /// count and type of the selected items. Because everything starts disabled, each early
        /// return below leaves the items not yet handled switched off.
        /// </summary>
        private void OnContextMenuOpening(object sender, CancelEventArgs e)
        {
            this.printMenuItem.Enabled = false;
            this.printPreviewMenuItem.Enabled = false;
            this.contextFilterItem.Enabled = false;
            this.contextCollapseItem.Enabled = false;
            this.contextExpandItem.Enabled = false;
            this.selectInvertMenuItem.Enabled = false;
            this.timelineMenuItem.Enabled = false;
            this.themeLightMenuItem.Enabled = false;
            this.themeDarkMenuItem.Enabled = false;
            this.themeMenuItem.Enabled = false;
            this.sortMenuItem.Enabled = false;
            this.zoomMenuItem.Enabled = false;
            this.contextExportItem.Enabled = false;
            this.helpMenuItem.Enabled = false;
            this.contextClearSortItem.Enabled = false;
            this.contextHideItem.Enabled = false;
            this.contextShowItem.Enabled = false;
            this.contextGotoItem.Enabled = false;
            this.contextCopyItem.Enabled = false;
            this.contextBookmarkItem.Enabled = false;
            this.contextFindItem.Enabled = false;
            this.zoomResetMenuItem.Enabled = false;
            this.contextHideItem.Enabled = false;
            this.contextSortItem.Enabled = false;
            // With no bookmarks, the sort-direction items, the columns item, clear-bookmarks and
            // the export and forward buttons are all off. Otherwise clear-bookmarks and columns
            // are on, and the rest follow whether the tree has a selected item.
            if (this.bookmarks.Count == 0)
            {
                this.contextDescendingItem.Enabled = false;
                this.contextAscendingItem.Enabled = false;
                this.contextColumnsItem.Enabled = false;
                this.contextSortItem.Enabled = false;
                this.clearBookmarksButton.Enabled = false;
                this.exportButton.Enabled = false;
                this.navigateForwardButton.Enabled = false;
            }
            else
            {
                if (this.traceTree.SelectedItem != null)
                {
                    this.contextDescendingItem.Enabled = true;
                    this.contextAscendingItem.Enabled = true;
                    this.contextSortItem.Enabled = true;
                    this.exportButton.Enabled = true;
                    this.navigateForwardButton.Enabled = true;
                }
                else
                {
                    this.contextDescendingItem.Enabled = false;
                    this.contextAscendingItem.Enabled = false;
                    this.contextSortItem.Enabled = false;
                    this.exportButton.Enabled = false;
                    this.navigateForwardButton.Enabled = false;
                }
                this.clearBookmarksButton.Enabled = true;
                this.contextColumnsItem.Enabled = true;
            }
            // With no loaded root node, only the states set above apply.
            if (this.rootNode == null)
            {
                return;
            }
            // Needs more than one entry on the navigation stack: a count of 2 enables the item and
            // a count of 1 does not.
            this.timelineMenuItem.Enabled = this.navigationStack.Count > 1;
            if (this.traceTree.SelectedItem != null)
            {
                // A single selected item that is not a TraceNode disables hide, sort and find.
                if (this.traceTree.SelectedItems.Count == 1 && !(this.traceTree.SelectedItem is TraceNode))
                {
                    this.contextHideItem.Enabled = false;
                    this.contextSortItem.Enabled = false;
                    this.contextFindItem.Enabled = false;
                }
                else
                {
                    // Only SelectedItem is inspected here, even when several items are selected. A
                    // bookmarked node turns hide off and sort on; any other selection does the
                    // reverse.
                    TraceNode selectedItem = this.traceTree.SelectedItem as TraceNode;
                    if (selectedItem != null && selectedItem.IsBookMarked)
                    {
                        this.contextHideItem.Enabled = false;
                        this.contextSortItem.Enabled = true;
                    }
                    else
                    {
                        this.contextHideItem.Enabled = true;
                        this.contextSortItem.Enabled = false;
                    }
                    this.contextFindItem.Enabled = true;
                }
                // Show is enabled whenever either hide or the columns item is enabled.
                this.contextShowItem.Enabled = this.contextHideItem.Enabled || this.contextColumnsItem.Enabled;
                // For one selected row, bookmarking is enabled only when its parent row holds
                // argument info or return-value info.
                if (this.traceTree.SelectedItems.Count == 1)
                {
                    Row selectedRow = this.traceTree.SelectedRow;
                    if (selectedRow.ParentRow.Item is VirtualTraceEntryArgumentInfo)
                    {
                        this.contextBookmarkItem.Enabled = true;
                    }
                    else if (selectedRow.ParentRow.Item is VirtualTraceEntryReturnValueInfo)
                    {
                        this.contextBookmarkItem.Enabled = true;
                    }
                }
                this.printMenuItem.Enabled = true;
                this.printPreviewMenuItem.Enabled = true;
                this.contextCopyItem.Enabled = true;
                this.contextGotoItem.Enabled = true;
                // Filtering from the context menu needs at least two selected items.
                if (this.traceTree.SelectedItems.Count > 1)
                {
                    this.contextFilterItem.Enabled = true;
                }
                if (this.traceTree.SelectedItems.Count >= 1)
                {
                    if (this.traceTree.SelectedItems.Count == 1)
                    {
                        // A single TraceNode selection enables the theme, sort, collapse, expand,
                        // help and clear-sort items. Zoom items also need MainClass.GetTrace, and
                        // invert needs at least one visible child. The method returns here, so the
                        // two-item export check is never reached for this case.
                        if (this.traceTree.SelectedItem is TraceNode)
                        {
                            if (MainClass.GetTrace)
                            {
                                this.zoomMenuItem.Enabled = true;
                                this.zoomResetMenuItem.Enabled = true;
                            }
                            this.themeLightMenuItem.Enabled = true;
                            this.themeDarkMenuItem.Enabled = true;
                            this.themeMenuItem.Enabled = true;
                            this.sortMenuItem.Enabled = true;
                            this.contextCollapseItem.Enabled = true;
                            this.contextExpandItem.Enabled = true;
                            this.helpMenuItem.Enabled = true;
                            this.contextClearSortItem.Enabled = true;
                            TraceNode cropParent = this.traceTree.SelectedItem as TraceNode;
                            if (cropParent != null && cropParent.VisibleChildren.Count > 0)
                            {
                                this.selectInvertMenuItem.Enabled = true;
                            }
                            return;
                        }
                    }
                    // Export is enabled only when exactly two items are selected and both are
                    // TraceNodes.
                    if (this.traceTree.SelectedItems.Count == 2)
                    {
                        if (this.traceTree.SelectedItems[0] is TraceNode)
                        {
                            if (this.traceTree.SelectedItems[1] is TraceNode)
                            {
                                this.contextExportItem.Enabled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each of these two handlers passes a different menu item to FormMain.UpdateTicks:
        /// findNextMenuItem2 here and saveMenuItem below.
        /// </summary>
        private void OnUpdateTicksStartClick(object sender, EventArgs e)
        {
            FormMain.UpdateTicks(this.findNextMenuItem2);
        }

        private void OnUpdateTicksEndClick(object sender, EventArgs e)
        {
            FormMain.UpdateTicks(this.saveMenuItem);
        }

        /// <summary>
        /// Toggles grouping by inverting helpButton's current Checked state.
        /// </summary>
        private void OnGroupTraceItemsClick(object sender, EventArgs e)
        {
            this.SetGroupTraceItems(!this.helpButton.Checked);
        }

        /// <summary>
        /// Resets MinLevel and IndentOffset to 0 in both modes. Grouped mode uses an indent of 20
        /// with the item shift criteria off; ungrouped mode uses 12 with them on.
        /// </summary>
        private void SetGroupTraceItems(bool group)
        {
            this.traceTree.MinLevel = 0;
            this.traceTree.IndentOffset = 0;
            this.helpButton.Checked = group;
            if (this.helpButton.Checked)
            {
                this.traceTree.IndentWidth = 20;
                this.traceTree.UseItemShiftCriteria = false;
            }
            else
            {
                this.traceTree.IndentWidth = 12;
                this.traceTree.UseItemShiftCriteria = true;
            }
            this.traceTree.UpdateRows();
        }

        private void OnShowArgumentsClick(object sender, EventArgs e)
        {
            this.SetShowArguments(!this.showPanelButton.Checked);
        }

        /// <summary>
        /// The call-count and average columns are switched on or off together, tracking
        /// showPanelButton's Checked state.
        /// </summary>
        private void SetShowArguments(bool show)
        {
            this.showPanelButton.Checked = show;
            if (this.showPanelButton.Checked)
            {
                this.callCountColumn.Active = true;
                this.averageColumn.Active = true;
            }
            else
            {
                this.callCountColumn.Active = false;
                this.averageColumn.Active = false;
            }
            this.traceTree.UpdateRows();
        }

        /// <summary>
        /// Runs FindAll with case-sensitive, whole-word and auto flags and a pooled search string;
        /// the returned success value is not used.
        /// </summary>
        private void OnSearchClick(object sender, EventArgs e)
        {
            SearchEventArgs searchArgs = new SearchEventArgs
            {
                _caseSensitive = true,
                _matchWholeWorldSearch = true,
                _useAutoFSL = true,
                _searchstring = StringPool.GetString(104253)
            };
            bool success = this.FindAll(searchArgs);
        }

        public void addSelectionToExcludeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.AddSelectionToFilter(false);
        }

        public void addSelectionToIncludeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.AddSelectionToFilter(true);
        }

        /// <summary>
        /// Adds the Name of each selected TraceNode as a filter, include when inclfilt is true and
        /// exclude otherwise. Other item types are skipped, and this method does no duplicate
        /// check.
        /// </summary>
        private void AddSelectionToFilter(bool inclfilt)
        {
            foreach (object item in this.traceTree.SelectedItems)
            {
                TraceNode tn = item as TraceNode;
                if (tn != null)
                {
                    this.filterControl.AddNewFilter(tn.Name, inclfilt);
                }
            }
        }

        /// <summary>
        /// Applies the argument-column, grouping and sorting settings through their setters, then
        /// sets column sortability. When sorting is not allowed, the start column is forced to
        /// Ascending and the start, end and thread columns become non-sortable.
        /// </summary>
        internal void ApplyConfigurationSettings()
        {
            this.SetShowArguments(SpeedTraceConfiguration.TraceShowFunctionArgumentsReturnValues);
            this.SetGroupTraceItems(SpeedTraceConfiguration.TraceGroupTraceItems);
            this.SetSortingEnabled(SpeedTraceConfiguration.TraceAllowDataSorting);
            if (!SpeedTraceConfiguration.TraceAllowDataSorting)
            {
                this.startColumn.SortDirection = ListSortDirection.Ascending;
                this.startColumn.Sortable = false;
                this.endColumn.Sortable = false;
                this.threadColumn.Sortable = false;
            }
            else
            {
                this.startColumn.Sortable = true;
                this.endColumn.Sortable = true;
                this.threadColumn.Sortable = true;
            }
        }

        /// <summary>
        /// Hands the selected TraceNode to the main form's tree; nothing happens for other
        /// selections.
        /// </summary>
        private void OnShowInTreeClick(object sender, EventArgs e)
        {
            TraceNode tn = this.traceTree.SelectedItem as TraceNode;
            if (tn != null)
            {
                FormMain.Instance.ShowNodeInTree(tn);
            }
        }

        /// <summary>
        /// Only a reset request re-applies the filter; the updated flag is not read.
        /// </summary>
        internal void OnRefreshRequested(bool updated, bool reset)
        {
            if (reset)
            {
                this.ApplyFilter();
            }
        }

        /// <summary>
        /// Opens the go-to dialog prefilled with the selected node's IDStart, or 0 when no
        /// TraceNode is selected. On OK it tries a forward search (SearchFrom), then a backward
        /// search (SearchTo), and finally a forced forward search. The forced search carries on
        /// even when no node is found, so RevealNode then shows its error message box.
        /// </summary>
        private void OnGoToNodeClick(object sender, EventArgs e)
        {
            long id = 0L;
            TraceNode tn = this.traceTree.SelectedItem as TraceNode;
            if (tn != null)
            {
                id = tn.IDStart;
            }
            Pelreza.SpeedTracePro.TraceAnalyzer.ViewTrace.GoToForm form = new Pelreza.SpeedTracePro.TraceAnalyzer.ViewTrace.GoToForm();
            form.ID = id;
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            if (this.SelectNodeById(form.ID, false))
            {
                return;
            }
            if (this.SelectNodeByIdBackward(form.ID, false))
            {
                return;
            }
            this.SelectNodeById(form.ID, true);
        }

        /// <summary>
        /// Returns false only when no node is found and the search is not forced. Otherwise it
        /// stores the node in selectedNode, reveals it, bookmarks the selection and returns true
        /// whatever RevealNode returned. Because searchChildNodes is !forceRoot, only forced calls
        /// show message boxes when they fail.
        /// </summary>
        private bool SelectNodeById(long id, bool forceRoot)
        {
            TraceNode tn = this.rootNode.SearchFrom(id);
            if (tn == null & !forceRoot)
            {
                return false;
            }
            bool searchChildNodes = !forceRoot;
            this.selectedNode = tn;
            bool result = this.RevealNode(tn, searchChildNodes);
            this.BookmarkSelected(this, null);
            return true;
        }

        /// <summary>
        /// Mirrors SelectNodeById but searches backward with SearchTo. selectedNode is assigned
        /// before the null check, so a failed unforced search still leaves selectedNode null.
        /// </summary>
        private bool SelectNodeByIdBackward(long id, bool forceRoot)
        {
            TraceNode tn = this.rootNode.SearchTo(id);
            this.selectedNode = tn;
            if (tn == null)
            {
                if (!forceRoot)
                {
                    return false;
                }
            }
            bool searchChildNodes = !forceRoot;
            bool result = this.RevealNode(tn, searchChildNodes);
            this.BookmarkSelected(this, null);
            return true;
        }

        /// <summary>
        /// A null node ends the search with false, after a message box when searchChildNodes is
        /// false. A visible node with a path is looked up with FindRow; a found row is expanded,
        /// scrolled into view and selected. If no row is found, the search moves to the node's
        /// first visible child and tries again. If there is no such child, the loop exits with r
        /// null, the selection is set to null and the method returns true. A node that is not
        /// visible, or has no path, shows message 80996 when searchChildNodes is false and returns
        /// false.
        /// </summary>
        private bool RevealNode(TraceNode tn, bool searchChildNodes)
        {
            Row r;
            while (true)
            {
                if (tn == null)
                {
                    if (!searchChildNodes)
                    {
                        DialogResult dres = MessageBox.Show(this, StringPool.GetString(104290), StringPool.GetString(95857), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    return false;
                }
                ArrayList ips = this.GetPathForNode(tn);
                if (tn.IsVisible && ips != null)
                {
                    r = this.traceTree.FindRow(ips);
                    if (r != null)
                    {
                        r.ExpandAncestors();
                        r.EnsureVisible();
                        break;
                    }
                    if (tn.VisibleChildren == null)
                    {
                        break;
                    }
                    if (tn.VisibleChildren.Count <= 0)
                    {
                        break;
                    }
                    tn = (tn.VisibleChildren[0] as TraceNode);
                    continue;
                }
                if (!searchChildNodes)
                {
                    DialogResult dres2 = MessageBox.Show(this, StringPool.GetString(80996));
                }
                return false;
            }
            this.traceTree.SelectedRow = r;
            // When auto-shift is unchecked, MinLevel becomes two levels above the row, clamped at
            // 0: a row at level 5 gives 3, and one at level 1 gives 0.
            if (!this.traceTree.AutoShiftActivateButton.Checked && r != null)
            {
                this.traceTree.MinLevel = Math.Max(0, r.Level - 2);
            }
            return true;
        }

        /// <summary>
        /// These handlers open other analysis views and pass null for both sender and event args.
        /// </summary>
        private void OnNavigateBackClick(object sender, EventArgs e)
        {
            this.OpenFunctionView(null, null);
        }

        private void OnNavigateForwardClick(object sender, EventArgs e)
        {
            this.OpenCallerCalleeView(null, null);
        }

        private void OnFindNextClick(object sender, EventArgs e)
        {
            this.OpenAllCallstackView(null, null);
        }

        private void OnFindPreviousClick(object sender, EventArgs e)
        {
            this.OpenCallHistoryView(null, null);
        }

        /// <summary>
        /// The three handlers below pass SelectedMeasurement to the main form; the duration filter
        /// spans 0.0 to double.MaxValue.
        /// </summary>
        private void OnCompareClick(object sender, EventArgs e)
        {
            FormMain.Instance.CompareMeasurement(this.SelectedMeasurement);
        }

        private void OnHighlightClick(object sender, EventArgs e)
        {
            FormMain.Instance.HighlightMeasurement(this.SelectedMeasurement);
        }

        private void OnFilterDurationClick(object sender, EventArgs e)
        {
            FormMain.Instance.FilterMeasurementByDuration(this.SelectedMeasurement, 0.0, double.MaxValue);
        }

        /// <summary>
        /// Forwards to ShowFilterDialogClick with the original sender and args.
        /// </summary>
        private void OnRefreshTreeClick(object sender, EventArgs e)
        {
            this.ShowFilterDialogClick(sender, e);
        }

        /// <summary>
        /// The index column is activated even when no row is selected; editing the first cell then
        /// needs a selected row.
        /// </summary>
        private void OnEditFirstCellClick(object sender, EventArgs e)
        {
            this.indexColumn.Active = true;
            if (this.traceTree.SelectedRow == null)
            {
                return;
            }
            this.traceTree.EditFirstCellInFocusRow();
        }

        /// <summary>
        /// The same factor, narrowed to float, scales both the trace tree and the filter control's
        /// tree.
        /// </summary>
        internal void ScaleTrees(double factor)
        {
            this.traceTree.ScaleTree((float)factor);
            this.filterControl.ScaleTree((float)factor);
        }

        /// <summary>
        /// Reads and writes the pendingNodes field directly, so callers share the same list
        /// reference.
        /// </summary>
        public ArrayList RecentSearchStrings
        {
            get
            {
                return this.pendingNodes;
            }
            set
            {
                this.pendingNodes = value;
            }
        }

        private void OnNoOpClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads header settings from the default config directory, using the pooled file name; any
        /// exception is passed to FormMain.HandleException.
        /// </summary>
        private void OnLoadHeaderSettingsClick(object sender, EventArgs e)
        {
            try
            {
                FormMain.LoadHeaderSettings(this.traceTree, Path.Combine(FormMain.DefaultConfigDir, StringPool.GetString(70682)));
            }
            catch (Exception exc)
            {
                FormMain.HandleException(exc);
            }
        }

        /// <summary>
        /// Returns false when the settings file is absent. After a successful load, the start, end
        /// and thread columns are reset to Ascending, sorting is turned off for the columns and the
        /// result is true. On an exception it reports the error and retries once with the default
        /// directory if configDir differs from it. The retry cannot recurse again, because
        /// configDir then equals the default. The return value stays false whatever the retry does.
        /// </summary>
        public bool LoadUiSettings(string configDir)
        {
            bool result;
            try
            {
                if (!File.Exists(Path.Combine(configDir, StringPool.GetString(70682))))
                {
                    result = false;
                }
                else
                {
                    FormMain.LoadHeaderSettings(this.traceTree, Path.Combine(configDir, StringPool.GetString(70682)));
                    this.startColumn.SortDirection = ListSortDirection.Ascending;
                    this.endColumn.SortDirection = ListSortDirection.Ascending;
                    this.threadColumn.SortDirection = ListSortDirection.Ascending;
                    this.SetColumnsSortable(false);
                    return true;
                }
            }
            catch (Exception exc)
            {
                FormMain.HandleException(exc);
                if (configDir != FormMain.DefaultConfigDir)
                {
                    bool b = this.LoadUiSettings(FormMain.DefaultConfigDir);
                }
                result = false;
            }
            return result;
        }
    }
}
