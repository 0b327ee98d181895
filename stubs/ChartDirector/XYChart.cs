// Stand-in for ChartDirector's chart classes (see Chart.cs): BaseChart (background, frame, titles,
// legend, image output, image map, value formats), XYChart (plot area, four axes, layers), PlotArea
// and DrawArea (the dynamic layer drawn over a finished chart), rendered with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ChartDirector
{
    public abstract class BaseChart
    {
        internal int width, height;
        internal int bgColor, edgeColor, borderColor = Chart.Transparent;
        internal int frameColor = Chart.Transparent, frameRadius;
        internal readonly List<TextBox> texts = new List<TextBox>();
        internal LegendBox legend;
        internal readonly List<HotSpot> hotSpots = new List<HotSpot>();
        internal Bitmap rendered;
        internal DrawArea dynamicLayer;

        internal sealed class HotSpot
        {
            public Rectangle Rect;
            public Dictionary<string, string> Fields;
        }

        protected BaseChart(int width, int height, int bgColor, int edgeColor)
        {
            this.width = Math.Max(1, width);
            this.height = Math.Max(1, height);
            this.bgColor = bgColor;
            this.edgeColor = edgeColor;
        }

        public int getWidth() { return width; }
        public int getHeight() { return height; }

        public void setBackground(int color, int edgeColor = Chart.Transparent, int raisedEffect = 0)
        {
            bgColor = color;
            this.edgeColor = edgeColor;
        }

        public void setBorder(int color) { borderColor = color; }

        /// <summary>Paints the corners outside a rounded frame with extColor.</summary>
        public void setRoundedFrame(int extColor = 0xFFFFFF, int r1 = 10, int r2 = -1, int r3 = -1, int r4 = -1)
        {
            frameColor = extColor;
            frameRadius = r1;
        }

        public TextBox addTitle(string text, string font = "", double fontSize = 12, int fontColor = Chart.TextColor,
            int bgColor = Chart.Transparent, int edgeColor = Chart.Transparent)
        {
            var t = new TextBox(text, string.IsNullOrEmpty(font) ? "Arial Bold" : font, fontSize, fontColor) { alignment = Chart.TopCenter };
            t.setBackground(bgColor, edgeColor);
            t.x = width / 2;
            texts.Add(t);
            return t;
        }

        public LegendBox addLegend(int x, int y, bool vertical = true, string font = "", double fontSize = 8)
        {
            legend = new LegendBox(this, x, y, vertical, font, fontSize);
            return legend;
        }

        internal virtual IEnumerable<KeyValuePair<string, int>> LegendKeys() { yield break; }

        public virtual void layout() { }

        internal abstract void DrawContent(Graphics g);

        internal Bitmap Render()
        {
            layout();
            hotSpots.Clear();
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.Clear(Chart.ToColor(bgColor));
                DrawContent(g);
                foreach (var t in texts)
                    t.DrawAt(g, t.x, t.y, t.alignment);
                if (legend != null) legend.Draw(g);
                if (frameColor != Chart.Transparent && frameRadius > 0)
                    using (var path = RoundedRect(new Rectangle(0, 0, width - 1, height - 1), frameRadius))
                    using (var outside = new Region(new Rectangle(0, 0, width, height)))
                    using (var b = new SolidBrush(Chart.ToColor(frameColor)))
                    {
                        outside.Exclude(path);
                        g.FillRegion(b, outside);
                    }
                int edge = borderColor != Chart.Transparent ? borderColor : edgeColor;
                if (edge != Chart.Transparent && edge != -1)
                    using (var p = new Pen(Chart.ToColor(edge)))
                        if (frameColor != Chart.Transparent && frameRadius > 0)
                            using (var path = RoundedRect(new Rectangle(0, 0, width - 1, height - 1), frameRadius)) g.DrawPath(p, path);
                        else
                            g.DrawRectangle(p, 0, 0, width - 1, height - 1);
            }
            rendered = bmp;
            return bmp;
        }

        private static GraphicsPath RoundedRect(Rectangle r, int radius)
        {
            int d = Math.Min(2 * radius, Math.Min(r.Width, r.Height));
            var path = new GraphicsPath();
            if (d <= 0) { path.AddRectangle(r); return path; }
            path.AddArc(r.Left, r.Top, d, d, 180, 90);
            path.AddArc(r.Right - d, r.Top, d, d, 270, 90);
            path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
            path.AddArc(r.Left, r.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>The last rendered chart with the dynamic layer drawn over it.</summary>
        internal Image Compose()
        {
            if (rendered == null) Render();
            var img = new Bitmap(rendered);
            if (dynamicLayer != null)
                using (var g = Graphics.FromImage(img)) g.DrawImageUnscaled(dynamicLayer.bitmap, 0, 0);
            return img;
        }

        public Image makeImage()
        {
            Render();
            return Compose();
        }

        /// <summary>Writes the chart to a file; the extension (png, jpg, gif, bmp) picks the format.</summary>
        public bool makeChart(string filename)
        {
            string ext = Path.GetExtension(filename).ToLowerInvariant();
            ImageFormat fmt = ext == ".jpg" || ext == ".jpeg" ? ImageFormat.Jpeg : ext == ".gif" ? ImageFormat.Gif
                : ext == ".bmp" ? ImageFormat.Bmp : ImageFormat.Png;
            using (var img = makeImage()) img.Save(filename, fmt);
            return true;
        }

        public DrawArea initDynamicLayer()
        {
            if (rendered == null) Render();
            if (dynamicLayer == null) dynamicLayer = new DrawArea(width, height);
            else dynamicLayer.clear();
            return dynamicLayer;
        }

        internal void AddHotSpot(Rectangle r, Layer layer, DataSet d, int i)
        {
            var f = new Dictionary<string, string>
            {
                { "x", Number(layer.X(i)) },
                { "xLabel", XLabel(layer.X(i)) },
                { "value", Number(d.getValue(i)) },
                { "dataSet", d.index.ToString(CultureInfo.InvariantCulture) },
                { "dataSetName", d.name ?? "" },
                { "dataItem", i.ToString(CultureInfo.InvariantCulture) },
            };
            hotSpots.Add(new HotSpot { Rect = r, Fields = f });
        }

        internal virtual string XLabel(double x) { return Number(x); }

        internal static string Number(double v)
        {
            return v == Chart.NoValue ? "" : v.ToString("0.##########", CultureInfo.InvariantCulture);
        }

        /// <summary>An HTML image map with one area per drawn data point. The href is the url with
        /// the query (default: x, xLabel, dataSet, dataSetName, value); {field} and {field|format} in
        /// the query and in extraAttr are filled from the point.</summary>
        public string getHTMLImageMap(string url, string queryFormat = "", string extraAttr = "", int offsetX = 0, int offsetY = 0)
        {
            if (rendered == null) Render();
            string query = string.IsNullOrEmpty(queryFormat) ? "x={x}&xLabel={xLabel}&dataSet={dataSet}&dataSetName={dataSetName}&value={value}" : queryFormat;
            var sb = new StringBuilder();
            foreach (var h in hotSpots)
            {
                Rectangle r = h.Rect;
                sb.AppendFormat(CultureInfo.InvariantCulture, "<area shape=\"rect\" coords=\"{0},{1},{2},{3}\"",
                    r.Left + offsetX, r.Top + offsetY, r.Right + offsetX, r.Bottom + offsetY);
                if (!string.IsNullOrEmpty(url))
                {
                    string q = Fill(query, h.Fields, true);
                    sb.Append(" href=\"").Append((url + (url.Contains("?") ? "&" : "?") + q).Replace("\"", "&quot;")).Append('"');
                }
                if (!string.IsNullOrEmpty(extraAttr)) sb.Append(' ').Append(Fill(extraAttr, h.Fields, false));
                sb.Append(">\n");
            }
            return sb.ToString();
        }

        private string Fill(string template, Dictionary<string, string> fields, bool escape)
        {
            return Regex.Replace(template, @"\{(\w+)(?:\|([^}]*))?\}", m =>
            {
                string s;
                if (!fields.TryGetValue(m.Groups[1].Value, out s)) return m.Value;
                double v;
                if (m.Groups[2].Success && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    s = FormatSpec(v, m.Groups[2].Value) ?? s;
                return escape ? Uri.EscapeDataString(s) : s;
            });
        }

        /// <summary>Fills the {value} and {value|format} fields of format with v. A format with no
        /// field is a value format of its own (a number of decimals or a date pattern).</summary>
        public string formatValue(double v, string format)
        {
            if (string.IsNullOrEmpty(format)) return FormatSpec(v, null);
            if (!format.Contains("{")) return FormatSpec(v, format) ?? format;
            return Regex.Replace(format, @"\{value(?:\|([^}]*))?\}", m => FormatSpec(v, m.Groups[1].Success ? m.Groups[1].Value : null) ?? m.Value);
        }

        private static readonly Regex DateToken = new Regex("yyyy|yy|mmmm|mmm|mm|m|dd|d|hh|h|nn|n|ss|s|fff|ff|f|a");

        /// <summary>v formatted by a value format: none (plain number), decimals with optional
        /// thousands and decimal separators ("2", "0,."), or a date pattern (yyyy mmm mm dd hh nn
        /// ss fff a). Null when the format is neither.</summary>
        internal static string FormatSpec(double v, string spec)
        {
            if (v == Chart.NoValue) return "";
            if (string.IsNullOrEmpty(spec)) return Number(v);
            Match num = Regex.Match(spec, @"^(\d+)([^\d]?)([^\d]?)$");
            if (num.Success)
            {
                int decimals = Math.Min(15, int.Parse(num.Groups[1].Value, CultureInfo.InvariantCulture));
                var nf = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
                string thousands = num.Groups[2].Value, point = num.Groups[3].Value;
                nf.NumberGroupSeparator = thousands == "~" ? "" : thousands;
                nf.NumberDecimalSeparator = point.Length > 0 ? point : ".";
                return v.ToString((thousands.Length > 0 ? "N" : "F") + decimals, nf);
            }
            if (!DateToken.IsMatch(spec)) return null;
            DateTime d;
            try { d = Chart.NTime(v); }
            catch (ArgumentOutOfRangeException) { return Number(v); }
            var en = CultureInfo.InvariantCulture.DateTimeFormat;
            return DateToken.Replace(spec, m =>
            {
                switch (m.Value)
                {
                    case "yyyy": return d.Year.ToString("0000");
                    case "yy": return (d.Year % 100).ToString("00");
                    case "mmmm": return en.GetMonthName(d.Month);
                    case "mmm": return en.GetAbbreviatedMonthName(d.Month);
                    case "mm": return d.Month.ToString("00");
                    case "m": return d.Month.ToString();
                    case "dd": return d.Day.ToString("00");
                    case "d": return d.Day.ToString();
                    case "hh": return d.Hour.ToString("00");
                    case "h": return d.Hour.ToString();
                    case "nn": return d.Minute.ToString("00");
                    case "n": return d.Minute.ToString();
                    case "ss": return d.Second.ToString("00");
                    case "s": return d.Second.ToString();
                    case "fff": return d.Millisecond.ToString("000");
                    case "ff": return (d.Millisecond / 10).ToString("00");
                    case "f": return (d.Millisecond / 100).ToString();
                    default: return d.Hour < 12 ? "am" : "pm";
                }
            });
        }
    }

    public class PlotArea
    {
        internal int x, y, width, height;
        internal int bgColor = Chart.Transparent, altBgColor = -1, edgeColor = -1;
        internal int hGridColor = 0xC0C0C0, vGridColor = Chart.Transparent;

        internal PlotArea(int x, int y, int width, int height)
        {
            this.x = x; this.y = y;
            this.width = Math.Max(0, width);
            this.height = Math.Max(0, height);
        }

        internal void setBackground(int color, int altBgColor, int edgeColor)
        {
            bgColor = color;
            this.altBgColor = altBgColor;
            this.edgeColor = edgeColor;
        }

        internal void setGridColor(int hGridColor, int vGridColor)
        {
            this.hGridColor = hGridColor;
            this.vGridColor = vGridColor;
        }

        public int getLeftX() { return x; }
        public int getTopY() { return y; }
        public int getRightX() { return x + width; }
        public int getBottomY() { return y + height; }
    }

    /// <summary>A transparent drawing surface the size of the chart, drawn over it (the dynamic layer).</summary>
    public class DrawArea
    {
        internal readonly Bitmap bitmap;

        internal DrawArea(int width, int height) { bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb); }

        internal void clear()
        {
            using (var g = Graphics.FromImage(bitmap)) g.Clear(Color.Transparent);
        }

        public void rect(int x1, int y1, int x2, int y2, int edgeColor, int fillColor, int raisedEffect = 0)
        {
            var r = Rectangle.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
            using (var g = Graphics.FromImage(bitmap))
            {
                if (fillColor != Chart.Transparent)
                    using (var b = new SolidBrush(Chart.ToColor(fillColor))) g.FillRectangle(b, r);
                if (edgeColor != Chart.Transparent)
                    using (var p = new Pen(Chart.ToColor(edgeColor))) g.DrawRectangle(p, r);
            }
        }

    }

    public class XYChart : BaseChart
    {
        internal PlotArea plotArea;
        internal readonly Axis x1, y1, x2, y2;
        internal readonly List<Layer> layers = new List<Layer>();
        internal bool clipping, swapped;

        public XYChart(int width, int height, int bgColor = Chart.BackgroundColor, int edgeColor = Chart.Transparent, int raisedEffect = 0)
            : base(width, height, bgColor, edgeColor)
        {
            plotArea = new PlotArea(50, 20, width - 80, height - 50);
            x1 = new Axis(this, true, false);
            y1 = new Axis(this, false, false);
            x2 = new Axis(this, true, true);
            y2 = new Axis(this, false, true);
        }

        public Axis xAxis() { return x1; }
        public Axis yAxis() { return y1; }
        public Axis xAxis2() { return x2; }
        public Axis yAxis2() { return y2; }

        public PlotArea setPlotArea(int x, int y, int width, int height, int bgColor = Chart.Transparent, int altBgColor = -1,
            int edgeColor = -1, int hGridColor = 0xC0C0C0, int vGridColor = Chart.Transparent)
        {
            plotArea = new PlotArea(x, y, width, height);
            plotArea.setBackground(bgColor, altBgColor, edgeColor);
            plotArea.setGridColor(hGridColor, vGridColor);
            return plotArea;
        }

        public PlotArea getPlotArea() { return plotArea; }
        public void setClipping(int margin = 0) { clipping = true; }
        public void swapXY(bool b = true) { swapped = b; }

        private T Add<T>(T layer) where T : Layer
        {
            layers.Add(layer);
            return layer;
        }

        public LineLayer addLineLayer2(int dataCombineMethod = Chart.Overlay, int depth = 0) { return Add(new LineLayer(this, dataCombineMethod)); }
        public LineLayer addLineLayer(double[] data, int color = -1, string name = null, int depth = 0)
        {
            var l = addLineLayer2();
            l.addDataSet(data, color, name);
            return l;
        }

        public AreaLayer addAreaLayer2(int dataCombineMethod = Chart.Stack, int depth = 0) { return Add(new AreaLayer(this, dataCombineMethod)); }
        public AreaLayer addAreaLayer(int dataCombineMethod = Chart.Stack) { return addAreaLayer2(dataCombineMethod); }

        public BarLayer addBarLayer2(int dataCombineMethod = Chart.Side, int depth = 0) { return Add(new BarLayer(this, dataCombineMethod)); }

        /// <summary>One bar per value, each in its own colour.</summary>
        public BarLayer addBarLayer3(double[] data, int[] colors = null, string[] names = null, int depth = 0)
        {
            var l = addBarLayer2(Chart.Stack);
            for (int i = 0; i < data.Length; i++)
            {
                var v = Enumerable.Repeat(Chart.NoValue, data.Length).ToArray();
                v[i] = data[i];
                l.addDataSet(v, colors != null && colors.Length > 0 ? colors[i % colors.Length] : -1,
                    names != null && i < names.Length ? names[i] : null);
            }
            return l;
        }

        internal int ResolveColor(DataSet d)
        {
            if (d.color != -1) return d.color;
            int k = 0;
            foreach (var l in layers)
            {
                int at = l.dataSets.IndexOf(d);
                if (at >= 0) return Chart.DataColor + k + at;
                k += l.dataSets.Count;
            }
            return Chart.DataColor;
        }

        internal override IEnumerable<KeyValuePair<string, int>> LegendKeys()
        {
            foreach (var l in layers)
                foreach (var d in l.dataSets)
                    if (!string.IsNullOrEmpty(d.name)) yield return new KeyValuePair<string, int>(d.name, ResolveColor(d));
        }

        public override void layout()
        {
            double xlo = double.MaxValue, xhi = double.MinValue, ylo = double.MaxValue, yhi = double.MinValue;
            double barPad = 0;
            foreach (var l in layers)
            {
                l.Range(true, ref xlo, ref xhi);
                l.Range(false, ref ylo, ref yhi);
                if (!(l is BarLayer)) continue;
                // Bars get half of the smallest x step beside the first and last ones.
                double step = double.MaxValue;
                for (int i = 1; i < l.PointCount; i++)
                    if (l.X(i) != l.X(i - 1)) step = Math.Min(step, Math.Abs(l.X(i) - l.X(i - 1)));
                barPad = Math.Max(barPad, step == double.MaxValue ? 0.5 : step / 2);
            }
            if (xlo <= xhi) { xlo -= barPad; xhi += barPad; }
            x1.Layout(xlo, xhi, xlo <= xhi, null);
            y1.Layout(ylo, yhi, ylo <= yhi, null);
            x2.Layout(0, 0, false, x2.scaleSet ? null : x1);
            y2.Layout(0, 0, false, y2.scaleSet ? null : y1);
        }

        public int getXCoor(double v) { return (int)Math.Round(x1.ToPixel(v)); }

        internal double AxisPixel(double x) { return x1.ToPixel(x); }

        internal PointF Map(double x, double y)
        {
            float a = (float)x1.ToPixel(x), b = (float)y1.ToPixel(y);
            return swapped ? new PointF(b, a) : new PointF(a, b);
        }

        internal override string XLabel(double x)
        {
            if (x1.fixedLabels != null)
            {
                int i = (int)Math.Round(x);
                return i >= 0 && i < x1.fixedLabels.Length ? x1.fixedLabels[i] : "";
            }
            return x1.getLabel(x) ?? x1.getFormattedLabel(x);
        }

        internal override void DrawContent(Graphics g)
        {
            PlotArea p = plotArea;
            var plot = new Rectangle(p.x, p.y, p.width, p.height);
            if (p.bgColor != Chart.Transparent)
                using (var b = new SolidBrush(Chart.ToColor(p.bgColor))) g.FillRectangle(b, plot);
            if (p.altBgColor != -1 && p.altBgColor != Chart.Transparent)
                using (var b = new SolidBrush(Chart.ToColor(p.altBgColor)))
                    for (int i = 0; i + 1 < y1.ticks.Length; i += 2)
                        g.FillRectangle(b, Band(y1, y1.ticks[i], y1.ticks[i + 1]));
            foreach (var axis in new[] { x1, y1, x2, y2 })
                foreach (var z in axis.zones)
                    using (var b = new SolidBrush(Chart.ToColor(z.Value))) g.FillRectangle(b, Band(axis, z.Key[0], z.Key[1]));
            Grid(g, y1, p.hGridColor);
            Grid(g, x1, p.vGridColor);

            var state = g.Save();
            if (clipping) g.SetClip(new Rectangle(p.x, p.y, p.width + 1, p.height + 1));
            foreach (var l in layers) l.Draw(g);
            g.Restore(state);

            state = g.Save();
            g.SetClip(new Rectangle(p.x, p.y, p.width + 1, p.height + 1));
            foreach (var axis in new[] { x1, y1, x2, y2 })
                foreach (var m in axis.marks) DrawMark(g, axis, m);
            g.Restore(state);

            if (p.edgeColor != -1 && p.edgeColor != Chart.Transparent)
                using (var pen = new Pen(Chart.ToColor(p.edgeColor))) g.DrawRectangle(pen, plot);
            foreach (var axis in new[] { x1, y1, x2, y2 }) DrawAxis(g, axis);
        }

        private bool Horizontal(Axis a) { return a.isX ^ swapped; }

        /// <summary>The strip of the plot area between two values of an axis.</summary>
        private Rectangle Band(Axis a, double from, double to)
        {
            PlotArea p = plotArea;
            double u = a.ToPixel(Math.Max(Math.Min(from, to), a.min)), v = a.ToPixel(Math.Min(Math.Max(from, to), a.max));
            int lo = (int)Math.Round(Math.Min(u, v)), hi = (int)Math.Round(Math.Max(u, v));
            return Horizontal(a) ? new Rectangle(lo, p.y, hi - lo, p.height) : new Rectangle(p.x, lo, p.width, hi - lo);
        }

        private void Grid(Graphics g, Axis a, int color)
        {
            if (color == Chart.Transparent || color == -1) return;
            PlotArea p = plotArea;
            using (var pen = new Pen(Chart.ToColor(color)))
                foreach (double t in a.ticks)
                {
                    float c = (float)a.ToPixel(t);
                    if (Horizontal(a)) g.DrawLine(pen, c, p.y, c, p.y + p.height);
                    else g.DrawLine(pen, p.x, c, p.x + p.width, c);
                }
        }

        private void DrawMark(Graphics g, Axis a, Mark m)
        {
            PlotArea p = plotArea;
            float c = (float)a.ToPixel(m.value);
            using (var pen = new Pen(Chart.ToColor(m.lineColor), Math.Max(1, m.lineWidth)))
                if (Horizontal(a)) g.DrawLine(pen, c, p.y, c, p.y + p.height);
                else g.DrawLine(pen, p.x, c, p.x + p.width, c);
            int ic = (int)Math.Round(c);
            if (Horizontal(a))
            {
                if (m.alignment == Chart.Left) m.DrawAt(g, ic - 2, p.y + 2, Chart.TopRight);
                else if (m.alignment == Chart.Right) m.DrawAt(g, ic + 2, p.y + 2, Chart.TopLeft);
                else m.DrawAt(g, ic, p.y + 2, Chart.TopCenter);
            }
            else if (m.alignment == Chart.Right) m.DrawAt(g, p.x + p.width - 2, ic - 1, Chart.BottomRight);
            else m.DrawAt(g, p.x + 2, ic - 1, Chart.BottomLeft);
        }

        private void DrawAxis(Graphics g, Axis a)
        {
            PlotArea p = plotArea;
            bool horizontal = Horizontal(a);
            // A secondary axis that nothing uses shows as a plain line.
            bool used = !a.isSecondary || a.scaleSet || a.title != null || a.addedLabels.Count > 0 || a.fixedLabels != null;
            // Bottom and left axes for the primary ones, top and right for the secondary ones.
            bool far = a.isSecondary;
            int edge = horizontal ? (far ? p.y : p.y + p.height) : (far ? p.x + p.width : p.x);
            int dir = horizontal ? (far ? -1 : 1) : (far ? 1 : -1); // outwards: +1 is down or right
            if (a.axisColor != Chart.Transparent)
                using (var pen = new Pen(Chart.ToColor(a.axisColor), Math.Max(1, a.lineWidth)))
                {
                    if (horizontal) g.DrawLine(pen, p.x, edge, p.x + p.width, edge);
                    else g.DrawLine(pen, edge, p.y, edge, p.y + p.height);
                    using (var tick = new Pen(Chart.ToColor(a.tickColor == -1 ? a.axisColor : a.tickColor)))
                        foreach (double t in used ? a.ticks : new double[0])
                        {
                            float c = (float)a.ToPixel(t);
                            if (horizontal) g.DrawLine(tick, c, edge, c, edge + 3 * dir);
                            else g.DrawLine(tick, edge, c, edge + 3 * dir, c);
                        }
                }
            int extent = 0;
            if (!used) return;
            if (a.labelColor != Chart.Transparent)
            {
                var label = a.labelStyle;
                label.fontColor = a.labelColor;
                foreach (double t in a.ticks)
                {
                    string s = a.getLabel(t);
                    if (string.IsNullOrEmpty(s)) continue;
                    label.text = s;
                    int c = (int)Math.Round(a.ToPixel(t));
                    Size size = label.Measure();
                    extent = Math.Max(extent, horizontal ? size.Height : size.Width);
                    if (horizontal) label.DrawAt(g, c, edge + 4 * dir, far ? Chart.BottomCenter : Chart.TopCenter);
                    else label.DrawAt(g, edge + 4 * dir, c, far ? Chart.Left : Chart.Right);
                }
                label.text = "";
            }
            if (a.title != null && a.titleColor != Chart.Transparent)
            {
                int at = edge + (4 + extent + 2) * dir;
                a.title.setFontAngle(horizontal ? 0 : far ? 270 : 90);
                if (horizontal) a.title.DrawAt(g, p.x + p.width / 2, at, far ? Chart.BottomCenter : Chart.TopCenter);
                else a.title.DrawAt(g, at, p.y + p.height / 2, far ? Chart.Left : Chart.Right);
            }
        }
    }
}
