using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
    /// <summary>The memory pages' shared checks (021 calls them; none of its files declares them).</summary>
    internal static class SharedUtils
    {
        /// <summary>
        /// Longest mean chain of a dictionary's used buckets that still counts as a good spread: above it the
        /// object gets a performance warning. No file gives the shipped limit; 2 is this build's choice.
        /// </summary>
        internal const double MaxMeanEntriesPerBucket = 2.0;

        /// <summary>
        /// True when a dictionary's hash spread is fine. The distribution (HeapSnapshot.LoadBucketDistribution) maps
        /// a bucket's entry count to the number of buckets holding that many entries.
        /// </summary>
        public static bool CheckDictionaryDistribution(Dictionary<int, int> distribution)
        {
            if (distribution == null)
            {
                return true;
            }

            long usedBuckets = distribution.Where(p => p.Key > 0).Sum(p => (long)p.Value);
            if (usedBuckets == 0)
            {
                return true;
            }

            long entries = distribution.Where(p => p.Key > 0).Sum(p => (long)p.Key * p.Value);
            return (double)entries / usedBuckets <= MaxMeanEntriesPerBucket;
        }
    }
}
