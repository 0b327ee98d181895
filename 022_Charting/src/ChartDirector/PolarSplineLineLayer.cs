/*
 * Draws a polar line as a smooth curve through the valid points. With fewer than three valid
 * points it falls back to the straight segments of PolarLineLayer. Otherwise BuildCurve fills a
 * list of ContourPoints, and a segment is drawn between each neighboring pair. The starting
 * point's IsEdge flag chooses the gap style or the normal line style for that segment.
 */
using System.Collections;
using Charting;

namespace ChartDirector
{
	public class PolarSplineLineLayer: PolarLineLayer
	{
        double tension = 0;


		public PolarSplineLineLayer()
		{
		}

		public virtual void  setTension(double tension)
		{
			this.tension = tension;
		}

		internal override void  DrawSymbols()
		{	
			if (ValidCount < 3)
			{
				base.DrawSymbols();
				return ;
			}
			
			ArrayList arrayList = new ArrayList();
			BuildCurve(arrayList);
			
			base.drawArea.Refresh();
			
			for (int n = 0; n < arrayList.Count - 1; ++n)
			{
				ContourPoint point1 = (ContourPoint) arrayList[n];
				ContourPoint point2 = (ContourPoint) arrayList[n + 1];
				
				if (point1.IsEdge)
				{
					base.drawArea.DrawRectangle(point1.X, point1.Y, point2.X, point2.Y, GapColor, GapWidth);
				}
				else
				{
					base.drawArea.DrawRectangle(point1.X, point1.Y, point2.X, point2.Y, lineColor, lineWidth);
				}
			}
		}

		private void  BuildCurve(ArrayList arrayList)
		{
			// With tension 0, num is 0.5, which makes the sixteen coefficients the Catmull-Rom
			// spline basis. Higher tension lowers num and tightens the curve.
			double num = (1.0 - tension) / 2.0;
			double[] coeffs = new double[]{ - num, 2 - num, num - 2, num, 2 * num, num - 3, 3 - 2 * num, - num, - num, 0, num, 
							0, 0, 1, 0, 0 };
			
			if (base.CloseLoop)
			{
				AddCurvePoints(arrayList, coeffs, coeffs, coeffs);
				// The closing piece runs from the last valid point to the first, using the
				// second-last and second points as outer controls. It is flagged as an edge when
				// the first or last data point is invalid.
				this.AddCurveSegment(arrayList, coeffs, FilteredRadii[ValidCount - 2], FilteredAngles[ValidCount - 2], FilteredRadii[
					ValidCount - 1], FilteredAngles[ValidCount - 1], FilteredRadii[0], FilteredAngles[0], FilteredRadii[1], FilteredAngles[
					1], ValidIndices[ValidCount - 1] != Values.Length - 1 || ValidIndices[0] != 0);
				// Ends the list on the first point so the curve meets its start.
				arrayList.Add(new ContourPoint(FilteredRadii[0], FilteredAngles[0], true));
			}
			else
			{
				AddCurvePoints(arrayList, coeffs, coeffs, coeffs);
				// Ends the open curve on the last valid point.
				arrayList.Add(new ContourPoint(FilteredRadii[ValidCount - 1], FilteredAngles[ValidCount - 1], true));
			}
		}
	}
}
