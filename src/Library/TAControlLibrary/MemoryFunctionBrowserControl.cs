/*
 * Builds a checkable tree of the traced methods in TraceProfilersInfo.InfoMain.MethodTable,
 * grouped as root, namespace segments, class and function, with each row showing an estimated
 * memory cost. LoadTree builds the CellItem tree and hands it to the VirtualTree. The tree then
 * pulls rows on demand through OnGetChildren, which sorts children with the current sort settings,
 * and OnGetCellData. A checkbox toggle goes through OnCheck, which writes the row's Usage and
 * raises CheckChanged. FilterList converts Usage values to and from PreProcessingFilterFilterEntry
 * lists, so a caller can save and restore the include and exclude choices.
 */
using System;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using App.Resources;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.Common;
using Infralution.Controls.VirtualTree;

namespace TAControlLibrary
{
    #region VirtualTree column configuration
    public class MemoryFunctionBrowserControl : System.Windows.Forms.UserControl
    {
        #region private "global" variables
        /// <summary>
        /// Backing delegate for CheckChanged, read and replaced atomically by the event accessors
        /// and invoked by OnCheck.
        /// </summary>
        private EventHandler checkChangeHandler = null;
        /// <summary>
        /// Comparer shared with OnGetChildren; holds the column name and a +1/-1 direction taken
        /// from the tree's current sort column.
        /// </summary>
        private SortSettings sortingByMemberInfo = new SortSettings();
        /// <summary>
        /// Root of the current CellItem tree; replaced by a new root on every LoadTree call.
        /// </summary>
        private CellItem memoryFunctionInfoTable;
        private bool isWrapAround = false;

        /// <summary>
        /// Values of CellItem.Usage: -1 shows checked but greyed, 0 unchecked and 1 checked.
        /// </summary>
        private const int UsageNotAvailable = -1;
        private const int UsageExcluded = 0;
        private const int UsageIncluded = 1;
        #endregion

        #region Windows.Forms Designer handled variables

        private Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx2 virtualTreeExProfilerInfo;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.ComponentModel.IContainer components;
        private ToolStripMenuItem collapseToolStripMenuItem;
        private ToolStripMenuItem expandToolStripMenuItem;
        private Infralution.Controls.VirtualTree.Column columnMemory;
        private Infralution.Controls.VirtualTree.Column columnCheck;
        private Infralution.Controls.VirtualTree.CellEditor cellEditorCheck;
        private System.Windows.Forms.CheckBox checkBoxEditor;

        #endregion private variables


        /// <summary>
        /// Per-hit byte weight, used both by RequiredMemory and by the memory column, so the two
        /// figures agree.
        /// </summary>
        private double MEMORY_FUNCTION_FACTOR = 230;

        private Infralution.Controls.VirtualTree.Column columnFuctionName;

        public MemoryFunctionBrowserControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The tree is virtual: rows and cell values are requested through these two handlers,
            // not stored in the control.
            virtualTreeExProfilerInfo.GetCellData += new GetCellDataHandler(OnGetCellData);
            virtualTreeExProfilerInfo.GetChildren += new GetChildrenHandler(OnGetChildren);
            virtualTreeExProfilerInfo.ShowRootRow = true;

            virtualTreeExProfilerInfo.SortColumnChanged += new EventHandler(virtualTreeExProfilerInfo_SortColumnChanged);

            // The tree is built again on Load, so it reflects the method table at the time the
            // control is first shown.
            this.Load += new EventHandler(OnLoad);


            LoadTree();
        }

        // <summary>
        // Occurs when a row is checked or unchecked
        // </summary>
        public event EventHandler CheckChanged
        {
            // Lock-free add: retries the combine until no other thread replaced the delegate
            // between the read and the CompareExchange.
            add
            {
                EventHandler handle = checkChangeHandler;
                EventHandler assumed;
                do
                {
                    assumed = handle;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handle = Interlocked.CompareExchange(ref checkChangeHandler, combined, assumed);
                }
                while ((object)handle != assumed);
            }
            // Same retry loop as add, but with Delegate.Remove.
            remove
            {
                EventHandler handle = checkChangeHandler;
                EventHandler assumed;
                do
                {
                    assumed = handle;
                    EventHandler remaining = (EventHandler)Delegate.Remove(assumed, value);
                    handle = Interlocked.CompareExchange(ref checkChangeHandler, remaining, assumed);
                }
                while ((object)handle != assumed);
            }
        }

        /// <summary>
        /// Estimated bytes for the whole tree, or 0 before a root exists; e.g. 1000 hits and
        /// DataTraceLen 50000 give 230*1000+50000 = 280000.
        /// </summary>
        public long RequiredMemory
        {
            get
            {
                if (memoryFunctionInfoTable == null)
                    return 0;
                else
                    return Convert.ToInt64(MEMORY_FUNCTION_FACTOR * (double)memoryFunctionInfoTable.NumberOfHits + memoryFunctionInfoTable.DataTraceLen);
            }
        }

        /// <summary>
        /// The getter always emits an entry for the root, plus one for each descendant whose Usage
        /// is set and differs from its parent's.
        /// </summary>
        public PreProcessingFilterFilterEntry[] FilterList
        {
            get
            {
                List<PreProcessingFilterFilterEntry> filterList = new List<PreProcessingFilterFilterEntry>();
                this.getMemoryFilter(this.memoryFunctionInfoTable, filterList);
                return filterList.ToArray();
            }
            // new List(value) throws on a null array; after applying, the root is marked changed
            // and the visible rows are redrawn.
            set
            {
                this.setMemoryFilter(this.memoryFunctionInfoTable, new List<PreProcessingFilterFilterEntry>(value));
                this.memoryFunctionInfoTable.InfoChanged();
                this.virtualTreeExProfilerInfo.UpdateRowData();
            }
        }

        private bool disableMemoryCheck_;
        /// <summary>
        /// Setting true deactivates the memory column; setting false later leaves that column
        /// inactive.
        /// </summary>
        public bool DisableMemoryCheck
        {
            get
            {
                return disableMemoryCheck_;
            }
            set
            {
                disableMemoryCheck_ = value;
                if (value == true)
                {
                    columnMemory.Active = false;
                }
            }
        }

        /// <summary>
        /// Recurses into the children before adding the node itself, so deeper entries come first.
        /// For example, with root included, namespace A excluded and class B under A included, the
        /// list is B, A, root.
        /// </summary>
        private void getMemoryFilter(CellItem info, List<PreProcessingFilterFilterEntry> filterList)
        {
            foreach (CellItem child in info.Children)
            {
                this.getMemoryFilter(child, filterList);
            }

            PreProcessingFilterFilterEntry filterEntry = new PreProcessingFilterFilterEntry();
            // The root is always written, whatever its Usage, so the list always has at least one
            // entry.
            if (info == this.memoryFunctionInfoTable)
            {
                filterEntry.Included = info.Usage == UsageIncluded;
                filterEntry.Excluded = info.Usage == UsageExcluded;
                filterEntry.FunctionPattern = info.FullName;
                filterList.Add(filterEntry);
            }
            else if (info.Usage >= 0 && info.Usage != info.Parent.Usage)
            {
                // Rows with Usage -1 and rows equal to their parent add nothing, because they
                // inherit the parent's state when the list is applied again.
                filterEntry.Included = info.Usage == UsageIncluded;
                filterEntry.Excluded = info.Usage == UsageExcluded;
                filterEntry.FunctionPattern = info.FullName;
                filterList.Add(filterEntry);
            }
        }

        /// <summary>
        /// Sets each node before its children. A node with no matching pattern keeps its Usage.
        /// </summary>
        private void setMemoryFilter(CellItem info, List<PreProcessingFilterFilterEntry> filterList)
        {
            int count = filterList.Count;
            for (int i = 0; i < count; i++)
            {
                // Scans from the end of the list, so the last entry with a matching pattern wins.
                // An entry with Included false sets the row to excluded, even if Excluded is also
                // false.
                PreProcessingFilterFilterEntry filterEntry = filterList[count - i - 1];
                if (filterEntry.FunctionPattern == info.FullName)
                {
                    info.Usage = (filterEntry.Included ? UsageIncluded : UsageExcluded);
                    break;
                }
            }
            foreach (CellItem elem in info.Children)
            {
                this.setMemoryFilter(elem, filterList);
            }
        }

        /// <summary>
        /// Each call creates a new root, so check states set on the previous tree are not carried
        /// over; reapply them through FilterList. Any exception leaves the tree as far as it was
        /// built.
        /// </summary>
        private void LoadTree()
        {
            try
            {
                this.memoryFunctionInfoTable = new CellItem(StringTable.GetString(4513), StringTable.GetString(4513), CellItem.CellKind.Root, true);
                CellItem root = this.memoryFunctionInfoTable;

                // With no method table the new root is never assigned as DataSource, so the tree
                // keeps showing its previous data.
                if (TraceProfilersInfo.InfoMain.MethodTable == null)
                    return;
                string nameFilter = "*";
                root = FillTimeInfoControlData(root, root, nameFilter);
                virtualTreeExProfilerInfo.DataSource = root;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each method that passes the pattern, walks or creates the namespace, class and
        /// function levels beneath the root. Every level on the path adds the method's hits and
        /// trace length, so each row's totals include all of its descendants.
        /// </summary>
        private CellItem FillTimeInfoControlData(CellItem virtualTreeExRoot, CellItem current, string pattern)
        {
            IEnumerator enumTimeInfo = TraceProfilersInfo.InfoMain.MethodTable.Keys.GetEnumerator();
            while (enumTimeInfo.MoveNext())
            {
                uint nodeName = (uint)enumTimeInfo.Current;
                string name = TraceProfilersInfo.InfoMain.MethodTable.GetName(nodeName, MemberFunctionInfo.DisplayAttributes.ShowNamespace, false);
                // Methods whose names both end with string 3289 and start with string 3292 are
                // skipped entirely.
                if (name.EndsWith(StringTable.GetString(3289)))
                {
                    if (name.StartsWith(StringTable.GetString(3292)))
                        continue;
                }

                if (Utility.IsMatch(pattern, name))
                {
                    MemberFunctionInfo info = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(nodeName);
                    current.NumberOfHits += (int)info.NumberOfHits;
                    current.DataTraceLen += info.DataTraceLen;

                    CellItem functionInfo = null;
                    ArrayList newData = new ArrayList();

                    // With no namespace, or with namespaces hidden, the class row attaches
                    // directly under the root. The shared MemberFunctionInfo is also changed to
                    // hold an empty namespace.
                    if (info.Namespace == null || !MemberFunctionInfo.DisplayAttributes.ShowNamespace)
                    {
                        info.Namespace = "";
                    }
                    else
                    {
                        // Each dot-separated segment becomes its own level, so A.B.C makes three
                        // nested namespace rows, each reused when hasNeededInfo finds an existing
                        // child.
                        foreach (string ns in info.Namespace.Split('.'))
                        {
                            functionInfo = current.hasNeededInfo(ns, info.MetadataToken);
                            if (functionInfo == null)
                            {
                                functionInfo = new CellItem(ns, ns, CellItem.CellKind.Namespace, true);
                                newData.Add(functionInfo);
                                current.Children.Add(functionInfo);
                                functionInfo.Parent = current;

                                // Namespace rows take BasePath as their Path, while class rows
                                // below append a separator and the class name.
                                functionInfo.Path = functionInfo.BasePath;
                            }
                            current = functionInfo;
                            current.NumberOfHits += (int)info.NumberOfHits;
                            current.DataTraceLen += info.DataTraceLen;
                        }
                    }

                    functionInfo = current.hasNeededInfo(info.ClassName, info.MetadataToken);
                    if (functionInfo == null)
                    {
                        functionInfo = new CellItem(info.ClassName, info.ClassName, CellItem.CellKind.Class, info.IsClassPublic);
                        newData.Add(functionInfo);
                        current.Children.Add(functionInfo);
                        functionInfo.Parent = current;

                        functionInfo.Path = functionInfo.BasePath + StringTable.GetString(1173) + info.ClassName;
                    }

                    current = functionInfo;
                    current.NumberOfHits += (int)info.NumberOfHits;
                    current.DataTraceLen += info.DataTraceLen;

                    string signature = info.GetParameterAsText(MemberFunctionInfo.DisplayAttributes.ShowNamespace);

                    // With signatures hidden, the leaf name is just the function name.
                    if (!MemberFunctionInfo.DisplayAttributes.ShowSignature)
                    {
                        signature = null;
                    }

                    // Passing null makes FillClassNameTimeInfoControlData always add a new leaf,
                    // so each method gets its own row even when two display names match.
                    functionInfo = null;
                    FillClassNameTimeInfoControlData(ref current, null, info, ref functionInfo, newData, signature);
                }
                // Resets to the root so the next method starts its path from the top. This is also
                // why the method returns the root.
                current = virtualTreeExRoot;
            }
            return current;
        }

        /// <summary>
        /// Creates the function leaf under virtualTreeExRoot when functionInfo is null, then moves
        /// both ref parameters to that leaf and adds the method's hits and trace length to it.
        /// </summary>
        private static void FillClassNameTimeInfoControlData(ref CellItem virtualTreeExRoot, CallTreeNode node, MemberFunctionInfo info, ref CellItem functionInfo, ArrayList newData, string signature)
        {
            string name;
            name = info.FunctionName + signature;

            if (functionInfo == null)
            {
                functionInfo = new FunctionLeafNode(name, info.FunctionName, CellItem.CellKind.Function, info);
                newData.Add(functionInfo);

                virtualTreeExRoot.Children.Add(functionInfo);
                functionInfo.Parent = virtualTreeExRoot;
            }
            virtualTreeExRoot = functionInfo;
            virtualTreeExRoot.NumberOfHits += info.NumberOfHits;
            // Trace data is counted once at the function row, as at the namespace and class rows
            // above it, so a function's figure is its share of its parent's.
            virtualTreeExRoot.DataTraceLen += info.DataTraceLen;

        }



        #region E2E and profiler-virtualtree Config

        public bool IsWrapAround
        {
            get { return isWrapAround; }
            set { isWrapAround = value; }
        }



        #endregion

        #region virtualTree Handlers

        /// <summary>
        /// Stores the new sort column and direction, which OnGetChildren applies the next time
        /// children are fetched.
        /// </summary>
        void virtualTreeExProfilerInfo_SortColumnChanged(object sender, EventArgs e)
        {
            sortingByMemberInfo.SortColName = virtualTreeExProfilerInfo.SortColumn.Name;
            sortingByMemberInfo.SortDirection = virtualTreeExProfilerInfo.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            LoadTree();
            // Defaults to sorting by memory cost, largest first.
            virtualTreeExProfilerInfo.SortColumn = columnMemory;
            virtualTreeExProfilerInfo.SortColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            virtualTreeExProfilerInfo.UpdateRows();
        }

        /// <summary>
        /// Occurs when the user requests children  under a row.
        /// </summary>
        private void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            try
            {
                // A null row gets an empty child list and no exception.
                e.Children = new ArrayList();
                if (e.Row == null)
                {
                    return;
                }

                CellItem info = e.Row.Item as CellItem;
                // Children are sorted in place on each request, so their order follows the latest
                // sort settings.
                info.Children.Sort(this.sortingByMemberInfo);
                e.Children = info.Children;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Occurs when the tree needs to fetch data for a cell.
        /// </summary>
        private void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {

                CellItem info = e.Row.Item as CellItem;
                if (info == null)
                {
                    return;
                }
                string nameFilter = "*";
                string name = info.Name;
                if (!Utility.IsMatch(nameFilter, name))
                {
                    // The styles are copied before recolouring, so the change affects only this
                    // cell and not the shared row styles.
                    e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
                    e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                    e.CellData.EvenStyle.ForeColor = Color.Gray;
                    e.CellData.OddStyle.ForeColor = Color.Gray;
                }



                if (e.Column == columnFuctionName)
                {
                    e.CellData.ShowPreview = true;
                    e.CellData.PreviewSize = new Size(18, 18);
                    e.CellData.Value = info;

                }
                else if (e.Column == columnMemory)
                {
                    // Converts bytes to megabytes; e.g. 1000 hits and 50000 trace bytes give
                    // 280000/1048576, about 0.267.
                    double megabytes = (((double)info.NumberOfHits) * MEMORY_FUNCTION_FACTOR + (double)info.DataTraceLen) / 1048576;
                    e.CellData.Value = megabytes;
                    e.CellData.Format = "";
                }
                else if (e.Column == columnCheck)
                {
                    // Only an excluded row shows unchecked; rows with Usage -1 show checked.
                    if (info.Usage == UsageExcluded)
                        e.CellData.Value = false;
                    else
                        e.CellData.Value = true;

                    // Usage -1 rows are greyed so they read as not set.
                    if (info.Usage == UsageNotAvailable)
                    {
                        e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
                        e.CellData.EvenStyle.BackColor = Color.LightGray;
                        e.CellData.EvenStyle.ForeColor = Color.Gray;
                        e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                        e.CellData.OddStyle.BackColor = Color.LightGray;
                        e.CellData.OddStyle.ForeColor = Color.Gray;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region text pattern  Filter
        /// <summary>
        /// Return is swallowed and acts like leaving the box, which rebuilds the tree.
        /// </summary>
        private void textBoxFilter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                textBoxFilter_LostFocus(null, null);
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from the method table and redraws it.
        /// </summary>
        private void textBoxFilter_LostFocus(object sender, EventArgs e)
        {
            LoadTree();
            virtualTreeExProfilerInfo.UpdateRows();
        }
        #endregion


        /// <summary>
        /// Expand the tree
        /// </summary>
        private void expandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Expands every descendant of each selected row as well as the row itself.
                foreach (Row r in this.virtualTreeExProfilerInfo.SelectedRows)
                {
                    r.ExpandChildren(true);
                    r.Expanded = true;
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Collapse the tree
        /// </summary>
        private void collapseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (Row r in this.virtualTreeExProfilerInfo.SelectedRows)
                {
                    r.CollapseChildren(true);
                    r.Expanded = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Receives checkbox edits from the tree's SetCellValue event.
        /// </summary>
        private void OnCheck(object sender, SetCellValueEventArgs e)
        {
            if (e.Column == columnCheck)
            {
                CellItem info = e.Row.Item as CellItem;
                if (info != null)
                {
                    // Sets Usage only on this row; its children keep their own values.
                    info.Usage = (bool)e.NewValue ? UsageIncluded : UsageExcluded;
                    info.RootTableClone.InfoChanged();
                }
                virtualTreeExProfilerInfo.UpdateRowData();
            }
            // Raised for any cell edit, including edits outside the check column, with the edit
            // arguments as event data.
            if (checkChangeHandler != null)
            {
                checkChangeHandler(this, e);
            }
        }

        /// <summary>
        /// The name column fills the width left beside the memory column, with a 5-pixel margin and
        /// a minimum of 200.
        /// </summary>
        private void MemoryFunctionBrowserControl_SizeChanged(object sender, EventArgs e)
        {
            columnFuctionName.Width = Math.Max(200, this.Width - columnMemory.Width - 5);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when called with disposing true.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.collapseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.virtualTreeExProfilerInfo = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx2();
            this.columnFuctionName = new Infralution.Controls.VirtualTree.Column();
            this.columnMemory = new Infralution.Controls.VirtualTree.Column();
            this.columnCheck = new Infralution.Controls.VirtualTree.Column();
            this.cellEditorCheck = new Infralution.Controls.VirtualTree.CellEditor();
            this.checkBoxEditor = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExProfilerInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.collapseToolStripMenuItem,
            this.expandToolStripMenuItem});
            this.contextMenuStrip1.Name = StringTable.GetString(1359);
            this.contextMenuStrip1.Size = new System.Drawing.Size(182, 48);
            // 
            // collapseToolStripMenuItem
            // 
            this.collapseToolStripMenuItem.Image = ImageResources.Collapse;
            this.collapseToolStripMenuItem.Name = StringTable.GetString(3365);
            this.collapseToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.collapseToolStripMenuItem.Text = StringTable.GetString(3434);
            this.collapseToolStripMenuItem.Click += new System.EventHandler(this.collapseToolStripMenuItem_Click);
            // 
            // expandToolStripMenuItem
            // 
            this.expandToolStripMenuItem.Image = ImageResources.Expand;
            this.expandToolStripMenuItem.Name = StringTable.GetString(3475);
            this.expandToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.expandToolStripMenuItem.Text = StringTable.GetString(3548);
            this.expandToolStripMenuItem.Click += new System.EventHandler(this.expandToolStripMenuItem_Click);
            // 
            // virtualTreeExProfilerInfo
            // 
            this.virtualTreeExProfilerInfo.AllowAutoScrollMainColumn = false;
            this.virtualTreeExProfilerInfo.AllowDrop = true;
            this.virtualTreeExProfilerInfo.ColumnCustomizeFormTitle = StringTable.GetString(4310);
            this.virtualTreeExProfilerInfo.Columns.Add(this.columnFuctionName);
            this.virtualTreeExProfilerInfo.Columns.Add(this.columnMemory);
            this.virtualTreeExProfilerInfo.Columns.Add(this.columnCheck);
            this.virtualTreeExProfilerInfo.ContextMenuStrip = this.contextMenuStrip1;
            this.virtualTreeExProfilerInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.virtualTreeExProfilerInfo.Editors.Add(this.cellEditorCheck);
            this.virtualTreeExProfilerInfo.Location = new System.Drawing.Point(0, 0);
            this.virtualTreeExProfilerInfo.MainColumn = this.columnFuctionName;
            this.virtualTreeExProfilerInfo.MinLevel = 0;
            this.virtualTreeExProfilerInfo.Name = StringTable.GetString(4345);
            this.virtualTreeExProfilerInfo.PrefixColumn = this.columnCheck;
            this.virtualTreeExProfilerInfo.RowOddStyle.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.virtualTreeExProfilerInfo.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.virtualTreeExProfilerInfo.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.virtualTreeExProfilerInfo.Size = new System.Drawing.Size(463, 333);
            this.virtualTreeExProfilerInfo.TabIndex = 17;
            this.virtualTreeExProfilerInfo.SetCellValue += new Infralution.Controls.VirtualTree.SetCellValueHandler(this.OnCheck);
            // 
            // columnFuctionName
            // 
            this.columnFuctionName.Caption = StringTable.GetString(1584);
            this.columnFuctionName.Name = StringTable.GetString(1226);
            this.columnFuctionName.Width = 280;
            // 
            // columnMemory
            // 
            this.columnMemory.Caption = StringTable.GetString(4533);
            this.columnMemory.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnMemory.Name = StringTable.GetString(4469);
            // 
            // columnCheck
            // 
            this.columnCheck.Caption = null;
            this.columnCheck.CellEditor = this.cellEditorCheck;
            this.columnCheck.MinWidth = 20;
            this.columnCheck.Name = StringTable.GetString(4574);
            this.columnCheck.Width = 20;
            // 
            // cellEditorCheck
            // 
            this.cellEditorCheck.Control = this.checkBoxEditor;
            this.cellEditorCheck.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
            this.cellEditorCheck.UseCellHeight = false;
            this.cellEditorCheck.UseCellWidth = false;
            // 
            // checkBoxEditor
            // 
            this.checkBoxEditor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxEditor.Location = new System.Drawing.Point(0, 0);
            this.checkBoxEditor.Name = StringTable.GetString(2804);
            this.checkBoxEditor.Size = new System.Drawing.Size(13, 13);
            this.checkBoxEditor.TabIndex = 0;
            // 
            // MemoryFunctionBrowserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.virtualTreeExProfilerInfo);
            this.Name = StringTable.GetString(4601);
            this.Size = new System.Drawing.Size(463, 333);
            this.SizeChanged += new System.EventHandler(this.MemoryFunctionBrowserControl_SizeChanged);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExProfilerInfo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
    #endregion
}
