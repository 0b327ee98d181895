// Stand-in for the Infralution.Controls styles (commercial, not served): a Style inherits every
// property that its own StyleDelta leaves unset from its parent style. Written from the callers.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Infralution.Controls
{
    /// <summary>The properties that one style sets itself; an unset colour is Color.Empty, an unset font null.</summary>
    public class StyleDelta
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public Color GradientColor { get; set; }
        public Font Font { get; set; }
        public StringAlignment? HorzAlignment { get; set; }
        public StringAlignment? VertAlignment { get; set; }
        public int? BorderWidth { get; set; }
        public LinearGradientMode? GradientMode { get; set; }
        public bool? CompatibleTextRendering { get; set; }

        public StyleDelta Clone()
        {
            return (StyleDelta)MemberwiseClone();
        }

        internal void Apply(StyleDelta delta)
        {
            if (delta == null)
                return;
            if (!delta.BackColor.IsEmpty) BackColor = delta.BackColor;
            if (!delta.ForeColor.IsEmpty) ForeColor = delta.ForeColor;
            if (!delta.BorderColor.IsEmpty) BorderColor = delta.BorderColor;
            if (!delta.GradientColor.IsEmpty) GradientColor = delta.GradientColor;
            if (delta.Font != null) Font = delta.Font;
            if (delta.HorzAlignment.HasValue) HorzAlignment = delta.HorzAlignment;
            if (delta.VertAlignment.HasValue) VertAlignment = delta.VertAlignment;
            if (delta.BorderWidth.HasValue) BorderWidth = delta.BorderWidth;
            if (delta.GradientMode.HasValue) GradientMode = delta.GradientMode;
            if (delta.CompatibleTextRendering.HasValue) CompatibleTextRendering = delta.CompatibleTextRendering;
        }
    }

    /// <summary>A set of drawing properties, each read from this style's delta or else from its parent.</summary>
    public class Style
    {
        private StyleDelta delta = new StyleDelta();

        public Style()
        {
        }

        public Style(Style parent)
        {
            Parent = parent;
        }

        public Style(Style parent, StyleDelta delta) : this(parent)
        {
            Delta = delta;
        }

        public Style Parent { get; set; }

        /// <summary>The properties set on this style itself; assigning copies the given delta.</summary>
        public StyleDelta Delta
        {
            get { return delta; }
            set { delta = value == null ? new StyleDelta() : value.Clone(); }
        }

        public Color BackColor
        {
            get { return !delta.BackColor.IsEmpty || Parent == null ? delta.BackColor : Parent.BackColor; }
            set { delta.BackColor = value; }
        }

        public Color ForeColor
        {
            get { return !delta.ForeColor.IsEmpty || Parent == null ? delta.ForeColor : Parent.ForeColor; }
            set { delta.ForeColor = value; }
        }

        public Color BorderColor
        {
            get { return !delta.BorderColor.IsEmpty || Parent == null ? delta.BorderColor : Parent.BorderColor; }
            set { delta.BorderColor = value; }
        }

        public Color GradientColor
        {
            get { return !delta.GradientColor.IsEmpty || Parent == null ? delta.GradientColor : Parent.GradientColor; }
            set { delta.GradientColor = value; }
        }

        public Font Font
        {
            get { return delta.Font ?? Parent?.Font; }
            set { delta.Font = value; }
        }

        public StringAlignment HorzAlignment
        {
            get { return delta.HorzAlignment ?? Parent?.HorzAlignment ?? StringAlignment.Near; }
            set { delta.HorzAlignment = value; }
        }

        /// <summary>The opacity of the style's colours; this stand-in draws them opaque.</summary>
        public byte AlphaBlend { get; set; } = 255;

        /// <summary>The vertical place of the text in the cell (centred unless set).</summary>
        public StringAlignment VertAlignment
        {
            get { return delta.VertAlignment ?? Parent?.VertAlignment ?? StringAlignment.Center; }
            set { delta.VertAlignment = value; }
        }

        /// <summary>The width of the border drawn in BorderColor (1 unless set).</summary>
        public int BorderWidth
        {
            get { return delta.BorderWidth ?? Parent?.BorderWidth ?? 1; }
            set { delta.BorderWidth = value; }
        }

        /// <summary>The direction of the gradient from BackColor to GradientColor.</summary>
        public LinearGradientMode GradientMode
        {
            get { return delta.GradientMode ?? Parent?.GradientMode ?? LinearGradientMode.Vertical; }
            set { delta.GradientMode = value; }
        }

        /// <summary>Whether text is drawn with GDI+ (Graphics.DrawString) rather than GDI (TextRenderer).</summary>
        public bool CompatibleTextRendering
        {
            get { return delta.CompatibleTextRendering ?? Parent?.CompatibleTextRendering ?? false; }
            set { delta.CompatibleTextRendering = value; }
        }

        /// <summary>Styles here read their parent on each access and hold no change handlers, so there are none to remove.</summary>
        public void RemoveHandlers()
        {
        }

        /// <summary>A style whose parent is this one and whose own properties are the given delta's.</summary>
        internal Style With(StyleDelta more)
        {
            return more == null ? this : new Style(this, more);
        }
    }
}
