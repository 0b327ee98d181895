/*
 * Shows a list of trace nodes, supplied by the caller, as a table in a dockable window. The grid
 * asks for each cell through GetCellData, which reads the values from the row's TraceNode. Users
 * can edit the comment column, click a header to re-sort, or double-click a row to open that node
 * in the main trace view. ProcessUnitChange sets the multiplicator used to format total CPU time
 * and renames two column captions to match. Column layout is saved to and loaded from an XML file
 * in a given directory.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using System.Xml;
using System.IO;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.Analysis;
using Localization;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    public class ShowBookmarksTrace : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView
    {
        private IContainer components;
        private VirtualTreeEx TablelistTraceUserMarks;
        /// <summary>
        /// Passed to GetTimeSpanValueByTicks when total CPU time is formatted. ProcessUnitChange
        /// overwrites it, and sets it to 0 when no unit name is given.
        /// </summary>
        private double _Multiplicator = 0.001;
        /// <summary>
        /// One shared comparer; every sort change resets its SortColumn and SortDirection before
        /// use.
        /// </summary>
        private readonly Pelreza.SpeedTrace.TraceProcessing.Tracing.TraceNodeComparer comparer = new TraceNodeComparer();
        private Column TraceViewTableColumnCPUTime;
        private Column TraceViewTableColumnIDCall;
        private Column TraceViewTableColumnAbsoluteStartTime;
        private Column TraceViewTableColumnAbsoluteEndTime;
        private Column TraceViewTableColumnThreadID;
        private Column TraceViewTableColumnFunctionArgumentsAsText;
        private Column TraceViewTableColumnFunctionResultAsText;
        private Column TraceViewTableColumnName;
        private Column TraceViewTableColumnUserComment;
        private ObjectRowBinding BindingMarked;
        private ObjectRowBinding BindingMarkedByOtherProcess;
        /// <summary>
        /// The total CPU time cell style on this binding is copied onto cells whose total is
        /// reported as not visible.
        /// </summary>
        private ObjectRowBinding BindingTrace;
        private Column TraceViewTableColumnTotalCPUTime;
        private CellEditor cellEditorTextBox;

        public ShowBookmarksTrace()
        {
            InitializeComponent();
            // Closing hides the window instead of disposing it, so the same instance and its list
            // can be shown again.
            HideOnClose = true;

            TablelistTraceUserMarks.GetCellData += new GetCellDataHandler(TablelistTraceUserMarks_GetCellData);
            TablelistTraceUserMarks.SetCellValue += new SetCellValueHandler(TablelistTraceUserMarks_SetCellValue);
            TablelistTraceUserMarks.SortColumnChanged += new EventHandler(TablelistTraceUserMarks_SortColumnChanged);
            // Replaces the null Control that InitializeComponent gives this editor.
            cellEditorTextBox.Control = new UniversalEditBox();
        }

        public long ClockSpeed
        {
            get
            {
                // Read from the global profiler info on every access, so cell formatting uses the
                // current clock speed.
                return TraceProfilersInfo.InfoMain.ourClockSpeedLong;
            }
        }


        private void TablelistTraceUserMarks_SetCellValue(object sender, SetCellValueEventArgs e)
        {
            // Only the comment column is matched, by its Name string; edits to any other column
            // are ignored.
            if (e.Column.Name == "TraceViewTableColumnUserComment")
            {
                var tn = e.Row.Item as TraceNode;
                if (tn != null)
                    tn.UserComment = e.NewValue.ToString();
            }
        }

        public void ShowListNodes(ArrayList listNodes)
        {
            // Later sorts replace DataSource with the list returned by the sort helper, so the
            // caller's list is not what later draws read.
            TablelistTraceUserMarks.DataSource = listNodes;
            TablelistTraceUserMarks.UpdateRows();
        }

        private void TablelistTraceUserMarks_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                // Rows whose item is not a TraceNode keep an empty cell.
                TraceNode trace =  e.Row.Item as TraceNode;
                if (trace == null)
                {
                    return;
                }
              

                // This test sits outside the else-if chain below; a cell belongs to one column, so
                // the later tests simply fail for it.
                if (e.Column == TraceViewTableColumnIDCall)
                {
                    e.CellData.Value = trace.IDStart;
                    e.CellData.Format = "N0";
                }

                if (e.Column == TraceViewTableColumnAbsoluteStartTime)
                {
                    e.CellData.Value = trace.AbsoluteStartTime;
                    e.CellData.Format = StringPool.GetString(20375);
                }
                else if (e.Column == TraceViewTableColumnAbsoluteEndTime)
                {
                    DateTime d = trace.AbsoluteEndTime;
                    // An end time equal to DateTime.MaxValue leaves the cell empty.
                    if (d < DateTime.MaxValue)
                    {
                        e.CellData.Value = d;
                        e.CellData.Format = StringPool.GetString(20375);
                    }
                }
                else if (e.Column == TraceViewTableColumnName)
                {
                    // The trace root row shows the fixed text "Traces off" instead of a name.
                    if (trace == TraceProfilersInfo.InfoMain.TraceRoot)
                    {
                        e.CellData.Value = "Traces off";
                    }
                    else
                    {
                        e.CellData.Value = trace.Name;
                        FormMain.SetRichFormatText(e, trace);
                    }
                }
                else if (e.Column == TraceViewTableColumnUserComment)
                {
                    e.CellData.Value = trace.UserComment;
                    // Each fetch of a comment cell gives the column a new TextBox-based editor,
                    // replacing whatever editor it held before.
                    TraceViewTableColumnUserComment.CellEditor = 
                            new CellEditor(new System.Windows.Forms.TextBox());
                }
                else if (e.Column == TraceViewTableColumnFunctionArgumentsAsText)
                {
                    // Arguments are shown only when argument access is enabled on the first target
                    // process of the first target computer; otherwise the cell stays blank.
                    if (MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessArguments.Enabled)
                        e.CellData.Value = trace.FunctionArgumentsAsText;
                }
                else if (e.Column == TraceViewTableColumnFunctionResultAsText)
                {
                    if (MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessReturnValue.Enabled)
                        e.CellData.Value = trace.FunctionResultAsText;
                }
                else if (e.Column == TraceViewTableColumnThreadID)
                {
                    e.CellData.Value = trace.RawData.ThreadID;
                }
                else if (e.Column.Name == "TraceViewTableColumnTotalCPUTime")
                {
                    bool isVisible = false;
                    // GetTotal reports through isVisible; the ticks are turned into text using
                    // ClockSpeed and the current _Multiplicator.
                    string val = FormMain.GetTimeSpanValueByTicks(trace.GetTotal(ref isVisible), ClockSpeed, _Multiplicator);
                    e.CellData.Value = val;

                    // For a hidden total, both the even and odd styles take BindingTrace's style
                    // for this column instead of the normal alternating row styles.
                    if (!isVisible)
                    {
                        CellBinding cb = ((ObjectRowBinding)BindingTrace).CellBindings[e.Column];
                        if (cb != null)
                        {
                            e.CellData.EvenStyle = cb.Style;
                            e.CellData.OddStyle = cb.Style;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions go to the shared handler, so one bad cell does not escape the grid's
                // draw callback.
                FormMain.HandleException(exc);
            }
        }

        private void TablelistTraceUserMarks_DoubleClick(object sender, EventArgs e)
        {
            // A null selection casts to null and is skipped.
            TraceNode trace = (TraceNode)TablelistTraceUserMarks.SelectedItem;
            if (trace != null)
            {
                MainClass.FormMain.ShowTraceView(trace);
            }
        }

        void TablelistTraceUserMarks_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                if (TablelistTraceUserMarks.SortColumn != null)
                {
                    comparer.SortColumn = TablelistTraceUserMarks.SortColumn.Name;
                    // The comparer gets the column Name, with -1 for descending and 1 otherwise.
                    comparer.SortDirection = TablelistTraceUserMarks.SortColumn.SortDirection ==
                        ListSortDirection.Descending ? -1 : 1;


                    // A DataSource that is not an ArrayList reaches the sort helper as null.
                    TablelistTraceUserMarks.DataSource = TraceView.OptimizedArrayListSort(TablelistTraceUserMarks.DataSource as ArrayList, comparer);

                }
            }
            catch (Exception exc)
            {
                FormMain.HandleException(exc);
            }
        }

        private void ShowTraceDialog_SizeChanged(object sender, EventArgs e)
        {
            TablelistTraceUserMarks.UpdateColumnCustomizeForm();
            // At the minimum size the grid width is left alone.
            if (Size == MinimumSize)
            {
                return;
            }
            SuspendLayout();
            TablelistTraceUserMarks.Width = Width - TablelistTraceUserMarks.Left;
            ResumeLayout();
        }

        #region IAnalysisView Members

        /// <summary>
        /// Does nothing; rows come only through ShowListNodes.
        /// </summary>
        public void SetOutputData(AnalyzedData data, bool doEverything)
        {
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        public void CleanUp(bool all)
        {
            // Clears the rows whatever the value of all.
            TablelistTraceUserMarks.DataSource = null;
            TablelistTraceUserMarks.UpdateRows();
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
            // Only the name column takes the new auto-size policy.
            TraceViewTableColumnName.AutoSizePolicy = policy;
        }

        public bool LoadUiSettings(string appDir)
        {
            try
            {
                string Pfad = System.IO.Path.Combine(appDir, "ModuleViewTableSettings.xml");
                // A missing file returns false without reporting an error.
                if (!File.Exists(Pfad)) return false;

                XmlTextReader treader;

                treader = new XmlTextReader(Pfad);
                // With no resolver, external entities in the settings file are not fetched.
                treader.XmlResolver = null;
                TablelistTraceUserMarks.ReadXml(treader);
                treader.Close();
                return true;
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
                // Retries once from the default config directory unless that directory just
                // failed; the retry's result is dropped and false is returned.
                if (appDir != FormMain.DefaultConfigDir)
                    LoadUiSettings(FormMain.DefaultConfigDir);

                return false;
            }

        }

        public void SaveUiSettings(string appDir)
        {
            try
            {
                // Writes to the same file name that LoadUiSettings reads, after calling
                // ScaleTree(1).
                TablelistTraceUserMarks.ScaleTree(1);

                XmlTextWriter twriter;

                // Encoding.Default is the system's default code page.
                twriter = new XmlTextWriter(Path.Combine(appDir, "ModuleViewTableSettings.xml"), System.Text.Encoding.Default);
                TablelistTraceUserMarks.WriteXml(twriter, "Module View Table Configuration");
                twriter.Close();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }

        }

        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            string strUnit = null;
            // For example, the caption "CPU Time (ms)" with unitName "s" becomes "CPU Time (s)".
            // An empty unitName leaves strUnit null, so the caption keeps no suffix and
            // _Multiplicator becomes 0.
            if ((string.IsNullOrEmpty(unitName) == false))
            {
                strUnit = " (" + unitName + ")";
                _Multiplicator = multiplicator;
            }
            else
            {
                _Multiplicator = 0;
            }

            this.TraceViewTableColumnCPUTime.Caption = GetProcessedString(this.TraceViewTableColumnCPUTime.Caption) + strUnit;
            this.TraceViewTableColumnTotalCPUTime.Caption = GetProcessedString(this.TraceViewTableColumnTotalCPUTime.Caption) + strUnit;
            TablelistTraceUserMarks.UpdateRows();
        }

        private string GetProcessedString(string origin)
        {
            // Cuts the text at the first "(" only when that is past index 0, then trims trailing
            // spaces: "CPU Time (ms)" becomes "CPU Time".
            int index = origin.IndexOf("(", StringComparison.Ordinal);
            if (index > 0)
            {
                origin = origin.Substring(0, index);
            }
            return origin.TrimEnd();
        }

        public event ProgressDelegate LoadProgress;

        public event WasCanceledDelegate WasCanceled;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the grid with ten columns, the text editor and three row bindings. Only
        /// DoubleClick and SizeChanged are wired here; the other grid events are wired in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ShowBookmarksTrace));
            this.TablelistTraceUserMarks = new VirtualTreeEx();
            this.TraceViewTableColumnAbsoluteStartTime = new Column();
            this.TraceViewTableColumnAbsoluteEndTime = new Column();
            this.TraceViewTableColumnThreadID = new Column();
            this.TraceViewTableColumnFunctionResultAsText = new Column();
            this.TraceViewTableColumnName = new Column();
            this.TraceViewTableColumnUserComment = new Column();
            this.cellEditorTextBox = new CellEditor();
            this.TraceViewTableColumnIDCall = new Column();
            this.TraceViewTableColumnFunctionArgumentsAsText = new Column();
            this.TraceViewTableColumnTotalCPUTime = new Column();
            this.TraceViewTableColumnCPUTime = new Column();
            this.BindingMarked = new ObjectRowBinding();
            this.BindingMarkedByOtherProcess = new ObjectRowBinding();
            this.BindingTrace = new ObjectRowBinding();
            ((ISupportInitialize)this.TablelistTraceUserMarks).BeginInit();
            this.SuspendLayout();
            // 
            // TablelistTraceUserMarks
            // 
            this.TablelistTraceUserMarks.AllowAutoScrollMainColumn = false;
            this.TablelistTraceUserMarks.AllowDrop = true;
            this.TablelistTraceUserMarks.ColumnCustomizeFormTitle = StringPool.GetString(44068);
            this.TablelistTraceUserMarks.Columns.Add(this.TraceViewTableColumnAbsoluteStartTime);
            this.TablelistTraceUserMarks.Columns.Add(this.TraceViewTableColumnAbsoluteEndTime);
            this.TablelistTraceUserMarks.Columns.Add(this.TraceViewTableColumnThreadID);
            this.TablelistTraceUserMarks.Columns.Add(this.TraceViewTableColumnFunctionResultAsText);
            this.TablelistTraceUserMarks.Columns.Add(this.TraceViewTableColumnName);
            this.TablelistTraceUserMarks.Columns.Add(this.TraceViewTableColumnUserComment);
            this.TablelistTraceUserMarks.Columns.Add(this.TraceViewTableColumnIDCall);
            this.TablelistTraceUserMarks.Columns.Add(this.TraceViewTableColumnFunctionArgumentsAsText);
            this.TablelistTraceUserMarks.Columns.Add(this.TraceViewTableColumnTotalCPUTime);
            this.TablelistTraceUserMarks.Columns.Add(this.TraceViewTableColumnCPUTime);
            this.TablelistTraceUserMarks.Dock = DockStyle.Fill;
            this.TablelistTraceUserMarks.Editors.Add(this.cellEditorTextBox);
            this.TablelistTraceUserMarks.Enabled = true;
            this.TablelistTraceUserMarks.Location = new Point(0, 0);
            this.TablelistTraceUserMarks.EnableIndentIndication = false;
            this.TablelistTraceUserMarks.MainColumn = this.TraceViewTableColumnName;
            this.TablelistTraceUserMarks.MinLevel = 0;
            this.TablelistTraceUserMarks.Name = StringPool.GetString(34594);
            this.TablelistTraceUserMarks.RowBindings.Add(this.BindingMarked);
            this.TablelistTraceUserMarks.RowBindings.Add(this.BindingMarkedByOtherProcess);
            this.TablelistTraceUserMarks.RowBindings.Add(this.BindingTrace);
            this.TablelistTraceUserMarks.RowEvenStyleBackup = null;
            this.TablelistTraceUserMarks.RowOddStyleBackup = null;
            this.TablelistTraceUserMarks.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
            this.TablelistTraceUserMarks.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
            this.TablelistTraceUserMarks.RowStyle.BackColor = Color.White;
            this.TablelistTraceUserMarks.ShowRootRow = false;
            this.TablelistTraceUserMarks.Size = new Size(685, 178);
            this.TablelistTraceUserMarks.StyleTemplate = (StyleTemplate)3;
            this.TablelistTraceUserMarks.TabIndex = 3;
            this.TablelistTraceUserMarks.DoubleClick += new EventHandler(this.TablelistTraceUserMarks_DoubleClick);
            // 
            // TraceViewTableColumnAbsoluteStartTime
            // 
            this.TraceViewTableColumnAbsoluteStartTime.Caption = StringPool.GetString(43560);
            this.TraceViewTableColumnAbsoluteStartTime.CellStyle.HorzAlignment = StringAlignment.Center;
            this.TraceViewTableColumnAbsoluteStartTime.HeaderStyle.HorzAlignment = StringAlignment.Center;
            this.TraceViewTableColumnAbsoluteStartTime.Name = StringPool.GetString(43581);
            this.TraceViewTableColumnAbsoluteStartTime.Width = 140;
            // 
            // TraceViewTableColumnAbsoluteEndTime
            // 
            this.TraceViewTableColumnAbsoluteEndTime.Active = false;
            this.TraceViewTableColumnAbsoluteEndTime.Caption = StringPool.GetString(43606);
            this.TraceViewTableColumnAbsoluteEndTime.CellStyle.HorzAlignment = StringAlignment.Center;
            this.TraceViewTableColumnAbsoluteEndTime.Name = StringPool.GetString(43623);
            this.TraceViewTableColumnAbsoluteEndTime.Width = 140;
            // 
            // TraceViewTableColumnThreadID
            // 
            this.TraceViewTableColumnThreadID.Caption = StringPool.GetString(1272);
            this.TraceViewTableColumnThreadID.CellStyle.HorzAlignment = StringAlignment.Center;
            this.TraceViewTableColumnThreadID.Name = StringPool.GetString(1272);
            this.TraceViewTableColumnThreadID.Width = 50;
            // 
            // TraceViewTableColumnFunctionResultAsText
            // 
            this.TraceViewTableColumnFunctionResultAsText.Caption = StringPool.GetString(43654);
            this.TraceViewTableColumnFunctionResultAsText.CellStyle.HorzAlignment = StringAlignment.Far;
            this.TraceViewTableColumnFunctionResultAsText.Name = StringPool.GetString(43697);
            // 
            // TraceViewTableColumnName
            // 
            this.TraceViewTableColumnName.Caption = StringPool.GetString(17864);
            this.TraceViewTableColumnName.Name = StringPool.GetString(17864);
            this.TraceViewTableColumnName.Width = 300;
            // 
            // TraceViewTableColumnUserComment
            // 
            this.TraceViewTableColumnUserComment.Active = false;
            this.TraceViewTableColumnUserComment.Caption = StringPool.GetString(3801);
            this.TraceViewTableColumnUserComment.CellEditor = this.cellEditorTextBox;
            this.TraceViewTableColumnUserComment.Name = "TraceViewTableColumnUserComment";
            this.TraceViewTableColumnUserComment.Sortable = false;
            this.TraceViewTableColumnUserComment.Width = 400;
            this.TraceViewTableColumnUserComment.CellStyle.HorzAlignment = StringAlignment.Near;
            // 
            // cellEditorTextBox
            // 
            this.cellEditorTextBox.Control = null;
            // 
            // TraceViewTableColumnIDCall
            // 
            this.TraceViewTableColumnIDCall.Active = false;
            this.TraceViewTableColumnIDCall.Caption = StringPool.GetString(16733);
            this.TraceViewTableColumnIDCall.CellStyle.BorderWidth = 0;
            this.TraceViewTableColumnIDCall.CellStyle.HorzAlignment = StringAlignment.Far;
            this.TraceViewTableColumnIDCall.Name = StringPool.GetString(16733);
            this.TraceViewTableColumnIDCall.Width = 70;
            // 
            // TraceViewTableColumnFunctionArgumentsAsText
            // 
            this.TraceViewTableColumnFunctionArgumentsAsText.Caption = StringPool.GetString(43726);
            this.TraceViewTableColumnFunctionArgumentsAsText.Name = StringPool.GetString(43763);
            this.TraceViewTableColumnFunctionArgumentsAsText.Width = 200;
            // 
            // TraceViewTableColumnTotalCPUTime
            // 
            this.TraceViewTableColumnTotalCPUTime.Caption = StringPool.GetString(44137);
            this.TraceViewTableColumnTotalCPUTime.CellStyle.HorzAlignment = StringAlignment.Far;
            this.TraceViewTableColumnTotalCPUTime.Icon = (Icon)resources.GetObject(StringPool.GetString(44170));
            this.TraceViewTableColumnTotalCPUTime.Name = "TraceViewTableColumnTotalCPUTime";
            this.TraceViewTableColumnTotalCPUTime.SortDirection = ListSortDirection.Descending;
            this.TraceViewTableColumnTotalCPUTime.Width = 140;
            // 
            // TraceViewTableColumnCPUTime
            // 
            this.TraceViewTableColumnCPUTime.Active = false;
            this.TraceViewTableColumnCPUTime.Caption = StringPool.GetString(44191);
            this.TraceViewTableColumnCPUTime.CellStyle.HorzAlignment = StringAlignment.Far;
            this.TraceViewTableColumnCPUTime.Icon = (Icon)resources.GetObject(StringPool.GetString(44220));
            this.TraceViewTableColumnCPUTime.Name = "TraceViewTableColumnCPUTime";
            this.TraceViewTableColumnCPUTime.SortDirection = ListSortDirection.Descending;
            this.TraceViewTableColumnCPUTime.Width = 140;
            // 
            // BindingMarked
            // 
            this.BindingMarked.Name = StringPool.GetString(43832);
            this.BindingMarked.Style.BackColor = Color.Yellow;
            this.BindingMarked.Style.ForeColor = Color.Blue;
            // 
            // BindingMarkedByOtherProcess
            // 
            this.BindingMarkedByOtherProcess.Name = StringPool.GetString(42535);
            // 
            // BindingTrace
            // 
            this.BindingTrace.Name = StringPool.GetString(43867);
            // 
            // ShowBookmarksTrace
            // 
            this.AutoHidePortion = 0.33;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(685, 178);
            this.Controls.Add(this.TablelistTraceUserMarks);
            this.Icon = (Icon)resources.GetObject(StringPool.GetString(533));
            this.Name = StringPool.GetString(44237);
            this.TabText = StringPool.GetString(44274);
            this.Text = StringPool.GetString(44274);
            this.SizeChanged += new EventHandler(this.ShowTraceDialog_SizeChanged);
            ((ISupportInitialize)this.TablelistTraceUserMarks).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
