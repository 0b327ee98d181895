/*
 * Implements the search commands of the trace view over its tree of TraceNode entries. CanPrint
 * and CanSelect walk node by node, backward or forward, from the current position, test each
 * call-stack node against the criteria, and expand, scroll to and select the first hit. FindAll
 * gathers every hit into itemCache, which CanShow marks and hands to the host as bookmarks and
 * CanCopy hands to the host for copying. tabTitle holds a key built from the criteria, and
 * itemCache is reused only while that key still matches. Long walks raise expandCompleted for
 * progress and stop once cancelCheck returns true.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
/// <summary>
	/// TraceView component
	/// </summary>
	public partial class TraceView : DockContent, ITraceView, IContextMenuHandler
{
#region Methods to find on the trace
		/// <summary>
		/// Returns the number of matching nodes and selects the first one. If the first hit gets no
		/// selected row, the loop runs again. On that second pass the key equals tabTitle and
		/// itemCache is set, so the pass only resets the cache and returns its count. The loop
		/// therefore makes at most two passes.
		/// </summary>
		private int FindAll(SearchCriteria results)
		{
			while (true)
			{
				// The key combines all four criteria fields, so a change to any one of them forces
				// a fresh search instead of reusing the cache.
				var criteriaKey = string.Format(StringTable.ReadString(75872), results.SearchString, results.MatchCase, results.UseRegularExpressions, results.IncludePathnames);
				if (itemCache != null && criteriaKey == tabTitle)
				{
					itemCache.Reset();
					return itemCache.Count;
				}

				itemCache = null;
				tabTitle = criteriaKey;
				var searchResult = new NodeList<TraceNode>();
				try
				{
					loader = results;
					// FindNodes collects the hits into searchResult by reference, and its return
					// value is discarded.
					var _ = currentItem.FindNodes(results, -1, ref searchResult);
					itemCache = searchResult;
				}
				catch (Exception ex)
				{
					// On failure the exception is logged and progress is closed. Any hits
					// collected before the exception still become the cache.
					MainForm.LogException(ex);
					expandCompleted?.Invoke(this, ProgressEventArgs.Completed);
					itemCache = searchResult;
				}

				if (itemCache.Count == 0)
				{
					return 0;
				}

				// Reset rewinds the cache so that Current is the first hit. CanShow relies on
				// finding the cache rewound when FindAll returns.
				itemCache.Reset();
				var node = (TraceNode)itemCache.Current;
				var positionInTree = positionInTreeOf(node);
				// A row is looked up only for a call-stack node that has a tree path. The hit is
				// made visible before it is selected.
				if (node.CallStackMark && positionInTree != null)
				{
					var row = traceTree.FindRow(positionInTree);
					row?.ExpandAncestors();
					row?.EnsureVisible();
					traceTree.SelectedRow = row;
				}
				else
				{
					traceTree.SelectedRow = null;
				}

				if (traceTree.SelectedRow != null)
				{
					return itemCache.Count;
				}
			}
		}

		///<inheritdoc/>
		public bool CanPrint(SearchCriteria results)
		{
			// Walks backward through PreviousNode to the previous matching node, selects it and
			// returns true. It returns false when the walk runs off the start of the trace or the
			// user cancels.
			loader = results;
			string findString = results.SearchString;
			if (!results.UseRegularExpressions)
			{
				// Without regular expressions, the text is wrapped by WrapWithSeparator first.
				// When MatchCase is off, the lowercased search text is compared against lowercased
				// names.
				findString = WrapWithSeparator(findString);
			}

			if (!results.MatchCase)
			{
				findString = findString.ToLower();
			}

			TraceNode startNode = null;
			// The start node is chosen in order. With no selection it is the root's first child,
			// or the root if it has no children. Otherwise it is the selected item, then the
			// nearest ancestor row holding a TraceNode, and finally the root.
			if (traceTree.SelectedRow == null)
			{
				startNode = traceTree.RootItem as TraceNode;
				if (startNode?.Children.Count > 0)
				{
					startNode = startNode.Children[0] as TraceNode;
				}
			}

			if (startNode == null)
			{
				startNode = traceTree.SelectedItem as TraceNode;
			}

			if (startNode == null && traceTree.SelectedRow != null)
			{
				Row currentRow = traceTree.SelectedRow;
				while (currentRow?.ParentRow != null)
				{
					currentRow = currentRow.ParentRow;
					if (currentRow.Item is TraceNode)
					{
						startNode = currentRow.Item as TraceNode;
						break;
					}
				}
			}

			var newCriteria = string.Format(StringTable.ReadString(75872), results.SearchString, results.MatchCase, results.UseRegularExpressions, results.IncludePathnames);
			// A changed key drops FindAll's cache so that the next FindAll searches again.
			if (newCriteria != tabTitle)
			{
				itemCache = null;
				tabTitle = newCriteria;
			}

			if (startNode == null)
			{
				startNode = traceTree.RootItem as TraceNode;
			}

			var step = 0;
			var searchNode = startNode;
			var showStopArgs = new ProgressEventArgs
			{
				ProgressPercentage = 0.0,
				Message = StringTable.ReadString(81956) + findString + StringTable.ReadString(48810)
			};

			var lastAction = DateTime.Now;
			while (true)
			{
				searchNode = searchNode.PreviousNode;
				step++;
				if (expandCompleted != null)
				{
					// The progress value is a fraction of NumberOfCallstacks, not a percentage:
					// 250 steps out of 1000 callstacks gives 0.25.
					showStopArgs.ProgressPercentage = (double)step / currentItem.NumberOfCallstacks;
					// Progress is raised at most once per 100 ms, and cancellation is checked only
					// at those moments.
					if (DateTime.Now - lastAction > new TimeSpan(0, 0, 0, 0, 100))
					{
						expandCompleted(this, showStopArgs);
						lastAction = DateTime.Now;
						if (cancelCheck(this))
						{
							break;
						}
					}
				}

				if (searchNode == null)
				{
					break;
				}

				// Only nodes flagged CallStackMark are tested. Every other node is stepped over
				// but still counts toward progress.
				if (!searchNode.CallStackMark)
				{
					continue;
				}

				var matchResult = searchNode.FunctionName;
				// When the search text contains this table string, OriginalName is matched instead
				// of FunctionName.
				if (findString.Contains(StringTable.ReadString(57763)))
				{
					matchResult = searchNode.OriginalName;
				}

				if (!results.MatchCase)
				{
					matchResult = matchResult.ToLower();
				}

				var found = TextMatcher.DoesMatch(findString, matchResult);
				// With IncludePathnames, processInfo and then DllName are tried in turn, each
				// lowercased, and only while nothing has matched yet.
				if (results.IncludePathnames)
				{
					if (!found && searchNode.processInfo != null)
					{
						matchResult = searchNode.processInfo.ToLower();
						found = TextMatcher.DoesMatch(findString, matchResult);
					}

					if (!found && searchNode.DllName != null)
					{
						matchResult = searchNode.DllName.ToLower();
						found = TextMatcher.DoesMatch(findString, matchResult);
					}
				}

				// If found, reset tree selection so that the next search starts from the found Node
				if (found)
				{
					expandMenuItem2.Enabled = true;
					collapseMenuItem3.Enabled = true;
					var positionInTree = positionInTreeOf(searchNode);
					if (searchNode.CallStackMark && positionInTree != null)
					{
						var row = traceTree.FindRow(positionInTree);
						// If any of the ancestor are collapsed, search won't find the row. When it is found, always expand.
						row?.ExpandAncestors();
						row?.EnsureVisible();
						traceTree.SelectedRow = row;
					}
					else
					{
						traceTree.SelectedRow = null;
					}

					expandCompleted?.Invoke(this, ProgressEventArgs.Completed);
					expandMenuItem2.Enabled = true;
					traceTree.UpdateSubItemHeight();
					traceTree.Refresh();
					return true;
				}
			}

			// Reached at the end of the trace or on cancel. Progress is closed and focus returns
			// to the tree.
			expandCompleted?.Invoke(this, ProgressEventArgs.Completed);
			expandMenuItem2.Enabled = true;
			traceTree.Refresh();
			var _ = traceTree.Focus();
			return false;
		}

		/// <summary>
		/// Builds the path that FindRow takes. In hierarchy mode it is the node's parent chain from
		/// currentItem. Otherwise it is a one-element list holding just the node.
		/// </summary>
		private ArrayList positionInTreeOf(TraceNode node)
		{
			if (hierarchyButton.Checked)
			{
				return node.GetParentChain(currentItem);
			}

			var chain = new ArrayList();
			var _ = chain.Add(node);

			return chain;
		}

		///<inheritdoc/>
		public bool CanSelect(SearchCriteria results)
		{
			// Works like CanPrint but walks forward through NextNode. Here the step counter
			// advances only for non-null nodes.
			loader = results;
			var findString = results.SearchString;
			if (!results.UseRegularExpressions)
			{
				findString = WrapWithSeparator(findString);
			}

			if (!results.MatchCase)
			{
				findString = findString.ToLower();
			}

			TraceNode startNode = null;
			if (traceTree.SelectedRow == null)
			{
				startNode = traceTree.RootItem as TraceNode;
				if (startNode.Children.Count > 0)
				{
					startNode = startNode.Children[0] as TraceNode;
				}
			}

			if (startNode == null)
			{
				startNode = traceTree.SelectedItem as TraceNode;
			}

			if (startNode == null && traceTree.SelectedRow != null)
			{
				var currentRow = traceTree.SelectedRow;
				while (currentRow?.ParentRow != null)
				{
					currentRow = currentRow.ParentRow;
					if (currentRow.Item is TraceNode item)
					{
						startNode = item;
						break;
					}
				}
			}

			var newCriteria = string.Format(StringTable.ReadString(75872), results.SearchString, results.MatchCase, results.UseRegularExpressions, results.IncludePathnames);
			if (newCriteria != tabTitle)
			{
				// Clear FindAll results if the search criteria has changed.
				itemCache = null;
				tabTitle = newCriteria;
			}

			if (startNode == null)
			{
				startNode = traceTree.RootItem as TraceNode;
			}

			var step = 0;
			var searchNode = startNode;
			var showStopArgs = new ProgressEventArgs
			{
				ProgressPercentage = 0.0,
				Message = StringTable.ReadString(81956) + findString + StringTable.ReadString(48810)
			};

			var lastAction = DateTime.Now;
			while (true)
			{
				searchNode = searchNode.NextNode;
				if (searchNode == null)
				{
					break;
				}

				step++;

				if (expandCompleted != null)
				{
					showStopArgs.ProgressPercentage = (double)step / currentItem.NumberOfCallstacks;
					if (DateTime.Now - lastAction > new TimeSpan(0, 0, 0, 0, 100))
					{
						expandCompleted(this, showStopArgs);
						lastAction = DateTime.Now;
						if (cancelCheck(this))
						{
							break;
						}
					}
				}

				if (!searchNode.CallStackMark)
				{
					continue;
				}

				var matchResult = searchNode.FunctionName;
				if (findString.Contains(StringTable.ReadString(57763)))
				{
					matchResult = searchNode.OriginalName;
				}

				if (!results.MatchCase)
				{
					matchResult = matchResult.ToLower();
				}

				var found = TextMatcher.DoesMatch(findString, matchResult);
				if (results.IncludePathnames)
				{
					if (!found && searchNode.processInfo != null)
					{
						matchResult = searchNode.processInfo.ToLower();
						found = TextMatcher.DoesMatch(findString, matchResult);
					}

					if (!found && searchNode.DllName != null)
					{
						matchResult = searchNode.DllName.ToLower();
						found = TextMatcher.DoesMatch(findString, matchResult);
					}
				}

				// If found, reset tree selection so that the next search starts from the found Node
				if (found)
				{
					expandMenuItem2.Enabled = true;
					collapseMenuItem3.Enabled = true;
					var positionInTree = positionInTreeOf(searchNode);
					if (searchNode.CallStackMark && positionInTree != null)
					{
						var row = traceTree.FindRow(positionInTree);
						// If any of the ancestor are collapsed, search won't find the row. When it is found, always expand.
						row?.ExpandAncestors();
						row?.EnsureVisible();
						traceTree.SelectedRow = row;
					}
					else
					{
						traceTree.SelectedRow = null;
					}

					collapseMenuItem3.Enabled = true;

					expandCompleted?.Invoke(this, ProgressEventArgs.Completed);
					traceTree.Refresh();
					traceTree.UpdateSubItemHeight();
					return true;
				}
			}

			expandCompleted?.Invoke(this, ProgressEventArgs.Completed);
			collapseMenuItem3.Enabled = true;
			traceTree.Refresh();
			var _ = traceTree.Focus();
			return false;
		}

		///<inheritdoc/>
		public bool CanShow(SearchCriteria results)
		{
			var findString = results.SearchString;
			if (!results.UseRegularExpressions)
			{
				findString = WrapWithSeparator(findString);
				// The wrapped string is written back into the criteria, so FindAll builds its key
				// and runs its search with the wrapped form.
				results.SearchString = findString;
			}

			var numberOfResults = FindAll(results);
			if (numberOfResults == 0)
			{
				expandMenuItem2.Enabled = true;
				collapseMenuItem3.Enabled = true;
				return false;
			}

			expandMenuItem2.Enabled = true;
			collapseMenuItem3.Enabled = true;
			var showStopArgs = new ProgressEventArgs { Message = StringTable.ReadString(92720) };
			var step = 0;
			// Progress is raised every line steps, roughly fifty times per run. For example, 1000
			// hits give line = 20, while 30 hits give 60 / 100 = 0, raised to 1, so every step
			// reports.
			var line = Math.Max(1, 2 * numberOfResults / 100);
			try
			{
				do
				{
					if (step % line == 0)
					{
						if (expandCompleted != null)
						{
							showStopArgs.ProgressPercentage = (double)step / numberOfResults;
							expandCompleted(this, showStopArgs);
						}
					}
					// FindAll returned with the cache rewound, so the first iteration reads the
					// first hit.
					var searchNodeToSelect = (TraceNode)itemCache.Current;
					searchNodeToSelect.markedForMultipleHit = true;
					// allItems is not cleared here, so the new hits are added to whatever it
					// already holds.
					allItems.Add(searchNodeToSelect);
					var searchNodeToSelectPath = positionInTreeOf(searchNodeToSelect);
					var searchNodeToSelectRow = traceTree.FindRow(searchNodeToSelectPath);
					searchNodeToSelectRow?.ExpandAncestors();
					searchNodeToSelectRow?.EnsureVisible();
					step++;
					if ((cancelCheck != null) && cancelCheck(this))
					{
						break;
					}
				}
				while (itemCache.MoveNext());
			}
			catch { }
			finally
			{
				// Completion is reported even if the loop throws, because the empty catch above
				// discards the exception.
				expandCompleted?.Invoke(this, ProgressEventArgs.Completed);
			}

			// The clear, next-bookmark and export buttons are enabled only when allItems has
			// entries.
			allItems.Sort(sortState);
			if (allItems.Count > 0)
			{
				clearButton.Enabled = true;
				nextBookmarkButton.Enabled = true;
				exportButton.Enabled = true;
			}
			else
			{
				clearButton.Enabled = false;
				nextBookmarkButton.Enabled = false;
				exportButton.Enabled = false;
			}

			traceTree.UpdateRows();
			var _ = traceTree.Focus();
			// Rewinding the cache leaves it ready for the next FindAll call with the same key.
			itemCache.Reset();
			Program.Host.ShowBookmarksAndActivateTrace(new ArrayList(allItems.ToArray()));
			return true;
		}

		///<inheritdoc/>
		public bool CanCopy(SearchCriteria results)
		{
			// Runs FindAll with the same wrapped string as CanShow, then gives the items from
			// GetSortedItems to the host to copy.
			var findString = results.SearchString;
			if (!results.UseRegularExpressions)
			{
				findString = WrapWithSeparator(findString);
				results.SearchString = findString;
			}

			var numberOfResults = FindAll(results);
			if (numberOfResults == 0)
			{
				expandMenuItem2.Enabled = true;
				collapseMenuItem3.Enabled = true;
				return false;
			}

			expandMenuItem2.Enabled = true;
			collapseMenuItem3.Enabled = true;
			var sortedItems = GetSortedItems();
			Program.Host.CopyNodes(sortedItems);
			itemCache.Reset();
			return true;
		}

#endregion

		///<inheritdoc/>
		public void BuildMenu(ArrayList items)
		{
			// Stores the given list reference as RecentSearchStrings.
			RecentSearchStrings = items;
		}

		private void OnSelectionChanging(object sender, SelectionChangingEventArgs e)
		{
			// Any selection change ends a pick-target session and restores the cursor and mode.
			// CompareNodes runs only for the change kind cast from 3, pairing the currently
			// selected node with the item of the change's end row.
			if (viewMode == ViewMode.PickTarget)
			{
				traceTree.Cursor = Cursors.Default;
				viewMode = ViewMode.Default2;
				var selectedNode = traceTree.SelectedItem as TraceNode;
				var targetNode = e.EndRow.Item as TraceNode;
				if (e.Change == (SelectionChange)3)
				{
					CompareNodes(selectedNode, targetNode);
				}
			}
		}

		private void OnTreeSelectionChanged(object sender, EventArgs e)
		{
			// Exceptions from UpdateCommandStates are discarded, so they do not escape the
			// selection event handler.
			try
			{
				UpdateCommandStates();
			}
			catch
			{
			}
		}
	}
}
