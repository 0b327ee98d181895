/*
 * Hosts an editable, filterable list of performance counter entries in a virtual tree, with one
 * row per entry showing an enabled flag and a path. Assigning a list through ItemList or
 * DataSource makes that list the tree's data source and subscribes the tree's GetChildren,
 * GetCellData and SetCellValue callbacks. Those callbacks read entries, filter them by the search
 * text and write edits back. The add and delete buttons and the context menu item change that same
 * list in place, refresh the rows and raise DataSourceChanged. Until a list is assigned, no
 * callbacks are subscribed and the tree has no data source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using System.Drawing.Design;
using System.Diagnostics;
using CustomToolStripRendererControls;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.SpeedTrace.TraceAnalyzer;
using App.Resources;

namespace TAControlLibrary
{
    public class PerformanceCounterListControl : UserControl
    {
        /// <summary>
        /// Raised after an edit, add, delete or clear changes the entry list; the event args passed
        /// are always null.
        /// </summary>
        public event EventHandler DataSourceChanged;

        /// <summary>
        /// Debounce timer for the search box; each keystroke disposes the previous instance and
        /// creates a new one.
        /// </summary>
        private Timer m_filterTimer;
        private System.ComponentModel.IContainer components;
        private Column columnActive;
        private Column columnPath;
        private CellEditor cellEditorActive;
        private CellEditor cellEditorX;
        private CheckBox checkBoxActive;
        private CheckBox checkBoxX;
        private Infralution.Controls.UniversalEditBox universalEditBox1;
        private CellEditor cellEditorPath;
        private Infralution.Controls.UniversalEditBox editBoxPath;
        private CellEditor cellEditor2;
        private Infralution.Controls.UniversalEditBox universalEditBox2;
        private CellEditor cellEditor3;
        private Infralution.Controls.UniversalEditBox universalEditBox3;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem filterClearToolStripMenuItem;
        private ToolStripContainer tableLayoutPanel1;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonAdd;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripTextBox toolStripTextBoxSearch;
        private ToolStripButton toolStripButtonFilterImmediate;
        private VirtualTreeEx virtualTree;
        private GroupBox groupBox1;
                
        /// <summary>
        /// The live list the tree reads after UpdateHandlers runs; add, delete and clear mutate it
        /// directly rather than a copy.
        /// </summary>
        private List<PerformanceCounterEntry> m_itemList = new List<PerformanceCounterEntry>();
        public List<PerformanceCounterEntry> ItemList
        {
            get
            {
                if (m_itemList == null)
                    m_itemList = new List<PerformanceCounterEntry>();
                // Returns a new list holding the same entry references, so callers can add or
                // remove items without touching the rows shown, though changes to an entry object
                // are shared.
                return new List<PerformanceCounterEntry>(m_itemList);
            }
            set
            {
                m_itemList = value;
                // Each call subscribes the tree handlers anew, once each.
                UpdateHandlers();
            }
        }
        
        public override void Refresh()
        {
            // Swaps the Path column's designer editor for a fresh CellEditor hosting a new
            // UniversalEditBox before the base refresh repaints.
            this.columnPath.CellEditor = new CellEditor();
            
            this.columnPath.CellEditor.Control = new Infralution.Controls.UniversalEditBox();
            base.Refresh();
        }

        public PerformanceCounterListControl()
        {
            InitializeComponent();

            // Both check box editors are centred and sized from the check box, not from the cell,
            // which matches UseCellHeight and UseCellWidth being false in InitializeComponent.
            cellEditorActive.CellAlignment = ContentAlignment.MiddleCenter;
            cellEditorActive.UsePreferredHeight = true;
            cellEditorActive.UsePreferredWidth = true;
            cellEditorActive.UseCellPadding = true;

            cellEditorX.CellAlignment = ContentAlignment.MiddleCenter;
            cellEditorX.UsePreferredHeight = true;
            cellEditorX.UsePreferredWidth = true;
            cellEditorX.UseCellPadding = true;

            // InitializeComponent never adds the tree to any container; this places it in the
            // content panel below the tool strip.
            tableLayoutPanel1.ContentPanel.Controls.Add(virtualTree);

            // AutoSize is off so the designer's 13 by 13 size holds, and Flat replaces the System
            // style set in InitializeComponent.
            checkBoxActive.AutoSize = false;
            checkBoxActive.FlatStyle = FlatStyle.Flat;
            checkBoxX.AutoSize = false;
            checkBoxX.FlatStyle = FlatStyle.Flat;            
        }

        private void UpdateHandlers()
        {
            this.virtualTree.ShowRootRow = false;
            CustomPicture picture1 = new CustomPicture(new Bitmap(135, 25));
            picture1.GripHandle_HandleType = ToolStripGripHandleType.none;

            this.toolStrip1.RenderMode = ToolStripRenderMode.Professional;
            // Removing each handler before adding it means repeated list assignments leave exactly
            // one subscription per event instead of stacking duplicates.
            this.virtualTree.GetChildren -= this.virtualTree_GetChildren;
            this.virtualTree.GetCellData -= this.virtualTree_GetCellData;
            this.virtualTree.SetCellValue -= this.virtualTree_SetCellValue;
            this.virtualTree.GetChildren +=
                new Infralution.Controls.VirtualTree.GetChildrenHandler(this.virtualTree_GetChildren);

            this.virtualTree.GetCellData +=
                new GetCellDataHandler(this.virtualTree_GetCellData);

            this.virtualTree.SetCellValue +=
                new SetCellValueHandler(this.virtualTree_SetCellValue);

            this.virtualTree.ContextMenuStrip = this.contextMenu;

            this.virtualTree.ColumnCustomizeFormTitle = StringTable.GetString(2236);

            this.virtualTree.IndentOffset = -20;
            this.virtualTree.Visible = true;
            this.virtualTree.StyleTemplate = StyleTemplate.BlueLight;
            // Binding m_itemList itself, not a copy, is what lets the add, delete and clear
            // handlers change the rows by mutating the list.
            this.virtualTree.DataSource = m_itemList;
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Force the display area for the parameter values to be whatever is left over.
            this.virtualTree.Top = 10;
            // With the control 227 high the tree becomes 227 - 10 - 4 = 213 high; with width 443
            // and Left 2 it becomes 443 - 2 - 4 = 437 wide.
            this.virtualTree.Height = this.Height - this.virtualTree.Top - 4; // 4 for spacing from the edge.
            this.virtualTree.Width = this.Width - this.virtualTree.Left - 4;
        }

        private void virtualTree_GetChildren(object sender, GetChildrenEventArgs e)
        {
            try
            {
                // Only the hidden root row gets children, so the list stays flat; rows at deeper
                // levels get none because e.Children is left unset.
                if (e.Row.Level == 0)
                {
                    // Root node.
                    List<PerformanceCounterEntry> list = new List<PerformanceCounterEntry>();
                    // If the data source is not a List of entries, the loop throws and the empty
                    // catch leaves the root with no children.
                    List<PerformanceCounterEntry> originalList = this.virtualTree.DataSource as List<PerformanceCounterEntry>;
                    string filterText = GetSearchText(this.toolStripTextBoxSearch);

                    foreach (PerformanceCounterEntry function in originalList)
                    {
                        if (IsFunctionMatched(function, filterText))
                            list.Add(function);
                    }

                    e.Children = list;
                }
            }
            catch (Exception) { }
        }
        private string GetSearchText(ToolStripTextBox searchEdit)
        {
            // Get the text, and add surrounding * (we treat it as if we're using only wildcard matches, not normal text matches).
            return AdjustSearchText(searchEdit.Text);
        }
        private static string AdjustSearchText(string search)
        {
            // * wildcard used to match any characters, as many as needed.
            if (String.IsNullOrEmpty(search))
                return search;

            // Lowercases the text and wraps it in wildcards, so "Cpu" becomes "*cpu*" and matches
            // anywhere in a path; null or empty is returned unchanged, which IsFunctionMatched
            // treats as no filter.
            return "*" + search.ToLower() + "*";
        }
        private bool IsFunctionMatched(PerformanceCounterEntry function, string filterText)
        {
            // While the immediate toggle is checked, every entry passes, and the search text only
            // drives the highlight set in toolStripTextBoxSearch_TextChanged.
            if (toolStripButtonFilterImmediate.Checked) //If in means ignore the filtering
                return true;
            if (String.IsNullOrEmpty(filterText))
                return true;
            // Both the pattern and the path are lowercased, so the comparison ignores case.
            if (Utility.IsMatch(filterText, function.Path.ToLower()))
                return true;
            return false;
        }

        private void virtualTree_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                PerformanceCounterEntry pc = e.Row.Item as PerformanceCounterEntry;
                if (pc == null)
                {
                    return;
                }

                // Exceptions while filling a cell are only written to the trace output, so the
                // cell is left blank rather than the paint failing.
                GetDataForConfigure(e, pc);
            }
            catch (Exception exc)
            {
                ShowError(exc);
            }
        }
        private void ShowError(Exception exc)
        {
            System.Diagnostics.Trace.WriteLine(exc.Message);
        }
        private void GetDataForConfigure(GetCellDataEventArgs e, PerformanceCounterEntry pc)
        {
            String columnName = e.Column.Name;
            // The compared names are the same string table entries assigned to columnActive.Name
            // and columnPath.Name in InitializeComponent.
            if (columnName == StringTable.GetString(2303))
            {
                e.CellData.Value = pc.IsEnabled;
                return;
            }
            else if (columnName != StringTable.GetString(2332))
            {
                return;
            }
            // A new type editor and FunctionList are built for every Path cell requested; any
            // other column gets no data.
            e.CellData.TypeEditor = new PerformanceCounterTypeEditor(new FunctionList());
            
            e.CellData.Value = pc.Path;
        }

        private void virtualTree_SetCellValue(object sender, SetCellValueEventArgs e)
        {
            try
            {
                PerformanceCounterEntry  pc = e.Row.Item as PerformanceCounterEntry;
                if (pc == null)
                {
                    System.Diagnostics.Debug.Assert(false);
                    return;
                }

                String columnName = e.Column.Name;
                if (columnName == StringTable.GetString(2303))
                {
                    // The Active column's value must be a Boolean; any other type throws an
                    // InvalidCastException, which the general catch below turns into a cancelled
                    // edit.
                    if ((Boolean)e.NewValue)
                    {
                        pc.IsEnabled = true;
                    }
                    else
                    {
                        pc.IsEnabled = false;
                    }                    
                }
                else if (columnName == StringTable.GetString(2332))
                {
                    {
                        pc.Path = e.NewValue.ToString();
                        // Entering a path also enables the entry, so a new row becomes active as
                        // soon as its path is set.
                        pc.IsEnabled = true;
                    }                  
                }

                if (this.virtualTree.EditRow != null)
                {
                    bool ok = this.virtualTree.CompleteEdit();
                    // This is necessary to make sure the VirtualTree knows we have edited the data source
                }
                // Rereads cell data so the edited values and the enabled flag set by a path edit
                // show at once.
                this.virtualTree.UpdateRowData();
                // Notify any listeners for the new information that they can use.
                if (DataSourceChanged != null)
                {
                    // The sender here is the tree that raised SetCellValue, not this control.
                    DataSourceChanged(sender, null);
                }
            }
            catch (ArgumentException argExc)
            {
                // Display a message telling the user about the problem then cancel the edit, as the data cannot be saved.
                MessageBox.Show(this, argExc.Message, StringTable.GetString(2353), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Cancelling tells the tree to drop the edit, and the message shown is the
                // exception's own text.
                e.Cancel = true;
            }
            catch (Exception exc)
            {
                // Display a message telling the user about the problem then cancel the edit, as the data cannot be saved.
                DialogResult result = MessageBox.Show(this, StringTable.GetString(2353), this.editBoxPath.TextErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ShowError(exc);
                e.Cancel = true;
            }
        }

        private void addParameterButton_Click(object sender, EventArgs e)
        {
        }        
        private void addButton_Click(object sender, EventArgs e)
        {
            try
            {
                List<PerformanceCounterEntry> list = this.virtualTree.DataSource as List<PerformanceCounterEntry>;
                if (list == null)
                {
                    System.Diagnostics.Debug.Assert(false);
                    return;
                }

                // New rows start disabled with an empty path; editing the path later enables them
                // in virtualTree_SetCellValue.
                PerformanceCounterEntry pc = new PerformanceCounterEntry();
                pc.IsEnabled = false;
                pc.Path = "";

                list.Add(pc);

                // Refresh.
                this.virtualTree.UpdateRows();

                // Select the new row and move to the X cell.
                Row row = virtualTree.RootRow.ChildRow(pc);
                // UpdateRows must run first so ChildRow can find the row for the new entry.
                // EditLastCellInFocusRow then opens the Path cell, as long as the column order is
                // the default.
                this.virtualTree.SelectedRow = this.virtualTree.FocusRow = row;
                this.virtualTree.EditLastCellInFocusRow();

                // Notify any listeners for the new information that they can use.
                if (DataSourceChanged != null)
                {
                    DataSourceChanged(sender, null);
                }
            }
            catch (Exception)
            {
            }
        }

        private void DeleteButtonClicked(object sender, EventArgs e)
        {
            try
            {
                List<PerformanceCounterEntry> list = this.virtualTree.DataSource as List<PerformanceCounterEntry>;
                IList selectedItemList = this.virtualTree.SelectedItems;
                for (int pctr = 0; pctr < selectedItemList.Count; pctr++)
                {
                    // Remove returns false for an item that is no longer in the list, so a stale
                    // selection is skipped instead of failing.
                    bool removed = list.Remove(selectedItemList[pctr] as PerformanceCounterEntry);

                }

                // Refresh.
                this.virtualTree.UpdateRows();

                // Notify any listeners for the new information that they can use.
                if (DataSourceChanged != null)
                {
                    DataSourceChanged(sender, null);
                }
            }
            catch (Exception) { }
        }
        public void ShowColumnCustomizeForm()
        {
            this.virtualTree.ShowColumnCustomizeForm();
        }

        private void filterClearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClearFilter();
        }
        public void ClearFilter()
        {
            // Despite the name, this empties the bound entry list in place, so every row
            // disappears. Copies returned earlier by ItemList keep their entries.
            this.m_itemList.Clear();

            this.virtualTree.UpdateRows();

            // Notify any listeners for the new information that they can use.
            if (DataSourceChanged != null)
            {
                DataSourceChanged(this, null);
            }
        }

        public List<PerformanceCounterEntry> DataSource
        {
            // Unlike ItemList, this getter returns the live list itself; the setter goes through
            // ItemList so the tree handlers are rewired.
            get { return m_itemList; }
            set
            {
                ItemList = value;
            }
        }

        private void toolStripTextBoxSearch_TextChanged(object sender, EventArgs e)
        {
            // Highlighting is updated on every keystroke, while the actual row reload waits for
            // the timer.
            this.virtualTree.HighlightColumns.Clear();
            this.virtualTree.HighlightColumns.Add(this.columnActive.Name);
            this.virtualTree.HighlightColumns.Add(this.columnPath.Name);
            this.virtualTree.HighlightText = this.toolStripTextBoxSearch.Text;

            // If appropriate, delay the reload so that frequent key presses don't thrash the Model or UI.
            if (this.m_filterTimer != null)
            {
                this.m_filterTimer.Stop();
                this.m_filterTimer.Dispose();
            }
            this.m_filterTimer = new Timer();
            // Each keystroke restarts the countdown, so the reload runs once after typing pauses
            // for 500 ms, or 100 ms while the immediate toggle is checked.
            this.m_filterTimer.Interval = (this.toolStripButtonFilterImmediate.Checked) ? 100 : 500;
            this.m_filterTimer.Tick += new EventHandler(this.filterTimer_Tick);
            this.m_filterTimer.Start();
        }
        private void filterTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer makes it fire only once per pause in typing.
            this.m_filterTimer.Stop();
            ReloadModel(null, null);
        }
        private void ReloadModel(object sender, EventArgs e)
        {
            try
            {
                Utility.BeginWait(this);

                // The timer path passes a null sender. With the immediate toggle checked,
                // filtering is bypassed, so only the cell data is redrawn for the new highlight.
                // Otherwise UpdateRows reruns virtualTree_GetChildren to apply the filter.
                if (this.toolStripButtonFilterImmediate.Checked)
                {
                    if (sender == null)
                    {
                        this.virtualTree.UpdateRowData();
                        return;
                    }
                }
                this.virtualTree.UpdateRows();
            }
            finally
            {
                // Runs on the early return as well, so every BeginWait call is matched by an
                // EndWait call.
                Utility.EndWait(this);
            }
        }

        public void setColumCustomizeTitle(string title)
        {
            this.virtualTree.ColumnCustomizeFormTitle = title;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container owns the context menu created with it in InitializeComponent, so
                // that menu is disposed here.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls with layout suspended and resumes layout at the end. The check
        /// boxes and edit boxes are created hidden because the cell editors host them inside tree
        /// cells, and the column names set here are the keys that the cell callbacks compare
        /// against.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformanceCounterListControl));
            this.tableLayoutPanel1 = new ToolStripContainer();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButtonAdd = new ToolStripButton();
            this.toolStripButtonDelete = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripTextBoxSearch = new ToolStripTextBox();
            this.toolStripButtonFilterImmediate = new ToolStripButton();
            this.groupBox1 = new GroupBox();
            this.cellEditorActive = new CellEditor();
            this.checkBoxActive = new CheckBox();
            this.cellEditorPath = new CellEditor();
            this.editBoxPath = new Infralution.Controls.UniversalEditBox();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.cellEditor3 = new CellEditor();
            this.universalEditBox3 = new Infralution.Controls.UniversalEditBox();
            this.universalEditBox1 = new Infralution.Controls.UniversalEditBox();
            this.cellEditor2 = new CellEditor();
            this.universalEditBox2 = new Infralution.Controls.UniversalEditBox();
            this.checkBoxX = new CheckBox();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.filterClearToolStripMenuItem = new ToolStripMenuItem();
            this.cellEditorX = new CellEditor();
            this.columnActive = new Column();
            this.columnPath = new Column();
            this.virtualTree = new VirtualTreeEx();
            this.tableLayoutPanel1.TopToolStripPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ContentPanel.Margin = new Padding(6, 11, 3, 3);
            this.tableLayoutPanel1.ContentPanel.Padding = new Padding(2, 0, 0, 0);
            this.tableLayoutPanel1.ContentPanel.Size = new Size(437, 183);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 16);
            this.tableLayoutPanel1.Name = StringTable.GetString(2380);
            this.tableLayoutPanel1.Size = new Size(437, 208);
            this.tableLayoutPanel1.TabIndex = 22;
            this.tableLayoutPanel1.Text = StringTable.GetString(2380);
            this.tableLayoutPanel1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            this.tableLayoutPanel1.TopToolStripPanel.Margin = new Padding(2, 8, 0, 0);
            this.tableLayoutPanel1.TopToolStripPanel.RenderMode = ToolStripRenderMode.System;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = DockStyle.None;
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonAdd,
                this.toolStripButtonDelete,
                this.toolStripSeparator2,
                this.toolStripTextBoxSearch,
                this.toolStripButtonFilterImmediate});
            this.toolStrip1.Location = new Point(3, 0);
            this.toolStrip1.Name = StringTable.GetString(1678);
            this.toolStrip1.Size = new Size(434, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAdd.Image = ImageResources.perf_addrow;
            this.toolStripButtonAdd.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonAdd.Name = StringTable.GetString(2419);
            this.toolStripButtonAdd.Size = new Size(23, 22);
            this.toolStripButtonAdd.Text = StringTable.GetString(1809);
            this.toolStripButtonAdd.Click += new EventHandler(this.addButton_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = ImageResources.DeleteIcon;
            this.toolStripButtonDelete.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonDelete.Name = StringTable.GetString(2474);
            this.toolStripButtonDelete.Size = new Size(23, 22);
            this.toolStripButtonDelete.Text = StringTable.GetString(1942);
            this.toolStripButtonDelete.Click += new EventHandler(this.DeleteButtonClicked);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Margin = new Padding(8, 0, 0, 0);
            this.toolStripSeparator2.Name = StringTable.GetString(2523);
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // toolStripTextBoxSearch
            // 
            this.toolStripTextBoxSearch.Margin = new Padding(16, 0, 1, 0);
            this.toolStripTextBoxSearch.Name = StringTable.GetString(2562);
            this.toolStripTextBoxSearch.Size = new Size(300, 25);
            this.toolStripTextBoxSearch.TextChanged += new EventHandler(this.toolStripTextBoxSearch_TextChanged);
            // 
            // toolStripButtonFilterImmediate
            // 
            this.toolStripButtonFilterImmediate.CheckOnClick = true;
            this.toolStripButtonFilterImmediate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFilterImmediate.Image = (Image)resources.GetObject(StringTable.GetString(2607));
            this.toolStripButtonFilterImmediate.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonFilterImmediate.Name = StringTable.GetString(2662);
            this.toolStripButtonFilterImmediate.Size = new Size(23, 22);
            this.toolStripButtonFilterImmediate.Text = StringTable.GetString(2705);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = StringTable.GetString(2718);
            this.groupBox1.Size = new Size(443, 227);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = StringTable.GetString(2737);
            // 
            // cellEditorActive
            // 
            this.cellEditorActive.Control = this.checkBoxActive;
            this.cellEditorActive.DisplayMode = CellEditorDisplayMode.Always;
            this.cellEditorActive.UseCellHeight = false;
            this.cellEditorActive.UseCellWidth = false;
            // 
            // checkBoxActive
            // 
            this.checkBoxActive.FlatStyle = FlatStyle.System;
            this.checkBoxActive.Location = new Point(0, 28);
            this.checkBoxActive.Name = StringTable.GetString(2804);
            this.checkBoxActive.Size = new Size(13, 13);
            this.checkBoxActive.TabIndex = 24;
            this.checkBoxActive.Visible = false;
            // 
            // cellEditorPath
            // 
            this.cellEditorPath.Control = this.editBoxPath;
            // 
            // editBoxPath
            // 
            this.editBoxPath.BorderStyle = BorderStyle.None;
            this.editBoxPath.Location = new Point(245, 3);
            this.editBoxPath.Name = StringTable.GetString(1601);
            this.editBoxPath.ShowPreview = false;
            this.editBoxPath.Size = new Size(195, 13);
            this.editBoxPath.TabIndex = 25;
            this.editBoxPath.Visible = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = StringTable.GetString(2823);
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // cellEditor3
            // 
            this.cellEditor3.Control = this.universalEditBox3;
            // 
            // universalEditBox3
            // 
            this.universalEditBox3.Location = new Point(0, 28);
            this.universalEditBox3.Name = StringTable.GetString(2862);
            this.universalEditBox3.Size = new Size(195, 20);
            this.universalEditBox3.TabIndex = 23;
            this.universalEditBox3.Visible = false;
            // 
            // universalEditBox1
            // 
            this.universalEditBox1.Location = new Point(44, 28);
            this.universalEditBox1.Name = StringTable.GetString(2897);
            this.universalEditBox1.Size = new Size(195, 20);
            this.universalEditBox1.TabIndex = 22;
            this.universalEditBox1.Visible = false;
            // 
            // cellEditor2
            // 
            this.cellEditor2.Control = this.universalEditBox2;
            // 
            // universalEditBox2
            // 
            this.universalEditBox2.Location = new Point(44, 3);
            this.universalEditBox2.Name = StringTable.GetString(2948);
            this.universalEditBox2.Size = new Size(195, 20);
            this.universalEditBox2.TabIndex = 21;
            this.universalEditBox2.Visible = false;
            // 
            // checkBoxX
            // 
            this.checkBoxX.Enabled = false;
            this.checkBoxX.FlatStyle = FlatStyle.System;
            this.checkBoxX.Location = new Point(0, 28);
            this.checkBoxX.Name = StringTable.GetString(2983);
            this.checkBoxX.Size = new Size(13, 13);
            this.checkBoxX.TabIndex = 24;
            this.checkBoxX.Visible = false;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new ToolStripItem[] {
                this.filterClearToolStripMenuItem});
            this.contextMenu.Name = StringTable.GetString(3016);
            this.contextMenu.Size = new Size(114, 26);
            // 
            // filterClearToolStripMenuItem
            // 
            this.filterClearToolStripMenuItem.Image = ImageResources.DeleteIcon;
            this.filterClearToolStripMenuItem.Name = StringTable.GetString(1400);
            this.filterClearToolStripMenuItem.Size = new Size(113, 22);
            this.filterClearToolStripMenuItem.Text = StringTable.GetString(3069);
            this.filterClearToolStripMenuItem.Click += new EventHandler(this.filterClearToolStripMenuItem_Click);
            // 
            // cellEditorX
            // 
            this.cellEditorX.Control = this.checkBoxX;
            this.cellEditorX.DisplayMode = CellEditorDisplayMode.Always;
            this.cellEditorX.UseCellHeight = false;
            this.cellEditorX.UseCellWidth = false;
            // 
            // columnActive
            // 
            this.columnActive.Caption = StringTable.GetString(3088);
            this.columnActive.CellEditor = this.cellEditorActive;
            this.columnActive.CellStyle.HorzAlignment = StringAlignment.Center;
            this.columnActive.HeaderStyle.BackColor = Color.Transparent;
            this.columnActive.HeaderStyle.Font = new Font(StringTable.GetString(3107), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.columnActive.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
            this.columnActive.Name = StringTable.GetString(2303);
            this.columnActive.Sortable = false;
            this.columnActive.Width = 70;
            // 
            // columnPath
            // 
            this.columnPath.Caption = StringTable.GetString(3148);
            this.columnPath.CellEditor = this.cellEditorPath;
            this.columnPath.HeaderStyle.BackColor = Color.Transparent;
            this.columnPath.HeaderStyle.Font = new Font(StringTable.GetString(3107), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.columnPath.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
            this.columnPath.Name = StringTable.GetString(2332);
            this.columnPath.Sortable = false;
            this.columnPath.Width = 500;
            // 
            // virtualTree
            // 
            this.virtualTree.AllowAutoScrollMainColumn = false;
            this.virtualTree.AllowDrop = true;
            this.virtualTree.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.virtualTree.ColumnCustomizeFormTitle = "";
            this.virtualTree.Columns.Add(this.columnActive);
            this.virtualTree.Columns.Add(this.columnPath);
            this.virtualTree.Enabled = true;
            this.virtualTree.HighlightColumns = ((List<string>)(resources.GetObject(StringTable.GetString(3157))));
            this.virtualTree.HighlightText = null;
            this.virtualTree.Location = new Point(2, 0);
            this.virtualTree.Margin = new Padding(8, 14, 2, 2);
            this.virtualTree.MinLevel = 0;
            this.virtualTree.Name = StringTable.GetString(3204);
            this.virtualTree.RowEvenStyleBackup = null;
            this.virtualTree.RowOddStyleBackup = null;
            this.virtualTree.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
            this.virtualTree.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
            this.virtualTree.RowStyle.BackColor = Color.White;
            this.virtualTree.Size = new Size(791, 302);
            this.virtualTree.StyleTemplate = StyleTemplate.BlueLight;
            this.virtualTree.TabIndex = 11;
            // 
            // PerformanceCounterListControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkBoxActive);
            this.Controls.Add(this.editBoxPath);
            this.Controls.Add(this.universalEditBox2);
            this.Controls.Add(this.universalEditBox1);
            this.Controls.Add(this.universalEditBox3);
            this.Name = StringTable.GetString(3221);
            this.Size = new Size(443, 227);
            this.tableLayoutPanel1.TopToolStripPanel.ResumeLayout(false);
            this.tableLayoutPanel1.TopToolStripPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
