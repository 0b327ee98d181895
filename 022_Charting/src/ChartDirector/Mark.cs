/*
 * Marks a single data value on an axis with a text box, plus line and tick colors, line width and
 * draw order. Its line object asks the mark for a pixel position, which comes from the owning
 * axis. Image-map coordinates are produced only when the value lies inside the axis range.
 */
namespace ChartDirector
{
	public class Mark : TextBoxImpl2
	{
		private Axis axis = null;

		internal double dataValue = 0.0;

		internal int lineColor = -65535;

		internal int tickColor = -65535;

		internal int lineWidth = 1;

		internal bool drawOnTop = true;

		internal bool isAutoAlignment = true;

		internal Mark(DrawArea drawArea, Axis ownerAxis) : base(drawArea)
		{
			axis = ownerAxis;
			// Calling the override with -1 makes isAutoAlignment true from construction onward.
			setAlignment(-1);
		}

		public virtual void setValue(double v)
		{
			dataValue = v;
		}

		public virtual void setMarkColor(int lineColor, int textColor, int tickColor)
		{
			this.lineColor = lineColor;
			Mark mark = this;
			int fontColor;
			if (textColor != -1)
			{
				fontColor = textColor;
			}
			else
			{
				fontColor = lineColor;
			}
			mark.setFontColor(fontColor);
			// A text or tick color of -1 falls back to lineColor, so setMarkColor(c) colors the
			// line, text and tick all with c.
			this.tickColor = ((tickColor == -1) ? lineColor : tickColor);
		}

		public virtual void setMarkColor(int lineColor, int textColor)
		{
			setMarkColor(lineColor, textColor, -1);
		}

		public virtual void setMarkColor(int lineColor)
		{
			setMarkColor(lineColor, -1, -1);
		}

		public virtual void setLineWidth(int w)
		{
			lineWidth = w;
		}

		public virtual void setDrawOnTop(bool b)
		{
			drawOnTop = b;
		}

		public override void setAlignment(int a)
		{
			isAutoAlignment = (a == -1);
			base.setAlignment(a);
		}

		internal bool HasVisibleLine()
		{
			if (!IsTextEmpty())
			{
				return GetTextColor() != -16777216;
			}
			return false;
		}

		internal bool IsLineDrawable()
		{
			if (lineWidth > 0)
			{
				return lineColor != -16777216;
			}
			return false;
		}

		internal bool IsValueInRange()
		{
			return axis.IsInRange(dataValue);
		}

		public virtual LineObj getLine()
		{
			return new MarkLine(this);
		}

		private double GetLinePosition()
		{
			if (axis.HasLabelTable())
			{
				// With a label table the position is measured from the far end: axis length 200
				// and pixel position 50 give 150.
				return axis.GetLengthValue() - axis.GetPixelPosition(dataValue);
			}
			return axis.GetPixelPosition(dataValue);
		}

		public override string getImageCoor(int offsetX, int offsetY)
		{
			if (IsValueInRange())
			{
				return base.getImageCoor(offsetX, offsetY);
			}
			// An out-of-range value yields coordinates built from an all-zero four-element array.
			int[] array = new int[4];
			return Charting.GeoHelpers.ToCoordinateString(array, 0, 0);
		}

		private class MarkLine : LineObj
		{
			private Mark mark;

			internal MarkLine(Mark owner)
			{
				mark = owner;
			}

			/// <summary>
			/// The argument is ignored, so every query returns the mark's own position.
			/// </summary>
			internal override double GetValue(double value)
			{
				return mark.GetLinePosition();
			}
		}
	}
}
