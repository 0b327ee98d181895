using System;

namespace Charting
{
    /// <summary>
    /// <para>A linear gradient shader whose steps are scaled to the size of the drawing area and
    /// whose color ramp repeats.</para>
    /// </summary>
    internal class ScaledGradientShader : GradientShader
    {
        /// <summary>
        /// <para>Indicates whether xStep and yStep are scaled to the area size or not.</para>
        /// </summary>
        private bool stepsScaled;
        private int phase;

        /// <summary>
        /// <para>Creates a scaled gradient shader.</para>
        /// </summary>
        /// <param name="d">The drawing area holding the layer to shade.</param>
        /// <param name="p1">Ramp stops.</param>
        /// <param name="p2">Optional shading amounts for the stops.</param>
        /// <param name="reps">Index of the layer to shade.</param>
        /// <param name="angle">The angle of the gradient.</param>
        /// <param name="d1">The length divisor of the gradient.</param>
        /// <param name="shift">The shift of the ramp, in ramp lengths.</param>
        internal ScaledGradientShader(ChartDirector.DrawArea d, int[] p1, int[] p2, int reps, double angle, double d1, double shift)
            : base(d, p1, p2, reps, angle, d1, 0, 0)
        {
            // A shift of 0.5 moves the ramp by 128 positions.
            phase = (int)MathUtil.Round(shift * 256);
        }

        /// <summary>
        /// <para>Generate a position dependent pixel.</para>
        /// </summary>
        /// <param name="x">X coordinate of the position.</param>
        /// <param name="y">Y coordinate of the position.</param>
        /// <returns>The pixel at that position.</returns>
        internal override int GetColor(int x, int y)
        {
            // Scale xStep and yStep to the area size
            if (!stepsScaled)
            {
                // This runs on the first pixel, when the area size is read. The rescale makes one
                // 256-step cycle span d1 area widths or heights. With angle 90, d1 1 and width
                // 512, xStep becomes 4096 * 256 / 512 = 2048, so the ramp repeats every 512
                // pixels.
                stepsScaled = true;
                xStep = xStep * 256 / area.getWidth();
                yStep = yStep * 256 / area.getHeight();
            }

            // The position always wraps here, whatever wrapColors holds.
            return ShadeColor(x, y, (((x * xStep + y * yStep) >> 12) + phase) & 0xFF);
        }
    }
}
