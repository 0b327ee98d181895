using System;
using System.Collections.Generic;

namespace Analysis
{
    /// <summary>An IComparer over a Comparison delegate (List.BinarySearch takes a comparer, not a delegate).</summary>
    internal sealed class ComparisonComparer<T> : IComparer<T>
    {
        private readonly Comparison<T> comparison;

        public ComparisonComparer(Comparison<T> comparison)
        {
            this.comparison = comparison;
        }

        public int Compare(T x, T y)
        {
            return comparison(x, y);
        }
    }
}
