using ChartDirector;

namespace Charting
{
    /// <summary>
    /// Base for a chart layer that reports its width and height and draws itself into a DrawArea at
    /// given offsets.
    /// </summary>
    internal abstract class ChartLayer
    {
        /// <summary>
        /// Get the height of the layer.
        /// </summary>
        /// <returns>height of the layer.</returns>
        internal abstract int Height();

        internal abstract int Width();

        /// <summary>
        /// Draw the layer.
        /// </summary>
        /// <param name="d">The DrawArea to draw on.</param>
        /// <param name="y">The y offset to start drawing.</param>
        internal abstract void Draw(DrawArea d, int xOffset, int y);
    }
}
