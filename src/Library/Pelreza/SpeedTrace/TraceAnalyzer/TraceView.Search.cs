/*
 * Searches the trace tree for call nodes that match a SearchEventArgs pattern, moves the selection
 * to a hit, and can list or bookmark every hit. MarkFirst, MarkAll and FindAll wrap the pattern
 * and call CountMatches. CountMatches runs one full search from rootNode, caches the results in
 * nodeEnumerator under lastSearchKey and selects the first visible hit. MarkNext and MarkPrevious
 * instead step node by node from the current selection with the same matching rules, and only drop
 * the cache when the key has changed. currentSearch keeps the last SearchEventArgs for the find
 * menu handlers, and progressHandler and cancelCheck report on and stop long walks.
 */
using System;
using System.Collections;
using System.Runtime;
using System.Text;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Localization;
using Pelreza.RuntimeAnalyzer.Search;



namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class TraceView : DockContent, IAnalysisView, ISearchCaller
    {
        /// <summary>
        /// Fills the search dialog with the last search string, then replaces it with the selected
        /// node's name when a TraceNode is selected. Show(this) makes the view the dialog's owner
        /// on first use; an already visible dialog is only activated.
        /// </summary>
        private void ShowSearchWindow()
        {
            analysisState.SearchDialogText = currentSearch._searchstring;
            TraceNode selectedNode = traceTree.SelectedItem as TraceNode;
            if (selectedNode != null)
            {
                analysisState.SetTextToSearch(selectedNode.Name);
            }
            analysisState.FocusedToTextBox = true;
            if (!analysisState.Visible)
                analysisState.Show(this);
            else
                analysisState.Activate();

            analysisState.BringToFront();
        }

        /// <summary>
        /// Repeats currentSearch forward through MarkNext. When no further match exists it tells
        /// the user, parenting the message box to this view while the search dialog is open and to
        /// Parent otherwise. Exceptions go to FormMain.HandleException instead of leaving the event
        /// handler.
        /// </summary>
        private void OnFindNextClicked(object sender, EventArgs e)
        {
            try
            {
                if (!MarkNext(currentSearch))
                {
                    if (analysisState.Visible)
                        UIMessageBox.Show(this, StringPool.GetString(81732) + currentSearch._searchstring + StringPool.GetString(81819), "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        UIMessageBox.Show(Parent, StringPool.GetString(81732) + currentSearch._searchstring + StringPool.GetString(81819), "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
            catch (Exception x)
            {
                FormMain.HandleException(x);
            }
        }
        /// <summary>
        /// Backward counterpart of OnFindNextClicked using MarkPrevious; the returned DialogResult
        /// is not used.
        /// </summary>
        private void OnFindPreviousClicked(object sender, EventArgs e)
        {
            try
            {
                if (!MarkPrevious(currentSearch))
                {
                    if (analysisState.Visible)
                    {
                        DialogResult dr = UIMessageBox.Show(this, StringPool.GetString(81732) + currentSearch._searchstring + StringPool.GetString(81819), "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                    else
                    {
                        DialogResult dr = UIMessageBox.Show(Parent, StringPool.GetString(81732) + currentSearch._searchstring + StringPool.GetString(81819), "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                }
            }
            catch (Exception x)
            {
                FormMain.HandleException(x);
            }
        }

        /// <summary>
        /// Turns a pattern into a substring match by ensuring a leading and trailing asterisk
        /// without doubling them. "Foo" gives "*Foo*", "*Foo" gives "*Foo*", and "*Foo*" stays as
        /// it is. Because it is idempotent, it can be applied again to a string already stored back
        /// into SearchEventArgs.
        /// </summary>
        internal static string WrapWithWildcards(string org)
        {
            if (!org.StartsWith("*"))
                org = "*" + org;
            if (!org.EndsWith("*"))
                org += "*";
            return org;
        }

        /// <summary>
        /// Starts a new search: CountMatches counts all hits and selects the first visible one, and
        /// the result says whether any exist.
        /// </summary>
        public bool MarkFirst(SearchEventArgs e)
        {
            String match = e._searchstring;
            if (!e._matchWholeWorldSearch)
            {
                match = WrapWithWildcards(match);
                // The wrapped pattern is written back into the args, so later MarkNext and
                // MarkPrevious calls with the same args build the same cache key from the already
                // wildcarded string.
                e._searchstring = match;
            }
            
            
            
            bool found = CountMatches(e) > 0;
            if (found)
            {

                findNextMenuItem.Enabled = true;

                findPreviousMenuItem.Enabled = true;
 
            }
            else
            {

                findNextMenuItem.Enabled = true;

                findPreviousMenuItem.Enabled = true;
            }
            
            // Redraws the tree with the new selection and gives it keyboard focus; the focus
            // result is not used.
            traceTree.Refresh();
            bool focused = traceTree.Focus();
            return found;
        }

        /// <summary>
        /// Returns the number of matching nodes and selects the first one. Results are cached in
        /// nodeEnumerator under a key built from the pattern and the three flags. An identical key
        /// with a cached enumerator only rewinds it and returns its count, without touching the
        /// selection.
        /// </summary>
        private int CountMatches(SearchEventArgs e)
        {
            
            String listKey;

            


            // The loop repeats only when no row could be selected. On the second pass the key
            // equals lastSearchKey and the enumerator is set, so it returns the cached count at
            // once with the selection left empty. It therefore runs at most twice.
            do 
            {
                // For example, pattern "*Foo*", not case sensitive, not whole word and no data
                // search gives the key "*Foo*-False-False-False".
                listKey =
                    string.Format("{0}-{1}-{2}-{3}",
                    e._searchstring, e._caseSensitive, e._matchWholeWorldSearch, e._dataSearch);

                if (nodeEnumerator != null)
                {
                    if (listKey == lastSearchKey)
                    {
                        nodeEnumerator.Reset();
                        return nodeEnumerator.Count;
                    }
                }
                nodeEnumerator = null;
                // The key is recorded before searching, so even a search that throws leaves its
                // partial results cached under it.
                lastSearchKey = listKey;
                Enumerator<TraceNode> searchResults = new Enumerator<TraceNode>();

                try
                {
                    // currentSearch is set before the search so the menu handlers repeat this
                    // search even if it fails.
                    currentSearch = e;
                    // SearchCallstack collects every matching node under rootNode into
                    // searchResults.
                    rootNode.SearchCallstack(e, -1, ref searchResults);
                    nodeEnumerator = searchResults;
                }
                catch (Exception ex)
                {
                    FormMain.HandleException(ex);
                    // After a failure the progress display is closed and whatever results were
                    // collected are kept, so the count below may be partial.
                    if (progressHandler != null)
                    {
                        progressHandler(this, ProgressInfo.Complete);
                    }
                    nodeEnumerator = searchResults;
                }
                

                if (nodeEnumerator.Count == 0)
                {
                    return 0;
                }

                // Current is read straight after Reset as the first match. MarkAll walks the
                // results the same way, starting at Current and advancing with MoveNext.
                nodeEnumerator.Reset();

                TraceNode firstNode = (TraceNode)nodeEnumerator.Current;

                ArrayList path = GetPathForNode(firstNode);


                // Only a visible hit with a path is revealed and selected; otherwise the selection
                // is cleared, which makes the loop run again.
                if (firstNode.IsVisible && path != null)
                {
                    Row row = traceTree.FindRow(path);
                    if (row != null)
                    {                        
                        row.ExpandAncestors();
                        row.EnsureVisible();
                    }

                    traceTree.SelectedRow = row;
                }
                else
                {
                    traceTree.SelectedRow = null;
                }
                
            } while(traceTree.SelectedRow == null);


            
            return nodeEnumerator.Count;
        }

        /// <summary>
        /// Walks forward from the current selection through NextNode until a visible node matches,
        /// then selects it and returns true. It returns false at the end of the tree or on cancel.
        /// It compares nodes one by one and does not read the nodeEnumerator cache.
        /// </summary>
        public bool MarkNext(SearchEventArgs e)
        {
            currentSearch = e;

            String search, itemString;

            search = e._searchstring;
            if (!e._matchWholeWorldSearch)
                search = WrapWithWildcards(search);
            // For a case-insensitive search both the pattern and every compared text are
            // lowercased, so Utility.IsMatch sees a single case.
            if (!e._caseSensitive)
                search = search.ToLower();


            


            TraceNode nextset = null;

            // With no selected row the walk starts from the root's first child.
            if (traceTree.SelectedRow == null)
            {
                nextset = traceTree.RootItem as TraceNode;
                if (nextset != null)
                    if (nextset.Children.Count > 0)
                        nextset = nextset.Children[0] as TraceNode;
            }
            if (nextset == null)
                nextset = traceTree.SelectedItem as TraceNode;

            // A selected row whose item is not a TraceNode is replaced by its nearest ancestor row
            // that holds one.
            if (nextset == null)     //No nodes actually selected, could be the case that a node higher in tree is selected
            {
                Row row = traceTree.SelectedRow;

                while ((row?.ParentRow) != null)
                {
                    row = row.ParentRow;
                    nextset = row.Item as TraceNode;
                    if (nextset != null)
                        break;
                }
            }



            string listKey =
                string.Format("{0}-{1}-{2}-{3}",
                e._searchstring, e._caseSensitive, e._matchWholeWorldSearch, e._dataSearch);

            // A changed key discards the cached results, so the next CountMatches reruns the full
            // search instead of returning hits for an older pattern.
            if (listKey != lastSearchKey)
            {
                nodeEnumerator = null;
                lastSearchKey = listKey;
            }

            if (nextset == null)
                // Go to root node to find matches
                nextset = traceTree.RootItem as TraceNode;


            

            int i = 0;
            TraceNode currentNode = nextset;

            ProgressInfo progressInfo = new ProgressInfo
            {
                Progress = 0,
                Text = "Searching for : " + search + "..."
            };
            DateTime lastUpdate = DateTime.Now;


            // The loop advances before testing, so the start node itself is never compared, and a
            // repeated Find Next moves past the current hit.
            do
            {
                currentNode = currentNode.NextNode;
                i++;

                if (progressHandler != null)
                {
                    // Progress is steps taken over all calls under the root; for example, 250
                    // steps in a 1000-call trace gives 0.25.
                    progressInfo.Progress = (double)i / (double)rootNode.CallsInBranch;

                    // Updates are throttled to one per 100 ms, and cancellation is checked only at
                    // those moments, so a cancel takes effect at the next update.
                    if (DateTime.Now - lastUpdate > TimeSpan.FromMilliseconds(100))
                    {
                        progressHandler(this, progressInfo);
                        lastUpdate = DateTime.Now;

                        if (cancelCheck(this))
                        {
                            progressHandler(this, ProgressInfo.Complete);
                            findNextMenuItem.Enabled = true;

                            traceTree.Refresh();
                            traceTree.Focus();
                            return false;
                        }
                    }
                }
                // Running off the end of the tree closes the progress display and reports no
                // match; the walk does not wrap around to the start.
                if (currentNode == null)
                {
                    if (progressHandler != null)
                        progressHandler(this, ProgressInfo.Complete);
                    findNextMenuItem.Enabled = true;

                    traceTree.Refresh();
                    traceTree.Focus();
                    return false;
                }


                // No sense in searching if not visible due to filtering etc.
                if( currentNode.IsVisible )
                {
                    // Patterns that contain an asterisk are matched against FullName, all others
                    // against Name. Every pattern that is not whole word has been wrapped, so
                    // "foo" becomes "*foo*" and is tested against FullName, while a whole-word
                    // "Foo" is tested against Name.
                    itemString = currentNode.Name;

                    if (search.Contains("*"))
                    {
                        itemString = currentNode.FullName;
                    }

                    if (!e._caseSensitive)
                        itemString = itemString.ToLower();
                                        

                    
                    bool match = Utility.IsMatch(search, itemString);
                    // With data search, the argument text and then the result text are tried only
                    // while there is still no match; null texts are skipped.
                    if( e._dataSearch )
                    {
                        // Not matched yet - check function parameters
                        if( !match && currentNode.FunctionArgumentsAsText != null)
                        {
                            itemString = e._caseSensitive ? currentNode.FunctionArgumentsAsText : currentNode.FunctionArgumentsAsText.ToLower();
                            match = Utility.IsMatch(search, itemString);
                        }
                        if( !match )
                        {
                            // Not matched yet - check function results
                            if( currentNode.FunctionResultAsText != null )
                            {
                                itemString = e._caseSensitive ? currentNode.FunctionResultAsText : currentNode.FunctionResultAsText.ToLower();
                                match = Utility.IsMatch(search, itemString);
                            }
                        }
                    }

                    if (match)
                    {
                        break;
                    }

                }

            } while (currentNode != null);

            
            findNextMenuItem.Enabled = true;
            findPreviousMenuItem.Enabled = true;


            // The hit is revealed by expanding its ancestors and scrolling it into view, then
            // selected; if its row cannot be found the selection becomes null.
            ArrayList path = GetPathForNode(currentNode);


            if (currentNode.IsVisible && path != null)
            {
                Row row = traceTree.FindRow(path);
                if (row != null)
                {
                    row.ExpandAncestors();
                    row.EnsureVisible();
                }

                traceTree.SelectedRow = row;
            }
            else
            {
                traceTree.SelectedRow = null;
            }

            if(progressHandler != null)
                progressHandler(this, ProgressInfo.Complete);
            findNextMenuItem.Enabled = true;

            traceTree.CorrectDisplay();
            traceTree.Refresh();
            
            return true;
            
          }
          
        /// <summary>
        /// Builds the item path that FindRow uses to locate a node's row. When helpButton is
        /// checked this is the node's path relative to rootNode; otherwise it is a list holding
        /// only the node itself.
        /// </summary>
        ArrayList GetPathForNode(TraceNode node)
        {
            if (helpButton.Checked)
            {
                return  node.GetRelativePath(rootNode);                
            }
            else
            {
                ArrayList path = new ArrayList();
                int index = path.Add(node);
                return path;
            }
        }

        /// <summary>
        /// Backward counterpart of MarkNext using PrevNode. It uses the same choice of start node,
        /// cache invalidation, matching rules and selection steps. It returns false once the walk
        /// passes the first node or is cancelled.
        /// </summary>
        public bool MarkPrevious(SearchEventArgs e)
        {
            currentSearch = e;

            String search, itemString;
            
            search = e._searchstring;
            if (!e._matchWholeWorldSearch)
                search = WrapWithWildcards(search);
            if (!e._caseSensitive)
                search = search.ToLower();

            TraceNode nextset = null;

            if (traceTree.SelectedRow == null)
            {
                nextset = traceTree.RootItem as TraceNode;
                if (nextset.Children.Count > 0)
                    nextset = nextset.Children[0] as TraceNode;
            }
            if (nextset == null)
                nextset = traceTree.SelectedItem as TraceNode;

            if (nextset == null)     //No nodes actually selected, could be the case that a node higher in tree is selected
            {

                Row row = traceTree.SelectedRow;
                while (row != null && row.ParentRow != null)
                {
                    row = row.ParentRow;
                    if (row.Item is TraceNode)
                    {
                        nextset = row.Item as TraceNode;
                        break;
                    }
                }
            }



            string listKey =
                string.Format("{0}-{1}-{2}-{3}",
                e._searchstring, e._caseSensitive, e._matchWholeWorldSearch, e._dataSearch);

            if (listKey != lastSearchKey)
            {
                nodeEnumerator = null;
                lastSearchKey = listKey;
            }

            if (nextset == null)
                // Go to root node to find matches
                nextset = traceTree.RootItem as TraceNode;



            

            int i = 0;
            TraceNode currentNode = nextset;
            ProgressInfo progressInfo = new ProgressInfo();
            progressInfo.Progress = 0;
            progressInfo.Text = "Searching for : " + search + "...";
            DateTime lastUpdate = DateTime.Now;

            do
            {
                // Unlike MarkNext, the end check comes before the step count, so i counts only the
                // nodes actually reached.
                currentNode = currentNode.PrevNode;
                if (currentNode == null)
                {
                    if (progressHandler != null)
                        progressHandler(this, ProgressInfo.Complete);
                    findPreviousMenuItem.Enabled = true;

                    traceTree.Refresh();
                    traceTree.Focus();
                    return false;
                }
                i++;

                if (progressHandler != null)
                {


                    progressInfo.Progress = ((double)i) / ((double)rootNode.CallsInBranch);

                    if ((DateTime.Now - lastUpdate) > TimeSpan.FromMilliseconds(100))
                    {

                        progressHandler(this, progressInfo);
                        lastUpdate = DateTime.Now;

                        if (cancelCheck(this))
                        {
                            progressHandler(this, ProgressInfo.Complete);
                            findPreviousMenuItem.Enabled = true;

                            traceTree.Refresh();
                            traceTree.Focus();
                            return false;
                        }                        
                    }
                }

                // No sense in searching if not visible due to filtering etc.
                if( currentNode.IsVisible )
                {

                    itemString = currentNode.Name;

                    if (search.Contains("*"))
                    {
                        itemString = currentNode.FullName;
                    }

                    if (!e._caseSensitive)
                        itemString = itemString.ToLower();
                    
                    
                    
                    bool match = Utility.IsMatch(search, itemString);
                    if( e._dataSearch )
                    {
                        // Not matched yet - check function parameters
                        if( !match && currentNode.FunctionArgumentsAsText != null)
                        {
                            itemString = e._caseSensitive ? currentNode.FunctionArgumentsAsText : currentNode.FunctionArgumentsAsText.ToLower();
                            match = Utility.IsMatch(search, itemString);
                        }
                        if( !match )
                        {
                            // Not matched yet - check function results
                            if( currentNode.FunctionResultAsText != null )
                            {
                                itemString = e._caseSensitive ? currentNode.FunctionResultAsText : currentNode.FunctionResultAsText.ToLower();
                                match = Utility.IsMatch(search, itemString);
                            }
                        }
                    }
                    if (match)
                    {
                        break;
                    }

                }
            } while (currentNode != null);

            
            findNextMenuItem.Enabled = true;

            findPreviousMenuItem.Enabled = true;
            ArrayList path = GetPathForNode(currentNode);
            if (currentNode.IsVisible && path != null)
            {
                Row row = traceTree.FindRow(path);
                if (row != null)
                {
                    row.ExpandAncestors();
                    row.EnsureVisible();
                }
                traceTree.SelectedRow = row;
            }
            else
            {
                traceTree.SelectedRow = null;
            }
            findPreviousMenuItem.Enabled = true;
            if(progressHandler != null)
                progressHandler(this, ProgressInfo.Complete);
            traceTree.Refresh();
            traceTree.CorrectDisplay();
            return true;
        }

        /// <summary>
        /// Bookmarks every hit. CountMatches runs or reuses the search. The cached results are then
        /// walked from the first hit; each node is marked, added to bookmarks and has its row
        /// expanded into view.
        /// </summary>
        public bool MarkAll(SearchEventArgs e)
        {
            String match = e._searchstring;
            if (!e._matchWholeWorldSearch)
            {
                match = WrapWithWildcards(match);
                e._searchstring = match;
            }
            if (CountMatches(e) == 0)
            {
                findNextMenuItem.Enabled = true;

                findPreviousMenuItem.Enabled = true;
                return false;
            }
            else
            {
                findNextMenuItem.Enabled = true;

                findPreviousMenuItem.Enabled = true;
            }

            ProgressInfo progresssInfo = new ProgressInfo() { Text = "Bookmarking..." };
            int i = nodeEnumerator.Count;
            int j = 0;

            // Progress is reported about every 2% of hits: 500 hits give a step of 10, so 50
            // updates. With fewer than 50 hits, 2 * i / 100 is 0 and the Math.Max floor of 1
            // reports every item.
            int step = Math.Max(1, 2 * i / 100);

            // Any exception while bookmarking ends the loop silently. The finally block still
            // closes the progress display, and nodes bookmarked before the exception keep their
            // marks.
            try
            {
                // The do-while handles the current item before calling MoveNext, so the first hit
                // is bookmarked and MoveNext's result alone ends the loop.
                do
                {
                    if (((j % step == 0)) && (progressHandler != null))
                    {
                        progresssInfo.Progress = ((double)j) / (double)i;
                        progressHandler(this, progresssInfo);
                    }
                    
                    TraceNode tn = (TraceNode)nodeEnumerator.Current;

                    tn.IsBookMarked = true;
                    bookmarks.Add(tn);

                    ArrayList path = GetPathForNode(tn);
                    Row row = traceTree.FindRow(path);
                    if (row != null)
                    {
                        row.ExpandAncestors();
                        row.EnsureVisible();
                    }
                    j++;
                    // Cancelling stops bookmarking early; nodes marked so far stay marked and
                    // listed.
                    if( cancelCheck != null )
                        if( cancelCheck(this) )
                        {
                            break;
                        }

                } while (nodeEnumerator.MoveNext());
            }
            catch
            {
            }
            finally
            {
                if (progressHandler != null)
                    progressHandler(this, ProgressInfo.Complete);
            }

            //Now sort them
            bookmarks.Sort(bookmarkComparer);
            // The bookmark buttons follow whether the list holds anything. bookmarks is not
            // cleared here, so the count includes any entries it held before this call.
            if (0<bookmarks.Count)
            {
                clearBookmarksButton.Enabled = true;

                exportButton.Enabled = true;
                navigateForwardButton.Enabled = true;
            }
            else
            {

                clearBookmarksButton.Enabled = false;

                exportButton.Enabled = false;
                navigateForwardButton.Enabled = false;
            }
                
            traceTree.UpdateRows();

                    
            // Make sure that the tree gets control so that we can use keyboard 
            // back and forth
            traceTree.Focus();
            

            // Rewinds the shared enumerator so it is back at its first hit for the next caller.
            nodeEnumerator.Reset();
            
            // The bookmarks window receives a new ArrayList built from a snapshot array, so later
            // changes to bookmarks do not alter the list it was given.
            MainClass.FormMain.ShowBookmarksTrace(new ArrayList( bookmarks.ToArray()) );
            return true;
        }

        /// <summary>
        /// Runs or reuses the search through CountMatches and passes the hits, as returned by
        /// GetSortedTraceNodes, to the main form's find results window. It returns false when
        /// nothing matches.
        /// </summary>
        public bool FindAll(SearchEventArgs e)
        {
            String match = e._searchstring;
            if (!e._matchWholeWorldSearch)
            {
                match = WrapWithWildcards(match);
                e._searchstring = match;
            }
            int i = CountMatches(e);

            if (i == 0)
            {
                findNextMenuItem.Enabled = true;

                findPreviousMenuItem.Enabled = true;
                return false;
            }
            else
            {
                findNextMenuItem.Enabled = true;

                findPreviousMenuItem.Enabled = true;
            }
            
            ArrayList results = GetSortedTraceNodes();           


            MainClass.FormMain.ShowFindResults(results);
            // Rewinds the cached results so later users start again from the first hit.
            nodeEnumerator.Reset();
            return true;
        }

        /// <summary>
        /// Stores the given list of recent search strings as it is in RecentSearchStrings.
        /// </summary>
        public void StoreRecentSettings(ArrayList v)
        {
            this.RecentSearchStrings = v; 
        }

        /// <summary>
        /// While cacheState is On, the first selection change switches it Off and restores the
        /// default cursor. Only when that change is a deselect does it show the time difference
        /// between the selected node and the change's end row. Either node can be null, since both
        /// come from as casts.
        /// </summary>
        private void OnSelectionChanging(object sender, SelectionChangingEventArgs e)
        {

            if (cacheState == RowCache.On)
            {
                traceTree.Cursor = Cursors.Default;
                cacheState = RowCache.Off;
                TraceNode selectedNode = traceTree.SelectedItem as TraceNode;

                TraceNode endNode = e.EndRow.Item as TraceNode;

                if (e.Change == SelectionChange.Deselect)
                {
                    ShowTimeDifference(selectedNode, endNode);
                }
            }
        }

        /// <summary>
        /// Recomputes the menu item states; any exception is swallowed so the click handler cannot
        /// fail.
        /// </summary>
        private void OnRecalculateClicked(object sender, EventArgs e)
        {
            try
            {
                UpdateMenuItemStates();
            }
            catch
            {
            }
        }
    }

}
