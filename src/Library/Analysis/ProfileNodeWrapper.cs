/*
 * Wraps a call-tree node by copying its timing, call-count, thread and locator values, and pairs
 * two nodes so that neither starts null. The root profile view adds nothing to its thread-tree
 * base.
 */
namespace Analysis
{
    internal sealed class ProfileNodeWrapper : CallTreeNode
    {
        public CallTreeNode OriginalNode;

        /// <summary>
        /// Initializes new instance using original data
        /// </summary>
        /// <param name="callInfo"></param>
        public ProfileNodeWrapper(CallTreeNode callInfo)
        {
            OriginalNode = callInfo;
            // If the source is already a wrapper, its stored original is taken instead, so
            // OriginalNode never points at a wrapper no matter how deeply nodes are rewrapped.
            if (callInfo is ProfileNodeWrapper wrapper)
            {
                OriginalNode = wrapper.OriginalNode;
            }

            ClockTimeTotal = callInfo.ClockTimeTotal;
            ClockTimeOwn = callInfo.ClockTimeOwn;
            NumberOfCalls = callInfo.NumberOfCalls;
            RecursiveCalls = callInfo.RecursiveCalls;
            ThreadId = callInfo.ThreadId;
            LocatorInfo = callInfo.LocatorInfo;
            LocatorInfo2ChildNodes = callInfo.LocatorInfo2ChildNodes;
            ReferenceNode = callInfo.ReferenceNode;
        }
    }

    internal sealed class NodePair
    {
        public CallTreeNode CurrentNode;
        public CallTreeNode PreviousNode;

        public NodePair()
        {
            // Both nodes start as empty instances, so callers can read either without a null
            // check.
            PreviousNode = new CallTreeNode();
            CurrentNode = new CallTreeNode();
        }
    }

    internal sealed class RootProfileView : ThreadTreeNode
    {
    }
}
