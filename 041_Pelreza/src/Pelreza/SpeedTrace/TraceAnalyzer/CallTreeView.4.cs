/*
 * Handles this call tree view's keyboard shortcut, cell editing, splitter layout, virtual-tree row
 * binding and cell styling, and sort changes. It also locates call-tree nodes for a function, a
 * name, or a caller/callee context. The locating methods share one path: build a SearchCriteria,
 * run CollectMatches, optionally keep only nodes whose Record text matches, sort with nodeFilter,
 * and either select the first hit or pass the list to Program.Host.ShowFindResultsCallstack and
 * reveal the first. nodeFilter is shared state: HandleSortColumnChanged sets its column and
 * direction, and every later SortNodes call in this file reuses it.
 */
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallTreeView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Ctrl+F opens the details handler with null arguments, then still falls through to the
        /// base, so the key goes on to normal processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F))
            {
                this.HandleDetailsClick(null, null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Only edits in editableColumn on CallNode2 rows are kept; the text goes both into
        /// editedValues (keyed by node, so re-editing overwrites) and onto the node, then the tree
        /// redraws its rows.
        /// </summary>
        private void HandleSetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e)
        {
            if (e.Column == this.editableColumn)
            {
                CallNode2 node = e.Row.Item as CallNode2;
                if (node == null) return;
                string val = e.NewValue.ToString();
                this.editedValues[node] = val;
                node.UserProvidedName = val;
                this.callTree.UpdateRowData();
            }
        }

        private void ApplySplitterLayout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            try
            {
                // initialLayoutPending makes this a one-shot; it is cleared before any work, so a
                // swallowed exception below does not cause a retry on the next layout pass.
                if (!initialLayoutPending) return; initialLayoutPending = false;
                if (MainForm.Instance.CanClose())
                {
                    this.profileState.SetDataToInitialState();
                    // Panel1's minimum is SummaryView.MINIMUM_HEIGHT minus 9, and the splitter
                    // starts exactly at that minimum.
                    this.splitContainer.Panel1MinSize = SummaryView.MINIMUM_HEIGHT - 9;
                    this.splitContainer.SplitterDistance = this.splitContainer.Panel1MinSize;
                    this.showSummaryMenuItem.Visible = true;
                }
                else
                {
                    // Collapses panel 1 to zero, locks the splitter and hides the summary menu
                    // item, so the summary pane cannot be reopened from the menu.
                    this.splitContainer.Panel1MinSize = 0;
                    this.splitContainer.Panel2MinSize = 0;
                    this.splitContainer.SplitterDistance = 0;
                    this.splitContainer.IsSplitterFixed = true;
                    this.showSummaryMenuItem.Visible = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A non-null sender goes through the apply-filter handler; a null sender reloads straight
        /// from the current filter.
        /// </summary>
        private void HandleNodeSelected(object sender, System.EventArgs e)
        {
            if (sender != null)
            {
                this.OnApplyFilterClicked(sender, e);
            }
            else
            {
                this.ReloadFromFilter();
            }
        }

        private void HandleRefresh(object sender, System.EventArgs e)
        {
            this.OnSearchOptionsClicked(sender, e);
        }

        private void HandleOpenSourceFile(object sender, System.EventArgs e)
        {
            try
            {
                // The sender itself is the file path; a non-string sender gives null, and any
                // exception from opening is discarded.
                this.analysisSession.OpenSourceFile(sender as string);
            }
            catch
            {
            }
        }

        private void HandleReloadRequested(object sender, System.EventArgs e)
        {
            MainForm.Instance.SelectDefaultPerspective();
        }

        /// <summary>
        /// Null sender restores the splitter to the distance saved in maxDepth and unlocks it; any
        /// other sender saves the current distance into maxDepth, shrinks to
        /// SummaryView.MINIMUM_HEIGHT and locks it, so the two calls must alternate for the restore
        /// to be meaningful.
        /// </summary>
        private void HandleSummaryToggled(object sender, System.EventArgs e)
        {
            if (sender == null)
            {
                this.splitContainer.SplitterDistance = this.maxDepth;
                this.splitContainer.IsSplitterFixed = false;
            }
            else
            {
                this.maxDepth = this.splitContainer.SplitterDistance;
                this.splitContainer.SplitterDistance = SummaryView.MINIMUM_HEIGHT;
                this.splitContainer.IsSplitterFixed = true;
            }
        }

        /// <summary>
        /// The three checks run in order and each match overwrites the previous binding, so
        /// IsGroupNode wins over IsDirty, which wins over being a GroupNode; exceptions, including
        /// from the cast, are logged rather than thrown.
        /// </summary>
        private void HandleGetRowBinding(object sender, Infralution.Controls.VirtualTree.GetBindingEventArgs e)
        {
            try
            {
                if (e.Row == null) return;
                CallNode2 node = ((CallNode2)e.Row.Item);
                if (e.Row.Item is GroupNode)
                {
                    e.RowBinding = this.rootRowBinding;
                }
                if (node.IsDirty)
                {
                    e.RowBinding = (Infralution.Controls.VirtualTree.RowBinding)this.groupRowBinding;
                }
                if (node.IsGroupNode)
                {
                    e.RowBinding = (Infralution.Controls.VirtualTree.RowBinding)this.childRowBinding;
                }
            }
            catch (System.Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void HandleGetCellData(Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            // Only GroupNode and CallNodeProxy rows are restyled; a proxy with no children returns
            // early and keeps the default style.
            if (e.Row.Item is GroupNode || e.Row.Item is CallNodeProxy)
            {
                CallNode2 node = (CallNode2)e.Row.Item;
                if (e.Row.Item is CallNodeProxy)
                {
                    if (node.Children.Count == 0)
                    {
                        return;
                    }
                }
                Infralution.Controls.StyleDelta delta = new Infralution.Controls.StyleDelta();
                delta.Font = this.TreeFont;
                // The sort column keeps its colours and only gets TreeFont; other columns get a
                // light grey background, plus dark grey text when the node has no children.
                if (e.Column != e.Row.Tree.SortColumn)
                {
                    if (node.Children.Count == 0)
                    {
                        delta.ForeColor = System.Drawing.Color.DarkGray;
                    }
                    delta.BackColor = System.Drawing.Color.LightGray;
                }
                // The same delta is layered over both even and odd styles so alternating rows look
                // identical.
                e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle, delta);
                e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle, delta);
            }
        }

        private void HandleSortColumnChanged(object sender, System.EventArgs e)
        {
            try
            {
                this.nodeFilter.SortColumn = this.callTree.SortColumn.Name;
                // Direction is stored as 1 for ascending and -1 otherwise, for nodeFilter's
                // comparisons.
                this.nodeFilter.Ascending = this.callTree.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;
                this.allNodes.Sort(this.nodeFilter);
                this.allNodes = this.SortNodes(this.allNodes, this.nodeFilter);
                // printPreviewMenuItem.Checked picks which of the two renderers gets its children
                // re-sorted with the new filter.
                if (this.traceData != null)
                {
                    if (this.printPreviewMenuItem.Checked)
                    {
                        this.traceData.CalledByTreeRendererEx.SortChildrenProperly(this.nodeFilter);
                    }
                    else
                    {
                        this.traceData.CallersTreeRendererEx.SortChildrenProperly(this.nodeFilter);
                    }
                }
                if (this.filteredNodes != null)
                {
                    System.Collections.Generic.List<CallNode2> listOfNodes = this.SortNodes(this.filteredNodes, this.nodeFilter);
                    // filteredNodes is rebuilt as a new NodeList from the sorted list rather than
                    // sorted in place.
                    this.filteredNodes = new NodeList<CallNode2>(listOfNodes);
                }
            }
            catch(System.Exception ex)
            {
                MainForm.LogException(ex);
            }

        }

        private void HandleResize(object sender, System.EventArgs e)
        {
            // Skipped when the form is at its minimum size.
            if (this.Size == this.MinimumSize) return;
            this.SuspendLayout();
            // Centres the tool strip over the tree: with the tree at Left 0 and width 400 and a
            // strip 100 wide, the strip's Left becomes 150.
            this.toolStrip.Left = this.callTree.Left + this.callTree.Width / 2 - this.toolStrip.Width / 2;
            this.callTree.SetResizeAttributes();
            this.ResumeLayout();
        }

        private void HandleContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        public void SelectPath(CallStatistics stats)
        {
            // Group functions select every node found for that function and its group attributes;
            // other functions are searched by their formatted display name and only the first
            // match is selected.
            FunctionDescriptor ownNode = TraceSession2.Clock.ProfileLookup.ResolveFunction(stats.TheMainMethodInvocationNode);
            if (ownNode.IsGroupNode)
            {
                System.Collections.Generic.List<CallNode2> theNodes;
                theNodes = this.FindNodesByFunction(ownNode, stats.GroupSelectionAttributes);
                this.SelectNode(theNodes);
            }
            else
            {
                string theText;
                theText = TraceSession2.Clock.ProfileLookup.FormatDisplayName(stats.TheMainMethodInvocationNode,
                    MainForm.ShowHints,
                    MainForm.SkipWarnings);
                System.Collections.Generic.List<CallNode2> theNodes;
                theNodes = this.CollectMatches(new SearchCriteria(theText, false, true,false,false),true);
                if (theNodes != null && theNodes.Count > 0)
                {
                    CallNode2 theNode = theNodes[0];
                    if (theNode != null)
                    {
                        this.SelectNode(theNode,false);
                    }
                }
            }
        }

        /// <summary>
        /// Same search as the non-group branch of SelectPath, but with the given text used as is;
        /// no match means nothing is selected.
        /// </summary>
        internal void SelectPathByName(string method)
        {
            System.Collections.Generic.List<CallNode2> theNodes;
            theNodes = this.CollectMatches(new SearchCriteria(method, false, true, false, false), true);
            if (theNodes != null && theNodes.Count > 0)
            {
                CallNode2 theNode = theNodes[0];
                if (theNode != null)
                {
                    this.SelectNode(theNode, false);
                }
            }
        }

        public void SelectNodeInContext(CallStatistics context, CallNode2 ctn)
        {
            // Group functions hand all their nodes, with the context, to ApplyFilter instead of
            // selecting anything here.
            FunctionDescriptor fromOwnNode = ctn.Function;

            if (fromOwnNode.IsGroupNode)
            {
                System.Collections.Generic.List<CallNode2> theNodes;

                theNodes = this.FindNodesByFunction(fromOwnNode, ctn.Statistics.GroupSelectionAttributes);

                this.ApplyFilter(context, theNodes);
            }
            else
            {
                System.Collections.Generic.List<CallNode2> theNodes;
                theNodes = this.CollectMatches(new SearchCriteria(ctn.TextOnCallTree, false, true, false, false), false);

                // Only call-tree matches whose Record text equals the context's display name are
                // kept. If that filter leaves nothing, no node is revealed.
                if (theNodes.Count > 0)
                {
                    string contextName = TraceSession2.Clock.ProfileLookup.FormatDisplayName(context.TheMainMethodInvocationNode,
                        MainForm.ShowHints,
                        MainForm.SkipWarnings);
                    theNodes = this.FilterChildrenByName(theNodes, contextName);
                    theNodes = this.SortNodes(theNodes, this.nodeFilter);
                    // The whole sorted list goes to the host's find results, while only its first
                    // entry is revealed in the tree.
                    Program.Host.ShowFindResultsCallstack(new System.Collections.ArrayList(theNodes));
                    CallNode2 theNode = theNodes.Count > 0 ? theNodes[0] : null;
                    if (theNode != null)
                    {
                        this.RevealNode(theNode);
                    }
                }
            }
       }

        /// <summary>
        /// Keeps, in their original order, the nodes whose Record text is exactly equal to the
        /// given name; nodes without a Record are dropped.
        /// </summary>
        private System.Collections.Generic.List<CallNode2> FilterChildrenByName(System.Collections.Generic.List<CallNode2> nodes, string parentName)
        {
            System.Collections.Generic.List<CallNode2> result = new System.Collections.Generic.List<CallNode2>();
            foreach (CallNode2 node in nodes)
            {
                if (node.Record != null && node.Record.TextOnCallTree == parentName)
                {
                    result.Add(node);
                }
            }
            return result;
        }

        public void SelectNodeFromContext(CallNode2 n, CallStatistics context)
        {
            string contextName = TraceSession2.Clock.ProfileLookup.FormatDisplayName(context.TheMainMethodInvocationNode,
                MainForm.ShowHints,
                MainForm.SkipWarnings);
            // The search text wraps the node's text and the context name in three StringTable
            // pieces, and is searched with different SearchCriteria flags than the plain-name
            // lookups; only the first match is selected.
            string thePerspective = StringTable.ReadString(34807) + n.TextOnCallTree + StringTable.ReadString(81470) + contextName + StringTable.ReadString(34812);
            System.Collections.Generic.List<CallNode2> theNodes;
            theNodes = this.CollectMatches(new SearchCriteria(thePerspective, true, true, true, false), true);
            if (theNodes.Count > 0)
            {
                CallNode2 theNode = theNodes[0];
                if (theNode != null)
                {
                    this.SelectNode(theNode, false);
                }
            }
        }

        public void SelectChildNode(CallNode2 n, CallNode2 theCallingNode)
        {
            FunctionDescriptor fromOwnNode = n.Function;

            // Group functions delegate to UpdateChildNodes with the calling node.
            if (fromOwnNode.IsGroupNode)
            {
                System.Collections.Generic.List<CallNode2> theNodes;

                theNodes = this.FindNodesByFunction(fromOwnNode, n.Statistics.GroupSelectionAttributes);
                this.UpdateChildNodes(theNodes, theCallingNode);
            }
            else
            {
                string thePerspective = theCallingNode.TextOnCallTree;
                System.Collections.Generic.List<CallNode2> theNodes;
                // At depth 2 or more the search uses a StringTable prefix plus both nodes' path
                // segments; shallower calling nodes are searched by their own text and then
                // narrowed to those whose Record text equals n's text.
                if (theCallingNode.Depth >= 2)
                {
                    thePerspective = StringTable.ReadString(19328) + n.PathSegment + theCallingNode.PathSegment;
                    theNodes = this.CollectMatches(new SearchCriteria(thePerspective, false, true, false, false), false);
                }
                else
                {
                    theNodes = this.CollectMatches(new SearchCriteria(thePerspective, false, true, false, false), false);
                    if (theNodes.Count > 0)
                    {
                        theNodes = this.FilterChildrenByName(theNodes, n.TextOnCallTree);
                    }
                }
                if (theNodes.Count > 0)
                {
                    theNodes = this.SortNodes(theNodes, this.nodeFilter);
                    Program.Host.ShowFindResultsCallstack(new System.Collections.ArrayList(theNodes));
                    CallNode2 theNode = theNodes[0];
                    if (theNode != null)
                    {
                        this.RevealNode(theNode);
                    }
                }
            }
        }

        /// <summary>
        /// Finds matches for n's function that have callees, are not group nodes, and whose Record
        /// text equals the text of some node in nl; it reports progress and honours cancellation
        /// along the way, then shows the sorted result and selects the first.
        /// </summary>
        internal void UpdateChildNodes(System.Collections.Generic.List<CallNode2> nl, CallNode2 n)
        {
            // Used as a set of nl's texts; duplicate texts collapse to one key.
            System.Collections.Generic.Dictionary<string, bool> dict = new System.Collections.Generic.Dictionary<string, bool>();
            foreach (CallNode2 nn in nl)
            {
                dict[nn.TextOnCallTree] = true;
            }
            ProgressEventArgs sre = new ProgressEventArgs() { Status = string.Format(StringTable.ReadString(81475), nl.Count) };
            System.Collections.Generic.List<CallNode2> theNodes = new System.Collections.Generic.List<CallNode2>();
            // HaveReportedSetup stays false for the whole scan and is set back to true only after
            // the completion event.
            CallNode2.HaveReportedSetup = false;
            this.loadCompleted?.Invoke(this, sre);
            FunctionDescriptor function = n.Function;
            string t = function.DisplayName;
            if (function.IsGroupNode)
            {
                // For group functions the first and last characters are dropped when the name is
                // longer than two, e.g. a five-character name keeps its middle three, then a
                // StringTable suffix is appended.
                if (t.Length > 2)
                {
                    t = t.Substring(1, t.Length - 2);
                }
                t += StringTable.ReadString(31588);
            }
            System.Collections.Generic.List<CallNode2> nodes = this.CollectMatches(new SearchCriteria(t, true, true,
                    true, false), false);
            int lastPercentTimeProcessed = 0;
            int numberOfRecords = nodes.Count;
            // Progress fires every 1% of the candidate count, at least every node: 250 candidates
            // give an interval of 2, 50 give 1.
            int howFrequentTimeToCreateIt = System.Math.Max(1, numberOfRecords / 100);
            foreach (CallNode2 nn in nodes)
            {
                // Both the node and its Record must have callees and neither may be a group node;
                // skipped nodes do not advance the progress counter.
                if (!nn.HasCallees || !nn.Record.HasCallees) continue;
                if (nn.IsGroupNode || nn.Record.IsGroupNode)
                {
                    continue;
                }
                if (dict.ContainsKey(nn.Record.TextOnCallTree))
                {
                    theNodes.Add(nn);
                }
                // The counter only counts nodes that passed the filters, so PercentDone can stay
                // below 1 when some were skipped; with 1000 candidates the first report comes
                // after 10 counted nodes at 0.01.
                lastPercentTimeProcessed++;
                if (lastPercentTimeProcessed % howFrequentTimeToCreateIt == 0)
                {
                    double someRatio = (double)lastPercentTimeProcessed / (double)numberOfRecords;
                    if (this.loadCompleted != null)
                    {
                        sre.PercentDone = someRatio;
                        this.loadCompleted(this, sre);
                    }
                    if(!(this.cancelCheck == null))
                    {
                        // A true result from cancelCheck stops the scan; matches gathered so far
                        // are still sorted, shown and selected below.
                        if(this.cancelCheck(this))
                        {
                            break;
                        }
                    }
                }
            }
            theNodes = this.SortNodes(theNodes, this.nodeFilter);
            Program.Host.ShowFindResultsCallstack(new System.Collections.ArrayList(theNodes));
            // Completion is signalled before HaveReportedSetup is restored and before selection.
            if (this.loadCompleted != null) this.loadCompleted(this, ProgressEventArgs.Completed);
            CallNode2.HaveReportedSetup = true;
            if (theNodes.Count > 0)
            {
                CallNode2 theNode = theNodes[0];
                if (theNode != null)
                {
                    this.SelectNode(theNode, false);
                }
            }
        }
    }
}
