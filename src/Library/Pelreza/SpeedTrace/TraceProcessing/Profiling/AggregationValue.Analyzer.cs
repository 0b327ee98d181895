using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>
    /// A group of the layer breakdown: the column it groups by, its text, and either the groups
    /// below it (Children) or, at the last level, the clock time entries it sums (_events).
    /// </summary>
    public partial class AggregationValue
    {
        public ClockTimeInfoAggregator.ColumnType GroupBy;
        public string Text;
        public List<AggregationValue> Children;
        public List<BlockInfoClockInfoEntry> _events = new List<BlockInfoClockInfoEntry>();
    }
}
