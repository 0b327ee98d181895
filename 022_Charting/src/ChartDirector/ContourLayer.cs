using System;
using Charting;

namespace ChartDirector
{
    /// <summary>
    /// A ContourLayer draws a color-mapped surface with contouring lines from a 3D dataset and a color axis.
    /// The 3D dataset consists of a zData array and the x and y coordinates of the data set. The ContourLayer
    /// uses that information to build the color matrix and the contouring lines.
    /// </summary>
    public class ContourLayer : Layer
    {
        /// <summary>
        /// Missing coordinates are marked with NoValue + 1 in the coordinate arrays.
        /// </summary>
        private const int NoValue = int.MinValue;

        private double[] m_zValues;
        private ColorAxis m_colorAxis;
        private double[] m_matrix;
        private bool m_exactContour;
        private bool m_markContour;
        /// <summary>
        /// The max starts very low and the min very high, so any real value replaces them.
        /// </summary>
        private double m_maxZ = -1.5E308;
        private double m_minZ = 1.5E308;
        /// <summary>
        /// 1.7E308 means no bound is set. -1.7E-100 means the bound is taken from the z data.
        /// </summary>
        private double m_zAxisMaxBound = 1.7E308;
        private double m_zAxisMinBound = 1.7E308;
        private bool m_smoothInterpolation = true;
        private int m_majorContourColor = int.MinValue;
        private int m_majorContourWidth = 1;
        private int m_minorContourColor = int.MinValue;
        private int m_minorContourWidth = 1;

        public ContourLayer()
        {
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        internal override void initialize(int layerId, XYChart xyChart, DrawArea d, ValueFormatter c)
        {
            base.initialize(layerId, xyChart, d, c);
            m_colorAxis = new ColorAxis(xyChart, d, c);
        }

        /// <summary>
        /// Sets the z values for the contour layer.
        /// </summary>
        /// <param name="zData">An array containing the z values of the contour layer.</param>
        public virtual void setZData(double[] zData)
        {
            m_zValues = resolveXData(zData);
        }

        /// <summary>
        /// Sets the minZ and maxZ bounds to fit the contour.
        /// </summary>
        /// <param name="minZ">The minimum z bound.</param>
        /// <param name="maxZ">The maximum z bound.</param>
        public virtual void setZBounds(double minZ, double maxZ)
        {
            m_zAxisMinBound = minZ;
            m_zAxisMaxBound = maxZ;

            // Only two explicit numbers are compared and swapped. The 1.7E308 "unset" marker and
            // the -1.7E-100 "take from data" marker are never treated as values.
            if (m_zAxisMinBound != 1.7E308) {
                if ((m_zAxisMaxBound != 1.7E308) && (m_zAxisMinBound != -1.7E-100) &&
                    (m_zAxisMaxBound != -1.7E-100) && (m_zAxisMaxBound < m_zAxisMinBound))
                    MathUtil.swapNumber(ref m_zAxisMinBound, ref m_zAxisMaxBound);
            }
        }

        /// <summary>
        /// Sets the minimum z bound of the contour layer. The maximum z bound is taken from the data.
        /// </summary>
        /// <param name="minZ">The minimum z bound.</param>
        public virtual void setZBounds(double minZ)
        {
            setZBounds(minZ, -1.7E-100);
        }

        /// <summary>
        /// Sets the minimum and maximum z bounds of the contour layer to be taken from the data.
        /// </summary>
        public virtual void setZBounds()
        {
            setZBounds(-1.7E-100, -1.7E-100);
        }

        /// <summary>
        /// Sets whether the contour layer is drawn with or without smooth interpolation.
        /// </summary>
        /// <param name="b">True to use smooth interpolation, false otherwise. Default is true.</param>
        public virtual void setSmoothInterpolation(bool b)
        {
            m_smoothInterpolation = b;
        }

        /// <summary>
        /// Sets the colors major and minor contour lines.
        /// </summary>
        /// <param name="contourColor">The color of the major contour lines.</param>
        /// <param name="minorContourColor">The color of the minor contour lines.</param>
        public virtual void setContourColor(int contourColor, int minorContourColor)
        {
            // A minor color of -1 means the same as the major color. A major color of -1 leaves
            // the current major color unchanged.
            if (minorContourColor == -1)
                minorContourColor = contourColor;

            if (contourColor != -1)
                m_majorContourColor = contourColor;

            if (minorContourColor != -1)
                m_minorContourColor = minorContourColor;
        }

        /// <summary>
        /// Sets the color of both the major and minor contour lines.
        /// </summary>
        /// <param name="contourColor">The color of the contour lines.</param>
        public virtual void setContourColor(int contourColor)
        {
            setContourColor(contourColor, -1);
        }

        /// <summary>
        /// Sets the line width of the major contour lines and minor contour lines.
        /// </summary>
        /// <param name="contourWidth">The width of the major contour lines.</param>
        /// <param name="minorContourWidth">The width of the minor contour lines.</param>
        public virtual void setContourWidth(int contourWidth, int minorContourWidth)
        {
            // A minor width of -1 follows the major width. Any negative width leaves the current
            // value unchanged.
            if (minorContourWidth == -1)
                minorContourWidth = contourWidth;

            if (contourWidth >= 0)
                m_majorContourWidth = contourWidth;

            if (minorContourWidth >= 0)
                m_minorContourWidth = minorContourWidth;
        }

        /// <summary>
        /// Sets the line width of both the major and minor contour lines.
        /// </summary>
        /// <param name="contourWidth">The width of the contour lines.</param>
        public virtual void setContourWidth(int contourWidth)
        {
            setContourWidth(contourWidth, -1);
        }

        /// <summary>
        /// Sets whether exact contour lines are used for the minor and the major contour lines.
        /// </summary>
        /// <param name="contour">True to use exact minor contour lines. Default is false.</param>
        /// <param name="markContour">True to use exact major contour lines. Default is false.</param>
        public virtual void setExactContour(bool contour, bool markContour)
        {
            m_exactContour = contour;
            m_markContour = markContour;
        }

        /// <summary>
        /// Sets whether exact contour lines are used for both the minor and the major contour lines.
        /// </summary>
        /// <param name="contour">True to use exact contour lines. Default is false.</param>
        public virtual void setExactContour(bool contour)
        {
            setExactContour(contour, contour);
        }

        /// <summary>
        /// Uses exact contour lines for both the minor and the major contour lines.
        /// </summary>
        public virtual void setExactContour()
        {
            setExactContour(true, true);
        }

        /// <summary>
        /// Sets the position, length and orientation of the color axis.
        /// </summary>
        /// <param name="x">The x coordinate of the color axis.</param>
        /// <param name="y">The y coordinate of the color axis.</param>
        /// <param name="alignment">The alignment of the axis.</param>
        /// <param name="length">The length of the axis.</param>
        /// <param name="orientation">The orientation of the axis.</param>
        /// <returns>The color axis object.</returns>
        public virtual ColorAxis setColorAxis(int x, int y, int alignment, int length, int orientation) {
            ColorAxis cAxis = colorAxis();
            cAxis.setAxisPos(x, y, alignment);
            cAxis.setLength(length);
            cAxis.DrawTickMarks(orientation);
            return cAxis;
        }

        /// <summary>
        /// Gets the colorAxis of the contour layer.
        /// </summary>
        /// <returns>The colorAxis object.</returns>
        public virtual ColorAxis colorAxis() {
            return m_colorAxis;
        }

        //
        // Builds the data matrix, computes the z range and sets up the color axis.
        //
        internal override void applyStaticColors()
        {
            base.applyStaticColors();
            // The matrix must be rebuilt before the z range below is read from it.
            calcDataMatrix();

            // Calculate the Z bounds
            m_maxZ = ArrayMath.MaxOfArray(m_matrix);
            m_minZ = ArrayMath.MinOfArray(m_matrix);

            bool roundEquivalent = false;
            if (m_maxZ >= m_minZ) {
                // If there are user specified bounds, make sure values outside the bounds do not affect the
                // color range.
                double maxZBound = 1.69E308;
                // Bounds stay inside ±1.69E308, below the 1.7E308 no-value marker, so a clamped
                // cell can never turn into a missing cell.
                double minZBound = -1.69E308;
                if (m_zAxisMaxBound != 1.7E308)
                    maxZBound = (m_zAxisMaxBound == -1.7E-100) ?
                        ArrayMath.MaxOfArray(m_zValues) : System.Math.Max(-1.69E308, m_zAxisMaxBound);
                if (m_zAxisMinBound != 1.7E308)
                    minZBound = (m_zAxisMinBound == -1.7E-100) ?
                        ArrayMath.MinOfArray(m_zValues) : System.Math.Min(1.69E308, m_zAxisMinBound);

                // If the bounds cross, the data-derived side gives way. For example, an explicit
                // min of 10 with a max taken from data of 5 sets the max to 10. Otherwise the
                // explicit max wins and the min is lowered to it.
                if (maxZBound < minZBound) {
                    if (m_zAxisMaxBound == -1.7E-100)
                        maxZBound = minZBound;
                    else
                        minZBound = maxZBound;
                }

                if ((m_maxZ > maxZBound) || (m_minZ < minZBound)) {
                    for(int i = 0; i < m_matrix.Length; ++i) {
                        double value = m_matrix[i];
                        // No-value cells are left alone so they remain missing instead of being
                        // clamped to a bound.
                        if (value != 1.7E308) {
                            if (value > maxZBound)
                                m_matrix[i] = maxZBound;
                            else if (value < minZBound)
                                m_matrix[i] = minZBound;
                        }
                    }
                    // When clipping squeezes the range to one value (all data above a max bound of
                    // 5 gives min = max = 5), the axis is laid out over the bounds instead of over
                    // a zero-width range.
                    m_minZ = MathUtil.cropRange(minZBound, m_minZ, maxZBound);
                    m_maxZ = MathUtil.cropRange(minZBound, m_maxZ, maxZBound);
                    roundEquivalent = (m_minZ == m_maxZ);
                    if (roundEquivalent)
                        colorAxis().LayoutAxis(minZBound, maxZBound);
                }
            }
            if (!roundEquivalent)
                colorAxis().LayoutAxis(m_minZ, m_maxZ);

            colorAxis().SyncTicks();
        }

        //
        // Initialize the data matrix
        //
        private void calcDataMatrix()
        {
            DataSet colorData = getDataSet(0);
            if (colorData == null)
                return;

            double[] xArray = colorData.Values;
            if ((MathUtil.arraySize(xArray) == 0) || (MathUtil.arraySize(m_zValues) == 0))
                return;

            GeoHelpers.NormalizeGridSamples(ref xData, ref xArray, ref m_zValues);

            // One sample per pixel corner, with a row stride of width + 1. Cells no sample reaches
            // keep the 1.7E308 no-value marker.
            m_matrix = new double[(height + 1) * (width + 1)];
            MathUtil.assignArray(m_matrix, 1.7E308);

            // The product is taken in long so large x and y counts cannot overflow int. Fewer z
            // values than grid points means the data is scattered points, not a full grid.
            if (((long)MathUtil.arraySize(xData) * (long)xArray.Length) > m_zValues.Length)
            {
                //
                // case where length(x) * length(y) > length(z). This is the "scatter" case
                //
                int n = System.Math.Min(xData.Length, System.Math.Min(xArray.Length, m_zValues.Length));
                // The first pass counts the complete points so the arrays below are sized exactly.
                // The second pass fills them.
                int nonNullGridsOnly = 0;
                int i;
                for(i = 0; i < n; ++i) {
                    if ((xData[i] != 1.7E308) && (xArray[i] != 1.7E308) &&
                        (m_zValues[i] != 1.7E308))
                        ++nonNullGridsOnly;
                }

                int[] contourMatrixX = new int[nonNullGridsOnly];
                int[] contourMatrixY = new int[nonNullGridsOnly];
                double[] contourMatrixZ = new double[nonNullGridsOnly];
                nonNullGridsOnly = 0;
                for (i = 0; i < n; ++i) {
                    if ((xData[i] != 1.7E308) && (xArray[i] != 1.7E308) &&
                        (m_zValues[i] != 1.7E308))
                    {
                        // Coordinates are kept in 1/16 pixel units relative to the plot origin.
                        // The 16 passed to Fit must match. For example, 10.3 pixels from the
                        // origin becomes 165.
                        contourMatrixX[nonNullGridsOnly] = (int)System.Math.Round(16 * (getXCoorOf(xData[i]) - offsetX));
                        contourMatrixY[nonNullGridsOnly] = (int)System.Math.Round(16 * (getYCoorOf(xArray[i], colorData.UseYAxis) - offsetY));
                        contourMatrixZ[nonNullGridsOnly] = m_zValues[i];
                        ++nonNullGridsOnly;
                    }
                }

                Triangulator builder = new Triangulator(contourMatrixX, contourMatrixY, contourMatrixZ);
                builder.Fit(m_matrix, width + 1, 16, m_smoothInterpolation);
                return;
            }

            //
            // This is the "surface" case
            //
            bool plainContour = (0 == MathUtil.arraySize(xData));
            // Without x data the x positions are the indices 0..n-1 and the column count comes
            // from the z length. For example, 12 z values and 4 y values give matrixHeight 3 and
            // matrixWidth min(4, 12 / 3) = 4.
            int matrixHeight = plainContour ? (m_zValues.Length / xArray.Length) : xData.Length;
            int matrixWidth = (matrixHeight == 0) ? 0 : System.Math.Min(xArray.Length, m_zValues.Length / matrixHeight);

            if ((matrixHeight == 0) || (matrixWidth == 0))
                return;

            int[] surfaceMatrixX = new int[matrixHeight];
            int[] surfaceMatrixY = new int[matrixWidth];

            int j;
            for (j = 0; j < matrixHeight; ++j) {
                double x = plainContour ? j : xData[j];
                if (x != 1.7E308)
                    surfaceMatrixX[j] = (int)System.Math.Round(16 * (getXCoorOf(x) - offsetX));
                else
                    surfaceMatrixX[j] = NoValue + 1;
            }

            for (j = 0; j < matrixWidth; ++j) {
                if (xArray[j] != 1.7E308)
                    surfaceMatrixY[j] = (int)System.Math.Round(16 * (getYCoorOf(xArray[j], colorData.UseYAxis) - offsetY));
                else
                    surfaceMatrixY[j] = NoValue + 1;
            }

            int matrixSize = 0;
            for (j = 0; j < matrixWidth; ++j) {
                if (surfaceMatrixY[j] != NoValue + 1) {
                    // z is stored with the x index varying fastest, so the value for y index j and
                    // x index i is at j * matrixHeight + i.
                    int cell = j * matrixHeight;
                    for (int i = 0; i < matrixHeight; ++i) {
                        if ((surfaceMatrixX[i] != NoValue + 1) && (m_zValues[cell + i] != 1.7E308))
                             ++matrixSize;
                    }
                }
            }

            // Triangulate whenever any grid point is missing or either axis is not monotonic, so
            // the resamplers below only ever get a complete, monotonic grid.
            if ((matrixSize < matrixHeight * matrixWidth) || (!isSortedAscOrDesc(xData) ||
                !isSortedAscOrDesc(xArray)))
            {
                int[] sparseMatrixX = new int[matrixSize];
                int[] sparseMatrixY = new int[matrixSize];
                double[] sparseMatrixZ = new double[matrixSize];
                matrixSize = 0;
                for (j = 0; j < matrixWidth; ++j) {
                    if (surfaceMatrixY[j] != NoValue + 1) {
                        int cell = j * matrixHeight;
                        for (int i = 0; i < matrixHeight; ++i) {
                            if ((surfaceMatrixX[i] != NoValue + 1) && (m_zValues[cell + i] != 1.7E308))
                            {
                                sparseMatrixX[matrixSize] = surfaceMatrixX[i];
                                sparseMatrixY[matrixSize] = surfaceMatrixY[j];
                                sparseMatrixZ[matrixSize] = m_zValues[cell + i];
                                ++matrixSize;
                            }
                        }
                    }
                }

                Triangulator sparseBuilder = new Triangulator(sparseMatrixX, sparseMatrixY, sparseMatrixZ);
                sparseBuilder.Fit(m_matrix, width + 1, 16, m_smoothInterpolation);
                return;
            }

            Resampler resampler = new Resampler();
            if (m_smoothInterpolation)
                resampler.ResampleCubic(surfaceMatrixX, surfaceMatrixY, m_zValues, m_matrix,
                    width + 1, 16);
            else
                resampler.ResampleSeries(surfaceMatrixX, surfaceMatrixY, m_zValues, m_matrix,
                    width + 1, 16);
        }

        //
        // Paint the color matrix and the contour lines.
        //
        internal override void renderTo()
        {
            if ((maxDataCount <= 0) || (m_zValues == null) || (m_zValues.Length == 0))
                return;

            getDataSet(0);
            ColorAxis cAxis = colorAxis();

            int[] colorMatrix = new int[m_matrix.Length];
            // Every pixel starts with this fill value before the color scale writes into it.
            MathUtil.fillArray(colorMatrix, -16777216);
            cAxis.UpdateColorScale(colorMatrix, m_matrix, width + 1, reversed);

            // When reversed the axes swap, so the row stride becomes height + 1 and the origin
            // coordinates change places.
            drawArea.drawPixels(colorMatrix, (reversed ? height : width) + 1,
                reversed ? offsetY : offsetX, reversed ? offsetX : offsetY);

            drawContour();
        }

        internal override void onBeforeRender()
        {
            colorAxis().LayoutTitle();
        }

        internal override int[] computeImageArea(int x, int y)
        {
            return null;
        }

        //
        // Checks whether the values are in ascending or descending order.
        //
        private bool isSortedAscOrDesc(double[] values)
        {
            if ((values == null) || (values.Length < 2))
                return true;

            // Direction comes from the first and last values, with equal ends counted as
            // ascending. For example, [1, 3, 2] is taken as ascending and fails at 3 > 2.
            bool ascending = values[0] <= values[values.Length - 1];
            for (int i = 1; i < values.Length; ++i) {
                if (ascending) {
                    if (values[i - 1] > values[i])
                        return false;
                }
                else if (values[i - 1] < values[i])
                    return false;
            }
            return true;
        }

        //
        // Draw the actual contouring lines
        //
        private void drawContour()
        {
            ColorAxis cAxis = colorAxis();

            // Marks are counted by probing until getMark returns null.
            int i = 0;
            while (cAxis.getMark(i) != null)
                ++i;

            double[] roundedMarkLevel = new double[i];

            // Major lines use each mark's own color and width, so a drawable mark inside the data
            // range also enables contour drawing, even when both layer colors are the -16777216
            // no-line color.
            bool hasContour = ((m_majorContourColor != -16777216) && (m_majorContourWidth > 0)) ||
                ((m_minorContourColor != -16777216) && (m_minorContourWidth > 0));
            i = 0;
            for (; i < roundedMarkLevel.Length; ++i) {
                Mark m = cAxis.getMark(i);
                hasContour = hasContour || (m.IsLineDrawable() && MathUtil.isBetween(m_minZ, m.dataValue, m_maxZ));
                roundedMarkLevel[i] = m.dataValue;
            }

            if (hasContour)
            {
                ChartInternals.ContourLabeler smb = new ChartInternals.ContourLabeler(m_matrix, width + 1);

                // The current clip is saved here and restored after drawing. Lines are clipped to
                // the plot area, with x and y swapped when reversed.
                int[] rect = drawArea.GetClipRect();
                if (reversed)
                    drawArea.setClipRect(System.Math.Max(rect[0], offsetY), System.Math.Max(rect[1], offsetX),
                        System.Math.Min(rect[2], offsetY + height - 1), System.Math.Min(rect[3], offsetX +
                        width - 1));
                else
                    drawArea.setClipRect(System.Math.Max(rect[0], offsetX), System.Math.Max(rect[1], offsetY),
                        System.Math.Min(rect[2], offsetX + width - 1), System.Math.Min(rect[3], offsetY +
                        height - 1));

                // Minor contour lines

                object[] minors = cAxis.GetTickPixelsAndFlags();
                double[] minorLevel = (double[])minors[0];
                bool[] isMinorMarks = (bool[])minors[1];
                for (i = 0; i < minorLevel.Length; ++i)
                {
                    double level = minorLevel[i];
                    bool isMinor = isMinorMarks[i];
                    int color = isMinor ? m_minorContourColor : m_majorContourColor;
                    int lineWidth = isMinor ? m_minorContourWidth : m_majorContourWidth;
                    // A level equal to a mark is skipped here because the major loop draws it with
                    // the mark's own color and width. The comparison is exact.
                    if (Array.IndexOf(roundedMarkLevel, level) == -1 && (color != -16777216) && (lineWidth > 0)) {
                        int textColor = cAxis.getColor(level);
                        drawArea.setLineStyle(textColor, -65529);
                        int center = 0;
                        // With exact contours the center argument is 0. Otherwise it is 1, except
                        // -1 for the last level.
                        if (!m_exactContour)
                            center = (i != minorLevel.Length - 1) ? 1 : -1;
                        // The match tolerance scales with the level at a relative 1e-15, with a
                        // floor of 1E-300 so a level of 0 still gets a non-zero tolerance. For
                        // example, level 1000 gives 1e-12.
                        smb.setContour(level, System.Math.Max(1E-300, System.Math.Abs(level) / 1E15), center);
                        smb.drawContour(drawArea, (double)offsetX, (double)offsetY, color, lineWidth, 0.33,
                            reversed, false);
                    }
                }

                // Major contour lines
                for(i = 0; i < roundedMarkLevel.Length; ++i) {
                    Mark m = cAxis.getMark(i);
                    double level = m.dataValue;
                    if (m.IsLineDrawable()) {
                        if (MathUtil.isBetween(m_minZ, level, m_maxZ)) {
                            drawArea.setLineStyle(cAxis.getColor(level), -65529);
                            int center = 0;
                            if (!m_markContour)
                                center = ((minorLevel.Length <= 0) || (level != minorLevel[minorLevel.Length - 1])) ? 1 : -1;
                            smb.setContour(level, System.Math.Max(1E-300, System.Math.Abs(level) / 1E15), center);
                            smb.drawContour(drawArea, (double)offsetX, (double)offsetY, m.lineColor,
                                m.lineWidth, 0.33, reversed, false);
                        }
                    }
                }
                drawArea.setClipRect(rect[0], rect[1], rect[2], rect[3]);
            }
        }
    }
}
