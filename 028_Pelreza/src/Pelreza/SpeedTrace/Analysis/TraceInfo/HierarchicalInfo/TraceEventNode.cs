using Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;
using System.Collections.Generic;
using System;

namespace Pelreza.SpeedTrace.Analysis.TraceInfo.HierarchicalInfo
{
    /// <summary>
    /// One call or event in a recorded trace, with its subcalls, thread, timing and byte range in
    /// the trace file.
    /// </summary>
    public class TraceEventNode
    {
        private List<TraceEventNode> _children;        
        private Thread _thread;
        private EventName _functionName;
        private Time _totalTime;
        private long _startPosition;
        private long _endPosition;
        private DateTime _absoluteStartTime;
        private DateTime _absoluteEndTime;
        internal Profile TheProfile;  //not serializable 

        public TraceEventNode() {}
        #region Entity Properties
        /// <summary>
        /// The subcalls of this trace event node
        /// </summary>
        public List<TraceEventNode> Children
        {
            get { return _children; }
            set { _children = value; }
        } 

        /// <summary>
        /// The thread the operation was executed on
        /// </summary>
        public Thread Thread
        {
            get { return _thread; }
            set { _thread = value; }
        }

        /// <summary>
        /// The name of the event/function
        /// </summary>
        public EventName Name
        {
            get { return _functionName; }
            set { _functionName = value; }
        }

        /// <summary>
        /// The duration of the trace
        /// </summary>
        public Time TotalTime
        {
            get{ return _totalTime; }
            set {_totalTime = value;}
        }

        /// <summary>
        /// The position of the event in the trace (measured in bytes)
        /// </summary>
        public long StartPosition
        {
            get { return _startPosition; }
            set { _startPosition = value; }
        }

        /// <summary>
        /// The position of the event in the trace (measured in bytes)
        /// </summary>
        public long EndPosition
        {
            get { return _endPosition; }
            set { _endPosition = value; }
        }

        /// <summary>
        /// The absolute start time of the operation represented by this trace event node. 
        /// </summary>
        public DateTime AbsoluteStartTime
        {
            get { return _absoluteStartTime; }
            set { _absoluteStartTime = value; }
        }

        /// <summary>
        /// The absolute end time of the operation represented by this trace event node. 
        /// </summary>
        public DateTime AbsoluteEndTime
        {
            get { return _absoluteEndTime; }
            set { _absoluteEndTime = value; }
        }
        #endregion
        #region Logical Behavior
        /// <summary>
        /// Reopens only the slice of the trace file between StartPosition and EndPosition, so
        /// TheProfile must be set first.
        /// </summary>
        public Trace OpenScope()
        {            
            return TraceResult.OpenTrace(TheProfile.TraceFileName, StartPosition, EndPosition);
        }

        /// <summary>
        /// Only a TraceEventDataNode carries arguments; on a plain node this returns null and the
        /// setter discards the value.
        /// </summary>
        public virtual object[] Arguments { get { var withDataAndArgs = this as TraceEventDataNode; return withDataAndArgs == null ? null : withDataAndArgs.Arguments; } set {} }

        /// <summary>
        /// Returns null unless this is a TraceEventDataNode; assigning on a plain node has no
        /// effect.
        /// </summary>
        public virtual object ReturnValue { get { var withDataAndArgs = this as TraceEventDataNode; return withDataAndArgs == null ? null : withDataAndArgs.ReturnValue; } set { } }

        public string Stack { get; set; }
        #endregion
    }

    /// <summary>
    /// Variant of the node that also stores the arguments and return value of the call.
    /// </summary>
    public class TraceEventDataNode : TraceEventNode
    {
        public TraceEventDataNode() : base() { }

        public override object[] Arguments { get; set; }

        public override object ReturnValue { get; set; }
    }
}
