using System.Collections.Generic;
using Infralution.Controls.VirtualTree;

namespace Analysis
{
    /// <summary>
    /// Groups the function nodes of a sampled call tree for display: under one row per thread
    /// (ThreadSummaryNode), per namespace and per class (FunctionRowItem), optionally merging the nodes
    /// of one function. Each group row sums the times of the nodes below it. The nodes themselves are
    /// not changed; a merged function gets a copy.
    /// </summary>
    internal sealed class CallTreeFilter
    {
        private readonly VirtualTree tree;

        public CallTreeFilter(VirtualTree tree)
        {
            this.tree = tree;
            ResultRoot = new FunctionRowItem("<All>");
        }

        public FunctionRowItem ResultRoot { get; private set; }

        public FunctionRowItem ParentContributor => ResultRoot;

        public void UpdateTotalRows(List<CallTreeNode4> nodes, bool byThread, bool byNamespace, bool byClass, bool mergeFunctions)
        {
            ApplyGrouping(nodes, byThread, byNamespace, byClass, mergeFunctions);
        }

        public void ApplyGrouping(List<CallTreeNode4> nodes, bool byThread, bool byNamespace, bool byClass, bool mergeFunctions)
        {
            ResultRoot = new FunctionRowItem("<All>");
            if (nodes == null)
            {
                return;
            }
            tree?.SuspendDataUpdate();
            try
            {
                foreach (CallTreeNode4 node in nodes)
                {
                    if (node == null)
                    {
                        continue;
                    }
                    List<CallTreeNode4> path = new List<CallTreeNode4> { ResultRoot };
                    CallTreeNode4 parent = ResultRoot;
                    if (byThread)
                    {
                        parent = GetGroup(parent, "thread:" + node.ThreadId, () => new ThreadSummaryNode(node.ThreadId));
                        path.Add(parent);
                    }
                    string nameSpace = node.LocatorInfo?.FunctionInfo?.Namespace;
                    if (byNamespace)
                    {
                        string key = string.IsNullOrEmpty(nameSpace) ? "<no namespace>" : nameSpace;
                        parent = GetGroup(parent, "ns:" + key, () => new FunctionRowItem(key) { ThreadId = node.ThreadId });
                        path.Add(parent);
                    }
                    if (byClass)
                    {
                        string className = node.LocatorInfo?.FunctionInfo?.ClassName;
                        string key = (string.IsNullOrEmpty(nameSpace) ? string.Empty : nameSpace + ".") + (string.IsNullOrEmpty(className) ? "<no class>" : className);
                        parent = GetGroup(parent, "class:" + key, () => new FunctionRowItem(key) { ThreadId = node.ThreadId });
                        path.Add(parent);
                    }
                    AddNode(parent, node, mergeFunctions);
                    foreach (CallTreeNode4 group in path)
                    {
                        Accumulate(group, node);
                    }
                }
                CallTreeNode4.IsDirty = true;
            }
            finally
            {
                tree?.ResumeDataUpdate();
            }
        }

        private static CallTreeNode4 GetGroup(CallTreeNode4 parent, string key, System.Func<CallTreeNode4> create)
        {
            IParentTreeNode group;
            if (!parent.LocatorInfo2ChildNodes.TryGetValue(key, out group))
            {
                CallTreeNode4 created = create();
                created.SetParentNode(parent);
                parent.LocatorInfo2ChildNodes[key] = created;
                return created;
            }
            return (CallTreeNode4)group;
        }

        private static void AddNode(CallTreeNode4 parent, CallTreeNode4 node, bool mergeFunctions)
        {
            string function = node.LocatorInfo?.FunctionInfo?.FullQualifiedMethodName;
            if (!mergeFunctions || function == null)
            {
                parent.LocatorInfo2ChildNodes[node] = node;
                return;
            }
            IParentTreeNode existing;
            if (parent.LocatorInfo2ChildNodes.TryGetValue("fn:" + function, out existing))
            {
                Accumulate((CallTreeNode4)existing, node);
                return;
            }
            CallTreeNode4 merged = node.CopyNode(true, false, null, false, false, null);
            parent.LocatorInfo2ChildNodes["fn:" + function] = merged;
        }

        private static void Accumulate(CallTreeNode4 group, CallTreeNode4 node)
        {
            group.CpuTime += node.CpuTime;
            group.ClockTime += node.ClockTime;
            group.CpuTotalTime += node.CpuTotalTime;
            group.ClockTotalTime += node.ClockTotalTime;
            group.OwnCpuTime += node.OwnCpuTime;
            group.OwnClockTime += node.OwnClockTime;
            group.SampleCount += node.SampleCount;
        }
    }
}
