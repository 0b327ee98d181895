using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
    // CallTreeNode3's IParentTreeNode half (021's file declares the interface but not these members). The allocation
    // stacks tree is inverted: a node's rows below it are its callers (ParentTriggers), as the stacks view shows them.
    internal sealed partial class CallTreeNode3
    {
        /// <summary>The node this one was added under, when a caller set it.</summary>
        public IParentTreeNode Parent { get; set; }

        /// <summary>The callers shown under this node.</summary>
        public List<IParentTreeNode> Children
        {
            get
            {
                lock (ParentTriggers)
                {
                    return ParentTriggers.Values.Cast<IParentTreeNode>().ToList();
                }
            }
        }

        public bool HasChildren
        {
            get
            {
                lock (ParentTriggers)
                {
                    return ParentTriggers.Count > 0;
                }
            }
        }

        /// <summary>Folds another allocation node in (its counts here, its callers under its function: Accumulate).</summary>
        public void AddChild(IParentTreeNode child)
        {
            var node = child as CallTreeNode3;
            if (node != null)
            {
                Accumulate(node);
                node.Parent = this;
            }
        }

        /// <summary>
        /// Contributor references (CallTreeReference) belong to the sampling trees (CallTreeNode4); an allocation
        /// stack has none to take.
        /// </summary>
        public void Accept(CallTreeReference reference)
        {
        }
    }
}
