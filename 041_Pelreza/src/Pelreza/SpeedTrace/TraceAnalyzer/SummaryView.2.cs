/*
 * Builds the docked "Top Functions" window: a horizontal split with a timeline control above and a
 * toolbar-topped tree list below, plus menus wired to click handlers.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Infralution.Controls.VirtualTree;

using WeifenLuo.WinFormsUI.Docking;
using System.Drawing;
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using Pelreza.SpeedTrace.Analysis;
using System.Linq;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class SummaryView : DockContent, ITraceView, IContextMenuHandler
	{
		/// <summary>
		/// Layout stays suspended, and the tree stays inside BeginInit/EndInit, until every
		/// property is set, so controls lay out once with their final sizes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryView));

			this.nameColumn = new Infralution.Controls.VirtualTree.Column();
			this.NameColumn = new Infralution.Controls.VirtualTree.Column();
			this.PercentColumn = new Infralution.Controls.VirtualTree.Column();
			this.contextMenuDetails = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmiCriterias = new System.Windows.Forms.ToolStripMenuItem();
			this.miHistoryHere = new System.Windows.Forms.ToolStripMenuItem();
			this.miAddToTimeslice = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiSelectFunction = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiMark = new System.Windows.Forms.ToolStripSeparator();
			this.expandAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.communicatorCollectedUsageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectChildMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showSourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectParentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openDetailsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.openSourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuHeader = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmiHeaderRealTime = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiHeaderCallerCallee = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiHeaderFunction = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiHeaderCallStack = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiHeaderTraceHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiHeaderLayerBreakdown = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiHeaderFunction2 = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiHeaderColorLegend = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiHeaderFunction3 = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiClearAllSorts = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuOwner = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiSearch = new System.Windows.Forms.ToolStripMenuItem();
			this.findNextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findPreviousMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiSortDisable = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
			this.cmiExpandAll = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiMarksView = new System.Windows.Forms.ToolStripMenuItem();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.timelineView = new FilterState();
			this.tscList = new System.Windows.Forms.ToolStripContainer();
			this.treeView = new TraceTree();
			this.processRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.rootRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.machineRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.cmiFilter = new System.Windows.Forms.ToolStripButton();
			this.cmiLayerBreakdown = new System.Windows.Forms.ToolStripButton();
			this.cmiColor = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.copyButton = new System.Windows.Forms.ToolStripButton();
			this.moveDownButton = new System.Windows.Forms.ToolStripButton();
			this.moveUpButton = new System.Windows.Forms.ToolStripButton();
			this.showSourceButton = new System.Windows.Forms.ToolStripButton();
			this.contextMenuDetails.SuspendLayout();
			this.contextMenuHeader.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tscList.ContentPanel.SuspendLayout();
			this.tscList.TopToolStripPanel.SuspendLayout();
			this.tscList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeView)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// colMainTree
			// 
			this.nameColumn.Caption = "";
			this.nameColumn.Movable = false;
			this.nameColumn.Name = "colMainTree";
			this.nameColumn.Sortable = false;
			this.nameColumn.Width = 700;
			// 
			// colValue
			// 
			this.NameColumn.Caption = "";
			this.NameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.NameColumn.Movable = false;
			this.NameColumn.Name = "colValue";
			this.NameColumn.Sortable = false;
			this.NameColumn.Width = 200;
			// 
			// colPercent
			// 
			this.PercentColumn.Caption = null;
			this.PercentColumn.Name = "colPercent";
			this.PercentColumn.Sortable = false;
			this.PercentColumn.Width = 50;
			// 
			// contextMenuDetails
			// 
			this.contextMenuDetails.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiCriterias,
            this.cmiMark,
            this.expandAllMenuItem,
            this.toolStripSeparator1,
            this.communicatorCollectedUsageToolStripMenuItem,
            this.toolStripSeparator2,
            this.openSourceMenuItem});
			this.contextMenuDetails.Name = "contextMenuDetails";
			this.contextMenuDetails.Size = new System.Drawing.Size(199, 132);
			this.contextMenuDetails.Opening += new System.ComponentModel.CancelEventHandler(this.UpdateMenuState);
			// 
			// cmiCriterias
			// 
			this.cmiCriterias.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miHistoryHere,
            this.miAddToTimeslice,
            this.cmiSelectFunction});
			this.cmiCriterias.Image = ((System.Drawing.Image)(Icons.AddFilter));
			this.cmiCriterias.Name = "cmiCriterias";
			this.cmiCriterias.Size = new System.Drawing.Size(198, 22);
			this.cmiCriterias.Text = "Filter Definitions";
			// 
			// miHistoryHere
			// 
			this.miHistoryHere.Name = "miHistoryHere";
			this.miHistoryHere.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) 
            | System.Windows.Forms.Keys.E)));
			this.miHistoryHere.Size = new System.Drawing.Size(262, 22);
			this.miHistoryHere.Text = "Apply Timeslice Filter Here";
			this.miHistoryHere.Click += new System.EventHandler(this.miHistoryHere_Click);
			// 
			// miAddToTimeslice
			// 
			this.miAddToTimeslice.Name = "miAddToTimeslice";
			this.miAddToTimeslice.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) 
            | System.Windows.Forms.Keys.I)));
			this.miAddToTimeslice.Size = new System.Drawing.Size(262, 22);
			this.miAddToTimeslice.Text = "Build Timeslice from Enabled Function Filters";
			this.miAddToTimeslice.Click += new System.EventHandler(this.miAddToTimeslice_Click);
			// 
			// cmiSelectFunction
			// 
			this.cmiSelectFunction.Name = "cmiSelectFunction";
			this.cmiSelectFunction.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.cmiSelectFunction.Size = new System.Drawing.Size(262, 22);
			this.cmiSelectFunction.Text = "Build Timeslice for Selection";
			this.cmiSelectFunction.Click += new System.EventHandler(this.OnRefreshRequested);
			// 
			// cmiMark
			// 
			this.cmiMark.Name = "cmiMark";
			this.cmiMark.Size = new System.Drawing.Size(195, 6);
			// 
			// cmiStatistic
			// 
			this.expandAllMenuItem.Name = "cmiStatistic";
			this.expandAllMenuItem.ShortcutKeyDisplayString = "Enter";
			this.expandAllMenuItem.Size = new System.Drawing.Size(198, 22);
			this.expandAllMenuItem.Text = "Function Information";
			this.expandAllMenuItem.Click += new System.EventHandler(this.RefreshPercentColumn);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(195, 6);
			// 
			// communicatorCollectedUsageToolStripMenuItem
			// 
			this.communicatorCollectedUsageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectChildMenuItem,
            this.selectParentMenuItem,
            this.showSourceMenuItem,
            this.openDetailsMenuItem});
			this.communicatorCollectedUsageToolStripMenuItem.Name = "communicatorCollectedUsageToolStripMenuItem";
			this.communicatorCollectedUsageToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
			this.communicatorCollectedUsageToolStripMenuItem.Text = "Trace Statistics";
			// 
			// querymenuitem
			// 
			this.selectChildMenuItem.Image = ((System.Drawing.Image)(Icons.Function));
			this.selectChildMenuItem.Name = "querymenuitem";
			this.selectChildMenuItem.Size = new System.Drawing.Size(239, 22);
			this.selectChildMenuItem.Text = "Query Execution Events ";
			this.selectChildMenuItem.Click += new System.EventHandler(this.HandleRefreshClick);
			// 
			// cmiMarksCall
			// 
			this.showSourceMenuItem.Image = ((System.Drawing.Image)(Icons.CallStackView));
			this.showSourceMenuItem.Name = "cmiMarksCall";
			this.showSourceMenuItem.Size = new System.Drawing.Size(239, 22);
			this.showSourceMenuItem.Text = "Function Call Jump";
			this.showSourceMenuItem.Click += new System.EventHandler(this.HandleResetClick);
			// 
			// progressToolStripMenuItem
			// 
			this.selectParentMenuItem.Image = ((System.Drawing.Image)(Icons.Caller_Callee));
			this.selectParentMenuItem.Name = "progressToolStripMenuItem";
			this.selectParentMenuItem.Size = new System.Drawing.Size(239, 22);
			this.selectParentMenuItem.Text = "Events Progress";
			this.selectParentMenuItem.Click += new System.EventHandler(this.HandleExportClick);
			// 
			// tracehistorymenuitem
			// 
			this.openDetailsMenuItem.Image = ((System.Drawing.Image)(Icons.trace_history));
			this.openDetailsMenuItem.Name = "tracehistorymenuitem";
			this.openDetailsMenuItem.Size = new System.Drawing.Size(239, 22);
			this.openDetailsMenuItem.Text = "Trace Exchange";
			this.openDetailsMenuItem.Click += new System.EventHandler(this.HandleApplyClick);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(195, 6);
			// 
			// cmiSourceCode
			// 
			this.openSourceMenuItem.Image = ((System.Drawing.Image)(Icons.ViewSourceCode));
			this.openSourceMenuItem.Name = "cmiSourceCode";
			this.openSourceMenuItem.Size = new System.Drawing.Size(198, 22);
			this.openSourceMenuItem.Text = "Function Source Code";
			this.openSourceMenuItem.Click += new System.EventHandler(this.OpenSourceView);
			// 
			// contextMenuHeader
			// 
			this.contextMenuHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiHeaderRealTime,
            this.cmiHeaderCallerCallee,
            this.cmiHeaderFunction,
            this.cmiHeaderCallStack,
            this.cmiHeaderTraceHistory,
            this.cmiHeaderLayerBreakdown,
            this.cmiHeaderFunction2,
            this.cmiHeaderColorLegend,
            this.cmiHeaderFunction3,
            this.cmiClearAllSorts});
			this.contextMenuHeader.Name = "contextMenuHeader";
			this.contextMenuHeader.Size = new System.Drawing.Size(167, 224);
			// 
			// cmiHeaderRealTime
			// 
			this.cmiHeaderRealTime.Image = ((System.Drawing.Image)(resources.GetObject("cmiHeaderRealTime.Image")));
			this.cmiHeaderRealTime.Name = "cmiHeaderRealTime";
			this.cmiHeaderRealTime.Size = new System.Drawing.Size(166, 22);
			this.cmiHeaderRealTime.Text = "Query Execution";
			// 
			// cmiHeaderCallerCallee
			// 
			this.cmiHeaderCallerCallee.Image = ((System.Drawing.Image)(resources.GetObject("cmiHeaderCallerCallee.Image")));
			this.cmiHeaderCallerCallee.Name = "cmiHeaderCallerCallee";
			this.cmiHeaderCallerCallee.Size = new System.Drawing.Size(166, 22);
			this.cmiHeaderCallerCallee.Tag = "cmiHeaderCallerCallee";
			this.cmiHeaderCallerCallee.Text = "Caller / Callee";
			// 
			// cmiHeaderFunction
			// 
			this.cmiHeaderFunction.Name = "cmiHeaderFunction";
			this.cmiHeaderFunction.Size = new System.Drawing.Size(166, 22);
			this.cmiHeaderFunction.Text = "Function";
			// 
			// cmiHeaderCallStack
			// 
			this.cmiHeaderCallStack.Image = ((System.Drawing.Image)(resources.GetObject("cmiHeaderCallStack.Image")));
			this.cmiHeaderCallStack.Name = "cmiHeaderCallStack";
			this.cmiHeaderCallStack.Size = new System.Drawing.Size(166, 22);
			this.cmiHeaderCallStack.Tag = "cmiHeaderCallStack";
			this.cmiHeaderCallStack.Text = "Call Stack";
			// 
			// cmiHeaderTraceHistory
			// 
			this.cmiHeaderTraceHistory.Image = ((System.Drawing.Image)(resources.GetObject("cmiHeaderTraceHistory.Image")));
			this.cmiHeaderTraceHistory.Name = "cmiHeaderTraceHistory";
			this.cmiHeaderTraceHistory.Size = new System.Drawing.Size(166, 22);
			this.cmiHeaderTraceHistory.Tag = "cmiHeaderTraceHistory";
			this.cmiHeaderTraceHistory.Text = "Trace History";
			// 
			// cmiHeaderLayerBreakdown
			// 
			this.cmiHeaderLayerBreakdown.Image = ((System.Drawing.Image)(resources.GetObject("cmiHeaderLayerBreakdown.Image")));
			this.cmiHeaderLayerBreakdown.Name = "cmiHeaderLayerBreakdown";
			this.cmiHeaderLayerBreakdown.Size = new System.Drawing.Size(166, 22);
			this.cmiHeaderLayerBreakdown.Tag = "cmiHeaderLayerBreakdown";
			this.cmiHeaderLayerBreakdown.Text = "Layer Breakdown";
			// 
			// cmiHeaderFunction2
			// 
			this.cmiHeaderFunction2.Name = "cmiHeaderFunction2";
			this.cmiHeaderFunction2.Size = new System.Drawing.Size(166, 22);
			this.cmiHeaderFunction2.Text = "Function";
			// 
			// cmiHeaderColorLegend
			// 
			this.cmiHeaderColorLegend.Image = ((System.Drawing.Image)(resources.GetObject("cmiHeaderColorLegend.Image")));
			this.cmiHeaderColorLegend.Name = "cmiHeaderColorLegend";
			this.cmiHeaderColorLegend.Size = new System.Drawing.Size(166, 22);
			this.cmiHeaderColorLegend.Tag = "cmiHeaderColorLegend";
			this.cmiHeaderColorLegend.Text = "Color Legend";
			// 
			// cmiHeaderFunction3
			// 
			this.cmiHeaderFunction3.Name = "cmiHeaderFunction3";
			this.cmiHeaderFunction3.Size = new System.Drawing.Size(166, 22);
			this.cmiHeaderFunction3.Text = "Function";
			// 
			// cmiClearAllSorts
			// 
			this.cmiClearAllSorts.Image = ((System.Drawing.Image)(resources.GetObject("cmiClearAllSorts.Image")));
			this.cmiClearAllSorts.Name = "cmiClearAllSorts";
			this.cmiClearAllSorts.Size = new System.Drawing.Size(166, 22);
			this.cmiClearAllSorts.Tag = "cmiClearAllSorts";
			this.cmiClearAllSorts.Text = "Clear All Sorts";
			// 
			// contextMenuOwner
			// 
			this.contextMenuOwner.Name = "contextMenuOwner";
			this.contextMenuOwner.Size = new System.Drawing.Size(61, 4);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.cmiMarksView});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(995, 24);
			this.menuStrip1.TabIndex = 26;
			this.menuStrip1.Text = "menuStrip1";
			this.menuStrip1.Visible = false;
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiSearch,
            this.findNextMenuItem,
            this.findPreviousMenuItem,
            this.cmiSortDisable,
            this.toolStripSeparator15,
            this.cmiExpandAll});
			this.toolStripMenuItem1.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.toolStripMenuItem1.MergeIndex = 1;
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.ShortcutKeyDisplayString = "F5";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(37, 20);
			this.toolStripMenuItem1.Text = Settings.pages;
			// 
			// cmiSearch
			// 
			this.cmiSearch.Image = ((System.Drawing.Image)(Icons.SearchFunction));
			this.cmiSearch.Name = "cmiSearch";
			this.cmiSearch.ShortcutKeyDisplayString = "F5";
			this.cmiSearch.Size = new System.Drawing.Size(231, 22);
			this.cmiSearch.Text = "Search String...";
			this.cmiSearch.Click += new System.EventHandler(this.cmiSearch_Click);
			// 
			// cmiFindNext
			// 
			this.findNextMenuItem.Image = ((System.Drawing.Image)(Icons.FindNext));
			this.findNextMenuItem.Name = "cmiFindNext";
			this.findNextMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.findNextMenuItem.Size = new System.Drawing.Size(231, 22);
			this.findNextMenuItem.Text = "Search Next";
			this.findNextMenuItem.Click += new System.EventHandler(this.cmiFindNext_Click);
			// 
			// cmiFindPrevious
			// 
			this.findPreviousMenuItem.Image = ((System.Drawing.Image)(Icons.FindPrevious));
			this.findPreviousMenuItem.Name = "cmiFindPrevious";
			this.findPreviousMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3)));
			this.findPreviousMenuItem.Size = new System.Drawing.Size(231, 22);
			this.findPreviousMenuItem.Text = "Search Previous";
			this.findPreviousMenuItem.Click += new System.EventHandler(this.cmiFindPrevious_Click);
			// 
			// cmiSortDisable
			// 
			this.cmiSortDisable.Name = "cmiSortDisable";
			this.cmiSortDisable.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) 
            | System.Windows.Forms.Keys.X)));
			this.cmiSortDisable.Size = new System.Drawing.Size(231, 22);
			this.cmiSortDisable.Text = "Sort (Disabled)";
			this.cmiSortDisable.Click += new System.EventHandler(this.HandleRebuildClick);
			// 
			// toolStripSeparator15
			// 
			this.toolStripSeparator15.Name = "toolStripSeparator15";
			this.toolStripSeparator15.Size = new System.Drawing.Size(228, 6);
			// 
			// cmiExpandAll
			// 
			this.cmiExpandAll.Name = "cmiExpandAll";
			this.cmiExpandAll.ShortcutKeyDisplayString = "Enter";
			this.cmiExpandAll.Size = new System.Drawing.Size(231, 22);
			this.cmiExpandAll.Text = "Function Information";
			this.cmiExpandAll.Click += new System.EventHandler(this.HandleExpandClick);
			// 
			// cmiMarksView
			// 
			this.cmiMarksView.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.cmiMarksView.MergeIndex = 3;
			this.cmiMarksView.Name = "cmiMarksView";
			this.cmiMarksView.Size = new System.Drawing.Size(44, 20);
			this.cmiMarksView.Text = "Marks";
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.timelineView);
			this.splitContainer1.Panel1MinSize = 22;
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.tscList);
			this.splitContainer1.Size = new System.Drawing.Size(995, 573);
			this.splitContainer1.SplitterDistance = 300;
			this.splitContainer1.TabIndex = 27;
			// 
			// tsSelection
			// 
			this.timelineView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.timelineView.Location = new System.Drawing.Point(0, 0);
			this.timelineView.Name = "tsSelection";
			this.timelineView.Size = new System.Drawing.Size(991, 161);
			this.timelineView.TabIndex = 0;
			// 
			// tscList
			// 
			// 
			// tscList.ContentPanel
			// 
			this.tscList.ContentPanel.Controls.Add(this.treeView);
			this.tscList.ContentPanel.Size = new System.Drawing.Size(991, 375);
			this.tscList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tscList.Location = new System.Drawing.Point(0, 0);
			this.tscList.Name = "toolStripContainer1";
			this.tscList.Size = new System.Drawing.Size(991, 400);
			this.tscList.TabIndex = 1;
			this.tscList.Text = "toolStripContainer1";
			// 
			// tscList.TopToolStripPanel
			// 
			this.tscList.TopToolStripPanel.Controls.Add(this.toolStrip1);
			// 
			// summaryTree
			// 
			this.treeView.AllowAutoScrollMainColumn = false;
			this.treeView.AllowDrop = true;
			this.treeView.ColumnCustomizeFormTitle = "Clear All Sorts";
			this.treeView.Columns.Add(this.nameColumn);
			this.treeView.Columns.Add(this.PercentColumn);
			this.treeView.Columns.Add(this.NameColumn);
			this.treeView.ContextMenuStrip = this.contextMenuDetails;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.DrawBranchLines = true;
			this.treeView.HeaderContextMenu = this.contextMenuHeader;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.EnableIndentIndication = false;
			this.treeView.MainColumn = this.nameColumn;
			this.treeView.Margin = new System.Windows.Forms.Padding(2);
			this.treeView.ModelIndentIcon = 0;
			this.treeView.Name = "summaryTree";
			this.treeView.RowBindings.Add(this.processRowBinding);
			this.treeView.RowBindings.Add(this.rootRowBinding);
			this.treeView.RowBindings.Add(this.machineRowBinding);
			this.treeView.RowEvenStyleBackup = null;
			this.treeView.RowOddStyleBackup = null;
			this.treeView.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.treeView.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.treeView.RowStyle.BackColor = System.Drawing.Color.White;
			this.treeView.ShowRootRow = false;
			this.treeView.Size = new System.Drawing.Size(991, 375);
			this.treeView.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2007White;
			this.treeView.TabIndex = 0;
			// 
			// CellBinding1
			// 
			this.CellBinding1.Column = this.nameColumn;
			this.CellBinding1.Style.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// CellBinding2
			// 
			this.CellBinding2.Column = this.NameColumn;
			this.CellBinding2.Style.HorzAlignment = System.Drawing.StringAlignment.Far;
			// 
			// CellBinding3
			// 
			this.CellBinding3.Column = this.PercentColumn;
			// 
			// RowBinding
			// 
			this.processRowBinding.Name = "Function Name";
			this.processRowBinding.CellBindings.Add(this.CellBinding1);
			this.processRowBinding.CellBindings.Add(this.CellBinding2);
			this.processRowBinding.CellBindings.Add(this.CellBinding3);
			// 
			// CellBinding1_hot
			// 
			this.CellBinding1_hot.Column = this.nameColumn;
			this.CellBinding1_hot.Style.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// CellBinding2_hot
			// 
			this.CellBinding2_hot.Column = this.NameColumn;
			this.CellBinding2_hot.Style.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.CellBinding2_hot.Style.HorzAlignment = System.Drawing.StringAlignment.Far;
			// 
			// CellBinding3_hot
			// 
			this.CellBinding3_hot.Column = this.PercentColumn;
			// 
			// RowBinding_hot
			// 
			this.rootRowBinding.Name = "Function Name (hot)";
			this.rootRowBinding.Style.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rootRowBinding.CellBindings.Add(this.CellBinding1_hot);
			this.rootRowBinding.CellBindings.Add(this.CellBinding2_hot);
			this.rootRowBinding.CellBindings.Add(this.CellBinding3_hot);
			// 
			// CellBinding1_top
			// 
			this.CellBinding1_top.Column = this.nameColumn;
			this.CellBinding1_top.Style.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			// 
			// CellBinding2_top
			// 
			this.CellBinding2_top.Column = this.NameColumn;
			this.CellBinding2_top.EvenStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.CellBinding2_top.OddStyle.VertAlignment = System.Drawing.StringAlignment.Far;
			this.CellBinding2_top.Style.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.CellBinding2_top.Style.HorzAlignment = System.Drawing.StringAlignment.Far;
			// 
			// RowBinding_top
			// 
			this.machineRowBinding.Name = "Category (eg busy)";
			this.machineRowBinding.Style.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.machineRowBinding.CellBindings.Add(this.CellBinding1_top);
			this.machineRowBinding.CellBindings.Add(this.CellBinding2_top);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiFilter,
            this.cmiLayerBreakdown,
            this.cmiColor,
            this.toolStripSeparator5,
            this.copyButton,
            this.moveDownButton,
            this.moveUpButton,
            this.showSourceButton});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(991, 25);
			this.toolStrip1.Stretch = true;
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// cmiFilter
			// 
			this.cmiFilter.Checked = true;
			this.cmiFilter.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cmiFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmiFilter.Image = ((System.Drawing.Image)(resources.GetObject("cmiFilter.Image")));
			this.cmiFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmiFilter.Margin = new System.Windows.Forms.Padding(500, 1, 0, 2);
			this.cmiFilter.Name = "cmiFilter";
			this.cmiFilter.Size = new System.Drawing.Size(23, 22);
			this.cmiFilter.Text = "Function Filter";
			this.cmiFilter.Click += new System.EventHandler(this.HandleSelectTargetClick);
			// 
			// cmiLayerBreakdown
			// 
			this.cmiLayerBreakdown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmiLayerBreakdown.Image = ((System.Drawing.Image)(Icons.layerbreakdown));
			this.cmiLayerBreakdown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmiLayerBreakdown.Name = "cmiLayerBreakdown";
			this.cmiLayerBreakdown.Size = new System.Drawing.Size(23, 22);
			this.cmiLayerBreakdown.Text = "Layer Breakdown";
			this.cmiLayerBreakdown.Click += new System.EventHandler(this.HandleTargetCopyClick);
			// 
			// cmiColor
			// 
			this.cmiColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmiColor.Image = ((System.Drawing.Image)(Icons.cpuchart2));
			this.cmiColor.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmiColor.Name = "cmiColor";
			this.cmiColor.Size = new System.Drawing.Size(23, 22);
			this.cmiColor.Text = "Color Legend";
			this.cmiColor.Click += new System.EventHandler(this.HandleTargetSortClick);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// cmiProgress
			// 
			this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.copyButton.Image = ((System.Drawing.Image)(Icons.Function));
			this.copyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.copyButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
			this.copyButton.Name = "cmiProgress";
			this.copyButton.Size = new System.Drawing.Size(23, 22);
			this.copyButton.Text = "Events Progress";
			this.copyButton.Click += new System.EventHandler(this.HandleRefreshClick);
			// 
			// cmiQuery
			// 
			this.moveDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.moveDownButton.Image = ((System.Drawing.Image)(Icons.Caller_Callee));
			this.moveDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.moveDownButton.Name = "cmiQuery";
			this.moveDownButton.Size = new System.Drawing.Size(23, 22);
			this.moveDownButton.Text = "Query Execution";
			this.moveDownButton.Click += new System.EventHandler(this.HandleExportClick);
			// 
			// cmiCallerCallee
			// 
			this.moveUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.moveUpButton.Image = ((System.Drawing.Image)(Icons.CallStackView));
			this.moveUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.moveUpButton.Name = "cmiCallerCallee";
			this.moveUpButton.Size = new System.Drawing.Size(23, 22);
			this.moveUpButton.Text = "Caller / Callee";
			this.moveUpButton.Click += new System.EventHandler(this.HandleResetClick);
			// 
			// cmiCreateTraceHistory
			// 
			this.showSourceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.showSourceButton.Image = ((System.Drawing.Image)(Icons.trace_history));
			this.showSourceButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.showSourceButton.Name = "cmiCreateTraceHistory";
			this.showSourceButton.Size = new System.Drawing.Size(23, 22);
			this.showSourceButton.Text = "Trace Exchange";
			this.showSourceButton.Click += new System.EventHandler(this.HandleApplyClick);
			// 
			// SummaryView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(995, 573);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.menuStrip1);
			this.HideOnClose = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "SummaryView";
			this.ShowIcon = false;
			this.TabText = "Top Functions";
			this.Text = "Top Functions";
			this.Load += new System.EventHandler(this.SummaryView_Load);
			this.contextMenuDetails.ResumeLayout(false);
			this.contextMenuHeader.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.tscList.ContentPanel.ResumeLayout(false);
			this.tscList.TopToolStripPanel.ResumeLayout(false);
			this.tscList.TopToolStripPanel.PerformLayout();
			this.tscList.ResumeLayout(false);
			this.tscList.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeView)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}

}
