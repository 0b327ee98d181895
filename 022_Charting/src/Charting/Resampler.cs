/*
 * Resamples values on a scattered, integer-positioned grid onto a regular raster of width columns,
 * either linearly or with a piecewise cubic. Positions are in sub-pixel units, so pixel k sits at
 * position k*resolution. Each entry point first reorders the caller's arrays in place with
 * OrderData, so that axis ascends and sub_axis descends. It then interpolates each input row along
 * axis into a width-long buffer, and interpolates between consecutive buffered rows down each
 * covered column of result. grid is row-major with axis.Length values per sub_axis entry, and
 * result has result.Length / width rows.
 */
using System;

namespace Charting {

    internal class Resampler {
        /// <summary>
        /// Sentinel for a missing neighbour position at either end of the samples; it is only ever
        /// compared by equality.
        /// </summary>
        private const int NoPosition = -2147483647;
        /// <summary>
        /// Sentinel for a missing neighbour value and for an end slope that could not be estimated;
        /// InterpolateCubic picks its end conditions by comparing against it.
        /// </summary>
        private const double NoValue = 1.7e+308;

        internal Resampler() { }

        /// <summary>
        /// Linear resample. Result cells outside the covered span are not written, and nothing is
        /// written when the data lies wholly outside the raster.
        /// </summary>
        internal void ResampleSeries(int[] axis, int[] sub_axis, double[] grid, double[] result, int width, int resolution)
        {
            OrderData(axis, sub_axis, grid);
            // Largest sub_axis position that maps to a result row; e.g. result.Length 60, width 10
            // and resolution 4 give (6-1)*4 = 20.
            int sub_axis_max = (result.Length / width - 1) * resolution;
            int axis_max = (width - 1) * resolution;
            // First and last covered columns are the ceiling of the smallest axis position and the
            // floor of the largest, clamped to the raster; e.g. axis 3..37 with resolution 4 gives
            // columns 1..9.
            int axis_lower_limit = Math.Max(0, (axis[0] + resolution - 1) / resolution);
            int axis_upper_limit = Math.Min(width - 1, axis[axis.Length - 1] / resolution);

            // A single axis sample has no span, so it is snapped to the nearest column by
            // rounding.
            if (axis.Length < 2)
                axis_lower_limit = axis_upper_limit = (axis[0] + resolution / 2) / resolution;
            // After OrderData, sub_axis[0] is the largest and axis[0] the smallest position, so
            // this returns only when all rows or all columns fall outside the raster.
            if (sub_axis[0] < 0 || sub_axis[sub_axis.Length - 1] > sub_axis_max || axis[0] > axis_max || axis[axis.Length - 1] < 0)
                return;

            double[] cur_row = new double[width];
            double[] next_row = new double[width];
            // Skips rows above the raster; the loop stops in bounds because the check above
            // guarantees that the last row is at most sub_axis_max.
            int h = 0;
            while (sub_axis[h] > sub_axis_max) h++;

            // Steps back one row so the segment straddling the top edge is still interpolated,
            // unless the row lies exactly on that edge.
            if (h > 0 && sub_axis[h] != sub_axis_max) h--;

            // Rows are handled as adjacent pairs, the upper one in cur_row and the lower one in
            // next_row; swapping the buffers means each input row is resampled only once.
            ResampleRowLinear(axis, grid, h * axis.Length, cur_row, resolution);
            // Stops once the upper row of the pair is below zero, since no lower row can reach the
            // raster.
            for (int p = h + 1; sub_axis[h] >= 0 && p < sub_axis.Length; p++)
            {
                ResampleRowLinear(axis, grid, p * axis.Length, next_row, resolution);
                // Fills result rows from ceil(sub_axis[p]/resolution) up to, but excluding,
                // ceil(sub_axis[h]/resolution), and also the row at sub_axis[h] when that position
                // is on a pixel.
                ResampleColumnsLinear(sub_axis[p], sub_axis[h], next_row, cur_row, result, axis_lower_limit, axis_upper_limit, width, resolution);
                h = p;
                double[] tmp = cur_row;
                cur_row = next_row;
                next_row = tmp;
            }
            // Writes the last row reached unchanged when it sits on a pixel row, or when it is the
            // only row; the rounding matters only in the single-row case.
            if ((sub_axis.Length < 2) || ((sub_axis[h] >= 0) && (sub_axis[h] % resolution == 0)))
                Array.Copy(cur_row, axis_lower_limit, result, (sub_axis[h] + resolution / 2) / resolution * width + axis_lower_limit, axis_upper_limit - axis_lower_limit + 1);
        }

        /// <summary>
        /// Cubic counterpart of ResampleSeries with the same range checks and final copy, but it
        /// keeps four rows in flight so each segment between rows n and h also sees its outer
        /// neighbours.
        /// </summary>
        internal void ResampleCubic(int[] axis, int[] sub_axis, double[] grid, double[] result, int width, int resolution)
        {
            OrderData(axis, sub_axis, grid);
            int sub_axis_max = (result.Length / width - 1) * resolution;
            int axis_max = (width - 1) * resolution;
            int axis_lower_limit = Math.Max(0, (axis[0] + resolution - 1) / resolution);
            int axis_upper_limit = Math.Min(width - 1, axis[axis.Length - 1] / resolution);

            if (axis.Length < 2)
                axis_lower_limit = axis_upper_limit = (axis[0] + resolution / 2) / resolution;
            if (sub_axis[0] < 0 || sub_axis[sub_axis.Length - 1] > sub_axis_max || axis[0] > axis_max || axis[axis.Length - 1] < 0)
                return;

            double[] prev_row = new double[width];
            double[] cur_row = new double[width];
            double[] next_row = new double[width];
            double[] ahead_row = new double[width];
            // qp indexes the row above h, and -1 means none, so the first segment gets no upper
            // neighbour even when rows above the raster were skipped.
            int qp = -1;
            int h = 0;
            while (sub_axis[h] > sub_axis_max) h++;

            if (h > 0 && sub_axis[h] != sub_axis_max) h--;

            ResampleRowCubic(axis, grid, h * axis.Length, cur_row, resolution);
            int n = h + 1;
            if (n < sub_axis.Length)
                ResampleRowCubic(axis, grid, n * axis.Length, next_row, resolution);
            // p runs one past the end so that the last segment is still drawn, with no lower
            // neighbour.
            for (int p = n + 1; sub_axis[h] >= 0 && p <= sub_axis.Length; p++)
            {
                if (p < sub_axis.Length)
                    ResampleRowCubic(axis, grid, p * axis.Length, ahead_row, resolution);
                ResampleColumnsCubic(p < sub_axis.Length ? sub_axis[p] : NoPosition, sub_axis[n], sub_axis[h], qp >= 0 ? sub_axis[qp] : NoPosition, ahead_row, next_row, cur_row, prev_row, result, axis_lower_limit, axis_upper_limit, width, resolution);
                qp = h;
                h = n;
                n = p;
                double[] tmp = prev_row;
                prev_row = cur_row;
                cur_row = next_row;
                next_row = ahead_row;
                ahead_row = tmp;
            }
            if ((sub_axis.Length < 2) || ((sub_axis[h] >= 0) && (sub_axis[h] % resolution == 0)))
                Array.Copy(cur_row, axis_lower_limit, result, (sub_axis[h] + resolution / 2) / resolution * width + axis_lower_limit, axis_upper_limit - axis_lower_limit + 1);
        }

        /// <summary>
        /// Fills row along axis for the input row that starts at grid[offset]. Entries outside the
        /// covered span keep stale values from the reused buffer, and callers read only columns
        /// lower..upper.
        /// </summary>
        private void ResampleRowLinear(int[] axis, double[] grid, int offset, double[] row, int resolution)
        {
            int axis_max = (row.Length - 1) * resolution;
            int b = 0;
            // axis[b] is read before the bound is tested, which stays in range because b never
            // exceeds axis.Length - 1; the loop also stops at the first sample past the right
            // edge.
            for (; axis[b] <= axis_max && b < axis.Length - 1; b++)
            {
                InterpolateLinear(axis[b], axis[b + 1], grid[offset + b], grid[offset + b + 1], row, 0, 1, row.Length, resolution);
            }
            // Segments are half-open, so the sample ending the last one is written here when it
            // sits on a pixel; a lone sample goes to its rounded pixel.
            if (axis.Length < 2 || (axis[b] <= axis_max && axis[b] % resolution == 0))
                row[(axis[b] + resolution / 2) / resolution] = grid[offset + b];
        }

        /// <summary>
        /// Writes the line through (x0, y0) and (x1, y1) at positions k*resolution for
        /// ceil(x0/resolution) &lt;= k &lt; ceil(x1/resolution), clipped to [0, limit); stride 1
        /// walks a row, and stride width walks a column.
        /// </summary>
        private void InterpolateLinear(int x0, int x1, double y0, double y1, double[] output, int start, int stride, int limit, int resolution)
        {
            // A zero-width segment would divide by zero, and a segment ending at or before 0
            // covers no pixel.
            if (x0 == x1 || x1 <= 0)
                return;
            double slope = (y1 - y0) / (x1 - x0);
            int first = Math.Max(0, (x0 + resolution - 1) / resolution);
            int last = Math.Min(limit, (x1 + resolution - 1) / resolution);
            start += first * stride;
            // Turns y0 into the line's value at position 0 and the slope into a per-pixel step;
            // e.g. x0 2, x1 10, y0 0, y1 8 and resolution 4 give intercept -2 and step 4, so
            // pixels 1 and 2 get 2 and 6.
            y0 -= x0 * slope;
            slope *= resolution;
            for (int k = first; k < last; k++)
            {
                output[start] = y0 + slope * k;
                start += stride;
            }
        }

        /// <summary>
        /// For each covered column, interpolates from row0 at y0 up to row1 at y1, then sets the
        /// cell at y1 directly because the half-open range excludes it.
        /// </summary>
        private void ResampleColumnsLinear(int y0, int y1, double[] row0, double[] row1, double[] result, int lower, int upper, int width, int resolution)
        {
            int height = result.Length / width;
            for (int b = lower; b <= upper; b++)
            {
                InterpolateLinear(y0, y1, row0[b], row1[b], result, b, width, height, resolution);
                if (y1 % resolution == 0 && y1 / resolution < height)
                    result[y1 / resolution * width + b] = row1[b];
            }
        }

        /// <summary>
        /// Like ResampleRowLinear, but each segment also gets its outer neighbours, or the
        /// sentinels at the ends of axis.
        /// </summary>
        private void ResampleRowCubic(int[] axis, double[] grid, int offset, double[] row, int resolution)
        {
            int axis_max = (row.Length - 1) * resolution;
            int b = 0;
            for (; axis[b] <= axis_max && b < axis.Length - 1; b++)
            {
                int x_prev = b > 0 ? axis[b - 1] : NoPosition;
                int x0 = axis[b];
                int x1 = axis[b + 1];
                int x_next = b + 2 < axis.Length ? axis[b + 2] : NoPosition;
                double y_prev = x_prev == NoPosition ? NoValue : grid[offset + b - 1];
                double y0 = grid[offset + b];
                double y1 = grid[offset + b + 1];
                double y_next = x_next == NoPosition ? NoValue : grid[offset + b + 2];
                InterpolateCubic(x_prev, x0, x1, x_next, y_prev, y0, y1, y_next, row, 0, 1, row.Length, resolution);
            }
            if (axis.Length < 2 || (axis[b] <= axis_max && axis[b] % resolution == 0))
                row[(axis[b] + resolution / 2) / resolution] = grid[offset + b];
        }

        /// <summary>
        /// Evaluates y0 + c1 t + c2 t^2 + c3 t^3 with t = (x - x0)/dx running from 0 to 1, over the
        /// same pixel range as InterpolateLinear.
        /// </summary>
        private void InterpolateCubic(int x_prev, int x0, int x1, int x_next, double y_prev, double y0, double y1, double y_next, double[] output, int start, int stride, int limit, int resolution)
        {
            if (x0 == x1 || x1 <= 0)
                return;
            double dx = x1 - x0;
            double dy = y1 - y0;

            double slope0 = NoValue;
            if (y_prev != NoValue && x0 != x_prev)
            {
                // The end slope blends the neighbouring secant with this segment's secant, each
                // weighted by the other interval's length, so the shorter interval dominates;
                // scaling by dx turns it into a derivative in t.
                double w = Math.Abs(dx) / (Math.Abs(dx) + Math.Abs(x0 - x_prev));
                slope0 = w * (y0 - y_prev) / (x0 - x_prev) + (1d - w) * dy / dx;
                slope0 *= dx;
            }
            double slope1 = NoValue;
            if (y_next != NoValue && x_next != x1)
            {
                double w = Math.Abs(dx) / (Math.Abs(x_next - x1) + Math.Abs(dx));
                slope1 = (1d - w) * dy / dx + w * (y_next - y1) / (x_next - x1);
                slope1 *= dx;
            }

            double c3, c2, c1;
            if (slope0 == NoValue)
            {
                // With neither end slope known, the polynomial reduces to the straight line y0 +
                // dy t.
                if (slope1 == NoValue)
                {
                    c3 = 0d;
                    c2 = 0d;
                    c1 = dy;
                }
                else
                {
                    // Only slope1 is known: c2 = 0 gives zero second derivative at t = 0, while c1
                    // + c3 = dy and c1 + 3 c3 = slope1 match y1 and that slope.
                    c3 = (slope1 - dy) / 2d;
                    c2 = 0d;
                    c1 = slope1 - 3d * c3;
                }
            }
            else if (slope1 == NoValue)
            {
                // Only slope0 is known: these coefficients reach y1 at t = 1 with zero second
                // derivative there, since 2 c2 + 6 c3 = 0.
                c3 = (slope0 - dy) / 2d;
                c2 = -3d * c3;
                c1 = slope0;
            }
            else
            {
                // Both slopes are known, so this is the cubic Hermite form, matching both values
                // and both slopes.
                c3 = slope1 + slope0 - 2d * dy;
                c2 = 3d * dy - 2d * slope0 - slope1;
                c1 = slope0;
            }

            int first = Math.Max(0, (x0 + resolution - 1) / resolution);
            int last = Math.Min(limit, (x1 + resolution - 1) / resolution);
            start += first * stride;
            // t for pixel k equals (k*resolution - x0)/dx, built from a start value and a
            // per-pixel step.
            double t0 = -x0 / dx;
            double dt = resolution / dx;
            for (int k = first; k < last; k++)
            {
                double t = t0 + k * dt;
                output[start] = y0 + ((c3 * t + c2) * t + c1) * t;
                start += stride;
            }
        }

        /// <summary>
        /// y_prev and prev_row are the row below y0, and y_next and next_row the row above y1, so
        /// ResampleCubic passes its ahead, next, current and previous rows in that order; a
        /// NoPosition neighbour yields NoValue.
        /// </summary>
        private void ResampleColumnsCubic(int y_prev, int y0, int y1, int y_next, double[] prev_row, double[] row0, double[] row1, double[] next_row, double[] result, int lower, int upper, int width, int resolution)
        {
            int height = result.Length / width;
            for (int b = lower; b <= upper; b++)
            {
                double v_prev = y_prev != NoPosition ? prev_row[b] : NoValue;
                double v_next = y_next == NoPosition ? NoValue : next_row[b];
                InterpolateCubic(y_prev, y0, y1, y_next, v_prev, row0[b], row1[b], v_next, result, b, width, height, resolution);
                if (y1 % resolution == 0 && y1 / resolution < height)
                    result[y1 / resolution * width + b] = row1[b];
            }
        }

        /// <summary>
        /// axis定義域のデータをあらかじめ参照しやすい順番に並び替える
        /// </summary>
        private void OrderData(int[] axis, int[] sub_axis, double[] grid)
        {
            // Only the first and last entries are compared, so each axis is taken as monotonic;
            // the arrays are changed in place.
            bool isReverseGrid = axis[axis.Length - 1] < axis[0];
            // An ascending sub_axis is what gets reversed, so afterwards axis ascends and sub_axis
            // descends.
            bool isReverseSubAxis = sub_axis[sub_axis.Length - 1] > sub_axis[0];
            if (isReverseGrid && isReverseSubAxis)
            {
                // Reversing the whole row-major grid flips both the row order and the order within
                // each row.
                Array.Reverse(axis);
                Array.Reverse(sub_axis);
                Array.Reverse(grid);
            }
            else if (isReverseGrid)
            {
                Array.Reverse(axis);
                // When only axis is flipped, each grid row of axis.Length values is reversed in
                // place by half-length swaps.
                int v_len = axis.Length / 2;
                for (int i = 0; i < sub_axis.Length; i++)
                {
                    int first = i * axis.Length;
                    int last = first + axis.Length - 1;
                    for (int j = 0; j < v_len; j++)
                    {
                        double tmp = grid[first];
                        grid[first] = grid[last];
                        grid[last] = tmp;
                        first++;
                        last--;
                    }
                }
            }
            else if (isReverseSubAxis)
            {
                Array.Reverse(sub_axis);
                // When only sub_axis is flipped, rows j and sub_axis.Length-1-j are swapped
                // element by element, and a middle row stays in place.
                int h_len = sub_axis.Length / 2;
                for (int j = 0; j < h_len; j++)
                {
                    int first = j * axis.Length;
                    int last = (sub_axis.Length - j - 1) * axis.Length;
                    for (int i = 0; i < axis.Length; i++)
                    {
                        double tmp = grid[first];
                        grid[first] = grid[last];
                        grid[last] = tmp;
                        first++;
                        last++;
                    }
                }
            }
        }

    }
}
