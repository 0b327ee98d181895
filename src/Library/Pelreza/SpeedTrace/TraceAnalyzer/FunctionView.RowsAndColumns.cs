/*
 * Event handlers and helpers for the function call tree, covering selection statistics, expanding
 * and collapsing selected rows, menu commands passed on to other handlers, column visibility with
 * remembered states, filtering delayed until typing pauses, and zoom. Expanding several rows swaps
 * the tree's ExpandProgress handler and sizes the progress from the selected branches. Hiding
 * columns stores each column's Active flag in columnActiveStates so that showing them again brings
 * back the earlier choice. Filter text changes restart a short timer, and the rows are refreshed
 * only when it fires.
 */
using System;
using System.Windows.Forms;
using Localization;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView : DockContent, IAnalysisView, ISearchCaller
    {
        /// <summary>
        /// Folds every selected node into a fresh CallTreeNode with LightMerge, so the calls and
        /// own time shown are sums over the selection. The distinct thread IDs of the selected
        /// nodes give the thread count.
        /// </summary>
        private void ShowSelectionStatistics(object sender, EventArgs e)
        {
            // Only the keys matter here. Several selected nodes from the same thread write the
            // same key, so each thread is counted once.
            HashtableEx<uint, bool> profilers = new HashtableEx<uint, bool>();
            CallTreeNode node = new CallTreeNode();
            foreach (CallTreeNode levelNode in treeView.SelectedItems)
            {
                node.LightMerge(levelNode);
                profilers[levelNode.RawData.ThreadID] = true;
            }
            string sumTime = FormMain.GetTimeSpanValueByTicks(node.RawData.OwnTime_Value, ourClockSpeed, 0d);
            long totalTime = TraceProfilersInfo.InfoMain.TotalRuntime;
            // The 100.0 makes this floating-point division: 250 ticks of own time out of 1000
            // total gives 25.0 rather than a truncated integer.
            double percent = (100.0 * node.RawData.OwnTime_Value) / totalTime;
            int selectedThreads = profilers.Count;
            MessageBox.Show(string.Format(StringPool.GetString(39045), node.RawData.Calls.ToString(StringPool.GetString(7889)), sumTime, percent.ToString(StringPool.GetString(7858)), selectedThreads, FormMain.ClockSumOwnTime), StringPool.GetString(39168), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }



        /// <summary>
        /// Flips the button state first, so UpdateBranchInfos and RefreshSelectionDisplay both see
        /// the new value.
        /// </summary>
        private void OnToggleClicked(object sender, System.EventArgs e)
        {
            expandButton.Checked = !expandButton.Checked; //Invert value
            UpdateBranchInfos();
            RefreshSelectionDisplay();
        }

        /// <summary>
        /// With more than one selected row, progress reporting moves from ShouldShowRowAt to
        /// ShouldShowRow for the whole run. The finally block puts the default handler back even if
        /// expansion throws.
        /// </summary>
        private void ExpandSelectedRows(object sender, EventArgs e)
        {
            try
            {
                SuspendLayout();
                // A single selection keeps the default per-row progress and skips the branch-size
                // total.
                if (treeView.SelectedRows.Count > 1)
                {
                    // Make sure that the progress is not changing during the expand.
                    treeView.ExpandProgress -= ShouldShowRowAt;
                    // We expand multiple rows, so use the progress of FunctionView.
                    treeView.ExpandProgress += ShouldShowRow;

                    // Determine how many entries are about to be expanded.
                    rootNode.NodeEntriesInBranch = 0;
                    expandedCount = 0;

                    foreach (Infralution.Controls.VirtualTree.Row selectedRow in treeView.SelectedRows)
                    {
                        if (selectedRow.Item is CallTreeNode rowNode)
                        {
                            // The root node's counter becomes the total work for the progress
                            // display: selected branches of 40 and 60 entries give 100.
                            rootNode.NodeEntriesInBranch += rowNode.NodeEntriesInBranch;
                        }
                    }
                }

                foreach (Infralution.Controls.VirtualTree.Row selectedRow in treeView.SelectedRows)
                {
                    if (selectedRow.Item is CallTreeNode rowNode)
                    {
                        selectedRow.ExpandChildren(true);
                        selectedRow.Expanded = true;

                        // Adds the branch size after each row, so progress can compare
                        // expandedCount against the total set above.
                        expandedCount += Convert.ToInt32(rowNode.NodeEntriesInBranch);

                        // Stop expanding if the progress form was canceled.
                        if (cancelCheck != null && cancelCheck(this))
                        {
                            // Rows after a cancellation stay collapsed. Rows already expanded stay
                            // expanded.
                            break;
                        }
                    }
                }

                // Reports completion on cancel as well as on success, so any progress display can
                // close.
                progressHandler?.Invoke(this, ProgressInfo.Complete);

                ResumeLayout();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
                progressHandler?.Invoke(this, ProgressInfo.Complete);
            }
            finally
            {
                // Removing both handlers before adding ShouldShowRowAt leaves it subscribed
                // exactly once, whichever branch ran. Removing a delegate that is not subscribed
                // does nothing.
                treeView.ExpandProgress -= ShouldShowRow;
                treeView.ExpandProgress -= ShouldShowRowAt;
                treeView.ExpandProgress += ShouldShowRowAt;
            }
        }

        /// <summary>
        /// Collapses each selected row's descendants as well as the row itself. Any exception goes
        /// to the shared handler instead of propagating out of the event.
        /// </summary>
        private void CollapseSelectedRows(object sender, EventArgs e)
        {
            try
            {
                foreach (Infralution.Controls.VirtualTree.Row selectedRow in treeView.SelectedRows)
                {
                    selectedRow.CollapseChildren(true);
                    selectedRow.Expanded = false;
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        private void SearchSelectedName(object sender, EventArgs e)
        {
            // Does nothing unless the selected item is a CallTreeNode.
            if (!(treeView.SelectedItem is CallTreeNode func)) return;

            SearchEventArgs searcharg = new SearchEventArgs
            {
                _searchstring = func.Name
            };

            // Runs a find-all using the selected function's name as the search string.
            bool searchVal = FindAll(searcharg);
        }

        private void OnSearchMenuClicked(object sender, EventArgs e)
        {
            // Passes nulls for sender and arguments, so OnShowCallerCallee must not depend on
            // them.
            OnShowCallerCallee(null, null);
        }

        private void OnFindMenuClicked(object sender, EventArgs e)
        {
            OnShowAllCallstackClicked(null, null);
        }

        private void OnSearchCommand(object sender, EventArgs e)
        {
            ShowCallHistoryForSelection(null, null);
        }


        /// <summary>
        /// The first flag drives the call count, call time and timing-detail columns. The second
        /// drives the callee, module and extra CPU columns. If both flags are true, the second sort
        /// assignment runs last and wins.
        /// </summary>
        internal void ApplyColumnVisibility(bool showexacttimes, bool showmultiproftime)
        {
            callCountColumn.Active = showexacttimes;
            callTimeColumn.Active = showexacttimes;
            calleesColumn.Active = showmultiproftime;
            moduleColumn.Active = showmultiproftime;
            // Without CPU data both CPU columns are forced off. With it, only cpuTimeColumn is
            // forced on, and cpuPercentColumn keeps its current state.
            if (!TraceProcessor.HasCpuTime)
            {
                cpuTimeColumn.Active = false;
                cpuPercentColumn.Active = false;
            }
            else
            {
                cpuTimeColumn.Active = true;
            }

            if (!showexacttimes)
            {
                // Each state is saved before the column is deactivated below. Saving afterwards
                // would record false and lose the earlier choice.
                SaveColumnState(callCountColumn);
                SaveColumnState(endTimeColumn);
                SaveColumnState(exceptionColumn);
                SaveColumnState(averageColumn);
                SaveColumnState(stdDevColumn);
                SaveColumnState(inclusiveColumn);
                SaveColumnState(maxTimeColumn);
                SaveColumnState(cpuColumn);
                SaveColumnState(descendantsColumn);
                SaveColumnState(calleesColumn);
                exceptionColumn.Active = false;
                averageColumn.Active = false;
                stdDevColumn.Active = false;
                inclusiveColumn.Active = false;
                maxTimeColumn.Active = false;
                cpuColumn.Active = false;
                descendantsColumn.Active = false;
                callCountColumn.Active = false;
                endTimeColumn.Active = false;
            }
            else
            {
                // Columns that were never saved keep whatever Active value they have now.
                RestoreColumnState(endTimeColumn);
                RestoreColumnState(exceptionColumn);
                RestoreColumnState(averageColumn);
                RestoreColumnState(stdDevColumn);
                RestoreColumnState(inclusiveColumn);
                RestoreColumnState(maxTimeColumn);
                RestoreColumnState(cpuColumn);
                RestoreColumnState(descendantsColumn);
            }

            if (!showmultiproftime)
            {
                SaveColumnState(cpuExtraColumn);
                SaveColumnState(cpuCallsColumn);
                cpuExtraColumn.Active = false;
                cpuCallsColumn.Active = false;
            }
            else
            {
                RestoreColumnState(cpuExtraColumn);
                RestoreColumnState(cpuCallsColumn);
            }

            if (showmultiproftime)
            {
                // Module order is applied only when the second flag is set. Otherwise the current
                // sort column is left alone.
                treeView.SortColumn = moduleColumn;
            }

            if (showexacttimes)
            {
                // When a reference trace is loaded for comparison, sorting uses the comparison
                // column instead of call time.
                treeView.SortColumn = MainClass.CompareToReference != null ? compareColumn : callTimeColumn;
            }
        }

        private void SaveColumnState(Infralution.Controls.VirtualTree.Column colTobeVisuable)
        {
            // States are keyed by column name, and a later save overwrites an earlier one.
            columnActiveStates[colTobeVisuable.Name] = colTobeVisuable.Active;
        }

        private void RestoreColumnState(Infralution.Controls.VirtualTree.Column colTobeVisuable)
        {
            // The lookup guard means restoring a column that was never saved leaves it unchanged
            // instead of throwing.
            if (columnActiveStates.ContainsKey(colTobeVisuable.Name))
            {
                colTobeVisuable.Active = columnActiveStates[colTobeVisuable.Name];
            }
        }

        private void ShowSelectedNodeDetails(object sender, EventArgs e)
        {
            // The as-cast yields null when the selection is not a CallTreeNode, and null is passed
            // straight to GoToTimeLineTreeNode.
            CallTreeNode selectedNode = treeView.SelectedItem as CallTreeNode;
            FormMain.Instance.GoToTimeLineTreeNode(selectedNode);
        }

        private void ShowSelectedNodeTimeline(object sender, EventArgs e)
        {
            CallTreeNode selectedNode = treeView.SelectedItem as CallTreeNode;
            // Hands the selected node, possibly null, to ShowSummaryViewByThread.
            FormMain.Instance.ShowSummaryViewByThread(selectedNode);
        }

        private void ShowSelectedNodeStatistics(object sender, EventArgs e)
        {
            CallTreeNode selectedNode = treeView.SelectedItem as CallTreeNode;
            // Hands the selected node, possibly null, to FindInCallTreeByThread.
            FormMain.Instance.FindInCallTreeByThread(selectedNode);
        }

        private void OnExpandAllClicked(object sender, EventArgs e)
        {
            // Passes the original sender and arguments on to OnRefreshRequested.
            OnRefreshRequested(sender, e);
        }

        private void BeginEditFocusedRow(object sender, EventArgs e)
        {
            // The comment column is activated even when no row is selected, before the early
            // return.
            commentColumn.Active = true;

            if (treeView.SelectedRow == null)
            {
                return;
            }

            treeView.EditFirstCellInFocusRow();
        }

        private void OnBeginEditClicked(object sender, EventArgs e)
        {
            BeginEditFocusedRow(sender, e);
        }

        private void SimulateOptimizationForNode(object sender, EventArgs e)
        {
            CallTreeNode selectedNode = treeView.SelectedItem as CallTreeNode;
            if (selectedNode == null)
            {
                return;
            }

            // Group and special nodes are ignored.
            if (selectedNode.FunctionInfo.IsGroupNode || selectedNode.FunctionInfo.IsSpecial)
                return;

            // The simulation dialog gets a clone with ID reset to 0, not the node shown in the
            // tree.
            CallTreeNode merge = selectedNode.Clone(false);
            merge.ID = 0;

            SimulateMethodOptimization f = new SimulateMethodOptimization(merge, analyzedData);
            f.ShowDialog();
        }

        private void OnSearchTextChanged(object sender, EventArgs e)
        {
            // The highlight updates on every keystroke, while the more expensive row refresh is
            // delayed.
            treeView.HighlightText = filterTextBox.Text;
            if (refreshTimer != null)
            {
                // Disposing the previous timer keeps only one pending Tick handler. Typing "abc"
                // quickly therefore refreshes once, 100 ms after the last key.
                refreshTimer.Stop();
                refreshTimer.Dispose();
            }

            refreshTimer = new Timer {Interval = 100};
            refreshTimer.Tick += OnSearchTimerTick;
            refreshTimer.Start();
        }

        private void OnSearchTimerTick(object sender, EventArgs e)
        {
            // Stopping the timer makes each pause in typing trigger a single refresh.
            refreshTimer.Stop();
            RefreshRows(null, null);
        }

        private void RefreshRows(object sender, EventArgs e)
        {
            try
            {
                Utility.BeginWait(this);
                // A null sender means a filter refresh from the timer. It then updates row data
                // only when collapseButton is checked, and otherwise rebuilds rows. Any other
                // caller always rebuilds rows.
                if (sender == null)
                {
                    if (collapseButton.Checked)
                    {
                        treeView.UpdateRowData();
                    }
                    else
                    {
                        treeView.UpdateRows();
                    }
                }
                else
                {
                    treeView.UpdateRows();
                }
            }
            finally
            {
                // EndWait is in finally so the wait state set by BeginWait is always cleared.
                Utility.EndWait(this);
            }
        }

        internal void SetZoomScale(double direction)
        {
            // The same factor goes to both the main tree and the callstack filter tree so they
            // stay at matching zoom.
            treeView.ScaleTree((float)direction);
            callstackFilter.ScaleTree((float) direction);
        }

    }
}
