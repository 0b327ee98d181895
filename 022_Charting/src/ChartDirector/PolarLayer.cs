using System;
using System.Collections;
using System.Text;
using Charting;

namespace ChartDirector
{
    /// <summary>
    /// Base for a polar data layer. Missing values and angles are stored as 1.7e+308, and every
    /// method here tests for that marker. FilterValidPoints compacts the usable points into
    /// FilteredRadii, FilteredAngles and ValidIndices. DrawDataLabels and AddCurvePoints read those
    /// arrays, so FilterValidPoints must run first.
    /// </summary>
    public abstract class PolarLayer
    {
        internal PolarChart chart;
        internal DrawArea drawArea;
        internal ValueFormatter dataFormat;
        internal string Name;
        internal int LayerIndex;
        internal double[] Values;
        internal double[] Angles;
        /// <summary>
        /// Despite the name, this holds the x pixel position from chart.polarToX for each valid
        /// point, and FilteredAngles holds the y position from chart.polarToY. Only the first
        /// ValidCount entries are filled.
        /// </summary>
        internal double[] FilteredRadii;
        internal double[] FilteredAngles;
        /// <summary>
        /// Maps each compacted position back to its index in Values. ValidIndices[j] selects the
        /// label, custom style and scale entry for FilteredRadii[j]. Example: if only points 0, 2
        /// and 3 are valid, this holds 0, 2, 3 and ValidCount is 3.
        /// </summary>
        internal int[] ValidIndices;
        internal int ValidCount;

        private int symbolOffsetX;
        private int symbolOffsetY;
        /// <summary>
        /// 2 scales the symbol along the radial axis and 1 along the angular axis. Any other value
        /// uses the zData entry directly as the width in pixels.
        /// </summary>
        private int symbolScaleType;
        private double[] symbolScaleData;
        private string hotSpotUrl;
        private string hotSpotQuery;
        private string hotSpotExtraAttr;

        //
        // The derived classes draw their own symbols.
        //
        internal abstract void DrawSymbols();

        internal int lineColor = -16777216;
        /// <summary>
        /// -1 means no border color was given; AddToLegend replaces it with
        /// drawArea.halfColor(lineColor).
        /// </summary>
        internal int borderColor = -1;
        internal int lineWidth = 1;
        internal ShapeRenderer drawer = new ShapeRenderer();
        internal TextBoxImpl defaultLabel = new TextBoxImpl();

        //
        // This variable stores the TextBox objects for custom data labels
        //
        internal System.Collections.Hashtable customLabels = new System.Collections.Hashtable();

        /// <summary>
        /// Used as both the width and the height of a hotspot whose symbol size is zero.
        /// </summary>
        private int imageMapWidth = 10;

        internal PolarLayer()
        {
            // The font color -16777216 marks the label as hidden (see GetLabelStyle), so a new
            // layer shows no data labels until a format or style is set. Alignment 2 is the same
            // one addCustomDataLabel uses.
            defaultLabel.FontHeight = 8d;
            defaultLabel.FontColor = -16777216;
            defaultLabel.Alignment = 2;
            symbolOffsetX = 0;
            symbolOffsetY = 0;
        }

        /// <summary>
        /// Must be called before any drawing, legend or image-map method, because they all use
        /// chart, drawArea or dataFormat.
        /// </summary>
        internal virtual void Attach(int index, PolarChart chart, DrawArea drawArea, ValueFormatter dataFormat)
        {
            LayerIndex = index;
            this.chart = chart;
            this.drawArea = drawArea;
            this.dataFormat = dataFormat;
        }

        internal virtual void DrawDataLabels()
        {
            for (int j = 0; j < ValidCount; ++j)
            {
                // The symbol offset moves both the symbol and its label, because the label anchor
                // starts from this shifted point.
                int x = (int)MathUtil.Round(FilteredRadii[j]) + symbolOffsetX;
                int y = (int)MathUtil.Round(FilteredAngles[j]) + symbolOffsetY;
                int originalIndex = ValidIndices[j];

                //
                // Draw symbol on the polar chart
                //
                Dimensions symbolExtent = GetSymbolSize(originalIndex);
                int symbolWidth = symbolExtent.Width;
                int symbolHeight = symbolExtent.Height;
                // A zero size, returned when there is neither scale data nor a symbol image, draws
                // no symbol, but the label is still drawn.
                if ((symbolWidth > 0) && (symbolHeight > 0))
                    drawer.DrawAt(drawArea, x, y, symbolWidth, symbolHeight);

                //
                // Draw data label
                //
                TextBoxImpl textBoxImpl = GetLabelStyle(originalIndex);
                if (textBoxImpl != null)
                {
                    // Moves the anchor from the symbol center to its edge. Alignments 7 to 9 move
                    // it down by half the height, and 1 to 3 move it up. For an 11-pixel symbol
                    // that is 11 / 2 = 5 pixels in integer division.
                    int alignment = textBoxImpl.Alignment;
                    switch (alignment)
                    {
                        case 7:
                        case 8:
                        case 9:
                            y += symbolHeight / 2;
                            break;
                        case 1:
                        case 2:
                        case 3:
                            y -= symbolHeight / 2;
                            break;
                        default:
                            break;
                    }
                    // Only alignment 4 (plus half the width) and alignment 6 (minus half the
                    // width) shift x; all other alignments keep the horizontal center.
                    switch (alignment)
                    {
                        case 4:
                            x += symbolWidth / 2;
                            break;
                        case 6:
                            x -= symbolWidth / 2;
                            break;
                        default:
                            break;
                    }
                    DrawDataLabel(originalIndex, textBoxImpl, x, y, alignment);
                }
            }
        }

        //
        // Get the data label textbox for the data point. Returns <null> if labels are hidden.
        //
        internal virtual TextBoxImpl GetLabelStyle(int originalIndex)
        {
            // A point without a custom label falls back to the shared default label. The Hashtable
            // indexer returns null for a missing key, so no Contains check is needed.
            TextBoxImpl textBoxObj = (TextBoxImpl)customLabels[originalIndex];
            if (textBoxObj == null)
                textBoxObj = defaultLabel;

            // A label is hidden when its font color equals -16777216, the color the constructor
            // gives the default label. A custom label given that color hides only its own point,
            // even when default labels are shown.
            return (textBoxObj.FontColor != -16777216) ? textBoxObj : null; //hidden
        }

        //
        // Get the extent of the symbols to use for each data point in the layer, which can be
        // scaled by zData (depending on scale type).
        //
        internal virtual Dimensions GetSymbolSize(int originalIndex)
        {
            // -1 means not yet set, so the fallbacks below can tell a scaled size from no size.
            int symbolWidth = -1;
            int symbolHeight = -1;
            if (symbolScaleData != null)
            {
                // zData shorter than the data leaves the remaining points at the normal symbol
                // size.
                if (symbolScaleData.Length > originalIndex)
                {
                    double v = symbolScaleData[originalIndex];

                    switch (symbolScaleType) {
                        // Scale type 2 turns the z value into a pixel length along the radius: the
                        // distance between the radii at value - z/2 and value + z/2. Math.Abs
                        // below makes the order of the subtraction irrelevant.
                        case 2:
                            double value = Values[originalIndex];
                            v = chart.radialAxis().positionToPolarRadius(value - v / 2) -
                                chart.radialAxis().positionToPolarRadius(value + v / 2);
                            break;
                        case 1:
                            // A point with no angle uses its index as the angle, the same default
                            // FilterValidPoints uses.
                            double angle = originalIndex;
                            if ((Angles != null) && (Angles.Length > originalIndex))
                                angle = Angles[originalIndex];

                            v = chart.angularAxis().polarAngleToAngle(angle + v / 2) -
                                chart.angularAxis().polarAngleToAngle(angle - v / 2);
                            break;
                        default:
                            break;
                    }
                    // Example: scale type 0 with a zData entry of 6 gives width 6. The height then
                    // copies the width, so scaled symbols are always square.
                    symbolWidth = (int)MathUtil.Round(Math.Abs(v));
                }
            }
            if (symbolWidth < 0)
                symbolWidth = symbolHeight;
            if (symbolHeight < 0)
                symbolHeight = symbolWidth;
            // Still negative only when no scale entry applies. The symbol image size is used then,
            // or 0 by 0 when there is no image.
            if (symbolWidth < 0)
            {
                DrawArea symbol = drawer.GetTarget();
                if (symbol != null)
                {
                    symbolWidth = symbol.getWidth();
                    symbolHeight = symbol.getHeight();
                }
                else
                {
                    symbolWidth = 0;
                    symbolHeight = 0;
                }
            }
            return new Dimensions(symbolWidth, symbolHeight);
        }

        //
        // Draw the data label for a specific data point on the polar chart.
        //
        internal virtual void DrawDataLabel(int i, TextBoxImpl t, int textX, int textY,
            int alignment)
        {
            // The shared default or custom label is cloned, so per-point text and position never
            // change the stored style.
            TextBoxImpl tmpText = (TextBoxImpl)t.Clone();
            string format;
            // The label's own text is the format template; empty text falls back to
            // GetDefaultFormat.
            if (!MathUtil.IsEmpty(tmpText.Text))
                format = tmpText.Text;
            else
                format = GetDefaultFormat();
            tmpText.Text = CreateLabel(i, format, 0);
            // The point position is added to the box position, so any LeftX or TopY already on the
            // style acts as an extra offset from the point.
            tmpText.LeftX += textX;
            tmpText.TopY += textY;
            tmpText.Alignment = alignment;
            tmpText.Draw(drawArea);
        }

        //
        // Resolve all the format specifiers in the template to produce the label text.
        //
        internal virtual string ReadLabelText(TemplateParser format, int i)
        {
            string v;
            // WriteLabel resolves each directive into the parser until none remain. The remaining
            // arguments are then formatted with the layer's dataFormat.
            while ((v = format.ParseDirective()) != null)
                WriteLabel(format, i, v);

            return format.ResolveArguments(dataFormat);
        }

        internal virtual string CreateLabel(int i, string v, int mod)
        {
            // mod is passed through unchanged: data labels use 0, hotspot URLs use 2 and hotspot
            // attributes use 1.
            TemplateParser m = new TemplateParser(v, mod);
            return ReadLabelText(m, i);
        }

        //
        // Compute the polyline that approximate the curve through the valid points
        //
        internal virtual void AddCurvePoints(System.Collections.ArrayList pointBuffer,
            double[] startMatrix, double[] middleMatrix, double[] endMatrix)
        {
            // The buffer is reused by callers, so earlier contents are dropped.
            pointBuffer.Clear();
            // Needs at least three valid points, because indices 0, 1 and 2 are read
            // unconditionally. The first segment uses the last valid point as the neighbor before
            // point 0. The last segment uses point 0 as the neighbor after the final point, so the
            // shape at both ends takes the points on the other side into account.
            AddCurveSegment(pointBuffer, startMatrix, FilteredRadii[ValidCount - 1],
                FilteredAngles[ValidCount - 1], FilteredRadii[0], FilteredAngles[0],
                FilteredRadii[1], FilteredAngles[1], FilteredRadii[2], FilteredAngles[2],
                ValidIndices[1] != ValidIndices[0] + 1);
            int i = 1;
            // Middle segments run from point i to point i + 1 for i = 1 up to ValidCount - 3,
            // using the points on either side as neighbors. With exactly three points this loop
            // runs zero times and i stays 1.
            while (i < ValidCount - 2)
            {
                AddCurveSegment(pointBuffer, middleMatrix, FilteredRadii[i - 1], FilteredAngles[i - 1],
                    FilteredRadii[i], FilteredAngles[i], FilteredRadii[i + 1], FilteredAngles[i + 1],
                    FilteredRadii[i + 2], FilteredAngles[i + 2], ValidIndices[i + 1] != ValidIndices[i] + 1);
                ++i;
            }
            // The final segment runs from point ValidCount - 2 to point ValidCount - 1.
            AddCurveSegment(pointBuffer, endMatrix, FilteredRadii[i - 1], FilteredAngles[i - 1],
                FilteredRadii[i], FilteredAngles[i], FilteredRadii[i + 1], FilteredAngles[i + 1],
                FilteredRadii[0], FilteredAngles[0], ValidIndices[i + 1] != ValidIndices[i] + 1);
        }

        /// <summary>
        /// Adds one curve segment from (x1, y1) toward (x2, y2), with (x0, y0) and (x3, y3) as the
        /// neighbors that shape it. The end point is not added here; it is added as the start of
        /// the next segment. The caller sets isDiscontinuous when the two points are not neighbors
        /// in the original data, for example ValidIndices 3 and 5 around a dropped point 4. The
        /// flag is copied to every point of the segment.
        /// </summary>
        internal virtual void AddCurveSegment(System.Collections.ArrayList pointBuffer, double[] matrix, double x0, double y0,
            double x1, double y1, double x2, double y2, double x3, double y3, bool isDiscontinuous)
        {
            pointBuffer.Add(new ContourPoint(x1, y1, isDiscontinuous));

            //
            // max(abs(x1 - x2), abs(y1 - y2)) is used as an estimate of the curve length, so
            // that the points are about two pixels apart.
            //
            int segment = (int)Math.Ceiling(Math.Max(Math.Abs(x1 - x2), Math.Abs(y1 - y2)) / 2);

            // Example: dx 9 and dy 4 give ceil(9 / 2) = 5 pieces, so points at u = 0.2, 0.4, 0.6
            // and 0.8 are added. Points no more than 2 pixels apart give 0 or 1 pieces and add
            // only the start point.
            if (segment > 1) {
                double[] cx = new double[4];
                double[] cx0 = { x0, x1, x2, x3 };
                // The matrix turns the four control values into cubic coefficients, highest power
                // first. The loop below evaluates them in Horner form.
                MultiplyMatrix(cx, matrix, cx0);

                double[] cy = new double[4];
                double[] cy0 = { y0, y1, y2, y3 };
                MultiplyMatrix(cy, matrix, cy0);

                for (int j = 1; j < segment; ++j) {
                    double u = ((double)j) / segment;
                    double x = ((cx[0] * u + cx[1]) * u + cx[2]) * u + cx[3];
                    double y = ((cy[0] * u + cy[1]) * u + cy[2]) * u + cy[3];
                    pointBuffer.Add(new ContourPoint(x, y, isDiscontinuous));
                }
            }
        }

        /// <summary>
        /// Multiplies a row-major 4x4 matrix (cx0, 16 entries) by a 4-vector (cx1) and writes the
        /// result into cx. Each cx entry is cleared while cx1 is still being read, so cx must not
        /// be the same array as cx1.
        /// </summary>
        internal virtual void MultiplyMatrix(double[] cx, double[] cx0, double[] cx1)
        {
            for (int i = 0; i < 4; ++i)
            {
                cx[i] = 0;
                for (int j = 0; j < 4; ++j)
                    cx[i] += cx0[i * 4 + j] * cx1[j];
            }
        }

        /// <summary>
        /// <para>Set the data to use for the chart.</para>
        /// </summary>
        /// <param name="data">An array to represent the values for the data points.</param>
        public virtual void setData(double[] data, int color, string name)
        {
            // Missing values are stored as 1.7e+308, the marker the rest of the class tests for.
            Values = MathUtil.ReplaceInvalid(MathUtil.CopyArray(data), 1.7e+308);
            lineColor = color;
            Name = name;
        }

        /// <summary>
        /// <para>Set the data to use for the chart.</para>
        /// </summary>
        /// <param name="data">An array to represent the values for the data points.</param>
        public virtual void setData(double[] data, int color)
            { setData(data, color, null); }

        /// <summary>
        /// <para>Set the data to use for the chart.</para>
        /// </summary>
        /// <param name="data">An array to represent the values for the data points.</param>
        public virtual void setData(double[] data) { setData(data, -1, null); }

        /// <summary>
        /// <para>Sets the angles for the data points in the layer.</para>
        /// </summary>
        /// <param name="angles">The angles for the data points in the layer.</param>
        public virtual void setAngles(double[] angles)
        {
            // Uses the same marker as setData. An empty angle array is treated everywhere as no
            // angles, so each point's index becomes its angle.
            Angles = MathUtil.ReplaceInvalid(MathUtil.CopyArray(angles), 1.7e+308);
        }

        //
        // The border color
        //

        public virtual void setBorderColor(int edgeColor)
        {
            borderColor = edgeColor;
        }

        //
        // The line width
        //

        public virtual void setLineWidth(int w)
        {
            lineWidth = w;
        }

        //
        // The data symbol
        //

        /// <summary>
        /// <para>Set the symbol from the given file image to use for all the data points in the
        /// layer.</para>
        /// </summary>
        /// <param name="image">An image file name containing the dataset symbol.</param>
        public virtual void setDataSymbol(string image)
            { drawer.SetSource(image); }

        /// <summary>
        /// <para>Set the symbol from the given file image to use for all the data points in the
        /// layer.</para>
        /// </summary>
        /// <param name="image">An image file name containing the dataset symbol.</param>
        public virtual void setDataSymbol2(string image)
            { setDataSymbol(image); }

        /// <summary>
        /// <para>Set the given image as the symbol to use for all the data points in the layer.</para>
        /// </summary>
        /// <param name="image">A DrawArea containing the dataset symbol image.</param>
        public virtual void setDataSymbol(DrawArea image)
            { drawer.SetTarget(image); }

        /// <summary>
        /// <para>Set the given image as the symbol to use for all the data points in the layer.</para>
        /// </summary>
        /// <param name="image">A DrawArea containing the dataset symbol image.</param>
        public virtual void setDataSymbol3(DrawArea image)
            { setDataSymbol(image); }

        /// <summary>
        /// <para>Use a symbol drawn by the system to represent all the data points in the layer.
        /// </para></summary>
        /// <param name="symbol">The symbol type.</param>
        /// <param name="size">The symbol size in pixels.</param>
        /// <param name="fillColor">The symbol's fill color.</param>
        /// <param name="edgeColor">The symbol's edge color.</param>
        /// <param name="edgeWidth">The width of the edge.</param>
        public virtual void setDataSymbol(int symbol, int size, int fillColor, int edgeColor,
            int edgeWidth)
            { drawer.ConfigureLayout(symbol, size, fillColor, edgeColor, edgeWidth); }

        /// <summary>
        /// <para>Use a symbol drawn by the system to represent all the data points in the layer.
        /// </para></summary>
        /// <param name="symbol">The symbol type.</param>
        /// <param name="size">The symbol size in pixels.</param>
        /// <param name="fillColor">The symbol's fill color.</param>
        /// <param name="edgeColor">The symbol's edge color.</param>
        public virtual void setDataSymbol(int symbol, int size, int fillColor, int edgeColor)
            { setDataSymbol(symbol, size, fillColor, edgeColor, 1); }

        /// <summary>
        /// <para>Use a symbol drawn by the system to represent all the data points in the layer.
        /// </para></summary>
        /// <param name="symbol">The symbol type.</param>
        /// <param name="size">The symbol size in pixels.</param>
        /// <param name="fillColor">The symbol's fill color.</param>
        public virtual void setDataSymbol(int symbol, int size, int fillColor)
            { setDataSymbol(symbol, size, fillColor, -1, 1); }

        /// <summary>
        /// <para>Use a symbol drawn by the system to represent all the data points in the layer.
        /// </para></summary>
        /// <param name="symbol">The symbol type.</param>
        /// <param name="size">The symbol size in pixels.</param>
        public virtual void setDataSymbol(int symbol, int size)
            { setDataSymbol(symbol, size, -1, -1, 1); }

        /// <summary>
        /// <para>Use a symbol drawn by the system to represent all the data points in the layer.
        /// </para></summary>
        /// <param name="symbol">The symbol type.</param>
        public virtual void setDataSymbol(int symbol)
            { setDataSymbol(symbol, 7, -1, -1, 1); }

        /// <summary>
        /// <para>Use a polygon symbol to represent all the data points in the layer.</para></summary>
        /// <param name="polygon">The sequence of points in x and y coordinates to represent the
        /// polygon for the symbol.</param>
        /// <param name="size">The symbol size in pixels.</param>
        /// <param name="fillColor">The symbol's fill color.</param>
        /// <param name="edgeColor">The symbol's edge color.</param>
        public virtual void setDataSymbol(int[] polygon, int size, int fillColor, int edgeColor)
            { drawer.ConfigureLayout(polygon, size, fillColor, edgeColor); }

        /// <summary>
        /// <para>Use a polygon symbol to represent all the data points in the layer.</para></summary>
        /// <param name="polygon">The sequence of points in x and y coordinates to represent the
        /// polygon for the symbol.</param>
        /// <param name="size">The symbol size in pixels.</param>
        /// <param name="fillColor">The symbol's fill color.</param>
        public virtual void setDataSymbol(int[] polygon, int size, int fillColor)
            { setDataSymbol(polygon, size, fillColor, -1); }

        /// <summary>
        /// <para>Use a polygon symbol to represent all the data points in the layer.</para></summary>
        /// <param name="polygon">The sequence of points in x and y coordinates to represent the
        /// polygon for the symbol.</param>
        /// <param name="size">The symbol size in pixels.</param>
        public virtual void setDataSymbol(int[] polygon, int size)
            { setDataSymbol(polygon, size, -1, -1); }

        /// <summary>
        /// <para>Use a polygon symbol to represent all the data points in the layer.</para></summary>
        /// <param name="polygon">The sequence of points in x and y coordinates to represent the
        /// polygon for the symbol.</param>
        public virtual void setDataSymbol(int[] polygon)
            { setDataSymbol(polygon, 11, -1, -1); }

        /// <summary>
        /// <para>Use a polygon symbol to represent all the data points in the layer.</para></summary>
        /// <param name="polygon">The sequence of points in x and y coordinates to represent the
        /// polygon for the symbol.</param>
        /// <param name="size">The symbol size in pixels.</param>
        /// <param name="fillColor">The symbol's fill color.</param>
        /// <param name="edgeColor">The symbol's edge color.</param>
        public virtual void setDataSymbol4(int[] polygon, int size, int fillColor, int edgeColor)
            { setDataSymbol(polygon, size, fillColor, edgeColor); }

        /// <summary>
        /// <para>Use a polygon symbol to represent all the data points in the layer.</para></summary>
        /// <param name="polygon">The sequence of points in x and y coordinates to represent the
        /// polygon for the symbol.</param>
        /// <param name="size">The symbol size in pixels.</param>
        /// <param name="fillColor">The symbol's fill color.</param>
        public virtual void setDataSymbol4(int[] polygon, int size, int fillColor)
            { setDataSymbol(polygon, size, fillColor, -1); }

        /// <summary>
        /// <para>Use a polygon symbol to represent all the data points in the layer.</para></summary>
        /// <param name="polygon">The sequence of points in x and y coordinates to represent the
        /// polygon for the symbol.</param>
        /// <param name="size">The symbol size in pixels.</param>
        public virtual void setDataSymbol4(int[] polygon, int size)
            { setDataSymbol(polygon, size, -1, -1); }

        /// <summary>
        /// <para>Use a polygon symbol to represent all the data points in the layer.</para></summary>
        /// <param name="polygon">The sequence of points in x and y coordinates to represent the
        /// polygon for the symbol.</param>
        public virtual void setDataSymbol4(int[] polygon)
            { setDataSymbol(polygon, 11, -1, -1); }

        /// <summary>
        /// <para>Specifies a x and y pixel offset added to the position of all data symbols and data
        /// labels in the layer.</para></summary>
        /// <param name="xOffset">The X offset distance of the symbol and data label relative to its
        /// original position in pixels.</param>
        /// <param name="yOffset">The Y offset distance of the symbol and data label relative to its
        /// original position in pixels.</param>
        public virtual void setSymbolOffset(int xOffset, int yOffset)
        {
            // Applied to symbols and labels in DrawDataLabels, and to image-map hotspots only for
            // points whose symbol has a non-zero size.
            symbolOffsetX = xOffset;
            symbolOffsetY = yOffset;
        }

        /// <summary>
        /// <para>Sets the parameters that can cause symbols to be scaled according to a
        /// z-index.</para></summary>
        /// <param name="zData">The z-index values of the data points.</param>
        /// <param name="scaleType">Determines how zData is used to scale the
        /// symbols.</param>
        public virtual void setSymbolScale(double[] zData, int scaleType)
        {
            // GetSymbolSize reads the scale type per point at drawing time.
            symbolScaleData = MathUtil.CopyArray(zData);
            symbolScaleType = scaleType;
        }

        /// <summary>
        /// <para>Sets the parameters that can cause symbols to be scaled according to a
        /// z-index.</para></summary>
        /// <param name="zData">The z-index values of the data points.</param>
        public virtual void setSymbolScale(double[] zData) { setSymbolScale(zData, 0); }

        /// <summary>
        /// <para>Sets a width the imagemap will use when the data point has no symbol
        /// size.</para></summary>
        /// <param name="width">The width to use for imagemaps that don't have any symbol
        /// size.</param>
        public virtual void setImageMapWidth(int width)
            { imageMapWidth = width; }

        /// <summary>
        /// <para>Get the image coordinates for the symbol representing the given data point.
        /// </para></summary>
        /// <param name="dataItem">The data point index.</param>
        /// <param name="offsetX">Additional x offset.</param>
        /// <param name="offsetY">Additional y offset.</param>
        /// <returns>The coordinates of the symbol.</returns>
        public virtual string getImageCoor(int dataItem, int offsetX, int offsetY)
        {
            //
            // If angles are specified, the coordinates are invalid if the angle for the
            // data point is invalid.
            //
            if (Angles != null) {
                if (Angles.Length > 0) {
                    // With a non-empty angle array, a point past its end or with a missing angle
                    // gets no hotspot.
                    if ((dataItem >= Angles.Length) || (Angles[dataItem] == 1.7e+308))
                        return null;
                }
            }
            double angle = dataItem;
            if ((Angles != null) && (Angles.Length > dataItem))
                angle = Angles[dataItem];
            // A point with a missing value also gets no hotspot; returning null makes
            // getHTMLImageMap skip it.
            if ((Values == null) || (dataItem >= Values.Length) || (Values[dataItem] ==
                1.7e+308))
                return null;        //null data

            //
            // Obtain the symbol dimensions for the point
            //
            Dimensions symbolExtent = GetSymbolSize(dataItem);
            int symbolWidth = symbolExtent.Width;
            int symbolHeight = symbolExtent.Height;
            // The layer's symbol offset applies only when the symbol has a size; points without a
            // size are placed at the data point itself.
            if ((symbolWidth != 0) && (symbolHeight != 0)) {
                offsetX += symbolOffsetX;
                offsetY += symbolOffsetY;
            }
            // A zero size falls back to imageMapWidth, separately for each direction.
            if (symbolWidth == 0)
                symbolWidth = imageMapWidth;
            if (symbolHeight == 0)
                symbolHeight = imageMapWidth;

            int[] rect = new int[4];
            // Splits the size so that odd sizes keep their full extent: width 7 gives -3 to 4, and
            // width 10 gives -5 to 5.
            rect[0] = -symbolWidth / 2;
            rect[1] = -symbolHeight / 2;
            rect[2] = (symbolWidth + 1) / 2;
            rect[3] = (symbolHeight + 1) / 2;

            return GeoHelpers.ToCoordinateString(rect,
                chart.getXCoor(Values[dataItem], angle) + offsetX,
                chart.getYCoor(Values[dataItem], angle) + offsetY);
        }

        /// <summary>
        /// <para>Get the image coordinates for the symbol representing the given data point.
        /// </para></summary>
        /// <param name="dataItem">The data point index.</param>
        /// <returns>The coordinates of the symbol.</returns>
        public virtual string getImageCoor(int dataItem) { return getImageCoor(dataItem, 0, 0); }

        //
        // Set the HTML imagemap parameters
        //
        /// <summary>
        /// <para>Sets the HTML imagemap parameters for the symbols in the layer.</para></summary>
        /// <param name="url">The base URL of the hotspots.</param>
        /// <param name="queryString">The query string format of the hotspots.</param>
        /// <param name="extraAttr">Extra attributes for the imagemap hotspots. Can be null.</param>
        public virtual void setHTMLImageMap(string url, string queryString, string extraAttr)
        {
            hotSpotUrl = url;
            hotSpotQuery = queryString;
            hotSpotExtraAttr = extraAttr;
        }

        /// <summary>
        /// <para>Sets the HTML imagemap parameters for the symbols in the layer.</para></summary>
        /// <param name="url">The base URL of the hotspots.</param>
        /// <param name="queryString">The query string format of the hotspots.</param>
        public virtual void setHTMLImageMap(string url, string queryString)
            { setHTMLImageMap(url, queryString, null); }

        /// <summary>
        /// <para>Sets the HTML imagemap parameters for the symbols in the layer.</para></summary>
        /// <param name="url">The base URL of the hotspots.</param>
        public virtual void setHTMLImageMap(string url)
            { setHTMLImageMap(url, null, null); }

        //
        // Create HTML image map for the layer
        //
        /// <summary>
        /// <para>Generate an HTML Image map for the layer.</para></summary>
        /// <param name="url">The base URL of the hotspots. Can be null.</param>
        /// <param name="queryFormat">The query string format for the hotspots. Can be null.</param>
        /// <param name="extraAttr">Extra attributes for the imagemap hotspots. Can be null.</param>
        /// <param name="offsetX">Additional x offset.</param>
        /// <param name="offsetY">Additional y offset.</param>
        /// <returns>The HTML Image map code.</returns>
        public virtual string getHTMLImageMap(string url, string queryFormat, string extraAttr,
            int offsetX, int offsetY)
        {
            // Returns null rather than an empty string when there is no data.
            if ((Values == null) || (Values.Length == 0))
                return null;

            // The layer settings from setHTMLImageMap are joined with the arguments first, so the
            // checks and clean-up below cover both.
            url = GeoHelpers.JoinUrlPath(hotSpotUrl, url);
            if (url != null) {
                // A URL equal to string-table message 23319 turns off hotspots for this layer.
                if (url.Equals(StringTable.GetMessage(23319)))
                    return null;
            }
            queryFormat = GeoHelpers.JoinUrlPath(hotSpotQuery, queryFormat);
            // The default suffix is joined after the caller's query format.
            queryFormat = GeoHelpers.JoinUrlPath(queryFormat, GetDefaultSuffix());
            extraAttr = GeoHelpers.JoinUrlPath(hotSpotExtraAttr, extraAttr);

            // Text equal to message 23457 is removed from all three parts before the query string
            // is appended to the URL.
            url = GeoHelpers.ReplaceText(url, StringTable.GetMessage(23457), "");
            queryFormat = GeoHelpers.ReplaceText(queryFormat, StringTable.GetMessage(23457), "");
            extraAttr = GeoHelpers.ReplaceText(extraAttr, StringTable.GetMessage(23457), "");

            url = GeoHelpers.AppendQueryString(url, queryFormat);

            //
            // This StringBuilder will store the generated image map
            //
            StringBuilder buffer = new StringBuilder();

            //
            // Process all the data points in this layer
            //
            for (int i = 0; i < Values.Length; ++i) {
                // Covers every entry in Values, not only the points FilterValidPoints kept;
                // getImageCoor returns null for unusable ones.
                string coor = getImageCoor(i, offsetX, offsetY);

                //
                // Only the non-null coors are generated
                //
                if (coor != null)
                    GeoHelpers.AppendKeyValue(buffer, coor, CreateLabel(i, url, 2),
                        CreateLabel(i, extraAttr, 1));
            }

            return buffer.ToString();
        }

        /// <summary>
        /// <para>Generate an HTML Image map for the layer.</para></summary>
        /// <param name="url">The base URL of the hotspots. Can be null.</param>
        /// <param name="queryFormat">The query string format for the hotspots. Can be null.</param>
        /// <param name="extraAttr">Extra attributes for the imagemap hotspots. Can be null.</param>
        /// <returns>The HTML Image map code.</returns>
        public virtual string getHTMLImageMap(string url, string queryFormat, string extraAttr)
            { return getHTMLImageMap(url, queryFormat, extraAttr, 0, 0); }

        /// <summary>
        /// <para>Generate an HTML Image map for the layer.</para></summary>
        /// <param name="url">The base URL of the hotspots. Can be null.</param>
        /// <param name="queryFormat">The query string format for the hotspots. Can be null.</param>
        /// <returns>The HTML Image map code.</returns>
        public virtual string getHTMLImageMap(string url, string queryFormat)
            { return getHTMLImageMap(url, queryFormat, null, 0, 0); }

        /// <summary>
        /// <para>Generate an HTML Image map for the layer.</para></summary>
        /// <param name="url">The base URL of the hotspots. Can be null.</param>
        /// <returns>The HTML Image map code.</returns>
        public virtual string getHTMLImageMap(string url)
            { return getHTMLImageMap(url, null, null, 0, 0); }

        /// <summary>
        /// <para>Specifies the format used for the data labels.</para></summary>
        /// <param name="formatString">The format to use for the data labels. Can be null.</param>
        public virtual void setDataLabelFormat(string formatString) {
            defaultLabel.Text = formatString;
            // Setting a format makes labels visible by moving the font color off the hidden value
            // -16777216 to -65534. A color already chosen through setDataLabelStyle is kept.
            if (defaultLabel.FontColor == -16777216)
                defaultLabel.FontColor = -65534;
        }

        /// <summary>
        /// <para>Sets the font to be used for the data labels.</para></summary>
        /// <param name="font">The font name.</param>
        /// <param name="fontSize">The font size in points.</param>
        /// <param name="fontColor">The font color.</param>
        /// <param name="fontAngle">The rotation angle of the data labels.</param>
        /// <returns>The TextBox object that is used by the layer for drawing the default data
        /// label.
        /// </returns>
        public virtual ChartDirector.TextBox setDataLabelStyle(string font, double fontSize,
            int fontColor, double fontAngle)
        {
            //
            // The data labels are implemented using a TextBoxImpl object. We store all the styles
            // in it
            //
            defaultLabel.FontName = font;
            defaultLabel.FontHeight = fontSize;
            defaultLabel.FontWidth = 0;
            // A fontColor of -16777216 hides the default labels.
            defaultLabel.FontColor = fontColor;
            defaultLabel.FontAngle = fontAngle;
            // The same object is returned, so later changes through it apply to every point
            // without a custom label.
            return defaultLabel;
        }

        /// <summary>
        /// <para>Sets the font to be used for the data labels.</para></summary>
        /// <param name="font">The font name.</param>
        /// <param name="fontSize">The font size in points.</param>
        /// <param name="fontColor">The font color.</param>
        /// <returns>The TextBox object that is used by the layer for drawing the default data
        /// label.
        /// </returns>
        public virtual ChartDirector.TextBox setDataLabelStyle(string font, double fontSize,
            int fontColor)
            { return setDataLabelStyle(font, fontSize, fontColor, 0d); }

        /// <summary>
        /// <para>Sets the font to be used for the data labels.</para></summary>
        /// <param name="font">The font name.</param>
        /// <param name="fontSize">The font size in points.</param>
        /// <returns>The TextBox object that is used by the layer for drawing the default data
        /// label.
        /// </returns>
        public virtual ChartDirector.TextBox setDataLabelStyle(string font, double fontSize)
            { return setDataLabelStyle(font, fontSize, -65534, 0d); }

        /// <summary>
        /// <para>Sets the font to be used for the data labels.</para></summary>
        /// <param name="font">The font name.</param>
        /// <returns>The TextBox object that is used by the layer for drawing the default data
        /// label.
        /// </returns>
        public virtual ChartDirector.TextBox setDataLabelStyle(string font)
            { return setDataLabelStyle(font, 8, -65534, 0d); }

        /// <summary>
        /// <para>Sets the font to be used for the data labels.</para></summary>
        /// <returns>The TextBox object that is used by the layer for drawing the default data
        /// label.
        /// </returns>
        public virtual ChartDirector.TextBox setDataLabelStyle()
            { return setDataLabelStyle(null, 8, -65534, 0d); }

        //
        // Add a custom data label
        //
        /// <summary>
        /// <para>Set a data label to use an alternative style for the given data point.</para></summary>
        /// <param name="i">The data point index whose data label will be customized.</param>
        /// <param name="label">The replacement data label text.</param>
        /// <param name="font">The font to use.</param>
        /// <param name="fontSize">The font size to use.</param>
        /// <param name="fontColor">The font color to use.</param>
        /// <param name="fontAngle">The rotation angle to use.</param>
        /// <returns>The TextBox object used for the custom data label.</returns>
        public virtual ChartDirector.TextBox addCustomDataLabel(int i, string label, string font,
            double fontSize, int fontColor, double fontAngle)
        {
            TextBoxImpl t = new TextBoxImpl();
            // The indexer replaces any earlier custom label for the same index. The key is the int
            // i, which matches the int lookup in GetLabelStyle.
            customLabels[i] = t;

            // This text becomes the label's format template; empty text falls back to the layer's
            // default format when drawn.
            t.setText(label);
            t.setFontStyle(font);
            t.setFontSize(fontSize);
            t.setFontColor(fontColor);
            t.setFontAngle(fontAngle);

            // Custom data labels are centered on the symbol.
            t.setAlignment(2);
            return t;
        }

        /// <summary>
        /// <para>Set a data label to use an alternative style for the given data point.</para></summary>
        /// <param name="i">The data point index whose data label will be customized.</param>
        /// <param name="label">The replacement data label text.</param>
        /// <param name="font">The font to use.</param>
        /// <param name="fontSize">The font size to use.</param>
        /// <param name="fontColor">The font color to use.</param>
        /// <returns>The TextBox object used for the custom data label.</returns>
        public virtual ChartDirector.TextBox addCustomDataLabel(int i, string label, string font,
            double fontSize, int fontColor)
            { return addCustomDataLabel(i, label, font, fontSize, fontColor, 0d); }

        /// <summary>
        /// <para>Set a data label to use an alternative style for the given data point.</para></summary>
        /// <param name="i">The data point index whose data label will be customized.</param>
        /// <param name="label">The replacement data label text.</param>
        /// <param name="font">The font to use.</param>
        /// <param name="fontSize">The font size to use.</param>
        /// <returns>The TextBox object used for the custom data label.</returns>
        public virtual ChartDirector.TextBox addCustomDataLabel(int i, string label, string font,
            double fontSize)
            { return addCustomDataLabel(i, label, font, fontSize, -65534, 0d); }

        /// <summary>
        /// <para>Set a data label to use an alternative style for the given data point.</para></summary>
        /// <param name="i">The data point index whose data label will be customized.</param>
        /// <param name="label">The replacement data label text.</param>
        /// <param name="font">The font to use.</param>
        /// <returns>The TextBox object used for the custom data label.</returns>
        public virtual ChartDirector.TextBox addCustomDataLabel(int i, string label, string font)
            { return addCustomDataLabel(i, label, font, 8, -65534, 0d); }

        /// <summary>
        /// <para>Set a data label to use an alternative style for the given data point.</para></summary>
        /// <param name="i">The data point index whose data label will be customized.</param>
        /// <param name="label">The replacement data label text.</param>
        /// <returns>The TextBox object used for the custom data label.</returns>
        public virtual ChartDirector.TextBox addCustomDataLabel(int i, string label)
            { return addCustomDataLabel(i, label, null, 8, -65534, 0d); }

        //
        // Internal methods.
        //

        internal virtual string GetDefaultSuffix()
            { return StringTable.GetMessage(35971); }

        internal virtual string GetDefaultFormat()
            { return StringTable.GetMessage(34640); }

        internal virtual void WriteLabel(TemplateParser m, int dataItem, string key)
        {
            // A null key is ignored and nothing is replaced.
            if (key == null)
                return;

            int currNdx;
            //
            // Value of a data point selected by index
            //
            if ((currNdx = GeoHelpers.FindNumericSuffix(key, StringTable.GetMessage(1))) >= -1)
            {
                double value = 1.7e+308;
                // An index past the end of Values formats as 1.7e+308, the missing marker.
                if (currNdx >= 0)
                {
                    if ((Values != null) && (Values.Length > currNdx))
                        value = Values[currNdx];
                }
                else if ((dataItem >= 0) && (Values != null) && (dataItem < Values.Length))
                    value = Values[dataItem];
                m.ReplaceRemainder(dataFormat.FormatValue(m.GetTokenValue(), value));
                return;
            }

            //
            // Layer name
            //
            if (key.Equals(StringTable.GetMessage(23252)) || key.Equals(StringTable.GetMessage(5645)))
            {
                m.ReplaceRemainder(Name);
                return;
            }

            // The keys below need a real data point. The legend formatter passes -1, so they are
            // not resolved there.
            if (dataItem >= 0)
            {
                //
                // Data value
                //
                if (key.Equals(StringTable.GetMessage(36062)))
                {
                    double value = 1.7e+308;
                    if ((Values != null) && (Values.Length > dataItem))
                        value = Values[dataItem];
                    m.ReplaceRemainder(dataFormat.FormatValue(m.GetTokenValue(), value));
                    return;
                }

                //
                // Angle
                //
                if (key.Equals(StringTable.GetMessage(21454)) || key.Equals(StringTable.GetMessage(29362)))
                {
                    double angle = dataItem;
                    // Uses the same angle rules as FilterValidPoints: with no angles the index is
                    // used, and a point past the end of a non-empty array gets the missing marker.
                    if ((Angles != null) && (Angles.Length > 0))
                    {
                        if (dataItem >= Angles.Length)
                            angle = 1.7e+308;
                        else
                            angle = Angles[dataItem];
                    }
                    m.ReplaceRemainder(dataFormat.FormatValue(m.GetTokenValue(), angle));
                    return;
                }

                //
                // Data point index
                //
                if (key.Equals(StringTable.GetMessage(35516)) || key.Equals(StringTable.GetMessage(36075)))
                {
                    m.ReplaceRemainder(dataFormat.FormatValue(m.GetTokenValue(), (double)dataItem));
                    return;
                }

                //
                // Angle as formatted by the angular axis
                //
                if (key.Equals(StringTable.GetMessage(35533)) || key.Equals(StringTable.GetMessage(8797)))
                {
                    double angle = dataItem;
                    if ((Angles != null) && (Angles.Length > 0))
                    {
                        if (dataItem >= Angles.Length)
                            angle = 1.7e+308;
                        else
                            angle = Angles[dataItem];
                    }
                    // Uses the angular axis's own label format, not the token's format.
                    m.ReplaceRemainder(chart.angularAxis().formatLabel(angle));
                    return;
                }

                //
                // Symbol scale value
                //
                if (key.Equals(StringTable.GetMessage(36078)))
                {
                    // Without scale data the value is 0, not the missing marker.
                    double value = 0;
                    if ((symbolScaleData != null) && (dataItem < symbolScaleData.Length))
                        value = symbolScaleData[dataItem];
                    m.ReplaceRemainder(dataFormat.FormatValue(m.GetTokenValue(), value));
                }
            }

            // Any key that reaches here is passed to the chart for further substitution.
            chart.drawLayerHotSpot(m, dataFormat, this, dataItem, key);
        }

        internal virtual int GetLegendEntryId()
            { return (LayerIndex + 1) * 10000; }

        internal virtual void AddToLegend()
        {
            // The -1 default is resolved here, because drawArea is only available after Attach.
            // FilterValidPoints passes borderColor to the drawer as it stands, so -1 reaches the
            // drawer unless this has run first.
            if (borderColor == -1)
                borderColor = drawArea.halfColor(lineColor);

            drawer.Initialize(drawArea);

            //
            // Add to legend
            //
            if ((chart.getLegend() != null) && (Name != null))
            {
                // A null or empty name adds no legend entry.
                if (Name.Length > 0)
                    chart.getLegend().addKey(GetLegendEntryId(), new LayerLabelFormatter(this), lineColor,
                        lineWidth, drawer.GetTarget());
            }
        }

        //
        // Keep only the data points with valid values and angles, and convert them to
        // chart coordinates.
        //
        internal virtual void FilterValidPoints()
        {
            drawer.ApplyColors(drawArea, lineColor, borderColor);

            int dataCount = (Values != null) ? Values.Length : 0;
            // A non-empty angle array limits the count to the shorter of the two arrays; extra
            // values or angles are ignored.
            if ((Angles != null) && (Angles.Length > 0))
                dataCount = System.Math.Min(dataCount, Angles.Length);

            FilteredRadii = new double[dataCount];
            FilteredAngles = new double[dataCount];
            ValidIndices = new int[dataCount];
            // The arrays are sized for every point, but only the first ValidCount entries are
            // filled.
            ValidCount = 0;

            for (int i = 0; i < dataCount; ++i)
            {
                //
                // Ignore data points that use invalid angles
                //
                double angle = i;
                if ((Angles != null) && (Angles.Length > i))
                    angle = Angles[i];
                // A point is kept only when both its angle and its value are present, and its
                // original index goes into ValidIndices.
                if ((angle != 1.7e+308) && (Values[i] != 1.7e+308))
                {
                    FilteredRadii[ValidCount] = chart.polarToX(Values[i], angle);
                    FilteredAngles[ValidCount] = chart.polarToY(Values[i], angle);
                    ValidIndices[ValidCount] = i;
                    ++ValidCount;
                }
            }
        }

        /// <summary>
        /// Draws nothing for an empty layer. Symbols are drawn before labels, so labels are painted
        /// over them. DrawDataLabels reads the compacted arrays, so FilterValidPoints must already
        /// have run.
        /// </summary>
        internal virtual void PrepareLayer()
        {
            if ((Values == null) || (Values.Length == 0))
                return;

            //
            // Setup the colors for the layer
            //
            drawArea.setColorTable(new int[] { lineColor }, -65529);

            //
            // Draw the layer
            //
            DrawSymbols();

            //
            // Draw the data labels for the layer
            //
            DrawDataLabels();
        }

        /// <summary>
        /// Missing values are skipped; returns 0 when there is no valid value.
        /// </summary>
        internal virtual double GetMaxAbsValue()
        {
            double max = 0;
            if (Values == null)
                return max;

            for (int i = 0; i < Values.Length; ++i) {
                if (Values[i] != 1.7e+308)
                    max = System.Math.Max(max, System.Math.Abs(Values[i]));
            }
            return max;
        }

        internal virtual double GetMinAbsValue()
        {
            // Missing values are skipped; 1E304 is returned when there is no valid value.
            double min = 1E304;
            if (Values == null)
                return min;

            for (int i = 0; i < Values.Length; ++i) {
                if (Values[i] != 1.7e+308)
                    min = System.Math.Min(min, System.Math.Abs(Values[i]));
            }
            return min;
        }

        //
        // The width and height of a symbol
        //
        internal class Dimensions
        {
            internal int Width;
            internal int Height;
            internal Dimensions(int newWidth, int newHeight)
            {
                Width = newWidth;
                Height = newHeight;
            }
        }

        //
        // Formatter for the legend entry
        //
        internal class LayerLabelFormatter : TextFormatter
        {
            private PolarLayer layer;

            internal LayerLabelFormatter(PolarLayer layer)
            {
                this.layer = layer;
            }
            internal override string Format(string name, int index)
            {
                // The legend index is passed as the parser mode and -1 as the data item, so only
                // keys that do not need a data point resolve.
                return layer.ReadLabelText(new TemplateParser(name, index), -1);
            }
        }
    }
}
