using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// What the async tasks view shows of a task: its method, the threads and the call stacks
    /// where it started and ended, and its state, read from the task's trace node.
    /// </summary>
    public partial class AsyncTaskEntry
    {
        /// <summary>The task's number: the trace entry where it started.</summary>
        public int TaskId
        {
            get { return TraceNode == null ? 0 : (int)TraceNode.IDStart; }
        }

        public uint ThreadEnd
        {
            get { return TraceNode == null ? 0 : TraceNode.RawData.ThreadID; }
        }

        public string FunctionName
        {
            get { return TraceNode?.Name ?? ""; }
        }

        /// <summary>The method that runs the task (the first known method on its stack).</summary>
        public string GoodFunctionName
        {
            get
            {
                for (TraceNode n = TraceNode; n != null; n = n.Parent)
                    if (n.FunctionInfo != null)
                        return n.Name;
                return FunctionName;
            }
        }

        /// <summary>0 error, 1 lingering (never ended), 3 finished.</summary>
        public int Status
        {
            get { return TraceNode == null ? 0 : TraceNode.HasEndTime ? 3 : 1; }
        }

        public CallTreeNode StartCallTreeNode
        {
            get { return TraceNode?.CallTreeNodeLink; }
        }

        public CallTreeNode EndCallTreeNode
        {
            get { return TraceNode?.CallTreeNodeLink; }
        }

        public CallTreeNode GoodFunctionCallTreeNode
        {
            get { return TraceNode?.CallTreeNodeLink; }
        }

        /// <summary>
        /// The call tree nodes of the stack where the task started, innermost first; the async tasks view resolves
        /// them from the recorded stack text (null until it has).
        /// </summary>
        public List<CallTreeNode> StackStart { get; set; }

        /// <summary>The call tree nodes of the stack where the task ended, innermost first.</summary>
        public List<CallTreeNode> StackEnd { get; set; }

        public string StackStartText
        {
            get { return TraceNode?.Stack ?? ""; }
        }

        public string StackEndText
        {
            get { return StackStartText; }
        }
    }
}
