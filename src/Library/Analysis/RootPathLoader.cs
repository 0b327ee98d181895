/*
 * Loads a root-path file into a temporary cache stream in 32 MiB chunks and parses it with a fresh
 * RootPathResolver. The resolver's RootsByType index then answers queries by type name. A name is
 * first mapped to a type id through the snapshot's Names table, and roots can be filtered by the
 * snapshot index recorded in rootSummary. GetRootSiteStats groups roots into sites through
 * siteTree and sitesById, which GetRootSite reads afterwards. Set ProgressInfo before LoadFromFile
 * and Context before GetRootSiteStats, and load the file (or set Resolver) before any query.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.AttachHelper;

namespace Analysis
{
    internal sealed class RootPathLoader
    {
        private readonly string filePath;
        /// <summary>
        /// Source of the type-name table, the per-address root summary, dictionary bucket
        /// distributions and event-handler-rooted addresses used by the queries.
        /// </summary>
        private readonly HeapSnapshot snapshot;
        private List<ISimpleNode> nodes;
        /// <summary>
        /// Site id to site tree. It is rebuilt by each GetRootSiteStats call and stays null until
        /// the first one, which GetRootSite depends on.
        /// </summary>
        private Dictionary<int, RootSiteTree> sitesById;
        /// <summary>
        /// Replaced on every ParseRootPaths call, so queries use the resolver from the last parse.
        /// </summary>
        private RootPathResolver resolver;
        private IAnalysisContext context;
        private RtaProgressInfo progressInfo;
        /// <summary>
        /// Reused across calls and cleared at the start of GetRootSiteStats, so it holds only the
        /// paths of the latest request.
        /// </summary>
        private readonly RootSiteTree siteTree = new RootSiteTree();
        public RootPathLoader(string filePath, HeapSnapshot snapshot)
        {
            this.filePath = filePath;
            this.snapshot = snapshot;
        }
        public IAnalysisContext Context { get => context; internal set => context = value; }
        internal RootPathResolver Resolver { get => resolver; set => resolver = value; }
        internal RootSiteTree SiteTree => siteTree;
        public RtaProgressInfo ProgressInfo { get => progressInfo; internal set => progressInfo = value; }
        /// <summary>
        /// Returns without parsing or calling Finish when the file is missing or empty.
        /// ProgressInfo must already be set, because its object is updated after every read and
        /// finished at the end.
        /// </summary>
        public void LoadFromFile(bool reload)
        {
            var path = filePath;
            if (!File.Exists(path))
            {
                Trace.WriteLine("NO..MO");
                return;
            }
            else
            {
                if (new FileInfo(path).Length == 0)
                {
                    Trace.WriteLine("MO BUT 0");
                    return;
                }
                else
                {
                    new HeapSnapshot();
                    Trace.WriteLine("MO");
                    nodes = new List<ISimpleNode>();
                    var progress = ProgressInfo;
                    var parsed = false;
                    try
                    {
                        var fileInfo = new FileInfo(filePath);
                        if (!fileInfo.Exists)
                        {
                            return;
                        }
                        else
                        {
                            var length = fileInfo.Length;
                            using (var cache = new TempCacheStream())
                            {
                                using (var input = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 32 * 1024 * 1024))
                                {
                                    var buffer = new byte[32 * 1024 * 1024];
                                    try
                                    {
                                        // Each pass reads up to four 32 MiB chunks. Example,
                                        // assuming full reads on a 300 MiB file: passes one and
                                        // two each end with a partial parse at 128 and 256 MiB.
                                        // Pass three reads 32 MiB, then the last 12 MiB, and the
                                        // third read returns 0, which triggers the final full
                                        // parse.
                                        while (true)
                                        {
                                            for (int i = 0; i < 4; i++)
                                            {
                                                int read = input.Read(buffer, 0, buffer.Length);
                                                // Progress is the file position over the length
                                                // captured before reading, so it reaches 1.0 at end
                                                // of file.
                                                progress.SetProgress((double)input.Position / (double)length);
                                                if (read == 0)
                                                {
                                                    // The whole file is now cached, so parsing from
                                                    // position 0 sees all of it; parsed stops both the
                                                    // inner and the outer loop.
                                                    cache.Position = 0;
                                                    var roots = ParseRootPaths(cache, progress);
                                                    parsed = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    cache.Write(buffer, 0, read);
                                                }
                                            }

                                            if (parsed)
                                            {
                                                break;
                                            }

                                            // Parses everything cached so far, then moves back to
                                            // the end so later chunks are appended. The returned
                                            // list is unused; only the replaced resolver remains.
                                            cache.Position = 0;
                                            var partialRoots = ParseRootPaths(cache, progress);
                                            cache.Position = cache.Length;
                                        }
                                    }
                                    catch (OutOfMemoryException outOfMemory)
                                    {
                                        Trace.WriteLine(outOfMemory);
                                    }
                                    catch (Exception ex)
                                    {
                                        Trace.WriteLine(ex);
                                    }

                                    // If reading or parsing threw before the full parse, whatever
                                    // reached the cache is parsed once more, so a partially read
                                    // file still yields a resolver.
                                    if (!parsed)
                                    {
                                        cache.Position = 0;
                                        var remainingRoots = ParseRootPaths(cache, progress);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex);
                    }

                    // Reached after the outer catch too, so progress is finished even when opening
                    // or caching the file failed.
                    progress.Finish();
                    Trace.WriteLine("/MO");
                }
            }
        }

        /// <summary>
        /// Builds a new resolver whose name callback is ResolveName, loads the roots from the
        /// current stream position, and resolves each root's links before returning them.
        /// </summary>
        private List<ISimpleNode> ParseRootPaths(Stream stream, RtaProgressInfo progress)
        {
            var resolveName = new Func<int, string>(ResolveName);
            resolver = new RootPathResolver();
            resolver.ResolveNameFunc = resolveName;
            var roots = resolver.LoadRootPaths(stream, progress);
            roots.ForEach(node => node.ResolveLinks());
            return roots;
        }

        /// <summary>
        /// Orders nodes by ascending ObjectAddress.
        /// </summary>
        private sealed class AddressComparer : IComparer<ISimpleNode>
        {
            public AddressComparer()
            {
            }

            public int Compare(ISimpleNode x, ISimpleNode y)
            {
                var address = x.ObjectAddress;
                return address.CompareTo(y.ObjectAddress);
            }
        }

        /// <summary>
        /// Returns the roots for a type name; minDepth and maxDepth are compared with a root's
        /// snapshot index, and both being 0 turns the filter off.
        /// </summary>
        public List<ISimpleNode> GetRootNodesByType(string typeName, int minDepth, int maxDepth)
        {
            int typeId = 0;
            List<ISimpleNode> roots;
            lock (snapshot.Names)
            {
                // Stored names are compared after trimming trailing whitespace, with ordinal
                // case-sensitive equality, while typeName is used as given. The first matching
                // entry supplies the type id, and an unknown name gives an empty list.
                if (!snapshot.Names.Any(delegate (KeyValuePair<int, string> entry)
                    {
                        var name = entry.Value.TrimEnd();
                        return name.Equals(typeName);
                    }))
                {
                    Trace.WriteLine("Cannot find type " + typeName + " in name list");
                    return new List<ISimpleNode>();
                }
                else
                {
                    var match = snapshot.Names.FirstOrDefault(entry => entry.Value.TrimEnd().Equals(typeName));
                    typeId = match.Key;
                }
            }

            // TryGetValue turns a type without roots into an empty list rather than an exception.
            if (!resolver.RootsByType.TryGetValue(typeId, out roots))
            {
                Trace.WriteLine("Cannot find roots for type " + typeName);
                return new List<ISimpleNode>();
            }
            else
            {
                if (minDepth == 0 && maxDepth == 0)
                {
                    // Returns the very list stored in RootsByType, not a filtered copy.
                    return roots;
                }

                // Roots with no rootSummary entry, or when rootSummary is null, are always kept;
                // otherwise the range is inclusive. Example: minDepth 2 and maxDepth 4 keep index
                // 3 and drop index 5.
                return roots.Where(delegate (ISimpleNode node)
                    {
                        AllocationSiteRef site = null;
                        var rootSummary = snapshot.rootSummary;
                        if (rootSummary == null || !rootSummary.TryGetValue((long)node.ObjectAddress, out site))
                        {
                            return true;
                        }

                        return site.SnapshotIndex >= minDepth && site.SnapshotIndex <= maxDepth;
                    }).ToList();
            }
        }

        /// <summary>
        /// Returns 1 only when the address has a bucket distribution and
        /// CheckDictionaryDistribution rejects it, otherwise 0, so callers can sum it as a count.
        /// </summary>
        private int GetPerformanceWarning(ulong address)
        {
            Dictionary<int, int> distribution = null;
            var distributions = snapshot.DictionaryObjectAddress2BucketDistribution;
            if (distributions == null)
            {
                return 0;
            }
            else
            {
                if (!distributions.TryGetValue((long)address, out distribution))
                {
                    return 0;
                }
                else
                {
                    if (!SharedUtils.CheckDictionaryDistribution(distribution))
                    {
                        return 1;
                    }

                    return 0;
                }
            }
        }

        /// <summary>
        /// Groups the type's roots by allocation site, applying the same inclusive index filter as
        /// GetRootNodesByType. It returns one stat per site, with count, size, ages, dispose and
        /// warning totals, sorted by total size descending.
        /// </summary>
        public List<IRootSiteStat> GetRootSiteStats(string typeName, int minDepth, int maxDepth)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            int typeId = 0;
            List<ISimpleNode> roots;
            lock (snapshot.Names)
            {
                if (!snapshot.Names.Any(delegate (KeyValuePair<int, string> entry)
                    {
                        var name = entry.Value.TrimEnd();
                        return name.Equals(typeName);
                    }))
                {
                    Trace.WriteLine("Cannot find type " + typeName + " in name list");
                    return new List<IRootSiteStat>();
                }
                else
                {
                    var match = snapshot.Names.FirstOrDefault(entry => entry.Value.TrimEnd().Equals(typeName));
                    typeId = match.Key;
                }
            }

            // The indexer requires an entry for the type id and throws KeyNotFoundException when
            // there is none.
            roots = resolver.RootsByType[typeId];
            stopwatch.Stop();
            // Resetting sitesById here means GetRootSite only resolves sites from this call.
            sitesById = new Dictionary<int, RootSiteTree>();
            var siteStats = new Dictionary<int, IRootSiteStat>();
            stopwatch = new Stopwatch();
            stopwatch.Start();
            siteTree.Clear();
            var progress = Context.UpdateProgressStart("Retrieving root paths...");
            var processed = 0.0;
            var total = roots.Count;
            var useWeakRefs = false;
            roots.ForEach(delegate (ISimpleNode node)
                {
                    // Counted before the filter, so progress also advances for skipped roots and
                    // still reaches total.
                    processed += 1.0;
                    if (minDepth != 0 || maxDepth != 0)
                    {
                        AllocationSiteRef rangeSite = null;
                        var rootSummary = snapshot.rootSummary;
                        if (rootSummary != null)
                        {
                            rootSummary.TryGetValue((long)node.ObjectAddress, out rangeSite);
                        }

                        // A root without a summary entry passes the filter, matching
                        // GetRootNodesByType.
                        if (rangeSite != null)
                        {
                            if (rangeSite.SnapshotIndex < minDepth)
                            {
                                return;
                            }
                            else
                            {
                                if (rangeSite.SnapshotIndex > maxDepth)
                                {
                                    return;
                                }
                            }
                        }
                    }

                    var rootPath = node.GetRootPath(useWeakRefs, int.MaxValue);
                    // Stats are keyed by the site's SiteId, so every root that AddRootPath places
                    // in the same site adds to one entry.
                    var site = siteTree.AddRootPath(rootPath);
                    sitesById[site.SiteId] = site;
                    AllocationSiteRef siteInfo = null;
                    var eventHandlerRooted = false;
                    var heap = snapshot;
                    if (heap != null)
                    {
                        if (heap.EventHandlerRootedObjects != null)
                        {
                            eventHandlerRooted = snapshot.EventHandlerRootedObjects.Contains(node.ObjectAddress);
                        }
                    }

                    int performanceWarning = GetPerformanceWarning(node.ObjectAddress);
                    AllocationSiteRef allocation = null;
                    var heapData = snapshot;
                    if (heapData != null && heapData.rootSummary != null)
                    {
                        heapData.rootSummary.TryGetValue((long)node.ObjectAddress, out allocation);
                    }

                    if (allocation != null)
                    {
                        siteInfo = allocation;
                    }

                    IRootSiteStat stat = null;
                    var age = 0;
                    // Age stays 0 for roots without an allocation record.
                    if (allocation != null)
                    {
                        age = Context.UserEventMarksProvider.GetRelativeTimeToLastSnapshot(allocation.SnapshotIndex);
                    }

                    if (!siteStats.TryGetValue(site.SiteId, out stat))
                    {
                        // A first age of 0 sets MinAge to int.MaxValue so it does not pin the
                        // minimum. Example: a first root without allocation gives MinAge
                        // int.MaxValue and MaxAge 0; a later root aged 7 makes both 7.
                        siteStats[site.SiteId] = new RootSiteStat
                        {
                            Count = 1,
                            SiteId = site.SiteId,
                            Size = node.Size,
                            MinAge = age == 0 ? int.MaxValue : age,
                            MaxAge = age,
                            DisposeCount = siteInfo == null ? 0 : siteInfo.DisposeCount,
                            DisposedObjectsCount = siteInfo != null && siteInfo.DisposeCount > 0 ? 1 : 0,
                            EventHandlerRootedCount = eventHandlerRooted ? 1 : 0,
                            PerformanceWarningCount = performanceWarning,
                            SumAge = age
                        };
                    }
                    else
                    {
                        // Count, size, event-handler and warning totals grow for every root, but
                        // the age and dispose fields change only for roots with an allocation
                        // record.
                        stat.Count++;
                        stat.Size += node.Size;
                        stat.EventHandlerRootedCount += eventHandlerRooted ? 1 : 0;
                        stat.PerformanceWarningCount += performanceWarning;
                        if (siteInfo != null)
                        {
                            stat.MinAge = Math.Min(stat.MinAge, age);
                            stat.MaxAge = Math.Max(stat.MaxAge, age);
                            stat.DisposeCount += siteInfo.DisposeCount;
                            if (siteInfo.DisposeCount > 0)
                            {
                                // DisposedObjectsCount counts roots with any disposal, while
                                // DisposeCount sums their disposals.
                                stat.DisposedObjectsCount++;
                            }

                            stat.SumAge += age;
                        }
                    }

                    progress.SetProgress(processed / total);
                });
            progress.Finish();
            stopwatch.Stop();
            // Larger sites come first.
            return siteStats.Values.OrderByDescending(stat => stat.Size).ToList();
        }

        /// <summary>
        /// Returns null for an id that the latest GetRootSiteStats call did not produce.
        /// </summary>
        public RootSiteTree GetRootSite(int siteId)
        {
            RootSiteTree site = null;
            if (!sitesById.TryGetValue(siteId, out site))
            {
                return null;
            }

            return site;
        }

        /// <summary>
        /// Callback for the resolver; an id missing from Names yields an empty string instead of
        /// null.
        /// </summary>
        private string ResolveName(int typeId)
        {
            string name = null;
            if (!snapshot.Names.TryGetValue(typeId, out name))
            {
                return string.Empty;
            }
            else
            {
                return name;
            }
        }
    }
}
