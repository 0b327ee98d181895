/*
 * Draws one high-low-open-close bar per index from four data sets, read in the order high, low,
 * open, close. prepareDataSets fills missing base colors before the base preparation runs. DrawBar
 * picks a bar color by the color method, stores it in a palette slot, then draws a vertical
 * high-low line, an open tick and a close tick through the renderer. A value of 1.7e+308 counts as
 * absent and skips the segment that needs it.
 */
namespace ChartDirector
{
    public class HLOCLayer : BaseBoxLayer
    {
        /// <summary>
        /// 1 compares open with close of the same bar, 2 compares close with the previous available
        /// close, and any other value takes the high data set's color.
        /// </summary>
        private int colorMethod;
        private int riseColor;
        private int fallColor;
        /// <summary>
        /// Close that the first bar is compared with under method 2; the default lies below any
        /// finite close, so that bar draws as rising.
        /// </summary>
        private double leadValue = -1.7e+308;

        public HLOCLayer()
        {
        }

        /// <summary>
        /// Same order as the data sets; applyDataFormat passes these to TryFormatValue.
        /// </summary>
        private static readonly string[] fieldNames = new string[]
        {
            Charting.StringTable.GetMessage(37010),
            Charting.StringTable.GetMessage(37019),
            Charting.StringTable.GetMessage(37026),
            Charting.StringTable.GetMessage(37035)
        };

        public virtual void setColorMethod(int colorMethod, int riseColor, int fallColor, double leadValue)
        {
            this.colorMethod = colorMethod;
            this.riseColor = riseColor;
            this.fallColor = fallColor;
            this.leadValue = leadValue;
        }

        public virtual void setColorMethod(int colorMethod, int riseColor, int fallColor)
        {
            // Keeps the default lead value, so the first bar under method 2 is rising.
            setColorMethod(colorMethod, riseColor, fallColor, -1.7e+308);
        }

        internal override void prepareDataSets()
        {
            if (dataSets.Count > 0)
            {
                // The first data set's color, or an automatic one when it is -1, fills in base
                // values that are missing.
                int color = getDataSet(0).DataColor;
                if (color == -1)
                {
                    color = chart.autoColor();
                }
                SetMissingBaseValues(color);
            }
            base.prepareDataSets();
        }

        internal override void DrawBar(BaseBoxLayer.BarRenderer renderer, int index, int x)
        {
            DataSet highData = getDataSet(0);
            getDataSet(1);
            DataSet openData = getDataSet(2);
            DataSet closeData = getDataSet(3);
            double high = getDataValue(0, index);
            double low = getDataValue(1, index);
            double open = getDataValue(2, index);
            double close = getDataValue(3, index);

            int color;
            switch (colorMethod)
            {
                case 1:
                    // Open 10 and close 8 give fallColor; a missing open or close gives riseColor.
                    color = open != 1.7e+308 && close != 1.7e+308 && open > close ? fallColor : riseColor;
                    break;
                case 2:
                    color = riseColor;
                    if (close != 1.7e+308)
                    {
                        double previousClose = leadValue;
                        // Walks back to the nearest non-missing close. With closes 5, missing, 7,
                        // index 2 compares against 5: 5 > 7 is false, so riseColor.
                        for (int i = index - 1; i >= 0; i--)
                        {
                            double value = getDataValue(3, i);
                            if (value != 1.7e+308)
                            {
                                previousClose = value;
                                break;
                            }
                        }
                        color = previousClose > close ? fallColor : riseColor;
                    }
                    break;
                default:
                    color = highData.DataColor;
                    break;
            }
            // Segments drawn with -65529 use the color chosen here.
            drawArea.setPaletteColor(color, -65529);

            if (high != 1.7e+308 && low != 1.7e+308)
            {
                int highY = getYCoor(high, highData.UseYAxis);
                int lowY = getYCoor(low, highData.UseYAxis);
                // Orders the two ends to match the layer's reversal before drawing.
                if (highY < lowY ^ reversed)
                {
                    int temp = highY;
                    highY = lowY;
                    lowY = temp;
                }
                renderer.DrawBarSegment(x, highY, x, lowY, -65529, lineWidth);
            }

            if (open != 1.7e+308)
            {
                int openY = getYCoor(open, highData.UseYAxis);
                // The open tick goes left of x by LeftExtent, or right by RightExtent when exactly
                // one of the layer and the x-axis is reversed; the close tick mirrors this.
                int left = x + (reversed ^ chart.xAxis().isReversed() ? RightExtent : -LeftExtent);
                int right = x;
                if (left > right ^ reversed)
                {
                    int temp = left;
                    left = right;
                    right = temp;
                }
                // Method 0 gives the open tick the open data set's own color instead of the
                // palette slot.
                renderer.DrawBarSegment(left, openY, right, openY, colorMethod == 0 ? openData.DataColor : -65529, lineWidth);
            }

            if (close != 1.7e+308)
            {
                int closeY = getYCoor(close, highData.UseYAxis);
                int left = x;
                int right = x + (reversed ^ chart.xAxis().isReversed() ? -LeftExtent : RightExtent);
                if (left > right ^ reversed)
                {
                    int temp = left;
                    left = right;
                    right = temp;
                }
                renderer.DrawBarSegment(left, closeY, right, closeY, colorMethod == 0 ? closeData.DataColor : -65529, lineWidth);
            }
        }

        internal override string getMapValueKey()
        {
            return Charting.StringTable.GetMessage(36815);
        }

        internal override string getMapLabelKey()
        {
            return Charting.StringTable.GetMessage(36955);
        }

        internal override void applyDataFormat(Charting.TemplateParser parser, string format, int dataSetIndex, int index, double value)
        {
            // Tries the named fields first; base formatting runs only if none of them matched.
            if (!TryFormatValue(parser, fieldNames, format, index))
            {
                base.applyDataFormat(parser, format, dataSetIndex, index, value);
            }
        }
    }
}
