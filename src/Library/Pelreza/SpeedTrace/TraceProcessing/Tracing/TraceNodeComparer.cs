using System;
using System.Collections;

namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
    /// <summary>
    /// Orders trace nodes by a column: "Name", "Duration" or "IDStart" (position in the trace, the
    /// default). Equal values are ordered by position.
    /// </summary>
    public class TraceNodeComparer : IComparer, System.Collections.Generic.IComparer<TraceNode>
    {
        public string SortColumn = "IDStart";
        public int SortDirection = 1;

        public int Compare(object x, object y)
        {
            TraceNode a = (TraceNode)x;
            TraceNode b = (TraceNode)y;
            if (ReferenceEquals(a, b))
                return 0;
            if (a == null)
                return -1;
            if (b == null)
                return 1;
            int result = 0;
            switch (SortColumn)
            {
                case "Name":
                    result = string.Compare(a.Name, b.Name, StringComparison.CurrentCulture);
                    break;
                case "Duration":
                    bool incomplete = false;
                    result = a.GetTotal(ref incomplete).CompareTo(b.GetTotal(ref incomplete));
                    break;
            }
            if (result == 0)
                result = a.IDStart.CompareTo(b.IDStart);
            return result * SortDirection;
        }

        public int Compare(TraceNode x, TraceNode y)
        {
            return Compare((object)x, (object)y);
        }
    }
}
