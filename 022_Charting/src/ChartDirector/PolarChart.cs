using System;
using System.Text;
using System.Collections;
using Charting;

namespace ChartDirector
{
	/// <summary>
	/// Polar chart: holds the plot centre and radius, the background and grid styles, and an
	/// ordered list of polar layers whose list index identifies each layer.
	/// </summary>
	public class PolarChart : BaseChart
	{
		private int plotEdgeWidth; // Plot area border width
		private AngularAxis angAxis;
		private RadialAxis radAxis;

		private int plotCenterX = 150; // Plot area horizontal centre
		private int plotCenterY = 100; // Plot area vertical centre
		private int plotRadius = 70; // Plot area radius

		private int plotEdgeColor = unchecked((int)0xff000000); // Outer plot area border color
		private int plotBgColor = unchecked((int)0xff000000); // Background color

		private int plotBgColor2 = unchecked((int)0xffffffff); // Second background color (-1 means single color)

		private bool useAltRings = true; // Use concentric rings style or not

		private int radialGridColor = unchecked((int)0x80000000); // Radial grid color
		private int radialGridWidth = 1; // Radial grid stroke width
		private int angularGridColor = unchecked((int)0x80000000); // Angular grid color
		private int angularGridWidth = 1; // Angular grid stroke width

		private bool usePolygonGrid = true; // Polygon grid mode
		private bool isGridOnTop = true; // Grid on top of objects

		private ArrayList layers = new ArrayList();

		public PolarChart(int width, int height, int bgColor, int edgeColor, int raisedEffect)
		{
			angAxis = new AngularAxis(this, Canvas, Formats);
			radAxis = new RadialAxis(this, Canvas, Formats);

			setSize(width, height);
			setBackground(bgColor, edgeColor, raisedEffect);
		}

		public PolarChart(int width, int height, int bgColor, int edgeColor) : 
			this(width, height, bgColor, edgeColor, 0)
		{
		}

		public PolarChart(int width, int height, int bgColor) : 
			this(width, height, bgColor, unchecked((int)0xff000000), 0)
		{
		}

		public PolarChart(int width, int height) : 
			this(width, height, unchecked((int)0xffff0000), unchecked((int)0xff000000), 0)
		{
		}

		/// <summary>
		/// Set the plotarea center and radius in pixels, its background color, and its border
		/// color. Optionally, it can also set the width of the plotarea border.
		/// </summary>
		/// <param name="x">The horizontal coordinates of the center.</param>
		/// <param name="y">The vertical coordinates of the center.</param>
		/// <param name="r">The radius.</param>
		/// <param name="bgColor">The background color (use Transparent for transparent background).</param>
		/// <param name="edgeColor">The border color (use Transparent for no border).</param>
		/// <param name="edgeWidth">The width of the plotarea border.</param>
		public virtual void setPlotArea(int x, int y, int r, int bgColor, int edgeColor, int edgeWidth)
		{
			plotCenterX = x;
			plotCenterY = y;
			// The radius is clamped to at least 1 pixel.
			plotRadius = Math.Max(1, r);
			plotBgColor = bgColor;
			plotEdgeColor = edgeColor;
			plotEdgeWidth = edgeWidth;
		}

		/// <summary>
		/// Set the plotarea center and radius in pixels, and its background color. Optionally,
		/// it can also set the border color of the plotarea.
		/// </summary>
		/// <param name="x">The horizontal coordinates of the center.</param>
		/// <param name="y">The vertical coordinates of the center.</param>
		/// <param name="r">The radius.</param>
		/// <param name="bgColor">The background color (use Transparent for transparent background).</param>
		/// <param name="edgeColor">The border color (use Transparent for no border).</param>
		public virtual void setPlotArea(int x, int y, int r, int bgColor, int edgeColor)
		{
			setPlotArea(x, y, r, bgColor, edgeColor, 1);
		}

		/// <summary>
		/// Set the plotarea center and radius in pixels, and its background color.
		/// </summary>
		/// <param name="x">The horizontal coordinates of the center.</param>
		/// <param name="y">The vertical coordinates of the center.</param>
		/// <param name="r">The radius.</param>
		/// <param name="bgColor">The background color (use Transparent for transparent background).</param>
		public virtual void setPlotArea(int x, int y, int r, int bgColor)
		{
			setPlotArea(x, y, r, bgColor, unchecked((int)0xff000000), 1);
		}

		/// <summary>
		/// Sets the center and radius in pixels of the plot area.
		/// </summary>
		/// <param name="x">The horizontal coordinate of the plot area center.</param>
		/// <param name="y">The vertical coordinate of the plot area center.</param>
		/// <param name="r">The radius of the plot area.</param>
		public virtual void setPlotArea(int x, int y, int r)
		{
			setPlotArea(x, y, r, unchecked((int)0xff000000), unchecked((int)0xff000000), 1);
		}

		/// <summary>
		/// Sets the background color of the plot area. If two colors are given, they are used
		/// as the odd and even sector colors.
		/// </summary>
		/// <param name="bgColor1">Odd sector color. (use Transparent for no background)</param>
		/// <param name="bgColor2">Even sector color. (use Transparent for no background, use
		/// Transparent for odd sector only). Even sector color can be -1 to disable
		/// even sector color. </param>
		public virtual void setPlotAreaBg(int bgColor1, int bgColor2, bool altRings)
		{
            plotBgColor = bgColor1;
			plotBgColor2 = bgColor2;
			useAltRings = altRings;
		}

		/// <summary>
		/// Sets the background color of the plot area. If two colors are given, they are used
		/// as the odd and even sector colors.
		/// </summary>
		/// <param name="bgColor1">Odd sector color. (use Transparent for no background)</param>
		/// <param name="bgColor2">Even sector color. (use Transparent for no background, use
		/// Transparent for odd sector only). Even sector color can be -1 to disable
		/// even sector color. </param>
		public virtual void setPlotAreaBg(int bgColor1, int bgColor2)
		{
			setPlotAreaBg(bgColor1, bgColor2, true);
		}

		/// <summary>
		/// Sets the background color of the plot area.
		/// </summary>
		/// <param name="bgColor1">Odd sector color. (use Transparent for no background)</param>
		public virtual void setPlotAreaBg(int bgColor1)
		{
			setPlotAreaBg(bgColor1, unchecked((int)0xffffffff), true);
		}

		/// <summary>
		/// Sets the grid color and width.
		/// </summary>
		/// <param name="rGridColor">The color of radial grid lines.</param>
		/// <param name="rGridWidth">The width of radial grid lines.</param>
		/// <param name="aGridColor">The color of angular grid lines.</param>
		/// <param name="aGridWidth">The width of angular grid lines.</param>
		public virtual void setGridColor(int rGridColor, int rGridWidth, int aGridColor, int aGridWidth)
		{
			radialGridColor = rGridColor;
			radialGridWidth = rGridWidth;
			angularGridColor = aGridColor;
			angularGridWidth = aGridWidth;
		}

		/// <summary>
		/// Sets the grid color and width.
		/// </summary>
		/// <param name="rGridColor">The color of radial grid lines.</param>
		/// <param name="rGridWidth">The width of radial grid lines.</param>
		/// <param name="aGridColor">The color of angular grid lines.</param>
		public virtual void setGridColor(int rGridColor, int rGridWidth, int aGridColor)
		{
			setGridColor(rGridColor, rGridWidth, aGridColor, 1);
		}

		public virtual void setGridColor(int rGridColor, int rGridWidth)
		{
			setGridColor(rGridColor, rGridWidth, unchecked((int)0x80000000), 1);
		}

		public virtual void setGridColor(int rGridColor)
		{
			setGridColor(rGridColor, 1, unchecked((int)0x80000000), 1);
		}

		public virtual void setGridColor()
		{
			setGridColor(unchecked((int)0x80000000), 1, unchecked((int)0x80000000), 1);
		}

		/// <summary>
		/// Sets the grid style of the radial grid.
		/// </summary>
		/// <param name="polygonGrid">True for polygon grid, false for circular grid.</param>
		/// <param name="gridOnTop">True to draw the grid on top of the chart layers.</param>
		public virtual void setGridStyle(bool polygonGrid, bool gridOnTop)
		{
			usePolygonGrid = polygonGrid;
			isGridOnTop = gridOnTop;
		}

		public virtual void setGridStyle(bool polygonGrid)
		{
			setGridStyle(polygonGrid, true);
		}

		/// <summary>
		/// Sets the starting angle and direction of the circular axis. The starting angle is
		/// relative to the north (up), with positive angle interpreted as clockwise from
		/// north.
		/// </summary>
		/// <param name="startAngle">The starting angle.</param>
		/// <param name="clockwise">True if angle is measured in clockwise direction.</param>
		public virtual void setStartAngle(double startAngle, bool clockwise)
		{
			// The same start angle goes to both axes. A counterclockwise direction is stored as a
			// reversed angular axis.
			radAxis.SetScaleValue(startAngle);
			angAxis.setAngle(startAngle);
			angAxis.setReverse(!clockwise);
		}

		public virtual void setStartAngle(double startAngle)
		{
			setStartAngle(startAngle, true);
		}

		/// <summary>
		/// Gets the angular axis object. It is used to set up the angular axis.
		/// </summary>
		/// <returns>The AngularAxis object representing the angular axis.</returns>
		public virtual AngularAxis angularAxis()
		{
			return angAxis;
		}

		/// <summary>
		/// Gets the radial axis object. It is used to set up the radial axis.
		/// </summary>
		/// <returns>The RadialAxis object representing the radial axis.</returns>
		public virtual RadialAxis radialAxis()
		{
			return radAxis;
		}

		/// <summary>
		/// Gets the horizontal pixel coordinates of a given data point in the PolarChart.
		/// </summary>
		/// <param name="r">The radial value of the data point.</param>
		/// <param name="a">The angular value (in degree) of the data point.</param>
		/// <returns>The horizontal pixel coordinate.</returns>
		public virtual int getXCoor(double r, double a)
		{
			// The fractional pixel position is rounded to the nearest integer.
			return (int)MathUtil.Round(polarToX(r, a));
		}

		/// <summary>
		/// Gets the vertical pixel coordinates of a given data point in the PolarChart.
		/// </summary>
		/// <param name="r">The radial value of the data point.</param>
		/// <param name="a">The angular value (in degree) of the data point.</param>
		/// <returns>The vertical pixel coordinate.</returns>
		public virtual int getYCoor(double r, double a)
		{
			return (int)MathUtil.Round(polarToY(r, a));
		}

		internal virtual double polarToX(double radius, double angle)
		{
			// Screen y grows downward, so a mapped angle of 0 points straight up and 90 points
			// right. For example, with the centre at (150,100), a pixel radius of 70 and a mapped
			// angle of 90, the point is (220,100).
			return plotCenterX + (radAxis.ToPixelValue(radius) *
				Math.Sin(MathUtil.ToRadians(angAxis.toAngle(angle))));
		}

		internal virtual double polarToY(double radius, double angle)
		{
			return plotCenterY - (radAxis.ToPixelValue(radius) *
				Math.Cos(MathUtil.ToRadians(angAxis.toAngle(angle))));
		}

		internal virtual int getPlotCenterX()
		{
			return plotCenterX;
		}

		internal virtual int getPlotCenterY()
		{
			return plotCenterY;
		}

		internal virtual int getPlotRadius()
		{
			return plotRadius;
		}

		internal virtual bool isPolygonGrid()
		{
			return usePolygonGrid;
		}

		/// <summary>
		/// Finds the layer's position in the list and passes it as the layer index of the formatted
		/// field.
		/// </summary>
		internal virtual void drawLayerHotSpot(TemplateParser parser, ValueFormatter formatter, PolarLayer layer,
			int index, String attr)
		{
			// When the layer is not in the list, a ends up equal to layers.Count.
			int a = 0;
			while (a < layers.Count)
			{
				if (layers[a] == layer)
					break;
				++a;
			}

			AddFormattedField(parser, formatter, a, index, attr);
		}

		/// <summary>
		/// Adds an area layer to the polar chart. An area layer perform a radar plot.
		/// </summary>
		/// <param name="data">The data values for the area layer.</param>
		/// <param name="color">The area color (data color if not given).</param>
		/// <param name="name">The name of the layer.</param>
		public virtual PolarAreaLayer addAreaLayer(double[] data, int color, String name)
		{
			PolarAreaLayer rv = new PolarAreaLayer();
			addLayer(rv, data, color, name);
			return rv;
		}

		public virtual PolarAreaLayer addAreaLayer(double[] data, int color)
		{
			return addAreaLayer(data, color, null);
		}

		public virtual PolarAreaLayer addAreaLayer(double[] data)
		{
			return addAreaLayer(data, unchecked((int)0xffffffff), null);
		}

		/// <summary>
		/// Adds an line layer to the polar chart. An line layer perform a radar line plot.
		/// </summary>
		/// <param name="data">The data values for the line layer.</param>
		/// <param name="color">The area color.</param>
		/// <param name="name">The name of the layer.</param>
		public virtual PolarLineLayer addLineLayer(double[] data, int color, String name)
		{
			PolarLineLayer rv = new PolarLineLayer();
			addLayer(rv, data, color, name);
			return rv;
		}

		public virtual PolarLineLayer addLineLayer(double[] data, int color)
		{
			return addLineLayer(data, color, null);
		}

		public virtual PolarLineLayer addLineLayer(double[] data)
		{
			return addLineLayer(data, unchecked((int)0xffffffff), null);
		}

		/// <summary>
		/// Adds an line layer to the polar chart, where the data points are spline curves.
		/// </summary>
		/// <param name="data">The data values for the line layer.</param>
		/// <param name="color">The area color.</param>
		/// <param name="name">The name of the layer.</param>
		public virtual PolarSplineLineLayer addSplineLineLayer(double[] data, int color, String name)
		{
			PolarSplineLineLayer rv = new PolarSplineLineLayer();
			addLayer(rv, data, color, name);
			return rv;
		}

		public virtual PolarSplineLineLayer addSplineLineLayer(double[] data, int color)
		{
			return addSplineLineLayer(data, color, null);
		}

		public virtual PolarSplineLineLayer addSplineLineLayer(double[] data)
		{
			return addSplineLineLayer(data, unchecked((int)0xffffffff), null);
		}

		/// <summary>
		/// Adds an area layer to the polar chart, where the data points are spline curves.
		/// </summary>
		/// <param name="data">The data values for the area layer.</param>
		/// <param name="color">The area color (data color if not given).</param>
		/// <param name="name">The name of the layer.</param>
		public virtual PolarSplineAreaLayer addSplineAreaLayer(double[] data, int color, String name)
		{
			PolarSplineAreaLayer rv = new PolarSplineAreaLayer();
			addLayer(rv, data, color, name);
			return rv;
		}

		public virtual PolarSplineAreaLayer addSplineAreaLayer(double[] data, int color)
		{
			return addSplineAreaLayer(data, color, null);
		}

		public virtual PolarSplineAreaLayer addSplineAreaLayer(double[] data)
		{
			return addSplineAreaLayer(data, unchecked((int)0xffffffff), null);
		}

		/// <summary>
		/// Adds a vector layer to the polar chart. A vector is a line segment with a direction
		/// and arrow head.
		/// </summary>
		/// <param name="rData">The r-coordinates of the vector layer. </param>
		/// <param name="aData">The a-coordinates of the vector layer. </param>
		/// <param name="lengths">The vector lengths.</param>
		/// <param name="directions">The direction of the vector.</param>
		/// <param name="lengthScale">The vector length corresponding to the full X-axis length.</param>
		/// <param name="color">The line color for the line segments of the vector. </param>
		/// <param name="name">The name of the layer.</param>
		public virtual PolarVectorLayer addVectorLayer(double[] rData, double[] aData, double[] lengths,
			double[] directions, int lengthScale, int color, String name)
		{
			PolarVectorLayer rv = new PolarVectorLayer();
			// rData becomes the layer data. Angles are only set when aData has at least one
			// element.
			addLayer(rv, rData, color, name);
			if (aData != null)
			{
				if (aData.Length > 0)
                    rv.setAngles(aData);
			}
			rv.setVector(lengths, directions, lengthScale);
			return rv;
		}

		public virtual PolarVectorLayer addVectorLayer(double[] xData, double[] yData, double[] lengths,
			double[] directions, int lengthScale, int color)
		{
			return addVectorLayer(xData, yData, lengths, directions, lengthScale, color, null);
		}

		public virtual PolarVectorLayer addVectorLayer(double[] xData, double[] yData, double[] lengths,
			double[] directions, int lengthScale)
		{
			return addVectorLayer(xData, yData, lengths, directions, lengthScale, unchecked((int)0xffffffff), null);
		}

		public virtual PolarVectorLayer addVectorLayer(double[] xData, double[] yData, double[] lengths,
			double[] directions)
		{
			return addVectorLayer(xData, yData, lengths, directions, 0, unchecked((int)0xffffffff), null);
		}

		private void addLayer(PolarLayer layer,
			double[] data, int color, String name)
		{
			// 0xffffffff asks for an automatic color.
			if (color == unchecked((int)0xffffffff))
				color = autoColor();
			layer.setData(data, color, name);
			// The layer is given its index before it is added, so the index equals its position in
			// the list.
			layer.Attach(layers.Count, this, Canvas, Formats);
			layers.Add(layer);
		}

		internal override void LayoutLegendContent()
		{
			for (int i = 0; i < layers.Count; i++)
                ((PolarLayer)(layers[i])).AddToLegend();
		}

		internal override void LayoutElements()
		{
			radAxis.SetTickFlags(plotCenterX, plotCenterY);
			radAxis.DrawTickMarks(5);
			// The axis length must be set before LayoutAxis computes the scale from the data
			// range.
			radAxis.setLength(plotRadius);

			// dataMax starts at 0, so the maximum passed on is never negative. With no layers,
			// LayoutAxis receives 1e304 as the minimum and 0 as the maximum.
			double dataMin = 1e304;
			double dataMax = 0;
			int i = 0;
			for (; i < layers.Count; i++)
			{
				PolarLayer tLayer = (PolarLayer)(layers[i]);
				dataMin = Math.Min(dataMin, tLayer.GetMinAbsValue());
				dataMax = Math.Max(dataMax, tLayer.GetMaxAbsValue());
			}
			radAxis.LayoutAxis(dataMin, dataMax);

			// Points are filtered only after the radial scale has been laid out from all layers.
			for (i = 0; i < layers.Count; i++)
                ((PolarLayer)(layers[i])).FilterValidPoints();
		}

		internal override void PrepareDrawing()
		{
			// Tick values are normalized and mapped to screen angles once, then shared by the
			// background, the grids and the axes. A null result disables the polygon shapes and
			// the radial grid lines.
			double[] labels = angAxis.getTickValues(false, false);
			if (labels != null)
			{
				labels = MathUtil.Normalize(labels);
				for (int i = 0; i < labels.Length; i++)
					labels[i] = angAxis.toAngle(labels[i]);
			}

			// Draw order: background, then the layers, then the foreground. The grid is drawn in
			// the foreground only when it is on top.
			drawPlotBackground(labels);

			for (int i = 0; i < layers.Count; i++)
                ((PolarLayer)(layers[i])).PrepareLayer();

			drawPlotForeground(labels);
		}

		internal override String BuildImageMap(String url, String queryFormat, String extraAttr,
			int offsetX, int offsetY)
		{
			// No layers gives null. A single layer's map is returned as is, and it may be null.
			if (layers.Count == 0)
				return null;
			if (layers.Count == 1)
				return ((PolarLayer)(layers[0])).getHTMLImageMap(url, queryFormat,
					extraAttr, offsetX, offsetY);
			StringBuilder sb = new StringBuilder();
			// Null maps are skipped, so the result can be an empty string.
			for (int i = 0; i < layers.Count; i++)
			{
				String s = ((PolarLayer)(layers[i])).getHTMLImageMap(url, queryFormat,
					extraAttr, offsetX, offsetY);
				if (s != null)
					sb.Append(s);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Fills the plot area with a single color, alternating rings or alternating sectors or
		/// triangles. It then lays out the radial axis, draws zones and layers, and draws the grid
		/// here when it is below the layers.
		/// </summary>
		private void drawPlotBackground(double[] angles)
		{
			// A single fill is used when the second color is 0xffffffff (-1 as an int) or equals
			// the first color, since alternating would show nothing.
			if (plotBgColor2 == unchecked((int)0xffffffff) || plotBgColor == plotBgColor2)
				RadialAxis.FillRadialRing(Canvas, plotCenterX, plotCenterY, 0, plotRadius, (usePolygonGrid ? angles : null), plotBgColor);
			else if (useAltRings)
			{
				int[] c = radAxis.GetTickPixels(false);
				// Fewer than two tick radii cannot form a ring, so the whole area gets the first
				// color.
				if ((c == null) || (c.Length < 2))
					RadialAxis.FillRadialRing(Canvas, plotCenterX, plotCenterY, 0, plotRadius, (usePolygonGrid ? angles : null), plotBgColor);
				else
				{
					// Ring i spans tick pixels c[i-1] to c[i], with odd i in plotBgColor and even
					// i in plotBgColor2. For example, ticks at 0, 20, 40 and 70 give rings 0-20 in
					// the first color, 20-40 in the second and 40-70 in the first.
					for (int i = 1; i < c.Length; ++i)
						RadialAxis.FillRadialRing(Canvas, plotCenterX, plotCenterY, c[i - 1], c[i],
							(usePolygonGrid ? angles : null), ((0 != (i % 2)) ? plotBgColor : plotBgColor2));
				}
			}
			else
			{
				// Fewer than two tick angles cannot form alternating sectors, so the whole area
				// gets one color.
				if ((angles == null) || (angles.Length < 2))
					RadialAxis.FillRadialRing(Canvas, plotCenterX, plotCenterY, 0, plotRadius, (usePolygonGrid ? angles : null), plotBgColor);
				else if (!usePolygonGrid)
				{
					for (int i = 0; i < angles.Length; ++i)
					{
						int fillColor = (0 != (i % 2)) ? plotBgColor : plotBgColor2;
						// When the angular axis is inverted the start and end angles swap, so each
						// sector still spans the gap between the previous tick and this one.
						if (angAxis.isInverted())
							Canvas.sector(plotCenterX, plotCenterY, plotRadius, plotRadius, angles[i], angles[(i == 0) ? (angles.Length - 1) : (i - 1)], fillColor, fillColor);
						else
							Canvas.sector(plotCenterX, plotCenterY, plotRadius, plotRadius, angles[(i == 0) ? (angles.Length - 1) : (i - 1)], angles[i], fillColor, fillColor);
					}
				}
				else
				{
					// Element 0 is seeded with the vertex at the last angle so the first triangle
					// closes the wrap-around gap; element 2 stays at the centre.
					double[] tempXs = {
						plotCenterX + plotRadius * Math.Sin(MathUtil.ToRadians(angles[angles.Length - 1])), 0, plotCenterX};
					double[] tempYs = {
						plotCenterY - plotRadius * Math.Cos(MathUtil.ToRadians(angles[angles.Length - 1])), 0, plotCenterY};
					// Each triangle is (previous vertex, vertex at angles[i], centre); after
					// drawing, the current vertex becomes the previous one for the next triangle.
					for (int i = 0; i < angles.Length; ++i)
					{
						tempXs[1] = plotCenterX + plotRadius * Math.Sin(MathUtil.ToRadians(angles[i]));
						tempYs[1] = plotCenterY - plotRadius * Math.Cos(MathUtil.ToRadians(angles[i]));
						int fillColor = (0 != (i % 2)) ? plotBgColor : plotBgColor2;
						Canvas.polygon(tempXs, tempYs, fillColor, fillColor);
						tempXs[0] = tempXs[1];
						tempYs[0] = tempYs[1];
					}
				}
			}

			radAxis.LayoutRadial(plotCenterX, plotCenterY, (usePolygonGrid ? angles : null));
			angAxis.drawZones(plotCenterX, plotCenterY, plotRadius, usePolygonGrid);

			// The grid is drawn between the two DrawLayers passes only when it is not on top of
			// the layers.
			DrawLayers(8191);
			if (!isGridOnTop)
			{
				drawRadialGrid(angles);
				drawAngularGrid(angles);
			}
			radAxis.DrawRadial(plotCenterX, plotCenterY, (usePolygonGrid ? angles : null), false);
			DrawLayers(65534);
		}

		/// <summary>
		/// Draws the grid here when it is on top, then the radial axis, the angular labels and the
		/// radial title.
		/// </summary>
		private void drawPlotForeground(double[] angles)
		{
			if (isGridOnTop)
			{
				drawRadialGrid(angles);
				drawAngularGrid(angles);
			}

			// The same call with false is made in the background pass; here it runs with true
			// after the grid.
			radAxis.DrawRadial(plotCenterX, plotCenterY, (usePolygonGrid ? angles : null), true);
			angAxis.layoutLabels(plotCenterX, plotCenterY, plotRadius);

			radAxis.LayoutTitle();
		}

		private void drawRadialGrid(double[] angles)
		{
			// Radial grid lines are skipped for color 0xff000000, for a width of 0 or less, or
			// when there are no tick angles.
			if ((radialGridColor == unchecked((int)0xff000000)) ||
				(radialGridWidth <= 0) ||
				(angles == null))
				return;

			// Each line runs from the centre to the plot edge at one tick angle.
			for (int i = 0; (angles != null) && (i < angles.Length); ++i)
			{
				double angle = MathUtil.ToRadians(angles[i]);
				double x = plotCenterX + plotRadius * Math.Sin(angle);
				double y = plotCenterY - plotRadius * Math.Cos(angle);

				Canvas.line((double)plotCenterX, (double)plotCenterY, x, y, radialGridColor, radialGridWidth);
			}
		}

		private void drawAngularGrid(double[] angles)
		{
			if ((angularGridColor != unchecked((int)0xff000000)) && (angularGridWidth > 0))
			{
				int[] c = radAxis.GetTickPixels(false);
				// One arc or polygon is stroked at each radial tick radius.
				for (int i = 0; (c != null) && (i < c.Length); ++i)
					RadialAxis.StrokeRadialArc(Canvas, plotCenterX, plotCenterY, c[i],
						(usePolygonGrid ? angles : null), angularGridColor,
						angularGridWidth);
			}

			// The plot border is always stroked, even when the angular grid is turned off. It is a
			// polygon in polygon-grid mode and a circle otherwise.
			RadialAxis.StrokeRadialArc(Canvas, plotCenterX, plotCenterY, plotRadius,
				(usePolygonGrid ? angles : null), plotEdgeColor, plotEdgeWidth);
		}
	}
}
