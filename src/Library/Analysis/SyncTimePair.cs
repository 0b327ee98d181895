using System;

namespace Analysis
{
    /// <summary>
    /// A time of day and the processor tick count taken at the same moment (at attach), so that the
    /// profiled process's tick time stamps can be turned into times of day and back.
    /// </summary>
    internal sealed class SyncTimePair
    {
        public SyncTimePair(bool takeNow)
        {
            if (takeNow)
            {
                Ticks = (long)SpeedTraceDataWrapper.Utilities.RDTSC();
                Time = DateTime.Now;
            }
        }

        public DateTime Time { get; }

        public long Ticks { get; }
    }
}
