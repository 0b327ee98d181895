/*
 * Filters, formats and builds the managed-object allocation trees of this view. Filter text from
 * the search box marks entries in the host's FunctionInfoMap, then refreshes the stacks tree and
 * forwards the same filter to any parent view. The merged-prefix text is applied the same way.
 * Cell-data handlers format CallTreeNode3 and ObjectNode rows. The root-paths tree is built lazily
 * on its first level-0 expansion by a background task while the UI thread polls, and AddRootPath
 * and ResolveReferenceKey lock the shared nodes and name table as they insert keyed ObjectNodes.
 */
#pragma warning disable SA1402,SA1403
namespace Analysis
{
    using Infralution.Controls.VirtualTree;
    using Pelreza.RuntimeAnalyzer;
    using Pelreza.RuntimeAnalyzer.AttachHelper;
    using Pelreza.SpeedTrace.TraceAnalyzer;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using CommonTools = Pelreza.RuntimeAnalyzer.Controls.CommonTools;

    /// <summary>
    /// Represents the managed object allocation statistics view.
    /// </summary>
    internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
    {
        /// <summary>
        /// Handles the refresh events.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">The event data.</param>
        private void OnRefreshFilter(object sender, EventArgs e)
        {
            // The finally block ends the wait indicator started below, even when filtering or a
            // row refresh throws.
            try
            {
                var virtualTree = this.stacksTree;
                string text = this.host.CommonTools.getFilterText(this.searchTextBox);
                this.host?.ProgressIndicator?.BeginWait(this);
                // Every function entry is marked against the filter before any tree is refreshed,
                // so the refreshes below see the new state.
                this.ApplyStackFilter(text);
                // When the stacks tree is visible, the details follow its selection; otherwise the
                // tree selection is brought up to date instead.
                if (virtualTree.Visible)
                {
                    this.UpdateDetailsFromSelection();
                }
                else
                {
                    this.UpdateTreeSelection();
                }

                // With a parent view, the parent gets the same search text and is refreshed, and
                // then the counterpart rows are rebound from a cleared lastStackNodes.
                if (this.parentView != null)
                {
                    this.parentView.searchTextBox.Text = this.searchTextBox.Text;
                    // Passing this as sender means the parent never takes the fast UpdateRowData
                    // branch below, because that branch needs a null sender.
                    this.parentView.OnRefreshFilter(this, EventArgs.Empty);
                    this.lastStackNodes = null;
                    this.BindCounterpartRows();
                }

                this.stacksTree.UpdateRows(true, true);

                // Only an internal call with a null sender and fast refresh checked does the
                // lighter row-data update. A click with a sender, or a call from a child view,
                // does a full UpdateRows.
                if (this.fastRefreshButton.Checked && sender == null)
                {
                    virtualTree.UpdateRowData();
                }
                else
                {
                    virtualTree.UpdateRows();
                }
            }
            finally
            {
                this.host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Handles the show stack clicked event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameter.</param>
        private void OnShowAllocationStack(object sender, EventArgs e)
        {
            VirtualTree virtualTree = sender as VirtualTree;
            // A selection in the stacks tree is resolved through CommonTools; any other sender
            // goes through GetSelectedStack, and a null stack ends the handler.
            var stack = this.GetStackInfoForTree(virtualTree);
            if (stack == null)
            {
                return;
            }

            // The prefix stays null unless the selected row is a CallTreeNode3, in which case its
            // locator is passed on to the stack-and-source window.
            LocatorInfo prefix = null;
            if (virtualTree.SelectedItem is CallTreeNode3 node)
            {
                prefix = node.LocatorInfo;
            }

            this.host.JobDispatcher.ShowStackAndSource(stack, string.Empty, this.host.Options, "Managed Objects - Allocation Trigger Stack", prefix);
        }

        /// <summary>
        /// Gets the stack info from the tree.
        /// </summary>
        /// <param name="virtualTree">Virtual tree control.</param>
        /// <returns>The stack info.</returns>
        private IStackInfo GetStackInfoForTree(VirtualTree virtualTree)
        {
            if (virtualTree == this.stacksTree)
            {
                // Builds the stack from the selected CallTreeNode3 rows and resolves function ids
                // through the host's FunctionInfoMap.
                return CommonTools.getStackInfoFromVirtualTreSelection<CallTreeNode3>(virtualTree, false, true, this.host.FunctionInfoMap);
            }

            return this.GetSelectedStack();
        }

        /// <summary>
        /// Handles the display of the row stats view.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">The event data.</param>
        private void OnAllocationStackCellData(object sender, GetCellDataEventArgs e)
        {
            // Only FunctionInfo rows are filled in, and only the name column gets a value and
            // tooltip; every other cell keeps its default data.
            if (!(e.Row.Item is FunctionInfo node))
            {
                return;
            }

            if (e.Column.Name == "columnManagedObjectAllocationStacksName")
            {
                e.CellData.Value = node.MethodNameWithoutArgs;
                this.host.CommonTools.addTooltip(e, node);
            }
        }

        /// <summary>
        /// Gets the cell data to be displayed in the UI.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">The event data.</param>
        private void OnMergedStackCellData(object sender, GetCellDataEventArgs e)
        {
            var row = e.Row.Item as CallTreeNode3;
            if (row == null)
            {
                return;
            }

            switch (e.Column.Name)
            {
                case "columnManagedObjectAllocationMergedPrefix":
                    CommonTools.setPrefixCellData(e, false);
                    break;
                case "columnManagedObjectAllocationMergedStacksName":
                    // A known id shows the method name with a tooltip. Id 0 is the "<All>" row.
                    // Any other id, for example 42, shows "<Unknown Id=42>".
                    if (this.host.FunctionInfoMap.TryGetValue(row.FunctionId, out var iKey))
                    {
                        e.CellData.Value = iKey.MethodNameWithoutArgs;
                        this.host.CommonTools.addTooltip(e, iKey);
                    }
                    else if (row.FunctionId == 0)
                    {
                        e.CellData.Value = "<All>";
                    }
                    else
                    {
                        e.CellData.Value = $"<Unknown Id={row.FunctionId}>";
                    }

                    break;
                case "columnManagedObjectAllocationMergedStacksCount":
                    // N0 formats with group separators and no decimals in the current culture, so
                    // a count of 12345 shows as "12,345" in en-US.
                    e.CellData.Value = row.hitCount.ToString("N0");
                    break;
                case "columnManagedObjectAllocationMergedStacksSize":
                    // The size column is filled from the node's totalTime field.
                    e.CellData.Value = row.totalTime.ToString("N0");
                    break;
                case "columnManagedObjectAllocationMergedStacksDeltaCount":
                    var deltaEventCount = row.HitCountDelta;
                    e.CellData.Value = deltaEventCount.ToString("N0");
                    // The count delta is cast to long for ApplyDeltaStyle, while the size delta is
                    // passed as is.
                    this.ApplyDeltaStyle(e.CellData, (long)deltaEventCount);
                    break;
                case "columnManagedObjectAllocationMergedStacksDeltaSize":
                    var deltaEventSize = row.TotalTimeDelta;
                    e.CellData.Value = deltaEventSize.ToString("N0");
                    this.ApplyDeltaStyle(e.CellData, deltaEventSize);
                    break;
            }

            // The FunctionId 0 row gets the bold tooltip font whichever column is being drawn.
            if (row.FunctionId == 0)
            {
                this.host.CommonTools.setBoldToolTipFont(e);
            }

            // Extra styling applies only in a view that has a parent view.
            if (this.parentView != null)
            {
                this.ApplyStyle(e, row);
            }
        }

        /// <summary>
        /// Placeholder event handler.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnPlaceholderClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Placeholder event handler.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnPlaceholderActivated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Placeholder event handler.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnPlaceholderChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the change of the filtering text.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnFilterTextChanged(object sender, EventArgs e)
        {
            // Only empty or whitespace text is applied here, and it goes through
            // OnFilterTextCleared right away. Other text waits until that handler is raised some
            // other way.
            if (string.IsNullOrWhiteSpace(this.filterTextBox2.Text))
            {
                this.OnFilterTextCleared(null, null);
            }
        }

        /// <summary>
        /// Applies the filter text as prefix of the merged stacks.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnFilterTextCleared(object sender, EventArgs e)
        {
            // The raw box text is passed on; ApplyMergedPrefix normalises the trailing wildcard.
            string text = this.filterTextBox2.Text;
            this.ApplyMergedPrefix(text);
        }

        /// <summary>
        /// Applies the filter text to the functions of the stacks.
        /// </summary>
        /// <param name="inputFilterText">Filter text.</param>
        private void ApplyStackFilter(string inputFilterText)
        {
            var filterState = new ApplyFilterState();
            filterState.FilterPattern = inputFilterText;
            // All entries count as matching when CommonTools.doesFilterMatch is true for the
            // pattern or the include-filter button is checked.
            filterState.MatchAllFilters = CommonTools.doesFilterMatch(filterState.FilterPattern) || this.includeFilterButton.Checked;
            // ToList takes a snapshot of the selected entries, so ApplyFilterMatch runs over a
            // fixed list rather than a live query of the map.
            this.host.FunctionInfoMap
                .Where(FilterPredicates.Instance.HasEntryValue)
                .ToList()
                .ForEach(filterState.ApplyFilterMatch);
        }

        /// <summary>
        /// Applies the prefix text to the functions of the merged stacks.
        /// </summary>
        /// <param name="prefixText">Prefix text.</param>
        private void ApplyMergedPrefix(string prefixText)
        {
            var prefixState = new ApplyPrefixState();
            prefixState.FocusPattern = prefixText;
            // Any trailing stars are collapsed to one. "Foo**" and "Foo" both become "Foo*", and a
            // null box text becomes "*" because null?.TrimEnd yields null and null + "*" is "*".
            prefixState.FocusPattern = prefixState.FocusPattern?.TrimEnd('*') + "*";
            prefixState.MatchAllFocus = CommonTools.doesFilterMatch(prefixState.FocusPattern);
            this.host.FunctionInfoMap
                .Where(FilterPredicates.Instance.HasNonNullEntry)
                .ToList()
                .ForEach(prefixState.ApplyFocusMatch);

            // The cached root and stack nodes are dropped before the counterpart rows are rebound,
            // and the stacks tree is redrawn only when visible.
            this.currentRootNode = null;
            this.lastStackNodes = null;
            this.BindCounterpartRows();
            if (this.stacksTree.Visible)
            {
                this.stacksTree.UpdateRows();
            }

            if (this.parentView != null)
            {
                // The parent gets the already-normalised pattern, so its own trim-and-append
                // returns the same string. The recursion stops at a view with no parent.
                this.parentView.ApplyMergedPrefix(prefixState.FocusPattern);
            }
        }

        /// <summary>
        /// Handle child node expansion when the user expands the top-level
        /// items in the virtual tree.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            // A fresh AnalysisHost carries the progress, filter, cancellation and node data for
            // this expansion to the worker objects.
            var analysis = new AnalysisHost();
            analysis.Owner = this;

            // Only the first level-0 expansion builds cachedRoots; later level-0 expansions reuse
            // it in the branch below.
            if (e.Row.Level == 0 && this.cachedRoots == null)
            {
                this.cachedRoots = new ObjectNode(this.allocationData.Names);
                analysis.ProgressInfo = this.host.UpdateProgressStart("Root Stack processsing...");
                this.host?.ProgressIndicator?.BeginWait(this.SummaryTree);
                analysis.FilterPattern = this.host.CommonTools.getFilterText(this.highlightTextBox);
                Task task = null;

                // The cancellation source is created once and then shared by every later build.
                if (this.cancellationSource == null)
                {
                    this.cancellationSource = new CancellationTokenSource();
                }

                analysis.ConcurrencyOptions = new ParallelOptions()
                {
                    CancellationToken = this.cancellationSource.Token,
                    MaxDegreeOfParallelism = Environment.ProcessorCount,
                };

                // The row item picks the worker. A List<ISimpleNode> runs AnalysisContext over the
                // partition from 0 to its count; otherwise a List<IRootSiteStat> goes to
                // RootSiteChunkRunner. If it is neither, task stays null, the wait loop is
                // skipped, and the empty cachedRoots yields no children.
                analysis.Nodes = e.Row.Item as List<ISimpleNode>;
                if (analysis.Nodes != null)
                {
                    var context = new AnalysisContext();
                    context.OwnerState = analysis;
                    context.PartitionStart = 0;
                    context.PartitionEnd = context.OwnerState.Nodes?.Count ?? 0;
                    task = Task.Factory.StartNew(context.RunParallelWork, this.cancellationSource.Token);
                }
                else
                {
                    var runner = new RootSiteChunkRunner();
                    runner.Host = analysis;
                    runner.Stats = e.Row.Item as List<IRootSiteStat>;
                    if (runner.Stats != null)
                    {
                        runner.ProcessedCount = 0;
                        runner.TotalCount = runner.Stats?.Count ?? 0;
                        task = Task.Factory.StartNew(runner.RunParallel);
                    }
                }

                // InvokeRequired is read once, so messages are pumped only when this handler runs
                // on the control's own thread.
                var showStackProgressIndicator = this.InvokeRequired;
                // Polls every UiHelper.UISleepCheckRate milliseconds until the task completes, is
                // canceled or faults, or the connector shuts down or the host is disposed.
                while (task != null && !task.IsCompleted && !task.IsCanceled && !task.IsFaulted && !RtaConnector.IsShuttingDown && !this.host.WasDisposed)
                {
                    Thread.Sleep(UiHelper.UISleepCheckRate);
                    if (!showStackProgressIndicator)
                    {
                        // DoEvents keeps the window painting and responding while the UI thread
                        // waits on the task.
                        Application.DoEvents();
                    }
                }

                this.host?.ProgressIndicator?.EndWait(this.SummaryTree);
                analysis.ProgressInfo.FinishJobThread();

                // The children come from cachedRoots, which the worker filled in, and are sorted
                // by the current column.
                var ret = this.GetSortedChildren(this.cachedRoots);
                e.Children = ret;
                return;
            }

            if (e.Row.Level == 0 && this.cachedRoots != null)
            {
                e.Children = this.GetSortedChildren(this.cachedRoots);
                return;
            }

            // Level-1 rows are also expanded through SummaryTree.ExpandRow; then any ObjectNode
            // row gets its sorted children.
            if (e.Row.Level == 1)
            {
                this.SummaryTree.ExpandRow(e.Row);
            }

            if (e.Row.Item is ObjectNode node)
            {
                e.Children = this.GetSortedChildren(node);
            }
        }

        /// <summary>
        /// Determines whether a root site should be displayed or not.
        /// </summary>
        /// <param name="row">The root site.</param>
        /// <param name="filter">The filter text.</param>
        /// <returns>True or false.</returns>
        private bool MatchesStackFilter(RootSiteTree row, string filter)
        {
            // Returns true at once when CommonTools.doesFilterMatch accepts the pattern or fast
            // refresh is checked. Otherwise a null row or path is rejected, and any matching node
            // on the path accepts the row.
            var typeFilter = new NodeTypeMatchFilter();
            typeFilter.Pattern = filter;
            if (CommonTools.doesFilterMatch(typeFilter.Pattern))
            {
                return true;
            }

            if (this.fastRefreshButton.Checked)
            {
                return true;
            }

            if (row == null || row.TypeRefPath == null)
            {
                return false;
            }

            return row.TypeRefPath.Any(typeFilter.MatchesNode);
        }

        /// <summary>
        /// Parse and add the path of a root site.
        /// </summary>
        /// <param name="rootSite">Root site to be parsed.</param>
        /// <param name="stat">A <see cref="IRootSiteStat"/>.</param>
        /// <returns>Whether the root site with the given stat is added or not.</returns>
        private bool AddRootPath(RootSiteTree rootSite, IRootSiteStat stat)
        {
            // A null root site is rejected. Otherwise true is returned even when the last level
            // cannot be resolved and the walk stops early.
            if (rootSite == null)
            {
                return false;
            }

            // The walk starts at cachedRoots, so OnGetChildren must have created it before any
            // path is added.
            ObjectNode currentNode = this.cachedRoots;
            for (int i = 0; i < rootSite.TypeRefPath.Count; ++i)
            {
                ISimpleNode currentEntry = rootSite.TypeRefPath[i];
                int currentTypeId = currentEntry.TypeNameId;
                // Each level's field id comes from the entry before it, and the first level uses
                // 0. For a path [A, B, C], A is keyed (A, 0), B is keyed (B, A's field id), and
                // C's key comes from ResolveReferenceKey.
                int fieldName = i >= 1 ? rootSite.TypeRefPath[i - 1].ParentReferenceFieldNameId : 0;
                ParentKey funcNameAndTypeId;
                if (i != rootSite.TypeRefPath.Count - 1)
                {
                    funcNameAndTypeId = new ParentKey(currentTypeId, fieldName);
                }
                else
                {
                    // For the last entry, the key is built from its type name; a null key ends the
                    // walk, and the levels already visited keep their added totals.
                    funcNameAndTypeId = this.ResolveReferenceKey(currentEntry);
                    if (funcNameAndTypeId == null)
                    {
                        break;
                    }
                }

                ObjectNode child = null;
                // The parent lock guards the lookup and insert into Parents, and the nested child
                // lock guards the counters. The locks are always taken parent first, then child.
                lock (currentNode)
                {
                    if (!currentNode.Parents.TryGetValue(funcNameAndTypeId, out child))
                    {
                        child = new ObjectNode(this.allocationData.Names)
                        {
                            TypeNameId = funcNameAndTypeId.typeNameId,
                            IncomingRefId = funcNameAndTypeId.incomingRefId,
                        };
                        currentNode.Parents[funcNameAndTypeId] = child;
                    }

                    lock (child)
                    {
                        // Every node on the path gets the stat's count and size added, so a node's
                        // totals are the sum over all paths that pass through it.
                        child.Count += stat.Count;
                        child.Size += stat.Size;
                    }
                }

                currentNode = child;
            }

            return true;
        }

        /// <summary>
        /// Resolves the reference key of a node from its type name.
        /// </summary>
        /// <param name="node">The node to be resolved.</param>
        /// <returns>The reference key, or null if it cannot be resolved.</returns>
        private ParentKey ResolveReferenceKey(ISimpleNode node)
        {
            // Both nodesByName and allocationData.Names are read and written only inside this lock
            // on the name table.
            lock (this.allocationData.Names)
            {
                string typeName = node.TypeName;
                if (typeName == null)
                {
                    return null;
                }

                ParentKey funcNameAndTypeId;
                // A cached key is returned without parsing the name again.
                this.nodesByName.TryGetValue(typeName, out funcNameAndTypeId);
                if (funcNameAndTypeId != null)
                {
                    return funcNameAndTypeId;
                }

                // The text before the first "->" becomes the field name and the text after it
                // becomes the type name, both trimmed. For example, "m_items -> List" gives the
                // field "m_items" and the type "List".
                int idx = typeName.IndexOf("->");
                if (idx >= 0)
                {
                    var matcher = new KeyValueMatcher();
                    matcher.FirstValue = typeName.Substring(0, idx).Trim();
                    // FirstOrDefault over the dictionary returns a default pair with Key 0 when
                    // nothing matches, so a key of 0 means the name is new.
                    var kPair = this.allocationData.Names.FirstOrDefault(matcher.MatchesFirst);
                    int fieldNameId = 0;
                    if (kPair.Key != 0)
                    {
                        fieldNameId = kPair.Key;
                    }
                    else
                    {
                        // A new name gets the id Count + 1; with 10 names it is stored under id
                        // 11.
                        fieldNameId = this.allocationData.Names.Count + 1;
                        this.allocationData.Names[fieldNameId] = matcher.FirstValue;
                    }

                    matcher.SecondValue = typeName.Substring(idx + 2).Trim();
                    var typeKPair = this.allocationData.Names.FirstOrDefault(matcher.MatchesSecond);
                    int typeNameId = 0;
                    if (typeKPair.Key != 0)
                    {
                        typeNameId = typeKPair.Key;
                    }
                    else
                    {
                        typeNameId = this.allocationData.Names.Count + 1;
                        this.allocationData.Names[typeNameId] = matcher.SecondValue;
                    }

                    // The type id goes first and the field id second, the same (type, field)
                    // order AddRootPath uses for the other levels.
                    funcNameAndTypeId = new ParentKey(typeNameId, fieldNameId);
                    // The parsed key is cached under the full name, so the same name resolves
                    // through the lookup above next time.
                    this.nodesByName[typeName] = funcNameAndTypeId;
                    return funcNameAndTypeId;
                }

                // A name without "->" has null stored for it and returns null, which ends the path
                // walk in AddRootPath.
                this.nodesByName[typeName] = null;
                return null;
            }
        }

        /// <summary>
        /// Returns the list of child nodes that should be displayed by the virtual tree.
        /// </summary>
        /// <param name="node">The stats node.</param>
        /// <returns>The list of nodes to be displayed.</returns>
        private List<ObjectNode> GetSortedChildren(ObjectNode node)
        {
            try
            {
                var sortState = new ChildSortState();
                // The default sort column is used when none is set. The direction factor is 1 for
                // ascending and -1 for descending.
                this.SummaryTree.SortColumn = this.SummaryTree.SortColumn ?? this.defaultSortColumn;
                sortState.Direction = this.SummaryTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;
                if (node != null && node.Parents != null)
                {
                    var sortedChildren = node.Parents.Values.ToList();
                    // Only the count and size columns reorder the children; any other column
                    // leaves them in the dictionary's value order.
                    switch (this.SummaryTree.SortColumn.Name)
                    {
                        case "columnManagedObjectRootPathsCount":
                            sortedChildren.Sort(sortState.CompareCount);
                            break;
                        case "columnManagedObjectRootPathsSize":
                            sortedChildren.Sort(sortState.CompareSize);
                            break;
                    }

                    return sortedChildren;
                }
            }
            catch
            {
            }

            // A null node, a null Parents map or any exception while sorting gives an empty child
            // list.
            return new List<ObjectNode>();
        }

        /// <summary>
        ///  Manages the cell data of the tree.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Cell data.</param>
        private void OnRootPathCellData(object sender, GetCellDataEventArgs e)
        {
            var node = e.Row.Item as ObjectNode;
            if (node == null)
            {
                return;
            }

            switch (e.Column.Name)
            {
                case "columnManagedObjectRootPathsPrefix":
                    CommonTools.setPrefixCellData(e, false);
                    break;
                case "columnManagedObjectRootPathsTypeName":
                    e.CellData.Value = node.Name;
                    // The tooltip helper takes a FunctionInfo, so one is built from the type name
                    // with ".///" appended.
                    FunctionInfo typeName = new FunctionInfo(node.Name + ".///");
                    if (typeName != null)
                    {
                        this.host.CommonTools.addTooltip(e, typeName);
                    }

                    break;
                case "columnManagedObjectRootPathsFieldName":
                    e.CellData.Value = node.IncomingRefName;
                    // The field tooltip is prefixed with "->", the same separator
                    // ResolveReferenceKey splits names on.
                    this.host.CommonTools.addTooltip(e, "->" + node.IncomingRefName);
                    break;
                case "columnManagedObjectRootPathsCount":
                    e.CellData.Value = node.Count.ToString("N0");
                    break;
                case "columnManagedObjectRootPathsSize":
                    e.CellData.Value = node.Size.ToString("N0");
                    break;
                default:
                    break;
            }

            // Rows at levels 0 and 1 get the bold tooltip font.
            if (e.Row.Level <= 1)
            {
                this.host.CommonTools.setBoldToolTipFont(e);
            }
        }

        /// <summary>
        /// Updates the tree data.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="m">Event arguments.</param>
        private void OnRefreshRequested(object sender, EventArgs e) => this.SummaryTree.UpdateRows();
    }
}
