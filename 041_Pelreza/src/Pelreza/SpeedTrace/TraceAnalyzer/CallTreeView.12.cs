/*
 * Searches the call tree for nodes that match a SearchCriteria, stepping forward (CanPrint) or
 * backward (CanSelect) one branch node at a time, or collecting every match at once (CanShow,
 * CanCopy, CollectMatches). It also handles the options and filter dialog clicks and rebuilds the
 * tree after a filter change. Search methods share cached state: currentPath holds a key built
 * from the last criteria, and filteredNodes is cleared whenever that key changes. Progress goes
 * out through the loadCompleted callback, and ProgressEventArgs.Completed is sent on every exit
 * path that reports progress. currentNode is the active root, and UpdateActiveRoot replaces it
 * after a rebuild.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Infralution.Controls.VirtualTree;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallTreeView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IContextMenuHandler
	{
		/// <summary>
		/// Finds the next branch node after the current selection that matches the criteria, then
		/// selects and reveals its row. Returns true on a hit. Returns false when the walk runs
		/// out, is cancelled, or the address text cannot be parsed.
		/// </summary>
		public bool CanPrint(SearchCriteria fa)
		{
            currentSource = fa;
            string toSearch = fa.What;

			// Non-regular searches are wrapped with separators, and the wrapped text is what
			// TextMatcher receives. Address parsing below still reads the raw fa.What.
			if (!fa.Regular)
				toSearch = TraceView.WrapWithSeparator(toSearch);

			// split into sections
            List<uint> addrParts = new List<uint>();
			bool isHexAddress;
			// ReadUintList fills addrParts and reports whether the text is an address list.
			// Malformed input throws ArgumentException, which ends the search as "not found".
			try { isHexAddress = ReadUintList( fa.What, ref addrParts ); }
			catch (ArgumentException)
			{
				return false;
			}

			if (!fa.MatchCase)
				toSearch = toSearch.ToLower();

            CallNode2 selectedItem = callTree.SelectedItem as CallNode2;

			// The key combines the search text and flags. When any of these differ from the
			// previous search, the cached filteredNodes are dropped so stale matches are not
			// reused.
			string aKey = string.Format(StringTable.ReadString(75872), new object[] { fa.What, fa.MatchCase, fa.Regular, fa.DisplayAsMSR });
            if (aKey != currentPath)
            {
                filteredNodes = null;
                currentPath = aKey;
            }

			// With nothing selected, the starting point comes from RootResolver over currentNode
			// and nodeFilter.
			if (selectedItem == null)
			{
				RootResolver resolver = new RootResolver(currentNode, nodeFilter);
				selectedItem = resolver.Resolve();
			}
			
			int progress =0;
			ProgressEventArgs progressRange  = new ProgressEventArgs() {Position = 0, Title = StringTable.ReadString(81956) + toSearch + StringTable.ReadString(48810)};
			DateTime lastProgressUpdate = DateTime.Now;
			while(selectedItem != null)
			{
				// The step happens before any test, so the starting item itself is never checked.
				// Repeated calls therefore move on past the previous hit.
				selectedItem = selectedItem.NextItem;

				progress ++;
                CallNode2 currentItem = selectedItem;

				// Position is the fraction of nodes visited, e.g. 250 steps over a NodeCount of
				// 1000 gives 0.25. Reports are throttled to at most one per 100 ms, and
				// cancellation is polled only at those moments.
				if (loadCompleted != null)
				{
					progressRange.Position = (double)progress / (double)currentNode.NodeCount;
					if (DateTime.Now - lastProgressUpdate > new TimeSpan(0,0,0,0,100))
					{
						loadCompleted(this, progressRange);
						lastProgressUpdate = DateTime.Now;
						if (cancelCheck != null &&  cancelCheck(this) == true)
							break;
					}
				}

                if (currentItem == null)
                {
                    break;
                }

                // Only branch nodes are candidates; leaves are skipped without matching.
                if(currentItem.IsBranch == false)
                {
                    continue;
                }

				bool ok;

				if (isHexAddress == false)
				{
					string nodeText = currentItem.PathItem;
					// When the search text contains this table string, the node's MSRItem is
					// matched instead of its PathItem. Lower-casing both sides gives a
					// case-insensitive match.
					if (toSearch.Contains(StringTable.ReadString(57763)))
					{
						nodeText = currentItem.MSRItem;
					}
					if (!fa.MatchCase)
						nodeText = nodeText.ToLower();
					ok = TextMatcher.IsMatch(toSearch, nodeText);
				}
				else
				{
					bool dummy=false;
					// In address mode, the parsed uint list is matched against the node's address;
					// the ref flag's result is ignored.
					ok = CallStackMatcher.Matches(addrParts, currentItem.Address, ref dummy);
				}

				if (ok)
				{
					refreshMenuItem.Enabled = true;
					filterMenuItem.Enabled = true;

                    ArrayList list = GetNodeKey(currentItem);

					// GetNodeKey gives the key path used by FindRow. If no row is found, the
					// selection is cleared, because SelectedRow is set to the null row.
					if(currentItem.IsBranch && list != null)
					{
                        Row row = callTree.FindRow(list);
                        if(row != null)
                        {
                            row.ExpandAncestors();
                            row.EnsureVisible();
                        }
                        callTree.SelectedRow = row;
					}
					else callTree.SelectedRow = null;
					
					refreshMenuItem.Enabled = true;

					// Completion is signalled before returning so a progress display can close.
					if (loadCompleted != null)
						loadCompleted(this, ProgressEventArgs.Completed);

					callTree.Refresh();

					return true;
				}
			}

			// Reached when the walk hits the end or is cancelled, with no match.
			if(loadCompleted != null)
				loadCompleted(this, ProgressEventArgs.Completed);

			refreshMenuItem.Enabled = true;
			callTree.Refresh();
			bool itemFound = callTree.Focus();
			return false;
		}

        /// <summary>
        /// Follows the last child at each level until it reaches a row with no children, and
        /// returns that row. A row that has no children returns itself.
        /// </summary>
        private Row GetDeepestLastRow(Row row)
        {
            if (row.ChildItems.Count > 0)
            {
                Row lastRow = row.ChildRowByIndex(row.ChildItems.Count - 1);
                Row newRow = GetDeepestLastRow(lastRow);
                return newRow;
            }
            else
                return row;
        }

		/// <summary>
		/// Mirror of CanPrint that walks backward through PrevItem. With nothing selected, it
		/// starts from the tree's RootItem. Its cache key also includes DisplayUnmanaged.
		/// </summary>
		public bool CanSelect(SearchCriteria fa)
        {
            currentSource = fa;
            string toSearch = fa.What;
            
            if (!fa.Regular)
				toSearch = TraceView.WrapWithSeparator(toSearch);

			// split into sections
			List<uint> addrParts = new List<uint>();
			bool isHexAddress;
			try { isHexAddress = ReadUintList( fa.What, ref addrParts ); }
			catch (ArgumentException)
			{
				return false;
			}
			
			if (!fa.MatchCase)
				toSearch = toSearch.ToLower();

            CallNode2 selectedItem = callTree.SelectedItem as CallNode2;

			string aKey = string.Format(StringTable.ReadString(75872), new object[] { fa.What, fa.MatchCase, fa.Regular, fa.DisplayAsMSR, fa.DisplayUnmanaged });
            if (aKey != currentPath)
            {
                filteredNodes = null;
                currentPath = aKey;
            }

			if (selectedItem == null)
			{
				selectedItem = callTree.RootItem as CallNode2;
            }

            int progress = 0;
			ProgressEventArgs progressRange = new ProgressEventArgs() { Position = 0, Title = StringTable.ReadString(81956) + toSearch + StringTable.ReadString(48810) };
            DateTime lastProgressUpdate = DateTime.Now;

			while (selectedItem != null)
			{
				// The step comes before the test, so the start item is not checked. A null
				// PrevItem ends the walk before progress is counted.
				selectedItem = selectedItem.PrevItem;
                if (selectedItem == null)
                    break;

				progress ++;
				if (loadCompleted != null)
				{
					progressRange.Position = (double)progress / (double)currentNode.NodeCount;
					if (DateTime.Now - lastProgressUpdate > new TimeSpan(0,0,0,0,100))
					{
						loadCompleted(this, progressRange);
						lastProgressUpdate = DateTime.Now;
						if (cancelCheck(this) == true)
							break;
					}
				}

					if(selectedItem.IsBranch == false)
						continue;
					
					// Perform the search
					bool ok;

					if (isHexAddress == false)
					{
                        string nodeText = selectedItem.PathItem;
                        if (toSearch.Contains(StringTable.ReadString(57763)))
                        {
                            nodeText = selectedItem.MSRItem;
                        }
                        if(!fa.MatchCase)
							nodeText = nodeText.ToLower();
						ok = TextMatcher.IsMatch(toSearch, nodeText);
					}
					else
					{
						bool dummy=false;
                        ok = CallStackMatcher.Matches(addrParts, selectedItem.Address, ref dummy);
					}

					if (ok)
					{
						refreshMenuItem.Enabled = true;
						filterMenuItem.Enabled = true;

                        ArrayList list = GetNodeKey(selectedItem);

                        if (selectedItem.IsBranch == true && list != null)
                        {
                            Row row = callTree.FindRow(list);
                            if (row != null)
                            {
                                row.ExpandAncestors();
                                row.EnsureVisible();
                            }
                            callTree.SelectedRow = row; 
                        }
                        else callTree.SelectedRow = null;
						
						filterMenuItem.Enabled = true;
						
						if (loadCompleted != null)
							loadCompleted(this, ProgressEventArgs.Completed);

						callTree.Refresh();
						bool itemFound = callTree.Focus();

						return true;
					}
			}

			if(loadCompleted != null)
				loadCompleted(this, ProgressEventArgs.Completed);

            refreshMenuItem.Enabled = true;
			callTree.Refresh();
			bool itemFoundResult = callTree.Focus();
			return false;
		}

		/// <summary>
		/// Marks every match as recursively expanded, reveals its row and adds it to allNodes.
		/// Returns false when LoadNodes finds nothing.
		/// </summary>
		public bool CanShow(SearchCriteria fa)
		{
            string toSearch = fa.What;

			// The wrapped text is written back into fa.What, so the caller's criteria object is
			// changed.
			if (!fa.Regular)
			{
				toSearch = TraceView.WrapWithSeparator(toSearch);
				fa.What = toSearch;
			}

			// LoadNodes returns the match count. The loop reads filteredNodes.Current before the
			// first MoveNext, so it relies on LoadNodes leaving the enumerator on the first match.
			int nrIterations = LoadNodes(fa, true);
			if(nrIterations == 0)
				return false;

			ProgressEventArgs progressRange = new ProgressEventArgs(){Title = StringTable.ReadString(81985)};
			// Position is refreshed about once per hundredth of the work. For example, 250 matches
			// give lModulo 2, and 50 matches give Max(100,50)/100 = 1.
			int lModulo			= Math.Max(100, nrIterations) / 100;
			int i = 0;
			do
			{
				i ++;

				if (i % lModulo == 0)
					progressRange.Position = (double)i / nrIterations;

				CallNode2 pti = filteredNodes.Current;
				pti.IsRecursivelyExpanded = true;
				allNodes.Add(pti);

				#region RecursiveExpandAll
                ArrayList list = GetNodeKey(pti);
                Row row = callTree.FindRow(list);
                // Matches without a visible row are still added to allNodes; only the expanding is
                // skipped.
                if (row == null)
                    continue;

                row.ExpandAncestors();
                row.EnsureVisible();
				#endregion RecursiveExpandAll
			} while(filteredNodes.MoveNext() == true);

			progressRange.Position = 1.0;

            // The expand, next and clear buttons are enabled only when at least one node was
            // gathered.
            allNodes = SortNodes(allNodes, nodeFilter);

			if (allNodes.Count > 0)
			{
				expandButton.Enabled = true;
				nextButton.Enabled = true;
				clearButton.Enabled = true;
            }
            else
            {
                expandButton.Enabled = false;
                nextButton.Enabled = false;
                clearButton.Enabled = false;
			}
			callTree.UpdateRows();

			bool itemFound = callTree.Focus();

			// Rewinds the enumerator so the cached matches can be walked again.
			filteredNodes.Reset();

			return true;
		}

		/// <summary>
		/// Goes through CollectMatches with showResults true, so results are also sent to the
		/// find-results window.
		/// </summary>
		public bool CanCopy(SearchCriteria fa)
		{
			return CollectMatches(fa, true).Count > 0;
		}

		/// <summary>
		/// Returns matches as a list. With showResults false, the list stays in enumerator order
		/// and nothing is displayed. Otherwise it is sorted with nodeFilter and passed to the host.
		/// </summary>
		private List<CallNode2> CollectMatches(SearchCriteria fa, bool showResults = true)
		{
			string toSearch = fa.What;

			if (!fa.Regular)
			{
				toSearch = TraceView.WrapWithSeparator(toSearch);
				fa.What = toSearch;
			}

			int count = LoadNodes(fa, showResults);
			if (count == 0)
				return new List<CallNode2>();

			List<CallNode2> result = new List<CallNode2>(filteredNodes);
			if (!showResults)
				return result;

			result = SortNodes(result, nodeFilter);
			Program.Host.ShowFindResultsCallstack(new ArrayList(result));
			filteredNodes.Reset();
			return result;
		}

		public void BuildMenu(ArrayList menuItems)
		{
		}

		/// <summary>
		/// Creates the dialog lazily on first use with Choice4 preselected, then reuses the same
		/// instance, so checkbox states persist between openings.
		/// </summary>
		private SelectionDialog OptionsDialog
		{
			get
			{
				if (filterState == null)
					filterState = new SelectionDialog() { Selection = SelectionDialog.Choice.Choice4 };
				return filterState;
			}
		}

        void OnSearchOptionsClicked(object sender, System.EventArgs e)
        {
            if (DialogResult.Cancel == OptionsDialog.ShowDialog())
                return;

            // A null sender yields updateNeeded false. The checkbox values are forwarded to the
            // host as display preferences.
            bool updateNeeded = (sender != null);
            bool showInclTime = OptionsDialog.FirstCheckBox.Checked;
            bool showExclTime = OptionsDialog.FifthCheckBox.Checked;
            bool showInclPercent = OptionsDialog.FourthCheckBox.Checked;
            bool showExclPercent = OptionsDialog.groupAllBox.Checked;
            bool recursiveCalls = OptionsDialog.SixthCheckBox.Checked;
            bool displayUnmanaged = OptionsDialog.ThirdCheckBox.Checked;
            Program.Host.DisplayPreferencesChanged(updateNeeded, true, showInclTime, showExclTime, showInclPercent, showExclPercent, recursiveCalls, displayUnmanaged);
        }

        void OnApplyFilterClicked(object sender, System.EventArgs e)
        {
            // The dialog is primed from profileState.UseProfile before showing. Cancel leaves
            // everything unchanged.
            OptionsDialog.ApplySelection(profileState.UseProfile);
            if (DialogResult.Cancel == OptionsDialog.ShowDialog())
                return;

            // Profile mode applies the stored filter entries to traceData. Otherwise the entries
            // and the checkbox states go to MainForm.SetFilter.
            if (profileState.UseProfile)
            {
                MainForm.ApplyProfileFilter(profileState.FilterEntries, traceData);
                UpdateTabText();
            }
            else
            {
                bool first = OptionsDialog.FirstCheckBox.Checked;
                bool fifth = OptionsDialog.FifthCheckBox.Checked;
                bool fourth = OptionsDialog.FourthCheckBox.Checked;
                bool groupAll = OptionsDialog.groupAllBox.Checked;
                bool sixth = OptionsDialog.SixthCheckBox.Checked;
                bool third = OptionsDialog.ThirdCheckBox.Checked;
                MainForm.Instance.SetFilter(profileState.FilterEntries, first, fifth, fourth, groupAll, sixth, third);
            }
        }

        /// <summary>
        /// Copies the profile filter entries onto both roots, then rebuilds the tree, unless the
        /// unsaved-filter confirmation returns false. Any exception is logged, and a completion
        /// event is sent.
        /// </summary>
        private void ReloadFromFilter()
        {
            try
            {
                // Clearing the cache forces the next search to reload matches under the new
                // filter.
                filteredNodes = null;
                traceData.PrimaryRoot.FilterEntries = profileState.FilterEntries;
                if (traceData.SecondaryRoot != null)
                    traceData.SecondaryRoot.FilterEntries = profileState.FilterEntries;

                if (!MainForm.ConfirmUnsavedFilter<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry>(traceData.PrimaryRoot.Filter))
                    return;

                RebuildTree();
                UpdateTabText();
                callTree.UpdateRows();
                filterMenuItem.Enabled = true;
                refreshMenuItem.Enabled = true;
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
                if (loadCompleted != null)
                    loadCompleted(this, ProgressEventArgs.Completed);
            }
        }

        /// <summary>
        /// With no active filter entries the tab gets a plain title. Otherwise the tab gets a
        /// formatted title that includes the current time.
        /// </summary>
        private void UpdateTabText()
        {
            TabText = currentNode.Filter.ActiveCount == 0
                ? StringTable.ReadString(37414)
                : string.Format(StringTable.ReadString(82018), DateTime.Now);
        }

        /// <summary>
        /// Rebuilds the roots and then reveals the active one. Errors are logged rather than
        /// propagated.
        /// </summary>
        private void RebuildTree()
        {
            try
            {
                UpdateActiveRoot();
                RevealNodeRecursive(currentNode);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
                if (loadCompleted != null)
                    loadCompleted(this, ProgressEventArgs.Completed);
            }
        }

        private void UpdateActiveRoot()
        {
            // Both roots are rebuilt before choosing one, so switching later needs no rebuild.
            // SecondaryRoot is optional, as in ReloadFromFilter.
            if (traceData.SecondaryRoot != null)
                traceData.SecondaryRoot.Rebuild(true);
            traceData.PrimaryRoot.Rebuild(true);
            // The primary root is used when the menu item is checked or no secondary root exists;
            // otherwise the secondary root becomes current.
            currentNode = (printPreviewMenuItem.Checked || traceData.SecondaryRoot == null) ? traceData.PrimaryRoot : traceData.SecondaryRoot;
        }

        /// <summary>
        /// Reapplies the stored profile filter entries to the trace data.
        /// </summary>
        public void SaveSettings()
        {
            MainForm.ApplyProfileFilter(profileState.FilterEntries, traceData);
        }
	}
}
