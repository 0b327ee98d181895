using System;
using System.Collections;
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// What the analyzer's views read and set on the call tree beside the measured data: view
    /// state (visibility, bookmarks, comments, rules), paths, searches, and the merges that the
    /// grouped views make.
    /// </summary>
    public partial class CallTreeNode
    {
        /// <summary>The node and call counts of a branch, as UpdateBranchInfo counted them.</summary>
        public class BranchInfo
        {
            public uint Entries;
            public uint Calls;
        }

        /// <summary>False turns off the progress reports of long tree operations.</summary>
        public static bool ShowProgress = true;

        /// <summary>The filter whose rules mark the nodes (Rule is the index of the matching rule, plus one).</summary>
        public FilterList<ProfileFilterEntry> Filter;

        /// <summary>The filter entries of the function list the node heads.</summary>
        public List<ProfileFilterEntry> ItemList;

        public bool IsVisible = true;
        public bool IsWeakVisible;
        public bool IsBookMarked;
        public string UserComment;
        public int Rule;
        public string Layer;

        /// <summary>The node this one was opened from, in a view that shows one node's instances.</summary>
        public CallTreeNode InstanceRoot;

        /// <summary>The children by thread and method; null while the node has none.</summary>
        public List<CallTreeNode> ChildrenHash
        {
            get { return _childList; }
        }

        /// <summary>Gives the node an empty child list if it has none, so ChildrenHash can be used at once.</summary>
        public void EnsureChildrenNotNull()
        {
            if (_childList == null)
                _childList = new List<CallTreeNode>();
        }

        /// <summary>The number of children (the functions of a function list).</summary>
        public int Count
        {
            get { return _childList == null ? 0 : _childList.Count; }
        }

        public uint Thread
        {
            get { return RawData.ThreadID; }
        }

        public bool IsRecursiveCall
        {
            get { return IsRecursive; }
        }

        /// <summary>True for the node of a time the thread was suspended rather than a method call.</summary>
        public bool IsSuspendEvent
        {
            get { return RawData.Calls == 0 && RawData.SuspensionTime != 0; }
        }

        public long OwnWaitingTime
        {
            get { return RawData.OwnTime_Value - OwnCPUTime; }
        }

        public long TotalWaitingTime
        {
            get { return RawData.MethodTime_Value - TotalCPUTime; }
        }

        public string FullName
        {
            get { return FunctionInfo != null ? FunctionInfo.ToString() : Name; }
        }

        /// <summary>The depth below the thread node; thread nodes are level 0.</summary>
        public int Level
        {
            get
            {
                int level = -1;
                for (CallTreeNode n = Parent; n != null; n = n.Parent)
                    level++;
                return Math.Max(level, 0);
            }
        }

        /// <summary>The nodes from the thread node down to this one.</summary>
        public ArrayList Path
        {
            get { return GetRelativePath(null); }
        }

        /// <summary>The names of the callers, innermost last, separated by " / ".</summary>
        public string ParentPath
        {
            get { return JoinPath(" / ", false); }
        }

        /// <summary>The names of the calls down to this one, one to a line.</summary>
        public string PathCR
        {
            get { return JoinPath(Environment.NewLine, true); }
        }

        private string JoinPath(string separator, bool withSelf)
        {
            List<string> names = new List<string>();
            for (CallTreeNode n = withSelf ? this : Parent; n != null && n.RawData.MethodId != 0; n = n.Parent)
                names.Insert(0, n.Name);
            return string.Join(separator, names.ToArray());
        }

        /// <summary>The outermost caller on the path that is a call of the same method.</summary>
        public CallTreeNode RecursiveRoot
        {
            get
            {
                CallTreeNode root = this;
                for (CallTreeNode n = Parent; n != null; n = n.Parent)
                    if (n.RawData.MethodId == RawData.MethodId)
                        root = n;
                return root;
            }
        }

        /// <summary>The nodes from below the given ancestor (the top when null) down to this one.</summary>
        public ArrayList GetRelativePath(CallTreeNode ancestor)
        {
            ArrayList path = new ArrayList();
            for (CallTreeNode n = this; n != null && n != ancestor && n.RawData.MethodId != 0; n = n.Parent)
                path.Insert(0, n);
            return path;
        }

        /// <summary>The time of the calls; recursive is set when an outer call of the method holds it already.</summary>
        public long GetTotal(ref bool recursive)
        {
            recursive = IsRecursive;
            return RawData.MethodTime_Value;
        }

        /// <summary>The own time of the calls; asleep is set when the thread waited rather than ran.</summary>
        public long GetOwn(ref bool asleep)
        {
            asleep = IsSuspendEvent;
            return RawData.OwnTime_Value;
        }

        public long GetOwn(out bool asleep, bool unused = false)
        {
            asleep = false;
            return GetOwn(ref asleep);
        }

        /// <summary>The time of the calls less the time that the profiler took in them.</summary>
        public long GetTotalNetto(ref bool estimated)
        {
            estimated = RawData.EliminationTime != 0;
            return RawData.MethodTime_Value - RawData.EliminationTime;
        }

        public long GetTotalNetto(out bool estimated, bool unused = false)
        {
            estimated = false;
            return GetTotalNetto(ref estimated);
        }

        /// <summary>All nodes of the branch, this one first, depth first.</summary>
        public IEnumerator GetDepthFirstEnumerator()
        {
            ArrayList nodes = new ArrayList();
            CollectDepthFirst(this, nodes, false);
            return nodes.GetEnumerator();
        }

        private static void CollectDepthFirst(CallTreeNode node, ArrayList nodes, bool onlyVisible)
        {
            nodes.Add(node);
            foreach (CallTreeNode child in onlyVisible ? (IEnumerable<CallTreeNode>)node.VisibleChildren : node.Children)
                CollectDepthFirst(child, nodes, onlyVisible);
        }

        /// <summary>The node of the branch with the given ID, or null.</summary>
        public CallTreeNode Search(long id)
        {
            if (ID == id)
                return this;
            foreach (CallTreeNode child in Children)
            {
                CallTreeNode found = child.Search(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Collects into results the nodes of the branch whose name matches the wildcard pattern
        /// (the views wrap it in '*' to find it inside names); maxCount below zero collects all.
        /// True when any was found.
        /// </summary>
        public bool SearchCallstack(string text, bool caseSensitive, int maxCount, ref Enumerator<CallTreeNode> results)
        {
            if (results == null)
                results = new Enumerator<CallTreeNode>();
            foreach (CallTreeNode node in new EnumerableOf(GetDepthFirstEnumerator()))
            {
                if (maxCount >= 0 && results.Count >= maxCount)
                    break;
                string name = node.Name;
                if (!string.IsNullOrEmpty(text) && name != null && Matches(text, name, caseSensitive))
                    results.Add(node);
            }
            return results.Count > 0;
        }

        /// <summary>Whether the name matches the wildcard pattern; a null name matches nothing.</summary>
        internal static bool Matches(string pattern, string name, bool caseSensitive)
        {
            return caseSensitive ? Pelreza.Common.Utility.IsMatch(pattern, name)
                : Pelreza.Common.Utility.IsMatch(pattern.ToLowerInvariant(), name?.ToLowerInvariant());
        }

        public bool SearchCallstack(SearchEventArgs e, int maxCount, ref Enumerator<CallTreeNode> results)
        {
            return SearchCallstack(e._searchstring, e._caseSensitive, maxCount, ref results);
        }

        private sealed class EnumerableOf : IEnumerable
        {
            private readonly IEnumerator _enumerator;
            public EnumerableOf(IEnumerator enumerator) { _enumerator = enumerator; }
            public IEnumerator GetEnumerator() { return _enumerator; }
        }

        /// <summary>Links each visible node to the visible nodes before and after it in the comparer's order.</summary>
        public void SetPrevNextInfo(IComparer comparer)
        {
            ArrayList nodes = new ArrayList();
            CollectDepthFirst(this, nodes, true);
            if (comparer != null)
                nodes.Sort(comparer);
            CallTreeNode previous = null;
            foreach (CallTreeNode node in nodes)
            {
                node.Addon.PrevNode = previous;
                if (previous != null)
                    previous.Addon.NextNode = node;
                previous = node;
            }
        }

        /// <summary>A node of the same kind and data, without children; a copy with ID 0 when not numbered.</summary>
        public CallTreeNode Clone(bool numbered)
        {
            CallTreeNode node = Clone();
            if (!numbered)
                node.ID = 0;
            node.RawData = RawData.Clone();
            node.IsRecursive = IsRecursive;
            return node;
        }

        /// <summary>Adds the calls of the node to this one, without its children.</summary>
        public void LightMerge(CallTreeNode node)
        {
            RawData.Add(node.RawData, true);
            TotalCPUTime += node.TotalCPUTime;
            OwnCPUTime += node.OwnCPUTime;
        }

        /// <summary>Adds the calls of the node and of its branch, matching children by method.</summary>
        public void HierarchicLightMerge(CallTreeNode node, bool withSelf)
        {
            if (withSelf)
                LightMerge(node);
            foreach (CallTreeNode child in node.Children)
            {
                CallTreeNode target = GetOrCreateChild(child.RawData.ThreadID, child.RawData.MethodId);
                target.HierarchicLightMerge(child, true);
            }
        }

        /// <summary>The child that stands for the same method as the node, or null.</summary>
        public CallTreeNode FindMergePoint(CallTreeNode node)
        {
            foreach (CallTreeNode child in Children)
                if (child.RawData.MethodId == node.RawData.MethodId)
                    return child;
            return null;
        }

        /// <summary>
        /// The callers/callees list in which the entry of the method also holds, with allLevels, the
        /// callees of all its calls at every level and the callers of its callers.
        /// </summary>
        public CallerCalleeList CalculateCallerCalleeList(ref int id, bool allThreads, bool allLevels, uint methodId)
        {
            CallerCalleeList list = CalculateCallerCalleeList(ref id, allThreads);
            if (allLevels)
                AddLevels(list, methodId, allThreads);
            return list;
        }

        /// <summary>As above, for the methods of several nodes (a selection of calls).</summary>
        public CallerCalleeList CalculateCallerCalleeList(ref int id, bool allThreads, bool allLevels, List<CallTreeNode> nodes)
        {
            CallerCalleeList list = CalculateCallerCalleeList(ref id, allThreads);
            if (allLevels)
            {
                HashSet<uint> methods = new HashSet<uint>();
                foreach (CallTreeNode node in nodes)
                    if (methods.Add(node.RawData.MethodId))
                        AddLevels(list, node.RawData.MethodId, allThreads);
            }
            return list;
        }

        private void AddLevels(CallerCalleeList list, uint methodId, bool allThreads)
        {
            if (RawData.MethodId == methodId)
            {
                uint tid = allThreads ? 0 : RawData.ThreadID;
                list[new ThreadMethod(tid, methodId)]?.AddLevels(this, tid);
            }
            foreach (CallTreeNode child in Children)
                child.AddLevels(list, methodId, allThreads);
        }

        /// <summary>The child of the thread and method, or null.</summary>
        public CallTreeNode FindMergePoint(ThreadMethod key)
        {
            return GetChild(key.ThreadId, key.MethodId);
        }

        /// <summary>A copy of the node whose calls are those of all its children added together.</summary>
        public CallTreeNode GetSummaryOfAllChildren()
        {
            CallTreeNode summary = Clone(false);
            foreach (CallTreeNode child in Children)
                summary.HierarchicLightMerge(child, false);
            return summary;
        }

        /// <summary>Fills the root with the visible (or hidden) methods of the branch, one child per method.</summary>
        public void GetTotalVisibleRowsRoot(ref RootSummaryNode root)
        {
            CollectRows(root, true);
        }

        public void GetTotalHiddenRowsRoot(ref RootSummaryNode root)
        {
            CollectRows(root, false);
        }

        private void CollectRows(CallTreeNode root, bool visible)
        {
            foreach (CallTreeNode child in Children)
            {
                if (child.IsVisible == visible)
                {
                    root.LightMerge(child);
                    CallTreeNode row = root.GetOrCreateChild(child.RawData.ThreadID, child.RawData.MethodId);
                    row.TraceProfilerInfo = child.TraceProfilerInfo;
                    row.LightMerge(child);
                }
                child.CollectRows(root, visible);
            }
        }

        /// <summary>
        /// A copy of the tree that keeps the calls of the focused method and their callers and callees,
        /// and drops the branches that never reach it.
        /// </summary>
        public CallTreeNode CloneWithFocus(string functionName)
        {
            CallTreeNode copy = Clone(true);
            copy.TraceProfilerInfo = TraceProfilerInfo;
            foreach (CallTreeNode child in Children)
            {
                bool keepAll = string.IsNullOrEmpty(functionName);
                if (keepAll || child.ReachesFocus(functionName))
                    copy.AddChild(child.CloneFocused(functionName, keepAll));
            }
            return copy;
        }

        private bool ReachesFocus(string functionName)
        {
            if (Name == functionName)
                return true;
            foreach (CallTreeNode child in Children)
                if (child.ReachesFocus(functionName))
                    return true;
            return false;
        }

        private CallTreeNode CloneFocused(string functionName, bool keepAll)
        {
            CallTreeNode copy = Clone(true);
            keepAll = keepAll || Name == functionName;
            foreach (CallTreeNode child in Children)
            {
                if (keepAll || child.ReachesFocus(functionName))
                    copy.AddChild(child.CloneFocused(functionName, keepAll));
            }
            return copy;
        }
    }
}
