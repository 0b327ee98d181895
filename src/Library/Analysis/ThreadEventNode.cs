using System.Collections.Generic;
using System.Linq;
using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
    /// <summary>
    /// A frame of the thread events page's stack tree: its children are keyed by locator; it sums the
    /// count, duration and processor time of the thread events whose stacks pass through it, with the
    /// operation of the events counted.
    /// </summary>
    internal sealed class ThreadEventNode : IParentTreeNode
    {
        private readonly Dictionary<object, IParentTreeNode> locatorInfo2ChildNodes = new Dictionary<object, IParentTreeNode>();

        public long Count { get; set; }

        public long Duration { get; set; }

        public long CpuDuration { get; set; }

        public uint Operation { get; set; }

        public string OperationName => ThreadEvent.GetOperationName(Operation);

        public Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes => locatorInfo2ChildNodes;

        public List<IParentTreeNode> Children => locatorInfo2ChildNodes.Values.ToList();

        public LocatorInfo LocatorInfo { get; set; }

        public bool HasChildren => locatorInfo2ChildNodes.Count > 0;

        public IParentTreeNode Parent { get; set; }

        public void AddChild(IParentTreeNode child)
        {
            child.Parent = this;
            locatorInfo2ChildNodes[child.LocatorInfo] = child;
        }

        public void Accept(CallTreeReference reference)
        {
            throw new System.NotSupportedException();
        }
    }
}
