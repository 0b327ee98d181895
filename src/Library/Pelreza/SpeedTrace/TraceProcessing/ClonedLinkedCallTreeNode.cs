namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// A copy of a call tree node that a grouped view places under its own parent, keeping the node
    /// it was made from (Link) so that actions on the row reach the original node.
    /// </summary>
    public class ClonedLinkedCallTreeNode : CallTreeNode
    {
        /// <summary>A root for grouped copies (the find results' aggregation), linked to no node.</summary>
        public ClonedLinkedCallTreeNode()
        {
        }

        public ClonedLinkedCallTreeNode(CallTreeNode link)
        {
            Link = link;
            TraceProfilerInfo = link.TraceProfilerInfo;
            RawData = link.RawData.Clone();
            ID = link.ID;
        }

        /// <summary>The node this copy was made from.</summary>
        public CallTreeNode Link { get; }
    }
}
