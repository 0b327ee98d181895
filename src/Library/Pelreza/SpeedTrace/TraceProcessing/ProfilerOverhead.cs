namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The measured cost of the profiler itself, in ticks: per black-boxed child call, per traced call
    /// without children, and per CPU-time reading.
    /// </summary>
    public class ProfilerOverhead
    {
        public int TimeBlackboxChildren;
        public int TimeWithoutChildren;
        public int GetCPUTimeOverhead;

        public ProfilerOverhead(int timeBlackboxChildren, int timeWithoutChildren)
        {
            TimeBlackboxChildren = timeBlackboxChildren;
            TimeWithoutChildren = timeWithoutChildren;
        }
    }
}
