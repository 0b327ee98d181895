using System;
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing;
namespace TAControlLibrary.FilterControls
{
    /// <summary>
    /// Comparer to sort the dataview of profilefilterentries
    /// </summary>
    class ProfileFilterEntryComparer : IComparer<ProfileFilterEntry>
    {
        /// <summary>
        /// Constructor of the comparer
        /// </summary>
        public ProfileFilterEntryComparer()
        {  }

        #region IComparer<ProfileFilterEntry> Members

        /// <summary>
        /// This function compares two ProfileFilterEntry objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">the first ProfileFilterEntry</param>
        /// <param name="y">the second ProfileFilterEntry</param>
        /// <returns>Less than zero: x should appear before y.
        /// Zero: x and y can appear in either order.
        /// Greater than zero: x should appear after y.</returns>
        public int Compare(ProfileFilterEntry x, ProfileFilterEntry y)
        {
            // Ascending priority order, so ReadOnlyItem (Int32.MaxValue) sorts last and the
            // hot-list item (MaxValue-1) just before it. The subtraction can overflow for
            // priorities of opposite sign far apart, e.g. MaxValue minus -2 wraps negative.
            return x.Priority - y.Priority;
        }

        #endregion
    }

    /// <summary>
    /// The readonly item from list of all
    /// </summary>
    public class ReadOnlyItemHotList : ReadOnlyItem
    {
        /// <summary>
        /// Constructor based on profileFilterEntry
        /// </summary>
        /// <param name="pfe">the profileFilterEntry</param>
        public ReadOnlyItemHotList(ProfileFilterEntry pfe)
            : base(pfe)
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        public ReadOnlyItemHotList()
        {
            // One below ReadOnlyItem so the hot list sorts immediately ahead of the plain
            // catch-all entry.
            this.Priority = Int32.MaxValue-1;
            // The range is created as RangePercentage but cast to RangeOwnTime on the next line;
            // that cast must succeed or Minimum is set on null and throws.
            this.OwnTimeDivRuntime = new ProfileFilterEntry.RangePercentage();
            (this.OwnTimeDivRuntime as ProfileFilterEntry.RangeOwnTime).Minimum = DefaultMinimumOwnTime;
            this.Included = true;
        }
        /// <summary>
        /// The minimum for time
        /// </summary>
        public static double DefaultMinimumOwnTime = 0.010;
        /// <summary>
        /// Should return a clone
        /// </summary>
        /// <returns>the clone objecti</returns>
        public override object Clone()
        {
            // Wraps the base clone in the copy constructor so the clone keeps the hot-list type.
            return new ReadOnlyItemHotList(base.Clone() as ProfileFilterEntry);
        }
    }

    /// <summary>
    /// The readonly item from list of all
    /// </summary>
    [Serializable]
    public class ReadOnlyItem : ProfileFilterEntry
    {
        /// <summary>
        /// Constructor based on filterentry
        /// </summary>
        /// <param name="pfe">filterentry</param>
        public ReadOnlyItem(ProfileFilterEntry pfe)
            : base(pfe)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ReadOnlyItem()
        {
            // Largest priority, so this entry sorts after every other entry.
            this.Priority = Int32.MaxValue;
            this.OwnTimeDivRuntime = new ProfileFilterEntry.RangePercentage();
        }

        /// <summary>
        /// Should return a clone
        /// </summary>
        /// <returns>the clone value</returns>
        public override object Clone()
        {
            return new ReadOnlyItem(base.Clone() as ProfileFilterEntry);
        }
    }
}
