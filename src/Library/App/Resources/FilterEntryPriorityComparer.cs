/*
 * Compares filter entries by Priority alone, so sorting with it puts lower Priority values first.
 */
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing;

namespace App.Resources
{
    internal sealed class FilterEntryPriorityComparer : IComparer<FilterEntry>
    {
        public FilterEntryPriorityComparer()
        {
        }

        public int Compare(FilterEntry x, FilterEntry y)
        {
            return x.Priority.CompareTo(y.Priority);
        }
    }
}
