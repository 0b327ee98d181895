/*
 * Handles the trace tree's user actions: copying selected cells to the clipboard, moving the
 * selection to parent, sibling or found rows, enabling context-menu items for the current
 * selection, and switching indent and column modes. Navigation has two modes chosen by
 * hierarchyButton.Checked: when checked it walks the VirtualTree's Row objects, otherwise it
 * follows TraceNode Parent and sibling links. Find next, find previous and recent-result clicks
 * each take a stored path from columnLayout, resolve it through FindRowForPath, expand and reveal
 * the row, then set backButton and openButton from flags columnLayout returns. Those three
 * handlers set isLoading before changing the selection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer;

public partial class TraceView : DockContent, ITraceView, IContextMenuHandler
{
	/// <summary>
	/// Builds newline-separated text from the given column of each selected row, skipping
	/// non-TraceNode rows when onlyNodes is set, and puts it on the clipboard. Cell text comes from
	/// OnGetCellData, so the copy uses the same formatting as the grid. Progress goes out through
	/// expandCompleted and cancelCheck can stop the loop early; the finally block always sends
	/// Completed, even after an exception or a cancel.
	/// </summary>
	private void CopySelectedRows(VirtualTree tree, Column column, bool onlyNodes)
	{
		try
		{
			var text = "";
			for (var i = 0; i < tree.SelectedRows.Count; i++) {
				var row = tree.SelectedRows[i];
				if (onlyNodes) {
					if (!(row.Item is TraceNode)) continue;
				}
				var cellData = new CellData(column);
				OnGetCellData(this, new GetCellDataEventArgs(row, column, cellData));
				// A null value adds no text, but the row still gets its line break below, so it
				// leaves an empty line in the copy.
				if (cellData.Value != null) {
					text += string.Format(cellData.Format, cellData.Value);
				}
				if (i < tree.SelectedRows.Count - 1) {
					text += Environment.NewLine;
				}
				var num = tree.SelectedRows.Count;
				// Reports about every 1% of rows, and only when more than 10 are selected. For 250
				// rows the step is 250/100 = 2, so every second row reports; for 50 rows the step
				// is Max(1, 0) = 1, so every row reports; for 10 or fewer nothing reports and
				// cancelCheck is never asked.
				if (i % Math.Max(1, num / 100) == 0 && num > 10) {
					if (expandCompleted != null)
					{
						var args = new ProgressEventArgs {
							Progress = (double)i / num,
							Message = string.Format(StringTable.ReadString(75745), i, num)
						};
						expandCompleted.Invoke(this, args);
					}
					if (cancelCheck != null)
					{
						// Breaking keeps the text gathered so far, and that partial text is still
						// copied below.
						if (cancelCheck(this))
							break;
					}
				}
			}

			// Clipboard.SetText rejects an empty string, so nothing is copied when no row produced
			// text.
			if (text.Length != 0) {
				Clipboard.SetText(text);
			}
		}
		catch (Exception e) {
			MainForm.LogException(e);
		} finally {
			expandCompleted?.Invoke(this, ProgressEventArgs.Completed);
		}
	}

	private void OnViewLoaded(object sender, EventArgs e) {
		MainForm.Instance.RefreshDockWindows();
	}

	private void OnViewFormClosing(object sender,
		FormClosingEventArgs e) {}

	/// <summary>
	/// In hierarchy mode moves to the selected row's parent row; otherwise hands the selected
	/// TraceNode's Parent to SelectItemInTree.
	/// </summary>
	private void SelectParentItem(object sender, EventArgs e)
	{
		if (hierarchyButton.Checked)
		{
			var item = traceTree.SelectedRow;
			var row = item?.ParentRow;
			if (row != null) {
				traceTree.SelectedRow = row;
			}

			return;
		}

		if (traceTree.SelectedItem is TraceNode node)
		{
			var parent = node.Parent;
			SelectItemInTree(parent);
		}
	}

	private void SelectPreviousSibling(object sender, EventArgs e)
	{
		if (hierarchyButton.Checked)
		{
			// This assumes the selected row has a parent row. The index check below only stops
			// moves past the first or last child.
			if (traceTree.SelectedRow == null) return;
			var childIndex = traceTree.SelectedRow.ChildIndex;
			var parentRow = traceTree.SelectedRow.ParentRow;
			var num = childIndex - 1;
			if (0 <= num && parentRow.NumChildren > num) {
				var row = parentRow.ChildRowByIndex(num);
				if (row != null) {
					traceTree.SelectedRow = row;
				}
			}
			return;
		}

		// Outside hierarchy mode the TraceNode's own sibling links decide, and nothing changes at
		// the first node.
		if (!(traceTree.SelectedItem is TraceNode node)) return;
		if (node.PreviousSibling != null)
		{
			traceTree.SelectedItem = node.PreviousSibling;
		}
	}

	private void SelectNextSibling(object sender, EventArgs e)
	{
		if (hierarchyButton.Checked)
		{
			if (traceTree.SelectedRow == null) return;
			var childIndex = traceTree.SelectedRow.ChildIndex;
			var parentRow = traceTree.SelectedRow.ParentRow;
			// Mirrors SelectPreviousSibling with index + 1: with 3 children and child 2 selected,
			// num is 3, NumChildren > 3 fails and the selection stays.
			var num = childIndex + 1;
			if (0 <= num && parentRow.NumChildren > num) {
				var row = parentRow.ChildRowByIndex(num);
				if (row != null) {
					traceTree.SelectedRow = row;
				}
			}
			return;
		}

		if (!(traceTree.SelectedItem is TraceNode node)) return;
		if (node.NextSibling != null)
		{
			traceTree.SelectedItem = node.NextSibling;
		}
	}

	private void OnFindNextClick(object sender, EventArgs e)
	{
		var flag = false;
		// The flag set by GetNextPath decides openButton below; any found path re-enables
		// backButton.
		var path = columnLayout.GetNextPath(ref flag);
		if (path != null)
		{
			isLoading = true;
			var row = FindRowForPath(path);
			if (row != null)
			{
				row.ExpandAncestors();
				row.EnsureVisible();
			}
			// The row is assigned even when FindRowForPath returned null.
			traceTree.SelectedRow = row;
			traceTree.Refresh();
			traceTree.Focus();
			backButton.Enabled = true;
		}
		openButton.Enabled = !flag;
	}

	private void OnFindPreviousClick(object sender, EventArgs e)
	{
		var flag = false;
		var path = columnLayout.GetPreviousPath(ref flag);
		if (path != null)
		{
			isLoading = true;
			var row = FindRowForPath(path);
			if (row != null)
			{
				row.ExpandAncestors();
				row.EnsureVisible();
			}
			traceTree.SelectedRow = row;
			traceTree.Refresh();
			traceTree.Focus();
			openButton.Enabled = true;
		}
		backButton.Enabled = !flag;
	}

	/// <summary>
	/// Resolves a stored path to a tree row. If the exact path finds nothing, it falls back to the
	/// nearest TraceNode among the last three path entries and searches that node's path from
	/// GetNodePath. Example: for [thread, node, category] the last entry is not a TraceNode, so
	/// node's own path is searched. Returns null when none of those entries is a TraceNode or the
	/// path is too short.
	/// </summary>
	private Row FindRowForPath(ArrayList path)
	{
		var row = traceTree.FindRow(path);
		if (row != null) {
			return row;
		}

		var node = path[path.Count - 1] as TraceNode;
		if (node != null)
		{
			var path2 = GetNodePath(node);
			row = traceTree.FindRow(path2);
		}
		else
		{
			if (!(path.Count > 1)) return null;
			node = path[path.Count - 2] as TraceNode;
			if (node != null)
			{
				var path3 = GetNodePath(node);
				row = traceTree.FindRow(path3);
			}
			else
			{
				if (!(path.Count > 2)) return null;
				node = path[path.Count - 3] as TraceNode;
				if (node == null) return null;
				var path4 = GetNodePath(node);
				row = traceTree.FindRow(path4);
			}
		}

		return row;
	}

	private void OnRecentResultClicked(object sender,
		ToolStripItemClickedEventArgs e)
	{
		if (!(e.ClickedItem.Tag is Row row)) {
			return;
		}
		isLoading = true;
		var flag = false;
		var flag2 = false;
		// The clicked item's position in the drop-down is the index passed to GetRecentPath, so
		// menu order has to match columnLayout's recent list. The Row in Tag only gates the click;
		// the path decides the selection.
		var index = columnMenuButton.DropDown.Items.IndexOf(e.ClickedItem);
		var path = columnLayout.GetRecentPath(index, ref flag, ref flag2);
		var row2 = FindRowForPath(path);
		if (row2 != null)
		{
			row2.ExpandAncestors();
			row2.EnsureVisible();
		}
		traceTree.SelectedRow = row2;
		traceTree.Refresh();
		var flag3 = traceTree.Focus();
		// flag disables backButton and flag2 disables openButton, the same buttons the find
		// handlers update.
		if (flag)
		{
			backButton.Enabled = false;
		}
		else
		{
			backButton.Enabled = true;
		}
		if (flag2)
		{
			openButton.Enabled = false;
		}
		else
		{
			openButton.Enabled = true;
		}
	}

	private void OnSelectedItemActionClick(object sender, EventArgs e)
	{
		if (!(traceTree.SelectedItem is TraceNode node)) {
			return;
		}
		// ScopeOrPrima nodes run the caller-tree double-click action, all other nodes the
		// callee-tree one; both get null event args.
		if (node.ScopeOrPrima) {
			callerTree_DoubleClick(this,
				null);
		}
		else {
			calleeTree_DoubleClick(this,
				null);
		}
	}

	/// <summary>
	/// These menu handlers forward to the toolbar handlers with null args, so the handlers they
	/// call must not read e.
	/// </summary>
	private void OnExpandClick(object sender, EventArgs e) {
		ExpandSelectedRows(this, null);
	}

	private void OnCollapseClick(object sender, EventArgs e) {
		CollapseSelectedRows(this, null);
	}

	private void OnExpandAllClick(object sender, EventArgs e) {
		ExpandAllRows(this, null);
	}

	private void OnSelectParentClick(object sender, EventArgs e) {
		SelectParentItem(this, null);
	}

	private void OnSelectChildClick(object sender, EventArgs e) {
		NavigateToDeepestRow(this, null);
	}

	private void OnPreviousSiblingClick(object sender, EventArgs e) {
		SelectPreviousSibling(this, null);
	}

	private void OnNextSiblingClick(object sender, EventArgs e) {
		SelectNextSibling(this, null);
	}

	private void OnContextMenuOpening(object sender, CancelEventArgs e)
	{
		// Each item this method manages starts disabled and is enabled below only when the
		// selection allows it, so every early return leaves the rest disabled.
		groupMenuItem.Enabled = false;
		groupByThreadItem.Enabled = false;
		contextCollapseItem.Enabled = false;
		contextExpandItem.Enabled = false;
		contextCopyItem.Enabled = false;
		searchPrevMenuItem.Enabled = false;
		searchCaseMenuItem.Enabled = false;
		backColorMenuItem.Enabled = false;
		colorMenuItem.Enabled = false;
		hintOffMenuItem.Enabled = false;
		copyMenuItem2.Enabled = false;
		foreColorMenuItem.Enabled = false;
		sortNoneItem.Enabled = false;
		statusMenuItem.Enabled = false;
		sortDescendingItem.Enabled = false;
		aboutMenuItem.Enabled = false;
		helpMenuItem.Enabled = false;
		contextExportItem.Enabled = false;
		contextOpenItem.Enabled = false;
		contextHideItem.Enabled = false;
		contextFilterItem.Enabled = false;
		gridColorMenuItem.Enabled = false;
		aboutMenuItem.Enabled = false;
		helpTopicsMenuItem.Enabled = false;
		// With no items loaded the list and toolbar actions stay off; otherwise some need a
		// selected item, while clearButton and updatesMenuItem need only data.
		if (allItems.Count == 0) {
			sortAscendingItem.Enabled = false;
			sortMenuItem.Enabled = false;
			updatesMenuItem.Enabled = false;
			helpTopicsMenuItem.Enabled = false;
			clearButton.Enabled = false;
			nextBookmarkButton.Enabled = false;
			exportButton.Enabled = false;
		}
		else {
			if (traceTree.SelectedItem != null) {
				sortAscendingItem.Enabled = true;
				sortMenuItem.Enabled = true;
				helpTopicsMenuItem.Enabled = true;
				nextBookmarkButton.Enabled = true;
				exportButton.Enabled = true;
			}
			else {
				sortAscendingItem.Enabled = false;
				sortMenuItem.Enabled = false;
				helpTopicsMenuItem.Enabled = false;
				nextBookmarkButton.Enabled = false;
				exportButton.Enabled = false;
			}
			clearButton.Enabled = true;
			updatesMenuItem.Enabled = true;
		}
		if (currentItem == null) {
			return;
		}
		// searchCaseMenuItem needs more than one entry on navigationStack.
		searchCaseMenuItem.Enabled = navigationStack.Count > 1;
		if (traceTree.SelectedItem == null) {
			return;
		}
		// A single non-TraceNode selection disables the node actions; otherwise ScopeOrPrima picks
		// which of aboutMenuItem and helpTopicsMenuItem is enabled.
		if (traceTree.SelectedItems.Count == 1 &&
		    !(traceTree.SelectedItem is TraceNode)) {
			aboutMenuItem.Enabled = false;
			helpTopicsMenuItem.Enabled = false;
			contextFilterItem.Enabled = false;
		}
		else {
			if (traceTree.SelectedItem is TraceNode node && node.ScopeOrPrima) {
				aboutMenuItem.Enabled = false;
				helpTopicsMenuItem.Enabled = true;
			}
			else {
				aboutMenuItem.Enabled = true;
				helpTopicsMenuItem.Enabled = false;
			}
			contextFilterItem.Enabled = true;
		}
		// helpMenuItem is enabled when either aboutMenuItem or updatesMenuItem is.
		if (!aboutMenuItem.Enabled && !updatesMenuItem.Enabled) {
			helpMenuItem.Enabled = false;
		}
		else {
			helpMenuItem.Enabled = true;
		}
		if (traceTree.SelectedItems.Count == 1) {
			var selectedRow = traceTree.SelectedRow;
			// contextHideItem is enabled only for a single row whose parent is a CategoryItem or
			// ThreadItem.
			if (selectedRow.ParentRow.Item is CategoryItem) {
				contextHideItem.Enabled = true;
			}
			else if (selectedRow.ParentRow.Item is ThreadItem) {
				contextHideItem.Enabled = true;
			}
		}
		groupMenuItem.Enabled = true;
		groupByThreadItem.Enabled = true;
		contextOpenItem.Enabled = true;
		contextExportItem.Enabled = true;
		if (traceTree.SelectedItems.Count > 1) {
			contextCollapseItem.Enabled = true;
		}
		if (traceTree.SelectedItems.Count < 1) {
			return;
		}
		// Two selected TraceNodes enable sortNoneItem; exactly one TraceNode enables the
		// single-node items, with foreColorMenuItem and gridColorMenuItem also needing
		// Program.ShowDialogs. Any other selection returns with those left disabled.
		if (traceTree.SelectedItems.Count != 1 ||
		    !(traceTree.SelectedItem is TraceNode)) {
			if (traceTree.SelectedItems.Count != 2) {
				return;
			}
			if (traceTree.SelectedItems[0] is TraceNode &&
			    traceTree.SelectedItems[1] is TraceNode) {
				sortNoneItem.Enabled = true;
			}
		}
		else {
			if (Program.ShowDialogs) {
				foreColorMenuItem.Enabled = true;
				gridColorMenuItem.Enabled = true;
			}
			backColorMenuItem.Enabled = true;
			colorMenuItem.Enabled = true;
			hintOffMenuItem.Enabled = true;
			copyMenuItem2.Enabled = true;
			contextExpandItem.Enabled = true;
			contextCopyItem.Enabled = true;
			statusMenuItem.Enabled = true;
			sortDescendingItem.Enabled = true;
			var selectedNode =
				(TraceNode)traceTree.SelectedItem;
			// searchPrevMenuItem needs the node to have at least one entry in Uninstrumentable.
			if (selectedNode?.Uninstrumentable.Count > 0) {
				searchPrevMenuItem.Enabled = true;
			}
		}
	}

	private void OnCopyNameClick(object sender,
		EventArgs e)
	{
		MainForm.ApplyMenuDisplayStyle(zoomMenuItem);
	}

	private void OnCopyValueClick(object sender,
		EventArgs e)
	{
		MainForm.ApplyMenuDisplayStyle(editMenuItem);
	}

	private void OnIndentToggleClick(object sender, EventArgs e) {
		ApplyIndentMode(!hierarchyButton.Checked);
	}

	/// <summary>
	/// Hierarchy mode uses indent width 20 without the full pointer, flat mode width 12 with it.
	/// The checked state also selects row-based or node-based navigation in the parent and sibling
	/// handlers, and UpdateRows redraws with the new settings.
	/// </summary>
	private void ApplyIndentMode(bool expandIndent)
	{
		traceTree.GridLineWidth = 0;
		traceTree.IndentOffset = 0;
		hierarchyButton.Checked = expandIndent;
		if (hierarchyButton.Checked)
		{
			traceTree.IndentWidth = 20;
			traceTree.ShowFullPointer = false;
		}
		else
		{
			traceTree.IndentWidth = 12;
			traceTree.ShowFullPointer = true;
		}
		traceTree.UpdateRows();
	}

	private void OnLinesToggleClick(object sender, EventArgs e) {
		ApplyLinesMode(!accessDataButton.Checked);
	}

	/// <summary>
	/// showLines turns argumentsColumn and averageColumn on or off together, and the button's
	/// checked state is the only record of the mode.
	/// </summary>
	private void ApplyLinesMode(bool showLines) {
		accessDataButton.Checked = showLines;
		if (accessDataButton.Checked)
		{
			argumentsColumn.Active = true;
			averageColumn.Active = true;
		}
		else
		{
			argumentsColumn.Active = false;
			averageColumn.Active = false;
		}
		traceTree.UpdateRows();
	}
}
