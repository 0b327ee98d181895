using System;
using System.Collections;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Orders CPU time events by the column a view sorts by: the method's name ("Name"), the thread,
    /// the cycles, or else the time stamp.
    /// </summary>
    public class CPUTimeEventComparer : IComparer, IComparer<CPUTimeEvent>, IComparer<CPUTimeEventNode>
    {
        public string SortColumn = "timeStamp";
        public int SortDirection = 1;

        public int Compare(CPUTimeEvent x, CPUTimeEvent y)
        {
            int result;
            switch (SortColumn)
            {
                case "Name":
                    result = string.Compare(x.Name, y.Name, StringComparison.Ordinal);
                    break;
                case "threadID":
                    result = x.threadID.CompareTo(y.threadID);
                    break;
                case "cycles":
                    result = x.cycles.CompareTo(y.cycles);
                    break;
                default:
                    result = x.timeStamp.CompareTo(y.timeStamp);
                    break;
            }
            return result * SortDirection;
        }

        /// <summary>Nodes of the CPU usage details view's grouping compare by their events.</summary>
        public int Compare(CPUTimeEventNode x, CPUTimeEventNode y)
        {
            return Compare(x.CTE, y.CTE);
        }

        public int Compare(object x, object y)
        {
            if (x is CPUTimeEventNode nx && y is CPUTimeEventNode ny)
                return Compare(nx, ny);
            return Compare((CPUTimeEvent)x, (CPUTimeEvent)y);
        }
    }
}
