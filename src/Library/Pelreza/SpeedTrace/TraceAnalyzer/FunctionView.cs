/*
 * Hosts a dockable document window that shows profiling call tree nodes in a virtual tree grid,
 * with a filter panel, menus, toolbars and search. The constructor builds the controls, then
 * connects the tree's binding, child, cell-data and cell-edit events and the filter panel's events
 * to handler methods on this class. Three public events only keep their subscribers in private
 * delegate fields. Ctrl+F is caught before normal key handling to open search. Edits in the
 * comment column are saved both in a per-node dictionary and on the node itself, and then the grid
 * is redrawn.
 */
using Localization;

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Media;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;


using CustomToolStripRendererControls;


using Infralution.Controls.VirtualTree;

using Microsoft.Win32;

using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;

using WeifenLuo.WinFormsUI.Docking;


using Infralution.Localization;

using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser;
using TAControlLibrary.FilterControls;

using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class FunctionView : DockContent, IAnalysisView, ISearchCaller
	{
		private static string titleText;
		private SearchWindow searchWindow;
		private Pelreza.SpeedTrace.TraceProcessing.Common.Enumerator<CallTreeNode> callTreeEnumerator;
		private string lastSearchKey;
		private FunctionList functionList;
		private AnalyzedData analyzedData;
		/// <summary>
		/// Nullable, so besides true and false this field can hold a third state, null.
		/// </summary>
		private bool? sortAscending;
		private bool? filterEnabled;
		private System.Windows.Forms.Timer refreshTimer;
		private int viewDepth;
		private VirtualTreeEx treeView;
		private ToolStripMenuItem fileMenuItem;
		private ToolStripMenuItem viewMenuItem;
		private ToolStripMenuItem exportMenuItem;
		private ToolStripMenuItem searchMenuItem;
		private ToolStripMenuItem filterMenuItem;
		private bool isLoaded;
		private ToolStripMenuItem columnsMenuItem;
		private CallstackFilter callstackFilter;
		private ToolStripMenuItem expandAllMenuItem;
		private ToolStripMenuItem collapseAllMenuItem;
		private ToolStripMenuItem helpMenuItem;
		private Column nameColumn;
		private Column commentColumn;
		private Column countColumn;
		private Column percentTotalColumn;
		private Column compareColumn;
		private Column totalTimeColumn;
		private Column minTimeColumn;
		private Column maxTimeColumn2;
		private Column averageColumn2;
		private Column functionNameColumn;
		private Column depthColumn;
		private Column callCountColumn;
		private Column calleesColumn;
		private Column moduleColumn;
		private Column cpuTimeColumn;
		private Column cpuCallsColumn;
		private Column exclusiveColumn;
		private Column cpuExtraColumn;
		private Column cpuPercentColumn;
		private Column threadIdColumn;
		private Column sampleColumn;
		private IContainer components;
		private ContextMenuStrip treeContextMenu;
		private ContextMenuStrip columnsContextMenu;
		private ToolStripMenuItem copyMenuItem;
		private ToolStripMenuItem selectAllMenuItem;
		private ToolStripMenuItem findMenuItem;
		private ToolStripMenuItem sortMenuItem;
		private ToolStripMenuItem ascendingMenuItem;
		private ToolStripMenuItem descendingMenuItem;
		private ToolStripMenuItem resetMenuItem;
		private ToolStripMenuItem showGridMenuItem;
		private ToolStripMenuItem showHelpMenuItem;
		private ToolStripMenuItem expandMenuItem;
		private ToolStripMenuItem collapseMenuItem;
		private ToolStripMenuItem bookmarkMenuItem;
		private ToolStripMenuItem findNextMenuItem;
		private ToolStripMenuItem disabledMenuItem;
		private ToolStripMenuItem printMenuItem;
		private MenuStrip mainMenuStrip;
		private ToolStripMenuItem editMenuItem;
		private ToolStripMenuItem viewDetailsMenuItem;
		private ToolStripMenuItem groupMenuItem;
		private ToolStripMenuItem ungroupMenuItem;
		private ToolStripMenuItem refreshMenuItem;
		private ToolStripMenuItem closeMenuItem;
		private ToolStripMenuItem optionsMenuItem;
		private SplitContainer mainSplitContainer;
		private ToolStripMenuItem pinMenuItem;
		private ToolStripButton backButton;
		private ToolStripButton forwardButton;
		private ToolStripButton copyButton;
		private ToolStripButton autoFslButton;
		private ToolStripButton expandButton;
		private ToolStripButton collapseButton;
		private ToolStripButton gridButton;
		private ToolStripButton filterButton;
		private ToolStripButton helpButton;
		private ToolStripButton previousBookmarkButton;
		private ToolStripButton nextBookmarkButton;
		private ToolStripButton bookmarkButton;
		private ToolStripButton pinButton;
		private ToolStripButton zoomInButton;
		private ToolStripButton zoomOutButton;
		private ToolStripButton resetZoomButton;
		private ToolStripButton exportButton;
		private ToolStripButton closeButton;
		private ToolStripDropDownButton moreButton;
		private ToolStripLabel statusLabel;
		private ToolStripSeparator firstSeparator;
		private ToolStripSeparator secondSeparator;
		private ToolStripSeparator thirdSeparator;
		private ToolStripSeparator fourthSeparator;
		private ToolStripSeparator fifthSeparator;
		private ToolStripMenuItem debugMenuItem;
		private ToolStripSeparator sixthSeparator;
		private ToolStripSeparator seventhSeparator;
		private ToolStripSeparator eighthSeparator;
		private ToolStripSeparator ninthSeparator;
		private ToolStripSeparator tenthSeparator;
		private ToolStripMenuItem helpTopicsMenuItem;
		private ToolStripSeparator eleventhSeparator;
		private ToolStripSeparator twelfthSeparator;
		private ToolStrip mainToolStrip;
		private ToolStripSeparator thirteenthSeparator;
		private ToolStripSeparator fourteenthSeparator;
		private ToolStripSeparator fifteenthSeparator;
		private ToolStripSeparator sixteenthSeparator;
		private ToolStripSeparator seventeenthSeparator;
		private ToolStripSeparator eighteenthSeparator;
		private ToolStripTextBox filterTextBox;
		private ToolStripMenuItem trackMenuItem;
		private ToolStripMenuItem rowMenuItem;
		private ToolStripMenuItem sortOrderMenuItem;
		private ToolStripMenuItem levelMenuItem;
		private ToolStripMenuItem sourceMenuItem;
		private ToolStripMenuItem linkMenuItem;
		private ToolStripContainer toolStripContainer;
		private ToolStripLabel searchLabel;
		private ToolStripTextBox searchBox;
		private ToolStripSeparator nineteenthSeparator;
		private ToolStripButton pinnedButton;
		private ToolStripMenuItem lastMenuItem;
		/// <summary>
		/// Backing delegates for the ViewPopup, LoadProgress and WasCanceled events declared
		/// further down; each stays null until something subscribes.
		/// </summary>
		private EventHandler viewPopupHandler;
		private ProgressDelegate progressHandler;
		private WasCanceledDelegate cancelCheck;
		private Column idColumn;
		private Column typeColumn;
		private Column prefixColumn;
		private Column callCountColumn2;
		private Column descendantsColumn;
		private Column startTimeColumn;
		private Column endTimeColumn;
		private Column callTimeColumn;
		private Column maxTimeColumn;
		private Column cpuColumn;
		private Column averageColumn;
		private Column stdDevColumn;
		private Column inclusiveColumn;
		private Column exceptionColumn;
		private Column threadNameColumn;
		private Column processColumn;
		private Column ruleColumn;
		private System.Windows.Forms.MenuItem legacyMenuItem;
		private ObjectRowBinding functionRowBinding;
		private ObjectRowBinding callTreeRowBinding;
		private Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser.MinMaxBrowserForDurations durationBrowser;
		private Pelreza.SpeedTracePro.TraceAnalyzer.GroupingManager groupingManager;
		private float lastZoom;
		private System.Drawing.Font cachedBoldFont;
		private DlgApplyFilter applyFilterDialog;
		private int expandedCount;

		/// <summary>
		/// Created up front, so code that reads the current search state never sees null.
		/// </summary>
		private Pelreza.SpeedTrace.TraceProcessing.Common.SearchEventArgs currentSearch = new Pelreza.SpeedTrace.TraceProcessing.Common.SearchEventArgs();
		private readonly ArrayList bookmarks = new ArrayList();
		private Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer nodeComparer = new Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer();
		/// <summary>
		/// Starts at 1.0, the neutral scale factor.
		/// </summary>
		private double scale = 1.0;

		/// <summary>
		/// Edited comment text for each node, written by OnSetCellValue. Keys are matched with
		/// CallTreeNode's own equality, and a second edit of the same node replaces the first
		/// entry.
		/// </summary>
		readonly Dictionary<CallTreeNode, string> nodeComments = new Dictionary<CallTreeNode, string>();

		readonly Dictionary<string, bool> columnActiveStates = new Dictionary<string, bool>();

		private readonly BufferCallStackSelectedNodes<CallTreeNode> selectedNodesBuffer = new BufferCallStackSelectedNodes<CallTreeNode>();

		private readonly Dictionary<string, CallTreeNode> nodesByName = new Dictionary<string, CallTreeNode>();

		private ProgressIndicatorSupport progressSupport = new ProgressIndicatorSupport();

		/// <summary>
		/// Starts as an empty placeholder node instead of null, so reading it before any row is
		/// selected gives an empty node rather than a null reference.
		/// </summary>
		private CallTreeNode selectedNode = new CallTreeNode();

		/// <summary>
		/// Readonly, so this field always refers to the same node object for the lifetime of the
		/// view; only the node's contents can change.
		/// </summary>
		private readonly CallTreeNode rootNode = new CallTreeNode();

		#region Constructors/Destructors
        public FunctionView() 
            : base()
        {
            // Has to run before the rest of the constructor: treeView, the columns, the menus and
            // callstackFilter have no field initializers, so until then they are null and every
            // line below would throw.
            InitializeComponent();
            treeView.EnableIndentIndication = false;

            // Layout can fire many times over the control's lifetime, so
            // ApplyInitialSplitterLayout runs on each layout pass, not just once.
            this.Layout += new LayoutEventHandler(ApplyInitialSplitterLayout);

            // Keeps the first panel at least 20 pixels wide, so the splitter cannot squeeze it
            // shut.
            mainSplitContainer.Panel1MinSize = 20;

            prefixColumn.PrefixColumn = true;
            callstackFilter.HasHierachy = false;

            treeView.CellDoubleClick += new EventHandler(ShowCallerCalleeForSelection);
            // The call-count and function-name columns are identified here by their Name strings,
            // so renaming either column also changes which columns are highlighted.
            treeView.HighlightColumns.Add(callCountColumn2.Name);
            treeView.HighlightColumns.Add(functionNameColumn.Name);
            // The tree does not keep its own item lists. It calls these handlers to get each row's
            // binding, the children of each node and the data for each cell, and sends cell edits
            // back through SetCellValue.
            treeView.GetBinding += new GetBindingHandler(this.OnGetRowBinding);
            treeView.GetChildren += new GetChildrenHandler(this.OnGetChildren);
            treeView.SetCellValue += new SetCellValueHandler(this.OnSetCellValue);
            treeView.GetCellData += new GetCellDataHandler(this.OnGetCellData);
            treeView.ToolTipComponent = new System.Windows.Forms.ToolTip();
            treeView.SortColumnChanged += new EventHandler(this.OnSortColumnChanged);
            // A change of selection runs OnRefreshTick, so changing rows causes the same refresh
            // as that handler.
            treeView.SelectionChanged += new EventHandler(OnRefreshTick);
            // With the root row hidden, the root's children show as the top-level rows.
            treeView.ShowRootRow = false;
            treeView.ColumnCustomizeFormTitle = StringPool.GetString(107736);

            // The column header's reset-to-defaults menu entry is handled by
            // OnLoadHeaderSettingsClicked.
            treeView.ContextMenuResetToDefaultsClick += OnLoadHeaderSettingsClicked;

            // Extended mode lets the user select several rows at once with Shift and Ctrl clicks.
            treeView.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.Extended;

            // Restricts docking to the document area, so the window cannot be docked as a side
            // tool panel.
            DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;

            this.SizeChanged += new EventHandler(OnLayoutResized);
            this.Closing += new System.ComponentModel.CancelEventHandler(OnClosingNoOp);

            // Both items start out disabled.
            findNextMenuItem.Enabled = false;
            disabledMenuItem.Enabled = false;

            callstackFilter.CollapseExpand += new EventHandler(OnSplitterCollapseToggled);
            callstackFilter.ShowHelpClick += new EventHandler(OnFilterHelpClicked);
            // A change of function in the filter panel starts a search through SearchFromText.
            callstackFilter.FunctionChanged += new EventHandler(SearchFromText);
            callstackFilter.ApplyClick += new EventHandler(OnRefreshRequested);
            callstackFilter.setColumCustomizeTitle(StringPool.GetString(107803));

            // Whether the level menu item can be used depends on MainClass.GetTrace at the moment
            // the view is built; this line does not update it later.
            levelMenuItem.Enabled = MainClass.GetTrace;

            // The main toolbar is drawn by the custom MySR renderer instead of the default
            // renderer.
            mainToolStrip.Renderer = new MySR();
            Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ProtectedMethod.MakeTransparent(Color.White);
        }
		#endregion Constructors/Destructors

		/// <summary>
		/// Static, so all FunctionView instances share one value.
		/// </summary>
		private static bool autoRefresh = true;

		/// <summary>
		/// The explicit add and remove accessors only combine or remove handlers on
		/// viewPopupHandler; raising the event means invoking that field, which is null when there
		/// are no subscribers.
		/// </summary>
		public event EventHandler ViewPopup
		{
			add { viewPopupHandler += value; }
			remove { viewPopupHandler -= value; }
		}

		public event ProgressDelegate LoadProgress
		{
			add { progressHandler += value; }
			remove { progressHandler -= value; }
		}

		public event WasCanceledDelegate WasCanceled
		{
			add { cancelCheck += value; }
			remove { cancelCheck -= value; }
		}

		/// <summary>
		/// Not cached: each read returns the current value of the shared static on
		/// TraceProfilersInfo.InfoMain.
		/// </summary>
		private long ourClockSpeed
		{
			get 
            { 
              return Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.ourClockSpeedLong;
            }
		}

		/// <summary>
		/// components is released only on an explicit dispose (disposing true). The base class is
		/// disposed on both paths.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// The check is for exactly Ctrl+F; with another modifier added, for example
			// Ctrl+Shift+F, keyData is a different value and search is not opened.
			if (keyData == (Keys.F | Keys.Control))
			{
				// Null sender and arguments are passed because the search handler is called
				// directly, not through a control event.
				OnShowSearchClick(null, null);
			}
			// The key is still passed to the base class, so its return value decides whether the
			// key counts as handled.
			return base.ProcessCmdKey(ref msg, keyData);
		}

        /// <summary>
        /// Handles the SetCellValue event of the tree.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infralution.Controls.VirtualTree.SetCellValueEventArgs"/> instance containing the event data.</param>
        private void OnSetCellValue(object sender, SetCellValueEventArgs e)
        {
            // Only the user comment column can be edited through this handler; edits in any other
            // column are dropped.
            if (e.Column != commentColumn)
            {
                return;
            }

            // Rows whose item is not a CallTreeNode are ignored, so only node rows can get a
            // comment.
            CallTreeNode node = e.Row.Item as CallTreeNode;
            if (node == null)
            {
                return;
            }
            // The new value is kept as text; entering 42, for example, stores the string "42".
            string newUserComment = e.NewValue.ToString();
            // The indexer adds a new entry or replaces the old one, so each node has at most one
            // cached comment.
            nodeComments[node] = newUserComment; // update cache

            // The node also gets the comment, so anything reading node.UserComment sees the same
            // text as the cache.
            node.UserComment = newUserComment;

            // Makes the tree fetch its cell data again, so the edited row shows the new comment.
            treeView.UpdateRowData();
        }
	}
}
