using System;
using System.Collections.Generic;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    /// <summary>
    /// One recorded event of the profiled process: when (time stamp relative to the session's load, and
    /// its time of day), on which thread, how long, with which stack; an exception event adds its type
    /// and message.
    /// </summary>
    internal class EventBase
    {
        public long timestamp;
        public long threadId;
        public long duration;

        public SiteInfo StackSite { get; set; }

        public DateTime AbsoluteTime { get; set; }

        /// <summary>The time stamp the pages sort by (relative to the session's load).</summary>
        public long SortTime
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        public long ThreadId
        {
            get { return threadId; }
            set { threadId = value; }
        }

        public string ExceptionType { get; set; }

        public string ExceptionDescription { get; set; }

        public uint SiteId => StackSite?.SiteId ?? 0u;

        public List<FunctionInfo> Stack => StackSite?.Stack ?? new List<FunctionInfo>();
    }
}
