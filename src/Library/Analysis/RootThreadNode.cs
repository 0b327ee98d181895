/*
 * Top-level tree nodes keep per-thread stack roots in StackTreeRootNodes, which the constructors
 * create so it starts empty rather than null. The root node keeps one entry per thread id, merging
 * repeats, and drops entries that recorded no calls. The summary node fixes its thread id when it
 * is built.
 */
using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
    internal sealed class RootThreadNode : CallTreeNode2
    {
        public RootThreadNode()
            : base(0)
        {
            StackTreeRootNodes = new List<CallTreeNode2>();
        }

        protected override CallTreeNode2 CreateEmptyNode()
        {
            return new RootThreadNode();
        }

        public override void AddChild(CallTreeNode2 topStackNode)
        {
            // Entries are matched by thread id, so a second top stack node for an already present
            // thread is merged into the existing entry instead of added as a sibling.
            var existing = StackTreeRootNodes.FirstOrDefault(e => Equals(e.ThreadId, topStackNode?.ThreadId));
            if (existing == null)
            {
                StackTreeRootNodes.Add(topStackNode);
                return;
            }

            existing.MergeNode(topStackNode, true, true, false, null, null);
        }

        internal override void PruneEmpty()
        {
            if (StackTreeRootNodes == null)
            {
                return;
            }

            // Only entries with calls are pruned recursively; the ones with zero calls are about
            // to be removed.
            foreach (var stm in StackTreeRootNodes.Where(e => e.numberOfCalls > 0))
            {
                stm.PruneEmpty();
            }

            // ToList takes a snapshot first, because removing from the list while the Where query
            // enumerates it would throw.
            StackTreeRootNodes.Where(e => e.numberOfCalls == 0).ToList().ForEach(e => StackTreeRootNodes.Remove(e));
        }
    }

    internal sealed class ThreadSummaryNode2 : CallTreeNode2
    {
        private readonly long _threadId;

        public ThreadSummaryNode2(long threadId)
            : base(0)
        {
            _threadId = threadId;
            StackTreeRootNodes = new List<CallTreeNode2>();
        }

        protected override CallTreeNode2 CreateEmptyNode()
        {
            // The copy keeps this node's thread id, because ThreadId reads the value fixed at
            // construction.
            return new ThreadSummaryNode2(ThreadId);
        }

        public override string ToString()
        {
            return @"<Thread " + ThreadId + "| # Ch:" + (StackTreeRootNodes?.Count ?? 0) + ">";
        }

        public override long ThreadId => _threadId;

    }

}
