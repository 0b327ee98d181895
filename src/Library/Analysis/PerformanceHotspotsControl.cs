/*
 * Shows a function-level hotspot tree in the upper pane of a horizontal split, with a collapsible
 * details area below it that holds caller, callee, contributors and an optional timeline tab. Root
 * rows come through OnGetChildren: a thread-pool worker runs BuildFilteredEvents while the calling
 * thread polls and pumps messages, and SetGroupedChildren then groups the result according to the
 * two toolbar toggles. Selecting a row builds the detail trees with a CallTreeBuilder and pushes
 * its outputs into the detail controls. The detail controls are created on the first
 * RefreshContent, so most methods reach them through null checks. Mode changes suspend tree data
 * updates, pass the new mode to the inner call-tree controls, and then call RefreshContent.
 */
#region

using Infralution.Controls.VirtualTree;
using MakarovDev.ExpandCollapsePanel;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace Analysis
{
    internal sealed partial class PerformanceHotspotsControl : CallTreeControlBase
    {
        #region Fields

        /// <summary>
        /// Caller tab content. It stays null until the first RefreshContent reaches
        /// InitializeRootNodeFunctionOrMultiThreadedRoot.
        /// </summary>
        private CallerTreeControl m_performanceCallerControl;
        private CalleeTreeControl m_performanceCalleeControl;
        /// <summary>
        /// Contributors tab content. OnExpandDetails fills it with a ThreadSummaryNode that sums
        /// the callee thread roots.
        /// </summary>
        private ContributorsControl2 m_performanceBreakoutControl;
        /// <summary>
        /// Fraction of the split container's height taken by the details pane, stored when the pane
        /// collapses and used to restore the split when it expands. Zero means nothing has been
        /// stored yet, and expanding then falls back to 0.55.
        /// </summary>
        private Double m_detailsTemp;
        /// <summary>
        /// Timeline tab content. It is created only while the session option
        /// PerformanceProfilerIsTimelineEnabled is set, so it can stay null for the life of the
        /// control.
        /// </summary>
        private ActivityTimelineControl m_performanceTimelineControl;
        /// <summary>
        /// The most recent detail builder. It is kept so that a new selection can cancel the
        /// previous build before starting its own.
        /// </summary>
        private CallTreeBuilder m_cacheCallTreeDetailPage;
        private IStackSampleSink _callTreeViewerContext;
        /// <summary>
        /// Starts as "*". OnFilterApplied replaces it with lowercased text ending in a single "*",
        /// and InitializeFromHost sets it to an empty string.
        /// </summary>
        private string m_performanceFocus = "*";

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Layout is suspended across InitializeComponent and the handler wiring, so the designer
        /// controls and the later size changes are laid out once, when ResumeLayout(true) runs at
        /// the end.
        /// </summary>
        public PerformanceHotspotsControl(IAnalysisContext context)
            : base(context)
        {
            this.SuspendLayout();

            this.UseCallTreeStackGrouping = false;

            this.InitializeComponent();

            this.m_expandCollapsePanelDetails.Dock = DockStyle.Fill;
            // This subscription must come after InitializeComponent, because the panel field does
            // not exist before that call.
            this.m_expandCollapsePanelDetails.ExpandCollapse += this.OnDetailsToggle;
            this.m_expandCollapsePanelDetails.IsExpanded = true;

            // Dispose removes OnOptionsPropertyChanged from TraceSession.PropertyChanged.
            context.PropertyChanged += this.OnOptionsPropertyChanged;

            // Replaces the designer's 45-pixel top padding on panel1 with 12 plus
            // context.PaddingY; for example, a PaddingY of 8 moves the tab control down 20 pixels
            // inside the expand/collapse panel.
            this.panel1.Padding = new Padding(0, 12 + context.PaddingY, 0, 0);

            this.SizeChanged += this.OnSizeChanged;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Row data is refreshed only when the changed property is "LastClearTime". Every other
        /// property change is ignored.
        /// </summary>
        private void OnOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LastClearTime")
            {
                this.callTree.UpdateRowData();
            }
        }

        /// <summary>
        /// Collapses the details pane whenever the split container is shorter than 300 pixels.
        /// Whether or not it collapses, the expand/collapse panel is resized to match Panel2, so it
        /// keeps filling the bottom pane after a resize.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            if (this.splitContainerHotspots.Height < 300)
            {
                this.m_expandCollapsePanelDetails.IsExpanded = false;
            }

            this.m_expandCollapsePanelDetails.Size = this.splitContainerHotspots.Panel2.Size;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// On collapse, the current split ratio is saved and the pane is squeezed to Panel2MinSize.
        /// For example, with a height of 600 and a Panel2 of 296, the ratio is about 0.493 and
        /// SplitterDistance becomes 600 - 45 = 555. On expand, SplitterDistance becomes 600 * (1 -
        /// 0.493) = 304 after truncation.
        /// </summary>
        private void OnDetailsToggle(object sender, ExpandCollapseEventArgs e)
        {
            if (!e.IsExpanded)
            {
                int height = this.splitContainerHotspots.Height;
                // A zero height would make the ratio below a division by zero, so the toggle does
                // nothing until the container has a size.
                if (height == 0)
                {
                    return;
                }

                this.m_detailsTemp = (Double)this.splitContainerHotspots.Panel2.Height / height;
                // Fixing Panel2 keeps the collapsed strip at its height when the control resizes.
                // Fixing the splitter stops the user from dragging the pane open while it is
                // collapsed.
                this.splitContainerHotspots.FixedPanel = FixedPanel.Panel2;
                this.splitContainerHotspots.SplitterDistance = height - this.splitContainerHotspots.Panel2MinSize;
                this.splitContainerHotspots.IsSplitterFixed = true;
            }
            else
            {
                this.splitContainerHotspots.IsSplitterFixed = false;
                this.splitContainerHotspots.FixedPanel = FixedPanel.None;
                // If no collapse has stored a ratio yet, 0.55 is used; with a height of 600 this
                // gives 600 * 0.45 = 270.
                if (this.m_detailsTemp == 0)
                {
                    this.m_detailsTemp = 0.55;
                }

                this.splitContainerHotspots.SplitterDistance = (int)(this.splitContainerHotspots.Height * (1 - this.m_detailsTemp));
            }
        }

        /// <summary>
        /// Raises the "PerformanceFocus" notification, then passes the new focus to the caller and
        /// callee controls if they exist. The contributors and timeline controls are not updated
        /// here.
        /// </summary>
        protected override void OnPerformanceFocusChanged(string value)
        {
            this.NotifyPropertyChanged("PerformanceFocus");

            if (this.m_performanceCalleeControl != null)
            {
                this.m_performanceCalleeControl.PerformanceFocus = value;
            }
            if (this.m_performanceCallerControl != null)
            {
                this.m_performanceCallerControl.PerformanceFocus = value;
            }
        }

        /// <summary>
        /// The caches are cleared first, so the root rebuild below reads fresh data. The tree and
        /// its columns are built only on the first call, while callTree is still null. Every call
        /// then rebuilds the root and the detail controls, and the base refresh runs last.
        /// </summary>
        public override void RefreshContent()
        {
            this.ClearCachedData();

            if (this.callTree == null)
            {
                this.InitializeFunctionHotspotsTreeview();
                this.mainColumn.Caption = "Function";
                // The sticky header's active state follows isInitialized, the same flag
                // SetCallerMode compares against.
                this.stickyHeader.Active = this.isInitialized;
            }

            this.InitializeRootNodeFunctionOrMultiThreadedRoot();

            base.RefreshContent();
        }

        /// <summary>
        /// Lists only the main tree. The detail controls are reached through InnerControls instead.
        /// </summary>
        public override List<VirtualTreeEx> InnerTreeControls
        {
            get
            {
                return new List<VirtualTreeEx>() { this.callTree };
            }
        }

        /// <summary>
        /// The list is taken before the base call, and null entries are dropped, because callTree
        /// is null before the first refresh and after Dispose. If CommonTools is null, the second
        /// zoom step is skipped.
        /// </summary>
        public override void ApplyPercentageZoom(double percentageScale)
        {
            List<VirtualTreeEx> virtualTreeies = this.InnerTreeControls.Where(p => p != null).ToList();
            base.ApplyPercentageZoom(percentageScale);
            this.TraceSession.CommonTools?.ApplyPercentageZoom(virtualTreeies, percentageScale);
        }

        public override ToolStripTextBox PerformanceEventsFilter
        {
            get
            {
                return this.toolStripTextBoxFilterPerformanceEvents;
            }
        }
        /// <summary>
        /// Exposes the focus text box so that base-class code can read or set the focus pattern
        /// typed by the user.
        /// </summary>
        public override ToolStripTextBox ToolStripTextBoxPerformanceFocus
        {
            get
            {
                return this.toolstripTextBoxPerformanceFocus;
            }
        }

        public override string PerformanceFocus { get => m_performanceFocus; internal set => m_performanceFocus = value; }
        protected override bool UseCallTreeStackGrouping => false;

        /// <summary>
        /// Returns without doing anything when the requested mode already equals isInitialized and
        /// the sticky header already shows that same state. Any other combination goes through the
        /// full switch and refresh.
        /// </summary>
        public override void SetCallerMode(bool value)
        {
            bool isCallerMode = value;
            if (isCallerMode == this.isInitialized)
            {
                if (this.stickyHeader != null && this.stickyHeader.Active == isCallerMode)
                {
                    return;
                }
            }
            // Data updates stay suspended while the base changes mode, so the tree does not reload
            // rows halfway through the change. They are resumed before the inner controls and
            // RefreshContent run.
            this.callTree.SuspendDataUpdate();

            base.SetCallerMode(isCallerMode);

            if (this.stickyHeader != null)
            {
                this.stickyHeader.Active = isCallerMode;
            }

            this.callTree.ResumeDataUpdate();

            // InnerControls leaves out controls that have not been created yet, so only the
            // existing call-tree detail controls receive the new mode.
            List<CallTreeControlBase> controls = this.InnerControls.OfType<CallTreeControlBase>().ToList();
            controls.ForEach(m => m.SetCallerMode(isCallerMode));

            this.RefreshContent();
        }

        public override void SetLineLevel(bool value)
        {
            // Due to live update of performance data the IOptions changed event will be fired several
            // times. To improve performance we ignore this event if the value of UseLineLevel has
            // not changed in any way.
            bool useLineLevel = value;
            if (useLineLevel == this.UseLineLevel)
            {
                return;
            }
            // Data updates are suspended around the base change for the same reason as in
            // SetCallerMode, and are resumed before the refresh so the new rows load.
            this.callTree.SuspendDataUpdate();

            base.SetLineLevel(useLineLevel);

            this.callTree.ResumeDataUpdate();

            List<CallTreeControlBase> controls = this.InnerControls.OfType<CallTreeControlBase>().ToList();
            controls.ForEach(m => m.SetLineLevel(useLineLevel));

            this.RefreshContent();
            base.SetLineLevel(useLineLevel);
        }

        #endregion Methods

        #region FunctionHotspotsTreeView

        /// <summary>
        /// One-time setup called from RefreshContent while callTree is null. The two base calls at
        /// the top must leave callTree and the column fields in place, because every line after
        /// them dereferences those fields.
        /// </summary>
        private void InitializeFunctionHotspotsTreeview()
        {
            this.InitializeTreeColumns();

            this.CreateColumns();

            // Selection changes drive the stack source view and the details tabs through
            // OnSelectionChanged.
            this.callTree.SelectionChanged += this.OnSelectionChanged;

            this.callTree.ShowColumnHeaders = true;

            this.columnPerformanceClockTime.Caption = "Own Clock Time [ms]";
            this.columnPerformanceCPUTime.Caption = "Own CPU Time [ms]";
            this.columnPerformanceCPUTimeTotal.Caption = "Total CPU Time [ms]";
            this.columnPerformanceClockTimeTotal.Caption = "Total Clock Time [ms]";
            this.columnPerformanceDeltaClockTimeOwn.Caption = "Delta Own Clock Time [ms]";
            this.columnPerformanceDeltaClockTimeOwnPercent.Caption = "Delta % - Own Time";
            this.columnPerformanceDeltaClockTimeTotal.Caption = "Delta Total Clock Time [ms]";
            this.columnPerformanceDeltaClockTimeTotalPercent.Caption = "Delta % - Total Time";
            this.columnPerformanceDeltaCPUTimeOwn.Caption = "Delta Own CPU Time [ms]";
            this.columnPerformanceDeltaCPUTimeOwnPercent.Caption = "Delta % - Own CPU Time";
            this.columnPerformanceDeltaCPUTimeTotal.Caption = "Delta Total CPU Time [ms]";
            this.columnPerformanceDeltaCPUTimeTotalPercent.Caption = "Delta % - Total CPU Time";
            
            // The default sort is by own CPU time, the prefix column is switched on, and
            // mainColumn serves as the tree's main column.
            this.callTree.ShowColumnHeaders = true;

            callTree.HighlightColumns.Add(mainColumn.Name);
            this.callTree.SortColumn = this.columnPerformanceCPUTime;
            this.callTree.PrefixColumn = columnPerformancePrefix;
            this.callTree.PrefixColumn.Active = true;
            this.callTree.MainColumn = this.mainColumn;
            this.mainColumn.Width = 720;
            this.stickyHeader.Pinned = true;
            this.callTree.Dock = DockStyle.Fill;
            // The tree is docked into panel2, which sits in the tool strip container's content
            // area below the filter, focus and grouping toolbar.
            this.panel2.Controls.Add(this.callTree);
            // When the option is off, the timeline tab is removed at startup. UpdateTimelineTab
            // can add it back later.
            if (!this.TraceSession.Options.PerformanceProfilerIsTimelineEnabled)
            {
                this.customTabControlEx1.TabPages.Remove(this.tabPageTimeline);
            }
        }

        /// <summary>
        /// Handles three cases. If the option is off and the tab is shown, the tab is removed. If
        /// the option is on and the tab is missing, the timeline control is created when needed and
        /// the tab is appended. In every other case nothing changes. A removed tab keeps its
        /// control, so adding the tab again reuses that control.
        /// </summary>
        internal override void UpdateTimelineTab(Pelreza.RuntimeAnalyzer.Options options)
        {
            bool containsTimeline = this.customTabControlEx1.TabPages.Contains(this.tabPageTimeline);

            if (!this.TraceSession.Options.PerformanceProfilerIsTimelineEnabled &
                containsTimeline)
            {
                this.customTabControlEx1.TabPages.Remove(this.tabPageTimeline);
                return;
            }

            if (!containsTimeline && this.TraceSession.Options.PerformanceProfilerIsTimelineEnabled)
            {
                if (this.TraceSession.Options.PerformanceProfilerIsTimelineEnabled && this.m_performanceTimelineControl == null)
                {
                    this.m_performanceTimelineControl = new ActivityTimelineControl(this.TraceSession) { Dock = DockStyle.Fill };
                    this.tabPageTimeline.Controls.Add(this.m_performanceTimelineControl);
                }
                // TabPages.Add appends the page, so the timeline tab always ends up last, which
                // matches its position in the designer.
                this.customTabControlEx1.TabPages.Add(this.tabPageTimeline);
            }
        }

        /// <summary>
        /// The base refresh runs first. The main tree's data source is then detached, the caller
        /// and callee controls refresh their own children, the contributors data is cleared, and
        /// the timeline chart is emptied.
        /// </summary>
        public override void RefreshChildren()
        {
            base.RefreshChildren();
            this.ClearTreeControls();

            this.m_performanceCallerControl?.RefreshChildren();
            this.m_performanceCalleeControl?.RefreshChildren();
            this.m_performanceBreakoutControl?.ClearData();
            this.m_performanceTimelineControl?.ClearChart();
        }

        private void ClearTreeControls()
        {
            // Detaching the data source and then calling UpdateRows empties the visible rows until
            // a new root is assigned.
            this.callTree.DataSource = null;
            this.callTree.UpdateRows();
        }

        /// <summary>
        /// Dropping the three cached references forces the next load to rebuild them. The detail
        /// controls are reset, and the pane title goes back to "Details" because no function is
        /// shown any more.
        /// </summary>
        public override void ClearCachedData()
        {
            base.ClearCachedData();
            m_performanceTimelineControl?.ResetState();
            this.cachedParent = null;
            this.cachedItems = null;
            this.cachedStackInfo = null;
            this.m_performanceCallerControl?.ClearCachedData();
            this.m_performanceCalleeControl?.ClearCachedData();
            this.m_performanceBreakoutControl?.ResetState();
            this.m_expandCollapsePanelDetails.Text = "Details";
        }

        private void InitializeRootNodeFunctionOrMultiThreadedRoot()
        {
            // BeginInit and EndInit bracket the root reset. Any exception inside the try block is
            // swallowed, so ApplyPercentageZoom and EndInit below still run and the tree leaves
            // init mode.
            this.callTree.BeginInit();
            try
            {
                // A placeholder object gives the tree a non-null data source. The real root rows
                // come from OnGetChildren.
                this.callTree.DataSource = new object();
                // TreeView root
                if (this.m_performanceCallerControl == null)
                {
                    // On the first call, all the detail controls are created and placed in their
                    // tabs. Later calls reuse them and only refresh the timeline snapshots.
                    this.m_performanceCallerControl = new CallerTreeControl(this.TraceSession) { Dock = DockStyle.Fill };
                    this.m_performanceCalleeControl = new CalleeTreeControl(this.TraceSession) { Dock = DockStyle.Fill };
                    // The contributors control receives CallTreeViewerContext only here, at
                    // creation. Setting the property later does not forward the new value to it.
                    this.m_performanceBreakoutControl = new ContributorsControl2(this.TraceSession) { Dock = DockStyle.Fill, CallTreeViewerContext = this.CallTreeViewerContext };
                    this.tabPageCaller.Controls.Add(this.m_performanceCallerControl);
                    this.tabPageCallee.Controls.Add(this.m_performanceCalleeControl);
                    this.tabPageContributors.Controls.Add(this.m_performanceBreakoutControl);

                    if (this.TraceSession.Options.PerformanceProfilerIsTimelineEnabled)
                    {
                        this.m_performanceTimelineControl = new ActivityTimelineControl(this.TraceSession) { Dock = DockStyle.Fill };
                        this.tabPageTimeline.Controls.Add(this.m_performanceTimelineControl);
                    }
                }
                else
                {
                    this.m_performanceTimelineControl?.SetSnapshots(TimeSliceBreakdown);
                }

                this.OnGetChildren(null, null);
                this.callTree.FocusRow = this.callTree.SelectedRow;
            }
            catch (Exception)
            {
            }

            // Zoom is applied after the root has been reset and outside the try block, so it also
            // runs when the load fails.
            this.ApplyPercentageZoom(this.TraceSession.PercentageZoom);

            this.callTree.EndInit();
        }

        /// <summary>
        /// Normalizes the focus text, then reopens the session with it and rebuilds the call tree
        /// and the cached roots under a wait indicator. For example, "MyApp.Core**" becomes
        /// "myapp.core*", and empty or null text becomes "*". RefreshContent runs only if the
        /// rebuild did not throw; EndWait in the finally block runs either way.
        /// </summary>
        void OnFilterApplied(object sender, EventArgs e)
        {
            PerformanceFocus = this.toolstripTextBoxPerformanceFocus.Text?.ToLower().TrimEnd('*') + "*";

            try
            {
                this.TraceSession.OpenSession2(PerformanceFocus);
                this.TraceSession?.ProgressIndicator?.BeginWait(this);

                this.RebuildCallTree(false);
                this.RebuildCachedRoots();
            }
            finally
            {
                this.TraceSession?.ProgressIndicator?.EndWait(this);
            }

            this.RefreshContent();
        }

        /// <summary>
        /// Wired to TextChanged, so it runs on every keystroke. It selects which cached set feeds
        /// CachedPerformanceEventsRoots, cachedStackInfo when isInitialized is set and cachedItems
        /// otherwise, and then applies the filter.
        /// </summary>
        private void OnPerformanceFilterInstantChange(object sender, EventArgs e)
        {
            if (this.isInitialized)
            {
                CachedPerformanceEventsRoots = this.cachedStackInfo;
            }
            else
            {
                CachedPerformanceEventsRoots = this.cachedItems;
            }

            this.ApplyFilter(sender, e);
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Ignores selection events that arrive before the control's handle exists.
            if (!Created)
            {
                return;
            }

            // GetFocusedStackInfo returns null unless the tree has keyboard focus, so a selection
            // made from code passes null here.
            this.ShowStackSource(this.GetFocusedStackInfo(), "Performance Hotspots", null);
            // Works on a copy of the selected node. If the selection is not a CallTreeNode4, the
            // copy is null, the pane title is left unchanged, and null is passed on to the details
            // build.
            CallTreeNode4 performanceFunctionCallTree = (this.callTree.SelectedItem as CallTreeNode4)?.CopyNode(false, false, null, this.UseLineLevel, false, null);
            if (performanceFunctionCallTree != null)
            {
                var functionInfo = performanceFunctionCallTree.LocatorInfo?.FunctionInfo;
                if (functionInfo != null)
                {
                    this.m_expandCollapsePanelDetails.Text = "Details (" + functionInfo.MethodNameWithoutArgs + ")";
                }
                else
                {
                    this.m_expandCollapsePanelDetails.Text = "Details";
                }
            }

            // When the pane is collapsed to 100 pixels or less, the build is deferred until the
            // next expand. Removing the handler before adding it keeps exactly one subscription,
            // however many selections happen while the pane is collapsed.
            if (!this.m_expandCollapsePanelDetails.IsExpanded)
            {
                // NOTE: this must be done to prevent the details panel from flash open
                // while collapsing
                if (this.m_expandCollapsePanelDetails.Height <= 100)
                {
                    this.m_expandCollapsePanelDetails.ExpandCollapse -= this.OnExpandDetails;
                    this.m_expandCollapsePanelDetails.ExpandCollapse += this.OnExpandDetails;
                    return;
                }
            }

            // Builds the details right away, using the copy made above rather than the tree's own
            // row item.
            this.OnExpandDetails(performanceFunctionCallTree);
        }

        /// <summary>
        /// A one-shot handler that unsubscribes itself first. It uses the selection at the moment
        /// of expanding, not the one at the moment of subscribing. Group rows of type
        /// FunctionRowItem do not start a build.
        /// </summary>
        private void OnExpandDetails(object sender, ExpandCollapseEventArgs e)
        {
            this.m_expandCollapsePanelDetails.ExpandCollapse -= this.OnExpandDetails;

            var performFunction = this.callTree.SelectedItem as CallTreeNode4;

            if (performFunction is FunctionRowItem)
            {
                return;
            }

            OnExpandDetails(performFunction);
        }

        /// <summary>
        /// Returns without changing anything when no cached roots exist. Otherwise it cancels any
        /// running builder, so only the newest selection's build stays current, and builds the
        /// caller and callee trees for the given node. It then fills the callee, caller,
        /// contributors and timeline views in that order.
        /// </summary>
        private void OnExpandDetails(CallTreeNode4 m_performanceFunctionCallTree)
        {
            var m_cachedPerformanceEventsRoots = this.CachedPerformanceEventsRoots;

            if (m_cachedPerformanceEventsRoots == null)
            {
                return;
            }

            // The builder's total argument is the node count of CompareRoot.
            long nTotalClockTicks = m_cachedPerformanceEventsRoots.CompareRoot.CountNodes();
            if (this.m_cacheCallTreeDetailPage != null)
            {
                this.m_cacheCallTreeDetailPage.Cancel();
            }

            this.m_cacheCallTreeDetailPage = new CallTreeBuilder(m_cachedPerformanceEventsRoots,
                UseLineLevel, PerformanceFocus, this.isInitialized,
                CachedPerformanceEventsCallStackDictionary, this.TraceSession, nTotalClockTicks)
            {
                IsUIThread = !this.InvokeRequired // return true if handle was created on the main thread
            };

            // Outside per-thread mode, the node's ThreadId is set to 0 before the build. On the
            // selection path this node is a copy; on the expand path it is the selected row item
            // itself.
            if (!this.isInitialized)
            {
                if (m_performanceFunctionCallTree != null)
                {
                    m_performanceFunctionCallTree.ThreadId = 0;
                }
            }

            try
            {
                // Each BeginWait is paired with an EndWait in the finally block, so the indicators
                // clear even if the build or a refresh throws.
                this.TraceSession?.ProgressIndicator?.BeginWait(this.m_performanceCalleeControl);
                this.TraceSession?.ProgressIndicator?.BeginWait(this.m_performanceCallerControl);
                this.TraceSession?.ProgressIndicator?.BeginWait(this.m_performanceBreakoutControl);

                // Outputs the caller roots and one callee root per thread. The callee and caller
                // controls are refreshed right after their data source is set.
                this.m_cacheCallTreeDetailPage.BuildTrees(m_performanceFunctionCallTree, out List<CallTreeNode4> performanceCallersNodesRoots, out List<CallTreeNode4> performanceThreads);

                this.m_performanceCalleeControl.FocusFunction = m_performanceFunctionCallTree;
                this.m_performanceCalleeControl.DataSource = performanceThreads;
                this.m_performanceCalleeControl.RefreshContent();

                this.m_performanceCallerControl.FocusFunction = m_performanceFunctionCallTree;
                this.m_performanceCallerControl.DataSource = performanceCallersNodesRoots;
                this.m_performanceCallerControl.RefreshContent();

                // The contributors and timeline views are updated only when the builder returned a
                // thread list.
                if (performanceThreads != null)
                {
                    // The summary takes the first thread's id, or 0 for an empty list. Each
                    // thread's focused copy becomes a child, and CpuTime and ClockTime are summed;
                    // for example, threads with CPU times of 40 and 60 ticks give 100.
                    long selectedFilteredThread = performanceThreads.Count > 0 ? performanceThreads[0].ThreadId : 0;
                    var threadTotals = new ThreadSummaryNode(selectedFilteredThread);
                    performanceThreads.ForEach(e =>
                    {
                        CallTreeNode4 c =
                            e.CopyNode(true, false, this.PerformanceFocus, this.UseLineLevel, false, null);

                        threadTotals.AddChild(c);
                        threadTotals.CpuTime += e.CpuTime;
                        threadTotals.ClockTime += e.ClockTime;
                    });
                    this.m_performanceBreakoutControl.SetSourceAndSelection(threadTotals, m_performanceFunctionCallTree);

                    // The timeline reloads TimeSliceBreakdown before the selected function is
                    // marked on it.
                    if (this.m_performanceTimelineControl != null)
                    {
                        this.m_performanceTimelineControl.SetSnapshots(TimeSliceBreakdown);
                    }

                    ActivityTimelineControl m_performanceTimelineControl = this.m_performanceTimelineControl;
                    m_performanceTimelineControl?.SetSelectedItem(m_performanceFunctionCallTree);
                }
            }
            finally
            {
                this.TraceSession?.ProgressIndicator?.EndWait(this.m_performanceCalleeControl);
                this.TraceSession?.ProgressIndicator?.EndWait(this.m_performanceCallerControl);
                this.TraceSession?.ProgressIndicator?.EndWait(this.m_performanceBreakoutControl);
            }
        }

        /// <summary>
        /// Returns the selected row as stack info only while the tree has keyboard focus; otherwise
        /// it returns null.
        /// </summary>
        internal IStackInfo GetFocusedStackInfo()
        {
            IStackInfo result = null;

            if (this.callTree.Focused)
            {
                result = this.GetPerformanceCallStackNode();
            }

            return result;
        }

        private IStackInfo GetPerformanceCallStackNode()
        {
            return CommonTools.GetSelectedRow<CallTreeNode4>(this.callTree, false, false);
        }

        /// <summary>
        /// All child requests from the tree go through LoadChildren.
        /// </summary>
        protected override void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            this.LoadChildren(sender, e);
        }

        private void LoadChildren(object sender, GetChildrenEventArgs e)
        {
            this.callTree.UseHierachicSelection = true;
            // Level 0 is the data-source root. Its children come from a worker build that is then
            // grouped. Deeper levels take their children from FunctionRowItem nodes.
            int level = e.Row.Level;
            if (level == 0)
            {
                CallTreeNode4 childResult = null;
                bool loadCompleted = false;
                // Exceptions in the worker are swallowed, but loadCompleted is still set, so the
                // wait loop below ends. A failed build leaves childResult null.
                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        childResult = this.BuildFilteredEvents();
                    }
                    catch
                    {
                    }
                    loadCompleted = true;
                });

                bool invokeRequired = this.InvokeRequired;
                // Polls every UiHelper.UISleepCheckRate milliseconds. On the UI thread it pumps
                // messages with DoEvents so the window stays responsive. It stops waiting early on
                // shutdown or when the session is disposed, and an unfinished build then leaves
                // rootChildren null.
                while (!loadCompleted)
                {
                    if (RtaConnector.IsShuttingDown)
                    {
                        break;
                    }
                    if (this.TraceSession.WasDisposed)
                    {
                        break;
                    }
                    if (!invokeRequired)
                    {
                        Application.DoEvents();
                    }
                    Thread.Sleep(UiHelper.UISleepCheckRate);
                }

                List<CallTreeNode4> rootChildren = childResult?.Children;
                // IsDirty is set here, before grouping, and cleared again in SetGroupedChildren
                // once the grouped root has been built.
                CallTreeNode4.IsDirty = true;
                this.SetGroupedChildren(e, rootChildren);
                return;
            }

            // Level-1 rows are expanded as their children load, so the first level below the
            // grouped root opens automatically.
            if (level == 1)
            {
                this.callTree.ExpandRow(e.Row);
            }

            FunctionRowItem rowItem = e.Row.Item as FunctionRowItem;
            if (rowItem == null)
            {
                return;
            }

            // A missing ChildNodes list is treated as empty, so the row gets no children instead
            // of a null list.
            List<CallTreeNode4> childNodes = rowItem.ChildNodes ?? new List<CallTreeNode4>();
            Column sortColumn = this.callTree.SortColumn;
            // At level 1 in per-thread mode, a sort column whose name ends in "Total" is sorted
            // under that name with a "0" appended. For example, "columnPerformanceCPUTimeTotal"
            // sorts as "columnPerformanceCPUTimeTotal0", and the original name is restored
            // afterwards.
            if (e.Row.Level == 1 && this.isInitialized && sortColumn.Name.EndsWith("Total"))
            {
                sortColumn.Name += "0";
                this.SortNodes(childNodes);
                sortColumn.Name = sortColumn.Name.TrimEnd('0');
            }
            else
            {
                this.SortNodes(childNodes);
            }

            e.Children = childNodes;
        }

        /// <summary>
        /// Reads both grouping toggles at the moment of loading, so changing a toggle takes effect
        /// on the next row load. The grouped children are sorted, and the tree receives a single
        /// top row: the filter's ResultRoot.
        /// </summary>
        private void SetGroupedChildren(GetChildrenEventArgs e, List<CallTreeNode4> nodes)
        {
            CallTreeFilter filter = new CallTreeFilter(this.callTree);
            bool groupByNamespace = this.toolStripButtonPerformanceContributorsGroupByNamespace.Checked;
            bool groupByClassName = this.toolStripButtonPerformanceContribsGroupByClassName.Checked;
            filter.ApplyGrouping(nodes, this.isInitialized, groupByNamespace, groupByClassName, false);

            List<CallTreeNode4> groupedNodes = filter.ResultRoot.ChildNodes;
            this.SortNodes(groupedNodes);
            CallTreeNode4.IsDirty = false;
            e.Children = new List<CallTreeNode4>() { (CallTreeNode4)filter.ResultRoot };
        }

        /// <summary>
        /// Runs on the worker thread started by LoadChildren. With no filter text, the cached tree
        /// is returned unchanged. Otherwise a new root is returned whose children are copies or
        /// references of the nodes that match the filter.
        /// </summary>
        private CallTreeNode4 BuildFilteredEvents()
        {
            if (CommonTools.IsNullOrEmptyFilter(this.TraceSession.CommonTools.GetFilterText(this.PerformanceEventsFilter)))
            {
                return this.CachedPerformanceEvents;
            }

            List<CallTreeNode4> filteredEvents = new List<CallTreeNode4>();
            List<CallTreeNode4> matchingEvents = new List<CallTreeNode4>();
            // Outside per-thread mode, only the top-level children are matched, and the matches
            // are placed under a fresh root.
            if (!this.isInitialized)
            {
                matchingEvents = this.CachedPerformanceEvents.Children
                    .Where(node => this.MatchesFilter(node, this.TraceSession.CommonTools.GetFilterText(this.PerformanceEventsFilter), false))
                    .ToList();
                filteredEvents.AddRange(matchingEvents);

                CallTreeNode4 root = new CallTreeNode4();
                filteredEvents.ForEach(node => root.AddChild(node));
                return root;
            }

            // In per-thread mode, each thread node with a nonzero ThreadId is copied and emptied,
            // with all its times set to zero, and then receives its matching children. Only
            // ClockTime and CpuTime are summed back in; for example, a single match with a clock
            // time of 30 gives the group a clock time of 30, and its total times stay 0.
            CallTreeNode4 threadsRoot = new CallTreeNode4();
            foreach (CallTreeNode4 threadNode in this.CachedPerformanceEvents.Children)
            {
                if (threadNode.ThreadId != 0)
                {
                    matchingEvents = threadNode.Children
                        .Where(node => this.MatchesFilter(node, this.TraceSession.CommonTools.GetFilterText(this.PerformanceEventsFilter), false))
                        .ToList();

                    CallTreeNode4 groupNode = threadNode.CopyNode(false, false, null, this.UseLineLevel, false, null);
                    groupNode.LocatorInfo2ChildNodes.Clear();
                    groupNode.ClockTime = 0;
                    groupNode.CpuTime = 0;
                    groupNode.ClockTotalTime = 0;
                    groupNode.CpuTotalTime = 0;
                    groupNode.OwnClockTime = 0;
                    groupNode.OwnCpuTime = 0;

                    // Threads without any match are left out, so the filtered root lists only the
                    // threads that have hits, keyed by ThreadId.
                    if (matchingEvents.Count > 0)
                    {
                        matchingEvents.ForEach(node =>
                        {
                            groupNode.AddChild(node);
                            groupNode.ClockTime += node.ClockTime;
                            groupNode.CpuTime += node.CpuTime;
                        });
                        threadsRoot.LocatorInfo2ChildNodes.Add(groupNode.ThreadId, groupNode);
                    }
                }
            }

            return threadsRoot;
        }

        /// <summary>
        /// Grouping is read from the button states in SetGroupedChildren. This handler only forces
        /// a row update under a wait cursor, and the finally block restores the arrow cursor even
        /// if the update throws.
        /// </summary>
        private void OnPerformanceContributorsGroupByNamespace(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.callTree.UpdateRows();
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Same as the namespace handler: it forces a row update under a wait cursor. The
        /// class-name toggle is read in SetGroupedChildren.
        /// </summary>
        private void OnPerformanceContributorGroupByClassName(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.callTree.UpdateRows();
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Fills one cell. Tick values are turned into milliseconds as ticks / ClockSpeed * 1000;
        /// for example, 3,000,000 ticks with a ClockSpeed of 1,000,000,000 show as 3.00. Negative
        /// own and total times leave the cell empty. Any exception is swallowed and leaves the cell
        /// as it stands.
        /// </summary>
        protected override void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                CallTreeNode4 node = e.Row.Item as CallTreeNode4;
                if (node == null)
                {
                    return;
                }

                // Without cached events no cell is filled, so rows drawn before the first load
                // stay blank.
                if (this.CachedPerformanceEvents == null)
                {
                    return;
                }

                if (node is FunctionRowItem)
                {
                    this.TraceSession.CommonTools.ApplyGroupStyle(e);
                }

                // Both root totals are read once per cell, and the percentage bar columns below
                // divide by them.
                long rootClockTimeTotal = this.RootClockTimeTotal;
                long rootCpuTimeTotal = this.RootCpuTimeTotal;

                string columnName = e.Column.Name;
                if (columnName != null)
                {
                    switch (columnName)
                    {
                        case "columnPerformanceThreadId":
                            // Outside per-thread mode, and for summary rows, the column shows
                            // "<All>". Otherwise the thread id is turned into text through
                            // GetFunctionNameById.
                            if (!this.isInitialized || node is SummaryNode)
                            {
                                e.CellData.Value = "<All>";
                                break;
                            }
                            e.CellData.Value = this.TraceSession.GetFunctionNameById(node.ThreadId);
                            break;

                        case "columnPerformanceCPUTime":
                            {
                                double cpuTime = node.CpuTime / (double)this.TraceSession.ClockSpeed * 1000d;
                                if (cpuTime >= 0d)
                                {
                                    e.CellData.Format = "{0:N2}";
                                    e.CellData.Value = cpuTime;
                                }
                                break;
                            }

                        case "columnPerformanceDeltaCPUTime":
                        case "columnPerformanceDeltaCPUTimeOwn":
                            {
                                // ApplyDeltaStyle receives the raw tick difference, while the cell
                                // shows the same difference converted to milliseconds.
                                long deltaCpuTime = node.CpuTimeDifference;
                                double deltaCpuTimeMs = deltaCpuTime / (double)this.TraceSession.ClockSpeed * 1000d;
                                e.CellData.Value = deltaCpuTimeMs;
                                this.ApplyDeltaStyle(e.CellData, deltaCpuTime);
                                break;
                            }

                        case "columnPerformanceCPUTimeTotal":
                            {
                                // Thread summaries and group rows return early, so they get no
                                // total and skip ApplyLinkedCellStyle at the end of this method.
                                if (node is ThreadSummaryNode)
                                {
                                    return;
                                }
                                if (node is FunctionRowItem)
                                {
                                    return;
                                }
                                double cpuTimeTotal = node.EffectiveCpuTotalTime;
                                // Dividing by ClockSpeed / 1000 is the same tick-to-millisecond
                                // conversion used by the own-time columns.
                                cpuTimeTotal /= (double)this.TraceSession.ClockSpeed / 1000d;
                                if (cpuTimeTotal >= 0d)
                                {
                                    e.CellData.Format = "{0:N2}";
                                    e.CellData.Value = cpuTimeTotal;
                                }
                                break;
                            }

                        case "columnPerformanceCPUTime2Runtime":
                        case "columnPerformanceDeltaCPUTime2Runtime":
                            {
                                // A rounded integer percent of the root's CPU total, drawn as a
                                // bar with its text hidden; for example, 250 of 1000 ticks gives
                                // 25.
                                double percent = Math.Round(100d * node.CpuTime / rootCpuTimeTotal, 0);
                                e.CellData.Value = (int)percent;
                                e.CellData.ShowText = false;
                                break;
                            }

                        case "columnPerformanceDeltaClockTimeOwnPercent":
                            {
                                double deltaPercent = node.ClockTimeDiffPercent;
                                e.CellData.Value = deltaPercent;
                                this.ApplyDeltaStyle(e.CellData, deltaPercent);
                                break;
                            }

                        case "columnPerformanceDeltaCPUTimeTotalPercent":
                            {
                                if (node is ThreadSummaryNode)
                                {
                                    return;
                                }
                                if (node is FunctionRowItem)
                                {
                                    return;
                                }
                                // The delta is taken relative to the reference node's CPU total;
                                // for example, a difference of 50 against a total of 200 gives
                                // 25%.
                                double deltaPercent = 100d * ((double)node.EffectiveCpuTotalTimeDifference / node.ReferenceNode.CpuTotalTime);
                                e.CellData.Value = deltaPercent;
                                this.ApplyDeltaStyle(e.CellData, deltaPercent);
                                break;
                            }

                        case "columnPerformanceDeltaCPUTimeOwnPercent":
                            {
                                double deltaPercent = node.CpuTimeDiffPercent;
                                e.CellData.Value = deltaPercent;
                                this.ApplyDeltaStyle(e.CellData, deltaPercent);
                                break;
                            }

                        case "columnPerformanceClockTotalTime2Runtime":
                        case "columnPerformanceDeltaClockTotalTime2Runtime":
                            {
                                // The total clock time is taken as a share of the root's clock
                                // total and drawn as a bar with its text hidden.
                                double clockTimeTotal = node.EffectiveClockTotalTime;
                                double percent = Math.Round(100d * clockTimeTotal / rootClockTimeTotal, 0);
                                e.CellData.Value = (int)percent;
                                e.CellData.ShowText = false;
                                break;
                            }

                        case "columnPerformanceClockTime2Runtime":
                        case "columnPerformanceDeltaClockTime2Runtime":
                            {
                                double percent = Math.Round(100d * node.ClockTime / rootClockTimeTotal, 0);
                                e.CellData.Value = (int)percent;
                                e.CellData.ShowText = false;
                                break;
                            }

                        case "columnPerformanceDeltaClockTime":
                        case "columnPerformanceDeltaClockTimeOwn":
                            {
                                // As with CPU, the style uses the tick difference while the cell
                                // shows it in milliseconds.
                                long deltaClockTime = node.ClockTimeDifference;
                                double deltaClockTimeMs = deltaClockTime / (double)this.TraceSession.ClockSpeed * 1000d;
                                e.CellData.Value = deltaClockTimeMs;
                                this.ApplyDeltaStyle(e.CellData, deltaClockTime);
                                break;
                            }

                        case "columnPerformanceClockTimeTotal":
                            {
                                if (node is ThreadSummaryNode)
                                {
                                    return;
                                }
                                if (node is FunctionRowItem)
                                {
                                    return;
                                }
                                double clockTimeTotal = node.EffectiveClockTotalTime;
                                clockTimeTotal /= (double)this.TraceSession.ClockSpeed / 1000d;
                                if (clockTimeTotal >= 0d)
                                {
                                    e.CellData.Format = "{0:N2}";
                                    e.CellData.Value = clockTimeTotal;
                                }
                                break;
                            }

                        case "columnPerformanceDeltaCPUTimeTotal":
                            {
                                if (node is ThreadSummaryNode)
                                {
                                    return;
                                }
                                if (node is FunctionRowItem)
                                {
                                    return;
                                }
                                double deltaCpuTimeTotal = node.EffectiveCpuTotalTimeDifference;
                                double deltaCpuTimeTotalMs = deltaCpuTimeTotal / ((double)this.TraceSession.ClockSpeed / 1000d);
                                e.CellData.Value = deltaCpuTimeTotalMs;
                                this.ApplyDeltaStyle(e.CellData, deltaCpuTimeTotal);
                                break;
                            }

                        case "columnPerformanceCPUTotalTime2Runtime":
                        case "columnPerformanceDeltaCPUTotalTime2Runtime":
                            {
                                double cpuTimeTotal = node.EffectiveCpuTotalTime;
                                double percent = Math.Round(100d * cpuTimeTotal / rootCpuTimeTotal, 0);
                                e.CellData.Value = (int)percent;
                                e.CellData.ShowText = false;
                                break;
                            }

                        case "columnPerformanceCount":
                            e.CellData.Value = node.Weight;
                            e.CellData.Format = "{0:N0}";
                            break;

                        case "columnPerformanceStack":
                            try
                            {
                                bool isNativeName = false;

                                // Summary rows show "<All>" and stop. In per-thread mode, thread
                                // summaries show the thread's name in angle brackets.
                                if (e.Row.Item is SummaryNode)
                                {
                                    e.CellData.Value = "<All>";
                                    return;
                                }

                                if (e.Row.Item is ThreadSummaryNode)
                                {
                                    if (!this.isInitialized)
                                    {
                                        e.CellData.Value = "<All>";
                                    }
                                    else
                                    {
                                        e.CellData.Value = "<Thread " + this.TraceSession.GetFunctionNameById(node.ThreadId) + ">";
                                        return;
                                    }
                                }

                                // A missing locator or native code shows the native-code text.
                                // Group rows show the bare function name. All other rows show the
                                // display name, plus function styling when function info exists.
                                if (node.LocatorInfo == null || node.LocatorInfo.IsNativeCode)
                                {
                                    e.CellData.Value = this.GetNativeCodeText();
                                }
                                else if (node is FunctionRowItem)
                                {
                                    e.CellData.Value = node.LocatorInfo?.FunctionInfo?.FunctionName;
                                }
                                else
                                {
                                    string functionName = CommonTools.GetFunctionDisplayName(ref isNativeName, null, node.LocatorInfo, true);
                                    e.CellData.Value = functionName;
                                    if (node.LocatorInfo.FunctionInfo != null)
                                    {
                                        this.TraceSession.CommonTools.ApplyFunctionStyle(e, node.LocatorInfo.FunctionInfo);
                                    }
                                }
                            }
                            catch
                            {
                            }
                            break;

                        case "columnPerformancePrefix":
                            CommonTools.SetPrefixCellData(e);
                            break;

                        case "columnPerformanceClockTime":
                            {
                                double clockTime = node.ClockTime / (double)this.TraceSession.ClockSpeed * 1000d;
                                if (clockTime >= 0d)
                                {
                                    e.CellData.Format = "{0:N2}";
                                    e.CellData.Value = clockTime;
                                }
                                break;
                            }

                        case "columnPerformanceDeltaClockTimeTotalPercent":
                            {
                                if (node is ThreadSummaryNode)
                                {
                                    return;
                                }
                                if (node is FunctionRowItem)
                                {
                                    return;
                                }
                                double deltaPercent = 100d * ((double)node.EffectiveClockTotalTimeDifference / node.ReferenceNode.ClockTotalTime);
                                e.CellData.Value = deltaPercent;
                                this.ApplyDeltaStyle(e.CellData, deltaPercent);
                                break;
                            }

                        case "columnPerformanceDeltaClockTimeTotal":
                            {
                                if (node is ThreadSummaryNode)
                                {
                                    return;
                                }
                                if (node is FunctionRowItem)
                                {
                                    return;
                                }
                                double deltaClockTimeTotal = node.EffectiveClockTotalTimeDifference;
                                double deltaClockTimeTotalMs = deltaClockTimeTotal / ((double)this.TraceSession.ClockSpeed / 1000d);
                                e.CellData.Value = deltaClockTimeTotalMs;
                                this.ApplyDeltaStyle(e.CellData, deltaClockTimeTotal);
                                break;
                            }

                        case "columnPerformanceID":
                            e.CellData.Value = node.Id;
                            break;

                        case "columnPerformanceSampleCount":
                            // The count is filled only below level 1. Rows at levels 0 and 1 keep
                            // the format but get no value.
                            if (e.Row.Level > 1)
                            {
                                e.CellData.Value = node.SampleCount;
                            }
                            e.CellData.Format = "{0:N0}";
                            break;
                    }
                }

                // Linked styling is applied only when this control has been linked to another
                // hotspots control by InitializeFromHost.
                if (this.linkedHotspotsControl != null)
                {
                    this.ApplyLinkedCellStyle(e, node);
                }
            }
            catch
            {
            }
        }

        #endregion FunctionHotspotsTreeView

        #region Properties

        /// <summary>
        /// Adds the four detail controls to the base list and drops any that are null.
        /// SetCallerMode, SetLineLevel and Dispose therefore see only the controls that have been
        /// created.
        /// </summary>
        protected override List<ITimelineView> InnerControls
        {
            get
            {
                var controls = new List<ITimelineView>(base.InnerControls);
                controls.Add(this.m_performanceCallerControl);
                controls.Add(this.m_performanceCalleeControl);
                controls.Add(this.m_performanceBreakoutControl);
                controls.Add(this.m_performanceTimelineControl);

                return controls.Where(m => m != null).ToList();
            }
        }

        /// <summary>
        /// Read once, when the contributors control is created in
        /// InitializeRootNodeFunctionOrMultiThreadedRoot.
        /// </summary>
        public IStackSampleSink CallTreeViewerContext
        {
            get { return _callTreeViewerContext; }
            internal set { _callTreeViewerContext = value; }
        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// The caller and callee controls get the options through ApplyDisplayOptions. The
        /// contributors control gets the same two arguments through ApplySortOrder.
        /// </summary>
        public override void ApplyDisplayOptions(string filterString, bool simpleClassNameOnly)
        {
            base.ApplyDisplayOptions(filterString, simpleClassNameOnly);
            if (this.m_performanceCallerControl != null)
            {
                this.m_performanceCallerControl.ApplyDisplayOptions(filterString, simpleClassNameOnly);
            }
            if (this.m_performanceCalleeControl != null)
            {
                this.m_performanceCalleeControl.ApplyDisplayOptions(filterString, simpleClassNameOnly);
            }
            if (this.m_performanceBreakoutControl != null)
            {
                this.m_performanceBreakoutControl.ApplySortOrder(filterString, simpleClassNameOnly);
            }
        }

        /// <summary>
        /// Acts only for the main tree, and passes an empty column list to CommonTools, not the
        /// columns argument.
        /// </summary>
        protected override void ExportSelectedRow(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
        {
            if (virtualTree == this.callTree)
            {
                CommonTools.ExportSelectedRow<CallTreeNode4>(virtualTree.SelectedRow, new List<Column>(), getCellData);
            }
        }

        /// <summary>
        /// Like the single-row export, it handles only the main tree and passes an empty column
        /// list.
        /// </summary>
        protected override void ExportRowsToAscii(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
        {
            if (virtualTree == this.callTree)
            {
                CommonTools.ExportCompleteInfoToAscii<CallTreeNode4>(virtualTree, new List<Column>(), getCellData);
            }
        }

        /// <summary>
        /// Copies the method name without arguments. Nothing is copied when there is no locator, no
        /// function info, or an empty name.
        /// </summary>
        protected override void CopySelectedFunctionName(VirtualTreeEx virtualTree)
        {
            CallTreeNode4 node = this.callTree.SelectedItem as CallTreeNode4;
            if (node?.LocatorInfo != null)
            {
                string methodName = node.LocatorInfo.FunctionInfo?.MethodNameWithoutArgs;
                if (!string.IsNullOrEmpty(methodName))
                {
                    Clipboard.SetText(methodName);
                }
            }
        }

        /// <summary>
        /// Must run after the first RefreshContent, because the detail controls created there are
        /// used below without null checks. It clears the focus, rebuilds the tree, and stores the
        /// two links. It then pushes the empty focus to both links, reapplies the column settings
        /// everywhere, and reloads the rows.
        /// </summary>
        internal void InitializeFromHost(PerformanceHotspotsControl hotspotsControl, PerformanceCallTreeControl callTreeControl)
        {
            this.PerformanceFocus = string.Empty;
            this.toolstripTextBoxPerformanceFocus.Text = string.Empty;
            this.RebuildCallTree(false);

            this.linkedHotspotsControl = hotspotsControl;
            this.owner = callTreeControl;
            if (this.linkedHotspotsControl != null)
            {
                this.linkedHotspotsControl.PerformanceFocus = this.PerformanceFocus;
            }
            // The owner's focus is overwritten only when it is already non-null.
            if (this.owner.PerformanceFocus != null)
            {
                this.owner.PerformanceFocus = this.PerformanceFocus;
            }

            this.cachedParent = null;
            this.ApplyColumnSettings(true);
            this.m_performanceCalleeControl.ApplyColumnSettings(true);
            this.m_performanceCallerControl.ApplyColumnSettings(true);
            this.m_performanceBreakoutControl.ApplyColumnSettings(true);
            this.callTree.UpdateRows(true, true);
        }

        #endregion Public methods

        #region IDispose

        /// <summary>
        /// Each inner view exports its data and is disposed inside its own try block, so one
        /// failure does not stop the others. InnerControls is built again for the
        /// progress-indicator cleanup. The fields are cleared before the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ownedResource != null)
                {
                    ownedResource.Dispose();
                }
            }
            try
            {
                this.TraceSession.PropertyChanged -= this.OnOptionsPropertyChanged;

                foreach (ITimelineView view in this.InnerControls)
                {
                    try
                    {
                        view.ExportData();
                        view.Dispose();
                    }
                    catch { }
                }

                foreach (var cntrl in this.InnerControls.OfType<Control>())
                {
                    this.TraceSession?.ProgressIndicator?.Remove(cntrl);
                }
            }
            catch { }
            this.m_performanceTimelineControl = null;
            this.callTree = null;
            base.Dispose(disposing);
        }

        #endregion IDispose
    }
}
