using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
    /// <summary>
    /// The rest of CallTreeNode4 (021 CallTreeNode4.cs): its contributors (the nodes below it) and the
    /// time spent until the next thread took the processor over (the thread transition), own and with
    /// its children, as the contributors view shows it.
    /// </summary>
    internal partial class CallTreeNode4
    {
        public List<CallTreeNode4> Contributors => Children;

        public long NextThreadTransitionClockTime { get; set; }

        public long NextThreadTransitionCPUTime { get; set; }

        public long NextThreadTransitionClockTimeSum => NextThreadTransitionClockTime + Children.Where(c => c != null).Sum(c => c.NextThreadTransitionClockTimeSum);

        public long NextThreadTransitionCPUTimeSum => NextThreadTransitionCPUTime + Children.Where(c => c != null).Sum(c => c.NextThreadTransitionCPUTimeSum);

        public long NextThreadTransitionClockTimeTotal => NextThreadTransitionClockTimeSum;

        public long NextThreadTransitionCPUTimeTotal => NextThreadTransitionCPUTimeSum;

        public double NextThreadTransitionPercentInThreadClockTime => ClockTotalTime == 0 ? 0d : 100d * NextThreadTransitionClockTime / ClockTotalTime;

        public double NextThreadTransitionPercentInThreadCPUTime => CpuTotalTime == 0 ? 0d : 100d * NextThreadTransitionCPUTime / CpuTotalTime;

        public double NextThreadTransitionPercentInThreadClockTimeSum => ClockTotalTime == 0 ? 0d : 100d * NextThreadTransitionClockTimeSum / ClockTotalTime;

        public double NextThreadTransitionPercentInThreadCPUTimeSum => CpuTotalTime == 0 ? 0d : 100d * NextThreadTransitionCPUTimeSum / CpuTotalTime;
    }
}
