/*
 * Builds a dockable document window that shows trace data in a virtual tree and lets the user
 * filter, search, bookmark and navigate it. The constructor creates the designer controls, loads
 * shared icons from embedded resources, sets the time unit, and subscribes handlers to the tree's
 * data, editing, selection, sorting and expansion events and to the filter control. The tree gets
 * children, row bindings and cell data by raising events that this class handles. Three public
 * events keep their subscribers in private delegate fields that the class can invoke directly. The
 * other fields hold view state such as the root node, bookmarks, a navigation stack, filter
 * entries, node labels and search state, along with the window's controls and menu items.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using System.Data;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using System.Collections;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.Collections.Generic;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    [System.Runtime.InteropServices.Guid("3BC6A4D1-45C9-463B-A5DE-2A9022678AB2")]
    public partial class TraceView : DockContent, IAnalysisView, ISearchCaller
    {
        #region startup

        /// <summary>
        /// Public, unlike the other control fields, so code outside the class can reach the split
        /// layout directly.
        /// </summary>
        public System.Windows.Forms.SplitContainer splitContainer1;

        /// <summary>
        /// Handler wiring happens after InitializeComponent because every control field used here
        /// starts as null until that call assigns it.
        /// </summary>
        public TraceView()
        {
            // Subscribed before InitializeComponent, so any SizeChanged raised while the designer
            // code sets sizes already reaches OnSizeChanged.
            SizeChanged += new System.EventHandler( OnSizeChanged );

            // Must run before the next line: traceTree has no initializer, so touching it earlier
            // would throw a NullReferenceException.
            InitializeComponent();

            // The mode is copied once from the static FormMain setting, so a later change there
            // does not reach a view that already exists.
            this.traceTree.SelectionMode = FormMain.SelectionMode;

            traceTree.EnableIndentIndication = true;
            traceTree.ShowIndentIndication = true;
            // The Layout handler is attached here, after the controls exist, so it sees the
            // finished control tree.
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.OnFirstLayout);
            showPanelButton.Visible = true;
            // Captures whatever background image the designer code assigned. The field is
            // readonly, so the constructor is the only place it can be set.
            defaultBackground = this.traceTree.BackgroundImage;

            // Each resource name must match the embedded resource's full manifest name exactly.
            // GetManifestResourceStream returns null for an unknown name, so a mismatch leaves
            // that icon unassigned and raises no error.
            System.Reflection.Assembly asm = this.GetType().Assembly;
            System.IO.Stream stream = asm.GetManifestResourceStream( "Pelreza.SpeedTrace.TraceAnalyzer.Resources.BookMark.ico" );
            // The icons are static, so each new view reloads them and replaces the icons every
            // existing view refers to. When a stream is null, the value left by an earlier view is
            // kept.
            if( stream != null )
                ourBookMarkerImage = new System.Drawing.Icon( stream );

            stream = asm.GetManifestResourceStream( "Pelreza.SpeedTrace.TraceAnalyzer.Resources.Comment.ico" );
            if( stream != null )
                ourCommentImage = new System.Drawing.Icon( stream );

            // The three filter icons follow the same pattern: load only if the stream was found,
            // otherwise keep the current static value.
            stream = asm.GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.Resources.filterprev.ico");
            if (stream != null)
                ourFilterPrevImage = new System.Drawing.Icon(stream);

            stream = asm.GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.Resources.filternext.ico");
            if (stream != null)
                ourFilterNextImage = new System.Drawing.Icon(stream);

            stream = asm.GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.Resources.filterprevnext.ico");
            if (stream != null)
                ourFilterPrevNextImage = new System.Drawing.Icon(stream);

            // Passes 0.001, the same value timeUnitScale is initialized with, together with a
            // localized label taken from the string pool.
            ProcessUnitChange(0.001, Localization.StringPool.GetString(8986));

            // Limits the window to the document area of the docking host.
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
			
			// These tree events make up the data path: children, bindings and cell data are
			// requested through them, and edited cell values come back through SetCellValue.
			traceTree.SelectionChanging  += new Infralution.Controls.VirtualTree.SelectionChangingHandler( OnSelectionChanging );
		    traceTree.GetChildren	    += new Infralution.Controls.VirtualTree.GetChildrenHandler( OnGetChildren );
            // With the root row hidden, the root's children appear as the top-level rows.
            traceTree.ShowColumnHeaders  = true;
            traceTree.ShowRootRow        = false;
            traceTree.GetBinding         += new Infralution.Controls.VirtualTree.GetBindingHandler( OnGetBinding );
            traceTree.SetCellValue       += new Infralution.Controls.VirtualTree.SetCellValueHandler( OnCellValueSet );
            traceTree.GetCellData        += new Infralution.Controls.VirtualTree.GetCellDataHandler( HandleGetCellData );
            // Changing the sort column re-sorts the tree through ApplySort.
            traceTree.SortColumnChanged  += new EventHandler(ApplySort);
            // Every selection change runs OnRecalculateClicked, the same handler a recalculate
            // command would use, so derived values follow the selection.
            traceTree.SelectionChanged   += new EventHandler(OnRecalculateClicked);
            // Resetting columns from the header context menu reuses the handler that loads header
            // settings.
            traceTree.ContextMenuResetToDefaultsClick += new EventHandler(OnLoadHeaderSettingsClick);
            

            // The filter control's collapse, help, function-change and apply actions are routed
            // into this view.
            filterControl.CollapseExpand     += new EventHandler(OnSummaryToggled);
            filterControl.ShowHelpClick      += new EventHandler(OnFilterHelpClicked);
            filterControl.FunctionChanged    += new EventHandler(OnLinkRequested);

            filterControl.ApplyClick  	   += new EventHandler(OnSearchRequested);
                
            // Both find-navigation items start disabled, and nothing in the constructor enables
            // them.
            findNextMenuItem.Enabled = false;
            findPreviousMenuItem.Enabled = false;

            // Expansion hooks: progress reports go to CanRowMatch, and IsTraceNode runs before
            // each item expands.
            traceTree.ExpandProgress            += new Row.ExpandProgressHandler(CanRowMatch);
            traceTree.BeforeExpandingItem       += new Row.BeforeExpandingItemHandler(IsTraceNode);
        }

        #endregion startup


        #region public

        /// <summary>
        /// Subscribers are kept in progressHandler through Delegate.Combine and Delegate.Remove.
        /// Removing the last subscriber makes the field null, so any invocation must check for null
        /// first.
        /// </summary>
        public event ProgressDelegate LoadProgress
        {
            add
            {
                // Delegate.Combine returns the non-null operand when one side is null, so the
                // first subscription simply stores value.
                progressHandler = (ProgressDelegate)System.Delegate.Combine(progressHandler, value);
            }
            remove
            {
                progressHandler = (ProgressDelegate)System.Delegate.Remove(progressHandler, value);
            }
        }

        /// <summary>
        /// Same accessor pattern as LoadProgress, stored in cancelCheck. When several handlers are
        /// combined, invoking it returns only the last handler's result.
        /// </summary>
        public event WasCanceledDelegate WasCanceled
        {
            add
            {
                cancelCheck = (WasCanceledDelegate)System.Delegate.Combine(cancelCheck, value);
            }
            remove
            {
                cancelCheck = (WasCanceledDelegate)System.Delegate.Remove(cancelCheck, value);
            }
        }

        /// <summary>
        /// Same accessor pattern as LoadProgress, stored in viewPopup.
        /// </summary>
        public event EventHandler ViewPopup
        {
            add
            {
                viewPopup = (EventHandler)System.Delegate.Combine(viewPopup, value);
            }
            remove
            {
                viewPopup = (EventHandler)System.Delegate.Remove(viewPopup, value);
            }
        }
        #endregion public

        #region instance variables

        /// <summary>
        /// Static, so the setting is shared by every TraceView instance, not held per window.
        /// </summary>
        private static bool useCachedRows = true;

        private string lastSearchKey;

        private int pendingRowCount;

        private int currentDepth;


        private ToolStripContainer mainToolStripContainer;
        private ToolStripContainer secondaryToolStripContainer;
        
        /// <summary>
        /// Table of rows kept alongside the tree.
        /// </summary>
        private DataTable dataTable;

        /// <summary>
        /// Node the tree is built from.
        /// </summary>
        private TraceNode rootNode;

        private AnalyzedData analyzedData;

        /// <summary>
        /// Backing fields for the custom event accessors above; each is null while it has no
        /// subscribers.
        /// </summary>
        private ProgressDelegate progressHandler;
        private WasCanceledDelegate cancelCheck;

        /// <summary>
        /// Comparer for TraceNode values, kept with the bookmark state.
        /// </summary>
        private TraceNodeComparer bookmarkComparer = new TraceNodeComparer();

        /// <summary>
        /// Starts at 0.001, matching the value the constructor passes to ProcessUnitChange.
        /// </summary>
        private double timeUnitScale = 0.001;
        private TraceNode selectedNode;

        /// <summary>
        /// Non-generic stack, so items come back as object and must be cast when popped. Being
        /// readonly, the same stack instance lasts for the whole life of the view.
        /// </summary>
        private readonly System.Collections.Stack navigationStack = new System.Collections.Stack();
        private bool isUpdating;
        /// <summary>
        /// Readonly list: the contents can change, but the field always refers to the same list.
        /// </summary>
        private readonly List<TraceNode> bookmarks = new List<TraceNode>();
        /// <summary>
        /// Filter entries, replaceable because the field is not readonly.
        /// </summary>
        private FilterList<FilterEntry> filterEntries = new FilterList<FilterEntry>();

        private RowCache cacheState;

        private Enumerator<TraceNode> nodeEnumerator;

        /// <summary>
        /// A single buffer instance kept for selected nodes for the whole life of the view.
        /// </summary>
        private readonly BufferTraceViewSelectedNodes selectedNodeBuffer = new BufferTraceViewSelectedNodes();
        /// <summary>
        /// Starts as an empty SearchEventArgs, so it is non-null before any search runs.
        /// </summary>
        private SearchEventArgs currentSearch = new SearchEventArgs();
        private Localization.SearchWindow analysisState;

        /// <summary>
        /// Keyed by TraceNode, so lookups rely on TraceNode's own Equals and GetHashCode. Adding a
        /// node that is already a key through Add throws.
        /// </summary>
        private readonly Dictionary<TraceNode, string> nodeLabels = new Dictionary<TraceNode, string>();

        /// <summary>
        /// Set once in the constructor from the designer-assigned background.
        /// </summary>
        private readonly System.Drawing.Image defaultBackground;

        /// <summary>
        /// Backing field for the ViewPopup event.
        /// </summary>
        private System.EventHandler viewPopup;
        private Column nameColumn;
        private Column valueColumn;
        private CellEditor nameCellEditor;
        private System.Windows.Forms.CheckBox filterCheckBox;
        private Column durationColumn;
        private Column startColumn;
        private Column endColumn;
        private Column threadColumn;
        private Column typeColumn;
        private Column commentColumn;
        private Column percentColumn;
        private Column countColumn;
        private Column selfTimeColumn;
        private Column totalTimeColumn;
        /// <summary>
        /// The tree control that receives nearly all of the constructor's event wiring.
        /// </summary>
        private VirtualTreeEx traceTree;

        private System.Windows.Forms.MenuItem legacyMenuItem;

        /// <summary>
        /// Public static icons shared by all views. Each stays null if its resource stream was
        /// never found.
        /// </summary>
        public static System.Drawing.Icon ourBookMarkerImage;
        public static System.Drawing.Icon ourFilterPrevImage;
        public static System.Drawing.Icon ourFilterNextImage;
        public static System.Drawing.Icon ourFilterPrevNextImage;
        public static System.Drawing.Icon ourCommentImage;

        private Column selectionColumn;
        private Column noteColumn;
        private CellEditor noteCellEditor;
        private UniversalEditBox noteEditBox;
        private CellEditor searchCellEditor;
        private UniversalEditBox searchEditBox;
        /// <summary>
        /// Separate row bindings kept for nodes, children, root and summary rows.
        /// </summary>
        private ObjectRowBinding nodeRowBinding;
        private ObjectRowBinding childRowBinding;
        private ObjectRowBinding rootRowBinding;
        private Column callCountColumn;

        private Column averageColumn;
        private ObjectRowBinding summaryRowBinding;
        private ToolTip toolTip;
        private Column maxColumn;
        private Column minColumn;
        private CellEditor filterCellEditor;
        private UniversalEditBox filterEditBox;

        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton viewDropDownButton;
        private System.Windows.Forms.ToolStripButton refreshButton;
        private System.Windows.Forms.ToolStripButton exportButton2;

        private CellEditor columnCellEditor;
        private UniversalEditBox columnEditBox;

        private System.Windows.Forms.ToolStripSeparator firstToolbarSeparator;
        private System.Windows.Forms.ToolStripButton navigateBackButton;
        private System.Windows.Forms.ToolStripButton navigateForwardButton;
        private System.Windows.Forms.ToolStripButton exportButton;
        private System.Windows.Forms.ToolStripButton clearBookmarksButton;

        private System.Windows.Forms.ToolStripSeparator secondToolbarSeparator;
        private System.Windows.Forms.ToolStripButton copyButton;
        private System.Windows.Forms.ToolStripButton findButton;

        private System.Windows.Forms.ToolStripSeparator thirdToolbarSeparator;
        private System.Windows.Forms.ToolStripButton sortButton;
        private System.Windows.Forms.ToolStripButton expandAllButton;

        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findNextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findPreviousMenuItem;
        private System.Windows.Forms.ToolStripSeparator viewMenuSeparator;
        private System.Windows.Forms.ToolStripMenuItem openMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripSeparator exitSeparator;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllMenuItem;
        private System.Windows.Forms.ToolStripSeparator findSeparator;
        private System.Windows.Forms.ToolStripMenuItem findMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findNextMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem findPrevMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gotoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookmarkMenuItem;
        private System.Windows.Forms.ToolStripSeparator bookmarkSeparator;
        
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem contextCopyItem;
        private System.Windows.Forms.ToolStripMenuItem contextExpandItem;
        private System.Windows.Forms.ToolStripMenuItem contextCollapseItem;
        private System.Windows.Forms.ToolStripMenuItem contextFilterItem;

        /// <summary>
        /// A single readonly TraceNode created with its default constructor. The field always
        /// refers to this same instance.
        /// </summary>
        private readonly Pelreza.SpeedTrace.TraceProcessing.TraceNode emptyNode = new Pelreza.SpeedTrace.TraceProcessing.TraceNode();
        
        private System.Windows.Forms.ToolStripSeparator contextSeparator;
        private System.Windows.Forms.ToolStripMenuItem contextFindItem;
        private System.Windows.Forms.ToolStripMenuItem contextGotoItem;
        private System.Windows.Forms.ToolStripMenuItem contextBookmarkItem;
        private System.Windows.Forms.ToolStripMenuItem contextCommentItem;
        private System.Windows.Forms.ToolStripMenuItem contextResetItem;
        private System.Windows.Forms.ToolStripSeparator contextResetSeparator;
        private System.Windows.Forms.ToolStripMenuItem contextShowItem;
        private System.Windows.Forms.ToolStripMenuItem contextHideItem;
        private System.Windows.Forms.ToolStripMenuItem contextSortItem;
        private System.Windows.Forms.ToolStripMenuItem contextColumnsItem;
        private System.Windows.Forms.ToolStripSeparator contextColumnsSeparator;
        private System.Windows.Forms.ToolStripMenuItem contextAscendingItem;
        private System.Windows.Forms.ToolStripMenuItem contextDescendingItem;
        private System.Windows.Forms.ToolStripMenuItem contextClearSortItem;
        private System.Windows.Forms.ToolStripMenuItem contextExportItem;
        private System.Windows.Forms.ToolStripSeparator exportSeparator;
        private System.Windows.Forms.ToolStripMenuItem printMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewMenuItem;

        private System.Windows.Forms.ToolStripSeparator printSeparator;

        private System.Windows.Forms.ToolStripSeparator helpSeparator;
        private System.Windows.Forms.ToolStripMenuItem helpMenuItem;

        private System.Windows.Forms.ToolStripSeparator aboutSeparator;

        private System.Windows.Forms.ToolStripSeparator closeSeparator;

        private System.Windows.Forms.ToolStripButton helpButton;
        private Column depthColumn;
        private System.Windows.Forms.ToolStripButton showPanelButton;

        /// <summary>
        /// Untyped list, so entries come out as object and need casts.
        /// </summary>
        private System.Collections.ArrayList pendingNodes = new System.Collections.ArrayList();
        private Column treeColumn;
        private TAControlLibrary.FilterControls.TraceFilterControl filterControl;
        private System.Windows.Forms.ToolStripButton nextMatchButton;
        private System.Windows.Forms.ToolStripButton prevMatchButton;
        private System.Windows.Forms.ToolStripButton matchCountButton;
        private System.Windows.Forms.ToolStripSeparator matchSeparator;
        private System.Windows.Forms.ToolStripMenuItem filterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem filterApplyMenuItem;
        private System.Windows.Forms.ToolStripSeparator filterSeparator;
        private System.Windows.Forms.ToolStripMenuItem filterClearMenuItem;
        private System.Windows.Forms.ToolStripMenuItem filterSaveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem filterLoadMenuItem;
        private System.Windows.Forms.ToolStripSeparator filterLoadSeparator;
        private System.Windows.Forms.ToolStripMenuItem filterHelpMenuItem;
        private System.Windows.Forms.ToolStripSeparator filterHelpSeparator;
        private System.Windows.Forms.ToolStripSeparator layoutSeparator;
        private System.Windows.Forms.ToolStripButton layoutButton;
        private System.Windows.Forms.ToolStripButton filterToolButton;
        private System.Windows.Forms.ToolStripButton applyButton;
        private System.Windows.Forms.ToolStripButton clearButton;
        private Column indexColumn;
        private CellEditor indexCellEditor;
        private System.Windows.Forms.ToolStripButton indexButton;
        private System.Windows.Forms.ToolStripSeparator indexSeparator;
        private System.Windows.Forms.ToolStripMenuItem matchMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recentMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recentClearMenuItem;
        private System.Windows.Forms.ToolStripMenuItem themeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem themeDarkMenuItem;
        private System.Windows.Forms.ToolStripMenuItem themeLightMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomResetMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statisticsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statisticsExportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortAscMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortDescMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectNoneMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectInvertMenuItem;
        private System.Windows.Forms.ToolStripMenuItem timelineMenuItem;
        private Column timelineColumn;

        #endregion instance variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Dialog used to apply filters.
        /// </summary>
        private DlgApplyFilter applyFilterDialog;
    }
}
