namespace Analysis
{
    /// <summary>
    /// A node that stands in a contributors tree for a node of another tree: it carries the caller's
    /// function, thread and times (ParentContributor), and the node it refers to.
    /// </summary>
    internal sealed class CallTreeReference : CallTreeNode4
    {
        public CallTreeReference(CallTreeNode4 parentContributor)
        {
            ParentContributor = parentContributor;
            if (parentContributor != null)
            {
                LocatorInfo = parentContributor.LocatorInfo;
                ThreadId = parentContributor.ThreadId;
                OwnClockTime = parentContributor.OwnClockTime;
                OwnCpuTime = parentContributor.OwnCpuTime;
                SampleCount = parentContributor.SampleCount;
                ReferenceNode = parentContributor.ReferenceNode;
            }
        }

        public CallTreeNode4 ParentContributor { get; }

        /// <summary>The node referred to.</summary>
        public CallTreeNode4 ReferredNode { get; set; }
    }
}
