/*
 * Per-function, per-thread profile record holding call counts, own and total time aggregates,
 * suspension time and deltas against reference data, plus queries that reach back into the owning
 * Profile. GetCallHistory turns the trace processor's stored call instances into TraceEventNode
 * objects. GetAllCallStacks walks the profile's call tree for nodes carrying this function's name,
 * and GetCallerCallee looks up caller/callee data by thread and method id. In this base class the
 * CPU-time members read as zero and ignore writes; FunctionCPUProfile overrides them with stored
 * values.
 */
using System.Collections.Generic;
using Pelreza.SpeedTrace.Analysis.BasicTraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo;
using Pelreza.SpeedTrace.Analysis.TraceInfo.HierarchicalInfo;

namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.FlatInfo
{
    public class FunctionProfile
    {
        private Thread _thread;
        private long _numberOfCalls;
        private long _numberOfRecursiveCalls;
        private EventName _functionName;
        private Time _suspensionTime;
        private AggregatedValue _totalTime;
        private AggregatedValue _ownTime;
        /// <summary>
        /// Key used to fetch this function's call history and its caller/callee entry.
        /// </summary>
        internal uint _methodID;
        /// <summary>
        /// Owning profile; every public query method dereferences it, so it must be set before any
        /// of them is called.
        /// </summary>
        internal Profile TheProfile;

        public Thread Thread { get { return _thread; } set { _thread = value; } }
        public long NumberOfCalls { get { return _numberOfCalls; } set { _numberOfCalls = value; } }
        public long NumberOfRecursiveCalls { get { return _numberOfRecursiveCalls; } set { _numberOfRecursiveCalls = value; } }
        public EventName Name { get { return _functionName; } set { _functionName = value; } }
        public Time SuspensionTime { get { return _suspensionTime; } set { _suspensionTime = value; } }
        public AggregatedValue TotalTime { get { return _totalTime; } set { _totalTime = value; } }
        public AggregatedValue OwnTime { get { return _ownTime; } set { _ownTime = value; } }
        public long DeltaCalls { get; set; }
        public double DeltaOwnTime { get; set; }
        public double DeltaTotalTime { get; set; }

        /// <summary>
        /// Builds one node for each recorded call that the history manager returns for this method
        /// and threshold. Calls that carry arguments or a result become TraceEventDataNode, so that
        /// data is kept.
        /// </summary>
        public List<TraceEventNode> GetCallHistory(double thresholdMilliseconds)
        {
            var history = new List<TraceEventNode>();

            var dataEventNodes = TheProfile.TheTraceProcessor.CallHistoryBlockManager.GetHistory(_methodID, thresholdMilliseconds);

            foreach (TraceNode dataEventNode in dataEventNodes)
            {
                TraceEventNode node;
                if (dataEventNode.FunctionArguments != null || dataEventNode.FunctionResult != null)
                {
                    node = new TraceEventDataNode
                    {
                        Arguments = dataEventNode.FunctionArguments,
                        ReturnValue = dataEventNode.FunctionResult
                    };
                }
                else
                    node = new TraceEventNode();
                node.TheProfile = TheProfile;
                node.AbsoluteStartTime = dataEventNode.AbsoluteStartTime;
                node.AbsoluteEndTime = dataEventNode.AbsoluteEndTime;
                node.StartPosition = dataEventNode.IDStart;
                node.EndPosition = dataEventNode.IDEnd;
                // Name and thread are looked up through the owning profile from the raw record's
                // ids.
                node.Name = TheProfile.GetFunctionName(dataEventNode.RawData.MethodID);
                node.Thread = TheProfile.GetThread(dataEventNode.RawData.ThreadID);
                // Total time is the call's duration less its suspension, in ticks.
                bool incomplete = false;
                long duration = dataEventNode.GetTotal(ref incomplete);
                // Ticks are bound to TraceProcessorX.ClockSpeed, so millisecond conversion on the
                // node uses that rate.
                node.TotalTime = new Time(TraceProcessorX.ClockSpeed, duration);
                history.Add(node);
            }
            return history;
        }

        /// <summary>
        /// Returns the matching nodes of the profile's whole call tree in depth-first pre-order,
        /// with the root tested first.
        /// </summary>
        public List<CallTreeProfileNode> GetAllCallStacks()
        {
            var result = new List<CallTreeProfileNode>();
            CallTreeProfileNode parent = TheProfile.GetCallTree();
            recSearchMe(parent, ref result);
            return result;
        }

        private void recSearchMe(CallTreeProfileNode parent, ref List<CallTreeProfileNode> result)
        {
            // EventName defines no == operator, so this compares references: a node matches only
            // when it holds the same EventName instance.
            if (parent.PerformanceData.Name == Name)
                result.Add(parent);
            // A null Children list is treated as a leaf; the recursion goes one level deeper for
            // each tree level.
            if (parent.Children != null)
            {
                foreach (var child in parent.Children)
                    recSearchMe(child, ref result);
            }
        }

        /// <summary>
        /// Wraps the entry stored for this thread and method together with this profile; Thread
        /// must be set, and its ID is cast to uint for the key.
        /// </summary>
        public CallerCalleeProfile GetCallerCallee()
        {
            var search = new ThreadMethod((uint)Thread.ID, _methodID);
            int index = 0;
            return new CallerCalleeProfile(this.TheProfile.AnalyzedData.CallerCallee[search], TheProfile);
        }

        /// <summary>
        /// The base class has no CPU data: each get returns a new zero Time with zero frequency,
        /// and each set discards the value.
        /// </summary>
        public virtual Time CPUOwnTime
        {
            get { return new Time(0, 0); }
            set { }
        }

        public virtual Time CPUTotalTime
        {
            get { return new Time(0, 0); }
            set { }
        }

        public virtual double DeltaCPUOwnTime
        {
            get { return 0.0; }
            set {  }
        }

        public virtual double DeltaCPUTotalTime
        {
            get { return 0.0; }
            set { }
        }
    }

    /// <summary>
    /// Variant created when CPU times are nonzero; its auto-properties keep the values the base
    /// class discards.
    /// </summary>
    class FunctionCPUProfile : FunctionProfile
    {
        public override Time CPUOwnTime { get; set; }
        public override Time CPUTotalTime { get; set; }
        public override double DeltaCPUOwnTime { get; set; }
        public override double DeltaCPUTotalTime { get; set; }
    }
}
