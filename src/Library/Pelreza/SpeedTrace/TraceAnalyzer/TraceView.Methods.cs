/*
 * Keeps a trace view's toolbar and menu items in step with the tree selection, records each
 * selection in a history buffer and drop-down list, and applies or forwards filters to the trace
 * tree. UpdateMenuItemStates is the hub: it posts a source-view refresh through
 * ScheduleSourceViewUpdate and reads the selected Row or TraceNode to decide which commands make
 * sense. Filters go in through SetFilter or the filter dialog, are converted into FilterEntry
 * objects, pushed into rootNode, and then ApplyFilter and UpdateFilteredBranches recompute the
 * branches and redraw the tree. The rest toggles column activity and sortability and forwards a
 * few clicks to FormMain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Localization;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class TraceView
    {
        /// <summary>
        /// Recomputes command states from the current selection. Five buttons need exactly one
        /// selected item. Later button pairs are judged either from the tree's Row structure or
        /// from TraceNode links, depending on helpButton.Checked.
        /// </summary>
        private void UpdateMenuItemStates()
        {
            findPreviousMenuItem.Enabled = true;
            findNextMenuItem.Enabled = true;
            // With no selection or several selected items, the five buttons are disabled and the
            // method returns at once. History, navigation and the other button states then keep
            // their previous values.
            if (this.traceTree.SelectedItem == null || this.traceTree.SelectedItems.Count != 1)
            {
                layoutButton.Enabled = false;
                filterToolButton.Enabled = false;
                applyButton.Enabled = false;
                clearButton.Enabled = false;
                indexButton.Enabled = false;
                return;
            }
            indexButton.Enabled = true;
            layoutButton.Enabled = true;
            filterToolButton.Enabled = true;
            applyButton.Enabled = true;
            // Unlike its neighbours, clearButton also needs
            // FormMain.Instance.IsCallHistoryAvailable or MainClass.GetTrace to be true.
            clearButton.Enabled = FormMain.Instance.IsCallHistoryAvailable || MainClass.GetTrace;

            // The source view is refreshed through a posted message rather than inline, so this
            // method finishes first.
            ScheduleSourceViewUpdate(null);

            // isUpdating works as a one-shot suppression. When it is set, this pass records no
            // history entry and clears the flag, so the next selection change is recorded
            // normally.
            if (!isUpdating)
            {
                Row selectedRow = this.traceTree.SelectedRow;
                if (selectedRow != null)
                {
                    // Drops drop-down entries beyond the buffer's read position, so the new entry
                    // follows the current one. With 5 items and IndexLastRead 2, items are removed
                    // until 3 remain.
                    while (viewDropDownButton.DropDownItems.Count > selectedNodeBuffer.IndexLastRead + 1)
                        viewDropDownButton.DropDownItems.RemoveAt(viewDropDownButton.DropDownItems.Count - 1);

                    // Removes the oldest entries until one more fits. With MaxBufferSize 10 and 10
                    // items, one is removed and the Add below brings the count back to 10.
                    while (viewDropDownButton.DropDownItems.Count >= BufferTraceViewSelectedNodes.MaxBufferSize)
                        viewDropDownButton.DropDownItems.RemoveAt(0);

                    // The path written to the buffer starts at the nearest TraceNode found on the
                    // row, its parent or its grandparent. The intermediate row items are appended
                    // so that argument and return-value child rows can be addressed. If none of
                    // the three levels holds a TraceNode, nothing is written, but a drop-down
                    // entry is still added.
                    TraceNode _lastProfilerMethodInfo = selectedRow.Item as TraceNode;
                    if (_lastProfilerMethodInfo != null)
                    {
                        TraceNode _call = _lastProfilerMethodInfo;
                        ArrayList pathList = GetPathForNode(_call);
                        selectedNodeBuffer.WriteToBuffer(pathList);
                    }
                    else if (selectedRow.ParentRow.Item is TraceNode)
                    {
                        TraceNode _prePeviousMethodInfo = (TraceNode)selectedRow.ParentRow.Item;
                        ArrayList pathList = GetPathForNode(_prePeviousMethodInfo);
                        pathList.Add(selectedRow.Item);
                        selectedNodeBuffer.WriteToBuffer(pathList);
                    }
                    else if (selectedRow.ParentRow.ParentRow.Item is TraceNode)
                    {
                        TraceNode _prePeviousMethodInfo = (TraceNode)selectedRow.ParentRow.ParentRow.Item;
                        ArrayList pathList = GetPathForNode(_prePeviousMethodInfo);
                        pathList.Add(selectedRow.ParentRow.Item);
                        pathList.Add(selectedRow.Item);
                        selectedNodeBuffer.WriteToBuffer(pathList);
                    }

                    // The second export button is enabled only once the read position is past the
                    // first buffer entry.
                    exportButton2.Enabled = 0 < selectedNodeBuffer.IndexLastRead;
                    viewDropDownButton.Enabled = true;
                    refreshButton.Enabled = false;

                    // These pooled defaults stay in place when no branch below matches, for
                    // example when a return-value row has no FunctionInfo.
                    string note = StringPool.GetString(115144);
                    string timestamp = StringPool.GetString(115163);

                    TraceNode selectedItem = this.traceTree.SelectedItem as TraceNode;
                    if (selectedItem != null)
                    {
                        timestamp = selectedItem.AbsoluteStartTime.ToString(StringPool.GetString(21930));

                        // The note is cut to the last dot-separated segment before the first '('.
                        // For "A.B.Method(int)", the split on '(' gives ["A.B.Method", "int)"],
                        // the split on '.' gives ["A","B","Method"], and note becomes "Method".
                        note = selectedItem.Name;
                        string[] methodAndModule = note.Split('(');
                        String[] lastSeen = methodAndModule[0].Split('.');
                        note = lastSeen[lastSeen.GetUpperBound(0)];

                        // A name equal to this pooled string keeps its full text instead of the
                        // shortened form.
                        if (StringPool.GetString(50290) == selectedItem.Name)
                            note = selectedItem.Name;

                        // The timestamp and the argument text are prefixed and appended only when
                        // the name contained '('. Only the segment after the first '(' is used. A
                        // name without '(' leaves the note as the bare short name with no
                        // timestamp.
                        if (methodAndModule.GetUpperBound(0) > 0)
                            note = timestamp + StringPool.GetString(115228) + note + StringPool.GetString(97713) + methodAndModule[1];
                    }
                    else if (this.traceTree.SelectedItem is VirtualTraceEntryArgumentInfo)
                        note = timestamp + StringPool.GetString(114777);
                    else if (this.traceTree.SelectedItem is VirtualTraceEntryReturnValueInfo)
                        note = timestamp + StringPool.GetString(114812);
                    else if (this.traceTree.SelectedRow.ParentRow.Item is VirtualTraceEntryArgumentInfo)
                    {
                        // For a child row of an argument entry, the row's ChildIndex selects the
                        // parameter name on the grandparent TraceNode. Its simplified type name
                        // and the row value are then formatted into the note.
                        TraceNode parentNode = this.traceTree.SelectedRow.ParentRow.ParentRow.Item as TraceNode;
                        if (parentNode != null)
                        {
                            note = timestamp + string.Format(StringPool.GetString(114880), SimplifyTypeName(parentNode.GetParameterName(this.traceTree.SelectedRow.ChildIndex)), this.traceTree.SelectedRow.Item);
                        }
                        else
                        {
                            note = timestamp + string.Format(StringPool.GetString(114853), this.traceTree.SelectedRow.Item);
                        }
                    }
                    else if (this.traceTree.SelectedRow.ParentRow.Item is VirtualTraceEntryReturnValueInfo)
                    {
                        TraceNode parentNode = this.traceTree.SelectedRow.ParentRow.ParentRow.Item as TraceNode;
                        // Without a grandparent TraceNode carrying FunctionInfo, the note keeps
                        // its default value.
                        if (parentNode?.FunctionInfo != null)
                        {
                            // A pooled fallback replaces the type when ReturnValueType is null.
                            string result = parentNode.FunctionInfo.ReturnValueType != null ? SimplifyTypeName(parentNode.FunctionInfo.ReturnValueType) : StringPool.GetString(7034);
                            if (this.traceTree.SelectedRow.Item != null)
                            {
                                note = timestamp + string.Format(StringPool.GetString(114880), result, this.traceTree.SelectedRow.Item);
                            }
                            else
                            {
                                note = timestamp + result + StringPool.GetString(114895);
                            }
                        }
                    }
                    else if (this.traceTree.SelectedRow.Item is string)
                    {
                        note = timestamp + this.traceTree.SelectedRow.Item;
                    }
                    else
                    {
                        note = timestamp + this.traceTree.SelectedRow.Item?.ToString();
                    }

                    // The entry stores the selected Row in Tag and shows the composed note as its
                    // text.
                    ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem
                    {
                        Tag = selectedRow,
                        Text = note
                    };
                    this.viewDropDownButton.DropDownItems.Add(toolStripMenuItem);
                }
            }
            else
            {
                isUpdating = false;
            }

            // These two buttons are only ever enabled here, never disabled, so they stay on once
            // bookmarks have existed during this session of calls.
            if (0 < bookmarks.Count)
            {
                exportButton.Enabled = true;
                navigateForwardButton.Enabled = true;
            }

            TraceNode node = traceTree.SelectedItem as TraceNode;
            if (node != null)
            {
                navigateBackButton.Enabled = true;
                // The two context items are mutually exclusive: the bookmark state of the node
                // decides which one is enabled.
                if (node.IsBookMarked)
                {
                    contextSortItem.Enabled = true;
                    contextHideItem.Enabled = false;
                }
                else
                {
                    contextSortItem.Enabled = false;
                    contextHideItem.Enabled = true;
                }
            }
            else
            {
                navigateBackButton.Enabled = false;
                contextHideItem.Enabled = false;
                contextSortItem.Enabled = false;
            }

            // From here on, each pair is decided by Row data when helpButton is checked: child
            // item count, ChildIndex and parent rows. Otherwise it is decided by TraceNode links:
            // Children, PrevNode, Parent and NextNode.
            var row = traceTree.SelectedRow;
            if (helpButton.Checked)
            {
                if (row != null && 0 < row.ChildItems.Count)
                {
                    findButton.Enabled = true;
                    sortMenuItem.Enabled = true;
                }
                else
                {
                    findButton.Enabled = false;
                    sortMenuItem.Enabled = false;
                }
            }
            else
            {
                if (node?.Children != null && 0 < node.Children.Count)
                {
                    findButton.Enabled = true;
                    sortMenuItem.Enabled = true;
                }
                else
                {
                    findButton.Enabled = false;
                    sortMenuItem.Enabled = false;
                }
            }

            if (helpButton.Checked)
            {
                // In row mode the pair is enabled only for a row that is not the first child
                // (ChildIndex above zero). In node mode it needs a PrevNode.
                if (row != null && 0 < row.ChildIndex)
                {
                    sortButton.Enabled = true;
                    sortAscMenuItem.Enabled = true;
                }
                else
                {
                    sortButton.Enabled = false;
                    sortAscMenuItem.Enabled = false;
                }
            }
            else if (node?.PrevNode != null)
            {
                sortButton.Enabled = true;
                sortAscMenuItem.Enabled = true;
            }
            else
            {
                sortButton.Enabled = false;
                sortAscMenuItem.Enabled = false;
            }

            #region FunFac
            if (helpButton.Checked)
            {
                // The row must have both a parent and a grandparent row. In node mode the node
                // also needs a grandparent, and its parent's name must differ from the pooled
                // string.
                if (row?.ParentRow?.ParentRow != null)
                {
                    copyButton.Enabled = true;
                    statisticsExportMenuItem.Enabled = true;
                }
                else
                {
                    copyButton.Enabled = false;
                    statisticsExportMenuItem.Enabled = false;
                }
            }
            else
            {
                if (node?.Parent?.Parent != null && StringPool.GetString(50290) != node.Parent.Name)
                {
                    copyButton.Enabled = true;
                    statisticsExportMenuItem.Enabled = true;
                }
                else
                {
                    copyButton.Enabled = false;
                    statisticsExportMenuItem.Enabled = false;
                }
            }
            #endregion

            if (helpButton.Checked)
            {
                // The pair is enabled only when the row is not the last child of its parent. With
                // 4 siblings, ChildIndex 2 gives 2 < 3 and enables it, while ChildIndex 3 disables
                // it.
                if (row.ParentRow != null && row != null && row.ChildIndex < row.ParentRow.ChildItems.Count - 1)
                {
                    expandAllButton.Enabled = true;
                    sortDescMenuItem.Enabled = true;
                }
                else
                {
                    expandAllButton.Enabled = false;
                    sortDescMenuItem.Enabled = false;
                }
            }
            else
            {
                if (node?.NextNode != null)
                {
                    expandAllButton.Enabled = true;
                    sortDescMenuItem.Enabled = true;
                }
                else
                {
                    expandAllButton.Enabled = false;
                    sortDescMenuItem.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Posting the update requires a window handle, so nothing is queued before the control is
        /// created. BeginInvoke defers UpdateSourceViewMethod until the message loop runs.
        /// </summary>
        private void ScheduleSourceViewUpdate(object state)
        {
            if (!this.Created) return;

            BeginInvoke(new EventHandler(UpdateSourceViewMethod));
        }

        /// <summary>
        /// Looks up method information by the MethodID in the selected TraceNode's raw data and
        /// hands it to the source view. Any exception goes to FormMain.HandleException instead of
        /// escaping from the posted callback.
        /// </summary>
        private void UpdateSourceViewMethod(object sender, EventArgs e)
        {
            try
            {
                TraceNode selectedItem = this.traceTree.SelectedItem as TraceNode;
                if (selectedItem == null) return;

                FormMainInstance.FormMain.SourceView.Method = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(selectedItem.RawData.MethodID);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Creates the dialog lazily and reuses one instance afterwards, so its checkbox states
        /// carry over between openings.
        /// </summary>
        private DlgApplyFilter ApplyFilterDialog
        {
            get
            {
                if (applyFilterDialog == null)
                {
                    applyFilterDialog = new DlgApplyFilter { Origin = DlgApplyFilter.OriginType.Trace };
                }

                return applyFilterDialog;
            }
        }

        /// <summary>
        /// Cancel leaves everything unchanged. Otherwise the filter is applied to this view only if
        /// checkBoxOrigin is checked, and it is always forwarded to FormMain with one flag per
        /// checkbox. The differential-view flag is fixed at false.
        /// </summary>
        private void ShowFilterDialogClick(object sender, EventArgs e)
        {
            if (this.ApplyFilterDialog.ShowDialog() == DialogResult.Cancel)
                return;

            if (this.ApplyFilterDialog.checkBoxOrigin.Checked)
                ApplyFilter();

            bool applySummary = applyFilterDialog.checkBoxSummary.Checked;
            bool applyTrace = applyFilterDialog.checkBoxTrace.Checked;
            bool applyCallerCallee = applyFilterDialog.checkBoxCallerCallee.Checked;
            bool applyCallstacks = applyFilterDialog.checkBoxCallstacks.Checked;
            bool applyCPUUsage = applyFilterDialog.checkBoxCPUUsage.Checked;
            bool applyDifferentialView = false;
            FormMain.Instance.SetFilter(ConvertFilterEntries(filterControl.ItemList), applySummary, applyTrace, applyCallerCallee, applyCallstacks, applyDifferentialView, applyCPUUsage);
        }

        /// <summary>
        /// Resets nodeEnumerator and pushes the filter control's list into rootNode. A false result
        /// from FilterExtractor aborts before the tab text or the tree change. The tab shows a
        /// pooled title when no filter entry is active, otherwise a formatted title with the
        /// current time. DoEvents lets the UI repaint between steps.
        /// </summary>
        private void ApplyFilter()
        {
            try
            {
                nodeEnumerator = null;
                rootNode.ItemList = filterControl.ItemList;
                if (!FormMain.FilterExtractor<Pelreza.SpeedTrace.TraceProcessing.FilterEntry>(rootNode.Filter))
                    return;

                TabText = rootNode.Filter.ActiveCount == 0 ? StringPool.GetString(1821) : string.Format(StringPool.GetString(115233), DateTime.Now);
                Application.DoEvents();

                UpdateFilteredBranches();

                Application.DoEvents();
                this.traceTree.UpdateRows();
                findPreviousMenuItem.Enabled = true;
                findNextMenuItem.Enabled = true;
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);

                // After a failure, the progress handler, if any, is told the work is complete.
                this.progressHandler?.Invoke(this, ProgressInfo.Complete);
            }
        }

        /// <summary>
        /// Both lists are built from the same input with separate CreateFilterEntry calls, so
        /// filterEntries and the filter control hold distinct objects. The filter is applied only
        /// when doApply is true.
        /// </summary>
        public void SetFilter(List<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry> filterList, bool doApply)
        {
            filterEntries = ToSortedFilterList(filterList);
            filterControl.ItemList = ToFilterEntryList(filterList);
            if (doApply)
                ApplyFilter();
        }

        /// <summary>
        /// Keys are zero-based positions in input order, so three entries get keys 0, 1 and 2.
        /// </summary>
        private FilterList<Pelreza.SpeedTrace.TraceProcessing.FilterEntry> ToSortedFilterList(List<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry> filterList)
        {
            FilterList<Pelreza.SpeedTrace.TraceProcessing.FilterEntry> sortedList = new FilterList<Pelreza.SpeedTrace.TraceProcessing.FilterEntry>();
            int index = 0;
            foreach (Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry entry in filterList)
            {
                sortedList.Add(index, CreateFilterEntry(entry));
                index++;
            }

            return sortedList;
        }

        private static List<Pelreza.SpeedTrace.TraceProcessing.FilterEntry> ToFilterEntryList(List<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry> filterList)
        {
            List<Pelreza.SpeedTrace.TraceProcessing.FilterEntry> entries = new List<Pelreza.SpeedTrace.TraceProcessing.FilterEntry>();
            foreach (Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry entry in filterList)
                entries.Add(CreateFilterEntry(entry));

            return entries;
        }

        /// <summary>
        /// Copies every field, including Priority and IsPublicFunction, from the profile entry into
        /// a new FilterEntry.
        /// </summary>
        private static Pelreza.SpeedTrace.TraceProcessing.FilterEntry CreateFilterEntry(Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry entry)
        {
            return new Pelreza.SpeedTrace.TraceProcessing.FilterEntry
            {
                Priority = entry.Priority,
                BackgroundColorDisplay = entry.BackgroundColorDisplay,
                ColorDisplay = entry.ColorDisplay,
                Excluded = entry.Excluded,
                Included = entry.Included,
                ModulePath = entry.ModulePath,
                Thread = entry.Thread,
                FunctionPattern = entry.FunctionPattern,
                ExpandAncestors = entry.ExpandAncestors,
                IsPublicFunction = entry.IsPublicFunction
            };
        }

        /// <summary>
        /// Recomputes branch information for the whole tree. Expansion of flagged nodes runs only
        /// when helpButton is checked. Errors are handled the same way as in ApplyFilter.
        /// </summary>
        private void UpdateFilteredBranches()
        {
            try
            {
                rootNode.UpdateBranchInfo(true);

                if (this.helpButton.Checked)
                    ExpandVisibleNodes(this.rootNode);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
                this.progressHandler?.Invoke(this, ProgressInfo.Complete);
            }
        }

        /// <summary>
        /// expand all tree nodes having the expandAncestors attribute
        /// recursively through the branches
        /// optimized to not expand all branches but only showing ones
        /// </summary>
        private void ExpandVisibleNodes(TraceNode info)
        {
            if (info.ExpandAncestors)
            {
                ArrayList path = this.GetPathForNode(info);
                // A row is looked up only for a visible node with a path. If FindRow returns null,
                // the node is skipped but its children are still walked.
                if (info.IsVisible && path != null)
                {
                    Row row = this.traceTree.FindRow(path);
                    if (row != null)
                    {
                        row.ExpandAncestors();
                        row.EnsureVisible();
                    }
                }
            }

            // Recursion follows only VisibleChildren, so hidden subtrees are never walked. The
            // depth of recursion equals the depth of the visible tree.
            foreach (TraceNode itemInfo in info.VisibleChildren)
                ExpandVisibleNodes(itemInfo);
        }

        private List<ProfileFilterEntry> ToProfileFilterEntries(FilterList<Pelreza.SpeedTrace.TraceProcessing.FilterEntry> schnittmenge)
        {
            List<ProfileFilterEntry> transformedFilterList = new List<ProfileFilterEntry>();

            // Entries are read by key, so the output order follows the FilterList's key
            // enumeration. Priority and IsPublicFunction are not carried into the
            // ProfileFilterEntry.
            foreach (int i in schnittmenge.Keys)
            {
                ProfileFilterEntry filterEntry = new ProfileFilterEntry();
                Pelreza.SpeedTrace.TraceProcessing.FilterEntry f = schnittmenge[i];
                filterEntry.BackgroundColorDisplay = f.BackgroundColorDisplay;
                filterEntry.ColorDisplay = f.ColorDisplay;

                filterEntry.Excluded = f.Excluded;
                filterEntry.Included = f.Included;

                filterEntry.ModulePath = f.ModulePath;
                filterEntry.Thread = f.Thread;
                filterEntry.FunctionPattern = f.FunctionPattern;
                filterEntry.ExpandAncestors = f.ExpandAncestors;

                transformedFilterList.Add(filterEntry);
            }

            return transformedFilterList;
        }

        /// <summary>
        /// Swaps the active column within each of the two pairs independently. A pair in which
        /// neither column is active is left unchanged.
        /// </summary>
        private void SwitchActivePane(object sender, EventArgs e)
        {
            if (typeColumn.Active)
            {
                typeColumn.Active = false;
                commentColumn.Active = true;
            }
            else if (commentColumn.Active)
            {
                typeColumn.Active = true;
                commentColumn.Active = false;
            }

            if (selectionColumn.Active)
            {
                selectionColumn.Active = false;
                noteColumn.Active = true;
            }
            else if (noteColumn.Active)
            {
                selectionColumn.Active = true;
                noteColumn.Active = false;
            }
        }

        private void ToggleSortingClick(object sender, EventArgs e)
        {
            // The menu item's current checked state serves as the sorting flag, so each click
            // inverts it.
            SetSortingEnabled(!gotoMenuItem.Checked);
        }

        private void SetSortingEnabled(bool checkValue)
        {
            gotoMenuItem.Checked = checkValue;
            // Turning sorting off resets the sort column to startColumn and clears the tree's
            // background image before the columns are made unsortable.
            if (!checkValue)
            {
                this.traceTree.SortColumn = startColumn;
                this.traceTree.BackgroundImage = null;
            }

            SetColumnsSortable(checkValue);

            gotoMenuItem.Checked = checkValue;
        }

        /// <summary>
        /// Applies the same sortable flag to all fifteen trace columns. A column added to the tree
        /// needs a line here to follow the toggle.
        /// </summary>
        private void SetColumnsSortable(bool value)
        {
            startColumn.Sortable = value;
            endColumn.Sortable = value;
            threadColumn.Sortable = value;
            typeColumn.Sortable = value;
            selectionColumn.Sortable = value;
            commentColumn.Sortable = value;
            noteColumn.Sortable = value;
            percentColumn.Sortable = value;
            countColumn.Sortable = value;
            selfTimeColumn.Sortable = value;
            totalTimeColumn.Sortable = value;
            minColumn.Sortable = value;
            callCountColumn.Sortable = value;
            averageColumn.Sortable = value;
            maxColumn.Sortable = value;
        }

        private void ShowTraceColumnCustomizeClick(object sender, EventArgs e)
        {
            this.filterControl.ShowColumnCustomizeForm();
        }

        private void ShowTreeColumnCustomizeClick(object sender, EventArgs e)
        {
            this.traceTree.ShowColumnCustomizeForm();
        }

        private void LoadUiSettingsClick(object sender, EventArgs e)
        {
            // Loads UI settings from FormMain's default configuration directory.
            LoadUiSettings(FormMain.DefaultConfigDir);
        }

        private void RefreshTicksClick(object sender, EventArgs e)
        {
            // Raises viewPopup if anything is subscribed, then has FormMain update the tick state
            // of the two menu items.
            viewPopup?.Invoke(sender, e);
            FormMain.UpdateTicks(this.saveMenuItem);
            FormMain.UpdateTicks(this.findNextMenuItem2);
        }
    }
}
