/*
 * Shows a flat list of trace nodes in a docked virtual tree and lets the user sort it, add
 * comments and open a node's trace view. ShowListNodes binds an ArrayList as the tree's data
 * source, and the tree then pulls each cell through myTree_GetCellData. Comment edits are written
 * back to the node through myTree_SetCellValue. A sort-column change re-sorts the bound list with
 * the shared comparer and rebinds it. Column layout is read from and written to FindResult.Xml in
 * a given directory. ProcessUnitChange sets the time unit that the Total column uses and relabels
 * its header.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using WeifenLuo.WinFormsUI.Docking;
using SelectionMode = Infralution.Controls.VirtualTree.SelectionMode;

#endregion

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common {
    public class FindResultsTraceView : DockContent, IAnalysisView {
        /// <summary>
        /// Kept for the life of the view so the last sort column and direction stay set between
        /// sort events.
        /// </summary>
        private readonly TraceNodeComparer _traceNodeComparer = new TraceNodeComparer();
        /// <summary>
        /// Multiplier passed to GetTimeSpanValueByTicks when the Total column is formatted;
        /// ProcessUnitChange replaces it, and it becomes 0 when no unit name is given.
        /// </summary>
        private double _viewUnit = 0.001;

        #region code

        #region Paint

        public FindResultsTraceView() {
            InitializeComponent();
            myTree.SelectionMode = SelectionMode.FullRowHighlighted;
            // Runs after InitializeComponent, which sets this editor's control to null, so this
            // assignment is the one that takes effect.
            cellEditorComment.Control = new UniversalEditBox();
            HideOnClose = true;

            // The designer only wires DoubleClick and StyleChanged, so the data, edit and sort
            // handlers are attached here.
            myTree.GetCellData += myTree_GetCellData;
            myTree.SetCellValue += myTree_SetCellValue;
            myTree.SortColumnChanged += myTree_SortColumnChanged;
        }

        /// <summary>
        /// Read from the shared profiler info on every access and used to turn tick counts into
        /// time spans.
        /// </summary>
        private long ClockSpeed
        {
            get { return TraceProfilersInfo.InfoMain.ourClockSpeedLong; }
        }

        private void myTree_SetCellValue(object sender, SetCellValueEventArgs e) {
            // Only the comment column is editable; rows whose item is not a TraceNode are ignored.
            if (e.Column != columnComment) return;
            var traceNode = (TraceNode)(e.Row.Item as TraceNode);
            if (traceNode == null) return;
            traceNode.UserComment = e.NewValue.ToString();
        }

        /// <summary>
        /// Shows the result list
        /// </summary>
        /// <param name="listNodes"></param>
        public void ShowListNodes(ArrayList listNodes) {
            // Sorting later replaces this data source with a sorted list, so the caller's list may
            // no longer be the one shown.
            myTree.DataSource = listNodes;
            myTree.UpdateRows();
        }

        /// <summary>
        /// Called by the tree for every visible cell. A StringNode fills only the Function column,
        /// and any item that is not a TraceNode stops before the per-column cases.
        /// </summary>
        private void myTree_GetCellData(object sender, GetCellDataEventArgs e) {
            try {
                if (e.Column == Function) {
                    var row = e.Row.Item as StringNode;
                    if (row != null)
                    {
                        var node = row as StringNode;
                        e.CellData.Value = node.Value;
                    }
                }
                            
                var item = (TraceNode)(e.Row.Item as TraceNode);
                if (item == null) return;

                if (e.Column == ID) {
                    e.CellData.Value = item.IDStart;
                    // N0 shows the number with group separators and no decimals.
                    e.CellData.Format = "N0";
                }
                else if (e.Column == columnComment) {
                    e.CellData.Value = item.UserComment;
                    columnComment.CellEditor = new CellEditor(new TextBox());
                }
                else if (e.Column == Function) {
                    // The trace root shows "n/a" here and in the Parent column; every other node
                    // shows its name, and its parent's name is read for the Parent column.
                    if (item != TraceProfilersInfo.InfoMain.TraceRoot) {
                        e.CellData.Value = item.Name;
                        FormMain.SetRichFormatText(e, item);
                    }

                    else
                        e.CellData.Value = "n/a";
                }
                else if (e.Column == AbsoluteTime) {
                    e.CellData.Value = item.AbsoluteStartTime;
                    e.CellData.Format = LocalizationInformation.DateTimeUSCultureFormatWithFraction;
                }
                else if (e.Column == AbsoluteEndTime) {
                    DateTime absEndTime = item.AbsoluteEndTime;
                    // An end time of DateTime.MaxValue leaves the cell empty instead of showing
                    // that value.
                    if (absEndTime < DateTime.MaxValue) {
                        e.CellData.Value = absEndTime;
                        e.CellData.Format = LocalizationInformation.DateTimeUSCultureFormatWithFraction;
                    }
                }
                else if (e.Column == Parent) {
                    e.CellData.Value = item != TraceProfilersInfo.InfoMain.TraceRoot
                                           ? item.Parent.Name
                                           : "n/a";
                }
                else if (e.Column == FunctionArguments) {
                    // Arguments, and below the return value, are shown only when the first target
                    // process of the first target computer has that access enabled; otherwise the
                    // cell stays empty.
                    if (MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessArguments.Enabled)
                        e.CellData.Value = item.FunctionArgumentsAsText;
                }
                else if (e.Column == FunctionResult) {
                    if (
                        MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.
                            CallbackAPIParameters.AccessReturnValue.Enabled)
                        e.CellData.Value = item.FunctionResultAsText;
                }
                else if (e.Column == Thread) {
                    e.CellData.Value = item.RawData.ThreadID;
                }
                else if (e.Column.Name == "Total") {
                    bool isParent = false;
                    string timestr = FormMain.GetTimeSpanValueByTicks(item.GetTotal(ref isParent), ClockSpeed, _viewUnit);
                    e.CellData.Value = timestr;
                    if (!isParent) {
                        e.CellData.EvenStyle = objectRowBinding2.CellBindings[e.Column].Style;
                        e.CellData.OddStyle = objectRowBinding2.CellBindings[e.Column].Style;
                    }
                }
            }
            catch (Exception ex) {
                // Exceptions are passed to the shared handler instead of escaping into the tree's
                // cell request.
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Cuts a unit suffix from a caption, e.g. "Total (in ms)" becomes "Total". A caption that
        /// starts with " (" has location 0, so it is only trimmed.
        /// </summary>
        private string removeUnitFromColumnName(string name) {
            int location = name.IndexOf(" (", StringComparison.Ordinal);
            if (location > 0)
                name = name.Substring(0, location);

            return name.TrimEnd();
        }

        /// <summary>
        /// Triggers the show of a trace window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myTree_Click(object sender, EventArgs e) {
            // Wired to DoubleClick in the designer; nothing happens when no row is selected.
            Object oItem = myTree.SelectedItem;

            if (oItem != null)
                MainClass.FormMain.ShowTraceView(oItem);
        }

        private void myTree_SortColumnChanged(object sender, EventArgs e) {
            try {
                // Descending maps to -1 and anything else to 1. With no sort column the comparer
                // keeps its previous settings, and the list is still re-sorted.
                if (myTree.SortColumn != null) {
                    _traceNodeComparer.SortColumn = myTree.SortColumn.Name;
                    _traceNodeComparer.SortDirection = myTree.SortColumn.SortDirection == ListSortDirection.Descending
                                                           ? -1
                                                           : 1;
                }

                // The sorted result becomes the new data source.
                myTree.DataSource = TraceView.OptimizedArrayListSort(myTree.DataSource as ArrayList,
                                                                     _traceNodeComparer);
            }
            catch (Exception ex) {
                FormMain.HandleException(ex);
            }
        }

        private void FindResultsTraceView_StyleChanged(object sender, EventArgs e) {
            myTree.UpdateColumnCustomizeForm();
            // At minimum size the tree width is left as it is.
            if (Size == MinimumSize)
                return;
            SuspendLayout();
            myTree.Width = Width - myTree.Left;
            ResumeLayout();
        }

        internal void ScaleTree(double percentageZoom) {
            myTree.ScaleTree((float)percentageZoom);
        }

        #region IAnalysisView Members

        /// <summary>
        /// The flag is not used; the view only drops its data and repaints.
        /// </summary>
        public void CleanUp(bool all) {
            myTree.DataSource = null;
            myTree.Refresh();
        }

        /// <summary>
        /// These interface members do nothing in this view.
        /// </summary>
        public void SetOutputData(AnalyzedData data, bool doEverything) {}

        public void LoadUiUpdate(object sender, EventArgs e) {}


        /// <summary>
        /// Restores the tree layout from the directory or the default one
        /// </summary>
        /// <param name="appDir">Application directory</param>
        /// <returns>True if loadable</returns>
        public bool LoadUiSettings(string appDir) {
            try {
                // Same fixed file name that SaveUiSettings writes.
                string path = Path.Combine(appDir, @"FindResult.Xml");
                if (!File.Exists(path))
                    return false;

                #region Load columns

                var reader = new XmlTextReader(path);
                // With no resolver, external references in the file are not resolved while
                // reading.
                reader.XmlResolver = null;
                myTree.ReadXml(reader);
                reader.Close();

                #endregion

                return true;
            }
            catch (Exception ex) {
                FormMain.HandleException(ex);
                // After a failure the default config directory is tried once. That retry's result
                // is ignored, and false is still returned. Since the retry passes the default
                // directory, it cannot retry again.
                if (appDir != FormMain.DefaultConfigDir)
                    LoadUiSettings(FormMain.DefaultConfigDir);
                return false;
            }
        }

        /// <summary>
        /// Saves the tree layout to the directory
        /// </summary>
        /// <param name="appDir">Application directory</param>
        public void SaveUiSettings(string appDir) {
            try {
                //set the tree to the original scale again
                myTree.ScaleTree(1);

                // Encoding.Default is the system's ANSI code page. An existing file at this path
                // is overwritten.
                var writer = new XmlTextWriter(Path.Combine(appDir, @"FindResult.Xml"), Encoding.Default);
                myTree.WriteXml(writer, @"MyLyzerTrend.View");
                writer.Close();
            }
            catch (Exception ex) {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Change the width policy of a data column
        /// </summary>
        /// <param name="policy"></param>
        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy) {
            // Only the Function column's width policy changes.
            Function.AutoSizePolicy = policy;
        }

        /// <summary>
        /// Example: 0.001 and "ms" set _viewUnit to 0.001 and the caption to "Total (in ms)". An
        /// empty name sets _viewUnit to 0, and the null suffix leaves "Total". The old suffix is
        /// removed first, so repeated calls do not stack suffixes.
        /// </summary>
        public void ProcessUnitChange(double multiplicator, string unitName) {
            string unit = null;
            if (!String.IsNullOrEmpty(unitName)) {
                unit = " (in " + unitName + ")";
                _viewUnit = multiplicator;
            }
            else
                _viewUnit = 0f;

            Total.Caption = removeUnitFromColumnName(Total.Caption) + unit;
            myTree.UpdateRows();
        }

        #endregion

        #region Events

        /// <summary>
        /// Declared for IAnalysisView; this class never raises either event.
        /// </summary>
        public event ProgressDelegate LoadProgress;

        public event WasCanceledDelegate WasCanceled;

        #endregion

        #endregion

        #endregion

        #region Init

        /// <summary>
        /// Disposes the designer's component container before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FindResultsTraceView));
            myTree = new VirtualTreeEx();
            columnComment = new Column();
            cellEditorComment = new CellEditor();
            AbsoluteTime = new Column();
            AbsoluteEndTime = new Column();
            Thread = new Column();
            FunctionResult = new Column();
            ID = new Column();
            Function = new Column();
            FunctionArguments = new Column();
            Total = new Column();
            Parent = new Column();
            objectRowBinding1 = new ObjectRowBinding();
            objectRowBindingWeakVisible = new ObjectRowBinding();
            objectRowBinding2 = new ObjectRowBinding();
            ((ISupportInitialize)myTree).BeginInit();
            SuspendLayout();
            // 
            // myTree
            // 
            myTree.AllowAutoScrollMainColumn = false;
            myTree.AllowDrop = true;
            myTree.ColumnCustomizeFormTitle = "Find Result Columns";
            myTree.Columns.Add(columnComment);
            myTree.Columns.Add(AbsoluteTime);
            myTree.Columns.Add(AbsoluteEndTime);
            myTree.Columns.Add(Thread);
            myTree.Columns.Add(FunctionResult);
            myTree.Columns.Add(ID);
            myTree.Columns.Add(Function);
            myTree.Columns.Add(FunctionArguments);
            myTree.Columns.Add(Total);
            myTree.Columns.Add(Parent);
            myTree.Dock = DockStyle.Fill;
            myTree.Editors.Add(cellEditorComment);
            myTree.Enabled = true;

            myTree.HighlightColumns = (List<string>)resources.GetObject("myTree.HighlightColumns");
            myTree.HighlightText = null;
            myTree.Location = new System.Drawing.Point(0, 0);
            myTree.EnableIndentIndication = false;
            myTree.EnableIndentIndication = false;
            myTree.MainColumn = Function;
            myTree.MinLevel = 0;
            myTree.Name = "myTree";
            myTree.RowBindings.Add(objectRowBinding1);
            myTree.RowBindings.Add(objectRowBindingWeakVisible);
            myTree.RowBindings.Add(objectRowBinding2);
            myTree.RowEvenStyleBackup = null;
            myTree.RowOddStyleBackup = null;
            myTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            myTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            myTree.RowStyle.BackColor = System.Drawing.Color.White;
            myTree.ShowRootRow = false;
            myTree.Size = new System.Drawing.Size(796, 219);
            myTree.StyleTemplate = StyleTemplate.Outlook2007;
            myTree.TabIndex = 2;
            myTree.UseHierachicSelection = false;
            myTree.DoubleClick += myTree_Click;
            // 
            // columnComment
            // 
            columnComment.Active = false;
            columnComment.Caption = "Comment";
            columnComment.CellEditor = cellEditorComment;
            columnComment.CellStyle.HorzAlignment = StringAlignment.Near;
            columnComment.Name = "Comment";
            columnComment.Sortable = false;
            // 
            // cellEditorComment
            // 
            cellEditorComment.Control = null;
            // 
            // AbsoluteTime
            // 
            AbsoluteTime.Caption = "Date/Time";
            AbsoluteTime.CellStyle.HorzAlignment = StringAlignment.Center;
            AbsoluteTime.HeaderStyle.HorzAlignment = StringAlignment.Center;
            AbsoluteTime.Name = "Date/Time";
            AbsoluteTime.Width = 140;
            // 
            // AbsoluteEndTime
            // 
            AbsoluteEndTime.Active = false;
            AbsoluteEndTime.Caption = "End Date/Time";
            AbsoluteEndTime.CellStyle.HorzAlignment = StringAlignment.Center;
            AbsoluteEndTime.Name = "End Date/Time";
            AbsoluteEndTime.Width = 140;
            // 
            // Thread
            // 
            Thread.Caption = "Thread ID";
            Thread.CellStyle.HorzAlignment = StringAlignment.Center;
            Thread.Name = "Thread ID";
            Thread.Width = 50;
            // 
            // FunctionResult
            // 
            FunctionResult.Caption = "Result";
            FunctionResult.CellStyle.HorzAlignment = StringAlignment.Far;
            FunctionResult.Name = "Result";
            // 
            // ID
            // 
            ID.Active = false;
            ID.Caption = "No.";
            ID.CellStyle.BorderWidth = 0;
            ID.CellStyle.HorzAlignment = StringAlignment.Far;
            ID.Name = "No.";
            ID.Width = 70;
            // 
            // Function
            // 
            Function.Caption = "Function";
            Function.Name = "Function";
            Function.Width = 300;
            // 
            // FunctionArguments
            // 
            FunctionArguments.Caption = "Arguments";
            FunctionArguments.Name = "Arguments";
            FunctionArguments.Width = 200;
            // 
            // Total
            // 
            Total.Caption = "Total";
            Total.CellStyle.HorzAlignment = StringAlignment.Far;
            Total.Name = "Total";
            Total.SortDirection = ListSortDirection.Descending;
            Total.Width = 140;
            // 
            // Parent
            // 
            Parent.Active = false;
            Parent.Caption = "Parent";
            Parent.Name = "Parent";
            Parent.Width = 200;
            // 
            // objectRowBinding1
            // 
            objectRowBinding1.Name = "EvenShading";
            objectRowBinding1.Style.BackColor = System.Drawing.Color.Yellow;
            objectRowBinding1.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // objectRowBindingWeakVisible
            // 
            objectRowBindingWeakVisible.Name = "WeakVisible";
            // 
            // objectRowBinding2
            // 
            objectRowBinding2.Name = "Highlightning";
            // 
            // FindResultsTraceView
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new System.Drawing.Size(796, 219);
            Controls.Add(myTree);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "FindResultsTraceView";
            Text = "Find Result";
            StyleChanged += FindResultsTraceView_StyleChanged;
            ((ISupportInitialize)myTree).EndInit();
            ResumeLayout(false);
        }

        private IContainer components = null;
        private VirtualTreeEx myTree;

        private Column ID;
        private Column AbsoluteTime;
        private Column AbsoluteEndTime;
        private Column Thread;
        private Column FunctionResult;
        private Column Function;
        private Column FunctionArguments;
        private Column Total;
        private ObjectRowBinding objectRowBinding1;
        private ObjectRowBinding objectRowBindingWeakVisible;
        /// <summary>
        /// Named "Highlightning" in the designer; its style for the Total column is applied to
        /// cells of non-parent nodes in myTree_GetCellData.
        /// </summary>
        private ObjectRowBinding objectRowBinding2;
        private Column Parent;
        private Column columnComment;
        private CellEditor cellEditorComment;

        #endregion

        #endregion
    }
}
