/*
 * Builds the window: a hidden merge menu, a call-stack filter above a toolbar and virtual tree,
 * and their columns, bindings and click handlers.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using Pelreza.SpeedTrace.Analysis;
using System.Collections.Generic;
using TAControlLibrary;
using Pelreza.SpeedTrace.TraceProcessing;
using TAControlLibrary.FilterControls;
using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class FunctionView : DockContent, IAnalysisView, ISearchCaller
	{
		/// <summary>
		/// Layout stays suspended, and the tree stays in BeginInit, until every part is set; then
		/// both resume in reverse order at the end.
		/// </summary>
		private void InitializeComponent() {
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
            this.nameColumn = new Infralution.Controls.VirtualTree.Column();
            this.ruleColumn = new Infralution.Controls.VirtualTree.Column();
            this.callCountColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.idColumn = new Infralution.Controls.VirtualTree.Column();
            this.threadNameColumn = new Infralution.Controls.VirtualTree.Column();
            this.depthColumn = new Infralution.Controls.VirtualTree.Column();
            this.descendantsColumn = new Infralution.Controls.VirtualTree.Column();
            this.endTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.callTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.maxTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.cpuColumn = new Infralution.Controls.VirtualTree.Column();
            this.averageColumn = new Infralution.Controls.VirtualTree.Column();
            this.stdDevColumn = new Infralution.Controls.VirtualTree.Column();
            this.inclusiveColumn = new Infralution.Controls.VirtualTree.Column();
            this.exceptionColumn = new Infralution.Controls.VirtualTree.Column();
            this.functionNameColumn = new Infralution.Controls.VirtualTree.Column();
            this.cpuCallsColumn = new Infralution.Controls.VirtualTree.Column();
            this.callCountColumn = new Infralution.Controls.VirtualTree.Column();
            this.threadIdColumn = new Infralution.Controls.VirtualTree.Column();
            this.processColumn = new Infralution.Controls.VirtualTree.Column();
            this.legacyMenuItem = new System.Windows.Forms.MenuItem();
            this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.collapseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.resetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookmarkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findNextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disabledMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eleventhSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.collapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpTopicsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.refreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sixthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.pinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewDetailsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnsContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.debugMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fifthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.showGridMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.twelfthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.findMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ungroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eighthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fourthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.descendingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.seventhSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.searchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fourteenthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.rowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortOrderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thirdSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.lastMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ninthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ascendingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trackMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.levelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eighteenthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.showHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tenthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.sourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.callstackFilter = new TAControlLibrary.FilterControls.CallstackFilter();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.treeView = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
            this.commentColumn = new Infralution.Controls.VirtualTree.Column();
            this.typeColumn = new Infralution.Controls.VirtualTree.Column();
            this.prefixColumn = new Infralution.Controls.VirtualTree.Column();
            this.calleesColumn = new Infralution.Controls.VirtualTree.Column();
            this.exclusiveColumn = new Infralution.Controls.VirtualTree.Column();
            this.cpuExtraColumn = new Infralution.Controls.VirtualTree.Column();
            this.moduleColumn = new Infralution.Controls.VirtualTree.Column();
            this.cpuTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.cpuPercentColumn = new Infralution.Controls.VirtualTree.Column();
            this.countColumn = new Infralution.Controls.VirtualTree.Column();
            this.minTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.compareColumn = new Infralution.Controls.VirtualTree.Column();
            this.percentTotalColumn = new Infralution.Controls.VirtualTree.Column();
            this.maxTimeColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.totalTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.sampleColumn = new Infralution.Controls.VirtualTree.Column();
            this.averageColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.callTreeRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.functionRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripLabel();
            this.filterTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.collapseButton = new System.Windows.Forms.ToolStripButton();
            this.expandButton = new System.Windows.Forms.ToolStripButton();
            this.autoFslButton = new System.Windows.Forms.ToolStripButton();
            this.copyButton = new System.Windows.Forms.ToolStripButton();
            this.fifteenthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.filterButton = new System.Windows.Forms.ToolStripButton();
            this.moreButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.helpButton = new System.Windows.Forms.ToolStripButton();
            this.thirteenthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exportButton = new System.Windows.Forms.ToolStripButton();
            this.nextBookmarkButton = new System.Windows.Forms.ToolStripButton();
            this.previousBookmarkButton = new System.Windows.Forms.ToolStripButton();
            this.backButton = new System.Windows.Forms.ToolStripButton();
            this.forwardButton = new System.Windows.Forms.ToolStripButton();
            this.sixteenthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.zoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.gridButton = new System.Windows.Forms.ToolStripButton();
            this.resetZoomButton = new System.Windows.Forms.ToolStripButton();
            this.seventeenthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.pinButton = new System.Windows.Forms.ToolStripButton();
            this.zoomInButton = new System.Windows.Forms.ToolStripButton();
            this.bookmarkButton = new System.Windows.Forms.ToolStripButton();
            this.closeButton = new System.Windows.Forms.ToolStripButton();
            this.startTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.nineteenthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.searchLabel = new System.Windows.Forms.ToolStripLabel();
            this.searchBox = new System.Windows.Forms.ToolStripTextBox();
            this.pinnedButton = new System.Windows.Forms.ToolStripButton();
            this.mainMenuStrip.SuspendLayout();
            this.columnsContextMenu.SuspendLayout();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeView)).BeginInit();
            this.mainToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // nameColumn
            // 
            this.nameColumn.Caption = null;
            this.nameColumn.CellStyle.BackColor = System.Drawing.Color.LightGray;
            this.nameColumn.CellStyle.BorderColor = System.Drawing.Color.LightGray;
            this.nameColumn.CellStyle.ForeColor = System.Drawing.Color.LightGray;
            this.nameColumn.MinWidth = 18;
            this.nameColumn.Movable = false;
            this.nameColumn.Name = "column_selected";
            this.nameColumn.Pinned = true;
            this.nameColumn.Resizable = false;
            this.nameColumn.Sortable = false;
            this.nameColumn.Width = 18;
            // 
            // ruleColumn
            // 
            this.ruleColumn.Caption = "C/C";
            this.ruleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.ruleColumn.Name = "callerCalleeColumn";
            // 
            // callCountColumn2
            // 
            this.callCountColumn2.Caption = "Name";
            this.callCountColumn2.Name = "name";
            this.callCountColumn2.Width = 400;
            // 
            // idColumn
            // 
            this.idColumn.Caption = "Module";
            this.idColumn.Name = "modName";
            this.idColumn.Width = 400;
            // 
            // threadNameColumn
            // 
            this.threadNameColumn.Caption = "SL";
            this.threadNameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.threadNameColumn.Name = "stubLevel";
            this.threadNameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // depthColumn
            // 
            this.depthColumn.Caption = StringPool.GetString(105109);
            this.depthColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.depthColumn.Name = StringPool.GetString(105150);
            this.depthColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.depthColumn.Width = 120;
            // 
            // descendantsColumn
            // 
            this.descendantsColumn.Active = false;
            this.descendantsColumn.Caption = "Failed Lock Time (ns)*";
            this.descendantsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.descendantsColumn.Image = ((System.Drawing.Image)(resources.GetObject("col_Unused.Image")));
            this.descendantsColumn.Name = "col_Unused";
            this.descendantsColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.descendantsColumn.Width = 86;
            // 
            // endTimeColumn
            // 
            this.endTimeColumn.Caption = "Execution Time (ms)";
            this.endTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.endTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject("col_FunctionExecMs.Image")));
            this.endTimeColumn.Name = "col_FunctionExecMs";
            this.endTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.endTimeColumn.Width = 86;
            // 
            // callTimeColumn
            // 
            this.callTimeColumn.Caption = "Thread ID";
            this.callTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject("threadID.Image")));
            this.callTimeColumn.Name = "col_FunctionThreadId";
            this.callTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.callTimeColumn.Width = 140;
            // 
            // maxTimeColumn
            // 
            this.maxTimeColumn.Active = false;
            this.maxTimeColumn.Caption = "Execution (%)";
            this.maxTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.maxTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject("col_localExecPercent.Image")));
            this.maxTimeColumn.Name = "col_localExecPercent";
            this.maxTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.maxTimeColumn.Width = 140;
            // 
            // cpuColumn
            // 
            this.cpuColumn.Active = false;
            this.cpuColumn.Caption = "Incl. Execution (ms)";
            this.cpuColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.cpuColumn.Image = ((System.Drawing.Image)(resources.GetObject("col_inclExec.Image")));
            this.cpuColumn.Name = "col_inclExec";
            this.cpuColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.cpuColumn.Width = 140;
            // 
            // averageColumn
            // 
            this.averageColumn.Caption = "Incl. Execution (%)";
            this.averageColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.averageColumn.Image = ((System.Drawing.Image)(resources.GetObject("col_inclExecPercent.Image")));
            this.averageColumn.Name = "col_inclExecPercent";
            this.averageColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.averageColumn.Width = 140;
            // 
            // stdDevColumn
            // 
            this.stdDevColumn.Active = false;
            this.stdDevColumn.Caption = "Incl. Virt. Time (ms)";
            this.stdDevColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.stdDevColumn.Image = ((System.Drawing.Image)(resources.GetObject("col_inclVTExec.Image")));
            this.stdDevColumn.Name = "col_inclVTExec";
            this.stdDevColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.stdDevColumn.Width = 140;
            // 
            // inclusiveColumn
            // 
            this.inclusiveColumn.Active = false;
            this.inclusiveColumn.Caption = "Incl. Virt. Time (%)";
            this.inclusiveColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.inclusiveColumn.Image = ((System.Drawing.Image)(resources.GetObject("col_inclVTExecPercent.Image")));
            this.inclusiveColumn.Name = "col_inclVTExecPercent";
            this.inclusiveColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.inclusiveColumn.Width = 140;
            // 
            // exceptionColumn
            // 
            this.exceptionColumn.Caption = "Incl. Real Time (ms)";
            this.exceptionColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.exceptionColumn.Image = ((System.Drawing.Image)(resources.GetObject("col_inclRTExec.Image")));
            this.exceptionColumn.Name = "col_inclRTExec";
            this.exceptionColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.exceptionColumn.Width = 140;
            // 
            // functionNameColumn
            // 
            this.functionNameColumn.Active = false;
            this.functionNameColumn.Caption = "#Call";
            this.functionNameColumn.Name = "col_NrCall";
            this.functionNameColumn.Width = 200;
            // 
            // cpuCallsColumn
            // 
            this.cpuCallsColumn.Caption = "Wall Time (ms)";
            this.cpuCallsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.cpuCallsColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(105207))));
            this.cpuCallsColumn.Name = "col_WallTime";
            this.cpuCallsColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.cpuCallsColumn.Width = 30;
            // 
            // callCountColumn
            // 
            this.callCountColumn.Caption = "File";
            this.callCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.callCountColumn.Image = ((System.Drawing.Image)(resources.GetObject("col_SrcFileName.Image")));
            this.callCountColumn.Name = "fileName";
            this.callCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.callCountColumn.Width = 30;
            // 
            // threadIdColumn
            // 
            this.threadIdColumn.Active = false;
            this.threadIdColumn.Caption = "LineNr";
            this.threadIdColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.threadIdColumn.Name = "lineNr";
            this.threadIdColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.threadIdColumn.Width = 140;
            // 
            // processColumn
            // 
            this.processColumn.Active = false;
            this.processColumn.Caption = "Incl. I/O Time (ms)";
            this.processColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.processColumn.Name = "col_inclIO";
            this.processColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // legacyMenuItem
            // 
            this.legacyMenuItem.Index = -1;
            this.legacyMenuItem.Text = "";
            // 
            // treeContextMenu
            // 
            this.treeContextMenu.Name = "contextMenuStrip1";
            this.treeContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // collapseAllMenuItem
            // 
            this.collapseAllMenuItem.Name = StringPool.GetString(83911);
            this.collapseAllMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetMenuItem,
            this.linkMenuItem,
            this.pinMenuItem});
            this.mainMenuStrip.Location = new System.Drawing.Point(3, 3);
            this.mainMenuStrip.Name = "menuStrip1";
            this.mainMenuStrip.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
            this.mainMenuStrip.Size = new System.Drawing.Size(989, 24);
            this.mainMenuStrip.TabIndex = 22;
            this.mainMenuStrip.Text = "menuStrip1";
            this.mainMenuStrip.Visible = false;
            // 
            // resetMenuItem
            // 
            this.resetMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bookmarkMenuItem,
            this.findNextMenuItem,
            this.disabledMenuItem,
            this.eleventhSeparator,
            this.collapseMenuItem});
            this.resetMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.resetMenuItem.MergeIndex = 1;
            this.resetMenuItem.Name = "findToolStripMenuItem";
            this.resetMenuItem.Size = new System.Drawing.Size(39, 20);
            this.resetMenuItem.Text = "&Find";
            // 
            // bookmarkMenuItem
            // 
            this.bookmarkMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SearchFunction;
            this.bookmarkMenuItem.Name = "findInFunctionViewToolStripMenuItem";
            this.bookmarkMenuItem.ShortcutKeyDisplayString = "";
            this.bookmarkMenuItem.Size = new System.Drawing.Size(246, 22);
            this.bookmarkMenuItem.Text = "Find in Function View";
            this.bookmarkMenuItem.Click += new System.EventHandler(this.OnShowSearchClick);
            // 
            // findNextMenuItem
            // 
            this.findNextMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FindNext;
            this.findNextMenuItem.Name = "findNextToolStripMenuItem";
            this.findNextMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.findNextMenuItem.Size = new System.Drawing.Size(246, 22);
            this.findNextMenuItem.Text = "Find Next";
            this.findNextMenuItem.Click += new System.EventHandler(this.OnFindNextClick);
            // 
            // disabledMenuItem
            // 
            this.disabledMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FindPrevious;
            this.disabledMenuItem.Name = "findPrevToolStripMenuItem";
            this.disabledMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.Shift;
            this.disabledMenuItem.Size = new System.Drawing.Size(246, 22);
            this.disabledMenuItem.Text = "Find Previous";
            this.disabledMenuItem.Click += new System.EventHandler(this.OnFindPreviousClick);
            // 
            // eleventhSeparator
            // 
            this.eleventhSeparator.Name = "toolStripSeparator5";
            this.eleventhSeparator.Size = new System.Drawing.Size(243, 6);
            // 
            // collapseMenuItem
            // 
            this.collapseMenuItem.Name = "selectToolStripMenuItem";
            this.collapseMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.X)));
            this.collapseMenuItem.Size = new System.Drawing.Size(246, 22);
            this.collapseMenuItem.Text = "Select in Call stack view";
            this.collapseMenuItem.Click += new System.EventHandler(this.OnFindAllExceptionsClicked);
            // 
            // linkMenuItem
            // 
            this.linkMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printMenuItem,
            this.sixthSeparator});
            this.linkMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.linkMenuItem.MergeIndex = 2;
            this.linkMenuItem.Name = StringPool.GetString(55231);
            this.linkMenuItem.Size = new System.Drawing.Size(44, 20);
            this.linkMenuItem.Text = StringPool.GetString(55274);
            this.linkMenuItem.Click += new System.EventHandler(this.OnFirstTicksUpdate);
            // 
            // printMenuItem
            // 
            this.printMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpTopicsMenuItem,
            this.sortMenuItem,
            this.firstSeparator,
            this.refreshMenuItem});
            this.printMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.printMenuItem.MergeIndex = 0;
            this.printMenuItem.Name = "excludesToolStripMenuItem";
            this.printMenuItem.Size = new System.Drawing.Size(126, 22);
            this.printMenuItem.Text = "Exclude/Include";
            // 
            // helpTopicsMenuItem
            // 
            this.helpTopicsMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CustomizeFilterColumns;
            this.helpTopicsMenuItem.Name = "allExclusionsToolStripMenuItem";
            this.helpTopicsMenuItem.Size = new System.Drawing.Size(210, 22);
            this.helpTopicsMenuItem.Text = "Manage call stack filters";
            this.helpTopicsMenuItem.Click += new System.EventHandler(this.OnFilterColumnCustomizeClicked);
            // 
            // sortMenuItem
            // 
            this.sortMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CustomizeDataColumn;
            this.sortMenuItem.Name = "excludeSelectionToolStripMenuItem";
            this.sortMenuItem.Size = new System.Drawing.Size(210, 22);
            this.sortMenuItem.Text = "Exclude selection";
            this.sortMenuItem.Click += new System.EventHandler(this.OnColumnCustomizeClicked);
            // 
            // firstSeparator
            // 
            this.firstSeparator.Name = StringPool.GetString(2584);
            this.firstSeparator.Size = new System.Drawing.Size(207, 6);
            // 
            // refreshMenuItem
            // 
            this.refreshMenuItem.Name = "resettodefaultsToolStripMenuItem";
            this.refreshMenuItem.Size = new System.Drawing.Size(210, 22);
            this.refreshMenuItem.Text = "Reset to defaults";
            this.refreshMenuItem.Click += new System.EventHandler(this.OnLoadDefaultSettingsClicked);
            // 
            // sixthSeparator
            // 
            this.sixthSeparator.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.sixthSeparator.MergeIndex = 1;
            this.sixthSeparator.Name = StringPool.GetString(2034);
            this.sixthSeparator.Size = new System.Drawing.Size(123, 6);
            // 
            // pinMenuItem
            // 
            this.pinMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewDetailsMenuItem});
            this.pinMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.pinMenuItem.MergeIndex = 3;
            this.pinMenuItem.Name = StringPool.GetString(84671);
            this.pinMenuItem.Size = new System.Drawing.Size(48, 20);
            this.pinMenuItem.Text = StringPool.GetString(59477);
            this.pinMenuItem.Click += new System.EventHandler(this.OnSecondTicksUpdate);
            // 
            // viewDetailsMenuItem
            // 
            this.viewDetailsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsMenuItem});
            this.viewDetailsMenuItem.MergeIndex = 0;
            this.viewDetailsMenuItem.Name = "showHelpToolStripMenuItem";
            this.viewDetailsMenuItem.Size = new System.Drawing.Size(159, 22);
            this.viewDetailsMenuItem.Text = "Show help";
            this.viewDetailsMenuItem.Visible = false;
            // 
            // optionsMenuItem
            // 
            this.optionsMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(105640))));
            this.optionsMenuItem.Name = StringPool.GetString(100381);
            this.optionsMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.T)));
            this.optionsMenuItem.Size = new System.Drawing.Size(232, 22);
            this.optionsMenuItem.Text = StringPool.GetString(100440);
            this.optionsMenuItem.Click += new System.EventHandler(this.OnShowByThreadToggled);
            // 
            // columnsContextMenu
            // 
            this.columnsContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.debugMenuItem,
            this.twelfthSeparator,
            this.findMenuItem,
            this.columnsMenuItem,
            this.seventhSeparator,
            this.searchMenuItem,
            this.fourteenthSeparator,
            this.rowMenuItem,
            this.ninthSeparator,
            this.ascendingMenuItem,
            this.eighteenthSeparator,
            this.showHelpMenuItem,
            this.helpMenuItem,
            this.tenthSeparator,
            this.sourceMenuItem});
            this.columnsContextMenu.Name = StringPool.GetString(105711);
            this.columnsContextMenu.Size = new System.Drawing.Size(215, 260);
            this.columnsContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.UpdateMenuState);
            // 
            // debugMenuItem
            // 
            this.debugMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewMenuItem,
            this.exportMenuItem,
            this.filterMenuItem,
            this.fifthSeparator,
            this.showGridMenuItem});
            this.debugMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.AddFilter;
            this.debugMenuItem.Name = "viewToolStripMenuItem";
            this.debugMenuItem.Size = new System.Drawing.Size(214, 22);
            this.debugMenuItem.Text = "C#";
            // 
            // viewMenuItem
            // 
            this.viewMenuItem.Name = "addSelectionToExcludeToolStripMenuItem";
            this.viewMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.E)));
            this.viewMenuItem.Size = new System.Drawing.Size(279, 22);
            this.viewMenuItem.Text = "Add Functions to Exclude-Filter";
            this.viewMenuItem.Click += new System.EventHandler(this.addSelectionToExcludeToolStripMenuItem_Click);
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.Name = "addSelectionToIncludeToolStripMenuItem";
            this.exportMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.I)));
            this.exportMenuItem.Size = new System.Drawing.Size(279, 22);
            this.exportMenuItem.Text = "Add Functions to Include-Filter";
            this.exportMenuItem.Click += new System.EventHandler(this.addSelectionToIncludeToolStripMenuItem_Click);
            // 
            // filterMenuItem
            // 
            this.filterMenuItem.Name = "callstackFiltersMenuItem";
            this.filterMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.filterMenuItem.Size = new System.Drawing.Size(279, 22);
            this.filterMenuItem.Text = "Call-Stack Filters";
            this.filterMenuItem.Click += new System.EventHandler(this.OnExpandAllClicked);
            // 
            // fifthSeparator
            // 
            this.fifthSeparator.Name = "toolStripSeparator8";
            this.fifthSeparator.Size = new System.Drawing.Size(276, 6);
            // 
            // showGridMenuItem
            // 
            this.showGridMenuItem.Name = "buttonMenu2_Selected";
            this.showGridMenuItem.Size = new System.Drawing.Size(279, 22);
            this.showGridMenuItem.Text = "Update Call-Stack view";
            this.showGridMenuItem.Click += new System.EventHandler(this.OnSetTotalTimeRangeClick);
            // 
            // twelfthSeparator
            // 
            this.twelfthSeparator.Name = StringPool.GetString(102160);
            this.twelfthSeparator.Size = new System.Drawing.Size(211, 6);
            // 
            // findMenuItem
            // 
            this.findMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllMenuItem,
            this.secondSeparator,
            this.copyMenuItem,
            this.expandMenuItem});
            this.findMenuItem.Name = StringPool.GetString(21039);
            this.findMenuItem.Size = new System.Drawing.Size(214, 22);
            this.findMenuItem.Text = StringPool.GetString(76594);
            // 
            // selectAllMenuItem
            // 
            this.selectAllMenuItem.Name = StringPool.GetString(94150);
            this.selectAllMenuItem.Size = new System.Drawing.Size(273, 22);
            this.selectAllMenuItem.Text = StringPool.GetString(94209);
            this.selectAllMenuItem.Click += new System.EventHandler(this.CopyNameToClipboard);
            // 
            // secondSeparator
            // 
            this.secondSeparator.Name = StringPool.GetString(93792);
            this.secondSeparator.Size = new System.Drawing.Size(270, 6);
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Name = "copyToolStripMenuItem1";
            this.copyMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyMenuItem.Size = new System.Drawing.Size(273, 22);
            this.copyMenuItem.Text = "Copy to Clipboard";
            this.copyMenuItem.Click += new System.EventHandler(this.CopyTreeToClipboard);
            // 
            // expandMenuItem
            // 
            this.expandMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.expandMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.expandMenuItem.Size = new System.Drawing.Size(273, 22);
            this.expandMenuItem.Text = "Copy bm-infos ato Clipboard";
            this.expandMenuItem.Click += new System.EventHandler(this.SaveTreeToFile);
            // 
            // columnsMenuItem
            // 
            this.columnsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.ungroupMenuItem,
            this.expandAllMenuItem,
            this.eighthSeparator,
            this.editMenuItem,
            this.groupMenuItem,
            this.fourthSeparator,
            this.descendingMenuItem});
            this.columnsMenuItem.Name = "addBookmarkToolStripMenuItem";
            this.columnsMenuItem.Size = new System.Drawing.Size(214, 22);
            this.columnsMenuItem.Text = "Marker";
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.bookmark;
            this.fileMenuItem.Name = "bookmarkToolStripMenuItem";
            this.fileMenuItem.Size = new System.Drawing.Size(227, 22);
            this.fileMenuItem.Text = "Add bookmark";
            this.fileMenuItem.Click += new System.EventHandler(this.OnAddBookmarksClick);
            // 
            // ungroupMenuItem
            // 
            this.ungroupMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RemoveBookmark;
            this.ungroupMenuItem.Name = "removeBookmarkToolStripMenuItem";
            this.ungroupMenuItem.Size = new System.Drawing.Size(227, 22);
            this.ungroupMenuItem.Text = "Remove Markers";
            this.ungroupMenuItem.Click += new System.EventHandler(this.OnRemoveBookmarksClick);
            // 
            // expandAllMenuItem
            // 
            this.expandAllMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Clear;
            this.expandAllMenuItem.Name = "clearBookmarksToolStripMenuItem";
            this.expandAllMenuItem.Size = new System.Drawing.Size(227, 22);
            this.expandAllMenuItem.Text = "Clear Markers";
            this.expandAllMenuItem.Click += new System.EventHandler(this.OnClearBookmarksClick);
            this.expandAllMenuItem.Click += new System.EventHandler(this.OnRefreshFromMenuClicked);
            // 
            // eighthSeparator
            // 
            this.eighthSeparator.Name = "toolStripSeparator3";
            this.eighthSeparator.Size = new System.Drawing.Size(224, 6);
            // 
            // editMenuItem
            // 
            this.editMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Forward;
            this.editMenuItem.Name = "nextBookmarkToolStripMenuItem";
            this.editMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.editMenuItem.Size = new System.Drawing.Size(227, 22);
            this.editMenuItem.Text = "Next Marker";
            this.editMenuItem.Click += new System.EventHandler(this.OnNextBookmarkClick);
            // 
            // groupMenuItem
            // 
            this.groupMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Backward;
            this.groupMenuItem.Name = "prevBookmarkToolStripMenuItem";
            this.groupMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Shift)));
            this.groupMenuItem.Size = new System.Drawing.Size(227, 22);
            this.groupMenuItem.Text = "Previous Marker";
            this.groupMenuItem.Click += new System.EventHandler(this.OnPreviousBookmarkClick);
            // 
            // fourthSeparator
            // 
            this.fourthSeparator.Name = StringPool.GetString(93909);
            this.fourthSeparator.Size = new System.Drawing.Size(224, 6);
            // 
            // descendingMenuItem
            // 
            this.descendingMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.comment1;
            this.descendingMenuItem.Name = "addCommentToToolStripMenuItem";
            this.descendingMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.descendingMenuItem.Size = new System.Drawing.Size(227, 22);
            this.descendingMenuItem.Text = "Add comment";
            this.descendingMenuItem.Click += new System.EventHandler(this.OnBeginEditClicked);
            // 
            // seventhSeparator
            // 
            this.seventhSeparator.Name = "toolStripSeparator9";
            this.seventhSeparator.Size = new System.Drawing.Size(211, 6);
            // 
            // searchMenuItem
            // 
            this.searchMenuItem.Name = StringPool.GetString(42305);
            this.searchMenuItem.Size = new System.Drawing.Size(214, 22);
            this.searchMenuItem.Text = StringPool.GetString(42382);
            this.searchMenuItem.Click += new System.EventHandler(this.ShowSelectionStatistics);
            // 
            // fourteenthSeparator
            // 
            this.fourteenthSeparator.Name = "toolStripSeparator10";
            this.fourteenthSeparator.Size = new System.Drawing.Size(211, 6);
            // 
            // rowMenuItem
            // 
            this.rowMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sortOrderMenuItem,
            this.thirdSeparator,
            this.lastMenuItem});
            this.rowMenuItem.Name = StringPool.GetString(105768);
            this.rowMenuItem.Size = new System.Drawing.Size(214, 22);
            this.rowMenuItem.Text = StringPool.GetString(15568);
            // 
            // sortOrderMenuItem
            // 
            this.sortOrderMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
            this.sortOrderMenuItem.Name = StringPool.GetString(105849);
            this.sortOrderMenuItem.Size = new System.Drawing.Size(378, 22);
            this.sortOrderMenuItem.Text = StringPool.GetString(105940);
            this.sortOrderMenuItem.Click += new System.EventHandler(this.OnCopyMethodIdClicked);
            // 
            // thirdSeparator
            // 
            this.thirdSeparator.Name = StringPool.GetString(93870);
            this.thirdSeparator.Size = new System.Drawing.Size(375, 6);
            // 
            // lastMenuItem
            // 
            this.lastMenuItem.Name = StringPool.GetString(106011);
            this.lastMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.M)));
            this.lastMenuItem.Size = new System.Drawing.Size(378, 22);
            this.lastMenuItem.Text = StringPool.GetString(106074);
            this.lastMenuItem.Click += new System.EventHandler(this.SimulateOptimizationForNode);
            // 
            // ninthSeparator
            // 
            this.ninthSeparator.Name = StringPool.GetString(67541);
            this.ninthSeparator.Size = new System.Drawing.Size(211, 6);
            // 
            // ascendingMenuItem
            // 
            this.ascendingMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trackMenuItem,
            this.closeMenuItem,
            this.levelMenuItem});
            this.ascendingMenuItem.Name = StringPool.GetString(106161);
            this.ascendingMenuItem.Size = new System.Drawing.Size(214, 22);
            this.ascendingMenuItem.Text = StringPool.GetString(86242);
            // 
            // trackMenuItem
            // 
            this.trackMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Caller_Callee;
            this.trackMenuItem.Name = StringPool.GetString(106216);
            this.trackMenuItem.Size = new System.Drawing.Size(181, 22);
            this.trackMenuItem.Text = StringPool.GetString(106283);
            this.trackMenuItem.Click += new System.EventHandler(this.OnSearchMenuClicked);
            // 
            // closeMenuItem
            // 
            this.closeMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
            this.closeMenuItem.Name = StringPool.GetString(86413);
            this.closeMenuItem.Size = new System.Drawing.Size(181, 22);
            this.closeMenuItem.Text = StringPool.GetString(106322);
            this.closeMenuItem.Click += new System.EventHandler(this.OnFindMenuClicked);
            // 
            // levelMenuItem
            // 
            this.levelMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
            this.levelMenuItem.Name = StringPool.GetString(86537);
            this.levelMenuItem.Size = new System.Drawing.Size(181, 22);
            this.levelMenuItem.Text = StringPool.GetString(106365);
            this.levelMenuItem.Click += new System.EventHandler(this.OnSearchCommand);
            // 
            // eighteenthSeparator
            // 
            this.eighteenthSeparator.Name = StringPool.GetString(70162);
            this.eighteenthSeparator.Size = new System.Drawing.Size(211, 6);
            // 
            // showHelpMenuItem
            // 
            this.showHelpMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ExpandAll;
            this.showHelpMenuItem.Name = StringPool.GetString(67726);
            this.showHelpMenuItem.Size = new System.Drawing.Size(214, 22);
            this.showHelpMenuItem.Text = StringPool.GetString(67795);
            this.showHelpMenuItem.Click += new System.EventHandler(this.ExpandSelectedRows);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CollapseAll4;
            this.helpMenuItem.Name = StringPool.GetString(67836);
            this.helpMenuItem.Size = new System.Drawing.Size(214, 22);
            this.helpMenuItem.Text = StringPool.GetString(67909);
            this.helpMenuItem.Click += new System.EventHandler(this.CollapseSelectedRows);
            // 
            // tenthSeparator
            // 
            this.tenthSeparator.Name = StringPool.GetString(85586);
            this.tenthSeparator.Size = new System.Drawing.Size(211, 6);
            // 
            // sourceMenuItem
            // 
            this.sourceMenuItem.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ViewSourceCode;
            this.sourceMenuItem.Name = StringPool.GetString(86708);
            this.sourceMenuItem.Size = new System.Drawing.Size(214, 22);
            this.sourceMenuItem.Text = StringPool.GetString(106402);
            this.sourceMenuItem.Click += new System.EventHandler(this.ShowSourceView);
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.mainSplitContainer.Name = "splitContainer1";
            this.mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.Controls.Add(this.callstackFilter);
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.Controls.Add(this.toolStripContainer);
            this.mainSplitContainer.Size = new System.Drawing.Size(1630, 568);
            this.mainSplitContainer.SplitterDistance = 300;
            this.mainSplitContainer.TabIndex = 22;
            // 
            // callstackFilter
            // 
            this.callstackFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.callstackFilter.Location = new System.Drawing.Point(0, 0);
            this.callstackFilter.Name = "callstackFilter1";
            this.callstackFilter.Size = new System.Drawing.Size(1628, 298);
            this.callstackFilter.TabIndex = 0;
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.treeView);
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
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.mainToolStrip);
            // 
            // treeView
            // 
            this.treeView.AllowAutoScrollMainColumn = false;
            this.treeView.CellDataHandler = null;
            this.treeView.ColumnCustomizeFormTitle = "";
            this.treeView.Columns.Add(this.nameColumn);
            this.treeView.Columns.Add(this.commentColumn);
            this.treeView.Columns.Add(this.ruleColumn);
            this.treeView.Columns.Add(this.idColumn);
            this.treeView.Columns.Add(this.typeColumn);
            this.treeView.Columns.Add(this.prefixColumn);
            this.treeView.Columns.Add(this.callCountColumn2);
            this.treeView.Columns.Add(this.processColumn);
            this.treeView.Columns.Add(this.threadNameColumn);
            this.treeView.Columns.Add(this.endTimeColumn);
            this.treeView.Columns.Add(this.cpuCallsColumn);
            this.treeView.Columns.Add(this.descendantsColumn);
            this.treeView.Columns.Add(this.maxTimeColumn);
            this.treeView.Columns.Add(this.cpuColumn);
            this.treeView.Columns.Add(this.averageColumn);
            this.treeView.Columns.Add(this.callTimeColumn);
            this.treeView.Columns.Add(this.stdDevColumn);
            this.treeView.Columns.Add(this.inclusiveColumn);
            this.treeView.Columns.Add(this.exceptionColumn);
            this.treeView.Columns.Add(this.callCountColumn);
            this.treeView.Columns.Add(this.calleesColumn);
            this.treeView.Columns.Add(this.exclusiveColumn);
            this.treeView.Columns.Add(this.cpuExtraColumn);
            this.treeView.Columns.Add(this.moduleColumn);
            this.treeView.Columns.Add(this.cpuTimeColumn);
            this.treeView.Columns.Add(this.cpuPercentColumn);
            this.treeView.Columns.Add(this.threadIdColumn);
            this.treeView.Columns.Add(this.depthColumn);
            this.treeView.Columns.Add(this.functionNameColumn);
            this.treeView.Columns.Add(this.countColumn);
            this.treeView.Columns.Add(this.minTimeColumn);
            this.treeView.Columns.Add(this.compareColumn);
            this.treeView.Columns.Add(this.percentTotalColumn);
            this.treeView.Columns.Add(this.maxTimeColumn2);
            this.treeView.Columns.Add(this.totalTimeColumn);
            this.treeView.Columns.Add(this.sampleColumn);
            this.treeView.Columns.Add(this.averageColumn2);
            this.treeView.ContextMenuResetToDefaultsEnabled = true;
            this.treeView.ContextMenuStrip = this.columnsContextMenu;
            this.treeView.DefaultRowStyle = null;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.EnableIndentIndication = false;
            this.treeView.ExpandOnDoubleClick = false;
            this.treeView.HighlightText = null;
            this.treeView.IsHighlightingActive = true;
            this.treeView.KeepSelection = true;
            this.treeView.Location = new System.Drawing.Point(6, 6);
            this.treeView.MainColumn = this.callCountColumn2;
            this.treeView.Margin = new System.Windows.Forms.Padding(2);
            this.treeView.MinLevel = 0;
            this.treeView.Name = "vtView";
            this.treeView.RowBindings.Add(this.callTreeRowBinding);
            this.treeView.RowBindings.Add(this.functionRowBinding);
            this.treeView.RowEvenStyleBackup = null;
            this.treeView.RowOddStyleBackup = null;
            this.treeView.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.treeView.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeView.RowStyle.BackColor = System.Drawing.Color.White;
            this.treeView.ShowIndentIndication = false;
            this.treeView.ShowRootRow = false;
            this.treeView.Size = new System.Drawing.Size(1616, 225);
            this.treeView.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Default;
            this.treeView.TabIndex = 0;
            this.treeView.TurnOffIndentationIndication = false;
            this.treeView.UseHierachicSelection = true;
            // 
            // commentColumn
            // 
            this.commentColumn.Active = false;
            this.commentColumn.Caption = "Sample Count[%]";
            this.commentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.commentColumn.Name = "column_sampleCount";
            this.commentColumn.Sortable = false;
            // 
            // typeColumn
            // 
            this.typeColumn.Caption = "Samples (%)";
            this.typeColumn.Name = "column_samleCountPercent";
            this.typeColumn.Width = 400;
            // 
            // prefixColumn
            // 
            this.prefixColumn.Caption = "Usr Samples[#]";
            this.prefixColumn.Name = "column_usrSampleCount";
            this.prefixColumn.Width = 18;
            // 
            // calleesColumn
            // 
            this.calleesColumn.Caption = StringPool.GetString(106452);
            this.calleesColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.calleesColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(106507))));
            this.calleesColumn.Name = StringPool.GetString(106566);
            this.calleesColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.calleesColumn.Width = 30;
            // 
            // exclusiveColumn
            // 
            this.exclusiveColumn.Caption = StringPool.GetString(102637);
            this.exclusiveColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.exclusiveColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(102696))));
            this.exclusiveColumn.Name = StringPool.GetString(102759);
            this.exclusiveColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.exclusiveColumn.Width = 30;
            // 
            // cpuExtraColumn
            // 
            this.cpuExtraColumn.Caption = StringPool.GetString(102918);
            this.cpuExtraColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.cpuExtraColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(102955))));
            this.cpuExtraColumn.Name = StringPool.GetString(40031);
            this.cpuExtraColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.cpuExtraColumn.Width = 140;
            // 
            // moduleColumn
            // 
            this.moduleColumn.Caption = StringPool.GetString(49489);
            this.moduleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.moduleColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103010))));
            this.moduleColumn.Name = StringPool.GetString(40249);
            this.moduleColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.moduleColumn.Width = 140;
            // 
            // cpuTimeColumn
            // 
            this.cpuTimeColumn.Caption = StringPool.GetString(89334);
            this.cpuTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.cpuTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103061))));
            this.cpuTimeColumn.Name = StringPool.GetString(41976);
            this.cpuTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.cpuTimeColumn.Width = 140;
            // 
            // cpuPercentColumn
            // 
            this.cpuPercentColumn.Caption = StringPool.GetString(89523);
            this.cpuPercentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.cpuPercentColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(103120))));
            this.cpuPercentColumn.Name = StringPool.GetString(42131);
            this.cpuPercentColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.cpuPercentColumn.Width = 140;
            // 
            // countColumn
            // 
            this.countColumn.Caption = "Usr Samples[%]";
            this.countColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.countColumn.Name = "column_usrSamplePercentage";
            // 
            // minTimeColumn
            // 
            this.minTimeColumn.Caption = "Krnl Samples[#]";
            this.minTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.minTimeColumn.Name = "column_krnlSampleCount";
            // 
            // compareColumn
            // 
            this.compareColumn.Caption = StringPool.GetString(97644);
            this.compareColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.compareColumn.Name = StringPool.GetString(41337);
            // 
            // percentTotalColumn
            // 
            this.percentTotalColumn.Caption = "Krnl Samples[%]";
            this.percentTotalColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.percentTotalColumn.Name = "column_krnlSampelPercentage";
            this.percentTotalColumn.Sortable = false;
            // 
            // maxTimeColumn2
            // 
            this.maxTimeColumn2.Caption = "Min Marker time(ms)";
            this.maxTimeColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.maxTimeColumn2.Name = "column_minPredefinedEventTime";
            this.maxTimeColumn2.Sortable = false;
            // 
            // totalTimeColumn
            // 
            this.totalTimeColumn.Caption = "Max Marker time(ms)";
            this.totalTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.totalTimeColumn.Name = "column_maxPredefinedEventTime";
            this.totalTimeColumn.Sortable = false;
            // 
            // sampleColumn
            // 
            this.sampleColumn.Active = false;
            this.sampleColumn.Caption = "Sample Count Stem [#]";
            this.sampleColumn.Name = "column_uniqueSampleCount";
            this.sampleColumn.Sortable = false;
            // 
            // averageColumn2
            // 
            this.averageColumn2.Active = false;
            this.averageColumn2.Caption = "Usr Samples Stem[#]*";
            this.averageColumn2.Name = "column_uniqueUsrSampleCount";
            // 
            // callTreeRowBinding
            // 
            this.callTreeRowBinding.Name = "ImageListRow";
            this.callTreeRowBinding.Style.BackColor = System.Drawing.Color.LightGray;
            objectCellBinding1.Column = this.nameColumn;
            objectCellBinding1.Style.BackColor = System.Drawing.Color.LightGray;
            objectCellBinding1.Style.BorderColor = System.Drawing.Color.LightGray;
            objectCellBinding1.Style.ForeColor = System.Drawing.Color.LightGray;
            objectCellBinding2.Column = this.ruleColumn;
            objectCellBinding2.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding2.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding3.Column = this.callCountColumn2;
            objectCellBinding3.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding3.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding4.Column = this.idColumn;
            objectCellBinding4.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding4.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding5.Column = this.idColumn;
            objectCellBinding5.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding5.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding6.Column = this.threadNameColumn;
            objectCellBinding6.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding6.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding7.Column = this.depthColumn;
            objectCellBinding7.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding7.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding8.Column = this.descendantsColumn;
            objectCellBinding8.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding8.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding9.Column = this.endTimeColumn;
            objectCellBinding9.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding9.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding10.Column = this.callTimeColumn;
            objectCellBinding10.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding10.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding11.Column = this.maxTimeColumn;
            objectCellBinding11.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding11.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding12.Column = this.cpuColumn;
            objectCellBinding12.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding12.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding13.Column = this.averageColumn;
            objectCellBinding13.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding13.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding14.Column = this.stdDevColumn;
            objectCellBinding14.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding14.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding15.Column = this.inclusiveColumn;
            objectCellBinding15.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding15.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding16.Column = this.exceptionColumn;
            objectCellBinding16.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding16.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding17.Column = this.functionNameColumn;
            objectCellBinding17.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding17.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding18.Column = this.cpuCallsColumn;
            objectCellBinding19.Column = this.callCountColumn;
            objectCellBinding20.Column = this.threadIdColumn;
            objectCellBinding20.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding20.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // functionRowBinding
            // 
            this.functionRowBinding.CellBindings.AddRange(new Infralution.Controls.VirtualTree.CellBinding[] {
            objectCellBinding1,
            objectCellBinding2,
            objectCellBinding3,
            objectCellBinding4,
            objectCellBinding5,
            objectCellBinding6,
            objectCellBinding7,
            objectCellBinding8,
            objectCellBinding9,
            objectCellBinding10,
            objectCellBinding11,
            objectCellBinding12,
            objectCellBinding13,
            objectCellBinding14,
            objectCellBinding15,
            objectCellBinding16,
            objectCellBinding17,
            objectCellBinding18,
            objectCellBinding19,
            objectCellBinding20});
            this.functionRowBinding.Name = "rowCallerCalleeBinding";
            this.functionRowBinding.Style.BackColor = System.Drawing.Color.Yellow;
            this.functionRowBinding.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mainToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.filterTextBox,
            this.collapseButton,
            this.expandButton,
            this.autoFslButton,
            this.copyButton,
            this.fifteenthSeparator,
            this.filterButton,
            this.moreButton,
            this.helpButton,
            this.thirteenthSeparator,
            this.exportButton,
            this.nextBookmarkButton,
            this.previousBookmarkButton,
            this.backButton,
            this.forwardButton,
            this.sixteenthSeparator,
            this.zoomOutButton,
            this.gridButton,
            this.resetZoomButton,
            this.seventeenthSeparator,
            this.pinButton,
            this.zoomInButton,
            this.bookmarkButton,
            this.closeButton,
            this.searchLabel,
            this.searchBox,
            this.nineteenthSeparator,
            this.pinnedButton});
            this.mainToolStrip.Location = new System.Drawing.Point(3, 0);
            this.mainToolStrip.Name = "toolStrip1";
            this.mainToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.mainToolStrip.Size = new System.Drawing.Size(1430, 25);
            this.mainToolStrip.TabIndex = 21;
            this.mainToolStrip.Text = "toolStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "lablePattern";
            this.statusLabel.Size = new System.Drawing.Size(36, 22);
            this.statusLabel.Text = "Filter:";
            // 
            // filterTextBox
            // 
            this.filterTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.filterTextBox.Name = "fnFilterBox";
            this.filterTextBox.Size = new System.Drawing.Size(250, 25);
            this.filterTextBox.TextChanged += new System.EventHandler(this.OnSearchTextChanged);
            // 
            // collapseButton
            // 
            this.collapseButton.CheckOnClick = true;
            this.collapseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.collapseButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Search;
            this.collapseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.collapseButton.Name = "filterBtn";
            this.collapseButton.Size = new System.Drawing.Size(23, 22);
            this.collapseButton.Text = "Filter";
            this.collapseButton.Click += new System.EventHandler(this.RefreshRows);
            // 
            // expandButton
            // 
            this.expandButton.Checked = true;
            this.expandButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.expandButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.expandButton.Image = ((System.Drawing.Image)(resources.GetObject("btn_stubMode.Image")));
            this.expandButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.expandButton.Margin = new System.Windows.Forms.Padding(200, 1, 0, 2);
            this.expandButton.Name = "btn_stubMode";
            this.expandButton.Size = new System.Drawing.Size(23, 22);
            this.expandButton.Text = "Stub Mode [Ctrl+M]";
            this.expandButton.Click += new System.EventHandler(this.OnToggleClicked);
            // 
            // autoFslButton
            // 
            this.autoFslButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.autoFslButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(42831))));
            this.autoFslButton.ImageTransparentColor = System.Drawing.Color.White;
            this.autoFslButton.Name = StringPool.GetString(42906);
            this.autoFslButton.Size = new System.Drawing.Size(23, 22);
            this.autoFslButton.Text = StringPool.GetString(34557);
            this.autoFslButton.Click += new System.EventHandler(this.OnToggleFirstOption);
            // 
            // copyButton
            // 
            this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Class;
            this.copyButton.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.copyButton.Name = "btn_collapseInstances";
            this.copyButton.Size = new System.Drawing.Size(23, 22);
            this.copyButton.Text = "Collapse Class Namespaces";
            this.copyButton.Click += new System.EventHandler(this.OnToggleSecondOption);
            // 
            // fifteenthSeparator
            // 
            this.fifteenthSeparator.Name = "toolStripSeparator11";
            this.fifteenthSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // filterButton
            // 
            this.filterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.navigateBackward1;
            this.filterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterButton.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
            this.filterButton.Name = "btn_showClasses";
            this.filterButton.Size = new System.Drawing.Size(23, 22);
            this.filterButton.Text = "Show Classes";
            this.filterButton.Click += new System.EventHandler(this.OnNavigateBackClicked);
            // 
            // moreButton
            // 
            this.moreButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.moreButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moreButton.Name = "goToToolStripButton";
            this.moreButton.Size = new System.Drawing.Size(13, 22);
            this.moreButton.Text = "C";
            this.moreButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnHistoryItemClicked);
            // 
            // helpButton
            // 
            this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.navigateForward1;
            this.helpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpButton.Name = "btn_navigateback";
            this.helpButton.Size = new System.Drawing.Size(23, 22);
            this.helpButton.Text = "Show Functions";
            this.helpButton.Click += new System.EventHandler(this.OnNavigateForwardClicked);
            // 
            // thirteenthSeparator
            // 
            this.thirteenthSeparator.Name = "toolStripSeparator12";
            this.thirteenthSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // exportButton
            // 
            this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnShowSrc.Image")));
            this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportButton.Name = "toolStripBtnShowSrc";
            this.exportButton.Size = new System.Drawing.Size(23, 22);
            this.exportButton.Text = "Toggle Visibility of external Sourcecode";
            this.exportButton.Click += new System.EventHandler(this.OnBookmarkToggleClicked);
            // 
            // nextBookmarkButton
            // 
            this.nextBookmarkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.nextBookmarkButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(100802))));
            this.nextBookmarkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.nextBookmarkButton.Name = StringPool.GetString(100877);
            this.nextBookmarkButton.Size = new System.Drawing.Size(23, 22);
            this.nextBookmarkButton.Text = StringPool.GetString(100940);
            this.nextBookmarkButton.Click += new System.EventHandler(this.OnShowCallersClicked);
            // 
            // previousBookmarkButton
            // 
            this.previousBookmarkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.previousBookmarkButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(101019))));
            this.previousBookmarkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.previousBookmarkButton.Name = StringPool.GetString(101086);
            this.previousBookmarkButton.Size = new System.Drawing.Size(23, 22);
            this.previousBookmarkButton.Text = StringPool.GetString(101141);
            this.previousBookmarkButton.Click += new System.EventHandler(this.OnShowCalleesClicked);
            // 
            // backButton
            // 
            this.backButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.backButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Bookmark_Clear;
            this.backButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.backButton.Name = StringPool.GetString(101212);
            this.backButton.Size = new System.Drawing.Size(23, 22);
            this.backButton.Text = StringPool.GetString(106697);
            this.backButton.Click += new System.EventHandler(this.OnRefreshViewClicked);
            // 
            // forwardButton
            // 
            this.forwardButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.forwardButton.Enabled = false;
            this.forwardButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(106778))));
            this.forwardButton.ImageTransparentColor = System.Drawing.Color.White;
            this.forwardButton.Name = StringPool.GetString(101352);
            this.forwardButton.Size = new System.Drawing.Size(23, 22);
            this.forwardButton.Text = "Add comment";
            this.forwardButton.Click += new System.EventHandler(this.BeginEditFocusedRow);
            // 
            // sixteenthSeparator
            // 
            this.sixteenthSeparator.Name = "toolStripSeparator4";
            this.sixteenthSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomOutButton.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(83003))));
            this.zoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomOutButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.zoomOutButton.Name = StringPool.GetString(83068);
            this.zoomOutButton.Size = new System.Drawing.Size(23, 22);
            this.zoomOutButton.Text = StringPool.GetString(83121);
            this.zoomOutButton.Click += new System.EventHandler(this.ShowSelectedNodeDetails);
            // 
            // gridButton
            // 
            this.gridButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.gridButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.layerbreakdown;
            this.gridButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.gridButton.Name = "btn_navigatefw";
            this.gridButton.Size = new System.Drawing.Size(23, 22);
            this.gridButton.Text = "Auto recalculate layer on matching function";
            this.gridButton.Click += new System.EventHandler(this.ShowSelectedNodeTimeline);
            // 
            // resetZoomButton
            // 
            this.resetZoomButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.resetZoomButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.cpuchart2;
            this.resetZoomButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.resetZoomButton.Name = "btn_highlightBookmarks";
            this.resetZoomButton.Size = new System.Drawing.Size(23, 22);
            this.resetZoomButton.Text = "Add HighLighting from Bookmarks";
            this.resetZoomButton.Click += new System.EventHandler(this.ShowSelectedNodeStatistics);
            // 
            // seventeenthSeparator
            // 
            this.seventeenthSeparator.Name = "toolStripSeparator13";
            this.seventeenthSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // pinButton
            // 
            this.pinButton.Checked = true;
            this.pinButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pinButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pinButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Function;
            this.pinButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pinButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.pinButton.Name = "toolStripBtnShowFuncs";
            this.pinButton.Size = new System.Drawing.Size(23, 22);
            this.pinButton.Text = "Show Methodnames";
            this.pinButton.Click += new System.EventHandler(this.SearchSelectedName);
            // 
            // zoomInButton
            // 
            this.zoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomInButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Caller_Callee;
            this.zoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomInButton.Name = "toolStripBtnShowCs";
            this.zoomInButton.Size = new System.Drawing.Size(23, 22);
            this.zoomInButton.Text = "Show Callee";
            this.zoomInButton.Click += new System.EventHandler(this.OnSearchMenuClicked);
            // 
            // bookmarkButton
            // 
            this.bookmarkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bookmarkButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
            this.bookmarkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bookmarkButton.Name = "btn_showlayer";
            this.bookmarkButton.Size = new System.Drawing.Size(23, 22);
            this.bookmarkButton.Text = "toolStripButton3";
            this.bookmarkButton.Click += new System.EventHandler(this.OnFindMenuClicked);
            // 
            // closeButton
            // 
            this.closeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.closeButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.trace_history;
            this.closeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.closeButton.Name = "toolStripBtnMinExecTicks";
            this.closeButton.Size = new System.Drawing.Size(23, 22);
            this.closeButton.Text = "toolStripButton1";
            this.closeButton.Click += new System.EventHandler(this.OnSearchCommand);
            // 
            // startTimeColumn
            // 
            this.startTimeColumn.Active = false;
            this.startTimeColumn.Caption = "Sampled Execution Time (ms)*";
            this.startTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.startTimeColumn.Name = "column_ExcTicks";
            this.startTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.startTimeColumn.Width = 86;
            // 
            // nineteenthSeparator
            // 
            this.nineteenthSeparator.Name = "toolStripSeparator14";
            this.nineteenthSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // searchLabel
            // 
            this.searchLabel.Margin = new System.Windows.Forms.Padding(200, 1, 0, 2);
            this.searchLabel.Name = "lbWindowLevel";
            this.searchLabel.Size = new System.Drawing.Size(41, 22);
            this.searchLabel.Text = "Level:";
            this.searchLabel.ToolTipText = "Stubs expanded to Level";
            // 
            // searchBox
            // 
            this.searchBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.searchBox.Name = "textWindowLevel";
            this.searchBox.Size = new System.Drawing.Size(150, 25);
            this.searchBox.ToolTipText = "Stubs expanded to Level";
            // 
            // pinnedButton
            // 
            this.pinnedButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pinnedButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnFoldIOEvents.Image")));
            this.pinnedButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pinnedButton.Name = "toolStripBtnFoldIOEvents";
            this.pinnedButton.Size = new System.Drawing.Size(23, 22);
            this.pinnedButton.Text = "Fold I/O Events";
            this.pinnedButton.Click += new System.EventHandler(this.ApplySearchFilter);
            // 
            // FunctionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1630, 568);
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.mainMenuStrip);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mainMenuStrip;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FunctionView";
            this.TabText = "Methods";
            this.Text = "Methods";
            this.Load += new System.EventHandler(this.UpdateToolbarState);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.columnsContextMenu.ResumeLayout(false);
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            this.mainSplitContainer.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeView)).EndInit();
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
