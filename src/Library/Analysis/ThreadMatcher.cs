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
    internal sealed class ThreadMatcher
    {
        private IAnalysisContext referenceContext;
        private IAnalysisContext compareContext;
        private CallTreeNode4 referenceRoot;
        private CallTreeNode4 compareRoot;

        private Dictionary<long, long> threadIdMap;
        private Dictionary<LocatorInfo, LocatorInfo> locatorMap;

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
        /// Returns the reference thread paired with a compare thread. An unpaired id is shifted by
        /// 200000000, matching the synthetic keys added in BuildThreadMap, so it never falls on a
        /// real reference id of the same value.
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
        /// Returns null for null input. Any locator missing from the map is returned as it is.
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

        private Dictionary<long, long> BuildThreadMap()
        {
            Dictionary<long, long> dictionary = new Dictionary<long, long>();
            Dictionary<long, ThreadData> compareThreads = new Dictionary<long, ThreadData>();
            Dictionary<long, ThreadData> referenceThreads = new Dictionary<long, ThreadData>();
            this.CollectThreadData(compareThreads, referenceThreads);
            List<long> list = new List<long>(referenceThreads.Keys);
            List<long> list2 = new List<long>(compareThreads.Keys);
            // Rows are reference threads and columns are compare threads, in the key order of the
            // two dictionaries. Every later pass relies on that same order. A cell left null by a
            // failure below is skipped during assignment.
            ThreadDataDifference[,] array = new ThreadDataDifference[referenceThreads.Keys.Count, compareThreads.Keys.Count];
            // A failure while filling the matrix is swallowed, and the cells not yet filled stay
            // null. The start-order pass and the assignment still run on whatever was filled.
            try
            {
                for (int i = 0; i < array.GetLength(0); i++)
                {
                    long threadId = list[i];
                    ThreadData threadData = referenceThreads[threadId];
                    threadData.ThreadName = this.referenceContext.GetFunctionNameById(threadId);
                    for (int j = 0; j < array.GetLength(1); j++)
                    {
                        long threadId2 = list2[j];
                        ThreadData other = compareThreads[threadId2];
                        other.ThreadName = this.compareContext.GetFunctionNameById(threadId2);
                        array[i, j] = threadData.Diff(other);
                    }
                }
            }
            catch
            {
            }
            try
            {
                this.ApplyStartOrderDistance(compareThreads, referenceThreads, array);
            }
            catch
            {
            }
            try
            {
                // Walks along the smaller dimension as the outer loop. Both branches produce a
                // compare-to-reference map.
                if (array.GetLength(0) <= array.GetLength(1))
                {
                    dictionary = AssignByRows(compareThreads, referenceThreads, array);
                }
                else
                {
                    dictionary = AssignByColumns(compareThreads, referenceThreads, array);
                }
                return dictionary;
            }
            catch
            {
                Trace.WriteLine("RTA: cannot assign threads due to normal rule, falling back to default assignment");
                int num3 = Math.Min(this.referenceContext.ThreadList.Count, this.compareContext.ThreadList.Count);
                for (int k = 0; k < num3; k++)
                {
                    long threadId3 = this.referenceContext.ThreadList[k].ThreadId;
                    long threadId4 = this.compareContext.ThreadList[k].ThreadId;
                    dictionary[threadId4] = threadId3;
                }
                return dictionary;
            }
            finally
            {
                // This runs after the return value is taken, but the returned object is this same
                // dictionary instance, so the entries added here still reach the caller. Each
                // compare thread left without a partner gets a key of its id plus 200000000 that
                // points back to its own id. The thread is also appended to the reference
                // context's ReferenceThreadList.
                int count = this.compareContext.ThreadList.Count;
                List<ThreadInfo> list3 = new List<ThreadInfo>();
                for (int l = 0; l < count; l++)
                {
                    ThreadInfo threadInfo = this.compareContext.ThreadList[l];
                    long threadId5 = threadInfo.ThreadId;
                    long num;
                    if (!dictionary.TryGetValue(threadId5, out num))
                    {
                        list3.Add(threadInfo);
                        dictionary[threadId5 + 200000000L] = threadId5;
                    }
                }
                list3.ForEach(delegate (ThreadInfo thread)
                {
                    this.referenceContext.ReferenceThreadList.Add(thread);
                });
            }
        }

        /// <summary>
        /// Pairs threads greedily, cheapest first. Every non-null cell becomes a candidate, and a
        /// pair is taken only when neither of its threads has been used. The result maps compare
        /// thread id to reference thread id. Each thread is used at most once, so with fewer rows
        /// than columns some compare threads stay unpaired.
        /// </summary>
        private static Dictionary<long, long> AssignByRows(Dictionary<long, ThreadData> compareThreads, Dictionary<long, ThreadData> referenceThreads, ThreadDataDifference[,] differences)
        {
            Dictionary<long, long> dictionary = new Dictionary<long, long>();
            List<TimingSample> list = new List<TimingSample>();
            List<long> list2 = new List<long>(referenceThreads.Keys);
            List<long> list3 = new List<long>(compareThreads.Keys);
            for (int i = 0; i < differences.GetLength(0); i++)
            {
                long id = list2[i];
                for (int j = 0; j < differences.GetLength(1); j++)
                {
                    long id2 = list3[j];
                    ThreadDataDifference threadDataDifference = differences[i, j];
                    if (threadDataDifference != null)
                    {
                        list.Add(new TimingSample(threadDataDifference.EvaluatedWeight, id, id2));
                    }
                }
            }
            // Ascending weight, so the most similar pairs are claimed first. With equal weights,
            // which pair wins depends on the order the candidates were added in.
            list.Sort((TimingSample left, TimingSample right) => Math.Sign(left.Duration - right.Duration));
            HashSet<long> hashSet = new HashSet<long>();
            HashSet<long> hashSet2 = new HashSet<long>();
            Dictionary<long, long> dictionary2 = new Dictionary<long, long>();
            for (int k = 0; k < list.Count; k++)
            {
                TimingSample sample = list[k];
                if (!hashSet.Contains(sample.Samples) && !hashSet2.Contains(sample.Invocations))
                {
                    dictionary2[sample.Invocations] = sample.Samples;
                    bool flag = hashSet.Add(sample.Samples);
                    bool flag2 = hashSet2.Add(sample.Invocations);
                }
            }
            foreach (long num in dictionary2.Keys)
            {
                long num2 = dictionary2[num];
                dictionary[num2] = num;
            }
            return dictionary;
        }

        /// <summary>
        /// Same greedy pairing as AssignByRows, but it walks the matrix column-first. It is chosen
        /// when there are more reference threads than compare threads. The resulting map has the
        /// same compare-to-reference direction.
        /// </summary>
        private static Dictionary<long, long> AssignByColumns(Dictionary<long, ThreadData> compareThreads, Dictionary<long, ThreadData> referenceThreads, ThreadDataDifference[,] differences)
        {
            Dictionary<long, long> dictionary = new Dictionary<long, long>();
            List<long> list = new List<long>(referenceThreads.Keys);
            List<long> list2 = new List<long>(compareThreads.Keys);
            List<TimingSample> list3 = new List<TimingSample>();
            for (int i = 0; i < differences.GetLength(1); i++)
            {
                long id = list2[i];
                for (int j = 0; j < differences.GetLength(0); j++)
                {
                    long id2 = list[j];
                    ThreadDataDifference threadDataDifference = differences[j, i];
                    if (threadDataDifference != null)
                    {
                        list3.Add(new TimingSample(threadDataDifference.EvaluatedWeight, id2, id));
                    }
                }
            }
            list3.Sort((TimingSample left, TimingSample right) => Math.Sign(left.Duration - right.Duration));
            Dictionary<long, long> dictionary2 = new Dictionary<long, long>();
            HashSet<long> hashSet = new HashSet<long>();
            HashSet<long> hashSet2 = new HashSet<long>();
            for (int k = 0; k < list3.Count; k++)
            {
                TimingSample sample = list3[k];
                if (!hashSet.Contains(sample.Samples) && !hashSet2.Contains(sample.Invocations))
                {
                    dictionary2[sample.Samples] = sample.Invocations;
                    bool flag = hashSet.Add(sample.Samples);
                    bool flag2 = hashSet2.Add(sample.Invocations);
                }
            }
            foreach (long num in dictionary2.Keys)
            {
                long num2 = dictionary2[num];
                dictionary[num] = num2;
            }
            return dictionary;
        }

        /// <summary>
        /// Adds how far apart two threads are in start order to each difference. It is applied only
        /// when both runs have the same number of threads. Ranks are 1-based, and a thread not
        /// found in ThreadList gets rank 0. Example: a reference rank of 2 against a compare rank
        /// of 5 gives a StartTime of 3.
        /// </summary>
        private void ApplyStartOrderDistance(Dictionary<long, ThreadData> compareThreads, Dictionary<long, ThreadData> referenceThreads, ThreadDataDifference[,] differences)
        {
            int count = this.referenceContext.ThreadList.Count;
            int count2 = this.compareContext.ThreadList.Count;
            List<long> list = new List<long>(referenceThreads.Keys);
            List<long> list2 = new List<long>(compareThreads.Keys);
            // Ranks come from RelativeStartTime, not from the order of the matrix keys.
            List<ThreadInfo> list3 = this.referenceContext.ThreadList.OrderBy((ThreadInfo thread) => thread.RelativeStartTime).ToList();
            List<ThreadInfo> list4 = this.compareContext.ThreadList.OrderBy((ThreadInfo thread) => thread.RelativeStartTime).ToList();
            if (count == count2)
            {
                for (int i = 0; i < differences.GetLength(0); i++)
                {
                    long num = list[i];
                    int num2 = 0;
                    for (int j = 0; j < count; j++)
                    {
                        long threadId = list3[j].ThreadId;
                        if (num == threadId)
                        {
                            num2 = j + 1;
                            break;
                        }
                    }
                    for (int k = 0; k < differences.GetLength(1); k++)
                    {
                        long num3 = list2[k];
                        int num4 = 0;
                        for (int l = 0; l < count2; l++)
                        {
                            long threadId2 = list4[l].ThreadId;
                            if (num3 == threadId2)
                            {
                                num4 = l + 1;
                                break;
                            }
                        }
                        ThreadDataDifference threadDataDifference = differences[i, k];
                        if (threadDataDifference != null)
                        {
                            threadDataDifference.StartTime = Math.Abs(num2 - num4);
                        }
                    }
                }
            }
        }

        private void CollectThreadData(Dictionary<long, ThreadData> compareThreads, Dictionary<long, ThreadData> referenceThreads)
        {
            CallTreeNode4 rootCall = this.referenceRoot;
            CollectThreadDataRecursive(this.compareRoot, compareThreads);
            CollectThreadDataRecursive(rootCall, referenceThreads);
        }

        /// <summary>
        /// Builds per-thread statistics from the call tree. A node without a locator is only a
        /// container and is descended into. A node with a locator is counted for its thread, and
        /// its own children are not visited. Nodes with thread id 0 are ignored.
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
                    string item = child.LocatorInfo.FunctionInfo.FullQualifiedMethodName;
                    long threadId = child.ThreadId;
                    if (threadId != 0L)
                    {
                        long num = 1L;
                        ThreadData threadData;
                        if (threads.TryGetValue(threadId, out threadData))
                        {
                            // Methods keeps distinct names, while NumberOfMethods grows on every
                            // node, so repeated methods are counted again. Both counters start at
                            // 1 for a new thread.
                            threadData.Methods.Add(item);
                            threadData.NumberOfCalls += num;
                            threadData.NumberOfMethods += 1L;
                            // The value is written back into the dictionary after it is updated.
                            threads[threadId] = threadData;
                        }
                        else
                        {
                            threadData = new ThreadData
                            {
                                NumberOfCalls = num,
                                NumberOfMethods = num
                            };
                            bool flag = threadData.Methods.Add(item);
                            threads[threadId] = threadData;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each compare locator to a reference locator with the same fully qualified method
        /// name. It prefers a locator at the same IL offset and otherwise takes the first one
        /// collected for that method. A method that is absent from the reference run maps to
        /// itself.
        /// </summary>
        private Dictionary<LocatorInfo, LocatorInfo> BuildLocatorMap()
        {
            Dictionary<LocatorInfo, LocatorInfo> dictionary = new Dictionary<LocatorInfo, LocatorInfo>();
            HashSet<LocatorInfo> referenceLocators = new HashSet<LocatorInfo>();
            this.CollectLocators(this.referenceRoot, ref referenceLocators);
            HashSet<LocatorInfo> compareLocators = new HashSet<LocatorInfo>();
            this.CollectLocators(this.compareRoot, ref compareLocators);
            Dictionary<string, List<LocatorInfo>> dictionary2 = new Dictionary<string, List<LocatorInfo>>();
            foreach (LocatorInfo locatorInfo in referenceLocators.ToList<LocatorInfo>())
            {
                FunctionInfo functionInfo = locatorInfo.FunctionInfo;
                // Reference locators without function info cannot be keyed by name, so they are
                // never offered as matches.
                string key = (functionInfo != null) ? functionInfo.FullQualifiedMethodName : null;
                if (key == null)
                {
                    continue;
                }
                List<LocatorInfo> list;
                if (!dictionary2.TryGetValue(key, out list))
                {
                    list = new List<LocatorInfo>();
                    dictionary2[key] = list;
                }
                list.Add(locatorInfo);
            }
            using (List<LocatorInfo>.Enumerator enumerator = compareLocators.ToList<LocatorInfo>().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    LocatorInfo locator = enumerator.Current;
                    // Compare locators without function info get no entry, so MapLocator returns
                    // them unchanged.
                    if (locator.FunctionInfo != null)
                    {
                        List<LocatorInfo> list2;
                        if (!dictionary2.TryGetValue(locator.FunctionInfo.FullQualifiedMethodName, out list2))
                        {
                            dictionary[locator] = locator;
                        }
                        else
                        {
                            LocatorInfo locatorInfo2 = list2.FirstOrDefault((LocatorInfo candidate) => candidate.ILOffset == locator.ILOffset);
                            if (locatorInfo2 == null)
                            {
                                // The fallback depends on collection order, which comes from a
                                // HashSet and so is not a defined order.
                                locatorInfo2 = list2.FirstOrDefault<LocatorInfo>();
                            }
                            dictionary[locator] = locatorInfo2;
                        }
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Unlike CollectThreadDataRecursive, this walks the whole tree, including the children of
        /// nodes that have a locator. The set removes locators that appear more than once.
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
                    bool flag = locators.Add(child.LocatorInfo);
                }
                this.CollectLocators(child, ref locators);
            }
        }
    }
}
