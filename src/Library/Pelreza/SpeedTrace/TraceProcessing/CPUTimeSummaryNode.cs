namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// A node that the CPU usage details make to gather CPU events (CPUEventGroupingManager): it sums
    /// the cycles of the events below it and stands for no event of its own.
    /// </summary>
    public class CPUTimeSummaryNode : CPUTimeEventNode
    {
        /// <summary>The name of the group: a thread's number or a namespace.</summary>
        public string GroupName;

        public override string Name
        {
            get { return GroupName ?? base.Name; }
        }
    }

    /// <summary>The root of the grouped CPU events.</summary>
    public class RootCPUTimeSummaryNode : CPUTimeSummaryNode
    {
    }

    /// <summary>The CPU events of one thread.</summary>
    public class ThreadCPUTimeSummaryNode : CPUTimeSummaryNode
    {
    }

    /// <summary>The CPU events of the methods of one namespace.</summary>
    public class NamespaceCPUTimeSummaryNode : CPUTimeSummaryNode
    {
    }
}
