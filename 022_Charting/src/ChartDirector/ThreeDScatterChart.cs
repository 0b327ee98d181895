using ChartDirector;

namespace ChartDirector
{
	/// The ThreeDScatterChart represents a 3D scatter chart, in which data groups are
	/// plotted as symbols in a 3D plot region.
	public class ThreeDScatterChart : ThreeDChart
	{

		private class ScatterPoint : Charting.Vector3, System.IComparable
		{
			internal int groupIndex;
			internal int pointIndex;
			/// <summary>
			/// The original data values, kept for tag and label text. The inherited coordinates are
			/// projected positions.
			/// </summary>
			internal double xValue;
			internal double yValue;
			internal double zValue;
			/// <summary>
			/// Base point of the drop line in projected space. It is null when no group draws drop
			/// lines.
			/// </summary>
			internal Charting.Vector3 label; // 3D point

			internal ScatterPoint(int _g, int _i, double _x, double _y,
			    double _z, double _sx, double _sy, double _sz, Charting.Vector3 p) : base(_sx, _sy, _sz)
			{
				groupIndex = _g;
				pointIndex = _i;
				xValue = _x;
				yValue = _y;
				zValue = _z;
				label = p;
			}

			/// <summary>
			/// Sorting is by Z, the depth after projection, then by point index, so overlapping
			/// symbols paint in a repeatable order even though Array.Sort is not stable.
			/// </summary>
			public int CompareTo(object obj)
			{
				double t = ((ScatterPoint)obj).Z;
				if (Z < t)
					return -1;
				if (Z > t)
					return 1;

				int t2 = ((ScatterPoint)obj).pointIndex;
				if (pointIndex < t2)
					return -1;
				if (pointIndex > t2)
					return 1;

				return 0;
			}
		}

		//Comparer to sort point indexes by the depth of their base points, then by point index
		private class PointOrderComparer : System.Collections.IComparer
		{
			private ScatterPoint[] points;

			internal PointOrderComparer(ScatterPoint[] p)
			{
				points = p;
			}

			public int Compare(object first, object second)
			{
				double na = points[(int)first].label.Z;
				double nb = points[(int)second].label.Z;
				if (na < nb)
					return -1;
				if (na > nb)
					return 1;

				int ga = points[(int)first].pointIndex;
				int gb = points[(int)second].pointIndex;
				if (ga < gb)
					return -1;
				if (ga > gb)
					return 1;

				// The final tie-break on the array index makes the order total, which the binary
				// search in DrawWallsFrom needs to find one exact slot.
				if ((int)first < (int)second)
					return -1;
				if ((int)first > (int)second)
					return 1;

				return 0;
			}
		}

		private ScatterPoint[] points; // for mouse interactions
		private int pointCount;
		private System.Collections.ArrayList groups = new System.Collections.ArrayList(); //of ThreeDScatterGroup
		/// Constructor.
		/// The width, in pixels, of the chart.
		/// The height, in pixels, of the chart.
		/// The background colour of the chart.
		/// The border colour of the chart.
		/// The raised effect of the chart border.
		public ThreeDScatterChart(int width, int height, int bgColor, int edgeColor,
			int raisedEffect)
			: base(width, height, bgColor, edgeColor, raisedEffect)
		{
		}

		/// Constructor.
		/// The width, in pixels, of the chart.
		/// The height, in pixels, of the chart.
		/// The background colour of the chart.
		/// The border colour of the chart.
		public ThreeDScatterChart(int width, int height, int bgColor, int edgeColor) :
			this(width, height, bgColor, edgeColor, 0)
		{
		}

		/// Constructor.
		/// The width, in pixels, of the chart.
		/// The height, in pixels, of the chart.
		/// The background colour of the chart.
		public ThreeDScatterChart(int width, int height, int bgColor) : this(width, height,
			bgColor, unchecked((int)0xff000000), 0)
		{
		}

		/// Constructor.
		/// The width, in pixels, of the chart.
		/// The height, in pixels, of the chart.
		public ThreeDScatterChart(int width, int height) : this(width, height, unchecked(
			(int)0xffff0000), unchecked((int)0xff000000), 0)
		{
		}

		/// Add a data group to the 3D scatter chart.
		/// The x data points of the scatter data.
		/// The y data points of the scatter data.
		/// The z data points of the scatter data.
		/// The name of the data group. It will be the
		/// name shown in the legend box if a legend box is used.
		/// Symbol to use to represent the points in the data group.
		/// The size of the symbols.
		/// The interior colour of the symbols.
		/// The border colour of the symbols.
		/// Returns a ThreeDScatterGroup object representing the data group.
		public virtual ThreeDScatterGroup addScatterGroup(double[] xData, double[] yData, double[] zData, string name, int symbol, int symbolSize, int fillColor, int edgeColor)
		{
			// groups.Count before Add is this group's position in groups, which every groupIndex
			// lookup relies on.
			ThreeDScatterGroup g = new ThreeDScatterGroup(this, groups.Count, name);
			g.setDataSymbol(symbol, symbolSize, fillColor, edgeColor);
			g.SetData(xData, yData, zData);
			int off = groups.Add(g);
			return g;
		}

		/// Add a data group to the 3D scatter chart.
		/// Refer to the base method for the details of the parameters.
		public virtual ThreeDScatterGroup addScatterGroup(double[] xData, double[] yData, double[] zData, string name, int symbol, int symbolSize, int fillColor)
		{
			return addScatterGroup(xData, yData, zData, name, symbol, symbolSize,
				fillColor, -1);
		}

		/// Add a data group to the 3D scatter chart.
		/// Refer to the base method for the details of the parameters.
		public virtual ThreeDScatterGroup addScatterGroup(double[] xData, double[] yData, double[] zData, string name, int symbol, int symbolSize)
		{
			return addScatterGroup(xData, yData, zData, name, symbol, symbolSize, -1, -1);
		}

		/// Add a data group to the 3D scatter chart.
		/// Refer to the base method for the details of the parameters.
		public virtual ThreeDScatterGroup addScatterGroup(double[] xData, double[] yData, double[] zData, string name, int symbol)
		{
			return addScatterGroup(xData, yData, zData, name, symbol, 5, -1, -1);
		}

		/// Add a data group to the 3D scatter chart.
		/// Refer to the base method for the details of the parameters.
		public virtual ThreeDScatterGroup addScatterGroup(double[] xData, double[] yData, double[] zData, string name)
		{
			return addScatterGroup(xData, yData, zData, name, 7, 5, -1, -1);
		}

		/// Add a data group to the 3D scatter chart.
		/// Refer to the base method for the details of the parameters.
		public virtual ThreeDScatterGroup addScatterGroup(double[] xData, double[] yData, double[] zData)
		{
			return addScatterGroup(xData, yData, zData, null, 7, 5, -1, -1);
		}

		internal override void LayoutLegendContent()
		{
			for (int i = 0; i < groups.Count; i++)
				((ThreeDScatterGroup)groups[i]).UpdateLegend();
		}

		internal override void LayoutAxes()
		{
			// These starting bounds are replaced by the first real value. Groups that give an axis
			// no data leave it unchanged.
			double xMin = 1.7e+308;
			double xMax = -1.7e+308;
			double yMin = 1.7e+308;
			double yMax = -1.7e+308;
			double zMin = 1.7e+308;
			double zMax = -1.7e+308;

			for (int i = 0; i < groups.Count; i++)
			{
				ThreeDScatterGroup layer = (ThreeDScatterGroup)groups[i];

				//Compute the axis bounds for xMin and xMax
				double xLength = Charting.MathUtil.GetLength(layer.XData);
				double yLength = Charting.MathUtil.GetLength(layer.YData);
				double zLength = Charting.MathUtil.GetLength(layer.ZData);
				if (xLength > 0)
				{
					//xData is defined
					xMin = System.Math.Min(xMin, ArrayMath.MinOfArray(layer.XData));
					xMax = System.Math.Max(xMax, ArrayMath.MaxOfArray(layer.XData));
				}
				else if ((yLength > 0) && (zLength >= yLength))
				{
					//xData is not defined, but yData and zData are defined
					xMin = System.Math.Min(xMin, 0);
					// With no x data, x runs over grid columns 0 .. z/y - 1; e.g. z 12 and y 4
					// gives 0..3 - 1, i.e. 0..2.
					xMax = System.Math.Max(xMax, zLength / yLength - 1);
				}

				//Compute the axis bounds for yMin and yMax
				if (yLength > 0)
				{
					//yData is defined
					yMin = System.Math.Min(yMin, ArrayMath.MinOfArray(layer.YData));
					yMax = System.Math.Max(yMax, ArrayMath.MaxOfArray(layer.YData));
				}
				else if ((xLength > 0) && (zLength >= xLength))
				{
					//yData is not defined, but xData and zData are defined
					yMin = System.Math.Min(yMin, 0);
					yMax = System.Math.Max(yMax, zLength / xLength - 1);
				}

				//Compute the axis bounds for zMin and zMax
				zMin = System.Math.Min(zMin, ArrayMath.MinOfArray(layer.ZData));
				zMax = System.Math.Max(zMax, ArrayMath.MaxOfArray(layer.ZData));
			}

			//Set axis bounds
			xAxis().LayoutAxis(xMin, xMax);
			yAxis().LayoutAxis(yMin, yMax);
			zAxis().LayoutAxis(zMin, zMax);
			// The colour axis shares the z range, so symbol colours follow the z value.
			colorAxis().LayoutAxis(zMin, zMax);

			//Configure the axes
			xAxis().SyncTicks();
			yAxis().SyncTicks();
			zAxis().SyncTicks();

			// Groups are drawn only after the axis ranges are fixed.
			for (int i = 0; i < groups.Count; i++)
				((ThreeDScatterGroup)groups[i]).Draw();
		}

		private void AddGroupPoints(int i, double[] xData,
			double[] yData, double[] zData, int colorIndex)
		{
			int yLength = Charting.MathUtil.GetLength(yData);
			int zLength = Charting.MathUtil.GetLength(zData);
			int xLength = Charting.MathUtil.GetLength(xData);

			//The X array should iterate the fastest, followed by the y and z arrays
			bool exact = ((long)xLength * yLength) > zLength;
			if (!exact)
			{
				//Auto configures array lengths if non-exact arrays are used.
				if ((xLength == 0) && (yLength != 0))
					xLength = zLength / yLength;
				if ((yLength == 0) && (xLength != 0))
					yLength = zLength / xLength;
				zLength = xLength * yLength;
			}
			else
			{
				//Use the shortest array length
				zLength = System.Math.Min(zLength, System.Math.Min(xLength, yLength));
			}
			if (zLength <= 0)
				return;

			//Get the axis bounds
			double xMin = xAxis().getMinValue();
			double xMax = xAxis().getMaxValue();
			double yMin = yAxis().getMinValue();
			double yMax = yAxis().getMaxValue();
			double zMin = zAxis().getMinValue();
			double zMax = zAxis().getMaxValue();

			//Use different logic for exact and inexact arrays
			if (exact)
			{
				//Set the object into the scatter plots
				for (int j = 0; j < zLength; j++)
				{
					//Get the current point
					double x = xData[j];
					// Values equal to 1.7e+308 are skipped, and the index j is not reused.
					if (x == 1.7e+308)
						continue;
					double y = yData[j];
					if (y == 1.7e+308)
						continue;
					double z = zData[j];
					if (z == 1.7e+308)
						continue;

					//If the point is outside the axes bounds, it will not be drawn
					if (!Charting.MathUtil.IsInRange(xMin, x, xMax, 0.0001))
						continue;
					if (!Charting.MathUtil.IsInRange(yMin, y, yMax, 0.0001))
						continue;
					if (!Charting.MathUtil.IsInRange(zMin, z, zMax, 0.0001))
						continue;

					AddPoint(i, j, x, y, z, colorIndex);
				}
			}
			else
			{
				//Set the symbols into the scatter plots, using grid mode
				for (int row = 0; row < yLength; row++)
				{
					int rowBase = row * xLength;

					// The y value is constant for each row
					double y = Charting.MathUtil.GetValue(yData, row, row);
					if (y == 1.7e+308)
						continue;
					if (!Charting.MathUtil.IsInRange(yMin, y, yMax, 0.0001))
						continue;

					for (int ak = 0; ak < xLength; ak++)
					{
						// The x value is constant for each column
						double x = Charting.MathUtil.GetValue(xData, ak, ak);
						if (x == 1.7e+308)
							continue;
						if (!Charting.MathUtil.IsInRange(xMin, x, xMax, 0.0001))
							continue;

						// Grid values are row-major with x varying fastest, and rowBase + ak also
						// becomes the point index used by templates and sorting.
						double z = zData[rowBase + ak];

						if (z == 1.7e+308)
							continue;
						if (!Charting.MathUtil.IsInRange(zMin, z, zMax, 0.0001))
							continue;

						AddPoint(i, rowBase + ak, x, y, z, colorIndex);
					}
				}
			}
		}

		private void AddPoint(int i, int pointIndex, double
			x, double y, double z, int colorIndex)
		{
			//Get the pixel coordinates
			double pixelX = xAxis().ToPixelValue(x);
			double pixelY = plotDepth - yAxis().ToPixelValue(y);
			double pixelZ = zAxis().ToPixelValue(z);

			// The base point sits at vertical coordinate 0 for an even wall index and at
			// plotHeight for an odd one. It is built only when colorIndex >= 0, which is the only
			// case where label is read.
			Charting.Vector3 p = (colorIndex >= 0) ?
				projection.Transform(new Charting.Vector3(pixelX, colorIndex % 2 * plotHeight, pixelY)) : null;

			// Model axes are swapped here: the z value sets the vertical coordinate and the y
			// value sets the depth, with y flipped against plotDepth. The cast requires Transform
			// to return a ScatterPoint.
			points[pointCount++] = (ScatterPoint)projection.Transform(
				new ScatterPoint(i, pointIndex, x, y, z, pixelX, pixelZ, pixelY,
					p));
		}

		internal override void DrawWallsFrom(int wallIndex)
		{
			//Compute max length
			int maxLength = 0;
			bool needGradientLevel = false;
			for (int i = 0; i < groups.Count; i++)
			{
				ThreeDScatterGroup layer = (ThreeDScatterGroup)groups[i];
				// If any group has drop lines, every group gets base points, so the permutation
				// covers all points.
				needGradientLevel = needGradientLevel || layer.HasDropLine();
				maxLength += Charting.MathUtil.GetLength(layer.ZData);
			}
			//Array for all symbols
			points = new ScatterPoint[maxLength];

			pointCount = 0;
			// Iterate through each group of scatter layers
			for (int i = 0; i < groups.Count; i++)
			{
				//Add all symbols from this layer
				ThreeDScatterGroup layer = (ThreeDScatterGroup)groups[i];
				AddGroupPoints(i, layer.XData, layer.YData, layer.ZData, needGradientLevel ?
					 wallIndex : -1);
			}
			//Sort symbols by depth, and then by point index
			System.Array.Sort(points, 0, pointCount);

			//Sort the drop line base points by depth
			int[] permutation = needGradientLevel ? new int[pointCount] :
				null;
			PointOrderComparer comparer = null;
			if (permutation != null)
			{
				for (int j = 0; j < pointCount; j++)
					permutation[j] = j;

				comparer = new PointOrderComparer(points
					 );
				System.Array.Sort(permutation, comparer);
			}

			int groupStart = 0;
			// Drop lines are interleaved with symbols so that a line is painted before any symbol
			// whose base sorts at or after its own base.
			for (int row = 0; row < pointCount; row++)
			{
				//Draw the drop lines that lie behind the current symbol
				if (permutation != null)
				{
					// The comparer is a total order that falls back to the array index, so the
					// search lands on the exact slot holding this row.
					int groupEnd = System.Array.BinarySearch(permutation, row, comparer);
					for (int i = groupStart; i <= groupEnd; i++)
					{
						ScatterPoint s = points[permutation[i]];
						ThreeDScatterGroup layer = (ThreeDScatterGroup)groups[s.groupIndex];
						if (layer.HasDropLine())
						{
							double baseX = projection.GetScreenX(s.label.X);
							double baseY = projection.GetScreenY(s.label.Y);
							double pointX = projection.GetScreenX(s.X);
							double pointY = projection.GetScreenY(s.Y);

							layer.DrawDropLine(pointX, pointY, baseX, baseY, s.zValue);
						}
					}
					// Max keeps groupStart from moving backwards, so each drop line is drawn at
					// most once.
					groupStart = System.Math.Max(groupStart, groupEnd + 1);
				}

				//Draw the symbol
				ScatterPoint p = points[row];
				double screenX = projection.GetScreenX(p.X);
				double screenY = projection.GetScreenY(p.Y);
				((ThreeDScatterGroup)groups[p.groupIndex]).DrawColoredSymbol(screenX, screenY, p.zValue);
			}
		}

		private string GetDefaultHoverTag()
		{
			return Charting.StringTable.GetMessage(37614);
		}

		internal override string BuildImageMap(string baseTag,
			string hoverTag, string clickTag, int absOffsetX, int absOffsetY)
		{
			if (baseTag != null)
			{
				// A baseTag equal to this stored message turns off the image map for the whole
				// chart.
				if (baseTag.Equals(Charting.StringTable.GetMessage(23319)))
				{
					return null;
				}
			}

			// Each tag has the same stored text removed before the hover text is merged into
			// baseTag.
			hoverTag = Charting.GeoHelpers.JoinUrlPath(hoverTag, GetDefaultHoverTag());
			baseTag = Charting.GeoHelpers.ReplaceText(baseTag, Charting.StringTable.GetMessage(23457), "");
			hoverTag = Charting.GeoHelpers.ReplaceText(hoverTag, Charting.StringTable.GetMessage(23457), "");
			clickTag = Charting.GeoHelpers.ReplaceText(clickTag, Charting.StringTable.GetMessage(23457), "");

			baseTag = Charting.GeoHelpers.AppendQueryString(baseTag, hoverTag);

			//Since final ordering is reversed, we add the symbols in reverse order
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			Charting.TemplateParser parser = new Charting.TemplateParser(null, 0);
			for (int i = pointCount - 1; i >= 0; --i)
			{
				ScatterPoint p = points[i];
				ThreeDScatterGroup layer = (ThreeDScatterGroup)groups[p.groupIndex];
				int[] index = layer.GetSymbolBounds(projection.GetScreenX(p.X), projection.GetScreenY(p.Y));
				if (index != null)
					Charting.GeoHelpers.AppendCoordinateBlock(buffer, index, absOffsetX, absOffsetY,
						 FormatTag(parser, baseTag, p, 2), FormatTag(parser,
						 clickTag, p, 1));
			}

			return buffer.ToString();
		}

		private string FormatTag(Charting.TemplateParser parser, string template,
			ThreeDScatterChart.ScatterPoint point, int mode)
		{
			parser.Initialize(template, mode);

			return ExpandTemplate(parser, point);
		}

		internal string FormatLabel(Charting.TemplateParser parser, int groupIndex)
		{
			// Legend labels have no real point, so the value fields of this placeholder resolve as
			// 0 and only the group index carries information.
			return ExpandTemplate(parser, new ThreeDScatterChart.ScatterPoint(groupIndex, 0, 0
				, 0, 0, 0, 0, 0, null));
		}

		private string ExpandTemplate(Charting.TemplateParser parser, ThreeDScatterChart.ScatterPoint point
			)
		{
			string field;
			while ((field = parser.ParseDirective()) != null)
				ResolveField(parser, point, field);
			return parser.ResolveArguments(Formats);
		}

		private void ResolveField(Charting.TemplateParser parser, ThreeDScatterChart.ScatterPoint point,
			string field)
		{
			if (field == null)
				return;

			if (point != null)
			{
				//Use this scatter point's info
				if (TryFormatField(parser, field, Charting.StringTable.GetMessage(36078),
						 point.zValue))
					return;
				if (TryFormatField(parser, field, Charting.StringTable.GetMessage(21454),
						point.xValue))
					return;
				if (TryFormatField(parser, field, Charting.StringTable.GetMessage(25637), point.yValue
					))
					return;
				if (TryFormatAxisField(parser, field, Charting.StringTable.GetMessage(35533), xAxis(),
					     point.xValue))
					return;
				if (TryFormatAxisField(parser, field, Charting.StringTable.GetMessage(37723), yAxis(),
						point.yValue))
					return;
				if (TryFormatAxisField(parser, field, Charting.StringTable.GetMessage(37736), zAxis(),
						point.zValue))
					return;
				if (field.Equals(Charting.StringTable.GetMessage(23252))
					|| field.Equals(Charting.StringTable.GetMessage(5645)))
				{
					// Either of two field names yields the group name.
					parser.ReplaceRemainder(((ThreeDScatterGroup)groups[point.groupIndex]).Name);
					return;
				}
				if (TryFormatField(parser, field, Charting.StringTable.GetMessage(35516), point.pointIndex))
					return;
				if (TryFormatField(parser, field, Charting.StringTable.GetMessage(37749), point.groupIndex))
					return;
			}

			//Otherwise just pass it to the super class
			bool handled = AddFormattedField(parser, Formats,
				point.groupIndex, point.pointIndex, field)
			;
		}

		private bool TryFormatField(Charting.TemplateParser parser, string
			field, string name, double value)
		{
			// A mismatch leaves the parser untouched so the next candidate can try the field.
			if (!field.Equals(name))
				return false;
			parser.ReplaceRemainder(Formats.FormatValue(parser.GetTokenValue
				(), value));
			return true;
		}

		private bool TryFormatAxisField(Charting.TemplateParser parser, string
			field, string name, Axis axis, double value)
		{
			if (!field.Equals(name))
				return false;
			// Axis fields use the axis's own label formatting, not the chart Formats.
			parser.ReplaceRemainder(axis.AddLabelText(parser.GetTokenValue
				(), value));
			return true;
		}
	}
}
