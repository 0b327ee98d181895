using System;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Raised by the trace processor when the profiler's overhead exceeds the measured time of a call.
    /// </summary>
    public class OverheadTooHighEventArgs : EventArgs
    {
        public uint MethodId;
        public long Overhead;
        public long Time;
    }
}
