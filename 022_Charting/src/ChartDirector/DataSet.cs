using System;

namespace ChartDirector
{
	/// <summary>
	/// The DataSet class represents a data series. A data series is a list of numbers rendered in
	/// the same color and style.
	/// </summary>
	public class DataSet
	{
		internal Layer OwnerLayer;
		/// <summary>
		/// Position of this series in the layer's data set list. getPosition reaches neighbours
		/// through getDataSet(SeriesIndex ± 1), so it must equal the list index.
		/// </summary>
		internal int SeriesIndex;
		/// <summary>
		/// Series stack together only while their groups match without a break. The first neighbour
		/// with a different group ends the walk in getPosition, so each group must be contiguous in
		/// the list.
		/// </summary>
		internal int StackGroup;
		internal string DataName;
		internal double[] Values;
		internal int DataColor;
		internal int ShadowColor;
		internal int EdgeColor;
		internal int ShadowEdgeColor;
		internal Axis UseYAxis;
		internal int LineWidth;
		internal int SymbolOffsetX;
		internal int SymbolOffsetY;
		internal string ExtraText;
		internal TextBoxImpl LabelStyle = new TextBoxImpl();
		internal Charting.ShapeRenderer Renderer = new Charting.ShapeRenderer();

		/// <summary>
		/// The DataSet constructor
		/// </summary>
		/// <param name="layer">The containing layer of the DataSet</param>
		/// <param name="id">The ID of the DataSet</param>
		/// <param name="groupId">The group ID of the DataSet</param>
		internal DataSet(Layer layer, int id, int groupId)
		{
			OwnerLayer = layer;
			SeriesIndex = id; StackGroup = groupId;
			// Same as the one-argument overload: data colour -1, with edge and shadow colours ~0.
			setDataColor(-1);
			// This initial font colour also marks "no label colour chosen yet". setDataLabelFormat
			// tests for this exact value.
			UseYAxis = null; LabelStyle.FontHeight = 8; LabelStyle.FontColor = ~0xFFFFFF; LabelStyle.Alignment = -1;
			LineWidth = -1;
			SymbolOffsetX = 0; SymbolOffsetY = 0;
			ExtraText = null;
		}


		internal virtual DrawArea GetDrawArea()
		{
			return Renderer.GetTarget();
		}


		/// <summary>
		/// Sets the data points of the DataSet.
		/// </summary>
		/// <param name="data">An array of data points.</param>
		public virtual void setData(double[] data)
		{
			// The layer's resolveXData processes the array before it is stored.
			Values = OwnerLayer.resolveXData(data);
		}

		/// <summary>
		/// Gets the value of a data point.
		/// </summary>
		/// <param name="i">The index of the data point.</param>
		/// <returns>The value of the data point.</returns>
		public virtual double getValue(int i)
		{
			// 1.7e+308 is the no-value marker, returned for a null array or an index out of range.
			// Callers compare against this exact constant.
			if (Values == null || i < 0 || i >= Values.Length)
				return 1.7e+308;
			else
				return Values[i];
		}

		/// <summary>
		/// Gets the to-stack position of a data point.
		/// </summary>
		/// <param name="i">The index of the data point.</param>
		/// <returns>The to-stack position of the data point</returns>
		public virtual double getPosition(int i)
		{
			double pos = getValue(i);
			// A missing point has no position, so the marker passes through and is not stacked.
			if (pos == 1.7e+308)
				return pos;

			// Any other combine method uses the raw value as the position.
			switch (OwnerLayer.combineMethod)
			{
				case 1: //stack
					// Adds earlier series of the same group at this index, walking downwards until
					// the group changes.
					for (int k = SeriesIndex - 1; k >= 0 && OwnerLayer.getDataSet(k).StackGroup == StackGroup;
						--k)
					{
						double other = OwnerLayer.getDataSet(k).getValue(i);
						// Skips missing values and values whose sign differs from the running
						// total, so positives and negatives stack separately. Zero counts as
						// non-negative. For example, with values 3, -2, 5 in series 0 to 2, series
						// 2 gets 5 + 3 = 8.
						if ((other == 1.7e+308) || (pos >= 0) == (other < 0)) continue;
						pos += other;
					}
					return pos;
				case 4: //stack100
					// The percentage mode works on magnitudes only. The sign of each value is
					// dropped.
					pos = System.Math.Abs(pos);
					// Counts this point plus each non-missing earlier point. It is used only when
					// the whole stack totals zero.
					int count = 1;
					{
						int k = SeriesIndex - 1;
						double other;
						while (k >= 0 && OwnerLayer.getDataSet(k).StackGroup == StackGroup)
						{
							other = OwnerLayer.getDataSet(k).getValue(i);
							if (other != 1.7e+308)
							{
								++count; pos += System.Math.Abs(other);
							}
							--k;
						}
					}
					{
						// Extends the sum over later series of the group to get the full stack.
						// pos stays the cumulative sum up to this series.
						double total = pos;
						int totalCount = count;
						for (int k = SeriesIndex + 1; k < OwnerLayer.dataSets.Count && OwnerLayer.getDataSet(k).StackGroup == StackGroup; ++k)
						{
							double other = OwnerLayer.getDataSet(k).getValue(i);
							if (other != 1.7e+308)
							{
								++totalCount; total += System.Math.Abs(other);
							}
						}
						// For example, values 10, 30, 60 give series 1 the position (30 + 10) *
						// 100 / 100 = 40.
						if (total > 0)
							return pos * 100 / total; //fraction in percentage
						else
							return count * 100 / totalCount;
					}
			}
			return pos;
		}

		/// <summary>
		/// Sets the name of the DataSet.
		/// </summary>
		/// <param name="name">The name of the DataSet.</param>
		public virtual void setDataName(string name)
		{
			DataName = name;
		}

		/// <summary>
		/// Gets the name of the DataSet.
		/// </summary>
		/// <returns>The name of the DataSet.</returns>
		public virtual string getDataName()
		{
			// Never returns null; an unset name reads as "".
			return null != DataName ? DataName : "";
		}

		/// <summary>
		/// Sets the color and the stack shadow colors of the DataSet.
		/// </summary>
		/// <param name="dataColor">The data color of the DataSet.</param>
		/// <param name="edgeColor">The edge color of the DataSet. The edge color refers to the
		/// color of the boundary lines of chart elements (eg. the boundary of a bar).</param>
		/// <param name="shadowColor">The shadow color of the DataSet. The shadow color refers to
		/// the color of the extrusion created by 3D charts or 3D stacked bar charts.</param>
		/// <param name="shadowEdgeColor">The shadow edge color of the DataSet. The shadow edge
		/// color refers to the edge color of the extrusion created by 3D charts or 3D stacked bar
		/// charts.
		/// </param>
		public virtual void setDataColor(int dataColor, int edgeColor, int shadowColor, int shadowEdgeColor)
		{
			DataColor = dataColor; ShadowColor = shadowColor; EdgeColor = edgeColor; ShadowEdgeColor = shadowEdgeColor;
		}

		/// <summary>
		/// Gets the data color of the DataSet
		/// </summary>
		/// <returns>The data color of the DataSet.</returns>
		public virtual int getDataColor()
		{
			return DataColor;
		}

		/// <summary>
		/// Sets the color and the stack shadow colors of the DataSet.
		/// </summary>
		/// <seealso cref="DataSet.setDataColor(int,int,int,int)">DataSet.setDataColor(int,int,int,int)</seealso>
		public virtual void setDataColor(int dataColor, int edgeColor, int shadowColor)
		{
			// Each omitted colour is filled in as ~0.
			setDataColor(dataColor, edgeColor, shadowColor, ~0);
		}

		/// <summary>
		/// Sets the color and the stack shadow colors of the DataSet.
		/// </summary>
		/// <seealso cref="DataSet.setDataColor(int,int,int,int)">DataSet.setDataColor(int,int,int,int)</seealso>
		public virtual void setDataColor(int dataColor, int edgeColor)
		{
			setDataColor(dataColor, edgeColor, ~0, ~0);
		}

		/// <summary>
		/// Sets the color and the stack shadow colors of the DataSet.
		/// </summary>
		/// <seealso cref="DataSet.setDataColor(int,int,int,int)">DataSet.setDataColor(int,int,int,int)</seealso>
		public virtual void setDataColor(int dataColor)
		{
			setDataColor(dataColor, ~0, ~0, ~0);
		}

		/// <summary>
		/// Sets the symbol to use for the data points in the DataSet.
		/// </summary>
		/// <param name="symbol">The symbol to use.</param>
		/// <param name="size">The size of the symbol in pixels.</param>
		/// <param name="fillColor">The fill color of the symbol.</param>
		/// <param name="edgeColor">The edge color of the symbol.</param>
		/// <param name="edgeWidth">The edge width of the symbol in pixels.</param>
		public virtual void setDataSymbol(int symbol, int size, int fillColor, int edgeColor, int edgeWidth)
		{
			// All symbol overloads funnel into the renderer. The shorter ones default to size 5,
			// fill and edge ~0, and edge width 1.
			Renderer.ConfigureLayout(symbol, size, fillColor, edgeColor, edgeWidth);
		}

		/// <summary>
		/// Sets the symbol to use for the data points in the DataSet.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int,int,int,int,int)">DataSet.setDataSymbol(int,int,int,int,int)</seealso>
		public virtual void setDataSymbol(int symbol, int size, int fillColor, int edgeColor)
		{
			setDataSymbol(symbol, size, fillColor, edgeColor, 1);
		}

		/// <summary>
		/// Sets the symbol to use for the data points in the DataSet.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int,int,int,int,int)">DataSet.setDataSymbol(int,int,int,int,int)</seealso>
		public virtual void setDataSymbol(int symbol, int size, int fillColor)
		{
			setDataSymbol(symbol, size, fillColor, ~0, 1);
		}

		/// <summary>
		/// Sets the symbol to use for the data points in the DataSet.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int,int,int,int,int)">DataSet.setDataSymbol(int,int,int,int,int)</seealso>
		public virtual void setDataSymbol(int symbol, int size)
		{
			setDataSymbol(symbol, size, ~0, ~0, 1);
		}

		/// <summary>
		/// Sets the symbol to use for the data points in the DataSet.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int,int,int,int,int)">DataSet.setDataSymbol(int,int,int,int,int)</seealso>
		public virtual void setDataSymbol(int symbol)
		{
			setDataSymbol(symbol, 5, ~0, ~0, 1);
		}

		/// <summary>
		/// Sets the image to use as the symbol for the data points.
		/// </summary>
		/// <param name="image">The image to use as the symbol for the data points.</param>
		public virtual void setDataSymbol(string image)
		{
			// The image symbol is handed to the renderer. Which symbol kind wins after several
			// calls depends on the renderer.
			Renderer.SetSource(image);
		}

		/// <summary>
		/// Same as setDataSymbol(String image). It is used to
		/// preserve backward compatibility with previous versions.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(System.String)">DataSet.setDataSymbol(System.String)</seealso>
		public virtual void setDataSymbol2(string image)
		{
			setDataSymbol(image);
		}

		/// <summary>
		/// Sets the image to use as the symbol for the data points.
		/// </summary>
		/// <param name="image">The image to use as the symbol.</param>
		public virtual void setDataSymbol(DrawArea image)
		{
			// GetDrawArea returns this renderer target.
			Renderer.SetTarget(image);
		}

		/// <summary>
		/// Same as setDataSymbol(DrawArea image). It is used to
		/// preserve backward compatibility with previous versions.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(ChartDirector.DrawArea)">DataSet.setDataSymbol(ChartDirector.DrawArea)</seealso>
		public virtual void setDataSymbol3(DrawArea image)
		{
			setDataSymbol(image);
		}

		/// <summary>
		/// Sets a polygon as the symbol for the data points.
		/// </summary>
		/// <param name="polygon">An array of integers representing the polygon, in the form
		/// {x1,y1,x2,y2,x3,y3,...}.</param>
		/// <param name="size">The size of the polygon.</param>
		/// <param name="fillColor">The fill color of the symbol.</param>
		/// <param name="edgeColor">The edge color of the symbol.</param>
		public virtual void setDataSymbol(int[] polygon, int size, int fillColor, int edgeColor)
		{
			Renderer.ConfigureLayout(polygon, size, fillColor, edgeColor);
		}

		/// <summary>
		/// Sets a polygon as the symbol for the data points.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int[],int,int,int)">DataSet.setDataSymbol(int[],int,int,int)</seealso>
		public virtual void setDataSymbol(int[] polygon, int size, int fillColor)
		{
			setDataSymbol(polygon, size, fillColor, ~0);
		}

		/// <summary>
		/// Sets a polygon as the symbol for the data points.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int[],int,int,int)">DataSet.setDataSymbol(int[],int,int,int)</seealso>
		public virtual void setDataSymbol(int[] polygon, int size)
		{
			setDataSymbol(polygon, size, ~0, ~0);
		}

		/// <summary>
		/// Sets a polygon as the symbol for the data points.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int[],int,int,int)">DataSet.setDataSymbol(int[],int,int,int)</seealso>
		public virtual void setDataSymbol(int[] polygon)
		{
			// A polygon symbol defaults to size 11, larger than the built-in symbol default of 5.
			setDataSymbol(polygon, 11, ~0, ~0);
		}

		/// <summary>
		/// Same as setDataSymbol(int[] polygon,int size,int fillColor,
		/// int edgeColor). It is used to preserve backward compatibility with previous versions.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int[],int,int,int)">DataSet.setDataSymbol(int[],int,int,int)</seealso>
		public virtual void setDataSymbol4(int[] polygon, int size, int fillColor, int edgeColor)
		{
			setDataSymbol(polygon, size, fillColor, edgeColor);
		}

		/// <summary>
		/// Same as setDataSymbol(int[] polygon,int size,
		/// int fillColor). It is used to preserve backward compatibility with previous versions.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int[],int,int,int)">DataSet.setDataSymbol(int[],int,int,int)</seealso>
		public virtual void setDataSymbol4(int[] polygon, int size, int fillColor)
		{
			setDataSymbol(polygon, size, fillColor, ~0);
		}

		/// <summary>
		/// Same as setDataSymbol(int[] polygon,int size). These are
		/// used to preserve backward compatibility with previous versions.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int[],int,int,int)">DataSet.setDataSymbol(int[],int,int,int)</seealso>
		public virtual void setDataSymbol4(int[] polygon, int size)
		{
			setDataSymbol(polygon, size, ~0, ~0);
		}

		/// <summary>
		/// Same as setDataSymbol(int[] polygon). It is
		/// used to preserve backward compatibility with previous versions.
		/// </summary>
		/// <seealso cref="DataSet.setDataSymbol(int[],int,int,int)">DataSet.setDataSymbol(int[],int,int,int)</seealso>
		public virtual void setDataSymbol4(int[] polygon)
		{
			setDataSymbol(polygon, 11, ~0, ~0);
		}

		/// <summary>
		/// Sets the pixel offset of the symbol from its data point. It is useful to fine tune the
		/// symbol position when a custom symbol image is used.
		/// </summary>
		/// <param name="xOffset">The x offset, in pixels.</param>
		/// <param name="yOffset">The y offset, in pixels.</param>
		public virtual void setSymbolOffset(int xOffset, int yOffset)
		{
			SymbolOffsetX = xOffset; SymbolOffsetY = yOffset;
		}

		/// <summary>
		/// Sets the line width to use when drawing the dataset.
		/// </summary>
		/// <param name="w">The line width in pixels.</param>
		public virtual void setLineWidth(int w)
		{
			LineWidth = w;
		}

		/// <summary>
		/// Returns the legend icon of the DataSet.
		/// </summary>
		/// <returns>The legend icon of the DataSet.</returns>
		public virtual string getLegendIcon()
		{
			return OwnerLayer.getLegendIcon(SeriesIndex);
		}

		/// <summary>
		/// Sets the format for the numeric data labels in the DataSet.
		/// </summary>
		/// <param name="formatString">The format of the number.</param>
		public virtual void setDataLabelFormat(string formatString)
		{
			LabelStyle.Text = formatString;
			// Promotes the label colour only while it still holds the constructor's marker. A
			// colour set through setDataLabelStyle is left alone.
			if (LabelStyle.FontColor == ~0xFFFFFF) LabelStyle.FontColor = -65534;
		}

		/// <summary>
		/// Styles the data labels.
		/// </summary>
		/// <param name="font">The name of the font to use for rendering the data
		/// labels.</param>
		/// <param name="fontSize">The font size to use.</param>
		/// <param name="fontColor">The font color to use.</param>
		/// <param name="fontAngle">The text angle when drawing the data labels.</param>
		/// <returns>A TextBox object representing the data label's text box. You may invoke the
		/// methods of the TextBox object to further customize the data label's appearance.</returns>
		public virtual TextBox setDataLabelStyle(string font, double fontSize, int fontColor, double fontAngle)
		{
			// FontWidth is reset to 0 on every call. The returned object is this data set's own
			// label style, so changes made through it apply here.
			LabelStyle.FontName = font; LabelStyle.FontHeight = fontSize; LabelStyle.FontWidth = 0; LabelStyle.FontColor = fontColor; LabelStyle.FontAngle = fontAngle;
			return LabelStyle;
		}

		/// <summary>
		/// Styles the data labels.
		/// </summary>
		/// <seealso cref="DataSet.setDataLabelStyle(string,double,int,double)">DataSet.setDataLabelStyle(string,double,int,double)</seealso>
		public virtual TextBox setDataLabelStyle(string font, double fontSize, int fontColor)
		{
			return setDataLabelStyle(font, fontSize, fontColor, 0);
		}

		/// <summary>
		/// Styles the data labels.
		/// </summary>
		/// <seealso cref="DataSet.setDataLabelStyle(string,double,int,double)">DataSet.setDataLabelStyle(string,double,int,double)</seealso>
		public virtual TextBox setDataLabelStyle(string font, double fontSize)
		{
			// The shorter overloads use colour -65534, the same value setDataLabelFormat
			// substitutes.
			return setDataLabelStyle(font, fontSize, -65534, 0);
		}

		/// <summary>
		/// Styles the data labels.
		/// </summary>
		/// <seealso cref="DataSet.setDataLabelStyle(string,double,int,double)">DataSet.setDataLabelStyle(string,double,int,double)</seealso>
		public virtual TextBox setDataLabelStyle(string font)
		{
			return setDataLabelStyle(font, 8, -65534, 0);
		}

		/// <summary>
		/// Styles the data labels.
		/// </summary>
		/// <seealso cref="DataSet.setDataLabelStyle(string,double,int,double)">DataSet.setDataLabelStyle(string,double,int,double)</seealso>
		public virtual TextBox setDataLabelStyle()
		{
			return setDataLabelStyle((string)null, 8, -65534, 0);
		}

		/// <summary>
		/// Sets to use the secondary y-axis (y-axis on the right) when rendering this DataSet.
		/// </summary>
		/// <param name="b">true to use the right y-axis, false to use the left y-axis.</param>
		public virtual void setUseYAxis2(bool b)
		{
			// The axis object is looked up from the chart when this is called. Passing false
			// stores the primary axis explicitly rather than clearing it to null.
			setUseYAxis(b ? OwnerLayer.chart.yAxis2() : OwnerLayer.chart.yAxis());
		}

		/// <summary>
		/// Sets to use the secondary y-axis to render this DataSet.
		/// </summary>
		/// <seealso cref="DataSet.setUseYAxis2(bool)">DataSet.setUseYAxis2(bool)</seealso>
		public virtual void setUseYAxis2()
		{
			setUseYAxis2(true);
		}

		/// <summary>
		/// Sets to use the specifed y-axis when rendering this DataSet.
		/// </summary>
		/// <param name="a">The y-axis to use this DataSet.</param>
		public virtual void setUseYAxis(Axis a)
		{
			UseYAxis = a;
		}

		/// <summary>
		/// Gets the y-axis used by the DataSet.
		/// </summary>
		/// <returns>The y-axis used by the DataSet.</returns>
		public virtual Axis getUseYAxis()
		{
			// The stored axis, which is null unless set, is always passed through the layer's
			// resolveAxis.
			return OwnerLayer.resolveAxis(UseYAxis);
		}


		internal void ApplyToChart(Charting.JsonWriter writer, int[] indices)
		{
			// Property names come from the string table. The axis index is found by resolving the
			// axis first, so an unset axis is written as whatever the layer resolves it to.
			writer.BeginObject().WriteProperty(Charting.StringTable.GetMessage(25594), DataName).
				WriteProperty(Charting.StringTable.GetMessage(17671), StackGroup).
				WriteProperty(Charting.StringTable.GetMessage(29157), OwnerLayer.drawArea.getARGBColor(DataColor)).
				WriteProperty(Charting.StringTable.GetMessage(36611), OwnerLayer.chart.getPlotArea().getAxisIndex(getUseYAxis()));
			// Without an index list the whole array is written, and a null array is passed
			// straight to the writer.
			if (indices == null || Values == null)
			{
				writer.WriteProperty(Charting.StringTable.GetMessage(36620), Values);
			}
			else
			{
				// Writes the values picked by the first count indices, in index order. For
				// example, Values {5, 6, 7} with indices {2, 0} give {7, 5}. Every used index must
				// lie inside Values, or the indexing throws.
				int count = System.Math.Min(indices.Length, Values.Length);
				double[] selected = new double[count];
				for (int k = 0; k < count; ++k)
				{
					selected[k] = Values[indices[k]];
				}
				writer.WriteProperty(Charting.StringTable.GetMessage(36620), selected);
			}
			writer.EndObject();
		}
	}
}
