/*
 * Draws the tree's error icon, set to an up arrow, in cells of rows below the top level by giving
 * them error text. Summary rows and direct children of summary rows get no error text, so they
 * show no icon. The constructor sets a fixed initial text, and each paint replaces it with the
 * cell's current value.
 */
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using System.Drawing;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTracePro.TraceAnalyzer.Properties;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public class UpArrowCellWidget : CellWidget
    {
        public UpArrowCellWidget(RowWidget rowWidget, Column column)
            : base(rowWidget, column)
        {
            // ErrorIcon belongs to the tree rather than this cell, so it is reassigned each time a
            // widget is created.
            Tree.ErrorIcon = Resources.uparrow;
            if (Row.Item is SummaryCallTreeNode)
            {
                {
                    CellData.Error = null;
                    return;
                }
            }

            // Rows directly under the root are top level and get no error text.
            if (Tree != null && Row != null && Row.ParentRow != Tree.RootRow)
            {
                CellData.Error = StringTable.ReadString(4285);
            }
            else
            {
                CellData.Error = null;
            }



        }

        protected override void PaintForeground(Graphics graphics, Infralution.Controls.Style style, bool printing)
        {
            CallTreeNode callNode = Row.Item as CallTreeNode;
            if (callNode != null)
            {
                // Direct children of a summary node are cleared as well as the summary node
                // itself.
                bool c = callNode.Parent is SummaryCallTreeNode;
                if ((callNode is SummaryCallTreeNode) |c)
                {
                    CellData.Error = null;
                    base.PaintForeground(graphics, style, printing);
                    return;
                }
            }
            
            // This runs on every paint, so the error text follows the current value instead of the
            // constructor's fixed string.
            if(Row.ParentRow != Tree.RootRow)
            {
                // The tooltip shows the cell value; a null value shows no tooltip.
                CellData.Error =  CellData.Value?.ToString();
            }
            else
            {
                CellData.Error = null;
            }


            
            base.PaintForeground(graphics, style, printing);
        }

    }
}
