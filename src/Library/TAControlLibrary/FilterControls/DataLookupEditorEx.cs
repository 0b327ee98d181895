/*
 * Makes a data lookup editor return each chosen row's primary-key value rather than its displayed
 * column, handling both DataRowView and DataRow items.
 */
using Infralution.Controls.VirtualTree;
using System;
using System.Data;

namespace TAControlLibrary.FilterControls
{
    public class DataLookupEditorEx : DataLookupEditor
    {
        private DataColumn displayColumn;
        private DataColumn primaryKeyColumn;
        private bool allowNullValues;

        public DataLookupEditorEx(DataColumn displayColumn, bool allowNullValues) : base(displayColumn, allowNullValues)
        {
            this.displayColumn = displayColumn;
            // The table must define a primary key, else indexing [0] throws; for a composite key
            // only the first column is used.
            this.primaryKeyColumn = this.displayColumn.Table.PrimaryKey[0] as DataColumn;
            this.allowNullValues = allowNullValues;
        }

        protected override object GetValue(object item)
        {
            if (item is DataRowView) 
            {
                return (item as DataRowView)[primaryKeyColumn.ColumnName];
            }
            
            if (item is DataRow)
            {
                return (item as DataRow)[primaryKeyColumn.ColumnName];
            }
            
            // Any other item, including null, maps to DBNull.
            return DBNull.Value;
        }
    }
}
