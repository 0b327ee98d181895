/*
 * Themed combo box listing every installed font family, with each name drawn in italic. The items
 * are FontFamily objects. The list is drop-down only with fixed-height owner drawing, so
 * FontComboBox_DrawItem paints every row.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CustomToolStripRendererControls
{
    public class ThemedFontComboBox:ThemedComboBox
    {
        #region "startup"
        public ThemedFontComboBox()
        {
            foreach (FontFamily fontFamily in FontFamily.Families)
            {
                Items.Add(fontFamily);
            }

            // The first entry of FontFamily.Families is selected at construction, so SelectedItem
            // holds a FontFamily, not a string.
            SelectedItem = FontFamily.Families[0];
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawItem += new DrawItemEventHandler(FontComboBox_DrawItem);
        }

        private void FontComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index -1 arrives when there is no item to paint, such as an empty selection area, so
            // nothing is drawn.
            if (e.Index != -1)
            {
                if (sender != null)
                {
                    e.DrawBackground();
                    e.DrawFocusRectangle();
                    FontFamily fnt = (FontFamily)Items[e.Index];

                    Font font;
                    // Families without an italic style fall back to Verdana so every entry still
                    // draws; the family's own font is drawn in italic at 12 pixels.
                    if (fnt.IsStyleAvailable(FontStyle.Italic))
                    {
                        font = new Font(fnt, 12, FontStyle.Italic, GraphicsUnit.Pixel);
                        // GetName(0) gives the family name in the neutral language. The text is
                        // always black, including on the highlighted selection background.
                        e.Graphics.DrawString(fnt.GetName(0), font, Brushes.Black, e.Bounds);
                        font.Dispose();
                    }
                    else
                    {

                        Font f = new System.Drawing.Font("verdana", 12, FontStyle.Italic, GraphicsUnit.Pixel);
                        e.Graphics.DrawString(fnt.GetName(0), f, Brushes.Black, e.Bounds);
                        f.Dispose();
                    }


                }
            }
        }
        #endregion
    }
}
