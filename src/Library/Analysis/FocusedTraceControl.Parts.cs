using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Performance.Instrumentation;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    /// <summary>
    /// The half of FocusedTraceControl (the instrumentation hot spots: call tree above, callers, callees
    /// and contributors of the selected function below) that its files lack: the controls its two
    /// InitializeComponent methods create, its state and its constructor, built as PerformanceHotspotsControl
    /// builds the same layout.
    /// </summary>
    internal sealed partial class FocusedTraceControl : IStackSampleSink
    {
        private NodePair CachedFocusRoot;
        private NodePair CachedFocusTree;
        private Column ClockTimeOwnColumn;
        private Column ClockTimeTotalColumn;
        private Column DefaultSortColumn;
        private Column FileColumn;
        private Column FunctionNameColumn;
        private Column LineColumn;
        private Column MethodNameColumn;
        private Column ModuleColumn;
        private Column NumberOfCallsColumn;
        private Column RecursiveCallsColumn;
        private Column ThreadIdColumn;
        private Column ThreadNameColumn;
        private System.Windows.Forms.ToolStripButton applyFocusButton;
        private VirtualTreeEx callTree;
        private CancellationTokenSource cancellationSource;
        private Column clockAvgTotalTimeColumn;
        private Column clockOwnTime2RuntimeColumn;
        private Column clockTotalTime2RuntimeColumn;
        private System.ComponentModel.Container components7;
        private System.Windows.Forms.ToolStripSeparator contextMenuSeparator;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private CallGraphBuilder contributionCalculator;
        private StyledTabControl detailTabs;
        private MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel detailsExpandCollapsePanel;
        private System.Windows.Forms.ToolStripLabel filterLabel;
        private System.Windows.Forms.ToolStripTextBox filterTextBox;
        private System.Windows.Forms.Timer filterTimer;
        private System.Windows.Forms.ToolStripSeparator firstSeparator;
        private System.Windows.Forms.ToolStripLabel focusLabel;
        private System.Windows.Forms.ToolStripTextBox focusTextBox;
        private Column functionColumn;
        private System.Windows.Forms.ToolStripButton groupByClassNameButton;
        private System.Windows.Forms.ToolStripLabel groupByLabel;
        private System.Windows.Forms.ToolStripButton groupByNamespaceButton;
        private System.Windows.Forms.ToolStripButton instantFilterButton;
        private HashSet<long> matchingFunctionIds;
        private Column numberOfCallsColumn;
        private Column numberOfCallsShareColumn;
        private System.Windows.Forms.ToolStripMenuItem optimizeRecordingFilterMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private Column performancePrefixColumn;
        private ReferenceNodeMapper rootBinding;
        private System.Windows.Forms.ToolStripSeparator secondSeparator;
        private System.Windows.Forms.SplitContainer splitContainerHotspots;
        private System.Windows.Forms.TabPage tabPageCallee;
        private System.Windows.Forms.TabPage tabPageCaller;
        private System.Windows.Forms.TabPage tabPageContributors;
        private Column threadColumn;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.ToolStrip toolStripPerformanceEvents;
        private FocusedTraceControl parentView;
        private CallTreeNode2 byThreadRootCache;
        private IStackSampleSink callTreeViewerContext;
        private CallerTreeControl callerGrid;
        private CalleeTreeControl calleeGrid;
        private ContributorsControl contributorGrid;
        private string performanceFocus;

        public FocusedTraceControl(IAnalysisContext context)
            : base(context)
        {
            SuspendLayout();
            InitializeComponent();
            InitializeComponent2();
            toolStripContainer.ContentPanel.Controls.Add(callTree);
            callerGrid = new CallerTreeControl(context) { Dock = DockStyle.Fill };
            calleeGrid = new CalleeTreeControl(context) { Dock = DockStyle.Fill };
            contributorGrid = new ContributorsControl(context) { Dock = DockStyle.Fill, CallTreeViewerContext = this };
            tabPageCaller.Controls.Add(callerGrid);
            tabPageCallee.Controls.Add(calleeGrid);
            tabPageContributors.Controls.Add(contributorGrid);
            detailsExpandCollapsePanel.ExpandCollapse += OnDetailsExpandCollapse;
            context.PropertyChanged += OnHostPropertyChanged;
            panel1.Padding = new Padding(0, 12 + context.PaddingY, 0, 0);
            ResumeLayout(true);
        }

        /// <summary>The function pattern the profile is focused on ("name*"; "*" or empty: none).</summary>
        public string PerformanceFocus
        {
            get { return performanceFocus; }
            internal set { performanceFocus = value; }
        }

        public ToolStripTextBox PerformanceEventsFilter => filterTextBox;

        public ToolStripTextBox ToolStripTextBoxPerformanceFocus => focusTextBox;

        private List<PerformanceData> Records { get; set; }

        private Dictionary<long, List<PerformanceData>> RecordsByKey { get; set; }

        private ContextMenuStrip ContextMenuStripVirtualTree => contextMenuStrip;

        private IAnalysisContext AnalyzerSession => host;

        /// <summary>Loads nothing from the session's files: the view's data comes through DataSource (as ContributorsControl's).</summary>
        public void SetSiteFilter(string fileName, int[] pendingCounter)
        {
        }

        /// <summary>The functions above the threshold become the performance instrumentation functions of the options.</summary>
        internal void OptimizeRecordingFilter()
        {
            host.Options.AssertPerformanceInstrumentationFunctions(BuildOptimizedFilter(true).FunctionsToTrace);
        }

        /// <summary>A contributor's stack chosen on the contributors tab opens in the stack and source window.</summary>
        public void OnStackSample(long threadId, IStackInfo stackInfo)
        {
            if (stackInfo != null)
            {
                ShowStackSource(stackInfo, "Focus - Contributor Stack");
            }
        }

        /// <summary>A cleared session drops the trees built from its old data.</summary>
        private void OnHostPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LastClearTime")
            {
                byThreadRootCache = null;
                CachedFocusTree = null;
                CachedFocusRoot = null;
                UiHelper.InvokeAsync(this, () => callTree.UpdateRows());
            }
        }

        /// <summary>The children are sorted by the sort column as they are handed out (SortRecords).</summary>
        private void VirtualTreeExControlSortColumnChanged(object sender, EventArgs e)
        {
            callTree.UpdateRows();
        }

        /// <summary>Hands a new focus on to the caller and callee trees.</summary>
        private void Functions_FocusChanged(string value)
        {
            calleeGrid.PerformanceFocus = value;
            callerGrid.PerformanceFocus = value;
        }

        /// <summary>Fills the callers and the callees of the node's function from the contribution graph.</summary>
        private void FillListsContributorsCalledParents7longReady(CallTreeNode node, List<CallTreeNode2> callParents,
            List<CallTreeNode2> contributors, bool byThread, Action progress)
        {
            List<CallTreeNode2> callers;
            List<CallTreeNode2> callees;
            contributionCalculator.Analyze(node.LocatorInfo, out callers, out callees);
            callParents.AddRange(callers ?? new List<CallTreeNode2>());
            contributors.AddRange(callees ?? new List<CallTreeNode2>());
            progress?.Invoke();
        }
    }
}
