/*
 * Holds one call in a hierarchical trace as settable properties: its thread, event name, total
 * time, absolute start and end times, stack text and child nodes. StartPosition and EndPosition
 * mark the call's span in the trace file, which OpenScope reads back using the internal
 * TheProfile. Plain nodes carry no arguments or return value.
 */
using System;
using System.Collections.Generic;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;

namespace Pelreza.SpeedTrace.Analysis.TraceInfo.HierarchicalInfo
{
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
        /// <summary>
        /// Set only from inside the assembly; OpenScope takes the trace file name from it, so it
        /// must be assigned before that call.
        /// </summary>
        internal Profile TheProfile;
        public TraceEventNode()
        {
        }
        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned and a leaf
        /// may have null rather than an empty list.
        /// </summary>
        public List<TraceEventNode> Children
        {
            get
            {
                return _children;
            }
            set
            {
                _children = value;
            }
        }
        public Thread Thread
        {
            get
            {
                return _thread;
            }
            set
            {
                _thread = value;
            }
        }
        public EventName Name
        {
            get
            {
                return _functionName;
            }
            set
            {
                _functionName = value;
            }
        }
        public Time TotalTime
        {
            get
            {
                return _totalTime;
            }
            set
            {
                _totalTime = value;
            }
        }
        /// <summary>
        /// StartPosition and EndPosition go unchanged to TraceResult.OpenTrace as the bounds of
        /// this call's part of the trace file.
        /// </summary>
        public long StartPosition
        {
            get
            {
                return _startPosition;
            }
            set
            {
                _startPosition = value;
            }
        }
        public long EndPosition
        {
            get
            {
                return _endPosition;
            }
            set
            {
                _endPosition = value;
            }
        }
        public DateTime AbsoluteStartTime
        {
            get
            {
                return _absoluteStartTime;
            }
            set
            {
                _absoluteStartTime = value;
            }
        }
        public DateTime AbsoluteEndTime
        {
            get
            {
                return _absoluteEndTime;
            }
            set
            {
                _absoluteEndTime = value;
            }
        }
        /// <summary>
        /// Throws NullReferenceException if TheProfile was never set.
        /// </summary>
        public Trace OpenScope()
        {
            return TraceResult.OpenTrace(TheProfile.TraceFileName, StartPosition, EndPosition);
        }
        /// <summary>
        /// On a plain node the getter yields null and the setter discards its value;
        /// TraceEventDataNode overrides both to store data.
        /// </summary>
        public virtual object[] Arguments
        {
            get
            {
                if (this is TraceEventDataNode)
                {
                    return ((TraceEventDataNode)this).Arguments;
                }
                else
                {
                    return null;
                }
            }
            set
            {
            }
        }

        /// <summary>
        /// As with Arguments, the value is null and ignored here and is stored only by the
        /// TraceEventDataNode override.
        /// </summary>
        public virtual object ReturnValue
        {
            get
            {
                if (this is TraceEventDataNode)
                {
                    return ((TraceEventDataNode)this).ReturnValue;
                }
                else
                {
                    return null;
                }
            }
            set
            {
            }
        }

        public string Stack { get; set; }
    }
}
