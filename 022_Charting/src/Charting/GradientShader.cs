namespace Charting
{
    /// <summary>
    /// <para>The base class for shaders that tint the pixels of a drawing layer along a color
    /// ramp.</para>
    /// </summary>
    internal class GradientShader : ColorSource
    {
        internal ChartDirector.DrawArea area;

        internal int layerIndex;

        internal int xStep;

        internal int yStep;

        internal int originX;
        internal int originY;

        internal bool wrapColors;

        internal int[] offsetTable = new int[256];
        internal int[] scaleTable = new int[256];

        internal GradientShader(ChartDirector.DrawArea d, int[] p1, int[] p2, int reps, double angle, double d1, int x, int y)
        {
            BuildTables(p1, p2);
            area = d;
            layerIndex = reps;
            originX = x;
            originY = y;

            // Sins and cosins are scaled to -4096 to 4096 to speed up computation
            if (d1 < 0) d1 = 1;

            // Trigonometric precomputation to smoothen calculations of the colour in dynamic pixel function
            angle = MathUtil.ToRadians(angle);
            // The sine and cosine are scaled by 4096 and divided by d1, so the >> 12 in GetColor
            // gives the distance along the direction in units of d1 pixels. Angle 0 with d1 2
            // gives xStep 0 and yStep 2048, so the ramp advances one step every two rows.
            xStep = (int)MathUtil.Round(4096 * System.Math.Sin(angle) / d1);  // Used in following function
            yStep = (int)MathUtil.Round(4096 * System.Math.Cos(angle) / d1);  // Used in following function

            wrapColors = false;
        }

        internal GradientShader(ChartDirector.DrawArea d, int[] p1, int[] p2, int reps, int angle, int d1, int x, int y, bool f)
        {
            BuildTables(p1, p2);
            area = d;
            layerIndex = reps;
            // In this overload angle and d1 are the start point and (x, y) is the end point. The
            // ramp runs from 0 at the start to 255 at the end.
            originX = angle;
            originY = d1;

            var d2 = (x - angle)*(x - angle) + (y - d1)*(y - d1);
            // Dividing by the squared length projects the offset onto the start-to-end line. For
            // start (0, 0) and end (100, 0), d2 is 10000 and xStep is 10445, so x = 100 maps to
            // 1044500 >> 12 = 255.
            xStep = (int)MathUtil.Round((x - angle) * 4096.0 * 255.0 / d2);  // Used in below function
            yStep = (int)MathUtil.Round((y - d1) * 4096.0 * 255 / d2);  // Used in below function

            wrapColors = f;  // If this is equal to true, ramp positions wrap around instead of being clamped.
        }

        /// <summary>
        /// <para>Generate a position dependent pixel.</para>
        /// </summary>
        /// <param name="x">X coordinate of the position.</param>
        /// <param name="y">Y coordinate of the position.</param>
        /// <returns>The pixel at that position.</returns>
        internal override int GetColor(int x, int y)
        {
            // (originX, originY) is the point the values are offset by.
            var a = (x - originX) * xStep + (y - originY) * yStep >> 12;
            // The shift applies to the whole sum, because + binds tighter than >>. a & 0xFF also
            // wraps negative positions, so -1 becomes 255.
            if (wrapColors)
            {
                // Iterate colours so that they are put into the interval 0 - 255.
                return ShadeColor(x, y, a & 0xFF);
            }
            // Otherwise don't
            else
            {
                return ShadeColor(x, y, (a < 0 ? 0 : (a > 0xFF ? 0xFF : a)));   // Limits the values to 0, 255.
            }
        }

        internal int ShadeColor(int x, int y, int scale)
        {
            // Read the layer pixel as argb
            var col = area.getARGBColor(layerIndex, x, y);
            var alpha = col & unchecked((int) 0xFF000000);
            if (alpha == unchecked((int) 0xFF000000))
                return col;
            int red = ((col >> 16) & 0xFF);
            int green = ((col >> 8) & 0xFF);
            int blue = (col & 0xFF);

            // Each channel becomes channel * scaleTable / 1024 + offsetTable. Scale 1024 with
            // offset 0 leaves a channel as it is; scale 512 with offset 128 turns 200 into 228.
            var l8 = offsetTable[scale];
            var r8R = scaleTable[scale];

            // Clamp the values so no overflow occurs.
            red = MathUtil.Clamp(0, (red * r8R >> 10) + l8, 0xFF);
            green = MathUtil.Clamp(0, (green * r8R >> 10) + l8, 0xFF);
            blue = MathUtil.Clamp(0, (blue * r8R >> 10) + l8, 0xFF);

            // Create argb int
            return alpha | (red << 16) | (green << 8) | blue;
        }

        /// <summary>
        /// <para>Fill the offset and scale tables with the linear slopes between the stops.</para>
        /// </summary>
        /// <param name="start">Ramp stops.</param>
        /// <param name="end">Optional shading amounts for the stops.</param>
        private void BuildTables(int[] start, int[] end)
        {
            var loIdx = 0;
            var hiIdx = 0;
            var high = -1;
            var m1Scale = 1;

            var l1Lim = 0;
            var l8Lim = 0;
            var r4Lim = 0;
            var r8Lim = 0;

            for (var d = 0; d < 256; d++)
            {
                // Stops are read as pairs of (ramp position, value). A new segment is loaded once
                // d passes its upper position and another full pair follows. With fewer than four
                // entries, both tables stay zero.
                if (d > high && loIdx + 4 <= start.Length)
                {
                    loIdx += 2;
                    hiIdx = start[loIdx - 2];
                    high = start[loIdx];
                    m1Scale = System.Math.Max(1, high - hiIdx);

                    if (end == null || end.Length < loIdx + 2)
                    {
                        l1Lim = start[loIdx - 1];
                        // Values up to 1024 only darken: the scale is the value and the offset is
                        // 0. Larger values blend toward 255; 2048 gives offset 255 - 127 = 128 and
                        // scale 512.
                        if (l1Lim <= 1024)
                        {
                            l8Lim = 0;
                        }
                        else
                        {
                            l8Lim = 0xFF - 0x3FC00 / l1Lim;
                            l1Lim = 0x100000 / l1Lim;
                        }

                        r4Lim = start[loIdx + 1];
                        if (r4Lim <= 1024)
                        {
                            r8Lim = 0;
                        }
                        else
                        {
                            r8Lim = 0xFF - 0x3FC00 / r4Lim;
                            r4Lim = 0x100000 / r4Lim;
                        }
                    }
                    else
                    {
                        // Here a shading amount e, in 1/1024 units, shrinks the scale by (1024 -
                        // e) / 1024 and sets the offset to 255 * e / 1024.
                        l1Lim = start[loIdx - 1] * (0x400 - end[loIdx - 1]) >> 10;
                        l8Lim = 0xFF * end[loIdx - 1] >> 10;
                        r4Lim = start[loIdx + 1] * (0x400 - end[loIdx + 1]) >> 10;
                        r8Lim = 0xFF * end[loIdx + 1] >> 10;
                    }
                }

                offsetTable[d] = Interpolate(l8Lim, r8Lim, m1Scale, d - hiIdx);
                scaleTable[d] = Interpolate(l1Lim, r4Lim, m1Scale, d - hiIdx);
            }
        }

        /// <summary>
        /// <para>Get a value between "left" and "right" scaled by scale and value.</para>
        /// <para>If we have left = 0x00, right = 0xFF, scale = 0xF, value = 2, then this method will
        /// return a integer value between 0x20 and 0x30 (approximately), representing a linear
        /// slope between left and right.</para>
        /// </summary>
        /// <param name="left">Value scaled against (scale - value).</param>
        /// <param name="right">Value scaled against value.</param>
        /// <param name="scale">Scale of the linear slope.</param>
        /// <param name="value">The interpolation to use in the linear slope.</param>
        /// <returns>A value representing the linear slope.</returns>
        private static int Interpolate(int left, int right, int scale, int value)
        {
            // Adding scale / 2 rounds to nearest. Left 0, right 255, scale 15 and value 2 give 517
            // / 15 = 34.
            return (left * (scale - value) + right * value + (scale / 2)) / scale;
        }
    }
}
