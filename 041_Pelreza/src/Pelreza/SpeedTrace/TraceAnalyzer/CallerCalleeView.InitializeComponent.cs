/*
 * Builds the view's trees, pie charts, browsers, toolbar and menus, and wires their events to
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    partial class CallerCalleeView
    {
        /// <summary>
        /// Layout stays suspended, and the trees stay inside BeginInit/EndInit, until every
        /// property is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallerCalleeView));
            this.callerPieChart = new Nexus.Windows.Forms.PieChart();
            this.calleePieChart = new Nexus.Windows.Forms.PieChart();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.calleesButton = new System.Windows.Forms.ToolStripButton();
            this.callersButton = new System.Windows.Forms.ToolStripButton();
            this.calleesButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.backButton = new System.Windows.Forms.ToolStripButton();
            this.filterMenuButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.excludeButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.callerModeButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.nextButton = new System.Windows.Forms.ToolStripButton();
            this.filterButton = new System.Windows.Forms.ToolStripButton();
            this.refreshAllButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.saveButton = new System.Windows.Forms.ToolStripButton();
            this.openButton = new System.Windows.Forms.ToolStripButton();
            this.printButton = new System.Windows.Forms.ToolStripButton();
            this.helpButton = new System.Windows.Forms.ToolStripButton();
            this.calleeDetailsView = new System.Windows.Forms.WebBrowser();
            this.calleeDetailBrowser = new System.Windows.Forms.WebBrowser();
            this.callerTreeBrowser = new System.Windows.Forms.WebBrowser();
            this.calleeTreeBrowser = new System.Windows.Forms.WebBrowser();
            this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterEditBox = new Infralution.Controls.UniversalEditBox();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.zoomOutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.pageSetupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.chartRefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showColumnMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideColumnMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.resetColumnsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.recentFilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filtersMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.sortAscMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.chartPasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartResetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.groupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jumpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unbookmarkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookmarkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.sortDescMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.filterState = new TraceViewer.FilterState();
            this.callerTree = new TraceViewer.TraceTree();
            this.colorColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.countColumn = new Infralution.Controls.VirtualTree.Column();
            this.classNameColumn = new Infralution.Controls.VirtualTree.Column();
            this.callerNameColumn = new Infralution.Controls.VirtualTree.Column();
            this.colorColumn = new Infralution.Controls.VirtualTree.Column();
            this.callsColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.flagsColumn = new Infralution.Controls.VirtualTree.Column();
            this.childColumn = new Infralution.Controls.VirtualTree.Column();
            this.averageColumn = new Infralution.Controls.VirtualTree.Column();
            this.inclusiveColumn = new Infralution.Controls.VirtualTree.Column();
            this.handleColumn = new Infralution.Controls.VirtualTree.Column();
            this.averagePerCallColumn = new Infralution.Controls.VirtualTree.Column();
            this.idColumn = new Infralution.Controls.VirtualTree.Column();
            this.medianColumn = new Infralution.Controls.VirtualTree.Column();
            this.percentPerCallColumn = new Infralution.Controls.VirtualTree.Column();
            this.parentColumn = new Infralution.Controls.VirtualTree.Column();
            this.CallsPercentColumn = new Infralution.Controls.VirtualTree.Column();
            this.OwnPercentSubColumn = new Infralution.Controls.VirtualTree.Column();
            this.MethodPercentTotalColumn = new Infralution.Controls.VirtualTree.Column();
            this.CallsSubtotalColumn = new Infralution.Controls.VirtualTree.Column();
            this.MethodTimeSubColumn = new Infralution.Controls.VirtualTree.Column();
            this.OwnTimeSubColumn = new Infralution.Controls.VirtualTree.Column();
            this.startColumn = new Infralution.Controls.VirtualTree.Column();
            this.endColumn = new Infralution.Controls.VirtualTree.Column();
            this.processIdColumn = new Infralution.Controls.VirtualTree.Column();
            this.endColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.durationColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.calleeTree = new TraceViewer.RegisteredColumnTree();
            this.categoryColumn = new Infralution.Controls.VirtualTree.Column();
            this.callCountColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.classColumn = new Infralution.Controls.VirtualTree.Column();
            this.nameColumn = new Infralution.Controls.VirtualTree.Column();
            this.calleeNameColumn = new Infralution.Controls.VirtualTree.Column();
            this.percentColumn = new Infralution.Controls.VirtualTree.Column();
            this.callCountColumn = new Infralution.Controls.VirtualTree.Column();
            this.calleeColumn = new Infralution.Controls.VirtualTree.Column();
            this.percentColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.callTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.addressColumn = new Infralution.Controls.VirtualTree.Column();
            this.minTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.averageTotalTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.minTimeColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.maxTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.averageCallTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.MethodPercentSubColumn = new Infralution.Controls.VirtualTree.Column();
            this.OwnPercentTotalColumn = new Infralution.Controls.VirtualTree.Column();
            this.CallsPercentTotalColumn = new Infralution.Controls.VirtualTree.Column();
            this.OwnTimeTotalColumn = new Infralution.Controls.VirtualTree.Column();
            this.MethodTimeTotalColumn = new Infralution.Controls.VirtualTree.Column();
            this.CallsTotalColumn = new Infralution.Controls.VirtualTree.Column();
            this.gpuTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.cpuColumn = new Infralution.Controls.VirtualTree.Column();
            this.cpuTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.cpuLoadColumn = new Infralution.Controls.VirtualTree.Column();
            this.bookmarkEnd = new TraceViewer.TraceTree();
            this.groupColumn = new Infralution.Controls.VirtualTree.Column();
            this.nameCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.searchEditBox = new Infralution.Controls.UniversalEditBox();
            this.memoryColumn = new Infralution.Controls.VirtualTree.Column();
            this.allocationColumn = new Infralution.Controls.VirtualTree.Column();
            this.nameColumn3 = new Infralution.Controls.VirtualTree.Column();
            this.valueCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.pathEditBox = new Infralution.Controls.UniversalEditBox();
            this.callsColumn = new Infralution.Controls.VirtualTree.Column();
            this.targetColumn = new Infralution.Controls.VirtualTree.Column();
            this.countColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.selfTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.lineColumn = new Infralution.Controls.VirtualTree.Column();
            this.fileColumn = new Infralution.Controls.VirtualTree.Column();
            this.averageTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.moduleColumn = new Infralution.Controls.VirtualTree.Column();
            this.assemblyColumn = new Infralution.Controls.VirtualTree.Column();
            this.averageSelfColumn = new Infralution.Controls.VirtualTree.Column();
            this.baselineColumn = new Infralution.Controls.VirtualTree.Column();
            this.CallsColumn = new Infralution.Controls.VirtualTree.Column();
            this.MethodTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.OwnTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.CallsPercentSubColumn = new Infralution.Controls.VirtualTree.Column();
            this.MethodPercentColumn = new Infralution.Controls.VirtualTree.Column();
            this.OwnPercentColumn = new Infralution.Controls.VirtualTree.Column();
            this.frameCountColumn = new Infralution.Controls.VirtualTree.Column();
            this.frameTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.frameRateColumn = new Infralution.Controls.VirtualTree.Column();
            this.durationColumn = new Infralution.Controls.VirtualTree.Column();
            this.totalTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.childTimeColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.childTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.searchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findNextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.expandNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showSourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openSourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.pinNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unpinNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHiddenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.focusMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.detailsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statisticsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exportNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.nodeSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.colorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iconMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fontMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rulerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.legendMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tooltipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.axisMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ticksMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scaleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unitsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formatMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.precisionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.chartExportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartPrintMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.chartCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nameColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.kindColumn = new Infralution.Controls.VirtualTree.Column();
            this.sampleColumn = new Infralution.Controls.VirtualTree.Column();
            this.mainToolStrip.SuspendLayout();
            this.treeContextMenu.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.columnContextMenu.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.callerTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calleeTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bookmarkEnd)).BeginInit();
            this.nodeContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // callerPieChart
            // 
            this.callerPieChart.BackColor = System.Drawing.Color.LightGray;
            this.callerPieChart.Location = new System.Drawing.Point(33, 30);
            this.callerPieChart.Name = StringTable.ReadString(58179);
            this.callerPieChart.Radius = 200F;
            this.callerPieChart.Size = new System.Drawing.Size(109, 117);
            this.callerPieChart.TabIndex = 1;
            this.callerPieChart.Text = StringTable.ReadString(58179);
            this.callerPieChart.Thickness = 10F;
            // 
            // calleePieChart
            // 
            this.calleePieChart.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.calleePieChart.BackColor = System.Drawing.Color.LightGray;
            this.calleePieChart.Location = new System.Drawing.Point(33, 495);
            this.calleePieChart.Name = StringTable.ReadString(58210);
            this.calleePieChart.Radius = 200F;
            this.calleePieChart.Size = new System.Drawing.Size(109, 117);
            this.calleePieChart.TabIndex = 9;
            this.calleePieChart.Thickness = 10F;
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calleesButton,
            this.callersButton,
            this.calleesButton2,
            this.toolbarSeparator1,
            this.backButton,
            this.filterMenuButton,
            this.excludeButton,
            this.toolbarSeparator3,
            this.callerModeButton,
            this.toolbarSeparator4,
            this.nextButton,
            this.filterButton,
            this.refreshAllButton,
            this.toolbarSeparator5,
            this.saveButton,
            this.openButton,
            this.printButton,
            this.helpButton});
            this.mainToolStrip.Location = new System.Drawing.Point(376, 2);
            this.mainToolStrip.Name = StringTable.ReadString(58243);
            this.mainToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.mainToolStrip.Size = new System.Drawing.Size(394, 25);
            this.mainToolStrip.TabIndex = 4;
            // 
            // calleesButton
            // 
            this.calleesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.calleesButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(58278))));
            this.calleesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.calleesButton.Name = StringTable.ReadString(58345);
            this.calleesButton.Size = new System.Drawing.Size(23, 22);
            this.calleesButton.Text = StringTable.ReadString(58400);
            this.calleesButton.Click += new System.EventHandler(this.ToggleShowHidden);
            // 
            // callersButton
            // 
            this.callersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.callersButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(42833))));
            this.callersButton.ImageTransparentColor = System.Drawing.Color.White;
            this.callersButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.callersButton.Name = StringTable.ReadString(42908);
            this.callersButton.Size = new System.Drawing.Size(23, 22);
            this.callersButton.Text = StringTable.ReadString(34559);
            this.callersButton.Click += new System.EventHandler(this.SortByTimeClicked);
            // 
            // calleesButton2
            // 
            this.calleesButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.calleesButton2.Image = TraceViewer.Icons.Class;
            this.calleesButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.calleesButton2.Name = StringTable.ReadString(42971);
            this.calleesButton2.Size = new System.Drawing.Size(23, 22);
            this.calleesButton2.Text = StringTable.ReadString(43034);
            this.calleesButton2.Click += new System.EventHandler(this.SortByCountClicked);
            // 
            // toolbarSeparator1
            // 
            this.toolbarSeparator1.Name = StringTable.ReadString(4004);
            this.toolbarSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // backButton
            // 
            this.backButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.backButton.Image = TraceViewer.Icons.navigateBackward1;
            this.backButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.backButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.backButton.Name = StringTable.ReadString(58485);
            this.backButton.Size = new System.Drawing.Size(23, 22);
            this.backButton.Text = StringTable.ReadString(58548);
            this.backButton.Click += new System.EventHandler(this.IncludeFromDialog);
            // 
            // filterMenuButton
            // 
            this.filterMenuButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterMenuButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterMenuButton.Name = StringTable.ReadString(58583);
            this.filterMenuButton.Size = new System.Drawing.Size(13, 22);
            this.filterMenuButton.Text = StringTable.ReadString(58662);
            this.filterMenuButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.SelectFilterFromMenu);
            // 
            // excludeButton
            // 
            this.excludeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.excludeButton.Image = TraceViewer.Icons.navigateForward1;
            this.excludeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.excludeButton.Name = StringTable.ReadString(58679);
            this.excludeButton.Size = new System.Drawing.Size(23, 22);
            this.excludeButton.Text = StringTable.ReadString(58740);
            this.excludeButton.Click += new System.EventHandler(this.ExcludeFromDialog);
            // 
            // toolbarSeparator3
            // 
            this.toolbarSeparator3.Name = StringTable.ReadString(4194);
            this.toolbarSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // callerModeButton
            // 
            this.callerModeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.callerModeButton.Image = TraceViewer.Icons.callcontribution;
            this.callerModeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.callerModeButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.callerModeButton.Name = StringTable.ReadString(58773);
            this.callerModeButton.Size = new System.Drawing.Size(23, 22);
            this.callerModeButton.Text = StringTable.ReadString(58844);
            this.callerModeButton.Click += new System.EventHandler(this.HandleFocusedChanged);
            // 
            // toolbarSeparator4
            // 
            this.toolbarSeparator4.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.toolbarSeparator4.Name = StringTable.ReadString(3913);
            this.toolbarSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // nextButton
            // 
            this.nextButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.nextButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(58955))));
            this.nextButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.nextButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.nextButton.Name = StringTable.ReadString(59020);
            this.nextButton.Size = new System.Drawing.Size(23, 22);
            this.nextButton.Text = StringTable.ReadString(59073);
            this.nextButton.Click += new System.EventHandler(this.PinItem);
            // 
            // filterButton
            // 
            this.filterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterButton.Image = TraceViewer.Icons.layerbreakdown;
            this.filterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterButton.Name = StringTable.ReadString(59098);
            this.filterButton.Size = new System.Drawing.Size(23, 22);
            this.filterButton.Text = StringTable.ReadString(59157);
            this.filterButton.Click += new System.EventHandler(this.UnpinItem);
            // 
            // refreshAllButton
            // 
            this.refreshAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshAllButton.Image = TraceViewer.Icons.cpuchart2;
            this.refreshAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshAllButton.Name = StringTable.ReadString(59198);
            this.refreshAllButton.Size = new System.Drawing.Size(23, 22);
            this.refreshAllButton.Text = StringTable.ReadString(59253);
            this.refreshAllButton.Click += new System.EventHandler(this.FilterByDuration);
            // 
            // toolbarSeparator5
            // 
            this.toolbarSeparator5.Name = StringTable.ReadString(5003);
            this.toolbarSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // saveButton
            // 
            this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveButton.Image = TraceViewer.Icons.Function;
            this.saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.saveButton.Name = StringTable.ReadString(59288);
            this.saveButton.Size = new System.Drawing.Size(23, 22);
            this.saveButton.Text = StringTable.ReadString(59355);
            this.saveButton.Click += new System.EventHandler(this.HandleRefreshClick);
            // 
            // openButton
            // 
            this.openButton.Checked = true;
            this.openButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openButton.Image = TraceViewer.Icons.Caller_Callee;
            this.openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openButton.Name = StringTable.ReadString(59398);
            this.openButton.Size = new System.Drawing.Size(23, 22);
            this.openButton.Text = StringTable.ReadString(59461);
            // 
            // printButton
            // 
            this.printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printButton.Image = TraceViewer.Icons.CallStackView;
            this.printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printButton.Name = StringTable.ReadString(20867);
            this.printButton.Size = new System.Drawing.Size(23, 22);
            this.printButton.Text = StringTable.ReadString(20930);
            this.printButton.Click += new System.EventHandler(this.HandleExportClick);
            // 
            // helpButton
            // 
            this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpButton.Image = TraceViewer.Icons.trace_history;
            this.helpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpButton.Name = StringTable.ReadString(59498);
            this.helpButton.Size = new System.Drawing.Size(23, 22);
            this.helpButton.Text = StringTable.ReadString(59559);
            this.helpButton.Click += new System.EventHandler(this.HandleCopyClick);
            // 
            // calleeDetailsView
            // 
            this.calleeDetailsView.Location = new System.Drawing.Point(143, 30);
            this.calleeDetailsView.MinimumSize = new System.Drawing.Size(20, 20);
            this.calleeDetailsView.Name = StringTable.ReadString(59626);
            this.calleeDetailsView.Size = new System.Drawing.Size(34, 117);
            this.calleeDetailsView.TabIndex = 0;
            // 
            // calleeDetailBrowser
            // 
            this.calleeDetailBrowser.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.calleeDetailBrowser.Location = new System.Drawing.Point(143, 488);
            this.calleeDetailBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.calleeDetailBrowser.Name = StringTable.ReadString(59671);
            this.calleeDetailBrowser.Size = new System.Drawing.Size(34, 117);
            this.calleeDetailBrowser.TabIndex = 6;
            // 
            // callerTreeBrowser
            // 
            this.callerTreeBrowser.Location = new System.Drawing.Point(0, 30);
            this.callerTreeBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.callerTreeBrowser.Name = StringTable.ReadString(59718);
            this.callerTreeBrowser.ScrollBarsEnabled = false;
            this.callerTreeBrowser.Size = new System.Drawing.Size(34, 117);
            this.callerTreeBrowser.TabIndex = 2;
            // 
            // calleeTreeBrowser
            // 
            this.calleeTreeBrowser.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.calleeTreeBrowser.Location = new System.Drawing.Point(0, 488);
            this.calleeTreeBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.calleeTreeBrowser.Name = StringTable.ReadString(59763);
            this.calleeTreeBrowser.ScrollBarsEnabled = false;
            this.calleeTreeBrowser.Size = new System.Drawing.Size(34, 117);
            this.calleeTreeBrowser.TabIndex = 8;
            // 
            // treeContextMenu
            // 
            this.treeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandMenuItem});
            this.treeContextMenu.Name = StringTable.ReadString(59810);
            this.treeContextMenu.Size = new System.Drawing.Size(114, 26);
            // 
            // expandMenuItem
            // 
            this.expandMenuItem.Image = TraceViewer.Icons.DeleteIcon;
            this.expandMenuItem.Name = StringTable.ReadString(59863);
            this.expandMenuItem.Size = new System.Drawing.Size(113, 22);
            this.expandMenuItem.Text = StringTable.ReadString(38178);
            // 
            // filterEditBox
            // 
            this.filterEditBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.filterEditBox.Location = new System.Drawing.Point(0, 0);
            this.filterEditBox.Name = StringTable.ReadString(47165);
            this.filterEditBox.Size = new System.Drawing.Size(195, 13);
            this.filterEditBox.TabIndex = 0;
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomOutMenuItem,
            this.fileMenuItem,
            this.zoomInMenuItem});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = StringTable.ReadString(59914);
            this.mainMenu.Size = new System.Drawing.Size(1284, 24);
            this.mainMenu.TabIndex = 31;
            this.mainMenu.Text = StringTable.ReadString(59914);
            this.mainMenu.Visible = false;
            // 
            // zoomOutMenuItem
            // 
            this.zoomOutMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyMenuItem,
            this.pasteMenuItem,
            this.printMenuItem});
            this.zoomOutMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.zoomOutMenuItem.MergeIndex = 1;
            this.zoomOutMenuItem.Name = StringTable.ReadString(59935);
            this.zoomOutMenuItem.Size = new System.Drawing.Size(37, 20);
            this.zoomOutMenuItem.Text = TraceViewer.Settings.pages;
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Image = TraceViewer.Icons.SearchFunction;
            this.copyMenuItem.Name = StringTable.ReadString(59978);
            this.copyMenuItem.ShortcutKeyDisplayString = StringTable.ReadString(60037);
            this.copyMenuItem.Size = new System.Drawing.Size(191, 22);
            this.copyMenuItem.Text = StringTable.ReadString(60050);
            this.copyMenuItem.Click += new System.EventHandler(this.TrackFocusedTree);
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.Image = TraceViewer.Icons.FindNext;
            this.pasteMenuItem.Name = StringTable.ReadString(50534);
            this.pasteMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.pasteMenuItem.Size = new System.Drawing.Size(191, 22);
            this.pasteMenuItem.Text = StringTable.ReadString(48272);
            this.pasteMenuItem.Click += new System.EventHandler(this.ShowSourceInfo);
            // 
            // printMenuItem
            // 
            this.printMenuItem.Image = TraceViewer.Icons.FindPrevious;
            this.printMenuItem.Name = StringTable.ReadString(60087);
            this.printMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.Shift)));
            this.printMenuItem.Size = new System.Drawing.Size(191, 22);
            this.printMenuItem.Text = StringTable.ReadString(48359);
            this.printMenuItem.Click += new System.EventHandler(this.ShowSourceInfoOrParent);
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewMenuItem,
            this.fileSeparator2});
            this.fileMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.fileMenuItem.MergeIndex = 2;
            this.fileMenuItem.Name = StringTable.ReadString(60146);
            this.fileMenuItem.Size = new System.Drawing.Size(41, 20);
            this.fileMenuItem.Text = StringTable.ReadString(60189);
            this.fileMenuItem.Click += new System.EventHandler(this.ShowHelp);
            // 
            // viewMenuItem
            // 
            this.viewMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsMenuItem,
            this.helpMenuItem,
            this.exportMenuItem,
            this.fileSeparator1,
            this.saveMenuItem});
            this.viewMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.viewMenuItem.MergeIndex = 0;
            this.viewMenuItem.Name = StringTable.ReadString(60200);
            this.viewMenuItem.Size = new System.Drawing.Size(134, 22);
            this.viewMenuItem.Text = StringTable.ReadString(60259);
            // 
            // toolsMenuItem
            // 
            this.toolsMenuItem.Name = StringTable.ReadString(60288);
            this.toolsMenuItem.Size = new System.Drawing.Size(210, 22);
            this.toolsMenuItem.Text = StringTable.ReadString(60367);
            this.toolsMenuItem.Click += new System.EventHandler(this.ShowCallerColumns);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Name = StringTable.ReadString(60418);
            this.helpMenuItem.Size = new System.Drawing.Size(210, 22);
            this.helpMenuItem.Text = StringTable.ReadString(60501);
            this.helpMenuItem.Click += new System.EventHandler(this.ShowDetailColumns);
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.Name = StringTable.ReadString(60556);
            this.exportMenuItem.Size = new System.Drawing.Size(210, 22);
            this.exportMenuItem.Text = StringTable.ReadString(60639);
            this.exportMenuItem.Click += new System.EventHandler(this.ShowSummaryColumns);
            // 
            // fileSeparator1
            // 
            this.fileSeparator1.Name = StringTable.ReadString(2632);
            this.fileSeparator1.Size = new System.Drawing.Size(207, 6);
            // 
            // saveMenuItem
            // 
            this.saveMenuItem.Name = StringTable.ReadString(60694);
            this.saveMenuItem.Size = new System.Drawing.Size(210, 22);
            this.saveMenuItem.Text = StringTable.ReadString(60757);
            this.saveMenuItem.Click += new System.EventHandler(this.ResetUiSettings);
            // 
            // fileSeparator2
            // 
            this.fileSeparator2.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.fileSeparator2.MergeIndex = 1;
            this.fileSeparator2.Name = StringTable.ReadString(2082);
            this.fileSeparator2.Size = new System.Drawing.Size(131, 6);
            // 
            // zoomInMenuItem
            // 
            this.zoomInMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.zoomInMenuItem.MergeIndex = 3;
            this.zoomInMenuItem.Name = StringTable.ReadString(60802);
            this.zoomInMenuItem.Size = new System.Drawing.Size(44, 20);
            this.zoomInMenuItem.Text = StringTable.ReadString(60847);
            // 
            // columnContextMenu
            // 
            this.columnContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyAllMenuItem,
            this.toolbarSeparator6,
            this.pageSetupMenuItem,
            this.chartSeparator4,
            this.chartRefreshMenuItem,
            this.showColumnMenuItem,
            this.columnSeparator2,
            this.sortAscMenuItem,
            this.columnSeparator3,
            this.chartPasteMenuItem,
            this.chartSeparator3,
            this.groupMenuItem,
            this.printSeparator,
            this.sortDescMenuItem});
            this.columnContextMenu.Name = StringTable.ReadString(60860);
            this.columnContextMenu.Size = new System.Drawing.Size(199, 216);
            this.columnContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.UpdateMenuState);
            // 
            // copyAllMenuItem
            // 
            this.copyAllMenuItem.Image = TraceViewer.Icons.callcontribution;
            this.copyAllMenuItem.Name = StringTable.ReadString(60905);
            this.copyAllMenuItem.Size = new System.Drawing.Size(198, 22);
            this.copyAllMenuItem.Text = StringTable.ReadString(60978);
            this.copyAllMenuItem.Click += new System.EventHandler(this.ShowFocusedItem);
            // 
            // toolbarSeparator6
            // 
            this.toolbarSeparator6.Name = StringTable.ReadString(61023);
            this.toolbarSeparator6.Size = new System.Drawing.Size(195, 6);
            // 
            // pageSetupMenuItem
            // 
            this.pageSetupMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printPreviewMenuItem,
            this.closeMenuItem,
            this.sortMenuItem});
            this.pageSetupMenuItem.Image = TraceViewer.Icons.AddFilter;
            this.pageSetupMenuItem.Name = StringTable.ReadString(61060);
            this.pageSetupMenuItem.Size = new System.Drawing.Size(198, 22);
            this.pageSetupMenuItem.Text = StringTable.ReadString(9540);
            // 
            // printPreviewMenuItem
            // 
            this.printPreviewMenuItem.Name = StringTable.ReadString(61099);
            this.printPreviewMenuItem.ShortcutKeys = System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.printPreviewMenuItem.Size = new System.Drawing.Size(262, 22);
            this.printPreviewMenuItem.Text = StringTable.ReadString(61176);
            this.printPreviewMenuItem.Click += new System.EventHandler(this.ExcludeSelected);
            // 
            // closeMenuItem
            // 
            this.closeMenuItem.Name = StringTable.ReadString(61227);
            this.closeMenuItem.ShortcutKeys = System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.closeMenuItem.Size = new System.Drawing.Size(262, 22);
            this.closeMenuItem.Text = StringTable.ReadString(61304);
            this.closeMenuItem.Click += new System.EventHandler(this.IncludeSelected);
            // 
            // sortMenuItem
            // 
            this.sortMenuItem.Name = StringTable.ReadString(61355);
            this.sortMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.sortMenuItem.Size = new System.Drawing.Size(262, 22);
            this.sortMenuItem.Text = StringTable.ReadString(33344);
            this.sortMenuItem.Click += new System.EventHandler(this.HandleFilterChanged);
            // 
            // chartSeparator4
            // 
            this.chartSeparator4.Name = StringTable.ReadString(61412);
            this.chartSeparator4.Size = new System.Drawing.Size(195, 6);
            // 
            // chartRefreshMenuItem
            // 
            this.chartRefreshMenuItem.Name = StringTable.ReadString(61453);
            this.chartRefreshMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.chartRefreshMenuItem.Size = new System.Drawing.Size(198, 22);
            this.chartRefreshMenuItem.Text = StringTable.ReadString(61514);
            this.chartRefreshMenuItem.Click += new System.EventHandler(this.ShowItemDetails);
            // 
            // showColumnMenuItem
            // 
            this.showColumnMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideColumnMenuItem,
            this.columnSeparator1,
            this.resetColumnsMenuItem,
            this.reloadMenuItem,
            this.toolbarSeparator2,
            this.recentFilesMenuItem,
            this.filtersMenuItem});
            this.showColumnMenuItem.Name = StringTable.ReadString(21041);
            this.showColumnMenuItem.Size = new System.Drawing.Size(198, 22);
            this.showColumnMenuItem.Text = StringTable.ReadString(61545);
            // 
            // hideColumnMenuItem
            // 
            this.hideColumnMenuItem.Name = StringTable.ReadString(61556);
            this.hideColumnMenuItem.Size = new System.Drawing.Size(261, 22);
            this.hideColumnMenuItem.Text = StringTable.ReadString(61623);
            this.hideColumnMenuItem.Click += new System.EventHandler(this.OnCopyClicked);
            // 
            // columnSeparator1
            // 
            this.columnSeparator1.Name = StringTable.ReadString(4449);
            this.columnSeparator1.Size = new System.Drawing.Size(258, 6);
            // 
            // resetColumnsMenuItem
            // 
            this.resetColumnsMenuItem.Name = StringTable.ReadString(51369);
            this.resetColumnsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
            this.resetColumnsMenuItem.Size = new System.Drawing.Size(261, 22);
            this.resetColumnsMenuItem.Text = StringTable.ReadString(61662);
            this.resetColumnsMenuItem.Click += new System.EventHandler(this.ApplyCallerColumnVisibility);
            // 
            // reloadMenuItem
            // 
            this.reloadMenuItem.Name = StringTable.ReadString(61719);
            this.reloadMenuItem.ShortcutKeys = System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control;
            this.reloadMenuItem.Size = new System.Drawing.Size(261, 22);
            this.reloadMenuItem.Text = StringTable.ReadString(61794);
            this.reloadMenuItem.Click += new System.EventHandler(this.ApplyCalleeColumnVisibility);
            // 
            // toolbarSeparator2
            // 
            this.toolbarSeparator2.Name = StringTable.ReadString(61847);
            this.toolbarSeparator2.Size = new System.Drawing.Size(258, 6);
            // 
            // recentFilesMenuItem
            // 
            this.recentFilesMenuItem.Name = StringTable.ReadString(61884);
            this.recentFilesMenuItem.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.recentFilesMenuItem.Size = new System.Drawing.Size(261, 22);
            this.recentFilesMenuItem.Text = StringTable.ReadString(61959);
            this.recentFilesMenuItem.Click += new System.EventHandler(this.OnCallerColumnsChanged);
            // 
            // filtersMenuItem
            // 
            this.filtersMenuItem.Name = StringTable.ReadString(62008);
            this.filtersMenuItem.ShortcutKeys = System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.filtersMenuItem.Size = new System.Drawing.Size(261, 22);
            this.filtersMenuItem.Text = StringTable.ReadString(62081);
            this.filtersMenuItem.Click += new System.EventHandler(this.OnCalleeColumnsChanged);
            // 
            // columnSeparator2
            // 
            this.columnSeparator2.Name = StringTable.ReadString(62128);
            this.columnSeparator2.Size = new System.Drawing.Size(195, 6);
            // 
            // sortAscMenuItem
            // 
            this.sortAscMenuItem.Name = StringTable.ReadString(62165);
            this.sortAscMenuItem.Size = new System.Drawing.Size(198, 22);
            this.sortAscMenuItem.Text = StringTable.ReadString(62222);
            this.sortAscMenuItem.Click += new System.EventHandler(this.HandleMenuItemClick);
            // 
            // columnSeparator3
            // 
            this.columnSeparator3.Name = StringTable.ReadString(62261);
            this.columnSeparator3.Size = new System.Drawing.Size(195, 6);
            // 
            // chartPasteMenuItem
            // 
            this.chartPasteMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chartResetMenuItem});
            this.chartPasteMenuItem.Name = StringTable.ReadString(62298);
            this.chartPasteMenuItem.Size = new System.Drawing.Size(198, 22);
            this.chartPasteMenuItem.Text = StringTable.ReadString(14631);
            // 
            // chartResetMenuItem
            // 
            this.chartResetMenuItem.Name = StringTable.ReadString(62337);
            this.chartResetMenuItem.ShortcutKeys = System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.chartResetMenuItem.Size = new System.Drawing.Size(345, 22);
            this.chartResetMenuItem.Text = StringTable.ReadString(62376);
            this.chartResetMenuItem.Click += new System.EventHandler(this.ShowCallStackDialog);
            // 
            // chartSeparator3
            // 
            this.chartSeparator3.Name = StringTable.ReadString(62459);
            this.chartSeparator3.Size = new System.Drawing.Size(195, 6);
            // 
            // groupMenuItem
            // 
            this.groupMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jumpMenuItem,
            this.unbookmarkMenuItem,
            this.bookmarkMenuItem});
            this.groupMenuItem.Name = StringTable.ReadString(62498);
            this.groupMenuItem.Size = new System.Drawing.Size(198, 22);
            this.groupMenuItem.Text = StringTable.ReadString(62577);
            // 
            // jumpMenuItem
            // 
            this.jumpMenuItem.Image = TraceViewer.Icons.Function;
            this.jumpMenuItem.Name = StringTable.ReadString(62628);
            this.jumpMenuItem.Size = new System.Drawing.Size(231, 22);
            this.jumpMenuItem.Text = StringTable.ReadString(62699);
            this.jumpMenuItem.Click += new System.EventHandler(this.HandleRefreshClick);
            // 
            // unbookmarkMenuItem
            // 
            this.unbookmarkMenuItem.Image = TraceViewer.Icons.CallStackView;
            this.unbookmarkMenuItem.Name = StringTable.ReadString(62748);
            this.unbookmarkMenuItem.Size = new System.Drawing.Size(231, 22);
            this.unbookmarkMenuItem.Text = StringTable.ReadString(62819);
            this.unbookmarkMenuItem.Click += new System.EventHandler(this.HandleExportClick);
            // 
            // bookmarkMenuItem
            // 
            this.bookmarkMenuItem.Image = TraceViewer.Icons.trace_history;
            this.bookmarkMenuItem.Name = StringTable.ReadString(62872);
            this.bookmarkMenuItem.Size = new System.Drawing.Size(231, 22);
            this.bookmarkMenuItem.Text = StringTable.ReadString(62937);
            this.bookmarkMenuItem.Click += new System.EventHandler(this.HandleCopyClick);
            // 
            // printSeparator
            // 
            this.printSeparator.Name = StringTable.ReadString(63006);
            this.printSeparator.Size = new System.Drawing.Size(195, 6);
            // 
            // sortDescMenuItem
            // 
            this.sortDescMenuItem.Image = TraceViewer.Icons.ViewSourceCode;
            this.sortDescMenuItem.Name = StringTable.ReadString(63043);
            this.sortDescMenuItem.Size = new System.Drawing.Size(198, 22);
            this.sortDescMenuItem.Text = StringTable.ReadString(63098);
            this.sortDescMenuItem.Click += new System.EventHandler(this.OnViewSourceClicked);
            // 
            // chartContextMenu
            // 
            this.chartContextMenu.Name = StringTable.ReadString(1767);
            this.chartContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // splitContainer
            // 
            this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = StringTable.ReadString(63123);
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.filterState);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.callerPieChart);
            this.splitContainer.Panel2.Controls.Add(this.callerTree);
            this.splitContainer.Panel2.Controls.Add(this.calleePieChart);
            this.splitContainer.Panel2.Controls.Add(this.calleeDetailsView);
            this.splitContainer.Panel2.Controls.Add(this.calleeDetailBrowser);
            this.splitContainer.Panel2.Controls.Add(this.calleeTree);
            this.splitContainer.Panel2.Controls.Add(this.callerTreeBrowser);
            this.splitContainer.Panel2.Controls.Add(this.bookmarkEnd);
            this.splitContainer.Panel2.Controls.Add(this.calleeTreeBrowser);
            this.splitContainer.Panel2.Controls.Add(this.mainToolStrip);
            this.splitContainer.Size = new System.Drawing.Size(1284, 778);
            this.splitContainer.SplitterDistance = 300;
            this.splitContainer.TabIndex = 0;
            // 
            // filterState
            // 
            this.filterState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filterState.Location = new System.Drawing.Point(0, 0);
            this.filterState.Name = StringTable.ReadString(63154);
            this.filterState.Size = new System.Drawing.Size(1280, 151);
            this.filterState.TabIndex = 0;
            // 
            // callerTree
            // 
            this.callerTree.AllowAutoScrollMainColumn = false;
            this.callerTree.AllowDrop = true;
            this.callerTree.ColumnCustomizeFormTitle = StringTable.ReadString(63187);
            this.callerTree.Columns.Add(this.colorColumn2);
            this.callerTree.Columns.Add(this.countColumn);
            this.callerTree.Columns.Add(this.classNameColumn);
            this.callerTree.Columns.Add(this.callerNameColumn);
            this.callerTree.Columns.Add(this.colorColumn);
            this.callerTree.Columns.Add(this.callsColumn2);
            this.callerTree.Columns.Add(this.flagsColumn);
            this.callerTree.Columns.Add(this.childColumn);
            this.callerTree.Columns.Add(this.averageColumn);
            this.callerTree.Columns.Add(this.inclusiveColumn);
            this.callerTree.Columns.Add(this.handleColumn);
            this.callerTree.Columns.Add(this.averagePerCallColumn);
            this.callerTree.Columns.Add(this.idColumn);
            this.callerTree.Columns.Add(this.medianColumn);
            this.callerTree.Columns.Add(this.percentPerCallColumn);
            this.callerTree.Columns.Add(this.parentColumn);
            this.callerTree.Columns.Add(this.CallsPercentColumn);
            this.callerTree.Columns.Add(this.OwnPercentSubColumn);
            this.callerTree.Columns.Add(this.MethodPercentTotalColumn);
            this.callerTree.Columns.Add(this.CallsSubtotalColumn);
            this.callerTree.Columns.Add(this.MethodTimeSubColumn);
            this.callerTree.Columns.Add(this.OwnTimeSubColumn);
            this.callerTree.Columns.Add(this.startColumn);
            this.callerTree.Columns.Add(this.endColumn);
            this.callerTree.Columns.Add(this.processIdColumn);
            this.callerTree.Columns.Add(this.endColumn2);
            this.callerTree.Columns.Add(this.durationColumn2);
            this.callerTree.Columns.Add(this.nameColumn2);
            this.callerTree.ContextMenuStrip = this.columnContextMenu;
            this.callerTree.EnableAlternateRows = true;
            this.callerTree.Location = new System.Drawing.Point(180, 491);
            this.callerTree.EnableIndentIndication = false;
            this.callerTree.HeaderControl.Padding = new System.Windows.Forms.Padding(180, 0, 0, 0);
            this.callerTree.HeaderControl.Margin = new System.Windows.Forms.Padding(180, 0, 0, 0);
            this.callerTree.MainColumn = this.callerNameColumn;
            this.callerTree.AllowAutoScrollMainColumn = true;
            this.callerTree.MaximumCustomizedRows = 0;
            this.callerTree.Name = StringTable.ReadString(63270);
            this.callerTree.RowEvenStyleBackup = null;
            this.callerTree.RowOddStyleBackup = null;
            this.callerTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.callerTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.callerTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.callerTree.Size = new System.Drawing.Size(1099, 117);
            this.callerTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.WindowsForms;
            this.callerTree.TabIndex = 0;
            this.callerTree.FocusRowChanged += new System.EventHandler(this.TrackFocusOnLeave);
            this.callerTree.CellDoubleClick += new System.EventHandler(this.OnCallerSelectionChanged);
            // 
            // colorColumn2
            // 
            this.colorColumn2.Caption = null;
            this.colorColumn2.MinWidth = 15;
            this.colorColumn2.Name = StringTable.ReadString(63329);
            this.colorColumn2.Width = 15;
            // 
            // countColumn
            // 
            this.countColumn.Caption = StringTable.ReadString(18288);
            this.countColumn.Name = StringTable.ReadString(63366);
            this.countColumn.Sortable = false;
            this.countColumn.Width = 400;
            // 
            // classNameColumn
            // 
            this.classNameColumn.Caption = StringTable.ReadString(17378);
            this.classNameColumn.Name = StringTable.ReadString(63411);
            this.classNameColumn.Sortable = false;
            this.classNameColumn.Width = 400;
            // 
            // callerNameColumn
            // 
            this.callerNameColumn.Caption = StringTable.ReadString(63456);
            this.callerNameColumn.Name = StringTable.ReadString(63485);
            this.callerNameColumn.Width = 400;
            // 
            // colorColumn
            // 
            this.colorColumn.Caption = StringTable.ReadString(63536);
            this.colorColumn.Name = StringTable.ReadString(63573);
            // 
            // callsColumn2
            // 
            this.callsColumn2.Caption = StringTable.ReadString(31871);
            this.callsColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callsColumn2.Name = StringTable.ReadString(63616);
            this.callsColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // flagsColumn
            // 
            this.flagsColumn.Caption = StringTable.ReadString(63669);
            this.flagsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.flagsColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(63710))));
            this.flagsColumn.Name = StringTable.ReadString(63771);
            this.flagsColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.flagsColumn.Width = 140;
            // 
            // childColumn
            // 
            this.childColumn.Caption = StringTable.ReadString(63822);
            this.childColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.childColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(63875))));
            this.childColumn.Name = StringTable.ReadString(63946);
            this.childColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.childColumn.Width = 140;
            // 
            // averageColumn
            // 
            this.averageColumn.Caption = StringTable.ReadString(64007);
            this.averageColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.averageColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(64044))));
            this.averageColumn.Name = StringTable.ReadString(64101);
            this.averageColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.averageColumn.Width = 140;
            // 
            // inclusiveColumn
            // 
            this.inclusiveColumn.Active = false;
            this.inclusiveColumn.Caption = StringTable.ReadString(64148);
            this.inclusiveColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.inclusiveColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(64189))));
            this.inclusiveColumn.Name = StringTable.ReadString(64250);
            this.inclusiveColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.inclusiveColumn.Width = 140;
            // 
            // handleColumn
            // 
            this.handleColumn.Active = false;
            this.handleColumn.Caption = StringTable.ReadString(64301);
            this.handleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.handleColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(64342))));
            this.handleColumn.Name = StringTable.ReadString(64403);
            this.handleColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.handleColumn.Width = 140;
            // 
            // averagePerCallColumn
            // 
            this.averagePerCallColumn.Caption = StringTable.ReadString(64454);
            this.averagePerCallColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.averagePerCallColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(64495))));
            this.averagePerCallColumn.Name = StringTable.ReadString(64556);
            this.averagePerCallColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.averagePerCallColumn.Width = 140;
            // 
            // idColumn
            // 
            this.idColumn.Active = false;
            this.idColumn.Caption = StringTable.ReadString(64607);
            this.idColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.idColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(64644))));
            this.idColumn.Name = StringTable.ReadString(64701);
            this.idColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.idColumn.Width = 140;
            // 
            // medianColumn
            // 
            this.medianColumn.Active = false;
            this.medianColumn.Caption = StringTable.ReadString(64748);
            this.medianColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.medianColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(64785))));
            this.medianColumn.Name = StringTable.ReadString(64842);
            this.medianColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.medianColumn.Width = 140;
            // 
            // percentPerCallColumn
            // 
            this.percentPerCallColumn.Caption = StringTable.ReadString(64889);
            this.percentPerCallColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.percentPerCallColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(64926))));
            this.percentPerCallColumn.Name = StringTable.ReadString(64983);
            this.percentPerCallColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.percentPerCallColumn.Width = 140;
            // 
            // parentColumn
            // 
            this.parentColumn.Caption = StringTable.ReadString(39766);
            this.parentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.parentColumn.Name = StringTable.ReadString(65030);
            this.parentColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // CallsPercentColumn
            // 
            this.CallsPercentColumn.Caption = StringTable.ReadString(41376);
            this.CallsPercentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.CallsPercentColumn.Name = StringTable.ReadString(65091);
            this.CallsPercentColumn.Sortable = false;
            // 
            // OwnPercentSubColumn
            // 
            this.OwnPercentSubColumn.Caption = StringTable.ReadString(65154);
            this.OwnPercentSubColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.OwnPercentSubColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(65203))));
            this.OwnPercentSubColumn.Name = StringTable.ReadString(65284);
            this.OwnPercentSubColumn.Sortable = false;
            // 
            // MethodPercentTotalColumn
            // 
            this.MethodPercentTotalColumn.Caption = StringTable.ReadString(65355);
            this.MethodPercentTotalColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.MethodPercentTotalColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(65408))));
            this.MethodPercentTotalColumn.Name = StringTable.ReadString(65497);
            this.MethodPercentTotalColumn.Sortable = false;
            // 
            // CallsSubtotalColumn
            // 
            this.CallsSubtotalColumn.Caption = StringTable.ReadString(41070);
            this.CallsSubtotalColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.CallsSubtotalColumn.Name = StringTable.ReadString(65576);
            // 
            // MethodTimeSubColumn
            // 
            this.MethodTimeSubColumn.Caption = StringTable.ReadString(65623);
            this.MethodTimeSubColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.MethodTimeSubColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(65668))));
            this.MethodTimeSubColumn.Name = StringTable.ReadString(65733);
            this.MethodTimeSubColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // OwnTimeSubColumn
            // 
            this.OwnTimeSubColumn.Caption = StringTable.ReadString(65788);
            this.OwnTimeSubColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.OwnTimeSubColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(65829))));
            this.OwnTimeSubColumn.Name = StringTable.ReadString(65890);
            this.OwnTimeSubColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // startColumn
            // 
            this.startColumn.Caption = StringTable.ReadString(65941);
            this.startColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.startColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(65974))));
            this.startColumn.Name = StringTable.ReadString(66037);
            this.startColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // endColumn
            // 
            this.endColumn.Caption = StringTable.ReadString(66090);
            this.endColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.endColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(66131))));
            this.endColumn.Name = StringTable.ReadString(66198);
            this.endColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // processIdColumn
            // 
            this.processIdColumn.Caption = StringTable.ReadString(66255);
            this.processIdColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.processIdColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(66312))));
            this.processIdColumn.Name = StringTable.ReadString(66383);
            this.processIdColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // endColumn2
            // 
            this.endColumn2.Caption = StringTable.ReadString(66444);
            this.endColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.endColumn2.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(66505))));
            this.endColumn2.Name = StringTable.ReadString(66580);
            this.endColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // durationColumn2
            // 
            this.durationColumn2.Caption = "";
            this.durationColumn2.Name = StringTable.ReadString(66645);
            this.durationColumn2.Sortable = false;
            this.durationColumn2.Width = 18;
            // 
            // calleeTree
            // 
            this.calleeTree.AllowAutoScrollMainColumn = false;
            this.calleeTree.AllowDrop = true;
            this.calleeTree.ColumnCustomizeFormTitle = StringTable.ReadString(66694);
            this.calleeTree.Columns.Add(this.categoryColumn);
            this.calleeTree.Columns.Add(this.callCountColumn2);
            this.calleeTree.Columns.Add(this.classColumn);
            this.calleeTree.Columns.Add(this.nameColumn);
            this.calleeTree.Columns.Add(this.calleeNameColumn);
            this.calleeTree.Columns.Add(this.percentColumn);
            this.calleeTree.Columns.Add(this.callCountColumn);
            this.calleeTree.Columns.Add(this.calleeColumn);
            this.calleeTree.Columns.Add(this.percentColumn2);
            this.calleeTree.Columns.Add(this.callTimeColumn);
            this.calleeTree.Columns.Add(this.addressColumn);
            this.calleeTree.Columns.Add(this.minTimeColumn);
            this.calleeTree.Columns.Add(this.averageTotalTimeColumn);
            this.calleeTree.Columns.Add(this.minTimeColumn2);
            this.calleeTree.Columns.Add(this.maxTimeColumn);
            this.calleeTree.Columns.Add(this.averageCallTimeColumn);
            this.calleeTree.Columns.Add(this.MethodPercentSubColumn);
            this.calleeTree.Columns.Add(this.OwnPercentTotalColumn);
            this.calleeTree.Columns.Add(this.CallsPercentTotalColumn);
            this.calleeTree.Columns.Add(this.OwnTimeTotalColumn);
            this.calleeTree.Columns.Add(this.MethodTimeTotalColumn);
            this.calleeTree.Columns.Add(this.CallsTotalColumn);
            this.calleeTree.Columns.Add(this.gpuTimeColumn);
            this.calleeTree.Columns.Add(this.cpuColumn);
            this.calleeTree.Columns.Add(this.cpuTimeColumn);
            this.calleeTree.Columns.Add(this.cpuLoadColumn);
            this.calleeTree.Columns.Add(this.kindColumn);
            this.calleeTree.ContextMenuStrip = this.columnContextMenu;
            this.calleeTree.EnableAlternateRows = true;
            this.calleeTree.Location = new System.Drawing.Point(178, 30);
            this.calleeTree.EnableIndentIndication = true;
            this.calleeTree.HeaderControl.Padding = new System.Windows.Forms.Padding(180, 0, 0, 0);
            this.calleeTree.HeaderControl.Margin = new System.Windows.Forms.Padding(180, 0, 0, 0);
            this.calleeTree.MainColumn = this.calleeNameColumn;
            this.calleeTree.AllowAutoScrollMainColumn = true;
            this.calleeTree.MaximumCustomizedRows = 0;
            this.calleeTree.Name = StringTable.ReadString(66775);
            this.calleeTree.RowEvenStyleBackup = null;
            this.calleeTree.RowOddStyleBackup = null;
            this.calleeTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.calleeTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.calleeTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.calleeTree.Size = new System.Drawing.Size(1099, 117);
            this.calleeTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.WindowsForms;
            this.calleeTree.TabIndex = 3;
            this.calleeTree.FocusRowChanged += new System.EventHandler(this.TrackFocusOnEnter);
            this.calleeTree.DoubleClick += new System.EventHandler(this.OnCalleeSelectionChanged);
            // 
            // categoryColumn
            // 
            this.categoryColumn.Caption = null;
            this.categoryColumn.MinWidth = 15;
            this.categoryColumn.Name = StringTable.ReadString(66832);
            this.categoryColumn.Sortable = false;
            this.categoryColumn.Width = 15;
            // 
            // callCountColumn2
            // 
            this.callCountColumn2.Caption = StringTable.ReadString(18288);
            this.callCountColumn2.Name = StringTable.ReadString(66871);
            this.callCountColumn2.Sortable = false;
            this.callCountColumn2.Width = 400;
            // 
            // classColumn
            // 
            this.classColumn.Caption = StringTable.ReadString(17378);
            this.classColumn.Name = StringTable.ReadString(66918);
            this.classColumn.Sortable = false;
            this.classColumn.Width = 400;
            // 
            // nameColumn
            // 
            this.nameColumn.Caption = "";
            this.nameColumn.Name = StringTable.ReadString(66965);
            this.nameColumn.Sortable = false;
            this.nameColumn.Width = 18;
            // 
            // calleeNameColumn
            // 
            this.calleeNameColumn.Caption = StringTable.ReadString(41014);
            this.calleeNameColumn.Name = StringTable.ReadString(56631);
            this.calleeNameColumn.Width = 400;
            // 
            // percentColumn
            // 
            this.percentColumn.Caption = StringTable.ReadString(63536);
            this.percentColumn.Name = StringTable.ReadString(67010);
            // 
            // callCountColumn
            // 
            this.callCountColumn.Caption = StringTable.ReadString(31871);
            this.callCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callCountColumn.Name = StringTable.ReadString(67055);
            this.callCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // calleeColumn
            // 
            this.calleeColumn.Caption = StringTable.ReadString(63669);
            this.calleeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.calleeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(67110))));
            this.calleeColumn.Name = StringTable.ReadString(67173);
            this.calleeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.calleeColumn.Width = 140;
            // 
            // percentColumn2
            // 
            this.percentColumn2.Caption = StringTable.ReadString(63822);
            this.percentColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.percentColumn2.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(67226))));
            this.percentColumn2.Name = StringTable.ReadString(67299);
            this.percentColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.percentColumn2.Width = 140;
            // 
            // callTimeColumn
            // 
            this.callTimeColumn.Caption = StringTable.ReadString(64007);
            this.callTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(67362))));
            this.callTimeColumn.Name = StringTable.ReadString(67421);
            this.callTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.callTimeColumn.Width = 140;
            // 
            // addressColumn
            // 
            this.addressColumn.Active = false;
            this.addressColumn.Caption = StringTable.ReadString(64148);
            this.addressColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.addressColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(67470))));
            this.addressColumn.Name = StringTable.ReadString(67533);
            this.addressColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.addressColumn.Width = 140;
            // 
            // minTimeColumn
            // 
            this.minTimeColumn.Active = false;
            this.minTimeColumn.Caption = StringTable.ReadString(64301);
            this.minTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.minTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(67586))));
            this.minTimeColumn.Name = StringTable.ReadString(67649);
            this.minTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.minTimeColumn.Width = 140;
            // 
            // averageTotalTimeColumn
            // 
            this.averageTotalTimeColumn.Caption = StringTable.ReadString(64454);
            this.averageTotalTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.averageTotalTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(67702))));
            this.averageTotalTimeColumn.Name = StringTable.ReadString(67765);
            this.averageTotalTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.averageTotalTimeColumn.Width = 140;
            // 
            // minTimeColumn2
            // 
            this.minTimeColumn2.Active = false;
            this.minTimeColumn2.Caption = StringTable.ReadString(64607);
            this.minTimeColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.minTimeColumn2.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(67818))));
            this.minTimeColumn2.Name = StringTable.ReadString(67877);
            this.minTimeColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.minTimeColumn2.Width = 140;
            // 
            // maxTimeColumn
            // 
            this.maxTimeColumn.Active = false;
            this.maxTimeColumn.Caption = StringTable.ReadString(64748);
            this.maxTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.maxTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(67926))));
            this.maxTimeColumn.Name = StringTable.ReadString(67985);
            this.maxTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.maxTimeColumn.Width = 140;
            // 
            // averageCallTimeColumn
            // 
            this.averageCallTimeColumn.Caption = StringTable.ReadString(64889);
            this.averageCallTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.averageCallTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(68034))));
            this.averageCallTimeColumn.Name = StringTable.ReadString(68093);
            this.averageCallTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.averageCallTimeColumn.Width = 140;
            // 
            // MethodPercentSubColumn
            // 
            this.MethodPercentSubColumn.Caption = StringTable.ReadString(65355);
            this.MethodPercentSubColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.MethodPercentSubColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(68142))));
            this.MethodPercentSubColumn.Name = StringTable.ReadString(68233);
            this.MethodPercentSubColumn.Sortable = false;
            this.MethodPercentSubColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // OwnPercentTotalColumn
            // 
            this.OwnPercentTotalColumn.Caption = StringTable.ReadString(65154);
            this.OwnPercentTotalColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.OwnPercentTotalColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(68314))));
            this.OwnPercentTotalColumn.Name = StringTable.ReadString(68397);
            this.OwnPercentTotalColumn.Sortable = false;
            this.OwnPercentTotalColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // CallsPercentTotalColumn
            // 
            this.CallsPercentTotalColumn.Caption = StringTable.ReadString(41376);
            this.CallsPercentTotalColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.CallsPercentTotalColumn.Name = StringTable.ReadString(68470);
            this.CallsPercentTotalColumn.Sortable = false;
            this.CallsPercentTotalColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // OwnTimeTotalColumn
            // 
            this.OwnTimeTotalColumn.Caption = StringTable.ReadString(65788);
            this.OwnTimeTotalColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.OwnTimeTotalColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(68535))));
            this.OwnTimeTotalColumn.Name = StringTable.ReadString(68598);
            this.OwnTimeTotalColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // MethodTimeTotalColumn
            // 
            this.MethodTimeTotalColumn.Caption = StringTable.ReadString(65623);
            this.MethodTimeTotalColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.MethodTimeTotalColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(68651))));
            this.MethodTimeTotalColumn.Name = StringTable.ReadString(68718);
            this.MethodTimeTotalColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // CallsTotalColumn
            // 
            this.CallsTotalColumn.Caption = StringTable.ReadString(41070);
            this.CallsTotalColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.CallsTotalColumn.Name = StringTable.ReadString(68775);
            this.CallsTotalColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // gpuTimeColumn
            // 
            this.gpuTimeColumn.Caption = StringTable.ReadString(65941);
            this.gpuTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.gpuTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(68824))));
            this.gpuTimeColumn.Name = StringTable.ReadString(68889);
            this.gpuTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // cpuColumn
            // 
            this.cpuColumn.Caption = StringTable.ReadString(66090);
            this.cpuColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.cpuColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(68944))));
            this.cpuColumn.Name = StringTable.ReadString(69013);
            this.cpuColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // cpuTimeColumn
            // 
            this.cpuTimeColumn.Caption = StringTable.ReadString(66255);
            this.cpuTimeColumn.CellStyle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.cpuTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.cpuTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(69072))));
            this.cpuTimeColumn.Name = StringTable.ReadString(69145);
            this.cpuTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // cpuLoadColumn
            // 
            this.cpuLoadColumn.Caption = StringTable.ReadString(66444);
            this.cpuLoadColumn.CellStyle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.cpuLoadColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.cpuLoadColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(69208))));
            this.cpuLoadColumn.Name = StringTable.ReadString(69285);
            this.cpuLoadColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // bookmarkEnd
            // 
            this.bookmarkEnd.AllowAutoScrollMainColumn = false;
            this.bookmarkEnd.AllowDrop = true;
            this.bookmarkEnd.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.bookmarkEnd.ColumnCustomizeFormTitle = StringTable.ReadString(69352);
            this.bookmarkEnd.Columns.Add(this.groupColumn);
            this.bookmarkEnd.Columns.Add(this.memoryColumn);
            this.bookmarkEnd.Columns.Add(this.allocationColumn);
            this.bookmarkEnd.Columns.Add(this.nameColumn3);
            this.bookmarkEnd.Columns.Add(this.callsColumn);
            this.bookmarkEnd.Columns.Add(this.targetColumn);
            this.bookmarkEnd.Columns.Add(this.countColumn2);
            this.bookmarkEnd.Columns.Add(this.selfTimeColumn);
            this.bookmarkEnd.Columns.Add(this.lineColumn);
            this.bookmarkEnd.Columns.Add(this.fileColumn);
            this.bookmarkEnd.Columns.Add(this.averageTimeColumn);
            this.bookmarkEnd.Columns.Add(this.moduleColumn);
            this.bookmarkEnd.Columns.Add(this.assemblyColumn);
            this.bookmarkEnd.Columns.Add(this.averageSelfColumn);
            this.bookmarkEnd.Columns.Add(this.baselineColumn);
            this.bookmarkEnd.Columns.Add(this.CallsColumn);
            this.bookmarkEnd.Columns.Add(this.MethodTimeColumn);
            this.bookmarkEnd.Columns.Add(this.OwnTimeColumn);
            this.bookmarkEnd.Columns.Add(this.CallsPercentSubColumn);
            this.bookmarkEnd.Columns.Add(this.MethodPercentColumn);
            this.bookmarkEnd.Columns.Add(this.OwnPercentColumn);
            this.bookmarkEnd.Columns.Add(this.frameCountColumn);
            this.bookmarkEnd.Columns.Add(this.frameTimeColumn);
            this.bookmarkEnd.Columns.Add(this.frameRateColumn);
            this.bookmarkEnd.Columns.Add(this.durationColumn);
            this.bookmarkEnd.Columns.Add(this.sampleColumn);
            this.bookmarkEnd.ContextMenuStrip = this.columnContextMenu;
            this.bookmarkEnd.Editors.Add(this.valueCellEditor);
            this.bookmarkEnd.EnableAlternateRows = true;
            this.bookmarkEnd.Location = new System.Drawing.Point(0, 292);
            this.bookmarkEnd.MaximumCustomizedRows = 0;
            this.bookmarkEnd.Name = StringTable.ReadString(69435);
            this.bookmarkEnd.RowEvenStyleBackup = null;
            this.bookmarkEnd.RowOddStyleBackup = null;
            this.bookmarkEnd.RowSelectedStyle.BackColor = System.Drawing.SystemColors.HighlightText;
            this.bookmarkEnd.RowSelectedStyle.BorderColor = System.Drawing.SystemColors.HighlightText;
            this.bookmarkEnd.RowSelectedStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bookmarkEnd.RowSelectedUnfocusedStyle.BackColor = System.Drawing.SystemColors.HighlightText;
            this.bookmarkEnd.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bookmarkEnd.RowStyle.BackColor = System.Drawing.Color.White;
            this.bookmarkEnd.ShowRootRow = false;
            this.bookmarkEnd.Size = new System.Drawing.Size(1277, 59);
            this.bookmarkEnd.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.WindowsForms;
            this.bookmarkEnd.TabIndex = 5;
            // 
            // groupColumn
            // 
            this.groupColumn.Caption = StringTable.ReadString(1320);
            this.groupColumn.CellEditor = this.nameCellEditor;
            this.groupColumn.Name = StringTable.ReadString(21965);
            this.groupColumn.Sortable = false;
            this.groupColumn.Width = 90;
            // 
            // nameCellEditor
            // 
            this.nameCellEditor.Control = this.searchEditBox;
            this.nameCellEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.EditControlWhenFocused;
            this.nameCellEditor.InitializeControl += new Infralution.Controls.VirtualTree.CellEditorInitializeHandler(this.OnCellEditorInitialized);
            // 
            // searchEditBox
            // 
            this.searchEditBox.Location = new System.Drawing.Point(0, 0);
            this.searchEditBox.Name = StringTable.ReadString(69474);
            this.searchEditBox.Size = new System.Drawing.Size(195, 20);
            this.searchEditBox.TabIndex = 0;
            // 
            // memoryColumn
            // 
            this.memoryColumn.Caption = StringTable.ReadString(18288);
            this.memoryColumn.Name = StringTable.ReadString(39487);
            this.memoryColumn.Sortable = false;
            this.memoryColumn.Width = 400;
            // 
            // allocationColumn
            // 
            this.allocationColumn.Caption = StringTable.ReadString(17378);
            this.allocationColumn.Name = StringTable.ReadString(39518);
            this.allocationColumn.Sortable = false;
            this.allocationColumn.Width = 400;
            // 
            // nameColumn3
            // 
            this.nameColumn3.Caption = StringTable.ReadString(17866);
            this.nameColumn3.CellEditor = this.valueCellEditor;
            this.nameColumn3.Name = StringTable.ReadString(39578);
            this.nameColumn3.Sortable = false;
            this.nameColumn3.Width = 400;
            // 
            // valueCellEditor
            // 
            this.valueCellEditor.Control = this.pathEditBox;
            this.valueCellEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.EditControlWhenFocused;
            this.valueCellEditor.InitializeControl += new Infralution.Controls.VirtualTree.CellEditorInitializeHandler(this.AttachEditorEnter);
            // 
            // pathEditBox
            // 
            this.pathEditBox.Location = new System.Drawing.Point(0, 0);
            this.pathEditBox.Name = StringTable.ReadString(69509);
            this.pathEditBox.Size = new System.Drawing.Size(195, 20);
            this.pathEditBox.TabIndex = 0;
            // 
            // callsColumn
            // 
            this.callsColumn.Caption = StringTable.ReadString(31871);
            this.callsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callsColumn.Name = StringTable.ReadString(35802);
            this.callsColumn.Sortable = false;
            // 
            // targetColumn
            // 
            this.targetColumn.Caption = StringTable.ReadString(63669);
            this.targetColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.targetColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(39869))));
            this.targetColumn.Name = StringTable.ReadString(39916);
            this.targetColumn.Sortable = false;
            this.targetColumn.Width = 140;
            // 
            // countColumn2
            // 
            this.countColumn2.Caption = StringTable.ReadString(63822);
            this.countColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.countColumn2.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(69544))));
            this.countColumn2.Name = StringTable.ReadString(69601);
            this.countColumn2.Sortable = false;
            this.countColumn2.Width = 140;
            // 
            // selfTimeColumn
            // 
            this.selfTimeColumn.Caption = StringTable.ReadString(64007);
            this.selfTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.selfTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(40103))));
            this.selfTimeColumn.Name = StringTable.ReadString(40146);
            this.selfTimeColumn.Sortable = false;
            this.selfTimeColumn.Width = 140;
            // 
            // lineColumn
            // 
            this.lineColumn.Active = false;
            this.lineColumn.Caption = StringTable.ReadString(64148);
            this.lineColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.lineColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(40325))));
            this.lineColumn.Name = StringTable.ReadString(40372);
            this.lineColumn.Sortable = false;
            this.lineColumn.Width = 140;
            // 
            // fileColumn
            // 
            this.fileColumn.Active = false;
            this.fileColumn.Caption = StringTable.ReadString(64301);
            this.fileColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.fileColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(40444))));
            this.fileColumn.Name = StringTable.ReadString(40491);
            this.fileColumn.Sortable = false;
            this.fileColumn.Width = 140;
            // 
            // averageTimeColumn
            // 
            this.averageTimeColumn.Caption = StringTable.ReadString(64454);
            this.averageTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.averageTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(40563))));
            this.averageTimeColumn.Name = StringTable.ReadString(40610);
            this.averageTimeColumn.Sortable = false;
            this.averageTimeColumn.Width = 140;
            // 
            // moduleColumn
            // 
            this.moduleColumn.Active = false;
            this.moduleColumn.Caption = StringTable.ReadString(64607);
            this.moduleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.moduleColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(40678))));
            this.moduleColumn.Name = StringTable.ReadString(40721);
            this.moduleColumn.Sortable = false;
            this.moduleColumn.Width = 140;
            // 
            // assemblyColumn
            // 
            this.assemblyColumn.Active = false;
            this.assemblyColumn.Caption = StringTable.ReadString(64748);
            this.assemblyColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.assemblyColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(40785))));
            this.assemblyColumn.Name = StringTable.ReadString(40828);
            this.assemblyColumn.Sortable = false;
            this.assemblyColumn.Width = 140;
            // 
            // averageSelfColumn
            // 
            this.averageSelfColumn.Caption = StringTable.ReadString(64889);
            this.averageSelfColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.averageSelfColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(40892))));
            this.averageSelfColumn.Name = StringTable.ReadString(40935);
            this.averageSelfColumn.Sortable = false;
            this.averageSelfColumn.Width = 140;
            // 
            // baselineColumn
            // 
            this.baselineColumn.Caption = StringTable.ReadString(39766);
            this.baselineColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.baselineColumn.Name = StringTable.ReadString(69648);
            this.baselineColumn.Sortable = false;
            this.baselineColumn.Width = 140;
            // 
            // CallsColumn
            // 
            this.CallsColumn.Caption = StringTable.ReadString(41070);
            this.CallsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.CallsColumn.Name = StringTable.ReadString(41093);
            // 
            // MethodTimeColumn
            // 
            this.MethodTimeColumn.Caption = StringTable.ReadString(65623);
            this.MethodTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.MethodTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(41165))));
            this.MethodTimeColumn.Name = StringTable.ReadString(41216);
            // 
            // OwnTimeColumn
            // 
            this.OwnTimeColumn.Caption = StringTable.ReadString(65788);
            this.OwnTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.OwnTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(41292))));
            this.OwnTimeColumn.Name = StringTable.ReadString(41339);
            // 
            // CallsPercentSubColumn
            // 
            this.CallsPercentSubColumn.Caption = StringTable.ReadString(41376);
            this.CallsPercentSubColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.CallsPercentSubColumn.Name = StringTable.ReadString(41407);
            this.CallsPercentSubColumn.Sortable = false;
            this.CallsPercentSubColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // MethodPercentColumn
            // 
            this.MethodPercentColumn.Caption = StringTable.ReadString(65355);
            this.MethodPercentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.MethodPercentColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(41503))));
            this.MethodPercentColumn.Name = StringTable.ReadString(41578);
            this.MethodPercentColumn.Sortable = false;
            this.MethodPercentColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // OwnPercentColumn
            // 
            this.OwnPercentColumn.Caption = StringTable.ReadString(65154);
            this.OwnPercentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.OwnPercentColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(41686))));
            this.OwnPercentColumn.Name = StringTable.ReadString(41753);
            this.OwnPercentColumn.Sortable = false;
            this.OwnPercentColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // frameCountColumn
            // 
            this.frameCountColumn.Caption = StringTable.ReadString(65941);
            this.frameCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.frameCountColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(69695))));
            this.frameCountColumn.Name = StringTable.ReadString(69764);
            this.frameCountColumn.Sortable = false;
            this.frameCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // frameTimeColumn
            // 
            this.frameTimeColumn.Caption = StringTable.ReadString(66090);
            this.frameTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.frameTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(69823))));
            this.frameTimeColumn.Name = StringTable.ReadString(69896);
            this.frameTimeColumn.Sortable = false;
            this.frameTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // frameRateColumn
            // 
            this.frameRateColumn.Caption = StringTable.ReadString(66255);
            this.frameRateColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.frameRateColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(69959))));
            this.frameRateColumn.Name = StringTable.ReadString(70036);
            this.frameRateColumn.Sortable = false;
            this.frameRateColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // durationColumn
            // 
            this.durationColumn.Caption = StringTable.ReadString(66444);
            this.durationColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.durationColumn.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(70103))));
            this.durationColumn.Name = StringTable.ReadString(70184);
            this.durationColumn.Sortable = false;
            this.durationColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // totalTimeColumn
            // 
            this.totalTimeColumn.Caption = StringTable.ReadString(70255);
            this.totalTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.totalTimeColumn.Name = StringTable.ReadString(70292);
            this.totalTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.totalTimeColumn.Width = 140;
            // 
            // childTimeColumn2
            // 
            this.childTimeColumn2.Caption = StringTable.ReadString(70255);
            this.childTimeColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.childTimeColumn2.Name = StringTable.ReadString(70355);
            this.childTimeColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.childTimeColumn2.Width = 140;
            // 
            // childTimeColumn
            // 
            this.childTimeColumn.Caption = StringTable.ReadString(70255);
            this.childTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.childTimeColumn.Name = StringTable.ReadString(70420);
            this.childTimeColumn.Sortable = false;
            this.childTimeColumn.Width = 140;
            // 
            // searchMenuItem
            // 
            this.searchMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.findNextMenuItem});
            this.searchMenuItem.Name = StringTable.ReadString(70469);
            this.searchMenuItem.Size = new System.Drawing.Size(198, 22);
            this.searchMenuItem.Text = StringTable.ReadString(14631);
            // 
            // findNextMenuItem
            // 
            this.findNextMenuItem.Name = StringTable.ReadString(70520);
            this.findNextMenuItem.ShortcutKeys = System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.findNextMenuItem.Size = new System.Drawing.Size(345, 22);
            this.findNextMenuItem.Text = StringTable.ReadString(62376);
            this.findNextMenuItem.Click += new System.EventHandler(this.ShowCallStackDialog);
            // 
            // nodeContextMenu
            // 
            this.nodeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyNodeMenuItem,
            this.nodeSeparator1,
            this.expandNodeMenuItem,
            this.nodeSeparator2,
            this.pinNodeMenuItem,
            this.unpinNodeMenuItem,
            this.hideNodeMenuItem,
            this.renameMenuItem,
            this.nodeSeparator7,
            this.searchMenuItem,
            this.nodeSeparator8,
            this.colorMenuItem,
            this.gridMenuItem,
            this.axisMenuItem,
            this.chartSeparator1,
            this.chartExportMenuItem,
            this.chartPrintMenuItem,
            this.chartSeparator2,
            this.chartCopyMenuItem});
            this.nodeContextMenu.Name = StringTable.ReadString(70607);
            this.nodeContextMenu.Size = new System.Drawing.Size(199, 326);
            // 
            // copyNodeMenuItem
            // 
            this.copyNodeMenuItem.Image = TraceViewer.Icons.callcontribution;
            this.copyNodeMenuItem.Name = StringTable.ReadString(70656);
            this.copyNodeMenuItem.Size = new System.Drawing.Size(198, 22);
            this.copyNodeMenuItem.Text = StringTable.ReadString(60978);
            // 
            // nodeSeparator1
            // 
            this.nodeSeparator1.Name = StringTable.ReadString(5327);
            this.nodeSeparator1.Size = new System.Drawing.Size(195, 6);
            // 
            // expandNodeMenuItem
            // 
            this.expandNodeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.collapseNodeMenuItem,
            this.showSourceMenuItem,
            this.openSourceMenuItem});
            this.expandNodeMenuItem.Image = TraceViewer.Icons.AddFilter;
            this.expandNodeMenuItem.Name = StringTable.ReadString(70713);
            this.expandNodeMenuItem.Size = new System.Drawing.Size(198, 22);
            this.expandNodeMenuItem.Text = StringTable.ReadString(9540);
            // 
            // collapseNodeMenuItem
            // 
            this.collapseNodeMenuItem.Name = StringTable.ReadString(70752);
            this.collapseNodeMenuItem.ShortcutKeys = System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.collapseNodeMenuItem.Size = new System.Drawing.Size(262, 22);
            this.collapseNodeMenuItem.Text = StringTable.ReadString(61176);
            // 
            // showSourceMenuItem
            // 
            this.showSourceMenuItem.Name = StringTable.ReadString(70791);
            this.showSourceMenuItem.ShortcutKeys = System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.showSourceMenuItem.Size = new System.Drawing.Size(262, 22);
            this.showSourceMenuItem.Text = StringTable.ReadString(61304);
            // 
            // openSourceMenuItem
            // 
            this.openSourceMenuItem.Name = StringTable.ReadString(70830);
            this.openSourceMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.openSourceMenuItem.Size = new System.Drawing.Size(262, 22);
            this.openSourceMenuItem.Text = StringTable.ReadString(33344);
            // 
            // nodeSeparator2
            // 
            this.nodeSeparator2.Name = StringTable.ReadString(70869);
            this.nodeSeparator2.Size = new System.Drawing.Size(195, 6);
            // 
            // pinNodeMenuItem
            // 
            this.pinNodeMenuItem.Name = StringTable.ReadString(70908);
            this.pinNodeMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.pinNodeMenuItem.Size = new System.Drawing.Size(198, 22);
            this.pinNodeMenuItem.Text = StringTable.ReadString(61514);
            // 
            // unpinNodeMenuItem
            // 
            this.unpinNodeMenuItem.Name = StringTable.ReadString(70969);
            this.unpinNodeMenuItem.Size = new System.Drawing.Size(198, 22);
            this.unpinNodeMenuItem.Text = StringTable.ReadString(71034);
            // 
            // hideNodeMenuItem
            // 
            this.hideNodeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showHiddenMenuItem,
            this.focusMenuItem,
            this.selectMenuItem,
            this.nodeSeparator3,
            this.detailsMenuItem,
            this.statisticsMenuItem,
            this.nodeSeparator4,
            this.exportNodeMenuItem,
            this.importNodeMenuItem});
            this.hideNodeMenuItem.Name = StringTable.ReadString(71071);
            this.hideNodeMenuItem.Size = new System.Drawing.Size(198, 22);
            this.hideNodeMenuItem.Text = StringTable.ReadString(61545);
            // 
            // showHiddenMenuItem
            // 
            this.showHiddenMenuItem.Name = StringTable.ReadString(71110);
            this.showHiddenMenuItem.Size = new System.Drawing.Size(261, 22);
            this.showHiddenMenuItem.Text = StringTable.ReadString(71169);
            // 
            // focusMenuItem
            // 
            this.focusMenuItem.Name = StringTable.ReadString(22435);
            this.focusMenuItem.Size = new System.Drawing.Size(261, 22);
            this.focusMenuItem.Text = StringTable.ReadString(71198);
            // 
            // selectMenuItem
            // 
            this.selectMenuItem.Name = StringTable.ReadString(71231);
            this.selectMenuItem.Size = new System.Drawing.Size(261, 22);
            this.selectMenuItem.Text = StringTable.ReadString(71306);
            // 
            // nodeSeparator3
            // 
            this.nodeSeparator3.Name = StringTable.ReadString(71355);
            this.nodeSeparator3.Size = new System.Drawing.Size(258, 6);
            // 
            // detailsMenuItem
            // 
            this.detailsMenuItem.Name = StringTable.ReadString(71394);
            this.detailsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
            this.detailsMenuItem.Size = new System.Drawing.Size(261, 22);
            this.detailsMenuItem.Text = StringTable.ReadString(61662);
            // 
            // statisticsMenuItem
            // 
            this.statisticsMenuItem.Name = StringTable.ReadString(71433);
            this.statisticsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control;
            this.statisticsMenuItem.Size = new System.Drawing.Size(261, 22);
            this.statisticsMenuItem.Text = StringTable.ReadString(61794);
            // 
            // nodeSeparator4
            // 
            this.nodeSeparator4.Name = StringTable.ReadString(71492);
            this.nodeSeparator4.Size = new System.Drawing.Size(258, 6);
            // 
            // exportNodeMenuItem
            // 
            this.exportNodeMenuItem.Name = StringTable.ReadString(71531);
            this.exportNodeMenuItem.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.exportNodeMenuItem.Size = new System.Drawing.Size(261, 22);
            this.exportNodeMenuItem.Text = StringTable.ReadString(61959);
            // 
            // importNodeMenuItem
            // 
            this.importNodeMenuItem.Name = StringTable.ReadString(71570);
            this.importNodeMenuItem.ShortcutKeys = System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.importNodeMenuItem.Size = new System.Drawing.Size(261, 22);
            this.importNodeMenuItem.Text = StringTable.ReadString(62081);
            // 
            // renameMenuItem
            // 
            this.renameMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteMenuItem,
            this.duplicateMenuItem,
            this.moveMenuItem,
            this.nodeSeparator5,
            this.propertiesMenuItem,
            this.commentMenuItem,
            this.nodeSeparator6,
            this.tagMenuItem});
            this.renameMenuItem.Name = StringTable.ReadString(71609);
            this.renameMenuItem.Size = new System.Drawing.Size(198, 22);
            this.renameMenuItem.Text = StringTable.ReadString(71662);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Image = TraceViewer.Icons.bookmark;
            this.deleteMenuItem.Name = StringTable.ReadString(71713);
            this.deleteMenuItem.Size = new System.Drawing.Size(213, 22);
            this.deleteMenuItem.Text = StringTable.ReadString(71770);
            // 
            // duplicateMenuItem
            // 
            this.duplicateMenuItem.Image = TraceViewer.Icons.RemoveBookmark;
            this.duplicateMenuItem.Name = StringTable.ReadString(71797);
            this.duplicateMenuItem.Size = new System.Drawing.Size(213, 22);
            this.duplicateMenuItem.Text = StringTable.ReadString(71860);
            // 
            // moveMenuItem
            // 
            this.moveMenuItem.Image = TraceViewer.Icons.Bookmark_Clear;
            this.moveMenuItem.Name = StringTable.ReadString(71893);
            this.moveMenuItem.Size = new System.Drawing.Size(213, 22);
            this.moveMenuItem.Text = StringTable.ReadString(71962);
            // 
            // nodeSeparator5
            // 
            this.nodeSeparator5.Name = StringTable.ReadString(72003);
            this.nodeSeparator5.Size = new System.Drawing.Size(210, 6);
            // 
            // propertiesMenuItem
            // 
            this.propertiesMenuItem.Image = TraceViewer.Icons.Bookmark_Forward;
            this.propertiesMenuItem.Name = StringTable.ReadString(72042);
            this.propertiesMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.propertiesMenuItem.Size = new System.Drawing.Size(213, 22);
            this.propertiesMenuItem.Text = StringTable.ReadString(72101);
            // 
            // commentMenuItem
            // 
            this.commentMenuItem.Image = TraceViewer.Icons.Bookmark_Backward;
            this.commentMenuItem.Name = StringTable.ReadString(72130);
            this.commentMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Shift)));
            this.commentMenuItem.Size = new System.Drawing.Size(213, 22);
            this.commentMenuItem.Text = StringTable.ReadString(72197);
            // 
            // nodeSeparator6
            // 
            this.nodeSeparator6.Name = StringTable.ReadString(72234);
            this.nodeSeparator6.Size = new System.Drawing.Size(210, 6);
            // 
            // tagMenuItem
            // 
            this.tagMenuItem.Image = TraceViewer.Icons.comment1;
            this.tagMenuItem.Name = StringTable.ReadString(72275);
            this.tagMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.tagMenuItem.Size = new System.Drawing.Size(213, 22);
            this.tagMenuItem.Text = StringTable.ReadString(72338);
            // 
            // nodeSeparator7
            // 
            this.nodeSeparator7.Name = StringTable.ReadString(72369);
            this.nodeSeparator7.Size = new System.Drawing.Size(195, 6);
            // 
            // nodeSeparator8
            // 
            this.nodeSeparator8.Name = StringTable.ReadString(72410);
            this.nodeSeparator8.Size = new System.Drawing.Size(195, 6);
            // 
            // colorMenuItem
            // 
            this.colorMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.iconMenuItem,
            this.fontMenuItem,
            this.lineMenuItem});
            this.colorMenuItem.Name = StringTable.ReadString(72451);
            this.colorMenuItem.Size = new System.Drawing.Size(198, 22);
            this.colorMenuItem.Text = StringTable.ReadString(72496);
            // 
            // iconMenuItem
            // 
            this.iconMenuItem.Name = StringTable.ReadString(72507);
            this.iconMenuItem.ShortcutKeys = System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control;
            this.iconMenuItem.Size = new System.Drawing.Size(230, 22);
            this.iconMenuItem.Text = StringTable.ReadString(72584);
            // 
            // fontMenuItem
            // 
            this.fontMenuItem.Image = TraceViewer.Icons.FocusOnBranch;
            this.fontMenuItem.Name = StringTable.ReadString(72631);
            this.fontMenuItem.Size = new System.Drawing.Size(230, 22);
            this.fontMenuItem.Text = StringTable.ReadString(72692);
            // 
            // lineMenuItem
            // 
            this.lineMenuItem.Image = TraceViewer.Icons.LeaveFocus;
            this.lineMenuItem.Name = StringTable.ReadString(72725);
            this.lineMenuItem.Size = new System.Drawing.Size(230, 22);
            this.lineMenuItem.Text = StringTable.ReadString(72780);
            // 
            // gridMenuItem
            // 
            this.gridMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rulerMenuItem,
            this.legendMenuItem,
            this.tooltipMenuItem,
            this.labelMenuItem,
            this.markerMenuItem});
            this.gridMenuItem.Name = StringTable.ReadString(72805);
            this.gridMenuItem.Size = new System.Drawing.Size(198, 22);
            this.gridMenuItem.Text = StringTable.ReadString(72856);
            // 
            // rulerMenuItem
            // 
            this.rulerMenuItem.Image = TraceViewer.Icons.GoToParent;
            this.rulerMenuItem.Name = StringTable.ReadString(72867);
            this.rulerMenuItem.Size = new System.Drawing.Size(192, 22);
            this.rulerMenuItem.Text = StringTable.ReadString(72922);
            // 
            // legendMenuItem
            // 
            this.legendMenuItem.Image = TraceViewer.Icons.LastCallOfBranch;
            this.legendMenuItem.Name = StringTable.ReadString(72947);
            this.legendMenuItem.Size = new System.Drawing.Size(192, 22);
            this.legendMenuItem.Text = StringTable.ReadString(73022);
            // 
            // tooltipMenuItem
            // 
            this.tooltipMenuItem.Image = TraceViewer.Icons.GoToPreviousNode;
            this.tooltipMenuItem.Name = StringTable.ReadString(73073);
            this.tooltipMenuItem.Size = new System.Drawing.Size(192, 22);
            this.tooltipMenuItem.Text = StringTable.ReadString(73132);
            // 
            // labelMenuItem
            // 
            this.labelMenuItem.Image = TraceViewer.Icons.GoToNextNode;
            this.labelMenuItem.Name = StringTable.ReadString(73163);
            this.labelMenuItem.Size = new System.Drawing.Size(192, 22);
            this.labelMenuItem.Text = StringTable.ReadString(73214);
            // 
            // markerMenuItem
            // 
            this.markerMenuItem.Name = StringTable.ReadString(73237);
            this.markerMenuItem.Size = new System.Drawing.Size(192, 22);
            this.markerMenuItem.Text = StringTable.ReadString(73304);
            // 
            // axisMenuItem
            // 
            this.axisMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ticksMenuItem,
            this.scaleMenuItem,
            this.unitsMenuItem,
            this.formatMenuItem,
            this.precisionMenuItem});
            this.axisMenuItem.Name = StringTable.ReadString(42207);
            this.axisMenuItem.Size = new System.Drawing.Size(198, 22);
            this.axisMenuItem.Text = StringTable.ReadString(62577);
            // 
            // ticksMenuItem
            // 
            this.ticksMenuItem.Image = TraceViewer.Icons.Function;
            this.ticksMenuItem.Name = StringTable.ReadString(73347);
            this.ticksMenuItem.Size = new System.Drawing.Size(268, 22);
            this.ticksMenuItem.Text = StringTable.ReadString(62699);
            // 
            // scaleMenuItem
            // 
            this.scaleMenuItem.Image = TraceViewer.Icons.Caller_Callee;
            this.scaleMenuItem.Name = StringTable.ReadString(73386);
            this.scaleMenuItem.Size = new System.Drawing.Size(268, 22);
            this.scaleMenuItem.Text = StringTable.ReadString(73465);
            // 
            // unitsMenuItem
            // 
            this.unitsMenuItem.Image = TraceViewer.Icons.CallStackView;
            this.unitsMenuItem.Name = StringTable.ReadString(73524);
            this.unitsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.unitsMenuItem.Size = new System.Drawing.Size(268, 22);
            this.unitsMenuItem.Text = StringTable.ReadString(62819);
            // 
            // formatMenuItem
            // 
            this.formatMenuItem.Image = TraceViewer.Icons.trace_history;
            this.formatMenuItem.Name = StringTable.ReadString(73563);
            this.formatMenuItem.Size = new System.Drawing.Size(268, 22);
            this.formatMenuItem.Text = StringTable.ReadString(73638);
            // 
            // precisionMenuItem
            // 
            this.precisionMenuItem.Image = TraceViewer.Icons.trace_history;
            this.precisionMenuItem.Name = StringTable.ReadString(73723);
            this.precisionMenuItem.Size = new System.Drawing.Size(268, 22);
            this.precisionMenuItem.Text = StringTable.ReadString(73762);
            // 
            // chartSeparator1
            // 
            this.chartSeparator1.Name = StringTable.ReadString(73835);
            this.chartSeparator1.Size = new System.Drawing.Size(195, 6);
            // 
            // chartExportMenuItem
            // 
            this.chartExportMenuItem.Image = TraceViewer.Icons.ExpandAll;
            this.chartExportMenuItem.Name = StringTable.ReadString(51450);
            this.chartExportMenuItem.Size = new System.Drawing.Size(198, 22);
            this.chartExportMenuItem.Text = StringTable.ReadString(51519);
            // 
            // chartPrintMenuItem
            // 
            this.chartPrintMenuItem.Image = TraceViewer.Icons.CollapseAll4;
            this.chartPrintMenuItem.Name = StringTable.ReadString(51560);
            this.chartPrintMenuItem.Size = new System.Drawing.Size(198, 22);
            this.chartPrintMenuItem.Text = StringTable.ReadString(51633);
            // 
            // chartSeparator2
            // 
            this.chartSeparator2.Name = StringTable.ReadString(73876);
            this.chartSeparator2.Size = new System.Drawing.Size(195, 6);
            // 
            // chartCopyMenuItem
            // 
            this.chartCopyMenuItem.Image = TraceViewer.Icons.ViewSourceCode;
            this.chartCopyMenuItem.Name = StringTable.ReadString(73917);
            this.chartCopyMenuItem.Size = new System.Drawing.Size(198, 22);
            this.chartCopyMenuItem.Text = StringTable.ReadString(63098);
            // 
            // nameColumn2
            // 
            this.nameColumn2.Active = false;
            this.nameColumn2.Caption = StringTable.ReadString(32121);
            this.nameColumn2.Name = StringTable.ReadString(73956);
            this.nameColumn2.Sortable = false;
            // 
            // kindColumn
            // 
            this.kindColumn.Active = false;
            this.kindColumn.Caption = StringTable.ReadString(32121);
            this.kindColumn.Name = StringTable.ReadString(74001);
            this.kindColumn.Sortable = false;
            // 
            // sampleColumn
            // 
            this.sampleColumn.Active = false;
            this.sampleColumn.Caption = StringTable.ReadString(32121);
            this.sampleColumn.Name = StringTable.ReadString(74048);
            this.sampleColumn.Sortable = false;
            // 
            // CallerCalleeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1284, 778);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.mainMenu);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(533))));
            this.Name = StringTable.ReadString(74079);
            this.TabText = StringTable.ReadString(17324);
            this.Load += new System.EventHandler(this.ConfigureViewOnLoad);
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.treeContextMenu.ResumeLayout(false);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.columnContextMenu.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.callerTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calleeTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bookmarkEnd)).EndInit();
            this.nodeContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
