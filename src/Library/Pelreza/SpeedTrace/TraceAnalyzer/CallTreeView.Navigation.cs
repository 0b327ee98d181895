/*
 * Handles navigation and display switching inside the call-tree view. It finds a CallTreeNode's
 * row by turning the node into a relative path with GetRelativePath and looking it up with
 * FindRow; if that fails it falls back to a name search or to SelectNodeById. It moves the
 * selection to the parent, a sibling or the deepest last row, and steps back and forward through
 * selectedNodesBuffer. ShowByThread swaps the tree's data source between the all-threads and
 * per-thread call trees, and ApplyColumnVisibility toggles columns while remembering their earlier
 * state in visibilityByName. The remaining handlers pass menu clicks on to filter, bookmark,
 * search and document-opening methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	/// <summary>
	/// View one or more call trees in a tree-view.
	/// </summary>
	public partial class CallTreeView : DockContent, IAnalysisView, ISearchCaller
	{
		/// <summary>
		/// collect all hidden nodes below the given one
		/// </summary>
		private static void CollectHiddenNodes(CallTreeNode n, ref List<CallTreeNode> list)
		{
			// Walks only VisibleChildren, depth first. A node that is not weak-visible is added
			// and still descended into, so hidden nodes lying beneath other hidden nodes are
			// collected too, each parent before its descendants.
			foreach (CallTreeNode ctn in n.VisibleChildren)
			{
				if (!ctn.IsWeakVisible)
				{
					list.Add(ctn);
				}
				CollectHiddenNodes(ctn, ref list);
			}
		} 
	
		public void ShowMethodWithinStack(CallTreeNode tn, bool search)
		{
			// Group nodes open the mark-hidden dialog with every grouping node of the same
			// function and thread, and nothing is selected.
			if (tn.FunctionInfo.IsGroupNode)
			{
				List<CallTreeNode> groupNodes = GetGroupingNodes(tn.FunctionInfo, tn.RawData.ThreadID);
				OpenMarkHiddenDialog(groupNodes);
				return;
			}
			// Without search the node's own row is selected. With search, the first node returned
			// for the node's name is selected instead.
			if (!search)
			{
				SelectNodeRow(tn);
				return;
			}
			string nameToSearch = tn.Name;
			List<CallTreeNode> matchingCtn = FindInstancesForToolStrip(new SearchEventArgs(nameToSearch,false,true,false,false), true);
			// Only the first match is used; when the search returns nothing, the selection stays
			// as it was.
			if (matchingCtn.Count >= 1)
			{
				CallTreeNode searchNode = matchingCtn[0];
				if (searchNode != null)
					SelectNodeRow(searchNode);
			}
		}

		private void SelectNodeRow(CallTreeNode ctNode)
		{
			// A cloned linked node that has a Link is swapped for the linked node, so the path is
			// built for the node the tree actually holds.
			if (ctNode is ClonedLinkedCallTreeNode && (ctNode as ClonedLinkedCallTreeNode).Link != null) ctNode = (ctNode as ClonedLinkedCallTreeNode).Link;

			this.callstackTree.AllowAutoScrollMainColumn = true;
			// The path root follows the merge toggle: placeholderNode when threads are merged,
			// otherwise selectedNode.
			ArrayList path = ctNode.GetRelativePath(mergeThreadsButton.Checked ? placeholderNode : selectedNode);
			
			if (path != null) {
				Row findRow = callstackTree.FindRow(path);
				if ( findRow != null) {
					callstackTree.FocusRow = findRow;
					callstackTree.SelectedRow = findRow;
					callstackTree.Focus();
					return;
				}
			}
			
			// Reached when there is no path or no matching row; falls back to marking the first
			// search hit for the node's full name.
			MarkFirst(new SearchEventArgs(ctNode.FullName, true, true, true, false));
		}
		
		private ArrayList GetNodePath(CallTreeNode ctNode) {
			// Tries the currently shown root first, then the whole call tree; the result is null
			// when the node lies under neither.
			return ctNode.GetRelativePath(selectedNode) ?? ctNode.GetRelativePath(analysisData.CallTree);
		}
		
		/// <summary>
		/// Opens the specified node in the tree.
		/// </summary>
		/// <param name="node">The node to open</param>
		public void ShowNode(CallTreeNode node)
		{
			if (node == null)
				return;
				
			ArrayList arrayPath = GetNodePath(node);
			
			// A node that is hidden but has a path is ignored. Only a node with no path at all
			// falls through to selection by ID.
			if (node.IsVisible && arrayPath != null)
			{
				Row row = callstackTree.FindRow(arrayPath);
				if (row != null) {
					row.ExpandAncestors();
					row.EnsureVisible();
				}
				// Runs even when FindRow returned null, which clears the selection.
				callstackTree.SelectedRow = row;
			}
			else if (arrayPath == null)
			{
				SelectNodeById(node.ID);
			}
		}

		private void RefreshLayout()
		{
		}

		/// <summary>
		/// Flips the menu item's check state and passes the new state to the main form, which is
		/// expected to call ShowByThread on its views.
		/// </summary>
		private void OnShowByThreadClick(object sender, EventArgs e)
		{
			ApplyPrevNextInfo();
			forwardMenuItem.Enabled = true;
			backMenuItem.Enabled = true;
			advancedFilterMenuItem.Checked = !advancedFilterMenuItem.Checked;
			MainClass.FormMain.ShowByThread(advancedFilterMenuItem.Checked);
		}

		public void ShowByThread(bool doShowByThread)
		{
			try {
				// sortAscending holds the last mode applied here, so repeating a call with the
				// same value rebuilds nothing. It is updated only at the end of a successful run.
				if (sortAscending == doShowByThread) {
					return;
				}
				advancedFilterMenuItem.Checked = doShowByThread;

				// The navigation stack and sort comparer are reset before the null check, so
				// history is dropped even when there is no analysis data.
				this.navigationStack.Clear();
				this.nodeComparer = new CallTreeNodeComparer();
				if (analysisData == null)
					return;

				// Checked selects the per-thread CallTree; unchecked selects CallTreeAllThreads.
				selectedNode = (!advancedFilterMenuItem.Checked ? analysisData.CallTreeAllThreads : analysisData.CallTree);

				if (!doShowByThread) {
					// Leaving by-thread mode also turns merging off and refreshes the rows,
					// because merging is offered only in by-thread mode.
					if (mergeThreadsButton.Checked) {
						mergeThreadsButton.Checked = false;
						OnRefreshRowsClick(null, null);
					}
				}
				
				mergeThreadsButton.Enabled = advancedFilterMenuItem.Checked;
				// The new root becomes its own InstanceRoot and the tree's data source, and it is
				// the first entry on the navigation stack.
				selectedNode.InstanceRoot = this.selectedNode;
				callstackTree.DataSource = this.selectedNode;
				this.navigationStack.Push(this.selectedNode);

				callstackTree.SortColumn = this.exclusiveTimeColumn;

				nodeComparer.SortColumn = this.callstackTree.SortColumn.Name;
				// -1 sorts descending, so the largest exclusive times come first.
				nodeComparer.SortDirection = -1;

				if (this.autoSizeColumn.AutoSizePolicy == ColumnAutoSizePolicy.AutoIncrease) 
				{
					// Shrinking an auto-increase column back to its minimum lets it grow again to
					// fit the new data.
					this.autoSizeColumn.Width = this.autoSizeColumn.MinWidth;
					this.callstackTree.PerformLayout();
				}

				if (this.callstackTree.SelectedItem == null)
				{
					exportButton.Enabled = false;
				}

				this.callstackTree.UpdateRows();
				if (this.callstackTree.RootRow != null)
				{
					// A root with exactly one child is expanded automatically, so that child's
					// calls are visible at once.
					if (this.callstackTree.RootRow.NumChildren == 1)
					{
						this.callstackTree.ExpandRow(this.callstackTree.RootRow);
					}
				}
				this.callstackTree.TopRowIndex = 0;
				sortAscending = doShowByThread;
				ApplyPrevNextInfo();
			} catch (Exception ex) {
				// After an exception, sortAscending keeps its old value, so the next call with the
				// same mode tries again.
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// switched on column changed (process/thread) = change trace display
		/// </summary>
		internal void ApplyColumnVisibility(bool isTime, bool isCount)
		{
			exclusiveTimeColumn.Active = isTime;
			graphicsColumn.Active = isTime;
			lineNumberColumn.Active = isCount;
			averageTimeColumn2.Active = isCount;

			// Without CPU time, the file name and simulated columns are hidden. With CPU time only
			// the simulated column is switched on, and fileNameColumn keeps its current state.
			if (!TraceProcessor.HasCpuTime)
			{
				fileNameColumn.Active = false;
				simulatedColumn.Active = false;
			}
			else
			{
				simulatedColumn.Active = true;
			}

			// Leaving time mode saves the eight columns' visibility and then hides them; returning
			// restores the saved values. Saving must come first, or the saved values would all be
			// false.
			if (!isTime)
			{
				SaveColumnState(depthColumn);
				SaveColumnState(selfPercentColumn);
				SaveColumnState(moduleColumn);
				SaveColumnState(threadColumn);
				SaveColumnState(methodColumn);
				SaveColumnState(callCountColumn);
				SaveColumnState(inclusiveTimeColumn);
				SaveColumnState(callerColumn);

				depthColumn.Active = false;
				selfPercentColumn.Active = false;
				moduleColumn.Active = false;
				threadColumn.Active = false;
				methodColumn.Active = false;
				callCountColumn.Active = false;
				inclusiveTimeColumn.Active = false;
				callerColumn.Active = false;
			}
			else
			{
				RestoreColumnState(depthColumn);
				RestoreColumnState(selfPercentColumn);
				RestoreColumnState(moduleColumn);
				RestoreColumnState(threadColumn);
				RestoreColumnState(methodColumn);
				RestoreColumnState(callCountColumn);
				RestoreColumnState(inclusiveTimeColumn);
				RestoreColumnState(callerColumn);
			}
			// If both flags are true, the time column wins because it is assigned last.
			if (isCount)
			{
				callstackTree.SortColumn = averageTimeColumn2;
			}
			if (isTime)
			{
				callstackTree.SortColumn = this.exclusiveTimeColumn;
			}
		}

		/// <summary>
		/// merkt sich die sichtbarkeit der spalte in this.visibilityByName, so dass sie
		/// wiederhergestellt werden kann, wenn umgeschaltet wird
		/// </summary>
		private void SaveColumnState(Column c)
		{
			this.visibilityByName[c.Name] = c.Active;
		}

		/// <summary>
		/// liest die sichtbarkeit der spalte aus this.visibilityByName
		/// </summary>
		private void RestoreColumnState(Column c)
		{
			// A column that was never saved keeps its current Active value.
			if (this.visibilityByName.ContainsKey(c.Name))
			{
				c.Active = this.visibilityByName[c.Name];
			}
		}

		private void OnRefreshLayoutClick(object sender, EventArgs e)
		{
			// RefreshLayout has an empty body, so this click changes nothing.
			RefreshLayout();
		}

		private void OnSelectParentClick(object sender, EventArgs e)
		{
			CallTreeNode node = (CallTreeNode)this.callstackTree.SelectedItem;
			if (node != null)
			{
				// The root's Parent may be null; ShowNode returns at once on null.
				CallTreeNode nextToShow = node.Parent;
				ShowNode(nextToShow);
			}
		}

		private void OnSelectPreviousSiblingClick(object sender, EventArgs e)
		{
			// Expects a selected row. Example: with the first child selected (index 0), newIndex
			// is -1 and the selection does not change.
			int siblingIndex = this.callstackTree.SelectedRow.ChildIndex;
			Row parent = this.callstackTree.SelectedRow.ParentRow;
			int newIndex = siblingIndex - 1;
			if (newIndex >= 0)
			{
				if (parent.NumChildren > newIndex)
				{
					Row newRow = parent.ChildRowByIndex(newIndex);
					if (newRow != null)
					{
						callstackTree.SelectedRow = newRow;
					}
				}
			}
		}

		private void OnSelectNextSiblingClick(object sender, EventArgs e)
		{
			int siblingIndex = this.callstackTree.SelectedRow.ChildIndex;
			Row parent = this.callstackTree.SelectedRow.ParentRow;
			int newIndex = siblingIndex + 1;
			// Example: with three children and the last one selected (index 2), newIndex 3 is not
			// below NumChildren, so the selection stays.
			if (newIndex >= 0)
			{
				if (parent.NumChildren > newIndex)
				{
					Row newRow = parent.ChildRowByIndex(newIndex);
					if (newRow != null)
					{
						callstackTree.SelectedRow = newRow;
					}
				}
			}
		}

		private void OnNavigateBackClick(object sender, EventArgs e)
		{
			bool disableBackwardButton = false;
			// The buffer reports through the ref flag whether it has run out of backward steps. In
			// these navigation handlers, zoomInButton carries the back state and zoomOutButton the
			// forward state.
			CallTreeNode ctn = selectedNodesBuffer.NavigateBackward(ref disableBackwardButton);
			if (ctn != null)
			{
				this.isSearchVisible = true;
				ShowNode(ctn);
				zoomOutButton.Enabled = true;
			}
			zoomInButton.Enabled = !disableBackwardButton;
		}

		private void OnHistoryItemClick(object sender, ToolStripItemClickedEventArgs e)
		{
			// The history entry's text before the first ';' is used as the key into nodesByName.
			string fullLink = e.ClickedItem.Text.Split(';')[0];
			CallTreeNode ctn = nodesByName[fullLink];
			if (ctn == null)
			{
				return;
			}
			this.isSearchVisible = true;
			ShowNode(ctn);
			bool disableBackwardButton = false;
			bool disableForwardButton = false;
			// The clicked item's position in the drop-down is passed as the buffer index, so menu
			// order must match buffer order.
			int index = dropDownButton.DropDown.Items.IndexOf(e.ClickedItem);
			selectedNodesBuffer.SetIndexLastRead(index, ref disableBackwardButton, ref disableForwardButton);
			zoomInButton.Enabled = !disableBackwardButton;
			zoomOutButton.Enabled = !disableForwardButton;
		}

		private void OnNavigateForwardClick(object sender, EventArgs e)
		{
			bool disableForwardButton = false;
			CallTreeNode ctn = selectedNodesBuffer.NavigateForward(ref disableForwardButton);
			if (ctn != null)
			{
				this.isSearchVisible = true;
				ShowNode(ctn);
				zoomInButton.Enabled = true;
			}
			zoomOutButton.Enabled = !disableForwardButton;
		}

		private void UpdateToolbarState(object sender, EventArgs e)
		{
			// Without text ticks, the first splitter panel collapses to zero width and the
			// splitter is locked.
			if (!FormMain.Instance.HasTextTicks())
			{
				mainSplitContainer.Panel1MinSize = 0;
				mainSplitContainer.SplitterDistance = 0;
				mainSplitContainer.IsSplitterFixed = true;
			}

			zoomInButton.Enabled = false;
			zoomOutButton.Enabled = false;
			dropDownButton.Enabled = false;
			exportButton.Enabled = false;

			// Open, search and filter are enabled only while there are matching nodes.
			if (matchingNodes.Count == 0)
			{
				openButton.Enabled = false;
				searchButton.Enabled = false;
				filterButton.Enabled = false;
			}
			else
			{
				openButton.Enabled = true;
				searchButton.Enabled = true;
				filterButton.Enabled = true;
			}

			undoButton.Enabled = false;
			cutButton.Enabled = false;
			printButton.Enabled = false;
			newButton.Enabled = false;
			resetZoomMenuItem.Enabled = false;
			selectAllMenuItem.Enabled = false;
			deselectMenuItem.Enabled = false;
			exitMenuItem.Enabled = false;
			if (!FormMain.Instance.HasDocuments())
			{
				redoButton.Visible = false;
			}
		}

		/// <summary>
		/// Sets the filter list of the call tree.
		/// </summary>
		public void SetFilter(List<ProfileFilterEntry> filterList, bool doApplyFilter = true)
		{
			// The list is always stored. It is then either applied in full or only handed to the
			// caller-callee list.
			this.callstackFilter.ItemList = filterList;
			if (doApplyFilter)
			{
				this.OnFilterListChanged();
			}
			else
			{
				CallerCalleeList.SetFilter(filterList);
			}
		}

		/// <summary>
		/// Updates the hotspot list
		/// </summary>
		/// <param name="showHotspots">Should hotspots be shown?</param>
		/// <param name="doApplyFilter">Should the filter be applied immediately?</param>
		public void UpdateFilter(bool showHotspots, bool doApplyFilter)
		{
			// The hotspot list is updated at once; rebuilding the tree waits until doApplyFilter
			// is true.
			callstackFilter.UpdateHotlist(showHotspots);
			if (doApplyFilter)
			{
				OnFilterListChanged();
			}
		}

		private void OnToggleBookmarkClick(object sender, EventArgs e)
		{
			CallTreeNode selected = this.callstackTree.SelectedItem as CallTreeNode;
			if (selected == null)
			{
				return;
			}
			// Toggles: a bookmarked node loses its bookmark and any other node gains one.
			if (selected.IsBookMarked)
			{
				RemoveBookmark(this, null);
			}
			else
			{
				AddBookmark(this, null);
			}			
		}

		private void OnSearchNextClick(object sender, EventArgs e)
		{
			SearchNext(this, null);
		}

		private void OnSearchPreviousClick(object sender, EventArgs e)
		{
			SearchPrevious(this, null);
		}

		private void OnFindMatchesClick(object sender, EventArgs e)
		{
			FindAllMatches(this, null);
		}

		private void OnSelectParentMenuClick(object sender, EventArgs e)
		{
			OnSelectParentClick(this, null);
		}

		private void OnSelectLastChildMenuClick(object sender, EventArgs e)
		{
			SelectLastChild(this, null);
		}

		private void SelectLastChild(object sender, EventArgs e)
		{
			try
			{
				// Repeatedly takes the last child row until it reaches a row with no children,
				// i.e. the deepest last descendant among the rows. Exceptions, such as those from
				// having no selected row, go to the main form's handler.
				var lastRow = this.callstackTree.SelectedRow;
				while (lastRow.NumChildren > 0)
				{
					lastRow = lastRow.ChildRowByIndex(lastRow.NumChildren - 1);
				}
				this.callstackTree.SelectedRow = lastRow;
			}
			catch (Exception e_gtlvn)
			{
				FormMain.HandleException(e_gtlvn);
			}
		}

		private void OnSelectPreviousSiblingMenuClick(object sender, EventArgs e)
		{
			OnSelectPreviousSiblingClick(this, null);
		}
		private void OnSelectNextSiblingMenuClick(object sender, EventArgs e)
		{
			OnSelectNextSiblingClick(this, null);
		}

		private void OnShowTicksClick(object sender, EventArgs e)
		{
			FormMain.UpdateTicks(windowMenuItem);
		}

		private void OnShowAltTicksClick(object sender, EventArgs e)
		{
			FormMain.UpdateTicks(nodeDepthMenuItem);
		}

		private void OnCustomizeColumnsClick(object sender, EventArgs e)
		{
			this.callstackFilter.ShowColumnCustomizeForm();
		}

		private void OnSearchAllClick(object sender, EventArgs e)
		{
			// Case-sensitive, whole-word search for a string taken from the localization pool.
			SearchEventArgs args = new SearchEventArgs()
			{
				_caseSensitive = true,
				_matchWholeWorldSearch = true,
				_useAutoFSL = true,
				_searchstring = Localization.StringPool.GetString(104253)
			};
			bool done = FindAll(args);
		}

		public void addSelectionToExcludeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AddSelectionToFilter(false);
		}

		public void addSelectionToIncludeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AddSelectionToFilter(true);
		}

		private void AddSelectionToFilter(bool inclusive)
		{
			// BeginAdd and EndAdd bracket the batch, and finally ensures EndAdd runs even if
			// adding a filter throws. Selected items that are not CallTreeNodes are skipped.
			this.callstackFilter.BeginAdd();
			try {
				foreach (Object item in callstackTree.SelectedItems)
				{
					var selectedNode = item as CallTreeNode;
					if (selectedNode != null)
					{
						string funcname = selectedNode.Name;
						this.callstackFilter.AddNewFilter(funcname, inclusive);
					}
				}
			} finally {
				this.callstackFilter.EndAdd();
			}
		}

		private void OnShowAllCallstacksClick(object sender, EventArgs e)
		{
			CallTreeNode di = callstackTree.SelectedItem as CallTreeNode;
			if (di == null)
			{
				return;
			}
			// Ordinary nodes open the all-callstacks view. Group nodes open a document built from
			// every grouping node of the same function and thread.
			if (!di.FunctionInfo.IsGroupNode)
			{
				FormMain.Instance.ShowAllCallstackView(di, true);
			}
			else
			{

				List<CallTreeNode> groupNodes = GetGroupingNodes(di.FunctionInfo, di.RawData.ThreadID);
				FormMain.Instance.OpenDocumentFromCallTreeNodes(groupNodes);
			}
		}

		private void OnShowCallerCalleeClick(object sender, EventArgs e)
		{
			CallTreeNode di = callstackTree.SelectedItem as CallTreeNode;
			if (di == null)
			{
				return;
			}
			FormMain.Instance.ShowCallerCallee(di);
		}

		internal void AppendFilterEntries(List<ProfileFilterEntry> filterList)
		{
			// Builds a new list with the given entries first and the existing ones after them.
			// Passing false stores it and updates only the caller-callee list, without reapplying
			// the tree filter.
			List<ProfileFilterEntry> filter = new List<ProfileFilterEntry>();

			filter.AddRange(filterList);
			filter.AddRange(callstackFilter.ItemList);

			this.SetFilter(filter, false);
		}

		private void OnShowRecursiveRootClick(object sender, EventArgs e)
		{
			CallTreeNode toShow = callstackTree.SelectedItem as CallTreeNode;
			if (toShow == null)
			{
				return;
			}
			// The path belongs to the recursive root, but visibility is checked on the selected
			// node itself. If that node is hidden or no path is found, the selection is cleared.
			ArrayList path = GetNodePath(toShow.RecursiveRoot);
			if (toShow.IsVisible && path != null)
			{
				Row findRow = callstackTree.FindRow(path);
				if (findRow != null)
				{
					findRow.ExpandAncestors();
					findRow.EnsureVisible();
				}
				callstackTree.SelectedRow = findRow;
			}
			else
			{
				callstackTree.SelectedRow = null;
			}
		}

		private void OnSelectRowPathClick(object sender, EventArgs e)
		{
			Stack<Row> temporaryStack = new Stack<Row>();
			Row row = callstackTree.SelectedRow;
			if (row != null)
			{
				// Walks up to, but not including, RootRow, so each ancestor row is stacked with
				// the selected row at the bottom.
				for (; row != callstackTree.RootRow && row != null; row = row.ParentRow)
				{
					temporaryStack.Push(row);
				}
			}
			// Clears the single selection, then selects the rows from the topmost ancestor down to
			// the originally selected row, marking the whole path.
			callstackTree.SelectedRow = null;
			while (temporaryStack.Count > 0)
			{
				temporaryStack.Pop().Selected = true;
			}
		}

		private void OnOpenNodeDetailsClick(object sender, EventArgs e)
		{
			// Only CallTreeNode selections open details; any other selection is ignored.
			CallTreeNode selected = this.callstackTree.SelectedItem as CallTreeNode;
			if (selected != null)
			{
				OpenNodeDetails(selected);
			}
		}
	}
}
