/*
 * A serializable filter entry that by default gets the highest possible priority, so it sorts
 * after every other entry, and that keeps its own type when cloned.
 */
using Pelreza.SpeedTrace.TraceProcessing;
using System;

namespace TAControlLibrary.FilterControls
{
    [Serializable]
    public class ReadOnlyItem : ProfileFilterEntry
    {
        public ReadOnlyItem(ProfileFilterEntry pfe) : base(pfe)
        {
        }

        public ReadOnlyItem()
        {
            Priority = int.MaxValue;
            OwnTimeDivRuntime = new ProfileFilterEntry.RangePercentage();
        }

        public override object Clone()
        {
            return new ReadOnlyItem(base.Clone() as ProfileFilterEntry);
        }
    }
}
