/*
 * Copies selected rows of calleeTree, parentTree and callerTree to the clipboard as HTML. It also
 * finds call tree nodes by function name and resolves the current MethodProfile from whichever
 * tree last had focus. It rebuilds the caller/callee data table for the current thread and drives
 * the context menus, column dialogs, header settings and search. Both copy paths fill a CellData
 * through the owning tree's GetCellData handler, so the clipboard shows the same values the grid
 * does. The methods share form state: lastFocusedTree and selectedEntry decide which method is
 * current, and callTreeEnumerator and lastSearchText cache the last search. RefreshCallerCallee
 * needs analyzedData and uses currentThreadId, where 0 means all threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// creates the data for the caller callee view and wrapps everything up in a data view
    /// </summary>
    public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
    {
        #region public interface

        /// <summary>
        /// Creates a HTML-Table of the selected list rows.
        /// </summary>
        /// <param name="tree">Table for which the html data shall be exported</param>
        /// <param name="hiddenColumns">These columns will be skipped</param>
        private void CopySelectedRowsToClipboard(VirtualTree tree, List<Column> hiddenColumns)
        {
            // Any exception while building or exporting goes to FormMain.HandleException, and the
            // finally block reports completion to progressCallback whether the copy finished, was
            // canceled, failed or returned early.
            try
            {
                HtmlExportWriter exportWriter = new HtmlExportWriter(MainClass.FileName);

                // A single selected row is copied by CopyRowToClipboard in transposed form, one
                // caption/value pair per HTML row. The return still passes through the finally
                // block, so progress is completed.
                if (tree.SelectedRows.Count == 1)
                {
                    CopyRowToClipboard(tree.SelectedRow);
                    return;
                }
                else
                {
                    // The header row uses the same Active and hiddenColumns filter as the data
                    // cells below, so captions and values stay in the same columns.
                    exportWriter.BeginNewRow();
                    for (var i = 0; i < tree.Columns.Count; i++)
                    {
                        Column col = tree.Columns[i];
                        if (col.Active)
                            if (!hiddenColumns.Contains(col))
                                exportWriter.NewCell(col.Caption);
                    }
                    exportWriter.EndNewRow();

                    for (var j = 0; j < tree.SelectedRows.Count; j++)
                    {
                        Row selectedRow = tree.SelectedRows[j];
                        exportWriter.BeginNewRow();
                        for (int k = 0, n = tree.Columns.Count; k < n; k++)
                        {
                            Column column = tree.Columns[k];
                            if (column.Active)
                            {
                                if (!hiddenColumns.Contains(column))
                                {
                                    // CellData starts with Error set to "Error". The tree's own
                                    // handler then fills Value, Format and OddStyle for this row
                                    // and column.
                                    var data = new CellData(column) {Error = "Error"};
                                    // Each tree has its own cell handler: calleeTree uses
                                    // OnCalleeTreeGetCellData, parentTree uses OnParentTreeGetCellData and callerTree
                                    // uses OnCallerTreeGetCellData.
                                    if (tree == calleeTree)
                                        OnCalleeTreeGetCellData(this,
                                            new GetCellDataEventArgs(selectedRow, column, data));
                                    else if (tree == parentTree)
                                        OnParentTreeGetCellData(this,
                                            new GetCellDataEventArgs(selectedRow, column, data));
                                    else if (tree == callerTree)
                                        OnCallerTreeGetCellData(this,
                                            new GetCellDataEventArgs(selectedRow, column, data));
                                    // When no value was set, an empty cell is still written so the
                                    // row keeps the same number of cells as the header.
                                    if (data.Value != null)
                                    {
                                        // Any column whose caption contains "Function" is indented
                                        // by two spaces per row Level, so a row at Level 3 gets
                                        // six leading spaces and the tree depth stays visible in
                                        // the pasted table.
                                        if (column.Caption.Contains("Function"))
                                        {
                                            System.Text.StringBuilder stringBuilder =
                                                new System.Text.StringBuilder();
                                            for (int i = 0; i < selectedRow.Level; i++)
                                                stringBuilder.Append("  ");
                                            stringBuilder.Append(data.Value);
                                            data.Value = stringBuilder.ToString();
                                        }

                                        // data.Format is used as a composite format string with
                                        // Value as its only argument, and the odd-row colours are
                                        // carried into the HTML cell.
                                        var cellValue = string.Format(data.Format, data.Value);
                                        exportWriter.NewCell(cellValue, data.OddStyle.ForeColor,
                                            data.OddStyle.BackColor);
                                    }
                                    else
                                    {
                                        exportWriter.NewCell("");
                                    }
                                }
                            }
                        }

                        exportWriter.EndNewRow();
                        // Progress is throttled to about one report per hundredth of the
                        // selection: interval = max(1, count/100). With 250 rows the interval is
                        // 2, so rows 0, 2, 4… report and check for cancel. With 10 or fewer rows
                        // nothing is reported here.
                        int number = tree.SelectedRows.Count;
                        int interval = Math.Max(1, number / 100);
                        if ((j % interval == 0) && (number > 10))
                        {
                            if (progressCallback != null)
                            {
                                ProgressInfo info = new ProgressInfo{Progress = (double) j/number,
                                    Text = $"{j} of {number} selected rows copied"};
                                progressCallback(this, info);
                            }

                            // Canceling only leaves the loop; the rows written so far are still
                            // exported to the clipboard below.
                            if (wasCanceled != null && wasCanceled(this))
                            {
                                break;
                            }
                        }
                    }
                }

                exportWriter.Export2Clipboard();
            }
            catch (Exception _e)
            {
                FormMain.HandleException(_e);
            }
            finally
            {
                progressCallback?.Invoke(this, ProgressInfo.Complete);
            }
        }

        /// <summary>
        /// Writes one HTML row per active column, with the caption in the first cell and the
        /// formatted value in the second. There is no hiddenColumns parameter here, so every active
        /// column is considered.
        /// </summary>
        private void CopyRowToClipboard(Row selectedRow)
        {
            HtmlExportWriter exportWriter = new HtmlExportWriter(MainClass.FileName);
            var tree = selectedRow.Tree;
            for (var i = 0; i < tree.Columns.Count; i++)
            {
                Column col = tree.Columns[i];
                if (col.Active)
                {
                    exportWriter.BeginNewRow();
                    var data = new CellData(col) { Error = "Error" };
                    if (tree == calleeTree)
                        OnCalleeTreeGetCellData(this, new GetCellDataEventArgs(selectedRow, col, data));
                    else if (tree == parentTree)
                        OnParentTreeGetCellData(this, new GetCellDataEventArgs(selectedRow, col, data));
                    else if (tree == callerTree)
                    {
                        // In the caller tree the editorColumn skips the cell handler. Its value is
                        // the name that MethodTable holds for the MethodId of
                        // GetSelectedMethodProfile, and it is set only when a MethodTable exists.
                        if (col == editorColumn)
                        {
                            var rawData = GetSelectedMethodProfile();
                            if (TraceProfilersInfo.InfoMain.MethodTable != null)
                                data.Value = TraceProfilersInfo.InfoMain.MethodTable.GetName(rawData.MethodId);
                        }
                        else
                        {
                            OnCallerTreeGetCellData(this,
                            new GetCellDataEventArgs(selectedRow, col, data));
                        }
                    }

                    // A column without a value still gets BeginNewRow/EndNewRow, so it produces a
                    // row with no cells.
                    if (data.Value != null)
                    {
                        exportWriter.NewCell(col.Caption);
                        if (data.Value != null)
                        {
                            string strValue = string.Format(data.Format, data.Value);
                            exportWriter.NewCell(strValue, data.OddStyle.ForeColor, data.OddStyle.BackColor);
                        }
                        else
                            exportWriter.NewCell(string.Empty);
                    }

                    exportWriter.EndNewRow();
                }
            }

            exportWriter.Export2Clipboard();
        }


        /// <summary>
        /// Creates the function tree list
        /// </summary>
        /// <param name="method">method whose function name shall be searched</param>
        /// <param name="threadId">thread id for which the function list shall be returned or 0 if the function list for all threads shall be returned</param>
        private List<CallTreeNode> FindCallTreeNodes(Pelreza.SpeedTrace.Engine.MemberFunctionInfo method, UInt32 threadId)
        {
            // The member's FunctionName is used as the pattern, and threadId 0 searches across all
            // threads.
            string regexString = method.FunctionName;
            return FindCallTreeNodes(threadId, regexString);
        }

        private List<CallTreeNode> FindCallTreeNodes(uint threadId, string regexString)
        {
            string matchString;
            // Only names starting with "<" are searched. Leading '<' and trailing '>' characters
            // are trimmed and "(" is appended, so "<A::B>" becomes "A::B(". Any other name yields
            // an empty list without searching.
            if (regexString.StartsWith("<"))
            {
                matchString = regexString.TrimStart(new[] {'<'}).TrimEnd(new[] {'>'}) + "(";
            }
            else
            {
                return new List<CallTreeNode>();
            }

            return FindMatchingCallTreeNodes(threadId, matchString);
        }

        private List<CallTreeNode> FindMatchingCallTreeNodes(uint threadId, string matchString)
        {
            var result = new List<CallTreeNode>();
            // For a specific thread, the per-thread Functions children are filtered by
            // RawData.ThreadID. For 0, FunctionsAllThreads is searched. Either way each node name
            // is tested with Utility.IsMatch against matchString.
            if (threadId != 0)
            {
                foreach (CallTreeNode node in analyzedData.Functions.Children)
                {
                    if (node.RawData.ThreadID == threadId)
                        if (Utility.IsMatch(matchString, node.Name))
                            result.Add(node);
                }
            }
            else
            {
                foreach (CallTreeNode node in analyzedData.FunctionsAllThreads.Children)
                {
                    if (Utility.IsMatch(matchString, node.Name))
                        result.Add(node);
                }
            }

            return result;
        }

        private MethodProfile GetSelectedMethodProfile()
        {
            // The tree that last had focus decides the source. For callerTree the current
            // selectedEntry is used rather than the tree's SelectedItem. With no matching tree,
            // the result is selectedEntry's node data, or null when nothing is selected.
            if (lastFocusedTree == calleeTree)
                return GetMethodProfileFromItem(calleeTree.SelectedItem);
            if (lastFocusedTree == parentTree)
                return GetMethodProfileFromItem(parentTree.SelectedItem);
            if (lastFocusedTree == callerTree)
                return GetMethodProfileFromItem(selectedEntry);

            return selectedEntry?.Node.RawData;
        }

        private MethodProfile GetMethodProfileFromItem(object hostObject)
        {
            MethodProfile currentItem = null;

            // With no selected item, the method falls back to selectedEntry's node data, which is
            // null when no entry is selected either.
            if (hostObject == null)
            {
                return selectedEntry?.Node.RawData;
            }
            if (lastFocusedTree == calleeTree)
            {
                if (hostObject is CallTreeNode node)
                    currentItem = node.RawData;
            }
            else if (lastFocusedTree == parentTree)
            {
                if (hostObject is CallTreeNode node)
                    currentItem = node.RawData;
                else
                {
                    // Parent tree items that are not CallTreeNode are taken to be DictionaryEntry
                    // values whose Value is the MethodProfile; a null Value leaves the result
                    // null.
                    DictionaryEntry de = (DictionaryEntry) hostObject;
                    if (de.Value != null)
                        currentItem = (MethodProfile) de.Value;
                }
            }
            else if (lastFocusedTree == callerTree)
            {
                if (hostObject is CallerCalleeEntry entry)
                    currentItem = entry.Node.RawData;
            }

            return currentItem;
        }

        /// <summary>
        /// Text not starting with "&lt;nobr&gt;" is returned unchanged. Otherwise all
        /// "&lt;nobr&gt;" tags are removed and the text is cut at the last "&lt;/nobr&gt;", or
        /// failing that at the last "&lt;/a&gt;". Example: "&lt;nobr&gt;Foo()&lt;/nobr&gt;" becomes
        /// "Foo()". A closing tag found at index 0 does not cut.
        /// </summary>
        private static string TrimMethodSignature(string entry)
        {
            if (!entry.StartsWith("<nobr>"))
                return entry;

            entry = entry.Replace("<nobr>", "");
            int endIndex = entry.LastIndexOf("</nobr>", StringComparison.Ordinal);
            if (endIndex > 0)
            {
                entry = entry.Substring(0, endIndex);
            }
            else
            {
                endIndex = entry.LastIndexOf("</a>", StringComparison.Ordinal);
                if (endIndex > 0)
                {
                    entry = entry.Substring(0, endIndex);
                }
            }

            return entry;
        }

        private void RefreshCallerCallee(bool showFirst)
        {
            // Without analysed data the list, tree and table are left untouched.
            if (analyzedData == null)
                return;


            if (currentThreadId == 0)
                callerCalleeList = analyzedData.CallerCalleeAllThreads;
            else
                callerCalleeList = analyzedData.CallerCallee;

            var methodsList = new FunctionList();

            // For a single thread, a new FunctionList is built from clones of that thread's nodes.
            // For all threads, the shared FunctionsAllThreads instance is used directly.
            if (currentThreadId == 0)
                methodsList = analyzedData.FunctionsAllThreads;
            else
            {
                foreach (CallTreeNode tNode in analyzedData.Functions.Children)
                    if (tNode.RawData.ThreadID == currentThreadId)
                        methodsList.AddChild(tNode.Clone(false));
            }

            functionList = methodsList;

            // The caller tree is refreshed only after functionList has been replaced, so its rows
            // come from the new list.
            callerTree.UpdateRows();

            var orderTable = new ArrayList();

            // The enumerator is walked by hand and disposed in the finally block when it is
            // IDisposable, just as foreach would do.
            IEnumerator enumerator = callerCalleeList.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<ThreadMethod, CallerCalleeEntry> treeEntry =
                        (KeyValuePair<ThreadMethod, CallerCalleeEntry>) enumerator.Current;
                    var key = treeEntry.Key;
                    var entry = treeEntry.Value;
                    // Entries are kept when they belong to the current thread, or always when
                    // currentThreadId is 0.
                    if ((entry.Node.RawData.ThreadID == currentThreadId) || (currentThreadId == 0))
                        orderTable.Add(entry);
                }
            }
            finally
            {
                if (enumerator is IDisposable disposable) disposable.Dispose();
            }

            // Sorting by Name also leaves entryComparer's SortColumn set to "Name" for later uses
            // of the comparer.
            entryComparer.SortColumn = "Name";
            orderTable.Sort(entryComparer);

            // The table is rebuilt from scratch each refresh. Column "value" holds the entry and
            // becomes the primary key only after all rows are added; "name" holds its display
            // name.
            dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("value", typeof(CallerCalleeEntry)));
            dataTable.Columns.Add(new DataColumn("name", typeof(string)));

            bool currentNodeWasUpdated = false;

            dataTable.BeginInit();
            enumerator = orderTable.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    CallerCalleeEntry entry = (CallerCalleeEntry) enumerator.Current;
                    DataRow row = dataTable.NewRow();
                    row["value"] = entry;
                    row["name"] = entry.Name;
                    // The previous selection is rebound to the new entry with the same MethodId,
                    // so it survives the refresh. If several entries share that MethodId, as can
                    // happen across threads, the last one in name order wins.
                    if (selectedEntry != null)
                        if (selectedEntry.Node.RawData.MethodId == entry.Node.RawData.MethodId)
                        {
                            selectedEntry = entry;
                            currentNodeWasUpdated = true;
                        }

                    dataTable.Rows.Add(row);
                }
            }
            finally
            {
                if (enumerator is IDisposable disposable) disposable.Dispose();
            }

            dataTable.EndInit();
            dataTable.PrimaryKey = new[] {dataTable.Columns["value"]};

            // With showFirst false the table is rebuilt but no method is shown.
            if (!showFirst)
                return;

            if (dataTable.Rows.Count <= 0)
                return;

            // When the old selection was not found, the first row in name order becomes
            // selectedEntry before the method is shown.
            if (!currentNodeWasUpdated)
                selectedEntry = dataTable.Rows[0]["value"] as CallerCalleeEntry;

            if (selectedEntry != null)
                ShowMethod(selectedEntry.Node.RawData.ThreadID, selectedEntry.Node.RawData.MethodId);
        }

        /// <summary>
        /// Context menu clicks are dispatched by the tree the menu was opened on. calleeTree acts
        /// like a selection change and parentTree like a row activation; any other tree does
        /// nothing.
        /// </summary>
        private void OnContextMenuItemClick(object sender, EventArgs e)
        {
            VirtualTree tree = GetTreeFromMenuItem(sender);
            if (tree == calleeTree)
            {
                OnChildSelectionChanged(sender, e);
                return;
            }

            if (tree == parentTree)
                OnParentRowActivated(sender, e);
        }

        private static VirtualTree GetTreeFromMenuItem(object sender)
        {
            // The sender must be a ToolStripMenuItem. Its Owner is the context menu strip, whose
            // SourceControl is the tree that was right-clicked.
            return GetTreeFromSender(((ToolStripMenuItem) sender).Owner);
        }

        private static VirtualTree GetTreeFromSender(object sender)
        {
            ContextMenuStrip menu = sender as ContextMenuStrip;
            Control control = menu != null ? menu.SourceControl : null;
            return control as VirtualTree;
        }

        private void OnContextMenuOpening(object sender, CancelEventArgs e)
        {
            VirtualTree control = GetTreeFromSender(sender);
            // Row commands are enabled only when exactly one item is selected. Select-all also
            // needs MainClass.GetTrace or an available call history.
            if (control != null && control.SelectedItem != null && control.SelectedItems.Count == 1)
            {
                deselectMenuItem.Enabled = true;
                showSourceMenuItem.Enabled = true;
                filterMenuItem.Enabled = true;
                invertMenuItem.Enabled = true;
                collapseMenuItem.Enabled = true;
                expandMenuItem.Enabled = true;
                selectAllMenuItem.Enabled = MainClass.GetTrace || FormMain.Instance.IsCallHistoryAvailable;
            }
            else
            {
                deselectMenuItem.Enabled = false;
                showSourceMenuItem.Enabled = false;
                filterMenuItem.Enabled = false;
                invertMenuItem.Enabled = false;
                collapseMenuItem.Enabled = false;
                selectAllMenuItem.Enabled = false;
            }

            // Sorting is disabled while parentTree has focus; otherwise it is allowed unless
            // CallerCalleeList uses a flat hierarchy.
            if (parentTree.Focused)
            {
                sortMenuItem.Enabled = false;
                return;
            }

            sortMenuItem.Enabled = !CallerCalleeList.UseFlatHierarchy;
        }

        /// <summary>
        /// Opens the column customization dialog of parentTree.
        /// </summary>
        private void OnCalleeTreeColumnsClick(object sender, EventArgs e)
        {
            parentTree.ShowColumnCustomizeForm();
        }

        private void OnCallerTreeColumnsClick(object sender, EventArgs e)
        {
            callerTree.ShowColumnCustomizeForm();
        }

        /// <summary>
        /// Opens the column customization dialog of calleeTree.
        /// </summary>
        private void OnCallTreeColumnsClick(object sender, EventArgs e)
        {
            calleeTree.ShowColumnCustomizeForm();
        }

        private void OnLoadUiSettingsClick(object sender, EventArgs e)
        {
            LoadUiSettings(FormMain.DefaultConfigDir);
        }

        /// <summary>
        /// Only a VirtualTree sender is handled. Each of the three trees loads its own header
        /// settings file from the default config directory, and load errors are reported through
        /// FormMain.HandleException.
        /// </summary>
        private void OnApplyHeaderSettings(object sender, EventArgs e)
        {
            VirtualTree activeTree = sender as VirtualTree;
            if (activeTree == null) return;

            try
            {
                string columnsFilename = Path.Combine(FormMain.DefaultConfigDir, StringPool.GetString(81887));
                string headerFilename = Path.Combine(FormMain.DefaultConfigDir, StringPool.GetString(81952));
                string generalHeaderFilename = Path.Combine(FormMain.DefaultConfigDir,
                    StringPool.GetString(82011));

                if (activeTree == calleeTree)
                    FormMain.LoadHeaderSettings(activeTree, generalHeaderFilename);
                else if (activeTree == parentTree)
                    FormMain.LoadHeaderSettings(activeTree, columnsFilename);
                else if (activeTree == callerTree)
                    FormMain.LoadHeaderSettings(activeTree, headerFilename);
            }
            catch (Exception _e)
            {
                FormMain.HandleException(_e);
            }
        }

        #endregion

        #region IAnalysisView Members

        /// <summary>
        /// The result is true when CountMatches finds at least one node, and the caller and callee
        /// menu items are enabled in both cases.
        /// </summary>
        public bool MarkFirst(SearchEventArgs e)
        {
            string searchString = e._searchstring;

            if (!e._matchWholeWorldSearch)
            {
                searchString = TraceView.WrapWithWildcards(searchString);
            }

            bool wasSuccesful = CountMatches(e) > 0;

            if (wasSuccesful)
            {
                callerMenuItem.Enabled = true;
                calleeMenuItem.Enabled = true;
            }
            else
            {
                callerMenuItem.Enabled = true;
                calleeMenuItem.Enabled = true;
            }

            return wasSuccesful;
        }

        /// <summary>
        /// A cache key is built from the search string, wrapped in wildcards unless whole-word
        /// matching is set, plus the case, whole-word and auto flags. The same key with an existing
        /// enumerator returns the cached count after Reset. Otherwise the search walks the call
        /// stack from calleeTree's selected CallTreeNode and sorts the matches with
        /// calleeTreeComparer; no selected node gives 0. The first match is then selected in
        /// calleeTree.
        /// </summary>
        private int CountMatches(SearchEventArgs e)
        {
            string searchstring;
            bool caseSensitive;
            bool matchWholeWorldSearch;
            bool useAutoFSL;
            Enumerator<CallTreeNode> searchResult;
            do
            {
                #region build search cache info

                searchstring = e._matchWholeWorldSearch
                    ? e._searchstring
                    : TraceView.WrapWithWildcards(e._searchstring);
                caseSensitive = e._caseSensitive;
                matchWholeWorldSearch = e._matchWholeWorldSearch;
                useAutoFSL = e._useAutoFSL;

                // The key looks like the search string followed by the three flags, for example
                // "... True False False", so changing any option forces a new search.
                string newSearchCache = string.Format("{0} {1} {2} {3}", searchstring, caseSensitive,
                    matchWholeWorldSearch, useAutoFSL);

                #endregion

                // see if we can reuse any old search results
                if (callTreeEnumerator != null)
                {
                    // Concatenating with "" makes a null lastSearchText compare as an empty
                    // string.
                    if ("" + lastSearchText == "" + newSearchCache)
                    {
                        callTreeEnumerator.Reset();
                        return callTreeEnumerator.Count;
                    }
                }


                callTreeEnumerator = null;
                lastSearchText = newSearchCache;
                //reset result set
                searchResult = new Enumerator<CallTreeNode>();
                try
                {
                    searchArgs = e;

                    // walk all call-tree-nodes and find only matching functions
                    (calleeTree.SelectedItem as CallTreeNode)?.SearchCallstack(searchstring, caseSensitive, -1, ref searchResult);
                    callTreeEnumerator = searchResult;

                    callTreeEnumerator?.Sort(calleeTreeComparer);
                }
                catch (Exception _e)
                {
                    // After a failure the progress display is completed and whatever matches were
                    // collected are kept as the cached result.
                    FormMain.HandleException(_e);
                    progressCallback?.Invoke(this, ProgressInfo.Complete);
                    callTreeEnumerator = searchResult;
                }

                if (callTreeEnumerator == null)
                {
                    break; // no match found no need to retry
                }

                if (callTreeEnumerator.Count == 0)
                {
                    return 0;
                }

                // If FindRow finds no row for the first match, the loop repeats. Because the key
                // and enumerator are then unchanged, the second pass returns the cached count.
                callTreeEnumerator.Reset();
                CallTreeNode rawTestItem = (CallTreeNode) callTreeEnumerator.Current;
                this.calleeTree.SelectedRow = this.calleeTree.FindRow(rawTestItem);
            } while (this.calleeTree.SelectedRow == null);

            // Once a match is selected, the window is brought to the front and the number of
            // matches is returned.
            ProcessHelper.BringToFront(Handle);
            return searchResult.Count;
        }

        #endregion
    }
}
