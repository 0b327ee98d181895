/*
 * Handles the commands of the caller/callee panel: opening source for the selected frame or call
 * stack, adding include or exclude filter entries, toggling hidden and sort options, opening
 * dialogs, and resetting the view. Most handlers first check which tree is active (activeTree or
 * activeSource), then read selectedNode, whose Target is the function being examined; nodeList is
 * used in its place when it is set. Call-stack text is built by BuildCallStackText, which walks a
 * row's parent chain, and goes either to MainForm's source loader or to the rule dialog. Filter
 * changes go through filterState inside a BeginUpdate/EndUpdate bracket. CleanUp clears the shared
 * fields and gives every tree an empty data source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallerCalleeView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Chooses what to load from the active tree and its selection. Any exception is swallowed,
        /// so a failing lookup leaves the command with no effect.
        /// </summary>
        private void OpenSelectedCallStack(object s, EventArgs e)
        {
            try
            {
                // The bookmarkEnd tree loads only the selected target, or the whole nodeList when
                // one is set.
                if (activeTree == bookmarkEnd)
                {
                    if (nodeList == null)
                    {
                        MainForm.Instance.LoadSource(selectedNode.Target, true);
                    }
                    else
                        MainForm.Instance.LoadSource(nodeList);
                }
                else
                {
                    // With no selection, this falls back to the selected node's target and stops
                    // there.
                    if (activeTree.SelectedItem == null)
                    {
                        MainForm.Instance.LoadSource(selectedNode.Target, true);
                        return;
                    }

                    if ((object)activeTree == calleeTree)
                    {
                        CallStatistics selectedStackframe = GetSelectedFunction();
                        bool loaded = false;

                        // A call-stack string is only built for rows below the top level whose
                        // function has children. For example, a level-2 row gives the header text,
                        // then one entry for each CallNode2 row from that row up to level 0, then
                        // the target's name.
                        if (calleeTree.SelectedRow.Level > 0)
                        {
                            if (selectedStackframe.Children != null && selectedStackframe.Children.Count > 0)
                            {
                                StringBuilder builder = BuildCallStackText(calleeTree.SelectedRow);
                                builder.Append(selectedNode.Target.Name);
                                MainForm.Instance.LoadSource(builder.ToString());
                                loaded = true;
                            }
                        }

                        // Top-level rows, and rows without children, load the function paired with
                        // either the target or nodeList.
                        if (!loaded)
                        {
                            if (nodeList == null)
                            {
                                if (selectedStackframe != null)
                                    MainForm.Instance.LoadSource(selectedStackframe, selectedNode.Target);
                            }
                            else
                                MainForm.Instance.LoadSource(selectedStackframe, nodeList);
                        }
                    }
                    else
                    {
                        // In the caller tree, only a CallNode2 selection is loaded; any other item
                        // does nothing.
                        CallNode2 node = callerTree.SelectedItem as CallNode2;

                        if (node != null)
                        {
                            if (nodeList == null)
                                MainForm.Instance.LoadSource(selectedNode.Target, node);
                            else
                                MainForm.Instance.LoadSource(nodeList, node);
                        }
                    }
                }
            }
            catch
            {
                // ignored.
            }
        }

        /// <summary>
        /// The result always starts with a fixed header, even when row is null. Entries are
        /// appended while climbing ParentRow, so the selected row comes first and the root comes
        /// last. The walk stops at the first row whose Item is not a CallNode2.
        /// </summary>
        private StringBuilder BuildCallStackText(Row row)
        {
            StringBuilder builder = new StringBuilder(StringTable.ReadString(19328));

            if (row == null)
                return builder;

            while (row != null)
            {
                if (!(row.Item is CallNode2 node))
                    break;

                builder.Append(StringTable.ReadString(57763) + node.FullName + StringTable.ReadString(34812));
                row = row.ParentRow;
            }

            return builder;
        }

        public void ExcludeSelected(object sender, EventArgs e)
        {
            UpdateFilterForSelection(false);
        }

        public void IncludeSelected(object sender, EventArgs e)
        {
            UpdateFilterForSelection(true);
        }

        /// <summary>
        /// Each selected item is resolved to its function, and the function's display name is added
        /// with the include flag. Items in bookmarkEnd, and items that do not resolve, are skipped.
        /// The finally block closes the update bracket even if adding an entry throws.
        /// </summary>
        private void UpdateFilterForSelection(bool include)
        {
            filterState.BeginUpdate();
            try
            {
                foreach (object currentObj in activeTree.SelectedItems)
                {
                    if (activeTree != bookmarkEnd)
                    {
                        CallStatistics selectedStackframe = ResolveFunction(currentObj);

                        if (selectedStackframe != null)
                        {
                            string signatureName = TraceSession2.Clock.ProfileLookup.FormatDisplayName(selectedStackframe.FunctionId);

                            filterState.AddEntry(signatureName, include);
                        }
                    }
                }
            }
            finally
            {
                filterState.EndUpdate();
            }
        }

        /// <summary>
        /// The entries passed in come first, followed by the view's own filter entries. Both are
        /// copied into a new list, so neither source list is changed.
        /// </summary>
        internal void ApplyProfileFilters(List<ProfileFilterEntry> entries)
        {
            List<ProfileFilterEntry> allEntries = new List<ProfileFilterEntry>();
            allEntries.AddRange(entries);
            allEntries.AddRange(filterState.Entries);
            ApplyFilter(allEntries, false);
        }

        /// <summary>
        /// The hide flag is set to the inverse of the button, so a checked button shows filtered
        /// entries. The current selection is then rebuilt by its owner and function ids. Failures
        /// are swallowed.
        /// </summary>
        private void ToggleShowHidden(object sender, EventArgs e)
        {
            try
            {
                calleesButton.Checked = !calleesButton.Checked;
                CallTreeModel2.HideFiltered = !calleesButton.Checked;

                if (selectedNode != null)
                {
                    UpdateCallerCallee(selectedNode.Target.Info.OwnerId, selectedNode.Target.Info.FunctionId);
                }
            }
            catch
            {
                // ignored.
            }
        }

        /// <summary>
        /// When the caller tree has focus, its selection is used. Otherwise the selected node's
        /// BaseNode is used, which is null when nothing is selected.
        /// </summary>
        private void ShowFocusedItem(object sender, EventArgs e)
        {
            if (callerTree.Focused)
            {
                CallNode2 item = callerTree.SelectedItem as CallNode2;
                ShowCallTreeFor(item);
            }
            else
            {
                CallNode2 item = selectedNode?.BaseNode;
                ShowCallTreeFor(item);
            }
        }

        /// <summary>
        /// If the view is not activated, the source view is activated and nothing else happens.
        /// Otherwise every non-reference descendant of the node is collected, but not the node
        /// itself. The list is sorted with callTreeOptions and handed to the host as an ArrayList.
        /// </summary>
        public void ShowCallTreeFor(CallNode2 stackFrameNode)
        {
            if (!IsActivated)
            {
                MainForm.Instance.SourceView.Activate();
                return;
            }

            if (stackFrameNode == null)
                return;

            List<CallNode2> callstack_Nodes = new List<CallNode2>();
            CollectDescendants(stackFrameNode, ref callstack_Nodes);

            callstack_Nodes = CallTreeView.SortNodes(callstack_Nodes, callTreeOptions);

            Program.Host.ShowCallerCalleeResults(new ArrayList(callstack_Nodes));
        }

        /// <summary>
        /// Depth-first and pre-order. Reference nodes are left out, but their children are still
        /// visited. For example, if A has children B (a reference) and C, and B has child D, the
        /// list becomes [D, C].
        /// </summary>
        private static void CollectDescendants(CallNode2 childNode,
            ref List<CallNode2> selection)
        {
            if (childNode == null)
            {
                return;
            }

            foreach (CallNode2 nextChild in childNode.Children)
            {
                if (!nextChild.IsReference)
                {
                    selection.Add(nextChild);
                }

                CollectDescendants(nextChild, ref selection);
            }
        }

        /// <summary>
        /// Forwards to another handler with a null sender and null arguments, like the next three
        /// handlers.
        /// </summary>
        private void HandleRefreshClick(object sender, EventArgs e)
        {
            OnNavigateToSourceClicked(null, null);
        }

        private void HandleExportClick(object sender, EventArgs e)
        {
            OnRefreshClicked(null, null);
        }

        private void HandleCopyClick(object sender, EventArgs e)
        {
            CopySelection(null, null);
        }

        private void HandleFocusedChanged(object sender, EventArgs e)
        {
            ShowFocusedItem(null, null);
        }

        /// <summary>
        /// Does nothing without a selected node. If either toggle is checked afterwards, the callee
        /// tree is sorted by call time. Both trees are rebuilt with the current state of both
        /// toggles and then redrawn.
        /// </summary>
        private void SortByTimeClicked(object sender, EventArgs e)
        {
            CallNode node = selectedNode;
            if (node == null)
                return;

            callersButton.Checked = !callersButton.Checked;

            if (callersButton.Checked || calleesButton2.Checked)
            {
                calleeTree.SortColumn = callTimeColumn;
            }
            calleeTreeBuilder.Rebuild(auxiliaryTarget, false, callersButton.Checked, calleesButton2.Checked);
            calleeIcon.Rebuild(node.BaseNode, false, callersButton.Checked, calleesButton2.Checked);
            calleeTree.UpdateRows();
            callerTree.UpdateRows();
        }

        /// <summary>
        /// Mirrors SortByTimeClicked for the other toggle. Both handlers pass both flags, so each
        /// rebuild reflects the combined state.
        /// </summary>
        private void SortByCountClicked(object sender, EventArgs e)
        {
            CallNode node = selectedNode;
            if (node == null)
                return;

            calleesButton2.Checked = !calleesButton2.Checked;

            if (callersButton.Checked || calleesButton2.Checked)
            {
                calleeTree.SortColumn = callTimeColumn;
            }
            calleeTreeBuilder.Rebuild(auxiliaryTarget, false, callersButton.Checked, calleesButton2.Checked);
            calleeIcon.Rebuild(node.BaseNode, false, callersButton.Checked, calleesButton2.Checked);
            calleeTree.UpdateRows();
            callerTree.UpdateRows();
        }

        private void PinItem(object sender, EventArgs e)
        {
            MainForm.Instance.Pin(ActiveItem);
        }

        private void UnpinItem(object sender, EventArgs e)
        {
            MainForm.Instance.Unpin(ActiveItem);
        }

        /// <summary>
        /// The range 0 to double.MaxValue covers every non-negative duration.
        /// </summary>
        private void FilterByDuration(object sender, EventArgs e)
        {
            MainForm.Instance.FilterByDuration(ActiveItem, 0d, double.MaxValue);
        }

        private void HandleFilterChanged(object sender, EventArgs args)
        {
            OnSelectionSourceChanged(sender, args);
        }

        /// <summary>
        /// Does nothing without a target. The dialog receives a clone with its Level set to 0, so
        /// the live node is not handed to the dialog.
        /// </summary>
        private void ShowCallStackDialog(object sender, EventArgs e)
        {
            CallNode2 target = selectedNode?.Target;
            if (target == null)
                return;

            CallNode2 targetCopy = target.Clone(false);
            targetCopy.Level = 0;

            OptimizationRuleForm ruleForm = new OptimizationRuleForm(targetCopy, traceSession);

            if (activeSource == calleeTree)
            {
                // A top-level callee row gives the header, the function's display name formatted
                // with the hint and warning flags, a separator and the target's name. Deeper rows
                // reuse the parent-chain text.
                if (calleeTree.SelectedRow.Level == 0)
                {
                    CallStatistics selectedStackFramelnformation = GetSelectedFunction();
                    string signatureName = TraceSession2.Clock.ProfileLookup.FormatDisplayName(selectedStackFramelnformation.FunctionId, MainForm.ShowHints, MainForm.SkipWarnings);
                    ruleForm.PreSelectedCallStack = StringTable.ReadString(34807) + signatureName + StringTable.ReadString(34812) + target.Name;
                }
                else
                {
                    StringBuilder builder = BuildCallStackText(calleeTree.SelectedRow);
                    builder.Append(selectedNode.Target.Name);
                    ruleForm.PreSelectedCallStack = builder.ToString();
                }
            }
            else if (activeSource == callerTree)
            {
                // For the caller tree, the prefill is the header, the target's name and the
                // caller's name. With no CallNode2 selected, nothing is prefilled.
                CallNode2 callerNode = callerTree.SelectedItem as CallNode2;
                if (callerNode != null)
                {
                    ruleForm.PreSelectedCallStack = StringTable.ReadString(19328) + target.Name + callerNode.Name;
                }
            }

            DialogResult callGraphResult = ruleForm.ShowDialog();
            // On OK, the six Method* columns are shown and eight other columns are hidden. The
            // trace result is applied whether or not the dialog returned OK.
            if (callGraphResult == DialogResult.OK)
            {
                MethodTimeColumn.Active = true;
                MethodPercentColumn.Active = true;
                MethodTimeTotalColumn.Active = true;
                MethodPercentSubColumn.Active = true;
                MethodTimeSubColumn.Active = true;
                MethodPercentTotalColumn.Active = true;
                endColumn2.Active = false;
                processIdColumn.Active = false;
                durationColumn.Active = false;
                frameRateColumn.Active = false;
                cpuLoadColumn.Active = false;
                cpuTimeColumn.Active = false;
                percentColumn.Active = false;
                colorColumn.Active = false;
            }

            MainForm.ApplyTraceResult(traceSession);
        }

        /// <summary>
        /// Opens a modal search form over the caller tree's selected node. A selection that is not
        /// a CallNode2 is ignored.
        /// </summary>
        private void ShowItemDetails(object sender, EventArgs e)
        {
            CallNode2 item = callerTree.SelectedItem as CallNode2;
            if (item == null)
                return;

            TreeSearchForm searchForm = new TreeSearchForm();
            searchForm.SetDataSource(item);
            searchForm.ShowDialog();
        }

        /// <summary>
        /// The same zoom, narrowed from double to float, is applied to both trees and the filter
        /// state.
        /// </summary>
        internal void SetTreeScale(double newValue)
        {
            calleeTree.SetZoom((float)newValue);
            callerTree.SetZoom((float)newValue);
            filterState.SetZoom((float)newValue);
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
            // Both name columns always share one auto-size policy.
            calleeNameColumn.AutoSizePolicy = callerNameColumn.AutoSizePolicy = policy;
        }

        /// <summary>
        /// Drops the session selection, the caller table and the selected node, and replaces the
        /// models with fresh instances.
        /// </summary>
        public void CleanUp(bool all)
        {
            if (traceSession != null)
                traceSession.Selection = null;

            callerTable = null;
            selectedNode = null;

            callerModel = new CallerModel();
            calleeModel = new CalleeModel();
            callTreeModel = new NodeComparer();

            // Empty ArrayLists followed by UpdateRows leave all three trees showing no rows.
            bookmarkEnd.DataSource = new ArrayList();
            calleeTree.DataSource = new ArrayList();
            callerTree.DataSource = new ArrayList();

            filterState.Entries = new List<ProfileFilterEntry>();

            bookmarkEnd.UpdateRows();
            calleeTree.UpdateRows();
            callerTree.UpdateRows();

            // With activeSource cleared, later handlers that compare it against the trees match
            // neither one.
            activeSource = null;
        }
    }
}
