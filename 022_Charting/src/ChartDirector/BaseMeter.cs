using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using Charting;

namespace ChartDirector {
    /// <summary>
    /// Base class for all types of meters.
    /// </summary>
    public abstract class BaseMeter : BaseChart {

	// Marks a parameter that was not given
	private const double NoValue = 1.7e308;

	//
	// Axis scale
	//
	internal double LowerLimit;
	/// <summary>
	/// setScale stores limits in the order given, so LowerLimit can be greater than UpperLimit.
	/// </summary>
	internal double UpperLimit;
	internal int LabelOffset;

	// The line width of the axis
	internal int AxisWidth;

	// The axis color
	internal int AxisColor;

	// The font used to draw the labels on the meter
	internal TextBoxImpl LabelStyle;

	// Ticks

	// The length of the tick, measured in pixels
	internal int MajorTickLength;
	internal int MinorTickLength;
	internal int MicroTickLength;

	// The line width of the ticks
	internal int MajorTickWidth;
	internal int MinorTickWidth;
	internal int MicroTickWidth;

	// The color of the tick
	internal int MajorTickColor;
	internal int MinorTickColor;
	internal int MicroTickColor;

	//
	// Labels
	//
	internal SortedList Labels;
	internal bool LabelInside;

    /// <summary>
    /// Construct a BaseMeter object.
    /// </summary>
    /// <param name="width">width of the meter in pixels.</param>
    /// <param name="height">height of the meter in pixels.</param>
    /// <param name="bgColor">background color (use Transparent for transparent background.</param>
    /// <param name="edgeColor">border color (use Transparent for no border).</param>
    /// <param name="raisedEffect">whether the meter should have a glass like raised effect or not</param>
	internal BaseMeter(int width, int height, int bgColor, int edgeColor, int raisedEffect) {
	    setSize(width, height);
	    setBackground(bgColor, edgeColor, raisedEffect);

	    //default scale
	    this.Labels = new SortedList();
	    // Defaults are a 0 to 100 scale with no labels or ticks until setScale or addLabel adds
	    // them.
	    this.LabelInside = true;
	    this.LabelOffset = 0;
	    this.LowerLimit = 0;
	    this.UpperLimit = 100;

	    this.AxisWidth = 1;
	    this.AxisColor = -65535;

	    this.LabelStyle = new TextBoxImpl();

	    // The tick lengths -10, -6 and -3 follow the 1 : 0.6 : 0.3 ratio used by
	    // setTickLength(int).
	    this.MajorTickLength = -10;
	    this.MinorTickLength = -6;
	    this.MicroTickLength = -3;
	    this.MajorTickWidth = 1;
	    this.MinorTickWidth = 1;
	    this.MicroTickWidth = 1;

	    this.MajorTickColor = -65535;
	    this.MinorTickColor = -65535;
	    this.MicroTickColor = -65535;
	}

	/// <summary>
	/// Abstract method to create a MeterPointer object
	/// </summary>
	/// <param name="fillColor">Color for filling the pointer</param>
	/// <param name="edgeColor">Color for the pointer's edge</param>
	/// <param name="value">Pointer's value</param>
	/// <returns>A MeterPointer object.</returns>
	internal abstract MeterPointer CreatePointer(double value, int fillColor, int edgeColor);

	/// <summary>
	/// Add a pointer to the meter
	/// </summary>
	/// <param name="value">the value of the pointer</param>
	/// <param name="fillColor">the color used for filling the pointer</param>
	/// <param name="edgeColor">the color for the edge of the pointer</param>
	/// <returns></returns>
	public virtual MeterPointer addPointer(double value, int fillColor, int edgeColor) {
	    // -1 means the edge takes the fill color.
	    if (edgeColor == -1) edgeColor = fillColor;

	    // Create the pointer
	    MeterPointer pointer = CreatePointer(MathUtil.ValueOrDefault(value, 0), fillColor, edgeColor);

	    // Put the pointer on the chart
	    AddDrawObject(pointer);
	    // The pointer is returned after being added, so the caller can still change its shape,
	    // colors or position.
	    return pointer;
	}

	/// <summary>
	/// Add a pointer to the meter
	/// </summary>
	/// <param name="value">the value of the pointer</param>
	/// <param name="fillColor">the color used for filling the pointer</param>
	/// <returns></returns>
	public virtual MeterPointer addPointer(double value, int fillColor) {
	    // Passing -1 makes the edge match the fill.
	    return addPointer(value, fillColor, -1);
	}

	/// <summary>
	/// Add a pointer to the meter with default settings.
	/// </summary>
	/// <param name="value">the value of the pointer</param>
	/// <returns></returns>
	public virtual MeterPointer addPointer(double value) {
	    return addPointer(value, -65535, -1);
	}

	//
	// Abstract method to map a value to its coordinate on the meter.
	//
	internal abstract double ScaleValue(double v);

	/// <summary>
	/// Set the scale (upper and lower axis limit and the major and minor tick incrementations) of the meter.
	/// The axis upper and lower limits define the range for value on the meter. For example, if the axis
	/// lower/upper limit is set to 0 and 100 respectively, then meter can only be used to display values
	/// from 0 and 100.
	/// 
	/// <para>ChartDirector will automatic create a major and a minor tick for each major and minor tick
	/// incrementation respectively, so users can normally skip calling the addTick method unless special
	/// ticks are needed.</para>
	/// </summary>
	/// <param name="lowerLimit">The lower axis limit.</param>
	/// <param name="upperLimit">The upper axis limit.</param>
	/// <param name="majorTickInc">The major tick incrementation, or 0 for no tick at all.</param>
	/// <param name="minorTickInc">The minor tick incrementation, or 0 for no minor tick.</param>
	/// <param name="microTickInc">The micro tick incrementation, or 0 for no micro tick.</param>
	public virtual void setScale(double lowerLimit, double upperLimit, double majorTickInc, 
	    double minorTickInc, double microTickInc) {
	    // Equal limits would give the scale zero span. The call is ignored, and the previous
	    // limits and labels remain.
	    if (lowerLimit == upperLimit) return;

	    // Set the axis limits
	    LowerLimit = lowerLimit;
	    UpperLimit = upperLimit;

	    // A zero or unset major increment keeps the existing labels and changes only the limits.
	    // Otherwise all labels, custom ones included, are replaced by generated ticks.
	    if ((majorTickInc != 0) && (majorTickInc != NoValue)) {
		Labels.Clear();

		// Determine the axis direction
		if (lowerLimit > upperLimit) {
		    // Only the local copies are swapped. The tick loops therefore always run upwards,
		    // while LowerLimit and UpperLimit keep the caller's order.
		    double temp = lowerLimit;
		    lowerLimit = upperLimit;
		    upperLimit = temp;
		}

		// Increments are taken as absolute values and floored to a fraction of the range, which
		// caps the number of ticks. For 0 to 100, a major increment of 0.01 becomes max(0.05,
		// 0.01) = 0.05, about 2001 major ticks. The minor and micro floors are range/10000 and
		// range/50000.
		majorTickInc = Math.Max((upperLimit - lowerLimit) / 2000, Math.Abs(majorTickInc));

		if ((minorTickInc != 0 && minorTickInc != NoValue)) {
		    minorTickInc = Math.Max((upperLimit - lowerLimit) / 10000,  Math.Abs(minorTickInc));
		}

		if ((microTickInc != 0 && microTickInc != NoValue)) {
		    microTickInc = Math.Max((upperLimit - lowerLimit) / 50000, Math.Abs(microTickInc));
		}
	
		// This is a fudge factor to to avoid issues with precision
		double fudge_factor = majorTickInc * 0.0001;

		// The tolerance is majorTickInc * 0.0001, e.g. 0.001 for an increment of 10. Repeated
		// addition can land slightly past the upper limit. With 0 to 100 by 10, the end is raised
		// to 100.001 so the tick at 100 is still added. For a reversed meter the end is lowered
		// instead.
		double upper = upperLimit;
		if (IsReversed())
		    upper -= fudge_factor;
		else
		    upper += fudge_factor;

		for (double m = lowerLimit; m <= upper; m = m + majorTickInc) {
		    // Major tick
		    addLabel(m, Chart.MajorTick);

		    if ((minorTickInc != 0) && (minorTickInc != NoValue)) {
			// Minor ticks run from the major tick up to just before the next major tick or the
			// upper limit, so they never replace a major label at the same key. For major 10 and
			// minor 2 starting at 90, minor ticks land at 92, 94, 96 and 98. The n == m step adds
			// no minor tick but still seeds the micro loop.
			for (double n = m; n < Math.Min(upperLimit, m + majorTickInc) - fudge_factor; n += minorTickInc) {
								// Minor ticks
				if (n != m) addLabel(n, Chart.MinorTick);

				if ((microTickInc != 0) && (microTickInc != NoValue)) {
				    // Micro ticks start one step after n and stop short of the next minor tick or
				    // the upper limit, so the tick at n is not overwritten. With minor 2 and micro
				    // 0.5 after 90, they land at 90.5, 91 and 91.5.
				    for (double l = n + microTickInc; l < Math.Min(upperLimit, n + minorTickInc) - fudge_factor; l += microTickInc) {
						// Micro ticks
					addLabel(l, Chart.MicroTick);
				    }
				}
			    }
			}
		    }
		}
	}

	/// <summary>
	/// Set the scale (upper and lower axis limit and the major and minor tick incrementations) of the meter.
	/// </summary>
	/// <param name="lowerLimit">The lower axis limit.</param>
	/// <param name="upperLimit">The upper axis limit.</param>
	/// <param name="majorTickInc">The major tick incrementation, or 0 for no tick at all.</param>
	/// <param name="minorTickInc">The minor tick incrementation, or 0 for no minor tick.</param>
	public virtual void setScale(double lowerLimit, double upperLimit, double majorTickInc, 
	    double minorTickInc) {
	    setScale(lowerLimit, upperLimit, majorTickInc, minorTickInc, 0);
	}

	/// <summary>
	/// Set the scale (upper and lower axis limit and the major tick incrementation) of the meter.
	/// </summary>
	/// <param name="lowerLimit">The lower axis limit.</param>
	/// <param name="upperLimit">The upper axis limit.</param>
	/// <param name="majorTickInc">The major tick incrementation, or 0 for no tick at all.</param>
	public virtual void setScale(double lowerLimit, double upperLimit, double majorTickInc) {
	    setScale(lowerLimit, upperLimit, majorTickInc, 0, 0);
	}

	/// <summary>
	/// Set the scale (upper and lower axis limit and the major tick incrementation) of the meter.
	/// </summary>
	/// <param name="lowerLimit">The lower axis limit.</param>
	/// <param name="upperLimit">The upper axis limit.</param>
	public virtual void setScale(double lowerLimit, double upperLimit) {
	    setScale(lowerLimit, upperLimit, 0, 0, 0);
	}

	/// <summary>
	/// Set the scale (upper and lower axis limit and the major tick incrementation) of the meter.
	/// </summary>
	/// <param name="lowerLimit">The lower axis limit.</param>
	/// <param name="upperLimit">The upper axis limit.</param>
	/// <param name="labels">The labels on the axis.</param>
	public virtual void setScale(double lowerLimit, double upperLimit, string[] labels) {
	    if (lowerLimit == upperLimit) return;

	    // Set the axis limits
	    LowerLimit = lowerLimit;
	    UpperLimit = upperLimit;
	    // Unlike the numeric-increment overload, this always clears previous labels and ticks,
	    // even when labels is null.
	    this.Labels.Clear();

	    if (labels != null) {
		// Labels are spread evenly from lowerLimit, normally with the last one at upperLimit: 5
		// labels over 0 to 100 land at 0, 25, 50, 75 and 100. When IsReversed is true, the range
		// is split into Length steps instead, giving 0, 20, 40, 60 and 80.
		double d = IsReversed() ? labels.Length : labels.Length - 1;
		// Math.Max keeps the divisor at least 1. A single label (d = 0) then sits at lowerLimit
		// without a division by zero, and an empty array (d = -1) adds nothing.
		double interval = (upperLimit - lowerLimit) / Math.Max(1, d);
		// Empty or null entries remove their position through addLabel, so they leave no tick.
		for (int i = 0; i < labels.Length; ++i)
		    addLabel(lowerLimit + interval * i, labels[i]);
	    }
	}

	/// <summary>
	/// Set the scale (upper and lower axis limit and the major tick incrementation) of the meter.
	/// </summary>
	/// <param name="lowerLimit">The lower axis limit.</param>
	/// <param name="upperLimit">The upper axis limit.</param>
	/// <param name="labels">The label for the minor tick.</param>
	/// <param name="formatString">The format for the label of the ticks.</param>
	public virtual void setScale(double lowerLimit, double upperLimit, double[] labels, string formatString) {
	    if (lowerLimit == upperLimit) return;

	    // Set the axis limits
	    LowerLimit = lowerLimit;
	    UpperLimit = upperLimit;
	    this.Labels.Clear();

	    if (labels != null) {
		// Without a format, numbers use the "{value|P4}" template. The check also guarantees that
		// formatString[0] below is valid.
		if (String.IsNullOrEmpty(formatString))
		    formatString = "{value|P4}";

		double d = IsReversed() ? labels.Length : labels.Length - 1;
		double interval = (upperLimit - lowerLimit) / Math.Max(1, d);
		for (int i = 0; i < labels.Length; ++i) {
		    // Sentinel entries: -1.7e308 places a minor tick, -1.6e308 a micro tick, and 1.7e308
		    // leaves the position empty. Every other entry is formatted as a number.
		    if (labels[i] == -1.7e308)
			addLabel(lowerLimit + interval * i, Chart.MinorTick);
		    else if (labels[i] == -1.6e308)
			addLabel(lowerLimit + interval * i, Chart.MicroTick);
		    else if (labels[i] != 1.7e308) {
			string tmp = formatValue(formatString, labels[i]);
			// A formatted negative number begins with '-', which DrawLabels would read as the
			// minor-tick marker and strip. The leading space keeps the dash as text. When the
			// format itself starts with '-', the dash is meant as a marker and is left alone.
			if ((tmp.Length > 0) && (tmp[0] == '-') && (formatString[0] != '-'))
			    tmp = " " + tmp;
			addLabel(lowerLimit + interval * i, tmp);
		    }
		}
	    }
	}

	/// <summary>
	/// Set the scale (upper and lower axis limit and the major tick incrementation) of the meter.
	/// </summary>
	/// <param name="lowerLimit">The lower axis limit.</param>
	/// <param name="upperLimit">The upper axis limit.</param>
	/// <param name="labels">The label for the minor tick.</param>
	public virtual void setScale(double lowerLimit, double upperLimit, double[] labels) {
	    setScale(lowerLimit, upperLimit, labels, null);
	}

    /// <summary>
    /// [Deprecated] Set the scale (upper and lower axis limit and the major tick incrementation) of the meter.
    /// </summary>
    /// <param name="lowerLimit">The lower axis limit.</param>
    /// <param name="upperLimit">The upper axis limit.</param>
    /// <param name="labels">The label for the minor tick.</param>
    /// <remarks>This method is deprecated. Use setScale instead.</remarks>
    public virtual void setScale2(double lowerLimit, double upperLimit, string[] labels) {
        setScale(lowerLimit, upperLimit, labels);
    }

    /// <summary>
    /// [Deprecated] Set the scale (upper and lower axis limit and the major tick incrementation) of the meter.
    /// </summary>
    /// <param name="lowerLimit">The lower axis limit.</param>
    /// <param name="upperLimit">The upper axis limit.</param>
    /// <param name="labels">The labels on the axis.</param>
    /// <param name="formatString">The format for the labels of the ticks.</param>
    /// <remarks>This method is deprecated. Use setScale instead.</remarks>
    public virtual void setScale3(double lowerLimit, double upperLimit, double[] labels, string formatString) {
        setScale(lowerLimit, upperLimit, labels, formatString);
    }

    /// <summary>
    /// [Deprecated] Set the scale (upper and lower axis limit and the major tick incrementation) of the meter.
    /// </summary>
    /// <param name="lowerLimit">The lower axis limit.</param>
    /// <param name="upperLimit">The upper axis limit.</param>
    /// <param name="labels">The label for the minor tick.</param>
    /// <remarks>This method is deprecated. Use setScale instead.</remarks>
    public virtual void setScale3(double lowerLimit, double upperLimit, double[] labels) {
        setScale(lowerLimit, upperLimit, labels, null);
    }

	/// <summary>
	/// The base meter is never reversed. An override changes the end tolerance of generated ticks
	/// and the spacing of label arrays in setScale.
	/// </summary>
	internal virtual bool IsReversed() { return false; }

	/// <summary>
	/// Add a label at the specified position. The label should be equal to an empty string if the
	/// position does not need a label, "-" if the position has a tick, or ":" if the position has
	/// an small tick.
	/// </summary>
	/// <param name="pos">The position of the label.</param>
	/// <param name="label">The label of the label.</param>
	public virtual void addLabel(double pos, string label) {
	    // Positions are exact double keys. A label at an existing position replaces it, and an
	    // empty or null label removes the position and its tick.
	    if (String.IsNullOrEmpty(label))
		Labels.Remove(pos);
	    else
		Labels[pos] = label;
	}

	/// <summary>
	/// Gets the label at the specified position.
	/// </summary>
	/// <param name="i">The position of the label.</param>
	/// <returns></returns>
	public virtual string getLabel(double i) { return (string)Labels[i]; }

	/// <summary>
	/// Gets all positions that are equipped with ticks or labels.
	/// </summary>
	/// <returns></returns>
	public virtual double[] getTicks() { 
	    // Keys come out in ascending order, so ticks are drawn from the lowest value up whatever
	    // the axis direction.
	    double[] ticks = new double[Labels.Count];
	    Labels.Keys.CopyTo(ticks, 0);
	    return ticks;
	}

	/// <summary>
	/// Set the font and font color of the labelling of the meter.
	/// </summary>
	/// <param name="font">The font.</param>
	/// <param name="fontSize">The font size (in pixels).</param>
	/// <param name="fontColor">The font color.</param>
	/// <param name="fontAngle">The font angle in degree.</param>
	/// <returns></returns>
	public virtual TextBox setLabelStyle(string font, double fontSize, int fontColor, double fontAngle) {
	    LabelStyle.FontName = font;
	    // A negative size keeps the current font height, and the shorter overloads pass -1 for it.
	    // Name, color and angle are always replaced.
	    if (fontSize >= 0)
		LabelStyle.FontHeight = fontSize;
	    LabelStyle.FontColor = fontColor;
	    LabelStyle.FontAngle = fontAngle;
	    return LabelStyle;
	}

	/// <summary>
	/// Set the font and font color of the labelling of the meter.
	/// </summary>
	/// <param name="font">The font.</param>
	/// <param name="fontSize">The font size (in pixels).</param>
	/// <param name="fontColor">The font color.</param>
	/// <returns></returns>
	public virtual TextBox setLabelStyle(string font, double fontSize, int fontColor) {
	    return setLabelStyle(font, fontSize, fontColor, 0);
	}

	/// <summary>
	/// Set the font and font color of the labelling of the meter.
	/// </summary>
	/// <param name="font">The font.</param>
	/// <param name="fontSize">The font size (in pixels).</param>
	/// <returns></returns>
	public virtual TextBox setLabelStyle(string font, double fontSize) {
	    return setLabelStyle(font, fontSize, -65534, 0);
	}

	/// <summary>
	/// Set the font and font color of the labelling of the meter.
	/// </summary>
	/// <param name="font">The font.</param>
	/// <returns></returns>
	public virtual TextBox setLabelStyle(string font) {
	    return setLabelStyle(font, -1, -65534, 0);
	}

	/// <summary>
	/// Set the font and font color of the labelling of the meter.
	/// </summary>
	/// <returns></returns>
	public virtual TextBox setLabelStyle() {
	    return setLabelStyle(Font.arial, -1, -65534, 0);
	}

	/// <summary>
	/// Sets the position of the labels.
	/// </summary>
	/// <param name="labelInside">Whether the label should be inside the meter.</param>
	/// <param name="labelOffset">The distance between the label and its position, measured in pixels.</param>
	public virtual void setLabelPos(bool labelInside, int labelOffset) {
	    this.LabelInside = labelInside;
        this.LabelOffset = labelOffset;
	}

	/// <summary>
	/// Sets the position of the labels.
	/// </summary>
	/// <param name="labelInside">Whether the label should be inside the meter.</param>
	public virtual void setLabelPos(bool labelInside) {
	    setLabelPos(labelInside, 0);
	}

	/// <summary>
	/// Sets the format of the axis label when using LinearMeter.
	/// </summary>
	/// <param name="formatString">Describes the format by using tokens.</param>
	public virtual void setLabelFormat(string formatString) { LabelStyle.Text = formatString; }

	/// <summary>
	/// Sets the length of the ticks when using LinearMeter.
	/// </summary>
	/// <param name="majorLen">The length of the major ticks in pixels, can be positive, negative, or 0.</param>
	/// <param name="minorLen">The length of the minor ticks in pixels, can be positive, negative, or 0.</param>
	/// <param name="microLen">The length of the micro ticks in pixels, can be positive, negative, or 0.</param>
	public virtual void setTickLength(int majorLen, int minorLen, int microLen) {
	    MajorTickLength = majorLen;
	    MinorTickLength = minorLen;
	    MicroTickLength = microLen;
	}

	/// <summary>
	/// Sets the length of the ticks of LinearMeter.
	/// </summary>
	/// <param name="majorLen">The length of the major ticks in pixels, can be positive, negative, or 0.</param>
	/// <param name="minorLen">The length of the minor ticks in pixels, can be positive, negative, or 0.</param>
	public virtual void setTickLength(int majorLen, int minorLen) {
	    // Without a micro length, it is half the minor length: minor -6 gives micro -3.
	    setTickLength(majorLen, minorLen, (int)MathUtil.Round(minorLen * 0.5));
	}

	/// <summary>
	/// Sets the length of the ticks of LinearMeter.
	/// </summary>
	/// <param name="majorLen">The length of the major ticks in pixels, can be positive, negative, or 0.</param>
	public virtual void setTickLength(int majorLen) {
	    // Minor and micro lengths are 0.6 and 0.3 of the major length. -10 gives -6 and -3, the
	    // same as the constructor defaults.
	    setTickLength(majorLen, (int)MathUtil.Round(majorLen * 0.6), (int)MathUtil.Round(majorLen * 0.3));
	}

	/// <summary>
	/// Sets the line width of the ticks and axis on the meter.
	/// </summary>
	/// <param name="axisWidth">The width of the main axis in pixels.</param>
	/// <param name="majorTickWidth">The width of the major ticks in pixels.</param>
	/// <param name="minorTickWidth">The width of the minor ticks in pixels.</param>
	/// <param name="microTickWidth">The width of the micro ticks in pixels.</param>
	public virtual void setLineWidth(int axisWidth, int majorTickWidth, int minorTickWidth, int microTickWidth) {
	    this.AxisWidth = axisWidth;
	    this.MajorTickWidth = majorTickWidth;
	    this.MinorTickWidth = minorTickWidth;
	    this.MicroTickWidth = microTickWidth;
	}

	/// <summary>
	/// Sets the line width of the ticks and axis on the meter.
	/// </summary>
	/// <param name="axisWidth">The width of the main axis in pixels.</param>
	/// <param name="majorTickWidth">The width of the major ticks in pixels.</param>
	/// <param name="minorTickWidth">The width of the minor ticks in pixels.</param>
	public virtual void setLineWidth(int axisWidth, int majorTickWidth, int minorTickWidth) {
	    setLineWidth(axisWidth, majorTickWidth, minorTickWidth, 1);
	}

	/// <summary>
	/// Sets the line width of the ticks and axis on the meter.
	/// </summary>
	/// <param name="axisWidth">The width of the main axis in pixels.</param>
	/// <param name="majorTickWidth">The width of the major ticks in pixels.</param>
	public virtual void setLineWidth(int axisWidth, int majorTickWidth) {
	    setLineWidth(axisWidth, majorTickWidth, 1, 1);
	}

	/// <summary>
	/// Sets the line width of the ticks and axis on the meter.
	/// </summary>
	/// <param name="axisWidth">The width of the main axis in pixels.</param>
	public virtual void setLineWidth(int axisWidth) {
	    setLineWidth(axisWidth, 1, 1, 1);
	}

    /// <summary>
    /// Sets the colors of the main axis of the meter, and the color of the tick labels.
    /// </summary>
    /// <param name="axisColor">The color of the axis on the meter.</param>
    /// <param name="labelColor">The color used for the label. Use -1 to keep the current color.</param>
    /// <param name="tickColor">The color for each tick. Use -1 to keep the current colors.
    /// </param>
	public virtual void setMeterColors(int axisColor, int labelColor, int tickColor) {
	    // The axis color is always replaced; only the label and tick colors accept -1 to keep
	    // their current value.
	    this.AxisColor = axisColor;
	    if (labelColor != -1)
		LabelStyle.FontColor = labelColor;
	    // One tick color is applied to all three tick kinds.
	    if (tickColor != -1)
		MicroTickColor = MinorTickColor = MajorTickColor = tickColor;
	}

	/// <summary>
	/// Sets the colors of the main axis of the meter and the color of the tick labels.
	/// The colors of the ticks are kept.
	/// </summary>
	/// <param name="axisColor">The color of the axis on the meter.</param>
	/// <param name="labelColor">The color used for the label. Use -1 to keep the current color.</param>
	public virtual void setMeterColors(int axisColor, int labelColor) {
	    setMeterColors(axisColor, labelColor, -1);
	}

	/// <summary>
	/// Sets the color of the main axis of the meter. The colors of the labels and ticks are kept.
	/// </summary>
	/// <param name="axisColor">The color of the axis on the meter.</param>
	public virtual void setMeterColors(int axisColor) {
	    setMeterColors(axisColor, -1, -1);
	}

    /// <summary>
    /// Adds a color scale to the meter.
    /// </summary>
    /// <param name="colorStops">The color stops, as pairs of value and color.
    /// </param>
    /// <param name="startPos">The starting position (in pixels).</param>
    /// <param name="startWidth">The width at the starting position (in pixels).</param>
    /// <param name="endPos">The ending position (in pixels).</param>
    /// <param name="endWidth">The width at the ending position (in pixels).</param>
    /// <param name="edgeColor">The color for the edge of the color band.</param>
	public virtual void addColorScale(double[] colorStops, int startPos, int startWidth, 
	    int endPos, int endWidth, int edgeColor) {

	    // At least three entries are needed to describe one band; a null or shorter array adds
	    // nothing.
	    if ((colorStops == null) || (colorStops.Length < 3))
		return;

	    // Allows for the case where the colorStops array do not have the same colors for the 
	    // start and end of each band.
	    if (colorStops.Length % 2 == 1) {
		// An odd-length array lists shared boundaries: value, color, value, color, ..., value. It
		// is expanded to one start, color, end, color group per band. [0, c1, 50, c2, 100] becomes
		// [0, c1, 50, c1, 50, c2, 100, c2], of length 5 * 2 - 2 = 8.
		double[] colorStops2 = new double[colorStops.Length * 2 - 2];
		for (int i = 0, j = 0; i + 2 < colorStops.Length; i += 2) {
		    colorStops2[j++] = colorStops[i];
		    colorStops2[j++] = colorStops[i + 1];
		    colorStops2[j++] = colorStops[i + 2];
		    colorStops2[j++] = colorStops[i + 1];
		}
		colorStops = colorStops2;
	    }

	    // The band gets z-order 4095, which is below the 8191 passed to the first DrawLayers call
	    // in PrepareDrawing.
	    AddDrawObject(CreateColorScale(colorStops, startPos, startWidth, endPos, endWidth, edgeColor)).setZOrder(4095);
	}
	
	/// <summary>
	/// Adds a color scale to the meter.
	/// </summary>
	/// <param name="colorStops">The color stops, as pairs of value and color.
	/// </param>
	/// <param name="startPos">The starting position (in pixels).</param>
	/// <param name="startWidth">The width at the starting position (in pixels).</param>
	/// <param name="endPos">The ending position (in pixels).</param>
	/// <param name="endWidth">The width at the ending position (in pixels).</param>
	public virtual void addColorScale(double[] colorStops, int startPos, int startWidth, 
	    int endPos, int endWidth) {
	    addColorScale(colorStops, startPos, startWidth, endPos, endWidth, -1);
	}

	/// <summary>
	/// Adds a color scale to the meter.
	/// </summary>
	/// <param name="colorStops">The color stops, as pairs of value and color.
	/// </param>
	/// <param name="startPos">The starting position (in pixels).</param>
	/// <param name="startWidth">The width at the starting position (in pixels).</param>
	/// <param name="endPos">The ending position (in pixels).</param>
	public virtual void addColorScale(double[] colorStops, int startPos, int startWidth, 
	    int endPos) {
	    addColorScale(colorStops, startPos, startWidth, endPos, ColorScale.AutoValue, -1);
	}

	/// <summary>
	/// Adds a color scale to the meter.
	/// </summary>
	/// <param name="colorStops">The color stops, as pairs of value and color.
	/// </param>
	/// <param name="startPos">The starting position (in pixels).</param>
	/// <param name="startWidth">The width at the starting position (in pixels).</param>
	public virtual void addColorScale(double[] colorStops, int startPos, int startWidth) {
	    addColorScale(colorStops, startPos, startWidth, ColorScale.AutoValue, ColorScale.AutoValue, -1);
	}

	/// <summary>
	/// Adds a color scale to the meter.
	/// </summary>
	/// <param name="colorStops">The color stops, as pairs of value and color.
	/// </param>
	public virtual void addColorScale(double[] colorStops) {
	    addColorScale(colorStops, ColorScale.AutoValue, ColorScale.AutoValue, ColorScale.AutoValue, ColorScale.AutoValue, -1);
	}

	/// <summary>
	/// Abstract method to create a color scale.
	/// </summary>
	/// <param name="colorStops"></param>
	/// <param name="startPos"></param>
	/// <param name="startWidth"></param>
	/// <param name="endPos"></param>
	/// <param name="endWidth"></param>
	/// <param name="edgeColor"></param>
	/// <returns></returns>
	internal abstract ColorScale CreateColorScale(double[] colorStops, int startPos, int startWidth, 
	    int endPos, int endWidth, int edgeColor);

	/// <summary>
	/// Gets the pixel coordinate of the given data value on the meter.
	/// </summary>
	/// <param name="v">The data value.</param>
	/// <returns>The pixel coordinate.</returns>
	public virtual int getCoor(double v) { return (int)MathUtil.Round(ScaleValue(v)); }

	//
	// Format a value and insert it into the text of the format string
	//
	private string formatValue(string formatString, double value) {
	    // Chart.AutoLabel takes its template from setLabelFormat, stored in LabelStyle.Text. It
	    // falls back to the same default as setScale when none was set.
	    if (formatString.Equals(Chart.AutoLabel)) {
		formatString = LabelStyle.Text;
		if (String.IsNullOrEmpty(formatString))
		    formatString = "{value|P4}";
	    }

	    // parse the format string
	    TemplateParser parser = new TemplateParser(formatString, 0);
	    string token;
	    // Each "{" directive is replaced by the value formatted with that directive's own format.
	    // Remaining arguments are resolved afterwards.
	    while ((token = parser.ParseDirective()) != null) {
		if (token.Equals("{"))
		    parser.ReplaceRemainder(Formats.FormatValue(parser.GetTokenValue(), value));
	    }

	    return parser.ResolveArguments(Formats);
	}

	//
	// Draw the axis line of the meter.
	//
	internal abstract void DrawAxis(DrawArea d, int color, int width);

	//
	// Draw a single tick on the meter.
	//
	internal abstract void DrawTick(DrawArea d, double pos, int length, int width, int color);

	//
	// Draw a single tick label on the meter.
	//
	internal abstract void DrawLabel(DrawArea d, TextBoxImpl text, double pos);

	//
	// Draw the ticks on the meter.
	//
	internal virtual void DrawLabels(DrawArea d) {    
	    double[] ticks = getTicks();
	    for (int i = 0; i < ticks.Length; ++i) {
		string label = getLabel(ticks[i]);
		if (!String.IsNullOrEmpty(label)) {
		    char ch = label[0];
		    // The first character of a label picks the tick: '-' minor, ':' micro, '~' no tick,
		    // anything else major.
		    if (ch == '-')
			DrawTick(d, ticks[i], MinorTickLength, MinorTickWidth, MinorTickColor);
		    else if (ch == ':')
			DrawTick(d, ticks[i], MicroTickLength, MicroTickWidth, MicroTickColor);
		    else if (ch != '~')
			DrawTick(d, ticks[i], MajorTickLength, MajorTickWidth, MajorTickColor);
		
		    // A leading backslash escapes a marker character. For "\-5" a major tick is drawn
		    // above, because ch was still the backslash. Then ch becomes '-', so the next step
		    // strips only the backslash and "-5" is shown as text.
		    if (ch == '\\') {
			if (label.Length >= 2)
			    ch = label[1];
		    }

		    // Strips the one-character marker, or the escaping backslash, so it never appears in
		    // the text. A label that was only a marker, such as "-", becomes empty and draws just
		    // the tick.
		    if ((ch == '-') || (ch == '~') || (ch == ':'))
			label = label.Substring(1);

		    if (!String.IsNullOrEmpty(label)) {
			// Each label gets its own copy of the style because Text is overwritten here. Writing
			// into LabelStyle itself would replace the format set by setLabelFormat, which
			// formatValue reads back for Chart.AutoLabel.
			TextBoxImpl text = (TextBoxImpl)LabelStyle.Clone();
			// The label string is itself a template, formatted with the tick position as its
			// value.
			text.Text = formatValue(label, ticks[i]);
			DrawLabel(d, text, ticks[i]);
		    }
		}
	    }
	}

	internal override void LayoutElements() { }

	internal override void LayoutLegendContent() { }

	/// <summary>
	/// Order: first layer pass, then the axis line, then ticks and labels over it, then the second
	/// layer pass.
	/// </summary>
	internal override void PrepareDrawing() {
	    DrawLayers(8191);
	    DrawAxis(Canvas, AxisColor, AxisWidth);    
	    DrawLabels(Canvas);
	    DrawLayers(65534);
	}

	/// <summary>
	/// Meters produce no image map.
	/// </summary>
	internal override string BuildImageMap(string url, string queryFormat, string extraAttr, int offsetX, 
	    int offsetY) { return null; }
    

	// Internal class used for color scale
	internal abstract class ColorScale: DrawObj {
	    /// <summary>
	    /// Passed by the shorter addColorScale overloads for sizes that were not given.
	    /// </summary>
	    internal const int AutoValue = -2147483647;

	    protected ColorScale() {}
			}
    }

    /// <summary>
    /// Represents a pointer on the meter. MeterPointers are created using the BaseMeter.addPointer method.
    /// </summary>
    public abstract class MeterPointer : DrawObj {

	// Marks a parameter that was not given
	private const double NoValue = 1.7e308;

	internal int PointerType;
	internal int[] PointerCoordinates;
	internal int FillColor;
	internal int EdgeColor;
	internal double Position;
	internal double StartOffset;
	/// <summary>
	/// Both ratios start at 1 and keep their value when setShape receives NoValue.
	/// </summary>
	internal double WidthRatio = 1;
	internal double LengthRatio = 1;

	protected MeterPointer() {}

	//
	// Set the z-order of the pointer
	//
	public override void setZOrder(int z) { base.setZOrder(z); }

	/// <summary>
	/// Sets the colors of the pointer.
	/// </summary>
	/// <param name="fillColor">Specifies the color for filling the pointer.</param>
	/// <param name="edgeColor">The color used for the pointer edges. If this value is -1, the fill
	/// color is used for the edges.</param>
	public virtual void setColor(int fillColor, int edgeColor) {
	    // -1 makes the edge the same color as the fill.
	    if (edgeColor == -1) edgeColor = fillColor;

	    this.FillColor = fillColor;
	    this.EdgeColor = edgeColor;
	}

	/// <summary>
	/// Sets the color of the pointer, without any edge color.
	/// </summary>
	/// <param name="fillColor">Specifies the color for filling the pointer and edging.</param>
	public virtual void setColor(int fillColor) { setColor(fillColor, -1); }

	/// <summary>
	///  Changes the position of the pointer.
	/// </summary>
	/// <param name="value">Pointer's value.</param>
	public virtual void setPos(double value) { Position = value; }

	/// <summary>
	/// Sets the pointer's shape. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerType">The pre-defined shape.</param>
	/// <param name="lengthRatio">Specifies the size of the pointer as a ratio over the length of the straight part 
	/// of the linear meter's scale (so the size for the linear meter does not depend on its size but only on the 
	/// meter's scale), or the inner radius of the round scale for a round meter. Can be any number 
	/// greater than 0.</param>
	/// <param name="widthRatio">Specifies the size of the pointer as a ratio of the pointer's maximum width over 
	/// its basic width, where the maximum width is a predefined plain width (for linear meters) or angle 
	/// width (for round meters) for the pointer, and the basic width is specified by the lengthRatio 
	/// parameter.</param>
	public virtual void setShape(int pointerType, double lengthRatio, double widthRatio) {
	    this.PointerType = pointerType;
	    // NoValue keeps the current ratio.
	    if (lengthRatio != NoValue)
		this.LengthRatio = lengthRatio;
	    if (widthRatio != NoValue)
		this.WidthRatio = widthRatio;
	    // Choosing a built-in type drops any custom polygon so that the built-in shape is used.
	    // The int[] overloads leave PointerType unchanged.
	    this.PointerCoordinates = null;
	}

	/// <summary>
	/// Sets the pointer's shape. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerType">The pre-defined shape.</param>
	/// <param name="lengthRatio">Specifies the size of the pointer as a ratio over the length of the straight part 
	/// of the linear meter's scale (so the size for the linear meter does not depend on its size but only on the 
	/// meter's scale), or the inner radius of the round scale for a round meter. Can be any number 
	/// greater than 0.</param>
	public virtual void setShape(int pointerType, double lengthRatio) { 
	    setShape(pointerType, lengthRatio, NoValue);
	}

	/// <summary>
	/// Sets the pointer's shape. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerType">The pre-defined shape.</param>
	public virtual void setShape(int pointerType) { 
	    setShape(pointerType, NoValue, NoValue);
	}

	/// <summary>
	/// Sets the pointer's shape. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a 
	/// list of x, y coordinates where the origin of the coordinate system is located at the pivot of the 
	/// pointer, the positive direction of the coordinate system is pointing outwards from the pivot. For 
	/// example, [-1,10,0,0,1,10] defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.
	/// </param>
	/// <param name="lengthRatio">Specifies the size of the pointer as a ratio over the length of the straight part
	/// of the linear meter's scale (so the size for the linear meter does not depend on its size but only on the
	/// meter's scale), or the inner radius of the round scale for a round meter. Can be any number greater than
	/// 0.</param>
	/// <param name="widthRatio">Specifies the size of the pointer as a ratio of the shape coordinates. For 
	/// example, if the shape coordinates are [-1,0,0,-1,1,0], setting widthRatio to 0.5 will make the pointer 
	/// shape to half the width. The pointer will half the width even though lengthRatio is the default 1.0.
	/// </param>
	public virtual void setShape(int[] pointerCoor, double lengthRatio, double widthRatio) {
	    this.PointerCoordinates = pointerCoor;
	    if (lengthRatio != NoValue)
		this.LengthRatio = lengthRatio;
	    if (widthRatio != NoValue)
		this.WidthRatio = widthRatio;
	}

   /// <summary>
   /// Sets the pointer's shape. The pointer's shape can be one of the build-in ones, or a custom one 
   /// supplied.
   /// </summary>
   /// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a 
   /// list of x, y coordinates where the origin of the coordinate system is located at the pivot of the 
   /// pointer, the positive direction of the coordinate system is pointing outwards from the pivot. For 
   /// example, [-1,10,0,0,1,10] defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.
   /// </param>
   /// <param name="lengthRatio">Specifies the size of the pointer as a ratio over the length of the straight part
   /// of the linear meter's scale (so the size for the linear meter does not depend on its size but only on the
   /// meter's scale), or the inner radius of the round scale for a round meter. Can be any number greater than
   /// 0.</param>
	public virtual void setShape(int[] pointerCoor, double lengthRatio) { 
	    setShape(pointerCoor, lengthRatio, NoValue);
	}

   /// <summary>
	/// Sets the pointer's shape. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
   /// </summary>
   /// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a 
   /// list of x, y coordinates where the origin of the coordinate system is located at the pivot of the 
   /// pointer, the positive direction of the coordinate system is pointing outwards from the pivot. For 
   /// example, [-1,10,0,0,1,10] defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.
   /// </param>
	public virtual void setShape(int[] pointerCoor) { 
	    setShape(pointerCoor, NoValue, NoValue);
	}

    /// <summary>
    /// [Deprecated] Sets the pointer's shape. The pointer's shape can be one of the build-in ones, or a custom one 
    /// supplied.
    /// </summary>
    /// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a 
    /// list of x, y coordinates where the origin of the coordinate system is located at the pivot of the 
    /// pointer, the positive direction of the coordinate system is pointing outwards from the pivot. For 
    /// example, [-1,10,0,0,1,10] defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.
    /// </param>
    /// <param name="lengthRatio">Specifies the size of the pointer as a ratio over the length of the straight part
    /// of the linear meter's scale (so the size for the linear meter does not depend on its size but only on the
    /// meter's scale), or the inner radius of the round scale for a round meter. Can be any number greater than
    /// 0.</param>
    /// <param name="widthRatio">Specifies the size of the pointer as a ratio of the shape coordinates. For 
    /// example, if the shape coordinates are [-1,0,0,-1,1,0], setting widthRatio to 0.5 will make the pointer 
    /// shape to half the width. The pointer will half the width even though lengthRatio is the default 1.0.
    /// </param>
    /// <remarks>This method is deprecated. Use setShape instead.</remarks>
    public virtual void setShape2(int[] pointerCoor, double lengthRatio, double widthRatio) {
        setShape(pointerCoor, lengthRatio, widthRatio);
    }

    /// <summary>
    /// [Deprecated] Sets the pointer's shape. The pointer's shape can be one of the build-in ones, or a custom one 
    /// supplied.
    /// </summary>
    /// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a 
    /// list of x, y coordinates where the origin of the coordinate system is located at the pivot of the 
    /// pointer, the positive direction of the coordinate system is pointing outwards from the pivot. For 
    /// example, [-1,10,0,0,1,10] defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.
    /// </param>
    /// <param name="lengthRatio">Specifies the size of the pointer as a ratio over the length of the straight part
    /// of the linear meter's scale (so the size for the linear meter does not depend on its size but only on the
    /// meter's scale), or the inner radius of the round scale for a round meter. Can be any number greater than
    /// 0.</param>
    /// <remarks>This method is deprecated. Use setShape instead.</remarks>
    public virtual void setShape2(int[] pointerCoor, double lengthRatio) {
        setShape(pointerCoor, lengthRatio);
    }

    /// <summary>
    /// [Deprecated] Sets the pointer's shape. The pointer's shape can be one of the build-in ones, or a custom one 
    /// supplied.
    /// </summary>
    /// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a 
    /// list of x, y coordinates where the origin of the coordinate system is located at the pivot of the 
    /// pointer, the positive direction of the coordinate system is pointing outwards from the pivot. For 
    /// example, [-1,10,0,0,1,10] defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.
    /// </param>
    /// <remarks>This method is deprecated. Use setShape instead.</remarks>
    public virtual void setShape2(int[] pointerCoor) {
        setShape(pointerCoor);
    }

	/// <summary>
	/// Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerType">The pre-defined shape.</param>
	/// <param name="startOffset">Starting offset of the pointer from the center of the linear meter, or the pivot 
	/// of the round meter. See getStartOffset method for details on offsets. Use 1.7e308 to use the default value (0 
	/// for the pre-defined shapes, or -0.15 for custom shapes).</param>
	/// <param name="endOffset">Ending offset of the pointer. See getEndOffset method for details on offsets. Use 
	/// 1.7e308 to use the default value (1 for the pre-defined shapes, or 0.95 for custom shapes).</param>
	/// <param name="widthRatio">Specifies the size of the pointer as a ratio over the size of the pointer as 
	/// defined in the pre-defined shape.</param>
	public virtual void setShapeAndOffset(int pointerType, double startOffset, double endOffset, 
	    double widthRatio) {

	    // Determine whether the shape is one of the pre-defined shapes.
	    bool predefined;
	    // Types 0 to 5 are the predefined shapes; any other value gets the custom-shape default
	    // offsets.
	    switch (pointerType) {
	    case 0:
	    case 1:
	    case 2:
	    case 3:
	    case 4:
	    case 5:
		predefined = true;
		break;
	    default:
		predefined = false;
		break;
	    }

	    if (startOffset == NoValue)
		startOffset = predefined ? 0 : -0.15;
	    if (endOffset == NoValue)
		endOffset = predefined ? 1 : 0.95;
	    if (widthRatio == NoValue)
		widthRatio = 1;

	    // The length ratio is the span between the offsets. With the defaults, predefined shapes
	    // get 1 - 0 = 1 and custom shapes get 0.95 - (-0.15) = 1.1. An unset widthRatio has
	    // already become 1, so unlike setShape this overload resets the width ratio instead of
	    // keeping it.
	    setShape(pointerType, endOffset - startOffset, widthRatio);
		
	    // Set the starting offset
	    this.StartOffset = startOffset;
	}

	/// <summary>
	/// Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerType">The pre-defined shape.</param>
	/// <param name="startOffset">Starting offset of the pointer from the center of the linear meter, or the pivot 
	/// of the round meter. See getStartOffset method for details on offsets. Use 1.7e308 to use the default value (0 
	/// for the pre-defined shapes, or -0.15 for custom shapes).</param>
	/// <param name="endOffset">Ending offset of the pointer. See getEndOffset method for details on offsets. Use 
	/// 1.7e308 to use the default value (1 for the pre-defined shapes, or 0.95 for custom shapes).</param>
	public virtual void setShapeAndOffset(int pointerType, double startOffset, double endOffset) {
	    setShapeAndOffset(pointerType, startOffset, endOffset, NoValue);
	}

	/// <summary>
	/// Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerType">The pre-defined shape.</param>
	/// <param name="startOffset">Starting offset of the pointer from the center of the linear meter, or the pivot 
	/// of the round meter. See getStartOffset method for details on offsets. Use 1.7e308 to use the default value (0 
	/// for the pre-defined shapes, or -0.15 for custom shapes).</param>
	public virtual void setShapeAndOffset(int pointerType, double startOffset) {
	    setShapeAndOffset(pointerType, startOffset, NoValue, NoValue);
	}

	/// <summary>
	/// Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerType">The pre-defined shape.</param>
	public virtual void setShapeAndOffset(int pointerType) {
	    setShapeAndOffset(pointerType, NoValue, NoValue, NoValue);
	}

	/// <summary>
	/// Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a list of
	/// x, y coordinates where the origin of the coordinate system is located at the pivot of the pointer, the
	/// positive direction of the coordinate system is pointing outwards from the pivot. For example, [-1,10,0,0,1,10]
	/// defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.</param>
	/// <param name="startOffset">Starting offset of the pointer from the center of the linear meter, or the pivot 
	/// of the round meter. See getStartOffset method for details on offsets. Use 1.7e308 to use the default value (-0.15).
	/// </param>
	/// <param name="endOffset">Ending offset of the pointer. See getEndOffset method for details on offsets. Use 
	/// 1.7e308 to use the default value (0.95).</param>
	/// <param name="widthRatio">Specifies the size of the pointer as a ratio of the pointer shape coordinates. For
	/// example, if the pointer shape coordinates are [-1,0,0,-1,1,0], setting widthRatio to 0.5 will make a pointer
	/// with half the width of the pointer. The pointer will half the width even though the start and end offsets are
	/// the same as the one with a width ratio of 1.0.</param>
	public virtual void setShapeAndOffset(int[] pointerCoor, double startOffset, double endOffset, 
	    double widthRatio) {
	    // Type 6 is outside the predefined 0 to 5, so the custom-shape default offsets (-0.15 and
	    // 0.95) apply. The coordinates must be assigned after this call because setShape(int, ...)
	    // sets PointerCoordinates to null.
	    setShapeAndOffset(6, startOffset, endOffset, widthRatio);
	    this.PointerCoordinates = pointerCoor;
	}

	/// <summary>
	/// Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a list of
	/// x, y coordinates where the origin of the coordinate system is located at the pivot of the pointer, the
	/// positive direction of the coordinate system is pointing outwards from the pivot. For example, [-1,10,0,0,1,10]
	/// defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.</param>
	/// <param name="startOffset">Starting offset of the pointer from the center of the linear meter, or the pivot 
	/// of the round meter. See getStartOffset method for details on offsets. Use 1.7e308 to use the default value (-0.15).
	/// </param>
	/// <param name="endOffset">Ending offset of the pointer. See getEndOffset method for details on offsets. Use 
	/// 1.7e308 to use the default value (0.95).</param>
	public virtual void setShapeAndOffset(int[] pointerCoor, double startOffset, double endOffset) {
	    setShapeAndOffset(pointerCoor, startOffset, endOffset, NoValue);
	}

	/// <summary>
	/// Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a list of
	/// x, y coordinates where the origin of the coordinate system is located at the pivot of the pointer, the
	/// positive direction of the coordinate system is pointing outwards from the pivot. For example, [-1,10,0,0,1,10]
	/// defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.</param>
	/// <param name="startOffset">Starting offset of the pointer from the center of the linear meter, or the pivot 
	/// of the round meter. See getStartOffset method for details on offsets. Use 1.7e308 to use the default value (-0.15).
	/// </param>
	public virtual void setShapeAndOffset(int[] pointerCoor, double startOffset) {
	    setShapeAndOffset(pointerCoor, startOffset, NoValue, NoValue);
	}

	/// <summary>
	/// Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
	/// supplied.
	/// </summary>
	/// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a list of
	/// x, y coordinates where the origin of the coordinate system is located at the pivot of the pointer, the
	/// positive direction of the coordinate system is pointing outwards from the pivot. For example, [-1,10,0,0,1,10]
	/// defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.</param>
	public virtual void setShapeAndOffset(int[] pointerCoor) {
	    setShapeAndOffset(pointerCoor, NoValue, NoValue, NoValue);
	}

    /// <summary>
    /// [Deprecated] Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
    /// supplied.
    /// </summary>
    /// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a list of
    /// x, y coordinates where the origin of the coordinate system is located at the pivot of the pointer, the
    /// positive direction of the coordinate system is pointing outwards from the pivot. For example, [-1,10,0,0,1,10]
    /// defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.</param>
    /// <param name="startOffset">Starting offset of the pointer from the center of the linear meter, or the pivot 
    /// of the round meter. See getStartOffset method for details on offsets. Use 1.7e308 to use the default value (-0.15).
    /// </param>
    /// <param name="endOffset">Ending offset of the pointer. See getEndOffset method for details on offsets. Use 
    /// 1.7e308 to use the default value (0.95).</param>
    /// <param name="widthRatio">Specifies the size of the pointer as a ratio of the pointer shape coordinates. For
    /// example, if the pointer shape coordinates are [-1,0,0,-1,1,0], setting widthRatio to 0.5 will make a pointer
    /// with half the width of the pointer. The pointer will half the width even though the start and end offsets are
    /// the same as the one with a width ratio of 1.0.</param>
    /// <remarks>This method is deprecated. Use setShapeAndOffset instead.</remarks>
    public virtual void setShapeAndOffset2(int[] pointerCoor, double startOffset, double endOffset,
	double widthRatio) {
	setShapeAndOffset(pointerCoor, startOffset, endOffset, widthRatio);
    }

    /// <summary>
    /// [Deprecated] Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
    /// supplied.
    /// </summary>
    /// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a list of
    /// x, y coordinates where the origin of the coordinate system is located at the pivot of the pointer, the
    /// positive direction of the coordinate system is pointing outwards from the pivot. For example, [-1,10,0,0,1,10]
    /// defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.</param>
    /// <param name="startOffset">Starting offset of the pointer from the center of the linear meter, or the pivot 
    /// of the round meter. See getStartOffset method for details on offsets. Use 1.7e308 to use the default value (-0.15).
    /// </param>
    /// <param name="endOffset">Ending offset of the pointer. See getEndOffset method for details on offsets. Use 
    /// 1.7e308 to use the default value (0.95).</param>
    /// <remarks>This method is deprecated. Use setShapeAndOffset instead.</remarks>
    public virtual void setShapeAndOffset2(int[] pointerCoor, double startOffset, double endOffset) {
        setShapeAndOffset(pointerCoor, startOffset, endOffset);
    }

    /// <summary>
    /// [Deprecated] Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
    /// supplied.
    /// </summary>
    /// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a list of
    /// x, y coordinates where the origin of the coordinate system is located at the pivot of the pointer, the
    /// positive direction of the coordinate system is pointing outwards from the pivot. For example, [-1,10,0,0,1,10]
    /// defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.</param>
    /// <param name="startOffset">Starting offset of the pointer from the center of the linear meter, or the pivot 
    /// of the round meter. See getStartOffset method for details on offsets. Use 1.7e308 to use the default value (-0.15).
    /// </param>
    /// <remarks>This method is deprecated. Use setShapeAndOffset instead.</remarks>
    public virtual void setShapeAndOffset2(int[] pointerCoor, double startOffset) {
        setShapeAndOffset(pointerCoor, startOffset);
    }

    /// <summary>
    /// [Deprecated] Sets the pointer's shape and offsets. The pointer's shape can be one of the build-in ones, or a custom one 
    /// supplied.
    /// </summary>
    /// <param name="pointerCoor">The coordinates of the polygon that defines the shape or the pointer, as a list of
    /// x, y coordinates where the origin of the coordinate system is located at the pivot of the pointer, the
    /// positive direction of the coordinate system is pointing outwards from the pivot. For example, [-1,10,0,0,1,10]
    /// defines (-1, 10), (0, 0) and (1, 10) as the vertices of the pointer polygon.</param>
    /// <remarks>This method is deprecated. Use setShapeAndOffset instead.</remarks>
    public virtual void setShapeAndOffset2(int[] pointerCoor) {
        setShapeAndOffset(pointerCoor);
    }
    }
}
