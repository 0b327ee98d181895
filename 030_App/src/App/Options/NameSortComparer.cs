/*
 * Orders DirectoryEntry objects by Name using String.Compare, scaled by SortDirection: 1 keeps
 * ascending order and -1 gives descending.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace App.Options
{
    public class NameSortComparer : IComparer<DirectoryEntry>
    {
        public int SortDirection = 1;
        public int Compare(DirectoryEntry x, DirectoryEntry y)
        {
            return (String.Compare(x.Name, y.Name) * SortDirection);
        }
    }
}
