/*
 * A dockable document window that shows trace call data as a virtual tree of CallNode2 rows, with
 * menus, toolbars, a filter panel and a split layout. The constructor first builds the controls,
 * then hooks the tree's data callbacks (binding, children, cell data) and its sort, selection,
 * cell-editing and column-layout events to the form's handlers. It also hooks the displaySettings
 * panel's summary, reanalysis, path and refresh events. Ctrl+F runs the detail action from the
 * keyboard. A name typed into the edit column is recorded in editedValues, applied to the node's
 * DisplayName, and the tree rows are then refreshed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infralution.Controls.VirtualTree;

using TraceViewer;

using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView: DockContent, ITraceView, IContextMenuHandler
    {
        private const string FontFamilyName = "Microsoft Sans Serif";
        private AnalysisSession detailPane;
        private NodeList<CallNode2> nodeList;
        private string caption;
        private FunctionCollection functions;
        private TraceData NodeKind;
        private bool? lastCheckedState;
        private bool? lastEnabledState;
        private System.Windows.Forms.Timer refreshTimer;
        private int refreshCount;
        private TraceTree tree;
        private ToolStripMenuItem menuItem1;
        private ToolStripMenuItem menuItem2;
        private ToolStripMenuItem menuItem3;
        private ToolStripMenuItem menuItem4;
        private ToolStripMenuItem menuItem5;
        private bool layoutPending;
        private ToolStripMenuItem menuItem6;
        private FilterState displaySettings;
        private ToolStripMenuItem menuItem7;
        private ToolStripMenuItem menuItem8;
        private ToolStripMenuItem menuItem9;
        private Column column1;
        private Column editColumn;
        private Column callsColumn;
        private Column callsPercentColumn;
        private Column ownTimeColumn;
        private Column ownTimePercentColumn;
        private Column methodTimeColumn;
        private Column methodTimePercentColumn;
        private Column ValueColumn;
        private Column NameColumn;
        private Column column2;
        private Column column3;
        private Column column4;
        private Column column5;
        private Column column6;
        private Column column7;
        private Column column8;
        private Column column9;
        private Column column10;
        private Column column11;
        private Column column12;
        private IContainer components;
        private ContextMenuStrip rowContextMenu;
        private ContextMenuStrip columnContextMenu;
        private ToolStripMenuItem menuItem10;
        private ToolStripMenuItem menuItem11;
        private ToolStripMenuItem menuItem12;
        private ToolStripMenuItem menuItem13;
        private ToolStripMenuItem menuItem14;
        private ToolStripMenuItem menuItem15;
        private ToolStripMenuItem menuItem16;
        private ToolStripMenuItem menuItem17;
        private ToolStripMenuItem menuItem18;
        private ToolStripMenuItem menuItem19;
        private ToolStripMenuItem menuItem20;
        private ToolStripMenuItem menuItem21;
        private ToolStripMenuItem selectThreadButton;
        private ToolStripMenuItem expandRecursionButton;
        private ToolStripMenuItem menuItem22;
        private MenuStrip menuStrip;
        private ToolStripMenuItem menuItem23;
        private ToolStripMenuItem menuItem24;
        private ToolStripMenuItem menuItem25;
        private ToolStripMenuItem menuItem26;
        private ToolStripMenuItem menuItem27;
        private ToolStripMenuItem menuItem28;
        private ToolStripMenuItem menuItem29;
        private SplitContainer splitContainer;
        private ToolStripMenuItem menuItem30;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton5;
        private ToolStripButton ShowAllButton;
        private ToolStripButton toolStripButton6;
        private ToolStripButton toolStripButton7;
        private ToolStripButton toolStripButton8;
        private ToolStripButton toolStripButton9;
        private ToolStripButton toolStripButton10;
        private ToolStripButton toolStripButton11;
        private ToolStripButton toolStripButton12;
        private ToolStripButton toolStripButton13;
        private ToolStripButton toolStripButton14;
        private ToolStripButton toolStripButton15;
        private ToolStripButton toolStripButton16;
        private ToolStripButton toolStripButton17;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem menuItem31;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem menuItem32;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStrip toolStrip;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripTextBox toolStripTextBox1;
        private ToolStripMenuItem menuItem33;
        private ToolStripMenuItem menuItem34;
        private ToolStripMenuItem menuItem35;
        private ToolStripMenuItem menuClearTimeFilter;
        private ToolStripMenuItem menuItem36;
        private ToolStripMenuItem menuItem37;
        private ToolStripContainer toolStripContainer;
        private ToolStripLabel toolStripLabel2;
        private ToolStripTextBox toolStripTextBox2;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripButton toolStripButton18;
        private ToolStripMenuItem menuItem38;
        private Column column13;
        private Column column14;
        private Column prefixColumn;
        private Column info1Column;
        private Column column15;
        private Column column16;
        private Column column17;
        private Column column18;
        private Column column19;
        private Column column20;
        private Column column21;
        private Column column22;
        private Column column23;
        private Column column24;
        private Column column25;
        private Column column26;
        private Column column27;
        private MenuItem legacyMenuItem;
        private ObjectRowBinding rowBinding1;
        private ObjectRowBinding rowBinding2;
        private CallTreeModel callTreeModel;
        private FileTreeController fileTreeController;
        private float cachedZoom;
        private Font cachedFont;
        private SelectionDialog selectionDialog;
        private int lastRowIndex;
        private SearchCriteria session = new SearchCriteria();
        private readonly ArrayList history = new ArrayList();
        private NodeComparer columnState = new NodeComparer();
        private double percentThreshold = 1.0;
        /// <summary>
        /// Holds the text typed into the edit column for each node; HandleSetCellValue writes it,
        /// and a later edit of the same node replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<CallNode2, string> editedValues = new Dictionary<CallNode2, string>();
        private readonly Dictionary<string, bool> visibleColumns = new Dictionary<string, bool>();
        private readonly TypedNavigationHistory<CallNode2> navigationHistory = new TypedNavigationHistory<CallNode2>();
        private readonly Dictionary<string, CallNode2> showedGroups = new Dictionary<string, CallNode2>();
        private SearchState searchState = new SearchState();
        private CallNode2 excludeFunctionGroup = new CallNode2();
        private readonly CallNode2 functionGroupForChangeEdit = new CallNode2();

        /// <summary>
        /// Wiring happens only after the controls exist, so every event below stays connected for
        /// the lifetime of the form.
        /// </summary>
        public FunctionView()
        {
            // The lines after this dereference tree, splitContainer, the columns and the menu
            // items, so the controls must be created first.
            InitializeComponent();
            tree.EnableIndentIndication = false;
            // Besides this handler, SizeChanged is hooked further down, so the splitter is updated
            // on layout passes as well as on resizes.
            Layout += UpdateSplitterLayout;
            splitContainer.Panel1MinSize = 20;
            prefixColumn.PrefixColumn = true;
            displaySettings.ShowHideColors = false;
            // A double-click on a cell goes to the same handler used for node changes, so
            // double-clicking a row acts like picking that node.
            tree.CellDoubleClick += OnSelectedNodeChanged;
            // Highlight columns are registered by the column's Name string, not by the Column
            // object.
            tree.HighlightColumns.Add(info1Column.Name);
            tree.HighlightColumns.Add(NameColumn.Name);
            // These callbacks make the tree virtual: rows, their children and cell contents are
            // requested from the handlers on demand, not built up front.
            tree.GetBinding += OnGetRowBinding;
            tree.GetChildren += OnGetChildren;
            // Edits made in cells reach HandleSetCellValue, which acts only on the edit column.
            tree.SetCellValue += HandleSetCellValue;
            tree.GetCellData += OnGetCellData;
            tree.ToolTipComponent = new ToolTip();
            tree.SortColumnChanged += OnSortChanged;
            tree.SelectionChanged += OnSelectionChanged;
            // With the root row hidden, the root's children appear as the top level of the tree.
            tree.ShowRootRow = false;
            // The column-customize dialog title is read from the string table by numeric id
            // instead of from a literal.
            tree.ColumnCustomizeFormTitle = StringTable.ReadString(85094);
            tree.ColumnLayoutChanged += OnSaveColumnLayout;
            tree.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.FullRow;
            // Restricting DockAreas to Document means this window can only be docked as a document
            // tab, not as a side tool window.
            DockAreas = DockAreas.Document;
            SizeChanged += OnResizeLayout;
            Closing += OnClosing;
            // Both buttons start disabled, so they stay inert until other code enables them.
            selectThreadButton.Enabled = false;
            expandRecursionButton.Enabled = false;
            // The filter panel reports user actions through these events, and this form carries
            // them out.
            displaySettings.SummaryToggled += ToggleSummaryPanel;
            displaySettings.ReanalysisRequested += RequestReanalysis;
            displaySettings.PathClicked += OpenPath;
            displaySettings.RefreshRequested += DispatchRefresh;
            displaySettings.SetCaption(StringTable.ReadString(85161));
            // The clear-time-filter item is usable only when Program.ShowDialogs is true, and this
            // is set once at construction.
            menuClearTimeFilter.Enabled = Program.ShowDialogs;
            toolStrip.Renderer = new ChartSetup();
            // This changes the shared static icon bitmap itself, so every user of
            // Icons.ProtectedMethod sees white drawn as transparent, and the call repeats for each
            // new view.
            Icons.ProtectedMethod.MakeTransparent(Color.White);
        }

        /// <summary>
        /// Static, so the value is shared by every FunctionView instance, not kept per window.
        /// </summary>
        private static bool AutoFitColumns = true;

        public event EventHandler DataChanged;

        public event LoadProgressHandler LoadProgress;

        public event WasCanceledHandler WasCanceled;

        /// <summary>
        /// Read from the shared TraceSession2 clock on each access rather than cached, so it always
        /// reflects the clock's current Ticks.
        /// </summary>
        private long TotalTicks {
            get { return TraceSession2.Clock.Ticks; }
        }

        protected override void Dispose(bool disposing)
        {
            // On an explicit Dispose the designer components are released before the base Dispose.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Ctrl+F is handled before the focused control sees it. The detail action runs with null
        /// sender and args, so that handler must not rely on them. The key is still passed on to
        /// the base, and its result is returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.F | Keys.Control))
            {
                OnShowDetailClicked(null, null);
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Acts only on edits in editColumn whose row item is a CallNode2; other edits return
        /// without changing anything. For example, renaming a row to "Init" stores "Init" in
        /// editedValues, sets it as the node's DisplayName and then redraws the rows.
        /// </summary>
        private void HandleSetCellValue(object sender, SetCellValueEventArgs e)
        {
            if (e.Column != editColumn)
            {
                return;
            }
            CallNode2 node = e.Row.Item as CallNode2;
            if (node == null)
            {
                return;
            }
            // The new value is turned into a string, so a non-string editor value is kept as its
            // ToString form.
            string value = e.NewValue.ToString();
            editedValues[node] = value;
            // The name is set on the node as well as recorded in editedValues, so the display and
            // the stored edit agree.
            node.DisplayName = value;
            // Without this refresh, the row would keep drawing its old name until the next repaint
            // of the data.
            tree.UpdateRowData();
        }
    }
}
