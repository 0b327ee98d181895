using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The flat function profile: a node whose children are the per-method totals of a
    /// CallerCalleeList.
    /// </summary>
    public class FunctionList : CallTreeNode
    {
        /// <summary>
        /// Adds to result the functions whose name matches the wildcard pattern (at most
        /// maxResults of them; -1 for all) and tells whether any did.
        /// </summary>
        public bool SearchFunction(string pattern, bool caseSensitive, int maxResults, ref Enumerator<CallTreeNode> result)
        {
            bool found = false;
            foreach (CallTreeNode function in Children)
            {
                if (maxResults >= 0 && result.Count >= maxResults)
                    break;
                if (CallTreeNode.Matches(pattern, function.Name, caseSensitive))
                {
                    result.Add(function);
                    found = true;
                }
            }
            return found;
        }
    }
}
