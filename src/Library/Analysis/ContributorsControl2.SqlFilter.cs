using Infralution.Controls.VirtualTree;

namespace Analysis
{
    // ContributorsControl2's member its cell handler calls and no 021 file declares.
    internal sealed partial class ContributorsControl2
    {
        private static readonly string[] SqlNamespaces = { "System.Data.SqlClient", "Microsoft.Data.SqlClient", "System.Data.OleDb", "System.Data.Odbc" };

        /// <summary>
        /// In the context-switch view (ApplyColumnSettings) rows of database client calls stand out (bold): the time a
        /// thread waits on the database shows as its switches.
        /// </summary>
        private void FilterBySQLAttributes(GetCellDataEventArgs e, CallTreeNode4 rowItem)
        {
            string name = rowItem?.LocatorInfo?.FunctionInfo?.FullQualifiedMethodName;
            if (name == null)
            {
                return;
            }
            foreach (string ns in SqlNamespaces)
            {
                if (name.StartsWith(ns + ".", System.StringComparison.Ordinal))
                {
                    TraceSession?.CommonTools?.setBoldToolTipFont(e);
                    return;
                }
            }
        }
    }
}
