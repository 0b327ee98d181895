/*
 * Red-and-black toolstrip theme that paints backgrounds from two bitmaps embedded as resources.
 * The constructor sets the values inherited from BaseRenderer and loads both bitmaps, whose names
 * come from StringTable. DrawUniversalBackground picks a bitmap by the shape of the painted area
 * and draws it from the top-left corner. In drop-downs it also repaints the bitmap bar behind
 * separators and hosted controls.
 */
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace App.Resources {
    using CustomToolStripRendererControls;

    sealed class BitmapBackgroundRenderer : BaseRenderer {

        /// <summary>
        /// Drawn when the area is at least as wide as it is tall; ImgUn below is drawn for taller
        /// areas. Both load once and are reused on every paint.
        /// </summary>
        Bitmap ImgUniversal;
        Bitmap ImgUn;

        public BitmapBackgroundRenderer()
        {
            ToolStripPanel_Angle = 0;
            ToolStripPanel_Color1 = Color.Red;
            ToolStripPanel_Color2 = Color.Black;
            Themed_Tab_Angle = 0;
            Themed_Tab_BorderColor = Color.Red;
            Themed_Tab_Color1 = Color.Red;
            Themed_Tab_Color2 = Color.Black;
            Themed_Tab_FontName = StringTable.GetString(588);
            Themed_Tab_ForeColor = Color.White;
            Themed_Tab_HighlightAngle = 30;
            Themed_Tab_HighlightBorderColor = Color.Black;
            Themed_Tab_HighlightColor1 = Color.Black;
            Themed_Tab_HighlightColor2 = Color.Red;
            Overflow_Angle = 90;
            Overflow_Color1 = Color.Red;
            Overflow_Color2 = Color.Black;
            Overflow_HighlightAngle = 90;
            Overflow_HighlightColor1 = Color.Gray;
            Overflow_HighlightColor2 = Color.Red;
            Overflow_PressedAngle = 90;
            Overflow_PressedColor1 = Color.Red;
            Overflow_PressedColor2 = Color.Gray;
            Themed_ComboBox_HighlightBorderColor = Color.Red;
            Themed_ComboBox_BorderColor = Color.Black;
            Themed_ComboBox_Color1 = Color.Black;
            Themed_ComboBox_Color2 = Color.Red;
            Themed_ComboBox_DisabledColor1 = Color.Red;
            Themed_ComboBox_DisabledColor2 = Color.Black;
            Themed_ComboBox_HighlightColor1 = Color.Red;
            Themed_ComboBox_HighlightColor2 = Color.Black;
            Themed_ComboBox_PressedColor1 = Color.Black;
            Themed_ComboBox_PressedColor2 = Color.Red;
            Themed_ProgressBar_ShowPercent = true;
            Themed_ProgressBar_TextColor = Color.Red;
            Themed_ProgressBar_TextEffect = MenuHighlightImageEffect.shadowdownleft;
            Themed_ProgressBar_BorderColor = Color.Black;
            Themed_ProgressBar_BaseAngle = 0;
            Themed_ProgressBar_Color1 = Color.Black;
            Themed_ProgressBar_Color2 = Color.Red;
            GripHandle_Color1 = Color.Red;
            GripHandle_Color2 = Color.Black;
            Universal_Color1 = Color.Red;
            Universal_Color2 = Color.Black;
            Universal_TextColor = Color.White;
            Universal_DisabledTextColor = Color.Gray;
            Menu_HighlightColor1 = ControlPaint.Light(Color.Red);
            Menu_HighlightColor2 = Color.Transparent;
            Menu_ShadowHighlightColor1 = Color.Gray;
            Menu_ShadowHighlightColor2 = Color.Gray;
            MenuDropDown_BitmapBarColor1 = ControlPaint.Light(Color.Red);
            MenuDropDown_BitmapBarColor2 = Color.Transparent;
            MenuDropDown_SeparatorColor = Color.Red;
            MenuDropDown_Color1 = ControlPaint.Light(Color.Red);
            MenuDropDown_Color2 = Color.Transparent;
            MenuDropDown_HighlightColor1 = ControlPaint.Light(Color.Red);
            MenuDropDown_HighlightColor2 = Color.Transparent;
            MenuDropDown_HighlightImageEffect = MenuHighlightImageEffect.shadowdownright;
            MenuDropDown_HighlightType = MenuHighlightType.WithColumn;

            // Bitmap(Type, string) reads the named resource from this type's assembly, so both
            // images must be embedded there for construction to succeed.
            ImgUniversal = new Bitmap(typeof(BitmapBackgroundRenderer), StringTable.GetString(619));
            ImgUn = new Bitmap(typeof(BitmapBackgroundRenderer), StringTable.GetString(658));
        }
        public override void DrawUniversalBackground(ToolStripRenderEventArgs e)
        {
            Bitmap bp;
            // The comparison is strict: a square area or a 600x25 strip gets ImgUniversal, and a
            // 25x300 strip gets ImgUn.
            if(e.AffectedBounds.Width < e.AffectedBounds.Height)
            {
                bp = ImgUn;
            }
            else
            {
                bp = ImgUniversal;
            }

            // The wide image is stretched to at least the area's width but capped at its height: a
            // 400x50 bitmap on a 600x25 strip is drawn at 600x25. The tall image is capped both
            // ways: 50x400 on 25x300 draws at 25x300, while a smaller bitmap keeps its own size
            // and leaves the rest unpainted.
            if (bp == ImgUniversal)
                e.Graphics.DrawImage(bp, 0, 0, bp.Width < e.AffectedBounds.Width ? e.AffectedBounds.Width : bp.Width, bp.Height < e.AffectedBounds.Height ? bp.Height : e.AffectedBounds.Height);
            else
                e.Graphics.DrawImage(bp, 0, 0, bp.Width < e.AffectedBounds.Width ? bp.Width : e.AffectedBounds.Width, bp.Height < e.AffectedBounds.Height ? bp.Height : e.AffectedBounds.Height);
            // Only separators and items whose direct base type is ToolStripControlHost get the
            // bitmap bar redrawn. A type that derives further down fails the BaseType test.
            if (e.ToolStrip.IsDropDown)
            {
                foreach (ToolStripItem t in e.ToolStrip.Items)
                {
                    if (t.GetType() == typeof(ToolStripSeparator) || t.GetType().BaseType == typeof(ToolStripControlHost))
                    {
                        DrawMenuDropDownItemBitmapBar(new ToolStripItemRenderEventArgs(e.Graphics, t));
                    }

                }
            }
        }
        /// <summary>
        /// The body is empty, so no base item background is drawn over the bitmap.
        /// </summary>
        public override void DrawMenuDropDownItemBackground(ToolStripItemRenderEventArgs e)
        {
        }
    }
}
