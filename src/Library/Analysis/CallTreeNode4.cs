/*
 * Models one node of a profiling call tree: CPU and clock times in exclusive, own and total forms,
 * a sample count, a thread id and a LocatorInfo, with children kept in LocatorInfo2ChildNodes so
 * that equal keys fold together. CopyNode and CopyChildren clone a subtree, optionally dropping
 * nodes whose method name fails a pattern and moving their own figures into the nearest kept
 * ancestor; MergeNode, AttachChild and AccumulateFrom add up nodes that share a key.
 * BuildReferenceTree links matching nodes of a second tree through ReferenceNode, which the
 * Difference and DiffPercent properties subtract from. Children caches the dictionary values per
 * node, under the shared static IsDirty flag.
 */
namespace Analysis
{
    using Pelreza.Common;
    using Pelreza.RuntimeAnalyzer;
    using Pelreza.RuntimeAnalyzer.Forms;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    [DebuggerDisplay("{DebuggerDisplay}")]
    internal partial class CallTreeNode4 : IParentTreeNode
    {
        /// <summary>
        /// List form of the values in LocatorInfo2ChildNodes, built by the Children getter and
        /// reused until the dictionary or this list is empty or IsDirty is set; merges and copies
        /// write to the dictionary, not to this list.
        /// </summary>
        private List<CallTreeNode4> childrenCache;
        /// <summary>
        /// Set either through Parent, which also registers this node with the new parent, or
        /// through SetParentNode, which does not.
        /// </summary>
        private IParentTreeNode parent;
        /// <summary>
        /// Either copied in by CopyNode or built from the parent chain on the first read of
        /// StackInfo, and kept from then on.
        /// </summary>
        private IStackInfo stackInfo;
        /// <summary>
        /// Public field with no property; CopyChildren adds a dropped child's Weight into the kept
        /// node, and no other member of this class reads or writes it.
        /// </summary>
        public long Weight;
        private ulong operation;
        private int sampleCount;
        /// <summary>
        /// An Id of 0 makes CopyChildren copy the child whatever its pattern result or
        /// FunctionInfo.
        /// </summary>
        private int id;
        private long threadId;
        /// <summary>
        /// Exclusive figures (cpuTime, clockTime) trade places with the own figures when CopyNode
        /// runs with m set; the total figures are added in AccumulateFrom only when includeTotals
        /// is true.
        /// </summary>
        private long cpuTime;
        private long clockTime;
        private long cpuTotalTime;
        private long clockTotalTime;
        private long ownCpuTime;
        private long ownClockTime;
        /// <summary>
        /// Static, so one flag covers every instance: while it is true, every read of Children
        /// rebuilds its list from the dictionary.
        /// </summary>
        private static bool isDirty;
        /// <summary>
        /// Child nodes keyed by whatever the adding method chooses: a LocatorInfo or a StackInfo in
        /// AttachChild, a ThreadLocatorInfo or ThreadFunctionInfo in MergeNodeCore and
        /// AddReferenceNode. Two children fold into one entry only when the dictionary treats their
        /// keys as equal.
        /// </summary>
        private Dictionary<object, IParentTreeNode> locatorInfo2ChildNodes;
        /// <summary>
        /// CopyNode gives copies this same LocatorInfo instance rather than a new one.
        /// </summary>
        private LocatorInfo locatorInfo;
        /// <summary>
        /// Counterpart node in a compared tree; when set, each Difference property subtracts its
        /// figure from this node's.
        /// </summary>
        private CallTreeNode4 referenceNode;
        private bool isReferenceNode;
        /// <summary>
        /// The dictionary is created here so AttachChild, MergeNodeCore and the Children getter can
        /// use it on a new node without a null check.
        /// </summary>
        public CallTreeNode4()
        {
            this.LocatorInfo2ChildNodes = new Dictionary<object, IParentTreeNode>();
        }

        /// <summary>
        /// Text the debugger shows for a node, named by the DebuggerDisplay attribute on the class.
        /// </summary>
        public string DebuggerDisplay
        {
            get
            {
                if (this.LocatorInfo != null)
                {
                    // Both clock figures are shown divided by this fixed divisor, and integer
                    // division drops any remainder.
                    int tickDivisor = 0x249f00;
                    // The class and function names both use null-conditional access, so a missing
                    // FunctionInfo shows as a lone ".".
                    return string.Format("Thread {0} - {1}, Total: {2}, Own: {3}", new object[] { this.ThreadId, this.LocatorInfo.FunctionInfo?.ClassName + "." + this.LocatorInfo.FunctionInfo?.FunctionName, this.ClockTotalTime / tickDivisor, this.ClockTime / tickDivisor });
                }
                return string.Format("Thread {0} - no li - {1}", this.ThreadId, base.ToString());
            }
        }

        /// <summary>
        /// Virtual factory used by CopyNode, MergeNode and AccumulateFrom, so an override decides
        /// the type of copies and of reference nodes created during merges.
        /// </summary>
        public virtual CallTreeNode4 CreateNode()
        {
            return new CallTreeNode4 { LocatorInfo2ChildNodes = new Dictionary<object, IParentTreeNode>() };
        }

        /// <summary>
        /// Reports whether this node's first stack frame matches pattern, compared in lower case
        /// through Utility.IsMatch, and with recursive set searches the children depth-first,
        /// returning at the first match; p decides which children are entered.
        /// </summary>
        public bool ContainsFunctionMatch(string pattern, bool recursive, string p)
        {
            FunctionInfo functionInfo = null;
            IStackInfo ipinfo = this.StackInfo;
            if (ipinfo != null)
            {
                if (ipinfo.IPStack.Count > 0)
                {
                    // When StackInfo was built by its getter, IPStack[0] is this node's own
                    // LocatorInfo, so the match is against this node's function rather than a
                    // caller's.
                    functionInfo = ipinfo.IPStack[0]?.FunctionInfo;
                    if (Utility.IsMatch(pattern, (functionInfo.MethodNameWithoutArgs != null) ? functionInfo.MethodNameWithoutArgs.ToLower() : null))
                    {
                        return true;
                    }
                }
            }
            // Without recursive the search ends here, even when children exist.
            if (!recursive)
            {
                return false;
            }
            using (List<CallTreeNode4>.Enumerator enumerator = this.Children.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    CallTreeNode4 item = enumerator.Current;
                    FunctionInfo info3 = null;
                    if (item.StackInfo != null)
                    {
                        if (item.StackInfo.IPStack.Count > 0)
                        {
                            // This reads from the child's own stack.
                            info3 = item.StackInfo.IPStack[0]?.FunctionInfo;
                        }
                    }
                    // A child is skipped only when both this node's and the child's first frames
                    // are known and both fail p; if either frame is missing, or either one passes
                    // p, the child is searched.
                    if (((functionInfo == null) || !this.IsNoMatch(p, functionInfo)) || ((info3 == null) || !this.IsNoMatch(p, info3)))
                    {
                        if (item.ContainsFunctionMatch(pattern, recursive, p))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Inverse of a lower-cased Utility.IsMatch on the method name; a null method name is
        /// passed through as null.
        /// </summary>
        private bool IsNoMatch(string pattern, FunctionInfo function)
        {
            string text = pattern;
            string methodNameWithoutArgs = function.MethodNameWithoutArgs;
            string methodName = (methodNameWithoutArgs == null) ? null : methodNameWithoutArgs.ToLower();
            return !Utility.IsMatch(text, methodName);
        }

        /// <summary>
        /// The cached list is returned only while the dictionary and cache both have entries and
        /// IsDirty is false; otherwise a new list is built from the dictionary values. A value that
        /// is not a CallTreeNode4 is added as null by the as cast.
        /// </summary>
        public List<CallTreeNode4> Children
        {
            get
            {
                if (this.LocatorInfo2ChildNodes != null && (this.LocatorInfo2ChildNodes.Count != 0) && ((this.childrenCache != null) && ((this.childrenCache.Count != 0) && !CallTreeNode4.IsDirty)))
                {
                    return this.childrenCache;
                }
                // A new list is allocated, so a caller that kept the previous list keeps its old
                // contents.
                this.childrenCache = new List<CallTreeNode4>();
                if (this.LocatorInfo2ChildNodes == null)
                {
                    return this.childrenCache;
                }
                // The order of Children follows the dictionary's enumeration order, not any time
                // ranking.
                foreach (object childValue in this.LocatorInfo2ChildNodes.Values)
                {
                    CallTreeNode4 item = childValue as CallTreeNode4;
                    this.childrenCache.Add(item);
                }
                return this.childrenCache;
            }
        }

        /// <summary>
        /// Counts this node plus every descendant reached through Children; a root with two leaf
        /// children gives 3. Recursion goes as deep as the tree.
        /// </summary>
        internal long CountNodes()
        {
            long nodeCount = 1L;
            if (this.Children == null)
            {
                return nodeCount;
            }
            using (List<CallTreeNode4>.Enumerator enumerator = this.Children.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    CallTreeNode4 current = enumerator.Current;
                    nodeCount += current.CountNodes();
                }
            }
            return nodeCount;
        }

        /// <summary>
        /// Adds to nodes, in pre-order, every node in this subtree whose function also appears on
        /// an ancestor, as decided by IsRecursive.
        /// </summary>
        internal void CollectMatchingNodes(List<CallTreeNode4> nodes)
        {
            if (this.IsRecursive)
            {
                nodes.Add(this);
            }
            if (this.Children != null)
            {
                using (List<CallTreeNode4>.Enumerator enumerator = this.Children.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        enumerator.Current.CollectMatchingNodes(nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Clones this node's figures, LocatorInfo and stackInfo into a node from CreateNode,
        /// copies the ReferenceNode recursively, and with e set copies the children through
        /// CopyChildren, passing m on as its e and p as its pattern. v sets the copy's thread id to
        /// 0 and x, when given, receives one progress step per copied main-tree node.
        /// </summary>
        public CallTreeNode4 CopyNode(bool e, bool m = false, string p = null, bool s = false, bool v = false, RtaProgressInfo x = null)
        {
            CallTreeNode4 target = this.CreateNode();
            // With m set, own and exclusive figures trade places in the copy: clock 40 with own 10
            // becomes clock 10 with own 40. Totals are copied unchanged either way.
            target.OwnClockTime = m ? this.ClockTime : this.OwnClockTime;
            target.OwnCpuTime = m ? this.CpuTime : this.OwnCpuTime;
            target.ClockTime = m ? this.OwnClockTime : this.ClockTime;
            target.CpuTime = m ? this.OwnCpuTime : this.CpuTime;
            target.ClockTotalTime = m ? this.ClockTotalTime : this.ClockTotalTime;
            target.CpuTotalTime = m ? this.CpuTotalTime : this.CpuTotalTime;
            target.SampleCount = this.SampleCount;
            target.ThreadId = this.ThreadId;
            target.LocatorInfo = this.LocatorInfo;
            // The field is assigned directly, so the copy keeps the source's stack even though it
            // has no parent to build one from.
            target.stackInfo = this.StackInfo;
            if (v)
            {
                target.ThreadId = 0L;
            }
            if (this.ReferenceNode != null)
            {
                // The reference copy gets no progress object, so x counts only main-tree nodes.
                target.ReferenceNode = this.ReferenceNode.CopyNode(e, m, p, s, v, null);
            }
            if (x != null)
            {
                x.AddProgress(1L);
            }
            if (e)
            {
                this.CopyChildren(m, p, target, s, v, x);
                return target;
            }
            // Without e the children are added by MergeNode with child merging and accumulation
            // off, so the copy holds the source's own child objects; s picks ThreadLocatorInfo
            // keys when true and ThreadFunctionInfo keys when false, and a child whose key is
            // already present adds nothing.
            foreach (CallTreeNode4 item in Enumerable.ToList<CallTreeNode4>(Enumerable.OfType<CallTreeNode4>(this.LocatorInfo2ChildNodes.Values)))
            {
                target.MergeNode(item, false, false, false, s);
            }
            return target;
        }

        /// <summary>
        /// Copies this node's children into p, the copy under construction. With a pattern m that
        /// is non-empty and not "*", a child that fails it is not copied: its own times, Weight and
        /// sample count go into p and its children are handled against p. If this node fails "foo"
        /// and its child bar (own clock 5, non-zero Id) has a child fooA, bar is dropped, p gains 5
        /// and fooA is copied straight under p.
        /// </summary>
        private void CopyChildren(bool e, string m, CallTreeNode4 p, bool s, bool v = false, RtaProgressInfo x = null)
        {
            FunctionInfo functionInfo = ((this.LocatorInfo != null) ? this.LocatorInfo.FunctionInfo : null);
            bool nodeUnmatched = true;
            // True only for a non-empty pattern other than "*"; with "*" or null, every child that
            // has a FunctionInfo is copied.
            bool isFiltering = false;
            if (m != "*")
            {
                if (!string.IsNullOrEmpty(m))
                {
                    // The pattern is lower-cased once here and passed on already lowered; method
                    // names are lower-cased at each comparison.
                    m = m.ToLower();
                    isFiltering = true;
                    // When the node being copied matches the pattern, nodeUnmatched becomes false, and then
                    // every child with a FunctionInfo is copied, even a child that does not match.
                    nodeUnmatched = (functionInfo != null) && !Utility.IsMatch(m, (functionInfo.MethodNameWithoutArgs != null) ? functionInfo.MethodNameWithoutArgs.ToLower() : null);
                }
            }
            foreach (KeyValuePair<object, IParentTreeNode> pair in this.LocatorInfo2ChildNodes)
            {
                KeyValuePair<object, IParentTreeNode> keyValuePair = pair;
                bool childUnmatched = false;
                CallTreeNode4 key = keyValuePair.Value as CallTreeNode4;
                // functionInfo is reused for the child, so from here on it no longer describes
                // this node.
                functionInfo = key?.LocatorInfo?.FunctionInfo;
                if (isFiltering)
                {
                    childUnmatched = functionInfo != null ? !Utility.IsMatch(m, (functionInfo.MethodNameWithoutArgs != null) ? functionInfo.MethodNameWithoutArgs.ToLower() : null) : false;
                }
                // A child with Id 0 is copied regardless of its pattern result or FunctionInfo.
                if (((functionInfo != null) && (!childUnmatched || !nodeUnmatched)) || key.Id == 0)
                {
                    // The child's copy keeps filtering with the same pattern, and MergeNode folds
                    // it into p with child merging and accumulation on, so two copies with the
                    // same key combine into one node.
                    CallTreeNode4 target = key.CopyNode(true, e, m, s, v, x);
                    p.MergeNode(target, true, false, true, s);
                }
                else
                {
                    // Figures move up only for a child that failed the pattern; a child dropped
                    // because it has no FunctionInfo passes its children up but adds none of its
                    // own figures.
                    if ((childUnmatched && isFiltering))
                    {
                        p.OwnClockTime += key.OwnClockTime;
                        p.OwnCpuTime += key.OwnCpuTime;
                        p.Weight += key.Weight;
                        p.SampleCount += key.SampleCount;
                    }
                    // The child's CopyChildren recomputes nodeUnmatched from the child itself, so
                    // the test for each grandchild uses the dropped child's own match result.
                    key.CopyChildren(e, m, p, s, v, x);
                }
            }
        }

        /// <summary>
        /// Same layout as DebuggerDisplay, but with the function name alone and no class name.
        /// </summary>
        public override string ToString()
        {
            if (this.LocatorInfo != null)
            {
                int tickDivisor = 0x249f00;
                return string.Format("Thread {0} - {1}, Total: {2}, Own: {3}", new object[] { this.ThreadId, this.LocatorInfo.FunctionInfo?.FunctionName, this.ClockTotalTime / tickDivisor, this.ClockTime / tickDivisor });
            }
            return string.Format("Thread {0} - no li - {1}", this.ThreadId, base.ToString());
        }

        /// <summary>
        /// Joins this node's function name with its only child's StackText, one name per line, and
        /// stops at the first node with zero or several children: A with one child B, which has two
        /// children, gives A then B.
        /// </summary>
        public string StackText
        {
            get
            {
                string stackText = string.Empty;
                stackText = stackText + this.LocatorInfo.FunctionInfo?.FunctionName;
                if ((this.Children != null) && (this.Children.Count == 1))
                {
                    stackText = stackText + Environment.NewLine + this.Children[0].StackText;
                }
                return stackText;
            }
        }

        public ulong Operation
        {
            get
            {
                return this.operation;
            }
            set
            {
                this.operation = value;
            }
        }

        public int SampleCount
        {
            get
            {
                return this.sampleCount;
            }
            set
            {
                this.sampleCount = value;
            }
        }

        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public long ThreadId
        {
            get
            {
                return this.threadId;
            }
            set
            {
                this.threadId = value;
            }
        }

        public long CpuTime
        {
            get
            {
                return this.cpuTime;
            }
            set
            {
                this.cpuTime = value;
            }
        }

        /// <summary>
        /// Negative own values are clamped to 0 before subtracting, while the reference value is
        /// used as it is; without a ReferenceNode the clamped value itself comes back. CpuTime 30
        /// against a reference of 50 gives -20.
        /// </summary>
        public long CpuTimeDifference
        {
            get
            {
                long time = (this.CpuTime >= 0L) ? this.CpuTime : 0L;
                if (this.ReferenceNode == null)
                {
                    return time;
                }
                return (time - this.ReferenceNode.CpuTime);
            }
        }

        /// <summary>
        /// NaN without a reference; otherwise the difference as a percentage of the reference
        /// value, so -20 against 50 gives -40. A reference value of 0 yields an infinity, or NaN
        /// for a zero difference, from double division instead of an exception.
        /// </summary>
        public double CpuTimeDiffPercent
        {
            get
            {
                double difference = this.CpuTimeDifference;
                if (this.ReferenceNode == null)
                {
                    return double.NaN;
                }
                return ((100.0 * difference) / ((double)this.ReferenceNode.CpuTime));
            }
        }

        public long ClockTime
        {
            get
            {
                return this.clockTime;
            }
            set
            {
                this.clockTime = value;
            }
        }

        /// <summary>
        /// Same clamping and subtraction as CpuTimeDifference, applied to exclusive clock time.
        /// </summary>
        public long ClockTimeDifference
        {
            get
            {
                long time = (this.ClockTime >= 0L) ? this.ClockTime : 0L;
                if (this.ReferenceNode == null)
                {
                    return time;
                }
                return (time - this.ReferenceNode.ClockTime);
            }
        }

        /// <summary>
        /// Same percentage rule as CpuTimeDiffPercent, for exclusive clock time.
        /// </summary>
        public double ClockTimeDiffPercent
        {
            get
            {
                double difference = this.ClockTimeDifference;
                if (this.ReferenceNode == null)
                {
                    return double.NaN;
                }
                return ((100.0 * difference) / ((double)this.ReferenceNode.ClockTime));
            }
        }

        public long CpuTotalTime
        {
            get
            {
                return this.cpuTotalTime;
            }
            set
            {
                this.cpuTotalTime = value;
            }
        }

        /// <summary>
        /// Same clamping and subtraction as CpuTimeDifference, applied to the CPU total.
        /// </summary>
        public long CpuTotalTimeDifference
        {
            get
            {
                long time = (this.CpuTotalTime >= 0L) ? this.CpuTotalTime : 0L;
                if (this.ReferenceNode == null)
                {
                    return time;
                }
                return (time - this.ReferenceNode.CpuTotalTime);
            }
        }

        public double CpuTotalTimeDiffPercent
        {
            get
            {
                double difference = this.CpuTotalTimeDifference;
                if (this.ReferenceNode == null)
                {
                    return double.NaN;
                }
                return ((100.0 * difference) / ((double)this.ReferenceNode.CpuTotalTime));
            }
        }

        /// <summary>
        /// Subtracts the reference's CPU total, or the exclusive CpuTime when EffectiveCpuTotalTime
        /// would fall back to it; whether to fall back is decided from this node only. Without a
        /// reference the unadjusted EffectiveCpuTotalTime is returned.
        /// </summary>
        public long EffectiveCpuTotalTimeDifference
        {
            get
            {
                if (this.ReferenceNode == null)
                {
                    return this.EffectiveCpuTotalTime;
                }
                bool isNativeCode = (this.LocatorInfo == null) || this.LocatorInfo.IsNativeCode;
                if ((this.CpuTotalTime != 0L) || !((this is FunctionRowItem) || isNativeCode))
                {
                    return (this.CpuTotalTime - this.ReferenceNode.CpuTotalTime);
                }
                return (this.CpuTime - this.ReferenceNode.CpuTime);
            }
        }

        /// <summary>
        /// CpuTotalTime is returned unless it is 0 and the node is a FunctionRowItem or native
        /// code, where a missing LocatorInfo counts as native; then exclusive CpuTime stands in. A
        /// native node with total 0 and CpuTime 12 reports 12, while a non-native plain node with
        /// total 0 reports 0.
        /// </summary>
        public long EffectiveCpuTotalTime
        {
            get
            {
                bool isNativeCode = (this.LocatorInfo == null) || this.LocatorInfo.IsNativeCode;
                if ((this.CpuTotalTime != 0L) || !((this is FunctionRowItem) || isNativeCode))
                {
                    return this.CpuTotalTime;
                }
                return this.CpuTime;
            }
        }

        public long ClockTotalTime
        {
            get
            {
                return this.clockTotalTime;
            }
            set
            {
                this.clockTotalTime = value;
            }
        }

        /// <summary>
        /// Same clamping and subtraction as CpuTimeDifference, applied to the clock total.
        /// </summary>
        public long ClockTotalTimeDifference
        {
            get
            {
                long time = (this.ClockTotalTime >= 0L) ? this.ClockTotalTime : 0L;
                if (this.ReferenceNode == null)
                {
                    return time;
                }
                return (time - this.ReferenceNode.ClockTotalTime);
            }
        }

        public double ClockTotalTimeDiffPercent
        {
            get
            {
                double difference = this.ClockTotalTimeDifference;
                if (this.ReferenceNode == null)
                {
                    return double.NaN;
                }
                return ((100.0 * difference) / ((double)this.ReferenceNode.ClockTotalTime));
            }
        }

        /// <summary>
        /// Clock counterpart of EffectiveCpuTotalTimeDifference, with the same fallback rule
        /// decided from this node.
        /// </summary>
        public long EffectiveClockTotalTimeDifference
        {
            get
            {
                if (this.ReferenceNode == null)
                {
                    return this.EffectiveClockTotalTime;
                }
                bool isNativeCode = (this.LocatorInfo == null) || this.LocatorInfo.IsNativeCode;
                if ((this.ClockTotalTime != 0L) || !((this is FunctionRowItem) || isNativeCode))
                {
                    return (this.ClockTotalTime - this.ReferenceNode.ClockTotalTime);
                }
                return (this.ClockTime - this.ReferenceNode.ClockTime);
            }
        }

        /// <summary>
        /// Clock counterpart of EffectiveCpuTotalTime: a zero clock total on a FunctionRowItem or
        /// native node falls back to exclusive ClockTime.
        /// </summary>
        public long EffectiveClockTotalTime
        {
            get
            {
                bool isNativeCode = (this.LocatorInfo == null) || this.LocatorInfo.IsNativeCode;
                if ((this.ClockTotalTime != 0L) || !((this is FunctionRowItem) || isNativeCode))
                {
                    return this.ClockTotalTime;
                }
                return this.ClockTime;
            }
        }

        public long OwnCpuTime
        {
            get
            {
                return this.ownCpuTime;
            }
            set
            {
                this.ownCpuTime = value;
            }
        }

        /// <summary>
        /// Same clamping and subtraction as CpuTimeDifference, applied to own CPU time.
        /// </summary>
        public long OwnCpuTimeDifference
        {
            get
            {
                long time = (this.OwnCpuTime >= 0L) ? this.OwnCpuTime : 0L;
                if (this.ReferenceNode == null)
                {
                    return time;
                }
                return (time - this.ReferenceNode.OwnCpuTime);
            }
        }

        public double OwnCpuTimeDiffPercent
        {
            get
            {
                double difference = this.OwnCpuTimeDifference;
                if (this.ReferenceNode == null)
                {
                    return double.NaN;
                }
                return ((100.0 * difference) / ((double)this.ReferenceNode.OwnCpuTime));
            }
        }

        public long OwnClockTime
        {
            get
            {
                return this.ownClockTime;
            }
            set
            {
                this.ownClockTime = value;
            }
        }

        /// <summary>
        /// Same clamping and subtraction as CpuTimeDifference, applied to own clock time.
        /// </summary>
        public long OwnClockTimeDifference
        {
            get
            {
                long time = (this.OwnClockTime >= 0L) ? this.OwnClockTime : 0L;
                if (this.ReferenceNode == null)
                {
                    return time;
                }
                return (time - this.ReferenceNode.OwnClockTime);
            }
        }

        public double OwnClockTimeDiffPercent
        {
            get
            {
                double difference = this.OwnClockTimeDifference;
                if (this.ReferenceNode == null)
                {
                    return double.NaN;
                }
                return ((100.0 * difference) / ((double)this.ReferenceNode.OwnClockTime));
            }
        }

        /// <summary>
        /// Built lazily from CollectPath: for root R without a LocatorInfo above A and B, B's stack
        /// is [B, A]. If no ancestor lacks a LocatorInfo, CollectPath returns null and an empty
        /// stack is cached and never rebuilt.
        /// </summary>
        public IStackInfo StackInfo
        {
            get
            {
                if (this.stackInfo == null)
                {
                    this.stackInfo = new SiteInfo();
                    ArrayList list = this.CollectPath(null);
                    if (list != null)
                    {
                        // Walking from the end puts this node first and the nearest parent next;
                        // index 0, the ancestor without a LocatorInfo, is left out, and entries
                        // that are not CallTreeNode4 are skipped.
                        for (int i = list.Count - 1; i >= 1; i--)
                        {
                            CallTreeNode4 item = list[i] as CallTreeNode4;
                            if (item != null)
                            {
                                this.stackInfo.IPStack.Add(item.LocatorInfo);
                            }
                        }
                    }
                }
                return this.stackInfo;
            }
        }

        /// <summary>
        /// Only this class can read the flag, but any caller can set it, and setting it changes the
        /// caching of Children for all nodes at once.
        /// </summary>
        public static bool IsDirty
        {
            private get
            {
                return CallTreeNode4.isDirty;
            }
            set
            {
                CallTreeNode4.isDirty = value;
            }
        }

        /// <summary>
        /// Replacing the dictionary does not clear childrenCache, so Children can keep returning
        /// the old list while both are non-empty and IsDirty is false.
        /// </summary>
        public Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes
        {
            get
            {
                return this.locatorInfo2ChildNodes;
            }
            set
            {
                this.locatorInfo2ChildNodes = value;
            }
        }

        /// <summary>
        /// Clears ReferenceNode on this node and, recursively, on children with a positive clock
        /// total or clock time, then removes children whose clock total and clock time are both 0
        /// from the Children list. A child with negative figures is neither visited nor removed.
        /// </summary>
        internal virtual void ResetReferences()
        {
            this.ReferenceNode = null;
            using (IEnumerator<CallTreeNode4> enumerator = this.Children.Where(delegate (CallTreeNode4 e)
            {
                if (e.ClockTotalTime <= 0L)
                {
                    return e.ClockTime > 0L;
                }
                return true;
            }).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.ResetReferences();
                }
            }
            // ToList takes a snapshot of the matches first, so removing from Children does not
            // disturb the enumeration.
            Enumerable.ToList<CallTreeNode4>(Enumerable.Where<CallTreeNode4>(this.Children, e => (e.ClockTotalTime == 0L) && (e.ClockTime == 0L))).ForEach(delegate (CallTreeNode4 e)
            {
                bool removed = this.Children.Remove(e);
            });
        }

        public void AddChild(IParentTreeNode child)
        {
            this.AttachChild(child);
        }

        /// <summary>
        /// Keys a child by its LocatorInfo, or by its referred node's StackInfo when the child is a
        /// CallTreeReference whose ReferredNode has a LocatorInfo. A new key stores the child; an
        /// existing key folds its figures into the stored node through AccumulateFrom without
        /// totals, while a duplicate FunctionRowItem is ignored. A child with a null key is not
        /// added.
        /// </summary>
        internal void AttachChild(IParentTreeNode child)
        {
            CallTreeReference reference = child as CallTreeReference;
            object key = child.LocatorInfo;
            if (((reference != null) ? reference.ReferredNode : null) != null)
            {
                if (((reference != null) ? reference.ReferredNode.LocatorInfo : null) != null)
                {
                    key = reference.ReferredNode.StackInfo;
                }
            }
            if (key != null)
            {
                if (!this.LocatorInfo2ChildNodes.ContainsKey(key))
                {
                    this.LocatorInfo2ChildNodes[key] = child;
                }
                else
                {
                    if (!(child is FunctionRowItem))
                    {
                        CallTreeNode4 existingNode = this.LocatorInfo2ChildNodes[key] as CallTreeNode4;
                        if (existingNode == null)
                        {
                            return;
                        }
                        existingNode.AccumulateFrom(child as CallTreeNode4, false);
                    }
                }
            }
        }

        public LocatorInfo LocatorInfo
        {
            get
            {
                return this.locatorInfo;
            }
            set
            {
                this.locatorInfo = value;
            }
        }

        public bool HasChildren
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Setting a different non-null parent also registers this node with it through AddChild;
        /// assigning the same parent again does nothing, and null clears only the link, leaving the
        /// node in the old parent's dictionary.
        /// </summary>
        public IParentTreeNode Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                if (this.Parent != value)
                {
                    this.parent = value;
                    if (value != null)
                    {
                        this.Parent.AddChild(this);
                    }
                }
            }
        }

        /// <summary>
        /// Lists this node first, then each parent up to the root, so B under A under R gives [B,
        /// A, R].
        /// </summary>
        public List<IParentTreeNode> SelfAndAncestors
        {
            get
            {
                List<IParentTreeNode> list = new List<IParentTreeNode>();
                IParentTreeNode parent = this;
                while (parent != null)
                {
                    list.Add(parent);
                    parent = parent.Parent;
                }
                return list;
            }
        }

        /// <summary>
        /// Clears old references, copies e with all its children, stores the copy as this node's
        /// ReferenceNode, and matches each top-level child of the copy against this node's children
        /// through AddReferenceNode. v picks ThreadLocatorInfo keys when the copy merges its
        /// children, and x false sets thread ids to 0.
        /// </summary>
        public void BuildReferenceTree(CallTreeNode4 e, ThreadMatcher threadMatcher, bool p = false, bool s = false, bool v = true, bool x = true)
        {
            this.ResetReferences();
            CallTreeNode4 target = e.CopyNode(true, false, null, v, !x, null);
            this.ReferenceNode = target;
            using (List<CallTreeNode4>.Enumerator enumerator = target.Children.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    CallTreeNode4 item = enumerator.Current;
                    this.AddReferenceNode(item, threadMatcher, p, s, v, x);
                }
            }
        }

        /// <summary>
        /// Finds the child of this node that corresponds to e after mapping e's thread and locator
        /// through threadMatcher; with x false the thread part of the key is 0. With no match, a
        /// copy of e with its figures zeroed is added, so it carries only reference values; with a
        /// match, the child is linked to e and, with p set, e's children are matched one level
        /// further down the same way.
        /// </summary>
        private void AddReferenceNode(CallTreeNode4 e, ThreadMatcher threadMatcher, bool p = false, bool s = false, bool v = true, bool x = true)
        {
            // Marks the node as coming from the compared tree; the setter is private, so only this
            // class sets the flag.
            e.IsReferenceNode = true;
            IParentTreeNode db = null;
            long threadId = 0L;
            if (x)
            {
                threadId = threadMatcher.MapThreadId(e.ThreadId);
            }
            LocatorInfo locatorInfo = threadMatcher.MapLocator(e?.LocatorInfo);
            // The lookup succeeds only if the stored child's key equals this one, so children must
            // have been added with the same key type, as MergeNodeCore does with the same v.
            object key = !v ? ((object)new ThreadFunctionInfo(threadId, locatorInfo?.FunctionInfo)) : ((object)new ThreadLocatorInfo(threadId, locatorInfo));
            if (key != null)
            {
                if (!this.LocatorInfo2ChildNodes.TryGetValue(key, out db))
                {
                    // The copy uses the same flags as BuildReferenceTree, and ApplyReference then
                    // zeroes its figures down the whole copied subtree.
                    CallTreeNode4 newNode = e.CopyNode(true, false, null, v, !x, null);
                    newNode.ReferenceNode = e;
                    newNode.ApplyReference(e);
                    this.LocatorInfo2ChildNodes[key] = newNode;
                }
                else
                {
                    CallTreeNode4 existing = db as CallTreeNode4;
                    existing.ReferenceNode = e;
                    if (p)
                    {
                        using (List<CallTreeNode4>.Enumerator enumerator = e.Children.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                CallTreeNode4 current = enumerator.Current;
                                existing.AddReferenceNode(current, threadMatcher, p, s, v, x);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links this node to reference, zeroes its six time fields while keeping SampleCount, and
        /// repeats for each child with the reference child of equal FunctionID; a child without
        /// such a partner, or every child when reference is null, gets a null ReferenceNode.
        /// </summary>
        private void ApplyReference(CallTreeNode4 reference)
        {
            this.ReferenceNode = reference;
            this.OwnClockTime = 0L;
            this.OwnCpuTime = 0L;
            this.ClockTotalTime = 0L;
            this.CpuTotalTime = 0L;
            this.ClockTime = 0L;
            this.CpuTime = 0L;
            using (Dictionary<object, IParentTreeNode>.ValueCollection.Enumerator enumerator = this.LocatorInfo2ChildNodes.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    CallTreeNode4 child = (CallTreeNode4)enumerator.Current;
                    // Find returns the first reference child with that FunctionID, so two children
                    // sharing a FunctionID are paired with the same reference child.
                    CallTreeNode4 node = (reference == null) ? null : reference.Children?.Find(c => c.LocatorInfo?.FunctionID == child.LocatorInfo?.FunctionID);
                    child.ApplyReference(node);
                }
            }
        }

        /// <summary>
        /// After merging e into the children, the reference trees are merged the same way: this
        /// node gets a ReferenceNode from e.CreateNode if it has none, and e's reference is merged
        /// into it with the same flags.
        /// </summary>
        public void MergeNode(CallTreeNode4 e, bool m = false, bool p = false, bool s = true, bool v = true)
        {
            this.MergeNodeCore(e, m, p, s, v);
            if (e.ReferenceNode != null)
            {
                if (this.ReferenceNode == null)
                {
                    this.ReferenceNode = e.CreateNode();
                }
                this.ReferenceNode.MergeNodeCore(e.ReferenceNode, m, p, s, v);
            }
        }

        /// <summary>
        /// Keys e by its thread id plus its LocatorInfo when v is true, or its FunctionInfo when v
        /// is false. A new key stores e itself, not a copy, so e stays shared with the tree it came
        /// from. For an existing key, m merges e's children into the stored node recursively and s
        /// adds e's figures through AccumulateFrom, with totals only when p is set.
        /// </summary>
        private void MergeNodeCore(CallTreeNode4 e, bool m = false, bool p = false, bool s = true, bool v = true)
        {
            object functionInfo;
            CallTreeNode4 local = e;
            IParentTreeNode db = null;
            object key = e.LocatorInfo;
            long threadId = e.ThreadId;
            if (!v)
            {
                functionInfo = e.LocatorInfo?.FunctionInfo;
                key = new ThreadFunctionInfo(threadId, functionInfo as FunctionInfo);
            }
            else
            {
                key = new ThreadLocatorInfo(threadId, key);
            }
            if (key != null)
            {
                if (!this.LocatorInfo2ChildNodes.TryGetValue(key, out db))
                {
                    this.LocatorInfo2ChildNodes[key] = local;
                    db = local;
                }
                else
                {
                    CallTreeNode4 target = db as CallTreeNode4;
                    if (m)
                    {
                        using (List<CallTreeNode4>.Enumerator enumerator = e.Children.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                CallTreeNode4 current = enumerator.Current;
                                target.MergeNode(current, m, p, s, v);
                            }
                        }
                    }
                    if (s)
                    {
                        bool flag = false;
                        target.AccumulateFrom(e, p && !flag);
                    }
                }
            }
        }

        /// <summary>
        /// Groups CallTreeReference entries under one ThreadSummaryNode per function. With no child
        /// whose LocatorInfo key has the same FunctionInfo, a new summary node is added here with
        /// the reference under it; otherwise a new entry built from the reference is added under
        /// the existing one. Own time and sample figures are then added to the summary node, and to
        /// its ReferenceNode when both sides have one.
        /// </summary>
        public void Accept(CallTreeReference reference)
        {
            CallTreeNode4 node = null;
            bool found = false;
            foreach (KeyValuePair<object, IParentTreeNode> pair in this.LocatorInfo2ChildNodes)
            {
                KeyValuePair<object, IParentTreeNode> keyValuePair = pair;
                LocatorInfo key = keyValuePair.Key as LocatorInfo;
                // Only keys that cast to LocatorInfo are compared, and a reference without a
                // LocatorInfo matches nothing, so it always gets a new summary node.
                if ((reference.LocatorInfo != null) && ((key != null) && key.FunctionInfo.EqualsTo(reference.LocatorInfo.FunctionInfo)))
                {
                    found = true;
                    // If the matching child is not a ThreadSummaryNode, node is null and nothing
                    // is added or accumulated for this reference.
                    node = keyValuePair.Value as ThreadSummaryNode;
                    break;
                }
            }
            if (!found)
            {
                node = new ThreadSummaryNode
                {
                    LocatorInfo = reference.LocatorInfo,
                    ThreadId = reference.ThreadId
                };
                this.AddChild(node);
                node.AddChild(reference);
            }
            else
            {
                // Once references from two threads share a summary node, its thread id becomes 0,
                // as in AccumulateFrom.
                if ((node != null) && (reference.ThreadId != node.ThreadId))
                {
                    node.ThreadId = 0L;
                }
                // The entry under an existing summary is a new node holding the reference's
                // function and own figures under a new LocatorInfo, wrapped in a new
                // CallTreeReference that points at the same ReferredNode.
                CallTreeNode4 caller = new CallTreeNode4
                {
                    LocatorInfo = new LocatorInfo(0L, "0") { FunctionInfo = reference.LocatorInfo.FunctionInfo },
                    OwnClockTime = reference.OwnClockTime,
                    OwnCpuTime = reference.OwnCpuTime,
                    SampleCount = reference.SampleCount,
                    ThreadId = reference.ThreadId
                };
                caller.ReferenceNode = reference.ReferenceNode;
                CallTreeReference item = new CallTreeReference(caller)
                {
                    ReferredNode = reference.ReferredNode
                };
                CallTreeNode4 referredNode = item.ReferredNode;
                referredNode.ReferenceNode = reference.ReferredNode?.ReferenceNode;
                node?.AddChild(item);
            }
            if (node != null)
            {
                node.OwnClockTime += reference.ReferredNode.OwnClockTime;
                node.OwnCpuTime += reference.OwnCpuTime;
                node.SampleCount += reference.SampleCount;
                if (node.ReferenceNode != null)
                {
                    if (reference.ReferenceNode != null)
                    {
                        node.ReferenceNode.OwnClockTime += reference.ReferenceNode.OwnClockTime;
                        node.ReferenceNode.OwnCpuTime += reference.ReferenceNode.OwnCpuTime;
                        node.ReferenceNode.SampleCount += reference.ReferenceNode.SampleCount;
                    }
                }
            }
        }

        /// <summary>
        /// Interface view: a new list of the dictionary values on every call, including values that
        /// are not CallTreeNode4, without the cache or IsDirty.
        /// </summary>
        List<IParentTreeNode> IParentTreeNode.Children
        {
            get
            {
                if (this.LocatorInfo2ChildNodes == null)
                {
                    return new List<IParentTreeNode>();
                }
                return new List<IParentTreeNode>(this.LocatorInfo2ChildNodes.Values.ToList<IParentTreeNode>());
            }
        }

        /// <summary>
        /// Walks up through parents that are CallTreeNode4 and returns true at the first whose
        /// FunctionInfo equals this node's, passing over ancestors without a LocatorInfo; the walk
        /// ends at the first parent of another type. For R, A(f), B(g), C(f), C is recursive and B
        /// is not.
        /// </summary>
        public bool IsRecursive
        {
            get
            {
                CallTreeNode4 node = this;
                for (node = node.Parent as CallTreeNode4; node != null; node = node.Parent as CallTreeNode4)
                {
                    if (node.LocatorInfo != null)
                    {
                        if (node.LocatorInfo.FunctionInfo.Equals(this.LocatorInfo.FunctionInfo))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public CallTreeNode4 ReferenceNode
        {
            get
            {
                return this.referenceNode;
            }
            set
            {
                this.referenceNode = value;
            }
        }

        /// <summary>
        /// Set true by AddReferenceNode on nodes from the compared tree; no member of this class
        /// sets it back to false.
        /// </summary>
        public bool IsReferenceNode
        {
            get
            {
                return this.isReferenceNode;
            }
            private set
            {
                this.isReferenceNode = value;
            }
        }

        /// <summary>
        /// After this, Children rebuilds an empty list, because the cache is reused only while the
        /// dictionary has entries.
        /// </summary>
        internal void ClearChildren()
        {
            this.LocatorInfo2ChildNodes.Clear();
        }

        /// <summary>
        /// Adds this node's figures into summary, or, for a FunctionRowItem, walks down its
        /// children and adds the first node on each path that is not a FunctionRowItem; descendants
        /// of an added node are not visited.
        /// </summary>
        public void AddToSummary(ref SummaryNode summary)
        {
            AddToSummaryCore(this, true, ref summary);
        }

        private static void AddToSummaryCore(CallTreeNode4 node, bool addChildren, ref SummaryNode summary)
        {
            if (!(node is FunctionRowItem))
            {
                // Totals are left out, and since summary is a SummaryNode, AccumulateFrom does not
                // add the sample count either.
                summary.AccumulateFrom(node, false);
            }
            else
            {
                if (!addChildren)
                {
                    return;
                }
                if (node.Children != null)
                {
                    using (List<CallTreeNode4>.Enumerator enumerator = node.Children.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            AddToSummaryCore(enumerator.Current, true, ref summary);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the other node's exclusive and own times to this node. Totals are added only when includeTotals
        /// is set, because summed totals would double-count time that already sits in the callers.
        /// The thread id drops to 0 once two different threads meet. For example, merging a node on
        /// thread 5 into a node on thread 7 gives thread 0.
        /// </summary>
        internal void AccumulateFrom(CallTreeNode4 source, bool includeTotals = false)
        {
            this.CpuTime += source.CpuTime;
            this.ClockTime += source.ClockTime;
            this.OwnCpuTime += source.OwnCpuTime;
            this.OwnClockTime += source.OwnClockTime;
            // A thread id that is already 0 stays 0, whatever the source's id.
            if (this.ThreadId != 0L)
            {
                if (source.ThreadId != this.ThreadId)
                {
                    this.ThreadId = 0L;
                }
            }
            // A SummaryNode keeps its own SampleCount, untouched by accumulation.
            if (!(this is SummaryNode))
            {
                this.SampleCount += source.SampleCount;
            }
            if (includeTotals)
            {
                this.CpuTotalTime += source.CpuTotalTime;
                this.ClockTotalTime += source.ClockTotalTime;
            }
            // The reference side is accumulated with the same includeTotals, and a reference node
            // is created from source.CreateNode when this node has none, so both trees keep
            // matching figures.
            if (source.ReferenceNode != null)
            {
                if (this.ReferenceNode == null)
                {
                    this.ReferenceNode = source.CreateNode();
                }
                this.ReferenceNode.AccumulateFrom(source.ReferenceNode, includeTotals);
            }
        }

        /// <summary>
        /// Builds the path from this node upward and inserts each parent at the front, so the
        /// result runs root-first and ends with this node. The walk stops at stopAt, which is not
        /// included, or at the first ancestor with no LocatorInfo, which is included.
        /// </summary>
        private ArrayList CollectPath(object stopAt)
        {
            IParentTreeNode item;
            ArrayList list = new ArrayList
            {
                this
            };
            for (item = this.Parent; item != null; item = item.Parent)
            {
                if ((object)item == stopAt)
                {
                    return list;
                }
                list.Insert(0, item);
                if (item.LocatorInfo == null)
                {
                    return list;
                }
            }
            // This is reached only when the chain ends on a null parent without meeting stopAt or a
            // node that has no LocatorInfo.
            return null;
        }

        /// <summary>
        /// Sets the link only, without the AddChild registration the Parent setter performs, so the
        /// parent's dictionary is not changed.
        /// </summary>
        internal void SetParentNode(CallTreeNode4 parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public CallTreeNode4 Identity(CallTreeNode4 node)
        {
            return node;
        }
    }
}
