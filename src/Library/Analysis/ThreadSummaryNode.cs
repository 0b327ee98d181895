namespace Analysis
{
    /// <summary>The node of one thread (or of all threads: 0) above the sampled call trees.</summary>
    internal sealed class ThreadSummaryNode : CallTreeNode4
    {
        public ThreadSummaryNode()
        {
        }

        public ThreadSummaryNode(long threadId)
        {
            ThreadId = threadId;
        }
    }
}
