/*
 * Draws one arrow per data point, using per-point direction and length arrays, and adds legend
 * entries, data labels and image-map polygons for those arrows. The setters only store settings;
 * the work happens during rendering. computeVector is the common step: it writes the start point,
 * direction and pixel length into shared fields. renderTo, drawLabels and computeImageArea each
 * read those fields straight after calling it. renderTo draws every arrow first and then calls
 * drawLabels, so labels are painted over the arrows.
 */
namespace ChartDirector
{
    using System;

    public class VectorLayer : Layer
    {
        /// <summary>
        /// Per-point directions, as passed to setVector; read through getDirection.
        /// </summary>
        private double[] xx;
        /// <summary>
        /// Per-point lengths, as passed to setVector; read through getLength.
        /// </summary>
        private double[] xy;
        /// <summary>
        /// Chooses how a length becomes pixels in computeVector. 1 uses the x axis, 2 uses the y
        /// axis, and 3 treats the length and direction as the end point's data coordinates. Any
        /// other value uses the length unchanged.
        /// </summary>
        private int lengthScale;
        private double startMargin;
        private double endMargin;
        private int vectorX;
        private int vectorY;
        private double direction;
        private double length;
        /// <summary>
        /// Arrow placement relative to the data point, used in computeVector: 8 shifts the start
        /// back by the full length, 5 by half, and other values don't shift it.
        /// </summary>
        private int arrowAlignment = 2;

        internal Charting.GaugePointer arrowShape = new Charting.GaugePointer();

        public VectorLayer()
        {
        }

        public virtual void setVector(double[] lengths, double[] directions, int lengthScale)
        {
            xx = Charting.MathUtil.CopyArray(directions);
            xy = Charting.MathUtil.CopyArray(lengths);
            this.lengthScale = lengthScale;
        }

        public virtual void setVector(double[] lengths, double[] directions)
        {
            setVector(lengths, directions, 0);
        }

        public virtual void setArrowHead(int[] polygon)
        {
            arrowShape.SetOutline(polygon);
        }

        public virtual void setArrowHead2(int[] polygon)
        {
            setArrowHead(polygon);
        }

        public virtual void setArrowHead(int width, int height)
        {
            arrowShape.SetSize(width, height);
        }

        public virtual void setArrowHead(int size)
        {
            setArrowHead(size, 0);
        }

        public virtual void setArrowStem(int[] polygon)
        {
            arrowShape.SetShadow(polygon);
        }

        public virtual void setArrowAlignment(int alignment)
        {
            arrowAlignment = alignment;
        }

        /// <summary>
        /// An endMargin of 1.7e+308 copies startMargin, so the one-argument overload gives equal
        /// margins at both ends.
        /// </summary>
        public virtual void setVectorMargin(double startMargin, double endMargin)
        {
            this.startMargin = startMargin;
            VectorLayer layer = this;
            double margin;
            if (endMargin != 1.7e+308)
            {
                margin = endMargin;
            }
            else
            {
                margin = startMargin;
            }
            layer.endMargin = margin;
        }

        public virtual void setVectorMargin(double length)
        {
            setVectorMargin(length, 1.7e+308);
        }

        public virtual void setIconSize(int height, int width)
        {
            arrowShape.SetScaleAndLength(height, width);
        }

        public virtual void setIconSize(int size)
        {
            setIconSize(size, 0);
        }

        /// <summary>
        /// With lengthScale 3 the lengths are end-point x values, so they are added to the values
        /// that set the axis range.
        /// </summary>
        internal override double combineAllValues(Layer.Combiner combiner)
        {
            double value = base.combineAllValues(combiner);
            if (lengthScale != 3)
            {
                return value;
            }

            return combiner.Combine(xy, value);
        }

        /// <summary>
        /// With lengthScale 3 the directions are end-point y values. They count only for the axis
        /// that the first data set plots against.
        /// </summary>
        internal override double combineAxisValues(Axis axis, Layer.Combiner combiner)
        {
            double value = base.combineAxisValues(axis, combiner);
            if (lengthScale == 3)
            {
                DataSet dataSet = getDataSet(0);
                if (dataSet != null)
                {
                    if (resolveAxis(dataSet.UseYAxis) == resolveAxis(axis))
                    {
                        value = combiner.Combine(xx, value);
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Colours left at -1 are filled in before the base class runs. The data colour comes from
        /// the chart's automatic colour, and the edge, shadow and shadow-edge colours copy the data
        /// colour.
        /// </summary>
        internal override void prepareDataSets()
        {
            int i = 0;
            while (i < dataSets.Count)
            {
                DataSet dataSet = getDataSet(i);
                if (dataSet.DataColor == -1)
                {
                    dataSet.DataColor = chart.autoColor();
                }

                if (dataSet.EdgeColor == -1)
                {
                    dataSet.EdgeColor = dataSet.DataColor;
                }

                if (dataSet.ShadowColor == -1)
                {
                    dataSet.ShadowColor = dataSet.DataColor;
                }

                if (dataSet.ShadowEdgeColor == -1)
                {
                    dataSet.ShadowEdgeColor = dataSet.DataColor;
                }

                i++;
            }

            base.prepareDataSets();
        }

        internal override void addLegendItem(int dataSetIndex)
        {
            DataSet dataSet = getDataSet(dataSetIndex);
            chart.getLegend().AddLegendKey(getLegendOrder(dataSetIndex), (Charting.TextFormatter)new Layer.LegendLabelProvider(this, dataSetIndex), dataSet.DataColor, 0, arrowShape.CreateLayer(dataSet.LineWidth, dataSet.DataColor, dataSet.EdgeColor, dataSet.ShadowColor, dataSet.ShadowEdgeColor));
        }

        /// <summary>
        /// A skipped item still gets an unlabelled legend key, placed last by using int.MaxValue as
        /// its order.
        /// </summary>
        internal override void onLegendItemSkipped(int dataSetIndex)
        {
            DataSet dataSet = getDataSet(dataSetIndex);
            chart.getLegend().AddLegendKey(int.MaxValue, (Charting.TextFormatter)null, dataSet.DataColor, 0, arrowShape.CreateLayer(dataSet.LineWidth, dataSet.DataColor, dataSet.EdgeColor, dataSet.ShadowColor, dataSet.ShadowEdgeColor));
        }

        internal override int getLegendIconKey(int dataSetIndex)
        {
            return chart.legendIconArea.AddChartObject(new LegendIconDrawer(getDataSet(dataSetIndex)));
        }

        /// <summary>
        /// For two specific keys, and only when the item index is 0 or more, the token is replaced
        /// with that item's direction or length. These are the stored values, not the pixel values
        /// from computeVector. Every other key goes to the base class.
        /// </summary>
        internal override void applyDataFormat(Charting.TemplateParser parser, string key, int dataSetIndex, int dataIndex, double value)
        {
            if (dataIndex >= 0)
            {
                if (key.Equals(Charting.StringTable.GetMessage(34571)))
                {
                    parser.ReplaceRemainder(formatter.FormatNumber(parser.GetTokenValue(), getDirection(dataIndex)));
                    return;
                }

                if (key.Equals(Charting.StringTable.GetMessage(37046)))
                {
                    parser.ReplaceRemainder(formatter.FormatNumber(parser.GetTokenValue(), getLength(dataIndex)));
                    return;
                }
            }

            base.applyDataFormat(parser, key, dataSetIndex, dataIndex, value);
        }

        internal override string getMapValueKey()
        {
            return Charting.StringTable.GetMessage(37273);
        }

        /// <summary>
        /// The label key depends on whether lengthScale is 3.
        /// </summary>
        internal override string getMapLabelKey()
        {
            if (lengthScale == 3)
            {
                return Charting.StringTable.GetMessage(37185);
            }

            return Charting.StringTable.GetMessage(37242);
        }

        /// <summary>
        /// The line colour is set once per data set. Points whose vector can't be drawn, because a
        /// value is missing or the length is used up by margins, are skipped.
        /// </summary>
        internal override void renderTo()
        {
            for (int i = 0; i < dataSets.Count; i++)
            {
                DataSet dataSet = getDataSet(i);
                drawArea.SetLineColor(dataSet.DataColor, -65529);
                for (int j = 0; j < Charting.MathUtil.GetLength((System.Array)dataSet.Values); j++)
                {
                    if (computeVector(dataSet, j))
                    {
                        arrowShape.DrawPointer(drawArea, vectorX, vectorY, direction, length, dataSet.LineWidth, dataSet.DataColor, dataSet.EdgeColor, dataSet.ShadowColor, dataSet.ShadowEdgeColor);
                    }
                }
            }

            drawLabels();
        }

        /// <summary>
        /// Labels for each point whose vector computes successfully; a point with no label box is
        /// skipped before computeVector runs.
        /// </summary>
        private void drawLabels()
        {
            int i = 0;
            while (i < dataSets.Count)
            {
                DataSet dataSet = getDataSet(i);
                drawArea.SetLineColor(dataSet.DataColor, -65529);
                int j = 0;
                while (j < Charting.MathUtil.GetLength((System.Array)dataSet.Values))
                {
                    TextBoxImpl label = getLabelForItem(i, j);
                    if (label != null)
                    {
                        if (computeVector(dataSet, j))
                        {
                            double angle = Charting.MathUtil.Mod(direction, 360d);
                            // The default alignment depends on which half-plane the normalised
                            // angle falls in: 270–360 or 0–90 gives 8, anything else gives 2.
                            int alignment = angle >= 270d || angle <= 90d ? 8 : 2;
                            int x = vectorX;
                            int y = vectorY;
                            // With lengthScale 3 the label anchor moves to the arrow's midpoint,
                            // and the alignment is chosen from the arrow's angle unless the label
                            // asks for 5.
                            if (lengthScale == 3)
                            {
                                double radians = Charting.MathUtil.ToRadians(direction);
                                x += (int)Charting.MathUtil.Round(Math.Sin(radians) * length / 2d);
                                y -= (int)Charting.MathUtil.Round(Math.Cos(radians) * length / 2d);
                                alignment = label.Alignment;
                                if (alignment != 5)
                                {
                                    bool flip = alignment == 8 || Charting.GeoHelpers.IsRightColumn(alignment);
                                    // Folding the angle into 0–180 lets opposite directions share
                                    // a band. For example, 45° falls in the 30–85 band and gives
                                    // 7, 120° gives 1, and 200° folds to 20° and gives 4.
                                    angle %= 180d;
                                    if (angle <= 30d || angle >= 150d)
                                    {
                                        alignment = 4;
                                    }
                                    else if (angle <= 85d)
                                    {
                                        alignment = 7;
                                    }
                                    else if (angle < 90d)
                                    {
                                        alignment = 8;
                                    }
                                    else if (angle < 95d)
                                    {
                                        alignment = 2;
                                    }
                                    else
                                    {
                                        alignment = 1;
                                    }

                                    // A label aligned 8, or one that GeoHelpers.IsRightColumn
                                    // accepts, gets the chosen alignment turned by RotateHalfTurn.
                                    if (flip)
                                    {
                                        alignment = Charting.GeoHelpers.RotateHalfTurn(alignment);
                                    }
                                }
                            }

                            drawDataLabelSimple(i, j, dataSet.Values[j], label, x, y, alignment);
                        }
                    }

                    j++;
                }

                i++;
            }
        }

        /// <summary>
        /// Gives the arrow's outline polygon for image maps, or null when the vector would not be
        /// drawn.
        /// </summary>
        internal override int[] computeImageArea(int dataSetIndex, int dataIndex)
        {
            DataSet dataSet = getDataSet(dataSetIndex);
            if (!computeVector(dataSet, dataIndex))
            {
                return null;
            }

            return arrowShape.ComputePolygon(vectorX, vectorY, length, direction);
        }

        /// <summary>
        /// With lengthScale 3 and no direction array, the next point's y value in the first data
        /// set is used. For example, point 0 gets point 1's y, so consecutive points are joined.
        /// 1.7e+308 is returned when nothing is there.
        /// </summary>
        private double getDirection(int index)
        {
            if (lengthScale == 3)
            {
                if (Charting.MathUtil.IsEmpty((System.Array)xx))
                {
                    return Charting.MathUtil.GetValue(getDataSet(0).Values, index + 1, 1.7e+308);
                }
            }

            return Charting.MathUtil.GetValue(xx, index, 1.7e+308);
        }

        /// <summary>
        /// The partner of getDirection: with lengthScale 3 and no length array, the next point's x
        /// value is used.
        /// </summary>
        private double getLength(int index)
        {
            if (lengthScale == 3)
            {
                if (Charting.MathUtil.IsEmpty((System.Array)xy))
                {
                    return getXValueAt(index + 1);
                }
            }

            return Charting.MathUtil.GetValue(xy, index, 1.7e+308);
        }

        /// <summary>
        /// Sets vectorX, vectorY, direction and length for one point and reports whether an arrow
        /// of positive length remains. A value of 1.7e+308 in any input means missing and stops the
        /// work here.
        /// </summary>
        private bool computeVector(DataSet dataSet, int index)
        {
            double yValue = dataSet.Values[index];
            double xValue = getXValueAt(index);
            direction = getDirection(index);
            length = getLength(index);
            if (xValue == 1.7e+308 || yValue == 1.7e+308 || direction == 1.7e+308 || length == 1.7e+308)
            {
                return false;
            }

            vectorY = getYCoor(yValue, dataSet.UseYAxis);
            vectorX = getXCoor(xValue);
            double dx;
            double dy;
            // The end point is turned into a pixel offset. Length becomes the pixel distance and
            // direction the angle of that offset. When reversed is set, the negated, swapped
            // components are used to match the x/y swap below.
            if (lengthScale == 3)
            {
                dx = getXCoor(length) - vectorX;
                dy = vectorY - getYCoor(direction, dataSet.UseYAxis);
                length = Math.Sqrt(dx * dx + dy * dy);
                direction = reversed ? Charting.MathUtil.GetAngle(-dy, -dx) : Charting.MathUtil.GetAngle(dx, dy);
            }
            else if (length < 0d)
            {
                // A negative length reverses the direction; the sign is removed later by Math.Abs.
                // For example, direction 30 with length -5 becomes 210 with length 5.
                direction = (180d + direction) % 360d;
            }

            int scale = lengthScale;
            switch (scale)
            {
                case 2:
                    // The length becomes the pixel span on the y axis, between yValue and yValue
                    // plus length.
                    length = getYCoorOf(yValue + length, dataSet.UseYAxis) - getYCoorOf(yValue, dataSet.UseYAxis);
                    break;

                case 1:
                    length = getXCoorOf(xValue + length) - getXCoorOf(xValue);
                    break;
            }

            length = Math.Abs(length);
            // When reversed is set the pixel coordinates are swapped, so x and y trade roles.
            if (reversed)
            {
                Charting.MathUtil.Swap(ref vectorX, ref vectorY);
            }

            // The start point is moved along the direction. A direction of 0 moves it toward
            // smaller y and 90 toward larger x. For example, startMargin 4 with length 50 and
            // alignment 8 gives an offset of -46, pulling the start back 46 pixels.
            double offset = startMargin;
            if (arrowAlignment == 8)
            {
                offset -= length;
            }
            else if (arrowAlignment == 5)
            {
                offset -= length / 2d;
            }

            if (offset != 0d)
            {
                double radians = Charting.MathUtil.ToRadians(direction);
                vectorX += (int)Charting.MathUtil.Round(Math.Sin(radians) * offset);
                vectorY -= (int)Charting.MathUtil.Round(Math.Cos(radians) * offset);
            }

            // Both margins shorten the arrow. Length 50 with margins 4 and 6 leaves 40; a result
            // of 0 or less means nothing is drawn.
            length -= startMargin + endMargin;
            return length > 0d;
        }

        /// <summary>
        /// Draws a legend key for one data set, using the owning layer's arrow shape and the data
        /// set's colours and line width.
        /// </summary>
        private class LegendIconDrawer : Layer.LegendSizeAdapter
        {
            internal LegendIconDrawer(DataSet dataSet) : base(dataSet)
            {
            }

            internal override void Draw(DrawArea area, int x, int y)
            {
                VectorLayer layer = (VectorLayer)(object)dataSet.OwnerLayer;
                GetLegendBox().DrawKey(area, x, y, dataSet.DataColor, 0, layer.arrowShape.CreateLayer(dataSet.LineWidth, dataSet.DataColor, dataSet.EdgeColor, dataSet.ShadowColor, dataSet.ShadowEdgeColor), (TTFText)null, -16777216);
            }
        }
    }
}
