using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The callers/callees list as the view works on it: the filter whose rules mark the entries of every list,
    /// the flat or hierarchical form, and the entry that merges several selected methods into one.
    /// </summary>
    public partial class CallerCalleeList
    {
        public static FilterList<ProfileFilterEntry> Filter = new FilterList<ProfileFilterEntry>();

        /// <summary>True while the callers and callees are listed one level deep only.</summary>
        public static bool UseFlatHierarchy;

        public static void SetFilter(List<ProfileFilterEntry> entries)
        {
            Filter = FilterList<ProfileFilterEntry>.Create(entries);
        }

        /// <summary>Adds the entry's calls, callers and callees to the entry kept under the given thread and method.</summary>
        public void Merge(CallerCalleeEntry entry, uint threadId, uint methodId)
        {
            ThreadMethod key = new ThreadMethod(threadId, methodId);
            CallerCalleeEntry target = this[key];
            if (target == null)
            {
                CallTreeNode node = entry.Node.Clone(false);
                node.TraceProfilerInfo = entry.Node.TraceProfilerInfo;
                node.RawData = new MethodProfile { ThreadID = threadId, MethodId = methodId };
                target = new CallerCalleeEntry(key, node);
                this[key] = target;
            }
            target.Node.LightMerge(entry.Node);
            foreach (CallTreeNode callee in entry.Node.Children)
                target.Node.GetOrCreateChild(threadId, callee.RawData.MethodId).LightMerge(callee);
            foreach (KeyValuePair<ThreadMethod, MethodProfile> parent in entry.Parents)
            {
                MethodProfile profile = target.Parents[parent.Key];
                if (profile == null)
                    target.Parents[parent.Key] = profile = new MethodProfile { ThreadID = threadId, MethodId = parent.Value.MethodId };
                profile.Add(parent.Value);
            }
            if (entry._allLevels != null)
            {
                if (target._allLevels == null)
                    target._allLevels = target.Node.Clone(false);
                target._allLevels.HierarchicLightMerge(entry._allLevels, true);
            }
        }

        /// <summary>Replaces the measured values of the entry of the profile's thread and method.</summary>
        public void SetMethodProfile(MethodProfile profile)
        {
            CallerCalleeEntry entry = this[new ThreadMethod(profile.ThreadID, profile.MethodId)];
            if (entry != null)
                entry.Node.RawData = profile;
        }
    }
}
