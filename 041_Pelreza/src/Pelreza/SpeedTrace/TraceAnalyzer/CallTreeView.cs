/*
 * Builds a dockable document window that shows trace call data in a virtual tree control. The
 * constructor runs the designer setup, paints the root row binding gray, and then hooks the tree's
 * pull-style callbacks (binding, children, cell data and cell edits) so rows and values come from
 * handlers rather than a bound data source. It also routes layout, resize, closing, selection,
 * sort, paint and expand-progress events, plus the profileState panel's requests, to handler
 * methods. Listeners to the public LoadProgress event are kept in the private loadCompleted
 * delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls.VirtualTree;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallTreeView : DockContent, ITraceView, IContextMenuHandler
    {
        private bool showInclusiveTimes;
        private bool showSelfTimes;
        /// <summary>
        /// A float field, so it starts at 0 until assigned.
        /// </summary>
        private float cachedZoom;
        private CallTreeModel callTreeModel;
        /// <summary>
        /// Nullable so it can hold a third, unset value besides true and false; it starts as null.
        /// </summary>
        private bool? expandAllState;
        private int maxDepth;
        private Font boldFont;
        private AnalysisSession analysisSession;
        private NodeList<CallNode2> filteredNodes;
        private string currentPath;
        private CallNode2 currentNode;
        private TraceData traceData;
        private CellWidgetFactory callTree;
        private Column nameColumn;
        private Column inclusiveTimeColumn;
        private Column exclusiveTimeColumn;
        private Column callCountColumn2;
        private Column percentColumn;
        private Column moduleColumn;
        private Column averageTimeColumn;
        private Column minTimeColumn;
        private Column endTimeColumn;
        private Column depthColumn;
        private Column callerColumn;
        private Column calleeColumn;
        private Column fileColumn;
        private Column lineColumn2;
        private Column averageTimeColumn2;
        private Column grossTimeColumn;
        private Column minTimeColumn2;
        private ToolStripMenuItem expandMenuItem;
        private ToolStripMenuItem collapseMenuItem;
        private ToolStripMenuItem expandAllMenuItem2;
        private ToolStripMenuItem collapseAllMenuItem;
        private ToolStripMenuItem copyMenuItem;
        private ToolStripMenuItem exportMenuItem2;
        private bool isDetailsVisible;
        private ToolStripMenuItem editMenuItem;
        private FilterState profileState;
        private ToolStripMenuItem filterMenuItem2;
        private ToolStripMenuItem copyMenuItem2;
        private ToolStripMenuItem sortAscendingMenuItem;
        private ToolStripMenuItem expandMenuItem2;
        private Column selfTimeColumn;
        private Column selfPercentColumn;
        private Column editableColumn;
        private Column childCountColumn;
        private Column parentCountColumn;
        private Column lineColumn;
        private Column memoryColumn;
        private Column allocationColumn;
        private Column exceptionColumn;
        private Column statusColumn;
        private Column idColumn;
        private Column lastCallColumn;
        private Column firstCallColumn;
        private Column graphicsColumnB;
        private Column frameColumn;
        private Column uniqueCountColumn;
        private Column gcTimeColumn;
        private Column jitTimeColumn;
        private Column callCountColumn;
        private Column networkTimeColumn;
        private Column lockColumn;
        private Column gcColumn;
        private Column cpuColumn;
        private Column memoryColumn2;
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip nodeContextMenu;
        private ContextMenuStrip columnContextMenu;
        private ToolStripMenuItem contextCopyMenuItem;
        private ToolStripMenuItem contextExpandMenuItem;
        private ToolStripMenuItem contextCollapseMenuItem;
        private ToolStripMenuItem contextFindMenuItem;
        private ToolStripMenuItem contextGoToMenuItem;
        private ToolStripMenuItem contextShowMenuItem;
        private ToolStripMenuItem collapseMenuItem2;
        private ToolStripMenuItem contextFilterMenuItem;
        private ToolStripMenuItem contextSortMenuItem;
        private ToolStripMenuItem contextResetMenuItem;
        private ToolStripMenuItem contextPropertiesMenuItem;
        private ToolStripMenuItem toolbarRefreshMenuItem;
        private ToolStripMenuItem expandAllMenuItem;
        private ToolStripMenuItem toolbarPrintMenuItem;
        private ToolStripMenuItem showSummaryMenuItem;
        private ToolStripMenuItem toolbarZoomInMenuItem;
        private ToolStripMenuItem refreshMenuItem;
        private ToolStripMenuItem filterMenuItem;
        private ToolStripMenuItem expandChildrenMenuItem;
        private ToolStripMenuItem toolbarSearchMenuItem;
        private ToolStripMenuItem toolbarColumnsMenuItem;
        private ToolStripMenuItem toolbarExpandMenuItem;
        private ToolStripMenuItem toolbarCollapseMenuItem;
        private ToolStripMenuItem locateMenuItem;
        private ToolStripMenuItem toolbarCopyMenuItem;
        private Label statusLabel;
        private ToolStripMenuItem backMenuItem;
        private ToolStripMenuItem aboutMenuItem;
        private MenuStrip mainMenu;
        private ToolStripMenuItem editMenuItem2;
        private ToolStripMenuItem deleteMenuItem;
        private ObjectRowBinding groupRowBinding;
        private ObjectRowBinding childRowBinding;
        private ToolStripMenuItem showTooltipMenuItem;
        private ToolStripMenuItem showIconsMenuItem;
        private ToolStripMenuItem cutMenuItem;
        private ToolStripMenuItem ungroupMenuItem;
        private ToolStripMenuItem refreshMenuItem2;
        private ToolStripMenuItem reloadMenuItem;
        private ToolStripMenuItem printMenuItem;
        private ToolStripMenuItem printPreviewMenuItem;
        private ToolStripMenuItem pageSetupMenuItem;
        private ToolStripMenuItem closeMenuItem;
        private ToolStripMenuItem exportMenuItem;
        private ToolStripMenuItem saveAsMenuItem;
        private ToolStripMenuItem openMenuItem;
        private ToolStripMenuItem newMenuItem;
        private SplitContainer splitContainer;
        private ToolStripMenuItem themeMenuItem;
        private ToolStripButton expandButton;
        private ToolStripButton collapseButton;
        private ToolStripButton zoomInButton;
        private ToolStripButton zoomOutButton;
        private ToolStripButton refreshButton;
        private ToolStripButton exportButton;
        private ToolStripButton copyButton;
        private ToolStripButton filterButton;
        private ToolStripButton expandButton2;
        private ToolStripButton backButton;
        private ToolStripButton nextButton;
        private ToolStripButton clearButton;
        private ToolStripButton pageSetupButton;
        private ToolStripButton helpButton;
        private ToolStripButton settingsButton;
        private ToolStripButton columnsButton;
        private ToolStripButton tooltipButton;
        private ToolStripButton iconButton;
        private ToolStripButton detailsButton;
        private ToolStripButton pinButton;
        private ToolStripDropDownButton viewDropDownButton;
        private ToolStripSeparator toolbarSeparator1;
        private ToolStripSeparator toolbarSeparator2;
        private ToolStripSeparator toolbarSeparator3;
        private ToolStripSeparator toolbarSeparator4;
        private ToolStripSeparator toolbarSeparator5;
        private ToolStripSeparator toolbarSeparator6;
        private ToolStripSeparator toolbarSeparator7;
        private ToolStripMenuItem exitMenuItem;
        private ToolStripSeparator menuSeparator1;
        private ToolStripSeparator menuSeparator2;
        private ToolStripSeparator menuSeparator3;
        private ToolStripSeparator menuSeparator4;
        private ToolStripSeparator menuSeparator5;
        private ToolStripSeparator menuSeparator6;
        private ToolStripSeparator menuSeparator7;
        private ToolStripSeparator menuSeparator8;
        private ToolStripSeparator menuSeparator9;
        private ToolStrip toolStrip;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator8;
        private ToolTip tooltip;
        private ToolStripMenuItem cancelMenuItem;
        private ToolStripMenuItem okMenuItem;
        private ToolStripMenuItem applyMenuItem;
        private ToolStripContainer toolStripContainer;
        private NumericUpDown depthSpinner;
        private ToolStripMenuItem maxDepthMenuItem;
        /// <summary>
        /// Backing delegate for the LoadProgress event; it is null until a listener is added.
        /// </summary>
        private LoadProgressHandler loadCompleted;
        private WasCanceledHandler cancelCheck;
        private EventHandler dataChangedHandler;
        private int expandCount;
        private string statusText;
        private SelectionDialog filterState;
        /// <summary>
        /// The readonly container fields below are created once per view and never replaced, so
        /// code may clear or refill them but cannot swap them out.
        /// </summary>
        private readonly TypedNavigationHistory<CallNode2> expandedNodes = new TypedNavigationHistory<CallNode2>();
        /// <summary>
        /// Keyed by string, so each key maps to at most one node; adding a duplicate key with Add
        /// throws, while the indexer overwrites.
        /// </summary>
        private readonly Dictionary<string, CallNode2> nodesByName = new Dictionary<string, CallNode2>();
        private readonly Dictionary<CallNode2, string> editedValues = new Dictionary<CallNode2, string>();
        private readonly Dictionary<string, bool> visibilityByName = new Dictionary<string, bool>();
        private SearchCriteria currentSource = new SearchCriteria();
        private List<CallNode2> allNodes = new List<CallNode2>();
        private NodeComparer nodeFilter = new NodeComparer();
        private double unitMultiplier = 0.001;
        /// <summary>
        /// Non-generic Stack, so it stores items as object and they must be cast back when popped.
        /// </summary>
        private readonly Stack navigationStack = new Stack();
        private readonly ObjectRowBinding rootRowBinding = new ObjectRowBinding();
        /// <summary>
        /// Both nodes are allocated at construction and, being readonly, the fields keep pointing
        /// at the same instances for the life of the view.
        /// </summary>
        private readonly CallNode2 hoveredNode = new CallNode2();
        private readonly CallNode2 focusedNode = new CallNode2();

        /// <summary>
        /// Static, so one flag is shared by every CallTreeView instance in the process rather than
        /// kept per window; it starts true.
        /// </summary>
        private static bool initialLayoutPending = true;

        public CallTreeView()
        {
            // Runs first because every statement below dereferences fields such as callTree,
            // groupRowBinding, splitContainer and profileState, which this constructor never
            // assigns itself.
            InitializeComponent();
            // The root binding's name is looked up from the string table by numeric id instead of
            // a literal.
            rootRowBinding.Name = StringTable.ReadString(42433);
            // Sets the plain, even and odd styles to the same gray, so rows using this binding
            // show no alternating colour.
            rootRowBinding.Style.BackColor = Color.LightGray;
            rootRowBinding.EvenStyle.BackColor = Color.LightGray;
            rootRowBinding.OddStyle.BackColor = Color.LightGray;
            // Copies the group row height, so root rows line up with group rows at whatever height
            // the designer gave them.
            rootRowBinding.Height = groupRowBinding.Height;
            // Applies the same three gray styles to the row binding reached through CellBindings
            // as well, matching the styles set on rootRowBinding itself just above.
            rootRowBinding.CellBindings.RowBinding.Style.BackColor = Color.LightGray;
            rootRowBinding.CellBindings.RowBinding.EvenStyle.BackColor = Color.LightGray;
            rootRowBinding.CellBindings.RowBinding.OddStyle.BackColor = Color.LightGray;
            // Every layout pass of the window calls ApplySplitterLayout.
            this.Layout += new LayoutEventHandler(ApplySplitterLayout);
            // Stops the first split panel from being dragged below 20 pixels.
            splitContainer.Panel1MinSize = 20;
            profileState.IsEnabled = true;
            callTree.ShowRootRow = false;
            callTree.SelectionMode = MainForm.RowSelectionMode;
            // With no data source, the tree gets its bindings, child rows and cell values through
            // the handlers wired next.
            callTree.DataSource = null;
            // GetBinding picks the row binding for each item, GetChildren supplies the child
            // items, and GetCellData fills each cell, so these three together decide what every
            // visible row shows.
            callTree.GetBinding += new GetBindingHandler(HandleGetRowBinding);
            callTree.GetChildren += new GetChildrenHandler(OnGetChildren);
            callTree.GetCellData += new GetCellDataHandler(FillCellData);
            // Edits made in a cell are passed to HandleSetCellValue.
            callTree.SetCellValue += new SetCellValueHandler(HandleSetCellValue);
            callTree.SelectionChanged += new EventHandler(HandleSelectionChanged);
            callTree.SortColumnChanged += new EventHandler(HandleSortColumnChanged);
            callTree.ColumnCustomizeFormTitle = StringTable.ReadString(82095);
            // Any change to the tree's column layout calls SaveLayoutConfig.
            callTree.LayoutChanged += new EventHandler(SaveLayoutConfig);
            callTree.Paint += new PaintEventHandler(HandlePaintEvent);
            callTree.EnableIndentIndication = true;
            // Allows the window to dock only in the document area.
            base.DockAreas = DockAreas.Document;
            // A resize of the window calls HandleResize.
            this.SizeChanged += new EventHandler(HandleResize);
            // The Closing handler gets CancelEventArgs, so HandleContextMenuOpening is able to
            // cancel the close by setting Cancel.
            this.Closing += new System.ComponentModel.CancelEventHandler(HandleContextMenuOpening);
            // Both menu items start disabled; nothing in this constructor turns them back on.
            refreshMenuItem.Enabled = false;
            filterMenuItem.Enabled = false;
            // Changing the depth spinner's value calls ApplyRowHeightChange.
            depthSpinner.ValueChanged += new EventHandler(ApplyRowHeightChange);
            // Progress reports from the tree's expand operations go to IsRowVisibleAt.
            callTree.ExpandProgress += new Row.ExpandProgressHandler(IsRowVisibleAt);
            // The profileState panel's summary, reload, open-source-file and node-selected
            // requests are each routed to their own handler here.
            profileState.SummaryToggled += new EventHandler(HandleSummaryToggled);
            profileState.ReloadRequested += new EventHandler(HandleReloadRequested);
            profileState.OpenSourceFileRequested += new EventHandler(HandleOpenSourceFile);
            profileState.NodeSelected += new EventHandler(HandleNodeSelected);
            // The panel caption is another string-table entry read by numeric id.
            profileState.SetCaption(StringTable.ReadString(82164));
            callTree.EnableIndentIndication = true;
            callTree.HighlightSelection = true;
            // The tool strip is drawn with a ChartSetup renderer instead of the default one.
            toolStrip.Renderer = new ChartSetup();
            // Showing the header bar is wrapped so that any exception it throws is swallowed and
            // the constructor still finishes; in that case the header bar keeps its previous
            // visibility.
            try
            {
                callTree.HeaderBar.Visible = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The custom accessors add and remove handlers on the private loadCompleted field, so code
        /// in this class can invoke that field directly while outside code can only subscribe and
        /// unsubscribe.
        /// </summary>
        public event LoadProgressHandler LoadProgress
        {
            add { loadCompleted += value; }
            remove { loadCompleted -= value; }
        }
    }
}
