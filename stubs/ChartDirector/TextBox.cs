// Stand-in for ChartDirector's text boxes (see Chart.cs): TextBox, Mark (an axis mark line with its
// label) and LegendBox, drawn with System.Drawing. Of ChartDirector's markup only the line break
// (<*br*>) is kept; the other <*...*> tags are dropped.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;

namespace ChartDirector
{
    public class TextBox
    {
        internal string text;
        internal string font = "";
        internal double fontSize = 8;
        internal int fontColor = Chart.TextColor;
        internal double fontAngle;
        internal int alignment = Chart.TopLeft;
        internal int bgColor = Chart.Transparent, edgeColor = Chart.Transparent;
        internal int x, y;
        internal const int marginLeft = 2, marginRight = 2, marginTop = 1, marginBottom = 1;

        internal TextBox(string text, string font, double fontSize, int fontColor)
        {
            this.text = text;
            setFontStyle(font);
            setFontSize(fontSize);
            this.fontColor = fontColor;
        }

        internal void setFontStyle(string font) { this.font = font ?? ""; }
        internal void setFontSize(double fontHeight) { if (fontHeight > 0) fontSize = fontHeight; }
        public void setFontAngle(double angle, bool vertical = false) { fontAngle = angle; }
        public void setAlignment(int a) { alignment = a; }
        public void setBackground(int color, int edgeColor = -1, int raisedEffect = 0)
        {
            bgColor = color;
            this.edgeColor = edgeColor;
        }

        internal static string Plain(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            text = Regex.Replace(text, @"<\*br\*>", "\n", RegexOptions.IgnoreCase);
            return Regex.Replace(text, @"<\*[^>]*\*>", "");
        }

        /// <summary>A font from a ChartDirector font name such as "Arial Bold" or "arialbd.ttf".</summary>
        internal static Font MakeFont(string name, double size)
        {
            name = name ?? "";
            FontStyle style = FontStyle.Regular;
            if (Regex.IsMatch(name, @"\bbold\b|bd\.ttf$", RegexOptions.IgnoreCase)) style |= FontStyle.Bold;
            if (Regex.IsMatch(name, @"\bitalic\b|i\.ttf$", RegexOptions.IgnoreCase)) style |= FontStyle.Italic;
            string family = Regex.Replace(name, @"\b(bold|italic)\b|\.ttf$", "", RegexOptions.IgnoreCase).Trim();
            if (family.Length == 0 || name.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase)) family = "Arial";
            // ChartDirector sizes are points at 72 dpi, so one point is one pixel.
            return new Font(family, (float)Math.Max(1, size), style, GraphicsUnit.Pixel);
        }

        internal Size Measure()
        {
            using (var bmp = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
            using (var f = MakeFont(font, fontSize))
            {
                SizeF s = g.MeasureString(Plain(text), f);
                int w = (int)Math.Ceiling(s.Width) + marginLeft + marginRight, h = (int)Math.Ceiling(s.Height) + marginTop + marginBottom;
                return Math.Abs(Math.Round(fontAngle) % 180) == 90 ? new Size(h, w) : new Size(w, h);
            }
        }

        /// <summary>Draws the box with its reference point at (px, py); the alignment says which
        /// point of the box that is (Chart.TopLeft ... Chart.BottomRight).</summary>
        internal void DrawAt(Graphics g, int px, int py, int align)
        {
            string s = Plain(text);
            if (s.Length == 0 && bgColor == Chart.Transparent) return;
            Size size = Measure();
            int col = (align - 1) % 3, row = (align - 1) / 3; // 0 left/bottom .. 2 right/top
            int left = px - (col == 0 ? 0 : col == 1 ? size.Width / 2 : size.Width);
            int top = py - (row == 2 ? 0 : row == 1 ? size.Height / 2 : size.Height);
            var box = new Rectangle(left, top, size.Width, size.Height);
            if (bgColor != Chart.Transparent)
                using (var b = new SolidBrush(Chart.ToColor(bgColor))) g.FillRectangle(b, box);
            if (edgeColor != Chart.Transparent && edgeColor != -1)
                using (var p = new Pen(Chart.ToColor(edgeColor))) g.DrawRectangle(p, box);
            using (var f = MakeFont(font, fontSize))
            using (var b = new SolidBrush(Chart.ToColor(fontColor)))
            {
                var state = g.Save();
                g.TranslateTransform(box.Left + box.Width / 2f, box.Top + box.Height / 2f);
                if (fontAngle != 0) g.RotateTransform((float)-fontAngle);
                using (var fmt = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    g.DrawString(s, f, b, 0, 0, fmt);
                g.Restore(state);
            }
        }

        internal virtual void Draw(Graphics g) { DrawAt(g, x, y, Chart.TopLeft); }
    }

    /// <summary>A line across the plot area at an axis value, with a label.</summary>
    public class Mark : TextBox
    {
        internal double value;
        internal int lineColor;
        internal int lineWidth = 1;

        internal Mark(double value, int lineColor, string text, string font, double fontSize)
            : base(text, font, fontSize, Chart.TextColor)
        {
            this.value = value;
            this.lineColor = lineColor;
            alignment = -1;
        }

        public void setLineWidth(int w) { lineWidth = w; }
    }

    public class LegendBox : TextBox
    {
        internal bool vertical, lineKeys;
        internal BaseChart chart;

        internal LegendBox(BaseChart chart, int x, int y, bool vertical, string font, double fontSize)
            : base("", font, fontSize, Chart.TextColor)
        {
            this.chart = chart;
            this.x = x; this.y = y;
            this.vertical = vertical;
            bgColor = Chart.Transparent;
        }

        /// <summary>Keys drawn as short lines instead of boxes.</summary>
        public void setLineStyleKey(bool b = true) { lineKeys = b; }

        internal override void Draw(Graphics g)
        {
            var keys = new List<KeyValuePair<string, int>>(chart.LegendKeys());
            if (keys.Count == 0) return;
            using (var f = MakeFont(font, fontSize))
            using (var tb = new SolidBrush(Chart.ToColor(fontColor)))
            {
                int key = (int)Math.Max(6, fontSize);
                var sizes = keys.ConvertAll(k => g.MeasureString(Plain(k.Key), f));
                int lineH = (int)Math.Ceiling(Math.Max(key, sizes.Count > 0 ? sizes[0].Height : key));
                int w = 0, h = 0;
                foreach (var s in sizes)
                {
                    int ew = key + 4 + (int)Math.Ceiling(s.Width) + 6;
                    if (vertical) { w = Math.Max(w, ew); h += lineH; } else { w += ew; h = lineH; }
                }
                var box = new Rectangle(x, y, w + marginLeft + marginRight, h + marginTop + marginBottom);
                if (bgColor != Chart.Transparent)
                    using (var b = new SolidBrush(Chart.ToColor(bgColor))) g.FillRectangle(b, box);
                if (edgeColor != Chart.Transparent && edgeColor != -1)
                    using (var p = new Pen(Chart.ToColor(edgeColor))) g.DrawRectangle(p, box);
                int cx = x + marginLeft, cy = y + marginTop;
                for (int i = 0; i < keys.Count; i++)
                {
                    using (var kb = new SolidBrush(Chart.ToColor(keys[i].Value, i)))
                        if (lineKeys) g.FillRectangle(kb, cx, cy + lineH / 2 - 1, key, 2);
                        else g.FillRectangle(kb, cx, cy + (lineH - key) / 2, key, key);
                    g.DrawString(Plain(keys[i].Key), f, tb, cx + key + 4, cy);
                    if (vertical) cy += lineH; else cx += key + 4 + (int)Math.Ceiling(sizes[i].Width) + 6;
                }
            }
        }
    }
}
