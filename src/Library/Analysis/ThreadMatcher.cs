/*
 * Pairs the threads and code locations of a compare profiling run with those of a reference run.
 * The constructor walks both call trees and counts calls and methods per thread. It diffs every
 * reference thread against every compare thread and, when both runs have the same number of
 * threads, records how far apart each pair is in start order. It then pairs threads greedily,
 * lowest weight first, and adds offset entries for compare threads left unpaired. Locators are
 * paired by fully qualified method name, preferring an equal IL offset; MapThreadId and MapLocator
 * then answer lookups from the two finished maps.
 */
#pragma warning disable
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.RuntimeAnalyzer.Performance.Compare;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Analysis
{
    /// <summary>
    /// Both maps are filled once in the constructor and only read afterwards.
    /// </summary>
    internal sealed class ThreadMatcher
    {
        private IAnalysisContext referenceContext;
        private IAnalysisContext compareContext;
        private CallTreeNode4 referenceRoot;
        private CallTreeNode4 compareRoot;

        /// <summary>
        /// Keyed by compare thread id with the paired reference thread id as value; BuildThreadMap
        /// also adds keys of compare id plus 200000000 that map back to the unpaired compare id.
        /// </summary>
        private Dictionary<long, long> threadIdMap;
        /// <summary>
        /// Keyed by compare-run locator with the chosen reference-run locator as value; an
        /// unmatched method name maps a locator to itself.
        /// </summary>
        private Dictionary<LocatorInfo, LocatorInfo> locatorMap;

        /// <summary>
        /// The thread map is built first. Building it appends unpaired compare threads to
        /// referenceContext.ReferenceThreadList, so each new instance over the same contexts
        /// appends them again.
        /// </summary>
        public ThreadMatcher(IAnalysisContext referenceContext, IAnalysisContext compareContext, CallTreeNode4 referenceRoot, CallTreeNode4 compareRoot)
        {
            this.referenceContext = referenceContext;
            this.compareContext = compareContext;
            this.referenceRoot = referenceRoot;
            this.compareRoot = compareRoot;
            this.threadIdMap = this.BuildThreadMap();
            this.locatorMap = this.BuildLocatorMap();
        }

        /// <summary>
        /// A paired compare id returns its reference id. An unpaired compare id misses the map and
        /// returns itself plus 200000000; for example 42 becomes 200000042. Passing that offset
        /// value in hits the entry added in BuildThreadMap's finally block and returns 42.
        /// </summary>
        public long MapThreadId(long threadId)
        {
            long mapped;
            if (!this.threadIdMap.TryGetValue(threadId, out mapped))
            {
                mapped = threadId + 200000000L;
            }
            return mapped;
        }

        /// <summary>
        /// Null returns null. A locator with no entry, including one whose FunctionInfo was null
        /// when the map was built, returns itself unchanged.
        /// </summary>
        public LocatorInfo MapLocator(LocatorInfo locator)
        {
            if (locator == null)
            {
                return null;
            }
            LocatorInfo mapped;
            if (!this.locatorMap.TryGetValue(locator, out mapped))
            {
                mapped = locator;
            }
            return mapped;
        }

        /// <summary>
        /// The difference matrix has one row per reference thread id and one column per compare
        /// thread id. Its indexes line up with AssignByRows, AssignByColumns and
        /// ApplyStartOrderDistance because each of them rebuilds its id lists from the same
        /// unchanged Keys collections. The result is keyed by compare id.
        /// </summary>
        private Dictionary<long, long> BuildThreadMap()
        {
            Dictionary<long, long> threadMap = new Dictionary<long, long>();
            Dictionary<long, ThreadData> compareThreads = new Dictionary<long, ThreadData>();
            Dictionary<long, ThreadData> referenceThreads = new Dictionary<long, ThreadData>();
            this.CollectThreadData(compareThreads, referenceThreads);
            List<long> referenceIds = new List<long>(referenceThreads.Keys);
            List<long> compareIds = new List<long>(compareThreads.Keys);
            ThreadDataDifference[,] differences = new ThreadDataDifference[referenceThreads.Keys.Count, compareThreads.Keys.Count];
            // If a Diff call throws, the loop stops and the remaining cells stay null; both
            // assigners skip null cells.
            try
            {
                for (int i = 0; i < differences.GetLength(0); i++)
                {
                    long threadId = referenceIds[i];
                    ThreadData threadData = referenceThreads[threadId];
                    threadData.ThreadName = this.referenceContext.GetFunctionNameById(threadId);
                    for (int j = 0; j < differences.GetLength(1); j++)
                    {
                        long compareThreadId = compareIds[j];
                        ThreadData other = compareThreads[compareThreadId];
                        other.ThreadName = this.compareContext.GetFunctionNameById(compareThreadId);
                        differences[i, j] = threadData.Diff(other);
                    }
                }
            }
            catch
            {
            }
            try
            {
                this.ApplyStartOrderDistance(compareThreads, referenceThreads, differences);
            }
            catch
            {
            }
            try
            {
                // Chooses an assigner by the matrix shape: AssignByRows when reference threads are
                // no more than compare threads, otherwise AssignByColumns.
                if (differences.GetLength(0) <= differences.GetLength(1))
                {
                    threadMap = AssignByRows(compareThreads, referenceThreads, differences);
                }
                else
                {
                    threadMap = AssignByColumns(compareThreads, referenceThreads, differences);
                }
                return threadMap;
            }
            catch
            {
                // The assigners return new dictionaries, so an exception leaves threadMap as the
                // empty dictionary created above. This fallback pairs threads by their position in
                // the two ThreadLists, stopping at the shorter list.
                Trace.WriteLine("RTA: cannot assign threads due to normal rule, falling back to default assignment");
                int threadCount = Math.Min(this.referenceContext.ThreadList.Count, this.compareContext.ThreadList.Count);
                for (int k = 0; k < threadCount; k++)
                {
                    long referenceThreadId = this.referenceContext.ThreadList[k].ThreadId;
                    long compareThreadId = this.compareContext.ThreadList[k].ThreadId;
                    threadMap[compareThreadId] = referenceThreadId;
                }
                return threadMap;
            }
            finally
            {
                // Runs after either return. The return has already captured the dictionary
                // reference, and this block only adds entries to that same object, so the caller
                // sees them.
                int count = this.compareContext.ThreadList.Count;
                List<ThreadInfo> unpairedThreads = new List<ThreadInfo>();
                for (int l = 0; l < count; l++)
                {
                    ThreadInfo threadInfo = this.compareContext.ThreadList[l];
                    long threadId = threadInfo.ThreadId;
                    long referenceThreadId;
                    if (!threadMap.TryGetValue(threadId, out referenceThreadId))
                    {
                        unpairedThreads.Add(threadInfo);
                        // The unpaired compare id is stored under an offset key rather than as a
                        // real pairing. The thread itself is also added to the reference context's
                        // ReferenceThreadList.
                        threadMap[threadId + 200000000L] = threadId;
                    }
                }
                unpairedThreads.ForEach(delegate (ThreadInfo thread)
                {
                    this.referenceContext.ReferenceThreadList.Add(thread);
                });
            }
        }

        /// <summary>
        /// Makes one candidate per non-null cell and sorts them by ascending weight, then accepts a
        /// pair only if neither its reference id nor its compare id is already used. Example:
        /// weights r1-c1 0.2, r1-c2 0.1, r2-c1 0.3, r2-c2 0.5 are sorted as r1-c2, r1-c1, r2-c1,
        /// r2-c2. r1-c2 is accepted, r1-c1 is skipped because r1 is used, r2-c1 is accepted, and
        /// r2-c2 is skipped.
        /// </summary>
        private static Dictionary<long, long> AssignByRows(Dictionary<long, ThreadData> compareThreads, Dictionary<long, ThreadData> referenceThreads, ThreadDataDifference[,] differences)
        {
            Dictionary<long, long> threadMap = new Dictionary<long, long>();
            List<TimingSample> candidates = new List<TimingSample>();
            List<long> referenceIds = new List<long>(referenceThreads.Keys);
            List<long> compareIds = new List<long>(compareThreads.Keys);
            for (int i = 0; i < differences.GetLength(0); i++)
            {
                long referenceId = referenceIds[i];
                for (int j = 0; j < differences.GetLength(1); j++)
                {
                    long compareId = compareIds[j];
                    ThreadDataDifference threadDataDifference = differences[i, j];
                    if (threadDataDifference != null)
                    {
                        // TimingSample is used here as a triple. The code reads Duration as the
                        // weight, Invocations as the reference id and Samples as the compare id.
                        candidates.Add(new TimingSample(threadDataDifference.EvaluatedWeight, referenceId, compareId));
                    }
                }
            }
            // List.Sort is not stable, so pairs with equal weight may be taken in either order.
            candidates.Sort((TimingSample left, TimingSample right) => Math.Sign(left.Duration - right.Duration));
            HashSet<long> usedCompareIds = new HashSet<long>();
            HashSet<long> usedReferenceIds = new HashSet<long>();
            Dictionary<long, long> referenceToCompare = new Dictionary<long, long>();
            for (int k = 0; k < candidates.Count; k++)
            {
                TimingSample sample = candidates[k];
                if (!usedCompareIds.Contains(sample.Samples) && !usedReferenceIds.Contains(sample.Invocations))
                {
                    referenceToCompare[sample.Invocations] = sample.Samples;
                    bool compareAdded = usedCompareIds.Add(sample.Samples);
                    bool referenceAdded = usedReferenceIds.Add(sample.Invocations);
                }
            }
            // Reverses the reference-to-compare pairs so the result is keyed by compare id, as
            // MapThreadId expects.
            foreach (long referenceId in referenceToCompare.Keys)
            {
                long compareId = referenceToCompare[referenceId];
                threadMap[compareId] = referenceId;
            }
            return threadMap;
        }

        /// <summary>
        /// Runs the same greedy lowest-weight pairing as AssignByRows. Here the candidates are
        /// gathered column by column and the pairs are kept keyed by compare id.
        /// </summary>
        private static Dictionary<long, long> AssignByColumns(Dictionary<long, ThreadData> compareThreads, Dictionary<long, ThreadData> referenceThreads, ThreadDataDifference[,] differences)
        {
            Dictionary<long, long> threadMap = new Dictionary<long, long>();
            List<long> referenceIds = new List<long>(referenceThreads.Keys);
            List<long> compareIds = new List<long>(compareThreads.Keys);
            List<TimingSample> candidates = new List<TimingSample>();
            for (int i = 0; i < differences.GetLength(1); i++)
            {
                long compareId = compareIds[i];
                for (int j = 0; j < differences.GetLength(0); j++)
                {
                    long referenceId = referenceIds[j];
                    ThreadDataDifference threadDataDifference = differences[j, i];
                    if (threadDataDifference != null)
                    {
                        candidates.Add(new TimingSample(threadDataDifference.EvaluatedWeight, referenceId, compareId));
                    }
                }
            }
            candidates.Sort((TimingSample left, TimingSample right) => Math.Sign(left.Duration - right.Duration));
            Dictionary<long, long> compareToReference = new Dictionary<long, long>();
            HashSet<long> usedCompareIds = new HashSet<long>();
            HashSet<long> usedReferenceIds = new HashSet<long>();
            for (int k = 0; k < candidates.Count; k++)
            {
                TimingSample sample = candidates[k];
                if (!usedCompareIds.Contains(sample.Samples) && !usedReferenceIds.Contains(sample.Invocations))
                {
                    compareToReference[sample.Samples] = sample.Invocations;
                    bool compareAdded = usedCompareIds.Add(sample.Samples);
                    bool referenceAdded = usedReferenceIds.Add(sample.Invocations);
                }
            }
            foreach (long compareId in compareToReference.Keys)
            {
                long referenceId = compareToReference[compareId];
                threadMap[compareId] = referenceId;
            }
            return threadMap;
        }

        /// <summary>
        /// Does nothing unless both ThreadLists have the same length. A thread's rank is its
        /// 1-based position after stable sorting by RelativeStartTime, or 0 if its id is absent
        /// from the list. Each non-null cell's StartTime is set to the absolute rank difference
        /// before the assigners read EvaluatedWeight. For example, a reference thread that started
        /// 2nd and a compare thread that started 5th get 3.
        /// </summary>
        private void ApplyStartOrderDistance(Dictionary<long, ThreadData> compareThreads, Dictionary<long, ThreadData> referenceThreads, ThreadDataDifference[,] differences)
        {
            int referenceThreadCount = this.referenceContext.ThreadList.Count;
            int compareThreadCount = this.compareContext.ThreadList.Count;
            List<long> referenceIds = new List<long>(referenceThreads.Keys);
            List<long> compareIds = new List<long>(compareThreads.Keys);
            List<ThreadInfo> referenceByStart = this.referenceContext.ThreadList.OrderBy((ThreadInfo thread) => thread.RelativeStartTime).ToList();
            List<ThreadInfo> compareByStart = this.compareContext.ThreadList.OrderBy((ThreadInfo thread) => thread.RelativeStartTime).ToList();
            // ThreadList counts can differ from the matrix dimensions, because the matrix holds
            // only ids that were found with located calls and a non-zero thread id.
            if (referenceThreadCount == compareThreadCount)
            {
                for (int i = 0; i < differences.GetLength(0); i++)
                {
                    long referenceId = referenceIds[i];
                    int referenceRank = 0;
                    for (int j = 0; j < referenceThreadCount; j++)
                    {
                        long threadId = referenceByStart[j].ThreadId;
                        if (referenceId == threadId)
                        {
                            referenceRank = j + 1;
                            break;
                        }
                    }
                    for (int k = 0; k < differences.GetLength(1); k++)
                    {
                        long compareId = compareIds[k];
                        int compareRank = 0;
                        for (int l = 0; l < compareThreadCount; l++)
                        {
                            long threadId = compareByStart[l].ThreadId;
                            if (compareId == threadId)
                            {
                                compareRank = l + 1;
                                break;
                            }
                        }
                        ThreadDataDifference threadDataDifference = differences[i, k];
                        if (threadDataDifference != null)
                        {
                            threadDataDifference.StartTime = Math.Abs(referenceRank - compareRank);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills one dictionary per run from that run's call tree. The root node itself is never
        /// examined, only its descendants.
        /// </summary>
        private void CollectThreadData(Dictionary<long, ThreadData> compareThreads, Dictionary<long, ThreadData> referenceThreads)
        {
            CallTreeNode4 rootCall = this.referenceRoot;
            CollectThreadDataRecursive(this.compareRoot, compareThreads);
            CollectThreadDataRecursive(rootCall, referenceThreads);
        }

        /// <summary>
        /// Descends only through children that have no locator. A child with a locator is counted
        /// and its own subtree is not visited, so each path contributes at most its first located
        /// call. Thread id 0 is skipped. Each counted node adds 1 to both NumberOfCalls and
        /// NumberOfMethods and adds its method name to Methods.
        /// </summary>
        private static void CollectThreadDataRecursive(CallTreeNode4 node, Dictionary<long, ThreadData> threads)
        {
            if (node == null)
            {
                return;
            }
            foreach (CallTreeNode4 child in node.Children)
            {
                if (child.LocatorInfo == null)
                {
                    CollectThreadDataRecursive(child, threads);
                }
                else
                {
                    string methodName = child.LocatorInfo.FunctionInfo.FullQualifiedMethodName;
                    long threadId = child.ThreadId;
                    if (threadId != 0L)
                    {
                        long num = 1L;
                        ThreadData threadData;
                        if (threads.TryGetValue(threadId, out threadData))
                        {
                            threadData.Methods.Add(methodName);
                            threadData.NumberOfCalls += num;
                            threadData.NumberOfMethods += 1L;
                            // Writing the value back keeps the stored entry current even if
                            // ThreadData is a value type.
                            threads[threadId] = threadData;
                        }
                        else
                        {
                            threadData = new ThreadData
                            {
                                NumberOfCalls = num,
                                NumberOfMethods = num
                            };
                            bool added = threadData.Methods.Add(methodName);
                            threads[threadId] = threadData;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups reference locators by fully qualified method name, skipping locators without
        /// FunctionInfo. Each compare locator that has FunctionInfo is then mapped to a reference
        /// locator with the same name. If no reference locator shares the name, the compare locator
        /// maps to itself.
        /// </summary>
        private Dictionary<LocatorInfo, LocatorInfo> BuildLocatorMap()
        {
            Dictionary<LocatorInfo, LocatorInfo> locatorPairs = new Dictionary<LocatorInfo, LocatorInfo>();
            HashSet<LocatorInfo> referenceLocators = new HashSet<LocatorInfo>();
            this.CollectLocators(this.referenceRoot, ref referenceLocators);
            HashSet<LocatorInfo> compareLocators = new HashSet<LocatorInfo>();
            this.CollectLocators(this.compareRoot, ref compareLocators);
            Dictionary<string, List<LocatorInfo>> referenceByMethod = new Dictionary<string, List<LocatorInfo>>();
            foreach (LocatorInfo locatorInfo in referenceLocators.ToList<LocatorInfo>())
            {
                FunctionInfo functionInfo = locatorInfo.FunctionInfo;
                string key = (functionInfo != null) ? functionInfo.FullQualifiedMethodName : null;
                if (key == null)
                {
                    continue;
                }
                List<LocatorInfo> sameMethodLocators;
                if (!referenceByMethod.TryGetValue(key, out sameMethodLocators))
                {
                    sameMethodLocators = new List<LocatorInfo>();
                    referenceByMethod[key] = sameMethodLocators;
                }
                sameMethodLocators.Add(locatorInfo);
            }
            using (List<LocatorInfo>.Enumerator enumerator = compareLocators.ToList<LocatorInfo>().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    LocatorInfo locator = enumerator.Current;
                    if (locator.FunctionInfo != null)
                    {
                        List<LocatorInfo> candidates;
                        if (!referenceByMethod.TryGetValue(locator.FunctionInfo.FullQualifiedMethodName, out candidates))
                        {
                            locatorPairs[locator] = locator;
                        }
                        else
                        {
                            // Prefers a candidate with the same IL offset. Otherwise it takes the
                            // first candidate, whose identity depends on the set's enumeration
                            // order.
                            LocatorInfo match = candidates.FirstOrDefault((LocatorInfo candidate) => candidate.ILOffset == locator.ILOffset);
                            if (match == null)
                            {
                                match = candidates.FirstOrDefault<LocatorInfo>();
                            }
                            locatorPairs[locator] = match;
                        }
                    }
                }
            }
            return locatorPairs;
        }

        /// <summary>
        /// Unlike thread collection, this visits the entire subtree and keeps every non-null
        /// locator below the root. The set drops duplicates under LocatorInfo equality.
        /// </summary>
        private void CollectLocators(CallTreeNode4 node, ref HashSet<LocatorInfo> locators)
        {
            if (node == null)
            {
                return;
            }
            foreach (CallTreeNode4 child in node.Children)
            {
                if (child.LocatorInfo != null)
                {
                    bool added = locators.Add(child.LocatorInfo);
                }
                this.CollectLocators(child, ref locators);
            }
        }
    }
}
