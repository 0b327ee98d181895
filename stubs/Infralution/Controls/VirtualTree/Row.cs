// Stand-in for the Infralution VirtualTree rows (commercial, not served): a row wraps one item of
// the caller's data; its children are asked of the tree's GetChildren event when first needed and
// kept, with their expanded state, across updates. Rows that are shown carry consecutive indexes.
// Written from the callers' uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infralution.Controls.VirtualTree
{
    public class Row : IDisposable
    {
        /// <summary>Told of each row that a recursive expansion opens, counted from 0; true stops the expansion.</summary>
        public delegate bool ExpandProgressHandler(Row row, object item, int count);

        /// <summary>Asked before a recursive expansion opens a row; false leaves it closed.</summary>
        public delegate bool BeforeExpandingItemHandler(Row row, object item);

        private IList childItems;
        private Row[] childRows;
        private bool childrenLoaded;
        private bool expanded;
        private int rowIndex;
        private int lastDescendantRowIndex;

        public Row(VirtualTree tree, object item, Row parentRow, int childIndex, int rowIndex)
        {
            Tree = tree;
            Item = item;
            ParentRow = parentRow;
            ChildIndex = childIndex;
            this.rowIndex = lastDescendantRowIndex = rowIndex;
            Level = parentRow == null ? 0 : parentRow.Level + 1;
        }

        public VirtualTree Tree { get; }
        public object Item { get; }
        internal bool Disposed { get; private set; }

        internal bool ChildrenLoaded
        {
            get { return childrenLoaded; }
        }

        public Row ParentRow { get; }
        public int ChildIndex { get; internal set; }
        public int Level { get; }

        /// <summary>The row's position among the rows shown (the root is 0); valid while its ancestors are expanded.</summary>
        public int RowIndex
        {
            get { return rowIndex; }
        }

        public int LastDescendantRowIndex
        {
            get { return lastDescendantRowIndex; }
        }

        /// <summary>The items of the row's children, asked of the tree on first use.</summary>
        public IList ChildItems
        {
            get
            {
                if (!childrenLoaded)
                    LoadChildren();
                return childItems;
            }
        }

        public int NumChildren
        {
            get { return ChildItems == null ? 0 : childItems.Count; }
        }

        /// <summary>Whether the row is among the rows shown (its ancestors are expanded).</summary>
        public bool Visible
        {
            get { return Tree.IsShown(this); }
        }

        public bool Selected
        {
            get { return Tree.SelectedRows.Contains(this); }
            set
            {
                if (value)
                    Tree.SelectedRows.Add(this);
                else
                    Tree.SelectedRows.Remove(this);
            }
        }

        /// <summary>The items from the first level below the root down to this row (empty for the root).</summary>
        public IList Path
        {
            get
            {
                ArrayList path = new ArrayList();
                for (Row row = this; row != null && row.ParentRow != null; row = row.ParentRow)
                    path.Insert(0, row.Item);
                return path;
            }
        }

        /// <summary>True while a cell of the row is being edited.</summary>
        public bool Editing
        {
            get { return Tree != null && Tree.EditedRow == this; }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value)
                    return;
                if (value && NumChildren == 0)
                    return;
                expanded = value;
                if (value)
                    Tree.RowExpanded(this, true);
                else
                    Tree.RowExpanded(this, false);
                Tree.RowsChanged();
            }
        }

        /// <summary>Opens the root row, which shows its children whatever their number.</summary>
        internal void OpenAsRoot()
        {
            expanded = true;
        }

        public Row ChildRowByIndex(int index)
        {
            if (index < 0 || index >= NumChildren)
                return null;
            if (childRows[index] == null)
                childRows[index] = new Row(Tree, childItems[index], this, index, -1);
            return childRows[index];
        }

        public Row ChildRow(object item)
        {
            IList items = ChildItems;
            if (items == null)
                return null;
            for (int i = 0; i < items.Count; i++)
            {
                if (Equals(items[i], item))
                    return ChildRowByIndex(i);
            }
            return null;
        }

        public void Expand()
        {
            Expanded = true;
        }

        public void Collapse()
        {
            Expanded = false;
        }

        public void ExpandChildren(bool recursive)
        {
            Tree.SuspendRowsChanged();
            try
            {
                int count = 0;
                ExpandChildren(recursive, this, ref count);
            }
            finally
            {
                Tree.ResumeRowsChanged();
            }
        }

        /// <summary>False when the tree's ExpandProgress event stopped the expansion.</summary>
        private bool ExpandChildren(bool recursive, Row origin, ref int count)
        {
            Expanded = true;
            for (int i = 0; i < NumChildren; i++)
            {
                Row child = ChildRowByIndex(i);
                if (!Tree.AllowExpand(child))
                    continue;
                if (Tree.ReportExpandProgress(origin, count++))
                    return false;
                if (!recursive)
                    child.Expanded = true;
                else if (!child.ExpandChildren(true, origin, ref count))
                    return false;
            }
            return true;
        }

        public void CollapseChildren(bool recursive)
        {
            Tree.SuspendRowsChanged();
            try
            {
                for (int i = 0; childRows != null && i < childRows.Length; i++)
                {
                    Row child = childRows[i];
                    if (child == null)
                        continue;
                    if (recursive)
                        child.CollapseChildren(true);
                    child.Expanded = false;
                }
            }
            finally
            {
                Tree.ResumeRowsChanged();
            }
        }

        public void ExpandAncestors()
        {
            for (Row row = ParentRow; row != null; row = row.ParentRow)
                row.Expanded = true;
        }

        /// <summary>Expands the row's ancestors and scrolls the tree until the row is shown.</summary>
        public void EnsureVisible()
        {
            ExpandAncestors();
            Tree.EnsureRowVisible(this);
        }

        /// <summary>Asks the tree for the children again; rows of items still present keep their state.</summary>
        public void UpdateChildren(bool recursive)
        {
            UpdateChildrenNoReindex(true, recursive);
            Tree.RowsChanged();
        }

        /// <summary>Asks the tree for the children again without renumbering the shown rows (safe off the UI thread).</summary>
        public void UpdateChildrenNoReindex(bool reload, bool recursive)
        {
            if (!childrenLoaded)
                return;
            if (reload)
            {
                Row[] oldRows = childRows;
                LoadChildren();
                var byItem = new Dictionary<object, Row>();
                foreach (Row row in oldRows)
                {
                    if (row != null && row.Item != null && !byItem.ContainsKey(row.Item))
                        byItem.Add(row.Item, row);
                }
                for (int i = 0; i < childRows.Length; i++)
                {
                    object item = childItems[i];
                    if (item != null && byItem.TryGetValue(item, out Row old))
                    {
                        byItem.Remove(item);
                        old.ChildIndex = i;
                        childRows[i] = old;
                    }
                }
                foreach (Row gone in byItem.Values)
                    gone.Dispose();
                if (NumChildren == 0 && ParentRow != null)
                    expanded = false;
            }
            if (recursive)
            {
                foreach (Row child in childRows)
                    child?.UpdateChildrenNoReindex(reload, true);
            }
        }

        private void LoadChildren()
        {
            childItems = Tree.GetChildrenForRow(this);
            childRows = new Row[childItems == null ? 0 : childItems.Count];
            childrenLoaded = true;
        }

        /// <summary>Numbers this row and its shown descendants from the given index; returns the last number used.</summary>
        protected internal int ReindexChildren(int index)
        {
            rowIndex = index;
            int last = index;
            if (expanded)
            {
                for (int i = 0; i < NumChildren; i++)
                    last = ChildRowByIndex(i).ReindexChildren(last + 1);
            }
            lastDescendantRowIndex = last;
            return last;
        }

        /// <summary>The shown descendant (or this row) with the given index, or null.</summary>
        internal Row FindByIndex(int index)
        {
            Row row = this;
            while (row != null && row.rowIndex != index)
            {
                if (!row.expanded || index > row.lastDescendantRowIndex || index < row.rowIndex)
                    return null;
                int lo = 0, hi = row.NumChildren - 1;
                while (lo < hi)
                {
                    int mid = (lo + hi + 1) / 2;
                    if (row.ChildRowByIndex(mid).rowIndex <= index)
                        lo = mid;
                    else
                        hi = mid - 1;
                }
                row = row.ChildRowByIndex(lo);
            }
            return row;
        }

        /// <summary>The child rows created so far (null entries were never needed).</summary>
        internal IEnumerable<Row> LoadedChildRows()
        {
            if (childRows == null)
                yield break;
            foreach (Row row in childRows)
            {
                if (row != null)
                    yield return row;
            }
        }

        public virtual void Dispose()
        {
            Disposed = true;
            if (childRows != null)
            {
                foreach (Row row in childRows)
                    row?.Dispose();
            }
            Tree?.RowDisposed(this);
        }

        public override string ToString()
        {
            return Item == null ? "(null)" : Item.ToString();
        }
    }

    /// <summary>Per-row display data: height and the styles of odd and even rows.</summary>
    public class RowData
    {
        public RowData(VirtualTree tree)
        {
            Height = tree.RowHeight;
            EvenStyle = tree.RowEvenStyle;
            OddStyle = tree.RowOddStyle;
        }

        public int Height { get; set; }
        public bool AutoFitHeight { get; set; }
        public Style EvenStyle { get; set; }
        public Style OddStyle { get; set; }
    }

    /// <summary>The tree's selected rows, in the order they were selected.</summary>
    public class RowSelectionList : ICollection
    {
        private readonly VirtualTree tree;
        private readonly List<Row> rows = new List<Row>();

        public RowSelectionList(VirtualTree tree)
        {
            this.tree = tree;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public Row this[int index]
        {
            get { return rows[index]; }
        }

        public Row[] GetRows()
        {
            return rows.ToArray();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)rows).CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return rows; }
        }

        public bool Contains(Row row)
        {
            return rows.Contains(row);
        }

        public void Add(Row row)
        {
            if (row == null || rows.Contains(row))
                return;
            rows.Add(row);
            tree.SelectionListChanged();
        }

        public void AddRange(IList items)
        {
            int count = rows.Count;
            foreach (Row row in items)
            {
                if (row != null && !rows.Contains(row))
                    rows.Add(row);
            }
            if (rows.Count != count)
                tree.SelectionListChanged();
        }

        public void Remove(Row row)
        {
            if (rows.Remove(row))
                tree.SelectionListChanged();
        }

        public void Clear()
        {
            if (rows.Count == 0)
                return;
            rows.Clear();
            tree.SelectionListChanged();
        }

        /// <summary>Makes the given rows the whole selection.</summary>
        public void Set(IList items)
        {
            var next = new List<Row>();
            foreach (Row row in items)
            {
                if (row != null && !next.Contains(row))
                    next.Add(row);
            }
            if (next.Count == rows.Count && next.TrueForAll(rows.Contains))
                return;
            rows.Clear();
            rows.AddRange(next);
            tree.SelectionListChanged();
        }

        public Row[] ToArray()
        {
            return rows.ToArray();
        }

        public IEnumerator GetEnumerator()
        {
            return rows.ToArray().GetEnumerator();
        }
    }
}
