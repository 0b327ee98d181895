using System;
using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
    // The rest of OperationNode (021 OperationNode.cs): its children are the entries of LocatorInfo2ChildNodes, keyed by locator.
    internal sealed partial class OperationNode
    {
        public List<IParentTreeNode> Children => LocatorInfo2ChildNodes.Values.ToList();

        public void AddChild(IParentTreeNode child)
        {
            child.Parent = this;
            LocatorInfo2ChildNodes[child.LocatorInfo] = child;
        }

        public void Accept(CallTreeReference reference)
        {
            throw new NotSupportedException();
        }
    }
}
