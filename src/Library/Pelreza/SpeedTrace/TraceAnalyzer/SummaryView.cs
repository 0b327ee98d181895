/*
 * Fills the cells of a summary tree grid on demand. Each GetCellDataEventArgs request arrives with
 * a list of keys for the row, and the handlers choose what to show from the list's length and from
 * key strings looked up in StringPool. SetTraceInfoCellData shows trace and target-process details
 * taken from the TraceOutput, from the first target computer and process of its Project, and from
 * absolute start and end times resolved through MainClass.TraceOutput2TPI. SetSummaryCellData
 * writes section headers for one-key paths and passes two-key paths to per-section handlers that
 * read the row's CallTreeNode. These handlers share view state: SelectedCount, TimeBase,
 * ClockSpeed, the totals behind the percentages, and ActiveFilters, which decides whether
 * ApplyFilterStyle colors a name cell.
 */
using Pelreza.RuntimeAnalyzer.Search;
namespace Pelreza.SpeedTrace.TraceAnalyzer {
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using Infralution.Controls.VirtualTree;
    using Localization;
    using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
    using Pelreza.SpeedTrace.TraceProcessing;
    using Pelreza.SpeedTrace.TraceProcessing.Common;
    using WeifenLuo.WinFormsUI.Docking;
    using Column = Infralution.Controls.VirtualTree.Column;

    public partial class SummaryView : DockContent, IAnalysisView, ISearchCaller {

        #region method refactored

        /// <summary>
        /// Fills a trace-information cell according to path depth. A one-key path is a top-level
        /// row, and only its name column gets text. A two-key path is a detail row, and its last
        /// key chooses both the label for the name column and the value for the value column. A key
        /// that matches no branch leaves the cell untouched. Project data is always read at index 0
        /// of TargetComputer and TargetProcess, so those branches need at least one target computer
        /// and one target process.
        /// </summary>
        private void SetTraceInfoCellData(TraceOutput Trace, ArrayList list, GetCellDataEventArgs e) {
            Project Project = Trace.Project;
            switch (list.Count) {
                case 1:
                    // With exactly one element, list[list.Count - 1] is list[0], which is the key
                    // that identifies the row.
                    string ValType = list[list.Count - 1].ToString();
                    if (e.Column == NameColumn) {

                        // A top-level row only gets a caption in the name column; its value column
                        // is never written here.
                        if (ValType == StringPool.GetString(109270)) {
                            // value
                            e.CellData.Value = StringPool.GetString(109987);
                            return;
                        }

                        // Every other top-level key leaves the cell blank. The remaining key
                        // builds a caption from a prefix, the process name, a separator and the
                        // command-line arguments.
                        if (ValType != StringPool.GetString(1821)) return;
                        // value
                        string arguments = Project.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;
                        // Null arguments are turned into an empty string, so the caption then
                        // simply ends with the separator.
                        if (string.IsNullOrEmpty(arguments)) arguments = "";
                        e.CellData.Value = StringPool.GetString(110014) + Project.TargetComputer[0].TargetProcess[0].Name + StringPool.GetString(53682) + arguments;
                        return;

                    }
                    break;

                case 2:
                    // For a two-key path the last element is list[1]. The name branch and the
                    // value branch below both test it, and each writes only when the requested
                    // column matches.
                    string ValType2 = list[list.Count - 1].ToString();
                    if (e.Column == NameColumn) {

                        // Most keys map to a fixed pooled label. One key uses its own pooled
                        // string as the label, and another builds its label from the process name
                        // and arguments instead.
                        if (ValType2 == StringPool.GetString(109386)) {
                            e.CellData.Value = StringPool.GetString(110054);
                        } else if (ValType2 == StringPool.GetString(109409)) {
                            e.CellData.Value = StringPool.GetString(110079);
                        } else if (ValType2 == StringPool.GetString(109437)) {
                            e.CellData.Value = StringPool.GetString(110112);
                        } else if (ValType2 == StringPool.GetString(109474)) {
                            e.CellData.Value = StringPool.GetString(110151);
                        } else if (ValType2 == StringPool.GetString(109414)) {
                            e.CellData.Value = StringPool.GetString(110182);
                        } else if (ValType2 == StringPool.GetString(109530)) {
                            e.CellData.Value = StringPool.GetString(110207);
                        } else if (ValType2 == StringPool.GetString(109553)) {
                            e.CellData.Value = StringPool.GetString(110244);
                        } else if (ValType2 == StringPool.GetString(109578)) {
                            e.CellData.Value = StringPool.GetString(110271);
                        } else if (ValType2 == StringPool.GetString(109617)) {
                            e.CellData.Value = StringPool.GetString(109617);
                        } else if (ValType2 == StringPool.GetString(110031)) {
                            // value
                            string arg = Project.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;
                            if (String.IsNullOrEmpty(arg)) { arg = ""; }
                            e.CellData.Value = Project.TargetComputer[0].TargetProcess[0].Name + StringPool.GetString(53682) + arg;
                        } else if (ValType2 == StringPool.GetString(109503)) {
                            e.CellData.Value = StringPool.GetString(110312);
                        } else if (ValType2 == StringPool.GetString(109646)) {
                            e.CellData.Value = StringPool.GetString(110353);
                        } else if (ValType2 == StringPool.GetString(109675)) {
                            e.CellData.Value = StringPool.GetString(110384);
                        } else if (ValType2 == StringPool.GetString(109694)) {
                            e.CellData.Value = StringPool.GetString(110417);
                        } else if (ValType2 == StringPool.GetString(109709)) {
                            e.CellData.Value = StringPool.GetString(110446);
                        }

                    }
                    // not name column
                    if (e.Column == ValueColumn) {

                        // Values come from TraceItems or from the project. Most text values that
                        // are null or empty fall back to the same pooled placeholder string.
                        if (ValType2 == StringPool.GetString(109386)) {
                            // value
                            e.CellData.Value = Project.TargetComputer[0].Name;
                        } else if (ValType2 == StringPool.GetString(109437)) {
                            // value
                            long clockSpeed = Trace.TraceItems.ClockSpeed;
                            // The clock value is divided by 1,000,000.0 in floating point and then
                            // formatted with a pooled format string and a suffix. For example,
                            // 2,400,000,000 becomes 2400 before formatting.
                            e.CellData.Value = (clockSpeed / 1000000.0).ToString(StringPool.GetString(7858)) + StringPool.GetString(110473);
                        } else if (ValType2 == StringPool.GetString(109474)) {
                            // The count is used only when its Specified flag is set; otherwise the
                            // placeholder is shown instead of whatever count is stored.
                            if (!Trace.TraceItems.ProcessorCountSpecified) {
                                // value
                                e.CellData.Value = StringPool.GetString(20858);
                            } else {
                                // value
                                e.CellData.Value = Trace.TraceItems.ProcessorCount;
                            }
                        } else if (ValType2 == StringPool.GetString(109409)) {
                            // value
                            var osVal = Trace.TraceItems.OperatingSystem;
                            e.CellData.Value = String.IsNullOrEmpty(osVal) ? StringPool.GetString(20858) : osVal;
                        } else if (ValType2 == StringPool.GetString(109414)) {
                            // value
                            var userName = Trace.TraceItems.CurrentUserName;
                            if (String.IsNullOrEmpty(userName)) {
                                e.CellData.Value = StringPool.GetString(20858);
                            } else {
                                // Only the user name is checked. An empty domain therefore gives
                                // the separator followed directly by the name.
                                e.CellData.Value = Trace.TraceItems.UserDomain + StringPool.GetString(110482) + userName;
                            }
                        } else if (ValType2 == StringPool.GetString(109530)) {
                            // value
                            var runningAs = Trace.TraceItems.TargetProcessRunningAs;
                            e.CellData.Value = (String.IsNullOrEmpty(runningAs)) ? StringPool.GetString(20858) : runningAs;
                        } else if (ValType2 == StringPool.GetString(109553)) {
                            // value
                            var rdpusr = Trace.TraceItems.RDP_UserName;
                            e.CellData.Value = String.IsNullOrEmpty(rdpusr) ? StringPool.GetString(20858) : rdpusr;
                        } else if (ValType2 == StringPool.GetString(109578)) {
                            // value
                            var rdpcip = Trace.TraceItems.RDP_ClientIPAddress;
                            e.CellData.Value = String.IsNullOrEmpty(rdpcip) ? StringPool.GetString(20858) : rdpcip;
                        } else if (ValType2 == StringPool.GetString(109617)) {
                            // value
                            var sif = Trace.TraceItems.ProductVersionOfProcess;
                            e.CellData.Value = String.IsNullOrEmpty(sif) ? StringPool.GetString(20858) : sif;
                        } else if (ValType2 == StringPool.GetString(109503)) {
                            // pid
                            string name = Project.TargetComputer[0].TargetProcess[0].Name;
                            // A missing process name is replaced by a pooled fallback, so this
                            // cell always has text.
                            if (String.IsNullOrEmpty(name)) { name = StringPool.GetString(21809); }

                            // attach pid
                            if (!String.IsNullOrEmpty(Trace.TraceItems.PID)) {
                                string pid = Trace.TraceItems.PID;
                                // A recorded PID is placed between two pooled strings after the
                                // name; without a PID, only the name is shown.
                                e.CellData.Value = name + StringPool.GetString(53721) + pid + StringPool.GetString(29984);
                            } else {
                                e.CellData.Value = name;
                            }
                        } else if (ValType2 == StringPool.GetString(109646)) {
                            // value
                            string arg = Project.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;
                            if (String.IsNullOrEmpty(arg)) { arg = ""; }
                            e.CellData.Value = arg;
                        } else if (ValType2 == StringPool.GetString(109675)) {
                            // The DateTime is stored unformatted, and the pooled Format string set
                            // next tells the grid how to render it.
                            e.CellData.Value = GetTraceStartTime(Trace);
                            e.CellData.Format = StringPool.GetString(110485);
                        } else if (ValType2 == StringPool.GetString(109694)) {
                            e.CellData.Value = GetTraceEndTime(Trace);
                            e.CellData.Format = StringPool.GetString(110485);
                        } else if (ValType2 == StringPool.GetString(109709)) {
                            // Subtracting the two DateTime values gives a TimeSpan. No Format is
                            // set on this branch.
                            e.CellData.Value = GetTraceEndTime(Trace) - GetTraceStartTime(Trace);
                        }

                    }
                    break;

            }
        }


        /// <summary>
        /// Looks up the processing info stored for this trace in MainClass.TraceOutput2TPI and
        /// converts its relative start time to an absolute DateTime. The trace must already be a
        /// key in that map.
        /// </summary>
        private static DateTime GetTraceStartTime(TraceOutput tp) {
            var traceProfinfo = MainClass.TraceOutput2TPI[tp];
            return traceProfinfo.GetAbsoluteTime(traceProfinfo.RelativeTraceStartTime);
        }


        /// <summary>
        /// Works like GetTraceStartTime, using the relative end time.
        /// </summary>
        private static DateTime GetTraceEndTime(TraceOutput tp) {
            var traceProfinfo = MainClass.TraceOutput2TPI[tp];
            return traceProfinfo.GetAbsoluteTime(traceProfinfo.RelativeTraceEndTime);
        }

        /// <summary>
        /// Fills a summary cell. A one-key path is a section header, whose name cell formats a
        /// caption with SelectedCount. A two-key path is a function row inside a section: its first
        /// key names the section and picks the handler that reads the row's CallTreeNode.
        /// </summary>
        private void SetSummaryCellData(ArrayList list, GetCellDataEventArgs e) {
            switch (list.Count) {


                case 1:
                    string ValType = list[list.Count - 1].ToString();
                    // The calls header differs from the other headers: its value cell gets a fixed
                    // string regardless of TimeBase, and other columns are left alone.
                    if (ValType == StringPool.GetString(97242)) {
                        if (e.Column == NameColumn) {
                            e.CellData.Value = string.Format(StringPool.GetString(110546), SelectedCount);
                            return;
                        }

                        if (e.Column == ValueColumn) {
                            e.CellData.Value = StringPool.GetString(31782);
                        }
                        return;
                    }

                    string caption;
                    // Each of the remaining header keys selects a caption format. Unknown keys
                    // return without touching the cell.
                    if (ValType == StringPool.GetString(109310)) {
                        caption = StringPool.GetString(110609);
                    } else if (ValType == StringPool.GetString(97153)) {
                        caption = StringPool.GetString(110713);
                    } else if (ValType == StringPool.GetString(109283)) {
                        caption = StringPool.GetString(110788);
                    } else if (ValType == StringPool.GetString(109341)) {
                        caption = StringPool.GetString(110893);
                    } else {
                        return;
                    }

                    if (e.Column == NameColumn) {
                        // value
                        e.CellData.Value = string.Format(caption, SelectedCount);
                        return;
                    }

                    // not name column
                    if (e.Column == ValueColumn) {
                        string str;
                        // A TimeBase of exactly 0.0 gives a fixed header text. Any other value
                        // puts SelectedFunctionName between a pooled prefix and suffix.
                        if (TimeBase == 0.0) {
                            str = StringPool.GetString(22999);
                        } else {
                            str = StringPool.GetString(110700) + SelectedFunctionName + StringPool.GetString(31565);
                        }

                        e.CellData.Value = str;
                    }
                    break;
                case 2:
                    // For detail rows the section is read from the first key, list[0]; the second
                    // element is not used for dispatch.
                    string ValType1 = list[0].ToString();
                    if (ValType1 == StringPool.GetString(97242)) {
                        SetCallsCellData(e);
                    } else if (ValType1 == StringPool.GetString(109310)) {
                        SetOwnCellData(e);
                    } else if (ValType1 == StringPool.GetString(97153)) {
                        SetNettoCellData(e);
                    } else if (ValType1 == StringPool.GetString(109283)) {
                        GetOwnCpuCellData(e);
                    } else if (ValType1 == StringPool.GetString(109736)) {
                        GetTotalCpuCellData(e);
                    } else if (ValType1 == StringPool.GetString(109341)) {
                        GetOwnWaitingCellData(e);
                    } else if (ValType1 == StringPool.GetString(109767)) {
                        GetTotalWaitingCellData(e);
                    }
                    break;
            }
        }
        #endregion


        #region more method refactoring

        /// <summary>
        /// Fills a row in the calls section. The name column gets optional filter styling,
        /// rich-text formatting and the method name from the method table. The value column gets
        /// the raw call count. The percent column gets that count as a whole-number share of
        /// TotalCalls, with its text hidden.
        /// </summary>
        private void SetCallsCellData(GetCellDataEventArgs e) {
            CallTreeNode ctn = (CallTreeNode)e.Row.Item;

            // With no active filters, any Rule left on the node is reset to 0, so filter colors
            // are not drawn after the filters are cleared.
            if (ActiveFilters.Count == 0) {
                ctn.Rule = 0;
            }

            if (e.Column == NameColumn) {
                // name
                if (ctn.Rule != 0) { ApplyFilterStyle(e, ctn); }

                // Without a loaded method table the name cell gets no value, and the method still
                // returns here.
                if (TraceProfilersInfo.InfoMain.MethodTable != null) {
                    // rich text formating
                    FormMain.SetRichFormatText(e, ctn);

                    e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetName(
                          ctn.RawData.MethodId,
                          FormMain.ShowNamespaces,
                          FormMain.ShowSignatures);
                }

                return;
            }


            // not name column
            if (e.Column == ValueColumn) {
                e.CellData.Value = ctn.RawData.Calls;
                return;
            }

            if (e.Column == PercentColumn) {
                // Example: 37 calls out of a TotalCalls of 150 gives 24.67, which rounds to 25.
                // Math.Round rounds halves to even, so 12.5 becomes 12.
                double tmp = Math.Round(100d * ctn.RawData.Calls / TotalCalls, 0);
                e.CellData.Value = (int)tmp;
                e.CellData.ShowText = false;
            }
        }

        /// <summary>
        /// Fills a row in the net-time section, with the same name-column handling as the calls
        /// section. Both the value and percent columns use the node's GetTotalNetto ticks; the
        /// sleep flag it returns is ignored.
        /// </summary>
        private void SetNettoCellData(GetCellDataEventArgs e) {
            CallTreeNode ctn = (CallTreeNode)e.Row.Item;

            if (ActiveFilters.Count == 0) {
                ctn.Rule = 0;
            }

            if (e.Column == NameColumn) {
                // name
                if (ctn.Rule != 0) { ApplyFilterStyle(e, ctn); }

                if (TraceProfilersInfo.InfoMain.MethodTable != null) {
                    // rich text formating
                    FormMain.SetRichFormatText(e, ctn);

                    e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetName(
                          ctn.RawData.MethodId,
                          FormMain.ShowNamespaces,
                          FormMain.ShowSignatures);
                }

                return;
            }

            // not name column
            if (e.Column == ValueColumn) {
                bool sleep = false;
                var ownValue = ctn.GetTotalNetto(out sleep);
                // The ticks are turned into display text by FormMain.GetTimeSpanValueByTicks,
                // using this view's ClockSpeed and TimeBase.
                string str = FormMain.GetTimeSpanValueByTicks(ownValue, ClockSpeed, TimeBase);

                e.CellData.Value = str;
                return;
            }

            if (e.Column == PercentColumn) {
                bool sleep = false;
                // GetTotalNetto is called again because each call to this handler serves only one
                // column.
                var ownValue = ctn.GetTotalNetto(out sleep);
                // Example: 300 net ticks out of a TotalNettoTicks of 1200 gives 25.
                double tmp = Math.Round(100.0 * ownValue / TotalNettoTicks);
                e.CellData.Value = (int)tmp;
                e.CellData.ShowText = false;
            }
        }

        /// <summary>
        /// Fills a row in the own-time section. It works like SetNettoCellData but uses GetOwn and
        /// takes the percentage against TotalOwnTicks.
        /// </summary>
        private void SetOwnCellData(GetCellDataEventArgs e) {
            CallTreeNode ctn = (CallTreeNode)e.Row.Item;

            if (ActiveFilters.Count == 0) {
                ctn.Rule = 0;
            }

            if (e.Column == NameColumn) {
                // name
                if (ctn.Rule != 0) { ApplyFilterStyle(e, ctn); }

                if (TraceProfilersInfo.InfoMain.MethodTable != null) {
                    // rich text formating
                    FormMain.SetRichFormatText(e, ctn);

                    e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetName(
                          ctn.RawData.MethodId,
                          FormMain.ShowNamespaces,
                          FormMain.ShowSignatures);
                }

                return;
            }


            // not name column
            if (e.Column == ValueColumn) {
                bool sleep = false;
                var ownValue = ctn.GetOwn(out sleep);
                string str = FormMain.GetTimeSpanValueByTicks(ownValue, ClockSpeed, TimeBase);

                e.CellData.Value = str;
                return;
            }

            if (e.Column == PercentColumn) {
                bool sleep = false;
                var ownValue = ctn.GetOwn(out sleep);
                // Example: 45 own ticks out of a TotalOwnTicks of 180 gives 25.0. The rounded
                // double has no fraction, so the int cast below only changes its type.
                var tmp = Math.Round(100.0 * ownValue / TotalOwnTicks);

                e.CellData.Value = (int)tmp;
                e.CellData.ShowText = false;
            }
        }

        /// <summary>
        /// Colors a name cell with the filter rule recorded on the node. Rule 0 means no match, so
        /// rule numbers start at 1 and Rule - 1 is the index among the filter's active items. A
        /// null item leaves the cell's styles as they were.
        /// </summary>
        private void ApplyFilterStyle(GetCellDataEventArgs e, CallTreeNode ctn) {
                // rule 
                var filter = ((CallTreeNode)CallTreeFunctions).Filter;
                var ruleItem = filter.GetActiveItem(ctn.Rule - 1);
                if (ruleItem != null) {

                    // color
                    Color c_color = System.Drawing.ColorTranslator.FromHtml(ruleItem.ColorDisplay);
                    Color cb_color = System.Drawing.ColorTranslator.FromHtml(ruleItem.BackgroundColorDisplay);

                    // set new cell styles
                    e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                    e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);

                    e.CellData.OddStyle.ForeColor = c_color;
                    e.CellData.EvenStyle.ForeColor = c_color;

                    // The background is set only for fully opaque colors, where alpha is 255. A
                    // color with lower alpha, such as "Transparent", keeps the existing
                    // background.
                    if (cb_color.A == 255) {
                        e.CellData.OddStyle.BackColor = cb_color;
                        e.CellData.EvenStyle.BackColor = cb_color;
                    }
                    return;
                }
        }

        #endregion

    }
}
