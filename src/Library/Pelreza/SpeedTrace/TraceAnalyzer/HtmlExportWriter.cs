using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public class HtmlExportWriter
    {
        /// <summary>
        /// The header offsets {2} to {5} are byte offsets into the UTF-8 text, written with ten digits
        /// so that filling them in keeps every offset; each line break inside this verbatim string
        /// becomes part of the clipboard text.
        /// </summary>
        private const string s_clip32HeaderFormat = @"Version:1.0
StartHTML:{2:D10}
EndHTML:{3:D10}
StartFragment:{4:D10}
EndFragment:{5:D10}
StartSelection:{4:D10}
EndSelection:{5:D10}
SourceURL:File://{0}
<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN'>
<html>
	<head>
		<title></title>
	</head>
	<body>
	    <table><!--StartFragment-->{1}<!--EndFragment--></table>
	</body>
</html>";

        private string m_attachmentFilename;

        private StringBuilder m_builder = new StringBuilder();

        /// <summary>
        /// The attachment filename is placed into the SourceURL line of the header.
        /// </summary>
        public HtmlExportWriter(string attachmentFilename)
        {
            m_attachmentFilename = attachmentFilename;
        }

        /// <summary>
        /// Starts a new row
        /// </summary>
        public void BeginNewRow()
        {
            // The header row takes its attributes from a resource string, so any markup there goes
            // straight into the output.
            m_builder.Append(Environment.NewLine + "<tr valign=\"Top\" " + ControlLibraryResources.html_style_header + ">" + Environment.NewLine);
        }

        /// <summary>
        /// Adds text to the previously started row
        /// </summary>
        /// <param name="text"></param>
        public void NewCell(string text)
        {
           // Markup characters in the text (as in "<Main>b__0") are escaped, so they show as text.
           m_builder.Append(string.Format(Environment.NewLine + "<td>{0}</td>" + Environment.NewLine, System.Net.WebUtility.HtmlEncode(text)));
        }

        /// <summary>
        /// Adds a text with background color to the previously started row
        /// </summary>
        /// <param name="text"></param>
        /// <param name="color"></param>
        public void AppendColoredCell(string text, Color color)
        {
            string colorCode = ColorTranslator.ToHtml(color);
            m_builder.Append(string.Format(Environment.NewLine + "<td valign=\"top\" bgcolor=\"{0}\">{1}</td>" + Environment.NewLine, colorCode, System.Net.WebUtility.HtmlEncode(text)));
        }

        /// <summary>
        /// Adds a Coloured text to the previously started row. The String.Format requires a font color 
        /// followed by the background color.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fontColor"></param>
        /// <param name="backgroundColor"></param>
        public void NewCell(string text, Color fontColor, Color backgroundColor)
        {
            string FontColorCode       = ColorTranslator.ToHtml(fontColor);
            string BackgroundColorCode = ColorTranslator.ToHtml(backgroundColor);

            // Here the font element wraps the cell and is placed inside the row rather than inside
            // the cell.
            m_builder.Append(string.Format(Environment.NewLine + "<font color=\"{0}\"><td bgcolor=\"{1}\">{2}</td></font>" + Environment.NewLine, FontColorCode, BackgroundColorCode, System.Net.WebUtility.HtmlEncode(text)));
        }
       
        /// <summary>
        /// Closes the current row
        /// </summary>
        public void EndNewRow()
        {
            m_builder.Append(Environment.NewLine + "</tr>" + Environment.NewLine);
        }

        /// <summary>
        /// Copies the content in accordance to the Clip32 format into the clipboard
        /// </summary>
        public void Export2Clipboard()
        {
            // Clipboard access needs an STA thread, as required by Windows Forms.
            System.Windows.Forms.Clipboard.SetData(System.Windows.Forms.DataFormats.Html, GetClip32Text());
        }

        private string GetClip32Text()
        {
            // The builder is formatted through its ToString result, so the rows end up inside the
            // table element.
            string text = string.Format(s_clip32HeaderFormat, m_attachmentFilename, m_builder, 0, 0, 0, 0);
            return string.Format(s_clip32HeaderFormat, m_attachmentFilename, m_builder, ByteOffset(text, text.IndexOf("<!DOCTYPE")),
                ByteOffset(text, text.Length), ByteOffset(text, text.IndexOf("<!--StartFragment-->") + "<!--StartFragment-->".Length), ByteOffset(text, text.LastIndexOf("<!--EndFragment-->")));
        }

        private static int ByteOffset(string text, int index)
        {
            return Encoding.UTF8.GetByteCount(text.Substring(0, index));
        }
    }
}
