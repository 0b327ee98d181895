using System.Collections;
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Puts the CPU events of the CPU usage details into the tree's rows: one row per method, summed
    /// over its events, optionally under a row per thread and then per namespace (as GroupingManager
    /// does for the function view's call tree nodes).
    /// </summary>
    public class CPUEventGroupingManager
    {
        private readonly HistoryVirtualTree tree;
        private readonly Dictionary<uint, double> threadCpuTimes = new Dictionary<uint, double>();

        public CPUEventGroupingManager(HistoryVirtualTree tree)
        {
            this.tree = tree;
            AllVisibleRoot = new RootCPUTimeSummaryNode();
        }

        /// <summary>The root whose children are the rows of the tree.</summary>
        public CPUTimeSummaryNode AllVisibleRoot { get; private set; }

        /// <summary>The cycles of each thread of the last grouping.</summary>
        public Dictionary<uint, double> GetThreadCpuTimes()
        {
            return threadCpuTimes;
        }

        public void UpdateGrouping(IEnumerable events, bool perThread, bool perNamespace)
        {
            RootCPUTimeSummaryNode root = new RootCPUTimeSummaryNode();
            Dictionary<string, CPUTimeEventNode> rows = new Dictionary<string, CPUTimeEventNode>();
            threadCpuTimes.Clear();
            foreach (CPUTimeEvent cpuEvent in events ?? new ArrayList())
            {
                double cycles;
                threadCpuTimes.TryGetValue(cpuEvent.threadID, out cycles);
                threadCpuTimes[cpuEvent.threadID] = cycles + cpuEvent.cycles;

                CPUTimeEventNode parent = root;
                string key = "";
                if (perThread)
                {
                    key += cpuEvent.threadID + "/";
                    parent = GetGroup(rows, key, parent, () => new ThreadCPUTimeSummaryNode { GroupName = cpuEvent.threadID.ToString() });
                }
                if (perNamespace)
                {
                    string ns = CPUTimeEvent.TraceProfilerInfo?.MethodTable?.GetInfo(cpuEvent.methodID)?.Namespace ?? "";
                    key += ns + "/";
                    parent = GetGroup(rows, key, parent, () => new NamespaceCPUTimeSummaryNode { GroupName = ns });
                }
                key += cpuEvent.methodID;
                CPUTimeEventNode row;
                if (!rows.TryGetValue(key, out row))
                {
                    row = new CPUTimeEventNode { IsVisible = true };
                    row.CTE = new CPUTimeEvent { threadID = cpuEvent.threadID, methodID = cpuEvent.methodID, timeStamp = cpuEvent.timeStamp, numberOfCPUEvents = 0 };
                    rows[key] = row;
                    parent.AddChild(row);
                }
                row.LightMerge(cpuEvent);
                for (CPUTimeEventNode group = parent; group != null; group = group.Parent)
                    group.LightMerge(cpuEvent);
            }
            AllVisibleRoot = root;
            if (tree != null)
            {
                tree.DataSource = root;
                tree.UpdateRows();
            }
        }

        private static CPUTimeEventNode GetGroup(Dictionary<string, CPUTimeEventNode> rows, string key, CPUTimeEventNode parent, System.Func<CPUTimeSummaryNode> create)
        {
            CPUTimeEventNode group;
            if (!rows.TryGetValue(key, out group))
            {
                group = create();
                group.IsVisible = true;
                group.CTE.numberOfCPUEvents = 0;
                rows[key] = group;
                parent.AddChild(group);
            }
            return group;
        }
    }
}
