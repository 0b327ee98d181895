using System;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The synchronisation point of a trace: a wall-clock time and the CPU tick count read at that time.
    /// </summary>
    public class TimePair
    {
        public DateTime Time;
        public long CPUTicks;
    }
}
