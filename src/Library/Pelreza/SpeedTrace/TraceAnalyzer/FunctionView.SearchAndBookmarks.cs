/*
 * Adds text search and bookmark navigation to the function call tree, plus cell formatting for
 * elimination time and styling of summary and linked rows. The find-first, mark-all and find-all
 * paths go through RunSearch, which caches sorted matches in callTreeEnumerator keyed by
 * lastSearchKey. Find-next and find-previous instead walk the tree's rows directly from the
 * current selection. A fresh search, MarkNext and MarkPrevious record their SearchEventArgs in
 * currentSearch, which the search window and not-found messages read back. Bookmarked nodes are
 * flagged with IsBookMarked and kept in the bookmarks list sorted by nodeComparer, and the
 * handlers that change that list set the bookmark buttons from its count.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;

using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using static Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView, ISearchCaller
    {
        /// <summary>
        /// Formats the two self-time columns to show the negated EliminationTime. A positive value
        /// gets the colored format and red text, zero gets the plain time-span format, and a
        /// negative value gets the negative colored format and green text. Each style copies the
        /// cell's current even or odd style and overrides only the foreground color. Other columns
        /// are left as they are.
        /// </summary>
        private static void FormatEliminationCell(GetCellDataEventArgs e, MethodProfile profile, long ticks, double scaleFactor)
        {
            Style redFontEvenStyle;
            Style redFontOddStyle;
            Style blueFontEvenStyle;
            Style blueFontOddStyle;

            redFontEvenStyle = new Style(e.CellData.EvenStyle);
            redFontOddStyle = new Style(e.CellData.OddStyle);
            redFontEvenStyle.ForeColor = Color.Red;
            redFontOddStyle.ForeColor = Color.Red;

            blueFontEvenStyle = new Style(e.CellData.EvenStyle);
            blueFontOddStyle = new Style(e.CellData.OddStyle);
            blueFontEvenStyle.ForeColor = Color.Green;
            blueFontOddStyle.ForeColor = Color.Green;

            switch (e.Column.Name)
            {
                case "colSelfTimeTicks":
                    // Negating means an EliminationTime of -500 shows as 500 in red, and an
                    // EliminationTime of 300 shows as -300 in green.
                    long minus = -profile.EliminationTime;

                    if (minus > 0)
                    {
                        e.CellData.Format = TraceView.gridFormatStringTimeSpanColored;
                        e.CellData.EvenStyle = redFontEvenStyle;                            // set red style as default
                        e.CellData.OddStyle = redFontOddStyle;                              // set red style as default
                    }
                    else if (minus == 0)
                    {
                        e.CellData.Format = TraceView.gridFormatStringTimeSpan;
                    }
                    else
                    {
                        e.CellData.Format = TraceView.gridFormatStringTimeSpanColoredNeg;
                        e.CellData.EvenStyle = blueFontEvenStyle;                           // set blue style as default
                        e.CellData.OddStyle = blueFontOddStyle;                             // set blue style as default
                    }

                    // The tick count and scale factor passed in are handed on unchanged to turn
                    // the negated value into the displayed time span.
                    e.CellData.Value = FormMain.GetTimeSpanValueByTicks(minus, ticks, scaleFactor);
                    break;
                case "colSelfTimeTicksPercentage":
                    minus = -profile.EliminationTime;

                    if (minus > 0)
                    {
                        e.CellData.Format = TraceView.gridFormatStringTimeSpanColored;
                        e.CellData.EvenStyle = redFontEvenStyle;                            // set red style as default
                        e.CellData.OddStyle = redFontOddStyle;                              // set red style as default
                    }
                    else if (minus == 0)
                    {
                        e.CellData.Format = TraceView.gridFormatStringTimeSpan;
                    }
                    else
                    {
                        e.CellData.Format = TraceView.gridFormatStringTimeSpanColoredNeg;
                        e.CellData.EvenStyle = blueFontEvenStyle;                               // set blue style as default
                        e.CellData.OddStyle = blueFontOddStyle;                                 // set blue style as default
                    }

                    // Percentage of the method's own time: minus 50 with a MethodTime_Value of 200
                    // gives 50 / 200 * 100 = 25. Both operands are doubles, so a MethodTime_Value
                    // of 0 yields infinity or NaN rather than an exception.
                    e.CellData.Value = ((double)minus / (double)profile.MethodTime_Value * 100);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns a bold 9-point Microsoft Sans Serif font scaled by the main form's
        /// PercentageZoom. The font is cached in cachedBoldFont together with the zoom it was built
        /// for, and it is rebuilt only when the zoom differs, so styling each cell does not create
        /// a new font.
        /// </summary>
        Font RegularFont
        {
            get
            {
                float zoom = (float)FormMain.Instance.PercentageZoom;

                if (cachedBoldFont != null)
                {
                    if (lastZoom == zoom)
                        return cachedBoldFont;
                }

                cachedBoldFont = new Font("Microsoft Sans Serif", 9 * zoom, FontStyle.Bold);
                lastZoom = zoom;

                return cachedBoldFont;
            }
        }

        /// <summary>
        /// Highlights summary nodes and cloned linked nodes with the bold font, a light gray
        /// background on every column except the current sort column, and dark gray text when the
        /// node has no visible children. A cloned linked node without visible children returns
        /// early and keeps its normal style, so only summary nodes can get the dark gray text. The
        /// changes are applied as a StyleDelta over both the even and odd styles, so the other
        /// style settings remain.
        /// </summary>
        void ApplyRowStyle(GetCellDataEventArgs e)
        {
            if (e.Row.Item is SummaryCallTreeNode || e.Row.Item is ClonedLinkedCallTreeNode)
            {
                CallTreeNode node;

                node = (CallTreeNode)e.Row.Item;

                if (e.Row.Item is ClonedLinkedCallTreeNode)
                {
                    if (node.VisibleChildren.Count == 0)
                    {
                        return;
                    }
                }

                StyleDelta styleDelta;
                styleDelta = new StyleDelta();

                styleDelta.Font = RegularFont;

                if (e.Column != e.Row.Tree.SortColumn)
                {
                    styleDelta.BackColor = Color.LightGray;
                }

                if (node.VisibleChildren.Count == 0)
                {
                    styleDelta.ForeColor = Color.DarkGray;
                }

                e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, styleDelta);
                e.CellData.OddStyle = new Style(e.CellData.OddStyle, styleDelta);
            }
        }

        private void OnShowSearchClick(object sender, System.EventArgs e)
        {
            try
            {
                ShowSearchWindow();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Prefills the search window with the last search string. It titles the window with the
        /// selected node's method name, formatted using the main form's namespace and signature
        /// display settings. The window is shown owned by this view when hidden, or activated if
        /// already open.
        /// </summary>
        void ShowSearchWindow()
        {            
            searchWindow.SearchString = currentSearch._searchstring;
            CallTreeNode oNode = this.treeView.SelectedItem as CallTreeNode;
            if (oNode != null)
            {
                string methodName = TraceProfilersInfo.InfoMain.MethodTable.GetName(oNode.RawData.MethodId, FormMain.ShowNamespaces, FormMain.ShowSignatures);
                searchWindow.SetTitle(methodName);
            }
            
            if (!searchWindow.Visible)
            {
                searchWindow.Show(this);
            }
            else
            {
                searchWindow.Activate();
            }
            searchWindow.BringToFront();
        }

        private void OnFindNextClick(object sender, System.EventArgs e)
        {
            try
            {
                if (MarkNext(currentSearch))
                {
                    return;
                }

                // When no later match exists, the message box is owned by this view while the
                // search window is open, and otherwise by the parent control.
                DialogResult r = MessageBox.Show(searchWindow.Visible ? (IWin32Window)this : this.Parent, "'" + currentSearch._searchstring + "' not found.", "Search Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        private void OnFindPreviousClick(object sender, System.EventArgs e)
        {
            try
            {
                if (MarkPrevious(currentSearch))
                {
                    return;
                }

                // Same not-found handling as find-next, applied to MarkPrevious and its backward
                // walk.
                DialogResult r = MessageBox.Show(searchWindow.Visible ? (IWin32Window)this : this.Parent, "'" + currentSearch._searchstring + "' not found.", "Search Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Starts a new search. Unless whole-word matching is requested, the pattern is wrapped in
        /// wildcards and written back into e._searchstring. RunSearch selects the first match. The
        /// find-next and disabled menu items are enabled whether or not anything is found, so the
        /// result only decides the return value.
        /// </summary>
        public bool MarkFirst(SearchEventArgs e)
        {
            string text = e._searchstring;
            if (e._matchWholeWorldSearch == false)
                text = TraceView.WrapWithWildcards(text);
            e._searchstring = text;

            bool result = RunSearch(e) > 0;
            if (result)
            {
                findNextMenuItem.Enabled = true;
                disabledMenuItem.Enabled = true;
                return result;
            }

            findNextMenuItem.Enabled = true;
            disabledMenuItem.Enabled = true;
            return result;
        }

        /// <summary>
        /// Runs the call-stack search over all visible roots, selects the first match and returns
        /// the number of matches. The search is skipped when the key built from the pattern, the
        /// three search options and the checked states of the expand and auto-FSL buttons equals
        /// lastSearchKey; in that case the cached enumerator is only rewound. Example: searching
        /// the same pattern twice with nothing changed returns the old count at once, while
        /// toggling expandButton forces a new search.
        /// </summary>
        int RunSearch(SearchEventArgs e)
        {
            do
            {
                string searchstring = e._searchstring;
                bool bCaseSensitiveSearch = e._caseSensitive;
                bool bMatchWholeWorldSearch = e._matchWholeWorldSearch;
                bool bUseAutoFSL = e._useAutoFSL;
                string newsearchstring = string.Format("SearchString:{0} MethodAFunctionB:{1} MethodALibraryB:{2} AutoFocusSourceLine:{3} {4} {5}", searchstring, bCaseSensitiveSearch, bMatchWholeWorldSearch, bUseAutoFSL, this.expandButton.Checked, this.autoFslButton.Checked);

                // nothing has changed, don't search again
                if ((callTreeEnumerator != null) && (newsearchstring == lastSearchKey))
                {
                    // A cached hit only rewinds the enumerator. It neither reselects the first
                    // match nor stores e in currentSearch.
                    callTreeEnumerator.Reset();
                    return callTreeEnumerator.Count;
                }

                // if the search parameters have changed, or the search has never been executed, 
                // re-execute the search function.
                callTreeEnumerator = null;
                // The key is stored before searching, so a search that throws is treated as done
                // for these parameters, and the next identical call returns whatever results were
                // collected.
                lastSearchKey = newsearchstring;

                Pelreza.SpeedTrace.TraceProcessing.Common.Enumerator<CallTreeNode> newSearchResult = new Pelreza.SpeedTrace.TraceProcessing.Common.Enumerator<CallTreeNode>();

                // Get all visible nodes
                try
                {
                    currentSearch = e;
                    // Matches are sorted with nodeComparer, the same comparer used for the
                    // bookmarks list and the find-results list, so all three share one order.
                    bool result = groupingManager.AllVisibleRoot.SearchCallstack(searchstring, bCaseSensitiveSearch, -1, ref newSearchResult);
                    callTreeEnumerator = newSearchResult;
                    if (callTreeEnumerator != null)
                        callTreeEnumerator.Sort(nodeComparer);
                }
                catch (Exception x)
                {
                    FormMain.HandleException(x);

                    // Reports completion to any progress listener so it sees the operation end
                    // even though it failed, and keeps the results collected so far.
                    if (progressHandler != null)
                        progressHandler(this, ProgressInfo.Complete);

                    callTreeEnumerator = newSearchResult;
                }

                // nothing found
                if (callTreeEnumerator != null)
                    if (callTreeEnumerator.Count == 0)
                        return 0;

                // "jump" to the first occurence of the methods
                if (callTreeEnumerator != null)
                {
                    callTreeEnumerator.Reset();
                    // After Reset the code reads Current as the first match; MarkAll and FindAll
                    // rely on the same behavior.
                    CallTreeNode node = (CallTreeNode)callTreeEnumerator.Current;

                    // FindRow may return null, leaving no selection. The loop then runs again, and
                    // because the key now matches, the second pass takes the cached branch and
                    // returns the count without selecting anything or bringing the window forward.
                    treeView.SelectedRow = treeView.FindRow(node);
                } // if found
            }
            while (treeView.SelectedRow == null);

            Pelreza.Common.ProcessHelper.BringToFront(this.Handle);
            return callTreeEnumerator.Count;
        }

        /// <summary>
        /// Finds the next matching row after the selection, or after the root row when nothing is
        /// selected, walking rows in depth-first order through NextRow. Unlike RunSearch, it does
        /// not use the cached results and does not wrap around. At the end of the tree it returns
        /// false and leaves the selection where it was. Example: with rows A, A1 and B, and A
        /// selected, A1 is checked first, then B.
        /// </summary>
        public bool MarkNext(SearchEventArgs e)
        {            
            // Save the values of the current search for the source/caller tree
            currentSearch = e;
            string searchstring = e._searchstring;
            bool bCaseSensitiveSearch = e._caseSensitive;
            bool bMatchWholeWorldSearch = e._matchWholeWorldSearch;
            bool bUseAutoFSL = e._useAutoFSL;
            if (bMatchWholeWorldSearch == false)
                searchstring = TraceView.WrapWithWildcards(searchstring);

            // Without case sensitivity, both the pattern and each row's text are lowered, so the
            // comparison ignores case.
            if (bCaseSensitiveSearch == false)
                searchstring = searchstring.ToLower();

            Row startRow = this.treeView.SelectedRow ?? treeView.RootRow;
            Row row = NextRow(startRow);

            while (row != null)
            {
                // Row text comes from the node's Name for call tree nodes, from the string itself
                // for string items, and from ToString for anything else.
                string text = "";
                CallTreeNode node = row.Item as CallTreeNode;
                if (node != null)
                    text = node.Name;
                else if (row.Item is string)
                {
                    text = (string)row.Item;
                }
                else
                {
                    text = row.Item.ToString();
                }

                if (bCaseSensitiveSearch == false)
                    text = text.ToLower();

                if (Utility.IsMatch(searchstring, text))
                {
                    findNextMenuItem.Enabled = true;
                    disabledMenuItem.Enabled = true;
                    treeView.SelectedRow = row;
                    treeView.Refresh();
                    return true;
                }
                row = NextRow(row);
            }

            findNextMenuItem.Enabled = true;

            treeView.Refresh();
            return false;
        }

        /// <summary>
        /// Returns the next row in pre-order. That is the first child if there is one; otherwise it
        /// is the next sibling of the row, or of its nearest ancestor that has one.
        /// </summary>
        Row NextRow(Row r)
        {
            // Do we have children?
            if (r.ChildItems.Count > 0)
                return r.ChildRowByIndex(0);

            // Try to compute the next item
            return NextRowAfterSubtree(r);
        }

        /// <summary>
        /// Climbs until an ancestor has a following sibling, and returns null once it passes the
        /// root, which ends the forward walk. Example: for A1, the only child of A, where A is
        /// followed by B under the root, A has no second child, so the call repeats for A and
        /// returns B.
        /// </summary>
        static Row NextRowAfterSubtree(Row r)
        {
            int index = r.ChildIndex;
            Row parent = r.ParentRow;
            if (parent == null)
                return null;
            index++;
            if (parent.ChildItems.Count > index)
                return parent.ChildRowByIndex(index);
            return NextRowAfterSubtree(parent);
        }

        /// <summary>
        /// Mirror of MarkNext that walks backwards with PreviousRow. It starts from the selection
        /// or, when nothing is selected, from the deepest last row of the tree. Reaching a row
        /// whose item is null ends the walk with false, and like MarkNext it does not wrap around.
        /// </summary>
        public bool MarkPrevious(SearchEventArgs e)
        {
            this.currentSearch = e;
            string searchstring = e._searchstring;
            bool bCaseSensitiveSearch = e._caseSensitive;
            bool bMatchWholeWorldSearch = e._matchWholeWorldSearch;
            bool bUseAutoFSL = e._useAutoFSL;
            if (bMatchWholeWorldSearch == false)
                searchstring = TraceView.WrapWithWildcards(searchstring);

            if (bCaseSensitiveSearch == false)
                searchstring = searchstring.ToLower();

            Row startSelectionRow = this.treeView.SelectedRow;
            if (startSelectionRow == null)
                startSelectionRow = LastLeafRow(this.treeView.RootRow);

            Row a = startSelectionRow;
            for (Row row = PreviousRow(a); row != null; row = PreviousRow(row))
            {
                if (row.Item == null)
                {
                    disabledMenuItem.Enabled = true;
                    return false;
                }

                string text = "";
                CallTreeNode node = row.Item as CallTreeNode;
                if (node != null)
                    text = node.Name;
                else if (row.Item is string)
                {
                    text = (string)row.Item;
                }
                else
                {
                    text = row.Item.ToString();
                }

                if (bCaseSensitiveSearch == false)
                    text = text.ToLower();

                if (Utility.IsMatch(searchstring, text))
                {
                    findNextMenuItem.Enabled = true;
                    disabledMenuItem.Enabled = true;
                    treeView.SelectedRow = row;
                    treeView.Refresh();
                    return true;
                }
            }

            disabledMenuItem.Enabled = true;

            treeView.Refresh();
            return false;
        }

        /// <summary>
        /// Follows the last child at each level down to a row without children.
        /// </summary>
        static Row LastLeafRow(Row a)
        {
            if (0 < a.ChildItems.Count)
            {
                Row child = a.ChildRowByIndex(a.ChildItems.Count - 1);
                return LastLeafRow(child);
            }

            return a;
        }

        /// <summary>
        /// Returns the row before a in pre-order. That is the deepest last descendant of its
        /// previous sibling, or its parent when a is the first child, or null at the root. Example:
        /// under root [A [A1, A2], B], the row before B is A2 and the row before A1 is A.
        /// </summary>
        static Row PreviousRow(Row a)
        {
            int index = a.ChildIndex;
            Row parent = a.ParentRow;
            if (parent == null)
                return null;
            index--;

            if (0 > index)
            {
                return parent;
            }

            Row child = parent.ChildRowByIndex(index);
            return LastDescendantRow(child);
        }

        /// <summary>
        /// Descends through last children the same way as LastLeafRow, stepping into the previous
        /// sibling's subtree.
        /// </summary>
        static Row LastDescendantRow(Row row)
        {
            if (0 < row.ChildItems.Count)
            {
                Row child = row.ChildRowByIndex(row.ChildItems.Count - 1);
                return LastDescendantRow(child);
            }

            return row;
        }

        /// <summary>
        /// Bookmarks every search match. RunSearch produces the sorted matches, then each match is
        /// flagged and appended to bookmarks, and the list is resorted. No Contains check is made
        /// here, unlike in OnAddBookmarksClick, so a node that is already bookmarked is appended
        /// again. The bookmark buttons follow the list count, and the rows are refreshed so the
        /// flags show. Returns false when nothing matches or when an exception is handled.
        /// </summary>
        public bool MarkAll(SearchEventArgs e)
        {
            try
            {
                string searchstring = e._searchstring;
                bool bCaseSensitiveSearch = e._caseSensitive;
                bool bMatchWholeWorldSearch = e._matchWholeWorldSearch;
                bool bUseAutoFSL = e._useAutoFSL;

                if (bMatchWholeWorldSearch == false)
                {
                    searchstring = TraceView.WrapWithWildcards(searchstring);
                    e._searchstring = searchstring;
                }

                int searchResult = RunSearch(e);
                if (searchResult == 0)
                    return false;

                int lLength = searchResult;
                int lStepSize = Math.Max(100, lLength) / 100;

                int lBookmarked = 0;
                // The do-while reads Current before the first MoveNext, so it relies on RunSearch
                // leaving the enumerator rewound on the first match with a non-zero count.
                do
                {
                    CallTreeNode node = (CallTreeNode)callTreeEnumerator.Current;
                    node.IsBookMarked = true;
                    bookmarks.Add(node);
                }
                while (callTreeEnumerator.MoveNext());
                bookmarks.Sort(nodeComparer);

                if (0 < bookmarks.Count)
                {
                    backButton.Enabled = true;
                    nextBookmarkButton.Enabled = true;
                    previousBookmarkButton.Enabled = true;
                }
                else
                {
                    backButton.Enabled = false;
                    nextBookmarkButton.Enabled = false;
                    previousBookmarkButton.Enabled = false;
                }

                treeView.UpdateRows();
                this.treeView.Focus();

                // Rewinds the shared enumerator so the cached results start at the first match
                // again.
                callTreeEnumerator.Reset();
                return true;
            }
            catch (Exception x)
            {
                FormMain.HandleException(x);
                return false;
            }
        }

        /// <summary>
        /// Works like MarkAll, but copies the matches into a new list, sorts it with nodeComparer
        /// and hands it to the main form's find-results display instead of bookmarking them.
        /// Find-next and the disabled menu item are enabled in both outcomes.
        /// </summary>
        public bool FindAll(SearchEventArgs e)
        {
            try
            {
                string searchstring = e._searchstring;
                bool bCaseSensitiveSearch = e._caseSensitive;
                bool bMatchWholeWorldSearch = e._matchWholeWorldSearch;
                bool bUseAutoFSL = e._useAutoFSL;

                if (bMatchWholeWorldSearch == false)
                {
                    searchstring = TraceView.WrapWithWildcards(searchstring);
                    e._searchstring = searchstring;
                }

                int searchResult = RunSearch(e);

                if (searchResult > 0)
                {
                    findNextMenuItem.Enabled = true;
                    disabledMenuItem.Enabled = true;
                }
                else
                {
                    findNextMenuItem.Enabled = true;
                    disabledMenuItem.Enabled = true;
                }

                if (searchResult == 0)
                    return false;

                int lLength = searchResult;
                int lStepSize = Math.Max(100, lLength) / 100;


                // Copy the methods to the FindResults form/control
                ArrayList results = new ArrayList();

                do
                {
                    CallTreeNode node = (CallTreeNode)callTreeEnumerator.Current;
                    results.Add(node);
                }
                while (callTreeEnumerator.MoveNext());

                results.Sort(nodeComparer);
                MainClass.FormMain.ShowFindResultsFunction(results);

                callTreeEnumerator.Reset();
                return true;
            }
            catch (Exception x)
            {
                FormMain.HandleException(x);
                return false;
            }
        }

        public void StoreRecentSettings(ArrayList v)
        {
        }

        /// <summary>
        /// Bookmarks every selected node, then resorts the list and refreshes the rows. A selected
        /// item that is not a CallTreeNode makes the foreach cast throw; the catch reports it, and
        /// nodes handled before it stay bookmarked. The buttons are updated after the try block so
        /// they match the list even when an exception occurred.
        /// </summary>
        private void OnAddBookmarksClick(object sender, System.EventArgs e)
        {
            try
            {
                // Mark all the current selected methods as bookmarked; a method already in the
                // list is not added again.
                foreach (CallTreeNode node in this.treeView.SelectedItems)
                {
                    node.IsBookMarked = true;
                    if (!bookmarks.Contains(node))
                        bookmarks.Add(node);
                }
                bookmarks.Sort(nodeComparer);
                treeView.UpdateRows();
            }
            catch (Exception x)
            {
                FormMain.HandleException(x);
            }

            if (bookmarks.Count == 0)
            {
                backButton.Enabled = false;
                nextBookmarkButton.Enabled = false;
                previousBookmarkButton.Enabled = false;
            }
            else
            {
                backButton.Enabled = true;
                nextBookmarkButton.Enabled = true;
                previousBookmarkButton.Enabled = true;
            }
        }

        /// <summary>
        /// Unflags each selected node and removes it from the list. With an empty list it returns
        /// before touching the buttons.
        /// </summary>
        private void OnRemoveBookmarksClick(object sender, System.EventArgs e)
        {
            try
            {
                if (bookmarks.Count == 0)
                    return;

                foreach (CallTreeNode node in this.treeView.SelectedItems)
                {
                    node.IsBookMarked = false;
                    bookmarks.Remove(node);
                }
                treeView.UpdateRows();
            }
            catch (Exception x)
            {
                FormMain.HandleException(x);
            }

            if (bookmarks.Count == 0)
            {
                backButton.Enabled = false;
                nextBookmarkButton.Enabled = false;
                previousBookmarkButton.Enabled = false;
            }
            else
            {
                backButton.Enabled = true;
                nextBookmarkButton.Enabled = true;
                previousBookmarkButton.Enabled = true;
            }
        }

        /// <summary>
        /// Clears bookmarks by looking each one up again by method id and thread id, then
        /// unflagging the node that lookup returns rather than the stored object. A lookup that
        /// returns null is skipped. The list is then emptied, so the buttons end up disabled unless
        /// an exception stopped the loop first.
        /// </summary>
        private void OnClearBookmarksClick(object sender, System.EventArgs e)
        {
            try
            {
                if (bookmarks.Count == 0)
                    return;

                foreach (Object o in bookmarks)
                {
                    CallTreeNode node = (CallTreeNode)o;
                    CallTreeNode x = FindNodeByMethod(node.RawData.MethodId, node.RawData.ThreadID);

                    // This can be null because some nodes may be deleted
                    if (x != null)
                        x.IsBookMarked = false;
                }
                bookmarks.Clear();
                treeView.UpdateRows();
            }
            catch (Exception x)
            {
                FormMain.HandleException(x);
            }

            if (bookmarks.Count == 0)
            {
                backButton.Enabled = false;
                nextBookmarkButton.Enabled = false;
                previousBookmarkButton.Enabled = false;
            }
            else
            {
                backButton.Enabled = true;
                nextBookmarkButton.Enabled = true;
                previousBookmarkButton.Enabled = true;
            }
        }

        /// <summary>
        /// Selects the bookmark after the selected node in bookmarks order. It starts at index 0
        /// when nothing is selected and wraps to 0 after the last bookmark. Example: with three
        /// bookmarks and the one at index 2 selected, the search starts at 0. ShowMethod is tried
        /// on each candidate by method id and thread id, and the first success ends the loop.
        /// Otherwise the loop moves forward while the candidate is not visible and the end is not
        /// reached, without wrapping a second time.
        /// </summary>
        private void OnNextBookmarkClick(object sender, System.EventArgs e)
        {
            try
            {
                if (bookmarks.Count == 0)
                    return;

                int index;

                // compute the index of the currently selected method. "Next" is the next index.
                if (this.treeView.SelectedItem != null)
                    index = FindNodeIndex(this.treeView.SelectedItem as CallTreeNode);
                else
                    index = -1;

                if (index < bookmarks.Count - 1)
                    index++;
                else
                    index = 0;

                // Find the next visible method
                CallTreeNode node;
                do
                {
                    node = bookmarks[index] as CallTreeNode;

                    if (node != null)
                    {
                        if (ShowMethod(node.RawData.MethodId, node.RawData.ThreadID) == true)
                            break;
                    }

                    index++;

                    // A non-CallTreeNode entry stops the loop here, before the IsVisible check
                    // would dereference it.
                    if (node == null)
                        break;
                }
                while ((node.IsVisible == false) && (index < bookmarks.Count));
            }
            catch (Exception x)
            {
                FormMain.HandleException(x);
            }
        }

        /// <summary>
        /// Backward counterpart of OnNextBookmarkClick. With nothing selected, the index starts at
        /// bookmarks.Count, so the first step lands on the last bookmark; from index 0 it wraps to
        /// the last. The loop then moves toward index 0 while the candidate is not visible, stops
        /// at the first ShowMethod success and never wraps again.
        /// </summary>
        private void OnPreviousBookmarkClick(object sender, System.EventArgs e)
        {
            try
            {
                if (bookmarks.Count == 0)
                    return;

                int index;

                // compute the index of the currently selected method. "Previous" is the previous index.
                if (this.treeView.SelectedItem != null)
                    index = FindNodeIndex(this.treeView.SelectedItem as CallTreeNode);
                else
                    index = bookmarks.Count;

                if (index > 0)
                    index--;
                else
                    index = bookmarks.Count - 1;

                // Find the previous visible method
                CallTreeNode node;
                do
                {
                    node = bookmarks[index] as CallTreeNode;

                    if (node != null)
                    {
                        if (ShowMethod(node.RawData.MethodId, node.RawData.ThreadID) == true)
                            break;
                    }

                    index--;
                }
                while ((node.IsVisible == false) && (index >= 0));
            }
            catch (Exception x)
            {
                FormMain.HandleException(x);
            }
        }
    }
}
