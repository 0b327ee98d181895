using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The callers and callees of a method at all levels: the callees tree of all its calls
    /// (_allLevels) and every caller profile with its level (AllParents).
    /// </summary>
    public partial class CallerCalleeEntry
    {
        /// <summary>A copy of the entry: the same key, a copy of its node's values, the same callers and callees trees.</summary>
        public CallerCalleeEntry(CallerCalleeEntry other)
            : this(other.Key, other.Node.Clone(true))
        {
            Node.TraceProfilerInfo = other.Node.TraceProfilerInfo;
            foreach (System.Collections.Generic.KeyValuePair<ThreadMethod, MethodProfile> parent in other.Parents)
                Parents[parent.Key] = parent.Value;
            _allLevels = other._allLevels;
        }

        /// <summary>The calls made from the method, all levels deep, merged over all its calls.</summary>
        public CallTreeNode _allLevels;

        /// <summary>Each caller profile of the callers tree with its level (1 for the direct callers).</summary>
        public HashtableEx<MethodProfile, int> AllParents
        {
            get
            {
                HashtableEx<MethodProfile, int> all = new HashtableEx<MethodProfile, int>();
                AddParents(all, Parents, 1);
                return all;
            }
        }

        private static void AddParents(HashtableEx<MethodProfile, int> all, HashtableEx<ThreadMethod, MethodProfile> parents, int level)
        {
            if (parents == null)
                return;
            foreach (MethodProfile parent in parents.Values)
            {
                if (all.ContainsKey(parent))
                    continue;
                all[parent] = level;
                AddParents(all, parent.Parents, level + 1);
            }
        }

        /// <summary>Adds a call of the method to the all-levels trees of its callees and of its callers.</summary>
        internal void AddLevels(CallTreeNode source, uint threadId)
        {
            if (_allLevels == null)
            {
                _allLevels = Node.Clone(false);
                _allLevels.TraceProfilerInfo = Node.TraceProfilerInfo;
            }
            _allLevels.HierarchicLightMerge(source, true);

            HashtableEx<ThreadMethod, MethodProfile> parents = Parents;
            for (CallTreeNode caller = source.Parent; caller != null && caller.RawData.MethodId != 0; caller = caller.Parent)
            {
                ThreadMethod key = new ThreadMethod(threadId, caller.RawData.MethodId);
                MethodProfile profile = parents[key];
                if (profile == null)
                    break;
                if (caller.Parent == null || caller.Parent.RawData.MethodId == 0)
                    break;
                if (profile.Parents == null)
                    profile.Parents = new HashtableEx<ThreadMethod, MethodProfile>();
                ThreadMethod upKey = new ThreadMethod(threadId, caller.Parent.RawData.MethodId);
                MethodProfile up = profile.Parents[upKey];
                if (up == null)
                {
                    up = new MethodProfile { ThreadID = threadId, MethodId = caller.Parent.RawData.MethodId };
                    profile.Parents[upKey] = up;
                }
                up.Add(source.RawData, !source.IsRecursive);
                parents = profile.Parents;
            }
        }
    }
}
