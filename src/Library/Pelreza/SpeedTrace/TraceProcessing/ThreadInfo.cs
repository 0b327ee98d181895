using System.Collections;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The processing state of one traced thread: its open calls in the call tree and in the trace,
    /// and when the thread was first seen.
    /// </summary>
    public class ThreadInfo
    {
        /// <summary>
        /// The open call tree nodes of the thread, innermost on top; the thread's own node is at the bottom.
        /// </summary>
        public Stack CallTreeCallStack = new Stack();

        /// <summary>
        /// The open trace nodes of the thread, innermost on top.
        /// </summary>
        public Stack TraceCallStack = new Stack();

        /// <summary>
        /// The thread's node in the call tree.
        /// </summary>
        public CallTreeNode ThreadNode;

        /// <summary>
        /// The thread's node in the trace.
        /// </summary>
        public TraceNode ThreadTraceNode;

        /// <summary>
        /// The relative time stamp of the thread's last entry.
        /// </summary>
        public long LastTimeStamp;

        /// <summary>
        /// Set by a user trace marker whose return is no frame of its own.
        /// </summary>
        public bool IgnoreNextReturn;

        /// <summary>
        /// The time the thread was first seen, as a file time.
        /// </summary>
        public long CreationTime;
    }
}
