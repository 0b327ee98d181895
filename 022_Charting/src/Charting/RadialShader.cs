namespace Charting
{
    /// <summary>
    /// <para>Generates position dependent colors that follow the palette outwards from a center
    /// point in a radial pattern.</para>
    /// </summary>
    internal class RadialShader : GradientColorSource
    {
        /// <summary>
        /// <para>Creates a radial shader from a palette.</para>
        /// </summary>
        /// <param name="palette">Colors of the radial pattern.</param>
        /// <param name="cx">X coordinate of the center.</param>
        /// <param name="cy">Y coordinate of the center.</param>
        /// <param name="width">Horizontal radius of the radial pattern.</param>
        /// <param name="height">Vertical radius of the radial pattern.</param>
        /// <param name="repeat">Repeat the palette beyond the radius.</param>
        internal RadialShader(int[] palette, int cx, int cy, int width, int height, bool repeat)
            : base(palette, 0.0, 1.0, cx, cy, repeat)
        {
            calculateSteps(width, height);
        }

        /// <summary>
        /// <para>Creates a radial shader from a color ramp.</para>
        /// </summary>
        /// <param name="x">First value passed to the base color source.</param>
        /// <param name="y">Second value passed to the base color source.</param>
        /// <param name="width">Horizontal radius of the radial pattern.</param>
        /// <param name="height">Vertical radius of the radial pattern.</param>
        /// <param name="cx">X coordinate of the center.</param>
        /// <param name="cy">Y coordinate of the center.</param>
        /// <param name="repeat">Repeat the palette beyond the radius.</param>
        internal RadialShader(int x, int y, int width, int height, int cx, int cy, bool repeat)
            : base(x, y, x + 256, y, cx, cy, repeat)
        {
            calculateSteps(width, height);
        }

        /// <summary>
        /// <para>Calculate SinStep and CosStep.</para>
        /// </summary>
        /// <param name="width">Width of the pattern.</param>
        /// <param name="height">Height of the pattern.</param>
        private void calculateSteps(int width, int height)
        {
            // 1044480 is 255 * 4096, so after the >> 12 in GetColor an offset of one radius lands
            // on palette position 255. Width 100 gives a step of 10445, and an offset of 50 then
            // gives 522250 >> 12 = 127.
            SinStep = (int)MathUtil.Round(1044480.0 / width);
            CosStep = (int)MathUtil.Round(1044480.0 / height);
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
            var dx = ((x - OriginX) * SinStep) >> 12;
            var dy = ((y - OriginY) * CosStep) >> 12;

            var distSqr = dx * dx + dy * dy;
            // sqrt(64960) is about 254.9, so below the bound the rounded distance is at most 255
            // and indexes the palette directly. At or beyond it, Repeat wraps the distance into
            // 0-255; otherwise the last entry is used.
            if (distSqr >= 64960)
                return Palette[Repeat ? (int)System.Math.Round(System.Math.Sqrt(distSqr)) & 0xFF : 0xFF];
            else
                return Palette[(int)System.Math.Round(System.Math.Sqrt(distSqr))];
        }
    }
}
