/*
 * Builds cells for a highlighting virtual tree: one named column gets an IconCellWidget2, and
 * every other column gets the base widget.
 */
namespace FilterEditor {
    public class AlternateColumnCellTree : HighlightingVirtualTree {

        public AlternateColumnCellTree() {
        }

        protected override Infralution.Controls.VirtualTree.CellWidget CreateCellWidget(Infralution.Controls.VirtualTree.RowWidget rowWidget, Infralution.Controls.VirtualTree.Column column) {
            // The name check is exact, case-sensitive string equality.
            if (column.Name == StringPool.ReadString(1658)) {
                return new IconCellWidget2(rowWidget, column);
            }
            return base.CreateCellWidget(rowWidget, column);
        }
    }
}
