/*
 * Splits analysis results into per-processor chunks and runs them in parallel, feeding each
 * matching root path into the owning view's tree while counting progress with interlocked
 * increments. In every splitter, the last chunk absorbs the remainder left by integer division.
 * Runner and worker objects share state through public fields: the worker reads the runner's list
 * and increments the runner's counter, so the runner must fill those fields before starting the
 * parallel loop. Small comparer, matcher and sorter classes supply the delegates used for
 * filtering, ordering and filling cells, and the sorter and cell filler raise a Done flag when
 * they finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.AttachHelper;
namespace Analysis {
    internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
    {
        private sealed partial class ChunkNodeProcessor
        {
            /// <summary>
            /// Handles one slice of the owner's node list. Slices start at ChunkSize * chunkIndex,
            /// and the final slice runs to the end of the list. With 10 nodes, 4 processors and a
            /// ChunkSize of 2, slice 3 starts at index 6 and takes 4 nodes.
            /// </summary>
            internal void ProcessChunk(int chunkIndex)
            {
                List<ISimpleNode> chunk;
                if (chunkIndex == ProcessorCount - 1)
                {
                    chunk = Context.OwnerState.Nodes.GetRange(
                        ChunkSize * chunkIndex,
                        Context.OwnerState.Nodes.Count - ChunkSize * chunkIndex);
                }
                else
                {
                    chunk = Context.OwnerState.Nodes.GetRange(
                        ChunkSize * chunkIndex,
                        ChunkSize);
                }
                foreach (var simpleNode in chunk)
                {
                    // If rootSummary is null, the null-conditional skips the lookup and
                    // disposeInfo stays null, so the stat keeps no dispose figures.
                    AllocationSiteRef disposeInfo = null;
                    Context.OwnerState.Owner.allocationData.rootSummary
                        ?.TryGetValue(
                            (long)simpleNode.ObjectAddress,
                            out disposeInfo);
                    // Each node adds a single object of its own size. Sums across many objects
                    // come from AddRootPath merging these stats.
                    IRootSiteStat siteStat = new RootSiteStat
                    {
                        Count = 1,
                        Size = simpleNode.Size
                    };
                    if (disposeInfo != null)
                    {
                        // DisposedObjectsCount is a per-object flag of 0 or 1, while DisposeCount
                        // carries the raw number of disposals. Summing both separates disposed
                        // objects from total dispose calls.
                        siteStat.DisposedObjectsCount = disposeInfo.DisposeCount > 0
                                            ? 1
                                            : 0;
                        siteStat.DisposeCount = disposeInfo.DisposeCount;
                    }
                    var path = simpleNode.GetRootPath(true, int.MaxValue);
                    var rootSite = Context.OwnerState.Owner.analysisSession.SiteTree.FindPath(path);
                    if (!Context.OwnerState.Owner.MatchesStackFilter(
                            rootSite,
                            Context.OwnerState.FilterPattern))
                    {
                        // PartitionStart counts every node handled, including those filtered out,
                        // so the progress fraction still reaches PartitionEnd. Progress is
                        // reported only for nodes whose path was added.
                        Interlocked.Increment(ref Context.PartitionStart);
                        continue;
                    }
                    if (!Context.OwnerState.Owner.AddRootPath(
                            rootSite,
                            siteStat))
                    {
                        Interlocked.Increment(ref Context.PartitionStart);
                        continue;
                    }
                    Interlocked.Increment(ref Context.PartitionStart);
                    Context.OwnerState.ProgressInfo.ReportProgress(
                        (double)Context.PartitionStart / (double)Context.PartitionEnd);
                }
            }
        }

        private sealed class RootSiteChunkRunner
        {
            public List<IRootSiteStat> Stats;
            public int ProcessedCount;
            public int TotalCount;
            public AnalysisHost Host;

            internal void RunParallel()
            {
                try
                {
                    // The worker reads Stats and ProcessedCount back through Parent, so this
                    // runner's fields must be set before RunParallel is called.
                    var worker = new RootSiteChunkWorker();
                    worker.Parent = this;
                    if (Host.Owner.analysisSession == null)
                    {
                        return;
                    }
                    worker.WorkerCount = Environment.ProcessorCount;
                    // Integer division leaves the remainder to the last worker. With 3 stats and 4
                    // workers, ChunkSize is 0: workers 0–2 get empty ranges and worker 3 takes all
                    // 3.
                    worker.ChunkSize = Stats.Count / worker.WorkerCount;
                    try
                    {
                        // Cancellation through ConcurrencyOptions ends the loop with
                        // OperationCanceledException, which is swallowed here. The outer catch
                        // swallows any other failure.
                        Parallel.For(0, worker.WorkerCount, Host.ConcurrencyOptions, worker.ProcessChunk);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    finally
                    {
                        // The owner's cancellation source is disposed and cleared whether the loop
                        // finished, was cancelled or threw. A later run therefore cannot reuse it.
                        Host.Owner.cancellationSource?.Dispose();
                        Host.Owner.cancellationSource = null;
                    }
                }
                catch
                {
                }
            }
        }

        private sealed class RootSiteChunkWorker
        {
            public int WorkerCount;
            public int ChunkSize;
            public RootSiteChunkRunner Parent;

            /// <summary>
            /// Uses the same slicing as ChunkNodeProcessor.ProcessChunk, but over the runner's
            /// Stats list. Each stat's site is resolved through the session's GetRootSite.
            /// </summary>
            internal void ProcessChunk(int chunkIndex)
            {
                List<IRootSiteStat> chunk;
                if (chunkIndex == WorkerCount - 1)
                {
                    chunk = Parent.Stats.GetRange(ChunkSize * chunkIndex, Parent.Stats.Count - ChunkSize * chunkIndex);
                }
                else
                {
                    chunk = Parent.Stats.GetRange(ChunkSize * chunkIndex, ChunkSize);
                }
                foreach (var stat in chunk)
                {
                    var path = Parent.Host.Owner.analysisSession.GetRootSite(stat.SiteId);
                    // The three branches differ only in whether progress is reported.
                    // ProcessedCount rises for every stat, but ReportProgress runs only after a
                    // successful AddRootPath.
                    if (!Parent.Host.Owner.MatchesStackFilter(path, Parent.Host.FilterPattern))
                    {
                        Interlocked.Increment(ref Parent.ProcessedCount);
                    }
                    else if (!Parent.Host.Owner.AddRootPath(path, stat))
                    {
                        Interlocked.Increment(ref Parent.ProcessedCount);
                    }
                    else
                    {
                        Interlocked.Increment(ref Parent.ProcessedCount);
                        Parent.Host.ProgressInfo.ReportProgress((double)Parent.ProcessedCount / (double)Parent.TotalCount);
                    }
                }
            }
        }

        private sealed class NodeTypeMatchFilter
        {
            public string Pattern;

            /// <summary>
            /// A node matches if the pattern matches either its type name or the field name through
            /// which its parent refers to it. The field name is tested only when the type name
            /// fails.
            /// </summary>
            internal bool MatchesNode(ISimpleNode node)
            {
                if (!Pelreza.Common.Utility.IsMatch(Pattern, node.TypeName))
                {
                    return Pelreza.Common.Utility.IsMatch(Pattern, node.ParentReferenceFieldName);
                }
                return true;
            }
        }

        private sealed class KeyValueMatcher
        {
            public string FirstValue;
            public string SecondValue;

            /// <summary>
            /// Compares the pair's string value with FirstValue using string.Equals, which is
            /// ordinal and case-sensitive. The int key is ignored.
            /// </summary>
            internal bool MatchesFirst(KeyValuePair<int, string> pair)
            {
                return pair.Value.Equals(FirstValue);
            }

            internal bool MatchesSecond(KeyValuePair<int, string> pair)
            {
                return pair.Value.Equals(SecondValue);
            }
        }

        private sealed class ChildSortState
        {
            public int Direction;

            /// <summary>
            /// Returns -1, 0 or 1 from the difference, and multiplies by Direction so that a
            /// Direction of -1 reverses the order.
            /// </summary>
            internal int CompareCount(ObjectNode first, ObjectNode second)
            {
                return Math.Sign(first.Count - second.Count) * Direction;
            }

            internal int CompareSize(ObjectNode first, ObjectNode second)
            {
                return Math.Sign(first.Size - second.Size) * Direction;
            }
        }

        private sealed class RootNodeLoader
        {
            public List<ObjectDetailsNode> Entries;
            public AllocationStacksView Owner;
            public int ProcessedCount;
            public CallTreeNode3 ResultSink;
            public RtaProgressInfo Progress;
            public int TotalCount;

            /// <summary>
            /// The state argument is taken as the filter pattern. A non-string state leaves Pattern
            /// null.
            /// </summary>
            internal void Run(object state)
            {
                var worker = new SiteStatCollectionWorker();
                worker.Collector = this;
                worker.Pattern = state as string;
                try
                {
                    var chunkWorker = new SiteStatChunkWorker();
                    chunkWorker.Worker = worker;
                    // Math.Min caps this at one, because ProcessorCount is at least one. ChunkSize
                    // then equals Entries.Count, and chunk 0 is also the last chunk, covering
                    // every entry.
                    chunkWorker.WorkerCount = Math.Min(1, Environment.ProcessorCount);
                    chunkWorker.ChunkSize = Entries.Count / chunkWorker.WorkerCount;
                    Parallel.For(0, chunkWorker.WorkerCount, chunkWorker.ProcessChunk);
                }
                catch
                {
                }
            }
        }

        private sealed class SiteStatCollectionWorker
        {
            public string Pattern;
            public RootNodeLoader Collector;
            public Action<ObjectDetailsNode> ItemAction;

            /// <summary>
            /// An entry that fails the filter, or that yields a null or empty focus stack, is still
            /// counted in ProcessedCount. Only the progress report is skipped for filtered entries.
            /// </summary>
            internal void CollectItem(ObjectDetailsNode nodeStack)
            {
                if (!Collector.Owner.MatchesFilter(nodeStack, Pattern))
                {
                    Interlocked.Increment(ref Collector.ProcessedCount);
                    return;
                }

                var path = nodeStack.BuildFocusStack(
                    Collector.Owner.allocationData.AllocationStackSiteId2SiteInfo,
                    Collector.Owner.host.FunctionInfoMap,
                    Collector.Owner.host.FunctionString2FunctionInfo);
                if (path != null)
                {
                    if (path.Count > 0)
                    {
                        // AddPath is called from parallel chunks on one shared CallTreeNode3, so
                        // the lock serialises additions to it.
                        lock (Collector.ResultSink)
                        {
                            Collector.ResultSink.AddPath(
                                nodeStack.Id,
                                path);
                        }
                    }
                }

                Interlocked.Increment(ref Collector.ProcessedCount);
                Collector.Progress.ReportProgress(
                    (double)Collector.ProcessedCount
                    / (double)Collector.TotalCount);
            }
        }

        private sealed class SiteStatChunkWorker
        {
            public int WorkerCount;
            public int ChunkSize;
            public SiteStatCollectionWorker Worker;

            internal void ProcessChunk(int chunkIndex)
            {
                try
                {
                    List<ObjectDetailsNode> chunk;
                    if (chunkIndex == WorkerCount - 1)
                    {
                        chunk = Worker.Collector.Entries.GetRange(ChunkSize * chunkIndex, Worker.Collector.Entries.Count - ChunkSize * chunkIndex);
                    }
                    else
                    {
                        chunk = Worker.Collector.Entries.GetRange(ChunkSize * chunkIndex, ChunkSize);
                    }
                    // The CollectItem delegate is created on first use and cached in ItemAction,
                    // and later chunks reuse it. An exception stops only this chunk, because the
                    // catch swallows it.
                    chunk.ForEach(Worker.ItemAction ?? (Worker.ItemAction = Worker.CollectItem));
                }
                catch (Exception)
                {
                }
            }
        }

        private sealed class RootSiteStatComparer
        {
            public int Direction;
            public List<IRootSiteStat> Stats;
            public AllocationStacksView Owner;
            public Func<IRootSiteStat, string> AscendingNameSelector;
            public Func<IRootSiteStat, string> DescendingNameSelector;

            /// <summary>
            /// Stats whose MinAge is int.MaxValue sort after all others, whatever the Direction.
            /// Only the final comparison is scaled by Direction.
            /// </summary>
            internal int CompareAverageMaxAgeDesc(IRootSiteStat first, IRootSiteStat second)
            {
                if (first.MinAge == int.MaxValue && second.MinAge == int.MaxValue)
                {
                    return 0;
                }
                if (first.MinAge == int.MaxValue)
                {
                    return 1;
                }
                if (second.MinAge == int.MaxValue)
                {
                    return -1;
                }
                // Averages use integer division. A MaxAge of 10 over a Count of 3 gives 3, so
                // stats that differ only in the fraction compare equal.
                return -Math.Sign(first.MaxAge / first.Count - second.MaxAge / second.Count) * Direction;
            }

            internal int CompareMinAgeDesc(IRootSiteStat first, IRootSiteStat second)
            {
                if (first.MinAge == int.MaxValue && second.MinAge == int.MaxValue)
                {
                    return 0;
                }
                if (first.MinAge == int.MaxValue)
                {
                    return 1;
                }
                if (second.MinAge == int.MaxValue)
                {
                    return -1;
                }
                // The leading minus makes this the reverse of CompareMinAge for the same
                // Direction.
                return -Math.Sign(first.MinAge - second.MinAge) * Direction;
            }

            internal int CompareAverageSumAgeDesc(IRootSiteStat first, IRootSiteStat second)
            {
                if (first.MinAge == int.MaxValue && second.MinAge == int.MaxValue)
                {
                    return 0;
                }
                if (first.MinAge == int.MaxValue)
                {
                    return 1;
                }
                if (second.MinAge == int.MaxValue)
                {
                    return -1;
                }
                // This is the descending twin of CompareAverageSumAge, and it uses the same
                // integer averaging of SumAge by Count.
                return -Math.Sign(first.SumAge / first.Count - second.SumAge / second.Count) * Direction;
            }

            internal int CompareMinAge(IRootSiteStat first, IRootSiteStat second)
            {
                if (first.MinAge == int.MaxValue && second.MinAge == int.MaxValue)
                {
                    return 0;
                }
                if (first.MinAge == int.MaxValue)
                {
                    return 1;
                }
                if (second.MinAge == int.MaxValue)
                {
                    return -1;
                }
                // For two stats that both have real ages, Direction 1 puts the smaller MinAge
                // first.
                return Math.Sign(first.MinAge - second.MinAge) * Direction;
            }

            internal int CompareMaxAge(IRootSiteStat first, IRootSiteStat second)
            {
                if (first.MinAge == int.MaxValue && second.MinAge == int.MaxValue)
                {
                    return 0;
                }
                if (first.MinAge == int.MaxValue)
                {
                    return 1;
                }
                if (second.MinAge == int.MaxValue)
                {
                    return -1;
                }
                return Math.Sign(first.MaxAge - second.MaxAge) * Direction;
            }

            internal int CompareAverageSumAge(IRootSiteStat first, IRootSiteStat second)
            {
                if (first.MinAge == int.MaxValue && second.MinAge == int.MaxValue)
                {
                    return 0;
                }
                if (first.MinAge == int.MaxValue)
                {
                    return 1;
                }
                if (second.MinAge == int.MaxValue)
                {
                    return -1;
                }
                return Math.Sign(first.SumAge / first.Count - second.SumAge / second.Count) * Direction;
            }

            /// <summary>
            /// SiteName and SiteNameKey return the same type name for the stat's site. They serve
            /// as the keys for ascending and descending name order.
            /// </summary>
            internal string SiteName(IRootSiteStat stat)
            {
                return Owner.GetTypeNameForStack(stat.SiteId);
            }

            internal string SiteNameKey(IRootSiteStat stat)
            {
                return Owner.GetTypeNameForStack(stat.SiteId);
            }
        }

        private sealed class RootSiteStatSorter
        {
            public bool Done;
            public RootSiteStatComparer Comparer;

            /// <summary>
            /// Sorts by site type name, ascending when Direction is 1 and descending for any other
            /// value. The sorted list replaces Comparer.Stats. Done is set even when sorting
            /// throws, so a caller waiting on it is released, but Stats is then left in its old
            /// order.
            /// </summary>
            internal void SortStats(object state)
            {
                try
                {
                    var comparer = Comparer;
                    List<IRootSiteStat> sorted;
                    if (Comparer.Direction != 1)
                    {
                        sorted = Comparer.Stats
                            .OrderByDescending(Comparer.DescendingNameSelector ?? (Comparer.DescendingNameSelector = Comparer.SiteNameKey))
                            .ToList();
                    }
                    else
                    {
                        sorted = Comparer.Stats
                            .OrderBy(Comparer.AscendingNameSelector ?? (Comparer.AscendingNameSelector = Comparer.SiteName))
                            .ToList();
                    }
                    comparer.Stats = sorted;
                }
                catch
                {
                }
                Done = true;
            }
        }

        private sealed class RootSiteCellFiller
        {
            public AllocationStacksView Owner;
            public IRootSiteStat Stat;
            public GetCellDataEventArgs CellArgs;
            public bool Done;

            /// <summary>
            /// Writes the type name of the stat's site into the cell value. Formatting is applied
            /// only when the name is non-empty.
            /// </summary>
            internal void FillCell(object state)
            {
                try
                {
                    var res = Owner.GetTypeNameForStack(Stat.SiteId);
                    CellArgs.CellData.Value = res;
                    if (!string.IsNullOrEmpty(res))
                    {
                        Owner.host.CommonTools.FormatTypeCell(CellArgs, res);
                    }
                }
                catch
                {
                }
                // Done is set after the try block, so it becomes true even if a lookup or
                // formatting call threw.
                Done = true;
            }
        }
    }
}
