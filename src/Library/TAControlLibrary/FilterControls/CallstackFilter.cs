/*
 * Shows an editable, ordered list of callstack filter rules in a virtual tree and keeps a derived
 * catch-all row at its bottom. callstackFilters is the one source of rules. onGetChildren sorts a
 * copy and appends the row from BuildReadOnlyItem, onGetCellData fills each cell, and
 * onSetCellValue writes edits back and queues a re-sort. Toolbar handlers add, delete and reorder
 * rules by rewriting Priority values and sorting with comparer. loadFilter and saveFilter convert
 * the rules to and from an XML filter file. The HasHierachy setter has to run before anything else
 * because it calls InitializeComponent. Hot list mode, driven by buttonHotListFile, rewrites
 * own-time ranges and changes the rows ItemList returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;

using System.Data;
using App.Resources;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.Drawing.Design;

namespace TAControlLibrary.FilterControls
{
    /// <summary>
    /// Enhances the C# Profiler Filter treeList control by adding some toolbar buttons.
    /// Maintains a list of ProfileFilterEntry items that are reflected by the control.
    /// </summary>
    public partial class CallstackFilter : UserControl
    {
        /// <summary>
        /// Raised by the apply button after any open cell edit is committed, and again by
        /// onLoadFilterClick once a filter file has been read.
        /// </summary>
        public event System.EventHandler ApplyClick;
        /// <summary>
        /// Raised only by the help button, with that button's sender and arguments passed through.
        /// </summary>
        public event System.EventHandler ShowHelpClick;
        /// <summary>
        /// Raised from onButtonHide_Click after the settings group and hot list strip have changed
        /// visibility, so listeners see the new layout.
        /// </summary>
        public event System.EventHandler CollapseExpand;
        /// <summary>
        /// Raised after a function pattern cell is committed. The sender is the stored pattern
        /// string (already turned into "*" when empty) and the arguments are the cell event args.
        /// </summary>
        public event System.EventHandler FunctionChanged;

        /// <summary>
        /// One comparer sorts both the tree's child list and callstackFilters itself, so the
        /// displayed order and the list order come from the same rule.
        /// </summary>
        private ProfileFilterEntryComparer comparer = new ProfileFilterEntryComparer();
        /// <summary>
        /// Holds the user rules and is bound as the tree's DataSource. BuildReadOnlyItem strips
        /// ReadOnlyItem rows out of it on every refresh, so between refreshes it holds user rules
        /// only. Only the ItemList setter replaces the instance. Other code clears or edits it in
        /// place.
        /// </summary>
        private System.Collections.Generic.List<ProfileFilterEntry> callstackFilters =
            new System.Collections.Generic.List<ProfileFilterEntry>();
        
        /// <summary>
        /// Last default row built by onGetChildren. It is replaced on every root fetch, so it never
        /// holds edits.
        /// </summary>
        private ReadOnlyItem readOnlyItemValue = new ReadOnlyItem();

        // invisible item placed bottommost to keep list sorted correctly by priority
        private ReadOnlyItem ReadOnlyItem{get{return readOnlyItemValue;}}
        /// <summary>
        /// Hot list row shared by ItemList, FillAdditionalColumns and onSetCellValue. The ItemList
        /// getter replaces it in hot list mode, and the setter adopts the one found at the end of
        /// an incoming list.
        /// </summary>
        private ReadOnlyItemHotList readOnlyItemHotList = new ReadOnlyItemHotList();

        /// <summary>
        /// Factor used to format and parse every duration cell. It is static, so all instances
        /// share it, and only the UnitPair setter changes it from its 0.001 start.
        /// </summary>
        private static double ourDefaultMaxTime = 0.001;       
        /// <summary>
        /// Shared by all instances. Its initial Value of 0.0 is never copied into ourDefaultMaxTime
        /// until the UnitPair setter runs.
        /// </summary>
        private static UnitPair unitPair = new UnitPair() { Value = 0.0 };
        /// <summary>
        /// Trace data shared by all instances. Several columns skip their type editors while it is
        /// null.
        /// </summary>
        private static AnalyzedData analyzedData;
        /// <summary>
        /// Set by BeginAdd and cleared by EndAdd. AddNewFilter reads it to decide whether to
        /// refresh per rule.
        /// </summary>
        private bool isAdding = false;        
        /// <summary>
        /// Baseline for HaveElminateItemsChanged, taken at the last ItemList assignment or apply
        /// click that had listeners.
        /// </summary>
        private int numberOfEliminatedItems;       
        /// <summary>
        /// Vertical screen DPI divided by 96. It is refreshed by ScaleTree.
        /// </summary>
        private float floatDpiY;
        /// <summary>
        /// Number of trailing rows onButtonCreate_Click leaves out of renumbering. 1 matches the
        /// single default row onGetChildren appends.
        /// </summary>
        private int countExtraEliminatedItems = 1;
        /// <summary>
        /// Single checkbox editor shared by the include, exclude and eliminate columns. ScaleTree
        /// swaps its control.
        /// </summary>
        private Infralution.Controls.VirtualTree.CellEditor checkBoxEditor;

        /// <summary>
        /// The checkbox editor is 13 px at 96 DPI and scales with the screen. Example: 144 DPI
        /// gives a factor of 1.5 and a 19 px box.
        /// </summary>
        public CallstackFilter()
        {
            // A zero window handle gives a Graphics for the screen, so DpiY is the system DPI. The
            // using block disposes it right away.
            using ( Graphics graphics = Graphics.FromHwnd( IntPtr.Zero ) )
            {
                // Example: 120 DPI gives 1.25.
                floatDpiY = graphics.DpiY / 96f;
            }
            // The cast truncates. Example: at 120 DPI, 13 × 1.25 = 16.25 becomes 16 px.
            int toggleCellEditorIconSize = (int)( 13f * floatDpiY );
            // The editor appears only while a cell is edited. It keeps its own size instead of
            // stretching to the cell, and it leaves the arrow keys to the tree for navigation.
            checkBoxEditor = new Infralution.Controls.VirtualTree.CellEditor
            {
                DisplayMode = CellEditorDisplayMode.OnEdit,
                UseCellHeight = false,
                UseCellWidth = false,
                UsesLeftRightKeys = false,
                UsesUpDownKeys = false,
                Control = new CheckBox()
                {
                    Visible = true,
                    Size = new Size( toggleCellEditorIconSize, toggleCellEditorIconSize ),
                }
            };
        }

        /// <summary>
        /// Setting the unit pair also sets the factor used to format and parse every duration cell.
        /// </summary>
        public static UnitPair UnitPair
        {
            get
            {
                // Returns the static pair, which all instances share.
                return unitPair;
            }
            set
            {
                unitPair = value;
                // Copies the pair's Value in as the display factor. If the Value is 0, later
                // editor ranges fall back to 0.001 in getTotalRange and the total-time column, but
                // formatting still uses 0.
                ourDefaultMaxTime = unitPair.Value;
            }
        }

        /// <summary>
        /// Static, so assigning it through any instance changes the cell data of every
        /// CallstackFilter.
        /// </summary>
        public static AnalyzedData AnalyzedData
        {
            get
            {
                // May be null until trace data has been assigned.
                return analyzedData;
            }
            set
            {
                // The value is kept as given. Rows pick it up the next time their cells are
                // fetched.
                analyzedData = value;
            }
        }

        /// <summary>
        /// return the entries
        /// </summary>
        public System.Collections.Generic.List<ProfileFilterEntry> ItemList
        {
            // Returns a copy of the rules plus trailing read-only rows. Callers always get the
            // user rules first and one or two catch-all rows last.
            get
            {
                // A new list, so callers can add to it without changing callstackFilters. The rule
                // objects inside are the same ones the tree edits.
                System.Collections.Generic.List<ProfileFilterEntry> result
                    = new System.Collections.Generic.List<ProfileFilterEntry>(callstackFilters);

                // In hot list mode two rows are appended in this order: the included hot list row,
                // then an exclude-all row. So only what the hot list row passes is kept.
                if (buttonHotListFile.Checked)
                {
                    // The field is replaced, so later cell fills and own-time edits in hot list
                    // mode act on this new row.
                    readOnlyItemHotList = new ReadOnlyItemHotList();
                    readOnlyItemHotList.Included = true;
                    readOnlyItemHotList.Excluded = false;
                    result.Add(readOnlyItemHotList);

                    ReadOnlyItem readOnlyItemCopyExcludeAll = new ReadOnlyItem();
                    readOnlyItemCopyExcludeAll.Excluded = true;
                    readOnlyItemCopyExcludeAll.Included = false;
                    result.Add(readOnlyItemCopyExcludeAll);

                    // Hot list mode returns here and never appends the derived default row.
                    return result;
                }

                // Any ReadOnlyItem that slipped into the copy is dropped so that exactly one
                // derived default row ends the list.
                removeReadOnlyItems(result);                
                // BuildReadOnlyItem first strips ReadOnlyItem rows from callstackFilters itself,
                // then derives the default from the remaining rules. So the appended row always
                // reflects the current rule flags.
                result.Add(BuildReadOnlyItem());
                return result;
            }
            set
            {
                // The incoming list is rebuilt through FilterList and the values of the cloned
                // SortedList, so callstackFilters takes the key order of that sorted list and not
                // the caller's order.
                FilterList<ProfileFilterEntry> filterEntryList = FilterList<ProfileFilterEntry>.Create(value);
                // If the Clone result is not a SortedList<int, ProfileFilterEntry>, the cast
                // throws before the assignment and the old rules stay in place.
                callstackFilters = new System.Collections.Generic.List<ProfileFilterEntry>(
                    ((System.Collections.Generic.SortedList<int, ProfileFilterEntry>)filterEntryList.Clone())
                    .Values);

                // set state of show hotlist based on data
                if (callstackFilters.Count > 0)
                {
                    // Reached only for a non-empty list. An empty list leaves buttonHotListFile as
                    // it was. An incoming hot list row can only be the last entry.
                    ProfileFilterEntry hotListEntry = callstackFilters[callstackFilters.Count - 1];
                    if (!(hotListEntry is ReadOnlyItemHotList))
                    {
                        if (callstackFilters.Count > 0)
                        {
                            hotListEntry = callstackFilters[callstackFilters.Count - 1];
                            if (hotListEntry is ReadOnlyItemHotList)
                                callstackFilters.RemoveAt(callstackFilters.Count - 1);
                        }
                    }

                    // The hot list button is checked only when the last entry is a hot list row
                    // whose own-time/run-time range has a minimum. Any other list switches hot
                    // list mode off.
                    if (hotListEntry is ReadOnlyItemHotList)
                    {
                        // Keeps the caller's hot list row, so its own-time range drives
                        // FillAdditionalColumns from now on.
                        readOnlyItemHotList = hotListEntry as ReadOnlyItemHotList;
                        // check the thresholds
                        if (((ProfileFilterEntry.RangeOwnTime)readOnlyItemHotList.OwnTimeDivRuntime).HasMinimum)
                            buttonHotListFile.Checked = true;
                        else
                            buttonHotListFile.Checked = false;
                    }
                    else
                    {
                        // Any list that does not end in a hot list row turns hot list mode off.
                        // The own-time ranges of the rules are not reset here, unlike in
                        // onShowHotListFile_Click.
                        buttonHotListFile.Checked = false;
                    }
                }

                // refreshRows runs BuildReadOnlyItem, which removes ReadOnlyItem entries from
                // callstackFilters, then sorts and rebuilds the rows on the tree's thread.
                refreshRows();

                // Records the baseline used by HaveElminateItemsChanged.
                numberOfEliminatedItems = GetEliminatedItemCount();
            }
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not skip the element that follows a removed one.
        /// </summary>
        private void removeReadOnlyItems(System.Collections.Generic.List<ProfileFilterEntry> listToCopyFrom)
        {
            // Any exception inside the loop is swallowed. Whatever was removed before it stays
            // removed.
            try
            {
                // Example: [A, R, R, B] scanned from index 3 down removes index 2, then index 1,
                // and leaves [A, B].
                for (int i = listToCopyFrom.Count - 1;  i >= 0; i--)
                {
                    if (listToCopyFrom[i] is ReadOnlyItem)
                        listToCopyFrom.RemoveAt(i);
                }
            }
            catch (Exception)
            {
            }            
        }

        /// <summary>
        /// Counts the rules that include or exclude. The else-if counts a rule with both flags only
        /// once, and an empty list gives 0.
        /// </summary>
        private int calculateIncludeExcludeItemCount()
        {
            int itemCount = 0;

            int i = 0;
            while (i < callstackFilters.Count)
            {
                if (callstackFilters[i].Included)
                    ++itemCount;
                else if (callstackFilters[i].Excluded)
                    ++itemCount;
                // The index moves forward on every pass, whether or not the rule was counted.
                ++i;
            }

            return itemCount;
        }

        /// <summary>
        /// Once we add new functions, these functions should be always displayed before already existing functions to
        /// make them "visible" at first look.
        /// For this, the added functions are prioritized accordingly
        /// </summary>
        public void BeginAdd()
        {
            // This only suppresses the per-rule refresh in AddNewFilter. Callers must follow with
            // EndAdd, or the flag stays set and later single adds never refresh.
            isAdding = true;
        }

        /// <summary>
        /// A new rule goes in at the selected row's index, or at index 0 when nothing is selected,
        /// so added functions show above the existing ones.
        /// </summary>
        public void AddNewFilter( string functionName, bool include )
        {
            // The new rule starts with ProfileFilterEntry's default ranges, colours and thread.
            // Only the pattern and the two flags are set here.
            ProfileFilterEntry profileFilterEntry = new ProfileFilterEntry();
            profileFilterEntry.FunctionPattern = functionName;
            // When namespaces or signatures are hidden, the displayed name is wrapped in wildcards
            // so it still matches the full name. Example: "Foo" becomes "*Foo*" when both are
            // hidden.
            if ( !Pelreza.SpeedTrace.Engine.MemberFunctionInfo.DisplayAttributes.ShowNamespace )
                profileFilterEntry.FunctionPattern = "*" + profileFilterEntry.FunctionPattern;
            if ( !Pelreza.SpeedTrace.Engine.MemberFunctionInfo.DisplayAttributes.ShowSignature )
                profileFilterEntry.FunctionPattern = profileFilterEntry.FunctionPattern + "*";
            // Include and exclude are set as exact opposites, so a rule added here is never
            // unflagged and never eliminated.
            profileFilterEntry.Included = include;
            profileFilterEntry.Excluded = !include;
            // With no selection the rule goes to index 0. Otherwise it takes the selected row's
            // display position as its list index.
            int index = 0;
            if ( treeList.SelectedRow != null )
            {
                index = treeList.SelectedRow.ChildIndex;
            }
            // Insert shifts later rules down, and updatePriorities renumbers them. Example: with
            // rules [A, B, C] and row 1 selected, the new rule X gives [A, X, B, C] with
            // priorities 0..3.
            callstackFilters.Insert( index, profileFilterEntry );
            // Priorities are renumbered even during a batch, so every rule inserted after BeginAdd
            // already has its final position.
            updatePriorities();
            // Between BeginAdd and EndAdd the per-item refresh is skipped. EndAdd renumbers and
            // refreshes once.
            if ( !isAdding )
                startAsync( profileFilterEntry );
        }

        /// <summary>
        /// Ends a batch. It clears isAdding, renumbers 0..n-1 and rebuilds the rows once. Unlike
        /// the single-add path, no row is focused.
        /// </summary>
        public void EndAdd()
        {
            isAdding = false;

            updatePriorities();

            refreshRows();
        }

        /// <summary>
        /// Makes each rule's priority equal to its list index, 0..n-1, so the sort keeps the
        /// current order.
        /// </summary>
        private void updatePriorities()
        {
            // Priorities start at 0 here, while loadFilter numbers from 1 and onButtonCreate_Click
            // may use Count+1. Only their relative order feeds the sort.
            int i = 0;
            while ( i < callstackFilters.Count )
            {
                callstackFilters[i].Priority = i;
                ++i;
            }
        }

        /// <summary>
        /// Gives these columns fresh editors after the refresh, replacing the shared designer
        /// editors.
        /// </summary>
        public override void Refresh()
        {
            // Rows are rebuilt before the editors are replaced, so the sort and the default row
            // are current when the control repaints.
            refreshRows();
            // Each of these four columns gets its own edit box instance instead of a shared one.
            columnLibraryName.CellEditor = new Infralution.Controls.VirtualTree.CellEditor();
            columnLibraryName.CellEditor.Control = new Infralution.Controls.UniversalEditBox();
            columnOwnTime.CellEditor = new Infralution.Controls.VirtualTree.CellEditor();
            columnOwnTime.CellEditor.Control = new Infralution.Controls.UniversalEditBox();
            columnTotalTime.CellEditor = new Infralution.Controls.VirtualTree.CellEditor();
            columnTotalTime.CellEditor.Control = new Infralution.Controls.UniversalEditBox();
            columnCPUTotalTime.CellEditor = new Infralution.Controls.VirtualTree.CellEditor();
            columnCPUTotalTime.CellEditor.Control = new Infralution.Controls.UniversalEditBox();
            // The base Refresh invalidates and repaints the control and its children.
            base.Refresh();
        }

        /// <summary>
        /// Write-only. Each assignment runs setTreeListProperties and so InitializeComponent again,
        /// which re-creates the designer controls.
        /// </summary>
        public bool HasHierachy
        {
            set
            {
                setTreeListProperties( value );
            }
        }

        /// <summary>
        /// True whenever any active rule eliminates items. Otherwise it is true only if the count
        /// differs from the one recorded at the last apply or list assignment, for example a drop
        /// from 2 to 0.
        /// </summary>
        public bool HaveElminateItemsChanged
        {
            get
            {
                // Counts the active eliminating rules as they are now.
                int newEliminatedItemsCount = GetEliminatedItemCount();
                bool total = newEliminatedItemsCount != numberOfEliminatedItems;
                // Any active eliminating rule makes the answer true, even if the count has not
                // changed. Example: baseline 2 and now 2 gives true, baseline 2 and now 0 gives
                // true, baseline 0 and now 0 gives false.
                if (newEliminatedItemsCount > 0)
                    return true;

                return total;
            }
        }

        /// <summary>
        /// Counts rules that are both Eliminated and IsActive. An empty list gives 0.
        /// </summary>
        private int GetEliminatedItemCount()
        {
            int count = 0;
            // The using block disposes the enumerator. List enumerators throw if the list changes
            // during the walk.
            using (System.Collections.Generic.List<ProfileFilterEntry>.Enumerator enumerator = callstackFilters.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ProfileFilterEntry item = enumerator.Current;
                    if (item.Eliminated)
                    {
                        if (item.IsActive)
                            ++count;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Builds the designer controls here rather than in the constructor, so the HasHierachy
        /// setter has to run exactly once before the control is used. Without it there are no child
        /// controls, and without a flat list the expand-ancestors column is taken out.
        /// </summary>
        private void setTreeListProperties( bool hasHierachy )
        {
            // Creates the designer controls. Fields such as treeList, buttonHide and the columns
            // are null until this runs.
            InitializeComponent();

            // Starts in the expanded state. onButtonHide_Click reads this tag to pick the next
            // state.
            buttonHide.Tag = "ArrowDn";

            // Without hierarchy the expand-ancestors column is removed for good. Later assignments
            // cannot bring it back, because InitializeComponent re-creates it only when called
            // again.
            if ( !hasHierachy )
            {
                treeList.Columns.Remove( columnThreadExpandAncestors );
            }

            // Binds the list instance held right now. The ItemList setter later assigns a new
            // instance to callstackFilters.
            treeList.DataSource = callstackFilters;
            // The root row is hidden, so the root children from onGetChildren show as the
            // top-level rows.
            treeList.ShowRootRow = false;
            
            buttonHide.Click += new System.EventHandler( onButtonHide_Click );
            // Children, cell display and cell commits all come back to this control through these
            // three callbacks.
            treeList.GetChildren += new GetChildrenHandler( onGetChildren );
            treeList.GetCellData += new GetCellDataHandler( onGetCellData ); 
            treeList.SetCellValue += new SetCellValueHandler( onSetCellValue );
            treeList.SelectionChanged += new EventHandler(treeList_SelectionChanged);
            // SelectionChanging lets the default row veto a selection before it takes effect.
            treeList.SelectionChanging += new SelectionChangingHandler(treeList_SelectionChanging);
            this.treeList.ContextMenuStrip = contextMenu;
            // Fixed title. setColumCustomizeTitle can change it later.
            treeList.ColumnCustomizeFormTitle = "Choose Callstack Filter Columns";

            // Both tool strips use the same custom renderer class, each with its own instance.
            this.toolStripFilter.Renderer = new CustomToolStripRendererControls.MySR();
            this.toolStripHotList.Renderer = new CustomToolStripRendererControls.MySR();

            buttonHide.GotFocus += new EventHandler(buttonHide_GotFocus);

            // Gives focus to the tree once the controls exist.
            this.treeList.Focus();
            ControlUtilities.SetNoFocus(buttonHide);
        }

        /// <summary>
        /// Empty handler, attached in setTreeListProperties.
        /// </summary>
        void buttonHide_GotFocus(object sender, EventArgs e)
        {
            
        }      

        /// <summary>
        /// Rows other than the root get no children, so the tree is a flat list.
        /// </summary>
        private void onGetChildren( object sender, GetChildrenEventArgs e )
        {
            // Any exception is swallowed and leaves e.Children unset for this fetch.
            try
            {
                
                // Only the root has children. The rules are shown sorted by comparer with the
                // derived default row appended last, so it always sits at the bottom.
                if ( e.Row == treeList.RootRow )
                {
                    // A copy is sorted, so the fetch itself does not reorder callstackFilters.
                    System.Collections.Generic.List<ProfileFilterEntry> entries = new System.Collections.Generic.List<ProfileFilterEntry>( callstackFilters );
                    entries.Sort(comparer);
                    // The default row is rebuilt on every fetch, so it follows edits to the rules
                    // above it.
                    readOnlyItemValue = BuildReadOnlyItem();
                    entries.Add( readOnlyItemValue );
                    // The tree shows this copy. Its items are the same rule objects, so edits
                    // reach callstackFilters.
                    e.Children = entries;
                }
            }
            catch ( Exception )
            {}
        }

        /// <summary>
        /// Read-only rows show only their flags and a "*" name, and their check cells cannot be
        /// edited.
        /// </summary>
        private void onGetCellData( object sender, GetCellDataEventArgs e )
        {
            try
            {
                // The factor starts from the shared display factor. The fill helpers may raise it
                // from 0 to 0.001 and hand it back.
                double factor = ourDefaultMaxTime;

                // Rows whose item is not a ProfileFilterEntry show nothing at all.
                ProfileFilterEntry item = e.Row.Item as ProfileFilterEntry;
                if ( item == null )
                {
                    return;
                }
                if ( item is ReadOnlyItem )
                {
                    // Every cell of a read-only row gets this tooltip, whatever its column.
                    e.CellData.ToolTip = "Default function";
                    if ( e.Column == columnEnabled || e.Column == columnDisable ||
                        e.Column == columnSelected || e.Column == columnIsRecursiveFunction )
                    {
                        if ( e.Column == columnEnabled )
                        {
                            e.CellData.Value = item.Included;
                        }
                        else if ( e.Column == columnDisable )
                        {
                            e.CellData.Value = item.Excluded;
                        }
                        else if ( e.Column == columnSelected )
                        {
                            e.CellData.Value = item.Eliminated;
                        }
                        // With the editor removed, these check cells cannot be edited. The
                        // recursive column gets no value here, only the null editor.
                        e.CellData.Editor = null;
                        return;
                    }
                    if ( e.Column == columnFunctionName )
                    {
                        // Only the name column shows text for a read-only row. Its remaining
                        // columns get nothing before FillAdditionalColumns.
                        e.CellData.Value = "*";
                    }
                }
                else
                {
                    // Function based part of the callstack filter
                    factor = FillStandardColumns( e, factor, item );
                }
                // Runs for both kinds of row, so a read-only row's own-time cell is cleared there
                // as well.
                factor = FillAdditionalColumns( e, factor, item );
            }
            catch ( Exception ex )
            {
                // logException has an empty body, so a failing fill leaves whatever the cell had
                // received up to that point.
                logException( ex );
            }
        }

        /// <summary>
        /// Fills one cell for a user rule and returns the time factor, which may be changed from 0
        /// to 0.001 for the caller.
        /// </summary>
        private double FillStandardColumns( GetCellDataEventArgs e, double factor, ProfileFilterEntry item )
        {
            // The column whose name matches this string table entry shows the row's display index
            // instead of rule data.
            if ( e.Column.Name == StringTable.GetString( 5971 ) )
            {
                e.CellData.Value = e.Row.RowIndex;
                return factor;
            }

            switch ( e.Column.Name )
            {
                case( "columnEnabled" ):
                    e.CellData.Value = item.Included;
                    e.CellData.ShowText = false;
                    // The three flag columns share the single checkBoxEditor instance built in the
                    // constructor.
                    e.CellData.Editor = checkBoxEditor;
                    break;
                case( "columnDisable" ):
                    e.CellData.Value = item.Excluded;
                    e.CellData.ShowText = false;
                    e.CellData.Editor = checkBoxEditor;
                    // An excluded rule cannot expand ancestors, so the flag is cleared whenever
                    // the row is drawn.
                    if ( item.Excluded )
                        item.ExpandAncestors = false;
                    break;
                case( "columnSelected" ):
                    e.CellData.Value = item.Eliminated;
                    e.CellData.ShowText = false;
                    e.CellData.Editor = checkBoxEditor;
                    break;
                case( "columnExpand" ):
                    // Only included rules get a value and an editor in this column. Others show an
                    // empty cell that cannot be edited.
                    if ( item.Included )
                    {
                        e.CellData.Value = item.ExpandAncestors;
                        e.CellData.Editor = numericEditor;
                    }
                    else
                        e.CellData.Editor = null;
                    break;
                case( "columnColor" ):
                    e.CellData.ShowPreview = true;
                    e.CellData.PreviewSize = new Size( 22, 14 );
                    // Colours apply only to included rules. Other rows get no editor, which
                    // matches the cancel in onSetCellValue.
                    if ( item.Included )
                    {
                        // ColorDisplay holds an HTML colour string. It is turned into a Color for
                        // the preview, and onSetCellValue turns it back with ToHtml.
                        e.CellData.Value = ColorTranslator.FromHtml( item.ColorDisplay );
                        e.CellData.Editor = functionColorEditor;
                    }
                    else
                        e.CellData.Editor = null;
                    break;
                case( "columnBackgroundColor" ):
                    e.CellData.ShowPreview = true;
                    e.CellData.PreviewSize = new Size( 22, 14 );
                    if ( item.Included )
                    {
                        e.CellData.Value = ColorTranslator.FromHtml( item.BackgroundColorDisplay );
                        e.CellData.Editor = functionColorEditor;
                    }
                    else
                        e.CellData.Editor = null;
                    break;
                case( "columnFunctionName" ):
                    // Without analyzed data the name cell is left empty and gets no type editor.
                    if ( analyzedData == null )
                        break;
                    // The type editor offers the functions of all threads when a pattern is
                    // picked.
                    e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.FunctionCallstackTypeEditor( analyzedData.FunctionsAllThreads );
                    e.CellData.Value = item.FunctionPattern;
                    break;
                case( "columnPublicFunction" ):
                    e.CellData.Value = item.IsPublicFunction;
                    break;
                case( "columnLibraryName" ):

                    // With module data, the lookup column and the shown value follow the full-path
                    // setting: the full stored path, or just its file name. Example: a stored
                    // dir\a.dll shows as a.dll.
                    if ( analyzedData.Modules != null )
                    {
                        if ( Pelreza.SpeedTrace.Engine.MemberFunctionInfo.DisplayAttributes.ShowFullPaths )
                        {
                            e.CellData.TypeEditor = new DataLookupEditorEx( analyzedData.Modules.Columns[ StringTable.GetString( 7021 ) ], true );
                            e.CellData.Value = item.ModulePath;
                        }
                        else
                        {
                            e.CellData.TypeEditor = new DataLookupEditorEx( analyzedData.Modules.Columns[ StringTable.GetString( 7026 ) ], true );
                            e.CellData.Value = System.IO.Path.GetFileName( item.ModulePath );
                        }
                    }
                    else
                        e.CellData.Value = item.ModulePath;
                    break;
                case( "columnNumberOfCalls" ):
                    {
                        if ( analyzedData == null )
                            break;
                        // The editor range runs from 0 to the largest top-level call count, or to
                        // long.MaxValue when that count cannot be read.
                        var callRange = new FilterEntry.RangeCallNumber { Minimum = 0L, Maximum = getMaximumNumberOfCalls() };
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.LongRangeTypeEditor( callRange );
                        e.CellData.Value = item.NumberOfCalls.ToString();
                    }
                    break;
                case( "columnOwnTime" ):
                    {
                        // getTotalRange runs before the null check, so factor may already be
                        // raised from 0 to 0.001 even when this cell ends up without an editor.
                        var ownRange = getTotalRange( ref factor );
                        if ( analyzedData == null )
                            break;
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.DurationTypeEditor( ownRange, factor );
                        // The value is formatted with the shared factor, not the local one that
                        // getTotalRange may have raised.
                        e.CellData.Value = item.OwnTime.ToString( ourDefaultMaxTime );
                    }
                    break;
                case( "columnOwnTimeDivTotalTime" ):
                    {
                        // The stored ratio range is cast to RangeOwnTime to read its bounds.
                        // ToString(100.0) scales it for display, and onSetCellValue parses with
                        // the same 100.0 factor.
                        var ownDivTotal = new FilterEntry.RangeOwnDivTotal { Minimum = ( (ProfileFilterEntry.RangeOwnTime)item.OwnTimeDivTotalTime ).Minimum, Maximum = ( (ProfileFilterEntry.RangeOwnTime)item.OwnTimeDivTotalTime ).Maximum };
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.PercentageRangeTypeEditor( ownDivTotal );
                        e.CellData.Value = ( (ProfileFilterEntry.RangeOwnTime)item.OwnTimeDivTotalTime ).ToString( 100.0 );
                    }
                    break;
                case( "columnOwnCPUTimeDivOwnTime" ):
                    {
                        var ownDivOwnTime = new FilterEntry.RangeOwnDivTotal { Minimum = ( (ProfileFilterEntry.RangeOwnTime)item.OwnCPUTimeDivOwnTime ).Minimum, Maximum = ( (ProfileFilterEntry.RangeOwnTime)item.OwnCPUTimeDivOwnTime ).Maximum };
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.PercentageRangeTypeEditor( ownDivOwnTime );
                        e.CellData.Value = ( (ProfileFilterEntry.RangeOwnTime)item.OwnCPUTimeDivOwnTime ).ToString( 100.0 );
                    }
                    break;
                case( "columnOwnTimeDivRuntime" ):
                    {
                        var ownDivRuntime = new FilterEntry.RangeOwnDivTotal { Minimum = ( (ProfileFilterEntry.RangeOwnTime)item.OwnTimeDivRuntime ).Minimum, Maximum = ( (ProfileFilterEntry.RangeOwnTime)item.OwnTimeDivRuntime ).Maximum };
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.PercentageRangeTypeEditor( ownDivRuntime );
                        e.CellData.Value = ( (ProfileFilterEntry.RangeOwnTime)item.OwnTimeDivRuntime ).ToString( 100.0 );
                    }
                    break;
                case( "columnTotalTimeDivRuntime" ):
                    {
                        var totalDivRuntime = new FilterEntry.RangeOwnDivTotal { Minimum = ( (ProfileFilterEntry.RangeOwnTime)item.TotalTimeDivRuntime ).Minimum, Maximum = ( (ProfileFilterEntry.RangeOwnTime)item.TotalTimeDivRuntime ).Maximum };
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.PercentageRangeTypeEditor( totalDivRuntime );
                        e.CellData.Value = ( (ProfileFilterEntry.RangeOwnTime)item.TotalTimeDivRuntime ).ToString( 100.0 );
                    }
                    break;
                case( "columnThreadId" ):
                    {
                        // -1 means any thread and shows as an empty cell.
                        if ( item.Thread == -1 )
                            e.CellData.Value = "";
                        else
                            e.CellData.Value = item.Thread;
                        if ( analyzedData.Threads == null )
                            break;

                        if ( analyzedData != null )
                            e.CellData.TypeEditor = new DataLookupEditor( analyzedData.Threads.Columns[ StringTable.GetString( 7035 ) ], true );
                        // The edit box is allowed to take an empty value, which onSetCellValue
                        // turns back into -1.
                        Infralution.Controls.UniversalEditBox editBox = e.CellData.Editor.Control as Infralution.Controls.UniversalEditBox;
                        if ( editBox == null )
                            break;
                        editBox.AllowNullValues = true;
                    }
                    break;
                case ("columnOwnWaitingTime"):
                    {
                        var waittime = getTotalRange( ref factor );
                        if ( analyzedData == null )
                            break;
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.DurationTypeEditor( waittime, factor );
                        e.CellData.Value = item.OwnWaitingTime.ToString( ourDefaultMaxTime );
                    }
                    break;
                case ("columnCPUOwnTime"):
                    {
                        var cputime = getTotalRange( ref factor );
                        if ( analyzedData == null )
                            break;
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.DurationTypeEditor( cputime, factor );
                        e.CellData.Value = item.OwnCPUTime.ToString( ourDefaultMaxTime );
                    }
                    break;
                case ("columnCPUTotalTime"):
                    {
                        var totalcputime = getTotalRange( ref factor );
                        if ( analyzedData == null )
                            break;
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.DurationTypeEditor( totalcputime, factor );
                        e.CellData.Value = item.TotalCPUTime.ToString( ourDefaultMaxTime );
                    }
                    break;
                case( "columnTotalTime" ):
                    {
                        // The editor maximum is the trace length in display units. Example:
                        // 2,000,000,000 ticks at a clock of 1,000,000,000 gives 2 s, and with
                        // factor 0.001 that is 2000.
                        long stop = TraceProfilersInfo.InfoMain.RelativeTraceEndTime;
                        long start = TraceProfilersInfo.InfoMain.RelativeTraceStartTime;
                        // A zero factor is replaced by 0.001 so the division below cannot go to
                        // infinity.
                        if ( factor == 0.0 )
                            factor = 0.001;
                        // The tick span is divided by ClockSpeed to give the trace length in
                        // seconds.
                        double totalticks = ( (double)stop - (double)start ) / ClockSpeed;

                        var totalRange = new FilterEntry.RangeTotalTime()
                        {
                            Minimum = 0.0,
                            Maximum = totalticks / factor    // this is the profiling duration
                        };

                        if ( analyzedData != null )
                        {
                            e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.DurationTypeEditor( totalRange, factor );
                            e.CellData.Value = item.TotalTime.ToString( ourDefaultMaxTime );
                        }
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.DurationTypeEditor( totalRange, factor );
                        e.CellData.Value = item.TotalTime.ToString( ourDefaultMaxTime );
                    }
                    break;
                case( "columnIsRecursiveFunction" ):
                    // Shows the stored FunctionType value. onSetCellValue casts the edited value
                    // back to that enum.
                    e.CellData.Value = item.IsRecursiveFunction;
                    break;
            }
            // Hands the possibly raised factor back to onGetCellData, which passes it on to
            // FillAdditionalColumns.
            return factor;
        }

        /// <summary>
        /// Applies hot list rules to the own-time cell after the standard columns, so these values
        /// override what FillStandardColumns set.
        /// </summary>
        private double FillAdditionalColumns( GetCellDataEventArgs e, double factor, ProfileFilterEntry item )
        {
            // Only the own-time column is touched here. Every other column keeps what
            // FillStandardColumns set.
            if ( e.Column == columnOwnTime )
            {
                if ( buttonHotListFile.Checked )
                {
                    // Included rules show the shared hot list threshold as their own-time minimum,
                    // in orange.
                    if ( item.Included )
                    {
                        // fill readonlyitem
                        readOnlyItemHotList.OwnTime.Minimum = ReadOnlyItemHotList.OwnTimeThreshold;
                        // Drawing the cell writes the threshold into the rule itself, so included
                        // rules carry it even if the user never edits them.
                        item.OwnTime = readOnlyItemHotList.OwnTime;
                        var range = new FilterEntry.RangeTotalTime
                        {
                            Minimum = item.OwnTime.Minimum,
                            Maximum = item.OwnTime.Maximum
                        };
                        e.CellData.Value = item.OwnTime.ToString( ourDefaultMaxTime );
                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.DurationTypeEditor( range, ourDefaultMaxTime );
                        // Even and odd rows share one new Style built from the even style, which
                        // is then coloured orange.
                        e.CellData.EvenStyle = e.CellData.OddStyle = new Infralution.Controls.Style( e.CellData.EvenStyle );
                        e.CellData.EvenStyle.ForeColor = Color.Orange;
                    }
                    else
                    {
                        // Non-included rules lose their own-time and own-time/run-time thresholds
                        // in hot list mode, and the cell is left blank and not editable.
                        item.OwnTime = new ProfileFilterEntry.RangeOwnTime();
                        // Drawing the cell clears these ranges on the rule, not only in the
                        // display.
                        item.OwnTimeDivRuntime = new ProfileFilterEntry.RangePercentage();
                        e.CellData.Editor = null;
                        e.CellData.TypeEditor = null;
                        e.CellData.Value = null;
                    }
                }
                else //update as ReadOnlyItem does not know about data changes and does no recalculation, just keeps initial values
                    if ( item is ReadOnlyItem )
                    {
                        // Read-only rows lose their own-time and own-time/total-time ranges and
                        // show a blank cell that cannot be edited.
                        item.OwnTimeDivTotalTime = new ProfileFilterEntry.RangePercentage();
                        item.OwnTime = new ProfileFilterEntry.RangeOwnTime();
                        e.CellData.TypeEditor = null;
                        e.CellData.Editor = null;
                        e.CellData.Value = null;
                    }
                    else
                    {
                        var range = new FilterEntry.RangeTotalTime()
                        {
                            Minimum = item.OwnTime.Minimum,
                            Maximum = item.OwnTime.Maximum
                        };
                        e.CellData.Value = item.OwnTime.ToString( ourDefaultMaxTime );
                        // The editor's factor stays the shared one. getTotalRange may raise the
                        // factor used for the range maximum to 0.001.
                        double bottomslice = ourDefaultMaxTime;

                        var totalRange = getTotalRange(ref factor);

                        e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.DurationTypeEditor(totalRange, bottomslice);
                    }
            }

            // Returned to onGetCellData, which no longer uses it.
            return factor;
        }

        /// <summary>
        /// -1 for either bound means "no bound". When both are -1 the total-time column is hidden
        /// and included rules lose their total-time range.
        /// </summary>
        public void SetTotalTimeMinMaxRange(double min, double max)
        {
            // Either bound alone turns the column on. The other bound stays -1, meaning unbounded.
            if ( min != -1 || max != -1 )
            {
                // -1 means there is no filter
                if ( min != -1 )
                {
                    // Converts the bound by 1/1000 before it is stored. Example: 1500 becomes 1.5.
                    min = min / 1000.0;
                }

                if ( max != -1 )
                {
                    // Example: 2500 becomes 2.5. A -1 bound is left as -1.
                    max = max / 1000.0;
                }

                // The column becomes active, so the new ranges are shown and can be edited.
                columnTotalTime.Active = true;
                // Every rule's total-time range is reset, but only included rules receive the new
                // bounds.
                foreach ( var item in callstackFilters )
                {
                    // Excluded and unflagged rules end up with an empty range here.
                    item.TotalTime = new ProfileFilterEntry.RangeTotalTime();
                    if ( item.Included )
                    {
                        item.TotalTime.Minimum = min;
                        item.TotalTime.Maximum = max;
                    }
                }
            }
            else
            {
                // Rules that are not included keep whatever total-time range they had. Only
                // included rules are reset.
                columnTotalTime.Active = false;
                foreach ( var item in callstackFilters )
                {
                    if ( item.Included )
                        item.TotalTime = new ProfileFilterEntry.RangeTotalTime();
                }
            }

            // Redraws the cell data without rebuilding the row list or re-sorting.
            treeList.UpdateRowData();
        }

        /// <summary>
        /// Builds the 0..max range for duration editors. A zero factor becomes 0.001 before it is
        /// used as a divisor.
        /// </summary>
        private static FilterEntry.RangeTotalTime getTotalRange(ref double factor)
        {
            long stop = 0L;
            long start = 0L;
            // Without trace info the span stays 0, so the range maximum becomes 0.
            double totalticks = (double)stop - (double)start;
            if ( TraceProfilersInfo.InfoMain != null )
            {
                stop = TraceProfilersInfo.InfoMain.RelativeTraceEndTime;
                start = TraceProfilersInfo.InfoMain.RelativeTraceStartTime;
                // The tick span divided by the clock rate gives seconds. Example: 3,000,000 ticks
                // at 1,000,000 per second is 3 s, and with factor 0.001 the maximum is 3000.
                totalticks = ( (double)stop - (double)start ) / (double)TraceProfilersInfo.InfoMain.ourClockSpeedLong;
            }
            var totalRange = new FilterEntry.RangeTotalTime()
            {
                Minimum = 0.0
            };
            if ( factor == 0.0 )
                factor = 0.001;
            // The trace length divided by the factor converts seconds to display units, the same
            // units the duration cells are parsed in.
            totalRange.Maximum = totalticks / factor;

            return totalRange;
        }

        /// <summary>
        /// Returns the largest call count among the top-level functions, preferring the all-threads
        /// list. Returns long.MaxValue when no data is loaded or reading fails, so the editor is
        /// then effectively unbounded.
        /// </summary>
        private long getMaximumNumberOfCalls()
        {
            try
            {
                if ( analyzedData == null )
                    return long.MaxValue;

                // Falls back to the per-thread list only when the all-threads list is null.
                FunctionList functions = analyzedData.FunctionsAllThreads;
                if ( functions == null )
                    functions = analyzedData.Functions;

                // Starts at 0, so a list without children gives a maximum of 0 rather than
                // long.MaxValue.
                long maxValue = 0;
                // Only direct children of the list are checked. If the cast to CallTreeNode fails,
                // the catch returns long.MaxValue.
                foreach ( CallTreeNode item in ( (CallTreeNode)functions ).Children )
                {
                    if ( (long)item.RawData.Calls > maxValue )
                        maxValue = (long)item.RawData.Calls;
                }
                return maxValue;
            }
            catch
            {
                // Any failure while reading leaves the call-count editor unbounded.
                return long.MaxValue;
            }
        }

        private void onSetCellValue( object sender, SetCellValueEventArgs e )
        {
            try
            {
                // Rows whose item is not a ProfileFilterEntry ignore the edit and queue no
                // refresh.
                ProfileFilterEntry item = e.Row.Item as ProfileFilterEntry;
                if ( item == null )
                    return;
                // Columns are matched by name string, as in FillStandardColumns. A designer column
                // with another name is stored nowhere but still triggers the refresh below.
                string columnName = e.Column.Name;
                switch ( columnName )
                {
                    // Include, exclude and eliminate are kept consistent here. Including clears
                    // exclude and eliminate, and eliminating forces exclude and clears include.
                    case( "columnEnabled" ):
                        // NewValue has to be a boxed bool here. Any other type throws and goes to
                        // the generic error branch, which cancels the edit.
                        if ( (bool)e.NewValue != false )
                        {
                            item.Included = true;
                            item.Excluded = false;
                            item.Eliminated = false;
                        }
                        else
                            item.Included = false;
                        // Unchecking include leaves a rule with no flag at all, so
                        // BuildReadOnlyItem looks past it to an earlier flagged rule.
                        refreshRows();
                        break;

                    case( "columnDisable" ):
                        // Checking exclude clears include but keeps any eliminate flag already
                        // set.
                        if ( (bool)e.NewValue != false )
                        {
                            item.Excluded = true;
                            item.Included = false;
                        }
                        else
                        {
                            // Unchecking exclude also clears eliminate, because an eliminated rule
                            // must stay excluded.
                            item.Excluded = false;
                            item.Eliminated = false;
                        }
                        refreshRows();
                        break;

                    case( "columnSelected" ):
                        if ( (bool)e.NewValue != false )
                        {
                            item.Excluded = true;
                            // Eliminating forces exclude on as well, so the pair always stays
                            // consistent.
                            item.Eliminated = true;
                            item.Included = false;
                        }
                        else
                        {
                            // Unchecking eliminate keeps the rule excluded.
                            item.Eliminated = false;
                        }
                        refreshRows();
                        break;

                    case( "columnColor" ):
                        {
                            Color color;
                            if ( item.Included )
                            {
                                // NewValue has to be a Color. ToHtml stores it as an HTML colour
                                // string.
                                color = (Color)e.NewValue;
                                item.ColorDisplay = ColorTranslator.ToHtml( color );
                            }
                            else
                                e.Cancel = true;
                        }
                        break;

                    case( "columnBackgroundColor" ):
                        {
                            Color color;
                            if ( item.Included )
                            {
                                color = (Color)e.NewValue;
                                item.BackgroundColorDisplay = ColorTranslator.ToHtml( color );
                            }
                            else
                                e.Cancel = true;
                        }
                        break;

                    case( "columnExpand" ):
                        if ( item.Included )
                            item.ExpandAncestors = (bool)e.NewValue;
                        else
                            e.Cancel = true;
                        break;

                    case( "columnPublicFunction" ):
                    {
                        // The edited value is cast straight to FunctionType. Any other type falls
                        // to the generic error branch.
                        item.IsPublicFunction = (Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry.FunctionType)e.NewValue;
                    }
                    break;

                    case( "columnFunctionName" ):
                        {
                            string value = (string)e.NewValue;
                            // An empty or null pattern is stored as "*", which matches every
                            // function.
                            if ( value == null || value.Length == 0 )
                                value = "*";
                            item.FunctionPattern = value;
                            // The sender is the pattern string, not this control.
                            if ( ( FunctionChanged != null ) )
                                FunctionChanged(value, e);
                        }
                        break;

                    case( "columnLibraryName" ):
                        // Stored exactly as entered, whether that is a full path or a file name.
                        item.ModulePath = (string)e.NewValue;
                        break;

                    case( "columnNumberOfCalls" ):
                        // Parse failures that throw ArgumentException show their own message. Any
                        // other failure shows the generic one. Both cancel the edit.
                        item.NumberOfCalls = Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry.RangeNumberOfCalls.Parse( (String)e.NewValue );
                        break;

                    case( "columnOwnTime" ):
                        // Parsed with the shared factor, the same one used to format the cell.
                        item.OwnTime = ProfileFilterEntry.RangeOwnTime.Parse( (String)e.NewValue, ourDefaultMaxTime );
                        // In hot list mode an edited own-time minimum also becomes the shared hot
                        // list threshold used for every included rule.
                        if ( buttonHotListFile.Checked )
                        {
                            readOnlyItemHotList.OwnTime.Minimum = item.OwnTime.Minimum;
                            // OwnTimeThreshold is static, so it also carries over the next time
                            // hot list mode is switched on.
                            ReadOnlyItemHotList.OwnTimeThreshold = readOnlyItemHotList.OwnTime.Minimum;
                        }
                        break;

                    case( "columnTotalTime" ):
                        item.TotalTime = ProfileFilterEntry.RangeTotalTime.Parse( (String)e.NewValue, ourDefaultMaxTime );
                        break;

                    case( "columnOwnWaitingTime" ):
                        item.OwnWaitingTime = ProfileFilterEntry.RangeTotalTime.Parse( (String)e.NewValue, ourDefaultMaxTime );
                        break;
                    case( "columnCPUOwnTime" ):
                        item.OwnCPUTime = ProfileFilterEntry.RangeTotalTime.Parse( (String)e.NewValue, ourDefaultMaxTime );
                        break;

                    case( "columnCPUTotalTime" ):
                        item.TotalCPUTime = ProfileFilterEntry.RangeTotalTime.Parse( (String)e.NewValue, ourDefaultMaxTime );
                        break;

                    case( "columnThreadId" ):
                        {
                            object data = e.NewValue;
                            // A null value is treated as an empty string and so stored as any
                            // thread.
                            if ( e.NewValue == null )
                                data = "";
                            string val;
                            if ( data is string )
                            {
                                val = data as string;
                                // "*" or blank means any thread and is stored as -1. Other text
                                // must parse as an int, otherwise FormatException goes to the
                                // generic error branch.
                                if ( val.Trim() == "*" || val.Trim() == "" )
                                    item.Thread = -1;
                                else
                                    item.Thread = int.Parse( val );
                            }
                            else
                            {
                                // A value that is not a string has to be a boxed int. Other types
                                // throw into the generic branch.
                                item.Thread = (int)data;
                            }
                        }
                        break;

                    case( "columnOwnTimeDivTotalTime" ):
                        // Percentages are parsed with factor 100, matching ToString(100.0) in
                        // FillStandardColumns.
                        double factor = 100.0;
                        ProfileFilterEntry.RangePercentage ret = ProfileFilterEntry.RangePercentage.Parse( (String)e.NewValue, factor );
                        item.OwnTimeDivTotalTime = ProfileFilterEntry.RangePercentage.Parse( (String)e.NewValue, factor );
                        break;

                    case( "columnOwnCPUTimeDivOwnTime" ):
                        double cpufactor100 = 100.0;
                        ProfileFilterEntry.RangePercentage cpuret100 = ProfileFilterEntry.RangePercentage.Parse( (String)e.NewValue, cpufactor100 );
                        item.OwnCPUTimeDivOwnTime = ProfileFilterEntry.RangePercentage.Parse( (String)e.NewValue, cpufactor100 );
                        break;

                    case( "columnOwnTimeDivRuntime" ):
                        double factor2 = 100.0;

                        // The parsed range replaces the rule's own-time/run-time range. In hot
                        // list mode this is the range ItemList's setter checks for a minimum.
                        item.OwnTimeDivRuntime = ProfileFilterEntry.RangePercentage.Parse( (String)e.NewValue, factor2 );
                        break;

                    case( "columnTotalTimeDivRuntime" ):
                        double factor3 = 100.0;
                        item.TotalTimeDivRuntime = ProfileFilterEntry.RangePercentage.Parse( (String)e.NewValue, factor3 );
                        break;
                    case ("columnIsRecursiveFunction"):
                        item.IsRecursiveFunction = (Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry.FunctionType)e.NewValue;
                        break;
                }
                // Commits any open edit before the refresh so the tree does not keep an editor on
                // a row that is about to move.
                if ( treeList.EditRow != null )
                    treeList.CompleteEdit(); 
                // The refresh is posted to the tree's thread with BeginInvoke, so it runs once this
                // handler returns.
                treeList.BeginInvoke( new DelegateNewRowUpdate( startAsync ), new object[]{ item } );
            }
            catch ( System.ArgumentException ex )
            {
                // The exception's own text is shown under the caption "Input Error". Cancelling
                // keeps the old cell value.
                DialogResult result = MessageBox.Show( this, ex.Message, "Input Error",
                MessageBoxButtons.OK, MessageBoxIcon.Warning );
                e.Cancel = true;
            }
            catch ( System.Exception ex )
            {
                // For other failures the text is "Input Error" and the caption comes from
                // timeEditBox's error caption. The edit is cancelled.
                DialogResult result = MessageBox.Show( this, "Input Error",
                        timeEditBox.TextErrorCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning );
                logException( ex );
                e.Cancel = true;
            }
        }

        #region Scale treelist

        /// <summary>
        /// Recomputes the DPI-scaled checkbox size before zooming, because the DPI may differ from
        /// the one seen at construction.
        /// </summary>
        public void ScaleTree( float percentageZoom )
        {
            // Measured again because the DPI may have changed since the constructor ran.
            using ( Graphics graphics = Graphics.FromHwnd( IntPtr.Zero ) )
            {
                floatDpiY = graphics.DpiY / 96f;
            }
            // Example: 192 DPI gives a factor of 2 and a 26 px box.
            int checkBoxSize = (int)(13f * floatDpiY );
            // The designer checkbox gets the same size as the editor.
            cBoxFunctionCallStackPub.Size = new Size(checkBoxSize, checkBoxSize );
            // A new CheckBox replaces the editor's control. Unlike the constructor's, only its
            // Size is set.
            checkBoxEditor.Control = new CheckBox() { Size = new Size( checkBoxSize, checkBoxSize ) };

            // The zoom is applied after the checkbox sizes, so the tree redraws with the new
            // editor.
            treeList.ScaleTree( percentageZoom );
        }

        #endregion

        #region Buttons to manage the entries

        /// <summary>
        /// Commits a pending edit before listeners apply the filter. The eliminated-count baseline
        /// is taken afterwards.
        /// </summary>
        private void onButtonApply_Click( object sender, System.EventArgs e )
        {
            // CompleteEdit commits the open cell first, so listeners see the value just typed.
            bool editRow = treeList.CompleteEdit();
            if ( ApplyClick != null )
            {
                ApplyClick( sender, e );
                // The baseline is only updated when someone listens. Without listeners
                // HaveElminateItemsChanged keeps comparing against the older count.
                numberOfEliminatedItems = GetEliminatedItemCount(); // check after everything has been filtered, if the eliminate column should be reset                
            }
        }

        private void onButtonHelp_Click( object sender, System.EventArgs e )
        {
            if ( ShowHelpClick != null )
                ShowHelpClick( sender, e );
        }

        /// <summary>
        /// Tag "ArrowDn" means expanded. CollapseExpand passes a null sender on expand and this
        /// control on collapse.
        /// </summary>
        private void onButtonHide_Click( object sender, System.EventArgs e )
        {
            // Tag "ArrowUp" is the collapsed state. The image always shows the opposite arrow to
            // the tag.
            if ( buttonHide.Tag.ToString() == "ArrowUp" )
            {
                buttonHide.Tag = "ArrowDn";
                buttonHide.Image = ImageResources.arrowup;
                groupBoxFilterSettings.Visible = true;
                toolStripHotList.Visible = true;
                if ( CollapseExpand != null )
                {
                    // Passes a null sender on expand, so listeners can tell the two directions
                    // apart.
                    CollapseExpand( null, e );
                }
            }
            else if ( buttonHide.Tag.ToString() == "ArrowDn" )
            {
                buttonHide.Tag = "ArrowUp";
                buttonHide.Image = ImageResources.arrowdown;
                groupBoxFilterSettings.Visible = false;
                toolStripHotList.Visible = false;
                if ( CollapseExpand != null )
                {
                    // Passes this control as sender on collapse.
                    CollapseExpand( this, e );
                }
            }
        }

        /// <summary>
        /// Does nothing when already expanded. It calls the click handler with null sender and
        /// args, so CollapseExpand also receives null args.
        /// </summary>
        public void Expand()
        {
            if ( buttonHide.Tag.ToString() == "ArrowUp" )
                onButtonHide_Click( null, null );
        }

        /// <summary>
        /// Does nothing when already collapsed. Otherwise it runs the same toggle as a click.
        /// </summary>
        public void Collapse()
        {
            if ( buttonHide.Tag.ToString() == "ArrowDn" )
                onButtonHide_Click( null, null );
        }

        /// <summary>
        /// With no selection the new rule is appended with priority Count+1 and opened for editing.
        /// </summary>
        private void onButtonCreate_Click( object sender, System.EventArgs e )
        {
            try
            {
                // The new rule starts with default values. The user fills it in through the editor
                // opened below.
                ProfileFilterEntry new_ProfileFilterEntry = new ProfileFilterEntry();
                if ( treeList.SelectedRow == null )
                {
                    // Count+1 is above every priority updatePriorities gives (at most Count-1) and
                    // every one loadFilter gives (at most Count).
                    new_ProfileFilterEntry.Priority = callstackFilters.Count + 1;
                    callstackFilters.Add( new_ProfileFilterEntry );
                    // The selection is cleared and the rows rebuilt first, so the new row exists
                    // before it is looked up by item and focused.
                    treeList.SelectedItem = null;
                    treeList.UpdateRows();
                    treeList.FocusRow = treeList.RootRow.ChildRow( new_ProfileFilterEntry );
                    // Opens the first cell of the new row for editing straight away.
                    bool edited = treeList.EditFirstCellInFocusRow();
                    // Re-sorts and rebuilds after the editor is open. No item is passed, so focus
                    // is not moved again.
                    refreshRows();
                }
                else
                {
                    // The new rule is placed just below the selected row. Example: select index 2,
                    // the new rule gets priority 3, and rows from index 2 on get index+2 (old row
                    // 2 becomes 4). After sorting the new rule comes before old row 2, with rows 0
                    // and 1 still ahead of it.
                    new_ProfileFilterEntry.Priority = treeList.SelectedRow.ChildIndex + 1;
                    // Added at the end of the list. The priorities set below and the sort then
                    // move it into place.
                    callstackFilters.Add( new_ProfileFilterEntry );
                    // Renumbering starts at the selected row. Rows above it keep their priorities.
                    int i = treeList.SelectedRow.ChildIndex;
                    // Stops countExtraEliminatedItems rows short of the end so the derived default
                    // row at the bottom is not renumbered.
                    while ( i < treeList.RootRow.NumChildren - countExtraEliminatedItems)
                    {
                        // Rows are read from the tree's current display order, which still shows
                        // the list as it was before the rule was added.
                        Row row = treeList.RootRow.ChildRowByIndex( i );
                        if ( row != null )
                        {
                            if ( row.Item != null )
                                ( row.Item as ProfileFilterEntry ).Priority = i + 2;
                        }
                        i++;
                    }

                    // Sorting the list itself puts the new rule in place before UpdateRows reads
                    // it.
                    callstackFilters.Sort( comparer );
                    treeList.SelectedItem = null;
                    treeList.UpdateRows();
                    bool edited = treeList.EditFirstCellInFocusRow();
                    // startAsync sorts and rebuilds again, then focuses and selects the new rule.
                    startAsync(new_ProfileFilterEntry);
                }
            }
            catch ( System.Exception )
            {}
        }

        private void onButtonDelete_Click( object sender, System.EventArgs e )
        {
            try
            {
                // Removes each selected rule by reference. The default row is never in
                // callstackFilters, so it is never removed.
                System.Collections.IEnumerator Enumerator = treeList.SelectedItems.GetEnumerator();
                while ( Enumerator.MoveNext() )
                {
                    var item = Enumerator.Current;
                    bool removed = callstackFilters.Remove( item as ProfileFilterEntry );
                }
                // The rebuild also derives a new default row from the rules that remain.
                refreshRows();
            }
            catch ( System.Exception )
            {}
        }

        /// <summary>
        /// Moves the selected block one row down by priorities. Selected rows get index+2 and the
        /// row below the block gets top+1. Example: selection 2..3 becomes 4,5 and row 4 becomes 3,
        /// so after sorting row 4 sits above the block.
        /// </summary>
        private void onButtonDown_Click( object sender, System.EventArgs e )
        {
            try
            {
                // top and bottom track the first and last display index of the selection.
                int top = int.MaxValue;
                int bottom = 0;

                System.Collections.IEnumerator Enumerator = treeList.SelectedRows.GetEnumerator();
                while ( Enumerator.MoveNext() )
                {
                    Row row = (Row)Enumerator.Current;
                    if ( row.ChildIndex < top )
                        top = row.ChildIndex;
                    if ( row.ChildIndex > bottom )
                        bottom = row.ChildIndex;

                    ( row.Item as ProfileFilterEntry ).Priority = row.ChildIndex + 2;
                }

                ( treeList.RootRow.ChildRowByIndex( bottom + 1 ).Item as ProfileFilterEntry ).Priority = top + 1;
                // Sorting the list itself applies the new priorities before refreshRows sorts
                // again and rebuilds the rows.
                callstackFilters.Sort( comparer );
                refreshRows();
            }
            catch ( System.Exception )
            {}
        }

        /// <summary>
        /// Moves the selected block one row up. Selected rows keep their index and the row above
        /// the block gets bottom+1. Example: selection 2..3 stays 2,3 and row 1 becomes 4, so after
        /// sorting it drops below the block.
        /// </summary>
        private void onButtonUp_Click( object sender, System.EventArgs e )
        {
            try
            {
                // The same bounds as the down move, taken from the selected rows' display indexes.
                int top = int.MaxValue;
                int bottom = 0;

                System.Collections.IEnumerator Enumerator = treeList.SelectedRows.GetEnumerator();
                while ( Enumerator.MoveNext() )
                {
                    Row row = (Row)Enumerator.Current;
                    if ( row.ChildIndex < top )
                        top = row.ChildIndex;
                    if ( row.ChildIndex > bottom )
                        bottom = row.ChildIndex;

                    ( row.Item as ProfileFilterEntry ).Priority = row.ChildIndex;
                }

                ( treeList.RootRow.ChildRowByIndex( top - 1 ).Item as ProfileFilterEntry ).Priority = bottom + 1;
                // Applies the swapped priorities, then refreshRows rebuilds the rows.
                callstackFilters.Sort( comparer );
                refreshRows();
            }
            catch ( System.Exception )
            {}
        }

        private void onLoadFilterClick( object sender, System.EventArgs e )
        {
            try
            {
                // The file type filter text comes from the string table. The file must already
                // exist.
                OpenFileDialog dialog = new OpenFileDialog()
                {
                    Filter = StringTable.GetString( 7046 ),
                    FileName = "",
                    CheckFileExists = true,
                    CheckPathExists = true
                };

                // Cancelling the dialog leaves the rules untouched and raises nothing.
                if ( dialog.ShowDialog() != DialogResult.OK )
                    return;

                // loadFilter handles its own errors. So ApplyClick is still raised after a failed
                // load, with the previous rules restored.
                loadFilter( dialog.FileName );
                if ( ApplyClick != null )
                    ApplyClick( this, new System.EventArgs() );
            }
            catch ( System.Exception ex )
            {
                logException( ex );
                // Only failures outside loadFilter, such as in the dialog or the listeners, reach
                // this message.
                DialogResult result = SimpleApiOriginal.ErrorMessageBox( StringTable.GetString( 7147 ), StringTable.GetString( 7220 ) );
            }
        }

        private void onSaveFilterClick( object sender, System.EventArgs e )
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog()
                {
                    Filter = StringTable.GetString( 7046 ),
                    CheckPathExists = true
                };
                if ( dialog.ShowDialog() != DialogResult.OK )
                    return;

                // saveFilter handles its own errors and shows its own message.
                saveFilter( dialog.FileName );
            }
            catch ( System.Exception ex )
            {
                logException( ex );
                DialogResult result = SimpleApiOriginal.ErrorMessageBox( StringTable.GetString( 7247 ), StringTable.GetString( 7220 ) );
            }
        }

        public long ClockSpeed
        {
            get
            {
                // Reads the main trace info directly, so it needs that info to be loaded.
                return TraceProfilersInfo.InfoMain.ourClockSpeedLong;
            }
        }

        /// <summary>
        /// The current rules are cleared before the file is read; a file that fails to convert
        /// restores them.
        /// </summary>
        public void loadFilter( string fileName )
        {
            // A snapshot taken before any change. The catch restores the rules from it.
            var previousFilters = new System.Collections.Generic.List<ProfileFilterEntry>( callstackFilters );
            try
            {
                // A missing file returns before anything is cleared.
                if ( !System.IO.File.Exists( fileName ) )
                    return;

                // Cleared in place, so the list the tree is bound to stays the same instance.
                callstackFilters.Clear();

                Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilter profileFilter;
                // The converter reads the file into the filter model that is walked below.
                profileFilter = Pelreza.SpeedTrace.Migration.ProfileFilterConverter.LoadOutput( fileName );
                foreach ( var filterEntry in profileFilter.ProfileFilterEntry )
                {
                    ProfileFilterEntry callTreeFilterEntry = new ProfileFilterEntry();
                    callTreeFilterEntry.Included = filterEntry.Included;
                    callTreeFilterEntry.Excluded = filterEntry.Excluded;
                    // Every occurrence of a string-table separator is removed from the pattern.
                    // saveFilter adds it back for some patterns.
                    if ( filterEntry.FunctionPattern != null )
                        callTreeFilterEntry.FunctionPattern = filterEntry.FunctionPattern.Replace( StringTable.GetString( 7320 ), "" );
                    callTreeFilterEntry.ModulePath = filterEntry.ModulePath;
                    // The call-count, own-time and total-time ranges are read without null checks.
                    // A file missing one of them throws, and the old rules come back.
                    callTreeFilterEntry.NumberOfCalls.Minimum = filterEntry.RangeNumberOfCalls.Minimum;
                    callTreeFilterEntry.NumberOfCalls.Maximum = filterEntry.RangeNumberOfCalls.Maximum;
                    if ( filterEntry.RangeOwnTimeDivTotalTime != null )
                    {
                        ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnTimeDivTotalTime ).Minimum = filterEntry.RangeOwnTimeDivTotalTime.Minimum;
                        ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnTimeDivTotalTime ).Maximum = filterEntry.RangeOwnTimeDivTotalTime.Maximum;
                    }
                    // Each optional ratio range is copied only when present. Otherwise the rule
                    // keeps its default range.
                    if ( filterEntry.RangeOwnTimeDivRuntime != null )
                    {
                        ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnTimeDivRuntime ).Minimum = filterEntry.RangeOwnTimeDivRuntime.Minimum;
                        ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnTimeDivRuntime ).Maximum = filterEntry.RangeOwnTimeDivRuntime.Maximum;
                    }
                    if ( filterEntry.RangeTotalTimeDivRuntime != null )
                    {
                        ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.TotalTimeDivRuntime ).Minimum = filterEntry.RangeTotalTimeDivRuntime.Minimum;
                        ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.TotalTimeDivRuntime ).Maximum = filterEntry.RangeTotalTimeDivRuntime.Maximum;
                    }
                    // The optional time sums follow the same pattern, keeping defaults when the
                    // file has none.
                    if ( filterEntry.RangeSUMOwnWaitingTime != null )
                    {
                        callTreeFilterEntry.OwnWaitingTime.Minimum = filterEntry.RangeSUMOwnWaitingTime.Minimum;
                        callTreeFilterEntry.OwnWaitingTime.Maximum = filterEntry.RangeSUMOwnWaitingTime.Maximum;
                    }
                    if ( filterEntry.RangeSUMTotalCPUTime != null )
                    {
                        callTreeFilterEntry.TotalCPUTime.Minimum = filterEntry.RangeSUMTotalCPUTime.Minimum;
                        callTreeFilterEntry.TotalCPUTime.Maximum = filterEntry.RangeSUMTotalCPUTime.Maximum;
                    }
                    if ( filterEntry.RangeSUMOwnCPUTime != null )
                    {
                        callTreeFilterEntry.OwnCPUTime.Minimum = filterEntry.RangeSUMOwnCPUTime.Minimum;
                        callTreeFilterEntry.OwnCPUTime.Maximum = filterEntry.RangeSUMOwnCPUTime.Maximum;
                    }
                    if ( filterEntry.RangeOwnCPUTimeDivOwnTime != null )
                    {
                        ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnCPUTimeDivOwnTime ).Minimum = filterEntry.RangeOwnCPUTimeDivOwnTime.Minimum;
                        ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnCPUTimeDivOwnTime ).Maximum = filterEntry.RangeOwnCPUTimeDivOwnTime.Maximum;
                    }
                    // Files without an eliminate flag load as not eliminated.
                    if ( filterEntry.EliminateSpecified )
                        callTreeFilterEntry.Eliminated = filterEntry.Eliminate;
                    else
                        callTreeFilterEntry.Eliminated = false;
                    callTreeFilterEntry.OwnTime.Minimum = filterEntry.RangeSUMOwnTime.Minimum;
                    callTreeFilterEntry.OwnTime.Maximum = filterEntry.RangeSUMOwnTime.Maximum;
                    callTreeFilterEntry.TotalTime.Minimum = filterEntry.RangeSUMTotalTime.Minimum;
                    callTreeFilterEntry.TotalTime.Maximum = filterEntry.RangeSUMTotalTime.Maximum;
                    callTreeFilterEntry.ColorDisplay = filterEntry.ColorDisplay;
                    callTreeFilterEntry.BackgroundColorDisplay = filterEntry.BackgroundDisplay;
                    callTreeFilterEntry.ExpandAncestors = filterEntry.ExpandAnchestors;
                    // The stored thread is cast to int. With unchecked conversion, the 4294967295
                    // that saveFilter writes for any thread comes back as -1.
                    callTreeFilterEntry.Thread = (int)filterEntry.Thread;
                    callstackFilters.Add( callTreeFilterEntry );
                    // Priorities are 1-based in file order, so loaded rules keep their saved
                    // order.
                    callTreeFilterEntry.Priority = callstackFilters.Count;

                    // The text must name a FunctionType member. Otherwise Enum.Parse throws and
                    // the whole load is rolled back.
                    callTreeFilterEntry.IsPublicFunction = (ProfileFilterEntry.FunctionType)Enum.Parse( typeof( ProfileFilterEntry.FunctionType ),
                                                filterEntry.IsPublicFunction );
                    // Files without a recursive-function value load as NoMatter.
                    if ( filterEntry.IsRecursiveFunction != null )
                    {
                        callTreeFilterEntry.IsRecursiveFunction = (ProfileFilterEntry.FunctionType)Enum.Parse( typeof( ProfileFilterEntry.FunctionType ), filterEntry.IsRecursiveFunction );
                    }
                    else
                        callTreeFilterEntry.IsRecursiveFunction = ProfileFilterEntry.FunctionType.NoMatter;
                }

                // Rebuilds the rows and derives the default row from the loaded rules.
                refreshRows();
            }
            catch ( System.Exception ex )
            {
                // Rolls back to the snapshot, so a failed load never leaves a partly loaded list.
                callstackFilters.Clear();
                callstackFilters.AddRange( previousFilters );
                refreshRows();
                logException( ex );
                DialogResult result = SimpleApiOriginal.ErrorMessageBox( StringTable.GetString( 7323 ), StringTable.GetString( 7220 ) );
            }
        }

        public void saveFilter( string fileName )
        {
            try
            {
                // Starts from the converter's default filter and replaces its entry array with one
                // entry per rule, in list order.
                Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilter output = Pelreza.SpeedTrace.Migration.ProfileFilterConverter.CreateDefaultProfileFilter();
                output.ProfileFilterEntry = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntry[ callstackFilters.Count ];
                int i = 0;
                foreach ( ProfileFilterEntry callTreeFilterEntry in callstackFilters )
                {
                    Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntry outputEntry = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntry();
                    output.ProfileFilterEntry[ i ] = outputEntry;
                    outputEntry.Included = callTreeFilterEntry.Included;
                    outputEntry.Excluded = callTreeFilterEntry.Excluded;
                    outputEntry.Eliminate = callTreeFilterEntry.Eliminated;
                    // Eliminate is always marked as present, so loadFilter reads the flag back.
                    outputEntry.EliminateSpecified = true;
                    // Thread -1 ("any") is written through uint, so it is stored as 4294967295.
                    outputEntry.Thread = (ulong)(uint)callTreeFilterEntry.Thread;
                    outputEntry.FunctionPattern = callTreeFilterEntry.FunctionPattern;
                    // The separator is appended only when the pattern lacks it, has no wildcard
                    // and contains a second string-table marker. Patterns with "*" are saved as
                    // they are.
                    if ( outputEntry.FunctionPattern != null )
                    {
                        // Separator signs for either the return value or the signature are missing, we have to add it.
                        if ( !outputEntry.FunctionPattern.Contains( StringTable.GetString( 7320 ) ) )
                            if ( !outputEntry.FunctionPattern.Contains( "*" ) )
                                if ( outputEntry.FunctionPattern.Contains( StringTable.GetString( 7400 ) ) )
                                    outputEntry.FunctionPattern = callTreeFilterEntry.FunctionPattern + StringTable.GetString( 7320 );
                    }
                    outputEntry.ModulePath = callTreeFilterEntry.ModulePath;
                    outputEntry.RangeOwnTimeDivTotalTime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeOwnTimeDivTotalTime();
                    // The Specified flags tell the XML serializer to write these optional values.
                    // The call-count and SUM own/total time ranges set none.
                    outputEntry.RangeOwnTimeDivTotalTime.MaximumSpecified = true;
                    outputEntry.RangeOwnTimeDivTotalTime.MinimumSpecified = true;
                    outputEntry.RangeOwnTimeDivTotalTime.Minimum = ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnTimeDivTotalTime ).Minimum;
                    outputEntry.RangeOwnTimeDivTotalTime.Maximum = ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnTimeDivTotalTime ).Maximum;
                    outputEntry.RangeOwnTimeDivRuntime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeOwnTimeDivRuntime();
                    outputEntry.RangeOwnTimeDivRuntime.MaximumSpecified = true;
                    outputEntry.RangeOwnTimeDivRuntime.MinimumSpecified = true;
                    outputEntry.RangeOwnTimeDivRuntime.Minimum = ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnTimeDivRuntime ).Minimum;
                    outputEntry.RangeOwnTimeDivRuntime.Maximum = ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnTimeDivRuntime ).Maximum;
                    outputEntry.RangeTotalTimeDivRuntime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeTotalTimeDivRuntime();
                    outputEntry.RangeTotalTimeDivRuntime.MaximumSpecified = true;
                    outputEntry.RangeTotalTimeDivRuntime.MinimumSpecified = true;
                    outputEntry.RangeTotalTimeDivRuntime.Minimum = ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.TotalTimeDivRuntime ).Minimum;
                    outputEntry.RangeTotalTimeDivRuntime.Maximum = ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.TotalTimeDivRuntime ).Maximum;
                    outputEntry.RangeNumberOfCalls = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeNumberOfCalls();
                    outputEntry.RangeNumberOfCalls.Minimum = callTreeFilterEntry.NumberOfCalls.Minimum;
                    outputEntry.RangeNumberOfCalls.Maximum = callTreeFilterEntry.NumberOfCalls.Maximum;
                    outputEntry.RangeSUMOwnTime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeSUMOwnTime();
                    outputEntry.RangeSUMOwnTime.Minimum = callTreeFilterEntry.OwnTime.Minimum;
                    outputEntry.RangeSUMOwnTime.Maximum = callTreeFilterEntry.OwnTime.Maximum;
                    outputEntry.RangeOwnTimeDivTotalTime.Minimum = ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnTimeDivTotalTime ).Minimum;
                    outputEntry.RangeOwnTimeDivTotalTime.Maximum = ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnTimeDivTotalTime ).Maximum;
                    outputEntry.RangeSUMTotalTime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeSUMTotalTime();
                    outputEntry.RangeSUMTotalTime.Minimum = callTreeFilterEntry.TotalTime.Minimum;
                    outputEntry.RangeSUMTotalTime.Maximum = callTreeFilterEntry.TotalTime.Maximum;
                    outputEntry.BackgroundDisplay = callTreeFilterEntry.BackgroundColorDisplay;
                    outputEntry.ColorDisplay = callTreeFilterEntry.ColorDisplay;
                    outputEntry.ExpandAnchestors = callTreeFilterEntry.ExpandAncestors;
                    // Enum values are saved by name, which loadFilter parses back with Enum.Parse.
                    outputEntry.IsPublicFunction = callTreeFilterEntry.IsPublicFunction.ToString();
                    outputEntry.IsRecursiveFunction = callTreeFilterEntry.IsRecursiveFunction.ToString();
                    outputEntry.RangeOwnCPUTimeDivOwnTime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeOwnCPUTimeDivOwnTime();
                    outputEntry.RangeOwnCPUTimeDivOwnTime.MaximumSpecified = true;
                    outputEntry.RangeOwnCPUTimeDivOwnTime.MinimumSpecified = true;
                    outputEntry.RangeOwnCPUTimeDivOwnTime.Minimum = ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnCPUTimeDivOwnTime ).Minimum;
                    outputEntry.RangeOwnCPUTimeDivOwnTime.Maximum = ( (ProfileFilterEntry.RangeOwnTime)callTreeFilterEntry.OwnCPUTimeDivOwnTime ).Maximum;
                    outputEntry.RangeSUMOwnCPUTime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeSUMOwnCPUTime();
                    outputEntry.RangeSUMOwnCPUTime.MaximumSpecified = true;
                    outputEntry.RangeSUMOwnCPUTime.MinimumSpecified = true;
                    outputEntry.RangeSUMOwnCPUTime.Minimum = callTreeFilterEntry.OwnCPUTime.Minimum;
                    outputEntry.RangeSUMOwnCPUTime.Maximum = callTreeFilterEntry.OwnCPUTime.Maximum;
                    outputEntry.RangeSUMTotalCPUTime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeSUMTotalCPUTime();
                    outputEntry.RangeSUMTotalCPUTime.MaximumSpecified = true;
                    outputEntry.RangeSUMTotalCPUTime.MinimumSpecified = true;
                    outputEntry.RangeSUMTotalCPUTime.Minimum = callTreeFilterEntry.TotalCPUTime.Minimum;
                    outputEntry.RangeSUMTotalCPUTime.Maximum = callTreeFilterEntry.TotalCPUTime.Maximum;
                    outputEntry.RangeSUMOwnWaitingTime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeSUMOwnWaitingTime();
                    outputEntry.RangeSUMOwnWaitingTime.MaximumSpecified = true;
                    outputEntry.RangeSUMOwnWaitingTime.MinimumSpecified = true;
                    outputEntry.RangeSUMOwnWaitingTime.Minimum = callTreeFilterEntry.OwnWaitingTime.Minimum;
                    outputEntry.RangeSUMOwnWaitingTime.Maximum = callTreeFilterEntry.OwnWaitingTime.Maximum;

                    // Advances to the next slot. The array was sized to the rule count, so every
                    // slot is filled.
                    ++i;
                }

                // An empty rule list writes no file and deletes an existing file of that name.
                if ( 0 < callstackFilters.Count )
                {
                    System.Xml.Serialization.XmlSerializer ouput = new System.Xml.Serialization.XmlSerializer( output.GetType() );
                    System.IO.StreamWriter streamWriter = new System.IO.StreamWriter( fileName );
                    // Writes to the writer's base stream, so the StreamWriter's text encoding
                    // plays no part.
                    ouput.Serialize( streamWriter.BaseStream, output );
                    // Closing the writer also closes the file stream.
                    streamWriter.Close();
                }
                else if ( System.IO.File.Exists( fileName ) )
                {
                    // An empty rule list deletes any existing file of that name.
                    System.IO.File.Delete( fileName );
                }
            }
            catch ( System.Exception ex )
            {
                // The error is passed to logException, which drops it, and a message box is shown.
                logException( ex );
                DialogResult result = SimpleApiOriginal.ErrorMessageBox( StringTable.GetString( 7247 ), StringTable.GetString( 7220 ) );
            }
        }

        public void ShowColumnCustomizeForm()
        {
            // Opens the tree's own column chooser, using the title set in setTreeListProperties or
            // setColumCustomizeTitle.
            treeList.ShowColumnCustomizeForm();
        }

        public void setColumCustomizeTitle( string title )
        {
            treeList.ColumnCustomizeFormTitle = title;
        }
        #endregion Buttons to manage the entries

       

        #region Show option buttons to edit the thresholds based on a callstack

        private void treeList_SelectionChanged( object sender, System.EventArgs e )
        {
            // Keeps the up, down and delete buttons in step with the new selection.
            handleUpDnButton();
        }

        /// <summary>
        /// The derived default row can never start or end a selection, so it cannot be moved,
        /// deleted or edited as a rule.
        /// </summary>
        private void treeList_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            // Cancelling at either end stops any range selection whose first or last row is the
            // default row.
            if (e.StartRow != null)
                if (e.StartRow.Item is ReadOnlyItem)
                    e.Cancel = true;
            if (e.EndRow != null)
                if (e.EndRow.Item is ReadOnlyItem)
                    e.Cancel = true;
        }
      

        private void treeList_KeyDown( object sender, KeyEventArgs e )
        {
            try
            {
                // The Delete key removes the selected rules by reference, like the delete button.
                if ( e.KeyCode == Keys.Delete )
                {
                    System.Collections.IEnumerator Enumerator = treeList.SelectedItems.GetEnumerator();
                    while ( Enumerator.MoveNext() )
                    {
                        ProfileFilterEntry item = (ProfileFilterEntry)Enumerator.Current;
                        bool removed = callstackFilters.Remove( item );
                    }
                    // UpdateRows fetches the root children again, and that rebuilds the default
                    // row.
                    treeList.UpdateRows();
                }
            }
            catch ( System.Exception )
            {}
        }

        #endregion Show option buttons to edit the thresholds based on a callstack

        /// <summary>
        /// Empty body, so every exception passed here is dropped.
        /// </summary>
        void logException( System.Exception exception )
        {}

        #region methods accessed by another thread. Must be synchronized with the main thread using the threadsafe Methods

        /// <summary>
        /// A zero index appends instead of inserting at the top.
        /// </summary>
        void addCallStackFilter( string node, int indexAfterWhichTheItemShouldBeAdded )
        {
            ProfileFilterEntry filter = new ProfileFilterEntry();
            // An index of 0 appends instead of inserting at the top.
            if ( indexAfterWhichTheItemShouldBeAdded != 0 )
                callstackFilters.Insert( indexAfterWhichTheItemShouldBeAdded, filter );
            else
                callstackFilters.Add( filter );
            // The priority is the new count even when the rule is inserted mid-list, so a later
            // sort may move it away from the insert position.
            filter.Priority = callstackFilters.Count;

            // Only the button states are updated. The rows are not rebuilt here.
            handleUpDnButton();
        }

        void delete()
        {
            if ( treeList.SelectedRow != null )
            {
                // Removes by the selected row's display index, which has to match the list order
                // for the right rule to go.
                callstackFilters.RemoveAt( treeList.SelectedRow.ChildIndex );
                treeList.UpdateRows();
            }
        }

        void startAsync( object item )
        {
            // The result is discarded. The call is made because it removes read-only rows from
            // callstackFilters.
            BuildReadOnlyItem();

            // Invoke blocks until DelegateNewRowUpdateAsync has finished on the tree's thread.
            treeList.Invoke( new DelegateNewRowUpdate(DelegateNewRowUpdateAsync), new object[]{item});
        }

        /// <summary>
        /// Invoke runs the sort and row update on the UI thread and waits for it, so this needs the
        /// tree's window handle to exist.
        /// </summary>
        void refreshRows()
        {
            // The result is discarded. The call strips ReadOnlyItem entries from callstackFilters
            // before the sort.
            ReadOnlyItem newReadOnlyItem = BuildReadOnlyItem();

            // Passing null skips the focus step in DelegateNewRowUpdateAsync.
            Object rows = treeList.Invoke( new DelegateNewRowUpdate( DelegateNewRowUpdateAsync ), new object[] { null } );
        }

        /// <summary>
        /// Derives the bottom "*" row that catches every function no rule matches. It first strips
        /// every ReadOnlyItem out of callstackFilters, so the list holds only user rules
        /// afterwards. The default takes the opposite action of the last rule (from the bottom)
        /// that includes or excludes. With no such rule, or an empty list, everything is included.
        /// </summary>
        private ReadOnlyItem BuildReadOnlyItem()
        {
            // Mutates callstackFilters. Every refresh path goes through here, which keeps
            // read-only rows out of the rule list.
            removeReadOnlyItems(callstackFilters);
            ReadOnlyItem readOnlyItem = new ReadOnlyItem();
            if ( callstackFilters.Count > 0 )
            {
                ProfileFilterEntry processedItem = null;
                // Example: [include A, exclude B, unflagged C] skips C and stops at B, so the
                // default includes. [exclude B, include A] stops at A, so the default excludes.
                for ( int i = callstackFilters.Count - 1; i >= 0; i-- )
                {
                    ProfileFilterEntry filterEntry = callstackFilters[i];
                    if ( filterEntry.Included || filterEntry.Excluded )
                    {
                        processedItem = filterEntry;
                        break;
                    }
                }

                if ( processedItem != null )
                {
                    // deriving attributes
                    readOnlyItem.Included = !processedItem.Included;
                    // Excluded is the opposite of the Included value just set above.
                    readOnlyItem.Excluded = !readOnlyItem.Included;
                }                
                else
                {
                    // Rules exist but none has a flag, so everything is included.
                    readOnlyItem.Included = true;
                    readOnlyItem.Excluded = false;
                }
            }
            else
            {
                // An empty rule list gives an include-all default row.
                readOnlyItem.Included = true;
                readOnlyItem.Excluded = false;
            }
            return readOnlyItem;
        }

        /// <summary>
        /// Sorts the rules by priority before the rows are rebuilt, then focuses and selects the
        /// given item if it is still shown.
        /// </summary>
        void DelegateNewRowUpdateAsync( object item )
        {
            // Any failure is swallowed, leaving the rows and selection as they were.
            try
            {
                // Sorting the list itself keeps list indexes in line with the displayed order,
                // which delete and the move handlers depend on.
                callstackFilters.Sort( comparer );
                treeList.UpdateRows();

                // Button states are updated after the rebuild, so they use the new row positions.
                handleUpDnButton();

                if ( item != null )
                {
                    // The item is looked up among the root's children. A rule that is no longer
                    // listed is simply not focused.
                    Row foundRow = treeList.RootRow.ChildRow( item );
                    if ( foundRow != null )
                    {
                        treeList.FocusRow = foundRow;
                        foundRow.EnsureVisible();
                        treeList.SelectedRow = foundRow;
                    }
                }
            }
            catch ( System.Exception )
            {}
        }

        /// <summary>
        /// Down is enabled only when a rule lies below the lowest selected row. Up is enabled only
        /// when the top selected row is not the first one. The default row counts for neither,
        /// because callstackFilters does not hold it.
        /// </summary>
        private void handleUpDnButton()
        {
            // Delete, up and down are all disabled when there are no rules or nothing is selected.
            if ( callstackFilters.Count == 0 || treeList.SelectedItems.Count == 0 )
            {
                buttonUp.Enabled = false;
                buttonDown.Enabled = false;
                buttonDelete.Enabled = false;
                return;
            }
            buttonDelete.Enabled = true;
            int top;
            int bottom;
            rowsCount( out top, out bottom );
            // Example: with 4 rules and rows 1..2 selected, bottom 2 gives 3 < 4 and down is
            // enabled. With rows 2..3, 4 < 4 fails and down is disabled.
            if ( bottom + 1 < callstackFilters.Count )
            {
                buttonDown.Enabled = true;
            }
            else
                buttonDown.Enabled = false;
            if ( top > 0 )
            {
                // Example: top 1 of 4 rules enables up, while top 0 disables it.
                if ( top + 1 <= callstackFilters.Count )
                {
                    buttonUp.Enabled = true;
                    return;
                }
            }
            buttonUp.Enabled = false;
        }

        /// <summary>
        /// With no selection top stays int.MaxValue and bottom int.MinValue. The caller returns
        /// before this in that case.
        /// </summary>
        private void rowsCount( out int top, out int bottom )
        {
            top = int.MaxValue;
            bottom = int.MinValue;
            // Only the display indexes of the selected rows are read. Their items are not checked.
            foreach ( Row row in treeList.SelectedRows )
            {
                if ( row.ChildIndex < top )
                    top = row.ChildIndex;
                if ( row.ChildIndex > bottom )
                    bottom = row.ChildIndex;
            }
        }
        #endregion methods accessed by another thread. Must be synchronized with the main thread using the threadsafe Methods

        #region resize method

        /// <summary>
        /// Centres the hot list strip horizontally. Example: width 800 and strip 133 give 400 - 66
        /// = 334 with integer division.
        /// </summary>
        private void CallstackFilter_SizeChanged( object sender, System.EventArgs e )
        {
            // Both halves are divided as integers before the conversion to double.
            int width = (int)(1.0 * (double)(this.Width / 2) - (double)(toolStripHotList.Width / 2));
            toolStripHotList.Left = width;
        }
        #endregion resize method

        private void onClearFilterClick(object sender, System.EventArgs e)
        {
            // Leaves only the derived default row, which becomes include-all.
            callstackFilters.Clear();
            refreshRows();
        }

        /// <summary>
        /// Sets the mode programmatically and runs the same threshold reset as a button click.
        /// </summary>
        public void UpdateHotlist(bool showHotList)
        {
            // Setting Checked raises no click, so the handler is called directly with null
            // arguments.
            buttonHotListFile.Checked = showHotList;
            onShowHotListFile_Click(null, null);
        }

        /// <summary>
        /// Switching hot list mode resets every rule's own-time and own-time/run-time ranges. When
        /// it is switched on, included rules get the shared threshold as their own-time minimum.
        /// </summary>
        private void onShowHotListFile_Click(object sender, System.EventArgs e)
        {
            if (!buttonHotListFile.Checked)
            {
                // Switching off resets both ranges for every rule, so no hot list threshold stays
                // behind.
                foreach (ProfileFilterEntry item in callstackFilters)
                {
                    item.OwnTimeDivRuntime = new ProfileFilterEntry.RangePercentage();
                    item.OwnTime = new ProfileFilterEntry.RangeOwnTime();
                }
            }
            else
            {
                foreach ( ProfileFilterEntry item in callstackFilters )
                {
                    item.OwnTimeDivRuntime = new ProfileFilterEntry.RangePercentage();
                    item.OwnTime = new ProfileFilterEntry.RangeOwnTime();

                    // Applies the static threshold, so a value set before switching off comes back
                    // when switching on.
                    if(item.Included)
                       item.OwnTime.Minimum = ReadOnlyItemHotList.OwnTimeThreshold;
                }
            }
            // Rebuilds the rows so the reset ranges and the default row are shown.
            refreshRows();
        }

        public void ClearFilter()
        {
            // Unlike onClearFilterClick, this skips the Invoke path. The default row is still
            // rebuilt when the root children are fetched.
            callstackFilters.Clear();
            treeList.UpdateRows();
        }
    }
}
