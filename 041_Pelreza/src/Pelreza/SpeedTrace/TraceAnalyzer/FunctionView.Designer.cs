namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	partial class FunctionView
	{
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionView));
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
			this.treeListColumnSelector = new Infralution.Controls.VirtualTree.Column();
			this.colCallingBranchSelected = new Infralution.Controls.VirtualTree.Column();
			this.colFunctionName = new Infralution.Controls.VirtualTree.Column();
			this.colCodeFilePath = new Infralution.Controls.VirtualTree.Column();
			this.colBranchCallCount = new Infralution.Controls.VirtualTree.Column();
			this.colBranchExecTime = new Infralution.Controls.VirtualTree.Column();
			this.colBranchExecTimeRelative = new Infralution.Controls.VirtualTree.Column();
			this.colBefore = new Infralution.Controls.VirtualTree.Column();
			this.colRecursive = new Infralution.Controls.VirtualTree.Column();
			this.colBranchLevel = new Infralution.Controls.VirtualTree.Column();
			this.colFilePath = new Infralution.Controls.VirtualTree.Column();
			this.colExecTime = new Infralution.Controls.VirtualTree.Column();
			this.colExecTimeRelative = new Infralution.Controls.VirtualTree.Column();
			this.colSelfTime = new Infralution.Controls.VirtualTree.Column();
			this.colSelfTimeRelative = new Infralution.Controls.VirtualTree.Column();
			this.NameColumn = new Infralution.Controls.VirtualTree.Column();
			this.colColumnExecTime = new Infralution.Controls.VirtualTree.Column();
			this.colColumnExecTimeRelative = new Infralution.Controls.VirtualTree.Column();
			this.colPeakExecTime = new Infralution.Controls.VirtualTree.Column();
			this.colCallCount = new Infralution.Controls.VirtualTree.Column();
			this.menuItem = new System.Windows.Forms.MenuItem();
			this.rowContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.customizeFilterColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.menuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findFunctionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findNextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findPreviousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.filterDialogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.filterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.customizeFilterColumnsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.customizeDataColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.loadSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.branchLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.levelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.traceHistoryToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.columnContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addAFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.andRemoveExcludedItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeTopFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.rangeFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectAllRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.columnFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.markupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bookmarkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.removeBookmarkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.clearBookmarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.bookmarkForwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bookmarkBackwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.editCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
			this.selectionStatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
			this.functionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openInNewInstanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
			this.editFunctionNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
			this.showInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.callerCalleeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showInCallStackViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.traceHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
			this.expandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.collapseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
			this.viewSourceCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.displaySettings = new TraceViewer.FilterState();
			this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.tree = new TraceViewer.TraceTree();
			this.colTopBit = new Infralution.Controls.VirtualTree.Column();
			this.colCallingBranchPercent = new Infralution.Controls.VirtualTree.Column();
			this.prefixColumn = new Infralution.Controls.VirtualTree.Column();
			this.colCallingBranchExecTime = new Infralution.Controls.VirtualTree.Column();
			this.colCallingBranchExecTimeRelative = new Infralution.Controls.VirtualTree.Column();
			this.colTotalExecTime = new Infralution.Controls.VirtualTree.Column();
			this.colTotalExecTimePercent = new Infralution.Controls.VirtualTree.Column();
			this.colSelfTimePeakExecTime = new Infralution.Controls.VirtualTree.Column();
			this.colSelfTimePeakExecTimePercent = new Infralution.Controls.VirtualTree.Column();
			this.callsColumn = new Infralution.Controls.VirtualTree.Column();
			this.methodTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.ownTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.callsPercentColumn = new Infralution.Controls.VirtualTree.Column();
			this.methodTimePercentColumn = new Infralution.Controls.VirtualTree.Column();
			this.ownTimePercentColumn = new Infralution.Controls.VirtualTree.Column();
			this.columnExecTimeReference = new Infralution.Controls.VirtualTree.Column();
			this.ValueColumn = new Infralution.Controls.VirtualTree.Column();
			this.callingBranchRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.mRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.mFunctionNameFilterTextBox = new System.Windows.Forms.ToolStripTextBox();
			this.ShowAllButton = new System.Windows.Forms.ToolStripButton();
			this.markFilterButton = new System.Windows.Forms.ToolStripButton();
			this.optionOneButton = new System.Windows.Forms.ToolStripButton();
			this.classFilterButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.bookmarkBackward = new System.Windows.Forms.ToolStripButton();
			this.mBranchLevelDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.clearBookmarks = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toggleNodeButton = new System.Windows.Forms.ToolStripButton();
			this.copyButton = new System.Windows.Forms.ToolStripButton();
			this.exportButton = new System.Windows.Forms.ToolStripButton();
			this.refreshButton = new System.Windows.Forms.ToolStripButton();
			this.editCommentButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.excludeFunctionButton = new System.Windows.Forms.ToolStripButton();
			this.CollapseAllButton = new System.Windows.Forms.ToolStripButton();
			this.expandAllButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.resetColumnToDefaultButton = new System.Windows.Forms.ToolStripButton();
			this.callerCalleeButton = new System.Windows.Forms.ToolStripButton();
			this.showInCallStackView = new System.Windows.Forms.ToolStripButton();
			this.traceHistoryButton = new System.Windows.Forms.ToolStripButton();
			this.colData = new Infralution.Controls.VirtualTree.Column();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.mSearchLabel = new System.Windows.Forms.ToolStripLabel();
			this.mSearchMethodTextBox = new System.Windows.Forms.ToolStripTextBox();
			this.mFindActiveMethodnameButton = new System.Windows.Forms.ToolStripButton();
			this.menuStrip.SuspendLayout();
			this.columnContextMenu.SuspendLayout();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.toolStripContainer.ContentPanel.SuspendLayout();
			this.toolStripContainer.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeListColumnSelector
			// 
			this.treeListColumnSelector.Caption = null;
			this.treeListColumnSelector.CellStyle.BackColor = System.Drawing.Color.LightGray;
			this.treeListColumnSelector.CellStyle.BorderColor = System.Drawing.Color.LightGray;
			this.treeListColumnSelector.CellStyle.ForeColor = System.Drawing.Color.LightGray;
			this.treeListColumnSelector.MinWidth = 18;
			this.treeListColumnSelector.Movable = false;
			this.treeListColumnSelector.Name = "treeListColumnSelector";
			this.treeListColumnSelector.Pinned = true;
			this.treeListColumnSelector.Resizable = false;
			this.treeListColumnSelector.Sortable = false;
			this.treeListColumnSelector.Width = 18;
			// 
			// colCallingBranchSelected
			// 
			this.colCallingBranchSelected.Caption = "S";
			this.colCallingBranchSelected.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.colCallingBranchSelected.Name = "colCallingBranchSelected";
			// 
			// colFunctionName
			// 
			this.colFunctionName.Caption = "Name";
			this.colFunctionName.Name = "colFunctionName";
			this.colFunctionName.Width = 400;
			// 
			// colCodeFilePath
			// 
			this.colCodeFilePath.Caption = "Code filename";
			this.colCodeFilePath.Name = "colCodeFilePath";
			this.colCodeFilePath.Width = 400;
			// 
			// colBranchCallCount
			// 
			this.colBranchCallCount.Caption = "No. calls";
			this.colBranchCallCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colBranchCallCount.Name = "colBranchCallCount";
			this.colBranchCallCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// 
			// colBranchExecTime
			// 
			this.colBranchExecTime.Caption = "Execution time (us)";
			this.colBranchExecTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colBranchExecTime.Name = "colBranchExecTime";
			this.colBranchExecTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colBranchExecTime.Width = 120;
			// 
			// colBranchExecTimeRelative
			// 
			this.colBranchExecTimeRelative.Active = false;
			this.colBranchExecTimeRelative.Caption = "Execution time (%)";
			this.colBranchExecTimeRelative.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colBranchExecTimeRelative.Image = ((System.Drawing.Image)(resources.GetObject("colBranchExecTimeRelative.Image")));
			this.colBranchExecTimeRelative.Name = "colBranchExecTimeRelative";
			this.colBranchExecTimeRelative.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colBranchExecTimeRelative.Width = 86;
			// 
			// colBefore
			// 
			this.colBefore.Caption = "B";
			this.colBefore.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colBefore.Image = ((System.Drawing.Image)(resources.GetObject("colBefore.Image")));
			this.colBefore.Name = "colBefore";
			this.colBefore.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colBefore.Width = 86;
			// 
			// colRecursive
			// 
			this.colRecursive.Caption = "R";
			this.colRecursive.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colRecursive.Image = ((System.Drawing.Image)(resources.GetObject("colRecursive.Image")));
			this.colRecursive.Name = "colRecursive";
			this.colRecursive.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colRecursive.Width = 140;
			// 
			// colBranchLevel
			// 
			this.colBranchLevel.Active = false;
			this.colBranchLevel.Caption = "L";
			this.colBranchLevel.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colBranchLevel.Image = ((System.Drawing.Image)(resources.GetObject("colBranchLevel.Image")));
			this.colBranchLevel.Name = "colBranchLevel";
			this.colBranchLevel.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colBranchLevel.Width = 140;
			// 
			// colFilePath
			// 
			this.colFilePath.Active = false;
			this.colFilePath.Caption = "Filename";
			this.colFilePath.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colFilePath.Image = ((System.Drawing.Image)(resources.GetObject("colFilePath.Image")));
			this.colFilePath.Name = "colFilePath";
			this.colFilePath.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colFilePath.Width = 140;
			// 
			// colExecTime
			// 
			this.colExecTime.Caption = "Execution time (us)";
			this.colExecTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colExecTime.Image = ((System.Drawing.Image)(resources.GetObject("colExecTime.Image")));
			this.colExecTime.Name = "colExecTime";
			this.colExecTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colExecTime.Width = 140;
			// 
			// colExecTimeRelative
			// 
			this.colExecTimeRelative.Active = false;
			this.colExecTimeRelative.Caption = "Execution time (%)";
			this.colExecTimeRelative.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colExecTimeRelative.Image = ((System.Drawing.Image)(resources.GetObject("colExecTimeRelative.Image")));
			this.colExecTimeRelative.Name = "colExecTimeRelative";
			this.colExecTimeRelative.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colExecTimeRelative.Width = 140;
			// 
			// colSelfTime
			// 
			this.colSelfTime.Active = false;
			this.colSelfTime.Caption = "Self time (us)";
			this.colSelfTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colSelfTime.Image = ((System.Drawing.Image)(resources.GetObject("colSelfTime.Image")));
			this.colSelfTime.Name = "colSelfTime";
			this.colSelfTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colSelfTime.Width = 140;
			// 
			// colSelfTimeRelative
			// 
			this.colSelfTimeRelative.Caption = "Self time (%)";
			this.colSelfTimeRelative.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colSelfTimeRelative.Image = ((System.Drawing.Image)(resources.GetObject("colSelfTimeRelative.Image")));
			this.colSelfTimeRelative.Name = "colSelfTimeRelative";
			this.colSelfTimeRelative.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colSelfTimeRelative.Width = 140;
			// 
			// NameColumn
			// 
			this.NameColumn.Active = false;
			this.NameColumn.Caption = "Location";
			this.NameColumn.Name = "colLocation";
			this.NameColumn.Width = 200;
			// 
			// colColumnExecTime
			// 
			this.colColumnExecTime.Caption = "Specific time (us)";
			this.colColumnExecTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colColumnExecTime.Image = ((System.Drawing.Image)(resources.GetObject("colColumnExecTime.Image")));
			this.colColumnExecTime.Name = "colColumnExecTime";
			this.colColumnExecTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colColumnExecTime.Width = 30;
			// 
			// colColumnExecTimeRelative
			// 
			this.colColumnExecTimeRelative.Caption = "Specific time (%)";
			this.colColumnExecTimeRelative.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colColumnExecTimeRelative.Image = ((System.Drawing.Image)(resources.GetObject("colColumnExecTimeRelative.Image")));
			this.colColumnExecTimeRelative.Name = "colColumnExecTimeRelative";
			this.colColumnExecTimeRelative.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colColumnExecTimeRelative.Width = 30;
			// 
			// colPeakExecTime
			// 
			this.colPeakExecTime.Active = false;
			this.colPeakExecTime.Caption = TraceViewer.StringTable.ReadString(82734);
			this.colPeakExecTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colPeakExecTime.Name = TraceViewer.StringTable.ReadString(81341);
			this.colPeakExecTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colPeakExecTime.Width = 140;
			// 
			// colCallCount
			// 
			this.colCallCount.Active = false;
			this.colCallCount.Caption = TraceViewer.StringTable.ReadString(82767);
			this.colCallCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colCallCount.Name = TraceViewer.StringTable.ReadString(82796);
			this.colCallCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// 
			// menuItem
			// 
			this.menuItem.Index = -1;
			this.menuItem.Text = "";
			// 
			// rowContextMenu
			// 
			this.rowContextMenu.Name = "columnSelectorContextMenu";
			this.rowContextMenu.Size = new System.Drawing.Size(61, 4);
			// 
			// customizeFilterColumnsToolStripMenuItem
			// 
			this.customizeFilterColumnsToolStripMenuItem.Name = "customizeFilterColumnsToolStripMenuItem";
			this.customizeFilterColumnsToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuToolStripMenuItem,
            this.filterToolStripMenuItem,
            this.branchLevelToolStripMenuItem});
			this.menuStrip.Location = new System.Drawing.Point(3, 3);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
			this.menuStrip.Size = new System.Drawing.Size(989, 24);
			this.menuStrip.TabIndex = 22;
			this.menuStrip.Text = "menuStrip";
			this.menuStrip.Visible = false;
			// 
			// menuToolStripMenuItem
			// 
			this.menuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.findFunctionToolStripMenuItem,
            this.findNextToolStripMenuItem,
            this.findPreviousToolStripMenuItem,
            this.toolStripMenuItem5,
            this.filterDialogToolStripMenuItem});
			this.menuToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuToolStripMenuItem.MergeIndex = 1;
			this.menuToolStripMenuItem.Name = "menuToolStripMenuItem";
			this.menuToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.menuToolStripMenuItem.Text = "Menu";
			// 
			// findFunctionToolStripMenuItem
			// 
			this.findFunctionToolStripMenuItem.Image = TraceViewer.Icons.SearchFunction;
			this.findFunctionToolStripMenuItem.Name = "findFunctionToolStripMenuItem";
			this.findFunctionToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+F";
			this.findFunctionToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
			this.findFunctionToolStripMenuItem.Text = "Find function";
			this.findFunctionToolStripMenuItem.Click += new System.EventHandler(this.OnShowDetailClicked);
			// 
			// findNextToolStripMenuItem
			// 
			this.findNextToolStripMenuItem.Image = TraceViewer.Icons.FindNext;
			this.findNextToolStripMenuItem.Name = "findNextToolStripMenuItem";
			this.findNextToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.findNextToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
			this.findNextToolStripMenuItem.Text = "Find next";
			this.findNextToolStripMenuItem.Click += new System.EventHandler(this.OnSessionInfoClicked);
			// 
			// findPreviousToolStripMenuItem
			// 
			this.findPreviousToolStripMenuItem.Image = TraceViewer.Icons.FindPrevious;
			this.findPreviousToolStripMenuItem.Name = "findPreviousToolStripMenuItem";
			this.findPreviousToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.Shift)));
			this.findPreviousToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
			this.findPreviousToolStripMenuItem.Text = "Find previous";
			this.findPreviousToolStripMenuItem.Click += new System.EventHandler(this.OnSessionStatusClicked);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(243, 6);
			// 
			// filterDialogToolStripMenuItem
			// 
			this.filterDialogToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(76725);
			this.filterDialogToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
			this.filterDialogToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
			this.filterDialogToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(82821);
			this.filterDialogToolStripMenuItem.Click += new System.EventHandler(this.OnShowFilterDialog);
			// 
			// filterToolStripMenuItem
			// 
			this.filterToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFilterToolStripMenuItem,
            this.toolStripMenuItem2});
			this.filterToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.filterToolStripMenuItem.MergeIndex = 2;
			this.filterToolStripMenuItem.Name = "filterToolStripMenuItem";
			this.filterToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.filterToolStripMenuItem.Text = "Filter";
			this.filterToolStripMenuItem.Click += new System.EventHandler(this.OnOpenFunctionSource);
			// 
			// addFilterToolStripMenuItem
			// 
			this.addFilterToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.customizeFilterColumnsToolStripMenuItem1,
            this.customizeDataColumnToolStripMenuItem,
            this.toolStripMenuItem1,
            this.loadSettingsToolStripMenuItem});
			this.addFilterToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.addFilterToolStripMenuItem.MergeIndex = 0;
			this.addFilterToolStripMenuItem.Name = "addFilterToolStripMenuItem";
			this.addFilterToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
			this.addFilterToolStripMenuItem.Text = "Column Filter";
			// 
			// customizeFilterColumnsToolStripMenuItem1
			// 
			this.customizeFilterColumnsToolStripMenuItem1.Image = TraceViewer.Icons.CustomizeFilterColumns;
			this.customizeFilterColumnsToolStripMenuItem1.Name = "customizeFilterColumnsToolStripMenuItem1";
			this.customizeFilterColumnsToolStripMenuItem1.Size = new System.Drawing.Size(210, 22);
			this.customizeFilterColumnsToolStripMenuItem1.Text = "Customize filter columns";
			this.customizeFilterColumnsToolStripMenuItem1.Click += new System.EventHandler(this.OnClearProfileFilter);
			// 
			// customizeDataColumnToolStripMenuItem
			// 
			this.customizeDataColumnToolStripMenuItem.Image = TraceViewer.Icons.CustomizeDataColumn;
			this.customizeDataColumnToolStripMenuItem.Name = "customizeDataColumnToolStripMenuItem";
			this.customizeDataColumnToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
			this.customizeDataColumnToolStripMenuItem.Text = "Customize data column";
			this.customizeDataColumnToolStripMenuItem.Click += new System.EventHandler(this.OnCustomizeColumnsClicked);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = TraceViewer.StringTable.ReadString(2632);
			this.toolStripMenuItem1.Size = new System.Drawing.Size(207, 6);
			// 
			// loadSettingsToolStripMenuItem
			// 
			this.loadSettingsToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(77167);
			this.loadSettingsToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
			this.loadSettingsToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(60757);
			this.loadSettingsToolStripMenuItem.Click += new System.EventHandler(this.OnLoadSettingsClicked);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.toolStripMenuItem2.MergeIndex = 1;
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(123, 6);
			// 
			// branchLevelToolStripMenuItem
			// 
			this.branchLevelToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.levelToolStripMenuItem});
			this.branchLevelToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.branchLevelToolStripMenuItem.MergeIndex = 3;
			this.branchLevelToolStripMenuItem.Name = "branchLevelToolStripMenuItem";
			this.branchLevelToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
			this.branchLevelToolStripMenuItem.Text = "Branch";
			this.branchLevelToolStripMenuItem.Click += new System.EventHandler(this.OnOpenCallersClicked);
			// 
			// levelToolStripMenuItem
			// 
			this.levelToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.traceHistoryToolStripMenuItem1});
			this.levelToolStripMenuItem.MergeIndex = 0;
			this.levelToolStripMenuItem.Name = "levelToolStripMenuItem";
			this.levelToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
			this.levelToolStripMenuItem.Text = "Branch level";
			this.levelToolStripMenuItem.Visible = false;
			// 
			// traceHistoryToolStripMenuItem1
			// 
			this.traceHistoryToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("traceHistoryToolStripMenuItem1.Image")));
			this.traceHistoryToolStripMenuItem1.Name = "traceHistoryToolStripMenuItem1";
			this.traceHistoryToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
			this.traceHistoryToolStripMenuItem1.Size = new System.Drawing.Size(232, 22);
			this.traceHistoryToolStripMenuItem1.Text = "Branch information";
			this.traceHistoryToolStripMenuItem1.Click += new System.EventHandler(this.OnToggleFilterEnabled);
			// 
			// columnContextMenu
			// 
			this.columnContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.toolStripMenuItem7,
            this.editToolStripMenuItem,
            this.markupToolStripMenuItem,
            this.toolStripMenuItem9,
            this.selectionStatisticsToolStripMenuItem,
            this.toolStripMenuItem10,
            this.functionToolStripMenuItem,
            this.toolStripMenuItem12,
            this.showInToolStripMenuItem,
            this.toolStripMenuItem13,
            this.expandToolStripMenuItem,
            this.collapseToolStripMenuItem,
            this.toolStripMenuItem14,
            this.viewSourceCodeToolStripMenuItem});
			this.columnContextMenu.Name = "functionViewTable";
			this.columnContextMenu.Size = new System.Drawing.Size(215, 260);
			this.columnContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.functionViewTable_Opening);
			// 
			// selectAllToolStripMenuItem
			// 
			this.selectAllToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addAFilterToolStripMenuItem,
            this.andRemoveExcludedItemsToolStripMenuItem,
            this.removeTopFilterToolStripMenuItem,
            this.toolStripMenuItem6,
            this.rangeFilterToolStripMenuItem});
			this.selectAllToolStripMenuItem.Image = TraceViewer.Icons.AddFilter;
			this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
			this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
			this.selectAllToolStripMenuItem.Text = "Filter";
			// 
			// addAFilterToolStripMenuItem
			// 
			this.addAFilterToolStripMenuItem.Name = "addAFilterToolStripMenuItem";
			this.addAFilterToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
			this.addAFilterToolStripMenuItem.Size = new System.Drawing.Size(279, 22);
			this.addAFilterToolStripMenuItem.Text = "Add a filter excluding selection";
			this.addAFilterToolStripMenuItem.Click += new System.EventHandler(this.OnExcludeSelected);
			// 
			// andRemoveExcludedItemsToolStripMenuItem
			// 
			this.andRemoveExcludedItemsToolStripMenuItem.Name = "andRemoveExcludedItemsToolStripMenuItem";
			this.andRemoveExcludedItemsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
			this.andRemoveExcludedItemsToolStripMenuItem.Size = new System.Drawing.Size(279, 22);
			this.andRemoveExcludedItemsToolStripMenuItem.Text = "Add a filter and remove excluded list";
			this.andRemoveExcludedItemsToolStripMenuItem.Click += new System.EventHandler(this.OnIncludeSelected);
			// 
			// removeTopFilterToolStripMenuItem
			// 
			this.removeTopFilterToolStripMenuItem.Name = "removeTopFilterToolStripMenuItem";
			this.removeTopFilterToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.removeTopFilterToolStripMenuItem.Size = new System.Drawing.Size(279, 22);
			this.removeTopFilterToolStripMenuItem.Text = "Remove top filter";
			this.removeTopFilterToolStripMenuItem.Click += new System.EventHandler(this.OnDoubleClickRow);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(276, 6);
			// 
			// rangeFilterToolStripMenuItem
			// 
			this.rangeFilterToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(78997);
			this.rangeFilterToolStripMenuItem.Size = new System.Drawing.Size(279, 22);
			this.rangeFilterToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(79080);
			this.rangeFilterToolStripMenuItem.Click += new System.EventHandler(this.ShowRangeFilterDialog);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(211, 6);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllRowsToolStripMenuItem,
            this.toolStripMenuItem8,
            this.copyToolStripMenuItem,
            this.columnFilterToolStripMenuItem});
			this.editToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(21041);
			this.editToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
			this.editToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(61545);
			// 
			// selectAllRowsToolStripMenuItem
			// 
			this.selectAllRowsToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(71110);
			this.selectAllRowsToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
			this.selectAllRowsToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(71169);
			this.selectAllRowsToolStripMenuItem.Click += new System.EventHandler(this.selectAllRowsToolStripMenuItem_Click);
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = TraceViewer.StringTable.ReadString(70713);
			this.toolStripMenuItem8.Size = new System.Drawing.Size(270, 6);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// columnFilterToolStripMenuItem
			// 
			this.columnFilterToolStripMenuItem.Name = "columnFilterToolStripMenuItem";
			this.columnFilterToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control)));
			this.columnFilterToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
			this.columnFilterToolStripMenuItem.Text = "Column filter";
			this.columnFilterToolStripMenuItem.Click += new System.EventHandler(this.columnFilterToolStripMenuItem_Click);
			// 
			// markupToolStripMenuItem
			// 
			this.markupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bookmarkToolStripMenuItem1,
            this.removeBookmarkToolStripMenuItem1,
            this.clearBookmarksToolStripMenuItem,
            this.toolStripMenuItem3,
            this.bookmarkForwardToolStripMenuItem,
            this.bookmarkBackwardToolStripMenuItem,
            this.toolStripMenuItem4,
            this.editCommentToolStripMenuItem});
			this.markupToolStripMenuItem.Name = "markupToolStripMenuItem";
			this.markupToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
			this.markupToolStripMenuItem.Text = "Markup";
			// 
			// bookmarkToolStripMenuItem1
			// 
			this.bookmarkToolStripMenuItem1.Image = TraceViewer.Icons.bookmark;
			this.bookmarkToolStripMenuItem1.Name = "bookmarkToolStripMenuItem1";
			this.bookmarkToolStripMenuItem1.Size = new System.Drawing.Size(227, 22);
			this.bookmarkToolStripMenuItem1.Text = "Add bookmark";
			this.bookmarkToolStripMenuItem1.Click += new System.EventHandler(this.bookmarkToolStripMenuItem1_Click);
			// 
			// removeBookmarkToolStripMenuItem1
			// 
			this.removeBookmarkToolStripMenuItem1.Image = TraceViewer.Icons.RemoveBookmark;
			this.removeBookmarkToolStripMenuItem1.Name = "removeBookmarkToolStripMenuItem1";
			this.removeBookmarkToolStripMenuItem1.Size = new System.Drawing.Size(227, 22);
			this.removeBookmarkToolStripMenuItem1.Text = "Remove bookmark";
			this.removeBookmarkToolStripMenuItem1.Click += new System.EventHandler(this.removeBookmarkToolStripMenuItem1_Click);
			// 
			// clearBookmarksToolStripMenuItem
			// 
			this.clearBookmarksToolStripMenuItem.Image = TraceViewer.Icons.Bookmark_Clear;
			this.clearBookmarksToolStripMenuItem.Name = "clearBookmarksToolStripMenuItem";
			this.clearBookmarksToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.clearBookmarksToolStripMenuItem.Text = "Clear bookmarks";
			this.clearBookmarksToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.clearBookmarksToolStripMenuItem_CheckStateChanged);
			this.clearBookmarksToolStripMenuItem.Click += new System.EventHandler(this.OnRefreshMenuClicked);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(224, 6);
			// 
			// bookmarkForwardToolStripMenuItem
			// 
			this.bookmarkForwardToolStripMenuItem.Image = TraceViewer.Icons.Bookmark_Forward;
			this.bookmarkForwardToolStripMenuItem.Name = "bookmarkForwardToolStripMenuItem";
			this.bookmarkForwardToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
			this.bookmarkForwardToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.bookmarkForwardToolStripMenuItem.Text = "Next bookmark";
			this.bookmarkForwardToolStripMenuItem.Click += new System.EventHandler(this.bookmarkForwardToolStripMenuItem_Click);
			// 
			// bookmarkBackwardToolStripMenuItem
			// 
			this.bookmarkBackwardToolStripMenuItem.Image = TraceViewer.Icons.Bookmark_Backward;
			this.bookmarkBackwardToolStripMenuItem.Name = "bookmarkBackwardToolStripMenuItem";
			this.bookmarkBackwardToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Shift)));
			this.bookmarkBackwardToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.bookmarkBackwardToolStripMenuItem.Text = "Prev bookmark";
			this.bookmarkBackwardToolStripMenuItem.Click += new System.EventHandler(this.bookmarkBackwardToolStripMenuItem_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(224, 6);
			// 
			// editCommentToolStripMenuItem
			// 
			this.editCommentToolStripMenuItem.Image = TraceViewer.Icons.comment1;
			this.editCommentToolStripMenuItem.Name = "editCommentToolStripMenuItem";
			this.editCommentToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.editCommentToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.editCommentToolStripMenuItem.Text = "View/edit comments";
			this.editCommentToolStripMenuItem.Click += new System.EventHandler(this.OnEditCellRequested);
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.Name = TraceViewer.StringTable.ReadString(4449);
			this.toolStripMenuItem9.Size = new System.Drawing.Size(211, 6);
			// 
			// selectionStatisticsToolStripMenuItem
			// 
			this.selectionStatisticsToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(42307);
			this.selectionStatisticsToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
			this.selectionStatisticsToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(42384);
			this.selectionStatisticsToolStripMenuItem.Click += new System.EventHandler(this.OnShowSelectionStatistics);
			// 
			// toolStripMenuItem10
			// 
			this.toolStripMenuItem10.Name = TraceViewer.StringTable.ReadString(3913);
			this.toolStripMenuItem10.Size = new System.Drawing.Size(211, 6);
			// 
			// functionToolStripMenuItem
			// 
			this.functionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openInNewInstanceToolStripMenuItem,
            this.toolStripMenuItem11,
            this.editFunctionNameToolStripMenuItem});
			this.functionToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(83099);
			this.functionToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
			this.functionToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(14631);
			// 
			// openInNewInstanceToolStripMenuItem
			// 
			this.openInNewInstanceToolStripMenuItem.Image = TraceViewer.Icons.trace_history;
			this.openInNewInstanceToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(83180);
			this.openInNewInstanceToolStripMenuItem.Size = new System.Drawing.Size(378, 22);
			this.openInNewInstanceToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(83271);
			this.openInNewInstanceToolStripMenuItem.Click += new System.EventHandler(this.OnOpenFunctionInNewInstance);
			// 
			// toolStripMenuItem11
			// 
			this.toolStripMenuItem11.Name = TraceViewer.StringTable.ReadString(70791);
			this.toolStripMenuItem11.Size = new System.Drawing.Size(375, 6);
			// 
			// editFunctionNameToolStripMenuItem
			// 
			this.editFunctionNameToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(83342);
			this.editFunctionNameToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
			this.editFunctionNameToolStripMenuItem.Size = new System.Drawing.Size(378, 22);
			this.editFunctionNameToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(83405);
			this.editFunctionNameToolStripMenuItem.Click += new System.EventHandler(this.OnEditFunctionName);
			// 
			// toolStripMenuItem12
			// 
			this.toolStripMenuItem12.Name = TraceViewer.StringTable.ReadString(62261);
			this.toolStripMenuItem12.Size = new System.Drawing.Size(211, 6);
			// 
			// showInToolStripMenuItem
			// 
			this.showInToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.callerCalleeToolStripMenuItem,
            this.showInCallStackViewToolStripMenuItem,
            this.traceHistoryToolStripMenuItem});
			this.showInToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(83492);
			this.showInToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
			this.showInToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(62577);
			// 
			// callerCalleeToolStripMenuItem
			// 
			this.callerCalleeToolStripMenuItem.Image = TraceViewer.Icons.Caller_Callee;
			this.callerCalleeToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(83547);
			this.callerCalleeToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.callerCalleeToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(83614);
			this.callerCalleeToolStripMenuItem.Click += new System.EventHandler(this.OnRerunSearch);
			// 
			// showInCallStackViewToolStripMenuItem
			// 
			this.showInCallStackViewToolStripMenuItem.Image = TraceViewer.Icons.CallStackView;
			this.showInCallStackViewToolStripMenuItem.Name = "showInCallStackViewToolStripMenuItem";
			this.showInCallStackViewToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.showInCallStackViewToolStripMenuItem.Text = "Show in Call Stack View";
			this.showInCallStackViewToolStripMenuItem.Click += new System.EventHandler(this.OnRefreshSelectedFunction);
			// 
			// traceHistoryToolStripMenuItem
			// 
			this.traceHistoryToolStripMenuItem.Image = TraceViewer.Icons.trace_history;
			this.traceHistoryToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(62872);
			this.traceHistoryToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.traceHistoryToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(83696);
			this.traceHistoryToolStripMenuItem.Click += new System.EventHandler(this.OnRefreshFunctionList);
			// 
			// toolStripMenuItem13
			// 
			this.toolStripMenuItem13.Name = TraceViewer.StringTable.ReadString(70869);
			this.toolStripMenuItem13.Size = new System.Drawing.Size(211, 6);
			// 
			// expandToolStripMenuItem
			// 
			this.expandToolStripMenuItem.Image = TraceViewer.Icons.ExpandAll;
			this.expandToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(51450);
			this.expandToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
			this.expandToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(51519);
			this.expandToolStripMenuItem.Click += new System.EventHandler(this.OnExpandSelectedRows);
			// 
			// collapseToolStripMenuItem
			// 
			this.collapseToolStripMenuItem.Image = TraceViewer.Icons.CollapseAll4;
			this.collapseToolStripMenuItem.Name = TraceViewer.StringTable.ReadString(51560);
			this.collapseToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
			this.collapseToolStripMenuItem.Text = TraceViewer.StringTable.ReadString(51633);
			this.collapseToolStripMenuItem.Click += new System.EventHandler(this.OnCollapseSelectedRows);
			// 
			// toolStripMenuItem14
			// 
			this.toolStripMenuItem14.Name = TraceViewer.StringTable.ReadString(61847);
			this.toolStripMenuItem14.Size = new System.Drawing.Size(211, 6);
			// 
			// viewSourceCodeToolStripMenuItem
			// 
			this.viewSourceCodeToolStripMenuItem.Image = TraceViewer.Icons.ViewSourceCode;
			this.viewSourceCodeToolStripMenuItem.Name = "viewSourceCodeToolStripMenuItem";
			this.viewSourceCodeToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
			this.viewSourceCodeToolStripMenuItem.Text = "View source code";
			this.viewSourceCodeToolStripMenuItem.Click += new System.EventHandler(this.viewSourceCodeToolStripMenuItem_Click);
			// 
			// splitContainer
			// 
			this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Location = new System.Drawing.Point(0, 0);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.displaySettings);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.toolStripContainer);
			this.splitContainer.Size = new System.Drawing.Size(1630, 568);
			this.splitContainer.SplitterDistance = 300;
			this.splitContainer.TabIndex = 22;
			// 
			// displaySettings
			// 
			this.displaySettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.displaySettings.Location = new System.Drawing.Point(0, 0);
			this.displaySettings.Name = "signalView";
			this.displaySettings.Size = new System.Drawing.Size(1628, 298);
			this.displaySettings.TabIndex = 0;
			// 
			// toolStripContainer
			// 
			this.toolStripContainer.ContentPanel.Controls.Add(this.tree);
			this.toolStripContainer.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
			this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1628, 237);
			this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer.Name = "toolStripContainer1";
			this.toolStripContainer.Size = new System.Drawing.Size(1628, 262);
			this.toolStripContainer.TabIndex = 22;
			this.toolStripContainer.Text = "toolStripContainer1";
			// 
			// toolStripContainer.TopToolStripPanel
			// 
			this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
			// 
			// tree
			// 
			this.tree.AllowAutoScrollMainColumn = false;
			this.tree.CellDataHandler = null;
			this.tree.ColumnCustomizeFormTitle = "";
			this.tree.Columns.Add(this.treeListColumnSelector);
			this.tree.Columns.Add(this.colTopBit);
			this.tree.Columns.Add(this.colCallingBranchSelected);
			this.tree.Columns.Add(this.colCodeFilePath);
			this.tree.Columns.Add(this.colCallingBranchPercent);
			this.tree.Columns.Add(this.prefixColumn);
			this.tree.Columns.Add(this.colFunctionName);
			this.tree.Columns.Add(this.colCallCount);
			this.tree.Columns.Add(this.colBranchCallCount);
			this.tree.Columns.Add(this.colBefore);
			this.tree.Columns.Add(this.colColumnExecTime);
			this.tree.Columns.Add(this.colBranchExecTimeRelative);
			this.tree.Columns.Add(this.colBranchLevel);
			this.tree.Columns.Add(this.colFilePath);
			this.tree.Columns.Add(this.colExecTime);
			this.tree.Columns.Add(this.colRecursive);
			this.tree.Columns.Add(this.colExecTimeRelative);
			this.tree.Columns.Add(this.colSelfTime);
			this.tree.Columns.Add(this.colSelfTimeRelative);
			this.tree.Columns.Add(this.colColumnExecTimeRelative);
			this.tree.Columns.Add(this.colCallingBranchExecTime);
			this.tree.Columns.Add(this.colCallingBranchExecTimeRelative);
			this.tree.Columns.Add(this.colTotalExecTime);
			this.tree.Columns.Add(this.colTotalExecTimePercent);
			this.tree.Columns.Add(this.colSelfTimePeakExecTime);
			this.tree.Columns.Add(this.colSelfTimePeakExecTimePercent);
			this.tree.Columns.Add(this.colPeakExecTime);
			this.tree.Columns.Add(this.colBranchExecTime);
			this.tree.Columns.Add(this.NameColumn);
			this.tree.Columns.Add(this.callsColumn);
			this.tree.Columns.Add(this.methodTimeColumn);
			this.tree.Columns.Add(this.ownTimeColumn);
			this.tree.Columns.Add(this.callsPercentColumn);
			this.tree.Columns.Add(this.methodTimePercentColumn);
			this.tree.Columns.Add(this.ownTimePercentColumn);
			this.tree.Columns.Add(this.columnExecTimeReference);
			this.tree.Columns.Add(this.ValueColumn);
			this.tree.ContextMenuResetToDefaultsEnabled = true;
			this.tree.ContextMenuStrip = this.columnContextMenu;
			this.tree.SelectedStyleBackup = null;
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.EnableIndentIndication = false;
			this.tree.ExpandOnDoubleClick = false;
			this.tree.HighlightText = null;
			this.tree.IsHighlightingActive = true;
			this.tree.KeepSelection = true;
			this.tree.Location = new System.Drawing.Point(6, 6);
			this.tree.MainColumn = this.colFunctionName;
			this.tree.Margin = new System.Windows.Forms.Padding(2);
			this.tree.ColumnOffset = 0;
			this.tree.Name = "mTree";
			this.tree.RowBindings.Add(this.callingBranchRowBinding);
			this.tree.RowBindings.Add(this.mRowBinding);
			this.tree.RowEvenStyleBackup = null;
			this.tree.RowOddStyleBackup = null;
			this.tree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.tree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.tree.RowStyle.BackColor = System.Drawing.Color.White;
			this.tree.ShowFilterRow = false;
			this.tree.ShowRootRow = false;
			this.tree.Size = new System.Drawing.Size(1616, 225);
			this.tree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Custom;
			this.tree.TabIndex = 0;
			this.tree.AutoFitColumns = false;
			this.tree.UseHierachicSelection = true;
			// 
			// colTopBit
			// 
			this.colTopBit.Active = false;
			this.colTopBit.Caption = "";
			this.colTopBit.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.colTopBit.Name = "colTopBit";
			this.colTopBit.Sortable = false;
			// 
			// colCallingBranchPercent
			// 
			this.colCallingBranchPercent.Caption = "%";
			this.colCallingBranchPercent.Name = "colCallingBranchPercent";
			this.colCallingBranchPercent.Width = 400;
			// 
			// prefixColumn
			// 
			this.prefixColumn.Caption = TraceViewer.StringTable.ReadString(33642);
			this.prefixColumn.Name = TraceViewer.StringTable.ReadString(39549);
			this.prefixColumn.Width = 18;
			// 
			// colCallingBranchExecTime
			// 
			this.colCallingBranchExecTime.Caption = TraceViewer.StringTable.ReadString(83783);
			this.colCallingBranchExecTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colCallingBranchExecTime.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(83838))));
			this.colCallingBranchExecTime.Name = TraceViewer.StringTable.ReadString(83897);
			this.colCallingBranchExecTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colCallingBranchExecTime.Width = 30;
			// 
			// colCallingBranchExecTimeRelative
			// 
			this.colCallingBranchExecTimeRelative.Caption = TraceViewer.StringTable.ReadString(79844);
			this.colCallingBranchExecTimeRelative.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colCallingBranchExecTimeRelative.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(79903))));
			this.colCallingBranchExecTimeRelative.Name = TraceViewer.StringTable.ReadString(79966);
			this.colCallingBranchExecTimeRelative.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colCallingBranchExecTimeRelative.Width = 30;
			// 
			// colTotalExecTime
			// 
			this.colTotalExecTime.Caption = TraceViewer.StringTable.ReadString(80125);
			this.colTotalExecTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colTotalExecTime.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(80162))));
			this.colTotalExecTime.Name = TraceViewer.StringTable.ReadString(40033);
			this.colTotalExecTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colTotalExecTime.Width = 140;
			// 
			// colTotalExecTimePercent
			// 
			this.colTotalExecTimePercent.Caption = TraceViewer.StringTable.ReadString(65941);
			this.colTotalExecTimePercent.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colTotalExecTimePercent.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(80217))));
			this.colTotalExecTimePercent.Name = TraceViewer.StringTable.ReadString(40251);
			this.colTotalExecTimePercent.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colTotalExecTimePercent.Width = 140;
			// 
			// colSelfTimePeakExecTime
			// 
			this.colSelfTimePeakExecTime.Caption = TraceViewer.StringTable.ReadString(66255);
			this.colSelfTimePeakExecTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colSelfTimePeakExecTime.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(80268))));
			this.colSelfTimePeakExecTime.Name = TraceViewer.StringTable.ReadString(41978);
			this.colSelfTimePeakExecTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colSelfTimePeakExecTime.Width = 140;
			// 
			// colSelfTimePeakExecTimePercent
			// 
			this.colSelfTimePeakExecTimePercent.Caption = TraceViewer.StringTable.ReadString(66444);
			this.colSelfTimePeakExecTimePercent.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colSelfTimePeakExecTimePercent.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(80327))));
			this.colSelfTimePeakExecTimePercent.Name = TraceViewer.StringTable.ReadString(42133);
			this.colSelfTimePeakExecTimePercent.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colSelfTimePeakExecTimePercent.Width = 140;
			// 
			// callsColumn
			// 
			this.callsColumn.Caption = TraceViewer.StringTable.ReadString(41070);
			this.callsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callsColumn.Name = TraceViewer.StringTable.ReadString(41093);
			// 
			// methodTimeColumn
			// 
			this.methodTimeColumn.Caption = TraceViewer.StringTable.ReadString(74616);
			this.methodTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.methodTimeColumn.Name = TraceViewer.StringTable.ReadString(41216);
			// 
			// ownTimeColumn
			// 
			this.ownTimeColumn.Caption = TraceViewer.StringTable.ReadString(74674);
			this.ownTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.ownTimeColumn.Name = TraceViewer.StringTable.ReadString(41339);
			// 
			// callsPercentColumn
			// 
			this.callsPercentColumn.Caption = TraceViewer.StringTable.ReadString(83944);
			this.callsPercentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callsPercentColumn.Name = TraceViewer.StringTable.ReadString(41407);
			this.callsPercentColumn.Sortable = false;
			// 
			// methodTimePercentColumn
			// 
			this.methodTimePercentColumn.Caption = TraceViewer.StringTable.ReadString(81228);
			this.methodTimePercentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.methodTimePercentColumn.Name = TraceViewer.StringTable.ReadString(41578);
			this.methodTimePercentColumn.Sortable = false;
			// 
			// ownTimePercentColumn
			// 
			this.ownTimePercentColumn.Caption = TraceViewer.StringTable.ReadString(81269);
			this.ownTimePercentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.ownTimePercentColumn.Name = TraceViewer.StringTable.ReadString(41753);
			this.ownTimePercentColumn.Sortable = false;
			// 
			// columnExecTimeReference
			// 
			this.columnExecTimeReference.Active = false;
			this.columnExecTimeReference.Caption = "columnExec";
			this.columnExecTimeReference.Name = "obbCorBackuColumnExecTimeReference";
			this.columnExecTimeReference.Sortable = false;
			// 
			// ValueColumn
			// 
			this.ValueColumn.Active = false;
			this.ValueColumn.Caption = TraceViewer.StringTable.ReadString(31516);
			this.ValueColumn.Name = TraceViewer.StringTable.ReadString(42184);
			// 
			// callingBranchRowBinding
			// 
			this.callingBranchRowBinding.Name = "callingBranchRowBinding";
			this.callingBranchRowBinding.Style.BackColor = System.Drawing.Color.LightGray;
			// 
			// mRowBinding
			// 
			objectCellBinding1.Column = this.treeListColumnSelector;
			objectCellBinding1.Style.BackColor = System.Drawing.Color.LightGray;
			objectCellBinding1.Style.BorderColor = System.Drawing.Color.LightGray;
			objectCellBinding1.Style.ForeColor = System.Drawing.Color.LightGray;
			objectCellBinding2.Column = this.colCallingBranchSelected;
			objectCellBinding2.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding2.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding3.Column = this.colFunctionName;
			objectCellBinding3.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding3.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding4.Column = this.colCodeFilePath;
			objectCellBinding4.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding4.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding5.Column = this.colCodeFilePath;
			objectCellBinding5.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding5.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding6.Column = this.colBranchCallCount;
			objectCellBinding6.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding6.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding7.Column = this.colBranchExecTime;
			objectCellBinding7.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding7.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding8.Column = this.colBranchExecTimeRelative;
			objectCellBinding8.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding8.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding9.Column = this.colBefore;
			objectCellBinding9.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding9.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding10.Column = this.colRecursive;
			objectCellBinding10.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding10.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding11.Column = this.colBranchLevel;
			objectCellBinding11.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding11.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding12.Column = this.colFilePath;
			objectCellBinding12.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding12.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding13.Column = this.colExecTime;
			objectCellBinding13.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding13.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding14.Column = this.colExecTimeRelative;
			objectCellBinding14.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding14.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding15.Column = this.colSelfTime;
			objectCellBinding15.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding15.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding16.Column = this.colSelfTimeRelative;
			objectCellBinding16.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding16.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding17.Column = this.NameColumn;
			objectCellBinding17.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding17.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding18.Column = this.colColumnExecTime;
			objectCellBinding19.Column = this.colColumnExecTimeRelative;
			objectCellBinding20.Column = this.colPeakExecTime;
			objectCellBinding20.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding20.Style.ForeColor = System.Drawing.Color.Blue;
			this.mRowBinding.CellBindings.Add(objectCellBinding1);
			this.mRowBinding.CellBindings.Add(objectCellBinding2);
			this.mRowBinding.CellBindings.Add(objectCellBinding3);
			this.mRowBinding.CellBindings.Add(objectCellBinding4);
			this.mRowBinding.CellBindings.Add(objectCellBinding5);
			this.mRowBinding.CellBindings.Add(objectCellBinding6);
			this.mRowBinding.CellBindings.Add(objectCellBinding7);
			this.mRowBinding.CellBindings.Add(objectCellBinding8);
			this.mRowBinding.CellBindings.Add(objectCellBinding9);
			this.mRowBinding.CellBindings.Add(objectCellBinding10);
			this.mRowBinding.CellBindings.Add(objectCellBinding11);
			this.mRowBinding.CellBindings.Add(objectCellBinding12);
			this.mRowBinding.CellBindings.Add(objectCellBinding13);
			this.mRowBinding.CellBindings.Add(objectCellBinding14);
			this.mRowBinding.CellBindings.Add(objectCellBinding15);
			this.mRowBinding.CellBindings.Add(objectCellBinding16);
			this.mRowBinding.CellBindings.Add(objectCellBinding17);
			this.mRowBinding.CellBindings.Add(objectCellBinding18);
			this.mRowBinding.CellBindings.Add(objectCellBinding19);
			this.mRowBinding.CellBindings.Add(objectCellBinding20);
			this.mRowBinding.Name = "mRowBinding";
			this.mRowBinding.Style.BackColor = System.Drawing.Color.Yellow;
			this.mRowBinding.Style.ForeColor = System.Drawing.Color.Blue;
			// 
			// toolStrip
			// 
			this.toolStrip.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.mFunctionNameFilterTextBox,
            this.ShowAllButton,
            this.markFilterButton,
            this.optionOneButton,
            this.classFilterButton,
            this.toolStripSeparator1,
            this.bookmarkBackward,
            this.mBranchLevelDropDownButton,
            this.clearBookmarks,
            this.toolStripSeparator2,
            this.toggleNodeButton,
            this.copyButton,
            this.exportButton,
            this.refreshButton,
            this.editCommentButton,
            this.toolStripSeparator3,
            this.excludeFunctionButton,
            this.CollapseAllButton,
            this.expandAllButton,
            this.toolStripSeparator4,
            this.resetColumnToDefaultButton,
            this.callerCalleeButton,
            this.showInCallStackView,
            this.traceHistoryButton,
            this.mSearchLabel,
            this.mSearchMethodTextBox,
            this.toolStripSeparator5,
            this.mFindActiveMethodnameButton});
			this.toolStrip.Location = new System.Drawing.Point(3, 0);
			this.toolStrip.Name = "mToolStrip";
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip.Size = new System.Drawing.Size(1430, 25);
			this.toolStrip.TabIndex = 21;
			this.toolStrip.Text = "mToolStrip";
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(36, 22);
			this.toolStripLabel1.Text = "Find:";
			// 
			// mFunctionNameFilterTextBox
			// 
			this.mFunctionNameFilterTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mFunctionNameFilterTextBox.Name = "mFunctionNameFilterTextBox";
			this.mFunctionNameFilterTextBox.Size = new System.Drawing.Size(250, 25);
			this.mFunctionNameFilterTextBox.TextChanged += new System.EventHandler(this.OnHighlightTextChanged);
			// 
			// ShowAllButton
			// 
			this.ShowAllButton.CheckOnClick = true;
			this.ShowAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ShowAllButton.Image = TraceViewer.Icons.Search;
			this.ShowAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ShowAllButton.Name = "columnFilterButton";
			this.ShowAllButton.Size = new System.Drawing.Size(23, 22);
			this.ShowAllButton.Text = "Toggle column filter";
			this.ShowAllButton.Click += new System.EventHandler(this.RefreshRows);
			// 
			// markFilterButton
			// 
			this.markFilterButton.Checked = true;
			this.markFilterButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.markFilterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.markFilterButton.Image = ((System.Drawing.Image)(resources.GetObject("markFilterButton.Image")));
			this.markFilterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.markFilterButton.Margin = new System.Windows.Forms.Padding(200, 1, 0, 2);
			this.markFilterButton.Name = "markFilterButton";
			this.markFilterButton.Size = new System.Drawing.Size(23, 22);
			this.markFilterButton.Text = "Toggle filter away non marked functions";
			this.markFilterButton.Click += new System.EventHandler(this.OnToggleOptionThree);
			// 
			// optionOneButton
			// 
			this.optionOneButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.optionOneButton.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(42833))));
			this.optionOneButton.ImageTransparentColor = System.Drawing.Color.White;
			this.optionOneButton.Name = TraceViewer.StringTable.ReadString(42908);
			this.optionOneButton.Size = new System.Drawing.Size(23, 22);
			this.optionOneButton.Text = TraceViewer.StringTable.ReadString(34559);
			this.optionOneButton.Click += new System.EventHandler(this.OnToggleOptionOne);
			// 
			// classFilterButton
			// 
			this.classFilterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.classFilterButton.Image = TraceViewer.Icons.Class;
			this.classFilterButton.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.classFilterButton.Name = TraceViewer.StringTable.ReadString(42971);
			this.classFilterButton.Size = new System.Drawing.Size(23, 22);
			this.classFilterButton.Text = TraceViewer.StringTable.ReadString(43034);
			this.classFilterButton.Click += new System.EventHandler(this.OnToggleOptionTwo);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// bookmarkBackward
			// 
			this.bookmarkBackward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bookmarkBackward.Image = TraceViewer.Icons.navigateBackward1;
			this.bookmarkBackward.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bookmarkBackward.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
			this.bookmarkBackward.Name = "bookmarkBackward";
			this.bookmarkBackward.Size = new System.Drawing.Size(23, 22);
			this.bookmarkBackward.Text = "Previous bookmark";
			this.bookmarkBackward.Click += new System.EventHandler(this.OnFindNextClicked);
			// 
			// mBranchLevelDropDownButton
			// 
			this.mBranchLevelDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mBranchLevelDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mBranchLevelDropDownButton.Name = "mBranchLevelDropDownButton";
			this.mBranchLevelDropDownButton.Size = new System.Drawing.Size(13, 22);
			this.mBranchLevelDropDownButton.Text = "Level 999";
			this.mBranchLevelDropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnBookmarkMenuItemClicked);
			// 
			// clearBookmarks
			// 
			this.clearBookmarks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.clearBookmarks.Image = TraceViewer.Icons.navigateForward1;
			this.clearBookmarks.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.clearBookmarks.Name = "clearBookmarks";
			this.clearBookmarks.Size = new System.Drawing.Size(23, 22);
			this.clearBookmarks.Text = "Clear bookmarks";
			this.clearBookmarks.Click += new System.EventHandler(this.OnSearchFinished);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toggleNodeButton
			// 
			this.toggleNodeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toggleNodeButton.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(77658))));
			this.toggleNodeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toggleNodeButton.Name = TraceViewer.StringTable.ReadString(77729);
			this.toggleNodeButton.Size = new System.Drawing.Size(23, 22);
			this.toggleNodeButton.Text = TraceViewer.StringTable.ReadString(77788);
			this.toggleNodeButton.Click += new System.EventHandler(this.OnToggleSelectedNode);
			// 
			// copyButton
			// 
			this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.copyButton.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(77863))));
			this.copyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.copyButton.Name = TraceViewer.StringTable.ReadString(77938);
			this.copyButton.Size = new System.Drawing.Size(23, 22);
			this.copyButton.Text = TraceViewer.StringTable.ReadString(78001);
			this.copyButton.Click += new System.EventHandler(this.OnCopyClicked);
			// 
			// exportButton
			// 
			this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.exportButton.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(78080))));
			this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.exportButton.Name = TraceViewer.StringTable.ReadString(78147);
			this.exportButton.Size = new System.Drawing.Size(23, 22);
			this.exportButton.Text = TraceViewer.StringTable.ReadString(78202);
			this.exportButton.Click += new System.EventHandler(this.OnExportClicked);
			// 
			// refreshButton
			// 
			this.refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.refreshButton.Image = TraceViewer.Icons.Bookmark_Clear;
			this.refreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.refreshButton.Name = TraceViewer.StringTable.ReadString(78273);
			this.refreshButton.Size = new System.Drawing.Size(23, 22);
			this.refreshButton.Text = TraceViewer.StringTable.ReadString(84028);
			this.refreshButton.Click += new System.EventHandler(this.OnRefreshClicked);
			// 
			// editCommentButton
			// 
			this.editCommentButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editCommentButton.Enabled = false;
			this.editCommentButton.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(84109))));
			this.editCommentButton.ImageTransparentColor = System.Drawing.Color.White;
			this.editCommentButton.Name = TraceViewer.StringTable.ReadString(78413);
			this.editCommentButton.Size = new System.Drawing.Size(23, 22);
			this.editCommentButton.Text = "View/edit comments";
			this.editCommentButton.Click += new System.EventHandler(this.OnEditFirstCell);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// excludeFunctionButton
			// 
			this.excludeFunctionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.excludeFunctionButton.Image = ((System.Drawing.Image)(resources.GetObject(TraceViewer.StringTable.ReadString(58955))));
			this.excludeFunctionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.excludeFunctionButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.excludeFunctionButton.Name = TraceViewer.StringTable.ReadString(59020);
			this.excludeFunctionButton.Size = new System.Drawing.Size(23, 22);
			this.excludeFunctionButton.Text = TraceViewer.StringTable.ReadString(59073);
			this.excludeFunctionButton.Click += new System.EventHandler(this.OnExcludeFunction);
			// 
			// CollapseAllButton
			// 
			this.CollapseAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.CollapseAllButton.Image = TraceViewer.Icons.layerbreakdown;
			this.CollapseAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.CollapseAllButton.Name = "CollapseAllButton";
			this.CollapseAllButton.Size = new System.Drawing.Size(23, 22);
			this.CollapseAllButton.Text = "Show life time history";
			this.CollapseAllButton.Click += new System.EventHandler(this.OnShowCallers);
			// 
			// expandAllButton
			// 
			this.expandAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.expandAllButton.Image = TraceViewer.Icons.cpuchart2;
			this.expandAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.expandAllButton.Name = "expandAllButton";
			this.expandAllButton.Size = new System.Drawing.Size(23, 22);
			this.expandAllButton.Text = "Show function execution time histogram";
			this.expandAllButton.Click += new System.EventHandler(this.OnShowCallees);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = TraceViewer.StringTable.ReadString(5003);
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// resetColumnToDefaultButton
			// 
			this.resetColumnToDefaultButton.Checked = true;
			this.resetColumnToDefaultButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.resetColumnToDefaultButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.resetColumnToDefaultButton.Image = TraceViewer.Icons.Function;
			this.resetColumnToDefaultButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.resetColumnToDefaultButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
			this.resetColumnToDefaultButton.Name = "resetColumnToDefaultButton";
			this.resetColumnToDefaultButton.Size = new System.Drawing.Size(23, 22);
			this.resetColumnToDefaultButton.Text = "Number format";
			this.resetColumnToDefaultButton.Click += new System.EventHandler(this.OnFilterByFunction);
			// 
			// callerCalleeButton
			// 
			this.callerCalleeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.callerCalleeButton.Image = TraceViewer.Icons.Caller_Callee;
			this.callerCalleeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.callerCalleeButton.Name = TraceViewer.StringTable.ReadString(59398);
			this.callerCalleeButton.Size = new System.Drawing.Size(23, 22);
			this.callerCalleeButton.Text = TraceViewer.StringTable.ReadString(59461);
			this.callerCalleeButton.Click += new System.EventHandler(this.OnRerunSearch);
			// 
			// showInCallStackView
			// 
			this.showInCallStackView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.showInCallStackView.Image = TraceViewer.Icons.CallStackView;
			this.showInCallStackView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.showInCallStackView.Name = "showInCallStackView";
			this.showInCallStackView.Size = new System.Drawing.Size(23, 22);
			this.showInCallStackView.Text = "Call Stack View";
			this.showInCallStackView.Click += new System.EventHandler(this.OnRefreshSelectedFunction);
			// 
			// traceHistoryButton
			// 
			this.traceHistoryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.traceHistoryButton.Image = TraceViewer.Icons.trace_history;
			this.traceHistoryButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.traceHistoryButton.Name = "traceHistoryButton";
			this.traceHistoryButton.Size = new System.Drawing.Size(23, 22);
			this.traceHistoryButton.Text = "Show Branch History";
			this.traceHistoryButton.Click += new System.EventHandler(this.OnRefreshFunctionList);
			// 
			// colData
			// 
			this.colData.Active = false;
			this.colData.Caption = "ColDatacol";
			this.colData.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.colData.Name = "colData";
			this.colData.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.colData.Width = 86;
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = TraceViewer.StringTable.ReadString(71355);
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// mSearchLabel
			// 
			this.mSearchLabel.Margin = new System.Windows.Forms.Padding(200, 1, 0, 2);
			this.mSearchLabel.Name = "mSearchLabel";
			this.mSearchLabel.Size = new System.Drawing.Size(41, 22);
			this.mSearchLabel.Text = "Search:";
			this.mSearchLabel.ToolTipText = "Search Method Name";
			// 
			// mSearchMethodTextBox
			// 
			this.mSearchMethodTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mSearchMethodTextBox.Name = "mSearchMethodTextBox";
			this.mSearchMethodTextBox.Size = new System.Drawing.Size(150, 25);
			this.mSearchMethodTextBox.ToolTipText = "Search Method Name";
			// 
			// mFindActiveMethodnameButton
			// 
			this.mFindActiveMethodnameButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mFindActiveMethodnameButton.Image = ((System.Drawing.Image)(resources.GetObject("bookmarkForward.Image")));
			this.mFindActiveMethodnameButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mFindActiveMethodnameButton.Name = "mFindActiveMethodnameButton";
			this.mFindActiveMethodnameButton.Size = new System.Drawing.Size(23, 22);
			this.mFindActiveMethodnameButton.Text = "Search Method Name";
			this.mFindActiveMethodnameButton.Click += new System.EventHandler(this.mFindActiveMethodnameButton_Click);
			// 
			// FunctionView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1630, 568);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.menuStrip);
			this.HideOnClose = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "FunctionView";
			this.TabText = "Function List";
			this.Text = "Function List";
			this.Load += new System.EventHandler(this.UpdateToolbarState);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.columnContextMenu.ResumeLayout(false);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.toolStripContainer.ContentPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.PerformLayout();
			this.toolStripContainer.ResumeLayout(false);
			this.toolStripContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		
		#endregion
	}
}
