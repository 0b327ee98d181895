/*
 * Builds the call tree window: menus and a toolbar wired to click handlers, and a filter panel
 * above a virtual tree with columns and two row bindings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;
using Localization;
using Pelreza.Common;
using Pelreza.Controls.TreeListEditor;
using Pelreza.SpeedTrace.Analysis;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallTreeView : DockContent, IAnalysisView, ISearchCaller
	{
        /// <summary>
        /// Layout is suspended before setup and resumed last, so the many property changes cause no
        /// repeated relayout.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallTreeView));
            Infralution.Controls.VirtualTree.ObjectCellBinding tagCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding maxTimeCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding autoSizeCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding averageTimeCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding endTimeCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding selfTimeCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding nameCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding barGraphCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding parentCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding inclusiveTimeCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding fileCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding exclusiveTimeCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding callerCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding methodCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding callCountCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding selfPercentCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding moduleCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding threadCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding depthCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding idCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding differenceCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding graphicsCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding levelCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding tagSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding maxTimeSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding autoSizeSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding selfTimeSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding nameSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding barGraphSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding parentSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding inclusiveTimeSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding exclusiveTimeSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding fileSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding callerSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding methodSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding callCountSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding selfPercentSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding moduleSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding threadSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding depthSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding idSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding graphicsSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding differenceSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding graphicsSelectedCell2 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding levelSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding ratioSelectedCell = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            this.fileColumn = new Infralution.Controls.VirtualTree.Column();
            this.sampleColumn = new Infralution.Controls.VirtualTree.Column();
            this.statusLabel = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.findNextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forwardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.reloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.settingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeDepthMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.renameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.windowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.moveUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.advancedFilterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expandAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.mergeThreadsButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomInButton = new System.Windows.Forms.ToolStripButton();
            this.zoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.exportButton = new System.Windows.Forms.ToolStripButton();
            this.filterButton = new System.Windows.Forms.ToolStripButton();
            this.searchButton = new System.Windows.Forms.ToolStripButton();
            this.openButton = new System.Windows.Forms.ToolStripButton();
            this.saveButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.printButton = new System.Windows.Forms.ToolStripButton();
            this.undoButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.cutButton = new System.Windows.Forms.ToolStripButton();
            this.newButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator24 = new System.Windows.Forms.ToolStripSeparator();
            this.sortButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshButton = new System.Windows.Forms.ToolStripButton();
            this.redoButton = new System.Windows.Forms.ToolStripButton();
            this.helpButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.collapseButton = new System.Windows.Forms.ToolStripButton();
            this.expandButton = new System.Windows.Forms.ToolStripButton();
            this.groupButton = new System.Windows.Forms.ToolStripButton();
            this.settingsButton = new System.Windows.Forms.ToolStripButton();
            this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.recentFilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.findPreviousMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.hideMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.highlightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ungroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHiddenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetColumnsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toggleIndentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.sortMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.findMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomOutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showTreeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deselectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetZoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unpinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.pinAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.callstackFilter = new TAControlLibrary.FilterControls.CallstackFilter();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.callstackTree = new Pelreza.SpeedTrace.TraceAnalyzer.CallstackVirtualTree();
            this.tagColumn = new Infralution.Controls.VirtualTree.Column();
            this.durationColumn = new Infralution.Controls.VirtualTree.Column();
            this.notesColumn = new Infralution.Controls.VirtualTree.Column();
            this.hitCountColumn = new Infralution.Controls.VirtualTree.Column();
            this.ratioColumn = new Infralution.Controls.VirtualTree.Column();
            this.maxTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.endTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.averageTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.autoSizeColumn = new Infralution.Controls.VirtualTree.Column();
            this.selfTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.nameColumn = new Infralution.Controls.VirtualTree.Column();
            this.barGraphColumn = new Infralution.Controls.VirtualTree.Column();
            this.graphicsColumn = new Infralution.Controls.VirtualTree.Column();
            this.lineNumberColumn = new Infralution.Controls.VirtualTree.Column();
            this.inclusiveTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.exclusiveTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.averageTimeColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.callCountColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.fileNameColumn = new Infralution.Controls.VirtualTree.Column();
            this.simulatedColumn = new Infralution.Controls.VirtualTree.Column();
            this.callerColumn = new Infralution.Controls.VirtualTree.Column();
            this.methodColumn = new Infralution.Controls.VirtualTree.Column();
            this.callCountColumn = new Infralution.Controls.VirtualTree.Column();
            this.selfPercentColumn = new Infralution.Controls.VirtualTree.Column();
            this.moduleColumn = new Infralution.Controls.VirtualTree.Column();
            this.threadColumn = new Infralution.Controls.VirtualTree.Column();
            this.depthColumn = new Infralution.Controls.VirtualTree.Column();
            this.levelColumn = new Infralution.Controls.VirtualTree.Column();
            this.moduleNameColumn = new Infralution.Controls.VirtualTree.Column();
            this.parentColumn = new Infralution.Controls.VirtualTree.Column();
            this.idColumn = new Infralution.Controls.VirtualTree.Column();
            this.childCountColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.rulesColumn = new Infralution.Controls.VirtualTree.Column();
            this.inclusiveColumn = new Infralution.Controls.VirtualTree.Column();
            this.childTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.endOffsetColumn = new Infralution.Controls.VirtualTree.Column();
            this.childCountColumn = new Infralution.Controls.VirtualTree.Column();
            this.indexColumn = new Infralution.Controls.VirtualTree.Column();
            this.differenceColumn = new Infralution.Controls.VirtualTree.Column();
            this.rowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.headerRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.depthSpinner = new System.Windows.Forms.NumericUpDown();
            this.mainMenuStrip.SuspendLayout();
            this.columnContextMenu.SuspendLayout();
            this.mainToolStrip.SuspendLayout();
            this.treeContextMenu.SuspendLayout();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.callstackTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.depthSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // fileColumn
            // 
            this.fileColumn.Caption = StringPool.GetString(93334);
            this.fileColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.fileColumn.Name = StringPool.GetString(93499);
            this.fileColumn.Sortable = false;
            this.fileColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.fileColumn.Width = 86;
            // 
            // sampleColumn
            // 
            this.sampleColumn.Caption = StringPool.GetString(98958);
            this.sampleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.sampleColumn.MinWidth = 18;
            this.sampleColumn.Name = StringPool.GetString(99013);
            this.sampleColumn.Resizable = false;
            this.sampleColumn.Sortable = false;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(3, 7);
            this.statusLabel.Name = StringPool.GetString(99058);
            this.statusLabel.Size = new System.Drawing.Size(104, 13);
            this.statusLabel.TabIndex = 10;
            this.statusLabel.Text = StringPool.GetString(99075);
            this.toolTip.SetToolTip(this.statusLabel, StringPool.GetString(99118));
            this.toolTip.ToolTipTitle = StringPool.GetString(99400);
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.findNextMenuItem,
            this.nodeDepthMenuItem,
            this.windowMenuItem});
            this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mainMenuStrip.Name = StringPool.GetString(54337);
            this.mainMenuStrip.Size = new System.Drawing.Size(1018, 24);
            this.mainMenuStrip.TabIndex = 15;
            this.mainMenuStrip.Text = StringPool.GetString(54337);
            this.mainMenuStrip.Visible = false;
            // 
            // findNextMenuItem
            // 
            this.findNextMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsMenuItem,
            this.backMenuItem,
            this.forwardMenuItem,
            this.toolbarSeparator3,
            this.reloadMenuItem,
            this.toolbarSeparator5,
            this.settingsMenuItem});
            this.findNextMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.findNextMenuItem.MergeIndex = 1;
            this.findNextMenuItem.Name = StringPool.GetString(83962);
            this.findNextMenuItem.Size = new System.Drawing.Size(43, 20);
            this.findNextMenuItem.Text = StringPool.GetString(65486);
            // 
            // optionsMenuItem
            // 
            this.optionsMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SearchFunction;
            this.optionsMenuItem.Name = StringPool.GetString(99441);
            this.optionsMenuItem.ShortcutKeyDisplayString = StringPool.GetString(84064);
            this.optionsMenuItem.Size = new System.Drawing.Size(255, 22);
            this.optionsMenuItem.Text = StringPool.GetString(99518);
            this.optionsMenuItem.Click += new System.EventHandler(this.OnSearchFunctionClick);
            // 
            // backMenuItem
            // 
            this.backMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FindNext;
            this.backMenuItem.Name = StringPool.GetString(66861);
            this.backMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.backMenuItem.Size = new System.Drawing.Size(255, 22);
            this.backMenuItem.Text = StringPool.GetString(66912);
            this.backMenuItem.Click += new System.EventHandler(this.OnFindNextClick);
            // 
            // forwardMenuItem
            // 
            this.forwardMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FindPrevious;
            this.forwardMenuItem.Name = StringPool.GetString(75487);
            this.forwardMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3;
            this.forwardMenuItem.Size = new System.Drawing.Size(255, 22);
            this.forwardMenuItem.Text = StringPool.GetString(99575);
            this.forwardMenuItem.Click += new System.EventHandler(this.OnFindPreviousClick);
            // 
            // toolbarSeparator3
            // 
            this.toolbarSeparator3.Name = StringPool.GetString(93831);
            this.toolbarSeparator3.Size = new System.Drawing.Size(252, 6);
            // 
            // reloadMenuItem
            // 
            this.reloadMenuItem.Name = StringPool.GetString(99602);
            this.reloadMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G;
            this.reloadMenuItem.Size = new System.Drawing.Size(255, 22);
            this.reloadMenuItem.Text = StringPool.GetString(99645);
            this.reloadMenuItem.Click += new System.EventHandler(this.OnGoToNodeClick);
            // 
            // toolbarSeparator5
            // 
            this.toolbarSeparator5.Name = StringPool.GetString(93909);
            this.toolbarSeparator5.Size = new System.Drawing.Size(252, 6);
            // 
            // settingsMenuItem
            // 
            this.settingsMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FindExceptions;
            this.settingsMenuItem.Name = StringPool.GetString(99664);
            this.settingsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.X;
            this.settingsMenuItem.Size = new System.Drawing.Size(255, 22);
            this.settingsMenuItem.Text = StringPool.GetString(99733);
            this.settingsMenuItem.Click += new System.EventHandler(this.OnSearchAllClick);
            // 
            // nodeDepthMenuItem
            // 
            this.nodeDepthMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandMenuItem,
            this.toolbarSeparator1});
            this.nodeDepthMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.nodeDepthMenuItem.MergeIndex = 2;
            this.nodeDepthMenuItem.Name = StringPool.GetString(55231);
            this.nodeDepthMenuItem.Size = new System.Drawing.Size(44, 20);
            this.nodeDepthMenuItem.Text = StringPool.GetString(55274);
            this.nodeDepthMenuItem.Click += new System.EventHandler(this.OnShowAltTicksClick);
            // 
            // expandMenuItem
            // 
            this.expandMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteMenuItem,
            this.copyMenuItem,
            this.toolbarSeparator9,
            this.renameMenuItem});
            this.expandMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.expandMenuItem.MergeIndex = 0;
            this.expandMenuItem.Name = StringPool.GetString(99774);
            this.expandMenuItem.Size = new System.Drawing.Size(130, 22);
            this.expandMenuItem.Text = StringPool.GetString(99829);
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CustomizeFilterColumns;
            this.pasteMenuItem.Name = StringPool.GetString(99854);
            this.pasteMenuItem.Size = new System.Drawing.Size(210, 22);
            this.pasteMenuItem.Text = StringPool.GetString(99933);
            this.pasteMenuItem.Click += new System.EventHandler(this.OnCustomizeColumnsClick);
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CustomizeDataColumn;
            this.copyMenuItem.Name = StringPool.GetString(99984);
            this.copyMenuItem.Size = new System.Drawing.Size(210, 22);
            this.copyMenuItem.Text = StringPool.GetString(100059);
            this.copyMenuItem.Click += new System.EventHandler(this.OnCustomizeDataColumnsClick);
            // 
            // toolbarSeparator9
            // 
            this.toolbarSeparator9.Name = StringPool.GetString(2034);
            this.toolbarSeparator9.Size = new System.Drawing.Size(207, 6);
            // 
            // renameMenuItem
            // 
            this.renameMenuItem.Name = StringPool.GetString(100106);
            this.renameMenuItem.Size = new System.Drawing.Size(210, 22);
            this.renameMenuItem.Text = StringPool.GetString(56949);
            this.renameMenuItem.Click += new System.EventHandler(this.OnRenameClick);
            // 
            // toolbarSeparator1
            // 
            this.toolbarSeparator1.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolbarSeparator1.MergeIndex = 1;
            this.toolbarSeparator1.Name = StringPool.GetString(2584);
            this.toolbarSeparator1.Size = new System.Drawing.Size(127, 6);
            // 
            // windowMenuItem
            // 
            this.windowMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarSeparator4,
            this.moveUpMenuItem});
            this.windowMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.windowMenuItem.MergeIndex = 3;
            this.windowMenuItem.Name = StringPool.GetString(84671);
            this.windowMenuItem.Size = new System.Drawing.Size(48, 20);
            this.windowMenuItem.Text = StringPool.GetString(59477);
            this.windowMenuItem.Click += new System.EventHandler(this.OnShowTicksClick);
            // 
            // toolbarSeparator4
            // 
            this.toolbarSeparator4.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.toolbarSeparator4.Name = StringPool.GetString(93870);
            this.toolbarSeparator4.Size = new System.Drawing.Size(156, 6);
            // 
            // moveUpMenuItem
            // 
            this.moveUpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printMenuItem,
            this.toolbarSeparator10,
            this.advancedFilterMenuItem});
            this.moveUpMenuItem.MergeIndex = 0;
            this.moveUpMenuItem.Name = StringPool.GetString(100185);
            this.moveUpMenuItem.Size = new System.Drawing.Size(159, 22);
            this.moveUpMenuItem.Text = StringPool.GetString(100234);
            this.moveUpMenuItem.Visible = false;
            // 
            // printMenuItem
            // 
            this.printMenuItem.Name = StringPool.GetString(100269);
            this.printMenuItem.Size = new System.Drawing.Size(232, 22);
            this.printMenuItem.Text = StringPool.GetString(100338);
            this.printMenuItem.Click += new System.EventHandler(this.OnRefreshLayoutClick);
            // 
            // toolbarSeparator10
            // 
            this.toolbarSeparator10.Name = StringPool.GetString(4401);
            this.toolbarSeparator10.Size = new System.Drawing.Size(229, 6);
            // 
            // advancedFilterMenuItem
            // 
            this.advancedFilterMenuItem.Name = StringPool.GetString(100381);
            this.advancedFilterMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.T;
            this.advancedFilterMenuItem.Size = new System.Drawing.Size(232, 22);
            this.advancedFilterMenuItem.Text = StringPool.GetString(100440);
            this.advancedFilterMenuItem.Click += new System.EventHandler(this.OnShowByThreadClick);
            // 
            // columnContextMenu
            // 
            this.columnContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandAllMenuItem});
            this.columnContextMenu.Name = StringPool.GetString(83858);
            this.columnContextMenu.Size = new System.Drawing.Size(119, 26);
            // 
            // expandAllMenuItem
            // 
            this.expandAllMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.DeleteIcon;
            this.expandAllMenuItem.Name = StringPool.GetString(83911);
            this.expandAllMenuItem.Size = new System.Drawing.Size(118, 22);
            this.expandAllMenuItem.Text = StringPool.GetString(38176);
            // 
            // dropDownButton
            // 
            this.dropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.dropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.dropDownButton.Name = StringPool.GetString(82631);
            this.dropDownButton.Size = new System.Drawing.Size(13, 22);
            this.dropDownButton.Text = StringPool.GetString(82710);
            this.dropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnHistoryItemClick);
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mergeThreadsButton,
            this.toolbarSeparator22,
            this.zoomInButton,
            this.dropDownButton,
            this.zoomOutButton,
            this.toolbarSeparator17,
            this.exportButton,
            this.filterButton,
            this.searchButton,
            this.openButton,
            this.saveButton,
            this.toolbarSeparator18,
            this.printButton,
            this.undoButton,
            this.toolbarSeparator19,
            this.cutButton,
            this.newButton,
            this.toolbarSeparator24,
            this.sortButton,
            this.toolbarSeparator23,
            this.refreshButton,
            this.redoButton,
            this.helpButton,
            this.toolbarSeparator21,
            this.collapseButton,
            this.expandButton,
            this.groupButton,
            this.settingsButton});
            this.mainToolStrip.Location = new System.Drawing.Point(4, 0);
            this.mainToolStrip.Name = StringPool.GetString(82291);
            this.mainToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.mainToolStrip.Size = new System.Drawing.Size(584, 25);
            this.mainToolStrip.TabIndex = 14;
            // 
            // mergeThreadsButton
            // 
            this.mergeThreadsButton.CheckOnClick = true;
            this.mergeThreadsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mergeThreadsButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(100471))));
            this.mergeThreadsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mergeThreadsButton.Name = StringPool.GetString(100540);
            this.mergeThreadsButton.Size = new System.Drawing.Size(23, 22);
            this.mergeThreadsButton.Text = StringPool.GetString(34461);
            this.mergeThreadsButton.Click += new System.EventHandler(this.OnRefreshRowsClick);
            // 
            // toolbarSeparator22
            // 
            this.toolbarSeparator22.Name = StringPool.GetString(94395);
            this.toolbarSeparator22.Size = new System.Drawing.Size(6, 25);
            // 
            // zoomInButton
            // 
            this.zoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomInButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.navigateBackward1;
            this.zoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomInButton.Name = StringPool.GetString(82533);
            this.zoomInButton.Size = new System.Drawing.Size(23, 22);
            this.zoomInButton.Text = StringPool.GetString(82596);
            this.zoomInButton.Click += new System.EventHandler(this.OnNavigateBackClick);
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomOutButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.navigateForward1;
            this.zoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomOutButton.Name = StringPool.GetString(82727);
            this.zoomOutButton.Size = new System.Drawing.Size(23, 22);
            this.zoomOutButton.Text = StringPool.GetString(82788);
            this.zoomOutButton.Click += new System.EventHandler(this.OnNavigateForwardClick);
            // 
            // toolbarSeparator17
            // 
            this.toolbarSeparator17.Name = StringPool.GetString(3956);
            this.toolbarSeparator17.Size = new System.Drawing.Size(6, 25);
            // 
            // exportButton
            // 
            this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportButton.Enabled = false;
            this.exportButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(100597))));
            this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportButton.Name = StringPool.GetString(100668);
            this.exportButton.Size = new System.Drawing.Size(23, 22);
            this.exportButton.Text = StringPool.GetString(100727);
            this.exportButton.Click += new System.EventHandler(this.OnToggleBookmarkClick);
            // 
            // filterButton
            // 
            this.filterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(100802))));
            this.filterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterButton.Name = StringPool.GetString(100877);
            this.filterButton.Size = new System.Drawing.Size(23, 22);
            this.filterButton.Text = StringPool.GetString(100940);
            this.filterButton.Click += new System.EventHandler(this.OnSearchNextClick);
            // 
            // searchButton
            // 
            this.searchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(101019))));
            this.searchButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.searchButton.Name = StringPool.GetString(101086);
            this.searchButton.Size = new System.Drawing.Size(23, 22);
            this.searchButton.Text = StringPool.GetString(101141);
            this.searchButton.Click += new System.EventHandler(this.OnSearchPreviousClick);
            // 
            // openButton
            // 
            this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Clear;
            this.openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openButton.Name = StringPool.GetString(101212);
            this.openButton.Size = new System.Drawing.Size(23, 22);
            this.openButton.Text = StringPool.GetString(101277);
            this.openButton.Click += new System.EventHandler(this.OnFindMatchesClick);
            // 
            // saveButton
            // 
            this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveButton.Enabled = false;
            this.saveButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.comment1;
            this.saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveButton.Name = StringPool.GetString(101352);
            this.saveButton.Size = new System.Drawing.Size(23, 22);
            this.saveButton.Text = StringPool.GetString(95339);
            this.saveButton.Click += new System.EventHandler(this.OnEditFirstCellClick);
            // 
            // toolbarSeparator18
            // 
            this.toolbarSeparator18.Name = StringPool.GetString(3865);
            this.toolbarSeparator18.Size = new System.Drawing.Size(6, 25);
            // 
            // printButton
            // 
            this.printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printButton.Enabled = false;
            this.printButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToParent;
            this.printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printButton.Name = StringPool.GetString(101397);
            this.printButton.Size = new System.Drawing.Size(23, 22);
            this.printButton.Text = StringPool.GetString(101448);
            this.printButton.Click += new System.EventHandler(this.OnSelectParentMenuClick);
            // 
            // undoButton
            // 
            this.undoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.undoButton.Enabled = false;
            this.undoButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.LastCallOfBranch;
            this.undoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.undoButton.Name = StringPool.GetString(101473);
            this.undoButton.Size = new System.Drawing.Size(23, 22);
            this.undoButton.Text = StringPool.GetString(101536);
            this.undoButton.Click += new System.EventHandler(this.OnSelectLastChildMenuClick);
            // 
            // toolbarSeparator19
            // 
            this.toolbarSeparator19.Name = StringPool.GetString(4146);
            this.toolbarSeparator19.Size = new System.Drawing.Size(6, 25);
            // 
            // cutButton
            // 
            this.cutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cutButton.Enabled = false;
            this.cutButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToPreviousNode;
            this.cutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cutButton.Name = StringPool.GetString(101585);
            this.cutButton.Size = new System.Drawing.Size(23, 22);
            this.cutButton.Text = StringPool.GetString(101640);
            this.cutButton.Click += new System.EventHandler(this.OnSelectPreviousSiblingMenuClick);
            // 
            // newButton
            // 
            this.newButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newButton.Enabled = false;
            this.newButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToNextNode;
            this.newButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newButton.Name = StringPool.GetString(101679);
            this.newButton.Size = new System.Drawing.Size(23, 22);
            this.newButton.Text = StringPool.GetString(101726);
            this.newButton.Click += new System.EventHandler(this.OnSelectNextSiblingMenuClick);
            // 
            // toolbarSeparator24
            // 
            this.toolbarSeparator24.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.toolbarSeparator24.Name = StringPool.GetString(95004);
            this.toolbarSeparator24.Size = new System.Drawing.Size(6, 25);
            // 
            // sortButton
            // 
            this.sortButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sortButton.Enabled = false;
            this.sortButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.callcontribution;
            this.sortButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sortButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.sortButton.Name = StringPool.GetString(101757);
            this.sortButton.Size = new System.Drawing.Size(23, 22);
            this.sortButton.Text = StringPool.GetString(82892);
            this.sortButton.Click += new System.EventHandler(this.OnOpenNodeDetailsClick);
            // 
            // toolbarSeparator23
            // 
            this.toolbarSeparator23.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.toolbarSeparator23.Name = StringPool.GetString(94493);
            this.toolbarSeparator23.Size = new System.Drawing.Size(6, 25);
            // 
            // refreshButton
            // 
            this.refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(83003))));
            this.refreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.refreshButton.Name = StringPool.GetString(83068);
            this.refreshButton.Size = new System.Drawing.Size(23, 22);
            this.refreshButton.Text = StringPool.GetString(83121);
            this.refreshButton.Click += new System.EventHandler(this.OnShowNodeInTimelineClick);
            // 
            // redoButton
            // 
            this.redoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.redoButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.layerbreakdown;
            this.redoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.redoButton.Name = StringPool.GetString(83146);
            this.redoButton.Size = new System.Drawing.Size(23, 22);
            this.redoButton.Text = StringPool.GetString(83205);
            this.redoButton.Click += new System.EventHandler(this.OnShowNodeDetailsClick);
            // 
            // helpButton
            // 
            this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.cpuchart2;
            this.helpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpButton.Name = StringPool.GetString(83246);
            this.helpButton.Size = new System.Drawing.Size(23, 22);
            this.helpButton.Text = StringPool.GetString(83301);
            this.helpButton.Click += new System.EventHandler(this.OnShowNodeRangeClick);
            // 
            // toolbarSeparator21
            // 
            this.toolbarSeparator21.Name = StringPool.GetString(70162);
            this.toolbarSeparator21.Size = new System.Drawing.Size(6, 25);
            // 
            // collapseButton
            // 
            this.collapseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.collapseButton.Enabled = false;
            this.collapseButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Function;
            this.collapseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.collapseButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.collapseButton.Name = StringPool.GetString(83336);
            this.collapseButton.Size = new System.Drawing.Size(23, 22);
            this.collapseButton.Text = StringPool.GetString(101826);
            this.collapseButton.Click += new System.EventHandler(this.OnFunctionButtonClick);
            // 
            // expandButton
            // 
            this.expandButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.expandButton.Enabled = false;
            this.expandButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Caller_Callee;
            this.expandButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.expandButton.Name = StringPool.GetString(83446);
            this.expandButton.Size = new System.Drawing.Size(23, 22);
            this.expandButton.Text = StringPool.GetString(83509);
            this.expandButton.Click += new System.EventHandler(this.OnCallerCalleeButtonClick);
            // 
            // groupButton
            // 
            this.groupButton.Checked = true;
            this.groupButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.groupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.groupButton.Enabled = false;
            this.groupButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
            this.groupButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.groupButton.Name = StringPool.GetString(20865);
            this.groupButton.Size = new System.Drawing.Size(23, 22);
            this.groupButton.Text = StringPool.GetString(86484);
            this.groupButton.Click += new System.EventHandler(this.OnCallStackViewButtonClick);
            // 
            // settingsButton
            // 
            this.settingsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.settingsButton.Enabled = false;
            this.settingsButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
            this.settingsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.settingsButton.Name = StringPool.GetString(83546);
            this.settingsButton.Size = new System.Drawing.Size(23, 22);
            this.settingsButton.Text = StringPool.GetString(101869);
            this.settingsButton.Click += new System.EventHandler(this.OnTraceHistoryClick);
            // 
            // treeContextMenu
            // 
            this.treeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showMenuItem,
            this.toolbarSeparator14,
            this.recentFilesMenuItem,
            this.toolbarSeparator20,
            this.hideMenuItem,
            this.deleteMenuItem,
            this.highlightMenuItem,
            this.filterMenuItem,
            this.toolbarSeparator13,
            this.exportMenuItem,
            this.toolbarSeparator8,
            this.zoomOutMenuItem,
            this.viewMenuItem,
            this.showListMenuItem,
            this.toolbarSeparator15,
            this.helpMenuItem,
            this.collapseAllMenuItem,
            this.toolbarSeparator16,
            this.pinAllMenuItem});
            this.treeContextMenu.Name = StringPool.GetString(93686);
            this.treeContextMenu.Size = new System.Drawing.Size(215, 326);
            this.treeContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnTreeContextMenuOpening);
            // 
            // showMenuItem
            // 
            this.showMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.callcontribution;
            this.showMenuItem.Name = StringPool.GetString(93735);
            this.showMenuItem.Size = new System.Drawing.Size(214, 22);
            this.showMenuItem.Text = StringPool.GetString(84834);
            this.showMenuItem.Click += new System.EventHandler(this.OnOpenNodeDetailsClick);
            // 
            // toolbarSeparator14
            // 
            this.toolbarSeparator14.Name = StringPool.GetString(86671);
            this.toolbarSeparator14.Size = new System.Drawing.Size(211, 6);
            // 
            // recentFilesMenuItem
            // 
            this.recentFilesMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadMenuItem,
            this.saveMenuItem,
            this.closeMenuItem,
            this.toolbarSeparator2,
            this.findPreviousMenuItem});
            this.recentFilesMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.AddFilter;
            this.recentFilesMenuItem.Name = StringPool.GetString(59904);
            this.recentFilesMenuItem.Size = new System.Drawing.Size(214, 22);
            this.recentFilesMenuItem.Text = StringPool.GetString(10477);
            // 
            // loadMenuItem
            // 
            this.loadMenuItem.Name = StringPool.GetString(84916);
            this.loadMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.E;
            this.loadMenuItem.Size = new System.Drawing.Size(279, 22);
            this.loadMenuItem.Text = StringPool.GetString(84993);
            this.loadMenuItem.Click += new System.EventHandler(this.addSelectionToExcludeToolStripMenuItem_Click);
            // 
            // saveMenuItem
            // 
            this.saveMenuItem.Name = StringPool.GetString(85044);
            this.saveMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.I;
            this.saveMenuItem.Size = new System.Drawing.Size(279, 22);
            this.saveMenuItem.Text = StringPool.GetString(85121);
            this.saveMenuItem.Click += new System.EventHandler(this.addSelectionToIncludeToolStripMenuItem_Click);
            // 
            // closeMenuItem
            // 
            this.closeMenuItem.Name = StringPool.GetString(85172);
            this.closeMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.closeMenuItem.Size = new System.Drawing.Size(279, 22);
            this.closeMenuItem.Text = StringPool.GetString(33255);
            this.closeMenuItem.Click += new System.EventHandler(this.OnCloseMenuClick);
            // 
            // toolbarSeparator2
            // 
            this.toolbarSeparator2.Name = StringPool.GetString(93792);
            this.toolbarSeparator2.Size = new System.Drawing.Size(276, 6);
            // 
            // findPreviousMenuItem
            // 
            this.findPreviousMenuItem.Name = StringPool.GetString(101936);
            this.findPreviousMenuItem.Size = new System.Drawing.Size(279, 22);
            this.findPreviousMenuItem.Text = StringPool.GetString(102019);
            this.findPreviousMenuItem.Click += new System.EventHandler(this.OnSetTotalTimeRangeClick);
            // 
            // toolbarSeparator20
            // 
            this.toolbarSeparator20.Name = StringPool.GetString(4955);
            this.toolbarSeparator20.Size = new System.Drawing.Size(211, 6);
            // 
            // hideMenuItem
            // 
            this.hideMenuItem.Name = StringPool.GetString(93948);
            this.hideMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.hideMenuItem.Size = new System.Drawing.Size(214, 22);
            this.hideMenuItem.Text = StringPool.GetString(85331);
            this.hideMenuItem.Click += new System.EventHandler(this.OnShowStackClick);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Name = StringPool.GetString(94009);
            this.deleteMenuItem.Size = new System.Drawing.Size(214, 22);
            this.deleteMenuItem.Text = StringPool.GetString(94074);
            this.deleteMenuItem.Click += new System.EventHandler(this.OnSelectRowPathClick);
            // 
            // highlightMenuItem
            // 
            this.highlightMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ungroupMenuItem,
            this.showHiddenMenuItem,
            this.resetColumnsMenuItem,
            this.toolbarSeparator11,
            this.toggleIndentMenuItem,
            this.aboutMenuItem,
            this.toolbarSeparator6,
            this.sortMenuItem,
            this.groupMenuItem});
            this.highlightMenuItem.Name = StringPool.GetString(21039);
            this.highlightMenuItem.Size = new System.Drawing.Size(214, 22);
            this.highlightMenuItem.Text = StringPool.GetString(76594);
            // 
            // ungroupMenuItem
            // 
            this.ungroupMenuItem.Name = StringPool.GetString(94150);
            this.ungroupMenuItem.Size = new System.Drawing.Size(280, 22);
            this.ungroupMenuItem.Text = StringPool.GetString(94209);
            this.ungroupMenuItem.Click += new System.EventHandler(this.OnUngroupClick);
            // 
            // showHiddenMenuItem
            // 
            this.showHiddenMenuItem.Name = StringPool.GetString(22433);
            this.showHiddenMenuItem.Size = new System.Drawing.Size(280, 22);
            this.showHiddenMenuItem.Text = StringPool.GetString(94238);
            this.showHiddenMenuItem.Click += new System.EventHandler(this.OnShowHiddenClick);
            // 
            // resetColumnsMenuItem
            // 
            this.resetColumnsMenuItem.Name = StringPool.GetString(94271);
            this.resetColumnsMenuItem.Size = new System.Drawing.Size(280, 22);
            this.resetColumnsMenuItem.Text = StringPool.GetString(94346);
            this.resetColumnsMenuItem.Click += new System.EventHandler(this.OnResetColumnsClick);
            // 
            // toolbarSeparator11
            // 
            this.toolbarSeparator11.Name = StringPool.GetString(70125);
            this.toolbarSeparator11.Size = new System.Drawing.Size(277, 6);
            // 
            // toggleIndentMenuItem
            // 
            this.toggleIndentMenuItem.Name = StringPool.GetString(67578);
            this.toggleIndentMenuItem.ShortcutKeyDisplayString = StringPool.GetString(102076);
            this.toggleIndentMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
            this.toggleIndentMenuItem.Size = new System.Drawing.Size(280, 22);
            this.toggleIndentMenuItem.Text = StringPool.GetString(85401);
            this.toggleIndentMenuItem.Click += new System.EventHandler(this.OnToggleIndentClick);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Name = StringPool.GetString(94434);
            this.aboutMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H;
            this.aboutMenuItem.Size = new System.Drawing.Size(280, 22);
            this.aboutMenuItem.Text = StringPool.GetString(85533);
            this.aboutMenuItem.Click += new System.EventHandler(this.OnAboutMenuClick);
            // 
            // toolbarSeparator6
            // 
            this.toolbarSeparator6.Name = StringPool.GetString(94111);
            this.toolbarSeparator6.Size = new System.Drawing.Size(277, 6);
            // 
            // sortMenuItem
            // 
            this.sortMenuItem.Name = StringPool.GetString(85623);
            this.sortMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.C;
            this.sortMenuItem.Size = new System.Drawing.Size(280, 22);
            this.sortMenuItem.Text = StringPool.GetString(85698);
            this.sortMenuItem.Click += new System.EventHandler(this.OnSortMenuClick);
            // 
            // groupMenuItem
            // 
            this.groupMenuItem.Name = StringPool.GetString(85747);
            this.groupMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.H;
            this.groupMenuItem.Size = new System.Drawing.Size(280, 22);
            this.groupMenuItem.Text = StringPool.GetString(85820);
            this.groupMenuItem.Click += new System.EventHandler(this.OnGroupMenuClick);
            // 
            // filterMenuItem
            // 
            this.filterMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.removeMenuItem,
            this.collapseMenuItem,
            this.toolbarSeparator12,
            this.toolsMenuItem,
            this.moveDownMenuItem,
            this.toolbarSeparator7,
            this.findMenuItem});
            this.filterMenuItem.Name = StringPool.GetString(94610);
            this.filterMenuItem.Size = new System.Drawing.Size(214, 22);
            this.filterMenuItem.Text = StringPool.GetString(94663);
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.bookmark;
            this.fileMenuItem.Name = StringPool.GetString(94714);
            this.fileMenuItem.Size = new System.Drawing.Size(227, 22);
            this.fileMenuItem.Text = StringPool.GetString(94771);
            this.fileMenuItem.Click += new System.EventHandler(this.OnAddBookmarkClick);
            // 
            // removeMenuItem
            // 
            this.removeMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RemoveBookmark;
            this.removeMenuItem.Name = StringPool.GetString(94798);
            this.removeMenuItem.Size = new System.Drawing.Size(227, 22);
            this.removeMenuItem.Text = StringPool.GetString(94861);
            this.removeMenuItem.Click += new System.EventHandler(this.OnRemoveBookmarkClick);
            // 
            // collapseMenuItem
            // 
            this.collapseMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Clear;
            this.collapseMenuItem.Name = StringPool.GetString(94894);
            this.collapseMenuItem.Size = new System.Drawing.Size(227, 22);
            this.collapseMenuItem.Text = StringPool.GetString(94963);
            this.collapseMenuItem.Click += new System.EventHandler(this.OnClearBookmarksClick);
            // 
            // toolbarSeparator12
            // 
            this.toolbarSeparator12.Name = StringPool.GetString(67541);
            this.toolbarSeparator12.Size = new System.Drawing.Size(224, 6);
            // 
            // toolsMenuItem
            // 
            this.toolsMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Forward;
            this.toolsMenuItem.Name = StringPool.GetString(95043);
            this.toolsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.toolsMenuItem.Size = new System.Drawing.Size(227, 22);
            this.toolsMenuItem.Text = StringPool.GetString(95102);
            this.toolsMenuItem.Click += new System.EventHandler(this.OnNextBookmarkClick);
            // 
            // moveDownMenuItem
            // 
            this.moveDownMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Backward;
            this.moveDownMenuItem.Name = StringPool.GetString(95131);
            this.moveDownMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F4;
            this.moveDownMenuItem.Size = new System.Drawing.Size(227, 22);
            this.moveDownMenuItem.Text = StringPool.GetString(95198);
            this.moveDownMenuItem.Click += new System.EventHandler(this.OnPreviousBookmarkClick);
            // 
            // toolbarSeparator7
            // 
            this.toolbarSeparator7.Name = StringPool.GetString(60037);
            this.toolbarSeparator7.Size = new System.Drawing.Size(224, 6);
            // 
            // findMenuItem
            // 
            this.findMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.comment1;
            this.findMenuItem.Name = StringPool.GetString(95276);
            this.findMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.findMenuItem.Size = new System.Drawing.Size(227, 22);
            this.findMenuItem.Text = StringPool.GetString(95339);
            this.findMenuItem.Click += new System.EventHandler(this.OnEditCommentClick);
            // 
            // toolbarSeparator13
            // 
            this.toolbarSeparator13.Name = StringPool.GetString(85586);
            this.toolbarSeparator13.Size = new System.Drawing.Size(211, 6);
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeAllMenuItem});
            this.exportMenuItem.Name = StringPool.GetString(93548);
            this.exportMenuItem.Size = new System.Drawing.Size(214, 22);
            this.exportMenuItem.Text = StringPool.GetString(15568);
            // 
            // closeAllMenuItem
            // 
            this.closeAllMenuItem.Name = StringPool.GetString(93599);
            this.closeAllMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.M;
            this.closeAllMenuItem.Size = new System.Drawing.Size(372, 22);
            this.closeAllMenuItem.Text = StringPool.GetString(86041);
            this.closeAllMenuItem.Click += new System.EventHandler(this.OnCloseAllClick);
            // 
            // toolbarSeparator8
            // 
            this.toolbarSeparator8.Name = StringPool.GetString(94532);
            this.toolbarSeparator8.Size = new System.Drawing.Size(211, 6);
            // 
            // zoomOutMenuItem
            // 
            this.zoomOutMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nodeMenuItem,
            this.zoomInMenuItem,
            this.showTreeMenuItem});
            this.zoomOutMenuItem.Name = StringPool.GetString(95452);
            this.zoomOutMenuItem.Size = new System.Drawing.Size(214, 22);
            this.zoomOutMenuItem.Text = StringPool.GetString(95497);
            // 
            // nodeMenuItem
            // 
            this.nodeMenuItem.Name = StringPool.GetString(95508);
            this.nodeMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T;
            this.nodeMenuItem.Size = new System.Drawing.Size(247, 22);
            this.nodeMenuItem.Text = StringPool.GetString(95585);
            this.nodeMenuItem.Click += new System.EventHandler(this.OnShowCallerCalleeClick);
            // 
            // zoomInMenuItem
            // 
            this.zoomInMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FocusOnBranch;
            this.zoomInMenuItem.Name = StringPool.GetString(95632);
            this.zoomInMenuItem.Size = new System.Drawing.Size(247, 22);
            this.zoomInMenuItem.Text = StringPool.GetString(95693);
            this.zoomInMenuItem.Click += new System.EventHandler(this.OnFocusOnBranchClick);
            // 
            // showTreeMenuItem
            // 
            this.showTreeMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.LeaveFocus;
            this.showTreeMenuItem.Name = StringPool.GetString(95726);
            this.showTreeMenuItem.Size = new System.Drawing.Size(247, 22);
            this.showTreeMenuItem.Text = StringPool.GetString(95781);
            this.showTreeMenuItem.Click += new System.EventHandler(this.OnLeaveFocusClick);
            // 
            // viewMenuItem
            // 
            this.viewMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllMenuItem,
            this.exitMenuItem,
            this.deselectMenuItem,
            this.resetZoomMenuItem,
            this.refreshMenuItem});
            this.viewMenuItem.Name = StringPool.GetString(95806);
            this.viewMenuItem.Size = new System.Drawing.Size(214, 22);
            this.viewMenuItem.Text = StringPool.GetString(95857);
            // 
            // selectAllMenuItem
            // 
            this.selectAllMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToParent;
            this.selectAllMenuItem.Name = StringPool.GetString(95868);
            this.selectAllMenuItem.Size = new System.Drawing.Size(204, 22);
            this.selectAllMenuItem.Text = StringPool.GetString(95923);
            this.selectAllMenuItem.Click += new System.EventHandler(this.OnSelectParentMenuClick);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.LastCallOfBranch;
            this.exitMenuItem.Name = StringPool.GetString(95948);
            this.exitMenuItem.Size = new System.Drawing.Size(204, 22);
            this.exitMenuItem.Text = StringPool.GetString(96023);
            this.exitMenuItem.Click += new System.EventHandler(this.OnSelectLastChildMenuClick);
            // 
            // deselectMenuItem
            // 
            this.deselectMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToPreviousNode;
            this.deselectMenuItem.Name = StringPool.GetString(96074);
            this.deselectMenuItem.Size = new System.Drawing.Size(204, 22);
            this.deselectMenuItem.Text = StringPool.GetString(96133);
            this.deselectMenuItem.Click += new System.EventHandler(this.OnSelectPreviousSiblingMenuClick);
            // 
            // resetZoomMenuItem
            // 
            this.resetZoomMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.GoToNextNode;
            this.resetZoomMenuItem.Name = StringPool.GetString(96164);
            this.resetZoomMenuItem.Size = new System.Drawing.Size(204, 22);
            this.resetZoomMenuItem.Text = StringPool.GetString(96215);
            this.resetZoomMenuItem.Click += new System.EventHandler(this.OnSelectNextSiblingMenuClick);
            // 
            // refreshMenuItem
            // 
            this.refreshMenuItem.Name = StringPool.GetString(96238);
            this.refreshMenuItem.Size = new System.Drawing.Size(204, 22);
            this.refreshMenuItem.Text = StringPool.GetString(96305);
            this.refreshMenuItem.Click += new System.EventHandler(this.OnShowRecursiveRootClick);
            // 
            // showListMenuItem
            // 
            this.showListMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unlockMenuItem,
            this.lockMenuItem,
            this.editMenuItem,
            this.unpinMenuItem,
            this.pinMenuItem});
            this.showListMenuItem.Name = StringPool.GetString(42205);
            this.showListMenuItem.Size = new System.Drawing.Size(214, 22);
            this.showListMenuItem.Text = StringPool.GetString(86242);
            // 
            // unlockMenuItem
            // 
            this.unlockMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Function;
            this.unlockMenuItem.Name = StringPool.GetString(86293);
            this.unlockMenuItem.Size = new System.Drawing.Size(288, 22);
            this.unlockMenuItem.Text = StringPool.GetString(86364);
            this.unlockMenuItem.Click += new System.EventHandler(this.OnShowFunctionClick);
            // 
            // lockMenuItem
            // 
            this.lockMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Caller_Callee;
            this.lockMenuItem.Name = StringPool.GetString(96387);
            this.lockMenuItem.Size = new System.Drawing.Size(288, 22);
            this.lockMenuItem.Text = StringPool.GetString(96466);
            this.lockMenuItem.Click += new System.EventHandler(this.OnShowCallersCalleesClick);
            // 
            // editMenuItem
            // 
            this.editMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
            this.editMenuItem.Name = StringPool.GetString(102089);
            this.editMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.A;
            this.editMenuItem.Size = new System.Drawing.Size(288, 22);
            this.editMenuItem.Text = StringPool.GetString(86484);
            this.editMenuItem.Click += new System.EventHandler(this.OnShowAllCallstacksClick);
            // 
            // unpinMenuItem
            // 
            this.unpinMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
            this.unpinMenuItem.Name = StringPool.GetString(96564);
            this.unpinMenuItem.Size = new System.Drawing.Size(288, 22);
            this.unpinMenuItem.Text = StringPool.GetString(96639);
            this.unpinMenuItem.Click += new System.EventHandler(this.OnTraceHistoryClick);
            // 
            // pinMenuItem
            // 
            this.pinMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
            this.pinMenuItem.Name = StringPool.GetString(86537);
            this.pinMenuItem.Size = new System.Drawing.Size(288, 22);
            this.pinMenuItem.Text = StringPool.GetString(96763);
            this.pinMenuItem.Click += new System.EventHandler(this.OnShowCallHistoryClick);
            // 
            // toolbarSeparator15
            // 
            this.toolbarSeparator15.Name = StringPool.GetString(84879);
            this.toolbarSeparator15.Size = new System.Drawing.Size(211, 6);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ExpandAll;
            this.helpMenuItem.Name = StringPool.GetString(67726);
            this.helpMenuItem.Size = new System.Drawing.Size(214, 22);
            this.helpMenuItem.Text = StringPool.GetString(67795);
            this.helpMenuItem.Click += new System.EventHandler(this.OnExpandAllClick);
            // 
            // collapseAllMenuItem
            // 
            this.collapseAllMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CollapseAll4;
            this.collapseAllMenuItem.Name = StringPool.GetString(67836);
            this.collapseAllMenuItem.Size = new System.Drawing.Size(214, 22);
            this.collapseAllMenuItem.Text = StringPool.GetString(67909);
            this.collapseAllMenuItem.Click += new System.EventHandler(this.OnCollapseAllClick);
            // 
            // toolbarSeparator16
            // 
            this.toolbarSeparator16.Name = StringPool.GetString(102160);
            this.toolbarSeparator16.Size = new System.Drawing.Size(211, 6);
            // 
            // pinAllMenuItem
            // 
            this.pinAllMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ViewSourceCode;
            this.pinAllMenuItem.Name = StringPool.GetString(86708);
            this.pinAllMenuItem.Size = new System.Drawing.Size(214, 22);
            this.pinAllMenuItem.Text = StringPool.GetString(86763);
            this.pinAllMenuItem.Click += new System.EventHandler(this.OnViewSourceCodeClick);
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.mainSplitContainer.Name = StringPool.GetString(86788);
            this.mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.Controls.Add(this.callstackFilter);
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.Controls.Add(this.toolStripContainer);
            this.mainSplitContainer.Panel2.Controls.Add(this.depthSpinner);
            this.mainSplitContainer.Panel2.Controls.Add(this.statusLabel);
            this.mainSplitContainer.Size = new System.Drawing.Size(1018, 503);
            this.mainSplitContainer.SplitterDistance = 300;
            this.mainSplitContainer.TabIndex = 16;
            // 
            // callstackFilter
            // 
            this.callstackFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.callstackFilter.Location = new System.Drawing.Point(0, 0);
            this.callstackFilter.Name = StringPool.GetString(86819);
            this.callstackFilter.Size = new System.Drawing.Size(1016, 298);
            this.callstackFilter.TabIndex = 0;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.callstackTree);
            this.toolStripContainer.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1016, 172);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = StringPool.GetString(3340);
            this.toolStripContainer.Size = new System.Drawing.Size(1016, 197);
            this.toolStripContainer.TabIndex = 20;
            this.toolStripContainer.Text = StringPool.GetString(3340);
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.mainToolStrip);
            // 
            // callstackTree
            // 
            this.callstackTree.CellDataHandler = null;
            this.callstackTree.ColumnCustomizeFormTitle = "";
            this.callstackTree.Columns.Add(this.tagColumn);
            this.callstackTree.Columns.Add(this.durationColumn);
            this.callstackTree.Columns.Add(this.notesColumn);
            this.callstackTree.Columns.Add(this.hitCountColumn);
            this.callstackTree.Columns.Add(this.ratioColumn);
            this.callstackTree.Columns.Add(this.maxTimeColumn);
            this.callstackTree.Columns.Add(this.endTimeColumn);
            this.callstackTree.Columns.Add(this.averageTimeColumn);
            this.callstackTree.Columns.Add(this.autoSizeColumn);
            this.callstackTree.Columns.Add(this.selfTimeColumn);
            this.callstackTree.Columns.Add(this.nameColumn);
            this.callstackTree.Columns.Add(this.barGraphColumn);
            this.callstackTree.Columns.Add(this.graphicsColumn);
            this.callstackTree.Columns.Add(this.lineNumberColumn);
            this.callstackTree.Columns.Add(this.inclusiveTimeColumn);
            this.callstackTree.Columns.Add(this.exclusiveTimeColumn);
            this.callstackTree.Columns.Add(this.averageTimeColumn2);
            this.callstackTree.Columns.Add(this.callCountColumn2);
            this.callstackTree.Columns.Add(this.fileNameColumn);
            this.callstackTree.Columns.Add(this.simulatedColumn);
            this.callstackTree.Columns.Add(this.callerColumn);
            this.callstackTree.Columns.Add(this.methodColumn);
            this.callstackTree.Columns.Add(this.callCountColumn);
            this.callstackTree.Columns.Add(this.selfPercentColumn);
            this.callstackTree.Columns.Add(this.moduleColumn);
            this.callstackTree.Columns.Add(this.threadColumn);
            this.callstackTree.Columns.Add(this.depthColumn);
            this.callstackTree.Columns.Add(this.levelColumn);
            this.callstackTree.Columns.Add(this.moduleNameColumn);
            this.callstackTree.Columns.Add(this.parentColumn);
            this.callstackTree.Columns.Add(this.idColumn);
            this.callstackTree.Columns.Add(this.childCountColumn2);
            this.callstackTree.Columns.Add(this.rulesColumn);
            this.callstackTree.Columns.Add(this.inclusiveColumn);
            this.callstackTree.Columns.Add(this.childTimeColumn);
            this.callstackTree.Columns.Add(this.endOffsetColumn);
            this.callstackTree.Columns.Add(this.childCountColumn);
            this.callstackTree.Columns.Add(this.indexColumn);
            this.callstackTree.Columns.Add(this.differenceColumn);
            this.callstackTree.ContextMenuResetToDefaultsEnabled = true;
            this.callstackTree.ContextMenuStrip = this.treeContextMenu;
            this.callstackTree.DefaultRowStyle = null;
            this.callstackTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.callstackTree.EnableIndentIndication = false;
            this.callstackTree.ExpandOnDoubleClick = false;
            this.callstackTree.HighlightText = null;
            this.callstackTree.IsHighlightingActive = true;
            this.callstackTree.KeepSelection = true;
            this.callstackTree.Location = new System.Drawing.Point(6, 6);
            this.callstackTree.MainColumn = this.autoSizeColumn;
            this.callstackTree.MinLevel = 0;
            this.callstackTree.Name = StringPool.GetString(102197);
            this.callstackTree.RowBindings.Add(this.rowBinding);
            this.callstackTree.RowBindings.Add(this.headerRowBinding);
            this.callstackTree.RowEvenStyleBackup = null;
            this.callstackTree.RowOddStyleBackup = null;
            this.callstackTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.callstackTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.callstackTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.callstackTree.ShowIndentIndication = false;
            this.callstackTree.Size = new System.Drawing.Size(1004, 160);
            this.callstackTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Grouped;
            this.callstackTree.TabIndex = 0;
            this.callstackTree.UseHierachicSelection = true;
            // 
            // tagColumn
            // 
            this.tagColumn.Caption = null;
            this.tagColumn.CellStyle.BackColor = System.Drawing.Color.LightGray;
            this.tagColumn.CellStyle.BorderColor = System.Drawing.Color.LightGray;
            this.tagColumn.MinWidth = 18;
            this.tagColumn.Movable = false;
            this.tagColumn.Name = StringPool.GetString(39429);
            this.tagColumn.Pinned = true;
            this.tagColumn.Resizable = false;
            this.tagColumn.Sortable = false;
            this.tagColumn.Width = 18;
            // 
            // durationColumn
            // 
            this.durationColumn.Active = false;
            this.durationColumn.Caption = StringPool.GetString(3801);
            this.durationColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.durationColumn.Name = StringPool.GetString(39458);
            this.durationColumn.Sortable = false;
            // 
            // notesColumn
            // 
            this.notesColumn.Active = false;
            this.notesColumn.Caption = StringPool.GetString(32032);
            this.notesColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.notesColumn.Name = StringPool.GetString(68933);
            this.notesColumn.Sortable = false;
            // 
            // hitCountColumn
            // 
            this.hitCountColumn.Caption = StringPool.GetString(102216);
            this.hitCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.hitCountColumn.MinWidth = 18;
            this.hitCountColumn.Name = StringPool.GetString(102259);
            this.hitCountColumn.Resizable = false;
            this.hitCountColumn.Sortable = false;
            // 
            // ratioColumn
            // 
            this.ratioColumn.Active = false;
            this.ratioColumn.Caption = StringPool.GetString(102298);
            this.ratioColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.ratioColumn.Name = StringPool.GetString(9417);
            // 
            // maxTimeColumn
            // 
            this.maxTimeColumn.Caption = StringPool.GetString(1272);
            this.maxTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.maxTimeColumn.Name = StringPool.GetString(21963);
            this.maxTimeColumn.Width = 86;
            // 
            // endTimeColumn
            // 
            this.endTimeColumn.Caption = StringPool.GetString(18286);
            this.endTimeColumn.Name = StringPool.GetString(39485);
            this.endTimeColumn.Width = 86;
            // 
            // averageTimeColumn
            // 
            this.averageTimeColumn.Caption = StringPool.GetString(17376);
            this.averageTimeColumn.Name = StringPool.GetString(39516);
            this.averageTimeColumn.Width = 86;
            // 
            // autoSizeColumn
            // 
            this.autoSizeColumn.Caption = StringPool.GetString(17864);
            this.autoSizeColumn.Name = StringPool.GetString(39576);
            this.autoSizeColumn.Width = 86;
            // 
            // selfTimeColumn
            // 
            this.selfTimeColumn.Caption = StringPool.GetString(31782);
            this.selfTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.selfTimeColumn.Name = StringPool.GetString(34681);
            this.selfTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.selfTimeColumn.Width = 86;
            // 
            // nameColumn
            // 
            this.nameColumn.Caption = StringPool.GetString(102303);
            this.nameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.nameColumn.Name = StringPool.GetString(102338);
            this.nameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.nameColumn.Width = 86;
            // 
            // barGraphColumn
            // 
            this.barGraphColumn.Caption = StringPool.GetString(49840);
            this.barGraphColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(102393))));
            this.barGraphColumn.Name = StringPool.GetString(102468);
            this.barGraphColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.barGraphColumn.Width = 30;
            // 
            // graphicsColumn
            // 
            this.graphicsColumn.Caption = StringPool.GetString(49653);
            this.graphicsColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(102531))));
            this.graphicsColumn.Name = StringPool.GetString(102590);
            this.graphicsColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // lineNumberColumn
            // 
            this.lineNumberColumn.Caption = StringPool.GetString(102637);
            this.lineNumberColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(102696))));
            this.lineNumberColumn.Name = StringPool.GetString(102759);
            this.lineNumberColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // inclusiveTimeColumn
            // 
            this.inclusiveTimeColumn.Caption = StringPool.GetString(49522);
            this.inclusiveTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.inclusiveTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(102810))));
            this.inclusiveTimeColumn.Name = StringPool.GetString(39914);
            this.inclusiveTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.inclusiveTimeColumn.Width = 86;
            // 
            // exclusiveTimeColumn
            // 
            this.exclusiveTimeColumn.Caption = StringPool.GetString(49600);
            this.exclusiveTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.exclusiveTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(102859))));
            this.exclusiveTimeColumn.Name = StringPool.GetString(92680);
            this.exclusiveTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.exclusiveTimeColumn.Width = 86;
            // 
            // averageTimeColumn2
            // 
            this.averageTimeColumn2.Caption = StringPool.GetString(102918);
            this.averageTimeColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.averageTimeColumn2.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(102955))));
            this.averageTimeColumn2.Name = StringPool.GetString(40031);
            this.averageTimeColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // callCountColumn2
            // 
            this.callCountColumn2.Caption = StringPool.GetString(49489);
            this.callCountColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callCountColumn2.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103010))));
            this.callCountColumn2.Name = StringPool.GetString(40249);
            this.callCountColumn2.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // fileNameColumn
            // 
            this.fileNameColumn.Caption = StringPool.GetString(89334);
            this.fileNameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.fileNameColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103061))));
            this.fileNameColumn.Name = StringPool.GetString(41976);
            this.fileNameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.fileNameColumn.Width = 140;
            // 
            // simulatedColumn
            // 
            this.simulatedColumn.Caption = StringPool.GetString(89523);
            this.simulatedColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.simulatedColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103120))));
            this.simulatedColumn.Name = StringPool.GetString(42131);
            this.simulatedColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.simulatedColumn.Width = 140;
            // 
            // callerColumn
            // 
            this.callerColumn.Caption = StringPool.GetString(49452);
            this.callerColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callerColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103183))));
            this.callerColumn.Name = StringPool.GetString(40144);
            this.callerColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.callerColumn.Width = 86;
            // 
            // methodColumn
            // 
            this.methodColumn.Caption = StringPool.GetString(64748);
            this.methodColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.methodColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103228))));
            this.methodColumn.Name = StringPool.GetString(40370);
            this.methodColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.methodColumn.Width = 86;
            // 
            // callCountColumn
            // 
            this.callCountColumn.Caption = StringPool.GetString(64789);
            this.callCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callCountColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103277))));
            this.callCountColumn.Name = StringPool.GetString(40489);
            this.callCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.callCountColumn.Width = 86;
            // 
            // selfPercentColumn
            // 
            this.selfPercentColumn.Caption = StringPool.GetString(64830);
            this.selfPercentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.selfPercentColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103326))));
            this.selfPercentColumn.Name = StringPool.GetString(40608);
            this.selfPercentColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.selfPercentColumn.Width = 86;
            // 
            // moduleColumn
            // 
            this.moduleColumn.Caption = StringPool.GetString(64871);
            this.moduleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.moduleColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103375))));
            this.moduleColumn.Name = StringPool.GetString(40719);
            this.moduleColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.moduleColumn.Width = 86;
            // 
            // threadColumn
            // 
            this.threadColumn.Caption = StringPool.GetString(64908);
            this.threadColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.threadColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103420))));
            this.threadColumn.Name = StringPool.GetString(40826);
            this.threadColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.threadColumn.Width = 86;
            // 
            // depthColumn
            // 
            this.depthColumn.Caption = StringPool.GetString(64945);
            this.depthColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.depthColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103465))));
            this.depthColumn.Name = StringPool.GetString(40933);
            this.depthColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.depthColumn.Width = 86;
            // 
            // levelColumn
            // 
            this.levelColumn.Active = false;
            this.levelColumn.Caption = StringPool.GetString(49716);
            this.levelColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103510))));
            this.levelColumn.Name = StringPool.GetString(103565);
            this.levelColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // moduleNameColumn
            // 
            this.moduleNameColumn.Caption = StringPool.GetString(103608);
            this.moduleNameColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103669))));
            this.moduleNameColumn.Name = StringPool.GetString(103736);
            this.moduleNameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // parentColumn
            // 
            this.parentColumn.Caption = StringPool.GetString(49775);
            this.parentColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103791))));
            this.parentColumn.Name = StringPool.GetString(103850);
            this.parentColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.parentColumn.Width = 20;
            // 
            // idColumn
            // 
            this.idColumn.Active = false;
            this.idColumn.Caption = StringPool.GetString(40966);
            this.idColumn.Name = StringPool.GetString(40979);
            this.idColumn.Width = 200;
            // 
            // childCountColumn2
            // 
            this.childCountColumn2.Caption = StringPool.GetString(41068);
            this.childCountColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.childCountColumn2.Name = StringPool.GetString(41091);
            // 
            // rulesColumn
            // 
            this.rulesColumn.Caption = StringPool.GetString(97586);
            this.rulesColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.rulesColumn.Name = StringPool.GetString(41214);
            // 
            // inclusiveColumn
            // 
            this.inclusiveColumn.Caption = StringPool.GetString(97644);
            this.inclusiveColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.inclusiveColumn.Name = StringPool.GetString(41337);
            // 
            // childTimeColumn
            // 
            this.childTimeColumn.Caption = StringPool.GetString(41374);
            this.childTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.childTimeColumn.Name = StringPool.GetString(41405);
            this.childTimeColumn.Sortable = false;
            this.childTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // endOffsetColumn
            // 
            this.endOffsetColumn.Caption = StringPool.GetString(103897);
            this.endOffsetColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.endOffsetColumn.Name = StringPool.GetString(41576);
            this.endOffsetColumn.Sortable = false;
            this.endOffsetColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // childCountColumn
            // 
            this.childCountColumn.Caption = StringPool.GetString(103938);
            this.childCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.childCountColumn.Name = StringPool.GetString(41751);
            this.childCountColumn.Sortable = false;
            this.childCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // indexColumn
            // 
            this.indexColumn.Caption = StringPool.GetString(41808);
            this.indexColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.indexColumn.Name = StringPool.GetString(41833);
            this.indexColumn.Sortable = false;
            this.indexColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // differenceColumn
            // 
            this.differenceColumn.Caption = StringPool.GetString(103975);
            this.differenceColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.differenceColumn.Name = StringPool.GetString(104010);
            this.differenceColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.differenceColumn.Width = 86;
            // 
            // rowBinding cells
            // 
            tagCell.Column = this.tagColumn;
            maxTimeCell.Column = this.maxTimeColumn;
            maxTimeCell.Style.ForeColor = System.Drawing.Color.Gray;
            autoSizeCell.Column = this.autoSizeColumn;
            autoSizeCell.Style.ForeColor = System.Drawing.Color.Gray;
            averageTimeCell.Column = this.averageTimeColumn;
            averageTimeCell.Style.ForeColor = System.Drawing.Color.Gray;
            endTimeCell.Column = this.endTimeColumn;
            endTimeCell.Style.ForeColor = System.Drawing.Color.Gray;
            selfTimeCell.Column = this.selfTimeColumn;
            selfTimeCell.Style.ForeColor = System.Drawing.Color.Gray;
            nameCell.Column = this.nameColumn;
            nameCell.Style.ForeColor = System.Drawing.Color.Gray;
            barGraphCell.Column = this.barGraphColumn;
            barGraphCell.Style.ForeColor = System.Drawing.Color.Gray;
            parentCell.Column = this.parentColumn;
            parentCell.Style.ForeColor = System.Drawing.Color.Gray;
            inclusiveTimeCell.Column = this.inclusiveTimeColumn;
            inclusiveTimeCell.Style.ForeColor = System.Drawing.Color.Gray;
            inclusiveTimeCell.Style.HorzAlignment = System.Drawing.StringAlignment.Far;
            fileCell.Column = this.fileColumn;
            fileCell.Style.ForeColor = System.Drawing.Color.Gray;
            exclusiveTimeCell.Column = this.exclusiveTimeColumn;
            exclusiveTimeCell.Style.ForeColor = System.Drawing.Color.Gray;
            callerCell.Column = this.callerColumn;
            callerCell.Style.ForeColor = System.Drawing.Color.Gray;
            methodCell.Column = this.methodColumn;
            methodCell.Style.ForeColor = System.Drawing.Color.Gray;
            callCountCell.Column = this.callCountColumn;
            callCountCell.Style.ForeColor = System.Drawing.Color.Gray;
            selfPercentCell.Column = this.selfPercentColumn;
            selfPercentCell.Style.ForeColor = System.Drawing.Color.Gray;
            moduleCell.Column = this.moduleColumn;
            moduleCell.Style.ForeColor = System.Drawing.Color.Gray;
            threadCell.Column = this.threadColumn;
            threadCell.Style.ForeColor = System.Drawing.Color.Gray;
            depthCell.Column = this.depthColumn;
            depthCell.Style.ForeColor = System.Drawing.Color.Gray;
            idCell.Column = this.idColumn;
            idCell.Style.ForeColor = System.Drawing.Color.Gray;
            differenceCell.Column = this.differenceColumn;
            differenceCell.Style.ForeColor = System.Drawing.Color.Gray;
            graphicsCell.Column = this.graphicsColumn;
            graphicsCell.Style.ForeColor = System.Drawing.Color.Gray;
            levelCell.Column = this.levelColumn;
            levelCell.Style.ForeColor = System.Drawing.Color.Gray;
            // 
            // rowBinding
            // 
            this.rowBinding.CellBindings.Add(tagCell);
            this.rowBinding.CellBindings.Add(maxTimeCell);
            this.rowBinding.CellBindings.Add(autoSizeCell);
            this.rowBinding.CellBindings.Add(averageTimeCell);
            this.rowBinding.CellBindings.Add(endTimeCell);
            this.rowBinding.CellBindings.Add(selfTimeCell);
            this.rowBinding.CellBindings.Add(nameCell);
            this.rowBinding.CellBindings.Add(barGraphCell);
            this.rowBinding.CellBindings.Add(parentCell);
            this.rowBinding.CellBindings.Add(inclusiveTimeCell);
            this.rowBinding.CellBindings.Add(fileCell);
            this.rowBinding.CellBindings.Add(exclusiveTimeCell);
            this.rowBinding.CellBindings.Add(callerCell);
            this.rowBinding.CellBindings.Add(methodCell);
            this.rowBinding.CellBindings.Add(callCountCell);
            this.rowBinding.CellBindings.Add(selfPercentCell);
            this.rowBinding.CellBindings.Add(moduleCell);
            this.rowBinding.CellBindings.Add(threadCell);
            this.rowBinding.CellBindings.Add(depthCell);
            this.rowBinding.CellBindings.Add(idCell);
            this.rowBinding.CellBindings.Add(differenceCell);
            this.rowBinding.CellBindings.Add(graphicsCell);
            this.rowBinding.CellBindings.Add(levelCell);
            this.rowBinding.Name = StringPool.GetString(42535);
            this.rowBinding.Style.ForeColor = System.Drawing.Color.LightGray;
            // 
            // headerRowBinding cells
            // 
            tagSelectedCell.Column = this.tagColumn;
            maxTimeSelectedCell.Column = this.maxTimeColumn;
            maxTimeSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            maxTimeSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            autoSizeSelectedCell.Column = this.autoSizeColumn;
            autoSizeSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            autoSizeSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            selfTimeSelectedCell.Column = this.selfTimeColumn;
            selfTimeSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            selfTimeSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            nameSelectedCell.Column = this.nameColumn;
            nameSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            barGraphSelectedCell.Column = this.barGraphColumn;
            barGraphSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            barGraphSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            parentSelectedCell.Column = this.parentColumn;
            parentSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            parentSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            inclusiveTimeSelectedCell.Column = this.inclusiveTimeColumn;
            inclusiveTimeSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            inclusiveTimeSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            inclusiveTimeSelectedCell.Style.HorzAlignment = System.Drawing.StringAlignment.Far;
            exclusiveTimeSelectedCell.Column = this.exclusiveTimeColumn;
            exclusiveTimeSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            exclusiveTimeSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            fileSelectedCell.Column = this.fileColumn;
            fileSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            fileSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            callerSelectedCell.Column = this.callerColumn;
            callerSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            callerSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            methodSelectedCell.Column = this.methodColumn;
            methodSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            methodSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            callCountSelectedCell.Column = this.callCountColumn;
            callCountSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            callCountSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            selfPercentSelectedCell.Column = this.selfPercentColumn;
            selfPercentSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            selfPercentSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            moduleSelectedCell.Column = this.moduleColumn;
            moduleSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            moduleSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            threadSelectedCell.Column = this.threadColumn;
            threadSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            threadSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            depthSelectedCell.Column = this.depthColumn;
            depthSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            depthSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            idSelectedCell.Column = this.idColumn;
            idSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            idSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            graphicsSelectedCell.Column = this.graphicsColumn;
            graphicsSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            graphicsSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            differenceSelectedCell.Column = this.differenceColumn;
            differenceSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            differenceSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            graphicsSelectedCell2.Column = this.graphicsColumn;
            graphicsSelectedCell2.Style.BackColor = System.Drawing.Color.Yellow;
            graphicsSelectedCell2.Style.ForeColor = System.Drawing.Color.Blue;
            levelSelectedCell.Column = this.levelColumn;
            levelSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            levelSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            ratioSelectedCell.Column = this.ratioColumn;
            ratioSelectedCell.Style.BackColor = System.Drawing.Color.Yellow;
            ratioSelectedCell.Style.ForeColor = System.Drawing.Color.Blue;
            ratioSelectedCell.Style.HorzAlignment = System.Drawing.StringAlignment.Center;
            // 
            // headerRowBinding
            // 
            this.headerRowBinding.CellBindings.Add(tagSelectedCell);
            this.headerRowBinding.CellBindings.Add(maxTimeSelectedCell);
            this.headerRowBinding.CellBindings.Add(autoSizeSelectedCell);
            this.headerRowBinding.CellBindings.Add(selfTimeSelectedCell);
            this.headerRowBinding.CellBindings.Add(nameSelectedCell);
            this.headerRowBinding.CellBindings.Add(barGraphSelectedCell);
            this.headerRowBinding.CellBindings.Add(parentSelectedCell);
            this.headerRowBinding.CellBindings.Add(inclusiveTimeSelectedCell);
            this.headerRowBinding.CellBindings.Add(exclusiveTimeSelectedCell);
            this.headerRowBinding.CellBindings.Add(fileSelectedCell);
            this.headerRowBinding.CellBindings.Add(callerSelectedCell);
            this.headerRowBinding.CellBindings.Add(methodSelectedCell);
            this.headerRowBinding.CellBindings.Add(callCountSelectedCell);
            this.headerRowBinding.CellBindings.Add(selfPercentSelectedCell);
            this.headerRowBinding.CellBindings.Add(moduleSelectedCell);
            this.headerRowBinding.CellBindings.Add(threadSelectedCell);
            this.headerRowBinding.CellBindings.Add(depthSelectedCell);
            this.headerRowBinding.CellBindings.Add(idSelectedCell);
            this.headerRowBinding.CellBindings.Add(graphicsSelectedCell);
            this.headerRowBinding.CellBindings.Add(differenceSelectedCell);
            this.headerRowBinding.CellBindings.Add(graphicsSelectedCell2);
            this.headerRowBinding.CellBindings.Add(levelSelectedCell);
            this.headerRowBinding.CellBindings.Add(ratioSelectedCell);
            this.headerRowBinding.Name = StringPool.GetString(42482);
            this.headerRowBinding.Style.BackColor = System.Drawing.Color.Yellow;
            this.headerRowBinding.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // depthSpinner
            // 
            this.depthSpinner.Location = new System.Drawing.Point(113, 4);
            this.depthSpinner.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.depthSpinner.Name = StringPool.GetString(104045);
            this.depthSpinner.Size = new System.Drawing.Size(59, 20);
            this.depthSpinner.TabIndex = 9;
            this.toolTip.SetToolTip(this.depthSpinner, StringPool.GetString(99118));
            // 
            // CallTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1018, 503);
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.mainMenuStrip);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(533))));
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = StringPool.GetString(104114);
            this.TabText = StringPool.GetString(37412);
            this.Text = StringPool.GetString(37412);
            this.Load += new System.EventHandler(this.UpdateToolbarState);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.columnContextMenu.ResumeLayout(false);
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.treeContextMenu.ResumeLayout(false);
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            this.mainSplitContainer.Panel2.PerformLayout();
            this.mainSplitContainer.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.callstackTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.depthSpinner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            }
        }
}
