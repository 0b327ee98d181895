// Stand-in for the native product wrapper SpeedTraceDataWrapper (a mixed-mode engine that runs
// inside profiled processes); only the members the parts call. RDTSC gives the machine's
// high-resolution counter, which rises like the CPU time-stamp counter.
using System.Diagnostics;

namespace SpeedTraceDataWrapper
{
    public static class Utilities
    {
        public static ulong RDTSC()
        {
            return (ulong)Stopwatch.GetTimestamp();
        }
    }
}
