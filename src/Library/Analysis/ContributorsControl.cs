/*
 * Shows which functions inside a chosen call-tree node's subtree account for its time and calls,
 * as a sortable, groupable, filterable virtual tree. A selection stores the parent and focus node,
 * and a thread-pool worker then rebuilds the tree's root children. The GetChildren handler walks
 * the parent's subtree into flat clones, drops rows that fail the method-name filter, groups them
 * with VirtualTreeGrouper2, and sorts them by the current sort column. Two caches are kept: the
 * flat list (valid while ContribParent equals contribParentBackup) and the grouped list. Filter
 * and grouping handlers clear these caches. One CancellationTokenSource is shared by the walk, the
 * grouper and the progress indicator, and the worker replaces it after every run so a newer
 * request can cancel an older one.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Pelreza.Common;
using System.Threading;
using System.Linq;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Infralution.Controls.VirtualTree;

namespace Analysis
{
    /// <summary>
    /// A tool strip holds a filter box, an instant-filter toggle and three grouping toggles, and
    /// sits above a single VirtualTreeEx whose rows are all produced by the GetChildren handler
    /// below.
    /// </summary>
    internal sealed class ContributorsControl : ProfileTreeBase, ITimelineView, IDisposable
    {
        /// <summary>
        /// Debounce timer for the filter box; it is disposed and rebuilt on every keystroke, so
        /// only the last keystroke's timer ever fires.
        /// </summary>
        private System.Windows.Forms.Timer filterTimer;
        /// <summary>
        /// Number of RefreshContributorsWorker runs in progress; changed through Interlocked, and a
        /// new worker cancels and waits while it is above zero.
        /// </summary>
        private int pendingUpdates;
        /// <summary>
        /// The parent for which cachedContributors was built; GetChildren reuses the cache only
        /// while ContribParent is this same reference.
        /// </summary>
        private CallTreeNode2 contribParentBackup;
        /// <summary>
        /// Flat, filtered clones of every non-thread descendant of the parent; re-sorted in place
        /// when the sort column changes.
        /// </summary>
        private List<CallTreeNode2> cachedContributors;
        /// <summary>
        /// Focus node given with the selection; its PathToRoot, minus the first element, is
        /// appended to the stack built by BuildSelectionStack.
        /// </summary>
        private CallTreeNode2 selectedItem;
        /// <summary>
        /// Node whose subtree is summarised; while it is null the root level gets no children.
        /// </summary>
        private CallTreeNode2 contribParent;
        private IStackSampleSink callTreeViewerContext;
        private IAnalysisContext context;
        /// <summary>
        /// Supplies the parent totals for the share columns in GetCellData; it may hold a
        /// CallTreeNode or a CallTreeNode2, and any other value leaves the totals at zero.
        /// </summary>
        private object focusNode;
        /// <summary>
        /// Grouped and sorted result, handed straight back by column2EnableOnDemand_GetChildren
        /// until a filter, grouping or selection change clears it.
        /// </summary>
        private List<CallTreeNode2> groupedContributors;
        /// <summary>
        /// Set by Refresh2; once true, every cell also goes through ApplyCellStyle.
        /// </summary>
        private bool customColumnsActivated;

        /// <summary>
        /// Builds only the components: no columns are added and no tree events are wired, so this
        /// instance stays empty.
        /// </summary>
        public ContributorsControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The order matters: InitializeComponent creates the controls, CustomizeRibbon adds and
        /// configures the columns, and CustomizeTreeViewer wires the tree events that produce rows
        /// and cells.
        /// </summary>
        public ContributorsControl(IAnalysisContext analysisContext)
            : base(analysisContext)
        {
            InitializeComponent();

            CustomizeRibbon();
            CustomizeTreeViewer();

            // This list stays empty; the root level's rows come from the GetChildren handler,
            // which builds them from ContribParent.
            virtualTreeExPerformanceContributors.DataSource = new ArrayList();
            // This is the same binding object that GetBinding assigns, with its own height, to
            // thread rows.
            virtualTreeExPerformanceContributors.RowBindings.Add(host.CommonTools.LightGrayBinding);
            toolStripContainerContributors.ContentPanel.Controls.Add(virtualTreeExPerformanceContributors);

            // Typing only starts the debounce timer; the tree refresh happens in Filter_Tick.
            toolStripTextBoxFilterPerformanceContributors.TextChanged += toolStripTextBoxFilterPerformanceContributors_TextChanged;

            // Selecting a row shows its trigger stack, and double-clicking forwards that stack to
            // CallTreeViewerContext.
            virtualTreeExPerformanceContributors.SelectionChanged += virtualTreeExPerformanceMethodData_SelectionChanged;
            virtualTreeExPerformanceContributors.CellDoubleClick += virtualTreeExPerformanceMethodData_CellDoubleClick;
        }
        public CallTreeNode2 SelectedItem {
get
            {
return selectedItem;
            }
private set
            {
selectedItem = value;
            }
        }
        public CallTreeNode2 ContribParent { get
            {
                return contribParent;
            }
            private set
            {
                contribParent = value;
            }
        }
        /// <summary>
        /// Receives OnStackSample on a double click; while it is null, a double click does nothing.
        /// </summary>
        public IStackSampleSink CallTreeViewerContext { get
            {
                return callTreeViewerContext;
            }
            internal set
            {
                callTreeViewerContext = value;
            }
        }
        /// <summary>
        /// Start time of the newest worker request; a worker that waited behind a cancelled run
        /// gives up if a later request has been recorded since.
        /// </summary>
        private DateTime lastUpdateRequest = DateTime.MinValue;
        /// <summary>
        /// Shared by GetChildren, PopulateDataBuffer, the grouper and the progress info; it is
        /// replaced after each worker run and in ExportData, so a cancelled source does not block
        /// the next computation.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();
        internal CancellationTokenSource TokenSource {
get
            {
                return tokenSource;
            }
            set
            {
                tokenSource = value;
            }
        }
/// <summary>
/// The tool strip container is sized by hand, and its content panel is placed under the tool strip and filled
/// with the tree.
/// </summary>
protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The guards matter because Dispose sets the tree field to null and size changes can
            // arrive while fields are unset.
            if (toolStripContainerContributors != null)
            {
                toolStripContainerContributors.Size = this.Size;
                toolStripContainerContributors.ContentPanel.Top = toolStripContributors.Height;
                // With the designer sizes, a 556x150 control and a 25-pixel tool strip give a
                // content panel at top 25 with size 556x125.
                toolStripContainerContributors.ContentPanel.Size = toolStripContainerContributors.Size - new Size(0, toolStripContainerContributors.ContentPanel.Top);
                if (virtualTreeExPerformanceContributors != null)
                    virtualTreeExPerformanceContributors.Size = toolStripContainerContributors.ContentPanel.Size;
            }
        }
        /// <summary>
        /// Reads ContribParent directly, so it needs a selection; SetShowByThread and ExportData
        /// set ContribParent back to null.
        /// </summary>
        public long RootClockTimeTotal {
get { return ContribParent.ownTime; } }
        /// <summary>
        /// A new single-element list is built on each call, so callers may change it freely.
        /// </summary>
        public override List<VirtualTreeEx> InnerTreeControls {
get { return new List<VirtualTreeEx>() { virtualTreeExPerformanceContributors }; } }
        public IAnalysisContext Context { get { return context; } private set { context = value; } }
        public object FocusNode { get { return focusNode; }
internal set { focusNode = value; } }

        /// <summary>
        /// Stores the new parent and focus and drops both caches; when the control is hidden
        /// nothing is computed, and OnVisibleChanged later computes from the stored values.
        /// </summary>
        public void SetSelection(CallTreeNode2 parent, CallTreeNode2 focusNode)
        {
            contribParentBackup = null;
            groupedContributors = null;
            SelectedItem = focusNode;
            ContribParent = parent;

            if (!this.Visible)
                return;

            Update(ContribParent, SelectedItem);
        }
        #region Overrides from CallTreeViewerControl
/// <summary>
/// The wait cursor covers only the base call and the queueing of the worker, because Update returns
/// without waiting for it; finally restores the arrow even on the hidden path.
/// </summary>
protected override void OnVisibleChanged(EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                base.OnVisibleChanged(e);

                if (!this.Visible)
                    return;

                Update(ContribParent, SelectedItem);
            }
            finally
            {
                Cursor = Cursors.Arrow;

            }
        }

        /// <summary>
        /// Clears the caches so GetChildren has to rebuild, then refreshes the root row on a
        /// thread-pool thread through RefreshContributorsWorker.
        /// </summary>
        void Update(CallTreeNode2 parent, CallTreeNode2 focusNode)
        {
            contribParentBackup = null;
            groupedContributors = null;
            SelectedItem = focusNode;
            ContribParent = parent;

            ThreadPool.QueueUserWorkItem(RefreshContributorsWorker);
        }

/// <summary>
/// Zoom is applied to the base first and then to this tree through CommonTools; if CommonTools is
/// null only the base zoom changes.
/// </summary>
public override void SetZoom(double percentageZoom)
        {
            base.SetZoom(percentageZoom);

            List<VirtualTreeEx> trees = new List<VirtualTreeEx>();
            trees.Add(virtualTreeExPerformanceContributors);

            CommonTools commonTools = host.CommonTools;
            if (commonTools == null)
            {
                return;
            }
            commonTools.SetZoom(trees, percentageZoom);
        }


/// <summary>
/// Copies the first frame of the selection stack, which comes from the selected row's path. The
/// row's own LocatorInfo is used only when no stack exists and the tree has focus. A stack with no
/// frames copies nothing.
/// </summary>
protected override void CopyFunctionName(VirtualTreeEx vte)
        {
            var si = BuildSelectionStack();
            if (si == null)
            {
                if (virtualTreeExPerformanceContributors.Focused)
                {
                    var selected = virtualTreeExPerformanceContributors.SelectedItem as CallTreeNode2;
                    if (selected?.LocatorInfo != null)
                        Clipboard.SetText(selected.LocatorInfo.FunctionInfo.MethodNameWithoutArgs);
                }
            }
            else if (si.IPStack.Count > 0)
            {
                Clipboard.SetText(si?.IPStack?.FirstOrDefault()?.FunctionInfo?.MethodNameWithoutArgs);
            }
        }

/// <summary>
/// Acts only on this control's own tree; the export helper receives an empty column list, not
/// visibleColumns.
/// </summary>
protected override void CopyMultipleRows(VirtualTreeEx vte, List<Column> visibleColumns, GetCellDataHandler cd)
        {
            if (vte == virtualTreeExPerformanceContributors)
            {
                CommonTools.ExportCompleteInfoToAscii<CallTreeNode2>(vte, new List<Column>(), cd);
            }
        }

protected override void CopySingleRow(VirtualTreeEx vte, List<Column> visibleColumns, GetCellDataHandler cd)
        {
            if (vte == virtualTreeExPerformanceContributors)
            {
                CommonTools.CopySingleRow<CallTreeNode2>(vte.SelectedRow, new List<Column>(), cd);
            }
        }

/// <summary>
/// Compares against the base's showByThread before base.SetShowByThread updates it, so an unchanged
/// setting returns early. Clearing ContribParent leaves the root level empty until the next
/// selection. The current row is then selected, focused and scrolled to again so it stays in view
/// after UpdateRows.
/// </summary>
public override void SetShowByThread(bool on)
        {
            if (on == showByThread)
                return;

            ContribParent = null;

            virtualTreeExPerformanceContributors.UpdateRows();
            columnThreadId.Active = on;

            Row r = virtualTreeExPerformanceContributors?.SelectedRow;
            if (r != null)
            {
                virtualTreeExPerformanceContributors.SelectedRow = r;
                virtualTreeExPerformanceContributors.FocusRow = r;
                virtualTreeExPerformanceContributors.TopRow = r;
                virtualTreeExPerformanceContributors.EnsureItemVisible(r.Item);
            }
            base.SetShowByThread(on);
        }


/// <summary>
/// After the base clears filters and zoom is applied again, the sort-column handling runs inside
/// BeginInit/EndInit. It is skipped only when a non-null DataSource is empty; a null DataSource
/// still goes through.
/// </summary>
public override void ClearFilters()
        {
            base.ClearFilters();

            this.SetZoom(host.PercentageZoom);

            if (DataSource != null)
                if (DataSource.Count == 0)
                    return;

            virtualTreeExPerformanceContributors.BeginInit();
            OnSortColumnChanged(null, null);
            virtualTreeExPerformanceContributors.EndInit();
        }

/// <summary>
/// Clearing the selection and swapping in an empty list before the base call drops any rows that
/// point to old contributor clones.
/// </summary>
public override void RefreshChart()
        {
            if (virtualTreeExPerformanceContributors != null)
            {
                virtualTreeExPerformanceContributors.SelectedItem = null;
                virtualTreeExPerformanceContributors.DataSource = new ArrayList();
                virtualTreeExPerformanceContributors.UpdateRows();
            }
            base.RefreshChart();
        }
        #endregion

        #region Data Loading and Filling
/// <summary>
/// Resets every cache, the pending count and the request time, and installs a fresh token source
/// before the base export.
/// </summary>
public override void ExportData()
        {
            ContribParent = null;
            contribParentBackup = null;
            cachedContributors = null;
            groupedContributors = null;
            pendingUpdates = 0;
            lastUpdateRequest = DateTime.MinValue;
            TokenSource = new CancellationTokenSource();
            base.ExportData();
        }
/// <summary>
/// All four share columns are first turned off, and at most one is turned back on, matching the
/// family of the sort column. An unknown or null name leaves all four off. OnSortColumnChanged
/// passes sortIt false because the sort column is already chosen there.
/// </summary>
public void ApplyColumnsForSort(string columnToActivate, bool sortIt = true)
        {
            Column cs = columnClockTime2Runtime;
            Column ch = columnDeltaClockTime2DeltaRuntime;
            cs.Active = ch.Active = columnDeltaNumberOfCalls2TotalCalls.Active = columnNumberOfCalls2TotalCalls.Active = false;

            // For example, "columnPerformanceNumberOfCalls" becomes "columnNumberOfCalls" and
            // turns on the calls share column.
            string name = columnToActivate?.Replace("Performance", string.Empty);
            switch (name)
            {
                case "columnClockTime":
                case "columnClockTotalTime":
                case "columnClockTimeTotal":
                case "columnClockTime2Runtime":
                case "columnClockOwnTime":
                    columnClockTime2Runtime.Active = true;
                    if (sortIt)
                        virtualTreeExPerformanceContributors.SortColumn = columnClockTime;
                    break;
                case "columnNumberOfCalls":
                case "columnRecursiveCalls":
                    columnNumberOfCalls2TotalCalls.Active = true;
                    if (sortIt)
                        virtualTreeExPerformanceContributors.SortColumn = columnNumberOfCalls;
                    break;
                case "columnDeltaNumberOfCalls":
                    columnDeltaNumberOfCalls2TotalCalls.Active = true;
                    if (sortIt)
                        virtualTreeExPerformanceContributors.SortColumn = columnDeltaNumberOfCalls;
                    break;
                case "columnDeltaClockTime2DeltaRuntime":
                case "columnDeltaClockTotalTime":
                case "columnDeltaClockTime":
                case "columnDeltaClockOwnTime":
                case "columnDeltaOwnTime":
                    columnDeltaClockTime2DeltaRuntime.Active = true;
                    if (sortIt)
                        virtualTreeExPerformanceContributors.SortColumn = columnDeltaClockTime;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Places each delta column right after the column whose name it matches once "Delta" is
        /// removed, and appends any delta column still missing. Non-percentage delta columns are
        /// shown or hidden by on, and percentage columns start hidden. Both delta share columns end
        /// hidden, and the sort switches to delta clock time.
        /// </summary>
        public override void Refresh2(bool on = true)
        {
            customColumnsActivated = true;
            VirtualTreeEx tree = virtualTreeExPerformanceContributors;
            if (tree == null)
                return;

            Column[] deltaColumns = new Column[] { columnDeltaClockTime2DeltaRuntime, columnDeltaNumberOfCalls2TotalCalls, columnDeltaNumberOfCalls, columnDeltaClockTime, columnDeltaNumberOfCallsPercentage, columnDeltaClockTimePercentage };
            List<Column> columns = new List<Column>(tree.Columns.OfType<Column>());
            // index follows positions in the live column list while the loop walks a snapshot.
            // With the CustomizeRibbon order, columnClockTime2Runtime at index 1 gets its delta
            // column inserted at 2, and index becomes 3, where columnNumberOfCalls2TotalCalls now
            // sits.
            int index = 0;
            foreach (Column column in columns)
            {
                string columnName = column.Name;
                // For example, "columnDeltaClockTime2DeltaRuntime" with "Delta" removed is
                // "columnClockTime2Runtime". The two percentage columns match no base name and are
                // appended by the second loop.
                Column deltaColumn = deltaColumns.FirstOrDefault(c => c.Name.Replace("Delta", "") == columnName);
                if (deltaColumn != null)
                {
                    if (!tree.Columns.Contains(deltaColumn))
                    {
                        tree.Columns.Insert(index + 1, deltaColumn);
                        index++;
                    }
                }
                index++;
            }

            foreach (Column deltaColumn in deltaColumns)
            {
                if (!tree.Columns.Contains(deltaColumn))
                    tree.Columns.Add(deltaColumn);

                if (deltaColumn.Name.Contains("Percent"))
                {
                    deltaColumn.Active = false;
                    continue;
                }
                deltaColumn.Active = on;
            }

            columnDeltaClockTime2DeltaRuntime.Active = columnDeltaNumberOfCalls2TotalCalls.Active = false;
            tree.SortColumn = columnDeltaClockTime;
        }

        #endregion

        #region Private Stuff

/// <summary>
/// Depth-first walk that clones every descendant of parent into context, each child after its own
/// descendants; parent itself is not added. Children that are ThreadTreeNode are skipped together
/// with their subtrees. Each visited node, parent included, advances progress by one, against the
/// total from CountNodes. A cancelled token throws OperationCanceledException, which GetChildren
/// catches.
/// </summary>
private void PopulateDataBuffer(CallTreeNode2 parent, List<CallTreeNode2> context, Stack<CallTreeNode2> parents, RtaProgressInfo pwf)
        {
            if (TokenSource.IsCancellationRequested)
                throw new OperationCanceledException();

            CallTreeNode2 current = parent;

            pwf.Increment(1L);

            List<CallTreeNode2> children = new List<CallTreeNode2>();

            // Children is only a null guard here; the walk goes over the same list.
            if (current.Children != null)
                foreach (var c in current.Children)
                {
                    if (c is ThreadTreeNode)
                        continue;
                    children.Add(c);
                }

            parents.Push(parent);

            foreach (var child in children)
            {
                PopulateDataBuffer(child, context, parents, pwf);

                context.Add(child.CloneTree(false, true, null, null));
            }

            parents.Pop();
        }
/// <summary>
/// A cached grouped list is only re-sorted and returned. Otherwise grouping runs on a pool thread
/// while this thread pumps messages every 10 ms until it finishes. If grouping is cancelled or
/// throws, result stays null, so no children are shown, groupedContributors stays null and the next
/// call groups again.
/// </summary>
private void column2EnableOnDemand_GetChildren(Infralution.Controls.VirtualTree.GetChildrenEventArgs e, List<CallTreeNode2> contrib)
        {
            List<CallTreeNode2> result = groupedContributors;
            if (groupedContributors != null)
            {
                SortContributors(result);
                e.Children = result;
                return;
            }
            var ctx = host;
            if (ctx != null) (ctx).ProgressIndicator?.BeginWait(this);

            bool done = false;
            Action computeContributors = () =>
            {
                // The grouper uses the same token source, so a newer refresh can stop grouping
                // part-way.
                VirtualTreeGrouper2 decorator =
                    new VirtualTreeGrouper2
                    (virtualTreeExPerformanceContributors)
                    {
                        Context = host,
                        TokenSource = this.TokenSource
                    };

                // The three toolbar toggles choose which grouping levels ApplyGrouping builds; the
                // designer starts with namespace and function on and class off.
                var showNamespaces = toolStripButtonPerformanceContributorsGroupByNamespace.Checked;
                var showClasses = toolStripButtonPerformanceContribsGroupByClassName.Checked;
                var showFunctions = toolStripButtonPerformanceContribGroupFunctions.Checked;

                try
                {
                    decorator.ApplyGrouping(contrib, false, showNamespaces, showClasses, showFunctions);
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                // The grouper's top-level grouped nodes become the tree's root-level children.
                result = decorator.AllVisibleRowsNode.Children;
                SortContributors(result);
            };

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    computeContributors();
                }
                catch
                {
                }
                done = true;
            });

            // The UI keeps processing messages while the grouper runs; done is set after the work
            // item whether it finished or failed.
            while (!done)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            host?.ProgressIndicator?.EndWait(this);

            e.Children = result;
            groupedContributors = result;
        }

/// <summary>
/// Sorts the list in place and then every descendant list, stopping at null children. Any direction
/// other than Ascending multiplies by -1, so ownTime 5 against 9 gives Sign(-4) * -1 = 1 and the
/// larger value comes first. An unknown column name leaves the order unchanged but still recurses.
/// </summary>
private void SortContributors(List<CallTreeNode2> cds)
        {
            if (cds == null)
                return;

            int sortDirection = virtualTreeExPerformanceContributors.SortColumn.SortDirection != System.ComponentModel.ListSortDirection.Ascending ? -1 : 1;

            switch (virtualTreeExPerformanceContributors.SortColumn.Name)
            {
                case "columnThreadId":
                    cds.Sort((a, b) =>
                    {
                        // A thread missing from host.ThreadList counts as rank 0; equal ranks fall
                        // back to comparing thread ids.
                        ThreadInfo firstThread = host.ThreadList.FirstOrDefault(t => t.ThreadId == a.ThreadId);
                        int firstRank = firstThread == null ? 0 : firstThread.Rank;
                        int secondRank = host.ThreadList.FirstOrDefault(t => t.ThreadId == b.ThreadId)?.Rank ?? 0;
                        if (firstRank == secondRank)
                            return Math.Sign(a.ThreadId - b.ThreadId) * sortDirection;
                        return Math.Sign(firstRank - secondRank) * sortDirection;
                    });
                    break;
                case "columnNumberOfCalls":
                    cds.Sort((a, b) => Math.Sign(a.numberOfCalls - b.numberOfCalls) * sortDirection);
                    break;
                case "columnDeltaNumberOfCalls":
                    cds.Sort((a, b) => Math.Sign(a.NumberOfCallsDelta - b.NumberOfCallsDelta) * sortDirection);
                    break;
                case "columnClockTime":
                    cds.Sort((a, b) => Math.Sign(a.ownTime - b.ownTime) * sortDirection);
                    break;
                case "columnDeltaClockTime":
                    cds.Sort((a, b) => Math.Sign(a.OwnTimeDelta - b.OwnTimeDelta) * sortDirection);
                    break;
                case "columnFunctionName":
                    // Function names are compared ordinally and ascending, whatever the column's
                    // sort direction.
                    cds.Sort((a, b) => string.CompareOrdinal(a.LocatorInfo?.FunctionInfo?.MethodNameWithoutArgs, b.LocatorInfo?.FunctionInfo?.MethodNameWithoutArgs));
                    break;
            }

            foreach (var c in cds)
            {
                SortContributors(c.Children);
            }
        }

/// <summary>
/// Produces the value and format of one cell. Share columns divide the row's own figure by the
/// focus node's total minus its own, which is the part spent in callees. Any exception is
/// swallowed, so a failing cell stays empty instead of breaking painting.
/// </summary>
private void virtualTreeExPerformanceContributors_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                long parentClockTimeTotal = 0;
                long parentNumberOfCalls = 0;
                long parentDeltaClockTime = 0;
                long parentDeltaNumberOfCalls = 0;

                CallTreeNode2 item = e.Row.Item as CallTreeNode2;

                if (item == null) return;

                if (FocusNode is CallTreeNode focusCallTreeNode)
                {
                    // For example, a focus node with total 1000 and own 200 gives 800, so a row
                    // with ownTime 200 shows a share of 25.
                    parentClockTimeTotal = focusCallTreeNode.ClockTimeTotal - focusCallTreeNode.ClockTimeOwn;
                    parentNumberOfCalls = focusCallTreeNode.NumberOfCalls;
                    parentDeltaClockTime = focusCallTreeNode.ClockTimeTotalDelta - focusCallTreeNode.ClockTimeOwnDelta;
                    parentDeltaNumberOfCalls = focusCallTreeNode.NumberOfCallsDelta;
                }
                else if (FocusNode is CallTreeNode2 focusContributor)
                {
                    parentClockTimeTotal = focusContributor.totalTime - focusContributor.ownTime;
                    parentNumberOfCalls = focusContributor.numberOfCalls;
                    parentDeltaClockTime = focusContributor.TotalTimeDelta - focusContributor.OwnTimeDelta;
                    parentDeltaNumberOfCalls = focusContributor.NumberOfCallsDelta;
                }
                switch (e.Column.Name)
                {
                    case "columnThreadId":
                        // The value comes from ContribParent and not from the row, so every row
                        // shows the same text; a zero thread id leaves the cell empty.
                        if (ContribParent.ThreadId != 0)
                            e.CellData.Value = host.GetFunctionNameById(ContribParent.ThreadId);
                        break;

                    case "columnPrefixColumn":
                        CommonTools.ExportCellToAscii(e);
                        break;

                    case "columnFunctionName":
                        if (item.LocatorInfo == null) break;
                        e.CellData.Value = item.LocatorInfo.FunctionInfo.MethodNameWithoutArgs;
                        host.CommonTools.FillStackFrameSource(e, item.LocatorInfo.FunctionInfo);
                        break;

                    case "columnClockTime":
                        // Converts ticks to milliseconds: ownTime 2,500,000 with ClockSpeed
                        // 1,000,000 gives 2500.00.
                        double colValue = (item.ownTime / (double)host.ClockSpeed) * 1000.0;

                        e.CellData.Value = colValue;
                        e.CellData.Format = "{0:N2}";

                        break;

                    case "columnDeltaClockTime":
                        double value = (item.OwnTimeDelta / (double)host.ClockSpeed) * 1000.0;

                        e.CellData.Value = value;
                        e.CellData.Format = "{0:N2}";

                        ApplyValueStyle(e.CellData, value);

                        break;

                    case "columnDeltaClockTimePercentage":
                        double deltaPercent = item.OwnTimeDeltaPercent;

                        e.CellData.Value = deltaPercent;
                        e.CellData.Format = "{0:N2}";

                        ApplyValueStyle(e.CellData, deltaPercent);

                        break;

                    case "columnNumberOfCalls":
                        long callCount = item.numberOfCalls;
                        e.CellData.Value = callCount;
                        e.CellData.Format = "{0:N0}";
                        break;

                    case "columnDeltaNumberOfCalls":
                        long callCountDelta = item.NumberOfCallsDelta;
                        e.CellData.Value = callCountDelta;
                        e.CellData.Format = "{0:N0}";

                        ApplyValueStyle(e.CellData, callCountDelta);

                        break;

                    case "columnDeltaNumberOfCallsPercentage":
                        double callCountDeltaPercent = item.NumberOfCallsDeltaPercent;
                        e.CellData.Value = callCountDeltaPercent;
                        e.CellData.Format = "{0:N0}";

                        ApplyValueStyle(e.CellData, callCountDeltaPercent);

                        break;

                    case "columnClockTime2Runtime":
                        // A zero parent total gives a share of 0. ShowText is false
                        // because the progress-bar renderer draws this value.
                        double runtimeShare = parentClockTimeTotal == 0 ? 0 : Math.Round((double)100 * item.ownTime / parentClockTimeTotal, 0);
                        e.CellData.Value = (int)runtimeShare;
                        e.CellData.ShowText = false;
                        break;

                    case "columnNumberOfCalls2TotalCalls":
                        // For example, 30 calls against a parent with 120 gives Math.Round(25.0) =
                        // 25; a parent with zero calls gives 0 rather than dividing by zero.
                        double callsShare = parentNumberOfCalls == 0 ? 0 : Math.Round((double)100 * item.numberOfCalls / parentNumberOfCalls, 0);
                        e.CellData.Value = (int)callsShare;
                        e.CellData.ShowText = false;
                        break;

                    case "columnDeltaClockTime2DeltaRuntime":
                        double deltaRuntimeShare = parentDeltaClockTime == 0 ? 0 : Math.Round((double)100 * item.OwnTimeDelta / parentDeltaClockTime, 0);
                        e.CellData.Value = (int)deltaRuntimeShare;
                        e.CellData.ShowText = false;
                        break;

                    case "columnDeltaNumberOfCalls2TotalCalls":
                        double deltaCallsShare = parentDeltaNumberOfCalls == 0 ? 0 : Math.Round((double)100 * item.NumberOfCallsDelta / parentDeltaNumberOfCalls, 0);
                        e.CellData.Value = (int)deltaCallsShare;
                        e.CellData.ShowText = false;
                        break;

                    default:
                        break;
                }
                // Font is set for every column, after the value, whether or not a case above
                // matched.
                host.CommonTools.SetSourceFont(e);

                if (customColumnsActivated)
                    ApplyCellStyle(e, item);
            }
            catch
            {
                //ignore all errors - to be safe
            }

        }

/// <summary>
/// Wired to the namespace toggle; clearing both caches makes the next GetChildren walk, filter and
/// group again with the new toggle state.
/// </summary>
private void ContextMenuResetToDefaults_Contributors_Click(object sender, EventArgs e)
        {
            cachedContributors = null;
            groupedContributors = null;
            try
            {
                Cursor = Cursors.WaitCursor;
                virtualTreeExPerformanceContributors.UpdateRows();
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

/// <summary>
/// Same reset as the namespace toggle, for the class-name toggle.
/// </summary>
private void toolStripButtonPerformanceContributorsGroupByClassName_Click(object sender, EventArgs e)
        {
            cachedContributors = null;
            groupedContributors = null;
            try
            {
                Cursor = Cursors.WaitCursor;
                virtualTreeExPerformanceContributors.UpdateRows();
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

/// <summary>
/// Same reset as the other toggles, for the function-grouping toggle.
/// </summary>
private void toolStripButtonPerformanceContribGroupFunctions_Click(object sender, EventArgs e)
        {
            cachedContributors = null;
            groupedContributors = null;
            try
            {
                Cursor = Cursors.WaitCursor;
                virtualTreeExPerformanceContributors.UpdateRows();
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }
/// <summary>
/// Keeps both caches, so the rows are rebuilt from the already grouped list.
/// </summary>
private void toolStripButtonPerformanceContributors_Click(object sender, EventArgs e)
        {
            virtualTreeExPerformanceContributors.UpdateRows();
        }

/// <summary>
/// Returns true to keep a row. With instant filter on nothing is dropped, and the typed text only
/// drives highlighting. Kernel-mode filter text and rows without LocatorInfo are also kept.
/// </summary>
private bool FilterOnMethodName(CallTreeNode2 parent, string filter)
        {
            if (toolStripButtonPerformanceContributorsInstantFilter.Checked)
                return true;

            if (CommonTools.IsKernelModeFunctionName(filter))
                return true;

            if (parent.LocatorInfo == null)
                return true;

            string methodName = parent.LocatorInfo.FunctionInfo.MethodNameWithoutArgs;

            return Utility.IsMatch(filter, methodName);
        }

/// <summary>
/// Clearing contribParentBackup forces GetChildren to walk again, and that rebuild resets
/// groupedContributors itself. Each keystroke replaces the timer, so typing three characters within
/// 500 ms gives one refresh 500 ms after the last.
/// </summary>
private void toolStripTextBoxFilterPerformanceContributors_TextChanged(object sender, EventArgs e)
        {
            contribParentBackup = null;
            cachedContributors = null;


            virtualTreeExPerformanceContributors.HighlightColumns.Clear();
            virtualTreeExPerformanceContributors.HighlightColumns.Add(columnFunctionName.Name);
            virtualTreeExPerformanceContributors.HighlightText = toolStripTextBoxFilterPerformanceContributors.Text;

            if (filterTimer != null)
            {
                filterTimer.Stop();
                filterTimer.Dispose();
            }

            filterTimer = new System.Windows.Forms.Timer
            {
                Interval = toolStripButtonPerformanceContributorsInstantFilter.Checked ? 100 : 500
            };
            filterTimer.Tick += new EventHandler(Filter_Tick);
            filterTimer.Start();
        }

/// <summary>
/// Stopping first makes the timer fire only once per keystroke burst.
/// </summary>
private void Filter_Tick(object sender, EventArgs e)
        {
            filterTimer.Stop();
            Filter_Contributors_IL_Function(null, null);
        }

/// <summary>
/// Called with a null sender from Filter_Tick. With instant filter on, only the existing rows' data
/// is refreshed; otherwise the rows are requested again, which runs the name filter.
/// </summary>
private void Filter_Contributors_IL_Function(object sender, EventArgs e)
        {
            try
            {
                IAnalysisContext ctx = host;
                if (ctx != null)
                {
                    (ctx).ProgressIndicator?.BeginWait(this);
                }
                if (toolStripButtonPerformanceContributorsInstantFilter.Checked && sender == null)
                    virtualTreeExPerformanceContributors.UpdateRowData();
                else
                    virtualTreeExPerformanceContributors.UpdateRows();
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }
        }

/// <summary>
/// Only ThreadTreeNode rows with at least one child get the gray binding; all other rows get no
/// binding. A null child count makes the comparison false.
/// </summary>
private void virtualTreeExPerformanceContributors_GetBinding(object sender, GetBindingEventArgs e)
        {
            try
            {
                e.RowBinding = null;

                if (e.Row.Item is ThreadTreeNode)
                {
                    double deltaSnap = 4; // for the gray divider bar
                    var nChildren = e.Row.ChildItems?.Count;
                    if (nChildren >= 1)
                    {
                        // For example, a 13-pixel font at zoom 1.0 gives 4 + 13 = 17. The height
                        // is written onto the shared LightGrayBinding object, so it applies
                        // everywhere that binding is used.
                        var rowHeight = deltaSnap + (double)host.Options.PresentationFont.Height * host.PercentageZoom;
                        e.RowBinding = host.CommonTools.LightGrayBinding;
                        e.RowBinding.Height = (int)rowHeight;
                    }
                }
            }
            catch (Exception)
            {
                //nothing 2 do
            }
        }
        #region SortList methods

        /// <summary>
        /// Also called with null arguments from ClearFilters. Only the flat cache is re-sorted
        /// here; the grouped list is sorted again when column2EnableOnDemand_GetChildren next hands
        /// it out.
        /// </summary>
        protected void OnSortColumnChanged(object sender, EventArgs e)
        {
            var sortColumnName = virtualTreeExPerformanceContributors.SortColumn?.Name;
            ApplyColumnsForSort(sortColumnName, false);

            if (cachedContributors != null)
                SortContributors(cachedContributors);
        }

        #endregion

        /// <summary>
        /// With no selected row, ResolveChildren returns null and nothing is shown.
        /// </summary>
        private void virtualTreeExPerformanceMethodData_SelectionChanged(object sender, EventArgs e)
        {
            var si = BuildSelectionStack();
            if (si == null)
                return;

            host.JobDispatcher.ShowStackAndSource(si, string.Empty, host.Options, "Performance Contributors - Method Trigger Stack", null);
        }

        /// <summary>
        /// The thread id comes from SelectedItem, and 0 is sent when there is none.
        /// </summary>
        private void virtualTreeExPerformanceMethodData_CellDoubleClick(object sender, EventArgs e)
        {
            var si = BuildSelectionStack();
            if (si != null)
                CallTreeViewerContext?.OnStackSample(SelectedItem?.ThreadId ?? 0, si);
        }
        #endregion

        #region Unused

        public void SetSiteFilter(string colName, int[] colValue)
        {
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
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
            // Set to null after base disposal; the null checks in OnSizeChanged, RefreshChart and
            // SetShowByThread depend on it.
            virtualTreeExPerformanceContributors = null;
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContributorsControl));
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
            this.columnPrefixColumn = new Infralution.Controls.VirtualTree.Column();
            this.columnThreadId = new Infralution.Controls.VirtualTree.Column();
            this.columnClockTime2Runtime = new Infralution.Controls.VirtualTree.Column();
            this.columnDeltaClockTime2DeltaRuntime = new Infralution.Controls.VirtualTree.Column();
            this.columnNumberOfCalls2TotalCalls = new Infralution.Controls.VirtualTree.Column();
            this.columnDeltaNumberOfCalls = new Infralution.Controls.VirtualTree.Column();
            this.columnDeltaNumberOfCalls2TotalCalls = new Infralution.Controls.VirtualTree.Column();
            this.columnFunctionName = new Infralution.Controls.VirtualTree.Column();
            this.columnClockTime = new Infralution.Controls.VirtualTree.Column();
            this.columnDeltaClockTime = new Infralution.Controls.VirtualTree.Column();
            this.columnDeltaClockTimePercentage = new Infralution.Controls.VirtualTree.Column();
            this.columnNumberOfCalls = new Infralution.Controls.VirtualTree.Column();
            this.columnDeltaNumberOfCalls = new Infralution.Controls.VirtualTree.Column();
            this.columnDeltaNumberOfCallsPercentage = new Infralution.Controls.VirtualTree.Column();
            this.toolStripContainerContributors.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerContributors.SuspendLayout();
            this.toolStripContributors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExPerformanceContributors)).BeginInit();
            this.SuspendLayout();
            // 
            // icons
            // 
            this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.icons.Images.SetKeyName(0, "");
            this.icons.Images.SetKeyName(1, "");
            this.icons.Images.SetKeyName(2, "");
            this.icons.Images.SetKeyName(3, "");
            this.icons.Images.SetKeyName(4, "");
            this.icons.Images.SetKeyName(5, "");
            this.icons.Images.SetKeyName(6, "");
            this.icons.Images.SetKeyName(7, "");
            this.icons.Images.SetKeyName(8, "");
            this.icons.Images.SetKeyName(9, "");
            this.icons.Images.SetKeyName(10, "");
            this.icons.Images.SetKeyName(11, "");
            this.icons.Images.SetKeyName(12, "");
            this.icons.Images.SetKeyName(13, "");
            this.icons.Images.SetKeyName(14, "");
            this.icons.Images.SetKeyName(15, "");
            this.icons.Images.SetKeyName(16, "");
            this.icons.Images.SetKeyName(17, "");
            this.icons.Images.SetKeyName(18, "");
            // 
            // toolStripContainerContributors
            // 
            // 
            // toolStripContainerContributors.ContentPanel
            // 
            this.toolStripContainerContributors.ContentPanel.Size = new System.Drawing.Size(556, 125);
            this.toolStripContainerContributors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainerContributors.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainerContributors.Name = "toolStripContainerContributors";
            this.toolStripContainerContributors.Size = new System.Drawing.Size(556, 150);
            this.toolStripContainerContributors.TabIndex = 0;
            this.toolStripContainerContributors.Text = "toolStripContainer1";
            // 
            // toolStripContainerContributors.TopToolStripPanel
            // 
            this.toolStripContainerContributors.TopToolStripPanel.Controls.Add(this.toolStripContributors);
            // 
            // toolStripContributors
            // 
            this.toolStripContributors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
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
            this.toolStripContributors.Size = new System.Drawing.Size(556, 25);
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
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Click += new System.EventHandler(this.ContextMenuResetToDefaults_Contributors_Click);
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
            this.toolStripButtonPerformanceContribsGroupByClassName.Click += new System.EventHandler(this.toolStripButtonPerformanceContributorsGroupByClassName_Click);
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
            this.toolStripButtonPerformanceContribGroupFunctions.Click += new System.EventHandler(this.toolStripButtonPerformanceContribGroupFunctions_Click);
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
            this.virtualTreeExPerformanceContributors.PrefixColumn = this.columnPrefixColumn;
            this.virtualTreeExPerformanceContributors.RowEvenStyleBackup = null;
            this.virtualTreeExPerformanceContributors.RowOddStyleBackup = null;
            this.virtualTreeExPerformanceContributors.RowStyle.BackColor = System.Drawing.Color.White;
            this.virtualTreeExPerformanceContributors.ShowIndentIndication = false;
            this.virtualTreeExPerformanceContributors.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2007Blue;
            this.virtualTreeExPerformanceContributors.TabIndex = 0;
            this.virtualTreeExPerformanceContributors.TurnOffIndentationIndication = false;
            this.virtualTreeExPerformanceContributors.UseHierachicSelection = false;
            // 
            // columnPrefixColumn
            // 
            this.columnPrefixColumn.Caption = null;
            this.columnPrefixColumn.MinWidth = 16;
            this.columnPrefixColumn.Name = "columnPrefixColumn";
            this.columnPrefixColumn.Width = 16;
            // 
            // columnThreadId
            // 
            this.columnThreadId.Active = false;
            this.columnThreadId.Caption = "Thread Id";
            this.columnThreadId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.columnThreadId.Name = "columnThreadId";
            // 
            // columnClockTime2Runtime
            // 
            this.columnClockTime2Runtime.Caption = "Clock Time Share";
            this.columnClockTime2Runtime.Name = "columnClockTime2Runtime";
            this.columnClockTime2Runtime.Sortable = false;
            this.columnClockTime2Runtime.Width = 90;
            // 
            // columnFunctionName
            // 
            this.columnFunctionName.Caption = "Function Name";
            this.columnFunctionName.Name = "columnFunctionName";
            this.columnFunctionName.Width = 800;
            // 
            // columnClockTime
            // 
            this.columnClockTime.Caption = "Clock Time [ms]";
            this.columnClockTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnClockTime.Name = "columnClockTime";
            this.columnClockTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnNumberOfCalls
            // 
            this.columnNumberOfCalls.Caption = "Number Of Calls";
            this.columnNumberOfCalls.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnNumberOfCalls.Name = "columnNumberOfCalls";
            this.columnNumberOfCalls.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // ContributorsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainerContributors);
            this.Name = "ContributorsControl";
            this.Size = new System.Drawing.Size(556, 150);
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
/// Adds seven columns to the tree in display order and configures every column. The delta columns
/// are configured here but added only later by Refresh2.
/// </summary>
private void CustomizeRibbon()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContributorsControl));

            // 
            // virtualTreeExPerformanceContributors
            // 
            this.virtualTreeExPerformanceContributors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.virtualTreeExPerformanceContributors.AllowAutoScrollMainColumn = false;
            this.virtualTreeExPerformanceContributors.ColumnCustomizeFormTitle = "Customize Columns";
            // Refresh2 walks this order to insert each delta column next to its base column, so
            // reordering these calls moves the delta columns too.
            this.virtualTreeExPerformanceContributors.Columns.Add(this.columnThreadId);
            this.virtualTreeExPerformanceContributors.Columns.Add(this.columnClockTime2Runtime);
            this.virtualTreeExPerformanceContributors.Columns.Add(this.columnNumberOfCalls2TotalCalls);
            this.virtualTreeExPerformanceContributors.Columns.Add(this.columnPrefixColumn);
            this.virtualTreeExPerformanceContributors.Columns.Add(this.columnNumberOfCalls);
            this.virtualTreeExPerformanceContributors.Columns.Add(this.columnFunctionName);
            this.virtualTreeExPerformanceContributors.Columns.Add(this.columnClockTime);
            this.virtualTreeExPerformanceContributors.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTreeExPerformanceContributors.DefaultRowStyle = null;
            this.virtualTreeExPerformanceContributors.EnableIndentIndication = true;
            this.virtualTreeExPerformanceContributors.ExpandOnDoubleClick = false;
            this.virtualTreeExPerformanceContributors.HighlightText = null;
            this.virtualTreeExPerformanceContributors.KeepSelection = true;
            this.virtualTreeExPerformanceContributors.Location = new System.Drawing.Point(0, 0);
            this.virtualTreeExPerformanceContributors.MinLevel = 0;
            this.virtualTreeExPerformanceContributors.Name = "virtualTreeExPerformanceContributors";
            this.virtualTreeExPerformanceContributors.PrefixColumn = this.columnPrefixColumn;
            this.virtualTreeExPerformanceContributors.RowEvenStyleBackup = null;
            this.virtualTreeExPerformanceContributors.RowOddStyleBackup = null;
            this.virtualTreeExPerformanceContributors.RowStyle.BackColor = System.Drawing.Color.White;
            this.virtualTreeExPerformanceContributors.ShowIndentIndication = false;
            this.virtualTreeExPerformanceContributors.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2007Blue;
            this.virtualTreeExPerformanceContributors.TabIndex = 0;
            this.virtualTreeExPerformanceContributors.UseHierachicSelection = false;
            // 
            // columnThreadId
            // 
            this.columnThreadId.Active = false;
            this.columnThreadId.Caption = "Thread Id";
            this.columnThreadId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.columnThreadId.Name = "columnThreadId";
            // 
            // columnClockTime2Runtime
            // 
            this.columnClockTime2Runtime.Caption = "Clock Time Share";
            this.columnClockTime2Runtime.Image = ((System.Drawing.Image)(resources.GetObject("columnClockTime2Runtime.Image")));
            this.columnClockTime2Runtime.Name = "columnClockTime2Runtime";
            this.columnClockTime2Runtime.Sortable = false;
            this.columnClockTime2Runtime.Width = 90;
            // 
            // columnDeltaClockTime2DeltaRuntime
            // 
            this.columnDeltaClockTime2DeltaRuntime.Caption = "Delta Clock Time Share";
            // The delta share column reuses the clock share column's image resource.
            this.columnDeltaClockTime2DeltaRuntime.Image = ((System.Drawing.Image)(resources.GetObject("columnClockTime2Runtime.Image")));
            this.columnDeltaClockTime2DeltaRuntime.Name = "columnDeltaClockTime2DeltaRuntime";
            this.columnDeltaClockTime2DeltaRuntime.Sortable = false;
            this.columnDeltaClockTime2DeltaRuntime.Active = false;
            this.columnDeltaClockTime2DeltaRuntime.Width = 90;
            // 
            // columnNumberOfCalls2TotalCalls
            // 
            this.columnNumberOfCalls2TotalCalls.Caption = "# Calls Share";
            this.columnNumberOfCalls2TotalCalls.Name = "columnNumberOfCalls2TotalCalls";
            this.columnNumberOfCalls2TotalCalls.Sortable = false;
            this.columnNumberOfCalls2TotalCalls.Width = 90;
            this.columnNumberOfCalls2TotalCalls.Sortable = false;
            this.columnNumberOfCalls2TotalCalls.Active = false;
            // 
            // columnDeltaNumberOfCalls2TotalCalls
            // 
            this.columnDeltaNumberOfCalls2TotalCalls.Caption = "# Delta Calls Share";
            this.columnDeltaNumberOfCalls2TotalCalls.Name = "columnDeltaNumberOfCalls2TotalCalls";
            this.columnDeltaNumberOfCalls2TotalCalls.Sortable = false;
            this.columnDeltaNumberOfCalls2TotalCalls.Active = false;
            this.columnDeltaNumberOfCalls2TotalCalls.Width = 90;
            // 
            // columnPrefixColumn
            // 
            this.columnPrefixColumn.Caption = null;
            this.columnPrefixColumn.MinWidth = 16;
            this.columnPrefixColumn.Name = "columnPrefixColumn";
            this.columnPrefixColumn.Width = 16;
            // 
            // columnFunctionName
            // 
            this.columnFunctionName.Caption = "Function Name";
            this.columnFunctionName.Name = "columnFunctionName";
            this.columnFunctionName.Width = 800;
            // 
            // columnClockTime
            // 
            this.columnClockTime.Caption = "Clock Time [ms]";
            this.columnClockTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnClockTime.Name = "columnClockTime";
            this.columnClockTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnDeltaClockTime
            // 
            this.columnDeltaClockTime.Caption = "Delta Clock Time [ms]";
            this.columnDeltaClockTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnDeltaClockTime.Name = "columnDeltaClockTime";
            this.columnDeltaClockTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnDeltaClockTimePercentage
            // 
            this.columnDeltaClockTimePercentage.Caption = "Delta % Clock Time";
            this.columnDeltaClockTimePercentage.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnDeltaClockTimePercentage.Name = "columnDeltaClockTimePercentage";
            this.columnDeltaClockTimePercentage.Sortable = false;
            // 
            // columnNumberOfCalls
            // 
            this.columnNumberOfCalls.Caption = "# of Calls";
            this.columnNumberOfCalls.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnNumberOfCalls.Name = "columnNumberOfCalls";
            this.columnNumberOfCalls.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnDeltaNumberOfCalls
            // 
            this.columnDeltaNumberOfCalls.Caption = "Delta # of Calls";
            this.columnDeltaNumberOfCalls.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnDeltaNumberOfCalls.Name = "columnDeltaNumberOfCalls";
            this.columnDeltaNumberOfCalls.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnDeltaNumberOfCallsPercentage
            // 
            this.columnDeltaNumberOfCallsPercentage.Caption = "Delta % - # of Calls";
            this.columnDeltaNumberOfCallsPercentage.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnDeltaNumberOfCallsPercentage.Name = "columnDeltaNumberOfCallsPercentage";
            this.columnDeltaNumberOfCallsPercentage.Sortable = false;
        }
private void CustomizeTreeViewer()
        {
            this.virtualTreeExPerformanceContributors.BeginInit();
            // Share columns start hidden; ApplyColumnsForSort or Refresh2 turns one on later.
            columnClockTime2Runtime.Active = columnDeltaClockTime2DeltaRuntime.Active = columnDeltaNumberOfCalls2TotalCalls.Active = columnNumberOfCalls2TotalCalls.Active = false;

            // Registering these as progress columns lets the tree draw their integer values as
            // bars, which is why GetCellData sets ShowText to false for them.
            virtualTreeExPerformanceContributors.AddProgressColumn(columnClockTime2Runtime.Name);
            virtualTreeExPerformanceContributors.AddProgressColumn(columnDeltaClockTime2DeltaRuntime.Name);
            virtualTreeExPerformanceContributors.AddProgressColumn(columnDeltaNumberOfCalls2TotalCalls.Name);
            virtualTreeExPerformanceContributors.AddProgressColumn(columnNumberOfCalls2TotalCalls.Name);

            virtualTreeExPerformanceContributors.ShowRootRow = false;
            virtualTreeExPerformanceContributors.Dock = DockStyle.Fill;
            // Every row, root level included, comes from this handler; the cell handler supplies
            // all displayed values.
            virtualTreeExPerformanceContributors.GetChildren += virtualTreeExPerformanceContributors_GetChildren;
            virtualTreeExPerformanceContributors.CellDataHandler = new GetCellDataHandler(virtualTreeExPerformanceContributors_GetCellData);

            virtualTreeExPerformanceContributors.Visible = true;
            virtualTreeExPerformanceContributors.IndentOffset = 0;
            virtualTreeExPerformanceContributors.ContextMenuStrip = ResultActivityControlContextMenuStrip;

            virtualTreeExPerformanceContributors.DataSource = new ArrayList();

            // The default sort is clock time, descending.
            virtualTreeExPerformanceContributors.SortColumn = columnClockTime;
            virtualTreeExPerformanceContributors.SortColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            virtualTreeExPerformanceContributors.MainColumn = columnFunctionName;

            virtualTreeExPerformanceContributors.GetBinding += virtualTreeExPerformanceContributors_GetBinding;
            virtualTreeExPerformanceContributors.SortColumnChanged += OnSortColumnChanged;
            this.virtualTreeExPerformanceContributors.EndInit();
        }

        private System.Windows.Forms.ToolStripContainer toolStripContainerContributors;
        private System.Windows.Forms.ToolStrip toolStripContributors;
        private System.Windows.Forms.ToolStripLabel toolStripLabel17;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxFilterPerformanceContributors;
        private System.Windows.Forms.ToolStripButton toolStripButtonPerformanceContributorsInstantFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator29;
        private System.Windows.Forms.ToolStripButton toolStripButtonPerformanceContributorsGroupByNamespace;
        private System.Windows.Forms.ToolStripButton toolStripButtonPerformanceContribsGroupByClassName;
        private System.Windows.Forms.ToolStripButton toolStripButtonPerformanceContribGroupFunctions;
        private Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx virtualTreeExPerformanceContributors;
        private Infralution.Controls.VirtualTree.Column columnThreadId;
        private Infralution.Controls.VirtualTree.Column columnClockTime2Runtime;
        private Infralution.Controls.VirtualTree.Column columnDeltaClockTime2DeltaRuntime;
        private Infralution.Controls.VirtualTree.Column columnNumberOfCalls2TotalCalls;
        private Infralution.Controls.VirtualTree.Column columnDeltaNumberOfCalls2TotalCalls;
        private Infralution.Controls.VirtualTree.Column columnPrefixColumn;
        private Infralution.Controls.VirtualTree.Column columnFunctionName;
        private Infralution.Controls.VirtualTree.Column columnClockTime;
        private Infralution.Controls.VirtualTree.Column columnDeltaClockTime;
        private Infralution.Controls.VirtualTree.Column columnDeltaClockTimePercentage;
        private Infralution.Controls.VirtualTree.Column columnNumberOfCalls;
        private Infralution.Controls.VirtualTree.Column columnDeltaNumberOfCalls;
        private Infralution.Controls.VirtualTree.Column columnDeltaNumberOfCallsPercentage;
        private System.ComponentModel.IContainer components;

        #endregion

/// <summary>
/// Rows at level 1 and deeper take children straight from their node. The root level is built from
/// ContribParent: from the cache when the parent is unchanged, otherwise by walking, filtering and
/// grouping. A cancelled token returns with no children set.
/// </summary>
private void virtualTreeExPerformanceContributors_GetChildren(object sender, GetChildrenEventArgs e)
        {
            if (TokenSource.IsCancellationRequested)
                return;

            if (e.Row.Level >= 1)
            {
                CallTreeNode2 currentNode = e.Row.Item as CallTreeNode2;
                if (currentNode == null)
                    return;

                // A TargetNodeStub with at most one child gets no children, so it cannot be
                // expanded.
                if (e.Row.Item is TargetNodeStub)
                    if (currentNode.Children.Count <= 1)
                    {
                        e.Children = null;
                        return;
                    }

                e.Children = currentNode.Children;

                // A level-1 row that is the only child of its parent row is expanded at once.
                if (e.Row.Level == 1)
                    if (e.Row.ParentRow.ChildItems.Count == 1)
                        virtualTreeExPerformanceContributors.ExpandRow(e.Row);
                return;
            }

            var parent = ContribParent;
            if (parent == null)
                return;

            if (parent == contribParentBackup && cachedContributors != null)
            {
                column2EnableOnDemand_GetChildren(e, cachedContributors);

                return;
            }

            if (TokenSource.IsCancellationRequested)
                return;

            var filter = host.CommonTools.GetFilterText(toolStripTextBoxFilterPerformanceContributors);
            // The node count is the progress total; PopulateDataBuffer adds one per visited node.
            var nodeCount = parent.CountNodes();
            var pwf = host.UpdateProgressStart("Calculating Contributors...");
            pwf.TokenSource = TokenSource;
            pwf.TotalCount = nodeCount;

            var context = new List<CallTreeNode2>();
            var parents = new Stack<CallTreeNode2>();
            try
            {
                PopulateDataBuffer(parent, context, parents, pwf);

                var items = new List<CallTreeNode2>(context.OfType<CallTreeNode2>().Where(e2 => FilterOnMethodName(e2, filter)));

                if (TokenSource.IsCancellationRequested) throw new OperationCanceledException();

                // The grouped cache is reset and the flat cache and its parent are stored before
                // grouping, so a later call with the same parent can reuse the flat list.
                groupedContributors = null;
                cachedContributors = items;

                contribParentBackup = parent;

                column2EnableOnDemand_GetChildren(e, items);
                return;
            }
            catch (OperationCanceledException)
            {
                return;
            }
            finally
            {
                // The progress entry is removed even when the walk is cancelled.
                pwf.Remove();
            }
        }
/// <summary>
/// A wrapper yields its wrapped node, and a thread node yields the wrapped node of its single
/// wrapper child. Everything else, including a thread node with zero or several children, gives
/// null.
/// </summary>
internal CallTreeNode2 ResolveContributor(object nodeToJump)
        {
            ThreadNodeWrapper wrapper = nodeToJump as ThreadNodeWrapper;
            if (wrapper == null)
            {
                var threadNode = nodeToJump as ThreadTreeNode;
                var children = threadNode == null ? null : threadNode.Children;
                if (children == null || children.Count != 1)
                    return null;

                var firstWrapper = children.FirstOrDefault() as ThreadNodeWrapper;
                if (firstWrapper == null)
                    return null;

                return firstWrapper.WrappedNode;
            }

            return wrapper.WrappedNode;
        }
/// <summary>
/// Returns the call path for the selected row. A thread node with exactly one wrapper child uses
/// that wrapper's path, and any other item falls back to its own PathToRoot.
/// </summary>
internal List<CallTreeNode2> ResolveChildren(object arrayToFill)
        {
            ThreadNodeWrapper wrapper = arrayToFill as ThreadNodeWrapper;
            if (wrapper != null)
                return wrapper.PathToRoot;

            ThreadTreeNode threadNode = arrayToFill as ThreadTreeNode;
            if (threadNode != null)
            {
                List<CallTreeNode2> children = threadNode.Children;
                if (children == null || children.Count != 1)
                {
                    // A ThreadTreeNode that is also a CallTreeNode2 keeps its own path here;
                    // otherwise null is returned and no stack is built.
                    var node = arrayToFill as CallTreeNode2;
                    return node == null ? null : node.PathToRoot;
                }

                List<CallTreeNode2> fm = (children.FirstOrDefault() as ThreadNodeWrapper)?.PathToRoot;
                if (fm == null)
                {
                    var node = arrayToFill as CallTreeNode2;
                    return node == null ? null : node.PathToRoot;
                }
                return fm;
            }

            var contributor = arrayToFill as CallTreeNode2;
            return contributor == null ? null : contributor.PathToRoot;
        }
/// <summary>
/// Builds a stack from the selected row's path followed by SelectedItem's path without its first
/// element. A row path [A, B] with a focus path [P, Q, R] gives [A, B, Q, R]. Nodes without
/// LocatorInfo are skipped, and null is returned when no row is selected.
/// </summary>
internal IStackInfo BuildSelectionStack()
        {
            var li = ResolveChildren(virtualTreeExPerformanceContributors.SelectedItem);

            if (li == null)
                return null;

            // Copying before AddRange leaves the resolved PathToRoot list unchanged.
            List<CallTreeNode2> liClone = new List<CallTreeNode2>(li);

            if (SelectedItem != null)
                if (SelectedItem.PathToRoot.Count > 1)
                    liClone.AddRange(SelectedItem.PathToRoot.GetRange(1, SelectedItem.PathToRoot.Count - 1));

            SiteInfo si = new SiteInfo();
            foreach (var contrib in liClone)
            {
                var ai = contrib.LocatorInfo;

                if (ai != null)
                {
                    si.IPStack.Add(ai);
                    si.Stack.Add(ai.FunctionInfo);
                }
            }

            return si;
        }
/// <summary>
/// When a run is in progress, it cancels the shared token and waits until no run remains and the
/// finishing run has installed a fresh token. Requests at t1 and t2 that both wait behind one run:
/// t1 sees lastUpdateRequest t2 &gt; t1 and returns, and only t2 goes on.
/// </summary>
private void RefreshContributorsWorker(object state)
        {
            DateTime requested = DateTime.Now;
            lock (this)
            {
                lastUpdateRequest = requested;
            }

            bool invokeRequired = this.InvokeRequired;
            if (pendingUpdates > 0)
            {
                TokenSource.Cancel();
                while (pendingUpdates > 0 || TokenSource.IsCancellationRequested)
                {
                    // Messages are pumped only when this already runs on the UI thread; a pool
                    // thread just sleeps.
                    if (!invokeRequired)
                        Application.DoEvents();
                    Thread.Sleep(5);
                }
                if (lastUpdateRequest > requested)
                    return;
            }

            Interlocked.Increment(ref pendingUpdates);
            try
            {
                // Data updates are held while the root's children are rebuilt on this thread,
                // which runs GetChildren; ResumeTreeUpdate is then run synchronously on the UI
                // thread.
                virtualTreeExPerformanceContributors.SuspendDataUpdate();
                try
                {
                    host?.ProgressIndicator?.BeginWait(this);
                    virtualTreeExPerformanceContributors?.RootRow?.UpdateChildrenNoReindex(true, true);
                }
                catch
                {
                }
                UiHelper.InvokeSynchronously(this, ResumeTreeUpdate);
            }
            catch
            {
            }
            // The token is replaced before the count is decremented, so a waiting worker sees a
            // fresh token by the time the count reaches zero. A worker that returned early never
            // incremented the count.
            TokenSource = new CancellationTokenSource();
            Interlocked.Decrement(ref pendingUpdates);
            host?.ProgressIndicator?.EndWait(this);
        }
/// <summary>
/// Runs before the worker replaces the token, so a run cancelled part-way resumes updates but does
/// not rebuild the rows.
/// </summary>
private void ResumeTreeUpdate()
        {
            virtualTreeExPerformanceContributors.ResumeDataUpdate();
            if (!TokenSource.IsCancellationRequested)
                virtualTreeExPerformanceContributors.UpdateRows(true, false);
        }
    }
}
