using System;
using System.Collections;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>
    /// Orders call tree nodes by a column: "Name", "Calls", "OwnTime" or "Duration" (total time, the
    /// default). Equal values are ordered by node ID, so distinct nodes never compare equal.
    /// </summary>
    public class CallTreeNodeComparer : IComparer, IComparer<CallTreeNode>
    {
        public string SortColumn = "Duration";
        public int SortDirection = 1;

        public int Compare(object x, object y)
        {
            return Compare((CallTreeNode)x, (CallTreeNode)y);
        }

        public int Compare(CallTreeNode x, CallTreeNode y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            int result;
            switch (SortColumn)
            {
                case "Name":
                    result = string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
                    break;
                case "Calls":
                    result = x.RawData.Calls.CompareTo(y.RawData.Calls);
                    break;
                case "OwnTime":
                    result = x.RawData.OwnTime_Value.CompareTo(y.RawData.OwnTime_Value);
                    break;
                default:
                    result = x.RawData.MethodTime_Value.CompareTo(y.RawData.MethodTime_Value);
                    break;
            }
            if (result == 0)
                result = x.ID.CompareTo(y.ID);
            return result * SortDirection;
        }
    }
}
