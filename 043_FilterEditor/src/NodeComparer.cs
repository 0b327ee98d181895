using System;
using System.Collections.Generic;

namespace FilterEditor
{
    // Comparer.
    class NodeComparer : IComparer<TreeNode>
    {
        // Default comparing function.
        public string SortKey = "Name";

        // Comparing on the basis of parameters.
        // Sortorder == 1: Ascending
        // Sortorder == -1: Descending
        public int Direction = 1;

        // compare method.
        public int Compare(TreeNode x, TreeNode y)
        {
            string sortKey = SortKey;
            if (sortKey == "Name")
            {
                return String.Compare(x.Name, y.Name) * Direction;
            }
            // Any key other than "Name" or these two pooled keys leaves every pair equal, so
            // sorting keeps no defined order.
            if (sortKey == StringPool.ReadString(3857) || sortKey == StringPool.ReadString(3775))
            {
                // Math.Sign keeps the result in -1..1 so a long difference never has to fit an
                // int; Direction -1 then flips it.
                return Math.Sign(x.Size - y.Size) * Direction;
            }

            return 0;
        }
    }
}
