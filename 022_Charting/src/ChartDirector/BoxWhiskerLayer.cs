namespace ChartDirector
{
	using System;
	using Charting;
	public class BoxWhiskerLayer:BaseBoxLayer
	{
		private bool perItemColoring;// Whether each x-axis position has its own color,
		// as opposed to multiple series coloring (each dataset has its own color).
		private int[] boxColors;// The colors of the boxes.
		private string[] legendIcons;// The icons in the legend box.
		private string[] legendText;// The text in the legend box
		private double whiskerBrightness = .5;// How bright should the whisker lines be relative to the box.

		//
		// Constructor
		//
		public BoxWhiskerLayer()
		{
		}

		private static readonly string[] datasetNames = new string[]{Charting.StringTable.GetMessage(29480), Charting.StringTable.GetMessage(29487), Charting.StringTable.GetMessage(37593), Charting.StringTable.GetMessage(37600), Charting.StringTable.GetMessage(37607)};

		//
		// Set the box colors. The colors will be
		// applied in the order of colors[0], colors[1], colors[2] ...,
		// repeating the items as necessary.
		// @param colors the colors used by the boxes.
		// @param names the names for the colors
		public virtual void  setBoxColors(int[] colors, string[] names)
		{
			perItemColoring = true;
			boxColors = Charting.MathUtil.copyArray(colors);
			legendText = Charting.MathUtil.copyArray(names);
		}

		//
		// Set the box colors. The colors will be
		// applied in the order of colors[0], colors[1], colors[2] ...,
		// repeating the items as necessary.
		// @param colors the colors used by the boxes.
		public virtual void  setBoxColors(int[] colors)
		{
			setBoxColors(colors, (string[]) null);
		}

		//
		// Set the color (color) of a specific box.
		// @param item the index of the box.
		// @param boxColor the color for the box.
		public virtual void  setBoxColor(int item, int boxColor)
		{
			// Indexes at or past maxDataCount are ignored. Negative indexes are not checked here.
			if (item >= maxDataCount)
			{
				return ;
			}

			// New slots are filled with -1, which marks a box with no color given. prepareDataSets
			// later replaces these with auto colors.
			boxColors = ensureArraySize(boxColors, maxDataCount, - 1);
			boxColors[item] = boxColor;
		}

		public virtual void  setWhiskerBrightness(double whiskerBrightness)
		{
			this.whiskerBrightness = whiskerBrightness;
		}

		//
		// Adjust array size
		//
		private int[] ensureArraySize(int[] array, int size, int fillValue)
		{
			if (array == null)
			{
				// No array - create one and return it
				array = new int[size];
				Charting.MathUtil.fillArray(array, fillValue);
				return array;
			}

			// The array is returned as is only when longer than size. Otherwise a new array of
			// exactly size is built, so a request equal to the current length still yields a fresh
			// copy.
			if (array.Length > size)
			{
				return array;
			}

			// Create and fill a bigger array
			int[] newArray = new int[size];
			// Only the new tail, from the old length up to size, gets fillValue. The old entries
			// are then copied over the head.
			Charting.MathUtil.fillArray(newArray, array.Length, newArray.Length, fillValue);
			System.Array.Copy(array, 0, newArray, 0, array.Length);
			return newArray;
		}

		/// <summary> Get the color of a particular data item.
		/// 
		/// </summary>
		/// <param name="item">the index of the data item whose color is desired
		/// </param>
		/// <returns> the color of the data item
		/// </returns>
		internal int getBoxColor(int item)
		{
			// -1 or a missing entry falls back to the color of dataset 0.
			if (boxColors == null || (boxColors.Length <= item) || (boxColors[item] == - 1))
				return getDataSet(0).DataColor;
			return boxColors[item];
		}

		//
		// Get the color used for drawing whiskers by a particular data item.
		//
		private int getWhiskerColor(int item)
		{
			// With shared coloring, dataset 1's color is the whisker color. With per-item
			// coloring, the whisker is the box color scaled by whiskerBrightness.
			if (! perItemColoring)
			{
				return getDataSet(1).DataColor;
			}
			else
			{
				return ColorUtil.adjustBrightness(boxColors[item], whiskerBrightness);
			}
		}

		//
		// Get the color used for drawing a layer item
		//
		private int getLineColor(int dataSetIndex, int item)
		{
			int c = getDataSet(dataSetIndex).DataColor;
			// -2 means "use the whisker color". prepareDataSets assigns it to datasets 1 and up
			// that had no color under per-item coloring.
			if (c != - 2)
			{
				return c;
			}

			return getWhiskerColor(item);
		}

		//
		// Set up colors to use. If user has not given us anything, we need to make some.
		//
		internal override void  prepareDataSets()
		{

			if (perItemColoring)
			{
				// Grows boxColors to maxDataCount so every box index read below and in DrawBar is
				// in range.
				boxColors = ensureArraySize(boxColors, maxDataCount, - 1);

				// If colors are not fully given, use auto colors for the missing or "null" entries
				for (int ii = 0; ii < boxColors.Length; ++ii)
				{
					if (boxColors[ii] == - 1)
						boxColors[ii] = chart.autoColor();
				}

				DataSet d0 = getDataSet(0);
				if (d0 != null && d0.DataColor == - 1)
				{
					// Dataset 0 takes the first box color so the getBoxColor fallback matches the
					// boxes. It takes the fixed fallback color when there is no data.
					d0.DataColor = ((maxDataCount) > 0) ? boxColors[0] : - 16777216;
				}

				// Dataset 0 is skipped, since it was handled above.
				for (int ii = 1; ii < dataSets.Count; ++ii)
				{
					d0 = (DataSet)(dataSets[ii]);
					if (d0.DataColor == - 1)
						d0.DataColor = - 2;
				}
			}
			else if (dataSets.Count > 1)
			{
				// no colors given - find some
				if (getDataSet(0).DataColor == - 1)
					getDataSet(0).DataColor = chart.autoColor();
				// Must come after dataset 0's color is settled, because the whisker default is
				// derived from it.
				if (getDataSet(1).DataColor == - 1)
					getDataSet(1).DataColor = ColorUtil.halfColor(getDataSet(0).DataColor);
				SetMissingBaseValues(getDataSet(1).DataColor);
			}

			// Runs last so the base class sees the final colors.
			base.prepareDataSets();
		}

		//
		// Add legend entries for the named boxes
		//
		internal override void  updateLegendItems()
		{
			if (perItemColoring)
			{
				LegendBox legendBox = chart.getLegend();
				for (int ii = 0; ii < boxColors.Length; ++ii)
				{
					// Only boxes with a non-empty name get a legend entry. Unnamed boxes are drawn
					// but not listed.
					if ((legendText != null) && (ii < legendText.Length) && (legendText[ii] != null) && (legendText[ii].Length > 0))
					{
						// Use given legend text and color
						legendBox.addKey(getLegendOrder(ii), new LabelCallback(this, ii), getBoxColor(ii));
					}
				}
			}
			else
			{
				base.updateLegendItems();
			}
		}

		//
		// Get legend icon
		//
		public override string getLegendIcon(int dataSetNo)
		{
			if (perItemColoring)
			{
				// There is one legend icon for each box

				if ((dataSetNo < 0) || (dataSetNo >= maxDataCount))
				{
					return null;
				}

				// Return legend icon if has been previously generated
				if ((legendIcons != null) && (dataSetNo < legendIcons.Length) && (legendIcons[dataSetNo] != null))
				{
					// Icons are cached per box, so each box creates its chart object only once.
					return legendIcons[dataSetNo];
				}

				// Icon has not been generated - creates a new icon array etc.
				if (legendIcons == null)
				{
					legendIcons = new string[maxDataCount];
				}
				else if (legendIcons.Length <= dataSetNo)
				{
					// The range check above guarantees dataSetNo < maxDataCount, so this size
					// always fits the index.
					string[] newArray = new string[maxDataCount];
					System.Array.Copy(legendIcons, 0, newArray, 0, legendIcons.Length);
					legendIcons = newArray;
				}

				// Creates colored box icon
				int color = chart.legendIcon.AddChartObject(new LegendIconLayer(getDataSet(0), dataSetNo));
				// The icon text wraps the id returned for the registered icon object.
				return legendIcons[dataSetNo] = (Charting.StringTable.GetMessage(35069) + color + Charting.StringTable.GetMessage(28957));
			}
			else
			{
				return base.getLegendIcon(dataSetNo);
			}
		}

		//
		// Format the legend text of a box
		//
		private string formatLegendText(Charting.TemplateParser parser, int item)
		{
			string tag;
			while ((tag = parser.ParseDirective()) != null)
			{
				// Both tags are replaced by the box's name, or by empty text if none was given.
				// Other tags are formatted with dataset 0's value for the box.
				if (tag.Equals(Charting.StringTable.GetMessage(8797)) || (tag.Equals(Charting.StringTable.GetMessage(23252))))
				{
					// Use the name given for the box
					parser.ReplaceRemainder((legendText != null) && (legendText.Length > item) ? legendText[item] : "");
				}
				else
				{
					// Unknown tag
					applyDataFormat(parser, tag, 0, item, getDataValue(0, item));
				}
			}

			// Resolve the remaining fields
			return parser.ResolveArguments(formatter);
		}

		//
		// Draw the box whisker layer
		//
		internal override void  DrawBar(BaseBoxLayer.BarRenderer renderer, int item, int x)
		{
			// ====================================================================
			// Extract data
			// ====================================================================

			double minValue = getDataValue(0, item);
			double q1Value = getDataValue(1, item);
			double medianValue = getDataValue(2, item);
			double q3Value = getDataValue(3, item);

			DataSet d0 = getDataSet(0);
			ColorUtil.applyColorMask(getBoxColor(item), - 65529);

			// ====================================================================
			// Draw whiskers
			// ====================================================================
			if (medianValue != 1.7E+308)
			{
				if (q3Value != 1.7E+308)
				{
					// Draw the vertical line (the q3 stem)
					int q3Coor = getYCoor(medianValue, d0.UseYAxis);
					int q4Coor = getYCoor(q3Value, d0.UseYAxis);
					// Swaps the two coordinates unless reversed; with reversed set, the swap
					// applies in the opposite case.
					if (q3Coor < q4Coor ^ reversed)
					{
						// ensure to swap
						int tmp = q3Coor;
						q3Coor = q4Coor;
						q4Coor = tmp;
					}

					renderer.DrawBarSegment(x, q3Coor, x, q4Coor, getWhiskerColor(item), lineWidth);
				}
			}

			// 1.7E+308 marks a missing value; the box needs both its end values.
			if ((minValue != 1.7E+308) && (q1Value != 1.7E+308))
			{
				// Draw the box
				renderer.DrawBarWithEffects(x - LeftExtent, getYCoor(minValue, d0.UseYAxis), x + RightExtent, getYCoor(q1Value, d0.UseYAxis), d0.EdgeColor, - 65529, borderLightingEffect);
			}

			// ====================================================================
			// For the remaining datasets, draw lines across the box
			// ====================================================================
			for (int i = 2; i < dataSets.Count; ++i)
			{
				double tmpValue = getDataValue(i, item);
				if (tmpValue != 1.7E+308)
				{
					int coor = getYCoor(tmpValue, d0.UseYAxis);
					int d0CxCoor = x - LeftExtent;
					int d1CxCoor = x + RightExtent;
					// Orders the x ends of the line the same way, flipped when reversed.
					if (d0CxCoor > d1CxCoor ^ reversed)
					{
						// d0CxCoor should be less than d1CxCoor (if not upside down)
						int tmp = d0CxCoor;
						d0CxCoor = d1CxCoor;
						d1CxCoor = tmp;
					}

					// Draw the lines
					renderer.DrawBarSegment(d0CxCoor, coor, d1CxCoor, coor, getLineColor(i, item), lineWidth);
				}
			}
		}

		//
		// Default text box tag
		//
		internal override string getMapValueKey()
		{
			return Charting.StringTable.GetMessage(37437);
		}

		internal override string getMapLabelKey()
		{
			return Charting.StringTable.GetMessage(34640);
		}

		//
		// Format a data field
		//
		internal override void  applyDataFormat(Charting.TemplateParser parser, string field, int dataSetIndex, int item, double value)
		{
			// We handle "dataset" and draw with the text/color of the median
			if (!TryFormatValue(parser, datasetNames, field, item))
			{
				// Handle other common settags
				base.applyDataFormat(parser, field, dataSetIndex, item, value);
			}
		}

		/// <summary>
		/// Helper class for formatting the legend text of a box.
		/// </summary>
		internal class LabelCallback : Charting.TextFormatter
		{
			private BoxWhiskerLayer layer;
			private int boxIndex;

			internal LabelCallback(BoxWhiskerLayer layer, int boxIndex)
			{
				this.layer = layer;
				this.boxIndex = boxIndex;
			}

			internal override string Format(string text, int param)
			{
				return layer.formatLegendText(new Charting.TemplateParser(text, param), boxIndex);
			}
		}

		//
		// The legend icon of a box
		//
		private class LegendIconLayer : Layer.LegendSizeAdapter
		{
			private int item;

			internal LegendIconLayer(DataSet dataSet, int item):base(dataSet)
			{
				this.item = item;
			}

			/// <summary>
			/// The box color is looked up at draw time, so the icon follows color changes made
			/// after the icon was created.
			/// </summary>
			internal override void  Draw(DrawArea area, int x, int y)
			{
				BoxWhiskerLayer layer = (BoxWhiskerLayer) (dataSet.OwnerLayer);
				getIconRenderer().draw(area, x, y, layer.getBoxColor(item), 0, (Charting.ChartLayer) null, (TTFText) null, - 16777216);
			}
		}
	}
}
