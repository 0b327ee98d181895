/*
 * Fills the details pane for the selected type. It looks up that type's root nodes, collects the
 * objects and their allocation times, marks the times on the host timeline and loads the object
 * tree. Collection runs on the calling thread when every module row is selected; otherwise it runs
 * on a thread-pool worker while the caller polls. The grid handlers format each object's columns
 * from allocationData.rootSummary. markedTimes is shared: each update passes the previous list to
 * HighlightRanges, adds the new times as time zones and stores the new list, all under
 * host.ChartSyncObject.
 */
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.AttachHelper;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace Analysis
{
	internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
	{
		private void RefreshDetails()
		{
			try
			{
				CollectContext collectContext = new CollectContext();
				collectContext.Owner = this;
				int key = 0;
				List<IRootSiteStat> rootSiteStats;
				// Names is read under its own lock, so other threads that take that same lock
				// cannot change it during the lookup.
				object namesLock = allocationData.Names;
				lock (namesLock)
				{
					// If no entry matches, FirstOrDefault returns a default pair whose Key is 0,
					// so 0 means "type not found".
					key = allocationData.Names.FirstOrDefault(MatchesTypeName).Key;
				}
				// This returns early when there is no matching type, no session, or no roots for
				// the key; the panel title is then left unchanged.
				if (key == 0 || analysisSession == null || !analysisSession.Resolver.RootsByType.TryGetValue(key, out collectContext.pendingNodes))
				{
					return;
				}
				collapsiblePanel.Text = "Details (" + selectedTypeName + ")";
				collectContext.nodes = new List<ISimpleNode>();
				rootSiteStats = ModuleTree.DataSource as List<IRootSiteStat>;
				collectContext.timestamps = new List<DateTime>();
				collectContext.processed = 0;
				collectContext.total = collectContext.pendingNodes.Count;
				// When every module row is selected, no per-site filtering is needed, so each
				// pending node is collected directly on this thread.
				if (ModuleTree.SelectedItems.Count == rootSiteStats.Count)
				{
					collectContext.progress = host.UpdateProgressStart("Calculating allocation stacks...");
					collectContext.pendingNodes.ForEach(collectContext.CollectNode);
					collectContext.progress.FinishProgress();
					object chartSyncObject = host.ChartSyncObject;
					lock (chartSyncObject)
					{
						host.HighlightRanges(markedTimes, SelectionColor);
						host.TimelineControl?.AddTimeZones(collectContext.timestamps, SelectionColor);
						markedTimes = collectContext.timestamps;
					}
					PopulateObjectTree(collectContext.nodes);
				}
				else
				{
					AsyncRefreshState refreshState = new AsyncRefreshState();
					refreshState.context = collectContext;
					refreshState.rootSiteStats = ModuleTree.SelectedItems.OfType<IRootSiteStat>();
					refreshState.context.progress = host.UpdateProgressStart("Calculating allocation stacks...");
					// Exactly one pending task is counted, and the loop below keeps waiting while
					// remainingTasks[0] is above zero.
					refreshState.remainingTasks = new int[1] { 1 };
					ThreadPool.QueueUserWorkItem(refreshState.RunCollectTask);
					// Windows messages are pumped only on the UI thread, so the window stays
					// responsive; the loop checks again every 100 ms.
					bool invokeRequired = InvokeRequired;
					while (refreshState.remainingTasks[0] > 0)
					{
						if (!invokeRequired)
						{
							Application.DoEvents();
						}
						Thread.Sleep(100);
					}
					refreshState.context.progress.FinishProgress();
					object chartSyncObject = host.ChartSyncObject;
					lock (chartSyncObject)
					{
						host.HighlightRanges(markedTimes, SelectionColor);
						host.TimelineControl?.AddTimeZones(refreshState.context.timestamps, SelectionColor);
						markedTimes = refreshState.context.timestamps;
					}
					PopulateObjectTree(refreshState.context.nodes);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Fills markTimes with the allocation times gathered across the given root sites; when
		/// rootSummary is null, it returns before changing markTimes.
		/// </summary>
		private void CollectMarkTimes(IEnumerable<IRootSiteStat> rootSiteStats, List<ISimpleNode> pendingNodes, List<ISimpleNode> nodes, ref List<DateTime> markTimes, RtaProgressInfo progress)
		{
			CollectMarksState state = new CollectMarksState();
			state.Owner = this;
			state.pendingNodes = pendingNodes;
			state.progress = progress;
			state.nodes = nodes;
			if (allocationData.rootSummary == null)
			{
				return;
			}
			state.processed = 0;
			// The sequence is turned into a list once, so the count and the parallel loop see the
			// same items.
			IList<IRootSiteStat> list = rootSiteStats as IList<IRootSiteStat> ?? rootSiteStats.ToList();
			// Progress total is one step per node per root site, e.g. 50 pending nodes and 4 sites
			// give 200.
			state.total = state.pendingNodes.Count * list.Count;
			state.timestamps = new List<DateTime>();
			Parallel.ForEach(list, state.ProcessRootSite);
			// The caller's list object is kept and its contents are replaced.
			markTimes.Clear();
			markTimes.AddRange(state.timestamps);
		}

		/// <summary>
		/// Supplies the object list for the flat top level only; rows at level 1 or deeper get no
		/// children.
		/// </summary>
		private void OnThreadTreeGetChildren(object sender, GetChildrenEventArgs args)
		{
			if (args.Row.Level >= 1)
			{
				return;
			}
			List<ISimpleNode> list = allNodes;
			if (list == null)
			{
				return;
			}
			List<ISimpleNode> retainedNodes = list.Where(IsRetainedObject).ToList();
			// The filter button appears only when at least one retained object exists; hiding it
			// also unchecks it, so an invisible filter cannot stay active.
			hasRootsFilterButton.Visible = retainedNodes.Any();
			if (!hasRootsFilterButton.Visible)
			{
				hasRootsFilterButton.Checked = false;
			}
			if (!hasRootsFilterButton.Checked)
			{
				args.Children = list;
				return;
			}
			list = retainedNodes;
			args.Children = list;
		}

		private void OnThreadTreeCellData(object sender, GetCellDataEventArgs args)
		{
			if (!(args.Row.Item is ISimpleNode simpleNode))
			{
				return;
			}
			// Defaults stand for "no data": DateTime.MinValue blanks the three time columns and
			// byte.MaxValue blanks the generation column.
			int age = 0;
			DateTime dateTime = DateTime.MinValue;
			int relativeTime = 0;
			byte disposeCount = 0;
			byte eventHandlerRooted = 0;
			int warningCount = GetDistributionWarning(simpleNode.ObjectAddress);
			byte generation = byte.MaxValue;
			// Allocation details exist only for objects that have a non-null rootSummary entry.
			if (allocationData.rootSummary != null && allocationData.rootSummary.TryGetValue((long)simpleNode.ObjectAddress, out var value) && value != null)
			{
				// The dispose count is capped at 255 to fit a byte, so 300 disposals show as 255.
				disposeCount = (byte)Math.Min(value.DisposeCount, byte.MaxValue);
				age = host.UserEventMarksProvider.GetRelativeTimeToLastSnapshot(value.AllocationTickCount);
				dateTime = host.UserEventMarksProvider.GetTimeStampByTickCount(value.AllocationTickCount);
				relativeTime = host.UserEventMarksProvider.GetRelativeTimeToAttachTime(value.AllocationTickCount);
				generation = value.Generation;
			}
			if (allocationData.EventHandlerRootedObjects.Contains(simpleNode.ObjectAddress))
			{
				eventHandlerRooted = 1;
			}
			switch (args.Column.Name)
			{
			case "columnManagedObjectDetailsRelativeCreationDate":
				if (dateTime != DateTime.MinValue)
				{
					args.CellData.Value = relativeTime.ToString("N0");
				}
				break;
			case "columnManagedObjectDetailsCreationDate":
				if (dateTime != DateTime.MinValue)
				{
					args.CellData.Value = dateTime.ToString("HH:mm:ss.fff");
				}
				break;
			case "columnManagedObjectDetailsAge":
				if (dateTime != DateTime.MinValue)
				{
					args.CellData.Value = age.ToString("N0");
				}
				break;
			case "columnManagedObjectDetailsGcRoot":
			{
				// The GC root column shows the type name of the last node on the root path.
				List<ISimpleNode> rootPath = simpleNode.GetRootPath(true, int.MaxValue);
				if (rootPath != null && rootPath.Count > 0)
				{
					args.CellData.Value = simpleNode.GetRootPath(true, int.MaxValue)[rootPath.Count - 1].TypeName;
				}
				break;
			}
			case "columnManagedObjectDetailsAddress":
				args.CellData.Value = simpleNode.ObjectAddress.ToString("X8");
				break;
			case "columnManagedObjectDetailsSize":
				args.CellData.Value = simpleNode.Size.ToString("N0");
				break;
			case "columnManagedObjectDetailsDisposeCount":
				args.CellData.Value = disposeCount.ToString("N0");
				break;
			case "columnManagedObjectDetailsIsEventHandlerRooted":
				args.CellData.Value = (eventHandlerRooted > 0).ToString();
				break;
			case "columnManagedObjectDetailsNumberOfPerformanceWarnings":
				args.CellData.Value = (warningCount > 0).ToString();
				break;
			// The prefix column shows a warning icon when any of the three conditions holds, and
			// the tooltip joins a line for each condition that applies.
			case "columnManagedObjectDetailsPrefix":
				if (disposeCount > 0 || eventHandlerRooted > 0 || warningCount > 0)
				{
					args.CellData.Value = ImageResources.warning;
					args.CellData.PreviewSize = new Size(16, 16);
					args.CellData.DrawPreviewBorder = false;
					args.CellData.ShowPreview = true;
					args.CellData.ShowText = false;
					bool hasToolTip = false;
					if (disposeCount > 0)
					{
						args.CellData.ToolTip = $"The object was disposed {disposeCount} time(s) and it is still alive (reachable, see root paths).";
						hasToolTip = true;
					}
					if (eventHandlerRooted > 0)
					{
						string text = "The object is only rooted by an EventHandler (check root path).";
						args.CellData.ToolTip = hasToolTip ? args.CellData.ToolTip + Environment.NewLine + text : text;
						hasToolTip = true;
					}
					if (warningCount > 0)
					{
						string text = "The object has a performance warning (check dictionary distribution).";
						args.CellData.ToolTip = hasToolTip ? args.CellData.ToolTip + Environment.NewLine + text : text;
					}
					args.CellData.AlwaysDisplayToolTip = true;
				}
				break;
			case "columnManagedObjectDetailsGeneration":
				if (generation != byte.MaxValue)
				{
					args.CellData.Value = generation.ToString("N0");
				}
				break;
			}
		}

		/// <summary>
		/// Each call disposes the old timer and starts a new 250 ms one, so calls in quick
		/// succession keep pushing OnDelayedTimerElapsed back.
		/// </summary>
		private void RestartRefreshTimer(object sender, EventArgs args)
		{
			refreshTimer2.Dispose();
			refreshTimer2 = new System.Timers.Timer
			{
				Interval = 250.0
			};
			refreshTimer2.Elapsed += new ElapsedEventHandler(OnDelayedTimerElapsed);
			refreshTimer2.Start();
		}

		/// <summary>
		/// A selection with no object node clears the summary tree; otherwise the header, summary,
		/// timeline marks and object tree are rebuilt from every selected node.
		/// </summary>
		private void UpdateDetailsFromSelection()
		{
			if (ThreadTree != null)
			{
				if (!(ThreadTree.SelectedItem is ISimpleNode))
				{
					((System.ComponentModel.ISupportInitialize)SummaryTree).BeginInit();
					SummaryTree.DataSource = null;
					((System.ComponentModel.ISupportInitialize)SummaryTree).EndInit();
					return;
				}
				List<ISimpleNode> list = ThreadTree.SelectedItems.OfType<ISimpleNode>().ToList();
				UpdateDetailsHeader(list);
				// cachedRoots is reset before the new data source is bound, so root data from the
				// previous selection is not reused.
				cachedRoots = null;
				((System.ComponentModel.ISupportInitialize)SummaryTree).BeginInit();
				SummaryTree.DataSource = list;
				((System.ComponentModel.ISupportInitialize)SummaryTree).EndInit();
				UpdateTimelineMarks(list);
				PopulateObjectTree(list);
			}
		}

		private void UpdateDetailsHeader(List<ISimpleNode> nodes)
		{
			if (string.IsNullOrEmpty(selectedTypeName))
			{
				return;
			}
			// Dictionary details apply only to Dictionary types that have bucket-distribution
			// data, and only when exactly one row is selected.
			bool showDictionaryDetails = selectedTypeName.StartsWith("System.Collections.Generic.Dictionary<") && allocationData.DictionaryObjectAddress2BucketDistribution.Count > 0 && ThreadTree.SelectedItem != null && ThreadTree.SelectedItems.Count == 1;
			if (!string.IsNullOrEmpty(selectedTypeName))
			{
				collapsiblePanel.Text = "Details (" + selectedTypeName + ")";
				ISimpleNode simpleNode = nodes.FirstOrDefault();
				// The reference-details tab is created and added the first time; while it stays in
				// the tab set, later calls only show the new node in the existing control.
				if (!detailsTabs.Controls.Contains(detailsTab2))
				{
					if (showDictionaryDetails && simpleNode != null)
					{
						referenceDetails = new ReferenceDetailsControl(host, allocationData)
						{
							Dock = DockStyle.Fill
						};
						detailsHost.Controls.Add(referenceDetails);
						detailsTabs.Controls.Add(detailsTab2);
						referenceDetails.ShowNode(simpleNode);
					}
				}
				else
				{
					referenceDetails.ShowNode(simpleNode);
				}
			}
			else
			{
				collapsiblePanel.Text = "Details";
			}
			// In every other case, the hosted controls and the second tab are removed.
			if (!showDictionaryDetails)
			{
				ClearDetailsPanel();
			}
		}

		private void ClearDetailsPanel()
		{
			detailsHost.Controls.Clear();
			if (detailsTabs.Controls.Contains(detailsTab2))
			{
				detailsTabs.Controls.Remove(detailsTab2);
			}
		}

		/// <summary>
		/// Builds timeline marks from the allocation times of the given nodes; nodes without a
		/// rootSummary entry add no mark.
		/// </summary>
		private void UpdateTimelineMarks(List<ISimpleNode> nodes)
		{
			if (allocationData.rootSummary == null)
			{
				return;
			}
			List<DateTime> list = new List<DateTime>();
			foreach (ISimpleNode item in nodes)
			{
				if (allocationData.rootSummary.TryGetValue((long)item.ObjectAddress, out var value) && value != null)
				{
					DateTime timeStampByTickCount = host.UserEventMarksProvider.GetTimeStampByTickCount(value.AllocationTickCount);
					list.Add(timeStampByTickCount);
				}
			}
			lock (host.ChartSyncObject)
			{
				host.HighlightRanges(markedTimes, SelectionColor);
				host.TimelineControl.AddTimeZones(list, SelectionColor);
				markedTimes = list;
			}
		}

		/// <summary>
		/// A list sent as the sender replaces allNodes; any other sender just sorts the current
		/// allNodes again and rebinds them.
		/// </summary>
		private void OnObjectListChanged(object sender, EventArgs args)
		{
			List<ISimpleNode> list = sender as List<ISimpleNode>;
			if (list != null)
			{
				allNodes = list;
			}
			else
			{
				list = allNodes;
			}
			SortNodes(list);
			// The selection is cleared inside the suspended update, so no selection is carried
			// from the old data source to the new one.
			ThreadTree.SuspendDataUpdate();
			ThreadTree.SelectedItem = null;
			ThreadTree.DataSource = list;
			ThreadTree.ResumeDataUpdate();
		}
	}
}
