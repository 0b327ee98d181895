// Stand-in for the Infralution VirtualTree data lookup editor, column customize control and
// resource texts (commercial, not served). Own code, written from the callers and the fragments.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>A drop-down of the rows of a data table, shown by one of its columns.</summary>
    public class DataLookupEditor : ListUITypeEditor
    {
        private readonly DataColumn displayColumn;
        private readonly bool allowNullValues;

        public DataLookupEditor(DataColumn displayColumn, bool allowNullValues)
        {
            this.displayColumn = displayColumn;
            this.allowNullValues = allowNullValues;
        }

        protected override IList GetItems(ITypeDescriptorContext context)
        {
            ArrayList items = new ArrayList();
            if (allowNullValues)
                items.Add(DBNull.Value);
            foreach (DataRowView row in displayColumn.Table.DefaultView)
                items.Add(row);
            return items;
        }

        protected override string GetDisplayString(object item)
        {
            return item is DataRowView row ? Convert.ToString(row[displayColumn.ColumnName]) : string.Empty;
        }
    }

    /// <summary>The list of a tree's columns that the user may show or hide, each with a check box.</summary>
    public class ColumnCustomizeControl : UserControl
    {
        private readonly CheckedListBox list;
        private VirtualTree tree;
        private bool filling;

        public ColumnCustomizeControl()
        {
            Dock = DockStyle.Fill;
            list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, BorderStyle = BorderStyle.None };
            list.ItemCheck += OnItemCheck;
            Controls.Add(list);
        }

        public VirtualTree Tree
        {
            get { return tree; }
            set
            {
                tree = value;
                FillList();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                FillList();
        }

        private void FillList()
        {
            filling = true;
            list.Items.Clear();
            if (tree != null)
            {
                foreach (Column column in tree.Columns)
                {
                    if (column.Hidable && column.InContext && !column.PrefixColumn)
                        list.Items.Add(column, column.Active);
                }
            }
            filling = false;
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!filling)
                ((Column)list.Items[e.Index]).Active = e.NewValue == CheckState.Checked;
        }
    }

    /// <summary>The texts of the tree's errors; their resource is not in the first commit, so each reads as its key.</summary>
    internal static class VirtualTreeResources
    {
        public static string GetString(string key)
        {
            return key;
        }
    }
}
