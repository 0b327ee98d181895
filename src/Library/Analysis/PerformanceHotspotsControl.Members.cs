using Infralution.Controls;
using Infralution.Controls.VirtualTree;

namespace Analysis
{
    // PerformanceHotspotsControl's members its file calls and no 021 file declares.
    internal sealed partial class PerformanceHotspotsControl
    {
        /// <summary>The hot-spot view this one was linked with (InitializeFromHost); null when alone.</summary>
        private PerformanceHotspotsControl linkedHotspotsControl;

        /// <summary>The function cell's text for a frame without managed function information.</summary>
        private string GetNativeCodeText()
        {
            return "<native code>";
        }

        /// <summary>
        /// In a linked view a row whose function the linked view does not show (no counterpart: no ReferenceNode)
        /// is drawn in the group-row grey, as CommonTools' bindings mark rows that stand apart.
        /// </summary>
        private void ApplyLinkedCellStyle(GetCellDataEventArgs e, CallTreeNode4 node)
        {
            if (node == null || node.ReferenceNode != null || e?.CellData == null)
            {
                return;
            }
            e.CellData.EvenStyle = new Style(e.CellData.EvenStyle) { ForeColor = System.Drawing.Color.Gray };
            e.CellData.OddStyle = new Style(e.CellData.OddStyle) { ForeColor = System.Drawing.Color.Gray };
        }
    }
}
