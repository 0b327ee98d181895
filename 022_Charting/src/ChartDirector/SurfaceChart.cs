using System;
using ChartDirector.ChartInternals;
using Matrix3 = Charting.Matrix3;
using PolygonSet = Charting.PolygonSet;
using Vector3 = Charting.Vector3;

namespace ChartDirector
{
    /// <summary>
    /// SurfaceChart represents a surface chart.
    /// </summary>
    public class SurfaceChart : ThreeDChart
    {
        /// <summary>
        /// Contour edges of one side are shifted right by SideOffset so both sides share one
        /// PolygonSet. SideThreshold is passed with it to DrawIntegerPolygons to tell the two
        /// groups apart.
        /// </summary>
        private const int SideThreshold = 3000000;
        private const int SideOffset = 5000000;
        /// <summary>
        /// Also used as the multiplier for the fallback view distance in DrawWallsFrom.
        /// </summary>
        private const int AutoSampleLimit = 100;
        private const int TransparentColor = unchecked((int)0xff000000);
        private const int ContourPaletteColor = unchecked((int)0xffff0007);
        private const int ContourWidth = 1;
        private const int MinorContourWidth = 1;
        /// <summary>
        /// Marks missing values and is always tested by exact comparison.
        /// </summary>
        private const double NoValue = 1.7e+308;
        /// <summary>
        /// Sorts below every real draw key, because real keys are never negative.
        /// </summary>
        private const long EmptyCell = -9223372036854775807L;

        private double ambientIntensity;
        private double diffuseIntensity;
        private double specularIntensity;
        private double shininess;
        private int shadingMode;
        private int wireWidth;
        private double backSideBrightness;
        /// <summary>
        /// Depending on the setter called last, this holds an ARGB color stored unsigned (with
        /// backSideBrightness = NoValue), the back diffuse intensity from setBackSideLighting, or
        /// NoValue for brightness multiplier mode.
        /// </summary>
        private double backSideColor;
        private double backSideSpecular;
        private double backSideShininess;
        private double[] xValues;
        private double[] yValues;
        private double[] zValues;
        private double[] xCoords;
        private double[] yCoords;
        private Vector3[][] surfacePoints;
        private int interpolationXSamples;
        private int interpolationYSamples;
        private bool isSmooth;
        private int surfaceMajorXGridColor;
        private int surfaceMajorYGridColor;
        private int contourColor;
        private int surfaceMinorXGridColor;
        private int surfaceMinorYGridColor;
        private int minorContourColor;
        private int surfaceDataXGridColor;
        private int surfaceDataYGridColor;
        private int dynamicColorId;

        /// <summary>
        /// Creates a SurfaceChart object
        /// </summary>
        /// <param name="width">The width of the surface chart in pixels.</param>
        /// <param name="height">The height of the surface chart in pixels.</param>
        /// <param name="bgColor">The background color.</param>
        /// <param name="edgeColor">The border color.</param>
        /// <param name="raisedEffect">The 3D wall raised effect (negative for sunken effect).</param>
        public SurfaceChart(int width, int height, int bgColor, int edgeColor, int raisedEffect)
            : base(width, height, bgColor, edgeColor, raisedEffect)
        {
            // Default lighting intensity
            ambientIntensity = 0.5;
            diffuseIntensity = 0.5;
            specularIntensity = 1;
            shininess = 8;

            // Default shading mode is smooth
            shadingMode = 0;
            wireWidth = 1;

            // The back side uses half the brightness of the front side by default
            backSideBrightness = 0.5;
            // NoValue selects brightness multiplier mode for the back side.
            backSideColor = NoValue;
            backSideSpecular = 0;
            backSideShininess = 8;

            // No data set yet.
            xValues = null;
            yValues = null;
            zValues = null;
            xCoords = null;
            yCoords = null;
            surfacePoints = null;

            // No interpolation initially. Data set should be on uniform grid.
            interpolationXSamples = 0;
            interpolationYSamples = 0;
            isSmooth = true;

            dynamicColorId = 0;

            // Grid lines and contours on the surface are transparent by default
            surfaceMajorXGridColor = TransparentColor;
            surfaceMinorXGridColor = TransparentColor;
            surfaceMajorYGridColor = TransparentColor;
            surfaceMinorYGridColor = TransparentColor;
            contourColor = TransparentColor;
            minorContourColor = TransparentColor;
            surfaceDataXGridColor = TransparentColor;
            surfaceDataYGridColor = TransparentColor;
        }

        /// <summary>
        /// Creates a SurfaceChart object
        /// </summary>
        /// <param name="width">The width of the surface chart in pixels.</param>
        /// <param name="height">The height of the surface chart in pixels.</param>
        /// <param name="bgColor">The background color.</param>
        /// <param name="edgeColor">The border color.</param>
        public SurfaceChart(int width, int height, int bgColor, int edgeColor) :
            this(width, height, bgColor, edgeColor, 0)
        {
        }

        /// <summary>
        /// Creates a SurfaceChart object
        /// </summary>
        /// <param name="width">The width of the surface chart in pixels.</param>
        /// <param name="height">The height of the surface chart in pixels.</param>
        /// <param name="bgColor">The background color.</param>
        public SurfaceChart(int width, int height, int bgColor) :
            this(width, height, bgColor, unchecked((int)0xff000000), 0)
        {
        }

        /// <summary>
        /// Creates a SurfaceChart object
        /// </summary>
        /// <param name="width">The width of the surface chart in pixels.</param>
        /// <param name="height">The height of the surface chart in pixels.</param>
        public SurfaceChart(int width, int height) :
            this(width, height, unchecked((int)0xffff0000), unchecked((int)0xff000000), 0)
        {
        }

        /// <summary>
        /// Sets the lighting parameters for the reflection model of the surface.
        /// </summary>
        /// <param name="ambientIntensity">The intensity of the ambient light. Can be between 
        /// 0 and 1, or -1 for don't change. The larger the value,
        /// the brighter the image.</param>
        /// <param name="diffuseIntensity">The intensity of the diffuse light. Can be between 
        /// 0 and 1, or -1 for don't change. The larger the value,
        /// the more distinct are the visual cues on the 3D shape.</param>
        /// <param name="specularIntensity">The intensity of the specular light. Can be between 
        /// 0 and 1, or -1 for don't change. The larger the value,
        /// the more bright spots will appear as specular highlights on the surface.</param>
        /// <param name="shininess">The intensity of the specular light. Can be between 
        /// 1 and 8, or -1 for don't change.</param>
        public virtual void setLighting(double ambientIntensity, double diffuseIntensity,
            double specularIntensity, double shininess)
        {
            // Any negative value leaves the setting unchanged, not only -1.
            if (ambientIntensity >= 0)
            {
                this.ambientIntensity = ambientIntensity;
            }

            if (diffuseIntensity >= 0)
            {
                this.diffuseIntensity = diffuseIntensity;
            }

            if (specularIntensity >= 0)
            {
                this.specularIntensity = specularIntensity;
            }

            if (shininess >= 0)
            {
                this.shininess = shininess;
            }
        }

        /// <summary>
        /// Sets the shading mode and wire-frame width for the surface.
        /// </summary>
        /// <param name="shadingMode">0 = smooth shading. 1 = simple flat shading. 2 = 
        /// bi-directional flat shading. 3 = wire-frame with smooth shading. 4 = 
        /// wire-frame with flat shading. (Default = 0)</param>
        /// <param name="wireWidth">The width of wires for wire-frame surface (Default = 1).</param>
        public virtual void setShadingMode(int shadingMode, int wireWidth)
        {
            this.shadingMode = shadingMode;
            this.wireWidth = wireWidth;
        }

        /// <summary>
        /// Sets the shading mode for the surface. (Legacy method, please use the version of
        /// setShadingMode with additional "wireWidth" parameter.)
        /// </summary>
        /// <param name="shadingMode">0 = smooth shading. 1 = simple flat shading. 2 = 
        /// bi-directional flat shading. 3 = wire-frame with smooth shading. 4 = 
        /// wire-frame with flat shading. (Default = 0)</param>
        public virtual void setShadingMode(int shadingMode)
        {
            setShadingMode(shadingMode, 1);
        }

        /// <summary>
        /// Sets the axis and grid colors on the surface sides.
        /// </summary>
        /// <param name="majorXGridColor">The color of the major X grid lines on the side
        /// walls of the surface chart.</param>
        /// <param name="majorYGridColor">The color of the major Y grid lines on the side
        /// walls of the surface chart.</param>
        /// <param name="minorXGridColor">The color of the minor X grid lines on the side
        /// walls of the surface chart.</param>
        /// <param name="minorYGridColor">The color of the minor Y grid lines on the side
        /// walls of the surface chart.</param>			
        public virtual void setSurfaceAxisGrid(int majorXGridColor, int majorYGridColor, int minorXGridColor, int minorYGridColor)
        {
            // -1 means the value is not given. Major Y falls back to major X, minor X to major X,
            // and minor Y to the possibly defaulted major Y. With (c, -1, -1, -1) all four become
            // c. Because -1 is the marker, the color value -1 cannot be set through this method.
            if (majorYGridColor == -1) majorYGridColor = majorXGridColor;
            if (minorXGridColor == -1) minorXGridColor = majorXGridColor;
            if (minorYGridColor == -1) minorYGridColor = majorYGridColor;

            if (majorXGridColor != -1) surfaceMajorXGridColor = majorXGridColor;
            if (majorYGridColor != -1) surfaceMajorYGridColor = majorYGridColor;
            if (minorXGridColor != -1) surfaceMinorXGridColor = minorXGridColor;
            if (minorYGridColor != -1) surfaceMinorYGridColor = minorYGridColor;
        }

        /// <summary>
        /// Sets the axis and grid colors on the surface sides. (Legacy method, please use the
        /// version of setSurfaceAxisGrid that allows specifying the minor grid colors.)
        /// </summary>
        /// <param name="majorXGridColor">The color of the major X grid lines on the side
        /// walls of the surface chart.</param>
        /// <param name="majorYGridColor">The color of the major Y grid lines on the side
        /// walls of the surface chart.</param>
        /// <param name="minorXGridColor">The color of the minor grid lines on the side
        /// walls of the surface chart.</param>			
        public virtual void setSurfaceAxisGrid(int majorXGridColor, int majorYGridColor, int minorXGridColor)
        {
            setSurfaceAxisGrid(majorXGridColor, majorYGridColor, minorXGridColor, -1);
        }

        /// <summary>
        /// Sets the axis and grid colors on the surface sides.
        /// </summary>
        /// <param name="majorXGridColor">The color of the major X grid lines on the side
        /// walls of the surface chart.</param>
        /// <param name="majorYGridColor">The color of the major Y grid lines on the side
        /// walls of the surface chart.</param>
        public virtual void setSurfaceAxisGrid(int majorXGridColor, int majorYGridColor)
        {
            setSurfaceAxisGrid(majorXGridColor, majorYGridColor, -1, -1);
        }

        /// <summary>
        /// Sets the axis and grid colors on the surface sides.
        /// </summary>
        /// <param name="majorXGridColor">The color of the grid lines on the side
        /// walls of the surface chart.</param>
        public virtual void setSurfaceAxisGrid(int majorXGridColor)
        {
            setSurfaceAxisGrid(majorXGridColor, -1, -1, -1);
        }

        /// <summary>
        /// Sets the grid line colors for the surface data grid.
        /// </summary>
        /// <param name="xGridColor">The color of the X one-pixel grid lines on the surface</param>
        /// <param name="yGridColor">The color of the Y one-pixel grid lines on the surface</param>
        public virtual void setSurfaceDataGrid(int xGridColor, int yGridColor)
        {
            // -1 means the value is not given: Y falls back to X, and (c, -1) sets both to c.
            if (yGridColor == -1) yGridColor = xGridColor;
            if (xGridColor != -1) surfaceDataXGridColor = xGridColor;
            if (yGridColor != -1) surfaceDataYGridColor = yGridColor;
        }

        /// <summary>
        /// Sets the grid line colors for the surface data grid.
        /// </summary>
        /// <param name="xGridColor">The color of the one-pixel grid lines on the surface</param>
        public virtual void setSurfaceDataGrid(int xGridColor)
        {
            setSurfaceDataGrid(xGridColor, -1);
        }

        /// <summary>
        /// Sets the colors of the contours shown on the surface.
        /// </summary>
        /// <param name="contourColor">The color of the major contours. Set to
        /// Chart::Transparent to disable major contours.</param>
        /// <param name="minorContourColor">The color of the minor contours. Set to
        /// Chart::Transparent to disable minor contours.</param>
        public virtual void setContourColor(int contourColor, int minorContourColor)
        {
            // -1 means the value is not given: the minor color falls back to the major color.
            if (minorContourColor == -1) minorContourColor = contourColor;
            if (contourColor != -1) this.contourColor = contourColor;
            if (minorContourColor != -1) this.minorContourColor = minorContourColor;
        }

        /// <summary>
        /// Sets the colors of the contours shown on the surface.
        /// </summary>
        /// <param name="contourColor">The color of the contours. Set to
        /// Chart::Transparent to disable contours.</param>
        public virtual void setContourColor(int contourColor)
        {
            setContourColor(contourColor, -1);
        }

        /// <summary>
        /// Sets how to draw the back side of the surface - as a constant brightness multiplier
        /// applied to the front side.
        /// </summary>
        /// <param name="brightness">The brightness of the back side relative to the front side.
        /// If it is 0.5, it means if the brightness of a pixel calculated for the front side is
        /// (r, g, b), then the brightness for the corresponding pixel on the back side should be
        /// (0.5 * r, 0.5 * g, 0.5 * b).</param>
        public virtual void setBackSideBrightness(double brightness)
        {
            backSideBrightness = brightness;
            backSideColor = NoValue;
        }

        /// <summary>
        /// Sets how to draw the back side of the surface - as a solid color.
        /// </summary>
        /// <param name="color">The color to draw the back side as.</param>
        public virtual void setBackSideColor(int color)
        {
            backSideBrightness = NoValue;
            // Masking keeps the color unsigned: 0xff000000, a negative int, is stored as
            // 4278190080.0 rather than -16777216. Readers mask it back.
            backSideColor = color & 0xffffffffL;
        }

        /// <summary>
        /// Sets the lighting parameters for the reflection model of the back side of the surface.
        /// </summary>
        /// <param name="ambientLight">The brightness of the ambient light on the back side (between 0 and 1,
        /// or -1 for don't change. The larger the value, the brighter the image.</param>
        /// <param name="diffuseLight">The brightness of the diffuse light (between 0 and 1, or
        /// -1 for don't change. The larger the value, the more distinct are the visual
        /// cues on the 3D shape.</param>		
        /// <param name="specularLight">The brightness of the specular light (between 0 and 1, or
        /// -1 for don't change. The larger the value, the more bright spots will appear as specular
        /// highlights on the side walls.</param>
        /// <param name="shininess">The intensity of the specular light. Can be between
        /// 1 and 8, or -1 for don't change.</param>
        public virtual void setBackSideLighting(double ambientLight, double diffuseLight, double specularLight, double shininess)
        {
            if (ambientLight >= 0)
                backSideBrightness = ambientLight;

            // The back-side diffuse intensity is stored in backSideColor, and GetShade and
            // GetBackSideColor read it that way whenever it is not NoValue.
            if (diffuseLight >= 0)
                backSideColor = diffuseLight;

            if (specularLight >= 0)
                backSideSpecular = specularLight;

            if (shininess >= 0)
                backSideShininess = shininess;
        }

        /// <summary>
        /// Sets the surface data.
        /// </summary>
        /// <param name="xData">An array of numbers representing the X coordinates of
        /// the data points.</param>
        /// <param name="yData">An array of numbers representing the Y coordinates of
        /// the data points.</param>
        /// <param name="zData">An array of numbers representing the Z coordinates of
        /// the data points.</param>
        public void setData(double[] xData, double[] yData, double[] zData)
        {
            // The arrays are cloned so later changes by the caller do not affect the chart, and
            // invalid entries become NoValue. Null arrays stay null and count as empty in
            // LayoutAxes.
            xValues = (null == xData) ? null : MathUtil.ReplaceInvalid((double[])xData.Clone(), NoValue);
            yValues = (null == yData) ? null : MathUtil.ReplaceInvalid((double[])yData.Clone(), NoValue);
            zValues = (null == zData) ? null : MathUtil.ReplaceInvalid((double[])zData.Clone(), NoValue);

            //
            // Handle uniformly spaced X values and Y values properly
            //
            CurveSmoother.NormalizeGridSamples(ref xValues, ref yValues, ref zValues);
        }

        /// <summary>
        /// Specifies that the surface data is on regular grid, and if interpolation is required. If
        /// interpolation is enabled, this method will re-sample the data for the surface to improve
        /// its quality. Typically, a surface plot is generated from a uniformly spaced data grid. If
        /// the data is very sparse initially, the quality of the chart can be improved by interpolating
        /// the data into a finer grid. If the data is already dense, this step is not really necessary.
        /// (Though interpolation can make the gradient continuous, it also means that the density of
        /// data is higher in places with larger changes in gradient. Whether this improves the chart
        /// or not depends on what you wish to show. If your objective is to show how a value changes
        /// over distance, some applications may want to keep the data grid uniformly spaced.)
        /// </summary>
        /// <param name="xSamples">The number of samples in the original data in the horizontal
        /// direction. Set to 0 to indicate the data is not on uniformly spaced grid. If
        /// interpolation is not required, the original data is treated as already being uniformly
        /// spaced in both X and Y directions, or on a strictly monotonic grid that can be mapped
        /// to a uniformly spaced grid.</param>
        /// <param name="ySamples">The number of samples in the original data in the vertical
        /// direction. Set to 0 to indicate the data is not on uniformly spaced grid. If 
        /// interpolation is not required, the original data is treated as already being uniformly
        /// spaced in both X and Y directions, or on a strictly monotonic grid that can be mapped
        /// to a uniformly spaced grid.</param>
        /// <param name="isSmooth">True to use smooth interpolation. False to use linear
        /// interpolation.</param>
        public virtual void setInterpolation(int xSamples, int ySamples, bool isSmooth)
        {
            // A Y count of 1 or less takes the X count. LayoutAxes forces resampling only when
            // both counts exceed 1.
            if (ySamples <= 1)
                ySamples = xSamples;

            interpolationXSamples = xSamples;
            interpolationYSamples = ((ySamples > 1) ? ySamples : xSamples);
            this.isSmooth = isSmooth;
        }

        /// <summary>
        /// Specifies that the surface data is on regular grid, and if interpolation is required. If
        /// interpolation is enabled, this method will re-sample the data for the surface to improve
        /// its quality. Typically, a surface plot is generated from a uniformly spaced data grid. If
        /// the data is very sparse initially, the quality of the chart can be improved by interpolating
        /// the data into a finer grid. If the data is already dense, this step is not really necessary.
        /// (Though interpolation can make the gradient continuous, it also means that the density of
        /// data is higher in places with larger changes in gradient. Whether this improves the chart
        /// or not depends on what you wish to show. If your objective is to show how a value changes
        /// over distance, some applications may want to keep the data grid uniformly spaced.)
        /// </summary>
        /// <param name="xSamples">The number of samples in the original data in the horizontal
        /// direction. Set to 0 to indicate the data is not on uniformly spaced grid. If
        /// interpolation is not required, the original data is treated as already being uniformly
        /// spaced in both X and Y directions, or on a strictly monotonic grid that can be mapped
        /// to a uniformly spaced grid.</param>
        /// <param name="ySamples">The number of samples in the original data in the vertical
        /// direction. Set to 0 to indicate the data is not on uniformly spaced grid. If 
        /// interpolation is not required, the original data is treated as already being uniformly
        /// spaced in both X and Y directions, or on a strictly monotonic grid that can be mapped
        /// to a uniformly spaced grid.</param>
        /// <remarks>
        /// <para>
        /// This method also implicitly enables the smooth interpolation method (if the data needs
        /// to be interpolated).
        /// </para>
        /// </remarks>
        public virtual void setInterpolation(int xSamples, int ySamples)
        {
            setInterpolation(xSamples, ySamples, true);
        }

        /// <summary>
        /// Specifies that the surface data is on regular grid, and if interpolation is required. If
        /// interpolation is enabled, this method will re-sample the data for the surface to improve
        /// its quality. Typically, a surface plot is generated from a uniformly spaced data grid. If
        /// the data is very sparse initially, the quality of the chart can be improved by interpolating
        /// the data into a finer grid. If the data is already dense, this step is not really necessary.
        /// (Though interpolation can make the gradient continuous, it also means that the density of
        /// data is higher in places with larger changes in gradient. Whether this improves the chart
        /// or not depends on what you wish to show. If your objective is to show how a value changes
        /// over distance, some applications may want to keep the data grid uniformly spaced.)
        /// </summary>
        /// <param name="xSamples">The number of samples in the original data in the horizontal
        /// direction. Set to 0 to indicate the data is not on uniformly spaced grid. If
        /// interpolation is not required, the original data is treated as already being uniformly
        /// spaced in both X and Y directions, or on a strictly monotonic grid that can be mapped
        /// to a uniformly spaced grid.</param>
        /// <remarks>
        /// <para>
        /// This method also implicitly enables the smooth interpolation method (if the data needs
        /// to be interpolated).
        /// </para>
        /// </remarks>
        public virtual void setInterpolation(int xSamples)
        {
            setInterpolation(xSamples, -1, true);
        }

        //
        // Prepare the chart - set up the axis scales, interpolate the data points (if needed) and
        // compute the 3D position of each grid point.
        //
        internal override void LayoutAxes()
        {
            // Cleared first so that every early return leaves no surface, and DrawWallsFrom then
            // draws nothing.
            surfacePoints = null;

            int yLength = MathUtil.Size(yValues);
            int zLength = MathUtil.Size(zValues);
            int xLength = MathUtil.Size(xValues);

            // At least one axis needs two coordinates, and at least three Z values are required.
            if ((yLength < 2 && xLength < 2) || zLength < 3)
                return;

            //
            // Handle empty xValues[] or yValues[] by using the index as the coordinate.
            //
            if (0 == xLength)
            {
                // yLength is at least 2 here, because the check above returned otherwise, so the
                // division is safe. For example, 12 Z values and 3 Y values give 4 X columns at
                // indexes 0 to 3.
                xLength = zLength / yLength;
                if (xLength < 2)
                    return;

                xValues = new double[xLength];
                for (int i = 0; i < xLength; ++i)
                    xValues[i] = i;
            }

            if (0 == yLength)
            {
                // xLength is at least 2 here, either given or derived just above.
                yLength = zLength / xLength;
                if (yLength < 2)
                    return;

                yValues = new double[yLength];
                for (int i = 0; i < yLength; ++i)
                    yValues[i] = i;
            }

            double xMin = ArrayMath.MinOfArray(xValues);
            double xMax = ArrayMath.MaxOfArray(xValues);
            double yMin = ArrayMath.MinOfArray(yValues);
            double yMax = ArrayMath.MaxOfArray(yValues);
            xAxis().LayoutAxis(xMin, xMax);
            yAxis().LayoutAxis(yMin, yMax);
            double xAxisMin = xAxis().getMinValue();
            double xAxisMax = xAxis().getMaxValue();
            double yAxisMin = yAxis().getMinValue();
            double yAxisMax = yAxis().getMaxValue();

            // Points outside the axis ranges are treated as missing
            if (!MathUtil.IsWithin(xAxisMin, xMin, xAxisMax, 0.0001) || !MathUtil.IsWithin(xAxisMin, xMax, xAxisMax, 0.0001))
            {
                for (int i = 0; i < xValues.Length; i++)
                {
                    if (xValues[i] != NoValue && !MathUtil.IsWithin(xAxisMin, xValues[i], xAxisMax, 0.0001))
                        xValues[i] = NoValue;
                }
            }

            if (!MathUtil.IsWithin(yAxisMin, yMin, yAxisMax, 0.0001) || !MathUtil.IsWithin(yAxisMin, yMax, yAxisMax, 0.0001))
            {
                for (int i = 0; i < yValues.Length; i++)
                {
                    if (yValues[i] != NoValue && !MathUtil.IsWithin(yAxisMin, yValues[i], yAxisMax, 0.0001))
                        yValues[i] = NoValue;
                }
            }

            // If there are fewer Z values than grid points, the data points are scattered
            bool isScattered = (long)xLength * (long)yLength > zLength;
            // For example, 10 X, 10 Y and 10 Z values describe 10 scattered points, since a full
            // grid would need 100 Z values. The long casts keep the product from overflowing.
            bool needsResampling = isScattered;
            if (!needsResampling)
            {
                // For grid data, coordinates outside the axis range become missing even when the
                // min/max check above found nothing. RemoveInvalidRowsAndColumns then drops those
                // rows and columns.
                for (int i = 0; i < xValues.Length; i++)
                {
                    if (!MathUtil.IsWithin(xAxisMin, xValues[i], xAxisMax, 0.0001))
                        xValues[i] = NoValue;
                }
                for (int i = 0; i < yValues.Length; i++)
                {
                    if (!MathUtil.IsWithin(yAxisMin, yValues[i], yAxisMax, 0.0001))
                        yValues[i] = NoValue;
                }

                RemoveInvalidRowsAndColumns();

                yLength = MathUtil.Size(yValues);
                zLength = MathUtil.Size(zValues);
                xLength = MathUtil.Size(xValues);
                if (xLength < 2 || yLength < 2 || zLength < 3)
                    return;

                // Missing Z values left inside a grid are filled by resampling.
                needsResampling = Array.IndexOf(zValues, NoValue) != -1;
            }

            // Scattered data without explicit counts gets one sample per 8 pixels on each axis,
            // limited to 2 to 100: a 400 pixel wide plot gives 50. Grid data with gaps keeps its
            // own size unless counts are given.
            if ((interpolationXSamples > 1 && interpolationYSamples > 1) || needsResampling)
            {
                //
                // Resample the data onto a uniform grid
                //
                if (interpolationXSamples > 1)
                    xLength = interpolationXSamples;
                else if (isScattered)
                    xLength = MathUtil.Clamp(2, base.plotWidth / 8, AutoSampleLimit);

                if (interpolationYSamples > 1)
                    yLength = interpolationYSamples;
                else if (isScattered)
                    yLength = MathUtil.Clamp(2, base.plotDepth / 8, AutoSampleLimit);

                double[] grid = new double[xLength * yLength];
                // The resampler works on an integer grid of 256 units per sample step.
                // ResampleGrid also fills xCoords and yCoords.
                ResampleGrid(grid, xLength, 256);
                zValues = grid;
            }
            else
            {
                // The grid coordinates are just the pixel positions of the data on the axes
                xCoords = new double[xLength];
                yCoords = new double[yLength];
                for (int xIndex = 0; xIndex < xLength; ++xIndex)
                    xCoords[xIndex] = xAxis().ToPixelValue(xValues[xIndex]);
                for (int yIndex = 0; yIndex < yLength; ++yIndex)
                    yCoords[yIndex] = yAxis().ToPixelValue(yValues[yIndex]);
            }

            // Entries stay null where Z is missing, and every cell touching a null point is
            // skipped when drawing.
            surfacePoints = new Vector3[xLength][];
            for (int xIndex = 0; xIndex < surfacePoints.Length; ++xIndex)
                surfacePoints[xIndex] = new Vector3[yLength];

            // The z and color axes are laid out from the final Z values, including resampled ones.
            double zMin = ArrayMath.MinOfArray(zValues);
            double zMax = ArrayMath.MaxOfArray(zValues);
            zAxis().LayoutAxis(zMin, zMax);
            colorAxis().LayoutAxis(zMin, zMax);
            // Ticks are synchronised only after all three axes are laid out.
            xAxis().SyncTicks();
            yAxis().SyncTicks();
            zAxis().SyncTicks();

            double zAxisMin = zAxis().getMinValue();
            double zAxisMax = zAxis().getMaxValue();
            // Values outside the axis are clamped rather than dropped. Missing values keep
            // NoValue.
            if (!MathUtil.IsWithin(zAxisMin, zMin, zAxisMax, 0.0001) || !MathUtil.IsWithin(zAxisMin, zMax, zAxisMax, 0.0001))
            {
                // Ensure the Z values are within the z-axis range
                for (int i = 0; i < zValues.Length; ++i)
                {
                    double zValue = zValues[i];
                    if (zValue != NoValue)
                        zValues[i] = MathUtil.Clamp(zAxisMin, zValue, zAxisMax);
                }
            }

            // Flip the Y coordinates
            for (int yIndex = 0; yIndex < yLength; ++yIndex)
                yCoords[yIndex] = base.plotDepth - yCoords[yIndex];

            //
            // If exactly one of the axes is reversed, reverse the Y coordinates and data points.
            //
            if ((yCoords[0] > yCoords[yLength - 1]) ^ (xCoords[0] > xCoords[xLength - 1]))
            {
                Array.Reverse(yCoords);
                Array.Reverse(yValues);

                // Row j is swapped with row yLength - 1 - j, so Z stays aligned with the reversed
                // yCoords. With 5 rows, 0↔4 and 1↔3 are swapped and row 2 stays in place.
                for (int j = 0; j < yLength / 2; ++j)
                {
                    int base1 = j * xLength;
                    int base2 = (yLength - j - 1) * xLength;
                    for (int i = 0; i < xLength; ++i)
                        MathUtil.Swap(ref zValues[base1 + i], ref zValues[base2 + i]);
                }
            }

            // Compute the 3D position of each grid point
            for (int y = 0; y < yLength; ++y)
            {
                int rowStart = y * xLength;
                for (int x = 0; x < xLength; ++x)
                {
                    double z = zValues[rowStart + x];
                    if (z != NoValue)
                        surfacePoints[x][y] = base.projection.CreatePoint(xCoords[x], zAxis().ToPixelValue(z), yCoords[y]);
                }
            }
        }

        //
        // Draw the surface, its grid lines, contours and marks.
        //
        internal override void DrawWallsFrom(int wall)
        {
            if (surfacePoints == null)
                return;

            // surfacePoints is indexed [x][y]. A grid of n points along an axis has n - 1 cells.
            int xCells = surfacePoints.Length - 1;
            int yCells = surfacePoints[0].Length - 1;

            //
            // Determine the eye position relative to the plot area
            //
            Matrix3 rotation = base.projection.GetRotation();
            Vector3 viewDir = rotation.Transform(new Vector3(0d, 1d, 0d));
            double distance = base.projection.GetViewDistance();
            // A view distance of 0 is replaced by a fixed far distance of plotDepth × 100.
            if (0d == distance)
                distance = base.plotDepth * AutoSampleLimit;
            double offset = distance * viewDir.Z;
            Vector3 eye = new Vector3(-offset * viewDir.X, -offset * viewDir.Y, distance - offset * viewDir.Z);
            // eyeX and eyeY are in plot coordinates. nearX and nearY clamp them into the plot
            // rectangle and are used only for the cell order. The unclamped values choose the
            // triangle order within a cell.
            double eyeX = eye.X + base.plotWidth / 2d;
            double eyeY = eye.Z + base.plotDepth / 2d;
            double nearX = MathUtil.Clamp(0d, eyeX, (double)base.plotWidth);
            double nearY = MathUtil.Clamp(0d, eyeY, (double)base.plotDepth);
            int xShift = GetNearSideShift(xCoords, nearX);
            int yShift = GetNearSideShift(yCoords, nearY);

            //
            // Sort the cells so that the cells furthest from the eye are drawn first
            //
            long[] drawOrder = new long[xCells * yCells];
            for (int x = 0; x < xCells; x++)
            {
                for (int y = 0; y < yCells; y++)
                {
                    Vector3 c00 = surfacePoints[x][y];
                    Vector3 c01 = surfacePoints[x][y + 1];
                    Vector3 c10 = surfacePoints[x + 1][y];
                    Vector3 c11 = surfacePoints[x + 1][y + 1];
                    if (c00 != null && c01 != null && c10 != null && c11 != null)
                    {
                        double dx = nearX - xCoords[x + xShift];
                        double dy = nearY - yCoords[y + yShift];
                        long distSquared = (long)Math.Round(dx * dx + dy * dy);
                        // Sort key: the squared distance sits in the upper 32 bits, x in bits 16
                        // to 31 and y in bits 0 to 15, so sorting orders cells by distance, then
                        // by x, then by y. For example, distance 25 with x = 3 and y = 4 gives 25
                        // << 32 | 0x30004. x and y must stay below 65536, and the distance must
                        // fit in 31 bits. Clamping the eye into the plot area keeps the distance
                        // near plotWidth² + plotDepth² at most.
                        drawOrder[y * xCells + x] = distSquared << 32 | (uint)(x << 16) | (uint)y;
                    }
                    else
                    {
                        // EmptyCell is long.MinValue + 1, which is below every real key because
                        // real keys are never negative. After the sort and the reversal these
                        // entries end up last, and the draw loop skips them.
                        drawOrder[y * xCells + x] = EmptyCell;
                    }
                }
            }
            // An ascending sort followed by a reversal puts the largest distance first, so nearer
            // cells are painted over farther ones. The reversal also makes ties fall in descending
            // x and y order.
            Array.Sort(drawOrder);
            Array.Reverse(drawOrder);

            int canvasWidth = base.Canvas.getWidth();
            int canvasHeight = base.Canvas.getHeight();

            //
            // Lines drawn on the surface need to know which triangle is visible at each pixel
            //
            int[] backFaceIds = null;
            int[] frontFaceIds = null;
            int[] triangleIds = null;
            // The id buffers cost two ints per canvas pixel, so they are allocated only when some
            // line is drawn over the surface. An 800 × 600 canvas needs 480,000 ints for each
            // buffer.
            bool useZBuffer = IsDrawn(surfaceMajorXGridColor, 1) || IsDrawn(surfaceMinorXGridColor, 1) ||
                IsDrawn(surfaceMajorYGridColor, 1) || IsDrawn(surfaceMinorYGridColor, 1) ||
                IsDrawn(contourColor, 1) || IsDrawn(minorContourColor, 1) ||
                HasOnTopMark(xAxis()) || HasOnTopMark(yAxis()) || HasOnTopMark(zAxis());
            if (useZBuffer)
            {
                backFaceIds = new int[canvasWidth * canvasHeight];
                frontFaceIds = new int[canvasWidth * canvasHeight];
                triangleIds = new int[xCells * yCells];
                // -1 marks cells that were never shaded because a corner is missing.
                MathUtil.Fill(triangleIds, -1);
            }

            int xGridColor = base.Canvas.getARGBColor(surfaceDataXGridColor);
            int yGridColor = base.Canvas.getARGBColor(surfaceDataYGridColor);

            //
            // An edge is drawn when it is reached the second time, so it is drawn after both cells
            // sharing it. Edges on the outline are marked in advance so they are drawn when first reached.
            //
            bool[] yEdgeFlags = null;
            if (yGridColor != TransparentColor)
            {
                // yEdgeFlags holds one flag per edge between columns x and x + 1 at row y, indexed
                // x + y * xCells with y from 0 to yCells. In each column only the first and the
                // last valid edge are pre-marked.
                yEdgeFlags = new bool[xCells * (yCells + 1)];
                for (int x = 0; x < xCells; x++)
                {
                    int y = 0;
                    for (; y < yCells; y++)
                    {
                        if (surfacePoints[x][y] != null && surfacePoints[x + 1][y] != null)
                        {
                            yEdgeFlags[x + y * xCells] = true;
                            break;
                        }
                    }
                    // When the column has no valid edge, the search from the top is skipped.
                    if (y != yCells)
                    {
                        for (y = yCells; y > 0; y--)
                        {
                            if (surfacePoints[x][y] != null && surfacePoints[x + 1][y] != null)
                            {
                                yEdgeFlags[x + y * xCells] = true;
                                break;
                            }
                        }
                    }
                }
            }

            bool[] xEdgeFlags = null;
            if (xGridColor != TransparentColor)
            {
                // xEdgeFlags holds one flag per edge between rows y and y + 1 at column x, indexed
                // x + y * (xCells + 1).
                xEdgeFlags = new bool[(xCells + 1) * yCells];
                for (int y = 0; y < yCells; y++)
                {
                    int x = 0;
                    for (; x < xCells; x++)
                    {
                        if (surfacePoints[x][y] != null && surfacePoints[x][y + 1] != null)
                        {
                            xEdgeFlags[x + y * (xCells + 1)] = true;
                            break;
                        }
                    }
                    if (x != xCells)
                    {
                        for (x = xCells; x > 0; x--)
                        {
                            if (surfacePoints[x][y] != null && surfacePoints[x][y + 1] != null)
                            {
                                xEdgeFlags[x + y * (xCells + 1)] = true;
                                break;
                            }
                        }
                    }
                }
            }

            //
            // Draw the cells
            //
            for (int k = 0; k < drawOrder.Length; k++)
            {
                long key = drawOrder[k];
                if (key == EmptyCell)
                    continue;

                // This reverses the key packing above. The distance bits are ignored.
                int xi = (int)(key >> 16 & 65535L);
                int yi = (int)(key & 65535L);
                Vector3 p00 = surfacePoints[xi][yi];
                Vector3 p01 = surfacePoints[xi][yi + 1];
                Vector3 p10 = surfacePoints[xi + 1][yi];
                Vector3 p11 = surfacePoints[xi + 1][yi + 1];

                double sx00 = base.projection.ToScreenX(p00.X);
                double sy00 = base.projection.ToScreenY(p00.Y);
                double sx01 = base.projection.ToScreenX(p01.X);
                double sy01 = base.projection.ToScreenY(p01.Y);
                double sx10 = base.projection.ToScreenX(p10.X);
                double sy10 = base.projection.ToScreenY(p10.Y);
                double sx11 = base.projection.ToScreenX(p11.X);
                double sy11 = base.projection.ToScreenY(p11.Y);

                // zValues is row-major with xCells + 1 values per row, while surfacePoints is
                // indexed [x][y].
                double z00 = zValues[yi * (xCells + 1) + xi];
                double z10 = zValues[yi * (xCells + 1) + xi + 1];
                double z01 = zValues[(yi + 1) * (xCells + 1) + xi];
                double z11 = zValues[(yi + 1) * (xCells + 1) + xi + 1];

                // Each cell draws its own left and bottom edges. Top and right edges are drawn
                // only at the grid border or next to a missing point, so every shared edge is
                // drawn once.
                if ((shadingMode == 3) || (shadingMode == 4))
                {
                    // Wire-frame mode - draw the left and bottom borders
                    double shade = GetShade(shadingMode == 3 ? GetTriangleNormal(p00, p01, p11) :
                        GetQuadNormal(p00, p01, p11, p10), false);
                    DrawWire(sx00, sy00, z00, sx01, sy01, z01, shade, wireWidth);

                    if (shadingMode == 3)
                    {
                        // In smooth wire-frame mode, also draw the diagonal, and use the normal vector of the
                        // other triangle for the bottom border
                        DrawWire(sx00, sy00, z00, sx11, sy11, z11, shade, wireWidth);
                        shade = GetShade(GetTriangleNormal(p00, p11, p10), false);
                    }

                    DrawWire(sx00, sy00, z00, sx10, sy10, z10, shade, wireWidth);

                    // At top border, draw the top border
                    if ((yi == surfacePoints[xi].Length - 2) || ((yi < surfacePoints[xi].Length - 2) &&
                        ((surfacePoints[xi][yi + 2] == null) || (surfacePoints[xi + 1][yi + 2] == null))))
                        DrawWire(sx01, sy01, z01, sx11, sy11, z11, shade, wireWidth);

                    // At right border, draw the right border
                    if ((xi == surfacePoints.Length - 2) || ((xi < surfacePoints.Length - 2) &&
                        ((surfacePoints[xi + 2][yi] == null) || (surfacePoints[xi + 2][yi + 1] == null))))
                        DrawWire(sx10, sy10, z10, sx11, sy11, z11, shade, wireWidth);
                }
                else
                {
                    Vector3 normal1 = GetTriangleNormal(p00, p01, p11);
                    Vector3 normal2 = GetTriangleNormal(p00, p11, p10);
                    // A negative Z component of the normal marks the back side. The two triangles
                    // of one cell can differ where the surface folds relative to the view.
                    bool isBackSide1 = normal1.Z < 0;
                    bool isBackSide2 = normal2.Z < 0;

                    double shadeA00, shadeA01, shadeA11, shadeB00, shadeB11, shadeB10;
                    // Mode 2 falls back to flat shading per triangle when the two triangles face
                    // opposite sides, since one shade cannot serve both lightings.
                    if ((shadingMode == 1) || ((shadingMode == 2) && (isBackSide1 != isBackSide2)))
                    {
                        // Flat shading for each triangle
                        double c1 = GetShade(normal1, isBackSide1);
                        shadeA11 = c1;
                        shadeA01 = c1;
                        shadeA00 = c1;
                        double c2 = GetShade(normal2, isBackSide2);
                        shadeB11 = c2;
                        shadeB10 = c2;
                        shadeB00 = c2;
                    }
                    else if (shadingMode == 2)
                    {
                        // Both triangles on the same side - flat shading for the whole cell
                        double c = GetShade(GetQuadNormal(p00, p01, p11, p10), isBackSide1);
                        shadeB11 = c;
                        shadeA11 = c;
                        shadeB10 = c;
                        shadeA01 = c;
                        shadeB00 = c;
                        shadeA00 = c;
                    }
                    else
                    {
                        // Smooth shading using the normal vectors at the vertices
                        Vector3 n00 = GetVertexNormal(xi, yi);
                        Vector3 n11 = GetVertexNormal(xi + 1, yi + 1);
                        shadeA00 = GetShade(n00, isBackSide1);
                        shadeA11 = GetShade(n11, isBackSide1);
                        shadeA01 = GetShade(GetVertexNormal(xi, yi + 1), isBackSide1);
                        // Vertex shades are reused when both triangles lie on the same side.
                        // Otherwise they are recomputed with the other side's lighting.
                        shadeB00 = isBackSide2 == isBackSide1 ? shadeA00 : GetShade(n00, isBackSide2);
                        shadeB11 = isBackSide2 == isBackSide1 ? shadeA11 : GetShade(n11, isBackSide2);
                        shadeB10 = GetShade(GetVertexNormal(xi + 1, yi), isBackSide2);
                    }

                    int cell = xi + yi * xCells;
                    // p01 and p10 are the corners that are not on the shared diagonal. The
                    // triangle whose free corner is farther from the eye is shaded first, so the
                    // nearer triangle of the cell covers it and also gets the larger id.
                    if (SquaredLength(eyeX - xCoords[xi], eyeY - yCoords[yi + 1]) >=
                        SquaredLength(eyeX - xCoords[xi + 1], eyeY - yCoords[yi]))
                    {
                        ShadeTriangle(sx00, sy00, z00, shadeA00, sx01, sy01, z01, shadeA01, sx11, sy11, z11, shadeA11);
                        if (xEdgeFlags != null)
                            DrawGridEdge(xEdgeFlags, xi + yi * (xCells + 1), sx00, sy00, sx01, sy01, xGridColor);
                        if (yEdgeFlags != null)
                            DrawGridEdge(yEdgeFlags, xi + (yi + 1) * xCells, sx01, sy01, sx11, sy11, yGridColor);

                        ShadeTriangle(sx00, sy00, z00, shadeB00, sx11, sy11, z11, shadeB11, sx10, sy10, z10, shadeB10);
                        if (xEdgeFlags != null)
                            DrawGridEdge(xEdgeFlags, xi + 1 + yi * (xCells + 1), sx11, sy11, sx10, sy10, xGridColor);
                        if (yEdgeFlags != null)
                            DrawGridEdge(yEdgeFlags, xi + yi * xCells, sx10, sy10, sx00, sy00, yGridColor);

                        if (useZBuffer)
                        {
                            // Triangle ids are k*2+1 and k*2+2, so ids grow with draw order and 0
                            // in an id buffer means no triangle. In both branches
                            // triangleIds[cell] receives the id of the p00-p01-p11 triangle. Its
                            // partner's id is found by toggling within the odd/even pair: id + 1
                            // if the id is odd, id - 1 if it is even. For example, k = 5 gives ids
                            // 11 and 12.
                            triangleIds[cell] = k * 2 + 1;
                            FillTriangleIds(sx00, sy00, sx01, sy01, sx11, sy11, isBackSide1 ? backFaceIds : frontFaceIds,
                                canvasWidth, k * 2 + 1);
                            FillTriangleIds(sx00, sy00, sx11, sy11, sx10, sy10, isBackSide2 ? backFaceIds : frontFaceIds,
                                canvasWidth, k * 2 + 2);
                        }
                    }
                    else
                    {
                        ShadeTriangle(sx00, sy00, z00, shadeB00, sx11, sy11, z11, shadeB11, sx10, sy10, z10, shadeB10);
                        if (xEdgeFlags != null)
                            DrawGridEdge(xEdgeFlags, xi + 1 + yi * (xCells + 1), sx11, sy11, sx10, sy10, xGridColor);
                        if (yEdgeFlags != null)
                            DrawGridEdge(yEdgeFlags, xi + yi * xCells, sx10, sy10, sx00, sy00, yGridColor);

                        ShadeTriangle(sx00, sy00, z00, shadeA00, sx01, sy01, z01, shadeA01, sx11, sy11, z11, shadeA11);
                        if (xEdgeFlags != null)
                            DrawGridEdge(xEdgeFlags, xi + yi * (xCells + 1), sx00, sy00, sx01, sy01, xGridColor);
                        if (yEdgeFlags != null)
                            DrawGridEdge(yEdgeFlags, xi + (yi + 1) * xCells, sx01, sy01, sx11, sy11, yGridColor);

                        if (useZBuffer)
                        {
                            // In this branch the p00-p11-p10 triangle is painted first and gets
                            // k*2+1, so the p00-p01-p11 triangle stored in triangleIds holds the
                            // even id k*2+2.
                            triangleIds[cell] = k * 2 + 2;
                            FillTriangleIds(sx00, sy00, sx11, sy11, sx10, sy10, isBackSide2 ? backFaceIds : frontFaceIds,
                                canvasWidth, k * 2 + 1);
                            FillTriangleIds(sx00, sy00, sx01, sy01, sx11, sy11, isBackSide1 ? backFaceIds : frontFaceIds,
                                canvasWidth, k * 2 + 2);
                        }
                    }
                }
            }

            // The surface is flushed before contours, marks and grid lines, which are drawn over
            // it.
            base.Canvas.Flush();

            //
            // Draw the contours
            //
            PolygonSet polygons = new PolygonSet();
            if (IsDrawn(contourColor, 1) || IsDrawn(minorContourColor, 1))
            {
                object[] ticks = zAxis().GetTickPixelsAndFlags();
                double[] levels = (double[])ticks[0];
                bool[] isMinor = (bool[])ticks[1];
                int contourBackColor = GetBackSideColor(contourColor);
                int minorContourBackColor = GetBackSideColor(minorContourColor);
                // Ticks may run in either direction, so the largest level is the greater of the
                // two ends.
                double maxLevel = Math.Max(levels[0], levels[levels.Length - 1]);
                for (int i = 0; i < levels.Length; i++)
                {
                    double level = levels[i];
                    CollectContour(polygons, level, maxLevel, xCoords, yCoords, triangleIds, backFaceIds, frontFaceIds, canvasWidth);
                    bool minor = isMinor[i];
                    int color = minor ? minorContourColor : contourColor;
                    int backColor = minor ? minorContourBackColor : contourBackColor;
                    int lineWidth = minor ? MinorContourWidth : ContourWidth;
                    // Palette entry ContourPaletteColor takes the color axis color of this level,
                    // so a contour color set to that entry draws each contour in its level's
                    // color.
                    base.Canvas.SetPaletteColor(colorAxis().getColor(level), ContourPaletteColor);
                    polygons.DrawIntegerPolygons(base.Canvas, color, backColor, lineWidth, SideThreshold, SideOffset);
                }
            }

            //
            // Draw the z-axis marks on the surface
            //
            int markIndex = 0;
            Mark mark;
            while ((mark = zAxis().GetMark(markIndex)) != null)
            {
                if (mark.drawOnTop && mark.IsValueInRange() && mark.IsLineDrawable())
                {
                    // Passing NoValue as the maximum level turns off the top-level adjustment in
                    // CollectContour for marks.
                    CollectContour(polygons, mark.dataValue, NoValue, xCoords, yCoords, triangleIds, backFaceIds, frontFaceIds, canvasWidth);
                    polygons.DrawIntegerPolygons(base.Canvas, mark.lineColor, GetBackSideColor(mark.lineColor), mark.lineWidth,
                        SideThreshold, SideOffset);
                }
                markIndex++;
            }

            //
            // Draw the axis grid lines and marks on the surface
            //
            if (useZBuffer && MathUtil.Size(xCoords) > 0 && MathUtil.Size(yCoords) > 0)
            {
                // Grid lines need ascending coordinates. Descending arrays are copied and
                // reversed, which leaves xCoords and yCoords unchanged.
                double[] sortedX = xCoords;
                if (sortedX[0] > sortedX[xCoords.Length - 1])
                {
                    sortedX = (double[])xCoords.Clone();
                    Array.Reverse(sortedX);
                }
                double[] sortedY = yCoords;
                if (sortedY[0] > sortedY[yCoords.Length - 1])
                {
                    sortedY = (double[])yCoords.Clone();
                    Array.Reverse(sortedY);
                }

                DrawSurfaceGrid(false, xAxis(), sortedX, sortedY, triangleIds, surfaceMajorXGridColor, 1, surfaceMinorXGridColor, 1,
                    backFaceIds, frontFaceIds, canvasWidth);
                DrawSurfaceGrid(true, yAxis(), sortedY, sortedX, triangleIds, surfaceMajorYGridColor, 1, surfaceMinorYGridColor, 1,
                    backFaceIds, frontFaceIds, canvasWidth);
                DrawSurfaceMarks(false, xAxis(), sortedX, sortedY, triangleIds, backFaceIds, frontFaceIds, canvasWidth);
                DrawSurfaceMarks(true, yAxis(), sortedY, sortedX, triangleIds, backFaceIds, frontFaceIds, canvasWidth);
            }
        }

        //
        // Checks if the axis has a mark that should be drawn on top of the surface
        //
        private bool HasOnTopMark(Axis axis)
        {
            int index = 0;
            Mark mark;
            while ((mark = axis.GetMark(index)) != null)
            {
                if (mark.IsValueInRange() && mark.IsLineDrawable() && mark.drawOnTop)
                    return true;
                index++;
            }
            return false;
        }

        private bool IsDrawn(int color, int lineWidth)
        {
            return color != TransparentColor && lineWidth > 0;
        }

        //
        // Draws a grid edge if it has already been reached before, otherwise marks it as reached.
        //
        private void DrawGridEdge(bool[] flags, int index, double x1, double y1, double x2, double y2, int color)
        {
            if (flags != null)
            {
                // The second visit draws the edge, and the first only marks it.
                if (flags[index])
                {
                    base.Canvas.line(x1, y1, x2, y2, color, 1);
                    return;
                }
                flags[index] = true;
            }
        }

        //
        // Returns 1 if the cells nearest to the position are on the far side of the nearest grid line.
        //
        private int GetNearSideShift(double[] coords, double pos)
        {
            // With fewer than two coordinates there is no shift.
            if (MathUtil.Size(coords) < 2)
                return 0;

            // Stops at the first coordinate that is closer to pos than the next one. For monotonic
            // coordinates that is the nearest one.
            int i = 0;
            for (; i < coords.Length - 1; i++)
            {
                if (Math.Abs(pos - coords[i]) < Math.Abs(pos - coords[i + 1]))
                    break;
            }

            // For example, with ascending coordinates 0, 10, 20: pos 12 is nearest 10 and above
            // it, giving 0. pos 8 is nearest 10 and below it, giving 1, so cell x is measured from
            // coordinate x + 1. Descending coordinates invert the test.
            if (!(pos >= coords[i] ^ coords[coords.Length - 1] < coords[0]))
                return 1;
            return 0;
        }

        private double SquaredLength(double dx, double dy)
        {
            return dx * dx + dy * dy;
        }

        //
        // The normal vector at a grid point, estimated from its neighbours.
        //
        private Vector3 GetVertexNormal(int x, int y)
        {
            // This is a central difference across the neighbours in both grid directions. At the
            // border, or next to a missing point, the point itself stands in for the neighbour.
            // The sign has to agree with GetTriangleNormal, because both feed GetShade with the
            // same isBackSide flag.
            Vector3 a = surfacePoints[x < surfacePoints.Length - 1 ? x + 1 : x][y];
            Vector3 b = surfacePoints[x <= 0 ? x : x - 1][y];
            Vector3 c = surfacePoints[x][y > 0 ? y - 1 : y];
            Vector3 d = surfacePoints[x][y < surfacePoints[x].Length - 1 ? y + 1 : y];
            if (a == null)
                a = surfacePoints[x][y];
            if (b == null)
                b = surfacePoints[x][y];
            if (c == null)
                c = surfacePoints[x][y];
            if (d == null)
                d = surfacePoints[x][y];

            return new Vector3(b.X - a.X, b.Y - a.Y, b.Z - a.Z).Cross(d.X - c.X, d.Y - c.Y, d.Z - c.Z).Normalize();
        }

        private Vector3 GetTriangleNormal(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // The vertex order fixes the sign of the normal. DrawWallsFrom passes p00, p01, p11
            // and p00, p11, p10, so both triangles of a cell share a winding.
            return new Vector3(p2.X - p1.X, p2.Y - p1.Y, p2.Z - p1.Z).Cross(p3.X - p2.X, p3.Y - p2.Y, p3.Z - p2.Z).Normalize();
        }

        //
        // The normal vector of a quadrilateral (Newell's method).
        //
        private Vector3 GetQuadNormal(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
        {
            // Newell's method also works for cells that are not planar. Each component sums the
            // edges' contributions to the projected area on one axis plane.
            double nx = (p1.Y - p2.Y) * (p1.Z + p2.Z) + (p2.Y - p3.Y) * (p2.Z + p3.Z) + (p3.Y - p4.Y) * (p3.Z + p4.Z) + (p4.Y - p1.Y) * (p4.Z + p1.Z);
            double ny = (p1.Z - p2.Z) * (p1.X + p2.X) + (p2.Z - p3.Z) * (p2.X + p3.X) + (p3.Z - p4.Z) * (p3.X + p4.X) + (p4.Z - p1.Z) * (p4.X + p1.X);
            double nz = (p1.X - p2.X) * (p1.Y + p2.Y) + (p2.X - p3.X) * (p2.Y + p3.Y) + (p3.X - p4.X) * (p3.Y + p4.Y) + (p4.X - p1.X) * (p4.Y + p1.Y);
            return new Vector3(nx, ny, nz).Normalize();
        }

        private bool IsCounterClockwise(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // Only X and Y are used. A zero-area triangle counts as counter-clockwise.
            return (p2.X - p1.X) * (p3.Y - p2.Y) - (p2.Y - p1.Y) * (p3.X - p2.X) >= 0d;
        }

        //
        // Writes the triangle id into all pixels covered by the triangle.
        //
        private void FillTriangleIds(double x1, double y1, double x2, double y2, double x3, double y3, int[] ids,
            int width, int id)
        {
            // Sort the vertices by y
            if (y1 > y2)
            {
                MathUtil.Swap(ref x2, ref x1);
                MathUtil.Swap(ref y2, ref y1);
            }
            if (y2 > y3)
            {
                MathUtil.Swap(ref x3, ref x2);
                MathUtil.Swap(ref y3, ref y2);
            }
            if (y1 > y2)
            {
                MathUtil.Swap(ref x2, ref x1);
                MathUtil.Swap(ref y2, ref y1);
            }

            // This is the sign of the cross product of edges 1→2 and 1→3. It is true when the
            // short edge 1→2 lies left of the long edge 1→3. If it is false the slopes are
            // swapped, so slope1 always follows the left boundary.
            bool shortEdgeFirst = (y2 - y1) * (x3 - x1) >= (x2 - x1) * (y3 - y1);
            // A horizontal edge gets a large but finite slope (dx × 1000, clamped to ±1e7) instead
            // of a division by zero. The slope only matters on rows where that edge is not used.
            double slope1 = y2 == y1 ? (x2 - x1) * 1000d : (x2 - x1) / (y2 - y1);
            double slope2 = y3 == y1 ? (x3 - x1) * 1000d : (x3 - x1) / (y3 - y1);
            slope1 = MathUtil.Clamp(-1e+07, slope1, 1e+07);
            slope2 = MathUtil.Clamp(-1e+07, slope2, 1e+07);
            if (!shortEdgeFirst)
                MathUtil.Swap(ref slope1, ref slope2);

            // Rows are clamped to the canvas, and ids.Length / width serves as the canvas height.
            int startRow = Math.Max(0, (int)Math.Floor(y1));
            int midRow = Math.Max(0, (int)Math.Ceiling(y2));
            int endRow = Math.Min(ids.Length / width, (int)Math.Ceiling(y3));
            double left = x1 + 0.5 + (startRow - y1) * slope1;
            double right = x1 + 0.5 + (startRow - y1) * slope2;
            for (int row = startRow; row < endRow; row++)
            {
                // At the middle vertex the short edge is replaced by edge 2→3, restarting from
                // vertex 2 instead of carrying the accumulated step.
                if (row == midRow)
                {
                    if (shortEdgeFirst)
                    {
                        slope1 = y3 == y2 ? (x3 - x2) * 1000d : (x3 - x2) / (y3 - y2);
                        slope1 = MathUtil.Clamp(-1e+07, slope1, 1e+07);
                        left = x2 + 0.5 + (row - y2) * slope1;
                    }
                    else
                    {
                        slope2 = y3 == y2 ? (x3 - x2) * 1000d : (x3 - x2) / (y3 - y2);
                        slope2 = MathUtil.Clamp(-1e+07, slope2, 1e+07);
                        right = x2 + 0.5 + (row - y2) * slope2;
                    }
                }

                int rowStart = width * row;
                // The 0.5 offset samples pixel centres. Rounding to 6 decimals before truncation
                // keeps a value such as 2.9999999 from falling into pixel 2.
                int begin = rowStart + Math.Max(0, (int)Math.Round(left, 6));
                int end = rowStart + Math.Min(width, (int)Math.Round(right, 6));
                // Pixels in [begin, end) get the id. A later call overwrites earlier ids, so each
                // pixel holds the last triangle written there.
                for (int pos = begin; pos < end; pos++)
                    ids[pos] = id;

                left += slope1;
                right += slope2;
            }
        }

        //
        // Checks if the pixel or any of its neighbours is covered by a triangle drawn later.
        //
        private bool IsHidden(int[] ids, int width, int height, double x, double y, int id)
        {
            int px = (int)MathUtil.Round(x);
            int py = (int)MathUtil.Round(y);
            // Points off the canvas count as hidden, which clips lines to the canvas.
            if (px < 0 || py < 0 || px >= width || py >= height)
                return true;

            int pos = py * width + px;
            // A pixel counts as hidden when it or any of its four neighbours carries an id larger
            // than the line's own triangle, which means a triangle painted later covers it.
            // Checking the neighbours keeps lines from showing along the rim of an overlapping
            // triangle. Only the buffer passed in is consulted, so a triangle recorded in the
            // other id buffer never hides the line.
            if (ids[pos] > id)
                return true;
            if (py > 0 && ids[pos - width] > id)
                return true;
            if (py < height - 1 && ids[pos + width] > id)
                return true;
            if (px > 0 && ids[pos - 1] > id)
                return true;
            if (px < width - 1 && ids[pos + 1] > id)
                return true;
            return false;
        }

        //
        // Draws the visible parts of a line lying on the given triangle. If a polygon set is given, the
        // visible parts are added to it as edges instead.
        //
        private void DrawVisibleLine(double x1, double y1, double x2, double y2, int[] ids, int width, int id,
            int colorOrOffset, int lineWidth, PolygonSet polygons)
        {
            if (width <= 0)
                return;

            int height = MathUtil.Size(ids) / width;
            if (height <= 0)
                return;

            x1 = base.projection.ToScreenX(x1);
            y1 = base.projection.ToScreenY(y1);
            x2 = base.projection.ToScreenX(x2);
            y2 = base.projection.ToScreenY(y2);
            double dx = x2 - x1;
            double dy = y2 - y1;
            if (dx == 0d && dy == 0d)
                return;

            // Step along the longer direction
            bool isSteep = Math.Abs(dx) < Math.Abs(dy);
            // For lines steeper than 45 degrees, x and y are swapped so the loop steps one pixel
            // at a time along the longer axis. They are swapped back before drawing.
            if (isSteep)
            {
                MathUtil.Swap(ref x1, ref y1);
                MathUtil.Swap(ref x2, ref y2);
                MathUtil.Swap(ref dx, ref dy);
            }
            // After this swap x1 <= x2, but dx keeps its original sign. It is used below to give
            // each visible piece its original direction again.
            if (dx < 0d)
            {
                MathUtil.Swap(ref x1, ref x2);
                MathUtil.Swap(ref y1, ref y2);
            }

            double slope = dy / dx;
            double intercept = y1 - slope * x1;
            int pos = Math.Max(0, (int)Math.Floor(x1));
            // end is clamped to the last pixel of the stepped axis and pos starts at 0 or above,
            // so the scan stays inside the id buffer along that axis.
            int end = Math.Min((isSteep ? height : width) - 1, (int)Math.Ceiling(x2));

            while (pos <= end)
            {
                // Skip the hidden part
                while (pos <= end && IsHidden(ids, width, height, isSteep ? intercept + slope * pos : pos,
                    isSteep ? pos : intercept + slope * pos, id))
                    pos++;

                // Find the end of the visible part
                int last = pos + 1;
                for (; last <= end; last++)
                {
                    double v = intercept + slope * last;
                    if (IsHidden(ids, width, height, isSteep ? v : last, isSteep ? last : v, id))
                        break;
                }
                // last was advanced while pixels stayed visible. After the decrement it is the
                // last visible position, so a run can be a single pixel.
                last--;

                // Each run is clipped to the true end points, so no piece reaches past the ends of
                // the line at partial pixels.
                double start = Math.Max((double)pos, x1);
                double stop = Math.Min((double)last, x2);
                if (start <= stop)
                {
                    if (dx < 0d)
                        MathUtil.Swap(ref start, ref stop);

                    double startY = intercept + slope * start;
                    double stopY = intercept + slope * stop;
                    if (isSteep)
                    {
                        MathUtil.Swap(ref start, ref startY);
                        MathUtil.Swap(ref stop, ref stopY);
                    }

                    // With a polygon set, colorOrOffset is an x shift rather than a color. It
                    // keeps the edges of the two sides apart within one set.
                    if (polygons == null)
                        base.Canvas.DrawLine(start, startY, stop, stopY, colorOrOffset, lineWidth);
                    else
                        polygons.AddEdge(start + colorOrOffset, startY, stop + colorOrOffset, stopY);
                }

                pos = last + 1;
            }
        }

        //
        // Draws the axis grid lines on the surface
        //
        private void DrawSurfaceGrid(bool swapXY, Axis axis, double[] values1, double[] values2, int[] triangleIds,
            int majorColor, int majorWidth, int minorColor, int minorWidth, int[] backFaceIds, int[] frontFaceIds,
            int canvasWidth)
        {
            if (!IsDrawn(majorColor, majorWidth) && !IsDrawn(minorColor, minorWidth))
                return;

            // ticks[0] holds the tick values and ticks[1] the parallel minor flags.
            object[] ticks = axis.GetTickPixelsAndFlags();
            double[] tickValues = (double[])ticks[0];
            bool[] isMinor = (bool[])ticks[1];
            int majorBackColor = GetBackSideColor(majorColor);
            int minorBackColor = GetBackSideColor(minorColor);
            for (int i = 0; i < tickValues.Length; i++)
            {
                double pos = axis.ToPixelValue(tickValues[i]);
                // This mirrors the flip applied to yCoords in LayoutAxes, so tick positions match
                // the grid coordinates.
                if (axis == yAxis())
                    pos = yAxis().GetLengthValue() - pos;

                DrawSurfaceLine(swapXY, pos, values1, values2, triangleIds, isMinor[i] ? minorColor : majorColor,
                    isMinor[i] ? minorBackColor : majorBackColor, isMinor[i] ? minorWidth : majorWidth,
                    backFaceIds, frontFaceIds, canvasWidth);
            }
        }

        //
        // Draws a line of constant x (or y if swapXY is true) on the surface
        //
        private void DrawSurfaceLine(bool swapXY, double pos, double[] values1, double[] values2, int[] triangleIds,
            int color, int backColor, int lineWidth, int[] backFaceIds, int[] frontFaceIds, int canvasWidth)
        {
            int index = MathUtil.LowerBound(values1, pos);
            if (index >= values1.Length)
                return;

            // From here on, values1[index] <= pos <= values1[index + 1] is assumed by the
            // interpolation. Positions before the first coordinate or past the last draw nothing.
            if (index == 0)
            {
                if (values1[0] > pos)
                    return;
            }
            else
            {
                index--;
            }

            double span = values1[index + 1] - values1[index];
            // ratio is the position within the cell: coordinates 100 and 140 with pos 110 give
            // 0.25. A zero-width cell uses 0.
            double ratio = span == 0d ? 0d : (pos - values1[index]) / span;
            double invRatio = 1d - ratio;

            for (int i = 0; i < values2.Length - 1; i++)
            {
                int xi = swapXY ? i : index;
                int yi = swapXY ? index : i;
                Vector3 p00 = surfacePoints[xi][yi];
                Vector3 p01 = surfacePoints[xi][yi + 1];
                Vector3 p10 = surfacePoints[xi + 1][yi];
                Vector3 p11 = surfacePoints[xi + 1][yi + 1];
                if (p00 != null && p01 != null && p10 != null && p11 != null)
                {
                    // The buffer is chosen from the triangle's winding. It has to be the buffer
                    // FillTriangleIds wrote for that triangle, otherwise each pixel is compared
                    // against unrelated ids.
                    int[] ids1 = IsCounterClockwise(p00, p01, p11) ? frontFaceIds : backFaceIds;
                    int[] ids2 = IsCounterClockwise(p00, p11, p10) ? frontFaceIds : backFaceIds;
                    // Cells are indexed x + y * xCells, as in DrawWallsFrom.
                    int id1 = triangleIds[xi + yi * (surfacePoints.Length - 1)];
                    int id2 = id1 + ((id1 & 1) == 0 ? -1 : 1);
                    // For lines of constant y, exchanging p01 with p10 and the two triangles lets
                    // the same formulas below trace the cell in the other direction.
                    if (swapXY)
                    {
                        MathUtil.Swap(ref id1, ref id2);
                        int[] tempIds = ids1;
                        ids1 = ids2;
                        ids2 = tempIds;
                        Vector3 tempPoint = p01;
                        p01 = p10;
                        p10 = tempPoint;
                    }

                    if (ids2 != null)
                    {
                        // In the p00-p11-p10 triangle the line runs from the p00-p10 edge to the
                        // diagonal, both at the same ratio. Interpolating between vertices keeps
                        // both ends on the triangle.
                        double sx = invRatio * p00.X + ratio * p10.X;
                        double sy = invRatio * p00.Y + ratio * p10.Y;
                        double ex = invRatio * p00.X + ratio * p11.X;
                        double ey = invRatio * p00.Y + ratio * p11.Y;
                        // Lines on triangles from backFaceIds get backColor and all others get
                        // color. This has to stay paired with the buffer choice above.
                        int lineColor = ids2 == backFaceIds ? backColor : color;
                        DrawVisibleLine(sx, sy, ex, ey, ids2, canvasWidth, id2, lineColor, lineWidth, null);
                    }

                    if (ids1 != null)
                    {
                        // In the p00-p01-p11 triangle the line continues from the diagonal to the
                        // p01-p11 edge.
                        double sx = invRatio * p00.X + ratio * p11.X;
                        double sy = invRatio * p00.Y + ratio * p11.Y;
                        double ex = invRatio * p01.X + ratio * p11.X;
                        double ey = invRatio * p01.Y + ratio * p11.Y;
                        int lineColor = ids1 == backFaceIds ? backColor : color;
                        DrawVisibleLine(sx, sy, ex, ey, ids1, canvasWidth, id1, lineColor, lineWidth, null);
                    }
                }
            }
        }

        //
        // Draws the axis marks on the surface
        //
        private void DrawSurfaceMarks(bool swapXY, Axis axis, double[] values1, double[] values2, int[] triangleIds,
            int[] backFaceIds, int[] frontFaceIds, int canvasWidth)
        {
            int index = 0;
            Mark mark;
            while ((mark = axis.GetMark(index)) != null)
            {
                if (mark.drawOnTop && mark.IsValueInRange() && mark.IsLineDrawable())
                {
                    double pos = axis.ToPixelValue(mark.dataValue);
                    if (axis == yAxis())
                        pos = yAxis().GetLengthValue() - pos;

                    DrawSurfaceLine(swapXY, pos, values1, values2, triangleIds, mark.lineColor,
                        GetBackSideColor(mark.lineColor), mark.lineWidth, backFaceIds, frontFaceIds, canvasWidth);
                }
                index++;
            }
        }

        //
        // The color used for lines on the back side of the surface
        //
        private int GetBackSideColor(int color)
        {
            // In solid back color mode, the range check catches a value that does not fit in 32
            // bits, such as NoValue, before the cast.
            if (backSideBrightness == NoValue)
            {
                if (Math.Abs(backSideColor) > 4294967295.0)
                    return 0;
                return (int)((long)backSideColor & 0xffffffffL);
            }

            // In brightness multiplier mode the line color is scaled the same way as the back
            // side.
            if (backSideColor == NoValue)
                return base.Canvas.adjustBrightness(color, backSideBrightness);

            // Otherwise backSideColor holds the back-side diffuse intensity, and lines are dimmed
            // by the ratio of the two lightings. Front 0.5 + 0.5 × 0.7 = 0.85 and back 0.3 + 0.2 ×
            // 0.7 = 0.44 give a factor of about 0.52.
            double front = ambientIntensity + diffuseIntensity * 0.7;
            double back = backSideBrightness + backSideColor * 0.7;
            if (back == 0d)
                return 0;
            if (front == 0d || front == back)
                return color;
            return base.Canvas.adjustBrightness(color, back / front);
        }

        //
        // Collects the contour line at the given level as edges in the polygon set
        //
        private void CollectContour(PolygonSet polygons, double level, double maxLevel, double[] xc, double[] yc,
            int[] triangleIds, int[] backFaceIds, int[] frontFaceIds, int canvasWidth)
        {
            polygons.Clear();
            int columns = surfacePoints.Length;
            for (int x = 0; x < xc.Length - 1; x++)
            {
                for (int y = 0; y < yc.Length - 1; y++)
                {
                    Vector3 p00 = surfacePoints[x][y];
                    Vector3 p01 = surfacePoints[x][y + 1];
                    Vector3 p10 = surfacePoints[x + 1][y];
                    Vector3 p11 = surfacePoints[x + 1][y + 1];
                    if (p00 != null && p01 != null && p10 != null && p11 != null)
                    {
                        // zValues is row-major with surfacePoints.Length values per row, the same
                        // layout DrawWallsFrom uses.
                        double v00 = zValues[x + y * columns] - level;
                        double v01 = zValues[x + (y + 1) * columns] - level;
                        double v10 = zValues[x + 1 + y * columns] - level;
                        double v11 = zValues[x + 1 + (y + 1) * columns] - level;

                        // A contour at the maximum level should still be drawn on the surface
                        if (level == maxLevel)
                        {
                            // A vertex exactly at this level gets a tiny negative value, so
                            // AddContourSegment counts it as below the level rather than at or
                            // above it. It also makes the edge checks below pass for that vertex.
                            if (v00 == 0d)
                                v00 = -1e-100;
                            if (v01 == 0d)
                                v01 = -1e-100;
                            if (v10 == 0d)
                                v10 = -1e-100;
                            if (v11 == 0d)
                                v11 = -1e-100;
                        }

                        // The pairing is the same as in DrawWallsFrom: id1 belongs to p00-p01-p11
                        // and id2 is its partner.
                        int id1 = triangleIds[x + y * (columns - 1)];
                        int id2 = id1 + ((id1 & 1) == 0 ? -1 : 1);

                        // A triangle edge lying entirely on the level (both end values zero)
                        // contributes only when the grid point across that edge is present.
                        if (v01 != 0d || v00 != 0d || x != 0 && surfacePoints[x - 1][y] != null)
                        {
                            if (v01 != 0d || v11 != 0d || y + 2 < surfacePoints[x].Length && surfacePoints[x][y + 2] != null)
                            {
                                bool isCcw = IsCounterClockwise(p00, p01, p11);
                                // Counter-clockwise triangles keep offset 0 and use frontFaceIds.
                                // The others are shifted by SideOffset and use backFaceIds, so
                                // both sides share one polygon set. For example, x = 120 on the
                                // shifted side is stored as 5,000,120.
                                AddContourSegment(polygons, p00.X, p00.Y, v00, p01.X, p01.Y, v01, p11.X, p11.Y, v11,
                                    isCcw ? 0 : SideOffset, isCcw ? frontFaceIds : backFaceIds, canvasWidth, id1);
                            }
                        }

                        if (v10 != 0d || v00 != 0d || y != 0 && surfacePoints[x][y - 1] != null)
                        {
                            if (v10 != 0d || v11 != 0d || x + 2 < surfacePoints.Length && surfacePoints[x + 2][y] != null)
                            {
                                bool isCcw = IsCounterClockwise(p00, p11, p10);
                                AddContourSegment(polygons, p00.X, p00.Y, v00, p11.X, p11.Y, v11, p10.X, p10.Y, v10,
                                    isCcw ? 0 : SideOffset, isCcw ? frontFaceIds : backFaceIds, canvasWidth, id2);
                            }
                        }
                    }
                }
            }
        }

        //
        // Adds the part of the contour crossing the triangle. The values are relative to the contour level.
        //
        private void AddContourSegment(PolygonSet polygons, double x1, double y1, double v1, double x2, double y2,
            double v2, double x3, double y3, double v3, int offset, int[] ids, int width, int id)
        {
            int s1 = v1 >= 0d ? 1 : -1;
            int s2 = v2 >= 0d ? 1 : -1;
            int s3 = v3 >= 0d ? 1 : -1;
            // Each sign is +1 for a value at or above the level and -1 for a value below it. A sum
            // of ±3 means the contour does not cross the triangle. Otherwise exactly one vertex
            // differs from the other two, and the sum (±1) equals the sign of the majority.
            int sum = s1 + s2 + s3;
            if (sum == 3 || sum == -3)
                return;

            // Make the first vertex the one on the other side of the contour
            if (s2 != sum)
            {
                // For example, signs (+1, -1, +1) sum to 1, so vertex 2 is the odd one and moves
                // into position 1.
                MathUtil.Swap(ref x1, ref x2);
                MathUtil.Swap(ref y1, ref y2);
                MathUtil.Swap(ref v1, ref v2);
            }
            else if (s3 != sum)
            {
                MathUtil.Swap(ref x1, ref x3);
                MathUtil.Swap(ref y1, ref y3);
                MathUtil.Swap(ref v1, ref v3);
            }

            // t is where the value reaches zero on edges 1-2 and 1-3, by linear interpolation: v1
            // = 2 and v2 = -6 give t2 = 2 / 8 = 0.25. The signs of v1 and v2 differ, so v1 - v2 is
            // never zero.
            double t2 = v1 / (v1 - v2);
            double t3 = v1 / (v1 - v3);
            DrawVisibleLine(x1 * (1d - t2) + x2 * t2, y1 * (1d - t2) + y2 * t2, x1 * (1d - t3) + x3 * t3,
                y1 * (1d - t3) + y3 * t3, ids, width, id, offset, 1, polygons);
        }

        private bool IsMonotonic(double[] values)
        {
            if (values == null || values.Length < 2)
                return true;

            // The direction is taken from the first and last values, and equal neighbours are
            // allowed. A null array or one with fewer than two values counts as monotonic.
            bool isIncreasing = values[0] <= values[values.Length - 1];
            for (int i = 1; i < values.Length; i++)
            {
                if (isIncreasing)
                {
                    if (values[i - 1] > values[i])
                        return false;
                }
                else if (values[i - 1] < values[i])
                {
                    return false;
                }
            }
            return true;
        }

        private int CountNoValues(double[] values)
        {
            int count = 0;
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] == NoValue)
                        count++;
                }
            }
            return count;
        }

        //
        // The indexes of the valid values, in ascending order of the values
        //
        private int[] GetSortedValidIndexes(double[] values)
        {
            int count = values.Length - CountNoValues(values);
            // Returns null when every value is missing.
            if (count == 0)
                return null;

            SampleOrder[] samples = new SampleOrder[count];
            int n = 0;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != NoValue)
                    samples[n++] = new SampleOrder(i, values[i]);
            }
            // Array.Sort is not stable, so equal coordinates can come out in any order.
            Array.Sort(samples);

            int[] ret = new int[samples.Length];
            for (int i = 0; i < samples.Length; i++)
                ret[i] = samples[i].Index;
            return ret;
        }

        //
        // Removes the rows and columns with invalid coordinates, and sorts the grid by coordinates.
        //
        private void RemoveInvalidRowsAndColumns()
        {
            int zLength = MathUtil.Size(zValues);
            // Data with no missing coordinates that is monotonic on both axes, ascending or
            // descending, is left as it is. Anything else is rebuilt in ascending order.
            if ((CountNoValues(xValues) == 0 && IsMonotonic(xValues) && CountNoValues(yValues) == 0 && IsMonotonic(yValues))
                || zLength == 0)
                return;

            int[] xOrder = GetSortedValidIndexes(xValues);
            int[] yOrder = GetSortedValidIndexes(yValues);
            // With no valid X or no valid Y everything is cleared. LayoutAxes then finds too few
            // values and draws nothing.
            if (MathUtil.Size(xOrder) == 0 || MathUtil.Size(yOrder) == 0)
            {
                xValues = null;
                yValues = null;
                zValues = null;
                return;
            }

            double[] newX = new double[xOrder.Length];
            double[] newY = new double[yOrder.Length];
            double[] newZ = new double[xOrder.Length * yOrder.Length];
            for (int y = 0; y < yOrder.Length; y++)
            {
                newY[y] = yValues[yOrder[y]];
                // Source rows use the original X count as their stride: with 4 original X values,
                // row 2 starts at index 8.
                int srcRow = yOrder[y] * xValues.Length;
                int destRow = y * xOrder.Length;
                for (int x = 0; x < xOrder.Length; x++)
                    newZ[destRow + x] = zValues[srcRow + xOrder[x]];
            }
            for (int x = 0; x < xOrder.Length; x++)
                newX[x] = xValues[xOrder[x]];

            xValues = newX;
            yValues = newY;
            zValues = newZ;
        }

        //
        // Resamples the data onto a uniform grid with the given number of samples in the X direction.
        //
        private void ResampleGrid(double[] output, int xSamples, int scale)
        {
            if (MathUtil.Size(xValues) == 0 || MathUtil.Size(yValues) == 0 || MathUtil.Size(zValues) == 0 ||
                MathUtil.Size(output) == 0 || xSamples == 0)
                return;

            int ySamples = output.Length / xSamples;

            double xMin = ArrayMath.MinOfArray(xValues);
            double xMax = ArrayMath.MaxOfArray(xValues);
            if (xMin > xMax)
                return;
            xMin = xAxis().ToPixelValue(xMin);
            xMax = xAxis().ToPixelValue(xMax);
            // For example, 50 samples over 400 pixels give 49 × 256 / 400 = 31.36 units per pixel.
            // A point 200 pixels from the origin then maps to 6272, which is 24.5 sample steps. A
            // single pixel position uses a factor of 1.
            double xScale = xMin == xMax ? 1d : (xSamples - 1) * scale / Math.Abs(xMax - xMin);
            double xOrigin = Math.Min(xMin, xMax);

            double yMin = ArrayMath.MinOfArray(yValues);
            double yMax = ArrayMath.MaxOfArray(yValues);
            if (yMin > yMax)
                return;
            yMin = yAxis().ToPixelValue(yMin);
            yMax = yAxis().ToPixelValue(yMax);
            double yScale = yMin == yMax ? 1d : (ySamples - 1) * scale / Math.Abs(yMax - yMin);
            double yOrigin = Math.Min(yMin, yMax);

            // Output cells the interpolator does not reach keep NoValue.
            MathUtil.Fill(output, NoValue);

            if ((long)MathUtil.Size(xValues) * (long)yValues.Length > zValues.Length)
            {
                // Scattered data points
                int count = Math.Min(xValues.Length, Math.Min(yValues.Length, zValues.Length));
                int n = 0;
                // Only points with all three coordinates present are used. Entries beyond the
                // shortest array are ignored.
                for (int i = 0; i < count; i++)
                {
                    if (xValues[i] != NoValue && yValues[i] != NoValue && zValues[i] != NoValue)
                        n++;
                }

                int[] gridX = new int[n];
                int[] gridY = new int[n];
                double[] gridZ = new double[n];
                n = 0;
                for (int i = 0; i < count; i++)
                {
                    if (xValues[i] != NoValue && yValues[i] != NoValue && zValues[i] != NoValue)
                    {
                        gridX[n] = (int)Math.Round(xScale * (xAxis().ToPixelValue(xValues[i]) - xOrigin));
                        gridY[n] = (int)Math.Round(yScale * (yAxis().ToPixelValue(yValues[i]) - yOrigin));
                        gridZ[n] = zValues[i];
                        n++;
                    }
                }

                GridInterpolator interpolator = new GridInterpolator(gridX, gridY, gridZ);
                interpolator.Fit(output, xSamples, scale, isSmooth);
            }
            else
            {
                // Data on a grid
                int xCount = xValues.Length;
                // The row count is limited both by the Y values and by the complete rows in
                // zValues.
                int yCount = Math.Min(yValues.Length, zValues.Length / xCount);
                if (xCount == 0 || yCount == 0)
                    return;

                int[] gridX = new int[xCount];
                int[] gridY = new int[yCount];
                for (int x = 0; x < xCount; x++)
                    gridX[x] = (int)Math.Round(xScale * (xAxis().ToPixelValue(xValues[x]) - xOrigin));
                for (int y = 0; y < yCount; y++)
                    gridY[y] = (int)Math.Round(yScale * (yAxis().ToPixelValue(yValues[y]) - yOrigin));

                int missing = CountNoValues(zValues);
                if (missing > 0)
                {
                    // Some grid points are missing, so treat the remaining points as scattered
                    int count = xCount * yCount - missing;
                    int[] pointX = new int[count];
                    int[] pointY = new int[count];
                    double[] pointZ = new double[count];
                    int n = 0;
                    for (int y = 0; y < yCount; y++)
                    {
                        int rowStart = y * xCount;
                        for (int x = 0; x < xCount; x++)
                        {
                            double z = zValues[rowStart + x];
                            if (z != NoValue)
                            {
                                pointX[n] = gridX[x];
                                pointY[n] = gridY[y];
                                pointZ[n] = z;
                                n++;
                            }
                        }
                    }

                    GridInterpolator interpolator = new GridInterpolator(pointX, pointY, pointZ);
                    interpolator.Fit(output, xSamples, scale, isSmooth);
                }
                else
                {
                    ContourGridRenderer renderer = new ContourGridRenderer();
                    if (isSmooth)
                        renderer.ResampleCubic(gridX, gridY, zValues, output, xSamples, scale);
                    else
                        renderer.ResampleLinear(gridX, gridY, zValues, output, xSamples, scale);
                }
            }

            xCoords = new double[xSamples];
            yCoords = new double[ySamples];
            // This reverses the scaling: with the numbers above, sample 49 maps back to xOrigin +
            // 49 / 31.36 × 256 = xOrigin + 400.
            for (int x = 0; x < xSamples; x++)
                xCoords[x] = xOrigin + x / xScale * scale;
            for (int y = 0; y < ySamples; y++)
                yCoords[y] = yOrigin + y / yScale * scale;
        }

        //
        // The dynamic color used for color gradients on the surface
        //
        private int GetDynamicColor()
        {
            // The id is allocated once on first use and registered with the color axis. 0 means it
            // is not yet allocated.
            if (dynamicColorId == 0)
            {
                dynamicColorId = base.Canvas.AllocateDynamicColor();
                base.Canvas.ColorMap.Register(dynamicColorId, colorAxis());
            }
            return dynamicColorId;
        }

        //
        // The color for a triangle, as a linear gradient of the z values at its vertices
        //
        private int GetPlaneColor(double x1, double y1, double z1, double x2, double y2, double z2, double x3,
            double y3, double z3)
        {
            double ax = x2 - x1;
            double ay = y2 - y1;
            double bx = x3 - x1;
            double by = y3 - y1;
            // Solves z = gx·x + gy·y + c through the three vertices by Cramer's rule. For example,
            // (0,0,10), (10,0,20) and (0,10,10) give det 100, gx 0.1, gy 0 and c 10.
            double det = ax * by - bx * ay;
            if (Math.Abs(det) < 1e-09)
            {
                // Degenerated triangle - widen it slightly
                if (Math.Abs(ax) + Math.Abs(bx) > Math.Abs(ay) + Math.Abs(by))
                {
                    // For a near-zero area, the edge vectors are pushed 0.2 pixels apart across
                    // their main direction so a gradient can still be found.
                    ay += MathUtil.Sign(bx) * 0.2;
                    by -= MathUtil.Sign(ax) * 0.2;
                }
                else
                {
                    ax += MathUtil.Sign(by) * 0.2;
                    bx -= MathUtil.Sign(ay) * 0.2;
                }

                det = ax * by - bx * ay;
                if (Math.Abs(det) < 1e-09)
                {
                    // If the triangle is still degenerate it gets one color from the average Z.
                    // det = 1 avoids a division by zero, and the gradient becomes 0.
                    det = 1d;
                    double average = (z1 + z2 + z3) / 3d;
                    z3 = average;
                    z2 = average;
                    z1 = average;
                }
            }

            z2 -= z1;
            z3 -= z1;
            double gradientX = (z2 * by - z3 * ay) / det;
            double gradientY = (z3 * ax - z2 * bx) / det;
            double constant = z1 - gradientX * x1 - gradientY * y1;
            // A flat triangle uses a plain color axis color and leaves the dynamic color
            // untouched.
            if (0d == gradientX && 0d == gradientY)
                return colorAxis().getColor(constant);

            // One dynamic color id serves every triangle and line, and each SetGradient call
            // reprograms it.
            base.Canvas.ColorMap.SetGradient(GetDynamicColor(), gradientX, gradientY, constant, 1d);
            return dynamicColorId;
        }

        //
        // The color for a line, as a linear gradient of the z values at its end points
        //
        private int GetLineColor(double x1, double y1, double z1, double x2, double y2, double z2, double brightness)
        {
            double zMax = Math.Max(z1, z2);
            double zMin = Math.Min(z1, z2);
            double dx = x2 - x1;
            double dy = y2 - y1;
            double dz = z2 - z1;
            int minColor = colorAxis().getColor(zMin);
            int maxColor = colorAxis().getColor(zMax);
            // Equal end colors, or a line shorter than 0.01 pixels in both directions, use a
            // single color. Blend takes the brightness on a 1024 scale, so 0.5 becomes 512.
            if (minColor == maxColor || Math.Abs(dx) < 0.01 && Math.Abs(dy) < 0.01)
            {
                if (brightness == 1d)
                    return minColor;
                return Charting.Canvas.BlendSampler.Blend(minColor, (int)Math.Round(brightness * 1024d));
            }

            // The gradient follows only the longer direction of the line.
            if (Math.Abs(dx) >= Math.Abs(dy))
            {
                double gradient = dz / dx;
                base.Canvas.ColorMap.SetGradient(GetDynamicColor(), gradient, 0d, z1 - gradient * x1, brightness);
                return dynamicColorId;
            }

            double yGradient = dz / dy;
            base.Canvas.ColorMap.SetGradient(GetDynamicColor(), 0d, yGradient, z1 - yGradient * y1, brightness);
            return dynamicColorId;
        }

        //
        // Draws a triangle with the given brightness at each vertex
        //
        private void ShadeTriangle(double x1, double y1, double z1, double shade1, double x2, double y2, double z2,
            double shade2, double x3, double y3, double z3, double shade3)
        {
            int color;
            // Only shade1 is tested, because all three shades of a triangle come from the same
            // isBackSide flag and are NoValue together. The solid color is drawn at full
            // brightness.
            if (shade1 == NoValue)
            {
                // Back side drawn in a solid color
                if (Math.Abs(backSideColor) > 4294967295.0)
                    color = 0;
                else
                    color = (int)((long)backSideColor & 0xffffffffL);

                shade3 = 1d;
                shade2 = 1d;
                shade1 = 1d;
            }
            else
            {
                color = GetPlaneColor(x1, y1, z1, x2, y2, z2, x3, y3, z3);
            }

            base.Canvas.DrawShadedTriangle(x1, y1, shade1, x2, y2, shade2, x3, y3, shade3, color);
        }

        private void DrawWire(double x1, double y1, double z1, double x2, double y2, double z2, double brightness,
            int width)
        {
            base.Canvas.line(x1, y1, x2, y2, GetLineColor(x1, y1, z1, x2, y2, z2, brightness), width);
        }

        //
        // The brightness of the surface with the given normal vector
        //
        private double GetShade(Vector3 normal, bool isBackSide)
        {
            if (isBackSide)
            {
                // NoValue tells ShadeTriangle to use the solid back color.
                if (backSideBrightness == NoValue)
                    return NoValue;

                if (backSideColor == NoValue)
                {
                    // The front lighting is scaled by 2 × backSideBrightness, and the diffuse term
                    // is negated for the back side. Brightness 0.5 gives a factor of 1, half of
                    // the front side's 2.
                    double factor = 2d * backSideBrightness;
                    return base.projection.ComputeShading(normal, ambientIntensity * factor, -diffuseIntensity * factor,
                        specularIntensity * factor, shininess);
                }

                return base.projection.ComputeShading(normal, backSideBrightness * 2d, -backSideColor * 2d,
                    backSideSpecular * 2d, backSideShininess);
            }

            // All intensities are doubled before shading.
            return base.projection.ComputeShading(normal, ambientIntensity * 2d, diffuseIntensity * 2d,
                specularIntensity * 2d, shininess);
        }

        private class SampleOrder : IComparable
        {
            internal int Index;

            private double value;

            internal SampleOrder(int index, double value)
            {
                Index = index;
                this.value = value;
            }

            public int CompareTo(object other)
            {
                double otherValue = ((SampleOrder)other).value;
                if (value > otherValue)
                    return 1;
                if (value < otherValue)
                    return -1;
                return 0;
            }
        }
    }
}
