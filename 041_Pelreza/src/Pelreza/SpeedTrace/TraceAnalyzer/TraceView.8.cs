/*
 * Supplies the content and styling of each cell in the virtual trace tree when asked: the tree
 * raises a get-cell-data event for every cell it needs, and OnGetCellData fills in the value,
 * format, tooltip, preview icon and even/odd styles. While the access-data button is checked, the
 * column named by string 17866 first gets labels for category rows, thread rows and their
 * children, and then returns. All other rows must hold a TraceNode. These pass through backtrace,
 * filter and level styling rules, and then one per-column branch picks the value. The handler
 * reads form state kept elsewhere in the class, such as lastFoundItem as the time zero,
 * TraceDuration, minimumDuration and the row bindings, and it logs any exception rather than
 * passing it on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Analysis;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.MDUtilities;
using Pelreza.Common;
using System.ComponentModel.Design;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Migration.Configuration;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Summary description for TraceView.
    /// </summary>
    public partial class TraceView : DockContent, ITraceView, IContextMenuHandler
    {
        #region Callback delegates for the treeview

        /// <summary>
        /// Called by the virtual tree for each cell it paints. It writes into e.CellData, and any
        /// field it does not set keeps the tree's default, so each branch below sets only what that
        /// column needs.
        /// </summary>
        private void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                // The access-data labels apply only to the column whose name equals string 17866,
                // and only while accessDataButton is checked. Each branch ends with return, so
                // rows handled here never reach the TraceNode rules below.
                if (e.Column.Name == StringTable.ReadString(17866))
                {
                    if (accessDataButton.Checked)
                    {
                        if (e.Row.Item is CategoryItem)
                        {
                            e.CellData.Value = StringTable.ReadString(92388);
                            // The style is picked by depth: rows above MaxLevelToExpand get the
                            // source-row styles and deeper rows get the summary-row styles. For
                            // example, with MaxLevelToExpand 3, a row at level 2 gets the source
                            // styles and a row at level 3 gets the summary styles. The same rule
                            // is repeated in each branch of this block.
                            if (e.Row.Level < traceTree.MaxLevelToExpand)
                            {
                                e.CellData.EvenStyle = sourceRowBinding.CellBindings[e.Column].EvenStyle;
                                e.CellData.OddStyle = sourceRowBinding.CellBindings[e.Column].OddStyle;
                            }
                            else
                            {
                                e.CellData.EvenStyle = summaryRowBinding.CellBindings[e.Column].EvenStyle;
                                e.CellData.OddStyle = summaryRowBinding.CellBindings[e.Column].OddStyle;
                            }
                            return;
                        }
                        else if (e.Row.Item is ThreadItem)
                        {
                            e.CellData.Value = StringTable.ReadString(92423);
                            if (e.Row.Level < traceTree.MaxLevelToExpand)
                            {
                                e.CellData.EvenStyle = sourceRowBinding.CellBindings[e.Column].EvenStyle;
                                e.CellData.OddStyle = sourceRowBinding.CellBindings[e.Column].OddStyle;
                            }
                            else
                            {
                                e.CellData.EvenStyle = summaryRowBinding.CellBindings[e.Column].EvenStyle;
                                e.CellData.OddStyle = summaryRowBinding.CellBindings[e.Column].OddStyle;
                            }
                            return;
                        }
                        else if (e.Row.ParentRow.Item is CategoryItem)
                        {

                            // A child of a category row is labelled with the trimmed call name
                            // that sits at this row's child index in the grandparent's sort order,
                            // combined with the item through format 92491. If the grandparent is
                            // not a TraceNode, only the item is formatted, using format 92464.
                            TraceNode parent = e.Row.ParentRow.ParentRow.Item as TraceNode;
                            e.CellData.Value = parent != null ? string.Format(StringTable.ReadString(92491), TrimFunctionName(parent.GetCallBySortOrder(e.Row.ChildIndex)), e.Row.Item) : string.Format(StringTable.ReadString(92464), e.Row.Item);
                            if (e.Row.Level < traceTree.MaxLevelToExpand)
                            {
                                e.CellData.EvenStyle = sourceRowBinding.CellBindings[e.Column].EvenStyle;
                                e.CellData.OddStyle = sourceRowBinding.CellBindings[e.Column].OddStyle;
                            }
                            else
                            {
                                e.CellData.EvenStyle = summaryRowBinding.CellBindings[e.Column].EvenStyle;
                                e.CellData.OddStyle = summaryRowBinding.CellBindings[e.Column].OddStyle;
                            }
                            return;
                        }
                        else if (e.Row.ParentRow.Item is ThreadItem)
                        {
                            // A child of a thread row gets a value only when its grandparent
                            // TraceNode has a ScriptFunction; otherwise the cell stays empty but
                            // is still styled by depth. A null script name falls back to string
                            // 16030, and a null item gives the name followed by string 92506.
                            TraceNode parent = e.Row.ParentRow.ParentRow.Item as TraceNode;
                            if (parent?.ScriptFunction != null)
                            {
                                String scriptName = parent.ScriptFunction.Name;
                                scriptName = scriptName != null ? TrimFunctionName(scriptName) : StringTable.ReadString(16030);
                                e.CellData.Value = e.Row.Item != null ? string.Format(StringTable.ReadString(92491), scriptName, e.Row.Item) : scriptName + StringTable.ReadString(92506);
                            }
                            if (e.Row.Level < traceTree.MaxLevelToExpand)
                            {
                                e.CellData.EvenStyle = sourceRowBinding.CellBindings[e.Column].EvenStyle;
                                e.CellData.OddStyle = sourceRowBinding.CellBindings[e.Column].OddStyle;
                            }
                            else
                            {
                                e.CellData.EvenStyle = summaryRowBinding.CellBindings[e.Column].EvenStyle;
                                e.CellData.OddStyle = summaryRowBinding.CellBindings[e.Column].OddStyle;
                            }
                            return;
                        }
                    }
                }

                // From here on the row must carry a TraceNode; any other item leaves the cell with
                // the defaults.
                TraceNode realRecord = e.Row.Item as TraceNode;
                if (realRecord == null)
                    return;

                //Check for backtrace warning, if so don't check any of the other rules regarding coloring
                if (realRecord.BacktraceWarning)
                {
                    // A row with a backtrace warning uses the unit-row cell style for both even
                    // and odd rows. If that column has no cell binding, a new Style is copied from
                    // the unit row style, and for indentColumn it keeps that column's horizontal
                    // alignment.
                    CellBinding cellBinding = unitRowBinding.CellBindings[e.Column];
                    Style cellStyle;
                    if (cellBinding == null)
                    {
                        cellStyle = new Style(unitRowBinding.Style);

                        if (e.Column == indentColumn)
                        {
                            cellStyle.HorzAlignment = indentColumn.CellStyle.HorzAlignment;
                        }
                    }
                    else
                    {
                        cellStyle = cellBinding.Style;
                    }
                    e.CellData.EvenStyle = cellStyle;
                    e.CellData.OddStyle = cellStyle;
                }
                else
                {
                    //Check if row has an active filter, if not remove filter state
                    if (realRecord.HasActiveFilter)
                    {

                        // The filter look lasts only while the current item's filter has at least
                        // one active entry. Once the count is 0, the record's own flag is cleared,
                        // so later calls for this row skip the check.
                        if (currentItem.Filter.ActiveCount > 0)
                        {
                            e.CellData.EvenStyle = sourceRowBinding.CellBindings[e.Column].EvenStyle;
                            e.CellData.OddStyle = sourceRowBinding.CellBindings[e.Column].OddStyle;
                        }
                        else
                        {
                            realRecord.HasActiveFilter = false;
                        }
                    }


                }
                //Check if row should be shown as enabled or disabled	
                if (hierarchyButton.Checked)
                {
                    // These depth checks run after the backtrace and filter rules and overwrite
                    // their styles for shallow rows. In hierarchy mode the tree row level is
                    // compared; otherwise the record's LineLevel is compared.
                    if (e.Row.Level < traceTree.MaxLevelToExpand)
                    {
                        e.CellData.EvenStyle = sourceRowBinding.CellBindings[e.Column].EvenStyle;
                        e.CellData.OddStyle = sourceRowBinding.CellBindings[e.Column].OddStyle;
                    }
                }
                else if (realRecord.LineLevel < traceTree.MaxLevelToExpand)
                {
                    e.CellData.EvenStyle = sourceRowBinding.CellBindings[e.Column].EvenStyle;
                    e.CellData.OddStyle = sourceRowBinding.CellBindings[e.Column].OddStyle;
                }


                // A column with a DataField treats it as a function ID. If this record's function
                // differs, the handler returns with no value; if the DataField is not a number,
                // uint.Parse throws and the catch below logs it. Because the column-name chain
                // that follows is a separate if, a matching cell can still be changed by it
                // afterwards.
                if (e.Column.DataField != null)
                {
                    //Check for function ID		
                    var id = uint.Parse(e.Column.DataField);
                    if (realRecord.FunctionRecord.FunctionId != id) return;

                    string functionName = TraceSession2.Clock.ProfileLookup.FormatDisplayName(realRecord.FunctionRecord.Function, MainForm.ShowHints, MainForm.SkipWarnings);
                    // Indents by four spaces for each level past the first, and the clamp keeps
                    // levels 0 and 1 unindented. For example, LineLevel 3 gives scopeIndent 2 and
                    // so 8 leading spaces.
                    int scopeIndent = Convert.ToInt32(realRecord.LineLevel - 1);
                    if (scopeIndent < 0)
                    {
                        scopeIndent = 0;
                    }
                    functionName = functionName.Insert(0, new string(' ', scopeIndent * 4));

                    e.CellData.Value = functionName;
                    // Called after the value is set, so the mark colouring applies to the finished
                    // cell.
                    SetBackcolorBasedOnMarks(e, realRecord);
                }

                if (e.Column.Name == StringTable.ReadString(17866))
                {
                    //Handle memberandparams name scope indent

                    string name = TraceSession2.Clock.ProfileLookup.FormatDisplayName(realRecord.FunctionRecord.Function, MainForm.ShowHints, MainForm.SkipWarnings);

                    // The name is indented with spaces only outside hierarchy mode. In hierarchy
                    // mode it is left unindented, and the tree's own row level is what the style
                    // rules above use.
                    if (!hierarchyButton.Checked)
                    {
                        int scopeIndent = Convert.ToInt32(realRecord.LineLevel - 1);
                        if (scopeIndent < 0)
                        {
                            scopeIndent = 0;
                        }
                        name = name.Insert(0, new string(' ', scopeIndent * 4));
                    }

                    e.CellData.Value = name;
                    SetBackcolorBasedOnMarks(e, realRecord);
                }
                else if (e.Column == indentColumn)
                {
                    // Shows the record's Details, and installs a new text-box cell editor on the
                    // column each time a cell of it is requested.
                    e.CellData.Value = realRecord.Details;
                    indentColumn.CellEditor = new CellEditor(new TextBox());
                }
                else if (e.Column == argumentsColumn)
                {
                    // Arguments appear only when the callback settings of the project's first
                    // target computer and first target process have argument access enabled;
                    // otherwise the cell stays empty.
                    ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters args = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;
                    if (args.AccessArguments.Enabled)
                    {
                        e.CellData.Value = realRecord.Arguments;
                    }
                }
                else if (e.Column == averageColumn)
                {
                    // Shares the setting lookup with the arguments column but checks
                    // AccessReturnValue, and shows the record's ReturnValue.
                    ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters args = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;
                    if (args.AccessReturnValue.Enabled)
                    {
                        e.CellData.Value = realRecord.ReturnValue;
                    }
                }
                else if (e.Column.Name == StringTable.ReadString(88685))
                {
                    // This column shows an icon instead of text. A backtrace warning shows
                    // iconLoad. Otherwise the KPI icons are chosen: iconExport when both the
                    // maximum and the minimum are present and not marked Restore, iconSave when
                    // only the maximum qualifies, and iconFilter when only the minimum does.
                    e.CellData.ShowText = false;

                    if (realRecord.BacktraceWarning)
                    {
                        e.CellData.DrawPreviewBorder = false;
                        e.CellData.ShowPreview = true;
                        e.CellData.Value = iconLoad;
                    }
                    else
                    {
                        e.CellData.ShowPreview = false;
                        e.CellData.Value = null;
                        if (realRecord.KPIMaximum != null && !realRecord.KPIMaximum.Restore)
                        {
                            if (realRecord.KPIMinimum != null && !realRecord.KPIMinimum.Restore)
                            {
                                e.CellData.ShowPreview = true;
                                e.CellData.DrawPreviewBorder = false;
                                e.CellData.Value = iconExport;
                                e.CellData.ToolTip = StringTable.ReadString(92521);
                            }
                            else
                            {
                                e.CellData.ShowPreview = true;
                                e.CellData.DrawPreviewBorder = false;
                                e.CellData.Value = iconSave;
                                e.CellData.ToolTip = StringTable.ReadString(92580);
                            }
                        }
                        else if (realRecord.KPIMinimum != null && !realRecord.KPIMinimum.Restore)
                        {
                            e.CellData.ShowPreview = true;
                            e.CellData.DrawPreviewBorder = false;
                            e.CellData.Value = iconFilter;
                            e.CellData.ToolTip = StringTable.ReadString(92625);
                        }

                    }

                    // Non-empty Details replaces any icon chosen above, including the backtrace
                    // one, with iconRefresh and uses the Details text as the tooltip.
                    if (!String.IsNullOrEmpty(realRecord.Details))
                    {
                        e.CellData.ShowPreview = true;
                        e.CellData.DrawPreviewBorder = false;
                        e.CellData.Value = iconRefresh;
                        e.CellData.ToolTip = realRecord.Details;
                    }

                    if (realRecord.IsResource)
                    {
                        // BackColor is set on a new Style derived from the binding's style, and the
                        // even and odd styles are then the same object.
                        e.CellData.OddStyle = new Style(sourceRowBinding.CellBindings[e.Column].Style);
                        e.CellData.OddStyle.BackColor = Color.DarkGray;
                        e.CellData.EvenStyle = e.CellData.OddStyle;
                    }
                }
                else if (e.Column.Name == StringTable.ReadString(43583))
                {
                    // The call count uses format 20377, the same format used for the entry time.
                    e.CellData.Value = realRecord.NumberOfCalls;
                    e.CellData.Format = StringTable.ReadString(20377);
                }
                else if (e.Column.Name == StringTable.ReadString(43625))
                {
                    var startTime = realRecord.EntryTime;
                    // An EntryTime equal to DateTime.MaxValue is taken to mean that no entry time
                    // is known, and the cell stays empty.
                    if (startTime < DateTime.MaxValue)
                    {
                        e.CellData.Value = realRecord.EntryTime;
                        e.CellData.Format = StringTable.ReadString(20377);
                    }
                }
                else if (e.Column.Name == StringTable.ReadString(88739))
                {
                    // Start times are shown relative to lastFoundItem's start TSC, or to 0 when
                    // none is set. The difference is kept non-negative, and earlier rows get
                    // string 44386 as a prefix. For example, with a zero of 1000, a row at 1500
                    // shows 500 and a row at 700 shows 300 with the prefix.
                    long zeroTSC = 0;
                    if (lastFoundItem != null)
                    {
                        zeroTSC = lastFoundItem.FunctionRecord.StartTSC;
                    }

                    if (realRecord.FunctionRecord.StartTSC >= zeroTSC)
                    {
                        long value = realRecord.FunctionRecord.StartTSC - zeroTSC;
                        e.CellData.Value = TimeFormatter.TscCurrentToString(value, TraceDuration);
                    }
                    else
                    {
                        long value = zeroTSC - realRecord.FunctionRecord.StartTSC;
                        e.CellData.Value = StringTable.ReadString(44386) + TimeFormatter.TscCurrentToString(value, TraceDuration);
                    }
                }
                else if (e.Column.Name == StringTable.ReadString(88797))
                {
                    long zeroTSC = 0;
                    long value = 0;

                    if (lastFoundItem != null)
                    {
                        zeroTSC = lastFoundItem.FunctionRecord.StartTSC;
                    }
                    // This column uses the same relative scheme with EndTSC, but fills only
                    // records that are call-count-only; for other records it stays empty.
                    if (realRecord.IsCallCountOnly)
                    {
                        if (realRecord.FunctionRecord.EndTSC >= zeroTSC)
                        {
                            value = realRecord.FunctionRecord.EndTSC - zeroTSC;
                            e.CellData.Value = TimeFormatter.TscCurrentToString(value, TraceDuration);
                        }
                        else
                        {
                            value = zeroTSC - realRecord.FunctionRecord.EndTSC;
                            e.CellData.Value = StringTable.ReadString(44386) + TimeFormatter.TscCurrentToString(value, TraceDuration);
                        }
                    }
                }
                else if (e.Column.Name == StringTable.ReadString(15796))
                {
                    // This column and the next both show ResourceTime with format 38993.
                    e.CellData.Value = realRecord.ResourceTime;
                    e.CellData.Format = StringTable.ReadString(38993);
                }
                else if (e.Column.Name == StringTable.ReadString(88948))
                {
                    e.CellData.Value = realRecord.ResourceTime;
                    e.CellData.Format = StringTable.ReadString(38993);
                }
                else if (e.Column.Name == StringTable.ReadString(33746))
                {
                    // A minimum time of 0 leaves the cell empty; the maximum and average columns
                    // below show their values even when they are 0.
                    if (realRecord.MinimumTime != 0)
                    {
                        e.CellData.Value = realRecord.MinimumTime;
                        e.CellData.Format = StringTable.ReadString(38993);
                    }
                }
                else if (e.Column.Name == StringTable.ReadString(88898))
                {
                    e.CellData.Value = realRecord.MaximumTime;
                    e.CellData.Format = StringTable.ReadString(38993);
                }
                else if (e.Column.Name == StringTable.ReadString(92662))
                {
                    e.CellData.Value = realRecord.AverageTime;
                    e.CellData.Format = StringTable.ReadString(38993);
                }
                else if (e.Column.Name == StringTable.ReadString(43358))
                {
                    bool goodPrecision = false;
                    // AccumulatedTime reports precision through the ref flag, and the value is
                    // formatted as a ratio of TraceDuration with minimumDuration as the lower
                    // bound. A record that shows function entry counts is always treated as
                    // imprecise, and imprecise rows without a backtrace warning get the entry-row
                    // styles.
                    long time = realRecord.AccumulatedTime(ref goodPrecision);
                    var text = MainForm.FormatTimeRatio(time, TraceDuration, minimumDuration);
                    e.CellData.Value = text;

                    goodPrecision &= !realRecord.ShowFuncEntryCount;
                    if (!realRecord.BacktraceWarning && !goodPrecision)
                    {
                        e.CellData.EvenStyle = entryRowBinding.CellBindings[e.Column].EvenStyle;
                        e.CellData.OddStyle = entryRowBinding.CellBindings[e.Column].OddStyle;
                    }
                }
                else if (e.Column.Name == StringTable.ReadString(92192))
                {
                    long TSC = realRecord.AccumulatedTSC;
                    // The TSC text appears only when the total is positive, and TraceDuration is
                    // passed as the frequency argument. Unlike the accumulated-time column, the
                    // entry-row style is applied to every row without a backtrace warning whenever
                    // a binding exists, regardless of precision.
                    if (TSC > 0)
                    {
                        var cpuFrequency = TraceDuration;
                        var text = MainForm.FormatTimeRatio(TSC, cpuFrequency, minimumDuration);
                        e.CellData.Value = text;
                    }
                    if (!realRecord.BacktraceWarning)
                    {
                        var cellBinding = entryRowBinding.CellBindings[e.Column];
                        if (cellBinding != null)
                        {
                            e.CellData.EvenStyle = cellBinding.EvenStyle;
                            e.CellData.OddStyle = cellBinding.OddStyle;
                        }
                    }
                }
                else if (e.Column.Name == StringTable.ReadString(43369))
                {
                    // Returns at once, so this column gets nothing more than the styles set above.
                    return;
                }
                else if (e.Column.Name == StringTable.ReadString(1320))
                {
                    e.CellData.Value = realRecord.FunctionRecord.FunctionId;
                }
                else if (e.Column.Name == StringTable.ReadString(32073))
                {
                    // The file name appears only for records that have a ScriptFunction.
                    if (realRecord.ScriptFunction != null)
                    {
                        e.CellData.Value = realRecord.ScriptFunction.FileName;
                    }
                }
                else if (e.Column.Name == StringTable.ReadString(44502))
                {
                    bool goodPrecision = false;
                    // Self time is formatted like accumulated time, but here the precision flag
                    // does not change the style.
                    long time = realRecord.AccumulatedSelfTime(ref goodPrecision);
                    var text = MainForm.FormatTimeRatio(time, TraceDuration, minimumDuration);
                    e.CellData.Value = text;
                }
                else if (e.Column.Name == StringTable.ReadString(92295))
                {
                    // CPU time appears only when it is positive, and is formatted against
                    // TraceDuration in the same way as the TSC column.
                    long cpuTime = realRecord.AccumulatedCPUTime;
                    if (cpuTime > 0)
                    {
                        var cpuFrequency = TraceDuration;
                        var text = MainForm.FormatTimeRatio(cpuTime, cpuFrequency, minimumDuration);
                        e.CellData.Value = text;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the lookup is logged and the event returns normally, so the
                // cell keeps whatever was assigned before the failure.
                MainForm.LogException(ex);
            }
        }
        #endregion
    }
}
