/*
 * Sets up a dockable document window that shows trace data in a tree control and keeps the view
 * state that control needs. The constructor builds the designer controls first and then configures
 * the tree. It loads shared icons from embedded resources, applies an initial unit setting, and
 * connects tree, filter-list and progress events to handler methods of this class. Rows, bindings
 * and cell values are then requested from those handlers as the tree needs them. The two public
 * events store their subscribers in private delegate fields, so the class can invoke them directly
 * to report load progress and poll for cancellation.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

#endregion

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    [Guid("3BC6A4D1-45C9-463B-A5DE-2A9022678AB2")]
    public partial class TraceView : DockContent, ITraceView, IContextMenuHandler
    {
        #region Declaration

        private string tabTitle;
        private DataTable dataTable;
        private TraceNode currentItem;
        private TraceData currentSource;
        private TraceNode lastFoundItem;
        private bool isLoading;
        private NodeList<TraceNode> itemCache;
        private AnalysisSession commentDialog;
        /// <summary>
        /// Holds the image the tree had right after InitializeComponent; readonly, so it is set
        /// once in the constructor and keeps the designer-assigned image even if the tree's image
        /// changes later.
        /// </summary>
        private readonly Image backgroundImage;
        private int columnIndex;
        private int rowIndex;
        private ToolStripContainer topToolStripContainer;
        private ToolStripContainer bottomToolStripContainer;
        /// <summary>
        /// Backing delegate for the LoadProgress event; it is null while nobody is subscribed.
        /// </summary>
        private LoadProgressHandler expandCompleted;
        /// <summary>
        /// Backing delegate for the WasCanceled event; it is null while nobody is subscribed.
        /// </summary>
        private WasCanceledHandler cancelCheck;
        private EventHandler sizeChangedHandler;
        private Column nameColumn;
        private Column valueColumn;
        private CellEditor nameCellEditor;
        private CheckBox showCheckBox;
        private Column durationColumn;
        private Column defaultSortColumn;
        private Column secondColumn;
        private Column countColumn;
        private Column percentColumn;
        private Column countColumn2;
        private Column callerColumn;
        private Column calleeColumn;
        private Column categoryColumn;
        private Column firstUnitColumn;
        private TraceTree traceTree;
        private MenuItem toolsMenuItem;
        /// <summary>
        /// These icons are static, so every TraceView shares them and each new view reassigns them
        /// from the embedded resources.
        /// </summary>
        public static Icon iconLoad;
        public static Icon iconSave;
        public static Icon iconFilter;
        public static Icon iconExport;
        public static Icon iconRefresh;
        private Column timeColumn;
        private Column labelColumn;
        private CellEditor labelCellEditor;
        private UniversalEditBox labelEditBox;
        private CellEditor valueCellEditor;
        private UniversalEditBox valueEditBox;
        private ObjectRowBinding unitRowBinding;
        private ObjectRowBinding sourceRowBinding;
        private ObjectRowBinding entryRowBinding;
        private Column argumentsColumn;
        private Column averageColumn;
        private ObjectRowBinding summaryRowBinding;
        private ToolTip tipToolTip;
        private Column maxColumn;
        private Column minColumn;
        private CellEditor filterCellEditor;
        private UniversalEditBox filterEditBox;
        private ToolStrip mainToolStrip;
        private ToolStripDropDownButton columnMenuButton;
        private ToolStripButton openButton;
        private ToolStripButton backButton;
        private CellEditor searchCellEditor;
        private UniversalEditBox searchEditBox;
        private ToolStripSeparator toolSeparatorOne;
        private ToolStripButton filterButton;
        private ToolStripButton exportButton;
        private ToolStripButton nextBookmarkButton;
        private ToolStripButton clearButton;
        private ToolStripSeparator toolSeparatorTwo;
        private ToolStripButton expandAllButton;
        private ToolStripButton collapseButton;
        private ToolStripSeparator toolSeparatorThree;
        private ToolStripButton copyButton;
        private ToolStripButton collapseAllButton;
        private MenuStrip mainMenuStrip;
        private ToolStripMenuItem fileMenuItem;
        private ToolStripMenuItem openMenuItem;
        private ToolStripMenuItem expandMenuItem2;
        private ToolStripMenuItem collapseMenuItem3;
        private ToolStripSeparator fileSeparator;
        private ToolStripMenuItem closeMenuItem;
        private ToolStripMenuItem editMenuItem;
        private ToolStripMenuItem copyMenuItem;
        private ToolStripMenuItem pasteMenuItem;
        private ToolStripSeparator editSeparator;
        private ToolStripMenuItem findMenuItem2;
        private ToolStripMenuItem replaceMenuItem;
        private ToolStripSeparator findSeparator;
        private ToolStripMenuItem viewMenuItem;
        private ToolStripMenuItem zoomMenuItem;
        private ToolStripMenuItem expandMenuItem;
        private ToolStripMenuItem collapseMenuItem;
        private ToolStripMenuItem columnsMenuItem;
        private ToolStripSeparator viewSeparator;
        private ContextMenuStrip rowContextMenu;
        private ToolStripMenuItem contextOpenItem;
        private ToolStripMenuItem contextCopyItem;
        private ToolStripMenuItem contextExpandItem;
        private ToolStripMenuItem contextCollapseItem;
        private ToolStripSeparator contextSeparator;
        private ToolStripMenuItem contextFilterItem;
        private ToolStripMenuItem contextExportItem;
        private ToolStripMenuItem contextHideItem;
        private ToolStripMenuItem contextShowItem;
        private ToolStripMenuItem contextResetItem;
        private ToolStripSeparator contextSeparatorTwo;
        private ToolStripMenuItem helpMenuItem;
        private ToolStripMenuItem aboutMenuItem;
        private ToolStripMenuItem helpTopicsMenuItem;
        private ToolStripMenuItem updatesMenuItem;
        private ToolStripSeparator helpSeparator;
        private ToolStripMenuItem sortMenuItem;
        private ToolStripMenuItem sortAscendingItem;
        private ToolStripMenuItem sortDescendingItem;
        private ToolStripMenuItem sortNoneItem;
        private ToolStripSeparator sortSeparator;
        private ToolStripMenuItem groupMenuItem;
        private ToolStripMenuItem groupByThreadItem;
        private ToolStripSeparator groupSeparator;
        private ToolStripSeparator statusSeparator;
        private ToolStripMenuItem statusMenuItem;
        private ToolStripSeparator printSeparator;
        private ToolStripSeparator exitSeparator;
        private ToolStripButton hierarchyButton;
        private Column elapsedColumn;
        private ToolStripButton accessDataButton;
        public SplitContainer mainSplitContainer;
        private FilterList2 filterEntries;
        private ToolStripMenuItem formatMenuItem;
        private ToolStripMenuItem fontMenuItem;
        private ToolStripSeparator formatSeparator;
        private ToolStripMenuItem boldMenuItem;
        private ToolStripMenuItem italicMenuItem;
        private ToolStripMenuItem underlineMenuItem;
        private ToolStripSeparator underlineSeparator;
        private ToolStripMenuItem wrapMenuItem;
        private ToolStripSeparator wrapSeparator;
        private ToolStripSeparator layoutSeparator;
        private ToolStripButton layoutButton;
        private ToolStripButton layoutResetButton;
        private ToolStripButton layoutSaveButton;
        private ToolStripButton layoutLoadButton;
        private Column rowHeightColumn;
        private ToolStripButton detailsButton;
        private ToolStripButton summaryButton;
        private ToolStripButton chartButton;
        private ToolStripSeparator chartSeparator;
        private ToolStripMenuItem chartMenuItem;
        private Column indentColumn;
        private CellEditor indentCellEditor;
        private ToolStripButton hintButton;
        private ToolStripSeparator hintSeparator;
        private ToolStripMenuItem hintMenuItem;
        private ToolStripMenuItem hintOnMenuItem;
        private ToolStripMenuItem hintOffMenuItem;
        private ToolStripMenuItem colorMenuItem;
        private ToolStripMenuItem backColorMenuItem;
        private ToolStripMenuItem foreColorMenuItem;
        private ToolStripMenuItem gridColorMenuItem;
        private ToolStripMenuItem selectColorMenuItem;
        private ToolStripMenuItem findMenuItem;
        private ToolStripMenuItem copyMenuItem2;
        private ToolStripMenuItem collapseMenuItem2;
        private ToolStripMenuItem editCommentMenuItem;
        private ToolStripMenuItem searchMenuItem;
        private ToolStripMenuItem searchNextMenuItem;
        private ToolStripMenuItem searchPrevMenuItem;
        private ToolStripMenuItem searchCaseMenuItem;
        private Column totalTimeColumn;
        private IContainer components;
        private SelectionDialog traceDataStore;
        /// <summary>
        /// Created with the field, so a comparer object exists before any sort request arrives.
        /// </summary>
        private TraceNodeComparer sortState = new TraceNodeComparer();
        /// <summary>
        /// Non-generic stack, so its items come back as object and must be cast by whoever pops
        /// them.
        /// </summary>
        private readonly Stack navigationStack = new Stack();
        /// <summary>
        /// Starts at 0.001, the same value the constructor passes to ProcessUnitChange.
        /// </summary>
        private double minimumDuration = 0.001;
        private readonly List<TraceNode> allItems = new List<TraceNode>();
        private FilterList<FilterEntry> activeFilters = new FilterList<FilterEntry>();
        private readonly NavigationHistory columnLayout = new NavigationHistory();
        private ViewMode viewMode = ViewMode.Default2;
        private SearchCriteria loader = new SearchCriteria();
        /// <summary>
        /// Readonly: the dictionary instance is never replaced, only its entries change.
        /// </summary>
        private readonly Dictionary<TraceNode, string> annotations = new Dictionary<TraceNode, string>();
        /// <summary>
        /// A single node instance created with the view and never reassigned.
        /// </summary>
        private readonly TraceNode rootUnit = new TraceNode();
        private ArrayList legacyRows = new ArrayList();

        /// <summary>
        /// Static and starting true, so it is shared by every TraceView in the process rather than
        /// tracked per window.
        /// </summary>
        private static bool isFirstLoad = true;

        #endregion

        /// <summary>
        /// Builds the window in a fixed order: designer controls first, then tree settings, icons,
        /// the initial unit, docking, and finally event wiring.
        /// </summary>
        public TraceView()
        {
            // Subscribed before InitializeComponent, so any size change made while the designer
            // code sets up the form already reaches OnViewSizeChanged.
            this.SizeChanged += new EventHandler(OnViewSizeChanged);

            // Every control field used below is created here, so tree and menu settings must come
            // after this call.
            InitializeComponent();

            // The selection mode is read from MainForm once, when the view is created; later
            // changes to that value do not reach views that already exist.
            traceTree.SelectionMode = MainForm.RowSelectionMode;

            traceTree.EnableIndentIndication = true;

            traceTree.ShowWatermark = true;

            // Subscribed after InitializeComponent, so the layout passes the designer code
            // triggers do not reach OnViewLayout.
            this.Layout += new LayoutEventHandler(OnViewLayout);

            accessDataButton.Visible = true;

            // Read after InitializeComponent so the captured image is the one the designer
            // assigned.
            backgroundImage = traceTree.BackgroundImage;

            // for encapsulated resources maintain resource path
            var assembly = GetType().Assembly;
            // The name must match the manifest resource name exactly, including namespace and
            // folder parts; if it does not, GetManifestResourceStream returns null.
            var iconStream = assembly.GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.traceAnalyzer.ico");
            // On a missing resource the icon field is left as it was: null for the first view, or
            // the value set by an earlier view.
            if (iconStream != null)
            {
                iconLoad = new Icon(iconStream);
            }

            // Each resource is looked up the same way, and the same local variable is reused for
            // the next stream.
            iconStream = assembly.GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.TraceActivity.Resources.folder-open-extern.ico");
            if (iconStream != null)
            {
                iconRefresh = new Icon(iconStream);
            }

            iconStream = assembly.GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.TraceActivity.Resources.property-intern.ico");
            if (iconStream != null)
            {
                iconSave = new Icon(iconStream);
            }

            iconStream = assembly.GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.TraceActivity.Resources.undo.ico");
            if (iconStream != null)
            {
                iconFilter = new Icon(iconStream);
            }

            iconStream = assembly.GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.TraceActivity.Resources.filter-settings.ico");
            if (iconStream != null)
            {
                iconExport = new Icon(iconStream);
            }

            // Applies the starting unit before the tree handlers are attached, so the handlers
            // below are not yet connected when this runs.
            ProcessUnitChange(0.001, "Call Count");

            // Restricts the window to the document area of the docking panel, so it cannot be
            // docked to a side panel or float.
            DockAreas = DockAreas.Document;

            // The tree does not hold the data itself; it calls these handlers to ask for a node's
            // children, its row binding and cell contents, and to write back edited values.
            traceTree.SelectionChanging += new SelectionChangingHandler(OnSelectionChanging);
            traceTree.GetChildren += new GetChildrenHandler(OnGetChildren);
            traceTree.GetBinding += new GetBindingHandler(OnGetBinding);
            traceTree.SetCellValue += new SetCellValueHandler(OnSetCellValue);
            traceTree.GetCellData += new GetCellDataHandler(OnGetCellData);
            traceTree.ShowColumnHeaders = true;
            // With the root row hidden, the first visible level is the root's children as returned
            // by OnGetChildren.
            traceTree.ShowRootRow = false;
            // A change of sort column sends the view through RefreshSortedView, so row order
            // follows the header the user picked.
            traceTree.SortColumnChanged += new EventHandler(RefreshSortedView);
            traceTree.SelectionChanged += new EventHandler(OnTreeSelectionChanged);

            // NewWatermarkEvent is routed to the layout loading handler.
            traceTree.NewWatermarkEvent += new EventHandler(HandleLoadLayout);
            // Edits, removals, additions and undo in the filter list each go to their own status
            // handler, so the view reacts to every change in the filter list.
            filterEntries.EditNode += new EventHandler(OnStatusEventOne);
            filterEntries.RemoveNode += new EventHandler(OnStatusEventTwo);
            filterEntries.AddFilterNode += new EventHandler(OnStatusEventThree);
            filterEntries.UndoRemove += new EventHandler(OnStatusEventFour);

            // Both items start disabled when the window opens.
            expandMenuItem2.Enabled = false;
            collapseMenuItem3.Enabled = false;

            // Expansion progress and the step before an item expands are handled by this view,
            // which ties into the LoadProgress and WasCanceled delegates below.
            traceTree.ExpandProgress += new Row.ExpandProgressHandler(OnExpandProgress);

            traceTree.BeforeExpandingItem += new Row.BeforeExpandingItemHandler(OnBeforeExpandingItem);
        }

        /// <summary>
        /// Custom accessors store subscribers in expandCompleted instead of a compiler-generated
        /// field, so code in this class invokes that delegate directly.
        /// </summary>
        public event LoadProgressHandler LoadProgress
        {
            add { expandCompleted += value; }
            remove { expandCompleted -= value; }
        }

        /// <summary>
        /// Subscribers are kept in cancelCheck, which the class can call to ask whether a running
        /// load should stop.
        /// </summary>
        public event WasCanceledHandler WasCanceled
        {
            add { cancelCheck += value; }
            remove { cancelCheck -= value; }
        }
    }
}
