/*
 * Stacks child controls in two columns of fixed-height rows inside a scrollable, double-buffered
 * panel. AddControl places each control at the next row offset of its column and updates the
 * vertical scroll range. GetControlFromPosition finds controls by child index, so it relies on
 * callers adding column 0 and column 1 controls alternately. Clear empties the panel and resets
 * the row state so new rows start again at the top.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TAControlLibrary.TimeLineControls.Threads
{
    public class TableLayoutPanelEx : Panel
    {
        /// <summary>
        /// Vertical spacing between rows, read by AddControl when a control is added, so changing
        /// it later leaves controls already placed where they are.
        /// </summary>
        int rowHeight = 50;
        /// <summary>
        /// Y offsets for the next control of column 0 and column 1; each advances by RowHeight per
        /// add.
        /// </summary>
        int currentChartRow = 0;
        int currentLabelRow = 0;
        int labelRowsCount = 0;
        int chartRowsCount = 0;

        public TableLayoutPanelEx()
        {
            Pelreza.Common.ControlUtilities.SetDoubleBuffered(this);
            int width = SystemInformation.VerticalScrollBarWidth;
            // Right padding equal to the scrollbar width keeps content clear of the vertical
            // scrollbar.
            Padding = new Padding(0, 0, width, 0);
        }

        /// <summary>
        /// Fixed at 75; this is the x offset of column 1 and is also subtracted in ChartWidth.
        /// </summary>
        public static int LabelWidth
        {
            get
            {
                return 75;
            }
            set
            {

            }
        }

        public int RowHeight
        {
            get
            {
                return rowHeight;
            }
            set
            {
                rowHeight = value;
            }
        }

        public int ChartWidth
        {
            get
            {
                // For example, a 600-pixel client width gives 600 - 75 - 30 = 495.
                return ClientSize.Width - LabelWidth - 30;
            }
        }

        /// <summary>
        /// Returns the current number of rows in this instance.
        /// Reflects the maximum number of chart and label rows.
        /// </summary>
        public int RowCount
        {
            get
            {
                return Math.Max(chartRowsCount, labelRowsCount);
            }
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            // Only vertical scroll events reach the base handler, and the scroll value is then set
            // from NewValue.
            if (se.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                base.OnScroll(se);
                VerticalScroll.Value = se.NewValue;
            }
        }

        public Control GetControlFromPosition(int c, int r)
        {
            switch (c)
            {
                case 0:
                    // Row r maps to child index 2r for column 0 and 2r + 1 for column 1; for
                    // example r = 2 gives indices 4 and 5, and null is returned when that index is
                    // past the last child.
                    if (2 * r > (Controls.Count - 1))
                    {
                        return null;
                    }
                    else
                    {
                        return Controls[2 * r];
                    }
                case 1:
                    if (1 + 2 * r > (Controls.Count - 1))
                    {
                        return null;
                    }
                    else
                    {
                        return Controls[1 + 2 * r];
                    }
                default:
                    throw new NotSupportedException();
            }
        }

        public void AddControl(Control control, int c)
        {
            control.Height = RowHeight;
            control.Dock = DockStyle.None;
            control.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            switch (c)
            {
                case 0:
                    control.Location = new Point(0, currentChartRow);
                    control.Height = control.Height - 10;//create a gap between all charts
                    currentChartRow += RowHeight;
                    // After each add, the scroll maximum follows the preferred height, a page
                    // equals the visible height and a small step is one row.
                    Controls.Add(control);
                    //vertical scroll notification
                    VerticalScroll.Maximum = PreferredSize.Height;
                    VerticalScroll.LargeChange = ClientSize.Height;
                    VerticalScroll.SmallChange = RowHeight;
                    chartRowsCount++;
                    break;
                case 1:
                    // Column 1 starts at LabelWidth and takes the rest of the client width at add
                    // time; with Left and Top anchoring it keeps that width when the panel
                    // resizes.
                    control.Location = new Point(LabelWidth, currentLabelRow);
                    control.Width = ClientSize.Width - LabelWidth;
                    currentLabelRow += RowHeight;
                    Controls.Add(control);
                    //vertical scroll notification
                    VerticalScroll.Maximum = PreferredSize.Height;
                    VerticalScroll.LargeChange = ClientSize.Height;
                    VerticalScroll.SmallChange = RowHeight;
                    labelRowsCount++;
                    break;
                // Any other column index is ignored here, whereas GetControlFromPosition throws
                // for it.
                default:
                    break;
            }
        }

        public void Clear()
        {
            // Resetting the offsets and counts makes new rows begin at y = 0 and RowCount start
            // again from zero.
            Controls.Clear();
            currentChartRow = 0;
            currentLabelRow = 0;
            labelRowsCount = 0;
            chartRowsCount = 0;
        }
    }
}
