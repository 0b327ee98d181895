namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>
    /// A group of clock timeline records (by thread, layer, namespace…) whose values are the sums of
    /// the records below it; a record's Parent.
    /// </summary>
    public partial class AggregationValue : BlockInfoClockInfoEntry2
    {
    }
}
