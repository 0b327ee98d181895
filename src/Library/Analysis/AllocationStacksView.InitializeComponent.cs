/*
 * Builds the view's designer layout: nested tool strip containers, split panels and tab pages,
 * tree columns, and the toolbar buttons wired to this view's handlers.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using Pelreza.Common;

using MakarovDev.ExpandCollapsePanel;

using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTrace.TraceAnalyzer;

using CustomToolStripRendererControls;

#endregion

namespace Analysis
{
    internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Layout is suspended and trees are put in BeginInit before any property is set, so each
        /// control lays out once, after the matching ResumeLayout or EndInit calls at the end.
        /// </summary>
        void InitializeComponent()
        {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllocationStacksView));
         this.mainContainer = new System.Windows.Forms.ToolStripContainer();
         this.treeContainer = new System.Windows.Forms.ToolStripContainer();
         this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
         this.collapsiblePanel = new MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel();
         this.panelDetails = new System.Windows.Forms.Panel();
         this.detailSplitContainer = new System.Windows.Forms.SplitContainer();
         this.leftTabControl = new CustomToolStripRendererControls.ThemedTabControl();
         this.contributorsTabPage = new System.Windows.Forms.TabPage();
         this.toolStripContainerManagedObjectTypeContributors = new System.Windows.Forms.ToolStripContainer();
         this.panelReferencedByRoots = new System.Windows.Forms.Panel();
         this.panelReferencedByInstances = new System.Windows.Forms.Panel();
         this.toolStripManagedObjectReferences = new System.Windows.Forms.ToolStrip();
         this.captureInstancesButton = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator30 = new System.Windows.Forms.ToolStripSeparator();
         this.hasRootsFilterButton = new System.Windows.Forms.ToolStripButton();
         this.detailsTabs = new CustomToolStripRendererControls.ThemedTabControl();
         this.stacksTabPage = new System.Windows.Forms.TabPage();
         this.treeToolStripContainer = new System.Windows.Forms.ToolStripContainer();
         this.toolStripManagedObjectRootPath = new System.Windows.Forms.ToolStrip();
         this.toolStripLabel22 = new System.Windows.Forms.ToolStripLabel();
         this.highlightTextBox = new System.Windows.Forms.ToolStripTextBox();
         this.fastRefreshButton = new System.Windows.Forms.ToolStripButton();
         this.detailsTab2 = new System.Windows.Forms.TabPage();
         this.detailsHost = new System.Windows.Forms.Panel();
         this.detailsTab = new System.Windows.Forms.TabPage();
         this.secondaryToolStripContainer = new System.Windows.Forms.ToolStripContainer();
         this.toolStrip7 = new System.Windows.Forms.ToolStrip();
         this.toolStripLabel20 = new System.Windows.Forms.ToolStripLabel();
         this.searchTextBox = new System.Windows.Forms.ToolStripTextBox();
         this.includeFilterButton = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator37 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripLabel21 = new System.Windows.Forms.ToolStripLabel();
         this.filterTextBox2 = new System.Windows.Forms.ToolStripTextBox();
         this.toolStripButtonManagedObjectsAllocationStackFocus = new System.Windows.Forms.ToolStripButton();
         this.overlayPanel = new System.Windows.Forms.Panel();
         this.detailTabControl = new CustomToolStripRendererControls.ThemedTabControl();
         this.toolStrip5 = new System.Windows.Forms.ToolStrip();
         this.toolStripLabel19 = new System.Windows.Forms.ToolStripLabel();
         this.filterTextBox = new System.Windows.Forms.ToolStripTextBox();
         this.fastHighlightButton = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator34 = new System.Windows.Forms.ToolStripSeparator();
         this.exportButton = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparatorWarning = new System.Windows.Forms.ToolStripSeparator();
         this.matchingOnlyButton = new System.Windows.Forms.ToolStripButton();
         this.toolStrip = new System.Windows.Forms.ToolStrip();
         this.expandAllButton = new System.Windows.Forms.ToolStripButton();
         this.collapseAllButton = new System.Windows.Forms.ToolStripButton();
         this.gcRootsSizeColumn = new Infralution.Controls.VirtualTree.Column();
         this.gcRootsColumn = new Infralution.Controls.VirtualTree.Column();
         this.stackSizeColumn = new Infralution.Controls.VirtualTree.Column();
         this.stackColumn = new Infralution.Controls.VirtualTree.Column();
         this.ProcessMainColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsCount = new Infralution.Controls.VirtualTree.Column();
         this.mainNameColumn = new Infralution.Controls.VirtualTree.Column();
         this.ProcessSortColumn = new Infralution.Controls.VirtualTree.Column();
         this.mainSizeColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsMaxSize = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsMinSize = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsLOHSize = new Infralution.Controls.VirtualTree.Column();
         this.mainDeltaColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsLOHCount = new Infralution.Controls.VirtualTree.Column();
         this.mainCountColumn = new Infralution.Controls.VirtualTree.Column();
         this.ThreadMainColumn = new Infralution.Controls.VirtualTree.Column();
         this.simpleSizeColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectDetailsGcRoot = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectDetailsAge = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectDetailsCreationDate = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectDetailsRelativeCreationDate = new Infralution.Controls.VirtualTree.Column();
         this.ModuleMainColumn = new Infralution.Controls.VirtualTree.Column();
         this.ModuleSortColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsGcRoot = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsRootMinAge = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsRootMaxAge = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsRootAvgAge = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsRootMinRelStartTime = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsRootMaxRelStartTime = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsRootAvgRelStartTime = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsRootMinAbsStartTime = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsRootMaxAbsStartTime = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsRootAvgAbsStartTime = new Infralution.Controls.VirtualTree.Column();
         this.nameColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectAllocationMergedPrefix = new Infralution.Controls.VirtualTree.Column();
         this.TimelineMainColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectAllocationMergedStacksCount = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectAllocationMergedStacksSize = new Infralution.Controls.VirtualTree.Column();
         this.summaryNameColumn = new Infralution.Controls.VirtualTree.Column();
         this.summarySizeColumn = new Infralution.Controls.VirtualTree.Column();
         this.SummaryPrefixColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectRootPathsCount = new Infralution.Controls.VirtualTree.Column();
         this.defaultSortColumn = new Infralution.Controls.VirtualTree.Column();
         this.PrimaryColumn = new Infralution.Controls.VirtualTree.Column();
         this.SecondaryColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsPrefix = new Infralution.Controls.VirtualTree.Column();
         this.rootsColumn = new Infralution.Controls.VirtualTree.Column();
         this.mainTypeColumn = new Infralution.Controls.VirtualTree.Column();
         this.rootsCountColumn = new Infralution.Controls.VirtualTree.Column();
         this.mainRetainColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsGen2Count = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsGen1Count = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsGen0Count = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsGen2Size = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsGen1Size = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsGen0Size = new Infralution.Controls.VirtualTree.Column();
         this.retainedColumn = new Infralution.Controls.VirtualTree.Column();
         this.retainedSizeColumn = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectDetailsPrefix = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectDetailsDisposeCount = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectDetailsGeneration = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectRootPrefix = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectRootDisposeCount = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectRootDisposedObjectsCount = new Infralution.Controls.VirtualTree.Column();
         this.ProcessTree = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
         this.stackRefColumn = new Infralution.Controls.VirtualTree.Column();
         this.stackRefSizeColumn = new Infralution.Controls.VirtualTree.Column();
         this.ThreadTree = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
         this.columnManagedObjectDetailsIsEventHandlerRooted = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectDetailsNumberOfPerformanceWarnings = new Infralution.Controls.VirtualTree.Column();
         this.ModuleTree = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
         this.columnManagedObjectRootEventHandlerRootedCount = new Infralution.Controls.VirtualTree.Column();
         this.columnManagedObjectsRootNumberOfPerformanceWarnings = new Infralution.Controls.VirtualTree.Column();
         this.stacksTree = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
         this.SummaryTree = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
         this.mainContainer.ContentPanel.SuspendLayout();
         this.mainContainer.LeftToolStripPanel.SuspendLayout();
         this.mainContainer.SuspendLayout();
         this.treeContainer.ContentPanel.SuspendLayout();
         this.treeContainer.TopToolStripPanel.SuspendLayout();
         this.treeContainer.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).BeginInit();
         this.mainSplitContainer.Panel2.SuspendLayout();
         this.mainSplitContainer.SuspendLayout();
         this.collapsiblePanel.SuspendLayout();
         this.panelDetails.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.detailSplitContainer)).BeginInit();
         this.detailSplitContainer.Panel1.SuspendLayout();
         this.detailSplitContainer.Panel2.SuspendLayout();
         this.detailSplitContainer.SuspendLayout();
         this.leftTabControl.SuspendLayout();
         this.contributorsTabPage.SuspendLayout();
         this.toolStripContainerManagedObjectTypeContributors.ContentPanel.SuspendLayout();
         this.toolStripContainerManagedObjectTypeContributors.TopToolStripPanel.SuspendLayout();
         this.toolStripContainerManagedObjectTypeContributors.SuspendLayout();
         this.toolStripManagedObjectReferences.SuspendLayout();
         this.detailsTabs.SuspendLayout();
         this.stacksTabPage.SuspendLayout();
         this.treeToolStripContainer.TopToolStripPanel.SuspendLayout();
         this.treeToolStripContainer.SuspendLayout();
         this.toolStripManagedObjectRootPath.SuspendLayout();
         this.detailsTab2.SuspendLayout();
         this.detailsTab.SuspendLayout();
         this.secondaryToolStripContainer.TopToolStripPanel.SuspendLayout();
         this.secondaryToolStripContainer.SuspendLayout();
         this.toolStrip7.SuspendLayout();
         this.overlayPanel.SuspendLayout();
         this.toolStrip5.SuspendLayout();
         this.toolStrip.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.ProcessTree)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.ThreadTree)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.ModuleTree)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.stacksTree)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.SummaryTree)).BeginInit();
         this.SuspendLayout();
         // 
         // icons
         // 
         this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
         this.icons.Images.SetKeyName(0, "");
         this.icons.Images.SetKeyName(1, "");
         this.icons.Images.SetKeyName(2, "");
         this.icons.Images.SetKeyName(3, "");
         this.icons.Images.SetKeyName(4, "");
         this.icons.Images.SetKeyName(5, "");
         this.icons.Images.SetKeyName(6, "");
         this.icons.Images.SetKeyName(7, "");
         this.icons.Images.SetKeyName(8, "");
         this.icons.Images.SetKeyName(9, "");
         this.icons.Images.SetKeyName(10, "");
         this.icons.Images.SetKeyName(11, "");
         this.icons.Images.SetKeyName(12, "");
         this.icons.Images.SetKeyName(13, "");
         this.icons.Images.SetKeyName(14, "");
         this.icons.Images.SetKeyName(15, "");
         this.icons.Images.SetKeyName(16, "");
         this.icons.Images.SetKeyName(17, "");
         this.icons.Images.SetKeyName(18, "");
         // 
         // mainContainer
         // 
         // 
         // mainContainer.ContentPanel
         // 
         this.mainContainer.ContentPanel.Controls.Add(this.treeContainer);
         this.mainContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
         this.mainContainer.ContentPanel.Size = new System.Drawing.Size(871, 975);
         this.mainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         // 
         // mainContainer.LeftToolStripPanel
         // 
         this.mainContainer.LeftToolStripPanel.Controls.Add(this.toolStrip);
         this.mainContainer.LeftToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
         this.mainContainer.Location = new System.Drawing.Point(0, 0);
         this.mainContainer.Margin = new System.Windows.Forms.Padding(4);
         this.mainContainer.Name = "toolStripContainerManagedHeap";
         this.mainContainer.Size = new System.Drawing.Size(1000, 1000);
         this.mainContainer.TabIndex = 2;
         this.mainContainer.Text = "Managed Heap";
         // 
         // treeContainer
         // 
         // 
         // treeContainer.ContentPanel
         // 
         this.treeContainer.ContentPanel.Controls.Add(this.mainSplitContainer);
         this.treeContainer.ContentPanel.Size = new System.Drawing.Size(871, 950);
         this.treeContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.treeContainer.Location = new System.Drawing.Point(0, 0);
         this.treeContainer.Name = "toolStripContainerManagedObjects";
         this.treeContainer.Size = new System.Drawing.Size(871, 975);
         this.treeContainer.TabIndex = 0;
         this.treeContainer.Text = "toolStripContainer1";
         // 
         // treeContainer.TopToolStripPanel
         // 
         this.treeContainer.TopToolStripPanel.Controls.Add(this.toolStrip5);
         // 
         // mainSplitContainer
         // 
         this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.mainSplitContainer.Location = new System.Drawing.Point(0, 0);
         this.mainSplitContainer.Margin = new System.Windows.Forms.Padding(4);
         this.mainSplitContainer.Name = "splitContainerManagedObjects";
         this.mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
         // 
         // mainSplitContainer.Panel2
         // 
         this.mainSplitContainer.Panel2.Controls.Add(this.collapsiblePanel);
         this.mainSplitContainer.Panel2MinSize = 45;
         this.mainSplitContainer.Size = new System.Drawing.Size(871, 950);
         this.mainSplitContainer.SplitterDistance = 490;
         this.mainSplitContainer.SplitterWidth = 5;
         this.mainSplitContainer.TabIndex = 0;
         // 
         // collapsiblePanel
         // 
         this.collapsiblePanel.ButtonSize = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonSize.Large;
         this.collapsiblePanel.ButtonStyle = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonStyle.TextAndPlus;
         this.collapsiblePanel.Controls.Add(this.panelDetails);
         this.collapsiblePanel.Controls.Add(this.overlayPanel);
         this.collapsiblePanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.collapsiblePanel.ExpandedHeight = 0;
         this.collapsiblePanel.IsExpanded = true;
         this.collapsiblePanel.Location = new System.Drawing.Point(0, 0);
         this.collapsiblePanel.Name = "expandCollapsePanelDetails";
         this.collapsiblePanel.Size = new System.Drawing.Size(871, 455);
         this.collapsiblePanel.TabIndex = 0;
         this.collapsiblePanel.Text = "Details";
         this.collapsiblePanel.UseAnimation = true;
         this.collapsiblePanel.ExpandCollapse += new System.EventHandler<MakarovDev.ExpandCollapsePanel.ExpandCollapseEventArgs>(this.OnCollapsiblePanelExpandCollapse);
         // 
         // panelDetails
         // 
         this.panelDetails.Controls.Add(this.detailSplitContainer);
         this.panelDetails.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panelDetails.Location = new System.Drawing.Point(0, 0);
         this.panelDetails.Name = "panelDetails";
         this.panelDetails.Padding = new System.Windows.Forms.Padding(0, 45, 0, 0);
         this.panelDetails.Size = new System.Drawing.Size(871, 455);
         this.panelDetails.TabIndex = 0;
         // 
         // detailSplitContainer
         // 
         this.detailSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.detailSplitContainer.Location = new System.Drawing.Point(0, 45);
         this.detailSplitContainer.Margin = new System.Windows.Forms.Padding(4);
         this.detailSplitContainer.Name = "splitContainerManagedObjectDetails";
         // 
         // detailSplitContainer.Panel1
         // 
         this.detailSplitContainer.Panel1.Controls.Add(this.leftTabControl);
         // 
         // detailSplitContainer.Panel2
         // 
         this.detailSplitContainer.Panel2.Controls.Add(this.detailsTabs);
         this.detailSplitContainer.Size = new System.Drawing.Size(871, 410);
         this.detailSplitContainer.SplitterDistance = 445;
         this.detailSplitContainer.SplitterWidth = 5;
         this.detailSplitContainer.TabIndex = 0;
         // 
         // leftTabControl
         // 
         this.leftTabControl.Controls.Add(this.contributorsTabPage);
         this.leftTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.leftTabControl.IsRendered = true;
         this.leftTabControl.Location = new System.Drawing.Point(0, 0);
         this.leftTabControl.Margin = new System.Windows.Forms.Padding(4);
         this.leftTabControl.Name = "themedTabControlManagedTypeDetailsReferencedBy";
         this.leftTabControl.SelectedIndex = 0;
         this.leftTabControl.Size = new System.Drawing.Size(445, 410);
         this.leftTabControl.TabIndex = 1;
         // 
         // contributorsTabPage
         // 
         this.contributorsTabPage.Controls.Add(this.toolStripContainerManagedObjectTypeContributors);
         this.contributorsTabPage.ForeColor = System.Drawing.Color.Black;
         this.contributorsTabPage.Location = new System.Drawing.Point(4, 22);
         this.contributorsTabPage.Margin = new System.Windows.Forms.Padding(4);
         this.contributorsTabPage.Name = "tabPageManagedObjectReferencedBy";
         this.contributorsTabPage.Size = new System.Drawing.Size(437, 384);
         this.contributorsTabPage.TabIndex = 0;
         this.contributorsTabPage.Text = "Contributors";
         this.contributorsTabPage.UseVisualStyleBackColor = true;
         this.contributorsTabPage.Visible = false;
         // 
         // toolStripContainerManagedObjectTypeContributors
         // 
         // 
         // toolStripContainerManagedObjectTypeContributors.ContentPanel
         // 
         this.toolStripContainerManagedObjectTypeContributors.ContentPanel.Controls.Add(this.panelReferencedByRoots);
         this.toolStripContainerManagedObjectTypeContributors.ContentPanel.Controls.Add(this.panelReferencedByInstances);
         this.toolStripContainerManagedObjectTypeContributors.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
         this.toolStripContainerManagedObjectTypeContributors.ContentPanel.Size = new System.Drawing.Size(437, 359);
         this.toolStripContainerManagedObjectTypeContributors.Dock = System.Windows.Forms.DockStyle.Fill;
         this.toolStripContainerManagedObjectTypeContributors.Location = new System.Drawing.Point(0, 0);
         this.toolStripContainerManagedObjectTypeContributors.Margin = new System.Windows.Forms.Padding(4);
         this.toolStripContainerManagedObjectTypeContributors.Name = "toolStripContainerManagedObjectTypeContributors";
         this.toolStripContainerManagedObjectTypeContributors.Size = new System.Drawing.Size(437, 384);
         this.toolStripContainerManagedObjectTypeContributors.TabIndex = 1;
         this.toolStripContainerManagedObjectTypeContributors.Text = "toolStripContainer2";
         // 
         // toolStripContainerManagedObjectTypeContributors.TopToolStripPanel
         // 
         this.toolStripContainerManagedObjectTypeContributors.TopToolStripPanel.Controls.Add(this.toolStripManagedObjectReferences);
         // 
         // panelReferencedByRoots
         // 
         this.panelReferencedByRoots.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panelReferencedByRoots.Location = new System.Drawing.Point(0, 0);
         this.panelReferencedByRoots.Name = "panelReferencedByRoots";
         this.panelReferencedByRoots.Size = new System.Drawing.Size(437, 359);
         this.panelReferencedByRoots.TabIndex = 0;
         // 
         // panelReferencedByInstances
         // 
         this.panelReferencedByInstances.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panelReferencedByInstances.Location = new System.Drawing.Point(0, 0);
         this.panelReferencedByInstances.Name = "panelReferencedByInstances";
         this.panelReferencedByInstances.Size = new System.Drawing.Size(437, 359);
         this.panelReferencedByInstances.TabIndex = 0;
         // 
         // toolStripManagedObjectReferences
         // 
         this.toolStripManagedObjectReferences.Dock = System.Windows.Forms.DockStyle.None;
         this.toolStripManagedObjectReferences.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStripManagedObjectReferences.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.captureInstancesButton,
            this.toolStripSeparator30,
            this.hasRootsFilterButton});
         this.toolStripManagedObjectReferences.Location = new System.Drawing.Point(3, 0);
         this.toolStripManagedObjectReferences.Name = "toolStripManagedObjectReferences";
         this.toolStripManagedObjectReferences.Size = new System.Drawing.Size(124, 25);
         this.toolStripManagedObjectReferences.TabIndex = 0;
         // 
         // captureInstancesButton
         // 
         this.captureInstancesButton.CheckOnClick = true;
         this.captureInstancesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
         this.captureInstancesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.captureInstancesButton.Name = "toolStripButtonManagedObjectsShowInstances";
         this.captureInstancesButton.Size = new System.Drawing.Size(92, 22);
         this.captureInstancesButton.Text = "Show Instances";
         // 
         // toolStripSeparator30
         // 
         this.toolStripSeparator30.Name = "toolStripSeparator30";
         this.toolStripSeparator30.Size = new System.Drawing.Size(6, 25);
         // 
         // hasRootsFilterButton
         // 
         this.hasRootsFilterButton.CheckOnClick = true;
         this.hasRootsFilterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.hasRootsFilterButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShowDetailsWithWarningsOnly.Image")));
         this.hasRootsFilterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.hasRootsFilterButton.Name = "toolStripButtonShowDetailsWithWarningsOnly";
         this.hasRootsFilterButton.Size = new System.Drawing.Size(23, 22);
         this.hasRootsFilterButton.Text = "Warnings Only";
         this.hasRootsFilterButton.CheckedChanged += new System.EventHandler(this.OnFlatModeChanged);
         // 
         // detailsTabs
         // 
         this.detailsTabs.Controls.Add(this.stacksTabPage);
         this.detailsTabs.Controls.Add(this.detailsTab2);
         this.detailsTabs.Controls.Add(this.detailsTab);
         this.detailsTabs.Dock = System.Windows.Forms.DockStyle.Fill;
         this.detailsTabs.IsRendered = true;
         this.detailsTabs.Location = new System.Drawing.Point(0, 0);
         this.detailsTabs.Margin = new System.Windows.Forms.Padding(4);
         this.detailsTabs.Name = "themedTabControlManagedObjectSelectedRootPathDetails";
         this.detailsTabs.SelectedIndex = 2;
         this.detailsTabs.Size = new System.Drawing.Size(421, 410);
         this.detailsTabs.TabIndex = 0;
         // 
         // stacksTabPage
         // 
         this.stacksTabPage.Controls.Add(this.treeToolStripContainer);
         this.stacksTabPage.ForeColor = System.Drawing.Color.Black;
         this.stacksTabPage.Location = new System.Drawing.Point(4, 22);
         this.stacksTabPage.Margin = new System.Windows.Forms.Padding(4);
         this.stacksTabPage.Name = "tabPageManagedObjectRootPath";
         this.stacksTabPage.Size = new System.Drawing.Size(413, 384);
         this.stacksTabPage.TabIndex = 0;
         this.stacksTabPage.Text = "Shortest Root Path";
         this.stacksTabPage.UseVisualStyleBackColor = true;
         // 
         // treeToolStripContainer
         // 
         // 
         // treeToolStripContainer.ContentPanel
         // 
         this.treeToolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
         this.treeToolStripContainer.ContentPanel.Size = new System.Drawing.Size(413, 359);
         this.treeToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.treeToolStripContainer.Location = new System.Drawing.Point(0, 0);
         this.treeToolStripContainer.Margin = new System.Windows.Forms.Padding(4);
         this.treeToolStripContainer.Name = "toolStripContainerManagedObjectsRootPath";
         this.treeToolStripContainer.Size = new System.Drawing.Size(413, 384);
         this.treeToolStripContainer.TabIndex = 0;
         this.treeToolStripContainer.Text = "toolStripContainer33";
         // 
         // treeToolStripContainer.TopToolStripPanel
         // 
         this.treeToolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripManagedObjectRootPath);
         // 
         // toolStripManagedObjectRootPath
         // 
         this.toolStripManagedObjectRootPath.Dock = System.Windows.Forms.DockStyle.None;
         this.toolStripManagedObjectRootPath.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStripManagedObjectRootPath.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel22,
            this.highlightTextBox,
            this.fastRefreshButton});
         this.toolStripManagedObjectRootPath.Location = new System.Drawing.Point(3, 0);
         this.toolStripManagedObjectRootPath.Name = "toolStripManagedObjectRootPath";
         this.toolStripManagedObjectRootPath.Size = new System.Drawing.Size(264, 25);
         this.toolStripManagedObjectRootPath.TabIndex = 0;
         // 
         // toolStripLabel22
         // 
         this.toolStripLabel22.Name = "toolStripLabel22";
         this.toolStripLabel22.Size = new System.Drawing.Size(36, 22);
         this.toolStripLabel22.Text = "Filter:";
         // 
         // highlightTextBox
         // 
         this.highlightTextBox.Name = "toolStripTextBoxManagedObjectRootPathFilter";
         this.highlightTextBox.Size = new System.Drawing.Size(200, 25);
         // 
         // fastRefreshButton
         // 
         this.fastRefreshButton.CheckOnClick = true;
         this.fastRefreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.fastRefreshButton.Image = ((System.Drawing.Image)(ImageResources.Search));
         this.fastRefreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.fastRefreshButton.Name = "toolStripButtonManagedObjectsRootPathFilterInstantSearch";
         this.fastRefreshButton.Size = new System.Drawing.Size(23, 22);
         this.fastRefreshButton.Text = "Instant search (Root path)";
         // 
         // detailsTab2
         // 
         this.detailsTab2.Controls.Add(this.detailsHost);
         this.detailsTab2.ForeColor = System.Drawing.Color.Black;
         this.detailsTab2.Location = new System.Drawing.Point(4, 22);
         this.detailsTab2.Name = "tabPageDictionaryDetails";
         this.detailsTab2.Size = new System.Drawing.Size(413, 384);
         this.detailsTab2.TabIndex = 3;
         this.detailsTab2.Text = "Dictionary Distribution";
         this.detailsTab2.UseVisualStyleBackColor = true;
         // 
         // detailsHost
         // 
         this.detailsHost.Dock = System.Windows.Forms.DockStyle.Fill;
         this.detailsHost.Location = new System.Drawing.Point(0, 0);
         this.detailsHost.Name = "panelDictionaryPerformance";
         this.detailsHost.Size = new System.Drawing.Size(413, 384);
         this.detailsHost.TabIndex = 1;
         // 
         // detailsTab
         // 
         this.detailsTab.Controls.Add(this.secondaryToolStripContainer);
         this.detailsTab.ForeColor = System.Drawing.Color.Black;
         this.detailsTab.Location = new System.Drawing.Point(4, 22);
         this.detailsTab.Margin = new System.Windows.Forms.Padding(4);
         this.detailsTab.Name = "tabPageManagedObjectAllocationStacks";
         this.detailsTab.Size = new System.Drawing.Size(413, 384);
         this.detailsTab.TabIndex = 1;
         this.detailsTab.Text = "Allocation Stacks";
         // 
         // secondaryToolStripContainer
         // 
         // 
         // secondaryToolStripContainer.ContentPanel
         // 
         this.secondaryToolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
         this.secondaryToolStripContainer.ContentPanel.Size = new System.Drawing.Size(413, 359);
         this.secondaryToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.secondaryToolStripContainer.Location = new System.Drawing.Point(0, 0);
         this.secondaryToolStripContainer.Margin = new System.Windows.Forms.Padding(4);
         this.secondaryToolStripContainer.Name = "toolStripContainerManagedObjectsAllocationStacks";
         this.secondaryToolStripContainer.Size = new System.Drawing.Size(413, 384);
         this.secondaryToolStripContainer.TabIndex = 0;
         this.secondaryToolStripContainer.Text = "toolStripContainer3";
         // 
         // secondaryToolStripContainer.TopToolStripPanel
         // 
         this.secondaryToolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip7);
         // 
         // toolStrip7
         // 
         this.toolStrip7.Dock = System.Windows.Forms.DockStyle.None;
         this.toolStrip7.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStrip7.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel20,
            this.searchTextBox,
            this.includeFilterButton,
            this.toolStripSeparator37,
            this.toolStripLabel21,
            this.filterTextBox2,
            this.toolStripButtonManagedObjectsAllocationStackFocus});
         this.toolStrip7.Location = new System.Drawing.Point(3, 0);
         this.toolStrip7.Name = "toolStrip7";
         this.toolStrip7.Size = new System.Drawing.Size(410, 25);
         this.toolStrip7.TabIndex = 0;
         // 
         // toolStripLabel20
         // 
         this.toolStripLabel20.Name = "toolStripLabel20";
         this.toolStripLabel20.Size = new System.Drawing.Size(36, 22);
         this.toolStripLabel20.Text = "Filter:";
         // 
         // searchTextBox
         // 
         this.searchTextBox.Name = "toolStripTextBoxManagedObjectsAllocationStackFilter";
         this.searchTextBox.Size = new System.Drawing.Size(150, 25);
         this.searchTextBox.TextChanged += new System.EventHandler(this.HandleSearchTextChanged);
         // 
         // includeFilterButton
         // 
         this.includeFilterButton.CheckOnClick = true;
         this.includeFilterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.includeFilterButton.Image = ((System.Drawing.Image)(ImageResources.Search));
         this.includeFilterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.includeFilterButton.Name = "toolStripButtonManagedObjectsAllocationStackFilterInstantSearch";
         this.includeFilterButton.Size = new System.Drawing.Size(23, 22);
         this.includeFilterButton.Text = "Instant Search (Allocation Stack)";
         // 
         // toolStripSeparator37
         // 
         this.toolStripSeparator37.Name = "toolStripSeparator37";
         this.toolStripSeparator37.Size = new System.Drawing.Size(6, 25);
         // 
         // toolStripLabel21
         // 
         this.toolStripLabel21.Name = "toolStripLabel21";
         this.toolStripLabel21.Size = new System.Drawing.Size(41, 22);
         this.toolStripLabel21.Text = "Focus:";
         // 
         // filterTextBox2
         // 
         this.filterTextBox2.Name = "toolStripTextBoxManagedObjectsAllocationStackFocus";
         this.filterTextBox2.Size = new System.Drawing.Size(150, 23);
         this.filterTextBox2.ToolTipText = "Set focus to compact callstacks, e.g.focus on your application namespace\r\nMyComp" +
             "any.*";
         // 
         // toolStripButtonManagedObjectsAllocationStackFocus
         // 
         this.toolStripButtonManagedObjectsAllocationStackFocus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonManagedObjectsAllocationStackFocus.Image = ((System.Drawing.Image)(ImageResources.ApplyFilter));
         this.toolStripButtonManagedObjectsAllocationStackFocus.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.toolStripButtonManagedObjectsAllocationStackFocus.Name = "toolStripButtonManagedObjectsAllocationStackFocus";
         this.toolStripButtonManagedObjectsAllocationStackFocus.Size = new System.Drawing.Size(23, 20);
         this.toolStripButtonManagedObjectsAllocationStackFocus.Text = "Apply Focus";
         this.toolStripButtonManagedObjectsAllocationStackFocus.Click += new System.EventHandler(this.OnFilterTextCleared);
         // 
         // overlayPanel
         // 
         this.overlayPanel.Controls.Add(this.detailTabControl);
         this.overlayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.overlayPanel.Location = new System.Drawing.Point(0, 0);
         this.overlayPanel.Name = "panelAllocationStacks";
         this.overlayPanel.Padding = new System.Windows.Forms.Padding(0, 45, 0, 0);
         this.overlayPanel.Size = new System.Drawing.Size(871, 455);
         this.overlayPanel.TabIndex = 1;
         this.overlayPanel.Visible = false;
         // 
         // detailTabControl
         // 
         this.detailTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.detailTabControl.IsRendered = true;
         this.detailTabControl.Location = new System.Drawing.Point(0, 45);
         this.detailTabControl.Margin = new System.Windows.Forms.Padding(4);
         this.detailTabControl.Name = "themedTabControlAllocationStacks";
         this.detailTabControl.Size = new System.Drawing.Size(871, 410);
         this.detailTabControl.TabIndex = 1;
         // 
         // toolStrip5
         // 
         this.toolStrip5.Dock = System.Windows.Forms.DockStyle.None;
         this.toolStrip5.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStrip5.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel19,
            this.filterTextBox,
            this.fastHighlightButton,
            this.toolStripSeparator34,
            this.exportButton,
            this.toolStripSeparatorWarning,
            this.matchingOnlyButton});
         this.toolStrip5.Location = new System.Drawing.Point(3, 0);
         this.toolStrip5.Name = "toolStrip5";
         this.toolStrip5.Size = new System.Drawing.Size(358, 25);
         this.toolStrip5.TabIndex = 1;
         this.toolStrip5.Text = "toolStrip5";
         // 
         // toolStripLabel19
         // 
         this.toolStripLabel19.Name = "toolStripLabel19";
         this.toolStripLabel19.Size = new System.Drawing.Size(36, 22);
         this.toolStripLabel19.Text = "Filter:";
         // 
         // filterTextBox
         // 
         this.filterTextBox.Name = "toolStripTextBoxManagedObjectsInstantFilter";
         this.filterTextBox.Size = new System.Drawing.Size(200, 25);
         // 
         // fastHighlightButton
         // 
         this.fastHighlightButton.CheckOnClick = true;
         this.fastHighlightButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.fastHighlightButton.Image = ((System.Drawing.Image)(ImageResources.Search));
         this.fastHighlightButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.fastHighlightButton.Name = "toolStripButtonManagedObjectsInstantFilter";
         this.fastHighlightButton.Size = new System.Drawing.Size(23, 22);
         this.fastHighlightButton.Text = "Instant Search (Managed Objects)";
         this.fastHighlightButton.CheckedChanged += new System.EventHandler(this.OnInstantFilterCheckedChanged);
         // 
         // toolStripSeparator34
         // 
         this.toolStripSeparator34.Name = "toolStripSeparator34";
         this.toolStripSeparator34.Size = new System.Drawing.Size(6, 25);
         // 
         // exportButton
         // 
         this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
         this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.exportButton.Name = "toolStripButtonManagedObjectsForceGC";
         this.exportButton.Size = new System.Drawing.Size(59, 22);
         this.exportButton.Text = "Force GC";
         this.exportButton.Click += new System.EventHandler(this.OnForceGcClick);
         // 
         // toolStripSeparatorWarning
         // 
         this.toolStripSeparatorWarning.Name = "toolStripSeparatorWarning";
         this.toolStripSeparatorWarning.Size = new System.Drawing.Size(6, 25);
         // 
         // matchingOnlyButton
         // 
         this.matchingOnlyButton.CheckOnClick = true;
         this.matchingOnlyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.matchingOnlyButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonWarningsOnly.Image")));
         this.matchingOnlyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.matchingOnlyButton.Name = "toolStripButtonWarningsOnly";
         this.matchingOnlyButton.Size = new System.Drawing.Size(23, 22);
         this.matchingOnlyButton.Text = "Warnings Only";
         this.matchingOnlyButton.CheckedChanged += new System.EventHandler(this.OnCacheInvalidated);
         // 
         // toolStrip
         // 
         this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
         this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStrip.ImageScalingSize = new System.Drawing.Size(16, 16);
         this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandAllButton,
            this.collapseAllButton});
         this.toolStrip.Location = new System.Drawing.Point(0, 3);
         this.toolStrip.Name = "toolStripManagedHeap";
         this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
         this.toolStrip.Size = new System.Drawing.Size(129, 141);
         this.toolStrip.TabIndex = 0;
         // 
         // expandAllButton
         // 
         this.expandAllButton.Checked = true;
         this.expandAllButton.CheckState = System.Windows.Forms.CheckState.Checked;
         this.expandAllButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonManagedObjects.Image")));
         this.expandAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.expandAllButton.Margin = new System.Windows.Forms.Padding(0, 50, 0, 2);
         this.expandAllButton.Name = "toolStripButtonManagedObjects";
         this.expandAllButton.Size = new System.Drawing.Size(127, 28);
         this.expandAllButton.Text = "Managed Objects";
         this.expandAllButton.Click += new System.EventHandler(this.OnHierarchyClicked);
         // 
         // collapseAllButton
         // 
         this.collapseAllButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAllocationTree.Image")));
         this.collapseAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.collapseAllButton.Margin = new System.Windows.Forms.Padding(0, 10, 0, 2);
         this.collapseAllButton.Name = "toolStripButtonAllocationTree";
         this.collapseAllButton.Size = new System.Drawing.Size(127, 28);
         this.collapseAllButton.Text = "Allocation Tree";
         this.collapseAllButton.Click += new System.EventHandler(this.OnTableClicked);
         // 
         // gcRootsSizeColumn
         // 
         this.gcRootsSizeColumn.Caption = "Count Share";
         this.gcRootsSizeColumn.Name = "columnManagedObjectsCount2Runtime";
         this.gcRootsSizeColumn.Sortable = false;
         this.gcRootsSizeColumn.Width = 90;
         // 
         // gcRootsColumn
         // 
         this.gcRootsColumn.Caption = "Size Share";
         this.gcRootsColumn.Name = "columnManagedObjectsSize2Runtime";
         this.gcRootsColumn.Sortable = false;
         this.gcRootsColumn.Width = 90;
         // 
         // stackSizeColumn
         // 
         this.stackSizeColumn.Caption = "Retained Count Share";
         this.stackSizeColumn.Name = "columnManagedObjectsRetainedCount2Runtime";
         this.stackSizeColumn.Sortable = false;
         this.stackSizeColumn.Width = 90;
         // 
         // stackColumn
         // 
         this.stackColumn.Caption = "Retained Size Share";
         this.stackColumn.Name = "columnManagedObjectsRetainedSize2Runtime";
         this.stackColumn.Sortable = false;
         this.stackColumn.Width = 90;
         // 
         // ProcessMainColumn
         // 
         this.ProcessMainColumn.Caption = "Type";
         this.ProcessMainColumn.Name = "columnManagedObjectsType";
         this.ProcessMainColumn.Width = 400;
         // 
         // columnManagedObjectsCount
         // 
         this.columnManagedObjectsCount.Caption = "Total Count";
         this.columnManagedObjectsCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsCount.Name = "columnManagedObjectsCount";
         this.columnManagedObjectsCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // mainNameColumn
         // 
         this.mainNameColumn.Caption = "Delta Total Count";
         this.mainNameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.mainNameColumn.Name = "columnManagedObjectsDeltaCount";
         this.mainNameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // ProcessSortColumn
         // 
         this.ProcessSortColumn.Caption = "Total Size [bytes]";
         this.ProcessSortColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.ProcessSortColumn.Name = "columnManagedObjectsSize";
         this.ProcessSortColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // mainSizeColumn
         // 
         this.mainSizeColumn.Caption = "Delta Total Size [bytes]";
         this.mainSizeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.mainSizeColumn.Name = "columnManagedObjectsDeltaSize";
         this.mainSizeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsMaxSize
         // 
         this.columnManagedObjectsMaxSize.Caption = "Max Size [bytes]";
         this.columnManagedObjectsMaxSize.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsMaxSize.Name = "columnManagedObjectsMaxSize";
         this.columnManagedObjectsMaxSize.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsMinSize
         // 
         this.columnManagedObjectsMinSize.Caption = "Min Size [bytes]";
         this.columnManagedObjectsMinSize.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsMinSize.Name = "columnManagedObjectsMinSize";
         this.columnManagedObjectsMinSize.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsLOHSize
         // 
         this.columnManagedObjectsLOHSize.Caption = "LOH Size [bytes]";
         this.columnManagedObjectsLOHSize.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsLOHSize.Name = "columnManagedObjectsLOHSize";
         this.columnManagedObjectsLOHSize.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // mainDeltaColumn
         // 
         this.mainDeltaColumn.Caption = "Delta LOH Size [bytes]";
         this.mainDeltaColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.mainDeltaColumn.Name = "columnManagedObjectsDeltaLOHSize";
         this.mainDeltaColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsLOHCount
         // 
         this.columnManagedObjectsLOHCount.Caption = "# of large objects";
         this.columnManagedObjectsLOHCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsLOHCount.Name = "columnManagedObjectsLOHCount";
         this.columnManagedObjectsLOHCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // mainCountColumn
         // 
         this.mainCountColumn.Caption = "Delta # of large objects";
         this.mainCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.mainCountColumn.Name = "columnManagedObjectsDeltaLOHCount";
         this.mainCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // ThreadMainColumn
         // 
         this.ThreadMainColumn.Caption = "Address";
         this.ThreadMainColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.ThreadMainColumn.Name = "columnManagedObjectDetailsAddress";
         // 
         // simpleSizeColumn
         // 
         this.simpleSizeColumn.Caption = "Size [bytes]";
         this.simpleSizeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.simpleSizeColumn.Name = "columnManagedObjectDetailsSize";
         this.simpleSizeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectDetailsGcRoot
         // 
         this.columnManagedObjectDetailsGcRoot.Active = false;
         this.columnManagedObjectDetailsGcRoot.Caption = "GC Root";
         this.columnManagedObjectDetailsGcRoot.Name = "columnManagedObjectDetailsGcRoot";
         this.columnManagedObjectDetailsGcRoot.Sortable = false;
         this.columnManagedObjectDetailsGcRoot.Width = 450;
         // 
         // columnManagedObjectDetailsAge
         // 
         this.columnManagedObjectDetailsAge.Caption = "Age [ms]";
         this.columnManagedObjectDetailsAge.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectDetailsAge.Name = "columnManagedObjectDetailsAge";
         this.columnManagedObjectDetailsAge.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectDetailsCreationDate
         // 
         this.columnManagedObjectDetailsCreationDate.Caption = "Creation Time";
         this.columnManagedObjectDetailsCreationDate.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectDetailsCreationDate.Name = "columnManagedObjectDetailsCreationDate";
         this.columnManagedObjectDetailsCreationDate.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectDetailsRelativeCreationDate
         // 
         this.columnManagedObjectDetailsRelativeCreationDate.Caption = "Relative Creation Time [ms]";
         this.columnManagedObjectDetailsRelativeCreationDate.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectDetailsRelativeCreationDate.Name = "columnManagedObjectDetailsRelativeCreationDate";
         this.columnManagedObjectDetailsRelativeCreationDate.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // ModuleMainColumn
         // 
         this.ModuleMainColumn.Caption = "Count";
         this.ModuleMainColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.ModuleMainColumn.Name = "columnManagedObjectRootsCount";
         this.ModuleMainColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // ModuleSortColumn
         // 
         this.ModuleSortColumn.Caption = "Size";
         this.ModuleSortColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.ModuleSortColumn.Name = "columnManagedObjectRootsSize";
         this.ModuleSortColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsGcRoot
         // 
         this.columnManagedObjectsGcRoot.Caption = "GC Root";
         this.columnManagedObjectsGcRoot.Name = "columnManagedObjectsGcRoot";
         this.columnManagedObjectsGcRoot.Width = 600;
         // 
         // columnManagedObjectsRootMinAge
         // 
         this.columnManagedObjectsRootMinAge.Caption = "MIN Age [ms]";
         this.columnManagedObjectsRootMinAge.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsRootMinAge.Name = "columnManagedObjectsRootMinAge";
         // 
         // columnManagedObjectsRootMaxAge
         // 
         this.columnManagedObjectsRootMaxAge.Caption = "MAX Age [ms]";
         this.columnManagedObjectsRootMaxAge.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsRootMaxAge.Name = "columnManagedObjectsRootMaxAge";
         this.columnManagedObjectsRootMaxAge.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsRootAvgAge
         // 
         this.columnManagedObjectsRootAvgAge.Caption = "AVG Age [ms]";
         this.columnManagedObjectsRootAvgAge.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsRootAvgAge.Name = "columnManagedObjectsRootAvgAge";
         this.columnManagedObjectsRootAvgAge.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsRootMinRelStartTime
         // 
         this.columnManagedObjectsRootMinRelStartTime.Caption = "MIN Relative Start Time [ms]";
         this.columnManagedObjectsRootMinRelStartTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsRootMinRelStartTime.Name = "columnManagedObjectsRootMinRelStartTime";
         // 
         // columnManagedObjectsRootMaxRelStartTime
         // 
         this.columnManagedObjectsRootMaxRelStartTime.Caption = "MAX Relative Start Time [ms]";
         this.columnManagedObjectsRootMaxRelStartTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsRootMaxRelStartTime.Name = "columnManagedObjectsRootMaxRelStartTime";
         this.columnManagedObjectsRootMaxRelStartTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsRootAvgRelStartTime
         // 
         this.columnManagedObjectsRootAvgRelStartTime.Caption = "AVG Relative Creation Time [ms]";
         this.columnManagedObjectsRootAvgRelStartTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsRootAvgRelStartTime.Name = "columnManagedObjectsRootAvgRelStartTime";
         this.columnManagedObjectsRootAvgRelStartTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsRootMinAbsStartTime
         // 
         this.columnManagedObjectsRootMinAbsStartTime.Caption = "MIN Creation Time";
         this.columnManagedObjectsRootMinAbsStartTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsRootMinAbsStartTime.Name = "columnManagedObjectsRootMinAbsStartTime";
         // 
         // columnManagedObjectsRootMaxAbsStartTime
         // 
         this.columnManagedObjectsRootMaxAbsStartTime.Caption = "MAX Creation Time";
         this.columnManagedObjectsRootMaxAbsStartTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsRootMaxAbsStartTime.Name = "columnManagedObjectsRootMaxAbsStartTime";
         this.columnManagedObjectsRootMaxAbsStartTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsRootAvgAbsStartTime
         // 
         this.columnManagedObjectsRootAvgAbsStartTime.Caption = "AVG Creation Time";
         this.columnManagedObjectsRootAvgAbsStartTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsRootAvgAbsStartTime.Name = "columnManagedObjectsRootAvgAbsStartTime";
         this.columnManagedObjectsRootAvgAbsStartTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // nameColumn
         // 
         this.nameColumn.Caption = "Call Stack";
         this.nameColumn.Name = "columnManagedObjectAllocationStacksName";
         this.nameColumn.Width = 600;
         // 
         // columnManagedObjectAllocationMergedPrefix
         // 
         this.columnManagedObjectAllocationMergedPrefix.Caption = null;
         this.columnManagedObjectAllocationMergedPrefix.MinWidth = 18;
         this.columnManagedObjectAllocationMergedPrefix.Name = "columnManagedObjectAllocationMergedPrefix";
         this.columnManagedObjectAllocationMergedPrefix.Width = 18;
         // 
         // TimelineMainColumn
         // 
         this.TimelineMainColumn.Caption = "Call Stack";
         this.TimelineMainColumn.Name = "columnManagedObjectAllocationMergedStacksName";
         this.TimelineMainColumn.Width = 600;
         // 
         // columnManagedObjectAllocationMergedStacksCount
         // 
         this.columnManagedObjectAllocationMergedStacksCount.Caption = "Count";
         this.columnManagedObjectAllocationMergedStacksCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectAllocationMergedStacksCount.Name = "columnManagedObjectAllocationMergedStacksCount";
         this.columnManagedObjectAllocationMergedStacksCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         this.columnManagedObjectAllocationMergedStacksCount.Width = 80;
         // 
         // summaryNameColumn
         // 
         this.summaryNameColumn.Caption = "Delta Count";
         this.summaryNameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.summaryNameColumn.Name = "columnManagedObjectAllocationMergedStacksDeltaCount";
         this.summaryNameColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         this.summaryNameColumn.Width = 80;
         // 
         // columnManagedObjectAllocationMergedStacksSize
         // 
         this.columnManagedObjectAllocationMergedStacksSize.Caption = "Size";
         this.columnManagedObjectAllocationMergedStacksSize.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectAllocationMergedStacksSize.Name = "columnManagedObjectAllocationMergedStacksSize";
         this.columnManagedObjectAllocationMergedStacksSize.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         this.columnManagedObjectAllocationMergedStacksSize.Width = 80;
         // 
         // summarySizeColumn
         // 
         this.summarySizeColumn.Caption = "Delta Size";
         this.summarySizeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.summarySizeColumn.Name = "columnManagedObjectAllocationMergedStacksDeltaSize";
         this.summarySizeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         this.summarySizeColumn.Width = 80;
         // 
         // SummaryPrefixColumn
         // 
         this.SummaryPrefixColumn.Caption = "Prefix";
         this.SummaryPrefixColumn.Name = "columnManagedObjectRootPathsPrefix";
         this.SummaryPrefixColumn.Sortable = false;
         this.SummaryPrefixColumn.Width = 16;
         // 
         // columnManagedObjectRootPathsCount
         // 
         this.columnManagedObjectRootPathsCount.Caption = "Count";
         this.columnManagedObjectRootPathsCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectRootPathsCount.Name = "columnManagedObjectRootPathsCount";
         this.columnManagedObjectRootPathsCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // defaultSortColumn
         // 
         this.defaultSortColumn.Caption = "Size";
         this.defaultSortColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.defaultSortColumn.Name = "columnManagedObjectRootPathsSize";
         this.defaultSortColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // PrimaryColumn
         // 
         this.PrimaryColumn.Caption = "Type Name";
         this.PrimaryColumn.Name = "columnManagedObjectRootPathsTypeName";
         this.PrimaryColumn.Sortable = false;
         this.PrimaryColumn.Width = 450;
         // 
         // SecondaryColumn
         // 
         this.SecondaryColumn.Caption = "Field Name";
         this.SecondaryColumn.Name = "columnManagedObjectRootPathsFieldName";
         this.SecondaryColumn.Sortable = false;
         this.SecondaryColumn.Width = 150;
         // 
         // columnManagedObjectsPrefix
         // 
         this.columnManagedObjectsPrefix.Caption = "# Objects with Performance Warnings";
         this.columnManagedObjectsPrefix.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsPrefix.MinWidth = 16;
         this.columnManagedObjectsPrefix.Name = "columnManagedObjectsPrefix";
         this.columnManagedObjectsPrefix.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         this.columnManagedObjectsPrefix.Width = 16;
         // 
         // rootsColumn
         // 
         this.rootsColumn.AccessibleName = "Retained Size [bytes]";
         this.rootsColumn.Caption = "Retained Size [bytes]";
         this.rootsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.rootsColumn.Name = "columnManagedObjectsRetainSize";
         this.rootsColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // mainTypeColumn
         // 
         this.mainTypeColumn.AccessibleName = "Delta Retained Size [bytes]";
         this.mainTypeColumn.Caption = "Delta Retained Size [bytes]";
         this.mainTypeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.mainTypeColumn.Name = "columnManagedObjectsDeltaRetainSize";
         this.mainTypeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // rootsCountColumn
         // 
         this.rootsCountColumn.AccessibleName = "Retained Count";
         this.rootsCountColumn.Caption = "Retained Count";
         this.rootsCountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.rootsCountColumn.Name = "columnManagedObjectsRetainCount";
         this.rootsCountColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // mainRetainColumn
         // 
         this.mainRetainColumn.AccessibleName = "Delta Retained Count";
         this.mainRetainColumn.Caption = "Delta Retained Count";
         this.mainRetainColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.mainRetainColumn.Name = "columnManagedObjectsDeltaRetainCount";
         this.mainRetainColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsGen2Count
         // 
         this.columnManagedObjectsGen2Count.Caption = "Gen 2 Count";
         this.columnManagedObjectsGen2Count.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsGen2Count.Name = "columnManagedObjectsGen2Count";
         this.columnManagedObjectsGen2Count.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsGen1Count
         // 
         this.columnManagedObjectsGen1Count.Caption = "Gen 1 Count";
         this.columnManagedObjectsGen1Count.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsGen1Count.Name = "columnManagedObjectsGen1Count";
         this.columnManagedObjectsGen1Count.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsGen0Count
         // 
         this.columnManagedObjectsGen0Count.Active = false;
         this.columnManagedObjectsGen0Count.Caption = "Gen 0 Count";
         this.columnManagedObjectsGen0Count.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsGen0Count.Name = "columnManagedObjectsGen0Count";
         this.columnManagedObjectsGen0Count.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsGen2Size
         // 
         this.columnManagedObjectsGen2Size.Caption = "Gen 2 Size";
         this.columnManagedObjectsGen2Size.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsGen2Size.Name = "columnManagedObjectsGen2Size";
         this.columnManagedObjectsGen2Size.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsGen1Size
         // 
         this.columnManagedObjectsGen1Size.Caption = "Gen 1 Size";
         this.columnManagedObjectsGen1Size.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsGen1Size.Name = "columnManagedObjectsGen1Size";
         this.columnManagedObjectsGen1Size.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsGen0Size
         // 
         this.columnManagedObjectsGen0Size.Active = false;
         this.columnManagedObjectsGen0Size.Caption = "Gen 0 Size";
         this.columnManagedObjectsGen0Size.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsGen0Size.Name = "columnManagedObjectsGen0Size";
         this.columnManagedObjectsGen0Size.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // retainedColumn
         // 
         this.retainedColumn.Caption = "#Disposed Alive Objects";
         this.retainedColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.retainedColumn.Name = "columnManagedObjectsDisposeCounts";
         this.retainedColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // retainedSizeColumn
         // 
         this.retainedSizeColumn.Caption = "#Undisposed Collected Objects";
         this.retainedSizeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.retainedSizeColumn.Name = "columnManagedObjectsDisposeLeaks";
         this.retainedSizeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectDetailsPrefix
         // 
         this.columnManagedObjectDetailsPrefix.Caption = null;
         this.columnManagedObjectDetailsPrefix.MinWidth = 16;
         this.columnManagedObjectDetailsPrefix.Name = "columnManagedObjectDetailsPrefix";
         this.columnManagedObjectDetailsPrefix.Width = 16;
         // 
         // columnManagedObjectDetailsDisposeCount
         // 
         this.columnManagedObjectDetailsDisposeCount.Caption = "Dispose Count";
         this.columnManagedObjectDetailsDisposeCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectDetailsDisposeCount.Name = "columnManagedObjectDetailsDisposeCount";
         this.columnManagedObjectDetailsDisposeCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectDetailsGeneration
         // 
         this.columnManagedObjectDetailsGeneration.Caption = "Generation";
         this.columnManagedObjectDetailsGeneration.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectDetailsGeneration.Name = "columnManagedObjectDetailsGeneration";
         this.columnManagedObjectDetailsGeneration.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         this.columnManagedObjectDetailsGeneration.Width = 60;
         // 
         // columnManagedObjectRootPrefix
         // 
         this.columnManagedObjectRootPrefix.Caption = null;
         this.columnManagedObjectRootPrefix.MinWidth = 16;
         this.columnManagedObjectRootPrefix.Name = "columnManagedObjectRootPrefix";
         this.columnManagedObjectRootPrefix.Width = 16;
         // 
         // columnManagedObjectRootDisposeCount
         // 
         this.columnManagedObjectRootDisposeCount.Caption = "Dispose Count";
         this.columnManagedObjectRootDisposeCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectRootDisposeCount.Name = "columnManagedObjectRootDisposeCount";
         this.columnManagedObjectRootDisposeCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectRootDisposedObjectsCount
         // 
         this.columnManagedObjectRootDisposedObjectsCount.Caption = "Disposed Object Count";
         this.columnManagedObjectRootDisposedObjectsCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectRootDisposedObjectsCount.Name = "columnManagedObjectRootDisposedObjectsCount";
         this.columnManagedObjectRootDisposedObjectsCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // ProcessTree
         // 
         this.ProcessTree.AllowAutoScrollMainColumn = false;
         this.ProcessTree.CellDataHandler = null;
         this.ProcessTree.ColumnCustomizeFormTitle = "Customize Columns";
         this.ProcessTree.Columns.Add(this.columnManagedObjectsPrefix);
         this.ProcessTree.Columns.Add(this.gcRootsSizeColumn);
         this.ProcessTree.Columns.Add(this.gcRootsColumn);
         this.ProcessTree.Columns.Add(this.stackSizeColumn);
         this.ProcessTree.Columns.Add(this.stackColumn);
         this.ProcessTree.Columns.Add(this.ProcessMainColumn);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsCount);
         this.ProcessTree.Columns.Add(this.ProcessSortColumn);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsMaxSize);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsMinSize);
         this.ProcessTree.Columns.Add(this.rootsColumn);
         this.ProcessTree.Columns.Add(this.rootsCountColumn);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsLOHCount);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsGen2Count);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsGen1Count);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsGen0Count);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsLOHSize);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsGen2Size);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsGen1Size);
         this.ProcessTree.Columns.Add(this.columnManagedObjectsGen0Size);
         this.ProcessTree.Columns.Add(this.stackRefColumn);
         this.ProcessTree.Columns.Add(this.retainedColumn);
         this.ProcessTree.Columns.Add(this.retainedSizeColumn);
         this.ProcessTree.Columns.Add(this.stackRefSizeColumn);
         this.ProcessTree.ContextMenuResetToDefaultsEnabled = true;
         this.ProcessTree.DefaultRowStyle = null;
         this.ProcessTree.EnableIndentIndication = true;
         this.ProcessTree.ExpandOnDoubleClick = false;
         this.ProcessTree.HighlightText = null;
         this.ProcessTree.IsHighlightingActive = true;
         this.ProcessTree.KeepSelection = true;
         this.ProcessTree.Location = new System.Drawing.Point(0, 0);
         this.ProcessTree.MinLevel = 0;
         this.ProcessTree.Name = "virtualTreeEx1";
         this.ProcessTree.RowEvenStyleBackup = null;
         this.ProcessTree.RowOddStyleBackup = null;
         this.ProcessTree.RowStyle.BackColor = System.Drawing.Color.White;
         this.ProcessTree.ShowIndentIndication = false;
         this.ProcessTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.ExplorerView;
         this.ProcessTree.TabIndex = 0;
         this.ProcessTree.TurnOffIndentationIndication = false;
         this.ProcessTree.UseHierachicSelection = false;
         // 
         // stackRefColumn
         // 
         this.stackRefColumn.Caption = "# EventHandler Directly Rooted Objects";
         this.stackRefColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.stackRefColumn.Name = "columnManagedObjectsNumberOfEventHandlerDirectRooted";
         this.stackRefColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // stackRefSizeColumn
         // 
         this.stackRefSizeColumn.AccessibleName = "#Performance Warnings";
         this.stackRefSizeColumn.Caption = "# Performance Warnings";
         this.stackRefSizeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.stackRefSizeColumn.Name = "columnManagedObjectsNumberOfBadDictionaryDistribution";
         this.stackRefSizeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // ThreadTree
         // 
         this.ThreadTree.AllowAutoScrollMainColumn = false;
         this.ThreadTree.CellDataHandler = null;
         this.ThreadTree.ColumnCustomizeFormTitle = "Customize Columns";
         this.ThreadTree.Columns.Add(this.columnManagedObjectDetailsPrefix);
         this.ThreadTree.Columns.Add(this.ThreadMainColumn);
         this.ThreadTree.Columns.Add(this.simpleSizeColumn);
         this.ThreadTree.Columns.Add(this.columnManagedObjectDetailsGcRoot);
         this.ThreadTree.Columns.Add(this.columnManagedObjectDetailsAge);
         this.ThreadTree.Columns.Add(this.columnManagedObjectDetailsCreationDate);
         this.ThreadTree.Columns.Add(this.columnManagedObjectDetailsRelativeCreationDate);
         this.ThreadTree.Columns.Add(this.columnManagedObjectDetailsIsEventHandlerRooted);
         this.ThreadTree.Columns.Add(this.columnManagedObjectDetailsDisposeCount);
         this.ThreadTree.Columns.Add(this.columnManagedObjectDetailsNumberOfPerformanceWarnings);
         this.ThreadTree.Columns.Add(this.columnManagedObjectDetailsGeneration);
         this.ThreadTree.ContextMenuResetToDefaultsEnabled = true;
         this.ThreadTree.DefaultRowStyle = null;
         this.ThreadTree.EnableIndentIndication = true;
         this.ThreadTree.ExpandOnDoubleClick = false;
         this.ThreadTree.HighlightText = null;
         this.ThreadTree.IsHighlightingActive = true;
         this.ThreadTree.KeepSelection = true;
         this.ThreadTree.Location = new System.Drawing.Point(0, 0);
         this.ThreadTree.MinLevel = 0;
         this.ThreadTree.Name = "virtualTreeEx1";
         this.ThreadTree.RowEvenStyleBackup = null;
         this.ThreadTree.RowOddStyleBackup = null;
         this.ThreadTree.RowStyle.BackColor = System.Drawing.Color.White;
         this.ThreadTree.ShowIndentIndication = false;
         this.ThreadTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.ExplorerView;
         this.ThreadTree.TabIndex = 0;
         this.ThreadTree.TurnOffIndentationIndication = false;
         this.ThreadTree.UseHierachicSelection = false;
         // 
         // columnManagedObjectDetailsIsEventHandlerRooted
         // 
         this.columnManagedObjectDetailsIsEventHandlerRooted.Caption = "Is Only Rooted By EventHandler ";
         this.columnManagedObjectDetailsIsEventHandlerRooted.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
         this.columnManagedObjectDetailsIsEventHandlerRooted.Name = "columnManagedObjectDetailsIsEventHandlerRooted";
         this.columnManagedObjectDetailsIsEventHandlerRooted.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectDetailsNumberOfPerformanceWarnings
         // 
         this.columnManagedObjectDetailsNumberOfPerformanceWarnings.AccessibleName = "#Performance Warnings";
         this.columnManagedObjectDetailsNumberOfPerformanceWarnings.Caption = "Has Performance Warnings";
         this.columnManagedObjectDetailsNumberOfPerformanceWarnings.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectDetailsNumberOfPerformanceWarnings.Name = "columnManagedObjectDetailsNumberOfPerformanceWarnings";
         this.columnManagedObjectDetailsNumberOfPerformanceWarnings.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // ModuleTree
         // 
         this.ModuleTree.AllowAutoScrollMainColumn = false;
         this.ModuleTree.CellDataHandler = null;
         this.ModuleTree.ColumnCustomizeFormTitle = "Customize Columns";
         this.ModuleTree.Columns.Add(this.columnManagedObjectRootPrefix);
         this.ModuleTree.Columns.Add(this.ModuleMainColumn);
         this.ModuleTree.Columns.Add(this.ModuleSortColumn);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsGcRoot);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsRootMinAge);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsRootMaxAge);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsRootAvgAge);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsRootMinRelStartTime);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsRootMaxRelStartTime);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsRootAvgRelStartTime);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsRootMinAbsStartTime);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsRootMaxAbsStartTime);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsRootAvgAbsStartTime);
         this.ModuleTree.Columns.Add(this.columnManagedObjectRootEventHandlerRootedCount);
         this.ModuleTree.Columns.Add(this.columnManagedObjectRootDisposeCount);
         this.ModuleTree.Columns.Add(this.columnManagedObjectRootDisposedObjectsCount);
         this.ModuleTree.Columns.Add(this.columnManagedObjectsRootNumberOfPerformanceWarnings);
         this.ModuleTree.ContextMenuResetToDefaultsEnabled = true;
         this.ModuleTree.DefaultRowStyle = null;
         this.ModuleTree.EnableIndentIndication = true;
         this.ModuleTree.ExpandOnDoubleClick = false;
         this.ModuleTree.HighlightText = null;
         this.ModuleTree.IsHighlightingActive = true;
         this.ModuleTree.KeepSelection = true;
         this.ModuleTree.Location = new System.Drawing.Point(0, 0);
         this.ModuleTree.MinLevel = 0;
         this.ModuleTree.Name = "virtualTreeExManagedObjectRoots";
         this.ModuleTree.RowEvenStyleBackup = null;
         this.ModuleTree.RowOddStyleBackup = null;
         this.ModuleTree.RowStyle.BackColor = System.Drawing.Color.White;
         this.ModuleTree.ShowIndentIndication = false;
         this.ModuleTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.ExplorerView;
         this.ModuleTree.TabIndex = 0;
         this.ModuleTree.TurnOffIndentationIndication = false;
         this.ModuleTree.UseHierachicSelection = false;
         // 
         // columnManagedObjectRootEventHandlerRootedCount
         // 
         this.columnManagedObjectRootEventHandlerRootedCount.Caption = "# EventHandler Directly Rooted Objects";
         this.columnManagedObjectRootEventHandlerRootedCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
         this.columnManagedObjectRootEventHandlerRootedCount.Name = "columnManagedObjectRootEventHandlerRootedCount";
         this.columnManagedObjectRootEventHandlerRootedCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // columnManagedObjectsRootNumberOfPerformanceWarnings
         // 
         this.columnManagedObjectsRootNumberOfPerformanceWarnings.Caption = "#Performance Warnings";
         this.columnManagedObjectsRootNumberOfPerformanceWarnings.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
         this.columnManagedObjectsRootNumberOfPerformanceWarnings.Name = "columnManagedObjectsRootNumberOfPerformanceWarnings";
         this.columnManagedObjectsRootNumberOfPerformanceWarnings.SortDirection = System.ComponentModel.ListSortDirection.Descending;
         // 
         // stacksTree
         // 
         this.stacksTree.AllowAutoScrollMainColumn = true;
         this.stacksTree.CellDataHandler = null;
         this.stacksTree.ColumnCustomizeFormTitle = "Customize Columns";
         this.stacksTree.Columns.Add(this.columnManagedObjectAllocationMergedPrefix);
         this.stacksTree.Columns.Add(this.TimelineMainColumn);
         this.stacksTree.Columns.Add(this.columnManagedObjectAllocationMergedStacksCount);
         this.stacksTree.Columns.Add(this.columnManagedObjectAllocationMergedStacksSize);
         this.stacksTree.ContextMenuResetToDefaultsEnabled = true;
         this.stacksTree.DefaultRowStyle = null;
         this.stacksTree.EnableIndentIndication = true;
         this.stacksTree.ExpandOnDoubleClick = false;
         this.stacksTree.HighlightText = null;
         this.stacksTree.IsHighlightingActive = true;
         this.stacksTree.KeepSelection = true;
         this.stacksTree.Location = new System.Drawing.Point(0, 0);
         this.stacksTree.MinLevel = 0;
         this.stacksTree.Name = "virtualTreeExManagedObjectAllocationStacksMerged";
         this.stacksTree.PrefixColumn = this.columnManagedObjectAllocationMergedPrefix;
         this.stacksTree.RowEvenStyleBackup = null;
         this.stacksTree.RowOddStyleBackup = null;
         this.stacksTree.RowStyle.BackColor = System.Drawing.Color.White;
         this.stacksTree.ShowIndentIndication = false;
         this.stacksTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.ExplorerView;
         this.stacksTree.TabIndex = 0;
         this.stacksTree.TurnOffIndentationIndication = false;
         this.stacksTree.UseHierachicSelection = false;
         // 
         // SummaryTree
         // 
         this.SummaryTree.AllowAutoScrollMainColumn = true;
         this.SummaryTree.CellDataHandler = null;
         this.SummaryTree.ColumnCustomizeFormTitle = "Customize Columns";
         this.SummaryTree.Columns.Add(this.SummaryPrefixColumn);
         this.SummaryTree.Columns.Add(this.columnManagedObjectRootPathsCount);
         this.SummaryTree.Columns.Add(this.defaultSortColumn);
         this.SummaryTree.Columns.Add(this.PrimaryColumn);
         this.SummaryTree.Columns.Add(this.SecondaryColumn);
         this.SummaryTree.ContextMenuResetToDefaultsEnabled = true;
         this.SummaryTree.DefaultRowStyle = null;
         this.SummaryTree.EnableIndentIndication = true;
         this.SummaryTree.ExpandOnDoubleClick = false;
         this.SummaryTree.HighlightText = null;
         this.SummaryTree.IsHighlightingActive = true;
         this.SummaryTree.KeepSelection = true;
         this.SummaryTree.Location = new System.Drawing.Point(0, 0);
         this.SummaryTree.MinLevel = 0;
         this.SummaryTree.Name = "virtualTreeExManagedObjectsRootPaths";
         this.SummaryTree.RowEvenStyleBackup = null;
         this.SummaryTree.RowOddStyleBackup = null;
         this.SummaryTree.RowStyle.BackColor = System.Drawing.Color.White;
         this.SummaryTree.ShowIndentIndication = true;
         this.SummaryTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.ExplorerView;
         this.SummaryTree.TabIndex = 0;
         this.SummaryTree.TurnOffIndentationIndication = false;
         this.SummaryTree.UseHierachicSelection = true;
         // 
         // AllocationStacksView
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.mainContainer);
         this.Name = "ManagedHeapControlPage";
         this.Size = new System.Drawing.Size(1000, 1000);
         this.mainContainer.ContentPanel.ResumeLayout(false);
         this.mainContainer.LeftToolStripPanel.ResumeLayout(false);
         this.mainContainer.LeftToolStripPanel.PerformLayout();
         this.mainContainer.ResumeLayout(false);
         this.mainContainer.PerformLayout();
         this.treeContainer.ContentPanel.ResumeLayout(false);
         this.treeContainer.TopToolStripPanel.ResumeLayout(false);
         this.treeContainer.TopToolStripPanel.PerformLayout();
         this.treeContainer.ResumeLayout(false);
         this.treeContainer.PerformLayout();
         this.mainSplitContainer.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).EndInit();
         this.mainSplitContainer.ResumeLayout(false);
         this.collapsiblePanel.ResumeLayout(false);
         this.collapsiblePanel.PerformLayout();
         this.panelDetails.ResumeLayout(false);
         this.detailSplitContainer.Panel1.ResumeLayout(false);
         this.detailSplitContainer.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.detailSplitContainer)).EndInit();
         this.detailSplitContainer.ResumeLayout(false);
         this.leftTabControl.ResumeLayout(false);
         this.contributorsTabPage.ResumeLayout(false);
         this.toolStripContainerManagedObjectTypeContributors.ContentPanel.ResumeLayout(false);
         this.toolStripContainerManagedObjectTypeContributors.TopToolStripPanel.ResumeLayout(false);
         this.toolStripContainerManagedObjectTypeContributors.TopToolStripPanel.PerformLayout();
         this.toolStripContainerManagedObjectTypeContributors.ResumeLayout(false);
         this.toolStripContainerManagedObjectTypeContributors.PerformLayout();
         this.toolStripManagedObjectReferences.ResumeLayout(false);
         this.toolStripManagedObjectReferences.PerformLayout();
         this.detailsTabs.ResumeLayout(false);
         this.stacksTabPage.ResumeLayout(false);
         this.treeToolStripContainer.TopToolStripPanel.ResumeLayout(false);
         this.treeToolStripContainer.TopToolStripPanel.PerformLayout();
         this.treeToolStripContainer.ResumeLayout(false);
         this.treeToolStripContainer.PerformLayout();
         this.toolStripManagedObjectRootPath.ResumeLayout(false);
         this.toolStripManagedObjectRootPath.PerformLayout();
         this.detailsTab2.ResumeLayout(false);
         this.detailsTab.ResumeLayout(false);
         this.secondaryToolStripContainer.TopToolStripPanel.ResumeLayout(false);
         this.secondaryToolStripContainer.TopToolStripPanel.PerformLayout();
         this.secondaryToolStripContainer.ResumeLayout(false);
         this.secondaryToolStripContainer.PerformLayout();
         this.toolStrip7.ResumeLayout(false);
         this.toolStrip7.PerformLayout();
         this.overlayPanel.ResumeLayout(false);
         this.toolStrip5.ResumeLayout(false);
         this.toolStrip5.PerformLayout();
         this.toolStrip.ResumeLayout(false);
         this.toolStrip.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.ProcessTree)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.ThreadTree)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.ModuleTree)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.stacksTree)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.SummaryTree)).EndInit();
         this.ResumeLayout(false);
        }
        #endregion
    }
}
