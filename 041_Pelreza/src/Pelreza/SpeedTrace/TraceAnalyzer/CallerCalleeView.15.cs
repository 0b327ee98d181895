/*
 * Copies the rows selected in the caller tree, callee tree or bookmark list to the clipboard,
 * either as tab-separated text or as an HTML table built by HtmlClipboardWriter. It also finds the
 * call statistics behind the current selection and searches the session's caller roots by name.
 * For each cell it raises the same cell-data handler that tree uses for display, so copied values
 * match what is on screen. A single selected row takes a separate vertical caption/value layout.
 * Multi-row copies report progress through ProgressChanged, stop early when CancelRequested
 * returns true, and raise a completed notification on every exit.
 */
using Infralution.Controls.VirtualTree;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallerCalleeView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Builds text with one line of captions and then one line per selected row, using only
        /// active columns not in columnsToIgnore. Exceptions are logged, not rethrown.
        /// </summary>
        private void CopySelectedRows(VirtualTree iasSource, List<Column> columnsToIgnore)
        {
            try
            {
                // With exactly one selection, CopyRow's vertical layout is used and
                // columnsToIgnore does not apply; the finally block still raises Completed.
                if (iasSource.SelectedRows.Count == 1)
                {
                    CopyRow(iasSource.SelectedRow);
                    return;
                }
                string strContext = "";
                // A tab follows each included caption whose index is not the last index of
                // Columns, whether or not any later column is included.
                for (int i = 0; i < iasSource.Columns.Count; i++)
                {
                    Column iasColumn = iasSource.Columns[i];
                    if (!iasColumn.Active || columnsToIgnore.Contains(iasColumn))
                    {
                        continue;
                    }
                    strContext = strContext + iasColumn.Caption;
                    if (i < iasSource.Columns.Count - 1)
                    {
                        strContext = strContext + "\t";
                    }
                }
                // The caption line always ends with a newline, so the text is never empty after
                // this point.
                strContext = strContext + Environment.NewLine;
                for (int rowNum = 0; rowNum < iasSource.SelectedRows.Count; rowNum++)
                {
                    var row = iasSource.SelectedRows[rowNum];
                    for (int j = 0; j < iasSource.Columns.Count; j++)
                    {
                        Column iasColumn = iasSource.Columns[j];
                        if (!iasColumn.Active || columnsToIgnore.Contains(iasColumn))
                        {
                            continue;
                        }

                        // Each cell gets a fresh CellData with Error cleared; the handler fills in
                        // Value and Format.
                        CellData cellData = new CellData(iasColumn);
                        cellData.Error = String.Empty;

                        // The handler is chosen by reference identity of the source tree. A tree
                        // that is none of the three leaves Value null, so the field stays empty.
                        if (iasSource == callerTree)
                        {
                            OnGetCellData(this, new GetCellDataEventArgs(row, iasColumn, cellData));
                        }
                        else if (iasSource == calleeTree)
                        {
                            OnGetCellData2(this, new GetCellDataEventArgs(row, iasColumn, cellData));
                        }
                        else if (iasSource == bookmarkEnd)
                        {
                            HandleGetCellData(this, new GetCellDataEventArgs(row, iasColumn, cellData));
                        }

                        // A null value writes nothing, but the tab below is still added, which
                        // keeps later fields in their columns.
                        object cell = cellData.Value;
                        if (cell != null)
                        {
                            // Format is a composite format string, so it is applied with the value
                            // as argument {0}.
                            strContext = strContext +
                                         String.Format(cellData.Format, cell);
                        }

                        if (j < iasSource.Columns.Count - 1)
                            strContext = strContext + "\t";
                    }

                    // Newlines go only between rows, so the text does not end with a blank line.
                    if (rowNum < iasSource.SelectedRows.Count - 1)
                    {
                        strContext = strContext + Environment.NewLine;
                    }

                    int total = iasSource.SelectedRows.Count;
                    // Progress is throttled to about every 1% of the selection. Total 250 gives
                    // mod 2, so rows 0, 2, 4… report; total 50 gives mod 1, so every row reports;
                    // with 10 rows or fewer there is no progress and no cancel check.
                    int mod = Math.Max(1, total / 100);
                    if (rowNum % mod == 0 && total > 10)
                    {
                        // The event is copied to a local before the null check, so a handler
                        // removed between check and call cannot cause a null invocation.
                        var eventDelegate = ProgressChanged;
                        if (eventDelegate != null)
                        {
                            // Percentage is a fraction from 0 to 1, not 0 to 100. Row 125 of 250
                            // gives 0.5.
                            ProgressEventArgs args =
                                new ProgressEventArgs
                                {
                                    Percentage = (double) rowNum / (double) total,
                                    Message =
                                        String.Format(
                                            "Copying data from {0} of {1}",
                                            rowNum,
                                            total)
                                };
                            eventDelegate(this, args);
                        }

                        // Cancellation is polled only at progress points. Breaking keeps the rows
                        // built so far, and they are still copied.
                        var canceledEventDelegate = CancelRequested;
                        if (canceledEventDelegate != null)
                        {
                            if (canceledEventDelegate(this))
                                break;
                        }
                    }
                }

                // Clipboard.SetText rejects an empty string, so the length is checked before the
                // call.
                if (strContext.Length > 0)
                {
                    Clipboard.SetText(strContext);
                }
            }
            catch (Exception exception)
            {
                // Failures, including clipboard errors, end up in the log, and the method returns
                // normally.
                MainForm.LogException(exception);
            }
            finally
            {
                // Runs on every path, including the single-row return and cancellation, so
                // listeners can reset their progress display.
                var eventDelegate = ProgressChanged;
                if (eventDelegate != null)
                    eventDelegate(this, ProgressEventArgs.Completed);
            }
        }

        /// <summary>
        /// Writes one line per active column as "Caption&lt;TAB&gt;Value", taking the tree from the
        /// row itself rather than from a parameter.
        /// </summary>
        private void CopyRow(Row firstSelected)
        {
            string strContext = "";
            VirtualTree iasSource = firstSelected.Tree;
            for (int i = 0; i < iasSource.Columns.Count; i++)
            {
                Column iasColumn = iasSource.Columns[i];
                if (!iasColumn.Active)
                {
                    continue;
                }
                CellData cellData = new CellData(iasColumn);
                cellData.Error = String.Empty;

                if (iasSource == callerTree)
                {
                    OnGetCellData(this, new GetCellDataEventArgs(firstSelected, iasColumn, cellData));
                }
                else if (iasSource == calleeTree)
                {
                    OnGetCellData2(this, new GetCellDataEventArgs(firstSelected, iasColumn, cellData));
                }
                else if (iasSource == bookmarkEnd)
                {
                    // The bookmark tree's name column is filled from ProfileLookup's display name
                    // for GetSelectedFunction(). That method resolves through activeSource, not
                    // through this row.
                    if (iasColumn == nameColumn3)
                    {
                        CallStatistics function = GetSelectedFunction();
                        cellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(function.Function);
                    }
                    else
                    {
                        HandleGetCellData(this, new GetCellDataEventArgs(firstSelected, iasColumn, cellData));
                    }
                }

                // A column with a null value adds neither caption nor value, but the newline is
                // still added by index, so empty lines can appear.
                if (cellData.Value != null)
                {
                    strContext = strContext + iasColumn.Caption;
                    strContext = strContext + "\t";
                    strContext = strContext +
                                 String.Format(cellData.Format, cellData.Value);
                }

                if (i < iasSource.Columns.Count - 1)
                {
                    strContext = strContext + Environment.NewLine;
                }
            }
            // Guards SetText against the empty result left when every column is inactive or null.
            if (strContext.Length > 0)
            {
                Clipboard.SetText(strContext);
            }
        }

        /// <summary>
        /// Follows the same traversal as CopySelectedRows but writes HTML rows bracketed by
        /// AppendHeaderRow/AppendFooterRow. The whole table is put on the clipboard once, at the
        /// end.
        /// </summary>
        private void CopySelectedRowsStyled(VirtualTree iasSource, List<Column> columnsToIgnore)
        {
            try
            {
                // This writer is created before the single-row check; CopyRowStyled creates its
                // own, so this one goes unused on that path.
                var builder = new HtmlClipboardWriter(Program.InputFile);

                if (iasSource.SelectedRows.Count == 1)
                {
                    CopyRowStyled(iasSource.SelectedRow);
                    return;
                }

                builder.AppendHeaderRow();

                for (int i = 0; i < iasSource.Columns.Count; i++)
                {
                    Column iasColumn = iasSource.Columns[i];
                    if (!iasColumn.Active || columnsToIgnore.Contains(iasColumn))
                    {
                        continue;
                    }

                    builder.AppendCell(iasColumn.Caption);
                }

                builder.AppendFooterRow();

                // Each selected row becomes one table row, with cells in the same column order as
                // the caption row.
                for (int rowNum = 0; rowNum < iasSource.SelectedRows.Count; rowNum++)
                {
                    var row = iasSource.SelectedRows[rowNum];

                    builder.AppendHeaderRow();
                    for (int j = 0; j < iasSource.Columns.Count; j++)
                    {
                        Column iasColumn = iasSource.Columns[j];
                        if (!iasColumn.Active || columnsToIgnore.Contains(iasColumn))
                        {
                            continue;
                        }

                        CellData cellData = new CellData(iasColumn);
                        cellData.Error = String.Empty;

                        if (iasSource == callerTree)
                        {
                            OnGetCellData(this, new GetCellDataEventArgs(row, iasColumn, cellData));
                        }
                        else if (iasSource == calleeTree)
                        {
                            OnGetCellData2(this, new GetCellDataEventArgs(row, iasColumn, cellData));
                        }
                        else if (iasSource == bookmarkEnd)
                        {
                            HandleGetCellData(this, new GetCellDataEventArgs(row, iasColumn, cellData));
                        }
                             
                        // Unlike the text copy, a null value still emits an empty cell, so the
                        // table stays rectangular.
                        object cell = cellData.Value;
                        if (cell != null)
                        {
                            // Columns whose caption contains "Function" are indented by two spaces
                            // per tree level. At Level 3 the name gets six leading spaces.
                            if (iasColumn.Caption.Contains("Function"))
                            {
                                StringBuilder padding = new StringBuilder();
                                for (int l = 0; l < row.Level; l++)
                                {
                                    padding.Append("  ");  // add leading spaces for sub-rows in hierarchy
                                }

                                padding.Append(cell);
                                cell = padding.ToString();
                            }

                            // Padding is added before formatting, so the padded string is the
                            // format argument.
                            var formattedCell = String.Format(cellData.Format, cell);
                            // Colours come from OddStyle for every row, whatever the row's
                            // position.
                            builder.AppendGradientCell(formattedCell, cellData.OddStyle.ForeColor, cellData.OddStyle.BackColor);
                        }
                        else
                        {
                            builder.AppendCell(string.Empty);
                        }
                    }
                    builder.AppendFooterRow();

                    // Uses the same 1% progress throttle and cancel polling as CopySelectedRows;
                    // rows 0 to 10 never report.
                    int total = iasSource.SelectedRows.Count;
                    int mod = Math.Max(1, total / 100);
                    if (rowNum % mod == 0 && total > 10)
                    {
                        var eventDelegate = ProgressChanged;
                        if (eventDelegate != null)
                        {
                            ProgressEventArgs args =
                                new ProgressEventArgs
                                {
                                    Percentage = (double) rowNum / (double) total,
                                    Message =
                                        String.Format(
                                            "Copying data from {0} of {1}",
                                            rowNum,
                                            total)
                                };
                            eventDelegate(this, args);
                        }

                        var canceledEventDelegate = CancelRequested;
                        if (canceledEventDelegate != null)
                        {
                            if (canceledEventDelegate(this))
                                break;
                        }
                    }
                }

                // After a cancel, the rows written so far are still copied.
                builder.CopyToClipboard();
            }
            catch (Exception exception)
            {
                MainForm.LogException(exception);
            }
            finally
            {
                var eventDelegate = ProgressChanged;
                if (eventDelegate != null)
                    eventDelegate(this, ProgressEventArgs.Completed);
            }
        }

        /// <summary>
        /// Emits one table row per active column, holding a caption cell and a value cell. It is
        /// called only for a single selected row, and its exceptions reach the caller's catch.
        /// </summary>
        private void CopyRowStyled(Row firstSelected)
        {
            var builder = new HtmlClipboardWriter(Program.InputFile);

            VirtualTree iasSource = firstSelected.Tree;

            for (int i = 0; i < iasSource.Columns.Count; i++)
            {
                Column iasColumn = iasSource.Columns[i];
                if (!iasColumn.Active)
                {
                    continue;
                }

                // The row is opened before the value is known. A column with a null value
                // therefore yields an empty row with no cells.
                builder.AppendHeaderRow();

                CellData cellData = new CellData(iasColumn);
                cellData.Error = String.Empty;

                if (iasSource == callerTree)
                {
                    OnGetCellData(this, new GetCellDataEventArgs(firstSelected, iasColumn, cellData));
                }
                else if (iasSource == calleeTree)
                {
                    OnGetCellData2(this, new GetCellDataEventArgs(firstSelected, iasColumn, cellData));
                }
                else if (iasSource == bookmarkEnd)
                {
                    if (iasColumn == nameColumn3)
                    {
                        CallStatistics function = GetSelectedFunction();
                        // If ProfileLookup is null the value stays null, and this column's row is
                        // left empty.
                        if (TraceSession2.Clock.ProfileLookup != null)
                        {
                            cellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(function.Function);
                        }
                    }
                    else
                    {
                        HandleGetCellData(this, new GetCellDataEventArgs(firstSelected, iasColumn, cellData));
                    }
                }

                if (cellData.Value != null)
                {
                    builder.AppendCell(iasColumn.Caption);
                    if (cellData.Value != null)
                    {
                        var formattedCell = String.Format(cellData.Format, cellData.Value);
                        builder.AppendGradientCell(formattedCell, cellData.OddStyle.ForeColor, cellData.OddStyle.BackColor);
                    }
                    else
                    {
                        builder.AppendCell(string.Empty);
                    }
                }

                builder.AppendFooterRow();
            }

            builder.CopyToClipboard();
        }

        /// <summary>
        /// Searches by the descriptor's FunctionName through the name-based overload.
        /// </summary>
        private List<CallNode2> FindEntries(FunctionDescriptor sourceFunction, uint threadId)
        {
	        var functionName = sourceFunction.FunctionName;
	        var list = FindEntries(threadId, functionName);
            return list;
        }

        /// <summary>
        /// Only names starting with the prefix read from StringTable are searched; any other name
        /// returns an empty list, not null.
        /// </summary>
        private List<CallNode2> FindEntries(uint threadId, string functionName)
        {
            string fnNameToSearch;
            if (functionName.StartsWith(StringTable.ReadString(1333)))
            {
                // TrimStart/TrimEnd remove every leading '<' and trailing '>', then '#' is
                // appended. For example "<<X>" becomes "X#".
                fnNameToSearch = functionName.TrimStart('<').TrimEnd('>') + '#';
            }
            else
            {
                return new List<CallNode2>();
            }

            return SearchEntries(threadId, fnNameToSearch);
        }

        /// <summary>
        /// With threadId 0 every direct child of AllCallers is matched. Otherwise the direct
        /// children of ThreadCallers are filtered to that ThreadId. Deeper nodes are not visited,
        /// and the result is a new list that may be empty.
        /// </summary>
        private List<CallNode2> SearchEntries(uint threadId, string fnNameToSearch)
        {
            var data = new List<CallNode2>();
            if (threadId != 0)
            {
                foreach (var item in ((CallNode2)traceSession.ThreadCallers).Children)
                {
                    if (item.Statistics.ThreadId != threadId) continue;
                    // The search pattern is passed first and the node name second to
                    // TextMatcher.Matches.
                    if (TextMatcher.Matches(fnNameToSearch, item.Name))
                    {
                        data.Add(item);
                    }
                }
            }
            else
            {
                foreach (var item in ((CallNode2)traceSession.AllCallers).Children)
                {
                    if (TextMatcher.Matches(fnNameToSearch, item.Name))
                    {
                        data.Add(item);
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Resolves statistics for whichever tree is active. The bookmark list uses selectedNode
        /// instead of a tree selection. With no active tree, selectedNode's entry statistics are
        /// returned, or null when nothing is selected.
        /// </summary>
        private CallStatistics GetSelectedFunction()
        {
            if (activeSource == callerTree)
            {
                return ResolveFunction(callerTree.SelectedItem);
            }
            else if (activeSource == calleeTree)
            {
                return ResolveFunction(calleeTree.SelectedItem);
            }
            else if (activeSource == bookmarkEnd)
            {
                return ResolveFunction(selectedNode);
            }
            return selectedNode == null ? null : selectedNode.Entry.Statistics;
        }

        /// <summary>
        /// Turns a tree item into CallStatistics according to activeSource. A null item falls back
        /// to selectedNode. An item whose type does not match the active tree yields null.
        /// </summary>
        private CallStatistics ResolveFunction(object item)
        {
            CallStatistics statistics = null;
            if (item == null)
            {
                return selectedNode == null ? null : selectedNode.Entry.Statistics;
            }

            if (activeSource == callerTree)
            {
                // Caller-tree items are expected to be CallNode2. The as-cast makes any other type
                // give null statistics rather than throw.
                var entry = item as CallNode2;
                if (entry != null)
                {
                    statistics = entry.Statistics;
                }
            }
            else if (activeSource == calleeTree)
            {
                var entry = item as CallNode2;
                if (entry != null)
                {
                    statistics = entry.Statistics;
                }
                else
                {
                    // Callee-tree items that are not CallNode2 are unboxed as DictionaryEntry,
                    // which throws InvalidCastException for any other type. A non-null Value is
                    // then cast to CallStatistics.
                    object value = ((DictionaryEntry)item).Value;
                    if (value != null)
                    {
                        statistics = (CallStatistics)value;
                    }
                }
            }
            else if (activeSource == bookmarkEnd)
            {
                // Bookmark items are CallNode and carry their statistics through Entry.
                var node = item as CallNode;
                if (node != null)
                {
                    statistics = node.Entry.Statistics;
                }
            }

            return statistics;
        }

        /// <summary>
        /// Returns unprefixed names unchanged. Prefixed names lose every occurrence of the prefix
        /// and are then cut at the last '#', or else at the last " (". A cut is made only when that
        /// marker is past position 0.
        /// </summary>
        private static string NormalizeMethodName(string functionName)
        {
            if (!functionName.StartsWith(StringTable.ReadString(74112)))
                return functionName;

            functionName = functionName.Replace(StringTable.ReadString(74112), "");

            int path = functionName.LastIndexOf("#", StringComparison.Ordinal);
            if (path > 0)
            {
                // After prefix removal, "Ns.Type.Method#12" becomes "Ns.Type.Method". A name
                // beginning with '#' keeps it, since the index must be above zero.
                functionName = functionName.Substring(0, path);
            }
            else
            {
                // Used only when no '#' is found past the start. "Method (int)" becomes "Method".
                path = functionName.LastIndexOf(" (", StringComparison.Ordinal);
                if (path > 0)
                {
                    functionName = functionName.Substring(0, path);
                }
            }

            return functionName;
        }
    }
}
