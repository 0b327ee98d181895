/*
 * Wraps an existing draw area as a chart layer: its width and height are read from that area on
 * each call, and drawing copies its contents onto the target at the given position.
 */
namespace Charting
{ // ChartDirector

    /// <summary>
    /// Layer that copies another draw area.
    /// </summary>
    internal class DrawAreaSurface : ChartLayer
    {
        private ChartDirector.DrawArea source;

        internal DrawAreaSurface(ChartDirector.DrawArea area)
        {
            source = area;
        }

        internal override int Width()
        {
            return source.getWidth();
        }

        internal override int Height()
        {
            return source.getHeight();
        }

        internal override void Draw(ChartDirector.DrawArea target, int x, int y)
        {
            source.clone(target, x, y, 7);
        }
    }
}
