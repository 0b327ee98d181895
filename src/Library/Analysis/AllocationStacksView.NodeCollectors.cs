/*
 * Gathers allocation nodes for AllocationStacksView, filters them by the time window in the
 * owner's filterDialog, records a DateTime for each kept node that has an allocation site, and
 * sorts nodes. Each holder keeps a back reference to the owning view and reads
 * allocationData.rootSummary, which maps an object address cast to long to an AllocationSiteRef.
 * The collect and filter methods handle one item per call, bump a shared processed counter with
 * Interlocked and report processed divided by total to an RtaProgressInfo. NodeComparer supplies
 * comparison methods whose key order is scaled by direction.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.AttachHelper;

namespace Analysis
{
	internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
	{
		private sealed class NodeMergeContext
		{
			public AllocationStacksView Owner;

			public List<ISimpleNode> nodes;

			public List<DateTime> timestamps;

			public RtaProgressInfo progress;

			/// <summary>
			/// Only the bucket's node list is appended and the int key is dropped, so merged order
			/// follows the order in which buckets are passed.
			/// </summary>
			internal void AddNodesFromBucket(KeyValuePair<int, List<ISimpleNode>> bucket)
			{
				nodes.AddRange(bucket.Value);
			}
		}

		private sealed class FilterContext
		{
			public int processed;

			public HashSet<ulong> excluded;

			public int total;

			public NodeMergeContext context;

			/// <summary>
			/// Adds the snapshot key to excluded when its site's tick count lies outside the filter
			/// window; otherwise it adds the site's timestamp. The window applies only when
			/// StartTime or EndTime is nonzero: with 100 and 200, a site at tick 50 or 250 is
			/// excluded and one at 150 gets a timestamp. An entry with a null site is never
			/// excluded and adds no timestamp.
			/// </summary>
			internal void FilterSnapshotEntry(KeyValuePair<long, AllocationSiteRef> entry)
			{
				long key = entry.Key;
				AllocationSiteRef site = entry.Value;
				// processed is incremented before any early return, so excluded entries still
				// count toward progress even though they skip SetProgress.
				int current = Interlocked.Increment(ref processed);
				if (context.Owner.filterDialog.StartTime != 0 || context.Owner.filterDialog.EndTime != 0)
				{
					if (site != null)
					{
						if (site.TickCount < context.Owner.filterDialog.StartTime)
						{
							bool added = excluded.Add((ulong)key);
							return;
						}
						if (site.TickCount > context.Owner.filterDialog.EndTime)
						{
							excluded.Add((ulong)key);
							return;
						}
					}
				}
				if (site != null)
				{
					DateTime timestamp = context.Owner.host.UserEventMarksProvider.GetTimeStampByTickCount(site.TickCount);
					context.timestamps.Add(timestamp);
				}
				context.progress.SetProgress((double)processed / (double)total);
			}

			/// <summary>
			/// excluded holds long keys cast to ulong, so a node matches when its ObjectAddress has
			/// the same bit pattern as an excluded snapshot key.
			/// </summary>
			internal bool IsNotExcluded(ISimpleNode node)
			{
				return !excluded.Contains(node.ObjectAddress);
			}
		}

		private sealed class CollectContext
		{
			public int processed;

			public List<DateTime> timestamps;

			public List<ISimpleNode> nodes;

			public RtaProgressInfo progress;

			public double total;

			public List<ISimpleNode> pendingNodes;

			public AllocationStacksView Owner;

			/// <summary>
			/// Looks up the node's site and drops the node when that site lies outside the active
			/// window; otherwise it keeps the node and adds a timestamp if a site exists. A node
			/// with no site, or any node when rootSummary is null, is kept without a timestamp.
			/// Dropped nodes still count in processed but do not update progress.
			/// </summary>
			internal void CollectNode(ISimpleNode node)
			{
				Interlocked.Increment(ref processed);
				AllocationSiteRef site = null;
				ObjectNodeMap table = Owner.allocationData.rootSummary;
				if (table != null)
				{
					bool found = table.TryGetValue((long)node.ObjectAddress, out site);
				}
				if (Owner.filterDialog.StartTime != 0 || Owner.filterDialog.EndTime != 0)
				{
					if (site != null)
					{
						if (site.TickCount < Owner.filterDialog.StartTime)
						{
							return;
						}
						if (site.TickCount > Owner.filterDialog.EndTime)
						{
							return;
						}
					}
				}
				if (site != null)
				{
					DateTime timestamp = Owner.host.UserEventMarksProvider.GetTimeStampByTickCount(site.TickCount);
					timestamps.Add(timestamp);
				}
				nodes.Add(node);
				progress.SetProgress((double)processed / total);
			}
		}

		private sealed class AsyncRefreshState
		{
			public IEnumerable<IRootSiteStat> rootSiteStats;

			/// <summary>
			/// A one-element array, so every state holding the same array decrements one shared
			/// counter.
			/// </summary>
			public int[] remainingTasks;

			public CollectContext context;

			/// <summary>
			/// Runs one CollectMarkTimes pass into a private list, then appends it to the shared
			/// timestamps under a lock so parallel tasks do not interleave their adds.
			/// </summary>
			internal void RunCollectTask(object state)
			{
				try
				{
					List<DateTime> list = new List<DateTime>();
					context.Owner.CollectMarkTimes(rootSiteStats, context.pendingNodes, context.nodes, ref list, context.progress);
					lock (context.timestamps)
					{
						context.timestamps.AddRange(list);
					}
				}
				catch
				{
				}
				// The decrement follows the try/catch, so it happens even when the pass throws and
				// the outstanding-task count still falls.
				int actualUsedParallelThreads = Interlocked.Decrement(ref remainingTasks[0]);
			}
		}

		private sealed class CollectMarksState
		{
			public AllocationStacksView Owner;

			public List<ISimpleNode> pendingNodes;

			public int processed;

			public List<DateTime> timestamps;

			public RtaProgressInfo progress;

			public int total;

			public List<ISimpleNode> nodes;

			/// <summary>
			/// Keeps the pending nodes whose path equals the root site's TypeRefPath, applies the
			/// same time window as CollectNode and adds timestamps under a lock. Kept nodes go to a
			/// local list that is merged into nodes under one lock at the end, so the shared list
			/// is locked once per site rather than per node.
			/// </summary>
			internal void ProcessRootSite(IRootSiteStat stat)
			{
				List<ISimpleNode> list = new List<ISimpleNode>();
				List<ISimpleNode> sitePath = Owner.analysisSession.GetRootSite(stat.SiteId).TypeRefPath;
				for (int index = 0; index < pendingNodes.Count; index++)
				{
					ISimpleNode simpleNode = pendingNodes[index];
					if (!simpleNode.HasEqualPath(sitePath, int.MaxValue))
					{
						// A path mismatch counts as processed but leaves progress unchanged.
						int skipped = Interlocked.Increment(ref processed);
						continue;
					}
					if (Owner.filterDialog.StartTime != 0 || Owner.filterDialog.EndTime != 0)
					{
						AllocationSiteRef site = null;
						ObjectNodeMap table = Owner.allocationData.rootSummary;
						if (table != null)
						{
							bool found = table.TryGetValue((long)simpleNode.ObjectAddress, out site);
						}
						if (site != null && (site.TickCount < Owner.filterDialog.StartTime || site.TickCount > Owner.filterDialog.EndTime))
						{
							// A node outside the window is skipped without touching processed, so
							// progress can stay below 1 when nodes are filtered out.
							continue;
						}
						if (site != null)
						{
							DateTime timestamp = Owner.host.UserEventMarksProvider.GetTimeStampByTickCount(site.TickCount);
							lock (timestamps)
							{
								timestamps.Add(timestamp);
							}
						}
					}
					else
					{
						AllocationSiteRef site = null;
						Owner.allocationData.rootSummary?.TryGetValue((long)simpleNode.ObjectAddress, out site);
						if (site != null)
						{
							DateTime timestamp = Owner.host.UserEventMarksProvider.GetTimeStampByTickCount(site.TickCount);
							lock (timestamps)
							{
								timestamps.Add(timestamp);
							}
						}
					}
					list.Add(simpleNode);
					int current = Interlocked.Increment(ref processed);
					progress.SetProgress((double)processed / (double)total);
				}
				lock (nodes)
				{
					nodes.AddRange(list);
				}
			}
		}

		/// <summary>
		/// Each method compares two nodes by one key and multiplies the sign by direction. Most
		/// methods break ties by size, largest first, and that tie order is not flipped by
		/// direction.
		/// </summary>
		private sealed class NodeComparer
		{
			public AllocationStacksView Owner;

			public int direction;

			internal int CompareByAllocationIndex(ISimpleNode firstNode, ISimpleNode secondNode)
			{
				AllocationSiteRef first;
				Owner.allocationData.rootSummary.TryGetValue((long)firstNode.ObjectAddress, out first);
				AllocationSiteRef second;
				Owner.allocationData.rootSummary.TryGetValue((long)secondNode.ObjectAddress, out second);
				int firstIndex = 0;
				if (first != null)
				{
					firstIndex = first.AllocationIndex;
				}
				int secondIndex = 0;
				if (second != null)
				{
					secondIndex = second.AllocationIndex;
				}
				// Nodes without a site sort after nodes with one in either direction, because
				// these returns are not multiplied by direction.
				if (first == null && second == null)
				{
					return 0;
				}
				if (first == null)
				{
					return 1;
				}
				if (second == null)
				{
					return -1;
				}
				if (firstIndex == secondIndex)
				{
					// Equal indexes order by size descending: sizes 10 and 30 give Sign(-20) * -1
					// = 1, so the 30-byte node comes first.
					return Math.Sign((long)firstNode.Size - (long)secondNode.Size) * -1;
				}
				return Math.Sign((long)firstIndex - (long)secondIndex) * direction;
			}

			internal int CompareByBucketDistribution(ISimpleNode firstNode, ISimpleNode secondNode)
			{
				int firstWarning = 0;
				int secondWarning = 0;
				// Without a distribution table both warnings stay 0, so the comparison reduces to
				// size descending.
				if (Owner.allocationData?.DictionaryObjectAddress2BucketDistribution != null)
				{
					firstWarning = Owner.GetDistributionWarning(firstNode.ObjectAddress);
					secondWarning = Owner.GetDistributionWarning(secondNode.ObjectAddress);
				}
				if (firstWarning == secondWarning)
				{
					return Math.Sign((long)firstNode.Size - (long)secondNode.Size) * -1;
				}
				return Math.Sign((long)firstWarning - (long)secondWarning) * direction;
			}

			internal int CompareByEventHandlerRooting(ISimpleNode firstNode, ISimpleNode secondNode)
			{
				int firstRooted = 0;
				int secondRooted = 0;
				if (Owner.allocationData?.EventHandlerRootedObjects != null)
				{
					if (Owner.allocationData.EventHandlerRootedObjects.Contains(firstNode.ObjectAddress))
					{
						firstRooted = 1;
					}
					if (Owner.allocationData.EventHandlerRootedObjects.Contains(secondNode.ObjectAddress))
					{
						secondRooted = 1;
					}
				}
				if (firstRooted == secondRooted)
				{
					return Math.Sign((long)firstNode.Size - (long)secondNode.Size) * -1;
				}
				// A rooted node scores 1 and an unrooted one 0, so with direction 1 rooted nodes
				// sort after unrooted ones.
				return Math.Sign(firstRooted - secondRooted) * direction;
			}

			internal int CompareByGeneration(ISimpleNode firstNode, ISimpleNode secondNode)
			{
				AllocationSiteRef first;
				Owner.allocationData.rootSummary.TryGetValue((long)firstNode.ObjectAddress, out first);
				AllocationSiteRef second;
				Owner.allocationData.rootSummary.TryGetValue((long)secondNode.ObjectAddress, out second);
				int firstGeneration = 0;
				if (first != null)
				{
					firstGeneration = first.Generation;
				}
				int secondGeneration = 0;
				if (second != null)
				{
					secondGeneration = second.Generation;
				}
				if (first == null && second == null)
				{
					return 0;
				}
				if (first == null)
				{
					return 1;
				}
				if (second == null)
				{
					return -1;
				}
				if (firstGeneration == secondGeneration)
				{
					return Math.Sign((long)firstNode.Size - (long)secondNode.Size) * -1;
				}
				return Math.Sign((long)firstGeneration - (long)secondGeneration) * direction;
			}

			internal int CompareByRelativeTime(ISimpleNode firstNode, ISimpleNode secondNode)
			{
				AllocationSiteRef first;
				Owner.allocationData.rootSummary.TryGetValue((long)firstNode.ObjectAddress, out first);
				AllocationSiteRef second;
				Owner.allocationData.rootSummary.TryGetValue((long)secondNode.ObjectAddress, out second);
				int firstTime = 0;
				if (first != null)
				{
					firstTime = Owner.host.UserEventMarksProvider.GetRelativeTimeToLastSnapshot(first.TickCount);
				}
				int secondTime = 0;
				if (second != null)
				{
					secondTime = Owner.host.UserEventMarksProvider.GetRelativeTimeToLastSnapshot(second.TickCount);
				}
				if (first == null && second == null)
				{
					return 0;
				}
				if (first == null)
				{
					return 1;
				}
				if (second == null)
				{
					return -1;
				}
				// Unlike the other site-based comparers, equal relative times return 0 with no
				// size tie-break.
				return Math.Sign((long)firstTime - (long)secondTime) * direction;
			}

			internal int CompareByObjectAddress(ISimpleNode firstNode, ISimpleNode secondNode)
			{
				return Math.Sign((long)(firstNode.ObjectAddress - secondNode.ObjectAddress)) * direction;
			}

			internal int CompareBySize(ISimpleNode firstNode, ISimpleNode secondNode)
			{
				// Sizes are widened to long before subtracting, so 10 minus 30 gives -20 and sign
				// -1 instead of wrapping as an unsigned difference would.
				return Math.Sign((long)firstNode.Size - (long)secondNode.Size) * direction;
			}
		}
	}
}
