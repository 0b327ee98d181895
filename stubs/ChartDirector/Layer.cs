// Stand-in for ChartDirector's layers (see Chart.cs): line, area and bar layers with their data
// sets, drawn with System.Drawing. Each drawn point leaves a hot spot for the image map.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace ChartDirector
{
    public class DataSet
    {
        internal double[] data;
        internal int color;
        internal string name;
        internal int symbol = Chart.NoSymbol, symbolSize = 5, symbolFill = -1, symbolEdge = -1;
        internal int index;

        internal DataSet(double[] data, int color, string name)
        {
            this.data = data ?? new double[0];
            this.color = color;
            this.name = name;
        }

        public void setDataSymbol(int symbol, int size = 5, int fillColor = -1, int edgeColor = -1, int lineWidth = 1)
        {
            this.symbol = symbol;
            symbolSize = size;
            symbolFill = fillColor;
            symbolEdge = edgeColor;
        }
        internal double getValue(int i) { return i >= 0 && i < data.Length ? data[i] : Chart.NoValue; }
    }

    public class Layer
    {
        internal XYChart chart;
        internal readonly List<DataSet> dataSets = new List<DataSet>();
        internal double[] xData;
        internal int combine;
        internal int lineWidth = 1;
        internal int borderColor = -1;

        internal Layer(XYChart chart, int combine)
        {
            this.chart = chart;
            this.combine = combine;
        }

        public DataSet addDataSet(double[] data, int color = -1, string name = null)
        {
            var d = new DataSet(data, color, name) { index = dataSets.Count };
            dataSets.Add(d);
            return d;
        }

        public void setXData(double[] xData) { this.xData = xData; }
        public void setXData(DateTime[] xData) { this.xData = Chart.CTime(xData); }
        public void setLineWidth(int w) { lineWidth = w; }
        public void setBorderColor(int color, int raisedEffect = 0) { borderColor = color; }

        internal int PointCount { get { return dataSets.Count == 0 ? 0 : dataSets.Max(d => d.data.Length); } }

        internal double X(int i) { return xData != null && i < xData.Length ? xData[i] : i; }

        /// <summary>The value of data set ds at point i as drawn: stacked on the sets before it,
        /// or as a percentage of the total, per the layer's combine method.</summary>
        internal double Top(int ds, int i)
        {
            double v = dataSets[ds].getValue(i);
            if (v == Chart.NoValue) return Chart.NoValue;
            if (combine != Chart.Stack && combine != Chart.Percentage) return v;
            double sum = 0, total = 0;
            for (int k = 0; k < dataSets.Count; k++)
            {
                double w = dataSets[k].getValue(i);
                if (w == Chart.NoValue) continue;
                if (k <= ds) sum += w;
                total += w;
            }
            return combine == Chart.Percentage ? (total == 0 ? 0 : sum * 100 / total) : sum;
        }

        internal double Bottom(int ds, int i)
        {
            if (combine != Chart.Stack && combine != Chart.Percentage || ds == 0) return 0;
            double below = Top(ds - 1, i);
            return below == Chart.NoValue ? 0 : below;
        }

        /// <summary>Extends [lo, hi] by the layer's x and y ranges.</summary>
        internal void Range(bool xRange, ref double lo, ref double hi)
        {
            int n = PointCount;
            for (int i = 0; i < n; i++)
            {
                if (xRange)
                {
                    lo = Math.Min(lo, X(i)); hi = Math.Max(hi, X(i));
                    continue;
                }
                for (int ds = 0; ds < dataSets.Count; ds++)
                {
                    double t = Top(ds, i);
                    if (t == Chart.NoValue) continue;
                    lo = Math.Min(lo, Math.Min(t, Bottom(ds, i)));
                    hi = Math.Max(hi, Math.Max(t, Bottom(ds, i)));
                }
            }
            if (xRange && xData != null && n == 0)
                foreach (double x in xData) { lo = Math.Min(lo, x); hi = Math.Max(hi, x); }
        }

        internal Color ColorOf(DataSet d) { return Chart.ToColor(chart.ResolveColor(d)); }

        internal virtual void Draw(Graphics g) { }

        internal void Symbols(Graphics g)
        {
            foreach (var d in dataSets.Where(s => s.symbol != Chart.NoSymbol))
                for (int i = 0; i < d.data.Length; i++)
                {
                    double t = Top(d.index, i);
                    if (t == Chart.NoValue) continue;
                    PointF p = chart.Map(X(i), t);
                    float r = d.symbolSize / 2f;
                    using (var b = new SolidBrush(d.symbolFill == -1 ? ColorOf(d) : Chart.ToColor(d.symbolFill)))
                    {
                        if (d.symbol == Chart.DiamondSymbol)
                            g.FillPolygon(b, new[] { new PointF(p.X, p.Y - r), new PointF(p.X + r, p.Y), new PointF(p.X, p.Y + r), new PointF(p.X - r, p.Y) });
                        else if (d.symbol == Chart.CircleSymbol)
                            g.FillEllipse(b, p.X - r, p.Y - r, 2 * r, 2 * r);
                        else
                            g.FillRectangle(b, p.X - r, p.Y - r, 2 * r, 2 * r);
                    }
                    chart.AddHotSpot(Rectangle.Round(new RectangleF(p.X - r, p.Y - r, 2 * r, 2 * r)), this, d, i);
                }
        }

        /// <summary>The points of data set ds, split where a value is missing.</summary>
        internal List<List<int>> Runs(int ds)
        {
            var runs = new List<List<int>>();
            List<int> run = null;
            int n = dataSets[ds].data.Length;
            for (int i = 0; i < n; i++)
            {
                if (Top(ds, i) == Chart.NoValue) { run = null; continue; }
                if (run == null) runs.Add(run = new List<int>());
                run.Add(i);
            }
            return runs;
        }
    }

    public class LineLayer : Layer
    {
        internal LineLayer(XYChart chart, int combine) : base(chart, combine) { }

        internal override void Draw(Graphics g)
        {
            for (int ds = 0; ds < dataSets.Count; ds++)
            {
                DataSet d = dataSets[ds];
                using (var pen = new Pen(ColorOf(d), Math.Max(1, lineWidth)))
                    foreach (var run in Runs(ds))
                    {
                        var pts = run.Select(i => chart.Map(X(i), Top(ds, i))).ToArray();
                        if (pts.Length > 1) g.DrawLines(pen, pts);
                        for (int k = 0; k < run.Count; k++)
                            chart.AddHotSpot(Rectangle.Round(new RectangleF(pts[k].X - 3, pts[k].Y - 3, 7, 7)), this, d, run[k]);
                    }
            }
            Symbols(g);
        }
    }

    public class AreaLayer : Layer
    {
        internal AreaLayer(XYChart chart, int combine) : base(chart, combine) { }

        internal override void Draw(Graphics g)
        {
            for (int ds = 0; ds < dataSets.Count; ds++)
            {
                DataSet d = dataSets[ds];
                foreach (var run in Runs(ds))
                {
                    var top = run.Select(i => chart.Map(X(i), Top(ds, i))).ToList();
                    var bottom = run.Select(i => chart.Map(X(i), Bottom(ds, i))).Reverse();
                    using (var b = new SolidBrush(ColorOf(d)))
                        if (top.Count > 1) g.FillPolygon(b, top.Concat(bottom).ToArray());
                    using (var pen = new Pen(borderColor == -1 ? ColorOf(d) : Chart.ToColor(borderColor), Math.Max(1, lineWidth)))
                        if (top.Count > 1 && (borderColor == -1 || borderColor != Chart.Transparent)) g.DrawLines(pen, top.ToArray());
                    for (int k = 0; k < run.Count; k++)
                        chart.AddHotSpot(Rectangle.Round(new RectangleF(top[k].X - 3, top[k].Y - 3, 7, 7)), this, d, run[k]);
                }
            }
            Symbols(g);
        }
    }

    public class BarLayer : Layer
    {
        internal double barGap = 0.2, subGap = 0.2;
        internal int barWidth = -1;

        internal BarLayer(XYChart chart, int combine) : base(chart, combine) { }

        public void setBarGap(double barGap, double subBarGap = 0.2)
        {
            this.barGap = barGap;
            subGap = subBarGap;
        }

        public void setBarWidth(int barWidth, int subBarWidth = -1) { this.barWidth = barWidth; }

        internal override void Draw(Graphics g)
        {
            int n = PointCount;
            if (n == 0) return;
            // The slot of a bar is the smallest distance between neighbouring x positions.
            double slot = double.MaxValue;
            for (int i = 1; i < n; i++)
                slot = Math.Min(slot, Math.Abs(chart.AxisPixel(X(i)) - chart.AxisPixel(X(i - 1))));
            if (slot == double.MaxValue || slot <= 0)
                slot = Math.Max(1, chart.swapped ? chart.plotArea.height : chart.plotArea.width) / (double)Math.Max(1, n);
            double gap = barGap == Chart.TouchBar || barGap < 0 ? 0 : barGap;
            double full = barWidth > 0 ? barWidth : Math.Max(1, slot * (1 - gap));
            bool side = combine == Chart.Side && dataSets.Count > 1;
            double each = side ? full / dataSets.Count : full;
            for (int ds = 0; ds < dataSets.Count; ds++)
            {
                DataSet d = dataSets[ds];
                using (var b = new SolidBrush(ColorOf(d)))
                using (var pen = borderColor != -1 && borderColor != Chart.Transparent ? new Pen(Chart.ToColor(borderColor)) : null)
                    for (int i = 0; i < d.data.Length; i++)
                    {
                        double top = Top(ds, i);
                        if (top == Chart.NoValue) continue;
                        double center = chart.AxisPixel(X(i)) - full / 2 + (side ? each * ds + each / 2 : full / 2);
                        PointF a = chart.Map(X(i), Bottom(ds, i)), c = chart.Map(X(i), top);
                        RectangleF r = chart.swapped
                            ? RectangleF.FromLTRB(Math.Min(a.X, c.X), (float)(center - each / 2), Math.Max(a.X, c.X), (float)(center + each / 2))
                            : RectangleF.FromLTRB((float)(center - each / 2), Math.Min(a.Y, c.Y), (float)(center + each / 2), Math.Max(a.Y, c.Y));
                        g.FillRectangle(b, r);
                        if (pen != null) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                        chart.AddHotSpot(Rectangle.Round(r), this, d, i);
                    }
            }
            Symbols(g);
        }
    }
}
