// Stand-in for ChartDirector's Windows Forms controls (see Chart.cs): WinChartViewer shows a chart's
// image, keeps a view port (the visible part of a full range, as fractions 0..1), zooms and scrolls
// it with the mouse and raises ViewPortChanged, and turns the chart's image map into hot spots
// (ClickHotSpot, MouseDownHotSpot, tool tips). WinViewPortControl shows a whole chart with the
// viewer's view port on it and lets the user drag it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ChartDirector
{
    public enum WinChartMouseUsage { Default, ScrollOnDrag, ZoomIn, ZoomOut }

    public enum WinChartDirection { Horizontal, HorizontalVertical }

    public class WinViewPortEventArgs : EventArgs
    {
        public WinViewPortEventArgs(bool needUpdateChart, bool needUpdateImageMap)
        {
            NeedUpdateChart = needUpdateChart;
            NeedUpdateImageMap = needUpdateImageMap;
        }

        public bool NeedUpdateChart { get; }
        public bool NeedUpdateImageMap { get; }
    }

    public delegate void WinViewPortEventHandler(object sender, WinViewPortEventArgs e);

    public class WinHotSpotEventArgs : MouseEventArgs
    {
        public WinHotSpotEventArgs(Hashtable attrValues, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            AttrValues = attrValues;
        }

        public Hashtable AttrValues { get; }
    }

    public delegate void WinHotSpotEventHandler(object sender, WinHotSpotEventArgs e);

    public class WinChartViewer : PictureBox
    {
        private BaseChart chart;
        private string imageMap;
        private readonly List<KeyValuePair<Rectangle, Hashtable>> hotSpots = new List<KeyValuePair<Rectangle, Hashtable>>();
        private readonly Dictionary<string, double[]> fullRanges = new Dictionary<string, double[]>();
        private readonly ToolTip toolTip = new ToolTip();
        private Point? dragStart;
        private Point dragNow;
        private double dragLeft, dragTop;
        private object toolTipSpot;
        private const double ZoomInRatio = 2, ZoomOutRatio = 0.5, ZoomInHeightLimit = 0.01;

        public WinChartViewer()
        {
            ViewPortWidth = 1;
            ViewPortHeight = 1;
            ZoomInWidthLimit = 0.01;
            MouseWheelZoomRatio = 1;
            HotSpotCursor = Cursors.Hand;
        }

        public event WinViewPortEventHandler ViewPortChanged;
        public event WinHotSpotEventHandler ClickHotSpot;
        public event WinHotSpotEventHandler MouseDownHotSpot;
        public event MouseEventHandler MouseMovePlotArea;

        public double ViewPortLeft { get; set; }
        public double ViewPortTop { get; set; }
        public double ViewPortWidth { get; set; }
        public double ViewPortHeight { get; set; }
        public double ZoomInWidthLimit { get; set; }
        public double MouseWheelZoomRatio { get; set; }
        public WinChartMouseUsage MouseUsage { get; set; }
        public WinChartDirection ZoomDirection { get; set; }
        public WinChartDirection ScrollDirection { get; set; }
        public Cursor HotSpotCursor { get; set; }
        public bool IsInViewPortChangedEvent { get; private set; }
        public int ChartMouseX { get; private set; }
        public int ChartMouseY { get; private set; }

        /// <summary>The chart shown; setting it renders the chart and clears the image map.</summary>
        public BaseChart Chart
        {
            get { return chart; }
            set
            {
                chart = value;
                ImageMap = null;
                Image = value == null ? null : value.makeImage();
            }
        }

        /// <summary>An HTML image map (as made by BaseChart.getHTMLImageMap): each area is a hot spot
        /// whose attributes, and the parameters of its href, are its attribute values.</summary>
        public string ImageMap
        {
            get { return imageMap; }
            set
            {
                imageMap = value;
                hotSpots.Clear();
                if (string.IsNullOrEmpty(value)) return;
                foreach (Match area in Regex.Matches(value, @"<area\b([^>]*)>", RegexOptions.IgnoreCase))
                {
                    var attrs = new Hashtable();
                    foreach (Match a in Regex.Matches(area.Groups[1].Value, "(\\w+)\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)')"))
                        attrs[a.Groups[1].Value] = a.Groups[2].Success ? a.Groups[2].Value : a.Groups[3].Value;
                    var coords = ((attrs["coords"] as string) ?? "").Split(',');
                    int[] c = new int[4];
                    if (coords.Length < 4) continue;
                    for (int i = 0; i < 4; i++) int.TryParse(coords[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out c[i]);
                    string href = (attrs["href"] as string) ?? "";
                    int q = href.IndexOf('?');
                    if (q >= 0)
                        foreach (string pair in href.Substring(q + 1).Replace("&amp;", "&").Split('&'))
                        {
                            int eq = pair.IndexOf('=');
                            if (eq > 0) attrs[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                        }
                    hotSpots.Add(new KeyValuePair<Rectangle, Hashtable>(Rectangle.FromLTRB(c[0], c[1], c[2], c[3]), attrs));
                }
            }
        }

        /// <summary>The attributes of the hot spot under (x, y), or null.</summary>
        public Hashtable GetHotSpot(int x, int y)
        {
            foreach (var h in hotSpots)
                if (h.Key.Contains(x, y)) return h.Value;
            return null;
        }

        private Rectangle PlotRect
        {
            get
            {
                var xy = chart as XYChart;
                if (xy == null) return new Rectangle(0, 0, Math.Max(1, Width), Math.Max(1, Height));
                return new Rectangle(xy.plotArea.x, xy.plotArea.y, Math.Max(1, xy.plotArea.width), Math.Max(1, xy.plotArea.height));
            }
        }

        public int PlotAreaMouseX { get { Rectangle p = PlotRect; return Math.Max(p.Left, Math.Min(p.Right, ChartMouseX)); } }
        public int PlotAreaMouseY { get { Rectangle p = PlotRect; return Math.Max(p.Top, Math.Min(p.Bottom, ChartMouseY)); } }

        public void setFullRange(string id, double minValue, double maxValue) { fullRanges[id] = new[] { minValue, maxValue }; }

        /// <summary>Sets a new full range for id. scrollStrategy 1 keeps the visible range of values,
        /// 2 keeps its length but moves it to the end of the new range, any other value keeps the
        /// view port as it is. True when the full range changed.</summary>
        public bool updateFullRangeH(string id, DateTime minValue, DateTime maxValue, int scrollStrategy)
        {
            return updateFullRangeH(id, ChartDirector.Chart.CTime(minValue), ChartDirector.Chart.CTime(maxValue), scrollStrategy);
        }

        public bool updateFullRangeH(string id, double minValue, double maxValue, int scrollStrategy)
        {
            double[] old;
            bool known = fullRanges.TryGetValue(id, out old);
            if (known && old[0] == minValue && old[1] == maxValue) return false;
            double lo = getValueAtViewPort(id, ViewPortLeft), hi = getValueAtViewPort(id, ViewPortLeft + ViewPortWidth);
            setFullRange(id, minValue, maxValue);
            double span = maxValue - minValue;
            if (known && span > 0 && (scrollStrategy == 1 || scrollStrategy == 2))
            {
                double w = Math.Min(1, (hi - lo) / span);
                ViewPortWidth = w;
                ViewPortLeft = scrollStrategy == 2 ? 1 - w : Math.Max(0, Math.Min(1 - w, (lo - minValue) / span));
            }
            return true;
        }

        public double getValueAtViewPort(string id, double ratio, bool isLogScale = false)
        {
            double[] r;
            if (!fullRanges.TryGetValue(id, out r)) return ratio;
            return r[0] + ratio * (r[1] - r[0]);
        }

        /// <summary>Scales a date axis to the visible part of the full range of id (set from the
        /// axis' own scale the first time).</summary>
        public void syncDateAxisWithViewPort(string id, Axis axis)
        {
            double[] range = SyncRange(id, axis);
            axis.setDateScale(range[0], range[1]);
        }

        private double[] SyncRange(string id, Axis axis)
        {
            if (!fullRanges.ContainsKey(id))
            {
                if (!axis.scaleSet) axis.chart.layout();
                setFullRange(id, axis.min, axis.max);
            }
            bool vertical = !axis.isX ^ axis.chart.swapped;
            if (vertical)
                return new[] { getValueAtViewPort(id, 1 - ViewPortTop - ViewPortHeight), getValueAtViewPort(id, 1 - ViewPortTop) };
            return new[] { getValueAtViewPort(id, ViewPortLeft), getValueAtViewPort(id, ViewPortLeft + ViewPortWidth) };
        }

        /// <summary>Keeps the view port inside the full range and raises ViewPortChanged.</summary>
        public virtual void updateViewPort(bool needUpdateChart, bool needUpdateImageMap)
        {
            ViewPortWidth = Math.Max(Math.Min(1, ZoomInWidthLimit), Math.Min(1, ViewPortWidth));
            ViewPortHeight = Math.Max(Math.Min(1, ZoomInHeightLimit), Math.Min(1, ViewPortHeight));
            ViewPortLeft = Math.Max(0, Math.Min(1 - ViewPortWidth, ViewPortLeft));
            ViewPortTop = Math.Max(0, Math.Min(1 - ViewPortHeight, ViewPortTop));
            if (IsInViewPortChangedEvent) return;
            IsInViewPortChangedEvent = true;
            try
            {
                ViewPortChanged?.Invoke(this, new WinViewPortEventArgs(needUpdateChart, needUpdateImageMap));
            }
            finally
            {
                IsInViewPortChangedEvent = false;
            }
        }

        /// <summary>Shows the chart again with its dynamic layer.</summary>
        public void updateDisplay()
        {
            if (chart != null) Image = chart.Compose();
        }

        private bool Has(WinChartDirection d, bool horizontal)
        {
            return d == WinChartDirection.HorizontalVertical || (d == WinChartDirection.Horizontal) == horizontal;
        }

        /// <summary>Zooms by ratio (above 1 zooms in) around the plot point p.</summary>
        private void Zoom(Point p, double ratio)
        {
            Rectangle plot = PlotRect;
            if (Has(ZoomDirection, true))
            {
                double at = ViewPortLeft + (p.X - plot.X) / (double)plot.Width * ViewPortWidth;
                ViewPortWidth = Math.Min(1, Math.Max(ZoomInWidthLimit, ViewPortWidth / ratio));
                ViewPortLeft = at - ViewPortWidth / 2;
            }
            if (Has(ZoomDirection, false))
            {
                double at = ViewPortTop + (p.Y - plot.Y) / (double)plot.Height * ViewPortHeight;
                ViewPortHeight = Math.Min(1, Math.Max(ZoomInHeightLimit, ViewPortHeight / ratio));
                ViewPortTop = at - ViewPortHeight / 2;
            }
            updateViewPort(true, false);
        }

        private void ZoomTo(Rectangle r)
        {
            Rectangle plot = PlotRect;
            r.Intersect(plot);
            if (r.Width <= 0 || r.Height <= 0) return;
            if (Has(ZoomDirection, true))
            {
                ViewPortLeft += (r.Left - plot.X) / (double)plot.Width * ViewPortWidth;
                ViewPortWidth = Math.Max(ZoomInWidthLimit, r.Width / (double)plot.Width * ViewPortWidth);
            }
            if (Has(ZoomDirection, false))
            {
                ViewPortTop += (r.Top - plot.Y) / (double)plot.Height * ViewPortHeight;
                ViewPortHeight = Math.Max(ZoomInHeightLimit, r.Height / (double)plot.Height * ViewPortHeight);
            }
            updateViewPort(true, false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Hashtable spot = GetHotSpot(e.X, e.Y);
            if (spot != null) MouseDownHotSpot?.Invoke(this, new WinHotSpotEventArgs(spot, e));
            if (e.Button == MouseButtons.Left && PlotRect.Contains(e.Location) && MouseUsage != WinChartMouseUsage.Default)
            {
                dragStart = dragNow = e.Location;
                dragLeft = ViewPortLeft;
                dragTop = ViewPortTop;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ChartMouseX = e.X;
            ChartMouseY = e.Y;
            if (PlotRect.Contains(e.Location)) MouseMovePlotArea?.Invoke(this, e);
            Hashtable spot = GetHotSpot(e.X, e.Y);
            Cursor = spot != null && HotSpotCursor != null ? HotSpotCursor : Cursors.Default;
            if (!ReferenceEquals(spot, toolTipSpot))
            {
                toolTipSpot = spot;
                toolTip.SetToolTip(this, spot == null ? null : TextBox.Plain(spot["title"] as string));
            }
            if (dragStart == null) return;
            dragNow = e.Location;
            Rectangle plot = PlotRect;
            if (MouseUsage == WinChartMouseUsage.ScrollOnDrag)
            {
                if (Has(ScrollDirection, true)) ViewPortLeft = dragLeft - (e.X - dragStart.Value.X) / (double)plot.Width * ViewPortWidth;
                if (Has(ScrollDirection, false)) ViewPortTop = dragTop - (e.Y - dragStart.Value.Y) / (double)plot.Height * ViewPortHeight;
                updateViewPort(true, false);
            }
            else if (MouseUsage == WinChartMouseUsage.ZoomIn)
                Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragStart == null) return;
            Point start = dragStart.Value;
            dragStart = null;
            bool dragged = Math.Abs(e.X - start.X) > 4 || Math.Abs(e.Y - start.Y) > 4;
            if (MouseUsage == WinChartMouseUsage.ZoomIn)
            {
                Invalidate();
                if (dragged) ZoomTo(Rectangle.FromLTRB(Math.Min(start.X, e.X), Math.Min(start.Y, e.Y), Math.Max(start.X, e.X), Math.Max(start.Y, e.Y)));
                else Zoom(e.Location, ZoomInRatio);
            }
            else if (MouseUsage == WinChartMouseUsage.ZoomOut && !dragged)
                Zoom(e.Location, ZoomOutRatio);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Hashtable spot = GetHotSpot(e.X, e.Y);
            if (spot != null) ClickHotSpot?.Invoke(this, new WinHotSpotEventArgs(spot, e));
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (MouseWheelZoomRatio != 1 && PlotRect.Contains(e.Location))
                Zoom(e.Location, e.Delta > 0 ? MouseWheelZoomRatio : 1 / MouseWheelZoomRatio);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (dragStart != null && MouseUsage == WinChartMouseUsage.ZoomIn)
                using (var pen = new Pen(Color.Black) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                {
                    Point a = dragStart.Value;
                    pe.Graphics.DrawRectangle(pen, Math.Min(a.X, dragNow.X), Math.Min(a.Y, dragNow.Y), Math.Abs(dragNow.X - a.X), Math.Abs(dragNow.Y - a.Y));
                }
        }
    }

    public class WinViewPortControl : PictureBox
    {
        private WinChartViewer viewer;
        private BaseChart chart;
        private Point? dragStart;
        private double dragLeft, dragTop;

        public WinViewPortControl() { SizeMode = PictureBoxSizeMode.StretchImage; }
        public WinViewPortControl(System.ComponentModel.IContainer container) : this() { container?.Add(this); }

        /// <summary>The viewer whose view port is shown and moved.</summary>
        public WinChartViewer Viewer
        {
            get { return viewer; }
            set
            {
                if (viewer != null) viewer.ViewPortChanged -= OnViewPortChanged;
                viewer = value;
                if (viewer != null) viewer.ViewPortChanged += OnViewPortChanged;
                Invalidate();
            }
        }

        public BaseChart Chart
        {
            get { return chart; }
            set
            {
                chart = value;
                Image = value == null ? null : value.makeImage();
            }
        }

        private void OnViewPortChanged(object sender, WinViewPortEventArgs e) { Invalidate(); }

        /// <summary>The view port in control pixels: over the chart's plot area when there is a chart.</summary>
        private RectangleF Frame()
        {
            RectangleF area = new RectangleF(0, 0, Width, Height);
            var xy = chart as XYChart;
            if (xy != null && xy.width > 0 && xy.height > 0)
            {
                float sx = Width / (float)xy.width, sy = Height / (float)xy.height;
                area = new RectangleF(xy.plotArea.x * sx, xy.plotArea.y * sy, xy.plotArea.width * sx, xy.plotArea.height * sy);
            }
            if (viewer == null) return area;
            return new RectangleF(area.X + (float)viewer.ViewPortLeft * area.Width, area.Y + (float)viewer.ViewPortTop * area.Height,
                (float)viewer.ViewPortWidth * area.Width, (float)viewer.ViewPortHeight * area.Height);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (viewer == null) return;
            RectangleF f = Frame();
            using (var shade = new Region(ClientRectangle))
            using (var b = new SolidBrush(Color.FromArgb(96, Color.Gray)))
            using (var pen = new Pen(Color.Black))
            {
                shade.Exclude(f);
                pe.Graphics.FillRegion(b, shade);
                pe.Graphics.DrawRectangle(pen, f.X, f.Y, Math.Max(1, f.Width - 1), Math.Max(1, f.Height - 1));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (viewer == null || e.Button != MouseButtons.Left) return;
            RectangleF f = Frame();
            if (!f.Contains(e.Location))
            {
                // A click beside the view port centres it there.
                viewer.ViewPortLeft += (e.X - (f.X + f.Width / 2)) / Math.Max(1f, f.Width) * viewer.ViewPortWidth;
                viewer.ViewPortTop += (e.Y - (f.Y + f.Height / 2)) / Math.Max(1f, f.Height) * viewer.ViewPortHeight;
                viewer.updateViewPort(true, false);
            }
            dragStart = e.Location;
            dragLeft = viewer.ViewPortLeft;
            dragTop = viewer.ViewPortTop;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (viewer == null || dragStart == null) return;
            RectangleF f = Frame();
            double unitX = f.Width / Math.Max(1e-9, viewer.ViewPortWidth), unitY = f.Height / Math.Max(1e-9, viewer.ViewPortHeight);
            viewer.ViewPortLeft = dragLeft + (e.X - dragStart.Value.X) / Math.Max(1, unitX);
            viewer.ViewPortTop = dragTop + (e.Y - dragStart.Value.Y) / Math.Max(1, unitY);
            viewer.updateViewPort(true, false);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragStart = null;
        }
    }
}
