/*
 * Maps data values onto the circular axis of a polar chart, where the range _minValue.._maxValue
 * spans one full turn from _startAngle, clockwise or reversed. Labels live in a sorted list keyed
 * by axis value, and the first character of each label marks its kind, which resolveLabel and
 * getTickValues interpret. During rendering the chart is expected to call layoutLabels, which
 * draws cloned label boxes and records them in _labelBoxes. getHTMLImageMap reads those boxes, so
 * it returns nothing useful before layout has run. drawZones paints the registered zones either as
 * arcs or, for a polygon grid, as polygons whose corners sit at the tick angles.
 */
namespace ChartDirector {
    using System;

    using System.Collections;



    using System.Text;



    public class AngularAxis {

        /// <summary>
        /// Owning chart, used for the plot centre and radius, for radial-axis conversions in zones,
        /// and for extra image-map fields.
        /// </summary>
        private PolarChart _polarChart;

        private DrawArea _drawArea;

        private Charting.ValueFormatter _formatter;

        /// <summary>
        /// _minValue and _maxValue together map onto 360 degrees; _minValue may exceed _maxValue,
        /// which isInverted accounts for.
        /// </summary>
        private double _minValue;

        private double _maxValue;

        private double _startAngle;

        private bool _reverse;

        /// <summary>
        /// Gap in pixels between the plot circle and each label's anchor point.
        /// </summary>
        private int _labelGap;

        /// <summary>
        /// Shared template: every drawn label is a clone of it, and its text serves as the format
        /// for labels stored with the marker string from GetMessage(36081).
        /// </summary>
        private TextBoxImpl2 _angularLabelStyle;

        /// <summary>
        /// Keyed by axis value (double) with the raw label as value; sorting gives ascending ticks
        /// for getTickValues and for the binary searches in drawZones.
        /// </summary>
        private System.Collections.SortedList _labels = new System.Collections.SortedList();

        /// <summary>
        /// Tick value to the box drawn for it, filled only by layoutLabels and read by
        /// getHTMLImageMap.
        /// </summary>
        private System.Collections.SortedList _labelBoxes = new System.Collections.SortedList();

        /// <summary>
        /// Zones are drawn in insertion order, so later zones paint over earlier ones.
        /// </summary>
        private System.Collections.ArrayList _zones = new System.Collections.ArrayList();

        internal AngularAxis(PolarChart polarChart, DrawArea drawArea, Charting.ValueFormatter formatter) {

            _polarChart = polarChart;

            this._drawArea = drawArea;

            _formatter = formatter;

            // Default range 0..360 makes values equal to degrees from _startAngle.
            this._minValue = 0;

            this._maxValue = 360;

            this._startAngle = 0;

            this._reverse = false;

            this._labelGap = 10;

            this._angularLabelStyle = new TextBoxImpl2(drawArea);

            _angularLabelStyle.setFontStyle(Charting.StringTable.GetMessage(21065));

            _angularLabelStyle.setFontSize(10);

            _angularLabelStyle.setText(Charting.StringTable.GetMessage(34640));

        }



        /// <summary>
        /// Returns the shared template so callers can style it further; the shorter overloads fill
        /// in defaults and a zero angle.
        /// </summary>
        public virtual TextBox setLabelStyle(string font, double fontSize, int fontColor, double fontAngle) {

            _angularLabelStyle.setFontStyle(font);

            _angularLabelStyle.setFontSize(fontSize);

            _angularLabelStyle.setFontColor(fontColor);

            _angularLabelStyle.setFontAngle(fontAngle);

            return _angularLabelStyle;

        }



        public virtual TextBox setLabelStyle(string font, double fontSize, int fontColor) {

            return setLabelStyle(font, fontSize, fontColor, 0);

        }



        public virtual TextBox setLabelStyle(string font, double fontSize) {

            return setLabelStyle(font, fontSize, unchecked((int) 0xFFFF0002), 0);

        }



        public virtual TextBox setLabelStyle(string font) {

            return setLabelStyle(font, 10, unchecked((int) 0xFFFF0002), 0);

        }



        public virtual TextBox setLabelStyle() {

            return setLabelStyle(Charting.StringTable.GetMessage(21065), 10, unchecked((int) 0xFFFF0002), 0);

        }



        public virtual void setLabelGap(int d) {

            this._labelGap = d;

        }



        public virtual void setAngle(double angle) {

            this._startAngle = angle;

        }



        public virtual void setReverse(bool b) {

            this._reverse = b;

        }



        public virtual void setReverse() {

            setReverse(true);

        }



        /// <summary>
        /// Label i sits at value i on a 0..Length range, so 4 labels land at 0, 90, 180 and 270
        /// degrees. A null or empty array leaves range and labels as they were.
        /// </summary>
        public virtual TextBox setLabels(string[] labels) {

            if (labels != null) {

                if (labels.Length > 0) {

                    _minValue = 0;

                    _maxValue = labels.Length;

                    _labels.Clear();

                    for (int i = 0; i < labels.Length; ++i)

                        addLabel(i, labels[i]);

                }

            }

            return _angularLabelStyle;

        }



        public virtual TextBox setLabels(double[] labels, string formatString) {

            if (labels != null) {

                if (labels.Length > 0) {

                    _minValue = 0;

                    _maxValue = labels.Length;

                    // An empty format falls back to the default template text also used by the
                    // constructor.
                    if (Charting.MathUtil.IsNullOrEmpty(formatString))

                        formatString = Charting.StringTable.GetMessage(34640);

                    _labels.Clear();

                    for (int i = 0; i < labels.Length; ++i) {

                        // Entries equal to 1.7e+308 get an empty label, which getTickValues skips,
                        // so the slot keeps its angle but shows nothing.
                        if (labels[i] != 1.7e+308)

                            addLabel(i, formatLabel(formatString, labels[i], true));

                        else

                            addLabel(i, "");

                    }

                }

            }

            return _angularLabelStyle;

        }



        public virtual TextBox setLabels(double[] labels) {

            return setLabels(labels, null);

        }



        public virtual TextBox setLabels2(double[] labels, string formatString) {

            return setLabels(labels, formatString);

        }



        public virtual TextBox setLabels2(double[] labels) {

            return setLabels(labels);

        }



        public virtual void addLabel(double pos, string label) {

            // Writing to an existing key replaces that label; null becomes an empty string.
            _labels[pos] = (label != null) ? label : "";

        }



        /// <summary>
        /// Sets the range and clears labels even when labels is null. Spacing is span/Length, so
        /// the last label stops one step short of upperLimit, which shares its angle with
        /// lowerLimit: 0..360 with 4 labels gives 0, 90, 180, 270.
        /// </summary>
        public virtual void setLinearScale(double lowerLimit, double upperLimit, string[] labels) {

            _minValue = lowerLimit;

            _maxValue = upperLimit;

            _labels.Clear();

            if (labels != null) {

                if (labels.Length > 0) {

                    double scale = (upperLimit - lowerLimit) / (labels.Length);

                    for (int i = 0; i < labels.Length; ++i) {

                        addLabel(lowerLimit + scale * i, labels[i]);

                    }

                }

            }

        }



        public virtual void setLinearScale2(double lowerLimit, double upperLimit, string[] labels) {

            setLinearScale(lowerLimit, upperLimit, labels);

        }



        public virtual void setLinearScale(double lowerLimit, double upperLimit, double majorTickInc,

           double minorTickInc) {

            _minValue = lowerLimit;

            _maxValue = upperLimit;

            // With a zero or 1.7e+308 major step only the range changes and any existing labels
            // are kept.
            if ((majorTickInc != 0) && (majorTickInc != 1.7e+308)) {

                _labels.Clear();

                // Swapping only the locals lets the loop run upward; _minValue and _maxValue keep
                // the caller's order.
                if (lowerLimit > upperLimit) {

                    double temp = lowerLimit;

                    lowerLimit = upperLimit;

                    upperLimit = temp;

                }



                // Clamping caps the count at about 2000 major and 10000 minor ticks per span, and
                // Math.Abs accepts negative steps.
                majorTickInc = Math.Max((upperLimit - lowerLimit) / 2000, Math.Abs(majorTickInc));

                if (minorTickInc != 0)

                    minorTickInc = Math.Max((upperLimit - lowerLimit) / (10000), Math.Abs(minorTickInc));



                //Use a eplison value to avoid missing the last label due to rounding errors,

                double e = majorTickInc * 0.0001;

                // Stopping before upperLimit - e keeps a tick from landing on upperLimit, which is
                // the same angle as lowerLimit. For 0..100, major 25, minor 5: majors at 0, 25,
                // 50, 75 and minors at 5, 10, 15, 20, 30 and so on.
                for (double majorTick = lowerLimit; majorTick < (upperLimit - e); majorTick += majorTickInc) {

                    addLabel(majorTick, Charting.StringTable.GetMessage(36081));

                    if (minorTickInc != 0) {

                        for (double minorTick = majorTick + minorTickInc; minorTick < (majorTick + majorTickInc) - e;

                            minorTick += minorTickInc)

                            addLabel(minorTick, Charting.StringTable.GetMessage(268));

                    }

                }

            }

        }



        public virtual void setLinearScale(double lowerLimit, double upperLimit, double majorTickInc) {

            setLinearScale(lowerLimit, upperLimit, majorTickInc, 0);

        }



        public virtual void setLinearScale(double lowerLimit, double upperLimit) {

            setLinearScale(lowerLimit, upperLimit, 0, 0);

        }



        /// <summary>
        /// Whole-degree angle, used by layoutLabels to pick an alignment sector.
        /// </summary>
        internal int getAngleIndex(double angle) {

            return (int)Charting.MathUtil.Round(toAngle(angle));

        }



        /// <summary>
        /// Fraction of the range times 360, added to the start angle or subtracted when reversed.
        /// Range 0..8, start 90, value 2: ap is 90, giving 180, or 0 when reversed.
        /// </summary>
        internal double toAngle(double value) {

            double ap = (value - _minValue) / (_maxValue - _minValue) * 360;

            if (_reverse)

                return Charting.MathUtil.Mod(_startAngle - ap, 360);

            else

                return Charting.MathUtil.Mod(_startAngle + ap, 360);

        }



        /// <summary>
        /// Inverse of toAngle: start 90, angle 180, range 0..8 gives 90/360*8 = 2.
        /// </summary>
        internal double toValue(double angle) {

            if (_reverse)

                angle = Charting.MathUtil.Mod(_startAngle - angle, 360);

            else

                angle = Charting.MathUtil.Mod(angle - _startAngle, 360);

            return angle / 360 * (_maxValue - _minValue) + _minValue;

        }



        /// <summary>
        /// Reversal and a descending range each flip direction, so both together cancel out.
        /// </summary>
        internal bool isInverted() {

            return _reverse ^ (_minValue > _maxValue);

        }



        private string getRawLabel(double angle) {

            // The SortedList indexer yields null for a missing key, which becomes an empty string.
            Object o = _labels[angle];

            return (o != null) ? ((string)o) : "";

        }



        internal string getLabelText(double ap) {

            return resolveLabel(getRawLabel(ap), ap, true);

        }



        /// <summary>
        /// Labels with a '-' or '~' first character have that marker stripped. With "-~" or "~~"
        /// the label is hidden when useBuiltInLabels is false, otherwise the text after both
        /// characters is returned. "-\~abc" yields "~abc", and "\-" or "\~" drop the backslash. An
        /// empty label returns null.
        /// </summary>
        private string resolveLabel(string s, double ap, bool useBuiltInLabels) {

            if (Charting.MathUtil.IsNullOrEmpty(s))

                return null;

            // The major-tick marker is replaced by the template text formatted with the tick
            // value.
            if (s.Equals(Charting.StringTable.GetMessage(36081)))

                return formatLabel(_angularLabelStyle.GetText(), ap, false);



            char c1 = s[0];

            char c2 = ((s.Length > 1) ? s[1] : '\x0000');



            if ((c1 == '-') || (c1 == '~')) {

                if (c2 == '~') {

                    if (!useBuiltInLabels)

                        return null;

                    else

                        return s.Substring(2);

                } else if ((c2 == '\\') && (s.Length > 2) && (s[2] == '~')) {

                    return s.Substring(2);

                }

                return s.Substring(1);

            } else if (c1 == '\\') {

                if (c2 == '-' || c2 == '~')

                    return s.Substring(1);

            }

            return s;

        }



        public virtual double[] getTicks() {

            return getTickValues(true, true);

        }



        /// <summary>
        /// Walks keys in ascending order and skips empty labels and labels with the
        /// GetMessage(34718) prefix. It also skips '-' labels unless minor ticks are wanted and '~'
        /// labels unless allLabels is set. The array is sized for every key and trimmed when any
        /// were skipped.
        /// </summary>
        internal virtual double[] getTickValues(bool includeMinorTicks, bool allLabels) {

            double[] ret = new double[_labels.Count];

            int n = 0;



            System.Collections.IDictionaryEnumerator myEnum = _labels.GetEnumerator();

            while (myEnum.MoveNext()) {

                string label = (string)myEnum.Value;



                if (Charting.MathUtil.IsNullOrEmpty(label))

                    continue;

                if (label.StartsWith(Charting.StringTable.GetMessage(34718)))

                    continue;



                char c = label[0];

                if (!includeMinorTicks && (c == '-'))

                    continue;

                if (!allLabels && (c == '~'))

                    continue;

                ret[n++] = (double)myEnum.Key;

            }



            if (n == ret.Length)

                return ret;



            double[] ret2 = new double[n];

            Array.Copy(ret, 0, ret2, 0, n);

            return ret2;

        }



        public virtual void addZone(double startValue, double endValue, double startRadius,

           double endRadius, int fillColor, int edgeColor) {

            // An edge color of -1 means use the fill color. Radii of 1.7e+308 make drawZones use
            // the centre and the full plot radius.
            if (edgeColor == -1) edgeColor = fillColor;

            _zones.Add(new ZoneInfo(startValue, endValue, startRadius, endRadius,

                fillColor, edgeColor));

        }



        public virtual void addZone(double startValue, double endValue, double startRadius,

            double endRadius, int color) {

            addZone(startValue, endValue, startRadius, endRadius, color, -1);

        }



        public virtual void addZone(double startValue, double endValue, int fillColor,

           int edgeColor) {

            addZone(startValue, endValue, 1.7e+308, 1.7e+308, fillColor, edgeColor);

        }



        public virtual void addZone(double startValue, double endValue, int color) {

            addZone(startValue, endValue, 1.7e+308, 1.7e+308, color, -1);

        }



        public virtual void addZone2(double startValue, double endValue, int fillColor,

           int edgeColor) {

            addZone(startValue, endValue, 1.7e+308, 1.7e+308, fillColor, edgeColor);

        }



        public virtual void addZone2(double startValue, double endValue, int color) {

            addZone(startValue, endValue, 1.7e+308, 1.7e+308, color, -1);

        }



        public virtual string getHTMLImageMap(string url, string queryFormat, string extraAttr, int offsetX,

           int offsetY) {

            // A url equal to GetMessage(23319) disables the map and returns null.
            if ((url != null) && ((url.Equals(Charting.StringTable.GetMessage(23319)))))

                return null;



            // The caller's query format is joined with the default one and appended to the url
            // before each field is formatted per tick.
            queryFormat = Charting.GeoHelpers.JoinUrlPath(queryFormat, getDefaultQueryFormat());

            url = Charting.GeoHelpers.AppendQueryString(url, queryFormat);



            StringBuilder sb = new StringBuilder();

            double[] ticks = getTicks();

            // Only ticks that received a box in the last layoutLabels call produce an entry; with
            // none the result is an empty string.
            for (int i = 0; i < ticks.Length; ++i) {

                TextBoxImpl2 t = (TextBoxImpl2)_labelBoxes[ticks[i]];

                if (t != null)

                    Charting.GeoHelpers.AppendKeyValue(sb, Charting.GeoHelpers.ToCoordinateString(t.GetBoundingPolygon(),

                        offsetX, offsetY), formatImageMapField(url, ticks[i], 2), formatImageMapField(extraAttr, ticks[i], 1));

            }

            return sb.ToString();

        }



        public virtual string getHTMLImageMap(string url, string queryFormat, string extraAttr) {

            return getHTMLImageMap(url, queryFormat, extraAttr, 0, 0);

        }



        public virtual string getHTMLImageMap(string url, string queryFormat) {

            return getHTMLImageMap(url, queryFormat, null, 0, 0);

        }



        public virtual string getHTMLImageMap(string url) {

            return getHTMLImageMap(url, null, null, 0, 0);

        }



        public virtual string getAxisImageMap(int noOfSegments, int mapWidth, string url,

           string queryFormat, string extraAttr, int offsetX, int offsetY) {

            // Two segments at least. Offsets move to the plot centre because the arc vertices are
            // computed around the origin.
            noOfSegments = Math.Max(2, noOfSegments);

            offsetX += _polarChart.getPlotCenterX();

            offsetY += _polarChart.getPlotCenterY();



            if ((url != null) && ((url.Equals(Charting.StringTable.GetMessage(23319)))))

                return null;



            queryFormat = Charting.GeoHelpers.JoinUrlPath(queryFormat, getDefaultQueryFormat());

            url = Charting.GeoHelpers.AppendQueryString(url, queryFormat);



            // The band straddles the plot circle: radius 200 and mapWidth 10 give an outer radius
            // of 205 and an inner radius of 195.
            int x = _polarChart.getPlotRadius() + mapWidth / 2;

            int y = x - mapWidth;

            StringBuilder sb = new StringBuilder();



            double eps = Math.Abs(_maxValue - _minValue) / (noOfSegments * 10000);

            for (int seg = 0; seg < noOfSegments; ++seg) {

                // Each segment is reported with the value at its middle angle, snapped to eps.
                // With 4 segments and start 0 the first covers 0..90 and reports toValue(45).
                double startAngle = _startAngle + (360 * seg) / noOfSegments;

                double endAngle = startAngle + 360 / noOfSegments;

                double value = Charting.MathUtil.SnapToPrecision(toValue((startAngle + endAngle) / 2), eps);



                int[] coor = Charting.GeoHelpers.ComputeArcVertices(x, x, y, y,

                    Charting.MathUtil.ToRadians(startAngle), Charting.MathUtil.ToRadians(endAngle));

                Charting.GeoHelpers.AppendKeyValue(sb, Charting.GeoHelpers.ToCoordinateString(coor, offsetX, offsetY),

                    formatImageMapField(url, value, 2), formatImageMapField(extraAttr, value, 1));

            }

            return sb.ToString();

        }



        public virtual string getAxisImageMap(int noOfSegments, int mapWidth, string url, string queryFormat,

           string extraAttr) {

            return getAxisImageMap(noOfSegments, mapWidth, url, queryFormat, extraAttr, 0, 0);

        }



        public virtual string getAxisImageMap(int noOfSegments, int mapWidth, string url, string queryFormat) {

            return getAxisImageMap(noOfSegments, mapWidth, url, queryFormat, null, 0, 0);

        }



        public virtual string getAxisImageMap(int noOfSegments, int mapWidth, string url) {

            return getAxisImageMap(noOfSegments, mapWidth, url, null, null, 0, 0);

        }





        internal void layoutLabels(int cx, int cy, int radius) {

            // Clears boxes first, so a skipped layout leaves no stale entries for the image map.
            _labelBoxes.Clear();

            // Labels whose template color equals 0xFF000000 are not laid out at all.
            if (_angularLabelStyle.GetFontColor() != unchecked((int) 0xFF000000)) {

                double[] ticks = getTicks();

                for (int i = 0; i < ticks.Length; ++i) {

                    string label = resolveLabel(getRawLabel(ticks[i]), ticks[i], false);

                    if (!Charting.MathUtil.IsNullOrEmpty(label)) {

                        // Alignment codes are chosen by angle sector, with 0 degrees at the top,
                        // so each label extends outward from its anchor.
                        double ap = getAngleIndex(ticks[i]);

                        int align;

                        if (ap < 5)

                            align = 2;

                        else if (ap < 60)

                            align = 1;

                        else if (ap < 120)

                            align = 4;

                        else if (ap < 175)

                            align = 7;

                        else if (ap < 185)

                            align = 8;

                        else if (ap < 240)

                            align = 9;

                        else if (ap < 300)

                            align = 6;

                        else if (ap < 355)

                            align = 3;

                        else

                            align = 2;

                        ap = Charting.MathUtil.ToRadians(ap);



                        // Angles run clockwise from the top: x uses sin and y uses minus cos.
                        // Radius 100, gap 10, angle 90 puts the anchor at (cx+110, cy).
                        double r2 = cx + (radius + _labelGap) * Math.Sin(ap);

                        double b2 = cy - (radius + _labelGap) * Math.Cos(ap);



                        TextBoxImpl2 t = _angularLabelStyle.Clone();

                        t.setText(label);

                        t.setAlignment(align);

                        t.setPos((int)r2, (int)b2);

                        t.Draw(_drawArea);

                        _labelBoxes[ticks[i]] = t;

                    }

                }

            }

        }



        internal void drawZones(int cx, int cy, int radius, bool polygonGrid) {

            if (!polygonGrid) {

                for (int i = 0; i < _zones.Count; ++i) {

                    ZoneInfo z = (ZoneInfo)_zones[i];



                    // Zone radii are converted through the radial axis; the 1.7e+308 default means
                    // the centre for the inner radius and the plot radius for the outer one.
                    int radius0 = (z.StartRadius == 1.7e+308) ? 0 :

                        _polarChart.radialAxis().toRadius(z.StartRadius);

                    int radius1 = (z.EndRadius == 1.7e+308) ? radius :

                        _polarChart.radialAxis().toRadius(z.EndRadius);



                    // When the axis is inverted, start and end angles are swapped so the arc
                    // covers the same span of values.
                    if (isInverted())

                        _drawArea.DrawEllipticalArc(cx, cy, radius0, radius0, radius1, radius1,

                            toAngle(z.EndValue), toAngle(z.StartValue), z.EdgeColor, z.FillColor);

                    else

                        _drawArea.DrawEllipticalArc(cx, cy, radius0, radius0, radius1, radius1,

                            toAngle(z.StartValue), toAngle(z.EndValue), z.EdgeColor, z.FillColor);

                }

                return;

            }



            // For polygon grids only plain-labelled ticks form corners; the zone edges follow
            // straight chords between them, given as unit-circle x=sin, y=-cos.
            double[] ticks = getTickValues(false, false);

            for (int i = 0; i < _zones.Count; ++i) {

                ZoneInfo z = (ZoneInfo)_zones[i];



                double startValue = wrapValue(z.StartValue);

                double endValue = wrapValue(z.EndValue);



                //Construct the polygon points

                int n = 0;

                double[] xlist = new double[ticks.Length + 2];

                double[] ylist = new double[ticks.Length + 2];



                //Starting end-point. Only needed when the starting value is not a tick (i.e. this is a custom zone).

                int i0 = Array.BinarySearch(ticks, startValue);

                // A negative BinarySearch result encodes the insertion point; the modulo wraps
                // past the last tick to 0. Ticks 0, 90, 180, 270 and start 45 give -2, so i0 is 1,
                // with neighbours 0 and 90.
                if (i0 < 0) {

                    i0 = (-i0 - 1) % ticks.Length;

                    n = addEdgePoint(toAngle(ticks[(i0 + ticks.Length - 1) % ticks.Length]), toAngle(startValue),

                        toAngle(ticks[i0]), xlist, ylist, n);

                }



                //Find the index of the ending value

                int i1 = Array.BinarySearch(ticks, endValue);

                // Here reverse is true only when the end value is not a tick, so the end needs an
                // edge point.
                bool reverse = (i1 < 0);

                if (reverse)

                    i1 = (-i1 - 1) % ticks.Length;



                //If the zone ends within the same index range as it starts, we have go back a full circle

                if ((i0 == i1) && (endValue < startValue)) {

                    double angle = Charting.MathUtil.ToRadians(toAngle(ticks[i0]));

                    xlist[n] = Math.Sin(angle);

                    ylist[n++] = -Math.Cos(angle);

                    i0 = (i0 + 1) % ticks.Length;

                }



                //Save the intermediate tick angles

                while (i0 != i1) {

                    double angle = Charting.MathUtil.ToRadians(toAngle(ticks[i0]));

                    xlist[n] = Math.Sin(angle);

                    ylist[n++] = -Math.Cos(angle);

                    i0 = (i0 + 1) % ticks.Length;

                }



                //Ending end-point

                if (reverse)

                    n = addEdgePoint(toAngle(ticks[(i0 + ticks.Length - 1) % ticks.Length]), toAngle(endValue),

                        toAngle(ticks[i0]), xlist, ylist, n);

                else {

                    double angle = Charting.MathUtil.ToRadians(toAngle(ticks[i1]));

                    xlist[n] = Math.Sin(angle);

                    ylist[n++] = -Math.Cos(angle);

                }



                int radius0 = (z.StartRadius == 1.7e+308) ? 0 :

                    _polarChart.radialAxis().toRadius(z.StartRadius);

                int radius1 = (z.EndRadius == 1.7e+308) ? radius :

                    _polarChart.radialAxis().toRadius(z.EndRadius);



                //Handles inner (radius0) = 0 here 

                double[] xps = null, yps = null;

                // Inner radius 0 gives a fan closed at the centre. Otherwise the outer corners run
                // forward and the inner corners are stored in reverse, tracing a ring: with n = 3,
                // xps[5] is the inner copy of corner 0.
                if (radius0 == 0) {

                    //Draw circluar zone if inner radius is 0

                    xps = new double[n + 1];

                    yps = new double[n + 1];

                    for (int j = 0; j < n; ++j) {

                        xps[j] = cx + xlist[j] * radius1;

                        yps[j] = cy + ylist[j] * radius1;

                    }

                    xps[n] = cx;

                    yps[n] = cy;

                } else {

                    //Draw annular zone if inner radius is > 0

                    xps = new double[n * 2];

                    yps = new double[n * 2];

                    for (int j = 0; j < n; ++j) {

                        xps[j] = cx + xlist[j] * radius1;

                        yps[j] = cy + ylist[j] * radius1;

                        xps[xps.Length - j - 1] = cx + xlist[j] * radius0;

                        yps[yps.Length - j - 1] = cy + ylist[j] * radius0;

                    }

                }

                _drawArea.polygon(xps, yps, z.EdgeColor, z.FillColor);

            }

        }



        private double wrapValue(double value) {

            // Values outside the range are folded in by the span: on 0..360, 370 becomes 10 and
            // -30 becomes 330.
            if (Charting.MathUtil.IsInRange(_minValue, value, _maxValue))

                return value;



            double min = Math.Min(this._minValue, _maxValue);

            double span = Math.Abs(_maxValue - _minValue);

            return Charting.MathUtil.Mod(value - min, span) + min;

        }



        private int addEdgePoint(double ap1, double ap2, double r, double[] xps, double[] yps,

           int n) {

            // a2 is the chord's angular width from the previous tick to the next tick r, and a1 is
            // the distance from r back to ap2. Scaling by cos(a2/2)/cos(a2/2 - a1) puts the point
            // on the straight chord: span 90 and a1 45 give about 0.707.
            double a1 = Charting.MathUtil.Mod(isInverted() ? (ap2 - r) : (r - ap2), 360);

            double a2 = Charting.MathUtil.Mod(isInverted() ? (ap1 - r) : (r - ap1), 360);

            // No point is added for chords wider than 180 degrees; the return value is n, plus one
            // when a point was written.
            if (a2 <= 180) {

                double scale = Math.Cos(Charting.MathUtil.ToRadians(a2 / 2)) / Math.Cos(Charting.MathUtil.ToRadians(a2 / 2 - a1));

                xps[n] = scale * Math.Sin(Charting.MathUtil.ToRadians(ap2));

                yps[n++] = -scale * Math.Cos(Charting.MathUtil.ToRadians(ap2));

            }

            return n;

        }



        private string formatLabel(string format, double angle, bool useBuiltInLabels) {

            if (Charting.MathUtil.IsNullOrEmpty(format))

                return null;



            Charting.TemplateParser tfm = new Charting.TemplateParser(format, 0);

            string token;

            while ((token = tfm.ParseDirective()) != null) {

                // Directives matching GetMessage(1) are replaced with the value formatted by the
                // shared formatter.
                if (token.Equals(Charting.StringTable.GetMessage(1)))

                    tfm.ReplaceRemainder(_formatter.FormatValue(tfm.GetTokenValue(), angle));

            }



            string ret = tfm.ResolveArguments(_formatter);

            // When the minus sign comes from the formatted value and not from the format, the
            // result gets the GetMessage(5294) prefix.
            if (useBuiltInLabels && (ret.Length > 0) && (ret[0] == '-') && (format[0] != '-'))

                ret = Charting.StringTable.GetMessage(5294) + ret;

            return ret;

        }



        private string formatImageMapField(string format, double angle, int extraParamIndex) {

            Charting.TemplateParser tfm = new Charting.TemplateParser(format, extraParamIndex);

            string token;

            while ((token = tfm.ParseDirective()) != null) {

                if (token.Equals(Charting.StringTable.GetMessage(1)))

                    tfm.ReplaceRemainder(_formatter.FormatValue(tfm.GetTokenValue(), angle));

                else if (token.Equals(Charting.StringTable.GetMessage(8797)))

                    tfm.ReplaceRemainder(getLabelText(angle));

                else

                    _polarChart.AddFormattedField(tfm, _formatter, 0, (int)Charting.MathUtil.Round(angle), token);

            }

            return tfm.ResolveArguments(_formatter);

        }



        private string getDefaultQueryFormat() {

            return Charting.StringTable.GetMessage(34501);

        }



        /// <summary>
        /// Plain record of one addZone call, read by drawZones.
        /// </summary>
        private class ZoneInfo {

            internal double StartValue;

            internal double EndValue;

            internal double StartRadius;

            internal double EndRadius;

            internal int FillColor;

            internal int EdgeColor;



            internal ZoneInfo(double startValue, double endValue, double startRadius,

               double endRadius, int fillColor, int edgeColor) {

                this.StartValue = startValue;

                this.EndValue = endValue;

                this.StartRadius = startRadius;

                this.EndRadius = endRadius;

                this.FillColor = fillColor;

                this.EdgeColor = edgeColor;

            }

        }

    }

}
