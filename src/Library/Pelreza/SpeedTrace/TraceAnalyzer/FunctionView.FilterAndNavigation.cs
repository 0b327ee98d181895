/*
 * Implements the function view's toolbar, menu and tree-view handlers: splitter layout, sorting,
 * filters, bookmarks, history navigation and switching between per-thread and all-threads function
 * lists. ShowMethod and SelectMatchingVisibleNode turn a method id and thread id into a selected,
 * expanded row. They serve both explicit navigation and the back/forward/history handlers, which
 * all go through NavigateToNode. ShowByThread rebuilds the grouping and rebinds the tree, then
 * moves bookmarks onto the matching nodes of the new list. The fields it shares with other
 * handlers are filterEnabled, sortAscending, bookmarks and functionList.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using System.Diagnostics;
using Pelreza.Common;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer.Search;
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView : DockContent, IAnalysisView, ISearchCaller
    {
        /// <summary>
        /// Runs its body once: autoRefresh is cleared on the first pass, so later layout events
        /// leave the splitter alone. When errors and exceptions are visible, the filter panel is
        /// collapsed to six pixels below SummaryView.MinPanelSize. Otherwise it is shrunk to zero
        /// and the splitter locked. Any exception thrown while laying out is swallowed.
        /// </summary>
        private void ApplyInitialSplitterLayout(object sender, LayoutEventArgs e)
        {
            try
            {
                if (autoRefresh)
                {
                    autoRefresh = false;
                    if (FormMain.Instance.getErrorsExceptionsVisibility())
                    {
                        callstackFilter.Collapse();
                        mainSplitContainer.Panel1MinSize = SummaryView.MinPanelSize - 6;
                        mainSplitContainer.SplitterDistance = mainSplitContainer.Panel1MinSize;
                        collapseMenuItem.Visible = true;
                    }
                    else
                    {
                        mainSplitContainer.Panel1MinSize = 0;
                        mainSplitContainer.Panel2MinSize = 0;
                        mainSplitContainer.SplitterDistance = 0;
                        mainSplitContainer.IsSplitterFixed = true;
                        collapseMenuItem.Visible = false;
                    }
                }
            }
            catch { }
        }

        private void ShowCallerCalleeForSelection(object sender, System.EventArgs e)
        {
            // Summary rows for the root and for threads have no single method behind them, so they
            // are skipped rather than opening a caller/callee view.
            CallTreeNode node = treeView.SelectedItem as CallTreeNode;
            if (node == null) return;
            if (node is RootSummaryNode) return;
            if (node is ThreadSummaryNode) return;
            FormMain.Instance.ShowCallerCalleeView(node.RawData.ThreadID, node.RawData.MethodId);
        }
        private void OnRefreshRequested(object sender, System.EventArgs e)
        {
            // A non-null sender means a filter entry is being edited, which goes to
            // EditEliminateFilter. Only a null sender triggers a full refresh of the filtered
            // views.
            if (sender != null)
            {
                EditEliminateFilter(sender, e);
                return;
            }
            RefreshFilteredViews();
        }
        private void SearchFromText(object sender, System.EventArgs e)
        {
            try
            {
                // The search text arrives as the sender. A sender that is not a string passes null
                // to Search, and any exception from the search is swallowed.
                searchWindow.Search(sender as string);
            }
            catch { }
        }
        private void OnFilterHelpClicked(object sender, System.EventArgs e)
        {
            FormMain.Instance.ShowFilterHelp();
        }
        private void OnSplitterCollapseToggled(object sender, System.EventArgs e)
        {
            // A null sender means expand: it restores the height saved in viewDepth and unlocks
            // the splitter. Any other sender collapses.
            if (sender == null)
            {
                mainSplitContainer.SplitterDistance = viewDepth;
                mainSplitContainer.IsSplitterFixed = false;
            }
            else
            {
                // The current height must be saved before the splitter is moved, or the later
                // expand would restore the collapsed size.
                viewDepth = mainSplitContainer.SplitterDistance;
                mainSplitContainer.SplitterDistance = SummaryView.MinPanelSize;
                mainSplitContainer.IsSplitterFixed = true;
            }
        }
        private void OnGetRowBinding(object sender, GetBindingEventArgs e)
        {
            try
            {
                // A bookmarked node gets functionRowBinding, and a SummaryCallTreeNode gets
                // callTreeRowBinding. The summary check runs second, so it wins for an item
                // matching both. Rows matching neither keep the tree's default binding.
                if (e.Row != null)
                {
                    if (e.Row.Item is CallTreeNode cctNode)
                    {
                        if (cctNode.IsBookMarked)
                        {
                            e.RowBinding = functionRowBinding;
                        }
                    }
                    if (e.Row.Item is SummaryCallTreeNode)
                    {
                        e.RowBinding = callTreeRowBinding;
                    }
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        private void OnSortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                // With the fixed-direction setting on, the call-count and rule columns always sort
                // ascending and every other column descending, whatever direction the header click
                // produced.
                if (SpeedTraceConfiguration.ProfileFixDataSortDirection)
                {
                    if (treeView.SortColumn == callCountColumn2)
                    {
                        treeView.SortColumn.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    }
                    else if (treeView.SortColumn == ruleColumn)
                    {
                        treeView.SortColumn.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    }
                    else
                    {
                        treeView.SortColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    }
                }

                nodeComparer.SortColumn = treeView.SortColumn.Name;
                // The comparer takes a sign rather than the enum: Descending maps to -1, and
                // Ascending maps to 1.
                nodeComparer.SortDirection = treeView.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
                callTreeEnumerator?.Sort(nodeComparer);


                // Sorting reorders the rows, so the default selection is queued again after the
                // sort.
                QueueDefaultSelection();
            }
            catch (Exception exception)
            {
                FormMain.HandleException(exception);
            }
        }

        private void OnLayoutResized(object sender, System.EventArgs e)
        {
            // When the window has been shrunk to its minimum size, the relayout is skipped.
            if (Size == MinimumSize)
            {
                return;
            }

            // Layout is suspended so the toolbar move and the column-form update are applied as
            // one layout pass.
            SuspendLayout();
            mainToolStrip.Left = 0;
            treeView.UpdateColumnCustomizeForm();
            ResumeLayout();
        }

        private void OnClosingNoOp(object sender, CancelEventArgs e)
        {
        }
        public void SetFilter(List<ProfileFilterEntry> filterList, bool doApply)
        {
            callstackFilter.ItemList = filterList;
            // With doApply false, the list is only stored on the filter control and on the
            // function list root; the views are not refreshed until a later RefreshFilteredViews.
            if (doApply)
            {
                RefreshFilteredViews();
            }
            else
            {
                ((CallTreeNode)functionList).ItemList = filterList;
            }
        }
        public void UpdateFilter(bool showHotspots, bool doApplyFilter)
        {
            callstackFilter.UpdateHotlist(showHotspots);
            if (doApplyFilter)
            {
                RefreshFilteredViews();
            }
        }


        /// <summary>
        /// Method for navigating to a specific method
        /// </summary>
        public bool ShowMethod(uint methodId, uint tid)
        {
            try
            {
                // When per-thread display is off, the thread id is reset to 0, which the recursive
                // search treats as matching any thread.
                if (!optionsMenuItem.Checked)
                {
                    tid = 0;
                }
                // The grouping manager's visible root is searched when it exists, so grouped views
                // resolve to the grouped row; otherwise the tree's own root is used. Any failure
                // makes the method return false.
                if (groupingManager?.AllVisibleRoot != null)
                {
                    return SelectMatchingVisibleNode(groupingManager.AllVisibleRoot, methodId, tid);
                }
                return SelectMatchingVisibleNode(treeView.RootItem as CallTreeNode, methodId, tid);
            }
            catch { }
            return false;
        }
        /// <summary>
        /// recursive method for navigation
        /// </summary>
        private bool SelectMatchingVisibleNode(CallTreeNode node, uint methodId, uint tid)
        {
            // Depth-first search over visible children only, stopping at the first match. A node
            // with the right method id but the wrong thread is not a match, yet its subtree is
            // still searched, since the same method can appear deeper under another thread.
            if (node.VisibleChildren == null) return false;
            foreach (var n in node.VisibleChildren)
            {
                if (n.RawData.MethodId != methodId)
                {
                    if (SelectMatchingVisibleNode(n, methodId, tid)) return true;
                }
                else
                {
                    if (tid != 0 && n.RawData.ThreadID != tid)
                    {
                        if (SelectMatchingVisibleNode(n, methodId, tid)) return true;
                    }
                    else
                    {
                        // The path is taken relative to the parent of the visible root so that
                        // FindRow can resolve it from the tree's root row. If no path comes back,
                        // the search moves on to the next sibling without descending into this
                        // node.
                        ArrayList path = n.GetRelativePath(groupingManager.AllVisibleRoot.Parent);
                        if (path != null)
                        {
                            Row r = treeView.FindRow(path);
                            if (r != null)
                            {
                                // Ancestors are expanded before EnsureVisible so the row is
                                // actually on screen when it is scrolled to. The row is then
                                // selected and focused; if FindRow returned null, that null is
                                // assigned.
                                r.ExpandAncestors();
                                r.EnsureVisible();
                            }
                            treeView.SelectedRow = r;
                            treeView.FocusRow = r;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private CallTreeNode FindNodeByMethod(uint id, uint tid)
        {
            // Uses the same root choice as ShowMethod, but searches all children rather than only
            // visible ones and returns the node instead of selecting it.
            if (groupingManager?.AllVisibleRoot != null)
            {
                return FindNodeRecursive(groupingManager.AllVisibleRoot, id, tid);
            }
            return FindNodeRecursive(treeView.RootItem as CallTreeNode, id, tid);
        }

        /// <summary>
        /// Recursive search in treeview for method with id
        /// </summary>
        private static CallTreeNode FindNodeRecursive(CallTreeNode node, uint id, uint tid)
        {
            // A null ChildrenHash is the leaf test. The first node in pre-order whose method id
            // matches and whose thread matches, or tid is 0, is returned. A thread mismatch still
            // searches that node's children.
            if (node.ChildrenHash == null)
            {
                return null;
            }
            foreach (CallTreeNode child in node.Children)
            {
                if (child.RawData.MethodId != id)
                {
                    CallTreeNode c = FindNodeRecursive(child, id, tid);
                    if (c == null)
                    {
                        continue;
                    }
                    return c;
                }
                if (tid != 0 && child.RawData.ThreadID != tid)
                {
                    CallTreeNode c = FindNodeRecursive(child, id, tid);
                    if (c == null)
                    {
                        continue;
                    }
                    return c;
                }
                return child;
            }
            return null;
        }
        private void OnColumnCustomizeClicked(object sender, System.EventArgs e)
        {
            treeView.ShowColumnCustomizeForm();
        }

        private void OnLoadDefaultSettingsClicked(object sender, EventArgs e)
        {
            LoadUiSettings(FormMain.DefaultConfigDir);
        }

        private void OnLoadHeaderSettingsClicked(object sender, System.EventArgs e)
        {
            try
            {
                // Column layout is read from Profile.colSetup in the default configuration
                // directory; a read failure is reported through FormMain.HandleException.
                FormMain.LoadHeaderSettings(treeView, Path.Combine(FormMain.DefaultConfigDir, "Profile.colSetup"));
            }
            catch (Exception exception)
            {
                FormMain.HandleException(exception);
            }
        }

        private void OnShowByThreadToggled(object sender, System.EventArgs e)
        {
            disabledMenuItem.Enabled = true;
            findNextMenuItem.Enabled = true;
            // The menu check is flipped here, before FormMain is told, so that
            // GetCurrentFunctionList and ShowMethod see the new mode.
            optionsMenuItem.Checked = !optionsMenuItem.Checked; // simple toggle
            expandButton.Enabled = optionsMenuItem.Checked;
            MainClass.FormMain.ShowByThread(optionsMenuItem.Checked);

        }
        public void ShowByThread(bool bShowByThread)
        {
            try
            {
                // lock-out reentry
                if (filterEnabled == bShowByThread) return;

                // restore state from before, for convenience
                if (bShowByThread)
                {
                    if (sortAscending.HasValue)
                    {
                        // sortAscending keeps the expand button's state from before per-thread
                        // mode was left, so switching back on restores it.
                        expandButton.Checked = sortAscending.GetValueOrDefault();
                    }
                }
                sortAscending = expandButton.Checked;
                optionsMenuItem.Checked = bShowByThread;
                // The expand toggle only applies per thread, so it is switched off through its own
                // handler when leaving per-thread mode.
                if (!bShowByThread)
                {
                    if (expandButton.Checked)
                    {
                        OnToggleClicked(null, null);
                    }
                }
                var funcList = GetCurrentFunctionList();
                // Returns before filterEnabled is updated, so with no analyzed data a later call
                // with the same mode is not blocked by the reentry check.
                if (funcList == null) return;
                // The grouping is rebuilt from the selected function list with the expand,
                // first-option and second-option toggles, and then the tree is rebound.
                groupingManager.UpdateGrouping(funcList
                    , expandButton.Checked
                    , autoFslButton.Checked
                    , copyButton.Checked);
                expandButton.Enabled = optionsMenuItem.Checked;
                functionList = GetCurrentFunctionList();
                treeView.DataSource = selectedNode;

                // synchronize bookmarks

                for (int index = 0; index < bookmarks.Count; index++)
                {
                    // Bookmarks hold node references from the old list. For each bookmark, the
                    // top-level children of the new list are scanned, and the first node with the
                    // same Name takes over the mark and the bookmark's slot. If the same reference
                    // is already present, the scan stops without changes. A bookmark with no
                    // matching name is left pointing at its old node.
                    CallTreeNode source = (CallTreeNode)bookmarks[index];
                    foreach (CallTreeNode node in ((CallTreeNode)functionList).Children)
                    {
                        if (node == source)
                        {
                            // already marked
                            break;
                        }
                        if (source.Name == node.Name)
                        {

                            source.IsBookMarked = false;

                            // mark by reference
                            node.IsBookMarked = true;
                            bookmarks[index] = node;
                            break;
                        }
                    }
                }
                // disable custom within-treeview navigation, if there is nothing to navigate
                if (treeView.SelectedItem == null)
                {
                    // With no selected item, the export button is turned off.
                    exportButton.Enabled = false;
                }
                treeView.UpdateRows();
                QueueDefaultSelection();
                // Set last, so the reentry check only reports a mode as current after a switch
                // that got this far.
                filterEnabled = bShowByThread;
            }
            catch (Exception exception)
            {
                FormMain.HandleException(exception);
            }
        }

        private FunctionList GetCurrentFunctionList()
        {
            if (analyzedData == null) return null;
            // Checked means per thread, giving Functions; unchecked gives FunctionsAllThreads.
            return optionsMenuItem.Checked ? analyzedData.Functions : analyzedData.FunctionsAllThreads;
        }

        private void OnBookmarkToggleClicked(object sender, EventArgs e)
        {
            CallTreeNode node = treeView.SelectedItem as CallTreeNode;
            if (node == null) return;

            // The bookmark state of the selected node decides whether this acts as remove or add.
            if (node.IsBookMarked)
            {
                OnRemoveBookmarksClick(this, null);
            }
            else
            {
                OnAddBookmarksClick(this, null);
            }
        }

        private void OnShowCallersClicked(object sender, EventArgs e)
        {
            OnPreviousBookmarkClick(this, null);
        }

        private void OnShowCalleesClicked(object sender, EventArgs e)
        {
            OnNextBookmarkClick(this, null);

        }

        private void OnRefreshViewClicked(object sender, EventArgs e)
        {
            OnClearBookmarksClick(this, null);
        }

        private void UpdateToolbarState(object sender, EventArgs e)
        {
            // When errors and exceptions are hidden, the upper panel stays shrunk to zero and
            // locked.
            if (!FormMain.Instance.getErrorsExceptionsVisibility())
            {
                mainSplitContainer.Panel1MinSize = 0;
                mainSplitContainer.SplitterDistance = 0;
                mainSplitContainer.IsSplitterFixed = true;
            }
            exportButton.Enabled = false;
            // The back and the previous/next bookmark buttons are enabled only while at least one
            // bookmark exists.
            if (bookmarks.Count == 0)
            {
                backButton.Enabled = false;
                previousBookmarkButton.Enabled = false;
                nextBookmarkButton.Enabled = false;
            }
            else
            {
                backButton.Enabled = true;
                previousBookmarkButton.Enabled = true;
                nextBookmarkButton.Enabled = true;
            }
            if (!FormMain.Instance.IsExceptionAnalysisAllowed())
            {
                gridButton.Visible = false;
            }
        }

        private void OnFirstTicksUpdate(object sender, System.EventArgs e)
        {
            FormMain.UpdateTicks(linkMenuItem);
        }

        private void OnSecondTicksUpdate(object sender, System.EventArgs e)
        {
            FormMain.UpdateTicks(pinMenuItem);
        }

        private void OnRefreshFromMenuClicked(object sender, EventArgs e)
        {
            OnClearBookmarksClick(this, null);
        }

        private void OnNavigateBackClicked(object sender, EventArgs e)
        {
            // After a successful step back there is always an entry ahead, so the forward button
            // is enabled. Back is disabled only when the buffer reports being at the first entry,
            // and that check runs even if no node was returned.
            bool atFirst = false;
            CallTreeNode gotoNode = selectedNodesBuffer.NavigateBackward(ref atFirst);
            if (gotoNode != null)
            {
                // isLoaded is set before navigating, ahead of the selection change that ShowMethod
                // makes.
                isLoaded = true;
                NavigateToNode(gotoNode);
                helpButton.Enabled = true;
            }
            filterButton.Enabled = !atFirst;
        }

        private void OnHistoryItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string text = e.ClickedItem.Text.Trim();
            // The trimmed menu text is the lookup key, so the history entries and nodesByName must
            // use the same names.
            CallTreeNode node = nodesByName[text];
            if (node == null)
            {
                return;
            }
            isLoaded = true;
            NavigateToNode(node);
            bool atFirst = false;
            bool atLast = false;
            // The item's position in the drop-down is passed to the history buffer as its read
            // index, and the back/forward buttons follow the buffer's first/last flags.
            int index = moreButton.DropDown.Items.IndexOf(e.ClickedItem);
            selectedNodesBuffer.SetIndexLastRead(index, ref atFirst, ref atLast);
            filterButton.Enabled = !atFirst;
            helpButton.Enabled = !atLast;
        }

        private void OnNavigateForwardClicked(object sender, System.EventArgs e)
        {
            bool atLast = false;
            // Mirrors the back handler: a successful forward step always enables back, and forward
            // follows the buffer's at-last flag.
            CallTreeNode gotoNode = selectedNodesBuffer.NavigateForward(ref atLast);
            if (gotoNode != null)
            {
                isLoaded = true;
                NavigateToNode(gotoNode);
                filterButton.Enabled = true;
            }
            helpButton.Enabled = !atLast;
        }
        private void NavigateToNode(CallTreeNode gotoNode)
        {
            // also considers the thread area
            ShowMethod(gotoNode.RawData.MethodId, gotoNode.RawData.ThreadID);
        }

        private void OnShowAllCallstackClicked(object sender, EventArgs e)
        {
            CallTreeNode node = treeView.SelectedItem as CallTreeNode;
            if (node != null)
            {
                FormMain.Instance.ShowAllCallstackView(node, true);
            }
        }

        private void OnToggleFirstOption(object sender, EventArgs e)
        {
            autoFslButton.Checked = !autoFslButton.Checked;
            // Both option toggles change how branches are computed, so the branch infos are
            // rebuilt before the selection display is refreshed.
            UpdateBranchInfos();
            RefreshSelectionDisplay();
        }

        private void OnToggleSecondOption(object sender, EventArgs e)
        {
            copyButton.Checked = !copyButton.Checked;
            UpdateBranchInfos();
            RefreshSelectionDisplay();
        }

        private void OnFilterColumnCustomizeClicked(object sender, EventArgs e)
        {
            callstackFilter.ShowColumnCustomizeForm();
        }

        private void OnFindAllExceptionsClicked(object sender, EventArgs e)
        {
            FindAllExceptions();
        }
        public void FindAllExceptions()
        {
            // Runs a case-sensitive, whole-word search. With signatures shown, the pattern is
            // .ctor() with its parentheses escaped as a regular expression; otherwise it is the
            // word Exception.
            FindAll(new SearchEventArgs()
            {
                _caseSensitive = true,
                _matchWholeWorldSearch = true,
                _useAutoFSL = true,
                _searchstring = !FormMain.ShowSignatures ? "Exception" : ".ctor\\(\\)"
            });
        }

        public void addSelectionToExcludeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AddSelectionAsFilter(bIncludeFilter: false);
        }
        public void addSelectionToIncludeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AddSelectionAsFilter(bIncludeFilter: true);
        }
        private void AddSelectionAsFilter(bool bIncludeFilter)
        {
            // BeginAdd and EndAdd bracket the additions, and EndAdd sits in finally so the batch
            // is closed even if adding a filter throws.
            callstackFilter.BeginAdd();
            try
            {
                foreach (object item in treeView.SelectedItems)
                {
                    CallTreeNode node = item as CallTreeNode;
                    if (node == null)
                    {
                        continue;
                    }
                    var filter = node.Name;
                    if (node.FunctionInfo.IsGroupNode)
                    {
                        // Group names are unwrapped by trimming all leading braces, then angle
                        // brackets, then trailing braces, then trailing angle brackets. For
                        // example, {<Foo>} becomes Foo and then Foo|Exception.
                        filter = filter.TrimStart(new char[] { '{' })
                            .TrimStart(new char[] { '<' })
                            .TrimEnd(new char[] { '}' })
                            .TrimEnd(new char[] { '>' });
                        filter = filter + "|Exception";
                    }
                    callstackFilter.AddNewFilter(filter, bIncludeFilter);
                }
            }
            finally
            {
                callstackFilter.EndAdd();
            }
        }

        /// <summary>
        /// Adding of profile filter for all methods
        /// </summary>
        internal void MergeFilterList(List<ProfileFilterEntry> newFilterList)
        {
            // New entries are placed before the existing ones, and duplicates are not removed. The
            // merged list is stored without refreshing the views.
            List<ProfileFilterEntry> entries1 = new List<ProfileFilterEntry>();
            entries1.AddRange(newFilterList);
            entries1.AddRange(callstackFilter.ItemList);
            SetFilter(entries1, false);
        }

        private void OnCopyMethodIdClicked(object sender, EventArgs e)
        {
            var node = treeView.SelectedItem as CallTreeNode;
            if (node == null) return;

            OpenMethodInNewProcess(node.RawData.MethodId);
        }

        private void OpenMethodInNewProcess(UInt32 methodID)
        {
            // Starts another instance of the current assembly with send-cmd, a fixed command
            // number, the method id and the quoted trace file name. Profiling is disabled on the
            // start info so the child process is not profiled.
            ProcessStartInfo start = new ProcessStartInfo(GetType().Assembly.Location,
                string.Format("send-cmd 4111 {0} \"{1}\"", methodID, MainClass.FileName));
            Utility.DisableProfiling(start);
            Process p = Process.Start(start);
        }


    }
}
