using System;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>
    /// Orders the entries and groups of the layer breakdown by the column the view sorts by (its column's name
    /// without leading '_'): "ThreadID", "NumberOfCalls", "Frequency", "Layer", "Name", else their own time. The
    /// largest first unless SortDirection is 1.
    /// </summary>
    public class ClockTimeEventComparer : IComparer<BlockInfoClockInfoEntry>, IComparer<AggregationValue>
    {
        public int SortDirection = -1;

        /// <summary>The column sorted by; the view's column names are hidden texts, so mostly "" (own time).</summary>
        public string SortColumn = "";

        public int Compare(BlockInfoClockInfoEntry x, BlockInfoClockInfoEntry y)
        {
            int result;
            switch (SortColumn)
            {
                case "ThreadID":
                    result = x.ThreadID.CompareTo(y.ThreadID);
                    break;
                case "NumberOfCalls":
                    result = x.NumberOfCalls.CompareTo(y.NumberOfCalls);
                    break;
                case "Frequency":
                    result = x.Frequency.CompareTo(y.Frequency);
                    break;
                case "Layer":
                    result = string.Compare(x.Layer, y.Layer, StringComparison.CurrentCulture);
                    break;
                case "Name":
                    result = string.Compare(x.FunctionInfo?.ToString(), y.FunctionInfo?.ToString(), StringComparison.CurrentCulture);
                    break;
                default:
                    result = x.OwnTime.CompareTo(y.OwnTime);
                    break;
            }
            return result * SortDirection;
        }

        public int Compare(AggregationValue x, AggregationValue y)
        {
            return Compare((BlockInfoClockInfoEntry)x, y);
        }
    }
}
