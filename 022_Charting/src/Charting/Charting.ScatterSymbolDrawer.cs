/*
 * Acts as a fixed-size legend icon that hands drawing back to its 3D scatter group, which centers
 * the group's symbol in the icon box.
 */
namespace Charting
{
    internal class ScatterSymbolDrawer : ChartLayer
    {
        private ChartDirector.ThreeDScatterGroup m_group;
        private int m_width;
        private int m_height;

        internal ScatterSymbolDrawer(ChartDirector.ThreeDScatterGroup group, int width, int height)
        {
            m_group = group;
            m_width = width;
            m_height = height;
        }

        internal override int Width()
        {
            return m_width;
        }

        internal override int Height()
        {
            return m_height;
        }

        internal override void Draw(ChartDirector.DrawArea d, int x, int y)
        {
            // The group applies its legend color, or a color-axis color, before drawing.
            m_group.DrawSymbol(d, x, y, m_width, m_height);
        }
    }
}
