using System.Drawing;

namespace CustomToolStripRendererControls
{
    /// <summary>Turns a graphics clip region's bounds into the whole-pixel rectangle the renderers draw in.</summary>
    internal static class ClipRegionHelper
    {
        internal static Rectangle ToRectangle(RectangleF bounds)
        {
            return Rectangle.Round(bounds);
        }
    }
}
