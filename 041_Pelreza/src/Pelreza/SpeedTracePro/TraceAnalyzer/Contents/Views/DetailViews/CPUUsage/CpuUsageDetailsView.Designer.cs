using System.Windows.Forms;

using Infralution.Controls.VirtualTree;
using TraceViewer;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.CPUUsage
{
    partial class CpuUsageDetailsView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding1 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding2 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding3 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding4 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding5 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding6 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding7 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding8 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding9 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding10 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding11 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding12 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding13 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding14 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding15 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding16 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding17 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding18 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding19 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding20 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding21 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding22 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding23 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuUsageDetailsView));
            this.mTraceSamples = new Infralution.Controls.VirtualTree.Column();
            this.mTraceTicks = new Infralution.Controls.VirtualTree.Column();
            this.mTraceName = new Infralution.Controls.VirtualTree.Column();
            this.mTraceGui = new Infralution.Controls.VirtualTree.Column();
            this.mTraceCpuTicks = new Infralution.Controls.VirtualTree.Column();
            this.mTraceImportantSamples = new Infralution.Controls.VirtualTree.Column();
            this.mTraceTimeSpan = new Infralution.Controls.VirtualTree.Column();
            this.mTraceImportantTicks = new Infralution.Controls.VirtualTree.Column();
            this.mTraceType = new Infralution.Controls.VirtualTree.Column();
            this.mFilteredContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.outputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportTraceToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportTraceInformationToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.goToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invokeHotSpotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_ExportTraceExtented = new System.Windows.Forms.ToolStripMenuItem();
            this.m_TreeListEditorFilteringComposite = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.mTextBoxFiltering = new System.Windows.Forms.ToolStripTextBox();
            this.m_FilterMatchExactCaseToggleButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.contextualAggregation = new System.Windows.Forms.ToolStripButton();
            this.exclusiveAggregation = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.mFilteredTreeListEditor = new ErrorCellFactory();
            this.rowFocused = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.rowSelectedFocused = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.rowSelectedUnfocused = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.rowNormal = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.mFilteredContextMenu.SuspendLayout();
            this.m_TreeListEditorFilteringComposite.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFilteredTreeListEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // mTraceSamples
            // 
            this.mTraceSamples.Caption = "#";
            this.mTraceSamples.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.mTraceSamples.Name = "_Important";
            this.mTraceSamples.Width = 50;
            // 
            // mTraceTicks
            // 
            this.mTraceTicks.Caption = "Sampled";
            this.mTraceTicks.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.mTraceTicks.Name = "_Ticks";
            this.mTraceTicks.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.mTraceTicks.Width = 80;
            // 
            // mTraceName
            // 
            this.mTraceName.Caption = " Name";
            this.mTraceName.Name = "_Name";
            this.mTraceName.Width = 18;
            // 
            // mTraceGui
            // 
            this.mTraceGui.Caption = "Estimated";
            this.mTraceGui.Name = "_Gui";
            // 
            // mTraceCpuTicks
            // 
            this.mTraceCpuTicks.Active = false;
            this.mTraceCpuTicks.Caption = "Cpu-T";
            this.mTraceCpuTicks.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.mTraceCpuTicks.Name = "_CpuTicks";
            // 
            // mTraceImportantSamples
            // 
            this.mTraceImportantSamples.Active = false;
            this.mTraceImportantSamples.Caption = "CpuTicks";
            this.mTraceImportantSamples.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.mTraceImportantSamples.Name = "_ImpSamples";
            // 
            // mTraceTimeSpan
            // 
            this.mTraceTimeSpan.Caption = "Ticks";
            this.mTraceTimeSpan.Name = "_TimeSpan";
            this.mTraceTimeSpan.Width = 400;
            // 
            // mTraceImportantTicks
            // 
            this.mTraceImportantTicks.Caption = "CpuTime";
            this.mTraceImportantTicks.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.mTraceImportantTicks.Name = "_ImpTicks";
            this.mTraceImportantTicks.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.mTraceImportantTicks.Width = 80;
            // 
            // mTraceType
            // 
            this.mTraceType.Active = false;
            this.mTraceType.Caption = "Type";
            this.mTraceType.Name = "_Type";
            this.mTraceType.Sortable = false;
            // 
            // mFilteredContextMenu
            // 
            this.mFilteredContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.outputToolStripMenuItem,
            this.toolStripSeparator4,
            this.copyToolStripMenuItem,
            this.invokeHotSpotToolStripMenuItem,
            this.toolStripSeparator1,
            this.m_ExportTraceExtented});
            this.mFilteredContextMenu.Name = "mContextMenu";
            this.mFilteredContextMenu.Size = new System.Drawing.Size(271, 104);
            // 
            // outputToolStripMenuItem
            // 
            this.outputToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportTraceToolStripMenuItem1,
            this.exportTraceInformationToolStripMenuItem2,
            this.goToToolStripMenuItem});
            this.outputToolStripMenuItem.Name = "outputToolStripMenuItem";
            this.outputToolStripMenuItem.Size = new System.Drawing.Size(270, 22);
            this.outputToolStripMenuItem.Text = "Output";
            // 
            // exportTraceToolStripMenuItem1
            // 
            this.exportTraceToolStripMenuItem1.Name = "exportTraceToolStripMenuItem1";
            this.exportTraceToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.E)));
            this.exportTraceToolStripMenuItem1.Size = new System.Drawing.Size(218, 22);
            this.exportTraceToolStripMenuItem1.Text = "Export trace";
            this.exportTraceToolStripMenuItem1.Click += new System.EventHandler(this.exportTraceToolStripMenuItem1_Click);
            // 
            // exportTraceInformationToolStripMenuItem2
            // 
            this.exportTraceInformationToolStripMenuItem2.Name = "exportTraceInformationToolStripMenuItem2";
            this.exportTraceInformationToolStripMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.I)));
            this.exportTraceInformationToolStripMenuItem2.Size = new System.Drawing.Size(218, 22);
            this.exportTraceInformationToolStripMenuItem2.Text = "Export trace information";
            this.exportTraceInformationToolStripMenuItem2.Click += new System.EventHandler(this.exportTraceInformationToolStripMenuItem2_Click);
            // 
            // goToToolStripMenuItem
            // 
            this.goToToolStripMenuItem.Name = "goToToolStripMenuItem";
            this.goToToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.goToToolStripMenuItem.Text = "Go to";
            this.goToToolStripMenuItem.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(267, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(270, 22);
            this.copyToolStripMenuItem.Text = "Copy function name to clipboard";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.CopyMenuItem_Click);
            // 
            // invokeHotSpotToolStripMenuItem
            // 
            this.invokeHotSpotToolStripMenuItem.Name = "invokeHotSpotToolStripMenuItem";
            this.invokeHotSpotToolStripMenuItem.Size = new System.Drawing.Size(270, 22);
            this.invokeHotSpotToolStripMenuItem.Text = "Go to Hot Spot Analysis";
            this.invokeHotSpotToolStripMenuItem.Click += new System.EventHandler(this.CopyNameMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(267, 6);
            // 
            // m_ExportTraceExtented
            // 
            this.m_ExportTraceExtented.Name = "m_ExportTraceExtented";
            this.m_ExportTraceExtented.Size = new System.Drawing.Size(270, 22);
            this.m_ExportTraceExtented.Text = "Export Trace Information Extended";
            this.m_ExportTraceExtented.Click += new System.EventHandler(this.m_ExportTraceExtented_Click);
            // 
            // m_TreeListEditorFilteringComposite
            // 
            this.m_TreeListEditorFilteringComposite.Dock = System.Windows.Forms.DockStyle.None;
            this.m_TreeListEditorFilteringComposite.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_TreeListEditorFilteringComposite.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.mTextBoxFiltering,
            this.m_FilterMatchExactCaseToggleButton,
            this.toolStripSeparator2,
            this.toolStripLabel4,
            this.contextualAggregation,
            this.exclusiveAggregation});
            this.m_TreeListEditorFilteringComposite.Location = new System.Drawing.Point(3, 0);
            this.m_TreeListEditorFilteringComposite.Name = "m_TreeListEditorFilteringComposite";
            this.m_TreeListEditorFilteringComposite.Size = new System.Drawing.Size(444, 25);
            this.m_TreeListEditorFilteringComposite.TabIndex = 3;
            this.m_TreeListEditorFilteringComposite.Text = "toolStrip1";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel2.Text = "Filter:";
            this.toolStripLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mTextBoxFiltering
            // 
            this.mTextBoxFiltering.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mTextBoxFiltering.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.mTextBoxFiltering.Name = "mTextBoxFiltering";
            this.mTextBoxFiltering.Size = new System.Drawing.Size(250, 25);
            // 
            // m_FilterMatchExactCaseToggleButton
            // 
            this.m_FilterMatchExactCaseToggleButton.CheckOnClick = true;
            this.m_FilterMatchExactCaseToggleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_FilterMatchExactCaseToggleButton.Image = Icons.Search;
            this.m_FilterMatchExactCaseToggleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_FilterMatchExactCaseToggleButton.Name = "m_FilterMatchExactCaseToggleButton";
            this.m_FilterMatchExactCaseToggleButton.Size = new System.Drawing.Size(23, 22);
            this.m_FilterMatchExactCaseToggleButton.Text = "toolStripButton1";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Size = new System.Drawing.Size(59, 22);
            this.toolStripLabel4.Text = "Aggregate:";
            // 
            // contextualAggregation
            // 
            this.contextualAggregation.Checked = true;
            this.contextualAggregation.CheckOnClick = true;
            this.contextualAggregation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.contextualAggregation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.contextualAggregation.Image = Icons.Thread;
            this.contextualAggregation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.contextualAggregation.Name = "contextualAggregation";
            this.contextualAggregation.Size = new System.Drawing.Size(23, 22);
            this.contextualAggregation.Text = "Aggregate functions on threads";
            this.contextualAggregation.CheckStateChanged += new System.EventHandler(this.toolStripButton1_CheckStateChanged);
            // 
            // exclusiveAggregation
            // 
            this.exclusiveAggregation.CheckOnClick = true;
            this.exclusiveAggregation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exclusiveAggregation.Image = Icons.Namespace2;
            this.exclusiveAggregation.ImageTransparentColor = System.Drawing.Color.White;
            this.exclusiveAggregation.Name = "exclusiveAggregation";
            this.exclusiveAggregation.Size = new System.Drawing.Size(23, 22);
            this.exclusiveAggregation.Text = "Exclusive Aggregtation";
            this.exclusiveAggregation.CheckedChanged += new System.EventHandler(this.toolStripButton2_CheckStateChanged);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(769, 447);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(769, 472);
            this.toolStripContainer1.TabIndex = 4;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.m_TreeListEditorFilteringComposite);
            // 
            // mFilteredTreeListEditor
            // 
            this.mFilteredTreeListEditor.AllowAutoScrollMainColumn = false;
            this.mFilteredTreeListEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mFilteredTreeListEditor.GetCellDataAddon = null;
            this.mFilteredTreeListEditor.ColumnCustomizeFormTitle = "Select Columns";
            this.mFilteredTreeListEditor.ContextMenuResetToDefaultsEnabled = true;
            this.mFilteredTreeListEditor.DefaultStyle = null;
            this.mFilteredTreeListEditor.EnableIndentIndication = true;
            this.mFilteredTreeListEditor.ExpandOnDoubleClick = false;
            this.mFilteredTreeListEditor.HighlightText = null;
            this.mFilteredTreeListEditor.IsHighlightingActive = true;
            this.mFilteredTreeListEditor.KeepSelection = true;
            this.mFilteredTreeListEditor.Location = new System.Drawing.Point(0, 25);
            this.mFilteredTreeListEditor.IndentOffset = 0;
            this.mFilteredTreeListEditor.Name = "mFilteredTreeListEditor";
            this.mFilteredTreeListEditor.RowBindings.Add(this.rowFocused);
            this.mFilteredTreeListEditor.RowBindings.Add(this.rowSelectedFocused);
            this.mFilteredTreeListEditor.RowBindings.Add(this.rowSelectedUnfocused);
            this.mFilteredTreeListEditor.RowBindings.Add(this.rowNormal);
            this.mFilteredTreeListEditor.RowEvenStyleBackup = null;
            this.mFilteredTreeListEditor.RowOddStyleBackup = null;
            this.mFilteredTreeListEditor.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.mFilteredTreeListEditor.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.mFilteredTreeListEditor.RowStyle.BackColor = System.Drawing.Color.White;
            this.mFilteredTreeListEditor.ShowCellEditors = false;
            this.mFilteredTreeListEditor.ShowRootRow = false;
            this.mFilteredTreeListEditor.Size = new System.Drawing.Size(1027, 167);
            this.mFilteredTreeListEditor.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Default;
            this.mFilteredTreeListEditor.TabIndex = 1;
            this.mFilteredTreeListEditor.UseHierachicSelection = false;
            // 
            // rowFocused
            // 
            this.rowFocused.Name = "Focused";
            this.rowFocused.Style.BackColor = System.Drawing.Color.LightGray;
            objectCellBinding1.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding1.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding2.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding2.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding3.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding3.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding4.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding4.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding5.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding5.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding6.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding6.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding7.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding7.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // rowSelectedFocused
            // 
            this.rowSelectedFocused.CellBindings.Add(objectCellBinding1);
            this.rowSelectedFocused.CellBindings.Add(objectCellBinding2);
            this.rowSelectedFocused.CellBindings.Add(objectCellBinding3);
            this.rowSelectedFocused.CellBindings.Add(objectCellBinding4);
            this.rowSelectedFocused.CellBindings.Add(objectCellBinding5);
            this.rowSelectedFocused.CellBindings.Add(objectCellBinding6);
            this.rowSelectedFocused.CellBindings.Add(objectCellBinding7);
            this.rowSelectedFocused.Name = "SelectedFocused";
            this.rowSelectedFocused.Style.BackColor = System.Drawing.Color.Yellow;
            this.rowSelectedFocused.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding8.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding9.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding10.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding11.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding12.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding13.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding14.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding15.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            // 
            // rowSelectedUnfocused
            // 
            this.rowSelectedUnfocused.CellBindings.Add(objectCellBinding8);
            this.rowSelectedUnfocused.CellBindings.Add(objectCellBinding9);
            this.rowSelectedUnfocused.CellBindings.Add(objectCellBinding10);
            this.rowSelectedUnfocused.CellBindings.Add(objectCellBinding11);
            this.rowSelectedUnfocused.CellBindings.Add(objectCellBinding12);
            this.rowSelectedUnfocused.CellBindings.Add(objectCellBinding13);
            this.rowSelectedUnfocused.CellBindings.Add(objectCellBinding14);
            this.rowSelectedUnfocused.CellBindings.Add(objectCellBinding15);
            this.rowSelectedUnfocused.Name = "SelectedUnfocused";
            objectCellBinding21.Style.ForeColor = System.Drawing.Color.Gray;
            // 
            // rowNormal
            // 
            this.rowNormal.CellBindings.Add(objectCellBinding16);
            this.rowNormal.CellBindings.Add(objectCellBinding17);
            this.rowNormal.CellBindings.Add(objectCellBinding18);
            this.rowNormal.CellBindings.Add(objectCellBinding19);
            this.rowNormal.CellBindings.Add(objectCellBinding20);
            this.rowNormal.CellBindings.Add(objectCellBinding21);
            this.rowNormal.CellBindings.Add(objectCellBinding22);
            this.rowNormal.CellBindings.Add(objectCellBinding23);
            this.rowNormal.Name = "Normal";
            // 
            // CpuUsageDetailsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(769, 472);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CpuUsageAggregatedView";
            this.Text = "Aggregated View";
            this.mFilteredContextMenu.ResumeLayout(false);
            this.m_TreeListEditorFilteringComposite.ResumeLayout(false);
            this.m_TreeListEditorFilteringComposite.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFilteredTreeListEditor)).EndInit();
            this.ResumeLayout(false);

        }

        private ErrorCellFactory mFilteredTreeListEditor;

        private Column mTraceSamples;
        private Column mTraceTicks;
        private Column mTraceName;
        private Column mTraceGui;
        private Column mTraceCpuTicks;
        private Column mTraceImportantSamples;
        private Column mTraceTimeSpan;
        private Column mTraceImportantTicks;
        private Column mTraceType;

        private ContextMenuStrip mFilteredContextMenu;
        private ToolStripMenuItem outputToolStripMenuItem;
        private ToolStripMenuItem exportTraceToolStripMenuItem1;
        private ToolStripMenuItem exportTraceInformationToolStripMenuItem2;
        private ToolStripMenuItem goToToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem invokeHotSpotToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem m_ExportTraceExtented;
        private ObjectRowBinding rowFocused;
        private ObjectRowBinding rowSelectedFocused;
        private ObjectRowBinding rowSelectedUnfocused;
        private ObjectRowBinding rowNormal;
        private ToolStrip m_TreeListEditorFilteringComposite;
        private ToolStripLabel toolStripLabel4;
        private ToolStripButton contextualAggregation;
        private ToolStripButton exclusiveAggregation;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripContainer toolStripContainer1;
        private ToolStripLabel toolStripLabel2;
        private ToolStripTextBox mTextBoxFiltering;
        private ToolStripButton m_FilterMatchExactCaseToggleButton;
    }
}
