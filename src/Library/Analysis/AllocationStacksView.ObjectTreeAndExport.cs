/*
 * Builds the object-details list from object nodes by looking up each object's allocation site in
 * the loaded HeapSnapshot, and sorts object nodes by the thread tree's current sort column. It
 * also routes export and row-copy requests to the matching tree, and reacts to timeline time-range
 * and filter changes. The cached stack state in currentRootNode and lastStackNodes is cleared
 * whenever the time range changes, so later refreshes rebuild it instead of reusing stale nodes.
 * ResetTrees reloads the process and summary trees before choosing the visible tab and updating
 * the stack tree.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Pelreza.RuntimeAnalyzer.AttachHelper;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System.IO;
using Pelreza.RuntimeAnalyzer.Controls;
using CustomToolStripRendererControls;
using Pelreza.RuntimeAnalyzer;
namespace Analysis
{
		internal sealed partial class AllocationStacksView: TreeResultControl, ITimelineView, System.IDisposable
		{
			/// <summary>
			/// Root of the current stack tree. It is nulled when new object data is shown or the
			/// time range changes, and ResetTrees reads it to choose the visible tab.
			/// </summary>
			private CallTreeNode3 currentRootNode = null;
			private CallTreeNode3 lastStackNodes = null;
			/// <summary>
			/// The same list that is bound as stacksTree's DataSource, kept so the shown items can
			/// be reached without the tree.
			/// </summary>
			private IList<ObjectDetailsNode> displayedItems = null;
			private AllocationTimeFilterForm filterDialog = null;
			private bool isClosing = false;
			private string selectedTypeName = null;
			private int displayDepth = 0;
			private ThemedTabControl detailsTabs;
			private TabPage stacksTabPage;
			private TabPage detailsTab;
			private ToolStripContainer secondaryToolStripContainer;
			private VirtualTreeEx SummaryTree;
			private VirtualTreeEx stacksTree;
			private VirtualTreeEx ModuleTree;
			private VirtualTreeEx ThreadTree;
			private VirtualTreeEx ProcessTree;
			private ToolStripButton collapseAllButton;
			private ToolStripButton exportButton;
			private HeapSnapshot allocationData;
			/// <summary>
			/// Sorts in place using ThreadTree's sort column even when the nodes come from another
			/// tree. Each comparer compares second to first, so the base order is descending, and
			/// direction flips it. For example, sizes 10 and 30 with an Ascending column give
			/// direction 1 and the order [30, 10]. A column name that matches no case leaves the
			/// list unchanged.
			/// </summary>
			private void SortNodes(List<ISimpleNode> nodes)
			{
				if (nodes == null)
				{
					return;
				}
				int direction = ThreadTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1: -1;
				string columnName = ThreadTree.SortColumn.Name;
				// Only the two creation-date columns are inverted here; Age uses the same comparer
				// below without the inversion, so it orders opposite to them for the same column
				// direction.
				if (columnName == "columnManagedObjectDetailsRelativeCreationDate" || columnName == "columnManagedObjectDetailsCreationDate")
				{
					direction *= -1;
				}

				columnName = ThreadTree.SortColumn.Name;
				switch (columnName)
				{
					case "columnManagedObjectDetailsGeneration":
						nodes.Sort(delegate (ISimpleNode first, ISimpleNode second)
						{
							return GenerationWhenAlive(second).CompareTo(GenerationWhenAlive(first)) * direction;
						});
						break;
					case "columnManagedObjectDetailsNumberOfPerformanceWarnings":
						nodes.Sort(delegate (ISimpleNode first, ISimpleNode second)
						{
							return NumberOfPerformanceWarnings(second).CompareTo(NumberOfPerformanceWarnings(first)) * direction;
						});
						break;
					case "columnManagedObjectDetailsIsEventHandlerRooted":
						nodes.Sort(delegate (ISimpleNode first, ISimpleNode second)
						{
							return IsEventHandlerRooted(second).CompareTo(IsEventHandlerRooted(first)) * direction;
						});
						break;
					case "columnManagedObjectDetailsDisposeCount":
						nodes.Sort(delegate (ISimpleNode first, ISimpleNode second)
						{
							return DisposeCountOf(second).CompareTo(DisposeCountOf(first)) * direction;
						});
						break;
					case "columnManagedObjectDetailsAge":
					case "columnManagedObjectDetailsRelativeCreationDate":
					case "columnManagedObjectDetailsCreationDate":
						nodes.Sort(delegate (ISimpleNode first, ISimpleNode second)
						{
							return CreationDateRelativeToTrace(second).CompareTo(CreationDateRelativeToTrace(first)) * direction;
						});
						break;
					case "columnManagedObjectDetailsAddress":
						nodes.Sort(delegate (ISimpleNode first, ISimpleNode second)
						{
							return second.ObjectAddress.CompareTo(first.ObjectAddress) * direction;
						});
						break;
					case "columnManagedObjectDetailsSize":
						nodes.Sort(delegate (ISimpleNode first, ISimpleNode second)
						{
							return second.Size.CompareTo(first.Size) * direction;
						});
						break;
				}
			}
			/// <summary>
			/// Returns 1 when an object has a recorded bucket distribution that
			/// SharedUtils.CheckDictionaryDistribution rejects, and 0 when the map is missing, the
			/// address has no entry, or the check passes.
			/// </summary>
			private int GetDistributionWarning(ulong address)
			{
				Dictionary<int, int> distribution = null;
				Dictionary<long, Dictionary<int, int>> distributions = allocationData.DictionaryObjectAddress2BucketDistribution;
				if (distributions == null)
				{
					return 0;
				}

				// The map is keyed by long, so the ulong address is cast to long before lookup.
				if (!distributions.TryGetValue((long) address, out distribution))
				{
					return 0;
				}

				return SharedUtils.CheckDictionaryDistribution(distribution) ? 0: 1;
			}
			/// <summary>
			/// Turns each object node into an ObjectDetailsNode through two lookups: object address
			/// to AllocationSiteRef in rootSummary, then SiteId to site info. A node with no match
			/// at either step is dropped, so the tree can hold fewer rows than the input has nodes.
			/// </summary>
			private void PopulateObjectTree(IList<ISimpleNode> nodes)
			{
				if (nodes == null)
				{
					return;
				}

				IList<ObjectDetailsNode> items = new List<ObjectDetailsNode>();
				RtaProgressInfo progress = host.UpdateProgressStart("Processing objects...");
				double processed = 0;
				double total = nodes.Count;
				foreach (ISimpleNode node in nodes)
				{
					processed++;
					AllocationSiteRef stackRef = null;
					ulong address = node.ObjectAddress;
					ObjectDetailsNode site = null;
					if (allocationData != null && allocationData.rootSummary != null)
					{
						if (allocationData.rootSummary.TryGetValue((long) address, out stackRef))
						{
							// The null-conditional is redundant after the check above; when the
							// site is missing, site stays null and the node is skipped.
							allocationData?.AllocationStackSiteId2SiteInfo.TryGetValue((long) stackRef.SiteId, out site);
						}
					}

					if (site != null)
					{
						// The cached site info is shared per SiteId, so it is cloned before Size
						// is overwritten with this object's size; without the clone, every object
						// from the same site would show the last size written.
						site = site.Clone();
						site.Size = node.Size;
						items.Add(site);
						// Progress is only reported for matched nodes, but processed counts every
						// node. For example, with 4 nodes where only the second matches, the
						// single report is 0.5.
						progress.ReportProgress(processed / total);
					}
				}

				progress.Complete();
				currentRootNode = null;
				detailsTabs.SuspendLayout();
				{
					List<VirtualTreeEx> trees = new List<VirtualTreeEx>();
					host.CommonTools.SetZoom(trees, host.PercentageZoom);
					// stacksTree is added to the content panel only once, so repeated calls do not
					// add it twice.
					if (!secondaryToolStripContainer.ContentPanel.Contains(stacksTree))
					{
						secondaryToolStripContainer.ContentPanel.Controls.Add(stacksTree);
					}

					stacksTree.Visible = true;
					stacksTree.BeginInit();
					{
						stacksTree.DataSource = items;
						displayedItems = items;
					}

					stacksTree.EndInit();
					detailsTabs.ResumeLayout();
					// Only the first top-level row is expanded, and only when there is at least
					// one item, since ChildRowByIndex(0) needs a row to exist.
					if (items.Count > 0)
						stacksTree.RootRow.ChildRowByIndex(0).Expand();
				}
			}
			/// <summary>
			/// Passes the new range to the filter dialog, then drops the cached stack nodes so the
			/// refresh below builds them for the new range. When collapseAllButton is checked, the
			/// stack tree is updated and the allocation stacks are rebuilt; otherwise the selected
			/// type is cleared and the search handler is run directly.
			/// </summary>
			public override void OnTimeRangeChanged(TimeRangeEventArgs e)
			{
				filterDialog.SetTimeRange(e);
				currentRootNode = null;
				lastStackNodes = null;
				if (collapseAllButton.Checked)
				{
					UpdateStackTree();
				}
				else
				{
					selectedTypeName = null;
					OnSearchTimerElapsed(null, null);
				}

				if (collapseAllButton.Checked)
				{
					RebuildAllocationStacks();
				}
			}
			public override string FileExtension
			{
				get
				{
					return ".drtmo";
				}
			}

			public string TimeSeriesFileExtension
			{
				get
				{
					return ".drtmts";
				}
			}
			public string SecondaryFileExtension
			{
				get
				{
					return ".drtmo2";
				}
			}
			public string RootsFileExtension
			{
				get
				{
					return ".drtmor";
				}
			}
			public int DisplayDepth
			{
				get
				{
					return displayDepth;
				}
				set
				{
					displayDepth = value;
				}
			}
			/// <summary>
			/// Returns a new list on each call, and its entries may be null before the trees exist;
			/// ApplyZoom filters those out.
			/// </summary>
			public override List<VirtualTreeEx> InnerTreeControls
			{
				get
				{
					return new List<VirtualTreeEx>()
		{
		stacksTree,
		SummaryTree,
		ModuleTree,
		ProcessTree,
		ThreadTree
		};
		}
			}
			/// <summary>
			/// Does nothing when there is no host or no CommonTools, so zoom can be requested
			/// before the host is attached.
			/// </summary>
			public override void ApplyZoom(double zoom)
			{
				List<VirtualTreeEx> trees = (from tree in InnerTreeControls
			    where tree != null
		    select tree).ToList<VirtualTreeEx>();
				IAnalysisContext context = host;
				if (context == null)
				{
					return;
				}

				CommonTools tools = context.CommonTools;
				if (tools == null)
				{
					return;
				}

				tools.SetZoom(trees, zoom);
			}

			/// <summary>
			/// Sets the closing flag, then hides the details tab and the collapse button through
			/// SetSummaryTabVisible(false).
			/// </summary>
			internal void MarkClosing()
			{
				isClosing = true;
				SetSummaryTabVisible(false);
			}
			/// <summary>
			/// Removal is unconditional. Adding checks Contains first, so the tab page is never
			/// inserted twice. The button's Visible is only written when it actually changes.
			/// </summary>
			private void SetSummaryTabVisible(bool visible)
			{
				if (!visible)
				{
					detailsTabs.Controls.Remove(detailsTab);
				}
				else
				{
					if (!detailsTabs.Controls.Contains(detailsTab))
					{
						detailsTabs.Controls.Add(detailsTab);
					}
				}

				if (collapseAllButton.Visible != visible)
				{
					collapseAllButton.Visible = visible;
				}
			}
			/// <summary>
			/// Copies only the method name, without arguments, of the first frame of the selected
			/// stack, and ignores which tree was passed in. Nothing is copied when no stack is
			/// selected.
			/// </summary>
			protected override void CopyStackToClipboard(VirtualTreeEx tree)
			{
				IStackInfo stackInfo = GetSelectedStack();
				if (stackInfo == null)
				{
					return;
				}

				Clipboard.SetText(stackInfo.Stack[0].MethodNameWithoutArgs);
			}
			/// <summary>
			/// Picks the row element type from which tree is exporting and passes a new empty
			/// column list instead of the columns argument. A tree that matches none of the five
			/// exports nothing.
			/// </summary>
			protected override void ExportTreeToAscii(VirtualTreeEx tree, List<Infralution.Controls.VirtualTree.Column> columns, Infralution.Controls.VirtualTree.GetCellDataHandler getCellData)
			{
				if (tree == ProcessTree)
				{
					CommonTools.ExportCompleteInfoToAscii<TypeStatistics>(tree, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
					return;
				}

				if (tree == ModuleTree)
				{
					CommonTools.ExportCompleteInfoToAscii<IRootSiteStat>(tree, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
					return;
				}

				if (tree == SummaryTree)
				{
					CommonTools.ExportCompleteInfoToAscii<ObjectNode>(tree, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
					return;
				}

				if (tree == stacksTree)
				{
					CommonTools.ExportCompleteInfoToAscii<CallTreeNode3>(tree, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
					return;
				}

				if (tree == ThreadTree)
				{
					CommonTools.ExportCompleteInfoToAscii<ISimpleNode>(tree, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
					return;
				}
			}

			internal void SetExportEnabled(bool enabled)
			{
				exportButton.Enabled = enabled;
			}
			/// <summary>
			/// Uses the same tree-to-element-type mapping as ExportTreeToAscii, but copies only the
			/// tree's selected row.
			/// </summary>
			protected override void ExportSelectedRow(VirtualTreeEx tree, List<Infralution.Controls.VirtualTree.Column> columns, Infralution.Controls.VirtualTree.GetCellDataHandler getCellData)
			{
				if (tree == ProcessTree)
				{
					CommonTools.CopySingleRow<TypeStatistics>(tree.SelectedRow, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
					return;
				}

				if (tree == ModuleTree)
				{
					CommonTools.CopySingleRow<IRootSiteStat>(tree.SelectedRow, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
					return;
				}

				if (tree == SummaryTree)
				{
					CommonTools.CopySingleRow<ObjectNode>(tree.SelectedRow, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
					return;
				}

				if (tree == stacksTree)
				{
					CommonTools.CopySingleRow<CallTreeNode3>(tree.SelectedRow, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
					return;
				}

				if (tree == ThreadTree)
				{
					CommonTools.CopySingleRow<ISimpleNode>(tree.SelectedRow, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
					return;
				}
			}
			void ITimelineView.SetSiteFilter(string fileName, int[] siteIds)
			{
				// Only the extension changes, to FileExtension, so "run.trace" becomes "run.drtmo"
				// in the same folder before the worker starts.
				fileName = Path.ChangeExtension(fileName, FileExtension);
				StartManagedObjectsWorker(fileName, siteIds);
			}
			void ITimelineView.ClearFilters()
			{
				ResetTrees();
			}
			/// <summary>
			/// Each tree is reset between BeginInit and EndInit. Exceptions are caught and
			/// discarded, so EndInit still runs after a failed reload. The stacks tab is shown when
			/// there is no root node or it has zero hits; otherwise the details tab is shown.
			/// </summary>
			private void ResetTrees()
			{
				ProcessTree.BeginInit();
				try
				{
					ProcessTree.SelectedItem = null;
					LoadAllocationData(allocationData);
					ApplyColumnSorting(null,null);

					ProcessTree.FocusRow = ProcessTree.SelectedRow;
				}
				catch (Exception )
				{
				}

				ProcessTree.EndInit();
				SummaryTree.BeginInit();
				try
				{
					SummaryTree.SelectedItem = null;
					ResetSummaryTree(allocationData);
					OnRefreshRequested(null,null);

					SummaryTree.FocusRow = SummaryTree.SelectedRow;
				}
				catch (Exception )
				{
				}

				SummaryTree.EndInit();
				if (currentRootNode == null || currentRootNode?.hitCount == 0)
				{
					detailsTabs.SelectedTab = stacksTabPage;
				}
				else
				{
					detailsTabs.SelectedTab = detailsTab;
				}

				UpdateStackTree();
			}

			void ITimelineView.ExportData()
			{
				ResetState();
			}

			void ITimelineView.RefreshChart()
			{
				ClearTrees();
			}
		}
	}
