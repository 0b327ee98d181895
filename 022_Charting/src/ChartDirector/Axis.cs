namespace ChartDirector
{
    using Charting;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// <para>An Axis objects represents an axis in a ChartDirector chart.</para>
    /// <para>For XY chart, the x axis is a horizontal axis and the y axis is a vertical axis.
    /// For polar chart, the y axis is the radial axis (pointing from the center to outside) 
    /// while the x axis is the angular axis (pointing clockwise).</para>
    /// </summary>
    public class Axis
    {
        internal const int TopSide = 1;

        internal const int RightSide = 2;

        internal const int BottomSide = 3;

        internal const int LeftSide = 4;

        /// <summary>
        /// Marks "not set" throughout this class: unset user limits, text-only labels (as their
        /// threshold), format rules that are not conditions, and filtered-out ticks all carry this
        /// value and are tested with ==.
        /// </summary>
        private const double NoValue = 1.7e+308;

        /// <summary>
        /// Passed as the text colour when a caller leaves it out; setColors with one argument also
        /// uses it for the label colour.
        /// </summary>
        private const int DefaultTextColor = -65534;

        /// <summary>
        /// Marks an omitted minor tick offset in setLabelStep, which then reuses the major offset.
        /// </summary>
        private const int NoIntValue = -2147483647;

        /// <summary>
        /// Built on first use by TestCondition and shared by every Axis instance.
        /// </summary>
        private static Dictionary<string, int> conditionTable;

        /// <summary>
        /// <para>The area that the axis is in.</para>
        /// </summary>
        internal DrawArea Area;

        /// <summary>
        /// <para>The chart that the axis is in.</para>
        /// </summary>
        internal BaseChart Chart;

        /// <summary>
        /// The object used to format values for this axis.
        /// </summary>
        internal ValueFormatter Formatter;

        /// <summary>
        /// <para>The object for parsing label format templates.</para>
        /// </summary>
        private TemplateParser templateParser;

        /// <summary>
        /// The scaling mode.
        /// <para>0: auto</para>
        /// <para>1: auto with user settings</para>
        /// <para>2: labels</para>
        /// <para>3: linear</para>
        /// <para>4: log</para>
        /// <para>5: date</para>
        /// <para>6: sync</para>
        /// <para>7: copy</para>
        /// </summary>
        private int scaleMode;

        /// <summary>
        /// True if the axis positions are computed by the axis itself instead of the master axis.
        /// </summary>
        private bool manualLayout;

        /// <summary>
        /// The user specified axis upper limit.
        /// </summary>
        private double userUpperLimit;

        /// <summary>
        /// The user specified axis lower limit.
        /// </summary>
        private double userLowerLimit;

        /// <summary>
        /// True if the axis is reversed.
        /// </summary>
        private bool reversed;

        /// <summary>
        /// The user specified major tick spacing in pixels.
        /// </summary>
        private int majorTickSpacing;

        /// <summary>
        /// The user specified minor tick spacing in pixels.
        /// </summary>
        private int minorTickSpacing;

        /// <summary>
        /// The distance between the first two major ticks.
        /// </summary>
        private double tickIncrement;

        /// <summary>
        /// The axis that this axis synchronizes with.
        /// </summary>
        private Axis masterAxis;

        /// <summary>
        /// The linear scale of the synchronization relationship.
        /// </summary>
        private double syncSlope;

        /// <summary>
        /// The linear offset of the synchronization relationship.
        /// </summary>
        private double syncIntercept;

        /// <summary>
        /// <para>A flag to prevent infinite recursion when following the master axis.</para>
        /// </summary>
        private bool inRecursion;

        /// <summary>
        /// The offset of tick positions.
        /// </summary>
        private double tickOffset;

        /// <summary>
        /// The offset of label positions.
        /// </summary>
        private double labelOffset;

        /// <summary>
        /// The table to format the label as a CDML table.
        /// </summary>
        private CDMLTable labelTable;

        /// <summary>
        /// True if any multi-format or format condition has been added.
        /// </summary>
        private bool hasMultiFormat;

        /// <summary>
        /// Axis length in pixels.
        /// </summary>
        private int axisLength;

        /// <summary>
        /// Top axis Margin.
        /// </summary>
        private int topMargin;

        /// <summary>
        /// Bottom axis Margin.
        /// </summary>
        private int bottomMargin;

        /// <summary>
        /// Indent mode.
        /// </summary>
        private int indentMode;

        /// <summary>
        /// The object for configuring the visual aspects of the axis.
        /// </summary>
        private AxisLayoutEngine layout;

        /// <summary>
        /// True if the ticks have already been synchronized with the master axis.
        /// </summary>
        private bool ticksSynced;

        /// <summary>
        /// <para>The scale mapping axis values to normalized positions.</para>
        /// </summary>
        private AxisScale scale = new AxisScale();

        /// <summary>
        /// <para>The auto-scaling settings of the axis.</para>
        /// </summary>
        private AxisScale2 autoScale = new AxisScale2();

        /// <summary>
        /// <para>The labels on this axis.</para>
        /// </summary>
        private SortedList axisLabels = new SortedList();

        /// <summary>
        /// <para>The formatting rules on this axis.</para>
        /// </summary>
        private ArrayList formatRules = new ArrayList();

        /// <summary>
        /// <para>Constructs an Axis object.</para>
        /// </summary>
        /// <param name="chart">The chart that the Axis belongs to.</param>
        internal Axis(BaseChart chart, DrawArea d, ValueFormatter h)
        {
            Chart = chart;
            Area = d;
            Formatter = h;
            layout = new AxisLayoutEngine(d);

            templateParser = new TemplateParser(null, 0);
            scaleMode = 0;
            manualLayout = false;
            ticksSynced = false;
            masterAxis = null;
            syncSlope = 0;
            syncIntercept = 0;
            inRecursion = false;
            userUpperLimit = NoValue;
            userLowerLimit = NoValue;
            reversed = false;
            // -1, like any value not above 0, makes GetMajorTickSpacing fall back to the label
            // text size and gives one minor interval per major one.
            majorTickSpacing = -1;
            minorTickSpacing = -1;
            tickIncrement = 0;
            // Tick counts in ApplyAutoScale and ComputeTicks are derived from this length, so
            // changing it later does not move ticks already placed.
            axisLength = 100;
            topMargin = 0;
            bottomMargin = 0;
            // -1 means never set. GetIndent returns it unchanged, so callers can tell it from
            // setIndent(false), which stores 0. Only 1 indents the mapping.
            indentMode = -1;
            labelTable = null;
        }

        /// <summary>
        /// <para>Sets the user specified axis limits.</para>
        /// </summary>
        ///
        /// <param name="lowerLimit">The lower limit of the axis.</param>
        /// <param name="upperLimit">The upper limit of the axis.</param>
        private void SetUserLimits(double lowerLimit, double upperLimit)
        {
            // Limits given high-to-low are stored ascending and the direction flag is toggled
            // instead. Because it toggles, it combines with an earlier setReverse, while a later
            // setReverse overwrites it.
            if (lowerLimit != NoValue && upperLimit != NoValue && lowerLimit > upperLimit)
            {
                double temp = lowerLimit;
                lowerLimit = upperLimit;
                upperLimit = temp;
                reversed = !reversed;
            }

            userLowerLimit = lowerLimit;
            userUpperLimit = upperLimit;
            // A side with a fixed limit gets padding 0; an open side, and the third argument, get
            // NoValue.
            autoScale.SetPadding(userUpperLimit == NoValue ? NoValue : 0, userLowerLimit == NoValue ? NoValue : 0, NoValue);
        }

        /// <summary>
        /// <para>Applies the axis auto-scaling using the user specified limits.</para>
        /// </summary>
        ///
        /// <param name="lowerLimit">The lower limit of the measurement value.</param>
        /// <param name="upperLimit">The upper limit of the measurement value.</param>
        private void ApplyAutoScale(double lowerLimit, double upperLimit)
        {
            // Fixed user limits replace the data limits on their side.
            if (userUpperLimit != NoValue)
            {
                upperLimit = userUpperLimit;
            }

            if (userLowerLimit != NoValue)
            {
                lowerLimit = userLowerLimit;
            }

            // An inverted or incomplete range leaves the scale, the mode and the ticks untouched.
            if (lowerLimit > upperLimit || lowerLimit == NoValue || upperLimit == NoValue)
            {
                return;
            }

            // Kind 0 is resolved from the range: date kind 2 if both ends pass IsInDateRange,
            // otherwise linear kind 1. The choice is stored, so later calls keep it.
            if (autoScale.GetScaleKind() == 0)
            {
                if (GeoHelpers.IsInDateRange(lowerLimit) && GeoHelpers.IsInDateRange(upperLimit))
                {
                    autoScale.SetScaleKind(2);
                }
                else
                {
                    autoScale.SetScaleKind(1);
                }
            }

            // Tick counts come from pixel density, each at least 1. Example: length 300 and
            // margins 10 and 10 leave 280; major spacing 40 gives 7 majors, and minor spacing 10
            // gives 280 / 7 / 10 = 4 minors.
            int majorTickCount = Math.Max(1, (axisLength - topMargin - bottomMargin) / GetMajorTickSpacing());
            int minorTickCount = (minorTickSpacing <= 0) ? 1 : Math.Max(1, (axisLength - topMargin - bottomMargin) / majorTickCount / minorTickSpacing);
            AxisScale2.DataRange range = autoScale.ResolveRange(lowerLimit, upperLimit, majorTickCount, minorTickCount);
            lowerLimit = range.Minimum;
            upperLimit = range.Maximum;

            // Log kind gives mode 4, linear mode 3, and date mode 5 on a linear mapping. Any other
            // kind keeps the previous scale but still adds the ticks below.
            switch (autoScale.GetScaleKind())
            {
                case 3:
                {
                    scale.InitializeLogarithmic(lowerLimit, upperLimit);
                    scaleMode = 4;
                    break;
                }

                case 1:
                {
                    scale.InitializeLinear(lowerLimit, upperLimit);
                    scaleMode = 3;
                    break;
                }

                case 2:
                {
                    scale.InitializeLinear(lowerLimit, upperLimit);
                    scaleMode = 5;
                    break;
                }
            }

            // Ticks are added to the labels already stored, not swapped in; each replaces any
            // label at the same position.
            SetTickPositions(autoScale.GetTickValues(), autoScale.GetMinorTickValues());
        }

        /// <summary>
        /// <para>Computes the ticks for the current axis range.</para>
        /// </summary>
        private void ComputeTicks()
        {
            // Used for a synced axis that is not a linear transform of its master, so masterAxis
            // must be set. The range is this axis's own minimum and maximum, which already come
            // through the master.
            int majorTickCount = Math.Max(1, (axisLength - topMargin - bottomMargin) / GetMajorTickSpacing());
            int minorTickCount = (minorTickSpacing <= 0) ? 1 : Math.Max(1, (axisLength - topMargin - bottomMargin) / majorTickCount / minorTickSpacing);
            AxisScale2 m = new AxisScale2();

            // No padding and no rounding, so the ticks stay inside the range inherited from the
            // master.
            m.SetPadding(0, 0, 0);
            m.SetAutoFlags(false, false);
            // Master scale kind 3 makes this axis tick logarithmically; otherwise date or linear
            // is chosen from the range, as in ApplyAutoScale.
            if (masterAxis.autoScale.GetScaleKind() == 3)
            {
                m.SetScaleKind(3);
            }
            else if (GeoHelpers.IsInDateRange(getMinValue()) && GeoHelpers.IsInDateRange(getMaxValue()))
            {
                m.SetScaleKind(2);
            }
            else
            {
                m.SetScaleKind(1);
            }

            m.ResolveRange(getMinValue(), getMaxValue(), majorTickCount, minorTickCount);
            SetTickPositions(m.GetTickValues(), m.GetMinorTickValues());
        }

        /// <summary>
        /// <para>Sets the position of the major and minor axis ticks directly.</para>
        /// </summary>
        ///
        /// <param name="majorTicks">An array of major tick positions.</param>
        /// <param name="minorTicks">An array of minor tick potions.</param>
        internal void SetTickPositions(double[] majorTicks, double[] minorTicks)
        {
            // The spacing of the first two majors is kept for encoded offsets and for the
            // increment directive in FormatLabel. Example: majors 0, 25, 50 give 25; one tick or
            // none gives 0.
            tickIncrement = (majorTicks.Length <= 1) ? 0 : Math.Abs(majorTicks[1] - majorTicks[0]);

            for (int i = 0; i < majorTicks.Length; ++i)
            {
                // Each tick becomes a value label keyed and valued by its position, majors with
                // options 8. Minors follow with 13, so a minor at the same position as a major
                // replaces it.
                SetLabelValue(majorTicks[i], majorTicks[i], 8);
            }

            if (minorTicks != null)
            {
                for (int i = 0; i < minorTicks.Length; ++i)
                {
                    SetLabelValue(minorTicks[i], minorTicks[i], 13);
                }
            }
        }

        /// <summary>
        /// <para>Makes the axis compute its own positions and passes the flag to the layout.</para>
        /// </summary>
        internal void EnableManualLayout(bool enabled)
        {
            // The argument goes only to the layout; manualLayout becomes true on every call, and
            // nothing in this class sets it back.
            manualLayout = true;
            layout.SetInverted(enabled);
        }

        /// <summary>
        /// <para>Sets the font and color to use for the axis labels.</para>
        /// </summary>
        ///
        /// <param name="font">The font name.</param>
        /// <param name="fontSize">The font size in points.</param>
        /// <param name="fontColor">The font color.</param>
        /// <param name="fontAngle">The angle to rotate the text in degrees.</param>
        /// <returns>A TextBox object that displays a sample text with the specified font and
        /// color.</returns>
        public virtual TextBox setLabelStyle(string font, double fontSize, int fontColor, double fontAngle)
        {
            return layout.SetLabelStyle(font, fontSize, fontColor, fontAngle);
        }

        /// <summary>
        /// <para>Sets the font and color to use for the axis labels.</para>
        /// </summary>
        public virtual TextBox setLabelStyle(string font, double fontSize, int fontColor)
        {
            return setLabelStyle(font, fontSize, fontColor, 0);
        }

        /// <summary>
        /// <para>Sets the font size to use for the axis labels.</para>
        /// </summary>
        public virtual TextBox setLabelStyle(string font, double fontSize)
        {
            return setLabelStyle(font, fontSize, DefaultTextColor, 0);
        }

        /// <summary>
        /// <para>Sets the font to use for the axis labels.</para>
        /// </summary>
        public virtual TextBox setLabelStyle(string font)
        {
            return setLabelStyle(font, 8, DefaultTextColor, 0);
        }

        /// <summary>
        /// <para>Gets the TextBox object used for the axis labels.</para>
        /// </summary>
        public virtual TextBox setLabelStyle()
        {
            return setLabelStyle(null, 8, DefaultTextColor, 0);
        }

        /// <summary>
        /// <para>Gets the TextBox object used for the axis labels.</para>
        /// </summary>
        internal TextBox GetLabelBox()
        {
            return layout.GetTickTemplate();
        }

        /// <summary>
        /// <para>Sets the number format to use on axis labels.</para>
        /// </summary>
        ///
        /// <param name="formatString">
        /// <para>The format string to use on axis labels.</para>
        /// </param>
        public virtual void setLabelFormat(string formatString)
        {
            // Until a multi-format or a condition exists, each call replaces the single rule;
            // after that it appends behind the existing rules.
            if (!hasMultiFormat)
            {
                formatRules.Clear();
            }

            formatRules.Add(new LabelFormatRule(formatString, 0, 1, false));
        }

        /// <summary>
        /// <para>Formats a value for display using a label format.</para>
        /// </summary>
        ///
        /// <param name="v">The axis value to format.</param>
        /// <param name="formatString">The format string to use.</param>
        ///
        /// <returns>The formatted version of the axis value.</returns>
        public virtual string getFormattedLabel(double v, string formatString)
        {
            // A label stored at v supplies the value to format; a text-only label returns its text
            // directly.
            SearchTerm label = FindLabel(v);
            if (label != null)
            {
                if ((v = label.GetThreshold()) == NoValue)
                {
                    return label.GetPattern();
                }
            }

            // In a date/time axis without a format, use a date or a date/time format depending
            // on whether the value is on a whole day.
            if (MathUtil.IsEmpty(formatString) && v != NoValue && v >= 5.67709344e+10 && v <= 6.93937152e+10)
            {
                formatString = (v % 86400 == 0) ? StringTable.GetMessage(34441) : StringTable.GetMessage(34398);
            }

            return Formatter.Format(formatString, v);
        }

        /// <summary>
        /// <para>Formats a value for display.</para>
        /// </summary>
        ///
        /// <param name="v">The axis value to format.</param>
        ///
        /// <returns>The formatted version of the axis value.</returns>
        public virtual string getFormattedLabel(double v)
        {
            return getFormattedLabel(v, null);
        }

        /// <summary>
        /// <para>Gets the current label format.</para>
        /// </summary>
        internal string GetFirstFormat()
        {
            return (formatRules.Count <= 0) ? null : ((LabelFormatRule)formatRules[0]).FormatString;
        }

        /// <summary>
        /// <para>Adds two label formats that are applied depending on a filter.</para>
        /// </summary>
        public virtual void setMultiFormat(int filter1, string format1, int filter2, string format2, int labelSpan, bool promoteFirst)
        {
            setMultiFormat(filter1, format1, labelSpan, promoteFirst);
            setMultiFormat(filter2, format2, labelSpan, promoteFirst);
        }

        public virtual void setMultiFormat(int filter1, string format1, int filter2, string format2, int labelSpan)
        {
            setMultiFormat(filter1, format1, filter2, format2, labelSpan, true);
        }

        public virtual void setMultiFormat(int filter1, string format1, int filter2, string format2)
        {
            setMultiFormat(filter1, format1, filter2, format2, 1, true);
        }

        /// <param name="filterId">A number specifying the filter for the format.</param>
        /// <param name="formatString">The format string to use for the labels selected by the filter.</param>
        /// <param name="labelSpan">The number of ticks a label occupies.</param>
        /// <param name="promoteFirst">True if the first label may be promoted to an earlier rule.</param>
        public virtual void setMultiFormat(int filterId, string formatString, int labelSpan, bool promoteFirst)
        {
            // Once set, setLabelFormat appends instead of clearing, so every rule is kept in call
            // order.
            hasMultiFormat = true;

            // A span below 1 is raised to 1.
            formatRules.Add(new LabelFormatRule(formatString, filterId, Math.Max(1, labelSpan), promoteFirst));
        }

        public virtual void setMultiFormat(int filterId, string formatString, int labelSpan)
        {
            setMultiFormat(filterId, formatString, labelSpan, true);
        }

        public virtual void setMultiFormat(int filterId, string formatString)
        {
            setMultiFormat(filterId, formatString, 1, true);
        }

        /// <summary>
        /// <para>An obselete alias to setMultiFormat.</para>
        /// </summary>
        public virtual void setMultiFormat2(int filterId, string formatString, int labelSpan, bool promoteFirst)
        {
            setMultiFormat(filterId, formatString, labelSpan, promoteFirst);
        }

        /// <summary>
        /// <para>An obselete alias to setMultiFormat.</para>
        /// </summary>
        public virtual void setMultiFormat2(int filterId, string formatString, int labelSpan)
        {
            setMultiFormat(filterId, formatString, labelSpan, true);
        }

        /// <summary>
        /// <para>An obselete alias to setMultiFormat.</para>
        /// </summary>
        public virtual void setMultiFormat2(int filterId, string formatString)
        {
            setMultiFormat(filterId, formatString, 1, true);
        }

        /// <summary>
        /// <para>Adds a condition that controls whether the following format rules apply.</para>
        /// </summary>
        ///
        /// <param name="condition">The condition of the format rule.</param>
        /// <param name="operand">The reference value for the condition.</param>
        public virtual void setFormatCondition(string condition, double operand)
        {
            // The flag is set even when the condition below is dropped.
            hasMultiFormat = true;

            // An empty condition or a NoValue operand adds no rule. The condition is trimmed
            // because TestCondition matches it exactly against its table keys.
            if (!MathUtil.IsEmpty(condition) && operand != NoValue)
            {
                formatRules.Add(new LabelFormatRule(condition.Trim(), operand));
            }
        }

        public virtual void setFormatCondition(string condition)
        {
            setFormatCondition(condition, 0);
        }

        /// <summary>
        /// <para>Sets the gap between the labels and the axis.</para>
        /// </summary>
        ///
        /// <param name="d">The gap in pixels.</param>
        public virtual void setLabelGap(int d)
        {
            layout.SetAxisDirection(d);
        }

        /// <summary>
        /// <para>Sets the axis title.</para>
        /// </summary>
        ///
        /// <param name="text">Title text.</param>
        /// <param name="font">Title font name.</param>
        /// <param name="fontSize">Title font size in points.</param>
        /// <param name="fontColor">Title font color.</param>
        /// <returns>A TextBox object representing the title text.</returns>
        public virtual TextBox setTitle(string text, string font, double fontSize, int fontColor)
        {
            return layout.ConfigureAxisText(text, font, fontSize, fontColor);
        }

        public virtual TextBox setTitle(string text, string font, double fontSize)
        {
            return setTitle(text, font, fontSize, DefaultTextColor);
        }

        public virtual TextBox setTitle(string text, string font)
        {
            return setTitle(text, font, 8, DefaultTextColor);
        }

        public virtual TextBox setTitle(string text)
        {
            return setTitle(text, null, 8, DefaultTextColor);
        }

        /// <summary>
        /// <para>Sets the alignment position of the axis title.</para>
        /// </summary>
        ///
        /// <param name="alignment">The alignment position of the title.</param>
        /// <param name="titleGap">The gap between the title and the axis in pixels.</param>
        public virtual void setTitlePos(int alignment, int titleGap)
        {
            layout.SetLabelAlignment(alignment, titleGap);
        }

        public virtual void setTitlePos(int alignment)
        {
            setTitlePos(alignment, 3);
        }

        /// <summary>
        /// <para>Sets the colors for the axis.</para>
        /// </summary>
        ///
        /// <param name="axisColor">The color of the axis line.</param>
        /// <param name="labelColor">The color of the axis labels.</param>
        /// <param name="titleColor">The color of the axis title.</param>
        /// <param name="tickColor">The color of the axis ticks.</param>
        public virtual void setColors(int axisColor, int labelColor, int titleColor, int tickColor)
        {
            layout.SetLabelColors(axisColor, labelColor, titleColor, tickColor);
        }

        public virtual void setColors(int axisColor, int labelColor, int titleColor)
        {
            setColors(axisColor, labelColor, titleColor, -1);
        }

        public virtual void setColors(int axisColor, int labelColor)
        {
            setColors(axisColor, labelColor, -1, -1);
        }

        public virtual void setColors(int axisColor)
        {
            setColors(axisColor, DefaultTextColor, -1, -1);
        }

        /// <summary>
        /// <para>Sets the major tick length.</para>
        /// </summary>
        ///
        /// <param name="majorTickLen">The length of the major ticks in pixels.</param>
        public virtual void setTickLength(int majorTickLen)
        {
            layout.SetMargin(majorTickLen);
        }

        /// <summary>
        /// <para>Sets both the major and minor tick length.</para>
        /// </summary>
        ///
        /// <param name="majorTickLen">The length of the major ticks in pixels.</param>
        /// <param name="minorTickLen">The length of the minor ticks in pixels.</param>
        public virtual void setTickLength(int majorTickLen, int minorTickLen)
        {
            layout.SetMargins(majorTickLen, minorTickLen);
        }

        /// <summary>
        /// <para>An obselete alias of setTickLength.</para>
        /// </summary>
        public virtual void setTickLength2(int majorTickLen, int minorTickLen)
        {
            setTickLength(majorTickLen, minorTickLen);
        }

        /// <summary>
        /// <para>Sets the width of both the major and minor ticks.</para>
        /// </summary>
        ///
        /// <param name="majorTickWidth">The width of the major ticks in pixels.</param>
        /// <param name="minorTickWidth">The width of the minor ticks in pixels.</param>
        public virtual void setTickWidth(int majorTickWidth, int minorTickWidth)
        {
            layout.SetNormalWidths(majorTickWidth, minorTickWidth);
        }

        public virtual void setTickWidth(int majorTickWidth)
        {
            setTickWidth(majorTickWidth, -1);
        }

        /// <summary>
        /// <para>Sets the color of both the major and minor ticks.</para>
        /// </summary>
        ///
        /// <param name="majorTickColor">The color of the major ticks.</param>
        /// <param name="minorTickColor">The color of the minor ticks.</param>
        public virtual void setTickColor(int majorTickColor, int minorTickColor)
        {
            layout.SetNormalColors(majorTickColor, minorTickColor);
        }

        public virtual void setTickColor(int majorTickColor)
        {
            setTickColor(majorTickColor, -1);
        }

        /// <summary>
        /// <para>Sets the line width of the axis.</para>
        /// </summary>
        ///
        /// <param name="width"><para>The line width in pixels.</para></param>
        public virtual void setWidth(int width)
        {
            layout.SetLineWidth(width);
        }

        /// <summary>
        /// <para>Sets the axis length (in pixels).</para>
        /// </summary>
        ///
        /// <param name="length">The axis length (in pixels).</param>
        public virtual void setLength(int length)
        {
            // Takes effect at the next scaling; ticks placed earlier keep their values.
            axisLength = length;
        }

        /// <summary>
        /// <para>Sets the offset of the axis.</para>
        /// </summary>
        ///
        /// <param name="x">The x offset.</param>
        /// <param name="y">The y offset.</param>
        public virtual void setOffset(int x, int y)
        {
            layout.SetOffset(x, y);
        }

        internal void SetTickFlags(int a, int b)
        {
            SetTickStyle(a, b, 0);
        }

        internal void SetTickStyle(int a, int b, int c)
        {
            layout.SetOrigin(a, b, c);
        }

        internal void DrawTickMarks(int value)
        {
            layout.SetOrientation(value);
        }

        internal int GetTickWidth()
        {
            return layout.GetOrientation();
        }

        internal bool HasLabelTable()
        {
            return layout.IsVerticalAxis();
        }

        internal void SetLabelRange(int a, int b)
        {
            layout.SetReferenceValues(a, b);
        }

        internal void SetScaleValue(double value)
        {
            layout.SetAngle(value);
        }

        /// <summary>
        /// <para>Sets the axis margins at top and bottom.</para>
        /// </summary>
        ///
        /// <param name="topMargin">The top axis margin in pixels.</param>
        /// <param name="bottomMargin">The bottom axis margin in pixels.</param>
        public virtual void setMargin(int topMargin, int bottomMargin)
        {
            // Margins shrink the usable length for both tick counts and pixel mapping.
            this.topMargin = topMargin;
            this.bottomMargin = bottomMargin;
        }

        /// <summary>
        /// <para>Sets the top axis margin, with a zero bottom margin.</para>
        /// </summary>
        ///
        /// <param name="topMargin">The top axis margin in pixels.</param>
        public virtual void setMargin(int topMargin)
        {
            setMargin(topMargin, 0);
        }

        /// <summary>
        /// <para>An obselete alias of setMargin.</para>
        /// </summary>
        ///
        /// <param name="topMargin">
        /// <para>The margin size at the top of the axis.</para>
        /// </param>
        public virtual void setTopMargin(int topMargin)
        {
            setMargin(topMargin);
        }

        /// <summary>
        /// <para>Sets whether the axis is indented by half a unit at both ends.</para>
        /// </summary>
        ///
        /// <param name="indent">
        /// <para>true if the axis is to be indented.</para>
        /// </param>
        public virtual void setIndent(bool indent)
        {
            indentMode = indent ? 1 : 0;
        }

        /// <summary>
        /// <para>Gets the indent type.</para>
        /// </summary>
        internal int GetIndent()
        {
            return indentMode;
        }

        /// <summary>
        /// <para>Sets the tick offset on the axis.</para>
        /// </summary>
        ///
        /// <param name="offset">The tick offset.</param>
        public virtual void setTickOffset(double offset)
        {
            tickOffset = offset;
        }

        /// <summary>
        /// <para>Gets the tick offset.</para>
        /// </summary>
        internal double GetTickOffsetPixels()
        {
            // A linearly synced axis takes the master's offset scaled by syncSlope. inRecursion
            // breaks a sync cycle by returning 0 when this axis is entered again.
            if (masterAxis != null && IsLinearSync())
            {
                if (inRecursion)
                {
                    return 0;
                }

                inRecursion = true;
                double ret = masterAxis.GetTickOffsetPixels() * syncSlope;
                inRecursion = false;
                return ret;
            }

            // Values near 1e+200 encode an offset in units of the tick spacing. Example: 0.5e+200
            // with a tick increment of 20 gives 0.5 * 20 = 10.
            if (IsFiniteValue(tickOffset))
            {
                return tickOffset / 1e+200 * tickIncrement;
            }

            // Any other value is returned unchanged.
            return tickOffset;
        }

        /// <summary>
        /// <para>Sets the label offset on the axis.</para>
        /// </summary>
        ///
        /// <param name="offset">The label offset.</param>
        public virtual void setLabelOffset(double offset)
        {
            labelOffset = offset;
        }

        /// <summary>
        /// <para>Gets the label offset.</para>
        /// </summary>
        internal double GetLabelOffsetPixels()
        {
            // Same rules as GetTickOffsetPixels, applied to the label offset.
            if (masterAxis != null && IsLinearSync())
            {
                if (inRecursion)
                {
                    return 0;
                }

                inRecursion = true;
                double ret = masterAxis.GetLabelOffsetPixels() * syncSlope;
                inRecursion = false;
                return ret;
            }

            if (IsFiniteValue(labelOffset))
            {
                return labelOffset / 1e+200 * tickIncrement;
            }

            return labelOffset;
        }

        /// <summary>
        /// <para>Sets the label alignment with respect to the axis tick.</para>
        /// </summary>
        ///
        /// <param name="alignment">The alignment position of the label relative to each axis tick.</param>
        /// <param name="minLabelSpace">The minimum space for the labels.</param>
        public virtual void setLabelAlignment(int alignment, int minLabelSpace)
        {
            layout.SetLabelSpacing(alignment, minLabelSpace);
        }

        public virtual void setLabelAlignment(int alignment)
        {
            setLabelAlignment(alignment, 3);
        }

        /// <summary>
        /// <para>Controls the axis top and bottom auto-scaling mechanism.</para>
        /// </summary>
        ///
        /// <param name="topExtension">The proportion to extend the maximum axis value.</param>
        /// <param name="bottomExtension">The proportion to extend the minimum axis value.</param>
        /// <param name="zeroAffinity">The threshold to keep the min axis value to zero.</param>
        public virtual void setAutoScale(double topExtension, double bottomExtension, double zeroAffinity)
        {
            autoScale.SetPadding(topExtension, bottomExtension, zeroAffinity);
            scaleMode = 1;
        }

        public virtual void setAutoScale(double topExtension, double bottomExtension)
        {
            setAutoScale(topExtension, bottomExtension, 0.8);
        }

        public virtual void setAutoScale(double topExtension)
        {
            setAutoScale(topExtension, 0.1, 0.8);
        }

        public virtual void setAutoScale()
        {
            setAutoScale(0.1, 0.1, 0.8);
        }

        /// <summary>
        /// <para>Controls whether the axis top and bottom are rounded.</para>
        /// </summary>
        ///
        /// <param name="roundMin">True to round the bottom to nice value.</param>
        /// <param name="roundMax">True to round the top to nice value.</param>
        public virtual void setRounding(bool roundMin, bool roundMax)
        {
            autoScale.SetAutoFlags(roundMin, roundMax);
        }

        internal void SetAutoScaleLimits(double a, double b, double c)
        {
            autoScale.SetDefaultPadding(a, b, c);
        }

        internal void SetSyncFlag(bool flag)
        {
            layout.SetAlwaysRender(flag);
        }

        /// <summary>
        /// <para>Determines whether the axis has something to show.</para>
        /// </summary>
        internal bool HasLabels()
        {
            return layout.HasVisibleContent() || axisLabels.Count > 0;
        }

        /// <summary>
        /// <para>Sets the allowable tick density (for auto-scaled axis).</para>
        /// </summary>
        ///
        /// <param name="majorTickSpacing">The minimum pixel distance between two major ticks.</param>
        /// <param name="minorTickSpacing">The minimum pixel distance between two minor ticks.</param>
        public virtual void setTickDensity(int majorTickSpacing, int minorTickSpacing)
        {
            // A major spacing not above 0 falls back to the label text size; a minor spacing not
            // above 0 gives one minor interval per major.
            this.majorTickSpacing = majorTickSpacing;
            this.minorTickSpacing = minorTickSpacing;
        }

        public virtual void setTickDensity(int majorTickSpacing)
        {
            setTickDensity(majorTickSpacing, -1);
        }

        internal int GetMajorTickSpacing()
        {
            return (majorTickSpacing <= 0) ? layout.GetLabelTextSize() : majorTickSpacing;
        }

        internal int GetMinorTickSpacing()
        {
            return minorTickSpacing;
        }

        /// <summary>
        /// <para>Sets the minimum increment between major axis ticks (for auto-scaled axis).</para>
        /// </summary>
        ///
        /// <param name="inc">The minimum increment between major axis ticks.</param>
        public virtual void setMinTickInc(double inc)
        {
            autoScale.SetMinimumStep(inc);
        }

        /// <summary>
        /// <para>Sets the axis direction.</para>
        /// </summary>
        ///
        /// <param name="b">True to reverse the axis.</param>
        public virtual void setReverse(bool b)
        {
            // Overwrites the flag, including any toggle made by limits given high-to-low, so call
            // order matters.
            reversed = b;
        }

        /// <summary>
        /// <para>An obselete alias of setReverse(true).</para>
        /// </summary>
        public virtual void setReverse()
        {
            setReverse(true);
        }

        /// <summary>
        /// <para>Detects if the axis is reversed.</para>
        /// </summary>
        internal bool IsInverted()
        {
            // Compares the effective ends, so it reflects the reversed flag, limits given
            // high-to-low, and a master reached through a negative slope.
            return getMinValue() > getMaxValue();
        }

        /// <summary>
        /// <para>Sets which ticks get labels.</para>
        /// </summary>
        ///
        /// <param name="majorTickStep">n to show 1 for every n major ticks.</param>
        /// <param name="minorTickStep"> n to show 1 for every n minor ticks.</param>
        /// <param name="majorTickOffset">Specify which major tick in the n ticks to show.</param>
        /// <param name="minorTickOffset">Specify which minor tick in the n ticks to show.</param>
        public virtual void setLabelStep(int majorTickStep, int minorTickStep, int majorTickOffset, int minorTickOffset)
        {
            // Minor tick offset defaults to major tick offset if it is not specified
            minorTickOffset = (minorTickOffset == NoIntValue) ? majorTickOffset : minorTickOffset;

            // The major tick step must be at least 1.
            majorTickStep = Math.Max(1, majorTickStep);

            // Mod the offsets with step size to simplify calculation
            majorTickOffset = MathUtil.PositiveMod(majorTickOffset, majorTickStep);
            // With minor labelling, a negative minor offset falls back to the major offset before
            // being reduced by the step.
            if (minorTickStep > 0)
            {
                minorTickOffset = (minorTickOffset < 0) ? majorTickOffset : minorTickOffset;
                minorTickOffset %= minorTickStep;
            }

            // Labels are counted in ascending position across everything stored, text and minor
            // labels included. Off-step labels get option 5 if they fall on the minor step, else
            // 6; on-step ones are untouched. Example: major step 3 with offset 1 leaves indexes 1,
            // 4 and 7 alone. Labels added later are not affected.
            int tickCount = -1;
            IDictionaryEnumerator tickEnum = axisLabels.GetEnumerator();
            while (tickEnum.MoveNext())
            {
                ++tickCount;

                if ((tickCount - majorTickOffset) % majorTickStep != 0)
                {
                    int newPriority = ((minorTickStep > 0) && ((tickCount - minorTickOffset)
                        % minorTickStep == 0)) ? 5 : 6;

                    SearchTerm value = (SearchTerm)tickEnum.Value;
                    value.AddOptions(newPriority);
                }
            }
        }

        public virtual void setLabelStep(int majorTickStep, int minorTickStep, int majorTickOffset)
        {
            setLabelStep(majorTickStep, minorTickStep, majorTickOffset, NoIntValue);
        }

        public virtual void setLabelStep(int majorTickStep, int minorTickStep)
        {
            setLabelStep(majorTickStep, minorTickStep, 0, NoIntValue);
        }

        public virtual void setLabelStep(int majorTickStep)
        {
            setLabelStep(majorTickStep, 0, 0, NoIntValue);
        }

        /// <param name="labels">An array of strings where each string is a label.</param>
        public virtual TextBox setLabels(string[] labels)
        {
            labels = Chart.ReturnValues(labels);
            if ((labels != null) && (labels.Length > 0))
            {
                // Labels sit at index positions 0 to n-1 on an index scale (mode 2). Null or empty
                // input leaves scale and labels as they were; an empty string removes the label at
                // its index.
                SetIndexRange(0, labels.Length - 1);

                for (int i = 0; i < labels.Length; ++i)
                {
                    SetLabelText(i, labels[i]);
                }
            }

            return layout.GetTickTemplate();
        }

        /// <param name="labels">
        /// An array of double where each value is an axis value.
        /// </param>
        ///
        /// <param name="formatString">
        /// <para>The format string to use when converting the value to label string.</para>
        /// </param>
        public virtual TextBox setLabels(double[] labels, string formatString)
        {
            labels = Chart.ReturnValues(labels);
            if ((labels != null) && (labels.Length > 0))
            {
                SetIndexRange(0, labels.Length - 1);

                for (int i = 0; i < labels.Length; ++i)
                {
                    // The label keeps its value; with a format its text is fixed now, otherwise
                    // FormatLabels fills it later. A NoValue entry removes the label at that index
                    // and gives null.
                    SearchTerm label = SetLabelValue(i, labels[i], 0);
                    if (label != null)
                    {
                        if (!MathUtil.IsEmpty(formatString))
                        {
                            label.SetPattern(FormatLabel(labels[i], formatString));
                        }
                    }
                }
            }

            return layout.GetTickTemplate();
        }

        public virtual TextBox setLabels(double[] labels)
        {
            return setLabels(labels, null);
        }

        /// <summary>
        /// <para>An obselete alias of setLabels.</para>
        /// </summary>
        public virtual TextBox setLabels2(double[] labels, string formatString)
        {
            return setLabels(labels, formatString);
        }

        /// <summary>
        /// <para>An obselete alias of setLabels.</para>
        /// </summary>
        public virtual TextBox setLabels2(double[] labels)
        {
            return setLabels(labels);
        }

        /// <param name="labels">An array of DateTime where each value is an axis value.</param>
        /// <param name="formatString">The format string to use when converting the value to label string.</param>
        public virtual void setLabels(DateTime[] labels, string formatString)
        {
            setLabels(ChartDirector.Chart.CTime(labels), formatString);
        }

        public virtual void setLabels(DateTime[] labels)
        {
            setLabels(labels, null);
        }

        public virtual void setLabels2(DateTime[] labels, string formatString)
        {
            setLabels(labels, formatString);
        }

        public virtual void setLabels2(DateTime[] labels)
        {
            setLabels(labels);
        }

        /// <summary>
        /// <para>Returns an object that renders the axis labels using CDML tables.</para>
        /// </summary>
        ///
        /// <returns>
        /// <para>A CDMLTable object for making the axis labels.</para>
        /// </returns>
        public virtual CDMLTable makeLabelTable()
        {
            // Assume the labels are indented.
            setIndent(true);

            // Assume the labels are located at the interval between ticks.
            setTickOffset(0.5);

            // Value labels need their text before the table reads it.
            FormatLabels();

            // Get the positions of the ticks
            double[] ticks = getTicks();

            // Count the number of non-blank labels.
            int nonBlankLabels = 0;
            // Counted first because the table is sized by the number of non-blank labels.
            for (int i = 0; i < ticks.Length; ++i)
            {
                if (GetTableLabel(ticks[i]) != null)
                {
                    ++nonBlankLabels;
                }
            }

            // Create the table to render the labels
            if (HasLabelTable())
            {
                // When HasLabelTable is true (it returns layout.IsVerticalAxis) the labels fill
                // one column, from the highest position down unless the axis is inverted.
                labelTable = new CDMLTable(Area, 1, nonBlankLabels);
                labelTable.getColStyle(0).setText(StringTable.GetMessage(34556));

                int nextNotBlank = 0;
                for (int i = 0; i < ticks.Length; ++i)
                {
                    double tickValue = ticks[IsInverted() ? i : ticks.Length - i - 1];
                    SearchTerm label = GetTableLabel(tickValue);
                    if (label != null)
                    {
                        labelTable.setText(0, nextNotBlank, label.GetPattern());
                        labelTable.getRowStyle(nextNotBlank++).setText(StringTable.GetMessage(34563) + MathUtil.ToText(tickValue));
                    }
                }
            }
            else
            {
                // Otherwise they fill one row in ascending position unless the axis is inverted.
                labelTable = new CDMLTable(Area, nonBlankLabels, 1);
                labelTable.getRowStyle(0).setText(StringTable.GetMessage(34556));

                int nextNotBlank = 0;
                for (int i = 0; i < ticks.Length; ++i)
                {
                    double tickValue = ticks[IsInverted() ? ticks.Length - i - 1 : i];
                    SearchTerm label = GetTableLabel(tickValue);
                    if (label != null)
                    {
                        labelTable.setText(nextNotBlank, 0, label.GetPattern());
                        labelTable.getColStyle(nextNotBlank++).setText(StringTable.GetMessage(34563) + MathUtil.ToText(tickValue));
                    }
                }
            }

            return labelTable;
        }

        /// <summary>
        /// <para>Gets the non-blank label at a tick position.</para>
        /// </summary>
        private SearchTerm GetTableLabel(double v)
        {
            // The range test adds the labelOffset field as stored, not the resolved offset. Labels
            // with option 4 or without text are left out.
            if (!IsInRange(v + labelOffset))
            {
                return null;
            }

            SearchTerm label = FindLabel(v);
            if ((label == null) || label.HasOption(4) || MathUtil.IsEmpty(label.GetPattern()))
            {
                return null;
            }

            return label;
        }

        /// <summary>
        /// <para>Returns the CDMLTable object rendering the axis labels.</para>
        /// </summary>
        public virtual CDMLTable getLabelTable()
        {
            return labelTable;
        }

        /// <summary>
        /// <para>Sets the axis to a linear range of label indexes.</para>
        /// </summary>
        ///
        /// <param name="lowerLimit">The lower limit of the range.</param>
        /// <param name="upperLimit">The upper limit of the range.</param>
        internal void SetIndexRange(double lowerLimit, double upperLimit)
        {
            scale.InitializeLinear(lowerLimit, upperLimit);
            scaleMode = 2;
        }

        /// <summary>
        /// <para>Sets the axis to use linear scaling.</para>
        /// </summary>
        public virtual void setLinearScale(string formatString)
        {
            autoScale.SetScaleKind(1);
            if (!MathUtil.IsEmpty(formatString))
            {
                setLabelFormat(formatString);
            }
        }

        public virtual void setLinearScale()
        {
            setLinearScale(null);
        }

        /// <summary>
        /// <para>An obselete alias of setLinearScale.</para>
        /// </summary>
        public virtual void setLinearScale3(string formatString)
        {
            setLinearScale(formatString);
        }

        /// <summary>
        /// <para>An obselete alias of setLinearScale.</para>
        /// </summary>
        public virtual void setLinearScale3()
        {
            setLinearScale();
        }

        /// <summary>
        /// <para>Sets the axis to use linear scaling.</para>
        /// </summary>
        ///
        /// <param name="lowerLimit">The lower limit of the axis.</param>
        /// <param name="upperLimit">The upper limit of the axis.</param>
        /// <param name="labels">The labels to be placed evenly along the axis.</param>
        public virtual void setLinearScale(double lowerLimit, double upperLimit, string[] labels)
        {
            scale.InitializeLinear(lowerLimit, upperLimit);
            scaleMode = 3;

            // Removes ticks as well as text labels.
            ClearLabels();

            if (labels != null)
            {
                // Labels are spread evenly including both ends. Example: 0 to 100 with five labels
                // are 25 apart, at 0, 25, 50, 75 and 100. A single label sits at the lower limit.
                double x = (upperLimit - lowerLimit) / Math.Max(1, labels.Length - 1);
                for (int i = 0; i < labels.Length; ++i)
                {
                    SetLabelText(lowerLimit + x * i, labels[i]);
                }
            }
        }

        /// <summary>
        /// <para>An obselete alias of setLinearScale.</para>
        /// </summary>
        public virtual void setLinearScale2(double lowerLimit, double upperLimit, string[] labels)
        {
            setLinearScale(lowerLimit, upperLimit, labels);
        }

        /// <summary>
        /// <para>Sets the axis to use linear scaling.</para>
        /// </summary>
        ///
        /// <param name="lowerLimit">The lower limit of the axis.</param>
        /// <param name="upperLimit">The upper limit of the axis.</param>
        /// <param name="majorTickInc">The major tick increment. 0 for automatic.</param>
        /// <param name="minorTickInc">The minor tick increment. 0 for automatic.</param>
        public virtual void setLinearScale(double lowerLimit, double upperLimit, double majorTickInc, double minorTickInc)
        {
            // Any open limit or a zero increment switches to auto scaling (mode 1) within the
            // given limits.
            if (lowerLimit == NoValue || upperLimit == NoValue || majorTickInc == 0)
            {
                SetUserLimits(lowerLimit, upperLimit);
                scaleMode = 1;
                autoScale.SetScaleKind(1);

                // These padding settings replace those SetUserLimits just made. Both limits fixed:
                // no padding. Only a lower limit: top open, bottom 0, third argument 0 when that
                // limit is not negative. Only an upper limit mirrors this.
                if ((lowerLimit != NoValue) && (upperLimit != NoValue))
                {
                    autoScale.SetPadding(0, 0, 0);
                }
                else if (lowerLimit != NoValue)
                {
                    autoScale.SetPadding(NoValue, 0, lowerLimit >= 0 ? 0 : NoValue);
                }
                else if (upperLimit != NoValue)
                {
                    autoScale.SetPadding(0, NoValue, upperLimit <= 0 ? 0 : NoValue);
                }

                return;
            }

            scale.InitializeLinear(lowerLimit, upperLimit);
            scaleMode = 3;

            // Applies customized axis scaling
            if (majorTickInc != NoValue)
            {
                // Unless ResolveFlag(true, true) holds, ticks start at the lower limit cut to a
                // multiple of the increment. The C# remainder keeps the sign: lower 7, increment 5
                // gives 5; lower -7 gives -7 - (-2) = -5.
                double yBottomEdge = autoScale.ResolveFlag(true, true) ? lowerLimit : lowerLimit - lowerLimit % majorTickInc;
                LinearTickGenerator tmlt = new LinearTickGenerator();
                // If generation fails, the scale stays set but no ticks are added.
                if (tmlt.TryGenerate(lowerLimit, upperLimit, yBottomEdge, majorTickInc, minorTickInc))
                {
                    SetTickPositions(tmlt.GetMajorTicks(), tmlt.GetMinorTicks());
                }
            }
        }

        public virtual void setLinearScale(double lowerLimit, double upperLimit, double majorTickInc)
        {
            setLinearScale(lowerLimit, upperLimit, majorTickInc, 0);
        }

        public virtual void setLinearScale(double lowerLimit, double upperLimit)
        {
            setLinearScale(lowerLimit, upperLimit, 0, 0);
        }

        /// <summary>
        /// <para>Sets the axis to use log scaling.</para>
        /// </summary>
        public virtual void setLogScale(string formatString)
        {
            autoScale.SetScaleKind(3);
            if (!MathUtil.IsEmpty(formatString))
            {
                setLabelFormat(formatString);
            }
        }

        public virtual void setLogScale()
        {
            setLogScale(null);
        }

        /// <summary>
        /// <para>An obselete alias of setLogScale.</para>
        /// </summary>
        public virtual void setLogScale3(string formatString)
        {
            setLogScale(formatString);
        }

        /// <summary>
        /// <para>An obselete alias of setLogScale.</para>
        /// </summary>
        public virtual void setLogScale3()
        {
            setLogScale();
        }

        /// <summary>
        /// <para>Sets the axis to use log scaling.</para>
        /// </summary>
        ///
        /// <param name="lowerLimit">The lower limit of the axis.</param>
        /// <param name="upperLimit">The upper limit of the axis.</param>
        /// <param name="labels">The labels to be placed evenly along the axis.</param>
        public virtual void setLogScale(double lowerLimit, double upperLimit, string[] labels)
        {
            // Both limits must be nonzero and of the same sign; otherwise the call changes
            // nothing.
            if (lowerLimit * upperLimit <= 0)
            {
                return;
            }

            scale.InitializeLogarithmic(lowerLimit, upperLimit);
            scaleMode = 4;

            ClearLabels();

            if (labels != null)
            {
                // Labels are spaced geometrically. Example: 1 to 1000 with four labels gives 1,
                // 10, 100, 1000. Negative limits work because their ratio is positive.
                double x = Math.Log(upperLimit / lowerLimit) / Math.Max(1, labels.Length - 1);
                for (int i = 0; i < labels.Length; ++i)
                {
                    SetLabelText(lowerLimit * Math.Exp(x * i), labels[i]);
                }
            }
        }

        /// <summary>
        /// <para>An obselete alias of setLogScale.</para>
        /// </summary>
        public virtual void setLogScale2(double lowerLimit, double upperLimit, string[] labels)
        {
            setLogScale(lowerLimit, upperLimit, labels);
        }

        /// <summary>
        /// <para>Sets the axis to use log scaling.</para>
        /// </summary>
        ///
        /// <param name="lowerLimit">The lower limit of the axis.</param>
        /// <param name="upperLimit">The upper limit of the axis.</param>
        /// <param name="majorTickInc">The major tick increment. 0 for automatic.</param>
        /// <param name="minorTickInc">The minor tick increment.</param>
        public virtual void setLogScale(double lowerLimit, double upperLimit, double majorTickInc, double minorTickInc)
        {
            if (lowerLimit == NoValue || upperLimit == NoValue || majorTickInc == 0)
            {
                SetUserLimits(lowerLimit, upperLimit);
                scaleMode = 1;
                autoScale.SetScaleKind(3);
                // Unlike the linear case, the third padding argument is always 0 here.
                autoScale.SetPadding((upperLimit == NoValue) ? NoValue : 0, (lowerLimit == NoValue) ? NoValue : 0, 0);
                return;
            }
            else if (lowerLimit * upperLimit <= 0)
            {
                // Explicit log limits need the same sign rule as above.
                return;
            }

            scale.InitializeLogarithmic(lowerLimit, upperLimit);
            scaleMode = 4;

            if ((majorTickInc > 0) && (majorTickInc != NoValue))
            {
                // A wholly negative range is mirrored to positive so Math.Log10 is defined; the
                // ticks are negated back at the end.
                bool negative = (lowerLimit < 0) && (upperLimit < 0);
                if (negative)
                {
                    lowerLimit = -lowerLimit;
                    upperLimit = -upperLimit;
                }

                // A negative minor step becomes 0. The values 1.6e+308 and 1.5e+308 pass through
                // unchanged; any other step is taken as a ratio and turned into a log10 step, e.g.
                // 100 becomes 2.
                if (minorTickInc < 0)
                {
                    minorTickInc = 0;
                }
                else if ((minorTickInc != 1.6e+308) && (minorTickInc != 1.5e+308))
                {
                    minorTickInc = Math.Log10(minorTickInc);
                }

                if ((majorTickInc != 1.6e+308) && (majorTickInc != 1.5e+308))
                {
                    majorTickInc = Math.Log10(majorTickInc);
                }

                // After mirroring a range can run high-to-low; only those two special steps are
                // negated then.
                if (lowerLimit > upperLimit)
                {
                    if ((majorTickInc == 1.6e+308) || (majorTickInc == 1.5e+308))
                    {
                        majorTickInc = -majorTickInc;
                    }

                    if ((minorTickInc == 1.6e+308) || (minorTickInc == 1.5e+308))
                    {
                        minorTickInc = -minorTickInc;
                    }
                }

                // The start edge is in log units. With a special step it is floored to a whole
                // power: lower 30 gives 1.477, floored to 1. Otherwise it is cut to a multiple of
                // the step unless ResolveFlag(true, true) holds.
                double yBottomEdge = Math.Log10(lowerLimit);
                double absMajorTickInc = Math.Abs(majorTickInc);
                if ((absMajorTickInc == 1.6e+308) || (absMajorTickInc == 1.5e+308))
                {
                    yBottomEdge = Math.Floor(yBottomEdge);
                }
                else if (!autoScale.ResolveFlag(true, true))
                {
                    yBottomEdge -= yBottomEdge % absMajorTickInc;
                }

                LogTickGenerator tmlt = new LogTickGenerator();
                if (tmlt.TryGenerate(Math.Log10(lowerLimit), Math.Log10(upperLimit), yBottomEdge, majorTickInc,
                    minorTickInc))
                {
                    double[] majorTicks = tmlt.GetMajorTicks();
                    double[] minorTicks = tmlt.GetMinorTicks();

                    // Convert the log ticks values back to linear
                    for (int i = 0; i < majorTicks.Length; ++i)
                    {
                        // Back to axis values: 1, 2, 3 become 10, 100, 1000.
                        majorTicks[i] = Math.Pow(10, majorTicks[i]);
                    }

                    for (int i = 0; i < minorTicks.Length; ++i)
                    {
                        minorTicks[i] = Math.Pow(10, minorTicks[i]);
                    }

                    if (negative)
                    {
                        for (int i = 0; i < majorTicks.Length; ++i)
                        {
                            majorTicks[i] = -majorTicks[i];
                        }

                        for (int i = 0; i < minorTicks.Length; ++i)
                        {
                            minorTicks[i] = -minorTicks[i];
                        }
                    }

                    SetTickPositions(majorTicks, minorTicks);
                }
            }
        }

        public virtual void setLogScale(double lowerLimit, double upperLimit, double majorTickInc)
        {
            setLogScale(lowerLimit, upperLimit, majorTickInc, 0);
        }

        public virtual void setLogScale(double lowerLimit, double upperLimit)
        {
            setLogScale(lowerLimit, upperLimit, 0, 0);
        }

        /// <summary>
        /// <para>Sets the axis to use date/time scaling.</para>
        /// </summary>
        public virtual void setDateScale(string formatString)
        {
            autoScale.SetScaleKind(2);
            if (!MathUtil.IsEmpty(formatString))
            {
                setLabelFormat(formatString);
            }
        }

        public virtual void setDateScale()
        {
            setDateScale((string)null);
        }

        /// <summary>
        /// <para>An obselete alias of setDateScale.</para>
        /// </summary>
        public virtual void setDateScale3(string formatString)
        {
            setDateScale(formatString);
        }

        /// <summary>
        /// <para>An obselete alias of setDateScale.</para>
        /// </summary>
        public virtual void setDateScale3()
        {
            setDateScale();
        }

        /// <summary>
        /// <para>Sets the axis to use date/time scaling with the given labels.</para>
        /// </summary>
        public virtual void setDateScale(double lowerLimit, double upperLimit, string[] labels)
        {
            // Same as the linear form, then marked as a date axis (mode 5).
            setLinearScale(lowerLimit, upperLimit, labels);
            scaleMode = 5;
        }

        /// <summary>
        /// <para>An obselete alias of setDateScale.</para>
        /// </summary>
        public virtual void setDateScale2(double lowerLimit, double upperLimit, string[] labels)
        {
            setDateScale(lowerLimit, upperLimit, labels);
        }

        public virtual void setDateScale(DateTime lowerLimit, DateTime upperLimit, string[] labels)
        {
            setDateScale(ChartDirector.Chart.CTime(lowerLimit), ChartDirector.Chart.CTime(upperLimit), labels);
        }

        /// <summary>
        /// <para>An obselete alias of setDateScale.</para>
        /// </summary>
        public virtual void setDateScale2(DateTime lowerLimit, DateTime upperLimit, string[] labels)
        {
            setDateScale(lowerLimit, upperLimit, labels);
        }

        /// <summary>
        /// <para>Sets the axis to use date/time scaling.</para>
        /// </summary>
        ///
        /// <param name="lowerLimit">The lower limit of the axis in seconds.</param>
        /// <param name="upperLimit">The upper limit of the axis in seconds.</param>
        /// <param name="majorTickInc">The major tick increment in seconds. 0 for automatic.</param>
        /// <param name="minorTickInc">The minor tick increment in seconds.</param>
        public virtual void setDateScale(double lowerLimit, double upperLimit, double majorTickInc, double minorTickInc)
        {
            // Auto date scaling keeps the padding SetUserLimits chose.
            if (lowerLimit == NoValue || upperLimit == NoValue || majorTickInc == 0)
            {
                SetUserLimits(lowerLimit, upperLimit);
                scaleMode = 1;
                autoScale.SetScaleKind(2);
                return;
            }

            scale.InitializeLinear(lowerLimit, upperLimit);
            scaleMode = 5;

            // Applies customized axis scaling
            if (majorTickInc != NoValue)
            {
                // Unless ResolveFlag(true, true) holds, ticks start at DateHelper.FloorToInterval
                // of the lower limit.
                double yBottomEdge = autoScale.ResolveFlag(true, true) ? lowerLimit : DateHelper.FloorToInterval(
                    lowerLimit, majorTickInc);
                ScaledTickGenerator tmlt = new ScaledTickGenerator();
                if (tmlt.TryGenerate(lowerLimit, upperLimit, yBottomEdge, majorTickInc, minorTickInc))
                {
                    SetTickPositions(tmlt.GetMajorTicks(), tmlt.GetMinorTicks());
                }
            }
        }

        public virtual void setDateScale(double lowerLimit, double upperLimit, double majorTickInc)
        {
            setDateScale(lowerLimit, upperLimit, majorTickInc, 0);
        }

        public virtual void setDateScale(double lowerLimit, double upperLimit)
        {
            setDateScale(lowerLimit, upperLimit, 0, 0);
        }

        public virtual void setDateScale(DateTime lowerLimit, DateTime upperLimit, double majorTickInc, double minorTickInc)
        {
            setDateScale(ChartDirector.Chart.CTime(lowerLimit), ChartDirector.Chart.CTime(upperLimit), majorTickInc, minorTickInc);
        }

        public virtual void setDateScale(DateTime lowerLimit, DateTime upperLimit, double majorTickInc)
        {
            setDateScale(lowerLimit, upperLimit, majorTickInc, 0);
        }

        public virtual void setDateScale(DateTime lowerLimit, DateTime upperLimit)
        {
            setDateScale(lowerLimit, upperLimit, 0, 0);
        }

        /// <summary>
        /// <para>Links this axis to another axis for axis synchronization.</para>
        /// </summary>
        ///
        /// <param name="axis">The master axis to be linked to.</param>
        /// <param name="slope">The scale parameter of the linear transform.</param>
        /// <param name="intercept">The offset parameter of the linear transform.</param>
        public virtual void syncAxis(Axis axis, double slope, double intercept)
        {
            // Linking an axis to itself unlinks it and returns it to auto mode. The object casts
            // force a reference comparison.
            axis = ((object)axis == (object)this) ? null : axis;

            masterAxis = axis;
            syncSlope = slope;
            syncIntercept = intercept;
            scaleMode = (axis == null) ? 1 : 6;
        }

        public virtual void syncAxis(Axis axis, double slope)
        {
            syncAxis(axis, slope, 0);
        }

        public virtual void syncAxis(Axis axis)
        {
            syncAxis(axis, 1, 0);
        }

        /// <summary>
        /// <para>Links this axis to another axis for scale copying.</para>
        /// </summary>
        ///
        /// <param name="axis">The master axis to be linked to.</param>
        public virtual void copyAxis(Axis axis)
        {
            axis = ((object)axis == (object)this) ? null : axis;

            masterAxis = axis;
            // Slope 1 and intercept 0 make value conversions pass through unchanged; mode 7 makes
            // SyncTicks clone the master's labels.
            syncSlope = 1;
            syncIntercept = 0;
            scaleMode = (axis == null) ? 1 : 7;
        }

        /// <summary>
        /// <para>Adds a mark at a position on the axis.</para>
        /// </summary>
        ///
        /// <param name="value">The position of the mark on the axis.</param>
        /// <param name="lineColor">The color of the mark.</param>
        /// <param name="text">The label to attach to the mark.</param>
        /// <param name="font">The name of the font to use for the label.</param>
        /// <param name="fontSize">The size of the font to use for the label in points.</param>
        public virtual Mark addMark(double value, int lineColor, string text, string font, double fontSize)
        {
            return layout.AddMark(Area, this, value, lineColor, text, font, fontSize);
        }

        public virtual Mark addMark(double value, int lineColor, string text, string font)
        {
            return addMark(value, lineColor, text, font, 8);
        }

        public virtual Mark addMark(double value, int lineColor, string text)
        {
            return addMark(value, lineColor, text, null, 8);
        }

        public virtual Mark addMark(double value, int lineColor)
        {
            return addMark(value, lineColor, null, null, 8);
        }

        /// <summary>
        /// <para>Gets a mark on the axis.</para>
        /// </summary>
        internal Mark GetMark(int index)
        {
            return layout.GetMarkAt(index);
        }

        /// <summary>
        /// <para>Adds a background color zone between 2 values on the axis.</para>
        /// </summary>
        ///
        /// <param name="startValue">The axis value at the start of the color zone.</param>
        /// <param name="endValue">The axis value at the end of the color zone.</param>
        /// <param name="color">The color of the color zone.</param>
        public virtual void addZone(double startValue, double endValue, int color)
        {
            layout.AddMarkAtAngle(startValue, endValue, color);
        }

        /// <summary>
        /// <para>Converts an axis value to the closest pixel coordinate.</para>
        /// </summary>
        internal int GetPixelPosition(double v)
        {
            return (int)MathUtil.Round(ToPixelValue(v));
        }

        /// <summary>
        /// <para>Converts an axis value to a coordinate along the axis.</para>
        /// </summary>
        internal double ToPixelValue(double v)
        {
            // Without manual layout a synced axis maps entirely through the master, so its own
            // reversed flag, indent, margins and length are unused. Values go to master units
            // first: slope 2, intercept 10 turn 30 into 10.
            if (masterAxis != null && !manualLayout)
            {
                if (inRecursion)
                {
                    return 0;
                }

                inRecursion = true;
                double ret = masterAxis.ToPixelValue((v - syncIntercept) / syncSlope);
                inRecursion = false;
                return ret;
            }

            // With manual layout the master's normalized position is taken, then this axis applies
            // its own reversal, indent and length.
            double d = manualLayout ? ToNormalized(v) : scale.ToNormalized(v);
            if (reversed)
            {
                d = 1 - d;
            }

            // Indenting adds half a unit at each end. Example: range 0 to 4 (w = 4): d = 0 becomes
            // 0.5 / 5 = 0.1 and d = 1 becomes 4.5 / 5 = 0.9.
            if (indentMode == 1)
            {
                double w = Math.Abs(getMaxValue() - getMinValue());
                d = (0.5 + d * w) / (1 + w);
            }

            // Example: length 100, top margin 10, bottom margin 5: d = 0 gives 5 and d = 1 gives
            // 90.
            return d * (axisLength - topMargin - bottomMargin) + bottomMargin;
        }

        /// <summary>
        /// <para>Converts an axis value to a normalized position.</para>
        /// </summary>
        private double ToNormalized(double v)
        {
            // Follows the master whatever manualLayout is, so a manual layout still uses the
            // master's scale.
            if (masterAxis != null)
            {
                if (inRecursion)
                {
                    return 0;
                }

                inRecursion = true;
                double ret = masterAxis.ToNormalized((v - syncIntercept) / syncSlope);
                inRecursion = false;
                return ret;
            }

            return scale.ToNormalized(v);
        }

        /// <summary>
        /// <para>Converts a coordinate along the axis to an axis value.</para>
        /// </summary>
        internal double PositionToValue(double x)
        {
            if (masterAxis != null && !manualLayout)
            {
                if (inRecursion)
                {
                    return 0;
                }

                inRecursion = true;
                // Inverse of the master path in ToPixelValue: master value times slope plus
                // intercept.
                double ret = masterAxis.PositionToValue(x) * syncSlope + syncIntercept;
                inRecursion = false;
                return ret;
            }

            // Undoes ToPixelValue in reverse order: margins, indent, then reversal. Example:
            // length 100, no margins, range 0 to 4 indented: x = 10 gives d = 0.1, then (0.1 * 5 -
            // 0.5) / 4 = 0.
            double d = (x - bottomMargin) / (axisLength - topMargin - bottomMargin);
            if (indentMode == 1)
            {
                double w = Math.Abs(getMaxValue() - getMinValue());
                d = (d * (1 + w) - 0.5) / w;
            }

            if (reversed)
            {
                d = 1 - d;
            }

            return manualLayout ? FromNormalized(d) : scale.FromNormalized(d);
        }

        /// <summary>
        /// <para>Converts a normalized position to an axis value.</para>
        /// </summary>
        private double FromNormalized(double d)
        {
            if (masterAxis != null)
            {
                if (inRecursion)
                {
                    return 0;
                }

                inRecursion = true;
                double ret = masterAxis.FromNormalized(d) * syncSlope + syncIntercept;
                inRecursion = false;
                return ret;
            }

            return scale.FromNormalized(d);
        }

        /// <summary>
        /// <para>Gets the thickness of the axis labels in pixels.</para>
        /// </summary>
        public virtual int getThickness()
        {
            IntRangeTracker rect = GetLabelBounds();
            // Each alignment reads the bounds on one side, negated for the minimum sides, never
            // below 0; any other alignment reports 0.
            switch (layout.GetOrientation())
            {
                case 4:
                    return Math.Max(0, -rect.MinFirst);

                case 6:
                    return Math.Max(0, rect.MaxFirst);

                case 8:
                    return Math.Max(0, -rect.MinSecond);

                case 2:
                    return Math.Max(0, rect.MaxSecond);

                default:
                    return 0;
            }
        }

        internal int GetCrossOffset()
        {
            return layout.GetLineWidth();
        }

        /// <summary>
        /// <para>Gets the axis length in pixels.</para>
        /// </summary>
        internal int GetLengthValue()
        {
            return axisLength;
        }

        /// <summary>
        /// <para>Gets the bounds of the axis graphics.</para>
        /// </summary>
        internal IntRangeTracker GetLabelBounds()
        {
            return layout.BuildAxisLayout(this, (DrawArea)null);
        }

        internal int GetXPixel()
        {
            return layout.GetAbsoluteX();
        }

        internal int GetYPixel()
        {
            return layout.GetAbsoluteY();
        }

        /// <summary>
        /// <para>Gets the x coordinate of the axis.</para>
        /// </summary>
        public virtual int getX()
        {
            return GetXPixel();
        }

        /// <summary>
        /// <para>Gets the y coordinate of the axis.</para>
        /// </summary>
        public virtual int getY()
        {
            return GetYPixel();
        }

        /// <summary>
        /// <para>Gets the alignment of the axis.</para>
        /// </summary>
        public virtual int getAlignment()
        {
            return layout.GetOrientation();
        }

        /// <summary>
        /// <para>Gets the axis value at the start of the axis.</para>
        /// </summary>
        public virtual double getMinValue()
        {
            if (masterAxis != null)
            {
                if (inRecursion)
                {
                    return 0;
                }

                inRecursion = true;
                double temp = masterAxis.getMinValue() * syncSlope + syncIntercept;
                inRecursion = false;
                return temp;
            }

            // The reversed flag swaps the ends; with a master, a negative slope swaps them
            // instead.
            return reversed ? scale.GetMaximum() : scale.GetMinimum();
        }

        /// <summary>
        /// <para>Gets the axis value at the end of the axis.</para>
        /// </summary>
        public virtual double getMaxValue()
        {
            if (masterAxis != null)
            {
                if (inRecursion)
                {
                    return 0;
                }

                inRecursion = true;
                double temp = masterAxis.getMaxValue() * syncSlope + syncIntercept;
                inRecursion = false;
                return temp;
            }

            return reversed ? scale.GetMinimum() : scale.GetMaximum();
        }

        /// <summary>
        /// <para>Determines whether an axis value is within the axis range.</para>
        /// </summary>
        internal bool IsInRange(double v)
        {
            // Tolerance 0.0001. An indented axis accepts half a unit beyond each end; the ends are
            // ordered first, so this also holds when the axis is inverted.
            return (indentMode != 1) ? MathUtil.IsBetween(getMinValue(), v, getMaxValue(), 0.0001) :
                MathUtil.IsBetween(Math.Min(getMinValue(), getMaxValue()) - 0.5, v, Math.Max(getMinValue(),
                    getMaxValue()) + 0.5, 0.0001);
        }

        /// <summary>
        /// <para>Determines whether a value is an encoded relative offset.</para>
        /// </summary>
        internal bool IsFiniteValue(double x)
        {
            // A window around 1e+200 that tells encoded relative offsets from plain ones; see
            // GetTickOffsetPixels.
            return MathUtil.InRange(1e+194, Math.Abs(x), 1e+206);
        }

        /// <summary>
        /// <para>Gets the axis end at which ticks are reflected for an indented axis.</para>
        /// </summary>
        internal double GetZeroCrossing()
        {
            // Only an indented axis with an offset of exactly 0.5 or -0.5 has a crossing: the
            // lower end for 0.5, the upper end for -0.5. Otherwise NoValue means none.
            double offset = GetTickOffsetPixels();
            if (GetIndent() == 1)
            {
                if (offset == 0.5)
                {
                    return Math.Min(getMaxValue(), getMinValue());
                }
            }

            return (GetIndent() == 1) && (offset == -0.5) ? Math.Max(getMaxValue(), getMinValue()) :
                NoValue;
        }

        /// <summary>
        /// <para>Gets the scaling mode.</para>
        /// </summary>
        internal int GetLayoutMode()
        {
            return scaleMode;
        }

        /// <summary>
        /// <para>Gets the effective scaling mode.</para>
        /// </summary>
        internal int GetAlignment()
        {
            // Under recursion the linear mode 3 is reported. Auto modes 0 and 1 report the mode
            // their scale kind would give, matching ApplyAutoScale.
            if (masterAxis != null)
            {
                if (inRecursion)
                {
                    return 3;
                }

                inRecursion = true;
                int ret = masterAxis.GetAlignment();
                inRecursion = false;
                return ret;
            }

            int mode = GetLayoutMode();
            if (mode == 0 || mode == 1)
            {
                switch (autoScale.GetScaleKind())
                {
                    case 3:
                        return 4;
                    case 2:
                        return 5;
                    default:
                        return 3;
                }
            }

            return mode;
        }

        internal bool IsDateAxis()
        {
            return GetAlignment() == 4;
        }

        /// <summary>
        /// <para>Gets the positions of the ticks on the axis.</para>
        /// </summary>
        ///
        /// <returns>An array of positions of the ticks on the axis.</returns>
        public virtual double[] getTicks()
        {
            return GetTickValues(false);
        }

        /// <summary>
        /// <para>Gets the axis tick values.</para>
        /// </summary>
        ///
        /// <param name="includeAll">True to include all ticks regardless of range and options.</param>
        internal double[] GetTickValues(bool includeAll)
        {
            double[] ticks = new double[axisLabels.Count];

            int n = 0;
            IDictionaryEnumerator axisTicks = axisLabels.GetEnumerator();
            while (axisTicks.MoveNext())
            {
                double pos = (double)axisTicks.Key;
                SearchTerm label = (SearchTerm)axisTicks.Value;

                // includeAll takes every label; otherwise a label must be in range and must not
                // carry both options 2 and 4.
                if (includeAll || IsInRange(pos) && (!label.HasOption(2) || !label.HasOption(4)))
                {
                    ticks[n++] = pos;
                }
            }

            if (n == ticks.Length)
            {
                return ticks;
            }

            double[] validTicks = new double[n];
            Array.Copy(ticks, 0, validTicks, 0, n);
            return validTicks;
        }

        /// <summary>
        /// <para>Gets the axis tick pixel coordinates.</para>
        /// </summary>
        ///
        /// <param name="markOutside">True to include outside ticks, marked with the sign bit.</param>
        internal int[] GetTickPixels(bool markOutside)
        {
            double zeroBoundary = GetZeroCrossing();

            // One extra slot for the mirrored tick at the crossing.
            int[] coor = new int[axisLabels.Count + ((zeroBoundary == NoValue) ? 0 : 1)];
            int n = 0;
            IDictionaryEnumerator axisTicks = axisLabels.GetEnumerator();
            while (axisTicks.MoveNext())
            {
                SearchTerm label = (SearchTerm)axisTicks.Value;
                // Labels with option 2 give no tick at all.
                if (label.HasOption(2))
                {
                    continue;
                }

                double pos = (double)axisTicks.Key;

                // At the crossing a mirrored tick goes before or after the regular one so
                // coordinates stay in order. Example: crossing 0, offset 0.5: first -0.5, then
                // 0.5. Both use the tickOffset field as stored.
                if ((pos == zeroBoundary) && (tickOffset > 0))
                {
                    coor[n++] = GetPixelPosition(zeroBoundary - tickOffset);
                }

                if (IsInRange(pos + tickOffset))
                {
                    int t = GetPixelPosition(pos + tickOffset);

                    // Ticks with option 1 are dropped unless markOutside; then the sign bit is
                    // set, and a reader must clear it to get the coordinate.
                    if (!label.HasOption(1))
                    {
                        coor[n++] = t;
                    }
                    else if (markOutside)
                    {
                        coor[n++] = t | int.MinValue;
                    }
                }

                if ((pos == zeroBoundary) && (tickOffset < 0))
                {
                    coor[n++] = GetPixelPosition(zeroBoundary - tickOffset);
                }
            }

            if (n == coor.Length)
            {
                return coor;
            }

            int[] validCoor = new int[n];
            Array.Copy(coor, 0, validCoor, 0, n);
            return validCoor;
        }

        /// <summary>
        /// <para>Gets the axis tick positions and whether each tick is an outside tick.</para>
        /// </summary>
        internal object[] GetTickPixelsAndFlags()
        {
            // Same walk as GetTickPixels in axis values; outside ticks are kept and flagged in a
            // parallel array, mirrored ticks never are.
            double zeroBoundary = GetZeroCrossing();

            double[] coor = new double[axisLabels.Count + ((zeroBoundary == NoValue) ? 0 : 1)];
            bool[] outside = new bool[coor.Length];
            int n = 0;
            IDictionaryEnumerator axisTicks = axisLabels.GetEnumerator();
            while (axisTicks.MoveNext())
            {
                SearchTerm label = (SearchTerm)axisTicks.Value;
                if (label.HasOption(2))
                {
                    continue;
                }

                double pos = (double)axisTicks.Key;

                if ((pos == zeroBoundary) && (tickOffset > 0))
                {
                    coor[n] = zeroBoundary - tickOffset;
                    outside[n] = false;
                    ++n;
                }

                if (IsInRange(pos + tickOffset))
                {
                    coor[n] = pos + tickOffset;
                    outside[n] = label.HasOption(1);
                    ++n;
                }

                if ((pos == zeroBoundary) && (tickOffset < 0))
                {
                    coor[n] = zeroBoundary - tickOffset;
                    outside[n] = false;
                    ++n;
                }
            }

            if (n == coor.Length)
            {
                return new object[] { coor, outside };
            }

            double[] validCoor = new double[n];
            Array.Copy(coor, 0, validCoor, 0, n);
            bool[] validOutside = new bool[n];
            Array.Copy(outside, 0, validOutside, 0, n);
            return new object[] { validCoor, validOutside };
        }

        /// <summary>
        /// <para>Returns the labels within the axis range that carry a value.</para>
        /// </summary>
        private ArrayList GetVisibleLabels()
        {
            ArrayList visibleLabels = new ArrayList();
            IDictionaryEnumerator labelEnum = axisLabels.GetEnumerator();
            while (labelEnum.MoveNext())
            {
                double pos = (double)labelEnum.Key;
                SearchTerm label = (SearchTerm)labelEnum.Value;
                // Only in-range labels with a value and neither option 4 nor 16 are returned, so
                // text-only labels are never reformatted.
                if (IsInRange(pos))
                {
                    if (!label.HasOption(4))
                    {
                        if (!label.HasOption(16) && label.GetThreshold() != NoValue)
                        {
                            visibleLabels.Add(label);
                        }
                    }
                }
            }

            return visibleLabels;
        }

        /// <summary>
        /// <para>Stores a label at an axis position.</para>
        /// </summary>
        private SearchTerm SetLabelObject(double pos, SearchTerm label)
        {
            // An empty label is stored unless it carries option 2, which deletes the position
            // instead.
            if (MathUtil.IsEmpty(label.GetPattern()) && (label.GetThreshold() == NoValue))
            {
                if (label.HasOption(2))
                {
                    axisLabels.Remove(pos);
                    return null;
                }
            }

            axisLabels[pos] = label;
            return label;
        }

        /// <summary>
        /// <para>Stores a label with a value at an axis position.</para>
        /// </summary>
        private SearchTerm SetLabelValue(double pos, double value, int options)
        {
            // NoValue deletes any label at the position.
            if (value == NoValue)
            {
                axisLabels.Remove(pos);
                return null;
            }

            return SetLabelObject(pos, new SearchTerm(value, options));
        }

        /// <summary>
        /// <para>Stores a label with a text at an axis position.</para>
        /// </summary>
        private SearchTerm SetLabelText(double pos, string text)
        {
            // Empty text deletes any label at the position; a text label carries no value
            // (NoValue).
            if (MathUtil.IsEmpty(text))
            {
                axisLabels.Remove(pos);
                return null;
            }

            SearchTerm newLabel = new SearchTerm(NoValue, 0);
            newLabel.SetPattern(text);
            return SetLabelObject(pos, newLabel);
        }

        /// <summary>
        /// <para>Gets the label at the axis position given.</para>
        /// </summary>
        ///
        /// <param name="pos">The position in the axis.</param>
        ///
        /// <returns>The label text, or null if there is no label at the position.</returns>
        public virtual string getLabel(double pos)
        {
            SearchTerm label = FindLabel(pos);
            return (label != null) ? label.GetPattern() : null;
        }

        /// <summary>
        /// <para>Adds a label to an axis position.</para>
        /// </summary>
        ///
        /// <param name="pos">The position as an axis value.</param>
        /// <param name="label">The label text.</param>
        public virtual void addLabel(double pos, string label)
        {
            SetLabelText(pos, label);
        }

        /// <summary>
        /// <para>Gets the HTML image map for the axis labels.</para>
        /// </summary>
        ///
        /// <param name="url">The URL of the hot spots.</param>
        /// <param name="queryFormat">The query format of the URL.</param>
        /// <param name="extraAttr">Extra attributes for the area tags.</param>
        /// <param name="offsetX">A value to add to the x-coordinate of all hotspot coordinates.</param>
        /// <param name="offsetY">A value to add to the y-coordinate of all hotspot coordinates.</param>
        public virtual string getHTMLImageMap(string url, string queryFormat, string extraAttr, int offsetX, int offsetY)
        {
            return layout.BuildLabelText(this, url, queryFormat, extraAttr, offsetX, offsetY);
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

        /// <summary>
        /// <para>Gets the HTML image map of the axis area divided into segments.</para>
        /// </summary>
        ///
        /// <param name="noOfSegments">The number of spots in the HTML image map.</param>
        /// <param name="mapWidth">The width of the area.</param>
        /// <param name="url">The URL of the hot spots.</param>
        /// <param name="queryFormat">The query format of the URL.</param>
        /// <param name="extraAttr">Extra attributes for the area tags.</param>
        /// <param name="offsetX">A value to add to the x-coordinate of all hotspot coordinates.</param>
        /// <param name="offsetY">A value to add to the y-coordinate of all hotspot coordinates.</param>
        public virtual string getAxisImageMap(int noOfSegments, int mapWidth, string url, string queryFormat, string extraAttr, int offsetX, int offsetY)
        {
            return layout.BuildTextLayout(this, noOfSegments, mapWidth, url, queryFormat, extraAttr, offsetX, offsetY);
        }

        public virtual string getAxisImageMap(int noOfSegments, int mapWidth, string url, string queryFormat, string extraAttr)
        {
            return getAxisImageMap(noOfSegments, mapWidth, url, queryFormat, extraAttr, 0, 0);
        }

        public virtual string getAxisImageMap(int noOfSegments, int mapWidth, string url, string queryFormat)
        {
            return getAxisImageMap(noOfSegments, mapWidth, url, queryFormat, null, 0, 0);
        }

        public virtual string getAxisImageMap(int noOfSegments, int mapWidth, string url)
        {
            return getAxisImageMap(noOfSegments, mapWidth, url, null, null, 0, 0);
        }

        /// <summary>
        /// <para>Writes a description of the axis and its labels.</para>
        /// </summary>
        ///
        /// <param name="writer">The writer receiving the description.</param>
        internal void WriteMarkup(JsonWriter writer)
        {
            writer.BeginObject();
            int alignment = layout.GetOrientation();
            // Alignments 8 and 2 are measured along x; on other alignments positions are
            // subtracted from the y origin, so larger axis pixels sit higher.
            bool topOrBottom = (alignment == 8) || (alignment == 2);

            writer.WriteProperty(StringTable.GetMessage(21454), layout.GetAbsoluteX())
                .WriteProperty(StringTable.GetMessage(25637), layout.GetAbsoluteY())
                .WriteProperty(StringTable.GetMessage(34568), GetLengthValue())
                .WriteProperty(StringTable.GetMessage(34571), alignment)
                .WriteProperty(StringTable.GetMessage(34578), getThickness())
                .WriteProperty(StringTable.GetMessage(34583), GetAlignment())
                .WriteProperty(StringTable.GetMessage(34588), getMinValue())
                .WriteProperty(StringTable.GetMessage(34597), getMaxValue())
                .WriteProperty(StringTable.GetMessage(34606), (int)MathUtil.Round(topOrBottom
                    ? layout.GetAbsoluteX() + ToPixelValue(getMinValue())
                    : layout.GetAbsoluteY() - ToPixelValue(getMinValue())))
                .WriteProperty(StringTable.GetMessage(34615), (int)MathUtil.Round(topOrBottom
                    ? layout.GetAbsoluteX() + ToPixelValue(getMaxValue())
                    : layout.GetAbsoluteY() - ToPixelValue(getMaxValue())));

            writer.WritePropertyName(StringTable.GetMessage(34624)).BeginObject();

            // Every stored label in ascending position, as [text, value]; text-only labels write
            // NoValue.
            IDictionaryEnumerator labelEnum = axisLabels.GetEnumerator();
            while (labelEnum.MoveNext())
            {
                SearchTerm label = (SearchTerm)labelEnum.Value;
                writer.WritePropertyNumber((double)labelEnum.Key).BeginArray()
                    .WriteValue(label.GetPattern()).WriteValue(label.GetThreshold()).EndArray();
            }

            writer.EndObject();

            writer.EndObject();
        }

        /// <summary>
        /// <para>Gets the label object at an axis position.</para>
        /// </summary>
        ///
        /// <returns>The label object, or null if there is no label at the position.</returns>
        internal SearchTerm FindLabel(double v)
        {
            // Exact key match on a double, so a computed position must equal the stored key bit
            // for bit; a missing key gives null.
            return (SearchTerm)axisLabels[v];
        }

        /// <summary>
        /// <para>Deletes all labels in the axis.</para>
        /// </summary>
        private void ClearLabels()
        {
            axisLabels.Clear();
        }

        /// <summary>
        /// <para>Formats a value using a label format.</para>
        /// </summary>
        ///
        /// <param name="v">The value for the label.</param>
        /// <param name="format">The label format.</param>
        ///
        /// <returns>The formatted label for the value.</returns>
        private string FormatLabel(double v, string format)
        {
            // NoValue gives no text; -1.7e+308 gives a fixed message.
            if (v == NoValue)
            {
                return null;
            }

            if (v == -1.7e+308)
            {
                return StringTable.GetMessage(268);
            }

            // The auto format, an empty format and one other fixed format all use the formatter's
            // default; a negative result gets a prefix.
            bool isAutoFormat = (format != null) && format.Equals(StringTable.GetMessage(34637));
            if (isAutoFormat || MathUtil.IsEmpty(format) || format.Equals(StringTable.GetMessage(34640)))
            {
                string formattedLabel = Formatter.Format(isAutoFormat ? StringTable.GetMessage(34637) : null, v);
                return (formattedLabel[0] != '-') ? formattedLabel :
                    StringTable.GetMessage(5294) + formattedLabel;
            }

            // Template mode 4. One directive inserts the value, the other the tick increment.
            templateParser.Initialize(format, 4);
            string directive;
            while ((directive = templateParser.ParseDirective()) != null)
            {
                string operand = templateParser.GetTokenValue();

                if (directive.Equals(StringTable.GetMessage(1)))
                {
                    templateParser.ReplaceRemainder(Formatter.Format(operand, v));
                }
                else if (directive.Equals(StringTable.GetMessage(34655)))
                {
                    templateParser.ReplaceRemainder(Formatter.Format(operand, tickIncrement));
                }
            }

            string ret = templateParser.ResolveArguments(Formatter);
            if (ret.Length > 0)
            {
                // A negative result gets the same prefix unless the format itself starts with '-'.
                if ((ret[0] == '-') && format[0] != '-')
                {
                    ret = StringTable.GetMessage(5294) + ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// <para>Formats a value using a label template.</para>
        /// </summary>
        ///
        /// <param name="template">The label template.</param>
        /// <param name="v">The value to format.</param>
        /// <param name="mode">The parsing mode of the template.</param>
        ///
        /// <returns>The formatted label for the value.</returns>
        internal string FormatLabelValue(string template, double v, int mode)
        {
            templateParser.Initialize(template, mode);
            string directive;
            while ((directive = templateParser.ParseDirective()) != null)
            {
                string operand = templateParser.GetTokenValue();

                if (directive.Equals(StringTable.GetMessage(1)))
                {
                    templateParser.ReplaceRemainder(Formatter.Format(operand, v));
                }
                else if (directive.Equals(StringTable.GetMessage(8797)))
                {
                    // Inserts the text of the label stored at v.
                    templateParser.ReplaceRemainder(AddLabelText(operand, v));
                }
                else
                {
                    // Other directives go to the chart with the value rounded to an integer.
                    Chart.AddFormattedField(templateParser, Formatter, 0, (int)MathUtil.Round(v), directive);
                }
            }

            return templateParser.ResolveArguments(Formatter);
        }

        /// <summary>
        /// <para>Gets the label text at an axis position, formatted with the given format if any.</para>
        /// </summary>
        ///
        /// <param name="format">The format string, or empty to use the label's own text.</param>
        /// <param name="labelPos">The axis position.</param>
        ///
        /// <returns>The label text, or null if there is no label at the position.</returns>
        internal string AddLabelText(string format, double labelPos)
        {
            SearchTerm label = FindLabel(labelPos);
            if (label == null)
            {
                return null;
            }

            string ret;
            // Without a format the label's own text wins; a label with no text shows its value, as
            // a date when IsInDateRange holds (date-only on a whole day), otherwise plainly. With
            // a format the value is formatted, and text-only labels keep their text.
            if (MathUtil.IsEmpty(format))
            {
                ret = label.GetPattern();
                if (MathUtil.IsEmpty(ret))
                {
                    double value = label.GetThreshold();
                    if (value != NoValue)
                    {
                        if (GeoHelpers.IsInDateRange(value))
                        {
                            ret = Formatter.Format((value % 86400 == 0) ? StringTable.GetMessage(34441) :
                                StringTable.GetMessage(34398), value);
                        }
                        else
                        {
                            ret = Formatter.Format(null, value);
                        }
                    }
                }
            }
            else
            {
                double value = label.GetThreshold();
                if (value != NoValue)
                {
                    ret = Formatter.Format(format, value);
                }
                else
                {
                    ret = label.GetPattern();
                }
            }

            return ret;
        }

        /// <summary>
        /// <para>Detects whether a value falls on a whole step.</para>
        /// </summary>
        private bool IsAligned(double v, double step)
        {
            // A missing value never blocks alignment.
            if (v == NoValue)
            {
                return true;
            }

            // These two step sizes are tested as calendar units: the first day of a month at
            // midnight, and 1 January at midnight.
            if (step == 2.592e+06)
            {
                return new CivilDateTime((long)v).Day() == 1 && (v % 86400 == 0);
            }

            if (step == 3.1104e+07)
            {
                CivilDateTime time = new CivilDateTime((long)v);
                if ((time.Month() == 1) && (time.Day() == 1))
                {
                    return v % 86400 == 0;
                }

                return false;
            }

            // Whole steps within int range use an exact remainder.
            if (MathUtil.InRange(-2.147483647e+09, step, 2.147483647e+09) && (step == Math.Floor(step)))
            {
                return v % step == 0;
            }

            // Fractional steps allow step / 1e+08 at either end of the interval. Example: 0.3 %
            // 0.1 gives 0.09999999999999998, above 0.1 - 1e-09, so 0.3 counts as aligned.
            double remainder = Math.Abs(v) % Math.Abs(step);
            double fuzz = step / 1e+08;
            return !MathUtil.InRange(fuzz, remainder, step - fuzz);
        }

        /// <summary>
        /// <para>Detects whether all values fall on whole steps.</para>
        /// </summary>
        private bool AllAligned(double[] values, double step)
        {
            for (int i = 0; i < values.Length; ++i)
            {
                if (!IsAligned(values[i], step))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// <para>Detects if the condition is satisfied.</para>
        /// </summary>
        ///
        /// <param name="condition">The condition to test.</param>
        /// <param name="v">The value to test against zero.</param>
        private bool TestCondition(string condition, double v)
        {
            if (condition != null)
            {
                if (conditionTable == null)
                {
                    Dictionary<string, int> table = new Dictionary<string, int>(8);
                    table.Add(StringTable.GetMessage(34670), 0);
                    table.Add(StringTable.GetMessage(29154), 1);
                    table.Add(StringTable.GetMessage(34673), 2);
                    table.Add(StringTable.GetMessage(34678), 3);
                    table.Add(StringTable.GetMessage(23186), 4);
                    table.Add(StringTable.GetMessage(34683), 5);
                    table.Add(StringTable.GetMessage(34688), 6);
                    table.Add(StringTable.GetMessage(34693), 7);
                    conditionTable = table;
                }

                int conditionId;
                // A null or unknown condition counts as met.
                if (conditionTable.TryGetValue(condition, out conditionId))
                {
                    switch (conditionId)
                    {
                        case 0:
                            return v > 0;

                        case 1:
                            return v < 0;

                        case 2:
                            return v >= 0;

                        case 3:
                            return v <= 0;

                        // Two keys share each of the equal and not-equal tests.
                        case 4:
                        case 5:
                            return v == 0;

                        case 6:
                        case 7:
                            return v != 0;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// <para>Computes the format rule to apply to each label.</para>
        /// </summary>
        ///
        /// <param name="allLabels">The label values.</param>
        ///
        /// <returns>
        /// An array of indexes into the rule list indicating the rule to apply on each label.
        /// </returns>
        private int[] MatchFormatRules(double[] allLabels)
        {
            // One rule index per label: -1 for no rule, int.MaxValue for a label whose span
            // clashed. FormatLabels turns both into fixed texts.
            int[] match = new int[allLabels.Length];
            bool[] hasBeenMatched = new bool[allLabels.Length];
            bool[] enabled = new bool[formatRules.Count];

            MathUtil.Fill(match, -1);

            // Condition rules switch this gate; format rules after them apply only while it is
            // true. Condition rules are never enabled themselves.
            bool isInclusive = true;

            for (int i = 0; i < formatRules.Count; ++i)
            {
                LabelFormatRule rule = (LabelFormatRule)formatRules[i];

                if (rule.FilterValue != NoValue)
                {
                    enabled[i] = false;

                    // One condition asks whether every label sits on a multiple of the operand,
                    // one inverts the gate, two set it outright; the rest compare the largest
                    // absolute label minus the operand with zero. Example: labels 5, -20, 10 and
                    // operand 15 test 20 - 15 = 5.
                    if (rule.FormatString == StringTable.GetMessage(34698))
                    {
                        isInclusive = AllAligned(allLabels, rule.FilterValue);
                    }
                    else if (rule.FormatString == StringTable.GetMessage(34709))
                    {
                        isInclusive = !isInclusive;
                    }
                    else if (rule.FormatString == StringTable.GetMessage(22057))
                    {
                        isInclusive = true;
                    }
                    else if (rule.FormatString == StringTable.GetMessage(22046))
                    {
                        isInclusive = false;
                    }
                    else
                    {
                        isInclusive = TestCondition(rule.FormatString, new ArrayMath(allLabels).abs().max() - rule.FilterValue);
                    }
                }
                else
                {
                    // Records which rules were reachable, for promotion below.
                    enabled[i] = isInclusive;

                    // A rule with an empty format is enabled but matches nothing.
                    if (isInclusive && !MathUtil.IsEmpty(rule.FormatString))
                    {
                        // The filter's result is read by the same index as allLabels, with NoValue
                        // for excluded labels; null means no filtering.
                        double[] filtered = ChartDirector.Chart.ApplyTickFilter(rule.FilterId, allLabels);
                        if (filtered == null)
                        {
                            filtered = allLabels;
                        }

                        for (int j = 0; j < filtered.Length; ++j)
                        {
                            if (filtered[j] != NoValue)
                            {
                                // The first rule to reach a label wins; only labels without a
                                // rule, or with a clash, may take one.
                                if ((match[j] == -1) || (match[j] == int.MaxValue))
                                {
                                    // A label claims labelSpan - 1 neighbours on each side.
                                    // Example: span 3 at j = 5 covers indexes 3 to 7. If j already
                                    // lies in an earlier window, or a label in the window has a
                                    // rule, it is marked as a clash.
                                    int begin = Math.Max(0, j - rule.LabelSpan + 1);
                                    int end = Math.Min(j + rule.LabelSpan, filtered.Length);

                                    int q = begin;
                                    if (!hasBeenMatched[j])
                                    {
                                        for (; (q < end) && (match[q] == -1 || match[q] == int.MaxValue); ++q)
                                        {
                                        }
                                    }

                                    if (q < end)
                                    {
                                        // The span conflicts with labels already matched.
                                        match[j] = int.MaxValue;
                                    }
                                    else
                                    {
                                        match[j] = i;
                                        // The whole window is claimed, so later labels inside it
                                        // clash.
                                        MathUtil.Fill(hasBeenMatched, begin, end, true);
                                    }
                                }
                            }
                        }

                        // A rule without filter matches every label, so later rules cannot apply.
                        if (filtered == allLabels)
                        {
                            break;
                        }
                    }
                }
            }

            // Let the first matched label use an earlier enabled rule if its rule promotes it.
            for (int i = 0; i < match.Length; ++i)
            {
                // The first label whose rule promotes walks back past disabled or promoting rules,
                // stopping at rule 0, then forward to an enabled rule no later than its own.
                // Example: rules A (not promoting) and B (promoting): a first label on B ends on
                // A. Only one label changes.
                int m = match[i];

                if (m >= 0 && m < formatRules.Count && ((LabelFormatRule)formatRules[m]).PromoteFirst)
                {
                    while (m > 0 && (!enabled[m] || ((LabelFormatRule)formatRules[m]).PromoteFirst))
                    {
                        --m;
                    }

                    while (!enabled[m] && m < match[i])
                    {
                        ++m;
                    }

                    match[i] = m;
                    break;
                }
            }

            return match;
        }

        /// <summary>
        /// <para>Generates the text of the value labels using the format rules.</para>
        /// </summary>
        private void FormatLabels()
        {
            ArrayList visibleLabels = GetVisibleLabels();

            // With no visible labels nothing is formatted and the formatter is not touched.
            if (visibleLabels.Count == 0)
            {
                return;
            }

            double[] values = new double[visibleLabels.Count];
            for (int i = 0; i < values.Length; ++i)
            {
                values[i] = ((SearchTerm)visibleLabels[i]).GetThreshold();
            }

            bool isDateAxis = AllDates(values);
            // Decimal places are formatter state shared with other users: -1 for dates, else
            // derived from the values, and restored at the end.
            int savedDecimals = Formatter.SetDecimalPlaces(isDateAxis ? -1 : GetDecimalPlaces(values));
            if (formatRules.Count == 0)
            {
                // No format rules, just apply the default format
                string dfault = isDateAxis ? GetDateFormat(values) : StringTable.GetMessage(34637);
                for (int j = 0; j < values.Length; ++j)
                {
                    ((SearchTerm)visibleLabels[j]).SetPattern(FormatLabel(values[j], dfault));
                }
            }
            else
            {
                int[] match = MatchFormatRules(values);
                for (int j = 0; j < match.Length; ++j)
                {
                    int ruleId = match[j];
                    SearchTerm label = (SearchTerm)visibleLabels[j];

                    // Earlier rules get higher sequence numbers. Example: with three rules, rule 0
                    // gives 2 and no rule (-1) gives 3.
                    label.SetSequence(formatRules.Count - 1 - ruleId);
                    if (ruleId < 0)
                    {
                        label.SetPattern(StringTable.GetMessage(34718));
                    }
                    else if (ruleId >= formatRules.Count)
                    {
                        label.SetPattern(StringTable.GetMessage(268));
                    }
                    else
                    {
                        label.SetPattern(FormatLabel(values[j], ((LabelFormatRule)formatRules[ruleId]).FormatString));
                    }
                }
            }

            Formatter.SetDecimalPlaces(savedDecimals);
        }

        /// <summary>
        /// <para>Scales the axis if needed and generates the label texts.</para>
        /// </summary>
        ///
        /// <param name="lowerLimit">The lower limit of the data.</param>
        /// <param name="upperLimit">The upper limit of the data.</param>
        internal void LayoutAxis(double lowerLimit, double upperLimit)
        {
            // Only auto modes rescale from the data; label, linear, log, date, sync and copy
            // scales keep theirs. Labels are reformatted on every call.
            if ((GetLayoutMode() == 0) || (GetLayoutMode() == 1))
            {
                ApplyAutoScale(lowerLimit, upperLimit);
            }

            FormatLabels();
        }

        /// <summary>
        /// <para>Generates the ticks of this axis from the master axis.</para>
        /// </summary>
        internal void SyncTicks()
        {
            // Runs once per axis; the flag is set before the master is visited, so a sync cycle
            // ends, and nothing in this class clears it.
            if (ticksSynced)
            {
                return;
            }

            ticksSynced = true;

            if (masterAxis == null)
            {
                return;
            }

            // The master's ticks must exist before they are transformed or copied.
            masterAxis.SyncTicks();

            if (scaleMode != 7)
            {
                if (IsLinearSync())
                {
                    // The ticks are a linear transform of the ticks on the master axis.
                    double[] masterTicks = masterAxis.getTicks();
                    if (masterTicks == null)
                    {
                        return;
                    }

                    for (int j = 0; j < masterTicks.Length; ++j)
                    {
                        // Only master ticks with option 8 are transformed, and only where this
                        // axis has no label yet; option 16 is dropped so GetVisibleLabels returns
                        // the new label. Example: slope 2, intercept 10 map master tick 5 to 20.
                        double scaledTick = masterTicks[j] * syncSlope + syncIntercept;
                        if (FindLabel(scaledTick) == null)
                        {
                            SearchTerm masterLabel = masterAxis.FindLabel(masterTicks[j]);
                            if (masterLabel.HasOption(8))
                            {
                                SetLabelValue(scaledTick, scaledTick, masterLabel.GetOptions() & ~16);
                            }
                        }
                    }
                }
                else
                {
                    // A non-linear link recomputes ticks over the range inherited from the master.
                    ComputeTicks();
                }

                FormatLabels();
                return;
            }

            // Copy the ticks directly from the master axis.
            double[] ticks = masterAxis.GetTickValues(true);
            if (ticks == null)
            {
                return;
            }

            for (int j = 0; j < ticks.Length; ++j)
            {
                double m = ticks[j];
                if (!axisLabels.ContainsKey(m))
                {
                    axisLabels[m] = masterAxis.FindLabel(m).Clone();
                }
            }
        }

        /// <summary>
        /// <para>Lays out the axis on the chart.</para>
        /// </summary>
        internal void LayoutTitle()
        {
            layout.BuildAxisLayout(this, Area);
        }

        internal void RenderLabels(Mesh mesh, int options)
        {
            layout.RenderLabels(this, Area, mesh, options);
        }

        internal void RenderAxis(Mesh mesh)
        {
            layout.RenderAxis(this, Area, mesh);
        }

        internal void DrawLayer(int x, int y, int width, int height, int style, bool firstFlag, bool secondFlag)
        {
            layout.DrawMarkLayer(Area, this, x, y, width, height, style, firstFlag, secondFlag);
        }

        internal void DrawLayerWithFlags(int x, int y, int width, int height, int style, bool firstFlag, bool secondFlag)
        {
            layout.DrawMarkBands(Area, this, x, y, width, height, style, firstFlag, secondFlag);
        }

        internal void DrawRadialLayer(int x, int y, double[] positions, bool flag)
        {
            layout.DrawRadialMarks(Area, this, x, y, positions, flag);
        }

        internal void DrawBands(int x, int y, int width, int height, int style)
        {
            layout.DrawBandRange(Area, this, x, y, width, height, style);
        }

        internal void DrawBandsInverted(int x, int y, int width, int height, int style)
        {
            layout.DrawBandSurfacesInverted(Area, this, x, y, width, height, style);
        }

        internal void DrawRadialBands(int x, int y, double[] positions)
        {
            layout.DrawRadialBands(Area, this, x, y, positions);
        }

        /// <summary>
        /// <para>Determines whether the ticks can be linearly transformed from the master axis.</para>
        /// </summary>
        private bool IsLinearSync()
        {
            // The same flag decides whether explicit scales cut their start edge to a multiple of
            // the increment.
            return autoScale.ResolveFlag(true, true);
        }

        /// <summary>
        /// <para>Determines if all values are in the date range.</para>
        /// </summary>
        private bool AllDates(double[] list)
        {
            for (int i = 0; i < list.Length; ++i)
            {
                if (!GeoHelpers.IsInDateRange(list[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// <para>Determines the number of decimal places needed for the labels.</para>
        /// </summary>
        ///
        /// <returns>The number of decimal places, or -1 if no common precision applies.</returns>
        private int GetDecimalPlaces(double[] values)
        {
            // Fewer than two values give -1 (no common precision).
            if ((values == null) || (values.Length < 2))
            {
                return -1;
            }

            int fractionDigits = 0;
            int incrementDigits = 0;
            double maxInc = 0;
            double minInc = 1.7e+300;
            bool checkSpread = IsDateAxis();

            for (int i = 0; i < values.Length; ++i)
            {
                double aValue = values[i];

                if (fractionDigits < 4)
                {
                    // Fraction digits from the value rounded to four places. Example: 2.25 gives
                    // 2500, a multiple of 100 but not 1000, so 2 digits.
                    int roundedValue = (int)Math.Round((aValue - Math.Floor(aValue)) * 10000);

                    if ((roundedValue > 0) && (roundedValue < 10000))
                    {
                        if ((roundedValue % 1000) == 0)
                        {
                            fractionDigits = Math.Max(fractionDigits, 1);
                        }
                        else if ((roundedValue % 100) == 0)
                        {
                            fractionDigits = Math.Max(fractionDigits, 2);
                        }
                        else if ((roundedValue % 10) == 0)
                        {
                            fractionDigits = Math.Max(fractionDigits, 3);
                        }
                        else
                        {
                            fractionDigits = Math.Max(fractionDigits, 4);
                        }
                    }
                }

                if (i != 0)
                {
                    double incValue = Math.Abs(aValue - values[i - 1]);

                    // With checkSpread, increments differing by more than about ten times give up
                    // with -1.
                    if (checkSpread)
                    {
                        maxInc = Math.Max(incValue, maxInc);
                        minInc = Math.Min(incValue, minInc);
                        if (minInc * 9.9999 < maxInc)
                        {
                            return -1;
                        }
                    }

                    // Digits the increment needs. Example: 0.25 gives ceil(0.602) = 1, mantissa
                    // 250, not a multiple of 100, so 2. 0.3 - 0.2 = 0.09999999999999998 gives 2,
                    // then mantissa 1000 brings it back to 1. Increments of 10 or more add
                    // nothing.
                    int incValueLog = (int)Math.Ceiling(-Math.Log10(incValue));
                    if (incValueLog > -1)
                    {
                        int mantissa = (int)Math.Round(incValue * Math.Pow(10, incValueLog + 2));
                        if (mantissa >= 1000)
                        {
                            --incValueLog;
                        }
                        else if ((mantissa % 100) != 0)
                        {
                            ++incValueLog;
                            if ((mantissa % 10) != 0)
                            {
                                ++incValueLog;
                            }
                        }

                        incrementDigits = Math.Max(incrementDigits, incValueLog);
                    }
                }
            }

            return Math.Max(fractionDigits, incrementDigits);
        }

        /// <summary>
        /// <para>Chooses the default date format for the labels.</para>
        /// </summary>
        private string GetDateFormat(double[] values)
        {
            bool allMidnight = true;
            bool allFirstDay = true;
            bool allFirstMonth = true;
            for (int i = 0; i < values.Length; ++i)
            {
                double v = values[i];
                if (v != NoValue)
                {
                    // Only the hour is checked for midnight, and the first value off it stops the
                    // scan. The format is then chosen by the tightest condition all values meet,
                    // from not all at midnight to all on 1 January.
                    CivilDateTime time = new CivilDateTime((long)v);
                    if (time.Hour() != 0)
                    {
                        allMidnight = false;
                        break;
                    }

                    if (time.Day() != 1)
                    {
                        allFirstDay = false;
                    }

                    if (time.Month() != 1)
                    {
                        allFirstMonth = false;
                    }
                }
            }

            if (!allMidnight)
            {
                // A label text size of 20 or less picks the first of two formats.
                if (layout.GetLabelTextSize() <= 20)
                {
                    return StringTable.GetMessage(34723);
                }

                return StringTable.GetMessage(34774);
            }

            if (!allFirstDay)
            {
                return StringTable.GetMessage(34825);
            }

            if (!allFirstMonth)
            {
                return StringTable.GetMessage(34862);
            }

            return StringTable.GetMessage(34893);
        }

        /// <summary>
        /// <para>A label format or format condition.</para>
        /// </summary>
        private class LabelFormatRule
        {
            /// <summary>
            /// A condition rule keeps its condition here and its operand in FilterValue; format
            /// rules keep NoValue there, which is how MatchFormatRules tells them apart.
            /// setFormatCondition never stores a NoValue operand, so the two kinds never mix.
            /// </summary>
            internal string FormatString;
            internal int FilterId;
            internal int LabelSpan;
            internal bool PromoteFirst;
            internal double FilterValue;

            internal LabelFormatRule(string formatString, int filterId, int labelSpan, bool promoteFirst)
            {
                FormatString = formatString;
                FilterId = filterId;
                LabelSpan = labelSpan;
                PromoteFirst = promoteFirst;
                FilterValue = NoValue;
            }

            internal LabelFormatRule(string condition, double operand)
            {
                FormatString = condition;
                FilterId = 0;
                LabelSpan = 1;
                PromoteFirst = true;
                FilterValue = operand;
            }
        }
    }
}
