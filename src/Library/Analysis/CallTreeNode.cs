/*
 * Represents one node of a profiling call tree: it carries counters for total clock time, own
 * clock time, calls and recursive calls, plus a thread id, and it keeps its children in a
 * dictionary whose keys depend on how each child was inserted. Children enter through the Parent
 * setter or AddChild, which key by locator info and sum duplicates, and through MergeNode, which
 * keys by thread plus locator or thread plus function. Clone can copy a subtree while a name
 * filter flattens away functions that do not match. SetReferenceTree pairs the tree with a second
 * tree so the delta properties can compare each node with its counterpart. A single static dirty
 * flag, shared by every node, decides whether the cached child lists are reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    internal class CallTreeNode : ITreeNode, ILocatorSource, ILocatorNode
    {
        /// <summary>
        /// Shared by every instance; while it is true, each ChildNodes access rebuilds that node's
        /// cached list.
        /// </summary>
        private static bool isDirty;

        /// <summary>
        /// The setter is public but the getter is private, so only this class reads the flag.
        /// </summary>
        public static bool IsDirty
        {
            private get { return isDirty; }
            set { isDirty = value; }
        }
        /// <summary>
        /// Filled by ChildNodes from the dictionary values and reused only while the dictionary is
        /// non-empty, the cache is non-empty and IsDirty is false.
        /// </summary>
        private List<CallTreeNode> childNodesCache;
        private ITreeNode parent;
        private IStackInfo stackInfo;
        /// <summary>
        /// Counterpart node from a second tree, set by SetReferenceTree and MapReferenceNode; every
        /// Delta and DeltaPercent property compares against it.
        /// </summary>
        private CallTreeNode referenceNode;
        public CallTreeNode ReferenceNode { get { return referenceNode; } set { referenceNode = value; } }
        public long Flags;
        private long threadId;
        public long ThreadId { get { return threadId; } set { threadId = value; } }
        private long clockTimeTotal;
        public long ClockTimeTotal { get { return clockTimeTotal; } set { clockTimeTotal = value; } }
        /// <summary>
        /// Without a reference this returns the raw total. With a reference, a negative own value
        /// is clamped to zero before subtracting: for example, 150 against 100 gives 50, and -5
        /// against 100 gives -100.
        /// </summary>
        public long ClockTimeTotalDelta {
            get
            {
                long nonNegative = ClockTimeTotal >= 0 ? ClockTimeTotal : 0;
                return ReferenceNode == null ? ClockTimeTotal : nonNegative - ReferenceNode.ClockTimeTotal;
            }
        }
        /// <summary>
        /// NaN when there is no reference. Delta 50 over reference 100 gives 50.0. Because the
        /// division is done in double, a zero reference value gives infinity or NaN instead of
        /// throwing.
        /// </summary>
        public double ClockTimeTotalDeltaPercent
        {
            get
            {
                return ReferenceNode == null ? Double.NaN : 100.0 * ClockTimeTotalDelta / ReferenceNode.ClockTimeTotal;
            }
        }
        private long clockTimeOwn;
        public long ClockTimeOwn { get { return clockTimeOwn; } set { clockTimeOwn = value; } }
        /// <summary>
        /// Follows the same clamping rule as ClockTimeTotalDelta, applied to own time.
        /// </summary>
        public long ClockTimeOwnDelta
        {
            get
            {
                long nonNegative = ClockTimeOwn >= 0 ? ClockTimeOwn : 0;
                return ReferenceNode == null ? ClockTimeOwn : nonNegative - ReferenceNode.ClockTimeOwn;
            }
        }
        public double ClockTimeOwnDeltaPercent
        {
            get
            {
                return ReferenceNode == null ? Double.NaN : 100.0 * ClockTimeOwnDelta / ReferenceNode.ClockTimeOwn;
            }
        }
        private long numberOfCalls;
        public long NumberOfCalls { get { return numberOfCalls; } set { numberOfCalls = value; } }
        /// <summary>
        /// Follows the same clamping rule, applied to the call count.
        /// </summary>
        public long NumberOfCallsDelta
        {
            get
            {
                long nonNegative = NumberOfCalls >= 0 ? NumberOfCalls : 0;
                return ReferenceNode == null ? NumberOfCalls : nonNegative - ReferenceNode.NumberOfCalls;
            }
        }
        public double NumberOfCallsDeltaPercent
        {
            get { return ReferenceNode == null ? Double.NaN : 100.0 * NumberOfCallsDelta / ReferenceNode.NumberOfCalls; }
        }
        private long recursiveCalls;
        public long RecursiveCalls { get { return recursiveCalls; } set { recursiveCalls = value; } }
        /// <summary>
        /// Uses integer division, so 1000 over 3 calls gives 333. Callers need NumberOfCalls to be
        /// nonzero, because long division by zero throws.
        /// </summary>
        public long AverageClockTime
        {
            get { return ClockTimeTotal / NumberOfCalls; }
        }
        private LocatorInfo locatorInfo;

        public LocatorInfo LocatorInfo
        {
            get { return locatorInfo; }
            set { locatorInfo = value; }
        }

        /// <summary>
        /// Assigning the current parent again does nothing. A non-null parent registers this node
        /// through its AddChild. Setting null only clears the field; the node stays in the previous
        /// parent's dictionary.
        /// </summary>
        public ITreeNode Parent { get { return parent; }
            set {
                if(Parent == value)
                    return;
                parent = value;
                if (value == null)
                    return;
                Parent.AddChild(this);
            }
        }
        /// <summary>
        /// Built lazily and then cached for good. GetPathFromAncestor returns the chain with the
        /// outermost element first, and the loop walks it backwards while skipping index 0, so
        /// IPStack[0] is this node's own locator. For root (no locator) → A → B, the path is [root,
        /// A, B] and B's stack is [B, A]. If no ancestor without a locator is found, the stack
        /// stays empty.
        /// </summary>
        public IStackInfo StackInfo
        {
            get
            {
                if (stackInfo == null)
                {
                    stackInfo = new SiteInfo();
                    ArrayList path = GetPathFromAncestor(null);
                    if (path != null)
                    {
                        for (int index = path.Count - 1; index >= 1; index--)
                        {
                            CallTreeNode node = path[index] as CallTreeNode;
                            if (node != null)
                                stackInfo.IPStack.Add(node.LocatorInfo);
                        }
                    }
                }
                return stackInfo;
            }
        }
        /// <summary>
        /// Keys can be LocatorInfo, a wrapped node's StackInfo, ThreadLocatorInfo or
        /// ThreadFunctionInfo, depending on whether InsertChild or MergeNode stored the child.
        /// </summary>
        public Dictionary<object, ITreeNode> LocatorInfo2ChildNodes { get; set; }
        /// <summary>
        /// Reports false even when the dictionary holds children.
        /// </summary>
        public bool HasChildren { get { return false; } }
        public long FunctionId
        {
            // Returns 0 when either the locator or its function info is missing.
            get { return LocatorInfo?.FunctionInfo?.FunctionId ?? 0; }
        }
        public CallTreeNode()
            : base()
        {
            LocatorInfo2ChildNodes = new Dictionary<object, ITreeNode>();
        }

        /// <summary>
        /// Returns a fresh snapshot on each call, so changing the returned list does not change the
        /// tree.
        /// </summary>
        List<ITreeNode> ITreeNode.Children2
        {
            get { return LocatorInfo2ChildNodes == null ? new List<ITreeNode>() : new List<ITreeNode>(LocatorInfo2ChildNodes.Values.ToList()); }
        }

        /// <summary>
        /// Starts with this node and ends at the topmost ancestor.
        /// </summary>
        public List<ITreeNode> PathToRoot
        {
            get
            {
                List<ITreeNode> path = new List<ITreeNode>();
                for (ITreeNode node = this; node != null; node = node.Parent)
                    path.Add(node);
                return path;
            }
        }

        /// <summary>
        /// Compares function info with ancestors only, never with this node itself. Ancestors
        /// without locator info are skipped, not treated as a stop.
        /// </summary>
        public bool IsRecursive
        {
            get
            {
                CallTreeNode ancestor = this;
                ancestor = ancestor.Parent as CallTreeNode;
                while (ancestor != null)
                {
                    if (ancestor.LocatorInfo != null)
                    {
                        if (ancestor.LocatorInfo.FunctionInfo.Equals(LocatorInfo.FunctionInfo))
                            return true;
                    }
                    ancestor = ancestor.Parent as CallTreeNode;
                }
                return false;
            }
        }

        /// <summary>
        /// Search for the pattern in the given node or all its children
        /// </summary>
        public bool MatchesFunction(string pattern, bool recursive, string filter)
        {
            FunctionInfo functionInfo = null;
            var siteInfo = StackInfo;
            if (siteInfo != null)
            {
                // IPStack[0] is this node's own locator (see StackInfo), so the match tests this
                // node's function name in lower case.
                if (siteInfo.IPStack.Count > 0)
                {
                    functionInfo = siteInfo.IPStack[0]?.FunctionInfo;
                    if (Utility.IsMatch(pattern, functionInfo.MethodNameWithoutArgs?.ToLower()))
                        return true;
                }
            }
            // Descends into children only when asked to. A child is skipped only when both this
            // node's function and the child's function are known and both fail the filter.
            if (!recursive)
                return false;
            foreach (var child in ChildNodes)
            {
                FunctionInfo childFunctionInfo = null;
                if (child.StackInfo != null)
                {
                    if (child.StackInfo.IPStack.Count > 0)
                        childFunctionInfo = child.StackInfo.IPStack[0]?.FunctionInfo;
                }
                if (DoesNotMatch(filter, functionInfo) &&
                    DoesNotMatch(filter, childFunctionInfo))
                {
                    continue;
                }
                if (child.MatchesFunction(pattern, recursive, filter))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false for a null function, so nodes without function info are never filtered
        /// out.
        /// </summary>
        private bool DoesNotMatch(string pattern, FunctionInfo functionInfo)
        {
            return functionInfo != null && !Utility.IsMatch(pattern, functionInfo.MethodNameWithoutArgs?.ToLower());
        }

        /// <summary>
        /// A child that is not a CallTreeNode shows up as null in the list. When the dictionary is
        /// empty the list is rebuilt empty on every access.
        /// </summary>
        public List<CallTreeNode> ChildNodes
        {
            get
            {
                if (LocatorInfo2ChildNodes != null)
                {
                    if (LocatorInfo2ChildNodes.Count > 0)
                    {
                        if (childNodesCache != null && childNodesCache.Count > 0 && !IsDirty)
                            return childNodesCache;
                    }
                }
                childNodesCache = new List<CallTreeNode>();
                if (LocatorInfo2ChildNodes == null)
                    return childNodesCache;
                foreach (ITreeNode child in LocatorInfo2ChildNodes.Values)
                {
                    childNodesCache.Add(child as CallTreeNode);
                }
                return childNodesCache;
            }
        }
        IList<ILocatorNode> ILocatorNode.Children2
        {
            get
            {
                var children = ChildNodes;
                // OfType drops any null entries that ChildNodes produced.
                return children?.OfType<ILocatorNode>().ToList();
            }
        }
        LocatorInfo ILocatorNode.LocatorInfo { get { return LocatorInfo; } }
        long ILocatorNode.ThreadId { get { return ThreadId; } }

        /// <summary>
        /// Copies the counters, thread id, locator, StackInfo (which forces the source's lazy
        /// build) and ReferenceNode, but not the parent. A deep clone goes through
        /// CollectFilteredChildren; a shallow one places the existing child objects themselves, not
        /// copies, into the clone.
        /// </summary>
        public CallTreeNode Clone(bool deep, bool keepStructure = false, string filter = null, bool byLocator = false)
        {
            CallTreeNode clone = new CallTreeNode(){ ClockTimeTotal = ClockTimeTotal, ClockTimeOwn = ClockTimeOwn,
                NumberOfCalls = NumberOfCalls, RecursiveCalls = RecursiveCalls, ThreadId = ThreadId, LocatorInfo = LocatorInfo, stackInfo = StackInfo, ReferenceNode = ReferenceNode };
            if (deep)
            {
                CollectFilteredChildren(keepStructure, filter, clone, byLocator);
            }
            else
            {
                // MergeNode stores each original child under a thread-plus-key wrapper. When two
                // children map to the same key, the second one's children are merged into the
                // first child object, which this node also holds, and no totals are added.
                foreach (CallTreeNode childNode in LocatorInfo2ChildNodes.Values.ToList().OfType<CallTreeNode>().ToList())
                {
                    CallTreeNode child = childNode;
                    clone.MergeNode(child, true, false, false, byLocator);
                }
            }
            return clone;
        }

        /// <summary>
        /// Copies the matching descendants into target. When a filter is set, a node is excluded if
        /// its function is known and its lowered name does not match.
        /// </summary>
        private void CollectFilteredChildren(bool keepStructure, string filter, CallTreeNode target, bool byLocator)
        {
            FunctionInfo functionInfo = LocatorInfo?.FunctionInfo;
            bool selfExcluded = false;
            bool filterActive = false;
            if (!String.IsNullOrEmpty(filter))
            {
                filter = filter.ToLower();
                filterActive = true;
                selfExcluded = functionInfo != null && !Utility.IsMatch(filter, functionInfo?.MethodNameWithoutArgs?.ToLower());
            }
            foreach (KeyValuePair<object, ITreeNode> entry in LocatorInfo2ChildNodes)
            {
                bool childExcluded = false;
                CallTreeNode child = entry.Value as CallTreeNode;
                functionInfo = child?.LocatorInfo?.FunctionInfo;
                if (filterActive)
                {
                    childExcluded = functionInfo != null && !Utility.IsMatch(filter, functionInfo?.MethodNameWithoutArgs?.ToLower());
                }
                if (functionInfo != null)
                {
                    // A child with known function info is deep-cloned, filtered recursively, and
                    // merged with totals, unless both it and this node are excluded.
                    if (!childExcluded || !selfExcluded)
                    {
                        CallTreeNode childClone = child.Clone(true, keepStructure, filter, byLocator);
                        target.MergeNode(childClone, true, false, true, byLocator);
                        continue;
                    }
                }
                // Otherwise, an excluded child's own time is folded into target and its children
                // are examined in its place, which flattens it away. For filter "foo", an excluded
                // Baz with own time 10 and child Foo adds 10 to target and places a filtered clone
                // of Foo directly under target.
                if (childExcluded && filterActive)
                {
                    target.ClockTimeOwn += child.ClockTimeOwn;
                }
                child.CollectFilteredChildren(keepStructure, filter, target, byLocator);
            }
        }
        public override string ToString()
        {
            if (LocatorInfo != null)
            {
                return String.Format("Thread {0} - {1} | # Ch:{2}>", ThreadId, LocatorInfo.ToString(), ChildNodes?.Count ?? 0);
            }
            return String.Format("Thread {0}  | # Ch:{1}>", ThreadId, ChildNodes?.Count ?? 0);
        }

        public void AddChild(ITreeNode child)
        {
            InsertChild(child);
        }
        /// <summary>
        /// The key is the child's locator. For a ProfileNodeWrapper whose original node has locator
        /// info, the key is that node's StackInfo instead, so wrappers are grouped by call path. A
        /// null key is ignored.
        /// </summary>
        private void InsertChild(ITreeNode child)
        {
            ProfileNodeWrapper wrapper = child as ProfileNodeWrapper;
            object key = child.LocatorInfo;
            if (wrapper?.OriginalNode != null)
            {
                if (wrapper?.OriginalNode.LocatorInfo != null) key = wrapper.OriginalNode.StackInfo;
            }

            if (key == null) return;
            if (!LocatorInfo2ChildNodes.ContainsKey(key))
                LocatorInfo2ChildNodes[key] = child;
            else
            {
                // A duplicate ThreadProfileNode is dropped. Any other duplicate has its counters
                // added into the stored CallTreeNode and is not stored itself; a stored child of
                // another type makes this a no-op.
                if (!(child is ThreadProfileNode))
                {
                    CallTreeNode existing = LocatorInfo2ChildNodes[key] as CallTreeNode;
                    if (existing == null)
                        return;
                    existing.AddTotals(child as
                        CallTreeNode);
                }
            }
        }

        /// <summary>
        /// byLocator chooses a thread-plus-locator key, otherwise a thread-plus-function key, so
        /// with false, calls to one function from different sites on one thread combine.
        /// </summary>
        public void MergeNode(CallTreeNode node, bool mergeChildren = false, bool addTotalTwice = false, bool addTotals = true, bool byLocator = true)
        {
            ITreeNode existingNode = null;
            object key = node.LocatorInfo;
            if (!byLocator)
            {
                key = node.LocatorInfo?.FunctionInfo;
                key = new ThreadFunctionInfo(node.ThreadId, key as FunctionInfo);
            }
            else
            {
                key = new ThreadLocatorInfo(node.ThreadId, key);
            }

            if (key == null) return;
            // A new key stores the given node object itself, and its children are left untouched.
            if (!LocatorInfo2ChildNodes.TryGetValue(key, out existingNode))
            {
                LocatorInfo2ChildNodes[key] = node;
                existingNode = node;
                return;
            }
            else
            {
                CallTreeNode existing = existingNode as CallTreeNode;
                // On a collision, the node's children are merged recursively into the stored node
                // first, then the totals are added unless addTotals is false. addTotalTwice counts
                // ClockTimeTotal twice.
                if (mergeChildren)
                {
                    foreach (CallTreeNode child in node.ChildNodes)
                    {
                        existing.MergeNode(child, mergeChildren, addTotalTwice, addTotals, byLocator);
                    }
                }
                if(!addTotals) return;
                bool skipDoubleTotal = false;
                
                existing.AddTotals(node, addTotalTwice && !skipDoubleTotal);
            }
        }
        /// <summary>
        /// Expects a ProfileNodeWrapper. It groups wrappers under one child per function, matching
        /// on FunctionInfo.EqualsTo across children keyed by LocatorInfo, so fragments from
        /// different threads combine.
        /// </summary>
        public void AddValue(object value)
        {
            var wrapper = value as ProfileNodeWrapper;
            var found = false;
            CallTreeNode target = null;
            foreach (KeyValuePair<object, ITreeNode> entry in LocatorInfo2ChildNodes)
            {
                var key = entry.Key as LocatorInfo;
                // Trying to match fragmented nodes belonging to the same function from multi-threaded application
                if (wrapper.LocatorInfo != null && key != null)
                {
                    if (key.FunctionInfo.EqualsTo(wrapper.LocatorInfo.FunctionInfo))
                    {
                        found = true;
                        // The first match is taken; it becomes null if the stored child is not a
                        // HotPathNode.
                        target = entry.Value as
                            HotPathNode;
                        break;
                    }
                }
            }

            // No match: a new HotPathNode takes the wrapper's locator and thread, is inserted here
            // by locator, and gets the wrapper as its first child.
            if (!found)
            {
                target = new HotPathNode
                {
                    LocatorInfo = wrapper.LocatorInfo,
                    ThreadId = wrapper.ThreadId
                };
                AddChild(target);
                target.AddChild(wrapper);
            }
            else
            {
                if (target != null)
                {
                    // A function seen on several threads ends up with thread id 0.
                    if (wrapper.ThreadId != target.ThreadId)
                        target.ThreadId = 0;
                }
                // The copy carries the wrapper's counters and the original node. InsertChild keys
                // it by the original node's StackInfo, so repeated call paths add up and distinct
                // ones stay separate.
                var copy = new ProfileNodeWrapper(new CallTreeNode
                {
                    LocatorInfo = new LocatorInfo(0,"0")
                    {
                        FunctionInfo = wrapper.LocatorInfo.FunctionInfo
                    },
                    ClockTimeOwn = wrapper.ClockTimeOwn,
                    ClockTimeTotal = wrapper.ClockTimeTotal,
                    NumberOfCalls = wrapper.NumberOfCalls,
                    RecursiveCalls = wrapper.RecursiveCalls,
                    ThreadId = wrapper.ThreadId
                });
                copy.OriginalNode =
                    wrapper.OriginalNode;
                var childWrapper = copy;
                target?.AddChild(childWrapper);
            }

            if (target == null) return;
            // Own time and calls come from the wrapped original node, while total time and
            // recursive calls come from the wrapper.
            target.ClockTimeOwn += wrapper.OriginalNode.ClockTimeOwn;
            target.ClockTimeTotal += wrapper.ClockTimeTotal;
            target.NumberOfCalls += wrapper.OriginalNode.NumberOfCalls;
            target.RecursiveCalls += wrapper.RecursiveCalls;
            // Reference counters receive own time and calls from both the original node's
            // reference and the wrapper's reference, when each one is present.
            if (target.ReferenceNode != null)
            {
                if (wrapper.OriginalNode.ReferenceNode != null)
                {
                    target.ReferenceNode.ClockTimeOwn += wrapper.OriginalNode.ReferenceNode.ClockTimeOwn;
                    target.ReferenceNode.NumberOfCalls += wrapper.OriginalNode.ReferenceNode.NumberOfCalls;
                }
                if (wrapper.ReferenceNode != null)
                {
                    target.ReferenceNode.ClockTimeOwn += wrapper.ReferenceNode.ClockTimeOwn;
                    target.ReferenceNode.NumberOfCalls += wrapper.ReferenceNode.NumberOfCalls;
                }
            }
        }

        /// <summary>
        /// Clears only the dictionary. ChildNodes then rebuilds an empty list, because the cache is
        /// reused only while the dictionary is non-empty.
        /// </summary>
        internal void ClearChildNodes()
        {
            LocatorInfo2ChildNodes.Clear();
        }

        public void AccumulateLeaves(ref SampledPathNode accumulator)
        {
            CollectLeaves(this, true, ref accumulator);
        }
        /// <summary>
        /// Only ThreadProfileNode nodes are descended into. The first non-thread node on each
        /// branch, including the start node if it is one, is added whole to the accumulator without
        /// visiting its children.
        /// </summary>
        private static void CollectLeaves(CallTreeNode node, bool recursive, ref SampledPathNode accumulator)
        {
            if (node is ThreadProfileNode)
            {
                if (recursive)
                {
                    if (node.ChildNodes == null)
                        return;

                    foreach (CallTreeNode child in
                        node.ChildNodes)
                    {
                        CollectLeaves(child, true, ref accumulator);
                    }
                }
                return;
            }
            accumulator.AddTotals(node);
        }

        internal void AddTotals(CallTreeNode node, bool addTotalTwice = false)
        {
            ClockTimeTotal += node.ClockTimeTotal;
            ClockTimeOwn += node.ClockTimeOwn;
            NumberOfCalls += node.NumberOfCalls;
            RecursiveCalls += node.RecursiveCalls;
            // Once two different thread ids have been summed, the value becomes 0 and stays 0:
            // thread 7 plus thread 9 gives 0.
            if (ThreadId != 0)
            {
                if (node.ThreadId != ThreadId)
                    ThreadId = 0;
            }
            // For example, a total of 10 plus a node total of 5, added twice, gives 20.
            if (addTotalTwice)
                ClockTimeTotal += node.ClockTimeTotal;
            // Reference nodes are summed recursively only when both sides have one.
            if (ReferenceNode != null)
            {
                if (node.ReferenceNode != null)
                {
                    ReferenceNode.AddTotals(node.ReferenceNode, addTotalTwice);
                }
            }
        }
        /// <summary>
        /// Climbs from this node and prepends each ancestor. It stops and returns when it reaches
        /// the given ancestor or includes the first ancestor without locator info. It returns null
        /// if the chain runs out before either happens.
        /// </summary>
        private ArrayList GetPathFromAncestor(object ancestor)
        {
            var list = new ArrayList();
            list.Add(this);
            ArrayList path = list;
            for (var node = Parent; node != null; node = node.Parent)
            {
                if (node == ancestor)
                    return path;
                path.Insert(0, node);

                if (node.LocatorInfo == null)
                    return path;
            }
            return null;
        }

        /// <summary>
        /// Resets first, so placeholders and references from an earlier comparison do not survive.
        /// This node's own reference is a deep, unfiltered clone of the reference root with
        /// children combined by thread and function.
        /// </summary>
        internal void SetReferenceTree(CallTreeNode reference, CandidateNodeMapper mapper, bool mapThreads)
        {
            if (reference.ChildNodes == null)
                return;
            ResetReferenceTree();

            CallTreeNode refNode = reference.Clone(true, false, null, false);
            ReferenceNode = refNode;
            foreach (CallTreeNode referenceChild in reference.ChildNodes)
            {
                MapReferenceNode(referenceChild, mapper, mapThreads);
            }
        }

        /// <summary>
        /// Clears references in every child that has calls, then removes every direct child with
        /// zero calls. That includes placeholders created by MapReferenceNode, whose counters were
        /// zeroed. ToList keeps the removal from changing the sequence being enumerated.
        /// </summary>
        private void ResetReferenceTree()
        {
            ReferenceNode = null;
            if (ChildNodes == null)
                return;
            foreach (CallTreeNode node in ChildNodes.Where(e => e.NumberOfCalls > 0))
            {
                node.ResetReferenceTree();
            }
            ChildNodes.Where(e => e.NumberOfCalls == 0).ToList().ForEach(RemoveChildNode);
        }

        /// <summary>
        /// Thread ids are translated only when mapThreads is set, and locators are always passed
        /// through mapper. Matching uses Object.Equals on the mapped locator.
        /// </summary>
        private void MapReferenceNode(CallTreeNode referenceChild, CandidateNodeMapper mapper, bool mapThreads)
        {
            long mappedThreadId = 0;
            if (mapThreads)
            {
                mappedThreadId = mapper.MapThreadId(referenceChild.ThreadId);
            }
            LocatorInfo mappedLocator =
                mapper.MapLocator(referenceChild?.LocatorInfo);
            
            var match = mapThreads
                ? ChildNodes?.FirstOrDefault(node =>
                    node.ThreadId == mappedThreadId &&
                    Object.Equals(node.LocatorInfo, mappedLocator))
                : ChildNodes?.FirstOrDefault(node =>
                    Object.Equals(node.LocatorInfo, mappedLocator));
            // An unmatched reference node gets a zero-count placeholder here, so it stays visible
            // in the comparison. The placeholder shares the reference node's children, which are
            // not mapped further.
            if (match == null)
            {
                CallTreeNode placeholder = referenceChild.Clone(false);
                placeholder.ReferenceNode = referenceChild;
                placeholder.ResetCounters();
                // Added to the cached list and, through MergeNode, to the dictionary under a
                // thread-plus-locator key, without adding totals.
                ChildNodes.Add(placeholder);
                MergeNode(placeholder, false, false, false, true);
                return;
            }
            else
            {
                // A matched node takes the reference node as its counterpart, and the mapping
                // continues one level down.
                CallTreeNode existing = match;
                existing.ReferenceNode = referenceChild;
                foreach (CallTreeNode grandChild in referenceChild.ChildNodes)
                {
                    
                    existing.MapReferenceNode(grandChild, mapper, mapThreads);
                }
            }
        }

        /// <summary>
        /// Leaves RecursiveCalls and ThreadId unchanged.
        /// </summary>
        private void ResetCounters()
        {
            NumberOfCalls = 0;
            ClockTimeOwn = 0;
            ClockTimeTotal = 0;
        }

        /// <summary>
        /// Removes the node from the cached list and from every key that maps to it, because
        /// InsertChild and MergeNode can store one node under different key forms.
        /// </summary>
        private void RemoveChildNode(CallTreeNode node)
        {
            ChildNodes.Remove(node);
            foreach (object key in LocatorInfo2ChildNodes.Where(e => e.Value == node).Select(e => e.Key).ToList())
                LocatorInfo2ChildNodes.Remove(key);
        }
    }
}
