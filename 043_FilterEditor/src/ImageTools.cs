/*
 * Holds a priority comparer for filter entries, an entry type that sorts after the others under
 * that comparer, and static and instance helpers that build new bitmaps from existing images. The
 * palette helpers change palette entries and return a new bitmap copied from the altered one,
 * while the gradient helper draws onto a new bitmap.
 */
using A1 = System.Drawing.Image;
using A2 = System.Drawing.Bitmap;
using A3 = System.Drawing.Color;
using A4 = System.Drawing.Size;
using A5 = System.Drawing.Imaging.ColorPalette;
using A6 = System.Drawing.Drawing2D.LinearGradientBrush;
using A7 = System.Drawing.Rectangle;
namespace FilterEditor {
    using System;
    using System.Collections.Generic;
    using Pelreza.SpeedTrace.TraceProcessing;

    class FilterEntryPriorityComparer : IComparer<FilterEntry>
    {
        public FilterEntryPriorityComparer() { }

        public int Compare(FilterEntry x, FilterEntry y)
        { return x.Priority.CompareTo(y.Priority); }
    }

    public class UnprioritizedFilterEntry : FilterEntry
    {
        public UnprioritizedFilterEntry()
        {
            // The highest possible priority makes these entries sort after all others under
            // FilterEntryPriorityComparer.
            Priority = int.MaxValue;
        }
    }

    public class ImageTools
    {
        public ImageTools()
        {
        }
        public static A1 ResizeImage(A1 image, A4 size)
        {
            A4 newSize = size;
            // The Bitmap constructor scales the image to the given size.
            return new A2(image, newSize);
        }
        public static A2 SetPaletteColor(A1 image, A3 color, int index)
        {
            A2 bitmap = image as A2;
            A5 palette = null;

            palette = bitmap.Palette;
            palette.Entries[index] = color;
            // Assigning the palette back through the setter is what applies the edited entry to
            // the bitmap.
            bitmap.Palette = palette;
            return new A2(bitmap);
        }
        public static A2 SetPaletteColor(A2 image, A3 color, int index)
        { return SetPaletteColor((A1) image, color, index); }
        A2 TintPalette(A1 image, A3 color)
        {
            A2 bitmap = image as A2;
            A3 entry = A3.White;
            A5 palette = null;
            double brightness = 0;
            int red = 0;
            int green = 0;
            int blue = 0;

            palette = bitmap.Palette;

            for (int i = 0; i < palette.Entries.GetLength(0); i++)
            {
                entry = palette.Entries[i];
                // The channel sum is divided by 3 as an integer before scaling, so (10,10,11)
                // gives 31/3 = 10, then 10/255.
                brightness = (entry.R + entry.G + entry.B) / 3 / 255.0;

                // Red is truncated by the cast, while green and blue are rounded by
                // Convert.ToByte; with brightness 0.5, a channel value of 101 becomes 50 for red
                // and 50 for green.
                red = (byte) (color.R * brightness);
                green = Convert.ToByte(color.G * brightness);
                blue = Convert.ToByte(color.B * brightness);

                palette.Entries[i] = A3.FromArgb(255, red, green, blue);
            }
            bitmap.Palette = palette;
            return new A2(bitmap);
        }

        public A1 CreateGradientImage(A7 bounds, A3 startColor, A3 endColor)
        {
            try
            {
                A1 image = new A2(bounds.Width, bounds.Height);
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image))
                {
                    // The vertical mode runs startColor at the top to endColor at the bottom.
                    using (A6 brush = new A6(new A7(0, 0, bounds.Width, bounds.Height),
                        startColor, endColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    { graphics.FillRectangle(brush, new A7(0, 0, bounds.Width, bounds.Height)); }
                }
                return image;
            }
            catch (Exception)
            {
                // A failure, such as a zero width making the Bitmap constructor throw, yields a
                // 10x10 bitmap instead of an exception.
                return new A2(10, 10);
            }
        }
    }
}
