namespace Charting
{
    /// <summary>
    /// <para>A shader that tints the pixels of a drawing layer along a color ramp running
    /// outwards from a center point.</para>
    /// </summary>
    internal class RadialGradientShader : GradientShader
    {
        /// <summary>
        /// <para>Creates a radial gradient shader.</para>
        /// </summary>
        /// <param name="d">The drawing area holding the layer to shade.</param>
        /// <param name="p1">Ramp stops.</param>
        /// <param name="p2">Optional shading amounts for the stops.</param>
        /// <param name="reps">Index of the layer to shade.</param>
        /// <param name="cx">X coordinate of the center.</param>
        /// <param name="cy">Y coordinate of the center.</param>
        /// <param name="width">Horizontal radius of the radial pattern.</param>
        /// <param name="height">Vertical radius of the radial pattern.</param>
        internal RadialGradientShader(ChartDirector.DrawArea d, int[] p1, int[] p2, int reps, int cx, int cy, int width, int height)
            : base(d, p1, p2, reps, 0.0, 1.0, cx, cy)
        {
            // This replaces the steps the base computed from angle 0, so (cx, cy) acts only as the
            // center.
            calculateSb(width, height);
        }

        private void calculateSb(int width, int height)
        {
            // The step is 255 * 4096 over the radius. Width 256 gives 4080, and an offset of 256
            // maps to 256 * 4080 >> 12 = 255.
            xStep = (int)MathUtil.Round(1044480.0 / width);
            yStep = (int)MathUtil.Round(1044480.0 / height);
        }

        /// <summary>
        /// <para>Generate a position dependent pixel.</para>
        /// </summary>
        /// <param name="x">X coordinate of the position.</param>
        /// <param name="y">Y coordinate of the position.</param>
        /// <returns>The pixel at that position.</returns>
        internal override int GetColor(int x, int y)
        {
            // The (x, y) offset from the center
            var dx = ((x - originX) * xStep) >> 12;
            var dy = ((y - originY) * yStep) >> 12;

            var distSqr = dx*dx + dy*dy;
            // Below the bound the rounded root is at most 255. Beyond it the last ramp position is
            // used, with no repeat.
            if (distSqr >= 64960)
                return ShadeColor(x, y, 0xFF);
            else
                return ShadeColor(x, y, (int) System.Math.Round(System.Math.Sqrt((double) distSqr)));
        }
    }
}
