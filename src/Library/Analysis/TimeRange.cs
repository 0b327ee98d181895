namespace Analysis
{
    /// <summary>A pair of numbers used as one dictionary key (two ticks, or two ids that together name a type).</summary>
    internal sealed class TimeRange
    {
        public long StartTicks { get; set; }

        public long EndTicks { get; set; }

        public override bool Equals(object obj)
        {
            TimeRange other = obj as TimeRange;
            return other != null && other.StartTicks == StartTicks && other.EndTicks == EndTicks;
        }

        public override int GetHashCode()
        {
            return StartTicks.GetHashCode() * 31 + EndTicks.GetHashCode();
        }
    }
}
