/*
 * Handles the tree's vertical and horizontal scrolling, the column header context menu,
 * drag-select auto-scrolling and two-phase initialization. UpdateWidgets splits the columns
 * between the pinned and scrollable panels, refills the visible-row cache and has both panels
 * rebuild their widgets. UpdateScrollBars works out the bars from the row and column extents, and
 * the scroll and wheel handlers move TopRowIndex or BottomRowIndex. The header menu is built with
 * each item's Tag set to a lookup name, and HookHeaderContextMenuItems later finds items by that
 * Tag and wires their click handlers. EndInit rehooks a menu assigned during initialization.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Charting;

namespace Infralution.Controls.VirtualTree
{
    public partial class VirtualTree
    {
        /// <summary>
        /// Recomputes InContext for every column. Context-sensitive columns ask ColumnInContext,
        /// and all others are always in context. AddColumnMenuItem reads InContext to decide
        /// whether a column appears in the Show Columns list.
        /// </summary>
        protected virtual void UpdateColumnsContext()
        {
            foreach (Column column in Columns)
            {
                if (column.ContextSensitive)
                {
                    column.InContext = ColumnInContext(column);
                }
                else
                {
                    column.InContext = true;
                }
            }
        }

        private void RefreshVisibleRows()
        {
            // The cache is emptied even when there is no root row, so GetVisibleRow never returns
            // rows from an earlier data source.
            visibleRowsCache.Clear();
            if (rootRow != null)
            {
                int startIndex = TopRowIndex;
                // The end of the range is capped at the last row. For example, TopRowIndex 10,
                // MaxVisibleRows 20 and LastRowIndex 25 give the range 10 to 25 rather than 10 to
                // 30.
                int endIndex = Math.Min(startIndex + MaxVisibleRows, LastRowIndex);
                GetRows(startIndex, endIndex, visibleRowsCache);
            }
        }

        /// <summary>
        /// The index is a position in visibleRowsCache, which RefreshVisibleRows fills starting at
        /// the top row, so it is not an absolute row index.
        /// </summary>
        protected internal Row GetVisibleRow(int index)
        {
            return (Row)visibleRowsCache[index];
        }

        protected virtual RowData CreateRowData()
        {
            return new RowData(this);
        }

        /// <summary>
        /// Row data is built lazily: the first request creates a RowData, lets OnGetRowData fill
        /// it, and caches it by row. Later calls return the same object until the cache is cleared,
        /// as UpdateWidgets does.
        /// </summary>
        protected internal virtual RowData GetDataForRow(Row row)
        {
            RowData data = (RowData)rowDataCache[row];
            if (data == null)
            {
                data = CreateRowData();
                OnGetRowData(row, data);
                rowDataCache[row] = data;
            }
            return data;
        }

        protected internal virtual void UpdateWidgets()
        {
            // Cached row data is dropped first, so the panels request fresh data through
            // GetDataForRow as they rebuild.
            ClearCachedRowData();
            PinnedPanel.Columns = Columns.GetVisiblePinnedColumns();
            ScrollablePanel.Columns = Columns.GetVisibleScrollableColumns();
            // Visible rows must be refreshed after the column split and before the panels rebuild
            // their widgets, because the panels build widgets for those rows.
            RefreshVisibleRows();
            PinnedPanel.ShowRowHeaders = ShowRowHeaders;
            PinnedPanel.UpdateWidgets();
            ScrollablePanel.UpdateWidgets();
        }

        /// <summary>
        /// Clears every reference the tree holds to a row being disposed: selection, top row, focus
        /// row, anchor row and an edit in progress. Nothing is done once the tree itself is
        /// disposed.
        /// </summary>
        protected internal virtual void RowDisposed(Row row)
        {
            if (IsDisposed)
                return;

            SelectedRows.Remove(row);
            if (row == cachedTopRow)
            {
                TopRow = null;
            }
            if (row == lastFocusRow)
            {
                FocusRow = null;
            }
            if (row == anchorRowField)
            {
                AnchorRow = null;
            }
            if (row == EditRow)
            {
                AbandonEdit();
            }
        }

        protected void ReindexRows()
        {
            if (rootRow != null)
            {
                // Renumbering starts at zero from the root's children.
                rootRow.ReindexChildren(0);
            }
        }

        /// <summary>
        /// Builds a readable path from the items in path and shows it with the error text. Items
        /// are joined by a formatted message. Because count is compared before it is incremented,
        /// the test first passes on the seventh item, so at most seven items are shown before the
        /// suffix message is appended.
        /// </summary>
        protected virtual void HandleParentingError(string error, IList path)
        {
            string pathText = null;
            int count = 0;
            foreach (object item in path)
            {
                if (pathText == null)
                {
                    pathText = item.ToString();
                }
                else
                {
                    pathText = string.Format(StringTable.GetMessage(242), pathText, item.ToString());
                }
                if (count++ > 5)
                {
                    pathText += StringTable.GetMessage(13572);
                    break;
                }
            }
            DisplayErrorMessage(string.Format(GridResources.ParentingErrorMsg, error, pathText));
        }

        /// <summary>
        /// Sets the bar's range to the first and last row indexes and keeps its value inside that
        /// range. Returns true only when the bar's visibility changed, so UpdateScrollBars can redo
        /// work that depends on the display width.
        /// </summary>
        private bool UpdateVerticalScrollBar()
        {
            bool showScroll = false;
            int topIndex = TopRowIndex;
            VertScrollBar.Minimum = FirstRowIndex;
            VertScrollBar.Maximum = LastRowIndex;
            // The top index is clamped here because assigning an out-of-range Value to a ScrollBar
            // throws.
            if (topIndex > VertScrollBar.Maximum)
            {
                topIndex = VertScrollBar.Maximum;
            }
            if (topIndex < VertScrollBar.Minimum)
            {
                topIndex = VertScrollBar.Minimum;
            }
            VertScrollBar.Value = topIndex;
            // The bar is shown only when a large-change step is set and rows lie above the top or
            // below the bottom of the view. Otherwise LargeChange is set to the whole range so the
            // thumb fills the track.
            if (verticalLargeChange > 0 &&
                (TopRowIndex > VertScrollBar.Minimum || BottomRowIndex < VertScrollBar.Maximum))
            {
                VertScrollBar.LargeChange = verticalLargeChange;
                showScroll = true;
            }
            else
            {
                VertScrollBar.LargeChange = VertScrollBar.Maximum;
            }
            bool changed = showScroll != ShowVertScroll;
            ShowVertScroll = showScroll;
            return changed;
        }

        /// <summary>
        /// Shows the bar only when the scrollable columns are wider than the display area. The
        /// display width is floored at 1 so a collapsed control still gives a positive LargeChange.
        /// </summary>
        private bool UpdateHorizontalScrollBar()
        {
            int displayWidth = Math.Max(ScrollableDisplayWidth, 1);
            int totalWidth = ScrollablePanel.TotalColumnWidth;
            bool showScroll = totalWidth > displayWidth;
            if (showScroll)
            {
                HorzScrollBar.LargeChange = displayWidth;
                HorzScrollBar.Maximum = totalWidth;
                // Keeps the offset from scrolling past the last column. For example, total 800 and
                // display 500 give a maximum offset of 300, so a value of 350 becomes 300.
                int maxOffset = totalWidth - displayWidth;
                if (HorzScrollBar.Value > maxOffset)
                {
                    horzScrollOffsetField = maxOffset;
                }
            }
            else
            {
                // When the columns fit, the view snaps back to the left edge.
                HorzScrollBar.Value = 0;
                horzScrollOffsetField = 0;
            }
            bool changed = showScroll != ShowHorzScroll;
            ShowHorzScroll = showScroll;
            return changed;
        }

        /// <summary>
        /// With no root row the vertical bar is hidden and only the horizontal bar is computed.
        /// Otherwise the vertical bar is set first, with auto-fit columns recomputed if its
        /// visibility changed. If the horizontal bar's visibility then changes, the visible row
        /// count is updated and the vertical bar is checked again, because each bar's visibility
        /// can change the space left to the other.
        /// </summary>
        protected virtual void UpdateScrollBars()
        {
            if (rootRow == null)
            {
                VertScrollBarPanel.Visible = false;
                UpdateHorizontalScrollBar();
                return;
            }
            if (UpdateVerticalScrollBar())
            {
                if (AutoFitColumns)
                {
                    AutoFitColumnWidths();
                }
            }
            if (UpdateHorizontalScrollBar())
            {
                UpdateNumVisibleRows();
                if (UpdateVerticalScrollBar())
                {
                    if (AutoFitColumns)
                    {
                        AutoFitColumnWidths();
                    }
                    UpdateHorizontalScrollBar();
                }
            }
        }

        /// <summary>
        /// Pulls the view back when rows were removed or the view grew. A top index past the last
        /// row jumps to the bottom row. When the last row is already shown and the free space below
        /// it is larger than the row above the top, the view scrolls up by one row.
        /// </summary>
        protected virtual void AutoAdjustTopRow()
        {
            if (TopRowIndex <= FirstRowIndex)
                return;

            if (TopRowIndex > LastRowIndex)
            {
                TopRow = BottomRow;
                OnLayout(new LayoutEventArgs(this, null));
                return;
            }
            if (BottomRowIndex == LastRowIndex)
            {
                RowWidget bottomWidget = ScrollablePanel.GetRowWidget(BottomRow);
                if (bottomWidget != null)
                {
                    int displayBottom = DisplayTop + DisplayHeight;
                    // Free space is measured from the bottom row widget's lower edge to the bottom
                    // of the display area.
                    int freeSpace = displayBottom - bottomWidget.Bounds.Bottom;
                    if (freeSpace > MinRowHeight)
                    {
                        Row previousRow = GetRow(TopRowIndex - 1);
                        // A user-set height wins. A zero height means none is set, so the row's
                        // data height is used, refitted first when AutoFitHeight is on. For
                        // example, 40 pixels free and a previous row 20 high lets that row scroll
                        // into view.
                        int rowHeight = GetUserRowHeight(previousRow);
                        if (rowHeight == 0)
                        {
                            RowData data = GetDataForRow(previousRow);
                            if (data.AutoFitHeight)
                            {
                                data.Height = GetOptimalRowHeight(previousRow);
                            }
                            rowHeight = data.Height;
                        }
                        if (freeSpace > rowHeight)
                        {
                            TopRow = previousRow;
                            OnLayout(new LayoutEventArgs(this, null));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Button, page and home/end scrolls move the top row and repaint at once. Thumb dragging
        /// does so only when trackThumbScroll is set. EndScroll applies the final position, which
        /// catches up a thumb drag that was not tracked.
        /// </summary>
        protected virtual void OnVerticalScroll(object sender, ScrollEventArgs e)
        {
            Focus();
            switch (e.Type)
            {
                case ScrollEventType.SmallDecrement:
                case ScrollEventType.SmallIncrement:
                case ScrollEventType.LargeDecrement:
                case ScrollEventType.LargeIncrement:
                case ScrollEventType.First:
                case ScrollEventType.Last:
                    TopRowIndex = e.NewValue;
                    Update();
                    break;
                case ScrollEventType.ThumbTrack:
                    if (trackThumbScroll)
                    {
                        TopRowIndex = e.NewValue;
                        Update();
                    }
                    break;
                case ScrollEventType.EndScroll:
                    if (TopRowIndex != e.NewValue)
                    {
                        TopRowIndex = e.NewValue;
                    }
                    break;
            }
        }

        protected virtual void OnHorizontalScroll(object sender, ScrollEventArgs e)
        {
            Focus();
            // The offset field is written directly, and the widgets are then laid out again and
            // repainted at the new position.
            horzScrollOffsetField = e.NewValue;
            LayoutWidgets();
            Refresh();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // A positive delta scrolls up by WheelDelta rows. Otherwise the bottom row moves down
            // and is capped at the last row. For example, bottom 95, WheelDelta 3 and last 96 give
            // 96.
            if (e.Delta > 0)
            {
                TopRowIndex = TopRowIndex - WheelDelta;
            }
            else
            {
                int bottomIndex = BottomRowIndex + WheelDelta;
                if (bottomIndex > LastRowIndex)
                {
                    bottomIndex = LastRowIndex;
                }
                BottomRowIndex = bottomIndex;
            }
            Update();
        }

        /// <summary>
        /// Adds a component to the designer container under a unique name by appending an
        /// increasing number. If "menu" is taken the name becomes "menu1", then "menu2", and so on.
        /// </summary>
        protected void AddToContainer(Component component, string name)
        {
            string uniqueName = name;
            int suffix = 1;
            while (Container.Components[uniqueName] != null)
            {
                uniqueName = name + (suffix++).ToString();
            }
            Container.Add(component, uniqueName);
        }

        private ToolStripMenuItem CreateHeaderMenuItem(ContextMenuStrip menu, string name, string text, Image image, bool addToContainer)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, image);
            // The Tag holds the item's lookup name, which FindHeaderMenuItem compares against.
            item.Tag = name;
            menu.Items.Add(item);
            if (addToContainer)
            {
                AddToContainer(item, name);
            }
            return item;
        }

        private void AddHeaderSeparator(ContextMenuStrip menu, string name, bool addToContainer)
        {
            ToolStripItem separator = new ToolStripSeparator();
            menu.Items.Add(separator);
            if (addToContainer)
            {
                AddToContainer(separator, name);
            }
        }

        /// <summary>
        /// Builds the default header menu: sort ascending and descending, best fit, best fit all,
        /// auto fit, an optional pinned toggle, Show Columns and Customize. The names passed here
        /// are the keys HookHeaderContextMenuItems later looks up, so each must match. With
        /// addToContainer set, the menu and its items are also registered with the designer
        /// container.
        /// </summary>
        public virtual ContextMenuStrip CreateHeaderContextMenu(bool addToContainer)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            if (addToContainer)
            {
                AddToContainer(menu, StringTable.GetMessage(14068));
            }
            CreateHeaderMenuItem(menu, StringTable.GetMessage(14103), GridResources.SortAscendingMenuText, GridResources.SortAscendingMenuImage, addToContainer);
            CreateHeaderMenuItem(menu, StringTable.GetMessage(14146), GridResources.SortDescendingMenuText, GridResources.SortDescendingMenuImage, addToContainer);
            AddHeaderSeparator(menu, StringTable.GetMessage(14191), addToContainer);
            CreateHeaderMenuItem(menu, StringTable.GetMessage(14228), GridResources.BestFitMenuText, GridResources.BestFitMenuImage, addToContainer);
            CreateHeaderMenuItem(menu, StringTable.GetMessage(14259), GridResources.BestFitAllMenuText, GridResources.BestFitAllMenuImage, addToContainer);
            CreateHeaderMenuItem(menu, StringTable.GetMessage(14296), GridResources.AutoFitMenuText, GridResources.AutoFitMenuImage, addToContainer);
            AddHeaderSeparator(menu, StringTable.GetMessage(14327), addToContainer);
            // The pinned item and its separator are added only when users may pin columns. If they
            // are absent, PinnedMenuItem becomes null when the items are hooked.
            if (AllowUserPinnedColumns)
            {
                CreateHeaderMenuItem(menu, StringTable.GetMessage(14364), GridResources.PinnedMenuText, GridResources.PinnedMenuImage, addToContainer);
                AddHeaderSeparator(menu, StringTable.GetMessage(14393), addToContainer);
            }
            CreateHeaderMenuItem(menu, StringTable.GetMessage(14430), GridResources.ShowColumnsText, null, addToContainer);
            CreateHeaderMenuItem(menu, StringTable.GetMessage(14469), GridResources.CustomizeColumnsMenuText, GridResources.CustomizeColumnsMenuImage, addToContainer);
            return menu;
        }

        /// <summary>
        /// Searches only the top-level items of HeaderContextMenu and returns the first menu item
        /// whose Tag equals name, or null. A removed or renamed item simply leaves its handler
        /// unhooked.
        /// </summary>
        protected virtual ToolStripMenuItem FindHeaderMenuItem(string name)
        {
            foreach (ToolStripItem item in HeaderContextMenu.Items)
            {
                if (item.Tag as string == name && item is ToolStripMenuItem)
                {
                    return item as ToolStripMenuItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Binds each known menu item to its handler. For each item the handler is detached from
        /// the previously found item before the lookup, so calling this again after the menu
        /// changes never subscribes twice.
        /// </summary>
        protected virtual void HookHeaderContextMenuItems()
        {
            if (SortAscendingMenuItem != null)
            {
                SortAscendingMenuItem.Click -= OnSortAscendingMenuClicked;
            }
            SortAscendingMenuItem = FindHeaderMenuItem(StringTable.GetMessage(14103));
            if (SortAscendingMenuItem != null)
            {
                SortAscendingMenuItem.Click += OnSortAscendingMenuClicked;
            }

            if (SortDescendingMenuItem != null)
            {
                SortDescendingMenuItem.Click -= OnSortDescendingMenuClicked;
            }
            SortDescendingMenuItem = FindHeaderMenuItem(StringTable.GetMessage(14146));
            if (SortDescendingMenuItem != null)
            {
                SortDescendingMenuItem.Click += OnSortDescendingMenuClicked;
            }

            if (BestFitMenuItem != null)
            {
                BestFitMenuItem.Click -= OnBestFitMenuClicked;
            }
            BestFitMenuItem = FindHeaderMenuItem(StringTable.GetMessage(14228));
            if (BestFitMenuItem != null)
            {
                BestFitMenuItem.Click += OnBestFitMenuClicked;
            }

            if (BestFitAllMenuItem != null)
            {
                BestFitAllMenuItem.Click -= OnBestFitAllMenuClicked;
            }
            BestFitAllMenuItem = FindHeaderMenuItem(StringTable.GetMessage(14259));
            if (BestFitAllMenuItem != null)
            {
                BestFitAllMenuItem.Click += OnBestFitAllMenuClicked;
            }

            if (AutoFitMenuItem != null)
            {
                AutoFitMenuItem.Click -= OnAutoFitMenuClicked;
            }
            AutoFitMenuItem = FindHeaderMenuItem(StringTable.GetMessage(14296));
            if (AutoFitMenuItem != null)
            {
                AutoFitMenuItem.Click += OnAutoFitMenuClicked;
            }

            if (PinnedMenuItem != null)
            {
                PinnedMenuItem.Click -= OnPinnedMenuClicked;
            }
            PinnedMenuItem = FindHeaderMenuItem(StringTable.GetMessage(14364));
            if (PinnedMenuItem != null)
            {
                PinnedMenuItem.Click += OnPinnedMenuClicked;
            }

            if (ShowColumnsMenuItem != null)
            {
                ShowColumnsMenuItem.DropDownItemClicked -= OnShowColumnsDropDownClicked;
                ShowColumnsMenuItem.DropDown.Closing -= OnShowColumnsDropDownClosing;
            }
            ShowColumnsMenuItem = FindHeaderMenuItem(StringTable.GetMessage(14430));
            if (ShowColumnsMenuItem != null)
            {
                ShowColumnsMenuItem.DropDownItemClicked += OnShowColumnsDropDownClicked;
                ShowColumnsMenuItem.DropDown.Closing += OnShowColumnsDropDownClosing;
                // A blank entry gives the item a drop-down so it shows as a submenu.
                // UpdateShowColumnsMenuItems clears and refills the list with the real columns.
                ShowColumnsMenuItem.DropDownItems.Add("");
            }

            if (CustomizeMenuItem != null)
            {
                CustomizeMenuItem.Click -= OnCustomizeMenuClicked;
            }
            CustomizeMenuItem = FindHeaderMenuItem(StringTable.GetMessage(14469));
            if (CustomizeMenuItem != null)
            {
                CustomizeMenuItem.Click += OnCustomizeMenuClicked;
            }
        }

        protected virtual void OnShowColumnsDropDownClosing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Keeps the Show Columns list open after a click, so several columns can be toggled in
            // one visit.
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                e.Cancel = true;
            }
        }

        protected virtual void OnShowColumnsDropDownClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Each column entry's Tag is the Column itself, set in AddColumnMenuItem, and a click
            // flips its Active state.
            Column column = e.ClickedItem.Tag as Column;
            column.Active = !column.Active;
        }

        protected virtual void AddColumnMenuItem(Column column, ToolStripItemCollection items)
        {
            // Only columns that are in context, are not prefix columns and are hidable are
            // offered. The check mark starts at Visible, and CheckOnClick flips it in step with
            // the Active toggle.
            if (column.InContext && !column.PrefixColumn && column.Hidable)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Tag = column;
                item.Checked = column.Visible;
                item.CheckOnClick = true;
                // Columns without a caption are labelled with their tooltip.
                if (string.IsNullOrEmpty(column.Caption))
                {
                    item.Text = column.ToolTip;
                }
                else
                {
                    item.Text = column.Caption;
                }
                ShowColumnsMenuItem.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Rebuilds the Show Columns list with pinned columns first and then scrollable ones, each
        /// group in column order. Layout is suspended during the rebuild and resumed in the finally
        /// block, even if adding an item throws.
        /// </summary>
        protected virtual void UpdateShowColumnsMenuItems()
        {
            if (ShowColumnsMenuItem == null)
                return;

            ShowColumnsMenuItem.DropDown.SuspendLayout();
            try
            {
                ToolStripItemCollection items = ShowColumnsMenuItem.DropDownItems;
                items.Clear();
                foreach (Column column in Columns)
                {
                    if (column.Pinned)
                    {
                        AddColumnMenuItem(column, items);
                    }
                }
                foreach (Column column in Columns)
                {
                    if (!column.Pinned)
                    {
                        AddColumnMenuItem(column, items);
                    }
                }
            }
            finally
            {
                ShowColumnsMenuItem.DropDown.ResumeLayout();
            }
        }

        public virtual void OnSortAscendingMenuClicked(object sender, EventArgs e)
        {
            if (ContextMenuColumn != null)
            {
                // Layout is suspended so that setting the sort column and its direction causes a
                // single layout, forced by PerformLayout after ResumeLayout(false).
                SuspendLayout();
                try
                {
                    SortColumn = ContextMenuColumn;
                    SortColumn.SortDirection = ListSortDirection.Ascending;
                }
                finally
                {
                    ResumeLayout(false);
                    PerformLayout();
                }
            }
        }

        protected virtual void OnSortDescendingMenuClicked(object sender, EventArgs e)
        {
            if (ContextMenuColumn != null)
            {
                // Same single-layout pattern as the ascending handler, with a descending
                // direction.
                SuspendLayout();
                try
                {
                    SortColumn = ContextMenuColumn;
                    SortColumn.SortDirection = ListSortDirection.Descending;
                }
                finally
                {
                    ResumeLayout(false);
                    PerformLayout();
                }
            }
        }

        protected virtual void OnBestFitMenuClicked(object sender, EventArgs e)
        {
            // Sizes only the column the menu was opened on.
            SetBestFitWidth(ContextMenuColumn);
        }

        protected virtual void OnBestFitAllMenuClicked(object sender, EventArgs e)
        {
            SetBestFitWidthAllColumns();
        }

        protected virtual void OnAutoFitMenuClicked(object sender, EventArgs e)
        {
            // Toggles automatic fitting of column widths to the display.
            AutoFitColumns = !AutoFitColumns;
        }

        protected virtual void OnPinnedMenuClicked(object sender, EventArgs e)
        {
            // Moves the menu's column between the pinned and scrollable panels.
            ContextMenuColumn.Pinned = !ContextMenuColumn.Pinned;
        }

        protected virtual void OnCustomizeMenuClicked(object sender, EventArgs e)
        {
            ShowColumnCustomizeForm();
        }

        /// <summary>
        /// When resetMenuOnCultureChange is set, the cached header menu is discarded, because its
        /// text and images are read from GridResources only when it is built.
        /// </summary>
        protected virtual void OnApplicationUICultureChanged(CultureInfo newCulture)
        {
            if (resetMenuOnCultureChange)
            {
                headerContextMenuField = null;
            }
        }

        /// <summary>
        /// Auto-scrolls while drag-selecting beyond the rows. The distance is measured below the
        /// top of the horizontal scroll bar or above DisplayTop. The timer interval is
        /// DragSelectIntervalBase divided by that distance, at least 1 ms, so moving the pointer
        /// twice as far out halves the interval. Inside the display the timer is stopped.
        /// </summary>
        protected internal virtual void StartDragSelectTimer()
        {
            Point mousePoint = PointToClient(Control.MousePosition);
            int distance = 0;
            if (mousePoint.Y > HorzScrollBar.Top)
            {
                distance = mousePoint.Y - HorzScrollBar.Top;
            }
            else if (mousePoint.Y < DisplayTop)
            {
                distance = DisplayTop - mousePoint.Y;
            }

            if (distance > 0)
            {
                // The timer is created once and then reused until StopDragSelectTimer disposes it.
                if (dragSelectTimer == null)
                {
                    dragSelectTimer = new Timer();
                    dragSelectTimer.Tick += OnDragSelectTimerTick;
                }
                dragSelectTimer.Interval = Math.Max(1, DragSelectIntervalBase / distance);
                dragSelectTimer.Start();
                return;
            }
            StopDragSelectTimer();
        }

        protected internal virtual void StopDragSelectTimer()
        {
            if (dragSelectTimer != null)
            {
                // The timer is disposed rather than stopped, so the next StartDragSelectTimer
                // builds a new one.
                dragSelectTimer.Dispose();
                dragSelectTimer = null;
            }
        }

        /// <summary>
        /// Each tick scrolls one row toward the pointer and extends the drag selection to the row
        /// brought into view. When the pointer is back inside the display, or no row is found, the
        /// timer stops.
        /// </summary>
        protected virtual void OnDragSelectTimerTick(object sender, EventArgs e)
        {
            Point mousePoint = PointToClient(Control.MousePosition);
            Row row = null;
            if (mousePoint.Y > HorzScrollBar.Top)
            {
                BottomRowIndex++;
                row = GetRow(BottomRowIndex);
            }
            else if (mousePoint.Y < DisplayTop)
            {
                TopRowIndex--;
                row = cachedTopRow;
            }

            if (row == null)
            {
                StopDragSelectTimer();
                return;
            }
            DragSelectRow(row);
        }

        /// <summary>
        /// Scrolls ten pixels per call when the drag pointer is in the outer quarter of the
        /// scrollable width at either side. The direction is reversed for right-to-left layout. For
        /// example, width 600 and pinned columns 200 wide give a zone of 100, so X below 300
        /// scrolls one way and X above 500 the other.
        /// </summary>
        protected virtual void HorizontalDragScroll(Point mousePosition)
        {
            int pinnedWidth = PinnedPanel.TotalColumnWidth;
            int scrollableWidth = Width - pinnedWidth;
            int scrollZone = scrollableWidth / 4;
            int step = RightToLeft == RightToLeft.Yes ? -10 : 10;
            if (mousePosition.X < pinnedWidth + scrollZone)
            {
                HorzScrollOffset = HorzScrollOffset - step;
                return;
            }
            if (mousePosition.X > Width - scrollZone)
            {
                HorzScrollOffset = HorzScrollOffset + step;
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (ShowHorzScroll)
            {
                // DragEventArgs gives screen coordinates, so they are converted to client
                // coordinates first.
                HorizontalDragScroll(PointToClient(new Point(e.X, e.Y)));
            }
        }

        /// <summary>
        /// Suspends layout and marks the tree as initializing until EndInit.
        /// </summary>
        public void BeginInit()
        {
            SuspendLayout();
            isInitializing = true;
        }

        public void EndInit()
        {
            // The flag is cleared before binding, so the data source binds as a normal update. A
            // single layout then follows.
            isInitializing = false;
            BindDataSource();
            ResumeLayout(false);
            PerformLayout();
            // A header menu assigned while initializing has its items hooked now.
            if (headerContextMenuField != null)
            {
                HookHeaderContextMenuItems();
            }
        }

        /// <summary>
        /// Captures a row, an item and list-change arguments, so OnRowChildItemsChanged can later
        /// be invoked with no parameters through InvokeRowChildItemsChanged.
        /// </summary>
        private sealed class RowChildChangeContext
        {
            public VirtualTree owner;
            public Row row;
            public object item;
            public ListChangedEventArgs changeArgs;

            internal void InvokeRowChildItemsChanged()
            {
                owner.OnRowChildItemsChanged(row, item, changeArgs);
            }
        }

        /// <summary>
        /// Keyboard selection modes: move the selection, move only the anchor, or select a range,
        /// with a separate value for an extended range.
        /// </summary>
        protected enum KeyboardSelectionMode
        {
            MoveSelection = 0,
            MoveAnchor = 1,
            SelectRange = 2,
            ExtentSelectRange = 3,
        }
    }
}
