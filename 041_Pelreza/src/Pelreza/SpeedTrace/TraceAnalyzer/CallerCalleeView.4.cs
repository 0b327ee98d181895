/*
 * Fills the caller/callee panes for a selected call-tree root or for a list of summary entries.
 * UpdateCallerCallee either sends a group mark's entries to LoadNodes or builds one tree directly.
 * LoadNodes builds a full tree with BuildTree, copies the included entries into a fresh
 * CallTreeModel2, sets group totals with ApplyTotals and finishes in ApplyCalculation. Both build
 * paths pick the WT roots when the id is 0 and the CT roots otherwise. On OutOfMemoryException
 * they retry once in reversed mode. The static CallTreeModel2.ReverseAggregatedChildren flag,
 * nodeList, currentNodeId and selectedNode are shared state that these steps read and overwrite in
 * turn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallerCalleeView : DockContent, ITraceView, IContextMenuHandler
    {
        #region ITraceView Members
        /// <summary>
        /// Rebuilds the view for one root index. An id of 0 selects the WT root set and builds with
        /// a process id; any other id selects the CT root set and builds with a thread id.
        /// </summary>
        public void UpdateCallerCallee(uint threadIdOrProcessId, uint callTreeRoot)
        {
            if (BlockCallerCalleeCalculation)
            {
                return;
            }

            // uint.MaxValue marks "no root", so the current view is left as it is.
            if (callTreeRoot == uint.MaxValue)
            {
                return;
            }

            // Dropping the previous group list means a single-root view is not treated as a group
            // entry list afterwards.
            nodeList = null;

            callerModeButton.Enabled = true;
            callerModeButton.Checked = false;
            callersButton.Checked = false;
            calleesButton2.Checked = false;

            // The flat-children setting is applied inverted, so ReverseAggregatedChildren on the
            // next line ends up equal to that setting.
            calleesButton.Checked = !SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenFlat;
            CallTreeModel2.ReverseAggregatedChildren    = !calleesButton.Checked;
            calleesButton.Enabled = true;

            FunctionDescriptor userMark = TraceSession2.Clock.ProfileLookup.GetUserMark(callTreeRoot);
            // A group mark has no single tree of its own, so its entries are gathered and handled
            // as a list by LoadNodes, which then sets the buttons again.
            if (userMark.IsGroupNode == true)
            {
                List<CallNode2> plSummaryItems = FindEntries(userMark, threadIdOrProcessId);
                this.LoadNodes(plSummaryItems, threadIdOrProcessId, callTreeRoot);
            }
            else
            {
                if (threadIdOrProcessId == 0)
                {
                    if (traceSession.m_tpCallTreeRootsWT == null)
                    {
                        return;
                    }
                }
                else
                {
                    if (traceSession.m_tpCallTreeRootsCT == null)
                    {
                        return;
                    }
                }

                // The tree stays null if both build attempts fail; warningTagMissing records that
                // the fallback build was used.
                CallTreeModel2 rootCallTreeNode = null;
                bool warningTagMissing = false;
                try
                {
                    if (threadIdOrProcessId == 0)
                    {
                        int processId = 0;
                        rootCallTreeNode = traceSession.m_tpCallTreeRootsWT.GetCallTreeFromCalleeTree(ref processId, true, true, callTreeRoot);
                    }
                    else
                    {
                        int threadId = 0;
                        rootCallTreeNode = traceSession.m_tpCallTreeRootsCT.GetCallTreeFromCalleeTree(ref threadId, false, true, callTreeRoot);
                    }
                }
                catch (OutOfMemoryException)
                {
                    try
                    {
                        ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);

                        // Fallback sequence: if the first build ran out of memory in callee mode,
                        // the user is warned and the flag is switched to reversed. The build is
                        // then retried with the third argument false. If the flag was already
                        // reversed, no retry is possible.
                        if (!CallTreeModel2.ReverseAggregatedChildren)
                        {
                            MessageBox.Show(this, StringTable.ReadString(57026),
                                StringTable.ReadString(57182), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            CallTreeModel2.ReverseAggregatedChildren = true;
                        }
                        else
                        {
                            // The rethrow goes to the inner OutOfMemoryException handler below,
                            // which shows the second warning and leaves the tree null.
                            throw;
                        }

                        if (threadIdOrProcessId == 0)
                        {
                            int processId = 0;
                            rootCallTreeNode = traceSession.m_tpCallTreeRootsWT.GetCallTreeFromCalleeTree(ref processId, true, false, callTreeRoot);
                        }
                        else
                        {
                            int threadId = 0;
                            rootCallTreeNode = traceSession.m_tpCallTreeRootsCT.GetCallTreeFromCalleeTree(ref threadId, false, false, callTreeRoot);
                        }
                        // This is reached only after the reduced retry succeeds. It makes
                        // ApplyCalculation call ToggleShowHidden instead of selecting a node.
                        warningTagMissing = true;
                    }
                    catch (OutOfMemoryException)
                    {
                        ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);

                        DialogResult result = MessageService.WarningMessageBox(StringTable.ReadString(57251),
                            StringTable.ReadString(57314));
                    }
                    catch (Exception ex)
                    {
                        ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);
                        DialogResult result = MessageService.WarningMessageBox(StringTable.ReadString(57379),
                            StringTable.ReadString(57314));
                    }
                }
                catch (Exception ex)
                {
                    // Any other build failure only ends progress and shows a warning.
                    // ApplyCalculation below still runs with a null tree.
                    ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);
                    DialogResult result = MessageService.WarningMessageBox(StringTable.ReadString(57379),
                        StringTable.ReadString(57314));
                }
                ApplyCalculation(threadIdOrProcessId, callTreeRoot, warningTagMissing, rootCallTreeNode);
            }
        }
        #endregion

        /// <summary>
        /// Applies a built tree to the panes. It finds the node for (id, root index), switches
        /// currentNodeId and rebuilds when that node's thread differs, stores the selection and
        /// refreshes. It then either shows the node's call tree or clears the host results.
        /// Exceptions from the body are swallowed by the empty catch at the end.
        /// </summary>
        private void ApplyCalculation(uint threadIdOrProcessId, uint callTreeRootIndex, bool warningTagMissing, CallTreeModel2 rootCallTreeNode)
        {
            try
            {
                if (!warningTagMissing)
                {
                    // The flag is reset from the button here because the OutOfMemory fallback may
                    // have changed it during the build.
                    CallTreeModel2.ReverseAggregatedChildren = !calleesButton.Checked;
                    CallNode selected = rootCallTreeNode[new NodeKey(threadIdOrProcessId, callTreeRootIndex)];
                    if (selected != null)
                    {
                        try
                        {
                            // Convert.ToInt32 throws OverflowException for a thread id above
                            // int.MaxValue. The handler below logs that exception and leaves
                            // selectedNode unchanged.
                            int selectedThreadId = Convert.ToInt32(selected.SourceNode.Statistics.ThreadId);
                            // RebuildView(false) runs only when the thread changes. Selecting
                            // another node on the same thread only needs RefreshView.
                            if (selectedThreadId != currentNodeId)
                            {
                                currentNodeId = Convert.ToUInt32(selected.SourceNode.Statistics.ThreadId);
                                RebuildView(false);
                            }
                            selectedNode = selected;
                            RefreshView();
                        }
                        catch (Exception ex)
                        {
                            MainForm.LogException(ex);
                        }
                    }

                    // In callee mode the selected node's call tree is shown. In reversed mode,
                    // which LoadNodes always forces, the host results are cleared with null.
                    if (!CallTreeModel2.ReverseAggregatedChildren)
                    {
                        if (selected != null)
                        {
                            ShowCallTreeFor(selected.CallTreeNode);
                        }
                    }
                    else
                    {
                        Program.Host.ShowCallerCalleeResults(null);
                    }
                }
                else
                {
                    // After the reduced fallback build, this toggle is called in place of
                    // selecting a node.
                    ToggleShowHidden(null, null);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Loads entries with id 0 and root index 0, so the WT root set is used and currentNodeId
        /// becomes 0.
        /// </summary>
        internal void LoadNodes(
            List<CallNode2> plSummaryItems)
        {
            LoadNodes(plSummaryItems, 0, 0);
        }

        /// <summary>
        /// Loads a list of entries, such as the ones belonging to a group mark. This forces caller
        /// mode with the callee toggle disabled and sorts both trees in descending order. The early
        /// returns for a missing call tree leave nodeList and currentNodeId unchanged.
        /// </summary>
        internal void LoadNodes(
            List<CallNode2> plSummaryItems, uint threadIdOrProcessId, uint callTreeRootIndex)
        {
            // Forces caller mode and locks the callee toggle off, so ApplyCalculation later
            // computes ReverseAggregatedChildren as true.
            callersButton.Checked = true;
            calleesButton.Enabled = false;
            calleesButton.Checked = false;
            CallTreeModel2.ReverseAggregatedChildren    = true;

            ((VirtualTree)callerTree).SortColumn = averageColumn;
            ((VirtualTree)callerTree).SortColumn.SortDirection = ListSortDirection.Descending;
            ((VirtualTree)calleeTree).SortColumn          = callTimeColumn;
            ((VirtualTree)calleeTree).SortColumn.SortDirection = ((VirtualTree)callerTree).SortColumn.SortDirection;

            // These guards return before nodeList and currentNodeId change, but after the buttons
            // and sort columns have already been set.
            if (threadIdOrProcessId == 0)
            {
                if (traceSession.m_tpCallTreeRootsWT == null)
                { 
                    return;
                }
            }
            else
            {
                if (traceSession.m_tpCallTreeRootsCT == null)
                {
                    return;
                }
            }

            // currentNodeId must be assigned before BuildTree, which reads it to choose between
            // the WT and CT root sets.
            nodeList = plSummaryItems;
            currentNodeId = threadIdOrProcessId;

            bool warningTagMissing = false;
            // A null result means both build attempts failed and a warning was already shown, so
            // nothing else is changed.
            CallTreeModel2 fullTree = BuildTree(plSummaryItems, ref warningTagMissing);
            if (fullTree == null)
            {
                return;
            }
            // Node updates stay off while the result tree is filled and are turned back on after
            // ApplyCalculation. The early return above happens before they are turned off.
            CallNode2.UpdatesEnabled = false;

            ProgressEventArgs progress = new ProgressEventArgs
            {
                Message = string.Format(StringTable.ReadString(57460), plSummaryItems.Count)
            };
            ProgressChanged?.Invoke(this, progress);

            int nCallTreeNodes = plSummaryItems.Count;
            int iCallTreeNode = 0;
            // Reports roughly every hundredth node. For example, 250 entries give a step of 2,
            // while 50 entries give 50 / 100 = 0, raised to 1 so the modulo below never divides by
            // zero.
            int progressStep = Math.Max(1, plSummaryItems.Count / 100);

            CallTreeModel2 resultTree = new CallTreeModel2();
            foreach (CallNode2 item in plSummaryItems)
            {
                // Each entry is looked up in the full tree by its (thread id, function id) key.
                // Entries missing from that tree, or not included, are skipped and do not advance
                // the counter.
                NodeKey key = new NodeKey(item.Statistics.ThreadId, item.Statistics.FunctionId);
                CallNode callNode = fullTree[key];
                if (callNode == null)
                {
                    continue;
                }
                if (!item.IsIncluded)
                {
                    continue;
                }

                resultTree.AddNode(callNode, threadIdOrProcessId, callTreeRootIndex);
                iCallTreeNode++;
                if (iCallTreeNode % progressStep == 0)
                {
                    double fraction = (double)iCallTreeNode / (double)nCallTreeNodes;
                    if (ProgressChanged != null)
                    {
                        progress.Progress = fraction;
                        ProgressChanged(this, progress);
                    }
                    // Cancelling only stops the copying loop. Totals and ApplyCalculation still
                    // run on the nodes copied so far.
                    if (CancelRequested != null && CancelRequested(this))
                    {
                        break;
                    }
                }
            }

            // Totals are computed from the entry list, not from the copied nodes, so they do not
            // depend on how far the loop got.
            ApplyTotals(plSummaryItems, resultTree, threadIdOrProcessId, callTreeRootIndex);
            ApplyCalculation(threadIdOrProcessId, callTreeRootIndex, warningTagMissing, resultTree);
            CallNode2.UpdatesEnabled = true;
            ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);
        }

        /// <summary>
        /// Builds the group's total statistics. It collects the function ids of included entries,
        /// finds the topmost WT nodes with those ids, and adds the statistics of the included ones.
        /// It then subtracts the durations that SumTotals gathered from excluded or recursive
        /// nodes. For example, an added total of 100 with 40 gathered gives a TotalDuration of 60.
        /// </summary>
        private void ApplyTotals(List<CallNode2> plSummaryItems, CallTreeModel2 callTreeModel, uint threadIdOrProcessId, uint callTreeRootIndex)
        {
            long durationSum = 0;
            long ownDurationSum = 0;
            // Used as a set; the bool value is never read and duplicate function ids collapse to
            // one key.
            Dictionary<uint, bool> functionIds = new Dictionary<uint, bool>();
            foreach (CallNode2 item in plSummaryItems)
            {
                if (item.IsIncluded)
                {
                    functionIds[item.Statistics.FunctionId] = true;
                }
            }

            List<CallNode2> matchingNodes = new List<CallNode2>();
            CollectMatchingNodes(traceSession.m_tpCallTreeRootsWT, functionIds, ref matchingNodes);
            SumTotals(matchingNodes, ref durationSum, ref ownDurationSum);

            // The totals row is keyed by the caller's id and root index, matching the key that
            // ApplyCalculation looks up.
            CallStatistics totals = new CallStatistics
            {
                ThreadId = threadIdOrProcessId,
                FunctionId = callTreeRootIndex
            };
            foreach (CallNode2 item in matchingNodes)
            {
                if (item.IsIncluded)
                {
                    totals.Add(item.Statistics);
                }
            }
            totals.TotalDuration -= durationSum;
            totals.SelfDuration -= ownDurationSum;
            callTreeModel.SetTotals(totals);
        }

        /// <summary>
        /// Adds up, for each matching node, the own and inclusive durations that AccumulateTotals
        /// gathers from its subtree.
        /// </summary>
        private void SumTotals(List<CallNode2> callNodes, ref long durationSum, ref long ownDurationSum)
        {
            foreach (CallNode2 item in callNodes)
            {
                long ownDuration = 0;
                long duration = 0;
                AccumulateTotals(item, ref ownDuration, ref duration);
                ownDurationSum = ownDurationSum + ownDuration;
                durationSum = durationSum + duration;
            }
        }

        /// <summary>
        /// Depth-first over Children. A node's OwnDuration and Statistics.Duration count only when
        /// it is excluded or recursive, but its children are always visited. A counted node can
        /// therefore have counted descendants too.
        /// </summary>
        private void AccumulateTotals(CallNode2 callNode, ref long ownDuration, ref long duration)
        {
            if (!callNode.IsIncluded || callNode.IsRecursive)
            {
                ownDuration = ownDuration + callNode.OwnDuration;
                duration = duration + callNode.Statistics.Duration;
            }
            foreach (CallNode2 child in callNode.Children)
            {
                AccumulateTotals(child, ref ownDuration, ref duration);
            }
        }

        /// <summary>
        /// Depth-first search that stops at the first node on each path whose function id is in the
        /// set. A matched function called again below a match is therefore not collected a second
        /// time.
        /// </summary>
        private void CollectMatchingNodes(CallNode2 callNode, Dictionary<uint, bool> functionIds, ref List<CallNode2> matchingNodes)
        {
            if (functionIds.ContainsKey(callNode.Statistics.FunctionId))
            {
                matchingNodes.Add(callNode);
            }
            else if (callNode.ChildTable != null)
            {
                // Children are walked through AllChildren, and only when ChildTable is non-null.
                foreach (CallNode2 child in callNode.AllChildren)
                {
                    CollectMatchingNodes(child, functionIds, ref matchingNodes);
                }
            }
        }

        /// <summary>
        /// Builds the full tree for an entry list, using the same one-retry OutOfMemory fallback as
        /// UpdateCallerCallee. It returns null if both attempts fail or another exception occurs,
        /// after a warning has been shown.
        /// </summary>
        private CallTreeModel2 BuildTree(List<CallNode2> plSummaryItems, ref bool warningTagMissing)
        {
            warningTagMissing = false;
            uint threadIdOrProcessId = currentNodeId;
            CallTreeModel2 rootCallTreeNode = null;
            try
            {
                if (threadIdOrProcessId == 0)
                {
                    int processId = 0;
                    rootCallTreeNode = traceSession.m_tpCallTreeRootsWT.GetCallTreeFromCalleeTree(ref processId, true, true, plSummaryItems);
                }
                else
                {
                    int threadId = 0;
                    rootCallTreeNode = traceSession.m_tpCallTreeRootsCT.GetCallTreeFromCalleeTree(ref threadId, false, true, plSummaryItems);
                }
            }
            catch (OutOfMemoryException)
            {
                try
                {
                    ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);

                    if (!CallTreeModel2.ReverseAggregatedChildren)
                    {
                        MessageBox.Show(this, StringTable.ReadString(57026),
                            StringTable.ReadString(57182), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        CallTreeModel2.ReverseAggregatedChildren = true;
                    }
                    else
                    {
                        // When the flag is already reversed there is no smaller build to try. The
                        // rethrow lands in the inner OutOfMemoryException handler, which warns and
                        // leaves the result null.
                        throw;
                    }

                    if (threadIdOrProcessId == 0)
                    {
                        int processId = 0;
                        rootCallTreeNode = traceSession.m_tpCallTreeRootsWT.GetCallTreeFromCalleeTree(ref processId, true, false, plSummaryItems);
                    }
                    else
                    {
                        int threadId = 0;
                        rootCallTreeNode = traceSession.m_tpCallTreeRootsCT.GetCallTreeFromCalleeTree(ref threadId, false, false, plSummaryItems);
                    }
                    // Tells LoadNodes, through ApplyCalculation, that the fallback build was used.
                    warningTagMissing = true;
                }
                catch (OutOfMemoryException)
                {
                    ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);

                    DialogResult result = MessageService.WarningMessageBox(StringTable.ReadString(57251),
                        StringTable.ReadString(57314));
                }
                catch (Exception)
                {
                    ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);
                    DialogResult result = MessageService.WarningMessageBox(StringTable.ReadString(57379),
                        StringTable.ReadString(57314));
                }
            }
            catch (Exception)
            {
                ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);
                DialogResult result = MessageService.WarningMessageBox(StringTable.ReadString(57379),
                    StringTable.ReadString(57314));
            }
            return rootCallTreeNode;
        }

        /// <summary>
        /// Wires a new cell editor so that entering it reports the selected function. An Enter
        /// handler is added on every initialization and is never removed.
        /// </summary>
        private void OnCellEditorInitialized(object sender, CellEditorInitializeEventArgs e)
        {
            e.Control.Enter += new EventHandler(OnEditorEntered);
            UniversalEditBox ueb = e.Control as UniversalEditBox;
            // Removing a handler that is not subscribed does nothing. Up to five earlier
            // ValueChanged subscriptions are cleared, so the one added below is normally the only
            // one.
            for (int i = 0; i < 5; ++i)
            {
                if (ueb != null)
                {
                    ueb.ValueChanged -= OnValueChanged;
                }
            }
            if (ueb != null)
            {
                ueb.ValueChanged += OnValueChanged;
            }
        }

        /// <summary>
        /// Attaches only the Enter handler, without the ValueChanged handling above.
        /// </summary>
        private void AttachEditorEnter(object sender, CellEditorInitializeEventArgs e)
        {
            e.Control.Enter += new EventHandler(OnEditorEntered);
        }

        /// <summary>
        /// When an editor gets focus, the selected node's function id is passed to
        /// InvokeSourceUpdate. Nothing happens while there is no selection or source node.
        /// </summary>
        private void OnEditorEntered(object sender, EventArgs e)
        {
            if (selectedNode != null && selectedNode.SourceNode != null)
            {
                InvokeSourceUpdate(selectedNode.SourceNode.Statistics.FunctionId);
            }
        }
    }
}
