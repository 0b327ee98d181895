/*
 * Serves strings from an embedded resource table, renders flat tabs, and implements a two-thumb
 * range slider control. StringPool decodes the resource once in its static constructor and returns
 * length-prefixed UTF-16 strings by byte offset, and the slider's designer setup reads its control
 * names and starting label text from it. FlatTabRenderer picks a colour per tab from selection,
 * enabled and hot-tracking state, and outlines the hovered, selected or hot tab when focus
 * tracking is on. RangeSlider stores its selection only as the two thumb panels' positions, maps
 * them linearly onto 0..Maximum along a track inset 15 pixels from each side, and raises
 * ValueChanged while a thumb is dragged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;


namespace FilterEditor {
    internal class StringPool {
        /// <summary>
        /// Whole decoded table, filled once by the static constructor; ReadString indexes into it
        /// by byte offset, so every offset used elsewhere refers to this buffer.
        /// </summary>
        internal static readonly byte[] stringData;
        static StringPool() {
            if (stringData == null) {
                // The resource name is kept Base64-encoded and is turned back into a UTF-8 string
                // before the lookup.
                string resourceName = "UGVyZmluaXR5LlNwZWVkVHJhY2UuVHJhY2VBbmFseXplci5Db250cm9sTGlicmFyeTY0JA==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                stringData = ResourceDecoder.Decode(97L, stream);
            }
        }
        public StringPool() {
        }
        /// <summary>
        /// Reads a variable-length byte count at offset, then that many bytes as UTF-16, and
        /// returns the interned string, so equal strings read twice share one instance.
        /// </summary>
        internal static string ReadString(int offset) {
            int length = 0;
            // High bit clear: a one-byte length from 0 to 127.
            if ((stringData[offset] & 128) == 0) {
                length = stringData[offset];
                offset++;
            }
            else if ((stringData[offset] & 64) == 0) {
                // Pattern 10 in the top bits: & -129 clears bit 7, leaving a 14-bit length across
                // two bytes; bytes 0x81 0x04 give (1 << 8) | 4 = 260 bytes, which is 130
                // characters.
                length = (stringData[offset] & -129) << 8;
                length |= stringData[offset + 1];
                offset += 2;
            }
            else {
                // Pattern 11 in the top bits: & -193 clears bits 7 and 6, leaving a 30-bit length
                // across four bytes.
                length = (stringData[offset] & -193) << 24;
                length |= stringData[offset + 1] << 16;
                length |= stringData[offset + 2] << 8;
                length |= stringData[offset + 3];
                offset += 4;
            }
            if (length < 1) {
                return String.Empty;
            }
            // The length counts bytes, not characters, since Encoding.Unicode uses two bytes per
            // character.
            string text = Encoding.Unicode.GetString(stringData, offset, length);
            return String.Intern(text);
        }
    }
    [System.ComponentModel.ToolboxItem(false)]
    public class FlatTabRenderer : TabRendererBase {
        /// <summary>
        /// FocusTrack starts false, so DrawTabFocusIndicator draws nothing until a caller enables
        /// it.
        /// </summary>
        public FlatTabRenderer(OwnerTabControl owner) : base(owner) {
            Radius = 3;
            FocusTrack = false;
            HotTrackColor = Color.Black;
            SelectedTrackColor = Color.FromArgb(117, 99, 61);
            BorderColor = Color.Black;
            TextColor = Color.Black;
            TextColorSelected = Color.White;
            BorderColorSelected = Color.Transparent;
            BorderColorHot = Color.FromArgb(155, 167, 183);
            TabPadding = new Point(6, 5);
        }
        /// <summary>
        /// In every branch start and end colours end up equal, so the gradient paints one flat
        /// colour: the accent for the selected tab, a lighter blue for the hot tab under hot
        /// tracking, and transparent otherwise, including disabled tabs.
        /// </summary>
        protected override Brush CreateTabGradientBrush(int index) {
            Color selectedColor = Color.FromArgb(255, 0, 122, 204);
            Color hotColor = Color.FromArgb(255, 28, 151, 234);
            LinearGradientBrush brush = null;
            Color startColor = Color.Transparent;
            Color endColor = Color.Transparent;
            if (TabControl.SelectedIndex == index) {
                startColor = selectedColor;
                endColor = selectedColor;
            }
            else if (!TabControl.TabPages[index].Enabled) {
                endColor = startColor;
            }
            else if (HotTrack) {
                if (index == TabControl.HotTabIndex) {
                    startColor = hotColor;
                    endColor = hotColor;
                }
            }
            Rectangle bounds = GetTabRectangle(index);
            // Grows the brush rectangle 3 pixels per side and then shifts it 1 pixel up and left,
            // so it covers the tab edges drawn around the tab rectangle.
            bounds.Inflate(3, 3);
            bounds.X -= 1;
            bounds.Y -= 1;
            // The colour order and gradient direction follow the tab strip's side, vertical for
            // top and bottom tabs and horizontal for left and right.
            switch (TabControl.DisplayAlignment) {
            case TabAlignment.Top:
                brush = new LinearGradientBrush(bounds, endColor, startColor, LinearGradientMode.Vertical);
                break;
            case TabAlignment.Bottom:
                brush = new LinearGradientBrush(bounds, startColor, endColor, LinearGradientMode.Vertical);
                break;
            case TabAlignment.Left:
                brush = new LinearGradientBrush(bounds, endColor, startColor, LinearGradientMode.Horizontal);
                break;
            case TabAlignment.Right:
                brush = new LinearGradientBrush(bounds, startColor, endColor, LinearGradientMode.Horizontal);
                break;
            }
            return brush;
        }
        /// <summary>
        /// Returns a new SolidBrush each call, so the caller owns and disposes it; selection wins
        /// over hot tracking, and disabled tabs keep the light grey default.
        /// </summary>
        public override Brush GetTabBackgroundBrush(int index) {
            Color selectedColor = Color.FromArgb(255, 0, 122, 204);
            Color hotColor = Color.FromArgb(255, 28, 151, 234);
            Color color = Color.FromArgb(255, 238, 238, 242);
            if (TabControl.SelectedIndex == index) {
                color = selectedColor;
            }
            else if (TabControl.TabPages[index].Enabled) {
                if (IsHotTrackingEnabled) {
                    if (index == TabControl.HotTabIndex) {
                        color = hotColor;
                    }
                }
            }
            return new SolidBrush(color);
        }
        /// <summary>
        /// At most one outline is drawn, chosen in priority order: tab under the last mouse
        /// position, then selected tab, then hot tab; each branch returns once drawn.
        /// </summary>
        protected override void DrawTabFocusIndicator(int index, Graphics graphics) {
            if (FocusTrack) {
                Rectangle tabRect = TabControl.GetTabBounds(index);
                // Anti-aliasing is set on the caller's Graphics and stays set for whatever the
                // caller draws afterwards.
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                if (tabRect.Contains(TabControl.LastMousePosition)) {
                    using (GraphicsPath highlightPath = CreateHighlightPath(tabRect)) {
                        graphics.FillPath(Brushes.White, highlightPath);
                        using (Pen highlightPen = new Pen(Color.FromArgb(229, 195, 101))) {
                            graphics.DrawPath(highlightPen, highlightPath);
                        }
                    }
                    using (GraphicsPath outline = TabPathFactory.GetTabOutline(tabRect)) {
                        using (Pen pen = new Pen(HotTrackColor)) {
                            pen.Width = 2f;
                            graphics.DrawPath(pen, outline);
                            return;
                        }
                    }
                }
                if (index == TabControl.SelectedIndex) {
                    using (GraphicsPath outline = TabPathFactory.GetTabOutline(tabRect)) {
                        using (Pen pen = new Pen(SelectedTrackColor)) {
                            pen.Width = 2f;
                            graphics.DrawPath(pen, outline);
                            return;
                        }
                    }
                }
                if (index == TabControl.HotTabIndex) {
                    using (GraphicsPath outline = TabPathFactory.GetTabOutline(tabRect)) {
                        using (Pen pen = new Pen(Color.FromArgb(155, 167, 183))) {
                            pen.Width = 2f;
                            graphics.DrawPath(pen, outline);
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a rectangle grown 2 pixels on each side with 1-pixel cut corners; AddLine joins
        /// each segment to the previous one, so the short diagonal corners are added implicitly and
        /// CloseFigure adds the last one.
        /// </summary>
        static private GraphicsPath CreateHighlightPath(Rectangle rect) {
            GraphicsPath path = new GraphicsPath();
            path.AddLine(rect.X - 1, rect.Y - 2, rect.Right + 1, rect.Y - 2);
            path.AddLine(rect.Right + 2, rect.Y - 1, rect.Right + 2, rect.Bottom + 1);
            path.AddLine(rect.Right + 1, rect.Bottom + 2, rect.X - 1, rect.Bottom + 2);
            path.AddLine(rect.X - 2, rect.Bottom + 1, rect.X - 2, rect.Y - 1);
            path.CloseFigure();
            return path;
        }
    }
    public class RangeSlider : UserControl {
        private bool draggingMin;
        /// <summary>
        /// Mouse X inside the thumb when the drag began; since the thumb moves under the cursor,
        /// e.X minus this value is the offset to apply on each move.
        /// </summary>
        private int minDragStartX;
        private bool draggingMax;
        private int maxDragStartX;
        /// <summary>
        /// Set on the first size change or the first drag, so later resizes keep thumbs where the
        /// user put them instead of snapping back to the ends.
        /// </summary>
        private bool thumbsPlaced;
        private Color lineColor = Color.Black;
        /// <summary>
        /// Pixel length of the track, Width minus 15 on each side; 227 for the designer width of
        /// 257, and 0 until the first OnSizeChanged.
        /// </summary>
        private double trackWidth;
        private int minimum;
        private int maximum = 100;
        public RangeSlider() {
            InitializeComponent();
            Invalidate();
        }
        public Color LineColor {
            get {
                return lineColor;
            }
            set {
                lineColor = value;
                Invalidate();
            }
        }
        public int Minimum {
            get {
                return minimum;
            }
            set {
                minimum = value;
                minLabel.Text = minimum.ToString();
            }
        }
        public int Maximum {
            get {
                return maximum;
            }
            set {
                maximum = value;
                maxLabel.Text = maximum.ToString();
            }
        }
        public int SelectedMinimum {
            get {
                // Thumb centre minus the 15-pixel inset, as a percent of the track, scaled to
                // Maximum and truncated; a thumb at Left 128 and width 10 gives 118 * 100 / 227 =
                // 51.98, read as 51, then raised to at least Minimum.
                return Math.Max((int)((minThumb.Left + minThumb.Width / 2 - 15) * 100 / trackWidth * maximum / 100d), Minimum);
            }
            set {
                // Inverse of the getter: value * 100d / maximum is the percent of the track.
                // For value 50, maximum 100 and trackWidth 227: 50 * 227 / 100 + 15 - 5 = 123.5,
                // so Left becomes 123. trackWidth is 0 until the first OnSizeChanged, so setting
                // this earlier puts the thumb at the left tick.
                double v = (value * 100d / maximum) * (trackWidth / 100d) + 15 - (minThumb.Width / 2);
                minThumb.Left = (int)v;
            }
        }
        public int SelectedMaximum {
            get {
                // Same mapping as SelectedMinimum, but the result is capped at Maximum instead of
                // raised to Minimum.
                return Math.Min((int)((maxThumb.Left + maxThumb.Width / 2 - 15) * 100 / trackWidth * maximum / 100d), Maximum);
            }
            set {
                double v = (value * 100d / maximum) * (trackWidth / 100d) + 15 - (maxThumb.Width / 2);
                maxThumb.Left = (int)v;
            }
        }
        private System.EventHandler valueChanged;
        /// <summary>
        /// Adds and removes handlers with a compare-exchange loop: if another thread replaced the
        /// delegate between the read and the exchange, the combine is redone on the new value.
        /// </summary>
        public event System.EventHandler ValueChanged {
            add {
                System.EventHandler er;
                System.EventHandler verifier;
                do {
                    er = valueChanged;
                    System.EventHandler ans = (System.EventHandler)System.Delegate.Combine(er, value);
                    verifier = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref valueChanged, ans, er);
                } while (verifier != er);
            }
            remove {
                System.EventHandler er;
                System.EventHandler verifier;
                do {
                    er = valueChanged;
                    System.EventHandler ans = (System.EventHandler)System.Delegate.Remove(er, value);
                    verifier = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref valueChanged, ans, er);
                } while (verifier != er);
            }
        }
        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            // The track runs from x 15 to Width - 15, matching the line drawn in OnPaint.
            trackWidth = ((this.Width - 15) - 15);
			if (!thumbsPlaced) 
			{
				// Centres the max thumb at Width - 14 and the min thumb at x 15, both vertically
				// on the track line at y 12; a 22-pixel thumb gets Top 1.
				maxThumb.Location = new Point(this.Width - 14 - maxThumb.Width / 2, 12 - maxThumb.Height / 2);
	            minThumb.Location = new Point(15 - minThumb.Width / 2, 12 - minThumb.Height / 2);
				thumbsPlaced = true;
			}
            // Labels sit 2 pixels under the thumbs, the max label right-aligned to the same Width
            // - 14 edge.
            minLabel.Location = new Point(15, minThumb.Bottom + 2);
            maxLabel.Location = new Point(this.Width - 14 - maxLabel.Width, maxThumb.Bottom + 2);
            minLabel.Text = minimum.ToString();
            maxLabel.Text = maximum.ToString();
        }
        protected override void OnPaint(PaintEventArgs e) {
            Graphics chartGraphics = e.Graphics;
            Pen p = new Pen(new SolidBrush(lineColor));
            // Track line plus a 4-pixel tick at each end; base.OnPaint runs last so Paint
            // subscribers draw over it.
            chartGraphics.DrawLine(p, new Point(15, 12), new Point(Width - 15, 12));
            chartGraphics.DrawLine(p, new Point(15, 10), new Point(15, 14));
            chartGraphics.DrawLine(p, new Point(Width - 15, 10), new Point(Width - 15, 14));
            base.OnPaint(e);
        }
        private void minThumb_MouseDown(object sender, MouseEventArgs e) {
            thumbsPlaced = true;
            // Brought to front so that when the thumbs overlap the one being dragged stays on top.
            minThumb.BringToFront();
            minDragStartX = e.X;
            draggingMin = true;
        }
        private void minThumb_MouseUp(object sender, MouseEventArgs e) {
            draggingMin = false;
        }
        private void maxThumb_MouseDown(object sender, MouseEventArgs e) {
            thumbsPlaced = true;
            maxThumb.BringToFront();
            maxDragStartX = e.X;
            draggingMax = true;
        }
        private void maxThumb_MouseUp(object sender, MouseEventArgs e) {
            draggingMax = false;
        }
        private void minThumb_MouseMove(object sender, MouseEventArgs e) {
            if (draggingMin) {
                // Left clamp keeps the thumb centre from passing the left tick at x 15.
                if (minThumb.Left + e.Location.X - minDragStartX < 15 - minThumb.Width / 2) {
                    minThumb.Left = 15 - minThumb.Width / 2;
                }
                else if ((minThumb.Left + minThumb.Width + e.Location.X - minDragStartX) > (maxThumb.Location.X + maxThumb.Width)) {
                    minThumb.Left = (maxThumb.Location.X);                    
                }
                else {
                    minThumb.Left = minThumb.Left + e.Location.X - minDragStartX;                    
                }
				// Raised on every mouse move during a drag, clamped or not, so handlers should
				// read SelectedMinimum and SelectedMaximum rather than assume the value changed.
				if(valueChanged!=null)
				{
					valueChanged(this,new EventArgs());
				}
            }
        }
        private void maxThumb_MouseMove(object sender, MouseEventArgs e) {
            if (draggingMax) {
                // The max thumb cannot move left of the min thumb's Left.
                if (((maxThumb.Left + e.Location.X) - maxDragStartX) < minThumb.Location.X) {
                    maxThumb.Left = minThumb.Location.X;
                }
                else if (((maxThumb.Left + maxThumb.Width) + e.Location.X - maxDragStartX) > (Width - 14 + maxThumb.Width / 2)) {
                    maxThumb.Left = Width - maxThumb.Width - 14 + maxThumb.Width / 2;
                }
                else {
                    maxThumb.Left = maxThumb.Left + e.Location.X - maxDragStartX;
                }
				if(valueChanged!=null)
				{
					valueChanged(this,new EventArgs());
				}
            }
        }
        /// <summary>
        /// Leaving the thumb ends the drag, so a cursor that outruns the thumb stops it until the
        /// next mouse down.
        /// </summary>
        private void minThumb_MouseLeave(object sender, EventArgs e) {
			draggingMin = false;
		}
        private void maxThumb_MouseLeave(object sender, EventArgs e) {
			draggingMax = false;
		}
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Positions and label texts set here are replaced by OnSizeChanged and the Minimum and
        /// Maximum setters; the names and starting text come from StringPool offsets.
        /// </summary>
        private void InitializeComponent() {
            minThumb = new System.Windows.Forms.Panel();
            maxThumb = new System.Windows.Forms.Panel();
            minLabel = new System.Windows.Forms.Label();
            maxLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            minThumb.BackColor = System.Drawing.Color.LightGray;
            minThumb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            minThumb.Location = new System.Drawing.Point(12, 15);
            minThumb.Name = StringPool.ReadString(316);
            minThumb.Size = new System.Drawing.Size(10, 22);
            minThumb.TabIndex = 0;
            minThumb.MouseLeave += new System.EventHandler(minThumb_MouseLeave);
            minThumb.MouseDown += new System.Windows.Forms.MouseEventHandler(minThumb_MouseDown);
            minThumb.MouseMove += new System.Windows.Forms.MouseEventHandler(minThumb_MouseMove);
            minThumb.MouseUp += new System.Windows.Forms.MouseEventHandler(minThumb_MouseUp);
            maxThumb.BackColor = System.Drawing.Color.Gray;
            maxThumb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            maxThumb.Location = new System.Drawing.Point(28, 15);
            maxThumb.Name = StringPool.ReadString(329);
            maxThumb.Size = new System.Drawing.Size(10, 22);
            maxThumb.TabIndex = 1;
            maxThumb.MouseLeave += new System.EventHandler(maxThumb_MouseLeave);
            maxThumb.MouseDown += new System.Windows.Forms.MouseEventHandler(maxThumb_MouseDown);
            maxThumb.MouseMove += new System.Windows.Forms.MouseEventHandler(maxThumb_MouseMove);
            maxThumb.MouseUp += new System.Windows.Forms.MouseEventHandler(maxThumb_MouseUp);
            minLabel.AutoSize = true;
            minLabel.Location = new System.Drawing.Point(117, 15);
            minLabel.Name = StringPool.ReadString(342);
            minLabel.Size = new System.Drawing.Size(13, 13);
            minLabel.TabIndex = 2;
            minLabel.Text = StringPool.ReadString(355);
            maxLabel.AutoSize = true;
            maxLabel.Location = new System.Drawing.Point(136, 15);
            maxLabel.Name = StringPool.ReadString(358);
            maxLabel.Size = new System.Drawing.Size(13, 13);
            maxLabel.TabIndex = 3;
            maxLabel.Text = StringPool.ReadString(355);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(maxLabel);
            this.Controls.Add(minLabel);
            this.Controls.Add(maxThumb);
            this.Controls.Add(minThumb);
            this.Name = StringPool.ReadString(371);
            this.Size = new System.Drawing.Size(257, 40);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #region Auto generated controls and controls member variables

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The thumbs' Left values are the slider's only record of the selected range; no separate
        /// value field exists.
        /// </summary>
        private System.Windows.Forms.Panel minThumb;
        private System.Windows.Forms.Panel maxThumb;
        private System.Windows.Forms.Label minLabel;
        private System.Windows.Forms.Label maxLabel;

        #endregion
    }
}
