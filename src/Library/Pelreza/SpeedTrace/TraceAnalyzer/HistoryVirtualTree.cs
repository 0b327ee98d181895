using System.Collections;
using Infralution.Controls.VirtualTree;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	/// <summary>
	/// A tree that shows error cells for selected columns
	/// </summary>
	public class HistoryVirtualTree : VirtualTreeEx
	{        
        private readonly Hashtable columnsToMakeEditable = new Hashtable();

	    /// <summary>
	    /// Create a new <see cref="HistoryVirtualTree"/>
	    /// </summary>
	    public HistoryVirtualTree()
		{
            // Only columns whose name matches this entry get error-icon cells.
            columnsToMakeEditable[StringTable.ReadString(17866)] = true;
		}    

        /// <summary>
        /// Overridden to create error cell widgets for the listed columns
        /// </summary>
        protected override CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
        {
            // Listed columns get an arrow-marked cell; all others keep the default widget.
            return IsEditableColumn(column) ? new UpArrowCellWidget(rowWidget, column) : base.CreateCellWidget(rowWidget, column);
        }
        
        private bool IsEditableColumn(Column column)
        {
            // Any stored value counts; absence gives null, so unlisted names are not editable.
            return columnsToMakeEditable[column.Name] != null;
        }


	}

}
