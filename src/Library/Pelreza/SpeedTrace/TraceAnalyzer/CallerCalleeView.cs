/*
 * Declares the state behind a dockable caller/callee analysis window: the class derives from the
 * docking library's DockContent and implements IAnalysisView and ISearchCaller, so it can be
 * hosted as a docked pane and take part in searches. Its fields group into references to the
 * analyzed data and the lists derived from it, search and filter state, bookkeeping for rebuilding
 * trees and keeping their expansion, chart and progress callbacks, and the WinForms, VirtualTree
 * and chart controls that make up the window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Data;
using Pelreza.SpeedTrace.TraceProcessing;
using Infralution.Controls.VirtualTree;
using Pelreza.Controls.TreeListEditor;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Represents a caller callee analysis view in the TraceAnalyzer
    /// </summary>
    public partial class CallerCalleeView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView,
			ISearchCaller
    {

		#region data
        //Reference to our main data
        private AnalyzedData analyzedData = null;
		#endregion
		#region Source grouping variables
		/// <summary>
        /// A reference to our data table
        /// </summary>
        private DataTable dataTable = null;

        /// <summary>
        /// The caller callee data shown in this view
        /// </summary>
        private CallerCalleeList callerCalleeList = null;

		/// <summary>
		/// Filtered list of functions.
		/// </summary>
		private FunctionList functionList = null;

		#endregion

		#region Cache structure variables
		/// <summary>
        /// Enumerator over the call tree nodes
        /// </summary>
        private Enumerator<CallTreeNode> callTreeEnumerator = null;

        /// <summary>
        /// The last text searched for
        /// </summary>
        private string lastSearchText;
		#endregion

		#region Filter structure variables
		/// <summary>
		/// The current filter settings used. If null filter is not in use.
		/// </summary>
		private DlgApplyFilter applyFilterDialog = null;

        /// <summary>
        /// Our filter
        /// </summary>
        private Localization.SearchWindow activeFilter = null;

        /// <summary>
        /// The tree that last had the focus
        /// </summary>
        private object lastFocusedTree;
		#endregion

		 #region Manage expandation member variables
		/// <summary>
        /// True while the trees are being rebuilt
        /// </summary>
        private bool isRebuilding = false;

        /// <summary>
        /// Holds the roots that are expanded
        /// </summary>
        private List<CallTreeNode> cachedNodes = null;

        /// <summary>
        /// Id of the thread currently shown
        /// </summary>
        private uint currentThreadId = 0;

        /// <summary>
        /// The caller callee entry currently selected
        /// </summary>
        private CallerCalleeEntry selectedEntry=null;
		#endregion

		#region Chart member variables
		/// <summary>
		/// The colors used for the pie chart segments
		/// </summary>
		private System.Drawing.Color[] pieColors = null;

        /// <summary>
        /// Saved splitter distance
        /// </summary>
        private int savedSplitterDistance = 0;

        /// <summary>
        /// Set when the caller page has started loading
        /// </summary>
        private bool callerPageLoadStarted = false;

        /// <summary>
        /// Set when the callee page has started loading
        /// </summary>
        private bool calleePageLoadStarted = false;
        #endregion

        #region Cancel and progress member variables
        /// <summary>
        /// Used for updating progress while loading data
        /// </summary>
        private ProgressDelegate progressCallback = null;

        /// <summary>
        /// Used if an operation has been canceled outside of this class
        /// </summary>
        private WasCanceledDelegate wasCanceled = null;

        /// <summary>
        /// Handler for data changes
        /// </summary>
        private EventHandler dataChangedHandler = null;

		/// <summary>
		/// Blocks calculation while set
		/// </summary>
		private bool blockCalculation = false;
		#endregion
		#region private fields

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Typed as VirtualTreeEx, the same type as callerTree and calleeTree, so either of those
        /// can be assigned here; parentTree has its own CallerCalleeParentVirtualTree type and fits
        /// here only if that type derives from VirtualTreeEx.
        /// </summary>
        private VirtualTreeEx activeTree;
        /// <summary>
        /// The caller and callee trees share the VirtualTreeEx type, so code written against that
        /// type works with either one.
        /// </summary>
        private VirtualTreeEx callerTree;
        /// <summary>
        /// Its type differs from the trees around it, so members that exist only on
        /// CallerCalleeParentVirtualTree are reachable through this field and not through
        /// callerTree or calleeTree.
        /// </summary>
        private CallerCalleeParentVirtualTree parentTree;
        private VirtualTreeEx calleeTree;
        /// <summary>
        /// Column fields for the VirtualTree controls; names ending in a digit, such as
        /// callCountColumn2 or averageTimeColumn2, are distinct fields from their unsuffixed
        /// counterparts, so updating a column by one name does not touch the field with the other
        /// name.
        /// </summary>
        private Infralution.Controls.VirtualTree.Column firstColumn;
        private Infralution.Controls.VirtualTree.Column iconColumn;
        private Infralution.Controls.VirtualTree.Column selfTimeColumn;
        private Infralution.Controls.VirtualTree.Column countColumn;
        private Infralution.Controls.VirtualTree.Column methodNameColumn;
        private Infralution.Controls.VirtualTree.Column startColumn;
        private Infralution.Controls.VirtualTree.Column endColumn;
        private Infralution.Controls.VirtualTree.Column callCountColumn2;
        private Infralution.Controls.VirtualTree.Column threadColumn;
        private Infralution.Controls.VirtualTree.Column moduleColumn;
        private Infralution.Controls.VirtualTree.Column averageTimeColumn2;
        private Infralution.Controls.VirtualTree.Column averageTimeColumn;
        private Infralution.Controls.VirtualTree.Column averageColumn;
        private Infralution.Controls.VirtualTree.Column calleeNameColumn;
        private Infralution.Controls.VirtualTree.Column calleeModuleColumn;
        private Infralution.Controls.VirtualTree.Column callerNameColumn2;
        private Infralution.Controls.VirtualTree.Column exclusiveColumn;
        private Infralution.Controls.VirtualTree.Column classColumn;
        private Infralution.Controls.VirtualTree.Column callsColumn2;
        private Infralution.Controls.VirtualTree.Column callsColumn;
        private Infralution.Controls.VirtualTree.Column depthColumn;
        private Infralution.Controls.VirtualTree.Column eliminationTimeColumn;
        private Infralution.Controls.VirtualTree.Column returnTypeColumn;
        private Infralution.Controls.VirtualTree.Column addressColumn;
        private Infralution.Controls.VirtualTree.Column ownTimeColumn;
        private Infralution.Controls.VirtualTree.Column methodTimeMinColumn;
        private Infralution.Controls.VirtualTree.Column callerCountColumn;
        private Infralution.Controls.VirtualTree.Column averageMethodTimeColumn;
        private Infralution.Controls.VirtualTree.Column callSiteColumn;
        private Infralution.Controls.VirtualTree.Column exceptionColumn;
        private Infralution.Controls.VirtualTree.Column averageOwnTimeColumn;
        private Infralution.Controls.VirtualTree.Column tagColumn;
        private Infralution.Controls.VirtualTree.Column kindColumn;
        private Infralution.Controls.VirtualTree.Column editorColumn;
        private Infralution.Controls.VirtualTree.Column categoryColumn;
        private Infralution.Controls.VirtualTree.Column assemblyColumn;
        private Infralution.Controls.VirtualTree.Column levelColumn;
        private Infralution.Controls.VirtualTree.Column averageCallsColumn;
        private Infralution.Controls.VirtualTree.Column asyncColumn;
        private Infralution.Controls.VirtualTree.Column attributesColumn;
        private Infralution.Controls.VirtualTree.Column contextColumn2;
        private Infralution.Controls.VirtualTree.Column namespaceColumn;
        private Infralution.Controls.VirtualTree.Column exceptionColumn2;
        private Infralution.Controls.VirtualTree.Column pathColumn;
        private Infralution.Controls.VirtualTree.Column gcColumn2;
        private Infralution.Controls.VirtualTree.Column idleColumn;
        private Infralution.Controls.VirtualTree.Column durationColumn2;
        /// <summary>
        /// Search input of the UniversalEditBox type; filterEditBox and nameEditBox further down
        /// share this type, so each box's text must be read through its own field.
        /// </summary>
        private Infralution.Controls.UniversalEditBox searchEditBox;
        /// <summary>
        /// Caller and callee each get their own PieChart field, so the segments of one chart are
        /// set independently of the other.
        /// </summary>
        private Nexus.Windows.Forms.PieChart callerPieChart;
        private Nexus.Windows.Forms.PieChart calleePieChart;
        /// <summary>
        /// Declared readonly with a null initializer, so it can only be given another value inside
        /// a constructor of this class and cannot change after construction.
        /// </summary>
        private readonly System.Drawing.Image parentBackground = null;
        /// <summary>
        /// Four separate WebBrowser controls; each instance holds its own loaded document and
        /// navigation state, so content shown in one does not appear in the others.
        /// </summary>
        private System.Windows.Forms.WebBrowser parentBrowser;
        private System.Windows.Forms.WebBrowser childBrowser;
        private System.Windows.Forms.WebBrowser calleeBrowser;
        private System.Windows.Forms.WebBrowser calleeHelpBrowser;
        private Infralution.Controls.VirtualTree.Column callerPathColumn;
        private Infralution.Controls.VirtualTree.Column calleePathColumn;
        private Infralution.Controls.VirtualTree.Column hitCountColumn;
        private Infralution.Controls.VirtualTree.Column countColumn2;
        /// <summary>
        /// ToolStrip for the buttons that follow; historyButton is a ToolStripDropDownButton, so
        /// unlike the plain buttons it opens a drop-down of items when clicked.
        /// </summary>
        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.ToolStripButton backButton;
        private System.Windows.Forms.ToolStripDropDownButton historyButton;
        private System.Windows.Forms.ToolStripButton collapseAllButton;
        /// <summary>
        /// Separate CellEditor fields named for the caller and callee sides, so each can be
        /// configured without affecting the other.
        /// </summary>
        private Infralution.Controls.VirtualTree.CellEditor callerCellEditor;
        private Infralution.Controls.VirtualTree.CellEditor calleeCellEditor;
        private Infralution.Controls.UniversalEditBox filterEditBox;
        private Infralution.Controls.UniversalEditBox nameEditBox;
        /// <summary>
        /// MenuStrip with its top-level items; a ToolStripMenuItem appears only after it is added
        /// to a menu's Items or DropDownItems collection, so declaring a field alone places nothing
        /// in the menu.
        /// </summary>
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator;
        private System.Windows.Forms.ToolStripMenuItem exportMenuItem;
        private System.Windows.Forms.ToolStripSeparator editSeparator;
        /// <summary>
        /// One ContextMenuStrip named for the caller side and one for the callee side; a
        /// ContextMenuStrip appears only when assigned to a control's ContextMenuStrip property or
        /// opened with Show.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip callerContextMenu;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
        private System.Windows.Forms.ContextMenuStrip calleeContextMenu;
        private System.Windows.Forms.ToolStripMenuItem expandMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collapseMenuItem;
        private System.Windows.Forms.ToolStripSeparator contextSeparator1;
        private System.Windows.Forms.ToolStripMenuItem findMenuItem;
        private System.Windows.Forms.ToolStripSeparator contextSeparator2;
        private System.Windows.Forms.ToolStripMenuItem showSourceMenuItem;
        private System.Windows.Forms.ToolStripSeparator contextSeparator3;
        private System.Windows.Forms.ToolStripMenuItem filterMenuItem;
        /// <summary>
        /// Context menu named for the column headers, holding items to show and hide columns.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip headerContextMenu;
        private System.Windows.Forms.ToolStripMenuItem showColumnMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideColumnMenuItem;
        /// <summary>
        /// SplitContainer with two panels; its SplitterDistance is an int in pixels, the same type
        /// as savedSplitterDistance, so a stored value can be assigned back without conversion.
        /// </summary>
        private System.Windows.Forms.SplitContainer mainSplitContainer;
        /// <summary>
        /// Filter control from the TAControlLibrary FilterControls namespace; it is a separate
        /// object from the DlgApplyFilter dialog held in applyFilterDialog.
        /// </summary>
        private TAControlLibrary.FilterControls.CallstackFilter callstackFilter;
        private System.Windows.Forms.ToolStripMenuItem resetMenuItem;
        private System.Windows.Forms.ToolStripMenuItem callerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem calleeMenuItem;
        private System.Windows.Forms.ToolStripSeparator printSeparator;
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reloadMenuItem;
        /// <summary>
        /// A second run of Column fields; several names echo earlier ones with or without a digit,
        /// such as callCountColumn beside callCountColumn2 and durationColumn beside
        /// durationColumn2, and each is its own field.
        /// </summary>
        private Infralution.Controls.VirtualTree.Column selfCountColumn;
        private Infralution.Controls.VirtualTree.Column childCountColumn;
        private Infralution.Controls.VirtualTree.Column durationColumn;
        private Infralution.Controls.VirtualTree.Column exclusiveTimeColumn;
        private Infralution.Controls.VirtualTree.Column callCountColumn;
        private Infralution.Controls.VirtualTree.Column callerIdColumn;
        private Infralution.Controls.VirtualTree.Column calleeIdColumn;
        private Infralution.Controls.VirtualTree.Column lineNumberColumn;
        private Infralution.Controls.VirtualTree.Column byteCountColumn;
        private Infralution.Controls.VirtualTree.Column instanceColumn;
        private Infralution.Controls.VirtualTree.Column gcColumn;
        private Infralution.Controls.VirtualTree.Column ioColumn;
        private Infralution.Controls.VirtualTree.Column cpuColumn;
        private Infralution.Controls.VirtualTree.Column firstCallColumn;
        private Infralution.Controls.VirtualTree.Column lockColumn;
        private Infralution.Controls.VirtualTree.Column exceptionColumn3;
        private Infralution.Controls.VirtualTree.Column callerColumn;
        private Infralution.Controls.VirtualTree.Column callerNameColumn;
        /// <summary>
        /// Plain ToolStripButtons; unless CheckOnClick is set, a click does not toggle Checked, so
        /// any pressed or released look has to be set by code.
        /// </summary>
        private System.Windows.Forms.ToolStripButton flatHierarchyButton;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator1;
        private System.Windows.Forms.ToolStripMenuItem sortMenuItem;
        private System.Windows.Forms.ToolStripButton pauseButton;
        private System.Windows.Forms.ToolStripButton stopButton;
        private System.Windows.Forms.ToolStripButton startButton;
        private System.Windows.Forms.ToolStripButton clearButton;
        private System.Windows.Forms.ToolStripButton reloadButton;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator2;
        private System.Windows.Forms.ToolStripMenuItem groupByMenuItem;
        private System.Windows.Forms.ToolStripMenuItem filterByMenuItem;
        private System.Windows.Forms.ToolStripButton callTreeButton;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator3;
        /// <summary>
        /// Column fields named for CPU figures and call context; cpuTimeColumn and cpuTimeColumn2
        /// are distinct fields, like the other suffixed pairs.
        /// </summary>
        private Infralution.Controls.VirtualTree.Column ownCpuTimeColumn;
        private Infralution.Controls.VirtualTree.Column frameColumn;
        private Infralution.Controls.VirtualTree.Column cpuTimeColumn2;
        private Infralution.Controls.VirtualTree.Column cpuTimeColumn;
        private Infralution.Controls.VirtualTree.Column calleeCountColumn;
        private Infralution.Controls.VirtualTree.Column calleeTotalColumn;
        private Infralution.Controls.VirtualTree.Column contextColumn;
        private Infralution.Controls.VirtualTree.Column cpuCallerColumn;
        private Infralution.Controls.VirtualTree.Column eventColumn;
        private Infralution.Controls.VirtualTree.Column fileColumn;
        private Infralution.Controls.VirtualTree.Column cpuSelfColumn;
        private Infralution.Controls.VirtualTree.Column cpuCalleeColumn;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator4;
        /// <summary>
        /// Navigation buttons; like the other ToolStripButtons they only raise Click, and what each
        /// one moves to depends on the handlers attached to them.
        /// </summary>
        private System.Windows.Forms.ToolStripButton nextButton;
        private System.Windows.Forms.ToolStripButton previousButton;
        private System.Windows.Forms.ToolStripButton jumpButton;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator5;
        /// <summary>
        /// Menu items for expanding, collapsing, selecting and sorting; as with the other menu
        /// fields, each appears only once it is added to a menu collection.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem expandAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collapseAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deselectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem invertMenuItem;
        private System.Windows.Forms.ToolStripSeparator menuSeparator6;
        private System.Windows.Forms.ToolStripMenuItem sortAscMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortDescMenuItem;
        /// <summary>
        /// Context menu named for a detail area, with items for copying, exporting and printing
        /// rows.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip detailContextMenu;
        private System.Windows.Forms.ToolStripMenuItem copyRowMenuItem;
        private System.Windows.Forms.ToolStripSeparator detailSeparator1;
        private System.Windows.Forms.ToolStripMenuItem copyAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportCsvMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportXmlMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewMenuItem;
        private System.Windows.Forms.ToolStripSeparator detailSeparator2;
        private System.Windows.Forms.ToolStripMenuItem layoutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem themeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fontMenuItem;
        private System.Windows.Forms.ToolStripMenuItem colorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lockMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unlockMenuItem;
        /// <summary>
        /// ToolStripSeparator fields only draw divider lines between neighboring items and raise no
        /// command of their own.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator separator7;
        private System.Windows.Forms.ToolStripMenuItem snapshotMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restoreMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator8;
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpTopicMenuItem;
        private System.Windows.Forms.ToolStripMenuItem feedbackMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem licenseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem registerMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator9;
        private System.Windows.Forms.ToolStripMenuItem tipMenuItem;
        private System.Windows.Forms.ToolStripMenuItem shortcutsMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator10;
        private System.Windows.Forms.ToolStripMenuItem settingsMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator11;
        private System.Windows.Forms.ToolStripSeparator separator12;
        /// <summary>
        /// Menu items for reordering, editing, bookmarking and switching view types; each is an
        /// independent field, so enabling or hiding one does not affect its neighbors.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem moveUpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem duplicateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mergeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem splitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookmarkMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unbookmarkMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextBookmarkMenuItem;
        private System.Windows.Forms.ToolStripMenuItem previousBookmarkMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearBookmarksMenuItem;
        private System.Windows.Forms.ToolStripMenuItem treeViewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listViewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gridViewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chartViewMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator13;
        /// <summary>
        /// Zoom-related menu items; lastZoom is a float, so any zoom factor they produce can be
        /// stored there without conversion.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem zoomInMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomOutMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator14;
        private System.Windows.Forms.ToolStripMenuItem resetZoomMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem centerMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator15;
        private System.Windows.Forms.ToolStripSeparator separator16;
        private System.Windows.Forms.ToolStripMenuItem pinMenuItem;
        /// <summary>
        /// Separate button named for searching on the callee side, alongside the searchEditBox
        /// input.
        /// </summary>
        private System.Windows.Forms.ToolStripButton calleeSearchButton;
        /// <summary>
        /// Column fields named for nodes, edges and weight differences, declared like the other
        /// VirtualTree columns.
        /// </summary>
        private Infralution.Controls.VirtualTree.Column nodeColumn;
        private Infralution.Controls.VirtualTree.Column edgeColumn;
        private Infralution.Controls.VirtualTree.Column weightDeltaColumn;
        /// <summary>
        /// Like parentBackground, this image is readonly and starts as null, so it can only change
        /// inside a constructor of this class.
        /// </summary>
        private readonly System.Drawing.Image calleeBackground = null;
        /// <summary>
        /// Grouping manager used for the caller tree
        /// </summary>
        private Pelreza.SpeedTracePro.TraceAnalyzer.GroupingManager callerGroupingManager;
        /// <summary>
        /// Grouping manager used for the callee tree
        /// </summary>
        private Pelreza.SpeedTracePro.TraceAnalyzer.GroupingManager calleeGroupingManager;

        /// <summary>
        /// The last zoom factor
        /// </summary>
        private float lastZoom = 0;

        /// <summary>
        /// The font used for drawing the column headers
        /// </summary>
        private System.Drawing.Font captionFont;
        #endregion
    }
}
