using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTracePro.TraceAnalyzer.Properties;
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	partial class CallHistoryView
	{
				#region Windows-Form-Designer generated code

		/// <summary>
		///  Section of the arranged Windows Form features.
		///  Do not try to change the contents of this metod using the Code-Editor.
		///  The Form Editor is the better and proper solution for this.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallHistoryView));
			ObjectCellBinding binding1 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding4 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding7 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding13 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding16 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding17 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding19 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding20 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding22 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding23 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding24 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding30 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding33 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding34 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding36 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding37 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding38 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding39 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding40 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding41 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding42 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding45 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding47 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			ObjectCellBinding binding48 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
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
			this.tabControlConfiguration = new System.Windows.Forms.CustomTabControl();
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
			this.myTree = new Pelreza.SpeedTrace.TraceAnalyzer.HistoryVirtualTree();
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
			this.ID.Caption = "#";
			this.ID.CellStyle.BorderWidth = 0;
			this.ID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.ID.Name = "#";
			this.ID.Width = 70;
			// 
			// AbsoluteTime
			// 
			this.AbsoluteTime.Caption = "Begin (Absolute)";
			this.AbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.AbsoluteTime.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.AbsoluteTime.Name = "Begin (Absolute)";
			this.AbsoluteTime.Width = 140;
			// 
			// AbsoluteEndTime
			// 
			this.AbsoluteEndTime.Active = false;
			this.AbsoluteEndTime.Caption = "End (Absolute)";
			this.AbsoluteEndTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.AbsoluteEndTime.Name = "AbsoluteReturnTime";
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
			this.Total.Caption = "T.Time";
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
			this.contextMenuStripTree.Name = "InfoProductContextMenu";
			this.contextMenuStripTree.Size = new System.Drawing.Size(286, 226);
			this.contextMenuStripTree.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTree_Opening);
			// 
			// showInTraceViewToolStripMenuItem
			// 
			this.showInTraceViewToolStripMenuItem.Name = "showInTraceViewToolStripMenuItem";
			this.showInTraceViewToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
			this.showInTraceViewToolStripMenuItem.Text = "Show in trace view";
			this.showInTraceViewToolStripMenuItem.Click += new System.EventHandler(this.menuItem_ShowInTraceView_Click);
			// 
			// showStackToolStripMenuItem
			// 
			this.showStackToolStripMenuItem.Name = "showStackToolStripMenuItem";
			this.showStackToolStripMenuItem.ShortcutKeys = Keys.F10;
			this.showStackToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
			this.showStackToolStripMenuItem.Text = "Show runtime stack at selected time";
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
			this.addAsCommentToolStripMenuItem.Text = "Add function name as comment for measurement range";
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
			this.selectAllToolStripMenuItem.ShortcutKeys = ((Keys)(((Keys.Control | Keys.A))));
			this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
			this.selectAllToolStripMenuItem.Text = "Select all";
			this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
			// 
			// copyCompleteInformationToolStripMenuItem
			// 
			this.copyCompleteInformationToolStripMenuItem.Name = "copyCompleteInformationToolStripMenuItem";
			this.copyCompleteInformationToolStripMenuItem.ShortcutKeys = ((Keys)(((Keys.Control | Keys.C))));
			this.copyCompleteInformationToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
			this.copyCompleteInformationToolStripMenuItem.Text = "Copy";
			this.copyCompleteInformationToolStripMenuItem.Click += new System.EventHandler(this.menuItem_EditCopy_Click);
			// 
			// copyFunctionNameToolStripMenuItem
			// 
			this.copyFunctionNameToolStripMenuItem.Name = "copyFunctionNameToolStripMenuItem";
			this.copyFunctionNameToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
			this.copyFunctionNameToolStripMenuItem.Text = "Copy function name";
			this.copyFunctionNameToolStripMenuItem.Click += new System.EventHandler(this.copyFunctionNameToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(282, 6);
			// 
			// expandAllChildrenToolStripMenuItem
			// 
			this.expandAllChildrenToolStripMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ExpandAll;
			this.expandAllChildrenToolStripMenuItem.Name = "expandAllChildrenToolStripMenuItem";
			this.expandAllChildrenToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
			this.expandAllChildrenToolStripMenuItem.Text = "Expand all children";
			this.expandAllChildrenToolStripMenuItem.Click += new System.EventHandler(this.menuItemExpandAllChildren_Click);
			// 
			// collapseAllChildrenToolStripMenuItem
			// 
			this.collapseAllChildrenToolStripMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CollapseAll4;
			this.collapseAllChildrenToolStripMenuItem.Name = "collapseAllChildrenToolStripMenuItem";
			this.collapseAllChildrenToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
			this.collapseAllChildrenToolStripMenuItem.Text = "Collapse all children";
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
			this.showFunctionDetailsToolStripMenuItem.Text = "Show function details";
			this.showFunctionDetailsToolStripMenuItem.Click += new System.EventHandler(this.showFunctionDetailsToolStripMenuItem_Click);
			// 
			// tabControlConfiguration
			// 
			this.tabControlConfiguration.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right));
			this.tabControlConfiguration.Controls.Add(this.tabPageDataTable);
			this.tabControlConfiguration.Controls.Add(this.tabPageChartTimeAxis);
			this.tabControlConfiguration.DisplayStyle = TabStyle.Chrome;
			this.tabControlConfiguration.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.tabControlConfiguration.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
			this.tabControlConfiguration.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
			this.tabControlConfiguration.DisplayStyleProvider.CloserColor = System.Drawing.Color.Empty;
			this.tabControlConfiguration.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
			this.tabControlConfiguration.DisplayStyleProvider.FocusTrack = false;
			this.tabControlConfiguration.DisplayStyleProvider.HotTrack = true;
			this.tabControlConfiguration.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tabControlConfiguration.DisplayStyleProvider.Opacity = ((float)(1));
			this.tabControlConfiguration.DisplayStyleProvider.Overlap = ((int)(16));
			this.tabControlConfiguration.DisplayStyleProvider.Padding = new System.Drawing.Point(6, 5);
			this.tabControlConfiguration.DisplayStyleProvider.Radius = ((int)(24));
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
			this.tabPageChartTimeAxis.Text = "Call history over time";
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
			this._pointerPb.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.pointer;
			this._pointerPb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._pointerPb.Name = "_pointerPb";
			this._pointerPb.Size = new System.Drawing.Size(23, 22);
			this._pointerPb.Text = "Pointer (Drag to Scroll)";
			this._pointerPb.Click += new System.EventHandler(this._pointerPb_Click);
			// 
			// _zoomInPb
			// 
			this._zoomInPb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._zoomInPb.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RTA_4_6_Zoomin;
			this._zoomInPb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._zoomInPb.Name = "_zoomInPb";
			this._zoomInPb.Size = new System.Drawing.Size(23, 22);
			this._zoomInPb.Text = "Zoom In (Click on chart)";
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
			this.toolStripButtonAnalyzeTimeRange.Text = "Analyze selected time range";
			this.toolStripButtonAnalyzeTimeRange.Click += new System.EventHandler(this.toolStripButtonAnalyzeTimeRange_Click);
			// 
			// _zoomOutPb
			// 
			this._zoomOutPb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._zoomOutPb.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RTA_4_6_Zoomout;
			this._zoomOutPb.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._zoomOutPb.Name = "_zoomOutPb";
			this._zoomOutPb.Size = new System.Drawing.Size(23, 22);
			this._zoomOutPb.Text = "Zoom Out (Click on chart or press \'o\')";
			this._zoomOutPb.Click += new System.EventHandler(this._zoomOutPb_Click);
			// 
			// _toolStripButtonComment
			// 
			this._toolStripButtonComment.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._toolStripButtonComment.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripButtonComment.Image")));
			this._toolStripButtonComment.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._toolStripButtonComment.Name = "_toolStripButtonComment";
			this._toolStripButtonComment.Size = new System.Drawing.Size(23, 22);
			this._toolStripButtonComment.Text = "Click in chart to add a mark";
			this._toolStripButtonComment.ToolTipText = "Click in chart to add a comment";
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
			this._exportButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SaveToDisk;
			this._exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._exportButton.Name = "_exportButton";
			this._exportButton.Size = new System.Drawing.Size(23, 22);
			this._exportButton.Text = "Save chart to disk";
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
			this.toolStripLabel2.Text = "Sum : ";
			// 
			// toolStripComboBoxAggregationType
			// 
			this.toolStripComboBoxAggregationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toolStripComboBoxAggregationType.Items.AddRange(new object[] {
            "Call numbers",
            "Total Runtime"});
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
			this.tabPageDataTable.Text = "Call stack";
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
			this.tabPage2.Text = "Call Stack History Details View";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// myTree
			// 
			this.myTree.AllowAutoScrollMainColumn = false;
			this.myTree.CellDataHandler = null;
			this.myTree.ColumnCustomizeFormTitle = "Columns";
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
			this.myTree.DefaultRowStyle = null;
			this.myTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.myTree.EnableIndentIndication = false;
			this.myTree.ExpandOnDoubleClick = false;
			this.myTree.HighlightText = null;
			this.myTree.IsHighlightingActive = true;
			this.myTree.KeepSelection = true;
			this.myTree.Location = new System.Drawing.Point(6, 6);
			this.myTree.MinLevel = 0;
			this.myTree.Name = "myTree";
			this.myTree.RowEvenStyleBackup = null;
			this.myTree.RowOddStyleBackup = null;
			this.myTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.myTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.myTree.RowStyle.BackColor = System.Drawing.Color.White;
			this.myTree.ShowIndentIndication = false;
			this.myTree.ShowRootRow = false;
			this.myTree.Size = new System.Drawing.Size(1057, 479);
			this.myTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Flat;
			this.myTree.TabIndex = 1;
			this.myTree.TurnOffIndentationIndication = false;
			this.myTree.UseHierachicSelection = false;
			// 
			// InstanceID
			// 
			this.InstanceID.Caption = "Depth";
			this.InstanceID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.InstanceID.Name = "Depth";
			this.InstanceID.Width = 60;
			// 
			// PositionStart
			// 
			this.PositionStart.Active = false;
			this.PositionStart.Caption = "#Start";
			this.PositionStart.CellStyle.BorderWidth = 0;
			this.PositionStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.PositionStart.Name = "#Start";
			this.PositionStart.Sortable = false;
			this.PositionStart.Width = 70;
			// 
			// PositionEnd
			// 
			this.PositionEnd.Active = false;
			this.PositionEnd.Caption = "#End";
			this.PositionEnd.CellStyle.BorderWidth = 0;
			this.PositionEnd.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.PositionEnd.Name = "#End";
			this.PositionEnd.Sortable = false;
			this.PositionEnd.Width = 70;
			// 
			// RelativeTime
			// 
			this.RelativeTime.Active = false;
			this.RelativeTime.Caption = "Begin (Relative)";
			this.RelativeTime.Name = "Begin (Relative)";
			// 
			// RelativeEndTime
			// 
			this.RelativeEndTime.Active = false;
			this.RelativeEndTime.Caption = "End (Relative)";
			this.RelativeEndTime.Name = "RelativeEndTime";
			// 
			// columnAccumulatedCPUTime
			// 
			this.columnAccumulatedCPUTime.Active = false;
			this.columnAccumulatedCPUTime.Caption = "Acc.CPU-Time";
			this.columnAccumulatedCPUTime.CellStyle.BorderWidth = 0;
			this.columnAccumulatedCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnAccumulatedCPUTime.Image = ((System.Drawing.Image)(resources.GetObject("columnAccumulatedCPUTime.Image")));
			this.columnAccumulatedCPUTime.Name = "Acc.CPU-Time";
			this.columnAccumulatedCPUTime.Width = 70;
			// 
			// columnCPUTime
			// 
			this.columnCPUTime.Caption = "CPU-Time";
			this.columnCPUTime.CellStyle.BorderWidth = 0;
			this.columnCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnCPUTime.Image = ((System.Drawing.Image)(resources.GetObject("columnCPUTime.Image")));
			this.columnCPUTime.Name = "CPU-Time";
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
			this.columnTraceInfo.Caption = "Info";
			this.columnTraceInfo.Name = "Info";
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
			this.tabPage1.Text = "Call Stack History Statistical View";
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
			this.labelTotalCount.Text = "labelText";
			// 
			// labelSigmaOwnTime
			// 
			this.labelSigmaOwnTime.AutoSize = true;
			this.labelSigmaOwnTime.Location = new System.Drawing.Point(203, 120);
			this.labelSigmaOwnTime.Name = "labelSigmaOwnTime";
			this.labelSigmaOwnTime.Size = new System.Drawing.Size(67, 13);
			this.labelSigmaOwnTime.TabIndex = 19;
			this.labelSigmaOwnTime.Text = "labelText";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 13);
			this.label1.TabIndex = 18;
			this.label1.Text = "Total Calls";
			// 
			// labelTextSigmaOwnTime
			// 
			this.labelTextSigmaOwnTime.AutoSize = true;
			this.labelTextSigmaOwnTime.Location = new System.Drawing.Point(3, 120);
			this.labelTextSigmaOwnTime.Name = "labelTextSigmaOwnTime";
			this.labelTextSigmaOwnTime.Size = new System.Drawing.Size(118, 13);
			this.labelTextSigmaOwnTime.TabIndex = 18;
			this.labelTextSigmaOwnTime.Text = "Total Self Runtime [µs]";
			// 
			// labelSigmaTotalTime
			// 
			this.labelSigmaTotalTime.AutoSize = true;
			this.labelSigmaTotalTime.Location = new System.Drawing.Point(203, 60);
			this.labelSigmaTotalTime.Name = "labelSigmaTotalTime";
			this.labelSigmaTotalTime.Size = new System.Drawing.Size(67, 13);
			this.labelSigmaTotalTime.TabIndex = 21;
			this.labelSigmaTotalTime.Text = "labelText";
			// 
			// labelAvgValueOwnTime
			// 
			this.labelAvgValueOwnTime.AutoSize = true;
			this.labelAvgValueOwnTime.Location = new System.Drawing.Point(203, 90);
			this.labelAvgValueOwnTime.Name = "labelAvgValueOwnTime";
			this.labelAvgValueOwnTime.Size = new System.Drawing.Size(67, 13);
			this.labelAvgValueOwnTime.TabIndex = 7;
			this.labelAvgValueOwnTime.Text = "labelText";
			// 
			// labelTextAvgOwnTime
			// 
			this.labelTextAvgOwnTime.AutoSize = true;
			this.labelTextAvgOwnTime.Location = new System.Drawing.Point(3, 90);
			this.labelTextAvgOwnTime.Name = "labelTextAvgOwnTime";
			this.labelTextAvgOwnTime.Size = new System.Drawing.Size(129, 13);
			this.labelTextAvgOwnTime.TabIndex = 6;
			this.labelTextAvgOwnTime.Text = "Avg Self Runtime [µs]";
			// 
			// labelTextAvgTotalTime
			// 
			this.labelTextAvgTotalTime.AutoSize = true;
			this.labelTextAvgTotalTime.Location = new System.Drawing.Point(3, 30);
			this.labelTextAvgTotalTime.Name = "labelTextAvgTotalTime";
			this.labelTextAvgTotalTime.Size = new System.Drawing.Size(131, 13);
			this.labelTextAvgTotalTime.TabIndex = 2;
			this.labelTextAvgTotalTime.Text = "Avg Runtime [µs]";
			// 
			// labelTextSigmaTotalTime
			// 
			this.labelTextSigmaTotalTime.AutoSize = true;
			this.labelTextSigmaTotalTime.Location = new System.Drawing.Point(3, 60);
			this.labelTextSigmaTotalTime.Name = "labelTextSigmaTotalTime";
			this.labelTextSigmaTotalTime.Size = new System.Drawing.Size(120, 13);
			this.labelTextSigmaTotalTime.TabIndex = 20;
			this.labelTextSigmaTotalTime.Text = "Total Runtime [µs]";
			// 
			// labelAvgValueTotalTime
			// 
			this.labelAvgValueTotalTime.AutoSize = true;
			this.labelAvgValueTotalTime.Location = new System.Drawing.Point(203, 30);
			this.labelAvgValueTotalTime.Name = "labelAvgValueTotalTime";
			this.labelAvgValueTotalTime.Size = new System.Drawing.Size(67, 13);
			this.labelAvgValueTotalTime.TabIndex = 3;
			this.labelAvgValueTotalTime.Text = "labelText";
			// 
			// objectRowBinding1
			// 
			binding1.Column = ID;
			binding1.Style.BackColor = System.Drawing.Color.Yellow;
			binding1.Style.ForeColor = System.Drawing.Color.Blue;
			binding4.Column = AbsoluteTime;
			binding4.Style.BackColor = System.Drawing.Color.Yellow;
			binding4.Style.ForeColor = System.Drawing.Color.Blue;
			binding7.Column = AbsoluteEndTime;
			binding7.Style.BackColor = System.Drawing.Color.Yellow;
			binding7.Style.ForeColor = System.Drawing.Color.Blue;
			binding13.Column = Thread;
			binding13.Style.BackColor = System.Drawing.Color.Yellow;
			binding13.Style.ForeColor = System.Drawing.Color.Blue;
			binding16.Column = FunctionArguments;
			binding16.Style.BackColor = System.Drawing.Color.Yellow;
			binding16.Style.ForeColor = System.Drawing.Color.Blue;
			binding17.Column = Total;
			binding17.Style.BackColor = System.Drawing.Color.Yellow;
			binding17.Style.ForeColor = System.Drawing.Color.Blue;
			binding19.Column = FunctionResult;
			binding19.Style.BackColor = System.Drawing.Color.Yellow;
			binding19.Style.ForeColor = System.Drawing.Color.Blue;
			this.objectRowBinding1.CellBindings.Add(binding1);
			this.objectRowBinding1.CellBindings.Add(binding4);
			this.objectRowBinding1.CellBindings.Add(binding7);
			this.objectRowBinding1.CellBindings.Add(binding13);
			this.objectRowBinding1.CellBindings.Add(binding16);
			this.objectRowBinding1.CellBindings.Add(binding17);
			this.objectRowBinding1.CellBindings.Add(binding19);
			this.objectRowBinding1.Name = "Highlight";
			this.objectRowBinding1.Style.BackColor = System.Drawing.Color.Yellow;
			this.objectRowBinding1.Style.ForeColor = System.Drawing.Color.Blue;
			// 
			// objectRowBindingWeakVisible
			// 
			binding20.Column = ID;
			binding20.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
			binding22.Column = AbsoluteTime;
			binding22.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
			binding23.Column = AbsoluteEndTime;
			binding23.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
			binding24.Column = Thread;
			binding24.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
			binding30.Column = Function;
			binding30.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
			binding33.Column = Total;
			binding33.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
			binding34.Column = FunctionArguments;
			binding34.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
			binding36.Column = FunctionResult;
			binding36.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.objectRowBindingWeakVisible.CellBindings.Add(binding20);
			this.objectRowBindingWeakVisible.CellBindings.Add(binding22);
			this.objectRowBindingWeakVisible.CellBindings.Add(binding23);
			this.objectRowBindingWeakVisible.CellBindings.Add(binding24);
			this.objectRowBindingWeakVisible.CellBindings.Add(binding30);
			this.objectRowBindingWeakVisible.CellBindings.Add(binding33);
			this.objectRowBindingWeakVisible.CellBindings.Add(binding34);
			this.objectRowBindingWeakVisible.CellBindings.Add(binding36);
			this.objectRowBindingWeakVisible.Name = "Weak visible";
			// 
			// objectRowBinding2
			// 
			binding37.Column = ID;
			binding38.Column = AbsoluteTime;
			binding39.Column = AbsoluteEndTime;
			binding40.Column = Thread;
			binding41.Column = Function;
			binding42.Column = Total;
			binding42.Style.ForeColor = System.Drawing.Color.Gray;
			binding45.Column = FunctionArguments;
			binding47.Column = FunctionResult;
			this.objectRowBinding2.CellBindings.Add(binding37);
			this.objectRowBinding2.CellBindings.Add(binding38);
			this.objectRowBinding2.CellBindings.Add(binding39);
			this.objectRowBinding2.CellBindings.Add(binding40);
			this.objectRowBinding2.CellBindings.Add(binding41);
			this.objectRowBinding2.CellBindings.Add(binding42);
			this.objectRowBinding2.CellBindings.Add(binding45);
			this.objectRowBinding2.CellBindings.Add(binding47);
			this.objectRowBinding2.Name = "Outstanding funcs";
			// 
			// columnTotalNetto
			// 
			this.columnTotalNetto.Caption = null;
			this.columnTotalNetto.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnTotalNetto.Name = "Total_Netto[µs]";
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
            "None",
            "Call Stack Before Selected Time",
            "Call Stack Over Selected Time (Slide)"});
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
			this.toolStripLabel1.Text = "Limit time [µs]: ";
			// 
			// toolStripTextBoxThreshold
			// 
			this.toolStripTextBoxThreshold.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.toolStripTextBoxThreshold.Name = "toolStripTextBoxThreshold";
			this.toolStripTextBoxThreshold.Size = new System.Drawing.Size(90, 25);
			this.toolStripTextBoxThreshold.Text = "10";
			// 
			// toolStripButtonApplyFilter
			// 
			this.toolStripButtonApplyFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonApplyFilter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonApplyFilter.Image")));
			this.toolStripButtonApplyFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonApplyFilter.Name = "toolStripButtonApplyFilter";
			this.toolStripButtonApplyFilter.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonApplyFilter.Text = "Refresh call history";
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
			this._contextMenuStripChartContextMenu.Name = "InfoProductContextMenu";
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
			this.chartTypeToolStripMenuItem.Text = "Chart type";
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
			this.showCommentsToolStripMenuItem.Text = "Show comments";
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
			this.editThreadFilterToolStripMenuItem.Text = "Edit thread filter...";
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
			this._analyzeTimeRangeToolStripMenuItem.Text = "Analyze selected range";
			this._analyzeTimeRangeToolStripMenuItem.Click += new System.EventHandler(this._analyzeTimeRangeToolStripMenuItem_Click);
			// 
			// _resetZoomToolStripMenuItem
			// 
			this._resetZoomToolStripMenuItem.Name = "_resetZoomToolStripMenuItem";
			this._resetZoomToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
			this._resetZoomToolStripMenuItem.Text = "Reset zoom (press \'o\')";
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
			this._commentsToolStripMenuItem.Text = "Marks and comments";
			// 
			// _commentsEditToolStripMenuItem
			// 
			this._commentsEditToolStripMenuItem.Name = "_commentsEditToolStripMenuItem";
			this._commentsEditToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this._commentsEditToolStripMenuItem.Text = "Edit mark/comment";
			this._commentsEditToolStripMenuItem.Click += new System.EventHandler(this.commentsEditToolStripMenuItem_Click);
			// 
			// _removeMarkToolStripMenuItem
			// 
			this._removeMarkToolStripMenuItem.Name = "_removeMarkToolStripMenuItem";
			this._removeMarkToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this._removeMarkToolStripMenuItem.Text = "Remove mark/comment";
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
			this._clearAllMarksToolStripMenuItem.Text = "Clear all comments";
			this._clearAllMarksToolStripMenuItem.Click += new System.EventHandler(this.clearAllMarksToolStripMenuItem_Click);
			// 
			// _toolStripSeparator8
			// 
			this._toolStripSeparator8.Name = "_toolStripSeparator8";
			this._toolStripSeparator8.Size = new System.Drawing.Size(187, 6);
			// 
			// _saveChartToolStripMenuItem
			// 
			this._saveChartToolStripMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SaveToDisk;
			this._saveChartToolStripMenuItem.Name = "_saveChartToolStripMenuItem";
			this._saveChartToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
			this._saveChartToolStripMenuItem.Text = "Save curves as chart";
			this._saveChartToolStripMenuItem.Click += new System.EventHandler(this._saveChartToolStripMenuItem_Click);
			// 
			// CallHistoryView
			// 
			this.AutoHidePortion = 0.33D;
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
