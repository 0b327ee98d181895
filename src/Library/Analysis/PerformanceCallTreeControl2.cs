/*
 * Shows profiler call-tree data in a virtual tree that is built lazily, with rows either grouped
 * per thread or merged across threads, and a collapsible contributors pane below it for the
 * selected node. The tree and its columns are created on the first ClearFilters call. After that,
 * GetChildren composes rows from two cached roots (byThreadRootCache or
 * host.CachedAllThreadsRoot), drops rows hidden by the instant filter and sorts them by the active
 * sort column, while GetCellData formats each cell. When SetParentControl links another control as
 * owner, the caches are rebuilt against the owner's trees through a ReferenceNodeMapper, and
 * Refresh2 adds delta columns. Filter typing is debounced by a timer, and the filter work runs on
 * a pool thread while the calling thread waits in a polling loop; ExportData drops the caches so
 * the next row request rebuilds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using System.Drawing;
using Pelreza.Common;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceAnalyzer;


namespace Analysis
{
    /// <summary>
    /// Control displaying performance data in call tree style.
    /// </summary>
    internal sealed partial class PerformanceCallTreeControl2 :
                        ProfileTreeBase, IStackSampleSink, ITimelineView, IDisposable
    {
        /// <summary>
        /// Created in the constructor but added to panel1 only when the tree is built. It is the
        /// single entry of InnerControls, so ExportData, Dispose and the highlighter toggling reach
        /// it through that list.
        /// </summary>
        private readonly ContributorsControl contributorView;
        /// <summary>
        /// Per-thread root built on demand by the ByThreadRootCache property. Null means it must be
        /// rebuilt; ExportData clears it, and so does OnStackSample when the view is dirty.
        /// </summary>
        private CallTreeNode2 byThreadRootCache;
        /// <summary>
        /// Height of Panel2 divided by the split container height, saved when the contributors pane
        /// collapses and used again when it expands. Zero means nothing has been saved, in which
        /// case 0.45 is used.
        /// </summary>
        private double splitContainerPerformance_SplitterRatio;
        /// <summary>
        /// Replaced on every filter text change, so only the last change in a quick burst of typing
        /// leads to a filter pass.
        /// </summary>
        private System.Windows.Forms.Timer filteringTimer;
        /// <summary>
        /// Function ids that match the instant filter, rebuilt by RunFilterWorker. Null means every
        /// node counts as matching in Mark_InstantFilter_InClientTree.
        /// </summary>
        private HashSet<long> registeredIds;
        /// <summary>
        /// Control set by SetParentControl whose trees serve as the reference. When it is non-null,
        /// delta columns appear, the default sort becomes delta total time, cells get
        /// ApplyCellStyle and filter text is passed on to it.
        /// </summary>
        private PerformanceCallTreeControl2 owner;
        /// <summary>
        /// Mapper between this control's per-thread cache and the owner's, set by
        /// SynchronizeWithThreadByThreadCache. It is passed to CallGraphBuilder when contributors
        /// are calculated; it stays null until an owner has been synchronized in by-thread mode.
        /// </summary>
        private ReferenceNodeMapper referenceMapper;

        /// <summary>
        /// Null until CreatePerformanceVirtualTreeExAndParts runs, and reset to null in Dispose.
        /// Many members check it for null to tell whether the view has been built, and IsDirty
        /// reports true while it is null.
        /// </summary>
        private VirtualTreeEx PerformanceVirtualTreeEx;
        /// <summary>
        /// All columns are created in InitializeColumns. The delta columns are added to the tree
        /// only by Refresh2, once an owner exists.
        /// </summary>
        private Column columnThread;
        private Column columnFunction;
        private Column columnNumberOfCalls;
        private Column columnDeltaNumberOfCalls;
        private Column columnNumberOfCalls2TotalCalls;
        private Column columnDeltaNumberOfCalls2TotalCalls;
        private Column columnDeltaNumberOfCallsPercentage;
        private Column columnClockTimeOwn;
        private Column columnDeltaClockTimeOwn;
        private Column columnDeltaClockTimeOwnPercentage;
        private Column columnClockTimeTotal;
        private Column columnDeltaClockTimeTotal;
        private Column columnDeltaClockTimeTotalPercentage;
        private Column columnClockTotalTime2Runtime;
        private Column columnClockOwnTime2Runtime;
        private Column columnDeltaClockTotalTime2DeltaRuntime;
        private Column columnDeltaClockOwnTime2DeltaRuntime;
        private Column columnPerformancePrefix;
        private Column columnID;

        /// <summary>
        /// Builds the designer layout and the contributors view, and starts in by-thread mode with
        /// the contributors pane collapsed. The tree itself is not created here.
        /// </summary>
        public PerformanceCallTreeControl2(IAnalysisContext context = null) : base(context)
        {           
            SuspendLayout();

            InitializeComponent();

            // The contributors view gets this control as its CallTreeViewerContext, and it stays
            // detached until CreatePerformanceVirtualTreeExAndParts adds it to panel1.
            contributorView = new ContributorsControl(context) { Dock = DockStyle.Fill, CallTreeViewerContext = this };

            BackColor = SystemColors.Control;

            // Replaces the designer's top padding of 45 with 12 plus the context's PaddingY; with
            // no context the padding is 12.
            panel1.Padding = new Padding(0, 12 + (context?.PaddingY ?? 0), 0, 0);

            // SetShowByThread returns early when the requested mode equals the current one, so
            // this starting value decides which later calls take effect.
            showByThread = true;
            
            SizeChanged += PerformanceCallTreeControl_SizeChanged;
            
            ResumeLayout(true);

            // The handler is attached before IsExpanded is set to false. If that change raises
            // ExpandCollapse, the handler saves the splitter ratio and pins Panel2 at its minimum
            // height.
            contributorsExpandCollapsePanel.ExpandCollapse += new EventHandler<MakarovDev.ExpandCollapsePanel.ExpandCollapseEventArgs>(contributorsExpandCollapsePanel_ExpandCollapse);
            contributorsExpandCollapsePanel.IsExpanded = false;
            contributorsExpandCollapsePanel.IsExpanded = false;
        }

        /// <summary>
        /// Collapses the contributors pane whenever the split container becomes shorter than 300
        /// pixels. Growing the control never expands the pane again.
        /// </summary>
        private void PerformanceCallTreeControl_SizeChanged(object sender, EventArgs e)
        {
            if (splitContainerPerformance.Height < 300)
            {
                contributorsExpandCollapsePanel.IsExpanded = false;
            }
        }

        /// <summary>
        /// Delegates directly to the inner tree, so it needs the tree to exist.
        /// </summary>
        public override string HighlightText
        {
            get { return PerformanceVirtualTreeEx.HighlightText; }
            set { PerformanceVirtualTreeEx.HighlightText = value; }
        }
                
        /// <summary>
        /// The setter is internal, and the value lives on the inner tree.
        /// </summary>
        public override bool IsHighlightingActive
        {
            get { return PerformanceVirtualTreeEx.IsHighlightingActive; }
            internal set { PerformanceVirtualTreeEx.IsHighlightingActive = value; }
        }

        /// <summary>
        /// Asks the root row to refresh its children on a pool thread while the calling thread
        /// waits for the work to finish, and shows progress in the meantime.
        /// </summary>
        internal void ReloadThreadData()
        {
            // return if analyzer has been closed
            if (host.WasDisposed)
                return;
            
            // The pending count is kept in a one-element array so the lambda can decrement it
            // through Interlocked by reference.
            int[] pending = { 1 };
            var processTracker = host.UpdateProgressStart("Processing performance data...");
            processTracker.SetRatioComplete(0d);
            System.Threading.ThreadPool.QueueUserWorkItem(state =>
            {
                // Exceptions from the update are swallowed so that the decrement below always runs
                // and the wait loop can end.
                try
                {
                    PerformanceVirtualTreeEx.RootRow?.UpdateChildrenNoReindex(true, true);
                }
                catch
                {
                }
                Interlocked.Decrement(ref pending[0]);
            });
            // On the UI thread (InvokeRequired is false), messages are pumped with DoEvents so
            // repaints and progress continue during the wait. On other threads the loop only
            // sleeps.
            bool isInvoked = InvokeRequired;
            while (pending[0] > 0)
            {
                // The wait ends early when the connector is shutting down while the host is still
                // alive; otherwise it lasts until the worker decrements the count.
                if (RtaConnector.IsShuttingDown && !host.WasDisposed)
                    break;
                if (!isInvoked)
                {
                    Application.DoEvents();
                }
                Thread.Sleep(UiHelper.UISleepCheckRate);
            }
            processTracker.ProcessCompleted();

        }

        /// <summary>
        /// The filter box. UseInstantFilter and RunFilterWorker read it, and RunFilterWorker also
        /// copies its text into the owner's box.
        /// </summary>
        public ToolStripTextBox PerformanceEventsFilter
        {
            get
            {
                return toolStripTextBoxFilterPerformanceEvents;
            }
            
        }

        /// <summary>
        /// Builds the tree, its columns and its handlers only once, because later calls return at
        /// the null check. The order matters: InitializeColumns creates the tree and
        /// ConfigureColumns wires it before the data source and bindings are set here.
        /// </summary>
        void CreatePerformanceVirtualTreeExAndParts()
        {
            var performanceVirtualTreeEx = PerformanceVirtualTreeEx;

            if (performanceVirtualTreeEx != null)
                return;
            
            this.InitializeColumns();
            ConfigureColumns();
            
            performanceVirtualTreeEx = PerformanceVirtualTreeEx;

            performanceVirtualTreeEx.SelectionChanged += PerformanceVirtualTreeEx_SelectionChanged;
                        
            // The data source is switched to a placeholder object before the binding handler is
            // attached, and to an empty ArrayList afterwards. The rows themselves come from the
            // GetChildren handler.
            performanceVirtualTreeEx.DataSource = new Object(); //throw away the arraylist
            performanceVirtualTreeEx.GetBinding += new GetBindingHandler(host.CommonTools.AnalyzerTreeCommonTools_GetBinding);
            performanceVirtualTreeEx.RowBindings.Add(host.CommonTools.LightGrayBinding);
            performanceVirtualTreeEx.DataSource = new ArrayList();


            performanceVirtualTreeEx.ToolStripFunctionShift.RenderMode = ToolStripRenderMode.System;
            performanceVirtualTreeEx.ToolStripFunctionShift.Padding
                = 
                performanceVirtualTreeEx.ToolStripFunctionShift.Margin
                = new Padding(0, 0, 0, 0);

            performanceVirtualTreeEx.AutoShiftActivateButton.Margin
                = new Padding(0, 0, 0, 3);
                       

            // Only the function column takes part in text highlighting.
            performanceVirtualTreeEx.HighlightColumns.Clear();
            performanceVirtualTreeEx.HighlightColumns.Add(columnFunction.Name);
            // A single manual call syncs the contributors pane and the stack source view; it does
            // nothing until the control's handle has been created.
            PerformanceVirtualTreeEx_SelectionChanged(null, null);

            // The tree goes into the upper panel of the split and the contributors view into the
            // lower panel1.
            toolStripContainerPerformanceCallTree.ContentPanel.Controls.Add(performanceVirtualTreeEx); 
            panel1.Controls.Add(contributorView); 

            splitContainerPerformance.Panel1.Padding = new Padding(10, 0, 0, 0);
            splitContainerPerformance.Panel2.Padding = new Padding(10, 0, 0, 0);
            splitContainerPerformance.BackColor = SystemColors.Control;

            performanceVirtualTreeEx.ShowColumnHeaders = true;
            // This overrides the own-time sort set in ConfigureColumns: total time alone, or delta
            // total time when comparing against an owner.
            if (owner == null)
                performanceVirtualTreeEx.SortColumn = columnClockTimeTotal;
            else
                performanceVirtualTreeEx.SortColumn = columnDeltaClockTimeTotal;
            performanceVirtualTreeEx.MainColumn = columnFunction;
            // Widens the function column from the 500 set in InitializeColumns.
            columnFunction.Width = 720;
            columnThread.Pinned = true;
        }

        /// <summary>
        /// Returns a new list on each call, holding only the contributors view.
        /// </summary>
        protected override List<ITimelineView> InnerControls
        {
            get { return new List<ITimelineView> { contributorView }; }
        }

        /// <summary>
        /// The list may contain null before the tree exists; SetZoom filters that case out.
        /// </summary>
        public override List<VirtualTreeEx> InnerTreeControls
        {
            get { return new List<VirtualTreeEx> { PerformanceVirtualTreeEx }; }
        }
        
        /// <summary>
        /// Null trees are removed before the base zoom runs. The status update is skipped when
        /// host.CommonTools is null.
        /// </summary>
        public override void SetZoom(double totalMillisecs)
        {            
            var innerTreeControls = InnerTreeControls.Where(treeEx => treeEx != null).ToList();            
            base.SetZoom(totalMillisecs);
            host.CommonTools?.AnalyzerTreeCommonTools_UpdateStatus(innerTreeControls, totalMillisecs);
        }
        
        /// <summary>
        /// Copies the innermost frame's method name without arguments. Nothing is copied when the
        /// tree is not focused, because GetSelectedStackInfo then returns null, or when the stack
        /// is empty. The treeEx argument is not used.
        /// </summary>
        protected override void CopyFunctionName(VirtualTreeEx treeEx)
        {
            var stackInfo = GetSelectedStackInfo();
            if (stackInfo != null)
            {
                if (stackInfo.Stack.Count > 0)
                {
                    System.Windows.Forms.Clipboard.SetText(stackInfo.Stack[0].MethodNameWithoutArgs);
                }
            }
        }

        /// <summary>
        /// Exports only for this control's own tree. An empty column list is passed instead of the
        /// given columns.
        /// </summary>
        protected override void CopyMultipleRows(VirtualTreeEx treeEx, List<Column> columns, GetCellDataHandler cellDataHandler)
        {
            if (treeEx == PerformanceVirtualTreeEx)
                CommonTools.ExportCompleteInfoToAscii<CallTreeNode2>(treeEx, new List<Column>(), cellDataHandler);
        }

        /// <summary>
        /// Same rule as CopyMultipleRows, but only for the selected row.
        /// </summary>
        protected override void CopySingleRow(VirtualTreeEx treeEx, List<Column> columns, GetCellDataHandler cellDataHandler)
        {
            if (treeEx == PerformanceVirtualTreeEx)
                CommonTools.ExportCompleteInfoRowToAscii<CallTreeNode2>(treeEx.SelectedRow, new List<Column>(), cellDataHandler);
        }

        /// <summary>
        /// Returns stack info only while the tree has keyboard focus; otherwise it returns null.
        /// </summary>
        internal IStackInfo GetSelectedStackInfo()
        {
            IStackInfo info = null;
            if (PerformanceVirtualTreeEx.Focused)
            {
                info = GetStackInfoForSelectedPerformanceRecord();                
            }
            return info;
        }

        /// <summary>
        /// Resolves the selected CallTreeNode2 to stack info through the host's function info map.
        /// </summary>
        IStackInfo GetStackInfoForSelectedPerformanceRecord()
        {
            return CommonTools.Obtain_PerformanceNode_StackInfo<CallTreeNode2>
                (PerformanceVirtualTreeEx, true, host.FunctionInfoMap);
        }

        /// <summary>
        /// Keeps the contributors pane and the stack source view in step with the tree selection.
        /// </summary>
        private void PerformanceVirtualTreeEx_SelectionChanged(object sender, EventArgs e)
        {
            // Selection events that arrive before the handle exists are ignored, which also covers
            // the manual call made during construction.
            if (!this.Created)
                return;

            // Contributors are recalculated automatically only when the option is on and the pane
            // is either expanded or taller than 100 pixels.
            if (host.Options.PerformanceAutoShowCallContributors)
            {
                //only auto refresh when contributor tab is selected.
                if (contributorsExpandCollapsePanel.IsExpanded || 
                    contributorsExpandCollapsePanel.Height > 100)
                {
                    UpdateContributorExpandCollapsePanel();
                }
            }

            // The node is captured before the delegate is built, so the stack source uses the
            // selection as it was when the event fired.
            var selectedPerformanceNode = PerformanceVirtualTreeEx.SelectedItem as CallTreeNode2;

            Action lazyActivateStackInView = delegate
            {
                var stackInfo = GetSelectedStackInfo();
                var caption = "Performance CallTree";
                ShowStackSource(stackInfo, caption, selectedPerformanceNode?.LocatorInfo);
            };

            // Runs the stack source update on the UI thread and waits for it to finish. The stack
            // info is null when the tree lacks focus.
            UiHelper.InvokeSynchronously(this, lazyActivateStackInView);
        }

        /// <summary>
        /// Recalculates contributors for the selected node. It titles the pane, finds the thread
        /// root (or a merged temporary root), runs CallGraphBuilder.Analyze to collect the
        /// associated nodes, and attaches the result of CloneTree for each of them under one
        /// summary root that the contributors view displays.
        /// </summary>
        void UpdateContributorExpandCollapsePanel()
        {
            if (PerformanceVirtualTreeEx == null)
                return;
                        
            // Without a selected CallTreeNode2 the pane keeps its previous content.
            var selectedPerformanceNode = PerformanceVirtualTreeEx.SelectedItem as CallTreeNode2;
            if (selectedPerformanceNode == null)
                return;
            
            // Update Call Contributors pane 
            var funcName = selectedPerformanceNode?.LocatorInfo?.FunctionInfo?.MethodNameWithArgs;
            if (!string.IsNullOrEmpty(funcName))
                contributorsExpandCollapsePanel.Text = "Contributors (" + funcName + ")";
            else
                contributorsExpandCollapsePanel.Text = "Contributors";

            // Filled with thread.NodeCount in by-thread mode or CountNodes of the merged root
            // otherwise, and passed to CallGraphBuilder as its last argument. It stays 0 when no
            // thread matches.
            var threadRootRuntimeTimeInMicrosecs = 0L;
            CallTreeNode2 contributorThreadPerformanceRoot;
            if (showByThread)
            {
                // The thread is matched by the selected node's ThreadId. With no match the root
                // stays null and the method returns at the check below.
                var thread = host.ThreadList.FirstOrDefault(t => t.ThreadId.Equals(selectedPerformanceNode.ThreadId));
                contributorThreadPerformanceRoot = thread?.ThreadPerformanceRoot;
                if (thread != null)
                    threadRootRuntimeTimeInMicrosecs = thread.NodeCount;
            }
            else
            {
                //build a temporary virtual thread root.
                contributorThreadPerformanceRoot = new CallTreeNode2(0L);
                var threadRoot = contributorThreadPerformanceRoot;
                host.CachedAllThreadsRoot?.ChildList.ForEach(p => 
                        threadRoot.AddChild(p));

                threadRootRuntimeTimeInMicrosecs = CountNodes(host.CachedAllThreadsRoot);
            }

            if (contributorThreadPerformanceRoot == null)
                return; // No data to process yet

            var timeOrderer = new CallGraphBuilder(selectedPerformanceNode, false, null, showByThread,
                referenceMapper, host,
                threadRootRuntimeTimeInMicrosecs) { TokenSource = contributorView.TokenSource };
            List<CallTreeNode2> dummy;
            List<CallTreeNode2> associatedNodes;
            // Only associatedNodes is used after the call.
            timeOrderer.Analyze(selectedPerformanceNode.LocatorInfo, out dummy, out associatedNodes, false);

            if (associatedNodes == null)
            {
                //call stack changed. use empty tree to make contributor pane repaint.
                contributorView.SetSelection(null, selectedPerformanceNode);
                return;
            }

            var processTracker = host.UpdateProgressStart("Calculating Contributors...");
            // The progress total is the node count of every associated subtree, which matches the
            // work CloneTree reports below.
            processTracker.TotalCount = associatedNodes.Sum(associatedNode => associatedNode.CountNodes());

            // The summary root takes its thread id from the first associated node, or 0 when the
            // list is empty.
            var dummyRoot = new ThreadSummaryNode2(associatedNodes.Count > 0 ? associatedNodes[0].ThreadId : 0L);

            associatedNodes.ForEach(associatedNode =>
            {
                // Each clone is reparented under the summary root, which adds up own time and call
                // counts but not total time. For example, associated nodes with ownTime 30 and 50
                // give the root an ownTime of 80.
                associatedNode.CloneTree(true, true, processTracker, null).Parent = dummyRoot;
                dummyRoot.ownTime += associatedNode.ownTime;
                dummyRoot.numberOfCalls += associatedNode.numberOfCalls;
            });

            processTracker.ProcessCompleted();            

            // FocusNode is set before SetSelection so the view has it when the new tree arrives.
            contributorView.FocusNode = selectedPerformanceNode;
            contributorView.SetSelection(dummyRoot, selectedPerformanceNode);
        }

        /// <summary>
        /// Switches between the by-thread and merged layouts. The thread column follows the mode,
        /// the contributors view is told, and UpdateRows requests the rows again so GetChildren
        /// uses the other compose method.
        /// </summary>
        public override void SetShowByThread(bool isAttached)
        {
            if (isAttached == showByThread)
                return;

            base.SetShowByThread(isAttached);

            // The column is null until the tree is built; ClearFilters applies the mode to it
            // later.
            if (columnThread != null)
                columnThread.Active = isAttached;

            contributorView?.SetShowByThread(isAttached);

            this.PerformanceVirtualTreeEx?.UpdateRows();
        }
        
        /// <summary>
        /// Drops the caches, builds the tree the first time it is called, reloads the rows and then
        /// clears the dirty flag.
        /// </summary>
        public override void ClearFilters()
        {
            base.ClearFilters();

            ExportData();

            if (PerformanceVirtualTreeEx == null)
            {
                CreatePerformanceVirtualTreeExAndParts();

                // The new tree gets the host's current zoom and a thread column that matches the
                // current mode, because ConfigureColumns sets neither of them.
                SetZoom(host.PercentageZoom);
                columnThread.Active = showByThread;
            }

            EventuallyUpdatePerformanceDataAndRows();
            
            ClearDirty();
        }

        /// <summary>
        /// Reloads the rows inside a BeginInit/EndInit pair. The current selection is kept as the
        /// focus row.
        /// </summary>
        void EventuallyUpdatePerformanceDataAndRows()
        {
            PerformanceVirtualTreeEx.BeginInit();
            try
            {
                // Exceptions from suspending data updates or setting the focus row are swallowed;
                // ResumeDataUpdate still runs afterwards.
                PerformanceVirtualTreeEx.SuspendDataUpdate();
                PerformanceVirtualTreeEx.FocusRow =
                    PerformanceVirtualTreeEx.SelectedRow;
            }
            catch (Exception)
            {
                
            }

            PerformanceVirtualTreeEx.ResumeDataUpdate();

            ReloadThreadData();

            // The filter marks are computed again only when the box has text, so nodes that
            // arrived with the reload get their IsVisible flags.
            if (!CommonTools.IsStringNullOrEmpty(toolStripTextBoxFilterPerformanceEvents.Text))
            {
                RunFilterWorker();
            }
            PerformanceVirtualTreeEx.EndInit();
        }

        /// <summary>
        /// Clears every thread's performance root before the base refresh, so that by-thread views
        /// build again from new data. The list is iterated through a copy made here.
        /// </summary>
        public override void RefreshChart()
        {
            //it can take some time to get performance updates done.
            //so make sure that thread 'viewbythread' can trigger an update correctly.
            
            List<ThreadInfo> collection = new List<ThreadInfo>(host.ThreadList);
            collection.ForEach(t => t.ThreadPerformanceRoot = null);
            base.RefreshChart();

            InternalInvalidateCaches();
        }

        /// <summary>
        /// Assuming that data probably is dirty, and will be refreshed
        /// before view becomes active.
        /// </summary>
        public override void ExportData()
        {
            // Both caches are dropped; the next GetChildren call rebuilds them. The owner is
            // exported as well, so a linked pair of controls is cleared together.
            host.CachedAllThreadsRoot = null;
            byThreadRootCache = null;

            InnerControls.ForEach(c => c.ExportData());

            if (owner != null)
                owner.ExportData();
        }
                
        /// <summary>
        /// Clears the caches and the selection so that no row points at a node that is no longer
        /// valid, then requests the rows again, which rebuilds the caches.
        /// </summary>
        void InternalInvalidateCaches()
        {
            ExportData();
            if (PerformanceVirtualTreeEx != null)
            {
                PerformanceVirtualTreeEx.SelectedItem = null;
            }
            (PerformanceVirtualTreeEx as VirtualTree)?.UpdateRows();
        }

        /// <summary>
        /// Supplies the child rows of a tree row. The current mode chooses the source.
        /// </summary>
        void PerformanceVirtualTreeEx_GetChildren(object sender, GetChildrenEventArgs e)
        {
            // When the host has been disposed, no children are returned.
            if (host.WasDisposed)
            {
                e.Children = null;
                return;
            }

            if (showByThread)
                ComposeViewByThread(e);
            else
                ComposeViewCallTree(e);

            // SetParentControl can run before the tree is visible. In that case the delta columns
            // are added here instead, once rows are first requested while an owner is set.
            if (!PerformanceVirtualTreeEx.Columns.Contains(columnDeltaClockTimeTotal) && owner != null)
            {
                Refresh2(true);
            }

            //Perform this action to achieve better initial look
            //Expand the node if only one child is available.
            if (e.Row.Level <= 1 &&
                PerformanceVirtualTreeEx.RootRow != null &&
                PerformanceVirtualTreeEx.RootRow.NumChildren == 1)
            {
                // Expands rows at level 1 or shallower when the root has exactly one child, so a
                // single thread or entry opens by itself.
                e.Row.Expand();
            }
        }

        /// <summary>
        /// Merged view: level 0 comes from CachedAllThreadsRoot, and deeper levels come from each
        /// node's Children.
        /// </summary>
        void ComposeViewCallTree(GetChildrenEventArgs e)
        {
            List<CallTreeNode2> children;

            if (e.Row.Level == 0)
            {
                // When the merged cache has no children, it tries to fill it from the owner.
                // SynchronizeWithThreadCache can return without doing anything, in which case
                // e.Children stays null.
                if (host.CachedAllThreadsRoot?.ChildList == null)
                    SynchronizeWithThreadCache(owner);
                                                           
                children = host.CachedAllThreadsRoot?.ChildList;

                if (children != null)
                {
                    // The instant filter keeps only nodes that Mark_InstantFilter_InClientTree
                    // marked as visible.
                    if (UseInstantFilter)
                        children = children.Where(child => child.IsVisible).ToList();

                    // Without an active filter, this sorts the cached ChildList itself in place
                    // rather than a copy.
                    SortRows(children, PerformanceVirtualTreeEx.SortColumn.Name);
                }

                e.Children = children;
            }                
            else
            {
                // At deeper levels ToList makes a copy, so sorting does not reorder the node's own
                // collection.
                children = (e.Row.Item as CallTreeNode2)?.Children?.ToList();

                if (children != null)
                {
                    if (UseInstantFilter)
                        children = (e.Row.Item as CallTreeNode2)?.Children?.Where(child => child.IsVisible).ToList();

                    SortRows(children, PerformanceVirtualTreeEx.SortColumn.Name);
                }

                e.Children = children;
            }                
        }

        /// <summary>
        /// Builds the per-thread root on first access and returns the same instance until
        /// ExportData or OnStackSample clears it.
        /// </summary>
        CallTreeNode2 ByThreadRootCache
        {
            get 
            {
                if (byThreadRootCache != null)
                    return byThreadRootCache;

                // Every thread in the owner host's list (taken as a copy with ToList) goes through
                // PruneThread, which prunes that thread's tree and removes it from this control's
                // host.ThreadList.
                owner?.host.ThreadList?.ToList().ForEach(PruneThread);

                // The field must be assigned before synchronizing, because
                // SynchronizeWithThreadByThreadCache reads this property again and would otherwise
                // trigger the build a second time.
                byThreadRootCache = CreateViewByThreadRootCache();

                // Does nothing when there is no owner. Otherwise it reads the owner's own
                // ByThreadRootCache, which builds that cache too.
                SynchronizeWithThreadByThreadCache(owner);

                return byThreadRootCache; 
            }            
        }

        private void PruneThread(ThreadInfo thread)
        {
            thread.ThreadPerformanceRoot?.PruneEmpty();
            host.ThreadList.Remove(thread);
        }

        /// <summary>
        /// Builds a new root with one child per thread: the result of CloneTree on that thread's
        /// performance root. Threads whose root is null or has no children are skipped.
        /// </summary>
        private RootThreadNode CreateViewByThreadRootCache()
        {
            var viewByThread = new RootThreadNode();
            viewByThread.ChildList = new List<CallTreeNode2>();

            // The query is deferred, so it is evaluated twice: once by Sum and once by the foreach
            // loop.
            var threadRoots = host.ThreadList
                .Where(t => t.ThreadPerformanceRoot != null)
                .Select(t => t.ThreadPerformanceRoot)
                .Where(root => root?.Children?.Any() ?? false);
            // The total node count becomes the progress total, which CloneTree advances.
            long totalCount = threadRoots.Sum(root => root.CountNodes());

            var processTracker = host.UpdateProgressStart("Calculating Thread Roots");
            processTracker.TotalCount = totalCount;

            foreach (var threadRoot in threadRoots)
                threadRoot.CloneTree(true, false, processTracker, null).Parent = viewByThread;
            
            processTracker.ProcessCompleted();

            return viewByThread;
        }

        /// <summary>
        /// By-thread view: level 0 lists the thread nodes of the cache, and deeper levels list each
        /// node's children.
        /// </summary>
        void ComposeViewByThread(GetChildrenEventArgs e)
        {
            List<CallTreeNode2> children;

            if (e.Row.Level == 0)
            {
                // Reading the property builds the cache when needed. If it still has no children,
                // e.Children is left unset.
                if (ByThreadRootCache?.ChildList == null)
                    return;

                // Copying with ToList lets sorting and filtering leave the cached thread order
                // untouched.
                children = byThreadRootCache?.ChildList?.ToList();

                if (UseInstantFilter)
                    children = children.Where(child => child.IsVisible).ToList();

                SortRows(children, PerformanceVirtualTreeEx.SortColumn.Name);

                e.Children = children;
            }
            else
            {
                children = (e.Row.Item as CallTreeNode2)?.Children?.ToList();

                if (UseInstantFilter)
                {
                    children = (e.Row.Item as CallTreeNode2)?.Children?.Where(child => child.IsVisible).ToList();
                }

                // SortRows returns at once on null, so a node with no children needs no check
                // here.
                SortRows(children, PerformanceVirtualTreeEx.SortColumn.Name);

                e.Children = children;
            }      
        }

        /// <summary>
        /// Formats one cell. Share columns are percentages of an accumulation root, time columns
        /// are tick counts scaled by ClockSpeed, and delta columns are styled by their value.
        /// </summary>
        void PerformanceVirtualTreeEx_GetCellData(object sender, GetCellDataEventArgs e)
        {
            e.CellData.OddStyle.CompatibleTextRendering = false;
            e.CellData.EvenStyle.CompatibleTextRendering = false;

            // Rows whose item is not a CallTreeNode2 keep their default cell data.
            var performanceData = e.Row.Item as CallTreeNode2;

            if (performanceData == null)
                return;

            // The accumulation root supplies the denominators for the share columns. In the
            // by-thread view, rows below a thread use their thread node; thread rows and the merged
            // view use the tree's root.
            CallTreeNode2 accumulationRoot = performanceData.ThreadNode;

            if (showByThread)
            {
                // Each cell request for a thread row recomputes the root's totals. For example,
                // threads with total times 400 and 600 give the root 1000, so the 400 thread shows
                // 40 in the total time share column.
                if (e.Row.Level == 1)
                {
                    host.CommonTools.Update_CompleteInfo_CellDataEventArgs(e);
                    accumulationRoot = performanceData.RootNode;

                    accumulationRoot.totalTime =
                        accumulationRoot.ChildList.Sum(n => n.totalTime);

                    //Make sure similiar info can be used independtly of view
                    accumulationRoot.ReferenceNode = new CallTreeNode2(0L);
                    // A missing reference node on a thread counts as 0 in the reference total.
                    accumulationRoot.ReferenceNode.totalTime =
                        accumulationRoot.ChildList.Sum(n => n.ReferenceNode?.totalTime ?? 0L);
                }
            }
            else
            {
                accumulationRoot = performanceData.RootNode;
            }

            // Thread summary nodes also receive the common complete-info formatting.
            var performanceCallTreeNode = performanceData as ThreadSummaryNode2;
            if (performanceCallTreeNode != null)
            {
                host.CommonTools.Update_CompleteInfo_CellDataEventArgs(e);
            }

            switch (e.Column.Name)
            {
                case "columnPerformancePrefix":
                    CommonTools.UpdatePerformancePrefixCellData(e);
                    break;

                case "columnThread":
                    // Thread id 0 is shown as "<All>"; any other id is turned into a name by
                    // GetFunctionNameById.
                    if (performanceData.ThreadId == 0)
                        e.CellData.Value = "<All>";
                    else
                        e.CellData.Value = host.GetFunctionNameById(performanceData.ThreadId);
                    break;

                // Share equals 100 times the row value divided by the root value, rounded to a
                // whole number; for example, 250 calls out of 1000 show 25. The number drives a
                // bar with no text.
                case "columnNumberOfCalls2TotalCalls":
                    var totalTrackedNumberOfCalls = accumulationRoot.numberOfCalls;
                    var number = (int)Math.Round(100 * ((double)performanceData.numberOfCalls) / totalTrackedNumberOfCalls, 0);
                    e.CellData.Value = number;
                    e.CellData.ShowText = false;
                    break;

                case "columnDeltaNumberOfCalls2TotalCalls":
                    var totalDeltaTrackedNumberOfCalls = accumulationRoot.NumberOfCallsDelta;
                    var deltaNumber = (int)Math.Round(100 * ((double)performanceData.NumberOfCallsDelta) / totalDeltaTrackedNumberOfCalls, 0);
                    e.CellData.Value = deltaNumber;
                    e.CellData.ShowText = false;
                    break;

                // Total time share is measured against the accumulation root's totalTime.
                case "columnClockTotalTime2Runtime":
                    var totalRuntime = accumulationRoot.totalTime;
                    number = (int)Math.Round(100 * ((double)performanceData.totalTime) / totalRuntime, 0);
                    e.CellData.Value = number;
                    e.CellData.ShowText = false;
                    break;

                // Own time is also divided by the root's total time, not by total own time.
                case "columnClockOwnTime2Runtime":
                    totalRuntime = accumulationRoot.totalTime;
                    number = (int)Math.Round(100f * ((double)performanceData.ownTime) / totalRuntime, 0);
                    e.CellData.Value = number;
                    e.CellData.ShowText = false;
                    break;

                // The delta shares divide by the root's TotalTimeDelta, which can be negative or
                // zero.
                case "columnDeltaClockTotalTime2DeltaRuntime":
                    var deltaRuntime = accumulationRoot.TotalTimeDelta;
                    deltaNumber = (int)Math.Round(100 * ((double)performanceData.TotalTimeDelta) / deltaRuntime, 0);
                    e.CellData.Value = deltaNumber;
                    e.CellData.ShowText = false;
                    break;

                case "columnDeltaClockOwnTime2DeltaRuntime":
                    deltaRuntime = accumulationRoot.TotalTimeDelta;
                    deltaNumber = (int)Math.Round(100 * ((double)performanceData.OwnTimeDelta) / deltaRuntime, 0);
                    e.CellData.Value = deltaNumber;
                    e.CellData.ShowText = false;
                    break;

                case "columnFunction":
                    var threadPerformnaceNode = performanceData as ThreadSummaryNode2;
                    if (threadPerformnaceNode != null)
                    {
                        // Thread summary rows show "<Thread name>" and return here, so
                        // ApplyCellStyle at the end is skipped for these cells.
                        e.CellData.Value = "<Thread " + host.GetFunctionNameById(threadPerformnaceNode.ThreadId) + ">";
                        return;
                    }
                    else
                    {
                        // A node without function info leaves the function cell empty.
                        var functionInfo = performanceData.LocatorInfo?.FunctionInfo;
                        if (functionInfo != null)
                        {
                            e.CellData.Value = functionInfo.MethodNameWithArgs;
                            host.CommonTools.Update_MultipleCaptionInfo_CellDataEventArgs(e, functionInfo);
                        }
                    }
                    break;

                case "columnNumberOfCalls":
                    e.CellData.Value = performanceData.numberOfCalls.ToString("N0");
                    break;

                case "columnDeltaNumberOfCalls":
                    var deltaValue = performanceData.NumberOfCallsDelta;
                    e.CellData.Value = deltaValue.ToString("N0");
                    ApplyValueStyle(e.CellData, deltaValue);
                    break;

                case "columnDeltaNumberOfCallsPercentage":
                    var dPercentage = performanceData.NumberOfCallsDeltaPercent;
                    e.CellData.Value = dPercentage.ToString("N2");
                    ApplyValueStyle(e.CellData, dPercentage);
                    break;

                case "columnClockTimeOwn":
                    // Ticks are divided by ClockSpeed/1000. For example, ownTime 6,000,000 with
                    // ClockSpeed 3,000,000,000 gives 2.00 under the [ms] caption.
                    var ownTime = performanceData.ownTime / (host.ClockSpeed / 1000.0);
                    e.CellData.Value = ownTime.ToString("N2");
                    break;

                case "columnDeltaClockTimeOwn":
                    // Delta values are scaled the same way, and ApplyValueStyle then styles the
                    // cell according to the value.
                    var dTime = performanceData.OwnTimeDelta / (host.ClockSpeed / 1000.0);
                    e.CellData.Value = dTime.ToString("N2");
                    ApplyValueStyle(e.CellData, dTime);
                    break;

                case "columnDeltaClockTimeOwnPercentage":
                    var dOwnPercentage = performanceData.OwnTimeDeltaPercent;
                    e.CellData.Value = dOwnPercentage.ToString("N2");
                    ApplyValueStyle(e.CellData, dOwnPercentage);
                    break;

                case "columnClockTimeTotal":
                    var totalTime = performanceData.totalTime / (host.ClockSpeed / 1000.0);
                    e.CellData.Value = totalTime.ToString("N2");
                    break;

                case "columnDeltaClockTimeTotal":
                    var dtotalTime = performanceData.TotalTimeDelta / (host.ClockSpeed / 1000.0);
                    e.CellData.Value = dtotalTime.ToString("N2");
                    ApplyValueStyle(e.CellData, dtotalTime);
                    break;

                case "columnDeltaClockTimeTotalPercentage":
                    var dtotalPercentage = performanceData.TotalTimeDeltaPercent;
                    e.CellData.Value = dtotalPercentage.ToString("N2");
                    ApplyValueStyle(e.CellData, dtotalPercentage);
                    break;

                case "columnID":
                    // The ID column shows only positive SiteId values; zero and negative ids leave
                    // the cell empty.
                    if (performanceData.SiteId > 0)
                    {
                        e.CellData.Value = performanceData.SiteId.ToString("N0");
                    }
                    break;

                default:
                    break;
            }
            // Reference styling applies only when an owner is being compared against.
            if (owner != null)
            {
                ApplyCellStyle(e, performanceData);
            }
        }

        /// <summary>
        /// Links this control to a reference control, or unlinks it with null. The caches are
        /// dropped and synchronized for the current mode. With a non-null owner, the delta columns
        /// are added, the rows reloaded and the contributors view refreshed.
        /// </summary>
        internal void SetParentControl(PerformanceCallTreeControl2 aGivenPerformanceCallTreeControl)
        {
            owner = aGivenPerformanceCallTreeControl;
            ExportData();

            if (showByThread)
            {
                SynchronizeWithThreadByThreadCache(aGivenPerformanceCallTreeControl);
            }
            else
            {
                SynchronizeWithThreadCache(aGivenPerformanceCallTreeControl);
            }

            // A null owner only clears the caches; no columns are removed here.
            if (aGivenPerformanceCallTreeControl == null)
                return;

            var performanceVirtualTreeEx = PerformanceVirtualTreeEx;
            // BeginInit runs only when the tree exists, and the EndInit below is skipped in that
            // same case through the conditional cast.
            if (performanceVirtualTreeEx != null)
                performanceVirtualTreeEx.BeginInit();

            Refresh2(true);
            PerformanceVirtualTreeEx?.UpdateRows(true, true);

            (PerformanceVirtualTreeEx as VirtualTree)?.EndInit();

            contributorView.Refresh2(true);
            contributorView.ClearFilters();
        }

        /// <summary>
        /// Rebuilds the per-thread cache against the owner's per-thread cache. It needs an owner
        /// and a cache with children.
        /// </summary>
        void SynchronizeWithThreadByThreadCache(PerformanceCallTreeControl2 aGivenPerformanceCallTreeControl)
        {
            if (aGivenPerformanceCallTreeControl == null)
                return;
            // This read builds the cache when it is missing and assigns the field that the next
            // line uses.
            if (ByThreadRootCache?.ChildList == null)
                return;

            CallTreeNode2 treeNode = this.byThreadRootCache;
            CallTreeNode2 givenTreeNode = aGivenPerformanceCallTreeControl.ByThreadRootCache;

            // The mapper is kept in the field so that contributor analysis later maps through the
            // same pairing.
            referenceMapper = new ReferenceNodeMapper(host, aGivenPerformanceCallTreeControl.host, treeNode, givenTreeNode);
            treeNode.RebuildFrom(givenTreeNode, referenceMapper, true, false, true);
        }

        /// <summary>
        /// Rebuilds the merged cache against the owner's merged cache. The mapper stays local, and
        /// the final RebuildFrom flag is false here but true in the by-thread variant.
        /// </summary>
        void SynchronizeWithThreadCache(PerformanceCallTreeControl2 aGivenPerformanceCallTreeControl)
        {
            var cachedAllThreadsRoot = host.CachedAllThreadsRoot;

            // Returns when this host has no merged data and no analysis is running, when there is
            // no owner, or when the owner has no merged data and is idle.
            if (cachedAllThreadsRoot?.ChildList == null && !host.IsAnalysisRunning())
                return;

            if (aGivenPerformanceCallTreeControl == null)
                return;

            if (aGivenPerformanceCallTreeControl.host.CachedAllThreadsRoot?.ChildList == null)
            {
                if (!aGivenPerformanceCallTreeControl.host.IsAnalysisRunning())
                    return;
            }

            ThreadSummaryNode2 treeNode = host.CachedAllThreadsRoot;
            ThreadSummaryNode2 givenTreeNode = aGivenPerformanceCallTreeControl.host.CachedAllThreadsRoot;

            var mapper = new ReferenceNodeMapper(host, aGivenPerformanceCallTreeControl.host, treeNode, givenTreeNode);

            host.CachedAllThreadsRoot.RebuildFrom(aGivenPerformanceCallTreeControl.host.CachedAllThreadsRoot, mapper, true, false, false);
        }

        /// <summary>
        /// Adds the delta columns and sets their visibility. When the control is hidden or the tree
        /// is missing, it subscribes to VisibleChanged and runs later.
        /// </summary>
        public override void Refresh2(bool activate = true)
        {
            var callTree = PerformanceVirtualTreeEx;
            if (!Visible || callTree == null)
            {
                VisibleChanged += PerformanceCallTreeControl_VisibleChanged;
                return;
            }

            callTree.BeginInit();

            var deltaColumns = new[]
            {
                columnDeltaClockTotalTime2DeltaRuntime,
                columnDeltaClockOwnTime2DeltaRuntime,
                columnDeltaNumberOfCalls,
                columnDeltaClockTimeTotal,
                columnDeltaClockTimeOwn,
                columnDeltaNumberOfCallsPercentage,
                columnDeltaClockTimeTotalPercentage,
                columnDeltaClockTimeOwnPercentage
            };

            // place each delta column right behind its base column
            var currentColumns = new List<Column>(callTree.Columns.OfType<Column>());
            // Index tracks positions in the live collection. Each insertion shifts the later
            // columns by one, so index moves an extra step. For the default columns, the deltas go
            // after total share (position 4), own share (6), # Calls (9), total time (11) and own
            // time (13).
            int index = 0;
            foreach (var column in currentColumns)
            {
                var columnName = column.Name;
                // Every "Delta" is removed from a delta column's name to find its base column; for
                // example, columnDeltaClockTotalTime2DeltaRuntime maps to
                // columnClockTotalTime2Runtime. The three percentage columns have no base column
                // and are appended by the next loop.
                var deltaColumn = deltaColumns.FirstOrDefault(c => c.Name.Replace("Delta", "") == columnName);
                if (deltaColumn != null && !callTree.Columns.Contains(deltaColumn))
                {
                    callTree.Columns.Insert(index + 1, deltaColumn);
                    index++;
                }
                index++;
            }

            deltaColumns.ToList().ForEach(column =>
            {
                if (!callTree.Columns.Contains(column))
                    callTree.Columns.Add(column);

                // Percentage columns always start hidden; the other delta columns follow the
                // activate argument.
                if (column.Name.Contains("Percent"))
                    column.Active = false;
                else
                    column.Active = activate;
            });

            // Any column whose caption contains "Own" is then hidden, whatever the activate
            // argument says.
            foreach (Column column in callTree.Columns)
            {
                if (column.Caption != null && column.Caption.Contains("Own"))
                    column.Active = false;
            }

            // The share bars are hidden too, and the sort moves to delta total time.
            columnClockOwnTime2Runtime.Active =
                columnDeltaClockOwnTime2DeltaRuntime.Active =
                columnClockTotalTime2Runtime.Active =
                columnDeltaClockTotalTime2DeltaRuntime.Active =
                columnNumberOfCalls2TotalCalls.Active =
                columnDeltaNumberOfCalls2TotalCalls.Active = false;

            callTree.SortColumn = columnDeltaClockTimeTotal;
            callTree.EndInit();
        }

        /// <summary>
        /// Runs the deferred Refresh2 once the control becomes visible, then removes its own
        /// subscription.
        /// </summary>
        private void PerformanceCallTreeControl_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
                return;

            VisibleChanged -= PerformanceCallTreeControl_VisibleChanged;
            Refresh2(true);
        }
        
        /// <summary>
        /// Creates the tree and every column. Only ten columns are added to the tree; the delta
        /// columns wait for Refresh2. Column images come from the FocusedTraceControl resources.
        /// </summary>
        private void InitializeColumns()
        {   
            var resources = new ComponentResourceManager(typeof(FocusedTraceControl));
            PerformanceVirtualTreeEx = new VirtualTreeEx();
            columnThread = new Column();
            columnFunction = new Column();
            columnNumberOfCalls = new Column();
            columnDeltaNumberOfCalls = new Column();
            columnNumberOfCalls2TotalCalls = new Column();
            columnDeltaNumberOfCalls2TotalCalls = new Column();
            columnDeltaNumberOfCallsPercentage = new Column();
            columnClockTimeOwn = new Column();
            columnDeltaClockTimeOwn = new Column();
            columnDeltaClockTimeOwnPercentage = new Column();
            columnClockTimeTotal = new Column();
            columnDeltaClockTimeTotal = new Column();
            columnDeltaClockTimeTotalPercentage = new Column();
            columnClockTotalTime2Runtime = new Column();
            columnClockOwnTime2Runtime = new Column();
            columnDeltaClockTotalTime2DeltaRuntime = new Column();
            columnDeltaClockOwnTime2DeltaRuntime = new Column();
            columnPerformancePrefix = new Column();
            columnID = new Column();

            // columns
            columnThread.Caption = "Thread";
            columnThread.Name = "columnThread";

            columnFunction.Caption = "Call Stack";
            columnFunction.Name = "columnFunction";
            columnFunction.Width = 500;

            columnNumberOfCalls.Caption = "# Calls";
            columnNumberOfCalls.CellStyle.HorzAlignment = StringAlignment.Far;
            columnNumberOfCalls.Name = "columnNumberOfCalls";
            columnNumberOfCalls.SortDirection = ListSortDirection.Descending;

            columnDeltaNumberOfCalls.Caption = "Delta # Calls";
            columnDeltaNumberOfCalls.CellStyle.HorzAlignment = StringAlignment.Far;
            columnDeltaNumberOfCalls.Name = "columnDeltaNumberOfCalls";
            columnDeltaNumberOfCalls.SortDirection = ListSortDirection.Descending;

            columnNumberOfCalls2TotalCalls.Caption = "# Calls Share";
            columnNumberOfCalls2TotalCalls.CellStyle.HorzAlignment = StringAlignment.Far;
            columnNumberOfCalls2TotalCalls.Name = "columnNumberOfCalls2TotalCalls";
            columnNumberOfCalls2TotalCalls.SortDirection = ListSortDirection.Descending;

            columnDeltaNumberOfCalls2TotalCalls.Caption = "Delta # Calls Share";
            columnDeltaNumberOfCalls2TotalCalls.CellStyle.HorzAlignment = StringAlignment.Far;
            columnDeltaNumberOfCalls2TotalCalls.Name = "columnDeltaNumberOfCalls2TotalCalls";
            columnDeltaNumberOfCalls2TotalCalls.SortDirection = ListSortDirection.Descending;

            columnDeltaNumberOfCallsPercentage.Caption = "Delta % - # Calls";
            columnDeltaNumberOfCallsPercentage.CellStyle.HorzAlignment = StringAlignment.Far;
            columnDeltaNumberOfCallsPercentage.Name = "columnDeltaNumberOfCallsPercentage";
            // Percentage delta columns cannot be sorted; SortRows has no case for them either.
            columnDeltaNumberOfCallsPercentage.Sortable = false;

            columnClockTimeOwn.Caption = "Own Clock Time [ms]";
            columnClockTimeOwn.CellStyle.HorzAlignment = StringAlignment.Far;
            columnClockTimeOwn.Image = (Image)resources.GetObject("columnClockOwnTime.Image");
            columnClockTimeOwn.Name = "columnClockTimeOwn";
            columnClockTimeOwn.SortDirection = ListSortDirection.Descending;

            columnDeltaClockTimeOwn.Caption = "Delta Own Clock Time [ms]";
            columnDeltaClockTimeOwn.CellStyle.HorzAlignment = StringAlignment.Far;
            columnDeltaClockTimeOwn.Image = (Image)resources.GetObject("columnClockOwnTime.Image");
            columnDeltaClockTimeOwn.Name = "columnDeltaClockTimeOwn";
            columnDeltaClockTimeOwn.SortDirection = ListSortDirection.Descending;

            columnDeltaClockTimeOwnPercentage.Caption = "Delta % - Own Clock Time";
            columnDeltaClockTimeOwnPercentage.CellStyle.HorzAlignment = StringAlignment.Far;
            columnDeltaClockTimeOwnPercentage.Image = (Image)resources.GetObject("columnClockOwnTime.Image");
            columnDeltaClockTimeOwnPercentage.Name = "columnDeltaClockTimeOwnPercentage";
            columnDeltaClockTimeOwnPercentage.Sortable = false;

            columnClockTimeTotal.Caption = "Total Clock Time [ms]";
            columnClockTimeTotal.CellStyle.HorzAlignment = StringAlignment.Far;
            columnClockTimeTotal.Image = (Image)resources.GetObject("columnClockTotalTime.Image");
            columnClockTimeTotal.Name = "columnClockTimeTotal";
            columnClockTimeTotal.SortDirection = ListSortDirection.Descending;

            columnDeltaClockTimeTotal.Caption = "Delta Total Clock Time [ms]";
            columnDeltaClockTimeTotal.CellStyle.HorzAlignment = StringAlignment.Far;
            columnDeltaClockTimeTotal.Image = (Image)resources.GetObject("columnClockTotalTime.Image");
            columnDeltaClockTimeTotal.Name = "columnDeltaClockTimeTotal";
            columnDeltaClockTimeTotal.SortDirection = ListSortDirection.Descending;

            columnDeltaClockTimeTotalPercentage.Caption = "Delta % - Total Clock Time";
            columnDeltaClockTimeTotalPercentage.CellStyle.HorzAlignment = StringAlignment.Far;
            columnDeltaClockTimeTotalPercentage.Image = (Image)resources.GetObject("columnClockTotalTime.Image");
            columnDeltaClockTimeTotalPercentage.Name = "columnDeltaClockTimeTotalPercentage";
            columnDeltaClockTimeTotalPercentage.Sortable = false;

            columnClockTotalTime2Runtime.Caption = "Total Clock Time Share";
            columnClockTotalTime2Runtime.Name = "columnClockTotalTime2Runtime";
            columnClockTotalTime2Runtime.SortDirection = ListSortDirection.Descending;

            columnClockOwnTime2Runtime.Caption = "Own Clock Time Share";
            columnClockOwnTime2Runtime.Name = "columnClockOwnTime2Runtime";
            columnClockOwnTime2Runtime.SortDirection = ListSortDirection.Descending;

            columnDeltaClockTotalTime2DeltaRuntime.Caption = "Delta Total Clock Time Share";
            columnDeltaClockTotalTime2DeltaRuntime.Name = "columnDeltaClockTotalTime2DeltaRuntime";
            columnDeltaClockTotalTime2DeltaRuntime.SortDirection = ListSortDirection.Descending;

            columnDeltaClockOwnTime2DeltaRuntime.Caption = "Delta Own Clock Time Share";
            columnDeltaClockOwnTime2DeltaRuntime.Name = "columnDeltaClockOwnTime2DeltaRuntime";
            columnDeltaClockOwnTime2DeltaRuntime.SortDirection = ListSortDirection.Descending;

            // The prefix column starts hidden and is fixed at 16 pixels; GetCellData fills it
            // through UpdatePerformancePrefixCellData.
            columnPerformancePrefix.Active = false;
            columnPerformancePrefix.Caption = null;
            columnPerformancePrefix.MaxAutoSizeWidth = 16;
            columnPerformancePrefix.MinWidth = 16;
            columnPerformancePrefix.Name = "columnPerformancePrefix";
            columnPerformancePrefix.Width = 16;

            columnID.Caption = "ID";
            columnID.CellStyle.HorzAlignment = StringAlignment.Far;
            columnID.Name = "columnID";
            columnID.SortDirection = ListSortDirection.Ascending;

            // tree
            PerformanceVirtualTreeEx.AllowAutoScrollMainColumn = true;
            // Null here; ConfigureColumns sets the real cell handler.
            PerformanceVirtualTreeEx.CellDataHandler = null;
            PerformanceVirtualTreeEx.ColumnCustomizeFormTitle = "Customize Columns";
            PerformanceVirtualTreeEx.Columns.Add(columnPerformancePrefix);
            PerformanceVirtualTreeEx.Columns.Add(columnThread);
            PerformanceVirtualTreeEx.Columns.Add(columnNumberOfCalls2TotalCalls);
            PerformanceVirtualTreeEx.Columns.Add(columnClockTotalTime2Runtime);
            PerformanceVirtualTreeEx.Columns.Add(columnClockOwnTime2Runtime);
            PerformanceVirtualTreeEx.Columns.Add(columnFunction);
            PerformanceVirtualTreeEx.Columns.Add(columnNumberOfCalls);
            PerformanceVirtualTreeEx.Columns.Add(columnClockTimeTotal);
            PerformanceVirtualTreeEx.Columns.Add(columnClockTimeOwn);
            PerformanceVirtualTreeEx.Columns.Add(columnID);
            PerformanceVirtualTreeEx.ContextMenuResetToDefaultsEnabled = true;
            PerformanceVirtualTreeEx.DefaultRowStyle = null;
            PerformanceVirtualTreeEx.EnableIndentIndication = true;
            PerformanceVirtualTreeEx.ExpandOnDoubleClick = false;
            PerformanceVirtualTreeEx.HighlightText = null;
            PerformanceVirtualTreeEx.IsHighlightingActive = true;
            PerformanceVirtualTreeEx.KeepSelection = true;
            PerformanceVirtualTreeEx.Location = new Point(0, 0);
            PerformanceVirtualTreeEx.MinLevel = 0;
            PerformanceVirtualTreeEx.Name = "virtualTreeEx1";
            PerformanceVirtualTreeEx.RowEvenStyleBackup = null;
            PerformanceVirtualTreeEx.RowOddStyleBackup = null;
            PerformanceVirtualTreeEx.RowSelectedUnfocusedStyle.BackColor = Color.FromArgb(0, 228, 228, 228);
            PerformanceVirtualTreeEx.ShowIndentIndication = false;
            PerformanceVirtualTreeEx.StyleTemplate = (StyleTemplate)3;
            PerformanceVirtualTreeEx.TabIndex = 0;
            PerformanceVirtualTreeEx.TurnOffIndentationIndication = false;
            PerformanceVirtualTreeEx.UseHierachicSelection = false;
        }

        /// <summary>
        /// Hides the share columns, registers the four time share columns as progress bars and
        /// wires the tree handlers. The call share columns are not registered as progress columns.
        /// </summary>
        void ConfigureColumns()
        {
            var performanceVirtualTreeEx = PerformanceVirtualTreeEx;
            performanceVirtualTreeEx.BeginInit();
            columnClockOwnTime2Runtime.Active =
                columnClockTotalTime2Runtime.Active =
                columnDeltaClockOwnTime2DeltaRuntime.Active =
                columnDeltaClockTotalTime2DeltaRuntime.Active =
                columnNumberOfCalls2TotalCalls.Active = // #Calls Share
                columnDeltaNumberOfCalls2TotalCalls.Active = false;

            performanceVirtualTreeEx.AddProgressColumn(columnClockOwnTime2Runtime.Name);
            performanceVirtualTreeEx.AddProgressColumn(columnDeltaClockOwnTime2DeltaRuntime.Name);
            performanceVirtualTreeEx.AddProgressColumn(columnClockTotalTime2Runtime.Name);
            performanceVirtualTreeEx.AddProgressColumn(columnDeltaClockTotalTime2DeltaRuntime.Name);
            
            performanceVirtualTreeEx.Dock = DockStyle.Fill;
            performanceVirtualTreeEx.AllowAutoScrollMainColumn = true;
            performanceVirtualTreeEx.StyleTemplate = (StyleTemplate)3;
            performanceVirtualTreeEx.ShowRootRow = false;
            performanceVirtualTreeEx.GetChildren += new GetChildrenHandler(PerformanceVirtualTreeEx_GetChildren);
            performanceVirtualTreeEx.CellDataHandler = new GetCellDataHandler(PerformanceVirtualTreeEx_GetCellData);
            performanceVirtualTreeEx.SortColumnChanged += new EventHandler(PerformanceVirtualTreeEx_SortColumnChanged);
            // The initial sort is own time, descending. CreatePerformanceVirtualTreeExAndParts
            // later replaces this column.
            performanceVirtualTreeEx.SortColumn = columnClockTimeOwn;
            performanceVirtualTreeEx.SortColumn.SortDirection = ListSortDirection.Descending;

            performanceVirtualTreeEx.Visible = true;
            // The context menu comes from ResultActivityControlContextMenuStrip.
            performanceVirtualTreeEx.ContextMenuStrip = ResultActivityControlContextMenuStrip;
            performanceVirtualTreeEx.ToolStripFunctionShift.RenderMode = ToolStripRenderMode.System;
            performanceVirtualTreeEx.EndInit();
        }

        /// <summary>
        /// When the user picks a sort column, the matching share bar is shown and the rows are
        /// rebuilt in the new order.
        /// </summary>
        private void PerformanceVirtualTreeEx_SortColumnChanged(object sender, EventArgs e)
        {
            var sortColumnName = PerformanceVirtualTreeEx.SortColumn?.Name;

            // False keeps SortByColumn from assigning SortColumn again from inside this handler.
            SortByColumn(sortColumnName, false);

            EventuallyUpdatePerformanceDataAndRows();
        }

        /// <summary>
        /// Shows the share column that belongs to the given sort column and hides the others. With
        /// updateExpandCollapseState set, it also makes the base column the sort column.
        /// </summary>
        public void SortByColumn(string aGivenColumnName, bool updateExpandCollapseState)
        {
            var performanceVirtualTreeEx = PerformanceVirtualTreeEx;

            columnClockOwnTime2Runtime.Active =
                columnDeltaClockOwnTime2DeltaRuntime.Active =
                columnClockTotalTime2Runtime.Active =
                columnDeltaClockTotalTime2DeltaRuntime.Active =
                columnNumberOfCalls2TotalCalls.Active =
                columnDeltaNumberOfCalls2TotalCalls.Active = false;

            // Removing "Performance" and "Clock" lets several spellings match. For example,
            // columnClockTimeOwn becomes columnTimeOwn and columnDeltaClockTimeTotal becomes
            // columnDeltaTimeTotal.
            var normalizedColumnName = aGivenColumnName?.Replace("Performance", string.Empty)?.Replace("Clock", string.Empty);

            // Names with no case, such as function, ID or null, leave every share column hidden.
            switch (normalizedColumnName)
            {
                case "columnTime":
                case "columnTimeOwn":
                case "columnOwnTime":
                case "columnOwnTime2Runtime":
                    columnClockOwnTime2Runtime.Active = true;
                    if (updateExpandCollapseState)
                        performanceVirtualTreeEx.SortColumn = columnClockTimeOwn;
                    break;

                case "columnTimeTotal":
                case "columnTotalTime":
                case "columnTotalTime2Runtime":
                    columnClockTotalTime2Runtime.Active = true;
                    if (updateExpandCollapseState)
                        performanceVirtualTreeEx.SortColumn = columnClockTimeTotal;
                    break;

                case "columnNumberOfCalls":
                case "columnRecursiveCalls":
                    columnNumberOfCalls2TotalCalls.Active = true;
                    if (updateExpandCollapseState)
                        performanceVirtualTreeEx.SortColumn = columnNumberOfCalls;
                    break;

                case "columnDeltaNumberOfCalls":
                    columnDeltaNumberOfCalls2TotalCalls.Active = true;
                    if (updateExpandCollapseState)
                        performanceVirtualTreeEx.SortColumn = columnDeltaNumberOfCalls;
                    break;

                case "columnDeltaTime":
                case "columnDeltaOwnTime":
                case "columnDeltaTimeOwn":
                case "columnDeltaOwnTime2DeltaRuntime":
                    columnDeltaClockOwnTime2DeltaRuntime.Active = true;
                    if (updateExpandCollapseState)
                        performanceVirtualTreeEx.SortColumn = columnDeltaClockTimeOwn;
                    break;

                case "columnDeltaTotalTime":
                case "columnDeltaTimeTotal":
                case "columnDeltaTotalTime2DeltaRuntime":
                    columnDeltaClockTotalTime2DeltaRuntime.Active = true;
                    if (updateExpandCollapseState)
                        performanceVirtualTreeEx.SortColumn = columnDeltaClockTimeTotal;
                    break;
            }
        }

        /// <summary>
        /// Filter typing is ignored until the tree exists.
        /// </summary>
        private void comboBox1_TextChanged(object sender, EventArgs e)
        {
            if (PerformanceVirtualTreeEx == null)
                return;
            OnFilterTextChanged(sender, e);
        }

        /// <summary>
        /// On collapse, it saves the current split ratio and pins Panel2 at its minimum height. On
        /// expand, it refreshes the contributors and restores the saved ratio.
        /// </summary>
        private void contributorsExpandCollapsePanel_ExpandCollapse(object sender, MakarovDev.ExpandCollapsePanel.ExpandCollapseEventArgs e)
        {
            if (!e.IsExpanded)
            {
                int panel1MinSize = splitContainerPerformance.Height;

                // A zero height would make the ratio divide by zero, so nothing is changed.
                if (panel1MinSize == 0)
                    return;

                var ratio = (double)splitContainerPerformance.Panel2.Height / panel1MinSize;
                // A ratio above 1 is not stored, and the layout is left as it is.
                if (ratio > 1.0)
                    return;
                splitContainerPerformance_SplitterRatio = ratio;

                splitContainerPerformance.FixedPanel = FixedPanel.Panel2;
                // For example, with a height of 600 and Panel2 at 295, the saved ratio is about
                // 0.49 and the splitter moves to 600 - 45 = 555.
                splitContainerPerformance.SplitterDistance = panel1MinSize - splitContainerPerformance.Panel2MinSize;
                splitContainerPerformance.IsSplitterFixed = true;
                return;
            }

            // Contributors are calculated before the pane grows, so it opens with current data.
            UpdateContributorExpandCollapsePanel();

            splitContainerPerformance.IsSplitterFixed = false;
            splitContainerPerformance.FixedPanel = FixedPanel.None;
            // The default of 0.45 puts the splitter at 330 for a height of 600; a saved ratio of
            // 0.49 gives about 305.
            if (splitContainerPerformance_SplitterRatio == 0.0)
                splitContainerPerformance_SplitterRatio = 0.45;
            splitContainerPerformance.SplitterDistance = (int)(splitContainerPerformance.Height * (1.0 - splitContainerPerformance_SplitterRatio));
        }

        /// <summary>
        /// The button only expands the pane. Collapsing is done by the panel itself or by
        /// SizeChanged.
        /// </summary>
        private void toolStripButtonShowCallContributors_Click(object sender, EventArgs e)
        {
            contributorsExpandCollapsePanel.IsExpanded = true;
        }
        
        /// <summary>
        /// Also reports dirty while the tree has not been built.
        /// </summary>
        public override bool IsDirty
        {
            get 
            {
                return base.IsDirty || PerformanceVirtualTreeEx == null;
            }
        }

        /// <summary>
        /// Selects the row that matches a sampled stack. Thread id 0 switches to the merged view
        /// and any other id switches to the by-thread view. The path is then followed down from the
        /// matching root, one frame at a time.
        /// </summary>
        public void OnStackSample(long threadId, IStackInfo stackInfo)
        {
            if (PerformanceVirtualTreeEx == null)
                host.RefreshViews();

            if (threadId == 0)
                SetShowByThread(false);
            else
                SetShowByThread(true);

            // When the view is dirty, the per-thread cache is dropped and the rows are requested
            // again before the path is searched.
            if (IsDirty)
            {
                byThreadRootCache = null;
                PerformanceVirtualTreeEx?.UpdateRows(true, true);
                host.RefreshViews();
            }

            var pathInfo = new List<FunctionInfo>(stackInfo.IPStack.Select(loc => loc.FunctionInfo));
 
            // Reversed so the walk below starts at the outermost frame and moves one tree level
            // deeper for each element.
            pathInfo.Reverse();

            var treePath = new List<CallTreeNode2>();
            CallTreeNode2 temp = null;
            
            if (showByThread)
            {
                temp = ByThreadRootCache.ChildList.FirstOrDefault(t => t.ThreadId.Equals(threadId));
            }
            else
            {
                temp = host.CachedAllThreadsRoot;
            }

            if (temp == null)
                return;

            // In by-thread mode the thread node is itself a visible row, so it starts the path.
            // The merged root does not.
            if (showByThread)
                treePath.Add(temp);

            foreach (var mem in pathInfo)
            {
                // A frame without function info, or a frame with no matching child, ends the
                // search and leaves the selection unchanged.
                if (mem == null)
                    return;

                temp = temp.FindNodeByFunction(mem);
                if (temp == null)
                    return;
                treePath.Add(temp);                
            }

            if (PerformanceVirtualTreeEx == null)
                return;

            // Selection updates stay suspended while the row is selected, focused and scrolled
            // into view. They resume afterwards even if FindRow or a setter throws, because those
            // exceptions are swallowed.
            PerformanceVirtualTreeEx.SuspendSelectionUpdates();

            try
            {
                var row = PerformanceVirtualTreeEx.FindRow(treePath);

                if (row != null)
                {
                    //Select Row
                    PerformanceVirtualTreeEx.SelectedRow = row;
                    PerformanceVirtualTreeEx.FocusRow = row;
                    PerformanceVirtualTreeEx.TopRow = row;
                    PerformanceVirtualTreeEx.EnsureItemVisible(row.Item);
                    host.RefreshViews();
                }
            }
            catch
            {
            }
            PerformanceVirtualTreeEx.ResumeSelectionUpdates();
        }

        /// <summary>
        /// Sorts a row list in place by the named column. The multiplier is +1 for ascending and -1
        /// for descending. Names without a case leave the order unchanged.
        /// </summary>
        protected void SortRows(List<CallTreeNode2> rows, string columnName)
        {
            if (rows == null)
                return;

            int multiplier = PerformanceVirtualTreeEx.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

            if (columnName == null)
                return;

            switch (columnName)
            {
                case "columnNumberOfCalls":
                    rows.Sort(delegate(CallTreeNode2 node1, CallTreeNode2 node2)
                    {
                        return Math.Sign(node1.numberOfCalls - node2.numberOfCalls) * multiplier;
                    });
                    break;

                case "columnDeltaNumberOfCalls":
                    rows.Sort(delegate(CallTreeNode2 node1, CallTreeNode2 node2)
                    {
                        return Math.Sign(node1.NumberOfCallsDelta - node2.NumberOfCallsDelta) * multiplier;
                    });
                    break;

                case "columnClockTimeOwn":
                    rows.Sort(delegate(CallTreeNode2 node1, CallTreeNode2 node2)
                    {
                        // Equal own times are ordered by total time. For example, two rows with
                        // own time 5 and total times 10 and 20, sorted descending, put the 20 row
                        // first.
                        long difference = node1.ownTime - node2.ownTime;
                        if (difference == 0)
                            return Math.Sign(node1.totalTime - node2.totalTime) * multiplier;
                        return Math.Sign(difference * multiplier);
                    });
                    break;
                case "columnDeltaClockTimeOwn":
                    rows.Sort(delegate(CallTreeNode2 node1, CallTreeNode2 node2)
                    {
                        long difference = node1.OwnTimeDelta - node2.OwnTimeDelta;
                        if (difference == 0)
                            return Math.Sign(node1.TotalTimeDelta - node2.TotalTimeDelta) * multiplier;
                        return Math.Sign(difference * multiplier);
                    });
                    break;
                case "columnClockTimeTotal":
                    rows.Sort(delegate(CallTreeNode2 node1, CallTreeNode2 node2)
                    {
                        long difference = node1.totalTime - node2.totalTime;
                        if (difference == 0)
                            return Math.Sign(node1.ownTime - node2.ownTime) * multiplier;
                        return Math.Sign(difference * multiplier);
                    });
                    break;

                case "columnDeltaClockTimeTotal":
                    rows.Sort(delegate(CallTreeNode2 node1, CallTreeNode2 node2)
                    {
                        long difference = node1.TotalTimeDelta - node2.TotalTimeDelta;
                        if (difference == 0)
                            return Math.Sign(node1.OwnTimeDelta - node2.OwnTimeDelta) * multiplier;
                        return Math.Sign(difference * multiplier);
                    });
                    break;

                case "columnFunction":
                    rows.Sort(delegate(CallTreeNode2 node1, CallTreeNode2 node2)
                    {
                        // A node without function info sorts as an empty name, so in ascending
                        // order it comes before every named function.
                        var name1 = node1.LocatorInfo?.FunctionInfo?.FullQualifiedMethodName ?? String.Empty;
                        var name2 = node2.LocatorInfo?.FunctionInfo?.FullQualifiedMethodName ?? String.Empty;
                        return String.Compare(name1, name2) * multiplier;
                    });
                    break;

                case "columnID":
                    rows.Sort(delegate(CallTreeNode2 node1, CallTreeNode2 node2)
                    {
                        return Math.Sign((node1.SiteId - node2.SiteId) * multiplier);
                    });
                    break;
            }
        }
        
        /// <summary>
        /// When the search button is checked, the filter text only highlights matches and no rows
        /// are hidden.
        /// </summary>
        public bool UseHighlighter { get { return toolStripButtonPerformanceEventsInstantFilter.Checked; } }

        /// <summary>
        /// Instant filtering is on only when the highlighter is off and the normalized filter text
        /// is not empty.
        /// </summary>
        public bool UseInstantFilter
        {
            get
            {
                if (UseHighlighter)
                    return false;

                if (CommonTools.IsStringNullOrEmpty(host.CommonTools.Get_NormalizedToLowerFilterString(PerformanceEventsFilter)))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Given a functioninfo item, evaluate if it matches the given text within.
        /// </summary>
        /// <param name="functionInfo"></param>
        /// <param name="text"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        protected bool MatchesFilter(FunctionInfo functionInfo, string text, bool ignoreCase = false)
        {
            // In highlighter mode, or with empty text, every function counts as a match; a null
            // function never matches. The text is lowercased before Utility.IsMatch is called.
            if (UseHighlighter)
                return true;
            if (CommonTools.IsStringNullOrEmpty(text))
                return true;

            text = text?.ToLower();

            return functionInfo != null ? Utility.IsMatch(text, functionInfo.MethodNameWithoutArgs) : false;
        }

        #region IRTAHighlighter

        /// <summary>
        /// Applies the highlight text at once and restarts the debounce timer. For example, typing
        /// three characters within 500 ms leads to a single filter pass, 500 ms after the last key
        /// (100 ms in highlighter mode).
        /// </summary>
        protected void OnFilterTextChanged(object sender, EventArgs e)
        {
            HighlightText = PerformanceEventsFilter.Text;
            PerformanceVirtualTreeEx.HighlightText = HighlightText;

            if (this.filteringTimer != null)
            {
                // The previous timer is stopped and disposed so that it cannot fire a second pass.
                filteringTimer.Stop();
                filteringTimer.Dispose();
            }

            filteringTimer = new System.Windows.Forms.Timer { Interval = UseHighlighter ? 100 : 500 };
            filteringTimer.Tick += OnFilterTimerTick;
            filteringTimer.Start();
        }

        protected void OnFilterTimerTick(object sender, EventArgs e)
        {
            // Stopping in the first tick makes the timer fire only once.
            filteringTimer.Stop();
            FilterText(null, null);
        }

        /// <summary>
        /// With the highlighter on and no sender, which is always the case when called from the
        /// timer, it only turns on highlighting in the inner tree controls. Otherwise it turns
        /// highlighting off and recomputes the filter marks. The wait indicator is ended in a
        /// finally block.
        /// </summary>
        private void FilterText(object sender, EventArgs e)
        {
            try
            {
                IAnalysisContext context = host;
                context?.ProgressIndicator?.BeginWait(this);

                if (UseHighlighter && sender == null)
                {
                    InnerControls.OfType<ProfileTreeBase>().ToList().ForEach(item => item.IsHighlightingActive = true);
                }
                else
                {
                    //when all events are shown
                    InnerControls.OfType<ProfileTreeBase>().ToList().ForEach(item => item.IsHighlightingActive = false);

                    RunFilterWorker();
                }
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }

            // Rows are requested again so the compose methods apply the new IsVisible flags.
            PerformanceVirtualTreeEx.UpdateRows();
        }

        /// <summary>
        /// Recomputes the matching function ids on a pool thread, marks both caches and waits the
        /// same way ReloadThreadData does. Afterwards it copies the filter text to the owner and
        /// runs the owner's worker.
        /// </summary>
        protected void RunFilterWorker()
        {
            // The lambda captures this local. The finally block sets it to 0, so the wait loop
            // ends even if the work throws.
            int active = 1;

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    var filterText = host.CommonTools.Get_NormalizedToLowerFilterString(PerformanceEventsFilter)?.ToLower();

                    if (UseInstantFilter)
                    {
                        // Each function in the host's map that matches adds its id; with no
                        // instant filter the set is null, and every node counts as visible.
                        registeredIds = new HashSet<long>();
                        foreach (var entry in host.FunctionInfoMap)
                        {
                            if (MatchesFilter(entry.Value, filterText, false))
                                registeredIds.Add(entry.Key);
                        }
                    }
                    else
                    {
                        registeredIds = null;
                    }

                    // Reading ByThreadRootCache here can build the cache on the pool thread. The
                    // merged cache is marked only if it exists.
                    ByThreadRootCache.ChildList.ForEach(node => Mark_InstantFilter_InClientTree(node));
                    host.CachedAllThreadsRoot?.ChildList?.ToList().ForEach(node => Mark_InstantFilter_InClientTree(node));
                }
                catch
                {
                }
                finally
                {
                    active = 0;
                }
            });
            var isInvoked = InvokeRequired;
            while (active > 0)
            {
                if (RtaConnector.IsShuttingDown && !host.WasDisposed)
                    break;

                if (!isInvoked)
                {
                    Application.DoEvents();
                }
                Thread.Sleep(UiHelper.UISleepCheckRate);
            }

            if (owner != null)
            {
                owner.PerformanceEventsFilter.Text = PerformanceEventsFilter.Text;
                owner.RunFilterWorker();
            }
        }

        /// <summary>
        /// Marks a node visible when it matches or when any descendant matches, so the ancestors of
        /// a deep match stay visible. For example, in A→B→C with only C matching, all three become
        /// visible.
        /// </summary>
        bool Mark_InstantFilter_InClientTree(CallTreeNode2 treeNode)
        {
            if (treeNode == null)
                return false;

            // A node without function info is looked up as id 0.
            var mergedHighlighted = this.registeredIds == null ||
                                                this.registeredIds.Contains(treeNode.LocatorInfo?.FunctionInfo?.FunctionId ?? 0);

            if (treeNode.ChildList != null)
            {
                foreach (var node in treeNode.ChildList)
                {
                    // The compound |= always evaluates the call, so every descendant is marked
                    // even after a match has been found.
                    mergedHighlighted |= Mark_InstantFilter_InClientTree(node);
                }
            }

            treeNode.IsVisible = mergedHighlighted;

            return mergedHighlighted;
        }
        
        protected object CachedPerformanceEvents
        {
            // Always returns null.
            get { return null; }
        }

        #endregion IRTAHighlighter

        /// <summary>
        /// Inner controls are disposed whether or not disposing is true, and any exception they
        /// throw is swallowed. The tree reference is cleared last, so later null checks treat the
        /// view as not built.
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

            foreach (var c in InnerControls)
            {
                try
                {
                    c.Dispose();
                }
                catch
                { }
            }
            base.Dispose(disposing);

            PerformanceVirtualTreeEx = null;
        }        
    }
}
