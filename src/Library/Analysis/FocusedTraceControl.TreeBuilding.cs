/*
 * Builds a focused call tree of functions whose average own clock time reaches a threshold.
 * Per-thread and merged performance records are loaded once into cached node trees, and are
 * compared with a parent view's trees when one is set. The virtual tree requests rows through
 * OnGetChildren. The first request, at level 0, builds the filtered tree on a pool thread while
 * the UI thread polls, and BuildRootChildren wraps the result in a single grouped root row. Deeper
 * requests sort and return a node's existing children.
 */
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Performance.Instrumentation;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Analysis
{
	internal sealed partial class FocusedTraceControl : ProfileTreeBase, ITimelineView, IDisposable, INotifyPropertyChanged
	{
		public override void Refresh2(bool aPrepare = true)
		{
			VirtualTreeEx virtualTree = callTree;
			if (virtualTree == null)
			{
				return;
			}
			// BeginInit/EndInit bracket the column insertions and property changes so the tree
			// applies them together.
			virtualTree.BeginInit();
			List<Column> allColumns = new Column[9] { NumberOfCallsColumn, RecursiveCallsColumn, ClockTimeOwnColumn, ClockTimeTotalColumn, DefaultSortColumn, FunctionNameColumn, ModuleColumn, FileColumn, LineColumn }.ToList();
			List<Column> list = new List<Column>(virtualTree.Columns.OfType<Column>());
			// index tracks the position of the current snapshot column inside the live column
			// list. For example, with [A, B] where A's name matches an absent column A2, A2 goes
			// in at position 1, giving [A, A2, B], and index reaches 2, which is B's position.
			int index = 0;
			foreach (Column c in list)
			{
				string columnName = c.Name;
				// Columns are matched by name, so the instance from allColumns is inserted beside
				// a tree column that has the same name.
				Column match = allColumns.FirstOrDefault((Column f) => f.Name == columnName);
				if (match != null && !virtualTree.Columns.Contains(match))
				{
					virtualTree.Columns.Insert(index + 1, match);
					index++;
				}
				index++;
			}
			allColumns.ToList().ForEach(delegate(Column col)
			{
				// With aPrepare false, every listed column is deactivated; otherwise only those
				// now present in the tree stay active.
				col.Active = aPrepare && virtualTree.Columns.Contains(col);
			});
			ThreadIdColumn.Active = false;
			// These columns are switched off after the loop and stay inactive even when aPrepare
			// is true.
			ClockTimeOwnColumn.Active = (RecursiveCallsColumn.Active = (NumberOfCallsColumn.Active = false));
			virtualTree.SortColumn = DefaultSortColumn;
			virtualTree.EndInit();
		}

		protected override void CopyFunctionName(VirtualTreeEx aPerformanceEvents)
		{
			// Nothing is copied when the selection is not a CallTreeNode or no function info can
			// be found.
			if (callTree.SelectedItem is CallTreeNode selection)
			{
				Dictionary<long, FunctionInfo> infos = host.FunctionInfoMap;
				// The locator's function info is preferred, and the host's map keyed by FunctionId
				// is the fallback.
				FunctionInfo functionInfo = selection.LocatorInfo?.FunctionInfo;
				if (functionInfo == null)
				{
					infos.TryGetValue(selection.FunctionId, out functionInfo);
				}
				if (functionInfo != null)
				{
					Clipboard.SetText(functionInfo.MethodNameWithoutArgs);
				}
			}
		}

		private void BuildRootChildren(GetChildrenEventArgs aChildrenRequest, List<CallTreeNode> childItems)
		{
			VirtualTreeGrouper treeviewModeData = new VirtualTreeGrouper(callTree);
			bool groupByNamespace = groupByNamespaceButton.Checked;
			bool groupByClassName = groupByClassNameButton.Checked;
			bool flatten = false;
			// Grouping follows the thread mode and the namespace and class toggle buttons;
			// flattening is always off here.
			treeviewModeData.Rebuild(childItems, showByThread, groupByNamespace, groupByClassName, flatten);
			List<CallTreeNode> threadChilds = treeviewModeData.Root.ChildNodes;
			SortRecords(threadChilds, callTree.SortColumn.Name);
			CallTreeNode4.IsDirty = false;
			// The request gets exactly one child, the grouper's root, so the level 0 row shows a
			// single grouped node.
			aChildrenRequest.Children = new List<CallTreeNode> { treeviewModeData.Root };
		}

		private void OnShowOwnTimeChanged(object sender, EventArgs e)
		{
			try
			{
				// The finally block restores the arrow cursor even if UpdateRows throws.
				Cursor = Cursors.WaitCursor;
				callTree.UpdateRows();
			}
			finally
			{
				Cursor = Cursors.Arrow;
			}
		}

		private void OnShowRecursiveChanged(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				callTree.UpdateRows();
			}
			finally
			{
				Cursor = Cursors.Arrow;
			}
		}

		private void OnMergeThreadsChanged(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				callTree.UpdateRows();
			}
			finally
			{
				Cursor = Cursors.Arrow;
			}
		}

		private void OnGetChildren(object aSender, GetChildrenEventArgs aChildrenRequest)
		{
			// No rows are supplied while the connector shuts down, after the host is disposed, or
			// without a data source.
			if (RtaConnector.IsShuttingDown || host.WasDisposed)
			{
				return;
			}
			if (DataSource == null)
			{
				return;
			}
			callTree.UseHierachicSelection = true;
			int level = aChildrenRequest.Row.Level;
			if (level == 0)
			{
				host.ProgressIndicator.BeginWait(this);
				CallTreeNode wrapper = null;
				bool workFinished = false;
				// The tree is built on a pool thread. The finally block sets workFinished even if
				// the build throws, so the wait loop below always ends.
				ThreadPool.QueueUserWorkItem(delegate
				{
					try
					{
						wrapper = BuildPerformanceTree();
					}
					finally
					{
						workFinished = true;
					}
				});
				bool invokeRequired = InvokeRequired;
				// The loop also exits early on shutdown or host disposal, and wrapper can then
				// still be null. DoEvents runs only on the owning UI thread so the window keeps
				// repainting while it waits.
				while (!workFinished)
				{
					if (RtaConnector.IsShuttingDown)
					{
						break;
					}
					if (host.WasDisposed)
					{
						break;
					}
					if (!invokeRequired)
					{
						Application.DoEvents();
					}
					Thread.Sleep(UiHelper.UISleepCheckRate);
				}
				List<CallTreeNode> rootItems = wrapper?.ChildNodes;
				host.ProgressIndicator.EndWait(this);
				// IsDirty is set here before BuildRootChildren clears CallTreeNode4.IsDirty.
				CallTreeNode.IsDirty = true;
				BuildRootChildren(aChildrenRequest, rootItems);
				return;
			}
			if (level == 1)
			{
				callTree.ExpandRow(aChildrenRequest.Row);
			}
			ThreadProfileNode performanceEvent = aChildrenRequest.Row.Item as ThreadProfileNode;
			if (performanceEvent == null)
			{
				return;
			}
			List<CallTreeNode> childItems = performanceEvent.ChildNodes ?? new List<CallTreeNode>();
			Column sortCol = callTree.SortColumn;
			// At level 1 in thread mode, sorting by thread name does not apply to the function
			// rows beneath, so they are sorted by method name instead.
			if (aChildrenRequest.Row.Level == 1 && showByThread && sortCol == ThreadNameColumn)
			{
				SortRecords(childItems, MethodNameColumn.Name);
			}
			else
			{
				SortRecords(childItems, sortCol.Name);
			}
			aChildrenRequest.Children = childItems;
		}

		private CallTreeNode BuildPerformanceTree(string filter = null)
		{
			// The host clock speed is divided by one million and rounded. A clock speed of
			// 2,500,000,000 gives 2500, and a threshold option of 10 then yields 25,000 cycles.
			int clockSpeed = Convert.ToInt32(host.ClockSpeed / 1000000.0);
			int performanceThresholdCycles = (int)(host.Options.PerformanceThresholdCycles4AvgExecTime * clockSpeed);
			string filterText = host.CommonTools.ConvertLiteralNewLineChars(PerformanceEventsFilter);
			List<CallTreeNode> list = new List<CallTreeNode>();
			List<CallTreeNode> slowEntries = new List<CallTreeNode>();
			if (!showByThread)
			{
				// Nodes with zero calls are dropped first to avoid dividing by zero. The average
				// uses integer division: 100,000 own cycles over 3 calls gives 33,333, which
				// passes a threshold of 25,000.
				slowEntries = CachedPerformanceEvents.ChildNodes.Where((CallTreeNode pd) => pd.NumberOfCalls != 0)
					.Where((CallTreeNode pd) => pd.ClockTimeOwn / pd.NumberOfCalls >= performanceThresholdCycles)
					.ToList();
				list.AddRange(slowEntries);
				// The merged mode returns a fresh total node whose counters are the sums of the
				// slow entries it adopts as children.
				CallTreeNode totalEvent = new CallTreeNode();
				list.ForEach(delegate(CallTreeNode p)
				{
					totalEvent.NumberOfCalls += p.NumberOfCalls;
					totalEvent.RecursiveCalls += p.RecursiveCalls;
					totalEvent.ClockTimeOwn += p.ClockTimeOwn;
					totalEvent.ClockTimeTotal += p.ClockTimeTotal;
					totalEvent.AddChild(p);
				});
				return totalEvent;
			}
			CallTreeNode rootEvent = new CallTreeNode();
			foreach (CallTreeNode threadEvent in CachedPerformanceEvents.ChildNodes)
			{
				// ThreadId 0 nodes are skipped in thread mode; LoadPerformanceEvents uses 0 for
				// merged records.
				if (threadEvent.ThreadId == 0)
				{
					continue;
				}
				slowEntries = threadEvent.ChildNodes.Where((CallTreeNode pew) => pew.NumberOfCalls != 0 && pew.ClockTimeOwn / pew.NumberOfCalls >= performanceThresholdCycles)
					.ToList();
				// The thread node is cloned and then emptied of children and counters, so it keeps
				// its identity while its totals are rebuilt from slow entries only.
				CallTreeNode accumulatedEvents = threadEvent.Clone(false, false, null, false);
				accumulatedEvents.LocatorInfo2ChildNodes.Clear();
				accumulatedEvents.ClockTimeTotal = 0L;
				accumulatedEvents.ClockTimeOwn = 0L;
				accumulatedEvents.NumberOfCalls = 0L;
				accumulatedEvents.RecursiveCalls = 0L;
				// Threads without any slow entry are left out of the result entirely.
				if (slowEntries.Count <= 0)
				{
					continue;
				}
				slowEntries.ForEach(delegate(CallTreeNode child)
				{
					accumulatedEvents.NumberOfCalls += child.NumberOfCalls;
					accumulatedEvents.RecursiveCalls += child.RecursiveCalls;
					accumulatedEvents.ClockTimeOwn += child.ClockTimeOwn;
					accumulatedEvents.ClockTimeTotal += child.ClockTimeTotal;
					accumulatedEvents.AddChild(child);
				});
				if (accumulatedEvents.ChildNodes.Any())
				{
					// Threads are added to the root keyed by ThreadId.
					rootEvent.LocatorInfo2ChildNodes.Add(accumulatedEvents.ThreadId, accumulatedEvents);
				}
			}
			return rootEvent;
		}

		protected CallTreeNode CachedPerformanceEvents
		{
			get
			{
				// CachedFocusTree doubles as the loaded flag. The per-thread tree serves thread
				// mode and the merged root serves the merged mode.
				if (CachedFocusTree != null)
				{
					if (showByThread)
					{
						return CachedFocusTree.PreviousNode;
					}
					return CachedFocusRoot.PreviousNode;
				}
				LoadPerformanceEvents();
				// This recursion ends after one step, because LoadPerformanceEvents assigns
				// CachedFocusTree before anything else.
				return CachedPerformanceEvents;
			}
		}

		private CallTreeNode LoadPerformanceEvents()
		{
			// Both caches are replaced, so reloading discards earlier trees and comparisons.
			CachedFocusTree = new NodePair();
			CachedFocusRoot = new NodePair();
			RtaProgressInfo progressInfo = host.UpdateProgressStart("Processing Threads...");
			if (RecordsByKey != null)
			{
				foreach (KeyValuePair<long, List<PerformanceData>> kvp in RecordsByKey)
				{
					long key = kvp.Key;
					List<PerformanceData> value = kvp.Value;
					CallTreeNode threadEvent = new CallTreeNode
					{
						ThreadId = key
					};
					foreach (PerformanceData element in value)
					{
						// Records with zero calls are ignored, both for the thread totals and as
						// children.
						if (element.NumberOfCalls != 0)
						{
							threadEvent.ClockTimeTotal += element.ClockTotalTime;
							// Own time includes FocusAddedClockTime for threads and children
							// alike, so the threshold test counts it too.
							threadEvent.ClockTimeOwn += element.ClockOwnTime + element.FocusAddedClockTime;
							threadEvent.NumberOfCalls += element.NumberOfCalls;
							threadEvent.RecursiveCalls += element.RecursiveNumberOfCalls;
							CallTreeNode eventWrapper = new CallTreeNode
							{
								ThreadId = key,
								ClockTimeTotal = element.ClockTotalTime,
								ClockTimeOwn = element.ClockOwnTime + element.FocusAddedClockTime,
								NumberOfCalls = element.NumberOfCalls,
								RecursiveCalls = element.RecursiveNumberOfCalls
							};
							LocatorInfo li = null;
							// When the function ID is unknown, TryGetValue leaves li null and the
							// node has no locator.
							host.FunctionId2LocatorInfo.TryGetValue(element.FunctionID, out li);
							eventWrapper.LocatorInfo = li;
							threadEvent.AddChild(eventWrapper);
						}
					}
					MergeThreadNode(key, threadEvent, CachedFocusTree.PreviousNode);
				}
			}
			progressInfo.SetProgress();
			progressInfo = host.UpdateProgressStart("Processing Merged Threads...");
			if (Records != null)
			{
				// Merged records become flat children with ThreadId 0 directly under the merged
				// root, with no per-thread level.
				foreach (PerformanceData item in Records.Where(pd => pd.IsMerged))
				{
					CallTreeNode threadEvent2 = new CallTreeNode
					{
						ThreadId = 0L,
						ClockTimeTotal = item.ClockTotalTime,
						ClockTimeOwn = item.ClockOwnTime + item.FocusAddedClockTime,
						NumberOfCalls = item.NumberOfCalls,
						RecursiveCalls = item.RecursiveNumberOfCalls
					};
					LocatorInfo li2 = null;
					host.FunctionId2LocatorInfo.TryGetValue(item.FunctionID, out li2);
					threadEvent2.LocatorInfo = li2;
					CachedFocusRoot.PreviousNode.AddChild(threadEvent2);
				}
			}
			progressInfo.SetProgress();
			progressInfo = host.UpdateProgressStart("Performing comparison ...");
			if (parentView != null)
			{
				FocusedTraceControl dataSource = parentView;
				// The parent view is loaded on demand so that both of its trees exist before the
				// comparison.
				if (dataSource.CachedFocusTree == null)
				{
					dataSource.LoadPerformanceEvents();
				}
				CallTreeNode performanceEventWrapper = CachedFocusTree.PreviousNode;
				CallTreeNode performanceEventWrapper2 = dataSource.CachedFocusTree.PreviousNode;
				CandidateNodeMapper val = new CandidateNodeMapper(host, dataSource.host, performanceEventWrapper, performanceEventWrapper2);
				// The per-thread tree is compared with the parent's per-thread tree, passing true
				// as the last flag.
				performanceEventWrapper.SetReferenceTree(performanceEventWrapper2, val, true);
				CallTreeNode performanceEventWrapper3 = CachedFocusRoot.PreviousNode;
				CallTreeNode performanceEventWrapper4 = dataSource.CachedFocusRoot.PreviousNode;
				// This mapper is built from the merged trees and is used for the merged comparison
				// with false as the last flag.
				CandidateNodeMapper val2 = new CandidateNodeMapper(host, dataSource.host, performanceEventWrapper3, performanceEventWrapper4);
				performanceEventWrapper3.SetReferenceTree(performanceEventWrapper4, val2, false);
			}
			progressInfo.SetProgress();
			// Reading the property now takes the cached branch and returns the tree for the
			// current mode.
			return CachedPerformanceEvents;
		}

		private static void MergeThreadNode(long aThreadId, CallTreeNode threadEvent, CallTreeNode totalEvent)
		{
			threadEvent.ThreadId = aThreadId;
			// totalEvent's ThreadId is overwritten on each call, so it ends up holding the last
			// merged thread's ID.
			totalEvent.ThreadId = aThreadId;
			totalEvent.Flags += threadEvent.Flags;
			totalEvent.ClockTimeOwn += threadEvent.ClockTimeOwn;
			totalEvent.ClockTimeTotal += threadEvent.ClockTimeTotal;
			totalEvent.NumberOfCalls += threadEvent.NumberOfCalls;
			totalEvent.RecursiveCalls += threadEvent.RecursiveCalls;
			// The thread node is stored under its ID, and its counters are added to the total's
			// running sums.
			totalEvent.LocatorInfo2ChildNodes.Add(aThreadId, threadEvent);
		}
	}
}
