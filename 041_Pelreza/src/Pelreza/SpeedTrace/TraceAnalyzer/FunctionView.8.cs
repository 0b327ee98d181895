/*
 * Colours and formats the cells of the function tree, supplies a cached bold font and opens the
 * detail pane or shows session messages from menu clicks. When a comparison file is loaded,
 * ApplyCellStyles replaces each compared column's value with the change from the comparison run,
 * painting increases red and decreases green. Without that data it hands the cell to
 * ApplyStatisticStyles, which does the same for two columns matched by name using the node's own
 * TimeDelta. StyleRow separately makes group and proxy rows bold and greys them. The click
 * handlers pass any exception to MainForm.LogException instead of letting it leave the handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TraceViewer;

using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Both red and green styles are copied from the cell's current even and odd styles, so
        /// only the fore colour changes and the row's alternating background stays. In compare mode
        /// only the six listed columns are rewritten; any other column keeps the value and style it
        /// came with, apart from the final override below.
        /// </summary>
        private void ApplyCellStyles(Infralution.Controls.VirtualTree.GetCellDataEventArgs args, CallNode2 node)
        {
            Infralution.Controls.VirtualTree.CellData cellData = args.CellData;
            Infralution.Controls.Style worseEven = new Infralution.Controls.Style(cellData.EvenStyle);
            Infralution.Controls.Style worseOdd = new Infralution.Controls.Style(cellData.OddStyle);
            worseEven.ForeColor = Color.Red;
            worseOdd.ForeColor = Color.Red;
            Infralution.Controls.Style betterEven = new Infralution.Controls.Style(cellData.EvenStyle);
            Infralution.Controls.Style betterOdd = new Infralution.Controls.Style(cellData.OddStyle);
            betterEven.ForeColor = Color.Green;
            betterOdd.ForeColor = Color.Green;

            // Comparison data is used only when a compare file is loaded and this node has a match
            // in it; every other cell goes through ApplyStatisticStyles.
            bool compare = Program.CompareFile != null && node.Statistics.Comparison != null;
            if (compare)
            {
                if (args.Column == callsColumn)
                {
                    // Both counts are compared as unsigned values, so both are widened to long
                    // first; otherwise 100 calls now against 150 before would wrap around instead
                    // of giving -50.
                    long difference = (long)node.Statistics.CallCount - (long)node.Statistics.Comparison.Calls;
                    cellData.Value = difference;
                    if (difference > 0L)
                    {
                        cellData.Format = StringTable.ReadString(74703);
                        cellData.EvenStyle = worseEven;
                        cellData.OddStyle = worseOdd;
                    }
                    else if (difference == 0L)
                    {
                        cellData.Format = StringTable.ReadString(56881);
                    }
                    else
                    {
                        cellData.Format = StringTable.ReadString(38993);
                        cellData.EvenStyle = betterEven;
                        cellData.OddStyle = betterOdd;
                    }
                }
                else if (args.Column == callsPercentColumn)
                {
                    // Example: 150 calls now against 100 before gives a difference of 50, drawn
                    // red, and a value of 50 / 100 * 100 = 50.0 percent.
                    long difference = (long)node.Statistics.CallCount - node.Statistics.Comparison.Calls;
                    if (difference > 0L)
                    {
                        cellData.Format = StringTable.ReadString(56866);
                        cellData.EvenStyle = worseEven;
                        cellData.OddStyle = worseOdd;
                    }
                    else if (difference == 0L)
                    {
                        cellData.Format = StringTable.ReadString(56881);
                    }
                    else
                    {
                        cellData.Format = StringTable.ReadString(53436);
                        cellData.EvenStyle = betterEven;
                        cellData.OddStyle = betterOdd;
                    }
                    // The percentage is taken relative to the comparison run's count, not the
                    // current one. With zero comparison calls the double division gives no finite
                    // number, but the block at the end then forces the red style anyway.
                    cellData.Value = (double)difference / (double)node.Statistics.Comparison.Calls * 100.0;
                }
                else if (args.Column == ownTimeColumn)
                {
                    long difference = node.Statistics.OwnTicks - node.Statistics.Comparison.OwnTime;
                    if (difference > 0L)
                    {
                        cellData.Format = StringTable.ReadString(56866);
                        cellData.EvenStyle = worseEven;
                        cellData.OddStyle = worseOdd;
                    }
                    else if (difference == 0L)
                    {
                        cellData.Format = StringTable.ReadString(56881);
                    }
                    else
                    {
                        cellData.Format = StringTable.ReadString(53436);
                        cellData.EvenStyle = betterEven;
                        cellData.OddStyle = betterOdd;
                    }
                    // The absolute time columns pass the difference to FormatTimeRatio together
                    // with the trace's TotalTicks and the percent threshold, while the percent
                    // columns below divide by the comparison value itself.
                    cellData.Value = MainForm.FormatTimeRatio(difference, TotalTicks, percentThreshold);
                }
                else if (args.Column == ownTimePercentColumn)
                {
                    long difference = node.Statistics.OwnTicks - node.Statistics.Comparison.OwnTime;
                    if (difference > 0L)
                    {
                        cellData.Format = StringTable.ReadString(56866);
                        cellData.EvenStyle = worseEven;
                        cellData.OddStyle = worseOdd;
                    }
                    else if (difference == 0L)
                    {
                        cellData.Format = StringTable.ReadString(56881);
                    }
                    else
                    {
                        cellData.Format = StringTable.ReadString(53436);
                        cellData.EvenStyle = betterEven;
                        cellData.OddStyle = betterOdd;
                    }
                    // Own-time change as a percentage of the comparison's own time; 300 ticks now
                    // against 200 before gives 50.0.
                    cellData.Value = (double)difference / (double)node.Statistics.Comparison.OwnTime * 100.0;
                }
                else if (args.Column == methodTimeColumn)
                {
                    long difference = node.Statistics.MethodTicks - node.Statistics.Comparison.MethodTime;
                    if (difference > 0L)
                    {
                        cellData.Format = StringTable.ReadString(56866);
                        cellData.EvenStyle = worseEven;
                        cellData.OddStyle = worseOdd;
                    }
                    else if (difference == 0L)
                    {
                        cellData.Format = StringTable.ReadString(56881);
                    }
                    else
                    {
                        cellData.Format = StringTable.ReadString(53436);
                        cellData.EvenStyle = betterEven;
                        cellData.OddStyle = betterOdd;
                    }
                    cellData.Value = MainForm.FormatTimeRatio(difference, TotalTicks, percentThreshold);
                }
                else if (args.Column == methodTimePercentColumn)
                {
                    long difference = node.Statistics.MethodTicks - node.Statistics.Comparison.MethodTime;
                    if (difference > 0L)
                    {
                        cellData.Format = StringTable.ReadString(56866);
                        cellData.EvenStyle = worseEven;
                        cellData.OddStyle = worseOdd;
                    }
                    else if (difference == 0L)
                    {
                        cellData.Format = StringTable.ReadString(56881);
                    }
                    else
                    {
                        cellData.Format = StringTable.ReadString(53436);
                        cellData.EvenStyle = betterEven;
                        cellData.OddStyle = betterOdd;
                    }
                    // Method-time change as a percentage of the comparison's method time,
                    // following the same rule as the own-time column above.
                    cellData.Value = (double)difference / (double)node.Statistics.Comparison.MethodTime * 100.0;
                }
            }
            else
            {
                ApplyStatisticStyles(args, node.Statistics, TotalTicks, percentThreshold);
            }

            // Runs after every branch and applies to all columns, overriding the colours chosen
            // above. A method with no calls in the comparison run is shown red on every column,
            // and one that had calls there but none now is shown green.
            if (Program.CompareFile != null)
            {
                if (node.Statistics.Comparison != null)
                {
                    if (node.Statistics.Comparison.Calls == 0u)
                    {
                        cellData.EvenStyle = worseEven;
                        cellData.OddStyle = worseOdd;
                    }
                    else if (node.Statistics.CallCount == 0u)
                    {
                        cellData.EvenStyle = betterEven;
                        cellData.OddStyle = betterOdd;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the node's own TimeDelta rather than a comparison run and recognises its two
        /// columns by name, not by column field. Any other column is left untouched. Because
        /// TimeDelta is negated, a negative delta counts as worse and is drawn red.
        /// </summary>
        private static void ApplyStatisticStyles(Infralution.Controls.VirtualTree.GetCellDataEventArgs args, CallStatistics statistics, long totalTicks, double threshold)
        {
            Infralution.Controls.Style worseEven = new Infralution.Controls.Style(args.CellData.EvenStyle);
            Infralution.Controls.Style worseOdd = new Infralution.Controls.Style(args.CellData.OddStyle);
            worseEven.ForeColor = Color.Red;
            worseOdd.ForeColor = Color.Red;
            Infralution.Controls.Style betterEven = new Infralution.Controls.Style(args.CellData.EvenStyle);
            Infralution.Controls.Style betterOdd = new Infralution.Controls.Style(args.CellData.OddStyle);
            betterEven.ForeColor = Color.Green;
            betterOdd.ForeColor = Color.Green;
            string columnName = args.Column.Name;
            if (columnName == StringTable.ReadString(41216))
            {
                long difference = -statistics.TimeDelta;
                if (difference > 0L)
                {
                    args.CellData.Format = StringTable.ReadString(56866);
                    args.CellData.EvenStyle = worseEven;
                    args.CellData.OddStyle = worseOdd;
                }
                else if (difference == 0L)
                {
                    args.CellData.Format = StringTable.ReadString(56881);
                }
                else
                {
                    args.CellData.Format = StringTable.ReadString(53436);
                    args.CellData.EvenStyle = betterEven;
                    args.CellData.OddStyle = betterOdd;
                }
                // The absolute column is scaled against totalTicks through FormatTimeRatio, like
                // the compare-mode time columns.
                args.CellData.Value = MainForm.FormatTimeRatio(difference, totalTicks, threshold);
            }
            else if (columnName == StringTable.ReadString(41578))
            {
                long difference = -statistics.TimeDelta;
                if (difference > 0L)
                {
                    args.CellData.Format = StringTable.ReadString(56866);
                    args.CellData.EvenStyle = worseEven;
                    args.CellData.OddStyle = worseOdd;
                }
                else if (difference == 0L)
                {
                    args.CellData.Format = StringTable.ReadString(56881);
                }
                else
                {
                    args.CellData.Format = StringTable.ReadString(53436);
                    args.CellData.EvenStyle = betterEven;
                    args.CellData.OddStyle = betterOdd;
                }
                // The percent column divides by the node's own MethodTicks. Example: TimeDelta -20
                // with 400 method ticks gives 20 / 400 * 100 = 5.0, drawn red.
                args.CellData.Value = (double)difference / (double)statistics.MethodTicks * 100.0;
            }
        }

        /// <summary>
        /// Builds a new bold font only when none exists yet or the zoom has changed since the last
        /// build, and otherwise returns the same instance. The size is 9 points times the zoom, so
        /// a zoom of 1.25 gives 11.25 points.
        /// </summary>
        private Font BoldFont
        {
            get
            {
                float zoom = (float)MainForm.Instance.PercentageZoom;
                bool isCached = this.cachedFont != null && this.cachedZoom == zoom;
                Font result;
                if (isCached)
                {
                    result = this.cachedFont;
                }
                else
                {
                    this.cachedFont = new Font(StringTable.ReadString(148), 9f * zoom, FontStyle.Bold);
                    this.cachedZoom = zoom;
                    result = this.cachedFont;
                }
                return result;
            }
        }

        /// <summary>
        /// Only rows whose item is a GroupNode or a CallNodeProxy are changed. Both are cast to
        /// CallNode2, so this code requires both types to be CallNode2 subclasses, or the cast
        /// throws.
        /// </summary>
        private void StyleRow(Infralution.Controls.VirtualTree.GetCellDataEventArgs args)
        {
            bool isGroupRow = args.Row.Item is GroupNode || args.Row.Item is CallNodeProxy;
            if (isGroupRow)
            {
                CallNode2 node = (CallNode2)args.Row.Item;
                bool isProxy = args.Row.Item is CallNodeProxy;
                if (isProxy)
                {
                    // A proxy with no children keeps its normal style. A group with no children
                    // goes on and is drawn bold with dark grey text.
                    bool isEmpty = node.Children.Count == 0;
                    if (isEmpty)
                    {
                        return;
                    }
                }
                Infralution.Controls.StyleDelta styleDelta = new Infralution.Controls.StyleDelta();
                styleDelta.Font = this.BoldFont;
                // Only the sort column keeps its normal background; every other cell of a group
                // row gets a light grey one.
                bool isUnsortedColumn = args.Column != args.Row.Tree.SortColumn;
                if (isUnsortedColumn)
                {
                    styleDelta.BackColor = Color.LightGray;
                }
                bool hasNoChildren = node.Children.Count == 0;
                if (hasNoChildren)
                {
                    styleDelta.ForeColor = Color.DarkGray;
                }
                // The delta is layered over both the even and odd styles, so any colours already
                // set for the cell survive unless the delta sets that same property.
                args.CellData.EvenStyle = new Infralution.Controls.Style(args.CellData.EvenStyle, styleDelta);
                args.CellData.OddStyle = new Infralution.Controls.Style(args.CellData.OddStyle, styleDelta);
            }
        }

        private void OnShowDetailClicked(object sender, EventArgs args)
        {
            try
            {
                this.ShowDetailPane();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// The session title is copied even when nothing is selected, and the pane opens either
        /// way. Detail text is replaced only when the selected tree item is a CallNode2.
        /// </summary>
        private void ShowDetailPane()
        {
            detailPane.SessionTitle = session.Title;
            CallNode2 node = ((Infralution.Controls.VirtualTree.VirtualTree)tree).SelectedItem as CallNode2;
            bool hasSelection = node != null;
            if (hasSelection)
            {
                // The display name comes from the shared profile lookup and depends on the current
                // ShowHints and SkipWarnings settings.
                string text = TraceSession2.Clock.ProfileLookup.FormatDisplayName(node.Statistics.Method, MainForm.ShowHints, MainForm.SkipWarnings);
                detailPane.ShowDetail(text);
            }
            bool isHidden = !detailPane.Visible;
            // A hidden pane is shown with this view as owner, and a visible one is only activated;
            // in both cases it is then brought to the front.
            if (isHidden)
            {
                detailPane.Show((IWin32Window)this);
            }
            else
            {
                detailPane.Activate();
            }
            detailPane.BringToFront();
        }

        private void OnSessionInfoClicked(object sender, EventArgs args)
        {
            try
            {
                // When CanPrint returns true the handler ends quietly; the message box appears
                // only when it returns false.
                bool canPrint = this.CanPrint(this.session);
                if (canPrint)
                {
                    return;
                }
                // The box is owned by this view while the detail pane is visible and by the parent
                // control otherwise. The message places the session title between two table
                // strings.
                DialogResult dialogResult = MessageBox.Show(this.detailPane.Visible ? this : base.Parent, StringTable.ReadString(57673) + this.session.Title + StringTable.ReadString(57760), StringTable.ReadString(48976), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private void OnSessionStatusClicked(object sender, EventArgs args)
        {
            try
            {
                // The same pattern as OnSessionInfoClicked, but gated on CanSelect. The message
                // box that follows is built the same way, with the same text and caption.
                bool canSelect = this.CanSelect(this.session);
                if (canSelect)
                {
                    return;
                }
                DialogResult dialogResult = MessageBox.Show(this.detailPane.Visible ? this : base.Parent, StringTable.ReadString(57673) + this.session.Title + StringTable.ReadString(57760), StringTable.ReadString(48976), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }
    }
}
