using Charting;

namespace ChartDirector
{
    /*
     * @brief A plot layer that draws candlesticks from high, low, open and close values.
     */
    public class CandleStickLayer : BaseBoxLayer
    {
        /*
         * @brief Creates a new CandleStickLayer.
         */
        public CandleStickLayer()
        {
        }

        private int upFillColor = -1;
        private int upLineColor = -1;
        private int downFillColor = -1;
        private int downLineColor = -1;
        private int updownFillColor = -1;
        private int updownLineColor = -1;
        private int downdownFillColor = -1;
        private int downdownLineColor = -1;
        /// <summary>
        /// Fallback previous close, used when no earlier bar has a close value. setExtraColors
        /// without a lead value restores this same default.
        /// </summary>
        private double leadValue = -Chart.NoValue;

        private static readonly string[] yDataType = { StringTable.GetMessage(37010), StringTable.GetMessage(37019), StringTable.GetMessage(37026), StringTable.GetMessage(37035) };

        // Checks if a value is not below the previous close value
        private bool isAtOrAbovePreviousClose(int dataIndex, double value)
        {
            // A missing value never counts as below the previous close, so it never selects the
            // up-down or down-down colours.
            if (value == Chart.NoValue)
                return true;
            double lastValue = leadValue;
            // Scans backwards past missing closes (data index 3, the same one DrawBar reads as
            // close). With closes 10, missing, 12, index 2 is compared against 10.
            for (int i = dataIndex - 1; i >= 0; --i)
            {
                double v = getDataValue(3, i);
                if (v != Chart.NoValue)
                {
                    lastValue = v;
                    break;
                }
            }
            // An equal close counts as at or above.
            return lastValue <= value;
        }

        /// <summary>
        /// Draws a candlestick with the requested colors, allowing different color sets for up and
        /// down candlesticks.
        /// </summary>
        /// <param name="cdml">The renderer to draw with</param>
        /// <param name="dataIndex">The point index of the candlestick</param>
        /// <param name="centerX">The point center x coordinate</param>
        internal override void DrawBar(BaseBoxLayer.BarRenderer cdml, int dataIndex, int centerX)
        {
            DataSet upDataSet = getDataSet(0);
            DataSet downDataSet = getDataSet(1);
            double high = getDataValue(0, dataIndex);
            double low = getDataValue(1, dataIndex);
            double open = getDataValue(2, dataIndex);
            double close = getDataValue(3, dataIndex);
            // If only one of open and close exists, the body is drawn flat at that value. If both
            // are missing, the body is skipped.
            if (open == Chart.NoValue)
                open = close;
            if (close == Chart.NoValue)
                close = open;

            // Determine the fill color and line color
            int lineColor = -1;
            int fillColor;
            // open equal to close is drawn as an up bar.
            if (open <= close)
            {
                // Up day - use up color
                if ((updownFillColor != -1) || (updownLineColor != -1))
                {
                    // Up-down color specified. If it is a up-down value, use the up-down colors.
                    if (!isAtOrAbovePreviousClose(dataIndex, close))
                    {
                        // Reached only for an up bar that closes below the previous close.
                        fillColor = updownFillColor;
                        lineColor = updownLineColor;
                    }
                    else
                        fillColor = -1;
                }
                else
                    fillColor = -1;

                // Also taken when only the up-down line colour was set. The fill then falls back
                // to the up colour while lineColor keeps the up-down line colour.
                if (fillColor == -1)
                {
                    // Use the normal up color if it is not an up-down day
                    fillColor = (upFillColor == -1) ? upDataSet.DataColor : upFillColor;
                }
                // May still be -1 here. The draw calls below then use a data set edge colour.
                if (lineColor == -1)
                    lineColor = upLineColor;
            }
            else
            {
                // Down day - use down color
                if ((downdownFillColor != -1) || (downdownLineColor != -1))
                {
                    // Down-down color specified. If it is a down-down value, use the down-down colors.
                    if (!isAtOrAbovePreviousClose(dataIndex, close))
                    {
                        // Reached only for a down bar that closes below the previous close.
                        fillColor = downdownFillColor;
                        lineColor = downdownLineColor;
                    }
                    else
                        fillColor = -1;
                }
                else
                    fillColor = -1;

                if (fillColor == -1)
                {
                    // Use the normal down color if it is not an down-down day
                    fillColor = (downFillColor == -1) ? downDataSet.DataColor : downFillColor;
                }
                if (lineColor == -1)
                    lineColor = downLineColor;
            }
            // fillColor is not passed to either draw call below, so this is the only place it is
            // handed on. Keep it before them.
            ColorUtil.setMainColor(fillColor, -65529);

            // Draw the line for the high/low
            if ((high != Chart.NoValue) && (low != Chart.NoValue))
            {
                // Both coordinates use the up data set's axis, whichever colour set was chosen.
                int highY = getYCoor(high, upDataSet.UseYAxis);
                int lowY = getYCoor(low, upDataSet.UseYAxis);
                // Swaps when the order does not match the axis direction. Unreversed, highY 40 and
                // lowY 90 become 90 and 40.
                if (highY < lowY ^ reversed)
                {
                    int tmpY = highY;
                    highY = lowY;
                    lowY = tmpY;
                }
                // With no line colour, the wick takes the down data set's edge colour, while the
                // body below takes the up data set's.
                cdml.DrawBarSegment(centerX, highY, centerX, lowY, 
                    lineColor == -1 ? downDataSet.EdgeColor : lineColor, lineWidth);
            }

            // Draw the rectangle for the open/close
            if ((open != Chart.NoValue) && (close != Chart.NoValue))
            {
                int left = centerX - LeftExtent;
                int openY = getYCoor(open, upDataSet.UseYAxis);
                int right = centerX + RightExtent;
                int closeY = getYCoor(close, upDataSet.UseYAxis);
                // If either extent is zero, the body gets -65529 as its edge instead of the line
                // colour.
                int edgeColor = ((LeftExtent != 0) && (RightExtent != 0)) 
                    ? (lineColor == -1 ? upDataSet.EdgeColor : lineColor) : -65529;
                cdml.DrawBarWithEffects(left, openY, right, closeY, edgeColor, -65529, 
                    borderLightingEffect);
            }
        }

        /// <summary>
        /// Sets the fill and line colors for the up and down candlesticks.
        /// </summary>
        /// <param name="upFillColor">The fill color for up candlesticks.</param>
        /// <param name="upLineColor">The line color for up candlesticks.</param>
        /// <param name="downFillColor">The fill color for down candlesticks.</param>
        /// <param name="downLineColor">The line color for down candlesticks.</param>
        public virtual void setColors(int upFillColor, int upLineColor, int downFillColor, 
            int downLineColor)
        {
            this.upFillColor = upFillColor;
            this.upLineColor = upLineColor;
            this.downFillColor = downFillColor;
            this.downLineColor = downLineColor;
        }

        /// <summary>
        /// Sets the fill and line colors for the up-down and down-down candlesticks.
        /// </summary>
        /// <param name="upDownFillColor">The fill color for up-down candlesticks.</param>
        /// <param name="upDownLineColor">The line color for up-down candlesticks.</param>
        /// <param name="downDownFillColor">The fill color for down-down candlesticks.</param>
        /// <param name="downDownLineColor">The line color for down-down candlesticks.</param>
        /// <param name="leadValue">The initial close value.</param>
        public virtual void setExtraColors(int upDownFillColor, int upDownLineColor,
            int downDownFillColor, int downDownLineColor, double leadValue)
        {
            this.updownFillColor = upDownFillColor;
            this.updownLineColor = upDownLineColor;
            this.downdownFillColor = downDownFillColor;
            this.downdownLineColor = downDownLineColor;
            this.leadValue = leadValue;
        }

        /// <summary>
        /// Sets the fill and line colors for the up-down and down-down candlesticks.
        /// </summary>
        /// <param name="upDownFillColor">The fill color for up-down candlesticks.</param>
        /// <param name="upDownLineColor">The line color for up-down candlesticks.</param>
        /// <param name="downDownFillColor">The fill color for down-down candlesticks.</param>
        /// <param name="downDownLineColor">The line color for down-down candlesticks.</param>
        public virtual void setExtraColors(int upDownFillColor, int upDownLineColor,
            int downDownFillColor, int downDownLineColor)
        {
            setExtraColors(upDownFillColor, upDownLineColor, downDownFillColor, downDownLineColor,
                -Chart.NoValue);
        }

        internal override string getMapValueKey()
        {
            return StringTable.GetMessage(36815);
        }

        internal override string getMapLabelKey()
        {
            return StringTable.GetMessage(36955);
        }

        internal override void applyDataFormat(TemplateParser parser, string format, int dataSetIndex, int dataIndex, double value)
        {
            // The four y data type keys are tried first. The base formatting is used only when
            // they do not handle the format.
            if (!TryFormatValue(parser, yDataType, format, dataIndex))
                base.applyDataFormat(parser, format, dataSetIndex, dataIndex, value);
        }
    }
}
