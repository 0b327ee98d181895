/*
 * Measures the drawn bounds of a string with GDI+, which GlyphBitmap uses to size and place its
 * bitmap.
 */
namespace Charting
{
    using System.Drawing;
    using System.Drawing.Text;
    using System.Drawing.Drawing2D;

    internal class TextMeasurer
    {
        /// <summary>
        /// Shared format; MeasureTextBounds copies it before changing it.
        /// </summary>
        public static StringFormat MeasureFormat = new StringFormat(StringFormatFlags.FitBlackBox);

        public static RectangleF MeasureTextBounds(Font font, string text, TextRenderingHint hint)
        {
            // The 1x1 bitmap only supplies a Graphics at 96 dpi, matching the glyph bitmap.
            Bitmap image = new Bitmap(1, 1);
            image.SetResolution(96f, 96f);
            Graphics graph = Graphics.FromImage(image);
            graph.TextRenderingHint = hint;
            // The extra character lies outside the measured range, so trailing spaces in text are
            // not the end of the string.
            string s = text + "-";
            StringFormat strf = new StringFormat(TextMeasurer.MeasureFormat);
            CharacterRange[] ranges = {new CharacterRange(0, text.Length)};
            strf.SetMeasurableCharacterRanges(ranges);
            // Bounds of the only range, inside a layout box large enough for one line.
            RectangleF result = graph.MeasureCharacterRanges(s, font, new RectangleF(0, 0, 100000, 1000), strf)[0].GetBounds(graph);
            strf.Dispose();
            graph.Dispose();
            image.Dispose();
            return result;
        }
    }
}
