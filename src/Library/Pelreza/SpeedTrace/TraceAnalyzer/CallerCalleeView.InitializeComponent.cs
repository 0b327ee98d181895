/*
 * Creates the caller/callee view's trees, charts, browsers, toolbar and menus, sets their
 * properties and wires their events to this class's handlers.
 */
using Pelreza.SpeedTracePro.TraceAnalyzer.Properties;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TAControlLibrary;
using TAControlLibrary.FilterControls;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
	{
		/// <summary>
		/// Layout and tree initialization stay suspended until every control is configured and
		/// added, so changes are applied together without intermediate relayouts.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallerCalleeView));
			this.callerPieChart = new Nexus.Windows.Forms.PieChart();
			this.calleePieChart = new Nexus.Windows.Forms.PieChart();
			this.mainToolStrip = new System.Windows.Forms.ToolStrip();
			this.flatHierarchyButton = new System.Windows.Forms.ToolStripButton();
			this.callTreeButton = new System.Windows.Forms.ToolStripButton();
			this.calleeSearchButton = new System.Windows.Forms.ToolStripButton();
			this.toolbarSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.backButton = new System.Windows.Forms.ToolStripButton();
			this.historyButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.collapseAllButton = new System.Windows.Forms.ToolStripButton();
			this.toolbarSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.reloadButton = new System.Windows.Forms.ToolStripButton();
			this.toolbarSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.nextButton = new System.Windows.Forms.ToolStripButton();
			this.previousButton = new System.Windows.Forms.ToolStripButton();
			this.jumpButton = new System.Windows.Forms.ToolStripButton();
			this.toolbarSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.pauseButton = new System.Windows.Forms.ToolStripButton();
			this.stopButton = new System.Windows.Forms.ToolStripButton();
			this.startButton = new System.Windows.Forms.ToolStripButton();
			this.clearButton = new System.Windows.Forms.ToolStripButton();
			this.parentBrowser = new System.Windows.Forms.WebBrowser();
			this.childBrowser = new System.Windows.Forms.WebBrowser();
			this.calleeBrowser = new System.Windows.Forms.WebBrowser();
			this.calleeHelpBrowser = new System.Windows.Forms.WebBrowser();
			this.callerContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.searchEditBox = new Infralution.Controls.UniversalEditBox();
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.hideColumnMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.resetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.callerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.calleeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.showColumnMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.calleeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.sortMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.expandAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.separator16 = new System.Windows.Forms.ToolStripSeparator();
			this.pinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.expandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.collapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.findMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolbarSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.groupByMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.filterByMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.showSourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.fitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.centerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.separator15 = new System.Windows.Forms.ToolStripSeparator();
			this.collapseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.invertMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deselectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.filterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.headerContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
			this.callstackFilter = new TAControlLibrary.FilterControls.CallstackFilter();
			this.calleeTree = new VirtualTreeEx();
			this.callerPathColumn = new Infralution.Controls.VirtualTree.Column();
			this.exclusiveColumn = new Infralution.Controls.VirtualTree.Column();
			this.classColumn = new Infralution.Controls.VirtualTree.Column();
			this.callsColumn2 = new Infralution.Controls.VirtualTree.Column();
			this.hitCountColumn = new Infralution.Controls.VirtualTree.Column();
			this.callsColumn = new Infralution.Controls.VirtualTree.Column();
			this.depthColumn = new Infralution.Controls.VirtualTree.Column();
			this.addressColumn = new Infralution.Controls.VirtualTree.Column();
			this.ownTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.methodTimeMinColumn = new Infralution.Controls.VirtualTree.Column();
			this.callerCountColumn = new Infralution.Controls.VirtualTree.Column();
			this.averageMethodTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.callSiteColumn = new Infralution.Controls.VirtualTree.Column();
			this.exceptionColumn = new Infralution.Controls.VirtualTree.Column();
			this.averageOwnTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.returnTypeColumn = new Infralution.Controls.VirtualTree.Column();
			this.selfCountColumn = new Infralution.Controls.VirtualTree.Column();
			this.childCountColumn = new Infralution.Controls.VirtualTree.Column();
			this.durationColumn = new Infralution.Controls.VirtualTree.Column();
			this.exclusiveTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.callCountColumn = new Infralution.Controls.VirtualTree.Column();
			this.callerIdColumn = new Infralution.Controls.VirtualTree.Column();
			this.ownCpuTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.frameColumn = new Infralution.Controls.VirtualTree.Column();
			this.cpuTimeColumn2 = new Infralution.Controls.VirtualTree.Column();
			this.cpuTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.iconColumn = new Infralution.Controls.VirtualTree.Column();
			this.parentTree = new CallerCalleeParentVirtualTree();
			this.calleePathColumn = new Infralution.Controls.VirtualTree.Column();
			this.selfTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.countColumn = new Infralution.Controls.VirtualTree.Column();
			this.firstColumn = new Infralution.Controls.VirtualTree.Column();
			this.methodNameColumn = new Infralution.Controls.VirtualTree.Column();
			this.countColumn2 = new Infralution.Controls.VirtualTree.Column();
			this.startColumn = new Infralution.Controls.VirtualTree.Column();
			this.endColumn = new Infralution.Controls.VirtualTree.Column();
			this.callCountColumn2 = new Infralution.Controls.VirtualTree.Column();
			this.moduleColumn = new Infralution.Controls.VirtualTree.Column();
			this.averageTimeColumn2 = new Infralution.Controls.VirtualTree.Column();
			this.averageTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.averageColumn = new Infralution.Controls.VirtualTree.Column();
			this.calleeNameColumn = new Infralution.Controls.VirtualTree.Column();
			this.calleeModuleColumn = new Infralution.Controls.VirtualTree.Column();
			this.callerNameColumn2 = new Infralution.Controls.VirtualTree.Column();
			this.cpuColumn = new Infralution.Controls.VirtualTree.Column();
			this.firstCallColumn = new Infralution.Controls.VirtualTree.Column();
			this.lockColumn = new Infralution.Controls.VirtualTree.Column();
			this.exceptionColumn3 = new Infralution.Controls.VirtualTree.Column();
			this.callerColumn = new Infralution.Controls.VirtualTree.Column();
			this.callerNameColumn = new Infralution.Controls.VirtualTree.Column();
			this.eventColumn = new Infralution.Controls.VirtualTree.Column();
			this.fileColumn = new Infralution.Controls.VirtualTree.Column();
			this.cpuSelfColumn = new Infralution.Controls.VirtualTree.Column();
			this.cpuCalleeColumn = new Infralution.Controls.VirtualTree.Column();
			this.callerTree = new VirtualTreeEx();
			this.durationColumn2 = new Infralution.Controls.VirtualTree.Column();
			this.callerCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.filterEditBox = new Infralution.Controls.UniversalEditBox();
			this.tagColumn = new Infralution.Controls.VirtualTree.Column();
			this.kindColumn = new Infralution.Controls.VirtualTree.Column();
			this.editorColumn = new Infralution.Controls.VirtualTree.Column();
			this.calleeCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.nameEditBox = new Infralution.Controls.UniversalEditBox();
			this.categoryColumn = new Infralution.Controls.VirtualTree.Column();
			this.gcColumn2 = new Infralution.Controls.VirtualTree.Column();
			this.idleColumn = new Infralution.Controls.VirtualTree.Column();
			this.assemblyColumn = new Infralution.Controls.VirtualTree.Column();
			this.levelColumn = new Infralution.Controls.VirtualTree.Column();
			this.averageCallsColumn = new Infralution.Controls.VirtualTree.Column();
			this.asyncColumn = new Infralution.Controls.VirtualTree.Column();
			this.attributesColumn = new Infralution.Controls.VirtualTree.Column();
			this.contextColumn2 = new Infralution.Controls.VirtualTree.Column();
			this.namespaceColumn = new Infralution.Controls.VirtualTree.Column();
			this.pathColumn = new Infralution.Controls.VirtualTree.Column();
			this.byteCountColumn = new Infralution.Controls.VirtualTree.Column();
			this.calleeIdColumn = new Infralution.Controls.VirtualTree.Column();
			this.lineNumberColumn = new Infralution.Controls.VirtualTree.Column();
			this.ioColumn = new Infralution.Controls.VirtualTree.Column();
			this.instanceColumn = new Infralution.Controls.VirtualTree.Column();
			this.gcColumn = new Infralution.Controls.VirtualTree.Column();
			this.calleeCountColumn = new Infralution.Controls.VirtualTree.Column();
			this.calleeTotalColumn = new Infralution.Controls.VirtualTree.Column();
			this.contextColumn = new Infralution.Controls.VirtualTree.Column();
			this.cpuCallerColumn = new Infralution.Controls.VirtualTree.Column();
			this.eliminationTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.threadColumn = new Infralution.Controls.VirtualTree.Column();
			this.exceptionColumn2 = new Infralution.Controls.VirtualTree.Column();
			this.sortAscMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sortDescMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.detailContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyRowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.detailSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.copyAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportCsvMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportXmlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printPreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.detailSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.layoutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.themeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fontMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.colorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.separator7 = new System.Windows.Forms.ToolStripSeparator();
			this.snapshotMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.restoreMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.separator8 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpTopicMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.feedbackMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.updateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.licenseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.registerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.separator9 = new System.Windows.Forms.ToolStripSeparator();
			this.tipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.shortcutsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.separator10 = new System.Windows.Forms.ToolStripSeparator();
			this.settingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.separator11 = new System.Windows.Forms.ToolStripSeparator();
			this.separator12 = new System.Windows.Forms.ToolStripSeparator();
			this.moveUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveDownMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.renameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.duplicateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mergeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.splitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bookmarkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unbookmarkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.nextBookmarkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.previousBookmarkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearBookmarksMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.listViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.chartViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.separator13 = new System.Windows.Forms.ToolStripSeparator();
			this.zoomInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomOutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.separator14 = new System.Windows.Forms.ToolStripSeparator();
			this.resetZoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.nodeColumn = new Infralution.Controls.VirtualTree.Column();
			this.edgeColumn = new Infralution.Controls.VirtualTree.Column();
			this.weightDeltaColumn = new Infralution.Controls.VirtualTree.Column();
			this.mainToolStrip.SuspendLayout();
			this.callerContextMenu.SuspendLayout();
			this.mainMenu.SuspendLayout();
			this.calleeContextMenu.SuspendLayout();
			this.mainSplitContainer.Panel1.SuspendLayout();
			this.mainSplitContainer.Panel2.SuspendLayout();
			this.mainSplitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.calleeTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.parentTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.callerTree)).BeginInit();
			this.detailContextMenu.SuspendLayout();
			this.SuspendLayout();
			// callerPieChart
			this.callerPieChart.BackColor = System.Drawing.Color.LightGray;
			this.callerPieChart.Location = new System.Drawing.Point(33, 30);
			this.callerPieChart.Name = "pieChart1";
			this.callerPieChart.Radius = 200F;
			this.callerPieChart.Size = new System.Drawing.Size(109, 117);
			this.callerPieChart.TabIndex = 1;
			this.callerPieChart.Text = "pieChart1";
			this.callerPieChart.Thickness = 10F;
			// calleePieChart
			this.calleePieChart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.calleePieChart.BackColor = System.Drawing.Color.LightGray;
			this.calleePieChart.Location = new System.Drawing.Point(33, 495);
			this.calleePieChart.Name = "calleePieChart";
			this.calleePieChart.Radius = 200F;
			this.calleePieChart.Size = new System.Drawing.Size(109, 117);
			this.calleePieChart.TabIndex = 9;
			this.calleePieChart.Thickness = 10F;
			// mainToolStrip
			this.mainToolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.flatHierarchyButton,
            this.callTreeButton,
            this.calleeSearchButton,
            this.toolbarSeparator1,
            this.backButton,
            this.historyButton,
            this.collapseAllButton,
            this.toolbarSeparator3,
            this.reloadButton,
            this.toolbarSeparator4,
            this.nextButton,
            this.previousButton,
            this.jumpButton,
            this.toolbarSeparator5,
            this.pauseButton,
            this.stopButton,
            this.startButton,
            this.clearButton});
			this.mainToolStrip.Location = new System.Drawing.Point(376, 2);
			this.mainToolStrip.Name = "mainToolStrip";
			this.mainToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.mainToolStrip.Size = new System.Drawing.Size(394, 25);
			this.mainToolStrip.TabIndex = 4;
			// flatHierarchyButton
			this.flatHierarchyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.flatHierarchyButton.Image = ((System.Drawing.Image)(resources.GetObject("c73beace4b62422ffdb21173e6818b7d6.Image")));
			this.flatHierarchyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.flatHierarchyButton.Name = "flatHierarchyButton";
			this.flatHierarchyButton.Size = new System.Drawing.Size(23, 22);
			this.flatHierarchyButton.Text = "Edit/Modify Filter";
			this.flatHierarchyButton.Click += new System.EventHandler(this.ToggleFlatHierarchy);
			// callTreeButton
			this.callTreeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.callTreeButton.Image = ((System.Drawing.Image)(resources.GetObject("cc3860c125e8ff9be86db87549f4596b3.Image")));
			this.callTreeButton.ImageTransparentColor = System.Drawing.Color.White;
			this.callTreeButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.callTreeButton.Name = "callTreeButton";
			this.callTreeButton.Size = new System.Drawing.Size(23, 22);
			this.callTreeButton.Text = "toolStripButton1";
			this.callTreeButton.Click += new System.EventHandler(this.OnGroupByMethodClick);
			// calleeSearchButton
			this.calleeSearchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.calleeSearchButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Class;
			this.calleeSearchButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.calleeSearchButton.Name = "calleeSearchButton";
			this.calleeSearchButton.Size = new System.Drawing.Size(23, 22);
			this.calleeSearchButton.Text = "Select Parent Function";
			this.calleeSearchButton.Click += new System.EventHandler(this.OnGroupByParentClick);
			// toolbarSeparator1
			this.toolbarSeparator1.Name = "toolbarSeparator1";
			this.toolbarSeparator1.Size = new System.Drawing.Size(6, 25);
			// backButton
			this.backButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.backButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.navigateBackward1;
			this.backButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.backButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.backButton.Name = "backButton";
			this.backButton.Size = new System.Drawing.Size(23, 22);
			this.backButton.Text = "navigateBack";
			this.backButton.Click += new System.EventHandler(this.OnNavigateBackClick);
			// historyButton
			this.historyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.historyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.historyButton.Name = "historyButton";
			this.historyButton.Size = new System.Drawing.Size(13, 22);
			this.historyButton.Text = "History";
			this.historyButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnHistoryItemClicked);
			// collapseAllButton
			this.collapseAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.collapseAllButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.navigateForward1;
			this.collapseAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.collapseAllButton.Name = "collapseAllButton";
			this.collapseAllButton.Size = new System.Drawing.Size(23, 22);
			this.collapseAllButton.Text = "Redo";
			this.collapseAllButton.Click += new System.EventHandler(this.OnNavigateForwardClick);
			// toolbarSeparator3
			this.toolbarSeparator3.Name = "toolbarSeparator3";
			this.toolbarSeparator3.Size = new System.Drawing.Size(6, 25);
			// reloadButton
			this.reloadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.reloadButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.callcontribution;
			this.reloadButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.reloadButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.reloadButton.Name = "reloadButton";
			this.reloadButton.Size = new System.Drawing.Size(23, 22);
			this.reloadButton.Text = "Highlight Caller Contribution";
			this.reloadButton.Click += new System.EventHandler(this.OnShowAllChildrenMenuClick);
			// toolbarSeparator4
			this.toolbarSeparator4.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.toolbarSeparator4.Name = "toolbarSeparator4";
			this.toolbarSeparator4.Size = new System.Drawing.Size(6, 25);
			// nextButton
			this.nextButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.nextButton.Image = ((System.Drawing.Image)(resources.GetObject("cd4229dca5d872226cb74f2a6a2a12547.Image")));
			this.nextButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.nextButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new System.Drawing.Size(23, 22);
			this.nextButton.Text = "Send to My Current Work";
			this.nextButton.Click += new System.EventHandler(this.OnOpenSourceClick);
			// previousButton
			this.previousButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.previousButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.layerbreakdown;
			this.previousButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.previousButton.Name = "previousButton";
			this.previousButton.Size = new System.Drawing.Size(23, 22);
			this.previousButton.Text = "toolStripButton1";
			this.previousButton.Click += new System.EventHandler(this.OnShowDetailClick);
			// jumpButton
			this.jumpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.jumpButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.cpuchart2;
			this.jumpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.jumpButton.Name = "jumpButton";
			this.jumpButton.Size = new System.Drawing.Size(23, 22);
			this.jumpButton.Text = "Show CPU Usage";
			this.jumpButton.Click += new System.EventHandler(this.OnShowTimelineClick);
			// toolbarSeparator5
			this.toolbarSeparator5.Name = "toolbarSeparator5";
			this.toolbarSeparator5.Size = new System.Drawing.Size(6, 25);
			// pauseButton
			this.pauseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.pauseButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Function;
			this.pauseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.pauseButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
			this.pauseButton.Name = "pauseButton";
			this.pauseButton.Size = new System.Drawing.Size(23, 22);
			this.pauseButton.Text = "Show Selected Function in Call Stacks";
			this.pauseButton.Click += new System.EventHandler(this.OnShowGroupedClick);
			// stopButton
			this.stopButton.Checked = true;
			this.stopButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.stopButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.stopButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Caller_Callee;
			this.stopButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(23, 22);
			this.stopButton.Text = "Caller/Callee";
			// startButton
			this.startButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.startButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
			this.startButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.startButton.Name = "startButton";
			this.startButton.Size = new System.Drawing.Size(23, 22);
			this.startButton.Text = "Show Call Stack View";
			this.startButton.Click += new System.EventHandler(this.OnShowFilteredClick);
			// clearButton
			this.clearButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.clearButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
			this.clearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.clearButton.Name = "clearButton";
			this.clearButton.Size = new System.Drawing.Size(23, 22);
			this.clearButton.Text = "Highlight Selected Branch in Timeline";
			this.clearButton.Click += new System.EventHandler(this.OnShowTreeClick);
			// parentBrowser
			this.parentBrowser.Location = new System.Drawing.Point(143, 30);
			this.parentBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.parentBrowser.Name = "parentBrowser";
			this.parentBrowser.Size = new System.Drawing.Size(34, 117);
			this.parentBrowser.TabIndex = 0;
			// childBrowser
			this.childBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.childBrowser.Location = new System.Drawing.Point(143, 488);
			this.childBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.childBrowser.Name = "childBrowser";
			this.childBrowser.Size = new System.Drawing.Size(34, 117);
			this.childBrowser.TabIndex = 6;
			// calleeBrowser
			this.calleeBrowser.Location = new System.Drawing.Point(0, 30);
			this.calleeBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.calleeBrowser.Name = "calleeBrowser";
			this.calleeBrowser.ScrollBarsEnabled = false;
			this.calleeBrowser.Size = new System.Drawing.Size(34, 117);
			this.calleeBrowser.TabIndex = 2;
			// calleeHelpBrowser
			this.calleeHelpBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.calleeHelpBrowser.Location = new System.Drawing.Point(0, 488);
			this.calleeHelpBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.calleeHelpBrowser.Name = "calleeHelpBrowser";
			this.calleeHelpBrowser.ScrollBarsEnabled = false;
			this.calleeHelpBrowser.Size = new System.Drawing.Size(34, 117);
			this.calleeHelpBrowser.TabIndex = 8;
			// callerContextMenu
			this.callerContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyMenuItem});
			this.callerContextMenu.Name = "Caller_Callee_Callback";
			this.callerContextMenu.Size = new System.Drawing.Size(114, 26);
			// copyMenuItem
			this.copyMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.DeleteIcon;
			this.copyMenuItem.Name = "copyMenuItem";
			this.copyMenuItem.Size = new System.Drawing.Size(113, 22);
			this.copyMenuItem.Text = "Delete";
			// searchEditBox
			this.searchEditBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.searchEditBox.Location = new System.Drawing.Point(0, 0);
			this.searchEditBox.Name = "searchEditBox";
			this.searchEditBox.Size = new System.Drawing.Size(195, 13);
			this.searchEditBox.TabIndex = 0;
			// mainMenu
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideColumnMenuItem,
            this.fileMenuItem,
            this.showColumnMenuItem});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = "menuStrip1";
			this.mainMenu.Size = new System.Drawing.Size(1284, 24);
			this.mainMenu.TabIndex = 31;
			this.mainMenu.Text = "menuStrip1";
			this.mainMenu.Visible = false;
			// hideColumnMenuItem
			this.hideColumnMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetMenuItem,
            this.callerMenuItem,
            this.calleeMenuItem});
			this.hideColumnMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.hideColumnMenuItem.MergeIndex = 1;
			this.hideColumnMenuItem.Name = "hideColumnMenuItem";
			this.hideColumnMenuItem.Size = new System.Drawing.Size(37, 20);
			this.hideColumnMenuItem.Text = FormMainInstance.EditString;
			// resetMenuItem
			this.resetMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SearchFunction;
			this.resetMenuItem.Name = "resetMenuItem";
			this.resetMenuItem.ShortcutKeyDisplayString = "Ctrl+F";
			this.resetMenuItem.Size = new System.Drawing.Size(191, 22);
			this.resetMenuItem.Text = "F&ind";
			this.resetMenuItem.Click += new System.EventHandler(this.OnFocusChanged);
			// callerMenuItem
			this.callerMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FindNext;
			this.callerMenuItem.Name = "callerMenuItem";
			this.callerMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.callerMenuItem.Size = new System.Drawing.Size(191, 22);
			this.callerMenuItem.Text = "Find &Next";
			this.callerMenuItem.Click += new System.EventHandler(this.FindNextClicked);
			// calleeMenuItem
			this.calleeMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FindPrevious;
			this.calleeMenuItem.Name = "calleeMenuItem";
			this.calleeMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.Shift)));
			this.calleeMenuItem.Size = new System.Drawing.Size(191, 22);
			this.calleeMenuItem.Text = "Find Pre&vious";
			this.calleeMenuItem.Click += new System.EventHandler(this.FindPreviousClicked);
			// fileMenuItem
			this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editMenuItem,
            this.editSeparator});
			this.fileMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.fileMenuItem.MergeIndex = 2;
			this.fileMenuItem.Name = "fileMenuItem";
			this.fileMenuItem.Size = new System.Drawing.Size(41, 20);
			this.fileMenuItem.Text = "&View";
			this.fileMenuItem.Click += new System.EventHandler(this.OnTicksUpdate);
			// editMenuItem
			this.editMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewMenuItem,
            this.toolsMenuItem,
            this.helpMenuItem,
            this.fileSeparator,
            this.exportMenuItem});
			this.editMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.editMenuItem.MergeIndex = 0;
			this.editMenuItem.Name = "editMenuItem";
			this.editMenuItem.Size = new System.Drawing.Size(134, 22);
			this.editMenuItem.Text = "Layouts";
			// viewMenuItem
			this.viewMenuItem.Name = "viewMenuItem";
			this.viewMenuItem.Size = new System.Drawing.Size(210, 22);
			this.viewMenuItem.Text = "Preferred Vertical Layout";
			this.viewMenuItem.Click += new System.EventHandler(this.OnCalleeTreeColumnsClick);
			// toolsMenuItem
			this.toolsMenuItem.Name = "toolsMenuItem";
			this.toolsMenuItem.Size = new System.Drawing.Size(210, 22);
			this.toolsMenuItem.Text = "Preferred Left-Right Layout";
			this.toolsMenuItem.Click += new System.EventHandler(this.OnCallerTreeColumnsClick);
			// helpMenuItem
			this.helpMenuItem.Name = "helpMenuItem";
			this.helpMenuItem.Size = new System.Drawing.Size(210, 22);
			this.helpMenuItem.Text = "Preferred Above-Below";
			this.helpMenuItem.Click += new System.EventHandler(this.OnCallTreeColumnsClick);
			// fileSeparator
			this.fileSeparator.Name = "fileSeparator";
			this.fileSeparator.Size = new System.Drawing.Size(207, 6);
			// exportMenuItem
			this.exportMenuItem.Name = "exportMenuItem";
			this.exportMenuItem.Size = new System.Drawing.Size(210, 22);
			this.exportMenuItem.Text = "Reset to Default";
			this.exportMenuItem.Click += new System.EventHandler(this.OnLoadUiSettingsClick);
			// editSeparator
			this.editSeparator.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.editSeparator.MergeIndex = 1;
			this.editSeparator.Name = "editSeparator";
			this.editSeparator.Size = new System.Drawing.Size(131, 6);
			// showColumnMenuItem
			this.showColumnMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.showColumnMenuItem.MergeIndex = 3;
			this.showColumnMenuItem.Name = "showColumnMenuItem";
			this.showColumnMenuItem.Size = new System.Drawing.Size(44, 20);
			this.showColumnMenuItem.Text = "Help";
			// calleeContextMenu
			this.calleeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sortMenuItem,
            this.menuSeparator6,
            this.saveMenuItem,
            this.separator16,
            this.pinMenuItem,
            this.expandMenuItem,
            this.contextSeparator2,
            this.showSourceMenuItem,
            this.contextSeparator3,
            this.fitMenuItem,
            this.separator15,
            this.collapseAllMenuItem,
            this.printSeparator,
            this.filterMenuItem});
			this.calleeContextMenu.Name = "Caller_Callee_Callback";
			this.calleeContextMenu.Size = new System.Drawing.Size(199, 216);
			this.calleeContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
			// sortMenuItem
			this.sortMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.callcontribution;
			this.sortMenuItem.Name = "sortMenuItem";
			this.sortMenuItem.Size = new System.Drawing.Size(198, 22);
			this.sortMenuItem.Text = "Caller/Callee Main Function";
			this.sortMenuItem.Click += new System.EventHandler(this.ShowAllChildrenClick);
			// menuSeparator6
			this.menuSeparator6.Name = "menuSeparator6";
			this.menuSeparator6.Size = new System.Drawing.Size(195, 6);
			// saveMenuItem
			this.saveMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openMenuItem,
            this.closeMenuItem,
            this.expandAllMenuItem});
			this.saveMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.AddFilter;
			this.saveMenuItem.Name = "saveMenuItem";
			this.saveMenuItem.Size = new System.Drawing.Size(198, 22);
			this.saveMenuItem.Text = "Filters";
			// openMenuItem
			this.openMenuItem.Name = "openMenuItem";
			this.openMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.openMenuItem.Size = new System.Drawing.Size(262, 22);
			this.openMenuItem.Text = "Add Selection To Filter: Exclude";
			this.openMenuItem.Click += new System.EventHandler(this.addSelectionToExcludeToolStripMenuItem_Click);
			// closeMenuItem
			this.closeMenuItem.Name = "closeMenuItem";
			this.closeMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.closeMenuItem.Size = new System.Drawing.Size(262, 22);
			this.closeMenuItem.Text = "Add Selection To Filter: Include";
			this.closeMenuItem.Click += new System.EventHandler(this.addSelectionToIncludeToolStripMenuItem_Click);
			// expandAllMenuItem
			this.expandAllMenuItem.Name = "expandAllMenuItem";
			this.expandAllMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.expandAllMenuItem.Size = new System.Drawing.Size(262, 22);
			this.expandAllMenuItem.Text = "Clear All Filters";
			this.expandAllMenuItem.Click += new System.EventHandler(this.OnRedirectClick);
			// separator16
			this.separator16.Name = "separator16";
			this.separator16.Size = new System.Drawing.Size(195, 6);
			// pinMenuItem
			this.pinMenuItem.Name = "pinMenuItem";
			this.pinMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
			this.pinMenuItem.Size = new System.Drawing.Size(198, 22);
			this.pinMenuItem.Text = "Filter on Selected";
			this.pinMenuItem.Click += new System.EventHandler(this.OnShowStackClick);
			// expandMenuItem
			this.expandMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.collapseMenuItem,
            this.contextSeparator1,
            this.findMenuItem,
            this.reloadMenuItem,
            this.toolbarSeparator2,
            this.groupByMenuItem,
            this.filterByMenuItem});
			this.expandMenuItem.Name = "expandMenuItem";
			this.expandMenuItem.Size = new System.Drawing.Size(198, 22);
			this.expandMenuItem.Text = "Copy to Clipboard";
			// collapseMenuItem
			this.collapseMenuItem.Name = "collapseMenuItem";
			this.collapseMenuItem.Size = new System.Drawing.Size(261, 22);
			this.collapseMenuItem.Text = "Copy selected function name";
			this.collapseMenuItem.Click += new System.EventHandler(this.OnCopyMethodNameClicked);
			// contextSeparator1
			this.contextSeparator1.Name = "contextSeparator1";
			this.contextSeparator1.Size = new System.Drawing.Size(258, 6);
			// findMenuItem
			this.findMenuItem.Name = "findMenuItem";
			this.findMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
			this.findMenuItem.Size = new System.Drawing.Size(261, 22);
			this.findMenuItem.Text = "Copy selected branch to clipboard";
			this.findMenuItem.Click += new System.EventHandler(this.CopyTreeRows);
			// reloadMenuItem
			this.reloadMenuItem.Name = "reloadMenuItem";
			this.reloadMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control)));
			this.reloadMenuItem.Size = new System.Drawing.Size(261, 22);
			this.reloadMenuItem.Text = "Copy selected callstack to clipboard";
			this.reloadMenuItem.Click += new System.EventHandler(this.CopyTreeRowsAsHtml);
			// toolbarSeparator2
			this.toolbarSeparator2.Name = "toolbarSeparator2";
			this.toolbarSeparator2.Size = new System.Drawing.Size(258, 6);
			// groupByMenuItem
			this.groupByMenuItem.Name = "groupByMenuItem";
			this.groupByMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.groupByMenuItem.Size = new System.Drawing.Size(261, 22);
			this.groupByMenuItem.Text = "Copy all branches to clipboard";
			this.groupByMenuItem.Click += new System.EventHandler(this.OnCopyTreeRowsClicked);
			// filterByMenuItem
			this.filterByMenuItem.Name = "filterByMenuItem";
			this.filterByMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.filterByMenuItem.Size = new System.Drawing.Size(261, 22);
			this.filterByMenuItem.Text = "Copy all callstacks to clipboard";
			this.filterByMenuItem.Click += new System.EventHandler(this.OnCopyTreeRowsAsHtmlClicked);
			// contextSeparator2
			this.contextSeparator2.Name = "contextSeparator2";
			this.contextSeparator2.Size = new System.Drawing.Size(195, 6);
			// showSourceMenuItem
			this.showSourceMenuItem.Name = "showSourceMenuItem";
			this.showSourceMenuItem.Size = new System.Drawing.Size(198, 22);
			this.showSourceMenuItem.Text = "Save All Callstacks To File";
			this.showSourceMenuItem.Click += new System.EventHandler(this.OnContextMenuItemClick);
			// contextSeparator3
			this.contextSeparator3.Name = "contextSeparator3";
			this.contextSeparator3.Size = new System.Drawing.Size(195, 6);
			// fitMenuItem
			this.fitMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.centerMenuItem});
			this.fitMenuItem.Name = "fitMenuItem";
			this.fitMenuItem.Size = new System.Drawing.Size(198, 22);
			this.fitMenuItem.Text = "C&ollapse";
			// centerMenuItem
			this.centerMenuItem.Name = "centerMenuItem";
			this.centerMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.centerMenuItem.Size = new System.Drawing.Size(345, 22);
			this.centerMenuItem.Text = "Collapse Branches In Chart If Below Threshold (10%)";
			this.centerMenuItem.Click += new System.EventHandler(this.OnSimulateOptimizationClick);
			// separator15
			this.separator15.Name = "separator15";
			this.separator15.Size = new System.Drawing.Size(195, 6);
			// collapseAllMenuItem
			this.collapseAllMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.invertMenuItem,
            this.deselectMenuItem,
            this.selectAllMenuItem});
			this.collapseAllMenuItem.Name = "collapseAllMenuItem";
			this.collapseAllMenuItem.Size = new System.Drawing.Size(198, 22);
			this.collapseAllMenuItem.Text = "Select this item in...";
			// invertMenuItem
			this.invertMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Function;
			this.invertMenuItem.Name = "invertMenuItem";
			this.invertMenuItem.Size = new System.Drawing.Size(231, 22);
			this.invertMenuItem.Text = "Show Selected Function in Call Stacks";
			this.invertMenuItem.Click += new System.EventHandler(this.OnShowGroupedClick);
			// deselectMenuItem
			this.deselectMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
			this.deselectMenuItem.Name = "deselectMenuItem";
			this.deselectMenuItem.Size = new System.Drawing.Size(231, 22);
			this.deselectMenuItem.Text = "Show Call Stack View";
			this.deselectMenuItem.Click += new System.EventHandler(this.OnShowFilteredClick);
			// selectAllMenuItem
			this.selectAllMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
			this.selectAllMenuItem.Name = "selectAllMenuItem";
			this.selectAllMenuItem.Size = new System.Drawing.Size(231, 22);
			this.selectAllMenuItem.Text = "Highlight Selected Branch in Timeline";
			this.selectAllMenuItem.Click += new System.EventHandler(this.OnShowTreeClick);
			// printSeparator
			this.printSeparator.Name = "printSeparator";
			this.printSeparator.Size = new System.Drawing.Size(195, 6);
			// filterMenuItem
			this.filterMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ViewSourceCode;
			this.filterMenuItem.Name = "filterMenuItem";
			this.filterMenuItem.Size = new System.Drawing.Size(198, 22);
			this.filterMenuItem.Text = "View Source Code";
			this.filterMenuItem.Click += new System.EventHandler(this.OnShowSourceClicked);
			// headerContextMenu
			this.headerContextMenu.Name = "CallstackContextMenu";
			this.headerContextMenu.Size = new System.Drawing.Size(61, 4);
			// mainSplitContainer
			this.mainSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainSplitContainer.Location = new System.Drawing.Point(0, 0);
			this.mainSplitContainer.Name = "mainSplitContainer";
			this.mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// mainSplitContainer.Panel1
			this.mainSplitContainer.Panel1.Controls.Add(this.callstackFilter);
			// mainSplitContainer.Panel2
			this.mainSplitContainer.Panel2.Controls.Add(this.callerPieChart);
			this.mainSplitContainer.Panel2.Controls.Add(this.calleeTree);
			this.mainSplitContainer.Panel2.Controls.Add(this.calleePieChart);
			this.mainSplitContainer.Panel2.Controls.Add(this.parentBrowser);
			this.mainSplitContainer.Panel2.Controls.Add(this.childBrowser);
			this.mainSplitContainer.Panel2.Controls.Add(this.parentTree);
			this.mainSplitContainer.Panel2.Controls.Add(this.calleeBrowser);
			this.mainSplitContainer.Panel2.Controls.Add(this.callerTree);
			this.mainSplitContainer.Panel2.Controls.Add(this.calleeHelpBrowser);
			this.mainSplitContainer.Panel2.Controls.Add(this.mainToolStrip);
			this.mainSplitContainer.Size = new System.Drawing.Size(1284, 778);
			this.mainSplitContainer.SplitterDistance = 300;
			this.mainSplitContainer.TabIndex = 0;
			// callstackFilter
			this.callstackFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.callstackFilter.Location = new System.Drawing.Point(0, 0);
			this.callstackFilter.Name = "callstackFilter";
			this.callstackFilter.Size = new System.Drawing.Size(1280, 151);
			this.callstackFilter.TabIndex = 0;
			// calleeTree
			this.calleeTree.AllowAutoScrollMainColumn = false;
			this.calleeTree.AllowDrop = true;
			this.calleeTree.ColumnCustomizeFormTitle = "Select Columns";
			this.calleeTree.Columns.Add(this.callerPathColumn);
			this.calleeTree.Columns.Add(this.exclusiveColumn);
			this.calleeTree.Columns.Add(this.classColumn);
			this.calleeTree.Columns.Add(this.callsColumn2);
			this.calleeTree.Columns.Add(this.hitCountColumn);
			this.calleeTree.Columns.Add(this.callsColumn);
			this.calleeTree.Columns.Add(this.depthColumn);
			this.calleeTree.Columns.Add(this.addressColumn);
			this.calleeTree.Columns.Add(this.ownTimeColumn);
			this.calleeTree.Columns.Add(this.methodTimeMinColumn);
			this.calleeTree.Columns.Add(this.callerCountColumn);
			this.calleeTree.Columns.Add(this.averageMethodTimeColumn);
			this.calleeTree.Columns.Add(this.callSiteColumn);
			this.calleeTree.Columns.Add(this.exceptionColumn);
			this.calleeTree.Columns.Add(this.averageOwnTimeColumn);
			this.calleeTree.Columns.Add(this.returnTypeColumn);
			this.calleeTree.Columns.Add(this.selfCountColumn);
			this.calleeTree.Columns.Add(this.childCountColumn);
			this.calleeTree.Columns.Add(this.durationColumn);
			this.calleeTree.Columns.Add(this.exclusiveTimeColumn);
			this.calleeTree.Columns.Add(this.callCountColumn);
			this.calleeTree.Columns.Add(this.callerIdColumn);
			this.calleeTree.Columns.Add(this.ownCpuTimeColumn);
			this.calleeTree.Columns.Add(this.frameColumn);
			this.calleeTree.Columns.Add(this.cpuTimeColumn2);
			this.calleeTree.Columns.Add(this.cpuTimeColumn);
			this.calleeTree.Columns.Add(this.iconColumn);
			this.calleeTree.Columns.Add(this.nodeColumn);
			this.calleeTree.ContextMenuStrip = this.calleeContextMenu;
			this.calleeTree.Enabled = true;
			this.calleeTree.Location = new System.Drawing.Point(180, 491);
			this.calleeTree.EnableIndentIndication = false;
			this.calleeTree.ToolStripFunctionShift.Padding = new System.Windows.Forms.Padding(180, 0, 0, 0);
			this.calleeTree.ToolStripFunctionShift.Margin = new System.Windows.Forms.Padding(180, 0, 0, 0);
			this.calleeTree.MainColumn = this.callsColumn2;
			this.calleeTree.AllowAutoScrollMainColumn = true;
			this.calleeTree.MinLevel = 0;
			this.calleeTree.Name = "calleeTree";
			this.calleeTree.RowEvenStyleBackup = null;
			this.calleeTree.RowOddStyleBackup = null;
			this.calleeTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.calleeTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.calleeTree.RowStyle.BackColor = System.Drawing.Color.White;
			this.calleeTree.Size = new System.Drawing.Size(1099, 117);
			this.calleeTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.White;
			this.calleeTree.TabIndex = 0;
			this.calleeTree.FocusRowChanged += new System.EventHandler(this.SetActiveTreeOnLeave);
			this.calleeTree.CellDoubleClick += new System.EventHandler(this.OnChildSelectionChanged);
			// callerPathColumn
			this.callerPathColumn.Caption = null;
			this.callerPathColumn.MinWidth = 15;
			this.callerPathColumn.Name = "ExpandCollapse";
			this.callerPathColumn.Width = 15;
			// exclusiveColumn
			this.exclusiveColumn.Caption = "Function";
			this.exclusiveColumn.Name = "FunctionName";
			this.exclusiveColumn.Sortable = false;
			this.exclusiveColumn.Width = 400;
			// classColumn
			this.classColumn.Caption = "Module";
			this.classColumn.Name = "ModuleNameColumn";
			this.classColumn.Sortable = false;
			this.classColumn.Width = 400;
			// callsColumn2
			this.callsColumn2.Caption = "Call Path";
			this.callsColumn2.Name = "CallPath";
			this.callsColumn2.Width = 400;
			// hitCountColumn
			this.hitCountColumn.Caption = "Call Path";
			this.hitCountColumn.Name = "CallPathSorted";
			// callsColumn
			this.callsColumn.Caption = "Sample Percentage";
			this.callsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callsColumn.Name = "SelectedNodeTotalSamplePercentage";
			this.callsColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// depthColumn
			this.depthColumn.Caption = "CPU Time (incl.)";
			this.depthColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.depthColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cdcc1b2bc85095f90b6b544b20fed70a3.Icon")));
			this.depthColumn.Name = "SelectedNodeElapsedTicks";
			this.depthColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.depthColumn.Width = 140;
			// addressColumn
			this.addressColumn.Caption = "CPU Time (excl.)";
			this.addressColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.addressColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c87448383b2ecd3b97b3ccb97e4e33724.Icon")));
			this.addressColumn.Name = "SelectedNodeExclusiveTicks";
			this.addressColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.addressColumn.Width = 140;
			// ownTimeColumn
			this.ownTimeColumn.Caption = "Samples (incl.)";
			this.ownTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.ownTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c9f7e5277cb806a6d19e9bcd5a9b642fe.Icon")));
			this.ownTimeColumn.Name = "SelectedNodeTotalSamples";
			this.ownTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.ownTimeColumn.Width = 140;
			// methodTimeMinColumn
			this.methodTimeMinColumn.Active = false;
			this.methodTimeMinColumn.Caption = "IO Bytes";
			this.methodTimeMinColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.methodTimeMinColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cab432d0b1f598ad4c0c3ca7715714782.Icon")));
			this.methodTimeMinColumn.Name = "SelectedNodeIoBytes";
			this.methodTimeMinColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.methodTimeMinColumn.Width = 140;
			// callerCountColumn
			this.callerCountColumn.Active = false;
			this.callerCountColumn.Caption = "Exceptions";
			this.callerCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callerCountColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cb3724d2b5ac1c8f743ade2fc98dcf904.Icon")));
			this.callerCountColumn.Name = "SelectedNodeExceptionsCount";
			this.callerCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.callerCountColumn.Width = 140;
			// averageMethodTimeColumn
			this.averageMethodTimeColumn.Caption = "Resource Contention";
			this.averageMethodTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.averageMethodTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c56388b1af89d79c782fd27a4d4e07515.Icon")));
			this.averageMethodTimeColumn.Name = "SelectedNodeResourceContentionCount";
			this.averageMethodTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.averageMethodTimeColumn.Width = 140;
			// callSiteColumn
			this.callSiteColumn.Active = false;
			this.callSiteColumn.Caption = "CPU Cycles";
			this.callSiteColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callSiteColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cf7c43940567a1e31356fedad24337171.Icon")));
			this.callSiteColumn.Name = "SelectedNodeCpuCycles";
			this.callSiteColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.callSiteColumn.Width = 140;
			// exceptionColumn
			this.exceptionColumn.Active = false;
			this.exceptionColumn.Caption = "Instructions";
			this.exceptionColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.exceptionColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c1d356d5c023aaa0b8818476f3aaca384.Icon")));
			this.exceptionColumn.Name = "SelectedNodeInstructions";
			this.exceptionColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.exceptionColumn.Width = 140;
			// averageOwnTimeColumn
			this.averageOwnTimeColumn.Caption = "Page Faults";
			this.averageOwnTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.averageOwnTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cd911e6290a8aa62f4078ba6780360e1a.Icon")));
			this.averageOwnTimeColumn.Name = "SelectedNodePageFaults";
			this.averageOwnTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.averageOwnTimeColumn.Width = 140;
			// returnTypeColumn
			this.returnTypeColumn.Caption = "Caller Contribution";
			this.returnTypeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.returnTypeColumn.Name = "CallerContributionPercentage";
			this.returnTypeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// selfCountColumn
			this.selfCountColumn.Caption = "CPU Frequency (AVG)";
			this.selfCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.selfCountColumn.Name = "CpuFrequency";
			this.selfCountColumn.Sortable = false;
			// childCountColumn
			this.childCountColumn.Caption = "Gateway Service Discovery Accesses";
			this.childCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.childCountColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c1382307737d103e6cb96bea580d4106c.Icon")));
			this.childCountColumn.Name = "SelectedNodeInniGatewayServiceDiscoveryCount";
			this.childCountColumn.Sortable = false;
			// durationColumn
			this.durationColumn.Caption = "Gateway Service Accesses";
			this.durationColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.durationColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c23ce718103c01369088453a73524b465.Icon")));
			this.durationColumn.Name = "SelectedNodeInniGatewayInvokeCount";
			this.durationColumn.Sortable = false;
			// exclusiveTimeColumn
			this.exclusiveTimeColumn.Caption = "Samples Percentage (AVG)";
			this.exclusiveTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.exclusiveTimeColumn.Name = "CallerContribution";
			// callCountColumn
			this.callCountColumn.Caption = "Wait Time";
			this.callCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callCountColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c5da745e99cf3124301d8973810e8d70b.Icon")));
			this.callCountColumn.Name = "SelectedNodeWaitTime";
			this.callCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// callerIdColumn
			this.callerIdColumn.Caption = "Inspected Handles";
			this.callerIdColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callerIdColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c8c2e730dbd577e38fbb498f1a80b2554.Icon")));
			this.callerIdColumn.Name = "SelectedNodeInspectedHandles";
			this.callerIdColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// ownCpuTimeColumn
			this.ownCpuTimeColumn.Caption = "Network IO Bytes";
			this.ownCpuTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.ownCpuTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cb2b6ebe0bb8a2a86690f689b0884cdcf.Icon")));
			this.ownCpuTimeColumn.Name = "SelectedNodeIoNetworkBytes";
			this.ownCpuTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// frameColumn
			this.frameColumn.Caption = "TLBs";
			this.frameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.frameColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c73c15819534a32d390ea00735f2f3f08.Icon")));
			this.frameColumn.Name = "SelectedNodeTLBs";
			this.frameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// cpuTimeColumn2
			this.cpuTimeColumn2.Caption = "IO Bytes (r)";
			this.cpuTimeColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.cpuTimeColumn2.Icon = ((System.Drawing.Icon)(resources.GetObject("cab749a6cf13008abc96fdd1282962a4f.Icon")));
			this.cpuTimeColumn2.Name = "SelectedNodeIoReadBytes";
			this.cpuTimeColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// cpuTimeColumn
			this.cpuTimeColumn.Caption = "IO Bytes (w)";
			this.cpuTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.cpuTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c7ac85a86b65e8e945117dc45424f130c.Icon")));
			this.cpuTimeColumn.Name = "SelectedNodeIoWriteBytes";
			this.cpuTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// iconColumn
			this.iconColumn.Caption = "";
			this.iconColumn.Name = "ColorCode";
			this.iconColumn.Sortable = false;
			this.iconColumn.Width = 18;
			// parentTree
			this.parentTree.AllowAutoScrollMainColumn = false;
			this.parentTree.AllowDrop = true;
			this.parentTree.ColumnCustomizeFormTitle = "Select Columns";
			this.parentTree.Columns.Add(this.calleePathColumn);
			this.parentTree.Columns.Add(this.selfTimeColumn);
			this.parentTree.Columns.Add(this.countColumn);
			this.parentTree.Columns.Add(this.firstColumn);
			this.parentTree.Columns.Add(this.methodNameColumn);
			this.parentTree.Columns.Add(this.countColumn2);
			this.parentTree.Columns.Add(this.startColumn);
			this.parentTree.Columns.Add(this.endColumn);
			this.parentTree.Columns.Add(this.callCountColumn2);
			this.parentTree.Columns.Add(this.moduleColumn);
			this.parentTree.Columns.Add(this.averageTimeColumn2);
			this.parentTree.Columns.Add(this.averageTimeColumn);
			this.parentTree.Columns.Add(this.averageColumn);
			this.parentTree.Columns.Add(this.calleeNameColumn);
			this.parentTree.Columns.Add(this.calleeModuleColumn);
			this.parentTree.Columns.Add(this.callerNameColumn2);
			this.parentTree.Columns.Add(this.cpuColumn);
			this.parentTree.Columns.Add(this.firstCallColumn);
			this.parentTree.Columns.Add(this.lockColumn);
			this.parentTree.Columns.Add(this.exceptionColumn3);
			this.parentTree.Columns.Add(this.callerColumn);
			this.parentTree.Columns.Add(this.callerNameColumn);
			this.parentTree.Columns.Add(this.eventColumn);
			this.parentTree.Columns.Add(this.fileColumn);
			this.parentTree.Columns.Add(this.cpuSelfColumn);
			this.parentTree.Columns.Add(this.cpuCalleeColumn);
			this.parentTree.Columns.Add(this.edgeColumn);
			this.parentTree.ContextMenuStrip = this.calleeContextMenu;
			this.parentTree.Enabled = true;
			this.parentTree.Location = new System.Drawing.Point(178, 30);
			this.parentTree.EnableIndentIndication = true;
			this.parentTree.ToolStripFunctionShift.Padding = new System.Windows.Forms.Padding(180, 0, 0, 0);
			this.parentTree.ToolStripFunctionShift.Margin = new System.Windows.Forms.Padding(180, 0, 0, 0);
			this.parentTree.MainColumn = this.methodNameColumn;
			this.parentTree.AllowAutoScrollMainColumn = true;
			this.parentTree.MinLevel = 0;
			this.parentTree.Name = "parentTree";
			this.parentTree.RowEvenStyleBackup = null;
			this.parentTree.RowOddStyleBackup = null;
			this.parentTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.parentTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.parentTree.RowStyle.BackColor = System.Drawing.Color.White;
			this.parentTree.Size = new System.Drawing.Size(1099, 117);
			this.parentTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.White;
			this.parentTree.TabIndex = 3;
			this.parentTree.FocusRowChanged += new System.EventHandler(this.SetActiveTreeOnEnter);
			this.parentTree.DoubleClick += new System.EventHandler(this.OnParentRowActivated);
			// calleePathColumn
			this.calleePathColumn.Caption = null;
			this.calleePathColumn.MinWidth = 15;
			this.calleePathColumn.Name = "ExpandCollapse";
			this.calleePathColumn.Sortable = false;
			this.calleePathColumn.Width = 15;
			// selfTimeColumn
			this.selfTimeColumn.Caption = "Function";
			this.selfTimeColumn.Name = "FunctionName";
			this.selfTimeColumn.Sortable = false;
			this.selfTimeColumn.Width = 400;
			// countColumn
			this.countColumn.Caption = "Module";
			this.countColumn.Name = "ModuleNameColumn";
			this.countColumn.Sortable = false;
			this.countColumn.Width = 400;
			// firstColumn
			this.firstColumn.Caption = "";
			this.firstColumn.Name = "ColorCode";
			this.firstColumn.Sortable = false;
			this.firstColumn.Width = 18;
			// methodNameColumn
			this.methodNameColumn.Caption = "Call Path";
			this.methodNameColumn.Name = "CallPath";
			this.methodNameColumn.Width = 400;
			// countColumn2
			this.countColumn2.Caption = "Call Path";
			this.countColumn2.Name = "CallPathSorted";
			// startColumn
			this.startColumn.Caption = "Sample Percentage";
			this.startColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.startColumn.Name = "SelectedNodeTotalSamplePercentage";
			this.startColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// endColumn
			this.endColumn.Caption = "CPU Time (incl.)";
			this.endColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.endColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c6109e1216801cb9c5a1beef501ca88c3.Icon")));
			this.endColumn.Name = "SelectedNodeElapsedTicks";
			this.endColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.endColumn.Width = 140;
			// callCountColumn2
			this.callCountColumn2.Caption = "CPU Time (excl.)";
			this.callCountColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callCountColumn2.Icon = ((System.Drawing.Icon)(resources.GetObject("cf6b52ad443f95ce4460403a63e2eb749.Icon")));
			this.callCountColumn2.Name = "SelectedNodeExclusiveTicks";
			this.callCountColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.callCountColumn2.Width = 140;
			// moduleColumn
			this.moduleColumn.Caption = "Samples (incl.)";
			this.moduleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.moduleColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c00078a7b8243920be28f39716fdd858d.Icon")));
			this.moduleColumn.Name = "SelectedNodeTotalSamples";
			this.moduleColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.moduleColumn.Width = 140;
			// averageTimeColumn2
			this.averageTimeColumn2.Active = false;
			this.averageTimeColumn2.Caption = "IO Bytes";
			this.averageTimeColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.averageTimeColumn2.Icon = ((System.Drawing.Icon)(resources.GetObject("ced622a1c15e9c513205776bf680b8749.Icon")));
			this.averageTimeColumn2.Name = "SelectedNodeIoBytes";
			this.averageTimeColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.averageTimeColumn2.Width = 140;
			// averageTimeColumn
			this.averageTimeColumn.Active = false;
			this.averageTimeColumn.Caption = "Exceptions";
			this.averageTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.averageTimeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("ca5baf97c81a814527b65577f002e6cae.Icon")));
			this.averageTimeColumn.Name = "SelectedNodeExceptionsCount";
			this.averageTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.averageTimeColumn.Width = 140;
			// averageColumn
			this.averageColumn.Caption = "Resource Contention";
			this.averageColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.averageColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c9753445f7303d9abe4ed51a49a31df32.Icon")));
			this.averageColumn.Name = "SelectedNodeResourceContentionCount";
			this.averageColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.averageColumn.Width = 140;
			// calleeNameColumn
			this.calleeNameColumn.Active = false;
			this.calleeNameColumn.Caption = "CPU Cycles";
			this.calleeNameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.calleeNameColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c18b58a4132e724b650dc30edee7b08bb.Icon")));
			this.calleeNameColumn.Name = "SelectedNodeCpuCycles";
			this.calleeNameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.calleeNameColumn.Width = 140;
			// calleeModuleColumn
			this.calleeModuleColumn.Active = false;
			this.calleeModuleColumn.Caption = "Instructions";
			this.calleeModuleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.calleeModuleColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cff79989c6f018b55b4a30188df43b829.Icon")));
			this.calleeModuleColumn.Name = "SelectedNodeInstructions";
			this.calleeModuleColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.calleeModuleColumn.Width = 140;
			// callerNameColumn2
			this.callerNameColumn2.Caption = "Page Faults";
			this.callerNameColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callerNameColumn2.Icon = ((System.Drawing.Icon)(resources.GetObject("c212fbdc254c490bfb2b2b5af1974765e.Icon")));
			this.callerNameColumn2.Name = "SelectedNodePageFaults";
			this.callerNameColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.callerNameColumn2.Width = 140;
			// cpuColumn
			this.cpuColumn.Caption = "Gateway Service Accesses";
			this.cpuColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.cpuColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c01a27dfa28dc336345d267526879f1b6.Icon")));
			this.cpuColumn.Name = "SelectedNodeResourceContentionCount";
			this.cpuColumn.Sortable = false;
			this.cpuColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// firstCallColumn
			this.firstCallColumn.Caption = "Gateway Service Discovery Accesses";
			this.firstCallColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.firstCallColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c456fccb3c77e0a0f448965ec01871179.Icon")));
			this.firstCallColumn.Name = "CallerContributionPercentage";
			this.firstCallColumn.Sortable = false;
			this.firstCallColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// lockColumn
			this.lockColumn.Caption = "CPU Frequency (AVG)";
			this.lockColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.lockColumn.Name = "CpuFrequency";
			this.lockColumn.Sortable = false;
			this.lockColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// exceptionColumn3
			this.exceptionColumn3.Caption = "Inspected Handles";
			this.exceptionColumn3.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.exceptionColumn3.Icon = ((System.Drawing.Icon)(resources.GetObject("cc4b69af13d9ad6f65fa4a5d156a21ef5.Icon")));
			this.exceptionColumn3.Name = "SelectedNodeInniGatewayInvokeCount";
			this.exceptionColumn3.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// callerColumn
			this.callerColumn.Caption = "Wait Time";
			this.callerColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callerColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c9f41fa6a48f339831668a3416ebc34dd.Icon")));
			this.callerColumn.Name = "SelectedNodeWaitTime";
			this.callerColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// callerNameColumn
			this.callerNameColumn.Caption = "Samples Percentage (AVG)";
			this.callerNameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.callerNameColumn.Name = "CallerContribution";
			this.callerNameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// eventColumn
			this.eventColumn.Caption = "Network IO Bytes";
			this.eventColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.eventColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cb5683d18c9fba30d6130f74f615b9c5d.Icon")));
			this.eventColumn.Name = "SelectedNodeInspectedHandles";
			this.eventColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// fileColumn
			this.fileColumn.Caption = "TLBs";
			this.fileColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.fileColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cbb0903f11f2ebe5cc833812213ccf12d.Icon")));
			this.fileColumn.Name = "SelectedNodeIoNetworkBytes";
			this.fileColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// cpuSelfColumn
			this.cpuSelfColumn.Caption = "IO Bytes (r)";
			this.cpuSelfColumn.CellStyle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.cpuSelfColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.cpuSelfColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c0e01725590ffd3b4c90c3629a62127fc.Icon")));
			this.cpuSelfColumn.Name = "SelectedNodeIoReadBytes";
			this.cpuSelfColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// cpuCalleeColumn
			this.cpuCalleeColumn.Caption = "IO Bytes (w)";
			this.cpuCalleeColumn.CellStyle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.cpuCalleeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.cpuCalleeColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cc8e6e0d6815788b61ecd39d7a92112b8.Icon")));
			this.cpuCalleeColumn.Name = "SelectedNodeIoWriteBytes";
			this.cpuCalleeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// callerTree
			this.callerTree.AllowAutoScrollMainColumn = false;
			this.callerTree.AllowDrop = true;
			this.callerTree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.callerTree.ColumnCustomizeFormTitle = "Select Columns";
			this.callerTree.Columns.Add(this.durationColumn2);
			this.callerTree.Columns.Add(this.tagColumn);
			this.callerTree.Columns.Add(this.kindColumn);
			this.callerTree.Columns.Add(this.editorColumn);
			this.callerTree.Columns.Add(this.categoryColumn);
			this.callerTree.Columns.Add(this.gcColumn2);
			this.callerTree.Columns.Add(this.idleColumn);
			this.callerTree.Columns.Add(this.assemblyColumn);
			this.callerTree.Columns.Add(this.levelColumn);
			this.callerTree.Columns.Add(this.averageCallsColumn);
			this.callerTree.Columns.Add(this.asyncColumn);
			this.callerTree.Columns.Add(this.attributesColumn);
			this.callerTree.Columns.Add(this.contextColumn2);
			this.callerTree.Columns.Add(this.namespaceColumn);
			this.callerTree.Columns.Add(this.pathColumn);
			this.callerTree.Columns.Add(this.byteCountColumn);
			this.callerTree.Columns.Add(this.calleeIdColumn);
			this.callerTree.Columns.Add(this.lineNumberColumn);
			this.callerTree.Columns.Add(this.ioColumn);
			this.callerTree.Columns.Add(this.instanceColumn);
			this.callerTree.Columns.Add(this.gcColumn);
			this.callerTree.Columns.Add(this.calleeCountColumn);
			this.callerTree.Columns.Add(this.calleeTotalColumn);
			this.callerTree.Columns.Add(this.contextColumn);
			this.callerTree.Columns.Add(this.cpuCallerColumn);
			this.callerTree.Columns.Add(this.weightDeltaColumn);
			this.callerTree.ContextMenuStrip = this.calleeContextMenu;
			this.callerTree.Editors.Add(this.callerCellEditor);
			this.callerTree.Editors.Add(this.calleeCellEditor);
			this.callerTree.Enabled = true;
			this.callerTree.Location = new System.Drawing.Point(0, 292);
			this.callerTree.MinLevel = 0;
			this.callerTree.Name = "callerTree";
			this.callerTree.RowEvenStyleBackup = null;
			this.callerTree.RowOddStyleBackup = null;
			this.callerTree.RowSelectedStyle.BackColor = System.Drawing.SystemColors.HighlightText;
			this.callerTree.RowSelectedStyle.BorderColor = System.Drawing.SystemColors.HighlightText;
			this.callerTree.RowSelectedStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.callerTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.SystemColors.HighlightText;
			this.callerTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.callerTree.RowStyle.BackColor = System.Drawing.Color.White;
			this.callerTree.ShowRootRow = false;
			this.callerTree.Size = new System.Drawing.Size(1277, 59);
			this.callerTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.White;
			this.callerTree.TabIndex = 5;
			// durationColumn2
			this.durationColumn2.Caption = "Filter";
			this.durationColumn2.CellEditor = this.callerCellEditor;
			this.durationColumn2.Name = "Filter";
			this.durationColumn2.Sortable = false;
			this.durationColumn2.Width = 90;
			// callerCellEditor
			this.callerCellEditor.Control = this.filterEditBox;
			this.callerCellEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.AlwaysActive;
			this.callerCellEditor.InitializeControl += new Infralution.Controls.VirtualTree.CellEditorInitializeHandler(this.OnCellEditorInitialized);
			// filterEditBox
			this.filterEditBox.Location = new System.Drawing.Point(0, 0);
			this.filterEditBox.Name = "filterEditBox";
			this.filterEditBox.Size = new System.Drawing.Size(195, 20);
			this.filterEditBox.TabIndex = 0;
			// tagColumn
			this.tagColumn.Caption = "Function";
			this.tagColumn.Name = "FunctionName";
			this.tagColumn.Sortable = false;
			this.tagColumn.Width = 400;
			// kindColumn
			this.kindColumn.Caption = "Module";
			this.kindColumn.Name = "ModuleNameColumn";
			this.kindColumn.Sortable = false;
			this.kindColumn.Width = 400;
			// editorColumn
			this.editorColumn.Caption = "Call Path";
			this.editorColumn.CellEditor = this.calleeCellEditor;
			this.editorColumn.Name = "CallPath";
			this.editorColumn.Sortable = false;
			this.editorColumn.Width = 400;
			// calleeCellEditor
			this.calleeCellEditor.Control = this.nameEditBox;
			this.calleeCellEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.AlwaysActive;
			this.calleeCellEditor.InitializeControl += new Infralution.Controls.VirtualTree.CellEditorInitializeHandler(this.HookEditorEnter);
			// nameEditBox
			this.nameEditBox.Location = new System.Drawing.Point(0, 0);
			this.nameEditBox.Name = "nameEditBox";
			this.nameEditBox.Size = new System.Drawing.Size(195, 20);
			this.nameEditBox.TabIndex = 0;
			// categoryColumn
			this.categoryColumn.Caption = "Sample Percentage";
			this.categoryColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.categoryColumn.Name = "SelectedNodeTotalSamplePercentage";
			this.categoryColumn.Sortable = false;
			// gcColumn2
			this.gcColumn2.Caption = "CPU Time (incl.)";
			this.gcColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.gcColumn2.Icon = ((System.Drawing.Icon)(resources.GetObject("c5074c0fe001d42c2b586e505dbd6a5e2.Icon")));
			this.gcColumn2.Name = "SelectedNodeElapsedTicks";
			this.gcColumn2.Sortable = false;
			this.gcColumn2.Width = 140;
			// idleColumn
			this.idleColumn.Caption = "CPU Time (excl.)";
			this.idleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.idleColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c67d757c9f1dfb2ef2e453161ed718122.Icon")));
			this.idleColumn.Name = "SelectedNodeExclusiveTicks";
			this.idleColumn.Sortable = false;
			this.idleColumn.Width = 140;
			// assemblyColumn
			this.assemblyColumn.Caption = "Samples (incl.)";
			this.assemblyColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.assemblyColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("ce4e85041b6641106d6cdb55302e2bcaf.Icon")));
			this.assemblyColumn.Name = "SelectedNodeTotalSamples";
			this.assemblyColumn.Sortable = false;
			this.assemblyColumn.Width = 140;
			// levelColumn
			this.levelColumn.Active = false;
			this.levelColumn.Caption = "IO Bytes";
			this.levelColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.levelColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c5bd3c746a206691868a6d7dc24c4ac1e.Icon")));
			this.levelColumn.Name = "SelectedNodeIoBytes";
			this.levelColumn.Sortable = false;
			this.levelColumn.Width = 140;
			// averageCallsColumn
			this.averageCallsColumn.Active = false;
			this.averageCallsColumn.Caption = "Exceptions";
			this.averageCallsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.averageCallsColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c57015a5463277145a0a57ad29086edb8.Icon")));
			this.averageCallsColumn.Name = "SelectedNodeExceptionsCount";
			this.averageCallsColumn.Sortable = false;
			this.averageCallsColumn.Width = 140;
			// asyncColumn
			this.asyncColumn.Caption = "Resource Contention";
			this.asyncColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.asyncColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c22d62da48538dd701096154875acbd64.Icon")));
			this.asyncColumn.Name = "SelectedNodeResourceContentionCount";
			this.asyncColumn.Sortable = false;
			this.asyncColumn.Width = 140;
			// attributesColumn
			this.attributesColumn.Active = false;
			this.attributesColumn.Caption = "CPU Cycles";
			this.attributesColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.attributesColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cc04b336fddb0717906174a8efafd9951.Icon")));
			this.attributesColumn.Name = "SelectedNodeCpuCycles";
			this.attributesColumn.Sortable = false;
			this.attributesColumn.Width = 140;
			// contextColumn2
			this.contextColumn2.Active = false;
			this.contextColumn2.Caption = "Instructions";
			this.contextColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.contextColumn2.Icon = ((System.Drawing.Icon)(resources.GetObject("cf5fe4e86bf4a194c508807ec990a4e15.Icon")));
			this.contextColumn2.Name = "SelectedNodeInstructions";
			this.contextColumn2.Sortable = false;
			this.contextColumn2.Width = 140;
			// namespaceColumn
			this.namespaceColumn.Caption = "Page Faults";
			this.namespaceColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.namespaceColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cc2e5bf51b4691a0308df8471889f2b13.Icon")));
			this.namespaceColumn.Name = "SelectedNodePageFaults";
			this.namespaceColumn.Sortable = false;
			this.namespaceColumn.Width = 140;
			// pathColumn
			this.pathColumn.Caption = "Caller Contribution";
			this.pathColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.pathColumn.Name = "CallerContributionPercentage";
			this.pathColumn.Sortable = false;
			this.pathColumn.Width = 140;
			// byteCountColumn
			this.byteCountColumn.Caption = "Samples Percentage (AVG)";
			this.byteCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.byteCountColumn.Name = "CallerContribution";
			// calleeIdColumn
			this.calleeIdColumn.Caption = "Wait Time";
			this.calleeIdColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.calleeIdColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c7a62e8cc341bf3a9d1259b36082510bc.Icon")));
			this.calleeIdColumn.Name = "SelectedNodeWaitTime";
			// lineNumberColumn
			this.lineNumberColumn.Caption = "Inspected Handles";
			this.lineNumberColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.lineNumberColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cf6d9e705f37edfd4856bed55959ef4b6.Icon")));
			this.lineNumberColumn.Name = "SelectedNodeInspectedHandles";
			// ioColumn
			this.ioColumn.Caption = "CPU Frequency (AVG)";
			this.ioColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.ioColumn.Name = "CpuFrequency";
			this.ioColumn.Sortable = false;
			this.ioColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// instanceColumn
			this.instanceColumn.Caption = "Gateway Service Accesses";
			this.instanceColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.instanceColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c9a6450beb25688e91b1b8f8498daab24.Icon")));
			this.instanceColumn.Name = "SelectedNodeIoNetworkBytes";
			this.instanceColumn.Sortable = false;
			this.instanceColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// gcColumn
			this.gcColumn.Caption = "Gateway Service Discovery Accesses";
			this.gcColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.gcColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("c223120a182ec4e8951dd809b1c7a3d03.Icon")));
			this.gcColumn.Name = "SelectedNodeIoReadBytes";
			this.gcColumn.Sortable = false;
			this.gcColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// calleeCountColumn
			this.calleeCountColumn.Caption = "Network IO Bytes";
			this.calleeCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.calleeCountColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cf219dca57d33e57c2109f4c67dd8fd12.Icon")));
			this.calleeCountColumn.Name = "SelectedNodeIoWriteBytes";
			this.calleeCountColumn.Sortable = false;
			this.calleeCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// calleeTotalColumn
			this.calleeTotalColumn.Caption = "TLBs";
			this.calleeTotalColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.calleeTotalColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cb7f5a7dbd432605f537509223156fd60.Icon")));
			this.calleeTotalColumn.Name = "SelectedNodeTLBs";
			this.calleeTotalColumn.Sortable = false;
			this.calleeTotalColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// contextColumn
			this.contextColumn.Caption = "IO Bytes (r)";
			this.contextColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.contextColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("cec12006eef9d473f212d43b8f50dfea2.Icon")));
			this.contextColumn.Name = "SelectedNodeInniGatewayInvokeCount";
			this.contextColumn.Sortable = false;
			this.contextColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// cpuCallerColumn
			this.cpuCallerColumn.Caption = "IO Bytes (w)";
			this.cpuCallerColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.cpuCallerColumn.Icon = ((System.Drawing.Icon)(resources.GetObject("ce538634fd8da5131e87c15ca8e91cbf4.Icon")));
			this.cpuCallerColumn.Name = "SelectedNodeInniGatewayServiceDiscoveryCount";
			this.cpuCallerColumn.Sortable = false;
			this.cpuCallerColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// eliminationTimeColumn
			this.eliminationTimeColumn.Caption = "Samples Percentage";
			this.eliminationTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.eliminationTimeColumn.Name = "CallerContribution";
			this.eliminationTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.eliminationTimeColumn.Width = 140;
			// threadColumn
			this.threadColumn.Caption = "Samples Percentage";
			this.threadColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.threadColumn.Name = "CallerContributionSorted";
			this.threadColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.threadColumn.Width = 140;
			// exceptionColumn2
			this.exceptionColumn2.Caption = "Samples Percentage";
			this.exceptionColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.exceptionColumn2.Name = "CallerContributionSorted";
			this.exceptionColumn2.Sortable = false;
			this.exceptionColumn2.Width = 140;
			// sortAscMenuItem
			this.sortAscMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sortDescMenuItem});
			this.sortAscMenuItem.Name = "sortAscMenuItem";
			this.sortAscMenuItem.Size = new System.Drawing.Size(198, 22);
			this.sortAscMenuItem.Text = "C&ollapse";
			// sortDescMenuItem
			this.sortDescMenuItem.Name = "sortDescMenuItem";
			this.sortDescMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.sortDescMenuItem.Size = new System.Drawing.Size(345, 22);
			this.sortDescMenuItem.Text = "Collapse Branches In Chart If Below Threshold (10%)";
			this.sortDescMenuItem.Click += new System.EventHandler(this.OnSimulateOptimizationClick);
			// detailContextMenu
			this.detailContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyRowMenuItem,
            this.detailSeparator1,
            this.copyAllMenuItem,
            this.detailSeparator2,
            this.layoutMenuItem,
            this.themeMenuItem,
            this.fontMenuItem,
            this.feedbackMenuItem,
            this.separator11,
            this.sortAscMenuItem,
            this.separator12,
            this.moveUpMenuItem,
            this.duplicateMenuItem,
            this.previousBookmarkMenuItem,
            this.separator13,
            this.zoomInMenuItem,
            this.zoomOutMenuItem,
            this.separator14,
            this.resetZoomMenuItem});
			this.detailContextMenu.Name = "contextMenuStrip1";
			this.detailContextMenu.Size = new System.Drawing.Size(199, 326);
			// copyRowMenuItem
			this.copyRowMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.callcontribution;
			this.copyRowMenuItem.Name = "copyRowMenuItem";
			this.copyRowMenuItem.Size = new System.Drawing.Size(198, 22);
			this.copyRowMenuItem.Text = "Caller/Callee Main Function";
			// detailSeparator1
			this.detailSeparator1.Name = "detailSeparator1";
			this.detailSeparator1.Size = new System.Drawing.Size(195, 6);
			// copyAllMenuItem
			this.copyAllMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportCsvMenuItem,
            this.exportXmlMenuItem,
            this.printPreviewMenuItem});
			this.copyAllMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.AddFilter;
			this.copyAllMenuItem.Name = "copyAllMenuItem";
			this.copyAllMenuItem.Size = new System.Drawing.Size(198, 22);
			this.copyAllMenuItem.Text = "Filters";
			// exportCsvMenuItem
			this.exportCsvMenuItem.Name = "exportCsvMenuItem";
			this.exportCsvMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.exportCsvMenuItem.Size = new System.Drawing.Size(262, 22);
			this.exportCsvMenuItem.Text = "Add Selection To Filter: Exclude";
			// exportXmlMenuItem
			this.exportXmlMenuItem.Name = "exportXmlMenuItem";
			this.exportXmlMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.exportXmlMenuItem.Size = new System.Drawing.Size(262, 22);
			this.exportXmlMenuItem.Text = "Add Selection To Filter: Include";
			// printPreviewMenuItem
			this.printPreviewMenuItem.Name = "printPreviewMenuItem";
			this.printPreviewMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.printPreviewMenuItem.Size = new System.Drawing.Size(262, 22);
			this.printPreviewMenuItem.Text = "Clear All Filters";
			// detailSeparator2
			this.detailSeparator2.Name = "detailSeparator2";
			this.detailSeparator2.Size = new System.Drawing.Size(195, 6);
			// layoutMenuItem
			this.layoutMenuItem.Name = "layoutMenuItem";
			this.layoutMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
			this.layoutMenuItem.Size = new System.Drawing.Size(198, 22);
			this.layoutMenuItem.Text = "Filter on Selected";
			// themeMenuItem
			this.themeMenuItem.Name = "themeMenuItem";
			this.themeMenuItem.Size = new System.Drawing.Size(198, 22);
			this.themeMenuItem.Text = "Reset to Default";
			// fontMenuItem
			this.fontMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.colorMenuItem,
            this.lockMenuItem,
            this.unlockMenuItem,
            this.separator7,
            this.snapshotMenuItem,
            this.restoreMenuItem,
            this.separator8,
            this.aboutMenuItem,
            this.helpTopicMenuItem});
			this.fontMenuItem.Name = "fontMenuItem";
			this.fontMenuItem.Size = new System.Drawing.Size(198, 22);
			this.fontMenuItem.Text = "Copy to Clipboard";
			// colorMenuItem
			this.colorMenuItem.Name = "colorMenuItem";
			this.colorMenuItem.Size = new System.Drawing.Size(261, 22);
			this.colorMenuItem.Text = "Copy selected function name";
			// lockMenuItem
			this.lockMenuItem.Name = "lockMenuItem";
			this.lockMenuItem.Size = new System.Drawing.Size(261, 22);
			this.lockMenuItem.Text = "Copy selected module name";
			// unlockMenuItem
			this.unlockMenuItem.Name = "unlockMenuItem";
			this.unlockMenuItem.Size = new System.Drawing.Size(261, 22);
			this.unlockMenuItem.Text = "Copy selected module & function names";
			// separator7
			this.separator7.Name = "separator7";
			this.separator7.Size = new System.Drawing.Size(258, 6);
			// snapshotMenuItem
			this.snapshotMenuItem.Name = "snapshotMenuItem";
			this.snapshotMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
			this.snapshotMenuItem.Size = new System.Drawing.Size(261, 22);
			this.snapshotMenuItem.Text = "Copy selected branch to clipboard";
			// restoreMenuItem
			this.restoreMenuItem.Name = "restoreMenuItem";
			this.restoreMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control)));
			this.restoreMenuItem.Size = new System.Drawing.Size(261, 22);
			this.restoreMenuItem.Text = "Copy selected callstack to clipboard";
			// separator8
			this.separator8.Name = "separator8";
			this.separator8.Size = new System.Drawing.Size(258, 6);
			// aboutMenuItem
			this.aboutMenuItem.Name = "aboutMenuItem";
			this.aboutMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.aboutMenuItem.Size = new System.Drawing.Size(261, 22);
			this.aboutMenuItem.Text = "Copy all branches to clipboard";
			// helpTopicMenuItem
			this.helpTopicMenuItem.Name = "helpTopicMenuItem";
			this.helpTopicMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.helpTopicMenuItem.Size = new System.Drawing.Size(261, 22);
			this.helpTopicMenuItem.Text = "Copy all callstacks to clipboard";
			// feedbackMenuItem
			this.feedbackMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateMenuItem,
            this.licenseMenuItem,
            this.registerMenuItem,
            this.separator9,
            this.tipMenuItem,
            this.shortcutsMenuItem,
            this.separator10,
            this.settingsMenuItem});
			this.feedbackMenuItem.Name = "feedbackMenuItem";
			this.feedbackMenuItem.Size = new System.Drawing.Size(198, 22);
			this.feedbackMenuItem.Text = "Bookmark";
			// updateMenuItem
			this.updateMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.bookmark;
			this.updateMenuItem.Name = "updateMenuItem";
			this.updateMenuItem.Size = new System.Drawing.Size(213, 22);
			this.updateMenuItem.Text = "Toggle Bookmark";
			// licenseMenuItem
			this.licenseMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RemoveBookmark;
			this.licenseMenuItem.Name = "licenseMenuItem";
			this.licenseMenuItem.Size = new System.Drawing.Size(213, 22);
			this.licenseMenuItem.Text = "Remove All Bookmarks";
			// registerMenuItem
			this.registerMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Clear;
			this.registerMenuItem.Name = "registerMenuItem";
			this.registerMenuItem.Size = new System.Drawing.Size(213, 22);
			this.registerMenuItem.Text = "Bookmark: Cancel Selection";
			// separator9
			this.separator9.Name = "separator9";
			this.separator9.Size = new System.Drawing.Size(210, 6);
			// tipMenuItem
			this.tipMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Forward;
			this.tipMenuItem.Name = "tipMenuItem";
			this.tipMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
			this.tipMenuItem.Size = new System.Drawing.Size(213, 22);
			this.tipMenuItem.Text = "Bookmark: Next";
			// shortcutsMenuItem
			this.shortcutsMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Backward;
			this.shortcutsMenuItem.Name = "shortcutsMenuItem";
			this.shortcutsMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Shift)));
			this.shortcutsMenuItem.Size = new System.Drawing.Size(213, 22);
			this.shortcutsMenuItem.Text = "Bookmark: Previous";
			// separator10
			this.separator10.Name = "separator10";
			this.separator10.Size = new System.Drawing.Size(210, 6);
			// settingsMenuItem
			this.settingsMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.comment1;
			this.settingsMenuItem.Name = "settingsMenuItem";
			this.settingsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.settingsMenuItem.Size = new System.Drawing.Size(213, 22);
			this.settingsMenuItem.Text = "Create/Edit Comment";
			// separator11
			this.separator11.Name = "separator11";
			this.separator11.Size = new System.Drawing.Size(195, 6);
			// separator12
			this.separator12.Name = "separator12";
			this.separator12.Size = new System.Drawing.Size(195, 6);
			// moveUpMenuItem
			this.moveUpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveDownMenuItem,
            this.renameMenuItem,
            this.deleteMenuItem});
			this.moveUpMenuItem.Name = "moveUpMenuItem";
			this.moveUpMenuItem.Size = new System.Drawing.Size(198, 22);
			this.moveUpMenuItem.Text = "Navigate";
			// moveDownMenuItem
			this.moveDownMenuItem.Name = "moveDownMenuItem";
			this.moveDownMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control)));
			this.moveDownMenuItem.Size = new System.Drawing.Size(230, 22);
			this.moveDownMenuItem.Text = "Show Trace At That Time";
			// renameMenuItem
			this.renameMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FocusOnBranch;
			this.renameMenuItem.Name = "renameMenuItem";
			this.renameMenuItem.Size = new System.Drawing.Size(230, 22);
			this.renameMenuItem.Text = "Focus On Selected Branch";
			// deleteMenuItem
			this.deleteMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.LeaveFocus;
			this.deleteMenuItem.Name = "deleteMenuItem";
			this.deleteMenuItem.Size = new System.Drawing.Size(230, 22);
			this.deleteMenuItem.Text = "Cancel Focus Request";
			// duplicateMenuItem
			this.duplicateMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mergeMenuItem,
            this.splitMenuItem,
            this.bookmarkMenuItem,
            this.unbookmarkMenuItem,
            this.nextBookmarkMenuItem});
			this.duplicateMenuItem.Name = "duplicateMenuItem";
			this.duplicateMenuItem.Size = new System.Drawing.Size(198, 22);
			this.duplicateMenuItem.Text = "Branch Navigation";
			// mergeMenuItem
			this.mergeMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToParent;
			this.mergeMenuItem.Name = "mergeMenuItem";
			this.mergeMenuItem.Size = new System.Drawing.Size(192, 22);
			this.mergeMenuItem.Text = "Go To Parent";
			// splitMenuItem
			this.splitMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.LastCallOfBranch;
			this.splitMenuItem.Name = "splitMenuItem";
			this.splitMenuItem.Size = new System.Drawing.Size(192, 22);
			this.splitMenuItem.Text = "Go  To First Child";
			// bookmarkMenuItem
			this.bookmarkMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToPreviousNode;
			this.bookmarkMenuItem.Name = "bookmarkMenuItem";
			this.bookmarkMenuItem.Size = new System.Drawing.Size(192, 22);
			this.bookmarkMenuItem.Text = "Go To Previous Node";
			// unbookmarkMenuItem
			this.unbookmarkMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToNextNode;
			this.unbookmarkMenuItem.Name = "unbookmarkMenuItem";
			this.unbookmarkMenuItem.Size = new System.Drawing.Size(192, 22);
			this.unbookmarkMenuItem.Text = "Go To Next Node";
			// nextBookmarkMenuItem
			this.nextBookmarkMenuItem.Name = "nextBookmarkMenuItem";
			this.nextBookmarkMenuItem.Size = new System.Drawing.Size(192, 22);
			this.nextBookmarkMenuItem.Text = "Highlight Same Nodes";
			// previousBookmarkMenuItem
			this.previousBookmarkMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearBookmarksMenuItem,
            this.treeViewMenuItem,
            this.listViewMenuItem,
            this.gridViewMenuItem,
            this.chartViewMenuItem});
			this.previousBookmarkMenuItem.Name = "previousBookmarkMenuItem";
			this.previousBookmarkMenuItem.Size = new System.Drawing.Size(198, 22);
			this.previousBookmarkMenuItem.Text = "Select this item in...";
			// clearBookmarksMenuItem
			this.clearBookmarksMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Function;
			this.clearBookmarksMenuItem.Name = "clearBookmarksMenuItem";
			this.clearBookmarksMenuItem.Size = new System.Drawing.Size(268, 22);
			this.clearBookmarksMenuItem.Text = "Show Selected Function in Call Stacks";
			// treeViewMenuItem
			this.treeViewMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Caller_Callee;
			this.treeViewMenuItem.Name = "treeViewMenuItem";
			this.treeViewMenuItem.Size = new System.Drawing.Size(268, 22);
			this.treeViewMenuItem.Text = "Caller/Callee";
			// listViewMenuItem
			this.listViewMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
			this.listViewMenuItem.Name = "listViewMenuItem";
			this.listViewMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.Control)));
			this.listViewMenuItem.Size = new System.Drawing.Size(268, 22);
			this.listViewMenuItem.Text = "Show Call Stack View";
			// gridViewMenuItem
			this.gridViewMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
			this.gridViewMenuItem.Name = "gridViewMenuItem";
			this.gridViewMenuItem.Size = new System.Drawing.Size(268, 22);
			this.gridViewMenuItem.Text = "Highlight Selected Branch in Timeline";
			// chartViewMenuItem
			this.chartViewMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
			this.chartViewMenuItem.Name = "chartViewMenuItem";
			this.chartViewMenuItem.Size = new System.Drawing.Size(268, 22);
			this.chartViewMenuItem.Text = "Highlight Selected Callstack in Timeline";
			// separator13
			this.separator13.Name = "separator13";
			this.separator13.Size = new System.Drawing.Size(195, 6);
			// zoomInMenuItem
			this.zoomInMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ExpandAll;
			this.zoomInMenuItem.Name = "zoomInMenuItem";
			this.zoomInMenuItem.Size = new System.Drawing.Size(198, 22);
			this.zoomInMenuItem.Text = "Expand All";
			// zoomOutMenuItem
			this.zoomOutMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CollapseAll4;
			this.zoomOutMenuItem.Name = "zoomOutMenuItem";
			this.zoomOutMenuItem.Size = new System.Drawing.Size(198, 22);
			this.zoomOutMenuItem.Text = "Collapse";
			// separator14
			this.separator14.Name = "separator14";
			this.separator14.Size = new System.Drawing.Size(195, 6);
			// resetZoomMenuItem
			this.resetZoomMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ViewSourceCode;
			this.resetZoomMenuItem.Name = "resetZoomMenuItem";
			this.resetZoomMenuItem.Size = new System.Drawing.Size(198, 22);
			this.resetZoomMenuItem.Text = "View Source Code";
			// nodeColumn
			this.nodeColumn.Active = false;
			this.nodeColumn.Caption = "Function Instance";
			this.nodeColumn.Name = "FunctionInstanceId";
			this.nodeColumn.Sortable = false;
			// edgeColumn
			this.edgeColumn.Active = false;
			this.edgeColumn.Caption = "Function Instance";
			this.edgeColumn.Name = "FunctionInstanceId";
			this.edgeColumn.Sortable = false;
			// weightDeltaColumn
			this.weightDeltaColumn.Active = false;
			this.weightDeltaColumn.Caption = "Function Instance";
			this.weightDeltaColumn.Name = "FunctionInstanceId";
			this.weightDeltaColumn.Sortable = false;
			// CallerCalleeView
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1284, 778);
			this.Controls.Add(this.mainSplitContainer);
			this.Controls.Add(this.mainMenu);
			this.HideOnClose = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CallerCalleeView";
			this.TabText = "Caller/Callee";
			this.Load += new System.EventHandler(this.OnLoadLayout);
			this.mainToolStrip.ResumeLayout(false);
			this.mainToolStrip.PerformLayout();
			this.callerContextMenu.ResumeLayout(false);
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.calleeContextMenu.ResumeLayout(false);
			this.mainSplitContainer.Panel1.ResumeLayout(false);
			this.mainSplitContainer.Panel2.ResumeLayout(false);
			this.mainSplitContainer.Panel2.PerformLayout();
			this.mainSplitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.calleeTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.parentTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.callerTree)).EndInit();
			this.detailContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
