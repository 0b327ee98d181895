/*
 * Holds an operation code, a start/end range and a LocatorInfo as a tree node that cannot be
 * navigated, with its display name looked up through MemoryBlock from the operation code.
 * HasChildren reports false, and Parent, Children, AddChild and Accept all throw
 * NotSupportedException, so any related nodes are kept in the object-keyed LocatorInfo2ChildNodes
 * dictionary instead.
 */
using System;
using System.Collections.Generic;
using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
    internal sealed class LocatorNode3 : IParentTreeNode
    {
        public long RangeStart;
        public long RangeEnd;
        private uint opType;

        private readonly Dictionary<object, IParentTreeNode> locatorInfoToChildNodes;
        private LocatorInfo locatorInfo;

        public LocatorNode3()
        {
            // Created once and handed out by reference, so callers fill it in place and it is
            // never null.
            locatorInfoToChildNodes = new Dictionary<object, IParentTreeNode>();
        }

        public uint OpType
        {
            get => opType;
            set => opType = value;
        }

        public string Name => MemoryBlock.OperationToName(OpType);

        public Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes => locatorInfoToChildNodes;

        public LocatorInfo LocatorInfo
        {
            get => locatorInfo;
            set => locatorInfo = value;
        }

        public bool HasChildren => false;

        public IParentTreeNode Parent { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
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
