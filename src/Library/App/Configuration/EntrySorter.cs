using System.Collections;
using System.Collections.Generic;

namespace App.Configuration
{
    /// <summary>
    /// Orders rules and layers by their place in the list (Index), ascending for Direction 1 and
    /// descending for -1. Once a sortable column is chosen (ColumnName set; the group column is the
    /// only sortable one), rules are ordered by group first.
    /// </summary>
    public class EntrySorter : IComparer<FilterEntry2>, IComparer
    {
        public EntrySorter()
        {
            Direction = 1;
        }

        public int Direction { get; set; }

        public string ColumnName { get; set; }

        public int Compare(FilterEntry2 x, FilterEntry2 y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -Direction;
            if (y == null) return Direction;
            int result = 0;
            if (!string.IsNullOrEmpty(ColumnName))
                result = x.Group.CompareTo(y.Group);
            if (result == 0)
                result = x.Index.CompareTo(y.Index);
            return result * Direction;
        }

        public int Compare(object x, object y)
        {
            return Compare(x as FilterEntry2, y as FilterEntry2);
        }
    }
}
