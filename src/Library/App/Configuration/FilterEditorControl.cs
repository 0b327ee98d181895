/*
 * Edits an ordered list of filter entries in a virtual tree grid, and loads and saves that list as
 * profile or trace filter XML. Entries is the model: the tree pulls rows through OnGetChildren and
 * cell values through OnGetCellData. OnSetCellValue writes edits back and posts a refresh that
 * updates the summary flags, re-sorts Entries with sorter and reselects the edited row. Mode,
 * applied by the constructor, decides which columns remain and how adding, loading and saving
 * treat groups, layers, factors and colors. Derived classes hook in through the virtual
 * BuildChildren, FindLayerGroup and OnAddEntry methods, and through the empty OnEntriesChanged,
 * OnItemsChanged and OnEntryEdited methods.
 */
namespace App.Configuration
{
    using Pelreza.Controls.TreeListEditor;
    using Pelreza.SpeedTrace.Migration;
    using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
    using Pelreza.SpeedTrace.Migration.TraceFilterV1_3;
    using static Pelreza.SpeedTrace.TraceProcessing.FilterEntry;
    using static Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    /// <summary>
    /// Hosts a toolbar, a context menu and a FilterTreeControl inside a ToolStripContainer, all
    /// created in InitializeComponent. The tree holds no rows of its own: changes to Entries appear
    /// only after UpdateRows, which the refresh paths call.
    /// </summary>
    public class FilterEditorControl : UserControl
    {
        /// <summary>
        /// Backing field for Mode. The default constructor sets it directly without running the
        /// Mode setter, so no columns are removed in that case.
        /// </summary>
        private NodeKind mode;
        /// <summary>
        /// Bound to OnRefresh in Initialize and run through filterTree.Invoke by RefreshTree and
        /// RefreshAsync. A null argument means refresh without reselecting a row.
        /// </summary>
        public PathHandler RefreshCallback;
        /// <summary>
        /// The rows shown at tree level 0, and the source for VisibleItems, saving and button
        /// state. LoadEntries and OnSortColumnChanged replace the list object instead of refilling
        /// it, so a reference held across those calls goes stale.
        /// </summary>
        protected List<FilterEntry2> Entries;
        /// <summary>
        /// Set to 1 in Initialize. In Default mode OnAddEntry subtracts it from the root child
        /// count, so its renumbering loop stops before the summary row.
        /// </summary>
        private int summaryRowCount;
        /// <summary>
        /// Passed to each ListTypeEditor that OnGetCellData builds for the function column in Tall
        /// mode.
        /// </summary>
        private FilterSettings settings;
        /// <summary>
        /// Bound as the DataSource of each layer combo box built in OnGetCellData. It is sorted
        /// after a profile import and cleared by OnClearClick.
        /// </summary>
        private List<string> layers;
        /// <summary>
        /// Recreated on every search keystroke and stopped on its first tick. This gives a 100 ms
        /// pause after typing before the tree filters again.
        /// </summary>
        private System.Windows.Forms.Timer searchTimer;
        private IContainer components;
        private FilterTreeControl filterTree;
        private Infralution.Controls.VirtualTree.CellEditor groupEditor;
        private Infralution.Controls.VirtualTree.CellEditor factorEditor;
        private Infralution.Controls.VirtualTree.Column functionColumn;
        private Infralution.Controls.VirtualTree.CellEditor valueEditor;
        private Infralution.Controls.UniversalEditBox valueEditBox;
        private Infralution.Controls.UniversalEditBox textEditBox;
        private NumericUpDown groupUpDown;
        private NumericUpDown factorUpDown;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem addMenuItem;
        private ToolStripMenuItem deleteMenuItem;
        private ToolStripMenuItem clearMenuItem;
        private ToolStripMenuItem editMenuItem;
        private ToolStripSeparator menuSeparator2;
        private Infralution.Controls.VirtualTree.Column includedColumn;
        private Infralution.Controls.VirtualTree.Column excludedColumn;
        private Infralution.Controls.VirtualTree.CellEditor checkBoxEditor;
        private CheckBox checkBox;
        private Infralution.Controls.VirtualTree.Column indexColumn;
        private ToolTip toolTip;
        private ToolStrip toolStrip;
        private ToolStripButton addButton;
        private ToolStripButton deleteButton;
        private ToolStripButton moveDownButton;
        private ToolStripButton moveUpButton;
        private ToolStripContainer toolStripContainer;
        private Infralution.Controls.VirtualTree.CellEditor readOnlyCheckBoxEditor;
        private CheckBox readOnlyCheckBox;
        private ToolStripSeparator toolSeparator;
        private ToolStripButton saveButton;
        private ToolStripButton openButton;
        private Infralution.Controls.VirtualTree.Column groupColumn;
        private ToolStripMenuItem appendMenuItem;
        private ToolStripSeparator menuSeparator1;
        private Infralution.Controls.VirtualTree.Column layerColumn;
        private Infralution.Controls.VirtualTree.CellEditor layerEditor;
        private Infralution.Controls.VirtualTree.Column moduleColumn;
        private Infralution.Controls.VirtualTree.CellEditor textEditor;
        private Infralution.Controls.VirtualTree.Column colorColumn;
        private Infralution.Controls.VirtualTree.CellEditor textEditor2;
        private Infralution.Controls.VirtualTree.Column factorColumn;
        private Infralution.Controls.VirtualTree.Column optimizationColumn;
        private ToolStripSeparator searchSeparator;
        private ToolStripLabel searchLabel;
        protected ToolStripTextBox searchBox;
        private ToolStripButton showAllButton;
        /// <summary>
        /// Replaced with a new ComboBox each time the layer cell's data is requested.
        /// </summary>
        protected ComboBox layerCombo = new ComboBox();
        /// <summary>
        /// Compares FilterEntry2 items for Entries.Sort. OnSortColumnChanged sets its direction and
        /// column name.
        /// </summary>
        protected EntrySorter sorter = new EntrySorter();
        /// <summary>
        /// The single summary row, appended after the entries in Default mode by BuildChildren and
        /// VisibleItems. UpdateSummaryEntry derives its flags, and its check boxes use the disabled
        /// editor. The mode constructor replaces it with one built for that mode.
        /// </summary>
        private SummaryEntry summaryEntry = new SummaryEntry(NodeKind.Default);

        /// <summary>
        /// Leaves the Mode setter unrun, so every column built in InitializeComponent stays in the
        /// tree and the toolbar keeps its design-time state.
        /// </summary>
        public FilterEditorControl()
        {
            this.mode = NodeKind.Default;
            this.Initialize();
        }

        /// <summary>
        /// Initialize has to run before Mode is assigned, because the setter works on columns and
        /// buttons that InitializeComponent creates.
        /// </summary>
        public FilterEditorControl(NodeKind mode)
        {
            this.Initialize();
            this.summaryEntry = new SummaryEntry(mode);
            this.Mode = mode;
        }

        /// <summary>
        /// Exposes the same filterTree instance typed as the base VirtualTree. OnAddEntry and
        /// AddEmptyLayerEntry use it for selection and editing.
        /// </summary>
        protected Infralution.Controls.VirtualTree.VirtualTree VisualTree
        {
            get
            {
                return this.filterTree;
            }
        }

        /// <summary>
        /// The setter only removes columns, recolors headers and changes captions; it never adds a
        /// column back. Assigning Mode twice therefore leaves out every column that either
        /// assignment removed.
        /// </summary>
        public NodeKind Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                this.mode = value;
                // Compact shows the open and save buttons and keeps only the group, included,
                // excluded and function columns, with the group header highlighted.
                if (this.mode == NodeKind.Compact)
                {
                    this.toolSeparator.Visible = true;
                    this.openButton.Visible = true;
                    this.saveButton.Visible = true;
                    this.includedColumn.Caption = StringTable.ReadString(0x207);
                    this.excludedColumn.Caption = StringTable.ReadString(550);
                    this.functionColumn.Caption = StringTable.ReadString(0x239);
                    this.filterTree.Columns.Remove(this.indexColumn);
                    if (this.filterTree.Columns.Contains(this.layerColumn))
                    {
                        this.filterTree.Columns.Remove(this.layerColumn);
                        this.filterTree.Columns.Remove(this.moduleColumn);
                        this.filterTree.Columns.Remove(this.colorColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.factorColumn))
                    {
                        this.filterTree.Columns.Remove(this.factorColumn);
                        this.filterTree.Columns.Remove(this.optimizationColumn);
                    }
                    this.groupColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
                }
                else if (this.mode == NodeKind.Default)
                {
                    // Default keeps the index, included, excluded and function columns and
                    // highlights the two flag headers.
                    if (this.filterTree.Columns.Contains(this.groupColumn))
                    {
                        this.filterTree.Columns.Remove(this.groupColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.layerColumn))
                    {
                        this.filterTree.Columns.Remove(this.layerColumn);
                        this.filterTree.Columns.Remove(this.moduleColumn);
                        this.filterTree.Columns.Remove(this.colorColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.factorColumn))
                    {
                        this.filterTree.Columns.Remove(this.factorColumn);
                        this.filterTree.Columns.Remove(this.optimizationColumn);
                    }
                    this.includedColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
                    this.excludedColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
                }
                else if (this.mode == NodeKind.Custom)
                {
                    // Custom has the same column set as Default and differs only in the function
                    // column caption.
                    if (this.filterTree.Columns.Contains(this.groupColumn))
                    {
                        this.filterTree.Columns.Remove(this.groupColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.layerColumn))
                    {
                        this.filterTree.Columns.Remove(this.layerColumn);
                        this.filterTree.Columns.Remove(this.moduleColumn);
                        this.filterTree.Columns.Remove(this.colorColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.factorColumn))
                    {
                        this.filterTree.Columns.Remove(this.factorColumn);
                        this.filterTree.Columns.Remove(this.optimizationColumn);
                    }
                    this.includedColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
                    this.excludedColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
                    this.functionColumn.Caption = StringTable.ReadString(0x272);
                }
                else if (this.mode == NodeKind.Wide)
                {
                    // Wide keeps the index, included, excluded, layer, color, function and module
                    // columns. The layer column becomes the main (tree) column, and the module and
                    // function columns show only while OnGetColumnInContext reports them in
                    // context.
                    if (this.filterTree.Columns.Contains(this.groupColumn))
                    {
                        this.filterTree.Columns.Remove(this.groupColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.factorColumn))
                    {
                        this.filterTree.Columns.Remove(this.factorColumn);
                        this.filterTree.Columns.Remove(this.optimizationColumn);
                    }
                    this.filterTree.EnableIndentIndication = false;
                    this.filterTree.MainColumn = this.layerColumn;
                    this.moduleColumn.ContextSensitive = true;
                    this.functionColumn.ContextSensitive = true;
                    // This handler is added on each assignment of Wide, so assigning Wide twice
                    // subscribes it twice.
                    this.filterTree.GetColumnInContext += new Infralution.Controls.VirtualTree.GetColumnInContextHandler(this.OnGetColumnInContext);
                    this.layerColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
                    this.colorColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
                }
                else if (this.mode == NodeKind.Tall)
                {
                    // Tall keeps the index, function, factor and optimization columns and makes
                    // the function column the main column.
                    if (this.filterTree.Columns.Contains(this.groupColumn))
                    {
                        this.filterTree.Columns.Remove(this.groupColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.includedColumn))
                    {
                        this.filterTree.Columns.Remove(this.includedColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.excludedColumn))
                    {
                        this.filterTree.Columns.Remove(this.excludedColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.moduleColumn))
                    {
                        this.filterTree.Columns.Remove(this.moduleColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.layerColumn))
                    {
                        this.filterTree.Columns.Remove(this.layerColumn);
                    }
                    if (this.filterTree.Columns.Contains(this.colorColumn))
                    {
                        this.filterTree.Columns.Remove(this.colorColumn);
                    }
                    this.functionColumn.Caption = StringTable.ReadString(0x289);
                    this.filterTree.MainColumn = this.functionColumn;
                    this.factorColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
                    this.optimizationColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
                }
            }
        }

        /// <summary>
        /// Used only in Wide mode for the context-sensitive module and function columns. They are
        /// in context when at least one top-level row is expanded, and out of context when there is
        /// no root row. The loop does not stop at the first expanded row, but the result is the
        /// same.
        /// </summary>
        private void OnGetColumnInContext(object sender, Infralution.Controls.VirtualTree.GetColumnInContextEventArgs e)
        {
            if (this.filterTree.RootRow == null)
            {
                e.InContext = false;
            }
            else
            {
                bool inContext = false;
                for (int i = 0; i < this.filterTree.RootRow.NumChildren; i++)
                {
                    if (this.filterTree.RootRow.ChildRowByIndex(i).Expanded)
                    {
                        inContext = true;
                    }
                }
                e.InContext = inContext;
            }
        }

        /// <summary>
        /// OnAddResolvedClick and OnEditClick invoke this directly with an entry's pattern and a
        /// ref flag. The returned object is read as a string pattern. If there is no subscriber,
        /// those direct invocations throw, and their catch blocks end the action with no change
        /// made.
        /// </summary>
        public event ResolveMethodHandler FilterChanged;

        /// <summary>
        /// Builds a new ArrayList on each get. It leaves out placeholder rows and rows whose
        /// pattern and module path are both empty. In Default mode summaryEntry is appended last,
        /// so the count is at least 1 there. Saving, CreateProfileFilter and RenumberEntries read
        /// this list, not Entries.
        /// </summary>
        public virtual ArrayList VisibleItems
        {
            get
            {
                ArrayList visibleItems = new ArrayList();
                foreach (FilterEntry2 entry in this.Entries)
                {
                    if (!(entry is PlaceholderEntry))
                    {
                        if (!string.IsNullOrEmpty(entry.FunctionPattern) || !string.IsNullOrEmpty(entry.ModulePath))
                        {
                            visibleItems.Add(entry);
                        }
                    }
                }
                if (this.mode == NodeKind.Default)
                {
                    visibleItems.Add(this.summaryEntry);
                }
                return visibleItems;
            }
        }

        /// <summary>
        /// The tree's DataSource receives the whole list. Entries receives only the FilterEntry2
        /// items, numbered from 1 and passed through the pairing rule of LoadEntries; items of
        /// other types are skipped.
        /// </summary>
        public void SetDataSource(ArrayList items)
        {
            this.filterTree.DataSource = items;
            List<FilterEntry2> entries = new List<FilterEntry2>();
            foreach (object item in items)
            {
                FilterEntry2 entry = item as FilterEntry2;
                if (entry != null)
                {
                    entries.Add(entry);
                }
            }
            this.LoadEntries(entries, 1);
            this.RefreshTree();
        }

        /// <summary>
        /// Rebuilds Entries from source in order, numbering kept entries from startIndex upward.
        /// Entries whose pattern equals string 670 are not kept, but they still become previous.
        /// Worked example with start 1 and source [X, A included, A excluded, B]: X gets 1, A gets
        /// 2 and is then removed, the second A is dropped, and B gets 3, because the counter does
        /// not go back.
        /// </summary>
        private void LoadEntries(List<FilterEntry2> source, int startIndex)
        {
            this.Entries = new List<FilterEntry2>();
            FilterEntry2 previous = null;
            foreach (FilterEntry2 entry in source)
            {
                if (previous != null)
                {
                    if (entry.FunctionPattern == previous.FunctionPattern)
                    {
                        // A pair counts only when both flags are inverted: an included-only entry
                        // followed by an excluded-only one with the same pattern. Two identical
                        // entries are both kept. After a match, previous still refers to the
                        // removed entry.
                        if (entry.IsIncluded == !previous.IsIncluded)
                        {
                            if (entry.IsExcluded == !previous.IsExcluded)
                            {
                                this.Entries.Remove(previous);
                                continue;
                            }
                        }
                    }
                }
                if (entry.FunctionPattern != StringTable.ReadString(670))
                {
                    this.Entries.Add(entry);
                    entry.Index = startIndex++;
                }
                previous = entry;
            }
            // In Default mode, the last processed entry is removed if its pattern equals string
            // 0x181. If that entry was never kept, Remove finds nothing.
            if ((this.mode == NodeKind.Default) && (previous != null) && (previous.FunctionPattern == StringTable.ReadString(0x181)))
            {
                this.Entries.Remove(previous);
            }
            this.OnEntriesChanged();
        }

        /// <summary>
        /// Hook that runs after Entries changes: in LoadEntries, AddEntry, InsertEntry, the delete,
        /// clear, move and add handlers, and UpdateSummaryEntry before every refresh. An override
        /// therefore runs several times per user action. OnTreeKeyDown and OnSortColumnChanged do
        /// not call it.
        /// </summary>
        protected virtual void OnEntriesChanged()
        {
        }

        /// <summary>
        /// The setter changes both the UserControl's Enabled and the tree's own TreeEnabled. The
        /// getter reads only base.Enabled.
        /// </summary>
        public bool TreeEnabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                this.filterTree.TreeEnabled = value;
            }
        }

        public FilterSettings Settings
        {
            get
            {
                return this.settings;
            }
            set
            {
                this.settings = value;
            }
        }

        /// <summary>
        /// Shared by both constructors. It wires the selection events, which InitializeComponent
        /// does not wire, and hides the root row so entries appear as top-level rows. It also
        /// starts Entries empty.
        /// </summary>
        private void Initialize()
        {
            this.Layers = new List<string>();
            this.InitializeComponent();
            this.filterTree.SelectionChanging += new Infralution.Controls.VirtualTree.SelectionChangingHandler(this.OnSelectionChanging);
            this.filterTree.SelectionChanged += new EventHandler(this.OnSelectionChanged);
            this.filterTree.ShowRootRow = false;
            this.RefreshCallback = new PathHandler(this.OnRefresh);
            this.Entries = new List<FilterEntry2>();
            this.summaryRowCount = 1;
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            this.UpdateButtons();
        }

        /// <summary>
        /// Cancels any selection change whose start or end row holds a SummaryEntry. As a result
        /// the summary row can be neither selected nor used as either end of a range.
        /// </summary>
        private void OnSelectionChanging(object sender, Infralution.Controls.VirtualTree.SelectionChangingEventArgs e)
        {
            if (e.StartRow != null)
            {
                if (e.StartRow.Item is SummaryEntry)
                {
                    e.Cancel = true;
                }
            }
            if (e.EndRow != null)
            {
                if (e.EndRow.Item is SummaryEntry)
                {
                    e.Cancel = true;
                }
            }
        }

        private void OnGetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            this.BuildChildren(sender, e);
        }

        /// <summary>
        /// Virtual, so a derived class can supply nested rows. Here only the root (level 0) gets
        /// children: Entries, followed by summaryEntry in Default mode. Deeper rows get an empty
        /// list. The result is filtered through MatchesSearch, so a search can hide the summary row
        /// as well. If an exception occurs, e.Children stays unset.
        /// </summary>
        protected virtual void BuildChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            try
            {
                List<FilterEntry2> children = new List<FilterEntry2>();
                if (e.Row.Level == 0)
                {
                    children.AddRange(this.Entries);
                    if (this.mode == NodeKind.Default)
                    {
                        children.Add(this.summaryEntry);
                    }
                }
                e.Children = children.FindAll(new Predicate<FilterEntry2>(this.MatchesSearch));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// In Compact mode only, GetGroupStyle chooses the row style and applies it to both odd and
        /// even rows. Row shading then follows the group number, not the row position.
        /// </summary>
        private void OnGetRowData(object sender, Infralution.Controls.VirtualTree.GetRowDataEventArgs e)
        {
            FilterEntry2 row = e.Row.Item as FilterEntry2;
            if (row != null)
            {
                if (this.mode == NodeKind.Compact)
                {
                    Infralution.Controls.Style style = GetGroupStyle(row, e.RowData.OddStyle, e.RowData.EvenStyle);
                    e.RowData.EvenStyle = style;
                    e.RowData.OddStyle = style;
                }
            }
        }

        /// <summary>
        /// Runs once per cell and dispatches on e.Column.Name. InitializeComponent sets those names
        /// from the same string-table entries: 388 index, 496 layer, 758 color, 471 function, 781
        /// module, 417 included, 444 excluded, 806 group, 839 factor, 864 optimization. Each branch
        /// sets the shown value and chooses an editor, or null for no editor. Rows whose item is
        /// not a FilterEntry2 get nothing.
        /// </summary>
        private void OnGetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            try
            {
                FilterEntry2 item = e.Row.Item as FilterEntry2;
                if (item == null)
                {
                    return;
                }
                LayerGroup group = item as LayerGroup;
                if (item is SummaryEntry)
                {
                    e.CellData.ToolTip = StringTable.ReadString(677);
                }
                if (this.mode == NodeKind.Compact)
                {
                    Infralution.Controls.Style style = GetGroupStyle(item, e.CellData.OddStyle, e.CellData.EvenStyle);
                    e.CellData.EvenStyle = style;
                    e.CellData.OddStyle = style;
                }
                string name = e.Column.Name;
                // Shows the row's position, not entry.Index. A top-level row at ChildIndex 4 shows
                // 5. A nested row at ChildIndex 2 under a parent at ChildIndex 1 shows "2", then
                // string 909, then "3". The summary row shows nothing.
                if (name == StringTable.ReadString(388))
                {
                    if (item is SummaryEntry)
                    {
                        return;
                    }
                    if (e.Row.ParentRow.ParentRow != null)
                    {
                        Infralution.Controls.VirtualTree.CellData data = e.CellData;
                        data.Value = (e.Row.ParentRow.ChildIndex + 1).ToString() + StringTable.ReadString(909) + (e.Row.ChildIndex + 1).ToString();
                    }
                    else
                    {
                        e.CellData.Value = e.Row.ChildIndex + 1;
                    }
                }
                else if (name == StringTable.ReadString(496))
                {
                    e.CellData.Value = item.Layer;
                    // A new combo box and CellEditor are built on each request and bound to
                    // Layers, so the editor offers whatever Layers holds at that moment.
                    this.layerCombo = new ComboBox();
                    this.layerCombo.DataSource = this.Layers;
                    this.layerEditor = new Infralution.Controls.VirtualTree.CellEditor();
                    this.layerEditor.Control = this.layerCombo;
                    e.CellData.Editor = this.layerEditor;
                }
                else if (name == StringTable.ReadString(758))
                {
                    // Only LayerGroup rows show a color swatch, with a 22 by 14 preview, edited
                    // through valueEditor. Other rows leave this cell empty.
                    if (group != null)
                    {
                        e.CellData.ShowPreview = true;
                        e.CellData.PreviewSize = new Size(0x16, 14);
                        e.CellData.Value = group.Color;
                        e.CellData.Editor = this.valueEditor;
                    }
                }
                else if (name == StringTable.ReadString(471))
                {
                    // Summary and LayerGroup rows get no editor. In Wide mode every row returns at
                    // the Wide check, which leaves other rows with the column's own textEditor.
                    // Outside Wide, placeholder rows show an empty value, and every row gets a
                    // ListTypeEditor built with settings in Tall mode or a LayerPickerEditor
                    // otherwise.
                    e.CellData.Value = item.FunctionPattern;
                    if (item is SummaryEntry)
                    {
                        e.CellData.TypeEditor = null;
                        e.CellData.Editor = null;
                        return;
                    }
                    if (group != null)
                    {
                        e.CellData.Editor = null;
                        e.CellData.TypeEditor = null;
                    }
                    if (this.Mode == NodeKind.Wide)
                    {
                        return;
                    }
                    if (item is PlaceholderEntry)
                    {
                        e.CellData.ShowPreview = false;
                        e.CellData.Value = "";
                        e.CellData.DrawPreviewBorder = false;
                        if (this.Mode == NodeKind.Tall)
                        {
                            ListTypeEditor listEditor = new ListTypeEditor(this.settings);
                            e.CellData.TypeEditor = listEditor;
                        }
                        else
                        {
                            LayerPickerEditor picker = new LayerPickerEditor();
                            e.CellData.TypeEditor = picker;
                            picker.IsPaintSupported = false;
                        }
                    }
                    else
                    {
                        if (this.Mode == NodeKind.Tall)
                        {
                            ListTypeEditor listEditor = new ListTypeEditor(this.settings);
                            e.CellData.TypeEditor = listEditor;
                        }
                        else
                        {
                            LayerPickerEditor picker = new LayerPickerEditor();
                            e.CellData.TypeEditor = picker;
                            picker.IsPaintSupported = false;
                            // += copies the delegates the event holds at this moment. An editor
                            // built earlier does not see subscribers added later, and an empty
                            // event adds nothing.
                            picker.ValueRequested += this.FilterChanged;
                        }
                        e.CellData.ShowPreview = false;
                    }
                }
                else if (name == StringTable.ReadString(781))
                {
                    // Ordinary rows edit the module path through textEditor. Summary and
                    // LayerGroup rows get no editor.
                    e.CellData.Value = item.ModulePath;
                    if (item is SummaryEntry)
                    {
                        e.CellData.Editor = null;
                    }
                    else
                    {
                        e.CellData.Editor = this.textEditor;
                    }
                    if (group != null)
                    {
                        e.CellData.Editor = null;
                    }
                }
                else if (name == StringTable.ReadString(417))
                {
                    // In Wide mode only level-1 rows, the children of top-level rows, show and
                    // edit the flag; top-level rows get neither value nor editor. The summary row
                    // uses the disabled check box, so its flag shows but cannot change.
                    if ((e.Row.Level == 1) || (this.Mode != NodeKind.Wide))
                    {
                        e.CellData.Value = item.IsIncluded;
                        if (item is SummaryEntry)
                        {
                            e.CellData.Editor = this.readOnlyCheckBoxEditor;
                        }
                        else
                        {
                            e.CellData.Editor = this.checkBoxEditor;
                        }
                    }
                    else
                    {
                        e.CellData.Editor = null;
                    }
                }
                else if (name == StringTable.ReadString(444))
                {
                    // Same rule as the included column, applied to IsExcluded.
                    if ((e.Row.Level == 1) || (this.Mode != NodeKind.Wide))
                    {
                        e.CellData.Value = item.IsExcluded;
                        if (item is SummaryEntry)
                        {
                            e.CellData.Editor = this.readOnlyCheckBoxEditor;
                        }
                        else
                        {
                            e.CellData.Editor = this.checkBoxEditor;
                        }
                    }
                    else
                    {
                        e.CellData.Editor = null;
                    }
                }
                else if (name == StringTable.ReadString(806))
                {
                    // The group number shows and can be edited (1 to 255 through groupUpDown) only
                    // while the entry is included. Excluded or unmarked entries show an empty
                    // cell, and LayerGroup rows get no editor.
                    if (item.IsIncluded)
                    {
                        e.CellData.Value = item.Group;
                        e.CellData.Editor = this.groupEditor;
                    }
                    else
                    {
                        e.CellData.Value = null;
                        e.CellData.Editor = null;
                    }
                    if (group != null)
                    {
                        e.CellData.Editor = null;
                    }
                }
                else if (name == StringTable.ReadString(839))
                {
                    // The cell shows the inverse of the stored Factor, formatted with string 912.
                    // A stored 0.25 shows as 4, and OnSetCellValue inverts the value back. A
                    // stored 0 gives positive infinity, since double division does not throw.
                    double factor = 1d / item.Factor;
                    e.CellData.Editor = this.factorEditor;
                    e.CellData.Value = factor;
                    e.CellData.Format = StringTable.ReadString(912);
                }
                else if (name == StringTable.ReadString(864))
                {
                    e.CellData.Editor = this.textEditor;
                    e.CellData.Value = item.OptimizationType;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Group 0 gets a dark gray copy of the even style. Odd groups use the even style and even
        /// groups the odd style: group 3 gives 3 % 2 = 1 and evenStyle, group 2 gives oddStyle.
        /// Neighbouring group numbers therefore alternate in color, however many rows each group
        /// has.
        /// </summary>
        private static Infralution.Controls.Style GetGroupStyle(FilterEntry2 entry, Infralution.Controls.Style oddStyle, Infralution.Controls.Style evenStyle)
        {
            if (entry.Group == 0)
            {
                return new Infralution.Controls.Style(evenStyle) { BackColor = Color.DarkGray };
            }
            if ((entry.Group % 2) == 1)
            {
                return evenStyle;
            }
            return oddStyle;
        }

        /// <summary>
        /// Applies an edited cell value. A placeholder row is swapped for a real entry carrying the
        /// same values before the edit is applied, so the placeholder never holds user data.
        /// Afterwards the tree refresh is posted to the UI thread with BeginInvoke, so it runs once
        /// this handler returns.
        /// </summary>
        private void OnSetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e)
        {
            try
            {
                FilterEntry2 item = e.Row.Item as FilterEntry2;
                LayerGroup group = item as LayerGroup;
                if (item != null)
                {
                    FilterEntry2 original = item;
                    FilterEntry2 target = item;
                    // The swap copies Index, both flags, the pattern, the module path and the
                    // group. Layer, Factor and OptimizationType are not copied. After the swap,
                    // item and target refer to the same new entry, which AddEntry appends with its
                    // Wide and Compact rules.
                    if (item is PlaceholderEntry)
                    {
                        this.Entries.Remove(item);
                        item = new FilterEntry2(this.mode) {
                            Index = original.Index,
                            IsExcluded = original.IsExcluded,
                            IsIncluded = original.IsIncluded,
                            FunctionPattern = original.FunctionPattern,
                            ModulePath = original.ModulePath,
                            Group = original.Group
                        };
                        // OnAddEntry gives Index 0 when its reference entry has a Layer. Such a
                        // row is placed one past the list: with 6 entries left after the
                        // placeholder is removed, it gets 7.
                        if (original.Index == 0)
                        {
                            item.Index = this.Entries.Count + 1;
                        }
                        target = item;
                        this.AddEntry(target);
                    }
                    string name = e.Column.Name;
                    if (name == StringTable.ReadString(471))
                    {
                        string text = e.NewValue as string;
                        // A non-empty value that differs from the current pattern and is not
                        // string 670 is stored, with suffix string 385 appended if it is missing.
                        // String 670 and unchanged values are ignored. An empty string clears the
                        // pattern. A non-string value gives null text, which ends in the catch
                        // when EndsWith is called on it.
                        if (text != "")
                        {
                            if (text != StringTable.ReadString(670))
                            {
                                if (text != item.FunctionPattern)
                                {
                                    target.FunctionPattern = e.NewValue as string;
                                    if (!target.FunctionPattern.EndsWith(StringTable.ReadString(385)))
                                    {
                                        target.FunctionPattern = target.FunctionPattern + StringTable.ReadString(385);
                                    }
                                }
                            }
                        }
                        if (text == "")
                        {
                            item.FunctionPattern = e.NewValue as string;
                        }
                    }
                    else if (name == StringTable.ReadString(781))
                    {
                        // The module path follows the same rules as the function pattern: suffix
                        // string 385 is added, string 670 is ignored, and an empty string clears
                        // it.
                        string text = e.NewValue as string;
                        if (text != "")
                        {
                            if (text != StringTable.ReadString(670))
                            {
                                if (text != item.ModulePath)
                                {
                                    target.ModulePath = e.NewValue as string;
                                    if (!target.ModulePath.EndsWith(StringTable.ReadString(385)))
                                    {
                                        target.ModulePath = target.ModulePath + StringTable.ReadString(385);
                                    }
                                }
                            }
                        }
                        if (text == "")
                        {
                            item.ModulePath = e.NewValue as string;
                        }
                    }
                    else if (name == StringTable.ReadString(496))
                    {
                        // Layer edits are passed to the OnEntryEdited hook; this class itself
                        // stores no layer value here.
                        this.OnEntryEdited(e, item);
                    }
                    else if (name == StringTable.ReadString(758))
                    {
                        if (group != null)
                        {
                            group.Color = (Color) e.NewValue;
                        }
                    }
                    else if (name == StringTable.ReadString(417))
                    {
                        // Keeps the two flags exclusive. Ticking included clears excluded, and in
                        // Compact it also moves the entry from group 0 to group 1 when it had been
                        // excluded. Unticking included leaves excluded as it was.
                        bool included = (bool) e.NewValue;
                        item.IsIncluded = included;
                        if (included && item.IsExcluded)
                        {
                            if (this.mode == NodeKind.Compact)
                            {
                                item.Group = 1;
                            }
                            item.IsExcluded = false;
                        }
                    }
                    else if (name == StringTable.ReadString(444))
                    {
                        // Ticking excluded clears included. In Compact it also sets group 0, which
                        // GetGroupStyle paints dark gray.
                        bool excluded = (bool) e.NewValue;
                        item.IsExcluded = excluded;
                        if (excluded)
                        {
                            item.IsIncluded = false;
                            if (this.mode == NodeKind.Compact)
                            {
                                item.Group = 0;
                            }
                        }
                    }
                    else if (name == StringTable.ReadString(806))
                    {
                        try
                        {
                            // Convert.ToByte accepts 0 to 255. A 0 is stored and still answered
                            // with message 925. Values such as 300, or text that is not a number,
                            // throw: the same message shows and Group keeps its old value.
                            byte value = Convert.ToByte(e.NewValue);
                            item.Group = value;
                            if (value == 0)
                            {
                                MessageBox.Show(StringTable.ReadString(925));
                            }
                        }
                        catch (Exception)
                        {
                            MessageBox.Show(StringTable.ReadString(925));
                        }
                    }
                    else if (name == StringTable.ReadString(839))
                    {
                        // This inverts the shown value back, so typing 4 stores 0.25.
                        // factorUpDown's minimum of 1 keeps the divisor from being 0.
                        item.Factor = 1d / Convert.ToDouble(e.NewValue);
                    }
                    else if (name == StringTable.ReadString(864))
                    {
                        // NewValue is cast to OptimizationType; a value of another type throws
                        // into the catch.
                        item.OptimizationType = (OptimizationType) e.NewValue;
                    }
                }
                // An edit still open on the tree is completed before the refresh is posted.
                if (this.filterTree.EditRow != null)
                {
                    this.filterTree.CompleteEdit();
                }
                // The path is the parent followed by the item, or just the item for a top-level
                // row. After re-sorting, OnRefresh passes it to FindRow to reselect the edited
                // row.
                ArrayList rowPath = new ArrayList();
                if (item.Parent != null)
                {
                    rowPath.Add(item.Parent);
                }
                rowPath.Add(item);
                this.filterTree.BeginInvoke(new PathHandler(this.RefreshAsync), new object[] { rowPath });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hook called only for layer-column edits, with the event args and the edited entry; after
        /// a placeholder swap this is the new entry. This class does nothing here.
        /// </summary>
        protected virtual void OnEntryEdited(Infralution.Controls.VirtualTree.SetCellValueEventArgs e, FilterEntry2 entry)
        {
        }

        /// <summary>
        /// Outside Wide mode, the function column gets the control width minus the layer and index
        /// column widths, and minus a further 60 when there is room. Example: 570 − 300 − 60 = 210,
        /// less 60 gives 150. At width 400, 40 remains and is used as is; a negative result leaves
        /// the width unchanged. The layer width is subtracted even in modes that removed that
        /// column.
        /// </summary>
        private void OnTreeSizeChanged(object sender, EventArgs e)
        {
            if (this.Mode != NodeKind.Wide)
            {
                int newWidth = base.Width;
                newWidth -= this.layerColumn.Width;
                newWidth -= this.indexColumn.Width;
                if (newWidth >= 60)
                {
                    newWidth -= 60;
                }
                if (newWidth >= 0)
                {
                    this.functionColumn.Width = newWidth;
                }
            }
        }

        /// <summary>
        /// Delete removes the selected FilterEntry2 items from Entries and updates the rows. Unlike
        /// OnDeleteClick, it does not call OnEntriesChanged, does not update the summary, and
        /// removes a LayerGroup as an item rather than removing its children.
        /// </summary>
        private void OnTreeKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    foreach (object selected in this.filterTree.SelectedItems)
                    {
                        FilterEntry2 item = selected as FilterEntry2;
                        if (item != null)
                        {
                            this.Entries.Remove(item);
                        }
                    }
                    this.filterTree.UpdateRows();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ascending maps to 1 and anything else to −1. The column name is the SortColumn's
        /// ToString. Entries is replaced by a sorted copy instead of being sorted in place, and the
        /// rows are not updated here.
        /// </summary>
        private void OnSortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                this.sorter.Direction = (this.filterTree.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending) ? 1 : -1;
                this.sorter.ColumnName = this.filterTree.SortColumn.ToString();
                List<FilterEntry2> sorted = new List<FilterEntry2>();
                sorted.AddRange(this.Entries);
                sorted.Sort(this.sorter);
                this.Entries = sorted;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a PlaceholderEntry, which OnSetCellValue turns into a real entry on its first edit.
        /// With no selection it is appended with the last entry's group, at least 1. With a
        /// selection it is numbered to follow the selected row, the later rows are renumbered, and
        /// Entries is re-sorted. The new row ends up focused and visible.
        /// </summary>
        protected virtual void OnAddEntry(object sender, EventArgs e)
        {
            try
            {
                // In Wide mode with nothing selected, the group found by FindLayerGroup under
                // string 988 is selected first. Failing that, an empty layer entry is added
                // instead of a placeholder. In this class FindLayerGroup returns null, so that
                // path always ends in AddEmptyLayerEntry.
                if (this.Mode == NodeKind.Wide)
                {
                    if (this.VisualTree.SelectedRow == null)
                    {
                        LayerGroup group = this.FindLayerGroup(StringTable.ReadString(988));
                        if (group == null)
                        {
                            this.AddEmptyLayerEntry();
                            return;
                        }
                        Infralution.Controls.VirtualTree.Row row = this.filterTree.FindRow(group);
                        if (row == null)
                        {
                            this.AddEmptyLayerEntry();
                            return;
                        }
                        row.Selected = true;
                    }
                }
                PlaceholderEntry entry = new PlaceholderEntry(this.mode);
                FilterEntry2 item = this.filterTree.SelectedItem as FilterEntry2;
                // Compact and Wide placeholders start included. Wide also takes the selected
                // entry's Layer, which requires a FilterEntry2 to be selected at this point.
                if (this.mode == NodeKind.Compact)
                {
                    entry.IsIncluded = true;
                    entry.IsExcluded = !entry.IsIncluded;
                }
                else if (this.mode == NodeKind.Wide)
                {
                    entry.IsIncluded = true;
                    entry.IsExcluded = !entry.IsIncluded;
                    entry.Layer = item.Layer;
                }
                // Example: if the last entry is in group 3, the placeholder gets group 3 and Index
                // Count+1. With an empty list, or a last entry in group 0, it gets group 1. Only
                // this path calls OnItemsChanged.
                if (this.filterTree.SelectedRow == null)
                {
                    if (this.Entries.Count > 0)
                    {
                        item = this.Entries[this.Entries.Count - 1];
                        entry.Group = item.Group;
                    }
                    if (entry.Group == 0)
                    {
                        entry.Group = 1;
                    }
                    entry.Index = this.Entries.Count + 1;
                    this.AddEntry(entry);
                    this.filterTree.SelectedItem = null;
                    this.filterTree.UpdateRows();
                    this.filterTree.FocusRow = this.filterTree.RootRow.ChildRow(entry);
                    this.OnItemsChanged();
                    this.RefreshTree();
                }
                else
                {
                    // The selected entry's group is taken first, but the last entry's group
                    // replaces it whenever Entries is not empty. ChildIndex+2 is the 1-based place
                    // after the selected row: selecting ChildIndex 2, shown as 3, gives Index 4.
                    // If item, now the last entry, has a Layer, Index and Group become 0 instead.
                    if (item != null)
                    {
                        entry.Group = item.Group;
                    }
                    if (this.Entries.Count > 0)
                    {
                        item = this.Entries[this.Entries.Count - 1];
                        entry.Group = item.Group;
                    }
                    entry.Index = this.filterTree.SelectedRow.ChildIndex + 2;
                    if (!string.IsNullOrEmpty(item.Layer))
                    {
                        entry.Index = 0;
                        entry.Group = 0;
                    }
                    this.AddEntry(entry);
                    // In Default mode the summary row is the last root child, so summaryRowCount
                    // rows are left out of the renumbering range.
                    int summaryRows = (this.mode == NodeKind.Default) ? this.summaryRowCount : 0;
                    ArrayList path = new ArrayList();
                    if (this.Mode != NodeKind.Wide)
                    {
                        // Entries after the selection are shifted to Index i+2, one past the new
                        // row. The summary row or rows at the bottom are excluded from this range.
                        for (int i = this.filterTree.SelectedRow.ChildIndex + 1; i < (this.filterTree.RootRow.NumChildren - summaryRows); i++)
                        {
                            this.Entries[i].Index = i + 2;
                            // Outside Compact, the new entry's group is reset to 0 whenever at
                            // least one row follows the selection.
                            if (this.mode != NodeKind.Compact)
                            {
                                entry.Group = 0;
                            }
                        }
                        path.Add(entry);
                    }
                    else
                    {
                        // Wide mode: if a LayerGroup is selected, its children are renumbered 2,
                        // 3, … with group 0. If a child is selected, it and its later siblings get
                        // j+3, so ChildIndex 1 becomes 4. The path for FindRow is the group
                        // followed by the new entry.
                        LayerGroup selectedGroup = this.filterTree.SelectedItem as LayerGroup;
                        if (selectedGroup != null)
                        {
                            int n = 0;
                            foreach (FilterEntry2 child in selectedGroup.Children)
                            {
                                child.Index = 2 + n;
                                child.Group = 0;
                                n++;
                            }
                        }
                        else
                        {
                            item = this.filterTree.SelectedItem as FilterEntry2;
                            selectedGroup = item.Parent;
                            for (int j = this.filterTree.SelectedRow.ChildIndex; j < this.filterTree.SelectedRow.ParentRow.NumChildren; j++)
                            {
                                selectedGroup.Children[j].Index = j + 3;
                                entry.Group = 0;
                            }
                        }
                        path.Add(selectedGroup);
                        path.Add(entry);
                    }
                    this.Entries.Sort(this.sorter);
                    this.OnEntriesChanged();
                    this.filterTree.SelectedItem = null;
                    this.filterTree.UpdateRows();
                    // FindRow locates the new row through the path. If it is not found, FocusRow
                    // is null and EnsureVisible throws into the catch after the entry has already
                    // been added.
                    this.filterTree.FocusRow = this.filterTree.FindRow(path);
                    this.filterTree.FocusRow.EnsureVisible();
                    if (this.Mode == NodeKind.Wide)
                    {
                        // The selection mode is None only around EditCurrentCellInFocusRow, which
                        // opens the function cell editor on the new row. Afterwards it is set to
                        // ExtendClick, whatever it was before.
                        this.filterTree.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.None;
                        this.VisualTree.SelectedColumn = this.functionColumn;
                        this.VisualTree.EditCurrentCellInFocusRow();
                        this.filterTree.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.ExtendClick;
                    }
                    this.RefreshTree();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Inserts an included Wide entry with empty pattern and module path at the selected row's
        /// position, or at 0. With both strings empty, VisibleItems skips it, so RenumberEntries
        /// leaves its Index as constructed. The first root row is then selected, wherever the
        /// insert went.
        /// </summary>
        private void AddEmptyLayerEntry()
        {
            FilterEntry2 entry = new FilterEntry2(NodeKind.Wide);
            entry.FunctionPattern = "";
            entry.ModulePath = "";
            bool included = true;
            entry.IsIncluded = included;
            entry.IsExcluded = !included;
            int index = 0;
            if (this.VisualTree.SelectedRow != null)
            {
                index = this.VisualTree.SelectedRow.ChildIndex;
            }
            this.Entries.Insert(index, entry);
            this.OnEntriesChanged();
            this.RenumberEntries();
            this.VisualTree.UpdateRows();
            Infralution.Controls.VirtualTree.Row row = this.VisualTree.RootRow.ChildRowByIndex(0);
            row.EnsureVisible();
            row.Selected = true;
        }

        /// <summary>
        /// Numbers VisibleItems from 0 in list order, including summaryEntry in Default mode. Other
        /// paths number from 1. VisibleItems builds a new list on each access, so every condition
        /// check and every assignment builds one.
        /// </summary>
        private void RenumberEntries()
        {
            int index = 0;
            while (index < this.VisibleItems.Count)
            {
                (this.VisibleItems[index] as FilterEntry2).Index = index;
                index++;
            }
        }

        /// <summary>
        /// Hook called only when OnAddEntry appends with nothing selected; this class does nothing
        /// here.
        /// </summary>
        protected virtual void OnItemsChanged()
        {
        }

        /// <summary>
        /// Wide forces Included to true. In Compact, an included entry in group 0 is moved to group
        /// 1, while group 4 stays 4. The entry is always appended; its place comes from later
        /// sorting.
        /// </summary>
        private void AddEntry(FilterEntry2 entry)
        {
            if (this.mode == NodeKind.Wide)
            {
                entry.IsIncluded = true;
            }
            if (entry.IsIncluded && (this.mode == NodeKind.Compact) && (entry.Group == 0))
            {
                entry.Group = 1;
            }
            this.Entries.Add(entry);
            this.OnEntriesChanged();
        }

        /// <summary>
        /// The toolbar delete button and the context menu share OnDeleteClick.
        /// </summary>
        private void OnDeleteButtonClick(object sender, EventArgs e)
        {
            this.OnDeleteClick(sender, e);
        }

        /// <summary>
        /// Rewrites Index so that the selected block moves one place down, then re-sorts. Example
        /// with 1-based indexes: rows at ChildIndex 2 and 3 (Index 3 and 4) get 4 and 5. The row
        /// below, at ChildIndex 4, gets first+1 = 3, which gives the order row0, row1, row4, row2,
        /// row3.
        /// </summary>
        private void OnMoveDownClick(object sender, EventArgs e)
        {
            try
            {
                if (this.filterTree.SelectedRow != null)
                {
                    FilterEntry2 item = null;
                    int first = int.MaxValue;
                    int last = 0;
                    foreach (Infralution.Controls.VirtualTree.Row row in this.filterTree.SelectedRows)
                    {
                        if (row.ChildIndex < first)
                        {
                            first = row.ChildIndex;
                        }
                        if (row.ChildIndex > last)
                        {
                            last = row.ChildIndex;
                        }
                        item = row.Item as FilterEntry2;
                        // An entry whose lower-cased Layer equals string 351 keeps its Index. A
                        // null Layer counts as not equal.
                        if ((item.Layer == null) || (item.Layer.ToLower() != StringTable.ReadString(351)))
                        {
                            item.Index = row.ChildIndex + 2;
                        }
                    }
                    Infralution.Controls.VirtualTree.Row selectedRow = this.filterTree.SelectedRow;
                    Infralution.Controls.VirtualTree.Row parentRow = selectedRow.ParentRow;
                    if (parentRow != null)
                    {
                        selectedRow = parentRow.ChildRowByIndex(last + 1);
                        if (selectedRow != null)
                        {
                            item = selectedRow.Item as FilterEntry2;
                            if ((item.Layer == null) || ((item.Layer != null) && (item.Layer.ToLower() != StringTable.ReadString(351))))
                            {
                                item.Index = first + 1;
                            }
                        }
                    }
                    this.Entries.Sort(this.sorter);
                    this.OnEntriesChanged();
                    this.RefreshTree();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mirror of move down. Selected rows at ChildIndex 2 and 3 (Index 3 and 4) get their
        /// ChildIndex, 2 and 3. The row above, at ChildIndex 1, gets last+1 = 4, which gives the
        /// order row0, row2, row3, row1. Entries whose lower-cased Layer equals string 364 keep
        /// their Index.
        /// </summary>
        private void OnMoveUpClick(object sender, EventArgs e)
        {
            try
            {
                FilterEntry2 item = null;
                int first = int.MaxValue;
                int last = 0;
                foreach (Infralution.Controls.VirtualTree.Row row in this.filterTree.SelectedRows)
                {
                    if (row.ChildIndex < first)
                    {
                        first = row.ChildIndex;
                    }
                    if (row.ChildIndex > last)
                    {
                        last = row.ChildIndex;
                    }
                    item = row.Item as FilterEntry2;
                    if ((item.Layer == null) || (item.Layer.ToLower() != StringTable.ReadString(364)))
                    {
                        item.Index = row.ChildIndex;
                    }
                }
                // With nothing selected, SelectedRow is null and this line throws into the catch.
                // UpdateButtons keeps the button disabled in that state.
                Infralution.Controls.VirtualTree.Row parentRow = this.filterTree.SelectedRow.ParentRow;
                if (parentRow != null)
                {
                    item = parentRow.ChildRowByIndex(first - 1).Item as FilterEntry2;
                    if ((item.Layer == null) || ((item.Layer != null) && (item.Layer.ToLower() != StringTable.ReadString(364))))
                    {
                        item.Index = last + 1;
                    }
                }
                this.Entries.Sort(this.sorter);
                this.OnEntriesChanged();
                this.RefreshTree();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Asks FilterChanged for a pattern and, if the handler reports it as resolved, inserts
        /// that pattern and then removes entries whose pattern is string 670. The starting pattern
        /// comes from the entry at the selected row's position.
        /// </summary>
        private void OnAddResolvedClick(object sender, EventArgs e)
        {
            try
            {
                FilterEntry2 entry = new FilterEntry2(this.mode);
                if (this.mode == NodeKind.Compact)
                {
                    entry.IsIncluded = true;
                }
                int index = 0;
                if (this.filterTree.SelectedRow != null)
                {
                    index = this.filterTree.SelectedRow.ChildIndex;
                }
                // When the index lies within Entries, the fresh entry is set aside and the
                // existing entry's pattern is passed on. With nothing selected this is the first
                // entry, so only an empty list passes the fresh entry's pattern.
                if (index < this.Entries.Count)
                {
                    entry = this.Entries[index];
                }
                else
                {
                    index = 0;
                }
                bool resolved = false;
                string pattern = "";
                pattern = this.FilterChanged.Invoke(entry.FunctionPattern, ref resolved) as string;
                // Index 0 makes InsertEntry append rather than insert at the top. With the first
                // row selected, or nothing selected, the resolved pattern therefore goes to the
                // end before sorting.
                if (resolved)
                {
                    this.InsertEntry(pattern, index);
                    this.RemoveCatchAllEntries();
                }
                this.RefreshTree();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A selected LayerGroup removes its children from Entries, not itself; other selected
        /// items are removed directly. The hard cast throws on an item that is not a FilterEntry2,
        /// which ends the loop at that point.
        /// </summary>
        private void OnDeleteClick(object sender, EventArgs e)
        {
            try
            {
                foreach (object selected in this.filterTree.SelectedItems)
                {
                    FilterEntry2 current = (FilterEntry2) selected;
                    LayerGroup group = current as LayerGroup;
                    if (group != null)
                    {
                        this.RemoveLayerChildren(group);
                    }
                    else
                    {
                        this.Entries.Remove(current);
                    }
                }
                this.OnEntriesChanged();
                this.RefreshTree();
            }
            catch (Exception)
            {
            }
        }

        private void RemoveLayerChildren(LayerGroup group)
        {
            foreach (FilterEntry2 entry in group.Children)
            {
                this.Entries.Remove(entry);
            }
        }

        /// <summary>
        /// Empties Entries and Layers; the tree refresh runs between the two. With no entries,
        /// UpdateSummaryEntry marks the summary row included.
        /// </summary>
        private void OnClearClick(object sender, EventArgs e)
        {
            try
            {
                this.Entries.Clear();
                this.OnEntriesChanged();
                this.RefreshTree();
                this.Layers.Clear();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For a placeholder, Edit behaves like Add. Otherwise the entry shown in the selected row
        /// is edited.
        /// </summary>
        private void OnEditClick(object sender, EventArgs e)
        {
            try
            {
                if (this.filterTree.SelectedItem is PlaceholderEntry)
                {
                    this.OnAddResolvedClick(sender, e);
                }
                else
                {
                    if (this.filterTree.SelectedRow != null)
                    {
                        FilterEntry2 entry = this.filterTree.SelectedRow.Item as FilterEntry2;
                        bool resolved = false;
                        string pattern = "";
                        // The returned object replaces the pattern only when it differs.
                        // Afterwards only UpdateRows runs, with no sort and no summary update.
                        if ((pattern = this.FilterChanged.Invoke(entry.FunctionPattern, ref resolved) as string) != entry.FunctionPattern)
                        {
                            entry.FunctionPattern = pattern;
                        }
                        this.filterTree.UpdateRows();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Index 0 appends through AddEntry, with its Wide and Compact rules; any other index
        /// inserts directly without those rules. Index is then set to the new Count, so inserting
        /// into 5 entries gives Index 6 wherever the entry went. OnRefresh later sorts it with
        /// sorter.
        /// </summary>
        private void InsertEntry(string pattern, int index)
        {
            FilterEntry2 entry = new FilterEntry2(this.mode);
            entry.FunctionPattern = pattern;
            if (this.mode == NodeKind.Compact)
            {
                entry.IsIncluded = true;
            }
            if (index != 0)
            {
                this.Entries.Insert(index, entry);
            }
            else
            {
                this.AddEntry(entry);
            }
            entry.Index = this.Entries.Count;
            this.OnEntriesChanged();
            this.UpdateButtons();
        }

        /// <summary>
        /// Runs on the UI thread, posted there by OnSetCellValue. UpdateSummaryEntry touches Entries
        /// here before the refresh.
        /// </summary>
        private void RefreshAsync(object selection)
        {
            this.UpdateSummaryEntry();
            // Invoke runs RefreshCallback synchronously, with the row path as its single argument.
            this.filterTree.Invoke(this.RefreshCallback, new object[] { selection });
        }

        /// <summary>
        /// Works like RefreshAsync, but with no row to reselect: the one-element array holds null,
        /// so OnRefresh skips FindRow.
        /// </summary>
        private void RefreshTree()
        {
            this.UpdateSummaryEntry();
            this.filterTree.Invoke(this.RefreshCallback, new object[1]);
        }

        /// <summary>
        /// Scans Entries from the end and stops at the last entry that is included or excluded; the
        /// summary takes the opposite state. [A included, B excluded, C unmarked] stops at B, so
        /// the summary becomes included. [A excluded, B included] stops at B, so the summary
        /// becomes excluded. With no marked entry the scan ends on Entries[0], which is unmarked,
        /// so the summary becomes included. An empty list gives included too.
        /// </summary>
        private void UpdateSummaryEntry()
        {
            if (this.Entries.Count > 0)
            {
                FilterEntry2 item = null;
                for (int i = this.Entries.Count - 1; i >= 0; i--)
                {
                    item = this.Entries[i];
                    if (item.IsIncluded)
                    {
                        break;
                    }
                    if (item.IsExcluded)
                    {
                        break;
                    }
                }
                if (item != null)
                {
                    this.summaryEntry.IsIncluded = !item.IsIncluded;
                    this.summaryEntry.IsExcluded = !this.summaryEntry.IsIncluded;
                }
                else
                {
                    this.summaryEntry.IsIncluded = true;
                    this.summaryEntry.IsExcluded = false;
                }
            }
            else
            {
                this.summaryEntry.IsIncluded = true;
                this.summaryEntry.IsExcluded = false;
            }
            this.OnEntriesChanged();
        }

        /// <summary>
        /// Sorts Entries, updates the rows and the buttons, then reselects the row at the given
        /// path and scrolls it into view. If no row is found, the selection stays as UpdateRows
        /// left it.
        /// </summary>
        private void OnRefresh(ArrayList path)
        {
            try
            {
                this.Entries.Sort(this.sorter);
                this.filterTree.UpdateRows();
                this.UpdateButtons();
                if (path != null)
                {
                    Infralution.Controls.VirtualTree.Row row = this.filterTree.FindRow(path);
                    if (row != null)
                    {
                        this.filterTree.SelectedRow = row;
                        row.EnsureVisible();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Refills the same Entries list object, keeping only entries whose pattern differs from
        /// string 670, in their original order.
        /// </summary>
        private void RemoveCatchAllEntries()
        {
            try
            {
                List<FilterEntry2> keptEntries = new List<FilterEntry2>();
                for (int i = 0; i < this.Entries.Count; i++)
                {
                    FilterEntry2 item = this.Entries[i];
                    if (item.FunctionPattern != StringTable.ReadString(670))
                    {
                        keptEntries.Add(item);
                    }
                }
                this.Entries.Clear();
                this.Entries.AddRange(keptEntries);
                this.OnEntriesChanged();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enables move down while the selection ends before the last entry, and move up while it
        /// starts after row 0. With 5 entries and rows 1 to 2 selected, 3 &lt; 5 enables down, and
        /// first 1 &gt; 0 enables up. A selection ending at row 4 disables down, since 5 &lt; 5 is
        /// false.
        /// </summary>
        private void UpdateButtons()
        {
            if ((this.Entries.Count == 0) || (this.filterTree.SelectedItems.Count == 0))
            {
                this.moveUpButton.Enabled = false;
                this.moveDownButton.Enabled = false;
                this.deleteButton.Enabled = false;
            }
            else
            {
                this.deleteButton.Enabled = true;
                int first = 0;
                int last = 0;
                this.GetSelectionRange(ref first, ref last);
                if ((last + 1) < this.Entries.Count)
                {
                    this.moveDownButton.Enabled = true;
                }
                else
                {
                    this.moveDownButton.Enabled = false;
                }
                if ((first > 0) && ((first + 1) <= this.Entries.Count))
                {
                    this.moveUpButton.Enabled = true;
                }
                else
                {
                    this.moveUpButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Returns the lowest and highest ChildIndex among the selected rows. With no selection,
        /// the int.MaxValue and int.MinValue start values stay; UpdateButtons calls this only when
        /// something is selected.
        /// </summary>
        private void GetSelectionRange(ref int first, ref int last)
        {
            first = int.MaxValue;
            last = int.MinValue;
            foreach (Infralution.Controls.VirtualTree.Row row in this.filterTree.SelectedRows)
            {
                if (row.ChildIndex < first)
                {
                    first = row.ChildIndex;
                }
                if (row.ChildIndex > last)
                {
                    last = row.ChildIndex;
                }
            }
        }

        /// <summary>
        /// Any exception while saving shows messages 1189 and 1262. Filter string 1009 is also used
        /// by the open and append dialogs.
        /// </summary>
        private void OnSaveClick(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = StringTable.ReadString(1009);
                dialog.CheckPathExists = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.SaveFilter(dialog.FileName);
                }
            }
            catch (Exception)
            {
                Messages.Show2(StringTable.ReadString(1189), StringTable.ReadString(1262));
            }
        }

        /// <summary>
        /// LoadEntries first renumbers Entries from 1 and applies its pairing rule, so both the
        /// list and the file reflect that step. The lower-cased file name picks the format: ending
        /// in string 1289 saves a profile filter, ending in 1318 saves a trace filter, and any
        /// other name writes nothing.
        /// </summary>
        private void SaveFilter(string fileName)
        {
            this.LoadEntries(this.Entries, 1);
            if (fileName.ToLower().EndsWith(StringTable.ReadString(1289)))
            {
                this.SaveProfileFilter(fileName);
            }
            else if (fileName.ToLower().EndsWith(StringTable.ReadString(1318)))
            {
                this.SaveTraceFilter(fileName);
            }
        }

        /// <summary>
        /// Each visible item becomes one entry. Its ranges come from freshly built TraceProcessing
        /// range objects, Thread is ulong.MaxValue, the text color is black (the parent group's
        /// color in Wide mode) and the background is transparent. ModulePath is set after
        /// SplitPattern, so the item's own module path replaces any path parsed out of the pattern.
        /// </summary>
        private void SaveTraceFilter(string path)
        {
            TraceFilter filter = FilterConverter.CreateDefaultTraceFilter();
            filter.TraceFilterEntry = new TraceFilterTraceFilterEntry[this.VisibleItems.Count];
            int entryIndex = 0;
            foreach (FilterEntry2 item in this.VisibleItems)
            {
                TraceFilterTraceFilterEntry entry = new TraceFilterTraceFilterEntry();
                filter.TraceFilterEntry[entryIndex] = entry;
                entry.Included = item.IsIncluded;
                entry.Excluded = item.IsExcluded;
                SplitPattern(item.FunctionPattern, ref entry);
                entry.ModulePath = item.ModulePath;
                entry.RangeAbsoluteTime = new TraceFilterTraceFilterEntryRangeAbsoluteTime();
                entry.RangeCallNumber = new TraceFilterTraceFilterEntryRangeCallNumber();
                entry.RangeTotalTime = new TraceFilterTraceFilterEntryRangeTotalTime();
                entry.ColorDisplay = ColorTranslator.ToHtml(Color.Black);
                if (this.Mode == NodeKind.Wide)
                {
                    entry.ColorDisplay = ColorTranslator.ToHtml(item.Parent.Color);
                }
                entry.BackgroundColorDisplay = ColorTranslator.ToHtml(Color.Transparent);
                RangeAbsoluteTime time = new RangeAbsoluteTime();
                entry.RangeAbsoluteTime.Minimum = time.Minimum;
                entry.RangeAbsoluteTime.Maximum = time.Maximum;
                RangeCallNumber number = new RangeCallNumber();
                entry.RangeCallNumber.Minimum = number.Minimum;
                entry.RangeCallNumber.Maximum = number.Maximum;
                Pelreza.SpeedTrace.TraceProcessing.FilterEntry.RangeTotalTime defaultRange = new Pelreza.SpeedTrace.TraceProcessing.FilterEntry.RangeTotalTime();
                entry.RangeTotalTime.Minimum = defaultRange.Minimum;
                entry.RangeTotalTime.Maximum = defaultRange.Maximum;
                entry.Thread = ulong.MaxValue;
                entryIndex++;
            }
            // With nothing visible, an existing file is deleted instead of being written empty. In
            // Default mode the summary entry always counts, so a file is written there.
            if (0 < this.VisibleItems.Count)
            {
                XmlSerializer serializer = new XmlSerializer(filter.GetType());
                StreamWriter writer = new StreamWriter(path);
                serializer.Serialize(writer.BaseStream, filter);
                writer.Close();
            }
            else if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        private void SaveProfileFilter(string path)
        {
            ProfileFilter filter = this.CreateProfileFilter();
            if (0 < this.VisibleItems.Count)
            {
                XmlSerializer serializer = new XmlSerializer(filter.GetType());
                StreamWriter writer = new StreamWriter(path);
                serializer.Serialize(writer.BaseStream, filter);
                writer.Close();
            }
            else if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Builds the same shape as the trace filter. Here ModulePath is set before SplitPattern,
        /// so a module path found in the pattern replaces the item's own. Tall mode adds Factor and
        /// OptimizationType. Excluded entries are written with group 0, and GroupSpecified is true,
        /// so XmlSerializer writes the group.
        /// </summary>
        public ProfileFilter CreateProfileFilter()
        {
            ProfileFilter filter = ProfileFilterConverter.CreateDefaultProfileFilter();
            filter.ProfileFilterEntry = new ProfileFilterProfileFilterEntry[this.VisibleItems.Count];
            int entryIndex = 0;
            foreach (FilterEntry2 item in this.VisibleItems)
            {
                ProfileFilterProfileFilterEntry entry = new ProfileFilterProfileFilterEntry();
                filter.ProfileFilterEntry[entryIndex] = entry;
                entry.Included = item.IsIncluded;
                entry.Excluded = item.IsExcluded;
                entry.FunctionPattern = item.FunctionPattern;
                entry.ModulePath = item.ModulePath;
                entry.Layer = item.Layer;
                SplitPattern(item.FunctionPattern, ref entry);
                entry.RangeNumberOfCalls = new ProfileFilterProfileFilterEntryRangeNumberOfCalls();
                entry.RangeSUMOwnTime = new ProfileFilterProfileFilterEntryRangeSUMOwnTime();
                entry.RangeSUMTotalTime = new ProfileFilterProfileFilterEntryRangeSUMTotalTime();
                entry.ColorDisplay = ColorTranslator.ToHtml(Color.Black);
                if (this.Mode == NodeKind.Wide)
                {
                    entry.ColorDisplay = ColorTranslator.ToHtml(item.Parent.Color);
                }
                if (this.Mode == NodeKind.Tall)
                {
                    entry.Factor = item.Factor;
                    entry.FactorSpecified = true;
                    entry.OptimizationType = item.OptimizationType.ToString();
                }
                entry.BackgroundDisplay = ColorTranslator.ToHtml(Color.Transparent);
                entry.Group = item.Group;
                if (entry.Excluded)
                {
                    entry.Group = 0L;
                }
                entry.GroupSpecified = true;
                Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry.RangeNumberOfCalls calls = new Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry.RangeNumberOfCalls();
                entry.RangeNumberOfCalls.Minimum = calls.Minimum;
                entry.RangeNumberOfCalls.Maximum = calls.Maximum;
                Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry.RangeOwnTime time = new Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry.RangeOwnTime();
                entry.RangeSUMOwnTime.Minimum = time.Minimum;
                entry.RangeSUMOwnTime.Maximum = time.Maximum;
                Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry.RangeTotalTime defaultRange = new Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry.RangeTotalTime();
                entry.RangeSUMTotalTime.Minimum = defaultRange.Minimum;
                entry.RangeSUMTotalTime.Maximum = defaultRange.Maximum;
                entry.Thread = ulong.MaxValue;
                entryIndex++;
            }
            return filter;
        }

        /// <summary>
        /// Properties cannot be passed by ref, so the values are copied into locals, parsed and
        /// written back. ParsePattern always sets the function pattern and the public flag, but
        /// sets the module path only when it finds one; otherwise the entry keeps its previous
        /// value.
        /// </summary>
        private static void SplitPattern(string pattern, ref TraceFilterTraceFilterEntry entry)
        {
            string functionPattern = entry.FunctionPattern;
            string isPublic = entry.IsPublicFunction;
            string modulePath = entry.ModulePath;
            ParsePattern(pattern, ref functionPattern, ref isPublic, ref modulePath);
            entry.FunctionPattern = functionPattern;
            entry.IsPublicFunction = isPublic;
            entry.ModulePath = modulePath;
        }

        /// <summary>
        /// Same as the trace overload, for profile entries.
        /// </summary>
        private static void SplitPattern(string pattern, ref ProfileFilterProfileFilterEntry entry)
        {
            string functionPattern = entry.FunctionPattern;
            string isPublic = entry.IsPublicFunction;
            string modulePath = entry.ModulePath;
            ParsePattern(pattern, ref functionPattern, ref isPublic, ref modulePath);
            entry.FunctionPattern = functionPattern;
            entry.IsPublicFunction = isPublic;
            entry.ModulePath = modulePath;
        }

        /// <summary>
        /// The function pattern is the text before the first string 1343, when that string occurs
        /// after position 0. The public flag is "True" if the pattern contains string 1362, "False"
        /// if it contains 1379, and string 1396 otherwise. The module marker is the first found of
        /// strings 1421 and 1430, then 1439 and 1446 searched in the upper-cased pattern.
        /// </summary>
        private static void ParsePattern(string pattern, ref string functionPattern, ref string isPublic, ref string modulePath)
        {
            functionPattern = pattern;
            int index = functionPattern.IndexOf(StringTable.ReadString(1343), StringComparison.Ordinal);
            if (index > 0)
            {
                functionPattern = functionPattern.Substring(0, index);
            }
            if (pattern.Contains(StringTable.ReadString(1362)))
            {
                isPublic = true.ToString();
            }
            else if (pattern.Contains(StringTable.ReadString(1379)))
            {
                isPublic = false.ToString();
            }
            else
            {
                isPublic = StringTable.ReadString(1396);
            }
            int startIndex = pattern.IndexOf(StringTable.ReadString(1421), StringComparison.Ordinal);
            if (startIndex < 0)
            {
                startIndex = pattern.IndexOf(StringTable.ReadString(1430), StringComparison.Ordinal);
            }
            if (startIndex < 0)
            {
                startIndex = pattern.ToUpper().IndexOf(StringTable.ReadString(1439), StringComparison.Ordinal);
            }
            if (startIndex < 0)
            {
                startIndex = pattern.ToUpper().IndexOf(StringTable.ReadString(1446), StringComparison.Ordinal);
            }
            // From the marker, the scan goes backward to the nearest '/', checking positions above
            // 0 only. Example: a slash at 5 with string 1453 next found at 12 gives a module path
            // of characters 6 to 11 (12 − 5 − 1 = 6 characters), and the function pattern keeps
            // its first 5 characters. Without such a slash nothing more changes.
            if (startIndex > 0)
            {
                for (int i = startIndex; i > 0; i--)
                {
                    if (pattern[i] == '/')
                    {
                        int end = pattern.IndexOf(StringTable.ReadString(1453), i + 1, StringComparison.Ordinal);
                        if (end > 0)
                        {
                            modulePath = pattern.Substring(i + 1, (end - i) - 1);
                        }
                        else
                        {
                            modulePath = pattern.Substring(i + 1);
                        }
                        functionPattern = functionPattern.Substring(0, i);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the list (append is false). If loading fails in both formats, message 1456
        /// shows.
        /// </summary>
        private void OnOpenClick(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = StringTable.ReadString(1009);
                dialog.FileName = "";
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.ImportFilter(dialog.FileName, false);
                }
            }
            catch (Exception)
            {
                Messages.Show2(StringTable.ReadString(1456), StringTable.ReadString(1262));
            }
        }

        /// <summary>
        /// Tries the profile format first. Any exception, including one thrown by LoadProfileFilter
        /// after the file was read, triggers a retry as a trace filter. If that also throws, the
        /// exception reaches the caller; OnOpenClick and OnAppendClick show a message.
        /// </summary>
        public void ImportFilter(string path, bool append)
        {
            try
            {
                ProfileFilter filter = ProfileFilterConverter.LoadOutput(path);
                this.LoadProfileFilter(filter, append);
            }
            catch
            {
                TraceFilter traceFilter = FilterConverter.LoadOutput(path);
                this.LoadTraceFilter(traceFilter, append);
            }
        }

        /// <summary>
        /// Turns profile entries into FilterEntry2 items with ID and Index set from their file
        /// position. Some entries are skipped or reshaped by mode, and existing entries are added
        /// after them when appending. LoadEntries then renumbers the list, and Layers is sorted.
        /// </summary>
        private void LoadProfileFilter(ProfileFilter filter, bool append)
        {
            List<FilterEntry2> entries = new List<FilterEntry2>();
            for (int i = 0; i < filter.ProfileFilterEntry.Length; i++)
            {
                ProfileFilterProfileFilterEntry entry = filter.ProfileFilterEntry[i];
                FilterEntry2 item = new FilterEntry2(this.mode) {
                    ID = 1 + i,
                    IsIncluded = entry.Included,
                    IsExcluded = entry.Excluded,
                    FunctionPattern = entry.FunctionPattern
                };
                // Outside Wide mode, BuildPattern joins the stored pattern, public flag and module
                // path; Wide keeps the bare pattern.
                if (this.mode != NodeKind.Wide)
                {
                    item.FunctionPattern = this.BuildPattern(entry.FunctionPattern, entry.IsPublicFunction, entry.ModulePath);
                }
                item.ModulePath = entry.ModulePath;
                if (item.FunctionPattern != null)
                {
                    // Outside Tall mode, entries that are neither included nor excluded are
                    // skipped. Entries with a null pattern are skipped in every mode.
                    if ((this.mode != NodeKind.Tall) && !item.IsIncluded)
                    {
                        if (!item.IsExcluded)
                        {
                            continue;
                        }
                    }
                    // When appending, entries whose pattern is empty after trimming trailing '*'
                    // and spaces are dropped, for example "* " or "".
                    if (!append || !string.IsNullOrEmpty(item.FunctionPattern.TrimEnd(new char[] { '*', ' ' })))
                    {
                        if (entry.GroupSpecified)
                        {
                            item.Group = (byte) entry.Group;
                            if (entry.Excluded)
                            {
                                item.Group = 0;
                            }
                        }
                        // For a layered entry, the group from FindLayerGroup gets the file
                        // position as its Index and the color parsed from ColorDisplay.
                        item.Layer = entry.Layer;
                        if (!string.IsNullOrEmpty(item.Layer))
                        {
                            LayerGroup group = this.FindLayerGroup(item.Layer);
                            group.Index = i + 1;
                            group.Color = ColorTranslator.FromHtml(entry.ColorDisplay);
                        }
                        // Only Compact keeps the group read from the file; every other mode sets
                        // it to 0.
                        if (this.mode != NodeKind.Compact)
                        {
                            item.Group = 0;
                        }
                        if (this.mode == NodeKind.Tall)
                        {
                            if (entry.OptimizationType != null)
                            {
                                // Enum.Parse throws on an unknown name, and ImportFilter then
                                // retries the file as a trace filter.
                                item.OptimizationType = (OptimizationType) Enum.Parse(typeof(OptimizationType), entry.OptimizationType);
                            }
                            if (entry.FactorSpecified)
                            {
                                item.Factor = entry.Factor;
                            }
                        }
                        // Index follows the file position, with gaps where entries were skipped;
                        // LoadEntries renumbers from 1 afterwards.
                        item.Index = i + 1;
                        entries.Add(item);
                    }
                }
            }
            // Appending places the file's entries before the existing ones. LoadEntries may cancel
            // a matching pair where the two lists meet.
            if (append)
            {
                foreach (FilterEntry2 existing in this.Entries)
                {
                    entries.Add(existing);
                }
            }
            this.LoadEntries(entries, 1);
            this.Layers.Sort();
            this.RefreshTree();
        }

        /// <summary>
        /// Virtual; this class returns null. OnAddEntry treats null as no group found, while
        /// LoadProfileFilter uses the result without a check.
        /// </summary>
        protected virtual LayerGroup FindLayerGroup(string layer)
        {
            return null;
        }

        /// <summary>
        /// Reverses ParsePattern. With a module path that is not empty and not string 385, trailing
        /// '*' are trimmed and string 1529 plus the path is appended: for example "f*" with "m"
        /// gives "f", then 1529, then "m". A "True" flag appends string 1534 and a "False" flag
        /// appends string 1557, each after trimming '*'; string 1396 adds nothing. Outside Tall
        /// mode, string 385 is appended after a final trim.
        /// </summary>
        private string BuildPattern(string functionPattern, string isPublic, string modulePath)
        {
            string builtPattern = functionPattern;
            if (!string.IsNullOrEmpty(modulePath) && (modulePath != StringTable.ReadString(385)))
            {
                builtPattern = builtPattern.TrimEnd(new char[] { '*' });
                builtPattern = builtPattern + StringTable.ReadString(1529) + modulePath;
            }
            if (isPublic != StringTable.ReadString(1396))
            {
                if (isPublic == true.ToString())
                {
                    builtPattern = builtPattern.TrimEnd(new char[] { '*' });
                    builtPattern = builtPattern + StringTable.ReadString(1534);
                }
                else if (isPublic == false.ToString())
                {
                    builtPattern = builtPattern.TrimEnd(new char[] { '*' });
                    builtPattern = builtPattern + StringTable.ReadString(1557);
                }
            }
            if (this.Mode != NodeKind.Tall)
            {
                builtPattern = builtPattern.TrimEnd(new char[] { '*' }) + StringTable.ReadString(385);
            }
            return builtPattern;
        }

        /// <summary>
        /// Unlike the profile loader, this keeps every entry, including unmarked ones, and applies
        /// BuildPattern in every mode. It reads no layer, factor or optimization. The group is set
        /// to 0 outside Compact.
        /// </summary>
        private void LoadTraceFilter(TraceFilter filter, bool append)
        {
            List<FilterEntry2> entries = new List<FilterEntry2>();
            for (int i = 0; i < filter.TraceFilterEntry.Length; i++)
            {
                TraceFilterTraceFilterEntry entry = filter.TraceFilterEntry[i];
                FilterEntry2 item = new FilterEntry2(this.mode) {
                    IsIncluded = entry.Included,
                    IsExcluded = entry.Excluded,
                    FunctionPattern = this.BuildPattern(entry.FunctionPattern, entry.IsPublicFunction, entry.ModulePath),
                    ModulePath = entry.ModulePath,
                    Index = i + 1
                };
                if (this.mode != NodeKind.Compact)
                {
                    item.Group = 0;
                }
                entries.Add(item);
            }
            if (append)
            {
                foreach (FilterEntry2 existing in this.Entries)
                {
                    entries.Add(existing);
                }
            }
            this.LoadEntries(entries, 1);
            this.RefreshTree();
        }

        private void OnLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Works like opening a file, but keeps the existing entries after the loaded ones.
        /// </summary>
        private void OnAppendClick(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = StringTable.ReadString(1009);
                dialog.FileName = "";
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.ImportFilter(dialog.FileName, true);
                }
            }
            catch (Exception)
            {
                Messages.Show2(StringTable.ReadString(1456), StringTable.ReadString(1262));
            }
        }

        /// <summary>
        /// The setter replaces the list. Combo boxes built afterwards in OnGetCellData bind to the
        /// new list.
        /// </summary>
        public List<string> Layers
        {
            get
            {
                return this.layers;
            }
            set
            {
                this.layers = value;
            }
        }

        private void OnSeparatorClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Highlighting in the function and module columns updates at once, but filtering waits.
        /// Each keystroke disposes the pending timer and starts a new 100 ms one, so typing "abc"
        /// quickly filters once, after the last key.
        /// </summary>
        private void OnSearchTextChanged(object sender, EventArgs e)
        {
            this.filterTree.HighlightColumns = new List<string>();
            this.filterTree.HighlightColumns.Add(this.functionColumn.Name);
            this.filterTree.HighlightColumns.Add(this.moduleColumn.Name);
            this.filterTree.HighlightText = this.searchBox.Text;
            if (this.searchTimer != null)
            {
                this.searchTimer.Stop();
                this.searchTimer.Dispose();
            }
            this.searchTimer = new System.Windows.Forms.Timer();
            this.searchTimer.Interval = 100;
            this.searchTimer.Tick += new EventHandler(this.OnSearchTimerTick);
            this.searchTimer.Start();
        }

        /// <summary>
        /// Stopping the timer makes it fire only once; OnShowAllClick then does the filtering.
        /// </summary>
        private void OnSearchTimerTick(object sender, EventArgs e)
        {
            this.searchTimer.Stop();
            this.OnShowAllClick(null, null);
        }

        /// <summary>
        /// UpdateRows runs BuildChildren again, and with it MatchesSearch. The button has
        /// CheckOnClick, so its Checked state decides whether filtering applies. Focus then goes
        /// back to the search box.
        /// </summary>
        private void OnShowAllClick(object sender, EventArgs e)
        {
            this.filterTree.UpdateRows();
            this.searchBox.Focus();
        }

        /// <summary>
        /// Disposes the items registered with components, such as the context menu and the tooltip.
        /// The search timer is created without that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menu, the toolbar and the tree, and wires their events. The tree gets ten
        /// columns in this order: index, group, included, excluded, layer, color, function, factor,
        /// optimization, module; the Mode setter later removes some. The column Name values are the
        /// string-table keys that OnGetCellData and OnSetCellValue dispatch on. Group edits are
        /// limited to 1 to 255, and factor edits to 1 to 10000 with two decimals. Move up and move
        /// down start disabled until UpdateButtons enables them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterEditorControl));
            this.contextMenu = new ContextMenuStrip(this.components);
            this.addMenuItem = new ToolStripMenuItem();
            this.appendMenuItem = new ToolStripMenuItem();
            this.menuSeparator1 = new ToolStripSeparator();
            this.editMenuItem = new ToolStripMenuItem();
            this.menuSeparator2 = new ToolStripSeparator();
            this.deleteMenuItem = new ToolStripMenuItem();
            this.clearMenuItem = new ToolStripMenuItem();
            this.toolTip = new ToolTip(this.components);
            this.toolStrip = new ToolStrip();
            this.addButton = new ToolStripButton();
            this.deleteButton = new ToolStripButton();
            this.moveDownButton = new ToolStripButton();
            this.moveUpButton = new ToolStripButton();
            this.toolSeparator = new ToolStripSeparator();
            this.openButton = new ToolStripButton();
            this.saveButton = new ToolStripButton();
            this.searchSeparator = new ToolStripSeparator();
            this.searchLabel = new ToolStripLabel();
            this.searchBox = new ToolStripTextBox();
            this.showAllButton = new ToolStripButton();
            this.toolStripContainer = new ToolStripContainer();
            this.filterTree = new FilterTreeControl();
            this.indexColumn = new Infralution.Controls.VirtualTree.Column();
            this.groupColumn = new Infralution.Controls.VirtualTree.Column();
            this.valueEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.valueEditBox = new Infralution.Controls.UniversalEditBox();
            this.includedColumn = new Infralution.Controls.VirtualTree.Column();
            this.checkBoxEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.checkBox = new CheckBox();
            this.excludedColumn = new Infralution.Controls.VirtualTree.Column();
            this.layerColumn = new Infralution.Controls.VirtualTree.Column();
            this.colorColumn = new Infralution.Controls.VirtualTree.Column();
            this.functionColumn = new Infralution.Controls.VirtualTree.Column();
            this.textEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.textEditBox = new Infralution.Controls.UniversalEditBox();
            this.factorColumn = new Infralution.Controls.VirtualTree.Column();
            this.factorEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.factorUpDown = new NumericUpDown();
            this.optimizationColumn = new Infralution.Controls.VirtualTree.Column();
            this.moduleColumn = new Infralution.Controls.VirtualTree.Column();
            this.groupEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.groupUpDown = new NumericUpDown();
            this.readOnlyCheckBoxEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.readOnlyCheckBox = new CheckBox();
            this.layerEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.textEditor2 = new Infralution.Controls.VirtualTree.CellEditor();
            this.contextMenu.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            ((ISupportInitialize) this.filterTree).BeginInit();
            ((ISupportInitialize) this.factorUpDown).BeginInit();
            ((ISupportInitialize) this.groupUpDown).BeginInit();
            this.SuspendLayout();
            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.addMenuItem, this.appendMenuItem, this.menuSeparator1, this.editMenuItem, this.menuSeparator2, this.deleteMenuItem, this.clearMenuItem });
            this.contextMenu.Name = StringTable.ReadString(1580);
            this.contextMenu.Size = new Size(161, 126);
            this.addMenuItem.Image = (Image) resources.GetObject(StringTable.ReadString(1615));
            this.addMenuItem.Name = StringTable.ReadString(1668);
            this.addMenuItem.Size = new Size(160, 22);
            this.addMenuItem.Text = StringTable.ReadString(1709);
            this.addMenuItem.Click += new EventHandler(this.OnAddResolvedClick);
            this.appendMenuItem.Name = StringTable.ReadString(1732);
            this.appendMenuItem.Size = new Size(160, 22);
            this.appendMenuItem.Text = StringTable.ReadString(1801);
            this.appendMenuItem.Click += new EventHandler(this.OnAppendClick);
            this.menuSeparator1.Name = StringTable.ReadString(1840);
            this.menuSeparator1.Size = new Size(157, 6);
            this.editMenuItem.Name = StringTable.ReadString(1879);
            this.editMenuItem.Size = new Size(160, 22);
            this.editMenuItem.Text = StringTable.ReadString(1926);
            this.editMenuItem.Click += new EventHandler(this.OnEditClick);
            this.menuSeparator2.Name = StringTable.ReadString(1943);
            this.menuSeparator2.Size = new Size(157, 6);
            this.deleteMenuItem.Image = (Image) resources.GetObject(StringTable.ReadString(1980));
            this.deleteMenuItem.Name = StringTable.ReadString(2039);
            this.deleteMenuItem.Size = new Size(160, 22);
            this.deleteMenuItem.Text = StringTable.ReadString(2086);
            this.deleteMenuItem.Click += new EventHandler(this.OnDeleteClick);
            this.clearMenuItem.Name = StringTable.ReadString(2113);
            this.clearMenuItem.Size = new Size(160, 22);
            this.clearMenuItem.Text = StringTable.ReadString(2164);
            this.clearMenuItem.Click += new EventHandler(this.OnClearClick);
            this.toolStrip.Dock = DockStyle.None;
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.addButton, this.deleteButton, this.moveDownButton, this.moveUpButton, this.toolSeparator, this.openButton, this.saveButton, this.searchSeparator, this.searchLabel, this.searchBox, this.showAllButton });
            this.toolStrip.Location = new Point(3, 0);
            this.toolStrip.Name = StringTable.ReadString(2183);
            this.toolStrip.Size = new Size(413, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = StringTable.ReadString(2183);
            this.addButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.addButton.Image = (Image) resources.GetObject(StringTable.ReadString(2204));
            this.addButton.ImageTransparentColor = Color.Magenta;
            this.addButton.Name = StringTable.ReadString(2259);
            this.addButton.Size = new Size(23, 22);
            this.addButton.Text = StringTable.ReadString(2302);
            this.addButton.ToolTipText = StringTable.ReadString(2335);
            this.addButton.Click += new EventHandler(this.OnAddEntry);
            this.deleteButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.deleteButton.Image = (Image) IconResources.DeleteIcon;
            this.deleteButton.ImageTransparentColor = Color.Magenta;
            this.deleteButton.Name = StringTable.ReadString(2364);
            this.deleteButton.Size = new Size(23, 22);
            this.deleteButton.Text = StringTable.ReadString(2407);
            this.deleteButton.ToolTipText = StringTable.ReadString(2440);
            this.deleteButton.Click += new EventHandler(this.OnDeleteButtonClick);
            this.moveDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.moveDownButton.Enabled = false;
            this.moveDownButton.Image = (Image) resources.GetObject(StringTable.ReadString(2467));
            this.moveDownButton.ImageTransparentColor = Color.Magenta;
            this.moveDownButton.Name = StringTable.ReadString(2526);
            this.moveDownButton.Size = new Size(23, 22);
            this.moveDownButton.Text = StringTable.ReadString(2573);
            this.moveDownButton.ToolTipText = StringTable.ReadString(2606);
            this.moveDownButton.Click += new EventHandler(this.OnMoveDownClick);
            this.moveUpButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.moveUpButton.Enabled = false;
            this.moveUpButton.Image = (Image) resources.GetObject(StringTable.ReadString(2623));
            this.moveUpButton.ImageTransparentColor = Color.Magenta;
            this.moveUpButton.Name = StringTable.ReadString(2678);
            this.moveUpButton.Size = new Size(23, 22);
            this.moveUpButton.Text = StringTable.ReadString(2721);
            this.moveUpButton.ToolTipText = StringTable.ReadString(2754);
            this.moveUpButton.Click += new EventHandler(this.OnMoveUpClick);
            this.toolSeparator.Name = StringTable.ReadString(2767);
            this.toolSeparator.Size = new Size(6, 25);
            this.openButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.openButton.Image = (Image) resources.GetObject(StringTable.ReadString(2806));
            this.openButton.ImageTransparentColor = Color.Magenta;
            this.openButton.Name = StringTable.ReadString(2869);
            this.openButton.Size = new Size(23, 22);
            this.openButton.Text = StringTable.ReadString(2920);
            this.openButton.Click += new EventHandler(this.OnOpenClick);
            this.saveButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.saveButton.Image = (Image) resources.GetObject(StringTable.ReadString(2943));
            this.saveButton.ImageTransparentColor = Color.Magenta;
            this.saveButton.Name = StringTable.ReadString(3006);
            this.saveButton.Size = new Size(23, 22);
            this.saveButton.Text = StringTable.ReadString(3057);
            this.saveButton.Click += new EventHandler(this.OnSaveClick);
            this.searchSeparator.Margin = new Padding(50, 0, 0, 0);
            this.searchSeparator.Name = StringTable.ReadString(3080);
            this.searchSeparator.Size = new Size(6, 25);
            this.searchSeparator.Click += new EventHandler(this.OnSeparatorClick);
            this.searchLabel.Name = StringTable.ReadString(3119);
            this.searchLabel.Size = new Size(35, 22);
            this.searchLabel.Text = StringTable.ReadString(3150);
            this.searchBox.Name = StringTable.ReadString(3165);
            this.searchBox.Size = new Size(150, 25);
            this.searchBox.TextChanged += new EventHandler(this.OnSearchTextChanged);
            this.showAllButton.CheckOnClick = true;
            this.showAllButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.showAllButton.Image = (Image) resources.GetObject(StringTable.ReadString(3204));
            this.showAllButton.ImageTransparentColor = Color.Magenta;
            this.showAllButton.Name = StringTable.ReadString(3273);
            this.showAllButton.Size = new Size(23, 22);
            this.showAllButton.Text = StringTable.ReadString(3330);
            this.showAllButton.Click += new EventHandler(this.OnShowAllClick);
            this.toolStripContainer.BottomToolStripPanelVisible = false;
            this.toolStripContainer.ContentPanel.Controls.Add(this.filterTree);
            this.toolStripContainer.ContentPanel.Size = new Size(570, 335);
            this.toolStripContainer.Dock = DockStyle.Fill;
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Location = new Point(0, 0);
            this.toolStripContainer.Name = StringTable.ReadString(3359);
            this.toolStripContainer.RightToolStripPanelVisible = false;
            this.toolStripContainer.Size = new Size(570, 360);
            this.toolStripContainer.TabIndex = 2;
            this.toolStripContainer.Text = StringTable.ReadString(3359);
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            this.toolStripContainer.TopToolStripPanel.RenderMode = ToolStripRenderMode.System;
            this.filterTree.AllowAutoScrollMainColumn = false;
            this.filterTree.AllowDrop = true;
            this.filterTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.filterTree.BackColor = SystemColors.Control;
            this.filterTree.ColumnCustomizeFormTitle = StringTable.ReadString(3398);
            this.filterTree.Columns.Add(this.indexColumn);
            this.filterTree.Columns.Add(this.groupColumn);
            this.filterTree.Columns.Add(this.includedColumn);
            this.filterTree.Columns.Add(this.excludedColumn);
            this.filterTree.Columns.Add(this.layerColumn);
            this.filterTree.Columns.Add(this.colorColumn);
            this.filterTree.Columns.Add(this.functionColumn);
            this.filterTree.Columns.Add(this.factorColumn);
            this.filterTree.Columns.Add(this.optimizationColumn);
            this.filterTree.Columns.Add(this.moduleColumn);
            this.filterTree.ContextMenuStrip = this.contextMenu;
            this.filterTree.Editors.Add(this.valueEditor);
            this.filterTree.Editors.Add(this.groupEditor);
            this.filterTree.Editors.Add(this.factorEditor);
            this.filterTree.Editors.Add(this.checkBoxEditor);
            this.filterTree.Editors.Add(this.readOnlyCheckBoxEditor);
            this.filterTree.Editors.Add(this.layerEditor);
            this.filterTree.Editors.Add(this.textEditor);
            this.filterTree.Editors.Add(this.textEditor2);
            this.filterTree.TreeEnabled = true;
            this.filterTree.ForeColor = SystemColors.ControlText;
            this.filterTree.HighlightColumns = (List<string>) resources.GetObject(StringTable.ReadString(3433));
            this.filterTree.HighlightText = null;
            this.filterTree.Location = new Point(0, 3);
            this.filterTree.MouseWheelPolicy = Infralution.Controls.VirtualTree.MouseWheelPolicy.Control;
            this.filterTree.Name = StringTable.ReadString(3492);
            this.filterTree.RowEvenStyleBackup = null;
            this.filterTree.RowOddStyleBackup = null;
            this.filterTree.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
            this.filterTree.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
            this.filterTree.RowStyle.BackColor = Color.White;
            this.filterTree.ShowRowHeaders = true;
            this.filterTree.Size = new Size(567, 326);
            this.filterTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Highlight;
            this.filterTree.TabIndex = 0;
            this.filterTree.GetRowData += new Infralution.Controls.VirtualTree.GetRowDataHandler(this.OnGetRowData);
            this.filterTree.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(this.OnGetCellData);
            this.filterTree.SetCellValue += new Infralution.Controls.VirtualTree.SetCellValueHandler(this.OnSetCellValue);
            this.filterTree.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(this.OnGetChildren);
            this.filterTree.SortColumnChanged += new EventHandler(this.OnSortColumnChanged);
            this.filterTree.SizeChanged += new EventHandler(this.OnTreeSizeChanged);
            this.filterTree.KeyDown += new KeyEventHandler(this.OnTreeKeyDown);
            this.indexColumn.Caption = StringTable.ReadString(3517);
            this.indexColumn.CellStyle.HorzAlignment = StringAlignment.Center;
            this.indexColumn.Name = StringTable.ReadString(388);
            this.indexColumn.Pinned = true;
            this.indexColumn.Resizable = false;
            this.indexColumn.Sortable = false;
            this.indexColumn.Width = 60;
            this.groupColumn.Caption = StringTable.ReadString(3534);
            this.groupColumn.CellEditor = this.valueEditor;
            this.groupColumn.CellStyle.HorzAlignment = StringAlignment.Center;
            this.groupColumn.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
            this.groupColumn.Name = StringTable.ReadString(806);
            this.groupColumn.Width = 70;
            this.valueEditor.Control = this.valueEditBox;
            this.valueEditBox.Location = new Point(0, 0);
            this.valueEditBox.Name = StringTable.ReadString(3545);
            this.valueEditBox.Size = new Size(195, 20);
            this.valueEditBox.TabIndex = 0;
            this.includedColumn.Caption = StringTable.ReadString(3580);
            this.includedColumn.CellEditor = this.checkBoxEditor;
            this.includedColumn.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
            this.includedColumn.Name = StringTable.ReadString(417);
            this.includedColumn.Sortable = false;
            this.includedColumn.Width = 70;
            this.checkBoxEditor.Control = this.checkBox;
            this.checkBoxEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
            this.checkBoxEditor.UseCellHeight = false;
            this.checkBoxEditor.UseCellWidth = false;
            this.checkBox.FlatStyle = FlatStyle.System;
            this.checkBox.Location = new Point(0, 0);
            this.checkBox.Name = StringTable.ReadString(3595);
            this.checkBox.Size = new Size(13, 13);
            this.checkBox.TabIndex = 0;
            this.excludedColumn.Caption = StringTable.ReadString(3614);
            this.excludedColumn.CellEditor = this.checkBoxEditor;
            this.excludedColumn.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
            this.excludedColumn.Name = StringTable.ReadString(444);
            this.excludedColumn.Sortable = false;
            this.excludedColumn.Width = 70;
            this.layerColumn.Caption = StringTable.ReadString(3629);
            this.layerColumn.CellStyle.HorzAlignment = StringAlignment.Near;
            this.layerColumn.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
            this.layerColumn.Name = StringTable.ReadString(496);
            this.layerColumn.Pinned = true;
            this.layerColumn.Sortable = false;
            this.layerColumn.Width = 300;
            this.colorColumn.Caption = StringTable.ReadString(3640);
            this.colorColumn.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
            this.colorColumn.Name = StringTable.ReadString(758);
            this.colorColumn.Sortable = false;
            this.functionColumn.Caption = StringTable.ReadString(3651);
            this.functionColumn.CellEditor = this.textEditor;
            this.functionColumn.MinWidth = 100;
            this.functionColumn.Name = StringTable.ReadString(471);
            this.functionColumn.Sortable = false;
            this.functionColumn.Width = 300;
            this.textEditor.Control = this.textEditBox;
            this.textEditBox.Location = new Point(0, 0);
            this.textEditBox.Name = StringTable.ReadString(3668);
            this.textEditBox.Size = new Size(195, 20);
            this.textEditBox.TabIndex = 0;
            this.factorColumn.Caption = StringTable.ReadString(3703);
            this.factorColumn.CellEditor = this.factorEditor;
            this.factorColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            this.factorColumn.Name = StringTable.ReadString(839);
            this.factorColumn.Sortable = false;
            this.factorColumn.Width = 60;
            this.factorEditor.Control = this.factorUpDown;
            this.factorUpDown.DecimalPlaces = 2;
            this.factorUpDown.Location = new Point(0, 0);
            this.factorUpDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.factorUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.factorUpDown.Name = StringTable.ReadString(3716);
            this.factorUpDown.Size = new Size(120, 20);
            this.factorUpDown.TabIndex = 0;
            this.factorUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.optimizationColumn.Caption = StringTable.ReadString(3755);
            this.optimizationColumn.CellEditor = this.textEditor;
            this.optimizationColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            this.optimizationColumn.Name = StringTable.ReadString(864);
            this.optimizationColumn.Sortable = false;
            this.optimizationColumn.Width = 80;
            this.moduleColumn.Caption = StringTable.ReadString(3764);
            this.moduleColumn.CellEditor = this.valueEditor;
            this.moduleColumn.MinWidth = 100;
            this.moduleColumn.Name = StringTable.ReadString(781);
            this.moduleColumn.Sortable = false;
            this.moduleColumn.Width = 200;
            this.groupEditor.Control = this.groupUpDown;
            this.groupUpDown.Location = new Point(0, 0);
            this.groupUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.groupUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.groupUpDown.Name = StringTable.ReadString(3777);
            this.groupUpDown.Size = new Size(120, 20);
            this.groupUpDown.TabIndex = 0;
            this.groupUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.readOnlyCheckBoxEditor.Control = this.readOnlyCheckBox;
            this.readOnlyCheckBoxEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
            this.readOnlyCheckBoxEditor.UseCellHeight = false;
            this.readOnlyCheckBoxEditor.UseCellWidth = false;
            this.readOnlyCheckBox.Enabled = false;
            this.readOnlyCheckBox.FlatStyle = FlatStyle.System;
            this.readOnlyCheckBox.Location = new Point(0, 0);
            this.readOnlyCheckBox.Name = StringTable.ReadString(3804);
            this.readOnlyCheckBox.Size = new Size(13, 13);
            this.readOnlyCheckBox.TabIndex = 0;
            this.layerEditor.Control = null;
            this.textEditor2.Control = this.textEditBox;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackgroundImageLayout = ImageLayout.None;
            base.Controls.Add(this.toolStripContainer);
            base.Name = StringTable.ReadString(3823);
            base.Size = new Size(570, 360);
            base.Load += new EventHandler(this.OnLoad);
            this.contextMenu.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            ((ISupportInitialize) this.filterTree).EndInit();
            ((ISupportInitialize) this.factorUpDown).EndInit();
            ((ISupportInitialize) this.groupUpDown).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The setter replaces only the field. Handlers wired by InitializeComponent and Initialize
        /// stay on the previous tree, and the new tree is not added to the container.
        /// </summary>
        public FilterTreeControl FilterTree
        {
            get
            {
                return this.filterTree;
            }
            set
            {
                this.filterTree = value;
            }
        }

        /// <summary>
        /// Replacing the button changes which Checked state MatchesSearch reads, not the item shown
        /// in the toolbar.
        /// </summary>
        public ToolStripButton ShowAllButton
        {
            get
            {
                return this.showAllButton;
            }
            set
            {
                this.showAllButton = value;
            }
        }

        /// <summary>
        /// While show-all is checked, every entry passes. Otherwise the search text is lower-cased
        /// and looked up in entry.SearchText. Contains is ordinal and case-sensitive, so the match
        /// ignores case only as far as SearchText is itself lower case. An empty search text
        /// matches every entry.
        /// </summary>
        private bool MatchesSearch(FilterEntry2 entry)
        {
            if (this.showAllButton.Checked)
            {
                return true;
            }
            string text = this.searchBox.Text;
            if (!string.IsNullOrEmpty(text))
            {
                text = text.ToLower();
            }
            return entry.SearchText.Contains(text);
        }
    }
}
