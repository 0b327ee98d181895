/*
 * Fills the band between two chart lines with a color chosen by which line is on top, and also
 * registers zones and guards decoding against re-entry. FillBetweenLines gives each index a color,
 * cuts the index range into runs at missing values and at color changes, and passes each run to
 * FillSegment. FillSegment builds both edges of the run and stretches each end half a step or to
 * the point where the lines cross. It then bounds and offsets the points, simplifies each edge and
 * joins them into one polygon. Decoding shares the loadDepth counter.
 */
namespace Charting {
	internal partial class CommandInterpreter {
		internal void AddXYZone(int zoneId, ChartDirector.XYChart chart, ChartDirector.Layer layer, ChartDirector.Axis axis, double threshold, int belowColor, int aboveColor) {
			Zones[zoneId] = new XYZone(zoneId, chart, layer, axis, threshold, belowColor, aboveColor);
		}
		internal void AddColorAxisZone(int zoneId, ChartDirector.ColorAxis colorAxis) {
			Zones[zoneId] = new ColorAxisZone(zoneId, colorAxis);
		}
		/// <summary>
		/// The zone must be a ColorAxisZone, because any other BrushBase makes the cast throw; an
		/// id with no zone does nothing.
		/// </summary>
		internal void LayoutZone(int zoneId, double x0, double y0, double x1, double y1) {
			BrushBase zone = GetZone(zoneId);
			if (zone != null)
				((ColorAxisZone)zone).Layout(this, x0, y0, x1, y1);
		}
		internal void FillBetweenLines(bool swapXY, ChartDirector.LineObj firstLine, ChartDirector.LineObj secondLine, int aboveColor, int belowColor, int altAboveColor, int altBelowColor, int xOffset, int yOffset, int count, int height) {
			aboveColor = ResolveColor(aboveColor);
			belowColor = ResolveColor(belowColor);
			if (count <= 0)
				return;
			double[] firstValues = new double[count];
			double[] secondValues = new double[count];
			int[] colors = new int[count];
			for (int i = 0; i < count; i++) {
				firstValues[i] = firstLine.GetValue(i);
				secondValues[i] = secondLine.GetValue(i);
				// Either line using its alt color switches the whole band to the alt pair.
				bool useAlt = firstLine.UseAltColor || secondLine.UseAltColor;
				int color;
				// Equal values count as above.
				if (secondValues[i] >= firstValues[i])
					color = useAlt ? altAboveColor : aboveColor;
				else
					color = useAlt ? altBelowColor : belowColor;
				colors[i] = color;
			}
			int start = 0;
			for (int i = 0; i < count; i++) {
				bool noValue = IsNoValue(firstValues[i]) || IsNoValue(secondValues[i]);
				// A run ends at a missing point or a color change. For colors A A B B it fills
				// [0,2) with A, then [2,4) with B after the loop. A missing point is left out of
				// both runs.
				if (noValue || (i > 0 && colors[i - 1] != colors[i])) {
					if (start < i) {
						FillSegment(swapXY, start, i, firstValues, secondValues, colors[i - 1], xOffset, yOffset, count, height);
					}
					start = noValue ? i + 1 : i;
				}
			}
			if (start < count) {
				FillSegment(swapXY, start, count, firstValues, secondValues, colors[count - 1], xOffset, yOffset, count, height);
			}
		}
		/// <summary>
		/// 1.7e+308, NaN and both infinities count as missing.
		/// </summary>
		private bool IsNoValue(double value) {
			if (value != 1.7e+308) {
				if (!double.IsNaN(value))
					return double.IsInfinity(value);
			}
			return true;
		}
		private void FillSegment(bool swapXY, int start, int end, double[] firstValues, double[] secondValues, int color, int xOffset, int yOffset, int count, int height) {
			// The arrays hold one extra point at each end. That point repeats the first or last
			// index and is then shifted outward.
			double[] xCoords = new double[end - start + 2];
			double[] firstY = new double[xCoords.Length];
			double[] secondY = new double[xCoords.Length];
			int pointCount = 0;
			xCoords[pointCount] = start;
			firstY[pointCount] = firstValues[start];
			secondY[pointCount] = secondValues[start];
			double startFraction = CrossingFraction(firstY[pointCount], secondY[pointCount], start > 0 ? firstValues[start - 1] : 1.7e+308, start > 0 ? secondValues[start - 1] : 1.7e+308);
			// A crossing between start-1 and start moves the point back to the crossing. If both
			// lines are flat on both sides, it moves back half a step instead.
			if (startFraction >= 0.0) {
				if (IsFlatAt(start - 1, firstValues) && IsFlatAt(start - 1, secondValues) && IsFlatAt(start + 1, firstValues) && IsFlatAt(start + 1, secondValues)) {
					xCoords[pointCount] -= 0.5;
				} else if (start > 0) {
					xCoords[pointCount] -= startFraction;
					// Both edges take the crossing's y, read off the second line, so the polygon
					// closes to a point there.
					firstY[pointCount] = secondY[pointCount] += startFraction * (secondValues[start - 1] - secondValues[start]);
				}
			} else {
				// With no crossing, the edges are extended half a step along their own slopes.
				xCoords[pointCount] -= 0.5;
				firstY[pointCount] -= 0.5 * this.BackwardDelta(start, firstValues);
				secondY[pointCount] -= 0.5 * this.BackwardDelta(start, secondValues);
			}
			pointCount++;
			for (int i = start; i < end; i++) {
				xCoords[pointCount] = i;
				firstY[pointCount] = firstValues[i];
				secondY[pointCount] = secondValues[i];
				pointCount++;
			}
			xCoords[pointCount] = end - 1;
			firstY[pointCount] = firstValues[end - 1];
			secondY[pointCount] = secondValues[end - 1];
			double endFraction = CrossingFraction(firstY[pointCount], secondY[pointCount], end < firstValues.Length ? firstValues[end] : 1.7e+308, end < secondValues.Length ? secondValues[end] : 1.7e+308);
			// This mirrors the start handling, looking toward index end.
			if (endFraction >= 0.0) {
				if (IsFlatAt(end - 1, firstValues) && IsFlatAt(end - 1, secondValues) && IsFlatAt(end + 1, firstValues) && IsFlatAt(end + 1, secondValues)) {
					xCoords[pointCount] += 0.5;
				} else if (end < secondValues.Length) {
					xCoords[pointCount] += endFraction;
					firstY[pointCount] = secondY[pointCount] += endFraction * (secondValues[end] - secondValues[end - 1]);
				}
			} else {
				xCoords[pointCount] += 0.5;
				firstY[pointCount] += 0.5 * ForwardDelta(end - 1, firstValues);
				secondY[pointCount] += 0.5 * ForwardDelta(end - 1, secondValues);
			}
			pointCount++;
			double maxY = height - 0.5;
			for (int n = 0; n < pointCount; n++) {
				xCoords[n] += xOffset;
				firstY[n] = MathUtil.Clamp(0.5, firstY[n], maxY) + yOffset;
				secondY[n] = MathUtil.Clamp(0.5, secondY[n], maxY) + yOffset;
			}
			// Each edge gets its own x array because the two are simplified and compacted
			// separately and end up with different counts.
			double[] secondX = (double[])xCoords.Clone();
			GeoHelpers.SimplifyPolyline(xCoords, firstY, 0, pointCount - 1, 0.3);
			int firstCount = GeoHelpers.RemoveMarkedPoints(xCoords, firstY, 0, pointCount - 1);
			GeoHelpers.SimplifyPolyline(secondX, secondY, 0, pointCount - 1, 0.3);
			int secondCount = GeoHelpers.RemoveMarkedPoints(secondX, secondY, 0, pointCount - 1);
			double[] polygonX = new double[firstCount + secondCount];
			double[] polygonY = new double[polygonX.Length];
			System.Array.Copy(xCoords, 0, polygonX, 0, firstCount);
			System.Array.Copy(firstY, 0, polygonY, 0, firstCount);
			// The second edge is stored backwards at the tail, so the outline runs out along the
			// first line and back along the second.
			int pos = polygonX.Length - 1;
			for (int k = 0; k < secondCount; k++) {
				polygonX[pos] = secondX[k];
				polygonY[pos] = secondY[k];
				pos--;
			}
			if (swapXY) {
				FillPolygon(polygonY, polygonX, -16777216, color);
			} else {
				FillPolygon(polygonX, polygonY, -16777216, color);
			}
		}
		private double BackwardDelta(int index, double[] values) {
			// Uses the step from the previous point, falls back to the step to the next point, and
			// is 0 if neither exists. Only the 1.7e+308 marker counts as missing here, not NaN.
			double previous = index > 0 ? values[index - 1] : 1.7e+308;
			if (previous != 1.7e+308)
				return values[index] - previous;
			double next = index + 1 < values.Length ? values[index + 1] : 1.7e+308;
			if (next != 1.7e+308)
				return next - values[index];
			return 0.0;
		}
		private double ForwardDelta(int index, double[] values) {
			double next = index + 1 < values.Length ? values[index + 1] : 1.7e+308;
			if (next != 1.7e+308)
				return next - values[index];
			double previous = index > 0 ? values[index - 1] : 1.7e+308;
			if (previous != 1.7e+308)
				return values[index] - previous;
			return 0.0;
		}
		/// <summary>
		/// Returns 0 if the lines touch here and -1 if a neighbor is missing or both are on the
		/// same side. Otherwise it returns where the gap reaches zero, as a fraction of one step.
		/// Example: the gap goes from 3-1=2 to 1-2=-1, which gives 2/(1+2)=2/3.
		/// </summary>
		private double CrossingFraction(double first, double second, double neighborFirst, double neighborSecond) {
			if (first == second)
				return 0.0;
			if (neighborFirst == 1.7e+308 || neighborSecond == 1.7e+308)
				return -1.0;
			if (neighborFirst == neighborSecond)
				return 1.0;
			if (first > second && neighborFirst < neighborSecond || first < second && neighborFirst > neighborSecond)
				return (first - second) / (neighborSecond - neighborFirst + first - second);
			return -1.0;
		}
		private bool IsFlatAt(int index, double[] values) {
			// This is false for index 0 or past the end, so edges of the data never count as flat.
			if (index < values.Length && index >= 1)
				return System.Math.Abs(values[index] - values[index - 1]) <= 0.000001;
			return false;
		}
		private string SkipUnknownCommand(string command, int opCode, BitReader reader) {
			// The message is built before draining, so it reports the count still unread. Every
			// remaining int is then consumed.
			string message = command + StringTable.GetMessage(17476) + opCode + StringTable.GetMessage(21257) + reader.Remaining() * 4 + StringTable.GetMessage(21280);
			while (reader.Remaining() > 0)
				reader.ReadInt();
			return message;
		}
		internal void WriteTo(System.IO.Stream stream) {
			ZoneWriter writer = DecodeNonReentrant(null);
			if (writer != null)
				writer.Write(stream);
		}
		private ZoneWriter DecodeNonReentrant(ZoneWriter writer) {
			// A nested call returns null, so WriteTo writes nothing during a decode that is
			// already running.
			if (loadDepth > 0)
				return null;
			loadDepth++;
			try {
				return Decode(writer);
			} finally {
				// The finally block restores the depth even when Decode throws.
				loadDepth--;
			}
		}
	}
}
