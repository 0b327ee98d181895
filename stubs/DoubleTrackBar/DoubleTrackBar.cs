// Stand-in for the DoubleTrackBar sample control (com.norberteder.examples.TrackBarExample, not
// served by any registry): a line between Minimum and Maximum with two thumbs, MinValue and
// MaxValue, that the mouse drags; each move raises OnTrackBarChange.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.norberteder.examples.TrackBarExample
{
    public class DoubleTrackBar : UserControl
    {
        private const int ThumbWidth = 8;
        private int minimum;
        private int maximum = 100;
        private int minValue;
        private int maxValue = 100;
        private int dragging = -1;

        public DoubleTrackBar()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            LineColor = Color.Black;
        }

        public event EventHandler OnTrackBarChange;

        public Color LineColor { get; set; }

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; Invalidate(); }
        }

        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; Invalidate(); }
        }

        private int ToX(int value)
        {
            int range = Math.Max(1, maximum - minimum);
            return ThumbWidth / 2 + (int)((long)(value - minimum) * (Width - ThumbWidth) / range);
        }

        private int ToValue(int x)
        {
            int width = Math.Max(1, Width - ThumbWidth);
            int value = minimum + (int)((long)(x - ThumbWidth / 2) * (maximum - minimum) / width);
            return Math.Max(minimum, Math.Min(maximum, value));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int middle = Height / 2;
            using (var pen = new Pen(LineColor))
                e.Graphics.DrawLine(pen, ThumbWidth / 2, middle, Width - ThumbWidth / 2, middle);
            e.Graphics.FillRectangle(SystemBrushes.Highlight, ToX(minValue), middle - 2, Math.Max(0, ToX(maxValue) - ToX(minValue)), 4);
            foreach (int value in new[] { minValue, maxValue })
            {
                var thumb = new Rectangle(ToX(value) - ThumbWidth / 2, middle - 8, ThumbWidth, 16);
                e.Graphics.FillRectangle(SystemBrushes.Control, thumb);
                e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, thumb);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The nearer thumb is taken; on a tie the one that can move that way.
            int toMin = Math.Abs(e.X - ToX(minValue)), toMax = Math.Abs(e.X - ToX(maxValue));
            dragging = toMin < toMax || (toMin == toMax && e.X < ToX(minValue)) ? 0 : 1;
            OnMouseMove(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging < 0)
                return;
            int value = ToValue(e.X);
            if (dragging == 0)
                minValue = Math.Min(value, maxValue);
            else
                maxValue = Math.Max(value, minValue);
            Invalidate();
            OnTrackBarChange?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = -1;
        }
    }
}
