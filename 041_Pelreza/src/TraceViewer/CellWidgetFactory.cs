/*
 * Virtual tree that swaps in CustomCellWidget for four columns whose names come from the string
 * table, and builds default cell widgets for all other columns.
 */
using System.Collections;
using Infralution.Controls.VirtualTree;

namespace TraceViewer
{
    public class CellWidgetFactory : TraceTree
    {
        /// <summary>
        /// Used as a set keyed by column name; the value true only marks presence.
        /// </summary>
        private readonly Hashtable customColumns = new Hashtable();
        // Columns which will be customized
        public CellWidgetFactory()
        {
            customColumns[StringTable.ReadString(79612)] = true;
            customColumns[StringTable.ReadString(81181)] = true;
            customColumns[StringTable.ReadString(79797)] = true;
            customColumns[StringTable.ReadString(82235)] = true;
        }
        protected override CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
        {
            // If the column needs customization create a customized cell widget
            if (IsCustomColumn(column))
            {
                return new CustomCellWidget(rowWidget, column);
            }
            return base.CreateCellWidget(rowWidget, column);
        }
        private bool IsCustomColumn(Column column)
        {
            // The Hashtable indexer returns null for a missing name, so any name not added in the
            // constructor gets the default widget.
            return customColumns[column.Name] != null;
        }
    }
}
