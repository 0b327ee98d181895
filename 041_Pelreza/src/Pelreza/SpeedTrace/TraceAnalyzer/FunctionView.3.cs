/*
 * Handles the menu, toolbar and search events of the function view's call tree, turning the
 * selected rows into actions: showing, excluding or filtering functions, reporting totals for the
 * selection, expanding or collapsing rows in bulk, and starting another process of the same
 * executable on one function. Most handlers read tree.SelectedItem or tree.SelectedItems, cast the
 * items to CallNode2 and pass them to MainForm.Instance or displaySettings. Column visibility
 * shares the visibleColumns map, so a column hidden by ApplyColumnVisibility gets its earlier
 * Active state back when it is shown again. Each option toggle flips its menu check before calling
 * UpdateOptions and then RefreshView, so the refresh sees the new setting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.UserMarks;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Takes the next result from searcher, which also reports through the ref flag whether the
        /// search is done. The cancel button stays enabled until that flag is set, and the next
        /// button is enabled once a result has arrived.
        /// </summary>
        private void OnSearchFinished(object sender, EventArgs e)
        {
            bool finished = false;
            CallNode2 result = searcher.NextResult(ref finished);
            if (result != null)
            {
                hasSearchResult = true;
                ApplySearchResult(result);
                searchNextButton.Enabled = true;
            }
            searchCancelButton.Enabled = !finished;
        }

        /// <summary>
        /// Selects the tree row that matches both the function id and the context id of the result.
        /// </summary>
        private void ApplySearchResult(CallNode2 node)
        {
            bool found = FindAndSelectRow(node.Info.FunctionId, node.Info.ContextId);
        }

        private void OnShowSelectedFunction(object sender, EventArgs e)
        {
            // The as cast yields null when nothing is selected or the item is not a CallNode2, and
            // then nothing is shown.
            CallNode2 node = tree.SelectedItem as CallNode2;
            if (node != null)
            {
                MainForm.Instance.ShowFunction(node, true);
            }
        }

        private void OnToggleOptionOne(object sender, EventArgs e)
        {
            optionOneMenuItem.Checked = !optionOneMenuItem.Checked;
            UpdateOptions();
            RefreshView();
        }

        private void OnToggleOptionTwo(object sender, EventArgs e)
        {
            optionTwoMenuItem.Checked = !optionTwoMenuItem.Checked;
            UpdateOptions();
            RefreshView();
        }

        private void OnClearProfileFilter(object sender, EventArgs e)
        {
            displaySettings.ClearProfileFilter();
        }

        private void OnShowFilterDialog(object sender, EventArgs e)
        {
            ShowFilterDialog();
        }

        public void ShowFilterDialog()
        {
            // Marks the request as a filter that may both include and exclude; the starting
            // pattern is one of two string-table entries, chosen by MainForm.SkipWarnings.
            SearchCriteria criteria = new SearchCriteria { IsFilterRequest = true, AllowExclude = true, AllowInclude = true };
            criteria.Pattern = MainForm.SkipWarnings ? StringTable.ReadString(81584) : StringTable.ReadString(82327);
            bool handled = CanCopy(criteria);
        }

        public void OnExcludeSelected(object sender, EventArgs e)
        {
            ApplySelectionFilter(false);
        }

        public void OnIncludeSelected(object sender, EventArgs e)
        {
            ApplySelectionFilter(true);
        }

        /// <summary>
        /// Adds one include or exclude filter per selected CallNode2. The BeginUpdate/EndUpdate
        /// pair brackets all the AddFilter calls, and the finally block makes sure EndUpdate runs
        /// even if one of them throws.
        /// </summary>
        private void ApplySelectionFilter(bool include)
        {
            displaySettings.BeginUpdate();
            try
            {
                foreach (object item in tree.SelectedItems)
                {
                    CallNode2 node = item as CallNode2;
                    // Selected items that are not CallNode2 are skipped.
                    if (node == null)
                    {
                        continue;
                    }
                    string name = node.Name;
                    if (node.Kind.IsGroupNode)
                    {
                        // Strips only the outer marks, in this order: "{Group}" becomes "Group",
                        // but "<{x}>" becomes "{x}" because TrimStart('{') runs while '<' is still
                        // first and TrimEnd('}') runs while '>' is still last. A string-table
                        // suffix is then added to the bare name.
                        name = name.TrimStart('{').TrimStart('<').TrimEnd('}').TrimEnd('>');
                        name += StringTable.ReadString(31588);
                    }
                    displaySettings.AddFilter(name, include);
                }
            }
            finally
            {
                displaySettings.EndUpdate();
            }
        }

        /// <summary>
        /// Builds a new list with the given entries first and the current
        /// displaySettings.ProfileFilters after them, with no removal of duplicates, then replaces
        /// the filters with it.
        /// </summary>
        internal void MergeProfileFilters(List<ProfileFilterEntry> entries)
        {
            List<ProfileFilterEntry> filters = new List<ProfileFilterEntry>();
            filters.AddRange(entries);
            filters.AddRange(displaySettings.ProfileFilters);
            SetProfileFilters(filters, false);
        }

        private void OnOpenFunctionInNewInstance(object sender, EventArgs e)
        {
            CallNode2 node = tree.SelectedItem as CallNode2;
            if (node != null)
            {
                OpenFunctionInNewInstance(node.Info.FunctionId);
            }
        }

        /// <summary>
        /// Starts the executable at this assembly's Location as a new process. Its arguments come
        /// from a string-table template formatted with the function id and Program.InputFile, and
        /// TextMatcher adjusts the start info before launch. The new process is not waited on.
        /// </summary>
        private void OpenFunctionInNewInstance(uint functionId)
        {
            Assembly assembly = GetType().Assembly;
            string location = assembly.Location;
            ProcessStartInfo startInfo = new ProcessStartInfo(location, string.Format(StringTable.ReadString(82362), functionId, Program.InputFile));
            TextMatcher.ConfigureStartInfo(startInfo);
            Process.Start(startInfo);
        }

        /// <summary>
        /// Adds every selected node into a fresh CallNode2 and uses the contexts map as a set, so
        /// each distinct ContextId is counted once. The hard cast throws InvalidCastException if an
        /// item is not a CallNode2.
        /// </summary>
        private void OnShowSelectionStatistics(object sender, EventArgs e)
        {
            NodeMap<uint, bool> contexts = new NodeMap<uint, bool>();
            CallNode2 total = new CallNode2();
            foreach (object item in tree.SelectedItems)
            {
                CallNode2 node = (CallNode2)item;
                total.Accumulate(node);
                contexts[node.Info.ContextId] = true;
            }
            string time = MainForm.FormatTimeRatio(total.Info.TotalTime, TotalTicks, 0d);
            long duration = TraceSession2.Clock.Duration;
            // Share of the whole trace clock: for example, TotalTime 250 over a Duration of 1000
            // gives 25. The division is done in double, so a zero duration gives Infinity or NaN
            // rather than an exception.
            double percent = 100d * total.Info.TotalTime / duration;
            // The count is read through the Dictionary<uint, bool> view of the map.
            int contextCount = ((Dictionary<uint, bool>)contexts).Count;
            string text = string.Format(StringTable.ReadString(39047),
                total.Info.CallCount.ToString(StringTable.ReadString(6952)),
                time,
                percent.ToString(StringTable.ReadString(6921)),
                contextCount,
                MainForm.StringResourceOne);
            MessageBox.Show(text, StringTable.ReadString(39170), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void OnToggleOptionThree(object sender, EventArgs e)
        {
            optionThreeMenuItem.Checked = !optionThreeMenuItem.Checked;
            UpdateOptions();
            RefreshView();
        }

        /// <summary>
        /// Expands every selected row together with all of its descendants, stopping early when the
        /// cancelExpand delegate returns true. When more than one row is selected, progress goes to
        /// OnBulkExpandProgress, which is measured against the summed DescendantCount of those
        /// rows. With a single row the default handler stays in place and the counters are not
        /// reset.
        /// </summary>
        private void OnExpandSelectedRows(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    SuspendLayout();
                    if (tree.SelectedRows.Count > 1)
                    {
                        tree.ExpandProgress -= OnTreeExpandProgress;
                        tree.ExpandProgress += OnBulkExpandProgress;
                        expandProgressTotal.DescendantCount = 0u;
                        expandedCount = 0;
                        foreach (Row row in tree.SelectedRows)
                        {
                            CallNode2 node = row.Item as CallNode2;
                            if (node != null)
                            {
                                expandProgressTotal.DescendantCount += node.DescendantCount;
                            }
                        }
                    }
                    foreach (Row row in tree.SelectedRows)
                    {
                        CallNode2 node = row.Item as CallNode2;
                        if (node == null)
                        {
                            continue;
                        }
                        row.ExpandChildren(true);
                        row.Expanded = true;
                        // Convert.ToInt32 throws OverflowException if a DescendantCount exceeds
                        // int.MaxValue; the catch below logs it.
                        expandedCount += Convert.ToInt32(node.DescendantCount);
                        if (cancelExpand != null && cancelExpand(this))
                        {
                            break;
                        }
                    }
                    BusyChanged?.Invoke(this, ProgressEventArgs.Completed);
                    ResumeLayout(true);
                }
                catch (Exception ex)
                {
                    MainForm.LogException(ex);
                    BusyChanged?.Invoke(this, ProgressEventArgs.Completed);
                }
            }
            finally
            {
                // Removing a handler that is not subscribed does nothing, so removing both and
                // adding OnTreeExpandProgress back leaves exactly one subscription, whichever path
                // was taken.
                tree.ExpandProgress -= OnBulkExpandProgress;
                tree.ExpandProgress -= OnTreeExpandProgress;
                tree.ExpandProgress += OnTreeExpandProgress;
            }
        }

        /// <summary>
        /// Collapses each selected row and its descendants; any exception is logged and not
        /// rethrown.
        /// </summary>
        private void OnCollapseSelectedRows(object sender, EventArgs e)
        {
            try
            {
                foreach (Row row in tree.SelectedRows)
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

        private void OnFilterByFunction(object sender, EventArgs e)
        {
            CallNode2 node = tree.SelectedItem as CallNode2;
            if (node != null)
            {
                // The filter pattern starts from the selected node's display name.
                SearchCriteria criteria = new SearchCriteria { Pattern = node.Name };
                bool handled = CanCopy(criteria);
            }
        }

        private void OnRerunSearch(object sender, EventArgs e)
        {
            // These three handlers reuse existing handlers, passing null for the sender and the
            // event args.
            OnSearch(null, null);
        }

        private void OnRefreshSelectedFunction(object sender, EventArgs e)
        {
            OnShowSelectedFunction(null, null);
        }

        private void OnRefreshFunctionList(object sender, EventArgs e)
        {
            OnRefresh(null, null);
        }

        /// <summary>
        /// The primary and secondary column pairs follow their flags. Before a group of columns is
        /// forced off, each column's current Active value is saved into visibleColumns, and when
        /// the group is shown again the saved values are put back. If both flags are true the
        /// primary sort column wins, because it is assigned last; with a compare file loaded the
        /// sort uses ownTimeColumn instead.
        /// </summary>
        internal void ApplyColumnVisibility(bool showPrimary, bool showSecondary)
        {
            primaryColumn.Active = showPrimary;
            primarySortColumn.Active = showPrimary;
            secondaryColumn.Active = showSecondary;
            secondarySortColumn.Active = showSecondary;
            // Without CPU time both CPU columns are hidden; with it only cpuTimeColumn is switched
            // on, and ownCpuTimeColumn keeps its current state.
            if (!CpuTimeSupport.HasCpuTime)
            {
                cpuTimeColumn.Active = false;
                ownCpuTimeColumn.Active = false;
            }
            else
            {
                cpuTimeColumn.Active = true;
            }
            if (!showPrimary)
            {
                SaveColumnState(primaryColumn);
                SaveColumnState(timingColumn1);
                SaveColumnState(timingColumn2);
                SaveColumnState(timingColumn3);
                SaveColumnState(timingColumn4);
                SaveColumnState(timingColumn5);
                SaveColumnState(timingColumn6);
                SaveColumnState(timingColumn7);
                SaveColumnState(timingColumn8);
                SaveColumnState(secondaryColumn);
                timingColumn2.Active = false;
                timingColumn3.Active = false;
                timingColumn4.Active = false;
                timingColumn5.Active = false;
                timingColumn6.Active = false;
                timingColumn7.Active = false;
                timingColumn8.Active = false;
                primaryColumn.Active = false;
                timingColumn1.Active = false;
            }
            else
            {
                RestoreColumnState(timingColumn1);
                RestoreColumnState(timingColumn2);
                RestoreColumnState(timingColumn3);
                RestoreColumnState(timingColumn4);
                RestoreColumnState(timingColumn5);
                RestoreColumnState(timingColumn6);
                RestoreColumnState(timingColumn7);
                RestoreColumnState(timingColumn8);
            }
            if (!showSecondary)
            {
                SaveColumnState(secondaryDetailColumn1);
                SaveColumnState(secondaryDetailColumn2);
                secondaryDetailColumn1.Active = false;
                secondaryDetailColumn2.Active = false;
            }
            else
            {
                RestoreColumnState(secondaryDetailColumn1);
                RestoreColumnState(secondaryDetailColumn2);
            }
            if (showSecondary)
            {
                tree.SortColumn = secondarySortColumn;
            }
            if (showPrimary)
            {
                tree.SortColumn = Program.CompareFile != null ? ownTimeColumn : primarySortColumn;
            }
        }

        private void SaveColumnState(Column column)
        {
            // Keyed by column Name, so saving a column again overwrites its earlier value.
            visibleColumns[column.Name] = column.Active;
        }

        private void RestoreColumnState(Column column)
        {
            // A column that was never saved keeps its current Active state.
            if (visibleColumns.ContainsKey(column.Name))
            {
                column.Active = visibleColumns[column.Name];
            }
        }

        private void OnExcludeFunction(object sender, EventArgs e)
        {
            // With no CallNode2 selected, node is null and is passed on unchanged; the same holds
            // for the callers and callees handlers below.
            CallNode2 node = tree.SelectedItem as CallNode2;
            MainForm.Instance.ExcludeFunction(node);
        }

        private void OnShowCallers(object sender, EventArgs e)
        {
            CallNode2 node = tree.SelectedItem as CallNode2;
            MainForm.Instance.ShowCallers(node);
        }

        private void OnShowCallees(object sender, EventArgs e)
        {
            CallNode2 node = tree.SelectedItem as CallNode2;
            MainForm.Instance.ShowCallees(node);
        }

        private void OnDoubleClickRow(object sender, EventArgs e)
        {
            DispatchRefresh(sender, e);
        }

        private void OnEditFirstCell(object sender, EventArgs e)
        {
            // Activates the name column first so it is shown, then starts editing only if a row is
            // selected.
            nameColumn.Active = true;
            Row row = tree.SelectedRow;
            if (row != null)
            {
                tree.EditFirstCellInFocusRow();
            }
        }

        private void OnEditCellRequested(object sender, EventArgs e)
        {
            OnEditFirstCell(sender, e);
        }

        private void OnEditFunctionName(object sender, EventArgs e)
        {
            CallNode2 node = tree.SelectedItem as CallNode2;
            if (node == null)
            {
                return;
            }
            // Group and root nodes have no rule form; only ordinary function nodes get one.
            if (node.Kind.IsGroupNode || node.Kind.IsRootNode)
            {
                return;
            }
            // The modal form works on a copy made by Clone(false) and set to level 0, so the node
            // in the tree keeps its own level.
            CallNode2 copy = node.Clone(false);
            copy.Level = 0;
            OptimizationRuleForm form = new OptimizationRuleForm(copy, NodeKind);
            form.ShowDialog();
        }

        private void OnHighlightTextChanged(object sender, EventArgs e)
        {
            // The highlight is applied at once, while the refresh is debounced.
            this.tree.HighlightText = methodViewHightlightTextBox.Text;
            
            // Each change stops and disposes the pending timer and starts a new 100 ms one, so the
            // first tick of OnRefreshTimerTick comes only after 100 ms pass with no further
            // change.
            if (refreshTimer != null)
            {
                refreshTimer.Stop();
                refreshTimer.Dispose();
            }
            refreshTimer = new System.Windows.Forms.Timer { Interval = 100 };
            refreshTimer.Tick += OnRefreshTimerTick;
            refreshTimer.Start();
        }
    }
}
