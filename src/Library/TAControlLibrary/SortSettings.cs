using System;
using System.Collections.Generic;
using App.Resources;

namespace TAControlLibrary
{
    /// <summary>
    /// Order of the memory function browser's rows: by name when the sort column is a name
    /// column, else by the memory estimate (230 bytes a call plus the trace data); SortDirection 1
    /// is ascending, -1 descending.
    /// </summary>
    public class SortSettings : IComparer<CellItem>
    {
        public SortSettings()
        {
            SortDirection = -1;
        }

        public string SortColName { get; set; }

        public int SortDirection { get; set; }

        public int Compare(CellItem x, CellItem y)
        {
            if (SortColName != null && SortColName.IndexOf("Name", StringComparison.OrdinalIgnoreCase) >= 0)
                return string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase) * SortDirection;
            return Math.Sign(Memory(x) - Memory(y)) * SortDirection;
        }

        private static double Memory(CellItem item)
        {
            return item.NumberOfHits * 230.0 + item.DataTraceLen;
        }
    }
}
