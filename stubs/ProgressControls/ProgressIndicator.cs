// Stand-in for the ProgressIndicator control of the third-party ProgressControls library (not
// served by a package; 035 holds its two enums): a ring of circles, of which a run of visible
// ones turns around while the control is shown. Only the members CircleProgressForm sets.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ProgressControls
{
    public class ProgressIndicator : Control
    {
        private readonly Timer timer = new Timer();
        private int position;

        public ProgressIndicator()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            CircleSize = 1f;
            NumberOfCircles = 8;
            NumberOfVisibleCircles = 8;
            timer.Interval = 100;
            timer.Tick += (sender, e) => { position = (position + 1) % Math.Max(1, NumberOfCircles); Invalidate(); };
        }

        /// <summary>Size of one circle, as a share of the room between two circles.</summary>
        public float CircleSize { get; set; }

        public int NumberOfCircles { get; set; }

        public int NumberOfVisibleCircles { get; set; }

        /// <summary>Milliseconds between two steps of the rotation.</summary>
        public int AnimationSpeed
        {
            get { return timer.Interval; }
            set { timer.Interval = Math.Max(1, value); }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            timer.Enabled = Visible;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int count = Math.Max(1, NumberOfCircles);
            float radius = Math.Min(Width, Height) / 2f;
            float circle = (float)(Math.PI * radius / count) * CircleSize;
            float ring = radius - circle;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0; i < Math.Min(count, NumberOfVisibleCircles); i++)
            {
                double angle = 2 * Math.PI * ((position + count - i) % count) / count;
                int alpha = 255 - i * 200 / Math.Max(1, NumberOfVisibleCircles);
                using (Brush brush = new SolidBrush(Color.FromArgb(alpha, ForeColor)))
                {
                    float x = Width / 2f + (float)(ring * Math.Cos(angle)) - circle / 2;
                    float y = Height / 2f + (float)(ring * Math.Sin(angle)) - circle / 2;
                    e.Graphics.FillEllipse(brush, x, y, circle, circle);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
