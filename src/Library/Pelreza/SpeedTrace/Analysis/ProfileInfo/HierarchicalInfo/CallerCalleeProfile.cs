/*
 * Builds the caller/callee view of one method from an entry: each parent MethodProfile and each
 * child call-tree node becomes a FunctionProfile wrapped in a parentless CallTreeProfileNode.
 * convertMethodProfile copies counts and tick values into Time and AggregatedValue objects and
 * computes deltas when reference data exists. CallTreeProfileNode links nodes upward through
 * Parent and downward through Children. It can produce a sorted, flattened list of descendants and
 * a text rendering of the stack from a node up to the root.
 */
using System;
using System.Collections.Generic;
using Shared;
using Pelreza.SpeedTrace.Analysis.BasicTraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.Text;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.FlatInfo;

namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo
{
    public class CallerCalleeProfile
    {
        private List<CallTreeProfileNode> _parentContributors = new List<CallTreeProfileNode>();
        private List<CallTreeProfileNode> _childContributors = new List<CallTreeProfileNode>();
        internal Profile TheProfile;

        internal CallerCalleeProfile(CallerCalleeEntry cce, Profile theProfile)
        {
            TheProfile = theProfile;
            CallTreeNode ownNode = cce.Node;
            // A null Parents leaves ParentContributors empty.
            if (cce.Parents != null)
            {
                foreach (MethodProfile mp in cce.Parents.Values)
                {
                    FunctionProfile pd = convertMethodProfile(theProfile, mp);
                    // These nodes have no parent and no children, so StackAsText on them yields
                    // one line and GetCallContribution an empty list.
                    var ncp = new CallTreeProfileNode(null, pd);
                    ParentContributors.Add(ncp);
                }
            }

            // Without a child list ChildContributors stays empty; converting each child is
            // delegated to the profile.
            if (ownNode.ChildList != null)
            {
                foreach (CallTreeNode cp in ownNode.Children)
                {
                    FunctionProfile pd = theProfile.convertCallTreeNodeToFunction(cp);
                    var ncp = new CallTreeProfileNode(null, pd);
                    ChildContributors.Add(ncp);
                }
            }
        }

        public List<CallTreeProfileNode> ParentContributors
        {
            get { return _parentContributors; }
            set { _parentContributors = value; }
        }

        public List<CallTreeProfileNode> ChildContributors
        {
            get { return _childContributors; }
            set { _childContributors = value; }
        }


        private static FunctionProfile convertMethodProfile(Profile theProfile, MethodProfile mp)
        {
            FunctionProfile pd;
            // Any nonzero CPU time selects FunctionCPUProfile so the CPU figures are kept;
            // otherwise the base class reports them as zero.
            if (mp.CPUTotalTime != 0 || mp.CPUTime != 0)
            {
                var CPUFrequency = TraceProcessorX.ClockSpeed;
                pd = new FunctionCPUProfile
                {
                    CPUOwnTime = new Time(CPUFrequency, mp.CPUTime),
                    CPUTotalTime = new Time(CPUFrequency, mp.CPUTotalTime)
                };
            }
            else
                pd = new FunctionProfile();
            pd._methodID = mp.MethodId;
            pd.NumberOfCalls = mp.Calls;
            // Both aggregates take mp.Calls as their count, so Avg divides each sum by the same
            // number.
            pd.OwnTime = new AggregatedValue(TraceProcessorX.ClockSpeed, mp.OwnTime_MinValue, mp.OwnTime_MaxValue, mp.OwnTime_Value, mp.Calls);
            pd.TotalTime = new AggregatedValue(TraceProcessorX.ClockSpeed, mp.MethodTime_MinValue, mp.MethodTime_MaxValue, mp.MethodTime_Value, mp.Calls);
            pd.SuspensionTime = new Time(TraceProcessorX.ClockSpeed, mp.SuspensionTime);
            pd.Name = theProfile.GetFunctionName(mp.MethodId);
            pd.Thread = theProfile.GetThread(mp.ThreadID);
            pd.NumberOfRecursiveCalls = mp.RecursiveCalls;
	        // Deltas are current minus reference, e.g. 12 calls against 10 in the reference give
	        // DeltaCalls 2. Times are compared in milliseconds: reference ticks are converted at
	        // TraceProfilersInfo's clock speed, while current ticks use
	        // TraceProcessorX.ClockSpeed.
	        if (mp.RawDataReference != null)
	        {
		        pd.DeltaCalls = mp.Calls - mp.RawDataReference.Calls;
		        var frequency = TraceProfilersInfo.InfoReference.ourClockSpeedLong;
                pd.DeltaOwnTime = pd.OwnTime.Sum.ToMilliseconds()
                    - new Time(frequency, mp.RawDataReference.OwnTime).ToMilliseconds();
                pd.DeltaTotalTime = pd.TotalTime.Sum.ToMilliseconds()
                    - new Time(frequency, mp.RawDataReference.MethodTime).ToMilliseconds();
            }

	        return pd;
        }
    }

    /// <summary>
    /// Parent is fixed at construction; Children is a public list that may be null, which both
    /// walks treat as a leaf.
    /// </summary>
    public class CallTreeProfileNode
    {
        private CallTreeProfileNode Parent;
        public List<CallTreeProfileNode> Children;
        public FunctionProfile PerformanceData;

        internal CallTreeProfileNode(CallTreeProfileNode parent, FunctionProfile perfData)
        {
            Parent = parent;
            PerformanceData = perfData;
        }

        /// <summary>
        /// Collects all descendants depth-first, then sorts them ascending by own-time tick sum;
        /// Math.Sign keeps the comparer's result to -1, 0 or 1, and List.Sort is unstable, so ties
        /// may change order.
        /// </summary>
        public List<CallTreeProfileNode> GetCallContribution()
        {
            var result = new List<CallTreeProfileNode>();
            recAddAllChildren(this, ref result);
            result.Sort((x,y) => Math.Sign(x.PerformanceData.OwnTime.Sum.Value - y.PerformanceData.OwnTime.Sum.Value));
            return result;
        }

        private void recAddAllChildren(CallTreeProfileNode node, ref List<CallTreeProfileNode> result)
        {
            if (node.Children == null)
                return;
            foreach (var child in node.Children)
            {
                result.Add(child);
                recAddAllChildren(child, ref result);
            }
        }

        /// <summary>
        /// Walks from this node up to the root, one line per node with the innermost first; the
        /// root, which has no parent, is written as a fixed resource string instead of its name.
        /// </summary>
        public string StackAsText
        {
            get
            {
                var text = new StringBuilder();
                CallTreeProfileNode node = this;
                while (node != null)
                {
                    if (node.Parent != null)
                        text.AppendLine(node.PerformanceData.Name.Text);
                    else
                        text.AppendLine(ResourceStrings.ReadString(2814));
                    node = node.Parent;
                }
                return text.ToString();
            }
        }

    }
}
