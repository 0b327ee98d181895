using ChartDirector;

namespace Charting
{
    /// <summary>
    /// <para>Returns one of two colors depending on which side of an axis value a position
    /// lies.</para>
    /// </summary>
    internal class AxisColorMapper : ColorSource
    {
        /// <summary>
        /// <para>The XYChart object the mapper belongs to.</para>
        /// </summary>
        private XYChart chart;

        /// <summary>
        /// <para>The layer used to convert the value to a coordinate, if any.</para>
        /// </summary>
        private Layer layer;

        /// <summary>
        /// <para>The axis the value belongs to.</para>
        /// </summary>
        private Axis axis;

        /// <summary>
        /// <para>The axis value that splits the two colors.</para>
        /// </summary>
        private double axisValue;

        /// <summary>
        /// <para>The color up to and including the split coordinate.</para>
        /// </summary>
        private int startColor;

        /// <summary>
        /// <para>The color beyond the split coordinate.</para>
        /// </summary>
        private int endColor;

        /// <summary>
        /// <para>Has this class been initialised.</para>
        /// </summary>
        private bool initialized;

        private bool hasLabels;

        private int threshold;

        /// <summary>
        /// <para>Creates a mapper that splits the colors at the specified axis value.</para>
        /// </summary>
        internal AxisColorMapper(XYChart chart, Layer layer, Axis axis, double min, int start, int end)
        {
            this.chart = chart;
            this.layer = layer;
            this.axis = axis;
            axisValue = min;
            startColor = start;
            endColor = end;
            initialized = false;
        }

        /// <summary>
        /// <para>Generate a position dependent pixel.</para>
        /// </summary>
        /// <param name="x">X coordinate of the position.</param>
        /// <param name="y">Y coordinate of the position.</param>
        /// <returns>The pixel at that position.</returns>
        internal override int GetColor(int x, int y)
        {
            if (!initialized)
            {
                // The flag is set before Initialize, so the conversion runs only at the first
                // pixel. If it throws, it is not retried and threshold stays 0.
                initialized = true;
                Initialize();
            }

            // With a label table on the axis, y is compared against the split; otherwise x is. A
            // coordinate equal to threshold gets startColor.
            if (threshold >= (hasLabels ? y : x))
                return startColor;
            else
                return endColor;
        }

        internal virtual void Initialize()
        {
            hasLabels = axis.HasLabelTable();

            double v0;
            // The x conversion is used when exactly one of this axis and the chart's y axis has a
            // label table. Otherwise the y conversion is made against this axis.
            if (hasLabels ^ chart.yAxis().HasLabelTable())
                v0 = layer == null ? chart.XValueToCoor(axisValue) :
                    layer.getXCoorOf(axisValue);
            else
                v0 = layer == null ? chart.YValueToCoor(axisValue, axis) :
                    layer.getYCoorOf(axisValue, axis);
            // Floor turns a fractional coordinate such as 120.6 into 120.
            threshold = (int)System.Math.Floor(v0);

            // This swaps the fields in place, so a second call to Initialize would undo the swap.
            if (axis.IsInverted() ^ hasLabels)
            {
                var a = startColor;
                startColor = endColor;
                endColor = a;
            }
        }
    }
}
