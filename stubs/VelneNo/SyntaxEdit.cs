// Stand-in for the editor control of the renamed syntax-editor component (VelneNo.Editor,
// commercial, not served): a read-only source view that shows a TextSource coloured by its lexer,
// with line numbers, mouse selection and copy, find, scrolling to a position, text/screen
// coordinates and the CustomDraw event through which the source views mark lines and ranges.
// Editing, folding and brace highlighting are not rebuilt. Own code, written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VelneNo.Common;
using VelneNo.Editor.TextSource;
using VelneNo.Syntax;
using VelneNo.Syntax.Lexer;

namespace VelneNo.Common
{
    /// <summary>The drawing surface handed to CustomDraw handlers.</summary>
    public interface IPainter
    {
        /// <summary>The background of the part being drawn; a handler may change it.</summary>
        Color BackColor { get; set; }
        Color ForeColor { get; set; }
        int FontHeight { get; }
        void DrawLine(int x1, int y1, int x2, int y2);
        /// <summary>Keeps the rest of this paint off the given rectangle.</summary>
        void ExcludeClipRect(Rectangle rect);
    }
}

namespace VelneNo.Editor.TextSource
{
    [Flags]
    public enum SearchOptions
    {
        None = 0,
        CaseSensitive = 1,
        WholeWordsOnly = 2,
        /// <summary>Searches the whole text, from the caret round to it again.</summary>
        EntireScope = 2048,
    }

    [Flags]
    public enum BracesOptions
    {
        None = 0,
        Highlight = 1,
    }

    /// <summary>The text an editor shows, where it was read from, and the lexer that colours it.</summary>
    public class TextSource
    {
        public string Text { get; set; } = string.Empty;
        public string FileName { get; set; }
        public ILexer Lexer { get; set; }
    }
}

namespace VelneNo.Demo.Common
{
    public static class FontsHelper
    {
        public static void SetModernFont(Control control)
        {
            control.Font = new Font(FontFamily.GenericSansSerif, 9F);
        }

        public static void SetMonospaceFont(Control control)
        {
            control.Font = new Font(FontFamily.GenericMonospace, 10F);
        }
    }
}

namespace VelneNo.Editor
{
    public enum DrawStage { Before = 0, After = 1 }

    /// <summary>The part being drawn: the whole control (after its lines), a line's text, or the rest of the line.</summary>
    [Flags]
    public enum DrawState { Control = 1, Text = 2, LineEnd = 256 }

    [Flags]
    public enum GutterOptions { None = 0, PaintLineNumbers = 1 }

    public delegate void CustomDrawEvent(object sender, CustomDrawEventArgs e);

    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(IPainter painter, DrawStage drawStage, DrawState drawState, Rectangle rect)
        {
            Painter = painter;
            DrawStage = drawStage;
            DrawState = drawState;
            Rect = rect;
        }

        public IPainter Painter { get; }
        public DrawStage DrawStage { get; }
        public DrawState DrawState { get; }
        public Rectangle Rect { get; }
    }

    /// <summary>A button of the editor's scrolling-button list (022's IScrollingButtons); no caller uses its members.</summary>
    public interface IScrollingButton
    {
    }

    public interface ICollapsable
    {
        IOutlineRange GetOutlineRange(Point position);
    }

    /// <summary>The foldable ranges: the parser's namespaces, types and members (never folded here).</summary>
    public class Outlining : ICollapsable
    {
        private readonly SyntaxEdit owner;

        internal Outlining(SyntaxEdit owner)
        {
            this.owner = owner;
        }

        public bool AllowOutlining { get; set; }

        /// <summary>The range of the node that starts at the given position, or null.</summary>
        public IOutlineRange GetOutlineRange(Point position)
        {
            if (!AllowOutlining || !(owner.Lexer is Syntax.Parsers.CsParser parser))
                return null;
            return Find(parser.SyntaxTree.Root, position);
        }

        private static IOutlineRange Find(ISyntaxNode node, Point position)
        {
            foreach (ISyntaxNode child in node.ChildList)
            {
                if (child.Range.StartPoint == position)
                    return new OutlineRange(child.Range);
                IOutlineRange found = Find(child, position);
                if (found != null)
                    return found;
            }
            return null;
        }

        private sealed class OutlineRange : IOutlineRange
        {
            private readonly IRange range;

            public OutlineRange(IRange range)
            {
                this.range = range;
            }

            public Point StartPoint { get { return range.StartPoint; } }
            public Point EndPoint { get { return range.EndPoint; } }
            public bool Visible { get { return true; } }
        }
    }

    public class Gutter
    {
        private readonly SyntaxEdit owner;

        internal Gutter(SyntaxEdit owner)
        {
            this.owner = owner;
        }

        public GutterOptions Options { get; set; }
        public int LineNumbersStart { get; set; } = 1;

        /// <summary>The gutter's area at the left of the control.</summary>
        public Rectangle Rect
        {
            get
            {
                int width = 4;
                if ((Options & GutterOptions.PaintLineNumbers) != 0)
                    width += TextRenderer.MeasureText(new string('9', Math.Max(3, (owner.LineCount + LineNumbersStart).ToString().Length)), owner.Font).Width + 4;
                return new Rectangle(0, 0, width, owner.ClientRect.Height);
            }
        }
    }

    public class Braces
    {
        public BracesOptions BracesOptions { get; set; }
        public Color BackColor { get; set; }
    }

    public class Selection
    {
        private readonly SyntaxEdit owner;

        internal Selection(SyntaxEdit owner)
        {
            this.owner = owner;
        }

        public string SelectedText
        {
            get { return owner.GetSelectedText(); }
        }

        public int SelectedCount()
        {
            return SelectedText.Length;
        }
    }

    public class SyntaxEdit : Control
    {
        private readonly VScrollBar vertical = new VScrollBar();
        private readonly HScrollBar horizontal = new HScrollBar();
        private TextSource.TextSource source;
        private ILexer lexer;
        private List<string> lines = new List<string> { string.Empty };
        private string text = string.Empty;
        private IList<LexToken> tokens = new LexToken[0];
        private int[] lineStarts = { 0 };
        private Point caret, anchor;
        private bool selecting;
        private Timer reparseTimer;

        public SyntaxEdit()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Gutter = new Gutter(this);
            Braces = new Braces();
            Outlining = new Outlining(this);
            Selection = new Selection(this);
            vertical.Scroll += (sender, e) => Invalidate();
            horizontal.Scroll += (sender, e) =>
            {
                Invalidate();
                HorizontalScroll?.Invoke(this, EventArgs.Empty);
            };
            Controls.Add(vertical);
            Controls.Add(horizontal);
            BackColor = SystemColors.Window;
            Cursor = Cursors.IBeam;
        }

        public SyntaxEdit(IContainer container) : this()
        {
            container?.Add(this);
        }

        public event CustomDrawEvent CustomDraw;
        public event EventHandler HorizontalScroll;
        public event EventHandler SelectionChanged;

        public Gutter Gutter { get; }
        public Braces Braces { get; }
        public Outlining Outlining { get; }
        public Selection Selection { get; }
        /// <summary>The viewer never edits; the value is kept for the callers.</summary>
        public bool ReadOnly { get; set; }

        public ILexer Lexer
        {
            get { return lexer; }
            set
            {
                lexer = value;
                LoadText(text);
            }
        }

        public TextSource.TextSource Source
        {
            get { return source; }
            set
            {
                source = value;
                if (value?.Lexer != null)
                    lexer = value.Lexer;
                LoadText(value?.Text ?? string.Empty);
            }
        }

        public override string Text
        {
            get { return text; }
            set { LoadText(value ?? string.Empty); }
        }

        /// <summary>The lines shown (tabs as four spaces).</summary>
        public IList<string> Lines
        {
            get { return lines; }
        }

        internal int LineCount
        {
            get { return lines.Count; }
        }

        /// <summary>The area of the text and gutter, without the scroll bars.</summary>
        public Rectangle ClientRect
        {
            get
            {
                Size size = ClientSize;
                return new Rectangle(0, 0, Math.Max(0, size.Width - vertical.Width), Math.Max(0, size.Height - horizontal.Height));
            }
        }

        private int LineHeight
        {
            get { return Math.Max(1, Font.Height); }
        }

        private int TextLeft
        {
            get { return Gutter.Rect.Width; }
        }

        private void LoadText(string value)
        {
            text = value;
            string shown = value.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\t", "    ");
            lines = new List<string>(shown.Split('\n'));
            List<int> starts = new List<int>();
            int offset = 0;
            foreach (string line in lines)
            {
                starts.Add(offset);
                offset += line.Length + 1;
            }
            lineStarts = starts.ToArray();
            tokens = lexer == null ? new LexToken[0] : lexer.Scan(shown);
            caret = anchor = Point.Empty;
            vertical.Value = 0;
            horizontal.Value = 0;
            UpdateScrollBars();
            Invalidate();
            ScheduleReparse(shown);
        }

        /// <summary>The parser reports its tree a moment after the text is set, as a background parse does.</summary>
        private void ScheduleReparse(string shown)
        {
            reparseTimer?.Dispose();
            reparseTimer = null;
            if (lexer == null)
                return;
            ILexer parsing = lexer;
            reparseTimer = new Timer { Interval = 100 };
            reparseTimer.Tick += (sender, e) =>
            {
                reparseTimer.Dispose();
                reparseTimer = null;
                parsing.Reparse(shown);
                Invalidate();
            };
            reparseTimer.Start();
        }

        private void UpdateScrollBars()
        {
            Size client = ClientSize;
            vertical.SetBounds(client.Width - vertical.Width, 0, vertical.Width, Math.Max(0, client.Height - horizontal.Height));
            horizontal.SetBounds(0, client.Height - horizontal.Height, Math.Max(0, client.Width - vertical.Width), horizontal.Height);
            int page = Math.Max(1, ClientRect.Height / LineHeight);
            vertical.Maximum = Math.Max(0, lines.Count - 1);
            vertical.LargeChange = page;
            horizontal.Maximum = 4000;
            horizontal.LargeChange = Math.Max(1, ClientRect.Width);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateScrollBars();
            Invalidate();
        }

        /// <summary>The client point of a text position (X = column, Y = line).</summary>
        public Point TextToScreen(int x, int y)
        {
            string line = y >= 0 && y < lines.Count ? lines[y] : string.Empty;
            int column = Math.Max(0, Math.Min(x, line.Length));
            int width = column == 0 ? 0 : Measure(line.Substring(0, column) + "|") - Measure("|");
            return new Point(TextLeft + width - horizontal.Value, (y - vertical.Value) * LineHeight);
        }

        /// <summary>The width of a text, trailing spaces included (they are measured before a bar).</summary>
        private int Measure(string value)
        {
            return TextRenderer.MeasureText(value, Font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix).Width;
        }

        /// <summary>The text position (X = column, Y = line) at a client point.</summary>
        public Point ScreenToText(int x, int y)
        {
            int lineIndex = Math.Max(0, Math.Min(lines.Count - 1, vertical.Value + y / LineHeight));
            string line = lines[lineIndex];
            int column = 0;
            while (column < line.Length && TextToScreen(column + 1, lineIndex).X <= x)
                column++;
            return new Point(column, lineIndex);
        }

        /// <summary>Puts the caret at a column and line and scrolls until that line is shown.</summary>
        public void MoveTo(int x, int y)
        {
            caret = anchor = new Point(Math.Max(0, x), Math.Max(0, Math.Min(lines.Count - 1, y)));
            EnsureVisible(caret.Y);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        private void EnsureVisible(int line)
        {
            int page = Math.Max(1, ClientRect.Height / LineHeight);
            if (line < vertical.Value)
                vertical.Value = line;
            else if (line >= vertical.Value + page)
                vertical.Value = Math.Max(0, Math.Min(vertical.Maximum, line - page + 1));
        }

        /// <summary>Selects the next match of the text after the caret (round to the start with EntireScope).</summary>
        public bool Find(string value, SearchOptions options)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            string all = string.Join("\n", lines);
            StringComparison comparison = (options & SearchOptions.CaseSensitive) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int from = Offset(caret);
            int found = IndexOf(all, value, from, comparison, options);
            if (found < 0 && (options & SearchOptions.EntireScope) != 0)
                found = IndexOf(all, value, 0, comparison, options);
            if (found < 0)
                return false;
            anchor = Position(found);
            caret = Position(found + value.Length);
            EnsureVisible(anchor.Y);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
            return true;
        }

        private static int IndexOf(string all, string value, int from, StringComparison comparison, SearchOptions options)
        {
            for (int index = all.IndexOf(value, Math.Min(from, all.Length), comparison); index >= 0; index = all.IndexOf(value, index + 1, comparison))
            {
                bool wordStart = index == 0 || !char.IsLetterOrDigit(all[index - 1]);
                int end = index + value.Length;
                bool wordEnd = end >= all.Length || !char.IsLetterOrDigit(all[end]);
                if ((options & SearchOptions.WholeWordsOnly) == 0 || (wordStart && wordEnd))
                    return index;
            }
            return -1;
        }

        /// <summary>Asks for a text to find and selects its next match.</summary>
        public DialogResult DisplaySearchDialog()
        {
            using (Form dialog = new Form { Text = "Find", FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(300, 70), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                TextBox input = new TextBox { Location = new Point(10, 10), Width = 280, Text = GetSelectedText() };
                Button ok = new Button { Text = "Find", DialogResult = DialogResult.OK, Location = new Point(134, 38) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 38) };
                dialog.Controls.AddRange(new Control[] { input, ok, cancel });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                DialogResult result = dialog.ShowDialog(this);
                if (result == DialogResult.OK && !Find(input.Text, SearchOptions.EntireScope))
                    return DialogResult.Abort;
                return result;
            }
        }

        private int Offset(Point position)
        {
            int line = Math.Max(0, Math.Min(lines.Count - 1, position.Y));
            return lineStarts[line] + Math.Min(position.X, lines[line].Length);
        }

        private Point Position(int offset)
        {
            int line = Array.BinarySearch(lineStarts, offset);
            if (line < 0)
                line = ~line - 1;
            return new Point(offset - lineStarts[line], line);
        }

        internal string GetSelectedText()
        {
            int start = Math.Min(Offset(anchor), Offset(caret)), end = Math.Max(Offset(anchor), Offset(caret));
            return end > start ? string.Join("\n", lines).Substring(start, end - start).Replace("\n", Environment.NewLine) : string.Empty;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button != MouseButtons.Left)
                return;
            caret = ScreenToText(e.X, e.Y);
            if ((ModifierKeys & Keys.Shift) == 0)
                anchor = caret;
            selecting = true;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!selecting)
                return;
            caret = ScreenToText(e.X, e.Y);
            EnsureVisible(caret.Y);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            selecting = false;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            vertical.Value = Math.Max(0, Math.Min(vertical.Maximum, vertical.Value - Math.Sign(e.Delta) * 3));
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            return key == Keys.Up || key == Keys.Down || key == Keys.PageUp || key == Keys.PageDown || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            int page = Math.Max(1, ClientRect.Height / LineHeight);
            if (e.Control && e.KeyCode == Keys.C)
            {
                string selected = GetSelectedText();
                if (selected.Length > 0)
                    Clipboard.SetText(selected);
            }
            else if (e.Control && e.KeyCode == Keys.A)
            {
                anchor = Point.Empty;
                caret = new Point(lines[lines.Count - 1].Length, lines.Count - 1);
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                MoveTo(caret.X, caret.Y + (e.KeyCode == Keys.Up ? -1 : 1));
            else if (e.KeyCode == Keys.PageUp || e.KeyCode == Keys.PageDown)
                MoveTo(caret.X, caret.Y + (e.KeyCode == Keys.PageUp ? -page : page));
            else
                return;
            Invalidate();
        }

        private static Color ColorOf(LexTokenKind kind)
        {
            switch (kind)
            {
                case LexTokenKind.Keyword: return Color.Blue;
                case LexTokenKind.String: return Color.Brown;
                case LexTokenKind.Comment: return Color.Green;
                case LexTokenKind.Preprocessor: return Color.Gray;
                default: return Color.Empty;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            Rectangle client = ClientRect;
            graphics.SetClip(client);
            Painter painter = new Painter(graphics, LineHeight);
            int left = TextLeft, height = LineHeight;
            int first = vertical.Value, last = Math.Min(lines.Count - 1, first + client.Height / height + 1);
            int selStart = Math.Min(Offset(anchor), Offset(caret)), selEnd = Math.Max(Offset(anchor), Offset(caret));
            int tokenIndex = FirstTokenOfLine(first);
            TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix;
            for (int line = first; line <= last; line++)
            {
                int y = (line - first) * height;
                string textLine = lines[line];
                int textRight = TextToScreen(textLine.Length, line).X;
                Rectangle textRect = new Rectangle(left, y, Math.Max(0, textRight - left), height);
                Rectangle endRect = new Rectangle(Math.Max(left, textRight), y, Math.Max(0, client.Right - Math.Max(left, textRight)), height);
                PaintPart(painter, DrawState.Text, textRect);
                PaintPart(painter, DrawState.LineEnd, endRect);
                int lineStart = lineStarts[line], lineEnd = lineStart + textLine.Length;
                if (selEnd > lineStart && selStart <= lineEnd && selEnd > selStart)
                {
                    int from = TextToScreen(Math.Max(selStart, lineStart) - lineStart, line).X;
                    int to = selEnd > lineEnd ? client.Right : TextToScreen(selEnd - lineStart, line).X;
                    graphics.FillRectangle(SystemBrushes.Highlight, from, y, Math.Max(1, to - from), height);
                }
                int column = 0;
                while (column < textLine.Length)
                {
                    Color color = ForeColor;
                    int end = textLine.Length;
                    while (tokenIndex < tokens.Count && tokens[tokenIndex].Position + tokens[tokenIndex].Length <= lineStart + column)
                        tokenIndex++;
                    if (tokenIndex < tokens.Count)
                    {
                        LexToken token = tokens[tokenIndex];
                        if (token.Position <= lineStart + column)
                        {
                            end = Math.Min(textLine.Length, token.Position + token.Length - lineStart);
                            if (!ColorOf(token.Kind).IsEmpty)
                                color = ColorOf(token.Kind);
                        }
                        else
                            end = Math.Min(textLine.Length, token.Position - lineStart);
                    }
                    int x = TextToScreen(column, line).X;
                    TextRenderer.DrawText(graphics, textLine.Substring(column, end - column), Font, new Point(x, y), color, flags);
                    column = end;
                }
            }
            CustomDraw?.Invoke(this, new CustomDrawEventArgs(painter, DrawStage.Before, DrawState.Control, client));
            Rectangle gutter = Gutter.Rect;
            graphics.FillRectangle(SystemBrushes.Control, gutter);
            if ((Gutter.Options & GutterOptions.PaintLineNumbers) != 0)
            {
                for (int line = first; line <= last; line++)
                {
                    Rectangle number = new Rectangle(0, (line - first) * height, gutter.Width - 4, height);
                    TextRenderer.DrawText(graphics, (line + Gutter.LineNumbersStart).ToString(), Font, number, SystemColors.GrayText, TextFormatFlags.Right | flags);
                }
            }
            graphics.ResetClip();
        }

        private void PaintPart(Painter painter, DrawState state, Rectangle rect)
        {
            painter.BackColor = BackColor;
            CustomDraw?.Invoke(this, new CustomDrawEventArgs(painter, DrawStage.Before, state, rect));
            if (painter.BackColor != BackColor)
                painter.Fill(rect);
        }

        private int FirstTokenOfLine(int line)
        {
            int offset = lineStarts[line];
            int lo = 0, hi = tokens.Count;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (tokens[mid].Position + tokens[mid].Length <= offset)
                    lo = mid + 1;
                else
                    hi = mid;
            }
            return lo;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                reparseTimer?.Dispose();
            base.Dispose(disposing);
        }

        private sealed class Painter : IPainter
        {
            private readonly Graphics graphics;

            public Painter(Graphics graphics, int fontHeight)
            {
                this.graphics = graphics;
                FontHeight = fontHeight;
            }

            public Color BackColor { get; set; }
            public Color ForeColor { get; set; } = Color.Black;
            public int FontHeight { get; }

            public void DrawLine(int x1, int y1, int x2, int y2)
            {
                using (Pen pen = new Pen(ForeColor))
                    graphics.DrawLine(pen, x1, y1, x2, y2);
            }

            public void ExcludeClipRect(Rectangle rect)
            {
                graphics.ExcludeClip(rect);
            }

            internal void Fill(Rectangle rect)
            {
                using (Brush brush = new SolidBrush(BackColor))
                    graphics.FillRectangle(brush, rect);
            }
        }
    }
}
