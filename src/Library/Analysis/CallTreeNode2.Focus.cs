using System;
using System.Collections.Generic;

namespace Analysis
{
    // CallTreeNode2's half its callers use that 021's file lacks (FocusedTraceControl's contributor calculation).
    internal partial class CallTreeNode2
    {
        /// <summary>
        /// The child rows the thread-level subclasses (RootThreadNode, ThreadSummaryNode2) keep their per-thread
        /// roots in: the node's children list (AddChild fills it, ChildList reads it).
        /// </summary>
        protected List<CallTreeNode2> StackTreeRootNodes
        {
            get { return Children; }
            set { Children = value; }
        }

        /// <summary>Marks the node as an ancestor of the focus row (FocusedTraceControl clears it on every contributor).</summary>
        public bool IsAnchestor { get; private set; }

        public void SetIsAnchestor(bool value)
        {
            IsAnchestor = value;
        }

        /// <summary>
        /// The copy of this tree the contributor calculation works on (FocusedTraceControl, on a pool thread).
        /// With a focus filter (anything but "*"), the functions outside it are folded into their nearest kept
        /// ancestor (FilterFocused, after FunctionInfo.IsMatchingFocusFilter was set from the filter); without one
        /// it is a deep copy. In the merged view (not by thread) the copy's root is a thread summary of all
        /// threads (thread 0). <paramref name="step"/> is called once for each node of this tree, as the
        /// caller's progress counts them (CountNodes).
        /// </summary>
        internal CallTreeNode2 CloneAsFlattenedTreeByFocus(CallTreeNode focusNode, string focus, bool byThread, Action step)
        {
            CallTreeNode2 copy;

            if (IsEmptyFocus(focus))
            {
                copy = CloneTree(true, false, null, null);
            }
            else
            {
                copy = FilterFocused(null);
            }

            if (!byThread && copy != null && !(copy is ThreadSummaryNode2) && !(copy is RootThreadNode))
            {
                var root = new ThreadSummaryNode2(0)
                {
                    numberOfCalls = copy.numberOfCalls,
                    ownTime = copy.ownTime,
                    totalTime = copy.totalTime,
                    ReferenceNode = copy.ReferenceNode
                };
                copy.Parent = root;
                copy = root;
            }

            if (step != null)
            {
                Visit(this, step);
            }

            return copy;
        }

        private static bool IsEmptyFocus(string focus)
        {
            return string.IsNullOrWhiteSpace(focus) || focus.Trim('*').Length == 0;
        }

        private static void Visit(CallTreeNode2 node, Action step)
        {
            var stack = new Stack<CallTreeNode2>();
            stack.Push(node);

            while (stack.Count > 0)
            {
                var current = stack.Pop();
                step();

                if (current.Children != null)
                {
                    foreach (var child in current.Children)
                    {
                        stack.Push(child);
                    }
                }
            }
        }
    }
}
