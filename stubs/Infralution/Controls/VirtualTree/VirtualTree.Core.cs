// Stand-in for the parts of the Infralution VirtualTree control (commercial, not served) that the
// fragments in 022 lack: its state, the events through which it asks its callers for children and
// cell data, row numbering and layout, selection, sorting, editing, column layout persistence and
// mouse and keyboard handling. Own code, written from the callers and the fragments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace Infralution.Controls.VirtualTree
{
    public partial class VirtualTree
    {
        /// <summary>The fragments name the culture manager without its namespace.</summary>
        private class CultureManager : Infralution.Localization.Wisej.CultureManager
        {
        }

        private const int DragSelectIntervalBase = 2000;
        private const int WM_CONTEXTMENU = 0x7B;

        private object dataSourceField;
        private Row rootRow;
        private bool mShowRoot;
        private readonly ColumnList mColumns;
        private Column mMainColumn, mPrefixColumn, mSortColumn, mSelectedColumn, mContextMenuColumn, fillerColumn;
        private Row cachedTopRow, lastFocusRow, anchorRowField, mContextRow, mContextMenuRow, dragRow;
        private Point dragStart;
        private readonly RowSelectionList mSelectedRows;
        private readonly Hashtable visibleRowsCache = new Hashtable();
        private readonly Hashtable rowDataCache = new Hashtable();
        private readonly RowBindingList rowBindings = new RowBindingList();
        private int dataUpdateSuspended, rowsChangedSuspended, layoutDepth;
        private bool updatePending, rowsChangedPending, layoutAgain;

        private int verticalLargeChange, horzScrollOffsetField, minScrollableWidth;
        private int mRowHeight = 18, mMinRowHeight = 12, mMaxRowHeight = 200, mHeaderHeight = 20, mRowHeaderWidth = 16;
        private int mIndentWidth = 16, mIndentOffset, mConnectionOffset = 8;
        private float mScalingFactor = 1f;
        private bool mShowColumnHeaders = true, mShowRowHeaders, mAutoFitColumns, mEnableRowCaching = true, mAutoScale = true, mAutoScaleImages = true;
        private bool showVertScroll, showHorzScroll, trackThumbScroll = true, editorLayoutSuspended, isInitializing, keyboardNavigationInUse;
        private PanelWidget pinnedPanel, scrollablePanel;
        private readonly Panel vertScrollBarPanel;
        private readonly VScrollBar vertScrollBar;
        private readonly HScrollBar horzScrollBar;
        private Timer dragSelectTimer;

        private SelectionMode selectionMode = SelectionMode.FullRow;
        private bool allowMultiSelect = true;
        private int mWheelDelta = 3, mTextSearchKeyPressInterval = 1000, mDropScrollTimerInterval = 100, mDropExpandTimerInterval = 1000;
        private bool mAutoScrollOnExpand = true, mExpandOnDoubleClick = true, mMaintainStateOnSort = true, mTextSearchEnabled = true;
        private bool mSelectBeforeEdit = true, mEditOnDoubleClick = true, mEditOnKeyPress = true, mEditOnKeyboardFocus;
        private bool mAllowUserPinnedColumns = true, mAllowUserShowHideColumns = true, mAllowRowResize, mAllowIndividualRowResize;
        private ToolTip mToolTipComponent;
        private CellWidget mEditWidget;
        private readonly CellEditorList mEditors = new CellEditorList();

        private ContextMenuStrip headerContextMenuField;
        private bool resetMenuOnCultureChange;
        private ToolStripMenuItem sortAscendingMenuItem, sortDescendingMenuItem, bestFitMenuItem, bestFitAllMenuItem;
        private ToolStripMenuItem autoFitMenuItem, pinnedMenuItem, showColumnsMenuItem, customizeMenuItem;
        private AccessibleObject headerAccessibilityObject;

        private StyleTemplate styleTemplate = StyleTemplate.ClassicXP;
        private Style defaultStyle, headerStyle, headerPressedStyle, headerHotStyle, headerDropStyle, headerPrintStyle;
        private Style rowStyle, rowOddStyle, rowEvenStyle, rowSelectedStyle, rowSelectedUnfocusedStyle, rowPrintStyle, rowPrintOddStyle, rowPrintEvenStyle;
        private Image collapseImage, expandImage, sortAscendingImage, sortDescendingImage, focusImage, errorImage, pinImage;
        private Image defaultCollapseImage, defaultExpandImage, defaultSortAscendingImage, defaultSortDescendingImage;
        private Image defaultFocusImage, defaultErrorImage, defaultPinImage;
        private LineStyle lineStyle, defaultLineStyle = LineStyle.Solid;
        private Color lineColor, defaultLineColor = Color.FromArgb(225, 225, 225);
        private ImageDrawMode backgroundImageMode = ImageDrawMode.Tile;
        private bool printBackgroundImage = true, useThemedHeaders, useTemplateThemedHeaders = true;

        // The partials read some fields under a second name; each such name reads the one field.
        private int headerHeightField { get { return mHeaderHeight; } }
        private ContextMenuStrip headerContextMenu { get { return headerContextMenuField; } }
        private CellEditorList cellEditors { get { return mEditors; } }

        /// <summary>The row whose cell is being edited; null when none is.</summary>
        internal Row EditedRow { get { return mEditWidget == null ? null : mEditWidget.Row; } }

        public VirtualTree()
        {
            mColumns = new ColumnList(this);
            mSelectedRows = new RowSelectionList(this);
            pinnedPanel = new PanelWidget(this);
            scrollablePanel = new PanelWidget(this);
            Widgets.Add(scrollablePanel);
            Widgets.Add(pinnedPanel);
            vertScrollBar = new VScrollBar { Dock = DockStyle.Fill };
            vertScrollBar.Scroll += OnVerticalScroll;
            vertScrollBarPanel = new Panel { Width = vertScrollBar.Width, Visible = false };
            vertScrollBarPanel.Controls.Add(vertScrollBar);
            horzScrollBar = new HScrollBar { Visible = false };
            horzScrollBar.Scroll += OnHorizontalScroll;
            Controls.Add(vertScrollBarPanel);
            Controls.Add(horzScrollBar);
            BackColor = SystemColors.Window;
            CreateDefaultImages();
            InitializeStyles();
            DragOver += (sender, e) => OnRowDragOver(e);
            CultureManager.ApplicationUICultureChanged += new CultureManager.CultureChangedHandler(OnApplicationUICultureChanged);
        }

        #region Events

        public event GetChildrenHandler GetChildren;
        public event GetCellDataHandler GetCellData;
        public event SetCellValueHandler SetCellValue;
        public event GetBindingHandler GetBinding;
        public event GetParentHandler GetParent;
        public event GetRowDataHandler GetRowData;
        public event GetColumnInContextHandler GetColumnInContext;
        public event SelectionChangingHandler SelectionChanging;
        public event GetContextMenuStripHandler GetContextMenuStrip;
        public event GetAllowRowDragHandler GetAllowRowDrag;
        public event GetAllowedRowDropLocationsHandler GetAllowedRowDropLocations;
        public event GetRowDropEffectHandler GetRowDropEffect;
        public event RowDropHandler RowDrop;
        public event RowEventHandler RowExpand;
        public event RowEventHandler RowCollapse;
        public event EventHandler SelectionChanged;
        public event EventHandler SortColumnChanged;
        public event EventHandler FocusRowChanged;
        public event EventHandler CellClick;
        public event EventHandler CellDoubleClick;
        public event Row.ExpandProgressHandler ExpandProgress;
        public event Row.BeforeExpandingItemHandler BeforeExpandingItem;

        #endregion

        #region Data

        /// <summary>The item at the root; its children (and theirs) are asked of the GetChildren event.</summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get { return dataSourceField; }
            set
            {
                dataSourceField = value;
                if (!isInitializing)
                    BindDataSource();
            }
        }

        public bool ShowRootRow
        {
            get { return mShowRoot; }
            set
            {
                mShowRoot = value;
                RowsChanged();
            }
        }

        public RowBindingList RowBindings
        {
            get { return rowBindings; }
        }

        public bool DataUpdateSuspended
        {
            get { return dataUpdateSuspended > 0; }
        }

        /// <summary>The rows of the current page, from the top row down, as the widgets show them.</summary>
        internal IEnumerable<Row> VisibleRows
        {
            get
            {
                var indexes = new List<int>();
                foreach (int index in visibleRowsCache.Keys)
                    indexes.Add(index);
                indexes.Sort();
                foreach (int index in indexes)
                    yield return (Row)visibleRowsCache[index];
            }
        }

        /// <summary>Makes a new root row for the data source; the old rows, selection and focus are dropped.</summary>
        protected virtual void BindDataSource()
        {
            CompleteEdit();
            Row old = rootRow;
            rootRow = null;
            old?.Dispose();
            mSelectedRows.Clear();
            cachedTopRow = lastFocusRow = anchorRowField = null;
            ClearCachedRowData();
            if (dataSourceField != null)
            {
                rootRow = new Row(this, dataSourceField, null, 0, 0);
                rootRow.OpenAsRoot();
            }
            RowsChanged();
        }

        /// <summary>Asks the GetChildren event for a row's children; the root falls back to a list data source.</summary>
        protected internal virtual IList GetChildrenForRow(Row row)
        {
            GetChildrenEventArgs e = new GetChildrenEventArgs(row);
            OnGetChildren(e);
            if (e.Children == null && row == rootRow && row.Item is IEnumerable items && !(row.Item is string))
            {
                e.Children = row.Item as IList;
                if (e.Children == null)
                {
                    ArrayList list = new ArrayList();
                    foreach (object item in items)
                        list.Add(item);
                    e.Children = list;
                }
            }
            return e.Children;
        }

        protected virtual void OnGetChildren(GetChildrenEventArgs e)
        {
            GetChildren?.Invoke(this, e);
        }

        /// <summary>The binding that the GetBinding event chooses for a row (by default the first one).</summary>
        protected virtual RowBinding GetBindingForRow(Row row)
        {
            GetBindingEventArgs e = new GetBindingEventArgs(row, rowBindings.Count > 0 ? rowBindings[0] : null);
            GetBinding?.Invoke(this, e);
            return e.RowBinding;
        }

        protected virtual void OnGetRowData(Row row, RowData data)
        {
            RowBinding binding = GetBindingForRow(row);
            if (binding != null)
            {
                data.EvenStyle = data.EvenStyle.With(binding.Style.Delta).With(binding.EvenStyle.Delta);
                data.OddStyle = data.OddStyle.With(binding.Style.Delta).With(binding.OddStyle.Delta);
                if (binding.Height > 0)
                    data.Height = binding.Height;
            }
            GetRowData?.Invoke(this, new GetRowDataEventArgs(row, data));
        }

        /// <summary>The data of one cell: styles from the row, column and binding, then what OnGetCellData fills in.</summary>
        protected internal virtual CellData GetCellDataForCell(Row row, Column column)
        {
            CellData data = new CellData(column);
            RowData rowData = GetDataForRow(row);
            CellBinding cellBinding = GetBindingForRow(row)?.CellBindings[column];
            data.EvenStyle = rowData.EvenStyle.With(column.CellStyle.Delta).With(column.CellEvenStyle.Delta)
                .With(cellBinding?.Style.Delta).With(cellBinding?.EvenStyle.Delta);
            data.OddStyle = rowData.OddStyle.With(column.CellStyle.Delta).With(column.CellOddStyle.Delta)
                .With(cellBinding?.Style.Delta).With(cellBinding?.OddStyle.Delta);
            OnGetCellData(row, column, data);
            return data;
        }

        protected virtual void OnGetCellData(Row row, Column column, CellData cellData)
        {
            GetCellData?.Invoke(this, new GetCellDataEventArgs(row, column, cellData));
        }

        protected virtual void OnSetCellValue(SetCellValueEventArgs e)
        {
            SetCellValue?.Invoke(this, e);
        }

        protected virtual void OnGetParent(GetParentEventArgs e)
        {
            GetParent?.Invoke(this, e);
        }

        internal void RowExpanded(Row row, bool expanded)
        {
            if (expanded)
                OnRowExpand(row);
            else
                OnRowCollapse(row);
        }

        internal bool AllowExpand(Row row)
        {
            return BeforeExpandingItem == null || BeforeExpandingItem(row, row.Item);
        }

        internal bool ReportExpandProgress(Row origin, int count)
        {
            return ExpandProgress != null && ExpandProgress(origin, origin.Item, count);
        }

        protected virtual void OnRowExpand(Row row)
        {
            RowExpand?.Invoke(this, new RowEventArgs(row));
        }

        protected virtual void OnRowCollapse(Row row)
        {
            RowCollapse?.Invoke(this, new RowEventArgs(row));
        }

        protected virtual void OnRowChildItemsChanged(Row row, object item, ListChangedEventArgs e)
        {
            row.UpdateChildren(false);
        }

        protected virtual bool ColumnInContext(Column column)
        {
            GetColumnInContextEventArgs e = new GetColumnInContextEventArgs(column, mContextRow);
            GetColumnInContext?.Invoke(this, e);
            return e.InContext;
        }

        /// <summary>Asks for the children of every row again; rows of items still present keep their state.</summary>
        public virtual void UpdateRows()
        {
            UpdateRows(true);
        }

        /// <summary>Renumbers and lays out the rows again; asks for their children again when told to.</summary>
        public void UpdateRows(bool reloadChildren)
        {
            if (dataUpdateSuspended > 0)
            {
                updatePending = true;
                return;
            }
            if (reloadChildren)
                rootRow?.UpdateChildrenNoReindex(true, true);
            ClearCachedRowData();
            RowsChanged();
        }

        /// <summary>Asks for the data of the shown cells again.</summary>
        public virtual void UpdateRowData()
        {
            ClearCachedRowData();
            PerformLayout();
            Invalidate();
        }

        public virtual void SuspendDataUpdate()
        {
            dataUpdateSuspended++;
        }

        public virtual void ResumeDataUpdate()
        {
            if (dataUpdateSuspended > 0 && --dataUpdateSuspended == 0 && updatePending)
            {
                updatePending = false;
                UpdateRows();
            }
        }

        protected void ClearCachedRowData()
        {
            rowDataCache.Clear();
        }

        /// <summary>The row for an item: among the rows asked for so far, else along the GetParent event's parents.</summary>
        public virtual Row FindRow(object item)
        {
            if (rootRow == null || item == null)
                return null;
            if (Equals(rootRow.Item, item))
                return rootRow;
            Row found = FindLoadedRow(rootRow, item);
            if (found != null || GetParent == null)
                return found;
            ArrayList path = new ArrayList();
            object current = item;
            while (current != null && !Equals(current, rootRow.Item))
            {
                if (path.Contains(current))
                    return null;
                path.Insert(0, current);
                GetParentEventArgs e = new GetParentEventArgs(current);
                OnGetParent(e);
                current = e.Parent;
            }
            if (current == null)
                return null;
            Row row = rootRow;
            foreach (object step in path)
            {
                row = row.ChildRow(step);
                if (row == null)
                    return null;
            }
            return row;
        }

        private static Row FindLoadedRow(Row parent, object item)
        {
            if (!parent.ChildrenLoaded)
                return null;
            IList items = parent.ChildItems;
            for (int i = 0; items != null && i < items.Count; i++)
            {
                if (Equals(items[i], item))
                    return parent.ChildRowByIndex(i);
            }
            foreach (Row child in parent.LoadedChildRows())
            {
                Row found = FindLoadedRow(child, item);
                if (found != null)
                    return found;
            }
            return null;
        }

        #endregion

        #region Rows

        protected internal Row GetRow(int index)
        {
            if (rootRow == null || index < 0 || index > rootRow.LastDescendantRowIndex)
                return null;
            return rootRow.FindByIndex(index);
        }

        protected void GetRows(int firstIndex, int lastIndex, Hashtable rows)
        {
            for (int index = Math.Max(firstIndex, 0); index <= lastIndex; index++)
            {
                Row row = GetRow(index);
                if (row != null)
                    rows[index] = row;
            }
        }

        /// <summary>Renumbers the shown rows and lays the tree out again (deferred while suspended).</summary>
        internal void RowsChanged()
        {
            if (rowsChangedSuspended > 0)
            {
                rowsChangedPending = true;
                return;
            }
            ReindexRows();
            if (cachedTopRow != null && !IsShown(cachedTopRow))
                cachedTopRow = null;
            PerformLayout();
            Invalidate();
        }

        internal void SuspendRowsChanged()
        {
            rowsChangedSuspended++;
        }

        internal void ResumeRowsChanged()
        {
            if (--rowsChangedSuspended == 0 && rowsChangedPending)
            {
                rowsChangedPending = false;
                RowsChanged();
            }
        }

        internal bool IsShown(Row row)
        {
            if (row.Disposed)
                return false;
            for (Row parent = row.ParentRow; parent != null; parent = parent.ParentRow)
            {
                if (!parent.Expanded || parent.Disposed)
                    return false;
            }
            return row.RowIndex >= FirstRowIndex;
        }

        internal void EnsureRowVisible(Row row)
        {
            if (!IsShown(row))
                return;
            if (row.RowIndex < TopRowIndex)
                TopRowIndex = row.RowIndex;
            else if (row.RowIndex > BottomRowIndex)
                BottomRowIndex = row.RowIndex;
        }

        protected virtual int GetUserRowHeight(Row row)
        {
            return 0;
        }

        protected virtual int GetOptimalRowHeight(Row row)
        {
            return RowHeight;
        }

        #endregion

        #region Selection

        public RowSelectionList SelectedRows
        {
            get { return mSelectedRows; }
        }

        /// <summary>The focused row when it is selected, else the first selected row; setting selects and focuses just that row.</summary>
        public virtual Row SelectedRow
        {
            get
            {
                if (lastFocusRow != null && mSelectedRows.Contains(lastFocusRow))
                    return lastFocusRow;
                return mSelectedRows.Count > 0 ? mSelectedRows[0] : null;
            }
            set
            {
                mSelectedRows.Set(value == null ? new Row[0] : new[] { value });
                if (value != null)
                {
                    anchorRowField = value;
                    SetFocusRow(value, true);
                }
            }
        }

        public virtual SelectionMode SelectionMode
        {
            get { return selectionMode; }
            set
            {
                selectionMode = value;
                Invalidate();
            }
        }

        /// <summary>Which tree the mouse wheel scrolls; kept for the callers (the wheel reaches the focused control).</summary>
        public MouseWheelPolicy MouseWheelPolicy { get; set; }

        public virtual bool AllowMultiSelect
        {
            get { return allowMultiSelect && selectionMode != SelectionMode.Single && selectionMode != SelectionMode.None; }
            set { allowMultiSelect = value; }
        }

        public virtual void SelectAllRows()
        {
            ArrayList rows = new ArrayList();
            GetRowsInRange(FirstRowIndex, LastRowIndex, rows);
            mSelectedRows.Set(rows);
        }

        private void GetRowsInRange(int first, int last, IList rows)
        {
            for (int index = Math.Min(first, last); index <= Math.Max(first, last); index++)
            {
                Row row = GetRow(index);
                if (row != null)
                    rows.Add(row);
            }
        }

        /// <summary>Raises SelectionChanging; false when a handler cancels the change.</summary>
        protected virtual bool AllowSelectionChange(Row startRow, Row endRow, SelectionChange change)
        {
            SelectionChangingEventArgs e = new SelectionChangingEventArgs(startRow, endRow, change);
            SelectionChanging?.Invoke(this, e);
            return !e.Cancel;
        }

        internal void SelectionListChanged()
        {
            Invalidate();
            if (!isInitializing)
                OnSelectionChanged();
        }

        protected virtual void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void SetFocusRow(Row row, bool ensureVisible)
        {
            bool changed = row != lastFocusRow;
            lastFocusRow = row;
            if (row != null && ensureVisible)
                row.EnsureVisible();
            if (changed)
            {
                Invalidate();
                FocusRowChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Selects the rows from the anchor to the given row, as a drag or shift-click does.</summary>
        protected virtual void DragSelectRow(Row row)
        {
            if (row == null)
                return;
            Row anchor = anchorRowField ?? row;
            if (!AllowMultiSelect)
                anchor = row;
            if (!AllowSelectionChange(anchor, row, SelectionChange.Extend))
                return;
            ArrayList rows = new ArrayList();
            GetRowsInRange(anchor.RowIndex, row.RowIndex, rows);
            mSelectedRows.Set(rows);
            SetFocusRow(row, true);
        }

        internal bool IsCellHighlighted(CellWidget cell)
        {
            if (!cell.Row.Selected || selectionMode == SelectionMode.None)
                return false;
            switch (selectionMode)
            {
                case SelectionMode.MainCellText:
                    return cell.IsMainCell;
                case SelectionMode.Cell:
                case SelectionMode.CellBlock:
                    return mSelectedColumn == null || cell.Column == mSelectedColumn;
                default:
                    return true;
            }
        }

        private void ClickSelect(Row row, bool toggle, bool extend)
        {
            if (extend && AllowMultiSelect && anchorRowField != null)
            {
                DragSelectRow(row);
                return;
            }
            if (toggle && AllowMultiSelect)
            {
                if (AllowSelectionChange(row, row, row.Selected ? SelectionChange.Deselect : SelectionChange.Toggle))
                    row.Selected = !row.Selected;
            }
            else if (AllowSelectionChange(row, row, SelectionChange.Select))
            {
                mSelectedRows.Set(new[] { row });
            }
            anchorRowField = row;
            SetFocusRow(row, false);
        }

        #endregion

        #region Sorting, columns and layout

        internal void OnColumnsChanged()
        {
            if (!isInitializing)
                PerformLayout();
        }

        internal void OnColumnHeaderClick(Column column)
        {
            if (!column.Sortable)
                return;
            if (SortColumn == column)
                column.SortDirection = column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            else
                SortColumn = column;
        }

        internal void OnSortDirectionChanged()
        {
            OnSortColumnChanged();
            Invalidate();
        }

        /// <summary>Raises SortColumnChanged, where callers order their data, then asks for the rows again.</summary>
        protected virtual void OnSortColumnChanged()
        {
            SortColumnChanged?.Invoke(this, EventArgs.Empty);
            UpdateRows();
        }

        protected virtual void OnScalingFactorChanged()
        {
            UpdateRowData();
        }

        public void SetBestFitWidth(Column column)
        {
            if (column == null)
                return;
            int width = TextRenderer.MeasureText(column.Caption ?? string.Empty, Font).Width + 24;
            foreach (Row row in VisibleRows)
            {
                CellData data = GetCellDataForCell(row, column);
                int cellWidth = TextRenderer.MeasureText(data.GetText(), data.EvenStyle.Font ?? Font).Width + 8;
                if (data.ShowPreview)
                    cellWidth += data.PreviewSize.Width + 3;
                if (column == MainColumn)
                    cellWidth += Math.Max(0, row.Level - FirstRowIndex) * IndentWidth + IndentOffset + 16;
                width = Math.Max(width, cellWidth);
            }
            if (column.MaxAutoSizeWidth > 0)
                width = Math.Min(width, column.MaxAutoSizeWidth);
            column.Width = width;
        }

        public void SetBestFitWidthAllColumns()
        {
            foreach (Column column in Columns.GetVisibleColumns())
                SetBestFitWidth(column);
        }

        /// <summary>Scales the scrollable columns so that together they fill the width shown.</summary>
        protected virtual void AutoFitColumnWidths()
        {
            SimpleColumnList columns = Columns.GetVisibleScrollableColumns();
            int total = 0;
            foreach (Column column in columns)
                total += column.Width;
            int available = ScrollableDisplayWidth - (pinnedPanel.Columns.Count == 0 ? pinnedPanel.RowHeaderWidth : 0);
            if (total <= 0 || available <= 0 || total == available)
                return;
            int used = 0;
            for (int i = 0; i < columns.Count; i++)
            {
                int width = i == columns.Count - 1 ? available - used : columns[i].Width * available / total;
                columns[i].Width = Math.Max(columns[i].MinWidth, width);
                used += columns[i].Width;
            }
        }

        public virtual void ShowColumnCustomizeForm()
        {
            ColumnCustomizeForm form = new ColumnCustomizeForm { Tree = this };
            form.Show(FindForm());
        }

        private void UpdateNumVisibleRows()
        {
            verticalLargeChange = Math.Max(0, DisplayHeight / Math.Max(1, RowHeight));
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (IsDisposed || isInitializing || pinnedPanel == null)
                return;
            if (layoutDepth > 0)
            {
                layoutAgain = true;
                return;
            }
            layoutDepth++;
            try
            {
                int passes = 0;
                do
                {
                    layoutAgain = false;
                    LayoutOnce();
                }
                while (layoutAgain && ++passes < 3);
            }
            finally
            {
                layoutDepth--;
            }
            Invalidate();
        }

        private void LayoutOnce()
        {
            UpdateColumnsContext();
            pinnedPanel.Columns = Columns.GetVisiblePinnedColumns();
            pinnedPanel.ShowRowHeaders = ShowRowHeaders;
            scrollablePanel.Columns = Columns.GetVisibleScrollableColumns();
            UpdateNumVisibleRows();
            UpdateScrollBars();
            UpdateNumVisibleRows();
            if (AutoFitColumns)
                AutoFitColumnWidths();
            if (cachedTopRow != null && TopRowIndex + verticalLargeChange - 1 > LastRowIndex)
                cachedTopRow = GetRow(Math.Max(FirstRowIndex, LastRowIndex - verticalLargeChange + 1));
            ForgetWidgets();
            UpdateWidgets();
            if (rootRow != null)
                UpdateVerticalScrollBar();
            LayoutWidgets();
        }

        /// <summary>Places the two panels and the scroll bars.</summary>
        protected override void LayoutWidgets()
        {
            Size client = ClientSize;
            int height = client.Height - (ShowHorzScroll ? horzScrollBar.Height : 0);
            int pinnedWidth = Math.Min(pinnedPanel.TotalColumnWidth, DisplayWidth);
            pinnedPanel.Layout(new Rectangle(DisplayLeft, 0, pinnedWidth, height), 0);
            scrollablePanel.Layout(new Rectangle(DisplayLeft + pinnedWidth, 0, Math.Max(0, DisplayWidth - pinnedWidth), height), HorzScrollOffset);
            int barWidth = vertScrollBar.Width;
            vertScrollBarPanel.SetBounds(RightToLeft == RightToLeft.Yes ? 0 : client.Width - barWidth, 0, barWidth, Math.Max(0, height));
            horzScrollBar.SetBounds(DisplayLeft, client.Height - horzScrollBar.Height, DisplayWidth, horzScrollBar.Height);
        }

        protected virtual RowWidget CreateRowWidget(PanelWidget panel, Row row)
        {
            return new RowWidget(panel, row);
        }

        internal RowWidget CreateRowWidgetFor(PanelWidget panel, Row row)
        {
            return CreateRowWidget(panel, row);
        }

        /// <summary>The widget that shows one cell; callers return their own widgets for some columns.</summary>
        protected virtual CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
        {
            return new CellWidget(rowWidget, column);
        }

        internal CellWidget CreateCellWidgetFor(RowWidget rowWidget, Column column)
        {
            return CreateCellWidget(rowWidget, column);
        }

        #endregion

        #region Column layout persistence

        /// <summary>Writes the columns' order, widths, visibility, pinning and sorting as an element of the given name.</summary>
        public virtual void WriteXml(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            if (SortColumn != null)
                writer.WriteAttributeString("SortColumn", SortColumn.Name);
            foreach (Column column in Columns)
            {
                writer.WriteStartElement("Column");
                writer.WriteAttributeString("Name", column.Name ?? string.Empty);
                writer.WriteAttributeString("Width", column.Width.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Active", column.Active ? "true" : "false");
                writer.WriteAttributeString("Pinned", column.Pinned ? "true" : "false");
                writer.WriteAttributeString("SortDirection", column.SortDirection.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>Reads what WriteXml wrote; columns the layout does not name keep their settings and follow the named ones.</summary>
        public virtual void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            string sortName = reader.GetAttribute("SortColumn");
            List<Column> order = new List<Column>();
            XmlDocument document = new XmlDocument();
            document.Load(reader);
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Column"))
            {
                Column column = Columns[element.GetAttribute("Name")];
                if (column == null || order.Contains(column))
                    continue;
                if (int.TryParse(element.GetAttribute("Width"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int width))
                    column.Width = width;
                column.Active = element.GetAttribute("Active") != "false";
                column.Pinned = element.GetAttribute("Pinned") == "true";
                if (Enum.TryParse(element.GetAttribute("SortDirection"), out ListSortDirection direction))
                    column.SortDirection = direction;
                order.Add(column);
            }
            foreach (Column column in Columns)
            {
                if (!order.Contains(column))
                    order.Add(column);
            }
            for (int i = 0; i < order.Count; i++)
                Columns.Insert(i, order[i]);
            Column sortColumn = sortName == null ? null : Columns[sortName];
            if (sortColumn != null)
                SortColumn = sortColumn;
        }

        #endregion

        #region Editing

        private bool CanEdit(CellWidget cell)
        {
            CellEditor editor = cell.CellData.Editor;
            return editor != null && editor.Control != null && editor.DisplayMode != CellEditorDisplayMode.Never;
        }

        private static bool IsCheckEditor(CellWidget cell)
        {
            CellEditor editor = cell.CellData.Editor;
            return editor != null && editor.Control is CheckBox && cell.CellData.Value is bool
                && (editor.DisplayMode == CellEditorDisplayMode.Always || editor.DisplayMode == CellEditorDisplayMode.AlwaysActive);
        }

        /// <summary>Places the column's editor control over the cell, holding the cell's value.</summary>
        protected virtual void EditCell(CellWidget cell)
        {
            CompleteEdit();
            if (!CanEdit(cell))
                return;
            CellEditor editor = cell.CellData.Editor;
            Control control = editor.Control;
            if (control is UniversalEditBox box)
                box.TypeEditor = cell.CellData.TypeEditor;
            editor.SetControlValue(cell.CellData.Value);
            mEditWidget = cell;
            editor.OnInitializeControl(new CellEditorInitializeEventArgs(editor, cell));
            if (control.Parent != this)
                Controls.Add(control);
            control.Bounds = editor.GetControlBounds(cell.Bounds);
            control.Visible = true;
            control.BringToFront();
            control.Focus();
            control.KeyDown += OnEditControlKeyDown;
            control.Leave += OnEditControlLeave;
        }

        private void EndEditControl()
        {
            CellWidget cell = mEditWidget;
            mEditWidget = null;
            if (cell == null)
                return;
            Control control = cell.CellData.Editor.Control;
            control.KeyDown -= OnEditControlKeyDown;
            control.Leave -= OnEditControlLeave;
            bool hadFocus = control.ContainsFocus;
            control.Visible = false;
            if (hadFocus)
                Focus();
        }

        /// <summary>Ends the edit, passing a changed value to the SetCellValue event.</summary>
        public virtual bool CompleteEdit()
        {
            CellWidget cell = mEditWidget;
            if (cell == null)
                return true;
            object newValue = cell.CellData.Editor.GetControlValue();
            EndEditControl();
            object oldValue = cell.CellData.Value;
            if (Equals(oldValue, newValue) || (newValue is string text && oldValue != null && oldValue.ToString() == text))
                return true;
            SetCellValueEventArgs e = new SetCellValueEventArgs(cell.Row, cell.Column, oldValue, newValue);
            OnSetCellValue(e);
            if (!e.Cancel)
                UpdateRowData();
            return !e.Cancel;
        }

        public virtual void AbandonEdit()
        {
            EndEditControl();
        }

        private void OnEditControlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                CompleteEdit();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                AbandonEdit();
                e.Handled = true;
            }
        }

        private void OnEditControlLeave(object sender, EventArgs e)
        {
            CompleteEdit();
        }

        private void ToggleCheck(CellWidget cell)
        {
            bool value = (bool)cell.CellData.Value;
            SetCellValueEventArgs e = new SetCellValueEventArgs(cell.Row, cell.Column, value, !value);
            OnSetCellValue(e);
            if (!e.Cancel)
                UpdateRowData();
        }

        private CellWidget FocusCellWidget(Column column)
        {
            Row row = FocusRow;
            if (row == null || column == null)
                return null;
            row.EnsureVisible();
            PerformLayout();
            RowWidget rowWidget = (column.Pinned ? pinnedPanel : scrollablePanel).GetRowWidget(row);
            if (rowWidget == null)
                return null;
            foreach (CellWidget cell in rowWidget.ChildWidgets)
            {
                if (cell.Column == column)
                    return cell;
            }
            return null;
        }

        private bool EditFocusRowColumn(Column column)
        {
            CellWidget cell = FocusCellWidget(column);
            if (cell == null || !CanEdit(cell))
                return false;
            EditCell(cell);
            return true;
        }

        public virtual bool EditFirstCellInFocusRow()
        {
            foreach (Column column in Columns.GetVisibleColumns())
            {
                if (EditFocusRowColumn(column))
                    return true;
            }
            return false;
        }

        public virtual bool EditLastCellInFocusRow()
        {
            SimpleColumnList columns = Columns.GetVisibleColumns();
            for (int i = columns.Count - 1; i >= 0; i--)
            {
                if (EditFocusRowColumn(columns[i]))
                    return true;
            }
            return false;
        }

        public virtual bool EditCurrentCellInFocusRow()
        {
            return mSelectedColumn != null && EditFocusRowColumn(mSelectedColumn) || EditFirstCellInFocusRow();
        }

        #endregion

        #region Mouse and keyboard

        internal void OnRowMouseDown(Row row, CellWidget cell, MouseEventArgs e)
        {
            if (!Focused && !ContainsFocus)
                Focus();
            if (mEditWidget != null && mEditWidget != cell)
                CompleteEdit();
            keyboardNavigationInUse = false;
            if (e.Button == MouseButtons.Right)
            {
                if (!row.Selected)
                    ClickSelect(row, false, false);
                mContextMenuRow = row;
                ShowRowContextMenu(row, e.Location);
                return;
            }
            if (e.Button != MouseButtons.Left)
                return;
            if (cell != null && (selectionMode == SelectionMode.Cell || selectionMode == SelectionMode.CellBlock) && cell.Column.Selectable)
                mSelectedColumn = cell.Column;
            bool wasSelected = row.Selected && mSelectedRows.Count == 1;
            Keys modifiers = ModifierKeys;
            ClickSelect(row, (modifiers & Keys.Control) != 0, (modifiers & Keys.Shift) != 0);
            dragRow = row;
            dragStart = e.Location;
            if (cell == null)
                return;
            CellClick?.Invoke(this, EventArgs.Empty);
            if (IsCheckEditor(cell))
                ToggleCheck(cell);
            else if (CanEdit(cell) && (cell.CellData.Editor.DisplayMode != CellEditorDisplayMode.OnEdit || (wasSelected && mSelectBeforeEdit)))
                EditCell(cell);
        }

        internal void OnCellMouseUp(CellWidget cell, MouseEventArgs e)
        {
            dragRow = null;
        }

        internal void OnCellMouseMove(CellWidget cell, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || dragRow == null || !AllowDrop)
                return;
            Size drag = SystemInformation.DragSize;
            if (Math.Abs(e.X - dragStart.X) < drag.Width && Math.Abs(e.Y - dragStart.Y) < drag.Height)
                return;
            Row row = dragRow;
            dragRow = null;
            GetAllowRowDragEventArgs allow = new GetAllowRowDragEventArgs(row);
            GetAllowRowDrag?.Invoke(this, allow);
            if (allow.AllowDrag)
                DoDragDrop(new DataObject(typeof(Row[]).FullName, mSelectedRows.ToArray()), DragDropEffects.All | DragDropEffects.Link);
        }

        internal void OnCellDoubleClick(CellWidget cell)
        {
            CellDoubleClick?.Invoke(this, EventArgs.Empty);
            if (mEditOnDoubleClick && CanEdit(cell) && !IsCheckEditor(cell))
                EditCell(cell);
            else if (mExpandOnDoubleClick && cell.Row.NumChildren > 0)
                cell.Row.Expanded = !cell.Row.Expanded;
        }

        internal void ShowCellToolTip(CellWidget cell)
        {
            string text = string.IsNullOrEmpty(cell.CellData.Error) ? cell.CellData.ToolTip : cell.CellData.Error;
            if (string.IsNullOrEmpty(text) && mToolTipComponent == null)
                return;
            if (mToolTipComponent == null)
                mToolTipComponent = new ToolTip();
            mToolTipComponent.SetToolTip(this, text);
        }

        private void ShowRowContextMenu(Row row, Point location)
        {
            GetContextMenuStripEventArgs e = new GetContextMenuStripEventArgs(row, ContextMenuStrip);
            GetContextMenuStrip?.Invoke(this, e);
            if (e.ContextMenuStrip != null && e.ContextMenuStrip != ContextMenuStrip)
                e.ContextMenuStrip.Show(this, location);
        }

        internal void ShowHeaderContextMenu(Column column, Point location)
        {
            mContextMenuColumn = column;
            ContextMenuStrip menu = HeaderContextMenu;
            if (menu == null)
                return;
            if (SortAscendingMenuItem != null)
                SortAscendingMenuItem.Enabled = column.Sortable;
            if (SortDescendingMenuItem != null)
                SortDescendingMenuItem.Enabled = column.Sortable;
            if (AutoFitMenuItem != null)
                AutoFitMenuItem.Checked = AutoFitColumns;
            if (PinnedMenuItem != null)
                PinnedMenuItem.Checked = column.Pinned;
            if (ShowColumnsMenuItem != null)
                ShowColumnsMenuItem.Visible = AllowUserShowHideColumns;
            UpdateShowColumnsMenuItems();
            menu.Show(this, location);
        }

        protected override void WndProc(ref Message m)
        {
            // The header shows its own menu; the control's menu is for the rows.
            if (m.Msg == WM_CONTEXTMENU && ShowColumnHeaders && PointToClient(MousePosition).Y < DisplayTop)
                return;
            base.WndProc(ref m);
        }

        private Row RowAt(Point location)
        {
            Widget widget = GetWidgetAt(location);
            return (widget as CellWidget)?.Row ?? (widget as RowWidget)?.Row;
        }

        private void OnRowDragOver(DragEventArgs e)
        {
            Row row = RowAt(PointToClient(new Point(e.X, e.Y)));
            if (row == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            GetAllowedRowDropLocationsEventArgs allowed = new GetAllowedRowDropLocationsEventArgs(row, e.Data);
            GetAllowedRowDropLocations?.Invoke(this, allowed);
            GetRowDropEffectEventArgs effect = new GetRowDropEffectEventArgs(row, e.Data, allowed.AllowedDropLocations);
            if (allowed.AllowedDropLocations != RowDropLocation.None)
                GetRowDropEffect?.Invoke(this, effect);
            e.Effect = effect.DropEffect;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            Row row = RowAt(PointToClient(new Point(e.X, e.Y)));
            if (row != null && e.Effect != DragDropEffects.None)
                RowDrop?.Invoke(this, new RowDropEventArgs(row, e.Data, RowDropLocation.OnRow, e.Effect));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || rootRow == null)
                return;
            keyboardNavigationInUse = true;
            Row focus = FocusRow;
            int index = focus != null && IsShown(focus) ? focus.RowIndex : FirstRowIndex - 1;
            switch (e.KeyCode)
            {
                case Keys.Up: MoveFocus(index - 1, e); break;
                case Keys.Down: MoveFocus(index + 1, e); break;
                case Keys.PageUp: MoveFocus(index - Math.Max(1, NumVisibleRows - 1), e); break;
                case Keys.PageDown: MoveFocus(index + Math.Max(1, NumVisibleRows - 1), e); break;
                case Keys.Home: MoveFocus(FirstRowIndex, e); break;
                case Keys.End: MoveFocus(LastRowIndex, e); break;
                case Keys.Left:
                    if (focus == null)
                        return;
                    if (focus.Expanded && focus != rootRow)
                        focus.Expanded = false;
                    else if (focus.ParentRow != null && (focus.ParentRow != rootRow || mShowRoot))
                        MoveFocus(focus.ParentRow.RowIndex, e);
                    break;
                case Keys.Right:
                    if (focus == null)
                        return;
                    if (!focus.Expanded)
                        focus.Expanded = true;
                    else if (focus.NumChildren > 0)
                        MoveFocus(focus.RowIndex + 1, e);
                    break;
                case Keys.A:
                    if (e.Control && AllowMultiSelect && AllowSelectionChange(null, null, SelectionChange.SelectAll))
                        SelectAllRows();
                    break;
                case Keys.F2:
                    EditCurrentCellInFocusRow();
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        private void MoveFocus(int index, KeyEventArgs e)
        {
            index = Math.Max(FirstRowIndex, Math.Min(LastRowIndex, index));
            Row row = GetRow(index);
            if (row == null)
                return;
            if (e.Shift && AllowMultiSelect)
                DragSelectRow(row);
            else if (!e.Control && AllowSelectionChange(row, row, SelectionChange.Select))
            {
                mSelectedRows.Set(new[] { row });
                anchorRowField = row;
            }
            SetFocusRow(row, true);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        #endregion

        #region Appearance

        /// <summary>Sets the default styles; every template draws with the system colours.</summary>
        protected virtual void InitializeStyles()
        {
            defaultStyle = new Style { BackColor = SystemColors.Window, ForeColor = SystemColors.WindowText, HorzAlignment = StringAlignment.Near };
            headerStyle = new Style(defaultStyle) { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText };
            headerHotStyle = new Style(headerStyle) { BackColor = SystemColors.ControlLight };
            headerPressedStyle = new Style(headerStyle) { BackColor = SystemColors.ControlDark };
            headerDropStyle = new Style(headerStyle);
            headerPrintStyle = new Style(headerStyle);
            rowStyle = new Style(defaultStyle);
            rowEvenStyle = new Style(rowStyle);
            rowOddStyle = new Style(rowStyle);
            rowSelectedStyle = new Style(rowStyle) { BackColor = SystemColors.Highlight, ForeColor = SystemColors.HighlightText };
            rowSelectedUnfocusedStyle = new Style(rowStyle) { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText };
            rowPrintStyle = new Style(rowStyle);
            rowPrintEvenStyle = new Style(rowPrintStyle);
            rowPrintOddStyle = new Style(rowPrintStyle);
            foreach (Column column in Columns)
                column.Attach(this);
            ClearCachedRowData();
        }

        private void CreateDefaultImages()
        {
            defaultExpandImage = ButtonImage(true);
            defaultCollapseImage = ButtonImage(false);
            defaultSortAscendingImage = ArrowImage(true);
            defaultSortDescendingImage = ArrowImage(false);
            defaultFocusImage = ArrowImage(null);
            defaultErrorImage = ErrorGlyph();
        }

        private static Bitmap ButtonImage(bool plus)
        {
            Bitmap bitmap = new Bitmap(9, 9);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(SystemColors.Window);
                g.DrawRectangle(SystemPens.ControlDark, 0, 0, 8, 8);
                g.DrawLine(SystemPens.ControlText, 2, 4, 6, 4);
                if (plus)
                    g.DrawLine(SystemPens.ControlText, 4, 2, 4, 6);
            }
            return bitmap;
        }

        /// <summary>A small triangle: up (true), down (false) or right (null).</summary>
        private static Bitmap ArrowImage(bool? up)
        {
            Bitmap bitmap = new Bitmap(9, 9);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Point[] points = up == true ? new[] { new Point(0, 6), new Point(8, 6), new Point(4, 2) }
                    : up == false ? new[] { new Point(0, 2), new Point(8, 2), new Point(4, 6) }
                    : new[] { new Point(2, 0), new Point(2, 8), new Point(6, 4) };
                g.FillPolygon(SystemBrushes.ControlDark, points);
            }
            return bitmap;
        }

        private static Bitmap ErrorGlyph()
        {
            Bitmap bitmap = new Bitmap(12, 12);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.FillEllipse(Brushes.Red, 0, 0, 11, 11);
                g.DrawLine(Pens.White, 5, 2, 5, 7);
                g.DrawLine(Pens.White, 5, 9, 5, 9);
            }
            return bitmap;
        }

        protected virtual AccessibleObject CreateHeaderAccessibilityInstance()
        {
            return new ControlAccessibleObject(this);
        }

        protected void AccessibilityNotifyClientsFocus()
        {
            AccessibilityNotifyClients(AccessibleEvents.Focus, -1);
        }

        protected virtual void DisplayErrorMessage(string message)
        {
            MessageBox.Show(this, message);
        }

        #endregion
    }
}
