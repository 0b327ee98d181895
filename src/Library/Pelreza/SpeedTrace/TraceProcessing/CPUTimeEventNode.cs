/*
 * Builds a tree of CPU-time nodes, each owning its own CPUTimeEvent. Links are kept through the
 * Parent setter, which removes a node from its old parent's Children and appends it to the new
 * one's; AddChild goes through that setter. LightMerge folds another event's cycles, count and
 * position span into this node's event. Clone copies a node, or a whole subtree, without its
 * parent. Name and FunctionInfo look the method up through the static profile info held on
 * CPUTimeEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    public class CPUTimeEventNode
    { 
        /// <summary>
        /// Each node owns a separate event instance; Clone gives the copy its own clone of it.
        /// </summary>
        public CPUTimeEvent CTE = new CPUTimeEvent();
        private CPUTimeEventNode cPUTimeEventNode;
        private bool isVisible;
        private List<CPUTimeEventNode> children = new List<CPUTimeEventNode>();
        public CPUTimeEventNode()
        {
        }
        public virtual List<CPUTimeEventNode> Children
        {
            get { return children; }
            set { children = value; }
        }
        public virtual void ClearChildren()
        {
            if (this.Children!=null)
            {
                this.Children.Clear();
            }
        }
        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; }
        }

        public CPUTimeEventNode Parent
        {
            get { return this.cPUTimeEventNode; }
            // Re-setting the same parent removes the node and appends it again, so it moves to the
            // end of that parent's Children.
            set
            {
                if (this.cPUTimeEventNode != null)
                    if (this.cPUTimeEventNode.Children != null)
                        this.cPUTimeEventNode.Children.Remove(this);
                value.Children.Add(this);
                this.cPUTimeEventNode = value;
            }
        }
        /// <summary>
        /// Sums cycles and event counts and widens the position span. For example, 100..200 merged
        /// with 50..150 becomes 50..200, with the cycles added together.
        /// </summary>
        public void LightMerge(CPUTimeEvent node)
        {
            this.CTE.cycles += node.cycles;
            this.CTE.numberOfCPUEvents += node.numberOfCPUEvents;
            this.CTE.startPosition = Math.Min(this.CTE.startPosition, node.startPosition);
            this.CTE.endPosition = Math.Max(this.CTE.endPosition, node.endPosition);
        }
        public void LightMerge(CPUTimeEventNode node)
        {
            LightMerge(node.CTE);
        }

        /// <summary>
        /// Assigning Parent moves a node that already has another parent instead of listing it
        /// under both.
        /// </summary>
        public virtual void AddChild(CPUTimeEventNode node)
        {
            if (this.Children == null)
            {
                this.Children = new List<CPUTimeEventNode>(); 
            }
            node.Parent = this;
        }
        /// <summary>
        /// The copy shares no event with the original. Its root has no parent and IsVisible is not
        /// copied. With isRecursive false the copy has no children.
        /// </summary>
        public virtual CPUTimeEventNode Clone(bool isRecursive)
        {
            CPUTimeEventNode copy = new CPUTimeEventNode();
            copy.CTE = this.CTE.Clone();

            if (isRecursive)
            {
                foreach (CPUTimeEventNode child in this.Children)
                {
                    CPUTimeEventNode cn = child.Clone(isRecursive);
                    copy.AddChild(cn);
                }
            }
            return copy;
        }
        /// <summary>
        /// Keeps only the text after the last dot, strips leading '&lt;' and trailing '&gt;', then
        /// wraps it in arrows and writes the result back through ref. For example,
        /// "Ns.Type.&lt;Run&gt;" becomes "-&gt; Run &lt;-".
        /// </summary>
        internal static string UPPERCASE(ref string s)
        {
            string[] ss = s.Split(new char[]{'.'});
            // just the last part
            s = ss[ss.Length - 1];
            s = "-> " + s.TrimStart(new char[]{'<'}).TrimEnd(new char[]{'>'}) + " <-";
            return s;
        }
        public Engine.MemberFunctionInfo FunctionInfo
        {
            get
            {
                // Unlike Name, this reads the static profile info and its MethodTable without a
                // null check, so both must be set.
                return TraceProfilerInfo.MethodTable.GetInfo(this.CTE.methodID);
            }
        }

        private Common.TraceProfileInfo TraceProfilerInfo
        {
            get
            {
                return CPUTimeEvent.TraceProfilerInfo;
            }
        }
        public virtual string Name
        {
            get
            {
                return this.CTE.Name;
            }
        }
        /// <summary>
        /// Returns the nodes from just below parent down to this one, in root-to-leaf order, with
        /// parent itself left out. For example, for A→B→C, C.GetRelativePath(A) gives [B, C]. It
        /// returns null when parent is not a proper ancestor, including when it is null or this
        /// node.
        /// </summary>
        public Object GetRelativePath(CPUTimeEventNode parent)
        {
            ArrayList path = new ArrayList();
            path.Add(this);
            CPUTimeEventNode n = this.Parent;
            while (n != null)
            {
                if (n == parent)
                    return path;

                path.Insert(0, n);

                n = n.Parent;
            }
            return null;
        }
    }
}
