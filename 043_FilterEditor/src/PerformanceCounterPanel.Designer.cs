namespace FilterEditor {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Infralution.Controls.VirtualTree;
    using Pelreza.SpeedTrace.TraceAnalyzer.Properties;
    
    
    public partial class PerformanceCounterPanel {
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Infralution.Controls.VirtualTree.Column treeColumn0;

        private Infralution.Controls.VirtualTree.Column columnName;

        /// <summary>
        /// Cell editor for the enabled column
        /// </summary>
        private Infralution.Controls.VirtualTree.CellEditor chkLogEnabledEditor;

        private Infralution.Controls.VirtualTree.CellEditor checkedListBoxLogTypesEditor;

        private System.Windows.Forms.CheckBox chkLogEnabled;

        private System.Windows.Forms.CheckBox checkBoxUnselectable;

        private Infralution.Controls.UniversalEditBox cbAddressTranslationFile;

        /// <summary>
        /// Cell editor for the path column
        /// </summary>
        private Infralution.Controls.VirtualTree.CellEditor txtLogPathEditor;

        private Infralution.Controls.UniversalEditBox txtLogPath;

        private Infralution.Controls.VirtualTree.CellEditor cbTraceLogFileEditor;

        private Infralution.Controls.UniversalEditBox cbTraceLogFile;

        private Infralution.Controls.VirtualTree.CellEditor cbEffectiveAddressFileEditor;

        private Infralution.Controls.UniversalEditBox cbEffectiveAddressFile;

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;

        private System.Windows.Forms.ToolStripMenuItem mnuItemRestoreDefaultParameters;
        
        /// <summary>
        /// Contains the tree and toolstrip
        /// </summary>
        private System.Windows.Forms.ToolStripContainer treeMain;
        
        /// <summary>
        /// Contains the controls
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStripMain;

        /// <summary>
        /// Button to add a new line in the tree
        /// </summary>
        private System.Windows.Forms.ToolStripButton cmdAdd;

        /// <summary>
        /// Button to delete a line in the tree
        /// </summary>
        private System.Windows.Forms.ToolStripButton cmdRemove;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// Filter for the tree
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox txtFilter;

        /// <summary>
        /// Shows all entries regardless of the filter
        /// </summary>
        private System.Windows.Forms.ToolStripButton chkShowDisabled;
        
        /// <summary>
        /// Shows the tree 
        /// </summary>
        private HighlightingVirtualTree treeLog;

        private System.Windows.Forms.GroupBox groupBoxLogs;

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if ((this.components != null)) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformanceCounterPanel));
            this.treeMain = new System.Windows.Forms.ToolStripContainer();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.cmdAdd = new System.Windows.Forms.ToolStripButton();
            this.cmdRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.txtFilter = new System.Windows.Forms.ToolStripTextBox();
            this.chkShowDisabled = new System.Windows.Forms.ToolStripButton();
            this.groupBoxLogs = new System.Windows.Forms.GroupBox();
            this.chkLogEnabledEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.chkLogEnabled = new System.Windows.Forms.CheckBox();
            this.txtLogPathEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.txtLogPath = new Infralution.Controls.UniversalEditBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cbEffectiveAddressFileEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.cbEffectiveAddressFile = new Infralution.Controls.UniversalEditBox();
            this.cbAddressTranslationFile = new Infralution.Controls.UniversalEditBox();
            this.cbTraceLogFileEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.cbTraceLogFile = new Infralution.Controls.UniversalEditBox();
            this.checkBoxUnselectable = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuItemRestoreDefaultParameters = new System.Windows.Forms.ToolStripMenuItem();
            this.checkedListBoxLogTypesEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.treeColumn0 = new Infralution.Controls.VirtualTree.Column();
            this.columnName = new Infralution.Controls.VirtualTree.Column();
            this.treeLog = new HighlightingVirtualTree();
            this.treeMain.TopToolStripPanel.SuspendLayout();
            this.treeMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.groupBoxLogs.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeLog)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.treeMain.ContentPanel.Margin = new System.Windows.Forms.Padding(6, 11, 3, 3);
            this.treeMain.ContentPanel.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.treeMain.ContentPanel.Size = new System.Drawing.Size(437, 183);
            this.treeMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeMain.Location = new System.Drawing.Point(3, 16);
            this.treeMain.Name = "toolStripContainer1";
            this.treeMain.Size = new System.Drawing.Size(437, 208);
            this.treeMain.TabIndex = 22;
            this.treeMain.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.treeMain.TopToolStripPanel.Controls.Add(this.toolStripMain);
            this.treeMain.TopToolStripPanel.Margin = new System.Windows.Forms.Padding(2, 8, 0, 0);
            this.treeMain.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripMain
            // 
            this.toolStripMain.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.cmdAdd,
                        this.cmdRemove,
                        this.toolStripSeparator1,
                        this.txtFilter,
                        this.chkShowDisabled});
            this.toolStripMain.Location = new System.Drawing.Point(3, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(434, 25);
            this.toolStripMain.TabIndex = 0;
            // 
            // fileDelete
            // 
            this.cmdAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cmdAdd.Image = ToolStripImages.perf_addrow;
            this.cmdAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdAdd.Name = "fileDelete";
            this.cmdAdd.Size = new System.Drawing.Size(23, 22);
            this.cmdAdd.Text = "toolStripButtonFileClear";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // cmdRemove
            // 
            this.cmdRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cmdRemove.Image = ToolStripImages.DeleteIcon;
            this.cmdRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(23, 22);
            this.cmdRemove.Text = "Remove selected files";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // txtFilter
            // 
            this.txtFilter.Margin = new System.Windows.Forms.Padding(16, 0, 1, 0);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(300, 25);
            this.txtFilter.TextChanged += new System.EventHandler(this.txtFilter_TextChanged);
            // 
            // chkShowDisabled
            // 
            this.chkShowDisabled.CheckOnClick = true;
            this.chkShowDisabled.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.chkShowDisabled.Image = ((System.Drawing.Image)(resources.GetObject("chkShowDisabled.Image")));
            this.chkShowDisabled.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.chkShowDisabled.Name = "chkShowDisabled";
            this.chkShowDisabled.Size = new System.Drawing.Size(23, 22);
            this.chkShowDisabled.Text = "Show Disabled";
            // 
            // groupBoxLogs
            // 
            this.groupBoxLogs.Controls.Add(this.treeMain);
            this.groupBoxLogs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxLogs.Location = new System.Drawing.Point(0, 0);
            this.groupBoxLogs.Name = "groupBoxLogs";
            this.groupBoxLogs.Size = new System.Drawing.Size(443, 227);
            this.groupBoxLogs.TabIndex = 0;
            this.groupBoxLogs.TabStop = false;
            this.groupBoxLogs.Text = "Logs";
            // 
            // chkLogEnabledEditor
            // 
            this.chkLogEnabledEditor.Control = this.chkLogEnabled;
            this.chkLogEnabledEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
            this.chkLogEnabledEditor.UseCellHeight = false;
            this.chkLogEnabledEditor.UseCellWidth = false;
            // 
            // chkLogEnabled
            // 
            this.chkLogEnabled.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkLogEnabled.Location = new System.Drawing.Point(0, 28);
            this.chkLogEnabled.Name = "chkLogEnabled";
            this.chkLogEnabled.Size = new System.Drawing.Size(13, 13);
            this.chkLogEnabled.TabIndex = 24;
            this.chkLogEnabled.Visible = false;
            // 
            // txtLogPathEditor
            // 
            this.txtLogPathEditor.Control = this.txtLogPath;
            // 
            // txtLogPath
            // 
            this.txtLogPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtLogPath.Location = new System.Drawing.Point(245, 3);
            this.txtLogPath.Name = "txtLogPath";
            this.txtLogPath.ShowPreview = false;
            this.txtLogPath.Size = new System.Drawing.Size(195, 13);
            this.txtLogPath.TabIndex = 25;
            this.txtLogPath.Visible = false;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // cbEffectiveAddressFileEditor
            // 
            this.cbEffectiveAddressFileEditor.Control = this.cbEffectiveAddressFile;
            // 
            // cbEffectiveAddressFile
            // 
            this.cbEffectiveAddressFile.Location = new System.Drawing.Point(0, 28);
            this.cbEffectiveAddressFile.Name = "cbEffectiveAddressFile";
            this.cbEffectiveAddressFile.Size = new System.Drawing.Size(195, 20);
            this.cbEffectiveAddressFile.TabIndex = 23;
            this.cbEffectiveAddressFile.Visible = false;
            // 
            // cbAddressTranslationFile
            // 
            this.cbAddressTranslationFile.Location = new System.Drawing.Point(44, 28);
            this.cbAddressTranslationFile.Name = "cbAddressTranslationFile";
            this.cbAddressTranslationFile.Size = new System.Drawing.Size(195, 20);
            this.cbAddressTranslationFile.TabIndex = 22;
            this.cbAddressTranslationFile.Visible = false;
            // 
            // cbTraceLogFileEditor
            // 
            this.cbTraceLogFileEditor.Control = this.cbTraceLogFile;
            // 
            // cbTraceLogFile
            // 
            this.cbTraceLogFile.Location = new System.Drawing.Point(44, 3);
            this.cbTraceLogFile.Name = "cbTraceLogFile";
            this.cbTraceLogFile.Size = new System.Drawing.Size(195, 20);
            this.cbTraceLogFile.TabIndex = 21;
            this.cbTraceLogFile.Visible = false;
            // 
            // checkBoxUnselectable
            // 
            this.checkBoxUnselectable.Enabled = false;
            this.checkBoxUnselectable.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxUnselectable.Location = new System.Drawing.Point(0, 28);
            this.checkBoxUnselectable.Name = "checkBoxUnselectable";
            this.checkBoxUnselectable.Size = new System.Drawing.Size(13, 13);
            this.checkBoxUnselectable.TabIndex = 24;
            this.checkBoxUnselectable.Visible = false;
            // 
            // contextMenu1
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.mnuItemRestoreDefaultParameters});
            this.contextMenuStrip.Name = "contextMenu1";
            this.contextMenuStrip.Size = new System.Drawing.Size(114, 26);
            // 
            // toolStripMenuItem3
            // 
            this.mnuItemRestoreDefaultParameters.Image = ToolStripImages.DeleteIcon;
            this.mnuItemRestoreDefaultParameters.Name = "toolStripMenuItem3";
            this.mnuItemRestoreDefaultParameters.Size = new System.Drawing.Size(113, 22);
            this.mnuItemRestoreDefaultParameters.Text = "Remove";
            this.mnuItemRestoreDefaultParameters.Click += new System.EventHandler(this.mnuItemRestoreDefaultParameters_Click);
            // 
            // checkedListBoxLogTypesEditor
            // 
            this.checkedListBoxLogTypesEditor.Control = this.checkBoxUnselectable;
            this.checkedListBoxLogTypesEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
            this.checkedListBoxLogTypesEditor.UseCellHeight = false;
            this.checkedListBoxLogTypesEditor.UseCellWidth = false;
            // 
            // treeColumn0
            // 
            this.treeColumn0.Caption = "";
            this.treeColumn0.CellEditor = this.chkLogEnabledEditor;
            this.treeColumn0.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.treeColumn0.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            this.treeColumn0.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeColumn0.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.treeColumn0.Name = Resource1.ColumnLogTree1;
            this.treeColumn0.Sortable = false;
            this.treeColumn0.Width = 70;
            // 
            // columnName
            // 
            this.columnName.Caption = "";
            this.columnName.CellEditor = this.txtLogPathEditor;
            this.columnName.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
            this.columnName.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.columnName.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.columnName.Name = Resource1.ColumnLogTree2;
            this.columnName.Sortable = false;
            this.columnName.Width = 500;
            // 
            // treeLog
            // 
            this.treeLog.AllowAutoScrollMainColumn = false;
            this.treeLog.AllowDrop = true;
            this.treeLog.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.treeLog.ColumnCustomizeFormTitle = "";
            this.treeLog.Columns.Add(this.treeColumn0);
            this.treeLog.Columns.Add(this.columnName);
            this.treeLog.ThemedEnabled = true;
            this.treeLog.HighlightColumns = ((System.Collections.Generic.List<string>)(resources.GetObject("treeLog.HighlightColumns")));
            this.treeLog.HighlightText = null;
            this.treeLog.Location = new System.Drawing.Point(2, 0);
            this.treeLog.Margin = new System.Windows.Forms.Padding(8, 14, 2, 2);
            this.treeLog.IndentLevel = 0;
            this.treeLog.Name = "treeLog";
            this.treeLog.RowEvenStyleBackup = null;
            this.treeLog.RowOddStyleBackup = null;
            this.treeLog.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.treeLog.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeLog.RowStyle.BackColor = System.Drawing.Color.White;
            this.treeLog.Size = new System.Drawing.Size(791, 302);
            this.treeLog.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.ExplorerTree;
            this.treeLog.TabIndex = 11;
            // 
            // PerformanceLogVizManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxLogs);
            this.Controls.Add(this.chkLogEnabled);
            this.Controls.Add(this.txtLogPath);
            this.Controls.Add(this.cbTraceLogFile);
            this.Controls.Add(this.cbAddressTranslationFile);
            this.Controls.Add(this.cbEffectiveAddressFile);
            this.Name = "PerformanceLogVizManager";
            this.Size = new System.Drawing.Size(443, 227);
            this.treeMain.TopToolStripPanel.ResumeLayout(false);
            this.treeMain.TopToolStripPanel.PerformLayout();
            this.treeMain.ResumeLayout(false);
            this.treeMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.groupBoxLogs.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeLog)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
