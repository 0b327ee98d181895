namespace ChartDirector {
    using System;
    using System.Windows.Forms;
    using Charting;

    /// <summary>
    /// A vector layer to plot a set of vector data with each point plotted using a line/arrow.
    /// </summary>
    public class PolarVectorLayer : PolarLayer {

        private const int PixelScale = 0;
        /// <summary>
        /// Modes other than these two scale the length in radial data units.
        /// </summary>
        private const int EndPoints = 3;

        private double[] directionData;
        private double[] lengthData;
        private int lengthScaleMode;
        private double startMargin;
        private double endMargin;
        private int vectorX;
        private int vectorY;
        private double vectorAngle;
        private double vectorLength;
        private double maxExtent;
        private int arrowAlignment = Chart.BottomCenter;
        private GaugePointer arrowShape = new GaugePointer();
        /// <summary>
        /// This is a sentinel above any real distance. Together with maxExtent starting at 0, it
        /// marks the extent as not yet computed.
        /// </summary>
        private double minExtent = 1e+304;

        /// <summary>
        /// Set the data set for vector.
        /// </summary>
        /// <param name="lengths">The length (magnitude) of the vectors.</param>
        /// <param name="directions">The direction (angle) of the vectors.</param>
        /// <param name="lengthScale">The length scale interpretation of the vectors.</param>
        public virtual void setVector(double[] lengths, double[] directions, int lengthScale) {
            directionData = MathUtil.CopyArray(directions);
            lengthData = MathUtil.CopyArray(lengths);
            lengthScaleMode = lengthScale;
        }

        /// <summary>
        /// Set the data set for vector.
        /// </summary>
        /// <param name="lengths">The length (magnitude) of the vectors.</param>
        /// <param name="directions">The direction (angle) of the vectors.</param>
        public virtual void setVector(double[] lengths, double[] directions) {
            setVector(lengths, directions, PixelScale);
        }

        /// <summary>
        /// Sets the arrow head shape using a polygon.
        /// </summary>
        /// <param name="polygon">An array of ints as the x and y coordinates of the vertices,
        /// {x1, y1, x2, y2, ..., xn, yn}.</param>
        public virtual void setArrowHead(int[] polygon) {
            arrowShape.SetOutline(polygon);
        }

        /// <summary>
        /// Sets the arrow head shape using a polygon. Same as setArrowHead.
        /// </summary>
        /// <param name="polygon">An array of ints as the x and y coordinates of the vertices,
        /// {x1, y1, x2, y2, ..., xn, yn}.</param>
        public virtual void setArrowHead2(int[] polygon) {
            setArrowHead(polygon);
        }

        /// <summary>
        /// Sets the arrow head size.
        /// </summary>
        /// <param name="width">The width of the arrow head.</param>
        /// <param name="height">The height of the arrow head.</param>
        public virtual void setArrowHead(int width, int height) {
            arrowShape.SetSize(width, height);
        }

        /// <summary>
        /// Sets the arrow head size.
        /// </summary>
        /// <param name="size">The size of the arrow head.</param>
        public virtual void setArrowHead(int size) {
            setArrowHead(size, 0);
        }

        /// <summary>
        /// Sets the arrow stem shape using a polygon.
        /// </summary>
        /// <param name="polygon">An array of ints as the x and y coordinates of the vertices,
        /// {x1, y1, x2, y2, ..., xn, yn}.</param>
        public virtual void setArrowStem(int[] polygon) {
            arrowShape.SetShadow(polygon);
        }

        /// <summary>
        /// Set the alignment of the arrow.
        /// </summary>
        /// <param name="alignment">The arrow alignment.</param>
        public virtual void setArrowAlignment(int alignment) {
            arrowAlignment = alignment;
        }

        // <summary>
        // Sets the vector margins in pixels.
        // </summary>
        // <param name="startMargin">The margin for the start of the vector.</param>
        // <param name="endMargin">The margin for the end of the vector.</param>
        public virtual void setVectorMargin(double startMargin, double endMargin) {
            this.startMargin = startMargin;
            // Passing NoValue as the end margin makes it equal the start margin.
            this.endMargin = (endMargin == Chart.NoValue) ? startMargin : endMargin;
        }

        // <summary>
        // Sets the vector margins in pixels.
        // </summary>
        // <param name="length">The margins for the start and end points.</param>
        public virtual void setVectorMargin(double length) {
            setVectorMargin(length, Chart.NoValue);
        }

        /// <summary>
        /// Set the size of the vector end point icons.
        /// </summary>
        /// <param name="height">The height of the icon.</param>
        /// <param name="width">The width of the icon.</param>
        public virtual void setIconSize(int height, int width) {
            arrowShape.SetScaleAndLength(height, width);
        }

        /// <summary>
        /// Set the size of the vector end point icons.
        /// </summary>
        /// <param name="size">The height and width of the icon.</param>
        public virtual void setIconSize(int size) {
            setIconSize(size, 0);
        }

        internal override void WriteLabel(TemplateParser parser, int dataItem, string key) {
            if (key.Equals(StringTable.GetMessage(34571)))
                parser.ReplaceRemainder(dataFormat.Format(parser.GetTokenValue(), GetVectorDirection(dataItem)));
            else if (key.Equals(StringTable.GetMessage(37046)))
                parser.ReplaceRemainder(dataFormat.Format(parser.GetTokenValue(), GetVectorLength(dataItem)));
            else base.WriteLabel(parser, dataItem, key);
        }

        internal override string GetDefaultSuffix() {
            return StringTable.GetMessage(37053);
        }

        internal override string GetDefaultFormat() {
            if (lengthScaleMode == EndPoints)
                return StringTable.GetMessage(37185);
            else
                return StringTable.GetMessage(37242);
        }

        internal override double GetMaxAbsValue() {
            double result = base.GetMaxAbsValue();
            // Only data-scaled vectors can push the radial axis beyond the data values.
            // Pixel-scale vectors have no data extent.
            if (lengthScaleMode != PixelScale && lengthScaleMode != EndPoints) // Not pixel scale and not end points
                result = System.Math.Max(result, GetExtent(true));
            // In end-point mode the lengths are end-point radii, so their absolute values bound
            // the axis directly.
            if (lengthScaleMode == EndPoints && !MathUtil.IsNullOrEmpty(lengthData))
                result = System.Math.Max(result, ((new ArrayMath(lengthData)).abs()).max());
            return result;
        }

        internal override double GetMinAbsValue() {
            double result = base.GetMinAbsValue();
            if (lengthScaleMode != PixelScale && lengthScaleMode != EndPoints) // Not pixel scale and not end points
                result = System.Math.Min(result, GetExtent(false));
            if (lengthScaleMode == EndPoints && !MathUtil.IsNullOrEmpty(lengthData))
                result = System.Math.Min(result, ((new ArrayMath(lengthData)).abs()).min());
            return result;
        }

        internal override void AddToLegend() {
            // A border colour of -1 defaults to the line colour before the legend icon is built,
            // so the icon matches the drawn arrows.
            if (borderColor == -1)
                borderColor = lineColor;
            drawer.Prepare(drawArea);
            if (chart.getLegend() != null) {
                // Unnamed layers add no legend entry.
                if (!MathUtil.IsNullOrEmpty(Name))
                    AddLegendEntry();
            }
        }

        private void AddLegendEntry() {
            chart.getLegend().AddEntry(GetLegendEntryId(), new LayerLabelFormatter(this),
                lineColor, 0, arrowShape.CreateLayer(lineWidth,
                lineColor, borderColor,
                lineColor, borderColor));
        }

        internal override void DrawSymbols() {
            // Items beyond the shorter of the value and angle arrays are never drawn.
            int n = MathUtil.GetLength(Values);
            if (!MathUtil.IsNullOrEmpty(Angles))
                n = System.Math.Min(n, Angles.Length);

            // Draw all lines (if within range)
            for (int i = 0; i < n; ++i) {
                if (ComputeVector(i))
                    arrowShape.DrawPointer(drawArea, vectorX,
                        vectorY, vectorAngle,
                        vectorLength, lineWidth, lineColor,
                        borderColor, lineColor, borderColor);
            }
        }

        internal override void DrawDataLabels() {
            int n = MathUtil.GetLength(Values);
            if (!MathUtil.IsNullOrEmpty(Angles))
                n = System.Math.Min(n, Angles.Length);

            // Draw all texts (if within range)
            for (int i = 0; i < n; ++i) {
                TextBoxImpl t = GetLabelStyle(i);
                if (t != null) {
                    if (ComputeVector(i)) {
                        // Vectors pointing into the upper half get TopCenter, and those pointing
                        // down get BottomCenter.
                        double txDir = MathUtil.Mod(vectorAngle, 360);
                        int alignment = (txDir >= 270 || txDir <= 90) ? Chart.TopCenter : Chart.BottomCenter;

                        int x = vectorX;
                        int y = vectorY;
                        // End-point vectors are labelled at their midpoint, with the user's
                        // alignment mapped onto the vector direction.
                        if (lengthScaleMode == EndPoints) {
                            double rad = MathUtil.ToRadians(vectorAngle);
                            x += (int)MathUtil.Round(System.Math.Sin(rad) * vectorLength / 2);
                            y -= (int)MathUtil.Round(System.Math.Cos(rad) * vectorLength / 2);
                            alignment = t.Alignment;
                            if (alignment != Chart.Center) {
                                bool reverseAlign = (alignment == Chart.TopCenter) || GeoHelpers.IsRightColumn(alignment);
                                // Folding to 0..180 gives opposite directions the same placement.
                                // Near-vertical directions (85 to 95) switch between TopCenter and
                                // BottomCenter at exactly 90.
                                txDir = txDir % 180;
                                if ((txDir <= 30) || (txDir >= 150))
                                    alignment = Chart.Left;
                                else if (txDir <= 85)
                                    alignment = Chart.TopLeft;
                                else if (txDir < 90)
                                    alignment = Chart.TopCenter;
                                else if (txDir < 95)
                                    alignment = Chart.BottomCenter;
                                else
                                    alignment = Chart.BottomLeft;

                                // TopCenter or a right-hand alignment asks for the label on the
                                // other side of the line.
                                if (reverseAlign)
                                    alignment = GeoHelpers.RotateHalfTurn(alignment);
                            }
                        }

                        DrawDataLabel(i, t, x, y, alignment);
                    }
                }
            }
        }

        public override string getImageCoor(int dataItem, int offsetX, int offsetY) {
            // Undrawn vectors get no image-map area.
            if (!(ComputeVector(dataItem)))
                return null;

            return GeoHelpers.ToCoordinateString(arrowShape.ComputePolygon(vectorX,
                vectorY, vectorLength,
                vectorAngle), offsetX, offsetY);
        }

        /// <summary>
        /// Get the direction of the vector at the given data item.
        /// </summary>
        /// <param name="i">The array index.</param>
        /// <returns>The looked up value, or NoValue if the array does not have such an item.</returns>
        private double GetVectorDirection(int i) {
            // In end-point mode with no direction data, each vector ends at the next data point.
            // Without an angle array the next index is the angle.
            return ((lengthScaleMode == EndPoints) && MathUtil.IsNullOrEmpty(directionData)) ?
                MathUtil.GetValue(Angles, i + 1, i + 1) :
                MathUtil.GetValue(directionData, i, Chart.NoValue);
        }

        /// <summary>
        /// Get the length of the vector at the given data item.
        /// </summary>
        /// <param name="i">The array index.</param>
        /// <returns>The looked up value, or NoValue if the array does not have such an item.</returns>
        private double GetVectorLength(int i) {
            // The last item has no next value, so it yields NoValue and gets no vector in
            // end-point mode.
            return ((lengthScaleMode == EndPoints) && MathUtil.IsNullOrEmpty(lengthData)) ?
                MathUtil.GetValue(Values, i + 1, Chart.NoValue) :
                MathUtil.GetValue(lengthData, i, Chart.NoValue);
        }

        /// <summary>
        /// Get the parameters of the vector.
        /// </summary>
        /// <param name="i">The data item index.</param>
        /// <returns>True if successful (vector is defined at the data point).</returns>
        private bool ComputeVector(int i) {
            // Without an angle array, the item index itself serves as the angle, as on the other
            // polar layers.
            double t1 = MathUtil.GetValue(Angles, i, i);
            double t2 = MathUtil.GetValue(Values, i, Chart.NoValue);

            // These hold raw data here. The branches below turn them into a pixel length and a
            // screen direction before anything is drawn.
            vectorAngle = GetVectorDirection(i);
            vectorLength = GetVectorLength(i);
            if ((t1 == Chart.NoValue) || (t2 == Chart.NoValue) || (vectorAngle == Chart.NoValue) ||
                (vectorLength == Chart.NoValue))
                return false;

            vectorY = chart.getYCoor(t2, t1);
            vectorX = chart.getXCoor(t2, t1);
            double xMag, yMag;
            // In end-point mode the "length" and "direction" are the radius and angle of the end
            // point. The vector becomes the pixel offset from start to end, so its length and
            // direction are both recomputed.
            if (lengthScaleMode == EndPoints) {
                xMag = chart.getXCoor(vectorLength, vectorAngle) - vectorX;
                yMag = vectorY - chart.getYCoor(vectorLength, vectorAngle);
                vectorLength = System.Math.Sqrt(xMag * xMag + yMag * yMag);
                vectorAngle = MathUtil.GetAngle(xMag, yMag);
            } else if (vectorLength < 0) {
                vectorAngle = (180 + vectorAngle) % 360;
            }
            // Any mode other than PixelScale or EndPoints treats the length as radial data units.
            // It is converted to pixels by measuring how far the radius moves at the start point.
            if ((lengthScaleMode != PixelScale) && (lengthScaleMode != EndPoints)) {
                xMag = vectorX - chart.GetXCoorExact(t2 + vectorLength, t1);
                yMag = vectorY - chart.GetYCoorExact(t2 + vectorLength, t1);
                vectorLength = System.Math.Sqrt(xMag * xMag + yMag * yMag);
            }
            vectorLength = System.Math.Abs(vectorLength);

            // Angles run clockwise from straight up: x grows with sin, y shrinks with cos. With
            // TopCenter alignment and length 40, start margin 5 and end margin 5, the start moves
            // back 35 pixels and the shortened 30-pixel vector ends 5 pixels short of the data
            // point. With Center alignment it runs from 15 before the point to 15 past it.
            double vectorMargin = startMargin;
            if (arrowAlignment == Chart.TopCenter) // Arrow align to end
                vectorMargin -= vectorLength;
            else if (arrowAlignment == Chart.Center)
                vectorMargin -= vectorLength / 2;

            if (vectorMargin != 0) {
                double rad = MathUtil.ToRadians(vectorAngle);
                vectorX += (int)MathUtil.Round(System.Math.Sin(rad) *
                    vectorMargin);
                vectorY -= (int)MathUtil.Round(System.Math.Cos(rad) *
                    vectorMargin);
            }
            // Shorten length to account for margins
            vectorLength -= (startMargin + endMargin);
            // Margins that eat the whole vector make it undrawn. The caller then skips the symbol,
            // the label and the image-map area for this item.
            return (vectorLength > 0);
        }

        /// <summary>
        /// Find data extremes. Find the maximum and minimum distance of the vector ends from the center.
        /// </summary>
        /// <param name="realMax">True to return the maximum. False to return the minimum.</param>
        /// <returns>The requested extreme.</returns>
        private double GetExtent(bool realMax) {
            // The extent is computed once and then cached. Once any vector end has been added,
            // maxExtent is at least minExtent and the loop is skipped. If no item is valid, the
            // scan repeats on every call and returns 0 or 1e+304.
            if (maxExtent < minExtent && Values != null) {
                for (int i = 0; i < Values.Length; ++i) {
                    double t = MathUtil.GetValue(Values, i, Chart.NoValue);
                    double tt = MathUtil.GetValue(Angles, i, i);
                    double r = MathUtil.GetValue(directionData, i, Chart.NoValue);
                    double m = MathUtil.GetValue(lengthData, i, Chart.NoValue);
                    if ((tt != Chart.NoValue) && (t != Chart.NoValue) && (r != Chart.NoValue) && (m != Chart.NoValue)) {
                        tt = chart.angularAxis().ToAngle(tt);

                        // With TopCenter alignment the vector ends at the data point, so its far
                        // end lies behind it, hence the negated length. With Center alignment it
                        // reaches half its length both ways.
                        if (arrowAlignment == Chart.TopCenter)
                            ExtendExtent(t, tt, -m, r);
                        else if (arrowAlignment == Chart.Center) {
                            ExtendExtent(t, tt, m / 2, r);
                            ExtendExtent(t, tt, m / 2, (r + 180) % 360);
                        } else {
                            ExtendExtent(t, tt, m, r);
                        }
                    }
                }
            }
            return realMax ? maxExtent : minExtent;
        }

        /// <summary>
        /// Extend the extremes with the distance from the center of the end of a vector
        /// starting at (r1, t1) with length r2 and direction t2.
        /// </summary>
        /// <param name="r1">The rho parameter of the start point.</param>
        /// <param name="t1">The theta parameter of the start point.</param>
        /// <param name="r2">The length of the vector.</param>
        /// <param name="t2">The direction of the vector.</param>
        private void ExtendExtent(double r1, double t1, double r2, double t2) {
            // This is the law of cosines for the distance from the centre to the vector end. With
            // r1 = 3, r2 = 4 and a cosine of 0, it gives 5.
            double len = System.Math.Sqrt(r1 * r1 + r2 * r2 +
                2 * r1 * r2 * System.Math.Cos(MathUtil.ToRadians(t1 - t2)));
            maxExtent = System.Math.Max(maxExtent, len);
            minExtent = System.Math.Min(minExtent, len);
        }
    }
}
