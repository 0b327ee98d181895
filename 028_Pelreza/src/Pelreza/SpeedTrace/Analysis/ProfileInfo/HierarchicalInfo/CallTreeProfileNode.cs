/*
 * A node in a call tree that holds one function's profile, a link to its parent and its child
 * nodes. GetCallContribution flattens every descendant, but not the node itself, into one list
 * sorted by own-time sum. StackAsText follows parent links upward to print the call stack.
 */
using System.Collections.Generic;
using System.Text;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.FlatInfo;

namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo
{
    public class CallTreeProfileNode
    {
        CallTreeProfileNode Parent;
        public List<CallTreeProfileNode> Children;
        public FunctionProfile PerformanceData;

        internal CallTreeProfileNode(CallTreeProfileNode parent, FunctionProfile perfData)
        {
            this.Parent = parent;
            this.PerformanceData = perfData;
        }

        public List<CallTreeProfileNode> GetCallContribution()
        {
            List<CallTreeProfileNode> calleeContribution = new List<CallTreeProfileNode>();
            recAddAllChildren(this, ref calleeContribution);
            // Sign turns the long difference into -1, 0 or 1, which is a valid int comparison
            // result, so the smallest own-time sum comes first; List.Sort is unstable, so equal
            // sums may lose their depth-first order.
            calleeContribution.Sort((x, y) => System.Math.Sign(x.PerformanceData.OwnTime.Sum.Value - y.PerformanceData.OwnTime.Sum.Value));
            return calleeContribution;
        }

        /// <summary>
        /// Depth first, so each node is followed by its own subtree. A node whose Children is null
        /// is treated as a leaf.
        /// </summary>
        void recAddAllChildren(CallTreeProfileNode node, ref List<CallTreeProfileNode> result)
        {
            if (node.Children == null)
                return;
            foreach (CallTreeProfileNode child in node.Children)
            {
                result.Add(child);
                recAddAllChildren(child, ref result);
            }
        }

        public string StackAsText
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Lines run from this node up to the root, innermost first; a node with no parent
                // prints "<root>" instead of its name, so that node's PerformanceData is never
                // read.
                for (CallTreeProfileNode n = this; n != null; n = n.Parent)
                    if (n.Parent != null)
                        sb.AppendLine(n.PerformanceData.Name.Text);
                    else
                        sb.AppendLine("<root>");
                return sb.ToString();
            }
        }
    }
}
