/*
 * Switches the allocation stacks view between a hierarchy layout and a table layout, refreshes
 * rows when the cache or flat mode changes, and tears the view down. The hierarchy and table
 * handlers check one button of the expandAllButton/collapseAllButton pair and uncheck the other.
 * They also move secondaryToolStripContainer between detailsTab and the main content panel. Table
 * mode builds lastStackNodes on first use; when parentView is set, the parent's stacks are merged
 * in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CustomToolStripRendererControls;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
	internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
	{
		private void OnCacheInvalidated(object sender, EventArgs e)
		{
			// Nulling filteredTypes drops the cached type list so the following row update works
			// from fresh data.
			filteredTypes = (null);
			ProcessTree.UpdateRows();
		}
		private void OnFlatModeChanged(object sender, EventArgs e)
		{
			// While instance capture is on, a flat-mode change goes through the object list
			// handler instead of only redrawing the module tree.
			if (captureInstancesButton.Checked)
				OnObjectListChanged(null, null);
			else
				ModuleTree.UpdateRows();
		}
		private void OnHierarchyClicked(object sender, EventArgs e)
		{
			// Returning when already checked keeps repeated clicks from redoing the layout swap.
			if (expandAllButton.Checked)
			{
				return;
			}
			ProcessTree.SelectedRow = (ProcessTree.RootRow);
			expandAllButton.Checked = (true);
			collapseAllButton.Checked = (false);
			// The container is moved back only if table mode put it in the main panel; clearing
			// first leaves treeContainer as the panel's sole content.
			if (mainContainer.ContentPanel.Controls.Contains(secondaryToolStripContainer))
			{
				mainContainer.ContentPanel.Controls.Clear();
				mainContainer.ContentPanel.Controls.Add(treeContainer);
				detailsTab.Controls.Add(secondaryToolStripContainer);
			}
			if (!detailsTabs.Controls.Contains(detailsTab))
			{
				detailsTabs.Controls.Add(detailsTab);
			}
		}
		private void OnTableClicked(object sender, EventArgs e)
		{
			if (collapseAllButton.Checked)
			{
				return;
			}
			expandAllButton.Checked = (false);
			collapseAllButton.Checked = (true);
			if (detailsTab.Contains(secondaryToolStripContainer))
			{
				detailsTab.Controls.Remove(secondaryToolStripContainer);
				mainContainer.ContentPanel.Controls.Clear();
				mainContainer.ContentPanel.Controls.Add(secondaryToolStripContainer);
			}
			// currentRootNode takes lastStackNodes as it is now, which may still be null before
			// the build below.
			currentRootNode = (lastStackNodes);
			if (lastStackNodes == null)
			{
				// A standalone view builds its own stacks here; with a parentView,
				// BindCounterpartRows does the build and the merge.
				if (parentView == null)
				{
					RebuildAllocationStacks();
				}
				BindCounterpartRows();
				stacksTree.UpdateRows(true, true);
				return;
			}
			stacksTree.DataSource = (displayedItems);
			stacksTree.UpdateRows();
		}
		/// <summary>
		/// Builds this view's and parentView's stacks, then merges the parent's nodes into
		/// lastStackNodes, with FunctionIdMapper relating function ids between the two hosts.
		/// Returns without work when there is no parentView.
		/// </summary>
		private void BindCounterpartRows()
		{
			if (parentView == null)
			{
				return;
			}
			RebuildAllocationStacks();
			parentView.RebuildAllocationStacks();
			CallTreeNode3 targetStackRoot = lastStackNodes;
			CallTreeNode3 sourceStackRoot = parentView.lastStackNodes;
			FunctionIdMapper mapper = new FunctionIdMapper(host, parentView.host, targetStackRoot, sourceStackRoot);
			lastStackNodes.MergeFrom(parentView.lastStackNodes, mapper, true);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// Any exception from unhooking or base disposal is swallowed, so the tree fields below
			// are still set to null.
			try
			{
				if (host != null)
				{
					ProcessTree.GetBinding -= host.CommonTools.OnGetBinding;
					ModuleTree.GetBinding -= host.CommonTools.OnGetBinding;
					SummaryTree.GetBinding -= host.CommonTools.OnGetBinding;
					stacksTree.GetBinding -= host.CommonTools.OnGetBinding;
					SummaryTree.GetBinding -= host.CommonTools.OnGetBinding;
					stacksTree.SelectionChanged -= OnShowAllocationStack;
					includeFilterButton.Click -= OnRefreshFilter;
					filterTextBox.TextChanged -= OnSearchTextChanged;
					searchTextBox.TextChanged -= HandleSearchTextChanged;
					highlightTextBox.TextChanged -= ApplyHighlight;
				}
				filterDialog = null;
				base.Dispose(disposing);
				foreach (Control current in InnerControls.OfType<Control>())
				{
					// Each inner control is removed from the host's progress indicator, if the
					// host and indicator exist.
					host?.ProgressIndicator?.Remove(current);
				}
			}
			catch
			{
			}
			stacksTree = null;
			SummaryTree = null;
			ModuleTree = null;
			ThreadTree = null;
			ProcessTree = null;
		}

		private System.ComponentModel.IContainer components;
		private AllocationStacksView parentView;

		private System.Collections.Generic.List<TypeStatistics> filteredTypes;
		private System.Windows.Forms.ToolStripContainer mainContainer;
		private System.Windows.Forms.ToolStripButton expandAllButton;
		private System.Windows.Forms.ToolStripContainer treeContainer;
	}
}
