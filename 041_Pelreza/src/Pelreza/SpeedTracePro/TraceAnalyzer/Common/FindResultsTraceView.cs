/*
 * Shows a flat list of trace nodes in a dockable virtual tree grid. ShowListNodes sets the list as
 * the data source, and the grid then asks myTree_GetCellData for each visible cell. Comment edits
 * are written back to the node, and a change of sort column re-sorts the same list through a
 * shared comparer. The Total column turns tick counts into text using the session clock speed and
 * the unit that ProcessUnitChange sets. The column layout is saved to and loaded from an XML file
 * in a configuration folder.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    public class FindResultsTraceView : DockContent, ITraceView
    {
        #region Members:

	    #region event handler

        public event LoadProgressHandler      LoadProgress;
        public event WasCanceledHandler       WasCanceled;

	    #endregion

        #region Variables:

        #region Instances

        /// <summary>
        /// One comparer serves every sort; its Column and Direction stay set between sorts, so a
        /// sort without a sort column reuses the last settings.
        /// </summary>
        private readonly TraceNodeComparer _traceNodeComparer = new TraceNodeComparer();

        #endregion

        /// <summary>
        /// Multiplier handed to FormatTimeRatio for the Total column; ProcessUnitChange sets it to
        /// the given multiplicator, or to 0 when no unit name is given.
        /// </summary>
        private double _viewUnit = 0.001;
        private TraceTree myTree;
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
        private ObjectRowBinding objectRowBinding2;
        private Column Parent;
        private Column columnComment;
        private CellEditor cellEditorComment;
        
        #endregion

        #endregion
        #region Properties:

        /// <summary>
        /// Read from TraceSession2.Clock on every access, so Total cells always use the current
        /// session's clock.
        /// </summary>
        private long ClockSpeed
        {
            get
            {
                return TraceSession2.Clock.ClockSpeed;
            }
        }
        #endregion

        #region Constructors:

        public FindResultsTraceView()
        {
            // The handlers below can only be attached after this call, because myTree is created
            // inside InitializeComponent.
            InitializeComponent();

            myTree.SelectionMode          = Infralution.Controls.VirtualTree.SelectionMode.FullRow;
            // The designer leaves the editor's Control null, so the comment column gets its edit
            // box here.
            cellEditorComment.Control     = new UniversalEditBox();
            // Closing the window hides it instead of disposing it, so the same view can be shown
            // again.
            HideOnClose = true;
	  
	        myTree.GetCellData      += myTree_GetCellData;
            myTree.SetCellValue     += myTree_SetCellValue;
	        myTree.SortColumnChanged +=  myTree_SortColumnChanged;
        }

        #endregion

        #region Event Handling:

        private void myTree_SetCellValue(object sender, SetCellValueEventArgs e)
        {
            // Only the Comment column stores edits; edits in any other column are dropped.
            if (e.Column == columnComment)
            {
                TraceNode traceNode = e.Row.Item as TraceNode;
                if (traceNode == null)
                {
                    return;
                }

                traceNode.Comment = e.NewValue.ToString();
            }
        }


        //! show a list of nodes in the tree
        public void ShowListNodes(ArrayList listNodes)
        {
            // set the tree source
            myTree.DataSource = listNodes;
            // Makes the tree fetch cell data again for the new list.
            myTree.UpdateRows();
        }

//------------------------------------------------------------------  
        private void myTree_GetCellData(object Sender, GetCellDataEventArgs e)
        {
            // Errors are logged, not thrown, so one bad node cannot break the grid's data
            // callback.
            try
            {
                // Rows bound to a TreeRowInfo only fill the Function cell here; the TraceNode
                // check below then returns for them.
                if (e.Column == Function)
                {
                    TreeRowInfo root = e.Row.Item as TreeRowInfo;
                    if (root != null)
                    {
                        TreeRowInfo o = root;
                        e.CellData.Value = o.Value;
                    }
                }

                TraceNode traceNode = e.Row.Item as TraceNode;
                if (traceNode == null)
                {
                    return;
                }

                if (e.Column == ID)
                {
                    e.CellData.Value = traceNode.Nr;
                    e.CellData.Format = "n0" ;
                }
                else if (e.Column == columnComment)
                {
                    e.CellData.Value = traceNode.Comment;
                    // A new TextBox-based editor replaces the column editor each time a comment
                    // cell is fetched, so the UniversalEditBox set in the constructor lasts only
                    // until the first comment cell is shown.
                    columnComment.CellEditor = new CellEditor(new TextBox());
                }
                else if (e.Column == Function)
                {
                    // The clock's InvalidTraceNode is shown as "Idle" rather than as a function
                    // name.
                    if (traceNode != TraceSession2.Clock.InvalidTraceNode)
                    {
                        e.CellData.Value = traceNode.FunctionName;
                        MainForm.FormatCellData(e, traceNode);
                    }
                    else
                    {
                        e.CellData.Value = "Idle";
                    }
                }
                else if (e.Column == AbsoluteTime)
                {
                    e.CellData.Value = traceNode.StartTimeAbsolute;
                    e.CellData.Format = "dd.MM.yyyy HH:mm:ss.fff";
                }
                else if (e.Column == AbsoluteEndTime)
                {
                    DateTime endTime = traceNode.EndTimeAbsolute;
                    // An end time equal to DateTime.MaxValue leaves the cell empty.
                    if (endTime < DateTime.MaxValue)
                    {
                        e.CellData.Value = endTime;
                        e.CellData.Format = "dd.MM.yyyy HH:mm:ss.fff";
                    }
                }
                else if (e.Column == Parent)
                {
                    e.CellData.Value = traceNode != TraceSession2.Clock.InvalidTraceNode ? traceNode.Parent.FunctionName : "Idle";
                }
                else if (e.Column == FunctionArguments)
                {
                    // Arguments are shown only when argument access is enabled for the first
                    // target process of the first target computer; otherwise the cell stays empty.
                    Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters p_CallbackAPIParameters = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;
                    if (p_CallbackAPIParameters.AccessArguments.Enabled)
                    {
                        e.CellData.Value = traceNode.FunctionInArgumentsAsString;
                    }
                }
                else if (e.Column == FunctionResult)
                {
                    Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters p_CallbackAPIParameters = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;
                    if (p_CallbackAPIParameters.AccessReturnValue.Enabled)
                    {
                        e.CellData.Value = traceNode.FunctionOutResultAsString;
                    }
                }
                else if (e.Column == Thread)
                {
                    e.CellData.Value = traceNode.ThreadInfo.ThreadId;
                }
                else if (e.Column.Name == "Total")
                {
                    bool outOfRange = false;

                    // GetIncrementalTotalTicks reports through outOfRange; only in-range values
                    // get the RootRow binding's style for both even and odd rows, while
                    // out-of-range values keep the default style.
                    long totalTicks = traceNode.GetIncrementalTotalTicks(ref outOfRange);

                    string fieldVal = MainForm.FormatTimeRatio(totalTicks, ClockSpeed, _viewUnit);
                    e.CellData.Value = fieldVal;

                    if (!outOfRange)
                    {
                        e.CellData.EvenStyle = objectRowBinding2.CellBindings[e.Column].Style;
                        e.CellData.OddStyle = objectRowBinding2.CellBindings[e.Column].Style;
                    }
                }
            }
            catch (Exception exc)
            {
                MainForm.LogException(exc);
            }
        }

        /// <summary>
        /// Strips a unit suffix from a caption, for example "Total (ms)" becomes "Total", and trims
        /// trailing spaces, so "Total " becomes "Total". A " (" at index 0 is kept.
        /// </summary>
        string removeUnitFromColumnName(string name)
        {
            int firstBracketPos = name.IndexOf(" (", StringComparison.Ordinal);
            if (firstBracketPos > 0)
            {
                name = name.Substring(0, firstBracketPos);
            }
            return name.TrimEnd();
        }

        /// <summary>
        /// The designer wires this handler to DoubleClick; nothing happens when no row is selected.
        /// </summary>
        private void myTree_Click(object Sender, EventArgs e)
        {
            object currentObject = myTree.SelectedItem;

            if (currentObject != null)
            {
                Program.Host.ShowDetailsTraceView(currentObject);
            }
        }

        private void myTree_SortColumnChanged(object Sender, EventArgs e)
        {
            try
            {
                if (myTree.SortColumn != null)
                {
                    _traceNodeComparer.Column = myTree.SortColumn.Name;
                    // A descending sort column gives -1 and anything else gives 1.
                    _traceNodeComparer.Direction = (myTree.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Descending ? -1 : 1);
                }

                // The sorted result becomes the data source again, which redraws the tree in the
                // new order.
                myTree.DataSource = Pelreza.SpeedTrace.TraceAnalyzer.TraceView.SortItems(myTree.DataSource as ArrayList, _traceNodeComparer);
            }
            catch (Exception exc)
            {
                MainForm.LogException(exc);
            }
        }

        private void FindResultsTraceView_StyleChanged(object sender, EventArgs e)
        {
            myTree.AutoFitAllColumns();

            // At minimum size the tree width is left as it is; otherwise the tree is stretched to
            // the window's right edge.
            if (Size == MinimumSize)
            {
                return;
            }

            SuspendLayout();
            myTree.Width = Width - myTree.Left;
            ResumeLayout();
        }
        #endregion
	
        #region Methods:
        internal void ScaleTree(double percentageZoom)
        {
            // The value is passed on unchanged as a float zoom factor.
            myTree.SetZoomFactor((float)percentageZoom);
        }

        /// <summary>
        /// The all flag is ignored; the view is always fully emptied.
        /// </summary>
        public void CleanUp(bool all)
        {
            myTree.DataSource = null;
            myTree.Refresh();
        }

        public void SetOutputData(TraceData data, bool doEverything)
        {
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns true only if the file exists and loads. After a failure it tries once more from
        /// DefaultConfigDir, unless it is already reading that folder. The result of that retry is
        /// discarded, so the method still returns false.
        /// </summary>
        public bool LoadUiSettings(string appDir)
        {
            try
            {
                string fn = Path.Combine(appDir , "FindResultsViewColumns.xml");

                if (File.Exists(fn) == false)
                {
                    return false;
                }

                XmlTextReader textIn = new XmlTextReader(fn);
                // With no resolver, external DTDs and entities in the file are not fetched.
                textIn.XmlResolver = null;
                myTree.ReadXml(textIn);

                textIn.Close();

                return true;
            }
            catch (Exception e)
            {
                MainForm.LogException(e);
                if (appDir != MainForm.DefaultConfigDir)
                {
                    LoadUiSettings(MainForm.DefaultConfigDir);
                }

                return false;
            }
        }

        public void SaveUiSettings(string appDir)
        {
            try
            {
                // Zoom is reset so the saved layout is unscaled; it is not restored afterwards, so
                // the tree stays at 1.0 until ScaleTree is called again.
                myTree.SetZoomFactor(1.0f); //reset to originall style
                string fn = Path.Combine(appDir, "FindResultsViewColumns.xml");
                XmlTextWriter Out = new XmlTextWriter(fn, System.Text.Encoding.Default);
                myTree.WriteXml(Out, "FindResultsViewColumns");
                Out.Close();
            }
            catch (Exception e)
            {
                MainForm.LogException(e);
            }
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
            // Only the Function column takes the new policy.
            Function.AutoSizePolicy = policy;
        }

        /// <summary>
        /// For ("ms", 0.001) the caption becomes "Total (ms)" and _viewUnit becomes 0.001. An empty
        /// unit name sets _viewUnit to 0, and the null suffix leaves the caption as "Total".
        /// </summary>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            string txt = null;
            if (!string.IsNullOrEmpty(unitName))
            {
                txt = " (" + unitName + ")";
                _viewUnit = multiplicator;
            }
            else
            {
                _viewUnit = 0;
            }

            // The old suffix is removed first, so repeated calls never stack units.
            Total.Caption = removeUnitFromColumnName(Total.Caption) + txt;
            myTree.UpdateRows();
        }

        #endregion

        #region Dispose.

        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when called from Dispose rather than
            // from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


	    #endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Comment, Frame end time, ID and Parent start inactive. Total is set to sort descending,
        /// and Function is the main column. The RootRow binding's style is the one that in-range
        /// Total cells copy.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindResultsTraceView));
            this.myTree = new TraceViewer.TraceTree();
            this.columnComment = new Infralution.Controls.VirtualTree.Column();
            this.cellEditorComment = new Infralution.Controls.VirtualTree.CellEditor();
            this.AbsoluteTime = new Infralution.Controls.VirtualTree.Column();
            this.AbsoluteEndTime = new Infralution.Controls.VirtualTree.Column();
            this.Thread = new Infralution.Controls.VirtualTree.Column();
            this.FunctionResult = new Infralution.Controls.VirtualTree.Column();
            this.ID = new Infralution.Controls.VirtualTree.Column();
            this.Function = new Infralution.Controls.VirtualTree.Column();
            this.FunctionArguments = new Infralution.Controls.VirtualTree.Column();
            this.Total = new Infralution.Controls.VirtualTree.Column();
            this.Parent = new Infralution.Controls.VirtualTree.Column();
            this.objectRowBinding1 = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.objectRowBindingWeakVisible = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.objectRowBinding2 = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            ((System.ComponentModel.ISupportInitialize)(this.myTree)).BeginInit();
            this.SuspendLayout();
            // 
            // myTree
            // 
            this.myTree.AllowAutoScrollMainColumn = false;
            this.myTree.AllowDrop = true;
            this.myTree.ColumnCustomizeFormTitle = "Column order";
            this.myTree.Columns.AddRange(new Infralution.Controls.VirtualTree.Column[] {
            this.columnComment,
            this.AbsoluteTime,
            this.AbsoluteEndTime,
            this.Thread,
            this.FunctionResult,
            this.ID,
            this.Function,
            this.FunctionArguments,
            this.Total,
            this.Parent});
            this.myTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myTree.Editors.AddRange(new Infralution.Controls.VirtualTree.CellEditor[] {
            this.cellEditorComment});
            this.myTree.EnableHighlighting = true;
            this.myTree.HighlightColumns = ((System.Collections.Generic.List<string>)(resources.GetObject("myTree.HighlightColumns")));
            this.myTree.HighlightText = null;
            this.myTree.Location = new System.Drawing.Point(0, 0);
            this.myTree.EnableIndentIndication = false;
            this.myTree.EnableIndentIndication = false;
            this.myTree.MainColumn = this.Function;
            this.myTree.IndentOffset = 0;
            this.myTree.Name = "myTree";
            this.myTree.RowBindings.AddRange(new Infralution.Controls.VirtualTree.RowBinding[] {
            this.objectRowBinding1,
            this.objectRowBindingWeakVisible,
            this.objectRowBinding2});
           
            this.myTree.RowEvenStyleBackup = null;
            this.myTree.RowOddStyleBackup = null;
            this.myTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.myTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.myTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.myTree.ShowRootRow = false;
            this.myTree.UseHierachicSelection = false;
            this.myTree.Size = new System.Drawing.Size(796, 219);
            this.myTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.FixedLinesBoth2007;
            this.myTree.TabIndex = 2;
            this.myTree.DoubleClick += new System.EventHandler(this.myTree_Click);
            // 
            // columnComment
            // 
            this.columnComment.Active = false;
            this.columnComment.Caption = "Comment";
            this.columnComment.CellEditor = this.cellEditorComment;
            this.columnComment.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.columnComment.Name = "Comment";
            this.columnComment.Sortable = false;
            // 
            // cellEditorComment
            // 
            this.cellEditorComment.Control = null;
            // 
            // AbsoluteTime
            // 
            this.AbsoluteTime.Caption = "Frame start time";
            this.AbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.AbsoluteTime.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.AbsoluteTime.Name = "AbsoluteTime";
            this.AbsoluteTime.Width = 140;
            // 
            // AbsoluteEndTime
            // 
            this.AbsoluteEndTime.Active = false;
            this.AbsoluteEndTime.Caption = "Frame end time";
            this.AbsoluteEndTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.AbsoluteEndTime.Name = "AbsoluteEndTime";
            this.AbsoluteEndTime.Width = 140;
            // 
            // Thread
            // 
            this.Thread.Caption = "Thread";
            this.Thread.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.Thread.Name = "Thread";
            this.Thread.Width = 50;
            // 
            // FunctionResult
            // 
            this.FunctionResult.Caption = "Return Value";
            this.FunctionResult.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.FunctionResult.Name = "FunctionResult";
            // 
            // ID
            // 
            this.ID.Active = false;
            this.ID.Caption = "ID";
            this.ID.CellStyle.BorderWidth = 0;
            this.ID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.ID.Name = "ID";
            this.ID.Width = 70;
            // 
            // Function
            // 
            this.Function.Caption = "Function";
            this.Function.Name = "Function";
            this.Function.Width = 300;
            // 
            // FunctionArguments
            // 
            this.FunctionArguments.Caption = "In Arguments";
            this.FunctionArguments.Name = "FunctionArguments";
            this.FunctionArguments.Width = 200;
            // 
            // Total
            // 
            this.Total.Caption = "Total ";
            this.Total.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.Total.Name = "Total";
            this.Total.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.Total.Width = 140;
            // 
            // Parent
            // 
            this.Parent.Active = false;
            this.Parent.Caption = "Parent";
            this.Parent.Name = "Parent";
            this.Parent.Width = 200;
            // 
            // objectRowBinding1
            // 
            this.objectRowBinding1.Name = "TemplateRow";
            this.objectRowBinding1.Style.BackColor = System.Drawing.Color.Yellow;
            this.objectRowBinding1.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // objectRowBindingWeakVisible
            // 
            this.objectRowBindingWeakVisible.Name = "WeakVisibilityRow";
            // 
            // objectRowBinding2
            // 
            this.objectRowBinding2.Name = "RootRow";
            // 
            // FindResultsTraceView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(796, 219);
            this.Controls.Add(this.myTree);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FindResultsTraceView";
            this.Text = "FindResultsTraceView";
            this.StyleChanged += new System.EventHandler(this.FindResultsTraceView_StyleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.myTree)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
