// Stand-in for the VS2015 light theme of DockPanelSuite. The package 3.1.1 that the build uses holds
// no theme, its theme packages are not served, and a DockPanel shows nothing without one. This is a
// plain theme drawn with system colours: it hands the DockPanel every part it asks its theme for
// (pane captions and tab strips, auto-hide strips, splitters, dock windows and the drag indicators).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class VS2015LightTheme : ThemeBase
    {
        public VS2015LightTheme()
        {
            Skin = new DockPanelSkin();
            ColorPalette = new DockPanelColorPalette(new PlainPalette());
            PaintingService = new PlainPaintingService();
            ToolStripRenderer = new ToolStripProfessionalRenderer();
            var factory = new PlainFactory();
            Extender.DockPaneCaptionFactory = factory;
            Extender.DockPaneStripFactory = factory;
            Extender.AutoHideStripFactory = factory;
            Extender.AutoHideWindowFactory = factory;
            Extender.DockPaneSplitterControlFactory = factory;
            Extender.WindowSplitterControlFactory = factory;
            Extender.DockWindowFactory = factory;
            Extender.PaneIndicatorFactory = factory;
            Extender.PanelIndicatorFactory = factory;
            Extender.DockOutlineFactory = factory;
            Extender.DockIndicatorFactory = factory;
        }

        private sealed class PlainPalette : IPaletteFactory
        {
            public void Initialize(DockPanelColorPalette palette)
            {
                palette.MainWindowActive.Background = SystemColors.AppWorkspace;
                palette.ToolWindowBorder = SystemColors.ControlDark;
                palette.ToolWindowSeparator = SystemColors.ControlDark;
                palette.ToolWindowCaptionActive.Background = SystemColors.ActiveCaption;
                palette.ToolWindowCaptionActive.Text = SystemColors.ActiveCaptionText;
                palette.ToolWindowCaptionInactive.Background = SystemColors.InactiveCaption;
                palette.ToolWindowCaptionInactive.Text = SystemColors.InactiveCaptionText;
                palette.TabSelectedActive.Background = SystemColors.Window;
                palette.TabSelectedActive.Text = SystemColors.WindowText;
                palette.TabUnselected.Background = SystemColors.Control;
                palette.TabUnselected.Text = SystemColors.ControlText;
                palette.AutoHideStripDefault.Background = SystemColors.Control;
                palette.AutoHideStripDefault.Text = SystemColors.ControlText;
                palette.AutoHideStripDefault.Border = SystemColors.ControlDark;
            }
        }

        private sealed class PlainPaintingService : IPaintingService
        {
            private readonly Dictionary<KeyValuePair<Color, int>, Pen> pens = new Dictionary<KeyValuePair<Color, int>, Pen>();
            private readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();

            public Pen GetPen(Color color, int thickness = 1)
            {
                var key = new KeyValuePair<Color, int>(color, thickness);
                Pen pen;
                if (!pens.TryGetValue(key, out pen))
                    pens[key] = pen = new Pen(color, thickness);
                return pen;
            }

            public SolidBrush GetBrush(Color color)
            {
                SolidBrush brush;
                if (!brushes.TryGetValue(color, out brush))
                    brushes[color] = brush = new SolidBrush(color);
                return brush;
            }

            public void CleanUp()
            {
                foreach (var pen in pens.Values) pen.Dispose();
                foreach (var brush in brushes.Values) brush.Dispose();
                pens.Clear();
                brushes.Clear();
            }
        }

        private sealed class PlainFactory :
            DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneStripFactory,
            DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory,
            DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IWindowSplitterControlFactory,
            DockPanelExtender.IDockWindowFactory, DockPanelExtender.IPaneIndicatorFactory,
            DockPanelExtender.IPanelIndicatorFactory, DockPanelExtender.IDockOutlineFactory,
            DockPanelExtender.IDockIndicatorFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new PlainCaption(pane); }
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new PlainPaneStrip(pane); }
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new PlainAutoHideStrip(panel); }
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) { return new PlainAutoHideWindow(panel); }
            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) { return new PlainPaneSplitter(pane); }
            public SplitterBase CreateSplitterControl(ISplitterHost host) { return new PlainWindowSplitter(); }
            public DockWindow CreateDockWindow(DockPanel panel, DockState state) { return new PlainDockWindow(panel, state); }
            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) { return new PlainIndicator(DockStyle.Fill, 24); }
            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) { return new PlainIndicator(style, 24); }
            public DockOutlineBase CreateDockOutline() { return new PlainOutline(); }
            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler handler) { return new DockPanel.DockDragHandler.DockIndicator(handler); }
        }

        /// <summary>Caption of a tool-window pane: the active content's text on the caption colour.</summary>
        private sealed class PlainCaption : DockPaneCaptionBase
        {
            public PlainCaption(DockPane pane) : base(pane) { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }

            protected override int MeasureHeight() { return Font.Height + 6; }

            protected override void OnPaint(PaintEventArgs e)
            {
                var palette = DockPane.IsActivated ? DockPane.DockPanel.Theme.ColorPalette.ToolWindowCaptionActive : DockPane.DockPanel.Theme.ColorPalette.ToolWindowCaptionInactive;
                e.Graphics.Clear(palette.Background);
                string text = DockPane.CaptionText;
                if (!string.IsNullOrEmpty(text))
                    TextRenderer.DrawText(e.Graphics, text, Font, new Rectangle(4, 0, Width - 8, Height), palette.Text,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }

            protected override void OnRefreshChanges() { Invalidate(); }
        }

        /// <summary>Tabs of a pane, laid out from the left, one per content, as wide as their text.</summary>
        private sealed class PlainPaneStrip : DockPaneStripBase
        {
            public PlainPaneStrip(DockPane pane) : base(pane) { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }

            protected override int MeasureHeight() { return Font.Height + 8; }

            protected override void EnsureTabVisible(IDockContent content) { }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                int x = 0;
                foreach (Tab each in Tabs)
                {
                    int width = TextRenderer.MeasureText(each.Content.DockHandler.TabText ?? "", Font).Width + 12;
                    if (each == tab)
                        return new Rectangle(x, 0, width, Height);
                    x += width;
                }
                return Rectangle.Empty;
            }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                    if (GetTabBounds(Tabs[i]).Contains(point))
                        return i;
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                var path = new GraphicsPath();
                Rectangle tab = RectangleToScreen(GetTabBounds(Tabs[index]));
                Rectangle pane = DockPane.RectangleToScreen(DockPane.ClientRectangle);
                path.AddRectangle(pane);
                path.AddRectangle(tab);
                return path;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                var palette = DockPane.DockPanel.Theme.ColorPalette;
                e.Graphics.Clear(palette.TabUnselected.Background);
                foreach (Tab tab in Tabs)
                {
                    Rectangle bounds = GetTabBounds(tab);
                    bool active = tab.Content == DockPane.ActiveContent;
                    Color back = active ? palette.TabSelectedActive.Background : palette.TabUnselected.Background;
                    Color text = active ? palette.TabSelectedActive.Text : palette.TabUnselected.Text;
                    using (var brush = new SolidBrush(back))
                        e.Graphics.FillRectangle(brush, bounds);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, bounds, text,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
                }
            }

            protected override void OnRefreshChanges() { Invalidate(); }
        }

        /// <summary>Tabs of auto-hidden contents along the panel's four edges.</summary>
        private sealed class PlainAutoHideStrip : AutoHideStripBase
        {
            public PlainAutoHideStrip(DockPanel panel) : base(panel) { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }

            protected override int MeasureHeight() { return Font.Height + 8; }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                base.OnLayout(levent);
                // The strip spans the whole panel and is cut down to its tabs by a window region,
                // which Mono's X11 driver does not honour: kept behind the dock windows, which the
                // panel lays out clear of the tabs, it hides nothing.
                if (Parent != null && Parent.Controls.GetChildIndex(this) != Parent.Controls.Count - 1)
                    SendToBack();
            }

            private IEnumerable<KeyValuePair<Tab, Rectangle>> Layout()
            {
                foreach (DockState state in new[] { DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide })
                {
                    Rectangle strip = GetTabStripRectangle(state);
                    bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                    int offset = 0;
                    foreach (Pane pane in GetPanes(state))
                        foreach (Tab tab in pane.AutoHideTabs)
                        {
                            int length = TextRenderer.MeasureText(tab.Content.DockHandler.TabText ?? "", Font).Width + 12;
                            yield return new KeyValuePair<Tab, Rectangle>(tab, vertical
                                ? new Rectangle(strip.X, strip.Y + offset, strip.Width, length)
                                : new Rectangle(strip.X + offset, strip.Y, length, strip.Height));
                            offset += length;
                        }
                }
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                foreach (var each in Layout())
                    if (each.Key == tab)
                        return each.Value;
                return Rectangle.Empty;
            }

            protected override IDockContent HitTest(Point point)
            {
                foreach (var each in Layout())
                    if (each.Value.Contains(point))
                        return each.Key.Content;
                return null;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                var colors = DockPanel.Theme.ColorPalette.AutoHideStripDefault;
                e.Graphics.Clear(colors.Background);
                foreach (var each in Layout())
                {
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, each.Value.X, each.Value.Y, each.Value.Width - 1, each.Value.Height - 1);
                    // Tabs on the left and right edges are taller than wide and read top to bottom.
                    using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    using (var brush = new SolidBrush(colors.Text))
                    {
                        Rectangle box = each.Value;
                        var state = e.Graphics.Save();
                        if (box.Height > box.Width)
                        {
                            e.Graphics.TranslateTransform(box.Right, box.Top);
                            e.Graphics.RotateTransform(90);
                            box = new Rectangle(0, 0, box.Height, box.Width);
                        }
                        e.Graphics.DrawString(each.Key.Content.DockHandler.TabText, Font, brush, box, format);
                        e.Graphics.Restore(state);
                    }
                }
            }
        }

        private sealed class PlainAutoHideWindow : DockPanel.AutoHideWindowControl
        {
            public PlainAutoHideWindow(DockPanel panel) : base(panel) { }
        }

        private sealed class PlainPaneSplitter : DockPane.SplitterControlBase
        {
            public PlainPaneSplitter(DockPane pane) : base(pane) { }
        }

        private sealed class PlainWindowSplitter : SplitterBase
        {
            protected override int SplitterSize { get { return 4; } }

            protected override void StartDrag() { }
        }

        private sealed class PlainDockWindow : DockWindow
        {
            public PlainDockWindow(DockPanel panel, DockState state) : base(panel, state) { }
        }

        /// <summary>A square drop target of the drag indicator; it answers its own dock style.</summary>
        private sealed class PlainIndicator : PictureBox, DockPanel.IPaneIndicator, DockPanel.IPanelIndicator, DockPanel.IHitTest
        {
            private readonly DockStyle style;

            public PlainIndicator(DockStyle style, int size)
            {
                this.style = style;
                Size = new Size(size, size);
                BackColor = SystemColors.Highlight;
                BorderStyle = BorderStyle.FixedSingle;
            }

            public GraphicsPath DisplayingGraphicsPath
            {
                get
                {
                    var path = new GraphicsPath();
                    path.AddRectangle(new Rectangle(Point.Empty, Size));
                    return path;
                }
            }

            public DockStyle Status { get; set; }

            public DockStyle HitTest(Point point)
            {
                return Visible && ClientRectangle.Contains(PointToClient(point)) ? style : DockStyle.None;
            }
        }

        /// <summary>Outline of the place a dragged window would dock to; nothing is drawn.</summary>
        private sealed class PlainOutline : DockOutlineBase
        {
            protected override void OnShow() { }

            protected override void OnClose() { }
        }
    }
}
