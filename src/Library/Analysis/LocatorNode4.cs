/*
 * Holds one leaf entry of a parent-linked tree: a count, an exception type name, locator info and
 * a back reference to the parent, all freely settable; every child-related operation either
 * reports none or throws NotSupportedException.
 */
using Pelreza.RuntimeAnalyzer;
using System.Collections.Generic;

namespace Analysis
{
    internal sealed class LocatorNode4 : IParentTreeNode
    {
        private long count;
        private string exceptionType;
        /// <summary>
        /// Created once in the constructor and never replaced, so callers of LocatorInfo2ChildNodes
        /// share and can modify this same dictionary; its entries do not affect HasChildren or
        /// Children.
        /// </summary>
        private readonly Dictionary<object, IParentTreeNode> locatorInfo2ChildNodes;
        private LocatorInfo locatorInfo;
        private IParentTreeNode parent;

        public LocatorNode4()
        {
            locatorInfo2ChildNodes = new Dictionary<object, IParentTreeNode>();
        }

        public long Count
        {
            get { return count; }
            set { count = value; }
        }

        public string ExceptionType
        {
            get { return exceptionType; }
            set { exceptionType = value; }
        }
        public Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes
        {
            get { return locatorInfo2ChildNodes; }
        }
        public LocatorInfo LocatorInfo
        {
            get { return locatorInfo; }
            set { locatorInfo = value; }
        }

        /// <summary>
        /// Always false, even when the dictionary has entries, so tree walkers treat this node as a
        /// leaf.
        /// </summary>
        public bool HasChildren
        {
            get { return false; }
        }

        public IParentTreeNode Parent
        {
            get { return parent; }
            set { parent = value; }
        }


        /// <summary>
        /// Throws rather than returning an empty list; check HasChildren before reading it.
        /// </summary>
        public List<IParentTreeNode> Children
        {
            get { throw new System.NotSupportedException(); }
        }




        public void AddChild(IParentTreeNode child)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Visiting this node is unsupported and throws too.
        /// </summary>
        public void Accept(CallTreeReference reference)
        {
            throw new System.NotSupportedException();
        }
    }
}
