/*
 * Holds one legend entry, sorted by its order value, with a label and the key's colour, line width
 * and layer. Draw must run first to build the label text, which GetWidth, GetHeight and DrawItem
 * then read; SetOffset and AddOffset shift where DrawItem places the entry.
 */
using System;
namespace Charting
{
internal class LegendItem : IComparable
{
	private int offsetX;

	private int offsetY;

	private int order;

	private TextFormatter formatter;

	private ChartDirector.TTFText labelText;

	private int color;

	private int lineWidth;

	private ChartLayer layer;

	internal ChartDirector.LegendBox Legend;

	internal LegendItem(ChartDirector.LegendBox legend, int order, TextFormatter formatter, int color, int lineWidth, ChartLayer layer)
	{
		this.Legend = legend;
		this.order = order;
		this.formatter = formatter;
		this.color = color;
		this.lineWidth = lineWidth;
		this.layer = layer;
		this.offsetX = 0;
		this.offsetY = 0;
		this.labelText = null;
	}

	/// <summary>
	/// Sorts ascending by order, and equal orders give 0. An argument that is not a LegendItem
	/// makes the cast throw.
	/// </summary>
	public int CompareTo(object obj)
	{
		LegendItem other = (LegendItem)obj;
		if (this.order < other.order)
		{
			return -1;
		}
		if (this.order > other.order)
		{
			return 1;
		}
		return 0;
	}

	internal void Draw(ChartDirector.DrawArea drawArea, int maxWidth, int maxHeight)
	{
		// The label is formatted with index 0 and wrapped to the width left after KeyIconWidth and
		// EdgeColor, kept at least 1: maxWidth 20, KeyIconWidth 15 and EdgeColor 10 give 1.
		this.labelText = drawArea.CreateText(this.formatter.Format(this.Legend.Text, 0), this.Legend.FontName, this.Legend.FontIndex, this.Legend.FontHeight, this.Legend.FontWidth, 0d, false, Math.Max(1, maxWidth - this.Legend.KeyIconWidth - this.Legend.EdgeColor), maxHeight);
	}

	internal CellBounds GetBounds(ChartDirector.DrawArea drawArea)
	{
		CellBounds result = default(CellBounds);
		// Without a layer the bounds have zero size.
		if (this.layer != null)
		{
			result.Width = this.layer.Width();
			result.Height = this.layer.Height();
		}
		else
		{
			result.Width = 0;
			result.Height = 0;
		}
		result.HasLine = (this.lineWidth > 0);
		result.HasSpecialColor = (result.HasLine && (drawArea.getARGBColor(this.color) & -65536) == -131072);
		return result;
	}

	internal void DrawItem(ChartDirector.DrawArea drawArea, int x, int y, int keyWidth, bool isLast)
	{
		drawArea.SetPaletteColor(this.color, -65529);
		// The stored offsets are added to the given position.
		this.Legend.DrawKey(drawArea, this.offsetX + x, this.offsetY + y, this.color, this.lineWidth, this.layer, this.labelText, keyWidth);
	}

	internal int GetWidth()
	{
		// Before Draw, labelText is null, so the width is only KeyIconWidth plus EdgeColor.
		return ((this.labelText != null) ? this.labelText.getWidth() : 0) + this.Legend.KeyIconWidth + this.Legend.EdgeColor;
	}

	internal int GetHeight()
	{
		// The height is at least BoxHeight + 1, so BoxHeight 10 with no label gives 11.
		return Math.Max((this.labelText != null) ? this.labelText.getLineDistance() : 0, this.Legend.BoxHeight + 1);
	}

	internal void SetOffset(int x, int y)
	{
		this.offsetX = x;
		this.offsetY = y;
	}

	internal void AddOffset(int dx, int dy)
	{
		this.offsetX += dx;
		this.offsetY += dy;
	}

	internal int GetOffsetX()
	{
		return this.offsetX;
	}

	internal int GetOffsetY()
	{
		return this.offsetY;
	}

	internal string FormatLabel(string text, int index)
	{
		return this.formatter.Format(text, index);
	}
}
}
