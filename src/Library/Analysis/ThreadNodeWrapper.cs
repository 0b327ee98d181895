/*
 * Wraps a CallTreeNode2 as a new node that copies its times, call count and reference node, but
 * answers PathToRoot and LocatorInfo from the wrapped node.
 */
using Pelreza.RuntimeAnalyzer;
using System.Collections.Generic;

namespace Analysis
{
    internal sealed class ThreadNodeWrapper : CallTreeNode2
    {
        public CallTreeNode2 WrappedNode;

        /// <summary>
        /// Wrapping a wrapper stores that wrapper's inner node, so wrappers do not chain.
        /// numberOfCalls is copied only when IsRecursive is false, and Children only when
        /// copyChildren is true.
        /// </summary>
        public ThreadNodeWrapper(CallTreeNode2 node, bool copyChildren = true) : base(0L)
        {
            WrappedNode = node;
            ThreadNodeWrapper wrapper = node as ThreadNodeWrapper;
            if (wrapper != null)
            {
                WrappedNode = wrapper.WrappedNode;
            }
            totalTime = node.totalTime;
            ownTime = node.ownTime;
            if (!IsRecursive)
            {
                numberOfCalls = node.numberOfCalls;
            }
            ReferenceNode = node.ReferenceNode;
            if (copyChildren)
            {
                Children = node.Children;
            }
        }

        public override List<CallTreeNode2> PathToRoot
        {
            get
            {
                return WrappedNode.PathToRoot;
            }
        }

        public override LocatorInfo LocatorInfo
        {
            get
            {
                return WrappedNode.LocatorInfo;
            }
        }
    }
}
