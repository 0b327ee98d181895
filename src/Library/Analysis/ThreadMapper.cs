/*
 * Pairs the threads and call locators of a compare call tree with those of a reference tree, so
 * that compare-side ids can be translated through MapThreadId and MapLocator. The constructor does
 * all of the work. It walks both roots to gather per-thread ThreadData, scores every reference and
 * compare thread pair, can add a start-order distance, and then greedily keeps the lowest-weighted
 * pairs. If that matching throws, threads are paired by their position in the two ThreadLists
 * instead. Compare threads left without a pair are recorded under an offset key and appended to
 * the reference context's ReferenceThreadList. Locators are matched by method name and IL offset
 * in a separate pass.
 */
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.RuntimeAnalyzer.Performance.Compare;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Analysis
{
    internal class ThreadMapper<TNode> where TNode : ILocatorNode
    {
        private IAnalysisContext referenceContext;
        private IAnalysisContext compareContext;
        private TNode referenceRoot;
        private TNode compareRoot;
        /// <summary>
        /// Keyed by compare-side thread id, with the paired reference thread id as the value. It is
        /// built once in the constructor and only read afterwards, by MapThreadId.
        /// </summary>
        private Dictionary<long, long> threadIdAssignmentDictionary;
        /// <summary>
        /// Keyed by compare-side locator, with the chosen reference locator as the value. The value
        /// is the locator itself when no reference method shares its name.
        /// </summary>
        private Dictionary<LocatorInfo, LocatorInfo> locatorInfoAssignmentDictionary;

        public ThreadMapper(IAnalysisContext referenceContext, IAnalysisContext compareContext, TNode referenceRoot, TNode compareRoot)
        {
            this.referenceContext = referenceContext;
            this.compareContext = compareContext;
            this.referenceRoot = referenceRoot;
            this.compareRoot = compareRoot;
            // The fields are set first because both mapping builders read the roots and contexts
            // through them.
            this.threadIdAssignmentDictionary = createThreadIdAssignment();
            this.locatorInfoAssignmentDictionary = getInstructionPosLocatorMapping();
        }

        /// <summary>
        /// Translates a compare thread id to its paired reference id. Zero passes through as zero,
        /// and an id with no pair is shifted by the fixed offset, so 42 becomes 200000042.
        /// </summary>
        public long MapThreadId(long input)
        {
            if (input == 0)
                return 0;

            if (!threadIdAssignmentDictionary.TryGetValue(input, out long ret))
            {
                //reserve id namespace for unknown assignments
                ret = input + 200000000;
            }

            return ret;
        }

        /// <summary>
        /// Translates a compare locator to its reference counterpart. Null stays null, and an
        /// unmapped locator, such as one whose FunctionInfo was null, comes back unchanged.
        /// </summary>
        public LocatorInfo MapLocator(LocatorInfo input)
        {
            if (input == null)
                return null;

            if (!locatorInfoAssignmentDictionary.TryGetValue(input, out LocatorInfo ret))
            {
                ret = input;
            }

            return ret;
        }

        /// <summary>
        /// Builds the map from compare thread id to reference thread id. Each stage has its own try
        /// block. A failure while scoring or while setting start times leaves diff partly filled
        /// with null cells and does not stop the build. Only a failure in the matching stage
        /// triggers the positional fallback.
        /// </summary>
        private Dictionary<long, long> createThreadIdAssignment()
        {
            Dictionary<long, long> assignment = new Dictionary<long, long>();
            Dictionary<long, ThreadData> ReferenceThreadData = new Dictionary<long, ThreadData>();
            Dictionary<long, ThreadData> CompareThreadData = new Dictionary<long, ThreadData>();
            dictionaryFiller(CompareThreadData, ReferenceThreadData);
            List<long> referenceIds = new List<long>(ReferenceThreadData.Keys);
            List<long> compareIds = new List<long>(CompareThreadData.Keys);

            // Rows follow the reference thread ids and columns follow the compare ids, both in
            // dictionary key order. The id lists copy that order, so their indexes line up with
            // the matrix.
            ThreadDataDifference[,] diff = new ThreadDataDifference[ReferenceThreadData.Keys.Count, CompareThreadData.Keys.Count];
            try
            {
                for (int i = 0; i < diff.GetLength(0); i++)
                {
                    long key = referenceIds[i];
                    ThreadData first = ReferenceThreadData[key];
                    // Each side's ThreadData gets its ThreadName from its own context before the
                    // pair is scored with Diff.
                    first.ThreadName = this.referenceContext.GetFunctionNameById(key);
                    for (int j = 0; j < diff.GetLength(1); j++)
                    {
                        long compareKey = compareIds[j];
                        ThreadData second = CompareThreadData[compareKey];
                        second.ThreadName = this.compareContext.GetFunctionNameById(compareKey);
                        diff[i, j] = first.Diff(second);
                    }
                }
            }
            catch { }
            try
            {
                setStartTime(CompareThreadData, ReferenceThreadData, diff);
            }
            catch { }
            try
            {
                // When there are no more reference threads than compare threads, the matrix is
                // flattened row by row; otherwise it is flattened column by column. Either way, at
                // most the smaller of the two counts of pairs comes back.
                if (diff.GetLength(0) <= diff.GetLength(1))
                    assignment = getMappingOfRelativeConfiguration(CompareThreadData, ReferenceThreadData, diff);
                else
                    assignment = getDifferentMappingOfRelativeConfiguration(CompareThreadData, ReferenceThreadData, diff);
                // The finally block still runs after this return and adds to the same dictionary
                // object, so its extra entries are part of the returned map.
                return assignment;
            }
            catch
            {
                // Reached only if the matching call throws, so assignment is still the empty
                // dictionary from the start. Threads are then paired purely by index, for example
                // compare ThreadList[0] with reference ThreadList[0], up to the length of the
                // shorter list.
                Trace.WriteLine("RTA: cannot assign threads due to normal rule, falling back to default assignment");
                //false matching
                var refThreadCount = referenceContext.ThreadList.Count;
                var compareThreadCount = compareContext.ThreadList.Count;
                var numberOfMatches = Math.Min(refThreadCount, compareThreadCount);
                for (int i = 0; i < numberOfMatches; i++)
                {
                    var refItem = referenceContext.ThreadList[i];
                    var compareItem = compareContext.ThreadList[i];

                    var refThreadId = refItem.ThreadId;
                    var diffThreadId = compareItem.ThreadId;
                    assignment[diffThreadId] = refThreadId;
                }
                return assignment;
            }
            finally
            {
                // Runs on both paths. Every compare thread id that is not yet a key gets an entry
                // under its offset id, and its ThreadInfo is queued for the reference context.
                // Only the shifted id becomes a key, so MapThreadId on the original id still takes
                // the offset branch.
                var numberOfRefThreads = compareContext.ThreadList.Count;
                var removedList = new List<ThreadInfo>();
                for (int referenceThreadIndex = 0; referenceThreadIndex < numberOfRefThreads; referenceThreadIndex++)
                {
                    var threadItem = compareContext.ThreadList[referenceThreadIndex];
                    var threadId = threadItem.ThreadId;

                    if (!(assignment.TryGetValue(threadId, out var _)))
                    {
                        removedList.Add(threadItem);

                        //added to prevent empty thread panels in assignment
                        assignment[threadId + 200000000] = threadId;
                    }
                }

                removedList.ForEach(AddThreadNotInline);
            }
        }

        /// <summary>
        /// Greedy matching. All non-null scored pairs are sorted by ascending EvaluatedWeight and
        /// taken lowest first, and any pair whose reference id or compare id is already used is
        /// skipped. Example: weights r1–c1 0.2, r1–c2 0.1, r2–c1 0.3 and r2–c2 0.5 keep r1–c2 and
        /// then r2–c1, so the result is {c2: r1, c1: r2}.
        /// </summary>
        private static Dictionary<long, long> getMappingOfRelativeConfiguration(Dictionary<long, ThreadData> compareThreadData, Dictionary<long, ThreadData> referenceThreadData, ThreadDataDifference[,] diff)
        {
            Dictionary<long, long> assignment = new Dictionary<long, long>();

            List<Tuple<double, long, long>> flatDifferenceList = new List<Tuple<double, long, long>>();
            var referenceKeys = new List<long>(referenceThreadData.Keys);
            var compareKeys = new List<long>(compareThreadData.Keys);
            for (int i = 0; i < diff.GetLength(0); i++)
            {
                var threadIdReference = referenceKeys[i];
                for (int j = 0; j < diff.GetLength(1); j++)
                {
                    var threadIdCompare = compareKeys[j];
                    var threadDataDiff = diff[i, j];
                    // Null cells, left when scoring stopped early, never become candidates.
                    if (threadDataDiff != null)
                    {
                        flatDifferenceList.Add(new Tuple<double, long, long>(threadDataDiff.EvaluatedWeight, threadIdReference, threadIdCompare));
                    }
                }
            }

            // Ascending order means a smaller weight is a better match. A NaN weight makes
            // Math.Sign throw, which sends the caller to its positional fallback.
            flatDifferenceList.Sort((first, second) => Math.Sign(first.Item1 - second.Item1));

            var assignedSourceThreads = new HashSet<long>();
            var assignedCompareThreads = new HashSet<long>();
            var dualAssignment = new Dictionary<long, long>();
            for (int i = 0; i < flatDifferenceList.Count; i++)
            {
                var item = flatDifferenceList[i];
                var firstId = item.Item2;
                var secondId = item.Item3;
                if (!assignedSourceThreads.Contains(firstId))
                {
                    if (!assignedCompareThreads.Contains(secondId))
                    {
                        dualAssignment[secondId] = firstId;
                        var sourceAdded = assignedSourceThreads.Add(firstId);
                        var compareAdded = assignedCompareThreads.Add(secondId);
                    }
                }
            }

            // Copies the pairs, so the result is keyed by compare id with the reference id as the
            // value.
            foreach (var diffId in dualAssignment.Keys)
            {
                var refId = dualAssignment[diffId];
                assignment[diffId] = refId;
            }

            return assignment;
        }


        /// <summary>
        /// Same greedy matching, but the matrix is scanned column-first, which changes the tie
        /// order before the sort. The result is keyed by compare id with the reference id as the
        /// value.
        /// </summary>
        private static Dictionary<long, long> getDifferentMappingOfRelativeConfiguration(Dictionary<long, ThreadData> compareThreadData, Dictionary<long, ThreadData> referenceThreadData, ThreadDataDifference[,] diff)
        {
            Dictionary<long, long> assignment = new Dictionary<long, long>();

            var referenceKeys = new List<long>(referenceThreadData.Keys);
            var compareKeys = new List<long>(compareThreadData.Keys);

            var diffList = new List<Tuple<double, long, long>>();

            for (int j = 0; j < diff.GetLength(1); j++)
            {
                var threadIdCompare = compareKeys[j];
                for (int i = 0; i < diff.GetLength(0); i++)
                {
                    var threadIdReference = referenceKeys[i];
                    var threadDataDiff = diff[i, j];
                    if (threadDataDiff != null)
                    {
                        diffList.Add(new Tuple<double, long, long>(threadDataDiff.EvaluatedWeight, threadIdReference, threadIdCompare));
                    }
                }
            }

            // Sorted the same way as the row-first variant, so the lowest weight wins here too.
            diffList.Sort((first, second) => Math.Sign(first.Item1 - second.Item1));
            var dualAssignment = new Dictionary<long, long>();

            var assignedSourceThreads = new HashSet<long>();
            var assignedCompareThreads = new HashSet<long>();
            foreach (var item in diffList)
            {
                var firstId = item.Item2;
                var secondId = item.Item3;
                if (!assignedSourceThreads.Contains(firstId))
                {
                    if (!assignedCompareThreads.Contains(secondId))
                    {
                        // Keyed by reference id here and inverted below. The two used-id checks
                        // keep the pairing one-to-one, so the inversion has no clashing keys.
                        dualAssignment[firstId] = secondId;
                        var sourceAdded = assignedSourceThreads.Add(firstId);
                        var compareAdded = assignedCompareThreads.Add(secondId);
                    }
                }
            }
            foreach (var refId in dualAssignment.Keys)
            {
                var diffId = dualAssignment[refId];
                assignment[diffId] = refId;
            }

            return assignment;
        }

        /// <summary>
        /// Adds a start-order term to each scored pair, but only when both contexts list the same
        /// number of threads. Otherwise StartTime is left untouched.
        /// </summary>
        private void setStartTime(Dictionary<long, ThreadData> compareThreadData, Dictionary<long, ThreadData> referenceThreadData, ThreadDataDifference[,] diff)
        {
            var numberOfRefThreads = referenceContext.ThreadList.Count;
            var numberOfDiffThreads = compareContext.ThreadList.Count;
            var referenceKeys = new List<long>(referenceThreadData.Keys);
            var compareKeys = new List<long>(compareThreadData.Keys);

            // Threads are ranked by RelativeStartTime in each context, and a pair's StartTime
            // becomes the distance between its two 1-based ranks.
            List<ThreadInfo> firstOrderedThreadList = referenceContext.ThreadList.OrderBy(x => x.RelativeStartTime).ToList();
            List<ThreadInfo> secondOrderedThreadList = compareContext.ThreadList.OrderBy(x => x.RelativeStartTime).ToList();

            if (numberOfRefThreads == numberOfDiffThreads)
            {
                //calculate offset to use during rating of start time
                for (int referenceThreadIndex = 0; referenceThreadIndex < diff.GetLength(0); referenceThreadIndex++)
                {
                    var referenceThreadId = referenceKeys[referenceThreadIndex];
                    var referenceIndex = 0;
                    for (int i = 0; i < numberOfRefThreads; i++)
                    {
                        var referenceInfoThreadId = firstOrderedThreadList[i].ThreadId;
                        if (referenceThreadId == referenceInfoThreadId)
                        {
                            // Ranks start at 1 so that 0 can mean the id was not found in
                            // ThreadList.
                            referenceIndex = i + 1;
                            break;
                        }
                    }

                    for (int diffIdx = 0; diffIdx < diff.GetLength(0); diffIdx++)
                    {
                        if (diffIdx >= compareKeys.Count)
                            break;

                        var diffThreadId = compareKeys[diffIdx];
                        var diffThreadIndex = 0;
                        for (int diffThreadIdx = 0; diffThreadIdx < numberOfDiffThreads; diffThreadIdx++)
                        {
                            var diffInfoThreadId = secondOrderedThreadList[diffThreadIdx].ThreadId;
                            if (diffThreadId == diffInfoThreadId)
                            {
                                diffThreadIndex = diffThreadIdx + 1;
                                break;
                            }
                        }

                        // Example: a reference thread ranked 2nd and a compare thread ranked 5th
                        // get StartTime 3. An id missing from its ThreadList ranks 0.
                        var current = diff[referenceThreadIndex, diffIdx];
                        if (current != null)
                            current.StartTime = Math.Abs(referenceIndex - diffThreadIndex);
                    }
                }
            }
        }

        /// <summary>
        /// The compare tree is filled first, then the reference tree, and each goes into its own
        /// dictionary.
        /// </summary>
        private void dictionaryFiller(Dictionary<long, ThreadData> compareThreadData, Dictionary<long, ThreadData> referenceThreadData)
        {
            var localReferenceRoot = this.referenceRoot;
            fillDictionaries(this.compareRoot, compareThreadData);
            fillDictionaries(localReferenceRoot, referenceThreadData);
        }

        /// <summary>
        /// Aggregates per-thread data from the first located nodes under item. A node without
        /// LocatorInfo is only passed through, while a located node is counted and not descended
        /// into. Thread id 0 is ignored. Example: thread 7 with located children A, B, A ends with
        /// NumberOfCalls 3 and NumberOfMethods 3, and its Methods receives A, B, A.
        /// </summary>
        private static void fillDictionaries(TNode item, Dictionary<long, ThreadData> threadDictionary)
        {
            if (item == null)
                return;

            foreach (TNode itemChild in item.Children2)
            {
                if (itemChild.LocatorInfo == null)
                {
                    fillDictionaries(itemChild, threadDictionary);
                    continue;
                }

                var name = itemChild.LocatorInfo.FunctionInfo.FullQualifiedMethodName;

                var thread = itemChild.ThreadId;
                if (thread != 0)
                {
                    // Every counted node adds one to both counters, so NumberOfCalls and
                    // NumberOfMethods stay equal here.
                    long instance = 1;

                    ThreadData data;
                    if (threadDictionary.TryGetValue(thread, out data))
                    {
                        bool added = data.Methods.Add(name);
                        data.NumberOfCalls += instance;
                        data.NumberOfMethods++;
                        threadDictionary[thread] = data;
                    }
                    else
                    {
                        data = new ThreadData() { NumberOfCalls = instance, NumberOfMethods = instance };
                        bool added = data.Methods.Add(name);
                        threadDictionary[thread] = data;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs each compare locator with a reference locator that has the same fully qualified
        /// method name. It prefers one with the same ILOffset and otherwise takes the first of that
        /// name. Locators whose method is absent from the reference map to themselves.
        /// </summary>
        private Dictionary<LocatorInfo, LocatorInfo> getInstructionPosLocatorMapping()
        {
            var resultDictionary = new Dictionary<LocatorInfo, LocatorInfo>();

            var referenceSet = new HashSet<LocatorInfo>();

            // Unlike fillDictionaries, this collects locators from every depth of each tree,
            // deduplicated by LocatorInfo's own equality.
            assignLocatorSetRecursively(referenceRoot, ref referenceSet);

            var compareSet = new HashSet<LocatorInfo>();
            assignLocatorSetRecursively(compareRoot, ref compareSet);

            var referenceFullNameMapping = new Dictionary<string, List<LocatorInfo>>();
            var functionLocatorSetReference = referenceSet.ToList();
            foreach (var referenceItem in functionLocatorSetReference)
            {
                var name = referenceItem.FunctionInfo?.FullQualifiedMethodName;
                // A reference locator with null FunctionInfo gives a null name and is skipped,
                // since Dictionary throws on a null key.
                if (name == null)
                    continue;
                if (!referenceFullNameMapping.TryGetValue(name, out List<LocatorInfo> localReferenceList))
                {
                    localReferenceList = new List<LocatorInfo>();
                    referenceFullNameMapping[name] = localReferenceList;
                }
                localReferenceList.Add(referenceItem);
            }

            var functionLocatorSetCompare = compareSet.ToList();
            foreach (var compareItem in functionLocatorSetCompare)
            {
                // A compare locator without FunctionInfo gets no entry, so MapLocator returns it
                // as is.
                if (compareItem.FunctionInfo == null)
                    continue;
                if (!referenceFullNameMapping.TryGetValue(compareItem.FunctionInfo.FullQualifiedMethodName, out var mappedLocator))
                {
                    resultDictionary[compareItem] = compareItem;
                    continue;
                }
                // Example: take reference locators for a method at offsets 4 and 12. A compare
                // locator at offset 12 maps to the offset-12 one, while one at offset 8 maps to
                // whichever was listed first.
                var candidate = mappedLocator.FirstOrDefault(locator => locator.ILOffset == compareItem.ILOffset);

                //if no position with offset exist
                if (candidate == null)
                    candidate = mappedLocator.FirstOrDefault();

                resultDictionary[compareItem] = candidate;
            }

            return resultDictionary;
        }

        /// <summary>
        /// Depth-first walk that adds every non-null LocatorInfo below item. The locator of item
        /// itself is not included, only those of its descendants.
        /// </summary>
        private void assignLocatorSetRecursively(TNode item, ref HashSet<LocatorInfo> locators)
        {
            if (item == null || item.Children2 == null)
                return;

            foreach (TNode itemChild in item.Children2)
            {
                if (itemChild.LocatorInfo != null)
                {
                    if (!locators.Contains(itemChild.LocatorInfo))
                        locators.Add(itemChild.LocatorInfo);
                }
                assignLocatorSetRecursively(itemChild, ref locators);
            }
        }

        /// <summary>
        /// Compare-side threads with no reference partner are appended to the reference context's
        /// ReferenceThreadList.
        /// </summary>
        private void AddThreadNotInline(ThreadInfo item)
        {
            this.referenceContext.ReferenceThreadList.Add(item);
        }
    }
}
