/*
 * Keeps the trace tree's toolbar buttons and menu items in step with the current selection,
 * records each single selection in a navigation drop-down, and applies filter settings to the
 * tree. UpdateCommandStates is the hub. When exactly one item is selected, it enables the layout
 * commands and queues an asynchronous source lookup through QueueRefresh and ShowSelectedSource.
 * Unless isLoading is set, it also appends a history menu item, then sets the navigation pairs
 * from either row positions or TraceNode links. Filter changes enter through EditFilterClicked or
 * SetFilter and reach ApplyFilter, which rebuilds the filtered tree and, in hierarchy mode,
 * reveals marked rows through ExpandMatchingRows. FilterEditor creates one dialog on first use,
 * keeps it in traceDataStore and reuses it.
 */
#pragma warning disable 1591

#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Pelreza.SpeedTrace.TraceProcessing;

using FilterList = Pelreza.SpeedTrace.TraceProcessing.FilterList<Pelreza.SpeedTrace.TraceProcessing.FilterEntry>;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;
using TraceViewer;

#endregion

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class TraceView : DockContent, ITraceView, IContextMenuHandler
    {
        #region private void UpdateCommandStates()
        /// <summary>
        /// Recomputes which commands are enabled from the selection. With no selection or several
        /// selected items, only the layout and hint buttons are turned off, and every other item
        /// keeps whatever state it had before.
        /// </summary>
        private void UpdateCommandStates()
        {
            // These two menu items are enabled whatever the selection is; ApplyFilter sets them
            // the same way after a refresh.
            collapseMenuItem3.Enabled =
            expandMenuItem2.Enabled = true;

            // SelectedItem can be non-null while several items are selected, so the count check is
            // what restricts the commands below to exactly one selected item.
            if ((traceTree.SelectedItem == null) || (traceTree.SelectedItems.Count != 1))
            {
                layoutButton.Enabled =
                layoutResetButton.Enabled =
                layoutSaveButton.Enabled =
                layoutLoadButton.Enabled =
                hintButton.Enabled = false;
            }
            else
            {
                hintButton.Enabled = true;
                layoutButton.Enabled =
                layoutResetButton.Enabled =
                layoutSaveButton.Enabled = true;
                // Loading a layout is allowed when the main form reports call history, or when
                // Program.ShowDialogs is set even without history.
                layoutLoadButton.Enabled = MainForm.Instance.CallHistoryAvailable || Program.ShowDialogs;

                // Only posts the source lookup to the message loop; it does not run here.
                QueueRefresh(null);

                // isLoading suppresses recording for one update only: the else branch clears it,
                // so the next selection change is recorded again.
                if (!isLoading)
                {
                    var r = traceTree.SelectedRow;
                    if (r != null)
                    {
                        // remove first to keep navigation order
                        while (columnMenuButton.DropDownItems.Count > columnLayout.IndexLastRead + 1)
                        {
                            // Entries after columnLayout.IndexLastRead are dropped, so selecting
                            // while positioned back in history discards the forward entries. For
                            // example, five items with IndexLastRead 2 leave three items before
                            // the new one is added.
                            columnMenuButton.DropDownItems.RemoveAt(columnMenuButton.DropDownItems.Count - 1);
                        }

                        while (columnMenuButton.DropDownItems.Count >= NavigationHistory.MaxHistorySize)
                        {
                            // Oldest entries are removed from the front until there is room for
                            // one more. With a maximum of 10 and 10 items, one is removed, so the
                            // list is back at 10 after the add.
                            columnMenuButton.DropDownItems.RemoveAt(0); // remove first
                        }

                        // The recorded path is built from the nearest TraceNode: the node's own
                        // path, or that path followed by the one or two non-node items between the
                        // node and the selected row.
                        var selectedNode = r.Item as TraceNode;
                        if (selectedNode != null)
                        {
                            ArrayList path = _GetTreeListEditorItemCollection(selectedNode);
                            columnLayout.Record(path);
                        }
                        else if (r.ParentRow.Item is TraceNode)
                        {
                            TraceNode parentNode = (TraceNode)r.ParentRow.Item;
                            ArrayList path = _GetTreeListEditorItemCollection(parentNode);
                            path.Add(r.Item);
                            columnLayout.Record(path);
                        }
                        else if (r.ParentRow.ParentRow.Item is TraceNode)
                        {
                            TraceNode grandParentNode = (TraceNode)r.ParentRow.ParentRow.Item;
                            ArrayList path = _GetTreeListEditorItemCollection(grandParentNode);
                            path.Add(r.ParentRow.Item);
                            path.Add(r.Item);
                            columnLayout.Record(path);
                        }
                        // Back is enabled only when the history position is past the first entry.
                        backButton.Enabled = 0 < columnLayout.IndexLastRead;
                        columnMenuButton.Enabled = true;
                        openButton.Enabled = false;

                        // This starting text survives only in the ThreadItem-parent case below
                        // when no garbage sweep profile is found; every other branch replaces it.
                        string displayedCodeStringPiece = StringTable.ReadString(92755);
                        {
                            // Non-node selections keep this default time text; only a TraceNode
                            // selection replaces it with its timestamp formatted by a string-table
                            // pattern.
                            var displayedTime = StringTable.ReadString(92774);
                            var node = traceTree.SelectedItem as TraceNode;
                            if (node != null)
                            {
                                displayedTime = node.Timestamp.ToString(StringTable.ReadString(21932));
                                displayedCodeStringPiece = node.FullName;
                                char[] openingBracket = { '(' };
                                // The label is shortened: the full name is cut at '(' and only the
                                // part after the last '.' of the first piece is kept, so
                                // "A.B.Run(int)" gives "Run".
                                string[] arrDisplayedCodeStringPiecesEP = displayedCodeStringPiece.Split(openingBracket);
                                char[] dot = { '.' };
                                string[] arrDisplayedCodeEpStringPieces = arrDisplayedCodeStringPiecesEP[0].Split(dot);
                                int lastIndex;
                                lastIndex = arrDisplayedCodeEpStringPieces.GetUpperBound(0);
                                displayedCodeStringPiece = arrDisplayedCodeEpStringPieces[lastIndex];

                                // A full name equal to this string-table entry is shown whole
                                // instead of shortened.
                                if (StringTable.ReadString(74743) == node.FullName)
                                {
                                    displayedCodeStringPiece = node.FullName;
                                }
                                // When the name contained '(', the label becomes the time, a
                                // separator, the short name, another separator and the piece after
                                // the first '('. "A.B.Run(int)" therefore ends with "Run", a
                                // separator and "int)".
                                if (0 < arrDisplayedCodeStringPiecesEP.GetUpperBound(0))
                                {
                                    displayedCodeStringPiece = displayedTime + StringTable.ReadString(92839) + displayedCodeStringPiece + StringTable.ReadString(74754) + arrDisplayedCodeStringPiecesEP[1];
                                }
                            }
                            else if (traceTree.SelectedItem is CategoryItem)
                            {
                                displayedCodeStringPiece = displayedTime + StringTable.ReadString(92388);
                            }
                            else if (traceTree.SelectedItem is ThreadItem)
                            {
                                displayedCodeStringPiece = displayedTime + StringTable.ReadString(92423);
                            }
                            else if (traceTree.SelectedRow.ParentRow.Item is CategoryItem)
                            {
                                // Under a CategoryItem, the text includes the grandparent node's
                                // garbage sweep description for this row's child index when that
                                // grandparent is a TraceNode; otherwise it uses a simpler format
                                // with just the item.
                                var parentNode = traceTree.SelectedRow.ParentRow.ParentRow.Item as TraceNode;
                                if (parentNode != null)
                                {
                                    displayedCodeStringPiece = displayedTime + string.Format(StringTable.ReadString(92491), _GetGarbageSweepDescription(parentNode.GarbageSweepDescription(traceTree.SelectedRow.ChildIndex)), traceTree.SelectedRow.Item);

                                }
                                else
                                {
                                    displayedCodeStringPiece = displayedTime + string.Format(StringTable.ReadString(92464), traceTree.SelectedRow.Item);
                                }
                            }
                            else if (traceTree.SelectedRow.ParentRow.Item is ThreadItem)
                            {
                                var parentNode = traceTree.SelectedRow.ParentRow.ParentRow.Item as TraceNode;
                                // Under a ThreadItem, the grandparent node's current garbage sweep
                                // profile name is used, or a fixed string-table text when the
                                // profile has no name.
                                if (parentNode?.CurrentGarbageSweepProfile != null)
                                {
                                    var strGarbageSweepDesc = parentNode.CurrentGarbageSweepProfile.ProfileName;
                                    strGarbageSweepDesc = strGarbageSweepDesc != null ? _GetGarbageSweepDescription(strGarbageSweepDesc) : StringTable.ReadString(16030);

                                    if (traceTree.SelectedRow.Item != null)
                                    {
                                        displayedCodeStringPiece = displayedTime + string.Format(StringTable.ReadString(92491), strGarbageSweepDesc, traceTree.SelectedRow.Item);
                                    }
                                    else
                                    {
                                        displayedCodeStringPiece = displayedTime + strGarbageSweepDesc + StringTable.ReadString(92506);
                                    }
                                }
                            }
                            else if (traceTree.SelectedRow.Item is string)
                            {
                                displayedCodeStringPiece = displayedTime + (string)traceTree.SelectedRow.Item;
                            }
                            else
                            {
                                displayedCodeStringPiece = displayedTime + traceTree.SelectedRow.Item?.ToString();
                            }
                        }

                        // The row is kept in Tag, and the menu text is the label built above.
                        var sub = new ToolStripMenuItem
                        {
                            Tag = r,
                            Text = displayedCodeStringPiece
                        };

                        var _ = columnMenuButton.DropDownItems.Add(sub);
                    }
                }
                else
                {
                    isLoading = false;
                }

                // Bookmark and export are only ever enabled here, never disabled, once allItems
                // has entries.
                if (0 < allItems.Count)
                {
                    nextBookmarkButton.Enabled = true;
                    exportButton.Enabled = true;
                }


                // method is null for a non-node selection, which disables the filter button and
                // both help menu items below.
                TraceNode method = traceTree.SelectedItem as TraceNode;

                if (method != null)
                {
                    filterButton.Enabled = true;
                    // Aggregate methods enable helpTopicsMenuItem and disable aboutMenuItem; other
                    // methods get the reverse.
                    if (method.IsAggregateMethod)
                    {
                        helpTopicsMenuItem.Enabled = true;
                        aboutMenuItem.Enabled = false;
                    }
                    else
                    {
                        helpTopicsMenuItem.Enabled = false;
                        aboutMenuItem.Enabled = true;
                    }
                }
                else
                {
                    filterButton.Enabled =
                    aboutMenuItem.Enabled =
                    helpTopicsMenuItem.Enabled = false;
                }

                var selectedRow = traceTree.SelectedRow;
                // Each of the four button pairs below has two sources. With hierarchyButton
                // checked, they read the displayed rows; unchecked, they read the TraceNode's own
                // links, so a non-node selection disables them.
                if (hierarchyButton.Checked)
                {
                    // The child-level pair needs the selected row to have child rows.
                    if (selectedRow != null && 0 < selectedRow.ChildItems.Count)
                    {
                        collapseButton.Enabled = true;
                        copyMenuItem2.Enabled = true;
                    }
                    else
                    {
                        collapseButton.Enabled = false;
                        copyMenuItem2.Enabled = false;
                    }
                }
                else
                {

                    // In node mode, the same pair needs at least one callee.
                    if (method?.m_callees != null && 0 < method.m_callees.Count)
                    {
                        collapseButton.Enabled = true;
                        copyMenuItem2.Enabled = true;
                    }
                    else
                    {
                        collapseButton.Enabled = false;
                        copyMenuItem2.Enabled = false;
                    }
                }

                if (hierarchyButton.Checked)
                {
                    // The previous-sibling pair needs the row not to be its parent's first child,
                    // i.e. a ChildIndex above 0.
                    if (selectedRow != null && 0 < selectedRow.ChildIndex)
                    {
                        copyButton.Enabled = true;
                        collapseMenuItem2.Enabled = true;
                    }
                    else
                    {
                        copyButton.Enabled = false;
                        collapseMenuItem2.Enabled = false;
                    }
                }
                else
                {

                    // In node mode, it needs an m_previous link.
                    if (method?.m_previous != null)
                    {
                        copyButton.Enabled = true;
                        collapseMenuItem2.Enabled = true;
                    }
                    else
                    {
                        copyButton.Enabled = false;
                        collapseMenuItem2.Enabled = false;
                    }
                }

                if (hierarchyButton.Checked)
                {
                    // The parent-level pair needs a grandparent row, so top-level rows and their
                    // direct children cannot use it.
                    if (selectedRow?.ParentRow?.ParentRow != null)
                    {
                        expandAllButton.Enabled = true;
                        findMenuItem.Enabled = true;
                    }
                    else
                    {
                        expandAllButton.Enabled = false;
                        findMenuItem.Enabled = false;
                    }
                }
                else
                {

                    // In node mode, the node needs a grandparent, and its parent's full name must
                    // differ from the string-table entry that is also checked when building
                    // labels.
                    if (method?.m_parent?.m_parent != null && StringTable.ReadString(74743) != method.m_parent.FullName)
                    {
                        expandAllButton.Enabled = true;
                        findMenuItem.Enabled = true;
                    }
                    else
                    {
                        expandAllButton.Enabled = false;
                        findMenuItem.Enabled = false;
                    }
                }

                if (hierarchyButton.Checked)
                {
                    // The next-sibling pair needs the row not to be the last child. Index 2 of 4
                    // children qualifies; index 3 does not.
                    if (selectedRow.ParentRow != null && selectedRow != null && selectedRow.ChildIndex < selectedRow.ParentRow.ChildItems.Count - 1)
                    {
                        collapseAllButton.Enabled = true;
                        editCommentMenuItem.Enabled = true;
                    }
                    else
                    {
                        collapseAllButton.Enabled = false;
                        editCommentMenuItem.Enabled = false;
                    }
                }
                else
                {

                    // In node mode, it needs an m_next link.
                    if (method?.m_next != null)
                    {
                        collapseAllButton.Enabled = true;
                        editCommentMenuItem.Enabled = true;
                    }
                    else
                    {
                        collapseAllButton.Enabled = false;
                        editCommentMenuItem.Enabled = false;
                    }
                }
            }
        }
        #endregion

        #region private void QueueRefresh(object state)
        /// <summary>
        /// Posts only once the form's handle exists, as BeginInvoke requires. The returned result
        /// is discarded, so the caller never waits, and the state argument is not read.
        /// </summary>
        private void QueueRefresh(object state)
        {
            if (Created)
            {
                var _ = this.BeginInvoke(new EventHandler(ShowSelectedSource));
            }
        }
        #endregion

        #region private void ShowSelectedSource(object sender, EventArgs e)
        /// <summary>
        /// Runs later from the message loop, so it reads the selection current at that moment.
        /// Non-node selections are ignored. Exceptions are logged instead of escaping into the
        /// message loop.
        /// </summary>
        private void ShowSelectedSource(object sender, EventArgs e)
        {
            try
            {
                var displayedInfo = traceTree.SelectedItem as TraceNode;
                if (displayedInfo == null) return;

                // The node's file offset is resolved through the profile lookup, and the result is
                // stored on the main form's source view.
                Settings.FormMain.SourceView.m_btnDisplayCurrentMethod = TraceSession2.Clock.ProfileLookup.Lookup(displayedInfo.m_UAnalysisProcess.FileOffset);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }
        #endregion

        #region private SelectionDialog FilterEditor
        /// <summary>
        /// The dialog is built on first access with Choice6 preselected, then reused, so its
        /// checkbox state carries over between openings.
        /// </summary>
        private SelectionDialog FilterEditor
        {
            get
            {
                if (traceDataStore == null)
                {
                    traceDataStore = new SelectionDialog()
                    {
                        Selection = SelectionDialog.Choice.Choice6
                    };
                }
                return traceDataStore;
            }
        }
        #endregion
        #region void EditFilterClicked(object sender, EventArgs e)
        void EditFilterClicked(object sender, EventArgs e)
        {
            // Any dialog result other than Cancel is acted on.
            if (DialogResult.Cancel != FilterEditor.ShowDialog())
            {
                // This view is refiltered only when groupAllBox is checked, but the filter is
                // passed to the main form in either case.
                if (FilterEditor.groupAllBox.Checked)
                {
                    ApplyFilter();
                }

                // Values reach SetFilter in the order first, sixth, fifth, fourth, the constant
                // false, then third checkbox; the local names do not follow the checkbox numbers.
                var offset1 = FilterEditor.FirstCheckBox.Checked;
                var offset2 = FilterEditor.SixthCheckBox.Checked;
                var offset3 = FilterEditor.FifthCheckBox.Checked;
                var offset4 = FilterEditor.FourthCheckBox.Checked;
                var offset5 = FilterEditor.ThirdCheckBox.Checked;
                const bool offset6 = false;
                MainForm.Instance.SetFilter(ToProfileFilterList(filterEntries.Entries), offset1, offset2, offset3, offset4, offset6, offset5);

            }
        }
        #endregion
        #region private void ApplyFilter()
        private void ApplyFilter()
        {
            try
            {
                // The cache is cleared and the edited entries are copied to currentItem before
                // confirmation. If confirmation is declined, those changes stay in place but the
                // tree is not refreshed.
                this.itemCache = null;
                currentItem.Entries = filterEntries.Entries;
                if (!MainForm.ConfirmUnsavedFilter<FilterEntry>(currentItem.Filter))
                {
                    return;
                }

                // The tab caption uses a formatted text with the current time when any filter
                // entry is active, and a fixed text otherwise.
                var text = (currentItem.Filter.ActiveCount != 0) ? string.Format(StringTable.ReadString(92844), DateTime.Now) : StringTable.ReadString(1869);

                TabText = text;
                // DoEvents lets pending messages, such as the caption repaint, run before the tree
                // refresh, and again before the rows are updated.
                System.Windows.Forms.Application.DoEvents();
                RefreshFilteredTree();

                System.Windows.Forms.Application.DoEvents();
                traceTree.UpdateRows();

                collapseMenuItem3.Enabled =
                expandMenuItem2.Enabled = true;
            }
            catch (Exception e)
            {
                MainForm.LogException(e);
                // After logging, expandCompleted listeners still receive the Completed progress
                // event.
                expandCompleted?.Invoke(this, ProgressEventArgs.Completed);
            }
        }
        #endregion

        #region public void SetFilter(List<ProfileFilterEntry> listFilters, bool applyNow)
        /// <summary>
        /// Filter settings for the tree
        /// </summary>
        public void SetFilter(List<ProfileFilterEntry> listFilters, bool applyNow)
        {
            // Two separate copies are built from the same input: a keyed list for activeFilters
            // and a plain list for the editable entries. With applyNow false, they are only
            // stored.
            activeFilters = ToFilterList(listFilters);
            filterEntries.Entries = ToFilterEntryList(listFilters);

            if (applyNow)
            {
                ApplyFilter();
            }
        }
        #endregion

        #region private FilterList ToFilterList(List<ProfileFilterEntry> listFilters)
        private FilterList ToFilterList(List<ProfileFilterEntry> listFilters)
        {
            // Keys are list positions starting at 0, so three filters get keys 0, 1 and 2. Each
            // entry is a new FilterEntry with the ten listed properties copied.
            FilterList listConverted = new FilterList();
            int index = 0;
            foreach (ProfileFilterEntry filter in listFilters)
            {
                FilterEntry feNew = new FilterEntry()
                {
                    Priority = filter.Priority,
                    BackgroundColorDisplay = filter.BackgroundColorDisplay,
                    ColorDisplay = filter.ColorDisplay,
                    Excluded = filter.Excluded,
                    Included = filter.Included,
                    ModulePath = filter.ModulePath,
                    Thread = filter.Thread,
                    FunctionPattern = filter.FunctionPattern,
                    ExpandAncestors = filter.ExpandAncestors,
                    IsPublicFunction = filter.IsPublicFunction
                };
                listConverted.Add(index, feNew);
                index += 1;
            }
            return listConverted;
        }
        #endregion
        #region private static List<FilterEntry> ToFilterEntryList(List<ProfileFilterEntry> listFilters)
        /// <summary>
        /// Copies the same properties as ToFilterList but into an unkeyed list. Its instances are
        /// distinct from those created by ToFilterList.
        /// </summary>
        private static List<FilterEntry> ToFilterEntryList(List<ProfileFilterEntry> listFilters)
        {
            List<FilterEntry> tmpFilterList = new List<FilterEntry>();
            foreach (ProfileFilterEntry filter in listFilters)
            {
                FilterEntry feNew = new FilterEntry()
                {
                    Priority = filter.Priority,
                    BackgroundColorDisplay = filter.BackgroundColorDisplay,
                    ColorDisplay = filter.ColorDisplay,
                    Excluded = filter.Excluded,
                    Included = filter.Included,
                    ModulePath = filter.ModulePath,
                    Thread = filter.Thread,
                    FunctionPattern = filter.FunctionPattern,
                    ExpandAncestors = filter.ExpandAncestors,
                    IsPublicFunction = filter.IsPublicFunction
                };
                tmpFilterList.Add(feNew);
            }
            return tmpFilterList;
        }
        #endregion
        #region private void RefreshFilteredTree()
        /// <summary>
        /// Filter settings for the tree
        /// </summary>
        private void RefreshFilteredTree()
        {
            try
            {
                // The filtered tree is rebuilt first; marked rows are revealed only in hierarchy
                // mode. Errors are logged and Completed is raised, as in ApplyFilter.
                currentItem.RefreshFilteredTree(true);
                if (hierarchyButton.Checked)
                {

                    ExpandMatchingRows(currentItem);
                }

            }
            catch (Exception e)
            {
                MainForm.LogException(e);
                expandCompleted?.Invoke(this, ProgressEventArgs.Completed);
            }
        }

        /// <summary>
        /// Expands and reveals the rows of the specified node and its descendants that are marked for expansion.
        /// </summary>
        private void ExpandMatchingRows(TraceNode Unit)
        {
            // A node's row is revealed only when both ExpandAncestors and ExpandThroughFilter are
            // set and a path exists. FindRow may return null, and then nothing is expanded for
            // that node.
            if (Unit.ExpandAncestors)
            {
                var diffs = _GetTreeListEditorItemCollection(Unit);
                if (Unit.ExpandThroughFilter && diffs != null)
                {
                    var tleiFramesParent = traceTree.FindRow(diffs);
                    tleiFramesParent?.ExpandAncestors();
                    tleiFramesParent?.EnsureVisible();
                }
            }
            // Recursion visits every child whether or not this node was revealed, so its depth
            // equals the node tree's depth.
            var itr = Unit.m_children.GetEnumerator();
            try
            {
                while (itr.MoveNext())
                {
                    var child = (TraceNode)itr.Current;
                    ExpandMatchingRows(child);
                }
            }
            finally
            {
                // The non-generic enumerator is disposed only when it implements IDisposable,
                // which is what foreach would do.
                if (itr is IDisposable disposable) disposable.Dispose();
            }
        }
        #endregion
    }
}
