/*
 * Fills the cells of a virtual tree view of call nodes: ApplyCellData looks at how many entries
 * the row's list holds and either writes heading text or passes the row to one of six Format
 * methods. The Format methods share one pattern. Each first clears the node's filter group when no
 * filter is active. The first column then gets filter colours and a display name, the second a
 * value or formatted time, and the third a whole-number percentage with its text hidden.
 * ApplyFilterColor turns a node's filter group into text and background colours from the active
 * filter list. Shared values such as RowCount, DisplayScale and the tick totals are read from the
 * view, and nothing here writes them.
 */
#region Using Directives

using System;
using System.Collections;
using System.Drawing;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;

#endregion

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class SummaryView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Writes the value for one cell. If the list holds one entry, the row gets heading text;
        /// if it holds two, a Format method fills it. Lists of any other length leave the cell
        /// untouched. A key that matches none of the string table entries also leaves the cell
        /// untouched.
        /// </summary>
        private void ApplyCellData(System.Collections.ArrayList arrayList, GetCellDataEventArgs e)
        {
            // Each key is compared with string table entries by string equality, so a key matches
            // only if its text is exactly the same.
            switch (arrayList.Count)
            {
                case 1:
                    {
                        // With exactly one entry, Count - 1 is 0, so this reads the same element
                        // as the two-entry case reads with index 0.
                        string key = arrayList[arrayList.Count - 1].ToString();
                        // Five keys are handled here. The two-entry case handles seven, so the
                        // other two keys get no heading text.
                        if (key == StringTable.ReadString(74272))
                        {
                            if (e.Column == nameColumn)
                            {
                                // RowCount is put into a format string, so the heading shows the
                                // number of rows it covers.
                                e.CellData.Value = string.Format(StringTable.ReadString(87912), RowCount);
                            }
                            else if (e.Column == NameColumn)
                            {
                                // Under this first key, the second column gets fixed text that
                                // does not depend on DisplayScale.
                                e.CellData.Value = StringTable.ReadString(31871);
                            }
                        }
                        else if (key == StringTable.ReadString(86668))
                        {
                            if (e.Column == nameColumn)
                            {
                                e.CellData.Value = string.Format(StringTable.ReadString(87975), RowCount);
                            }
                            else if (e.Column == NameColumn)
                            {
                                // A DisplayScale of 0 gets fixed text. Any other scale builds the
                                // heading from two string table parts with UnitSuffix between
                                // them, so the heading follows the chosen unit.
                                if (DisplayScale == 0)
                                {
                                    e.CellData.Value = StringTable.ReadString(24865);
                                }
                                else
                                {
                                    e.CellData.Value = StringTable.ReadString(88066) + UnitSuffix + StringTable.ReadString(31654);
                                }
                            }
                        }
                        else if (key == StringTable.ReadString(74183))
                        {
                            if (e.Column == nameColumn)
                            {
                                e.CellData.Value = string.Format(StringTable.ReadString(88079), RowCount);
                            }
                            else if (e.Column == NameColumn)
                            {
                                if (DisplayScale == 0)
                                {
                                    e.CellData.Value = StringTable.ReadString(24865);
                                }
                                else
                                {
                                    e.CellData.Value = StringTable.ReadString(88066) + UnitSuffix + StringTable.ReadString(31654);
                                }
                            }
                        }
                        else if (key == StringTable.ReadString(86641))
                        {
                            if (e.Column == nameColumn)
                            {
                                e.CellData.Value = string.Format(StringTable.ReadString(88154), RowCount);
                            }
                            else if (e.Column == NameColumn)
                            {
                                if (DisplayScale == 0)
                                {
                                    e.CellData.Value = StringTable.ReadString(24865);
                                }
                                else
                                {
                                    e.CellData.Value = StringTable.ReadString(88066) + UnitSuffix + StringTable.ReadString(31654);
                                }
                            }
                        }
                        else if (key == StringTable.ReadString(86699))
                        {
                            if (e.Column == nameColumn)
                            {
                                e.CellData.Value = string.Format(StringTable.ReadString(88259), RowCount);
                            }
                            else if (e.Column == NameColumn)
                            {
                                if (DisplayScale == 0)
                                {
                                    e.CellData.Value = StringTable.ReadString(24865);
                                }
                                else
                                {
                                    e.CellData.Value = StringTable.ReadString(88066) + UnitSuffix + StringTable.ReadString(31654);
                                }
                            }
                        }

                        break;
                    }

                case 2:
                    {
                        // Under a two-entry list, the first element decides which measure the row
                        // shows. The row's Item must be a CallNode2, since each Format method
                        // casts it without checking.
                        string key = arrayList[0].ToString();
                        if (key == StringTable.ReadString(74272))
                        {
                            FormatSelfTime(e);
                        }
                        else if (key == StringTable.ReadString(86668))
                        {
                            FormatAverageTime(e);
                        }
                        else if (key == StringTable.ReadString(74183))
                        {
                            FormatTotalTime(e);
                        }
                        else if (key == StringTable.ReadString(86641))
                        {
                            FormatCumulativeTime(e);
                        }
                        else if (key == StringTable.ReadString(87094))
                        {
                            FormatMinimumTime(e);
                        }
                        else if (key == StringTable.ReadString(86699))
                        {
                            FormatMaximumTime(e);
                        }
                        else if (key == StringTable.ReadString(87125))
                        {
                            // This last key is not formatted here; the whole argument object is
                            // handed to OnGetCellData.
                            OnGetCellData(e);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// The second column gets the node's Element.Count. The third column gets that count as a
        /// share of GrandTotal. For example, Count 37 with GrandTotal 120 gives 30.83, which rounds
        /// to 31.
        /// </summary>
        private void FormatSelfTime(GetCellDataEventArgs e)
        {
            CallNode2 treeItem = (CallNode2)e.Row.Item;
            // With no active filter, the node's group index is set to 0. This stops a group left
            // over from an earlier filter from colouring the row, because ApplyFilterColor only
            // runs for a non-zero index.
            if (StateHost.ActiveFilterCount == 0)
            {
                treeItem.FilterGroupIndex = 0;
            }

            if (e.Column == nameColumn)
            {
                if (treeItem.FilterGroupIndex != 0)
                {
                    ApplyFilterColor(e, treeItem);
                }

                // When ProfileLookup is null, the first column gets no name and FormatCellData is
                // not called, but any filter colour has already been applied.
                if (TraceSession2.Clock.ProfileLookup != null)
                {
                    MainForm.FormatCellData(e, treeItem);
                    // The display name is set after FormatCellData, so it is the last value this
                    // method writes to the cell.
                    e.CellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(treeItem.Element.FunctionId, MainForm.ShowHints, MainForm.SkipWarnings);
                }
            }
            else if (e.Column == NameColumn)
            {
                e.CellData.Value = treeItem.Element.Count;
            }
            else if (e.Column == PercentColumn)
            {
                // Math.Round uses round-half-to-even by default. A share of exactly 12.5 becomes
                // 12 and 13.5 becomes 14. The cast to int then only changes the type, because the
                // number is already whole.
                double relativeTime = Math.Round((100d * treeItem.Element.Count) / GrandTotal, 0);
                e.CellData.Value = (int)relativeTime;
                // The rounded percentage is kept as the cell's value, but its text is not drawn.
                e.CellData.ShowText = false;
            }
        }

        private void FormatAverageTime(GetCellDataEventArgs e)
        {
            CallNode2 treeItem = (CallNode2)e.Row.Item;
            if (StateHost.ActiveFilterCount == 0)
            {
                treeItem.FilterGroupIndex = 0;
            }

            if (e.Column == nameColumn)
            {
                if (treeItem.FilterGroupIndex != 0)
                {
                    ApplyFilterColor(e, treeItem);
                }

                if (TraceSession2.Clock.ProfileLookup != null)
                {
                    MainForm.FormatCellData(e, treeItem);
                    e.CellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(treeItem.Element.FunctionId, MainForm.ShowHints, MainForm.SkipWarnings);
                }
            }
            else if (e.Column == NameColumn)
            {
                // The ref flag must be set before it is passed. GetAverageTime may change it, but
                // its value is not read afterwards.
                bool isThreadWithoutCPUData = false;
                long value = treeItem.GetAverageTime(ref isThreadWithoutCPUData);
                // The raw time is passed with TraceLength and DisplayScale, so the text depends on
                // the scale the view has chosen.
                string retStr = MainForm.FormatTimeRatio(value, TraceLength, DisplayScale);
                e.CellData.Value = retStr;
            }
            else if (e.Column == PercentColumn)
            {
                bool isThreadWithoutCPUData = false;
                long averageTime = treeItem.GetAverageTime(ref isThreadWithoutCPUData);
                // The average time is measured against TotalTicksFrame. For example, 250 ticks of
                // 1000 gives 25.
                double relativeTime = Math.Round((100d * averageTime) / TotalTicksFrame, 0);
                e.CellData.Value = (int)relativeTime;
                e.CellData.ShowText = false;
            }
        }

        private void FormatTotalTime(GetCellDataEventArgs e)
        {
            CallNode2 treeItem = (CallNode2)e.Row.Item;
            if (StateHost.ActiveFilterCount == 0)
            {
                treeItem.FilterGroupIndex = 0;
            }

            if (e.Column == nameColumn)
            {
                if (treeItem.FilterGroupIndex != 0)
                {
                    ApplyFilterColor(e, treeItem);
                }

                if (TraceSession2.Clock.ProfileLookup != null)
                {
                    MainForm.FormatCellData(e, treeItem);
                    e.CellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(treeItem.Element.FunctionId, MainForm.ShowHints, MainForm.SkipWarnings);
                }
            }
            else if (e.Column == NameColumn)
            {
                bool isThreadWithoutCPUData = false;
                long value = treeItem.GetTotalTime(ref isThreadWithoutCPUData);
                string retStr = MainForm.FormatTimeRatio(value, TraceLength, DisplayScale);
                e.CellData.Value = retStr;
            }
            else if (e.Column == PercentColumn)
            {
                bool isThreadWithoutCPUData = false;
                long totalTime = treeItem.GetTotalTime(ref isThreadWithoutCPUData);
                // The total time is measured against TotalTicksSession. Each Format method divides
                // by its own total field, so percentages from different rows are not on one base.
                double relativeTime = Math.Round((100d * totalTime) / TotalTicksSession, 0);
                e.CellData.Value = (int)relativeTime;
                e.CellData.ShowText = false;
            }
        }

        private void FormatCumulativeTime(GetCellDataEventArgs e)
        {
            CallNode2 treeItem = (CallNode2)e.Row.Item;
            if (StateHost.ActiveFilterCount == 0)
            {
                treeItem.FilterGroupIndex = 0;
            }

            if (e.Column == nameColumn)
            {
                if (treeItem.FilterGroupIndex != 0)
                {
                    ApplyFilterColor(e, treeItem);
                }

                if (TraceSession2.Clock.ProfileLookup != null)
                {
                    MainForm.FormatCellData(e, treeItem);
                    e.CellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(treeItem.Element.FunctionId, MainForm.ShowHints, MainForm.SkipWarnings);
                }
            }
            else if (e.Column == NameColumn)
            {
                // The second column reads CumulativeTime from the node directly, with no ref flag.
                long value = treeItem.CumulativeTime;
                string retStr = MainForm.FormatTimeRatio(value, TraceLength, DisplayScale);
                e.CellData.Value = retStr;
            }
            else if (e.Column == PercentColumn)
            {
                long cumulativeTime = treeItem.CumulativeTime;
                // The cumulative time is measured against TotalTicksRoot.
                double relativeTime = Math.Round((100d * cumulativeTime) / TotalTicksRoot, 0);
                e.CellData.Value = (int)relativeTime;
                e.CellData.ShowText = false;
            }
        }

        private void FormatMinimumTime(GetCellDataEventArgs e)
        {
            CallNode2 treeItem = (CallNode2)e.Row.Item;
            if (StateHost.ActiveFilterCount == 0)
            {
                treeItem.FilterGroupIndex = 0;
            }

            if (e.Column == nameColumn)
            {
                if (treeItem.FilterGroupIndex != 0)
                {
                    ApplyFilterColor(e, treeItem);
                }

                if (TraceSession2.Clock.ProfileLookup != null)
                {
                    MainForm.FormatCellData(e, treeItem);
                    e.CellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(treeItem.Element.FunctionId, MainForm.ShowHints, MainForm.SkipWarnings);
                }
            }
            else if (e.Column == NameColumn)
            {
                // The second column shows MinimumTime. The percentage below is still based on
                // CumulativeTime.
                long value = treeItem.MinimumTime;
                string retStr = MainForm.FormatTimeRatio(value, TraceLength, DisplayScale);
                e.CellData.Value = retStr;
            }
            else if (e.Column == PercentColumn)
            {
                long cumulativeTime = treeItem.CumulativeTime;
                // The node's CumulativeTime is divided by TotalTicksProcess.
                double relativeTime = Math.Round((100d * cumulativeTime) / TotalTicksProcess, 0);
                e.CellData.Value = (int)relativeTime;
                e.CellData.ShowText = false;
            }
        }

        private void FormatMaximumTime(GetCellDataEventArgs e)
        {
            CallNode2 treeItem = (CallNode2)e.Row.Item;
            if (StateHost.ActiveFilterCount == 0)
            {
                treeItem.FilterGroupIndex = 0;
            }

            if (e.Column == nameColumn)
            {
                if (treeItem.FilterGroupIndex != 0)
                {
                    ApplyFilterColor(e, treeItem);
                }

                if (TraceSession2.Clock.ProfileLookup != null)
                {
                    MainForm.FormatCellData(e, treeItem);
                    e.CellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(treeItem.Element.FunctionId, MainForm.ShowHints, MainForm.SkipWarnings);
                }
            }
            else if (e.Column == NameColumn)
            {
                // The second column shows MaximumTime. The percentage below is based on
                // CumulativeTime.
                long value = treeItem.MaximumTime;
                string retStr = MainForm.FormatTimeRatio(value, TraceLength, DisplayScale);
                e.CellData.Value = retStr;
            }
            else if (e.Column == PercentColumn)
            {
                long cumulativeTime = treeItem.CumulativeTime;
                // The node's CumulativeTime is divided by TotalTicksThread.
                double relativeTime = Math.Round((100d * cumulativeTime) / TotalTicksThread, 0);
                e.CellData.Value = (int)relativeTime;
                e.CellData.ShowText = false;
            }
        }

        /// <summary>
        /// Looks up the filter entry for the node's group and colours the cell from it. Callers
        /// pass only nodes with a non-zero FilterGroupIndex.
        /// </summary>
        private void ApplyFilterColor(GetCellDataEventArgs e, CallNode2 treeItem)
        {
            // Group indexes start at 1, with 0 meaning no group, so group 1 maps to active item 0.
            ProfileFilterEntry profileFilterEntry = FilterHost.Filter.GetActiveItem(treeItem.FilterGroupIndex - 1);
            // If there is no entry for that position, the cell keeps its current styles.
            if (profileFilterEntry != null)
            {
                // Both colour strings are parsed as HTML colour text with
                // ColorTranslator.FromHtml.
                System.Drawing.Color textColor = ColorTranslator.FromHtml(profileFilterEntry.ColorDisplay);
                System.Drawing.Color color = ColorTranslator.FromHtml(profileFilterEntry.BackgroundColorDisplay);
                // New Style objects built from the current odd and even styles are put on the cell
                // before any colour is changed. The colour changes are then made on these new
                // objects, not on the style objects the cell held before.
                e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
                // The text colour is set on both the odd and even styles, so it is applied
                // whichever row style the cell uses.
                e.CellData.OddStyle.ForeColor = textColor;
                e.CellData.EvenStyle.ForeColor = textColor;
                // A background is applied only if its alpha is 255, which means fully opaque. A
                // transparent or partly transparent value leaves the existing background as it
                // was, while the text colour is still applied.
                if (color.A == 255)
                {
                    e.CellData.OddStyle.BackColor = color;
                    e.CellData.EvenStyle.BackColor = color;
                }
            }
        }
    }
}
