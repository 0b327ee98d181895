using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>
    /// A tree control that is designed for very high performance with large amounts
    /// of data, either flat or hierarchical in nature.  Performance is achieved
    /// by using an owner draw approach for both column headers and rows 
    /// </summary>
    public partial class VirtualTree : WidgetControl, ISupportInitialize
	{
        #region Public properties
        /// <summary>
        /// Get or set the current selection as a list of items
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IList SelectedItems
        {
            get
            {
                // Builds a new list on each read, in the order of the selected rows. Changing the
                // returned list does not change the selection.
                ArrayList items = new ArrayList();
                foreach (Row row in mSelectedRows)
                {
                    items.Add(row.Item);
                }
                return items;
            }
            set
            {
                // Items that have no row in the tree are silently skipped. The selection is
                // replaced as a whole by the rows found. Assigning null throws a
                // NullReferenceException in the foreach.
                ArrayList rows = new ArrayList();
                foreach (object item in value)
                {
                    Row row = FindRow(item);
                    if (row != null)
                    {
                        rows.Add(row);
                    }
                }
                mSelectedRows.Set(rows);
            }
        }

        /// <summary>
        /// Get or set the currently selected item. Note this will clear
        /// any current selection.  If the selected item was not found in the tree
        /// then no item selected.  If the SelectedItem is changed then a
        /// SelectionChanged event will be raised.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object SelectedItem
        {
            get
            {
                Row selectedRow = SelectedRow;
                if (selectedRow != null)
                {
                    return selectedRow.Item;
                }
                return null;
            }
            set
            {
                // Null skips the lookup. An item that is not in the tree also gives a null row, so
                // either case clears the selected row.
                Row selectedRow = (value == null) ? null : FindRow(value);
                SelectedRow = selectedRow;
            }
        }
		
        /// <summary>
        /// Get or set the currently selected cell. If the selected cell is changed then a
        /// SelectionChanged event is raised.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Column SelectedColumn 
		{
			get { return mSelectedColumn; }
			set 
			{
                // Only a non-null column is validated. Null is accepted in any selection mode to
                // clear the cell selection. Checks run before any state changes, so an invalid
                // value leaves the selection as it was.
                if (value != null) 
                {
                    if (SelectionMode != SelectionMode.Cell) 
                    {
                        throw new InvalidOperationException(VirtualTreeResources.GetString("INVALID_SELECTION_MODE_CELL"));
                    }
                    if (!value.Selectable) 
                    {
                        throw new ArgumentException(VirtualTreeResources.GetString("INVALID_SET_SELECTED_COLUMN"));
                    }
                }
				if (mSelectedColumn != value) 
				{
					mSelectedColumn = value;
					// Runs only on a real change: repaint, tell accessibility clients about the
					// new focus, then raise SelectionChanged so handlers see the updated state.
					Invalidate();
                    AccessibilityNotifyClientsFocus();
					OnSelectionChanged();
				}
			}
		}

        /// <summary>
        /// Get or set the row with focus. If the focus row is changed then a
        /// SelectionChanged event is raised.  If the control is allowing multiple selection or
        /// cell selection flags then selecting a new FocusRow will clear the existing selection.
        /// If you setting the FocusRow via user action (e.g. a mouse click), and you want to preserve
        /// multiple selection or ranged selection you must use the SetFocusRow method. 
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Row FocusRow
        {
            get { return lastFocusRow; }
            set
            {
                // allow but don't preserve selection
                SetFocusRow(value, true);
            }
        }

        /// <summary>
        /// Get or set the data record associated with the focus row. If the focus row is changed then a
        /// SelectionChanged event is raised.  If the control is allowing multiple selection or
        /// cell selection flags then selecting a new FocusRow will clear the existing selection
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object FocusItem
        {
            get 
            { 
                if (lastFocusRow == null)
                {
                    return null;
                }
                return lastFocusRow.Item;
            }
            set
            {
                // find the row based on the value - if we find the row
                // then reset focus.  Note that we don't clear the row
                // if we can't find the row
                Row row = FindRow(value);
                // Only a row that is found moves the focus. An unknown item leaves the focus and
                // selection unchanged.
                if (row != null)
                {
                    SetFocusRow(row, true);
                }
            }
        }

        /// <summary>
        /// Get or set the Row over which the mouse was last clicked
        /// this is to be used when handling items in the context
        /// menu so that it is specific to the row that the user
        /// actually right clicked on
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Row ContextRow
        {
            get { return mContextRow; }
            set
            {
                // Layout runs only when the context row actually changes.
                if (mContextRow != value)
                {
                    mContextRow = value;
                    PerformLayout();
                }
            }
        }
        
        /// <summary>
        /// Get the row currently being edited
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Row EditRow
        {
            get 
            { 
                // Null means no cell edit is in progress.
                if (mEditWidget != null)
                {
                    return mEditWidget.Row;
                }
                return null;
            }
        }


        /// <summary>
        /// Get or set the number of rows to scroll for each mouse wheel detent
        /// </summary>
        [Description("The number of rows to scroll for each mouse wheel detent")]
        [DefaultValue(3)]
        [Category("Behavior")]
        public virtual int WheelDelta
        {
            get { return mWheelDelta; }
            set { mWheelDelta = value; }
        }

        /// <summary>
        /// Get or set whether or not to automatically expand nodes and scroll
        /// the tree when the user expands a node
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Should the tree automatically scroll to display the children of a row when it is expanded by the user")]
        public virtual bool AutoScrollOnExpand
        {
            get { return mAutoScrollOnExpand; }
            set { mAutoScrollOnExpand = value; }
        }

        /// <summary>
        /// Get or set whether the tree expands and collapses rows when the user 
        /// double clicks on the control
        /// </summary>
        [Description("Should the tree expand/collapse rows when the user double clicks on them")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public virtual bool ExpandOnDoubleClick
        {
            get { return mExpandOnDoubleClick; }
            set { mExpandOnDoubleClick = value; }
        }

        /// <summary>
        /// Determines if the a focus indicator should be shown.  This is
        /// dependent on the Focused property, the ShowFocusCues property 
        /// and WM_CHANGEUISTATE message from Windows
        /// </summary>
        [Browsable(false)]
        public virtual bool ShowFocusIndicator
        {
            get 
            {
                if (Focused)
                {
                    // Focus cues are drawn only while the control has focus, and then only if
                    // ShowFocusCues is set or keyboard navigation has been used.
                    return this.ShowFocusCues ? true : this.KeyboardNavigationInUse;
                }
                return false;
            }
        }

        /// <summary>
        /// Determines if the sort criteria are maintained when data is added or
        /// modified after the initial sort
        /// </summary>
        [Category("Behavior")]
        [Description("Should selection and expansion state be maintained when sorting")]
        [DefaultValue(true)]
        public virtual bool MaintainStateOnSort
        {
            get { return mMaintainStateOnSort; }
            set { mMaintainStateOnSort = value; }
        }

        /// <summary>
        /// Get or set the number of milliseconds between key presses when 
        /// performing a search via the keyboard - If more than System.Int32.MaxValue
        /// milliseconds between keystrokes then search string is reset
        /// </summary>
        [Category("Behavior")]
        [Description("The time in milliseconds between keypresses before a new search query is started")]
        [DefaultValue(500)]
        public virtual int TextSearchKeyPressInterval
        {
            get { return mTextSearchKeyPressInterval; }
            set { mTextSearchKeyPressInterval = value; }
        }

        /// <summary>
        /// Determines if the search via text entry is active or not
        /// </summary>
        [Category("Behavior")]
        [Description("Should searching of the list using the keyboard be enabled")]
        [DefaultValue(false)]
        public virtual bool TextSearchEnabled
        {
            get { return mTextSearchEnabled; }
            set { mTextSearchEnabled = value; }
        }

        /// <summary>
        /// Determines the interval at which the tree is scrolled when 
        /// the mouse is near the edge during a drag and drop
        /// </summary>
        [Category("Behavior")]
        [Description("The interval at which the tree is scrolled (in milliseconds) when drag and dropping")]
        [DefaultValue(100)]
        public virtual int DropScrollTimerInterval
        {
            get { return mDropScrollTimerInterval;   }
            set 
            { 
                // A negative interval is rejected but zero is accepted. The stored value is left
                // unchanged when the setter throws.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", VirtualTreeResources.GetString("ERR_NEG_TIMER_INTERVAL"));
                }
                mDropScrollTimerInterval = value;
            }
        }

        /// <summary>
        /// Determines the interval at which a row should be expanded when the mouse is held
        /// over a collapsed row during a drag and drop
        /// </summary>
        [Description("The interval (in milliseconds) before a row is expanded while drag and dropping")]
        [Category("Behavior")]
        [DefaultValue(1500)]
        public virtual int DropExpandTimerInterval
        {
            get { return mDropExpandTimerInterval;   }
            set 
            { 
                // As for DropScrollTimerInterval, zero is accepted and only negative values throw.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", VirtualTreeResources.GetString("ERR_NEG_TIMER_INTERVAL"));
                }
                mDropExpandTimerInterval = value;
            }
        }

        /// <summary>
        /// Get the Row at the root of the tree
        /// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Row RootRow 
		{ 
			get { return rootRow; }
		}

        /// <summary>
        /// Get the RowItem at the root of the tree
        /// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object RootItem 
		{ 
			// Null when there is no root row, rather than a NullReferenceException.
			get { return (rootRow != null) ? rootRow.Item : null; }
		}

        /// <summary>
        /// Get or set the first row that should be displayed at the top
        /// of the tree
        /// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Row TopRow
        {
            get
            {
                // The top row is found lazily and then kept. Assigning null to TopRow makes the
                // next read fall back to the row at FirstRowIndex.
                if (cachedTopRow == null)
                {
                    // default top is the first row
                    cachedTopRow = GetRow(FirstRowIndex);
                }
                return cachedTopRow;
            }
            set
            {
                if (value != cachedTopRow)
                {                    
                    cachedTopRow = value;
                    PerformLayout();
                }
            }
        }

        /// <summary>
        /// Get the row index of the first row to display
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
        public int FirstRowIndex 
        {
            // Index 0 is the root row itself. When the root is hidden, display starts with its
            // first child at index 1.
            get { return mShowRoot ? 0 : 1; }
        }

        /// <summary>
        /// Get the row index of the last row to display
        /// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LastRowIndex 
        {
            // -1 stands for "no rows" when there is no root, so the clamps in TopRowIndex and
            // BottomRowIndex still give a defined result.
            get { return (rootRow != null) ? rootRow.LastDescendantRowIndex : -1; }
        }

        /// <summary>
        /// Get or set the row index of the first row that should be displayed at the top
        /// of the tree
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int TopRowIndex 
		{ 
			get 
			{ 
                // default top is the first row
                if (cachedTopRow == null)
                {
                    // Reports the default index without calling GetRow, so reading the index never
                    // creates or caches a row.
                    return FirstRowIndex;
                }
                return cachedTopRow.RowIndex; 
			}
			set
			{
                // Return early when the cached top row already has this index, which avoids a
                // GetRow call and a layout.
                if ((cachedTopRow != null) && (cachedTopRow.RowIndex == value))
                {
                    return;
                }

                // limit the setting
                if (value > LastRowIndex)
                {
                    value = LastRowIndex;
                }
                if (value < FirstRowIndex)
                {
                    value = FirstRowIndex;
                }

                // set to actual top row
                TopRow = GetRow(value);
                return;
			}
        }

        /// <summary>
        /// Get or sets the row index of the last row that should be displayed at the bottom
        /// of the tree - this takes into account multiple levels of tree hierarchy which means
        /// that this may be larger than the TopRowIndex + NumVisibleRows - 1, if the TopRowIndex
        /// is really a few levels in the tree heriachy
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BottomRowIndex 
		{ 
			get
			{
                // The last index shown is the top plus the visible rows, minus one, clamped to the
                // last row. For example, top 10 with 20 visible rows gives 29, and if LastRowIndex
                // is 25 it gives 25. With no root row this returns -1.
                int bottomRowIndex = TopRowIndex + verticalLargeChange - 1;
                if (bottomRowIndex > LastRowIndex)
                {
                    bottomRowIndex = LastRowIndex;
                }
                return bottomRowIndex;
			} 
            set
            {
                // Only adjust once layout has found at least one full visible row. With zero, the
                // formula below would set the top to value + 1, past the row being asked for.
                if (verticalLargeChange > 0)
                {
                    // limit the setting
                    if (value > LastRowIndex)
                    {
                        // Clamp first so the loop is not chasing a row index that does not exist.
                        value = LastRowIndex;
                    }

                    // iteratively adjust the top row index until the bottom
                    // row index is correct.  We usually need more than one
                    // iteration due to variable row heights at deeper levels
                    // of the tree hierarchy
                    int count = 0;
                    // Layout can change how many rows fit, so this loop moves the top row, lays
                    // out, and checks again. It stops once value is on screen or after 5 passes.
                    // For example, with value 120 and 20 visible rows the first pass sets the top
                    // to 101. If deeper rows are taller and only 18 then fit, the bottom is 118,
                    // so a second pass sets the top to 103.
                    while ((value > BottomRowIndex)  && (count < 5))
                    {
                        // The TopRowIndex setter calls PerformLayout, which is held back here.
                        // OnLayout is then called directly so verticalLargeChange is recomputed
                        // before the next loop test. ResumeLayout(false) keeps the held-back
                        // layout from running again on every pass.
                        SuspendLayout();
                        TopRowIndex = value - verticalLargeChange + 1;
                        OnLayout(new LayoutEventArgs(this, "BottomRowIndex"));
                        ResumeLayout(false);
                        count++;
                    } 
                }
            }
        }

        /// <summary>
        /// Get the row currently displayed at the bottom of the tree
        /// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Row BottomRow 
		{ 
			get 
			{ 
				// Uses the clamped BottomRowIndex, so with no rows this asks for index -1.
				return GetVisibleRow(BottomRowIndex);
			} 
		}

        /// <summary>
        /// Get or set whether the row headers are displayed in the tree
        /// </summary>
        [Category("Appearance")]
        [Description("Should row headers be displayed")]
        [DefaultValue(false)]
        public virtual bool ShowRowHeaders
        {
            get { return mShowRowHeaders; }
            set
            {
                // Layout runs on every set, even when the value is unchanged.
                mShowRowHeaders = value;
                PerformLayout();
            }
        }


        /// <summary>
        /// Get or set whether rows are cached after they are created for later
        /// retrieval rather than being created again (rows are normally thrown
        /// away after they are no longer visible).  This results in better performance
        /// when scrolling via the verticall scroll bar in a large tree.  The cost is
        /// of having to create the rows initially
        /// </summary>
        [DefaultValue(true)]
        [Description("Should rows be cached once they are created")]
        [Category("Behavior")]
        public virtual bool EnableRowCaching
        {
            get { return mEnableRowCaching; }
            set { mEnableRowCaching = value; }
        }

        /// <summary>
        /// Get or set the collection of columns used to display the tree
        /// </summary>
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("Infralution.Controls.VirtualTree.Design.TreeEditor, Infralution.Controls.VirtualTree.Design, Version=4.8.8.0, Culture=neutral, PublicKeyToken=3e7e8e3744a5c13f", typeof(System.Drawing.Design.UITypeEditor))]
        [Description("The list of columns to display for the tree")]
        public ColumnList Columns
        {
            get { return mColumns; }
        }

        /// <summary>
        /// Get or set whether the column headers are displayed in the tree
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        [Description("Should column headers be displayed")]
        public virtual bool ShowColumnHeaders
        {
            get { return mShowColumnHeaders; }
            set
            {
                // Skips layout when the value is unchanged.
                if (value != mShowColumnHeaders)
                {
                    mShowColumnHeaders = value;
                    PerformLayout();
                }
            }
        }
        
        /// <summary>
        /// Get or set whether the columns are automatically resized if the tree
        /// width is changed so that all columns in the width of the control
        /// </summary>
        [Category("Behavior")]
        [Description("Should column widths be automatically adjusted to fill the available space")]
        [DefaultValue(false)]
        public virtual bool AutoFitColumns
        {
            get { return mAutoFitColumns; }
            set
            {
                if (value != mAutoFitColumns)
                {
                    mAutoFitColumns = value;
                    PerformLayout();
                }
            }
        }

        /// <summary>
        /// Get or set the column used for drawing row icons and connections.  If not 
        /// column is set then the first column is used as the main column
        /// </summary>
        [DefaultValue(null)]
        [Category("Behavior")]
        [Description("Set the column used to display the icon and connections for rows")]
        public virtual Column MainColumn
        {
            get { return mMainColumn; }
            set 
            {
                if (value != null)
                {
                    // The main and prefix columns must be different. Each setter checks against
                    // the other, so the clash is rejected whichever one is assigned second. Null
                    // is always allowed for both.
                    if (value == mPrefixColumn)
                    {
                        throw new ArgumentException(VirtualTreeResources.GetString("ERR_MAIN_PREFIX_MATCH"));
                    }
                }
                if (value != mMainColumn)
                {
                    mMainColumn = value;
                    PerformLayout();
                }
            }
        }

        /// <summary>
        /// Get or set the column used for drawing prefix data for the row (typically
        /// a checkbox for selecting rows) 
        /// </summary>
        [Category("Behavior")]
        [Description("Set the column that defines prefix data for the row (typically a checkbox)")]
        [DefaultValue(null)]
        public virtual Column PrefixColumn
        {
            get { return mPrefixColumn; }
            set
            {
                // Mirrors the check in MainColumn, so the same column can never hold both roles.
                if ((value != null) && (value == mMainColumn))
                {
                    throw new ArgumentException(VirtualTreeResources.GetString("ERR_PREFIX_MAIN_MATCH"));
                }
                if (value != mPrefixColumn)
                {
                    mPrefixColumn = value;
                    PerformLayout();
                }
            }
        }

        /// <summary>
        /// Get or set the column used for sorting the tree.  If null then the 
        /// tree is unsorted.
        /// </summary>
        [Description("The column that is currently being used to sort data)")]
        [DefaultValue(null)]
        [Category("Behavior")]
        public virtual Column SortColumn
        {
            get { return mSortColumn; }
            set
            {
                // Only a real change raises the sort-changed notification. Repainting comes after
                // it.
                if (mSortColumn != value)
                {
                    mSortColumn = value;
                    OnSortColumnChanged();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Can the user pin and unpin columns or move pinned columns.  If true the
        /// user can move a column right up until it is pinned (and the pinned attribute
        /// is set on the column).  If false the user cannot move the pinned and unpinned 
        /// columns relative to each other.  This also applies to hiding/showing
        /// pinned columns
        /// </summary>
        [Description("Can the user pin and unpin columns and move pinned columns")]
        [DefaultValue(true)]
        [Category("Behavior")]
        public virtual bool AllowUserPinnedColumns
        {
            get { return mAllowUserPinnedColumns; }
            set { mAllowUserPinnedColumns = value; }
        }


        /// <summary>
        /// Can the user show or hide columns relative to one another using the column
        /// header context menu
        /// </summary>
        [Description("Can the user hide (and show) columns")]
        [DefaultValue(true)]
        [Category("Behavior")]
        public virtual bool AllowUserShowHideColumns
        {
            get { return mAllowUserShowHideColumns; }
            set { mAllowUserShowHideColumns = value; }
        }

        /// <summary>
        /// Get or set the header context menu
        /// </summary>
        [Description("The context menu displayed when the user clicks on the column headers")]
        [DefaultValue(null)]
        [Category("Behavior")]
        public virtual ContextMenuStrip HeaderContextMenu
        {
            get 
            {
                // The default menu is created and hooked once, on first read. Assigning null makes
                // the next read build a fresh default menu.
                if (headerContextMenuField == null)
                {
                    headerContextMenuField = CreateHeaderContextMenu(false);
                    HookHeaderContextMenuItems();
                }
                return headerContextMenuField;
            }
            set 
            {
                if (value != headerContextMenuField)
                {
                    // Records whether a menu has been assigned. Assigning null clears the flag
                    // along with the menu.
                    resetMenuOnCultureChange = (value != null);
                    headerContextMenuField = value;
                    // Hooking is skipped while isInitializing is set.
                    if (!isInitializing)
                    {
                        HookHeaderContextMenuItems();
                    }
                }
            }
        }
        /// <summary>
        /// Get the column over which the mouse was last clicked - this is 
        /// to be used when handling items in the context menu so that it
        /// is specific to the column (or row) that the user actually right clicked
        /// on
        /// </summary>
        [Browsable(false)]
        public Column ContextMenuColumn
        {
            get { return mContextMenuColumn; }
        }
        
        /// <summary>
        /// Get the row over which the mouse was last clicked - this is 
        /// to be used when handling items in the context menu so that it
        /// is specific to the column (or row) that the user actually right clicked
        /// on
        /// </summary>
        [Browsable(false)]
        public Row ContextMenuRow
        {
            get { return mContextMenuRow; }
        }

        /// <summary>
        /// Get or set the tool tip component used to display tool tips.  If the
        /// tool tips are not handled by the container set this tooltip to use the
        /// built in tool tips
        /// </summary>
        [Description("The tooltip component used to display tooltips")]
        [DefaultValue(null)]
        [Category("Behavior")]
        public virtual ToolTip ToolTipComponent
        {
            get { return mToolTipComponent; }
            set { mToolTipComponent = value; }
        }

        /// <summary>
        /// Get the current cell editor widget
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual CellWidget EditWidget
        {
            get { return mEditWidget; }
        }

        /// <summary>
        /// Get the list of available cell editors that are used by the columns 
        /// to edit cell values
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("Infralution.Controls.VirtualTree.Design.TreeEditor, Infralution.Controls.VirtualTree.Design, Version=4.8.8.0, Culture=neutral, PublicKeyToken=3e7e8e3744a5c13f", typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Behavior")]
        [Description("The available editors used for editing cell values")]
        public CellEditorList Editors
        {
            get { return mEditors; }
        }

        /// <summary>
        /// Determines if a row must be selected before you can edit cells 
        /// in the row
        /// </summary>
        [Description("Determines whether the user must first select a row before editing cells in the row")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public virtual bool SelectBeforeEdit
        {
            get { return mSelectBeforeEdit; }
            set { mSelectBeforeEdit = value; }
        }

        /// <summary>
        /// Determines if double clicking a cell will start editing the cell
        /// </summary>
        [Description("Determines whether double clicking a cell will initiate an edit")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public virtual bool EditOnDoubleClick
        {
            get { return mEditOnDoubleClick; }
            set { mEditOnDoubleClick = value; }
        }

        /// <summary>
        /// Determines if a cell edit will automatically be started when the control
        /// gets focus via tab key
        /// </summary>
        [Description("Determines if a cell edit will automatically be started when the control gets focus via keyboard traversal")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public virtual bool EditOnKeyboardFocus
        {
            get { return mEditOnKeyboardFocus; }
            set { mEditOnKeyboardFocus = value; }
        }

        /// <summary>
        /// Determines if an edit will automatically be started when the user hits any key while the
        /// tree is focussed and the focused column/row being editable
        /// </summary>
        [Description("Determines whether a cell edit will be started for the current row/cell when the user starts typing")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public virtual bool EditOnKeyPress
        {
            get { return mEditOnKeyPress; }
            set { mEditOnKeyPress = value; }
        }

        /// <summary>
        /// Determines the current scaling factor to use for scaling column widths, 
        /// row heights and images.  The design environment modifies this 
        /// when the forms dpi is changed.
        /// </summary>
        [DefaultValue(1f)]
        [Category("Layout")]
        [Description("The current scaling factor used to adjust the size of images and other fixed size elements")]
        [Localizable(true)]
        public float ScalingFactor 
        {
            get { return mScalingFactor; }
            set 
            {
                // The accepted range is 0.5 to 4.0, both ends included. On a change,
                // OnScalingFactorChanged runs before layout so layout sees the scaled state.
                if (value < 0.5 || value > 4.0)
                {
                    throw new ArgumentOutOfRangeException(VirtualTreeResources.GetString("ERR_INVALID_SCALING_FACTOR"),
                                                          VirtualTreeResources.GetString("ERR_INVALID_SCALING_FACTOR_RANGE"));
                }
                if (mScalingFactor != value) 
                {
                    mScalingFactor = value;
                    OnScalingFactorChanged();
                    PerformLayout();
                }
            }
        }

        /// <summary>
        /// Determines whether the control should automatically scale row heights, 
        /// column widths, menu heights and other fixed dimension parameters
        /// </summary>
        [Description("Should the control automatically scale row heights, column widths and other parameters")]
        [Localizable(true)]
        [Category("Layout")]
        [DefaultValue(true)]
        public bool AutoScale
        {
            get { return mAutoScale; }
            set { mAutoScale = value; }
        }

        /// <summary>
        /// Determines whether the control should automatically scale row images
        /// </summary>
        [DefaultValue(true)]
        [Description("Should the control automatically scale row images")]
        [Localizable(true)]
        [Category("Layout")]
        public bool AutoScaleImages
        {
            get { return mAutoScaleImages; }
            set { mAutoScaleImages = value; }
        }
        
        /// <summary>
        /// Get or set the height of each row in the tree
        /// </summary>
        [Description("The height of each row in the tree")]
        [Localizable(true)]
        [DefaultValue(18)]
        [Category("Layout")]
        public virtual int RowHeight
        {
            // The stored value is cast to int, so any fractional part is dropped.
            get { return (int)mRowHeight; }
            set 
            {
                // don't allow user to make smaller (or negative for an owner draw
                // control) than the minimum row height
                if (value < MinRowHeight)
                {
                    value = MinRowHeight;
                }
                mRowHeight = value;
                // UpdateRowData runs on every set, even when the height is unchanged.
                UpdateRowData();
            }
        }

        /// <summary>
        /// Get or set the minimum height row that can be displayed when the user
        /// resizes the rows
        /// </summary>
        [Description("The minimum height that the user can resize a row to")]
        [Localizable(true)]
        [Category("Layout")]
        [DefaultValue(14)]
        public virtual int MinRowHeight
        {
            get { return (int)mMinRowHeight; }
            set 
            {
                if (value < 5)
                {
                    throw new ArgumentOutOfRangeException(VirtualTreeResources.GetString("ERR_INVALID_ROW_HEIGHT"),
                                                          VirtualTreeResources.GetString("ERR_INVALID_ROW_HEIGHT_RANGE"));
                }
                mMinRowHeight = value; 
                // mMinRowHeight is assigned before this test, so the RowHeight setter clamps
                // against the new minimum. For example, RowHeight 18 with the minimum set to 20
                // makes RowHeight 20.
                if (RowHeight < value)
                {
                    RowHeight = value;
                }
            }
        }

        /// <summary>
        /// Get or set the maximum height row that can be displayed when the user
        /// resizes the rows
        /// </summary>
        [Description("The minimum height that the user can resize a row to")]
        [Localizable(true)]
        [Category("Layout")]
        [DefaultValue(120)]
        public virtual int MaxRowHeight
        {
            get { return (int)mMaxRowHeight; }
            set { mMaxRowHeight = value; }
        }


        /// <summary>
        /// Get or set whether the user can resize rows (using the RowHeaders)
        /// </summary>
        [Category("Behavior")]
        [Description("Can the user resize the row height by dragging the RowHeader dividers")]
        [DefaultValue(true)]
        public virtual bool AllowRowResize
        {
            get { return mAllowRowResize; }
            // Layout runs on every set, because row header dividers may change their hit areas.
            set { mAllowRowResize = value; PerformLayout(); }
        }

        /// <summary>
        /// Get or set whether the user can resize individual rows by dragging the 
        /// RowHeader dividers.  If this is false but AllowRowResize true then 
        /// when the user drags a divider all rows are resized at the same time
        /// </summary>
        [DefaultValue(true)]
        [Description("Can the user resize individual rows by dragging the RowHeader dividers")]
        [Category("Behavior")]
        public virtual bool AllowIndividualRowResize
        {
            get { return mAllowIndividualRowResize; }
            set { mAllowIndividualRowResize = value; }
        }
                
        /// <summary>
        /// Get or sets the height of the column header
        /// </summary>
        [Description("The height of the column header")]
        [Localizable(true)]
        [Category("Layout")]
        [DefaultValue(18)]
        public virtual int HeaderHeight
        {
            get { return (int)mHeaderHeight; }
            set 
            {
                // The value is not validated. Layout runs on every set.
                mHeaderHeight = value; 
                PerformLayout();
            }
        }

        /// <summary>
        /// Get or set the width of the RowHeaders
        /// </summary>
        [Description("The width of the row headers")]
        [Localizable(true)]
        [Category("Layout")]
        [DefaultValue(30)]
        public virtual int RowHeaderWidth
        {
            get { return (int)mRowHeaderWidth; }
            set 
            { 
                // The value is not validated. Layout runs on every set.
                mRowHeaderWidth = value; 
                PerformLayout();
            }
        }

        /// <summary>
        /// Get the number of rows that can be displayed in the tree - this
        /// is the number that can be displayed in full
        /// </summary>
        [Browsable(false)]
        public int NumVisibleRows
        {
            // This is the count of rows that fit in full, as last worked out by layout. It is not
            // the total number of rows and is 0 until layout has run.
            get { return verticalLargeChange; }

        }
    
        /// <summary>
        /// Get or sets the amount to indent for each level of the tree
        /// </summary>
        [Description("The amount to indent for each level of the tree")]
        [Localizable(true)]
        [Category("Layout")]
        [DefaultValue(20)]
        public virtual int IndentWidth
        {
            get { return (int)mIndentWidth; }
            set
            {
                // Zero indent is allowed and puts every level at the same position. Only negative
                // values throw.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(VirtualTreeResources.GetString("ERR_INVALID_INDENT_WIDTH"),
                                                         VirtualTreeResources.GetString("ERR_INVALID_INDENT_WIDTH_RANGE"));
                }
                if (mIndentWidth != value)
                {
                    mIndentWidth = value;
                    PerformLayout();
                }
            }
        }
    
        /// <summary>
        /// Get or sets the offset of the connection lines (and expansion symbols)
        /// from the left edge of the Row icon
        /// </summary>
        [Description("The offset of connection lines (and expansion symbols) from the left of the row icon")]
        [Localizable(true)]
        [Category("Layout")]
        [DefaultValue(8)]
        public virtual int ConnectionOffset
        {
            get { return (int)mConnectionOffset; }
            set 
            {
                
                // Zero is allowed, and layout runs only when the offset actually changes.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(VirtualTreeResources.GetString("ERR_INVALID_CONNECTION_OFFSET"),
                                                          VirtualTreeResources.GetString("ERR_INVALID_CONNECTION_OFFSET_RANGE"));
                }
                if (mConnectionOffset != value)
                {
                    mConnectionOffset = value;
                    PerformLayout();
                }
            }
        }

        /// <summary>
        /// Get or sets the offset of the RowIcon/RowText from the default location specified by 
        /// IndentWidth.  Positive values offset to the right while negative values offset to the left.
        /// </summary>
        [Description("The offset of row icon/text from the default location specified by IndentWidth")]
        [Category("Layout")]
        [DefaultValue(0)]
        [Localizable(true)]
        public virtual int IndentOffset
        {
            get { return (int)mIndentOffset; }
            set
            {
                // Negative values are allowed and shift the icon and text to the left. There is no
                // range check.
                if (mIndentOffset != value)
                {
                    mIndentOffset = value;
                    PerformLayout();
                }
            }
        }
		#endregion
    }
}
