/*
 * Maps integer pixel coordinates to shifted positions by subtracting offsets taken cyclically from
 * two tables, and returns the shifted point as Left and Top of Result.
 */
namespace Charting
{
    internal class WarpTransform : PointProjection
    {
        internal WarpTransform(double[] xOffsets, double[] yOffsets, bool sameAxis)
        {
            this.xOffsets = xOffsets;
            this.yOffsets = yOffsets;
            this.sameAxis = sameAxis;
            // Right and Bottom are set only here; Transform changes only Left and Top.
            this.Result.Right = 1;
            this.Result.Bottom = 1;
        }

        /// <summary>
        /// With sameAxis, each coordinate indexes its own table; otherwise it indexes the other
        /// one. For x 6, y 1 and four x offsets, Left is 6 minus xOffsets[2] or minus xOffsets[1].
        /// </summary>
        internal override Bounds Transform(int x, int y)
        {
            if (this.sameAxis)
            {
                this.Result.Left = x - this.xOffsets[x % this.xOffsets.Length];
                this.Result.Top = y - this.yOffsets[y % this.yOffsets.Length];
            }
            else
            {
                this.Result.Left = x - this.xOffsets[y % this.xOffsets.Length];
                this.Result.Top = y - this.yOffsets[x % this.yOffsets.Length];
            }
            return this.Result;
        }

        private double[] xOffsets;
        private double[] yOffsets;
        private bool sameAxis;
    }
}
