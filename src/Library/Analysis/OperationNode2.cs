using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
    sealed partial class OperationNode2 : IParentTreeNode
    {
        public OperationNode2()
        {
            // The child map is created once here and the field is readonly, so callers can add or
            // remove entries through LocatorInfo2ChildNodes but cannot replace the dictionary
            // itself.
            locatorInfo2ChildNodes = new System.Collections.Generic.Dictionary<object, IParentTreeNode>();
        }
        public uint Operation
        {
            get { return operation; }
            set { operation = value; }
        }
        public string OperationName
        {
            get
            {
                // A throwaway NetworkEvent carries this node's code so that its OperationString
                // property supplies the display name.
                return new NetworkEvent { Operation = this.Operation }.OperationString;
            }
        }
        public string FlagNames
        {
            get
            {
                System.Collections.Generic.List<string> e = new System.Collections.Generic.List<string>();
                // Each of the 32 bits of Operation is tested separately, so the result holds one
                // name per set bit, in order from the lowest bit upward.
                for (int m = 0; m < 32; m++)
                {
                    if (((long)this.Operation & (1 << m)) > 0)
                    {
                        // Bit m is named as the operation code m + 96; for example, Operation = 5
                        // sets bits 0 and 2, giving the names for codes 96 and 98.
                        NetworkEvent p = new NetworkEvent() { Operation = (uint)(m + 96) };
                        e.Add(p.OperationString);
                    }
                }
                // An Operation of zero matches no bit and yields an empty string.
                return string.Join(" ", e.ToArray());
            }
        }
        public long StartTicks;
        public long EndTicks;
        public long TotalTicks;
        uint operation;
        readonly System.Collections.Generic.Dictionary<object, IParentTreeNode> locatorInfo2ChildNodes;
        public System.Collections.Generic.Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes
        {
            get { return locatorInfo2ChildNodes; }
        }
        Pelreza.RuntimeAnalyzer.LocatorInfo locatorInfo;
        public Pelreza.RuntimeAnalyzer.LocatorInfo LocatorInfo
        {
            get { return locatorInfo; }
            set { locatorInfo = value; }
        }
        public bool HasChildren
        {
            // This depends only on the Operation value, not on whether LocatorInfo2ChildNodes
            // holds any entries.
            get { return OperationNode.HasMultipleFlags(this.Operation); }
        }
        IParentTreeNode parent;
        public IParentTreeNode Parent
        {
            get { return parent; }
            set { parent = value; }
        }
    }
}
