using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    // The rest of TreeResultControl (021 TreeResultControl.cs): the copy/export and zoom steps that the pages
    // override. By default a row is copied as the tab-separated text of its columns (GetRowText).
    internal partial class TreeResultControl
    {
        /// <summary>File extension of the page's data beside a saved trace; empty for pages that save none.</summary>
        public virtual string StatusText => string.Empty;

        /// <summary>File extension of the page's own export.</summary>
        public virtual string FileExtension => string.Empty;

        public virtual void ApplyZoom(double value)
        {
            SetZoom(value);
        }

        protected virtual void CopySingleRow(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
        {
            if (virtualTree?.SelectedRow != null)
                SetClipboardText(GetRowText(virtualTree.SelectedRow, columns, getCellData).ToString());
        }

        protected virtual void CopyMultipleRows(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
        {
            var text = new StringBuilder();
            foreach (Row row in virtualTree.SelectedRows)
                text.AppendLine(GetRowText(row, new List<Column>(columns), getCellData).ToString());
            SetClipboardText(text.ToString());
        }

        protected virtual void ExportSelectedRow(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
        {
            CopySingleRow(virtualTree, columns, getCellData);
        }

        protected virtual void ExportTreeToAscii(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
        {
            var text = new StringBuilder();
            for (Row row = virtualTree.RootRow?.NumChildren > 0 ? virtualTree.RootRow.ChildRowByIndex(0) : null; row != null; row = GetNextRow(row))
                text.AppendLine(GetRowText(row, new List<Column>(columns), getCellData).ToString());
            SetClipboardText(text.ToString());
        }

        protected virtual void CopyStackToClipboard(VirtualTreeEx virtualTree)
        {
            CopyTreeRowDataToClipBoard(virtualTree);
        }

        protected virtual void CopySelectedItem(VirtualTreeEx virtualTree)
        {
            CopyTreeRowDataToClipBoard(virtualTree);
        }

        private static void SetClipboardText(string text)
        {
            if (!string.IsNullOrEmpty(text))
                Clipboard.SetText(text);
        }
    }
}
