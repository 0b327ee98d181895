/*
 * Turns drawing calls into text path commands. AddEdge gathers connected edges of one color and
 * width into Points, and FlushPath turns that pending run into one command string sent through
 * Render and WriteLine. A change of style or a break in the chain flushes first. DrawBox writes a
 * stroked rectangle at once, while TraceBorder and TraceEdge build rounded outlines through
 * EdgeRenderer. FormatNumber() flushes, joins the Parts list into one content string and interns
 * it under a header that carries Width and Height.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Charting
{
	internal partial class PathWriter
	{
		/// <summary>
		/// Builds the content from WriteMarkup and a header from Width and Height, then returns the
		/// InternHashed result for the header text and the UTF-8 bytes of the content.
		/// </summary>
		private int FormatNumber()
		{
			int reference = 1;
			TextBuilder content = new TextBuilder();
			this.WriteMarkup(content);
			TextBuilder header = new TextBuilder();
			// Width and Height pass through the same converters as points, with the origin 0,0
			// after them, and the header ends with ']'.
			header.Begin().Append(StringTable.GetMessage(33826)).Append(StringTable.GetMessage(33853)).AppendReference(reference).Append(StringTable.GetMessage(33874)).Append(StringTable.GetMessage(33965)).AppendNumber(this.FormatNumber((double)this.Width)).AppendNumber(this.NegateNumber((double)this.Height)).AppendNumber(this.FormatNumber(0.0)).AppendNumber(this.NegateNumber(0.0)).Append(']');
			return this.InternHashed(header.ToString(), Encoding.UTF8.GetBytes(content.ToString()));
		}

		private void WriteMarkup(TextBuilder builder)
		{
			// Flushes first so a pending edge run is not left in Points when the markup is built.
			this.FlushPath();
			builder.Append(StringTable.GetMessage(33978)).AppendNumber(this.RoundNumber(1.0)).Append('w');
			int length = 0;
			// A first pass adds up the part lengths so the builder grows once; the extra 100
			// leaves room for the prefix and the optional outline suffix.
			using (List<string>.Enumerator enumerator = this.Parts.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string part = enumerator.Current;
					length += part.Length;
				}
			}
			builder.EnsureCapacity(length + 100);
			foreach (string part in this.Parts)
			{
				builder.Append(part);
			}
			if (this.HasOutline)
			{
				builder.Append(StringTable.GetMessage(4791));
			}
		}

		internal void AddTitle(string title)
		{
		}

		internal void DrawBox(double x1, double y1, double x2, double y2, int color, int width)
		{
			// Half-unit shift, as in AddEdge and TraceBorder, so all three put coordinates on the
			// same grid.
			x1 += 0.5;
			y1 += 0.5;
			x2 += 0.5;
			y2 += 0.5;
			// X values go through FormatNumber and y values through NegateNumber; the width is
			// rounded.
			this.WriteLine(this.Render(new StringBuilder().AppendFormat(CultureInfo.InvariantCulture, StringTable.GetMessage(33985), new object[]
			{
				this.FormatNumber(x1),
				this.NegateNumber(y1),
				this.FormatNumber(x2),
				this.NegateNumber(y2),
				this.RoundNumber((double)width)
			}).ToString(), color, -16777216));
		}

		internal void Reset()
		{
		}

		internal void AddSegment(double x1, double y1, double x2, double y2, int color)
		{
		}

		internal void AddEdge(double x1, double y1, double x2, double y2, int color, int width)
		{
			x1 += 0.5;
			y1 += 0.5;
			x2 += 0.5;
			y2 += 0.5;
			// Starts a new run when the color or width changes or this edge does not begin where
			// the last one ended. Example: (0,0)-(10,0) then (10,0)-(10,10) becomes
			// (0.5,0.5)-(10.5,0.5) and (10.5,0.5)-(10.5,10.5); the second start equals
			// lastX,lastY, so both share one run.
			if (color != this.lastColor || (width != this.StrokeWidth || x1 != this.lastX || y1 != this.lastY))
			{
				this.FlushPath();
			}
			// Only the start point is stored; the end point waits in lastX/lastY and is checked
			// against the next edge's start.
			this.Points.Add(x1);
			this.Points.Add(y1);
			this.lastX = x2;
			this.lastY = y2;
			// Style fields are updated only after the flush, so a flushed run is written with its
			// own color and width.
			this.StrokeWidth = width;
			this.lastColor = color;
		}

		private void FlushPath()
		{
			// Points holds x,y pairs, so fewer than two entries means no run is pending.
			if (this.Points.Count <= 1)
			{
				return;
			}
			// The run is closed when the last end point returns to the first stored point.
			bool closed = this.lastX == this.Points[0] && this.lastY == this.Points[1];
			StringBuilder stringBuilder = new StringBuilder(1024);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, StringTable.GetMessage(34038), new object[]
			{
				this.RoundNumber((double)this.StrokeWidth)
			});
			for (int i = 0; i < this.Points.Count; i += 2)
			{
				// The first pair uses its own template, and every later pair uses the shared one.
				string format = (i == 0) ? StringTable.GetMessage(34072) : StringTable.GetMessage(34051);
				stringBuilder.AppendFormat(CultureInfo.InvariantCulture, format, new object[]
				{
					this.FormatNumber(this.Points[i]),
					this.NegateNumber(this.Points[i + 1])
				});
			}
			// A closed run ends with the closing command instead of repeating the first point; an
			// open run appends the held end point.
			if (closed)
			{
				stringBuilder.Append(StringTable.GetMessage(34093));
			}
			else
			{
				stringBuilder.AppendFormat(CultureInfo.InvariantCulture, StringTable.GetMessage(34051), new object[]
				{
					this.FormatNumber(this.lastX),
					this.NegateNumber(this.lastY)
				});
			}
			// Points is cleared before writing, and lastColor still holds this run's color.
			this.Points.Clear();
			this.WriteLine(this.Render(stringBuilder.ToString(), this.lastColor, -16777216));
		}

		internal void TraceBorder(double left, double top, double right, double bottom, int topLeftRadius, int topRightRadius, int bottomRightRadius, int bottomLeftRadius, int leftColor, int topColor, int rightColor, int bottomColor, int fillColor)
		{
			left += 0.5;
			top += 0.5;
			right += 0.5;
			bottom += 0.5;
			// Border sides all one color allow one outline with one color.
			bool sameColor = leftColor == topColor && topColor == rightColor && rightColor == bottomColor;
			if (sameColor)
			{
				// If the fill matches the border, the outline grows by half a unit on each side
				// and the border color becomes the value the code calls black. Example: left 10,
				// right 20 becomes 10 and 21 here, then 9.5 and 20.5 after TraceEdge.
				if (fillColor == leftColor)
				{
					left -= 0.5;
					top -= 0.5;
					right += 0.5;
					bottom += 0.5;
					int black = -16777216;
					bottomColor = black;
					rightColor = black;
					topColor = black;
					leftColor = black;
				}
				else if (leftColor == -16777216)
				{
					// With a border of that same value, the box shrinks by half a unit per side:
					// 10 and 20 become 11 and 20 here, then 10.5 and 19.5 in TraceEdge. A box that
					// collapses is skipped.
					left += 0.5;
					top += 0.5;
					right -= 0.5;
					bottom -= 0.5;
					if (left >= right || top >= bottom)
					{
						return;
					}
				}
			}
			if (sameColor)
			{
				// When both border and fill are that value, nothing is drawn.
				if (leftColor != -16777216 || fillColor != -16777216)
				{
					TextBuilder builder = new TextBuilder();
					this.TraceEdge(builder, left, top, right, bottom, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius);
					this.WriteLine(this.Render(builder.ToString(), leftColor, fillColor));
					return;
				}
			}
			else
			{
				// Sides differ in color, so each side and corner goes to EdgeRenderer in the
				// original coordinates.
				left -= 0.5;
				top -= 0.5;
				right -= 0.5;
				bottom -= 0.5;
				int cornerColor = 0;
				EdgeRenderer renderer = new EdgeRenderer();
				renderer.AddLine(left, bottom - bottomLeftRadius, left, top + topLeftRadius, leftColor, true);
				if (topLeftRadius > 0)
				{
					// A corner takes the shared color when its two sides match; otherwise
					// DrawLinePath gives a color for the two sides.
					cornerColor = ((topColor == leftColor) ? leftColor : this.DrawLinePath(-65552, 0.0, top, 0.0, top + (double)topLeftRadius, topColor, leftColor, false));
					renderer.AddArc(left + (double)topLeftRadius, top + (double)topLeftRadius, topLeftRadius, topLeftRadius, (double)(-topLeftRadius), 0.0, 0.0, (double)topLeftRadius, cornerColor);
				}
				renderer.AddLine(left + (double)topLeftRadius, top, right - (double)topRightRadius, top, topColor, true);
				if (topRightRadius > 0)
				{
					// With equal radii and equal left and right colors, the top-left corner color
					// is reused.
					if (topLeftRadius != topRightRadius || leftColor != rightColor)
					{
						cornerColor = ((topColor == rightColor) ? topColor : this.DrawLinePath(-65553, 0.0, top, 0.0, top + (double)topRightRadius, topColor, rightColor, false));
					}
					renderer.AddArc(right - (double)topRightRadius, top + (double)topRightRadius, topRightRadius, topRightRadius, 0.0, (double)topRightRadius, (double)topRightRadius, 0.0, cornerColor);
				}
				renderer.AddLine(right, top + (double)topRightRadius, right, bottom - (double)bottomRightRadius, rightColor, true);
				if (bottomRightRadius > 0)
				{
					cornerColor = ((rightColor == bottomColor) ? rightColor : this.DrawLinePath(-65554, 0.0, bottom, 0.0, bottom - (double)bottomRightRadius, bottomColor, rightColor, false));
					renderer.AddArc(right - (double)bottomRightRadius, bottom - (double)bottomRightRadius, bottomRightRadius, bottomRightRadius, (double)bottomRightRadius, 0.0, 0.0, (double)(-bottomRightRadius), cornerColor);
				}
				renderer.AddLine(right - (double)bottomRightRadius, bottom, left + (double)bottomLeftRadius, bottom, bottomColor, true);
				if (bottomLeftRadius > 0)
				{
					// Same reuse rule, taking the bottom-right corner color.
					if (bottomRightRadius != bottomLeftRadius || leftColor != rightColor)
					{
						cornerColor = ((leftColor == bottomColor) ? leftColor : this.DrawLinePath(-65555, 0.0, bottom, 0.0, bottom - (double)bottomLeftRadius, bottomColor, leftColor, false));
					}
					renderer.AddArc(left + (double)bottomLeftRadius, bottom - (double)bottomLeftRadius, bottomLeftRadius, bottomLeftRadius, 0.0, (double)(-bottomLeftRadius), (double)(-bottomLeftRadius), 0.0, cornerColor);
				}
				// EdgeRenderer gets this writer and the fill color and emits the segments.
				renderer.WriteCommands(this, fillColor, true, false);
			}
		}

		private void TraceEdge(TextBuilder builder, double left, double top, double right, double bottom, int topLeftRadius, int topRightRadius, int bottomRightRadius, int bottomLeftRadius)
		{
			// Removes the half-unit shift TraceBorder added, so the net offsets come out as in its
			// examples.
			left -= 0.5;
			right -= 0.5;
			top -= 0.5;
			bottom -= 0.5;
			EdgeRenderer renderer = new EdgeRenderer();
			// Goes clockwise: left side upward, top, right side downward, bottom, with an arc at
			// each corner whose radius is above zero.
			renderer.AddLine(left, bottom - (double)bottomLeftRadius, left, top + (double)topLeftRadius, 16777215, true);
			if (topLeftRadius > 0)
			{
				renderer.AddArc(left + (double)topLeftRadius, top + (double)topLeftRadius, topLeftRadius, topLeftRadius, (double)(-topLeftRadius), 0.0, 0.0, (double)topLeftRadius, 16777215);
			}
			renderer.AddLine(left + (double)topLeftRadius, top, right - (double)topRightRadius, top, 16777215, true);
			if (topRightRadius > 0)
			{
				renderer.AddArc(right - (double)topRightRadius, top + (double)topRightRadius, topRightRadius, topRightRadius, 0.0, (double)topRightRadius, (double)topRightRadius, 0.0, 16777215);
			}
			renderer.AddLine(right, top + (double)topRightRadius, right, bottom - (double)bottomRightRadius, 16777215, true);
			if (bottomRightRadius > 0)
			{
				renderer.AddArc(right - (double)bottomRightRadius, bottom - (double)bottomRightRadius, bottomRightRadius, bottomRightRadius, (double)bottomRightRadius, 0.0, 0.0, (double)(-bottomRightRadius), 16777215);
			}
			renderer.AddLine(right - (double)bottomRightRadius, bottom, left + (double)bottomLeftRadius, bottom, 16777215, true);
			if (bottomLeftRadius > 0)
			{
				renderer.AddArc(left + (double)bottomLeftRadius, bottom - (double)bottomLeftRadius, bottomLeftRadius, bottomLeftRadius, 0.0, (double)(-bottomLeftRadius), (double)(-bottomLeftRadius), 0.0, 16777215);
			}
			renderer.WriteTo(this, builder, true);
		}
	}
}
