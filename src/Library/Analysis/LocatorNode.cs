/*
 * Holds a locator info value, first and last seen values, and child nodes kept in a dictionary
 * keyed by any object. It fits IParentTreeNode only in form: HasChildren is false and each parent,
 * child, AddChild and Accept member throws NotSupportedException, so callers must reach children
 * through LocatorInfo2ChildNodes rather than the tree interface.
 */
using System;
using System.Collections.Generic;

namespace Analysis
{
    internal sealed class LocatorNode : IParentTreeNode
    {
        public long FirstSeen;
        public long LastSeen;

        /// <summary>
        /// Created once in the constructor and exposed as is, so callers add and remove entries
        /// themselves.
        /// </summary>
        private readonly Dictionary<object, IParentTreeNode>
            locatorInfo2ChildNodes;

        private Pelreza.RuntimeAnalyzer.LocatorInfo locatorInfo;

        public LocatorNode()
        {
            locatorInfo2ChildNodes =
                new Dictionary<object, IParentTreeNode>();
        }

        public Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes =>
            locatorInfo2ChildNodes;

        public Pelreza.RuntimeAnalyzer.LocatorInfo LocatorInfo
        {
            get => locatorInfo;
            set => locatorInfo = value;
        }

        public bool HasChildren => false;

        public
            IParentTreeNode
            Parent
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public
            System.Collections.Generic.List<IParentTreeNode>
            Children => throw new NotSupportedException();

        public
            void AddChild(IParentTreeNode child)
        {
            throw new NotSupportedException();
        }

        public
            void Accept(CallTreeReference reference)
        {
            throw new NotSupportedException();
        }
    }
}
