/*
 * Draws a polar line by joining each pair of neighboring valid points with a straight segment.
 * Where data points between them were skipped, the segment uses the gap color and width. When
 * CloseLoop is set, it also joins the last valid point back to the first.
 */
namespace ChartDirector
{
	public class PolarLineLayer: PolarLayer
	{
		internal bool CloseLoop = true;
		internal int GapColor = -16777216;
		internal int GapWidth = -1;

		public PolarLineLayer()
		{
		}

		public virtual void  setCloseLoop(bool b)
		{
			this.CloseLoop = b;
		}

		public virtual void  setGapColor(int lineColor, int lineWidth)
		{
			this.GapColor = lineColor;
			this.GapWidth = lineWidth;
		}

		/// <summary>
		/// Passing -1 as the gap width.
		/// </summary>
		public virtual void  setGapColor(int lineColor)
		{
			setGapColor(lineColor, - 1);
		}

		internal override void  DrawSymbols()
		{
			base.drawArea.Refresh();
			for (int i = 0; i < ValidCount - 1; ++i)
			{
				// Non-consecutive original indices mean invalid points were skipped between these
				// two.
				if (ValidIndices[i] + 1 != ValidIndices[i + 1])
					base.drawArea.DrawRectangle(FilteredRadii[i], FilteredAngles[i], FilteredRadii[i + 1], FilteredAngles[
						i + 1], GapColor, GapWidth);
				else
					base.drawArea.DrawRectangle(FilteredRadii[i], FilteredAngles[i], FilteredRadii[i + 1], FilteredAngles[
						i + 1], lineColor, lineWidth);
			}
			
			if (ValidCount > 1 && CloseLoop)
			{
				// The closing segment uses the normal style only when both the first and last data
				// points are valid.
				if (ValidIndices[0] == 0 && ValidIndices[ValidCount - 1] == 
					Values.Length - 1)
					base.drawArea.DrawRectangle(FilteredRadii[ValidCount - 1], FilteredAngles[ValidCount - 1], FilteredRadii[0], FilteredAngles[
						0], lineColor, lineWidth);
				else
					base.drawArea.DrawRectangle(FilteredRadii[ValidCount - 1], FilteredAngles[ValidCount - 1], FilteredRadii[0], FilteredAngles[0]
						, GapColor, GapWidth);
			}
		}
	}
}
