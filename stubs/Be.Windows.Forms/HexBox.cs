// Stand-in for the Be.Windows.Forms hex box (not served by any registry): a read-only view of a byte
// provider, one line per BytesPerLine bytes (offset, hex or text column, text column), with a
// selection that the caller moves, copy to the clipboard and a forward search.
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Be.Windows.Forms
{
    public interface IByteProvider
    {
        long Length { get; }

        byte ReadByte(long index);
    }

    /// <summary>Bytes held in one array.</summary>
    public class ByteArrayProvider : IByteProvider
    {
        private readonly byte[] bytes;

        public ByteArrayProvider(byte[] bytes)
        {
            this.bytes = bytes ?? new byte[0];
        }

        public long Length { get { return bytes.Length; } }

        public byte ReadByte(long index) { return bytes[index]; }
    }

    public enum HexCasing { Upper, Lower }

    public enum FindType { Text, Hex }

    public class FindOptions
    {
        public FindType Type { get; set; }

        public string Text { get; set; }

        public byte[] Hex { get; set; }

        public bool MatchCase { get; set; }

        public bool IsValid { get; set; }
    }

    public class HexBox : Control
    {
        private IByteProvider byteProvider;
        private readonly VScrollBar scrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private long selectionStart;
        private long selectionLength;
        private bool abortFind;

        public HexBox()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = SystemColors.Window;
            Font = new Font(FontFamily.GenericMonospace, 9f);
            BytesPerLine = 16;
            ShowHex = true;
            InfoForeColor = SystemColors.GrayText;
            ShadowSelectionColor = Color.FromArgb(100, 60, 188, 255);
            scrollBar.Scroll += (sender, e) => Invalidate();
            Controls.Add(scrollBar);
        }

        public IByteProvider ByteProvider
        {
            get { return byteProvider; }
            set
            {
                byteProvider = value;
                selectionStart = 0;
                selectionLength = 0;
                scrollBar.Value = 0;
                UpdateScrollBar();
                Invalidate();
            }
        }

        public int BytesPerLine { get; set; }

        public bool UseFixedBytesPerLine { get; set; }

        public bool ColumnInfoVisible { get; set; }

        public bool LineInfoVisible { get; set; }

        public bool StringViewVisible { get; set; }

        /// <summary>Whether the main column shows the bytes in hex (true) or as text.</summary>
        public bool ShowHex { get; set; }

        public HexCasing HexCasing { get; set; }

        public Color InfoForeColor { get; set; }

        public Color ShadowSelectionColor { get; set; }

        public bool VScrollBarVisible
        {
            get { return scrollBar.Visible; }
            set { scrollBar.Visible = value; UpdateScrollBar(); }
        }

        public long SelectionStart
        {
            get { return selectionStart; }
            set { selectionStart = Math.Max(0, value); ScrollToSelection(); Invalidate(); }
        }

        public long SelectionLength
        {
            get { return selectionLength; }
            set { selectionLength = Math.Max(0, value); Invalidate(); }
        }

        private long LineCount
        {
            get { return byteProvider == null ? 0 : (byteProvider.Length + BytesPerLine - 1) / BytesPerLine; }
        }

        private int VisibleLines
        {
            get { return Math.Max(1, (Height - HeaderHeight) / Font.Height); }
        }

        private int HeaderHeight
        {
            get { return ColumnInfoVisible ? Font.Height + 2 : 0; }
        }

        private void UpdateScrollBar()
        {
            scrollBar.Minimum = 0;
            scrollBar.Maximum = (int)Math.Max(0, LineCount - 1);
            scrollBar.LargeChange = VisibleLines;
        }

        private void ScrollToSelection()
        {
            if (BytesPerLine <= 0)
                return;
            long line = selectionStart / BytesPerLine;
            if (line < scrollBar.Value || line >= scrollBar.Value + VisibleLines)
                scrollBar.Value = (int)Math.Min(scrollBar.Maximum, Math.Max(0, line));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBar();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int value = scrollBar.Value - Math.Sign(e.Delta) * 3;
            scrollBar.Value = Math.Max(scrollBar.Minimum, Math.Min(scrollBar.Maximum, value));
            Invalidate();
        }

        private string FormatByte(byte value)
        {
            return value.ToString(HexCasing == HexCasing.Lower ? "x2" : "X2");
        }

        private static char Printable(byte value)
        {
            return value >= 32 && value < 127 ? (char)value : '.';
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (byteProvider == null || BytesPerLine <= 0)
                return;
            float charWidth = e.Graphics.MeasureString("0000000000", Font).Width / 10f;
            float offsetWidth = LineInfoVisible ? charWidth * 10 : 0;
            float cellWidth = ShowHex ? charWidth * 3 : charWidth;
            float textLeft = offsetWidth + cellWidth * BytesPerLine + charWidth * 2;
            using (var info = new SolidBrush(InfoForeColor))
            using (var fore = new SolidBrush(ForeColor))
            using (var shadow = new SolidBrush(ShadowSelectionColor))
            {
                if (ColumnInfoVisible)
                    for (int column = 0; column < BytesPerLine; column++)
                        e.Graphics.DrawString(FormatByte((byte)column), Font, info, offsetWidth + column * cellWidth, 0);
                for (int row = 0; row <= VisibleLines; row++)
                {
                    long line = scrollBar.Value + row;
                    if (line >= LineCount)
                        break;
                    float y = HeaderHeight + row * Font.Height;
                    if (LineInfoVisible)
                        e.Graphics.DrawString((line * BytesPerLine).ToString(HexCasing == HexCasing.Lower ? "x8" : "X8"), Font, info, 0, y);
                    for (int column = 0; column < BytesPerLine; column++)
                    {
                        long index = line * BytesPerLine + column;
                        if (index >= byteProvider.Length)
                            break;
                        byte value = byteProvider.ReadByte(index);
                        float x = offsetWidth + column * cellWidth;
                        if (index >= selectionStart && index < selectionStart + selectionLength)
                            e.Graphics.FillRectangle(shadow, x, y, cellWidth, Font.Height);
                        e.Graphics.DrawString(ShowHex ? FormatByte(value) : Printable(value).ToString(), Font, fore, x, y);
                        if (StringViewVisible && ShowHex)
                            e.Graphics.DrawString(Printable(value).ToString(), Font, fore, textLeft + column * charWidth, y);
                    }
                }
            }
        }

        /// <summary>Puts the selected bytes on the clipboard: as hex pairs when the hex view shows, else as text.</summary>
        public void Copy()
        {
            if (byteProvider == null || selectionLength <= 0)
                return;
            var text = new StringBuilder();
            for (long index = selectionStart; index < selectionStart + selectionLength && index < byteProvider.Length; index++)
            {
                byte value = byteProvider.ReadByte(index);
                if (ShowHex)
                    text.Append(text.Length > 0 ? " " : "").Append(FormatByte(value));
                else
                    text.Append(Printable(value));
            }
            Clipboard.SetText(text.ToString());
        }

        /// <summary>
        /// Searches forward from just after the selection start and selects the first match.
        /// Returns its index, -1 when there is none, or -2 when AbortFind stopped the search.
        /// </summary>
        public long Find(FindOptions options)
        {
            abortFind = false;
            byte[] pattern = options.Type == FindType.Hex ? options.Hex : Encoding.ASCII.GetBytes(options.Text ?? "");
            if (byteProvider == null || pattern == null || pattern.Length == 0)
                return -1;
            bool ignoreCase = options.Type == FindType.Text && !options.MatchCase;
            for (long start = selectionLength > 0 ? selectionStart + 1 : selectionStart; start + pattern.Length <= byteProvider.Length; start++)
            {
                if ((start & 0xFFFF) == 0)
                {
                    Application.DoEvents();
                    if (abortFind)
                        return -2;
                }
                int matched = 0;
                while (matched < pattern.Length && Same(byteProvider.ReadByte(start + matched), pattern[matched], ignoreCase))
                    matched++;
                if (matched == pattern.Length)
                {
                    SelectionStart = start;
                    SelectionLength = pattern.Length;
                    return start;
                }
            }
            return -1;
        }

        private static bool Same(byte a, byte b, bool ignoreCase)
        {
            return a == b || (ignoreCase && char.ToUpperInvariant((char)a) == char.ToUpperInvariant((char)b));
        }

        public void AbortFind()
        {
            abortFind = true;
        }
    }
}
