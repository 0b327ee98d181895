namespace Profiling
{
    /// <summary>
    /// Called by ProfilerSampler after each stage of a measurement, with the values measured so far.
    /// </summary>
    public delegate void MeasurementListener(ProfilerMeasurement measurement);

    /// <summary>
    /// What the profiler's own work costs per call, in time-stamp-counter ticks (RDTSC).
    /// </summary>
    public class ProfilerMeasurement
    {
        /// <summary>Ticks an enter hook spends after taking its time stamp, which the trace then
        /// counts as the callee's time: the median of the batch averages (SD) and the whole run's
        /// ticks over its calls (WCTC).</summary>
        public long UncoveredEnterTimeSD;
        public long UncoveredEnterTimeWCTC;
        /// <summary>Ticks a leave hook spends before taking its time stamp, measured the same two ways.</summary>
        public long UncoveredLeaveTimeSD;
        public long UncoveredLeaveTimeWCTC;
        /// <summary>Ticks a whole call of the enter hook, and of the leave hook, adds to a call.</summary>
        public long CPUCallOverheadEnter;
        public long CPUCallOverheadLeave;
        /// <summary>Ticks to read the CPU time used so far.</summary>
        public long CPUTime;
        /// <summary>Ticks to take and release a spinning lock, and a monitor lock.</summary>
        public long FastLocks;
        public long SafeLocks;
    }
}
