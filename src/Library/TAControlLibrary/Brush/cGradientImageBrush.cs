/*
 * Helpers that build bitmaps: scaling an image, recolouring one palette entry of an indexed
 * bitmap, and filling a bitmap with a vertical two-colour gradient.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TAControlLibrary.Brush
{
    public class cGradientImageBrush
    {
        public cGradientImageBrush() { }

        public static System.Drawing.Image ScaleImage(System.Drawing.Image actImage, System.Drawing.Size newSize)
        {
            return new System.Drawing.Bitmap(actImage, newSize);
        }

        public static Bitmap GetImage(Image oImage, Color oHue, int iPaletteIndex)
        {
            Bitmap bmpOriginal = oImage as Bitmap;
            System.Drawing.Imaging.ColorPalette oPalette = null;

            oPalette = bmpOriginal.Palette;
            oPalette.Entries[iPaletteIndex] = oHue;

            // The Palette getter returns a copy, so the edited entry only takes effect once it is
            // assigned back.
            bmpOriginal.Palette = oPalette;
            // The caller's bitmap keeps the changed palette too; a new bitmap made from it is
            // returned.
            return new Bitmap(bmpOriginal);
        }

        public static Bitmap GetImage(Bitmap oImage, Color oHue, int iPaletteIndex)
        {
            return GetImage((Image)oImage, oHue, iPaletteIndex);
        }

        public Image GradientRect(Rectangle rectangle, Color colStart, Color colEnd)
        {
            try
            {
                Image oImage = new Bitmap(rectangle.Width, rectangle.Height);
                // Drawing happens in the new bitmap's own coordinates, so the rectangle moves to
                // the origin and keeps its size.
                rectangle = new Rectangle(Point.Empty, rectangle.Size);

                using (Graphics oGraphics = Graphics.FromImage(oImage))
                    using (LinearGradientBrush oBrush = new LinearGradientBrush(rectangle, colStart, colEnd,
                        LinearGradientMode.Vertical))
                    {
                        oGraphics.FillRectangle(oBrush, rectangle);
                    }
                return oImage;
            }
            catch (Exception)
            {
                // Any failure, such as a zero width or height, yields a blank 10 by 10 bitmap
                // instead of an exception.
                return new Bitmap(10, 10);
            }
        }
    }
}
