/*
 * Lays child controls out as rows in two columns, a fixed 75-pixel left column and a right column
 * filling the remaining width, inside a vertically scrolling panel. AddControl places each control
 * at its column's running top offset, advances that offset by RowHeight and resizes the scroll
 * range. GetControl expects controls to have been added alternately left then right for each row.
 * Clear resets the offsets and counts so rows start again at the top.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using System.Diagnostics;

namespace TraceViewer
{
    public class RowPanel : Panel
    {
        private int leftColumnTop = 0;
        private int rightColumnTop = 0;
        private int leftColumnCount = 0;
        private int rightColumnCount = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int rowHeight = 50;

        public RowPanel()
        {
            ControlStyler.EnableDoubleBuffering(this);
            int vsbWidth = SystemInformation.VerticalScrollBarWidth;
            // Reserves room on the right for the vertical scrollbar so it does not cover the right
            // column.
            this.Padding = new Padding(0, 0, vsbWidth, 0);
        }

        public static int LeftColumnWidth
        {
            get { return 75; }
            // Assignments are ignored, so the width is always 75.
            set {; }
        }

        public int RowHeight
        {
            get { return this.rowHeight; }
            // Only controls added after a change use the new height; placed rows are not moved.
            set { this.rowHeight = value; }
        }

        public int RightColumnWidth
        {
            get
            {
                // Example: a client width of 500 gives 500 - 75 - 30 = 395.
                return this.ClientSize.Width - LeftColumnWidth - 30;
            }
        }

        public int RowCount
        {
            get
            {
                return Math.Max(leftColumnCount, rightColumnCount);
            }
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            // The base handler is not called for horizontal scrolls, so they are ignored.
            if (se.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                //disable horizontal scroll
            }
            else
            {
                base.OnScroll(se); //for vertical scrollbar
                this.VerticalScroll.Value = se.NewValue; //The panel will not be scrolled to the corresponding value
            }
        }

        public Control GetControl(int column, int row)
        {
            switch (column)
            {
                case 0:
                    // Row 2 maps to index 4 for the left column and 5 for the right; an index past
                    // the last control returns null.
                    if (2 * row > this.Controls.Count - 1)
                        return null;

                    return this.Controls[2 * row];
                    
                case 1:
                    if (1 + 2 * row > this.Controls.Count - 1)
                        return null;

                    return this.Controls[1 + 2 * row];
                   
                default:
                    throw new NotSupportedException();
            }
        }

        public void AddControl(Control control, int column)
        {
            control.Height = RowHeight;
            control.Dock = DockStyle.None;
            control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            switch (column)
            {                
                case 0:                    
                    control.Location = new Point(0, leftColumnTop);
                    // With the default height of 50, left controls are 40 tall at tops 0, 50, 100,
                    // leaving a 10-pixel gap between rows.
                    control.Height -= 10;
                    leftColumnTop += RowHeight;
                    this.Controls.Add(control);
                    // The scroll range follows the content height, a page is the visible height,
                    // and an arrow step is one row.
                    this.VerticalScroll.Maximum = this.PreferredSize.Height;
                    this.VerticalScroll.LargeChange = this.ClientSize.Height;
                    this.VerticalScroll.SmallChange = RowHeight;
                    leftColumnCount++;
                    break;
                case 1:
                    control.Location = new Point(LeftColumnWidth, rightColumnTop);
                    // A column other than 0 or 1 still has its height and anchor set but is never
                    // added.
                    control.Width = this.ClientSize.Width - LeftColumnWidth;
                    rightColumnTop += RowHeight;
                    this.Controls.Add(control);
                    this.VerticalScroll.Maximum = this.PreferredSize.Height;
                    this.VerticalScroll.LargeChange = this.ClientSize.Height;
                    this.VerticalScroll.SmallChange = RowHeight;
                    rightColumnCount++;
                    break;
            }
        }

        public void Clear()
        {
            this.Controls.Clear();
            leftColumnTop = 0;
            rightColumnTop = 0;
            rightColumnCount = 0;
            leftColumnCount = 0;
        }
    }
}
