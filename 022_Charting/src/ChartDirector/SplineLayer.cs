using System;
using System.Collections;

namespace ChartDirector
{
	/// <summary>
	/// A line layer that joins the data points with spline curves.
	/// </summary>
	public class SplineLayer : LineLayer
	{
		private const int NON_MONOTONIC = 0;
		private const int X_MONOTONIC = 1;
		private const int Y_MONOTONIC = 2;
		private const int XY_MONOTONIC = 3;
		private const int MONOTONIC = 4;
		private const int TRANSPARENT = unchecked((int)0xff000000);
		private double myTension;
		private int myMonotonicMode = MONOTONIC;
		
		internal SplineLayer()
		{
			// Set initial gap color
			setGapColor(-65529, -1);
			
			// Line is smooth
			SmoothLine = true;
		}

		/// <summary>
		/// Sets the tension of the spline curves.
		/// </summary>
		public virtual void setTension(double tension)
		{
			myTension = tension;
		}

		/// <summary>
		/// Sets the monotonicity mode of the spline curves.
		/// </summary>
		public virtual void setMonotonicity(int monotonicMode)
		{
			myMonotonicMode = monotonicMode;
		}

		internal override LineLayer.LinePath CreateLine()
		{
			return new SplineData(this);
		}

		internal override void SetLinePoint(int dataSet, int dataPoints,
			LinePath line)
		{
			SplineLayer.SplineData currentLine = (SplineLayer.SplineData)line;
			currentLine.SetTension(myTension);
			int monotonicMode = myMonotonicMode;
			
			if (monotonicMode == MONOTONIC)
			{
				// Automatic mode. Try to guess the monotonicity.
				ArrayList lineData = line.myData;
				// Two points or fewer give no basis to detect a trend.
				if ((null == lineData) || (lineData.Count <= 2))
					monotonicMode = NON_MONOTONIC;
				else
				{
					bool nondecreasing = true;
					bool noninceasing = true;
					int orientX = 0;
					int orientY = 0;
					// Zero steps are ignored. The first flag tracks whether all X steps share one
					// sign, and the second does the same for Y. The loop ends once neither can
					// hold.
					for (int i = 1; (i < lineData.Count) && (nondecreasing ||
						noninceasing); ++i)
					{
						LinePoint dataPoint1 = (LinePoint)lineData[i - 1];
						LinePoint dataPoint2 = (LinePoint)lineData[i];
						
						if (nondecreasing)
						{
							int new_orient = ChartInternals.MathUtil.Sign(dataPoint2.myX - dataPoint1.myX);
							if (new_orient != 0)
							{
								// orient is not a null turn
								if (orientX == 0)
									orientX = new_orient;
								else if (orientX != new_orient)
									nondecreasing = false; // Has to have consistent orient
							}
						}

						if (noninceasing)
						{
							int new_orient = ChartInternals.MathUtil.Sign(dataPoint2.myY - dataPoint1.myY);
							if (new_orient != 0)
							{
								// orient is not a null turn
								if (orientY == 0)
									orientY = new_orient;
								else if (orientY != new_orient)
									noninceasing = false; // Has to have consistent orient
							}
						}
					}
				
					if (nondecreasing)
						monotonicMode = noninceasing ? XY_MONOTONIC : X_MONOTONIC;
					else if (noninceasing)
						monotonicMode = Y_MONOTONIC;
					else
						monotonicMode = NON_MONOTONIC;
				}
			}
			
			currentLine.SetMonotonicMode(monotonicMode);
			base.SetLinePoint(dataSet, dataPoints, currentLine);
		}

		internal override int[] computeImageArea(int dataSet, int dataPoints)
		{
			SplineLayer.SplineData lineDataSet = (SplineData)getLine(dataSet);
			if (null == lineDataSet)
				return base.computeImageArea(dataSet, dataPoints);

			int[] colorData = lineDataSet.IndexMap;
			if (null == colorData)
				return base.computeImageArea(dataSet, dataPoints);

			// The index must be within the index map
			if (!ChartInternals.MathUtil.IsValidIndex(colorData, dataPoints))
				return null;

			int centerColor = colorData[dataPoints];
			if (centerColor < 0)
				return null;
			
			// find the neighbour on the left side
			int colorLeft = -1;
			int j;
			for (j = dataPoints - 1; j >= 0; j--)
			{
				colorLeft = colorData[j];
				// Gaps (-1) are skipped unless the gap colour is transparent. In that case the
				// search stops at the adjacent entry, and the area then ends at the point itself.
				if ((colorLeft >= 0) || (GapColor == TRANSPARENT))
					break;
			}

			if (colorLeft == -1)
				colorLeft = centerColor;
						
			// find the neighbour on the right side
			int colorRight = -1;
			int i;
			for (i = dataPoints + 1; i < colorData.Length; i++)
			{
				colorRight = colorData[i];
				if ((colorRight >= 0) || (GapColor == TRANSPARENT))
					break;
			}

			if (colorRight == -1)
				colorRight = centerColor;

			if (colorLeft > colorRight)
				ChartInternals.MathUtil.Swap(ref colorLeft, ref colorRight);
				
			// Find the middle positions towards the left and right neighbours.
			double xLeft = lineDataSet.GetMidArcIndex(centerColor, colorLeft);
			double xRight = lineDataSet.GetMidArcIndex(centerColor, colorRight);
	
			// this is the number of points we have to generate: xRight - xLeft + 1
			// (we add 2 extra points at both ends)
			int u1 = (int)Math.Ceiling(xLeft);
			int u2 = (int)Math.Floor(xRight);
			// The integral points u1..u2 plus one interpolated point at each end.
			int arraySize = (u2 - u1) + 3;
			double[] ListX = new double [arraySize];
			double[] ListY = new double [arraySize];

			// Populate the first point
			LinePoint dp0 = (LinePoint)lineDataSet.myData[(int)Math.Floor(xLeft)];
			LinePoint dp2 = (LinePoint)lineDataSet.myData[u1];
			// Interpolates between the points on either side of the fractional index. With xLeft =
			// 4.25, u1 is 5 and the weight is 0.75, giving the point a quarter of the way from
			// point 4 to point 5.
			ListX[0] = dp2.myX + (dp0.myX - dp2.myX) * (u1 - xLeft);
			ListY[0] = dp2.myY + (dp0.myY - dp2.myY) * (u1 - xLeft);

			// Populate the points at integral points
			int ii = 1;
			for (int z = u1; z <= u2; z++)
			{
				LinePoint dp = (LinePoint)lineDataSet.myData[z];
				ListX[ii] = dp.myX;
				ListY[ii] = dp.myY;
				++ii;
			}

			// Populate the last point
			LinePoint dp1 = (LinePoint)lineDataSet.myData[u2];
			LinePoint dp3 = (LinePoint)lineDataSet.myData[(int)Math.Ceiling(xRight)];
			ListX[ii] = dp1.myX + (dp3.myX - dp1.myX) * (xRight - u2);
			ListY[ii] = dp1.myY + (dp3.myY - dp1.myY) * (xRight - u2);

			// Without column and row offsets, outline the line by its width
			if ((columnWidth == 0) && (rowHeight == 0))
				return generateCubePoints(ListX, ListY);

			// Otherwise, use the column and row offsets
			return generateCurvePoints(ListX, ListY);
		}

		/// <summary>
		/// Generate polygon that outlines the line by its width.
		/// </summary>
		private int[] generateCubePoints(double[] pointX, double[] pointY)
		{
			// Simplify the polyline
			ChartInternals.CurveSmoother.SimplifyPolyline(pointX, pointY, 0, pointX.Length - 1, Math.Max(2.0, LineWidth * 0.5));
			
			// Remove the dropped points and count the remaining ones
			int count = ChartInternals.CurveSmoother.RemoveMarkedPoints(pointX, pointY, 0, pointX.Length - 1);
			
			// Two points close together - draw a square around the middle point
			if (count == 2)
			{
				int x0 = (int)ChartInternals.MathUtil.Round(pointX[0]);
				int y0 = (int)ChartInternals.MathUtil.Round(pointY[0]);
				int x1 = (int)ChartInternals.MathUtil.Round(pointX[1]);
				int y1 = (int)ChartInternals.MathUtil.Round(pointY[1]);
				int midX = (x0 + x1) / 2;
				int midY = (y0 + y1) / 2;
				
				if ((Math.Abs(x0 - midX) < LineWidth)
					&& (Math.Abs(x1 - midX) < LineWidth)
					&& (Math.Abs(y0 - midY) < LineWidth)
					&& (Math.Abs(y1 - midY) < LineWidth))
					return generateRectanglePoints(midX - LineWidth, midY
						- LineWidth, midX + LineWidth, midY + LineWidth);
			}	
		    
			// Generate 2 points for each original point along the normals
			double []tmp = new double[count * 4];
			int t = 0;
			double Dx1 = 0, Dy1 = 0, Dx2, Dy2, Dil;
			for (int u = 0; u < count; u++) 
			{
				double Dx0 = -Dx1, Dy0 = -Dy1;

				if (u + 1 < count)
				{
					Dx1 = pointX[u + 1] - pointX[u];
					Dy1 = pointY[u + 1] - pointY[u];
					Dil = Math.Sqrt(Dx1 * Dx1 + Dy1 * Dy1);
					Dx1 /= Dil;
					Dy1 /= Dil;
				} 
				else
				{
					Dx1 = 0; Dy1 = 0;
				}

				// This is the normal of the sum of the incoming and outgoing unit directions, so
				// each corner is offset along the bisector. At the first and last points only one
				// direction is non-zero.
				Dx2 = Dy0 - Dy1;
				Dy2 = Dx1 - Dx0;
				Dil = Math.Sqrt(Dx2 * Dx2 + Dy2 * Dy2);
				Dx2 /= Dil;
				Dy2 /= Dil;

				tmp[t++] = pointX[u] + Dx2 * LineWidth;
				tmp[t++] = pointY[u] + Dy2 * LineWidth;
				// The offset on one side fills tmp from the front, and the offset on the other
				// side fills it from the back. The two sides together form one closed ring.
				tmp[tmp.Length - t] = pointX[u] - Dx2 * LineWidth;
				tmp[tmp.Length - t + 1] = pointY[u] - Dy2 * LineWidth;
			}
			
			// Generate the polygon
			return generateCubePoints(tmp);
		}

		/// <summary>
		/// Generate polygon that outlines the line with the column and row offsets.
		/// </summary>
		private int[] generateCurvePoints(double[] pointX, double[] pointY)
		{
			// The depth offset is shared among the data sets and is at least one pixel on each
			// axis.
			int distX = Math.Max(1, columnWidth / dataSets.Count);
			int distY = Math.Max(1, rowHeight / dataSets.Count);
			if (reversed)
			{
				int tmp = distX;
				distX = - distY;
				distY = - tmp;
			}

			// Round into 1/256th pixels and drop repeated points
			int j = 0; 
			for (int i = 0; i < pointX.Length; ++i)
			{
				// Points are compacted in place, and j ends as the count of distinct points.
				pointX[j] = Math.Round(pointX[i] * 256.0) / 256.0;
				pointY[j] = Math.Round(pointY[i] * 256.0) / 256.0;
				if ((j == 0) || (pointX[j] != pointX[j - 1]) || (pointY[j] !=
					pointY[j - 1]))
					++j;
			}
			if (j == 0)
				return null; // Need at least one point.

			// A single distinct point has no direction, so a second one is placed one pixel away.
			if ((j == 1) && (pointX.Length >= 2))
			{
				// Need at least two points to determine orientation
				pointX[1] = pointX[0] + ChartInternals.MathUtil.Sign((double)distY);
				pointY[1] = pointY[0] + ChartInternals.MathUtil.Sign((double)distX);
				++j;
			}
			
			double[] result = null;
			
			int segStart = 0;
			int i2;
			double shift;
			double totalShift = 0;
			int orient = 0;
			int seg_orient;	
			for (i2 = 1; i2 < j; ++i2)
			{
				// Shift various points on a gap segment gradually.
				pointY[i2] += totalShift;		
				// Orientation is the sign of the cross product of the segment with the depth
				// offset. When it flips, a single strip polygon would fold over itself, so a new
				// polygon is started.
				seg_orient = ChartInternals.MathUtil.Sign((pointY[i2 - 1] - pointY[i2]) * distX + (pointX[i2 -
					1] - pointX[i2]) * distY);
				if (orient == 0)
				{
					orient = seg_orient;
					if (orient != 0)
					{
						// Make gap segment wide at beginning
						shift = -0.00390625 * orient * ChartInternals.MathUtil.Sign((double)distX);
						for (int k = 1; k < i2; ++k)
						{
							totalShift += shift;
							pointY[k] += totalShift;
						}
						pointY[i2] += totalShift;
					}
				}
				else if (seg_orient == 0)
				{
					// Keep gap segment width constant
					shift = -0.00390625 * orient * ChartInternals.MathUtil.Sign((double)distX);
					pointY[i2] += shift;
					totalShift += shift;
				}

				if (((orient * seg_orient) < 0) || (i2 == j - 1))
				{
					// When we reach the end of the segment, or change orientation of the gap,
					// we generate the polygon for the segment.
					if (orient * seg_orient >= 0)
						++i2; // Let last point belong in current segment.
					else
					{
						// Reach end of gap. Default to zero totalShift at the end
						totalShift = 0;
						pointY[i2] -= totalShift;
					}
						
					int segEnd = (i2 - segStart) * 4;
					double[] tmp = new double [segEnd];
					for (int k = segStart; k < i2; ++k)
					{
						int v = (k - segStart) * 2;
						tmp[v] = pointX[k];
						tmp[v + 1] = pointY[k];
						tmp[segEnd - v - 2] = pointX[k] + distX;
						tmp[segEnd - v - 1] = pointY[k] - distY;
					}
					// The next segment starts at the last point of this one, so adjacent polygons
					// share an edge.
					segStart = i2 - 1;
					orient = seg_orient;

					result = joinArrays(result, tmp);
					if (i2 == j - 1)
					{
						// Last segment, the end of line segment. (May be merged with
						// the previous segment.)
						double [] array1 = { pointX[i2 - 1], pointY[i2 - 1], pointX[i2],
							pointY[i2], pointX[i2] + distX, pointY[i2] - distY, pointX[i2 -
							1] + distX, pointY[i2 - 1] - distY};
						result = joinArrays(result, array1);
					}
				}
			}

			int[] intResult = generateCubePoints(result);
			return intResult;
		}
		
		/// <summary>
		/// The data of a line that is joined with spline curves.
		/// </summary>
		private class SplineData : LinePath
		{
			private const int MIN_POINT_GAP = 20;
			private const int ACCURACY = 10;
			/// <summary>
			/// This marks a missing neighbour at either end of the line.
			/// </summary>
			private const double UNDEFINED = 1.7e+308;

			private Layer myBase;
			private double myTension = 0.0;
			private int myMonotonicMode = 0;
			internal int[] IndexMap;
			private double myMaxX;
			private double myMaxY;
			private bool myHasCurveForClosureLast;
			
			// The index that was added together with each data point.
			private ArrayList myInitialDxDyArray;
	
			internal SplineData(Layer Base)
			{
				myBase = Base;
				myInitialDxDyArray = new ArrayList();
			}
			
			internal void SetTension(double tension)
			{
				myTension = tension;
			}
			
			internal void SetMonotonicMode(int monotonicMode)
			{
				myMonotonicMode = monotonicMode;
			}

			private bool hasCurvesForX()
			{
				return (myMonotonicMode == X_MONOTONIC) || (myMonotonicMode ==
					XY_MONOTONIC);
			}

			private bool hasCurvesForY()
			{
				return (myMonotonicMode == Y_MONOTONIC) || (myMonotonicMode ==
					XY_MONOTONIC);
			}
			
			internal override void AddPoint(double x, double y, int color)
			{
				base.AddPoint(x, y, color);

				// Keep the index list the same size as the data list
				while (myInitialDxDyArray.Count < myData.Count)
					myInitialDxDyArray.Add((object)color);
			}
			
			internal override void AddRectangle(int count, int offset, int dataStep,
				int colorStep)
			{
				base.AddRectangle(count, offset, dataStep, colorStep);
				generateCurve();
			}

			// Find the fractional index at the middle of the line between two indexes.
			internal double GetMidArcIndex(int color1, int color2)
			{
				// Order the two indexes
				if (color1 > color2)
					ChartInternals.MathUtil.Swap(ref color1, ref color2);

				if (color1 == color2)
				{
					// Pick the first index
					return color1;
				}
				else if ((color1 + 1) == color2)
				{
					// Average of two integer is not integer
					return (color1 + color2) / 2.0;
				}
				else
				{
					// Compute the total linear distance in the line. Note that we
					// always choose to walk the line from the left side to the right.
					double distance = 0;
					for (int z = color1; z < color2; ++z)
					{
						LinePoint dataPoint1 = (LinePoint)myData[z];
						LinePoint dataPoint2 = (LinePoint)myData[z + 1];
							
						double xDiff = dataPoint2.myX - dataPoint1.myX;
						double yDiff = dataPoint2.myY - dataPoint1.myY;
						distance += Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
					}

					// The middle point is at half the total linear distance.
					if (distance == 0)
						return color1;
					double middle = distance / 2.0;
			                                    
					// Next step is to walk the line again, find the location of the middle
					// point. 
					for (int zz = color1; zz < color2; ++zz)
					{
						LinePoint dataPoint1 = (LinePoint)myData[zz];
						LinePoint dataPoint2 = (LinePoint)myData[zz + 1];
							
						double xDiff = dataPoint2.myX - dataPoint1.myX;
						double yDiff = dataPoint2.myY - dataPoint1.myY;
						double distBetween = Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
						// Example: segment lengths 3 then 1 give middle 2. The first segment
						// reaches it at index (0*1 + 1*2)/3 ≈ 0.667.
						if (distBetween >= middle)
							return ((zz * (distBetween - middle)) + ((zz + 1) * middle))
								/ distBetween;
						middle -= distBetween;
					}
					
					return color2;
				}
			}

			private void generateCurve()
			{
				// Fewer than three points leaves the line as given, and IndexMap stays null, so
				// computeImageArea falls back to the base class.
				if (myData.Count < 3)
					return;

				// The limits include a MIN_POINT_GAP margin and swap with the axes when the chart
				// is reversed. This matches the coordinate space of the points.
				myMaxX = myBase.chart.width + MIN_POINT_GAP;
				myMaxY = myBase.chart.height + MIN_POINT_GAP;

				if (myBase.reversed)
				{
					double temp = myMaxX;
					myMaxX = myMaxY;
					myMaxY = temp;
				}
				
				// The points are copied out first because myData is rebuilt in place with the
				// interpolated points.
				LinePoint[] tmpData = new LinePoint[myData.Count];
				for (int i = 0; i < tmpData.Length; ++i)
					tmpData[i] = (LinePoint)myData[i];
				myData.Clear();
				
				// IndexMap covers ids up to the larger of the first and last stored id. Ids with
				// no point stay -1, and computeImageArea treats these as gaps.
				int maxDataPoint = Math.Max((int)myInitialDxDyArray[0],
					(int)myInitialDxDyArray[myInitialDxDyArray.Count - 1]);
				IndexMap = new int[maxDataPoint + 1];
				ChartInternals.MathUtil.Fill(IndexMap, -1);
				
				// Normal cases
				myData.Add(tmpData[0]);
				// After each addCurves call the last entry in myData is the original point itself.
				// So IndexMap must be set right after the call, mapping the id stored for that
				// point to its position in the rebuilt list.
				IndexMap[(int)myInitialDxDyArray[0]] = myData.Count - 1;
				addCurves(null, tmpData[0], tmpData[1], tmpData[2]);
				IndexMap[(int)myInitialDxDyArray[1]] = myData.Count - 1;
				for (int j = 1; j < tmpData.Length - 2; ++j)
				{
					addCurves(tmpData[j - 1], tmpData[j], tmpData[j + 1], tmpData[j + 2]);
					IndexMap[(int)myInitialDxDyArray[j + 1]] = myData.Count - 1;
				}
				addCurves(tmpData[tmpData.Length - 3], tmpData[tmpData.Length - 2],
					tmpData[tmpData.Length - 1], null);		
				IndexMap[(int)myInitialDxDyArray[tmpData.Length - 1]] = myData.Count -
					1;
			}
			
			private void addCurves(LinePoint d0, LinePoint d1, LinePoint d2, LinePoint d3)
			{
				// Points with the same value in a monotonic direction are joined directly.
				if ((hasCurvesForX() && (d1.myX == d2.myX)) ||
					(hasCurvesForY() && (d1.myY == d2.myY)))
				{
					// Returning here also keeps the weight divisions below from dividing by zero,
					// because every divisor includes |d2-d1| on the checked axis.
					myData.Add(d2);
					return;
				}

				// Relative weights of the neighbouring segments
				double distance10 = d0 == null ? UNDEFINED : 0.5;
				double distance11 = d3 == null ? UNDEFINED : 0.5;
				double axDist0 = d0 == null ? UNDEFINED : 0.5;
				double axDist1 = d3 == null ? UNDEFINED : 0.5;

				if (hasCurvesForX())
				{
					// Each weight is the share of the previous interval in the two adjacent
					// intervals along the axis. Example: previous dx 1 and next dx 3 give a weight
					// of 1/(3+1) = 0.25. At tension 0 the tangent is then 0.25*3 + 0.75*1 = 1.5.
					// When only X is monotonic, Y reuses these X weights.
					if (d0 != null)
						distance10 = axDist0 = Math.Abs(d1.myX - d0.myX) / (Math.Abs(d2.myX -
							d1.myX) + Math.Abs(d1.myX - d0.myX));
					if (d3 != null)
						distance11 = axDist1 = Math.Abs(d2.myX - d1.myX) / (Math.Abs(d3.myX -
							d2.myX) + Math.Abs(d2.myX - d1.myX));
				}
				if (hasCurvesForY())
				{
					if (d0 != null)
						axDist0 = Math.Abs(d1.myY - d0.myY) / (Math.Abs(d2.myY - d1.myY) +
							Math.Abs(d1.myY - d0.myY));
					if (d3 != null)
						axDist1 = Math.Abs(d2.myY - d1.myY) / (Math.Abs(d3.myY - d2.myY) +
							Math.Abs(d2.myY - d1.myY));
					if (!hasCurvesForX())
					{
						distance10 = axDist0;
						distance11 = axDist1;
					}
				}
		    
				// Bow strength depends on the tension
				double bowStrength = 1 - myTension;
				double controlX0 = distance10 == UNDEFINED ? UNDEFINED :
					(distance10 * (d2.myX - d1.myX) + (1 - distance10) * (d1.myX - d0.myX)) *
					bowStrength;
				double controlX1 = distance11 == UNDEFINED ? UNDEFINED :
					(distance11 * (d3.myX - d2.myX) + (1 - distance11) * (d2.myX - d1.myX)) *
					bowStrength;

				// With no neighbour at one end, the tangent is chosen so the second derivative
				// there is zero, giving a natural spline end. generateCurve never passes both d0
				// and d3 as null, so at least one tangent is always defined.
				if (controlX0 == UNDEFINED)
					controlX0 = -0.5 * controlX1 + 1.5 * d2.myX - 1.5 * d1.myX;
				if (controlX1 == UNDEFINED)
					controlX1 = -0.5 * controlX0 + 1.5 * d2.myX - 1.5 * d1.myX;

				double controlY0 = axDist0 == UNDEFINED ? UNDEFINED :
					(axDist0 * (d2.myY - d1.myY) + (1 - axDist0) * (d1.myY - d0.myY)) *
					bowStrength;
				double controlY1 = axDist1 == UNDEFINED ? UNDEFINED :
					(axDist1 * (d3.myY - d2.myY) + (1 - axDist1) * (d2.myY - d1.myY)) * 
					bowStrength;

				if (controlY0 == UNDEFINED)
					controlY0 = -0.5 * controlY1 + 1.5 * d2.myY - 1.5 * d1.myY;
				if (controlY1 == UNDEFINED)
					controlY1 = -0.5 * controlY0 + 1.5 * d2.myY - 1.5 * d1.myY;

				// Every interpolated point takes the flag of d1, and only the final point takes
				// the flag of d2.
				myHasCurveForClosureLast = d1.myHasCurveForClosure;
				addCurves(d1.myX, d2.myX, controlX0, controlX1, d1.myY, d2.myY, controlY0,
					controlY1, ACCURACY);
				if (myData.Count > 0)
					((LinePoint)myData[myData.Count - 1]).myHasCurveForClosure =
						d2.myHasCurveForClosure;
			}

			private void addCurves(double x0, double x1, double controlX0, double controlX1,
				double y0, double y1, double controlY0, double controlY1,
				int maxIteration)
			{
				// End of iteration path?
				double dx = x1 - x0;
				double dxc0 = dx - controlX0, dxc1 = dx - controlX1;
				double dy = y1 - y0;
				double dyc0 = dy - controlY0, dyc1 = dy - controlY1;
				// Subdivision stops after ACCURACY levels, so each data interval gives at most
				// 2^10 = 1024 pieces. It also stops when both tangents are within about 2 pixels
				// of the chord, since the sum of squared deviations must be at most 4. It also
				// stops when the endpoints and both Bezier control points (end ± tangent/3) lie
				// more than MIN_POINT_GAP beyond one chart edge. Off-chart curves therefore cost a
				// single point.
				if ((maxIteration <= 0) || (Math.Max(dxc0 * dxc0, dxc1 * dxc1) +
					Math.Max(dyc0 * dyc0, dyc1 * dyc1) <= 4)
					|| ((x0 < -MIN_POINT_GAP) && (x1 < -MIN_POINT_GAP) &&
					(x0 + controlX0 / 3 < -MIN_POINT_GAP) && (x1 - controlX1 / 3 < -MIN_POINT_GAP))
					|| ((y0 < -MIN_POINT_GAP) && (y1 < -MIN_POINT_GAP) &&
					(y0 + controlY0 / 3 < -MIN_POINT_GAP) && (y1 - controlY1 / 3 < -MIN_POINT_GAP))
					|| ((x0 > myMaxX) && (x1 > myMaxX) &&
					(x0 + controlX0 / 3 > myMaxX) && (x1 - controlX1 / 3 > myMaxX))
					|| ((y0 > myMaxY) && (y1 > myMaxY) &&
					(y0 + controlY0 / 3 > myMaxY) && (y1 - controlY1 / 3 > myMaxY)))
				{
					myData.Add(new LinePoint(x1, y1, myHasCurveForClosureLast));
					return;
				}

				// This splits the Hermite segment at its parameter midpoint. The midpoint is
				// (x0+x1)/2 + (controlX0-controlX1)/8, and its tangent is 1.5*(x1-x0) -
				// (controlX0+controlX1)/4. Each half spans half the parameter range, so every
				// tangent passed to the recursive calls is halved.
				double x01 = (controlX0 - controlX1 + 4 * (x1 + x0)) / 8;
				double controlX01 = (-controlX0 - controlX1 + 6 * (x1 - x0)) / 4;
				double y01 = (controlY0 - controlY1 + 4 * (y1 + y0)) / 8;
				double controlY01 = (-controlY0 - controlY1 + 6 * (y1 - y0)) / 4;

				addCurves(x0, x01, controlX0 / 2, controlX01 / 2, y0, y01, controlY0 / 2,
					controlY01 / 2, maxIteration - 1);
				addCurves(x01, x1, controlX01 / 2, controlX1 / 2, y01, y1, controlY01 / 2,
					controlY1 / 2, maxIteration - 1);
			}
		}
	}
}
