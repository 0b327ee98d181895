/*
 * Supplies the value and row styles for each cell of the call tree when the virtual tree control
 * asks for them. FillCellData treats the row's item as a TraceViewer.CallNode2. It first picks
 * even and odd styles from the child-row or group-row binding, depending on the row's depth and on
 * its localized and folder flags. It then fills the cell for the requested column, mostly as a
 * time formatted against CurrentTicks and unitMultiplier, or as a whole-number percentage. Then it
 * recolors rows against the comparison baseline and passes the event on to HandleGetCellData.
 */
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Represents a dockable window that shows a hierarchy of calls in tree form.
    /// </summary>
    public partial class CallTreeView : WeifenLuo.WinFormsUI.Docking.DockContent,
        TraceViewer.ITraceView,
        TraceViewer.IContextMenuHandler
    {
        /// <summary>
        /// Handler for the tree's get-cell-data request, called once per visible cell. Every change
        /// it makes goes onto e.CellData, apart from the IsFolder and ColorIndex updates it writes
        /// back to the node.
        /// </summary>
        private void FillCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            try
            {
                // A direct cast, so a row item that is not a CallNode2 throws here, and the catch
                // block below logs it. callRow is non-null only for group nodes, and later it
                // keeps the source file off group rows.
                TraceViewer.CallNode2 visCallInfo = (TraceViewer.CallNode2)(e.Row.Item);
                TraceViewer.GroupNode callRow = e.Row.Item as TraceViewer.GroupNode;

                // Rows above the depth chosen in the spinner take the child-row binding's styles.
                // For example, with the spinner at 2, rows at levels 0 and 1 take this branch. A
                // column with no cell binding borrows the styles of minTimeColumn's binding.
                if (e.Row.Level < depthSpinner.Value)
                {
                    if (childRowBinding.CellBindings[e.Column] == null)
                    {
                        e.CellData.EvenStyle = childRowBinding.CellBindings[minTimeColumn].EvenStyle;
                        e.CellData.OddStyle = childRowBinding.CellBindings[minTimeColumn].OddStyle;
                    }
                    else
                    {
                        e.CellData.EvenStyle = childRowBinding.CellBindings[e.Column].EvenStyle;
                        e.CellData.OddStyle = childRowBinding.CellBindings[e.Column].OddStyle;
                    }
                }
                else
                {
                    // At or below the spinner depth, localized rows that are not folders use the
                    // group-row binding. When the column has no binding, callerColumn's style is
                    // the source.
                    if (visCallInfo.IsLocalized && !visCallInfo.IsFolder)
                    {
                        if (groupRowBinding.CellBindings[e.Column] == null)
                        {
                            // A new Style is built from callerColumn's style so the editable
                            // column's horizontal alignment can be applied without changing the
                            // binding's own style.
                            e.CellData.EvenStyle = new Infralution.Controls.Style(groupRowBinding.CellBindings[callerColumn].Style);
                            if (e.Column == editableColumn)
                            {
                                e.CellData.EvenStyle.HorzAlignment = editableColumn.CellStyle.HorzAlignment;
                            }
                            // Even and odd rows share one style object here, so localized rows do
                            // not alternate colors.
                            e.CellData.OddStyle = e.CellData.EvenStyle;
                        }
                        else
                        {
                            e.CellData.EvenStyle = groupRowBinding.CellBindings[e.Column].Style;
                            e.CellData.OddStyle = e.CellData.EvenStyle;
                        }
                    }
                    else if (visCallInfo.IsFolder)
                    {
                        // Folder rows keep child-row styling only while at least one filter is
                        // active.
                        if (profileState.ActiveFilters.Count > 0)
                        {
                            if (childRowBinding.CellBindings[e.Column] == null)
                            {
                                e.CellData.EvenStyle = childRowBinding.CellBindings[minTimeColumn].EvenStyle;
                                e.CellData.OddStyle = childRowBinding.CellBindings[minTimeColumn].OddStyle;
                            }
                            else
                            {
                                e.CellData.EvenStyle = childRowBinding.CellBindings[e.Column].EvenStyle;
                                e.CellData.OddStyle = childRowBinding.CellBindings[e.Column].OddStyle;
                            }
                        }
                        else
                        {
                            // With no active filters, the folder flag is cleared on the node
                            // itself. The column checks below, which skip folders, then treat this
                            // node as an ordinary call for this cell and for later requests.
                            visCallInfo.IsFolder = false;
                        }
                    }
                }

                if (e.Column == statusColumn)
                {
                    e.CellData.Value = visCallInfo.Status;
                }
                else if (e.Column == editableColumn)
                {
                    e.CellData.Value = visCallInfo.Comment;
                    // A fresh TextBox-based editor is assigned to the editable column each time
                    // one of its cells is filled.
                    editableColumn.CellEditor = new Infralution.Controls.VirtualTree.CellEditor(new System.Windows.Forms.TextBox());
                }
                else if (e.Column == memoryColumn2)
                {
                    // The cell text comes from MainForm.GetWindowTitle, keyed by the node's
                    // NameIndex. The sort-column style is then applied to this cell.
                    string formattedClassString = TraceViewer.MainForm.GetWindowTitle(visCallInfo.Statistics.NameIndex);
                    e.CellData.Value = formattedClassString;
                    TraceViewer.MainForm.ApplySortColumnStyle(e);
                }
                else if (e.Column == lineColumn2)
                {
                    e.CellData.Value = visCallInfo.LineNumber;
                    // When the node's filter has no active entries, its color index is reset to 0
                    // and default formatting is applied. The ColorIndex == 0 branch below then
                    // runs as well.
                    if (visCallInfo.Filter.ActiveCount == 0)
                    {
                        visCallInfo.ColorIndex = 0;
                        TraceViewer.MainForm.FormatCellData(e, visCallInfo);
                    }

                    if (visCallInfo.ColorIndex != 0 && !visCallInfo.IsFolder)
                    {
                        // ColorIndex is 1-based, with 0 meaning no filter color, so it is shifted
                        // down by one to index the active filter entries. For example, a
                        // ColorIndex of 2 reads the active item at index 1.
                        Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry filterState = visCallInfo.Filter.GetActiveItem(visCallInfo.ColorIndex - 1);

                        if (filterState != null)
                        {
                            // Both colors are HTML color strings parsed with
                            // ColorTranslator.FromHtml. If there is no matching entry, the default
                            // formatting is used instead.
                            System.Drawing.Color filterColor = System.Drawing.ColorTranslator.FromHtml(filterState.ColorDisplay);
                            System.Drawing.Color filterBackgroundColor = System.Drawing.ColorTranslator.FromHtml(filterState.BackgroundColorDisplay);

                            // New Style objects are built from the current ones before the colors
                            // change, so the filter colors stay on this cell's styles and leave
                            // alone the styles they were built from.
                            e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                            e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);

                            e.CellData.OddStyle.ForeColor = filterColor;
                            e.CellData.EvenStyle.ForeColor = filterColor;

                            // The background color is applied only when its alpha is 255, that is
                            // fully opaque. Any other alpha keeps the row's existing background.
                            if (filterBackgroundColor.A == System.Byte.MaxValue)
                            {
                                e.CellData.OddStyle.BackColor = filterBackgroundColor;
                                e.CellData.EvenStyle.BackColor = filterBackgroundColor;
                            }
                        }
                        else
                        {
                            TraceViewer.MainForm.FormatCellData(e, visCallInfo);
                        }
                    }
                    else if (visCallInfo.ColorIndex == 0)
                    {
                        TraceViewer.MainForm.FormatCellData(e, visCallInfo);
                    }
                }
                else if (e.Column == calleeColumn)
                {
                    e.CellData.Value = visCallInfo.Method.Signature;
                }
                else if (e.Column == fileColumn)
                {
                    e.CellData.Value = visCallInfo.Method.ClassName;
                }
                else if (e.Column == averageTimeColumn2)
                {
                    // For the tree's root node, the average is read from a clone whose NameIndex
                    // is reset to 0. The node shown in the tree keeps its own NameIndex.
                    if (traceData != null)
                    {
                        if (currentNode == traceData.RootNode)
                        {
                            visCallInfo = visCallInfo.Clone(false);
                            visCallInfo.Statistics.NameIndex = 0u;
                        }
                    }
                    e.CellData.Value = visCallInfo.AverageValue;
                }
                else if (e.Column == nameColumn)
                {
                    e.CellData.Value = visCallInfo.SampleCount;
                    // The display format for this count is read from the string table entry 38993,
                    // and the same entry is used for the other count columns below.
                    e.CellData.Format = TraceViewer.StringTable.ReadString(38993);
                }
                else if (e.Column == inclusiveTimeColumn)
                {
                    e.CellData.Value = visCallInfo.Statistics.CallCount;
                    e.CellData.Format = TraceViewer.StringTable.ReadString(38993);
                }
                else if (e.Column == minTimeColumn2 && !visCallInfo.IsFolder)
                {
                    // This column shows an icon, not text. Localized rows get iconLoad. A
                    // non-empty comment overrides that with iconRefresh and puts the comment in
                    // the tooltip.
                    e.CellData.ShowText = false;
                    e.CellData.DrawPreviewBorder = false;
                    if (visCallInfo.IsLocalized)
                    {
                        e.CellData.DrawPreviewBorder = false;
                        e.CellData.ShowPreview = true;
                        e.CellData.Value = TraceView.iconLoad;
                    }
                    else
                    {
                        e.CellData.ShowPreview = false;
                        e.CellData.Value = null;
                    }

                    if (!string.IsNullOrEmpty(visCallInfo.Comment))
                    {
                        e.CellData.ShowPreview = true;
                        e.CellData.DrawPreviewBorder = false;
                        e.CellData.Value = TraceView.iconRefresh;
                        e.CellData.ToolTip = visCallInfo.Comment;
                    }
                }
                else if (e.Column == minTimeColumn && !visCallInfo.IsFolder)
                {
                    bool calculateVisibleCounters = false;
                    // The flag passed by reference starts as false for each call, and its value
                    // afterwards is not read. The recursive time is formatted relative to
                    // CurrentTicks with the current unit multiplier.
                    long functionTime = visCallInfo.GetRecursiveTime(ref calculateVisibleCounters);
                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);
                    e.CellData.Value = text;
                }
                else if (e.Column == callCountColumn && !visCallInfo.IsFolder)
                {
                    long localWaitTime = visCallInfo.WaitTime;
                    // A wait time of zero or less leaves the cell empty. Blocked time below
                    // follows the same rule.
                    if (localWaitTime > 0L)
                    {
                        long ticks = CurrentTicks;
                        string text = TraceViewer.MainForm.FormatTimeRatio(localWaitTime, ticks, unitMultiplier);
                        e.CellData.Value = text;
                    }
                }
                else if (e.Column == frameColumn && !visCallInfo.IsFolder)
                {
                    long localBlockedTime = visCallInfo.BlockedTime;

                    if (localBlockedTime > 0L)
                    {
                        long ticks = CurrentTicks;
                        string text = TraceViewer.MainForm.FormatTimeRatio(localBlockedTime, ticks, unitMultiplier);
                        e.CellData.Value = text;
                    }
                }
                else if (e.Column == depthColumn)
                {
                    bool calculateVisibleCounters = false;
                    // Total time is shown for every row, folders included, because this branch has
                    // no folder check.
                    long totalTime = visCallInfo.GetTotalTime(ref calculateVisibleCounters);
                    string text = TraceViewer.MainForm.FormatTimeRatio(totalTime, CurrentTicks, unitMultiplier);
                    e.CellData.Value = text;
                }
                else if (e.Column == lockColumn && !visCallInfo.IsFolder)
                {
                    bool calculateVisibleCounters = false;
                    long recursiveTime = visCallInfo.GetRecursiveTime(ref calculateVisibleCounters);
                    // The recursive time is capped at the node's MaxTime. For example, a recursive
                    // time of 500 with MaxTime 300 shows 300.
                    long functionTime = System.Math.Min(recursiveTime, visCallInfo.Statistics.MaxTime);
                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);
                    e.CellData.Value = text;
                }
                else if (e.Column == percentColumn && !visCallInfo.IsFolder)
                {
                    bool calculateVisibleCounters = false;
                    // This is integer division, so the per-call average is truncated. For example,
                    // 1000 over 3 calls gives 333. A node with no calls leaves the cell without a value.
                    if (visCallInfo.Statistics.CallCount != 0u)
                    {
                        long functionTime = visCallInfo.GetRecursiveTime(ref calculateVisibleCounters) / visCallInfo.Statistics.CallCount;
                        string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);
                        e.CellData.Value = text;
                    }
                }
                else if (e.Column == exclusiveTimeColumn && !visCallInfo.IsFolder)
                {
                    long functionTime = visCallInfo.Statistics.ExclusiveTime;
                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);
                    e.CellData.Value = text;
                }
                else if (e.Column == callCountColumn2 && !visCallInfo.IsFolder)
                {
                    long functionTime = visCallInfo.Statistics.MinTime;

                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);

                    e.CellData.Value = text;
                }
                else if (e.Column == callerColumn && !visCallInfo.IsFolder)
                {
                    bool calculateVisibleCounters = false;
                    // Exclusive time is taken from GetExclusiveTime, unlike the
                    // exclusiveTimeColumn branch above, which reads the stored
                    // Statistics.ExclusiveTime.
                    long functionTime = visCallInfo.GetExclusiveTime(ref calculateVisibleCounters);

                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);

                    e.CellData.Value = text;
                }
                else if (e.Column == frameColumn && !visCallInfo.IsFolder)
                {
                    long functionTime = visCallInfo.BlockedTime;
                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);

                    e.CellData.Value = text;
                }
                else if (e.Column == callCountColumn && !visCallInfo.IsFolder)
                {
                    long functionTime = visCallInfo.WaitTime;
                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);

                    e.CellData.Value = text;
                }
                else if (e.Column == gcTimeColumn && !visCallInfo.IsFolder)
                {
                    long functionTime = visCallInfo.GcTime;
                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);

                    e.CellData.Value = text;
                }
                else if (e.Column == networkTimeColumn && !visCallInfo.IsFolder)
                {
                    long functionTime = visCallInfo.NetworkTime;
                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);

                    e.CellData.Value = text;
                }
                else if (e.Column == moduleColumn && !visCallInfo.IsFolder)
                {
                    long functionTime = visCallInfo.Statistics.ModuleTime;
                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);

                    e.CellData.Value = text;
                }
                else if (e.Column == averageTimeColumn && !visCallInfo.IsFolder)
                {
                    long functionTime = visCallInfo.Statistics.AverageTime;
                    string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);

                    e.CellData.Value = text;
                }
                else if (e.Column == grossTimeColumn && !visCallInfo.IsFolder)
                {
                    bool calculateVisibleCounters = false;
                    // The exclusive time per call is also truncated. For example, 10 over 4 gives
                    // 2. A node with no calls leaves the cell without a value.
                    if (visCallInfo.Statistics.CallCount != 0u)
                    {
                        long functionTime = visCallInfo.GetExclusiveTime(ref calculateVisibleCounters) / visCallInfo.Statistics.CallCount;

                        string text = TraceViewer.MainForm.FormatTimeRatio(functionTime, CurrentTicks, unitMultiplier);

                        e.CellData.Value = text;
                    }
                }
                else if (e.Column == lastCallColumn && !visCallInfo.IsFolder && callRow == null)
                {
                    e.CellData.Value = visCallInfo.Method.SourceFile;
                }
                else if (e.Column == gcColumn && !visCallInfo.IsFolder)
                {
                    // UseTraceDuration chooses the denominator for this percentage. It is either
                    // the whole trace duration or the root node's total time. For example, a total
                    // of 250 over a duration of 1000 gives 25.
                    if (visCallInfo.Root.UseTraceDuration)
                    {
                        bool calculateVisibleCounters = false;
                        long functionTime = visCallInfo.GetTotalTime(ref calculateVisibleCounters);
                        long runTime = visCallInfo.Trace.Duration;
                        // The value is rounded to a whole number and shown as an int with the text
                        // hidden, so the cell is drawn without text. The percentage columns below
                        // do the same.
                        double percentage = System.Math.Round(100.0 * functionTime / runTime, 0);
                        e.CellData.Value = (int)percentage;
                        e.CellData.ShowText = false;
                    }
                    else
                    {
                        bool calculateVisibleCounters = false;
                        long functionTime = visCallInfo.GetTotalTime(ref calculateVisibleCounters);
                        double percentage = System.Math.Round(100.0 * functionTime / visCallInfo.Root.Statistics.TotalTime, 0);
                        e.CellData.Value = (int)percentage;
                        e.CellData.ShowText = false;
                    }
                }
                else if (e.Column == firstCallColumn && !visCallInfo.IsFolder)
                {
                    long runTime = visCallInfo.Trace.Duration;
                    // This gives the first call's time as a share of the trace duration. For
                    // example, a first call at 300 in a run of 1200 gives 25.
                    double percentage = System.Math.Round(100.0 * visCallInfo.Statistics.FirstCallTime / runTime, 0);
                    e.CellData.Value = (int)percentage;
                    e.CellData.ShowText = false;
                }
                else if (e.Column == uniqueCountColumn && !visCallInfo.IsFolder)
                {
                    long runTime = visCallInfo.Trace.Duration;
                    double percentage = System.Math.Round(100.0 * visCallInfo.BlockedTime / runTime, 0);
                    e.CellData.Value = (int)percentage;
                    e.CellData.ShowText = false;
                }
                else if (e.Column == jitTimeColumn && !visCallInfo.IsFolder)
                {
                    long runTime = visCallInfo.Trace.Duration;
                    double percentage = System.Math.Round(100.0 * visCallInfo.WaitTime / runTime, 0);
                    e.CellData.Value = (int)percentage;
                    e.CellData.ShowText = false;
                }
                else if (e.Column == cpuColumn && !visCallInfo.IsFolder)
                {
                    long runTime = visCallInfo.Trace.Duration;
                    bool calculateVisibleCounters = false;
                    long time = visCallInfo.GetTotalTime(ref calculateVisibleCounters);
                    // The multiplication by 100 happens in long arithmetic before the conversion
                    // to double. For example, a time of 40 over a duration of 160 gives 4000 / 160
                    // = 25.
                    double percentage = System.Math.Round((double)(100L * time) / runTime, 0);
                    e.CellData.Value = (int)percentage;
                    e.CellData.ShowText = false;
                }
                else if (e.Column == graphicsColumnB && !visCallInfo.IsFolder)
                {
                    double runs;
                    // For nodes with parents, the first-call time is divided by TotalTime minus
                    // MaxTime minus EndTime. For example, 1000 - 200 - 300 = 500, and a
                    // FirstCallTime of 100 gives 20. Nodes without parents always show 100.
                    if (visCallInfo.ParentNodes != null && visCallInfo.ParentNodes.Count != 0)
                    {
                        double denominator = (double)visCallInfo.Statistics.TotalTime - (double)visCallInfo.Statistics.MaxTime - visCallInfo.Statistics.EndTime;

                        runs = System.Math.Round(100.0 * visCallInfo.Statistics.FirstCallTime / denominator);
                    }
                    else
                    {
                        runs = 100.0;
                    }
                    e.CellData.Value = (int)runs;
                    e.CellData.ShowText = false;
                }
                else if (e.Column == endTimeColumn)
                {
                    long localEndTime = visCallInfo.Statistics.EndTime;
                    string text = TraceViewer.MainForm.FormatTimeRatio(localEndTime, CurrentTicks, unitMultiplier);
                    e.CellData.Value = text;
                }
                else if (e.Column == idColumn)
                {
                    e.CellData.Value = visCallInfo.Id;
                }
                else if (e.Column == selfTimeColumn)
                {
                    e.CellData.Value = visCallInfo.SelfTime;
                    e.CellData.Format = TraceViewer.StringTable.ReadString(38993);
                }
                else if (e.Column == selfPercentColumn)
                {
                    // This column shows the node's LastOwnBlackBoxCount, formatted with the same
                    // string table entry as the other counts.
                    e.CellData.Value = visCallInfo.LastOwnBlackBoxCount;
                    e.CellData.Format = TraceViewer.StringTable.ReadString(38993);
                }
                else
                {
                    // Any column not matched above, including the skipped folder cases, goes to
                    // the local FormatCellData overload, which gets the same tick and unit values.
                    FormatCellData(e, visCallInfo, CurrentTicks, unitMultiplier);
                }

                // These colors apply only while a comparison file is loaded and the node has
                // baseline statistics. Red marks nodes whose baseline recorded no calls. Green
                // marks nodes with no calls in the current trace but some in the baseline.
                if (visCallInfo.Statistics.Baseline != null && TraceViewer.Program.CompareFile != null)
                {
                    if (visCallInfo.Statistics.Baseline.Calls == 0u)
                    {
                        // New styles are built from the current ones so the comparison color
                        // replaces only this cell's foreground, keeping any filter or binding
                        // colors set earlier.
                        Infralution.Controls.Style evenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
                        Infralution.Controls.Style oddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                        evenStyle.ForeColor = System.Drawing.Color.Red;
                        oddStyle.ForeColor = System.Drawing.Color.Red;
                        e.CellData.EvenStyle = evenStyle;
                        e.CellData.OddStyle = oddStyle;
                    }
                    else if (visCallInfo.Statistics.CallCount == 0u)
                    {
                        Infralution.Controls.Style evenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
                        Infralution.Controls.Style oddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                        evenStyle.ForeColor = System.Drawing.Color.Green;
                        oddStyle.ForeColor = System.Drawing.Color.Green;
                        e.CellData.EvenStyle = evenStyle;
                        e.CellData.OddStyle = oddStyle;
                    }
                }

                // This runs last so it sees the final value and styles chosen above.
                HandleGetCellData(e);
            }
            catch (System.Exception ex)
            {
                // Any exception from filling a cell is logged and not rethrown, so it does not
                // escape the tree control's callback.
                TraceViewer.MainForm.LogException(ex);
            }
        }
    }
}
