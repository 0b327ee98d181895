namespace TAControlLibrary.FilterControls
{
    public partial class CallstackFilter : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxFilterSettings;
        private System.Windows.Forms.Button buttonHide;

        private Infralution.Controls.VirtualTree.Column columnRowIndex;
        private Infralution.Controls.VirtualTree.Column columnEnabled;
        private Infralution.Controls.VirtualTree.Column columnDisable;
        private Infralution.Controls.VirtualTree.CellEditor toggleEditor;
        private Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx treeList;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem contextMenuItemReset;
        
        private Infralution.Controls.VirtualTree.Column columnFunctionName;
        
        private Infralution.Controls.VirtualTree.Column columnOwnTime;
        private Infralution.Controls.VirtualTree.CellEditor numericEditorTable;
        private Infralution.Controls.UniversalEditBox timeEditBox;
        private Infralution.Controls.VirtualTree.CellEditor numericEditor;

        private Infralution.Controls.VirtualTree.CellEditor functionNameEditor;
        private Infralution.Controls.UniversalEditBox universalEditBoxMain;

        private Infralution.Controls.VirtualTree.Column columnTotalTime;
        
        private Infralution.Controls.VirtualTree.Column columnLibraryName;
        private Infralution.Controls.VirtualTree.CellEditor filepathEditor;
        private Infralution.Controls.UniversalEditBox filepathEditBox;

        private Infralution.Controls.VirtualTree.Column columnColor;
        private Infralution.Controls.VirtualTree.CellEditor functionColorEditor;
        private Infralution.Controls.UniversalEditBox colorEditBox;

        private Infralution.Controls.VirtualTree.Column columnBackgroundColor;
        private Infralution.Controls.VirtualTree.Column columnNumberOfCalls;
        private Infralution.Controls.VirtualTree.Column columnPublicFunction;
        private Infralution.Controls.VirtualTree.Column columnOwnTimeDivTotalTime;
        private Infralution.Controls.VirtualTree.Column columnOwnTimeDivRuntime;
        private Infralution.Controls.VirtualTree.Column columnTotalTimeDivRuntime;
        private Infralution.Controls.VirtualTree.Column columnOwnWaitingTime;

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStripFilter;
        private System.Windows.Forms.ToolStripButton buttonCreate;
        private System.Windows.Forms.ToolStripButton buttonDelete;
        private System.Windows.Forms.ToolStripButton buttonDown;
        private System.Windows.Forms.ToolStripButton buttonUp;
        private System.Windows.Forms.ToolStripButton buttonClear;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton buttonLoad;
        private System.Windows.Forms.ToolStripButton buttonSave;
        private System.Windows.Forms.Label labelWarningEliminatedItemsChanged;
        private System.Windows.Forms.CheckBox cBoxFunctionCallStackPub;
       
        private Infralution.Controls.VirtualTree.Column columnThreadId;
        private Infralution.Controls.VirtualTree.Column columnCPUOwnTime;
        private Infralution.Controls.VirtualTree.Column columnCPUTotalTime;
        private Infralution.Controls.VirtualTree.Column columnOwnCPUTimeDivOwnTime;

        private System.Windows.Forms.ToolStrip toolStripHotList;
        private System.Windows.Forms.ToolStripButton buttonHotListFile;
        private System.Windows.Forms.ToolStripButton buttonHotListScope;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private Infralution.Controls.VirtualTree.Column columnSelected;
        private Infralution.Controls.VirtualTree.Column columnThreadExpandAncestors;
        private Infralution.Controls.VirtualTree.Column columnIsRecursiveFunction;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallstackFilter));
            groupBoxFilterSettings = new System.Windows.Forms.GroupBox();
            toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            toolStripHotList = new System.Windows.Forms.ToolStrip();
            buttonHotListFile = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            buttonHotListScope = new System.Windows.Forms.ToolStripButton();
            treeList = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
            columnRowIndex = new Infralution.Controls.VirtualTree.Column();
            columnEnabled = new Infralution.Controls.VirtualTree.Column();
            columnDisable = new Infralution.Controls.VirtualTree.Column();
            columnBackgroundColor = new Infralution.Controls.VirtualTree.Column();
            functionColorEditor = new Infralution.Controls.VirtualTree.CellEditor();
            colorEditBox = new Infralution.Controls.UniversalEditBox();
            columnColor = new Infralution.Controls.VirtualTree.Column();
            columnThreadExpandAncestors = new Infralution.Controls.VirtualTree.Column();
            columnFunctionName = new Infralution.Controls.VirtualTree.Column();
            functionNameEditor = new Infralution.Controls.VirtualTree.CellEditor();
            universalEditBoxMain = new Infralution.Controls.UniversalEditBox();
            columnNumberOfCalls = new Infralution.Controls.VirtualTree.Column();
            numericEditorTable = new Infralution.Controls.VirtualTree.CellEditor();
            timeEditBox = new Infralution.Controls.UniversalEditBox();
            columnThreadId = new Infralution.Controls.VirtualTree.Column();
            filepathEditor = new Infralution.Controls.VirtualTree.CellEditor();
            filepathEditBox = new Infralution.Controls.UniversalEditBox();
            columnTotalTime = new Infralution.Controls.VirtualTree.Column();
            columnCPUTotalTime = new Infralution.Controls.VirtualTree.Column();
            columnCPUOwnTime = new Infralution.Controls.VirtualTree.Column();
            columnOwnWaitingTime = new Infralution.Controls.VirtualTree.Column();
            columnOwnTime = new Infralution.Controls.VirtualTree.Column();
            columnOwnTimeDivRuntime = new Infralution.Controls.VirtualTree.Column();
            columnTotalTimeDivRuntime = new Infralution.Controls.VirtualTree.Column();
            columnOwnTimeDivTotalTime = new Infralution.Controls.VirtualTree.Column();
            columnOwnCPUTimeDivOwnTime = new Infralution.Controls.VirtualTree.Column();
            columnPublicFunction = new Infralution.Controls.VirtualTree.Column();
            columnLibraryName = new Infralution.Controls.VirtualTree.Column();
            columnIsRecursiveFunction = new Infralution.Controls.VirtualTree.Column();
            toolStripFilter = new System.Windows.Forms.ToolStrip();
            buttonCreate = new System.Windows.Forms.ToolStripButton();
            buttonDelete = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            buttonDown = new System.Windows.Forms.ToolStripButton();
            buttonUp = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            buttonClear = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            buttonLoad = new System.Windows.Forms.ToolStripButton();
            buttonSave = new System.Windows.Forms.ToolStripButton();
            columnSelected = new Infralution.Controls.VirtualTree.Column();
            cBoxFunctionCallStackPub = new System.Windows.Forms.CheckBox();
            contextMenu = new System.Windows.Forms.ContextMenuStrip(components);
            contextMenuItemReset = new System.Windows.Forms.ToolStripMenuItem();
            labelWarningEliminatedItemsChanged = new System.Windows.Forms.Label();
            toggleEditor = new Infralution.Controls.VirtualTree.CellEditor();
            buttonHide = new System.Windows.Forms.Button();
            groupBoxFilterSettings.SuspendLayout();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.TopToolStripPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            toolStripHotList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)treeList).BeginInit();
            toolStripFilter.SuspendLayout();
            contextMenu.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxFilterSettings
            // 
            groupBoxFilterSettings.Controls.Add(toolStripContainer1);
            groupBoxFilterSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBoxFilterSettings.Location = new System.Drawing.Point(0, 0);
            groupBoxFilterSettings.Margin = new System.Windows.Forms.Padding(0);
            groupBoxFilterSettings.Name = "groupBoxFilterSettings";
            groupBoxFilterSettings.Padding = new System.Windows.Forms.Padding(0);
            groupBoxFilterSettings.Size = new System.Drawing.Size(800, 224);
            groupBoxFilterSettings.TabIndex = 26;
            groupBoxFilterSettings.TabStop = false;
            groupBoxFilterSettings.Text = " Filter callstacks ";
            // 
            // toolStripContainer1
            // 
            toolStripContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            // 
            // toolStripContainer1.ContentPanel
            // 
            toolStripContainer1.ContentPanel.Controls.Add(toolStripHotList);
            toolStripContainer1.ContentPanel.Controls.Add(treeList);
            toolStripContainer1.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
            toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(793, 173);
            toolStripContainer1.Location = new System.Drawing.Point(3, 23);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.Size = new System.Drawing.Size(793, 198);
            toolStripContainer1.TabIndex = 22;
            toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            toolStripContainer1.TopToolStripPanel.Controls.Add(toolStripFilter);
            toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripHotList
            // 
            toolStripHotList.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            toolStripHotList.Dock = System.Windows.Forms.DockStyle.None;
            toolStripHotList.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStripHotList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { buttonHotListFile, toolStripSeparator1, buttonHotListScope });
            toolStripHotList.Location = new System.Drawing.Point(334, 135);
            toolStripHotList.Name = "toolStripHotList";
            toolStripHotList.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            toolStripHotList.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            toolStripHotList.Size = new System.Drawing.Size(133, 31);
            toolStripHotList.TabIndex = 23;
            toolStripHotList.Text = App.Resources.StringTable.GetString(3885);
            // 
            // buttonHotListFile
            // 
            buttonHotListFile.CheckOnClick = true;
            buttonHotListFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            buttonHotListFile.Image = (System.Drawing.Image)resources.GetObject("buttonHotListFile.Image");
            buttonHotListFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonHotListFile.Name = "buttonHotListFile";
            buttonHotListFile.Size = new System.Drawing.Size(23, 28);
            buttonHotListFile.Text = App.Resources.StringTable.GetString(7698);
            buttonHotListFile.Click += new System.EventHandler(onShowHotListFile_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // buttonHotListScope
            // 
            buttonHotListScope.Image = (System.Drawing.Image)resources.GetObject("buttonHotListScope.Image");
            buttonHotListScope.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonHotListScope.Name = "buttonHotListScope";
            buttonHotListScope.Size = new System.Drawing.Size(87, 28);
            buttonHotListScope.Text = App.Resources.StringTable.GetString(3885);
            buttonHotListScope.Click += new System.EventHandler(onButtonApply_Click);
            // 
            // treeList
            // 
            treeList.AllowAutoScrollMainColumn = false;
            treeList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            treeList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeList.CellDataHandler = null;
            treeList.ColumnCustomizeFormTitle = "";
            treeList.Columns.Add(columnRowIndex);
            treeList.Columns.Add(columnEnabled);
            treeList.Columns.Add(columnDisable);
            treeList.Columns.Add(columnBackgroundColor);
            treeList.Columns.Add(columnColor);
            treeList.Columns.Add(columnThreadExpandAncestors);
            treeList.Columns.Add(columnFunctionName);
            treeList.Columns.Add(columnNumberOfCalls);
            treeList.Columns.Add(columnThreadId);
            treeList.Columns.Add(columnTotalTime);
            treeList.Columns.Add(columnCPUTotalTime);
            treeList.Columns.Add(columnCPUOwnTime);
            treeList.Columns.Add(columnOwnWaitingTime);
            treeList.Columns.Add(columnOwnTime);
            treeList.Columns.Add(columnOwnTimeDivRuntime);
            treeList.Columns.Add(columnTotalTimeDivRuntime);
            treeList.Columns.Add(columnOwnTimeDivTotalTime);
            treeList.Columns.Add(columnOwnCPUTimeDivOwnTime);
            treeList.Columns.Add(columnPublicFunction);
            treeList.Columns.Add(columnLibraryName);
            treeList.Columns.Add(columnIsRecursiveFunction);
            treeList.ContextMenuResetToDefaultsEnabled = true;
            treeList.DefaultRowStyle = null;
            treeList.EnableIndentIndication = true;
            treeList.ExpandOnDoubleClick = false;
            treeList.HeaderHeight = 17;
            treeList.HighlightText = null;
            treeList.IsHighlightingActive = true;
            treeList.KeepSelection = true;
            treeList.Location = new System.Drawing.Point(6, 11);
            treeList.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            treeList.MaxRowHeight = 119;
            treeList.MinLevel = 0;
            treeList.MinRowHeight = 13;
            treeList.Name = "treeList";
            treeList.RowEvenStyleBackup = null;
            treeList.RowHeight = 17;
            treeList.RowOddStyleBackup = null;
            treeList.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            treeList.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            treeList.RowStyle.BackColor = System.Drawing.Color.White;
            treeList.ScalingFactor = 0.975F;
            treeList.ShowIndentIndication = false;
            treeList.ShowRowHeaders = true;
            treeList.Size = new System.Drawing.Size(780, 128);
            treeList.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Sheets;
            treeList.TabIndex = 11;
            treeList.TurnOffIndentationIndication = false;
            treeList.UseHierachicSelection = false;
            // 
            // columnRowIndex
            // 
            columnRowIndex.Caption = App.Resources.StringTable.GetString(7843);
            columnRowIndex.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnRowIndex.Name = App.Resources.StringTable.GetString(5971);
            columnRowIndex.Sortable = false;
            columnRowIndex.Width = 60;
            // 
            // columnEnabled
            // 
            columnEnabled.Caption = "Inc.";
            columnEnabled.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnEnabled.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            columnEnabled.HeaderStyle.Font = new System.Drawing.Font(App.Resources.StringTable.GetString(3107), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            columnEnabled.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            columnEnabled.Name = "columnEnabled";
            columnEnabled.Sortable = false;
            columnEnabled.Width = 70;
            // 
            // columnDisable
            // 
            columnDisable.Caption = "Exc.";
            columnDisable.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnDisable.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            columnDisable.HeaderStyle.Font = new System.Drawing.Font(App.Resources.StringTable.GetString(3107), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            columnDisable.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            columnDisable.Name = "columnDisable";
            columnDisable.Sortable = false;
            columnDisable.Width = 70;
            // 
            // columnBackgroundColor
            // 
            columnBackgroundColor.Caption = "Back. Color";
            columnBackgroundColor.CellEditor = functionColorEditor;
            columnBackgroundColor.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            columnBackgroundColor.HeaderStyle.Font = new System.Drawing.Font(App.Resources.StringTable.GetString(3107), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            columnBackgroundColor.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            columnBackgroundColor.Name = "columnBackgroundColor";
            columnBackgroundColor.Width = 60;
            // 
            // functionColorEditor
            // 
            functionColorEditor.Control = colorEditBox;
            colorEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            colorEditBox.Location = new System.Drawing.Point(0, 28);
            colorEditBox.Name = App.Resources.StringTable.GetString(2862);
            colorEditBox.Size = new System.Drawing.Size(195, 19);
            colorEditBox.TabIndex = 23;
            colorEditBox.Visible = false;
            // 
            // columnColor
            // 
            columnColor.Caption = "Color";
            columnColor.CellEditor = functionColorEditor;
            columnColor.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            columnColor.HeaderStyle.Font = new System.Drawing.Font(App.Resources.StringTable.GetString(3107), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            columnColor.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            columnColor.Name = "columnColor";
            columnColor.Width = 60;
            //
            // columnThreadExpandAncestors
            //
            columnThreadExpandAncestors.Caption = "Thread Expand Ancestors";
            columnThreadExpandAncestors.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            columnThreadExpandAncestors.HeaderStyle.Font = new System.Drawing.Font(App.Resources.StringTable.GetString(3107), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            columnThreadExpandAncestors.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            columnThreadExpandAncestors.Name = "columnExpand";
            columnThreadExpandAncestors.Sortable = false;
            columnThreadExpandAncestors.Width = 80;
            // 
            // columnFunctionName
            // 
            columnFunctionName.Caption = "Function";
            columnFunctionName.CellEditor = functionNameEditor;
            columnFunctionName.Name = "columnFunctionName";
            columnFunctionName.Sortable = false;
            columnFunctionName.Width = 420;
            // 
            // functionNameEditor
            // 
            functionNameEditor.Control = universalEditBoxMain;
            universalEditBoxMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            universalEditBoxMain.Location = new System.Drawing.Point(0, 28);
            universalEditBoxMain.Name = "universalEditBoxMain";
            universalEditBoxMain.Size = new System.Drawing.Size(195, 19);
            universalEditBoxMain.TabIndex = 22;
            universalEditBoxMain.Visible = false;
            // 
            // columnNumberOfCalls
            // 
            columnNumberOfCalls.Caption = "Calls #";
            columnNumberOfCalls.CellEditor = numericEditorTable;
            columnNumberOfCalls.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnNumberOfCalls.Name = "columnNumberOfCalls";
            columnNumberOfCalls.Width = 80;
            // 
            // numericEditorTable
            // 
            numericEditorTable.Control = timeEditBox;
            timeEditBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            timeEditBox.Location = new System.Drawing.Point(0, 28);
            timeEditBox.Name = "timeEditBox";
            timeEditBox.ShowPreview = false;
            timeEditBox.Size = new System.Drawing.Size(195, 17);
            timeEditBox.TabIndex = 25;
            timeEditBox.Visible = false;
            // 
            // columnThreadId
            // 
            columnThreadId.Caption = "Thread Id";
            columnThreadId.CellEditor = filepathEditor;
            columnThreadId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnThreadId.Name = "columnThreadId";
            columnThreadId.Sortable = false;
            columnThreadId.Width = 80;
            // 
            // filepathEditor
            // 
            filepathEditor.Control = filepathEditBox;
            filepathEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            filepathEditBox.Location = new System.Drawing.Point(0, 28);
            filepathEditBox.Name = App.Resources.StringTable.GetString(2948);
            filepathEditBox.Size = new System.Drawing.Size(195, 19);
            filepathEditBox.TabIndex = 21;
            filepathEditBox.Visible = false;
            // 
            // columnTotalTime
            // 
            columnTotalTime.Active = false;
            columnTotalTime.Caption = "Total Time [ms]";
            columnTotalTime.CellEditor = numericEditorTable;
            columnTotalTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnTotalTime.Image = (System.Drawing.Image)resources.GetObject(App.Resources.StringTable.GetString(8061));
            columnTotalTime.Name = "columnTotalTime";
            columnTotalTime.Sortable = false;
            columnTotalTime.Width = 160;
            // 
            // columnCPUTotalTime
            // 
            columnCPUTotalTime.Active = false;
            columnCPUTotalTime.Caption = "Total CPU Time [ms]";
            columnCPUTotalTime.CellEditor = numericEditorTable;
            columnCPUTotalTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnCPUTotalTime.Image = (System.Drawing.Image)resources.GetObject(App.Resources.StringTable.GetString(8163));
            columnCPUTotalTime.Name = "columnCPUTotalTime";
            columnCPUTotalTime.Sortable = false;
            columnCPUTotalTime.Width = 160;
            // 
            // columnCPUOwnTime
            // 
            columnCPUOwnTime.Caption = "Own CPU Time [ms]";
            columnCPUOwnTime.CellEditor = numericEditorTable;
            columnCPUOwnTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            columnCPUOwnTime.Image = (System.Drawing.Image)resources.GetObject(App.Resources.StringTable.GetString(8263));
            columnCPUOwnTime.Name = "columnCPUOwnTime";
            columnCPUOwnTime.Sortable = false;
            // 
            // columnOwnWaitingTime
            // 
            columnOwnWaitingTime.Active = false;
            columnOwnWaitingTime.Caption = "Own Wait Time [ms]";
            columnOwnWaitingTime.CellEditor = numericEditorTable;
            columnOwnWaitingTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            columnOwnWaitingTime.Image = (System.Drawing.Image)resources.GetObject(App.Resources.StringTable.GetString(8379));
            columnOwnWaitingTime.Name = "columnOwnWaitingTime";
            columnOwnWaitingTime.Sortable = false;
            columnOwnWaitingTime.Width = 150;
            // 
            // columnOwnTime
            // 
            columnOwnTime.Caption = "Own Time [ms]";
            columnOwnTime.CellEditor = numericEditorTable;
            columnOwnTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnOwnTime.Image = (System.Drawing.Image)resources.GetObject(App.Resources.StringTable.GetString(8487));
            columnOwnTime.Name = "columnOwnTime";
            columnOwnTime.Sortable = false;
            columnOwnTime.Width = 160;
            // 
            // columnOwnTimeDivRuntime
            // 
            columnOwnTimeDivRuntime.Active = false;
            columnOwnTimeDivRuntime.Caption = "Own Time / Run Time";
            columnOwnTimeDivRuntime.CellEditor = numericEditorTable;
            columnOwnTimeDivRuntime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnOwnTimeDivRuntime.Image = (System.Drawing.Image)resources.GetObject("columnOwnTimeDivRuntime.Image");
            columnOwnTimeDivRuntime.Name = "columnOwnTimeDivRuntime";
            columnOwnTimeDivRuntime.Sortable = false;
            columnOwnTimeDivRuntime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            columnOwnTimeDivRuntime.Width = 150;
            // 
            // columnTotalTimeDivRuntime
            // 
            columnTotalTimeDivRuntime.Active = false;
            columnTotalTimeDivRuntime.Caption = "Total Time / Run Time";
            columnTotalTimeDivRuntime.CellEditor = numericEditorTable;
            columnTotalTimeDivRuntime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnTotalTimeDivRuntime.Image = (System.Drawing.Image)resources.GetObject("columnTotalTimeDivRuntime.Image");
            columnTotalTimeDivRuntime.Name = "columnTotalTimeDivRuntime";
            columnTotalTimeDivRuntime.Sortable = false;
            columnTotalTimeDivRuntime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            columnTotalTimeDivRuntime.Width = 150;
            //
            // columnOwnTimeDivTotalTime
            //
            columnOwnTimeDivTotalTime.Active = false;
            columnOwnTimeDivTotalTime.Caption = App.Resources.StringTable.GetString(8808);
            columnOwnTimeDivTotalTime.CellEditor = numericEditorTable;
            columnOwnTimeDivTotalTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnOwnTimeDivTotalTime.Image = (System.Drawing.Image)resources.GetObject("columnOwnTimeDivTotalTime.Image");
            columnOwnTimeDivTotalTime.Name = "columnOwnTimeDivTotalTime";
            columnOwnTimeDivTotalTime.Sortable = false;
            columnOwnTimeDivTotalTime.Width = 150;
            // 
            // columnOwnCPUTimeDivOwnTime
            // 
            columnOwnCPUTimeDivOwnTime.Active = false;
            columnOwnCPUTimeDivOwnTime.Caption = App.Resources.StringTable.GetString(8808);
            columnOwnCPUTimeDivOwnTime.CellEditor = numericEditorTable;
            columnOwnCPUTimeDivOwnTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnOwnCPUTimeDivOwnTime.Image = (System.Drawing.Image)resources.GetObject(App.Resources.StringTable.GetString(8930));
            columnOwnCPUTimeDivOwnTime.Name = "columnOwnCPUTimeDivOwnTime";
            columnOwnCPUTimeDivOwnTime.Sortable = false;
            columnOwnCPUTimeDivOwnTime.Width = 150;
            // 
            // columnPublicFunction
            // 
            columnPublicFunction.Active = false;
            columnPublicFunction.Caption = "Type";
            columnPublicFunction.CellEditor = filepathEditor;
            columnPublicFunction.Name = "columnPublicFunction";
            columnPublicFunction.Sortable = false;
            columnPublicFunction.Width = 120;
            // 
            // columnLibraryName
            // 
            columnLibraryName.Active = false;
            columnLibraryName.Caption = "Module";
            columnLibraryName.CellEditor = filepathEditor;
            columnLibraryName.Name = "columnLibraryName";
            columnLibraryName.Sortable = false;
            columnLibraryName.Width = 220;
            //
            // columnIsRecursiveFunction
            //
            columnIsRecursiveFunction.Active = false;
            columnIsRecursiveFunction.Caption = "Recursive";
            columnIsRecursiveFunction.CellEditor = filepathEditor;
            columnIsRecursiveFunction.Name = "columnIsRecursiveFunction";
            columnIsRecursiveFunction.Sortable = false;
            columnIsRecursiveFunction.Width = 70;
            // 
            // toolStripFilter
            // 
            toolStripFilter.Dock = System.Windows.Forms.DockStyle.None;
            toolStripFilter.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStripFilter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { buttonCreate, buttonDelete, toolStripSeparator2, buttonDown, buttonUp, toolStripSeparator3, buttonClear, toolStripSeparator5, buttonLoad, buttonSave });
            toolStripFilter.Location = new System.Drawing.Point(3, 0);
            toolStripFilter.Name = "toolStripFilter";
            toolStripFilter.Size = new System.Drawing.Size(182, 25);
            toolStripFilter.TabIndex = 0;
            // 
            // buttonCreate
            // 
            buttonCreate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            buttonCreate.Image = (System.Drawing.Image)resources.GetObject("buttonCreate.Image");
            buttonCreate.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonCreate.Name = "buttonCreate";
            buttonCreate.Size = new System.Drawing.Size(23, 22);
            buttonCreate.Text = App.Resources.StringTable.GetString(9127);
            buttonCreate.Click += new System.EventHandler(onButtonCreate_Click);
            // 
            // buttonDelete
            // 
            buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            buttonDelete.Image = (System.Drawing.Image)resources.GetObject("buttonDelete.Image");
            buttonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new System.Drawing.Size(23, 22);
            buttonDelete.Text = "Delete";
            buttonDelete.Click += new System.EventHandler(onButtonDelete_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = App.Resources.StringTable.GetString(2523);
            toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonDown
            // 
            buttonDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            buttonDown.Image = (System.Drawing.Image)resources.GetObject("buttonDown.Image");
            buttonDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonDown.Name = "buttonDown";
            buttonDown.Size = new System.Drawing.Size(23, 22);
            buttonDown.Text = "Move Down";
            buttonDown.Click += new System.EventHandler(onButtonDown_Click);
            // 
            // buttonUp
            // 
            buttonUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            buttonUp.Image = (System.Drawing.Image)resources.GetObject("buttonUp.Image");
            buttonUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonUp.Name = "buttonUp";
            buttonUp.Size = new System.Drawing.Size(23, 22);
            buttonUp.Text = "Move Up";
            buttonUp.Click += new System.EventHandler(onButtonUp_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonClear
            // 
            buttonClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            buttonClear.Image = (System.Drawing.Image)resources.GetObject("buttonClear.Image");
            buttonClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonClear.Name = "buttonClear";
            buttonClear.Size = new System.Drawing.Size(23, 22);
            buttonClear.Text = App.Resources.StringTable.GetString(9307);
            buttonClear.Click += new System.EventHandler(onButtonHelp_Click);
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonLoad
            // 
            buttonLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            buttonLoad.Image = (System.Drawing.Image)resources.GetObject("buttonLoad.Image");
            buttonLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonLoad.Name = "buttonLoad";
            buttonLoad.Size = new System.Drawing.Size(23, 22);
            buttonLoad.Text = App.Resources.StringTable.GetString(9469);
            buttonLoad.Click += new System.EventHandler(onLoadFilterClick);
            // 
            // buttonSave
            // 
            buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            buttonSave.Image = (System.Drawing.Image)resources.GetObject("buttonSave.Image");
            buttonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new System.Drawing.Size(23, 22);
            buttonSave.Text = App.Resources.StringTable.GetString(9630);
            buttonSave.ToolTipText = App.Resources.StringTable.GetString(9630);
            buttonSave.Click += new System.EventHandler(onSaveFilterClick);
            // 
            // columnSelected
            // 
            columnSelected.Active = false;
            columnSelected.Caption = "Selected";
            columnSelected.CellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnSelected.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            columnSelected.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            columnSelected.Name = "columnSelected";
            columnSelected.Sortable = false;
            columnSelected.Width = 70;
            // 
            // cBoxFunctionCallStackPub
            // 
            cBoxFunctionCallStackPub.Enabled = false;
            cBoxFunctionCallStackPub.FlatStyle = System.Windows.Forms.FlatStyle.System;
            cBoxFunctionCallStackPub.Location = new System.Drawing.Point(0, 28);
            cBoxFunctionCallStackPub.Name = "cBoxFunctionCallStackPub";
            cBoxFunctionCallStackPub.Size = new System.Drawing.Size(13, 13);
            cBoxFunctionCallStackPub.TabIndex = 24;
            cBoxFunctionCallStackPub.Visible = false;
            // 
            // contextMenu
            //
            contextMenu.ImageScalingSize = new System.Drawing.Size(16, 16);
            contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { contextMenuItemReset });
            contextMenu.Name = "contextMenu";
            contextMenu.Size = new System.Drawing.Size(127, 34);
            // 
            // contextMenuItemReset
            // 
            contextMenuItemReset.Image = App.Resources.ImageResources.DeleteIcon;
            contextMenuItemReset.Name = "contextMenuItemReset";
            contextMenuItemReset.Size = new System.Drawing.Size(126, 30);
            contextMenuItemReset.Text = "&Clear filter";
            contextMenuItemReset.Click += new System.EventHandler(onClearFilterClick);
            // 
            // labelWarningEliminatedItemsChanged
            // 
            labelWarningEliminatedItemsChanged.AutoSize = true;
            labelWarningEliminatedItemsChanged.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            labelWarningEliminatedItemsChanged.Location = new System.Drawing.Point(24, 3);
            labelWarningEliminatedItemsChanged.Margin = new System.Windows.Forms.Padding(0);
            labelWarningEliminatedItemsChanged.Name = "labelWarningEliminatedItemsChanged";
            labelWarningEliminatedItemsChanged.Size = new System.Drawing.Size(117, 13);
            labelWarningEliminatedItemsChanged.TabIndex = 23;
            labelWarningEliminatedItemsChanged.Text = "Close chart to apply changes.";
            // 
            // toggleEditor
            // 
            toggleEditor.Control = cBoxFunctionCallStackPub;
            toggleEditor.UseCellHeight = false;
            toggleEditor.UseCellWidth = false;
            toggleEditor.UsesLeftRightKeys = false;
            toggleEditor.UsesUpDownKeys = false;
            // 
            // buttonHide
            // 
            buttonHide.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            buttonHide.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            buttonHide.FlatAppearance.BorderSize = 0;
            buttonHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonHide.Font = new System.Drawing.Font(App.Resources.StringTable.GetString(9725), 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            buttonHide.Image = App.Resources.ImageResources.arrowup;
            buttonHide.Location = new System.Drawing.Point(8, 0);
            buttonHide.Margin = new System.Windows.Forms.Padding(0);
            buttonHide.Name = "buttonHide";
            buttonHide.Size = new System.Drawing.Size(16, 16);
            buttonHide.TabIndex = 21;
            buttonHide.UseVisualStyleBackColor = true;
            // 
            // CallstackFilter
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(labelWarningEliminatedItemsChanged);
            Controls.Add(buttonHide);
            Controls.Add(groupBoxFilterSettings);
            Controls.Add(timeEditBox);
            Controls.Add(filepathEditBox);
            Controls.Add(universalEditBoxMain);
            Controls.Add(colorEditBox);
            Name = "CallstackFilter";
            Size = new System.Drawing.Size(800, 224);
            SizeChanged += new System.EventHandler(CallstackFilter_SizeChanged);
            groupBoxFilterSettings.ResumeLayout(false);
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.ContentPanel.PerformLayout();
            toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            toolStripHotList.ResumeLayout(false);
            toolStripHotList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)treeList).EndInit();
            toolStripFilter.ResumeLayout(false);
            toolStripFilter.PerformLayout();
            contextMenu.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
