// Stand-in for the Infralution VirtualTree widgets (commercial, not served): the pinned and the
// scrollable panel of the tree, their column headers, and the rows and cells shown in them.
// Callers derive their own cells from CellWidget. Own code, written from the callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>One side of the tree: the pinned columns, or the columns that scroll horizontally.</summary>
    public class PanelWidget : Widget
    {
        public PanelWidget(VirtualTree tree) : base(tree)
        {
            Tree = tree;
            Columns = new SimpleColumnList();
        }

        public VirtualTree Tree { get; }
        public SimpleColumnList Columns { get; set; }
        public bool ShowRowHeaders { get; set; }
        public HeaderWidget HeaderWidget { get; private set; }

        public int RowHeaderWidth
        {
            get { return ShowRowHeaders ? Tree.RowHeaderWidth : 0; }
        }

        public int TotalColumnWidth
        {
            get
            {
                int width = RowHeaderWidth;
                foreach (Column column in Columns)
                    width += column.Width;
                return width;
            }
        }

        /// <summary>Builds the header and one row widget for each row the tree shows.</summary>
        public virtual void UpdateWidgets()
        {
            ClearChildWidgets();
            HeaderWidget = new HeaderWidget(this);
            if (Tree.ShowColumnHeaders)
                AddChildWidget(HeaderWidget);
            foreach (Row row in Tree.VisibleRows)
                AddChildWidget(Tree.CreateRowWidgetFor(this, row));
        }

        public RowWidget GetRowWidget(Row row)
        {
            foreach (Widget widget in ChildWidgets)
            {
                if (widget is RowWidget rowWidget && rowWidget.Row == row)
                    return rowWidget;
            }
            return null;
        }

        /// <summary>Places the header and rows in the given area, shifted left by the scroll offset.</summary>
        public virtual void Layout(Rectangle area, int offset)
        {
            Bounds = area;
            int x = area.X - offset;
            int y = area.Y;
            if (Tree.ShowColumnHeaders)
            {
                HeaderWidget.Layout(new Rectangle(x, y, TotalColumnWidth, Tree.HeaderHeight));
                y += Tree.HeaderHeight;
            }
            foreach (Widget widget in ChildWidgets)
            {
                if (widget is RowWidget rowWidget)
                {
                    int height = Tree.GetDataForRow(rowWidget.Row).Height;
                    rowWidget.Layout(new Rectangle(x, y, TotalColumnWidth, height));
                    y += height;
                }
            }
        }

        protected internal override void OnPaint(Graphics graphics)
        {
            Region clip = graphics.Clip;
            graphics.SetClip(Bounds, System.Drawing.Drawing2D.CombineMode.Intersect);
            base.OnPaint(graphics);
            graphics.Clip = clip;
        }

        public override Widget GetWidgetAt(Point location)
        {
            Widget hit = base.GetWidgetAt(location);
            return hit == this ? null : hit;
        }
    }

    /// <summary>The column headers of one panel.</summary>
    public class HeaderWidget : Widget
    {
        public HeaderWidget(PanelWidget panel) : base(panel.Tree)
        {
            Panel = panel;
            foreach (Column column in panel.Columns)
                AddChildWidget(new ColumnHeaderWidget(this, column));
        }

        public PanelWidget Panel { get; }

        public ColumnHeaderWidget GetColumnHeaderWidget(Column column)
        {
            foreach (ColumnHeaderWidget widget in ChildWidgets)
            {
                if (widget.Column == column)
                    return widget;
            }
            return null;
        }

        public void Layout(Rectangle bounds)
        {
            Bounds = bounds;
            int x = bounds.X + Panel.RowHeaderWidth;
            foreach (ColumnHeaderWidget widget in ChildWidgets)
            {
                widget.Bounds = new Rectangle(x, bounds.Y, widget.Column.Width, bounds.Height);
                x += widget.Column.Width;
            }
        }

        protected internal override void OnPaint(Graphics graphics)
        {
            using (Brush brush = new SolidBrush(Panel.Tree.HeaderStyle.BackColor))
                graphics.FillRectangle(brush, Bounds);
            base.OnPaint(graphics);
        }
    }

    /// <summary>The header of one column: click sorts, dragging its right edge resizes, right-click opens the header menu.</summary>
    public class ColumnHeaderWidget : Widget
    {
        private const int ResizeZone = 4;
        private int resizeStartX = -1;
        private int resizeStartWidth;
        private bool pressed;
        private bool hot;
        private AccessibleObject accessibleObject;

        public ColumnHeaderWidget(HeaderWidget header, Column column) : base(header.WidgetControl)
        {
            Column = column;
            Tree = header.Panel.Tree;
        }

        public Column Column { get; }
        public VirtualTree Tree { get; }

        public AccessibleObject AccessibilityObject
        {
            get { return accessibleObject ?? (accessibleObject = new ColumnHeaderAccessibleObject(this)); }
        }

        private bool InResizeZone(Point location)
        {
            return Column.Resizable && location.X >= Bounds.Right - ResizeZone;
        }

        public override Cursor GetCursor(Point location)
        {
            return resizeStartX >= 0 || InResizeZone(location) ? Cursors.VSplit : null;
        }

        protected internal override void OnPaint(Graphics graphics)
        {
            Style style = pressed ? Tree.HeaderPressedStyle : hot ? Tree.HeaderHotStyle : Tree.HeaderStyle;
            style = style.With(Column.HeaderStyle.Delta);
            Rectangle bounds = Bounds;
            using (Brush back = new SolidBrush(style.BackColor))
                graphics.FillRectangle(back, bounds);
            ControlPaint.DrawBorder3D(graphics, bounds, pressed ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner);
            Rectangle content = Rectangle.Inflate(bounds, -3, 0);
            if (Column.Image != null)
            {
                graphics.DrawImage(Column.Image, content.X, content.Y + (content.Height - Column.Image.Height) / 2, Column.Image.Width, Column.Image.Height);
                content.X += Column.Image.Width + 2;
                content.Width -= Column.Image.Width + 2;
            }
            if (Tree.SortColumn == Column)
            {
                Image sortImage = Column.SortDirection == ListSortDirection.Ascending ? Tree.SortAscendingImage : Tree.SortDescendingImage;
                if (sortImage != null && content.Width > sortImage.Width)
                {
                    content.Width -= sortImage.Width + 2;
                    graphics.DrawImage(sortImage, content.Right + 2, content.Y + (content.Height - sortImage.Height) / 2, sortImage.Width, sortImage.Height);
                }
            }
            CellWidget.DrawText(graphics, Column.Caption, style.Font ?? Tree.Font, style.ForeColor, content, style.HorzAlignment);
        }

        protected internal override void OnMouseEnter()
        {
            hot = true;
            Invalidate();
        }

        protected internal override void OnMouseLeave()
        {
            hot = false;
            Invalidate();
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Tree.ShowHeaderContextMenu(Column, e.Location);
                return;
            }
            if (e.Button != MouseButtons.Left)
                return;
            if (InResizeZone(e.Location))
            {
                resizeStartX = e.X;
                resizeStartWidth = Column.Width;
                return;
            }
            pressed = true;
            Invalidate();
        }

        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            if (resizeStartX >= 0)
                Column.Width = Math.Max(Column.MinWidth, resizeStartWidth + e.X - resizeStartX);
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            if (resizeStartX >= 0)
            {
                resizeStartX = -1;
                return;
            }
            bool click = pressed && Bounds.Contains(e.Location);
            pressed = false;
            Invalidate();
            if (click)
                Tree.OnColumnHeaderClick(Column);
        }

        protected internal override void OnDoubleClick(MouseEventArgs e)
        {
            if (InResizeZone(e.Location))
                Tree.SetBestFitWidth(Column);
        }
    }

    /// <summary>One shown row of a panel: its background, row header and cells.</summary>
    public class RowWidget : Widget
    {
        public RowWidget(PanelWidget panel, Row row) : base(panel.Tree)
        {
            Panel = panel;
            Row = row;
            Tree = panel.Tree;
            RowData = Tree.GetDataForRow(row);
            foreach (Column column in panel.Columns)
                AddChildWidget(Tree.CreateCellWidgetFor(this, column));
        }

        public PanelWidget Panel { get; }
        public Row Row { get; }
        public VirtualTree Tree { get; }
        public RowData RowData { get; }

        public bool IsOdd
        {
            get { return (Row.RowIndex - Tree.FirstRowIndex) % 2 == 1; }
        }

        public void Layout(Rectangle bounds)
        {
            Bounds = bounds;
            int x = bounds.X + Panel.RowHeaderWidth;
            foreach (CellWidget cell in ChildWidgets)
            {
                cell.Bounds = new Rectangle(x, bounds.Y, cell.Column.Width, bounds.Height);
                x += cell.Column.Width;
            }
        }

        protected internal override void OnPaint(Graphics graphics)
        {
            Style style = IsOdd ? RowData.OddStyle : RowData.EvenStyle;
            using (Brush back = new SolidBrush(style.BackColor))
                graphics.FillRectangle(back, Bounds);
            if (Panel.ShowRowHeaders)
            {
                Rectangle header = new Rectangle(Bounds.X, Bounds.Y, Panel.RowHeaderWidth, Bounds.Height);
                using (Brush brush = new SolidBrush(Tree.HeaderStyle.BackColor))
                    graphics.FillRectangle(brush, header);
                ControlPaint.DrawBorder3D(graphics, header, Border3DStyle.RaisedInner);
                if (Row == Tree.FocusRow && Tree.FocusImage != null)
                    graphics.DrawImage(Tree.FocusImage, header.X + (header.Width - Tree.FocusImage.Width) / 2, header.Y + (header.Height - Tree.FocusImage.Height) / 2);
            }
            base.OnPaint(graphics);
            if (Row == Tree.FocusRow && Tree.Focused)
                ControlPaint.DrawFocusRectangle(graphics, new Rectangle(Bounds.X + Panel.RowHeaderWidth, Bounds.Y, Bounds.Width - Panel.RowHeaderWidth, Bounds.Height));
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            Tree.OnRowMouseDown(Row, null, e);
        }
    }

    /// <summary>One cell: it asks the tree for its data when created and paints the value, preview, expand button and error.</summary>
    public class CellWidget : Widget
    {
        private const int ButtonWidth = 16;

        public CellWidget(RowWidget rowWidget, Column column) : base(rowWidget.Tree)
        {
            RowWidget = rowWidget;
            Column = column;
            Tree = rowWidget.Tree;
            Row = rowWidget.Row;
            CellData = Tree.GetCellDataForCell(Row, column);
        }

        public RowWidget RowWidget { get; }
        public Column Column { get; }
        public VirtualTree Tree { get; }
        public Row Row { get; }
        public CellData CellData { get; }

        public bool IsMainCell
        {
            get { return Column == Tree.MainColumn || (Tree.MainColumn == null && Column == RowWidget.Panel.Columns[0]); }
        }

        protected virtual bool ShowPreview
        {
            get { return CellData.ShowPreview && CellData.TypeEditor != null; }
        }

        /// <summary>The part of the cell right of the indent and expand button of the main column.</summary>
        protected Rectangle ContentBounds
        {
            get
            {
                Rectangle bounds = Rectangle.Inflate(Bounds, -2, 0);
                if (IsMainCell)
                {
                    int indent = Math.Max(0, Row.Level - Tree.FirstRowIndex) * Tree.IndentWidth + Tree.IndentOffset + ButtonWidth;
                    bounds.X += indent;
                    bounds.Width -= indent;
                }
                return bounds;
            }
        }

        private Rectangle ButtonBounds
        {
            get
            {
                Rectangle content = ContentBounds;
                return new Rectangle(content.X - ButtonWidth, Bounds.Y, ButtonWidth, Bounds.Height);
            }
        }

        public Rectangle GetPreviewBounds(Style style)
        {
            Rectangle content = ContentBounds;
            Size size = CellData.PreviewSize;
            return new Rectangle(content.X, content.Y + (content.Height - size.Height) / 2, size.Width, size.Height);
        }

        /// <summary>The style the cell is painted with: its odd or even style, with the selection colours when its row is selected.</summary>
        protected virtual Style GetPaintStyle()
        {
            Style style = RowWidget.IsOdd ? CellData.OddStyle : CellData.EvenStyle;
            if (!Tree.IsCellHighlighted(this))
                return style;
            Style selected = Tree.Focused ? Tree.RowSelectedStyle : Tree.RowSelectedUnfocusedStyle;
            return new Style(style) { BackColor = selected.BackColor, ForeColor = selected.ForeColor };
        }

        protected internal override void OnPaint(Graphics graphics)
        {
            Style style = GetPaintStyle();
            if (style.GradientColor.IsEmpty || Bounds.Width <= 0 || Bounds.Height <= 0)
            {
                using (Brush back = new SolidBrush(style.BackColor))
                    graphics.FillRectangle(back, Bounds);
            }
            else
            {
                using (Brush back = new System.Drawing.Drawing2D.LinearGradientBrush(Bounds, style.BackColor, style.GradientColor, style.GradientMode))
                    graphics.FillRectangle(back, Bounds);
            }
            if (!style.BorderColor.IsEmpty && style.BorderWidth > 0)
            {
                using (Pen pen = new Pen(style.BorderColor, style.BorderWidth))
                    graphics.DrawRectangle(pen, Bounds.X, Bounds.Y, Bounds.Width - 1, Bounds.Height - 1);
            }
            if (IsMainCell && Row.NumChildren > 0 && Row != Tree.RootRow)
            {
                Image image = Row.Expanded ? Tree.CollapseImage : Tree.ExpandImage;
                Rectangle button = ButtonBounds;
                if (image != null)
                    graphics.DrawImage(image, button.X + (button.Width - image.Width) / 2, button.Y + (button.Height - image.Height) / 2, image.Width, image.Height);
            }
            if (Tree.LineStyle != LineStyle.None)
            {
                using (Pen pen = new Pen(Tree.LineColor))
                    graphics.DrawLine(pen, Bounds.Right - 1, Bounds.Top, Bounds.Right - 1, Bounds.Bottom - 1);
            }
            PaintForeground(graphics, style, false);
        }

        /// <summary>Paints the preview, the editor's check box, the text and the error image.</summary>
        protected virtual void PaintForeground(Graphics graphics, Style style, bool printing)
        {
            Rectangle text = ContentBounds;
            if (ShowPreview && CellData.TypeEditor.GetPaintValueSupported())
            {
                Rectangle preview = GetPreviewBounds(style);
                try
                {
                    CellData.TypeEditor.PaintValue(new PaintValueEventArgs(null, CellData.Value, graphics, preview));
                }
                catch (Exception)
                {
                }
                if (CellData.DrawPreviewBorder)
                    graphics.DrawRectangle(SystemPens.ControlDark, preview);
                text.X += preview.Width + 3;
                text.Width -= preview.Width + 3;
            }
            if (!string.IsNullOrEmpty(CellData.Error) && Tree.ErrorImage != null)
            {
                Image error = Tree.ErrorImage;
                text.Width -= error.Width + 2;
                graphics.DrawImage(error, text.Right + 2, text.Y + (text.Height - error.Height) / 2, error.Width, error.Height);
            }
            CellEditor editor = CellData.Editor;
            if (editor != null && editor.Control is CheckBox && CellData.Value is bool check
                && (editor.DisplayMode == CellEditorDisplayMode.Always || editor.DisplayMode == CellEditorDisplayMode.AlwaysActive))
            {
                Rectangle box = editor.GetControlBounds(text);
                box = new Rectangle(box.X, text.Y + (text.Height - 13) / 2, 13, 13);
                ControlPaint.DrawCheckBox(graphics, box, check ? ButtonState.Checked | ButtonState.Flat : ButtonState.Normal | ButtonState.Flat);
                return;
            }
            if (!CellData.ShowText)
                return;
            string value = CellData.GetText();
            if (Tree.IsCellHighlighted(this) && Tree.SelectionMode == SelectionMode.MainCellText && IsMainCell)
            {
                Size size = TextRenderer.MeasureText(graphics, value, style.Font ?? Tree.Font);
                PaintSelectedTextBackground(graphics, new Rectangle(text.X, text.Y, Math.Min(size.Width, text.Width), text.Height), style);
            }
            PaintText(graphics, text, style, value, printing);
        }

        protected virtual void PaintSelectedTextBackground(Graphics graphics, Rectangle bounds, Style style)
        {
            using (Brush brush = new SolidBrush(style.BackColor))
                graphics.FillRectangle(brush, bounds);
        }

        protected virtual void PaintText(Graphics graphics, Rectangle bounds, Style style, string text, bool printing)
        {
            DrawText(graphics, text, style.Font ?? Tree.Font, style.ForeColor, bounds, style.HorzAlignment, style.CompatibleTextRendering);
        }

        internal static void DrawText(Graphics graphics, string text, Font font, Color color, Rectangle bounds, StringAlignment alignment, bool gdiPlus = false)
        {
            if (string.IsNullOrEmpty(text) || bounds.Width <= 0)
                return;
            if (gdiPlus)
            {
                using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap) { Alignment = alignment, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
                using (Brush brush = new SolidBrush(color.IsEmpty ? SystemColors.WindowText : color))
                    graphics.DrawString(text, font, brush, bounds, format);
                return;
            }
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
            if (alignment == StringAlignment.Center)
                flags |= TextFormatFlags.HorizontalCenter;
            else if (alignment == StringAlignment.Far)
                flags |= TextFormatFlags.Right;
            TextRenderer.DrawText(graphics, text, font, bounds, color.IsEmpty ? SystemColors.WindowText : color, flags);
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && IsMainCell && Row.NumChildren > 0 && ButtonBounds.Contains(e.Location))
            {
                Row.Expanded = !Row.Expanded;
                return;
            }
            Tree.OnRowMouseDown(Row, this, e);
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            Tree.OnCellMouseUp(this, e);
        }

        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            Tree.OnCellMouseMove(this, e);
        }

        protected internal override void OnMouseEnter()
        {
            Tree.ShowCellToolTip(this);
        }

        protected internal override void OnDoubleClick(MouseEventArgs e)
        {
            if (!(IsMainCell && ButtonBounds.Contains(e.Location)))
                Tree.OnCellDoubleClick(this);
        }
    }
}
