/*
 * Finds, selects and reveals call nodes in the call tree control, and switches the control between
 * the trace root and the merged root. The list-based searches follow one sequence. They clear
 * CallNode2.IgnoreNodeSelection, raise loadCompleted with a titled ProgressEventArgs, and gather
 * matches while polling cancelCheck at each progress point. They then sort the matches with
 * nodeFilter, pass them to Program.Host.ShowFindResultsCallstack, raise the completed event, set
 * IgnoreNodeSelection back to true and select the first match. Revealing a node turns it into a
 * key path and looks up the matching row. SetMergeMode rebuilds currentNode, navigationStack and
 * nodeFilter, while SetColumnsActive keeps hidden column states in visibilityByName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallTreeView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IContextMenuHandler
    {
        // Select nodes that are in the specified list.
        internal void ApplyFilter(CallStatistics max, List<CallNode2> allNodes)
        {
            // Holds the full names of allNodes as a set, with duplicates collapsing to one entry;
            // a child of a searched node is kept only when its FullName is in this set.
            Dictionary<string, bool> allFilteredNodes = new Dictionary<string, bool>();
            foreach (CallNode2 ctn in allNodes)
            {
                allFilteredNodes[ctn.FullName] = true;
            }

            ProgressEventArgs ee = new ProgressEventArgs();
            ee.Title = string.Format(StringTable.ReadString(81475), allNodes.Count);

            List<CallNode2> matchingNodes = new List<CallNode2>();

            // The search text is the display name of max's function, formatted with the current
            // hint and warning settings.
            FunctionDescriptor function = TraceSession2.Clock.ProfileLookup.GetFunction(max.FunctionId);
            String search = TraceSession2.Clock.ProfileLookup.FormatDisplayName(max.FunctionId, MainForm.ShowHints, MainForm.SkipWarnings);
            // For a group node, a name longer than two characters loses its first and last
            // character, and a string table suffix is then appended; a 6-character name, for
            // example, keeps its middle 4 characters.
            if (function.IsGroupNode)
            {
                if (search.Length > 2)
                {
                    search = search.Substring(1, search.Length - 2);
                }
                search += StringTable.ReadString(31588);
            }

            // Stays false during the search and is set back to true only after the results have
            // been shown.
            CallNode2.IgnoreNodeSelection = false;

            // This first event carries only the title; Progress has not been set yet.
            loadCompleted?.Invoke(this, ee);

            List<CallNode2> maxChildren = CollectMatches(new SearchCriteria(search, true, true, true, false), false);

            int count = 0, total = maxChildren.Count;
            // Reports progress about every hundredth counted node, with a floor of 1: 250 matches
            // give a report at every 2nd node, and fewer than 100 give one at every node.
            int progressevent = Math.Max(1, total / 100);

            foreach (CallNode2 ctn in maxChildren)
            {
                // Only visible, non-ignored matches are counted and scanned, and only their direct
                // children are checked against the name set, not deeper descendants.
                if (ctn.IsVisible && !ctn.IgnoreNode)
                {
                    foreach (CallNode2 child in ctn.Children)
                    {
                        if (allFilteredNodes.ContainsKey(child.FullName))
                        {
                            /* Add the node */
                            matchingNodes.Add(child);
                        }
                    }
                    count++;
                    if ((count % progressevent) == 0)
                    {
                        double progress = (double)count / total;
                        if (loadCompleted != null)
                        {
                            ee.Progress = progress;
                            loadCompleted(this, ee);
                        }
                        // cancelCheck is polled only at progress points; breaking out keeps the
                        // children found so far, and they are still sorted and shown.
                        if (cancelCheck != null && cancelCheck(this))
                        {
                            break;
                        }
                    }
                }
            }

            matchingNodes = SortNodes(matchingNodes, nodeFilter);
            Program.Host.ShowFindResultsCallstack(new System.Collections.ArrayList(matchingNodes));

            loadCompleted?.Invoke(this, ProgressEventArgs.Completed);

            CallNode2.IgnoreNodeSelection = true;

            // SelectNode(node, false) reveals a normal node directly without a new search; if the
            // node is a group node, it selects every node of that function on its thread instead.
            if (matchingNodes.Count > 0)
            {
                CallNode2 selectNode = matchingNodes[0];
                if (selectNode != null)
                {
                    SelectNode(selectNode, false);
                }
            }
        }

        // Select nodes that are in the specified list.
        internal void SelectNode(List<CallNode2> allNodes)
        {
            // An empty list returns before any event is raised or any flag is changed, so
            // IgnoreNodeSelection keeps its value.
            if (allNodes.Count == 0) return;

            ProgressEventArgs ee = new ProgressEventArgs();
            ee.Title = string.Format(StringTable.ReadString(81475), allNodes.Count);

            CallNode2.IgnoreNodeSelection = false;

            loadCompleted?.Invoke(this, ee);

            CallNode2 rootNode = traceData.RootMerge;
            // The first entry's thread index chooses the tree for the whole list: 0 searches
            // RootTrace, and any other value searches RootMerge.
            if (allNodes[0].Identity.ThreadIndex == 0)
            {
                rootNode = traceData.RootTrace;
            }

            List<CallNode2> matchingNodes = new List<CallNode2>();

            int count = 0;
            uint total = rootNode.TotalNodeCount;
            // Progress is measured against every node under the chosen root; 5000 nodes give a
            // report every 50 nodes.
            uint progressevent = Math.Max(1u, total / 100);

            // Keyed by thread index and function id, so tree nodes match by function and thread
            // rather than by object; duplicate entries share one key, and several tree nodes can
            // match the same key.
            NodeMap<NodeKey, CallNode2> allNodeIds = new NodeMap<NodeKey, CallNode2>();

            foreach (CallNode2 ctn in allNodes)
            {
                NodeKey key = new NodeKey(ctn.Identity.ThreadIndex, ctn.Identity.FunctionId);
                allNodeIds.SetValue(key, ctn);
            }

            IEnumerator nodes = rootNode.EnumerateNodes();
            while (nodes.MoveNext())
            {
                // Items that are not CallNode2 are skipped but still count toward progress.
                CallNode2 ctn = nodes.Current as CallNode2;
                if (ctn != null)
                {
                    NodeKey key = new NodeKey(ctn.Identity.ThreadIndex, ctn.Identity.FunctionId);
                    if (allNodeIds.GetValue(key) != null)
                    {
                        matchingNodes.Add(ctn);
                    }
                }
                count++;

                if ((count % progressevent) == 0)
                {
                    double progress = (double)count / total;
                    if (loadCompleted != null)
                    {
                        ee.Progress = progress;
                        loadCompleted(this, ee);
                    }
                    if (cancelCheck != null && cancelCheck(this))
                    {
                        break;
                    }
                }
            }

            matchingNodes = SortNodes(matchingNodes, nodeFilter);
            Program.Host.ShowFindResultsCallstack(new System.Collections.ArrayList(matchingNodes));

            loadCompleted?.Invoke(this, ProgressEventArgs.Completed);

            CallNode2.IgnoreNodeSelection = true;

            if (matchingNodes.Count > 0)
            {
                CallNode2 selectNode = matchingNodes[0];
                if (selectNode != null)
                {
                    RevealNode(selectNode);
                }
            }
        }

        public void SelectNode(TraceNode node)
        {
            bool c = CanExport(new SearchCriteria(node.DisplayName, false, true, false, false));
        }

        /// <summary>
        /// Shows every non-ignored descendant of ctn in the find results, sorted with nodeFilter;
        /// ctn itself is not included.
        /// </summary>
        private void CopyNodes(CallNode2 ctn)
        {
            List<CallNode2> l = new List<CallNode2>();
            CollectDescendants(ctn, ref l);
            l = SortNodes(l, nodeFilter);
            Program.Host.ShowFindResultsCallstack(new System.Collections.ArrayList(l));
        }

        /// <summary>
        /// Walks depth-first with each parent before its children; an ignored child is left out,
        /// but its own descendants are still visited.
        /// </summary>
        private static void CollectDescendants(CallNode2 ctn, ref List<CallNode2> l)
        {
            foreach (CallNode2 child in ctn.Children)
            {
                if (!child.IgnoreNode)
                {
                    l.Add(child);
                }
                CollectDescendants(child, ref l);
            }
        }

        public void SelectNode(CallNode2 node, bool search)
        {
            // A group node sends all nodes of its function on the same thread through the list
            // selection, with progress reporting and cancellation.
            if (node.Function.IsGroupNode)
            {
                List<CallNode2> nodes = FindNodesByFunction(node.Function, node.Identity.ThreadIndex);
                SelectNode(nodes);
            }
            else if (!search)
            {
                RevealNode(node);
            }
            else
            {
                // With search set, the node is matched by FullName through CollectMatches and only
                // the first hit is revealed; when nothing is found, the selection is left
                // unchanged.
                string name = node.FullName;
                List<CallNode2> found = CollectMatches(new SearchCriteria(name, false, true, false, false), true);
                if (found.Count >= 1)
                {
                    CallNode2 first = found[0];
                    if (first != null)
                    {
                        RevealNode(first);
                    }
                }
            }
        }

        private void RevealNode(CallNode2 node)
        {
            // A proxy is replaced by its TraceChild so that the key path is built from the
            // underlying trace node.
            CallNodeProxy tn = node as CallNodeProxy;
            if (tn != null && tn.TraceChild != null)
            {
                node = tn.TraceChild;
            }

            callTree.AllowAutoScrollMainColumn = true;

            // The path is relative to focusedNode when exportButton is checked and to currentNode
            // otherwise; null means the node is not under that root.
            ArrayList mi = node.GetNodeKey(exportButton.Checked ? focusedNode : currentNode);
            if (mi != null)
            {
                Infralution.Controls.VirtualTree.Row row = callTree.FindRow(mi);
                if (row != null)
                {
                    /* Set fixed row */
                    callTree.FocusRow = row;
                    /* Set selected row */
                    callTree.SelectedRow = row;

                    bool focusSet = callTree.Focus();

                    // Returning here skips the CanExport fallback, which runs with
                    // node.DisplayName only when the key path or the row is missing.
                    return;
                }
            }
            /* Did not find any item for this node in the tree */
            bool found = CanExport(new SearchCriteria(node.DisplayName, true, true, true, false));
        }

        private ArrayList GetNodeKey(CallNode2 ctn)
        {
            // Tries currentNode first and falls back to RootMerge when the node is not under the
            // current root.
            ArrayList l = ctn.GetNodeKey(currentNode);
            if (l == null)
            {
                l = ctn.GetNodeKey(traceData.RootMerge);
            }
            return l;
        }

        public void ExpandToNode(CallNode2 ctn)
        {
            // A null node is ignored, which covers a selection whose FilteredParent is null.
            if (ctn == null)
            {
                return;
            }
            ArrayList row = GetNodeKey(ctn);
            // For a visible node with a path, ancestors are expanded and the row is scrolled into
            // view; SelectedRow is assigned even when FindRow returned null.
            if (ctn.IsVisible && row != null)
            {
                Infralution.Controls.VirtualTree.Row row2 = callTree.FindRow(row);
                if (row2 != null)
                {
                    row2.ExpandAncestors();
                    row2.EnsureVisible();
                }
                callTree.SelectedRow = row2;
            }
            else if (row == null)
            {
                // With no path under either root, selection falls back to the node id; an
                // invisible node that does have a path gets no action.
                SelectItemById(ctn.NodeId);
            }
        }

        private void ClearStatus()
        {
        }

        private void OnMergeToggled(object sender, EventArgs e)
        {
            // Flips printPreviewMenuItem before passing its new value to the host; SetMergeMode
            // compares against expandAllState, not this menu item, so the flip does not make it
            // return early.
            ApplyFilterState();
            filterMenuItem.Enabled = true;
            refreshMenuItem.Enabled = true;
            printPreviewMenuItem.Checked = !printPreviewMenuItem.Checked;
            Program.Host.SetMergeMode(printPreviewMenuItem.Checked);
        }

        public void SetMergeMode(bool newState)
        {
            try
            {
                // expandAllState holds the mode last fully applied and is assigned near the end,
                // so an exception or missing traceData leaves it unchanged and a repeat call with
                // the same state runs again.
                if (expandAllState == newState)
                {
                    return;
                }
                printPreviewMenuItem.Checked = newState;

                // History and comparer are reset before the root changes, so older navigation
                // entries and sort settings do not carry over.
                navigationStack.Clear();
                nodeFilter = new NodeComparer();
                if (traceData == null) return;
                // An unchecked item selects RootTrace and a checked item selects RootMerge.
                currentNode = !printPreviewMenuItem.Checked ? traceData.RootTrace : traceData.RootMerge;
                if (!newState)
                {
                    // Leaving merge mode unchecks exportButton and refreshes the rows;
                    // exportButton is then enabled only in merge mode.
                    if (exportButton.Checked)
                    {
                        exportButton.Checked = false;
                        OnRefreshRows(null, null);
                    }
                }
                exportButton.Enabled = printPreviewMenuItem.Checked;
                currentNode.Root = currentNode;
                callTree.DataSource = currentNode;
                // The new root becomes the bottom entry of navigationStack.
                navigationStack.Push(currentNode);
                callTree.SortColumn = depthColumn;

                // The comparer follows the tree's sort column by name, with a SortOrder of -1.
                nodeFilter.SortColumnName = callTree.SortColumn.Name;
                nodeFilter.SortOrder = -1;

                // An auto-increasing lineColumn2 is reset to its MinWidth and the layout is
                // redone.
                if (lineColumn2.AutoSizePolicy == ColumnAutoSizePolicy.AutoIncrease)
                {
                    lineColumn2.Width = lineColumn2.MinWidth;
                    callTree.PerformLayout();
                }

                if (callTree.SelectedItem == null)
                {
                    detailsButton.Enabled = false;
                }
                callTree.UpdateRows();
                // A root with exactly one child has its row updated again after the general row
                // update.
                if ((callTree.RootRow != null) && (callTree.RootRow.NumChildren == 1))
                {
                    callTree.UpdateRow(callTree.RootRow);
                }
                callTree.TopRowIndex = 0;

                expandAllState = newState;

                ApplyFilterState();
            }
            catch (Exception exception1)
            {
                // Exceptions are logged and not rethrown.
                MainForm.LogException(exception1);
            }
        }

        internal void SetColumnsActive(bool show_StartTimeColumn, bool show_EndTimeColumn)
        {
            // The first flag controls depthColumn, cpuColumn and the eight columns below; the
            // second controls jitTimeColumn and callCountColumn.
            depthColumn.Active = show_StartTimeColumn;
            cpuColumn.Active = show_StartTimeColumn;
            jitTimeColumn.Active = show_EndTimeColumn;
            callCountColumn.Active = show_EndTimeColumn;

            // gcTimeColumn is only switched off here and keeps its state when CPU time is
            // supported, while networkTimeColumn follows the support flag.
            if (!CpuTimeSupport.HasCpuTime)
            {
                gcTimeColumn.Active = false;
                networkTimeColumn.Active = false;
            }
            else
            {
                networkTimeColumn.Active = true;
            }

            if (!show_StartTimeColumn)
            {
                // States are saved before hiding, so a second hiding call in a row stores false
                // for every one of these columns.
                SaveColumnState(grossTimeColumn);
                SaveColumnState(percentColumn);
                SaveColumnState(moduleColumn);
                SaveColumnState(averageTimeColumn);
                SaveColumnState(exclusiveTimeColumn);
                SaveColumnState(callCountColumn2);
                SaveColumnState(minTimeColumn);
                SaveColumnState(callerColumn);

                grossTimeColumn.Active = false;
                percentColumn.Active = false;
                moduleColumn.Active = false;
                averageTimeColumn.Active = false;
                exclusiveTimeColumn.Active = false;
                callCountColumn2.Active = false;
                minTimeColumn.Active = false;
                callerColumn.Active = false;
            }
            else
            {
                // A column with no saved entry keeps its current Active value.
                RestoreColumnState(grossTimeColumn);
                RestoreColumnState(percentColumn);
                RestoreColumnState(moduleColumn);
                RestoreColumnState(averageTimeColumn);
                RestoreColumnState(exclusiveTimeColumn);
                RestoreColumnState(callCountColumn2);
                RestoreColumnState(minTimeColumn);
                RestoreColumnState(callerColumn);
            }

            // When both flags are true, depthColumn wins because it is assigned second; when both
            // are false, the sort column is left unchanged.
            if (show_EndTimeColumn)
            {
                callTree.SortColumn = callCountColumn;
            }
            if (show_StartTimeColumn)
            {
                callTree.SortColumn = depthColumn;
            }
        }

        private void SaveColumnState(Infralution.Controls.VirtualTree.Column c)
        {
            // Keyed by column Name, so a later save for the same column overwrites the earlier
            // one.
            visibilityByName[c.Name] = c.Active;
        }

        private void RestoreColumnState(Infralution.Controls.VirtualTree.Column c)
        {
            if (visibilityByName.ContainsKey(c.Name))
            {
                c.Active = visibilityByName[c.Name];
            }
        }

        private void OnResetClicked(object sender, EventArgs e)
        {
            ClearStatus();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            CallNode2 ctn = (CallNode2)callTree.SelectedItem;
            if (ctn != null)
            {
                // Expands to the parent of the selected node rather than to the node itself.
                CallNode2 node = ctn.FilteredParent;
                ExpandToNode(node);
            }
        }
    }
}
