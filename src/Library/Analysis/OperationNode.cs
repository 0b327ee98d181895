/*
 * Tree node for one file-operation bitmask, with three public counters, a locator and a parent
 * link. Child nodes sit in a dictionary keyed by any object. Names for the mask come from
 * FileEventRecord.FileOperationToName, either for the whole value or bit by bit.
 */
using System.Collections.Generic;
using System.Linq;

using Pelreza.RuntimeAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Microsoft.Diagnostics.Tracing.Parsers.Clr;
using Microsoft.Diagnostics.Tracing;
using System.Windows.Forms;
using Pelreza.Shared.Deobfuscation;

namespace Analysis
{
    sealed internal partial class OperationNode : IParentTreeNode
    {
        public long PrimaryValue = 0;
        public long SecondaryValue = 0;

        public long TertiaryValue = 0;

        private uint operation;
        private readonly Dictionary<object, IParentTreeNode> locatorInfo2ChildNodes;

        private Pelreza.RuntimeAnalyzer.LocatorInfo locatorInfo;
        private IParentTreeNode parent = null;

        public OperationNode()
        {
            this.locatorInfo2ChildNodes = new Dictionary<object, IParentTreeNode>();
        }

        public uint Operation
        {
            get { return this.operation; }
            set { this.operation = value; }
        }

        public string OperationName
        {
            get
            {
                // Passes the whole mask as one value, unlike OperationFlagNames, which passes
                // single bit positions.
                return FileEventRecord.FileOperationToName(this.Operation);
            }
        }
        /// <summary>
        /// Space-separated names of every set bit, lowest bit first; an empty string when Operation
        /// is 0.
        /// </summary>
        public string OperationFlagNames
        {
            get
            {
                var result = new System.Collections.Generic.List<string>();

                for (int i = 0; i < 32; i++)
                {
                    // The name lookup gets the bit index i, not the bit value. For example,
                    // Operation 5 (bits 0 and 2) yields the names for 0 and 2.
                    if ((this.Operation & (1 << i)) > 0)
                    {
                        result.Add(FileEventRecord.FileOperationToName(i));
                    }
                }

                return string.Join(" ", result.ToArray());
            }
        }

        public Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes
        {
            get { return this.locatorInfo2ChildNodes; }
        }
        public Pelreza.RuntimeAnalyzer.LocatorInfo LocatorInfo
        {
            get
            {
                return this.locatorInfo;
            }
            set
            {
                this.locatorInfo = value;
            }
        }
        /// <summary>
        /// Depends only on how many bits Operation has set, not on whether LocatorInfo2ChildNodes
        /// holds any entries.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return HasMultipleFlags(Operation);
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

        /// <summary>
        /// Counts set bits over all 32 positions. For example, 6 (bits 1 and 2) gives true, while 4
        /// and 0 give false.
        /// </summary>
        public static bool HasMultipleFlags(uint e)
        {
            int m = 0;
            for (int p = 0; p < 32; p++)
            {
                if ((e & (1 << p)) != 0)
                {
                    m++;
                }
            }

            return m > 1;
        }

    }
}
