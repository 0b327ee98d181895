/*
 * A results view that lays out process, thread and module trees next to a virtual tree of
 * allocation stacks. The stacks tree asks for rows on demand through HandleGetChildren. It builds
 * the single root node once from the tree's data source on a background task, caches it in
 * currentRootNode, and sorts each node's parent triggers by the active column. Typing in the
 * search box highlights matches at once and starts a short timer. When the timer fires, it clears
 * the cached root and refreshes the filter on the UI thread, so the next child request rebuilds
 * the root with the new filter text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.SpeedTrace.TraceAnalyzer;
using CustomToolStripRendererControls;
using MakarovDev.ExpandCollapsePanel;

namespace Analysis
{

	internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
	{

		#region Members

		/// <summary>
		/// Replaced on every search text change; the previous instance is stopped and disposed
		/// first, so only the timer from the latest keystroke can fire.
		/// </summary>
		private System.Timers.Timer highlightTimer;
		private ObjectNode cachedRoots;
		private System.Timers.Timer refreshTimer;
		private CancellationTokenSource cancellationSource;
		private ReferenceDetailsControl referenceDetails;
		private List<Pelreza.RuntimeAnalyzer.AttachHelper.ISimpleNode> allNodes;
		private int rowIndex;
		private int rowCount;
		private FileStream cacheStream;
		private string cacheFilePath;
		private RootPathLoader analysisSession;
		private TypeStatistics baselineInfo;
		private System.Timers.Timer highlightTimer2;
		private double splitterRatio;
		private TabPage contributorsTabPage;
		private ToolStripContainer contributorsToolStripContainer;
		private ToolStrip contributorsToolStrip;
		private ToolStripSeparator contributorsSeparator;
		private ToolStrip stacksToolStrip;
		private ToolStripLabel highlightLabel;
		private ToolStripButton fastRefreshButton;
		private ToolStrip secondaryToolStrip;
		private ToolStripLabel searchLabel;
		private ToolStripSeparator secondarySeparator;
		private ToolStripLabel filterLabel2;
		private ToolStripTextBox filterTextBox2;
		private ToolStripButton applyFilterButton2;
		private Column nameColumn;
		private Column countColumn;
		/// <summary>
		/// Picked as the stacks tree's default sort when the process tree is sorted by
		/// processSizeSortColumn; mergedCountSortColumn is the default otherwise.
		/// </summary>
		private Column mergedSizeSortColumn;
		private Column mergedCountSortColumn;
		private Column summaryNameColumn;
		private Column summarySizeColumn;
		private Column summaryCountColumn;
		private Column defaultSortColumn;
		private Column SecondaryColumn;
		private Column mergedStacksColumn;
		private Column mergedCountColumn;
		private Column mergedSizeColumn;
		private Column mergedDeltaCountColumn;
		private Column mergedDeltaSizeColumn;
		private Column moduleCountColumn;
		private Column moduleSizeColumn;
		private Column moduleDeltaCountColumn;
		private Column moduleDeltaSizeColumn;
		private Column moduleNameColumn;
		private Column threadIdColumn;
		private Column threadCountColumn;
		private Column threadSizeColumn;
		private Column threadDeltaColumn;
		private Column simpleSizeColumn;
		private Column processIdColumn;
		private Column mainCountColumn;
		private Column mainDeltaCountColumn;
		private Column mainDeltaColumn;
		private Column mainDeltaSizeColumn;
		private Column mainInstancesColumn;
		private Column mainSizeColumn;
		private Column processSizeSortColumn;
		private Column mainNameColumn;
		private Column gcRootsColumn;
		private Column gcRootsSizeColumn;
		private Column stackColumn;
		private Column stackSizeColumn;
		private Panel modulePanel;
		private Panel threadPanel;
		private Panel detailsPanel;
		private TabPage detailsTab2;
		private Panel detailsHost;
		private ToolStripButton hasRootsFilterButton;
		private Column typeNameColumn;
		private Column typeCountColumn;
		private Column typeSizeColumn;
		private Column threadPrefixColumn;
		private Column modulePrefixColumn;
		private Column summaryPrefixColumn2;
		private Column processPrefixColumn;
		private Column rootsColumn;
		private Column mainTypeColumn;
		private Column rootsCountColumn;
		private Column mainRetainColumn;
		private Column retainedColumn;
		private Column retainedSizeColumn;
		private Column referenceNameColumn;
		private Column referenceCountColumn;
		private Column referenceSizeColumn;
		private Column referenceTypeColumn;
		private Column referencePathColumn;
		private Column referenceRetainedColumn;
		private Column stackRefColumn;
		private Column stackRefCountColumn;
		private Column stackRefTypeColumn;
		private Column stackRefSizeColumn;
		private Column stackRefPrefixColumn;
		private Column stackRefMainColumn;
		private ToolStrip toolStrip;
		private ToolStrip filterToolStrip;
		private ToolStripLabel filterLabel;
		private ToolStripButton fastHighlightButton;
		private ToolStripSeparator filterSeparator;
		private ToolStripSeparator exportSeparator;
		private ToolStripButton matchingOnlyButton;

		private readonly Dictionary<string, ParentKey> nodesByName = new Dictionary<string, ParentKey>();

		private List<DateTime> markedTimes = new List<DateTime>();
		private Dictionary<long, long> loadedCache = new Dictionary<long, long>();

		private System.Timers.Timer refreshTimer2 = new System.Timers.Timer();

		#endregion Members

		#region Constructors

		internal AllocationStacksView(IAnalysisContext context = null) : base(context)
		{
			BuildLayout();

			// With docking off, these four controls keep the bounds they are given; both split
			// containers call LayoutPanels when their splitter moves.
			leftTabControl.Dock = System.Windows.Forms.DockStyle.None;
			detailTabControl.Dock = System.Windows.Forms.DockStyle.None;
			detailsTabs.Dock = System.Windows.Forms.DockStyle.None;
			collapsiblePanel.Dock = System.Windows.Forms.DockStyle.None;
			toolStrip.Renderer = new FlatToolStripRenderer();

			ClearDetailsPanel();
			HideCopyFunctionName();
			ProcessTree.PrefixColumn = processPrefixColumn;

			ThreadTree.Dock = System.Windows.Forms.DockStyle.Fill;
			ModuleTree.Dock = System.Windows.Forms.DockStyle.Fill;
			ModuleTree.ShowIndentIndication = false;
			ModuleTree.EnableIndentIndication = false;
			ThreadTree.ShowIndentIndication = false;
			ThreadTree.EnableIndentIndication = false;
			ThreadTree.PrefixColumn = threadPrefixColumn;
			ModuleTree.PrefixColumn = modulePrefixColumn;
			ThreadTree.MainColumn = ThreadMainColumn;
			ModuleTree.MainColumn = moduleNameColumn;

			filterDialog = new AllocationTimeFilterForm(context);

			threadPanel.Controls.Add(ThreadTree);
			modulePanel.Controls.Add(ModuleTree);
			stacksTree.SelectionChanged += OnShowAllocationStack;

			// The caption is set once from the button's state at construction; this constructor
			// does not update it if the button changes later.
			if (captureInstancesButton.Checked)
				contributorsTabPage.Text = "Contributors (Instances)";
			else
				contributorsTabPage.Text = "Contributors (Group By Shortest Root Path)";

			detailSplitContainer.SplitterMoved += LayoutPanels;
			mainSplitContainer.SplitterMoved += LayoutPanels;
		}

		#endregion Constructors

		#region CrossRuntimeAllocation

		private void HandleGetChildren(object sender, GetChildrenEventArgs e)
		{
			// The level-0 row's only child is the merged root node, taken from the cache when
			// present and built otherwise.
			if (e.Row.Level == 0) //the root node
			{
				if (currentRootNode != null)
				{
					e.Children = new List<CallTreeNode3> { currentRootNode };
					return;
				}

				var n = LoadRootNode();
				e.Children = new List<CallTreeNode3> { n };
				return;
			}

			// The root node's own row expands as soon as its children are requested, then falls
			// through to the sorting below.
			if (e.Row.Level == 1)
			{
				stacksTree.ExpandRow(e.Row);
			}

			// The default sort is chosen lazily on the first non-root request and copies the
			// process tree's direction, so this step needs ProcessTree.SortColumn to be set.
			if (stacksTree.SortColumn == null)
			{
				stacksTree.SortColumn = (ProcessTree.SortColumn == processSizeSortColumn ? 
					mergedSizeSortColumn : mergedCountSortColumn);
				stacksTree.SortColumn.SortDirection = ProcessTree.SortColumn.SortDirection;
			}

			var n2 = e.Row.Item as CallTreeNode3;
			// For rows whose item is not a CallTreeNode3, e.Children is left unset.
			if (n2 == null)
			{
				return;
			}

			// The modifier flips each comparison, e.g. ascending with hit counts 5 and 3 gives
			// Sign(2)*1 = 1, so 5 sorts after 3; descending gives -1, so 5 sorts first.
			var sortModifier = (stacksTree.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending) ? 1 : -1;
			
			var list = n2.ParentTriggers.Values.ToList();
			// Column names not listed here leave the triggers in the dictionary's enumeration
			// order.
			switch(stacksTree.SortColumn.Name)
			{
				case "columnManagedObjectAllocationMergedStacksCount":
					list.Sort((x, y) => 
					{
						var result = (int)Math.Sign(x.hitCount - y.hitCount);
						return result*sortModifier;
					});
					break;
				case "columnManagedObjectAllocationMergedStacksSize":
					list.Sort((x, y) => 
					{
						var result = (int)Math.Sign(x.totalTime - y.totalTime);
						return result*sortModifier;
					});
					break;
				case "columnManagedObjectAllocationMergedStacksDeltaCount":
					list.Sort((x, y) => 
					{
						var result = (int)Math.Sign(x.HitCountDelta - y.HitCountDelta);
						return result*sortModifier;
					});
					break;
				case "columnManagedObjectAllocationMergedStacksDeltaSize":
					list.Sort((x, y) => 
					{
						var result = (int)Math.Sign(x.TotalTimeDelta - y.TotalTimeDelta);
						return result*sortModifier;
					});
					break;
			}

			e.Children = list;
		}

		/// <summary>
		/// Builds the merged root by feeding every trace through ProcessCrossRuntimeAllocationStack
		/// on a worker task while the calling thread waits. It caches the result in
		/// currentRootNode.
		/// </summary>
		private CallTreeNode3 LoadRootNode()
		{
			var n = new CallTreeNode3();

			var traces = stacksTree.DataSource as List<ObjectDetailsNode>;
			// The empty node is returned without being cached, so the next level-0 request tries
			// again.
			if (traces == null)
			{
				return n;
			}

			var filterText = host.CommonTools.TrimChars(searchTextBox);
			var psw = host.UpdateProgressStart("Processing allocation stacks...");
			if (host != null && host.ProgressIndicator != null) host.ProgressIndicator.BeginWait(stacksTree);
			int i = 0;
			int progressSize = traces.Count;

			// The filter text goes in as the task's state and is read back as (string)f. Progress
			// is the share of traces done, e.g. 50 of 200 gives 0.25.
			var task = Task.Factory.StartNew(f =>
			{
				foreach (var kvp in traces)
				{
					ProcessCrossRuntimeAllocationStack(n, (string)f, kvp);
					i++;
					int progress = i;

					psw.SetProgress((double)progress / (double)progressSize);
				}
			}, filterText);

			bool invokeRequired = InvokeRequired;
			// The thread blocks here until the task ends, the connector shuts down or the host is
			// disposed. On the UI thread DoEvents keeps messages pumping so the window stays
			// responsive.
			while (!task.IsCompleted && !task.IsCanceled && !task.IsFaulted && !RtaConnector.IsShuttingDown && !host.WasDisposed)
			{
				Thread.Sleep(UiHelper.UISleepCheckRate);
				if (!invokeRequired)
					System.Windows.Forms.Application.DoEvents();
			}

			if (host != null && host.ProgressIndicator != null) host.ProgressIndicator.EndWait(stacksTree);
			psw.CloseForm();

			// The cached root is served to later level-0 requests until
			// HandleHighlightTimerElapsed clears it.
			currentRootNode = n;
			return n;
		}

		private bool MatchesFilter(ObjectDetailsNode kvp, string filterText)
		{
			// When the include-filter button is checked, every node passes, whatever the text.
			if (includeFilterButton.Checked)
				return true;

			if (CommonTools.IsWildcard(filterText))
				return true;

			// Otherwise a node passes if any function in its allocation stack has DidMatch set.
			return GetFunctionInfos(kvp).Any(x => x.DidMatch);
		}

		private List<FunctionInfo> GetFunctionInfos(ObjectDetailsNode node)
		{
			// The stack is looked up by the node's Id and resolved through the host's
			// FunctionInfoMap.
			var stackAsFiList = allocationData.GetAllocationStack(node.Id,
				host.FunctionInfoMap);
			return stackAsFiList;
		}

		private void HandleSearchTextChanged(object sender, EventArgs e)
		{
			// The highlight on the main column updates immediately; the heavier filter refresh
			// waits for the timer.
			stacksTree.HighlightColumns.Clear();
			stacksTree.HighlightColumns.Add(TimelineMainColumn.Name);
			stacksTree.HighlightText = searchTextBox.Text;

			if (highlightTimer != null)
			{
				highlightTimer.Stop();
				highlightTimer.Dispose();
			}

			// A debounce, e.g. typing "abc" quickly leaves only the timer started after "c", which
			// fires once 250 ms later, or 100 ms with fast highlighting on.
			highlightTimer = new System.Timers.Timer
			{
				Interval = fastHighlightButton.Checked ? 100 : 250
			};

			highlightTimer.Elapsed += HandleHighlightTimerElapsed;
			highlightTimer.Start();
		}

		/// <summary>
		/// Runs on a System.Timers thread pool thread, not the UI thread, so the filter refresh is
		/// marshalled onto the view's thread. Dropping the cached root makes the next child request
		/// rebuild it with the new filter text.
		/// </summary>
		private void HandleHighlightTimerElapsed(object sender, EventArgs e)
		{
			currentRootNode = null;
			// System.Timers.Timer repeats by default, so stopping it here makes each search change
			// cause one refresh rather than one every interval.
			highlightTimer.Stop();
			UiHelper.InvokeSynchronously(this, new System.Action(() => OnRefreshFilter(null, null)));
		}

		#endregion CrossRuntimeAllocation
	}
}
