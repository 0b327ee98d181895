using System;
using System.Collections.Generic;

namespace ChartDirector
{
	/// <summary>
	/// An AreaLayer represents a collection of area regions drawn in XY Chart. It is typically used
	/// to draw the areas below the curves of an area chart.
	/// </summary>
	public class AreaLayer : Layer
	{
		/// <summary>
		/// Marks a missing value. It is always tested by exact equality.
		/// </summary>
		private const double NoValue = 1.7e+308;
		private const int Transparent = -16777216;
		private const int SameAsMainColor = -65529;
		/// <summary>
		/// Marks an absent base line or the absence of a pending base crossing.
		/// </summary>
		private const int NoCoor = -2147483647;

		private ShapeBounds[][] plotArea; // Stores the hit region of each data point in each dataset
		private int minLabelSize = -1; // The smallest area height in pixels to show a label inside the area
		private int gapColor = SameAsMainColor; // The color of the areas spanning a gap

		/// <summary>
		/// Creates a AreaLayer object.
		/// </summary>
		public AreaLayer()
		{
		}

		/// <summary>
		/// Sets the minimum height in pixels an area must have for a label to be shown inside it.
		/// </summary>
		/// <param name="s">The minimum pixel height.</param>
		public virtual void setMinLabelSize(int s)
		{
			minLabelSize = s;
		}

		/// <summary>
		/// Sets the color used for the part of an area that spans a gap in the data. If the color is
		/// transparent, the area is broken at the gap.
		/// </summary>
		/// <param name="fillColor">The gap color.</param>
		public virtual void setGapColor(int fillColor)
		{
			gapColor = fillColor;
		}

		/// <summary>
		/// Generate the areas.
		/// </summary>
		internal override void renderTo()
		{
			// If the Layer has no valid data, exit
			if (maxDataCount <= 0)
				return;

			// Create the hit regions of all data points
			plotArea = new ShapeBounds[dataSets.Count][];
			for (int i = 0; i < dataSets.Count; ++i)
			{
				DataSet ds = getDataSet(i);
				ShapeBounds[] dsAreas = new ShapeBounds[(ds.Values == null) ? 0 : ds.Values.Length];
				plotArea[i] = dsAreas;
				for (int j = 0; j < dsAreas.Length; ++j)
					dsAreas[j] = new ShapeBounds();
			}

			// Percentage stacking always uses the stacked path, while method 1 stacks only with
			// more than one dataset. A single dataset is drawn as a plain area.
			if ((combineMethod == 4) || ((combineMethod == 1) && (dataSets.Count > 1)))
				drawStackedAreaLayer();
			else
				drawAreaLayer();
		}

		/// <summary>
		/// Get the hit region for a dataset and data point
		/// </summary>
		/// <param name="dataSetNo">The data set number, or -1 to get the union of all datasets.</param>
		/// <param name="pointNo">The data point number.</param>
		/// <returns>An array of integers representing the corner coordinates of the region.</returns>
		internal override int[] computeImageArea(int dataSetNo, int pointNo)
		{
			int[] result;

			// Union of all datasets
			if (dataSetNo < 0)
			{
				ShapeBounds a = new ShapeBounds();
				for (int i = 0; i < ((plotArea == null) ? 0 : plotArea.Length); ++i)
				{
					ShapeBounds[] dsAreas = plotArea[i];
					if ((dsAreas != null) && (pointNo < dsAreas.Length))
						a.Merge(dsAreas[pointNo]);
				}
				result = a.ToArray();
			}
			else
			{
				if (dataSetNo >= ((plotArea == null) ? 0 : plotArea.Length))
					return null;
				ShapeBounds[] dsAreas = plotArea[dataSetNo];
				if ((dsAreas == null) || (pointNo >= dsAreas.Length))
					return null;
				result = dsAreas[pointNo].ToArray();
			}

			// For reversed charts the x and y of each corner are swapped.
			return reversed ? ChartInternals.CurveSmoother.SwapCoordinatePairs(result) : result;
		}

		private void drawEdgeLines(Layer.ClipRegion clip, List<AreaPoint> points, int color, int lineWidth)
		{
			clip.BeginDraw();

			// Skip the segments that span a gap unless gaps are drawn in a color
			for (int i = 1; (points != null) && (i < points.Count); ++i)
			{
				AreaPoint left = points[i - 1];
				// The segment after a point flagged IsGap spans a gap, and is drawn only when gaps
				// have a visible color.
				if ((!left.IsGap) || (gapColor != Transparent))
				{
					AreaPoint right = points[i];
					clip.DrawLine(left.X, left.Y, right.X, right.Y, color, lineWidth);
				}
			}
		}

		private void drawLabels(List<AreaPoint> points, List<AreaPoint> basePoints, int dataSetNo, double[] values,
			int baseY, bool inside, int depthX, int depthY)
		{
			for (int i = 0; (points != null) && (i < points.Count); ++i)
			{
				AreaPoint pt = points[i];
				// Values are looked up by pt.Index, not i, because points at gaps are not in the
				// list.
				double value = (values != null) && (values.Length > pt.Index) ? values[pt.Index] : NoValue;
				if (value == NoValue)
					continue;

				TextBoxImpl box = getLabelForItem(dataSetNo, pt.Index);
				if (box == null)
					continue;

				bool hasBase = (basePoints != null) && (basePoints.Count > i);
				int span = -1;
				int otherSpan = -1;
				if (inside)
				{
					// With the default minimum of -1, no label is skipped and the area height goes
					// to drawDataLabel. Once a minimum is set, the check is made here and no
					// height is passed on.
					span = Math.Abs(pt.Y - (hasBase ? basePoints[i].Y : baseY));
					if (span < minLabelSize)
						continue;
					if (minLabelSize >= 0)
						span = -1;
				}

				int x = pt.X;
				int y = pt.Y;
				int alignment;
				if (reversed)
					alignment = ((pt.Y >= baseY) ^ inside) ? 4 : 6;
				else
					alignment = ((pt.Y <= baseY) ^ inside) ? 2 : 8;

				if (inside && (box.Alignment == 5))
				{
					alignment = 5;
					// The label is centred between the point and its base, e.g. pt.Y = 100 and a
					// base of 200 give y = 150.
					y = (pt.Y + (hasBase ? basePoints[i].Y : baseY)) / 2;
				}

				// Keep the labels at the left and right ends within the plot area
				if (pt.X <= offsetX)
				{
					if (reversed)
					{
						switch (alignment)
						{
							case 4: alignment = 7; break;
							case 5: alignment = 8; break;
							case 6: alignment = 9; break;
						}
					}
					else
					{
						switch (alignment)
						{
							case 2: alignment = 1; break;
							case 5: alignment = 4; break;
							case 8: alignment = 7; break;
						}
					}
				}
				if (pt.X >= offsetX + width)
				{
					if (reversed)
					{
						switch (alignment)
						{
							case 4: alignment = 1; break;
							case 5: alignment = 2; break;
							case 6: alignment = 3; break;
						}
					}
					else
					{
						switch (alignment)
						{
							case 2: alignment = 3; break;
							case 5: alignment = 6; break;
							case 8: alignment = 9; break;
						}
					}
				}

				// Labels outside the area are placed on the front of the 3D top surface
				if (!inside)
				{
					// Outside labels on the upper side of the base are moved onto the front edge
					// of the 3D top surface.
					if (reversed && (pt.Y >= baseY))
					{
						x -= depthX;
						y += depthY;
					}
					else if (!reversed && (pt.Y <= baseY))
					{
						x += depthX;
						y -= depthY;
					}
				}

				// In reversed charts x and y are swapped, so the span constraint moves to the
				// other dimension as well.
				if (reversed)
				{
					int t = x;
					x = y;
					y = t;
					t = span;
					span = otherSpan;
					otherSpan = t;
				}

				drawDataLabel(dataSetNo, pt.Index, value, getLabelForItem(dataSetNo, pt.Index), x, y, alignment,
					span, otherSpan);
			}
		}

		//////////////////////////////////////////////////////////////////////
		// Handles area plots that are not stacked.
		//////////////////////////////////////////////////////////////////////
		private void drawAreaLayer()
		{
			// The below two variables control the 3D depth effects of each dataset
			int depthX = columnWidth / dataSets.Count;
			int depthY = rowHeight / dataSets.Count;
			int zeroY = (int) getDefaultAxisBound();

			Layer.ClipRegion clip = createClipper(depthX, depthY);
			AreaBuilder builder = new AreaBuilder();
			List<AreaPoint> plotLine = new List<AreaPoint>();

			if (reversed)
			{
				depthX = -depthX;
				depthY = -depthY;
			}

			// Datasets are drawn from the back, so the front ones are drawn last.
			for (int dataSetNo = dataSets.Count - 1; dataSetNo >= 0; --dataSetNo)
			{
				DataSet ds = getDataSet(dataSetNo);
				int shiftX = depthX * dataSetNo;
				int shiftY = depthY * dataSetNo;
				// The base line moves back with the dataset, so each area sits at its own depth.
				int baseY = zeroY - shiftY;
				bool hasGap = false;

				plotLine.Clear();
				plotLine.Capacity = (ds.Values == null) ? 0 : ds.Values.Length;

				ColorUtil.ResolveColor(ds.DataColor, SameAsMainColor);
				builder.Attach(clip, depthX, -depthY, baseY);
				ShapeBounds[] dsAreas = plotArea[dataSetNo];

				for (int j = 0; (ds.Values != null) && (j < ds.Values.Length); ++j)
				{
					// With an inverted x-axis the data are walked from the last point, so the path
					// is built in reverse data order.
					int dataPointNo = chart.xAxis().IsInverted() ? (ds.Values.Length - 1 - j) : j;
					double yData = ds.Values[dataPointNo];
					double xData = getXValueAt(dataPointNo);

					if ((xData == NoValue) || (yData == NoValue))
					{
						// The gap is recorded on the point before it. The edge lines and the side
						// surfaces use this to treat the segment after that point as spanning the
						// gap.
						if (plotLine.Count > 0)
							plotLine[plotLine.Count - 1].IsGap = true;

						// Break the area at the gap
						if (gapColor == Transparent)
						{
							builder.ExtendBoundary(ds.DataColor, ds.EdgeColor);
							builder.ResetPath();
						}
						hasGap = true;
					}
					else
					{
						int y = getYCoor(yData, ds.UseYAxis) - shiftY;
						int x = getXCoor(xData) + shiftX;

						// Only the strip leading into the first point after a gap takes the gap
						// color. addStrip returns null for the first point of a path, so that
						// point gets no region yet.
						int[] region = builder.AddPoint(x, y, hasGap ? gapColor : ds.DataColor, ds.EdgeColor);
						if (region != null)
						{
							// The point's hit region starts at the midpoint of the strip before
							// it. The previous point's region is extended to the midpoint of this
							// strip. E.g. points at x = 100 and x = 140 split their hit regions at
							// x = 120.
							dsAreas[dataPointNo].SetFromCorners(region);
							if (plotLine.Count > 0)
								dsAreas[plotLine[plotLine.Count - 1].Index].ExpandToInclude(region);
						}

						plotLine.Add(new AreaPoint(x, y, dataPointNo));
						hasGap = false;
					}
				}
				// A trailing gap leaves the closing side in the gap color.
				builder.ExtendBoundary(hasGap ? gapColor : ds.DataColor, ds.EdgeColor);

				if (plotLine.Count > 0)
				{
					drawEdgeLines(clip, plotLine, ds.EdgeColor, ds.LineWidth);
					drawLabels(plotLine, null, dataSetNo, ds.Values, baseY, false, depthX, depthY);
				}
			}
		}

		/// <summary>
		/// Returns true only when no dataset has a value at position i.
		/// </summary>
		private bool hasRegion(int i)
		{
			for (int dataSet = 0; dataSet < dataSets.Count; ++dataSet)
			{
				DataSet ds = getDataSet(dataSet);
				if ((ds.Values != null) && (ds.Values.Length > i) && (ds.Values[i] != NoValue))
					return false;
			}

			return true;
		}

		//////////////////////////////////////////////////////////////////////
		// Handles stacked and percentage area plots.
		//////////////////////////////////////////////////////////////////////
		private void drawStackedAreaLayer()
		{
			// Positions start as NoValue, so a position with no value in any dataset stays missing
			// in the totals.
			double[] cumulatedData = new double[maxDataCount];
			ChartInternals.MathUtil.Fill(cumulatedData, NoValue);
			double[] row100data = null;

			// If chart is 100% stacked, need to calculate the sum for each position
			if (combineMethod == 4)
			{
				row100data = new double[maxDataCount];
				for (int j = 0; j < maxDataCount; ++j)
				{
					row100data[j] = sumDataValues(0, dataSets.Count, j);
					if (row100data[j] <= 0)
						row100data[j] = -countDataValues(0, dataSets.Count, j);
				}
			}

			// The below two variables control the 3D depth effects of the plot areas
			int depthX = reversed ? -columnWidth : columnWidth;
			int depthY = reversed ? -rowHeight : rowHeight;
			int zeroY = (int) getDefaultAxisBound();

			Axis yAxis = getDataSet(0).UseYAxis;
			List<AreaPoint>[] plotLines = new List<AreaPoint>[dataSets.Count];

			//
			// Firstly, calculate the stacked points of each dataset.
			//
			for (int i = 0; i < dataSets.Count; ++i)
			{
				DataSet ds = getDataSet(i);
				List<AreaPoint> dsPlotLine = new List<AreaPoint>(maxDataCount);
				plotLines[i] = dsPlotLine;

				for (int j = 0; j < maxDataCount; ++j)
				{
					// The xData and yData coordinates of the data point
					int dataPointNo = chart.xAxis().IsInverted() ? (maxDataCount - 1 - j) : j;
					double xData = getXValueAt(dataPointNo);
					double yData = (ds.Values != null) && (ds.Values.Length > dataPointNo) ? ds.Values[dataPointNo] : NoValue;

					// If the point represents a gap, or the y-value is missing in all datasets,
					// we do not need to draw the data point.
					if ((xData == NoValue) || ((yData == NoValue) && hasRegion(dataPointNo)))
					{
						if (dsPlotLine.Count > 0)
							dsPlotLine[dsPlotLine.Count - 1].IsGap = true;
						continue;
					}

					// Keep track of the cumulation
					if (yData != NoValue)
					{
						if (combineMethod == 4)
							yData = Math.Abs(yData);
						if (cumulatedData[dataPointNo] == NoValue)
							cumulatedData[dataPointNo] = yData;
						else if (yData != NoValue)
							cumulatedData[dataPointNo] += yData;
					}

					// yData is re-read from the running total, so a dataset with no value at this
					// position is drawn at the top of the stack below it. If nothing is stacked
					// yet, it is drawn at zeroY.
					yData = cumulatedData[dataPointNo];
					if ((yData != NoValue) && (combineMethod == 4))
					{
						if (row100data[dataPointNo] < 0)
							yData = 100.0 * countDataValues(0, i + 1, dataPointNo) / -
								row100data[dataPointNo];
						else if (row100data[dataPointNo] == 0)
							yData = 100.0;
						else
							yData = yData / row100data[dataPointNo] * 100.0;
					}

					int x1 = getXCoor(xData);
					int y1 = (yData == NoValue) ? zeroY : getYCoor(yData, yAxis);
					dsPlotLine.Add(new AreaPoint(x1, y1, dataPointNo));
				}
			}

			// Every dataset skips exactly the same positions, because a point is dropped only when
			// x is missing or no dataset has a value there. So all plot lines have equal length,
			// and plotLines[i - 1][j] lines up with plotLines[i][j].
			int count = plotLines[0].Count;
			if (count <= 0)
				return;

			Layer.ClipRegion clip = createClipper(columnWidth, rowHeight);

			//
			// Draw the 3D side surfaces
			//
			if ((columnWidth != 0) || (rowHeight != 0))
			{
				AreaBuilder[] sideBuilders = new AreaBuilder[dataSets.Count];
				for (int i = 0; i < dataSets.Count; ++i)
				{
					sideBuilders[i] = new AreaBuilder();
					// Only the bottom dataset has a base line. The others get NoCoor, so no bottom
					// depth face is drawn for them.
					sideBuilders[i].Attach(clip, depthX, -depthY, (i == 0) ? zeroY : NoCoor);
				}

				for (int j = 0; j < count; ++j)
				{
					for (int i = 0; i < dataSets.Count; ++i)
					{
						DataSet ds = getDataSet(i);
						ColorUtil.ResolveColor(ds.DataColor, SameAsMainColor);

						List<AreaPoint> dsPlotLine = plotLines[i];
						AreaPoint thisPt = dsPlotLine[j];
						bool afterGap = (j != 0) && dsPlotLine[j - 1].IsGap;

						// Break the side surface at the gap
						if (afterGap && (gapColor == Transparent))
						{
							// The side surface before the gap is closed down to the top of the
							// dataset below, taken at the previous position.
							sideBuilders[i].EmitStrip((i == 0) ? zeroY : plotLines[i - 1][j - 1].Y,
								ds.DataColor, ds.EdgeColor);
							sideBuilders[i].ResetPath();
						}

						sideBuilders[i].AppendLine(thisPt.X, thisPt.Y, afterGap ? gapColor : ds.DataColor,
							ds.EdgeColor);
					}
				}

				for (int i = 0; i < dataSets.Count; ++i)
				{
					DataSet ds = getDataSet(i);
					sideBuilders[i].EmitStrip((i == 0) ? zeroY : plotLines[i - 1][plotLines[i - 1].Count - 1].Y,
						plotLines[i][plotLines[i].Count - 1].IsGap ? gapColor : ds.DataColor, ds.EdgeColor);
				}
			}

			//
			// Draw the main area surface
			//
			AreaBuilder builder = new AreaBuilder();
			for (int i = 0; i < dataSets.Count; ++i)
			{
				DataSet ds = getDataSet(i);
				ColorUtil.ResolveColor(ds.DataColor, SameAsMainColor);

				bool hasGap = false;
				builder.Attach(clip, depthX, -depthY, zeroY);

				List<AreaPoint> dsPlotLine = plotLines[i];
				List<AreaPoint> prePlotLine = (i == 0) ? null : plotLines[i - 1];
				ShapeBounds[] dsPlotArea = plotArea[i];

				for (int j = 0; j < dsPlotLine.Count; ++j)
				{
					AreaPoint thisPt = dsPlotLine[j];
					int preY = (prePlotLine == null) ? zeroY : prePlotLine[j].Y;

					// Break the area at the gap
					if (hasGap && (gapColor == Transparent))
					{
						builder.CloseShape(hasGap ? gapColor : ds.DataColor, ds.EdgeColor);
						builder.ResetPath();
					}

					int[] region = builder.EmitStripWithFill(thisPt.X, thisPt.Y, preY,
						hasGap ? gapColor : ds.DataColor, ds.EdgeColor);
					if (region != null)
					{
						if (dsPlotArea.Length > thisPt.Index)
							dsPlotArea[thisPt.Index].SetFromCorners(region);
						int j2 = dsPlotLine[j - 1].Index;
						if ((j > 0) && (dsPlotArea.Length > j2))
							dsPlotArea[j2].ExpandToInclude(region);
					}
					hasGap = thisPt.IsGap;
				}
				builder.CloseShape(hasGap ? gapColor : ds.DataColor, ds.EdgeColor);
			}

			//
			// Draw the edge lines on top of the surfaces
			//
			for (int i = 0; i < dataSets.Count; ++i)
			{
				DataSet ds = getDataSet(i);
				ColorUtil.ResolveColor(ds.DataColor, SameAsMainColor);
				drawEdgeLines(clip, plotLines[i], ds.EdgeColor, ds.LineWidth);
			}

			//
			// Draw the data labels inside the areas
			//
			for (int j = 0; j < dataSets.Count; ++j)
			{
				DataSet ds = getDataSet(j);
				ColorUtil.ResolveColor(ds.DataColor, SameAsMainColor);
				drawLabels(plotLines[j], (j > 0) ? plotLines[j - 1] : null, j, ds.Values, zeroY, true,
					columnWidth, rowHeight);
			}

			// Draw the labels of the stack totals
			ColorUtil.ResolveColor(getDataSet(dataSets.Count - 1).DataColor, SameAsMainColor);
			// Total labels read cumulatedData, which holds the stacked sums, not the percentages.
			// They are drawn outside the area, above the top dataset.
			drawLabels(plotLines[plotLines.Length - 1], null, -1, cumulatedData, zeroY, false, columnWidth, rowHeight);
		}

		/// <summary>
		/// A data point of an area in pixel coordinates
		/// </summary>
		private class AreaPoint
		{
			internal int X;					// The x-coordinate of the point
			internal int Y;					// The y-coordinate of the point
			internal int Index;				// The data point number
			/// <summary>
			/// Refers to the segment after this point, not the point itself.
			/// </summary>
			internal bool IsGap;			// Whether there is a gap after this point

			internal AreaPoint(int x, int y, int index)
			{
				X = x;
				Y = y;
				Index = index;
				IsGap = false;
			}
		}

		/// <summary>
		/// The hit region of a data point, made up of the main, edge and extension parts
		/// </summary>
		private class ShapeBounds
		{
			private int mainTop;
			private int mainBottom;
			private int edgeTop;
			private int edgeBottom;
			private int extTop;
			private int extBottom;
			private int mainX = -1;
			private int edgeX = -1;
			private int extX = -1;

			internal virtual void SetFromCorners(int[] region)
			{
				mainX = (region[0] + region[2] + 1) / 2;
				mainTop = (region[1] + region[3] + 1) / 2;
				mainBottom = (region[5] + region[7] + 1) / 2;
				if (mainTop > mainBottom)
				{
					int t = mainTop;
					mainTop = mainBottom;
					mainBottom = t;
				}
				edgeX = region[2];
				edgeTop = region[3];
				edgeBottom = region[5];
				if (edgeTop > edgeBottom)
				{
					int t = edgeTop;
					edgeTop = edgeBottom;
					edgeBottom = t;
				}
			}

			internal virtual void ExpandToInclude(int[] region)
			{
				if (edgeX == -1)
				{
					edgeX = region[0];
					edgeTop = region[1];
					edgeBottom = region[7];
					if (edgeTop > edgeBottom)
					{
						int t = edgeTop;
						edgeTop = edgeBottom;
						edgeBottom = t;
					}
				}
				extX = (region[0] + region[2]) / 2;
				extTop = (region[1] + region[3]) / 2;
				extBottom = (region[5] + region[7]) / 2;
				if (extTop > extBottom)
				{
					int t = extTop;
					extTop = extBottom;
					extBottom = t;
				}
			}

			/// <summary>
			/// Returns null when the edge span is unset. Otherwise it returns the corners of a
			/// polygon: 8 values for two spans, 12 for all three.
			/// </summary>
			internal virtual int[] ToArray()
			{
				if (edgeX == -1)
					return null;

				if (mainX == -1)
				{
					int[] result = new int[8];
					result[0] = result[2] = edgeX;
					result[1] = edgeTop;
					result[3] = edgeBottom;
					result[4] = result[6] = extX;
					result[5] = extBottom;
					result[7] = extTop;
					return result;
				}

				if (extX == -1)
				{
					int[] result = new int[8];
					result[0] = result[2] = mainX;
					result[1] = mainTop;
					result[3] = mainBottom;
					result[4] = result[6] = edgeX;
					result[5] = edgeBottom;
					result[7] = edgeTop;
					return result;
				}

				{
					int[] result = new int[12];
					result[0] = result[2] = mainX;
					result[1] = mainTop;
					result[3] = mainBottom;
					result[4] = result[10] = edgeX;
					result[5] = edgeBottom;
					result[11] = edgeTop;
					result[6] = result[8] = extX;
					result[7] = extBottom;
					result[9] = extTop;
					return result;
				}
			}

			/// <summary>
			/// Widens the spans to cover another dataset's region at the same point. The edge x
			/// stays the one set first.
			/// </summary>
			internal virtual ShapeBounds Merge(ShapeBounds input)
			{
				if (input == null)
					return this;

				if (mainX == -1)
				{
					mainX = input.mainX;
					mainTop = input.mainTop;
					mainBottom = input.mainBottom;
				}
				else if (input.mainX != -1)
				{
					mainX = Math.Min(mainX, input.mainX);
					mainTop = Math.Min(mainTop, input.mainTop);
					mainBottom = Math.Max(mainBottom, input.mainBottom);
				}

				if (edgeX == -1)
				{
					edgeX = input.edgeX;
					edgeTop = input.edgeTop;
					edgeBottom = input.edgeBottom;
				}
				else if (input.edgeX != -1)
				{
					edgeTop = Math.Min(edgeTop, input.edgeTop);
					edgeBottom = Math.Max(edgeBottom, input.edgeBottom);
				}

				if (extX == -1)
				{
					extX = input.extX;
					extTop = input.extTop;
					extBottom = input.extBottom;
				}
				else if (input.extX != -1)
				{
					extX = Math.Max(extX, input.extX);
					extTop = Math.Min(extTop, input.extTop);
					extBottom = Math.Max(extBottom, input.extBottom);
				}

				return this;
			}
		}

		/// <summary>
		/// A straight line through two points
		/// </summary>
		private class SlopeLine : LineObj
		{
			private double slope;
			private double intercept;

			internal SlopeLine(double x1, double y1, double x2, double y2)
			{
				// A vertical line keeps its x in intercept, and GetValue returns that x.
				if (x1 == x2)
				{
					slope = NoValue;
					intercept = x1;
					return;
				}
				slope = (y1 - y2) / (x1 - x2);
				intercept = y1 - slope * x1;
			}

			internal override double GetValue(double x)
			{
				if (slope == NoValue)
					return intercept;
				return slope * x + intercept;
			}
		}

		/// <summary>
		/// A class to help draw the areas and their 3D depth surfaces
		/// </summary>
		private class AreaBuilder
		{
			private Layer.ClipRegion clip;
			private int baseY;
			private int depthX;
			private int depthY;
			private int firstX;
			private int lastX;
			private int lastY;
			private int lastBaseY;
			private int startEdgeColor;
			private int fillColor;
			private int crossX;
			private int prevColor;
			private int bottomStartX;
			private int pointCount;
			/// <summary>
			/// Each point is stored as three entries: x, top y, bottom y.
			/// </summary>
			private List<int> strip = new List<int>(2000);

			internal virtual void Attach(Layer.ClipRegion clip, int depthX, int depthY, int baseY)
			{
				this.clip = clip;
				this.depthX = depthX;
				this.depthY = depthY;
				this.baseY = baseY;
				ResetPath();
			}

			internal virtual void ResetPath()
			{
				pointCount = 0;
				strip.Clear();
				crossX = NoCoor;
			}

			private void moveTo(int x, int y, int y2)
			{
				if (++pointCount == 1)
					firstX = x;
				lastX = x;
				lastY = y;
				lastBaseY = y2;
			}

			internal virtual int[] AddPoint(int x, int y, int color, int edgeColor)
			{
				drawDepthSide(x, y, color, edgeColor);
				drawDepthBottom(x, y, color, edgeColor);
				// The strip must be added before moveTo, because addStrip uses the previous point
				// as its left edge.
				int[] region = addStrip(x, y, baseY, color, edgeColor);
				moveTo(x, y, baseY);
				return region;
			}

			internal virtual void ExtendBoundary(int color, int edgeColor)
			{
				EmitStrip(lastBaseY, color, edgeColor);
				CloseShape(color, edgeColor);
			}

			internal virtual void AppendLine(int x, int y, int color, int edgeColor)
			{
				drawDepthSide(x, y, color, edgeColor);
				drawDepthBottom(x, y, color, edgeColor);
				moveTo(x, y, baseY);
			}

			internal virtual void EmitStrip(int y, int color, int edgeColor)
			{
				if (pointCount <= 0)
					return;
				drawDepthSide(lastX, y, color, edgeColor);
				if ((pointCount > 0) && ((depthX != 0) || (depthY != 0)))
					clip.DrawLine(lastX, y, lastX + depthX, y + depthY, edgeColor);
				drawDepthBottom(lastX, baseY, color, edgeColor);
			}

			internal virtual int[] EmitStripWithFill(int x, int y, int y2, int color, int edgeColor)
			{
				int[] region = addStrip(x, y, y2, color, edgeColor);
				moveTo(x, y, y2);
				return region;
			}

			internal virtual void CloseShape(int color, int edgeColor)
			{
				if (pointCount <= 0)
					return;
				flush();
				// Closes the right side at the last point, then the base line from the first x.
				clip.DrawLine(lastX, lastBaseY, lastX, lastY, edgeColor);
				if (baseY != NoCoor)
					clip.DrawLine(firstX, baseY, lastX, baseY, edgeColor);
			}

			private void drawDepthSide(int x, int y, int color, int edgeColor)
			{
				if ((pointCount <= 0) || ((depthX == 0) && (depthY == 0)))
					return;
				clip.DrawDepthFace(lastX, lastY, x, y, Transparent, color);
				clip.DrawLine(lastX + depthX, lastY + depthY, x + depthX, y + depthY, edgeColor);
				clip.DrawLine(lastX, lastY, lastX + depthX, lastY + depthY, edgeColor);
			}

			private void drawDepthBottom(int x, int y, int color, int edgeColor)
			{
				if (baseY == NoCoor)
					return;

				if (pointCount == 0)
				{
					// A bottom face starts only when the first point lies on the side of the base
					// line away from the depth direction.
					if (((depthY > 0) && (y < baseY)) || ((depthY < 0) && (y > baseY)))
						crossX = bottomStartX = x;
				}
				else if (((depthY > 0) && (y < baseY) && (lastY >= baseY)) ||
					((depthY < 0) && (y > baseY) && (lastY <= baseY)))
				{
					// The line crosses the base line towards the visible side
					crossX = bottomStartX = (int) ChartInternals.MathUtil.Round((x - lastX) *
						((double) lastY - baseY) / (lastY - y)) + lastX;
				}
				else if (((depthY > 0) && (y >= baseY) && (lastY < baseY)) ||
					((depthY < 0) && (y <= baseY) && (lastY > baseY)))
				{
					// The line crosses the base line back to the hidden side
					int endX = (int) ChartInternals.MathUtil.Round((x - lastX) *
						((double) lastY - baseY) / (lastY - y)) + lastX;
					if (crossX != endX)
					{
						// A color change splits the bottom face, so each part is drawn in its own
						// color.
						if ((bottomStartX != lastX) && clip.IsNewColor(prevColor, color))
						{
							clip.DrawDepthFace(bottomStartX, baseY, lastX, baseY, Transparent, prevColor);
							bottomStartX = lastX;
						}
						clip.DrawDepthFace(bottomStartX, baseY, endX, baseY, Transparent, color);
						clip.DrawLine(crossX, baseY, crossX + depthX, baseY + depthY, edgeColor);
						clip.DrawLine(endX, baseY, endX + depthX, baseY + depthY, edgeColor);
						clip.DrawLine(crossX + depthX, baseY + depthY, endX + depthX, baseY + depthY, edgeColor);
					}
					else
					{
						clip.DrawLine(crossX, baseY, crossX + depthX, baseY + depthY, edgeColor);
					}
					crossX = NoCoor;
				}
				else if ((depthY != 0) && (crossX != NoCoor) && (bottomStartX != lastX))
				{
					if (clip.IsNewColor(prevColor, color))
					{
						clip.DrawDepthFace(bottomStartX, baseY, lastX, baseY, Transparent, prevColor);
						bottomStartX = lastX;
					}
				}
				prevColor = color;
			}

			private int[] addStrip(int x, int y, int y2, int color, int edgeColor)
			{
				if (pointCount <= 0)
					return null;
				if (pointCount == 1)
					startEdgeColor = edgeColor;

				// A color change flushes the strip, so each polygon has a single fill color.
				if (clip.IsNewColor(fillColor, color))
					flush();
				fillColor = color;

				// A step with no change in x adds nothing, but lastY still moves on at moveTo.
				if (lastX != x)
				{
					int i = strip.Count - 3;
					if (i < 0)
					{
						strip.Add(lastX);
						strip.Add(lastY);
						strip.Add(lastBaseY);
					}
					else if ((lastX != strip[i]) || (lastY != strip[i + 1]) || (lastBaseY != strip[i + 2]))
					{
						if (lastX != strip[i])
							flush();
						strip.Add(lastX);
						strip.Add(lastY);
						strip.Add(lastBaseY);
					}
					strip.Add(x);
					strip.Add(y);
					strip.Add(y2);
				}

				// Corners go top-left, top-right, bottom-right, bottom-left.
				return new int[] { lastX, lastY, x, y, x, y2, lastX, lastBaseY };
			}

			private void flush()
			{
				if (strip.Count == 0)
					return;

				if (fillColor != Transparent)
				{
					// The polygon runs along the top edge and back along the bottom edge
					int points = strip.Count / 3;
					int len = points * 2;
					double[] xCoor = new double[len];
					double[] yCoor = new double[len];
					int src = 0;
					int back = len;
					for (int i = 0; i < points; ++i)
					{
						// The top edge fills from the front and the bottom edge from the back.
						// E.g. triples (0,10,50) and (20,5,50) give (0,10), (20,5), (20,50),
						// (0,50).
						xCoor[i] = xCoor[--back] = strip[src++];
						yCoor[i] = strip[src++];
						yCoor[back] = strip[src++];
					}
					// The top and bottom halves are simplified separately, so points are never
					// merged across the two edges.
					ChartInternals.CurveSmoother.SimplifyPolyline(xCoor, yCoor, 0, points - 1, 0.25);
					ChartInternals.CurveSmoother.SimplifyPolyline(xCoor, yCoor, points, len - 1, 0.25);
					int newLen = ChartInternals.CurveSmoother.RemoveMarkedPoints(xCoor, yCoor, 0, len - 1);
					if (newLen != len)
					{
						double[] tempX = new double[newLen];
						double[] tempY = new double[newLen];
						Array.Copy(xCoor, tempX, newLen);
						Array.Copy(yCoor, tempY, newLen);
						xCoor = tempX;
						yCoor = tempY;
					}
					clip.DrawPolygon(xCoor, yCoor, Transparent, fillColor);
				}

				// The starting vertical edge is drawn once per path. Later flushes skip it because
				// the color is set to Transparent.
				if ((strip.Count >= 3) && (startEdgeColor != Transparent))
				{
					clip.DrawLine(strip[0], strip[1], strip[0], (double) strip[2], startEdgeColor);
					startEdgeColor = Transparent;
				}
				strip.Clear();
			}
		}
	}
}
