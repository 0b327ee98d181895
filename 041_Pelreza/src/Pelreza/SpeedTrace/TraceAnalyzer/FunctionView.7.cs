/*
 * Fills in the value and look of one tree-grid cell each time the tree asks for it. The row item
 * is read as a CallNode2, and also as a GroupNode when it is one. Profile-filter and entry-point
 * styling is applied first. Then one branch of a long chain of column comparisons picks the cell's
 * value, and StyleRow finishes the cell. Time columns pass raw ticks to MainForm.FormatTimeRatio
 * with TotalTicks and percentThreshold. Percentage columns divide by
 * TraceSession2.Clock.ProfileTime. Group rows often go through MainForm.SetCellValue instead of
 * setting Value directly.
 */
#region usings

using System;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

#endregion // using

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView : DockContent, ITraceView, IContextMenuHandler
    {
        #region private Methods

        /// <summary>
        /// The handler returns nothing. It only writes into args.CellData: Value, Format, ToolTip,
        /// the even/odd styles and the preview flags. The tree then uses that data to draw the
        /// cell.
        /// </summary>
        private void OnGetCellData(object sender, GetCellDataEventArgs args)
        {
            try
            {
                // This is a hard cast, so a row item that is not a CallNode2 throws and ends up in
                // the catch block. flc stays null unless the item is also a GroupNode, and it is
                // the test for group rows throughout the method.
                var flo = (CallNode2)args.Row.Item;
                var flc = args.Row.Item as GroupNode;

                // The profile column is styled before its value is chosen. The value is set
                // further down in the mCurrentProfileColumn branch of the chain.
                if (args.Column == mCurrentProfileColumn)
                {
                    // With no profile filters, the id is forced to 0. The `!= 0` test below then
                    // fails, so the else branch runs MainForm.FormatCellData a second time for
                    // this cell.
                    if (displaySettings.ProfileFilters.Count == 0)
                    {
                        flo.ProfileFilterId = 0;
                        MainForm.FormatCellData(args, flo);
                    }

                    // ProfileFilterId is one-based, and 0 means no filter. For example, id 3 looks
                    // up GetActiveItem(2).
                    if (flo.ProfileFilterId != 0)
                    {
                        var xTopParent = GetCurrentSource();

                        ProfileFilterEntry filter = xTopParent.Filter.GetActiveItem(flo.ProfileFilterId - 1);
                        if (filter != null)
                        {
                            // ColorTranslator.FromHtml parses HTML color text such as "#RRGGBB" or
                            // a named color.
                            var color = ColorTranslator.FromHtml(filter.ColorDisplay);
                            var backgroundColor = ColorTranslator.FromHtml(filter.BackgroundColorDisplay);

                            // Each new style is built from the opposite-named current style. It is
                            // then stored back into the slot that style came from, so OddStyle
                            // ends up based on OddStyle and EvenStyle on EvenStyle.
                            var evenStyle = new Style(args.CellData.OddStyle);
                            var oddStyle = new Style(args.CellData.EvenStyle);
                            evenStyle.ForeColor = color;
                            oddStyle.ForeColor = color;
                            // The filter's background is used only when its alpha is fully opaque
                            // (255). Any transparency keeps the existing back color, while the
                            // fore color is still replaced.
                            if (backgroundColor.A == 255)
                            {
                                evenStyle.BackColor = backgroundColor;
                                oddStyle.BackColor = backgroundColor;
                            }
                            args.CellData.OddStyle = evenStyle;
                            args.CellData.EvenStyle = oddStyle;
                        }
                        else
                        {
                            MainForm.FormatCellData(args, flo);
                        }
                    }
                    else
                    {
                        MainForm.FormatCellData(args, flo);
                    }
                }

                // Entry-point rows get one style for both even and odd lines, and this replaces
                // any profile styling set just above. A column with its own binding shares that
                // binding's Style object. Otherwise a new Style is built from mEntryColumn's
                // binding style.
                if (flo.EntryPoint)
                {
                    var cellBinding = layout.CellBindings[args.Column];
                    var evenStyle = cellBinding == null
                        ? new Style(layout.CellBindings[mEntryColumn].Style)
                        : cellBinding.Style;

                    // The fallback style comes from the entry column, so the function column
                    // copies back its own horizontal alignment.
                    if (cellBinding == null && args.Column == mFunctionColumn)
                    {
                        evenStyle.HorzAlignment = mFunctionColumn.CellStyle.HorzAlignment;
                    }

                    args.CellData.EvenStyle = evenStyle;
                    args.CellData.OddStyle = evenStyle;
                }

                // From here on, at most one branch sets the cell's value. Any column not matched
                // by a branch falls through to ApplyCellStyles at the end.
                if (args.Column == mFunctionColumn)
                {
                    args.CellData.Value = flo.Name;
                    // A new CellEditor with a new TextBox is assigned to the column each time a
                    // function cell's data is requested.
                    mFunctionColumn.CellEditor = new CellEditor(new TextBox());
                }
                else if (args.Column == ValueColumn)
                {
                    args.CellData.Value = flo.Path;
                }
                else if (args.Column == mPathNameColumn)
                {
                    var pathName = MainForm.GetWindowTitle(flo.PerfData.PerfMode);
                    args.CellData.Value = pathName;
                    // This is the only branch that calls ApplySortColumnStyle.
                    MainForm.ApplySortColumnStyle(args);
                }
                else if (args.Column == prefixColumn)
                {
                    // The type is compared exactly rather than with `is`. An instance of a
                    // subclass of EmptyNode, IdNode, NamespaceGroupNode or ClassNode therefore
                    // matches none of them and gets the method icon. Every case hides the text.
                    var type = flo.GetType();
                    if (type == typeof(EmptyNode))
                    {
                        // Empty nodes show nothing; the later lines turn the preview back on, but
                        // with a null value.
                        args.CellData.Value = null;
                        args.CellData.ShowPreview = false;
                    }
                    else if (type == typeof(IdNode))
                    {
                        args.CellData.Value = flo.PerfData.PerfMode == NodeKind.Triggers
                            ? Icons.TriggerThread
                            : Icons.Thread;
                    }
                    else if (type == typeof(NamespaceGroupNode))
                    {
                        args.CellData.Value = Icons.Namespace2;
                    }
                    else if (type == typeof(ClassNode))
                    {
                        args.CellData.Value = Icons.Class;
                    }
                    else
                    {
                        args.CellData.Value = flo.FunctionPerfData.IsPublic ? Icons.Method : Icons.ProtectedMethod;
                    }
                    args.CellData.ShowText = false;
                    args.CellData.ShowPreview = true;
                    args.CellData.DrawPreviewBorder = false;
                }
                else if (args.Column == mCurrentProfileColumn)
                {
                    // Group rows show the name of the unfiltered function when the profile data
                    // can supply one. In every other case, including when ProfilePerfData is null,
                    // the cell shows PathFileName.
                    FunctionDescriptor xFlop = null;
                    if (flo.FunctionProcessData.ProfilePerfData != null)
                    {
                        xFlop = flo.FunctionProcessData.ProfilePerfData.GetNotFilteredFlop(flo.PerfData.FunctionId);
                    }
                    if ((flo is GroupNode) && xFlop != null)
                    {
                        args.CellData.Value = xFlop.FunctionName;
                    }
                    else
                    {
                        args.CellData.Value = flo.PathFileName;
                    }
                }
                else if (args.Column == mModuleColumn)
                {
                    args.CellData.Value = flo.FunctionPerfData.Module;
                }
                else if (args.Column == mClassNameColumn)
                {
                    args.CellData.Value = flo.FunctionPerfData.ClassName;
                }
                else if (args.Column == mAdditionalColumn)
                {
                    // This column shows only an icon. Entry points get iconLoad with the entry
                    // style. Any node with a non-empty Name then switches to iconRefresh, with the
                    // name as its tooltip. So a named entry point keeps the entry style but shows
                    // the refresh icon.
                    args.CellData.ShowText = false;

                    if (flo.EntryPoint)
                    {
                        var vcb = layout.CellBindings[args.Column];
                        var style = (vcb == null) ? layout.Style : vcb.Style;

                        args.CellData.EvenStyle = style;
                        args.CellData.OddStyle = style;
                        args.CellData.DrawPreviewBorder = false;
                        args.CellData.ShowPreview = true;
                        args.CellData.Value = TraceView.iconLoad;
                    }
                    else
                    {
                        args.CellData.ShowPreview = false;
                        args.CellData.Value = null;
                    }

                    if (!String.IsNullOrEmpty(flo.Name))
                    {
                        args.CellData.ShowPreview = true;
                        args.CellData.DrawPreviewBorder = false;
                        args.CellData.Value = TraceView.iconRefresh;
                        args.CellData.ToolTip = flo.Name;
                    }
                }
                else if (args.Column == mActiveProfileColumn)
                {
                    // In the aggregated case, flo is replaced only for this call by the node from
                    // CreateNotSampled(false), with PerfMode set to 0, and the filter name is read
                    // from that node. Group rows then blank the value in every case.
                    var currentSource = GetCurrentSource();

                    if (ReferenceEquals(currentSource, NodeKind.Aggregated))
                    {
                        flo = flo.CreateNotSampled(false);
                        flo.PerfData.PerfMode = 0;
                    }

                    args.CellData.Value = flo.ProfileFilterName;

                    if (args.Row.Item is GroupNode)
                    {
                        args.CellData.Value = null;
                    }
                }
                else if (args.Column == mCallsColumn)
                {
                    // Calls, IL size and return pointer use the same format string from
                    // StringTable. Group rows go through SetCellValue, while other rows take the
                    // raw value.
                    args.CellData.Format = StringTable.ReadString(38993);
                    object calls = flo.PerfData.Calls;
                    if (flc != null)
                    {
                        MainForm.SetCellValue(args, calls);
                    }
                    else
                    {
                        args.CellData.Value = calls;
                    }
                }
                else if (args.Column == mIlSizeColumn)
                {
                    args.CellData.Format = StringTable.ReadString(38993);
                    object ilSize = flo.FunctionPerfData.IlSize;

                    if (flc != null)
                    {
                        MainForm.SetCellValue(args, ilSize);
                    }
                    else
                    {
                        args.CellData.Value = ilSize;
                    }
                }
                else if (args.Column == mReturnInstructionPointerNumberColumn)
                {
                    args.CellData.Format = StringTable.ReadString(38993);
                    object xRip = flo.PerfData.ReturnInstructionPointer;
                    if (flc != null)
                    {
                        MainForm.SetCellValue(args, xRip);
                    }
                    else
                    {
                        args.CellData.Value = xRip;
                    }
                }
                else if (args.Column == mSelectedColumn && flc == null)
                {
                    // The percentage columns compute round(100 × time / ProfileTime) and hide the
                    // text. Math.Round uses banker's rounding by default, so 25 of 1000 ticks
                    // gives 2.5, which rounds to 2. A group row fails the `flc == null` condition
                    // here, so it drops through the remaining tests. Unless a later branch names
                    // the same column, it ends in ApplyCellStyles.
                    bool is_selected = false;
                    long totalTime = flo.GetTotalTimeOrProfileTime(ref is_selected);
                    long allTime = TraceSession2.Clock.ProfileTime;
                    double value = Math.Round(100.0 * totalTime / allTime, 0);

                    args.CellData.Value = (int)value;
                    args.CellData.ShowText = false;
                }
                else if (args.Column == mActiveProfileTimeColumn && flc == null)
                {
                    // This uses the node's ProfileTime property directly, with no is_selected
                    // flag.
                    long profileTime = flo.ProfileTime;
                    long allTime = TraceSession2.Clock.ProfileTime;
                    double value = Math.Round(100.0 * profileTime / allTime, 0);

                    args.CellData.Value = (int)value;
                    args.CellData.ShowText = false;
                }
                else if (args.Column == mProfileColumn)
                {
                    bool is_selected = false;
                    // Unlike the two columns above, this one and mTotalColumn are filled for group
                    // rows too.
                    long totalTime = flo.GetProfileTime(ref is_selected);
                    long allTime = TraceSession2.Clock.ProfileTime;
                    double value = Math.Round(100.0 * totalTime / allTime, 0);

                    args.CellData.Value = (int)value;
                    args.CellData.ShowText = false;
                }
                else if (args.Column == mTotalColumn)
                {
                    long totalTime = flo.TotalTime;
                    long allTime = TraceSession2.Clock.ProfileTime;
                    double value = Math.Round(100.0 * totalTime / allTime, 0);

                    args.CellData.Value = (int)value;
                    args.CellData.ShowText = false;
                }
                else if (args.Column == mEntryColumn && flc == null)
                {
                    bool is_selected = false;
                    long totalTime = flo.GetTotalTime(ref is_selected);
                    // FormatTimeRatio receives the tick count together with TotalTicks and
                    // percentThreshold, and the result string becomes the cell value.
                    string totalTimeTxtSel = MainForm.FormatTimeRatio(totalTime, TotalTicks, percentThreshold);
                    args.CellData.Value = totalTimeTxtSel;
                }
                else if (args.Column == mTotalMaxColumn)
                {
                    long totalMaxTime = flo.PerfData.TotalMaxTime;
                    string totalMaxTimeTxt = MainForm.FormatTimeRatio(totalMaxTime, TotalTicks, percentThreshold);
                    args.CellData.Value = totalMaxTimeTxt;
                }
                else if (args.Column == mSelfColumn && flc == null)
                {
                    bool is_selected = false;
                    // The self column uses GetTotalTimeOrProfileTime, the same call as
                    // mSelectedColumn, but shows the result as formatted text rather than a
                    // percentage.
                    long selfTime = flo.GetTotalTimeOrProfileTime(ref is_selected);
                    string selfTimeTxtSel = MainForm.FormatTimeRatio(selfTime, TotalTicks, percentThreshold);
                    args.CellData.Value = selfTimeTxtSel;
                }
                else if (args.Column == mTotalLimitColumn && flc == null)
                {
                    bool is_selected = false;
                    long totalTime = flo.GetTotalTime(ref is_selected);
                    // The time is capped at the node's TimeLimit. For example, 800 ticks total
                    // with a limit of 500 gives 500.
                    long limitedTime = Math.Min(totalTime, flo.PerfData.TimeLimit);
                    string limitedTimeTxt = MainForm.FormatTimeRatio(limitedTime, TotalTicks, percentThreshold);
                    args.CellData.Value = limitedTimeTxt;
                }
                else if (args.Column == mSelfSelectedColumn)
                {
                    bool is_selected = false;
                    long selfTime = flo.GetProfileTime(ref is_selected);
                    string selfTimeTxt = MainForm.FormatTimeRatio(selfTime, TotalTicks, percentThreshold);
                    // This column always goes through SetCellValue, for group rows and ordinary
                    // rows alike.
                    MainForm.SetCellValue(args, selfTimeTxt);
                }
                else if (args.Column == mProfileTimeColumn && flc == null)
                {
                    long profileTime = flo.ProfileTime;
                    // Zero or negative profile time leaves the cell without a value. The self max,
                    // total time and self min branches below use the same test.
                    if (profileTime > 0)
                    {
                        string totalProfileTimeTxtSel = MainForm.FormatTimeRatio(profileTime, TotalTicks, percentThreshold);
                        args.CellData.Value = totalProfileTimeTxtSel;
                    }
                }
                else if (args.Column == mSelfMaxColumn && flc == null)
                {
                    var maxSelfTime = flo.ProfileMaxTime;
                    if (maxSelfTime > 0)
                    {
                        var maxSelfTimeTxt = MainForm.FormatTimeRatio(maxSelfTime, TotalTicks, percentThreshold);
                        args.CellData.Value = maxSelfTimeTxt;
                    }
                }
                else if (args.Column == mTotalTimeColumn)
                {
                    long totalTime = flo.TotalTime;
                    if (totalTime > 0)
                    {
                        string totalTimeTxt = MainForm.FormatTimeRatio(totalTime, TotalTicks, percentThreshold);
                        // This column is filled for group rows as well, which use SetCellValue.
                        if (flc != null)
                        {
                            MainForm.SetCellValue(args, totalTimeTxt);
                        }
                        else
                        {
                            args.CellData.Value = totalTimeTxt;
                        }
                    }
                }
                else if (args.Column == mSelfMinColumn)
                {
                    var minSelfTime = flo.ProfileMinTime;
                    if (minSelfTime > 0)
                    {
                        var minSelfTimeTxt = MainForm.FormatTimeRatio(minSelfTime, TotalTicks, percentThreshold);
                        if (flc != null)
                        {
                            MainForm.SetCellValue(args, minSelfTimeTxt);
                        }
                        else
                        {
                            args.CellData.Value = minSelfTimeTxt;
                        }
                    }
                }
                else if (args.Column == mMaxTimeColumn && flc == null)
                {
                    // Max and min time have no zero check, so a value of 0 is still formatted and
                    // shown.
                    long maxTime = flo.PerfData.MaxTime;
                    string maxTimeTxt = MainForm.FormatTimeRatio(maxTime, TotalTicks, percentThreshold);
                    args.CellData.Value = maxTimeTxt;
                }
                else if (args.Column == mMinTimeColumn && flc == null)
                {
                    long minTime = flo.PerfData.MinTime;
                    string minTimeTxt = MainForm.FormatTimeRatio(minTime, TotalTicks, percentThreshold);
                    args.CellData.Value = minTimeTxt;
                }
                else if (args.Column == mAvgColumn && flc == null)
                {
                    bool is_selected = false;
                    // This is long integer division, so the fraction is dropped: 1000 ticks over 3
                    // calls gives 333. With zero calls the cell is left without a value.
                    if ((long)flo.PerfData.Calls > 0)
                    {
                        long avgTime = flo.GetTotalTime(ref is_selected) / (long)flo.PerfData.Calls;
                        string avgTimeTxt = MainForm.FormatTimeRatio(avgTime, TotalTicks, percentThreshold);
                        args.CellData.Value = avgTimeTxt;
                    }
                }
                else if (args.Column == mMaxSelfColumn)
                {
                    // Max, min and average self time are shown for both kinds of row. Only group
                    // rows go through SetCellValue.
                    long maxSelfTime = flo.PerfData.MaxSelfTime;
                    string maxSelfTimeTxt = MainForm.FormatTimeRatio(maxSelfTime, TotalTicks, percentThreshold);
                    if (flc != null)
                    {
                        MainForm.SetCellValue(args, maxSelfTimeTxt);
                    }
                    else
                    {
                        args.CellData.Value = maxSelfTimeTxt;
                    }
                }
                else if (args.Column == mMinSelfColumn)
                {
                    long minSelfTime = flo.PerfData.MinSelfTime;
                    string minSelfTimeTxt = MainForm.FormatTimeRatio(minSelfTime, TotalTicks, percentThreshold);
                    if (flc != null)
                    {
                        MainForm.SetCellValue(args, minSelfTimeTxt);
                    }
                    else
                    {
                        args.CellData.Value = minSelfTimeTxt;
                    }
                }
                else if (args.Column == mAvgSelfColumn)
                {
                    bool is_selected = false;
                    // The same integer averaging is applied here to profile time, and zero calls
                    // again leaves the cell without a value.
                    if ((long)flo.PerfData.Calls > 0)
                    {
                        long avgSelfTime = flo.GetProfileTime(ref is_selected) / (long)flo.PerfData.Calls;
                        string avgSelfTimeTxt = MainForm.FormatTimeRatio(avgSelfTime, TotalTicks, percentThreshold);
                        if (flc != null)
                        {
                            MainForm.SetCellValue(args, avgSelfTimeTxt);
                        }
                        else
                        {
                            args.CellData.Value = avgSelfTimeTxt;
                        }
                    }
                }
                else if (args.Column == NameColumn)
                {
                    // The name column shows FullName, while mFunctionColumn shows Name.
                    args.CellData.Value = flo.FunctionPerfData.FullName;
                }
                else
                {
                    // Columns that none of the branches above matched get only ApplyCellStyles and
                    // no value from this method.
                    ApplyCellStyles(args, flo);
                }

                // StyleRow runs last, so it works on the values and styles set above. Every
                // request that completes without an exception reaches it.
                StyleRow(args);
            }
            catch (Exception ex)
            {
                // After an exception, only top-level rows are restyled. Deeper rows keep whatever
                // partial cell data was written before the failure. The exception is logged and
                // not rethrown.
                if (args.Row.Level == 1)
                {
                    StyleRow(args);
                }
                MainForm.LogException(ex);
            }
        }

        #endregion // Methods
    }
}
