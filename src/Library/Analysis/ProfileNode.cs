/*
 * Holds one node of a profiling tree: a call count, an accumulated duration, a 64-bit operation
 * mask, a locator, a parent link and a dictionary of child nodes keyed by arbitrary objects.
 * Setters store values without checks, so callers build and link the tree themselves, and the
 * operation mask drives both the readable description and HasChildren.
 */
using System.Collections.Generic;

namespace Analysis
{
    internal sealed partial class ProfileNode : IParentTreeNode
    {
        private long count = 0;
        private long duration = 0;
        private ulong operation;
        /// <summary>
        /// Created once in the constructor and handed out by reference, so callers add children
        /// straight into this dictionary.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<object, IParentTreeNode> locatorInfo2ChildNodes;
        private Pelreza.RuntimeAnalyzer.LocatorInfo locatorInfo;
        private IParentTreeNode parent;
        public ProfileNode()
        {
            locatorInfo2ChildNodes = new System.Collections.Generic.Dictionary<object, IParentTreeNode>();
        }
        public long Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }
        public long Duration
        {
            get
            {
                return duration;
            }
            set
            {
                duration = value;
            }
        }
        public string OperationDescription
        {
            get
            {
                System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
                // Scans bits 0 to 63 in ascending order, so names come out lowest bit first; for
                // example, Operation 5 yields DescribeOperation(0) then DescribeOperation(2),
                // joined by a space, and a zero mask gives an empty string.
                for (int bit = 0; bit < 64; bit++)
                {
                    // The operand is unsigned, so the greater-than-zero test also holds for bit
                    // 63.
                    if ((Operation & (1ul << bit)) > 0)
                    {
                        names.Add(LockEvent.DescribeOperation(bit));
                    }
                }
                return string.Join(" ", names.ToArray());
            }
        }
        public ulong Operation
        {
            get
            {
                return operation;
            }
            set
            {
                operation = value;
            }
        }
        public System.Collections.Generic.Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes
        {
            get
            {
                return locatorInfo2ChildNodes;
            }
        }
        public Pelreza.RuntimeAnalyzer.LocatorInfo LocatorInfo
        {
            get
            {
                return locatorInfo;
            }
            set
            {
                locatorInfo = value;
            }
        }
        public bool HasChildren
        {
            get
            {
                // True only when at least two operation bits are set; it reads the mask, not the
                // child dictionary.
                return HasMultipleBits(Operation);
            }
        }
        public IParentTreeNode Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }
        private static bool HasMultipleBits(ulong value)
        {
            // Counts every set bit; for example, 5 has two and gives true, while 4 or 0 gives
            // false.
            int setBits = 0;
            for (int bit = 0; bit < 64; bit++)
            {
                if ((value & (1ul << bit)) != 0)
                {
                    setBits++;
                }
            }
            return setBits > 1;
        }
    }
}
