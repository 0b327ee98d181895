// Stand-in for the Infralution.Controls widget framework (commercial, not served): a control that
// paints and hit-tests light-weight widgets instead of child windows, plus the drawing helpers its
// callers use. Own code, written from the callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infralution.Controls
{
    public class WidgetList : List<Widget>
    {
    }

    /// <summary>A painted, mouse-aware area of a WidgetControl; widgets nest.</summary>
    public class Widget : IDisposable
    {
        public Widget(WidgetControl widgetControl)
        {
            WidgetControl = widgetControl;
            ChildWidgets = new WidgetList();
        }

        public WidgetControl WidgetControl { get; }
        public Widget ParentWidget { get; private set; }
        public WidgetList ChildWidgets { get; }
        public virtual Rectangle Bounds { get; set; }

        /// <summary>The cursor shown over the widget at the given point (null for the control's own).</summary>
        public virtual Cursor GetCursor(Point location)
        {
            return null;
        }

        public void AddChildWidget(Widget widget)
        {
            widget.ParentWidget = this;
            ChildWidgets.Add(widget);
        }

        public void ClearChildWidgets()
        {
            foreach (Widget child in ChildWidgets)
                child.Dispose();
            ChildWidgets.Clear();
        }

        /// <summary>The deepest widget under the point, or null when the point is outside.</summary>
        public virtual Widget GetWidgetAt(Point location)
        {
            if (!Bounds.Contains(location))
                return null;
            for (int i = ChildWidgets.Count - 1; i >= 0; i--)
            {
                Widget hit = ChildWidgets[i].GetWidgetAt(location);
                if (hit != null)
                    return hit;
            }
            return this;
        }

        public virtual void Invalidate()
        {
            WidgetControl.Invalidate(Bounds);
        }

        protected internal virtual void OnPaint(Graphics graphics)
        {
            foreach (Widget child in ChildWidgets)
            {
                if (graphics.IsVisible(child.Bounds))
                    child.OnPaint(graphics);
            }
        }

        protected internal virtual void OnMouseDown(MouseEventArgs e) { }
        protected internal virtual void OnMouseUp(MouseEventArgs e) { }
        protected internal virtual void OnMouseMove(MouseEventArgs e) { }
        protected internal virtual void OnMouseEnter() { }
        protected internal virtual void OnMouseLeave() { }
        protected internal virtual void OnDoubleClick(MouseEventArgs e) { }

        public virtual void Dispose()
        {
            ClearChildWidgets();
        }
    }

    /// <summary>A control drawn as a set of widgets; the widget under the mouse gets its events.</summary>
    public class WidgetControl : Control
    {
        private Widget hotWidget;
        private Widget mouseWidget;
        private BorderStyle borderStyle = BorderStyle.FixedSingle;

        public WidgetControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Widgets = new WidgetList();
        }

        public WidgetList Widgets { get; }

        /// <summary>The widget under the mouse.</summary>
        public Widget HotWidget
        {
            get { return hotWidget; }
        }

        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                Invalidate();
            }
        }

        /// <summary>Places the widgets; called whenever the control lays itself out.</summary>
        protected virtual void LayoutWidgets()
        {
        }

        public Widget GetWidgetAt(Point location)
        {
            for (int i = Widgets.Count - 1; i >= 0; i--)
            {
                Widget hit = Widgets[i].GetWidgetAt(location);
                if (hit != null)
                    return hit;
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Widget widget in Widgets)
            {
                if (e.ClipRectangle.IntersectsWith(widget.Bounds))
                    widget.OnPaint(e.Graphics);
            }
            if (borderStyle != BorderStyle.None)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Widget widget = mouseWidget ?? GetWidgetAt(e.Location);
            if (widget != hotWidget)
            {
                hotWidget?.OnMouseLeave();
                hotWidget = widget;
                hotWidget?.OnMouseEnter();
            }
            Cursor = widget?.GetCursor(e.Location) ?? Cursors.Default;
            widget?.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mouseWidget = GetWidgetAt(e.Location);
            mouseWidget?.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Widget widget = mouseWidget ?? GetWidgetAt(e.Location);
            mouseWidget = null;
            widget?.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hotWidget?.OnMouseLeave();
            hotWidget = null;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            GetWidgetAt(e.Location)?.OnDoubleClick(e);
        }

        /// <summary>Drops the widgets' references when they are rebuilt.</summary>
        protected void ForgetWidgets()
        {
            hotWidget = null;
            mouseWidget = null;
        }
    }

    public static class DrawingUtilities
    {
        public static Icon ConvertBitmapToIcon(Bitmap bitmap)
        {
            return bitmap == null ? null : Icon.FromHandle(bitmap.GetHicon());
        }

        public static Bitmap ConvertIconToBitmap(Icon icon)
        {
            return icon?.ToBitmap();
        }
    }
}
