// Stand-in for ChartDirector's Axis (see Chart.cs): linear and date scales, automatic scaling,
// ticks, label formats (with conditions and multi-formats), added labels, marks and zones.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace ChartDirector
{
    public class Axis
    {
        internal readonly XYChart chart;
        internal readonly bool isX, isSecondary;

        internal double min = 0, max = 1;
        internal bool scaleSet, isDate, autoScale, roundMin = true, roundMax = true, indent;
        internal double majorInc, minorInc, minTickInc;
        internal double topExtension = 0.1, bottomExtension = 0.1, zeroAffinity = 0.8;
        internal string[] fixedLabels;
        internal int tickDensity = -1;
        internal int axisColor = 0x000000, labelColor = Chart.TextColor, titleColor = Chart.TextColor, tickColor = -1;
        internal int lineWidth = 1;
        internal TextBox title, labelStyle;
        internal double tickOffset;

        internal double[] ticks = new double[0];
        internal double tickStep = 1;
        internal readonly Dictionary<double, string> tickLabels = new Dictionary<double, string>();
        internal readonly Dictionary<double, string> addedLabels = new Dictionary<double, string>();
        internal readonly List<Mark> marks = new List<Mark>();
        internal readonly List<KeyValuePair<double[], int>> zones = new List<KeyValuePair<double[], int>>();

        private sealed class Section
        {
            public string Condition;
            public double Operand;
            public readonly List<KeyValuePair<int, string>> Rules = new List<KeyValuePair<int, string>>();
        }
        private readonly List<Section> sections = new List<Section> { new Section() };
        private bool multiFormat;

        internal Axis(XYChart chart, bool isX, bool isSecondary)
        {
            this.chart = chart;
            this.isX = isX;
            this.isSecondary = isSecondary;
            labelStyle = new TextBox("", "", 8, Chart.TextColor);
        }

        public TextBox setLabelStyle(string font = "", double fontSize = 8, int fontColor = Chart.TextColor, double fontAngle = 0)
        {
            labelStyle.setFontStyle(font);
            labelStyle.setFontSize(fontSize);
            labelColor = fontColor;
            labelStyle.setFontAngle(fontAngle);
            return labelStyle;
        }

        public TextBox setTitle(string text, string font = "", double fontSize = 8, int fontColor = Chart.TextColor)
        {
            title = new TextBox(text, string.IsNullOrEmpty(font) ? "Arial Bold" : font, fontSize, fontColor);
            return title;
        }

        public void setColors(int axisColor, int labelColor = Chart.TextColor, int titleColor = -1, int tickColor = -1)
        {
            this.axisColor = axisColor;
            this.labelColor = labelColor;
            if (titleColor != -1) this.titleColor = titleColor;
            this.tickColor = tickColor;
        }

        public void setWidth(int width) { lineWidth = width; }
        public void setIndent(bool indent) { this.indent = indent; }
        public void setTickOffset(double offset) { tickOffset = offset; }
        public void setRounding(bool roundMin, bool roundMax) { this.roundMin = roundMin; this.roundMax = roundMax; }
        public void setTickDensity(int majorTickSpacing, int minorTickSpacing = -1) { tickDensity = majorTickSpacing; }
        public void setMinTickInc(double inc) { minTickInc = inc; }
        public void setLabelStep(int majorTickStep, int minorTickStep = 0, int majorTickOffset = 0, int minorTickOffset = 0) { }

        public void setAutoScale(double topExtension = 0.1, double bottomExtension = 0.1, double zeroAffinity = 0.8)
        {
            scaleSet = false;
            autoScale = true;
            this.topExtension = topExtension;
            this.bottomExtension = bottomExtension;
            this.zeroAffinity = zeroAffinity;
        }

        public void setLinearScale(double lowerLimit, double upperLimit, double majorTickInc = 0, double minorTickInc = 0)
        {
            SetScale(lowerLimit, upperLimit, majorTickInc, false);
        }

        public void setLinearScale(double lowerLimit, double upperLimit, string[] labels)
        {
            SetScale(lowerLimit, upperLimit, 0, false);
            fixedLabels = labels;
        }

        public void setDateScale(double lowerLimit, double upperLimit, double majorTickInc = 0, double minorTickInc = 0)
        {
            SetScale(lowerLimit, upperLimit, majorTickInc, true);
        }

        public void setDateScale(DateTime lowerLimit, DateTime upperLimit, double majorTickInc = 0, double minorTickInc = 0)
        {
            SetScale(Chart.CTime(lowerLimit), Chart.CTime(upperLimit), majorTickInc, true);
        }

        private void SetScale(double lo, double hi, double inc, bool date)
        {
            min = lo; max = hi; majorInc = inc; isDate = date;
            scaleSet = true;
            autoScale = false;
            fixedLabels = null;
        }

        public TextBox setLabels2(double[] labels, string formatString = null)
        {
            fixedLabels = labels.Select(v => chart.formatValue(v, formatString ?? "{value}")).ToArray();
            return labelStyle;
        }

        public void setLabelFormat(string formatString)
        {
            if (!multiFormat) sections[0].Rules.Clear();
            sections[sections.Count - 1].Rules.Add(new KeyValuePair<int, string>(Chart.AllPassFilter(), formatString));
        }

        public void setMultiFormat(int filter1, string format1, int filter2, string format2, int labelSpan = 1, bool promoteFirst = true)
        {
            setMultiFormat(filter1, format1, labelSpan, promoteFirst);
            setMultiFormat(filter2, format2, labelSpan, promoteFirst);
        }

        public void setMultiFormat(int filterId, string formatString, int labelSpan = 1, bool promoteFirst = true)
        {
            multiFormat = true;
            sections[sections.Count - 1].Rules.Add(new KeyValuePair<int, string>(filterId, formatString));
        }

        public void setMultiFormat2(int filterId, string formatString, int labelSpan = 1, bool promoteFirst = true)
        {
            setMultiFormat(filterId, formatString, labelSpan, promoteFirst);
        }

        /// <summary>The format rules that follow apply when the condition holds for the tick step
        /// ("align": the step is a whole multiple of the operand; "&gt;", "&lt;", "=", ...:
        /// the step compared with it; "else": always). Other conditions never hold.</summary>
        public void setFormatCondition(string condition, double operand = 0)
        {
            multiFormat = true;
            if (!string.IsNullOrEmpty(condition))
                sections.Add(new Section { Condition = condition.Trim(), Operand = operand });
        }

        public Mark addMark(double value, int lineColor, string text = "", string font = "", double fontSize = 8)
        {
            var m = new Mark(value, lineColor, text, font, fontSize);
            marks.Add(m);
            return m;
        }

        public void addZone(double startValue, double endValue, int color)
        {
            zones.Add(new KeyValuePair<double[], int>(new[] { startValue, endValue }, color));
        }

        public void addLabel(double pos, string label) { addedLabels[pos] = label; }

        public double getMinValue() { return min; }
        public double getMaxValue() { return max; }
        public double[] getTicks() { return (double[])ticks.Clone(); }

        public string getLabel(double pos)
        {
            string s;
            if (addedLabels.TryGetValue(pos, out s)) return s;
            return tickLabels.TryGetValue(pos, out s) ? s : null;
        }

        internal string getFormattedLabel(double v, string formatString = null)
        {
            return chart.formatValue(v, formatString ?? (isDate ? DefaultDateFormat(tickStep) : "{value}"));
        }

        // ---------------------------------------------------------------- layout

        internal int PixelLength { get { return isX ^ chart.swapped ? chart.plotArea.width : chart.plotArea.height; } }

        /// <summary>Sets the scale from the data range (when no scale was set) and makes the ticks
        /// and their labels.</summary>
        internal void Layout(double dataMin, double dataMax, bool hasData, Axis mirror)
        {
            tickLabels.Clear();
            if (!scaleSet && mirror != null)
            {
                min = mirror.min; max = mirror.max; isDate = mirror.isDate; majorInc = mirror.majorInc;
            }
            else if (!scaleSet)
            {
                if (!hasData) { dataMin = 0; dataMax = isX ? 1 : 10; }
                if (!isX)
                {
                    if (dataMin > 0 && dataMin < dataMax * zeroAffinity) dataMin = 0;
                    if (dataMax < 0 && dataMax > dataMin * zeroAffinity) dataMax = 0;
                }
                if (dataMax <= dataMin) { dataMax = dataMin + (dataMin == 0 ? 1 : Math.Abs(dataMin) * 0.1); }
                min = dataMin; max = dataMax;
            }
            if (fixedLabels != null && !scaleSet)
            {
                min = indent ? -0.5 : 0;
                max = fixedLabels.Length - (indent ? 0.5 : 1);
            }

            int density = tickDensity > 0 ? tickDensity : (isX ^ chart.swapped ? 50 : 30);
            int n = Math.Max(1, PixelLength / Math.Max(1, density));
            if (fixedLabels != null)
            {
                int step = Math.Max(1, (int)Math.Ceiling(fixedLabels.Length / (double)Math.Max(1, PixelLength / 12)));
                var t = new List<double>();
                for (int i = 0; i < fixedLabels.Length; i += step) { t.Add(i); tickLabels[i] = fixedLabels[i]; }
                ticks = t.ToArray();
                tickStep = step;
                return;
            }
            if (isDate) DateTicks(n); else LinearTicks(n, !scaleSet && !isX);
            Label();
        }

        private void LinearTicks(int n, bool round)
        {
            double step = majorInc > 0 ? majorInc : Nice((max - min) / n);
            if (minTickInc > 0) step = Math.Max(step, minTickInc);
            if (round)
            {
                if (roundMin) min = Math.Floor(min / step + 1e-9) * step;
                if (roundMax) max = Math.Ceiling(max / step - 1e-9) * step;
            }
            tickStep = step;
            var t = new List<double>();
            for (double v = Math.Ceiling(min / step - 1e-9) * step; v <= max + step * 1e-9 && t.Count < 1000; v += step)
                t.Add(Math.Round(v / step) * step);
            ticks = t.ToArray();
        }

        internal static double Nice(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw)) return 1;
            double p = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double m = raw / p;
            return (m <= 1 ? 1 : m <= 2 ? 2 : m <= 5 ? 5 : 10) * p;
        }

        private const double Day = 86400, Month = 30 * Day, Year = 360 * Day;
        private static readonly double[] DateSteps = {
            1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200,
            Day, 2 * Day, 7 * Day, Month, 3 * Month, 6 * Month, Year };

        private void DateTicks(int n)
        {
            double span = max - min, raw = span / n;
            double step = majorInc > 0 ? majorInc : raw < 1 ? Nice(raw) : DateSteps.FirstOrDefault(s => s >= raw);
            if (step == 0) step = Math.Ceiling(raw / Year) * Year;
            tickStep = step;
            var t = new List<double>();
            // Month and year steps follow the calendar (where the values are dates at all).
            if (step >= Month && majorInc <= 0 && min >= 0 && max < Chart.CTime(DateTime.MaxValue.AddYears(-1)))
            {
                int months = (int)Math.Round(step / Month);
                DateTime d = Chart.NTime(min);
                d = new DateTime(d.Year, 1, 1);
                // (Ticks rather than CTime, which maps 1 Jan 0001 to NoValue.)
                while (d.Ticks / 1e7 < min - 1e-6) d = d.AddMonths(months);
                for (; d.Ticks / 1e7 <= max + 1e-6 && t.Count < 1000; d = d.AddMonths(months)) t.Add(d.Ticks / 1e7);
            }
            else
            {
                for (double v = Math.Ceiling(min / step - 1e-9) * step; v <= max + step * 1e-9 && t.Count < 1000; v += step)
                    t.Add(Math.Round(v / step) * step);
            }
            ticks = t.ToArray();
        }

        private bool Holds(Section s)
        {
            double step = tickStep, op = s.Operand;
            switch (s.Condition)
            {
                case "align": return op > 0 && step >= op * (1 - 1e-9) && Math.Abs(step / op - Math.Round(step / op)) < 1e-6;
                case ">": return step > op;
                case ">=": return step >= op;
                case "<": return step < op;
                case "<=": return step <= op;
                case "=": return step == op;
                case "!=": return step != op;
                case "else": return true;
                default: return false;
            }
        }

        private void Label()
        {
            Section use = sections.Skip(1).FirstOrDefault(Holds) ?? sections[0];
            if (use.Rules.Count == 0) use = sections[0];
            DateTime prev = DateTime.MinValue;
            var passed = new Dictionary<int, int>();
            for (int i = 0; i < ticks.Length; i++)
            {
                double v = ticks[i];
                DateTime d = isDate ? SafeTime(v) : DateTime.MinValue;
                string label = null;
                foreach (var rule in use.Rules)
                {
                    if (!Passes(rule.Key, i, d, prev)) continue;
                    int count;
                    passed.TryGetValue(rule.Key, out count);
                    passed[rule.Key] = count + 1;
                    if (count % Math.Max(1, rule.Key & 0xFFFF) != 0) { label = ""; break; }
                    label = LabelText(v, rule.Value);
                    break;
                }
                if (use.Rules.Count == 0)
                    label = chart.formatValue(v, isDate ? DefaultDateFormat(tickStep) : DefaultNumberFormat(tickStep));
                if (label != null) tickLabels[v] = label;
                prev = d;
            }
        }

        /// <summary>An axis label format: text with {value...} fields; a format with no field is
        /// shown as it is, an empty one is the default format.</summary>
        private string LabelText(double v, string format)
        {
            if (string.IsNullOrEmpty(format)) format = isDate ? DefaultDateFormat(tickStep) : DefaultNumberFormat(tickStep);
            return format.Contains("{") ? chart.formatValue(v, format) : format;
        }

        private static DateTime SafeTime(double v)
        {
            try { return Chart.NTime(v); } catch (ArgumentOutOfRangeException) { return DateTime.MinValue; }
        }

        private static bool Passes(int filter, int index, DateTime d, DateTime prev)
        {
            int kind = filter >> 24;
            bool first = index == 0;
            switch (kind)
            {
                case Chart.AllFilter: return true;
                case Chart.YearFilter: return first || d.Year != prev.Year;
                case Chart.MonthFilter: return first || d.Month != prev.Month || d.Year != prev.Year;
                case Chart.DayFilter: return first || d.Date != prev.Date;
                default: return false;
            }
        }

        private static string DefaultNumberFormat(double step)
        {
            int decimals = step >= 1 ? 0 : Math.Min(10, (int)Math.Ceiling(-Math.Log10(step) - 1e-9));
            return "{value|" + decimals.ToString(CultureInfo.InvariantCulture) + "}";
        }

        private static string DefaultDateFormat(double step)
        {
            if (step >= Year) return "{value|yyyy}";
            if (step >= Month) return "{value|mmm yyyy}";
            if (step >= Day) return "{value|mmm dd}";
            if (step >= 60) return "{value|hh:nn}";
            if (step >= 1) return "{value|hh:nn:ss}";
            return "{value|hh:nn:ss.fff}";
        }

        /// <summary>The pixel coordinate of an axis value (along the axis direction).</summary>
        internal double ToPixel(double v)
        {
            PlotArea p = chart.plotArea;
            double f = max == min ? 0 : (v - min) / (max - min);
            bool horizontal = isX ^ chart.swapped;
            if (horizontal) return p.x + f * p.width;
            return isX ? p.y + f * p.height : p.y + p.height - f * p.height;
        }

        internal double FromPixel(double px)
        {
            PlotArea p = chart.plotArea;
            bool horizontal = isX ^ chart.swapped;
            double f = horizontal ? (px - p.x) / Math.Max(1, p.width)
                : isX ? (px - p.y) / Math.Max(1, p.height) : (p.y + p.height - px) / Math.Max(1, p.height);
            return min + f * (max - min);
        }
    }
}
