/*
 * Supplies cell styles and text for the summary tree and resolves how each trace should be
 * labelled. The tree asks for children through GetChildNodes and for cell contents through
 * FillCellData. FillCellData picks a style from rootRowBinding, machineRowBinding or
 * processRowBinding by path depth. It then passes the path minus its first element to
 * FillChildCellData when a TraceOutput heads the path, or to ApplyCellData when a matching
 * string-table entry heads it. Labels and values come from Program.TraceOutput2TracePath and
 * Program.TraceOutput2TPI, both keyed by the TraceOutput at the head of the row path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using WeifenLuo.WinFormsUI.Docking;
using System.IO;
using Pelreza.SpeedTrace.Migration;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class SummaryView : DockContent, ITraceView, IContextMenuHandler
    {
        #region Helper Methods
        /// <summary>
        /// Returns the shared rootNodes list for every request and does not consult e, so each node
        /// is given the same child list.
        /// </summary>
        private IList<CallNode2> GetChildNodes(GetChildrenEventArgs e)
        {
          return rootNodes;
        }

        /// <summary>
        /// Fills one cell from the row's path, where the first element is a TraceOutput or a label
        /// object and the path length gives the depth. The cast to ArrayList and every lookup run
        /// inside the try, so any exception is logged and the cell keeps whatever was set before
        /// the throw.
        /// </summary>
        private void FillCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                // Null when the head of the path is not a TraceOutput, which sends the row to the
                // string-compare branches below.
                TraceOutput traceOutput = e.Row.Path[0] as TraceOutput;

                // Only the name column of a top-level row gets a root style and a label; other
                // columns of that row are left untouched here.
                if (e.Row.Path.Count == 1 && e.Column == nameColumn)
                {
                    e.CellData.EvenStyle = rootRowBinding.CellBindings[e.Column].EvenStyle;
                    e.CellData.OddStyle = rootRowBinding.CellBindings[e.Column].OddStyle;

                    string firstElemStr = e.Row.Path[0].ToString();
                    if (traceOutput != null)
                    {
                        // This call can also set traceOutput.Path as a side effect, so the first
                        // branch may show that Path on this and later requests.
                        if (TryResolveTracePath(traceOutput))
                        {
                            e.CellData.Value = StringTable.ReadString(87174) + traceOutput.Path + ")";
                        }
                        else
                        {
                            // Falls back to the file-name part of the trace path mapped to this
                            // output, wrapped between a string-table prefix and a closing
                            // parenthesis.
                            string baseTraceFileName = Path.GetFileName(Program.TraceOutput2TracePath[traceOutput]);
                            e.CellData.Value = StringTable.ReadString(87263) + baseTraceFileName + ")";
                        }
                    }
                    else if (firstElemStr == StringTable.ReadString(86597))
                    {
                        e.CellData.Value = StringTable.ReadString(87306);
                    }
                }

                // Depth 2 uses the machine row styles and depth 3 or more uses the process row
                // styles; a style is copied only when the binding exists for this column.
                if (e.Row.Path.Count >= 2)
                {
                    CellBinding _cellbinding = machineRowBinding.CellBindings[e.Column];
                    CellBinding cellbinding_mergedRow = processRowBinding.CellBindings[e.Column];

                    if (e.Row.Path.Count == 2)
                    {
                        if (_cellbinding != null)
                        {
                            e.CellData.EvenStyle = _cellbinding.EvenStyle;
                            e.CellData.OddStyle = _cellbinding.OddStyle;
                        }
                    }
                    else
                    {
                        if (cellbinding_mergedRow != null)
                        {
                            e.CellData.EvenStyle = cellbinding_mergedRow.EvenStyle;
                            e.CellData.OddStyle = cellbinding_mergedRow.OddStyle;
                        }
                    }

                    string firstElemStr = e.Row.Path[0].ToString();
                    // GetRange(1, Count - 1) drops the head, so for example a path [output, A, B]
                    // becomes [A, B] and reaches FillChildCellData as a two-element path.
                    ArrayList remainingPath = (ArrayList)e.Row.Path;

                    if (traceOutput != null)
                    {
                        FillChildCellData(traceOutput, remainingPath.GetRange(1, remainingPath.Count - 1), e);
                    }
                    else if (firstElemStr == StringTable.ReadString(86597))
                    {
                        ApplyCellData(remainingPath.GetRange(1, remainingPath.Count - 1), e);
                    }
                }
            }
            catch (Exception ex) { MainForm.LogException(ex); }
        }

        /// <summary>
        /// Returns true when the output should be labelled by its own Path rather than by its
        /// mapped trace file, and false at once when no compare file is set.
        /// </summary>
        private bool TryResolveTracePath(TraceOutput traceOutput)
        {
            if (string.IsNullOrEmpty(Program.CompareFile)) return false;

            string _baseTraceFileName = Program.CompareFile;

            // When the output already has a Path, the compare file is loaded on each call and its
            // MergedOutputs are searched for an equal Path, using an ordinal == comparison.
            if (!string.IsNullOrEmpty(traceOutput.Path))
            {
                TraceOutput fileContents = OutputConverter.LoadOutput(Program.CompareFile);

                if (fileContents.MergedOutputs != null)
                {
                    foreach (TraceOutput to in fileContents.MergedOutputs)
                    {
                        if (to.Path == traceOutput.Path)
                            return true;
                    }
                }
            }

            // Otherwise the file-name part of the mapped trace path is compared, ignoring case
            // under the current culture, with Program.CompareFile exactly as stored.
            string traceOutputFile = Path.GetFileName(Program.TraceOutput2TracePath[traceOutput]);

            if (string.Equals(traceOutputFile, _baseTraceFileName, StringComparison.CurrentCultureIgnoreCase))
            {
                // On a match the compare file is written into traceOutput.Path, so a later call
                // with the same output first tries the MergedOutputs search.
                traceOutput.Path = _baseTraceFileName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills cells below a TraceOutput head, with remainingPath excluding that head. One
        /// element gives a group row where only the name column is written. Two elements give a
        /// detail row, where the last element's text picks the field. In a detail row nameColumn
        /// gets the field label and NameColumn gets the value. Other path lengths leave the cell
        /// unchanged.
        /// </summary>
        private void FillChildCellData( TraceOutput traceOutput, ArrayList remainingPath, GetCellDataEventArgs e )
        {
            Project prj = traceOutput.Project;

            switch (remainingPath.Count)
            {
                case 1:
                    {
                        string type = remainingPath[remainingPath.Count - 1].ToString();
                        if (e.Column == nameColumn)
                        {
                            if (type == StringTable.ReadString(86628))
                            {
                                e.CellData.Value = StringTable.ReadString(87345);
                            }
                            else if (type == StringTable.ReadString(1869))
                            {
                                // Only the first target computer and its first target process are
                                // read, so the project must hold at least one of each.
                                string args = prj.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;
                                // Null arguments become empty so the label ends with the separator
                                // and no trailing text.
                                if (string.IsNullOrEmpty(args)) args = "";

                                e.CellData.Value = StringTable.ReadString(87372) + prj.TargetComputer[0].TargetProcess[0].Name
                                    + StringTable.ReadString(87389) + args;
                            }
                        }
                    }
                    break;

                // Each branch compares the last path element with a string-table entry; a name
                // that matches none of them leaves both columns unchanged.
                case 2:
                    {
                        string type = remainingPath[remainingPath.Count - 1].ToString();

                        if (type == StringTable.ReadString(86744))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87415);

                            if (e.Column == NameColumn)
                                e.CellData.Value = prj.TargetComputer[0].Name;
                        }
                        else if (type == StringTable.ReadString(86795))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87473);

                            if (e.Column == NameColumn)
                            {
                                long clockSpeedSec = traceOutput.TraceItems.ClockSpeed;
                                // ClockSpeed is divided by one million and shown with the "F"
                                // format, so 2,400,000,000 gives "2400.00 MHz" under a culture
                                // that uses two decimal digits.
                                e.CellData.Value = ((clockSpeedSec / 1000000.0).ToString("F")) + " MHz";
                            }
                        }
                        else if (type == StringTable.ReadString(86832))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87512);

                            if (e.Column == NameColumn)
                            {
                                // The count is shown only when its Specified flag is set;
                                // otherwise the same fallback entry as the other empty fields is
                                // used.
                                if (!traceOutput.TraceItems.ProcessorCountSpecified)
                                {
                                    // set unknow string
                                    e.CellData.Value = StringTable.ReadString(20860);
                                }
                                else
                                {
                                    e.CellData.Value = traceOutput.TraceItems.ProcessorCount;
                                }
                            }
                        }
                        else if (type == StringTable.ReadString(86767))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87440);

                            if (e.Column == NameColumn)
                            {
                                string os = traceOutput.TraceItems.OperatingSystem;
                                e.CellData.Value = string.IsNullOrEmpty(os) ? StringTable.ReadString(20860) : os;
                            }
                        }
                        else if (type == StringTable.ReadString(86772))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87543);

                            if (e.Column == NameColumn)
                            {
                                string userName = traceOutput.TraceItems.CurrentUserName;

                                // The value is built as UserDomain, a backslash and the user name
                                // only when a user name exists; the domain itself is not checked.
                                if (string.IsNullOrEmpty(userName))
                                    e.CellData.Value = StringTable.ReadString(20860);
                                else
                                    e.CellData.Value = traceOutput.TraceItems.UserDomain + @"\" + userName;
                            }
                        }
                        else if (type == StringTable.ReadString(86888))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87568);

                            if (e.Column == NameColumn)
                            {
                                string UserName = traceOutput.TraceItems.TargetProcessRunningAs;
                                e.CellData.Value = string.IsNullOrEmpty(UserName) ? StringTable.ReadString(20860) : UserName;
                            }
                        }
                        else if (type == StringTable.ReadString(86911))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87605);

                            if (e.Column == NameColumn)
                            {
                                string RDP_User = traceOutput.TraceItems.RDP_UserName;
                                e.CellData.Value = string.IsNullOrEmpty(RDP_User) ? StringTable.ReadString(20860) : RDP_User;
                            }
                        }
                        else if (type == StringTable.ReadString(86936))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87632);

                            if (e.Column == NameColumn)
                            {
                                string Client_IP = traceOutput.TraceItems.RDP_ClientIPAddress;
                                e.CellData.Value = string.IsNullOrEmpty(Client_IP) ? StringTable.ReadString(20860) : Client_IP;
                            }
                        }
                        else if (type == StringTable.ReadString(86975))
                        {
                            // The same string-table entry serves both as the key matched here and
                            // as the label shown.
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(86975);

                            if (e.Column == NameColumn)
                            {
                                string ProductVersion = traceOutput.TraceItems.ProductVersionOfProcess;
                                e.CellData.Value = string.IsNullOrEmpty(ProductVersion) ? StringTable.ReadString(20860) : ProductVersion;
                            }
                        }
                        else if (type == StringTable.ReadString(86861))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87673);

                            if (e.Column == NameColumn)
                            {
                                // An empty process name is replaced by a string-table fallback
                                // before the PID is appended.
                                string processName = prj.TargetComputer[0].TargetProcess[0].Name;
                                if (string.IsNullOrEmpty(processName))
                                {
                                    processName = StringTable.ReadString(21811);
                                }
                                if (!string.IsNullOrEmpty(traceOutput.TraceItems.PID))
                                {
                                    string pid = traceOutput.TraceItems.PID;
                                    // For example, a process named "app" with PID "1234" is shown
                                    // as "app ( PID : 1234)".
                                    e.CellData.Value = processName + " ( PID : " + pid + ")";
                                }
                                else
                                {
                                    e.CellData.Value = processName;
                                }
                            }
                        }
                        else if (type == StringTable.ReadString(87004))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87714);

                            if (e.Column == NameColumn)
                            {
                                string args = prj.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;
                                // Here the guard makes the cell hold an empty string rather than
                                // null when there are no arguments.
                                if (string.IsNullOrEmpty(args)) args = "";
                                e.CellData.Value = args;
                            }
                        }
                        else if (type == StringTable.ReadString(87392))
                        {
                            // This row fills only the name column, with the process name, a
                            // separator entry and its arguments.
                            if (e.Column == nameColumn)
                            {
                                string args = prj.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;
                                if (string.IsNullOrEmpty(args)) args = "";
                                e.CellData.Value = prj.TargetComputer[0].TargetProcess[0].Name + StringTable.ReadString(87389) + args;
                            }
                        }
                        else if (type == StringTable.ReadString(87033))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87745);

                            if (e.Column == NameColumn)
                            {
                                e.CellData.Value = GetTraceStartTime(traceOutput);
                                // The format gives month/day/year and 24-hour time with up to six
                                // fraction digits (trailing zeros dropped), followed by the hour
                                // offset.
                                e.CellData.Format = "MM/dd/yyyy HH':'mm':'ss.FFFFFF z";
                            }
                        }
                        else if (type == StringTable.ReadString(87052))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87778);

                            if (e.Column == NameColumn)
                            {
                                e.CellData.Value = GetTraceEndTime(traceOutput);
                                e.CellData.Format = "MM/dd/yyyy HH':'mm':'ss.FFFFFF z";
                            }
                        }
                        else if (type == StringTable.ReadString(87067))
                        {
                            if (e.Column == nameColumn)
                                e.CellData.Value = StringTable.ReadString(87807);

                            if (e.Column == NameColumn)
                            {
                                // The difference of two DateTime values is a TimeSpan, so this
                                // cell holds a duration rather than a timestamp and gets no format
                                // string.
                                e.CellData.Value = GetTraceEndTime(traceOutput) - GetTraceStartTime(traceOutput);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Looks up the process info mapped to this output and converts its recorded start time
        /// through ConvertTimeToUTCTime; GetTraceEndTime does the same with the ending time, and
        /// the duration row subtracts the two.
        /// </summary>
        private static DateTime GetTraceStartTime(TraceOutput traceOutput)
        {
            TraceProcessInfo tpiInfo = Program.TraceOutput2TPI[traceOutput];
            return tpiInfo.ConvertTimeToUTCTime(tpiInfo.TargetProcessStartingTime);
        }

        private static DateTime GetTraceEndTime(TraceOutput traceOutput)
        {
            TraceProcessInfo tpiInfo = Program.TraceOutput2TPI[traceOutput];
            return tpiInfo.ConvertTimeToUTCTime(tpiInfo.TargetProcessEndingTime);
        }

        #endregion Helper Methods
    }
}
