using System;
using System.Collections.Generic;

namespace TAControlLibrary.TimeLineControls.Threads
{
    /// <summary>
    /// Used in sorted collections which allow key DUPLICATES !!
    /// </summary>
    public class DuplicateKeyComparer<TKey> : IComparer<TKey> where TKey : IComparable
    {
        #region COMPARERS

        /// <summary>
        /// Constructor for DuplicateKeyComparer class.
        /// </summary>
        public DuplicateKeyComparer()
        {
        }

        /// <summary>
        /// Compare method. Equal keys are never reported as equal.
        /// </summary>
        public int Compare(TKey x, TKey y)
        {
            // x must not be null, since CompareTo is called on it.
            int result = x.CompareTo(y);

            // Equal keys compare as greater, so a sorted collection stores each duplicate as a new
            // entry, and key lookups never match.
            if (result == 0)
                return 1;
            else return result;
        }

        #endregion
    }
}
