/*
 * A read-only entry preset as included, with the minimum of its own-time-to-runtime range set to
 * OwnTimeThreshold, and ordered just before the plain read-only entry.
 */
using Pelreza.SpeedTrace.TraceProcessing;

namespace TAControlLibrary.FilterControls
{
    public class ReadOnlyItemHotList : ReadOnlyItem
    {
        /// <summary>
        /// Static and read only by the default constructor, so a change affects only entries built
        /// afterwards.
        /// </summary>
        public static double OwnTimeThreshold = 0.01;

        public ReadOnlyItemHotList(ProfileFilterEntry pfe) : base(pfe)
        {
        }

        public ReadOnlyItemHotList()
        {
            Priority = int.MaxValue - 1;
            OwnTimeDivRuntime = new ProfileFilterEntry.RangePercentage();
            ((ProfileFilterEntry.RangeOwnTime)OwnTimeDivRuntime).Minimum = OwnTimeThreshold;
            Included = true;
        }

        public override object Clone()
        {
            return new ReadOnlyItemHotList(base.Clone() as ProfileFilterEntry);
        }
    }
}
