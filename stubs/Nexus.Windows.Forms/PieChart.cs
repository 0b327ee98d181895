// Stand-in for the Nexus.Windows.Forms pie chart (not served by any registry): a flat pie whose
// slices are the items' weights, each pulled out by its Offset, with tool tips and click and
// double-click events on the slice under the mouse. Thickness and Inclination are kept but the pie
// is always drawn from above.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Nexus.Windows.Forms
{
    public delegate void PieChartItemEventHandler(object sender, PieChart.PieChartItemEventArgs e);

    public class PieChartItem
    {
        public PieChartItem() { }

        public PieChartItem(double weight)
        {
            Weight = weight;
        }

        public double Weight { get; set; }

        public Color Color { get; set; } = Color.SteelBlue;

        public string Text { get; set; }

        public string ToolTipText { get; set; }

        public object Tag { get; set; }

        /// <summary>How far, in pixels, the slice is pulled out of the pie.</summary>
        public float Offset { get; set; }
    }

    public class PieChartStyle
    {
        public float SurfaceAlphaTransparency { get; set; } = 1f;

        public float SurfaceBrightnessFactor { get; set; }
    }

    public class PieChart : Control
    {
        public enum TextDisplayTypes { Always, FitOnly, Never }

        public class PieChartItemEventArgs : EventArgs
        {
            public PieChartItemEventArgs(PieChartItem item)
            {
                Item = item;
            }

            public PieChartItem Item { get; }
        }

        public class PieChartItemCollection : IEnumerable
        {
            private readonly List<PieChartItem> items = new List<PieChartItem>();
            private readonly PieChart owner;

            internal PieChartItemCollection(PieChart owner)
            {
                this.owner = owner;
            }

            public int Count { get { return items.Count; } }

            public PieChartItem this[int index] { get { return items[index]; } }

            public void Add(PieChartItem item)
            {
                items.Add(item);
                owner.Invalidate();
            }

            public void Clear()
            {
                items.Clear();
                owner.Invalidate();
            }

            public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        }

        private readonly ToolTip toolTip = new ToolTip();
        private PieChartItem focusedItem;

        public PieChart()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            Items = new PieChartItemCollection(this);
            Radius = 200f;
            AutoSizePie = true;
        }

        public PieChartItemCollection Items { get; }

        public float Radius { get; set; }

        public float Thickness { get; set; }

        public float Inclination { get; set; }

        /// <summary>When set, the pie fills the control whatever the Radius.</summary>
        public bool AutoSizePie { get; set; }

        public TextDisplayTypes TextDisplayMode { get; set; }

        public PieChartStyle ItemStyle { get; } = new PieChartStyle();

        public PieChartStyle FocusedItemStyle { get; } = new PieChartStyle();

        public event PieChartItemEventHandler ItemClicked;

        public event PieChartItemEventHandler ItemDoubleClicked;

        private float EffectiveRadius
        {
            get
            {
                float fit = Math.Max(1f, Math.Min(Width, Height) / 2f - 2f - MaxOffset());
                return AutoSizePie ? fit : Math.Min(Radius, fit);
            }
        }

        private float MaxOffset()
        {
            float max = 0;
            foreach (PieChartItem item in Items)
                max = Math.Max(max, item.Offset);
            return max;
        }

        private double TotalWeight()
        {
            double total = 0;
            foreach (PieChartItem item in Items)
                total += Math.Max(0, item.Weight);
            return total;
        }

        /// <summary>The slices clockwise from twelve o'clock: item, start angle and sweep, in degrees.</summary>
        private IEnumerable<Tuple<PieChartItem, float, float>> Slices()
        {
            double total = TotalWeight();
            if (total <= 0)
                yield break;
            float start = -90f;
            foreach (PieChartItem item in Items)
            {
                float sweep = (float)(360.0 * Math.Max(0, item.Weight) / total);
                yield return Tuple.Create(item, start, sweep);
                start += sweep;
            }
        }

        private static PointF Shift(PointF center, float angle, float distance)
        {
            double radians = angle * Math.PI / 180.0;
            return new PointF(center.X + (float)(Math.Cos(radians) * distance), center.Y + (float)(Math.Sin(radians) * distance));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var center = new PointF(Width / 2f, Height / 2f);
            float radius = EffectiveRadius;
            foreach (var slice in Slices())
            {
                PieChartItem item = slice.Item1;
                PieChartStyle style = item == focusedItem ? FocusedItemStyle : ItemStyle;
                Color color = Color.FromArgb((int)(255 * Math.Max(0f, Math.Min(1f, style.SurfaceAlphaTransparency))), Brighten(item.Color, style.SurfaceBrightnessFactor));
                PointF c = Shift(center, slice.Item2 + slice.Item3 / 2, item.Offset);
                var bounds = new RectangleF(c.X - radius, c.Y - radius, radius * 2, radius * 2);
                if (slice.Item3 <= 0)
                    continue;
                using (var brush = new SolidBrush(color))
                    e.Graphics.FillPie(brush, bounds.X, bounds.Y, bounds.Width, bounds.Height, slice.Item2, slice.Item3);
                e.Graphics.DrawPie(Pens.Gray, bounds.X, bounds.Y, bounds.Width, bounds.Height, slice.Item2, slice.Item3);
                if (TextDisplayMode != TextDisplayTypes.Never && !string.IsNullOrEmpty(item.Text))
                {
                    PointF at = Shift(c, slice.Item2 + slice.Item3 / 2, radius * 0.6f);
                    SizeF size = e.Graphics.MeasureString(item.Text, Font);
                    if (TextDisplayMode == TextDisplayTypes.Always || size.Width < radius * slice.Item3 / 180f)
                        e.Graphics.DrawString(item.Text, Font, SystemBrushes.ControlText, at.X - size.Width / 2, at.Y - size.Height / 2);
                }
            }
        }

        private static Color Brighten(Color color, float factor)
        {
            if (factor == 0)
                return color;
            Func<int, int> part = value => Math.Max(0, Math.Min(255, (int)(value + (factor > 0 ? 255 - value : value) * factor)));
            return Color.FromArgb(part(color.R), part(color.G), part(color.B));
        }

        /// <summary>The item whose slice holds the point, or null.</summary>
        private PieChartItem HitTest(Point point)
        {
            var center = new PointF(Width / 2f, Height / 2f);
            float radius = EffectiveRadius;
            foreach (var slice in Slices())
            {
                PointF c = Shift(center, slice.Item2 + slice.Item3 / 2, slice.Item1.Offset);
                double dx = point.X - c.X, dy = point.Y - c.Y;
                if (dx * dx + dy * dy > radius * radius)
                    continue;
                double angle = Math.Atan2(dy, dx) * 180.0 / Math.PI;
                while (angle < slice.Item2) angle += 360;
                if (angle - slice.Item2 <= slice.Item3)
                    return slice.Item1;
            }
            return null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            PieChartItem item = HitTest(e.Location);
            if (item != focusedItem)
            {
                focusedItem = item;
                toolTip.SetToolTip(this, item == null ? null : item.ToolTipText);
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            focusedItem = null;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            PieChartItem item = HitTest(e.Location);
            if (item != null && ItemClicked != null)
                ItemClicked(this, new PieChartItemEventArgs(item));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            PieChartItem item = HitTest(e.Location);
            if (item != null && ItemDoubleClicked != null)
                ItemDoubleClicked(this, new PieChartItemEventArgs(item));
        }
    }
}
