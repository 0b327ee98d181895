/*
 * Orders DirectoryEntry objects by Name using String.Compare, then multiplies the result by
 * SortDirection so that -1 reverses the order.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace App.Options
{
    public class DirectoryEntryComparer : IComparer<DirectoryEntry>
    {
        public int SortDirection = 1;
        public int Compare(DirectoryEntry x, DirectoryEntry y)
        {
            return (String.Compare(x.Name, y.Name) * SortDirection);
        }
    }
}
