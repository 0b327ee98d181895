using System;
using System.Collections.Generic;

namespace TraceViewer
{
    /// <summary>
    /// Never reports a tie, so sorted collections keyed by this comparer keep entries with equal
    /// values instead of dropping them.
    /// </summary>
    public class ComparableComparer<T> : IComparer<T>
    where T : IComparable
    {
        public ComparableComparer()
        {
        }

        public int Compare(T x, T y)
        {
            int res = x.CompareTo(y);
            if (res == 0) //prevent better result if there is a tie from being dropped
                return 1;
            return res;
        }
    }
}
