namespace Charting
{ // ChartDirector

    /// <summary>
    /// Marker symbol drawn as a scaled polygon, or as an ellipse when no polygon is given.
    /// </summary>
    internal class MarkerSymbol : ChartLayer
    {
        // polygon coordinates (on a 0-1000 scale)
        private int[] points;

        // symbol width
        private int width;

        // symbol height
        private int height;

        // fill color
        private int fillColor;

        // edge color
        private int edgeColor;

        internal MarkerSymbol(int[] shape, int symbolWidth, int symbolHeight,
            int fill, int edge)
        {
            points = shape;
            width = symbolWidth;
            height = symbolHeight;
            fillColor = fill;
            edgeColor = edge;
        }

        internal override int Width()
        {
            return width;
        }

        internal override int Height()
        {
            return height;
        }

        internal override void Draw(ChartDirector.DrawArea target, int x, int y)
        {
            // Fewer than 6 values cannot give three x,y vertices, so an ellipse is drawn. Halving
            // is integer: width 11 gives centre x + 5 and radius 5, covering x..x + 10.
            if (points == null || points.Length < 6)
            {
                // no polygon - draw an ellipse filling the symbol size
                target.circle(x + (width - 1) / 2, y
                    + (height - 1) / 2, (width - 1) / 2, (height - 1) / 2, edgeColor,
                    fillColor);
            }
            else
            {
                // The offsets are the centre column and bottom row of the symbol box. A scale of
                // (width - 1) / 1000 makes 1000 units span width - 1 pixels, e.g. 0.02 per unit
                // for width 21.
                target.DrawRotatedPolygon(
                    points,                                     // polygon
                    x + 
                        (width - 1) * 0.5,                      // x offset
                    y + height - 1,                             // y offset
                    0,                                          // rotation angle = 0
                    (width - 1) / 1000.0,                       // horizontal scale factor
                    (height - 1) / 1000.0,                      // vertical scale factor
                    edgeColor,                                  // edge color
                    fillColor);                                 // fill color
            }
        }

    }
}
