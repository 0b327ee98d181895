/*
 * Draws tool strip backgrounds from one of two embedded bitmaps, on top of a fixed red, black and
 * white palette. The constructor sets the colour and style properties and loads both bitmaps once.
 * DrawToolStripBackground uses the vertical bitmap for strips taller than they are wide and the
 * horizontal one otherwise, and sizes the bitmap to the strip. For drop-downs it then asks the
 * base class to draw borders around separators and hosted controls. The empty
 * DrawDropDownBackground override leaves drop-down item backgrounds unpainted.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FilterEditor
{
    class ImageToolStripRenderer : GradientToolStripRenderer
    {
        /// <summary>
        /// Loaded once in the constructor and kept for the renderer's lifetime; used for strips at
        /// least as wide as they are tall.
        /// </summary>
        private Bitmap horizontalImage;
        /// <summary>
        /// Used only for strips whose affected bounds are narrower than they are tall.
        /// </summary>
        private Bitmap verticalImage;

        // Constructor
        public ImageToolStripRenderer()
        {
            MarginWidth = 0;
            MenuBorderColor = Color.Red;
            MenuBorderShadowColor = Color.Black;
            TabSelectedGradientAngle = 0;
            TabSelectedBorderColor = Color.Red;
            TabSelectedStartColor = Color.Red;
            TabSelectedEndColor = Color.Black;
            // Same StringPool index as in the other colour tables, so all of them get one tab font
            // name.
            TabFontName = StringPool.ReadString(588);
            TabTextColor = Color.White;
            TabGradientAngle = 30;
            TabBorderColor = Color.Black;
            TabStartColor = Color.Black;
            TabEndColor = Color.Red;
            OverflowGradientAngle = 90;
            OverflowColor = Color.Red;
            OverflowColorEnd = Color.Black;
            OverflowSelectedGradientAngle = 90;
            OverflowSelectedStartColor = Color.Gray;
            OverflowSelectedEndColor = Color.Red;
            OverflowPressedGradientAngle = 90;
            OverflowPressedStartColor = Color.Red;
            OverflowPressedEndColor = Color.Gray;
            ArrowColor = Color.Red;
            ButtonOutlineColor = Color.Black;
            ButtonCheckedStartColor = Color.Black;
            ButtonCheckedEndColor = Color.Red;
            ButtonPressedStartColor = Color.Red;
            ButtonPressedEndColor = Color.Black;
            ButtonNormalStartColor = Color.Red;
            ButtonNormalEndColor = Color.Black;
            ButtonSelectedStartColor = Color.Black;
            ButtonSelectedEndColor = Color.Red;
            ShowSliderText = true;
            SliderTextColor = Color.Red;
            SliderTextStyle = Rank.Highest;
            OverflowButtonBorderColor = Color.Black;
            SliderGradientAngle = 0;
            SliderStartColor = Color.Black;
            SliderEndColor = Color.Red;
            GripStartColor = Color.Red;
            GripEndColor = Color.Black;
            ToolStripStartColor = Color.Red;
            ToolStripEndColor = Color.Black;
            TextColorEnabled = Color.White;
            TextColorDisabled = Color.Gray;
            // ControlPaint.Light gives a lighter tint of red, and the selected menu, drop-down and
            // button gradients below fade from it to Color.Transparent at their end.
            MenuSelectedStartColor = ControlPaint.Light(Color.Red);
            MenuSelectedEndColor = Color.Transparent;
            MenuPressedStartColor = Color.Gray;
            MenuPressedEndColor = Color.Gray;
            DropDownBorderEndColor = ControlPaint.Light(Color.Red);
            DropDownBorderStartColor = Color.Transparent;
            SeparatorColor = Color.Red;
            DropDownStartColor = ControlPaint.Light(Color.Red);
            DropDownEndColor = Color.Transparent;
            ButtonStartColor = ControlPaint.Light(Color.Red);
            ButtonEndColor = Color.Transparent;
            ImageStyle = Rank.High;
            ItemBorderStyle = ToggleState.Off;


            // Bitmap(Type, string) loads a manifest resource from this class's assembly, with the
            // resource name read from StringPool.
            horizontalImage = new Bitmap(typeof(ImageToolStripRenderer), StringPool.ReadString(619));
            verticalImage = new Bitmap(typeof(ImageToolStripRenderer), StringPool.ReadString(658));
        }

        public override void DrawToolStripBackground(ToolStripRenderEventArgs e)
        {
            // Orientation follows the affected bounds: 800x25 picks horizontalImage, 25x600 picks
            // verticalImage, and a square area counts as horizontal.
            Bitmap image = (e.AffectedBounds.Width < e.AffectedBounds.Height) ? verticalImage : horizontalImage;

            // The horizontal bitmap is stretched to at least the strip width but cut to at most
            // its height, so a 400x30 image on 800x25 bounds is drawn 800x25; the vertical bitmap
            // is never enlarged, since each side takes the smaller of image and bounds, so 30x400
            // on 25x600 is drawn 25x400.
            if (image == horizontalImage)
                e.Graphics.DrawImage(image, 0, 0, (image.Width < e.AffectedBounds.Width) ? e.AffectedBounds.Width : image.Width,
                    (image.Height < e.AffectedBounds.Height) ? image.Height : e.AffectedBounds.Height); // Accounting for all Resolutions, independantly !
            else
                e.Graphics.DrawImage(image, 0, 0,
                    (image.Width < e.AffectedBounds.Width) ? image.Width : e.AffectedBounds.Width,
                    (image.Height < e.AffectedBounds.Height) ? image.Height : e.AffectedBounds.Height); // Accounting for all Resolutions, independantly !

            // The border pass runs only for drop-down strips, after the image, so the borders are
            // drawn over it.
            if (e.ToolStrip.IsDropDown)
                foreach (ToolStripItem item in e.ToolStrip.Items)
                {
                    // The type test is exact, so subclasses of ToolStripSeparator are skipped, and
                    // a hosted control counts only if its type derives directly from
                    // ToolStripControlHost.
                    if (item.GetType() == typeof(ToolStripSeparator) || item.GetType().BaseType == typeof(ToolStripControlHost))
                        base.DrawDropDownBorder(new ToolStripItemRenderEventArgs(e.Graphics, item));
                }
        }

        /// <summary>
        /// Paints nothing, replacing the base class's drop-down background drawing.
        /// </summary>
        public override void DrawDropDownBackground(ToolStripItemRenderEventArgs e)
        { }
    }
}
