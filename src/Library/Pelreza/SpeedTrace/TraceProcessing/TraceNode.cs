using System;
using System.Collections;
using System.Text;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// One call in the chronological trace: where it starts and ends in the raw trace (IDStart, IDEnd),
    /// its times, arguments and result, and the calls it made (Children).
    /// </summary>
    public partial class TraceNode
    {
        public static event WasCanceledDelegate WasCanceled;

        public TraceNodeRawData RawData = new TraceNodeRawData();
        public long IDStart;
        public long IDEnd;
        public uint InstanceID;
        /// <summary>
        /// Time the trace was suspended during the call.
        /// </summary>
        public long ProfilerOverhead;
        public object[] FunctionArguments;
        public object FunctionResult;
        public TraceNode Parent;
        public TraceProfileInfo TraceProfilerInfo;
        /// <summary>
        /// The number of nodes below this one.
        /// </summary>
        public uint CallsInBranch;

        private ArrayList _children;

        public ArrayList Children
        {
            get { return _children; }
        }

        public ArrayList VisibleChildren
        {
            get { return _children ?? (_children = new ArrayList()); }
        }

        public void AddChild(TraceNode child)
        {
            child.Parent = this;
            VisibleChildren.Add(child);
            for (TraceNode node = this; node != null; node = node.Parent)
                node.CallsInBranch += 1 + child.CallsInBranch;
        }

        public string Name
        {
            get { return TraceProfilerInfo?.MethodTable?.GetName(RawData.MethodID); }
        }

        public MemberFunctionInfo FunctionInfo
        {
            get { return TraceProfilerInfo?.MethodTable?.GetInfo(RawData.MethodID); }
        }

        public string FunctionArgumentsAsText
        {
            get
            {
                if (FunctionArguments == null)
                    return "";
                StringBuilder text = new StringBuilder();
                foreach (object argument in FunctionArguments)
                {
                    if (text.Length > 0)
                        text.Append(", ");
                    text.Append(argument == null ? "null" : argument.ToString());
                }
                return text.ToString();
            }
        }

        public string FunctionResultAsText
        {
            get { return FunctionResult == null ? "" : FunctionResult.ToString(); }
        }

        /// <summary>
        /// The duration of the call less its suspension; a call that never returned (incomplete)
        /// lasts to the end of the trace.
        /// </summary>
        public long GetTotal(ref bool incomplete)
        {
            long end = RawData.RelativeEndTimeStamp;
            if (end == 0)
            {
                incomplete = true;
                end = TraceProfilerInfo == null ? RawData.RelativeStartTimeStamp : TraceProfilerInfo.RelativeTraceEndTime;
            }
            return end - RawData.RelativeStartTimeStamp - ProfilerOverhead;
        }

        public DateTime AbsoluteStartTime
        {
            get { return TraceProfilerInfo.GetAbsoluteTime(RawData.RelativeStartTimeStamp); }
        }

        public DateTime AbsoluteEndTime
        {
            get
            {
                bool incomplete = false;
                return TraceProfilerInfo.GetAbsoluteTime(RawData.RelativeStartTimeStamp + GetTotal(ref incomplete) + ProfilerOverhead);
            }
        }

        /// <summary>
        /// The calls open at this call, from the thread's first call down to this one, one per line.
        /// </summary>
        public string Stack
        {
            get
            {
                StringBuilder text = new StringBuilder();
                for (TraceNode node = this; node != null && node.RawData.MethodID != 0; node = node.Parent)
                    text.Insert(0, node.Name + Environment.NewLine);
                return text.ToString();
            }
        }

        internal static bool IsCanceled(object sender)
        {
            return WasCanceled != null && WasCanceled(sender);
        }

        public override string ToString()
        {
            return Name ?? RawData.MethodID.ToString();
        }
    }

    /// <summary>
    /// The thread, method and relative start and end time stamps of a trace node.
    /// </summary>
    public class TraceNodeRawData
    {
        public uint ThreadID;
        public uint MethodID;
        public long RelativeStartTimeStamp;
        public long RelativeEndTimeStamp;
    }
}
