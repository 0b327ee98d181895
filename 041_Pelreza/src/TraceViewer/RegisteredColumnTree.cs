/*
 * A TraceTree that draws the cells of registered columns with ErrorCellWidget instead of the base
 * widget, matching columns by name.
 */
using Infralution.Controls.VirtualTree;

namespace TraceViewer
{
  public class RegisteredColumnTree : TraceTree
  {
    private readonly System.Collections.Hashtable registeredColumns = new System.Collections.Hashtable();

    public RegisteredColumnTree()
    {
      registeredColumns[StringTable.ReadString(56631)] = true;
    }

    protected override CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
    {
      return (IsRegisteredColumn(column) == true ? new ErrorCellWidget(rowWidget, column) : base.CreateCellWidget(rowWidget, column));
    }

    private bool IsRegisteredColumn(Column column)
    {
      // Hashtable returns null for missing keys, so any stored value marks a column as registered.
      return (registeredColumns[(object)column.Name] != null);
    }

  }
}
