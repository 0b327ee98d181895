// Stand-in for the Infralution VirtualTree cell data (commercial, not served): what a GetCellData
// handler fills in for one cell (value, format, styles, tooltip, error, type editor). Written from
// the callers' uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text.RegularExpressions;

namespace Infralution.Controls.VirtualTree
{
    public class CellData
    {
        public CellData()
        {
            PreviewSize = new Size(16, 16);
            DrawPreviewBorder = true;
            EvenStyle = OddStyle = new Style();
        }

        public CellData(Column column) : this()
        {
            Column = column;
            Editor = column?.CellEditor;
        }

        public Column Column { get; }
        public object Value { get; set; }
        /// <summary>A composite format ("{0:N2}") or a format string for the value ("N0").</summary>
        public string Format { get; set; }
        public string Error { get; set; }
        public string ToolTip { get; set; }
        public bool IsRichTextFormat { get; set; }
        public Style EvenStyle { get; set; }
        public Style OddStyle { get; set; }
        public UITypeEditor TypeEditor { get; set; }
        public bool ShowPreview { get; set; }
        public Size PreviewSize { get; set; }
        public bool DrawPreviewBorder { get; set; }
        public bool ShowText { get; set; } = true;
        public bool AlwaysDisplayToolTip { get; set; }
        /// <summary>The editor of this cell (the column's by default); null makes the cell read-only.</summary>
        public CellEditor Editor { get; set; }
        /// <summary>Converts the value to the text shown, when set.</summary>
        public TypeConverter TypeConverter { get; set; }

        /// <summary>The text the cell shows for its value (rich text shows without its markup).</summary>
        public virtual string GetText()
        {
            if (IsRichTextFormat && Format != null && Format.StartsWith("{\\rtf", StringComparison.Ordinal))
                return PlainText(Format);
            if (Value == null || Value is DBNull)
                return string.Empty;
            if (TypeConverter != null && TypeConverter.CanConvertTo(typeof(string)))
                return TypeConverter.ConvertToString(Value);
            if (string.IsNullOrEmpty(Format) || IsRichTextFormat)
                return Value.ToString();
            try
            {
                if (Format.IndexOf('{') >= 0)
                    return string.Format(Format, Value);
                if (Value is IFormattable formattable)
                    return formattable.ToString(Format, null);
            }
            catch (FormatException)
            {
            }
            return Value.ToString();
        }

        private static string PlainText(string rtf)
        {
            string text = Regex.Replace(rtf, @"\{\\(fonttbl|colortbl|\*)[^{}]*\}", "");
            text = Regex.Replace(text, @"\\'([0-9a-fA-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            text = Regex.Replace(text, @"\\([{}\\])|\\[a-zA-Z]+-?\d* ?|[{}]", m => m.Groups[1].Value);
            return text.Trim();
        }
    }
}
