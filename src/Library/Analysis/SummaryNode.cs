namespace Analysis
{
    /// <summary>A node that sums other nodes' times (CallTreeNode4.AddToSummary) without their children.</summary>
    internal sealed class SummaryNode : CallTreeNode4
    {
    }
}
