/*
 * Lays out the call history window: a call tree, a profile summary table and a zoomable time
 * chart.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallHistoryView : DockContent, global::TraceViewer.ITraceView
    {
        #region Methods

        /// <summary>
        /// Layout stays suspended until every control is configured.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Pelreza.SpeedTrace.TraceAnalyzer.CallHistoryView));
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
            
            this.ID = new Infralution.Controls.VirtualTree.Column();
            this.AbsoluteTime = new Infralution.Controls.VirtualTree.Column();
            this.AbsoluteEndTime = new Infralution.Controls.VirtualTree.Column();
            this.Thread = new Infralution.Controls.VirtualTree.Column();
            this.FunctionArguments = new Infralution.Controls.VirtualTree.Column();
            this.Total = new Infralution.Controls.VirtualTree.Column();
            this.FunctionResult = new Infralution.Controls.VirtualTree.Column();
            this.Function = new Infralution.Controls.VirtualTree.Column();
            this.contextMenuStripTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showInTraceViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showStackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.addAsCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyCompleteInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyFunctionNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.expandAllChildrenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllChildrenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.showFunctionDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControlConfiguration = new global::TraceViewer.ViewConfigurationPanel();
            this.tabPageChartTimeAxis = new System.Windows.Forms.TabPage();
            this.toolStripContainer2 = new System.Windows.Forms.ToolStripContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.winChartViewer1 = new ChartDirector.WinChartViewer();
            this.winViewPortControl1 = new ChartDirector.WinViewPortControl(this.components);
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this._pointerPb = new System.Windows.Forms.ToolStripButton();
            this._zoomInPb = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAnalyzeTimeRange = new System.Windows.Forms.ToolStripButton();
            this._zoomOutPb = new System.Windows.Forms.ToolStripButton();
            this._toolStripButtonComment = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this._exportButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxAggregationType = new System.Windows.Forms.ToolStripComboBox();
            this.filler = new System.Windows.Forms.Panel();
            this.tabPageDataTable = new System.Windows.Forms.TabPage();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.myTree = new global::TraceViewer.ErrorCellFactory();
            this.InstanceID = new Infralution.Controls.VirtualTree.Column();
            this.PositionStart = new Infralution.Controls.VirtualTree.Column();
            this.PositionEnd = new Infralution.Controls.VirtualTree.Column();
            this.RelativeTime = new Infralution.Controls.VirtualTree.Column();
            this.RelativeEndTime = new Infralution.Controls.VirtualTree.Column();
            this.columnAccumulatedCPUTime = new Infralution.Controls.VirtualTree.Column();
            this.columnCPUTime = new Infralution.Controls.VirtualTree.Column();
            this.Parent = new Infralution.Controls.VirtualTree.Column();
            this.columnTraceInfo = new Infralution.Controls.VirtualTree.Column();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelTotalCount = new System.Windows.Forms.Label();
            this.labelSigmaOwnTime = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelTextSigmaOwnTime = new System.Windows.Forms.Label();
            this.labelSigmaTotalTime = new System.Windows.Forms.Label();
            this.labelAvgValueOwnTime = new System.Windows.Forms.Label();
            this.labelTextAvgOwnTime = new System.Windows.Forms.Label();
            this.labelTextAvgTotalTime = new System.Windows.Forms.Label();
            this.labelTextSigmaTotalTime = new System.Windows.Forms.Label();
            this.labelAvgValueTotalTime = new System.Windows.Forms.Label();
            this.objectRowBinding1 = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.objectRowBindingWeakVisible = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.objectRowBinding2 = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.columnTotalNetto = new Infralution.Controls.VirtualTree.Column();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripComboBoxCallHistoryType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripComboBoxSelectedProfile = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxThreshold = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonApplyFilter = new System.Windows.Forms.ToolStripButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this._contextMenuStripChartContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.chartTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.areaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.barToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.showCommentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.editThreadFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this._analyzeTimeRangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._resetZoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this._commentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._commentsEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._removeMarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this._clearAllMarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this._saveChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            this.contextMenuStripTree.SuspendLayout();
            this.tabControlConfiguration.SuspendLayout();
            this.tabPageChartTimeAxis.SuspendLayout();
            this.toolStripContainer2.ContentPanel.SuspendLayout();
            this.toolStripContainer2.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.winViewPortControl1)).BeginInit();
            this.toolStrip2.SuspendLayout();
            this.tabPageDataTable.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myTree)).BeginInit();
            this.tabPage1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this._contextMenuStripChartContextMenu.SuspendLayout();
            this.SuspendLayout();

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
            // AbsoluteTime
            // 
            this.AbsoluteTime.Caption = "AbsoluteTime";
            this.AbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.AbsoluteTime.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.AbsoluteTime.Name = "AbsoluteTime";
            this.AbsoluteTime.Width = 140;
            // 
            // AbsoluteEndTime
            // 
            this.AbsoluteEndTime.Active = false;
            this.AbsoluteEndTime.Caption = "AbsoluteEndTime";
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
            // FunctionArguments
            // 
            this.FunctionArguments.Caption = "Function Arguments";
            this.FunctionArguments.Name = "FunctionArguments";
            this.FunctionArguments.Width = 200;
            // 
            // Total
            // 
            this.Total.Caption = "Total";
            this.Total.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.Total.Name = "Total";
            this.Total.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.Total.Width = 140;
            // 
            // FunctionResult
            // 
            this.FunctionResult.Caption = "Function Result";
            this.FunctionResult.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.FunctionResult.Name = "FunctionResult";
            // 
            // Function
            // 
            this.Function.Caption = "Function";
            this.Function.Name = "Function";
            this.Function.Width = 300;
            // 
            // contextMenuStripTree
            // 
            this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showInTraceViewToolStripMenuItem,
            this.showStackToolStripMenuItem,
            this.toolStripMenuItem2,
            this.addAsCommentToolStripMenuItem,
            this.toolStripMenuItem5,
            this.selectAllToolStripMenuItem,
            this.copyCompleteInformationToolStripMenuItem,
            this.copyFunctionNameToolStripMenuItem,
            this.toolStripMenuItem1,
            this.expandAllChildrenToolStripMenuItem,
            this.collapseAllChildrenToolStripMenuItem,
            this.toolStripMenuItem3,
            this.showFunctionDetailsToolStripMenuItem});
            this.contextMenuStripTree.Name = "contextMenuStripTree";
            this.contextMenuStripTree.Size = new System.Drawing.Size(286, 226);
            this.contextMenuStripTree.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTree_Opening);
            // 
            // showInTraceViewToolStripMenuItem
            // 
            this.showInTraceViewToolStripMenuItem.Name = "showInTraceViewToolStripMenuItem";
            this.showInTraceViewToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.showInTraceViewToolStripMenuItem.Text = "Show in TraceView";
            this.showInTraceViewToolStripMenuItem.Click += new System.EventHandler(this.menuItem_ShowInTraceView_Click);
            // 
            // showStackToolStripMenuItem
            // 
            this.showStackToolStripMenuItem.Name = "showStackToolStripMenuItem";
            this.showStackToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.showStackToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.showStackToolStripMenuItem.Text = "Show Stack";
            this.showStackToolStripMenuItem.Click += new System.EventHandler(this.showStackToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(282, 6);
            // 
            // addAsCommentToolStripMenuItem
            // 
            this.addAsCommentToolStripMenuItem.Name = "addAsCommentToolStripMenuItem";
            this.addAsCommentToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.addAsCommentToolStripMenuItem.Text = "Add selected items as comment...";
            this.addAsCommentToolStripMenuItem.Click += new System.EventHandler(this.addAsCommentToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(282, 6);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.selectAllToolStripMenuItem.Text = "Select All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // copyCompleteInformationToolStripMenuItem
            // 
            this.copyCompleteInformationToolStripMenuItem.Name = "copyCompleteInformationToolStripMenuItem";
            this.copyCompleteInformationToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyCompleteInformationToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.copyCompleteInformationToolStripMenuItem.Text = "&Copy Complete Information";
            this.copyCompleteInformationToolStripMenuItem.Click += new System.EventHandler(this.menuItem_EditCopy_Click);
            // 
            // copyFunctionNameToolStripMenuItem
            // 
            this.copyFunctionNameToolStripMenuItem.Name = "copyFunctionNameToolStripMenuItem";
            this.copyFunctionNameToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.copyFunctionNameToolStripMenuItem.Text = "Copy Function Name";
            this.copyFunctionNameToolStripMenuItem.Click += new System.EventHandler(this.copyFunctionNameToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(282, 6);
            // 
            // expandAllChildrenToolStripMenuItem
            // 
            this.expandAllChildrenToolStripMenuItem.Image = global::TraceViewer.Icons.ExpandAll;
            this.expandAllChildrenToolStripMenuItem.Name = "expandAllChildrenToolStripMenuItem";
            this.expandAllChildrenToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.expandAllChildrenToolStripMenuItem.Text = "Expand All Children";
            this.expandAllChildrenToolStripMenuItem.Click += new System.EventHandler(this.menuItemExpandAllChildren_Click);
            // 
            // collapseAllChildrenToolStripMenuItem
            // 
            this.collapseAllChildrenToolStripMenuItem.Image = global::TraceViewer.Icons.CollapseAll4;
            this.collapseAllChildrenToolStripMenuItem.Name = "collapseAllChildrenToolStripMenuItem";
            this.collapseAllChildrenToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.collapseAllChildrenToolStripMenuItem.Text = "Collapse All Children";
            this.collapseAllChildrenToolStripMenuItem.Click += new System.EventHandler(this.menuItemCollapseAllChildren_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(282, 6);
            // 
            // showFunctionDetailsToolStripMenuItem
            // 
            this.showFunctionDetailsToolStripMenuItem.Name = "showFunctionDetailsToolStripMenuItem";
            this.showFunctionDetailsToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.showFunctionDetailsToolStripMenuItem.Text = "Show Function Details";
            this.showFunctionDetailsToolStripMenuItem.Click += new System.EventHandler(this.showFunctionDetailsToolStripMenuItem_Click);
            // 
            // tabControlConfiguration
            // 
            this.tabControlConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlConfiguration.Controls.Add(this.tabPageDataTable);
            this.tabControlConfiguration.Controls.Add(this.tabPageChartTimeAxis);
            this.tabControlConfiguration.DisplayStyle = global::TraceViewer.TabStyle.Chrome;
            this.tabControlConfiguration.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.tabControlConfiguration.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            this.tabControlConfiguration.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(127, 157, 185);
            this.tabControlConfiguration.DisplayStyleProvider.CloserColor = System.Drawing.Color.Empty;
            this.tabControlConfiguration.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
            this.tabControlConfiguration.DisplayStyleProvider.FocusTrack = false;
            this.tabControlConfiguration.DisplayStyleProvider.HotTrack = true;
            this.tabControlConfiguration.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabControlConfiguration.DisplayStyleProvider.Opacity = 1F;
            this.tabControlConfiguration.DisplayStyleProvider.Overlap = 16;
            this.tabControlConfiguration.DisplayStyleProvider.Padding = new System.Drawing.Point(6, 5);
            this.tabControlConfiguration.DisplayStyleProvider.Radius = 24;
            this.tabControlConfiguration.DisplayStyleProvider.ShowTabCloser = false;
            this.tabControlConfiguration.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            this.tabControlConfiguration.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.tabControlConfiguration.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.tabControlConfiguration.HotTrack = true;
            this.tabControlConfiguration.Location = new System.Drawing.Point(0, 0);
            this.tabControlConfiguration.Name = "tabControlConfiguration";
            this.tabControlConfiguration.SelectedIndex = 0;
            this.tabControlConfiguration.Size = new System.Drawing.Size(1097, 560);
            this.tabControlConfiguration.TabIndex = 3;
            // 
            // tabPageChartTimeAxis
            // 
            this.tabPageChartTimeAxis.Controls.Add(this.toolStripContainer2);
            this.tabPageChartTimeAxis.Controls.Add(this.filler);
            this.tabPageChartTimeAxis.Location = new System.Drawing.Point(4, 27);
            this.tabPageChartTimeAxis.Name = "tabPageChartTimeAxis";
            this.tabPageChartTimeAxis.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageChartTimeAxis.Size = new System.Drawing.Size(1089, 529);
            this.tabPageChartTimeAxis.TabIndex = 5;
            this.tabPageChartTimeAxis.Text = "Chart with time axis";
            this.tabPageChartTimeAxis.UseVisualStyleBackColor = true;
            // 
            // toolStripContainer2
            // 
            // 
            // toolStripContainer2.ContentPanel
            // 
            this.toolStripContainer2.ContentPanel.Controls.Add(this.panel1);
            this.toolStripContainer2.ContentPanel.Size = new System.Drawing.Size(1083, 498);
            this.toolStripContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer2.Location = new System.Drawing.Point(3, 3);
            this.toolStripContainer2.Name = "toolStripContainer2";
            this.toolStripContainer2.Size = new System.Drawing.Size(1083, 523);
            this.toolStripContainer2.TabIndex = 26;
            this.toolStripContainer2.Text = "toolStripContainer2";
            // 
            // toolStripContainer2.TopToolStripPanel
            // 
            this.toolStripContainer2.TopToolStripPanel.Controls.Add(this.toolStrip2);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.winChartViewer1);
            this.panel1.Controls.Add(this.winViewPortControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1083, 498);
            this.panel1.TabIndex = 24;
            // 
            // winChartViewer1
            // 
            this.winChartViewer1.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            this.winChartViewer1.Location = new System.Drawing.Point(0, 0);
            this.winChartViewer1.Name = "winChartViewer1";
            this.winChartViewer1.Size = new System.Drawing.Size(1080, 434);
            this.winChartViewer1.TabIndex = 24;
            this.winChartViewer1.TabStop = false;
            // 
            // winViewPortControl1
            // 
            this.winViewPortControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.winViewPortControl1.Location = new System.Drawing.Point(15, 439);
            this.winViewPortControl1.Name = "winViewPortControl1";
            this.winViewPortControl1.Size = new System.Drawing.Size(1075, 56);
            this.winViewPortControl1.TabIndex = 26;
            this.winViewPortControl1.TabStop = false;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._pointerPb,
            this._zoomInPb,
            this.toolStripButtonAnalyzeTimeRange,
            this._zoomOutPb,
            this._toolStripButtonComment,
            this.toolStripSeparator3,
            this._exportButton,
            this.toolStripSeparator4,
            this.toolStripLabel2,
            this.toolStripComboBoxAggregationType});
            this.toolStrip2.Location = new System.Drawing.Point(3, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(276, 25);
            this.toolStrip2.TabIndex = 0;
            // 
            // _pointerPb
            // 
            this._pointerPb.Checked = true;
            this._pointerPb.CheckState = System.Windows.Forms.CheckState.Checked;
            this._pointerPb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._pointerPb.Image = global::TraceViewer.Icons.pointer;
            this._pointerPb.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._pointerPb.Name = "_pointerPb";
            this._pointerPb.Size = new System.Drawing.Size(23, 22);
            this._pointerPb.Text = "Pointer (Drag to Scroll, Shift+Drag to Zoom)";
            this._pointerPb.Click += new System.EventHandler(this._pointerPb_Click);
            // 
            // _zoomInPb
            // 
            this._zoomInPb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._zoomInPb.Image = global::TraceViewer.Icons.RTA_4_6_Zoomin;
            this._zoomInPb.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._zoomInPb.Name = "_zoomInPb";
            this._zoomInPb.Size = new System.Drawing.Size(23, 22);
            this._zoomInPb.Text = "Select Zoom-in Area";
            this._zoomInPb.Click += new System.EventHandler(this._zoomInPb_Click);
            // 
            // toolStripButtonAnalyzeTimeRange
            // 
            this.toolStripButtonAnalyzeTimeRange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAnalyzeTimeRange.Enabled = false;
            this.toolStripButtonAnalyzeTimeRange.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAnalyzeTimeRange.Image")));
            this.toolStripButtonAnalyzeTimeRange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAnalyzeTimeRange.Name = "toolStripButtonAnalyzeTimeRange";
            this.toolStripButtonAnalyzeTimeRange.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonAnalyzeTimeRange.Text = "Analyze only the selected time range";
            this.toolStripButtonAnalyzeTimeRange.Click += new System.EventHandler(this.toolStripButtonAnalyzeTimeRange_Click);
            // 
            // _zoomOutPb
            // 
            this._zoomOutPb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._zoomOutPb.Image = global::TraceViewer.Icons.RTA_4_6_Zoomout;
            this._zoomOutPb.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._zoomOutPb.Name = "_zoomOutPb";
            this._zoomOutPb.Size = new System.Drawing.Size(23, 22);
            this._zoomOutPb.Text = "Zoom Out";
            this._zoomOutPb.Click += new System.EventHandler(this._zoomOutPb_Click);
            // 
            // _toolStripButtonComment
            // 
            this._toolStripButtonComment.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._toolStripButtonComment.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripButtonComment.Image")));
            this._toolStripButtonComment.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._toolStripButtonComment.Name = "_toolStripButtonComment";
            this._toolStripButtonComment.Size = new System.Drawing.Size(23, 22);
            this._toolStripButtonComment.Text = "toolStripButton1";
            this._toolStripButtonComment.ToolTipText = "Add Comment at Time Position";
            this._toolStripButtonComment.Click += new System.EventHandler(this._toolStripButtonComment_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // _exportButton
            // 
            this._exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._exportButton.Image = global::TraceViewer.Icons.SaveToDisk;
            this._exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._exportButton.Name = "_exportButton";
            this._exportButton.Size = new System.Drawing.Size(23, 22);
            this._exportButton.Text = "Export";
            this._exportButton.Click += new System.EventHandler(this._exportButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel2.Text = "Mode:";
            // 
            // toolStripComboBoxAggregationType
            // 
            this.toolStripComboBoxAggregationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxAggregationType.Items.AddRange(new object[] {
            "Accumulated Value per Bin",
            "Instance Count per Bin"});
            this.toolStripComboBoxAggregationType.Name = "toolStripComboBoxAggregationType";
            this.toolStripComboBoxAggregationType.Size = new System.Drawing.Size(75, 25);
            this.toolStripComboBoxAggregationType.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxAggregtationType_SelectedIndexChanged);
            // 
            // filler
            // 
            this.filler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.filler.BackColor = System.Drawing.SystemColors.Control;
            this.filler.Location = new System.Drawing.Point(1063, 313);
            this.filler.Name = "filler";
            this.filler.Size = new System.Drawing.Size(20, 16);
            this.filler.TabIndex = 22;
            // 
            // tabPageDataTable
            // 
            this.tabPageDataTable.Controls.Add(this.tabControl1);
            this.tabPageDataTable.Location = new System.Drawing.Point(4, 27);
            this.tabPageDataTable.Name = "tabPageDataTable";
            this.tabPageDataTable.Padding = new System.Windows.Forms.Padding(6);
            this.tabPageDataTable.Size = new System.Drawing.Size(1089, 529);
            this.tabPageDataTable.TabIndex = 4;
            this.tabPageDataTable.Text = "Raw data table";
            this.tabPageDataTable.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(6, 6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1077, 517);
            this.tabControl1.TabIndex = 11;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.myTree);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(6);
            this.tabPage2.Size = new System.Drawing.Size(1069, 491);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Call History";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // myTree
            // 
            this.myTree.AllowAutoScrollMainColumn = false;
            this.myTree.CellNeedsDataRefreshHandler = null;
            this.myTree.ColumnCustomizeFormTitle = "Customize Columns";
            this.myTree.Columns.Add(this.ID);
            this.myTree.Columns.Add(this.InstanceID);
            this.myTree.Columns.Add(this.PositionStart);
            this.myTree.Columns.Add(this.PositionEnd);
            this.myTree.Columns.Add(this.RelativeTime);
            this.myTree.Columns.Add(this.RelativeEndTime);
            this.myTree.Columns.Add(this.AbsoluteTime);
            this.myTree.Columns.Add(this.AbsoluteEndTime);
            this.myTree.Columns.Add(this.Thread);
            this.myTree.Columns.Add(this.FunctionResult);
            this.myTree.Columns.Add(this.Function);
            this.myTree.Columns.Add(this.FunctionArguments);
            this.myTree.Columns.Add(this.Total);
            this.myTree.Columns.Add(this.columnAccumulatedCPUTime);
            this.myTree.Columns.Add(this.columnCPUTime);
            this.myTree.Columns.Add(this.Parent);
            this.myTree.Columns.Add(this.columnTraceInfo);
            this.myTree.ContextMenuResetToDefaultsEnabled = true;
            this.myTree.ContextMenuStrip = this.contextMenuStripTree;
            this.myTree.DefaultSortingColumn = null;
            this.myTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myTree.EnableIndentIndication = false;
            this.myTree.ExpandOnDoubleClick = false;
            this.myTree.HighlightText = null;
            this.myTree.IsHighlightingActive = true;
            this.myTree.KeepSelection = true;
            this.myTree.Location = new System.Drawing.Point(6, 6);
            this.myTree.MainColumn = 0;
            this.myTree.Name = "myTree";
            this.myTree.RowEvenStyleBackup = null;
            this.myTree.RowOddStyleBackup = null;
            this.myTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.myTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.myTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.myTree.ShowMainColumn = false;
            this.myTree.ShowRootRow = false;
            this.myTree.Size = new System.Drawing.Size(1057, 479);
            this.myTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Light;
            this.myTree.TabIndex = 1;
            this.myTree.UseAlternateRowStyle = false;
            this.myTree.UseHierachicSelection = false;
            // 
            // InstanceID
            // 
            this.InstanceID.Caption = "InstanceID";
            this.InstanceID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.InstanceID.Name = "InstanceID";
            this.InstanceID.Width = 60;
            // 
            // PositionStart
            // 
            this.PositionStart.Active = false;
            this.PositionStart.Caption = "PositionStart";
            this.PositionStart.CellStyle.BorderWidth = 0;
            this.PositionStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.PositionStart.Name = "PositionStart";
            this.PositionStart.Sortable = false;
            this.PositionStart.Width = 70;
            // 
            // PositionEnd
            // 
            this.PositionEnd.Active = false;
            this.PositionEnd.Caption = "PositionEnd";
            this.PositionEnd.CellStyle.BorderWidth = 0;
            this.PositionEnd.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.PositionEnd.Name = "PositionEnd";
            this.PositionEnd.Sortable = false;
            this.PositionEnd.Width = 70;
            // 
            // RelativeTime
            // 
            this.RelativeTime.Active = false;
            this.RelativeTime.Caption = "RelativeTime";
            this.RelativeTime.Name = "RelativeTime";
            // 
            // RelativeEndTime
            // 
            this.RelativeEndTime.Active = false;
            this.RelativeEndTime.Caption = "RelativeEndTime";
            this.RelativeEndTime.Name = "RelativeEndTime";
            // 
            // columnAccumulatedCPUTime
            // 
            this.columnAccumulatedCPUTime.Active = false;
            this.columnAccumulatedCPUTime.Caption = "Accumulated CPU Time (ms)";
            this.columnAccumulatedCPUTime.CellStyle.BorderWidth = 0;
            this.columnAccumulatedCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnAccumulatedCPUTime.Image = ((System.Drawing.Image)(resources.GetObject("columnAccumulatedCPUTime.Image")));
            this.columnAccumulatedCPUTime.Name = "columnAccumulatedCPUTime";
            this.columnAccumulatedCPUTime.Width = 70;
            // 
            // columnCPUTime
            // 
            this.columnCPUTime.Caption = "CPU Time (ms)";
            this.columnCPUTime.CellStyle.BorderWidth = 0;
            this.columnCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnCPUTime.Image = ((System.Drawing.Image)(resources.GetObject("columnCPUTime.Image")));
            this.columnCPUTime.Name = "columnCPUTime";
            this.columnCPUTime.Width = 70;
            // 
            // Parent
            // 
            this.Parent.Active = false;
            this.Parent.Caption = "Parent";
            this.Parent.Name = "Parent";
            this.Parent.Width = 300;
            // 
            // columnTraceInfo
            // 
            this.columnTraceInfo.Active = false;
            this.columnTraceInfo.Caption = "Extendable Information";
            this.columnTraceInfo.Name = "columnTraceInfo";
            this.columnTraceInfo.Sortable = false;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tableLayoutPanel1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1069, 491);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Profile";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 863F));
            this.tableLayoutPanel1.Controls.Add(this.labelTotalCount, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelSigmaOwnTime, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelTextSigmaOwnTime, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelSigmaTotalTime, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelAvgValueOwnTime, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelTextAvgOwnTime, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelTextAvgTotalTime, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelTextSigmaTotalTime, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelAvgValueTotalTime, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1063, 485);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelTotalCount
            // 
            this.labelTotalCount.AutoSize = true;
            this.labelTotalCount.Location = new System.Drawing.Point(203, 0);
            this.labelTotalCount.Name = "labelTotalCount";
            this.labelTotalCount.Size = new System.Drawing.Size(67, 13);
            this.labelTotalCount.TabIndex = 19;
            this.labelTotalCount.Text = "label3";
            // 
            // labelSigmaOwnTime
            // 
            this.labelSigmaOwnTime.AutoSize = true;
            this.labelSigmaOwnTime.Location = new System.Drawing.Point(203, 120);
            this.labelSigmaOwnTime.Name = "labelSigmaOwnTime";
            this.labelSigmaOwnTime.Size = new System.Drawing.Size(67, 13);
            this.labelSigmaOwnTime.TabIndex = 19;
            this.labelSigmaOwnTime.Text = "label3";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Count";
            // 
            // labelTextSigmaOwnTime
            // 
            this.labelTextSigmaOwnTime.AutoSize = true;
            this.labelTextSigmaOwnTime.Location = new System.Drawing.Point(3, 120);
            this.labelTextSigmaOwnTime.Name = "labelTextSigmaOwnTime";
            this.labelTextSigmaOwnTime.Size = new System.Drawing.Size(118, 13);
            this.labelTextSigmaOwnTime.TabIndex = 18;
            this.labelTextSigmaOwnTime.Text = "Total Instance CPU Time [ms]";
            // 
            // labelSigmaTotalTime
            // 
            this.labelSigmaTotalTime.AutoSize = true;
            this.labelSigmaTotalTime.Location = new System.Drawing.Point(203, 60);
            this.labelSigmaTotalTime.Name = "labelSigmaTotalTime";
            this.labelSigmaTotalTime.Size = new System.Drawing.Size(67, 13);
            this.labelSigmaTotalTime.TabIndex = 21;
            this.labelSigmaTotalTime.Text = "label3";
            // 
            // labelAvgValueOwnTime
            // 
            this.labelAvgValueOwnTime.AutoSize = true;
            this.labelAvgValueOwnTime.Location = new System.Drawing.Point(203, 90);
            this.labelAvgValueOwnTime.Name = "labelAvgValueOwnTime";
            this.labelAvgValueOwnTime.Size = new System.Drawing.Size(67, 13);
            this.labelAvgValueOwnTime.TabIndex = 7;
            this.labelAvgValueOwnTime.Text = "label3";
            // 
            // labelTextAvgOwnTime
            // 
            this.labelTextAvgOwnTime.AutoSize = true;
            this.labelTextAvgOwnTime.Location = new System.Drawing.Point(3, 90);
            this.labelTextAvgOwnTime.Name = "labelTextAvgOwnTime";
            this.labelTextAvgOwnTime.Size = new System.Drawing.Size(129, 13);
            this.labelTextAvgOwnTime.TabIndex = 6;
            this.labelTextAvgOwnTime.Text = "Average Instance CPU Time [ms]";
            // 
            // labelTextAvgTotalTime
            // 
            this.labelTextAvgTotalTime.AutoSize = true;
            this.labelTextAvgTotalTime.Location = new System.Drawing.Point(3, 30);
            this.labelTextAvgTotalTime.Name = "labelTextAvgTotalTime";
            this.labelTextAvgTotalTime.Size = new System.Drawing.Size(131, 13);
            this.labelTextAvgTotalTime.TabIndex = 2;
            this.labelTextAvgTotalTime.Text = "Average Instance Total Time [ms]";
            // 
            // labelTextSigmaTotalTime
            // 
            this.labelTextSigmaTotalTime.AutoSize = true;
            this.labelTextSigmaTotalTime.Location = new System.Drawing.Point(3, 60);
            this.labelTextSigmaTotalTime.Name = "labelTextSigmaTotalTime";
            this.labelTextSigmaTotalTime.Size = new System.Drawing.Size(120, 13);
            this.labelTextSigmaTotalTime.TabIndex = 20;
            this.labelTextSigmaTotalTime.Text = "Total Instance Total Time [ms]";
            // 
            // labelAvgValueTotalTime
            // 
            this.labelAvgValueTotalTime.AutoSize = true;
            this.labelAvgValueTotalTime.Location = new System.Drawing.Point(203, 30);
            this.labelAvgValueTotalTime.Name = "labelAvgValueTotalTime";
            this.labelAvgValueTotalTime.Size = new System.Drawing.Size(67, 13);
            this.labelAvgValueTotalTime.TabIndex = 3;
            this.labelAvgValueTotalTime.Text = "label3";
            // 
            // objectRowBinding1
            // 
            objectCellBinding1.Column = this.ID;
            objectCellBinding1.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding1.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding2.Column = this.AbsoluteTime;
            objectCellBinding2.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding2.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding3.Column = this.AbsoluteEndTime;
            objectCellBinding3.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding3.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding4.Column = this.Thread;
            objectCellBinding4.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding4.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding5.Column = this.FunctionArguments;
            objectCellBinding5.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding5.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding6.Column = this.Total;
            objectCellBinding6.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding6.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding7.Column = this.FunctionResult;
            objectCellBinding7.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding7.Style.ForeColor = System.Drawing.Color.Blue;
            this.objectRowBinding1.CellBindings.Add(objectCellBinding1);
            this.objectRowBinding1.CellBindings.Add(objectCellBinding2);
            this.objectRowBinding1.CellBindings.Add(objectCellBinding3);
            this.objectRowBinding1.CellBindings.Add(objectCellBinding4);
            this.objectRowBinding1.CellBindings.Add(objectCellBinding5);
            this.objectRowBinding1.CellBindings.Add(objectCellBinding6);
            this.objectRowBinding1.CellBindings.Add(objectCellBinding7);
            this.objectRowBinding1.Name = "mObjectBinding";
            this.objectRowBinding1.Style.BackColor = System.Drawing.Color.Yellow;
            this.objectRowBinding1.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // objectRowBindingWeakVisible
            // 
            objectCellBinding8.Column = this.ID;
            objectCellBinding8.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding9.Column = this.AbsoluteTime;
            objectCellBinding9.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding10.Column = this.AbsoluteEndTime;
            objectCellBinding10.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding11.Column = this.Thread;
            objectCellBinding11.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding12.Column = this.Function;
            objectCellBinding12.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding13.Column = this.Total;
            objectCellBinding13.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding14.Column = this.FunctionArguments;
            objectCellBinding14.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding15.Column = this.FunctionResult;
            objectCellBinding15.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.objectRowBindingWeakVisible.CellBindings.Add(objectCellBinding8);
            this.objectRowBindingWeakVisible.CellBindings.Add(objectCellBinding9);
            this.objectRowBindingWeakVisible.CellBindings.Add(objectCellBinding10);
            this.objectRowBindingWeakVisible.CellBindings.Add(objectCellBinding11);
            this.objectRowBindingWeakVisible.CellBindings.Add(objectCellBinding12);
            this.objectRowBindingWeakVisible.CellBindings.Add(objectCellBinding13);
            this.objectRowBindingWeakVisible.CellBindings.Add(objectCellBinding14);
            this.objectRowBindingWeakVisible.CellBindings.Add(objectCellBinding15);
            this.objectRowBindingWeakVisible.Name = "mObjectBinding";
            // 
            // objectRowBinding2
            // 
            objectCellBinding16.Column = this.ID;
            objectCellBinding17.Column = this.AbsoluteTime;
            objectCellBinding18.Column = this.AbsoluteEndTime;
            objectCellBinding19.Column = this.Thread;
            objectCellBinding20.Column = this.Function;
            objectCellBinding21.Column = this.Total;
            objectCellBinding21.Style.ForeColor = System.Drawing.Color.Gray;
            objectCellBinding22.Column = this.FunctionArguments;
            objectCellBinding23.Column = this.FunctionResult;
            this.objectRowBinding2.CellBindings.Add(objectCellBinding16);
            this.objectRowBinding2.CellBindings.Add(objectCellBinding17);
            this.objectRowBinding2.CellBindings.Add(objectCellBinding18);
            this.objectRowBinding2.CellBindings.Add(objectCellBinding19);
            this.objectRowBinding2.CellBindings.Add(objectCellBinding20);
            this.objectRowBinding2.CellBindings.Add(objectCellBinding21);
            this.objectRowBinding2.CellBindings.Add(objectCellBinding22);
            this.objectRowBinding2.CellBindings.Add(objectCellBinding23);
            this.objectRowBinding2.Name = "tp";
            // 
            // columnTotalNetto
            // 
            this.columnTotalNetto.Caption = null;
            this.columnTotalNetto.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnTotalNetto.Name = "Total";
            this.columnTotalNetto.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.columnTotalNetto.Width = 140;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBoxCallHistoryType,
            this.toolStripSeparator2,
            this.toolStripComboBoxSelectedProfile,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.toolStripTextBoxThreshold,
            this.toolStripButtonApplyFilter});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(723, 25);
            this.toolStrip1.TabIndex = 12;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripComboBoxCallHistoryType
            // 
            this.toolStripComboBoxCallHistoryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxCallHistoryType.Items.AddRange(new object[] {
            "Main Thread",
            "All Threads",
            "Floating Threads"});
            this.toolStripComboBoxCallHistoryType.Name = "toolStripComboBoxCallHistoryType";
            this.toolStripComboBoxCallHistoryType.Size = new System.Drawing.Size(90, 25);
            this.toolStripComboBoxCallHistoryType.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxCallHistory_SelectedIndexChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripComboBoxSelectedProfile
            // 
            this.toolStripComboBoxSelectedProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxSelectedProfile.Name = "toolStripComboBoxSelectedProfile";
            this.toolStripComboBoxSelectedProfile.Size = new System.Drawing.Size(400, 25);
            this.toolStripComboBoxSelectedProfile.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxSelectedProfile_SelectedIndexChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(90, 22);
            this.toolStripLabel1.Text = "Show if size >";
            // 
            // toolStripTextBoxThreshold
            // 
            this.toolStripTextBoxThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.toolStripTextBoxThreshold.Name = "toolStripTextBoxThreshold";
            this.toolStripTextBoxThreshold.Size = new System.Drawing.Size(90, 25);
            this.toolStripTextBoxThreshold.Text = "0";
            // 
            // toolStripButtonApplyFilter
            // 
            this.toolStripButtonApplyFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonApplyFilter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonApplyFilter.Image")));
            this.toolStripButtonApplyFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonApplyFilter.Name = "toolStripButtonApplyFilter";
            this.toolStripButtonApplyFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonApplyFilter.Text = "toolStripButton1";
            this.toolStripButtonApplyFilter.Click += new System.EventHandler(this.toolStripButtonApplyFilter_Click);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tabControlConfiguration);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1097, 559);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(1097, 584);
            this.toolStripContainer1.TabIndex = 18;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // _contextMenuStripChartContextMenu
            // 
            this._contextMenuStripChartContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chartTypeToolStripMenuItem,
            this.toolStripSeparator5,
            this.showCommentsToolStripMenuItem,
            this.toolStripMenuItem4,
            this.editThreadFilterToolStripMenuItem,
            this._toolStripMenuItem4,
            this._analyzeTimeRangeToolStripMenuItem,
            this._resetZoomToolStripMenuItem,
            this.toolStripSeparator6,
            this._commentsToolStripMenuItem,
            this._toolStripSeparator8,
            this._saveChartToolStripMenuItem});
            this._contextMenuStripChartContextMenu.Name = "contextMenuStripTree";
            this._contextMenuStripChartContextMenu.Size = new System.Drawing.Size(191, 188);
            // 
            // chartTypeToolStripMenuItem
            // 
            this.chartTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lineToolStripMenuItem,
            this.areaToolStripMenuItem,
            this.barToolStripMenuItem});
            this.chartTypeToolStripMenuItem.Name = "chartTypeToolStripMenuItem";
            this.chartTypeToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.chartTypeToolStripMenuItem.Text = "Chart Type";
            // 
            // lineToolStripMenuItem
            // 
            this.lineToolStripMenuItem.Checked = true;
            this.lineToolStripMenuItem.CheckOnClick = true;
            this.lineToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.lineToolStripMenuItem.Name = "lineToolStripMenuItem";
            this.lineToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.lineToolStripMenuItem.Text = "Line";
            // 
            // areaToolStripMenuItem
            // 
            this.areaToolStripMenuItem.CheckOnClick = true;
            this.areaToolStripMenuItem.Name = "areaToolStripMenuItem";
            this.areaToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.areaToolStripMenuItem.Text = "Area";
            // 
            // barToolStripMenuItem
            // 
            this.barToolStripMenuItem.CheckOnClick = true;
            this.barToolStripMenuItem.Name = "barToolStripMenuItem";
            this.barToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.barToolStripMenuItem.Text = "Bar";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(187, 6);
            // 
            // showCommentsToolStripMenuItem
            // 
            this.showCommentsToolStripMenuItem.Checked = true;
            this.showCommentsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showCommentsToolStripMenuItem.Name = "showCommentsToolStripMenuItem";
            this.showCommentsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.showCommentsToolStripMenuItem.Text = "Show User Marks";
            this.showCommentsToolStripMenuItem.Click += new System.EventHandler(this.showCommentsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(187, 6);
            // 
            // editThreadFilterToolStripMenuItem
            // 
            this.editThreadFilterToolStripMenuItem.Name = "editThreadFilterToolStripMenuItem";
            this.editThreadFilterToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.editThreadFilterToolStripMenuItem.Text = "Edit Thread Filter...";
            this.editThreadFilterToolStripMenuItem.Visible = false;
            // 
            // _toolStripMenuItem4
            // 
            this._toolStripMenuItem4.Name = "_toolStripMenuItem4";
            this._toolStripMenuItem4.Size = new System.Drawing.Size(187, 6);
            this._toolStripMenuItem4.Visible = false;
            // 
            // _analyzeTimeRangeToolStripMenuItem
            // 
            this._analyzeTimeRangeToolStripMenuItem.Name = "_analyzeTimeRangeToolStripMenuItem";
            this._analyzeTimeRangeToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this._analyzeTimeRangeToolStripMenuItem.Text = "Analyze Time Range";
            this._analyzeTimeRangeToolStripMenuItem.Click += new System.EventHandler(this._analyzeTimeRangeToolStripMenuItem_Click);
            // 
            // _resetZoomToolStripMenuItem
            // 
            this._resetZoomToolStripMenuItem.Name = "_resetZoomToolStripMenuItem";
            this._resetZoomToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this._resetZoomToolStripMenuItem.Text = "Reset Zoom";
            this._resetZoomToolStripMenuItem.Click += new System.EventHandler(this._resetZoomToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(187, 6);
            // 
            // _commentsToolStripMenuItem
            // 
            this._commentsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._commentsEditToolStripMenuItem,
            this._removeMarkToolStripMenuItem,
            this._toolStripMenuItem5,
            this._clearAllMarksToolStripMenuItem});
            this._commentsToolStripMenuItem.Name = "_commentsToolStripMenuItem";
            this._commentsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this._commentsToolStripMenuItem.Text = "User Marks";
            // 
            // _commentsEditToolStripMenuItem
            // 
            this._commentsEditToolStripMenuItem.Name = "_commentsEditToolStripMenuItem";
            this._commentsEditToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this._commentsEditToolStripMenuItem.Text = "Edit Mark...";
            this._commentsEditToolStripMenuItem.Click += new System.EventHandler(this.commentsEditToolStripMenuItem_Click);
            // 
            // _removeMarkToolStripMenuItem
            // 
            this._removeMarkToolStripMenuItem.Name = "_removeMarkToolStripMenuItem";
            this._removeMarkToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this._removeMarkToolStripMenuItem.Text = "Remove Mark";
            this._removeMarkToolStripMenuItem.Click += new System.EventHandler(this.removeMarkToolStripMenuItem_Click);
            // 
            // _toolStripMenuItem5
            // 
            this._toolStripMenuItem5.Name = "_toolStripMenuItem5";
            this._toolStripMenuItem5.Size = new System.Drawing.Size(150, 6);
            // 
            // _clearAllMarksToolStripMenuItem
            // 
            this._clearAllMarksToolStripMenuItem.Name = "_clearAllMarksToolStripMenuItem";
            this._clearAllMarksToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this._clearAllMarksToolStripMenuItem.Text = "Clear All Marks";
            this._clearAllMarksToolStripMenuItem.Click += new System.EventHandler(this.clearAllMarksToolStripMenuItem_Click);
            // 
            // _toolStripSeparator8
            // 
            this._toolStripSeparator8.Name = "_toolStripSeparator8";
            this._toolStripSeparator8.Size = new System.Drawing.Size(187, 6);
            // 
            // _saveChartToolStripMenuItem
            // 
            this._saveChartToolStripMenuItem.Image = global::TraceViewer.Icons.SaveToDisk;
            this._saveChartToolStripMenuItem.Name = "_saveChartToolStripMenuItem";
            this._saveChartToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this._saveChartToolStripMenuItem.Text = "Save Chart As...";
            this._saveChartToolStripMenuItem.Click += new System.EventHandler(this._saveChartToolStripMenuItem_Click);
            //
            // CallHistoryView
            // 
            this.AutoHidePortion = 0.33;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1105, 584);
            this.Controls.Add(this.toolStripContainer1);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CallHistoryView";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.DockStateChanged += new System.EventHandler(this.CallHistoryView_DockStateChanged);
            this.contextMenuStripTree.ResumeLayout(false);
            this.tabControlConfiguration.ResumeLayout(false);
            this.tabPageChartTimeAxis.ResumeLayout(false);
            this.toolStripContainer2.ContentPanel.ResumeLayout(false);
            this.toolStripContainer2.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer2.TopToolStripPanel.PerformLayout();
            this.toolStripContainer2.ResumeLayout(false);
            this.toolStripContainer2.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.winViewPortControl1)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tabPageDataTable.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.myTree)).EndInit();
            this.tabPage1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this._contextMenuStripChartContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
