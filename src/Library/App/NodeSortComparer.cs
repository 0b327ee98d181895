using System;
using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// Orders the workspace tree's items by the sort column (given as its text): the size columns
    /// ("Length", "Size") by size, the date columns by time, any other column by name; folders come
    /// before files. SortDirection 1 keeps ascending order, -1 reverses it.
    /// </summary>
    public class NodeSortComparer : IComparer<WorkspaceItem>
    {
        public int SortDirection = 1;
        public string SortColumn;

        public int Compare(WorkspaceItem x, WorkspaceItem y)
        {
            bool xFolder = x is HiddenWorkspaceItem, yFolder = y is HiddenWorkspaceItem;
            if (xFolder != yFolder)
                return xFolder ? -1 : 1;
            int result;
            switch (SortColumn)
            {
                case "Length":
                    result = x.OwnSize.CompareTo(y.OwnSize);
                    break;
                case "Size":
                    result = x.TotalSize.CompareTo(y.TotalSize);
                    break;
                case "Date Modified":
                    result = x.LastWriteTime.CompareTo(y.LastWriteTime);
                    break;
                case "Date created":
                    result = x.LatestWriteTime.CompareTo(y.LatestWriteTime);
                    break;
                default:
                    result = string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
                    break;
            }
            return result * SortDirection;
        }
    }
}
