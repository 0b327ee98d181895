/*
 * Draws a gauge pointer as a stem with a head polygon at its tip, and builds chart layers and hit
 * polygons for it. SetOutline, SetSize and SetShadow store optional point lists of x,y pairs and
 * recompute the cached bounding boxes. CreateLayer, DrawPointer and ComputePolygon read those
 * cached bounds. So after changing any point list, its bounds must be recomputed before the
 * pointer is drawn or measured. A null outline falls back to DefaultOutline, and a null stem shape
 * falls back to fixed bounds or DefaultStem.
 */
using System;

namespace Charting
{
	internal class GaugePointer
	{
		// The outline of the pointer head
		private int[] outlinePoints;

		// The shape of the pointer stem
		private int[] shadowPoints;

		// The length of the pointer
		private int length;

		// The scale of the pointer
		private int scale;

		// Bounding box of the outline
		private int outlineMaxX;

		private int outlineMinX;

		private int outlineMaxY;

		private int outlineMinY;

		// Bounding box of the stem shape
		private int shadowMaxX;

		private int shadowMinX;

		private int shadowMaxY;

		private int shadowMinY;

		/// <summary>
		/// Default unit width, used when no scale is set; SetOutline resets it to 8 or 1.
		/// </summary>
		private int unitSize = 8;

		private int unitLength = 8;

		/// <summary>
		/// Both point lists start null, so these calls give the DefaultOutline bounds (-5..5 on
		/// both axes) and the fixed stem bounds.
		/// </summary>
		internal GaugePointer()
		{
			ComputeOutlineBounds();
			ComputeShadowBounds();
		}

		private static readonly int[] DefaultStem = {-5, 0, -5, 100, 5, 100, 5, 0};

		private static readonly int[] DefaultOutline = {-5, -5, 0, 0, 5, -5, 0, 5};

		internal virtual void SetOutline(int[] points)
		{
			// Lists with fewer than 5 ints are rejected; a null outline makes GetOutline return
			// DefaultOutline and restores unit size 8, while a custom list gets unit size 1.
			if (points == null || points.Length < 5)
			{
				// An invalid point list - use the default outline
				outlinePoints = null;
				SetSize(8, 0);
			}
			else
			{
				// Set point list
				outlinePoints = MathUtil.Clone(points);

				// Use default sizes
				SetSize(1, 0);
			}
		}

		internal virtual void SetSize(int size, int lengthUnit)
		{
			unitSize = size;

			// Use the size if no length is specified
			unitLength = lengthUnit > 0 ? lengthUnit : unitSize;

			// Compute the bounding box of the outline
			ComputeOutlineBounds();
		}

		internal virtual void SetShadow(int[] points)
		{
			if (points == null || points.Length < 5)
			{
				shadowPoints = null;
			}
			else
			{
				// Set point list
				shadowPoints = MathUtil.Clone(points);
			}

			// Runs in both branches so that clearing the stem shape restores the fixed 0..100
			// bounds.
			ComputeShadowBounds();
		}

		private int[] GetOutline()
		{
			// Use user defined point list if it is available
			if (outlinePoints != null && outlinePoints.Length >= 6)
				return outlinePoints;

			// Also used when a stored list has fewer than 6 ints.
			return DefaultOutline;
		}

		private void ComputeOutlineBounds()
		{
			int[] tdList = GetOutline();

			// Compute bounding box
			outlineMinX = outlineMaxX = tdList[0];
			outlineMinY = outlineMaxY = tdList[1];
			// Points are x,y pairs; the bound i < Length - 1 skips a trailing unpaired value.
			for (int i = 2; i < tdList.Length - 1; i += 2)
			{
				outlineMinX = Math.Min(outlineMinX, tdList[i]);
				outlineMaxX = Math.Max(outlineMaxX, tdList[i]);
				outlineMinY = Math.Min(outlineMinY, tdList[i + 1]);
				outlineMaxY = Math.Max(outlineMaxY, tdList[i + 1]);
			}
		}

		private void ComputeShadowBounds()
		{
			if (shadowPoints == null)
			{
				// Without a custom stem the bounds are x 0..0 and y 0..100.
				shadowMaxX = 0;
				shadowMinX = 0;
				shadowMinY = 0;
				shadowMaxY = 100;
			}
			else
			{
				// Compute bounding box
				shadowMinX = shadowMaxX = shadowPoints[0];
				shadowMinY = shadowMaxY = shadowPoints[1];
				for (int i = 2; i < shadowPoints.Length - 1; i += 2)
				{
					shadowMinX = Math.Min(shadowMinX, shadowPoints[i]);
					shadowMaxX = Math.Max(shadowMaxX, shadowPoints[i]);
					shadowMinY = Math.Min(shadowMinY, shadowPoints[i + 1]);
					shadowMaxY = Math.Max(shadowMaxY, shadowPoints[i + 1]);
				}
			}
		}

		internal virtual void SetScaleAndLength(int scale, int length)
		{
			// Store scale and length
			this.scale = scale;
			this.length = length;
		}

		// Create a layer that draws the pointer
		internal virtual ChartLayer CreateLayer(int lineWidth, int headFillColor, int headEdgeColor, int stemColor, int stemEdgeColor)
		{
			// With defaults (scale 0, unitSize 8, unitLength 8, length 0): actualWidth 8,
			// actualSize 8, actualLength (5 - -5) * 8 / 4 = 20, gap 20 - 5*8/10 = 16, margins -4
			// and 4, minMargin min(0, -4 + 16) = 0.
			int actualWidth = (scale > 0) ? scale : unitSize;
			int actualSize = actualWidth * unitLength / unitSize;
			int actualLength = (length > 0) ? length : (outlineMaxY - outlineMinY) * actualSize / 4;

			// Make sure the gap is not negative
			int actualGap = Math.Max(0, actualLength - outlineMaxY * actualSize / 10);

			int leftMargin = Math.Min(outlineMinX * actualWidth, shadowMinX) / 10;
			int rightMargin = Math.Max(outlineMaxX * actualWidth, shadowMaxX) / 10;
			int minMargin = Math.Min(shadowMinY * actualGap / 100, outlineMinY * actualSize / 10 + actualGap);

			// Arguments follow the OffsetPointerLayer constructor order, so the five trailing ints
			// land in the bound fields that Draw later passes on as colors.
			return new OffsetPointerLayer(this, -minMargin, -leftMargin, rightMargin - leftMargin, actualLength, actualWidth, actualSize, lineWidth, headFillColor, headEdgeColor, stemColor, stemEdgeColor);
		}

		// Draw the pointer
		private void DrawPointer(ChartDirector.DrawArea d, int x, int y, double direction, double length, int actualWidth, int actualSize, int lineWidth, int headFillColor, int headEdgeColor, int stemColor, int stemEdgeColor)
		{
			// Compute the end of the stem
			double actualLength = Math.Max(0d, length - outlineMaxY * actualSize / 10d);
			// The head's tip extent is subtracted, e.g. length 100 with outlineMaxY 5 and
			// actualSize 8 leaves a 96 stem.
			double radAngle = MathUtil.ToRadians(direction);
			// Direction runs clockwise from straight up: 0 puts the end above (x, y) and 90 puts
			// it to the right, since screen y grows downward.
			double endX = (int)MathUtil.Round(x + actualLength * Math.Sin(radAngle));
			double endY = (int)MathUtil.Round(y - actualLength * Math.Cos(radAngle));

			if (actualLength > 0)
			{
				if (shadowPoints == null)
				{
					// A width of 1 is drawn as a plain line; wider stems use DefaultStem, whose y
					// span of 0..100 is paired with the factor 0.01 * actualLength.
					if (lineWidth == 1)
					{
						d.line(x, y, endX, endY, stemColor);
					}
					else
					{
						d.DrawRotatedPolygon(DefaultStem, x, y, direction, 0.1 * lineWidth, 0.01 * actualLength, stemEdgeColor, stemColor);
					}
				}
				else
				{
					// Use user-specified shape
					d.DrawRotatedPolygon(shadowPoints, x, y, direction, 0.1, 0.01 * actualLength, stemEdgeColor, stemColor);
				}
			}

			// The head is placed at the stem end and skipped when either size is zero or negative.
			if (actualWidth > 0 && actualSize > 0)
			{
				d.DrawRotatedPolygon(GetOutline(), endX, endY, direction, 0.1 * actualWidth, 0.1 * actualSize, headEdgeColor, headFillColor);
			}
		}

		internal virtual void DrawPointer(ChartDirector.DrawArea d, int x, int y, double direction, double length, int lineWidth, int headFillColor, int headEdgeColor, int stemColor, int stemEdgeColor)
		{
			// Uses the unit size and length instead of the scaled values that CreateLayer
			// computes.
			DrawPointer(d, x, y, direction, length, unitSize, unitLength, lineWidth, headFillColor, headEdgeColor, stemColor, stemEdgeColor);
		}

		internal virtual int[] ComputePolygon(int x, int y, double direction, double length)
		{
			// With defaults and length 100: tlx 96, tly -4, brx 4, bry min(0, 92) = 0, endy
			// max(96, 100) = 100.
			double tlx = length - outlineMaxY * unitLength / 10d;
			double tly = Math.Min(outlineMinX * unitSize, shadowMinX) / 10d;

			double brx = Math.Max(outlineMaxX * unitSize, shadowMaxX) / 10d;
			double bry = Math.Min(shadowMinY * tlx / 100d, outlineMinY * unitLength / 10d + tlx);
			double endy = Math.Max(shadowMaxY * tlx / 100d, outlineMaxY * unitLength / 10d + tlx);

			// Rotate them by the angle to get the coordinates
			double radAngle = MathUtil.ToRadians(direction);
			double c1 = Math.Cos(radAngle);
			double s1 = Math.Sin(radAngle);

			int[] ret = new int[8];
			// A local point (u, v) maps to (x + c*u + s*v, y + s*u - c*v); at direction 0 the
			// corners become (x-4, y), (x-4, y-100), (x+4, y-100), (x+4, y).
			ret[0] = (int)MathUtil.Round(x + c1 * tly + s1 * bry);
			ret[1] = (int)MathUtil.Round(y + s1 * tly - c1 * bry);
			ret[2] = (int)MathUtil.Round(x + c1 * tly + s1 * endy);
			ret[3] = (int)MathUtil.Round(y + s1 * tly - c1 * endy);
			ret[4] = (int)MathUtil.Round(x + c1 * brx + s1 * endy);
			ret[5] = (int)MathUtil.Round(y + s1 * brx - c1 * endy);
			ret[6] = (int)MathUtil.Round(x + c1 * brx + s1 * bry);
			ret[7] = (int)MathUtil.Round(y + s1 * brx - c1 * bry);
			return ret;
		}

		/// <summary>
		/// Layer whose Width is Length + 1 and Height is Angle + 1; Draw calls the private
		/// DrawPointer at a fixed direction of 90, shifted by the stored offsets.
		/// </summary>
		private class OffsetPointerLayer : ChartLayer
		{
			internal GaugePointer owner;
			internal int OffsetX;
			internal int OffsetY;
			internal int Angle;
			internal int Length;
			internal int Scale;
			internal int Width2;
			internal int LineWidth;
			internal int MaxBoundX;
			internal int MinBoundX;
			internal int MaxBoundY;
			internal int MinBoundY;

			internal OffsetPointerLayer(GaugePointer owner, int offsetX, int offsetY, int angle, int length, int scale, int width2, int lineWidth, int maxBoundX, int minBoundX, int maxBoundY, int minBoundY)
			{
				this.owner = owner;
				OffsetX = offsetX;
				OffsetY = offsetY;
				Angle = angle;
				Length = length;
				Scale = scale;
				Width2 = width2;
				LineWidth = lineWidth;
				MaxBoundX = maxBoundX;
				MinBoundX = minBoundX;
				MaxBoundY = maxBoundY;
				MinBoundY = minBoundY;
			}

			internal override int Width() { return Length + 1; }

			internal override int Height() { return Angle + 1; }

			internal override void Draw(ChartDirector.DrawArea d, int x, int y)
			{
				owner.DrawPointer(d, x + OffsetX, y + OffsetY, 90, Length, Scale, Width2, LineWidth, MaxBoundX, MinBoundX, MaxBoundY, MinBoundY);
			}
		}
	}
}
