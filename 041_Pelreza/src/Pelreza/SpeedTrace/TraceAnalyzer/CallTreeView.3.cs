/*
 * Builds this docked window's menus, toolbar, context menus, split layout, tree columns and row
 * styles.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Infralution.Controls.VirtualTree;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallTreeView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Layout stays suspended until every control is configured, then resumes once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CallTreeView));
            ObjectCellBinding normalCell1 = new ObjectCellBinding();
            ObjectCellBinding normalCell2 = new ObjectCellBinding();
            ObjectCellBinding normalCell3 = new ObjectCellBinding();
            ObjectCellBinding normalCell4 = new ObjectCellBinding();
            ObjectCellBinding normalCell5 = new ObjectCellBinding();
            ObjectCellBinding normalCell6 = new ObjectCellBinding();
            ObjectCellBinding normalCell7 = new ObjectCellBinding();
            ObjectCellBinding normalCell8 = new ObjectCellBinding();
            ObjectCellBinding normalCell9 = new ObjectCellBinding();
            ObjectCellBinding normalCell10 = new ObjectCellBinding();
            ObjectCellBinding normalCell11 = new ObjectCellBinding();
            ObjectCellBinding normalCell12 = new ObjectCellBinding();
            ObjectCellBinding normalCell13 = new ObjectCellBinding();
            ObjectCellBinding normalCell14 = new ObjectCellBinding();
            ObjectCellBinding normalCell15 = new ObjectCellBinding();
            ObjectCellBinding normalCell16 = new ObjectCellBinding();
            ObjectCellBinding normalCell17 = new ObjectCellBinding();
            ObjectCellBinding normalCell18 = new ObjectCellBinding();
            ObjectCellBinding normalCell19 = new ObjectCellBinding();
            ObjectCellBinding normalCell20 = new ObjectCellBinding();
            ObjectCellBinding normalCell21 = new ObjectCellBinding();
            ObjectCellBinding normalCell22 = new ObjectCellBinding();
            ObjectCellBinding normalCell23 = new ObjectCellBinding();
            ObjectCellBinding markedCell1 = new ObjectCellBinding();
            ObjectCellBinding markedCell2 = new ObjectCellBinding();
            ObjectCellBinding markedCell3 = new ObjectCellBinding();
            ObjectCellBinding markedCell4 = new ObjectCellBinding();
            ObjectCellBinding markedCell5 = new ObjectCellBinding();
            ObjectCellBinding markedCell6 = new ObjectCellBinding();
            ObjectCellBinding markedCell7 = new ObjectCellBinding();
            ObjectCellBinding markedCell8 = new ObjectCellBinding();
            ObjectCellBinding markedCell9 = new ObjectCellBinding();
            ObjectCellBinding markedCell10 = new ObjectCellBinding();
            ObjectCellBinding markedCell11 = new ObjectCellBinding();
            ObjectCellBinding markedCell12 = new ObjectCellBinding();
            ObjectCellBinding markedCell13 = new ObjectCellBinding();
            ObjectCellBinding markedCell14 = new ObjectCellBinding();
            ObjectCellBinding markedCell15 = new ObjectCellBinding();
            ObjectCellBinding markedCell16 = new ObjectCellBinding();
            ObjectCellBinding markedCell17 = new ObjectCellBinding();
            ObjectCellBinding markedCell18 = new ObjectCellBinding();
            ObjectCellBinding markedCell19 = new ObjectCellBinding();
            ObjectCellBinding markedCell20 = new ObjectCellBinding();
            ObjectCellBinding markedCell21 = new ObjectCellBinding();
            ObjectCellBinding markedCell22 = new ObjectCellBinding();
            ObjectCellBinding markedCell23 = new ObjectCellBinding();
            this.endTimeColumn = new Column();
            this.selfPercentColumn = new Column();
            this.statusLabel = new System.Windows.Forms.Label();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.contextPropertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarZoomInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.showSummaryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.maxDepthMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextSortMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextFilterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.themeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.showIconsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.printPreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.sortAscendingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.exportButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.expandButton2 = new System.Windows.Forms.ToolStripButton();
            this.backButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.detailsButton = new System.Windows.Forms.ToolStripButton();
            this.clearButton = new System.Windows.Forms.ToolStripButton();
            this.nextButton = new System.Windows.Forms.ToolStripButton();
            this.expandButton = new System.Windows.Forms.ToolStripButton();
            this.collapseButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.copyButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshButton = new System.Windows.Forms.ToolStripButton();
            this.zoomInButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.helpButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tooltipButton = new System.Windows.Forms.ToolStripButton();
            this.filterButton = new System.Windows.Forms.ToolStripButton();
            this.iconButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.columnsButton = new System.Windows.Forms.ToolStripButton();
            this.settingsButton = new System.Windows.Forms.ToolStripButton();
            this.pageSetupButton = new System.Windows.Forms.ToolStripButton();
            this.pinButton = new System.Windows.Forms.ToolStripButton();
            this.nodeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandAllMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarRefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.pageSetupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextShowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextExpandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.contextCollapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarPrintMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.contextFindMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextGoToMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ungroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.contextResetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.collapseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarSearchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showTooltipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandChildrenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarExpandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarCollapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarColumnsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.locateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.okMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.expandAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.applyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.profileState = new FilterState();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.callTree = new CellWidgetFactory();
            this.minTimeColumn2 = new Column();
            this.editableColumn = new Column();
            this.memoryColumn2 = new Column();
            this.selfTimeColumn = new Column();
            this.statusColumn = new Column();
            this.averageTimeColumn2 = new Column();
            this.calleeColumn = new Column();
            this.fileColumn = new Column();
            this.lineColumn2 = new Column();
            this.inclusiveTimeColumn = new Column();
            this.nameColumn = new Column();
            this.gcColumn = new Column();
            this.cpuColumn = new Column();
            this.jitTimeColumn = new Column();
            this.minTimeColumn = new Column();
            this.depthColumn = new Column();
            this.callCountColumn = new Column();
            this.frameColumn = new Column();
            this.gcTimeColumn = new Column();
            this.networkTimeColumn = new Column();
            this.callerColumn = new Column();
            this.exclusiveTimeColumn = new Column();
            this.callCountColumn2 = new Column();
            this.percentColumn = new Column();
            this.moduleColumn = new Column();
            this.averageTimeColumn = new Column();
            this.grossTimeColumn = new Column();
            this.firstCallColumn = new Column();
            this.uniqueCountColumn = new Column();
            this.graphicsColumnB = new Column();
            this.lastCallColumn = new Column();
            this.childCountColumn = new Column();
            this.allocationColumn = new Column();
            this.lineColumn = new Column();
            this.parentCountColumn = new Column();
            this.exceptionColumn = new Column();
            this.memoryColumn = new Column();
            this.idColumn = new Column();
            this.lockColumn = new Column();
            this.childRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.groupRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.depthSpinner = new System.Windows.Forms.NumericUpDown();
            this.mainMenu.SuspendLayout();
            this.columnContextMenu.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.nodeContextMenu.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.callTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.depthSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // endTimeColumn
            // 
            this.endTimeColumn.Caption = "Rate";
            this.endTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.endTimeColumn.Name = "endTimeColumn";
            this.endTimeColumn.Sortable = false;
            this.endTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.endTimeColumn.Width = 86;
            // 
            // selfPercentColumn
            // 
            this.selfPercentColumn.Caption = "Cnt";
            this.selfPercentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.selfPercentColumn.MinWidth = 18;
            this.selfPercentColumn.Name = "cnt";
            this.selfPercentColumn.Resizable = false;
            this.selfPercentColumn.Sortable = false;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(3, 7);
            this.statusLabel.Name = "label1";
            this.statusLabel.Size = new System.Drawing.Size(104, 13);
            this.statusLabel.TabIndex = 10;
            this.statusLabel.Text = "Call Depth Cutoff at";
            // 
            // tooltip
            // 
            this.tooltip.SetToolTip(this.statusLabel, "Number of subtree calls");
            this.tooltip.ToolTipTitle = "Legend";
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextPropertiesMenuItem,
            this.maxDepthMenuItem,
            this.themeMenuItem});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "menuStrip2";
            this.mainMenu.Size = new System.Drawing.Size(1018, 24);
            this.mainMenu.TabIndex = 15;
            this.mainMenu.Text = "menuStrip2";
            this.mainMenu.Visible = false;
            // 
            // contextPropertiesMenuItem
            // 
            this.contextPropertiesMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarZoomInMenuItem,
            this.refreshMenuItem,
            this.filterMenuItem,
            this.toolbarSeparator3,
            this.toolbarCopyMenuItem,
            this.toolbarSeparator5,
            this.showSummaryMenuItem});
            this.contextPropertiesMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.contextPropertiesMenuItem.MergeIndex = 1;
            this.contextPropertiesMenuItem.Name = "findToolStripMenuItem";
            this.contextPropertiesMenuItem.Size = new System.Drawing.Size(43, 20);
            this.contextPropertiesMenuItem.Text = "Find";
            // 
            // toolbarZoomInMenuItem
            // 
            this.toolbarZoomInMenuItem.Image = Icons.SearchFunction;
            this.toolbarZoomInMenuItem.Name = "functionToolStripMenuItem";
            this.toolbarZoomInMenuItem.ShortcutKeyDisplayString = "Ctrl+F";
            this.toolbarZoomInMenuItem.Size = new System.Drawing.Size(255, 22);
            this.toolbarZoomInMenuItem.Text = "Function...";
            this.toolbarZoomInMenuItem.Click += new System.EventHandler(this.HandleDetailsClick);
            // 
            // refreshMenuItem
            // 
            this.refreshMenuItem.Image = Icons.FindNext;
            this.refreshMenuItem.Name = "findNextToolStripMenuItem";
            this.refreshMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.refreshMenuItem.Size = new System.Drawing.Size(255, 22);
            this.refreshMenuItem.Text = "Find Next";
            this.refreshMenuItem.Click += new System.EventHandler(this.ShowSourceWarning);
            // 
            // filterMenuItem
            // 
            this.filterMenuItem.Image = Icons.FindPrevious;
            this.filterMenuItem.Name = "findPreviousToolStripMenuItem";
            this.filterMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3)));
            this.filterMenuItem.Size = new System.Drawing.Size(255, 22);
            this.filterMenuItem.Text = "Find Previous";
            this.filterMenuItem.Click += new System.EventHandler(this.ShowSourceMissing);
            // 
            // toolbarSeparator3
            // 
            this.toolbarSeparator3.Name = "toolStripSeparator5";
            this.toolbarSeparator3.Size = new System.Drawing.Size(252, 6);
            // 
            // toolbarCopyMenuItem
            // 
            this.toolbarCopyMenuItem.Name = "gotolineToolStripMenuItem";
            this.toolbarCopyMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control)));
            this.toolbarCopyMenuItem.Size = new System.Drawing.Size(255, 22);
            this.toolbarCopyMenuItem.Text = "Go To Line...";
            this.toolbarCopyMenuItem.Click += new System.EventHandler(this.OnGoToItemCommand);
            // 
            // toolbarSeparator5
            // 
            this.toolbarSeparator5.Name = "toolStripSeparator6";
            this.toolbarSeparator5.Size = new System.Drawing.Size(252, 6);
            // 
            // showSummaryMenuItem
            // 
            this.showSummaryMenuItem.Image = Icons.FindExceptions;
            this.showSummaryMenuItem.Name = "findUnfoldedDuringCutoffToolStripMenuItem";
            this.showSummaryMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.X)));
            this.showSummaryMenuItem.Size = new System.Drawing.Size(255, 22);
            this.showSummaryMenuItem.Text = "Find Unfolded During Global Cutoff";
            this.showSummaryMenuItem.Click += new System.EventHandler(this.OnApplyDefaultFilter);
            // 
            // maxDepthMenuItem
            // 
            this.maxDepthMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterMenuItem2,
            this.toolbarSeparator1});
            this.maxDepthMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.maxDepthMenuItem.MergeIndex = 2;
            this.maxDepthMenuItem.Name = "filterToolStripMenuItem";
            this.maxDepthMenuItem.Size = new System.Drawing.Size(44, 20);
            this.maxDepthMenuItem.Text = "Filter";
            this.maxDepthMenuItem.Click += new System.EventHandler(this.OnOpenHelpPageTwo);
            // 
            // filterMenuItem2
            // 
            this.filterMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextSortMenuItem,
            this.contextFilterMenuItem,
            this.menuSeparator2,
            this.refreshMenuItem2});
            this.filterMenuItem2.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.filterMenuItem2.MergeIndex = 0;
            this.filterMenuItem2.Name = "addColumnToolStripMenuItem";
            this.filterMenuItem2.Size = new System.Drawing.Size(130, 22);
            this.filterMenuItem2.Text = "Add Column";
            // 
            // contextSortMenuItem
            // 
            this.contextSortMenuItem.Image = Icons.CustomizeFilterColumns;
            this.contextSortMenuItem.Name = "filterColumnToolStripMenuItem";
            this.contextSortMenuItem.Size = new System.Drawing.Size(210, 22);
            this.contextSortMenuItem.Text = "Customize Filter Columns...";
            this.contextSortMenuItem.Click += new System.EventHandler(this.OnClearFilter);
            // 
            // contextFilterMenuItem
            // 
            this.contextFilterMenuItem.Image = Icons.CustomizeDataColumn;
            this.contextFilterMenuItem.Name = "dataColumnToolStripMenuItem";
            this.contextFilterMenuItem.Size = new System.Drawing.Size(210, 22);
            this.contextFilterMenuItem.Text = "Customize Data Columns...";
            this.contextFilterMenuItem.Click += new System.EventHandler(this.ShowColumnCustomizer);
            // 
            // menuSeparator2
            // 
            this.menuSeparator2.Name = "toolStripSeparator1";
            this.menuSeparator2.Size = new System.Drawing.Size(207, 6);
            // 
            // refreshMenuItem2
            // 
            this.refreshMenuItem2.Name = "filterToolStripMenuItem1";
            this.refreshMenuItem2.Size = new System.Drawing.Size(210, 22);
            this.refreshMenuItem2.Text = "attribute1";
            this.refreshMenuItem2.Click += new System.EventHandler(this.RestoreLayoutConfig);
            // 
            // toolbarSeparator1
            // 
            this.toolbarSeparator1.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolbarSeparator1.MergeIndex = 1;
            this.toolbarSeparator1.Name = "toolStripSeparator2";
            this.toolbarSeparator1.Size = new System.Drawing.Size(127, 6);
            // 
            // themeMenuItem
            // 
            this.themeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarSeparator4,
            this.showIconsMenuItem});
            this.themeMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.themeMenuItem.MergeIndex = 3;
            this.themeMenuItem.Name = "windowToolStripMenuItem";
            this.themeMenuItem.Size = new System.Drawing.Size(48, 20);
            this.themeMenuItem.Text = "Help";
            this.themeMenuItem.Click += new System.EventHandler(this.OnOpenHelpPageOne);
            // 
            // toolbarSeparator4
            // 
            this.toolbarSeparator4.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.toolbarSeparator4.Name = "toolStripSeparator3";
            this.toolbarSeparator4.Size = new System.Drawing.Size(156, 6);
            // 
            // showIconsMenuItem
            // 
            this.showIconsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyMenuItem,
            this.menuSeparator3,
            this.printPreviewMenuItem});
            this.showIconsMenuItem.MergeIndex = 0;
            this.showIconsMenuItem.Name = "ToolTipsToolStripMenuItem";
            this.showIconsMenuItem.Size = new System.Drawing.Size(159, 22);
            this.showIconsMenuItem.Text = "ToolTips";
            this.showIconsMenuItem.Visible = false;
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Name = "showThreadInformtaionToolStripMenuItem";
            this.copyMenuItem.Size = new System.Drawing.Size(232, 22);
            this.copyMenuItem.Text = "Show fast Tooltips";
            this.copyMenuItem.Click += new System.EventHandler(this.OnResetClicked);
            // 
            // menuSeparator3
            // 
            this.menuSeparator3.Name = "toolStripSeparator7";
            this.menuSeparator3.Size = new System.Drawing.Size(229, 6);
            // 
            // printPreviewMenuItem
            // 
            this.printPreviewMenuItem.Name = "testTooltipsToolStripMenuItem";
            this.printPreviewMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.T)));
            this.printPreviewMenuItem.Size = new System.Drawing.Size(232, 22);
            this.printPreviewMenuItem.Text = "Test Tooltips...";
            this.printPreviewMenuItem.Click += new System.EventHandler(this.OnMergeToggled);
            // 
            // columnContextMenu
            // 
            this.columnContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sortAscendingMenuItem});
            this.columnContextMenu.Name = "reportTreeContext";
            this.columnContextMenu.Size = new System.Drawing.Size(119, 26);
            // 
            // sortAscendingMenuItem
            // 
            this.sortAscendingMenuItem.Image = Icons.DeleteIcon;
            this.sortAscendingMenuItem.Name = "DeleteButton";
            this.sortAscendingMenuItem.Size = new System.Drawing.Size(118, 22);
            this.sortAscendingMenuItem.Text = "Delete---";
            // 
            // viewDropDownButton
            // 
            this.viewDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.viewDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.viewDropDownButton.Name = "toolStripDropDownButton1";
            this.viewDropDownButton.Size = new System.Drawing.Size(13, 22);
            this.viewDropDownButton.Text = "&Tool";
            this.viewDropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnRecentProfileClicked);
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportButton,
            this.toolStripSeparator6,
            this.expandButton2,
            this.viewDropDownButton,
            this.backButton,
            this.toolStripSeparator1,
            this.detailsButton,
            this.clearButton,
            this.nextButton,
            this.expandButton,
            this.collapseButton,
            this.toolStripSeparator2,
            this.zoomOutButton,
            this.copyButton,
            this.toolStripSeparator3,
            this.refreshButton,
            this.zoomInButton,
            this.toolStripSeparator8,
            this.helpButton,
            this.toolStripSeparator7,
            this.tooltipButton,
            this.filterButton,
            this.iconButton,
            this.toolStripSeparator5,
            this.columnsButton,
            this.settingsButton,
            this.pageSetupButton,
            this.pinButton});
            this.toolStrip.Location = new System.Drawing.Point(4, 0);
            this.toolStrip.Name = "callTreeToolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(584, 25);
            this.toolStrip.TabIndex = 14;
            // 
            // exportButton
            // 
            this.exportButton.CheckOnClick = true;
            this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportButton.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripButton24.Image")));
            this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportButton.Name = "ToolStripButton24";
            this.exportButton.Size = new System.Drawing.Size(23, 22);
            this.exportButton.Text = "&Expand";
            this.exportButton.Click += new System.EventHandler(this.OnRefreshRows);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "ToolStripSeparator13";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // expandButton2
            // 
            this.expandButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.expandButton2.Image = Icons.navigateBackward1;
            this.expandButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.expandButton2.Name = "ToolStripButton22";
            this.expandButton2.Size = new System.Drawing.Size(23, 22);
            this.expandButton2.Text = "&Back";
            this.expandButton2.Click += new System.EventHandler(this.OnOpenProfile);
            // 
            // backButton
            // 
            this.backButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.backButton.Image = Icons.navigateForward1;
            this.backButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.backButton.Name = "ToolStripButton23";
            this.backButton.Size = new System.Drawing.Size(23, 22);
            this.backButton.Text = "&Forward";
            this.backButton.Click += new System.EventHandler(this.OnOpenLatestProfile);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator9";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // detailsButton
            // 
            this.detailsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.detailsButton.Enabled = false;
            this.detailsButton.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripButton26.Image")));
            this.detailsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.detailsButton.Name = "ToolStripButton26";
            this.detailsButton.Size = new System.Drawing.Size(23, 22);
            this.detailsButton.Text = "&Pause";
            this.detailsButton.Click += new System.EventHandler(this.OnSelectedItemActivated);
            // 
            // clearButton
            // 
            this.clearButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clearButton.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripButton27.Image")));
            this.clearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearButton.Name = "ToolStripButton27";
            this.clearButton.Size = new System.Drawing.Size(23, 22);
            this.clearButton.Text = "St&op";
            this.clearButton.Click += new System.EventHandler(this.OnExpandAll);
            // 
            // nextButton
            // 
            this.nextButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.nextButton.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripButton28.Image")));
            this.nextButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.nextButton.Name = "ToolStripButton28";
            this.nextButton.Size = new System.Drawing.Size(23, 22);
            this.nextButton.Text = "Export data to .Csv";
            this.nextButton.Click += new System.EventHandler(this.OnCollapseAll);
            // 
            // expandButton
            // 
            this.expandButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.expandButton.Image = Icons.Bookmark_Clear;
            this.expandButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.expandButton.Name = "ToolBarButtonRemoveBookmarks";
            this.expandButton.Size = new System.Drawing.Size(23, 22);
            this.expandButton.Text = "Remove Bookmarks";
            this.expandButton.Click += new System.EventHandler(this.OnExpandSelected);
            // 
            // collapseButton
            // 
            this.collapseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.collapseButton.Enabled = false;
            this.collapseButton.Image = Icons.comment1;
            this.collapseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.collapseButton.Name = "ToolBarButtonShowComments";
            this.collapseButton.Size = new System.Drawing.Size(23, 22);
            this.collapseButton.Text = "Show Comments";
            this.collapseButton.Click += new System.EventHandler(this.BeginEditFocusedRow);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "ToolStripSeparator14";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomOutButton.Enabled = false;
            this.zoomOutButton.Image = Icons.GoToParent;
            this.zoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomOutButton.Name = "ToolStripButton7";
            this.zoomOutButton.Size = new System.Drawing.Size(23, 22);
            this.zoomOutButton.Text = "&Go To Parent";
            this.zoomOutButton.Click += new System.EventHandler(this.OnCollapseSelected);
            // 
            // copyButton
            // 
            this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyButton.Enabled = false;
            this.copyButton.Image = Icons.LastCallOfBranch;
            this.copyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyButton.Name = "ToolStripButton34";
            this.copyButton.Size = new System.Drawing.Size(23, 22);
            this.copyButton.Text = "Last Call Of Branch";
            this.copyButton.Click += new System.EventHandler(this.OnSelectLastDescendantClicked);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "ToolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // refreshButton
            // 
            this.refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshButton.Enabled = false;
            this.refreshButton.Image = Icons.GoToPreviousNode;
            this.refreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshButton.Name = "ToolStripButton17";
            this.refreshButton.Size = new System.Drawing.Size(23, 22);
            this.refreshButton.Text = "Go To Previous Node";
            this.refreshButton.Click += new System.EventHandler(this.OnSelectPreviousSiblingClicked);
            // 
            // zoomInButton
            // 
            this.zoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomInButton.Enabled = false;
            this.zoomInButton.Image = Icons.GoToNextNode;
            this.zoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomInButton.Name = "ToolStripButton29";
            this.zoomInButton.Size = new System.Drawing.Size(23, 22);
            this.zoomInButton.Text = "Go To Next Node";
            this.zoomInButton.Click += new System.EventHandler(this.OnSelectNextSiblingClicked);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.toolStripSeparator8.Name = "ToolStripSeparator7";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // helpButton
            // 
            this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpButton.Enabled = false;
            this.helpButton.Image = Icons.callcontribution;
            this.helpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.helpButton.Name = "ToolStripButton3";
            this.helpButton.Size = new System.Drawing.Size(23, 22);
            this.helpButton.Text = "&Contribution";
            this.helpButton.Click += new System.EventHandler(this.OnShowSelectedItemInfo);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.toolStripSeparator7.Name = "ToolStripSeparator5";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // tooltipButton
            // 
            this.tooltipButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tooltipButton.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripButton31.Image")));
            this.tooltipButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tooltipButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.tooltipButton.Name = "ToolStripButton31";
            this.tooltipButton.Size = new System.Drawing.Size(23, 22);
            this.tooltipButton.Text = "Source &code";
            this.tooltipButton.Click += new System.EventHandler(this.OnOpenSourceLocation);
            // 
            // filterButton
            // 
            this.filterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterButton.Image = Icons.layerbreakdown;
            this.filterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterButton.Name = "ToolStripButton33";
            this.filterButton.Size = new System.Drawing.Size(23, 22);
            this.filterButton.Text = "&Layer Breakdown";
            this.filterButton.Click += new System.EventHandler(this.OnCopyItemDetails);
            // 
            // iconButton
            // 
            this.iconButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.iconButton.Image = Icons.cpuchart2;
            this.iconButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iconButton.Name = "ToolStripButton2";
            this.iconButton.Size = new System.Drawing.Size(23, 22);
            this.iconButton.Text = "Process CPU-Load";
            this.iconButton.Click += new System.EventHandler(this.OnFilterByDurationRange);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "ToolStripSeparator12";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // columnsButton
            // 
            this.columnsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.columnsButton.Enabled = false;
            this.columnsButton.Image = Icons.Function;
            this.columnsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.columnsButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.columnsButton.Name = "ToolStripButtonTreeAnalysis";
            this.columnsButton.Size = new System.Drawing.Size(23, 22);
            this.columnsButton.Text = "Function Analysis";
            this.columnsButton.Click += new System.EventHandler(this.OnRefreshTreeCommand);
            // 
            // settingsButton
            // 
            this.settingsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.settingsButton.Enabled = false;
            this.settingsButton.Image = Icons.Caller_Callee;
            this.settingsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.settingsButton.Name = "ToolStripButton32";
            this.settingsButton.Size = new System.Drawing.Size(23, 22);
            this.settingsButton.Text = "Program Breakdown";
            this.settingsButton.Click += new System.EventHandler(this.OnSelectAllCommand);
            // 
            // pageSetupButton
            // 
            this.pageSetupButton.Checked = true;
            this.pageSetupButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pageSetupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pageSetupButton.Enabled = false;
            this.pageSetupButton.Image = Icons.CallStackView;
            this.pageSetupButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pageSetupButton.Name = "ToolStripButtonCallstackDisplay";
            this.pageSetupButton.Size = new System.Drawing.Size(23, 22);
            this.pageSetupButton.Text = "&Callstack View";
            this.pageSetupButton.Click += new System.EventHandler(this.OnIncludeSelectedCommand);
            // 
            // pinButton
            // 
            this.pinButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pinButton.Enabled = false;
            this.pinButton.Image = Icons.trace_history;
            this.pinButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pinButton.Name = "ToolStripButton30";
            this.pinButton.Size = new System.Drawing.Size(23, 22);
            this.pinButton.Text = "Call Trend Analysis";
            this.pinButton.Click += new System.EventHandler(this.OnIncludeSelectedMenu);
            // 
            // nodeContextMenu
            // 
            this.nodeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeMenuItem,
            this.menuSeparator7,
            this.exitMenuItem,
            this.toolStripSeparator4,
            this.pageSetupMenuItem,
            this.printMenuItem,
            this.collapseMenuItem2,
            this.editMenuItem,
            this.menuSeparator6,
            this.collapseAllMenuItem,
            this.menuSeparator1,
            this.toolbarSearchMenuItem,
            this.editMenuItem2,
            this.aboutMenuItem,
            this.menuSeparator8,
            this.expandAllMenuItem,
            this.expandMenuItem2,
            this.menuSeparator9,
            this.applyMenuItem});
            this.nodeContextMenu.Name = "callTreeContext";
            this.nodeContextMenu.Size = new System.Drawing.Size(215, 326);
            this.nodeContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.UpdateMenuState);
            // 
            // closeMenuItem
            // 
            this.closeMenuItem.Image = Icons.callcontribution;
            this.closeMenuItem.Name = "cmxCallee";
            this.closeMenuItem.Size = new System.Drawing.Size(214, 22);
            this.closeMenuItem.Text = "&Calltree Contribution";
            this.closeMenuItem.Click += new System.EventHandler(this.OnShowSelectedItemInfo);
            // 
            // menuSeparator7
            // 
            this.menuSeparator7.Name = "toolStripSeparator4";
            this.menuSeparator7.Size = new System.Drawing.Size(211, 6);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.collapseMenuItem,
            this.expandAllMenuItem2,
            this.exportMenuItem2,
            this.toolbarSeparator2,
            this.toolbarRefreshMenuItem});
            this.exitMenuItem.Image = Icons.AddFilter;
            this.exitMenuItem.Name = "cmxAddFilter";
            this.exitMenuItem.Size = new System.Drawing.Size(214, 22);
            this.exitMenuItem.Text = "Add Thread Filter";
            // 
            // collapseMenuItem
            // 
            this.collapseMenuItem.Name = "cmxFilterInclusiveEverywhere";
            this.collapseMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.E)));
            this.collapseMenuItem.Size = new System.Drawing.Size(279, 22);
            this.collapseMenuItem.Text = "Only Threads of Selected Function Exclusively";
            this.collapseMenuItem.Click += new System.EventHandler(this.OnDisableSelected);
            // 
            // expandAllMenuItem2
            // 
            this.expandAllMenuItem2.Name = "cmxFilterInclusive";
            this.expandAllMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.I)));
            this.expandAllMenuItem2.Size = new System.Drawing.Size(279, 22);
            this.expandAllMenuItem2.Text = "Inclusive Threads of selected Function";
            this.expandAllMenuItem2.Click += new System.EventHandler(this.OnEnableSelected);
            // 
            // exportMenuItem2
            // 
            this.exportMenuItem2.Name = "cmxFilterInstancesOfFunction";
            this.exportMenuItem2.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.exportMenuItem2.Size = new System.Drawing.Size(279, 22);
            this.exportMenuItem2.Text = "Instances of selected Function";
            this.exportMenuItem2.Click += new System.EventHandler(this.OnFilterChangedHandler);
            // 
            // toolbarSeparator2
            // 
            this.toolbarSeparator2.Name = "cmxShowTop20Criteria";
            this.toolbarSeparator2.Size = new System.Drawing.Size(276, 6);
            // 
            // toolbarRefreshMenuItem
            // 
            this.toolbarRefreshMenuItem.Name = "cmxFilterHeighestParalellLevel";
            this.toolbarRefreshMenuItem.Size = new System.Drawing.Size(279, 22);
            this.toolbarRefreshMenuItem.Text = "Highest Parallel Level";
            this.toolbarRefreshMenuItem.Click += new System.EventHandler(this.OnFilterRangeClick);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(211, 6);
            // 
            // pageSetupMenuItem
            // 
            this.pageSetupMenuItem.Name = "cmxNextOccurenceOfHere";
            this.pageSetupMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.pageSetupMenuItem.Size = new System.Drawing.Size(214, 22);
            this.pageSetupMenuItem.Text = "Send +1 Marker to Here";
            this.pageSetupMenuItem.Click += new System.EventHandler(this.ShowNodeDetails);
            // 
            // printMenuItem
            // 
            this.printMenuItem.Name = "cmxBackTotheMarker";
            this.printMenuItem.Size = new System.Drawing.Size(214, 22);
            this.printMenuItem.Text = "Back to +1 Marker";
            this.printMenuItem.Click += new System.EventHandler(this.RestoreSelectionPath);
            // 
            // collapseMenuItem2
            // 
            this.collapseMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextShowMenuItem,
            this.contextExpandMenuItem,
            this.contextCopyMenuItem,
            this.menuSeparator4,
            this.contextCollapseMenuItem,
            this.toolbarPrintMenuItem,
            this.toolbarSeparator6,
            this.contextFindMenuItem,
            this.contextGoToMenuItem});
            this.collapseMenuItem2.Name = "copyToolStripMenuItem";
            this.collapseMenuItem2.Size = new System.Drawing.Size(214, 22);
            this.collapseMenuItem2.Text = "Copy Item";
            // 
            // contextShowMenuItem
            // 
            this.contextShowMenuItem.Name = "cmxCopyFunctionName";
            this.contextShowMenuItem.Size = new System.Drawing.Size(280, 22);
            this.contextShowMenuItem.Text = "Function Name";
            this.contextShowMenuItem.Click += new System.EventHandler(this.CopyItemText);
            // 
            // contextExpandMenuItem
            // 
            this.contextExpandMenuItem.Name = "cmxCopyUnifyingName";
            this.contextExpandMenuItem.Size = new System.Drawing.Size(280, 22);
            this.contextExpandMenuItem.Text = "Unifying Name";
            this.contextExpandMenuItem.Click += new System.EventHandler(this.CopyItemDetails);
            // 
            // contextCopyMenuItem
            // 
            this.contextCopyMenuItem.Name = "cmxCopyMangledName";
            this.contextCopyMenuItem.Size = new System.Drawing.Size(280, 22);
            this.contextCopyMenuItem.Text = "Mangled Name";
            this.contextCopyMenuItem.Click += new System.EventHandler(this.CopySelectedItems);
            // 
            // menuSeparator4
            // 
            this.menuSeparator4.Name = "toolStripSeparator13";
            this.menuSeparator4.Size = new System.Drawing.Size(277, 6);
            // 
            // contextCollapseMenuItem
            // 
            this.contextCollapseMenuItem.Name = "contextCollapseMenuItem";
            this.contextCollapseMenuItem.ShortcutKeyDisplayString = "CTRL+C";
            this.contextCollapseMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.contextCollapseMenuItem.Size = new System.Drawing.Size(280, 22);
            this.contextCollapseMenuItem.Text = "Calltree View";
            this.contextCollapseMenuItem.Click += new System.EventHandler(this.RefreshCallTreeColumns);
            // 
            // toolbarPrintMenuItem
            // 
            this.toolbarPrintMenuItem.Name = "cmxHtml";
            this.toolbarPrintMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control)));
            this.toolbarPrintMenuItem.Size = new System.Drawing.Size(280, 22);
            this.toolbarPrintMenuItem.Text = "Text Table (oridnary)";
            this.toolbarPrintMenuItem.Click += new System.EventHandler(this.RefreshCallTreeRows);
            // 
            // toolbarSeparator6
            // 
            this.toolbarSeparator6.Name = "toolStripSeparator10";
            this.toolbarSeparator6.Size = new System.Drawing.Size(277, 6);
            // 
            // contextFindMenuItem
            // 
            this.contextFindMenuItem.Name = "cmxCopyCallTimelineToClipboard";
            this.contextFindMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.C)));
            this.contextFindMenuItem.Size = new System.Drawing.Size(280, 22);
            this.contextFindMenuItem.Text = "Call-Timeline markers";
            this.contextFindMenuItem.Click += new System.EventHandler(this.RefreshCallTree);
            // 
            // contextGoToMenuItem
            // 
            this.contextGoToMenuItem.Name = "cmxHtmlCallTimelineToClipboard";
            this.contextGoToMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.contextGoToMenuItem.Size = new System.Drawing.Size(280, 22);
            this.contextGoToMenuItem.Text = "Call Timeline Table (Call Sensitive)";
            this.contextGoToMenuItem.Click += new System.EventHandler(this.OnRefreshRequested);
            // 
            // editMenuItem
            // 
            this.editMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandMenuItem,
            this.ungroupMenuItem,
            this.copyMenuItem2,
            this.menuSeparator5,
            this.deleteMenuItem,
            this.cutMenuItem,
            this.toolbarSeparator7,
            this.contextResetMenuItem});
            this.editMenuItem.Name = "cmxBookmarksSubMenu";
            this.editMenuItem.Size = new System.Drawing.Size(214, 22);
            this.editMenuItem.Text = "Bookmark";
            // 
            // expandMenuItem
            // 
            this.expandMenuItem.Image = Icons.bookmark;
            this.expandMenuItem.Name = "cmxBookmark";
            this.expandMenuItem.Size = new System.Drawing.Size(227, 22);
            this.expandMenuItem.Text = "Mark Position of Selected Node";
            this.expandMenuItem.Click += new System.EventHandler(this.MarkSelectedItems);
            // 
            // ungroupMenuItem
            // 
            this.ungroupMenuItem.Image = Icons.RemoveBookmark;
            this.ungroupMenuItem.Name = "cmxRemoveBookmark";
            this.ungroupMenuItem.Size = new System.Drawing.Size(227, 22);
            this.ungroupMenuItem.Text = "Remove selected Bookmark";
            this.ungroupMenuItem.Click += new System.EventHandler(this.UnmarkSelectedItems);
            // 
            // copyMenuItem2
            // 
            this.copyMenuItem2.Image = Icons.Bookmark_Clear;
            this.copyMenuItem2.Name = "cmxRemoveAllBookmarks";
            this.copyMenuItem2.Size = new System.Drawing.Size(227, 22);
            this.copyMenuItem2.Text = "Remove all Bookmarks";
            this.copyMenuItem2.Click += new System.EventHandler(this.ClearMarkedItems);
            // 
            // menuSeparator5
            // 
            this.menuSeparator5.Name = "toolStripSeparator15";
            this.menuSeparator5.Size = new System.Drawing.Size(224, 6);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Image = Icons.Bookmark_Forward;
            this.deleteMenuItem.Name = "cmxForwardToBookmark";
            this.deleteMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.deleteMenuItem.Size = new System.Drawing.Size(227, 22);
            this.deleteMenuItem.Text = "Next Bookmark";
            this.deleteMenuItem.Click += new System.EventHandler(this.SelectNextMarked);
            // 
            // cutMenuItem
            // 
            this.cutMenuItem.Image = Icons.Bookmark_Backward;
            this.cutMenuItem.Name = "cmxBackwardToBookmark";
            this.cutMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Shift)));
            this.cutMenuItem.Size = new System.Drawing.Size(227, 22);
            this.cutMenuItem.Text = "Previous Bookmark";
            this.cutMenuItem.Click += new System.EventHandler(this.SelectPreviousMarked);
            // 
            // toolbarSeparator7
            // 
            this.toolbarSeparator7.Name = "toolStripSeparator14";
            this.toolbarSeparator7.Size = new System.Drawing.Size(224, 6);
            // 
            // contextResetMenuItem
            // 
            this.contextResetMenuItem.Image = Icons.comment1;
            this.contextResetMenuItem.Name = "cmxEditComment";
            this.contextResetMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.contextResetMenuItem.Size = new System.Drawing.Size(227, 22);
            this.contextResetMenuItem.Text = "Edit Comment of Selected";
            this.contextResetMenuItem.Click += new System.EventHandler(this.OnBeginEdit);
            // 
            // menuSeparator6
            // 
            this.menuSeparator6.Name = "toolStripSeparator11";
            this.menuSeparator6.Size = new System.Drawing.Size(211, 6);
            // 
            // collapseAllMenuItem
            // 
            this.collapseAllMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMenuItem});
            this.collapseAllMenuItem.Name = "cmxMarkSelected";
            this.collapseAllMenuItem.Size = new System.Drawing.Size(214, 22);
            this.collapseAllMenuItem.Text = "UserMark";
            // 
            // newMenuItem
            // 
            this.newMenuItem.Name = "cmxMarkSelectedUserMarkGroupName";
            this.newMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.M)));
            this.newMenuItem.Size = new System.Drawing.Size(372, 22);
            this.newMenuItem.Text = "Mark Selected Timeline as ... (User Mark Group Name)";
            this.newMenuItem.Click += new System.EventHandler(this.OnEditNodeClick);
            // 
            // menuSeparator1
            // 
            this.menuSeparator1.Name = "toolStripSeparator12";
            this.menuSeparator1.Size = new System.Drawing.Size(211, 6);
            // 
            // toolbarSearchMenuItem
            // 
            this.toolbarSearchMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showTooltipMenuItem,
            this.expandChildrenMenuItem,
            this.backMenuItem});
            this.toolbarSearchMenuItem.Name = "cmxHierarchyEnhancement";
            this.toolbarSearchMenuItem.Size = new System.Drawing.Size(214, 22);
            this.toolbarSearchMenuItem.Text = "Hierarchy";
            // 
            // showTooltipMenuItem
            // 
            this.showTooltipMenuItem.Name = "cmxHierarchyDoubleParentReferences";
            this.showTooltipMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control)));
            this.showTooltipMenuItem.Size = new System.Drawing.Size(247, 22);
            this.showTooltipMenuItem.Text = "Enhance Double Parent Reference";
            this.showTooltipMenuItem.Click += new System.EventHandler(this.OnInspectSelectedItem);
            // 
            // expandChildrenMenuItem
            // 
            this.expandChildrenMenuItem.Image = Icons.FocusOnBranch;
            this.expandChildrenMenuItem.Name = "cmxHierarchyEnhancementFocus";
            this.expandChildrenMenuItem.Size = new System.Drawing.Size(247, 22);
            this.expandChildrenMenuItem.Text = "Focus";
            this.expandChildrenMenuItem.Click += new System.EventHandler(this.OnRefreshClick);
            // 
            // backMenuItem
            // 
            this.backMenuItem.Image = Icons.LeaveFocus;
            this.backMenuItem.Name = "cmxHierarchyEnhancementLeave";
            this.backMenuItem.Size = new System.Drawing.Size(247, 22);
            this.backMenuItem.Text = "Upwards";
            this.backMenuItem.Click += new System.EventHandler(this.OnBackClick);
            // 
            // editMenuItem2
            // 
            this.editMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarExpandMenuItem,
            this.openMenuItem,
            this.toolbarCollapseMenuItem,
            this.toolbarColumnsMenuItem,
            this.locateMenuItem});
            this.editMenuItem2.Name = "cmxParallelnavigationSubMenu";
            this.editMenuItem2.Size = new System.Drawing.Size(214, 22);
            this.editMenuItem2.Text = "Parallel Navigation";
            // 
            // toolbarExpandMenuItem
            // 
            this.toolbarExpandMenuItem.Image = Icons.GoToParent;
            this.toolbarExpandMenuItem.Name = "cmxParallelFunctionUp";
            this.toolbarExpandMenuItem.Size = new System.Drawing.Size(204, 22);
            this.toolbarExpandMenuItem.Text = "Go to Parent";
            this.toolbarExpandMenuItem.Click += new System.EventHandler(this.OnCollapseSelected);
            // 
            // openMenuItem
            // 
            this.openMenuItem.Image = Icons.LastCallOfBranch;
            this.openMenuItem.Name = "cmxParallelGotoLastCallor";
            this.openMenuItem.Size = new System.Drawing.Size(204, 22);
            this.openMenuItem.Text = "Go to Last Sibling";
            this.openMenuItem.Click += new System.EventHandler(this.OnSelectLastDescendantClicked);
            // 
            // toolbarCollapseMenuItem
            // 
            this.toolbarCollapseMenuItem.Image = Icons.GoToPreviousNode;
            this.toolbarCollapseMenuItem.Name = "cmxPreviousSibling1ToolStripMenuItem";
            this.toolbarCollapseMenuItem.Size = new System.Drawing.Size(204, 22);
            this.toolbarCollapseMenuItem.Text = "Go To Previous Sibling";
            this.toolbarCollapseMenuItem.Click += new System.EventHandler(this.OnSelectPreviousSiblingClicked);
            // 
            // toolbarColumnsMenuItem
            // 
            this.toolbarColumnsMenuItem.Image = Icons.GoToNextNode;
            this.toolbarColumnsMenuItem.Name = "cmxParallelFunctionNext";
            this.toolbarColumnsMenuItem.Size = new System.Drawing.Size(204, 22);
            this.toolbarColumnsMenuItem.Text = "Go To Next Sibling";
            this.toolbarColumnsMenuItem.Click += new System.EventHandler(this.OnSelectNextSiblingClicked);
            // 
            // locateMenuItem
            // 
            this.locateMenuItem.Name = "cmxInterruptingCalls";
            this.locateMenuItem.Size = new System.Drawing.Size(204, 22);
            this.locateMenuItem.Text = "Interrupting Calls";
            this.locateMenuItem.Click += new System.EventHandler(this.SelectItemRow);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAsMenuItem,
            this.exportMenuItem,
            this.reloadMenuItem,
            this.okMenuItem,
            this.cancelMenuItem});
            this.aboutMenuItem.Name = "cmxTreeAnalysisToolStripMenuItem";
            this.aboutMenuItem.Size = new System.Drawing.Size(214, 22);
            this.aboutMenuItem.Text = "Additional Analysis";
            // 
            // saveAsMenuItem
            // 
            this.saveAsMenuItem.Image = Icons.Function;
            this.saveAsMenuItem.Name = "cmxFunctionAnalysis";
            this.saveAsMenuItem.Size = new System.Drawing.Size(288, 22);
            this.saveAsMenuItem.Text = "Function Analysis...";
            this.saveAsMenuItem.Click += new System.EventHandler(this.OnRefreshTreeMenu);
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.Image = Icons.Caller_Callee;
            this.exportMenuItem.Name = "cmxCallerCallee";
            this.exportMenuItem.Size = new System.Drawing.Size(288, 22);
            this.exportMenuItem.Text = "Caller <=> Callee Analysis";
            this.exportMenuItem.Click += new System.EventHandler(this.OnSelectAllMenu);
            // 
            // reloadMenuItem
            // 
            this.reloadMenuItem.Image = Icons.CallStackView;
            this.reloadMenuItem.Name = "cmxCallStackViewProfile";
            this.reloadMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.M)));
            this.reloadMenuItem.Size = new System.Drawing.Size(288, 22);
            this.reloadMenuItem.Text = "Message Data Analysis";
            this.reloadMenuItem.Click += new System.EventHandler(this.OnIncludeSelectedItems);
            // 
            // okMenuItem
            // 
            this.okMenuItem.Image = Icons.trace_history;
            this.okMenuItem.Name = "cmxCallTrendAnalysis";
            this.okMenuItem.Size = new System.Drawing.Size(288, 22);
            this.okMenuItem.Text = "Message Data History...";
            this.okMenuItem.Click += new System.EventHandler(this.OnIncludeSelectedMenu);
            // 
            // cancelMenuItem
            // 
            this.cancelMenuItem.Image = Icons.trace_history;
            this.cancelMenuItem.Name = "cmxCommunicationRelationAnalysis";
            this.cancelMenuItem.Size = new System.Drawing.Size(288, 22);
            this.cancelMenuItem.Text = "Communication Relation Analysis";
            this.cancelMenuItem.Click += new System.EventHandler(this.OnExportSelectedNodes);
            // 
            // menuSeparator8
            // 
            this.menuSeparator8.Name = "toolStripSeparator13";
            this.menuSeparator8.Size = new System.Drawing.Size(211, 6);
            // 
            // expandAllMenuItem
            // 
            this.expandAllMenuItem.Image = Icons.ExpandAll;
            this.expandAllMenuItem.Name = "cmxFullExpand";
            this.expandAllMenuItem.Size = new System.Drawing.Size(214, 22);
            this.expandAllMenuItem.Text = "Expand all";
            this.expandAllMenuItem.Click += new System.EventHandler(this.ExpandSelectedRows);
            // 
            // expandMenuItem2
            // 
            this.expandMenuItem2.Image = Icons.CollapseAll4;
            this.expandMenuItem2.Name = "cmxFullCollapse";
            this.expandMenuItem2.Size = new System.Drawing.Size(214, 22);
            this.expandMenuItem2.Text = "Collapse all";
            this.expandMenuItem2.Click += new System.EventHandler(this.CollapseSelectedRows);
            // 
            // menuSeparator9
            // 
            this.menuSeparator9.Name = "toolStripSeparator30";
            this.menuSeparator9.Size = new System.Drawing.Size(211, 6);
            // 
            // applyMenuItem
            // 
            this.applyMenuItem.Image = Icons.ViewSourceCode;
            this.applyMenuItem.Name = "cmxViewSourceCode";
            this.applyMenuItem.Size = new System.Drawing.Size(214, 22);
            this.applyMenuItem.Text = "View Source Code";
            this.applyMenuItem.Click += new System.EventHandler(this.ShowSourceView);
            // 
            // splitContainer
            // 
            this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "m_callerCalleeSplitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.profileState);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.toolStripContainer);
            this.splitContainer.Panel2.Controls.Add(this.depthSpinner);
            this.splitContainer.Panel2.Controls.Add(this.statusLabel);
            this.splitContainer.Size = new System.Drawing.Size(1018, 503);
            this.splitContainer.SplitterDistance = 300;
            this.splitContainer.TabIndex = 16;
            // 
            // profileState
            // 
            this.profileState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.profileState.Location = new System.Drawing.Point(0, 0);
            this.profileState.Name = "callGraphFilterCombo";
            this.profileState.Size = new System.Drawing.Size(1016, 298);
            this.profileState.TabIndex = 0;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.callTree);
            this.toolStripContainer.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1016, 172);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer1";
            this.toolStripContainer.Size = new System.Drawing.Size(1016, 197);
            this.toolStripContainer.TabIndex = 20;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // callTree
            // 
            this.callTree.CellDataHandler = null;
            this.callTree.ColumnCustomizeFormTitle = "";
            this.callTree.Columns.Add(this.minTimeColumn2);
            this.callTree.Columns.Add(this.editableColumn);
            this.callTree.Columns.Add(this.memoryColumn2);
            this.callTree.Columns.Add(this.selfTimeColumn);
            this.callTree.Columns.Add(this.statusColumn);
            this.callTree.Columns.Add(this.averageTimeColumn2);
            this.callTree.Columns.Add(this.calleeColumn);
            this.callTree.Columns.Add(this.fileColumn);
            this.callTree.Columns.Add(this.lineColumn2);
            this.callTree.Columns.Add(this.inclusiveTimeColumn);
            this.callTree.Columns.Add(this.nameColumn);
            this.callTree.Columns.Add(this.gcColumn);
            this.callTree.Columns.Add(this.cpuColumn);
            this.callTree.Columns.Add(this.jitTimeColumn);
            this.callTree.Columns.Add(this.minTimeColumn);
            this.callTree.Columns.Add(this.depthColumn);
            this.callTree.Columns.Add(this.callCountColumn);
            this.callTree.Columns.Add(this.frameColumn);
            this.callTree.Columns.Add(this.gcTimeColumn);
            this.callTree.Columns.Add(this.networkTimeColumn);
            this.callTree.Columns.Add(this.callerColumn);
            this.callTree.Columns.Add(this.exclusiveTimeColumn);
            this.callTree.Columns.Add(this.callCountColumn2);
            this.callTree.Columns.Add(this.percentColumn);
            this.callTree.Columns.Add(this.moduleColumn);
            this.callTree.Columns.Add(this.averageTimeColumn);
            this.callTree.Columns.Add(this.grossTimeColumn);
            this.callTree.Columns.Add(this.firstCallColumn);
            this.callTree.Columns.Add(this.uniqueCountColumn);
            this.callTree.Columns.Add(this.graphicsColumnB);
            this.callTree.Columns.Add(this.lastCallColumn);
            this.callTree.Columns.Add(this.childCountColumn);
            this.callTree.Columns.Add(this.allocationColumn);
            this.callTree.Columns.Add(this.lineColumn);
            this.callTree.Columns.Add(this.parentCountColumn);
            this.callTree.Columns.Add(this.exceptionColumn);
            this.callTree.Columns.Add(this.memoryColumn);
            this.callTree.Columns.Add(this.idColumn);
            this.callTree.Columns.Add(this.lockColumn);
            this.callTree.ContextMenuResetToDefaultsEnabled = true;
            this.callTree.ContextMenuStrip = this.nodeContextMenu;
            this.callTree.DefaultCellStyle = null;
            this.callTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.callTree.EnableIndentIndication = false;
            this.callTree.ExpandOnDoubleClick = false;
            this.callTree.HighlightText = null;
            this.callTree.IsHighlightingActive = true;
            this.callTree.KeepSelection = true;
            this.callTree.Location = new System.Drawing.Point(6, 6);
            this.callTree.MainColumn = this.lineColumn2;
            this.callTree.MaxIndentLevel = 0;
            this.callTree.Name = "callTree";
            this.callTree.RowBindings.Add(this.childRowBinding);
            this.callTree.RowBindings.Add(this.groupRowBinding);
            this.callTree.RowEvenStyleBackup = null;
            this.callTree.RowOddStyleBackup = null;
            this.callTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.callTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.callTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.callTree.ShowNodeToolTips = false;
            this.callTree.Size = new System.Drawing.Size(1004, 160);
            this.callTree.StyleTemplate = ((Infralution.Controls.VirtualTree.StyleTemplate)(3));
            this.callTree.TabIndex = 0;
            this.callTree.UseHierachicSelection = true;
            // 
            // minTimeColumn2
            // 
            this.minTimeColumn2.Caption = null;
            this.minTimeColumn2.CellStyle.BackColor = System.Drawing.Color.LightGray;
            this.minTimeColumn2.CellStyle.BorderColor = System.Drawing.Color.LightGray;
            this.minTimeColumn2.MinWidth = 18;
            this.minTimeColumn2.Movable = false;
            this.minTimeColumn2.Name = "minTimeColumn2";
            this.minTimeColumn2.Pinned = true;
            this.minTimeColumn2.Resizable = false;
            this.minTimeColumn2.Sortable = false;
            this.minTimeColumn2.Width = 18;
            // 
            // editableColumn
            // 
            this.editableColumn.Active = false;
            this.editableColumn.Caption = "Editable";
            this.editableColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.editableColumn.Name = "editableColumn";
            this.editableColumn.Sortable = false;
            // 
            // memoryColumn2
            // 
            this.memoryColumn2.Active = false;
            this.memoryColumn2.Caption = "Memory";
            this.memoryColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.memoryColumn2.Name = "memoryColumn2";
            this.memoryColumn2.Sortable = false;
            // 
            // selfTimeColumn
            // 
            this.selfTimeColumn.Caption = "Self Time";
            this.selfTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.selfTimeColumn.MinWidth = 18;
            this.selfTimeColumn.Name = "selfTimeColumn";
            this.selfTimeColumn.Resizable = false;
            this.selfTimeColumn.Sortable = false;
            // 
            // statusColumn
            // 
            this.statusColumn.Active = false;
            this.statusColumn.Caption = "Status";
            this.statusColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.statusColumn.Name = "statusColumn";
            // 
            // averageTimeColumn2
            // 
            this.averageTimeColumn2.Caption = "Average Time";
            this.averageTimeColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.averageTimeColumn2.Name = "averageTimeColumn2";
            this.averageTimeColumn2.Width = 86;
            // 
            // calleeColumn
            // 
            this.calleeColumn.Caption = "Callee";
            this.calleeColumn.Name = "calleeColumn";
            this.calleeColumn.Width = 86;
            // 
            // fileColumn
            // 
            this.fileColumn.Caption = "File";
            this.fileColumn.Name = "fileColumn";
            this.fileColumn.Width = 86;
            // 
            // lineColumn2
            // 
            this.lineColumn2.Caption = "Line";
            this.lineColumn2.Name = "lineColumn2";
            this.lineColumn2.Width = 86;
            // 
            // inclusiveTimeColumn
            // 
            this.inclusiveTimeColumn.Caption = "Inclusive Time";
            this.inclusiveTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.inclusiveTimeColumn.Name = "inclusiveTimeColumn";
            this.inclusiveTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.inclusiveTimeColumn.Width = 86;
            // 
            // nameColumn
            // 
            this.nameColumn.Caption = "Name";
            this.nameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.nameColumn.Width = 86;
            // 
            // gcColumn
            // 
            this.gcColumn.Caption = "GC";
            this.gcColumn.Image = ((System.Drawing.Image)(resources.GetObject("gcColumn.Image")));
            this.gcColumn.Name = "gcColumn";
            this.gcColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.gcColumn.Width = 30;
            // 
            // cpuColumn
            // 
            this.cpuColumn.Caption = "CPU";
            this.cpuColumn.Image = ((System.Drawing.Image)(resources.GetObject("cpuColumn.Image")));
            this.cpuColumn.Name = "cpuColumn";
            this.cpuColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // jitTimeColumn
            // 
            this.jitTimeColumn.Caption = "JIT Time";
            this.jitTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject("jitTimeColumn.Image")));
            this.jitTimeColumn.Name = "jitTimeColumn";
            this.jitTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // minTimeColumn
            // 
            this.minTimeColumn.Caption = "Min Time";
            this.minTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.minTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject("minTimeColumn.Image")));
            this.minTimeColumn.Name = "minTimeColumn";
            this.minTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.minTimeColumn.Width = 86;
            // 
            // depthColumn
            // 
            this.depthColumn.Caption = "Depth";
            this.depthColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.depthColumn.Image = ((System.Drawing.Image)(resources.GetObject("depthColumn.Image")));
            this.depthColumn.Name = "depthColumn";
            this.depthColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.depthColumn.Width = 86;
            // 
            // callCountColumn
            // 
            this.callCountColumn.Caption = "Calls";
            this.callCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callCountColumn.Image = ((System.Drawing.Image)(resources.GetObject("callCountColumn.Image")));
            this.callCountColumn.Name = "callCountColumn";
            this.callCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // frameColumn
            // 
            this.frameColumn.Caption = "Frame";
            this.frameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.frameColumn.Image = ((System.Drawing.Image)(resources.GetObject("frameColumn.Image")));
            this.frameColumn.Name = "frameColumn";
            this.frameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // gcTimeColumn
            // 
            this.gcTimeColumn.Caption = "GC Time";
            this.gcTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.gcTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject("gcTimeColumn.Image")));
            this.gcTimeColumn.Name = "gcTimeColumn";
            this.gcTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.gcTimeColumn.Width = 140;
            // 
            // networkTimeColumn
            // 
            this.networkTimeColumn.Caption = "Network Time";
            this.networkTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.networkTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject("networkTimeColumn.Image")));
            this.networkTimeColumn.Name = "networkTimeColumn";
            this.networkTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.networkTimeColumn.Width = 140;
            // 
            // callerColumn
            // 
            this.callerColumn.Caption = "Caller";
            this.callerColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callerColumn.Image = ((System.Drawing.Image)(resources.GetObject("callerColumn.Image")));
            this.callerColumn.Name = "callerColumn";
            this.callerColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.callerColumn.Width = 86;
            // 
            // exclusiveTimeColumn
            // 
            this.exclusiveTimeColumn.Caption = "Exclusive Time";
            this.exclusiveTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.exclusiveTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject("exclusiveTimeColumn.Image")));
            this.exclusiveTimeColumn.Name = "exclusiveTimeColumn";
            this.exclusiveTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.exclusiveTimeColumn.Width = 86;
            // 
            // callCountColumn2
            // 
            this.callCountColumn2.Caption = "Call Count";
            this.callCountColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callCountColumn2.Image = ((System.Drawing.Image)(resources.GetObject("callCountColumn2.Image")));
            this.callCountColumn2.Name = "callCountColumn2";
            this.callCountColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.callCountColumn2.Width = 86;
            // 
            // percentColumn
            // 
            this.percentColumn.Caption = "Percent";
            this.percentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.percentColumn.Image = ((System.Drawing.Image)(resources.GetObject("percentColumn.Image")));
            this.percentColumn.Name = "percentColumn";
            this.percentColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.percentColumn.Width = 86;
            // 
            // moduleColumn
            // 
            this.moduleColumn.Caption = "Module";
            this.moduleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.moduleColumn.Image = ((System.Drawing.Image)(resources.GetObject("moduleColumn.Image")));
            this.moduleColumn.Name = "moduleColumn";
            this.moduleColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.moduleColumn.Width = 86;
            // 
            // averageTimeColumn
            // 
            this.averageTimeColumn.Caption = "Avg Time";
            this.averageTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.averageTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject("averageTimeColumn.Image")));
            this.averageTimeColumn.Name = "averageTimeColumn";
            this.averageTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.averageTimeColumn.Width = 86;
            // 
            // grossTimeColumn
            // 
            this.grossTimeColumn.Caption = "Gross Time";
            this.grossTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.grossTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject("grossTimeColumn.Image")));
            this.grossTimeColumn.Name = "grossTimeColumn";
            this.grossTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.grossTimeColumn.Width = 86;
            // 
            // firstCallColumn
            // 
            this.firstCallColumn.Active = false;
            this.firstCallColumn.Caption = "First Call";
            this.firstCallColumn.Image = ((System.Drawing.Image)(resources.GetObject("firstCallColumn.Image")));
            this.firstCallColumn.Name = "firstCallColumn";
            this.firstCallColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // uniqueCountColumn
            // 
            this.uniqueCountColumn.Caption = "Unique Count";
            this.uniqueCountColumn.Image = ((System.Drawing.Image)(resources.GetObject("uniqueCountColumn.Image")));
            this.uniqueCountColumn.Name = "uniqueCountColumn";
            this.uniqueCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // graphicsColumnB
            // 
            this.graphicsColumnB.Caption = "Graphics";
            this.graphicsColumnB.Image = ((System.Drawing.Image)(resources.GetObject("graphicsColumnB.Image")));
            this.graphicsColumnB.Name = "graphicsColumnB";
            this.graphicsColumnB.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.graphicsColumnB.Width = 20;
            // 
            // lastCallColumn
            // 
            this.lastCallColumn.Active = false;
            this.lastCallColumn.Caption = "Last Call";
            this.lastCallColumn.Name = "lastCallColumn";
            this.lastCallColumn.Width = 200;
            // 
            // childCountColumn
            // 
            this.childCountColumn.Caption = "Children";
            this.childCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.childCountColumn.Name = "childCountColumn";
            // 
            // allocationColumn
            // 
            this.allocationColumn.Caption = "Allocations";
            this.allocationColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.allocationColumn.Name = "allocationColumn";
            // 
            // lineColumn
            // 
            this.lineColumn.Caption = "Line";
            this.lineColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.lineColumn.Name = "lineColumn";
            // 
            // parentCountColumn
            // 
            this.parentCountColumn.Caption = "Parents";
            this.parentCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.parentCountColumn.Name = "parentCountColumn";
            this.parentCountColumn.Sortable = false;
            this.parentCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // exceptionColumn
            // 
            this.exceptionColumn.Caption = "Exceptions";
            this.exceptionColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.exceptionColumn.Name = "exceptionColumn";
            this.exceptionColumn.Sortable = false;
            this.exceptionColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // memoryColumn
            // 
            this.memoryColumn.Caption = "Memory";
            this.memoryColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.memoryColumn.Name = "memoryColumn";
            this.memoryColumn.Sortable = false;
            this.memoryColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // idColumn
            // 
            this.idColumn.Caption = "Id";
            this.idColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.idColumn.Name = "idColumn";
            this.idColumn.Sortable = false;
            this.idColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // lockColumn
            // 
            this.lockColumn.Caption = "Lock";
            this.lockColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.lockColumn.Name = "lockColumn";
            this.lockColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.lockColumn.Width = 86;
            // 
            // childRowBinding
            // 
            normalCell1.Column = this.minTimeColumn2;
            normalCell2.Column = this.averageTimeColumn2;
            normalCell2.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell3.Column = this.lineColumn2;
            normalCell3.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell4.Column = this.fileColumn;
            normalCell4.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell5.Column = this.calleeColumn;
            normalCell5.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell6.Column = this.inclusiveTimeColumn;
            normalCell6.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell7.Column = this.nameColumn;
            normalCell7.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell8.Column = this.gcColumn;
            normalCell8.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell9.Column = this.graphicsColumnB;
            normalCell9.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell10.Column = this.minTimeColumn;
            normalCell10.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell10.Style.HorzAlignment = System.Drawing.StringAlignment.Far;
            normalCell11.Column = this.endTimeColumn;
            normalCell11.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell12.Column = this.depthColumn;
            normalCell12.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell13.Column = this.callerColumn;
            normalCell13.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell14.Column = this.exclusiveTimeColumn;
            normalCell14.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell15.Column = this.callCountColumn2;
            normalCell15.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell16.Column = this.percentColumn;
            normalCell16.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell17.Column = this.moduleColumn;
            normalCell17.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell18.Column = this.averageTimeColumn;
            normalCell18.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell19.Column = this.grossTimeColumn;
            normalCell19.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell20.Column = this.lastCallColumn;
            normalCell20.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell21.Column = this.lockColumn;
            normalCell21.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell22.Column = this.cpuColumn;
            normalCell22.Style.ForeColor = System.Drawing.Color.Gray;
            normalCell23.Column = this.firstCallColumn;
            normalCell23.Style.ForeColor = System.Drawing.Color.Gray;
            this.childRowBinding.CellBindings.Add(normalCell1);
            this.childRowBinding.CellBindings.Add(normalCell2);
            this.childRowBinding.CellBindings.Add(normalCell3);
            this.childRowBinding.CellBindings.Add(normalCell4);
            this.childRowBinding.CellBindings.Add(normalCell5);
            this.childRowBinding.CellBindings.Add(normalCell6);
            this.childRowBinding.CellBindings.Add(normalCell7);
            this.childRowBinding.CellBindings.Add(normalCell8);
            this.childRowBinding.CellBindings.Add(normalCell9);
            this.childRowBinding.CellBindings.Add(normalCell10);
            this.childRowBinding.CellBindings.Add(normalCell11);
            this.childRowBinding.CellBindings.Add(normalCell12);
            this.childRowBinding.CellBindings.Add(normalCell13);
            this.childRowBinding.CellBindings.Add(normalCell14);
            this.childRowBinding.CellBindings.Add(normalCell15);
            this.childRowBinding.CellBindings.Add(normalCell16);
            this.childRowBinding.CellBindings.Add(normalCell17);
            this.childRowBinding.CellBindings.Add(normalCell18);
            this.childRowBinding.CellBindings.Add(normalCell19);
            this.childRowBinding.CellBindings.Add(normalCell20);
            this.childRowBinding.CellBindings.Add(normalCell21);
            this.childRowBinding.CellBindings.Add(normalCell22);
            this.childRowBinding.CellBindings.Add(normalCell23);
            this.childRowBinding.Name = "NormalRow";
            this.childRowBinding.Style.ForeColor = System.Drawing.Color.LightGray;
            // 
            // groupRowBinding
            // 
            markedCell1.Column = this.minTimeColumn2;
            markedCell2.Column = this.averageTimeColumn2;
            markedCell2.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell2.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell3.Column = this.lineColumn2;
            markedCell3.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell3.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell4.Column = this.inclusiveTimeColumn;
            markedCell4.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell4.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell5.Column = this.nameColumn;
            markedCell5.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell6.Column = this.gcColumn;
            markedCell6.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell6.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell7.Column = this.graphicsColumnB;
            markedCell7.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell7.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell8.Column = this.minTimeColumn;
            markedCell8.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell8.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell8.Style.HorzAlignment = System.Drawing.StringAlignment.Far;
            markedCell9.Column = this.depthColumn;
            markedCell9.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell9.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell10.Column = this.endTimeColumn;
            markedCell10.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell10.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell11.Column = this.callerColumn;
            markedCell11.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell11.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell12.Column = this.exclusiveTimeColumn;
            markedCell12.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell12.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell13.Column = this.callCountColumn2;
            markedCell13.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell13.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell14.Column = this.percentColumn;
            markedCell14.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell14.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell15.Column = this.moduleColumn;
            markedCell15.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell15.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell16.Column = this.averageTimeColumn;
            markedCell16.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell16.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell17.Column = this.grossTimeColumn;
            markedCell17.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell17.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell18.Column = this.lastCallColumn;
            markedCell18.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell18.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell19.Column = this.cpuColumn;
            markedCell19.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell19.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell20.Column = this.lockColumn;
            markedCell20.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell20.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell21.Column = this.cpuColumn;
            markedCell21.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell21.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell22.Column = this.firstCallColumn;
            markedCell22.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell22.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell23.Column = this.statusColumn;
            markedCell23.Style.BackColor = System.Drawing.Color.Yellow;
            markedCell23.Style.ForeColor = System.Drawing.Color.Blue;
            markedCell23.Style.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.groupRowBinding.CellBindings.Add(markedCell1);
            this.groupRowBinding.CellBindings.Add(markedCell2);
            this.groupRowBinding.CellBindings.Add(markedCell3);
            this.groupRowBinding.CellBindings.Add(markedCell4);
            this.groupRowBinding.CellBindings.Add(markedCell5);
            this.groupRowBinding.CellBindings.Add(markedCell6);
            this.groupRowBinding.CellBindings.Add(markedCell7);
            this.groupRowBinding.CellBindings.Add(markedCell8);
            this.groupRowBinding.CellBindings.Add(markedCell9);
            this.groupRowBinding.CellBindings.Add(markedCell10);
            this.groupRowBinding.CellBindings.Add(markedCell11);
            this.groupRowBinding.CellBindings.Add(markedCell12);
            this.groupRowBinding.CellBindings.Add(markedCell13);
            this.groupRowBinding.CellBindings.Add(markedCell14);
            this.groupRowBinding.CellBindings.Add(markedCell15);
            this.groupRowBinding.CellBindings.Add(markedCell16);
            this.groupRowBinding.CellBindings.Add(markedCell17);
            this.groupRowBinding.CellBindings.Add(markedCell18);
            this.groupRowBinding.CellBindings.Add(markedCell19);
            this.groupRowBinding.CellBindings.Add(markedCell20);
            this.groupRowBinding.CellBindings.Add(markedCell21);
            this.groupRowBinding.CellBindings.Add(markedCell22);
            this.groupRowBinding.CellBindings.Add(markedCell23);
            this.groupRowBinding.Name = "GlobalMarkRow";
            this.groupRowBinding.Style.BackColor = System.Drawing.Color.Yellow;
            this.groupRowBinding.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // depthSpinner
            // 
            this.depthSpinner.Location = new System.Drawing.Point(113, 4);
            this.depthSpinner.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.depthSpinner.Name = "m_callDepthCutoffNumericUpDown";
            this.depthSpinner.Size = new System.Drawing.Size(59, 20);
            this.depthSpinner.TabIndex = 9;
            this.tooltip.SetToolTip(this.depthSpinner, "Number of subtree calls");
            // 
            // CallTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1018, 503);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.mainMenu);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mainMenu;
            this.Name = "CallTreeView";
            this.TabText = "CallTreeView";
            this.Text = "CallTreeView";
            this.Load += new System.EventHandler(this.UpdateToolbarState);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.columnContextMenu.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.nodeContextMenu.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.callTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.depthSpinner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
