using System;
using System.Collections;
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// What the trace view reads and sets on the trace nodes beside the recorded calls: view state
    /// (visibility, bookmarks, comments, filter rules), branch counts, navigation and searches.
    /// </summary>
    public partial class TraceNode
    {
        /// <summary>The trace filter whose rules mark the nodes (Rule is the index of the matching rule, plus one).</summary>
        public FilterList<FilterEntry> Filter = new FilterList<FilterEntry>();

        /// <summary>The entries of the trace filter, as its control lists them.</summary>
        public List<FilterEntry> ItemList;

        public bool IsVisible = true;
        public bool IsWeakVisible;
        public bool IsBookMarked;
        public bool IsSectionOddNumber;
        public bool ExpandAncestors;
        public string UserComment;
        public int Rule;
        public long CPUTime;
        public long AccumulatedCPUTime;
        public uint BookMarksInBranch;
        public TraceNode NextNode;
        public TraceNode PrevNode;

        /// <summary>The call tree node of the same call path.</summary>
        public CallTreeNode CallTreeNodeLink;

        /// <summary>IsVisible, read from a node that may have been dropped from its parent since.</summary>
        public bool SafeIsVisible
        {
            get { return IsVisible && (Parent == null || Parent.Children == null || Parent.Children.Contains(this)); }
        }

        public bool HasEndTime
        {
            get { return RawData.RelativeEndTimeStamp != 0; }
        }

        /// <summary>A call of an unknown method whose end the trace does not hold.</summary>
        public bool IsUnknownAndIncomplete
        {
            get { return FunctionInfo == null && !HasEndTime; }
        }

        public long TotalTime
        {
            get
            {
                bool incomplete = false;
                return GetTotal(ref incomplete);
            }
        }

        public string FullName
        {
            get { return FunctionInfo != null ? FunctionInfo.ToString() : Name; }
        }

        public int Level
        {
            get
            {
                int level = -1;
                for (TraceNode n = Parent; n != null; n = n.Parent)
                    level++;
                return Math.Max(level, 0);
            }
        }

        public string GetParameterName(int index)
        {
            return FunctionInfo?.GetParameterName(index);
        }

        /// <summary>The time of the calls made from this one.</summary>
        public long GetChildrenTime(ref bool incomplete)
        {
            long time = 0;
            if (Children != null)
                foreach (TraceNode child in Children)
                    time += child.GetTotal(ref incomplete);
            return time;
        }

        /// <summary>The time of the call that none of its calls took (its own time).</summary>
        public long GetGap(ref bool incomplete)
        {
            return GetTotal(ref incomplete) - GetChildrenTime(ref incomplete);
        }

        /// <summary>The nodes from below the given ancestor down to this one.</summary>
        public ArrayList GetRelativePath(TraceNode ancestor)
        {
            ArrayList path = new ArrayList();
            for (TraceNode n = this; n != null && n != ancestor; n = n.Parent)
                path.Insert(0, n);
            return path;
        }

        /// <summary>Counts the nodes below each node (CallsInBranch) and the bookmarks of every branch, the node included.</summary>
        public void UpdateBranchInfo(bool onlyVisible)
        {
            uint calls = 0;
            uint bookmarks = IsBookMarked ? 1u : 0u;
            if (Children != null)
            {
                foreach (TraceNode child in Children)
                {
                    if (onlyVisible && !child.IsVisible)
                        continue;
                    child.UpdateBranchInfo(onlyVisible);
                    calls += 1 + child.CallsInBranch;
                    bookmarks += child.BookMarksInBranch;
                }
            }
            CallsInBranch = calls;
            BookMarksInBranch = bookmarks;
        }

        private void CollectDepthFirst(List<TraceNode> nodes, bool onlyVisible)
        {
            nodes.Add(this);
            if (Children != null)
                foreach (TraceNode child in Children)
                    if (!onlyVisible || child.IsVisible)
                        child.CollectDepthFirst(nodes, onlyVisible);
        }

        /// <summary>
        /// Links each node to the nodes before and after it in the comparer's order (the trace order
        /// when null); with onlyVisible only the visible nodes are linked.
        /// </summary>
        public void SetPrevNextInfo(IComparer comparer, bool onlyVisible)
        {
            List<TraceNode> nodes = new List<TraceNode>();
            CollectDepthFirst(nodes, onlyVisible);
            if (comparer != null)
                nodes.Sort((a, b) => comparer.Compare(a, b));
            TraceNode previous = null;
            foreach (TraceNode node in nodes)
            {
                node.PrevNode = previous;
                node.NextNode = null;
                if (previous != null)
                    previous.NextNode = node;
                previous = node;
            }
        }

        /// <summary>The node of the branch whose call starts at the trace entry with this ID.</summary>
        public TraceNode SearchFrom(long id)
        {
            List<TraceNode> nodes = new List<TraceNode>();
            CollectDepthFirst(nodes, false);
            return nodes.Find(n => n.IDStart == id);
        }

        /// <summary>The node of the branch whose call ends at the trace entry with this ID.</summary>
        public TraceNode SearchTo(long id)
        {
            List<TraceNode> nodes = new List<TraceNode>();
            CollectDepthFirst(nodes, false);
            return nodes.Find(n => n.IDEnd == id);
        }

        /// <summary>Collects into results the nodes of the branch whose name matches the searched wildcard pattern.</summary>
        public bool SearchCallstack(SearchEventArgs e, int maxCount, ref Enumerator<TraceNode> results)
        {
            if (results == null)
                results = new Enumerator<TraceNode>();
            List<TraceNode> nodes = new List<TraceNode>();
            CollectDepthFirst(nodes, false);
            foreach (TraceNode node in nodes)
            {
                if (maxCount >= 0 && results.Count >= maxCount)
                    break;
                string name = node.Name;
                if (!string.IsNullOrEmpty(e._searchstring) && name != null && CallTreeNode.Matches(e._searchstring, name, e._caseSensitive))
                    results.Add(node);
            }
            return results.Count > 0;
        }
    }
}
