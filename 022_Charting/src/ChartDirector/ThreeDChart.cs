using System;
using Charting;

namespace ChartDirector
{
        /// <summary>
        /// ThreeDChart is a base class that supports 3D coordinate systems.
        /// </summary>
        public abstract class ThreeDChart : BaseChart
        {
                //
                // Default colors
                //
                private const int defaultMajorGridColor = 0xCCCCCC;
                private const int defaultMinorGridColor = 0xDDDDDD;
                private const int defaultThickness = 10;
                private const int defaultXyColor = 0xEEEEEE;
                private const double defaultXyBrightness = 0.75;
                private const double defaultYzBrightness = 0.55;
                private const double defaultZxBrightness = 0.45;
                private const int defaultBorderColor = 0x888888;

                //
                // Chart line width
                //
                private const int borderWidth = 1;
                private const int gridWidth = 1;
                private const int xyGridWidth = 1;
                private const int yzGridWidth = 1;
                private const int zxGridWidth = 1;
                private const int xyAxisWidth = 1;
                private const int yzAxisWidth = 1;
                private const int zxAxisWidth = 1;
                private const int xyLabelWidth = 1;
                private const int yzLabelWidth = 1;
                private const int zxLabelWidth = 1;
                private const int xyLineWidth = 1;
                private const int yzLineWidth = 1;

                //
                // Settable options
                //
                private int plotRegionCenterX;
                private int plotRegionCenterY;
                /// <summary>
                /// plotHeight is the vertical extent, which carries data z. plotDepth carries data
                /// y.
                /// </summary>
                internal int plotWidth;
                internal int plotHeight;
                internal int plotDepth;

                private double elevationAngle;
                private double rotationAngle;
                private double twistAngle;
                private double perspective;
                private Axis xAxisObj;
                private Axis yAxisObj;
                private Axis zAxisObj;
                private ColorAxis cAxis;

                /// <summary>
                /// One of Chart.Left, Right, Top or Bottom. Any other value is treated like Top.
                /// </summary>
                private int zPos;
                internal Mesh projection;
                private int mjrXGridColor;
                private int mjrYGridColor;
                private int mjrZGridColor;
                private int minXGridColor;
                private int minYGridColor;
                private int minZGridColor;
                private bool xyVisible;
                private bool yzVisible;
                private bool zxVisible;
                /// <summary>
                /// The thickness is in model pixels. A hidden wall counts as zero thickness when
                /// drawing.
                /// </summary>
                private int xyWallThickness;
                private int yzWallThickness;
                private int zxWallThickness;
                private int xyWallColor;
                private int yzWallColor;
                private int zxWallColor;
                private int wallBorderColor;
                private double xyBrightness;
                private double yzBrightness;
                private double zxBrightness;

                //
                // Lays out the axes after the projection has been set up
                //
                internal abstract void LayoutAxes();

                //
                // Draws the chart content given the corner nearest to the viewer
                //
                internal abstract void DrawWallsFrom(int frontCorner);

                //
                // Initializer for subclasses
                //
                internal ThreeDChart(int width, int height, int bgColor, int edgeColor, int raisedEffect)
                {
                        //
                        // initial settable attributes values
                        //
                        plotRegionCenterX = width / 2;
                        // The default plot box is centred on the chart, with half its width and
                        // height, and a depth equal to its width. For example, a 600x400 chart
                        // gives a centre of (300, 200), width 300, height 200 and depth 300.
                        plotRegionCenterY = height / 2;

                        plotWidth = width / 2;
                        plotHeight = height / 2;
                        plotDepth = width / 2;

                        //
                        // initial values
                        //
                        elevationAngle = 30;
                        rotationAngle = -45;
                        twistAngle = 0;
                        perspective = 12;

                        xyVisible = true;
                        yzVisible = true;
                        zxVisible = true;
                        xyWallThickness = defaultThickness;
                        yzWallThickness = defaultThickness;
                        zxWallThickness = defaultThickness;

                        xyWallColor = defaultXyColor;
                        yzWallColor = defaultXyColor;
                        zxWallColor = defaultXyColor;
                        wallBorderColor = defaultBorderColor;

                        xyBrightness = defaultXyBrightness;
                        yzBrightness = defaultYzBrightness;
                        zxBrightness = defaultZxBrightness;

                        //
                        // Create axes
                        //
                        xAxisObj = new Axis(this, Canvas, Formats);
                        xAxisObj.setAutoScale(0, 0, 0);
                        xAxisObj.setTickDensity(50, 10);
                        xAxisObj.setLabelStyle().setMargin(2, 2, 0, 0);
                        xAxisObj.setTitle(null, StringTable.GetMessage(21065), 8, Chart.TextColor).setAlignment(Chart.Center);
                        xAxisObj.setLabelGap(3);
                        xAxisObj.setTickLength(0, 0);

                        yAxisObj = new Axis(this, Canvas, Formats);
                        yAxisObj.setAutoScale(0, 0, 0);
                        yAxisObj.setTickDensity(50, 10);
                        yAxisObj.setLabelStyle().setMargin(2, 2, 0, 0);
                        yAxisObj.setTitle(null, StringTable.GetMessage(21065), 8, Chart.TextColor).setAlignment(Chart.Center);
                        yAxisObj.setLabelGap(3);
                        yAxisObj.setTickLength(0, 0);

                        zAxisObj = new Axis(this, Canvas, Formats);
                        zAxisObj.setAutoScale(0, 0, 0);
                        zAxisObj.setTickDensity(20);
                        zAxisObj.setLabelStyle().setMargin(2, 2, 0, 0);
                        zAxisObj.setTitle(null, StringTable.GetMessage(21065), 8, Chart.TextColor).setAlignment(Chart.Left);
                        zAxisObj.setLabelGap(3);
                        zAxisObj.setTickLength(0, 0);

                        cAxis = new ColorAxis(this, Canvas, Formats);
                        // The colour axis is synchronised with the z axis, which is the vertical
                        // value axis.
                        cAxis.syncAxis(zAxisObj);
                        cAxis.DrawTickMarks(6);
                        cAxis.setAxisBorder(Chart.Transparent, Chart.cylinderEffect());
                        // A negative length stays in place until LayoutElements replaces it with
                        // the plot height.
                        cAxis.setLength(-1);

                        //
                        // Default settings for z-axis positions
                        //
                        zPos = Chart.Top;
                        // The projection stays null until LayoutElements. The coordinate getters
                        // check for that.
                        projection = null;

                        //
                        // Default grid colors
                        //
                        mjrXGridColor = defaultMajorGridColor;
                        mjrYGridColor = defaultMajorGridColor;
                        mjrZGridColor = defaultMajorGridColor;
                        minXGridColor = defaultMinorGridColor;
                        minYGridColor = defaultMinorGridColor;
                        minZGridColor = defaultMinorGridColor;

                        // These calls come after the axes are created and every field has its
                        // default.
                        setSize(width, height);
                        setBackground(bgColor, edgeColor, raisedEffect);
                }

                internal ThreeDChart(int width, int height, int bgColor, int edgeColor) : this(width, height, bgColor,
                    edgeColor, 0)
                {
                }

                internal ThreeDChart(int width, int height, int bgColor) : this(width, height, bgColor, Chart.Transparent, 0)
                {
                }

                internal ThreeDChart(int width, int height) : this(width, height, Chart.BackgroundColor, Chart.Transparent, 0)
                {
                }

                /// <summary>
                /// Sets the plot region for the chart.
                /// </summary>
                /// <param name="cx">The x coordinate of the center of the plot region.</param>
                /// <param name="cy">The y coordinate of the center of the plot region.</param>
                /// <param name="xWidth">The width of the plot region.</param>
                /// <param name="yDepth">The depth of the plot region.</param>
                /// <param name="zHeight">The height of the plot region.</param>
                public virtual void setPlotRegion(int cx, int cy, int xWidth, int yDepth, int zHeight)
                {
                        plotRegionCenterX = cx;
                        plotRegionCenterY = cy;
                        // The parameters arrive as width, depth, height. The vertical extent is
                        // the height, which carries data z, and the depth carries data y.
                        plotWidth = xWidth;
                        plotHeight = zHeight;
                        plotDepth = yDepth;
                }

                /// <summary>
                /// Sets the color axis with the specified pos, length and orientation.
                /// </summary>
                /// <param name="x">The x coordinate of the color axis.</param>
                /// <param name="y">The y coordinate of the color axis.</param>
                /// <param name="alignment">The alignment of the color axis.</param>
                /// <param name="length">The length of the color axis. Normally a
                /// non-zero positive value in pixels. Can also be Chart.AutoGrow
                /// to automatically extend the color axis to the edge of the chart.</param>
                /// <param name="orientation">The orientation of the color
                /// axis.</param>
                /// <returns>The ColorAxis object.</returns>
                public virtual ColorAxis setColorAxis(int x, int y, int alignment, int length, int orientation)
                {
                        // This configures the same object that colorAxis returns, with no copy
                        // made. A negative length here is later replaced by the plot height.
                        ColorAxis ret = colorAxis();
                        ret.setAxisPos(x, y, alignment);
                        ret.setLength(length);
                        ret.DrawTickMarks(orientation);
                        return ret;
                }

                /// <summary>
                /// Gets the x-Axis object.
                /// </summary>
                /// <returns>The x-Axis object.</returns>
                public virtual Axis xAxis()
                {
                        return xAxisObj;
                }

                /// <summary>
                /// Gets the y-Axis object.
                /// </summary>
                /// <returns>The y-Axis object.</returns>
                public virtual Axis yAxis()
                {
                        return yAxisObj;
                }

                /// <summary>
                /// Gets the z-Axis object.
                /// </summary>
                /// <returns>The z-Axis object.</returns>
                public virtual Axis zAxis()
                {
                        return zAxisObj;
                }

                /// <summary>
                /// Gets the ColorAxis object.
                /// </summary>
                /// <returns>The ColorAxis object.</returns>
                public virtual ColorAxis colorAxis()
                {
                        return cAxis;
                }

                /// <summary>
                /// Specifies the side of the plot area that the z-axis should be on.
                /// </summary>
                /// <param name="pos">The position of the z-axis.</param>
                public virtual void setZAxisPos(int pos)
                {
                        zPos = pos;
                }

                /// <summary>
                /// Controls which of the three planes (on the x-y, y-z and z-x plane)
                /// is visible.
                /// </summary>
                /// <p>By default, all three planes are visible.
                /// <param name="xyVisible">True if the x-y plane is visible.</param>
                /// <param name="yzVisible">True if the y-z plane is visible.</param>
                /// <param name="zxVisible">True if the z-x plane is visible.</param>
                public virtual void setWallVisibility(bool xyVisible, bool yzVisible, bool zxVisible)
                {
                        this.xyVisible = xyVisible;
                        this.yzVisible = yzVisible;
                        this.zxVisible = zxVisible;
                }

                /// <summary>
                /// Sets the wall colors.
                /// </summary>
                /// <param name="xyColor">The color of the x-y wall. Use Transparent for
                /// transparent x-y wall.</param>
                /// <param name="yzColor">The color of the y-z wall. Use Transparent for
                /// transparent y-z wall. The default is the same as xyColor.</param>
                /// <param name="zxColor">The color of the z-x wall. Use Transparent for
                /// transparent z-x wall. The default is the same as yzColor.</param>
                /// <param name="borderColor">The color of the wall borders.
                /// Set to NoColor to remove wall borders.</param>
                public virtual void setWallColor(int xyColor, int yzColor, int zxColor, int borderColor)
                {
                        // -1 means "not given". A missing y-z colour copies xy, and a missing z-x
                        // colour copies the resolved y-z. So setWallColor(c) sets all three walls
                        // to c. A colour that is still -1 leaves the stored value unchanged, which
                        // means -1 itself can never be stored.
                        if (yzColor == -1)
                        {
                                yzColor = xyColor;
                        }

                        if (zxColor == -1)
                        {
                                zxColor = yzColor;
                        }

                        if (xyColor != -1)
                        {
                                xyWallColor = xyColor;
                        }

                        if (yzColor != -1)
                        {
                                yzWallColor = yzColor;
                        }

                        if (zxColor != -1)
                        {
                                zxWallColor = zxColor;
                        }

                        if (borderColor != -1)
                        {
                                wallBorderColor = borderColor;
                        }
                }

                /// <summary>
                /// Sets the wall colors.
                /// </summary>
                /// <param name="xyColor">The color of the x-y wall. Use Transparent for
                /// transparent x-y wall.</param>
                /// <param name="yzColor">The color of the y-z wall. Use Transparent for
                /// transparent y-z wall. The default is the same as xyColor.</param>
                /// <param name="zxColor">The color of the z-x wall. Use Transparent for
                /// transparent z-x wall. The default is the same as yzColor.</param>
                public virtual void setWallColor(int xyColor, int yzColor, int zxColor)
                {
                        setWallColor(xyColor, yzColor, zxColor, -1);
                }

                /// <summary>
                /// Sets the wall colors.
                /// </summary>
                /// <param name="xyColor">The color of the x-y wall. Use Transparent for
                /// transparent x-y wall.</param>
                /// <param name="yzColor">The color of the y-z wall. Use Transparent for
                /// transparent y-z wall. The default is the same as xyColor.</param>
                public virtual void setWallColor(int xyColor, int yzColor)
                {
                        setWallColor(xyColor, yzColor, -1, -1);
                }

                /// <summary>
                /// Sets the wall colors.
                /// </summary>
                /// <param name="xyColor">The color of the x-y wall. Use Transparent for
                /// transparent x-y wall.</param>
                public virtual void setWallColor(int xyColor)
                {
                        setWallColor(xyColor, -1, -1, -1);
                }

                /// <summary>
                /// Sets the wall thickness.
                /// </summary>
                /// <param name="xyThickness">The wall thickness in the z direction for the
                /// x-y wall in pixels. Use 0 for zero thickness, and -1 for default.</param>
                /// <param name="yzThickness">The wall thickness in the x direction for the
                /// y-z wall in pixels. Use 0 for zero thickness, and -1 for default.</param>
                /// <param name="zxThickness">The wall thickness in the y direction for the
                /// z-x wall in pixels. Use 0 for zero thickness, and -1 for default.</param>
                public virtual void setWallThickness(int xyThickness, int yzThickness, int zxThickness)
                {
                        // The cascade works like the colour setter, with -1 inheriting the
                        // previous wall's value. Any value that ends up negative leaves the stored
                        // thickness unchanged. For example, (-1, 8) keeps xy and sets y-z and z-x
                        // to 8, while (5) sets all three to 5.
                        if (yzThickness == -1)
                        {
                                yzThickness = xyThickness;
                        }

                        if (zxThickness == -1)
                        {
                                zxThickness = yzThickness;
                        }

                        if (xyThickness >= 0)
                        {
                                xyWallThickness = xyThickness;
                        }

                        if (yzThickness >= 0)
                        {
                                yzWallThickness = yzThickness;
                        }

                        if (zxThickness >= 0)
                        {
                                zxWallThickness = zxThickness;
                        }
                }

                /// <summary>
                /// Sets the wall thickness.
                /// </summary>
                /// <param name="xyThickness">The wall thickness in the z direction for the
                /// x-y wall in pixels. Use 0 for zero thickness, and -1 for default.</param>
                /// <param name="yzThickness">The wall thickness in the x direction for the
                /// y-z wall in pixels. Use 0 for zero thickness, and -1 for default.</param>
                public virtual void setWallThickness(int xyThickness, int yzThickness)
                {
                        setWallThickness(xyThickness, yzThickness, -1);
                }

                /// <summary>
                /// Sets the wall thickness.
                /// </summary>
                /// <param name="xyThickness">The wall thickness in the z direction for the
                /// x-y wall in pixels. Use 0 for zero thickness, and -1 for default.</param>
                public virtual void setWallThickness(int xyThickness)
                {
                        setWallThickness(xyThickness, -1, -1);
                }

                /// <summary>
                /// Sets the grid colors for the three walls: x-y, y-z and z-x. Each wall
                /// can be divided into major and minor grids. There are grid lines for each
                /// major tick and each minor tick on the axes in the respective wall.
                /// </summary>
                /// <param name="majorXGridColor">The colors of major grid lines parallel to the
                /// x-axis.</param>
                /// <param name="majorYGridColor">The colors of major grid lines parallel to the
                /// y-axis.</param>
                /// <param name="majorZGridColor">The colors of major grid lines parallel to the
                /// z-axis.</param>
                /// <param name="minorXGridColor">The colors of minor grid lines parallel to the
                /// x-axis.</param>
                /// <param name="minorYGridColor">The colors of minor grid lines parallel to the
                /// y-axis.</param>
                /// <param name="minorZGridColor">The colors of minor grid lines parallel to the
                /// z-axis.</param>
                public virtual void setWallGrid(int majorXGridColor, int majorYGridColor, int majorZGridColor,
                    int minorXGridColor, int minorYGridColor, int minorZGridColor)
                {
                        // A missing major Y copies major X, and a missing major Z copies the
                        // resolved major Y. Each missing minor copies its own resolved major. So
                        // setWallGrid(c) sets all six colours to c. Anything still -1 leaves the
                        // stored colour unchanged.
                        if (majorYGridColor == -1)
                        {
                                majorYGridColor = majorXGridColor;
                        }

                        if (majorZGridColor == -1)
                        {
                                majorZGridColor = majorYGridColor;
                        }

                        if (minorXGridColor == -1)
                        {
                                minorXGridColor = majorXGridColor;
                        }

                        if (minorYGridColor == -1)
                        {
                                minorYGridColor = majorYGridColor;
                        }

                        if (minorZGridColor == -1)
                        {
                                minorZGridColor = majorZGridColor;
                        }

                        if (majorXGridColor != -1)
                        {
                                mjrXGridColor = majorXGridColor;
                        }

                        if (majorYGridColor != -1)
                        {
                                mjrYGridColor = majorYGridColor;
                        }

                        if (majorZGridColor != -1)
                        {
                                mjrZGridColor = majorZGridColor;
                        }

                        if (minorXGridColor != -1)
                        {
                                minXGridColor = minorXGridColor;
                        }

                        if (minorYGridColor != -1)
                        {
                                minYGridColor = minorYGridColor;
                        }

                        if (minorZGridColor != -1)
                        {
                                minZGridColor = minorZGridColor;
                        }
                }

                /// <summary>
                /// Sets the grid colors for the three walls: x-y, y-z and z-x. Each wall
                /// can be divided into major and minor grids. There are grid lines for each
                /// major tick and each minor tick on the axes in the each wall.
                /// </summary>
                /// <param name="majorXGridColor">The colors of major grid lines parallel to the
                /// x-axis.</param>
                /// <param name="majorYGridColor">The colors of major grid lines parallel to the
                /// y-axis.</param>
                /// <param name="majorZGridColor">The colors of major grid lines parallel to the
                /// z-axis.</param>
                /// <param name="minorXGridColor">The colors of minor grid lines parallel to the
                /// x-axis.</param>
                /// <param name="minorYGridColor">The colors of minor grid lines parallel to the
                /// y-axis.</param>
                public virtual void setWallGrid(int majorXGridColor, int majorYGridColor, int majorZGridColor,
                    int minorXGridColor, int minorYGridColor)
                {
                        setWallGrid(majorXGridColor, majorYGridColor, majorZGridColor, minorXGridColor, minorYGridColor, -1);
                }

                /// <summary>
                /// Sets the grid colors for the three walls: x-y, y-z and z-x. Each wall
                /// can be divided into major and minor grids. There are grid lines for each
                /// major tick and each minor tick on the axes in the each wall.
                /// </summary>
                /// <param name="majorXGridColor">The colors of major grid lines parallel to the
                /// x-axis.</param>
                /// <param name="majorYGridColor">The colors of major grid lines parallel to the
                /// y-axis.</param>
                /// <param name="majorZGridColor">The colors of major grid lines parallel to the
                /// z-axis.</param>
                /// <param name="minorXGridColor">The colors of minor grid lines parallel to the
                /// x-axis.</param>
                public virtual void setWallGrid(int majorXGridColor, int majorYGridColor, int majorZGridColor,
                    int minorXGridColor)
                {
                        setWallGrid(majorXGridColor, majorYGridColor, majorZGridColor, minorXGridColor, -1, -1);
                }

                /// <summary>
                /// Sets the grid colors for the three walls: x-y, y-z and z-x. Each wall
                /// can be divided into major and minor grids. There are grid lines for each
                /// major tick and each minor tick on the axes in the each wall.
                /// </summary>
                /// <param name="majorXGridColor">The colors of major grid lines parallel to the
                /// x-axis.</param>
                /// <param name="majorYGridColor">The colors of major grid lines parallel to the
                /// y-axis.</param>
                /// <param name="majorZGridColor">The colors of major grid lines parallel to the
                /// z-axis.</param>
                public virtual void setWallGrid(int majorXGridColor, int majorYGridColor, int majorZGridColor)
                {
                        setWallGrid(majorXGridColor, majorYGridColor, majorZGridColor, -1, -1, -1);
                }

                /// <summary>
                /// Sets the grid colors for the three walls: x-y, y-z and z-x. Each wall
                /// can be divided into major and minor grids. There are grid lines for each
                /// major tick and each minor tick on the axes in the each wall.
                /// </summary>
                /// <param name="majorXGridColor">The colors of major grid lines parallel to the
                /// x-axis.</param>
                /// <param name="majorYGridColor">The colors of major grid lines parallel to the
                /// y-axis.</param>
                public virtual void setWallGrid(int majorXGridColor, int majorYGridColor)
                {
                        setWallGrid(majorXGridColor, majorYGridColor, -1, -1, -1, -1);
                }

                /// <summary>
                /// Sets the grid colors for the three walls: x-y, y-z and z-x. Each wall
                /// can be divided into major and minor grids. There are grid lines for each
                /// major tick and each minor tick on the axes in the each wall.
                /// </summary>
                /// <param name="majorXGridColor">The colors of major grid lines parallel to the
                /// x-axis.</param>
                public virtual void setWallGrid(int majorXGridColor)
                {
                        setWallGrid(majorXGridColor, -1, -1, -1, -1, -1);
                }

                /// <summary>
                /// Sets the viewing angle of the 3D projection.
                /// </summary>
                /// <param name="elevation">The elevation angle in degrees.</param>
                /// <param name="rotation">The rotation angle in degrees.</param>
                /// <param name="twist">The twist angle in degrees.</param>
                public virtual void setViewAngle(double elevation, double rotation, double twist)
                {
                        if (elevation != Chart.NoValue)
                        {
                                elevationAngle = elevation;
                        }

                        if (rotation != Chart.NoValue)
                        {
                                // The rotation is stored negated. The constructor default of -45
                                // therefore matches a rotation argument of 45.
                                rotationAngle = -rotation;
                        }

                        if (twist != Chart.NoValue)
                        {
                                twistAngle = twist;
                        }
                }

                /// <summary>
                /// Sets the viewing angle of the 3D projection.
                /// </summary>
                /// <param name="elevation">The elevation angle in degrees.</param>
                /// <param name="rotation">The rotation angle in degrees.</param>
                public virtual void setViewAngle(double elevation, double rotation)
                {
                        // Twist is passed as 0, not NoValue, so this overload resets any earlier
                        // twist.
                        setViewAngle(elevation, rotation, 0);
                }

                /// <summary>
                /// Sets the viewing angle of the 3D projection.
                /// </summary>
                /// <param name="elevation">The elevation angle in degrees.</param>
                public virtual void setViewAngle(double elevation)
                {
                        // Rotation and twist are passed as 0, so both are reset to 0 rather than
                        // kept.
                        setViewAngle(elevation, 0, 0);
                }

                /// <summary>
                /// Sets the perspective level.
                /// </summary>
                /// <param name="perspective">The perspective level. Scaled between 0 and
                /// 100. The default is 12. Use 0 for an orthographic projection.</param>
                public virtual void setPerspective(double perspective)
                {
                        // NoValue leaves the current perspective unchanged.
                        if (perspective != Chart.NoValue)
                        {
                                this.perspective = perspective;
                        }
                }

                //
                // Projects a point given in axis scale into view space.
                //
                private Vector3 getViewPoint(double x, double y, double z)
                {
                        // Data x runs along the view width, and data z along the vertical view
                        // axis. Data y runs along the depth, reversed from the axis length. For
                        // example, a y-axis length of 200 and a pixel value of 50 give a view
                        // depth of 150.
                        Vector3 viewPoint = new Vector3(xAxisObj.ToPixelValue(x), zAxisObj.ToPixelValue(z),
                            yAxisObj.GetLengthValue() - yAxisObj.ToPixelValue(y));
                        return projection.ProjectPoint(viewPoint);
                }

                /// <summary>
                /// Get the x coordinate of a given (x, y, z) position in the 3D chart.
                /// </summary>
                /// <param name="xValue">The x coordinate value in axis scale.</param>
                /// <param name="yValue">The y coordinate value in axis scale.</param>
                /// <param name="zValue">The z coordinate value in axis scale.</param>
                /// <returns>The x coordinate of the point.</returns>
                public virtual int getXCoor(double xValue, double yValue, double zValue)
                {
                        // Before LayoutElements has run there is no projection, and 0 is returned.
                        // A real coordinate of 0 looks the same.
                        if (projection == null)
                        {
                                return 0;
                        }

                        // The screen position is rounded before the int cast, not truncated.
                        return (int)MathUtil.Round(projection.MapToScreenX(getViewPoint(xValue, yValue, zValue).X));
                }

                /// <summary>
                /// Get the y coordinate of a given (x, y, z) position in the 3D chart.
                /// </summary>
                /// <param name="xValue">The x coordinate value in axis scale.</param>
                /// <param name="yValue">The y coordinate value in axis scale.</param>
                /// <param name="zValue">The z coordinate value in axis scale.</param>
                /// <returns>The y coordinate of the point.</returns>
                public virtual int getYCoor(double xValue, double yValue, double zValue)
                {
                        if (projection == null)
                        {
                                return 0;
                        }

                        return (int)MathUtil.Round(projection.MapToScreenY(getViewPoint(xValue, yValue, zValue).Y));
                }

                internal override void LayoutLegendContent()
                {
                }

                //
                // Now we can calculate the projection
                //
                internal override void LayoutElements()
                {
                        projection = new Mesh();
                        // Centring the box on the origin makes the rotation pivot about the box
                        // centre. ScaleAndOffset then places that centre at plotRegionCenterX,
                        // plotRegionCenterY.
                        projection.Translate(-plotWidth / 2.0, -plotHeight / 2.0, -plotDepth / 2.0);

                        //
                        // Rotate the plot area according to the 3D rotation angles
                        //
                        double tempElevation = elevationAngle;
                        // Only exactly 90 and 270 are nudged off the vertical view. Equivalent
                        // angles such as -90 or 450 pass through unchanged.
                        if (tempElevation == 90)
                        {
                                tempElevation = 89.999;
                        }
                        else if (tempElevation == 270)
                        {
                                tempElevation = 269.999;
                        }

                        // The angles are in degrees and all are negated before rotating.
                        // rotationAngle already holds the negated argument of setViewAngle, so the
                        // matrix rotates by the value the caller passed.
                        Matrix3 m = new Matrix3().RotateZ(MathUtil.DegToRad(-twistAngle))
                            .RotateX(MathUtil.DegToRad(-tempElevation))
                            .RotateY(MathUtil.DegToRad(-rotationAngle));
                        projection.Rotate(m);

                        // A zero distance means perspective 0, and the view distance is left unset
                        // for that case.
                        double viewDistance = wallDepth();
                        if (viewDistance != 0)
                        {
                                projection.SetViewDistance(viewDistance);
                        }

                        // The -1 Y scale turns the upward view axis into screen Y, which grows
                        // downward.
                        projection.ScaleAndOffset(1, -1, plotRegionCenterX, plotRegionCenterY);

                        //
                        // Calculates the length of the axes
                        //
                        xAxisObj.setLength(plotWidth);
                        yAxisObj.setLength(plotDepth);
                        zAxisObj.setLength(plotHeight);
                        // A negative colour-axis length means "not set". The constructor's -1
                        // therefore becomes the plot height here, while a length set by the caller
                        // is kept.
                        if (cAxis.GetLengthValue() < 0)
                        {
                                cAxis.setLength(plotHeight);
                        }

                        // This must come last, because the axes are laid out using the lengths set
                        // just above.
                        LayoutAxes();
                }

                internal override void PrepareDrawing()
                {
                        //
                        // Gather the coordinates of the eight corners of the 3D plot region
                        //
                        Vector3 c000 = projection.AddFixedPoint(0, 0, 0);
                        Vector3 c100 = projection.AddFixedPoint(plotWidth, 0, 0);
                        Vector3 c010 = projection.AddFixedPoint(0, plotHeight, 0);
                        Vector3 c001 = projection.AddFixedPoint(0, 0, plotDepth);
                        Vector3 c101 = projection.AddFixedPoint(plotWidth, 0, plotDepth);
                        Vector3 c110 = projection.AddFixedPoint(plotWidth, plotHeight, 0);
                        Vector3 c011 = projection.AddFixedPoint(0, plotHeight, plotDepth);
                        Vector3 c111 = projection.AddFixedPoint(plotWidth, plotHeight, plotDepth);

                        //
                        // Copies of the corners before projection. Bit 0 of the index selects
                        // the height, bit 1 the depth and bit 2 the width.
                        //
                        Vector3[] cs = new Vector3[]
                        {
                                c000.Clone(), c010.Clone(), c001.Clone(), c011.Clone(),
                                c100.Clone(), c110.Clone(), c101.Clone(), c111.Clone()
                        };
                        // The cs clones have to be taken before this call. ps holds the very
                        // objects given to AddFixedPoint, which are read as projected values after
                        // it.
                        projection.ApplyAllTransforms();
                        Vector3[] ps = new Vector3[] { c000, c010, c001, c011, c100, c110, c101, c111 };

                        //
                        // Get the corner that is closest to the viewer as the origin of the
                        // 3D coordinate system. This gives the best view direction for the
                        // plot region.
                        //
                        int frontCorner = 0;
                        // The strict < means a tie in depth keeps the lowest corner index.
                        for (int i = 1; i < ps.Length; ++i)
                        {
                                if (ps[i].Z < ps[frontCorner].Z)
                                {
                                        frontCorner = i;
                                }
                        }

                        // The front corner is compared with the corner that shares its height but
                        // has the opposite width and depth. If both project to the same Y, the
                        // corner with the opposite height decides instead.
                        bool normalView = ps[frontCorner].Y != ps[frontCorner ^ 0x06].Y
                            ? ps[frontCorner].Y < ps[frontCorner ^ 0x06].Y
                            : ps[frontCorner].Y > ps[frontCorner ^ 0x01].Y;

                        // flipX is the parity of the front corner's three index bits, XORed with
                        // normalView. For example, front corner 3 has two bits set, so flipX
                        // equals normalView.
                        bool flipX = ((frontCorner & 0x01) != 0) ^ ((frontCorner & 0x02) != 0) ^ ((frontCorner & 0x04) != 0)
                            ^ normalView;

                        // The x axis sits at the front corner's height but on the depth side
                        // opposite the front corner.
                        xAxisObj.SetTickStyle(0, (frontCorner & 0x01) != 0 ? plotHeight : 0,
                            (frontCorner & 0x02) != 0 ? 0 : plotDepth);
                        xAxisObj.DrawTickMarks(flipX ? 1 : -1);

                        // The y axis sits on the width side opposite the front corner, at the
                        // front corner's height.
                        yAxisObj.SetTickStyle((frontCorner & 0x04) != 0 ? 0 : plotWidth,
                            (frontCorner & 0x01) != 0 ? plotHeight : 0, plotDepth);
                        yAxisObj.DrawTickMarks(flipX ? -4 : 4);

                        // base0 and xz are the bottom ends (height 0) of two diagonally opposite
                        // vertical edges of the plot box, and the z axis is placed on one of them.
                        // For example, width 300 and depth 200 give base0 = (0, 0, 200) and xz =
                        // (300, 0, 0).
                        Vector3 base0 = new Vector3((frontCorner & 0x02) == 0 ? 0 : plotWidth, 0,
                            (frontCorner & 0x04) == 0 ? plotDepth : 0);
                        Vector3 xz = new Vector3(plotWidth - base0.X, 0, plotDepth - base0.Z);
                        bool flipZ = ((frontCorner & 0x04) == 0) ^ ((frontCorner & 0x02) == 0);
                        if (!zxVisible)
                        {
                                // matrix is the same object as xz or base0, since Vector3 is a
                                // reference type here (the offsets below are assigned null).
                                // Writing X therefore moves that z-axis candidate edge onto the
                                // front corner's width coordinate while the z-x wall is hidden.
                                // This has to run before zOnFarEdge and SetTickStyle read base0
                                // and xz.
                                Vector3 matrix = !flipZ ? xz : base0;
                                matrix.X = cs[frontCorner].X;
                        }

                        if (!yzVisible)
                        {
                                // This also writes through to base0 or xz, moving the candidate
                                // onto the front corner's depth coordinate while the y-z wall is
                                // hidden. When both walls are hidden, both writes apply.
                                Vector3 matrix1 = !flipZ ? base0 : xz;
                                matrix1.Z = cs[frontCorner].Z;
                        }

                        //
                        // Choose the vertical edge for the z-axis
                        //
                        bool zOnFarEdge;
                        // Only Left and Right compare projected X. Top, Bottom and any other value
                        // compare projected depth, and only Bottom inverts the result.
                        if (zPos == Chart.Left || zPos == Chart.Right)
                        {
                                // Clones are transformed so that base0 and xz stay in model
                                // coordinates for SetTickStyle, whatever TransformPoint does to
                                // its argument.
                                double d = projection.TransformPoint(base0.Clone()).X;
                                zOnFarEdge = d < projection.TransformPoint(xz.Clone()).X ^ zPos == Chart.Left;
                        }
                        else
                        {
                                // Adding 0.000001 to base0's depth makes an exact or near tie
                                // count as "not less". With the default Top, that tie picks base0.
                                double d1 = projection.TransformPoint(base0.Clone()).Z + 0.000001;
                                zOnFarEdge = d1 < projection.TransformPoint(xz.Clone()).Z ^ zPos == Chart.Bottom;
                        }

                        Vector3 zPosPoint = zOnFarEdge ? xz : base0;
                        // base0 or xz may have been moved onto the front corner above. The
                        // coordinates are truncated to int.
                        zAxisObj.SetTickStyle((int)zPosPoint.X, (int)zPosPoint.Y, (int)zPosPoint.Z);
                        // The z axis goes on the z-x wall only when that wall is visible, and
                        // either the y-z wall is hidden or flipZ and zOnFarEdge differ. When both
                        // vertical walls are hidden, no z labels are drawn below, and neither is
                        // the z-axis line.
                        bool zOnZxWall = zxVisible & (!yzVisible | (flipZ ^ zOnFarEdge));
                        zAxisObj.DrawTickMarks(zOnZxWall ? 3 : 2);

                        //
                        // Corners of the plot region relative to the front corner
                        //
                        Vector3 corner0 = cs[frontCorner];
                        // Each cornerN is the corner whose index differs from the front corner by
                        // the bits of N. So corner4 and corner5 differ only in height, corner4 and
                        // corner6 only in depth, and corner2 and corner6 only in width.
                        Vector3 corner1 = cs[frontCorner ^ 0x01];
                        Vector3 corner2 = cs[frontCorner ^ 0x02];
                        Vector3 corner3 = cs[frontCorner ^ 0x03];
                        Vector3 corner4 = cs[frontCorner ^ 0x04];
                        Vector3 corner5 = cs[frontCorner ^ 0x05];
                        Vector3 corner6 = cs[frontCorner ^ 0x06];

                        //
                        // Thickness vectors of the walls
                        //
                        int xyThickness = xyVisible ? xyWallThickness : 0;
                        int zxThickness = zxVisible ? zxWallThickness : 0;
                        int yzThickness = yzVisible ? yzWallThickness : 0;
                        // The xy wall thickness is a vector of xyThickness model pixels pointing
                        // from the opposite height face toward the front corner's height, so it
                        // extends past the box. A hidden wall or zero thickness gives null, which
                        // tells drawWallThickness to skip that face.
                        Vector3 xyOffset = xyThickness == 0 ? null : corner4
                            .Clone()
                            .AddScaled(corner5, -1)
                            .Normalize()
                            .Scale(xyThickness);

                        // This is the same construction along the depth direction for the z-x
                        // wall.
                        Vector3 zxOffset = zxThickness == 0 ? null : corner4
                            .Clone()
                            .AddScaled(corner6, -1)
                            .Normalize()
                            .Scale(zxThickness);

                        // This is the same construction along the width direction for the y-z
                        // wall.
                        Vector3 yzOffset = yzThickness == 0 ? null : corner2
                            .Clone()
                            .AddScaled(corner6, -1)
                            .Normalize()
                            .Scale(yzThickness);

                        // The mod is truncated to an int. Elevations whose remainder is below 45
                        // or above 315 always draw the top-edge thickness before the labels. For
                        // example, the default 30 gives 30, so topEdgeFirst is true. Between 45
                        // and 315 the result depends on the InRange test, which is applied to
                        // elevationAngle itself and not to the remainder.
                        int elevationType = (int)MathUtil.Mod(elevationAngle, 360);
                        bool topEdgeFirst = elevationType >= 45 && elevationType <= 315
                            ? MathUtil.InRange(135, elevationAngle, 225)
                            : true;
                        // When topEdgeFirst is false, this thickness is drawn after the labels
                        // instead.
                        if (topEdgeFirst)
                        {
                                drawWallThickness(corner5, corner1, corner3, zxOffset, yzOffset, zxWallColor, yzWallColor,
                                    xyBrightness);
                        }

                        // The two side thickness pairs are painted in an order set by the
                        // projected depth of corners fc^4 and fc^2. The pair painted second covers
                        // the first where they overlap, so swapping the branches changes which
                        // face shows.
                        if (ps[frontCorner ^ 0x04].Z <= ps[frontCorner ^ 0x02].Z)
                        {
                                drawWallThickness(corner6, corner4, corner5, xyOffset, zxOffset, xyWallColor,
                                    zxWallColor, yzBrightness);

                                drawWallThickness(corner6, corner2, corner3, xyOffset, yzOffset, xyWallColor, yzWallColor,
                                    zxBrightness);
                        }
                        else
                        {
                                drawWallThickness(corner6, corner2, corner3, xyOffset, yzOffset, xyWallColor, yzWallColor,
                                    zxBrightness);

                                drawWallThickness(corner6, corner4, corner5, xyOffset, zxOffset, xyWallColor, zxWallColor,
                                    yzBrightness);
                        }

                        //
                        // Draw the x-axis
                        //
                        if (xyVisible)
                        {
                                xAxisObj.DrawLabels(projection, xyWallThickness);
                        }

                        //
                        // Draw the y-axis
                        //
                        if (xyVisible)
                        {
                                yAxisObj.DrawLabels(projection, xyWallThickness);
                        }

                        //
                        // Draw the z-axis
                        //
                        if (zOnZxWall && zxVisible)
                        {
                                zAxisObj.DrawLabels(projection, zxWallThickness);
                        }

                        if (!zOnZxWall && yzVisible)
                        {
                                zAxisObj.DrawLabels(projection, yzWallThickness);
                        }

                        if (!topEdgeFirst)
                        {
                                drawWallThickness(corner5, corner1, corner3, zxOffset, yzOffset, zxWallColor, yzWallColor,
                                    xyBrightness);
                        }

                        //
                        // Draw the background walls
                        //
                        if (xyVisible)
                        {
                                // Each wall is the face through corner0 that keeps one of the
                                // front corner's bits. The xy wall keeps its height, z-x keeps its
                                // depth and y-z keeps its width.
                                polygon(corner0, corner2, corner6, corner4, Chart.Transparent, xyWallColor);
                        }

                        if (zxVisible)
                        {
                                polygon(corner0, corner1, corner5, corner4, Chart.Transparent, zxWallColor);
                        }

                        if (yzVisible)
                        {
                                polygon(corner0, corner1, corner3, corner2, Chart.Transparent, yzWallColor);
                        }

                        // Everything painted after this point covers these layers. Grids and
                        // borders therefore appear over them.
                        DrawLayers(8191);

                        //
                        // Draws the grids for the x-axis.
                        //
                        object[] xAxisGrid = xAxisObj.GetTickPixelsAndFlags();
                        // The pixel array and the minor flags are read by the same index, so the
                        // axis must return both arrays with the same length.
                        double[] xTicks = (double[])xAxisGrid[0];
                        bool[] xTickIsMinor = (bool[])xAxisGrid[1];
                        for (int i = 0; i < xTicks.Length; ++i)
                        {
                                double val = xTicks[i];
                                bool isMinor = xTickIsMinor[i];
                                int color = isMinor ? minXGridColor : mjrXGridColor;
                                int width = isMinor ? gridWidth : gridWidth;

                                perspectiveGrid(val, frontCorner, color, width);
                        }

                        //
                        // Draws the grids for the z-axis.
                        //
                        object[] zAxisGrid = zAxisObj.GetTickPixelsAndFlags();
                        double[] zTicks = (double[])zAxisGrid[0];
                        bool[] zTickIsMinor = (bool[])zAxisGrid[1];
                        for (int i = 0; i < zTicks.Length; ++i)
                        {
                                double val = zTicks[i];
                                bool isMinor = zTickIsMinor[i];
                                int color = isMinor ? minZGridColor : mjrZGridColor;
                                int width = isMinor ? gridWidth : gridWidth;

                                heightGrid(val, frontCorner, color, width);
                        }

                        //
                        // Draws the grids for the y-axis.
                        //
                        object[] yAxisGrid = yAxisObj.GetTickPixelsAndFlags();
                        double[] yTicks = (double[])yAxisGrid[0];
                        bool[] yTickIsMinor = (bool[])yAxisGrid[1];
                        for (int i = 0; i < yTicks.Length; ++i)
                        {
                                double val = yTicks[i];
                                bool isMinor = yTickIsMinor[i];
                                int color = isMinor ? minYGridColor : mjrYGridColor;
                                int width = isMinor ? gridWidth : gridWidth;

                                depthGrid(val, frontCorner, color, width);
                        }

                        //
                        // Draw the marks that go behind the chart content
                        //
                        Mark mark;
                        // Marks are read until the first null. Marks with drawOnTop set are left
                        // out here, so the ones drawn now sit under the later layers and the
                        // walls.
                        for (int i = 0; (mark = xAxisObj.GetMark(i)) != null; ++i)
                        {
                                if (mark.IsValueInRange() && mark.IsLineDrawable() && !mark.drawOnTop)
                                {
                                        perspectiveGrid(mark.dataValue, frontCorner, mark.lineColor, mark.lineWidth);
                                }
                        }

                        for (int i = 0; (mark = zAxisObj.GetMark(i)) != null; ++i)
                        {
                                if (mark.IsValueInRange() && mark.IsLineDrawable() && !mark.drawOnTop)
                                {
                                        heightGrid(mark.dataValue, frontCorner, mark.lineColor, mark.lineWidth);
                                }
                        }

                        for (int i = 0; (mark = yAxisObj.GetMark(i)) != null; ++i)
                        {
                                if (mark.IsValueInRange() && mark.IsLineDrawable() && !mark.drawOnTop)
                                {
                                        depthGrid(mark.dataValue, frontCorner, mark.lineColor, mark.lineWidth);
                                }
                        }

                        //
                        // Draw wall borders
                        //
                        if (xyVisible || zxVisible)
                        {
                                // Each box edge is drawn if any visible wall contains it. For
                                // example, the edge from the front corner to fc^4 is shared by the
                                // xy and z-x walls, so it is drawn when either is visible.
                                line(ps[frontCorner], ps[frontCorner ^ 0x04], wallBorderColor, 1);
                        }

                        if (xyVisible)
                        {
                                line(ps[frontCorner ^ 0x04], ps[frontCorner ^ 0x06], wallBorderColor, 1);
                        }

                        if (xyVisible)
                        {
                                line(ps[frontCorner ^ 0x06], ps[frontCorner ^ 0x02], wallBorderColor, 1);
                        }

                        if (xyVisible || yzVisible)
                        {
                                line(ps[frontCorner], ps[frontCorner ^ 0x02], wallBorderColor, 1);
                        }

                        if (yzVisible)
                        {
                                line(ps[frontCorner ^ 0x02], ps[frontCorner ^ 0x03], wallBorderColor, 1);
                        }

                        if (yzVisible)
                        {
                                line(ps[frontCorner ^ 0x03], ps[frontCorner ^ 0x01], wallBorderColor, 1);
                        }

                        if (yzVisible || zxVisible)
                        {
                                line(ps[frontCorner], ps[frontCorner ^ 0x01], wallBorderColor, 1);
                        }

                        if (zxVisible)
                        {
                                line(ps[frontCorner ^ 0x01], ps[frontCorner ^ 0x05], wallBorderColor, 1);
                        }

                        if (zxVisible)
                        {
                                line(ps[frontCorner ^ 0x05], ps[frontCorner ^ 0x04], wallBorderColor, 1);
                        }

                        //
                        // Draw the axis lines
                        //
                        if (xyVisible)
                        {
                                xAxisObj.DrawAxisLine(projection);
                        }

                        if (xyVisible)
                        {
                                yAxisObj.DrawAxisLine(projection);
                        }

                        // The z-axis line needs at least one vertical wall. The x and y axis lines
                        // need the xy wall.
                        if (zxVisible || yzVisible)
                        {
                                zAxisObj.DrawAxisLine(projection);
                        }

                        // This is painted after the grids, marks, borders and axis lines, so it
                        // covers them. DrawWallsFrom then receives the same front corner used for
                        // all the choices above.
                        DrawLayers(65534);
                        DrawWallsFrom(frontCorner);

                        cAxis.LayoutTitle();
                }

                /// <summary>
                /// Computes the viewing distance used for the perspective projection.
                /// </summary>
                /// <returns>The viewing distance, or 0 if there is no perspective.</returns>
                private double wallDepth()
                {
                        // The viewing distance grows as perspective shrinks: f/(f-1) equals
                        // (100+p)/p. For example, plotWidth 300, plotDepth 400 and perspective 12
                        // give baseLen = 500/2 = 250 and a distance of 1.12*250/0.12 ≈ 2333.
                        // Perspective 100 gives 2*250/1 = 500. A perspective of 0 returns 0 rather
                        // than dividing by zero.
                        double baseLen = Math
                            .Sqrt((double)(plotDepth * plotDepth + plotWidth * plotWidth)) / 2;
                        double f = 1 + perspective / 100;
                        return perspective != 0 ? f * baseLen / (f - 1) : 0;
                }

                //
                // Draw a polygon (plus edge and fill colors) through an array of points
                // in 3D space
                //
                private void polygon(Vector3[] points, int edgeColor, int fillColor)
                {
                        //
                        // Convert from 3D coordinates to 2D coordinates
                        //
                        double[] pointsX = new double[points.Length];
                        double[] pointsY = new double[pointsX.Length];
                        for (int i = 0; i < points.Length; ++i)
                        {
                                // Each point is cloned before projection, so corner vectors shared
                                // between several faces stay in model coordinates whatever
                                // ProjectPoint does to its argument.
                                Vector3 p = projection.ProjectPoint(points[i].Clone());
                                pointsX[i] = projection.MapToScreenX(p.X);
                                pointsY[i] = projection.MapToScreenY(p.Y);
                        }

                        //
                        // Draw the polygon
                        //
                        Canvas.polygon(pointsX, pointsY, edgeColor, fillColor);
                }

                //
                // Draw a 3D quadrilateral (plus edge and fill colors) from 4 points.
                //
                private void polygon(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, int edgeColor, int fillColor)
                {
                        polygon(new Vector3[4] { p1, p2, p3, p4 }, edgeColor, fillColor);
                }

                //
                // Draws the faces showing the thickness of two adjoining walls. The
                // edge p1-p2 is thickened by offset1 and the edge p2-p3 by offset2.
                //
                private void drawWallThickness(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 offset1, Vector3 offset2,
                    int color1, int color2, double brightness)
                {
                        // Both walls of this edge are hidden or have zero thickness, so there is
                        // nothing to draw.
                        if (offset2 == null && offset1 == null)
                        {
                                return;
                        }

                        // Equal colours are darkened once and used for both faces. Otherwise only
                        // the colours of faces that will be drawn are adjusted. Both cases happen
                        // before the single-face branches read color1 or color2.
                        if (color1 == color2)
                        {
                                color1 = color2 = Canvas.adjustBrightness(color1, brightness);
                        }
                        else
                        {
                                if (offset1 != null)
                                {
                                        color1 = Canvas.adjustBrightness(color1, brightness);
                                }

                                if (offset2 != null)
                                {
                                        color2 = Canvas.adjustBrightness(color2, brightness);
                                }
                        }

                        // With one offset missing, only one strip is drawn. Its 4-point outline is
                        // left open along p2-p1, which lies on the wall edge.
                        if (offset2 == null)
                        {
                                Vector3[] face = new Vector3[]
                                    { p1, p1.Clone().Add(offset1), p2.Clone().Add(offset1), p2 };
                                polygon(face, Chart.Transparent, color1);
                                polyline(face, wallBorderColor, 1);
                                return;
                        }

                        if (offset1 == null)
                        {
                                Vector3[] face = new Vector3[]
                                    { p2, p2.Clone().Add(offset2), p3.Clone().Add(offset2), p3 };
                                polygon(face, Chart.Transparent, color2);
                                polyline(face, wallBorderColor, 1);
                                return;
                        }

                        // When both faces exist and have the same colour, one hexagon covers both
                        // strips and the corner block between them. Only its outer rim, the first
                        // four points, is outlined; the inner edges lie along the wall edges,
                        // which get border lines elsewhere.
                        if (color1 == color2)
                        {
                                //
                                // Both faces have the same color, so draw them as one polygon.
                                //
                                Vector3[] face = new Vector3[]
                                {
                                        p1, p1.Clone().Add(offset1), p2.Clone().Add(offset1).Add(offset2),
                                        p3.Clone().Add(offset2), p3, p2
                                };
                                polygon(face, Chart.Transparent, color1);
                                Vector3[] border = new Vector3[] { face[0], face[1], face[2], face[3] };
                                polyline(border, wallBorderColor, 1);
                                return;
                        }

                        Vector3[] face1 = new Vector3[]
                            { p1, p1.Clone().Add(offset1), p2.Clone().Add(offset1), p2 };
                        polygon(face1, Chart.Transparent, color1);
                        polyline(face1, wallBorderColor, 1);

                        // The second face starts at p2+offset1 rather than p2, so it also fills
                        // the corner block of offset1 by offset2 that face1 leaves open. The two
                        // faces share the vertex p2+offset1.
                        Vector3[] face2 = new Vector3[]
                        {
                                p3, p3.Clone().Add(offset2), p2.Clone().Add(offset1).Add(offset2),
                                p2.Clone().Add(offset1)
                        };
                        polygon(face2, Chart.Transparent, color2);
                        polyline(face2, wallBorderColor, 1);
                }

                //
                // Draw a grid line for an x value on the visible walls.
                //
                private void perspectiveGrid(double x, int frontCorner, int color, int width)
                {
                        x = xAxisObj.ToPixelValue(x);
                        if (xyVisible)
                        {
                                int lineY = (frontCorner & 0x01) == 0 ? 0 : plotHeight;
                                // On the xy wall, the line runs along the depth at the front
                                // corner's height. On the z-x wall, it runs up the height at the
                                // front corner's depth.
                                line(x, lineY, 0, x, lineY, plotDepth, color, width);
                        }

                        if (zxVisible)
                        {
                                int lineZ = (frontCorner & 0x02) == 0 ? 0 : plotDepth;
                                line(x, 0, lineZ, x, plotHeight, lineZ, color, width);
                        }
                }

                //
                // Draw a grid line for a z value on the visible walls.
                //
                private void heightGrid(double z, int frontCorner, int color, int width)
                {
                        z = zAxisObj.ToPixelValue(z);
                        if (yzVisible)
                        {
                                int lineX = (frontCorner & 0x04) == 0 ? 0 : plotWidth;
                                // On the y-z wall, the line runs along the depth at the front
                                // corner's width. On the z-x wall, it runs across the width at the
                                // front corner's depth.
                                line(lineX, z, 0, lineX, z, plotDepth, color, width);
                        }

                        if (zxVisible)
                        {
                                int lineZ = (frontCorner & 0x02) == 0 ? 0 : plotDepth;
                                line(0, z, lineZ, plotWidth, z, lineZ, color, width);
                        }
                }

                //
                // Draw a grid line for a y value on the visible walls.
                //
                private void depthGrid(double y, int frontCorner, int color, int width)
                {
                        // This uses the same reversal as getViewPoint, so depth grid lines land
                        // where data points with that y value are placed. For example, length 200
                        // and pixel 30 give 170.
                        y = yAxisObj.GetLengthValue() - yAxisObj.ToPixelValue(y);
                        if (yzVisible)
                        {
                                int lineX = (frontCorner & 0x04) == 0 ? 0 : plotWidth;
                                line(lineX, 0, y, lineX, plotHeight, y, color, width);
                        }

                        if (xyVisible)
                        {
                                int lineY = (frontCorner & 0x01) == 0 ? 0 : plotHeight;
                                line(0, lineY, y, plotWidth, lineY, y, color, width);
                        }
                }

                //
                // Draw a line through two projected points
                //
                private void line(Vector3 p1, Vector3 p2, int color, int thickness)
                {
                        // Both points must already be projected, because this only maps and draws
                        // them.
                        projection.DrawLine(Canvas, p1, p2, color, thickness);
                }

                //
                // Convert from 3D space to 2D space, then draw a line (with thickness)
                // using 2D space methods.
                //
                private void line(double x1, double y1, double z1, double x2, double y2, double z2, int color, int thickness)
                {
                        // These points are in model coordinates (width, height, depth) and are
                        // projected here before drawing.
                        Vector3 p1 = projection.ProjectPoint(new Vector3(x1, y1, z1));
                        Vector3 p2 = projection.ProjectPoint(new Vector3(x2, y2, z2));
                        line(p1, p2, color, thickness);
                }

                //
                // Draws a polyline through an array of 3D points
                //
                private void polyline(Vector3[] points, int lineColor, int lineWidth)
                {
                        // An empty array, a transparent colour or a width of zero or less draws
                        // nothing.
                        if (MathUtil.ArrayLength((Array)points) == 0 || lineColor == Chart.Transparent || lineWidth <= 0)
                        {
                                return;
                        }

                        // The segments join consecutive points, and the path is not closed. For
                        // example, 4 points give 3 segments. A single point is projected but
                        // nothing is drawn.
                        Vector3 lastPoint = projection.ProjectPoint(points[0].Clone());
                        for (int i = 1; i < points.Length; ++i)
                        {
                                Vector3 thisPoint = projection.ProjectPoint(points[i].Clone());
                                line(lastPoint, thisPoint, lineColor, lineWidth);
                                lastPoint = thisPoint;
                        }
                }

                //
                // Returns the sum of two points in 3D
                //
                private Vector3 add(Vector3 p1, Vector3 p2)
                {
                        return new Vector3(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);
                }

                //
                // Returns the difference of two points in 3D
                //
                private Vector3 subtract(Vector3 p1, Vector3 p2)
                {
                        return new Vector3(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
                }

                internal override string BuildImageMap(string url, string queryFormat, string extraAttr, int offsetX,
                    int offsetY)
                {
                        return null;
                }

        }
}
