/*
 * Shows, for one selected call-tree node, every descendant that has its own CPU or clock time as a
 * flat list, grouped by namespace, class or function, with a text filter and sortable time and
 * percentage columns. SetSourceAndSelection stores the parent, and UpdateTreeView queues
 * ThreadPoolUpdateAsynchronously, which serialises rebuilds using a counter, a skip flag and a
 * timestamp, all guarded by lock(this). The tree's GetChildren handler builds the root rows:
 * CountTriggerOfTriggers flattens the subtree, ContributorRowFilter filters it, CallTreeFilter
 * groups it and SortContributors orders it. The result is cached per parent, and the filter box
 * and group buttons clear that cache.
 */
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Analysis
{
    internal sealed partial class ContributorsControl2 : CallTreeControlBase
    {
        /// <summary>
        /// Set by a newer rebuild request while an older one is still running.
        /// GetPerformanceContributorChildren, UpdateChildrenForRootElement and UpdateChildren check
        /// it and stop early, so the running rebuild ends quickly and hands over. Only the final
        /// step of ThreadPoolUpdateAsynchronously clears it.
        /// </summary>
        private bool shouldSkipUpdates;
        /// <summary>
        /// Counts rebuilds in progress. It is raised only from zero and under lock(this), so in
        /// this code it only ever holds 0 or 1.
        /// </summary>
        private int updateContribCounter;
        /// <summary>
        /// The ContribParent for which the cached list in the next field was built. The root rows
        /// come from the cache only when this matches ContribParent and that list is non-null.
        /// </summary>
        private CallTreeNode4 contributorInfoParentWhenLastUpdatedSearchFilter;
        /// <summary>
        /// The flat, filtered contributor list last built for the root. Setting it to null forces
        /// the next root request to walk and filter the subtree again.
        /// </summary>
        private List<CallTreeNode4> contributorInfosAndFilteredWhenLastExpanCollapseRows;
        /// <summary>
        /// Debounce timer for the filter box. Every keystroke replaces it with a new one.
        /// </summary>
        private System.Windows.Forms.Timer _contributorTimerFilter;
        /// <summary>
        /// Set by ApplyColumnSettings, and nothing here resets it. While it is true, every cell
        /// request also runs FilterBySQLAttributes.
        /// </summary>
        private bool shouldUpdateWidthOfHeader;
        private CallTreeNode4 selectedItem;
        private IStackSampleSink callTreeViewerContext;
        private ToolStripContainer toolStripContainerContributors;
        private ToolStrip toolStripContributors;
        private ToolStripLabel toolStripLabel17;
        private ToolStripTextBox toolStripTextBoxFilterPerformanceContributors;
        private ToolStripButton toolStripButtonPerformanceContributorsInstantFilter;
        private ToolStripSeparator toolStripSeparator29;
        private ToolStripButton toolStripButtonPerformanceContributorsGroupByNamespace;
        private ToolStripButton toolStripButtonPerformanceContribsGroupByClassName;
        private ToolStripButton toolStripButtonPerformanceContribGroupFunctions;
        private VirtualTreeEx virtualTreeExPerformanceContributors;
        private Column columnPerformanceContribThreadId;
        private Column columnPerformanceContribPrefixColumn;
        private Column columnPerformanceContribFunctionName;
        private Column columnPerformanceContribClockTime;
        private Column columnPerformanceContribCPUTime;
        private Column columnPerformanceContribDeltaClockTime;
        private Column columnPerformanceContribDeltaCPUTime;
        private Column columnPerformanceContribDeltaClockTimePercent;
        private Column columnPerformanceContribDeltaCPUTimePercent;
        private IContainer components;
        /// <summary>
        /// Start time of the newest rebuild request. A request that had to wait and then finds a
        /// later timestamp gives up, so of several queued requests only the newest one rebuilds.
        /// </summary>
        private DateTime lastUpdate = DateTime.MinValue;

        /// <summary>
        /// Designer constructor: it creates the controls but wires no handlers, columns or data
        /// source.
        /// </summary>
        public ContributorsControl2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: ConfigureTreeView adds the columns before ConfigureTimeHeader
        /// registers progress columns by name, sets the sort column and hooks the tree events. The
        /// tree is then moved into the container's content panel, which OnSizeChanged sizes by
        /// hand.
        /// </summary>
        public ContributorsControl2(IAnalysisContext context)
            : base(context)
        {
            InitializeComponent();
            this.ConfigureTreeView();
            this.ConfigureTimeHeader();
            this.virtualTreeExPerformanceContributors.DataSource = new ArrayList();
            this.virtualTreeExPerformanceContributors.RowBindings.Add(this.TraceSession.CommonTools.LightGrayBinding);
            this.toolStripContainerContributors.ContentPanel.Controls.Add(this.virtualTreeExPerformanceContributors);
            this.toolStripTextBoxFilterPerformanceContributors.TextChanged += AnyTextChanged;
            this.virtualTreeExPerformanceContributors.SelectionChanged += VirtualTreeExPerformanceContributors_SelectionChanged;
            this.virtualTreeExPerformanceContributors.CellDoubleClick += VirtualTreeExPerformanceContributors_CellDoubleClick;
        }

        /// <summary>
        /// Set only by SetSourceAndSelection, to what parent.CopyNode returns. A null parent leaves
        /// it null, and then the root request produces no rows.
        /// </summary>
        public CallTreeNode4 ContribParent { get; private set; }

        /// <summary>
        /// The contributor given by the caller, not the clicked row. The percentage denominators,
        /// RootClockTimeTotal, RootCpuTimeTotal and the double-click thread id are all read from
        /// it.
        /// </summary>
        public CallTreeNode4 SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            private set
            {
                this.selectedItem = value;
            }
        }

        /// <summary>
        /// Receives the thread id and stack of a double-clicked contributor. While it is null,
        /// double-clicks do nothing.
        /// </summary>
        public IStackSampleSink CallTreeViewerContext
        {
            get
            {
                return this.callTreeViewerContext;
            }
            internal set
            {
                this.callTreeViewerContext = value;
            }
        }

        /// <summary>
        /// Places the content panel below the tool strip by hand. With the designer sizes, a
        /// 744×352 control and a 25-pixel strip give a 744×327 panel at top 25, and the tree takes
        /// that same size.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (this.toolStripContainerContributors != null)
            {
                this.toolStripContainerContributors.Size = this.Size;
                this.toolStripContainerContributors.ContentPanel.Top = this.toolStripContributors.Height;
                this.toolStripContainerContributors.ContentPanel.Size = this.toolStripContainerContributors.Size-new Size(0,this.toolStripContainerContributors.ContentPanel.Top);
                if (this.virtualTreeExPerformanceContributors != null)
                {
                    this.virtualTreeExPerformanceContributors.Size = this.toolStripContainerContributors.ContentPanel.Size;
                }
            }
        }


        /// <summary>
        /// Both totals read SelectedItem directly, so a selection must exist before they are
        /// called.
        /// </summary>
        public override long RootClockTimeTotal
        {
            get
            {
                return this.SelectedItem.ClockTime;
            }
        }

        public override long RootCpuTimeTotal
        {
            get
            {
                return this.SelectedItem.CpuTime;
            }
        }

        /// <summary>
        /// Builds a new list on each call, with the base class's call tree first and the
        /// contributors tree second.
        /// </summary>
        public override List<VirtualTreeEx> InnerTreeControls
        {
            get
            {
                return new List<VirtualTreeEx> { this.callTree, this.virtualTreeExPerformanceContributors };
            }
        }

        /// <summary>
        /// Passes the base class's delta, CPU and next-thread column fields, together with cpuMode,
        /// to ChangeModeThreadCPUContextSwitchOnTree. It then trims the captions and fixes the CPU
        /// view and sort below. Setting shouldUpdateWidthOfHeader turns on the
        /// FilterBySQLAttributes step in the cell handler from then on.
        /// </summary>
        public override void ApplyColumnSettings(bool cpuMode = true)
        {
            VirtualTreeEx tree = this.virtualTreeExPerformanceContributors;
            this.shouldUpdateWidthOfHeader = true;
            Column[] deltaColumns = new Column[] { this.columnPerformanceDeltaClockTime2Runtime, this.columnPerformanceDeltaCPUTime2Runtime, this.columnPerformanceCPUTime, this.columnPerformanceDeltaCPUTime, this.columnPerformanceThreadTimeQCPUTimeNextThread, this.columnPerformanceThreadTimeQClockTimeNextThread };
            this.ChangeModeThreadCPUContextSwitchOnTree(cpuMode, tree, deltaColumns);
            foreach (Column column in tree.Columns)
            {
                if (column != null)
                {
                    // Removes the words from every caption. The ?. operators keep a null caption
                    // null instead of throwing.
                    column.Caption = column.Caption?.Replace("Own", string.Empty);
                    column.Caption = column.Caption?.Replace("Total", string.Empty);
                }
            }
            // Both CPU columns are switched on whatever cpuMode was, and delta CPU then becomes
            // the sort column.
            columnPerformanceCPUTime.Active = columnPerformanceDeltaCPUTime.Active = true;
            tree.SortColumn = columnPerformanceDeltaCPUTime;
        }

        /// <summary>
        /// Sets or refreshes the data for the method contributors analysis.
        /// </summary>
        /// <param name="parent">The method or thread contribution information.</param>
        /// <param name="selectedContributor">The selected method contributor.</param>
        public void SetSourceAndSelection(CallTreeNode4 parent, CallTreeNode4 selectedContributor)
        {
            // Clearing the cache key makes the next root request rebuild, even when the new parent
            // is the same object as before.
            this.contributorInfoParentWhenLastUpdatedSearchFilter = null;
            this.ContribParent = parent?.CopyNode(true, false, null, false, false, null);
            this.SelectedItem = selectedContributor;
            // A hidden control only stores the values. OnVisibleChanged runs UpdateTreeView with
            // them once the control is shown.
            if (!this.Visible)
            {
                return;
            }

            this.UpdateTreeView(this.ContribParent, this.SelectedItem);
        }


        /// <summary>
        /// The real work is queued on the thread pool, so the finally block can restore the arrow
        /// cursor before the rebuild finishes. The finally also covers an exception from the base
        /// handler.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                base.OnVisibleChanged(e);
                if (!this.Visible)
                {
                    return;
                }

                this.UpdateTreeView(this.ContribParent, this.SelectedItem);
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Queues the rebuild and returns; ThreadPoolUpdateAsynchronously does the work. A parent
        /// with no Contributors shows a message and queues nothing. A null parent empties the tree
        /// and still queues a rebuild, and with ContribParent null that rebuild's root request adds
        /// no rows.
        /// </summary>
        private void UpdateTreeView(CallTreeNode4 parent, CallTreeNode4 selectedContributor)
        {
            this.SelectedItem = selectedContributor;

            if (parent == null)
            {
                this.EmptyTreeWithMessage(string.Empty);
            }

            if (parent != null)
            {
                if (parent.Contributors.Count == 0)
                {
                    this.EmptyTreeWithMessage("No contributor for the selected method or function.");
                    return;
                }
            }

            this.SetBusyCursor();

            System.Threading.ThreadPool.QueueUserWorkItem(this.ThreadPoolUpdateAsynchronously);

        }

        /// <summary>
        /// Applies the base zoom first. CommonTools then recomputes the millisecond and percentage
        /// cells of the contributors tree for the new factor; when CommonTools is null, that step
        /// is skipped.
        /// </summary>
        public override void ApplyZoom(double value)
        {
            base.ApplyZoom(value);

            List<VirtualTreeEx> trees = new List<VirtualTreeEx> { this.virtualTreeExPerformanceContributors };
            this.TraceSession.CommonTools?.RefreshMilliSecondsPercentage(trees, value);
        }

        /// <summary>
        /// Prefers the selected contributor's stack and copies the method name of its first IP
        /// frame. Only when there is no stack info and the contributors tree has focus does it fall
        /// back to the selected row's own locator method name.
        /// </summary>
        protected override void CopySelectedItem(VirtualTreeEx treeExEx)
        {
            IStackInfo methodName = this.GetSelectedStackInfo();
            if (methodName == null)
            {
                if (this.virtualTreeExPerformanceContributors.Focused)
                {
                    CallTreeNode4 selRowObj = this.virtualTreeExPerformanceContributors.SelectedItem as CallTreeNode4;
                    if (selRowObj?.LocatorInfo != null)
                    {
                        Clipboard.SetText(selRowObj.LocatorInfo.FunctionInfo.MethodNameWithoutArgs);
                        return;
                    }
                }
            }
            else
            {
                if (methodName.IPStack.Count > 0)
                {
                    Clipboard.SetText(methodName.IPStack?.FirstOrDefault().FunctionInfo?.MethodNameWithoutArgs);
                }
            }
        }

        /// <summary>
        /// Handles only the contributors tree, so any other tree passed in exports nothing here. An
        /// empty column list is passed on instead of the given columns.
        /// </summary>
        protected override void ExportTreeToAscii(VirtualTreeEx treeExEx, List<Column> columns, GetCellDataHandler cellDataHandler)
        {
            if (treeExEx == this.virtualTreeExPerformanceContributors)
            {
                CommonTools.ExportCompleteInfoToAscii<CallTreeNode4>(treeExEx, new List<Column>(), cellDataHandler);
            }
        }

        protected override void ExportSelectedRow(VirtualTreeEx treeExEx, List<Column> columns, GetCellDataHandler cellDataHandler)
        {
            if (treeExEx == this.virtualTreeExPerformanceContributors)
            {
                CommonTools.ExportRowToString<CallTreeNode4>(treeExEx.SelectedRow, new List<Column>(), cellDataHandler);
            }
        }

        /// <summary>
        /// After the thread column is toggled, the previously selected row is set again as
        /// selection, focus and top row, and scrolled into view. The user's place in the list
        /// survives the column change. The base method runs last.
        /// </summary>
        public override void SetThreadColumnActive(bool expand)
        {
            if (expand == this.isInitialized)
            {
                return;
            }

            this.SelectedItem = null;

            this.virtualTreeExPerformanceContributors.UpdateRows();
            this.columnPerformanceContribThreadId.Active = expand;
            Row row = this.virtualTreeExPerformanceContributors?.SelectedRow;
            if (row != null)
            {
                this.virtualTreeExPerformanceContributors.SelectedRow = row;
                this.virtualTreeExPerformanceContributors.FocusRow = row;
                this.virtualTreeExPerformanceContributors.TopRow = row;
                this.virtualTreeExPerformanceContributors.EnsureItemVisible(row.Item);
            }

            base.SetThreadColumnActive(expand);
        }

        /// <summary>
        /// Re-applies the zoom and then re-sorts by calling OnSortColumnChanged between BeginInit
        /// and EndInit. A non-null but empty DataSource shows the message and skips the re-sort.
        /// </summary>
        public override void RefreshData()
        {
            base.RefreshData();
            this.ApplyZoom(this.ZoomFactor);
            if (this.DataSource != null)
            {
                if (this.DataSource.Count == 0)
                {
                    this.EmptyTreeWithMessage("No contributor for the selected method or function.");
                    return;
                }
            }

            this.SetBusyCursor();

            this.virtualTreeExPerformanceContributors.BeginInit();
            this.OnSortColumnChanged(null,null);
            this.virtualTreeExPerformanceContributors.EndInit();
        }

        /// <summary>
        /// Clears the selection and swaps in an empty data source before the base class clears its
        /// own data.
        /// </summary>
        public override void ClearData()
        {
            this.virtualTreeExPerformanceContributors.SelectedItem = null;
            this.virtualTreeExPerformanceContributors.DataSource = new ArrayList();
            this.virtualTreeExPerformanceContributors.UpdateRows();
            base.ClearData();
        }

        /// <summary>
        /// Returns the caches and the rebuild-control fields to their starting values, including
        /// the base-class caches. The next rebuild then starts with a zero counter, no skip flag
        /// and the minimum timestamp.
        /// </summary>
        public override void ResetState()
        {
            SelectedItem = null;
            contributorInfoParentWhenLastUpdatedSearchFilter = null;
            contributorInfosAndFilteredWhenLastExpanCollapseRows = null;
            cachedParent = null;
            cachedItems = null;
            cachedStackInfo = null;
            updateContribCounter = 0;
            lastUpdate = DateTime.MinValue;
            shouldSkipUpdates = false;
            base.ResetState();
        }

        public override void ApplySortOrder(string timestamp, bool recalculateTotal)
        {
            base.ApplySortOrder(timestamp, recalculateTotal);
        }

        /// <summary>
        /// A selection that has no single contributor behind it (see GetContributorFromItem) leaves
        /// the stack and source view unchanged.
        /// </summary>
        private void VirtualTreeExPerformanceContributors_SelectionChanged(object sender, EventArgs e)
        {
            IStackInfo selectedEvents = this.GetSelectedStackInfo();
            if (selectedEvents == null)
            {
                return;
            }

            this.MainDataContext.ShowStackAndSource(selectedEvents, string.Empty, this.TraceSession.Options, "Performance Contributors - Method Trigger Stack", null);
        }

        /// <summary>
        /// Maps a row item to the contributor whose stack should be shown. A CallTreeReference
        /// gives its ParentContributor. A FunctionRowItem group counts only when it holds exactly
        /// one contributor and that one is a CallTreeReference. Groups of two or more, and every
        /// other item, give null.
        /// </summary>
        internal CallTreeNode4 GetContributorFromItem(object rowItem)
        {
            CallTreeReference parent = rowItem as CallTreeReference;
            if (parent == null)
            {
                FunctionRowItem rtRootItem = rowItem as FunctionRowItem;
                List<CallTreeNode4> c = rtRootItem?.Contributors;
                if (c == null || c.Count != 1)
                {
                    return null;
                }
                var first = c.FirstOrDefault() as CallTreeReference;
                if (first == null)
                {
                    return null;
                }
                return first.ParentContributor;
            }

            return parent.ParentContributor;
        }

        /// <summary>
        /// Null when nothing is selected or the selection maps to no single contributor.
        /// </summary>
        internal IStackInfo GetSelectedStackInfo()
        {
            return this.GetContributorFromItem(this.virtualTreeExPerformanceContributors.SelectedItem)?.StackInfo;
        }

        /// <summary>
        /// GetChildren handler for every row. Rows at level 1 or deeper expand into their node's
        /// Contributors. The root (level 0) gets the flat, filtered, grouped list, served from the
        /// cache when the parent is unchanged. The skip flag is checked before and after the costly
        /// steps, so a superseded rebuild returns without handing children to the tree.
        /// </summary>
        private void GetPerformanceContributorChildren(object sender, GetChildrenEventArgs e)
        {
            if (this.shouldSkipUpdates)
            {
                return;
            }
            if (e.Row.Level >= 1)
            {
                CallTreeNode4 parentInfo = e.Row.Item as CallTreeNode4;
                if (parentInfo == null)
                {
                    return;
                }

                // A ThreadSummaryNode with one or zero contributors gets null children instead of
                // its list.
                if (e.Row.Item is ThreadSummaryNode)
                {
                    if (parentInfo.Contributors.Count <= 1)
                    {
                        e.Children = null;
                        return;
                    }
                }

                e.Children= parentInfo.Contributors;
                // A level-1 row that is the only child of its parent row is expanded at once, so a
                // single group opens without a click.
                if (e.Row.Level == 1) {
                    if (e.Row.ParentRow.ChildItems.Count == 1)
                    {
                        this.virtualTreeExPerformanceContributors.ExpandRow(e.Row);
                    }
                }
                return;
            }

            var contribParent = this.ContribParent;
            if (contribParent == null)
            {
                return;
            }

            // Cache hit: same parent object and a kept list. Walking and filtering are skipped,
            // but grouping and sorting in UpdateChildrenForRootElement still run every time.
            if (contribParent == contributorInfoParentWhenLastUpdatedSearchFilter && this.contributorInfosAndFilteredWhenLastExpanCollapseRows != null)
            {
                CallTreeNode4.IsDirty = true;
                this.UpdateChildrenForRootElement(e, this.contributorInfosAndFilteredWhenLastExpanCollapseRows);
                return;
            }

            if (shouldSkipUpdates)
            {
                return;
            }
            CallTreeNode4.IsDirty = true;
            // The trimmed filter text is applied per node by ContributorRowFilter.
            string filter = this.TraceSession.CommonTools.GetTrimmedNonNull(this.toolStripTextBoxFilterPerformanceContributors);
            List<IParentTreeNode> contributors = new List<IParentTreeNode>();
            Stack<IParentTreeNode> parents = new Stack<IParentTreeNode>();
            CountTriggerOfTriggers(contribParent, contributors, parents);
            // OfType drops any collected node that is not a CallTreeNode4 before filtering.
            var filtered = contributors.OfType<CallTreeNode4>().Where(contributor=>this.ContributorRowFilter(contributor, filter)).ToList();
            if (shouldSkipUpdates)
            {
                return;
            }
            // The cache is stored only after the last skip check, so a rebuild cut short never
            // records a key without its list.
            this.contributorInfosAndFilteredWhenLastExpanCollapseRows = filtered;
            this.contributorInfoParentWhenLastUpdatedSearchFilter = contribParent;
            UpdateChildrenForRootElement(e, filtered);
        }

        /// <summary>
        /// Walks the subtree depth-first and appends to resultChildContribs each descendant that
        /// has its own CPU or clock time. The starting node itself is never added. The parents
        /// stack holds the path from the starting node to the node being visited.
        /// </summary>
        private void CountTriggerOfTriggers(IParentTreeNode parentInfo, List<IParentTreeNode> resultChildContribs, Stack<IParentTreeNode> parents)
        {
            IParentTreeNode x = parentInfo;
            List<CallTreeNode4> tasksToDo = new List<CallTreeNode4>();
            // FunctionRowItem children are left out, together with everything below them.
            foreach (var xRawOnTrigger in x.Children.OfType<CallTreeNode4>())
            {
                if ( !(xRawOnTrigger is FunctionRowItem)) {
                    tasksToDo.Add(xRawOnTrigger);
                }
            }
           
            parents.Push(parentInfo);
            foreach (CallTreeNode4 childInfoOnTrigger in tasksToDo)
            {
                this.CountTriggerOfTriggers(childInfoOnTrigger, resultChildContribs, parents);
                // Children are visited before their node is added, so descendants come before
                // their ancestor. For A→B→C with B own CPU 3 and C own clock 5, the result is [C,
                // B]; if both of B's own times were 0, it would be [C].
                if (childInfoOnTrigger.OwnCpuTime != 0 || childInfoOnTrigger.OwnClockTime != 0)
                {
                    // The CopyNode result has its children cleared, so each entry in the flat list
                    // stands alone without a subtree.
                    var resultChild = childInfoOnTrigger.CopyNode(false, false, null, false, false, null);
                    resultChild.ClearChildren();
                    resultChildContribs.Add(resultChild);
                }
               
            }
            parents.Pop();
        }

        /// <summary>
        /// Walks the ancestor stack from the most recent entry. It returns true as soon as any
        /// ancestor with locator info has a FunctionInfo equal to the child's.
        /// </summary>
        private bool HasSameLocatorInfoAsParents(IParentTreeNode childInfo, Stack<IParentTreeNode> parents)
        {
            foreach (object parentAsObject in parents)
            {
                CallTreeNode4 parent = (CallTreeNode4)parentAsObject;
                if (parent.LocatorInfo != null)
                {
                    if (parent.LocatorInfo.FunctionInfo.Equals(childInfo.LocatorInfo.FunctionInfo))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// CallTreeFilter.UpdateTotalRows groups the flat list according to the three toggle
        /// buttons. ParentContributor.Contributors then becomes the root rows, sorted recursively.
        /// IsDirty is cleared only when the children are handed over, so a run cut short leaves it
        /// true.
        /// </summary>
        private void UpdateChildrenForRootElement(GetChildrenEventArgs e, List<CallTreeNode4> contributorsNotChildren)
        {
            CallTreeFilter parent = new CallTreeFilter(this.virtualTreeExPerformanceContributors);
            
            bool groupByNamespace = toolStripButtonPerformanceContributorsGroupByNamespace.Checked;
            bool groupByClassName = toolStripButtonPerformanceContribsGroupByClassName.Checked;
            bool groupByFunction = toolStripButtonPerformanceContribGroupFunctions.Checked;
            parent.UpdateTotalRows(contributorsNotChildren, false, groupByNamespace, groupByClassName, groupByFunction);
            if (shouldSkipUpdates)
            {
                return;
            }

            List<CallTreeNode4> toShow = parent.ParentContributor.Contributors;
            SortContributors(toShow);

            CallTreeNode4.IsDirty = false;
            e.Children = toShow;
        }

        /// <summary>
        /// Sorts in place and recursively. "Performance" and "Contrib" are removed from the column
        /// name, so both "columnPerformanceContribCPUTime" and a base column named
        /// "columnPerformanceCPUTime" become "columnCPUTime". dir is 1 for ascending and -1 for
        /// descending, and each comparer multiplies its sign by it. With no sort column nothing is
        /// sorted, nested lists included.
        /// </summary>
        private void SortContributors(List<CallTreeNode4> contributorsNow)
        {
            if (virtualTreeExPerformanceContributors.SortColumn == null)
            {
                return;
            }
            int dir = this.virtualTreeExPerformanceContributors.SortColumn.SortDirection ==
                      ListSortDirection.Ascending
                ? 1
                : -1;
            string sortDir = this.virtualTreeExPerformanceContributors.SortColumn?.Name?.Replace("Performance", string.Empty)?.Replace("Contrib", string.Empty);

            switch (sortDir)
            {
                case "columnThreadId":
                    // Rank comes from ThreadInfos, and a thread not listed there counts as rank 0.
                    // Equal ranks fall back to the thread id: ranks 2 and 2 with ids 10 and 7 give
                    // sign(3) = 1, so ascending puts id 7 first.
                    contributorsNow.Sort((x, y) =>
                    {
                        int rankx = this.ThreadInfos.FirstOrDefault(t => t.ThreadId == x.ThreadId)?.Rank ?? 0;
                        int ranky = this.ThreadInfos.FirstOrDefault(t => t.ThreadId == y.ThreadId)?.Rank ?? 0;

                        if (rankx == ranky)
                        {
                            return Math.Sign(x.ThreadId - y.ThreadId) * dir;
                        }
                        return Math.Sign(rankx - ranky) * dir;
                    });
                    break;
                case "columnCPUTime":
                    // Compares own times, the same values the CPU and clock cells display.
                    contributorsNow.Sort((x, y) => Math.Sign(x.OwnCpuTime - y.OwnCpuTime) * dir);
                    break;
                case "columnClockTime":
                    contributorsNow.Sort((x, y) => Math.Sign(x.OwnClockTime - y.OwnClockTime) * dir);
                    break;
                case "columnDeltaCPUTime":
                    contributorsNow.Sort((x, y) =>
                    {
                        // A reference is compared by its ParentContributor and a group by its
                        // summed field, matching the values the delta cells show.
                        if (x is CallTreeReference xReference)
                        {
                            x = xReference.ParentContributor;
                        }
                        if (y is CallTreeReference yReference)
                        {
                            y = yReference.ParentContributor;
                        }

                        long xValue = x is FunctionRowItem xAsHeader ? xAsHeader.NextThreadTransitionCPUTimeSum : x.NextThreadTransitionCPUTime;
                        long yValue = y is FunctionRowItem xAsHeader2 ? xAsHeader2.NextThreadTransitionCPUTimeSum : y.NextThreadTransitionCPUTime;
                        return Math.Sign(xValue - yValue) * dir;
                    });
                    break;
                case "columnDeltaClockTime":
                    contributorsNow.Sort((x, y) =>
                    {
                        if (x is CallTreeReference xReference)
                        {
                            x = xReference.ParentContributor;
                        }
                        if (y is CallTreeReference yReference)
                        {
                            y = yReference.ParentContributor;
                        }

                        long xValue = x is FunctionRowItem xAsHeader ? xAsHeader.NextThreadTransitionClockTimeSum : x.NextThreadTransitionClockTime;
                        long yValue = y is FunctionRowItem xAsHeader2 ? xAsHeader2.NextThreadTransitionClockTimeSum : y.NextThreadTransitionClockTime;
                        return Math.Sign(xValue - yValue) * dir;
                    });

                    break;
                case "columnFunctionName":
                    // Ordinal name comparison that does not use dir, so this column sorts
                    // ascending in either direction.
                    contributorsNow.Sort((x, y) => String.CompareOrdinal(x.LocatorInfo.FunctionInfo.MethodNameWithoutArgs, y.LocatorInfo.FunctionInfo.MethodNameWithoutArgs));
                    break;
            }

            // Every nested contributor list is sorted by the same column.
            foreach (var child in contributorsNow)
            {
                SortContributors(child.Contributors);
            }
        }

        /// <summary>
        /// Cell data handler. Time columns convert ticks to milliseconds by dividing by
        /// CpuFrequency and multiplying by 1000. Delta and delta-percent cells take the referenced
        /// contributor's value for a CallTreeReference and the Sum field for a FunctionRowItem
        /// group. Any exception is swallowed, leaving the cell with whatever had been set so far.
        /// </summary>
        private void GetPerformanceContributorRowData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                // With no SelectedItem, every cell stays blank.
                if (SelectedItem == null)
                {
                    return;
                }

                // These totals stay 0 until a filtered list has been built. With a zero
                // denominator, the percentage columns below show 0.
                long selectedCPUTotalMinusExclusive = 0;
                long selectedClockTotalMinusExclusive = 0;
                long syncCSwitchToCPUTotalMinusExclusive = 0;
                long syncCSwitchToClockTotalMinusExclusive = 0;
                if (this.contributorInfoParentWhenLastUpdatedSearchFilter != null)
                {
                    // Each denominator is the selected item's total minus its own part, so a row
                    // is measured against what the selected item spent below itself.
                    selectedCPUTotalMinusExclusive = SelectedItem.CpuTotalTime - SelectedItem.CpuTime;
                    selectedClockTotalMinusExclusive = SelectedItem.ClockTotalTime - SelectedItem.ClockTime;
                    syncCSwitchToCPUTotalMinusExclusive = SelectedItem.NextThreadTransitionCPUTimeTotal - SelectedItem.NextThreadTransitionCPUTime;
                    syncCSwitchToClockTotalMinusExclusive = SelectedItem.NextThreadTransitionClockTimeTotal - SelectedItem.NextThreadTransitionClockTime;
                }

                CallTreeNode4 rowItem = e.Row.Item as CallTreeNode4;
                if (rowItem == null)
                {
                    return;
                }

                string columnName = e.Column.Name?.Replace("Performance", string.Empty)?.Replace("Contrib", string.Empty);
                switch (columnName)
                {
                    case "columnThreadId":
                        e.CellData.Value = this.TraceSession.GetFunctionNameById(rowItem.ThreadId);
                        break;
                    case "columnPrefixColumn":
                        {
                            // The prefix column is filled entirely by the shared helper.
                            Pelreza.RuntimeAnalyzer.Controls.CommonTools.PrefixColumn(e);
                            break;
                        }

                    case "columnFunctionName":
                        {
                            if (rowItem.LocatorInfo == null)
                            {
                                break;
                            }
                            e.CellData.Value = rowItem.LocatorInfo.FunctionInfo.MethodNameWithoutArgs;
                            this.TraceSession.CommonTools.SelectStackInfo(e, rowItem.LocatorInfo.FunctionInfo);
                            break;
                        }

                    case "columnClockTime":
                        // For example, OwnClockTime 6,000 with CpuFrequency 3,000,000 gives 2.00
                        // ms.
                        double clockTimeMs = rowItem.OwnClockTime / (double)this.CpuFrequency * 1000.0;
                        e.CellData.Value = clockTimeMs;
                        e.CellData.Format = "{0:N2}";
                        break;
                    case "columnDeltaClockTime":
                        double deltaC = rowItem.NextThreadTransitionClockTime / (double)this.CpuFrequency * 1000.0;
                        if (rowItem is CallTreeReference clockReference)
                        {
                            deltaC = clockReference.ParentContributor.NextThreadTransitionClockTime / (double)this.CpuFrequency * 1000.0;
                        }
                        else if (rowItem is FunctionRowItem clockGroup)
                        {
                            deltaC = clockGroup.NextThreadTransitionClockTimeSum / (double)this.CpuFrequency * 1000.0;
                        }
                        e.CellData.Value = deltaC;
                        // FormatProgressColumn formats the cell using the value just computed.
                        this.FormatProgressColumn(e.CellData, deltaC);
                        break;
                    case "columnDeltaClockTimePercent":
                        double valuePerc = rowItem.NextThreadTransitionPercentInThreadClockTime;
                        if (rowItem is CallTreeReference clockPercentReference)
                        {
                            valuePerc = clockPercentReference.ParentContributor.NextThreadTransitionPercentInThreadClockTime;
                        }
                        else if (rowItem is FunctionRowItem clockPercentGroup)
                        {
                            valuePerc = clockPercentGroup.NextThreadTransitionPercentInThreadClockTimeSum;
                        }
                        e.CellData.Value = valuePerc;
                        this.FormatProgressColumn(e.CellData, valuePerc);
                        break;
                    case "columnCPUTime":
                        double value = rowItem.OwnCpuTime / (double)this.CpuFrequency * 1000.0;
                        e.CellData.Value = value;
                        e.CellData.Format = "{0:N2}";
                        break;
                    case "columnDeltaCPUTime":
                        double delta = rowItem.NextThreadTransitionCPUTime / (double)this.CpuFrequency * 1000.0;
                        if (rowItem is CallTreeReference cpuReference)
                        {
                            delta = cpuReference.ParentContributor.NextThreadTransitionCPUTime / (double)this.CpuFrequency * 1000.0;
                        }
                        else if (rowItem is FunctionRowItem cpuGroup)
                        {
                            delta = cpuGroup.NextThreadTransitionCPUTimeSum / (double)this.CpuFrequency * 1000.0;
                        }
                        e.CellData.Value = delta;
                        this.FormatProgressColumn(e.CellData, delta);
                        break;
                    case "columnDeltaCPUTimePercent":
                        double valueCpuPerc = rowItem.NextThreadTransitionPercentInThreadCPUTime;
                        if (rowItem is CallTreeReference cpuPercentReference)
                        {
                            valueCpuPerc = cpuPercentReference.ParentContributor.NextThreadTransitionPercentInThreadCPUTime;
                        }
                        else if (rowItem is FunctionRowItem cpuPercentGroup)
                        {
                            valueCpuPerc = cpuPercentGroup.NextThreadTransitionPercentInThreadCPUTimeSum;
                        }
                        e.CellData.Value = valueCpuPerc;
                        this.FormatProgressColumn(e.CellData, valueCpuPerc);
                        break;
                    case "columnClockTime2Runtime":
                        // A rounded whole percentage drawn as a bar only, because the text is
                        // hidden.
                        int percentOwnClock = selectedClockTotalMinusExclusive == 0 ? 0 : (int)Math.Round((100.0 * rowItem.OwnClockTime / selectedClockTotalMinusExclusive), 0);
                        e.CellData.Value = percentOwnClock;
                        e.CellData.ShowText = false;
                        break;
                    case "columnCPUTime2Runtime":
                        // For example, CpuTotalTime 1,000 and CpuTime 200 give a denominator of
                        // 800; a row with OwnCpuTime 200 shows 25.
                        int percentOwnCpu = selectedCPUTotalMinusExclusive == 0 ? 0 : (int)Math.Round((100.0 * rowItem.OwnCpuTime / selectedCPUTotalMinusExclusive), 0);
                        e.CellData.Value = percentOwnCpu;
                        e.CellData.ShowText = false;
                        break;
                    case "columnDeltaClockTime2Runtime":
                        // Reads the Sum field on every row type, unlike the delta cells above,
                        // which switch on the row's type.
                        int syncPercentOwnClock = syncCSwitchToClockTotalMinusExclusive == 0 ? 0 : (int)Math.Round((100.0 * rowItem.NextThreadTransitionClockTimeSum / syncCSwitchToClockTotalMinusExclusive), 0);
                        e.CellData.Value = syncPercentOwnClock;
                        e.CellData.ShowText = false;
                        break;
                    case "columnDeltaCPUTime2Runtime":
                        int syncPercentOwnCpu = syncCSwitchToCPUTotalMinusExclusive == 0 ? 0 : (int)Math.Round((100.0 * rowItem.NextThreadTransitionCPUTimeSum / syncCSwitchToCPUTotalMinusExclusive), 0);
                        e.CellData.Value = syncPercentOwnCpu;
                        e.CellData.ShowText = false;
                        break;
                }

                // Runs after the switch for every column, including the ones no case handles.
                this.TraceSession.CommonTools.SetTextColorAndMarkUngrouped(e);
                if (this.shouldUpdateWidthOfHeader)
                {
                    this.FilterBySQLAttributes(e, rowItem);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The button's Checked state has already flipped through CheckOnClick. Dropping only the
        /// cached list, not its key, is enough to make the next root request group again with the
        /// new setting.
        /// </summary>
        private void ToolStripButtonPerformanceContributorsGroupByNamespace_Click(object sender, EventArgs e)
        {
            this.contributorInfosAndFilteredWhenLastExpanCollapseRows = null;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.virtualTreeExPerformanceContributors.UpdateRows();
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Same invalidation and refresh as the namespace button.
        /// </summary>
        private void ToolStripButtonPerformanceContribsGroupByClassName_Click(object sender, EventArgs e)
        {
            this.contributorInfosAndFilteredWhenLastExpanCollapseRows = null;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.virtualTreeExPerformanceContributors.UpdateRows();
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Same invalidation and refresh as the namespace button.
        /// </summary>
        private void ToolStripButtonPerformanceContribGroupFunctions_Click(object sender, EventArgs e)
        {
            this.contributorInfosAndFilteredWhenLastExpanCollapseRows = null;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.virtualTreeExPerformanceContributors.UpdateRows();
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        private void RefreshContributorRows(object sender, EventArgs e)
        {
            this.virtualTreeExPerformanceContributors.UpdateRows();
        }

        /// <summary>
        /// The UI-thread half of a rebuild. It resumes the data updates that
        /// ThreadPoolUpdateAsynchronously suspended, then refreshes the rows unless a newer request
        /// has already set the skip flag.
        /// </summary>
        private void UpdateChildren()
        {
            this.virtualTreeExPerformanceContributors.ResumeDataUpdate();
            if (!shouldSkipUpdates)
            {
                this.virtualTreeExPerformanceContributors.UpdateRows(true, false);
            }
        }


        /// <summary>
        /// Returns true, meaning keep the row, in three cases: when instant filter is on (that mode
        /// only highlights matches and removes nothing), when ShouldShowRowByFilter(filter) is
        /// true, and when the node has no locator info. Otherwise Utility.IsMatch decides on the
        /// method name.
        /// </summary>
        private bool ContributorRowFilter(IParentTreeNode contributor, string filter)
        {
            if (this.toolStripButtonPerformanceContributorsInstantFilter.Checked)
            {
                return true;
            }

            if (Pelreza.RuntimeAnalyzer.Controls.CommonTools.ShouldShowRowByFilter(filter))
            {
                return true;
            }

            if (contributor.LocatorInfo == null)
            {
                return true;
            }

            string methodName = contributor.LocatorInfo.FunctionInfo.MethodNameWithoutArgs;

            return Pelreza.Common.Utility.IsMatch(filter, methodName);
        }

        /// <summary>
        /// Clears both cache fields, highlights the typed text in the function column, and restarts
        /// the debounce timer: 100 ms with instant filter on, 500 ms otherwise. Typing three
        /// letters within that time restarts the timer three times, and only the last one filters.
        /// </summary>
        private void AnyTextChanged(object sender, EventArgs e)
        {
            this.contributorInfoParentWhenLastUpdatedSearchFilter = null;
            this.contributorInfosAndFilteredWhenLastExpanCollapseRows = null;

            this.virtualTreeExPerformanceContributors.HighlightColumns.Clear();
            this.virtualTreeExPerformanceContributors.HighlightColumns.Add(this.columnPerformanceContribFunctionName.Name);
            this.virtualTreeExPerformanceContributors.HighlightText = this.toolStripTextBoxFilterPerformanceContributors.Text;

            if (_contributorTimerFilter != null)
            {
                _contributorTimerFilter.Stop();
                _contributorTimerFilter.Dispose(); // Kill off previous timer
            }

            // Fire a timer that will update the tree view.
            _contributorTimerFilter = new System.Windows.Forms.Timer
                { Interval = this.toolStripButtonPerformanceContributorsInstantFilter.Checked ? 100 : 500 };
            _contributorTimerFilter.Tick += ContributorTimerFilterTick;
            _contributorTimerFilter.Start();
        }

        private void ContributorTimerFilterTick(object sender, EventArgs e)
        {
            // Stopped first so that each restart produces exactly one filter update.
            _contributorTimerFilter.Stop();
            this.PerformFilterUpdate(null, null);
        }

        /// <summary>
        /// A timer call (sender null) with instant filter on only refreshes row data, which redraws
        /// the highlighting. Any other call rebuilds the rows. EndWait runs in finally, so every
        /// BeginWait is matched.
        /// </summary>
        private void PerformFilterUpdate(object sender, EventArgs e)
        {
            try
            {
                this.TraceSession?.ProgressIndicator?.BeginWait(this);
                if (this.toolStripButtonPerformanceContributorsInstantFilter.Checked && sender == null)
                {
                    this.virtualTreeExPerformanceContributors.UpdateRowData();
                    return;
                }

                this.virtualTreeExPerformanceContributors.UpdateRows();
            }
            finally
            {
                this.TraceSession?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Binding handler. The binding is reset to null for every row first. Only a
        /// FunctionRowItem row with at least one child item gets the light gray binding, with
        /// height 4 plus font height times zoom; for example, a font height of 15 at zoom 1.2 gives
        /// 22. Exceptions are swallowed.
        /// </summary>
        private void ShowQCPUContributor(object sender, GetBindingEventArgs e)
        {
            try
            {
                e.RowBinding = null;
                if (e.Row.Item is FunctionRowItem)
                {
                    var l = e.Row.ChildItems;
                    bool containsChildContributors = l != null && l.Count >= 1;
                    if (containsChildContributors)
                    {
                        double height = 4 + this.TraceSession.Options.PresentationFont.Height * this.ZoomFactor;
                        e.RowBinding = this.TraceSession.CommonTools.LightGrayBinding;
                        e.RowBinding.Height = (int)height;
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Strips the column name the same way SortContributors does and passes it to the base with
        /// recalculateTotal false. It then re-sorts the cached flat list, so a later cache hit
        /// starts from the new order.
        /// </summary>
        protected void OnSortColumnChanged(object sender, EventArgs e)
        {
            Column sortColumn = this.virtualTreeExPerformanceContributors.SortColumn;
            string s = sortColumn?.Name?.Replace("Performance", string.Empty).Replace("Contrib", string.Empty);
            base.ApplySortOrder(s, false);
            if (this.contributorInfosAndFilteredWhenLastExpanCollapseRows != null)
            {
                this.SortContributors(this.contributorInfosAndFilteredWhenLastExpanCollapseRows);
            }
        }

        /// <summary>
        /// The thread id passed to the sink comes from SelectedItem, which SetSourceAndSelection
        /// set, not from the double-clicked row.
        /// </summary>
        private void VirtualTreeExPerformanceContributors_CellDoubleClick(object sender, EventArgs e)
        {
            IStackInfo selectedEvents = this.GetSelectedStackInfo();
            if (selectedEvents != null)
            {
                IStackSampleSink context = this.CallTreeViewerContext;
                if (context == null)
                {
                    return;
                }
                context.OnStackSample(this.SelectedItem.ThreadId, selectedEvents);
            }
        }

        /// <summary>
        /// Disposes the designer components, then the base control, and only afterwards drops the
        /// references to both trees.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
            this.virtualTreeExPerformanceContributors = null;
            this.callTree = null;
        }

        /// <summary>
        /// Designer layout: creates the tool strip, filter box, toggle buttons, tree and columns.
        /// Namespace and function grouping start checked and class-name grouping starts unchecked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContributorsControl2));
            this.toolStripContainerContributors = new System.Windows.Forms.ToolStripContainer();
            this.toolStripContributors = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel17 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxFilterPerformanceContributors = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonPerformanceContributorsInstantFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator29 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPerformanceContributorsGroupByNamespace = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPerformanceContribsGroupByClassName = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPerformanceContribGroupFunctions = new System.Windows.Forms.ToolStripButton();
            this.virtualTreeExPerformanceContributors = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
            this.columnPerformanceContribPrefixColumn = new Infralution.Controls.VirtualTree.Column();
            this.columnPerformanceContribThreadId = new Infralution.Controls.VirtualTree.Column();
            this.columnPerformanceContribFunctionName = new Infralution.Controls.VirtualTree.Column();
            this.columnPerformanceContribClockTime = new Infralution.Controls.VirtualTree.Column();
            this.columnPerformanceContribCPUTime = new Infralution.Controls.VirtualTree.Column();
            this.columnPerformanceContribDeltaClockTime = new Infralution.Controls.VirtualTree.Column();
            this.columnPerformanceContribDeltaCPUTime = new Infralution.Controls.VirtualTree.Column();
            this.columnPerformanceContribDeltaClockTimePercent = new Infralution.Controls.VirtualTree.Column();
            this.columnPerformanceContribDeltaCPUTimePercent = new Infralution.Controls.VirtualTree.Column();
            this.toolStripContainerContributors.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerContributors.SuspendLayout();
            this.toolStripContributors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExPerformanceContributors)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "");
            this.imageList1.Images.SetKeyName(8, "");
            this.imageList1.Images.SetKeyName(9, "");
            this.imageList1.Images.SetKeyName(10, "");
            this.imageList1.Images.SetKeyName(11, "");
            this.imageList1.Images.SetKeyName(12, "");
            this.imageList1.Images.SetKeyName(13, "");
            this.imageList1.Images.SetKeyName(14, "");
            this.imageList1.Images.SetKeyName(15, "");
            this.imageList1.Images.SetKeyName(16, "");
            this.imageList1.Images.SetKeyName(17, "");
            this.imageList1.Images.SetKeyName(18, "");
            // 
            // toolStripContainerContributors
            // 
            this.toolStripContainerContributors.ContentPanel.Size = new System.Drawing.Size(744, 327);
            this.toolStripContainerContributors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainerContributors.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainerContributors.Name = "toolStripContainerContributors";
            this.toolStripContainerContributors.Size = new System.Drawing.Size(744, 352);
            this.toolStripContainerContributors.TabIndex = 0;
            this.toolStripContainerContributors.Text = "toolStripContainer1";
            this.toolStripContainerContributors.TopToolStripPanel.Controls.Add(this.toolStripContributors);
            // 
            // toolStripContributors
            // 
            this.toolStripContributors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStripContributors.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripContributors.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripContributors.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel17,
            this.toolStripTextBoxFilterPerformanceContributors,
            this.toolStripButtonPerformanceContributorsInstantFilter,
            this.toolStripSeparator29,
            this.toolStripButtonPerformanceContributorsGroupByNamespace,
            this.toolStripButtonPerformanceContribsGroupByClassName,
            this.toolStripButtonPerformanceContribGroupFunctions});
            this.toolStripContributors.Location = new System.Drawing.Point(0, 0);
            this.toolStripContributors.Name = "toolStripContributors";
            this.toolStripContributors.Size = new System.Drawing.Size(744, 25);
            this.toolStripContributors.Stretch = true;
            this.toolStripContributors.TabIndex = 1;
            // 
            // toolStripLabel17
            // 
            this.toolStripLabel17.Name = "toolStripLabel17";
            this.toolStripLabel17.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel17.Text = "Filter:";
            // 
            // toolStripTextBoxFilterPerformanceContributors
            // 
            this.toolStripTextBoxFilterPerformanceContributors.Name = "toolStripTextBoxFilterPerformanceContributors";
            this.toolStripTextBoxFilterPerformanceContributors.Size = new System.Drawing.Size(250, 25);
            // 
            // toolStripButtonPerformanceContributorsInstantFilter
            // 
            this.toolStripButtonPerformanceContributorsInstantFilter.CheckOnClick = true;
            this.toolStripButtonPerformanceContributorsInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPerformanceContributorsInstantFilter.Image = global::Analysis.ImageResources.Search;
            this.toolStripButtonPerformanceContributorsInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPerformanceContributorsInstantFilter.Name = "toolStripButtonPerformanceContributorsInstantFilter";
            this.toolStripButtonPerformanceContributorsInstantFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPerformanceContributorsInstantFilter.Text = "Instant Search";
            // 
            // toolStripSeparator29
            // 
            this.toolStripSeparator29.Name = "toolStripSeparator29";
            this.toolStripSeparator29.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonPerformanceContributorsGroupByNamespace
            // 
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Checked = true;
            this.toolStripButtonPerformanceContributorsGroupByNamespace.CheckOnClick = true;
            this.toolStripButtonPerformanceContributorsGroupByNamespace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonPerformanceContributorsGroupByNamespace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceContributorsGroupByNamespace.Image")));
            this.toolStripButtonPerformanceContributorsGroupByNamespace.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Name = "toolStripButtonPerformanceContributorsGroupByNamespace";
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Text = "Group By Namespace";
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Click += new System.EventHandler(this.ToolStripButtonPerformanceContributorsGroupByNamespace_Click);
            // 
            // toolStripButtonPerformanceContribsGroupByClassName
            // 
            this.toolStripButtonPerformanceContribsGroupByClassName.CheckOnClick = true;
            this.toolStripButtonPerformanceContribsGroupByClassName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPerformanceContribsGroupByClassName.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceContribsGroupByClassName.Image")));
            this.toolStripButtonPerformanceContribsGroupByClassName.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPerformanceContribsGroupByClassName.Name = "toolStripButtonPerformanceContribsGroupByClassName";
            this.toolStripButtonPerformanceContribsGroupByClassName.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPerformanceContribsGroupByClassName.Text = "Group By ClassName";
            this.toolStripButtonPerformanceContribsGroupByClassName.Click += new System.EventHandler(this.ToolStripButtonPerformanceContribsGroupByClassName_Click);
            // 
            // toolStripButtonPerformanceContribGroupFunctions
            // 
            this.toolStripButtonPerformanceContribGroupFunctions.Checked = true;
            this.toolStripButtonPerformanceContribGroupFunctions.CheckOnClick = true;
            this.toolStripButtonPerformanceContribGroupFunctions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonPerformanceContribGroupFunctions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPerformanceContribGroupFunctions.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceContribGroupFunctions.Image")));
            this.toolStripButtonPerformanceContribGroupFunctions.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonPerformanceContribGroupFunctions.Name = "toolStripButtonPerformanceContribGroupFunctions";
            this.toolStripButtonPerformanceContribGroupFunctions.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPerformanceContribGroupFunctions.Text = "Group By Function";
            this.toolStripButtonPerformanceContribGroupFunctions.Click += new System.EventHandler(this.ToolStripButtonPerformanceContribGroupFunctions_Click);
            // 
            // virtualTreeExPerformanceContributors
            // 
            this.virtualTreeExPerformanceContributors.AllowAutoScrollMainColumn = false;
            this.virtualTreeExPerformanceContributors.CellDataHandler = null;
            this.virtualTreeExPerformanceContributors.ColumnCustomizeFormTitle = "Customize Columns";
            this.virtualTreeExPerformanceContributors.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTreeExPerformanceContributors.DefaultRowStyle = null;
            this.virtualTreeExPerformanceContributors.EnableIndentIndication = true;
            this.virtualTreeExPerformanceContributors.ExpandOnDoubleClick = false;
            this.virtualTreeExPerformanceContributors.HighlightText = null;
            this.virtualTreeExPerformanceContributors.IsHighlightingActive = true;
            this.virtualTreeExPerformanceContributors.KeepSelection = true;
            this.virtualTreeExPerformanceContributors.Location = new System.Drawing.Point(0, 0);
            this.virtualTreeExPerformanceContributors.MinLevel = 0;
            this.virtualTreeExPerformanceContributors.Name = "virtualTreeExPerformanceContributors";
            this.virtualTreeExPerformanceContributors.PrefixColumn = this.columnPerformanceContribPrefixColumn;
            this.virtualTreeExPerformanceContributors.RowEvenStyleBackup = null;
            this.virtualTreeExPerformanceContributors.RowOddStyleBackup = null;
            this.virtualTreeExPerformanceContributors.RowStyle.BackColor = System.Drawing.Color.White;
            this.virtualTreeExPerformanceContributors.ShowIndentIndication = false;
            this.virtualTreeExPerformanceContributors.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2003;
            this.virtualTreeExPerformanceContributors.TabIndex = 0;
            this.virtualTreeExPerformanceContributors.UseHierachicSelection = false;
            // 
            // columnPerformanceContribPrefixColumn
            // 
            this.columnPerformanceContribPrefixColumn.Caption = null;
            this.columnPerformanceContribPrefixColumn.MinWidth = 16;
            this.columnPerformanceContribPrefixColumn.Name = "columnPerformanceContribPrefixColumn";
            this.columnPerformanceContribPrefixColumn.Width = 16;
            // 
            // columnPerformanceContribThreadId
            // 
            this.columnPerformanceContribThreadId.Active = false;
            this.columnPerformanceContribThreadId.Caption = "Thread Id";
            this.columnPerformanceContribThreadId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnPerformanceContribThreadId.Name = "columnPerformanceContribThreadId";
            // 
            // columnPerformanceContribFunctionName
            // 
            this.columnPerformanceContribFunctionName.Caption = "Function Name";
            this.columnPerformanceContribFunctionName.Name = "columnPerformanceContribFunctionName";
            this.columnPerformanceContribFunctionName.Width = 800;
            // 
            // columnPerformanceContribClockTime
            // 
            this.columnPerformanceContribClockTime.Caption = "Clock Time [ms]";
            this.columnPerformanceContribClockTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnPerformanceContribClockTime.Name = "columnPerformanceContribClockTime";
            this.columnPerformanceContribClockTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnPerformanceContribCPUTime
            // 
            this.columnPerformanceContribCPUTime.Caption = "CPU Time [ms]";
            this.columnPerformanceContribCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnPerformanceContribCPUTime.Name = "columnPerformanceContribCPUTime";
            this.columnPerformanceContribCPUTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnPerformanceContribDeltaClockTime
            // 
            this.columnPerformanceContribDeltaClockTime.Caption = "Delta Clock Time [ms]";
            this.columnPerformanceContribDeltaClockTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnPerformanceContribDeltaClockTime.Name = "columnPerformanceContribDeltaClockTime";
            this.columnPerformanceContribDeltaClockTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnPerformanceContribDeltaCPUTime
            // 
            this.columnPerformanceContribDeltaCPUTime.Caption = "Delta CPU Time [ms]";
            this.columnPerformanceContribDeltaCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnPerformanceContribDeltaCPUTime.Name = "columnPerformanceContribDeltaCPUTime";
            this.columnPerformanceContribDeltaCPUTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnPerformanceContribDeltaClockTimePercent
            // 
            this.columnPerformanceContribDeltaClockTimePercent.Caption = "Delta % Clock Time";
            this.columnPerformanceContribDeltaClockTimePercent.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnPerformanceContribDeltaClockTimePercent.Name = "columnPerformanceContribDeltaClockTimePercent";
            this.columnPerformanceContribDeltaClockTimePercent.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.columnPerformanceContribDeltaClockTimePercent.Sortable = false;
            // 
            // columnPerformanceContribDeltaCPUTimePercent
            // 
            this.columnPerformanceContribDeltaCPUTimePercent.Caption = "Delta % CPU Time";
            this.columnPerformanceContribDeltaCPUTimePercent.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnPerformanceContribDeltaCPUTimePercent.Name = "columnPerformanceContribDeltaCPUTimePercent";
            this.columnPerformanceContribDeltaCPUTimePercent.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.columnPerformanceContribDeltaCPUTimePercent.Sortable = false;
            // 
            // ContributorsControl2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainerContributors);
            this.Name = "ContributorsControl";
            this.Controls.SetChildIndex(this.toolStripContainerContributors, 0);
            this.toolStripContainerContributors.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerContributors.TopToolStripPanel.PerformLayout();
            this.toolStripContainerContributors.ResumeLayout(false);
            this.toolStripContainerContributors.PerformLayout();
            this.toolStripContributors.ResumeLayout(false);
            this.toolStripContributors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExPerformanceContributors)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds the tree's columns in display order: thread id (inactive), the base class's clock
        /// and CPU percentage columns, prefix, function name, clock time and CPU time. It repeats
        /// the designer's tree and column settings and adds column images from ImageResources.
        /// </summary>
        private void ConfigureTreeView()
        {
            this.SetupRowRectangleClipped();
            this.virtualTreeExPerformanceContributors.Dock = DockStyle.Fill;
            this.virtualTreeExPerformanceContributors.AllowAutoScrollMainColumn = false;
            this.virtualTreeExPerformanceContributors.ColumnCustomizeFormTitle = "Customize Columns";
            int indexsSelThreadIdTable = this.virtualTreeExPerformanceContributors.Columns.Add(this.columnPerformanceContribThreadId);
            int indexClockTimeRuntime = this.virtualTreeExPerformanceContributors.Columns.Add(this.columnPerformanceClockTime2Runtime);
            int indexCpuTimeRuntime = this.virtualTreeExPerformanceContributors.Columns.Add(this.columnPerformanceCPUTime2Runtime);
            int indexPrefix = this.virtualTreeExPerformanceContributors.Columns.Add(this.columnPerformanceContribPrefixColumn);
            int indexTextFilter = this.virtualTreeExPerformanceContributors.Columns.Add(this.columnPerformanceContribFunctionName);
            int columnClockTime = this.virtualTreeExPerformanceContributors.Columns.Add(this.columnPerformanceContribClockTime);
            int columnCPUTime = this.virtualTreeExPerformanceContributors.Columns.Add(this.columnPerformanceContribCPUTime);
            this.virtualTreeExPerformanceContributors.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTreeExPerformanceContributors.DefaultRowStyle = null;
            this.virtualTreeExPerformanceContributors.EnableIndentIndication = true;
            this.virtualTreeExPerformanceContributors.ExpandOnDoubleClick = false;
            this.virtualTreeExPerformanceContributors.HighlightText = null;
            this.virtualTreeExPerformanceContributors.KeepSelection = true;
            this.virtualTreeExPerformanceContributors.Location = new System.Drawing.Point(0, 0);
            this.virtualTreeExPerformanceContributors.MinLevel = 0;
            this.virtualTreeExPerformanceContributors.Name = "virtualTreeExPerformanceContributors";
            this.virtualTreeExPerformanceContributors.PrefixColumn = this.columnPerformanceContribPrefixColumn;
            this.virtualTreeExPerformanceContributors.RowEvenStyleBackup = null;
            this.virtualTreeExPerformanceContributors.RowOddStyleBackup = null;
            this.virtualTreeExPerformanceContributors.RowStyle.BackColor = System.Drawing.Color.White;
            this.virtualTreeExPerformanceContributors.ShowIndentIndication = false;
            this.virtualTreeExPerformanceContributors.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2003;
            this.virtualTreeExPerformanceContributors.TabIndex = 0;
            this.virtualTreeExPerformanceContributors.UseHierachicSelection = false;
            this.columnPerformanceContribThreadId.Active = false;
            this.columnPerformanceContribThreadId.Caption = "Thread Id";
            this.columnPerformanceContribThreadId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnPerformanceContribThreadId.Name = "columnPerformanceContribThreadId";
            this.columnPerformanceContribPrefixColumn.Caption = null;
            this.columnPerformanceContribPrefixColumn.MinWidth = 16;
            this.columnPerformanceContribPrefixColumn.Name = "columnPerformanceContribPrefixColumn";
            this.columnPerformanceContribPrefixColumn.Width = 16;
            this.columnPerformanceContribFunctionName.Caption = "Function Name";
            this.columnPerformanceContribFunctionName.Name = "columnPerformanceContribFunctionName";
            this.columnPerformanceContribFunctionName.Width = 800;
            this.columnPerformanceContribClockTime.Caption = "Clock Time [ms]";
            this.columnPerformanceContribClockTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnPerformanceContribClockTime.Image = (System.Drawing.Image)ImageResources.ResourceManager.GetObject("columnPerformanceContribClockTime.Image", ImageResources.Culture);
            this.columnPerformanceContribClockTime.Name = "columnPerformanceContribClockTime";
            this.columnPerformanceContribClockTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.columnPerformanceContribCPUTime.Caption = "CPU Time [ms]";
            this.columnPerformanceContribCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnPerformanceContribCPUTime.Image = (System.Drawing.Image)ImageResources.ResourceManager.GetObject("columnPerformanceContribCPUTime.Image", ImageResources.Culture);
            this.columnPerformanceContribCPUTime.Name = "columnPerformanceContribCPUTime";
            this.columnPerformanceContribCPUTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
        }


        /// <summary>
        /// Registers the four base percentage columns by name as progress columns and hides the
        /// root row. It hooks the children, cell data, binding and sort-change handlers and starts
        /// with CPU time sorted descending. The word "Own" is removed from every caption.
        /// </summary>
        private void ConfigureTimeHeader()
        {
            VirtualTreeEx virtualTreeEx = this.virtualTreeExPerformanceContributors;
            virtualTreeEx.AddProgressColumn(this.columnPerformanceClockTime2Runtime.Name);
            virtualTreeEx.AddProgressColumn(this.columnPerformanceCPUTime2Runtime.Name);
            virtualTreeEx.AddProgressColumn(this.columnPerformanceDeltaClockTime2Runtime.Name);
            virtualTreeEx.AddProgressColumn(this.columnPerformanceDeltaCPUTime2Runtime.Name);
            this.virtualTreeExPerformanceContributors.ShowRootRow = false;
            this.virtualTreeExPerformanceContributors.Dock = DockStyle.Fill;
            this.virtualTreeExPerformanceContributors.GetChildren += this.GetPerformanceContributorChildren;
            this.virtualTreeExPerformanceContributors.CellDataHandler = this.GetPerformanceContributorRowData;
            this.virtualTreeExPerformanceContributors.Visible = true;
            this.virtualTreeExPerformanceContributors.IndentOffset = 0;
            this.virtualTreeExPerformanceContributors.ContextMenuStrip = this.ResultActivityControlContextMenuStrip;
            this.virtualTreeExPerformanceContributors.DataSource = new ArrayList();
            this.virtualTreeExPerformanceContributors.SortColumn = this.columnPerformanceContribCPUTime;
            this.virtualTreeExPerformanceContributors.SortColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.virtualTreeExPerformanceContributors.MainColumn = this.columnPerformanceContribFunctionName;
            this.virtualTreeExPerformanceContributors.GetBinding += this.ShowQCPUContributor;
            this.virtualTreeExPerformanceContributors.SortColumnChanged += OnSortColumnChanged;
            foreach (Column col in virtualTreeEx.Columns)
            {
                if (col != null)
                {
                    col.Caption = col.Caption?.Replace("Own", string.Empty);
                }
            }
        }



        /// <summary>
        /// Worker for one rebuild request. Each request records its start time. If a rebuild is
        /// already running, the request sets the skip flag to cut that rebuild short, waits for it
        /// to finish, and quits if a newer request arrived meanwhile. The request that goes ahead
        /// suspends tree updates, refreshes the root's children on this thread, and lets
        /// UpdateChildren resume and redraw.
        /// </summary>
        private void ThreadPoolUpdateAsynchronously(object state)
        {
            var tmpLastUpdate = DateTime.Now;
            lock (this)
            {
                this.lastUpdate=tmpLastUpdate;
            }
            // Read once. Messages are pumped with DoEvents only when no invoke is required;
            // otherwise the loop just sleeps 5 ms per turn.
            bool invokeRequired = this.InvokeRequired;
            if (updateContribCounter > 0)
            {
                // Set under the lock only while an update is still counted, so the running
                // update's final step, which takes the same lock, is sure to clear it.
                lock (this)
                {
                    shouldSkipUpdates = updateContribCounter > 0;
                }
                // Exits once the running rebuild has cleared the flag and lowered the counter,
                // both done in its final locked step.
                while (updateContribCounter > 0 || shouldSkipUpdates)
                {
                    if (!invokeRequired)
                    {
                        Application.DoEvents();
                    }

                    Thread.Sleep(5);
                }

                // A later request stamped a newer time while this one was waiting, so this one
                // drops out and leaves the rebuild to it.
                if (this.lastUpdate > tmpLastUpdate) { return; }
            }

            // The counter is raised before any work, so a request arriving from here on sees it
            // and waits instead of rebuilding in parallel. It is raised under the lock and only
            // from zero: a request that finds it already raised leaves the rebuild to the update
            // that raised it, which started after this request.
            lock (this)
            {
                if (updateContribCounter > 0) { return; }
                Interlocked.Increment(ref this.updateContribCounter);
            }

            try
            {
                // Data updates suspended here are resumed by UpdateChildren on the UI thread.
                this.virtualTreeExPerformanceContributors.SuspendDataUpdate();
                try
                {
                    // Refreshes the root row's children on this worker thread. An exception here
                    // is swallowed, so the resume step below still runs.
                    this.virtualTreeExPerformanceContributors?.RootRow?.UpdateChildrenNoReindex(true, true);
                }
                catch
                {
                    // ignored
                }

                Action action = UpdateChildren;
                UiHelper.InvokeSynchronously(this, action);
            }
            catch
            {
                // ignored
            }

            // Clearing the flag and lowering the counter, together under the lock, releases any
            // request waiting in the loop above. Both happen even when the work threw, because
            // every exception is swallowed first.
            lock (this)
            {
                shouldSkipUpdates = false;
                var rc = Interlocked.Decrement(ref this.updateContribCounter);
            }
        }
    }
}
