/*
 * For one profiled method, builds a list of its callers and a list of its direct callees, each
 * entry being a parentless CallTreeProfileNode that wraps a FunctionProfile. Caller entries come
 * from the snapshot's ParentMethods statistics and are converted here by convertMethodProfile.
 * Callee entries come from the child nodes of the snapshot's MethodTree and are converted by the
 * Profile's convertCallTreeNodeToFunction. The Profile is passed along so that names and threads
 * can be resolved by ID.
 */
using System.Collections.Generic;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.FlatInfo;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;
using Support;

namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo
{
    public class CallerCalleeProfile
    {
        internal Profile TheProfile;  //not serializable 
        List<CallTreeProfileNode> _parentContributors = new List<CallTreeProfileNode>();
        List<CallTreeProfileNode> _childContributors = new List<CallTreeProfileNode>();


        internal CallerCalleeProfile(ProfileSnapshot methodCaller, Profile theProfile)
        {
            TheProfile = theProfile;
            CallNode mT = methodCaller.MethodTree;
            // A null ParentMethods leaves the caller list empty; only the dictionary's values are
            // read, and its keys are ignored.
            if (methodCaller.ParentMethods != null)
            {
                foreach (MethodStats mp in methodCaller.ParentMethods.Values)
                {
                    Pelreza.SpeedTrace.Analysis.ProfileInfo.FlatInfo.FunctionProfile fp = convertMethodProfile(theProfile, mp);
                    // Nodes are created without a parent, so StackAsText on any of them prints
                    // only "<root>".
                    Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo.CallTreeProfileNode gn = new Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo.CallTreeProfileNode(null, fp);
                    ParentContributors.Add(gn);
                }
            }
            // Without children the callee list stays empty.
            if (mT.Children != null)
            {
                foreach (CallNode mTchild in mT.ChildNodes)
                {
                    Pelreza.SpeedTrace.Analysis.ProfileInfo.FlatInfo.FunctionProfile fp = theProfile.convertCallTreeNodeToFunction(mTchild);
                    Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo.CallTreeProfileNode gn = new Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo.CallTreeProfileNode(null, fp);
                    ChildContributors.Add(gn);
                }
            }
        }

        #region Entity Properties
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
        #endregion

        static FunctionProfile convertMethodProfile(Profile theProfile, MethodStats mp)
        {
            FunctionProfile november;
            // A method counts as CPU-profiled when either of its CPU times is non-zero; a
            // FunctionCPUProfile carrying CPU own and total time is then built, otherwise a plain
            // FunctionProfile.
            if (mp.CpuTime != 0 || mp.CpuSelfTime != 0)
            {
                //CPU profile requested 
                var nipsFrequency = CpuClock.Frequency;
                var en = new FunctionCPUProfile();
                en.CPUOwnTime = new Time(nipsFrequency, mp.CpuSelfTime);
                en.CPUTotalTime = new Time(nipsFrequency, mp.CpuTime);
                november = en;
            }
            else
            {
                november = new FunctionProfile();
            }
            november._methodID = mp.MethodID;
            november.NumberOfCalls = mp.Calls;
            // Min, max and sum are taken directly from the stats, and Calls becomes the divisor
            // that Avg uses.
            november.OwnTime = new AggregatedValue(CpuClock.Frequency, mp.OwnTimeMin, mp.OwnTimeMax, mp.OwnTimeSum, mp.Calls);
            november.TotalTime = new AggregatedValue(CpuClock.Frequency, mp.MethodTimeMin, mp.MethodTimeMax, mp.MethodTimeSum, mp.Calls);
            november.SuspensionTime = new Time(CpuClock.Frequency, mp.SuspensionTime);
            november.Name = theProfile.GetFunctionName(mp.MethodID);
            november.Thread = theProfile.GetThread(mp.ThreadID);
            november.NumberOfRecursiveCalls = mp.RecursiveCalls;
            // When earlier statistics for the same method exist, deltas are computed: calls by
            // subtraction, times in milliseconds. The earlier times are converted with the current
            // trace file's CPUFrequency. For example, a current OwnTime sum of 3000 ticks and an
            // earlier 2000 ticks, both at 1000000, give a DeltaOwnTime of 3 - 2 = 1 ms.
            if (mp.PreviousResourceProfile != null)
            {
                november.DeltaCalls = mp.Calls - mp.PreviousResourceProfile.Calls;
                var nipsFrequency = TraceFileManager.CurrentTraceFile.CPUFrequency;                
                november.DeltaOwnTime = november.OwnTime.Sum.ToMilliseconds() - new Time(nipsFrequency, mp.PreviousResourceProfile.OwnTime).ToMilliseconds();
                november.DeltaTotalTime = november.TotalTime.Sum.ToMilliseconds() - (new Time(nipsFrequency, mp.PreviousResourceProfile.MethodTime)).ToMilliseconds();
            }
            return november;
        }
    }
}
