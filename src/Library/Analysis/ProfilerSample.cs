/*
 * Plain mutable record of CPU and clock totals, own times, sample count and timestamp, with no
 * logic.
 */
namespace Analysis
{
    internal sealed class ProfilerSample
    {
        public long CpuTotalTime { get; set; }
        public long ClockTotalTime { get; set; }

        /// <summary>
        /// From here down, setters are internal, so only this assembly can change these values.
        /// </summary>
        public int SampleCount { get; internal set; }

        public ulong Timestamp { get; internal set; }

        public long ClockOwnTime { get; internal set; }

        public long CpuOwnTime { get; internal set; }
    }
}
