using System.Collections.Generic;
using System.Linq;
using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
    /// <summary>
    /// A frame of the registry page's stack tree: its children are keyed by locator; it sums the count,
    /// data length and duration of the registry events whose stacks pass through it, and marks the
    /// operations seen as bits (1 &lt;&lt; operation code).
    /// </summary>
    internal sealed class StackNode : IParentTreeNode
    {
        private readonly Dictionary<object, IParentTreeNode> locatorInfo2ChildNodes = new Dictionary<object, IParentTreeNode>();

        public long Count { get; set; }

        public long DataLength { get; set; }

        public long Duration { get; set; }

        public uint Operation { get; set; }

        /// <summary>The names of the operations seen here.</summary>
        public string OperationName
        {
            get
            {
                List<string> names = new List<string>();
                for (int code = 0; code < 32; code++)
                {
                    if ((Operation & (1u << code)) != 0)
                    {
                        names.Add(RegistryEvent.OperationNameFromCode((uint)code));
                    }
                }
                return string.Join(" ", names);
            }
        }

        public string MostCalledOperation => OperationName;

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
