using System.Collections;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Compares a trace node with a call start (a long), so a list sorted by IDStart can be binary-searched for
    /// the call a chart point names (written from CallHistoryView's hotspot handler). Either side may be a node
    /// or a start.
    /// </summary>
    public class TraceNodeStartComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return StartOf(x).CompareTo(StartOf(y));
        }

        private static long StartOf(object value)
        {
            TraceNode node = value as TraceNode;
            if (node != null)
                return node.IDStart;
            return value == null ? long.MinValue : System.Convert.ToInt64(value);
        }
    }
}
