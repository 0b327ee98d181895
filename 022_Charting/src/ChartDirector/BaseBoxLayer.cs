namespace ChartDirector
{
    using System;

    /// <summary>
    /// An abstract base class of layers that draw their data as boxes placed side-by-side.
    /// </summary>
    public abstract class BaseBoxLayer : Layer
    {
        /// <summary>
        /// The gap between boxes in the same x position, as a ratio of the slot width.
        /// </summary>
        private double dataGap;

        /// <summary>
        /// The box width in pixels.
        /// </summary>
        private int dataWidth;

        /// <summary>
        /// The minimum image map box size in pixels.
        /// </summary>
        private int minImageMapSize;

        /// <summary>
        /// The radius of the top-right corner.
        /// </summary>
        private int topRightRadius;

        /// <summary>
        /// The radius of the bottom-right corner.
        /// </summary>
        private int bottomRightRadius;

        /// <summary>
        /// The radius of the top-left corner.
        /// </summary>
        private int topLeftRadius;

        /// <summary>
        /// The radius of the bottom-left corner.
        /// </summary>
        private int bottomLeftRadius;

        /// <summary>
        /// The extent of the data box to the left of its center.
        /// </summary>
        internal int LeftExtent;

        /// <summary>
        /// The extent of the data box to the right of its center.
        /// </summary>
        internal int RightExtent;

        /// <summary>
        /// Draws the bar of the given data point at the given x coordinate.
        /// </summary>
        internal abstract void DrawBar(BaseBoxLayer.BarRenderer renderer, int index, int xCoor);

        /// <summary>
        /// Create a BaseBoxLayer object. This constructor is for internal use only.
        /// </summary>
        internal BaseBoxLayer()
        {
            dataGap = 0; // --- default to no gaps ---
            dataWidth = 1; // --- default to 1 pixel width ---
            minImageMapSize = 5; // --- default to minimum 5 pixel size for image map ---

            // --- no rounded corners by default ---
            topRightRadius = 0;
            bottomRightRadius = 0;
            topLeftRadius = 0;
            bottomLeftRadius = 0;
        }

        /// <summary>
        /// Sets gap between boxes within the same data point. 
        /// </summary>
        /// 
        /// <param name="gap">The gap between boxes as a ratio of the width of a data slot.</param>
        public virtual void setDataGap(double gap)
        {
            dataGap = gap;
        }

        /// <summary>
        /// Sets the width of the data item boxes as an absolute pixel width.
        /// </summary>
        ///
        /// <param name="width">The width of the data item boxes as an absolute pixel width.</param>
        public virtual void setDataWidth(int width)
        {
            dataWidth = width;
            // 1.7E+308 marks "use fixed width" for computeBoxExtents. Calling setDataGap
            // afterwards switches back to gap-based sizing.
            dataGap = 1.7E+308; // --- use the given width instead of the gap ---
        }

        /// <summary>
        /// Sets the minimum pixel size to be added to a data item in an image map.
        /// </summary>
        /// 
        /// <param name="size">The minimum pixel size to be added to a data item in an image map.</param>
        ///
        /// <remarks>If this value is greater than the data item's length, the data item will be added with an
        /// image map area of this size that is centered on the data item drawn.</remarks>
        public virtual void setMinImageMapSize(int size)
        {
            minImageMapSize = size;
        }

        /// <summary>
        /// Uses rounded corners with a default radius that depends on the box width.
        /// </summary>
        public virtual void setRoundedCorners()
        {
            // -int.MaxValue means "not given". Radii left negative are replaced in
            // DrawBarWithEffects by a default derived from the bar width.
            setRoundedCorners(-int.MaxValue, -int.MaxValue, -int.MaxValue, -int.MaxValue);
        }

        /// <summary>
        /// Sets the rounded corner radius to use.
        /// </summary>
        ///
        /// <param name="radius">The rounded corner radius to use for all corners. If this is equals to 0,
        /// no rounded corner effect is used.</param>
        public virtual void setRoundedCorners(int radius)
        {
            setRoundedCorners(radius, -int.MaxValue, -int.MaxValue, -int.MaxValue);
        }

        /// <summary>
        /// Sets the rounded corner radii of the top and bottom corners.
        /// </summary>
        ///
        /// <param name="r1">The corner radius of the top corners.</param>
        /// 
        /// <param name="r2">The corner radius of the bottom corners.</param>
        public virtual void setRoundedCorners(int r1, int r2)
        {
            setRoundedCorners(r1, r2, -int.MaxValue, -int.MaxValue);
        }

        /// <summary>
        /// Sets the rounded corner radius to use.
        /// </summary>
        ///
        /// <param name="r1">The corner radius of the top-left corner.</param>
        /// 
        /// <param name="r2">The corner radius of the top-right corner.</param>
        /// 
        /// <param name="r3">The corner radius of the bottom-right corner.</param>
        /// 
        /// <param name="r4">The corner radius of the bottom-left corner.</param>
        public virtual void setRoundedCorners(int r1, int r2, int r3, int r4)
        {
            // The order matters: r3 and r4 take r2 before r2 is overwritten. With (5, 2), the top
            // corners get 5 and the bottom corners get 2. With all four unset, every radius stays
            // negative and uses the width-based default.
            if (r2 == -int.MaxValue)
            {
                // All sides have same radius
                r4 = r3 = r2 = r1;
            }
            else if (r3 == -int.MaxValue)
            {
                // Same for top and bottom sides
                r3 = r4 = r2;
                r2 = r1;
            }

            topLeftRadius = r1;
            topRightRadius = r2;
            bottomRightRadius = r3;
            bottomLeftRadius = r4;
        }

        /// <summary>
        /// Assigns the given value to the data sets that have no value (-1) yet. This is an internal method.
        /// </summary>
        /// <param name="value">The value to assign.</param>
        internal virtual void SetMissingBaseValues(int value)
        {
            for (int i = 0; i < dataSets.Count; ++i)
            {
                // -1 marks a data set with no effect yet; values already set are kept.
                if (getDataSet(i).barEffect == -1)
                    getDataSet(i).barEffect = value;
            }
        }

        internal override void renderTo()
        {
            // Drawing needs at least one x position and at least two data sets; otherwise nothing
            // is drawn.
            if (maxDataCount <= 0 || dataSets.Count < 2)
                return; // nothing to draw

            //
            // Obtain corner settings
            //
            int thisTopLeftCorner = topLeftRadius;
            int thisTopRightCorner = topRightRadius;
            int thisBottomRightCorner = bottomRightRadius;
            int thisBottomLeftCorner = bottomLeftRadius;
            // On a reversed x-axis the left and right corners trade places, so each radius stays
            // on the same side of the data.
            if (chart.xAxis().isReversed())
            {
                // Flip sides for inverted x-axis 
                Charting.MathUtil.Swap(
                    ref thisTopLeftCorner, ref thisTopRightCorner);
                Charting.MathUtil.Swap(
                    ref thisBottomLeftCorner, ref thisBottomRightCorner);
            }

            // --- handles boundaries ---
            computeBoxExtents();

            // --- create a draw object with auto bounding on the data area to draw the boxes ---
            BarRenderer drawObj = new BaseBoxLayer.BarRenderer(
                drawArea, reversed, thisTopLeftCorner,
                thisTopRightCorner, thisBottomRightCorner, thisBottomLeftCorner);

            for (int i = 0; i < maxDataCount; ++i)
            {
                double xCoor = getXValueAt(i);
                if (xCoor == 1.7E+308)
                    continue; // no data e.g. if it is outside the range of the axis

                int xPos = getXCoor(xCoor);

                // Bounds are cleared per column, so label placement sees only the bars drawn for
                // this x position.
                drawObj.ResetExtents();
                DrawBar(drawObj, i, xPos);

                // --- the label for this column (x position) ---
                TextBoxImpl columnLabelBox = getLabelForItem(0, i);
                if (columnLabelBox == null)
                    continue;

                // --- locate the label position ---
                BaseBoxLayer.SlotPosition out0 = new SlotPosition(xPos, 0);
                // On entry the slot holds the column center; TryPlacePoint fails when DrawBar drew
                // nothing.
                if (!drawObj.TryPlacePoint(out0, columnLabelBox.Alignment))
                    continue; // --- impossible to fit labels ---

                // --- draw the label of the first data set with a value in this column ---
                int labelBase = out0.XOffset;
                int labelGap = out0.YOffset;
                // Only the first data set with a value gets the column label; the break skips the
                // rest.
                for (int dataSet = 0; dataSet < dataSets.Count; ++dataSet)
                {
                    double dataVal = getDataValue(dataSet, i);
                    if (dataVal == 1.7E+308)
                        continue; // no data -- ignore this layer in the column

                    drawDataLabelSimple(dataSet, i, dataVal, columnLabelBox, labelBase, labelGap,
                        columnLabelBox.Alignment);
                    break;
                }
            }
        }

        internal override bool shouldIncludeMapUrl(string url)
        {
            return false;
        }

        internal override int[] computeImageArea(int dataSet, int index)
        {
            double xCoor = getXValueAt(index);
            if (xCoor == 1.7E+308)
                return null; // no data e.g. if it is outside the range of the axis

            // Get the data value
            double dataVal;
            // These start at opposite extremes and end as the largest and smallest values in the
            // column. If every value is missing, negMinVal stays above posMinVal.
            double posMinVal = -1.7E+308;
            double negMinVal = 1.7E+308;
            int i;
            for (i = 0; i < dataSets.Count; ++i)
            {
                dataVal = getDataValue(i, index);
                if (dataVal != 1.7E+308)
                {
                    posMinVal = System.Math.Max(posMinVal, dataVal);
                    negMinVal = System.Math.Min(negMinVal, dataVal);
                }
            }

            // If no data, return null
            if (negMinVal > posMinVal)
                return null;

            // Compute the box position
            int xCenter = getXCoor(xCoor);
            int yTop = getYCoor(posMinVal, getDataSet(0).useYAxis);
            int yBottom = getYCoor(negMinVal, getDataSet(0).useYAxis);

            // Ensure box size is not too small
            int minBoxSize = minImageMapSize - System.Math.Abs(yTop - yBottom);
            if (minBoxSize > 0)
            {
                if (yTop < yBottom)
                {
                    yTop -= minBoxSize / 2;
                    yBottom += minBoxSize - minBoxSize / 2;
                }
                else
                {
                    yBottom -= minBoxSize / 2;
                    yTop += minBoxSize - minBoxSize / 2;
                }
            }

            // --- handles boundaries ---
            computeBoxExtents();

            // The x range is clipped to the plot area, offsetX to offsetX + width.
            int[] ret = new int[]{
				System.Math.Max(offsetX, xCenter - LeftExtent), yTop,
				System.Math.Min(offsetX + width, xCenter + 
                RightExtent), yBottom };

            // reversed is the same flag BarRenderer receives as swapXY.
            return reversed ? 
                Charting.GeoHelpers.SwapCoordinatePairs(ret) : ret;
        }

        internal virtual bool TryFormatValue(Charting.TemplateParser parser, string[] names, string name, int index)
        {
            for (int i = 0; i < names.Length; ++i)
            {
                // The position of a name in names selects the data set index. The first match
                // wins.
                if (name.Equals(names[i]))
                {
                    parser.ReplaceRemainder(
                        formatter.formatValue(
                        parser.GetTokenValue(),
                        getDataValue(i, index)));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// figure out the gap and width for the boxes in the box layer
        /// </summary>
        private void computeBoxExtents()
        {
            if (1.7E+308 != dataGap)
            {
                // --- Draw based on panel size ---
                int slotSize = (int)(System.Math.Abs(getXCoor(getMaxValue2() + 0.5) -
                    getXCoor(getMinValue2() - 0.5)) * (1 - dataGap) / maxDataCount);

                // A gap ratio of 1 or more makes the slot zero or negative; it is clamped to one
                // pixel.
                if (slotSize <= 0)
                    slotSize = 1;
                // With slotSize 80: LeftExtent and RightExtent are both 39, a 79-pixel box around
                // the center. When lineWidth is also even, the extra left pixel restores the full
                // 80.
                LeftExtent = (slotSize - 1) / 2;
                RightExtent = LeftExtent;
                if (((lineWidth & 1) == 0) && ((slotSize & 1) == 0))
                    ++LeftExtent;
            }
            else
            {
                // --- draw based on width given ---
                int boxWidth = dataWidth;
                // Left plus right plus the center pixel equals dataWidth. Width 10 gives 5 and 4;
                // width 1 gives 0 and 0.
                LeftExtent = boxWidth / 2;
                RightExtent = boxWidth - LeftExtent - 1;
            }
        }

        /// <summary>
        /// Represents the position of an box. This is a helper class. 
        /// </summary>
        internal class SlotPosition
        {
            internal SlotPosition(int basePos, int gap)
            {
                this.XOffset = basePos;
                this.YOffset = gap;
            }

            internal int XOffset;

            internal int YOffset;
        }

        /// <summary>
        /// Encapsulates the drawing of a box with auto-bounding
        /// </summary>
        internal class BarRenderer
        {
            private DrawArea area;
            private bool swapXY;
            private int topLeftRadius;
            private int topRightRadius;
            private int bottomRightRadius;
            private int bottomLeftRadius;
            private int minX;
            private int maxX;
            private int minY;
            private int maxY;
            internal BarRenderer(DrawArea drawArea,
                bool swapXY,
                int topLeftRadius, int topRightRadius,
                int bottomRightRadius, int bottomLeftRadius)
            {
                area = drawArea;
                this.swapXY = swapXY;
                this.topLeftRadius = topLeftRadius;
                this.topRightRadius = topRightRadius;
                this.bottomRightRadius = bottomRightRadius;
                this.bottomLeftRadius = bottomLeftRadius;
                ResetExtents();
            }

            private void UpdateBounds(int x, int y)
            {
                maxX = System.Math.Max(maxX, x);
                minX = System.Math.Min(minX, x);
                maxY = System.Math.Max(maxY, y);
                minY = System.Math.Min(minY, y);
            }

            internal void ResetExtents()
            {
                // Inverted extremes let the first UpdateBounds set both ends. TryPlacePoint reads
                // min > max as nothing drawn.
                minX = int.MaxValue;
                maxX = -int.MaxValue;
                minY = int.MaxValue;
                maxY = -int.MaxValue;
            }

            internal virtual void DrawBarSegment(int x0, int y0, int x1, int y1, int color, int lineWidth)
            {
                if (swapXY)
                {
                    // Flip all points if swap xy
                    Charting.MathUtil.Swap(ref x0, ref y0);
                    Charting.MathUtil.Swap(ref x1, ref y1);
                }

                area.line(x0, y0, x1, y1, color, lineWidth);
                UpdateBounds(x0, y0);
                UpdateBounds(x1, y1);
            }

            internal virtual void DrawBarWithEffects(int x0, int y0, 
                int x1, int y1, int edgeColor, 
                int fillColor, int effect)
            {
                int haloTopLeftCorner = topLeftRadius;
                int haloTopRightCorner = topRightRadius;
                int haloBottomRightCorner = bottomRightRadius;
                int haloBottomLeftCorner = bottomLeftRadius;
                // This is the bar thickness across the value axis, measured before any coordinate
                // swap. It includes both end pixels.
                int lineWidth = System.Math.Abs(swapXY ? 
                    y0 - y1 : 
                    x0 - x1) + 1;
                // Default radius examples: width 40 gives 5, width 20 gives 3, width 10 gives 2
                // and width 5 gives 1.
                int defaultCornerRadius = (lineWidth + 4) / 8;
                if (defaultCornerRadius < 3)
                {
                    defaultCornerRadius = (lineWidth > 14) ? 3 : ((lineWidth > 6) ? 2 : defaultCornerRadius);
                }

                if (haloTopLeftCorner < 0)
                    haloTopLeftCorner = defaultCornerRadius;
                if (haloTopRightCorner < 0)
                    haloTopRightCorner = defaultCornerRadius;
                if (haloBottomRightCorner < 0)
                    haloBottomRightCorner = defaultCornerRadius;
                if (haloBottomLeftCorner < 0)
                    haloBottomLeftCorner = defaultCornerRadius;

                // A bar drawn toward smaller y, with unswapped axes, has its top and bottom radii
                // exchanged. Swapped axes invert the test.
                if (((y0 > y1) ^ swapXY))
                {
                    Charting.MathUtil.Swap(ref haloTopLeftCorner, ref haloBottomLeftCorner);
                    Charting.MathUtil.Swap(ref haloTopRightCorner, ref haloBottomRightCorner);
                }

                if (swapXY)
                {
                    Charting.MathUtil.Swap(ref x0, ref y0);
                    Charting.MathUtil.Swap(ref x1, ref y1);
                    // Coordinates are now in screen x/y, and this radius pair is exchanged to
                    // follow them.
                    Charting.MathUtil.Swap(ref haloTopRightCorner, ref haloBottomLeftCorner);
                }

                if (effect != 0) {
                    // This must be computed before the lighting branch sets effect to 0, since it
                    // depends on the original flags.
                    bool colorsAreSame = ((Chart.IsLightingFlagOn(effect) ||
                        Chart.HasGlareShading(effect)) && (
                        (edgeColor == -16777216) ||
                        ((edgeColor == -65529) &&
                        (area.getARGBColor(edgeColor) ==
                        area.getARGBColor(fillColor)))));

                    if (Chart.IsLightingFlagOn(effect)) {
                        // Gradient shading
                        int[] lastColor = Chart.BuildLightingRamp(effect, 1.0);
                        effect = 0;
                        fillColor = swapXY ? 
                             area.linearLightingColor(lastColor, null, fillColor, System.Math.Max(x0, x1), 0, 
                             System.Math.Min(x0, x1), 0) :
                             area.linearLightingColor(lastColor, null, fillColor, 0, System.Math.Min(y0, 
                             y1), 0, System.Math.Max(y0, y1));

                    } else {
                        // Glare effect
                        effect = Chart.ApplyLightingType(effect, 
                            swapXY ? 4 : 8);
                    }

                    if (colorsAreSame) {
                        // A zero-width or zero-height bar cannot be shifted, so it is filled with
                        // an edge in the fill color instead.
                        if ((x0 != x1) &&
                            (y0 != y1)) {
                            // Shift the bar boundary and draw without a separate edge
                            x0 += Charting.MathUtil.HalfPixelShift(x0 - x1);
                            x1 += Charting.MathUtil.HalfPixelShift(x1 - x0);
                            y0 += Charting.MathUtil.HalfPixelShift(y0 - y1);
                            y1 += Charting.MathUtil.HalfPixelShift(y1 - y0);

                            edgeColor = -16777216;

                            if (haloTopLeftCorner > 0)
                                haloTopLeftCorner++;
                            if (haloTopRightCorner > 0)
                                haloTopRightCorner++;
                            if (haloBottomRightCorner > 0)
                                haloBottomRightCorner++;
                            if (haloBottomLeftCorner > 0)
                                haloBottomLeftCorner++;
                        } else {
                            // draw filled rect in the fill color
                            edgeColor = fillColor;
                        }
                    }
                }

                area.DrawShadedRectangle(x0, y0, x1, y1, haloTopLeftCorner, haloTopRightCorner, haloBottomRightCorner, haloBottomLeftCorner, edgeColor, fillColor, effect);

                // Update bounds to make sure they include the whole rectangle
                UpdateBounds(x0, y0);
                UpdateBounds(x1, y1);
            }

            /// <summary>
            /// Locates a label position relative to the bounds of the bars drawn for the data point.
            /// </summary>
            /// <param name="position">The position to update. On entry it holds the center of the bar.</param>
            /// <param name="alignment">The alignment of the label.</param>
            /// <returns>True if the position could be located.</returns>
            internal bool TryPlacePoint(BaseBoxLayer.SlotPosition position, int alignment)
            {
                if ((minX > maxX) || (minY > maxY))
                    return false; // not in data area

                // For swapped axes the incoming center is a y value. The label x becomes the
                // midpoint of the drawn x range.
                if (swapXY)
                {
                    // use center height as the base
                    position.YOffset = position.XOffset;
                    position.XOffset = 
                        (maxX + minX) / 2;
                }
                else
                {
                    // use center base as the base
                    position.YOffset = (maxY + 
                        minY) / 2;
                }

                // Alignments 1-3 use minY and 7-9 use maxY; any other value keeps the center.
                switch (alignment)
                {
                    case 1:
                    case 2:
                    case 3: // at bottom
                        position.YOffset = minY;
                        break;

                    case 7:
                    case 8:
                    case 9: // at top
                        position.YOffset = maxY;
                        break;

                    default: // center
                        break;
                }

                // Alignment 6 uses maxX and 4 uses minX; any other value keeps the center.
                switch (alignment)
                {
                    case 6: // at right
                        position.XOffset = maxX;
                        break;

                    case 4: // at left
                        position.XOffset = minX;
                        break;

                    default: // center
                        break;
                }

                return true;
            }
        }
    }
}
