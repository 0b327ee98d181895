using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>Orders the entries and groups of the layer breakdown by their own time, the largest first unless SortDirection is 1.</summary>
    public class ClockTimeEventComparer : IComparer<BlockInfoClockInfoEntry>, IComparer<AggregationValue>
    {
        public int SortDirection = -1;

        public int Compare(BlockInfoClockInfoEntry x, BlockInfoClockInfoEntry y)
        {
            return x.OwnTime.CompareTo(y.OwnTime) * SortDirection;
        }

        public int Compare(AggregationValue x, AggregationValue y)
        {
            return Compare((BlockInfoClockInfoEntry)x, y);
        }
    }
}
