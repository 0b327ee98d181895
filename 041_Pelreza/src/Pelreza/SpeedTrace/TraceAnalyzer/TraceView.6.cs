/*
 * Builds the trace window in code: a horizontal split with a filter list on top and, below it, a
 * toolstrip above the trace tree with its columns, row bindings and context menu.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;
using TraceViewer;
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
  /// <summary>
  ///   Implements a trace analysis window. Contains the main trace tree
  ///   view.
  /// </summary>
  public partial class TraceView: DockContent, ITraceView, IContextMenuHandler
  {

    #region Auto Generated
    /// <summary>
    /// Layout is suspended and the tree is held in BeginInit until all settings are made, then
    /// resumed once at the end.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceView));
      Infralution.Controls.VirtualTree.ObjectCellBinding __o1 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o2 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o3 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o4 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o5 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o6 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o7 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o8 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o9 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o10 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o11 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o12 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o13 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o14 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o15 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o16 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o17 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o18 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o19 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o20 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o21 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o22 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o23 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o24 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o25 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o26 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o27 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o28 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o29 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o30 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o31 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o32 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o33 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o34 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o35 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o36 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o37 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o38 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o39 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o40 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o41 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o42 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o43 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o44 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o45 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o46 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o47 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o48 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o49 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o50 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o51 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o52 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o53 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o54 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o55 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding __o56 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      this.durationColumn = new Infralution.Controls.VirtualTree.Column();
      this.defaultSortColumn = new Infralution.Controls.VirtualTree.Column();
      this.percentColumn = new Infralution.Controls.VirtualTree.Column();
      this.timeColumn = new Infralution.Controls.VirtualTree.Column();
      this.countColumn2 = new Infralution.Controls.VirtualTree.Column();
      this.labelColumn = new Infralution.Controls.VirtualTree.Column();
      this.callerColumn = new Infralution.Controls.VirtualTree.Column();
      this.averageColumn = new Infralution.Controls.VirtualTree.Column();
      this.calleeColumn = new Infralution.Controls.VirtualTree.Column();
      this.argumentsColumn = new Infralution.Controls.VirtualTree.Column();
      this.categoryColumn = new Infralution.Controls.VirtualTree.Column();
      this.firstUnitColumn = new Infralution.Controls.VirtualTree.Column();
      this.maxColumn = new Infralution.Controls.VirtualTree.Column();
      this.minColumn = new Infralution.Controls.VirtualTree.Column();
      this.secondColumn = new Infralution.Controls.VirtualTree.Column();
      this.countColumn = new Infralution.Controls.VirtualTree.Column();
      this.nameCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
      this.showCheckBox = new System.Windows.Forms.CheckBox();
      this.filterCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
      this.filterEditBox = new Infralution.Controls.UniversalEditBox();
      this.labelCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
      this.labelEditBox = new Infralution.Controls.UniversalEditBox();
      this.valueCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
      this.valueEditBox = new Infralution.Controls.UniversalEditBox();
      this.searchCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
      this.searchEditBox = new Infralution.Controls.UniversalEditBox();
      this.toolsMenuItem = new System.Windows.Forms.MenuItem();
      this.tipToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.elapsedColumn = new Infralution.Controls.VirtualTree.Column();
      this.mainToolStrip = new System.Windows.Forms.ToolStrip();
      this.hierarchyButton = new System.Windows.Forms.ToolStripButton();
      this.accessDataButton = new System.Windows.Forms.ToolStripButton();
      this.toolSeparatorOne = new System.Windows.Forms.ToolStripSeparator();
      this.backButton = new System.Windows.Forms.ToolStripButton();
      this.columnMenuButton = new System.Windows.Forms.ToolStripDropDownButton();
      this.openButton = new System.Windows.Forms.ToolStripButton();
      this.exitSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.filterButton = new System.Windows.Forms.ToolStripButton();
      this.exportButton = new System.Windows.Forms.ToolStripButton();
      this.nextBookmarkButton = new System.Windows.Forms.ToolStripButton();
      this.clearButton = new System.Windows.Forms.ToolStripButton();
      this.hintButton = new System.Windows.Forms.ToolStripButton();
      this.toolSeparatorTwo = new System.Windows.Forms.ToolStripSeparator();
      this.expandAllButton = new System.Windows.Forms.ToolStripButton();
      this.collapseButton = new System.Windows.Forms.ToolStripButton();
      this.toolSeparatorThree = new System.Windows.Forms.ToolStripSeparator();
      this.copyButton = new System.Windows.Forms.ToolStripButton();
      this.collapseAllButton = new System.Windows.Forms.ToolStripButton();
      this.layoutSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.detailsButton = new System.Windows.Forms.ToolStripButton();
      this.summaryButton = new System.Windows.Forms.ToolStripButton();
      this.chartButton = new System.Windows.Forms.ToolStripButton();
      this.chartSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.layoutButton = new System.Windows.Forms.ToolStripButton();
      this.layoutResetButton = new System.Windows.Forms.ToolStripButton();
      this.layoutSaveButton = new System.Windows.Forms.ToolStripButton();
      this.layoutLoadButton = new System.Windows.Forms.ToolStripButton();
      this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
      this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.expandMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
      this.collapseMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
      this.fileSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.wrapMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.wrapSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.formatMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.editSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.findMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
      this.replaceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.findSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.viewSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.zoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.printSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.expandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.collapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.columnsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.rowContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.fontMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.italicMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.boldMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.chartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.formatSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.contextOpenItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextCopyItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextExpandItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextCollapseItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.contextFilterItem = new System.Windows.Forms.ToolStripMenuItem();
      this.underlineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.underlineSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.contextExportItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextHideItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextShowItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextResetItem = new System.Windows.Forms.ToolStripMenuItem();
      this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.helpTopicsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.updatesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.helpSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.sortMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sortAscendingItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hintSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.hintMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextSeparatorTwo = new System.Windows.Forms.ToolStripSeparator();
      this.sortDescendingItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sortNoneItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sortSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.searchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.searchNextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.searchPrevMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.searchCaseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.selectColorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.findMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.copyMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
      this.collapseMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
      this.editCommentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hintOnMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hintOffMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.colorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.backColorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.foreColorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.gridColorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.groupSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.groupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.groupByThreadItem = new System.Windows.Forms.ToolStripMenuItem();
      this.statusSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.statusMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.traceTree = new TraceTree();
      this.indentColumn = new Infralution.Controls.VirtualTree.Column();
      this.indentCellEditor = new Infralution.Controls.VirtualTree.CellEditor();
      this.rowHeightColumn = new Infralution.Controls.VirtualTree.Column();
      this.totalTimeColumn = new Infralution.Controls.VirtualTree.Column();
      this.unitRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
      this.sourceRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
      this.entryRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
      this.summaryRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
      this.filterEntries = new FilterList2();
      this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
      this.bottomToolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.topToolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.mainToolStrip.SuspendLayout();
      this.mainMenuStrip.SuspendLayout();
      this.rowContextMenu.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.traceTree)).BeginInit();
      this.mainSplitContainer.Panel1.SuspendLayout();
      this.mainSplitContainer.Panel2.SuspendLayout();
      this.mainSplitContainer.SuspendLayout();
      this.bottomToolStripContainer.ContentPanel.SuspendLayout();
      this.bottomToolStripContainer.TopToolStripPanel.SuspendLayout();
      this.bottomToolStripContainer.SuspendLayout();
      this.topToolStripContainer.ContentPanel.SuspendLayout();
      this.topToolStripContainer.SuspendLayout();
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
      this.durationColumn.Name = StringTable.ReadString(88685);
      this.durationColumn.Pinned = true;
      this.durationColumn.Resizable = false;
      this.durationColumn.Sortable = false;
      this.durationColumn.Width = 18;
      // 
      // defaultSortColumn
      // 
      this.defaultSortColumn.Active = false;
      this.defaultSortColumn.Caption = StringTable.ReadString(15796);
      this.defaultSortColumn.CellStyle.BorderWidth = 0;
      this.defaultSortColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.defaultSortColumn.Name = StringTable.ReadString(15796);
      this.defaultSortColumn.Width = 70;
      // 
      // percentColumn
      // 
      this.percentColumn.Caption = StringTable.ReadString(43562);
      this.percentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.percentColumn.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.percentColumn.Name = StringTable.ReadString(43583);
      this.percentColumn.Width = 187;
      // 
      // timeColumn
      // 
      this.timeColumn.Active = false;
      this.timeColumn.Caption = StringTable.ReadString(43608);
      this.timeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.timeColumn.Name = StringTable.ReadString(43625);
      this.timeColumn.Width = 120;
      // 
      // countColumn2
      // 
      this.countColumn2.Active = false;
      this.countColumn2.Caption = StringTable.ReadString(88702);
      this.countColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.countColumn2.Name = StringTable.ReadString(88739);
      this.countColumn2.Width = 140;
      // 
      // labelColumn
      // 
      this.labelColumn.Active = false;
      this.labelColumn.Caption = StringTable.ReadString(88764);
      this.labelColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.labelColumn.Name = StringTable.ReadString(88797);
      this.labelColumn.Width = 140;
      // 
      // callerColumn
      // 
      this.callerColumn.Caption = StringTable.ReadString(1320);
      this.callerColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.callerColumn.Name = StringTable.ReadString(1320);
      this.callerColumn.Width = 187;
      // 
      // averageColumn
      // 
      this.averageColumn.Active = false;
      this.averageColumn.Caption = StringTable.ReadString(43656);
      this.averageColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.averageColumn.Name = StringTable.ReadString(88828);
      // 
      // calleeColumn
      // 
      this.calleeColumn.Caption = StringTable.ReadString(17866);
      this.calleeColumn.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.calleeColumn.Name = StringTable.ReadString(17866);
      this.calleeColumn.Width = 187;
      // 
      // argumentsColumn
      // 
      this.argumentsColumn.Caption = StringTable.ReadString(43728);
      this.argumentsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
      this.argumentsColumn.Name = StringTable.ReadString(43765);
      this.argumentsColumn.Width = 187;
      // 
      // categoryColumn
      // 
      this.categoryColumn.Active = false;
      this.categoryColumn.Caption = StringTable.ReadString(88867);
      this.categoryColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.categoryColumn.Name = StringTable.ReadString(88898);
      this.categoryColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      this.categoryColumn.Width = 70;
      // 
      // firstUnitColumn
      // 
      this.firstUnitColumn.Caption = StringTable.ReadString(44139);
      this.firstUnitColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.firstUnitColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(88925))));
      this.firstUnitColumn.Name = StringTable.ReadString(43358);
      this.firstUnitColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      this.firstUnitColumn.Width = 187;
      // 
      // maxColumn
      // 
      this.maxColumn.Active = false;
      this.maxColumn.Caption = StringTable.ReadString(40968);
      this.maxColumn.Name = StringTable.ReadString(32073);
      this.maxColumn.Width = 200;
      // 
      // minColumn
      // 
      this.minColumn.Active = false;
      this.minColumn.Caption = StringTable.ReadString(44502);
      this.minColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.minColumn.Name = StringTable.ReadString(44502);
      // 
      // secondColumn
      // 
      this.secondColumn.Active = false;
      this.secondColumn.Caption = StringTable.ReadString(33717);
      this.secondColumn.CellStyle.BorderWidth = 0;
      this.secondColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.secondColumn.Name = StringTable.ReadString(88948);
      this.secondColumn.Sortable = false;
      this.secondColumn.Width = 70;
      // 
      // countColumn
      // 
      this.countColumn.Active = false;
      this.countColumn.Caption = StringTable.ReadString(88975);
      this.countColumn.CellStyle.BorderWidth = 0;
      this.countColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.countColumn.Name = StringTable.ReadString(33746);
      this.countColumn.Sortable = false;
      this.countColumn.Width = 70;
      // 
      // nameCellEditor
      // 
      this.nameCellEditor.Control = this.showCheckBox;
      this.nameCellEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
      this.nameCellEditor.UseCellHeight = false;
      this.nameCellEditor.UseCellWidth = false;
      this.nameCellEditor.UsesLeftRightKeys = false;
      this.nameCellEditor.UsesUpDownKeys = false;
      // 
      // showCheckBox
      // 
      this.showCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.showCheckBox.Location = new System.Drawing.Point(0, 0);
      this.showCheckBox.Name = StringTable.ReadString(15585);
      this.showCheckBox.Size = new System.Drawing.Size(13, 13);
      this.showCheckBox.TabIndex = 0;
      // 
      // filterCellEditor
      // 
      this.filterCellEditor.Control = this.filterEditBox;
      this.filterEditBox.Location = new System.Drawing.Point(0, 0);
      this.filterEditBox.Name = StringTable.ReadString(89000);
      this.filterEditBox.Size = new System.Drawing.Size(195, 21);
      this.filterEditBox.TabIndex = 0;
      // 
      // labelCellEditor
      // 
      this.labelCellEditor.Control = this.labelEditBox;
      this.labelEditBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.labelEditBox.Location = new System.Drawing.Point(0, 0);
      this.labelEditBox.Name = StringTable.ReadString(47165);
      this.labelEditBox.ShowPreview = false;
      this.labelEditBox.Size = new System.Drawing.Size(195, 17);
      this.labelEditBox.TabIndex = 0;
      // 
      // valueCellEditor
      // 
      this.valueCellEditor.Control = this.valueEditBox;
      this.valueEditBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.valueEditBox.Location = new System.Drawing.Point(0, 0);
      this.valueEditBox.Name = StringTable.ReadString(69509);
      this.valueEditBox.ShowPreview = false;
      this.valueEditBox.Size = new System.Drawing.Size(195, 17);
      this.valueEditBox.TabIndex = 0;
      // 
      // searchCellEditor
      // 
      this.searchCellEditor.Control = this.searchEditBox;
      this.searchEditBox.Location = new System.Drawing.Point(0, 0);
      this.searchEditBox.Name = StringTable.ReadString(89049);
      this.searchEditBox.Size = new System.Drawing.Size(195, 21);
      this.searchEditBox.TabIndex = 0;
      // 
      // toolsMenuItem
      // 
      this.toolsMenuItem.Index = -1;
      this.toolsMenuItem.Text = "";
      // 
      // tipToolTip
      // 
      this.tipToolTip.ToolTipTitle = StringTable.ReadString(76450);
      // 
      // elapsedColumn
      // 
      this.elapsedColumn.Caption = StringTable.ReadString(89084);
      this.elapsedColumn.CellEditor = this.nameCellEditor;
      this.elapsedColumn.Name = StringTable.ReadString(89117);
      // 
      // mainToolStrip
      // 
      this.mainToolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hierarchyButton,
            this.accessDataButton,
            this.toolSeparatorOne,
            this.backButton,
            this.columnMenuButton,
            this.openButton,
            this.exitSeparator,
            this.filterButton,
            this.exportButton,
            this.nextBookmarkButton,
            this.clearButton,
            this.hintButton,
            this.toolSeparatorTwo,
            this.expandAllButton,
            this.collapseButton,
            this.toolSeparatorThree,
            this.copyButton,
            this.collapseAllButton,
            this.layoutSeparator,
            this.detailsButton,
            this.summaryButton,
            this.chartButton,
            this.chartSeparator,
            this.layoutButton,
            this.layoutResetButton,
            this.layoutSaveButton,
            this.layoutLoadButton});
      this.mainToolStrip.Location = new System.Drawing.Point(3, 0);
      this.mainToolStrip.Name = StringTable.ReadString(58243);
      this.mainToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this.mainToolStrip.Size = new System.Drawing.Size(537, 25);
      this.mainToolStrip.TabIndex = 0;
      // 
      // hierarchyButton
      // 
      this.hierarchyButton.Checked = true;
      this.hierarchyButton.CheckState = System.Windows.Forms.CheckState.Checked;
      this.hierarchyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.hierarchyButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(77532))));
      this.hierarchyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.hierarchyButton.Name = StringTable.ReadString(77601);
      this.hierarchyButton.Size = new System.Drawing.Size(23, 22);
      this.hierarchyButton.Text = StringTable.ReadString(34463);
      this.hierarchyButton.Click += new System.EventHandler(this.OnIndentToggleClick);
      // 
      // accessDataButton
      // 
      this.accessDataButton.Checked = true;
      this.accessDataButton.CheckState = System.Windows.Forms.CheckState.Checked;
      this.accessDataButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.accessDataButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(89160))));
      this.accessDataButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.accessDataButton.Name = StringTable.ReadString(89229);
      this.accessDataButton.Size = new System.Drawing.Size(23, 22);
      this.accessDataButton.Text = StringTable.ReadString(89286);
      this.accessDataButton.Click += new System.EventHandler(this.OnLinesToggleClick);
      // 
      // toolSeparatorOne
      // 
      this.toolSeparatorOne.Name = StringTable.ReadString(4004);
      this.toolSeparatorOne.Size = new System.Drawing.Size(6, 25);
      // 
      // backButton
      // 
      this.backButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.backButton.Image = Icons.navigateBackward1;
      this.backButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.backButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
      this.backButton.Name = StringTable.ReadString(58485);
      this.backButton.Size = new System.Drawing.Size(23, 22);
      this.backButton.Text = StringTable.ReadString(58548);
      this.backButton.Click += new System.EventHandler(this.OnFindPreviousClick);
      // 
      // columnMenuButton
      // 
      this.columnMenuButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.columnMenuButton.Name = StringTable.ReadString(58583);
      this.columnMenuButton.Size = new System.Drawing.Size(13, 22);
      this.columnMenuButton.Text = StringTable.ReadString(58662);
      this.columnMenuButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.columnMenuButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnRecentResultClicked);
      // 
      // openButton
      // 
      this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.openButton.Image = Icons.navigateForward1;
      this.openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.openButton.Name = StringTable.ReadString(58679);
      this.openButton.Size = new System.Drawing.Size(23, 22);
      this.openButton.Text = StringTable.ReadString(58740);
      this.openButton.Click += new System.EventHandler(this.OnFindNextClick);
      // 
      // exitSeparator
      // 
      this.exitSeparator.Name = StringTable.ReadString(5327);
      this.exitSeparator.Size = new System.Drawing.Size(6, 25);
      // 
      // filterButton
      // 
      this.filterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.filterButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(77658))));
      this.filterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.filterButton.Name = StringTable.ReadString(77729);
      this.filterButton.Size = new System.Drawing.Size(23, 22);
      this.filterButton.Text = StringTable.ReadString(77788);
      this.filterButton.Click += new System.EventHandler(this.OnSelectedItemActionClick);
      // 
      // exportButton
      // 
      this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.exportButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(77863))));
      this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.exportButton.Name = StringTable.ReadString(77938);
      this.exportButton.Size = new System.Drawing.Size(23, 22);
      this.exportButton.Text = StringTable.ReadString(78001);
      this.exportButton.Click += new System.EventHandler(this.OnExpandClick);
      // 
      // nextBookmarkButton
      // 
      this.nextBookmarkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.nextBookmarkButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(78080))));
      this.nextBookmarkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.nextBookmarkButton.Name = StringTable.ReadString(78147);
      this.nextBookmarkButton.Size = new System.Drawing.Size(23, 22);
      this.nextBookmarkButton.Text = StringTable.ReadString(78202);
      this.nextBookmarkButton.Click += new System.EventHandler(this.OnCollapseClick);
      // 
      // clearButton
      // 
      this.clearButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.clearButton.Image = Icons.Bookmark_Clear;
      this.clearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.clearButton.Name = StringTable.ReadString(78273);
      this.clearButton.Size = new System.Drawing.Size(23, 22);
      this.clearButton.Text = StringTable.ReadString(89327);
      this.clearButton.Click += new System.EventHandler(this.OnExpandAllClick);
      // 
      // hintButton
      // 
      this.hintButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.hintButton.Enabled = false;
      this.hintButton.Image = Icons.comment1;
      this.hintButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.hintButton.Name = StringTable.ReadString(78413);
      this.hintButton.Size = new System.Drawing.Size(23, 22);
      this.hintButton.Text = StringTable.ReadString(72338);
      this.hintButton.Click += new System.EventHandler(this.HandleEditSelectedRow);
      // 
      // toolSeparatorTwo
      // 
      this.toolSeparatorTwo.Name = StringTable.ReadString(3913);
      this.toolSeparatorTwo.Size = new System.Drawing.Size(6, 25);
      // 
      // expandAllButton
      // 
      this.expandAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.expandAllButton.Image = Icons.GoToParent;
      this.expandAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.expandAllButton.Name = StringTable.ReadString(78458);
      this.expandAllButton.Size = new System.Drawing.Size(23, 22);
      this.expandAllButton.Text = StringTable.ReadString(78509);
      this.expandAllButton.Click += new System.EventHandler(this.OnSelectParentClick);
      // 
      // collapseButton
      // 
      this.collapseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.collapseButton.Image = Icons.LastCallOfBranch;
      this.collapseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.collapseButton.Name = StringTable.ReadString(78534);
      this.collapseButton.Size = new System.Drawing.Size(23, 22);
      this.collapseButton.Text = StringTable.ReadString(78597);
      this.collapseButton.Click += new System.EventHandler(this.OnSelectChildClick);
      // 
      // toolSeparatorThree
      // 
      this.toolSeparatorThree.Name = StringTable.ReadString(4194);
      this.toolSeparatorThree.Size = new System.Drawing.Size(6, 25);
      // 
      // copyButton
      // 
      this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.copyButton.Image = Icons.GoToPreviousNode;
      this.copyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.copyButton.Name = StringTable.ReadString(78646);
      this.copyButton.Size = new System.Drawing.Size(23, 22);
      this.copyButton.Text = StringTable.ReadString(89394);
      this.copyButton.Click += new System.EventHandler(this.OnPreviousSiblingClick);
      // 
      // collapseAllButton
      // 
      this.collapseAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.collapseAllButton.Image = Icons.GoToNextNode;
      this.collapseAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.collapseAllButton.Name = StringTable.ReadString(78740);
      this.collapseAllButton.Size = new System.Drawing.Size(23, 22);
      this.collapseAllButton.Text = StringTable.ReadString(78787);
      this.collapseAllButton.Click += new System.EventHandler(this.OnNextSiblingClick);
      // 
      // layoutSeparator
      // 
      this.layoutSeparator.Name = StringTable.ReadString(71355);
      this.layoutSeparator.Size = new System.Drawing.Size(6, 25);
      // 
      // detailsButton
      // 
      this.detailsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.detailsButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(58955))));
      this.detailsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.detailsButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
      this.detailsButton.Name = StringTable.ReadString(59020);
      this.detailsButton.Size = new System.Drawing.Size(23, 22);
      this.detailsButton.Text = StringTable.ReadString(59073);
      this.detailsButton.Click += new System.EventHandler(this.HandleShowTraceInfo);
      // 
      // summaryButton
      // 
      this.summaryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.summaryButton.Image = Icons.layerbreakdown;
      this.summaryButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.summaryButton.Name = StringTable.ReadString(59098);
      this.summaryButton.Size = new System.Drawing.Size(23, 22);
      this.summaryButton.Text = StringTable.ReadString(59157);
      this.summaryButton.Click += new System.EventHandler(this.HandleExportTrace);
      // 
      // chartButton
      // 
      this.chartButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.chartButton.Image = Icons.cpuchart2;
      this.chartButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.chartButton.Name = StringTable.ReadString(59198);
      this.chartButton.Size = new System.Drawing.Size(23, 22);
      this.chartButton.Text = StringTable.ReadString(59253);
      this.chartButton.Click += new System.EventHandler(this.HandleZoomToFit);
      // 
      // chartSeparator
      // 
      this.chartSeparator.Name = StringTable.ReadString(71492);
      this.chartSeparator.Size = new System.Drawing.Size(6, 25);
      // 
      // layoutButton
      // 
      this.layoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.layoutButton.Image = Icons.Function;
      this.layoutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.layoutButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
      this.layoutButton.Name = StringTable.ReadString(59288);
      this.layoutButton.Size = new System.Drawing.Size(23, 22);
      this.layoutButton.Text = StringTable.ReadString(59355);
      this.layoutButton.Click += new System.EventHandler(this.HandleFindNext);
      // 
      // layoutResetButton
      // 
      this.layoutResetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.layoutResetButton.Image = Icons.Caller_Callee;
      this.layoutResetButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.layoutResetButton.Name = StringTable.ReadString(59398);
      this.layoutResetButton.Size = new System.Drawing.Size(23, 22);
      this.layoutResetButton.Text = StringTable.ReadString(59461);
      this.layoutResetButton.Click += new System.EventHandler(this.HandleFindPrevious);
      // 
      // layoutSaveButton
      // 
      this.layoutSaveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.layoutSaveButton.Image = Icons.CallStackView;
      this.layoutSaveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.layoutSaveButton.Name = StringTable.ReadString(20867);
      this.layoutSaveButton.Size = new System.Drawing.Size(23, 22);
      this.layoutSaveButton.Text = StringTable.ReadString(89435);
      this.layoutSaveButton.Click += new System.EventHandler(this.HandleFilterByName);
      // 
      // layoutLoadButton
      // 
      this.layoutLoadButton.Checked = true;
      this.layoutLoadButton.CheckState = System.Windows.Forms.CheckState.Checked;
      this.layoutLoadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.layoutLoadButton.Image = Icons.trace_history;
      this.layoutLoadButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.layoutLoadButton.Name = StringTable.ReadString(59498);
      this.layoutLoadButton.Size = new System.Drawing.Size(23, 22);
      this.layoutLoadButton.Text = StringTable.ReadString(59559);
      this.layoutLoadButton.Click += new System.EventHandler(this.HandleFilterByTime);
      // 
      // mainMenuStrip
      // 
      this.mainMenuStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.mainMenuStrip.ImageScalingSize = new System.Drawing.Size(16, 16);
      this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.editMenuItem,
            this.zoomMenuItem});
      this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
      this.mainMenuStrip.Name = StringTable.ReadString(59914);
      this.mainMenuStrip.Size = new System.Drawing.Size(139, 24);
      this.mainMenuStrip.TabIndex = 18;
      this.mainMenuStrip.Text = StringTable.ReadString(59914);
      this.mainMenuStrip.Visible = false;
      this.mainMenuStrip.Paint += new System.Windows.Forms.PaintEventHandler(this.HandleTracePaint);
      // 
      // fileMenuItem
      // 
      this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openMenuItem,
            this.expandMenuItem2,
            this.collapseMenuItem3,
            this.fileSeparator,
            this.wrapMenuItem,
            this.wrapSeparator,
            this.formatMenuItem,
            this.closeMenuItem});
      this.fileMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
      this.fileMenuItem.MergeIndex = 1;
      this.fileMenuItem.Name = StringTable.ReadString(59935);
      this.fileMenuItem.Size = new System.Drawing.Size(39, 20);
      this.fileMenuItem.Text = StringTable.ReadString(76491);
      // 
      // openMenuItem
      // 
      this.openMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(89466))));
      this.openMenuItem.Name = StringTable.ReadString(76502);
      this.openMenuItem.ShortcutKeyDisplayString = StringTable.ReadString(60037);
      this.openMenuItem.Size = new System.Drawing.Size(257, 22);
      this.openMenuItem.Text = StringTable.ReadString(89555);
      this.openMenuItem.Click += new System.EventHandler(this.OnRefreshClick2);
      // 
      // expandMenuItem2
      // 
      this.expandMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(89614))));
      this.expandMenuItem2.Name = StringTable.ReadString(50534);
      this.expandMenuItem2.ShortcutKeys = System.Windows.Forms.Keys.F3;
      this.expandMenuItem2.Size = new System.Drawing.Size(257, 22);
      this.expandMenuItem2.Text = StringTable.ReadString(48272);
      this.expandMenuItem2.Click += new System.EventHandler(this.ShowSelectionError);
      // 
      // collapseMenuItem3
      // 
      this.collapseMenuItem3.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(89677))));
      this.collapseMenuItem3.Name = StringTable.ReadString(60087);
      this.collapseMenuItem3.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.Shift)));
      this.collapseMenuItem3.Size = new System.Drawing.Size(257, 22);
      this.collapseMenuItem3.Text = StringTable.ReadString(48359);
      this.collapseMenuItem3.Click += new System.EventHandler(this.ShowSelectionErrorDetails);
      // 
      // fileSeparator
      // 
      this.fileSeparator.Name = StringTable.ReadString(2632);
      this.fileSeparator.Size = new System.Drawing.Size(254, 6);
      // 
      // wrapMenuItem
      // 
      this.wrapMenuItem.Name = StringTable.ReadString(76663);
      this.wrapMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control)));
      this.wrapMenuItem.Size = new System.Drawing.Size(257, 22);
      this.wrapMenuItem.Text = StringTable.ReadString(76706);
      this.wrapMenuItem.Click += new System.EventHandler(this.HandleGoToPosition);
      // 
      // wrapSeparator
      // 
      this.wrapSeparator.Name = StringTable.ReadString(71531);
      this.wrapSeparator.Size = new System.Drawing.Size(254, 6);
      // 
      // formatMenuItem
      // 
      this.formatMenuItem.Image = Icons.FindExceptions;
      this.formatMenuItem.Name = StringTable.ReadString(89748);
      this.formatMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
      this.formatMenuItem.Size = new System.Drawing.Size(257, 22);
      this.formatMenuItem.Text = StringTable.ReadString(76794);
      this.formatMenuItem.Click += new System.EventHandler(this.ApplyDefaultFilters);
      // 
      // closeMenuItem
      // 
      this.closeMenuItem.Name = StringTable.ReadString(89809);
      this.closeMenuItem.Size = new System.Drawing.Size(257, 22);
      this.closeMenuItem.Text = StringTable.ReadString(89866);
      this.closeMenuItem.Visible = false;
      // 
      // editMenuItem
      // 
      this.editMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyMenuItem,
            this.viewSeparator});
      this.editMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
      this.editMenuItem.MergeIndex = 2;
      this.editMenuItem.Name = StringTable.ReadString(60146);
      this.editMenuItem.Size = new System.Drawing.Size(44, 20);
      this.editMenuItem.Text = StringTable.ReadString(60189);
      this.editMenuItem.Click += new System.EventHandler(this.OnCopyValueClick);
      // 
      // copyMenuItem
      // 
      this.copyMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteMenuItem,
            this.editSeparator,
            this.findMenuItem2,
            this.replaceMenuItem,
            this.findSeparator,
            this.viewMenuItem});
      this.copyMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
      this.copyMenuItem.MergeIndex = 0;
      this.copyMenuItem.Name = StringTable.ReadString(89893);
      this.copyMenuItem.Size = new System.Drawing.Size(103, 22);
      this.copyMenuItem.Text = StringTable.ReadString(89938);
      // 
      // pasteMenuItem
      // 
      this.pasteMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(89951))));
      this.pasteMenuItem.Name = StringTable.ReadString(90050);
      this.pasteMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
      this.pasteMenuItem.Size = new System.Drawing.Size(310, 22);
      this.pasteMenuItem.Text = StringTable.ReadString(90137);
      this.pasteMenuItem.Click += new System.EventHandler(this.OnViewSwapClick);
      // 
      // editSeparator
      // 
      this.editSeparator.Name = StringTable.ReadString(2082);
      this.editSeparator.Size = new System.Drawing.Size(307, 6);
      // 
      // findMenuItem2
      // 
      this.findMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(90198))));
      this.findMenuItem2.Name = StringTable.ReadString(76915);
      this.findMenuItem2.Size = new System.Drawing.Size(310, 22);
      this.findMenuItem2.Text = StringTable.ReadString(76994);
      this.findMenuItem2.Click += new System.EventHandler(this.OnRefreshClick);
      // 
      // replaceMenuItem
      // 
      this.replaceMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(90289))));
      this.replaceMenuItem.Name = StringTable.ReadString(77045);
      this.replaceMenuItem.Size = new System.Drawing.Size(310, 22);
      this.replaceMenuItem.Text = StringTable.ReadString(77120);
      this.replaceMenuItem.Click += new System.EventHandler(this.OnCustomizeColumnsClick);
      // 
      // findSeparator
      // 
      this.findSeparator.Name = StringTable.ReadString(4449);
      this.findSeparator.Size = new System.Drawing.Size(307, 6);
      // 
      // viewMenuItem
      // 
      this.viewMenuItem.Name = StringTable.ReadString(90376);
      this.viewMenuItem.Size = new System.Drawing.Size(310, 22);
      this.viewMenuItem.Text = StringTable.ReadString(60757);
      this.viewMenuItem.Click += new System.EventHandler(this.OnLoadSettingsClick);
      // 
      // viewSeparator
      // 
      this.viewSeparator.MergeAction = System.Windows.Forms.MergeAction.Insert;
      this.viewSeparator.MergeIndex = 1;
      this.viewSeparator.Name = StringTable.ReadString(62261);
      this.viewSeparator.Size = new System.Drawing.Size(100, 6);
      // 
      // zoomMenuItem
      // 
      this.zoomMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printSeparator,
            this.expandMenuItem});
      this.zoomMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
      this.zoomMenuItem.MergeIndex = 3;
      this.zoomMenuItem.Name = StringTable.ReadString(60802);
      this.zoomMenuItem.Size = new System.Drawing.Size(48, 20);
      this.zoomMenuItem.Text = StringTable.ReadString(60847);
      this.zoomMenuItem.Click += new System.EventHandler(this.OnCopyNameClick);
      // 
      // printSeparator
      // 
      this.printSeparator.Name = StringTable.ReadString(62128);
      this.printSeparator.Size = new System.Drawing.Size(156, 6);
      this.printSeparator.Visible = false;
      // 
      // expandMenuItem
      // 
      this.expandMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.collapseMenuItem,
            this.columnsMenuItem});
      this.expandMenuItem.MergeIndex = 0;
      this.expandMenuItem.Name = StringTable.ReadString(77246);
      this.expandMenuItem.Size = new System.Drawing.Size(159, 22);
      this.expandMenuItem.Text = StringTable.ReadString(82936);
      this.expandMenuItem.Visible = false;
      // 
      // collapseMenuItem
      // 
      this.collapseMenuItem.Name = StringTable.ReadString(90451);
      this.collapseMenuItem.Size = new System.Drawing.Size(172, 22);
      this.collapseMenuItem.Text = StringTable.ReadString(90518);
      this.collapseMenuItem.Click += new System.EventHandler(this.OnSortToggleClick);
      // 
      // columnsMenuItem
      // 
      this.columnsMenuItem.Name = StringTable.ReadString(77330);
      this.columnsMenuItem.Size = new System.Drawing.Size(172, 22);
      // 
      // rowContextMenu
      // 
      this.rowContextMenu.ImageScalingSize = new System.Drawing.Size(16, 16);
      this.rowContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fontMenuItem,
            this.formatSeparator,
            this.contextOpenItem,
            this.helpMenuItem,
            this.contextSeparatorTwo,
            this.sortDescendingItem,
            this.sortNoneItem,
            this.sortSeparator,
            this.searchMenuItem,
            this.selectColorMenuItem,
            this.hintOnMenuItem,
            this.groupSeparator,
            this.groupMenuItem,
            this.groupByThreadItem,
            this.statusSeparator,
            this.statusMenuItem});
      this.rowContextMenu.Name = StringTable.ReadString(90557);
      this.rowContextMenu.Size = new System.Drawing.Size(236, 364);
      this.rowContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
      // 
      // fontMenuItem
      // 
      this.fontMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.italicMenuItem,
            this.boldMenuItem,
            this.chartMenuItem});
      this.fontMenuItem.Image = Icons.AddFilter;
      this.fontMenuItem.Name = StringTable.ReadString(61060);
      this.fontMenuItem.Size = new System.Drawing.Size(235, 30);
      this.fontMenuItem.Text = StringTable.ReadString(9540);
      // 
      // italicMenuItem
      // 
      this.italicMenuItem.Name = StringTable.ReadString(61099);
      this.italicMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
      this.italicMenuItem.Size = new System.Drawing.Size(279, 22);
      this.italicMenuItem.Text = StringTable.ReadString(61176);
      this.italicMenuItem.Click += new System.EventHandler(this.HandleUnmarkSelected);
      // 
      // boldMenuItem
      // 
      this.boldMenuItem.Name = StringTable.ReadString(61227);
      this.boldMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
      this.boldMenuItem.Size = new System.Drawing.Size(279, 22);
      this.boldMenuItem.Text = StringTable.ReadString(61304);
      this.boldMenuItem.Click += new System.EventHandler(this.HandleMarkSelected);
      // 
      // chartMenuItem
      // 
      this.chartMenuItem.Name = StringTable.ReadString(61355);
      this.chartMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
      this.chartMenuItem.Size = new System.Drawing.Size(279, 22);
      this.chartMenuItem.Text = StringTable.ReadString(33344);
      this.chartMenuItem.Click += new System.EventHandler(this.HandleColumnChanged);
      // 
      // formatSeparator
      // 
      this.formatSeparator.Name = StringTable.ReadString(71394);
      this.formatSeparator.Size = new System.Drawing.Size(232, 6);
      // 
      // contextOpenItem
      // 
      this.contextOpenItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextCopyItem,
            this.contextExpandItem,
            this.contextCollapseItem,
            this.contextSeparator,
            this.contextFilterItem,
            this.underlineMenuItem,
            this.underlineSeparator,
            this.contextExportItem,
            this.contextHideItem,
            this.contextShowItem,
            this.contextResetItem});
      this.contextOpenItem.Name = StringTable.ReadString(21041);
      this.contextOpenItem.Size = new System.Drawing.Size(235, 30);
      this.contextOpenItem.Text = StringTable.ReadString(61545);
      // 
      // contextCopyItem
      // 
      this.contextCopyItem.Name = StringTable.ReadString(71110);
      this.contextCopyItem.Size = new System.Drawing.Size(311, 22);
      this.contextCopyItem.Text = StringTable.ReadString(71169);
      this.contextCopyItem.Click += new System.EventHandler(this.OnContextCopyClick);
      // 
      // contextExpandItem
      // 
      this.contextExpandItem.Name = StringTable.ReadString(22435);
      this.contextExpandItem.Size = new System.Drawing.Size(311, 22);
      this.contextExpandItem.Text = StringTable.ReadString(71198);
      this.contextExpandItem.Click += new System.EventHandler(this.OnContextExpandClick);
      // 
      // contextCollapseItem
      // 
      this.contextCollapseItem.Name = StringTable.ReadString(71231);
      this.contextCollapseItem.Size = new System.Drawing.Size(311, 22);
      this.contextCollapseItem.Text = StringTable.ReadString(71306);
      this.contextCollapseItem.Click += new System.EventHandler(this.OnContextCollapseClick);
      // 
      // contextSeparator
      // 
      this.contextSeparator.Name = StringTable.ReadString(61847);
      this.contextSeparator.Size = new System.Drawing.Size(308, 6);
      // 
      // contextFilterItem
      // 
      this.contextFilterItem.Name = StringTable.ReadString(51369);
      this.contextFilterItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
      this.contextFilterItem.Size = new System.Drawing.Size(311, 22);
      this.contextFilterItem.Text = StringTable.ReadString(61662);
      this.contextFilterItem.Click += new System.EventHandler(this.OnCopyRowsClick);
      // 
      // underlineMenuItem
      // 
      this.underlineMenuItem.Name = StringTable.ReadString(71433);
      this.underlineMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control)));
      this.underlineMenuItem.Size = new System.Drawing.Size(311, 22);
      this.underlineMenuItem.Text = StringTable.ReadString(90608);
      this.underlineMenuItem.Click += new System.EventHandler(this.OnCopyFormattedClick);
      // 
      // underlineSeparator
      // 
      this.underlineSeparator.Name = StringTable.ReadString(5003);
      this.underlineSeparator.Size = new System.Drawing.Size(308, 6);
      // 
      // contextExportItem
      // 
      this.contextExportItem.Name = StringTable.ReadString(90661);
      this.contextExportItem.Size = new System.Drawing.Size(311, 22);
      this.contextExportItem.Text = StringTable.ReadString(90734);
      this.contextExportItem.Click += new System.EventHandler(this.OnContextExportClick);
      // 
      // contextHideItem
      // 
      this.contextHideItem.Name = StringTable.ReadString(90779);
      this.contextHideItem.Size = new System.Drawing.Size(311, 22);
      this.contextHideItem.Text = StringTable.ReadString(90832);
      this.contextHideItem.Click += new System.EventHandler(this.OnContextHideClick);
      // 
      // contextShowItem
      // 
      this.contextShowItem.Name = StringTable.ReadString(90855);
      this.contextShowItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
      this.contextShowItem.Size = new System.Drawing.Size(311, 22);
      this.contextShowItem.Text = StringTable.ReadString(90936);
      this.contextShowItem.Click += new System.EventHandler(this.OnContextShowClick);
      // 
      // contextResetItem
      // 
      this.contextResetItem.Name = StringTable.ReadString(90989);
      this.contextResetItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
      this.contextResetItem.Size = new System.Drawing.Size(311, 22);
      this.contextResetItem.Text = StringTable.ReadString(91076);
      this.contextResetItem.Click += new System.EventHandler(this.OnContextResetClick);
      // 
      // helpMenuItem
      // 
      this.helpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutMenuItem,
            this.helpTopicsMenuItem,
            this.updatesMenuItem,
            this.helpSeparator,
            this.sortMenuItem,
            this.sortAscendingItem,
            this.hintSeparator,
            this.hintMenuItem});
      this.helpMenuItem.Name = StringTable.ReadString(71609);
      this.helpMenuItem.Size = new System.Drawing.Size(235, 30);
      this.helpMenuItem.Text = StringTable.ReadString(91137);
      // 
      // aboutMenuItem
      // 
      this.aboutMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(91186))));
      this.aboutMenuItem.Name = StringTable.ReadString(71713);
      this.aboutMenuItem.Size = new System.Drawing.Size(227, 22);
      this.aboutMenuItem.Text = StringTable.ReadString(71770);
      this.aboutMenuItem.Click += new System.EventHandler(this.OnAboutItemClick);
      // 
      // helpTopicsMenuItem
      // 
      this.helpTopicsMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(91255))));
      this.helpTopicsMenuItem.Name = StringTable.ReadString(71797);
      this.helpTopicsMenuItem.Size = new System.Drawing.Size(227, 22);
      this.helpTopicsMenuItem.Text = StringTable.ReadString(71860);
      this.helpTopicsMenuItem.Click += new System.EventHandler(this.OnHelpTopicsItemClick);
      // 
      // updatesMenuItem
      // 
      this.updatesMenuItem.Image = Icons.Bookmark_Clear;
      this.updatesMenuItem.Name = StringTable.ReadString(71893);
      this.updatesMenuItem.Size = new System.Drawing.Size(227, 22);
      this.updatesMenuItem.Text = StringTable.ReadString(71962);
      this.updatesMenuItem.Click += new System.EventHandler(this.OnClearBookmarksClick);
      // 
      // helpSeparator
      // 
      this.helpSeparator.Name = StringTable.ReadString(61023);
      this.helpSeparator.Size = new System.Drawing.Size(224, 6);
      // 
      // sortMenuItem
      // 
      this.sortMenuItem.Image = Icons.Bookmark_Forward;
      this.sortMenuItem.Name = StringTable.ReadString(72042);
      this.sortMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
      this.sortMenuItem.Size = new System.Drawing.Size(227, 22);
      this.sortMenuItem.Text = StringTable.ReadString(72101);
      this.sortMenuItem.Click += new System.EventHandler(this.OnNextBookmarkClick);
      // 
      // sortAscendingItem
      // 
      this.sortAscendingItem.Image = Icons.Bookmark_Backward;
      this.sortAscendingItem.Name = StringTable.ReadString(72130);
      this.sortAscendingItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Shift)));
      this.sortAscendingItem.Size = new System.Drawing.Size(227, 22);
      this.sortAscendingItem.Text = StringTable.ReadString(72197);
      this.sortAscendingItem.Click += new System.EventHandler(this.OnPreviousBookmarkClick);
      // 
      // hintSeparator
      // 
      this.hintSeparator.Name = StringTable.ReadString(71570);
      this.hintSeparator.Size = new System.Drawing.Size(224, 6);
      // 
      // hintMenuItem
      // 
      this.hintMenuItem.Image = Icons.comment;
      this.hintMenuItem.Name = StringTable.ReadString(72275);
      this.hintMenuItem.Size = new System.Drawing.Size(227, 22);
      this.hintMenuItem.Text = StringTable.ReadString(72338);
      this.hintMenuItem.Click += new System.EventHandler(this.HandleEditSelectedRow);
      // 
      // contextSeparatorTwo
      // 
      this.contextSeparatorTwo.Name = StringTable.ReadString(63006);
      this.contextSeparatorTwo.Size = new System.Drawing.Size(232, 6);
      // 
      // sortDescendingItem
      // 
      this.sortDescendingItem.Image = Icons.ZeroPoint;
      this.sortDescendingItem.Name = StringTable.ReadString(91330);
      this.sortDescendingItem.Size = new System.Drawing.Size(235, 30);
      this.sortDescendingItem.Text = StringTable.ReadString(91411);
      this.sortDescendingItem.Click += new System.EventHandler(this.OnSetZeroPointClick);
      // 
      // sortNoneItem
      // 
      this.sortNoneItem.Image = Icons.TimeSpan;
      this.sortNoneItem.Name = StringTable.ReadString(91470);
      this.sortNoneItem.Size = new System.Drawing.Size(235, 30);
      this.sortNoneItem.Text = StringTable.ReadString(91539);
      this.sortNoneItem.Click += new System.EventHandler(this.OnTimeSpanClick);
      // 
      // sortSeparator
      // 
      this.sortSeparator.Name = StringTable.ReadString(70713);
      this.sortSeparator.Size = new System.Drawing.Size(232, 6);
      // 
      // searchMenuItem
      // 
      this.searchMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchNextMenuItem,
            this.searchPrevMenuItem,
            this.searchCaseMenuItem});
      this.searchMenuItem.Name = StringTable.ReadString(72451);
      this.searchMenuItem.Size = new System.Drawing.Size(235, 30);
      this.searchMenuItem.Text = StringTable.ReadString(72496);
      // 
      // searchNextMenuItem
      // 
      this.searchNextMenuItem.Name = StringTable.ReadString(91580);
      this.searchNextMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control)));
      this.searchNextMenuItem.Size = new System.Drawing.Size(247, 22);
      this.searchNextMenuItem.Text = StringTable.ReadString(91655);
      this.searchNextMenuItem.Click += new System.EventHandler(this.HandleItemSelected);
      // 
      // searchPrevMenuItem
      // 
      this.searchPrevMenuItem.Image = Icons.FocusOnBranch;
      this.searchPrevMenuItem.Name = StringTable.ReadString(72631);
      this.searchPrevMenuItem.Size = new System.Drawing.Size(247, 22);
      this.searchPrevMenuItem.Text = StringTable.ReadString(91700);
      this.searchPrevMenuItem.Click += new System.EventHandler(this.OnFocusOnBranchClick);
      // 
      // searchCaseMenuItem
      // 
      this.searchCaseMenuItem.Image = Icons.LeaveFocus;
      this.searchCaseMenuItem.Name = StringTable.ReadString(72725);
      this.searchCaseMenuItem.Size = new System.Drawing.Size(247, 22);
      this.searchCaseMenuItem.Text = StringTable.ReadString(72780);
      this.searchCaseMenuItem.Click += new System.EventHandler(this.OnLeaveFocusClick);
      // 
      // selectColorMenuItem
      // 
      this.selectColorMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.findMenuItem,
            this.copyMenuItem2,
            this.collapseMenuItem2,
            this.editCommentMenuItem});
      this.selectColorMenuItem.Name = StringTable.ReadString(91733);
      this.selectColorMenuItem.Size = new System.Drawing.Size(235, 30);
      this.selectColorMenuItem.Text = StringTable.ReadString(72856);
      // 
      // findMenuItem
      // 
      this.findMenuItem.Image = Icons.GoToParent;
      this.findMenuItem.Name = StringTable.ReadString(72867);
      this.findMenuItem.Size = new System.Drawing.Size(206, 22);
      this.findMenuItem.Text = StringTable.ReadString(91778);
      this.findMenuItem.Click += new System.EventHandler(this.OnSelectParentClick);
      // 
      // copyMenuItem2
      // 
      this.copyMenuItem2.Image = Icons.LastCallOfBranch;
      this.copyMenuItem2.Name = StringTable.ReadString(72947);
      this.copyMenuItem2.Size = new System.Drawing.Size(206, 22);
      this.copyMenuItem2.Text = StringTable.ReadString(91803);
      this.copyMenuItem2.Click += new System.EventHandler(this.OnSelectChildClick);
      // 
      // collapseMenuItem2
      // 
      this.collapseMenuItem2.Image = Icons.GoToPreviousNode;
      this.collapseMenuItem2.Name = StringTable.ReadString(73073);
      this.collapseMenuItem2.Size = new System.Drawing.Size(206, 22);
      this.collapseMenuItem2.Text = StringTable.ReadString(91854);
      this.collapseMenuItem2.Click += new System.EventHandler(this.OnPreviousSiblingClick);
      // 
      // editCommentMenuItem
      // 
      this.editCommentMenuItem.Image = Icons.GoToNextNode;
      this.editCommentMenuItem.Name = StringTable.ReadString(73163);
      this.editCommentMenuItem.Size = new System.Drawing.Size(206, 22);
      this.editCommentMenuItem.Text = StringTable.ReadString(91883);
      this.editCommentMenuItem.Click += new System.EventHandler(this.OnNextSiblingClick);
      // 
      // hintOnMenuItem
      // 
      this.hintOnMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hintOffMenuItem,
            this.colorMenuItem,
            this.backColorMenuItem,
            this.foreColorMenuItem,
            this.gridColorMenuItem});
      this.hintOnMenuItem.Name = StringTable.ReadString(83492);
      this.hintOnMenuItem.Size = new System.Drawing.Size(235, 30);
      this.hintOnMenuItem.Text = StringTable.ReadString(91904);
      // 
      // hintOffMenuItem
      // 
      this.hintOffMenuItem.Image = Icons.Function;
      this.hintOffMenuItem.Name = StringTable.ReadString(62628);
      this.hintOffMenuItem.Size = new System.Drawing.Size(315, 22);
      this.hintOffMenuItem.Text = StringTable.ReadString(62699);
      this.hintOffMenuItem.Click += new System.EventHandler(this.HandleFindNext);
      // 
      // colorMenuItem
      // 
      this.colorMenuItem.Image = Icons.Caller_Callee;
      this.colorMenuItem.Name = StringTable.ReadString(73386);
      this.colorMenuItem.Size = new System.Drawing.Size(315, 22);
      this.colorMenuItem.Text = StringTable.ReadString(73465);
      this.colorMenuItem.Click += new System.EventHandler(this.HandleFindPrevious);
      // 
      // backColorMenuItem
      // 
      this.backColorMenuItem.Image = Icons.CallStackView;
      this.backColorMenuItem.Name = StringTable.ReadString(91925);
      this.backColorMenuItem.Size = new System.Drawing.Size(315, 22);
      this.backColorMenuItem.Text = StringTable.ReadString(91998);
      this.backColorMenuItem.Click += new System.EventHandler(this.HandleFilterByName);
      // 
      // foreColorMenuItem
      // 
      this.foreColorMenuItem.Image = Icons.trace_history;
      this.foreColorMenuItem.Name = StringTable.ReadString(62872);
      this.foreColorMenuItem.Size = new System.Drawing.Size(315, 22);
      this.foreColorMenuItem.Text = StringTable.ReadString(73762);
      this.foreColorMenuItem.Click += new System.EventHandler(this.CopySelectedValue);
      // 
      // gridColorMenuItem
      // 
      this.gridColorMenuItem.Image = Icons.trace_history;
      this.gridColorMenuItem.Name = StringTable.ReadString(73563);
      this.gridColorMenuItem.Size = new System.Drawing.Size(315, 22);
      this.gridColorMenuItem.Text = StringTable.ReadString(92051);
      this.gridColorMenuItem.Click += new System.EventHandler(this.SendSelectedItem);
      // 
      // groupSeparator
      // 
      this.groupSeparator.Name = StringTable.ReadString(70830);
      this.groupSeparator.Size = new System.Drawing.Size(232, 6);
      // 
      // groupMenuItem
      // 
      this.groupMenuItem.Image = Icons.ExpandAll;
      this.groupMenuItem.Name = StringTable.ReadString(51450);
      this.groupMenuItem.Size = new System.Drawing.Size(235, 30);
      this.groupMenuItem.Text = StringTable.ReadString(51519);
      this.groupMenuItem.Click += new System.EventHandler(this.ExpandSelectedRows);
      // 
      // groupByThreadItem
      // 
      this.groupByThreadItem.Image = Icons.CollapseAll4;
      this.groupByThreadItem.Name = StringTable.ReadString(51560);
      this.groupByThreadItem.Size = new System.Drawing.Size(235, 30);
      this.groupByThreadItem.Text = StringTable.ReadString(51633);
      this.groupByThreadItem.Click += new System.EventHandler(this.CollapseSelectedRows);
      // 
      // statusSeparator
      // 
      this.statusSeparator.Name = StringTable.ReadString(71071);
      this.statusSeparator.Size = new System.Drawing.Size(232, 6);
      // 
      // statusMenuItem
      // 
      this.statusMenuItem.Image = Icons.ViewSourceCode;
      this.statusMenuItem.Name = StringTable.ReadString(63043);
      this.statusMenuItem.Size = new System.Drawing.Size(235, 30);
      this.statusMenuItem.Text = StringTable.ReadString(63098);
      this.statusMenuItem.Click += new System.EventHandler(this.OnViewSourceCodeClick);
      // 
      // traceTree
      // 
      this.traceTree.AllowAutoScrollMainColumn = false;
      this.traceTree.CustomCellDataHandler = null;
      this.traceTree.ColumnCustomizeFormTitle = "";
      this.traceTree.Columns.Add(this.durationColumn);
      this.traceTree.Columns.Add(this.indentColumn);
      this.traceTree.Columns.Add(this.defaultSortColumn);
      this.traceTree.Columns.Add(this.secondColumn);
      this.traceTree.Columns.Add(this.countColumn);
      this.traceTree.Columns.Add(this.percentColumn);
      this.traceTree.Columns.Add(this.timeColumn);
      this.traceTree.Columns.Add(this.countColumn2);
      this.traceTree.Columns.Add(this.labelColumn);
      this.traceTree.Columns.Add(this.callerColumn);
      this.traceTree.Columns.Add(this.calleeColumn);
      this.traceTree.Columns.Add(this.averageColumn);
      this.traceTree.Columns.Add(this.argumentsColumn);
      this.traceTree.Columns.Add(this.categoryColumn);
      this.traceTree.Columns.Add(this.firstUnitColumn);
      this.traceTree.Columns.Add(this.rowHeightColumn);
      this.traceTree.Columns.Add(this.maxColumn);
      this.traceTree.Columns.Add(this.minColumn);
      this.traceTree.Columns.Add(this.totalTimeColumn);
      this.traceTree.ContextMenuResetToDefaultsEnabled = true;
      this.traceTree.ContextMenuStrip = this.rowContextMenu;
      this.traceTree.RowSelectedStyleBackup = null;
      this.traceTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.traceTree.Editors.Add(this.indentCellEditor);
      this.traceTree.EnableIndentIndication = false;
      this.traceTree.ExpandOnDoubleClick = false;
      this.traceTree.HighlightText = null;
      this.traceTree.IsHighlightingActive = true;
      this.traceTree.KeepSelection = true;
      this.traceTree.Location = new System.Drawing.Point(6, 6);
      this.traceTree.MainColumn = this.calleeColumn;
      this.traceTree.HighlightColumnIndex = 0;
      this.traceTree.Name = StringTable.ReadString(92146);
      this.traceTree.RowBindings.Add(this.unitRowBinding);
      this.traceTree.RowBindings.Add(this.sourceRowBinding);
      this.traceTree.RowBindings.Add(this.entryRowBinding);
      this.traceTree.RowBindings.Add(this.summaryRowBinding);
      this.traceTree.RowEvenStyleBackup = null;
      this.traceTree.RowOddStyleBackup = null;
      this.traceTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
      this.traceTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.traceTree.RowStyle.AlphaBlend = ((byte)(255));
      this.traceTree.RowStyle.BackColor = System.Drawing.Color.White;
      this.traceTree.ShowLevelLines = false;
      this.traceTree.ShowRootRow = false;
      this.traceTree.Size = new System.Drawing.Size(969, 293);
      this.traceTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Classic;
      this.traceTree.TabIndex = 0;
      this.traceTree.AutoFitColumns = false;
      this.traceTree.UseHierachicSelection = true;
      // 
      // indentColumn
      // 
      this.indentColumn.Active = false;
      this.indentColumn.Caption = StringTable.ReadString(3849);
      this.indentColumn.CellEditor = this.indentCellEditor;
      this.indentColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
      this.indentColumn.Name = StringTable.ReadString(39460);
      this.indentColumn.Sortable = false;
      // 
      // indentCellEditor
      // 
      this.indentCellEditor.Control = this.labelEditBox;
      // 
      // rowHeightColumn
      // 
      this.rowHeightColumn.Caption = StringTable.ReadString(53508);
      this.rowHeightColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.rowHeightColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(92165))));
      this.rowHeightColumn.Name = StringTable.ReadString(92192);
      this.rowHeightColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      this.rowHeightColumn.Width = 187;
      // 
      // totalTimeColumn
      // 
      this.totalTimeColumn.Active = false;
      this.totalTimeColumn.Caption = StringTable.ReadString(92207);
      this.totalTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.totalTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(92234))));
      this.totalTimeColumn.Name = StringTable.ReadString(92295);
      this.totalTimeColumn.Sortable = false;
      // 
      // unitRowBinding
      // 
      __o1.Column = this.durationColumn;
      __o2.Column = this.defaultSortColumn;
      __o2.Style.BackColor = System.Drawing.Color.Yellow;
      __o2.Style.ForeColor = System.Drawing.Color.Blue;
      __o3.Column = this.percentColumn;
      __o3.Style.BackColor = System.Drawing.Color.Yellow;
      __o3.Style.ForeColor = System.Drawing.Color.Blue;
      __o4.Column = this.timeColumn;
      __o4.Style.BackColor = System.Drawing.Color.Yellow;
      __o4.Style.ForeColor = System.Drawing.Color.Blue;
      __o5.Column = this.countColumn2;
      __o5.Style.BackColor = System.Drawing.Color.Yellow;
      __o5.Style.ForeColor = System.Drawing.Color.Blue;
      __o6.Column = this.labelColumn;
      __o6.Style.BackColor = System.Drawing.Color.Yellow;
      __o6.Style.ForeColor = System.Drawing.Color.Blue;
      __o7.Column = this.callerColumn;
      __o7.Style.BackColor = System.Drawing.Color.Yellow;
      __o7.Style.ForeColor = System.Drawing.Color.Blue;
      __o8.Column = this.averageColumn;
      __o8.Style.BackColor = System.Drawing.Color.Yellow;
      __o8.Style.ForeColor = System.Drawing.Color.Blue;
      __o9.Column = this.calleeColumn;
      __o9.Style.BackColor = System.Drawing.Color.Yellow;
      __o9.Style.ForeColor = System.Drawing.Color.Blue;
      __o10.Column = this.argumentsColumn;
      __o10.Style.BackColor = System.Drawing.Color.Yellow;
      __o10.Style.ForeColor = System.Drawing.Color.Blue;
      __o11.Column = this.categoryColumn;
      __o11.Style.BackColor = System.Drawing.Color.Yellow;
      __o11.Style.ForeColor = System.Drawing.Color.Blue;
      __o12.Column = this.firstUnitColumn;
      __o12.Style.BackColor = System.Drawing.Color.Yellow;
      __o12.Style.ForeColor = System.Drawing.Color.Blue;
      __o13.Column = this.maxColumn;
      __o13.Style.BackColor = System.Drawing.Color.Yellow;
      __o13.Style.ForeColor = System.Drawing.Color.Blue;
      __o14.Column = this.minColumn;
      __o14.Style.BackColor = System.Drawing.Color.Yellow;
      __o14.Style.ForeColor = System.Drawing.Color.Blue;
      this.unitRowBinding.CellBindings.Add(__o1);
      this.unitRowBinding.CellBindings.Add(__o2);
      this.unitRowBinding.CellBindings.Add(__o3);
      this.unitRowBinding.CellBindings.Add(__o4);
      this.unitRowBinding.CellBindings.Add(__o5);
      this.unitRowBinding.CellBindings.Add(__o6);
      this.unitRowBinding.CellBindings.Add(__o7);
      this.unitRowBinding.CellBindings.Add(__o8);
      this.unitRowBinding.CellBindings.Add(__o9);
      this.unitRowBinding.CellBindings.Add(__o10);
      this.unitRowBinding.CellBindings.Add(__o11);
      this.unitRowBinding.CellBindings.Add(__o12);
      this.unitRowBinding.CellBindings.Add(__o13);
      this.unitRowBinding.CellBindings.Add(__o14);
      this.unitRowBinding.Name = StringTable.ReadString(42484);
      this.unitRowBinding.Style.BackColor = System.Drawing.Color.Yellow;
      this.unitRowBinding.Style.ForeColor = System.Drawing.Color.Blue;
      // 
      // sourceRowBinding
      // 
      __o15.Column = this.durationColumn;
      __o16.Column = this.defaultSortColumn;
      __o16.Style.ForeColor = System.Drawing.Color.Gray;
      __o17.Column = this.percentColumn;
      __o17.Style.ForeColor = System.Drawing.Color.Gray;
      __o18.Column = this.timeColumn;
      __o18.Style.ForeColor = System.Drawing.Color.Gray;
      __o19.Column = this.countColumn2;
      __o19.Style.ForeColor = System.Drawing.Color.Gray;
      __o20.Column = this.labelColumn;
      __o20.Style.ForeColor = System.Drawing.Color.Gray;
      __o21.Column = this.callerColumn;
      __o21.Style.ForeColor = System.Drawing.Color.Gray;
      __o22.Column = this.averageColumn;
      __o22.Style.ForeColor = System.Drawing.Color.Gray;
      __o23.Column = this.calleeColumn;
      __o23.Style.ForeColor = System.Drawing.Color.Gray;
      __o24.Column = this.argumentsColumn;
      __o24.Style.ForeColor = System.Drawing.Color.Gray;
      __o25.Column = this.categoryColumn;
      __o25.Style.ForeColor = System.Drawing.Color.Gray;
      __o26.Column = this.firstUnitColumn;
      __o26.Style.ForeColor = System.Drawing.Color.Gray;
      __o27.Column = this.maxColumn;
      __o27.Style.ForeColor = System.Drawing.Color.Gray;
      __o28.Column = this.minColumn;
      __o28.Style.ForeColor = System.Drawing.Color.Gray;
      this.sourceRowBinding.CellBindings.Add(__o15);
      this.sourceRowBinding.CellBindings.Add(__o16);
      this.sourceRowBinding.CellBindings.Add(__o17);
      this.sourceRowBinding.CellBindings.Add(__o18);
      this.sourceRowBinding.CellBindings.Add(__o19);
      this.sourceRowBinding.CellBindings.Add(__o20);
      this.sourceRowBinding.CellBindings.Add(__o21);
      this.sourceRowBinding.CellBindings.Add(__o22);
      this.sourceRowBinding.CellBindings.Add(__o23);
      this.sourceRowBinding.CellBindings.Add(__o24);
      this.sourceRowBinding.CellBindings.Add(__o25);
      this.sourceRowBinding.CellBindings.Add(__o26);
      this.sourceRowBinding.CellBindings.Add(__o27);
      this.sourceRowBinding.CellBindings.Add(__o28);
      this.sourceRowBinding.Name = StringTable.ReadString(42537);
      // 
      // entryRowBinding
      // 
      __o29.Column = this.durationColumn;
      __o30.Column = this.defaultSortColumn;
      __o30.Style.ForeColor = System.Drawing.Color.Gray;
      __o31.Column = this.percentColumn;
      __o31.Style.ForeColor = System.Drawing.Color.Gray;
      __o32.Column = this.timeColumn;
      __o32.Style.ForeColor = System.Drawing.Color.Gray;
      __o33.Column = this.countColumn2;
      __o33.Style.ForeColor = System.Drawing.Color.Gray;
      __o34.Column = this.labelColumn;
      __o34.Style.ForeColor = System.Drawing.Color.Gray;
      __o35.Column = this.callerColumn;
      __o35.Style.ForeColor = System.Drawing.Color.Gray;
      __o36.Column = this.averageColumn;
      __o36.Style.ForeColor = System.Drawing.Color.Gray;
      __o37.Column = this.calleeColumn;
      __o37.Style.ForeColor = System.Drawing.Color.Gray;
      __o38.Column = this.argumentsColumn;
      __o38.Style.ForeColor = System.Drawing.Color.Gray;
      __o39.Column = this.categoryColumn;
      __o39.Style.ForeColor = System.Drawing.Color.Gray;
      __o40.Column = this.firstUnitColumn;
      __o40.Style.ForeColor = System.Drawing.Color.Gray;
      __o41.Column = this.maxColumn;
      __o41.Style.ForeColor = System.Drawing.Color.Gray;
      __o42.Column = this.minColumn;
      __o42.Style.ForeColor = System.Drawing.Color.Gray;
      this.entryRowBinding.CellBindings.Add(__o29);
      this.entryRowBinding.CellBindings.Add(__o30);
      this.entryRowBinding.CellBindings.Add(__o31);
      this.entryRowBinding.CellBindings.Add(__o32);
      this.entryRowBinding.CellBindings.Add(__o33);
      this.entryRowBinding.CellBindings.Add(__o34);
      this.entryRowBinding.CellBindings.Add(__o35);
      this.entryRowBinding.CellBindings.Add(__o36);
      this.entryRowBinding.CellBindings.Add(__o37);
      this.entryRowBinding.CellBindings.Add(__o38);
      this.entryRowBinding.CellBindings.Add(__o39);
      this.entryRowBinding.CellBindings.Add(__o40);
      this.entryRowBinding.CellBindings.Add(__o41);
      this.entryRowBinding.CellBindings.Add(__o42);
      this.entryRowBinding.Name = StringTable.ReadString(46361);
      // 
      // summaryRowBinding
      // 
      __o43.Column = this.durationColumn;
      __o44.Column = this.defaultSortColumn;
      __o45.Column = this.percentColumn;
      __o46.Column = this.timeColumn;
      __o47.Column = this.countColumn2;
      __o48.Column = this.labelColumn;
      __o49.Column = this.callerColumn;
      __o50.Column = this.averageColumn;
      __o50.Style.Font = new System.Drawing.Font(StringTable.ReadString(48006), 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      __o50.Style.ForeColor = System.Drawing.Color.Green;
      __o51.Column = this.calleeColumn;
      __o51.Style.Font = new System.Drawing.Font(StringTable.ReadString(48006), 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      __o51.Style.ForeColor = System.Drawing.Color.Green;
      __o52.Column = this.argumentsColumn;
      __o52.Style.Font = new System.Drawing.Font(StringTable.ReadString(48006), 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      __o52.Style.ForeColor = System.Drawing.Color.Green;
      __o53.Column = this.categoryColumn;
      __o54.Column = this.firstUnitColumn;
      __o55.Column = this.maxColumn;
      __o56.Column = this.minColumn;
      this.summaryRowBinding.CellBindings.Add(__o43);
      this.summaryRowBinding.CellBindings.Add(__o44);
      this.summaryRowBinding.CellBindings.Add(__o45);
      this.summaryRowBinding.CellBindings.Add(__o46);
      this.summaryRowBinding.CellBindings.Add(__o47);
      this.summaryRowBinding.CellBindings.Add(__o48);
      this.summaryRowBinding.CellBindings.Add(__o49);
      this.summaryRowBinding.CellBindings.Add(__o50);
      this.summaryRowBinding.CellBindings.Add(__o51);
      this.summaryRowBinding.CellBindings.Add(__o52);
      this.summaryRowBinding.CellBindings.Add(__o53);
      this.summaryRowBinding.CellBindings.Add(__o54);
      this.summaryRowBinding.CellBindings.Add(__o55);
      this.summaryRowBinding.CellBindings.Add(__o56);
      this.summaryRowBinding.Name = StringTable.ReadString(46424);
      this.summaryRowBinding.Style.Font = new System.Drawing.Font(StringTable.ReadString(48006), 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.summaryRowBinding.Style.ForeColor = System.Drawing.Color.Green;
      // 
      // filterEntries
      // 
      this.filterEntries.Dock = System.Windows.Forms.DockStyle.Fill;
      this.filterEntries.Location = new System.Drawing.Point(0, 0);
      this.filterEntries.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.filterEntries.Name = StringTable.ReadString(92344);
      this.filterEntries.Size = new System.Drawing.Size(993, 298);
      this.filterEntries.TabIndex = 0;
      // 
      // mainSplitContainer
      // 
      this.mainSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mainSplitContainer.Location = new System.Drawing.Point(0, 0);
      this.mainSplitContainer.Name = StringTable.ReadString(63123);
      this.mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // mainSplitContainer.Panel1
      // 
      this.mainSplitContainer.Panel1.Controls.Add(this.filterEntries);
      // 
      // mainSplitContainer.Panel2
      // 
      this.mainSplitContainer.Panel2.Controls.Add(this.bottomToolStripContainer);
      this.mainSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(6);
      this.mainSplitContainer.Panel2.Click += new System.EventHandler(this.SendSelectedItem);
      this.mainSplitContainer.Size = new System.Drawing.Size(995, 648);
      this.mainSplitContainer.SplitterDistance = 300;
      this.mainSplitContainer.TabIndex = 19;
      // 
      // bottomToolStripContainer
      // 
      // 
      // bottomToolStripContainer.ContentPanel
      // 
      this.bottomToolStripContainer.ContentPanel.Controls.Add(this.traceTree);
      this.bottomToolStripContainer.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
      this.bottomToolStripContainer.ContentPanel.Size = new System.Drawing.Size(981, 305);
      this.bottomToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.bottomToolStripContainer.Location = new System.Drawing.Point(6, 6);
      this.bottomToolStripContainer.Name = StringTable.ReadString(54092);
      this.bottomToolStripContainer.Size = new System.Drawing.Size(981, 330);
      this.bottomToolStripContainer.TabIndex = 1;
      this.bottomToolStripContainer.Text = StringTable.ReadString(54092);
      // 
      // bottomToolStripContainer.TopToolStripPanel
      // 
      this.bottomToolStripContainer.TopToolStripPanel.Controls.Add(this.mainToolStrip);
      // 
      // topToolStripContainer
      // 
      // 
      // topToolStripContainer.ContentPanel
      // 
      this.topToolStripContainer.ContentPanel.AutoScroll = true;
      this.topToolStripContainer.ContentPanel.Controls.Add(this.mainMenuStrip);
      this.topToolStripContainer.ContentPanel.Controls.Add(this.mainSplitContainer);
      this.topToolStripContainer.ContentPanel.Size = new System.Drawing.Size(995, 648);
      this.topToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.topToolStripContainer.Location = new System.Drawing.Point(0, 0);
      this.topToolStripContainer.Name = StringTable.ReadString(3388);
      this.topToolStripContainer.Size = new System.Drawing.Size(995, 673);
      this.topToolStripContainer.TabIndex = 1;
      this.topToolStripContainer.Text = StringTable.ReadString(3388);
      // 
      // TraceView
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(995, 673);
      this.Controls.Add(this.topToolStripContainer);
      this.HideOnClose = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(533))));
      this.MainMenuStrip = this.mainMenuStrip;
      this.Name = StringTable.ReadString(92369);
      this.TabText = StringTable.ReadString(1869);
      this.Text = StringTable.ReadString(1869);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnViewFormClosing);
      this.Load += new System.EventHandler(this.OnViewLoad);
      this.mainToolStrip.ResumeLayout(false);
      this.mainToolStrip.PerformLayout();
      this.mainMenuStrip.ResumeLayout(false);
      this.mainMenuStrip.PerformLayout();
      this.rowContextMenu.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.traceTree)).EndInit();
      this.mainSplitContainer.Panel1.ResumeLayout(false);
      this.mainSplitContainer.Panel2.ResumeLayout(false);
      this.mainSplitContainer.ResumeLayout(false);
      this.bottomToolStripContainer.ContentPanel.ResumeLayout(false);
      this.bottomToolStripContainer.TopToolStripPanel.ResumeLayout(false);
      this.bottomToolStripContainer.TopToolStripPanel.PerformLayout();
      this.bottomToolStripContainer.ResumeLayout(false);
      this.bottomToolStripContainer.PerformLayout();
      this.topToolStripContainer.ContentPanel.ResumeLayout(false);
      this.topToolStripContainer.ContentPanel.PerformLayout();
      this.topToolStripContainer.ResumeLayout(false);
      this.topToolStripContainer.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
