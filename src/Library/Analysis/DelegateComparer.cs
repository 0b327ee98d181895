/*
 * Wraps a Comparison<T> delegate as an IComparer<T>; Compare is implemented explicitly, so callers
 * reach it only through the interface.
 */
using System;
using System.Collections.Generic;

namespace Analysis
{
    internal sealed class DelegateComparer<T> : IComparer<T>
    {
        private readonly Comparison<T> comparison;

        public DelegateComparer(Comparison<T> comparison)
        {
            this.comparison = comparison;
        }

        int IComparer<T>.Compare(T x, T y)
        {
            return this.comparison(x, y);
        }
    }
}
