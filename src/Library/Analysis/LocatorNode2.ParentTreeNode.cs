using System;
using System.Collections.Generic;

namespace Analysis
{
    // The rest of LocatorNode2 (021 LocatorNode2.cs): a leaf, like LocatorNode and LocatorNode3.
    internal sealed partial class LocatorNode2
    {
        public List<IParentTreeNode> Children => throw new NotSupportedException();

        public void AddChild(IParentTreeNode child)
        {
            throw new NotSupportedException();
        }

        public void Accept(CallTreeReference reference)
        {
            throw new NotSupportedException();
        }
    }
}
