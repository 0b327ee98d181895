/*
 * Editor for lookups over a DataColumn that returns, for each DataRowView or DataRow item, the
 * value in its table's first primary-key column; items of any other type yield DBNull.
 */
using System;
using System.Data;
using Infralution.Controls.VirtualTree;

namespace FilterEditor
{
  public class DataColumnLookupEditor : DataLookupEditor {
    private System.Data.DataColumn lookupColumn;
    private System.Data.DataColumn keyColumn;
    private bool lookupFlag;

    public DataColumnLookupEditor(System.Data.DataColumn column, bool flag) : base(column, flag) {
      this.lookupColumn = column;
      // Throws if the table has no primary key, since index 0 is read.
      this.keyColumn = this.lookupColumn.Table.PrimaryKey[0];
      this.lookupFlag = flag;
    }

    protected override object GetValue(object item) {
      if (item is System.Data.DataRowView) 
        return (item as System.Data.DataRowView)[this.keyColumn.ColumnName];
      if (item is DataRow)
        return (item as DataRow)[this.keyColumn.ColumnName];
      return DBNull.Value;
    }
  }
}
