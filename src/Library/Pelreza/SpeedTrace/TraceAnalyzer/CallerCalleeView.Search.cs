/*
 * Searches the caller/callee view's two virtual trees by row name, stepping forward or backward to
 * the next match or gathering every match into the find results. MarkNext and MarkPrevious use
 * whichever of parentTree and calleeTree has focus as the shared activeTree. They normalize the
 * pattern, then walk rows in depth-first pre-order (forward) or its reverse (backward), testing
 * each name with Utility.IsMatch. A hit becomes the selected row. Two nested timer helpers wait
 * until the view and one of its browsers exist, then run that side's sort-column handler once.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Pelreza.SpeedTrace.TraceProcessing.Common;
using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
    {
        #region ISearchCaller Members

        public bool MarkNext(SearchEventArgs e)
        {
            // When neither tree has focus, activeTree stays on the tree used by the previous
            // search.
            if (parentTree.Focused)
                activeTree = parentTree;
            else if (calleeTree.Focused)
                activeTree = calleeTree;

            searchArgs = e;
            string searchString = e._searchstring;
            bool caseSensitive = e._caseSensitive;
            bool wholeWorldSearch = e._matchWholeWorldSearch;
            bool showPelrezaSources = e._useAutoFSL;
            
            // Without whole-word matching, the pattern goes through TraceView.WrapWithWildcards
            // before any row is tested.
            if (!wholeWorldSearch)
                searchString = TraceView.WrapWithWildcards(searchString);

            // Case-insensitive search lowercases both this pattern and each row name below, so
            // "Foo" and "FOO" both compare as "foo".
            if (!caseSensitive)
                searchString = searchString.ToLower();

            // The start row itself is never tested; only rows after it are. With no selection the
            // walk begins below the root.
            Row startSearchFromRow = activeTree.SelectedRow != null
                ? activeTree.SelectedRow
                : activeTree.RootRow;
            Row currentRow = GetNextRow(startSearchFromRow);

            while (currentRow != null)
            {
                // A DictionaryEntry holding a MethodProfile is named through the method table with
                // the current namespace and signature options. Any other DictionaryEntry, or any
                // exception from the cast to CallTreeNode, leaves an empty name.
                string rowItemString = "";
                try
                {
                    if (currentRow.Item is DictionaryEntry)
                    {
                        DictionaryEntry item = ((DictionaryEntry) currentRow.Item);
                        if (item.Value is MethodProfile)
                        {
                            rowItemString = TraceProfilersInfo.InfoMain.MethodTable.GetName(((MethodProfile)item.Value).MethodId, FormMain.ShowNamespaces, FormMain.ShowSignatures);
                        }
                    }
                    else
                    {
                        rowItemString = ((CallTreeNode) currentRow.Item).Name;
                    }
                }
                catch
                {
                    rowItemString = "";
                }
                if(!caseSensitive)
                    rowItemString = rowItemString.ToLower();

                // On a match both menu items are enabled, the row is selected and the tree is
                // repainted.
                if (Utility.IsMatch(searchString, rowItemString))
                {
                    callerMenuItem.Enabled = true;
                    calleeMenuItem.Enabled = true;
                    activeTree.SelectedRow = currentRow;
                    activeTree.Refresh();
                    return true;
                }

                currentRow = GetNextRow(currentRow);
            }

            // Reaching the end of the tree leaves the selection unchanged and enables only
            // callerMenuItem.
            callerMenuItem.Enabled = true;
            activeTree.Refresh();
            return false;
        }

        /// <summary>
        /// Returns the pre-order successor: the first child if there is one, otherwise the next
        /// sibling of the nearest ancestor that has one. It returns null after the last row.
        /// </summary>
        private Row GetNextRow(Row currentRow)
        {
            if (currentRow.ChildItems != null)
            {
                if (currentRow.ChildItems.Count > 0)
                {
                    return currentRow.ChildRowByIndex(0);
                }
            }
            return GetNextRowInParent(currentRow);
        }

        private Row GetNextRowInParent(Row currentRow)
        {
            // Climbs recursively until some ancestor has a later sibling. It returns null once it
            // reaches a row with no parent.
            int index = currentRow.ChildIndex;
            Row parentRow = currentRow.ParentRow;
            if (parentRow == null)
            {
                return null;
            }

            index++;
            // For example, a row at ChildIndex 2 of 3 children yields index 3, which is not below
            // Count 3, so the search moves up to the parent.
            if (parentRow.ChildItems.Count > index)
            {
                return parentRow.ChildRowByIndex(index);
            }
            return GetNextRowInParent(parentRow);
        }

        public bool MarkPrevious(SearchEventArgs e)
        {
            if (parentTree.Focused)
                activeTree = parentTree;
            else if (calleeTree.Focused)
                activeTree = calleeTree;

            searchArgs = e;
            string searchString = e._searchstring;
            bool caseSensitive = e._caseSensitive;
            bool wholeWorldSearch = e._matchWholeWorldSearch;
            bool showPelrezaSources = e._useAutoFSL;
            if (!wholeWorldSearch)
                searchString = TraceView.WrapWithWildcards(searchString);

            if (!caseSensitive)
                searchString = searchString.ToLower();

            // With no selection, the backward walk starts at the deepest last row, so the search
            // runs from the bottom of the tree upward.
            Row startSearchFromRow =  activeTree.SelectedRow;
            if (startSearchFromRow == null)
                startSearchFromRow = GetLastDescendantRow(activeTree.RootRow);
            Row currentRow = GetPreviousRow(startSearchFromRow);

            while (currentRow != null)
            {
                // A row whose Item is null ends the backward search at once, returning false with
                // only calleeMenuItem enabled.
                if (currentRow.Item == null)
                {
                    calleeMenuItem.Enabled = true;
                    return false;
                }
                string rowItemString = "";
                try
                {
                    if (currentRow.Item is DictionaryEntry)
                    {
                        DictionaryEntry item = ((DictionaryEntry) currentRow.Item);

                        if (item.Value is MethodProfile)
                        {
                            rowItemString = TraceProfilersInfo.InfoMain.MethodTable.GetName(((MethodProfile)item.Value).MethodId, FormMain.ShowNamespaces, FormMain.ShowSignatures);
                        }
                    }
                    else
                    {
                        rowItemString = ((CallTreeNode) currentRow.Item).Name;
                    }
                }
                catch
                {
                    rowItemString = "";
                }
                if(!caseSensitive)
                    rowItemString = rowItemString.ToLower();

                if (Utility.IsMatch(searchString, rowItemString))
                {
                    callerMenuItem.Enabled = true;
                    calleeMenuItem.Enabled = true;
                    activeTree.SelectedRow = currentRow;
                    activeTree.Refresh();
                    return true;
                }

                currentRow = GetPreviousRow(currentRow);
            }

            calleeMenuItem.Enabled = true;
            activeTree.Refresh();
            return false;
        }

        /// <summary>
        /// Iterative descent through last children. It returns the row itself when it has no
        /// children.
        /// </summary>
        private static Row GetLastDescendantRow(Row lastRow)
        {
            while (true)
            {
                if (lastRow.ChildItems == null || lastRow.ChildItems.Count <= 0) return lastRow;
                lastRow = lastRow.ChildRowByIndex(lastRow.ChildItems.Count - 1);
            }
        }

        /// <summary>
        /// Returns the reverse pre-order predecessor: the deepest last descendant of the previous
        /// sibling, or the parent when this is the first child. It returns null for the root, so
        /// the walk stops after passing the root.
        /// </summary>
        private Row GetPreviousRow(Row currentRow)
        {
            int index = currentRow.ChildIndex;
            Row parentRow = currentRow.ParentRow;
            if (parentRow == null)
            {
                return null;
            }

            index--;
            if (0 > index)
            {
                return parentRow;
            }
            Row nextRow = parentRow.ChildRowByIndex(index);
            return GetLastDescendantRecursive(nextRow);
        }

        /// <summary>
        /// Recursive counterpart of GetLastDescendantRow. For example, if the last child has two
        /// children, the result is the second of those, provided it has none of its own.
        /// </summary>
        private Row GetLastDescendantRecursive(Row currentRow)
        {
            if (currentRow.ChildItems != null && currentRow.ChildItems.Count > 0)
            {
                Row lastRow = currentRow.ChildRowByIndex(currentRow.ChildItems.Count - 1);
                return GetLastDescendantRecursive(lastRow);
            }
            return currentRow;
        }

        /// <summary>
        /// True exactly when the collected result list is non-empty. The results themselves are
        /// shown by CollectAllMatches.
        /// </summary>
        public bool FindAll(SearchEventArgs e)
        {
            return CollectAllMatches(e).Count > 0;
        }

        /// <summary>
        /// Collects the matching call tree entries and presents them in the find results
        /// </summary>
        /// <param name="e">Search event arguments</param>
        /// <returns>array list containing found search results</returns>
        private ArrayList CollectAllMatches(SearchEventArgs e)
        {
            string searchstring = e._searchstring;
            bool casesensitivity = e._caseSensitive;
                
            if (!e._matchWholeWorldSearch)
            {
                searchstring = TraceView.WrapWithWildcards(searchstring);
                // The wrapped pattern is written back into e, so CountMatches and any later user
                // of the same arguments see the wrapped form.
                e._searchstring = searchstring;
            }

            // With no matches an empty list is returned and the find-results display is not
            // updated.
            if (CountMatches(e) == 0) return new ArrayList();

            // Results are the sorted contents of callTreeEnumerator, ordered by callTreeComparer
            // and copied into a new list.
            ArrayList callerCalleeResults = new ArrayList(CallTreeView.OptimizedArrayListSort(callTreeEnumerator, callTreeComparer));

            MainClass.FormMain.ShowFindResultsCallerCallee(callerCalleeResults);

            // The enumerator is reset after the list is built, so it can be enumerated again from
            // the start.
            callTreeEnumerator.Reset();
            return callerCalleeResults;
        }

        #endregion

        /// <summary>
        /// Empty implementation: this view stores nothing into the settings list.
        /// </summary>
        public void StoreRecentSettings(ArrayList settings)
        {
        }

        /// <summary>
        /// Timer callback holder. View and PollTimer must be set before ticks start. Each tick does
        /// nothing until both the view and its parentBrowser are created; it then stops the timer
        /// and calls OnParentSortColumnChanged with null arguments, so the handler runs once.
        /// </summary>
        private sealed class CallerCalleeReadyWaiter
        {
            public CallerCalleeView View;
            public System.Windows.Forms.Timer PollTimer;

            internal void OnPollTick(object sender, EventArgs e)
            {
                if (View.Created)
                {
                    if (View.parentBrowser.Created)
                    {
                        PollTimer.Stop();
                        View.OnParentSortColumnChanged(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Same polling pattern as CallerCalleeReadyWaiter, but it waits for childBrowser and then
        /// calls OnChildSortColumnChanged once with null arguments.
        /// </summary>
        private sealed class CalleePageLoadState
        {
            public CallerCalleeView View;
            public System.Windows.Forms.Timer PollTimer;

            internal void OnPollTick(object sender, EventArgs e)
            {
                if (View.Created)
                {
                    if (View.childBrowser.Created)
                    {
                        PollTimer.Stop();
                        View.OnChildSortColumnChanged(null, null);
                    }
                }
            }
        }
    }
}
