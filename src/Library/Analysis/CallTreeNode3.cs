/*
 * Builds a caller tree: each node counts hits and inclusive time for one function id, and
 * ParentTriggers maps caller ids to the nodes one stack level further out. AddPath feeds it one
 * call stack at a time, and Accumulate folds in another tree by matching keys. MergeFrom attaches
 * an id-mapped copy of a reference tree so the Delta properties report differences against it.
 * ReceiveFunctionInfos and BuildStack walk the single-caller chain upward to attach function
 * details.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    internal sealed partial class CallTreeNode3 : IFunctionInfoSink, IParentTreeNode
    {
        public int hitCount;
        /// <summary>
        /// Without a reference the raw count is returned. With one, a negative own count is clamped
        /// to zero before subtracting, so 5 against 3 gives 2 and -1 against 3 gives -3.
        /// TotalTimeDelta follows the same rule.
        /// </summary>
        public int HitCountDelta { get { var calcCount = hitCount >= 0 ? hitCount : 0; if (ReferenceNode == null) { return hitCount; } else { return calcCount - ReferenceNode.hitCount; } } }
        public long totalTime;
        public long TotalTimeDelta { get { var calcInclusiveTime = totalTime >= 0 ? totalTime : 0; if (ReferenceNode == null) { return totalTime; } else { return calcInclusiveTime - ReferenceNode.totalTime; } } }

        /// <summary>
        /// ReceiveFunctionInfos stores each node's caller here, keyed by the caller's LocatorInfo.
        /// </summary>
        private Dictionary<object, IParentTreeNode> locatorInfo2ChildNodes;
        public Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes { get { return locatorInfo2ChildNodes; } set { locatorInfo2ChildNodes = value; } }
        public long FunctionId;

        private LocatorInfo locatorInfo;
        public LocatorInfo LocatorInfo { get { return locatorInfo; } set { locatorInfo = value; } }

        /// <summary>
        /// ReferenceNode and LocatorInfo2ChildNodes are not copied. A deep copy recurses through
        /// every caller, so it shares no ParentTriggers dictionaries with this node.
        /// </summary>
        CallTreeNode3 Clone(bool deep)
        {
            long functionId = FunctionId;
            var clone = new CallTreeNode3 { hitCount = hitCount, totalTime = totalTime, FunctionId = functionId };
            clone.LocatorInfo = LocatorInfo;
            if (deep)
            {
                foreach (var parent in ParentTriggers)
                {
                    var parentClone = parent.Value.Clone(deep);
                    clone.ParentTriggers[parent.Key] = parentClone;
                }
            }
            return clone;
        }
        /// <summary>
        /// Stores in this node's ParentTriggers a zero-count copy of source under its mapped id,
        /// pointing back at source. It then repeats this from the copy for each of source's
        /// callers, mirroring the whole chain.
        /// </summary>
        private CallTreeNode3 CloneMapped(CallTreeNode3 source, FunctionIdMapper mapper)
        {
            var clone = source.Clone(false);
            clone.hitCount = 0;
            clone.totalTime = 0;
            clone.FunctionId = mapper.MapId(clone.FunctionId);
            clone.ReferenceNode = source;
            ParentTriggers[clone.FunctionId] = clone;
            foreach (var parent in source.ParentTriggers.Values)
            {
                var mappedParent = clone.CloneMapped(parent, mapper);
            }
            return clone;
        }
        /// <summary>
        /// A caller missing after id mapping gets a fresh zero-count mirror. An existing one only
        /// gains its ReferenceNode, and is descended into only when recursive is set.
        /// </summary>
        private void MapParent(CallTreeNode3 source, FunctionIdMapper mapper, bool recursive)
        {
            var functionId = mapper.MapId(source == null ? 0 : source.FunctionId);
            CallTreeNode3 existing;
            if (!ParentTriggers.TryGetValue(functionId, out existing))
            {
                var mapped = CloneMapped(source, mapper);
                ParentTriggers[functionId] = mapped;
            }
            else
            {
                var target = existing;
                target.ReferenceNode = source;
                if (recursive)
                {
                    foreach (var parent in source.ParentTriggers.Values)
                    {
                        target.MapParent(parent, mapper, recursive);
                    }
                }
            }
        }
        /// <summary>
        /// The reference is deep-copied first, so later changes to it do not shift the deltas.
        /// Without recursive, deeper existing callers get no ReferenceNode, and their Delta
        /// properties return raw counts.
        /// </summary>
        internal void MergeFrom(CallTreeNode3 reference, FunctionIdMapper mapper, bool recursive = false)
        {
            ReferenceNode = reference.Clone(true);
            foreach (var parent in ReferenceNode.ParentTriggers.Values)
            {
                MapParent(parent, mapper, recursive);
            }
        }
        /// <summary>
        /// Adds other's totals here, then folds its parent chains into the parents of this node
        /// with the same keys.
        /// </summary>
        public void Accumulate(CallTreeNode3 other)
        {
            hitCount += other.hitCount;
            totalTime += other.totalTime;
            MergeParents(this, other);
        }
        /// <summary>
        /// Each caller of source is accumulated into target's caller with the same key, created if
        /// absent, which recurses down the whole chain.
        /// </summary>
        private static void MergeParents(CallTreeNode3 target, CallTreeNode3 source)
        {
            foreach (var entry in source.ParentTriggers)
            {
                var parent = entry.Value;
                if (parent != null)
                {
                    target.GetOrAddParent(entry.Key).Accumulate(parent);
                }
                else
                {
                    target.hitCount += source.hitCount;
                    target.totalTime += source.totalTime;
                }
            }
        }
        private Dictionary<long, CallTreeNode3> parentTriggers = new Dictionary<long, CallTreeNode3>();
        public Dictionary<long, CallTreeNode3> ParentTriggers { get { return parentTriggers; } set { parentTriggers = value; } }

        /// <summary>
        /// Lookup and insert share one lock, so callers locking this dictionary cannot create two
        /// nodes for one id; a new node starts with zero counts.
        /// </summary>
        CallTreeNode3 GetOrAddParent(long functionId)
        {
            CallTreeNode3 node = null;
            lock (ParentTriggers)
            {
                if (!ParentTriggers.TryGetValue(functionId, out node))
                {
                    node = new CallTreeNode3 { FunctionId = functionId };
                    ParentTriggers[functionId] = node;
                }
            }
            return node;
        }
        /// <summary>
        /// Adds one hit and the time to this node and to each node along the caller path. A Stack
        /// enumerates newest first, so pushing Main then Run counts this node, then Run, then Main
        /// as Run's caller.
        /// </summary>
        public void AddPath(long time, Stack<long> callers)
        {
            var current = this;
            current.hitCount++;
            current.totalTime += time;
            foreach (var callerId in callers)
            {
                current = current.GetOrAddParent(callerId);
                current.hitCount++;
                current.totalTime += time;
            }
        }

        /// <summary>
        /// Walks up through each first caller, refreshing LocatorInfo when an entry is found,
        /// clearing LocatorInfo2ChildNodes and linking the node below to it. It stops at a node
        /// without callers, or once the node just left has other than one caller, before processing
        /// the caller reached. For A whose sole caller is B, and B called from C and D, A and B are
        /// handled and C is not.
        /// </summary>
        public void ReceiveFunctionInfos(Dictionary<long, FunctionInfo> functionInfos)
        {
            CallTreeNode3 current = this, child = this;
            child = null;
            while (true)
            {
                FunctionInfo functionInfo;
                var success = functionInfos.TryGetValue(current.FunctionId, out functionInfo);
                if (functionInfo != null)
                {
                    var locator = new LocatorInfo(current.FunctionId, "0") { FunctionInfo = functionInfo };
                    current.LocatorInfo = locator;
                }
                if (current.LocatorInfo2ChildNodes == null)
                {
                    current.LocatorInfo2ChildNodes = new Dictionary<object, IParentTreeNode>();
                }
                else
                {
                    current.LocatorInfo2ChildNodes.Clear();
                }
                if (child != null)
                {
                    if (current.LocatorInfo != null)
                    {
                        child.LocatorInfo2ChildNodes[current.LocatorInfo] = current;
                    }
                }
                if (current.ParentTriggers == null) break;
                if (!current.ParentTriggers.Any()) break;
                child = current;
                current = current.ParentTriggers.Values.First();
                if (current == null) break;
                if (child.ParentTriggers == null)
                {
                    break;
                }
                var childParents = child.ParentTriggers;
                if (childParents.Count() != 1)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Adds a FunctionInfo and a LocatorInfo for this node and each following first caller into
        /// parallel lists, innermost first, skipping ids missing from functionInfos. A caller with
        /// several callers of its own ends the walk without being added, so for A called only by B,
        /// and B called from C and D, only A is added.
        /// </summary>
        public Pelreza.RuntimeAnalyzer.IStackInfo BuildStack(Dictionary<long, FunctionInfo> functionInfos)
        {
            var siteInfo = new SiteInfo();
            var current = this;
            while (true)
            {
                FunctionInfo functionInfo;
                var success = functionInfos.TryGetValue(current.FunctionId, out functionInfo);
                if (functionInfo != null)
                {
                    siteInfo.Stack.Add(functionInfo);
                    var locator = new LocatorInfo(current.FunctionId, "0") { FunctionInfo = functionInfo };
                    siteInfo.IPStack.Add(locator);
                }
                if (current.ParentTriggers == null) break;
                if (!current.ParentTriggers.Any()) break;
                current = current.ParentTriggers.Values.First();
                if (current == null) break;
                if (current.ParentTriggers == null)
                {
                    break;
                }
                var parents = current.ParentTriggers;
                if (parents.Count() > 1)
                {
                    break;
                }
            }
            return siteInfo;
        }

        /// <summary>
        /// Set only within this class, by MergeFrom and the mapping helpers, and never copied by
        /// Clone.
        /// </summary>
        private CallTreeNode3 referenceNode;
        public CallTreeNode3 ReferenceNode
        {
            get { return referenceNode; }
            private set { referenceNode = value; }
        }
    }

}
