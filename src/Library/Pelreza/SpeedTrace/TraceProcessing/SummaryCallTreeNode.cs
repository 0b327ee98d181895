namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// A node that the function view's grouping (GroupingManager) makes to gather the methods of one
    /// group: it holds the sums of its children and stands for no call of its own.
    /// </summary>
    public class SummaryCallTreeNode : CallTreeNode
    {
    }

    /// <summary>The root of all visible (or all hidden) methods of the grouped function view.</summary>
    public class RootSummaryNode : SummaryCallTreeNode
    {
    }

    /// <summary>The group of the methods of one thread.</summary>
    public class ThreadSummaryNode : SummaryCallTreeNode
    {
    }

    /// <summary>The group of the methods of one namespace.</summary>
    public class NamespaceSummaryNode : SummaryCallTreeNode
    {
    }

    /// <summary>The group of the methods of one class.</summary>
    public class ClassSummaryNode : SummaryCallTreeNode
    {
    }
}
