/*
 * Toolstrip theme that paints backgrounds from an image passed in by the caller, over a black,
 * gray and white palette. The constructor sets the values inherited from BaseRenderer and keeps a
 * reference to the image. DrawUniversalBackground and DrawToolStripPanel each copy that image on
 * every paint, double the copy once if it is smaller than the area in either direction, draw it
 * from the top-left corner and dispose the copy. The universal path also repaints the bitmap bar
 * behind separators and hosted controls in drop-downs.
 */
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace CustomToolStripRendererControls{
    public class CustomPicture : BaseRenderer
    {
        /// <summary>
        /// Caller-supplied source image. It is only copied from and is never disposed or altered
        /// here.
        /// </summary>
        Image img;
        public CustomPicture(Image img)
        {
            ToolStripPanel_Angle = 0;
            ToolStripPanel_Color1 = Color.Black;
            ToolStripPanel_Color2 = Color.Gray;
            Themed_Tab_Angle = 0;
            Themed_Tab_BorderColor = Color.White;
            Themed_Tab_Color1 = Color.Black;
            Themed_Tab_Color2 = Color.Gray;
            Themed_Tab_FontName = App.Resources.StringTable.GetString(588);
            Themed_Tab_ForeColor = Color.White;
            Themed_Tab_HighlightAngle = 30;
            Themed_Tab_HighlightBorderColor = Color.Black;
            Themed_Tab_HighlightColor1 = Color.Gray;
            Themed_Tab_HighlightColor2 = Color.Black;
            Overflow_Angle = 90;
            Overflow_Color1 = Color.Black;
            Overflow_Color2 = Color.Gray;
            Overflow_HighlightAngle = 90;
            Overflow_HighlightColor1 = Color.Gray;
            Overflow_HighlightColor2 = Color.White;
            Overflow_PressedAngle = 90;
            Overflow_PressedColor1 = Color.Black;
            Overflow_PressedColor2 = Color.White;
            Themed_ComboBox_HighlightBorderColor = Color.Black;
            Themed_ComboBox_BorderColor = Color.White;
            Themed_ComboBox_Color1 = Color.Black;
            Themed_ComboBox_Color2 = Color.Gray;
            Themed_ComboBox_DisabledColor1 = Color.Gray;
            Themed_ComboBox_DisabledColor2 = Color.Black;
            Themed_ComboBox_HighlightColor1 = Color.Gray;
            Themed_ComboBox_HighlightColor2 = Color.Black;
            Themed_ComboBox_PressedColor1 = Color.Black;
            Themed_ComboBox_PressedColor2 = Color.Gray;
            Themed_ProgressBar_ShowPercent = true;
            Themed_ProgressBar_TextColor = Color.White;
            Themed_ProgressBar_TextEffect = MenuHighlightImageEffect.shadowdownleft;
            Themed_ProgressBar_BorderColor = Color.Black;
            Themed_ProgressBar_BaseAngle = 0;
            Themed_ProgressBar_Color1 = Color.Black;
            Themed_ProgressBar_Color2 = Color.Gray;
            GripHandle_Color1 = Color.Black;
            GripHandle_Color2 = Color.Transparent;
            Universal_Color1 = Color.White;
            Universal_Color2 = Color.Black;
            Universal_TextColor = Color.White;
            Universal_DisabledTextColor = Color.Gray;
            Menu_HighlightColor1 = Color.Black;
            Menu_HighlightColor2 = Color.Transparent;
            Menu_ShadowHighlightColor1 = Color.Gray;
            Menu_ShadowHighlightColor2 = Color.Gray;
            MenuDropDown_BitmapBarColor1 = Color.Transparent;
            MenuDropDown_BitmapBarColor2 = Color.Black;
            MenuDropDown_Color1 = Color.Black;
            MenuDropDown_Color2 = Color.Transparent;
            MenuDropDown_HighlightColor1 = Color.Black;
            MenuDropDown_HighlightColor2 = Color.Transparent;
            MenuDropDown_HighlightImageEffect = MenuHighlightImageEffect.shadowdownleft;
            MenuDropDown_HighlightType = MenuHighlightType.WithColumn;
            this.img = img;
        }
        public override void DrawUniversalBackground(ToolStripRenderEventArgs e)
        {

            // A working copy is made on each paint so it can be replaced by a scaled version and
            // disposed without touching img.
            Bitmap bp = new Bitmap(img);
            // The non-short-circuit | evaluates both comparisons but gives the same result as ||.
            // Scaling happens once, by exactly two: a 100x20 image on a 300x25 area becomes 200x40
            // and still leaves the right side unpainted, while a 400x40 image on that area is
            // drawn as it is.
            if ((img.Height < e.AffectedBounds.Height | img.Width < e.AffectedBounds.Width))
            {
                Bitmap scaled = new Bitmap(bp, new Size(bp.Width * 2, bp.Height * 2));
                // The unscaled copy is disposed before the reference moves to the scaled one, so
                // only one copy is alive when drawing starts.
                bp.Dispose();
                bp = scaled;
            }
            e.Graphics.DrawImage(bp, 0, 0);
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
            bp.Dispose();
        }
        /// <summary>
        /// The body is empty, so the base class draws no item background over the picture.
        /// </summary>
        public override void DrawMenuDropDownItemBackground(ToolStripItemRenderEventArgs e)
        {
        }
        public override void DrawToolStripPanel(ToolStripPanelRenderEventArgs e)
        {

            Bitmap bp = new Bitmap(img);
            // Same one-time doubling as above, measured against the panel's bounds, and this path
            // has no drop-down bitmap bar pass.
            if ((img.Height < e.ToolStripPanel.Bounds.Height | img.Width < e.ToolStripPanel.Bounds.Width))
            {
                Bitmap scaled = new Bitmap(bp, new Size(bp.Width * 2, bp.Height * 2));
                bp.Dispose();
                bp = scaled;
            }
            e.Graphics.DrawImage(bp, 0, 0);
            bp.Dispose();
        }
    }
}
