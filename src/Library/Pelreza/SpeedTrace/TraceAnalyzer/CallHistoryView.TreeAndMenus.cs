/*
 * Shows a call history as a virtual tree of TraceNode rows, with a chart, menus and summary labels
 * around it. At the top level, myTree_GetChildren returns the bound ArrayList, sorted by
 * myTraceNodeComparer, whose column and direction are set in myTree_SortColumnChanged. Expanding a
 * row walks upward through its callers, one row per level. myTree_GetCellData turns each node into
 * column text, and the text copy reuses it. Resizes are debounced through _sizeTimer before the
 * chart panel is laid out and redrawn. SetOutputData binds the data and decides whether the CPU
 * time columns are present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ChartDirector;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.SpeedTrace.Analysis;
using Pelreza.SpeedTrace.Analysis.TraceInfo.HierarchicalInfo;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallHistoryView  : DockContent, IAnalysisView
    {
        /// <summary>
        /// Fills the summary labels from the row count of the bound list and the precomputed
        /// _avgTotal, _sigmaTotal, _avgOwn and _sigmaOwn tick values, using ClockSpeed and
        /// myViewUnit. It returns quietly when nothing is bound, and any exception is swallowed so
        /// the labels keep their old text.
        /// </summary>
        private void ShowStatistics()
        {

            try
            {
                ArrayList tmp = myTree.DataSource as ArrayList;

                if (tmp == null)
                {
                    return;
                }

                // "N0" adds group separators, e.g. 12345 becomes "12,345" in an en-US culture.
                labelTotalCount.Text = tmp.Count.ToString("N0");
                // The double averages are cast to long, so fractional ticks are truncated before
                // formatting.
                labelAvgValueTotalTime.Text = FormMain.GetTimeSpanValueByTicks((long)_avgTotal, ClockSpeed, myViewUnit);
                labelSigmaTotalTime.Text = FormMain.GetTimeSpanValueByTicks((long)_sigmaTotal, ClockSpeed, myViewUnit);
               
                
                labelAvgValueOwnTime.Text = FormMain.GetTimeSpanValueByTicks((long)_avgOwn, ClockSpeed, myViewUnit);
                labelSigmaOwnTime.Text = FormMain.GetTimeSpanValueByTicks((long)_sigmaOwn, ClockSpeed, myViewUnit);

                // This method only hides the own-time labels when MainClass.GetTrace is false; it
                // does not make them visible again.
                if (MainClass.GetTrace == false)
                {
                    labelAvgValueOwnTime.Visible = false;
                    labelSigmaOwnTime.Visible = false;
                    labelTextSigmaOwnTime.Visible = false;
                    labelTextAvgOwnTime.Visible = false;
                }
            }
            catch
            {
            }


        }

        /// <summary>
        /// Supplies child rows to the virtual tree on demand. The root row (empty path) gets the
        /// whole bound list. Any other row gets its node's Parent as its only child, so expanding a
        /// function shows its caller, then the caller's caller, and so on.
        /// </summary>
        private void myTree_GetChildren(object sender, GetChildrenEventArgs e)
        {
            try
            {
                // An empty list is set first, so every early return leaves the row with no
                // children rather than a null list.
                e.Children = new ArrayList();
                if (e.Row.Path.Count == 0)
                {
                    ArrayList toReturn = myTree.DataSource as ArrayList;

                    if (toReturn == null)
                    {
                        return;
                    }

                    if (myTraceNodeComparer.SortColumn != null)
                    {
                        // The comparer's SortColumn is only non-null after
                        // myTree_SortColumnChanged has run, so an unsorted tree shows the list in
                        // its bound order.
                        toReturn = TraceView.OptimizedArrayListSort(toReturn, myTraceNodeComparer);
                    }

                    e.Children = toReturn;
                }
                else
                {
                    TraceNode rowItem = e.Row.Item as TraceNode;
                    // A node called directly from TraceNodeRoot has no caller worth showing, which
                    // ends the upward chain. Example: for A called by B, and B called by the root,
                    // expanding A shows B, and B then has no children.
                    if (rowItem == null || rowItem.Parent == TraceNodeRoot)
                        return;


                    ArrayList tmpList = new ArrayList();

                    if (rowItem.Parent != null)
                    {
                        tmpList.Add(rowItem.Parent);
                    }

                    e.Children = tmpList;

                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Produces the value, format and style of one cell, choosing by column.
        /// menuItem_EditCopy_Click also passes this method as a callback, so copied text matches
        /// what is displayed.
        /// </summary>
        private void myTree_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                TraceNode rowItem = e.Row.Item as TraceNode;

                if (rowItem == null)
                {
                    return;
                }

                // The ID and PositionStart columns both show the node's start position.
                if (e.Column == ID)
                {
                    e.CellData.Value = rowItem.IDStart;
                    e.CellData.Format = "N0";
                }
                else if (e.Column == PositionStart)
                {
                    e.CellData.Value = rowItem.IDStart;
                    e.CellData.Format = "N0";
                }
                else if (e.Column == PositionEnd)
                {
                    // An end position of 0 is treated as absent, and the cell stays empty.
                    if (rowItem.IDEnd != 0)
                    {
                        e.CellData.Value = rowItem.IDEnd;
                        e.CellData.Format = "N0";
                    }
                }
                else if (e.Column == AbsoluteTime)
                {
                    e.CellData.Value = rowItem.AbsoluteStartTime;
                    e.CellData.Format = "HH:mm:ss.fffffff";
                }
                else if (e.Column == AbsoluteEndTime)
                {
                    DateTime start = rowItem.AbsoluteEndTime;
                    // DateTime.MaxValue stands for a missing end time, so only real end times are
                    // shown.
                    if (start < DateTime.MaxValue)
                    {
                        e.CellData.Value = start;
                        e.CellData.Format = "HH:mm:ss.fffffff";
                    }
                }

                else if (e.Column == InstanceID)
                {
                    long i = rowItem.InstanceID;
                    // InstanceID is turned into text here, instead of using a numeric value with a
                    // Format as the ID columns do.
                    e.CellData.Value = i.ToString("N0");
                }
                else if (e.Column == columnTraceInfo)
                {
                    string traceinfo = FormMain.GetTraceInfo(rowItem.RawData.ThreadID);

                    e.CellData.Value = traceinfo;

                    // The style is applied after the value is set, using the same event args.
                    FormMain.SetTraceInfoStyle(e);
                }
                else if (e.Column == RelativeTime)
                {
                    long start = rowItem.RawData.RelativeStartTimeStamp;

                    // Relative timestamps are raw ticks, turned into text with ClockSpeed.
                    e.CellData.Value = TraceData.GetTimeString(start, ClockSpeed);
                }


                else if (e.Column == RelativeEndTime)
                {
                    long end = rowItem.RawData.RelativeEndTimeStamp;

                    e.CellData.Value = TraceData.GetTimeString(end, ClockSpeed);
                }

                else if (e.Column == Function)
                {
                    // The root node shows TitleText instead of a function name.
                    if (rowItem != TraceNodeRoot)
                    {
                        FormMain.SetRichFormatText(e, rowItem);
                        e.CellData.Value = rowItem.Name;
                    }
                    else
                    {
                        e.CellData.Value = TitleText;
                    }
                }
                else if (e.Column == FunctionArguments)
                {
                    // Arguments appear when argument access is enabled in the first target
                    // process's callback settings, or when the node already carries argument text.
                    // The result column below follows the same rule.
                    if (MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessArguments.Enabled || !string.IsNullOrEmpty(rowItem.FunctionArgumentsAsText))
                        e.CellData.Value = rowItem.FunctionArgumentsAsText;
                }
                else if (e.Column == FunctionResult)
                {
                    if (MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessReturnValue.Enabled || !string.IsNullOrEmpty(rowItem.FunctionResultAsText))
                        e.CellData.Value = rowItem.FunctionResultAsText;
                }
                else if (e.Column == Thread)
                {
                    e.CellData.Value = rowItem.RawData.ThreadID;

                    // Thread ID 0 is shown as the word "Trace" instead of a number.
                    if (rowItem.RawData.ThreadID == 0)
                    {
                        e.CellData.Value = "Trace";
                    }
                }
                else if (e.Column.Name == "TotalTime")
                {
                    bool delta = false;

                    // GetTotal reports through delta. When it comes back false, the time is still
                    // shown, but drawn gray on white.
                    long ticks = rowItem.GetTotal(ref delta);

                    string valStr = FormMain.GetTimeSpanValueByTicks(ticks, ClockSpeed, myViewUnit);

                    e.CellData.Value = valStr;

                    if (!delta)
                    {
                        // The even and odd styles each get their own copy, so the two do not share
                        // one Style instance.
                        Style _style = new Style();
                        _style.ForeColor = Color.Gray;
                        _style.BackColor = Color.White;

                        e.CellData.EvenStyle = new Style(_style);
                        e.CellData.OddStyle = new Style(_style);
                    }
                }
                else if (e.Column.Name == "OwnTime")
                {
                }
                else if (e.Column == Parent)
                {
                    e.CellData.Value = rowItem != TraceNodeRoot ? rowItem.Parent.Name : TitleText;
                }
                else if (e.Column == columnAccumulatedCPUTime)
                {
                    long ticks = rowItem.AccumulatedCPUTime;

                    // CPU times of zero or less are left blank instead of showing a zero duration.
                    if (ticks > 0)
                    {
                        long clockSpeed = ClockSpeed;

                        string valStr = FormMain.GetTimeSpanValueByTicks(ticks, clockSpeed, myViewUnit);

                        e.CellData.Value = valStr;
                    }
                }
                else if (e.Column == columnCPUTime)
                {
                    long ticks = rowItem.CPUTime;

                    if (ticks > 0)
                    {
                        long clockSpeed = ClockSpeed;

                        string valStr = FormMain.GetTimeSpanValueByTicks(ticks, clockSpeed, myViewUnit);

                        e.CellData.Value = valStr;
                    }
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
            finally
            {
                // This runs even after an early return or an exception. Any style still without a
                // font gets Tree.Font, so cells and selected rows draw in the tree's font. The two
                // selected-row styles belong to the whole tree, so in practice they are filled
                // once.
                if (e.CellData.EvenStyle.Font == null)
                {
                    e.CellData.EvenStyle.Font = Tree.Font;
                }
                if (e.CellData.OddStyle.Font == null)
                {
                    e.CellData.OddStyle.Font = Tree.Font;
                }
                if (Tree.RowSelectedStyle.Font == null)
                {
                    Tree.RowSelectedStyle.Font = Tree.Font;
                }
                if (Tree.RowSelectedUnfocusedStyle.Font == null)
                {
                    Tree.RowSelectedUnfocusedStyle.Font = Tree.Font;
                }
            }
        }
        /// <summary>
        /// Copies the tree's sort column and direction into myTraceNodeComparer, which
        /// myTree_GetChildren reads the next time it fetches the root list.
        /// </summary>
        private void myTree_SortColumnChanged(object sender, EventArgs e)
        {

            try
            {
                Column sortCol = myTree.SortColumn;
                if (sortCol == null)
                {
                    return;
                }

                // Descending is stored as -1; any other direction is stored as 1.
                myTraceNodeComparer.SortDirection = myTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;

                // InstanceID, RelativeTime and RelativeEndTime are all sorted through the ID
                // column's name, so these three orders follow the start position.
                if (myTree.SortColumn == InstanceID)
                {
                    sortCol = ID;
                }
                else if (myTree.SortColumn == RelativeTime)
                {
                    sortCol = ID;
                }
                else if (myTree.SortColumn == RelativeEndTime)
                {
                    sortCol = ID;
                }

                myTraceNodeComparer.SortColumn = sortCol.Name;
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Show in trace view and Show stack need exactly one selected row. They are disabled for
        /// zero selections and for several.
        /// </summary>
        private void contextMenuStripTree_Opening(object sender, CancelEventArgs e)
        {
            if (myTree.SelectedItems.Count == 1)
            {
                showInTraceViewToolStripMenuItem.Enabled = true;
                showStackToolStripMenuItem.Enabled = true;
            }
            else
            {
                showInTraceViewToolStripMenuItem.Enabled = false;
                showStackToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// A left click in pointer mode turns the mouse position into an x-axis value by linear
        /// interpolation across the plot area. Example: axis 0 to 1000, plot width 500, mouse 125
        /// px in gives 0 + 125/500 × 1000 = 250. That value becomes the mark point, clears the
        /// selected offsets, drives the stack lookup, and triggers a redraw.
        /// </summary>
        private void winChartViewer1_MouseClick(object sender, MouseEventArgs e)
        {

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (_pointerPb.Checked)
            {

                // Get the x-value of the point nearest to the mouse
                int mouseIndex = winChartViewer1.PlotAreaMouseX - _plotArea.Left;

                // Clicks left of the plot area are ignored.
                if (mouseIndex < 0)
                {
                    return;
                }

                XYChart c = winChartViewer1.Chart as XYChart;
                double xValue = c.xAxis().getMinValue() + (double)mouseIndex / (double)_plotArea.Width * (c.xAxis().getMaxValue() - c.xAxis().getMinValue());

                CurrentStackViewerMarkPoint = xValue;

                if (CurrentSelectedStackViewerOffsets.Count != 0)
                {
                    CurrentSelectedStackViewerOffsets.Clear();
                }

         
                try
                {

                    // ShowStack gets the truncated long value, while the main form receives the
                    // exact double.
                    ShowStack((long)xValue);
                    FormMain.Instance.SetCurrentStackData(xValue);

                    DrawChart(winChartViewer1);
                }
                catch
                {
                }
            }


        }

        private void ShowStack(long x)
        {
            FormMain.Instance.GetNextTraceNodeAfterPosition(x, CurrentTpi);
        }

        /// <summary>
        /// Debounces resizing. Each size change throws away the pending timer and starts a new 100
        /// ms one, so a burst of resizes runs the layout only once. Other methods call this with
        /// null arguments to force a layout pass.
        /// </summary>
        private void CallHistoryView_SizeChanged(object sender, EventArgs e)
        {

            if (_sizeTimer != null)
            {
                _sizeTimer.Dispose();
            }

            _sizeTimer = new Timer() { Interval = 100 };
            _sizeTimer.Start();
            _sizeTimer.Tick += DoView_SizeChanged;
            
        }


        /// <summary>
        /// Runs the layout once per timer. It detaches, stops and disposes the timer first, so the
        /// timer cannot fire again. It then sizes the tree to leave 60 px below it, and lays out
        /// the chart unless the view is at minimum size or has zero width.
        /// </summary>
        private void DoView_SizeChanged(object sender, EventArgs e)
        {

            _sizeTimer.Tick -= DoView_SizeChanged;

            _sizeTimer.Stop();
            _sizeTimer.Dispose();

            myTree.UpdateColumnCustomizeForm();

            myTree.Height = Height - myTree.Top - 60;

            if (Size == MinimumSize || Size.Width == 0)
            {
                return;
            }

            // Layout is suspended on the outer controls first and resumed in reverse order below,
            // so the chart controls reflow together.
            ControlUtilities.Suspend(tabPageChartTimeAxis);
            tabPageChartTimeAxis.SuspendLayout();

            panel1.SuspendLayout();
            winChartViewer1.SuspendLayout();
            winViewPortControl1.SuspendLayout();
            
            // we need some height to show the viewports
            bool showViewPorts = panel1.Height > 220;

            winViewPortControl1.Visible = showViewPorts;
            int viewportHeight = showViewPorts ? winViewPortControl1.Height : 0;

            winViewPortControl1.Top = panel1.Height - 2 - viewportHeight;
            winViewPortControl1.Left = panel1.Left;
            winViewPortControl1.Width = panel1.Width;


            if (winChartViewer1.Width != panel1.Width)
                winChartViewer1.Width = panel1.Width;

            int chartHeight = panel1.Height - viewportHeight - 10;

            if (winChartViewer1.Height != chartHeight)
                winChartViewer1.Height = chartHeight;

            // The plot width never drops below 200. For example, panel1.Right = 250 gives 160,
            // which becomes 200.
            _chartWidth = Math.Max(200, (panel1.Right - 80) - 10);
            _chartHeight = (winChartViewer1.Height) - 110;

            if (_chartHeight > 180)
            {
                _showLegend = true;
            }
            else
            {
                _showLegend = false;
            }

            winViewPortControl1.ResumeLayout();
            winChartViewer1.ResumeLayout();
            panel1.ResumeLayout();
            
            tabPageChartTimeAxis.ResumeLayout();

            ControlUtilities.Resume(tabPageChartTimeAxis);

            RefreshChart(sender, e);
        }

      
        #region menu items
        /// <summary>
        /// The hard cast throws when the selection is not a TraceNode, and the catch sends that to
        /// FormMain.HandleException.
        /// </summary>
        private void menuItem_ShowInTraceView_Click(object sender, EventArgs e)
        {
            try
            {

                TraceNode tn = (TraceNode)myTree.SelectedItem;

                if (tn == null)
                {
                    return;
                }

                MainClass.FormMain.ShowTraceView(tn);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// The column list passed is empty, and myTree_GetCellData is supplied as the source of the
        /// cell text.
        /// </summary>
        private void menuItem_EditCopy_Click(object sender, EventArgs e)
        {
            
            List<Column> list = new List<Column>();
            
            TraceView.CopyRowsAsText<TraceNode>(myTree, list, _progressHandlers, _wasCanceledHandlers, this.myTree_GetCellData);
        }

        /// <summary>
        /// Copies nothing unless the selected item is a TraceNode.
        /// </summary>
        private void copyFunctionNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TraceNode tn = myTree.SelectedItem as TraceNode;

            if(tn!=null)
                Clipboard.SetText(tn.Name);
        }

        /// <summary>
        /// Does the same as the Show in trace view menu item.
        /// </summary>
        private void myTree_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                TraceNode tn = (TraceNode)myTree.SelectedItem;

                if (tn == null)
                {
                    return;
                }


                MainClass.FormMain.ShowTraceView(tn);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Because children here are callers, expanding all children opens the whole caller chain
        /// of every selected row. The row itself is also set to expanded.
        /// </summary>
        private void menuItemExpandAllChildren_Click(object sender, EventArgs e)
        {
            try
            {
                this.SuspendLayout();
                foreach (Row r in myTree.SelectedRows)
                {
                    r.ExpandChildren(true);
                    r.Expanded = true;
                }
                this.ResumeLayout(true);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        private void menuItemCollapseAllChildren_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (Row r in myTree.SelectedRows)
                {
                    r.CollapseChildren(true);
                    r.Expanded = false;
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
        #endregion
        private void CallHistoryView_DockStateChanged(object sender, EventArgs e)
        {
            myTree.UpdateColumnCustomizeForm();
        }
        /// <summary>
        /// The layout is forced directly with null arguments instead of waiting for the resize
        /// timer. Then the chart is refreshed and its tab selected.
        /// </summary>
        private void linkLabelShowChart_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CallHistoryView_SizeChanged(null, null);
            RefreshChart(sender, e);
            tabControlConfiguration.SelectedTab = tabPageChartTimeAxis;
        }

        /// <summary>
        /// A null node is passed when the selection is not a TraceNode.
        /// </summary>
        private void showFunctionDetailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormMain.Instance.ShowFunctionDetails(myTree.SelectedItem as TraceNode);
        }

        /// <summary>
        /// An empty box becomes "0", which parses and passes. Any text that does not parse cancels
        /// validation, so focus stays in the box, and an error is shown on toolStrip1. Parsing uses
        /// the current culture.
        /// </summary>
        private void toolStripTextBoxThreshold_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

            double d;

            if (string.IsNullOrEmpty(toolStripTextBoxThreshold.Text))
            {
                toolStripTextBoxThreshold.Text = "0";
            }

            if (double.TryParse(toolStripTextBoxThreshold.Text, out d) )
            {
                e.Cancel = false;                
                errorProvider1.SetError(toolStrip1, string.Empty);
                return;
            }
           
            e.Cancel = true;
            errorProvider1.SetError(toolStrip1, "Total time must be numeric!");      
        }

        /// <summary>
        /// Does nothing when no method IDs are chosen. Otherwise the main form opens a call history
        /// view for those IDs.
        /// </summary>
        protected virtual void toolStripButtonApplyFilter_Click(object sender, EventArgs e)
        {
            if (this.MethodIds.Count == 0)
            {
                return;
            }

            MainClass.FormMain.ShowCallHistoryView(this.MethodIds);
        }

        /// <summary>
        /// Builds a block manager for the trace output at the given path. It returns null when no
        /// output is found, or when any step throws, for example when TraceOutput2TPI has no entry
        /// for the output. The manager works on a clone of the profile info, not the instance in
        /// the dictionary. The progress and cancel handlers are attached before it is returned.
        /// </summary>
        private CallHistoryBlockManager CreateHistoryManager(string fullPathPrf, string simplifyRules)
        {
            try
            {
                int counter;

                TraceOutput to = MainClass.FindOutputByPath(fullPathPrf);

                if (to == null)
                {
                    return null;
                }

                // Only the format is kept from GetTraceFormat; the counter it returns through out
                // is not used.
                TraceProfileInfo tpi = MainClass.TraceOutput2TPI[to].Clone();

                var _callHistoryManager = new CallHistoryBlockManager(tpi)
                {
                    FormatOfTrace = TraceProcessor.GetTraceFormat(to, out counter),
                    SimplifyRules = simplifyRules
                };

                _callHistoryManager.LoadProgress += _progressHandlers;
                _callHistoryManager.WasCanceled += _wasCanceledHandlers;

                Enabled = true;

                return _callHistoryManager;
            }
            catch
            {
                return null;
            }

        }


        /// <summary>
        /// Reads the chosen percentage type, then puts the combo text back to TitleText. The
        /// handler is detached around that reset so setting Text cannot run this method again.
        /// </summary>
        private void toolStripComboBoxCallHistory_SelectedIndexChanged(object sender, EventArgs e)
        {
            string percentageType = toolStripComboBoxCallHistoryType.Text;

            toolStripComboBoxCallHistoryType.SelectedIndexChanged -= toolStripComboBoxCallHistory_SelectedIndexChanged;
            toolStripComboBoxCallHistoryType.Text = TitleText;
            toolStripComboBoxCallHistoryType.SelectedIndexChanged += toolStripComboBoxCallHistory_SelectedIndexChanged;

            MainClass.FormMain.ShowPercentages(myTree.DataSource as ArrayList, percentageType);
        }

        /// <summary>
        /// Opens the trace for the single position IDStart..IDStart and shows the stack of the
        /// first event starting exactly there. Nothing happens when no event matches.
        /// </summary>
        private void showStackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TraceNode tn = myTree.SelectedItem as TraceNode;

            if (tn == null)
            {
                return;
            }

            long start = tn.IDStart;
            long end = start;

            Pelreza.SpeedTrace.Analysis.Trace tr = TraceResult.OpenTrace(tn.TraceProfilerInfo.TraceFileFullPath, start, end);

            foreach (TraceEventNode node in tr.GetTraceEvents())
            {
                if (node.StartPosition == start)
                {
                    ViewStack(tn, node);
                    break;
                }
            }

        }

        /// <summary>
        /// Turns a newline-separated stack string into a parent chain starting at the selected
        /// method. Each line becomes the Parent of the node before it, and blank lines are skipped.
        /// If any line does not resolve to a method ID, the raw stack text is shown in a message
        /// box instead of the viewer.
        /// </summary>
        private void ViewStack(TraceNode tn, TraceEventNode node) 
        {
            string[] stack = node.Stack.Split(new char[] { '\n' });

            CallTreeNode ctn = new CallTreeNode()
            {
                TraceProfilerInfo = tn.TraceProfilerInfo,
                RawData = { MethodId = tn.RawData.MethodID }
            };

            CallTreeNode first = ctn;
            TraceProfileInfo tpi = tn.TraceProfilerInfo;
            bool warn = false;

            foreach (string s in stack)
            {
                // Lines are split on '\n' only, so a trailing '\r' from CRLF text is removed here.
                string func = s.TrimEnd(new char[] { '\r'});

                if (func.Length == 0)
                {
                    continue;
                }

                // An ID of 0 is treated as an unresolved name.
                uint methodId = tpi.MethodTable.GetIDByName(func, true, false);

                if (methodId == 0)
                {
                    warn = true;
                }

                CallTreeNode ctnInner = new CallTreeNode()
                {
                    RawData = { MethodId = methodId },
                    TraceProfilerInfo = tpi
                };

                // Example: selected A with stack "B\r\nC" gives A.Parent = B and B.Parent = C. C
                // then gets an empty node as its Parent before display.
                first.Parent = ctnInner;
                first = ctnInner;

            }

            if (warn)
            {
                DialogResult dr = MessageBox.Show(this, node.Stack);
                return;
            }

            first.Parent = new CallTreeNode();

            StackViewer sv = new StackViewer();

            sv.ShowStack(ctn, true);

            sv.ShowDialog();

        }


        /// <summary>
        /// Scales the tree by the zoom factor, and sizes the summary table's columns and rows from
        /// the zoom and the screen DPI relative to 96. Example: zoom 1.25 at 144 DPI (factor 1.5)
        /// gives columns 375 px and rows 56 px (56.25 truncated).
        /// </summary>
        internal void ScaleTree(double percentageZoom)
        {

            double originalDPI = 1.0;
         
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                originalDPI = graphics.DpiY / 96f;
            }

            myTree.ScaleTree((float)percentageZoom);

            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel1.Font = myTree.Font;
            foreach (ColumnStyle cs in tableLayoutPanel1.ColumnStyles)
            {
                cs.Width = (int)(200 * percentageZoom *  originalDPI);
            }

            foreach (RowStyle rs in tableLayoutPanel1.RowStyles)
            {
                rs.Height = (int)(30 * percentageZoom *  originalDPI);
            }

            tableLayoutPanel1.ResumeLayout();
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            myTree.SelectAllRows();
        }

        /// <summary>
        /// Opening the chart tab only lays out and refreshes the chart when the data is not yet
        /// loaded.
        /// </summary>
        private void tabControlConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlConfiguration.SelectedTab.Name == "tabPageChartTimeAxis") 
            {
                if (IsDataLoaded())
                {
                    return;
                }

                CallHistoryView_SizeChanged(null, null);
                RefreshChart(sender, e);
            }
        }

        /// <summary>
        /// True only when both are present and there is one timestamp for each row of the data
        /// source.
        /// </summary>
        private bool IsDataLoaded()
        {
            if (myDataSource == null || _timeStamps == null)
            {
                return false;
            }

            return myDataSource.Count == _timeStamps.Length;
        }

        /// <summary>
        /// Derived views can override this. It is the window title, the label of the root node and
        /// the text the type combo is reset to.
        /// </summary>
        protected virtual string TitleText
        {
            get
            {
                return "Functions";
            }
        }

        /// <summary>
        /// Falls back to "Call History" while no non-empty text has been set.
        /// </summary>
        public override string Text
        {
            get
            {
                if (!string.IsNullOrEmpty(base.Text))
                {
                    return base.Text;
                }

                return "Call History";
            }
            set
            {
                base.Text = value;
            }
        }

        protected virtual string ViewName
        {
            get
            {
                return "CallHistoryView";
            }
        }

        private void SetTitle()
        {
            this.Text = TitleText;
        }

        /// <summary>
        /// Only the Function column's auto-size policy is changed.
        /// </summary>
        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
            Function.AutoSizePolicy = policy;
        }

        /// <summary>
        /// Replaces the comparer, which drops any sort, and unbinds the tree only when data was
        /// bound. Data and the block manager are also released.
        /// </summary>
        public void CleanUp(bool all)
        {

            try
            {
                myTraceNodeComparer = new TraceNodeComparer();

                if (myDataSource != null)
                {
                    myDataSource = null;
                    myTree.DataSource = null;
                    myTree.UpdateRows();
                }

                Data = null;

                _callHistoryBlockManager = null;
            }
            catch (Exception e)
            {
                FormMain.HandleException(e);
            }
        }

        /// <summary>
        /// Binds the call history list, fills the drop-down and forces a layout. It then shows the
        /// CPU time columns only when tracing is on and the first target process records CPU times.
        /// When no trace output is found it returns before that step, and the column set stays as
        /// it was.
        /// </summary>
        public virtual void SetOutputData(AnalyzedData data, bool doEverything)
        {

            Data = data;
            this.myDataSource = data.CallHistory;
            this.myTree.DataSource = this.myDataSource;

            FillDropDownList();

            CallHistoryView_SizeChanged(null, null);

            bool recordCPUTimes = false;

            // CurrentTraceOutput takes precedence; otherwise the output is looked up by
            // MainClass.FileName.
            TraceOutput to = CurrentTraceOutput ?? MainClass.FindOutputByPath(MainClass.FileName);

            if (to == null)
            {
                return;
            }

            ProjectTargetComputerTargetProcessAdvanced advanced = to.Project.TargetComputer[0].TargetProcess[0].Advanced;

            // A missing RecordCPUTimes setting counts as disabled.
            if (advanced.RecordCPUTimes != null)
            {
                if (advanced.RecordCPUTimes.Enabled)
                {
                    recordCPUTimes = true;
                }
            }

            if (!MainClass.GetTrace || !recordCPUTimes)
            {
                columnAccumulatedCPUTime.Active = false;
                columnCPUTime.Active = false;

                if (myTree.Columns.Contains(columnAccumulatedCPUTime))
                {
                    myTree.Columns.Remove(columnAccumulatedCPUTime);
                }

                if (myTree.Columns.Contains(columnCPUTime))
                {
                    myTree.Columns.Remove(columnCPUTime);
                }
            }
            else
            {
                // The Contains checks keep repeated calls from adding or removing a column twice.
                if (!myTree.Columns.Contains(columnAccumulatedCPUTime))
                {
                    myTree.Columns.Add(columnAccumulatedCPUTime);
                }

                if (!myTree.Columns.Contains(columnCPUTime))
                {
                    myTree.Columns.Add(columnCPUTime);
                }
            }
        }
    }
}
