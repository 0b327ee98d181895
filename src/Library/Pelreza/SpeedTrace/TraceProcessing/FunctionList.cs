namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The flat function profile: a node whose children are the per-method totals of a
    /// CallerCalleeList.
    /// </summary>
    public class FunctionList : CallTreeNode
    {
    }
}
