using System.Collections;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Orders the entries of a callers/callees list: by name for the column "Name", else by the
    /// entry's measured values as MethodProfileComparer orders them.
    /// </summary>
    public class CallerCalleeEntryComparer : IComparer
    {
        public string SortColumn = "Name";
        public int SortDirection = 1;

        public int Compare(object x, object y)
        {
            CallerCalleeEntry first = (CallerCalleeEntry)x;
            CallerCalleeEntry second = (CallerCalleeEntry)y;
            if (SortColumn == "Name")
                return string.Compare(first.Name, second.Name) * SortDirection;
            MethodProfileComparer comparer = new MethodProfileComparer { SortColumn = SortColumn, SortDirection = SortDirection };
            return comparer.Compare(first.Node.RawData, second.Node.RawData);
        }
    }
}
