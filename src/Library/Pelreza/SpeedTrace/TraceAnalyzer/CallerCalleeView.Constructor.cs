/*
 * Builds the caller/callee document view, which shows three virtual trees (parent, caller,
 * callee), two pie charts and several embedded browsers beside a collapsible callstack filter
 * panel. The constructor wires the designer controls to this class's handlers: tree data
 * callbacks, selection and Enter events, chart clicks, filter panel events and browser load
 * events. Whichever tree last got focus is kept in activeTree, which starts as the callee tree.
 * Layout events set the filter panel's splitter once, on the first layout, and refresh the browser
 * pages from the parent tree's sort column. Filter settings are saved and loaded as files named
 * after the current trace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Localization;
using Nexus.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using WeifenLuo.WinFormsUI.Docking;
using SelectionMode = Infralution.Controls.VirtualTree.SelectionMode;
using static Pelreza.SpeedTracePro.TraceAnalyzer.Common.DlgApplyFilter;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
	{
		#region IAnalysisView Member

		/// <summary>
		/// Forwards subscriptions to the private progressCallback delegate, so callers register
		/// through the IAnalysisView contract without reaching the field.
		/// </summary>
		public event ProgressDelegate LoadProgress
		{
			add { this.progressCallback += value; }
			remove { this.progressCallback -= value; }
		}

		public event WasCanceledDelegate WasCanceled
		{
			add { this.wasCanceled += value; }
			remove { this.wasCanceled -= value; }
		}

		/// <summary>
		/// Subscribers to ViewPopup are stored in dataChangedHandler, so whatever raises that
		/// delegate notifies them.
		/// </summary>
		public event EventHandler ViewPopup
		{
			add { this.dataChangedHandler += value; }
			remove { this.dataChangedHandler -= value; }
		}

		#endregion

		#region ISearchCaller Member

		public bool BlockCallerCalleeCalculation
		{
			// The getter is private, so outside code can switch the block on or off but only this
			// class can read it.
			private get { return this.blockCalculation; }
			set { this.blockCalculation = value; }
		}

		#endregion

		#region Variables

		private readonly Dictionary<string, CallerCalleeEntry> entriesByName = new Dictionary<string, CallerCalleeEntry>();
		private Pelreza.SpeedTrace.TraceProcessing.CallTreeNode parentRootNode = new Pelreza.SpeedTrace.TraceProcessing.CallTreeNode();
		private SearchEventArgs searchArgs = new SearchEventArgs();
		private double percentThreshold = 0.001d;

		private readonly BufferCallerCalleeSelectedNodes selectedNodesBuffer = new BufferCallerCalleeSelectedNodes();
		private readonly Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer callTreeComparer = new Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer();
		private readonly Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer calleeTreeComparer = new Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer();
		private Pelreza.SpeedTrace.TraceProcessing.CallerCalleeEntryComparer entryComparer = new Pelreza.SpeedTrace.TraceProcessing.CallerCalleeEntryComparer();
		private Pelreza.SpeedTrace.TraceProcessing.MethodProfileComparer profileComparer = new Pelreza.SpeedTrace.TraceProcessing.MethodProfileComparer();
		private Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer nodeComparer = new Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer();
		/// <summary>
		/// Color maps keyed by a long id, one for the caller side and one for the callee side.
		/// </summary>
		private readonly Dictionary<long, Color> callerColors = new Dictionary<long, Color>();
		private readonly Dictionary<long, Color> calleeColors = new Dictionary<long, Color>();
		private readonly Dictionary<string, bool> columnVisibility = new Dictionary<string, bool>();
		private ArrayList selectedItems = new ArrayList();

		/// <summary>
		/// Static, so the first-layout splitter setup in OnViewLayout runs only for the first view
		/// created in the process, not once per instance.
		/// </summary>
		private static bool isFirstLayout = true;

		#endregion

		// ctor
		public CallerCalleeView()
		{
			this.InitializeComponent();
			// The two cell editors get different init handlers: the caller editor gets
			// OnCellEditorInitialized and the callee editor gets HookEditorEnter.
			this.callerCellEditor.InitializeControl += new CellEditorInitializeHandler(this.OnCellEditorInitialized);
			this.calleeCellEditor.InitializeControl += new CellEditorInitializeHandler(this.HookEditorEnter);
			// Any exception from turning off the browser scroll bars is caught and dropped, so the
			// rest of the setup still runs.
			try
			{
				this.childBrowser.ScrollBarsEnabled = false;

				this.parentBrowser.ScrollBarsEnabled = false;
			}
			catch
			{

			}
			this.firstColumn.PrefixColumn = true;
			this.iconColumn.PrefixColumn = true;
			this.callstackFilter.HasHierachy = false;
			this.parentTree.Enter += OnParentTreeEnter;
			this.callerTree.Enter += OnCallerTreeEnter;
			this.calleeTree.Enter += OnCalleeTreeEnter;
			// Each tree's Enter handler overwrites activeTree; until a tree gets focus the callee
			// tree counts as active.
			this.activeTree = this.calleeTree;
			this.Layout += OnViewLayout;
			// Only a starting value; the first OnViewLayout call replaces it with 0 or
			// SummaryView.MinPanelSize, depending on the filter panel's collapsed state.
			this.mainSplitContainer.Panel1MinSize = 20;

			this.callerTree.SelectionMode = SelectionMode.FullRow;
			this.callerTree.Click += OnCallerTreeClick;

			this.parentTree.SelectionMode = SelectionMode.FullRow;
			this.calleeTree.SelectionMode = SelectionMode.FullRow;
			// The designer background images are captured here, after InitializeComponent has
			// assigned them, so they can be read back later.
			this.parentBackground = this.parentTree.BackgroundImage;
			this.calleeBackground = this.calleeTree.BackgroundImage;
			this.calleeBrowser.DocumentText = BuildHtmlPage(StringPool.GetString(98849));
			this.calleeHelpBrowser.DocumentText = BuildHtmlPage(StringPool.GetString(98864));
			this.parentTree.SelectionChanged += OnParentTreeSelected;
			this.calleeTree.SelectionChanged += OnChildTreeSelected;

			this.pieColors = LoadPieColors();
			this.callerPieChart.ItemStyle.SurfaceAlphaTransparency = .75F;
			this.callerPieChart.ItemDoubleClicked += OnProfileItemActivated;
			this.callerPieChart.ItemClicked += OnParentChartItemClick;
			this.callerPieChart.FocusedItemStyle.SurfaceAlphaTransparency = .75F;
			this.callerPieChart.FocusedItemStyle.SurfaceBrightnessFactor = 0.3f;
			this.callerPieChart.Radius = 40f;
			this.callerPieChart.TextDisplayMode = PieChart.TextDisplayTypes.Never;
			this.callerPieChart.AutoSizePie = false;
			this.callerPieChart.Inclination = 1.5706218f;

			this.calleePieChart.ItemStyle.SurfaceAlphaTransparency = .75F;
			this.calleePieChart.FocusedItemStyle.SurfaceAlphaTransparency = .75F;
			this.calleePieChart.FocusedItemStyle.SurfaceBrightnessFactor = 0.3f;
			this.calleePieChart.Radius = 40f;
			this.calleePieChart.TextDisplayMode = PieChart.TextDisplayTypes.Never;
			this.calleePieChart.ItemDoubleClicked += OnPieItemActivated;
			this.calleePieChart.ItemClicked += OnChildChartItemClick;
			this.calleePieChart.AutoSizePie = false;
			this.calleePieChart.Inclination = 1.5706218f;
			this.parentTree.ShowRootRow = false;
			this.callerTree.ShowRootRow = false;
			this.callerTree.ShowColumnHeaders = true;
			// Each tree has two Enter handlers: one updates activeTree and RememberContextSender
			// records the sender.
			this.callerTree.Enter += RememberContextSender;
			this.callerTree.ColumnCustomizeFormTitle = StringPool.GetString(92431);
			this.calleeTree.ShowRootRow = false;
			this.calleeTree.GetCellData += OnCalleeTreeGetCellData;
			this.calleeTree.GetChildren += OnGetChildren;
			this.calleeTree.SortColumnChanged += OnChildSortColumnChanged;
			this.calleeTree.Enter += RememberContextSender;
			this.calleeTree.ColumnCustomizeFormTitle = StringPool.GetString(86852);
			this.parentTree.GetChildren += OnTreeGetChildren;
			this.parentTree.GetCellData += OnParentTreeGetCellData;
			this.parentTree.SortColumnChanged += OnParentSortColumnChanged;
			this.parentTree.Enter += RememberContextSender;
			this.parentTree.ColumnCustomizeFormTitle = StringPool.GetString(89773);
			this.callerTree.GetChildren += OnGetTreeChildren;
			this.callerTree.GetCellData += OnCallerTreeGetCellData;
			this.callerTree.SetCellValue += OnSetCellValue;


			this.DockAreas = DockAreas.Document;
			this.ShowHint = DockState.Document;

			this.mainSplitContainer.Panel2.SizeChanged += LayoutControls;

			this.callerMenuItem.Enabled = false;
			this.calleeMenuItem.Enabled = false;

			// callstackFilter is here managed by this class.
			this.callstackFilter.CollapseExpand += this.OnCollapseExpand;
			this.callstackFilter.ShowHelpClick += this.OnShowHelpClick;
			this.callstackFilter.FunctionChanged += this.OnFunctionChanged;
			this.callstackFilter.ApplyClick += new System.EventHandler(this.OnApplyClick);
			this.callstackFilter.setColumCustomizeTitle(StringPool.GetString(98881));

			// All three trees use the same handler for the header context menu's reset-to-defaults
			// item.
			this.callerTree.ContextMenuResetToDefaultsClick += OnApplyHeaderSettings;
			this.parentTree.ContextMenuResetToDefaultsClick += OnApplyHeaderSettings;
			this.calleeTree.ContextMenuResetToDefaultsClick += OnApplyHeaderSettings;
			this.callerTree.Font = this.TreeFont;
			// Each browser has its own completion handler; these start a polling timer the first
			// time a page finishes loading.
			this.parentBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(OnCallerBrowserDocumentCompleted);
			this.childBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(OnCalleeBrowserDocumentCompleted);
		}

		private void OnCallerBrowserDocumentCompleted(object sender, EventArgs e)
		{
			// A new waiter is created on every completion, but only the first one gets a timer,
			// because callerPageLoadStarted is set before the timer starts. Later completions,
			// such as those caused by OnViewLayout resetting DocumentText, start nothing.
			CallerCalleeReadyWaiter waiter = new CallerCalleeReadyWaiter();
			waiter.View = this;
			if (!this.callerPageLoadStarted)
			{
				this.callerPageLoadStarted = true;
				// The timer ticks every 100 ms and calls the waiter's OnPollTick; the waiter holds
				// the view so it can act on it.
				waiter.PollTimer = new System.Windows.Forms.Timer()
				{
					Interval = 100
				};
				waiter.PollTimer.Tick += new System.EventHandler(waiter.OnPollTick);
				waiter.PollTimer.Start();
			}
		}

		private void OnCalleeBrowserDocumentCompleted(object sender, EventArgs e)
		{
			// Same one-time guard as the caller handler, using calleePageLoadStarted and a
			// CalleePageLoadState waiter.
			CalleePageLoadState waiter = new CalleePageLoadState();
			waiter.View = this;
			if (!this.calleePageLoadStarted)
			{
				this.calleePageLoadStarted = true;
				waiter.PollTimer = new System.Windows.Forms.Timer()
				{
					Interval = 100
				};
				waiter.PollTimer.Tick += new System.EventHandler(waiter.OnPollTick);
				waiter.PollTimer.Start();
			}
		}

		// properties
		public override string Text
		{
			get
			{
				// If no title has been set, a localized default title is returned instead of an
				// empty string.
				if (string.IsNullOrEmpty(base.Text))
				{
					return StringPool.GetString(80743);
				}
				else
				{
					return base.Text;
				}
			}
			set
			{
				base.Text = value;
			}
		}
		

		private DlgApplyFilter DlgApplyFilter
		{
			get
			{
				// The dialog is created on first use with its origin set to caller/callee; later
				// calls reuse that instance, so its state carries over between uses.
				if (this.applyFilterDialog == null)
				{
					this.applyFilterDialog = new DlgApplyFilter
					{
						Origin = OriginType.CallerCallee
					};
				}
				return this.applyFilterDialog;
			}
		}

		private Pelreza.SpeedTrace.TraceProcessing.CallTreeNode SelectedNode
		{
			get
			{
				return null;
			}
		}

		// fires when WM_KEYDOWN messages are sent
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Ctrl+F triggers OnFocusChanged, and the key is still passed on to the base class so
			// its usual handling continues.
			if (keyData == (Keys.F | Keys.Control))
			{
				this.OnFocusChanged(null, null);
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private static Color[] LoadPieColors()
		{
			List<Color> colorset = new List<Color>();
			// If reading the configured pie colors throws, the colors read so far are kept, so the
			// array may be partly filled or empty.
			try
			{
				foreach (PieChartColor item in ToolsOptions.PieChartColors)
				{
					colorset.Add(item.Color);
				}
			}
			catch 
			{

			}
			return colorset.ToArray();
		}

		private void OnCallerTreeClick(Object sender, EventArgs e)
		{
			// A single click in the caller tree goes straight to the show-source action.
			this.OnShowSourceClicked(sender, e);
		}

		void OnParentTreeEnter(object sender, EventArgs e)
		{
			this.activeTree = this.parentTree;
		}

		void OnCallerTreeEnter(object sender, EventArgs e)
		{
			this.activeTree = this.callerTree;
		}

		void OnCalleeTreeEnter(object sender, EventArgs e)
		{
			this.activeTree = this.calleeTree;
		}

		private void OnViewLayout(object sender, LayoutEventArgs e)
		{
			try
			{
				// The flag is cleared first, so this block runs once even though Layout fires many
				// times.
				if (isFirstLayout)
				{
					isFirstLayout = false;
					// When the main window's filter control is collapsed, the panel is collapsed
					// and the splitter sits at the minimum panel size. Otherwise both minimum
					// sizes and the splitter distance go to 0 and the splitter is locked.
					if (FormMain.Instance.IsFilterControlCollapsed())
					{
						this.callstackFilter.Collapse();
						this.mainSplitContainer.Panel1MinSize = SummaryView.MinPanelSize;
						this.mainSplitContainer.SplitterDistance = this.mainSplitContainer.Panel1MinSize;
					}
					else
					{
						this.mainSplitContainer.Panel1MinSize = 0;
						this.mainSplitContainer.Panel2MinSize = 0;
						this.mainSplitContainer.SplitterDistance = 0;
						this.mainSplitContainer.IsSplitterFixed = true;
					}
				}

				if (this.parentTree.SortColumn != null)
				{
					// On every layout, the parent tree's sort column caption, cut by
					// TrimAfterMarker, becomes the page shown in both the parent and child
					// browsers.
					string htmlString = TrimAfterMarker(this.parentTree.SortColumn.Caption);
					this.parentBrowser.DocumentText = BuildHtmlPage(htmlString);
					this.childBrowser.DocumentText = BuildHtmlPage(htmlString);
				}

			}
			catch
			{
			}
		}

		private void OnApplyClick(object sender, EventArgs e)
		{
			// A click raised by a real sender runs the eliminate-filter path and returns. Only a
			// call with a null sender applies the filters directly.
			if (sender != null)
			{
				this.OnFilterEliminateClick(sender, e);
				return;
			}
			this.ApplyFilters();
		}

		private void OnFunctionChanged(object sender, EventArgs e)
		{
		}

		private void OnShowHelpClick(object sender, EventArgs e)
		{
			FormMain.Instance.ShowFilterHelp();
		}


		private void OnCollapseExpand(object sender, EventArgs e)
		{
			// A null sender means expand: the splitter goes back to the saved distance and is
			// unlocked. Any other sender means collapse: the current distance is saved first.
			if (sender == null)
			{
				this.mainSplitContainer.SplitterDistance = this.savedSplitterDistance;
				this.mainSplitContainer.IsSplitterFixed = false;
			}
			else
			{
				// The saved distance is checked before it is overwritten, so this reads the
				// previous state. For example, with a saved distance of 0 and MinPanelSize of m,
				// the collapsed distance becomes m + 20 instead of m.
				bool wasCompletelyExpanded = this.savedSplitterDistance == 0;
				this.savedSplitterDistance = this.mainSplitContainer.SplitterDistance;

				if (wasCompletelyExpanded)
				{
					this.mainSplitContainer.SplitterDistance = SummaryView.MinPanelSize + 20;
				}
				else
				{
					this.mainSplitContainer.SplitterDistance = SummaryView.MinPanelSize;
				}

				this.mainSplitContainer.IsSplitterFixed = true;
			}
		}

		#region Filter
		/// <summary>
		/// Saves the callstack filter settings of the current trace.
		/// </summary>
		public void SaveFilter()
		{
			// Writes to the trace file name plus the same suffix that LoadFilter reads from, so a
			// saved filter is found on the next load.
			string sPath = MainClass.FileName + StringPool.GetString(80770);

			this.callstackFilter.saveFilter(sPath);
		}

		/// <summary>
		/// Loads the callstack filter settings of the current trace.
		/// If the trace has none, the settings shipped with the application are loaded.
		/// </summary>
		private void LoadFilter()
		{
			// With no trace file loaded, nothing is loaded and the filter panel keeps its current
			// settings.
			if (string.IsNullOrEmpty(MainClass.FileName))
				return;
			string sPath = MainClass.FileName + StringPool.GetString(80770);

			if (!File.Exists(sPath))
			{
				// Fallback path: three localized segments appended to the application directory,
				// giving the default filter file.
				sPath = Path.Combine(Path.Combine(Path.Combine(SpeedTraceConfiguration.AppDir, StringPool.GetString(80825)), StringPool.GetString(80838)), StringPool.GetString(80853));
			}

			this.callstackFilter.loadFilter(sPath);
		}
		#endregion
	}
}
