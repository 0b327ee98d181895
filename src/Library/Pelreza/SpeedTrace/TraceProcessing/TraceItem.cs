using Pelreza.SpeedTrace.TraceProcessing.Tracing;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// One decoded entry of the raw trace, as VirtualTraceEntryList yields it: a call or a return of a
    /// method on a thread, with the side data the reader collected before it.
    /// </summary>
    public class TraceItem
    {
        /// <summary>
        /// Raw time of the first entry; time stamps are relative to it.
        /// </summary>
        public static long StartTime;
        public static SavePointManager SavePointManager;
        public static SavePointManagerEx SavePointManagerEx;

        public long rawTimeStamp;
        public uint methodId;
        public uint originalMethodID;
        public uint threadId;
        public int SectionNumber;
        public uint NumberOfBlackBoxedCalls;
        public long CPUTime;
        public bool IsCPUTickFormat;
        /// <summary>
        /// Word index of the entry in the raw trace.
        /// </summary>
        public long Position;
        public VirtualTraceEntryBase CurrentEntry;
        public object[] FunctionArgs;
        public object FunctionResult;
        public long SuspendTimeSpan;
        public long SuspendTimeStamp;
        public long ResumeTimeStamp;
        public ExtendedResumeEntry ExtendedResumeEntry;
        public SyncPoint SyncPoint;

        /// <summary>
        /// Ticks since the first entry; raw times carry the entry tag in their low four bits.
        /// </summary>
        public long timeStamp
        {
            get { return (rawTimeStamp - StartTime) >> 4; }
        }

        public bool IsCall
        {
            get { return CurrentEntry != null && CurrentEntry.isCall; }
        }

        public bool IsReturn
        {
            get { return CurrentEntry != null && CurrentEntry.isReturn; }
        }
    }

    /// <summary>
    /// What a trace item did to the call stack, as the timeline managers are told.
    /// </summary>
    public enum TraceItemRecordType
    {
        MethodEnter = 0,
        MethodExit = 1,
        NativeCallleave = 2,
    }
}
