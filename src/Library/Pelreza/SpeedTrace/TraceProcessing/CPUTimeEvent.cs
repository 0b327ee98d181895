/*
 * Holds one CPU-time record: thread, raw timestamp, cycle count, a span of trace positions, a
 * merge count and a method id. One static TraceProfileInfo, shared by every instance, supplies the
 * clock speed that turns the raw timestamp into milliseconds and the method table behind Name. It
 * must be set before RelativeTimeMS or AbsoluteStartTime is read. Name returns null while it or
 * its method table is unset.
 */
using System;
namespace Pelreza.SpeedTrace.TraceProcessing
{
    using Pelreza.SpeedTrace.Engine;
    using Pelreza.SpeedTrace.TraceProcessing.Common;

    public class CPUTimeEvent
    {
        public uint threadID;
        public long timeStamp;
        public double cycles;
        /// <summary>
        /// The start begins at long.MaxValue and the end at long.MinValue, so the first
        /// Math.Min/Math.Max merge in CPUTimeEventNode.LightMerge takes the merged event's
        /// positions as they are.
        /// </summary>
        public long startPosition = long.MaxValue;
        public long endPosition = long.MinValue;
        /// <summary>
        /// A fresh event counts as one; LightMerge adds the merged event's count to it.
        /// </summary>
        public uint numberOfCPUEvents = 1;
        public uint methodID;
        /// <summary>
        /// Static and shared by all events; CPUTimeEventNode also reads it through its own
        /// TraceProfilerInfo property.
        /// </summary>
        static TraceProfileInfo traceProfilerInfo;
        byte rule;

        public CPUTimeEvent()
        {
        }
        public static int EntryLength
        {
            get
            {
                return 44;
            }
        }
        /// <summary>
        /// RelativeTimeMS is in milliseconds and is converted to the 100 ns ticks AddTicks counts.
        /// The time is measured from midnight of the current local date.
        /// </summary>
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
                // The integer division by 1000 yields clock ticks per millisecond and drops any
                // fraction. For example, a clock of 2,400,000,000 gives 2,400,000, so a timeStamp
                // of 4,800,000 reads as 2.0 ms.
                double tt = (double)(TraceProfilerInfo.ourClockSpeedLong / (long)1000);
                return ((double)this.timeStamp / tt);
            }
        }
        public string Name
        {
            get
            {
                var mt = TraceProfilerInfo?.MethodTable;
                if (mt == null) return null;
                return mt.GetName(this.methodID);
            }
        }
        public CPUTimeEvent Clone()
        {
            CPUTimeEvent copy = new CPUTimeEvent();
            copy.threadID = this.threadID;
            copy.methodID = this.methodID;
            copy.cycles = this.cycles;
            copy.timeStamp = this.timeStamp;
            copy.startPosition = this.startPosition;
            copy.endPosition = this.endPosition;
            copy.numberOfCPUEvents = this.numberOfCPUEvents;
            copy.Rule = this.Rule;
            return copy;
        }

        public static TraceProfileInfo TraceProfilerInfo
        {
            get { return traceProfilerInfo; }
            set { traceProfilerInfo = value; }
        }

        public byte Rule
        {
            get { return this.rule; }
            set { this.rule = value; }
        }
    }
}
