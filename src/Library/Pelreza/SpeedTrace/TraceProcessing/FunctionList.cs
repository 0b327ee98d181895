namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The flat function profile: a node whose children are the per-method totals of a
    /// CallerCalleeList.
    /// </summary>
    public class FunctionList : CallTreeNode
    {
        /// <summary>Collects the functions of the list whose name holds the text; see SearchCallstack.</summary>
        public bool SearchFunction(string text, bool caseSensitive, int maxCount, ref Common.Enumerator<CallTreeNode> results)
        {
            return SearchCallstack(text, caseSensitive, maxCount, ref results);
        }
    }
}
