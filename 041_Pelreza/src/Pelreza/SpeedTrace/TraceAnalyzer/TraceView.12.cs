/*
 * Handles the trace view's context-menu and toolbar actions: turning the filter list into profile
 * filter entries, swapping paired columns, switching sorting on and off, and copying selected tree
 * rows to the clipboard. Copying comes in two forms. Plain copy builds tab-separated text, and
 * formatted copy builds colored cells through the HTML clipboard writer. Both ask the supplied
 * cell-data handler for each active, non-excluded column's value. Both switch to a caption/value
 * layout when exactly one row is selected. Long multi-row copies report progress, can be
 * cancelled, and always end by sending a completed progress event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using Pelreza.SpeedTrace.Communicator;
using Pelreza.Extern.Controls;
using Pelreza.SpeedTrace.Migration.Configuration;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class TraceView : WeifenLuo.WinFormsUI.Docking.DockContent, TraceViewer.ITraceView, TraceViewer.IContextMenuHandler
    {
        /// <summary>
        /// Walks the filters in ascending key order, because the cast makes the list a SortedList,
        /// and copies eight display and matching properties into a new ProfileFilterEntry. The
        /// result keeps that key order, and an empty filter list gives an empty result.
        /// </summary>
        private List<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry> ToProfileFilters(Pelreza.SpeedTrace.TraceProcessing.FilterList<Pelreza.SpeedTrace.TraceProcessing.FilterEntry> filters)
        {
            System.Collections.Generic.List<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry> result = new System.Collections.Generic.List<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry>();
            foreach (int key in ((System.Collections.Generic.SortedList<int, Pelreza.SpeedTrace.TraceProcessing.FilterEntry>)filters).Keys)
            {
                Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry profileEntry = new Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry();
                Pelreza.SpeedTrace.TraceProcessing.FilterEntry entry = ((System.Collections.Generic.SortedList<int, Pelreza.SpeedTrace.TraceProcessing.FilterEntry>)filters)[key];
                profileEntry.BackgroundColorDisplay = entry.BackgroundColorDisplay;
                profileEntry.ColorDisplay = entry.ColorDisplay;
                profileEntry.Excluded = entry.Excluded;
                profileEntry.Included = entry.Included;
                profileEntry.ModulePath = entry.ModulePath;
                profileEntry.Thread = entry.Thread;
                profileEntry.FunctionPattern = entry.FunctionPattern;
                profileEntry.ExpandAncestors = entry.ExpandAncestors;
                result.Add(profileEntry);
            }
            return (result);
        }
        /// <summary>
        /// Toggles each pair independently: percent with the second count column, and time with
        /// label. A pair with neither column active is left unchanged. A pair with both active goes
        /// through the first branch only, so percent turns off and count stays on.
        /// </summary>
        private void OnViewSwapClick(object sender, System.EventArgs e)
        {
            if (percentColumn.Active)
            {
                percentColumn.Active = false;
                countColumn2.Active = true;
            }
            else if (countColumn2.Active)
            {
                percentColumn.Active = true;
                countColumn2.Active = false;
            }
            if (timeColumn.Active)
            {
                timeColumn.Active = false;
                labelColumn.Active = true;
            }
            else if (labelColumn.Active)
            {
                timeColumn.Active = true;
                labelColumn.Active = false;
            }
        }
        /// <summary>
        /// Passes the opposite of the menu item's current check state, so each click flips sorting
        /// on or off.
        /// </summary>
        private void OnSortToggleClick(object sender, System.EventArgs e)
        {
            SetSortEnabled(!collapseMenuItem.Checked);
        }
        /// <summary>
        /// Disabling sorting first restores the default sort column and clears the tree's
        /// background image, then locks every listed column. Enabling only unlocks the columns and
        /// leaves the current sort column as it is.
        /// </summary>
        private void SetSortEnabled(bool enabled)
        {
            collapseMenuItem.Checked = enabled;
            if (!enabled)
            {
                ((Infralution.Controls.VirtualTree.VirtualTree)traceTree).SortColumn = defaultSortColumn;
                ((System.Windows.Forms.Control)traceTree).BackgroundImage = null;
            }
            SetColumnsSortable(enabled);
            collapseMenuItem.Checked = enabled;
        }
        private void SetColumnsSortable(bool sortable)
        {
            defaultSortColumn.Sortable = sortable;
            secondColumn.Sortable = sortable;
            countColumn.Sortable = sortable;
            percentColumn.Sortable = sortable;
            timeColumn.Sortable = sortable;
            countColumn2.Sortable = sortable;
            labelColumn.Sortable = sortable;
            callerColumn.Sortable = sortable;
            calleeColumn.Sortable = sortable;
            categoryColumn.Sortable = sortable;
            firstUnitColumn.Sortable = sortable;
            minColumn.Sortable = sortable;
            argumentsColumn.Sortable = sortable;
            averageColumn.Sortable = sortable;
            maxColumn.Sortable = sortable;
        }
        private void OnRefreshClick(object sender, System.EventArgs e)
        {
            filterEntries.Refresh();
        }
        private void OnCustomizeColumnsClick(object sender, System.EventArgs e)
        {
            ((Infralution.Controls.VirtualTree.VirtualTree)traceTree).ShowColumnCustomizeForm();
        }
        private void OnLoadSettingsClick(object sender, System.EventArgs e)
        {
            // Loads the saved UI settings from the main form's default configuration directory.
            bool loaded = LoadUiSettings(TraceViewer.MainForm.DefaultConfigDir);
        }
        private void OnViewClosing(object sender,
        System.EventArgs e)
        {
            // Forwards the event to the stored size-changed handler when one is set, then
            // reapplies the menu display style to the edit and zoom menus.
            sizeChangedHandler?.Invoke(sender, e);
            TraceViewer.MainForm.ApplyMenuDisplayStyle(editMenuItem);
            TraceViewer.MainForm.ApplyMenuDisplayStyle(zoomMenuItem);
        }

        private void OnCopyRowsClick(object sender, System.EventArgs e)
        {
            // The duration column is excluded from the cells. For trace nodes, the plain copy
            // appends the start time and duration itself at the end of each row.
            CopyRowsToClipboard<TraceViewer.TraceNode>(traceTree, new List<Column> { durationColumn }, expandCompleted, cancelCheck, OnGetCellData);
        }
        /// <summary>
        /// Shorthand that always checks the item type, so only rows whose item is T or a subclass
        /// of T are copied.
        /// </summary>
        internal static void CopyRowsToClipboard<T>(VirtualTree tree, List<Column> excludedColumns, TraceViewer.LoadProgressHandler progressHandler, TraceViewer.WasCanceledHandler wasCanceled, GetCellDataHandler getCellData) => CopyRowsToClipboard<T>(tree, excludedColumns, progressHandler, wasCanceled, getCellData, true);
        internal static void CopyRowsToClipboard<T>(VirtualTree tree, List<Column> excludedColumns, TraceViewer.LoadProgressHandler progressHandler, TraceViewer.WasCanceledHandler wasCanceled, GetCellDataHandler getCellData, bool checkItemType)
        {
            try
            {
                // With a single selection, the caption/value layout is used instead. Because the
                // return is inside the try, the finally block still sends the completed progress
                // event.
                if (tree.SelectedRows.Count == 1)
                {
                    CopySingleRowToClipboard<T>(tree.SelectedRow, excludedColumns, getCellData, checkItemType);
                    return;
                }
                StringBuilder text = new StringBuilder();
                // Header line of captions for active, non-excluded columns. Whether a tab follows
                // a caption depends on the column's index among all columns, not among the active
                // ones.
                for (int columnIndex = 0; columnIndex < tree.Columns.Count; columnIndex++)
                {
                    Column column = tree.Columns[columnIndex];
                    if (!column.Active || excludedColumns.Contains(column)) continue;
                    text.Append(column.Caption);
                    if (columnIndex < tree.Columns.Count - 1) text.Append('\t');
                }
                text.Append(Environment.NewLine);
                for (int rowIndex = 0; rowIndex < tree.SelectedRows.Count; rowIndex++)
                {
                    Row row = tree.SelectedRows[rowIndex];
                    // Rows without an item are skipped, and so are rows of another type when
                    // checkItemType is set. No text is written for a skipped row, and the newline
                    // is only appended after a row that is copied.
                    if (row.Item == null) continue;
                    if (checkItemType)
                    {
                        var itemType = row.Item.GetType();
                        if (itemType != typeof(T) && !itemType.IsSubclassOf(typeof(T))) continue;
                    }
                    for (int cellIndex = 0; cellIndex < tree.Columns.Count; cellIndex++)
                    {
                        var cellColumn = tree.Columns[cellIndex];
                        if (!cellColumn.Active || excludedColumns.Contains(cellColumn)) continue;
                        // A fresh CellData per cell with an empty error text. The multi-row path
                        // passes the tree as the handler's sender.
                        var cellData = new CellData(cellColumn) { Error = "" };
                        getCellData(tree, new GetCellDataEventArgs(row, cellColumn, cellData));
                        object value = cellData.Value;
                        if (value != null)
                        {
                            // Function names are indented by one space per tree level, so a
                            // level-3 node gets three leading spaces.
                            if (cellColumn.Caption == "Function")
                                value = new string(' ', row.Level) + (value != null ? value.ToString() : null);
                            text.Append(string.Format(cellData.Format, value));
                        }
                        // Trace nodes always get a tab after their last cell, so the start time
                        // and duration that follow form two extra tab-separated fields.
                        if (cellIndex < tree.Columns.Count - 1 || row.Item is TraceViewer.TraceNode)
                            text.Append('\t');
                    }
                    if (row.Item is TraceViewer.TraceNode node)
                    {
                        // The absolute start time is the node's recorded start plus the session
                        // clock's start offset. Both numbers use the same format string from the
                        // string table.
                        long startTime = node.Statistics.StartTime + TraceViewer.TraceSession2.Clock.StartOffset;
                        long duration = node.Statistics.Duration;
                        string times =
                            startTime.ToString(TraceViewer.StringTable.ReadString(1180)) +
                            "\t" +
                            duration.ToString(TraceViewer.StringTable.ReadString(1180));
                        text.Append(times);
                    }
                    if (rowIndex < tree.SelectedRows.Count - 1)
                        text.Append(Environment.NewLine);
                    var rowCount = tree.SelectedRows.Count;
                    // Progress is reported about a hundred times at most. With 250 rows the step
                    // is 2, so even indices report. With 10 or fewer rows nothing is reported or
                    // checked for cancellation.
                    var step = Math.Max(1, rowCount / 100);
                    if (rowIndex % step == 0 && rowCount > 10)
                    {
                        if (progressHandler != null)
                        {
                            var progress = new TraceViewer.ProgressEventArgs { Progress = (double)rowIndex / rowCount, Message = string.Format("Clipboard add element {0} from {1}", rowIndex, rowCount) };
                            progressHandler(tree, progress);
                        }
                        if (wasCanceled != null)
                        {
                            bool canceled = wasCanceled(tree);
                            if (canceled)
                            {
                                // Cancelling stops adding rows, but the text built so far is still
                                // put on the clipboard below.
                                break;
                            }
                        }
                    }
                }
                if (text.Length > 0)
                    Clipboard.SetText(text.ToString());
            }
            catch (Exception ex)
            {
                // Any failure, clipboard errors included, is logged rather than thrown to the menu
                // handler.
                TraceViewer.MainForm.LogException(ex);
            }
            finally
            {
                progressHandler?.Invoke(tree, TraceViewer.ProgressEventArgs.Completed);
            }
        }
        /// <summary>
        /// Shorthand that always checks the item type before copying the single row.
        /// </summary>
        internal static void CopySingleRowToClipboard<T>(Row row, System.Collections.Generic.List<Infralution.Controls.VirtualTree.Column> excludedColumns, Infralution.Controls.VirtualTree.GetCellDataHandler getCellData) => CopySingleRowToClipboard<T>(row, excludedColumns, getCellData, true);

        /// <summary>
        /// Writes one line per active, non-excluded column in the form caption, tab, formatted
        /// value. The progress and cancel handlers are not used here. The row's item is passed as
        /// sender context through the row itself.
        /// </summary>
        internal static void CopySingleRowToClipboard<T>(Row row, System.Collections.Generic.List<Infralution.Controls.VirtualTree.Column> excludedColumns, Infralution.Controls.VirtualTree.GetCellDataHandler getCellData, bool checkItemType)
        {
            StringBuilder text = new System.Text.StringBuilder();
            Infralution.Controls.VirtualTree.VirtualTree tree = row.Tree;
            // A row without an item, or one of another type when checkItemType is set, leaves the
            // clipboard untouched.
            if (row.Item == null) return;
            if (checkItemType)
            {
                var type = row.Item.GetType();
                if (type != typeof(T) && !type.IsSubclassOf(typeof(T))) return;
            }
            for (int columnIndex = 0; columnIndex < tree.Columns.Count; columnIndex++)
            {
                Infralution.Controls.VirtualTree.Column column = tree.Columns[columnIndex];
                if (!column.Active || excludedColumns.Contains(column)) continue;
                Infralution.Controls.VirtualTree.CellData cellData = new Infralution.Controls.VirtualTree.CellData(column) { Error = "" };
                getCellData(row, new Infralution.Controls.VirtualTree.GetCellDataEventArgs(row, column, cellData));
                if (cellData.Value != null)
                {
                    text.Append(column.Caption);
                    text.Append("\t");
                    text.AppendFormat(cellData.Format, cellData.Value);
                }
                // A newline follows every column but the last by index, even when the column had
                // no value. Columns with a null value therefore still add a line break.
                if (columnIndex < tree.Columns.Count - 1)
                    text.Append(Environment.NewLine);
            }
            if (text.Length > 0)
                Clipboard.SetText(text.ToString());
        }
        private void OnCopyFormattedClick(object sender, System.EventArgs e)
        {
            // Same column exclusion as the plain copy, but this produces formatted cells via the
            // HTML clipboard writer.
            CopyRowsFormatted<TraceViewer.TraceNode>(traceTree, new List<Column> { durationColumn }, expandCompleted, cancelCheck, OnGetCellData);
        }
        internal static void CopyRowsFormatted<T>(VirtualTree tree, List<Column> excludedColumns, TraceViewer.LoadProgressHandler progressHandler, TraceViewer.WasCanceledHandler wasCanceled, GetCellDataHandler getCellData)
        {
            try
            {
                // The writer is created with the program's input file before the selection count
                // is checked.
                TraceViewer.HtmlClipboardWriter writer = new TraceViewer.HtmlClipboardWriter(TraceViewer.Program.InputFile);
                if (tree.SelectedRows.Count == 1)
                {
                    // The single-row path builds its output with its own writer. Since the return
                    // is inside the try, the completed progress event is still sent.
                    CopySingleRowFormatted<T>(tree.SelectedRow, excludedColumns, getCellData);
                    return;
                }
                // The header row is wrapped in an AppendHeaderRow/AppendFooterRow pair, the same
                // pair used around every data row.
                writer.AppendHeaderRow();
                for (int columnIndex = 0; columnIndex < tree.Columns.Count; columnIndex++)
                {
                    Column column = tree.Columns[columnIndex];
                    if (!column.Active || excludedColumns.Contains(column)) continue;
                    writer.AppendCell(column.Caption);
                }
                writer.AppendFooterRow();
                for (int rowIndex = 0; rowIndex < tree.SelectedRows.Count; rowIndex++)
                {
                    Row row = tree.SelectedRows[rowIndex];
                    if (row.Item == null) continue;
                    var itemType = row.Item.GetType();
                    // Unlike the plain copy, this path always filters rows by type T, with no
                    // option to turn the check off.
                    if (itemType != typeof(T) && !itemType.IsSubclassOf(typeof(T))) continue;

                    writer.AppendHeaderRow();
                    for (int cellIndex = 0; cellIndex < tree.Columns.Count; cellIndex++)
                    {
                        Column cellColumn = tree.Columns[cellIndex];
                        if (!cellColumn.Active || excludedColumns.Contains(cellColumn)) continue;
                        CellData cellData = new CellData(cellColumn);
                        // Cells here start with an error text read from the string table, where
                        // the plain copy uses an empty string.
                        cellData.Error = TraceViewer.StringTable.ReadString(75736);
                        getCellData(tree, new GetCellDataEventArgs(row, cellColumn, cellData));
                        object value = cellData.Value;
                        if (value != null)
                        {
                            if (cellColumn.Caption == "Function")
                            {
                                StringBuilder indented = new StringBuilder();
                                // Function names are indented by four spaces per tree level. A
                                // level-2 node gets eight spaces, which shows up more clearly than
                                // single spaces in formatted output.
                                for (int level = 0; level < row.Level; level++)
                                {
                                    indented.Append("    ");
                                }
                                indented.Append(value);
                                value = indented.ToString();
                            }
                            var formatted = string.Format(cellData.Format, value);
                            // Each value is written with the cell's odd-row style colors as its
                            // fore and back colors.
                            writer.AppendGradientCell(formatted, cellData.OddStyle.ForeColor, cellData.OddStyle.BackColor);
                        }
                        else
                        {
                            // An empty cell keeps the columns aligned when the handler gives no
                            // value.
                            writer.AppendCell("");
                        }
                    }
                    writer.AppendFooterRow();
                    var rowCount = tree.SelectedRows.Count;
                    var step = Math.Max(1, rowCount / 100);
                    // Same progress and cancel schedule as the plain copy. The writer copies
                    // whatever rows were written before a cancel.
                    if (rowIndex % step == 0 && rowCount > 10)
                    {
                        if (progressHandler != null)
                        {
                            TraceViewer.ProgressEventArgs progress = new TraceViewer.ProgressEventArgs { Progress = (double)rowIndex / rowCount, Message = string.Format("Clipboard add element {0} from {1}", rowIndex, rowCount) };
                            progressHandler(tree, progress);
                        }
                        if (wasCanceled != null)
                        {
                            bool canceled = wasCanceled(tree);
                            if (canceled)
                            {
                                break;
                            }
                        }
                    }
                }
                writer.CopyToClipboard();
            }
            catch (Exception ex)
            {
                TraceViewer.MainForm.LogException(ex);
            }
            finally
            {
                progressHandler?.Invoke(tree, TraceViewer.ProgressEventArgs.Completed);
            }
        }
        /// <summary>
        /// Builds one row per active, non-excluded column, holding a caption cell and a colored
        /// value cell. Columns with a null value still get an empty row bracket. Rows without an
        /// item, or of another type, return before anything is copied.
        /// </summary>
        private static void CopySingleRowFormatted<T>(Row row, List<Column> excludedColumns, GetCellDataHandler getCellData)
        {
            TraceViewer.HtmlClipboardWriter writer = new TraceViewer.HtmlClipboardWriter(TraceViewer.Program.InputFile);
            Infralution.Controls.VirtualTree.VirtualTree tree = row.Tree;
            if (row.Item == null) return;
            var type = row.Item.GetType();
            if (type != typeof(T) && !type.IsSubclassOf(typeof(T))) return;
            for (int columnIndex = 0; columnIndex < tree.Columns.Count; columnIndex++)
            {
                Column column = tree.Columns[columnIndex];
                if (!column.Active || excludedColumns.Contains(column)) continue;
                writer.AppendHeaderRow();
                CellData cellData = new CellData(column);
                cellData.Error = TraceViewer.StringTable.ReadString(75736);
                getCellData(row, new GetCellDataEventArgs(row, column, cellData));
                if (cellData.Value != null)
                {
                    writer.AppendCell(column.Caption);
                    string formatted = string.Format(cellData.Format, cellData.Value);
                    writer.AppendGradientCell(formatted, cellData.OddStyle.ForeColor, cellData.OddStyle.BackColor);
                }
                writer.AppendFooterRow();
            }

            writer.AppendFooterRow();
            writer.CopyToClipboard();
        }
    }
}
