namespace FilterEditor
{
    using System.Windows.Forms;
    using Infralution.Controls.VirtualTree;
    
    
    public partial class FilterEditorControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox panelContent;
        private System.Windows.Forms.Button btnShowHideDetailPanel;
        private HighlightingVirtualTree contextTree;
        private Infralution.Controls.VirtualTree.Column filterEntryHeaderColumn;
        private Infralution.Controls.VirtualTree.Column columnInclude;
        private Infralution.Controls.VirtualTree.CellEditor cellEditorCheckbox;
        private Infralution.Controls.VirtualTree.CellEditor cellEditorDisabledCheckbox;
        private CheckBox checkInclude;
        private CheckBox checkExclude;
        private Infralution.Controls.VirtualTree.Column columnExclude;
        private Column columnFunction;
        private Infralution.Controls.VirtualTree.CellEditor cellEditorFunctionName;
        private Infralution.Controls.UniversalEditBox universalEditBox2;
        private Infralution.Controls.VirtualTree.CellEditor cellEditorTextbox;
        private Infralution.Controls.UniversalEditBox textBox1;
        private Column columnThread;
        private Infralution.Controls.VirtualTree.CellEditor cellEditorModule;
        private Infralution.Controls.UniversalEditBox universalEditBox1;
        private Column columnTotalTime;
        private Column columnTime;
        private Column columnModule;
        private Infralution.Controls.VirtualTree.Column columnColor;
        private Infralution.Controls.VirtualTree.CellEditor cellEditorColor;
        private Infralution.Controls.UniversalEditBox colorUniversalEditBox;
        private Infralution.Controls.VirtualTree.Column columnBackgroundColor;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuItemClear;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip toolStrip1;
        private ToolStripButton tbtnAdd;
        private ToolStripButton tbtnDelete;
        private ToolStripButton tbtnMoveDown;
        private ToolStripButton tbtnMoveUp;
        private ToolStripButton cmdContextTree;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tbtnLoad;
        private ToolStripButton tbtnSave;
        private Label label4;
        private Infralution.Controls.VirtualTree.Column columnFunctionExpand;
        private Column columnCallNumber;
        private Column columnFunctionArguments;
        private Column columnFunctionResult;
        private Infralution.Controls.VirtualTree.Column columnFunctionPublicprivate;
        private ToolStrip toolStrip2;
        private ToolStripButton btnCommit;
        private Column columnCpuTime;

        static FilterEditorControl()
        {
            FilterEditorControl.factorTimeValue = 1E-3;
            FilterEditorControl.timing = new NamedWeight();
            FilterEditorControl.timing.Weight = 0d;
        }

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterEditorControl));
            this.panelContent = new System.Windows.Forms.GroupBox();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.btnCommit = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.contextTree = new HighlightingVirtualTree();
            this.filterEntryHeaderColumn = new Infralution.Controls.VirtualTree.Column();
            this.columnInclude = new Infralution.Controls.VirtualTree.Column();
            this.cellEditorCheckbox = new Infralution.Controls.VirtualTree.CellEditor();
            this.checkInclude = new System.Windows.Forms.CheckBox();
            this.columnExclude = new Infralution.Controls.VirtualTree.Column();
            this.columnBackgroundColor = new Infralution.Controls.VirtualTree.Column();
            this.cellEditorColor = new Infralution.Controls.VirtualTree.CellEditor();
            this.colorUniversalEditBox = new Infralution.Controls.UniversalEditBox();
            this.columnColor = new Infralution.Controls.VirtualTree.Column();
            this.columnFunctionExpand = new Infralution.Controls.VirtualTree.Column();
            this.columnFunction = new Infralution.Controls.VirtualTree.Column();
            this.cellEditorFunctionName = new Infralution.Controls.VirtualTree.CellEditor();
            this.universalEditBox2 = new Infralution.Controls.UniversalEditBox();
            this.columnFunctionArguments = new Infralution.Controls.VirtualTree.Column();
            this.columnCallNumber = new Infralution.Controls.VirtualTree.Column();
            this.cellEditorTextbox = new Infralution.Controls.VirtualTree.CellEditor();
            this.textBox1 = new Infralution.Controls.UniversalEditBox();
            this.columnTime = new Infralution.Controls.VirtualTree.Column();
            this.columnThread = new Infralution.Controls.VirtualTree.Column();
            this.cellEditorModule = new Infralution.Controls.VirtualTree.CellEditor();
            this.universalEditBox1 = new Infralution.Controls.UniversalEditBox();
            this.columnTotalTime = new Infralution.Controls.VirtualTree.Column();
            this.columnCpuTime = new Infralution.Controls.VirtualTree.Column();
            this.columnModule = new Infralution.Controls.VirtualTree.Column();
            this.columnFunctionResult = new Infralution.Controls.VirtualTree.Column();
            this.columnFunctionPublicprivate = new Infralution.Controls.VirtualTree.Column();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbtnAdd = new System.Windows.Forms.ToolStripButton();
            this.tbtnDelete = new System.Windows.Forms.ToolStripButton();
            this.tbtnMoveDown = new System.Windows.Forms.ToolStripButton();
            this.tbtnMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmdContextTree = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnLoad = new System.Windows.Forms.ToolStripButton();
            this.tbtnSave = new System.Windows.Forms.ToolStripButton();
            this.checkExclude = new System.Windows.Forms.CheckBox();
            this.btnShowHideDetailPanel = new System.Windows.Forms.Button();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this.label4 = new System.Windows.Forms.Label();
            this.cellEditorDisabledCheckbox = new Infralution.Controls.VirtualTree.CellEditor();
            this.panelContent.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contextTree)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.toolStrip2);
            this.panelContent.Controls.Add(this.toolStripContainer1);
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(0, 0);
            this.panelContent.Margin = new System.Windows.Forms.Padding(2);
            this.panelContent.Name = "panelContent";
            this.panelContent.Padding = new System.Windows.Forms.Padding(2);
            this.panelContent.Size = new System.Drawing.Size(800, 224);
            this.panelContent.TabIndex = 26;
            this.panelContent.TabStop = false;
            this.panelContent.Text = "Filterdefinition";
            // 
            // toolStrip2
            // 
            this.toolStrip2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCommit});
            this.toolStrip2.Location = new System.Drawing.Point(359, 197);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(84, 25);
            this.toolStrip2.TabIndex = 24;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // btnCommit
            // 
            this.btnCommit.Image = ((System.Drawing.Image)(resources.GetObject("btnLoad.Image")));
            this.btnCommit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCommit.Name = "btnLoad";
            this.btnCommit.Size = new System.Drawing.Size(81, 22);
            this.btnCommit.Text = "Load";
            this.btnCommit.Click += new System.EventHandler(this.btnCommit_Click);
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.contextTree);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(793, 144);
            this.toolStripContainer1.Location = new System.Drawing.Point(3, 25);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(793, 169);
            this.toolStripContainer1.TabIndex = 22;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            this.toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // contextTree
            // 
            this.contextTree.AllowAutoScrollMainColumn = false;
            this.contextTree.AllowDrop = true;
            this.contextTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contextTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.contextTree.ColumnCustomizeFormTitle = "";
            this.contextTree.Columns.Add(this.filterEntryHeaderColumn);
            this.contextTree.Columns.Add(this.columnInclude);
            this.contextTree.Columns.Add(this.columnExclude);
            this.contextTree.Columns.Add(this.columnBackgroundColor);
            this.contextTree.Columns.Add(this.columnColor);
            this.contextTree.Columns.Add(this.columnFunctionExpand);
            this.contextTree.Columns.Add(this.columnFunction);
            this.contextTree.Columns.Add(this.columnFunctionArguments);
            this.contextTree.Columns.Add(this.columnCallNumber);
            this.contextTree.Columns.Add(this.columnTime);
            this.contextTree.Columns.Add(this.columnThread);
            this.contextTree.Columns.Add(this.columnTotalTime);
            this.contextTree.Columns.Add(this.columnCpuTime);
            this.contextTree.Columns.Add(this.columnModule);
            this.contextTree.Columns.Add(this.columnFunctionResult);
            this.contextTree.Columns.Add(this.columnFunctionPublicprivate);
            this.contextTree.ThemedEnabled = true;
            this.contextTree.Location = new System.Drawing.Point(0, 5);
            this.contextTree.Margin = new System.Windows.Forms.Padding(2);
            this.contextTree.IndentLevel = 0;
            this.contextTree.Name = "contextTree";
            this.contextTree.RowEvenStyleBackup = null;
            this.contextTree.RowOddStyleBackup = null;
            this.contextTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.contextTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.contextTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.contextTree.ShowRowHeaders = true;
            this.contextTree.Size = new System.Drawing.Size(792, 137);
            this.contextTree.StyleTemplate = ((Infralution.Controls.VirtualTree.StyleTemplate.Default | Infralution.Controls.VirtualTree.StyleTemplate.Header)                                              | Infralution.Controls.VirtualTree.StyleTemplate.Row)                          ;
            this.contextTree.TabIndex = 11;
            // 
            // filterEntryHeaderColumn
            // 
            this.filterEntryHeaderColumn.Caption = "#";
            this.filterEntryHeaderColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.filterEntryHeaderColumn.Name = "header";
            this.filterEntryHeaderColumn.Sortable = false;
            this.filterEntryHeaderColumn.Width = 60;
            // 
            // columnInclude
            // 
            this.columnInclude.Caption = "Keep";
            this.columnInclude.CellEditor = this.cellEditorCheckbox;
            this.columnInclude.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnInclude.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            this.columnInclude.HeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.columnInclude.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.columnInclude.Name = "include";
            this.columnInclude.Sortable = false;
            this.columnInclude.Width = 70;
            // 
            // cellEditorCheckbox
            // 
            this.cellEditorCheckbox.Control = this.checkInclude;
            this.cellEditorCheckbox.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
            this.cellEditorCheckbox.UseCellHeight = false;
            this.cellEditorCheckbox.UseCellWidth = false;
            // 
            // checkInclude
            // 
            this.checkInclude.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkInclude.Location = new System.Drawing.Point(0, 28);
            this.checkInclude.Name = "checkInclude";
            this.checkInclude.Size = new System.Drawing.Size(13, 13);
            this.checkInclude.TabIndex = 24;
            this.checkInclude.Visible = false;
            // 
            // columnExclude
            // 
            this.columnExclude.Caption = "Ignore";
            this.columnExclude.CellEditor = this.cellEditorCheckbox;
            this.columnExclude.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnExclude.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            this.columnExclude.HeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.columnExclude.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.columnExclude.Name = "exclude";
            this.columnExclude.Sortable = false;
            this.columnExclude.Width = 70;
            // 
            // columnBackgroundColor
            // 
            this.columnBackgroundColor.Caption = "Background Color";
            this.columnBackgroundColor.CellEditor = this.cellEditorColor;
            this.columnBackgroundColor.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            this.columnBackgroundColor.HeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.columnBackgroundColor.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.columnBackgroundColor.Name = "backgroundColor";
            this.columnBackgroundColor.Width = 60;
            // 
            // cellEditorColor
            // 
            this.cellEditorColor.Control = this.colorUniversalEditBox;
            // 
            // colorUniversalEditBox
            // 
            this.colorUniversalEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorUniversalEditBox.Location = new System.Drawing.Point(0, 28);
            this.colorUniversalEditBox.Name = "colorUniversalEditBox";
            this.colorUniversalEditBox.Size = new System.Drawing.Size(195, 20);
            this.colorUniversalEditBox.TabIndex = 23;
            this.colorUniversalEditBox.Visible = false;
            // 
            // columnColor
            // 
            this.columnColor.Caption = "Color";
            this.columnColor.CellEditor = this.cellEditorColor;
            this.columnColor.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            this.columnColor.HeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.columnColor.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.columnColor.Name = "color";
            this.columnColor.Width = 60;
            // 
            // columnFunctionExpand
            // 
            this.columnFunctionExpand.Caption = "Include ancestors in hierarchy ";
            this.columnFunctionExpand.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            this.columnFunctionExpand.HeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.columnFunctionExpand.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.columnFunctionExpand.Name = "expandAncestors";
            this.columnFunctionExpand.Sortable = false;
            this.columnFunctionExpand.Width = 70;
            // 
            // columnFunction
            // 
            this.columnFunction.Caption = "Function";
            this.columnFunction.CellEditor = this.cellEditorFunctionName;
            this.columnFunction.Name = "functionPattern";
            this.columnFunction.Sortable = false;
            this.columnFunction.Width = 420;
            // 
            // cellEditorFunctionName
            // 
            this.cellEditorFunctionName.Control = this.universalEditBox2;
            // 
            // universalEditBox2
            // 
            this.universalEditBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.universalEditBox2.Location = new System.Drawing.Point(0, 28);
            this.universalEditBox2.Name = "universalEditBox2";
            this.universalEditBox2.Size = new System.Drawing.Size(195, 20);
            this.universalEditBox2.TabIndex = 22;
            this.universalEditBox2.Visible = false;
            // 
            // columnFunctionArguments
            // 
            this.columnFunctionArguments.Caption = "Arguments";
            this.columnFunctionArguments.CellEditor = this.cellEditorFunctionName;
            this.columnFunctionArguments.Name = "functionArguments";
            this.columnFunctionArguments.Width = 120;
            // 
            // columnCallNumber
            // 
            this.columnCallNumber.Caption = "Call number";
            this.columnCallNumber.CellEditor = this.cellEditorTextbox;
            this.columnCallNumber.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnCallNumber.Name = "callNumber";
            this.columnCallNumber.Width = 80;
            // 
            // cellEditorTextbox
            // 
            this.cellEditorTextbox.Control = this.textBox1;
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(0, 28);
            this.textBox1.Name = "textBox1";
            this.textBox1.ShowPreview = false;
            this.textBox1.Size = new System.Drawing.Size(195, 13);
            this.textBox1.TabIndex = 25;
            this.textBox1.Visible = false;
            // 
            // columnTime
            // 
            this.columnTime.Caption = "Time";
            this.columnTime.CellEditor = this.cellEditorTextbox;
            this.columnTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnTime.Name = "absoluteTime";
            this.columnTime.Sortable = false;
            this.columnTime.Width = 160;
            // 
            // columnThread
            // 
            this.columnThread.Caption = "Thread";
            this.columnThread.CellEditor = this.cellEditorModule;
            this.columnThread.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnThread.Name = "thread";
            this.columnThread.Sortable = false;
            this.columnThread.Width = 80;
            // 
            // cellEditorModule
            // 
            this.cellEditorModule.Control = this.universalEditBox1;
            // 
            // universalEditBox1
            // 
            this.universalEditBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.universalEditBox1.Location = new System.Drawing.Point(0, 28);
            this.universalEditBox1.Name = "universalEditBox1";
            this.universalEditBox1.Size = new System.Drawing.Size(195, 20);
            this.universalEditBox1.TabIndex = 21;
            this.universalEditBox1.Visible = false;
            // 
            // columnTotalTime
            // 
            this.columnTotalTime.Caption = "Total time";
            this.columnTotalTime.CellEditor = this.cellEditorTextbox;
            this.columnTotalTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnTotalTime.Icon = ((System.Drawing.Icon)(resources.GetObject("columnTime.Icon")));
            this.columnTotalTime.Name = "totalTime";
            this.columnTotalTime.Sortable = false;
            this.columnTotalTime.Width = 160;
            // 
            // columnCpuTime
            // 
            this.columnCpuTime.Caption = "CPU time";
            this.columnCpuTime.CellEditor = this.cellEditorTextbox;
            this.columnCpuTime.Icon = ((System.Drawing.Icon)(resources.GetObject("columnCallNumber.Icon")));
            this.columnCpuTime.Name = "cpuTime";
            this.columnCpuTime.Sortable = false;
            this.columnCpuTime.Width = 160;
            // 
            // columnModule
            // 
            this.columnModule.Active = false;
            this.columnModule.Caption = "Module";
            this.columnModule.CellEditor = this.cellEditorTextbox;
            this.columnModule.Name = "module";
            this.columnModule.Sortable = false;
            this.columnModule.Width = 220;
            // 
            // columnFunctionResult
            // 
            this.columnFunctionResult.Caption = "Result";
            this.columnFunctionResult.CellEditor = this.cellEditorFunctionName;
            this.columnFunctionResult.Name = "functionResult";
            this.columnFunctionResult.Width = 120;
            // 
            // columnFunctionPublicprivate
            // 
            this.columnFunctionPublicprivate.Caption = "Function (only)";
            this.columnFunctionPublicprivate.CellEditor = this.cellEditorModule;
            this.columnFunctionPublicprivate.Name = "functionPublicPrivate";
            this.columnFunctionPublicprivate.Sortable = false;
            this.columnFunctionPublicprivate.Width = 120;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnAdd,
            this.tbtnDelete,
            this.tbtnMoveDown,
            this.tbtnMoveUp,
            this.toolStripSeparator1,
            this.cmdContextTree,
            this.toolStripSeparator2,
            this.tbtnLoad,
            this.tbtnSave});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(183, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // tbtnAdd
            // 
            this.tbtnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnAdd.Image = ((System.Drawing.Image)(resources.GetObject("tbtnAdd.Image")));
            this.tbtnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnAdd.Name = "tbtnAdd";
            this.tbtnAdd.Size = new System.Drawing.Size(23, 22);
            this.tbtnAdd.Text = "Add Entry Before Selected Entry";
            this.tbtnAdd.Click += new System.EventHandler(this.tbtnAddBefore_Click);
            // 
            // tbtnDelete
            // 
            this.tbtnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnDelete.Image = ((System.Drawing.Image)(resources.GetObject("tbtnAddLater.Image")));
            this.tbtnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnDelete.Name = "tbtnAddLater";
            this.tbtnDelete.Size = new System.Drawing.Size(23, 22);
            this.tbtnDelete.Text = "Add Entry";
            this.tbtnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // tbtnMoveDown
            // 
            this.tbtnMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("tbtnMoveDown.Image")));
            this.tbtnMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnMoveDown.Name = "tbtnMoveDown";
            this.tbtnMoveDown.Size = new System.Drawing.Size(23, 22);
            this.tbtnMoveDown.Text = "Swap Order of Selected Entry With Next Entry";
            this.tbtnMoveDown.Click += new System.EventHandler(this.tbtnMoveDown_Click);
            // 
            // tbtnMoveUp
            // 
            this.tbtnMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("tbtnMoveUp.Image")));
            this.tbtnMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnMoveUp.Name = "tbtnMoveUp";
            this.tbtnMoveUp.Size = new System.Drawing.Size(23, 22);
            this.tbtnMoveUp.Text = "Swap Order of Selected Entry With Previous Entry";
            this.tbtnMoveUp.Click += new System.EventHandler(this.tbtnMoveUp_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // cmdContextTree
            // 
            this.cmdContextTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cmdContextTree.Image = ((System.Drawing.Image)(resources.GetObject("cmdContextTree.Image")));
            this.cmdContextTree.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdContextTree.Name = "cmdContextTree";
            this.cmdContextTree.Size = new System.Drawing.Size(23, 22);
            this.cmdContextTree.Text = "Choose Columns To Display";
            this.cmdContextTree.Click += new System.EventHandler(this.cmdContextTree_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tbtnLoad
            // 
            this.tbtnLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnLoad.Image = ((System.Drawing.Image)(resources.GetObject("tbtnSave.Image")));
            this.tbtnLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnLoad.Name = "tbtnSave";
            this.tbtnLoad.Size = new System.Drawing.Size(23, 22);
            this.tbtnLoad.Text = "Save";
            this.tbtnLoad.ToolTipText = "Save Filter";
            this.tbtnLoad.Click += new System.EventHandler(this.tbtnLoad_Click);
            // 
            // tbtnSave
            // 
            this.tbtnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnSave.Image = ((System.Drawing.Image)(resources.GetObject("cmdContextTreeAddLater.Image")));
            this.tbtnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnSave.Name = "cmdContextTreeAddLater";
            this.tbtnSave.Size = new System.Drawing.Size(23, 22);
            this.tbtnSave.Text = "Clear";
            this.tbtnSave.ToolTipText = "Clear";
            this.tbtnSave.Click += new System.EventHandler(this.tbtnSave_Click);
            // 
            // checkExclude
            // 
            this.checkExclude.Enabled = false;
            this.checkExclude.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkExclude.Location = new System.Drawing.Point(0, 28);
            this.checkExclude.Name = "checkExclude";
            this.checkExclude.Size = new System.Drawing.Size(13, 13);
            this.checkExclude.TabIndex = 24;
            this.checkExclude.Visible = false;
            // 
            // btnShowHideDetailPanel
            // 
            this.btnShowHideDetailPanel.FlatAppearance.BorderSize = 0;
            this.btnShowHideDetailPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShowHideDetailPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnShowHideDetailPanel.Image = ToolStripImages.arrowup;
            this.btnShowHideDetailPanel.Location = new System.Drawing.Point(8, 0);
            this.btnShowHideDetailPanel.Margin = new System.Windows.Forms.Padding(0);
            this.btnShowHideDetailPanel.Name = "btnShowHideDetailPanel";
            this.btnShowHideDetailPanel.Size = new System.Drawing.Size(16, 16);
            this.btnShowHideDetailPanel.TabIndex = 21;
            this.btnShowHideDetailPanel.UseVisualStyleBackColor = true;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemClear});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(125, 26);
            // 
            // menuItemClear
            // 
            this.menuItemClear.Image = ToolStripImages.DeleteIcon;
            this.menuItemClear.Name = "tbtnDelete";
            this.menuItemClear.Size = new System.Drawing.Size(124, 22);
            this.menuItemClear.Text = "Delete Entry";
            this.menuItemClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label4.Location = new System.Drawing.Point(24, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(117, 13);
            this.label4.TabIndex = 23;
            this.label4.Text = "Show/Hide Filter Panel";
            // 
            // cellEditorDisabledCheckbox
            // 
            this.cellEditorDisabledCheckbox.Control = this.checkExclude;
            this.cellEditorDisabledCheckbox.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
            this.cellEditorDisabledCheckbox.UseCellHeight = false;
            this.cellEditorDisabledCheckbox.UseCellWidth = false;
            // 
            // FilterEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnShowHideDetailPanel);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.checkInclude);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.universalEditBox1);
            this.Controls.Add(this.universalEditBox2);
            this.Controls.Add(this.colorUniversalEditBox);
            this.Name = "FilterEditorControl";
            this.Size = new System.Drawing.Size(800, 224);
            this.SizeChanged += new System.EventHandler(this.FilterEditorControl_SizeChanged);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contextTree)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
