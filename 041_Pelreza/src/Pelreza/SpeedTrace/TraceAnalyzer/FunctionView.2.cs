/*
 * Handles the events of a call-tree view: it lays out the summary splitter, passes row selection
 * to the main form, picks row styling, applies sorting and filtering, and moves through history
 * and bookmarks. Searches walk CallNode2 children recursively, starting from the current thread
 * profile if there is one and otherwise from the tree's root item. tbFacets.Checked is shared
 * state: GetCurrentSource reads it to choose between the filtered and unfiltered collections, and
 * FindAndSelectRow reads it to decide whether event indexes matter. Many handlers catch exceptions
 * and either log them through MainForm.LogException or discard them, so failures never reach the
 * caller.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

#endregion

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Does its work only while AutoFitColumns is set. If the main form can close, the summary
        /// panel is shown with its minimum height set to SUMMARYVIEWHEIGHT minus 6. Otherwise both
        /// panel minimums drop to zero, the splitter is locked at zero and the summary panel is
        /// hidden.
        /// </summary>
        private void UpdateSplitterLayout(object sender, LayoutEventArgs e)
        {
            try
            {
                if (AutoFitColumns)
                {
                    // The flag is cleared before any other work, so later layout passes skip this
                    // block, even if the code below throws and the empty catch swallows the
                    // exception.
                    AutoFitColumns = false;
                    if (MainForm.Instance.CanClose())
                    {
                        displaySettings.InitializeView();
                        splitContainer.Panel1MinSize = SummaryView.SUMMARYVIEWHEIGHT - 6;
                        splitContainer.SplitterDistance = splitContainer.Panel1MinSize;
                        summaryPanel.Visible = true;
                    }
                    else
                    {
                        splitContainer.Panel1MinSize = 0;
                        splitContainer.Panel2MinSize = 0;
                        splitContainer.SplitterDistance = 0;
                        splitContainer.IsSplitterFixed = true;
                        summaryPanel.Visible = false;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// A null selection is ignored, and so are EmptyNode and IdNode rows. Any other CallNode2
        /// is sent to the main form as its active event index and function handle.
        /// </summary>
        private void OnSelectedNodeChanged(object sender, EventArgs e)
        {
            CallNode2 express = tree.SelectedItem as CallNode2;
            if (express == null)
                return;
            if (express is EmptyNode)
                return;
            if (express is IdNode)
                return;

            MainForm.Instance.SelectFunctionOccurrence(express.FunctionUserInfo.ActiveEventIndex, express.FunctionUserInfo.FuncHandle);
        }

        /// <summary>
        /// A non-null sender refreshes only the selection; a null sender refreshes every thread.
        /// </summary>
        private void DispatchRefresh(object sender, EventArgs e)
        {
            if (sender != null)
                RefreshSelection(sender, e);
            else
                RefreshAllThreads();
        }

        private void OpenPath(object sender, EventArgs e)
        {
            try
            {
                // The sender is the path. If it is not a string, the "as" cast passes null to
                // OpenFile. Any exception from opening is discarded.
                detailPane.OpenFile(sender as string);
            }
            catch { }
        }

        private void RequestReanalysis(object sender, EventArgs e)
        {
            MainForm.Instance.Reanalyze();
        }

        /// <summary>
        /// Chooses the styling for each row. The highlight binding goes to the currently selected
        /// function instance and the group binding to GroupNode items. If a row matched both
        /// checks, the group binding would win because it is assigned last. Rows that match neither
        /// keep the binding the tree already supplied.
        /// </summary>
        private void OnGetRowBinding(object sender, GetBindingEventArgs e)
        {
            try
            {
                if (null != e.Row)
                {
                    CallNode2 express = e.Row.Item as CallNode2;
                    if (express != null)
                    {
                        if (express.IsSelectedFunctionInstance)
                            e.RowBinding = _highlightBinding;
                    }

                    if (e.Row.Item is GroupNode)
                        e.RowBinding = _groupCollectionBinding;
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void OnSortChanged(object sender, EventArgs e)
        {
            try
            {
                // When ProfileFixDataSortDirection is on, the direction the user clicked is
                // overridden: the function and module columns always sort ascending, and every
                // other column sorts descending.
                if (SpeedTraceConfiguration.ProfileFixDataSortDirection)
                {
                    if (tree.SortColumn == columnFunction)
                        tree.SortColumn.SortDirection = ListSortDirection.Ascending;
                    else if (tree.SortColumn == columnModule)
                        tree.SortColumn.SortDirection = ListSortDirection.Ascending;
                    else
                        tree.SortColumn.SortDirection = ListSortDirection.Descending;
                }

                // The column name and a sign (-1 for descending, +1 for ascending) are stored in
                // columnState, which is then passed to _nodes.Sort. The summary values are
                // recomputed after the reorder.
                columnState.SortKeyName = tree.SortColumn.Name;
                columnState.ModifierDesc = tree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
                _nodes?.Sort(columnState);
                sumThreads_SetAllSummaryValues();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Does nothing while the window is at its minimum size. Layout is suspended so that moving
        /// the toolbar and resizing the tree are applied in one layout pass.
        /// </summary>
        private void OnResizeLayout(object sender, EventArgs e)
        {
            if (Size == MinimumSize)
                return;
            SuspendLayout();
            toolStrip.Left = 0;
            tree.ReSize();
            ResumeLayout();
        }

        private void OnClosing(object sender, CancelEventArgs _e)
        {
        }

        #region Event Handler Methods

        /// <summary>
        /// A null sender restores the saved splitter height and unlocks the splitter. Any other
        /// sender saves the current height, pins the splitter at SUMMARYVIEWHEIGHT and locks it.
        /// </summary>
        void ToggleSummaryPanel(object sender, EventArgs e)
        {
            if (sender == null)
            {
                splitContainer.SplitterDistance = _savedOverviewHeight;
                splitContainer.IsSplitterFixed = false;
            }
            else
            {
                _savedOverviewHeight = splitContainer.SplitterDistance;
                splitContainer.SplitterDistance = SummaryView.SUMMARYVIEWHEIGHT;
                splitContainer.IsSplitterFixed = true;
            }
        }
        /// <summary>
        /// Sets the filter.
        /// </summary>
        /// <param name="newFilters">The new filters.</param>
        /// <param name="applyToAllThreads">if set to <c>true</c> [apply to all threads].</param>
        public void SetProfileFilters(List<ProfileFilterEntry> newFilters, bool applyToAllThreads)
        {
            // The filter list is always stored in the display settings. Only the single-thread
            // case pushes it straight into the active profile, which must be a CallNode2 or the
            // cast throws.
            displaySettings.ProfileFilter = newFilters;
            if (applyToAllThreads)
                RefreshAllThreads();
            else
                ((CallNode2)_activeProfile).ProfileFilter = newFilters;
        }

        /// <summary>
        /// Set filter criteria.
        /// </summary>
        /// <param name="filterWCTThreads">Filter criteria for WCT threads.</param>
        /// <param name="filterTimeRange">Filter criteria for the time range.</param>
        public void ApplyFilterOptions(bool filterWCTThreads, bool filterTimeRange)
        {
            // The WCT option is always stored, but the threads are refreshed only when
            // filterTimeRange is true.
            displaySettings.SetFilterOption(filterWCTThreads);
            if (filterTimeRange)
                RefreshAllThreads();
        }

        /// <summary>
        /// Find occurrence of function in profile tree.
        /// </summary>
        /// <param name="funcHandle">FuncHandle of the function.</param>
        /// <param name="eventIndex">Event index.</param>
        /// <returns>True if function occurrence was found, false otherwise.</returns>
        public bool FindAndSelectRow(uint funcHandle, uint eventIndex)
        {
            try
            {
                // With facets off, the event index is forced to 0, which SearchSubtreeForRow
                // treats as matching any event. Any exception during the search is reported as not
                // found.
                if (tbFacets.Checked == false)
                {
                    eventIndex = 0;
                }
                if (threadProfile?.CurrentProfile != null)
                    return SearchSubtreeForRow(threadProfile.CurrentProfile, funcHandle, eventIndex);
                else
                    return SearchSubtreeForRow(tree.RootItem as CallNode2, funcHandle, eventIndex);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Internal function to find function occurrence in a sub tree.
        /// </summary>
        /// <param name="file">Sub tree.</param>
        /// <param name="funcHandle">FuncHandle of the function.</param>
        /// <param name="eventIndex">EventIndex.</param>
        /// <returns>True if function is found, false otherwise.</returns>
        bool SearchSubtreeForRow(CallNode2 file, uint funcHandle, uint eventIndex)
        {
            // Searches depth-first in pre-order. A child whose handle differs, or whose event
            // index differs when a non-zero index was asked for, is searched into before its next
            // sibling is tried. The first full match is selected.
            var childProfileItems = file.ChildProfiles;

            if (childProfileItems == null)
                return false;

            foreach (CallNode2 profileItem in childProfileItems)
            {
                if (profileItem.FunctionUserInfo.FuncHandle != funcHandle)
                {
                    if (SearchSubtreeForRow(profileItem, funcHandle, eventIndex))
                        return true;
                    continue;
                }
                if(eventIndex != 0)
                {
                    if (profileItem.FunctionUserInfo.ActiveEventIndex != eventIndex)
                    {
                        if (SearchSubtreeForRow(profileItem, funcHandle, eventIndex))
                            return true;
                        continue;
                    }
                }

                // The path is built relative to the current thread profile's handle. A null path
                // skips this match and moves on to the next sibling, without searching below the
                // matched node.
                ArrayList path = profileItem.GetNodePath(threadProfile.CurrentProfile.Handle);
                if (path == null)
                    continue;

                // True is returned once a path exists, even if FindRow returns null. In that case
                // SelectedRow and FocusRow are set to null and no ancestors are expanded.
                Row row = tree.FindRow(path);
                if (row != null)
                {
                    row.ExpandAncestors();
                    row.EnsureVisible();
                }
                tree.SelectedRow = row;
                tree.FocusRow = row;
                return true;
            }
            return false;           // not found, continue search
        }


        /// <summary>
        /// Internal function to find a function occurrence in a sub tree.
        /// </summary>
        /// <param name="funcHandle">FuncHandle of the function.</param>
        /// <param name="eventIndex">EventIndex.</param>
        /// <returns>The matching node, or null if none is found.</returns>
        private CallNode2 FindMatchingNode(uint funcHandle, uint eventIndex)
        {
            // Starts from the same root as FindAndSelectRow. Unlike that method, it leaves the
            // event index unchanged whatever the facet state.
            return threadProfile?.CurrentProfile != null ? FindMatchingNodeIn(threadProfile.CurrentProfile, funcHandle, eventIndex) : FindMatchingNodeIn(tree.RootItem as CallNode2, funcHandle, eventIndex);
        }

        /// <summary>
        /// Internal function to find a function occurrence in a sub tree.
        /// </summary>
        /// <param name="file">SubTree.</param>
        /// <param name="funcHandle">FuncHandle of the function.</param>
        /// <param name="eventIndex">EventIndex.</param>
        /// <returns>The matching node, or null if none is found.</returns>
        static CallNode2 FindMatchingNodeIn(CallNode2 file, uint funcHandle, uint eventIndex)
        {
            // The null check is on ChildNodes while the loop walks Children. The matching rules
            // are the same as in SearchSubtreeForRow, but the node itself is returned. For
            // example, with eventIndex 0 the result is the first node, in pre-order, whose handle
            // matches.
            if (file.ChildNodes == null)
                return null;

            foreach (CallNode2 profileItem in file.Children)
            {
                if (profileItem.FunctionUserInfo.FuncHandle != funcHandle)
                {
                    if (FindMatchingNodeIn(profileItem, funcHandle, eventIndex) is CallNode2 foundItem)
                        return foundItem;
                    continue;
                }
                if (eventIndex != 0)
                {
                    if (profileItem.FunctionUserInfo.ActiveEventIndex != eventIndex)
                    {
                        if (FindMatchingNodeIn(profileItem, funcHandle, eventIndex) is CallNode2 foundItem)
                            return foundItem;
                        continue;
                    }
                }
                return profileItem;
            }
            return null;           // not found, continue search
        }

        private void OnCustomizeColumnsClicked(object sender, EventArgs e)
        {
            tree.ShowColumnCustomizeForm();
        }

        /// <summary>
        /// User wants to load his ui settings.
        /// </summary>
        private void OnLoadSettingsClicked(object sender, EventArgs e)
        {
            bool fResult = LoadUiSettings(MainForm.DefaultConfigDir);
        }

        private void OnSaveColumnLayout(object sender, EventArgs e)
        {
            try
            {
                // The file name comes from the string table entry and is combined with the default
                // config directory. Errors are logged, not rethrown.
                MainForm.LoadTreeXml(tree, Path.Combine(MainForm.DefaultConfigDir, StringTable.ReadString(82284)));
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void OnToggleFilterEnabled(object sender, EventArgs e)
        {
            // The facet controls are enabled and the facet button is flipped. The faulted checkbox
            // is enabled only while facets are on, and the new state is passed to the host.
            splitFacets.Enabled = true;
            btnAdvancedSearch.Enabled = true;
            tbFacets.Checked = !tbFacets.Checked;
            _cbFaulted.Enabled = tbFacets.Checked;
            Program.Host.SetFilterEnabled(tbFacets.Checked);
        }
        /// <summary>
        /// Enables or disables the filter in the tree view
        /// </summary>
        public void SetFilterEnabled(bool visible)
        {
            try
            {
                // _toggleFacets holds the last state that was fully applied, so repeated calls
                // with the same value return at once.
                if(_toggleFacets == visible)
                    return;
                // When enabling, the faulted checkbox is restored from the value saved earlier, if
                // there is one. The current value is then saved for the next toggle.
                if (visible == true && _facetsSplitterValue != null)
                {
                    _cbFaulted.Checked = _facetsSplitterValue == true;
                }
                _facetsSplitterValue = _cbFaulted.Checked;
                
                tbFacets.Checked = visible;

                // When disabling with the faulted checkbox set, OnToggleOptionThree is called with
                // null arguments before the tree is filtered again.
                if (!visible)
                {
                    if (_cbFaulted.Checked)
                    {
                        OnToggleOptionThree(null, null);
                    }
                }
                var source = GetCurrentSource();
                // Returns early when there is no profile data. _toggleFacets is then left
                // unchanged, so the next call with the same value runs again.
                if (source == null)
                    return;
                // Filters the chosen source using the faulted checkbox and the two thread options.
                // The source is then read again and bound as the tree's data source.
                threadProfile.FilterTree((CallNode2)source, _cbFaulted.Checked, showFaultedOnly.Checked, showNotRunningThreadOnly.Checked);
                _cbFaulted.Enabled = tbFacets.Checked;

                _activeProfile = GetCurrentSource();
                tree.DataSource = _activeProfile;
                // Maps each history entry onto the newly bound profile by scanning only its
                // top-level children. If the same object is found first, the entry is kept.
                // Otherwise the first child with the same FunctionProfileEntry replaces it, and
                // the selected-instance flag moves from the old node to the new one.
                for (int i = 0; i < history.Count; i++)
                {
                    CallNode2 item = (CallNode2)history[i];
                    foreach (CallNode2 entry in ((CallNode2)_activeProfile).Children)
                    {
                        if (entry == item)
                        {
                            break;
                        }
                        if (item.FunctionProfileEntry == entry.FunctionProfileEntry)
                        {
                            item.IsSelectedFunctionInstance = false;
                            entry.IsSelectedFunctionInstance = true;
                            history[i] = entry;
                            break;
                        }
                    }
                }
                // With nothing selected, the view-functions menu item is disabled. Rows and
                // summaries are then refreshed, and the new state is recorded last, after
                // everything above has succeeded.
                if (tree.SelectedItem == null)
                {
                    _miViewFunctions.Enabled = false;
                }
                tree.UpdateRows();
                sumThreads_SetAllSummaryValues();
                _toggleFacets = visible;
            }
            catch (Exception e)
            {
                MainForm.LogException(e);
            }
        }

        private FunctionCollection GetCurrentSource()
        {
            // Returns null when there is no profile data. Otherwise it returns the filtered
            // collection if facets are on and the unfiltered one if they are off.
            if (profileData == null)
                return null;
            FunctionCollection source = !tbFacets.Checked ? profileData.Unfiltered : profileData.Filtered;
            return source;
        }

        /// <summary>
        /// Does nothing without a selected CallNode2. A node already marked as the selected
        /// instance goes to the select-function handler, and any other node goes to the
        /// select-instance handler.
        /// </summary>
        private void OnToggleSelectedNode(object sender, EventArgs e)
        {
            CallNode2 selected = tree.SelectedItem as CallNode2;
            if (selected == null)
                return;

            if (selected.IsSelectedFunctionInstance)
            {
                tbSelectFunction_Click(this, null);
            }
            else
            {
                tbSelectInstance_Click(this, null);
            }
        }

        /// <summary>
        /// These menu and toolbar handlers forward to existing handlers, passing this form as the
        /// sender and null event args.
        /// </summary>
        private void OnCopyClicked(object sender, EventArgs e)
        {
            tbViewDetailsOfSelectedFunction_Handler(this, null);
        }

        private void OnExportClicked(object sender, EventArgs e)
        {
            tbTimeline_Handler(this, null);
        }

        private void OnRefreshClicked(object sender, EventArgs e)
        {
            tbPrevious_Handler(this, null);
        }

        private void OnRefreshMenuClicked(object sender, EventArgs e)
        {
            tbPrevious_Handler(this, null);
        }

        private void UpdateToolbarState(object sender, EventArgs e)
        {
            // When the main form cannot close, the top panel is collapsed to zero and locked, as
            // in UpdateSplitterLayout.
            if (!MainForm.Instance.CanClose())
            {
                splitContainer.Panel1MinSize = 0;
                splitContainer.SplitterDistance = 0;
                splitContainer.IsSplitterFixed = true;
            }

            // The view-functions item is always disabled here, and the three history buttons are
            // enabled exactly when the history is not empty.
            _miViewFunctions.Enabled = false;

            if (history.Count == 0)
            {
                btnHistoryBack.Enabled = false;
                btnHistoryForward.Enabled = false;
                btnHistoryClear.Enabled = false;
            }
            else
            {
                btnHistoryBack.Enabled = true;
                btnHistoryForward.Enabled = true;
                btnHistoryClear.Enabled = true;

            }

            // The save button is hidden when saving is not possible. Nothing in this method shows
            // it again.
            if (!MainForm.Instance.CanSave())
            {
                saveButton.Visible = false;
            }
        }

        private void OnOpenFunctionSource(object sender, EventArgs e)
        {
            MainForm.ApplyMenuDisplayStyle(openSourceMenuItem);
        }

        private void OnOpenCallersClicked(object sender, EventArgs e)
        {
            MainForm.ApplyMenuDisplayStyle(callersMenuItem);
        }

        private void OnFindNextClicked(object sender, EventArgs e)
        {
            // MoveNext reports through atEnd whether the navigator has reached its end.
            // _navigating is set before ApplySearchResult. The forward button is updated even when
            // no node comes back.
            bool atEnd = false;
            CallNode2 node = navigator.MoveNext(ref atEnd);
            if (node != null)
            {
                _navigating = true;
                ApplySearchResult(node);
                btnBack.Enabled = true;
            }
            btnForward.Enabled = !atEnd;
        }

        private void OnBookmarkMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The bookmark is looked up by the clicked item's trimmed text, and an unknown name
            // does nothing. The item's position in the dropdown is the index passed to JumpTo, and
            // the back and forward buttons follow the start and end flags it returns.
            string text = e.ClickedItem.Text;
            string name = text.Trim();
            CallNode2 node = bookmarks[name];
            if (node == null)
                return;

            _navigating = true;
            ApplySearchResult(node);
            bool atEnd = false;
            bool atStart = false;
            int index = bookmarkMenu.DropDown.Items.IndexOf(e.ClickedItem);
            navigator.JumpTo(index, ref atEnd, ref atStart);
            btnForward.Enabled = !atEnd;
            btnBack.Enabled = !atStart;
        }
        #endregion
    }
}
