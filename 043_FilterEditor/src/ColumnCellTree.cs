/*
 * Works like AlternateColumnCellTree, except that the matched column gets an IconCellWidget rather
 * than an IconCellWidget2.
 */
namespace FilterEditor {
    public class ColumnCellTree : HighlightingVirtualTree {

        public ColumnCellTree() {
        }

        protected override Infralution.Controls.VirtualTree.CellWidget CreateCellWidget(Infralution.Controls.VirtualTree.RowWidget rowWidget, Infralution.Controls.VirtualTree.Column column) {
            if (column.Name == StringPool.ReadString(1658)) {
                return new IconCellWidget(rowWidget, column);
            }

            // Any column name that differs from pooled string 1658 falls through to the base
            // widget.
            return base.CreateCellWidget(rowWidget, column);
        }
    }
}
