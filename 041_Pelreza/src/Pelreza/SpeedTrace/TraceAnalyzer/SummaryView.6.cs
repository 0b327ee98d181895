/*
 * Drives a summary tree of call nodes. It supplies each cell's display value and keeps the toolbar
 * buttons and context-menu items enabled to match the current selection. It passes the selected
 * node's function to the source view and to the host's location, details and export actions.
 * Search works two ways: a match count through FilterHost, cached under a key built from the
 * criteria, and forward and backward text searches that walk the tree in depth-first order from
 * the selected row. Exceptions in the action handlers are logged through MainForm and not
 * rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;

using Pelreza.SpeedTrace.TraceAnalyzer.Properties;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class SummaryView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Every row item is cast straight to CallNode2, so a row carrying any other item makes
        /// this handler throw.
        /// </summary>
        private void OnGetCellData(Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            CallNode2 summaryTimelineRow = (CallNode2)e.Row.Item;

            // With no active entries in StateHost, the class id is cleared on the node itself. The
            // filter colour below is then skipped, and the id stays cleared for later calls.
            if (StateHost.ActiveCount == 0)
            {
                summaryTimelineRow.metaTreeClassId = 0;
            }

            // nameColumn and NameColumn are two different fields that differ only in case. The
            // name cell is filled only when a profile lookup exists; otherwise its value is left
            // as it was.
            if (e.Column == nameColumn)
            {
                if (summaryTimelineRow.metaTreeClassId != 0)
                {
                    ApplyFilterColor(e, summaryTimelineRow);
                }
                
                if (TraceSession2.Clock.ProfileLookup != null)
                {
                    MainForm.FormatCellData(e, summaryTimelineRow);
                    e.CellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(
                        summaryTimelineRow.function.Name,
                        MainForm.ShowHints,
                        MainForm.SkipWarnings);
                }
            }
            else if (e.Column == NameColumn)
            {
                // The duration is formatted against the whole trace length and the current display
                // scale.
                long duration = summaryTimelineRow.summeryDurationDelegate;
                string result = MainForm.FormatTimeRatio(duration, this.TraceLength, this.DisplayScale);
                e.CellData.Value = result;
            }
            else if (e.Column == PercentColumn)
            {
                long duration = summaryTimelineRow.summaryDuration;
                // Math.Round with 0 digits rounds halves to even, so 250 of 1000 ticks gives 25
                // and 12.5 gives 12. The integer is stored as the cell value while its text is
                // hidden.
                double percentages = System.Math.Round(100.0 * duration / this.totalTicks, 0);
                e.CellData.Value = (int)percentages;
                e.CellData.ShowText = false;
            }
        }

        /// <summary>
        /// The copy and move buttons need exactly one selected item. The source button is switched
        /// off only when nothing is selected or the single item is not a CallNode2; with several
        /// items selected it keeps its previous state.
        /// </summary>
        private void UpdateToolbarState(object sender, EventArgs e)
        {
            if (this.treeView.SelectedItem == null)
                showSourceButton.Enabled = false;

            if (this.treeView.SelectedItem == null || this.treeView.SelectedItems.Count != 1)
            {
                copyButton.Enabled = false;
                moveDownButton.Enabled = false;
                moveUpButton.Enabled = false;
            }
            else
            {
                CallNode2 SSSummaryTimelineRow = this.treeView.SelectedItem as CallNode2;
                if (SSSummaryTimelineRow == null)
                {
                    copyButton.Enabled = false;
                    moveDownButton.Enabled = false;
                    moveUpButton.Enabled = false;
                    showSourceButton.Enabled = false;
                }
                else
                {
                    copyButton.Enabled = true;
                    moveDownButton.Enabled = true;
                    moveUpButton.Enabled = true;
                    showSourceButton.Enabled =
                        MainForm.Instance.CallHistoryAvailable ||
                        Program.ShowDialogs;
                    // After a valid single selection, the source view is refreshed asynchronously
                    // through RequestToolbarUpdate.
                    RequestToolbarUpdate(null);
                }
            }
        }

        /// <summary>
        /// BeginInvoke needs a window handle, so nothing is queued before the control is created.
        /// Otherwise ShowSelectedSource is posted to run on the UI thread after the current event
        /// finishes.
        /// </summary>
        private void RequestToolbarUpdate(object param)
        {
            if (!this.Created)
                return;

            BeginInvoke(new EventHandler(ShowSelectedSource));
        }

        /// <summary>
        /// Looks up the selected function's location by name and points the source view at it. Any
        /// exception, including one from a missing profile lookup, is logged.
        /// </summary>
        private void ShowSelectedSource(object sender, EventArgs evt)
        {
            try
            {
                if (this.treeView.SelectedItem is CallNode2)
                {
                    CallNode2 SSSummaryTimelineRow = (CallNode2)this.treeView.SelectedItem;
                    TraceViewer.Settings.FormMain.SourceView.CurrentLocation =
                        TraceSession2.Clock.ProfileLookup.GetLocation(SSSummaryTimelineRow.function.Name);
                }
            }
            catch (Exception exception)
            {
                MainForm.LogException(exception);
            }
        }

        /// <summary>
        /// Runs as the context menu opens. Expand-all is enabled for a CallNode2 selection but is
        /// not disabled in the other branch, so it keeps whatever state it had.
        /// </summary>
        private void UpdateMenuState(object sender, CancelEventArgs e)
        {
            if (this.treeView.SelectedItem is CallNode2)
            {
                expandAllMenuItem.Enabled = true;
                selectChildMenuItem.Enabled = true;
                selectParentMenuItem.Enabled = true;
                openSourceMenuItem.Enabled = true;
                showSourceMenuItem.Enabled = true;
                openDetailsMenuItem.Enabled =
                    Program.ShowDialogs ||
                    MainForm.Instance.CallHistoryAvailable;
            }
            else
            {
                selectChildMenuItem.Enabled = false;
                selectParentMenuItem.Enabled = false;
                openSourceMenuItem.Enabled = false;
                openDetailsMenuItem.Enabled = false;
                showSourceMenuItem.Enabled = false;
            }
        }

        private void OpenSourceView(object sender, EventArgs e)
        {
            try
            {
                TraceViewer.Settings.FormMain.SourceView.Show();
            }
            catch (Exception exception)
            {
                MainForm.LogException(exception);
            }
        }

        /// <summary>
        /// Opens the selected function by module and name through the host; any other selection
        /// does nothing.
        /// </summary>
        private void OpenSelectedItemLocation(object sender, EventArgs evt)
        {
            try
            {
                if (!(this.treeView.SelectedItem is CallNode2))
                {
                    return;
                }

                CallNode2 row = (CallNode2)this.treeView.SelectedItem;

                Program.Host.OpenLocation(
                    row.function.Module,
                    row.function.Name);
            }
            catch (Exception exception)
            {
                MainForm.LogException(exception);
            }
        }

        /// <summary>
        /// Asks the host to show details for the selected function's name; any other selection does
        /// nothing.
        /// </summary>
        private void ShowSelectedDetails(object sender, EventArgs evt)
        {
            try
            {
                if (!(this.treeView.SelectedItem is CallNode2))
                {
                    return;
                }

                CallNode2 row = (CallNode2)this.treeView.SelectedItem;

                Program.Host.ShowDetails(row.function.Name);
            }
            catch (Exception exception)
            {
                MainForm.LogException(exception);
            }
        }

        /// <summary>
        /// Passes a one-column list holding only the percent column to CopyRowsToClipboard, with
        /// FillCellData supplying the cell values.
        /// </summary>
        private void RefreshPercentColumn(object sender, EventArgs evt)
        {
            List<Column> columns = new List<Column>();
            columns.Add(PercentColumn);

            TraceView.CopyRowsToClipboard<CallNode2>(treeView, columns, SearchFailed, null, new GetCellDataHandler(FillCellData), false);
        }

        private void ExportSelection(object sender, EventArgs evt)
        {
            try
            {
                if (this.treeView.SelectedItem == null)
                    return;

                // Only CallNode2 items contribute descriptors, so a selection with none of them
                // exports an empty list.
                List<FunctionDescriptor> selected = new List<FunctionDescriptor>();
                foreach (object obj in this.treeView.SelectedItems)
                {
                    CallNode2 row = obj as CallNode2;
                    if (row != null)
                        selected.Add(row.descriptor);
                }

                Program.Host.ExportFunctions(selected);
            }
            catch (Exception exception)
            {
                MainForm.LogException(exception);
            }
        }

        /// <summary>
        /// Reports whether CountMatches found at least one node. It enables find-next and
        /// find-previous whatever the result.
        /// </summary>
        public bool CanExport(SearchCriteria param)
        {
            bool found = CountMatches(param) > 0;
            findNextMenuItem.Enabled = true;
            findPreviousMenuItem.Enabled = true;
            return found;
        }

        private int CountMatches(SearchCriteria param)
        {
            string SearchText = param.SearchText;
            bool IgnoreCase = param.IgnoreCase;
            bool UseRegEx = param.UseRegex;
            bool bOnlyStartMatch = param.OnlyStartMatch;

            // The four criteria are formatted into one key. An equal key with a live cache means
            // the same query, so the cached list is reset and its count returned without searching
            // again.
            string queryRegex = string.Format(SpeedTraceLocalizableStrings.InternalizePelrezaCompatible, SearchText, IgnoreCase, UseRegEx, bOnlyStartMatch);

            if (cachedResults != null && queryRegex == lastSearchKey)
            {
                cachedResults.Reset();
                return cachedResults.Count;
            }
            else
            {
                // A new key drops the old cache before the search runs.
                cachedResults = null;
                lastSearchKey = queryRegex;
            }

                NodeList<CallNode2> results = new NodeList<CallNode2>();
                try
                {
                    currentQuery = param;
                    FilterHost.FindMatches(
                        SearchText,
                        IgnoreCase,
                        -1,
                        ref results);
                    cachedResults = results;

                    if (cachedResults != null)
                    {
                        // Sorting with nodeComparer makes FirstActive the first match in that
                        // order.
                        cachedResults.Sort(nodeComparer);
                    }
                }
                catch (Exception exception)
                {
                    // On failure SearchFailed is raised as completed, and the partial result list
                    // is still cached under the new key.
                    MainForm.LogException(exception);
                    SearchFailed?.Invoke(this, ProgressEventArgs.Completed);
                    cachedResults = results;
                }

                if (cachedResults != null && cachedResults.Count == 0)
                {
                    return 0;
                }

                if (cachedResults != null)
                {
                    cachedResults.Reset();
                    // Selects the tree row of the first active match.
                    CallNode2 summaryTimelineRow = (CallNode2)cachedResults.FirstActive;

                    this.treeView.SelectedRow = this.treeView.FindRow(summaryTimelineRow);
                }

                // If no row was found, the method calls itself with the same criteria. Because the
                // key now matches and a cache is set, that call takes the cached branch and
                // returns the count.
                if (this.treeView.SelectedRow == null)
                    return CountMatches(param);

                return results.Count;
        }

        /// <summary>
        /// Searches forward from the row after the selection, so a repeated call moves on to the
        /// next match instead of matching the current row again.
        /// </summary>
        public bool CanPrint(SearchCriteria param)
        {
            currentQuery = param;
            string SearchText = param.SearchText;
            bool IgnoreCase = param.IgnoreCase;
            bool UseRegEx = param.UseRegex;

            // Plain text is wrapped with the separator before matching; regex text is passed as
            // is.
            if (UseRegEx == false)
                SearchText = TraceView.WrapWithSeparator(SearchText);

            // With IgnoreCase, both the pattern and each row's value are lower-cased before
            // comparison.
            if (IgnoreCase)
                SearchText = SearchText.ToLower();


            Row searchStartRow = this.treeView.SelectedRow ?? treeView.RootRow;

            for (Row r = GetNextRow(searchStartRow); r != null; r = GetNextRow(r))
            {
                // The compared text is the node's sourceId for a CallNode2, the item itself for a
                // string, and ToString for anything else.
                CallNode2 summaryTimelineRow = r.Item as CallNode2;
                string value;
                if (summaryTimelineRow != null)
                    value = summaryTimelineRow.sourceId;
                else if (r.Item is string)
                    value = (string)r.Item;
                else
                    value = r.Item.ToString();

                if (IgnoreCase)
                    value = value.ToLower();

                if (TextMatcher.IsMatch(SearchText, value))
                {
                    findNextMenuItem.Enabled = true;
                    findPreviousMenuItem.Enabled = true;
                    this.treeView.SelectedRow = r;
                    treeView.Refresh();
                    return true;
                }
            }

            // When nothing matches, only find-next is enabled here and the selection is left
            // unchanged.
            findNextMenuItem.Enabled = true;
            treeView.Refresh();
            return false;
        }

        /// <summary>
        /// Gives the next row in pre-order: the first child if there is one, else the next sibling
        /// of this row or of its nearest ancestor that has one.
        /// </summary>
        private static Row GetNextRow(Row source)
        {
            if (source.ChildItems.Count > 0)
                return source.ChildRowByIndex(0);

            Row next = GetNextSibling(source);

            return next;
        }

        /// <summary>
        /// Climbs through parents until one has a later sibling. For a last child whose parent is
        /// also a last child, it returns the grandparent's next sibling; at the root it returns
        /// null, which ends the search.
        /// </summary>
        private static Row GetNextSibling(Row source)
        {
            int i = source.ChildIndex;
            Row parent = source.ParentRow;
            if (parent == null)
                return null;
            i++;
            if (parent.ChildItems.Count > i)
            {
                return parent.ChildRowByIndex(i);
            }
            else
            {
                return GetNextSibling(parent);
            }
        }

        /// <summary>
        /// Mirrors CanPrint but walks backward. With no selection it starts from the final row in
        /// depth-first order.
        /// </summary>
        public bool CanSelect(SearchCriteria param)
        {
            currentQuery = param;
            string SearchText = param.SearchText;
            bool IgnoreCase = param.IgnoreCase;
            bool UseRegEx = param.UseRegex;

            if (UseRegEx == false)
                SearchText = TraceView.WrapWithSeparator(SearchText);

            if (IgnoreCase)
                SearchText = SearchText.ToLower();


            Row searchStartRow = this.treeView.SelectedRow ?? GetLastDescendant(treeView.RootRow);

            for (Row r = GetPreviousRow(searchStartRow); r != null; r = GetPreviousRow(r))
            {
                // A row without an item ends the search as not found, without refreshing or
                // focusing the tree.
                if (r.Item == null)
                {
                    this.findPreviousMenuItem.Enabled = true;
                    return false;
                }
                string value;
                CallNode2 summaryTimelineRow = r.Item as CallNode2;
                if (summaryTimelineRow != null)
                    value = summaryTimelineRow.sourceId;
                else if (r.Item is string)
                    value = (string)r.Item;
                else
                    value = r.Item.ToString();

                if (IgnoreCase)
                    value = value.ToLower();

                if (TextMatcher.IsMatch(SearchText, value))
                {
                    findNextMenuItem.Enabled = true;
                    findPreviousMenuItem.Enabled = true;
                    this.treeView.SelectedRow = r;
                    treeView.Refresh();
                    return true;
                }
            }

            // When nothing matches, only find-previous is enabled, and the tree is refreshed and
            // focused.
            findPreviousMenuItem.Enabled = true;
            treeView.Refresh();
            treeView.Focus();
            return false;
        }

        /// <summary>
        /// Follows last children down to a leaf; a row with no children is returned as is.
        /// </summary>
        private static Row GetLastDescendant(Row r)
        {
            while (true)
            {
                if (r.ChildItems.Count <= 0)
                    return r;
                r = r.ChildRowByIndex(r.ChildItems.Count - 1);
            }
        }


        /// <summary>
        /// Gives the previous row in pre-order. For children A (with child A1) and B under one
        /// parent, the row before B is A1 and the row before A is the parent; at the root it
        /// returns null.
        /// </summary>
        private static Row GetPreviousRow(Row source)
        {
            int i = source.ChildIndex;
            Row parent = source.ParentRow;
            if (parent == null)
                return null;
            i--;
            if (0 > i)
            {
                return parent;
            }
            else
            {
                return GetDeepestLastRow(parent.ChildRowByIndex(i));
            }
        }

        /// <summary>
        /// Recursive form of the same walk down last children to the deepest leaf.
        /// </summary>
        private static Row GetDeepestLastRow(Row source)
        {
            if (source.ChildItems.Count <= 0)
                return source;

            return GetDeepestLastRow(source.ChildRowByIndex(source.ChildItems.Count - 1));
        }

        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool CanShow(SearchCriteria param)
        {
            return false;
        }

        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool CanCopy(SearchCriteria param)
        {
            return false;
        }

        /// <summary>
        /// Adds no entries to the supplied menu list.
        /// </summary>
        public void BuildMenu(ArrayList result)
        {
        }
    }
}
