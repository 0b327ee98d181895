/*
 * Builds the trace view window: tree grid columns and row styles, toolbar buttons and menus wired
 * to event handlers.
 */
using Pelreza.RuntimeAnalyzer.Search;
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using WeifenLuo.WinFormsUI.Docking;

	using Localization;

	public partial class TraceView : DockContent, IAnalysisView, ISearchCaller
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Layout stays suspended and the tree stays inside BeginInit/EndInit until every child
		/// control is configured and attached.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceView));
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
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding24 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding25 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding26 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding27 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding28 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding29 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding30 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding31 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding32 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding33 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding34 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding35 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding36 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding37 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding38 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding39 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding40 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding41 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding42 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding43 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding44 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding45 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding46 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding47 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding48 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding49 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding50 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding51 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding52 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding53 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding54 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding55 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding56 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			this.durationColumn = new Infralution.Controls.VirtualTree.Column();
			this.startColumn = new Infralution.Controls.VirtualTree.Column();
			this.typeColumn = new Infralution.Controls.VirtualTree.Column();
			this.selectionColumn = new Infralution.Controls.VirtualTree.Column();
			this.commentColumn = new Infralution.Controls.VirtualTree.Column();
			this.noteColumn = new Infralution.Controls.VirtualTree.Column();
			this.percentColumn = new Infralution.Controls.VirtualTree.Column();
			this.averageColumn = new Infralution.Controls.VirtualTree.Column();
			this.countColumn = new Infralution.Controls.VirtualTree.Column();
			this.callCountColumn = new Infralution.Controls.VirtualTree.Column();
			this.selfTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.totalTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.maxColumn = new Infralution.Controls.VirtualTree.Column();
			this.minColumn = new Infralution.Controls.VirtualTree.Column();
			this.endColumn = new Infralution.Controls.VirtualTree.Column();
			this.threadColumn = new Infralution.Controls.VirtualTree.Column();
			this.nameCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.filterCheckBox = new System.Windows.Forms.CheckBox();
			this.filterCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.filterEditBox = new Infralution.Controls.UniversalEditBox();
			this.noteCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.noteEditBox = new Infralution.Controls.UniversalEditBox();
			this.searchCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.searchEditBox = new Infralution.Controls.UniversalEditBox();
			this.columnCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.columnEditBox = new Infralution.Controls.UniversalEditBox();
			this.legacyMenuItem = new System.Windows.Forms.MenuItem();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.depthColumn = new Infralution.Controls.VirtualTree.Column();
			this.mainToolStrip = new System.Windows.Forms.ToolStrip();
			this.helpButton = new System.Windows.Forms.ToolStripButton();
			this.showPanelButton = new System.Windows.Forms.ToolStripButton();
			this.firstToolbarSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.exportButton2 = new System.Windows.Forms.ToolStripButton();
			this.viewDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.refreshButton = new System.Windows.Forms.ToolStripButton();
			this.closeSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.navigateBackButton = new System.Windows.Forms.ToolStripButton();
			this.navigateForwardButton = new System.Windows.Forms.ToolStripButton();
			this.exportButton = new System.Windows.Forms.ToolStripButton();
			this.clearBookmarksButton = new System.Windows.Forms.ToolStripButton();
			this.indexButton = new System.Windows.Forms.ToolStripButton();
			this.secondToolbarSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.copyButton = new System.Windows.Forms.ToolStripButton();
			this.findButton = new System.Windows.Forms.ToolStripButton();
			this.thirdToolbarSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.sortButton = new System.Windows.Forms.ToolStripButton();
			this.expandAllButton = new System.Windows.Forms.ToolStripButton();
			this.layoutSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.nextMatchButton = new System.Windows.Forms.ToolStripButton();
			this.prevMatchButton = new System.Windows.Forms.ToolStripButton();
			this.matchCountButton = new System.Windows.Forms.ToolStripButton();
			this.matchSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.layoutButton = new System.Windows.Forms.ToolStripButton();
			this.filterToolButton = new System.Windows.Forms.ToolStripButton();
			this.applyButton = new System.Windows.Forms.ToolStripButton();
			this.clearButton = new System.Windows.Forms.ToolStripButton();
			this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
			this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findNextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findPreviousMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.filterHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.filterHelpSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.filterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.findMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bookmarkSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.findNextMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.findPrevMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gotoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bookmarkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.filterApplyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.filterSaveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.filterClearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.matchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.filterSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.contextCopyItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextExpandItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextCollapseItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextFilterItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.contextFindItem = new System.Windows.Forms.ToolStripMenuItem();
			this.filterLoadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.filterLoadSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.contextGotoItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextBookmarkItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextCommentItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextResetItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextShowItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextHideItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextSortItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextColumnsItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextColumnsSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.contextAscendingItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextDescendingItem = new System.Windows.Forms.ToolStripMenuItem();
			this.indexSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.recentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextResetSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.contextClearSortItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextExportItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.selectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectNoneMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectInvertMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.timelineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statisticsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statisticsExportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sortMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sortAscMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sortDescMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.recentClearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.themeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.themeDarkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.themeLightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomResetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printPreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.traceTree = new VirtualTreeEx();
			this.indexColumn = new Infralution.Controls.VirtualTree.Column();
			this.indexCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.treeColumn = new Infralution.Controls.VirtualTree.Column();
			this.timelineColumn = new Infralution.Controls.VirtualTree.Column();
			this.nodeRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.childRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.rootRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.summaryRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.filterControl = new TAControlLibrary.FilterControls.TraceFilterControl();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.secondaryToolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.mainToolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.mainToolStrip.SuspendLayout();
			this.mainMenuStrip.SuspendLayout();
			this.contextMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.traceTree)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.secondaryToolStripContainer.ContentPanel.SuspendLayout();
			this.secondaryToolStripContainer.TopToolStripPanel.SuspendLayout();
			this.secondaryToolStripContainer.SuspendLayout();
			this.mainToolStripContainer.ContentPanel.SuspendLayout();
			this.mainToolStripContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// durationColumn
			// 
			this.durationColumn.Caption = "";
			this.durationColumn.CellStyle.AlphaBlend = ((byte)(255));
			this.durationColumn.CellStyle.BackColor = System.Drawing.Color.LightGray;
			this.durationColumn.CellStyle.BorderColor = System.Drawing.Color.LightGray;
			this.durationColumn.CellStyle.ForeColor = System.Drawing.Color.LightGray;
			this.durationColumn.MinWidth = 18;
			this.durationColumn.Movable = false;
			this.durationColumn.Name = StringPool.GetString(111319);
			this.durationColumn.Pinned = true;
			this.durationColumn.Resizable = false;
			this.durationColumn.Sortable = false;
			this.durationColumn.Width = 18;
			// 
			// startColumn
			// 
			this.startColumn.Active = false;
			this.startColumn.Caption = StringPool.GetString(16733);
			this.startColumn.CellStyle.BorderWidth = 0;
			this.startColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.startColumn.Name = StringPool.GetString(16733);
			this.startColumn.Width = 70;
			// 
			// typeColumn
			// 
			this.typeColumn.Caption = StringPool.GetString(43560);
			this.typeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.typeColumn.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.typeColumn.Name = StringPool.GetString(43581);
			this.typeColumn.Width = 187;
			// 
			// selectionColumn
			// 
			this.selectionColumn.Active = false;
			this.selectionColumn.Caption = StringPool.GetString(43606);
			this.selectionColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.selectionColumn.Name = StringPool.GetString(43623);
			this.selectionColumn.Width = 120;
			// 
			// commentColumn
			// 
			this.commentColumn.Active = false;
			this.commentColumn.Caption = StringPool.GetString(111336);
			this.commentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.commentColumn.Name = StringPool.GetString(68639);
			this.commentColumn.Width = 140;
			// 
			// noteColumn
			// 
			this.noteColumn.Active = false;
			this.noteColumn.Caption = StringPool.GetString(111373);
			this.noteColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.noteColumn.Name = StringPool.GetString(68699);
			this.noteColumn.Width = 140;
			// 
			// percentColumn
			// 
			this.percentColumn.Caption = StringPool.GetString(1272);
			this.percentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.percentColumn.Name = StringPool.GetString(1272);
			this.percentColumn.Width = 187;
			// 
			// averageColumn
			// 
			this.averageColumn.Active = false;
			this.averageColumn.Caption = StringPool.GetString(43654);
			this.averageColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.averageColumn.Name = StringPool.GetString(111406);
			// 
			// countColumn
			// 
			this.countColumn.Caption = StringPool.GetString(17864);
			this.countColumn.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.countColumn.Name = StringPool.GetString(17864);
			this.countColumn.Width = 187;
			// 
			// callCountColumn
			// 
			this.callCountColumn.Caption = StringPool.GetString(43726);
			this.callCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.callCountColumn.Name = StringPool.GetString(43763);
			this.callCountColumn.Width = 187;
			// 
			// selfTimeColumn
			// 
			this.selfTimeColumn.Active = false;
			this.selfTimeColumn.Caption = StringPool.GetString(111445);
			this.selfTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.selfTimeColumn.Name = StringPool.GetString(111476);
			this.selfTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.selfTimeColumn.Width = 70;
			// 
			// totalTimeColumn
			// 
			this.totalTimeColumn.Caption = StringPool.GetString(44137);
			this.totalTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.totalTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(111503))));
			this.totalTimeColumn.Name = StringPool.GetString(43356);
			this.totalTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.totalTimeColumn.Width = 187;
			// 
			// maxColumn
			// 
			this.maxColumn.Active = false;
			this.maxColumn.Caption = StringPool.GetString(40966);
			this.maxColumn.Name = StringPool.GetString(31984);
			this.maxColumn.Width = 200;
			// 
			// minColumn
			// 
			this.minColumn.Active = false;
			this.minColumn.Caption = StringPool.GetString(44500);
			this.minColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.minColumn.Name = StringPool.GetString(44500);
			// 
			// endColumn
			// 
			this.endColumn.Active = false;
			this.endColumn.Caption = StringPool.GetString(33715);
			this.endColumn.CellStyle.BorderWidth = 0;
			this.endColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.endColumn.Name = StringPool.GetString(68548);
			this.endColumn.Sortable = false;
			this.endColumn.Width = 70;
			// 
			// threadColumn
			// 
			this.threadColumn.Active = false;
			this.threadColumn.Caption = StringPool.GetString(68575);
			this.threadColumn.CellStyle.BorderWidth = 0;
			this.threadColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.threadColumn.Name = StringPool.GetString(33744);
			this.threadColumn.Sortable = false;
			this.threadColumn.Width = 70;
			// 
			// nameCellEditor
			// 
			this.nameCellEditor.Control = this.filterCheckBox;
			this.nameCellEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
			this.nameCellEditor.UseCellHeight = false;
			this.nameCellEditor.UseCellWidth = false;
			this.nameCellEditor.UsesLeftRightKeys = false;
			this.nameCellEditor.UsesUpDownKeys = false;
			// 
			// filterCheckBox
			// 
			this.filterCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.filterCheckBox.Location = new System.Drawing.Point(0, 0);
			this.filterCheckBox.Name = StringPool.GetString(16522);
			this.filterCheckBox.Size = new System.Drawing.Size(13, 13);
			this.filterCheckBox.TabIndex = 0;
			// 
			// filterCellEditor
			// 
			this.filterCellEditor.Control = this.filterEditBox;
			// 
			// filterEditBox
			// 
			this.filterEditBox.Location = new System.Drawing.Point(0, 0);
			this.filterEditBox.Name = StringPool.GetString(111526);
			this.filterEditBox.Size = new System.Drawing.Size(195, 21);
			this.filterEditBox.TabIndex = 0;
			// 
			// noteCellEditor
			// 
			this.noteCellEditor.Control = this.noteEditBox;
			this.noteEditBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.noteEditBox.Location = new System.Drawing.Point(0, 0);
			this.noteEditBox.Name = StringPool.GetString(47163);
			this.noteEditBox.ShowPreview = false;
			this.noteEditBox.Size = new System.Drawing.Size(195, 17);
			this.noteEditBox.TabIndex = 0;
			// 
			// searchCellEditor
			// 
			this.searchCellEditor.Control = this.searchEditBox;
			this.searchEditBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.searchEditBox.Location = new System.Drawing.Point(0, 0);
			this.searchEditBox.Name = StringPool.GetString(92588);
			this.searchEditBox.ShowPreview = false;
			this.searchEditBox.Size = new System.Drawing.Size(195, 17);
			this.searchEditBox.TabIndex = 0;
			// 
			// columnCellEditor
			// 
			this.columnCellEditor.Control = this.columnEditBox;
			this.columnEditBox.Location = new System.Drawing.Point(0, 0);
			this.columnEditBox.Name = StringPool.GetString(111575);
			this.columnEditBox.Size = new System.Drawing.Size(195, 21);
			this.columnEditBox.TabIndex = 0;
			// 
			// legacyMenuItem
			// 
			this.legacyMenuItem.Index = -1;
			this.legacyMenuItem.Text = "";
			// 
			// toolTip
			// 
			this.toolTip.ToolTipTitle = StringPool.GetString(99400);
			// 
			// depthColumn
			// 
			this.depthColumn.Caption = StringPool.GetString(111610);
			this.depthColumn.CellEditor = this.nameCellEditor;
			this.depthColumn.Name = StringPool.GetString(111643);
			// 
			// mainToolStrip
			// 
			this.mainToolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpButton,
            this.showPanelButton,
            this.firstToolbarSeparator,
            this.exportButton2,
            this.viewDropDownButton,
            this.refreshButton,
            this.closeSeparator,
            this.navigateBackButton,
            this.navigateForwardButton,
            this.exportButton,
            this.clearBookmarksButton,
            this.indexButton,
            this.secondToolbarSeparator,
            this.copyButton,
            this.findButton,
            this.thirdToolbarSeparator,
            this.sortButton,
            this.expandAllButton,
            this.layoutSeparator,
            this.nextMatchButton,
            this.prevMatchButton,
            this.matchCountButton,
            this.matchSeparator,
            this.layoutButton,
            this.filterToolButton,
            this.applyButton,
            this.clearButton});
			this.mainToolStrip.Location = new System.Drawing.Point(3, 0);
			this.mainToolStrip.Name = StringPool.GetString(82291);
			this.mainToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.mainToolStrip.Size = new System.Drawing.Size(537, 25);
			this.mainToolStrip.TabIndex = 0;
			// 
			// helpButton
			// 
			this.helpButton.Checked = true;
			this.helpButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.helpButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(100471))));
			this.helpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.helpButton.Name = StringPool.GetString(100540);
			this.helpButton.Size = new System.Drawing.Size(23, 22);
			this.helpButton.Text = StringPool.GetString(34461);
			this.helpButton.Click += new System.EventHandler(this.OnGroupTraceItemsClick);
			// 
			// showPanelButton
			// 
			this.showPanelButton.Checked = true;
			this.showPanelButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.showPanelButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.showPanelButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(111686))));
			this.showPanelButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.showPanelButton.Name = StringPool.GetString(111755);
			this.showPanelButton.Size = new System.Drawing.Size(23, 22);
			this.showPanelButton.Text = StringPool.GetString(111812);
			this.showPanelButton.Click += new System.EventHandler(this.OnShowArgumentsClick);
			// 
			// firstToolbarSeparator
			// 
			this.firstToolbarSeparator.Name = StringPool.GetString(3956);
			this.firstToolbarSeparator.Size = new System.Drawing.Size(6, 25);
			// 
			// exportButton2
			// 
			this.exportButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.exportButton2.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.navigateBackward1;
			this.exportButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.exportButton2.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.exportButton2.Name = StringPool.GetString(82533);
			this.exportButton2.Size = new System.Drawing.Size(23, 22);
			this.exportButton2.Text = StringPool.GetString(82596);
			this.exportButton2.Click += new System.EventHandler(this.OnNavigateBackClicked);
			// 
			// viewDropDownButton
			// 
			this.viewDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.viewDropDownButton.Name = StringPool.GetString(82631);
			this.viewDropDownButton.Size = new System.Drawing.Size(13, 22);
			this.viewDropDownButton.Text = StringPool.GetString(82710);
			this.viewDropDownButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.viewDropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnRelatedPathItemClicked);
			// 
			// refreshButton
			// 
			this.refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.refreshButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.navigateForward1;
			this.refreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.refreshButton.Name = StringPool.GetString(82727);
			this.refreshButton.Size = new System.Drawing.Size(23, 22);
			this.refreshButton.Text = StringPool.GetString(82788);
			this.refreshButton.Click += new System.EventHandler(this.OnNavigateForwardClicked);
			// 
			// closeSeparator
			// 
			this.closeSeparator.Name = StringPool.GetString(5279);
			this.closeSeparator.Size = new System.Drawing.Size(6, 25);
			// 
			// navigateBackButton
			// 
			this.navigateBackButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.navigateBackButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(100597))));
			this.navigateBackButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.navigateBackButton.Name = StringPool.GetString(100668);
			this.navigateBackButton.Size = new System.Drawing.Size(23, 22);
			this.navigateBackButton.Text = StringPool.GetString(100727);
			this.navigateBackButton.Click += new System.EventHandler(this.OnBookmarkToggleClick);
			// 
			// navigateForwardButton
			// 
			this.navigateForwardButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.navigateForwardButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(100802))));
			this.navigateForwardButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.navigateForwardButton.Name = StringPool.GetString(100877);
			this.navigateForwardButton.Size = new System.Drawing.Size(23, 22);
			this.navigateForwardButton.Text = StringPool.GetString(100940);
			this.navigateForwardButton.Click += new System.EventHandler(this.OnNextBookmarkClick);
			// 
			// exportButton
			// 
			this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.exportButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(101019))));
			this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.exportButton.Name = StringPool.GetString(101086);
			this.exportButton.Size = new System.Drawing.Size(23, 22);
			this.exportButton.Text = StringPool.GetString(101141);
			this.exportButton.Click += new System.EventHandler(this.OnPreviousBookmarkClick);
			// 
			// clearBookmarksButton
			// 
			this.clearBookmarksButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.clearBookmarksButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Clear;
			this.clearBookmarksButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.clearBookmarksButton.Name = StringPool.GetString(101212);
			this.clearBookmarksButton.Size = new System.Drawing.Size(23, 22);
			this.clearBookmarksButton.Text = StringPool.GetString(111853);
			this.clearBookmarksButton.Click += new System.EventHandler(this.OnClearBookmarksClick);
			// 
			// indexButton
			// 
			this.indexButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.indexButton.Enabled = false;
			this.indexButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.comment1;
			this.indexButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.indexButton.Name = StringPool.GetString(101352);
			this.indexButton.Size = new System.Drawing.Size(23, 22);
			this.indexButton.Text = StringPool.GetString(95339);
			this.indexButton.Click += new System.EventHandler(this.OnEditFirstCellClick);
			// 
			// secondToolbarSeparator
			// 
			this.secondToolbarSeparator.Name = StringPool.GetString(3865);
			this.secondToolbarSeparator.Size = new System.Drawing.Size(6, 25);
			// 
			// copyButton
			// 
			this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.copyButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToParent;
			this.copyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.copyButton.Name = StringPool.GetString(101397);
			this.copyButton.Size = new System.Drawing.Size(23, 22);
			this.copyButton.Text = StringPool.GetString(101448);
			this.copyButton.Click += new System.EventHandler(this.OnExpandAllClick);
			// 
			// findButton
			// 
			this.findButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.findButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.LastCallOfBranch;
			this.findButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.findButton.Name = StringPool.GetString(101473);
			this.findButton.Size = new System.Drawing.Size(23, 22);
			this.findButton.Text = StringPool.GetString(101536);
			this.findButton.Click += new System.EventHandler(this.OnCollapseAllClick);
			// 
			// thirdToolbarSeparator
			// 
			this.thirdToolbarSeparator.Name = StringPool.GetString(4146);
			this.thirdToolbarSeparator.Size = new System.Drawing.Size(6, 25);
			// 
			// sortButton
			// 
			this.sortButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.sortButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToPreviousNode;
			this.sortButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.sortButton.Name = StringPool.GetString(101585);
			this.sortButton.Size = new System.Drawing.Size(23, 22);
			this.sortButton.Text = StringPool.GetString(111920);
			this.sortButton.Click += new System.EventHandler(this.OnCopyClick);
			// 
			// expandAllButton
			// 
			this.expandAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.expandAllButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToNextNode;
			this.expandAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.expandAllButton.Name = StringPool.GetString(101679);
			this.expandAllButton.Size = new System.Drawing.Size(23, 22);
			this.expandAllButton.Text = StringPool.GetString(101726);
			this.expandAllButton.Click += new System.EventHandler(this.OnPasteClick);
			// 
			// layoutSeparator
			// 
			this.layoutSeparator.Name = StringPool.GetString(94395);
			this.layoutSeparator.Size = new System.Drawing.Size(6, 25);
			// 
			// nextMatchButton
			// 
			this.nextMatchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.nextMatchButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(83003))));
			this.nextMatchButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.nextMatchButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.nextMatchButton.Name = StringPool.GetString(83068);
			this.nextMatchButton.Size = new System.Drawing.Size(23, 22);
			this.nextMatchButton.Text = StringPool.GetString(83121);
			this.nextMatchButton.Click += new System.EventHandler(this.OnCompareClick);
			// 
			// prevMatchButton
			// 
			this.prevMatchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.prevMatchButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.layerbreakdown;
			this.prevMatchButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.prevMatchButton.Name = StringPool.GetString(83146);
			this.prevMatchButton.Size = new System.Drawing.Size(23, 22);
			this.prevMatchButton.Text = StringPool.GetString(83205);
			this.prevMatchButton.Click += new System.EventHandler(this.OnHighlightClick);
			// 
			// matchCountButton
			// 
			this.matchCountButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.matchCountButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.cpuchart2;
			this.matchCountButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.matchCountButton.Name = StringPool.GetString(83246);
			this.matchCountButton.Size = new System.Drawing.Size(23, 22);
			this.matchCountButton.Text = StringPool.GetString(83301);
			this.matchCountButton.Click += new System.EventHandler(this.OnFilterDurationClick);
			// 
			// matchSeparator
			// 
			this.matchSeparator.Name = StringPool.GetString(94493);
			this.matchSeparator.Size = new System.Drawing.Size(6, 25);
			// 
			// layoutButton
			// 
			this.layoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.layoutButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Function;
			this.layoutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.layoutButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
			this.layoutButton.Name = StringPool.GetString(83336);
			this.layoutButton.Size = new System.Drawing.Size(23, 22);
			this.layoutButton.Text = StringPool.GetString(83403);
			this.layoutButton.Click += new System.EventHandler(this.OnNavigateBackClick);
			// 
			// filterToolButton
			// 
			this.filterToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.filterToolButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Caller_Callee;
			this.filterToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.filterToolButton.Name = StringPool.GetString(83446);
			this.filterToolButton.Size = new System.Drawing.Size(23, 22);
			this.filterToolButton.Text = StringPool.GetString(83509);
			this.filterToolButton.Click += new System.EventHandler(this.OnNavigateForwardClick);
			// 
			// applyButton
			// 
			this.applyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.applyButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
			this.applyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.applyButton.Name = StringPool.GetString(20865);
			this.applyButton.Size = new System.Drawing.Size(23, 22);
			this.applyButton.Text = StringPool.GetString(111961);
			this.applyButton.Click += new System.EventHandler(this.OnFindNextClick);
			// 
			// clearButton
			// 
			this.clearButton.Checked = true;
			this.clearButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.clearButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.clearButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
			this.clearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.clearButton.Name = StringPool.GetString(83546);
			this.clearButton.Size = new System.Drawing.Size(23, 22);
			this.clearButton.Text = StringPool.GetString(83607);
			this.clearButton.Click += new System.EventHandler(this.OnFindPreviousClick);
			// 
			// mainMenuStrip
			// 
			this.mainMenuStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.mainMenuStrip.ImageScalingSize = new System.Drawing.Size(16, 16);
			this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.saveMenuItem,
            this.findNextMenuItem2});
			this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
			this.mainMenuStrip.Name = StringPool.GetString(54337);
			this.mainMenuStrip.Size = new System.Drawing.Size(139, 24);
			this.mainMenuStrip.TabIndex = 18;
			this.mainMenuStrip.Text = StringPool.GetString(54337);
			this.mainMenuStrip.Visible = false;
			this.mainMenuStrip.Paint += new System.Windows.Forms.PaintEventHandler(this.HandlePaint);
			// 
			// fileMenuItem
			// 
			this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editMenuItem,
            this.findNextMenuItem,
            this.findPreviousMenuItem,
            this.viewMenuSeparator,
            this.filterHelpMenuItem,
            this.filterHelpSeparator,
            this.filterMenuItem,
            this.openMenuItem});
			this.fileMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.fileMenuItem.MergeIndex = 1;
			this.fileMenuItem.Name = StringPool.GetString(83962);
			this.fileMenuItem.Size = new System.Drawing.Size(39, 20);
			this.fileMenuItem.Text = StringPool.GetString(65486);
			// 
			// editMenuItem
			// 
			this.editMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(111992))));
			this.editMenuItem.Name = StringPool.GetString(99441);
			this.editMenuItem.ShortcutKeyDisplayString = StringPool.GetString(84064);
			this.editMenuItem.Size = new System.Drawing.Size(257, 22);
			this.editMenuItem.Text = StringPool.GetString(112081);
			this.editMenuItem.Click += new System.EventHandler(this.OnTraceActionClicked);
			// 
			// findNextMenuItem
			// 
			this.findNextMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(112140))));
			this.findNextMenuItem.Name = StringPool.GetString(66861);
			this.findNextMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.findNextMenuItem.Size = new System.Drawing.Size(257, 22);
			this.findNextMenuItem.Text = StringPool.GetString(48270);
			this.findNextMenuItem.Click += new System.EventHandler(this.OnFindNextClicked);
			// 
			// findPreviousMenuItem
			// 
			this.findPreviousMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(112203))));
			this.findPreviousMenuItem.Name = StringPool.GetString(75487);
			this.findPreviousMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3;
			this.findPreviousMenuItem.Size = new System.Drawing.Size(257, 22);
			this.findPreviousMenuItem.Text = StringPool.GetString(48357);
			this.findPreviousMenuItem.Click += new System.EventHandler(this.OnFindPreviousClicked);
			// 
			// viewMenuSeparator
			// 
			this.viewMenuSeparator.Name = StringPool.GetString(2584);
			this.viewMenuSeparator.Size = new System.Drawing.Size(254, 6);
			// 
			// filterHelpMenuItem
			// 
			this.filterHelpMenuItem.Name = StringPool.GetString(99602);
			this.filterHelpMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G;
			this.filterHelpMenuItem.Size = new System.Drawing.Size(257, 22);
			this.filterHelpMenuItem.Text = StringPool.GetString(99645);
			this.filterHelpMenuItem.Click += new System.EventHandler(this.OnGoToNodeClick);
			// 
			// filterHelpSeparator
			// 
			this.filterHelpSeparator.Name = StringPool.GetString(94532);
			this.filterHelpSeparator.Size = new System.Drawing.Size(254, 6);
			// 
			// filterMenuItem
			// 
			this.filterMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FindExceptions;
			this.filterMenuItem.Name = StringPool.GetString(112274);
			this.filterMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.X;
			this.filterMenuItem.Size = new System.Drawing.Size(257, 22);
			this.filterMenuItem.Text = StringPool.GetString(99733);
			this.filterMenuItem.Click += new System.EventHandler(this.OnSearchClick);
			// 
			// openMenuItem
			// 
			this.openMenuItem.Name = StringPool.GetString(112335);
			this.openMenuItem.Size = new System.Drawing.Size(257, 22);
			this.openMenuItem.Text = StringPool.GetString(112392);
			this.openMenuItem.Visible = false;
			// 
			// saveMenuItem
			// 
			this.saveMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeMenuItem,
            this.bookmarkSeparator});
			this.saveMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.saveMenuItem.MergeIndex = 2;
			this.saveMenuItem.Name = StringPool.GetString(55231);
			this.saveMenuItem.Size = new System.Drawing.Size(44, 20);
			this.saveMenuItem.Text = StringPool.GetString(55274);
			this.saveMenuItem.Click += new System.EventHandler(this.OnUpdateTicksEndClick);
			// 
			// closeMenuItem
			// 
			this.closeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitMenuItem,
            this.exitSeparator,
            this.copyMenuItem,
            this.selectAllMenuItem,
            this.findSeparator,
            this.findMenuItem});
			this.closeMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.closeMenuItem.MergeIndex = 0;
			this.closeMenuItem.Name = StringPool.GetString(112419);
			this.closeMenuItem.Size = new System.Drawing.Size(103, 22);
			this.closeMenuItem.Text = StringPool.GetString(112464);
			// 
			// exitMenuItem
			// 
			this.exitMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(112477))));
			this.exitMenuItem.Name = StringPool.GetString(112576);
			this.exitMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.T;
			this.exitMenuItem.Size = new System.Drawing.Size(310, 22);
			this.exitMenuItem.Text = StringPool.GetString(112663);
			this.exitMenuItem.Click += new System.EventHandler(this.SwitchActivePane);
			// 
			// exitSeparator
			// 
			this.exitSeparator.Name = StringPool.GetString(2034);
			this.exitSeparator.Size = new System.Drawing.Size(307, 6);
			// 
			// copyMenuItem
			// 
			this.copyMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(112724))));
			this.copyMenuItem.Name = StringPool.GetString(99854);
			this.copyMenuItem.Size = new System.Drawing.Size(310, 22);
			this.copyMenuItem.Text = StringPool.GetString(99933);
			this.copyMenuItem.Click += new System.EventHandler(this.ShowTraceColumnCustomizeClick);
			// 
			// selectAllMenuItem
			// 
			this.selectAllMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(112815))));
			this.selectAllMenuItem.Name = StringPool.GetString(99984);
			this.selectAllMenuItem.Size = new System.Drawing.Size(310, 22);
			this.selectAllMenuItem.Text = StringPool.GetString(100059);
			this.selectAllMenuItem.Click += new System.EventHandler(this.ShowTreeColumnCustomizeClick);
			// 
			// findSeparator
			// 
			this.findSeparator.Name = StringPool.GetString(4401);
			this.findSeparator.Size = new System.Drawing.Size(307, 6);
			// 
			// findMenuItem
			// 
			this.findMenuItem.Name = StringPool.GetString(112902);
			this.findMenuItem.Size = new System.Drawing.Size(310, 22);
			this.findMenuItem.Text = StringPool.GetString(56949);
			this.findMenuItem.Click += new System.EventHandler(this.LoadUiSettingsClick);
			// 
			// bookmarkSeparator
			// 
			this.bookmarkSeparator.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.bookmarkSeparator.MergeIndex = 1;
			this.bookmarkSeparator.Name = StringPool.GetString(67541);
			this.bookmarkSeparator.Size = new System.Drawing.Size(100, 6);
			// 
			// findNextMenuItem2
			// 
			this.findNextMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutSeparator,
            this.findPrevMenuItem});
			this.findNextMenuItem2.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.findNextMenuItem2.MergeIndex = 3;
			this.findNextMenuItem2.Name = StringPool.GetString(84671);
			this.findNextMenuItem2.Size = new System.Drawing.Size(48, 20);
			this.findNextMenuItem2.Text = StringPool.GetString(59477);
			this.findNextMenuItem2.Click += new System.EventHandler(this.OnUpdateTicksStartClick);
			// 
			// aboutSeparator
			// 
			this.aboutSeparator.Name = StringPool.GetString(70125);
			this.aboutSeparator.Size = new System.Drawing.Size(156, 6);
			this.aboutSeparator.Visible = false;
			// 
			// findPrevMenuItem
			// 
			this.findPrevMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gotoMenuItem,
            this.bookmarkMenuItem});
			this.findPrevMenuItem.MergeIndex = 0;
			this.findPrevMenuItem.Name = StringPool.GetString(100185);
			this.findPrevMenuItem.Size = new System.Drawing.Size(159, 22);
			this.findPrevMenuItem.Text = StringPool.GetString(105605);
			this.findPrevMenuItem.Visible = false;
			// 
			// gotoMenuItem
			// 
			this.gotoMenuItem.Name = StringPool.GetString(112977);
			this.gotoMenuItem.Size = new System.Drawing.Size(172, 22);
			this.gotoMenuItem.Text = StringPool.GetString(113044);
			this.gotoMenuItem.Click += new System.EventHandler(this.ToggleSortingClick);
			// 
			// bookmarkMenuItem
			// 
			this.bookmarkMenuItem.Name = StringPool.GetString(100269);
			this.bookmarkMenuItem.Size = new System.Drawing.Size(172, 22);
			// 
			// contextMenu
			// 
			this.contextMenu.ImageScalingSize = new System.Drawing.Size(16, 16);
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterApplyMenuItem,
            this.filterSeparator,
            this.contextCopyItem,
            this.contextShowItem,
            this.contextResetSeparator,
            this.contextClearSortItem,
            this.contextExportItem,
            this.exportSeparator,
            this.selectMenuItem,
            this.statisticsMenuItem,
            this.recentClearMenuItem,
            this.printSeparator,
            this.printMenuItem,
            this.printPreviewMenuItem,
            this.helpSeparator,
            this.helpMenuItem});
			this.contextMenu.Name = StringPool.GetString(113083);
			this.contextMenu.Size = new System.Drawing.Size(236, 364);
			this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
			// 
			// filterApplyMenuItem
			// 
			this.filterApplyMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterSaveMenuItem,
            this.filterClearMenuItem,
            this.matchMenuItem});
			this.filterApplyMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.AddFilter;
			this.filterApplyMenuItem.Name = StringPool.GetString(59904);
			this.filterApplyMenuItem.Size = new System.Drawing.Size(235, 30);
			this.filterApplyMenuItem.Text = StringPool.GetString(10477);
			// 
			// filterSaveMenuItem
			// 
			this.filterSaveMenuItem.Name = StringPool.GetString(84916);
			this.filterSaveMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.E;
			this.filterSaveMenuItem.Size = new System.Drawing.Size(279, 22);
			this.filterSaveMenuItem.Text = StringPool.GetString(84993);
			this.filterSaveMenuItem.Click += new System.EventHandler(this.addSelectionToExcludeToolStripMenuItem_Click);
			// 
			// filterClearMenuItem
			// 
			this.filterClearMenuItem.Name = StringPool.GetString(85044);
			this.filterClearMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.I;
			this.filterClearMenuItem.Size = new System.Drawing.Size(279, 22);
			this.filterClearMenuItem.Text = StringPool.GetString(85121);
			this.filterClearMenuItem.Click += new System.EventHandler(this.addSelectionToIncludeToolStripMenuItem_Click);
			// 
			// matchMenuItem
			// 
			this.matchMenuItem.Name = StringPool.GetString(85172);
			this.matchMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.matchMenuItem.Size = new System.Drawing.Size(279, 22);
			this.matchMenuItem.Text = StringPool.GetString(33255);
			this.matchMenuItem.Click += new System.EventHandler(this.OnRefreshTreeClick);
			// 
			// filterSeparator
			// 
			this.filterSeparator.Name = StringPool.GetString(60037);
			this.filterSeparator.Size = new System.Drawing.Size(232, 6);
			// 
			// contextCopyItem
			// 
			this.contextCopyItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextExpandItem,
            this.contextCollapseItem,
            this.contextFilterItem,
            this.contextSeparator,
            this.contextFindItem,
            this.filterLoadMenuItem,
            this.filterLoadSeparator,
            this.contextGotoItem,
            this.contextBookmarkItem,
            this.contextCommentItem,
            this.contextResetItem});
			this.contextCopyItem.Name = StringPool.GetString(21039);
			this.contextCopyItem.Size = new System.Drawing.Size(235, 30);
			this.contextCopyItem.Text = StringPool.GetString(76594);
			// 
			// contextExpandItem
			// 
			this.contextExpandItem.Name = StringPool.GetString(94150);
			this.contextExpandItem.Size = new System.Drawing.Size(311, 22);
			this.contextExpandItem.Text = StringPool.GetString(94209);
			this.contextExpandItem.Click += new System.EventHandler(this.CopySelectedName);
			// 
			// contextCollapseItem
			// 
			this.contextCollapseItem.Name = StringPool.GetString(22433);
			this.contextCollapseItem.Size = new System.Drawing.Size(311, 22);
			this.contextCollapseItem.Text = StringPool.GetString(94238);
			this.contextCollapseItem.Click += new System.EventHandler(this.CopySelectedFullName);
			// 
			// contextFilterItem
			// 
			this.contextFilterItem.Name = StringPool.GetString(94271);
			this.contextFilterItem.Size = new System.Drawing.Size(311, 22);
			this.contextFilterItem.Text = StringPool.GetString(94346);
			this.contextFilterItem.Click += new System.EventHandler(this.CopySelectedNodes);
			// 
			// contextSeparator
			// 
			this.contextSeparator.Name = StringPool.GetString(85586);
			this.contextSeparator.Size = new System.Drawing.Size(308, 6);
			// 
			// contextFindItem
			// 
			this.contextFindItem.Name = StringPool.GetString(67578);
			this.contextFindItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
			this.contextFindItem.Size = new System.Drawing.Size(311, 22);
			this.contextFindItem.Text = StringPool.GetString(85401);
			this.contextFindItem.Click += new System.EventHandler(this.CopyTextClick);
			// 
			// filterLoadMenuItem
			// 
			this.filterLoadMenuItem.Name = StringPool.GetString(94434);
			this.filterLoadMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H;
			this.filterLoadMenuItem.Size = new System.Drawing.Size(311, 22);
			this.filterLoadMenuItem.Text = StringPool.GetString(113134);
			this.filterLoadMenuItem.Click += new System.EventHandler(this.ExportHtmlClick);
			// 
			// filterLoadSeparator
			// 
			this.filterLoadSeparator.Name = StringPool.GetString(4955);
			this.filterLoadSeparator.Size = new System.Drawing.Size(308, 6);
			// 
			// contextGotoItem
			// 
			this.contextGotoItem.Name = StringPool.GetString(113187);
			this.contextGotoItem.Size = new System.Drawing.Size(311, 22);
			this.contextGotoItem.Text = StringPool.GetString(113260);
			this.contextGotoItem.Click += new System.EventHandler(this.OnCopyValuesClicked);
			// 
			// contextBookmarkItem
			// 
			this.contextBookmarkItem.Name = StringPool.GetString(113305);
			this.contextBookmarkItem.Size = new System.Drawing.Size(311, 22);
			this.contextBookmarkItem.Text = StringPool.GetString(113358);
			this.contextBookmarkItem.Click += new System.EventHandler(this.OnCopyValueClicked);
			// 
			// contextCommentItem
			// 
			this.contextCommentItem.Name = StringPool.GetString(113381);
			this.contextCommentItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.A;
			this.contextCommentItem.Size = new System.Drawing.Size(311, 22);
			this.contextCommentItem.Text = StringPool.GetString(113462);
			this.contextCommentItem.Click += new System.EventHandler(this.OnCopyNameClicked);
			// 
			// contextResetItem
			// 
			this.contextResetItem.Name = StringPool.GetString(113515);
			this.contextResetItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.R;
			this.contextResetItem.Size = new System.Drawing.Size(311, 22);
			this.contextResetItem.Text = StringPool.GetString(113602);
			this.contextResetItem.Click += new System.EventHandler(this.OnCopyTimeClicked);
			// 
			// contextShowItem
			// 
			this.contextShowItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextHideItem,
            this.contextSortItem,
            this.contextColumnsItem,
            this.contextColumnsSeparator,
            this.contextAscendingItem,
            this.contextDescendingItem,
            this.indexSeparator,
            this.recentMenuItem});
			this.contextShowItem.Name = StringPool.GetString(94610);
			this.contextShowItem.Size = new System.Drawing.Size(235, 30);
			this.contextShowItem.Text = StringPool.GetString(113663);
			// 
			// contextHideItem
			// 
			this.contextHideItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(113712))));
			this.contextHideItem.Name = StringPool.GetString(94714);
			this.contextHideItem.Size = new System.Drawing.Size(227, 22);
			this.contextHideItem.Text = StringPool.GetString(94771);
			this.contextHideItem.Click += new System.EventHandler(this.BookmarkSelected);
			// 
			// contextSortItem
			// 
			this.contextSortItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(113781))));
			this.contextSortItem.Name = StringPool.GetString(94798);
			this.contextSortItem.Size = new System.Drawing.Size(227, 22);
			this.contextSortItem.Text = StringPool.GetString(94861);
			this.contextSortItem.Click += new System.EventHandler(this.UnbookmarkSelected);
			// 
			// contextColumnsItem
			// 
			this.contextColumnsItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Clear;
			this.contextColumnsItem.Name = StringPool.GetString(94894);
			this.contextColumnsItem.Size = new System.Drawing.Size(227, 22);
			this.contextColumnsItem.Text = StringPool.GetString(94963);
			this.contextColumnsItem.Click += new System.EventHandler(this.OnClearBookmarksClicked);
			// 
			// contextColumnsSeparator
			// 
			this.contextColumnsSeparator.Name = StringPool.GetString(84879);
			this.contextColumnsSeparator.Size = new System.Drawing.Size(224, 6);
			// 
			// contextAscendingItem
			// 
			this.contextAscendingItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Forward;
			this.contextAscendingItem.Name = StringPool.GetString(95043);
			this.contextAscendingItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
			this.contextAscendingItem.Size = new System.Drawing.Size(227, 22);
			this.contextAscendingItem.Text = StringPool.GetString(95102);
			this.contextAscendingItem.Click += new System.EventHandler(this.SelectNextBookmark);
			// 
			// contextDescendingItem
			// 
			this.contextDescendingItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Backward;
			this.contextDescendingItem.Name = StringPool.GetString(95131);
			this.contextDescendingItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F4;
			this.contextDescendingItem.Size = new System.Drawing.Size(227, 22);
			this.contextDescendingItem.Text = StringPool.GetString(95198);
			this.contextDescendingItem.Click += new System.EventHandler(this.SelectPreviousBookmark);
			// 
			// indexSeparator
			// 
			this.indexSeparator.Name = StringPool.GetString(94571);
			this.indexSeparator.Size = new System.Drawing.Size(224, 6);
			// 
			// recentMenuItem
			// 
			this.recentMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.comment;
			this.recentMenuItem.Name = StringPool.GetString(95276);
			this.recentMenuItem.Size = new System.Drawing.Size(227, 22);
			this.recentMenuItem.Text = StringPool.GetString(95339);
			this.recentMenuItem.Click += new System.EventHandler(this.OnEditFirstCellClick);
			// 
			// contextResetSeparator
			// 
			this.contextResetSeparator.Name = StringPool.GetString(86671);
			this.contextResetSeparator.Size = new System.Drawing.Size(232, 6);
			// 
			// contextClearSortItem
			// 
			this.contextClearSortItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ZeroPoint;
			this.contextClearSortItem.Name = StringPool.GetString(113856);
			this.contextClearSortItem.Size = new System.Drawing.Size(235, 30);
			this.contextClearSortItem.Text = StringPool.GetString(113937);
			this.contextClearSortItem.Click += new System.EventHandler(this.PinSelectedNode);
			// 
			// contextExportItem
			// 
			this.contextExportItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.TimeSpan;
			this.contextExportItem.Name = StringPool.GetString(113996);
			this.contextExportItem.Size = new System.Drawing.Size(235, 30);
			this.contextExportItem.Text = StringPool.GetString(114065);
			this.contextExportItem.Click += new System.EventHandler(this.CompareSelectedNodes);
			// 
			// exportSeparator
			// 
			this.exportSeparator.Name = StringPool.GetString(93792);
			this.exportSeparator.Size = new System.Drawing.Size(232, 6);
			// 
			// selectMenuItem
			// 
			this.selectMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectNoneMenuItem,
            this.selectInvertMenuItem,
            this.timelineMenuItem});
			this.selectMenuItem.Name = StringPool.GetString(95452);
			this.selectMenuItem.Size = new System.Drawing.Size(235, 30);
			this.selectMenuItem.Text = StringPool.GetString(95497);
			// 
			// selectNoneMenuItem
			// 
			this.selectNoneMenuItem.Name = StringPool.GetString(114106);
			this.selectNoneMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T;
			this.selectNoneMenuItem.Size = new System.Drawing.Size(247, 22);
			this.selectNoneMenuItem.Text = StringPool.GetString(114181);
			this.selectNoneMenuItem.Click += new System.EventHandler(this.OnShowInTreeClick);
			// 
			// selectInvertMenuItem
			// 
			this.selectInvertMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FocusOnBranch;
			this.selectInvertMenuItem.Name = StringPool.GetString(95632);
			this.selectInvertMenuItem.Size = new System.Drawing.Size(247, 22);
			this.selectInvertMenuItem.Text = StringPool.GetString(114226);
			this.selectInvertMenuItem.Click += new System.EventHandler(this.DrillIntoSelectedNode);
			// 
			// timelineMenuItem
			// 
			this.timelineMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.LeaveFocus;
			this.timelineMenuItem.Name = StringPool.GetString(95726);
			this.timelineMenuItem.Size = new System.Drawing.Size(247, 22);
			this.timelineMenuItem.Text = StringPool.GetString(95781);
			this.timelineMenuItem.Click += new System.EventHandler(this.NavigateBack);
			// 
			// statisticsMenuItem
			// 
			this.statisticsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statisticsExportMenuItem,
            this.sortMenuItem,
            this.sortAscMenuItem,
            this.sortDescMenuItem});
			this.statisticsMenuItem.Name = StringPool.GetString(114259);
			this.statisticsMenuItem.Size = new System.Drawing.Size(235, 30);
			this.statisticsMenuItem.Text = StringPool.GetString(95857);
			// 
			// statisticsExportMenuItem
			// 
			this.statisticsExportMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToParent;
			this.statisticsExportMenuItem.Name = StringPool.GetString(95868);
			this.statisticsExportMenuItem.Size = new System.Drawing.Size(206, 22);
			this.statisticsExportMenuItem.Text = StringPool.GetString(114304);
			this.statisticsExportMenuItem.Click += new System.EventHandler(this.OnExpandAllClick);
			// 
			// sortMenuItem
			// 
			this.sortMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.LastCallOfBranch;
			this.sortMenuItem.Name = StringPool.GetString(95948);
			this.sortMenuItem.Size = new System.Drawing.Size(206, 22);
			this.sortMenuItem.Text = StringPool.GetString(114329);
			this.sortMenuItem.Click += new System.EventHandler(this.OnCollapseAllClick);
			// 
			// sortAscMenuItem
			// 
			this.sortAscMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToPreviousNode;
			this.sortAscMenuItem.Name = StringPool.GetString(96074);
			this.sortAscMenuItem.Size = new System.Drawing.Size(206, 22);
			this.sortAscMenuItem.Text = StringPool.GetString(114380);
			this.sortAscMenuItem.Click += new System.EventHandler(this.OnCopyClick);
			// 
			// sortDescMenuItem
			// 
			this.sortDescMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToNextNode;
			this.sortDescMenuItem.Name = StringPool.GetString(96164);
			this.sortDescMenuItem.Size = new System.Drawing.Size(206, 22);
			this.sortDescMenuItem.Text = StringPool.GetString(114409);
			this.sortDescMenuItem.Click += new System.EventHandler(this.OnPasteClick);
			// 
			// recentClearMenuItem
			// 
			this.recentClearMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.themeMenuItem,
            this.themeDarkMenuItem,
            this.themeLightMenuItem,
            this.zoomMenuItem,
            this.zoomResetMenuItem});
			this.recentClearMenuItem.Name = StringPool.GetString(106161);
			this.recentClearMenuItem.Size = new System.Drawing.Size(235, 30);
			this.recentClearMenuItem.Text = StringPool.GetString(114430);
			// 
			// themeMenuItem
			// 
			this.themeMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Function;
			this.themeMenuItem.Name = StringPool.GetString(86293);
			this.themeMenuItem.Size = new System.Drawing.Size(315, 22);
			this.themeMenuItem.Text = StringPool.GetString(86364);
			this.themeMenuItem.Click += new System.EventHandler(this.OnNavigateBackClick);
			// 
			// themeDarkMenuItem
			// 
			this.themeDarkMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Caller_Callee;
			this.themeDarkMenuItem.Name = StringPool.GetString(96387);
			this.themeDarkMenuItem.Size = new System.Drawing.Size(315, 22);
			this.themeDarkMenuItem.Text = StringPool.GetString(96466);
			this.themeDarkMenuItem.Click += new System.EventHandler(this.OnNavigateForwardClick);
			// 
			// themeLightMenuItem
			// 
			this.themeLightMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
			this.themeLightMenuItem.Name = StringPool.GetString(114451);
			this.themeLightMenuItem.Size = new System.Drawing.Size(315, 22);
			this.themeLightMenuItem.Text = StringPool.GetString(114524);
			this.themeLightMenuItem.Click += new System.EventHandler(this.OnFindNextClick);
			// 
			// zoomMenuItem
			// 
			this.zoomMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
			this.zoomMenuItem.Name = StringPool.GetString(86537);
			this.zoomMenuItem.Size = new System.Drawing.Size(315, 22);
			this.zoomMenuItem.Text = StringPool.GetString(96763);
			this.zoomMenuItem.Click += new System.EventHandler(this.OpenCallHistoryView);
			// 
			// zoomResetMenuItem
			// 
			this.zoomResetMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
			this.zoomResetMenuItem.Name = StringPool.GetString(96564);
			this.zoomResetMenuItem.Size = new System.Drawing.Size(315, 22);
			this.zoomResetMenuItem.Text = StringPool.GetString(114577);
			this.zoomResetMenuItem.Click += new System.EventHandler(this.OpenCallstackHistoryView);
			// 
			// printSeparator
			// 
			this.printSeparator.Name = StringPool.GetString(93909);
			this.printSeparator.Size = new System.Drawing.Size(232, 6);
			// 
			// printMenuItem
			// 
			this.printMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ExpandAll;
			this.printMenuItem.Name = StringPool.GetString(67726);
			this.printMenuItem.Size = new System.Drawing.Size(235, 30);
			this.printMenuItem.Text = StringPool.GetString(67795);
			this.printMenuItem.Click += new System.EventHandler(this.ExpandSelectedRows);
			// 
			// printPreviewMenuItem
			// 
			this.printPreviewMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CollapseAll4;
			this.printPreviewMenuItem.Name = StringPool.GetString(67836);
			this.printPreviewMenuItem.Size = new System.Drawing.Size(235, 30);
			this.printPreviewMenuItem.Text = StringPool.GetString(67909);
			this.printPreviewMenuItem.Click += new System.EventHandler(this.CollapseSelectedRows);
			// 
			// helpSeparator
			// 
			this.helpSeparator.Name = StringPool.GetString(94111);
			this.helpSeparator.Size = new System.Drawing.Size(232, 6);
			// 
			// helpMenuItem
			// 
			this.helpMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ViewSourceCode;
			this.helpMenuItem.Name = StringPool.GetString(86708);
			this.helpMenuItem.Size = new System.Drawing.Size(235, 30);
			this.helpMenuItem.Text = StringPool.GetString(86763);
			this.helpMenuItem.Click += new System.EventHandler(this.OpenSourceView);
			// 
			// traceTree
			// 
			this.traceTree.AllowAutoScrollMainColumn = false;
			this.traceTree.CellDataHandler = null;
			this.traceTree.ColumnCustomizeFormTitle = "";
			this.traceTree.Columns.Add(this.durationColumn);
			this.traceTree.Columns.Add(this.indexColumn);
			this.traceTree.Columns.Add(this.startColumn);
			this.traceTree.Columns.Add(this.endColumn);
			this.traceTree.Columns.Add(this.threadColumn);
			this.traceTree.Columns.Add(this.typeColumn);
			this.traceTree.Columns.Add(this.selectionColumn);
			this.traceTree.Columns.Add(this.commentColumn);
			this.traceTree.Columns.Add(this.noteColumn);
			this.traceTree.Columns.Add(this.percentColumn);
			this.traceTree.Columns.Add(this.countColumn);
			this.traceTree.Columns.Add(this.averageColumn);
			this.traceTree.Columns.Add(this.callCountColumn);
			this.traceTree.Columns.Add(this.selfTimeColumn);
			this.traceTree.Columns.Add(this.totalTimeColumn);
			this.traceTree.Columns.Add(this.treeColumn);
			this.traceTree.Columns.Add(this.maxColumn);
			this.traceTree.Columns.Add(this.minColumn);
			this.traceTree.Columns.Add(this.timelineColumn);
			this.traceTree.ContextMenuResetToDefaultsEnabled = true;
			this.traceTree.ContextMenuStrip = this.contextMenu;
			this.traceTree.DefaultRowStyle = null;
			this.traceTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.traceTree.Editors.Add(this.indexCellEditor);
			this.traceTree.EnableIndentIndication = false;
			this.traceTree.ExpandOnDoubleClick = false;
			this.traceTree.HighlightText = null;
			this.traceTree.IsHighlightingActive = true;
			this.traceTree.KeepSelection = true;
			this.traceTree.Location = new System.Drawing.Point(6, 6);
			this.traceTree.MainColumn = this.countColumn;
			this.traceTree.MinLevel = 0;
			this.traceTree.Name = StringPool.GetString(114672);
			this.traceTree.RowBindings.Add(this.nodeRowBinding);
			this.traceTree.RowBindings.Add(this.childRowBinding);
			this.traceTree.RowBindings.Add(this.rootRowBinding);
			this.traceTree.RowBindings.Add(this.summaryRowBinding);
			this.traceTree.RowEvenStyleBackup = null;
			this.traceTree.RowOddStyleBackup = null;
			this.traceTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.traceTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.traceTree.RowStyle.AlphaBlend = ((byte)(255));
			this.traceTree.RowStyle.BackColor = System.Drawing.Color.White;
			this.traceTree.ShowIndentIndication = false;
			this.traceTree.ShowRootRow = false;
			this.traceTree.Size = new System.Drawing.Size(969, 293);
			this.traceTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2003;
			this.traceTree.TabIndex = 0;
			this.traceTree.TurnOffIndentationIndication = false;
			this.traceTree.UseHierachicSelection = true;
			// 
			// indexColumn
			// 
			this.indexColumn.Active = false;
			this.indexColumn.Caption = StringPool.GetString(3801);
			this.indexColumn.CellEditor = this.indexCellEditor;
			this.indexColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.indexColumn.Name = StringPool.GetString(39458);
			this.indexColumn.Sortable = false;
			// 
			// indexCellEditor
			// 
			this.indexCellEditor.Control = this.noteEditBox;
			// 
			// treeColumn
			// 
			this.treeColumn.Caption = StringPool.GetString(77842);
			this.treeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.treeColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(114691))));
			this.treeColumn.Name = StringPool.GetString(114718);
			this.treeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.treeColumn.Width = 187;
			// 
			// timelineColumn
			// 
			this.timelineColumn.Active = false;
			this.timelineColumn.Caption = StringPool.GetString(68730);
			this.timelineColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.timelineColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(68757))));
			this.timelineColumn.Name = StringPool.GetString(68818);
			this.timelineColumn.Sortable = false;
			// 
			// nodeRowBinding
			// 
			objectCellBinding1.Column = this.durationColumn;
			objectCellBinding2.Column = this.startColumn;
			objectCellBinding2.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding2.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding3.Column = this.typeColumn;
			objectCellBinding3.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding3.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding4.Column = this.selectionColumn;
			objectCellBinding4.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding4.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding5.Column = this.commentColumn;
			objectCellBinding5.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding5.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding6.Column = this.noteColumn;
			objectCellBinding6.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding6.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding7.Column = this.percentColumn;
			objectCellBinding7.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding7.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding8.Column = this.averageColumn;
			objectCellBinding8.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding8.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding9.Column = this.countColumn;
			objectCellBinding9.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding9.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding10.Column = this.callCountColumn;
			objectCellBinding10.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding10.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding11.Column = this.selfTimeColumn;
			objectCellBinding11.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding11.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding12.Column = this.totalTimeColumn;
			objectCellBinding12.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding12.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding13.Column = this.maxColumn;
			objectCellBinding13.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding13.Style.ForeColor = System.Drawing.Color.Blue;
			objectCellBinding14.Column = this.minColumn;
			objectCellBinding14.Style.BackColor = System.Drawing.Color.Yellow;
			objectCellBinding14.Style.ForeColor = System.Drawing.Color.Blue;
			this.nodeRowBinding.CellBindings.Add(objectCellBinding1);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding2);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding3);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding4);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding5);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding6);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding7);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding8);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding9);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding10);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding11);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding12);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding13);
			this.nodeRowBinding.CellBindings.Add(objectCellBinding14);
			this.nodeRowBinding.Name = StringPool.GetString(42482);
			this.nodeRowBinding.Style.BackColor = System.Drawing.Color.Yellow;
			this.nodeRowBinding.Style.ForeColor = System.Drawing.Color.Blue;
			// 
			// childRowBinding
			// 
			objectCellBinding15.Column = this.durationColumn;
			objectCellBinding16.Column = this.startColumn;
			objectCellBinding16.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding17.Column = this.typeColumn;
			objectCellBinding17.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding18.Column = this.selectionColumn;
			objectCellBinding18.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding19.Column = this.commentColumn;
			objectCellBinding19.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding20.Column = this.noteColumn;
			objectCellBinding20.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding21.Column = this.percentColumn;
			objectCellBinding21.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding22.Column = this.averageColumn;
			objectCellBinding22.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding23.Column = this.countColumn;
			objectCellBinding23.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding24.Column = this.callCountColumn;
			objectCellBinding24.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding25.Column = this.selfTimeColumn;
			objectCellBinding25.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding26.Column = this.totalTimeColumn;
			objectCellBinding26.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding27.Column = this.maxColumn;
			objectCellBinding27.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding28.Column = this.minColumn;
			objectCellBinding28.Style.ForeColor = System.Drawing.Color.Gray;
			this.childRowBinding.CellBindings.Add(objectCellBinding15);
			this.childRowBinding.CellBindings.Add(objectCellBinding16);
			this.childRowBinding.CellBindings.Add(objectCellBinding17);
			this.childRowBinding.CellBindings.Add(objectCellBinding18);
			this.childRowBinding.CellBindings.Add(objectCellBinding19);
			this.childRowBinding.CellBindings.Add(objectCellBinding20);
			this.childRowBinding.CellBindings.Add(objectCellBinding21);
			this.childRowBinding.CellBindings.Add(objectCellBinding22);
			this.childRowBinding.CellBindings.Add(objectCellBinding23);
			this.childRowBinding.CellBindings.Add(objectCellBinding24);
			this.childRowBinding.CellBindings.Add(objectCellBinding25);
			this.childRowBinding.CellBindings.Add(objectCellBinding26);
			this.childRowBinding.CellBindings.Add(objectCellBinding27);
			this.childRowBinding.CellBindings.Add(objectCellBinding28);
			this.childRowBinding.Name = StringPool.GetString(42535);
			// 
			// rootRowBinding
			// 
			objectCellBinding29.Column = this.durationColumn;
			objectCellBinding30.Column = this.startColumn;
			objectCellBinding30.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding31.Column = this.typeColumn;
			objectCellBinding31.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding32.Column = this.selectionColumn;
			objectCellBinding32.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding33.Column = this.commentColumn;
			objectCellBinding33.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding34.Column = this.noteColumn;
			objectCellBinding34.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding35.Column = this.percentColumn;
			objectCellBinding35.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding36.Column = this.averageColumn;
			objectCellBinding36.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding37.Column = this.countColumn;
			objectCellBinding37.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding38.Column = this.callCountColumn;
			objectCellBinding38.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding39.Column = this.selfTimeColumn;
			objectCellBinding39.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding40.Column = this.totalTimeColumn;
			objectCellBinding40.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding41.Column = this.maxColumn;
			objectCellBinding41.Style.ForeColor = System.Drawing.Color.Gray;
			objectCellBinding42.Column = this.minColumn;
			objectCellBinding42.Style.ForeColor = System.Drawing.Color.Gray;
			this.rootRowBinding.CellBindings.Add(objectCellBinding29);
			this.rootRowBinding.CellBindings.Add(objectCellBinding30);
			this.rootRowBinding.CellBindings.Add(objectCellBinding31);
			this.rootRowBinding.CellBindings.Add(objectCellBinding32);
			this.rootRowBinding.CellBindings.Add(objectCellBinding33);
			this.rootRowBinding.CellBindings.Add(objectCellBinding34);
			this.rootRowBinding.CellBindings.Add(objectCellBinding35);
			this.rootRowBinding.CellBindings.Add(objectCellBinding36);
			this.rootRowBinding.CellBindings.Add(objectCellBinding37);
			this.rootRowBinding.CellBindings.Add(objectCellBinding38);
			this.rootRowBinding.CellBindings.Add(objectCellBinding39);
			this.rootRowBinding.CellBindings.Add(objectCellBinding40);
			this.rootRowBinding.CellBindings.Add(objectCellBinding41);
			this.rootRowBinding.CellBindings.Add(objectCellBinding42);
			this.rootRowBinding.Name = StringPool.GetString(46359);
			// 
			// summaryRowBinding
			// 
			objectCellBinding43.Column = this.durationColumn;
			objectCellBinding44.Column = this.startColumn;
			objectCellBinding45.Column = this.typeColumn;
			objectCellBinding46.Column = this.selectionColumn;
			objectCellBinding47.Column = this.commentColumn;
			objectCellBinding48.Column = this.noteColumn;
			objectCellBinding49.Column = this.percentColumn;
			objectCellBinding50.Column = this.averageColumn;
			objectCellBinding50.Style.Font = new System.Drawing.Font(StringPool.GetString(48004), 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			objectCellBinding50.Style.ForeColor = System.Drawing.Color.Green;
			objectCellBinding51.Column = this.countColumn;
			objectCellBinding51.Style.Font = new System.Drawing.Font(StringPool.GetString(48004), 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			objectCellBinding51.Style.ForeColor = System.Drawing.Color.Green;
			objectCellBinding52.Column = this.callCountColumn;
			objectCellBinding52.Style.Font = new System.Drawing.Font(StringPool.GetString(48004), 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			objectCellBinding52.Style.ForeColor = System.Drawing.Color.Green;
			objectCellBinding53.Column = this.selfTimeColumn;
			objectCellBinding54.Column = this.totalTimeColumn;
			objectCellBinding55.Column = this.maxColumn;
			objectCellBinding56.Column = this.minColumn;
			this.summaryRowBinding.CellBindings.Add(objectCellBinding43);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding44);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding45);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding46);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding47);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding48);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding49);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding50);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding51);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding52);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding53);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding54);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding55);
			this.summaryRowBinding.CellBindings.Add(objectCellBinding56);
			this.summaryRowBinding.Name = StringPool.GetString(46422);
			this.summaryRowBinding.Style.Font = new System.Drawing.Font(StringPool.GetString(48004), 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.summaryRowBinding.Style.ForeColor = System.Drawing.Color.Green;
			// 
			// filterControl
			// 
			this.filterControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterControl.Location = new System.Drawing.Point(0, 0);
			this.filterControl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.filterControl.Name = StringPool.GetString(114733);
			this.filterControl.Size = new System.Drawing.Size(993, 298);
			this.filterControl.TabIndex = 0;
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = StringPool.GetString(86788);
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add(this.filterControl);
			this.splitContainer1.Panel2.Controls.Add(this.secondaryToolStripContainer);
			this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(6);
			this.splitContainer1.Panel2.Click += new System.EventHandler(this.OpenCallstackHistoryView);
			this.splitContainer1.Size = new System.Drawing.Size(995, 648);
			this.splitContainer1.SplitterDistance = 300;
			this.splitContainer1.TabIndex = 19;
			// 
			// secondaryToolStripContainer
			// 
			this.secondaryToolStripContainer.ContentPanel.Controls.Add(this.traceTree);
			this.secondaryToolStripContainer.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
			this.secondaryToolStripContainer.ContentPanel.Size = new System.Drawing.Size(981, 305);
			this.secondaryToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.secondaryToolStripContainer.Location = new System.Drawing.Point(6, 6);
			this.secondaryToolStripContainer.Name = StringPool.GetString(68213);
			this.secondaryToolStripContainer.Size = new System.Drawing.Size(981, 330);
			this.secondaryToolStripContainer.TabIndex = 1;
			this.secondaryToolStripContainer.Text = StringPool.GetString(68213);
			this.secondaryToolStripContainer.TopToolStripPanel.Controls.Add(this.mainToolStrip);
			// 
			// mainToolStripContainer
			// 
			this.mainToolStripContainer.ContentPanel.AutoScroll = true;
			this.mainToolStripContainer.ContentPanel.Controls.Add(this.mainMenuStrip);
			this.mainToolStripContainer.ContentPanel.Controls.Add(this.splitContainer1);
			this.mainToolStripContainer.ContentPanel.Size = new System.Drawing.Size(995, 648);
			this.mainToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainToolStripContainer.Location = new System.Drawing.Point(0, 0);
			this.mainToolStripContainer.Name = StringPool.GetString(3340);
			this.mainToolStripContainer.Size = new System.Drawing.Size(995, 673);
			this.mainToolStripContainer.TabIndex = 1;
			this.mainToolStripContainer.Text = StringPool.GetString(3340);
			// 
			// TraceView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(995, 673);
			this.Controls.Add(this.mainToolStripContainer);
			this.HideOnClose = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(533))));
			this.MainMenuStrip = this.mainMenuStrip;
			this.Name = StringPool.GetString(114758);
			this.TabText = StringPool.GetString(1821);
			this.Text = StringPool.GetString(1821);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.Load += new System.EventHandler(this.ResetViewState);
			this.mainToolStrip.ResumeLayout(false);
			this.mainToolStrip.PerformLayout();
			this.mainMenuStrip.ResumeLayout(false);
			this.mainMenuStrip.PerformLayout();
			this.contextMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.traceTree)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.secondaryToolStripContainer.ContentPanel.ResumeLayout(false);
			this.secondaryToolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this.secondaryToolStripContainer.TopToolStripPanel.PerformLayout();
			this.secondaryToolStripContainer.ResumeLayout(false);
			this.secondaryToolStripContainer.PerformLayout();
			this.mainToolStripContainer.ContentPanel.ResumeLayout(false);
			this.mainToolStripContainer.ContentPanel.PerformLayout();
			this.mainToolStripContainer.ResumeLayout(false);
			this.mainToolStripContainer.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
