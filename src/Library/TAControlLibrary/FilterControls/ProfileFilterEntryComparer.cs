/*
 * Orders filter entries by ascending Priority, so entries given near-maximum priorities, such as
 * the read-only ones, sort last.
 */
using Pelreza.SpeedTrace.TraceProcessing;
using System.Collections.Generic;

namespace TAControlLibrary.FilterControls
{
    sealed class ProfileFilterEntryComparer : IComparer<ProfileFilterEntry>
    {
        public ProfileFilterEntryComparer()
        {
        }

        public int Compare(ProfileFilterEntry x, ProfileFilterEntry y)
        {
            return x.Priority.CompareTo(y.Priority);
        }
    }
}
