/*
 * Defines a dockable document window that shows a profiling call tree in a virtual tree control,
 * alongside a call-stack filter panel, menus and a toolbar. The constructor leaves the tree's
 * DataSource empty and instead registers handlers for bindings, children, cell data and cell
 * edits, so the tree asks this class for rows as it draws them. It also subscribes to the tree's
 * selection, sort, paint and expand-progress events, the filter panel's events, the depth spinner
 * and the window's own layout, resize and closing events. The fields below hold the state those
 * handlers share: search text and matches, the selected node and depth, lookup tables between
 * nodes and names, and a navigation stack. InitializeComponent has to run before any of this
 * wiring, because it creates the controls being configured.
 */
using Pelreza.RuntimeAnalyzer.Search;
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    #region Using Directives

    using CustomToolStripRendererControls;
    using Infralution.Controls.VirtualTree;
    using Localization;
    using Migration;
    using Pelreza.Controls;
    using Pelreza.SpeedTrace.TraceProcessing;
    using Pelreza.SpeedTrace.TraceProcessing.Common;
    using Pelreza.SpeedTrace.TraceProcessing.Profiling;
    using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
    using Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;

    #endregion

    public partial class CallTreeView : DockContent, IAnalysisView, ISearchCaller
    {
        #region Fields     

        private bool isDirty;
        private bool isFiltering;
        private float cachedZoom;
        private MinMaxBrowserForDurations durationBrowser;
        /// <summary>
        /// Nullable, so besides ascending and descending it can hold no value at all.
        /// </summary>
        private bool? sortAscending;
        /// <summary>
        /// Paired with depthSpinner, whose ValueChanged handler is registered in the constructor.
        /// </summary>
        private int selectedDepth;
        private Font boldFont;
        private SearchWindow callTreeState;
        /// <summary>
        /// Kept as a field so a stepwise walk over call-tree nodes can resume between calls instead
        /// of restarting.
        /// </summary>
        private Enumerator<CallTreeNode> nodeEnumerator;
        private string searchText;
        private CallTreeNode selectedNode;
        private AnalyzedData analysisData;
        private CallstackVirtualTree callstackTree;
        private Column nameColumn;
        private Column selfTimeColumn;
        private Column methodColumn;
        private Column callCountColumn;
        private Column selfPercentColumn;
        private Column moduleColumn;
        private Column threadColumn;
        private Column inclusiveTimeColumn;
        private Column fileColumn;
        private Column exclusiveTimeColumn;
        private Column callerColumn;
        private Column endTimeColumn;
        private Column averageTimeColumn;
        private Column autoSizeColumn;
        private Column maxTimeColumn;
        private Column depthColumn;
        private Column tagColumn;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeMenuItem;
        private bool isSearchVisible;
        private System.Windows.Forms.ToolStripMenuItem filterMenuItem;
        private TAControlLibrary.FilterControls.CallstackFilter callstackFilter;
        private System.Windows.Forms.ToolStripMenuItem expandMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collapseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem expandAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collapseAllMenuItem;
        private Column hitCountColumn;
        private Column sampleColumn;
        private Column durationColumn;
        private Column childCountColumn2;
        private Column childTimeColumn;
        private Column inclusiveColumn;
        private Column childCountColumn;
        private Column rulesColumn;
        private Column endOffsetColumn;
        private Column ratioColumn;
        private Column indexColumn;
        private Column idColumn;
        private Column levelColumn;
        private Column parentColumn;
        private Column callCountColumn2;
        private Column moduleNameColumn;
        private Column fileNameColumn;
        private Column lineNumberColumn;
        private Column averageTimeColumn2;
        private Column simulatedColumn;
        private Column differenceColumn;
        private Column barGraphColumn;
        private Column graphicsColumn;
        private Column notesColumn;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip treeContextMenu;
        private System.Windows.Forms.ContextMenuStrip columnContextMenu;
        private System.Windows.Forms.ToolStripMenuItem resetColumnsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHiddenMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toggleIndentMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ungroupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem highlightMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findNextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findPreviousMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backMenuItem;
        private System.Windows.Forms.ToolStripMenuItem forwardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomInMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomOutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetZoomMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deselectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refreshMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reloadMenuItem;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ToolStripMenuItem showTreeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showListMenuItem;
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem viewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsMenuItem;
        private ObjectRowBinding headerRowBinding;
        private ObjectRowBinding rowBinding;
        private System.Windows.Forms.ToolStripMenuItem nodeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem advancedFilterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lockMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unlockMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllMenuItem;
        private System.Windows.Forms.SplitContainer mainSplitContainer;
        private System.Windows.Forms.ToolStripMenuItem windowMenuItem;
        private System.Windows.Forms.ToolStripButton openButton;
        private System.Windows.Forms.ToolStripButton saveButton;
        private System.Windows.Forms.ToolStripButton newButton;
        private System.Windows.Forms.ToolStripButton printButton;
        private System.Windows.Forms.ToolStripButton cutButton;
        private System.Windows.Forms.ToolStripButton mergeThreadsButton;
        private System.Windows.Forms.ToolStripButton undoButton;
        private System.Windows.Forms.ToolStripButton redoButton;
        private System.Windows.Forms.ToolStripButton zoomInButton;
        private System.Windows.Forms.ToolStripButton zoomOutButton;
        private System.Windows.Forms.ToolStripButton searchButton;
        private System.Windows.Forms.ToolStripButton filterButton;
        private System.Windows.Forms.ToolStripButton groupButton;
        private System.Windows.Forms.ToolStripButton sortButton;
        private System.Windows.Forms.ToolStripButton expandButton;
        private System.Windows.Forms.ToolStripButton collapseButton;
        private System.Windows.Forms.ToolStripButton refreshButton;
        private System.Windows.Forms.ToolStripButton helpButton;
        private System.Windows.Forms.ToolStripButton exportButton;
        private System.Windows.Forms.ToolStripButton settingsButton;
        private System.Windows.Forms.ToolStripDropDownButton dropDownButton;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator7;
        private System.Windows.Forms.ToolStripMenuItem recentFilesMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator8;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator9;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator10;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator11;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator12;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator13;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator14;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator15;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator16;
        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator17;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator18;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator19;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator20;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator21;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator22;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator23;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator24;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem pinMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unpinMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pinAllMenuItem;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.NumericUpDown depthSpinner;
        private System.Windows.Forms.ToolStripMenuItem nodeDepthMenuItem;

        /// <summary>
        /// Backing delegate for the LoadProgress event. It stays null until a subscriber is added,
        /// so any code that raises it has to check for null first.
        /// </summary>
        private ProgressDelegate loadProgressHandler;
        private WasCanceledDelegate wasCanceledHandler;
        private EventHandler selectionChangedHandler;
        private int rowCount;
        private string lastFilterText;
        private DlgApplyFilter applyFilterDialog;
        /// <summary>
        /// Created once per window and never replaced, since the field is readonly.
        /// </summary>
        readonly BufferCallStackSelectedNodes<CallTreeNode> selectedNodesBuffer = new BufferCallStackSelectedNodes<CallTreeNode>();
        /// <summary>
        /// Looks up a node by its name. A Dictionary holds one value per key, so each name maps to
        /// at most one node, and calling Add with an existing name throws.
        /// </summary>
        readonly Dictionary<string, CallTreeNode> nodesByName = new Dictionary<string, CallTreeNode>();
        /// <summary>
        /// Reverse lookup from node to name. Whenever an entry is added to or removed from the
        /// name-to-node table, this one needs the same change, or the two will disagree.
        /// </summary>
        readonly Dictionary<CallTreeNode, string> namesByNode = new Dictionary<CallTreeNode,string>();
        /// <summary>
        /// Visibility flag per name, keyed by the same kind of string as the name-to-node table.
        /// </summary>
        readonly Dictionary<string, bool> visibilityByName = new Dictionary<string, bool>();
        /// <summary>
        /// One event-args instance created with the window and reused, rather than allocated per
        /// search.
        /// </summary>
        Pelreza.SpeedTrace.TraceProcessing.Common.SearchEventArgs searchEventArgs = new Pelreza.SpeedTrace.TraceProcessing.Common.SearchEventArgs();
        /// <summary>
        /// Initialised here, so it is empty but never null before the first search fills it.
        /// </summary>
        private System.Collections.Generic.List<CallTreeNode> matchingNodes = new List<CallTreeNode>();
        Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer nodeComparer = new Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer();
        /// <summary>
        /// Per-instance value that starts at 0.001 for every new window.
        /// </summary>
        double minimumDuration = 0.001;
        /// <summary>
        /// Non-generic Stack, so entries come back as object and must be cast when popped. It is
        /// last-in-first-out, so the most recently pushed entry returns first.
        /// </summary>
        private readonly Stack navigationStack = new Stack();
        /// <summary>
        /// Row binding styled in the constructor; it exists before InitializeComponent runs, but
        /// its height is only copied from the header binding afterwards.
        /// </summary>
        readonly ObjectRowBinding rowBindingTemplate = new ObjectRowBinding();
        /// <summary>
        /// Readonly fixes only the reference, not the object's contents. The two sentinel nodes are
        /// separate instances, so comparing references can tell them apart.
        /// </summary>
        private readonly CallTreeNode emptyNode = new CallTreeNode();
        private readonly CallTreeNode placeholderNode = new CallTreeNode();
        #endregion

        #region Constructor

        /// <summary>
        /// Wires the tree and filter controls to this window's handlers. The order of steps
        /// matters, because most lines use controls that InitializeComponent creates.
        /// </summary>
        public CallTreeView()
        {
            // Creates headerRowBinding, callstackTree, callstackFilter and the menus and buttons.
            // Each later line that uses one of them would throw NullReferenceException if this ran
            // later.
            this.InitializeComponent();

            // nameof produces the literal text "rowBindingTemplate", so the name keeps matching
            // the field if the field is renamed.
            this.rowBindingTemplate.Name = nameof(this.rowBindingTemplate);
            // The base, even and odd styles all get the same gray, so alternating rows drawn with
            // this binding show no banding.
            this.rowBindingTemplate.Style.BackColor = Color.LightGray;
            this.rowBindingTemplate.EvenStyle.BackColor = Color.LightGray;
            this.rowBindingTemplate.OddStyle.BackColor = Color.LightGray;
            // The height is copied once, here; a later change to the header row's height does not
            // carry over to this template.
            this.rowBindingTemplate.Height = this.headerRowBinding.Height;
            // Repeats the gray on the binding reached through CellBindings.RowBinding, so that
            // binding's styles match the template's.
            this.rowBindingTemplate.CellBindings.RowBinding.Style.BackColor = Color.LightGray;
            this.rowBindingTemplate.CellBindings.RowBinding.EvenStyle.BackColor = Color.LightGray;
            this.rowBindingTemplate.CellBindings.RowBinding.OddStyle.BackColor = Color.LightGray;

            Layout += this.TACallTreeView_Layout;
            // Panel1 of the split container cannot be dragged below 20 pixels.
            this.mainSplitContainer.Panel1MinSize = 20;
            this.callstackFilter.HasHierachy = true;

            // Virtual CallStack Tree
            callstackTree.ShowRootRow = false;
            // Selection mode comes from a static member of FormMain, so every call tree window
            // uses the same setting.
            callstackTree.SelectionMode = FormMain.SelectionMode;
            // With no data source, the tree gets every row and cell only through the handlers
            // registered below.
            callstackTree.DataSource = null;
            // Called for each row the tree draws, to choose how that row is bound and styled.
            callstackTree.GetBinding += new GetBindingHandler(this.oCallstackTree_GetBinding);
            // Called when a row needs its children, for example on expand, so subtrees are
            // supplied only on demand.
            callstackTree.GetChildren += new GetChildrenHandler(this.OnGetChildren);
            callstackTree.GetCellData += new GetCellDataHandler(this.oCallstackTree_GetCellData);
            // Edits made in the tree come back through this handler, not through a bound data
            // source.
            callstackTree.SetCellValue += new SetCellValueHandler(this.oCallstackTree_SetCellValue);
            callstackTree.SelectionChanged += this.oCallstackTree_SelectionChanged;
            callstackTree.SortColumnChanged += this.oCallstackTree_SortColumnChanged;
            // The text from GetControlText is prefixed with "SpeedTrace " to form the title of the
            // column-customize form.
            this.callstackTree.ColumnCustomizeFormTitle = "SpeedTrace " + this.GetControlText();
            this.callstackTree.ContextMenuResetToDefaultsClick += new EventHandler(this.oTACallstackTree_ContextMenu_Reset);
            // This Paint handler runs in addition to the tree's own drawing.
            callstackTree.Paint += new PaintEventHandler(this.OTASystemControlCallstackTree_Paint);
            callstackTree.EnableIndentIndication = true;

            // The window can dock only into the document area, not into side panels.
            this.DockAreas = DockAreas.Document;
            this.SizeChanged += this.TACallTreeView_SizeChanged;
            this.Closing += this.CallTreeView_Closing;

            // Back and forward start disabled because nothing has been visited yet.
            this.backMenuItem.Enabled = false;
            this.forwardMenuItem.Enabled = false;

            depthSpinner.ValueChanged += new System.EventHandler(this.nudTimeBusyMachines_ValueChanged);

            // The fully qualified delegate type is needed here; the handler receives progress
            // while the tree expands rows.
            callstackTree.ExpandProgress += new Infralution.Controls.VirtualTree.Row.ExpandProgressHandler(oTASystemControlCallstackTree_ExpandProgress);

            // These four handlers connect the filter panel to the tree. Apply, function change,
            // collapse/expand and help each arrive as separate events.
            this.callstackFilter.CollapseExpand += new System.EventHandler(this.ctlCallStackFilter1_CollapseExpand);
            this.callstackFilter.ShowHelpClick += new System.EventHandler(this.cCallStackFilter1_ShowHelpClick);
            this.callstackFilter.FunctionChanged += new System.EventHandler(this.cCallStackFilter1_FunctionChanged);
            this.callstackFilter.ApplyClick += new System.EventHandler(this.cCallStackFilter1_ApplyClick);
            // Title for the filter panel's own column-customize form.
            this.callstackFilter.setColumCustomizeTitle("Call Tree Filter");

            this.callstackTree.EnableIndentIndication = true;
            // Setting EnableIndentIndication allows indent guides; ShowIndentIndication actually
            // turns them on.
            this.callstackTree.ShowIndentIndication = true;

            // Replaces the toolbar's default renderer, which changes how the toolbar is drawn.
            this.mainToolStrip.Renderer = new MySR();

            // Any exception thrown while showing ToolStripFunctionShift is caught and discarded.
            // The constructor then finishes normally, and the item simply stays in whatever state
            // it was in.
            try
            {
                callstackTree.ToolStripFunctionShift.Visible = true;                
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Static, so one value is shared by every instance of this window and starts out true.
        /// </summary>
        private static bool isInitialized = true;

        /// <summary>
        /// Custom accessors store subscribers in loadProgressHandler. Adding combines delegates, so
        /// the same handler added twice is called twice. Removing takes off the last matching entry
        /// and does nothing if the handler is absent.
        /// </summary>
        public event ProgressDelegate LoadProgress
        {
            add
            {
                loadProgressHandler += value;
            }
            remove
            {
                loadProgressHandler -= value;
            }
        }

        #endregion
    }
}
