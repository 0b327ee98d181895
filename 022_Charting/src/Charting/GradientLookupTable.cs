using System;
namespace Charting
{
    internal class GradientLookupTable
    {
        ///<summary>
        /// The number of scale steps used when a color gradient is pre-interpolated. The
        /// objective is to ensure that the color gradient has enough shades so it will
        /// appear smooth.
        ///</summary>
        private const int PaletteResolution = 1024;

        private int[] colorTable;                    // Color Palette
        private double[] scale;                      // Scale
        private double[] knots;                      // ScaleInputArray
        /**
        /* Points to a color on a color gradient. The gradient is defined by control
        /* points and colors.
        /*/
        /**
        /*@ctor
        /* @param data - the control points as value, color, value, color, ... The values
        /* specify where color changes occur. They may be given in descending order.
        /* @param palette - the colors used for entries in data that are not explicit
        /* colors.
        /* @param startColor - the color for all values below the gradient range. Use -1
        /* for the first color in the gradient.
        /* @param endColor - the color for all values above the gradient range. Use -1 for
        /* the last color in the gradient.
        /*/
        internal GradientLookupTable(double[] data, int[] palette,
            int startColor, int endColor)
        {
            // Knots are the entries at even indices. Both 5 and 6 entries give 3 knots, so
            // data[knotCount * 2 - 2] is always the last knot. Empty data throws on data[0].
            int knotCount = (data.Length + 1) / 2;
            if (data[0] > data[knotCount * 2 - 2]) {
                // Clone so the caller's array is never reversed in place.
                data = (double[])data.Clone();
                Array.Reverse(data);
                // Reversing an even-length (value, color) list yields (color, value) pairs, so
                // each pair is swapped back. With an odd length the values stay at even indices.
                if (data.Length % 2 == 0) {
                    for (int i = 0; i < data.Length; i += 2) {
                        MathUtil.Swap(ref data[i],
                            ref data[i + 1]);
                    }
                }
            }
            this.knots = new double[knotCount];
            for (int j = 0; j < knotCount; ++j)
                this.knots[j] = data[j * 2];
            if (data.Length % 2 == 1) {
                // Odd number of elements - direct interpolation - each color lies
                // between two values.
                scale=knots;
                // scale and knots are one array here, so changes to scale also show through
                // GetKnots(). Slot 0 is below the first knot and slot knotCount is above the last.
                // Slot i is the color between knot i-1 and knot i.
                colorTable = new int[knotCount + 1];
                // Palette positions run from 0 to 1 across the inner colors. With one inner color
                // the step is 0, and GetRawColor takes the palette middle.
                double tmp1 = knotCount <= 2 ? 0 : 1.0 / (knotCount - 2);
                for (int i = 1; i < knotCount; ++i) {
                    colorTable[i] = this.GetRawColor(data[i * 2 - 1],
                    palette, i - 1, tmp1);
                }
            }
            else {
                // Even number of elements - format is (value, color, value, color, ...)
                // - the colors are interpolated on a short gradient between each value
                // and the next.
                int tmp1 = knotCount - 1;
                // Each interval gets ceil(1024 / intervals) steps, at least 2. For example, 5
                // knots give 4 intervals of 256 steps and 1026 scale entries. With a single knot
                // tmp1 is 0 and the division throws.
                int tmp2 = Math.Max(2, (PaletteResolution + tmp1 - 1) / tmp1);
                scale = new double[tmp1 * tmp2 + 2];
                // The two extra scale slots hold the exact first and last knots. colorTable has
                // one slot more than scale because GetColor can return scale.Length.
                colorTable = new int[scale.Length + 1];
                double tmp3 = 1.0 / tmp1;
                for (int i = 0; i < tmp1; ++i) {
                    double tmp4 = knots[i];
                    double tmp5 = (knots[i + 1] - tmp4) / tmp2;
                    // Boundaries sit half a step past each sample, so each shade is centered on
                    // knot + j * step. A value at the knot itself gets the interval's first color.
                    tmp4 += tmp5 / 2.0;
                    long tmp6 = ColorToArgb(this.GetRawColor(data[i * 2 + 1],
                        palette, i, tmp3));
                    long tmp7 = ColorToArgb(this.GetRawColor(data[i * 2 + 3],
                        palette, i + 1, tmp3));
                    int tmp8 = i * tmp2 + 1;
                    for (int j = 0; j < tmp2; ++j) {
                        scale[tmp8 + j] = tmp4 + tmp5 * j;
                        // The ratio is j / tmp2 in 1/256 units, rounded. It stays below 256, and
                        // the next knot's color starts the next interval.
                        colorTable[tmp8 + j] = ArgbInterpolate(tmp6, tmp7, (j * 256 + (tmp2 >> 1)) / tmp2);
                    }
                }
                scale[0] = knots[0];
                scale[scale.Length - 1] = knots[tmp1];
                // This slot covers the last half step below the final knot. It gets that entry's
                // own color, or the palette end (position 1) when the entry is not explicit.
                colorTable[scale.Length - 1] = this.GetRawColor(data[data.Length - 1],
                    palette, 1, 1);
            }
            // The scale must be a strictly monotonic positive increasing array
            if ((scale[scale.Length - 1] += scale[scale.Length - 1]
                / 1e12) == 0) {
                // GetColor needs the top knot to be less than the last entry, so that entry is
                // raised by one part in 1e12. A last knot of 0 would stay 0, so it gets 1e-300
                // instead.
                scale[scale.Length - 1] = 1e-300;
            }
            colorTable[0] = startColor;
            colorTable[colorTable.Length - 1] = endColor;
            // Update the color array to save us the trouble of checking for startColor and
            // endColor in GetColor().
            if (colorTable[0] == -1) {
                colorTable[0] = colorTable[1];
            }
            if (colorTable[colorTable.Length - 1] == -1) {
                colorTable[colorTable.Length - 1] = colorTable[colorTable.Length - 2];
            }
        }
        /**
        /*@ctor
        /* @param knotValues - the values where color changes occur
        /* @param palette - the colors of the color gradient
        /* @param preInterpolate - when true, will use a high resolution color scale to
        /* control the shape of the color gradient. When false, do simple direct color
        /* interpolation.
        /* @param startColor - the color for all values below the gradient range. Use -1
        /* for the first color of the palette.
        /* @param endColor - the color for all values above the gradient range. Use -1 for
        /* the last color of the palette.
        /*/
        internal GradientLookupTable(double[] knotValues, int[] palette, bool
            preInterpolate, int startColor, int endColor)
        {
            // With no knots, a single knot at 0 is used, so the scale always has an entry.
            if (MathUtil.GetLength(knotValues) == 0) {
                double[] tempArray = { 0.0 };
                knotValues = tempArray;
            }
            // The values must ascend: nothing is reversed here, and GetColor binary-searches them.
            knots = (double[])knotValues.Clone();
            int tmp1 = knotValues.Length - 1;
            // Refinement runs only for 1 to 1023 intervals. For example, 3 knots give 512 steps
            // each and 1025 entries.
            if (preInterpolate && tmp1 < PaletteResolution && tmp1 > 0) {
                int tmp2 = (PaletteResolution + tmp1 - 1) / tmp1;
                scale = new double[tmp1 * tmp2 + 1];
                for (int i = 0; i < tmp1; ++i) {
                    double tmp3 = knotValues[i];
                    double tmp4 = (knotValues[i + 1] - tmp3) / tmp2;
                    int tmp5 = i * tmp2;
                    for (int j = 0; j < tmp2; ++j) {
                        scale[tmp5 + j] = tmp3 + tmp4 * j;
                    }
                }
                // The loops stop one entry short, so the final entry is the last knot itself.
                scale[scale.Length - 1] = knotValues[tmp1];
            }
            else {
                scale=knots;
            }
            // The scale must be a strictly monotonic positive increasing array
            if ((scale[scale.Length - 1] += scale[scale.Length - 1]
                / 1e12) == 0) {
                // Same zero case as in the other constructor.
                scale[scale.Length - 1] = 1e-300;
            }
            // There is one color per gap between scale entries, plus the below and above slots.
            this.CreateContinuousPalette(palette, scale.Length - 1, startColor, endColor);
        }
        /**
        /*@func getRawColor
        /* Internal function to look up color from an array of colors based on an index value.
        /*/
        private int GetRawColor(double value, int[] palette, int
            index, double step)
        {
            // If MathUtil.GetExplicitColor maps the entry to anything but -1, that color is used
            // as is. Otherwise the palette is sampled at index * step, or at 0.5 when step is 0.
            int tmp1 = MathUtil.GetExplicitColor(value);
            if (tmp1 != -1) {
                return tmp1;
            }
            return this.RawColorAt(palette, (step == 0) ? 0.5 : index
                * step);
        }
        /**
        /*@func color2argb
        /* Internal function to convert RGB to ARGB.
        /*/
        private static long ColorToArgb(int color)
        {
            // Spreads the four 8-bit channels into 16-bit lanes at bits 0, 16, 32 and 48. A
            // weighted sum up to 255 * 256 then cannot carry into the next channel.
            return (((long)color) << 24 | (uint)color) & 0xff00ff00ff00ffL;
        }
        /**
        /*@func argbInterpolate
        /* Internal function to do two-way interpolation between two ARBGA32 colors.
        /*/
        private static int ArgbInterpolate(long color1, long color2,
            int ratio)
        {
            // Each lane is weighted by 256 - ratio and ratio, gets 0x80 added for rounding, then
            // is divided by 256. For example, 0 and 255 at ratio 128 give 128.
            long tmp1 = (color1 * (256 - ratio) + color2 * ratio
                + 0x80008000800080L) >> 8 & 0xff00ff00ff00ffL;
            return (int)(tmp1 >> 24 | (tmp1 & 0xff00ff));
        }
        /**
        /*@func createContinuousPalette
        /* Internal function to generate an interpolated palette from a set of control points.
        /* It stores the results into the color table.
        /*/
        private void CreateContinuousPalette(int[] palette, int count,
            int startColor, int endColor)
        {
            // Slot 0 is below the range and slot count + 1 is above it. Slots 1..count sample the
            // palette evenly from 0 to 1. With a null or empty palette, -1 start/end values are
            // kept and the inner slots stay 0.
            count = Math.Max(0, count);
            colorTable = new int[count + 2];
            colorTable[0] = startColor;
            colorTable[count + 1] = endColor;
            if (palette != null && palette.Length > 0) {
                if (colorTable[0] == -1) {
                    colorTable[0] = palette[0];
                }
                if (colorTable[count + 1] == -1) {
                    colorTable[count + 1] = palette[palette.Length - 1];
                }
                // A single inner color has no spread, so it takes the palette middle. This also
                // avoids dividing by zero below.
                if (count == 1) {
                    colorTable[1] = this.RawColorAt(palette, 0.5);
                    return;
                }
                double tmp1 = 1.0 / (count - 1.0);
                for (int i = 0; i < count; ++i) {
                    colorTable[i + 1] = this.RawColorAt(palette, i * tmp1);
                }
            }
        }
        /**
        /*@func rawColorAt
        /* Internal function to interpolate the refined color palette to support
        /* pre-interpolation.
        /*/
        private int RawColorAt(int[] palette, double position)
        {
            // Maps 0..1 onto palette indices. For example, 0.3 on 5 entries gives 1.2: 80% of
            // entry 1 and 20% of entry 2.
            position *= palette.Length - 1;
            int tmp1 = (int)Math.Floor(position);
            if (tmp1 == position) {
                return palette[tmp1];
            }
            if (tmp1 < 0) {
                return palette[0];
            }
            if (tmp1 >= palette.Length - 1) {
                return palette[palette.Length - 1];
            }
            int tmp2 = palette[tmp1];
            int tmp3 = palette[tmp1 + 1];
            // An entry of 0xff000000 takes the other end's RGB, so only the top byte blends
            // instead of passing through black.
            if (tmp2 == unchecked((int)0xff000000)) {
                tmp2 = unchecked((int)0xff000000) | (tmp3 & 0xffffff);
            }
            if (tmp3 == unchecked((int)0xff000000)) {
                tmp3 = unchecked((int)0xff000000) | (tmp2 & 0xffffff);
            }
            double tmp4 = position - tmp1;
            double tmp5 = 1 - tmp4;
            int tmp6 = tmp2 >> 24 & 0xff;
            int tmp7 = tmp2 >> 16 & 0xff;
            int tmp8 = tmp2 >> 8 & 0xff;
            int tmp9 = tmp2 & 0xff;
            int tmp10 = tmp3 >> 24 & 0xff;
            int tmp11 = tmp3 >> 16 & 0xff;
            int tmp12 = tmp3 >> 8 & 0xff;
            int tmp13 = tmp3 & 0xff;
            int tmp14 = (int)(tmp6 * tmp5 + tmp10 * tmp4 + 0.5);
            int tmp15 = (int)(tmp7 * tmp5 + tmp11 * tmp4 + 0.5);
            int tmp16 = (int)(tmp8 * tmp5 + tmp12 * tmp4 + 0.5);
            int tmp17 = (int)(tmp9 * tmp5 + tmp13 * tmp4 + 0.5);
            return tmp14 << 24 | tmp15 << 16 | tmp16 << 8 | tmp17;
        }
        /**
        /*@func getRawColors
        /* Converts the data values into colors. When transpose is set, the values are
        /* read with a stride of parallelDim and the colors are written in sequence.
        /* Missing values (1.7e+308) leave their colors unchanged.
        /*/
        internal void FillColorsFromValues(int[] colors, double[] values, int
            parallelDim, bool transpose)
        {
            if (!transpose) {
                for (int i = 0; i < values.Length; ++i) {
                    double tmp2 = values[i];
                    // 1.7e+308 marks a missing value, and its color slot keeps its old value.
                    if (tmp2 != 1.7e+308) {
                        colors[i]
                            = this.GetColor(tmp2);
                    }
                }
                return;
            }
            // Values are read as tmp1 rows of parallelDim columns and written column by column.
            // For example, with 6 values and parallelDim 2, colors 0..2 come from values 0, 2 and
            // 4. Values past tmp1 * parallelDim are ignored.
            int tmp1 = values.Length / parallelDim;
            for (int i = 0; i < parallelDim; ++i) {
                int tmp2 = i;
                int tmp3 = i * tmp1;
                for (int j = 0; j < tmp1; ++j) {
                    double tmp4 = values[tmp2];
                    tmp2 += parallelDim;
                    if (tmp4 != 1.7e+308) {
                        colors[tmp3 + j]
                            = this.GetColor(tmp4);
                    }
                }
            }
        }
        /**
        /*@func getDefaultColor
        /* Look up color in the color scale. If preInterpolate, returns the
        /* interpolated color from the refined color scale.
        /*/
        internal int GetColor(double value)
        {
            // Finds the first entry greater than value, giving an index from 0 (below the range)
            // to scale.Length (above it). NaN compares false everywhere, so it gets the
            // above-range color.
            int tmp1 = 0;
            int tmp2 = scale.Length;
            while (tmp1 != tmp2) {
                int tmp3 = (tmp1 + tmp2) / 2;
                if (value < scale[tmp3]) {
                    tmp2 = tmp3;
                } else {
                    tmp1 = tmp3 + 1;
                }
            }
            return colorTable[tmp1];
        }
        /**
        /*@func getScale
        /* Gets the control point values the color scale was created from.
        /*/
        internal double[] GetKnots()
        {
            // Returns the internal array, so changes to it reach this table.
            return knots;
        }
        /**
        /*@func preInterpolate
        /* Test if the color scale is pre-interpolated.
        /*/
        internal bool IsExpanded()
        {
            // The lengths differ only when a separate refined scale was built.
            return (scale.Length != knots.Length);
        }
    }
}
