/*
 * Holds the shared state and logic of one plotted layer of an XY chart: datasets split into stack
 * groups, the x positions of data points, label styles, 3D depth and the mapping from data values
 * to pixels. Public setters fill the layer. initialize ties it to a chart, draw area and
 * formatter, and must run before any member that reads those. computeBarLayout then fixes its
 * rectangle, prepareDataSets resolves colors and legend entries, and subclasses draw through
 * renderTo and ClipRegion. Axis scaling folds values with a Combiner through combineAllValues and
 * combineAxisValues. Label, legend and image map text come from formatDataText, which resolves
 * each template field in applyDataFormat. Several results (alignOffset, grandTotal, xCoorCache,
 * sortedXIndexes) are computed on first use and then reused.
 */
namespace ChartDirector {
	using System;
	using System.Collections;
	using System.Text;
	using Charting;
	/// <summary>
	/// Base class containing common layer elements. A layer is a set of data that are displayed
	/// using the same visual method - for example, a bar chart.
	/// </summary>
	public abstract class Layer
	{
		//
		// Legend ordering
		//
		private int legendOrder;			// 0 - first dataset first
		/// <summary>
		/// Any value other than -1 replaces the (layerIndex + 1) * 10000 base used by
		/// getLegendOrder.
		/// </summary>
		private int legendLayerOrder;		// -1 - derived from the layer index

		//
		// 3D depth extents
		//
		private int extentX;
		/// <summary>
		/// Together with extentX, holds depth plus gap from setDepthLayout; -1, as set by set3D(),
		/// is replaced in computeBarLayout by columnWidth or rowHeight, and getPrimaryExtent and
		/// getSecondaryExtent swap the two for a reversed layer.
		/// </summary>
		private int extentY;

		//
		// Alignment with a dataset in another layer
		//
		private Layer alignedLayer;
		/// <summary>
		/// Set by alignLayer; getXCoorOf asks alignedLayer.getAlignOffset for this dataset number
		/// to shift every x coordinate.
		/// </summary>
		private int alignedDataSet;
		/// <summary>
		/// Layer-wide axis that resolveAxis returns for datasets naming none; while null, the
		/// chart's primary y axis is used instead.
		/// </summary>
		private Axis useYAxis;
		/// <summary>
		/// Value from which bars extend; getBaseLineCoor maps it to a pixel and clamps it to the
		/// layer's vertical span.
		/// </summary>
		private double baseLine;

		//
		// Default HTML image map parameters
		//
		private string imageMapUrl;
		/// <summary>
		/// Defaults stored by setHTMLImageMap; getHTMLImageMap joins each with the matching
		/// per-call argument through GeoHelpers.JoinUrlPath.
		/// </summary>
		private string imageMapQuery;
		private string imageMapExtraAttr;

		//
		// Other variables
		//
		internal int layerIndex;			// The chart layer this layer belongs to
		internal XYChart chart;				// The XYChart
		internal DrawArea drawArea;			// The drawing canvas
		/// <summary>
		/// Formats every number written into labels and image map text; null until initialize runs.
		/// </summary>
		internal ValueFormatter formatter;

		/// <summary>
		/// The layer rectangle comes from computeBarLayout, already swapped into the layer's own
		/// frame when the chart is transposed.
		/// </summary>
		internal int offsetX;				// The position of this layer in the plot area.
		internal int offsetY;
		internal int width;
		internal int height;
		/// <summary>
		/// -1 asks computeBarLayout for an automatic depth derived from the shorter side of the
		/// layer.
		/// </summary>
		internal int columnWidth;
		internal int rowHeight;
		/// <summary>
		/// True when x and y are swapped; it flips the coordinate mapping, the default label
		/// alignment and the roles of the depth values.
		/// </summary>
		internal bool reversed;
		internal int lineWidth;
		internal int borderColor;
		internal int borderLightingEffect;
		/// <summary>
		/// 1 makes combineAxisValues stack values per group; 4 makes totals and percentages use
		/// absolute values and gives a percentage axis range; other values leave data unstacked.
		/// </summary>
		internal int combineMethod;

		//
		// The x values of the data points, either as an array or as a linear range.
		//
		internal double xMinValue;
		/// <summary>
		/// xMinValue and xMaxValue both hold 1.7e+308 unless a linear x range was set, and every
		/// reader checks both before using them.
		/// </summary>
		internal double xMaxValue;
		/// <summary>
		/// Length of the longest value array added so far; it sets how many positions a linear x
		/// range is divided into.
		/// </summary>
		internal int maxDataCount;
		/// <summary>
		/// Explicit x values, copied through resolveXData; when non-empty they take precedence over
		/// the linear range and over plain indexes.
		/// </summary>
		internal double[] xData;

		/// <summary>
		/// Sum of every non-missing value over all datasets, filled by applyDataFormat on the first
		/// request; 1.7e+308 means it has not been computed.
		/// </summary>
		private double grandTotal;
		/// <summary>
		/// Pixel x of each data index, built by getXCoorCache with 1.7e+308 for points off the x
		/// axis.
		/// </summary>
		private double[] xCoorCache;
		/// <summary>
		/// Indexes into xCoorCache ordered by coordinate, built on the first nearest-point search.
		/// </summary>
		private int[] sortedXIndexes;

		/// <summary>
		/// Subclasses return a flat x,y coordinate array for the item's area; getImageArea rejects
		/// arrays of two entries or fewer and shrinks thin polygons.
		/// </summary>
		internal abstract int[] computeImageArea(int dataSet, int dataItem);
		/// <summary>
		/// Subclass entry point that draws the layer once layout and colors are resolved.
		/// </summary>
		internal abstract void renderTo();

		//
		// Default text boxes to format the data labels and aggregate labels
		//
		private TextBoxImpl aggregateLabel = new TextBoxImpl();
		/// <summary>
		/// Layer-wide default label styles: getLabelStyle gives aggregateLabel to negative dataset
		/// numbers and dataLabel to datasets without a configured style.
		/// </summary>
		private TextBoxImpl dataLabel = new TextBoxImpl();

		//
		// Manage custom data labels and aggregate labels. They are stored as TextBox
		// objects in a hash table keyed by an integer (dataSet << 20 | dataItem).
		//
		private Hashtable customLabels = new Hashtable();

		/// <summary>
		/// Shift fetched from the aligned layer; 1.7e+308 means not fetched yet, and getXCoorOf
		/// fills it on its first call.
		/// </summary>
		private double alignOffset = 1.7e+308;

		/// <summary>
		/// Stack group names in creation order; each DataSet keeps the index of the newest group at
		/// the time it was added, so group numbers never decrease along dataSets.
		/// </summary>
		internal ArrayList dataGroups = new ArrayList();
		/// <summary>
		/// Extra per-item rows that label templates can read; applyDataFormat consults them after
		/// all built-in fields.
		/// </summary>
		internal DataSeries extraFields = new DataSeries();
		/// <summary>
		/// DataSet objects in index order; the group scans below rely on this order matching their
		/// StackGroup order.
		/// </summary>
		internal ArrayList dataSets = new ArrayList();

		// Constructor
		internal Layer()
		{
			// These values hold until initialize and computeBarLayout replace them with the real
			// chart, canvas and rectangle.
			layerIndex = 0;
			drawArea = null;
			chart = null;
			formatter = null;
			offsetX = 0;
			offsetY = 0;
			width = 384;
			height = 252;
			columnWidth = 0;
			rowHeight = 0;
			lineWidth = 1;
			extentX = 0;
			extentY = 0;
			alignedLayer = null;
			alignedDataSet = 0;
			// Stacking is the default combine method.
			combineMethod = 1;
			useYAxis = null;
			baseLine = 0;

			// Both default styles start with font color -16777216, which getLabelForItem treats as
			// no label, and alignment -1, which it replaces according to reversed.
			aggregateLabel.FontHeight = 8;
			aggregateLabel.FontColor = -16777216;
			aggregateLabel.Alignment = -1;
			dataLabel.FontHeight = 8;
			dataLabel.FontColor = -16777216;
			dataLabel.Alignment = -1;

			borderColor = -65535;
			borderLightingEffect = 0;
			// No x data of any kind yet, so getXValueAt falls back to the data index.
			xMinValue = 1.7e+308;
			xMaxValue = 1.7e+308;
			maxDataCount = 0;
			reversed = false;
			legendOrder = 0;
			legendLayerOrder = -1;
			// The grand total starts as not computed.
			grandTotal = 1.7e+308;
		}

		//
		// Returns the TextBox for a data item
		//
		internal TextBoxImpl getLabelStyle(int dataSet, int dataItem)
		{
			// Lookup order: a custom label for exactly this dataset and item, then for negative
			// dataset numbers the custom aggregate label and the aggregate default, then the
			// dataset's own style, then the layer default. Key example: dataset 2, item 5 gives 2
			// << 20 | 5 = 2097157; keys stay distinct only while item numbers are below 1 << 20.
			TextBoxImpl m = (TextBoxImpl)customLabels[(dataSet << 20) | dataItem];
			if (m != null)
				return m;
			// Group labels use dataset -group - 2 and are already found by the first lookup, so
			// only aggregate fallbacks remain here.
			if (dataSet < 0)
			{
				m = (TextBoxImpl)customLabels[(-1 << 20) | dataItem];
				if (m != null)
					return m;
				return aggregateLabel;
			}
			if (dataSet >= dataSets.Count)
				return dataLabel;

			// A dataset style still at color -16777216 was never configured, so the layer default
			// wins; otherwise an empty text inherits the layer format, written into the dataset's
			// own style object.
			TextBoxImpl m2 = getDataSet(dataSet).LabelStyle;
			if (m2.FontColor == -16777216)
				return dataLabel;
			if (MathUtil.IsNullOrEmpty(m2.Text))
				m2.Text = dataLabel.Text;
			return m2;
		}

		//
		// Internal to get the x data limits. Overridable.
		//
		internal virtual double combineAllValues(Combiner f)
		{
			// r starts as the combiner's identity: for MinCombiner, -Combine(-1.7e+308, 1.7e+308)
			// = 1.7e+308, and for MaxCombiner it is -1.7e+308. The sources follow the same
			// precedence as getXValueAt: explicit x values, then the linear range, then indexes.
			double r = -f.Combine(-1.7e+308, 1.7e+308);
			if (!MathUtil.IsNullOrEmpty(xData))
				return f.Combine(xData, r);
			if ((xMinValue != 1.7e+308) && (xMaxValue != 1.7e+308))
				return f.Combine(xMinValue, xMaxValue);
			// Without x values, points sit at their indexes, so 5 points span 0 to 4.
			if (maxDataCount > 0)
				return f.Combine(0, maxDataCount - 1);
			return r;
		}

		internal virtual double combineAxisValues(Axis yAxis, Combiner f)
		{
			// Computes the limit for one y axis: with stacking, each item's values are folded per
			// stack group together with the group's positive and negative totals; with percentage
			// stacking the range is fixed; otherwise every value on the axis is folded.
			yAxis = resolveAxis(yAxis);
			double r = -f.Combine(-1.7e+308, 1.7e+308);

			if (combineMethod == 1)
			{
				//
				// Data combine method is stack. The axis limit is different from non-stack combine
				// methods.
				//
				for (int i = 0; i < maxDataCount; ++i)
				{
					// start and j mark the run of datasets belonging to the current group; they
					// restart at 0 for each item index.
					int start = 0;
					int j = 0;

					// For each group k, j advances past every dataset whose StackGroup equals k;
					// an empty group leaves start equal to j and is skipped, which works only
					// because datasets are ordered by group.
					for (int k = 0; k < dataGroups.Count; ++k)
					{
						//
						// Find the start and extent of the datasets within a group
						//
						while ((j < dataSets.Count) && (getDataSet(j).StackGroup == k))
							++j;
						if (start < j)
						{
							// The first dataset of the run decides the axis for the whole group.
							if (resolveAxis(getDataSet(start).UseYAxis) == yAxis)
							{
								//
								// The datasets in the group use the axis, so we need to compute the
								// stacked data and update the axis limits
								//
								double groupTotal = 0;
								double negGroupTotal = 0;

								for (int m = start; m < j; ++m)
								{
									double v = getDataValue(m, i);
									if (v != 1.7e+308)
									{
										r = f.Combine(r, v);
										// Positive and negative values are totalled apart, so
										// values 3, -2 and 4 give a stack top of 7 and a bottom of
										// -2.
										if (v >= 0)
											groupTotal += v;
										else
											negGroupTotal += v;
									}
								}
								// Skipped while r still equals the identity, meaning nothing has
								// been folded in yet; after that the positive total is folded when
								// r is above zero and the negative total when r is below zero.
								if (r != -f.Combine(-1.7e+308, 1.7e+308))
								{
									// There are non-null data in the group
									if (r > 0)
										r = f.Combine(r, groupTotal);
									if (r < 0)
										r = f.Combine(r, negGroupTotal);
								}
							}
							start = j;
						}
					}
				}
			}
			else if (isStackedOnAxis(yAxis))
			{
				// Percentage stacking fixes the range to 0 and 100, folded through the combiner so
				// min gives 0 and max gives 100.
				r = f.Combine(0, 100);
			}
			else
			{
				//
				// Other combine methods - no stacking of data
				//
				for (int i = 0; i < dataSets.Count; ++i)
				{
					DataSet ds = getDataSet(i);
					// Datasets are matched by their resolved axis, so one without its own axis
					// follows the layer's axis or the chart's primary one.
					if (resolveAxis(ds.UseYAxis) == yAxis)
						r = f.Combine(ds.Values, r);
				}
			}
			return r;
		}

		/// <summary>
		/// The helper swaps x and y for a reversed layer and uses the given depths for 3D faces and
		/// surfaces.
		/// </summary>
		internal virtual ClipRegion createClipper(int depthX, int depthY)
		{
			return new ClipRegion(drawArea, reversed, depthX, depthY);
		}

		internal virtual ClipRegion createClipperDefault()
		{
			return createClipper(0, 0);
		}

		/// <summary>
		/// Must run before any member that reads chart, drawArea or formatter.
		/// </summary>
		internal virtual void initialize(int index, XYChart c, DrawArea d, ValueFormatter f)
		{
			layerIndex = index;
			chart = c;
			drawArea = d;
			formatter = f;
		}

		//
		// Returns the data value of a data item, or NoValue if it does not exist.
		//
		internal virtual double getDataValue(int dataSet, int dataItem)
		{
			// Out-of-range dataset or item numbers, including -1 for aggregate items, and a null
			// value array all give 1.7e+308, so callers can probe without checks.
			if ((dataSet < 0) || (dataSet >= dataSets.Count))
				return 1.7e+308;
			DataSet ds = getDataSet(dataSet);
			if ((dataItem < 0) || (ds.Values == null) || (dataItem >= ds.Values.Length))
				return 1.7e+308;
			return ds.Values[dataItem];
		}

		//
		// Returns the legend sequence number of a dataset
		//
		internal virtual int getLegendOrder(int dataSetIndex)
		{
			// Example: layer 1 with legendLayerOrder -1 has base 20000; with 3 datasets in forward
			// order dataset 0 gets 20010 and dataset 2 gets 20030, and in reversed order dataset 0
			// gets 20030 and dataset 2 gets 20010.
			int baseOrder = (legendLayerOrder == -1) ? (layerIndex + 1) * 10000 : legendLayerOrder;
			if (legendOrder == 0)
				return baseOrder + (dataSetIndex + 1) * 10;
			return baseOrder + (dataSets.Count - dataSetIndex) * 10;
		}

		//
		// Update the legends
		//
		internal virtual void updateLegendItems()
		{
			// Named datasets get a legend key; an unnamed one that has ExtraText goes to the
			// onLegendItemSkipped hook instead, and one with neither is ignored.
			for (int i = 0; i < dataSets.Count; ++i)
			{
				DataSet ds = getDataSet(i);
				if (!MathUtil.IsNullOrEmpty(ds.DataName))
					addLegendItem(i);
				else if (!MathUtil.IsNullOrEmpty(ds.ExtraText))
					onLegendItemSkipped(i);
			}
		}

		internal virtual void addLegendItem(int dataSetIndex)
		{
			// The text is supplied through a LegendLabelProvider, so the dataset's legend template
			// is resolved later by formatLegendText for this dataset.
			chart.getLegend().addKeyItem(getLegendOrder(dataSetIndex), new LegendLabelProvider(this, dataSetIndex),
				getDataSet(dataSetIndex).DataColor);
		}

		/// <summary>
		/// Hook for subclasses; it does nothing here.
		/// </summary>
		internal virtual void onLegendItemSkipped(int dataSetIndex)
		{
		}

		//
		// Returns the legend icon of a dataset as a text reference
		//
		public virtual string getLegendIcon(int dataSetNo)
		{
			// Returns null for a missing dataset. The icon is registered on the first call and its
			// text reference is stored in ExtraText, so later calls return the same string;
			// ExtraText set by anything else is returned as it is.
			DataSet ds = getDataSet(dataSetNo);
			if (ds == null)
				return null;
			if (MathUtil.IsNullOrEmpty(ds.ExtraText))
			{
				int key = getLegendIconKey(dataSetNo);
				ds.ExtraText = StringTable.GetMessage(35069) + key + StringTable.GetMessage(28957);
			}
			return ds.ExtraText;
		}

		internal virtual int getLegendIconKey(int dataSetNo)
		{
			// Registers an adapter that draws this dataset's key through the chart's legend, and
			// returns the id assigned by the canvas.
			return chart.Canvas.AddChartObject(new LegendSizeAdapter(getDataSet(dataSetNo)));
		}

		internal virtual TextBoxImpl getLabelForItem(int dataSetNo, int dataItem)
		{
			// Fills a default alignment (4 when reversed, otherwise 2) into the returned style
			// itself, which may be a shared default; a style still at color -16777216 gives null,
			// meaning no label.
			TextBoxImpl t = getLabelStyle(dataSetNo, dataItem);
			if (t.Alignment == -1)
				t.Alignment = reversed ? 4 : 2;
			if (t.FontColor != -16777216)
				return t;
			return null;
		}

		//
		// Returns the coordinate of the base line on an axis, clamped to the layer area.
		//
		internal double getBaseLineCoor(Axis yAxis)
		{
			// Example: offsetY 10, height 200 and a baseline mapped to pixel 250 give 210.
			return MathUtil.Clamp(offsetY, getYCoorOf(baseLine, yAxis), offsetY + height);
		}

		/// <summary>
		/// Answers from the baseline's pixel and the data: a baseline at or above the top edge
		/// gives true, at or below the bottom edge false. Otherwise the first value above the
		/// baseline returns the inversion flag at once; if no value is above but some is below, the
		/// flag is negated, and if all values equal the baseline or are missing, the flag itself is
		/// returned.
		/// </summary>
		internal bool getDataSetIndex(Axis yAxis)
		{
			double coor = getBaseLineCoor(yAxis);
			if (coor <= offsetY)
				return true;
			if (coor >= offsetY + height)
				return false;

			// A reversed layer and an inverted axis cancel each other out.
			bool inverted = reversed ^ yAxis.IsInverted();
			bool hasBelow = false;
			for (int i = 0; i < dataSets.Count; ++i)
			{
				DataSet ds = getDataSet(i);
				if (resolveAxis(ds.UseYAxis) == yAxis)
				{
					double[] values = ds.Values;
					if (values != null)
					{
						for (int j = 0; j < values.Length; ++j)
						{
							double v = values[j];
							if ((v != 1.7e+308) && (v != baseLine))
							{
								if (v > baseLine)
									return inverted;
								hasBelow = true;
							}
						}
					}
				}
			}
			return inverted ^ hasBelow;
		}

		/// <summary>
		/// Without datasets this is the primary y axis; when stacking, the first dataset's axis;
		/// otherwise the primary axis if any dataset uses it, else the first dataset's axis.
		/// </summary>
		private Axis getBaseAxis()
		{
			Axis r = chart.yAxis();
			if (dataSets.Count <= 0)
				return r;
			Axis a = resolveAxis(getDataSet(0).UseYAxis);

			if (combineMethod != 1)
			{
				for (int i = 0; i < dataSets.Count; ++i)
				{
					if (resolveAxis(getDataSet(i).UseYAxis) == r)
						return r;
				}
			}
			return a;
		}

		internal double getDefaultAxisBound()
		{
			return getBaseLineCoor(getBaseAxis());
		}

		internal bool hasValuesBeyondDefaultAxis()
		{
			return getDataSetIndex(getBaseAxis());
		}

		//
		// Returns the mapped axis if a user-specified axis is null
		//
		internal Axis resolveAxis(Axis a)
		{
			// Every axis comparison in this class goes through here, so a dataset without its own
			// axis and the layer's chosen axis compare equal.
			if (a == null)
			{
				if (useYAxis != null)
					return useYAxis;
				return chart.yAxis();
			}
			return a;
		}

		//
		// Returns the position of an x data value by mapping it to the axis.
		//
		internal virtual double getXCoorOf(double v)
		{
			// With no aligned layer the shift is 0; otherwise the other layer's offset is fetched
			// on the first call and kept in alignOffset. A reversed layer measures from its far
			// edge, offsetX + width - pixel.
			double shift = (alignedLayer == null) ? 0 : alignOffset;
			if (shift == 1.7e+308)
				shift = alignOffset = alignedLayer.getAlignOffset(alignedDataSet);
			if (!reversed)
				return offsetX + chart.xAxis().ToPixelValue(v) + shift;
			return offsetX + width - chart.xAxis().ToPixelValue(v) + shift;
		}

		/// <summary>
		/// Goes through chart.XValueToCoor, not getXCoorOf, so the aligned-layer shift is not
		/// applied here.
		/// </summary>
		internal double getXCoordOfIndex(int i)
		{
			if (i < 0)
				return 1.7e+308;
			double x = getXValueAt(i);
			if (x == 1.7e+308)
				return 1.7e+308;
			return chart.XValueToCoor(x);
		}

		//
		// Returns the position of a data value by mapping it to the y axis.
		//
		internal virtual double getYCoorOf(double v, Axis yAxis)
		{
			// Pixel y grows downward, so the axis pixel is taken from the layer's bottom edge;
			// reversed layers measure from offsetY. Example: offsetY 20, height 300 and axis pixel
			// 100 give 220, or 120 when reversed.
			yAxis = resolveAxis(yAxis);
			if (!reversed)
				return offsetY + height - yAxis.ToPixelValue(v);
			return offsetY + yAxis.ToPixelValue(v);
		}

		internal virtual string getMapValueKey()
		{
			// The default image map value template differs only for combine method 4.
			if (combineMethod != 4)
				return StringTable.GetMessage(35086);
			return StringTable.GetMessage(35246);
		}

		internal virtual string getMapLabelKey()
		{
			if (combineMethod != 4)
				return StringTable.GetMessage(34640);
			return StringTable.GetMessage(35442);
		}

		internal virtual bool shouldIncludeMapUrl(string url)
		{
			// True here, so getHTMLImageMap writes one area per dataset; returning false for both
			// url and attributes switches it to aggregate-only areas.
			return true;
		}

		/// <summary>
		/// Hook for subclasses; it does nothing here.
		/// </summary>
		internal virtual void onBeforeRender()
		{
		}

		//
		// Returns the first dataset of a data group
		//
		internal virtual int getFirstDataIndex(int group)
		{
			// Group -1 stands for all datasets. A group with no datasets gives dataSets.Count here
			// and in getLastDataIndex, which is an empty range.
			if (group == -1)
				return 0;
			for (int i = 0; i < dataSets.Count; ++i)
			{
				if (getDataSet(i).StackGroup == group)
					return i;
			}
			return dataSets.Count;
		}

		//
		// Returns one beyond the last dataset of a data group
		//
		internal virtual int getLastDataIndex(int group)
		{
			if (group == -1)
				return dataSets.Count;
			// Scans backwards so the first match is the group's last dataset, and returns one past
			// it.
			for (int i = dataSets.Count; i > 0; --i)
			{
				if (getDataSet(i - 1).StackGroup == group)
					return i;
			}
			return dataSets.Count;
		}

		//
		// Replaces a format field with the value it refers to
		//
		internal virtual void applyDataFormat(TemplateParser parser, string key, int dataSet, int dataItem, double value)
		{
			int index;
			// Resolves one template field, trying numbered value fields, dataset fields, item
			// fields, group fields and layer fields in turn; each match ends with ReplaceRemainder
			// and returns. A result of -1 formats the passed value, 0 or more formats that
			// dataset's value at the same item, and anything below -1 falls through.
			if ((index = GeoHelpers.FindNumericSuffix(key, StringTable.GetMessage(1))) >= -1)
			{
				if (index >= 0)
					value = getDataValue(index, dataItem);
				parser.ReplaceRemainder(formatter.FormatNumber(parser.GetTokenValue(), value));
				return;
			}

			// A negative dataSet carries a group as -group - 2, matching addCustomGroupLabel:
			// dataset -3 gives group 1, and the aggregate number -1 gives group -1, meaning all
			// datasets.
			int group = -dataSet - 2;
			if ((dataSet >= 0) && (dataSet < dataSets.Count))
			{
				group = getDataSet(dataSet).StackGroup;
				if (key.Equals(StringTable.GetMessage(23304)))
				{
					// Formats the dataset's index as a number.
					parser.ReplaceRemainder(formatter.FormatNumber(parser.GetTokenValue(), dataSet));
					return;
				}
				if (key.Equals(StringTable.GetMessage(23252)))
				{
					parser.ReplaceRemainder(getDataSet(dataSet).DataName);
					return;
				}
				if ((dataItem >= 0) && key.Equals(StringTable.GetMessage(35463)))
				{
					// Running total of the group up to and including this dataset, so group values
					// 2, 3 and 5 give 5 for the second dataset.
					parser.ReplaceRemainder(formatter.FormatNumber(parser.GetTokenValue(),
						sumDataValues(getFirstDataIndex(group), dataSet + 1, dataItem)));
					return;
				}
				if ((dataItem >= 0) && key.Equals(StringTable.GetMessage(35480)))
				{
					// Cumulative share of the group: values 2, 3 and 5 give 5 / 10 * 100 = 50 for
					// the second dataset. With a group sum of 0, a non-zero member gives the fixed
					// text, a group with no values gives 100, and an all-zero group gives the
					// share of zero entries up to this dataset.
					int first = getFirstDataIndex(group);
					int last = getLastDataIndex(group);
					double percent = sumDataValues(first, last, dataItem);
					if (percent != 0)
						percent = sumDataValues(first, dataSet + 1, dataItem) / percent * 100;
					else
					{
						int zeroCount = countDataValues(first, last, dataItem);
						if (zeroCount < 0)
						{
							parser.ReplaceRemainder(StringTable.GetMessage(35501));
							return;
						}
						if (zeroCount == 0)
							percent = 100;
						else
							percent = 100.0 * countDataValues(first, dataSet + 1, dataItem) / zeroCount;
					}
					string format = parser.GetTokenValue();
					// An empty format falls back to a default percentage format from the string
					// table.
					if (MathUtil.IsNullOrEmpty(format))
						format = StringTable.GetMessage(23290);
					parser.ReplaceRemainder(formatter.FormatNumber(format, percent));
					return;
				}
			}

			if (dataItem >= 0)
			{
				if (key.Equals(StringTable.GetMessage(21454)))
				{
					parser.ReplaceRemainder(formatter.FormatNumber(parser.GetTokenValue(), getXValueAt(dataItem)));
					return;
				}
				if (key.Equals(StringTable.GetMessage(35516)))
				{
					parser.ReplaceRemainder(formatter.FormatNumber(parser.GetTokenValue(), dataItem));
					return;
				}
				if (key.Equals(StringTable.GetMessage(35533)) || key.Equals(StringTable.GetMessage(35546)))
				{
					// A key whose second character is 'L' uses the primary x axis; any other uses
					// the secondary one.
					Axis axis = (key[1] == 'L') ? chart.xAxis() : chart.xAxis2();
					parser.ReplaceRemainder(axis.AddLabelText(parser.GetTokenValue(), getXValueAt(dataItem)));
					return;
				}
				// Total of the whole group at this item.
				if (key.Equals(StringTable.GetMessage(35561)))
				{
					parser.ReplaceRemainder(formatter.FormatNumber(parser.GetTokenValue(),
						sumDataValues(getFirstDataIndex(group), getLastDataIndex(group), dataItem)));
					return;
				}
				if (key.Equals(StringTable.GetMessage(23275)))
				{
					// The item's share of its group, value / group sum * 100, with absolute values
					// for method 4, so 3 of 12 gives 25. A zero sum with a non-zero value or
					// member gives the fixed text; otherwise an aggregate item or a group with no
					// values gets 100, and 4 zeros give 25 each.
					int first = getFirstDataIndex(group);
					int last = getLastDataIndex(group);
					double percent = sumDataValues(first, last, dataItem);
					if (percent != 0)
					{
						if (value == 1.7e+308)
							percent = 1.7e+308;
						else if (combineMethod == 4)
							percent = Math.Abs(value) / percent * 100;
						else
							percent = value / percent * 100;
					}
					else
					{
						int zeroCount = countDataValues(first, last, dataItem);
						if ((value != 0) || (zeroCount < 0))
						{
							parser.ReplaceRemainder(StringTable.GetMessage(35501));
							return;
						}
						if ((zeroCount == 0) || (dataSet < 0))
							percent = 100;
						else
							percent = 100.0 / zeroCount;
					}
					string format = parser.GetTokenValue();
					if (MathUtil.IsNullOrEmpty(format))
						format = StringTable.GetMessage(23290);
					parser.ReplaceRemainder(formatter.FormatNumber(format, percent));
					return;
				}
				if (key.Equals(StringTable.GetMessage(35582)))
				{
					// The grand total over every dataset and item is computed on the first request
					// and reused afterwards.
					if (grandTotal == 1.7e+308)
					{
						grandTotal = 0;
						for (int i = 0; i < dataSets.Count; ++i)
						{
							double[] values = getDataSet(i).Values;
							if (values == null)
								continue;
							for (int j = 0; j < values.Length; ++j)
							{
								if (values[j] != 1.7e+308)
								{
									if (combineMethod == 4)
										grandTotal += Math.Abs(values[j]);
									else
										grandTotal += values[j];
								}
							}
						}
					}
					// A zero grand total gives the fixed text instead of dividing by zero.
					if (grandTotal == 0)
					{
						parser.ReplaceRemainder(StringTable.GetMessage(35501));
						return;
					}
					double percent;
					if (value == 1.7e+308)
						percent = 1.7e+308;
					else if (combineMethod == 4)
						percent = Math.Abs(value) / grandTotal * 100;
					else
						percent = value / grandTotal * 100;
					string format = parser.GetTokenValue();
					if ((format == null) || (format.Length == 0))
						format = StringTable.GetMessage(23290);
					parser.ReplaceRemainder(formatter.FormatNumber(format, percent));
					return;
				}
			}

			// Group fields need a real group index: a dataset's StackGroup, or the group decoded
			// from a negative dataSet.
			if ((group >= 0) && (group < dataGroups.Count))
			{
				if (key.Equals(StringTable.GetMessage(35599)))
				{
					parser.ReplaceRemainder(formatter.FormatNumber(parser.GetTokenValue(), group));
					return;
				}
				if (key.Equals(StringTable.GetMessage(35618)))
				{
					parser.ReplaceRemainder((string)dataGroups[group]);
					return;
				}
			}

			if (key.Equals(StringTable.GetMessage(35645)))
			{
				parser.ReplaceRemainder(formatter.FormatNumber(parser.GetTokenValue(), layerIndex));
				return;
			}

			// Reached outside a valid dataset, so the name field takes the first non-empty dataset
			// name, or empty text if none has one.
			if (key.Equals(StringTable.GetMessage(23252)))
			{
				//
				// Use the first non-empty dataset name
				//
				for (int i = 0; i < dataSets.Count; ++i)
				{
					string name = getDataSet(i).DataName;
					if (!MathUtil.IsNullOrEmpty(name))
					{
						parser.ReplaceRemainder(name);
						return;
					}
				}
				parser.ReplaceRemainder("");
				return;
			}

			// Keys not matched so far go to the extra fields first and then to the chart.
			if (!extraFields.WriteValue(parser, formatter, dataSet, dataItem, key))
				chart.AddFormattedField(parser, formatter, dataSet, dataItem, key);
		}

		//
		// Returns the x value of a given data point.
		//
		internal virtual double getXValueAt(int i)
		{
			// Precedence is explicit x values, where an out-of-range index gives 1.7e+308, then
			// the linear range, then the index itself.
			if ((xData != null) && (xData.Length != 0))
			{
				if ((i < 0) || (i >= xData.Length))
					return 1.7e+308;
				return xData[i];
			}

			if ((xMinValue != 1.7e+308) && (xMaxValue != 1.7e+308))
			{
				//
				// The x values are linearly interpolated
				//
				if (maxDataCount == 1)
				{
					// A single point sits midway between the range ends; any other index has no
					// position.
					if (i != 0)
						return 1.7e+308;
					return (xMinValue + xMaxValue) / 2;
				}
				// Example: xMin 10, xMax 20 and 6 points give 10 * i / 5 + 10, so index 3 maps to
				// 16.
				return (xMaxValue - xMinValue) * i / (maxDataCount - 1) + xMinValue;
			}

			//
			// Use the x index
			//
			return i;
		}

		public virtual double getXPosition(int i)
		{
			return getXValueAt(i);
		}

		//
		// Formats a text template for a data item
		//
		internal virtual string formatDataText(string format, int dataSet, int dataItem, double value, int mode)
		{
			// Each directive is resolved in order by applyDataFormat before the remaining
			// arguments are formatted; labels use mode 4, image map URLs 2 and attributes 1.
			TemplateParser parser = new TemplateParser(format, mode);
			string key;
			while ((key = parser.ParseDirective()) != null)
				applyDataFormat(parser, key, dataSet, dataItem, value);
			return parser.ResolveArguments(formatter);
		}

		//
		// Draw a data label, skipping it if it does not fit into the given size.
		//
		internal virtual void drawDataLabel(int dataSet, int dataItem, double value, TextBoxImpl style,
			int offsetX, int offsetY, int alignment, int maxHeight, int maxWidth)
		{
			// A null style means the item gets no label.
			if (style == null)
				return;

			//
			// Clone the textbox template provided by the user
			//
			TextBoxImpl t = (TextBoxImpl)style.Clone();
			string format;
			if (!MathUtil.IsNullOrEmpty(t.Text))
				format = t.Text;
			else
				format = getMapLabelKey();
			// An empty text falls back to the layer's default label template.
			t.Text = formatDataText(format, dataSet, dataItem, value, 4);

			//
			// Adjust the position by the offset
			//
			t.LeftX += offsetX;
			t.TopY += offsetY;
			t.Alignment = alignment;
			// Layout must run first so the box size is known for the fit check.
			t.LayoutText(drawArea);

			// Drawn only if it fits: the box may be up to maxHeight plus the vertical margins high
			// and must be narrower than maxWidth plus the horizontal margins; a negative limit
			// skips that check. With maxHeight 20 and margins 3 and 3, boxes up to 26 high pass.
			if ((maxHeight < 0) || (t.BoxHeight <= maxHeight + t.TopMargin + t.BottomMargin))
			{
				if ((maxWidth < 0) || (t.BoxWidth < maxWidth + t.LeftMargin + t.RightMargin))
					t.Draw(drawArea);
			}
		}

		internal virtual void drawDataLabelSimple(int dataSet, int dataItem, double value, TextBoxImpl style,
			int offsetX, int offsetY, int alignment)
		{
			drawDataLabel(dataSet, dataItem, value, style, offsetX, offsetY, alignment, -1, -1);
		}

		//
		// Sum of the data values of a range of datasets
		//
		internal virtual double sumDataValues(int from, int to, int dataItem)
		{
			// Sums item dataItem over datasets from (inclusive) to to (exclusive), skipping short
			// arrays and missing values; method 4 sums absolute values, and an empty range gives
			// 0.
			double total = 0;
			for (int i = from; i < to; ++i)
			{
				DataSet ds = getDataSet(i);
				if ((ds.Values != null) && (ds.Values.Length > dataItem) && (ds.Values[dataItem] != 1.7e+308))
				{
					if (combineMethod == 4)
						total += Math.Abs(ds.Values[dataItem]);
					else
						total += ds.Values[dataItem];
				}
			}
			return total;
		}

		//
		// Count of the data values of a range of datasets. Returns -1 if any value is non-zero.
		//
		internal virtual int countDataValues(int from, int to, int dataItem)
		{
			// Used by percentage fields when a sum is 0: counts zero entries but returns -1 at the
			// first non-zero value, so 0, 0 and a missing value give 2, while 0 and 5 give -1.
			int count = 0;
			for (int i = from; i < to; ++i)
			{
				DataSet ds = getDataSet(i);
				if ((ds.Values != null) && (ds.Values.Length > dataItem) && (ds.Values[dataItem] != 1.7e+308))
				{
					if (ds.Values[dataItem] != 0)
						return -1;
					++count;
				}
			}
			return count;
		}

		//
		// Sets the position of this layer in the plot area and computes the default 3D depths.
		//
		internal virtual void computeBarLayout(int x, int y, int w, int h, bool swapXY)
		{
			// With swapXY the position and size are swapped so the layer works in its own frame,
			// and reversed records the swap.
			if (swapXY)
			{
				int t = x;
				x = y;
				y = t;
				t = w;
				w = h;
				h = t;
			}
			offsetX = x;
			offsetY = y;
			width = w;
			height = h;
			reversed = swapXY;

			// Automatic depth is a fortieth of the shorter side, then a thirtieth and a twentieth
			// while under 4 pixels, never below 1; a 300 by 120 area gives 120 / 40 = 3, then 120
			// / 30 = 4.
			if (columnWidth == -1)
			{
				columnWidth = Math.Max(Math.Min(width, height) / 40, 1);
				if (columnWidth < 4)
					columnWidth = Math.Max(Math.Min(width, height) / 30, 1);
				if (columnWidth < 4)
					columnWidth = Math.Max(Math.Min(width, height) / 20, 1);
			}
			// The other automatic values copy columnWidth, directly or through rowHeight.
			if (rowHeight == -1)
				rowHeight = columnWidth;
			if (extentX == -1)
				extentX = columnWidth;
			if (extentY == -1)
				extentY = rowHeight;
		}

		internal virtual void computeBarLayoutDefault(int x, int y, int w, int h)
		{
			computeBarLayout(x, y, w, h, false);
		}

		//
		// Set the depth values of the layer.
		//
		internal virtual void setDepthLayout(int depthX, int depthY, int gapX, int gapY)
		{
			// A reversed layer swaps the arguments first. Extents are depth plus gap, so depth 10
			// and gap 4 give 14; set3D() passes -1 and 0, leaving every value at -1 for
			// computeBarLayout.
			if (reversed)
			{
				int t = depthX;
				depthX = depthY;
				depthY = t;
				t = gapX;
				gapX = gapY;
				gapY = t;
			}
			columnWidth = depthX;
			rowHeight = depthY;
			extentX = depthX + gapX;
			extentY = depthY + gapY;
		}

		//
		// Sets the 3D depth for the layer. d is the depth, zGap is the gap between layers.
		//
		public virtual void set3D(int d, int zGap)
		{
			setDepthLayout(d, d, zGap, zGap);
		}

		public virtual void set3D(int d)
		{
			set3D(d, 0);
		}

		//
		// Sets the 3D depth for the layer to the default.
		//
		public virtual void set3D()
		{
			// -1 marks depth and extent as automatic for computeBarLayout.
			set3D(-1, 0);
		}

		//
		// Move the layer in front of another layer. If no layer is given, move it in front of
		// all layers.
		//
		public virtual void moveFront(Layer layer)
		{
			chart.getPlotArea().moveLayerToFront(this, layer);
		}

		public virtual void moveFront()
		{
			moveFront(null);
		}

		//
		// Move the layer behind another layer. If no layer is given, move it behind all
		// layers.
		//
		public virtual void moveBack(Layer layer)
		{
			chart.getPlotArea().moveLayerToBack(this, layer);
		}

		public virtual void moveBack()
		{
			moveBack(null);
		}

		//
		// Sets the line width for the graph.
		//
		public virtual void setLineWidth(int w)
		{
			lineWidth = w;
		}

		//
		// Sets the border color of the layer
		//
		public virtual void setBorderColor(int color, int lightingEffect)
		{
			borderColor = color;
			borderLightingEffect = lightingEffect;
		}

		public virtual void setBorderColor(int color)
		{
			setBorderColor(color, 0);
		}

		//
		// Sets legend order.
		//
		public virtual void setLegend(int legendMode)
		{
			setLegendOrder(legendMode);
		}

		public virtual void setLegendOrder(int dataSetOrder)
		{
			setLegendOrder(dataSetOrder, -1);
		}

		public virtual void setLegendOrder(int dataSetOrder, int layerOrder)
		{
			legendOrder = dataSetOrder;
			legendLayerOrder = layerOrder;
		}

		//
		// Sets the data combine method of the layer.
		//
		public virtual void setDataCombineMethod(int m)
		{
			combineMethod = m;
		}

		//
		// Creates a new DataSet. The DataSet is owned by the layer and can be used to control the
		// appearance of the data set in the layer.
		//
		public virtual DataSet addDataSet(double[] data, int color, string name)
		{
			// A default unnamed group is created if none exists; each new dataset joins the newest
			// group, keeping datasets ordered by group. maxDataCount grows to the longest value
			// array.
			if (dataGroups.Count <= 0)
				addDataGroup("");		// Need one group first.
			DataSet ds = new DataSet(this, dataSets.Count, dataGroups.Count - 1);
			dataSets.Add(ds);
			ds.setData(data);
			ds.setDataColor(color);
			ds.setDataName(name);

			//
			// Update the data count of the layer
			//
			maxDataCount = Math.Max(maxDataCount, (ds.Values == null) ? 0 : ds.Values.Length);
			return ds;
		}

		public virtual DataSet addDataSet(double[] data, int color)
		{
			return addDataSet(data, color, null);
		}

		public virtual DataSet addDataSet(double[] data)
		{
			// Color -1 is replaced by an automatic chart color in prepareDataSets.
			return addDataSet(data, -1, null);
		}

		//
		// Adds a new data group to the layer, and optionally define its name.
		//
		public virtual void addDataGroup(string name)
		{
			// Datasets added after this call belong to the new group.
			dataGroups.Add(name);
		}

		public virtual void addDataGroup()
		{
			addDataGroup(null);
		}

		//
		// Adds an extra field to the layer. The extra field is not rendered by the layer itself,
		// but can be used in data labels and image maps.
		//
		public virtual void addExtraField(string[] texts)
		{
			extraFields.AddStringRow(texts);
		}

		public virtual void addExtraField(double[] numbers)
		{
			extraFields.AddNumericRow(numbers);
		}

		public virtual void addExtraField(System.DateTime[] dates)
		{
			// Dates are converted with Chart.CTime and stored as a numeric row.
			addExtraField(Chart.CTime(dates));
		}

		public virtual void addExtraField2(double[] numbers)
		{
			addExtraField(numbers);
		}

		public virtual void addExtraField2(System.DateTime[] dates)
		{
			addExtraField(dates);
		}

		//
		// Returns a data set indexed by its sequence number.
		//
		public virtual DataSet getDataSet(int i)
		{
			if ((i < 0) || (i >= dataSets.Count))
				return null;
			return (DataSet)dataSets[i];
		}

		//
		// Returns a data set indexed by its z-order.
		//
		public virtual DataSet getDataSetByZ(int i)
		{
			// z-order reverses index order: z 0 is the last dataset, and an out-of-range number
			// gives null through getDataSet.
			return getDataSet(dataSets.Count - i - 1);
		}

		//
		// Get the number of dataset in this layer.
		//
		public virtual int getDataSetCount()
		{
			return dataSets.Count;
		}

		//
		// Sets a flag to indicate if the layer uses the secondary y-axis.
		//
		public virtual void setUseYAxis2(bool b)
		{
			// Reads chart, so initialize must have run.
			setUseYAxis(b ? chart.yAxis2() : chart.yAxis());
		}

		public virtual void setUseYAxis2()
		{
			setUseYAxis2(true);
		}

		//
		// Sets to use a specified axis to scale the data
		//
		public virtual void setUseYAxis(Axis a)
		{
			useYAxis = a;
		}

		//
		// Sets the x data for the data points in the layer.
		//
		public virtual void setXData(double[] xData)
		{
			// Clearing the linear range makes the explicit values the only x source.
			xMinValue = 1.7e+308;
			xMaxValue = 1.7e+308;
			this.xData = resolveXData(xData);
		}

		public virtual void setXData(System.DateTime[] xData)
		{
			setXData(Chart.CTime(xData));
		}

		//
		// Sets the x data as a linear range from minValue to maxValue.
		//
		public virtual void setXData(double minValue, double maxValue)
		{
			xMinValue = minValue;
			xMaxValue = maxValue;
			// Clearing explicit values lets the linear range take effect, since getXValueAt checks
			// them first.
			xData = null;
		}

		public virtual void setXData2(double minValue, double maxValue)
		{
			setXData(minValue, maxValue);
		}

		public virtual void setXData(System.DateTime minValue, System.DateTime maxValue)
		{
			setXData(Chart.CTime(minValue), Chart.CTime(maxValue));
		}

		public virtual void setXData2(System.DateTime minValue, System.DateTime maxValue)
		{
			setXData(minValue, maxValue);
		}

		//
		// Aligns the layer with specified data set in another layer.
		//
		public virtual void alignLayer(Layer layer, int dataSet)
		{
			// Read lazily by getXCoorOf through alignOffset.
			alignedLayer = layer;
			alignedDataSet = dataSet;
		}

		//
		// Sets the baseline for bar drawing.
		//
		public virtual void setBaseLine(double baseLine)
		{
			this.baseLine = baseLine;
		}

		internal virtual int getAlignOffset(int dataSet)
		{
			// The base layer adds no shift; subclasses can return one per dataset.
			return 0;
		}

		//
		// Get x data limits
		//
		internal double getMinValue2()
		{
			return combineAllValues(new MinCombiner());
		}

		internal double getMaxValue2()
		{
			return combineAllValues(new MaxCombiner());
		}

		internal double getMinPositive()
		{
			// A non-positive result means no positive value was found, since with no data the fold
			// keeps its identity -1.7e+308; it is reported as 1.7e+308.
			double r = combineAllValues(new PositiveMinCombiner());
			if (!(r <= 0))
				return r;
			return 1.7e+308;
		}

		internal double getMaxNegative()
		{
			// A non-negative result means no negative value was found and is reported as
			// -1.7e+308.
			double r = combineAllValues(new NegativeMaxCombiner());
			if (!(r >= 0))
				return r;
			return -1.7e+308;
		}

		internal bool hasDataRange()
		{
			// True only when neither explicit x values nor any part of a linear range is set, that
			// is, when x positions are plain indexes.
			if ((xData == null) || (xData.Length <= 0))
			{
				if (xMinValue == 1.7e+308)
					return xMaxValue == 1.7e+308;
			}
			return false;
		}

		//
		// Get y axis limits
		//
		internal double combineAxisMax(Axis yAxis)
		{
			return combineAxisValues(yAxis, new MaxCombiner());
		}

		internal double combineAxisMin(Axis yAxis)
		{
			return combineAxisValues(yAxis, new MinCombiner());
		}

		internal double combineAxisPosMin(Axis yAxis)
		{
			double r = combineAxisValues(yAxis, new PositiveMinCombiner());
			if (!(r <= 0))
				return r;
			return 1.7e+308;
		}

		internal double combineAxisNegMax(Axis yAxis)
		{
			double r = combineAxisValues(yAxis, new NegativeMaxCombiner());
			if (!(r >= 0))
				return r;
			return -1.7e+308;
		}

		//
		// Checks if the layer stacks to percentage using the given axis
		//
		internal bool isStackedOnAxis(Axis yAxis)
		{
			// Uses the same contiguous group walk as combineAxisValues: true when method 4 is
			// active and the first dataset of some non-empty group resolves to this axis.
			if ((combineMethod == 4) && (dataSets.Count > 0))
			{
				yAxis = resolveAxis(yAxis);
				int start = 0;
				int i = 0;
				for (int groupNo = 0; groupNo < dataGroups.Count; ++groupNo)
				{
					while ((i < dataSets.Count) && (getDataSet(i).StackGroup == groupNo))
						++i;
					if (start < i)
					{
						if (resolveAxis(getDataSet(start).UseYAxis) == yAxis)
							return true;
						start = i;
					}
				}
			}
			return false;
		}

		internal int getPrimaryExtent()
		{
			if (!reversed)
				return extentX;
			return extentY;
		}

		internal int getSecondaryExtent()
		{
			if (!reversed)
				return extentY;
			return extentX;
		}

		//
		// Returns the X coordinate corresponding to the specified x data value.
		//
		public virtual int getXCoor(double v)
		{
			// GeoHelpers.ToClampedInt turns the fractional pixel into an int.
			return GeoHelpers.ToClampedInt(getXCoorOf(v));
		}

		//
		// Returns the Y coordinate corresponding to the specified data value
		//
		public virtual int getYCoor(double v, Axis yAxis)
		{
			return GeoHelpers.ToClampedInt(getYCoorOf(v, yAxis));
		}

		public virtual int getYCoor(double v, bool yAxis)
		{
			// true selects the primary y axis and false the secondary one.
			return getYCoor(v, yAxis ? chart.yAxis() : chart.yAxis2());
		}

		public virtual int getYCoor(double v)
		{
			return getYCoor(v, (Axis)null);
		}

		//
		// Color zones (areas bounded by thresholds)
		//
		public virtual int xZoneColor(double threshold, int belowColor, int aboveColor)
		{
			return chart.CreateZoneColor(this, chart.xAxis(), threshold, belowColor, aboveColor);
		}

		public virtual int yZoneColor(double threshold, int belowColor, int aboveColor, bool mainAxis)
		{
			return yZoneColor(threshold, belowColor, aboveColor, mainAxis ? chart.yAxis() : chart.yAxis2());
		}

		public virtual int yZoneColor(double threshold, int belowColor, int aboveColor, Axis yAxis)
		{
			return chart.CreateZoneColor(this, resolveAxis(yAxis), threshold, belowColor, aboveColor);
		}

		public virtual int yZoneColor(double threshold, int belowColor, int aboveColor)
		{
			return yZoneColor(threshold, belowColor, aboveColor, (Axis)null);
		}

		//
		// Returns the region for a data item. Small regions are reduced to their bounding box.
		//
		private int[] getImageArea(int dataSet, int dataItem)
		{
			// Validates the item first: aggregate items need an index below maxDataCount, dataset
			// items need an existing value. Larger polygons are reduced to their bounding box when
			// either side is 2 pixels or less.
			if (dataSet < 0)
			{
				if ((dataItem < 0) || (dataItem >= maxDataCount))
					return null;
			}
			if (dataSet >= 0)
			{
				if ((dataSet >= dataSets.Count) || (dataItem < 0) || (getDataSet(dataSet).Values == null) ||
					(dataItem >= getDataSet(dataSet).Values.Length))
					return null;
			}

			int[] dataPoints = computeImageArea(dataSet, dataItem);
			if ((dataPoints == null) || (dataPoints.Length <= 2))
				return null;

			if (dataPoints.Length > 4)
			{
				int left = dataPoints[0];
				int right = left;
				int top = dataPoints[1];
				int bottom = top;
				// (Length & 0x7FFFFFFE) - 2 is the last even index, so a trailing odd entry is
				// ignored and point 0, which seeded the box, is not revisited; 7 entries visit
				// indexes 4 and 2.
				for (int j = (dataPoints.Length & 0x7FFFFFFE) - 2; j > 0; j -= 2)
				{
					int x = dataPoints[j];
					int y = dataPoints[j + 1];
					if (x < left) left = x;
					if (y < top) top = y;
					if (x > right) right = x;
					if (y > bottom) bottom = y;
				}
				// A box whose right and bottom are both 0 is treated as having no area.
				if ((right == 0) && (bottom == 0))
					return null;
				if (left < 0) left = 0;
				if (top < 0) top = 0;
				// Example: corners 10,10 and 12,40 are 2 wide, so the rectangle 10, 10, 12, 40
				// replaces the polygon.
				if ((right - left <= 2) || (bottom - top <= 2))
					return new int[] { left, top, right, bottom };
			}

			return dataPoints;
		}

		/// <summary>
		/// Subclasses return true to emit image map areas for datasets in reverse order.
		/// </summary>
		internal virtual bool isReverseDataOrder()
		{
			return false;
		}

		//
		// Returns the image coordinates of a data item
		//
		public virtual string getImageCoor(int dataSet, int dataItem, int offsetX, int offsetY)
		{
			StringBuilder coor = new StringBuilder();
			// Returns null when the item has no area.
			if (!GeoHelpers.AppendCoordinates(coor, getImageArea(dataSet, dataItem), offsetX, offsetY))
				return null;
			return coor.ToString();
		}

		public virtual string getImageCoor(int dataSet, int dataItem)
		{
			return getImageCoor(dataSet, dataItem, 0, 0);
		}

		public virtual string getImageCoor(int dataSet)
		{
			return getImageCoor(dataSet, -2147483647, 0, 0);
		}

		public virtual string getImageCoor2(int dataItem, int offsetX, int offsetY)
		{
			// Dataset -1 selects the aggregate area of an item.
			return getImageCoor(-1, dataItem, offsetX, offsetY);
		}

		public virtual string getImageCoor2(int dataItem)
		{
			return getImageCoor2(dataItem, 0, 0);
		}

		//
		// Set HTML image map defaults for the layer
		//
		public virtual void setHTMLImageMap(string url, string queryString, string extraAttr)
		{
			imageMapUrl = url;
			imageMapQuery = queryString;
			imageMapExtraAttr = extraAttr;
		}

		public virtual void setHTMLImageMap(string url, string queryString)
		{
			setHTMLImageMap(url, queryString, null);
		}

		public virtual void setHTMLImageMap(string url)
		{
			setHTMLImageMap(url, null, null);
		}

		//
		// Returns the HTML image map for this layer
		//
		public virtual string getHTMLImageMap(string url, string queryFormat, string extraAttr, int offsetX, int
			offsetY)
		{
			// Per-call arguments are joined onto the layer defaults; a url equal to one
			// string-table value turns the map off and returns null.
			url = GeoHelpers.JoinUrlPath(imageMapUrl, url);
			if ((url != null) && url.Equals(StringTable.GetMessage(23319)))
			{
				//
				// No areas should be generated.
				//
				return null;
			}

			//
			// Get default query string and extra attributes
			//
			queryFormat = GeoHelpers.JoinUrlPath(imageMapQuery, queryFormat);
			// The default value template is appended to the query.
			queryFormat = GeoHelpers.JoinUrlPath(queryFormat, getMapValueKey());
			extraAttr = GeoHelpers.JoinUrlPath(imageMapExtraAttr, extraAttr);

			//
			// Escape chars
			//
			url = GeoHelpers.ReplaceText(url, StringTable.GetMessage(23457), "");
			// The same string-table text is stripped from the url, the query and the attributes.
			queryFormat = GeoHelpers.ReplaceText(queryFormat, StringTable.GetMessage(23457), "");
			extraAttr = GeoHelpers.ReplaceText(extraAttr, StringTable.GetMessage(23457), "");

			//
			// Create default url
			//
			url = GeoHelpers.AppendQueryString(url, queryFormat);

			// When neither the url nor the attributes call for per-dataset areas, only aggregate
			// areas under dataset -1 are written.
			bool perDataSet = shouldIncludeMapUrl(url) || shouldIncludeMapUrl(extraAttr);
			StringBuilder areaMap = new StringBuilder();
			int maxSize = 0;
			for (int i = 0; i < dataSets.Count; ++i)
				maxSize = Math.Max(maxSize, (getDataSet(i).Values == null) ? 0 : getDataSet(i).Values.Length);
			// Last rectangle written per dataset, used to skip rectangles covered by the previous
			// one; aggregate areas share slot 0 through Math.Max(0, index2).
			int[][] lastRegion = new int[dataSets.Count][];
			for (int i = 0; i < lastRegion.Length; ++i)
				lastRegion[i] = null;

			for (int j = 0; j < maxSize; ++j)
			{
				//
				// Indexes in drawing order
				//
				int index1 = chart.xAxis().IsInverted() ? j : (maxSize - j - 1);
				// start -1 and end 0 run the inner loop once with dataset -1; otherwise it covers
				// every dataset.
				int start = perDataSet ? 0 : -1;
				int end = perDataSet ? dataSets.Count : 0;

				for (int k = start; k < end; ++k)
				{
					// With 3 datasets and reversed order, k 0, 1, 2 map to datasets 2, 1, 0.
					int index2 = isReverseDataOrder() ? (start + end - 1 - k) : k;

					//
					// Get data region for the data item
					//
					double value = getDataValue(index2, index1);
					int[] region = getImageArea(index2, index1);

					if (region != null)
					{
						//
						// If a region is covered by the previous region, don't output it.
						//
						if (region.Length == 4)
						{
							// Only 4-entry rectangles are checked for cover; polygons skip this
							// test and are always written.
							if (overlapsArea(region, lastRegion[Math.Max(0, index2)]))
								continue;
							lastRegion[Math.Max(0, index2)] = region;
						}

						// Each area gets its own URL text, formatted in mode 2, and attribute
						// text, formatted in mode 1.
						GeoHelpers.AppendCoordinateBlock(areaMap, region, offsetX, offsetY,
							formatDataText(url, index2, index1, value, 2),
							formatDataText(extraAttr, index2, index1, value, 1));
					}
				}
			}

			return areaMap.ToString();
		}

		public virtual string getHTMLImageMap(string url, string queryFormat, string extraAttr)
		{
			return getHTMLImageMap(url, queryFormat, extraAttr, 0, 0);
		}

		public virtual string getHTMLImageMap(string url, string queryFormat)
		{
			return getHTMLImageMap(url, queryFormat, null, 0, 0);
		}

		public virtual string getHTMLImageMap(string url)
		{
			return getHTMLImageMap(url, null, null, 0, 0);
		}

		//
		// Checks if a region is fully covered by the last region
		//
		internal virtual bool overlapsArea(int[] newRegion, int[] lastRegion)
		{
			// Compares normalized boxes built from the min and max of each corner pair: true only
			// when the last box contains the new one on all four sides, edges included, so
			// 0,0,10,10 covers 2,2,10,8.
			if (lastRegion != null)
			{
				if (Math.Min(lastRegion[0], lastRegion[2]) <= Math.Min(newRegion[0], newRegion[2]))
				{
					if (Math.Min(lastRegion[1], lastRegion[3]) <= Math.Min(newRegion[1], newRegion[3]))
					{
						if (Math.Max(lastRegion[0], lastRegion[2]) >= Math.Max(newRegion[0], newRegion[2]))
							return Math.Max(lastRegion[1], lastRegion[3]) >= Math.Max(newRegion[1], newRegion[3]);
					}
				}
			}
			return false;
		}

		//
		// Returns the x coordinates of the data points, NoValue for those outside the x-axis range.
		//
		private double[] getXCoorCache()
		{
			// Built on first use from the x axis range in effect then; points that are missing or
			// outside that range, in either axis direction, hold 1.7e+308.
			if (xCoorCache == null)
			{
				Axis xAxis = chart.xAxis();
				double xAxisMin = Math.Min(xAxis.getMinValue(), xAxis.getMaxValue());
				double xAxisMax = Math.Max(xAxis.getMinValue(), xAxis.getMaxValue());

				xCoorCache = new double[maxDataCount];
				for (int i = 0; i < maxDataCount; ++i)
				{
					double t = getXValueAt(i);
					if ((t == 1.7e+308) || (t > xAxisMax) || (t < xAxisMin))
						xCoorCache[i] = 1.7e+308;
					else
						xCoorCache[i] = chart.XValueToCoor(t);
				}
			}
			return xCoorCache;
		}

		//
		// Returns the x value of the data point nearest to a coordinate.
		//
		public virtual double getNearestXValue(double target)
		{
			int i = findNearestIndex(target);
			if (i < 0)
				return 1.7e+308;
			return getXValueAt(i);
		}

		//
		// Returns the index of an XValue. Returns -1 if there is no such XValue.
		//
		public virtual int getXIndexOf(double xValue, double tolerance)
		{
			// Finds the nearest point by pixel, then accepts it only if its x value is within
			// tolerance; a tolerance of 0 needs an exact match.
			int i = findNearestIndex(chart.XValueToCoor(xValue));
			if (i >= 0)
			{
				if (!(Math.Abs(getXValueAt(i) - xValue) > tolerance))
					return i;
			}
			return -1;
		}

		public virtual int getXIndexOf(double xValue)
		{
			return getXIndexOf(xValue, 0);
		}

		private int findNearestIndex(double target)
		{
			// Returns -1 for a missing target or an empty cache.
			double[] coor = getXCoorCache();
			if ((target == 1.7e+308) || MathUtil.IsNullOrEmpty(coor))
				return -1;

			//
			// Binary search on the sorted coordinates. NoValue entries sort first.
			//
			if (sortedXIndexes == null)
				sortedXIndexes = MathUtil.SortIndexes(coor);
			// Array.BinarySearch compares stored indexes with the target through
			// IndexValueComparer, which puts missing coordinates before all others, so
			// sortedXIndexes must be in that same order.
			int index = Array.BinarySearch(sortedXIndexes, target, new IndexValueComparer(coor));
			if (index >= 0)
				return sortedXIndexes[index];

			//
			// index is ~(insertion index), insertion index being the index of the smallest item greater
			// than the target. It can be the length of the array.
			//
			index = ~index;
			// A target beyond every coordinate gives the last sorted index.
			if (index >= sortedXIndexes.Length)
				return sortedXIndexes[sortedXIndexes.Length - 1];
			// A target before every coordinate gives the first sorted index.
			if (index == 0)
				return sortedXIndexes[0];

			//
			// Check which neighbour is nearer to the target
			//
			int index1 = sortedXIndexes[index - 1];
			int index2 = sortedXIndexes[index];
			// The lower neighbour loses if its coordinate is missing or it is strictly farther,
			// and ties go to it: neighbours at 10 and 20 with target 15 give the one at 10.
			if ((coor[index1] == 1.7e+308) || (target - coor[index1] > coor[index2] - target))
				return index2;
			return index1;
		}

		//
		// Writes the layer description. If there are many more data points than pixels, only the
		// points nearest to each pixel are written.
		//
		internal void layoutAxisItems(JsonWriter writer)
		{
			// Writes this layer as a JSON object: its index, its x values as a thinned list, the
			// explicit array, or min, max and count, each dataset through ApplyToChart with the
			// same selection, and the combine method.
			writer.BeginObject().WriteProperty(StringTable.GetMessage(25594), layerIndex);
			int[] selected = null;
			int count = MathUtil.IsNullOrEmpty(xData) ? maxDataCount : xData.Length;
			int plotWidth = chart.getPlotArea().getWidth();

			// Thinning starts above 1.5 points per pixel, so 700 points on a 400-pixel plot
			// qualify since 1400 > 1200.
			if ((plotWidth > 0) && (count * 2 > plotWidth * 3))
			{
				int left = chart.getPlotArea().getLeftX();
				int right = left + plotWidth;
				// For each pixel slot from the left edge to the right edge inclusive: the point
				// nearest the pixel and the outermost ones on each side; -1 means empty, and -2
				// blocks a side whose adjacent slot already holds a nearest point.
				int[] before = new int[plotWidth + 1];
				int[] nearest = new int[plotWidth + 1];
				int[] after = new int[plotWidth + 1];
				MathUtil.Fill(before, -1);
				MathUtil.Fill(nearest, -1);
				MathUtil.Fill(after, -1);

				for (int i = 0; i < count; ++i)
				{
					double coor = getXCoordOfIndex(i);
					if (coor == 1.7e+308)
						continue;
					// Points are binned by rounded pixel, and those outside the plot are skipped.
					int pixel = (int)MathUtil.Round(coor);
					if ((pixel < left) || (pixel > right))
						continue;

					int slot = pixel - left;
					int current = nearest[slot];
					if (current < 0)
					{
						nearest[slot] = i;
						if (slot > 0)
							after[slot - 1] = -2;
						if (slot + 1 < after.Length)
							before[slot + 1] = -2;
					}
					else
					{
						// delta is the offset from the pixel, negative to the left; a point at
						// exactly the same offset as the current one is dropped.
						double delta = coor - pixel;
						double currentDelta = getXCoordOfIndex(current) - pixel;
						if (delta == currentDelta)
							continue;

						// A closer point takes the slot, and the displaced one moves to the side
						// it lies on unless that side is already filled or blocked.
						if (Math.Abs(delta) < Math.Abs(currentDelta))
						{
							nearest[slot] = i;
							if (currentDelta > 0)
							{
								if (after[slot] == -1)
									after[slot] = current;
							}
							else if (before[slot] == -1)
								before[slot] = current;
						}
						else if (delta > 0)
						{
							// The right side keeps the outermost point: a new one replaces the
							// stored one when the stored one is nearer the pixel.
							int v = after[slot];
							if ((v != -2) && ((v < 0) || (getXCoordOfIndex(v) - pixel < delta)))
								after[slot] = i;
						}
						else
						{
							// The left side likewise keeps the point farthest to the left.
							int w = before[slot];
							if ((w != -2) && ((w < 0) || (getXCoordOfIndex(w) - pixel > delta)))
								before[slot] = i;
						}
					}
				}

				// Two passes: count the kept indexes, then collect them; sorting puts them back in
				// data order.
				int total = 0;
				for (int k = 0; k < nearest.Length; ++k)
				{
					if (before[k] >= 0) ++total;
					if (nearest[k] >= 0) ++total;
					if (after[k] >= 0) ++total;
				}
				selected = new int[total];
				total = 0;
				for (int k = 0; k < nearest.Length; ++k)
				{
					if (before[k] >= 0) selected[total++] = before[k];
					if (nearest[k] >= 0) selected[total++] = nearest[k];
					if (after[k] >= 0) selected[total++] = after[k];
				}
				Array.Sort(selected);
			}

			if (selected != null)
			{
				// Only the selected x values are written, and every dataset is given the same
				// selection.
				double[] xs = new double[selected.Length];
				for (int k = 0; k < selected.Length; ++k)
					xs[k] = getXValueAt(selected[k]);
				writer.WriteProperty(StringTable.GetMessage(35660), xs);
			}
			else if (!MathUtil.IsNullOrEmpty(xData))
				writer.WriteProperty(StringTable.GetMessage(35660), xData);
			else if ((xMinValue != 1.7e+308) && (xMaxValue != 1.7e+308))
				writer.WriteProperty(StringTable.GetMessage(35675), xMinValue)
					.WriteProperty(StringTable.GetMessage(35684), xMaxValue)
					.WriteProperty(StringTable.GetMessage(35693), maxDataCount);

			writer.WritePropertyName(StringTable.GetMessage(35700)).BeginArray();
			DataSet ds;
			// The loop ends at the first number getDataSet rejects, just after the last dataset.
			for (int i = 0; (ds = getDataSet(i)) != null; ++i)
				ds.ApplyToChart(writer, selected);
			writer.EndArray();
			writer.WriteProperty(StringTable.GetMessage(35717), combineMethod);
			writer.EndObject();
		}

		//
		// Data label styles
		//
		public virtual void setDataLabelFormat(string formatString)
		{
			// Setting a format also turns labels on by replacing the -16777216 color that
			// getLabelForItem reads as off, while keeping any color set earlier.
			dataLabel.Text = formatString;
			if (dataLabel.FontColor == -16777216)
				dataLabel.FontColor = -65534;
		}

		public virtual TextBox setDataLabelStyle(string font, double fontSize, int fontColor, double fontAngle)
		{
			// Changes the shared default in place and returns it for further styling; FontWidth is
			// reset to 0 together with the height.
			dataLabel.FontName = font;
			dataLabel.FontHeight = fontSize;
			dataLabel.FontWidth = 0;
			dataLabel.FontColor = fontColor;
			dataLabel.FontAngle = fontAngle;
			return dataLabel;
		}

		public virtual TextBox setDataLabelStyle(string font, double fontSize, int fontColor)
		{
			return setDataLabelStyle(font, fontSize, fontColor, 0);
		}

		public virtual TextBox setDataLabelStyle(string font, double fontSize)
		{
			return setDataLabelStyle(font, fontSize, -65534, 0);
		}

		public virtual TextBox setDataLabelStyle(string font)
		{
			return setDataLabelStyle(font, 8, -65534, 0);
		}

		public virtual TextBox setDataLabelStyle()
		{
			return setDataLabelStyle(null, 8, -65534, 0);
		}

		//
		// Aggregate label styles
		//
		public virtual void setAggregateLabelFormat(string formatString)
		{
			// Same switch-on rule as setDataLabelFormat, for aggregate labels.
			aggregateLabel.Text = formatString;
			if (aggregateLabel.FontColor == -16777216)
				aggregateLabel.FontColor = -65534;
		}

		public virtual TextBox setAggregateLabelStyle(string font, double fontSize, int fontColor, double fontAngle)
		{
			aggregateLabel.FontName = font;
			aggregateLabel.FontHeight = fontSize;
			aggregateLabel.FontWidth = 0;
			aggregateLabel.FontColor = fontColor;
			aggregateLabel.FontAngle = fontAngle;
			return aggregateLabel;
		}

		public virtual TextBox setAggregateLabelStyle(string font, double fontSize, int fontColor)
		{
			return setAggregateLabelStyle(font, fontSize, fontColor, 0);
		}

		public virtual TextBox setAggregateLabelStyle(string font, double fontSize)
		{
			return setAggregateLabelStyle(font, fontSize, -65534, 0);
		}

		public virtual TextBox setAggregateLabelStyle(string font)
		{
			return setAggregateLabelStyle(font, 8, -65534, 0);
		}

		public virtual TextBox setAggregateLabelStyle()
		{
			return setAggregateLabelStyle(null, 8, -65534, 0);
		}

		//
		// Custom labels
		//
		public virtual TextBox addCustomDataLabel(int dataSet, int dataItem, string label, string font, double fontSize,
			int fontColor, double fontAngle)
		{
			// Replaces any label already stored under the same key, which uses the scheme
			// getLabelStyle reads; alignment -1 leaves the side to getLabelForItem.
			TextBoxImpl t = new TextBoxImpl();
			customLabels[(dataSet << 20) | dataItem] = t;
			t.setText(label);
			t.setFontStyle(font);
			t.setFontSize(fontSize);
			t.setFontColor(fontColor);
			t.setFontAngle(fontAngle);
			t.setAlignment(-1);
			return t;
		}

		public virtual TextBox addCustomDataLabel(int dataSet, int dataItem, string label, string font, double fontSize,
			int fontColor)
		{
			return addCustomDataLabel(dataSet, dataItem, label, font, fontSize, fontColor, 0);
		}

		public virtual TextBox addCustomDataLabel(int dataSet, int dataItem, string label, string font, double fontSize)
		{
			return addCustomDataLabel(dataSet, dataItem, label, font, fontSize, -65534, 0);
		}

		public virtual TextBox addCustomDataLabel(int dataSet, int dataItem, string label, string font)
		{
			return addCustomDataLabel(dataSet, dataItem, label, font, 8, -65534, 0);
		}

		public virtual TextBox addCustomDataLabel(int dataSet, int dataItem, string label)
		{
			return addCustomDataLabel(dataSet, dataItem, label, null, 8, -65534, 0);
		}

		public virtual TextBox addCustomGroupLabel(int dataGroup, int dataItem, string label, string font, double fontSize,
			int fontColor, double fontAngle)
		{
			// Group 0 is stored under dataset -2 and group 1 under -3, matching the decoding in
			// applyDataFormat.
			return addCustomDataLabel(-dataGroup - 2, dataItem, label, font, fontSize, fontColor, fontAngle);
		}

		public virtual TextBox addCustomGroupLabel(int dataGroup, int dataItem, string label, string font, double fontSize,
			int fontColor)
		{
			return addCustomGroupLabel(dataGroup, dataItem, label, font, fontSize, fontColor, 0);
		}

		public virtual TextBox addCustomGroupLabel(int dataGroup, int dataItem, string label, string font, double fontSize)
		{
			return addCustomGroupLabel(dataGroup, dataItem, label, font, fontSize, -65534, 0);
		}

		public virtual TextBox addCustomGroupLabel(int dataGroup, int dataItem, string label, string font)
		{
			return addCustomGroupLabel(dataGroup, dataItem, label, font, 8, -65534, 0);
		}

		public virtual TextBox addCustomGroupLabel(int dataGroup, int dataItem, string label)
		{
			return addCustomGroupLabel(dataGroup, dataItem, label, null, 8, -65534, 0);
		}

		public virtual TextBox addCustomAggregateLabel(int dataItem, string label, string font, double fontSize,
			int fontColor, double fontAngle)
		{
			// Aggregate labels are stored under dataset -1.
			return addCustomDataLabel(-1, dataItem, label, font, fontSize, fontColor, fontAngle);
		}

		public virtual TextBox addCustomAggregateLabel(int dataItem, string label, string font, double fontSize,
			int fontColor)
		{
			return addCustomAggregateLabel(dataItem, label, font, fontSize, fontColor, 0);
		}

		public virtual TextBox addCustomAggregateLabel(int dataItem, string label, string font, double fontSize)
		{
			return addCustomAggregateLabel(dataItem, label, font, fontSize, -65534, 0);
		}

		public virtual TextBox addCustomAggregateLabel(int dataItem, string label, string font)
		{
			return addCustomAggregateLabel(dataItem, label, font, 8, -65534, 0);
		}

		public virtual TextBox addCustomAggregateLabel(int dataItem, string label)
		{
			return addCustomAggregateLabel(dataItem, label, null, 8, -65534, 0);
		}

		//
		// Calculate colors and line widths for each dataset and generate the legend
		//
		internal virtual void prepareDataSets()
		{
			// Replaces each dataset's -1 settings with defaults: an automatic data color, the
			// layer border for edges, half-tone shadows, and the layer line width, then attaches
			// its renderer to the draw area.
			for (int i = 0; i < dataSets.Count; ++i)
			{
				DataSet ds = getDataSet(i);
				if (ds.DataColor == -1)
					ds.DataColor = chart.autoColor();
				chart.setColor(-65529, ds.DataColor);

				if (ds.EdgeColor == -1)
					ds.EdgeColor = borderColor;

				if (ds.ShadowColor == -1)
					ds.ShadowColor = chart.halfColor(ds.DataColor);

				// The shadow edge is derived from the edge color already resolved above, so this
				// step must stay after it.
				if (ds.ShadowEdgeColor == -1)
					ds.ShadowEdgeColor = chart.halfColor(ds.EdgeColor);

				if (ds.LineWidth == -1)
					ds.LineWidth = lineWidth;

				ds.Renderer.Attach(drawArea);
			}

			// The legend is left alone when legendOrder is 2 or the chart has no legend.
			if (legendOrder != 2)
			{
				if (chart.getLegend() != null)
					updateLegendItems();
			}
		}

		internal virtual void applyStaticColors()
		{
			// Reapplies the resolved colors to each dataset's renderer, setting the same chart
			// color slot as prepareDataSets before each.
			for (int i = 0; i < dataSets.Count; ++i)
			{
				DataSet ds = getDataSet(i);
				chart.setColor(-65529, ds.DataColor);
				ds.Renderer.ApplyColors(drawArea, ds.DataColor, ds.EdgeColor);
			}
		}

		//
		// Returns a private copy of the x data
		//
		internal double[] resolveXData(double[] values)
		{
			// If the chart hands back the caller's own array, it is copied so later changes by the
			// caller do not reach the layer; entries MathUtil.ReplaceInvalid rejects become
			// 1.7e+308.
			double[] r = chart.ReturnValues(values);
			if ((r != null) && (r == values))
				r = MathUtil.CopyArray(values);
			return MathUtil.ReplaceInvalid(r, 1.7e+308);
		}

		/// <summary>
		/// Legend text uses dataItem -1 and value 0, so fields that need an item are skipped and
		/// only dataset, group, layer and extra fields resolve.
		/// </summary>
		private string formatLegendText(TemplateParser parser, int dataSet)
		{
			string key;
			while ((key = parser.ParseDirective()) != null)
				applyDataFormat(parser, key, dataSet, -1, 0);
			return parser.ResolveArguments(formatter);
		}

		//
		// Functions used to combine data values
		//
		internal abstract class Combiner
		{
			/// <summary>
			/// Folds two values into one; callers get the starting identity as -Combine(-1.7e+308,
			/// 1.7e+308).
			/// </summary>
			internal abstract double Combine(double x, double y);

			protected Combiner()
			{
			}

			/// <summary>
			/// Folds a whole array into r, skipping missing values; a null or empty array returns r
			/// unchanged.
			/// </summary>
			internal double Combine(double[] values, double r)
			{
				if (!MathUtil.IsNullOrEmpty(values))
				{
					for (int i = 0; i < values.Length; ++i)
					{
						if (values[i] != 1.7e+308)
							r = Combine(r, values[i]);
					}
				}
				return r;
			}
		}

		private class MinCombiner : Combiner
		{
			internal override double Combine(double x, double y)
			{
				return Math.Min(x, y);
			}
		}

		private class MaxCombiner : Combiner
		{
			internal override double Combine(double x, double y)
			{
				return Math.Max(x, y);
			}
		}

		private class PositiveMinCombiner : Combiner
		{
			internal override double Combine(double x, double y)
			{
				// Smallest value above zero: a non-positive operand is ignored and two give
				// 1.7e+308, so Combine(-3, 5) is 5 and Combine(2, 5) is 2.
				if (x <= 0)
				{
					if (!(y <= 0))
						return y;
					return 1.7e+308;
				}
				if (y <= 0)
					return x;
				return Math.Min(x, y);
			}
		}

		private class NegativeMaxCombiner : Combiner
		{
			internal override double Combine(double x, double y)
			{
				// Largest value below zero: Combine(4, -2) is -2, Combine(-5, -1) is -1, and two
				// non-negative operands give -1.7e+308.
				if (x >= 0)
				{
					if (!(y >= 0))
						return y;
					return -1.7e+308;
				}
				if (y >= 0)
					return x;
				return Math.Max(x, y);
			}
		}

		//
		// Draws the legend key of a dataset as a chart object
		//
		internal class LegendSizeAdapter : ChartLayer
		{
			/// <summary>
			/// Size and drawing come from the legend of the chart owning the dataset's layer, read
			/// on each call.
			/// </summary>
			internal DataSet dataSet;

			internal LegendSizeAdapter(DataSet dataSet)
			{
				this.dataSet = dataSet;
			}

			internal LegendBox getLegend()
			{
				return dataSet.OwnerLayer.chart.getLegend();
			}

			internal override int Width()
			{
				return getLegend().getKeyWidth();
			}

			internal override int Height()
			{
				return getLegend().getKeyHeight();
			}

			internal override void Draw(DrawArea d, int x, int y)
			{
				// Draws the key in the dataset's data color.
				getLegend().drawKey(d, x, y, dataSet.DataColor, 0, null, null, -16777216);
			}
		}

		//
		// Formats legend texts for a dataset
		//
		internal class LegendLabelProvider : TextFormatter
		{
			private Layer layer;
			private int dataSetIndex;

			internal LegendLabelProvider(Layer layer, int dataSetIndex)
			{
				this.layer = layer;
				this.dataSetIndex = dataSetIndex;
			}

			/// <summary>
			/// Each call parses the given text anew and formats it for the stored dataset.
			/// </summary>
			internal override string Format(string text, int mode)
			{
				return layer.formatLegendText(new TemplateParser(text, mode), dataSetIndex);
			}
		}

		//
		// Drawing helper with clipping and x/y reflection support
		//
		internal class ClipRegion
		{
			/// <summary>
			/// Drawing wrapper for a possibly reversed layer: callers work in the layer's frame,
			/// and when swapped each x,y pair is exchanged before reaching drawArea.
			/// </summary>
			private DrawArea drawArea;
			private bool swapped;
			private int depthX;
			private int depthY;

			internal ClipRegion(DrawArea drawArea, bool swapped, int depthX, int depthY)
			{
				this.drawArea = drawArea;
				this.swapped = swapped;
				this.depthX = depthX;
				this.depthY = depthY;
			}

			//
			// Set a specified clipping rect. Returns the old clip rect.
			//
			internal virtual int[] SetClip(int x, int y, int w, int h)
			{
				// Intersects the new rectangle with the current clip, turning w and h into
				// inclusive edges, so x 10 with w 5 ends at 14; the old rectangle is returned for
				// RestoreClip.
				int[] oldClipRect = drawArea.GetClipRect();
				if (swapped)
				{
					// Swapped layers clip with x and y exchanged, widths included.
					drawArea.setClipRect(Math.Max(oldClipRect[0], y), Math.Max(oldClipRect[1], x),
						Math.Min(oldClipRect[2], y + h - 1), Math.Min(oldClipRect[3], x + w - 1));
				}
				else
				{
					drawArea.setClipRect(Math.Max(oldClipRect[0], x), Math.Max(oldClipRect[1], y),
						Math.Min(oldClipRect[2], x + w - 1), Math.Min(oldClipRect[3], y + h - 1));
				}
				return oldClipRect;
			}

			//
			// Restore a clipping rect
			//
			internal virtual void RestoreClip(int[] clipRect)
			{
				drawArea.setClipRect(clipRect[0], clipRect[1], clipRect[2], clipRect[3]);
			}

			//
			// Draws a line, with reflection support
			//
			internal virtual void DrawLine(double x1, double y1, double x2, double y2, int color, int lineWidth)
			{
				if (swapped)
				{
					double t = x1; x1 = y1; y1 = t;
					t = x2; x2 = y2; y2 = t;
				}
				drawArea.line(x1, y1, x2, y2, color, lineWidth);
			}

			internal virtual void Refresh()
			{
				drawArea.Refresh();
			}

			internal virtual void DrawRectangle(double x1, double y1, double x2, double y2, int color, int edgeColor)
			{
				if (swapped)
				{
					double t = x1; x1 = y1; y1 = t;
					t = x2; x2 = y2; y2 = t;
				}
				drawArea.DrawRectangle(x1, y1, x2, y2, color, edgeColor);
			}

			internal virtual void DrawLine(double x1, double y1, double x2, double y2, int color)
			{
				DrawLine(x1, y1, x2, y2, color, 1);
			}

			//
			// Draws a polygon, with reflection support
			//
			internal virtual void DrawPolygon(double[] x, double[] y, int edgeColor, int fillColor)
			{
				if (swapped)
				{
					drawArea.polygon(y, x, edgeColor, fillColor);
					return;
				}
				drawArea.polygon(x, y, edgeColor, fillColor);
			}

			internal void DrawLineObjects(LineObj a, LineObj b, int p0, int p1, int p2, int p3, int p4, int p5,
				int p6, int p7)
			{
				drawArea.DrawLine(swapped, a, b, p0, p1, p2, p3, p4, p5, p6, p7);
			}

			//
			// Draws a rectangle, with reflection support
			//
			internal virtual void DrawRect(int x1, int y1, int x2, int y2, int edgeColor, int fillColor, int raisedEffect)
			{
				if (swapped)
				{
					int t = x1; x1 = y1; y1 = t;
					t = x2; x2 = y2; y2 = t;
				}
				drawArea.rect(x1, y1, x2, y2, edgeColor, fillColor, raisedEffect);
			}

			//
			// Draws a 3D surface, with reflection support
			//
			internal virtual void DrawSurface(int x1, int y1, int x2, int y2, int edgeColor, int fillColor)
			{
				int t;
				if (swapped)
				{
					t = x1; x1 = y1; y1 = t;
					t = x2; x2 = y2; y2 = t;
				}

				// The two depths also swap roles when the layer is swapped.
				int ltd = swapped ? depthY : depthX;
				int rbd = swapped ? depthX : depthY;
				drawArea.surface(x1, y1, x2, y2, ltd, rbd, edgeColor, fillColor);
			}

			//
			// Draw a filled 3D depth face, with reflection support
			//
			internal void DrawDepthFace(double x1, double y1, double brightness1, double x2, double y2,
				double brightness2, int color)
			{
				double t;
				if (swapped)
				{
					t = x1; x1 = y1; y1 = t;
					t = x2; x2 = y2; y2 = t;
				}

				int ltd = swapped ? depthY : depthX;
				int rbd = swapped ? depthX : depthY;

				// Builds a four-point face from the edge x1,y1 to x2,y2 pushed back by the depth,
				// right by ltd and up by rbd: depths 8 and 6 turn point 100,50 into 108,44.
				double[] x = new double[4];
				double[] y = new double[4];
				x[0] = x1; y[0] = y1;
				x[1] = x1 + ltd; y[1] = y1 - rbd;
				x[2] = x2 + ltd; y[2] = y2 - rbd;
				x[3] = x2; y[3] = y2;

				// Equal brightness fills one shaded polygon; otherwise the face is split along the
				// diagonal from point 0 to point 2 into two triangles shaded from brightness1 to
				// brightness2.
				if (brightness1 == brightness2)
				{
					int color2 = drawArea.adjustBrightness(drawArea.getARGBColor(color), brightness1);
					drawArea.DrawPolygonArrays(x, y, color2);
					if ((color != color2) && ((color2 & 0xFFFF0000L) == 0xFFFE0000L))
						drawArea.SetEdgeColor(color2);
				}
				else
				{
					drawArea.DrawPolygonCoords(x[0], y[0], brightness1, x[1], y[1], brightness1, x[2], y[2],
						brightness2, color);
					drawArea.DrawPolygonCoords(x[0], y[0], brightness1, x[2], y[2], brightness2, x[3], y[3],
						brightness2, color);
				}
			}

			//
			// Test if two colors are different
			//
			internal bool IsColorDifferent(int color1, int color2)
			{
				// Unequal codes are compared again as ARGB, so two codes for the same ARGB color
				// count as equal.
				if (color1 != color2)
					return drawArea.getARGBColor(color1) != drawArea.getARGBColor(color2);
				return false;
			}
		}

		//
		// Compares an array index by its value with a target value. NoValue sorts first.
		//
		private class IndexValueComparer : IComparer
		{
			private double[] values;

			internal IndexValueComparer(double[] values)
			{
				this.values = values;
			}

			public int Compare(object x, object y)
			{
				// Array.BinarySearch passes the array element, an index, as x and the target value
				// as y; missing coordinates sort below all others and equal each other.
				double r1 = values[(int)x];
				double r2 = (double)y;
				if (r1 == 1.7e+308)
					return (r2 == 1.7e+308) ? 0 : -1;
				if (r2 != 1.7e+308)
					return Math.Sign(r1 - r2);
				return 1;
			}
		}
	}
}
