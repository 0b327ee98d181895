/*
 * Holds one CPU sample (thread, method, cycles and timestamp) and derives its time and method name
 * from the profiler info stored statically on CPUTimeEvent. RelativeTimeMS divides the timestamp
 * by integer ticks per millisecond, and AbsoluteStartTime adds that to today's local midnight.
 */
using System;
namespace Pelreza.SpeedTrace.TraceProcessing
{
    public class CPUTimeEventProfile
    {
        public uint threadID;
        public double cycles;
        public uint methodID;
        public long timeStamp;
        public uint numberOfCPUEvents = 1;
        public CPUTimeEventProfile()
        {
        }
        public DateTime AbsoluteStartTime
        {
            get
            {
                DateTime td = DateTime.Today;
                return td.AddTicks((long)(this.RelativeTimeMS * TimeSpan.TicksPerMillisecond));
            }
        }

        public double RelativeTimeMS
        {
            get
            {
                // Reads the same static profiler info as CPUTimeEvent, so it fails with a null
                // reference if that has not been set.
                double tt = (double)(this.TraceProfilerInfo.ourClockSpeedLong / (long)1000);
                return ((double)this.timeStamp / tt);
            }
        }
        /// <summary>
        /// Unlike CPUTimeEvent.Name, there is no null check, so this throws when the shared
        /// profiler info or its method table is unset.
        /// </summary>
        public string Name
        {
            get
            {
                return this.TraceProfilerInfo.MethodTable.GetName(this.methodID);
            }
        }
        /// <summary>
        /// Holds no state of its own, so setting CPUTimeEvent.TraceProfilerInfo changes it for
        /// every profile.
        /// </summary>
        private Common.TraceProfileInfo TraceProfilerInfo
        {
            get
            {
                return CPUTimeEvent.TraceProfilerInfo;
            }
        }
    }
}
