using System.Collections.Generic;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;

namespace App
{
    /// <summary>
    /// The studio's tree control: the virtual tree with the filter-box, highlighting and look
    /// settings that the studio's designers and views set.
    /// </summary>
    public class FilterableTree : VirtualTree
    {
        private readonly HeaderSettings columnHeader;

        public FilterableTree()
        {
            columnHeader = new HeaderSettings(this);
        }

        public bool ShowFilterBox { get; set; }
        public bool ShowFilterRow { get; set; }
        public bool UseFiltering { get; set; }
        public int FilterDelay { get; set; }
        public int MinimumFilterLevel { get; set; }
        public int MinimumFilterLength { get; set; }
        public int MinimumLevel { get; set; }
        public bool CompactMode { get; set; }
        public bool EditingEnabled { get; set; } = true;
        public bool ShowTreeLines { get; set; } = true;
        public bool ShowRowSeparators { get; set; }
        public bool ToolTipsEnabled { get; set; } = true;
        public int FixedColumnCount { get; set; }
        public object CustomCellDataHandler { get; set; }
        public object CustomGetCellData { get; set; }
        public object CustomRowStyle { get; set; }
        public object CellDataProvider { get; set; }
        public Style HighlightStyle { get; set; }
        public string HighlightText { get; set; }
        public List<string> HighlightColumns { get; } = new List<string>();
        public bool IsHighlightingActive { get; set; }
        public bool UseHierachicSelection { get; set; }
        public bool KeepSelection { get; set; }
        public bool EnableIndentIndication { get; set; }
        public bool AllowAutoScrollMainColumn { get; set; }
        public bool ContextMenuResetToDefaultsEnabled { get; set; }
        public string ColumnCustomizeFormTitle { get; set; }
        public GetCellDataHandler CellDataHandler { get; set; }
        public Style DefaultRowStyle { get; set; }
        public Style RowEvenStyleBackup { get; set; }
        public Style RowOddStyleBackup { get; set; }
        public Style DefaultHeaderStyle { get; set; }
        public Style RowHeaderStyleBackup { get; set; }
        public Style RowSelectedStyleBackup { get; set; }
        public bool UseAlternatingRows { get; set; }
        public int MinSelection { get; set; }
        public int MinimumDragDistance { get; set; }
        public bool ShowRootRowAll { get; set; }

        /// <summary>Lets go of the rows and their data (the tree is about to be thrown away).</summary>
        public void ReleaseResources()
        {
            DataSource = null;
        }

        /// <summary>The column headers of the tree; hiding them hides the header row.</summary>
        public HeaderSettings ColumnHeader
        {
            get { return columnHeader; }
        }

        /// <summary>
        /// The row at a path of child indexes below the root row: {0, 0} is the first child of
        /// the first top-level row. Null when the path leaves the tree.
        /// </summary>
        public Row FindRowByIndex(int[] path)
        {
            Row row = RootRow;
            foreach (int index in path)
            {
                if (row == null || index >= row.NumChildren)
                    return null;
                row = row.ChildRowByIndex(index);
            }
            return row;
        }

        public class HeaderSettings
        {
            private readonly VirtualTree tree;

            internal HeaderSettings(VirtualTree tree)
            {
                this.tree = tree;
            }

            public bool Visible
            {
                get { return tree.ShowColumnHeaders; }
                set { tree.ShowColumnHeaders = value; }
            }
        }
    }

    /// <summary>
    /// The tree of the selection form, with its grid lines and drag-scroll setting.
    /// </summary>
    public class SelectionTree : FilterableTree
    {
        public bool GridLines { get; set; }
        public int MouseDragScrollSpeed { get; set; }
    }
}
