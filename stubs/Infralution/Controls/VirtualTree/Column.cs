// Stand-in for the Infralution VirtualTree columns (commercial, not served): a column's caption,
// width, visibility, sort direction and styles, and the tree's ordered column list. Written from
// the callers' uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Infralution.Controls.VirtualTree
{
    public class Column
    {
        private int width = 100;
        private bool active = true;
        private bool pinned;
        private ListSortDirection sortDirection = ListSortDirection.Ascending;
        private Icon icon;

        public Column()
        {
            HeaderStyle = new Style();
            CellStyle = new Style();
            CellEvenStyle = new Style(CellStyle);
            CellOddStyle = new Style(CellStyle);
            InContext = true;
            Sortable = true;
            Movable = true;
            Resizable = true;
            Hidable = true;
            Selectable = true;
            MinWidth = 10;
        }

        public VirtualTree Tree { get; internal set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public string ToolTip { get; set; }
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        public string DataField { get; set; }
        public Image Image { get; set; }
        public Style HeaderStyle { get; }
        public Style CellStyle { get; }
        public Style CellEvenStyle { get; }
        public Style CellOddStyle { get; }
        public CellEditor CellEditor { get; set; }
        public int MinWidth { get; set; }
        public int MaxAutoSizeWidth { get; set; }
        public ColumnAutoSizePolicy AutoSizePolicy { get; set; }
        public bool Sortable { get; set; }
        public bool Movable { get; set; }
        public bool Resizable { get; set; }
        public bool Hidable { get; set; }
        public bool Selectable { get; set; }
        public bool PrefixColumn { get; set; }
        public bool ContextSensitive { get; set; }
        public bool InContext { get; set; }

        public Icon Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                Image = value?.ToBitmap();
                Changed();
            }
        }

        public int Width
        {
            get { return width; }
            set
            {
                width = Math.Max(value, MinWidth);
                Changed();
            }
        }

        /// <summary>Whether the user (or the program) shows the column; it is displayed while also in context.</summary>
        public bool Active
        {
            get { return active; }
            set
            {
                if (active == value)
                    return;
                active = value;
                Changed();
            }
        }

        public bool Visible
        {
            get { return active && InContext; }
            set { Active = value; }
        }

        public bool CanMove
        {
            get { return Movable; }
        }

        public bool Pinned
        {
            get { return pinned; }
            set
            {
                pinned = value;
                Changed();
            }
        }

        public ListSortDirection SortDirection
        {
            get { return sortDirection; }
            set
            {
                if (sortDirection == value)
                    return;
                sortDirection = value;
                if (Tree != null && Tree.SortColumn == this)
                    Tree.OnSortDirectionChanged();
            }
        }

        private void Changed()
        {
            Tree?.PerformLayout();
            Tree?.Invalidate();
        }

        internal void Attach(VirtualTree tree)
        {
            Tree = tree;
            HeaderStyle.Parent = tree?.HeaderStyle;
        }

        public override string ToString()
        {
            return Caption ?? Name ?? base.ToString();
        }
    }

    /// <summary>A plain ordered list of columns.</summary>
    public class SimpleColumnList : List<Column>
    {
        public SimpleColumnList()
        {
        }

        public SimpleColumnList(IEnumerable<Column> columns) : base(columns)
        {
        }
    }

    /// <summary>The tree's columns in display order.</summary>
    public class ColumnList : IEnumerable
    {
        private readonly VirtualTree tree;
        private readonly List<Column> columns = new List<Column>();

        public ColumnList(VirtualTree tree)
        {
            this.tree = tree;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public Column this[int index]
        {
            get { return columns[index]; }
        }

        public Column this[string name]
        {
            get { return columns.Find(c => c.Name == name); }
        }

        public int Add(Column column)
        {
            Insert(columns.Count, column);
            return columns.IndexOf(column);
        }

        public void AddRange(Column[] items)
        {
            foreach (Column column in items)
                Add(column);
        }

        public void Insert(int index, Column column)
        {
            if (columns.Contains(column))
                columns.Remove(column);
            columns.Insert(Math.Min(index, columns.Count), column);
            column.Attach(tree);
            tree.OnColumnsChanged();
        }

        public void Remove(Column column)
        {
            if (columns.Remove(column))
            {
                column.Attach(null);
                tree.OnColumnsChanged();
            }
        }

        public void Clear()
        {
            foreach (Column column in columns.ToArray())
                Remove(column);
        }

        public bool Contains(Column column)
        {
            return columns.Contains(column);
        }

        public int IndexOf(Column column)
        {
            return columns.IndexOf(column);
        }

        public IEnumerator GetEnumerator()
        {
            return columns.ToArray().GetEnumerator();
        }

        public SimpleColumnList GetVisibleColumns()
        {
            return new SimpleColumnList(columns.FindAll(c => c.Visible));
        }

        public SimpleColumnList GetVisiblePinnedColumns()
        {
            return new SimpleColumnList(columns.FindAll(c => c.Visible && c.Pinned));
        }

        public SimpleColumnList GetVisibleScrollableColumns()
        {
            return new SimpleColumnList(columns.FindAll(c => c.Visible && !c.Pinned));
        }
    }
}
