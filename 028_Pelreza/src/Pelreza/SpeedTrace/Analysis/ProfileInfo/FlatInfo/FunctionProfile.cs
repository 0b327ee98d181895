/*
 * Holds the profiling figures for one function on one thread: call counts, recursive calls,
 * suspension time, total and own time, and deltas. It also answers questions about that function
 * through the owning Profile set in TheProfile. GetCallHistory turns the trace records for
 * _methodID into nodes. GetAllCallStacks walks the profile's call tree for nodes carrying this
 * Name. GetCallerCallee looks up caller and callee relations keyed by thread ID and _methodID.
 * TheProfile and _methodID must be set before any of these three methods is called. The CPU time
 * members return zero and ignore writes here, and FunctionCPUProfile overrides them with stored
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using Support;
using Pelreza.SpeedTrace.Analysis.TraceInfo;
using Pelreza.SpeedTrace.Analysis.TraceInfo.HierarchicalInfo;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;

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
        /// Identifier used to query call-history records and caller/callee relations; it is set
        /// internally and has no public property.
        /// </summary>
        internal uint _methodID;

        public FunctionProfile()
		{
			
		}

		#region props

        public Thread Thread
        {
            get { return _thread; }
            set { _thread = value; }
        }

        public long NumberOfCalls
        {
            get { return _numberOfCalls; }
            set { _numberOfCalls = value; }
        }

        public long NumberOfRecursiveCalls
        {
            get { return _numberOfRecursiveCalls; }
            set { _numberOfRecursiveCalls = value; }
        }

        public EventName Name
        {
            get { return _functionName; }
            set { _functionName = value; }
        }

        public Time SuspensionTime
        {
            get { return _suspensionTime; }
            set { _suspensionTime = value; }
        }

        public AggregatedValue TotalTime
        {
            get { return _totalTime; }
            set { _totalTime = value; }
        }

        public AggregatedValue OwnTime
        {
            get { return _ownTime; }
            set { _ownTime = value; }
        }

        /// <summary>
        /// Owning profile that supplies the trace processor, call tree, name and thread lookups,
        /// and analyzed relation data used by the methods below.
        /// </summary>
        internal Profile TheProfile;
		#endregion

        #region  additional props	
		/// <summary>
		/// Plain stored values; nothing in this class computes the deltas.
		/// </summary>
		public long DeltaCalls { get; set; }
		public double DeltaOwnTime { get; set; }
		public double DeltaTotalTime { get; set; }
		#endregion

        /// <summary>
        /// for each invocation in the profile, extracts call-back information (arguments, return value)
        /// </summary>
        /// <param name="thresholdMilliseconds">threshold value in milliseconds</param>
        /// <returns>arguments, thread, returnvalue, time-information, time amount threshold filtered</returns>
        public List<TraceEventNode> GetCallHistory(double thresholdMilliseconds)
        {
            List<TraceEventNode> _res = new List<TraceEventNode>();

            foreach (TraceEventRecord _log in TheProfile.TheTraceProcessor.CallHistoryBlockManager.GetCallHistoryCallbackInformation(_methodID, thresholdMilliseconds))
            {
                TraceEventNode _node;

                // A record with arguments or a return value becomes a TraceEventDataNode carrying
                // both, otherwise a plain TraceEventNode, so callers can test the node type to see
                // whether data was captured.
                if (_log.Args != null || _log.ReturnValue != null)
                {
                    _node = new TraceEventDataNode();
                    ((TraceEventDataNode)_node).Arguments = _log.Args;
                    ((TraceEventDataNode)_node).ReturnValue = _log.ReturnValue;
                }
                else
                    _node = new TraceEventNode();

                _node.TheProfile = TheProfile;
                _node.AbsoluteStartTime = _log.AbsoluteStartTime;
                _node.AbsoluteEndTime = _log.AbsoluteEndTime;
                _node.StartPosition = _log.RelativeStartTime;
                _node.EndPosition = _log.RelativeEndTime;
                // Name and Thread are resolved from the enter event's IDs through the profile, not
                // copied from this object's own fields.
                _node.Name = TheProfile.GetFunctionName(_log.EnterEventLog.MethodID);
                _node.Thread = TheProfile.GetThread(_log.EnterEventLog.ThreadID);
                // Ticks are the enter event's counter difference, converted with the CPU clock
                // frequency; for example StartCounter 1000 and EndCounter 4000 give 3000 ticks.
                long val = _log.EnterEventLog.EndCounter - _log.EnterEventLog.StartCounter;
                _node.TotalTime = new Time((CPUFrequency)CpuClock.Frequency, val);

                _res.Add(_node);
            }

            return _res;
        }

        public List<CallTreeProfileNode> GetAllCallStacks()
        {
            List<CallTreeProfileNode> _res = new List<CallTreeProfileNode>();
            var _root = TheProfile.GetCallTree();

            // Depth-first search from the root; result collects every node whose name matches, in
            // visiting order.
            recSearchMe(_root, ref _res);
            return _res;
        }

        private void recSearchMe(CallTreeProfileNode parent, ref List<CallTreeProfileNode> result)
        {
            // Matching is by reference identity, not value equality, so it relies on the profile
            // sharing one EventName instance per function; a node holding an equal but distinct
            // EventName is not matched.
            if (ReferenceEquals(parent.PerformanceData.Name, Name))
            {
                result.Add(parent);
            }
            // Leaf nodes may have null Children, and this check ends the recursion there.
            if (parent.Children != null)
            {
                foreach (CallTreeProfileNode _child in parent.Children)
                    recSearchMe(_child, ref result);
            }
        }

        /// <summary>
        /// returns the structural call profile to and from this function for 
        /// a specific thread in this PROFILE!
        /// </summary>
        public CallerCalleeProfile GetCallerCallee()
        {
            // The key combines thread ID and method ID, so the result is limited to this function
            // on this Thread, which must be non-null.
            MethodKey _rel = new MethodKey((uint)Thread.ID, _methodID);

            int _d1 = 0;
            // _d1 is a scratch value passed by ref and not read afterwards; the entry for _rel is
            // wrapped together with the profile.
            return new CallerCalleeProfile(TheProfile.AnalyzedData.StructuredFunctionCallerCalleeRelations.GetRelation(ref _d1, false, true, _methodID)[_rel], TheProfile);
        }

        /// <summary>
        /// The base versions report zero CPU time and discard assignments, so a plain
        /// FunctionProfile reads as having no CPU data.
        /// </summary>
        public virtual Time CPUOwnTime
        {
            get { return new Time((CPUFrequency)0, 0); }
            set { }
        }

        public virtual Time CPUTotalTime
        {
            get { return new Time((CPUFrequency)0, 0); }
            set { }
        }

        public virtual double DeltaCPUOwnTime
        {
            get { return 0d; }
            set { }
        }

        public virtual double DeltaCPUTotalTime
        {
            get { return 0d; }
            set { }
        }
    }

    #region CPU proile

    /// <summary>
    /// Variant that stores CPU own and total time and their deltas in auto-properties instead of
    /// returning the base zero values; it is internal to the assembly.
    /// </summary>
    class FunctionCPUProfile : FunctionProfile
    {
        public FunctionCPUProfile() : base() { }

        public override Time CPUOwnTime
        {
            get;
            set;
        }

        public override Time CPUTotalTime
        {
            get;
            set;
        }

        public override double DeltaCPUOwnTime
        {
            get;
            set;
        }

        public override double DeltaCPUTotalTime
        {
            get;
            set;
        }
    }

    #endregion
}
